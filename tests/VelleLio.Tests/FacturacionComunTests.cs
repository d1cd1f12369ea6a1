/*
 * Tests the shared invoicing utilities one at a time: the CUF code, tar.gz packing of several
 * invoices, round-trip compression of a long text, and building a signed, compressed electronic
 * invoice from JSON. A further test checks the behaviour that adds an apikey header to SOAP calls.
 * The invoice tests share the sample from FacturaElectronica and the Entorno stub, whose
 * WebRootPath points at the wwwroot beside the test binaries. The SOAP test stands up a local
 * HttpListener and answers the single request itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Security.Cryptography.Xml;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using FacturacionComun.Utils;
using FacturacionPoco.Computarizada;
using FacturacionPoco.Electronica;
using FacturacionPoco.Request;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.FileProviders;
using Newtonsoft.Json;
using Xunit;

namespace VelleLio.Tests
{
    public class FacturacionComunTests
    {
        /// <summary>WebRootPath: the wwwroot (Xsd\, Cert\) that FacturacionComun copies beside the tests.</summary>
        private class Entorno : IHostingEnvironment
        {
            public string EnvironmentName { get; set; }
            public string ApplicationName { get; set; }
            public string WebRootPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wwwroot");
            public IFileProvider WebRootFileProvider { get; set; }
            public string ContentRootPath { get; set; }
            public IFileProvider ContentRootFileProvider { get; set; }
        }

        [Fact]
        public void Cuf_SigueLaReglaDelSiat()
        {
            var solicitud = new CufRequest
            {
                Nit = 123456789, FechaEnvio = new DateTime(2019, 1, 13, 16, 37, 21, 231), CodigoSucursal = 0,
                CodigoModalidad = 1, CodigoEmision = 1, TipoFactura = 1, CodigoDocumentoSector = 1,
                NumeroFactura = 1, CodigoPuntoVenta = 0, CodigoControl = "A19E23EF34124CD"
            };

            // NIT(13) fecha(17) sucursal(4) modalidad emision tipo sector(2) numero(10) punto de venta(4)
            var cadena = "0000123456789" + "20190113163721231" + "0000" + "111" + "01" + "0000000001" + "0000";
            // The test computes the modulo 11 check digit on its own, apart from CufUtils. The
            // weights run 2, 3, …, 9 from the rightmost digit and then start again at 2.
            int suma = 0, peso = 2;
            for (int i = cadena.Length - 1; i >= 0; i--)
            {
                suma += (cadena[i] - '0') * peso;
                peso = peso == 9 ? 2 : peso + 1;
            }
            var resto = suma % 11;
            // A remainder of 10 cannot be written as one digit, so it becomes "1". For example,
            // suma 131 gives resto 10 and digit "1", while suma 130 gives digit "9".
            var digito = resto == 10 ? "1" : resto.ToString();
            // The 54 digits are read as one integer and written in uppercase hex. TrimStart drops
            // the leading 0 that BigInteger adds when the top hex digit is 8 or above.
            var hex = BigInteger.Parse(cadena + digito).ToString("X").TrimStart('0');

            Assert.Equal(hex + "A19E23EF34124CD", CufUtils.GeneracionCUF(solicitud));
        }

        [Fact]
        public void ComprimirTar_SeLeeComoTarGz()
        {
            // The second text holds a non-ASCII letter, so the check also covers UTF-8 in entry
            // contents.
            var facturas = new List<string> { "<factura>uno</factura>", "<factura>dós</factura>" };

            var archivo = facturas.ComprimirTar();

            var leidas = new Dictionary<string, string>();
            using (var tar = new TarInputStream(new GZipInputStream(new MemoryStream(archivo)), Encoding.UTF8))
            {
                TarEntry entrada;
                while ((entrada = tar.GetNextEntry()) != null)
                {
                    var contenido = new MemoryStream();
                    tar.CopyEntryContents(contenido);
                    leidas[entrada.Name] = Encoding.UTF8.GetString(contenido.ToArray());
                }
            }
            // The entries are expected to be named F0 and F1 by list position, each with its full
            // content.
            Assert.Equal(new Dictionary<string, string> { ["F0"] = facturas[0], ["F1"] = facturas[1] }, leidas);
        }

        [Fact]
        public void Decodificar_DevuelveLaFacturaLargaCompleta()
        {
            // 400 repeats make a text of 10,019 characters, so a result holding only part of the
            // text fails the equality.
            string xml = "<factura>" + string.Concat(Enumerable.Repeat("<detalle>Helado</detalle>", 400)) + "</factura>";

            Assert.Equal(xml, ConversorUtil.decodificar(ConversorUtil.Comprimir2(Encoding.UTF8.GetBytes(xml))));
        }

        private static facturaElectronicaCompraVenta FacturaElectronica()
        {
            return new facturaElectronicaCompraVenta
            {
                cabecera = new facturaComputarizadaCompraVentaCabecera
                {
                    nitEmisor = 1020304050, razonSocialEmisor = "VelleLio", municipio = "La Paz", numeroFactura = 15,
                    cuf = "ABC123", cufd = "CUFD1", codigoSucursal = 0, direccion = "Calle 1", codigoPuntoVenta = 0,
                    fechaEmision = "2024-03-01T12:30:00.000", nombreRazonSocial = "Perez", codigoTipoDocumentoIdentidad = 1,
                    numeroDocumento = "1234567", codigoCliente = "1234567", codigoMetodoPago = 1, montoTotal = 50m,
                    montoTotalSujetoIva = 50m, codigoMoneda = 1, tipoCambio = 1m, montoTotalMoneda = 50m,
                    leyenda = "Ley N° 453", usuario = "cajero", codigoDocumentoSector = 1
                },
                detalle = new[]
                {
                    new facturaComputarizadaCompraVentaDetalle
                    {
                        // subTotal equals cantidad times precioUnitario, 2 × 25 = 50, which also
                        // matches montoTotal in the header.
                        actividadEconomica = "561000", codigoProductoSin = 63310, codigoProducto = "P1",
                        descripcion = "Helado", cantidad = 2m, unidadMedida = 58, precioUnitario = 25m, subTotal = 50m
                    }
                }
            };
        }

        [Fact]
        public void FacturaElectronica_SeFirmaValidaYComprime()
        {
            var codificacion = new CodificacionUtils(null, new Entorno());

            // The compressed bytes are returned and the generated XML comes back through the out
            // parameter. The test unzips the bytes and compares them with that XML.
            var archivo = codificacion.GeneracionArchivoCodificado(JsonConvert.SerializeObject(FacturaElectronica()), 2, out var xmlGenerado, 1);

            string xml;
            using (var gzip = new GZipInputStream(new MemoryStream(archivo)))
            using (var lector = new StreamReader(gzip, Encoding.UTF8))
                xml = lector.ReadToEnd();
            Assert.Equal(xmlGenerado, xml);

            // PreserveWhitespace keeps the text exactly as it was signed. Changed whitespace would
            // alter the digest, and CheckSignature would return false.
            var documento = new XmlDocument { PreserveWhitespace = true };
            documento.LoadXml(xml);
            Assert.Equal("ABC123", documento.SelectSingleNode("/facturaElectronicaCompraVenta/cabecera/cuf").InnerText);
            var firma = new SignedXml(documento);
            firma.LoadXml((XmlElement)documento.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
            // CheckSignature with no argument uses the key carried in the signature's own KeyInfo,
            // so this proves the document is unchanged, not who signed it.
            Assert.True(firma.CheckSignature());
        }

        [Fact]
        public void FacturaElectronica_FueraDelEsquema_DevuelveNull()
        {
            var factura = FacturaElectronica();
            // Only leyenda differs from the sample that signs in the previous test, so this one
            // null field is what makes the call return null instead of bytes.
            factura.cabecera.leyenda = null;
            var codificacion = new CodificacionUtils(null, new Entorno());

            Assert.Null(codificacion.GeneracionArchivoCodificado(JsonConvert.SerializeObject(factura), 2, out _, 1));
        }

        /// <summary>
        /// The hand-written response below uses this same namespace, which the client needs in
        /// order to read verificarComunicacionResult.
        /// </summary>
        [ServiceContract(Namespace = "https://siat.impuestos.gob.bo/")]
        public interface IServicioPrueba
        {
            [OperationContract]
            string verificarComunicacion();
        }

        [Fact]
        public void CustomAuthenticationBehaviour_EnviaApikey()
        {
            // Port 0 makes the system choose a free port. The listener is stopped at once so that
            // HttpListener can bind that number.
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            var puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            var servidor = new HttpListener();
            servidor.Prefixes.Add($"http://127.0.0.1:{puerto}/");
            servidor.Start();
            try
            {
                // The wait for a request starts before the client call, so the request is caught.
                // The call runs on its own task because it blocks until the reply below is
                // written.
                var recibido = servidor.GetContextAsync();
                var fabrica = new ChannelFactory<IServicioPrueba>(TokenConsumer.GenerateBinding(), new EndpointAddress($"http://127.0.0.1:{puerto}/"));
                fabrica.Endpoint.EndpointBehaviors.Add(new CustomAuthenticationBehaviour("TokenApi abc123"));
                var llamada = Task.Run(() => fabrica.CreateChannel().verificarComunicacion());

                Assert.True(recibido.Wait(TimeSpan.FromSeconds(30)));
                var contexto = recibido.Result;
                var apikey = contexto.Request.Headers["apikey"];
                var respuesta = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" +
                    "<verificarComunicacionResponse xmlns=\"https://siat.impuestos.gob.bo/\"><verificarComunicacionResult>ok</verificarComunicacionResult>" +
                    "</verificarComunicacionResponse></s:Body></s:Envelope>");
                contexto.Response.ContentType = "text/xml; charset=utf-8";
                contexto.Response.OutputStream.Write(respuesta, 0, respuesta.Length);
                contexto.Response.Close();

                // Getting "ok" back shows the client accepted the hand-written envelope. If no
                // request arrives within 30 seconds, the earlier assert fails first.
                Assert.Equal("ok", llamada.Result);
                Assert.Equal("TokenApi abc123", apikey);
            }
            finally
            {
                // Closing in finally frees the port even when an assertion fails.
                servidor.Close();
            }
        }
    }
}
