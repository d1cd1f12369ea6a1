/*
 * Holds a note check result with the same members as VerificaFacturaResponseDto and reuses
 * MensajeVerificaDto for its messages, yet it is a separate type, so converting between the two
 * needs a copy.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class VerificaNotaCredDebResponseDto
    {
        public string codigoDescripcion { get; set; }
        public int codigoEstado { get; set; }
        public bool codigoEstadoSpecified { get; set; }
        public string codigoRecepcion { get; set; }
        public List<MensajeVerificaDto> mensajesList { get; set; }
        public bool transaccion { get; set; }
        public bool transaccionSpecified { get; set; }
    }
}
