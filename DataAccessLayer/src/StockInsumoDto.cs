/*
 * Describes one item with its parent code, price, unit and balance. ACTIVO, PRECIO, ACTIVO_DETALLE
 * and SALDOACTUAL are nullable, so null means no value rather than false or zero.
 */
namespace DataAccessLayer.Pocos
{
    public class StockInsumoDto
    {
        public string CODIGO { get; set; }
        public string COD_INSUMO_PADRE { get; set; }
        public bool? ACTIVO { get; set; }
        public string ARTICULO { get; set; }
        public decimal? PRECIO { get; set; }
        public string UNIDAD { get; set; }
        public string COD_SAP { get; set; }
        public bool? ACTIVO_DETALLE { get; set; }
        public decimal? SALDOACTUAL { get; set; }
    }
}
