/*
 * Pairs two items in one row, CODIGO, ARTICULO, UNIDAD and COD_SAP followed by the same four with
 * suffix 2, plus SALDOACTUAL and CANTIDAD.
 */
namespace DataAccessLayer.Pocos
{
    public class StockInsumoFechaCortaDto
    {
        public string CODIGO { get; set; }
        public bool? ACTIVO { get; set; }
        public string ARTICULO { get; set; }
        public string UNIDAD { get; set; }
        public string COD_SAP { get; set; }
        public string CODIGO2 { get; set; }
        public string ARTICULO2 { get; set; }
        public string UNIDAD2 { get; set; }
        public string COD_SAP2 { get; set; }
        /// <summary>
        /// SALDOACTUAL is a non-nullable decimal here, unlike in the other stock classes, so a
        /// missing balance reads as 0.
        /// </summary>
        public decimal SALDOACTUAL { get; set; }
        public decimal CANTIDAD { get; set; }
    }
}
