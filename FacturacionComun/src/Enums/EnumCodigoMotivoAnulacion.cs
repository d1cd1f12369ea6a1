/*
 * Annulment-reason codes with explicit numeric values, 912 through 915.
 */
namespace FacturacionComun.Enums
{
    public enum EnumCodigoMotivoAnulacion
    {
        /// <summary>
        /// Explicit values mean casting to int yields these exact codes.
        /// </summary>
        facmalEmitida = 912,
        notaFiscalEmitida = 913,
        datosEmisionIncorrectos = 914,
        factNotaDevuelta = 915
    }
}
