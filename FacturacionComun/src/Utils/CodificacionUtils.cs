using System;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using FacturacionPoco;
using FacturacionPoco.Computarizada;
using FacturacionPoco.Electronica;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;

namespace FacturacionComun.Utils
{
    /// <summary>
    /// Builds the XML for each document type, signs the electronic types with the company
    /// certificate, validates against the type's XSD and gzips the result.
    /// </summary>
    public class CodificacionUtils
    {
        private readonly IConfiguration _configuration;
        private readonly FirmaDigital firmaDigital;
        private readonly IHostingEnvironment _environment;
        private readonly SignKeyMapper signKeyMapper;

        /// <summary>
        /// The signer is built once per instance from the same configuration and hosting
        /// environment.
        /// </summary>
        public CodificacionUtils(IConfiguration configuration, IHostingEnvironment environment)
        {
            _configuration = configuration;
            _environment = environment;
            this.firmaDigital = new FirmaDigital(_configuration, _environment);

            this.signKeyMapper = new SignKeyMapper();
        }

        /// <summary>
        /// tipoFactura selects the document type from 1 to 6; any other value, or a failed schema
        /// check, returns null. empresa is needed only by the signed types 2, 5 and 6, which fail
        /// with an exception when it has no value.
        /// </summary>
        public byte[] GeneracionArchivoCodificado(string datosFactura, int tipoFactura, out string xmlGenerado, int? empresa)
        {
            // Assigned first because an out parameter must be set on every path, including the
            // null return.
            xmlGenerado = string.Empty;
            try
            {
                switch (tipoFactura)
                {
                    case 1:
                        ///Factura Computarizada Compra Venta
                        var datosFacturaComputarizada =
                            JsonConvert.DeserializeObject<facturaComputarizadaCompraVenta>(datosFactura);
                        xmlGenerado = XmlUtils.SerializacionXmlString(typeof(facturaComputarizadaCompraVenta),
                            datosFacturaComputarizada);
                        // Validation runs on the serialized text, so a document that fails its
                        // schema is never compressed.
                        if (XmlUtils.VerificacionEsquemaXSDString(xmlGenerado,
                            $@"{_environment.WebRootPath}\Xsd\facturaComputarizadaCompraVenta.xsd", this._environment))
                        {
                            // The gzip bytes of the UTF-8 XML are what the caller receives; the
                            // decoded copy and the Base64 copy on the next two lines are not
                            // returned.
                            byte[] zipFactura = ConversorUtil.Comprimir2(new System.Text.UTF8Encoding().GetBytes(xmlGenerado));
                            var objDFactura = ConversorUtil.decodificar(zipFactura);
                            var base64Zip = ConversorUtil.CodificacionBase64(zipFactura);
                            return zipFactura;
                        }

                        break;

                    case 2:
                        ///Factura Electronica Compra Venta
                        var datosFacturaElectronica =
                            JsonConvert.DeserializeObject<facturaElectronicaCompraVenta>(datosFactura);
                        xmlGenerado = XmlUtils.SerializacionXmlString(typeof(facturaElectronicaCompraVenta),
                            datosFacturaElectronica);

                        ///Firma Digital
                        X509Certificate2 cert = this.firmaDigital.LeerCertificado(empresa.Value);
                        // The key file is looked up by empresa minus one, so company 1 maps to the
                        // first entry of signKeyMapper; an empresa of 0 or past the end of the
                        // list throws.
                        var xmlFirmado = this.firmaDigital.FirmarXml(xmlGenerado, $@"{_environment.WebRootPath}\Cert\{signKeyMapper.signKeyMapper[empresa.Value-1].Value}", cert);

                        // The signed XML is validated rather than the unsigned one, so the schema
                        // must allow the signature element.
                        if (XmlUtils.VerificacionEsquemaXSDString(xmlFirmado,
                            $@"{_environment.WebRootPath}\Xsd\facturaElectronicaCompraVenta.xsd", this._environment))
                        {
                            byte[] zipFactura = ConversorUtil.Comprimir2(new System.Text.UTF8Encoding().GetBytes(xmlFirmado));
                            var objDFactura = ConversorUtil.decodificar(zipFactura);
                            var base64Zip = ConversorUtil.CodificacionBase64(zipFactura);
                            // On success the out value is replaced with the signed XML, so the
                            // caller gets exactly the text that was compressed.
                            xmlGenerado = xmlFirmado;
                            return zipFactura;
                        }
                        break;

                    case 3:

                        /// Factura Computarizada Alcanzada Ice
                        var datosFacturaComputarizadaICE =
                            JsonConvert.DeserializeObject<facturaComputarizadaAlcanzadaIce>(datosFactura);
                        xmlGenerado = XmlUtils.SerializacionXmlString(typeof(facturaComputarizadaAlcanzadaIce),
                            datosFacturaComputarizadaICE);
                        if (XmlUtils.VerificacionEsquemaXSDString(xmlGenerado,
                            $@"{_environment.WebRootPath}\Xsd\facturaComputarizadaAlcanzadaIce.xsd", _environment))
                        {
                            var zipFactura = ConversorUtil.Comprimir2(new System.Text.UTF8Encoding().GetBytes(xmlGenerado));
                            var objDFactura = ConversorUtil.decodificar(zipFactura);
                            var base64Zip = ConversorUtil.CodificacionBase64(zipFactura);
                            return zipFactura;
                        }
                        break;
                    case 4:
                        ///Nota Fiscal Computarizada Credito Debito
                        var datosNotaFiscalComputarizada =
                            JsonConvert.DeserializeObject<notaFiscalComputarizadaCreditoDebito>(datosFactura);
                        xmlGenerado = XmlUtils.SerializacionXmlString(typeof(notaFiscalComputarizadaCreditoDebito),
                             datosNotaFiscalComputarizada);
                        if (XmlUtils.VerificacionEsquemaXSDString(xmlGenerado,
                            $@"{_environment.WebRootPath}\Xsd\notaComputarizadaCreditoDebito.xsd", this._environment))
                        {
                            var zipFactura = ConversorUtil.Comprimir2(new System.Text.UTF8Encoding().GetBytes(xmlGenerado));
                            var objDFactura = ConversorUtil.decodificar(zipFactura);
                            var base64Zip = ConversorUtil.CodificacionBase64(zipFactura);
                            return zipFactura;
                        }
                        break;
                    case 5:
                        ///Nota Fiscal Electronica Credito Debito
                        var datosNotaFiscalComputarizadaDebito =
                            JsonConvert.DeserializeObject<notaFiscalElectronicaCreditoDebito>(datosFactura);
                        xmlGenerado = XmlUtils.SerializacionXmlString(typeof(notaFiscalElectronicaCreditoDebito),
                            datosNotaFiscalComputarizadaDebito);

                        ///Firma Digital
                        X509Certificate2 certNotaDebito = this.firmaDigital.LeerCertificado(empresa.Value);
                        // Same lookup as for type 2: the key path depends on empresa, offset by
                        // one.
                        var xmlFirmadoNotaDebito = this.firmaDigital.FirmarXml(xmlGenerado, $@"{_environment.WebRootPath}\Cert\{signKeyMapper.signKeyMapper[empresa.Value-1].Value}", certNotaDebito);

                        if (XmlUtils.VerificacionEsquemaXSDString(xmlFirmadoNotaDebito,
                            $@"{_environment.WebRootPath}\Xsd\notaElectronicaCreditoDebito.xsd", this._environment))
                        {
                            var zipNotaDebitoCredito = ConversorUtil.Comprimir2(new System.Text.UTF8Encoding().GetBytes(xmlFirmadoNotaDebito));
                            var objDNotaDebito = ConversorUtil.decodificar(zipNotaDebitoCredito);
                            var base64ZipND = ConversorUtil.CodificacionBase64(zipNotaDebitoCredito);
                            xmlGenerado = xmlFirmadoNotaDebito;
                            return zipNotaDebitoCredito;
                        }
                        break;
                    case 6:
                        ///Factura Electronica Alcanzadas Ice
                        var datosFacturaElectronicaIce =
                            JsonConvert.DeserializeObject<facturaElectronicaAlcanzadaIce>(datosFactura);
                        xmlGenerado = XmlUtils.SerializacionXmlString(typeof(facturaElectronicaAlcanzadaIce),
                            datosFacturaElectronicaIce);

                        ///Firma Digital
                        X509Certificate2 certfacturaElectronicaIce = this.firmaDigital.LeerCertificado(empresa.Value);
                        // Same lookup as for types 2 and 5: the key path depends on empresa,
                        // offset by one.
                        var xmlFirmadoElectronicaIce = this.firmaDigital.FirmarXml(xmlGenerado, $@"{_environment.WebRootPath}\Cert\{signKeyMapper.signKeyMapper[empresa.Value-1].Value}", certfacturaElectronicaIce);

                        if (XmlUtils.VerificacionEsquemaXSDString(xmlFirmadoElectronicaIce,
                            $@"{_environment.WebRootPath}\Xsd\facturaElectronicaAlcanzadaIce.xsd", this._environment))
                        {
                            var zipFacturaElectronicaIce = ConversorUtil.Comprimir2(new System.Text.UTF8Encoding().GetBytes(xmlFirmadoElectronicaIce));
                            var objDFacturaElectronicaIce = ConversorUtil.decodificar(zipFacturaElectronicaIce);
                            var base64ZipFacturaElectronicaIce = ConversorUtil.CodificacionBase64(zipFacturaElectronicaIce);
                            xmlGenerado = xmlFirmadoElectronicaIce;
                            return zipFacturaElectronicaIce;
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // Any failure is rethrown with the same message and the original exception kept as
                // the inner exception.
                throw new Exception(e.Message, innerException: e);
            }

            // Reached for an unknown type or when the schema check fails.
            return null;
        }

        /// <summary>
        /// Generic form of the unsigned path: it serializes using the runtime type of factura, so a
        /// null factura throws here.
        /// </summary>
        public byte[] GenerarComputarizada<T>(T factura, string xsdPath, out string xmlOut)
        {
            xmlOut = string.Empty;
            var xmlGenerado = XmlUtils.SerializacionXmlString(factura.GetType(), factura);
            if (XmlUtils.VerificacionEsquemaXSDString(xmlGenerado, xsdPath, _environment))
            {
                var unicode = new System.Text.UTF8Encoding();
                xmlOut = xmlGenerado;
                return ConversorUtil.Comprimir2(unicode.GetBytes(xmlGenerado));
            }

            // A null result with an empty xmlOut means the XML did not pass the schema.
            return null;
        }

        /// <summary>
        /// Generic form of the signed path. It signs before validating, so xsdPath must describe
        /// the signed document, and empresa must have a value of at least 1.
        /// </summary>
        public byte[] GenerarElectronica<T>(T factura, string xsdPath, int? empresa, out string xmlOut)
        {
            xmlOut = string.Empty;
            var xmlGenerado = XmlUtils.SerializacionXmlString(factura.GetType(), factura);

            ///Firma Digital
            X509Certificate2 cert = this.firmaDigital.LeerCertificado(empresa.Value);
            var xmlFirmado = this.firmaDigital.FirmarXml(xmlGenerado, $@"{_environment.WebRootPath}\Cert\{signKeyMapper.signKeyMapper[empresa.Value - 1].Value}", cert);

            if (XmlUtils.VerificacionEsquemaXSDString(xmlFirmado, xsdPath, _environment))
            {
                var unicode = new System.Text.UTF8Encoding();
                xmlOut = xmlFirmado;
                return ConversorUtil.Comprimir2(unicode.GetBytes(xmlFirmado));
            }

            return null;
        }

        /// <summary>
        /// Generacion de XML para el SFE
        /// </summary>
        /// <param name="datosFactura"></param>
        /// <param name="tipoFactura"></param>
        /// <param name="pEmpresa"></param>
        /// <returns></returns>
        public XmlGeneradoResponseDto GenerarXmlSfe(string datosFactura, int? tipoFactura, int? pEmpresa)
        {
            // If tipoFactura is null or unknown, the response still reports success with an empty
            // xml.
            string xmlGenerado = string.Empty;
            int? empresa = pEmpresa;

            try
            {
                // This method only builds the XML and signs types 2, 5 and 6; it neither validates
                // against a schema nor compresses.
                if (tipoFactura.HasValue)
                {
                    switch (tipoFactura)
                    {
                        case 1:
                            /// Factura Computarizada Compra Venta
                            var fccv =
                                JsonConvert.DeserializeObject<facturaComputarizadaCompraVenta>(datosFactura);
                            xmlGenerado = XmlUtils.SerializacionXmlString(typeof(facturaComputarizadaCompraVenta), fccv);
                            break;

                        case 2:
                            /// Factura Electronica Compra Venta
                            var fecv =
                                JsonConvert.DeserializeObject<facturaElectronicaCompraVenta>(datosFactura);
                            xmlGenerado = XmlUtils.SerializacionXmlString(typeof(facturaElectronicaCompraVenta), fecv);


                            /// Firma Digital
                            X509Certificate2 cert = this.firmaDigital.LeerCertificado(empresa.Value);
                            // The signed text replaces the unsigned one, so only the signed XML is
                            // returned.
                            xmlGenerado = this.firmaDigital.FirmarXml(xmlGenerado, $@"{_environment.WebRootPath}\Cert\{signKeyMapper.signKeyMapper[empresa.Value - 1].Value}", cert);
                            break;

                        case 3:
                            /// Factura Computarizada Alcanzada Ice
                            var fcai =
                                JsonConvert.DeserializeObject<facturaComputarizadaAlcanzadaIce>(datosFactura);
                            xmlGenerado = XmlUtils.SerializacionXmlString(typeof(facturaComputarizadaAlcanzadaIce), fcai);
                            break;
                        case 4:
                            /// Nota Fiscal Computarizada Credito Debito
                            var nfccd = JsonConvert.DeserializeObject<notaFiscalComputarizadaCreditoDebito>(datosFactura);
                            xmlGenerado = XmlUtils.SerializacionXmlString(typeof(notaFiscalComputarizadaCreditoDebito), nfccd);
                            break;
                        case 5:
                            /// Nota Fiscal Electronica Credito Debito
                            var nfecd = JsonConvert.DeserializeObject<notaFiscalElectronicaCreditoDebito>(datosFactura);
                            xmlGenerado = XmlUtils.SerializacionXmlString(typeof(notaFiscalElectronicaCreditoDebito), nfecd);

                            ///Firma Digital
                            X509Certificate2 certNotaDebito = this.firmaDigital.LeerCertificado(empresa.Value);
                            xmlGenerado = this.firmaDigital.FirmarXml(xmlGenerado, $@"{_environment.WebRootPath}\Cert\{signKeyMapper.signKeyMapper[empresa.Value - 1].Value}", certNotaDebito);
                            break;
                        case 6:
                            /// Factura Electronica Alcanzadas Ice
                            var datosFacturaElectronicaIce = JsonConvert.DeserializeObject<facturaElectronicaAlcanzadaIce>(datosFactura);
                            xmlGenerado = XmlUtils.SerializacionXmlString(typeof(facturaElectronicaAlcanzadaIce), datosFacturaElectronicaIce);

                            /// Firma Digital
                            X509Certificate2 certfacturaElectronicaIce = this.firmaDigital.LeerCertificado(empresa.Value);
                            xmlGenerado = this.firmaDigital.FirmarXml(xmlGenerado, $@"{_environment.WebRootPath}\Cert\{signKeyMapper.signKeyMapper[empresa.Value - 1].Value}", certfacturaElectronicaIce);
                            break;
                        default:
                            break;
                    }
                }
                return new XmlGeneradoResponseDto()
                {
                    transaction = true,
                    xml = xmlGenerado,
                    MensajeError = "",
                }; ;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, innerException: e);
            }
        }
    }
}
