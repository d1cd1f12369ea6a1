/*
 * XML shape of an electronic invoice for the tourist-service and lodging sector. It has the same
 * header and detail layout as the hotel invoice, under its own root element. XmlSerializer emits
 * the fields in declaration order. A null string such as cuf or fechaEmision produces no element,
 * so the caller must fill them before serializing.
 */
namespace FacturacionPoco.con_Normalizador
{
    /// <summary>
    /// Factura electrónica del sector servicio turístico y hospedaje: el esquema que GestorFactura llena desde la solicitud y
    /// serializa a XML. Sólo los campos que los gestores leen o escriben.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("facturaElectronicaServicioTuristicoHospedaje", IsNullable = false)]
    public class facturaElectronicaServicioTuristicoHospedaje
    {
        public facturaElectronicaServicioTuristicoHospedajeCabecera cabecera { get; set; }

        /// <summary>
        /// Every detail item serializes as a repeated detalle element directly under the root, so
        /// an empty array writes no lines.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("detalle")]
        public facturaElectronicaServicioTuristicoHospedajeDetalle[] detalle { get; set; }
    }

    [System.SerializableAttribute()]
    public class facturaElectronicaServicioTuristicoHospedajeCabecera
    {
        public long nitEmisor { get; set; }
        public string razonSocialEmisor { get; set; }
        public string cuf { get; set; }
        public string cufd { get; set; }
        public int codigoSucursal { get; set; }
        public int? codigoPuntoVenta { get; set; }
        /// <summary>
        /// The emission date is a plain string, so whoever fills the header decides its text
        /// format; the serializer does not format it.
        /// </summary>
        public string fechaEmision { get; set; }
        public string nombreRazonSocial { get; set; }
        public int codigoTipoDocumentoIdentidad { get; set; }
        public string numeroDocumento { get; set; }
        public int codigoMetodoPago { get; set; }
        /// <summary>
        /// The card number is a long and not a string, so any masking or grouping characters cannot
        /// be stored here.
        /// </summary>
        public long? numeroTarjeta { get; set; }
        public decimal montoTotal { get; set; }
        public decimal montoTotalSujetoIva { get; set; }
        public decimal montoTotalMoneda { get; set; }
        public decimal? montoGiftCard { get; set; }
        public decimal? descuentoAdicional { get; set; }
        public int codigoDocumentoSector { get; set; }
    }

    [System.SerializableAttribute()]
    public class facturaElectronicaServicioTuristicoHospedajeDetalle
    {
        public decimal subTotal { get; set; }
    }
}
