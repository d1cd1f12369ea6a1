/*
 * Same shape as ListaDatosResponseDto, but it lists ListaCodigosDto items and has no menserror
 * string.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class ListaResponseDto
    {
        public List<ListaCodigosDto> listaCodigos { get; set; }
        public List<MensajesListDto> mensajesList { get; set; }
        public bool transaccion { get; set; }
    }
}
