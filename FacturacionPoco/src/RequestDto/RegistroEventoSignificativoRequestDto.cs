/*
 * Request to register a significant event. It gives the branch and point of sale, both the current
 * CUFD and the event CUFD, a motive code and the event's start and end times.
 */
namespace FacturacionPoco
{
    /// <summary>
    /// Registro de un evento significativo (contingencia).
    /// </summary>
    public class RegistroEventoSignificativoRequestDto
    {
        public int codigoSucursal { get; set; }
        public int codigoPuntoVenta { get; set; }
        public string cuis { get; set; }
        public string cufd { get; set; }
        public string cufdEvento { get; set; }
        public int codigoMotivoEvento { get; set; }
        public string descripcion { get; set; }
        public System.DateTime fechaHoraInicioEvento { get; set; }
        public System.DateTime fechaHoraFinEvento { get; set; }
    }
}
