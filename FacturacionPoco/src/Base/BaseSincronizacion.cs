/*
 * Holds the environment, system, nit, cuis, branch and point-of-sale values for a synchronization
 * call.
 */
namespace FacturacionPoco.Base
{
    public class BaseSincronizacion
    {
        public int codigoAmbiente { get; set; }
        public string codigoSistema { get; set; }
        /// <summary>
        /// Stored as a long, so values beyond the int range still fit.
        /// </summary>
        public long nit { get; set; }
        public string cuis { get; set; }
        public int sucursal { get; set; }
        public int codigoPuntoVenta { get; set; }
        /// <summary>
        /// Nullable, so an unset value is null rather than zero.
        /// </summary>
        public int? codigoAutorizacion { get; set; }
    }
}
