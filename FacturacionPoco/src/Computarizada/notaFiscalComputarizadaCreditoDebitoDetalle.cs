/*
 * One line of the credit-debit note; notaFiscalElectronicaCreditoDebito reuses this same detail
 * type. Product and unit codes are strings here.
 */
using System.Xml.Serialization;

namespace FacturacionPoco.Computarizada
{
    /// <summary>
    /// Linea (detalle) de notaFiscalComputarizadaCreditoDebito; los miembros siguen el orden del
    /// esquema.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class notaFiscalComputarizadaCreditoDebitoDetalle
    {
        public string actividadEconomica { get; set; }
        public string codigoProductoSin { get; set; }
        public string codigoProducto { get; set; }
        public string descripcion { get; set; }
        public decimal cantidad { get; set; }
        public string unidadMedida { get; set; }
        public decimal precioUnitario { get; set; }
        [XmlElement(IsNullable = true)]
        public decimal? montoDescuento { get; set; }
        public decimal subTotal { get; set; }
        /// <summary>
        /// codigoDetalleTransaccion has no IsNullable setting, so a null value leaves the element
        /// out rather than writing nil.
        /// </summary>
        public string codigoDetalleTransaccion { get; set; }
    }
}
