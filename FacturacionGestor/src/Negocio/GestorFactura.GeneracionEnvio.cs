/*
 * Builds an invoice file from an invoice object and sends it to one of two tax reception services,
 * chosen by the request's modality code. GenerarArchivoPorModalidad and EnvioPorModalidad both
 * branch on codigoModalidad: 2 means the computerized path and any other value means the
 * electronic path, so both calls take the same branch for one request. Generation uses the
 * document sector code to pick an XSD under the web root and returns the file bytes, with the XML
 * text as an out value. Sending builds a reception request from the dynamic request, awaits the
 * matching service client and passes the reply to RespuestaUtils with the CUF and XML.
 */
using ComputarizadaIce;
using ElectronicaIce;
using FacturacionComun.Comun;
using FacturacionComun.Utils;
using FacturacionGestor.Interfaces;
using FacturacionGestor.Utils;
using FacturacionPoco.Enums;
using Microsoft.AspNetCore.Hosting;
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace FacturacionGestor.Negocio
{
    public partial class GestorFactura:IGestorFactura
    {
        /// <summary>
        /// request is dynamic, so every member read here and in the methods below is bound at run
        /// time, and a missing member throws only when that line is reached.
        /// </summary>
        private byte[] GenerarArchivoPorModalidad(dynamic request, object facturaPorTipo, out string xmlGenerado)
        {
            // Only the value 2 selects the computerized generator; for example a code of 1 goes to
            // the electronic generator.
            if (request.codigoModalidad == 2)
            {
                return GenerarArchivoComputarizado(request, facturaPorTipo, out xmlGenerado);
            }
            else
            {
                return GenerarArchivoElectronico(request, facturaPorTipo, out xmlGenerado);
            }
        }

        private byte[] GenerarArchivoComputarizado(dynamic request, object facturaPorTipo, out string xmlGenerado)
        {
            // Casting the sector code to the enum does not fail; a number with no matching member
            // lands in the default case.
            var tipoDoc = (TipoDocumentoSectorEnum)request.codigoDocumentoSector;
            switch (tipoDoc)
            {
                // These listed sectors behave like unknown ones and fall through to the empty
                // result after the switch.
                case TipoDocumentoSectorEnum.FacturaComercialCompraventa:
                    break;
                case TipoDocumentoSectorEnum.FacturaServicioBasico:
                    break;
                case TipoDocumentoSectorEnum.FacturaSeguroAdherido:
                    break;
                case TipoDocumentoSectorEnum.FacturaEntidadFinanciera:
                    break;
                case TipoDocumentoSectorEnum.FacturaTasaAeroportuaria:
                    break;
                case TipoDocumentoSectorEnum.FacturaHospitalAutoFinanciado:
                    break;
                case TipoDocumentoSectorEnum.FacturaPrestamoCooperativa:
                    break;
                case TipoDocumentoSectorEnum.FacturacionServicioTuristicoHospedaje:
                    // The schema path is the web root plus a fixed relative path, and the sector
                    // alone decides which file is used.
                    return codifUtils.GenerarComputarizada(facturaPorTipo, _environment.WebRootPath + @"\Xsd\facturaComputarizadaServicioTuristicoHospedaje.xsd", out xmlGenerado);
                case TipoDocumentoSectorEnum.Hotel:
                    return codifUtils.GenerarComputarizada(facturaPorTipo, _environment.WebRootPath + @"\Xsd\facturaComputarizadaHotel.xsd", out xmlGenerado);
                default:
                    break;
            }

            // For any sector without a generator, the caller gets a zero-length array and a null
            // XML string instead of an exception, so an empty array is the signal to check for.
            xmlGenerado = null;
            return new byte[0];
        }

        private byte[] GenerarArchivoElectronico(dynamic request, object facturaPorTipo, out string xmlGenerado)
        {

            var tipoDoc = (TipoDocumentoSectorEnum)request.codigoDocumentoSector;
            switch (tipoDoc)
            {
                case TipoDocumentoSectorEnum.FacturaComercialCompraventa:
                    break;
                case TipoDocumentoSectorEnum.FacturaServicioBasico:
                    break;
                case TipoDocumentoSectorEnum.FacturaSeguroAdherido:
                    break;
                case TipoDocumentoSectorEnum.FacturaEntidadFinanciera:
                    break;
                case TipoDocumentoSectorEnum.FacturaTasaAeroportuaria:
                    break;
                case TipoDocumentoSectorEnum.FacturaHospitalAutoFinanciado:
                    break;
                case TipoDocumentoSectorEnum.FacturaPrestamoCooperativa:
                    break;
                case TipoDocumentoSectorEnum.FacturacionServicioTuristicoHospedaje:
                    // Unlike the computerized path, the electronic generator also receives
                    // request.Empresa along with the invoice and schema path.
                    return codifUtils.GenerarElectronica(facturaPorTipo, _environment.WebRootPath + @"\Xsd\facturaElectronicaServicioTuristicoHospedaje.xsd", request.Empresa, out xmlGenerado);
                case TipoDocumentoSectorEnum.Hotel:
                    return codifUtils.GenerarElectronica(facturaPorTipo, _environment.WebRootPath + @"\Xsd\facturaElectronicaHotel.xsd", request.Empresa, out xmlGenerado);
                default:
                    break;
            }

            xmlGenerado = null;
            return new byte[0];
        }

        /// <summary>
        /// The file sent is read from request.archivo and request.hashArchivo, not from the bytes
        /// returned by generation, so those members have to hold the file and its hash before this
        /// call. fechaActual must parse as a date, or DateTime.Parse throws.
        /// </summary>
        private async Task<Resultado> EnvioPorModalidad(dynamic request, string xmlGenerado, string fechaActual)
        {
            if (request.codigoModalidad == 2)
            {
                // Each field is copied from the dynamic request into the computerized service's
                // own request type. The electronic branch copies the same set into a separate type
                // with the same member names.
                var recepcionRequest = new ComputarizadaIce.solicitudRecepcionFactura()
                {
                    codigoAmbiente = request.codigoAmbiente,
                    codigoDocumentoSector = request.codigoDocumentoSector,
                    codigoEmision = request.codigoEmision,
                    codigoModalidad = request.codigoModalidad,
                    codigoPuntoVenta = request.codigoPuntoVenta,
                    codigoSistema = request.codigoSistema,
                    codigoSucursal = request.codigoSucursal,
                    cuis = request.cuis,
                    fechaEnvio = fechaActual,
                    nit = request.nit,
                    tipoFacturaDocumento = request.tipoFacturaDocumento,
                    archivo = request.archivo,
                    hashArchivo = request.hashArchivo,
                    cufd = request.cufd
                };

                // The CUF and XML text are not part of the sent request; they go only to the reply
                // handling, together with the send time.
                return await RecepcionFacturaComputarizada(recepcionRequest, request.cuf, xmlGenerado, DateTime.Parse(fechaActual));
            }
            else
            {
                var recepcionRequest = new ElectronicaIce.solicitudRecepcionFactura()
                {
                    codigoAmbiente = request.codigoAmbiente,
                    codigoDocumentoSector = request.codigoDocumentoSector,
                    codigoEmision = request.codigoEmision,
                    codigoModalidad = request.codigoModalidad,
                    codigoPuntoVenta = request.codigoPuntoVenta,
                    codigoSistema = request.codigoSistema,
                    codigoSucursal = request.codigoSucursal,
                    cuis = request.cuis,
                    fechaEnvio = fechaActual,
                    nit = request.nit,
                    tipoFacturaDocumento = request.tipoFacturaDocumento,
                    archivo = request.archivo,
                    hashArchivo = request.hashArchivo,
                    cufd = request.cufd
                };

                return await RecepcionFacturaElectronica(recepcionRequest, request.cuf, xmlGenerado, DateTime.Parse(fechaActual));
            }
        }

        /// <summary>
        /// Awaits the computerized client's recepcionFacturaAsync. It then passes the
        /// RespuestaServicioFacturacion part of the reply to RespuestaUtils, along with the CUF,
        /// the XML and the send time parsed from recepcionRequest.fechaEnvio.
        /// </summary>
        private async Task<Resultado> RecepcionFacturaComputarizada(ComputarizadaIce.solicitudRecepcionFactura recepcionRequest, string cuf, string xmlGenerado, DateTime fechaEnvio)
        {
            var recepcion = await compClient.recepcionFacturaAsync(recepcionRequest);

            return RespuestaUtils.AnalizarRespuestaFacturacion(recepcion.RespuestaServicioFacturacion, cuf, xmlGenerado, DateTime.Parse(recepcionRequest.fechaEnvio));
        }

        /// <summary>
        /// Mirrors the computerized method, but calls the electronic client with the electronic
        /// request type.
        /// </summary>
        private async Task<Resultado> RecepcionFacturaElectronica(ElectronicaIce.solicitudRecepcionFactura recepcionRequest, string cuf, string xmlGenerado, DateTime fechaEnvio)
        {
            var recepcion = await elecClient.recepcionFacturaAsync(recepcionRequest);

            return RespuestaUtils.AnalizarRespuestaFacturacion(recepcion.RespuestaServicioFacturacion, cuf, xmlGenerado, DateTime.Parse(recepcionRequest.fechaEnvio));
        }
    }
}
