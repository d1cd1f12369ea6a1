/*
 * Groups an Ice invoice cabecera, its detail lines and the CufRequestDto that goes with them.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class SfeFacturacionIceDto
    {
        public FacturaIceCabeceraDto FacturaIceCabeceraDto { get; set; }
        public System.Collections.Generic.List<FacturaIceDetalleDto> FacturaIceDetalleDto { get; set; }
        public CufRequestDto CufRequestDto { get; set; }
    }
}
