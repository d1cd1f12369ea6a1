/*
 * Describes one bulk row linking CodActividad and CodProductoSIAT with their names to a
 * ProductoCOI, CodigoSAP and Articulo, and all seven values are strings.
 */
namespace DataAccessLayer.Pocos
{
    public class StockProductoHomologacionMasivaDto
    {
        public string CodActividad { get; set; }
        public string ActividadEconomica { get; set; }
        public string CodProductoSIAT { get; set; }
        public string ProductoSIAT { get; set; }
        public string ProductoCOI { get; set; }
        public string CodigoSAP { get; set; }
        public string Articulo { get; set; }
    }
}
