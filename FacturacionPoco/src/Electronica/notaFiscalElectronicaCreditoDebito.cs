using System;
using System.Xml.Serialization;
using FacturacionPoco.Computarizada;

namespace FacturacionPoco.Electronica
{
    /// <summary>
    /// Nota fiscal electronica de credito-debito; el detalle es el de la nota computarizada y la
    /// firma (Signature) se agrega al final del elemento raiz despues de serializar.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("notaFiscalElectronicaCreditoDebito", Namespace = "", IsNullable = false)]
    public class notaFiscalElectronicaCreditoDebito
    {
        public notaFiscalElectronicaCreditoDebitoCabecera cabecera { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("detalle")]
        public notaFiscalComputarizadaCreditoDebitoDetalle[] detalle { get; set; }
    }

    /// <summary>
    /// Cabecera de notaFiscalElectronicaCreditoDebito; los miembros siguen el orden del esquema.
    /// numeroFactura y el tipo de documento llegan como texto y fechaEmision como fecha.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class notaFiscalElectronicaCreditoDebitoCabecera
    {
        public long nitEmisor { get; set; }
        public string razonSocialEmisor { get; set; }
        public string municipio { get; set; }
        [XmlElement(IsNullable = true)]
        public string telefono { get; set; }
        public long numeroNotaCreditoDebito { get; set; }
        public string cuf { get; set; }
        public string cufd { get; set; }
        public int codigoSucursal { get; set; }
        public string direccion { get; set; }
        [XmlElement(IsNullable = true)]
        public int? codigoPuntoVenta { get; set; }
        public DateTime fechaEmision { get; set; }
        [XmlElement(IsNullable = true)]
        public string nombreRazonSocial { get; set; }
        public string codigoTipoDocumentoIdentidad { get; set; }
        public string numeroDocumento { get; set; }
        [XmlElement(IsNullable = true)]
        public string complemento { get; set; }
        public string codigoCliente { get; set; }
        public string numeroFactura { get; set; }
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
