/*
 * Extends FacturacionDto for a standard invoice with one SfeFacturacionStandardDto, plus the Vale,
 * delivery-number, CodEmpleadoInstitucional and SinFactura fields that FacturacionIceDto also
 * declares.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturacionStandardDto : FacturacionDto
    {
        public SfeFacturacionStandardDto SfeFacturacionStandardDto { get; set; }
        public bool Vale { get; set; }
        public int NroComandaDelivery { get; set; }
        public int NroPedidoDelivery { get; set; }
        public string CodEmpleadoInstitucional { get; set; }
        public bool SinFactura { get; set; }
    }
}
