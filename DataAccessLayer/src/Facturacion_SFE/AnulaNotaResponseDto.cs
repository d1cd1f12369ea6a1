/*
 * Has the same seven members as AnulaNotaCredDebResponseDto but is a separate type with no shared
 * base, so one becomes the other only by copying fields.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class AnulaNotaResponseDto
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
