/*
 * Declares the members of FacturacionIceDto except the two payment flags, but it is built on
 * FacturacionSecInvDto, so it also inherits the invoice, detail, section-inventory material and
 * statistics lists.
 */
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturacionIceSecInvDto : FacturacionSecInvDto
    {
        public Sfe_FacturaIceCabeceraDto Sfe_FacturaIceCabeceraDto { get; set; }
        public List<Sfe_FacturaIceDetalleDto> Sfe_FacturaIceDetalleDtos { get; set; }
        public FacturaEmitidaDto FacturaEmitidaDto { get; set; }
        public CufRequestDto CufRequestDto { get; set; }
        public bool Vale { get; set; }
        public int NroComandaDelivery { get; set; }
        public int NroPedidoDelivery { get; set; }
        public string CodEmpleadoInstitucional { get; set; }
        public bool SinFactura { get; set; }
    }
}
