/*
 * Extends FacturacionDto with the Sfe ICE invoice header and lines, the emitted-invoice record, a
 * CufRequestDto and sale flags. Of the three ICE invoice types in this folder, only this one
 * carries VentaPagoQR and VentaPagoDelivery.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturacionIceDto : FacturacionDto
    {
        public Sfe_FacturaIceCabeceraDto Sfe_FacturaIceCabeceraDto { get; set; }
        public List<Sfe_FacturaIceDetalleDto> Sfe_FacturaIceDetalleDtos { get; set; }
        public FacturaEmitidaDto FacturaEmitidaDto { get; set; }
        public CufRequestDto CufRequestDto { get; set; }
        public bool Vale { get; set; }
        public int NroComandaDelivery { get; set; }
        public int NroPedidoDelivery { get; set; }
        public string CodEmpleadoInstitucional { get; set; }
        public bool VentaPagoQR { get; set; }
        public bool VentaPagoDelivery { get; set; }
        public bool SinFactura { get; set; }
    }
}
