/*
 * Response shape with a list of ListaDatosDto entries, a message list, a transaccion flag and an
 * error text in menserror.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class ListaDatosResponseDto
    {
        public List<ListaDatosDto> listaCodigos { get; set; }
        public List<MensajesListDto> mensajesList { get; set; }
        public bool transaccion { get; set; }
        public string menserror { get; set; }
    }
}
