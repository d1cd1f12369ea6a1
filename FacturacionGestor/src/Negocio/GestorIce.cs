/*
 * Sends invoices and related requests to two SOAP invoicing services, one for computerized and one
 * for electronic invoices, through generated clients built once in the constructor from configured
 * endpoint addresses. The single-invoice receive methods prepare the invoice header, serialize the
 * invoice to JSON, encode it through the shared CodificacionUtils and hash it with SHA-256. They
 * then either return early for non-online emission or call the service and hand the reply to
 * RespuestaUtils. The bulk and package methods compress a list of invoices into one archive and
 * hash that archive. Most methods turn exceptions into a -2 result, but the two communication
 * checks let exceptions reach the caller.
 */
using System;
using System.Threading.Tasks;
using FacturacionComun.Comun;
using FacturacionComun.Utils;
using FacturacionGestor.Utils;
using FacturacionGestor.Request;
using FacturacionGestor.Interfaces;
using FacturacionPoco;
using FacturacionPoco.Request;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;

namespace FacturacionGestor.Negocio
{
    /// <summary>
    /// Wraps the computerized and electronic invoice web-service clients. Every public method
    /// catches its own exceptions and maps them to a -2 result, so none of them throw to the
    /// caller.
    /// </summary>
    public class GestorIce : IGestorIce
    {
        /// <summary>
        /// Kept for the lifetime of the instance, but the endpoints and the GenerarCuf flag are
        /// read from it in the constructor. A configuration change made after construction
        /// therefore does not redirect the clients that already exist.
        /// </summary>
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Client for the computerized-invoice service. The methods without the Electronica prefix
        /// use it, and its endpoint is fixed at construction.
        /// </summary>
        private readonly ComputarizadaIce.ServicioFacturacionClient client;
        /// <summary>
        /// Client for the electronic-invoice service. The Electronica-prefixed methods use it, and
        /// it shares one binding instance with client.
        /// </summary>
        private readonly ElectronicaIce.ServicioFacturacionClient elecClient;
        /// <summary>
        /// One encoder instance shared by every call on this object. It builds the encoded file in
        /// both receive paths and the XML in GenerarXmlSfe.
        /// </summary>
        private CodificacionUtils codifUtils;
        private readonly IHostingEnvironment _environment;
        /// <summary>
        /// Parsed once at construction, so an unusable value fails when the object is built rather
        /// than at a later call.
        /// </summary>
        private readonly bool _GenerarCuf;

        /// <summary>
        /// pPrueba selects the "PruebaServices" endpoints instead of "Services"; both clients share
        /// one binding. GenerarCuf is read from the same key in either case, and Convert.ToBoolean
        /// turns a missing value into false.
        /// </summary>
        public GestorIce(IConfiguration configuration, IHostingEnvironment environment, bool pPrueba = false)
        {
            _configuration = configuration;
            // The binding is created once before the branch, so production and test mode differ
            // only in the endpoint addresses.
            var basicHttpsBinding = TokenConsumer.GenerateBinding();
            if (!pPrueba)
            {
                // A missing configuration key yields a null address string, which the
                // EndpointAddress constructor rejects, so construction fails instead of a later
                // call.
                client = new ComputarizadaIce.ServicioFacturacionClient(basicHttpsBinding,
                                                                        new System.ServiceModel.EndpointAddress(configuration.GetSection("Services:FacturaCompraVenta").Value));
                elecClient = new ElectronicaIce.ServicioFacturacionClient(basicHttpsBinding,
                                                                       new System.ServiceModel.EndpointAddress(configuration.GetSection("Services:FacturaElectronica").Value));
                // A value that is neither "true" nor "false" (ignoring case) makes the constructor
                // throw FormatException.
                _GenerarCuf = Convert.ToBoolean (configuration.GetSection("GenerarCuf").Value);
            }
            else
            {
                // The test branch reads the PruebaServices section with the same sub-keys as the
                // production branch. Only the section name changes.
                client = new ComputarizadaIce.ServicioFacturacionClient(basicHttpsBinding,
                                                                        new System.ServiceModel.EndpointAddress(configuration.GetSection("PruebaServices:FacturaCompraVenta").Value));
                elecClient = new ElectronicaIce.ServicioFacturacionClient(basicHttpsBinding,
                                                                       new System.ServiceModel.EndpointAddress(configuration.GetSection("PruebaServices:FacturaElectronica").Value));
                // Identical to the production branch: the flag is not taken from PruebaServices,
                // so test mode cannot change it.
                _GenerarCuf = Convert.ToBoolean(configuration.GetSection("GenerarCuf").Value);
            }
            // The encoder receives the full configuration and environment but not pPrueba, so
            // nothing passes test mode on to the encoding step.
            codifUtils = new CodificacionUtils(configuration, environment);
            _environment = environment;
        }

