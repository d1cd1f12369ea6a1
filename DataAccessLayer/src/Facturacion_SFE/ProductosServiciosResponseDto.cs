/*
 * Response with ListaProductosServiciosDto items, messages, a transaccion flag and menserror text.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class ProductosServiciosResponseDto
    {
        public List<ListaProductosServiciosDto> listaCodigos { get; set; }
        /// <summary>
        /// Unlike the other responses here, messages are held in a fixed-size array rather than a
        /// List, so entries cannot be added in place.
        /// </summary>
        public MensajesListDto[] mensajesList { get; set; }
        public bool transaccion { get; set; }
        public string menserror { get; set; }
    }
}
