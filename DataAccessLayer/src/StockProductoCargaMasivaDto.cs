/*
 * Describes one bulk row with ProductoCOI, CodigoSAP and Articulo, decimal unit and wholesale
 * prices, an Equivalencia factor and an Activo flag.
 */
namespace DataAccessLayer.Pocos
{
    public class StockProductoCargaMasivaDto
    {
        public string ProductoCOI { get; set; }
        public string CodigoSAP { get; set; }
        public string Articulo { get; set; }
        public decimal PrecioUnitario { get; set; }
        public decimal PrecioMayorista { get; set; }
        public decimal Equivalencia { get; set; }
        public bool Activo { get; set; }
    }
}
