/*
 * Holds one detail line keyed by SucursalId and NotaId, with a string StockProductoId, four
 * decimal quantities and amounts, and an int CodigoDetalleTransaccion.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public partial class WNotaDetalleDto
    {
        public int SucursalId { get; set; }
        public int NotaId { get; set; }
        public string StockProductoId { get; set; }
        public decimal Cantidad { get; set; }
        public decimal Anotado { get; set; }
        public decimal Descuento { get; set; }
        public decimal Cobrado { get; set; }
        public int CodigoDetalleTransaccion { get; set; }
    }
}
