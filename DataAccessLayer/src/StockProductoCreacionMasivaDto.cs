/*
 * Describes one bulk row that defines a product through its family, codes, prices, CantidadIce and
 * barcode. The same row also names one linked insumo with its codes, name, quantity and price,
 * plus an AsignaPack flag.
 */
namespace DataAccessLayer.Pocos
{
    public class StockProductoCreacionMasivaDto
    {
        public string FamiliaProductoCOI { get; set; }
        public string CodigoSAP { get; set; }
        public string Articulo { get; set; }
        public decimal PrecioUnitario { get; set; }
        public decimal PrecioMayorista { get; set; }
        public decimal Equivalencia { get; set; }
        public decimal CantidadIce { get; set; }
        /// <summary>
        /// CodigoBarra is a string, so leading zeros are kept.
        /// </summary>
        public string CodigoBarra { get; set; }
        public string CodigoInsumo { get; set; }
        public string CodigoSAPInsumo { get; set; }
        public string NombreInsumo { get; set; }
        public decimal CantidadInsumo { get; set; }
        public bool AsignaPack { get; set; }
        public decimal PrecioInsumo { get; set; }
    }
}
