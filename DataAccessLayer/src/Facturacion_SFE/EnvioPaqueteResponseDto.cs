/*
 * Holds a package send result: a state code and its description, a reception code, per-entry
 * messages and a transaccion flag.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class EnvioPaqueteResponseDto
    {
        public string codigoDescripcion { get; set; }
        public int codigoEstado { get; set; }
        public bool codigoEstadoSpecified { get; set; }
        public string codigoRecepcion { get; set; }
        /// <summary>
        /// Null until assigned, so check it before iterating.
        /// </summary>
        public List<PaqueteMensajeListDto> mensajesList { get; set; }
        public bool transaccion { get; set; }
        public bool transaccionSpecified { get; set; }
    }
}
