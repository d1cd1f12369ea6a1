/*
 * Models the reply to an annulment: a status code with its description, a reception code, a
 * transaction flag and a list of MensajeAnulacionDto entries, each holding a code, a description,
 * a warning flag and file and detail numbers.
 */
using DataAccessLayer.Pocos.Facturacion_SFE;
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class MensajeAnulacionDto
    {
        public bool advertencia { get; set; }

        /// <summary>
        /// Each ...Specified flag follows the naming XmlSerializer honours; read it beside its
        /// value, since an unset int or bool still reads as 0 or false.
        /// </summary>
        public bool advertenciaSpecified { get; set; }

        public int numeroArchivo { get; set; }

        public bool numeroArchivoSpecified { get; set; }

        public int numeroDetalle { get; set; }

        public bool numeroDetalleSpecified { get; set; }

        public int codigo { get; set; }

        public bool codigoSpecified { get; set; }

        public string descripcion { get; set; }
    }

    public class AnulaFacturaResponseDto
    {
        //El mensaje correspondiente a la lectura de la respuesta.
        public string codigoDescripcion { get; set; }

        public int codigoEstado { get; set; }

        public bool codigoEstadoSpecified { get; set; }

        public string codigoRecepcion { get; set; }

        public List<MensajeAnulacionDto> mensajesList { get; set; }

        public bool transaccion { get; set; }

        public bool transaccionSpecified { get; set; }
    }
}
