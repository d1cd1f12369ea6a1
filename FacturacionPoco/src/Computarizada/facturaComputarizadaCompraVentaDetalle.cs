/*
 * One line of the compra venta computarizada document. XmlSerializer writes the numeric codes as
 * digits and any null IsNullable member as an xsi:nil element.
 */
using System.Xml.Serialization;

namespace FacturacionPoco.Computarizada
{
    /// <summary>
    /// Linea (detalle) de facturaComputarizadaCompraVenta; los miembros siguen el orden del esquema.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class facturaComputarizadaCompraVentaDetalle
    {
        public string actividadEconomica { get; set; }
        public int codigoProductoSin { get; set; }
        public string codigoProducto { get; set; }
        public string descripcion { get; set; }
        public decimal cantidad { get; set; }
        public int unidadMedida { get; set; }
        public decimal precioUnitario { get; set; }
        [XmlElement(IsNullable = true)]
        public decimal? montoDescuento { get; set; }
        public decimal subTotal { get; set; }
        /// <summary>
        /// numeroSerie and numeroImei stay null for goods that lack them, and each is then written
        /// as a nil element instead of being omitted.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string numeroSerie { get; set; }
        [XmlElement(IsNullable = true)]
        public string numeroImei { get; set; }
    }
}
