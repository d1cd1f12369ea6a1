/*
 * Lists one item by CODIGO, ARTICULO, COD_SAP and UNIDAD, which are all strings defaulting to
 * null.
 */
namespace DataAccessLayer.Pocos
{
    public class StockInsumoCodSapDto
    {
        public string CODIGO { get; set; }
        public string ARTICULO { get; set; }
        public string COD_SAP { get; set; }
        public string UNIDAD { get; set; }
    }
}
