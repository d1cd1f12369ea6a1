/*
 * Sends CompraVenta invoices through a ServicioFacturacion SOAP client and builds their XML. One
 * client, bound in the constructor to an endpoint read from configuration, serves every service
 * method, and most of those methods pass their argument through and return the reply unchanged.
 * RecepcionFactura and GenerarXmlSfe normalize the invoice header the same way before handing the
 * serialized invoice to the shared CodificacionUtils. That covers the document number, name, card
 * number and issue date. The bulk and package methods compress a list of invoices and attach the
 * bytes and their hash before sending.
 */
using CompraVenta;
using FacturacionComun.Comun;
using FacturacionComun.Utils;
using FacturacionGestor.Request;
using FacturacionPoco;
using FacturacionPoco.Request;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using FacturacionGestor.Interfaces;
using FacturacionGestor.Utils;

namespace FacturacionGestor.Negocio
{
    public class GestorCompraVenta: IGestorCompraVenta
    {
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Built once per instance with the binding from TokenConsumer.GenerateBinding and reused
        /// by every service call below.
        /// </summary>
        private readonly ServicioFacturacionClient client;
        /// <summary>
        /// Shared by RecepcionFactura and GenerarXmlSfe to turn a serialized invoice into XML.
        /// </summary>
        CodificacionUtils codifUtils;
        private readonly IHostingEnvironment _environment;
        /// <summary>
        /// Used only by GenerarXmlSfe to map its DTO into a ComputarizadaRecepcionRequest.
        /// </summary>
        private readonly ObtenerRequest _ObtenerRequest;




        /// <summary>
        /// pPrueba only picks the endpoint key: false reads Services:FacturaCompraVenta and true
        /// reads PruebaServices:FacturaCompraVenta, with the same binding either way.
        /// ObtenerRequest is built with false whatever pPrueba is.
        /// </summary>
        public GestorCompraVenta(IConfiguration configuration,IHostingEnvironment environment, bool pPrueba = false)
        {
            _configuration = configuration;
            BasicHttpBinding binding = TokenConsumer.GenerateBinding();
            if (!pPrueba)
                client = new ServicioFacturacionClient(binding, new EndpointAddress(configuration.GetSection("Services:FacturaCompraVenta").Value));
            else
                client = new ServicioFacturacionClient(binding, new EndpointAddress(configuration.GetSection("PruebaServices:FacturaCompraVenta").Value));

            codifUtils = new CodificacionUtils(_configuration, environment);
            _environment = environment;
            _ObtenerRequest = new ObtenerRequest(_configuration, false);
        }

        #region Factura Compra Venta
        /// <summary>
        /// Normalizes the header, generates the encoded file and XML, and then either returns them
        /// without contacting the service or sends the file and interprets the reply. The request
        /// is changed in place, so the header fields, archivo and hashArchivo keep their new values
        /// after the call.
        /// </summary>
        public async Task<Resultado> RecepcionFactura(ComputarizadaRecepcionRequest request)
        {
            try
            {
                var xmlGenerado = string.Empty;
                request.Factura.cabecera.numeroDocumento = OperacionUtils.VerificarNit(request.Factura.cabecera.numeroDocumento, request.Factura.cabecera.codigoTipoDocumentoIdentidad);
                request.Factura.cabecera.nombreRazonSocial = OperacionUtils.VerificarNitBlancoRazonSocial(request.Factura.cabecera.numeroDocumento, request.Factura.cabecera.nombreRazonSocial);
                // The TryParse result is ignored, so a null or unreadable card string leaves
                // numTarjeta at 0.
                long.TryParse(OperacionUtils.VerificarTarjeta(request.InicioTarjeta, request.FinTarjeta), out var numTarjeta);
                int codMetodo = Convert.ToInt32(request.Factura.cabecera.codigoMetodoPago);
                // Only the listed method codes keep the card number, and any other code clears it
                // to null. For example, code 2 with an unreadable card string stores 0, while code
                // 1 stores null.
                switch (codMetodo)
                {
                    case 2:
                    case 10:
                    case 17:
                    case 16:
                    case 18:
                    case 19:
                    case 20:
                    case 39:
                    case 40:
                    case 41:
                    case 42:
                    case 43:
                        request.Factura.cabecera.numeroTarjeta = numTarjeta;
                        break;
                    default:
                        request.Factura.cabecera.numeroTarjeta = default(long?);
                        break;
                }
                // This must run before serialization so that the serialized invoice carries the
                // send date as its issue date.
                var fechaEnvio = request.fechaEnvio;
                request.Factura.cabecera.fechaEmision = fechaEnvio;
                // The generated XML is written into xmlGenerado through out; Empresa.Value
                // throws when Empresa is null.
                var responseGenerarArchivo = codifUtils.GeneracionArchivoCodificado(
                      datosFactura: JsonConvert.SerializeObject(request.Factura).ToString(), tipoFactura: request.TipoFactura, xmlGenerado: out xmlGenerado, request.Empresa.Value);
                // When not sent, the caller still gets the CUF, the XML filled in by out and the
                // send date, under the names a sent invoice's reply uses (xml, fechaEnviada).
                if (request.codigoEmision != 1)
                {
                    return new Resultado()
                    {
                        Correcto = true,
                        DatoAdicional = new { cuf = request.Factura.cabecera.cuf, xml = xmlGenerado, fechaEnviada = fechaEnvio}
                    }; 
                }
                // archivo is set before hashing, so the hash covers exactly the bytes that are
                // sent.
                request.archivo = responseGenerarArchivo;
                request.hashArchivo = request.archivo.EncriptarSha256();
                // Only the base-class fields are copied, so Factura, TipoFactura, Empresa and the
                // card strings stay out of the sent object.
                var solicitud = new solicitudRecepcionFactura()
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
                };
                var response = await client.recepcionFacturaAsync(solicitud);
                // DateTime.Parse runs after the reply arrives, uses the current culture and throws
                // on an unreadable fechaEnvio. The catch below then wraps that exception.
                return RespuestaUtils.AnalizarRespuestaFacturacion(response.RespuestaServicioFacturacion, request.Factura.cabecera.cuf, xmlGenerado, DateTime.Parse(request.fechaEnvio));
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception with the same message and the original as
                // InnerException, so they cannot catch by the original type.
                throw new Exception(ex.Message, ex);
            }
            
               
        }

