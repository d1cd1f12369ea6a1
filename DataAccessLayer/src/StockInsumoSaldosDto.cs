/*
 * Holds one item's stock row with family, codes, unit, a decimal CANTIDAD, a COD_SUCURSAL, and
 * STOCK_MAXIMO and STOCK_MINIMO values.
 */
namespace DataAccessLayer.Pocos
{
    public class StockInsumoSaldosDto
    {
        public string FAMILIA { get; set; }
        public string COD_INSUMO { get; set; }
        public string ARTICULO { get; set; }
        public string UNIDAD { get; set; }
        public decimal CANTIDAD { get; set; }
        public string COD_SAP { get; set; }
        public decimal STOCK_MAXIMO { get; set; }
        /// <summary>
        /// No check here keeps STOCK_MINIMO at or below STOCK_MAXIMO.
        /// </summary>
        public decimal STOCK_MINIMO { get; set; }
        public string COD_SUCURSAL { get; set; }
    }
}
