/*
 * Like FacturacionIceSecInvDto and built on the same FacturacionSecInvDto base, but it drops
 * CodEmpleadoInstitucional and adds a Cuenta number and a MesasDtos list.
 */
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturacionIceSecInvMesaDto : FacturacionSecInvDto
    {
        public Sfe_FacturaIceCabeceraDto Sfe_FacturaIceCabeceraDto { get; set; }
        public List<Sfe_FacturaIceDetalleDto> Sfe_FacturaIceDetalleDtos { get; set; }
        public FacturaEmitidaDto FacturaEmitidaDto { get; set; }
        public CufRequestDto CufRequestDto { get; set; }
        public bool Vale { get; set; }
        public int NroComandaDelivery { get; set; }
        public int NroPedidoDelivery { get; set; }
        public int Cuenta { get; set; }
        public bool SinFactura { get; set; }
        /// <summary>
        /// MesasDtos stays null until it is assigned, so readers must check it before iterating.
        /// </summary>
        public List<MesasDto> MesasDtos { get; set; }
    }
}
