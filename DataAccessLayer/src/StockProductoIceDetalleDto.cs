/*
 * Holds a CodProducto with four decimals, CantidadIce, Equivalencia, MontoIce and PorcentajeIce,
 * which are all stored rather than computed.
 */
namespace DataAccessLayer.Pocos
{
    public class StockProductoIceDetalleDto
    {
        public string CodProducto { get; set; }
        public decimal CantidadIce { get; set; }
        public decimal Equivalencia { get; set; }
        public decimal MontoIce { get; set; }
        public decimal PorcentajeIce { get; set; }
    }
}
