/*
 * Builds the reception request for a computerized invoice by merging values from the dynamic
 * generic request, the invoice header and the class's stored codes. For card payments, only the
 * first and last four digits of the card number are set on the request.
 */
using System;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using FacturacionComun;
using FacturacionGestor.Interfaces;
using FacturacionGestor.Request;
using FacturacionPoco;

namespace FacturacionGestor.Negocio
{
    public partial class GestorFactura : IGestorFactura
    {

        
             private Request.ComputarizadaGenericaRecepcionRequest ArmarRequestComputarizado(dynamic genericRequest, dynamic factura)
        {
            // Payment method codes 2 and 10 are the only ones that read a card number. It is
            // converted to a long, so any leading zeros are dropped before the digits are sliced.
            long? numeroTarjeta = factura.cabecera.codigoMetodoPago == 2 || factura.cabecera.codigoMetodoPago == 10
                ? Convert.ToInt64(factura.cabecera.numeroTarjeta)
                : null;
            string inicioTarjeta = factura.cabecera.codigoMetodoPago == 2 || factura.cabecera.codigoMetodoPago == 10
                ? numeroTarjeta.ToString().Substring(0, 4)
                : null;
            // Example: 4111222233334444 gives InicioTarjeta 4111 and FinTarjeta 4444. Both slices
            // need at least four digits.
            string finTarjeta = factura.cabecera.codigoMetodoPago == 2 || factura.cabecera.codigoMetodoPago == 10
                ? numeroTarjeta.ToString().Substring(numeroTarjeta.ToString().Length - 4, 4)
                : null;

            // Empresa is set only when the modality code is 1. The nit is parsed from _NitEmpresa,
            // so that string must be numeric.
            return new ComputarizadaGenericaRecepcionRequest
            {
                archivo = null,
                codigoAmbiente = _CodigoAmbiente,
                hashArchivo = null,
                CodigoControl = genericRequest.codigoControl,
                codigoDocumentoSector = factura.cabecera.codigoDocumentoSector,
                codigoEmision = genericRequest.codigoEmision,
                codigoModalidad = _CodigoModalidad,
                codigoPuntoVenta = genericRequest.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoSistema = _CodigoSistema,
                codigoSucursal = genericRequest.codigoSucursal,
                cufd = genericRequest.cufd,
                cuis = genericRequest.cuis,
                Empresa = _CodigoModalidad == 1 ? _Empresa : (int?)null,
                Factura = factura,
                fechaEnvio = genericRequest.fechaEnvio,
                FinTarjeta = finTarjeta,
                InicioTarjeta = inicioTarjeta,
                nit = long.Parse(_NitEmpresa),
                tipoFacturaDocumento = genericRequest.tipoFacturaDocumento
            };
        }

        }
}
