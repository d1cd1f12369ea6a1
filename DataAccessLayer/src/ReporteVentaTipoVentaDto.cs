/*
 * Describes one report row per product, with decimal CANTIDAD, TOTAL, DESCUENTO and SUBTOTAL, a
 * TIPO_PRECIO, an EQUIVALENCIA factor and CANTIDAD_UNIDAD.
 */
namespace DataAccessLayer.Pocos
{
    public class ReporteVentaTipoVentaDto
    {
        public string SUCURSAL { get; set; }
        public string FECHA { get; set; }
        public string FACTURA { get; set; }
        public string PRODUCTO { get; set; }
        public decimal CANTIDAD { get; set; }
        public decimal TOTAL { get; set; }
        public decimal DESCUENTO { get; set; }
        public decimal SUBTOTAL { get; set; }
        public string TIPO_PRECIO { get; set; }
        /// <summary>
        /// EQUIVALENCIA and CANTIDAD_UNIDAD are stored values, and nothing here derives either one
        /// from the other columns.
        /// </summary>
        public decimal EQUIVALENCIA { get; set; }
        public string INTERPRETACION { get; set; }
        public decimal CANTIDAD_UNIDAD { get; set; }
    }
}
