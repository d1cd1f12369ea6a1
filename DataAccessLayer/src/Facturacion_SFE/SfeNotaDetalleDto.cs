/*
 * One note detail line keyed by SucursalId and NotaCabeceraId, with activity and product codes,
 * description, quantity, unit, prices, subtotal and a CodigoDetalleTransaccion; MontoDescuento is
 * nullable, so null stays distinct from zero.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class SfeNotaDetalleDto
    {
        public int SucursalId { get; set; }
        public int NotaCabeceraId { get; set; }
        public string ActividadEconomica { get; set; }
        public int CodigoProductoSin { get; set; }
        public string CodigoProducto { get; set; }
        public string Descripcion { get; set; }
        public decimal Cantidad { get; set; }
        public int UnidadMedida { get; set; }
        public decimal PrecioUnitario { get; set; }
        public decimal? MontoDescuento { get; set; }
        public decimal SubTotal { get; set; }
        public int CodigoDetalleTransaccion { get; set; }
    }
}
