/*
 * Holds an annulment reply: status code and text, reception code, a message list and transaccion.
 * Each ...Specified flag is stored apart from the value it sits beside.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class AnulaNotaCredDebResponseDto
    {
        public string codigoDescripcion { get; set; }
        public int codigoEstado { get; set; }
        public bool codigoEstadoSpecified { get; set; }
        public string codigoRecepcion { get; set; }
        public List<MensajeAnulacionDto> mensajesList { get; set; }
        public bool transaccion { get; set; }
        public bool transaccionSpecified { get; set; }
    }
}
