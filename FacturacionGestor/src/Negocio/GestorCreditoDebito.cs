/*
 * Sends credit and debit adjustment notes to a SOAP billing service through a WCF client, and
 * builds the encoded XML for them. Both receive methods normalize the buyer's document number and
 * name, serialize the note to JSON, and pass it to CodificacionUtils for encoding. When the
 * emission code is not 1 they return the CUF and XML without contacting the service. Otherwise
 * they attach the encoded file and its hash and send it, and RespuestaUtils interprets the reply.
 * The constructor fixes the endpoint of the single client that all remote calls share.
 */
using CreditoDebito;
using FacturacionComun.Comun;
using FacturacionComun.Utils;
using FacturacionGestor.Interfaces;
using FacturacionGestor.Request;
using FacturacionGestor.Utils;
using FacturacionPoco;
using FacturacionPoco.Request;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace FacturacionGestor.Negocio
{
    /// <summary>
    /// Each instance owns one service client created in the constructor, so the endpoint chosen
    /// there holds for the whole lifetime of the instance.
    /// </summary>
    public class GestorCreditoDebito : IGestorDebitoCredito
    {
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Used by cancellation, status verification and both receive methods; its endpoint cannot
        /// change after construction.
        /// </summary>
        private readonly ServicioFacturacionClient client;

        private CodificacionUtils codifUtils;
        private IHostingEnvironment _environment;
        private readonly ObtenerRequest _ObtenerRequest;

        /// <summary>
        /// pPrueba selects the PruebaServices:DebitoCredito section instead of
        /// Services:DebitoCredito. If the chosen section has no value, EndpointAddress receives a
        /// null URI and construction fails.
        /// </summary>
        public GestorCreditoDebito(IConfiguration configuration, IHostingEnvironment environment, bool pPrueba = false)
        {
            var binding = TokenConsumer.GenerateBinding(); // Enlace con el servicio
            _configuration = configuration;
            
            if (!pPrueba)
                this.client = new ServicioFacturacionClient(binding, new EndpointAddress(configuration.GetSection("Services:DebitoCredito").Value));
            else
                this.client = new ServicioFacturacionClient(binding, new EndpointAddress(configuration.GetSection("PruebaServices:DebitoCredito").Value));

            codifUtils = new CodificacionUtils(configuration, environment);
            _environment = environment;
            // ObtenerRequest is always created with false, whatever pPrueba was.
            _ObtenerRequest = new ObtenerRequest(configuration, false);
        }

        /// <summary>
        /// Forwards the cancellation request to the service unchanged and returns its response as
        /// is.
        /// </summary>
        public async Task<anulacionDocumentoAjusteResponse> AnulacionFactura(solicitudAnulacion request)
        {
            return await client.anulacionDocumentoAjusteAsync(request);
        }

        /// <summary>
        /// metodo para enviar factura al SiatRestFacturasNotas
        /// </summary>
        /// <param name="request">Request de factura a enviar</param>
        /// <returns>Objecto RespuestaFacturacion, response del servicio web</returns>
        public async Task<Resultado> RecepcionFactura(CompDebitoCreditoRecepcionRequest request)
        {
            string xml = string.Empty;
            var fechaEnvio = request.fechaEnvio; //Fecha Envio

            // The document number is normalized first because the next line checks the business
            // name against the already normalized number; swapping the two lines would check the
            // raw value.
            request.Factura.cabecera.numeroDocumento = OperacionUtils.VerificarNit( request.Factura.cabecera.numeroDocumento, request.Factura.cabecera.codigoTipoDocumentoIdentidad);
            request.Factura.cabecera.nombreRazonSocial = OperacionUtils.VerificarNitBlancoRazonSocial(request.Factura.cabecera.numeroDocumento, request.Factura.cabecera.nombreRazonSocial);

            /*******Para enviar la factura******/
            byte[] codificar = null;

            // Type 4 encodes without a company value and type 5 passes request.Empresa.Value; for
            // any other type codificar stays null and xml stays empty.
            if (request.TipoFactura== 4)
                codificar = codifUtils.GeneracionArchivoCodificado(JsonConvert.SerializeObject(request.Factura).ToString(), request.TipoFactura, out xml, null); // Envio de Factura codificado

            if (request.TipoFactura == 5)
                codificar = codifUtils.GeneracionArchivoCodificado(JsonConvert.SerializeObject(request.Factura).ToString(), request.TipoFactura, out xml, request.Empresa.Value); // Envio de Factura codificado

            // Any emission code other than 1 ends here with success, returning the CUF already in
            // the header, the generated XML and the send date, so nothing is hashed or sent.
            if (request.codigoEmision != 1)
                return new Resultado()
                {
                    Correcto = true,
                    DatoAdicional = new
                    {
                        CUF = request.Factura.cabecera.cuf,
                        xmlCodificado = xml,
                        fechaEnvio
                    }
                };
            request.archivo = codificar;//Archivo a enviar
            // The hash is written back onto the request so the service call below copies both file
            // and hash from the same object.
            request.hashArchivo = CryptoUtils.EncriptarSha256(codificar); //Se calcula el hash del archvo en SHA che 256

            // The date sent is the original string captured before any changes; the header fields
            // themselves travel only inside the encoded file.
            var serviceResult = await client.recepcionDocumentoAjusteAsync(new solicitudRecepcionFactura
            {
                archivo = request.archivo,
                codigoAmbiente = request.codigoAmbiente,
                hashArchivo = request.hashArchivo,
                codigoDocumentoSector = request.codigoDocumentoSector,
                codigoEmision = request.codigoEmision,
                codigoModalidad = request.codigoModalidad,
                codigoPuntoVenta = request.codigoPuntoVenta,
                codigoPuntoVentaSpecified = request.codigoPuntoVentaSpecified,
                codigoSistema = request.codigoSistema,
                codigoSucursal = request.codigoSucursal,
                cufd = request.cufd,
                cuis = request.cuis,
                fechaEnvio = fechaEnvio,
                nit = request.nit,
                tipoFacturaDocumento = request.tipoFacturaDocumento
            });

            // fechaEnvio is parsed only after the service has answered, so an unparseable date
            // throws FormatException even though the note was already sent.
            return RespuestaUtils.AnalizarRespuestaFacturacion(serviceResult.RespuestaServicioFacturacion, request.Factura.cabecera.cuf, xml, DateTime.Parse(request.fechaEnvio));
        }

        /// <summary>
        /// The CUF is computed synchronously and wrapped in an already completed task.
        /// </summary>
        public Task<string> GenerarCuf(CufRequest pCufRequest)
        {
            return Task.FromResult(CufUtils.GeneracionCUF(pCufRequest));
        }

        /// <summary>
        /// Builds the full request from the DTO through ObtenerRequest, applies the same
        /// document-number and name normalization as the receive methods, and returns the XML
        /// without sending anything. Any exception, including one from building the request,
        /// becomes a response with transaction false, an empty xml and the exception message.
        /// </summary>
        public XmlGeneradoResponseDto GenerarXmlSfe(NotaCreditoDebitoRequestDto pRequest)
        {
            try
            {
                var request = _ObtenerRequest.ObtenerNotaCredDebRecepcionRequest(pRequest);

                string xml = string.Empty;

                request.Factura.cabecera.numeroDocumento = OperacionUtils.VerificarNit( request.Factura.cabecera.numeroDocumento, request.Factura.cabecera.codigoTipoDocumentoIdentidad);
                request.Factura.cabecera.nombreRazonSocial = OperacionUtils.VerificarNitBlancoRazonSocial(request.Factura.cabecera.numeroDocumento, request.Factura.cabecera.nombreRazonSocial);

                var fechaEnvio = request.fechaEnvio; //Fecha Envio
                var empresa = request.Empresa;

                // Empresa is passed as it stands, without reading .Value, and TipoFactura is not
                // checked here.
                return codifUtils.GenerarXmlSfe(JsonConvert.SerializeObject(request.Factura).ToString(), request.TipoFactura, empresa);
            }
            catch (Exception error)
            {
                return new XmlGeneradoResponseDto
                 {
                     transaction = false,
                     xml = "",
                     MensajeError= error.Message
                 };
            }
        }

        /// <summary>
        /// Throws when called rather than returning a faulted task, so the exception reaches the
        /// caller before any await.
        /// </summary>
        public Task<verificarComunicacionResponse> VerificacionComunicacion(verificarComunicacion request)
        {
            throw new NotSupportedException();
        }

        public Task<verificacionEstadoDocumentoAjusteResponse> VerificacionEstado(solicitudVerificacionEstado request)
        {
            // Returns the client's task directly; exceptions surface when the caller awaits it.
            return client.verificacionEstadoDocumentoAjusteAsync(request);
        }

        /// <summary>
        /// metodo para enviar factura al SiatRestFacturasNotas
        /// </summary>
        /// <param name="request">Request de factura a enviar</param>
        /// <returns>Objecto RespuestaFacturacion, response del servicio web</returns>
        public async Task<Resultado> ElectronicaRecepcionFactura(ElecDebitoCreditoRecepcionRequest request)
        {
            string xml = string.Empty;
            var fechaEnvio = request.fechaEnvio; //Fecha Envio

            // Here the identity document type is a string and is parsed with Int32.Parse, so a
            // non-numeric value throws FormatException before any encoding.
            request.Factura.cabecera.numeroDocumento = OperacionUtils.VerificarNit( request.Factura.cabecera.numeroDocumento, Int32.Parse(request.Factura.cabecera.codigoTipoDocumentoIdentidad));
            request.Factura.cabecera.nombreRazonSocial = OperacionUtils.VerificarNitBlancoRazonSocial(request.Factura.cabecera.numeroDocumento, request.Factura.cabecera.nombreRazonSocial);
            // The emission date is overwritten with the send date, so the encoded document always
            // carries fechaEnvio as its emission date.
            request.Factura.cabecera.fechaEmision= DateTime.Parse(fechaEnvio); //Formato Fecha Emision
            // The CUF is generated from the request's own fields and stored in the header before
            // serialization, so the encoded file, the short-circuit result and the final response
            // all carry this value. numeroFactura must parse as an int.
            request.Factura.cabecera.cuf = CufUtils.GeneracionCUF(new CufRequest { Nit = request.nit, FechaEnvio = fechaEnvio, CodigoSucursal = request.codigoSucursal, TipoFactura = request.tipoFacturaDocumento, CodigoDocumentoSector = request.codigoDocumentoSector, CodigoEmision = request.codigoEmision, CodigoModalidad = request.codigoModalidad, CodigoPuntoVenta = request.codigoPuntoVenta, NumeroFactura = int.Parse(request.Factura.cabecera.numeroFactura),CodigoControl=request.CodigoControl}); //CUF Generado

            /*******Para enviar la factura******/
            byte[] archivo = codifUtils.GeneracionArchivoCodificado(JsonConvert.SerializeObject(request.Factura).ToString(), request.TipoFactura, out xml, request.Empresa.Value); // Envio de Factura codificado

            // Same rule as the other receive method: only emission code 1 reaches the service.
            if (request.codigoEmision != 1)
                return new Resultado()
                {
                    Correcto = true,
                    DatoAdicional = new
                    {
                        CUF = request.Factura.cabecera.cuf,
                        xmlCodificado = xml,
                        fechaEnvio
                    }
                };
            request.archivo = archivo;//Archivo a enviar
            request.hashArchivo = CryptoUtils.EncriptarSha256(archivo); //Se calcula el hash del archvo en SHA che 256

            var serviceResult = await client.recepcionDocumentoAjusteAsync(new solicitudRecepcionFactura
            {
                archivo = request.archivo,
                codigoAmbiente = request.codigoAmbiente,
                hashArchivo = request.hashArchivo,
                codigoDocumentoSector = request.codigoDocumentoSector,
                codigoEmision = request.codigoEmision,
                codigoModalidad = request.codigoModalidad,
                codigoPuntoVenta = request.codigoPuntoVenta,
                codigoPuntoVentaSpecified = request.codigoPuntoVentaSpecified,
                codigoSistema = request.codigoSistema,
                codigoSucursal = request.codigoSucursal,
                cufd = request.cufd,
                cuis = request.cuis,
                fechaEnvio = fechaEnvio,
                nit = request.nit,
                tipoFacturaDocumento = request.tipoFacturaDocumento
            });

            // The result pairs the service reply with the CUF generated above and the XML produced
            // by encoding.
            return RespuestaUtils.AnalizarRespuestaFacturacion(serviceResult.RespuestaServicioFacturacion, request.Factura.cabecera.cuf, xml, DateTime.Parse(request.fechaEnvio));
        }

    }
}
