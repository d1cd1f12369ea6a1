/*
 * Classes that XmlSerializer maps onto the facturaComputarizadaAlcanzadaIce document: the root
 * holds one cabecera element followed by one detalle element per line. Codes and identifiers are
 * strings and are written exactly as supplied, while amounts are decimal. Members marked
 * IsNullable write an element flagged xsi:nil when null instead of dropping it. Plain decimal
 * members always appear, as 0 when never set.
 */
using System.Xml.Serialization;

namespace FacturacionPoco.Computarizada
{
    /// <summary>
    /// Factura computarizada alcanzada por ICE (sector 14). Los codigos viajan como texto, igual
    /// que en FacturaIceCabeceraDto, de donde se llenan por JSON.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("facturaComputarizadaAlcanzadaIce", Namespace = "", IsNullable = false)]
    public class facturaComputarizadaAlcanzadaIce
    {
        /// <summary>
        /// A null cabecera is left out of the output, because no IsNullable setting asks for a nil
        /// element.
        /// </summary>
        public facturaComputarizadaAlcanzadaIceCabecera cabecera { get; set; }

        /// <summary>
        /// Each array item is written as its own detalle element directly under the root, with no
        /// wrapping element. Three lines give three sibling detalle tags, and a null array gives
        /// none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("detalle")]
        public facturaComputarizadaAlcanzadaIceDetalle[] detalle { get; set; }
    }

    /// <summary>
    /// Cabecera de facturaComputarizadaAlcanzadaIce; los miembros siguen el orden del esquema.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class facturaComputarizadaAlcanzadaIceCabecera
    {
        public string nitEmisor { get; set; }
        public string razonSocialEmisor { get; set; }
        public string municipio { get; set; }
        /// <summary>
        /// When telefono is null it is still written, as an empty element carrying xsi:nil="true";
        /// every member marked this way behaves the same.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string telefono { get; set; }
        public string numeroFactura { get; set; }
        public string cuf { get; set; }
        public string cufd { get; set; }
        public string codigoSucursal { get; set; }
        public string direccion { get; set; }
        [XmlElement(IsNullable = true)]
        public string codigoPuntoVenta { get; set; }
        public string fechaEmision { get; set; }
        [XmlElement(IsNullable = true)]
        public string nombreRazonSocial { get; set; }
        public string codigoTipoDocumentoIdentidad { get; set; }
        public string numeroDocumento { get; set; }
        [XmlElement(IsNullable = true)]
        public string complemento { get; set; }
        public string codigoCliente { get; set; }
        public string codigoMetodoPago { get; set; }
        [XmlElement(IsNullable = true)]
        public string numeroTarjeta { get; set; }
        /// <summary>
        /// A decimal keeps its scale when written, so 150.50m appears as 150.50 and 150.5m as
        /// 150.5.
        /// </summary>
        public decimal montoTotal { get; set; }
        [XmlElement(IsNullable = true)]
        public decimal? montoIceEspecifico { get; set; }
        [XmlElement(IsNullable = true)]
        public decimal? montoIcePorcentual { get; set; }
        public decimal montoTotalSujetoIva { get; set; }
        public string codigoMoneda { get; set; }
        /// <summary>
        /// tipoCambio is text here, unlike the decimal in facturaComputarizadaCompraVentaCabecera,
        /// so it is copied verbatim with no number formatting.
        /// </summary>
        public string tipoCambio { get; set; }
        public decimal montoTotalMoneda { get; set; }
        [XmlElement(IsNullable = true)]
        public decimal? descuentoAdicional { get; set; }
        [XmlElement(IsNullable = true)]
        public string codigoExcepcion { get; set; }
        [XmlElement(IsNullable = true)]
        public string cafc { get; set; }
        public string leyenda { get; set; }
        public string usuario { get; set; }
        public string codigoDocumentoSector { get; set; }
    }

    /// <summary>
    /// Linea (detalle) de facturaComputarizadaAlcanzadaIce; los montos ICE van en nil para lineas
    /// sin ICE.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class facturaComputarizadaAlcanzadaIceDetalle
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
        /// marcaIce has no IsNullable setting, so a null value drops the element instead of writing
        /// nil.
        /// </summary>
        public string marcaIce { get; set; }
        /// <summary>
        /// On a line without ICE, this member and the six nullable members after it stay null. Each
        /// is still written as a nil element, so every line carries the same set of tags.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public decimal? alicuotaIva { get; set; }
        [XmlElement(IsNullable = true)]
        public decimal? precioNetoVentaIce { get; set; }
        [XmlElement(IsNullable = true)]
        public decimal? alicuotaEspecifica { get; set; }
        [XmlElement(IsNullable = true)]
        public decimal? alicuotaPorcentual { get; set; }
        [XmlElement(IsNullable = true)]
        public decimal? montoIceEspecifico { get; set; }
        [XmlElement(IsNullable = true)]
        public decimal? montoIcePorcentual { get; set; }
        [XmlElement(IsNullable = true)]
        public decimal? cantidadIce { get; set; }
    }
}
