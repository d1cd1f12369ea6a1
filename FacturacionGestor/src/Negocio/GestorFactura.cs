/*
 * Builds invoice requests and sends them to one of two SOAP clients, one for computerized
 * invoicing and one for electronic invoicing; the computerized client is chosen when a modality
 * code equals 2. The constructor reads the endpoint addresses and the fixed company codes from
 * configuration once, and each method stamps those codes onto its outgoing request. Single-invoice
 * reception runs a fixed sequence: compute the CUF into the invoice header, parse the invoice,
 * assemble the request, validate it, then generate the file and its SHA-256 hash. It then either
 * returns the result locally or sends it. Package and bulk reception pack a list of invoices into
 * a tar archive and hash it, and the matching validation calls look the batch up by its reception
 * code.
 */
using ComputarizadaIce;
using FacturacionComun;
using FacturacionComun.Comun;
using FacturacionComun.Utils;
using FacturacionGestor.Interfaces;
using FacturacionGestor.Request;
using FacturacionGestor.Utils;
using FacturacionPoco;
using FacturacionPoco.Base;
using FacturacionPoco.Request;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace FacturacionGestor.Negocio
{
    public partial class GestorFactura : IGestorFactura
    {
        /// <summary>
        /// Together with the fields below, this is read once in the constructor from the
        /// RecepcionFactura section and copied into every request this class builds.
        /// </summary>
        private readonly int _CodigoAmbiente;
        /// <summary>
        /// Feeds the CUF and selects the client for the package and bulk calls, where 2 means
        /// computerized; Anulacion routes on the request's own modality instead.
        /// </summary>
        private readonly int _CodigoModalidad;
        private readonly string _CodigoSistema;
        /// <summary>
        /// Kept as text and parsed into a 64-bit NIT each time a request is built, so a non-numeric
        /// value fails on the first call, not at construction.
        /// </summary>
        private readonly string _NitEmpresa;
        private readonly int _Empresa;
        private readonly string _RazonSocialEmpresa;
        private readonly IConfiguration _configuration;
        private CodificacionUtils codifUtils;
        /// <summary>
        /// Used when the modality code is 2; elecClient receives every other value.
        /// </summary>
        private readonly ComputarizadaIce.ServicioFacturacionClient compClient;
        private readonly ElectronicaIce.ServicioFacturacionClient elecClient;
        private readonly IHostingEnvironment _environment;
        private readonly ObtenerRequest _ObtenerRequest;
        /// <summary>
        /// pPrueba moves both endpoints from the Services section to the PruebaServices section;
        /// the RecepcionFactura codes are read from the same keys either way.
        /// </summary>
        public GestorFactura(IConfiguration configuration, IHostingEnvironment environment, bool pPrueba = false)
        {
            _configuration = configuration;
            codifUtils = new CodificacionUtils(configuration, environment);
            // One binding is created and shared by both clients, which differ only in their
            // endpoint address.
            var binding = TokenConsumer.GenerateBinding();
            if (!pPrueba)
            {
                compClient = new ServicioFacturacionClient(binding,
                new EndpointAddress(configuration.GetSection("Services:FacturaComputarizada").Value));
                elecClient = new ElectronicaIce.ServicioFacturacionClient(binding,
                new EndpointAddress(configuration.GetSection("Services:FacturaElectronica").Value));
            }
            else
            {
                compClient = new ServicioFacturacionClient(binding,
                new EndpointAddress(configuration.GetSection("PruebaServices:FacturaComputarizada").Value));
                elecClient = new ElectronicaIce.ServicioFacturacionClient(binding,
                new EndpointAddress(configuration.GetSection("PruebaServices:FacturaElectronica").Value));
            }
            codifUtils = new CodificacionUtils(configuration, environment);
            _environment = environment;
            _ObtenerRequest = new ObtenerRequest(configuration, false);
            // Convert.ToInt32 returns 0 for a missing key (null text) and throws FormatException
            // for non-numeric text, so a bad numeric setting stops construction.
            _CodigoAmbiente = Convert.ToInt32(configuration.GetSection("RecepcionFactura:CodigoAmbiente").Value);
            _CodigoModalidad = Convert.ToInt32(configuration.GetSection("RecepcionFactura:CodigoModalidad").Value);
            _CodigoSistema = configuration.GetSection("RecepcionFactura:CodigoSistema").Value;
            _NitEmpresa = configuration.GetSection("RecepcionFactura:NitEmpresa").Value;
            _Empresa = Convert.ToInt32(configuration.GetSection("RecepcionFactura:Empresa").Value);
            _RazonSocialEmpresa = configuration.GetSection("RecepcionFactura:RazonSocialEmpresa").Value;
        }

        /// <summary>
        /// Handles one hotel-sector invoice. The CUF is written into the header before
        /// ParsearFacturaPorTipo receives the request, so every later step works on a header that
        /// already carries it.
        /// </summary>
        public async Task<Resultado> RecepcionFacturaHoteles(FacturacionPoco.Computarizada.Dtos.HotelesRequestDto request)
        {
            try
            {
                var xmlGenerado = string.Empty;
                // The CUF mixes request fields (control code, sector, emission code, point of
                // sale, branch, send date, invoice number and invoice type) with the configured
                // modality and company NIT. long.Parse throws if the configured NIT is not
                // numeric, and the catch below then wraps that exception.
                request.factura.Cabecera.cuf = CufUtils.GeneracionCUF(new CufRequest()
                {
                    CodigoControl = request.codigoControl,
                    CodigoDocumentoSector = request.factura.Cabecera.codigoDocumentoSector,
                    CodigoEmision = request.codigoEmision,
                    CodigoModalidad = _CodigoModalidad,
                    CodigoPuntoVenta = request.codigoPuntoVenta,
                    CodigoSucursal = request.codigoSucursal,
                    FechaEnvio = request.fechaEnvio,
                    Nit = long.Parse(_NitEmpresa),
                    NumeroFactura = request.factura.Cabecera.numeroFactura,
                    TipoFactura = request.tipoFacturaDocumento
                });
                var objetoFactura = ParsearFacturaPorTipo(request);
                var gRequest = ArmarRequestComputarizado(request, objetoFactura);
                // Runs before the file is generated, so any exception it raises ends the method
                // before an XML file or hash exists.
                ValidacionFactura(gRequest);
                // xmlGenerado is filled by the out parameter and later returned to the caller as
                // NombreArchivo.
                gRequest.archivo = GenerarArchivoPorModalidad(gRequest, objetoFactura, out xmlGenerado);
                // The hash is taken from the final archivo, so it must come after
                // GenerarArchivoPorModalidad; assigning archivo again afterwards would leave
                // hashArchivo out of step.
                gRequest.hashArchivo = CryptoUtils.EncriptarSha256(gRequest.archivo);
                // Any emission code other than 1 returns the CUF, the generated XML and the send date
                // without calling the service.
                if (request.codigoEmision != 1)
                {
                    return new Resultado()
                    {
                        Correcto = true,
                        DatoAdicional = new { cuf = request.factura.Cabecera.cuf, NombreArchivo = xmlGenerado, fechaEnvio = request.fechaEnvio }
                    };
                }
                // Only emission code 1 gets here. The request, the XML text and gRequest's send
                // date go to EnvioPorModalidad, and its Resultado is returned unchanged.
                return await EnvioPorModalidad(gRequest, xmlGenerado, gRequest.fechaEnvio);
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as a plain Exception with the same message and the
                // original as InnerException, so callers that catch a specific type must look at
                // the inner exception.
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Follows the same sequence as RecepcionFacturaHoteles for the tourism-lodging sector;
        /// only the request type passed to ParsearFacturaPorTipo and ArmarRequestComputarizado
        /// differs.
        /// </summary>
        public async Task<Resultado> RecepcionFacturaServiciosTuristicosHospedaje(FacturacionPoco.Computarizada.Dtos.ServiciosTuristicosDto request)
        {
            try
            {
                var xmlGenerado = string.Empty;
                request.factura.Cabecera.cuf = CufUtils.GeneracionCUF(new CufRequest()
                {
                    CodigoControl = request.codigoControl,
                    CodigoDocumentoSector = request.factura.Cabecera.codigoDocumentoSector,
                    CodigoEmision = request.codigoEmision,
                    CodigoModalidad = _CodigoModalidad,
                    CodigoPuntoVenta = request.codigoPuntoVenta,
                    CodigoSucursal = request.codigoSucursal,
                    FechaEnvio = request.fechaEnvio,
                    Nit = long.Parse(_NitEmpresa),
                    NumeroFactura = request.factura.Cabecera.numeroFactura,
                    TipoFactura = request.tipoFacturaDocumento
                });
                // The CUF assigned just above is already in request.factura when parsing starts.
                var objetoFactura = ParsearFacturaPorTipo(request);
                var gRequest = ArmarRequestComputarizado(request, objetoFactura);
                ValidacionFactura(gRequest);
                gRequest.archivo = GenerarArchivoPorModalidad(gRequest, objetoFactura, out xmlGenerado);
                // Must follow file generation for the same reason as in the hotel flow: the hash
                // covers the archivo assigned on the previous line.
                gRequest.hashArchivo = CryptoUtils.EncriptarSha256(gRequest.archivo);
                // Only emission code 1 reaches the web service. Other codes return the CUF and the
                // generated XML.
                if (request.codigoEmision != 1)
                {
                    return new Resultado()
                    {
                        Correcto = true,
                        DatoAdicional = new { cuf = request.factura.Cabecera.cuf, NombreArchivo = xmlGenerado, fechaEnvio = request.fechaEnvio }
                    };
                }
                // Emission code 1 sends through EnvioPorModalidad using gRequest's own send date.
                return await EnvioPorModalidad(gRequest, xmlGenerado, gRequest.fechaEnvio);
            }
            catch (Exception ex)
            {
                // Wraps the failure exactly as the hotel flow does, keeping the original as
                // InnerException.
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Routes on request.codigoModalidad rather than the configured modality, so the choice of
        /// service follows the caller's value. The emission code and the reason code are both fixed
        /// at 1.
        /// </summary>
        public async Task<object> Anulacion(BaseAnulacion request)
        {
            // dynamic holds either generated response type; the declared object returns it as the
            // package and bulk calls below return theirs.
            dynamic resultado = new { };
            // Example: codigoModalidad 2 calls the computerized service; 1, 3 or 0 all take the
            // else branch to the electronic client.
            if (request.codigoModalidad == 2)
            {
                // codigoPuntoVentaSpecified must be true, or the XML serializer of the generated
                // proxy leaves codigoPuntoVenta out of the SOAP message, even when its value is 0.
                resultado = await compClient.anulacionFacturaAsync(new solicitudAnulacion()
                {
                    codigoAmbiente = _CodigoAmbiente,
                    codigoDocumentoSector = request.codigoDocumentoSector,
                    codigoEmision = 1,
                    codigoModalidad = request.codigoModalidad,
                    codigoMotivo = 1,
                    codigoPuntoVenta = request.codigoPuntoVenta,
                    codigoPuntoVentaSpecified = true,
                    codigoSistema = _CodigoSistema,
                    codigoSucursal = request.codigoSucursal,
                    cuf = request.cuf,
                    cufd = request.cufd,
                    cuis = request.cuis,
                    nit = Convert.ToInt64(_NitEmpresa),
                    tipoFacturaDocumento = request.tipoFacturaDocumento
                });
            }
            else
            {
                // Same fields as the computerized branch, built with the electronic proxy's own
                // request type.
                resultado = await elecClient.anulacionFacturaAsync(new ElectronicaIce.solicitudAnulacion()
                {
                    codigoAmbiente = _CodigoAmbiente,
                    codigoDocumentoSector = request.codigoDocumentoSector,
                    codigoEmision = 1,
                    codigoModalidad = request.codigoModalidad,
                    codigoMotivo = 1,
                    codigoPuntoVenta = request.codigoPuntoVenta,
                    codigoPuntoVentaSpecified = true,
                    codigoSistema = _CodigoSistema,
                    codigoSucursal = request.codigoSucursal,
                    cuf = request.cuf,
                    cufd = request.cufd,
                    cuis = request.cuis,
                    nit = Convert.ToInt64(_NitEmpresa),
                    tipoFacturaDocumento = request.tipoFacturaDocumento
                });
            }

            // Returns the awaited service response as is; its type depends on the branch taken.
            return resultado;
        }

        /// <summary>
        /// Sends a batch of invoices as one tar archive with emission code 2, routed by the
        /// configured modality. cafc, codigoEvento, cantidadFacturas and the send date come from
        /// request.solicitudRecepcion, and the raw service response is returned.
        /// </summary>
        public async Task<object> RecepcionPaquete(FacturacionPoco.Computarizada.Dtos.RecepcionPaqueteDto request)
        {
            // The archive is built once and the same bytes fill both archivo and hashArchivo,
            // which keeps the hash matched to the upload.
            var paquete = ConversorUtil.ComprimirTar(request.listaFacturas);
            // Unlike Anulacion, this routes on _CodigoModalidad and sends that same configured
            // value as codigoModalidad.
            if (_CodigoModalidad == 2)
            {
                return await compClient.recepcionPaqueteFacturaAsync(new solicitudRecepcionPaquete()
                {
                    archivo = paquete,
                    hashArchivo = CryptoUtils.EncriptarSha256(paquete),
                    codigoAmbiente = _CodigoAmbiente,
                    cafc = request.solicitudRecepcion.cafc,
                    cantidadFacturas = request.solicitudRecepcion.cantidadFacturas,
                    codigoDocumentoSector = request.solicitudRecepcion.codigoDocumentoSector,
                    codigoEmision = 2,
                    codigoEvento = request.solicitudRecepcion.codigoEvento,
                    codigoModalidad = _CodigoModalidad,
                    codigoPuntoVenta = request.solicitudRecepcion.codigoPuntoVenta,
                    codigoPuntoVentaSpecified = true,
                    codigoSistema = _CodigoSistema,
                    codigoSucursal = request.solicitudRecepcion.codigoSucursal,
                    cufd = request.solicitudRecepcion.cufd,
                    cuis = request.solicitudRecepcion.cuis,
                    fechaEnvio = request.solicitudRecepcion.fechaEnvio,
                    nit = Convert.ToInt64(_NitEmpresa),
                    tipoFacturaDocumento = request.solicitudRecepcion.tipoFacturaDocumento
                });
            }
            // Reached for any configured modality other than 2.
            return await elecClient.recepcionPaqueteFacturaAsync(new ElectronicaIce.solicitudRecepcionPaquete()
            {
                archivo = paquete,
                hashArchivo = CryptoUtils.EncriptarSha256(paquete),
                codigoAmbiente = _CodigoAmbiente,
                cafc = request.solicitudRecepcion.cafc,
                cantidadFacturas = request.solicitudRecepcion.cantidadFacturas,
                codigoDocumentoSector = request.solicitudRecepcion.codigoDocumentoSector,
                codigoEmision = 2,
                codigoEvento = request.solicitudRecepcion.codigoEvento,
                codigoModalidad = _CodigoModalidad,
                codigoPuntoVenta = request.solicitudRecepcion.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoSistema = _CodigoSistema,
                codigoSucursal = request.solicitudRecepcion.codigoSucursal,
                cufd = request.solicitudRecepcion.cufd,
                cuis = request.solicitudRecepcion.cuis,
                fechaEnvio = request.solicitudRecepcion.fechaEnvio,
                nit = Convert.ToInt64(_NitEmpresa),
                tipoFacturaDocumento = request.solicitudRecepcion.tipoFacturaDocumento
            });
        }

        /// <summary>
        /// Looks up a submitted package by request.codigoRecepcion. The client is chosen by the
        /// configured modality, while the codigoModalidad sent comes from the request.
        /// </summary>
        public async Task<object> ValidacionPaquete(BaseValidacion request)
        {
            if (_CodigoModalidad == 2)
            {
                // Emission code 2 matches the value RecepcionPaquete sends for the same kind of
                // submission.
                return await compClient.validacionRecepcionPaqueteFacturaAsync(new solicitudValidacionRecepcion()
                {
                    codigoAmbiente = _CodigoAmbiente,
                    codigoDocumentoSector = request.codigoDocumentoSector,
                    codigoEmision = 2,
                    codigoModalidad = request.codigoModalidad,
                    codigoPuntoVenta = request.codigoPuntoVenta,
                    codigoPuntoVentaSpecified = true,
                    codigoRecepcion = request.codigoRecepcion,
                    codigoSistema = _CodigoSistema,
                    codigoSucursal = request.codigoSucursal,
                    cufd = request.cufd,
                    cuis = request.cuis,
                    nit = Convert.ToInt64(_NitEmpresa),
                    tipoFacturaDocumento = request.tipoFacturaDocumento
                });
            }
            // The electronic branch also sends emission code 2.
            return await elecClient.validacionRecepcionPaqueteFacturaAsync(new ElectronicaIce.solicitudValidacionRecepcion()
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoDocumentoSector = request.codigoDocumentoSector,
                codigoEmision = 2,
                codigoModalidad = request.codigoModalidad,
                codigoPuntoVenta = request.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoRecepcion = request.codigoRecepcion,
                codigoSistema = _CodigoSistema,
                codigoSucursal = request.codigoSucursal,
                cufd = request.cufd,
                cuis = request.cuis,
                nit = Convert.ToInt64(_NitEmpresa),
                tipoFacturaDocumento = request.tipoFacturaDocumento
            });
        }

        /// <summary>
        /// Same shape as RecepcionPaquete but with emission code 3 and the bulk service operation;
        /// no cafc or codigoEvento is sent.
        /// </summary>
        public async Task<object> RecepcionMasiva(FacturacionPoco.Computarizada.Dtos.RecepcionPaqueteDto request)
        {
            // As with packages, one archive supplies both the upload and its SHA-256 hash.
            var paquete = ConversorUtil.ComprimirTar(request.listaFacturas);
            if (_CodigoModalidad == 2)
            {
                return await compClient.recepcionMasivaFacturaAsync(new solicitudRecepcionMasiva()
                {
                    archivo = paquete,
                    hashArchivo = CryptoUtils.EncriptarSha256(paquete),
                    codigoAmbiente = _CodigoAmbiente,
                    cantidadFacturas = request.solicitudRecepcion.cantidadFacturas,
                    codigoDocumentoSector = request.solicitudRecepcion.codigoDocumentoSector,
                    codigoEmision = 3,
                    codigoModalidad = _CodigoModalidad,
                    codigoPuntoVenta = request.solicitudRecepcion.codigoPuntoVenta,
                    codigoPuntoVentaSpecified = true,
                    codigoSistema = _CodigoSistema,
                    codigoSucursal = request.solicitudRecepcion.codigoSucursal,
                    cufd = request.solicitudRecepcion.cufd,
                    cuis = request.solicitudRecepcion.cuis,
                    fechaEnvio = request.solicitudRecepcion.fechaEnvio,
                    nit = Convert.ToInt64(_NitEmpresa),
                    tipoFacturaDocumento = request.solicitudRecepcion.tipoFacturaDocumento
                });
            }
            // Reached for any configured modality other than 2.
            return await elecClient.recepcionMasivaFacturaAsync(new ElectronicaIce.solicitudRecepcionMasiva()
            {
                archivo = paquete,
                hashArchivo = CryptoUtils.EncriptarSha256(paquete),
                codigoAmbiente = _CodigoAmbiente,
                cantidadFacturas = request.solicitudRecepcion.cantidadFacturas,
                codigoDocumentoSector = request.solicitudRecepcion.codigoDocumentoSector,
                codigoEmision = 3,
                codigoModalidad = _CodigoModalidad,
                codigoPuntoVenta = request.solicitudRecepcion.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoSistema = _CodigoSistema,
                codigoSucursal = request.solicitudRecepcion.codigoSucursal,
                cufd = request.solicitudRecepcion.cufd,
                cuis = request.solicitudRecepcion.cuis,
                fechaEnvio = request.solicitudRecepcion.fechaEnvio,
                nit = Convert.ToInt64(_NitEmpresa),
                tipoFacturaDocumento = request.solicitudRecepcion.tipoFacturaDocumento
            });
        }

        /// <summary>
        /// Bulk counterpart of ValidacionPaquete: emission code 3 matches RecepcionMasiva, and it
        /// uses the same routing on the configured modality while sending the request's own
        /// modality.
        /// </summary>
        public async Task<object> ValidacionMasiva(BaseValidacion request)
        {
            if (_CodigoModalidad == 2)
            {
                return await compClient.validacionRecepcionMasivaFacturaAsync(new solicitudValidacionRecepcion()
                {
                    codigoAmbiente = _CodigoAmbiente,
                    codigoDocumentoSector = request.codigoDocumentoSector,
                    codigoEmision = 3,
                    codigoModalidad = request.codigoModalidad,
                    codigoPuntoVenta = request.codigoPuntoVenta,
                    codigoPuntoVentaSpecified = true,
                    codigoRecepcion = request.codigoRecepcion,
                    codigoSistema = _CodigoSistema,
                    codigoSucursal = request.codigoSucursal,
                    cufd = request.cufd,
                    cuis = request.cuis,
                    nit = Convert.ToInt64(_NitEmpresa),
                    tipoFacturaDocumento = request.tipoFacturaDocumento
                });
            }
            // Reached for any configured modality other than 2; the fields are identical to the
            // computerized branch.
            return await elecClient.validacionRecepcionMasivaFacturaAsync(new ElectronicaIce.solicitudValidacionRecepcion()
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoDocumentoSector = request.codigoDocumentoSector,
                codigoEmision = 3,
                codigoModalidad = request.codigoModalidad,
                codigoPuntoVenta = request.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoRecepcion = request.codigoRecepcion,
                codigoSistema = _CodigoSistema,
                codigoSucursal = request.codigoSucursal,
                cufd = request.cufd,
                cuis = request.cuis,
                nit = Convert.ToInt64(_NitEmpresa),
                tipoFacturaDocumento = request.tipoFacturaDocumento
            });
        }
    }
}
