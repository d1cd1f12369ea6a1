/*
 * Header of the computarizada credit-debit note. Besides the emitter and client data, it carries
 * the original invoice's numeroFactura, numeroAutorizacionCuf, fechaEmisionFactura and
 * montoTotalOriginal next to the returned amounts.
 */
using System.Xml.Serialization;

namespace FacturacionPoco.Computarizada
{
    /// <summary>
    /// Cabecera de notaFiscalComputarizadaCreditoDebito; los miembros siguen el orden del esquema.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class notaFiscalComputarizadaCreditoDebitoCabecera
    {
        public long nitEmisor { get; set; }
        public string razonSocialEmisor { get; set; }
        public string municipio { get; set; }
        [XmlElement(IsNullable = true)]
        public string telefono { get; set; }
        /// <summary>
        /// numeroNotaCreditoDebito numbers the note itself, separately from numeroFactura of the
        /// original invoice.
        /// </summary>
        public long numeroNotaCreditoDebito { get; set; }
        public string cuf { get; set; }
        public string cufd { get; set; }
        public int codigoSucursal { get; set; }
        public string direccion { get; set; }
        [XmlElement(IsNullable = true)]
        public int? codigoPuntoVenta { get; set; }
        /// <summary>
        /// Both dates are strings here and are written as given, whereas
        /// notaFiscalElectronicaCreditoDebitoCabecera declares fechaEmision as DateTime.
        /// </summary>
        public string fechaEmision { get; set; }
        [XmlElement(IsNullable = true)]
        public string nombreRazonSocial { get; set; }
        public int codigoTipoDocumentoIdentidad { get; set; }
        public string numeroDocumento { get; set; }
        [XmlElement(IsNullable = true)]
        public string complemento { get; set; }
        public string codigoCliente { get; set; }
        /// <summary>
        /// This is long here, while the electronic header holds numeroFactura as text.
        /// </summary>
        public long numeroFactura { get; set; }
        public string numeroAutorizacionCuf { get; set; }
        public string fechaEmisionFactura { get; set; }
        public decimal montoTotalOriginal { get; set; }
        public decimal montoTotalDevuelto { get; set; }
        [XmlElement(IsNullable = true)]
        public decimal? montoDescuentoCreditoDebito { get; set; }
        public decimal montoEfectivoCreditoDebito { get; set; }
        [XmlElement(IsNullable = true)]
        public int? codigoExcepcion { get; set; }
        public string leyenda { get; set; }
        public string usuario { get; set; }
        public int codigoDocumentoSector { get; set; }
    }
}
