/*
 * Sends an invoice reception request, given as a dynamic object, down one of two paths chosen by
 * its modality code. It copies the request's fields into the typed request class of the matching
 * service namespace and stamps the send date. It then passes that object, with the invoice
 * header's CUF, the generated XML and the parsed date, to the typed reception method. No state is
 * kept between calls.
 */
using System;
using System.Threading.Tasks;
using FacturacionComun.Comun;
using Newtonsoft.Json;
using FacturacionPoco;
using System.ServiceModel;
using FacturacionGestor.Interfaces;

namespace FacturacionGestor.Negocio
{
    public partial class GestorFactura : IGestorFactura
    {
       

        /// <summary>
        /// Modality 2 takes the computerized path; every other value falls to the electronic path.
        /// fechaActual is used twice: as the raw send-date string and parsed into a DateTime.
        /// </summary>
        public async Task<Resultado> RecepcionFacturaComputarizada(dynamic request, string xmlGenerado, string fechaActual)
        {
            if (request.codigoModalidad == 2)
            {
                // Each read from request is bound at runtime, so a missing member or a value that
                // cannot convert to the field's type fails only when that line runs.
                ComputarizadaIce.solicitudRecepcionFactura computarizada = new ComputarizadaIce.solicitudRecepcionFactura();
                computarizada.archivo = request.archivo;
                computarizada.codigoAmbiente = request.codigoAmbiente;
                computarizada.hashArchivo = request.hashArchivo;
                computarizada.codigoDocumentoSector = request.codigoDocumentoSector;
                computarizada.codigoEmision = request.codigoEmision;
                computarizada.codigoModalidad = request.codigoModalidad;
                computarizada.codigoPuntoVenta = request.codigoPuntoVenta;
                computarizada.codigoPuntoVentaSpecified = request.codigoPuntoVentaSpecified;
                computarizada.codigoSistema = request.codigoSistema;
                computarizada.codigoSucursal = request.codigoSucursal;
                computarizada.cufd = request.cufd;
                computarizada.cuis = request.cuis;
                // The send date is the caller's string, not a value from request, so it matches
                // the DateTime parsed below.
                computarizada.fechaEnvio = fechaActual;
                computarizada.nit = request.nit;
                computarizada.tipoFacturaDocumento = request.tipoFacturaDocumento;

                // This method takes three arguments, so this four-argument call binds at runtime
                // to another overload. DateTime.Parse throws on an unreadable string only after
                // the request object is built.
                return await RecepcionFacturaComputarizada(computarizada, request.Factura.cabecera.cuf, xmlGenerado, DateTime.Parse(fechaActual));
            }
            else
            {
                ElectronicaIce.solicitudRecepcionFactura electronica = new ElectronicaIce.solicitudRecepcionFactura();
                electronica.archivo = request.archivo;
                electronica.codigoAmbiente = request.codigoAmbiente;
                electronica.hashArchivo = request.hashArchivo;
                electronica.codigoDocumentoSector = request.codigoDocumentoSector;
                electronica.codigoEmision = request.codigoEmision;
                electronica.codigoModalidad = request.codigoModalidad;
                electronica.codigoPuntoVenta = request.codigoPuntoVenta;
                electronica.codigoPuntoVentaSpecified = request.codigoPuntoVentaSpecified;
                electronica.codigoSistema = request.codigoSistema;
                electronica.codigoSucursal = request.codigoSucursal;
                electronica.cufd = request.cufd;
                electronica.cuis = request.cuis;
                electronica.fechaEnvio = fechaActual;
                electronica.nit = request.nit;
                electronica.tipoFacturaDocumento = request.tipoFacturaDocumento;

                // Same fifteen fields as the computerized branch, copied into the electronic
                // service's request type.
                return await RecepcionFacturaElectronica(electronica, request.Factura.cabecera.cuf, xmlGenerado, DateTime.Parse(fechaActual));
            }
        }
    }
}
