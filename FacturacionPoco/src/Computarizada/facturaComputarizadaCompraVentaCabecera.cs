/*
 * Header of the compra venta computarizada document as XmlSerializer writes it. Identifiers such
 * as nitEmisor, numeroFactura and codigoSucursal are numeric here, so they are written as plain
 * digits. Members marked IsNullable turn null into an xsi:nil element instead of leaving it out.
 */
using System.Xml.Serialization;

namespace FacturacionPoco.Computarizada
{
    /// <summary>
    /// Cabecera de facturaComputarizadaCompraVenta; los miembros siguen el orden del esquema.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class facturaComputarizadaCompraVentaCabecera
    {
        public long nitEmisor { get; set; }
        public string razonSocialEmisor { get; set; }
        public string municipio { get; set; }
        [XmlElement(IsNullable = true)]
        public string telefono { get; set; }
        public long numeroFactura { get; set; }
        public string cuf { get; set; }
        public string cufd { get; set; }
        public int codigoSucursal { get; set; }
        public string direccion { get; set; }
        [XmlElement(IsNullable = true)]
        public int? codigoPuntoVenta { get; set; }
        public string fechaEmision { get; set; }
        [XmlElement(IsNullable = true)]
        public string nombreRazonSocial { get; set; }
        public int codigoTipoDocumentoIdentidad { get; set; }
        public string numeroDocumento { get; set; }
        [XmlElement(IsNullable = true)]
        public string complemento { get; set; }
        public string codigoCliente { get; set; }
        public int codigoMetodoPago { get; set; }
        [XmlElement(IsNullable = true)]
        public long? numeroTarjeta { get; set; }
        public decimal montoTotal { get; set; }
        public decimal montoTotalSujetoIva { get; set; }
        public int codigoMoneda { get; set; }
        /// <summary>
        /// tipoCambio is decimal and is written with invariant formatting, for example 1m as 1 and
        /// 1.00m as 1.00, whatever the machine culture.
        /// </summary>
        public decimal tipoCambio { get; set; }
        public decimal montoTotalMoneda { get; set; }
        [XmlElement(IsNullable = true)]
        public decimal? montoGiftCard { get; set; }
        [XmlElement(IsNullable = true)]
        public decimal? descuentoAdicional { get; set; }
        [XmlElement(IsNullable = true)]
        public int? codigoExcepcion { get; set; }
        [XmlElement(IsNullable = true)]
        public string cafc { get; set; }
        public string leyenda { get; set; }
        public string usuario { get; set; }
        public int codigoDocumentoSector { get; set; }
    }
}
