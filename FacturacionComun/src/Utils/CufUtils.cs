using System;
using System.Security.Cryptography;
using FacturacionPoco;
using FacturacionPoco.Request;

namespace FacturacionComun.Utils
{
    /// <summary>
    /// Builds the CUF from the fixed-width invoice fields, a mod 11 check digit, a hex conversion
    /// and the control code.
    /// </summary>
    public static class CufUtils
    {
        /// <summary>
        /// Generacion de CUF
        /// </summary>
        /// <param name="datosFactura"></param>
        /// <returns></returns>
        public static string GeneracionCUF(CufRequest datosFactura)
        {
            try
            {
                // The fields are padded to fixed widths (13, 17, 4, 2, 10, 4) so that every
                // position in the string is stable. A longer value is not truncated and would
                // shift every later field.
                string nit = CompletarLongitudes(datosFactura.Nit.ToString(), 13);
                // The 17 characters are the date and time down to milliseconds.
                string fechaFactura = CompletarLongitudes(Convert.ToDateTime(datosFactura.FechaEnvio).ToString("yyyyMMddHHmmssfff"), 17);
                string codigoSucursal = CompletarLongitudes(datosFactura.CodigoSucursal.ToString(), 4);
                string codigoDocumentoSector = CompletarLongitudes(datosFactura.CodigoDocumentoSector.ToString(), 2);
                string numeroFactura = CompletarLongitudes(datosFactura.NumeroFactura.ToString(), 10);
                string codigoPuntoVenta = CompletarLongitudes(datosFactura.CodigoPuntoVenta.ToString(), 4);
                // Modality, emission and type are inserted without padding, so each must already
                // have the width the format expects.
                string datoSinDigitoVerificador = nit + fechaFactura + codigoSucursal + datosFactura.CodigoModalidad + datosFactura.CodigoEmision + datosFactura.TipoFactura + codigoDocumentoSector + numeroFactura + codigoPuntoVenta;

                string digitoVerificador = ConversorUtil.CalcularDigitoMod11(datoSinDigitoVerificador, 1, 9, false);

                // The check digit is added before the hex conversion; the control code is appended
                // afterwards, unchanged.
                return ConversorUtil.StringToHex(datoSinDigitoVerificador + digitoVerificador) +
                       datosFactura.CodigoControl;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, innerException: e);
            }
        }

        private static string CompletarLongitudes(string datoCompletar, int longitud)
        {
            return datoCompletar.PadLeft(longitud, '0');
        }
    }
}
