/*
 * General reply with a correcto flag, notification text and type, an untyped datoAdicional object
 * and a long result code.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class NotaCreditoDebitoResponseDto
    {
        public bool correcto { get; set; }
        public string notificacion { get; set; }
        public string tipoNotificacion { get; set; }
        public Object datoAdicional { get; set; }
        public long codigoResultado { get; set; }
    }
}
