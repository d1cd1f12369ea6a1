/*
 * Carries a reply: a success flag, a reception code, a state and a list of integer message codes.
 */
using System.Collections.Generic;

namespace FacturacionPoco.Base
{
    public class BaseRespuesta
    {
        public bool respuesta { get; set; }
        public int codigoRecepcion { get; set; }
        public int estado { get; set; }
        /// <summary>
        /// Stays null until assigned, because no list is created here.
        /// </summary>
        public List<int> listaMensajes { get; set; }
    }
}
