using System;
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Fecha y hora que devuelve el servicio de impuestos.
    /// </summary>
    public class HoraFechaDto
    {
        public DateTime fechaHora { get; set; }
        public List<MensajesListDto> mensajesList { get; set; }
        public bool transaccion { get; set; }
    }
}
