/*
 * Plain holder of five text properties for one product row, with no behaviour or validation.
 */
namespace CommonClass
{
    public class ProductoReporteSaldo
    {

        public string CodInsumo { get; set; }
        public string CodigoSap { get; set; }
        public string NombreArticulo { get; set; }
        public string UnidadMedida { get; set; }
        public string Cantidad { get; set; }
    }
}
