using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using FacturacionComun.Enums;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;

namespace FacturacionComun.Utils
{
    /// <summary>
    /// Firma digital de los documentos electronicos: firma XML envolvente (enveloped) RSA-SHA256
    /// con el certificado de la empresa en KeyInfo.
    /// </summary>
    public class FirmaDigital
    {
        private readonly IConfiguration _configuration;
        private readonly IHostingEnvironment _environment;

        public FirmaDigital(IConfiguration configuration, IHostingEnvironment environment)
        {
            _configuration = configuration;
            _environment = environment;
        }

        /// <summary>
        /// Lee el certificado publico de la empresa (1 = primera de EnumKey) de Cert\{empresa}.crt.
        /// </summary>
        public X509Certificate2 LeerCertificado(int empresa)
        {
            return new X509Certificate2(Path.Combine(_environment.WebRootPath, "Cert", $"{(EnumKey)(empresa - 1)}.crt"));
        }

        /// <summary>
        /// Firma el documento completo con la llave privada RSA de rutaLlave (formato RSAKeyValue)
        /// y agrega el elemento Signature al final del elemento raiz.
        /// </summary>
        public string FirmarXml(string xml, string rutaLlave, X509Certificate2 certificado)
        {
            var documento = new XmlDocument { PreserveWhitespace = true };
            documento.LoadXml(xml);

            var llave = new RSACryptoServiceProvider();
            llave.FromXmlString(File.ReadAllText(rutaLlave.Replace('\\', Path.DirectorySeparatorChar)));

            var firma = new SignedXml(documento) { SigningKey = llave };
            firma.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
            var referencia = new Reference("") { DigestMethod = SignedXml.XmlDsigSHA256Url };
            referencia.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            referencia.AddTransform(new XmlDsigC14NWithCommentsTransform());
            firma.AddReference(referencia);
            var datosLlave = new KeyInfo();
            datosLlave.AddClause(new KeyInfoX509Data(certificado));
            firma.KeyInfo = datosLlave;
            firma.ComputeSignature();

            documento.DocumentElement.AppendChild(documento.ImportNode(firma.GetXml(), true));
            return documento.OuterXml;
        }
    }
}
