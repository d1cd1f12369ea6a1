/*
 * Holds the result of an invoice check: a state code and description, a reception code, a list of
 * MensajeVerificaDto and a transaccion flag, with Specified flags for the code and the flag.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class VerificaFacturaResponseDto
    {
        public string codigoDescripcion { get; set; }
        public int codigoEstado { get; set; }
        public bool codigoEstadoSpecified { get; set; }
        public string codigoRecepcion { get; set; }
        public List<MensajeVerificaDto> mensajesList { get; set; }
        public bool transaccion { get; set; }
        public bool transaccionSpecified { get; set; }
    }

    /// <summary>
    /// Has the same members as PaqueteMensajeListDto but is a separate type, so values must be
    /// copied field by field to move between them; VerificaNotaCredDebResponseDto also uses it.
    /// </summary>
    public class MensajeVerificaDto
    {
        public bool advertencia { get; set; }
        public bool advertenciaSpecified { get; set; }
        public int numeroArchivo { get; set; }
        public bool numeroArchivoSpecified { get; set; }
        public int numeroDetalle { get; set; }
        public bool numeroDetalleSpecified { get; set; }
        public int codigo { get; set; }
        public bool codigoSpecified { get; set; }
        public string descripcion { get; set; }
    }
}