        /// <summary>
        /// This method and the validation, communication and status methods below pass their
        /// argument straight to the client.
        /// </summary>
        public async Task<anulacionFacturaResponse> AnulacionFactura(solicitudAnulacion request)
        {
            return await client.anulacionFacturaAsync(request);
        }

        public async Task<recepcionMasivaFacturaResponse> RecepcionMasiva(CompraVentaRecepcionMasivaRequest request)
        {
            // ComprimirTar packs the invoice strings into one array, and the hash is taken from
            // that same array. Both are written into the caller's solicitudRecepcion before it is
            // sent.
            byte[] archivo = request.ListaFacturas.ComprimirTar();
            request.solicitudRecepcion.archivo = archivo;
            request.solicitudRecepcion.hashArchivo = archivo.EncriptarSha256();
            return await client.recepcionMasivaFacturaAsync(request.solicitudRecepcion);
        }

        public async Task<recepcionPaqueteFacturaResponse> RecepcionPaquete(CompraVentaRecepcionPaqueteRequest request)
        {
            // Same packing as RecepcionMasiva, sent to the package operation instead.
            byte[] archivo = request.ListaFacturas.ComprimirTar();
            request.solicitudRecepcion.archivo = archivo;
            request.solicitudRecepcion.hashArchivo = archivo.EncriptarSha256();
            return await client.recepcionPaqueteFacturaAsync(request.solicitudRecepcion);
        }

        public async Task<validacionRecepcionMasivaFacturaResponse> ValidacionRecepcionMasiva(solicitudValidacionRecepcion request)
        {
            return await client.validacionRecepcionMasivaFacturaAsync(request);
        }

        public async Task<validacionRecepcionPaqueteFacturaResponse> ValidacionRecepcionPaquete(solicitudValidacionRecepcion request)
        {
            return await client.validacionRecepcionPaqueteFacturaAsync(request);
        }

        public async Task<verificarComunicacionResponse> VerificacionComunicacion()
        {
            return await client.verificarComunicacionAsync();
        }

        public async Task<verificacionEstadoFacturaResponse> VerificacionEstado(solicitudVerificacionEstado request)
        {
            return await client.verificacionEstadoFacturaAsync(request);
        }

        /// <summary>
        /// This method is not async, so an exception from GeneracionCUF escapes the call itself
        /// instead of faulting the returned task.
        /// </summary>
        public Task<string> GenerarCuf(CufRequest pCufRequest)
        {
            return Task.FromResult<string>(CufUtils.GeneracionCUF(pCufRequest));
        }

        /// <summary>
        /// Builds the XML without calling the service. The normalization mirrors RecepcionFactura,
        /// but Empresa is passed as the nullable value instead of through .Value.
        /// </summary>
        public XmlGeneradoResponseDto GenerarXmlSfe(CompraVentaRequestDto pRequest)
        {
            try
            {
                var request = _ObtenerRequest.ObtenerComputarizadaRecepcionRequest(pRequest);
                request.Factura.cabecera.numeroDocumento = OperacionUtils.VerificarNit(request.Factura.cabecera.numeroDocumento, request.Factura.cabecera.codigoTipoDocumentoIdentidad);
                request.Factura.cabecera.nombreRazonSocial = OperacionUtils.VerificarNitBlancoRazonSocial(request.Factura.cabecera.numeroDocumento, request.Factura.cabecera.nombreRazonSocial);
                long.TryParse(OperacionUtils.VerificarTarjeta(request.InicioTarjeta, request.FinTarjeta), out var numTarjeta);
                var codMetodo = Convert.ToInt32(request.Factura.cabecera.codigoMetodoPago);


                switch (codMetodo)
                {
                    case 2:
                    case 10:
                    case 17:
                    case 16:
                    case 18:
                    case 19:
                    case 20:
                    case 39:
                    case 40:
                    case 41:
                    case 42:
                    case 43:
                        request.Factura.cabecera.numeroTarjeta = numTarjeta;
                        break;
                    default:
                        request.Factura.cabecera.numeroTarjeta = default(long?);
                        break;
                }

                var fechaEnvio = request.fechaEnvio;
                request.Factura.cabecera.fechaEmision = fechaEnvio;
                return codifUtils.GenerarXmlSfe(datosFactura: JsonConvert.SerializeObject(request.Factura).ToString(), tipoFactura: request.TipoFactura, request.Empresa);
            }
            catch (Exception ex )
            {
                // Any failure, including one during mapping, comes back as transaction false with
                // an empty xml and the exception message instead of being thrown.
                return new XmlGeneradoResponseDto()
                {
                    transaction = false,
                    xml = "",
                    MensajeError=ex.Message
                };
            }

        }
        #endregion

    }
}
