/*
 * Normalizes an invoice request's header in place: OperacionUtils rewrites the document number and
 * business name, a card number is kept only for certain payment codes, and the send date becomes
 * the emission date.
 */
using System;
using FacturacionComun;
using FacturacionComun.Utils;
using FacturacionGestor.Interfaces;
using FacturacionPoco;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Web;
using System.Net.Http;

namespace FacturacionGestor.Negocio
{
    public partial class GestorFactura: IGestorFactura
    {
        private void ValidacionFactura(dynamic request)
        {
            request.Factura.cabecera.numeroDocumento = OperacionUtils.VerificarNit(request.Factura.cabecera.numeroDocumento.ToString(), request.Factura.cabecera.codigoTipoDocumentoIdentidad);
            // Runs after the document number is rewritten, so the name check sees the normalized
            // number.
            request.Factura.cabecera.nombreRazonSocial = OperacionUtils.VerificarNitBlancoRazonSocial(request.Factura.cabecera.numeroDocumento, request.Factura.cabecera.nombreRazonSocial);

            long numeroTarjeta = 0;
            // If the combined card text does not parse as a long, TryParse leaves the number at 0.
            long.TryParse(OperacionUtils.VerificarTarjeta(request.InicioTarjeta, request.FinTarjeta), out numeroTarjeta);

            var codigoMetodoPago = Convert.ToInt32(request.Factura.cabecera.codigoMetodoPago);

            // Listed codes get the parsed number, even 0; any other code sets the card number to
            // null.
            request.Factura.cabecera.numeroTarjeta =
                (codigoMetodoPago == 2 ||
                codigoMetodoPago == 10 ||
                codigoMetodoPago == 17 ||
                codigoMetodoPago == 16 ||
                codigoMetodoPago == 18 ||
                codigoMetodoPago == 19 ||
                codigoMetodoPago == 20 ||
                codigoMetodoPago == 39 ||
                codigoMetodoPago == 40 ||
                codigoMetodoPago == 41 ||
                codigoMetodoPago == 42 ||
                codigoMetodoPago == 43)
                ? (long?)numeroTarjeta
                : null;

            // Overwrites whatever emission date the header held.
            request.Factura.cabecera.fechaEmision = request.fechaEnvio;
        }
    }
}
