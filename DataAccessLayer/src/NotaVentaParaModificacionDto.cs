/*
 * Holds one product row with price, quantity, balance, cost, total and wholesale-unit fields. All
 * amounts are decimal, and the row also has string codes, two flags and an int NroNotaVenta.
 */
namespace DataAccessLayer.Pocos
{
    public partial class NotaVentaParaModificacionDto
    {
        public string CodProducto { get; set; }
        public string Articulo { get; set; }
        public string Unidad { get; set; }
        /// <summary>
        /// The property is spelled lowercase precio, so any case-sensitive name matching must use
        /// that exact spelling.
        /// </summary>
        public decimal precio { get; set; }
        public decimal Cantidad { get; set; }
        public decimal SaldoActual { get; set; }
        public decimal CostoD { get; set; }
        public decimal Costo { get; set; }
        public decimal Total { get; set; }
        public decimal PrecioMayorista { get; set; }
        public string CodUnidadMayorista { get; set; }
        /// <summary>
        /// EquivalenciaMayorista is decimal, so fractional factors such as 0.5 are kept exactly.
        /// </summary>
        public decimal EquivalenciaMayorista { get; set; }
        public bool ActivoMayorista { get; set; }
        public bool PrecioSerie { get; set; }
        public int NroNotaVenta { get; set; }
    }
}
