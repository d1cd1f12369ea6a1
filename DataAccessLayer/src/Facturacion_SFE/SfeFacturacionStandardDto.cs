/*
 * Groups a compra-venta invoice cabecera, its detail lines and a CufRequestDto, in the same shape
 * as SfeFacturacionIceDto.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class SfeFacturacionStandardDto
    {
        public FacturaCompraVentaCabeceraDto FacturaCompraVentaCabeceraDto { get; set; }
        public System.Collections.Generic.List<FacturaCompraVentaDetalleDto> FacturaCompraVentaDetalleDto { get; set; }
        public CufRequestDto CufRequestDto { get; set; }
    }
}
