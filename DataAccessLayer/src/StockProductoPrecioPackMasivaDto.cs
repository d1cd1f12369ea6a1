/*
 * Describes one bulk row pairing a product's COI code, SAP code and name with an insumo's COI
 * code, SAP code and name, plus a decimal Precio.
 */
namespace DataAccessLayer.Pocos
{
    public class StockProductoPrecioPackMasivaDto
    {
        public string ProductoCOI { get; set; }
        public string CodigoSAP { get; set; }
        public string Articulo { get; set; }
        public string InsumoCOI { get; set; }
        public string CodigoInsumoSAP { get; set; }
        public string ArticuloInsumo { get; set; }
        public decimal Precio { get; set; }
    }
}
