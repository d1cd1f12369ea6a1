namespace FacturacionComun.Utils
{
    /// <summary>
    /// Normalizacion de los datos del comprador y de la tarjeta antes de armar el documento.
    /// </summary>
    public static class OperacionUtils
    {
        /// <summary>
        /// Un documento vacio o "0" se factura con el numero de control tributario 99002.
        /// </summary>
        public static string VerificarNit(string numeroDocumento, int codigoTipoDocumentoIdentidad)
        {
            return string.IsNullOrWhiteSpace(numeroDocumento) || numeroDocumento.Trim() == "0" ? "99002" : numeroDocumento.Trim();
        }

        /// <summary>
        /// Con el documento 99002 o sin nombre, la razon social es "SIN NOMBRE".
        /// </summary>
        public static string VerificarNitBlancoRazonSocial(string numeroDocumento, string nombreRazonSocial)
        {
            return numeroDocumento == "99002" || string.IsNullOrWhiteSpace(nombreRazonSocial) ? "SIN NOMBRE" : nombreRazonSocial.Trim();
        }

        /// <summary>
        /// Numero de tarjeta como lo pide Impuestos: los primeros y los ultimos digitos con ocho
        /// ceros en medio. Sin inicio o fin devuelve null.
        /// </summary>
        public static string VerificarTarjeta(string inicioTarjeta, string finTarjeta)
        {
            if (string.IsNullOrWhiteSpace(inicioTarjeta) || string.IsNullOrWhiteSpace(finTarjeta))
                return null;
            return inicioTarjeta.Trim() + "00000000" + finTarjeta.Trim();
        }
    }
}
