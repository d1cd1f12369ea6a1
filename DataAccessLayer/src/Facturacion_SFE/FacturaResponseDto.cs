/*
 * Holds a call result: a correcto flag, notification text and type, a numeric result code and
 * extra data.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturaResponseDto
    {
        public bool correcto { get; set; }
        public string notificacion { get; set; }
        public string tipoNotificacion { get; set; }
        /// <summary>
        /// Typed as object, so readers must check its runtime type before casting.
        /// </summary>
        public object datoAdicional { get; set; }
        public long codigoResultado { get; set; }
    }
}