        /// <summary>
        /// Forwards the annulment request unchanged to the computerized service and returns the
        /// service reply as it comes back.
        /// </summary>
        public async Task<ComputarizadaIce.anulacionFacturaResponse> AnulacionFactura(ComputarizadaIce.solicitudAnulacion request)
        {
            try
            {
                return await client.anulacionFacturaAsync(request);
            }
            catch (Exception ex)
            {
                // Transport or service exceptions are turned into a normal response whose
                // codigoEstado is -2 and whose codigoRecepcion holds the exception message, so
                // callers never see the exception and must test codigoEstado.
                var response = new ComputarizadaIce.anulacionFacturaResponse();
                // The Specified flags are set to true so that codigoEstado and transaccion count
                // as present values in the generated type. codigoDescripcion is an empty string
                // rather than null.
                var catchRespuesta = new ComputarizadaIce.respuestaRecepcion()
                {
                    codigoDescripcion = "",
                    codigoEstado = -2,
                    codigoEstadoSpecified = true,
                    codigoRecepcion = ex.Message,
                    mensajesList = null,
                    transaccion = false,
                    transaccionSpecified = true
                };
                response.RespuestaServicioFacturacion = catchRespuesta;
                return response;
            }
        }

        /// <summary>
        /// Builds the card number and emission date in the header, encodes the invoice, and then
        /// either returns a deferred result or sends it online. The service reply goes through
        /// RespuestaUtils.AnalizarRespuestaFacturacion with the cuf, the encoder's observations and
        /// the parsed send date.
        /// </summary>
        public async Task<Resultado> RecepcionFactura(CompAlcanzadaIceRecepcionRequest request)
        {
            try
            {
                // Receives the encoder's remarks through the out parameter. These remarks come
                // back to the caller in both the deferred result and the analysed online result.
                string observaciones = string.Empty;
                long numeroTarjeta;
                // A parse failure is ignored: numeroTarjeta stays 0, so a card-type payment then
                // sends "0" as the card number.
                long.TryParse(OperacionUtils.VerificarTarjeta(request.InicioTarjeta, request.FinTarjeta), out numeroTarjeta);
                // If codigoMetodoPago holds non-numeric text, this conversion throws and the catch
                // below turns it into a -2 result. For example, code 17 keeps the card number,
                // while code 1 is not in the list and clears it to null.
                var dato = Convert.ToInt32(request.Factura.cabecera.codigoMetodoPago);
                // Only the payment method codes listed here keep a card number; every other code
                // clears it to null, so the serialized invoice carries no card field. Keep this
                // list identical to the one in ElectronicaRecepcionFactura and GenerarXmlSfe.
                request.Factura.cabecera.numeroTarjeta = (dato == 17 || dato == 2 || dato == 10 || dato == 16 || dato == 18 || dato == 19 || dato == 20 || dato == 39 || dato ==  40 || dato == 41  || dato == 42 || dato == 43) ? numeroTarjeta.ToString() : null;

                // The single local copy is used for the header, the deferred result and the
                // service request, so all three see the same text.
                string fechaEnvio = request.fechaEnvio;
                // The emission date is overwritten with the send date before serialization, so the
                // encoded file, its hash and the deferred reply all carry the same timestamp.
                request.Factura.cabecera.fechaEmision = fechaEnvio;
                // The whole Factura object is serialized after the card and date edits, so those
                // edits must stay above this line to reach the encoded file. The empresa value
                // selects the issuer for the encoder.
                var archivo = codifUtils.GeneracionArchivoCodificado(JsonConvert.SerializeObject(request.Factura).ToString(), request.TipoFactura, out observaciones, request.empresa);

                // Any emission code other than 1 returns here without calling the service: the
                // invoice is encoded (and observaciones filled) but not sent, and the caller gets
                // the cuf and send date to submit it later in a package or batch.
                if (request.codigoEmision != 1)
                {
                    // Deferred result: Correcto is true and CodigoResultado keeps its default
                    // value. DatoAdicional is an anonymous object with cuf, observaciones and
                    // fechaEnvio, which the caller needs to resend later.
                    var respuestaDiferidoEnLinea = new Resultado()
                    {
                        Correcto = true,
                        DatoAdicional = new
                        {
                            cuf = request.Factura.cabecera.cuf,
                            observaciones,
                            fechaEnvio
                        }
                    };
                    return respuestaDiferidoEnLinea;
                }

                // The hash must be taken over the exact encoded bytes placed in archivo; changing
                // archivo after this line would make the hash sent to the service disagree with
                // the file.
                request.archivo = archivo;
                request.hashArchivo = CryptoUtils.EncriptarSha256(archivo);

                // The service request is copied field by field from the request object. archivo
                // and hashArchivo come from the two assignments above, and fechaEnvio comes from
                // the local copy.
                var response = await client.recepcionFacturaAsync(new ComputarizadaIce.solicitudRecepcionFactura()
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

                // DateTime.Parse runs only after the call has succeeded; an unparsable fechaEnvio
                // throws here and the caught error reports failure even though the service already
                // received the invoice.
                return RespuestaUtils.AnalizarRespuestaFacturacion(response.RespuestaServicioFacturacion, request.Factura.cabecera.cuf, observaciones, DateTime.Parse(request.fechaEnvio));
            }
            catch (Exception ex)
            {
                // Every failure, including a rejected parse or an encoding error, comes back as a
                // Resultado with code -2 and the exception text instead of throwing, so callers
                // must check Correcto.
                var resultado = new Resultado()
                {
                    DatoAdicional = null,
                    CodigoResultado = -2,
                    Correcto = false,
                    Notificacion = ex.Message,
                    TipoNotificacion = "Error"
                };
                return resultado;
            }
        }

        /// <summary>
        /// Compresses request.ListaFacturas into one archive and writes archivo and hashArchivo
        /// into the caller's solicitudRecepcion object before sending it. The caller's request
        /// therefore carries these values after the call returns.
        /// </summary>
        public async Task<ComputarizadaIce.recepcionMasivaFacturaResponse> RecepcionMasiva(IceRecepcionMasivaRequest request)
        {
            try
            {
                // The invoices are packed into one compressed archive and the hash is computed
                // over that archive, so both fields must be set from the same byte array before
                // sending.
                var comprimido = ConversorUtil.ComprimirTar(request.ListaFacturas);
                request.solicitudRecepcion.archivo = comprimido;
                request.solicitudRecepcion.hashArchivo = CryptoUtils.EncriptarSha256(comprimido);
                // Every other field of solicitudRecepcion is sent as the caller filled it in. Only
                // archivo and hashArchivo are set here.
                return await client.recepcionMasivaFacturaAsync(request.solicitudRecepcion);
            }
            catch (Exception ex)
            {
                // Failure reply with the same shape as the annulment catch: codigoEstado -2, the
                // exception text in codigoRecepcion, and transaccion false.
                var response = new ComputarizadaIce.recepcionMasivaFacturaResponse();
                var catchRespuesta = new ComputarizadaIce.respuestaRecepcion()
                {
                    codigoDescripcion = "",
                    codigoEstado = -2,
                    codigoEstadoSpecified = true,
                    codigoRecepcion = ex.Message,
                    mensajesList = null,
                    transaccion = false,
                    transaccionSpecified = true
                };
                response.RespuestaServicioFacturacion = catchRespuesta;
                return response;
            }
        }

        /// <summary>
        /// Same steps as RecepcionMasiva. The only difference is that the archive goes to the
        /// package reception operation instead of the bulk one.
        /// </summary>
        public async Task<ComputarizadaIce.recepcionPaqueteFacturaResponse> RecepcionPaquete(IceRecepcionPaqueteRequest request)
        {
            try
            {
                var comprimido = ConversorUtil.ComprimirTar(request.ListaFacturas);
                request.solicitudRecepcion.archivo = comprimido;
                request.solicitudRecepcion.hashArchivo = CryptoUtils.EncriptarSha256(comprimido);
                return await client.recepcionPaqueteFacturaAsync(request.solicitudRecepcion);
            }
            catch (Exception ex)
            {
                var response = new ComputarizadaIce.recepcionPaqueteFacturaResponse();
                var catchRespuesta = new ComputarizadaIce.respuestaRecepcion()
                {
                    codigoDescripcion = "",
                    codigoEstado = -2,
                    codigoEstadoSpecified = true,
                    codigoRecepcion = ex.Message,
                    mensajesList = null,
                    transaccion = false,
                    transaccionSpecified = true
                };
                response.RespuestaServicioFacturacion = catchRespuesta;
                return response;
            }
        }

        /// <summary>
        /// Forwards the bulk validation query unchanged to the computerized service. Failures
        /// become a reply with codigoEstado -2.
        /// </summary>
        public async Task<ComputarizadaIce.validacionRecepcionMasivaFacturaResponse> ValidacionRecepcionMasiva(ComputarizadaIce.solicitudValidacionRecepcion request)
        {
            try
            {
                return await client.validacionRecepcionMasivaFacturaAsync(request);
            }
            catch (Exception ex)
            {
                var response = new ComputarizadaIce.validacionRecepcionMasivaFacturaResponse();
                var catchRespuesta = new ComputarizadaIce.respuestaRecepcion()
                {
                    codigoDescripcion = "",
                    codigoEstado = -2,
                    codigoEstadoSpecified = true,
                    codigoRecepcion = ex.Message,
                    mensajesList = null,
                    transaccion = false,
                    transaccionSpecified = true
                };
                response.RespuestaServicioFacturacion = catchRespuesta;
                return response;
            }
        }

        /// <summary>
        /// Forwards the package validation query unchanged. The result of a package sent through
        /// RecepcionPaquete is checked here.
        /// </summary>
        public async Task<ComputarizadaIce.validacionRecepcionPaqueteFacturaResponse> ValidacionRecepcionPaquete(ComputarizadaIce.solicitudValidacionRecepcion request)
        {
            try
            {
                return await client.validacionRecepcionPaqueteFacturaAsync(request);
            }
            catch (Exception ex)
            {
                var response = new ComputarizadaIce.validacionRecepcionPaqueteFacturaResponse();
                var catchRespuesta = new ComputarizadaIce.respuestaRecepcion()
                {
                    codigoDescripcion = "",
                    codigoEstado = -2,
                    codigoEstadoSpecified = true,
                    codigoRecepcion = ex.Message,
                    mensajesList = null,
                    transaccion = false,
                    transaccionSpecified = true
                };
                response.RespuestaServicioFacturacion = catchRespuesta;
                return response;
            }
        }

        /// <summary>
        /// Forwards the status query for one invoice to the computerized service without changing
        /// the request.
        /// </summary>
        public async Task<ComputarizadaIce.verificacionEstadoFacturaResponse> VerificacionEstado(ComputarizadaIce.solicitudVerificacionEstado request)
        {
            try
            {
                return await client.verificacionEstadoFacturaAsync(request);
            }
            catch (Exception ex)
            {
                var response = new ComputarizadaIce.verificacionEstadoFacturaResponse();
                var catchRespuesta = new ComputarizadaIce.respuestaRecepcion()
                {
                    codigoDescripcion = "",
                    codigoEstado = -2,
                    codigoEstadoSpecified = true,
                    codigoRecepcion = ex.Message,
                    mensajesList = null,
                    transaccion = false,
                    transaccionSpecified = true
                };
                response.RespuestaServicioFacturacion = catchRespuesta;
                return response;
            }
        }

        /// <summary>
        /// The request argument is not passed on, because the generated operation takes no
        /// parameters. This method has no try/catch, so a transport failure reaches the caller as
        /// an exception instead of a -2 reply.
        /// </summary>
        public async Task<ComputarizadaIce.verificarComunicacionResponse> VerificacionComunicacion(ComputarizadaIce.verificarComunicacion request)
        {
            return await client.verificarComunicacionAsync();
        }

        /// <summary>
        /// Electronic-service counterpart of VerificacionComunicacion: it also ignores its argument
        /// and lets exceptions propagate.
        /// </summary>
        public async Task<ElectronicaIce.verificarComunicacionResponse> ElectronicaVerificacionComunicacion(ElectronicaIce.verificarComunicacion request)
        {
            return await elecClient.verificarComunicacionAsync();
        }

        /// <summary>
        /// Forwards the annulment to the electronic service. Its failure reply uses the
        /// ElectronicaIce types, which are distinct from the computerized ones even though the
        /// fields match.
        /// </summary>
        public async Task<ElectronicaIce.anulacionFacturaResponse> ElectronicaAnulacionFactura(ElectronicaIce.solicitudAnulacion request)
        {
            try
            {
                return await elecClient.anulacionFacturaAsync(request);
            }
            catch (Exception ex)
            {
                var response = new ElectronicaIce.anulacionFacturaResponse();
                var catchRespuesta = new ElectronicaIce.respuestaRecepcion()
                {
                    codigoDescripcion = "",
                    codigoEstado = -2,
                    codigoEstadoSpecified = true,
                    codigoRecepcion = ex.Message,
                    mensajesList = null,
                    transaccion = false,
                    transaccionSpecified = true
                };
                response.RespuestaServicioFacturacion = catchRespuesta;
                return response;
            }
        }

        /// <summary>
        /// Same flow as RecepcionFactura, but first normalizes the buyer document number and
        /// business name and sends through the electronic client. Empresa.Value throws when Empresa
        /// is null, which is reported as a -2 result.
        /// </summary>
        public async Task<Resultado> ElectronicaRecepcionFactura(ElecAlcanceIceRecepcionRequest request)
        {
            try
            {
                string observaciones = string.Empty;
                // The business name check uses the document number produced on this line, so these
                // two steps must stay in this order.
                request.Factura.cabecera.numeroDocumento = OperacionUtils.VerificarNit(request.Factura.cabecera.numeroDocumento, Convert.ToInt32(request.Factura.cabecera.codigoTipoDocumentoIdentidad));
                request.Factura.cabecera.nombreRazonSocial = OperacionUtils.VerificarNitBlancoRazonSocial(request.Factura.cabecera.numeroDocumento, request.Factura.cabecera.nombreRazonSocial);
                long numeroTarjeta;
                // As in the computerized path, a failed parse leaves numeroTarjeta at 0, so a card
                // payment code sends the text "0".
                long.TryParse(OperacionUtils.VerificarTarjeta(request.InicioTarjeta, request.FinTarjeta), out numeroTarjeta);
                // A non-numeric payment code throws here and is reported through the catch as a -2
                // result.
                var dato = Convert.ToInt32(request.Factura.cabecera.codigoMetodoPago);
                // Must match the card payment code list in RecepcionFactura and GenerarXmlSfe.
                request.Factura.cabecera.numeroTarjeta = (dato == 17 || dato == 2 || dato == 10 || dato == 16 || dato == 18 || dato == 19 || dato == 20 || dato == 39 || dato == 40 ||
                    dato == 41 || dato == 42 || dato == 43 ) ? numeroTarjeta.ToString() : null;
                
                string fechaEnvio = request.fechaEnvio;
                // The emission date is replaced before serialization so that the encoded file
                // carries the send date.
                request.Factura.cabecera.fechaEmision = fechaEnvio;

                // Unlike RecepcionFactura, this path passes Empresa.Value, so the request carries
                // a nullable company value instead of a plain one.
                var archivo = codifUtils.GeneracionArchivoCodificado(JsonConvert.SerializeObject(request.Factura).ToString(),
                                                                             request.TipoFactura, out observaciones, request.Empresa.Value);


                // Non-online emission returns before signing off to the service, same as the
                // computerized path.
                if (request.codigoEmision != 1)
                {
                    var respuestaDiferidoEnLinea = new Resultado()
                    {
                        Correcto = true,
                        DatoAdicional = new
                        {
                            cuf = request.Factura.cabecera.cuf,
                            observaciones,
                            fechaEnvio
                        }
                    };
                    return respuestaDiferidoEnLinea;
                }

                request.archivo = archivo;
                // The hash is computed from the same archivo byte array that is sent, as in the
                // computerized path.
                request.hashArchivo = CryptoUtils.EncriptarSha256(archivo);

                // The request uses the ElectronicaIce types, but its fields are copied exactly as
                // in RecepcionFactura.
                var response = await elecClient.recepcionFacturaAsync(new ElectronicaIce.solicitudRecepcionFactura()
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

                // Both receive paths analyse the reply with the same RespuestaUtils routine, so
                // their Resultado shapes match.
                return RespuestaUtils.AnalizarRespuestaFacturacion(response.RespuestaServicioFacturacion, request.Factura.cabecera.cuf, observaciones, DateTime.Parse(request.fechaEnvio));
            }
            catch (Exception ex)
            {
                var resultado = new Resultado()
                {
                    DatoAdicional = null,
                    CodigoResultado = -2,
                    Correcto = false,
                    Notificacion = ex.Message,
                    TipoNotificacion = "Error"
                };
                return resultado;
            }
        }

        /// <summary>
        /// Electronic counterpart of RecepcionMasiva: it compresses, hashes and writes both values
        /// into the caller's solicitudRecepcion before sending.
        /// </summary>
        public async Task<ElectronicaIce.recepcionMasivaFacturaResponse> ElectronicaRecepcionMasiva(ElecIceRecepcionMasivaRequest request)
        {
            try
            {
                var comprimido = ConversorUtil.ComprimirTar(request.ListaFacturas);
                request.solicitudRecepcion.archivo = comprimido;
                request.solicitudRecepcion.hashArchivo = CryptoUtils.EncriptarSha256(comprimido);
                return await elecClient.recepcionMasivaFacturaAsync(request.solicitudRecepcion);
            }
            catch (Exception ex)
            {
                var response = new ElectronicaIce.recepcionMasivaFacturaResponse();
                var catchRespuesta = new ElectronicaIce.respuestaRecepcion()
                {
                    codigoDescripcion = "",
                    codigoEstado = -2,
                    codigoEstadoSpecified = true,
                    codigoRecepcion = ex.Message,
                    mensajesList = null,
                    transaccion = false,
                    transaccionSpecified = true
                };
                response.RespuestaServicioFacturacion = catchRespuesta;
                return response;
            }
        }

        /// <summary>
        /// Electronic counterpart of RecepcionPaquete, with the same in-place changes to the
        /// caller's solicitudRecepcion object.
        /// </summary>
        public async Task<ElectronicaIce.recepcionPaqueteFacturaResponse> ElectronicaRecepcionPaquete(ElecIceRecepcionPaqueteRequest request)
        {
            try
            {
                var comprimido = ConversorUtil.ComprimirTar(request.ListaFacturas);
                request.solicitudRecepcion.archivo = comprimido;
                request.solicitudRecepcion.hashArchivo = CryptoUtils.EncriptarSha256(comprimido);
                return await elecClient.recepcionPaqueteFacturaAsync(request.solicitudRecepcion);
            }
            catch (Exception ex)
            {
                var response = new ElectronicaIce.recepcionPaqueteFacturaResponse();
                var catchRespuesta = new ElectronicaIce.respuestaRecepcion()
                {
                    codigoDescripcion = "",
                    codigoEstado = -2,
                    codigoEstadoSpecified = true,
                    codigoRecepcion = ex.Message,
                    mensajesList = null,
                    transaccion = false,
                    transaccionSpecified = true
                };
                response.RespuestaServicioFacturacion = catchRespuesta;
                return response;
            }
        }

        /// <summary>
        /// Forwards the bulk validation query to the electronic service unchanged.
        /// </summary>
        public async Task<ElectronicaIce.validacionRecepcionMasivaFacturaResponse> ElectronicaValidacionRecepcionMasiva(ElectronicaIce.solicitudValidacionRecepcion request)
        {
            try
            {
                return await elecClient.validacionRecepcionMasivaFacturaAsync(request);
            }
            catch (Exception ex)
            {
                var response = new ElectronicaIce.validacionRecepcionMasivaFacturaResponse();
                var catchRespuesta = new ElectronicaIce.respuestaRecepcion()
                {
                    codigoDescripcion = "",
                    codigoEstado = -2,
                    codigoEstadoSpecified = true,
                    codigoRecepcion = ex.Message,
                    mensajesList = null,
                    transaccion = false,
                    transaccionSpecified = true
                };
                response.RespuestaServicioFacturacion = catchRespuesta;
                return response;
            }
        }

        /// <summary>
        /// Forwards the package validation query to the electronic service unchanged.
        /// </summary>
        public async Task<ElectronicaIce.validacionRecepcionPaqueteFacturaResponse> ElectronicaValidacionRecepcionPaquete(ElectronicaIce.solicitudValidacionRecepcion request)
        {
            try
            {
                return await elecClient.validacionRecepcionPaqueteFacturaAsync(request);
            }
            catch (Exception ex)
            {
                var response = new ElectronicaIce.validacionRecepcionPaqueteFacturaResponse();
                var catchRespuesta = new ElectronicaIce.respuestaRecepcion()
                {
                    codigoDescripcion = "",
                    codigoEstado = -2,
                    codigoEstadoSpecified = true,
                    codigoRecepcion = ex.Message,
                    mensajesList = null,
                    transaccion = false,
                    transaccionSpecified = true
                };
                response.RespuestaServicioFacturacion = catchRespuesta;
                return response;
            }
        }

        /// <summary>
        /// Forwards the status query to the electronic service unchanged. Failures become a reply
        /// with codigoEstado -2.
        /// </summary>
        public async Task<ElectronicaIce.verificacionEstadoFacturaResponse> ElectronicaVerificacionEstado(ElectronicaIce.solicitudVerificacionEstado request)
        {
            try
            {
                return await elecClient.verificacionEstadoFacturaAsync(request);
            }
            catch (Exception ex)
            {
                var response = new ElectronicaIce.verificacionEstadoFacturaResponse();
                var catchRespuesta = new ElectronicaIce.respuestaRecepcion()
                {
                    codigoDescripcion = "",
                    codigoEstado = -2,
                    codigoEstadoSpecified = true,
                    codigoRecepcion = ex.Message,
                    mensajesList = null,
                    transaccion = false,
                    transaccionSpecified = true
                };
                response.RespuestaServicioFacturacion = catchRespuesta;
                return response;
            }
        }

        /// <summary>
        /// On failure the exception message is returned as if it were the cuf, so a caller cannot
        /// tell a generated code from an error text by type alone.
        /// </summary>
        public Task<string> GenerarCuf(CufRequest pCufRequest)
        {
            try
            {
                // The cuf is computed synchronously on the calling thread, and Task.FromResult
                // wraps the string only to fit the asynchronous interface.
                return Task.FromResult(CufUtils.GeneracionCUF(pCufRequest)); 
            }
            catch (Exception ex)
            {
                return Task.FromResult(ex.Message);
            }
        }

        /// <summary>
        /// Applies the same document, name, card and date normalization as
        /// ElectronicaRecepcionFactura so the XML matches what would be sent; it only builds the
        /// XML and never calls the service.
        /// </summary>
        public XmlGeneradoResponseDto GenerarXmlSfe(ElecAlcanceIceRecepcionRequest pRequest)
        {
            try
            {
                // The document number is normalized before the business name check reads it, which
                // is the same order as ElectronicaRecepcionFactura.
                pRequest.Factura.cabecera.numeroDocumento = OperacionUtils.VerificarNit(pRequest.Factura.cabecera.numeroDocumento, Convert.ToInt32(pRequest.Factura.cabecera.codigoTipoDocumentoIdentidad));
                pRequest.Factura.cabecera.nombreRazonSocial = OperacionUtils.VerificarNitBlancoRazonSocial(pRequest.Factura.cabecera.numeroDocumento, pRequest.Factura.cabecera.nombreRazonSocial);
                long numeroTarjeta;
                // A failed card parse leaves 0 here too, so the XML for a card payment shows "0"
                // as the card number.
                long.TryParse(OperacionUtils.VerificarTarjeta(pRequest.InicioTarjeta, pRequest.FinTarjeta), out numeroTarjeta);
                var dato = Convert.ToInt32(pRequest.Factura.cabecera.codigoMetodoPago);
                // The payment code list matches the two receive paths. A code outside it, such as
                // 1, leaves numeroTarjeta null in the XML.
                pRequest.Factura.cabecera.numeroTarjeta = (dato == 17 || dato == 2 || dato == 10 || dato == 16 || dato == 18 || dato == 19 || dato == 20 || dato == 39 || dato == 40 ||
                    dato == 41 || dato == 42 || dato == 43) ? numeroTarjeta.ToString() : null;

                string fechaEnvio = pRequest.fechaEnvio;
                // fechaEmision is replaced by the send date, as in the receive paths, so XML built
                // here agrees with a later submission using the same fechaEnvio.
                pRequest.Factura.cabecera.fechaEmision = fechaEnvio;

                // The encoder's result is returned as it comes, without further checks. No hash is
                // computed and no observaciones are collected on this path.
                var result = codifUtils.GenerarXmlSfe(JsonConvert.SerializeObject(pRequest.Factura).ToString(), pRequest.TipoFactura, pRequest.Empresa.Value);

                return result;
            }
            catch(Exception ex)
            {
                // Failures return transaction false with an empty xml and the exception text in
                // MensajeError.
                return new XmlGeneradoResponseDto()
                {
                    transaction = false,
                    xml = "",
                    MensajeError = ex.Message
                };
            }
        }
    }
}
