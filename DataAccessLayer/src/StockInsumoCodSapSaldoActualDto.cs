/*
 * Has the same four strings as StockInsumoCodSapDto plus SALDOACTUAL, which is nullable so a
 * missing balance differs from zero.
 */
namespace DataAccessLayer.Pocos
{
    public class StockInsumoCodSapSaldoActualDto
    {
        public string CODIGO { get; set; }
        public string ARTICULO { get; set; }
        public string COD_SAP { get; set; }
        public string UNIDAD { get; set; }
        public decimal? SALDOACTUAL { get; set; }
    }
}
