/*
 * Matches StockInsumoDto field for field, including the same nullable flags and amounts, and adds
 * EQUIVALENCIA.
 */
namespace DataAccessLayer.Pocos
{
    public class StockInsumoEquivalenciaDto
    {
        public string CODIGO { get; set; }
        public string COD_INSUMO_PADRE { get; set; }
        public bool? ACTIVO { get; set; }
        public string ARTICULO { get; set; }
        /// <summary>
        /// EQUIVALENCIA is a string here rather than a number, so it has to be parsed before any
        /// arithmetic.
        /// </summary>
        public string EQUIVALENCIA { get; set; }
        public decimal? PRECIO { get; set; }
        public string UNIDAD { get; set; }
        public string COD_SAP { get; set; }
        public bool? ACTIVO_DETALLE { get; set; }
        public decimal? SALDOACTUAL { get; set; }
    }
}
