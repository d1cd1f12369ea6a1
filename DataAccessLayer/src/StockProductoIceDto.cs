/*
 * Links a CodProducto to a CodIce with a decimal CantidadIce, a CodUnidad, an Equivalencia factor
 * and an Activo flag.
 */
namespace DataAccessLayer.Pocos
{
    public class StockProductoIceDto
    {
        public string CodProducto { get; set; }
        public string CodIce { get; set; }
        public decimal CantidadIce { get; set; }
        public string CodUnidad { get; set; }
        public decimal Equivalencia { get; set; }
        public bool Activo { get; set; }
    }
}
