/*
 * Result of a NIT check: a transaccion flag, its Specified flag and a message list.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class VerificaNitResponseDto
    {
        public List<VerificaNitMensajeListDto> mensajesList { get; set; }
        public bool transaccion { get; set; }
        public bool transaccionSpecified { get; set; }
    }
}
