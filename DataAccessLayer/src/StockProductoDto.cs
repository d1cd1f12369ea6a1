/*
 * Holds one product with base fields such as code, parent, price, unit and SAP code. A second set
 * of fields suffixed DETALLE carries its own price, unit, equivalence and active flag.
 */
namespace DataAccessLayer.Pocos
{
    public class StockProductoDto
    {
        public string COD_PRODUCTO { get; set; }
        public string COD_PRODUCTO_PADRE { get; set; }
        public bool ACTIVO { get; set; }
        public string ARTICULO { get; set; }
        public decimal PRECIO { get; set; }
        public string COD_UNIDAD { get; set; }
        public string COD_SAP { get; set; }
        /// <summary>
        /// CANTIDAD_REFERENCIA is an int, while CANT_PROMOCION is a decimal and can hold fractions.
        /// </summary>
        public int CANTIDAD_REFERENCIA { get; set; }
        public bool EXTRA { get; set; }
        public bool REFRIGERIO { get; set; }
        public decimal PRECIO_DETALLE { get; set; }
        public string COD_UNIDAD_DETALLE { get; set; }
        public decimal EQUIVALENCIA_DETALLE { get; set; }
        public bool ACTIVO_DETALLE { get; set; }
        public decimal CANT_PROMOCION { get; set; }
    }
}
