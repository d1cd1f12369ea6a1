/*
 * Pairs a list of invoice strings with the ComputarizadaIce solicitudRecepcionPaquete they are
 * sent in.
 */
using ComputarizadaIce;
using System.Collections.Generic;

namespace FacturacionGestor.Request
{
    public class IceRecepcionPaqueteRequest
    {
        public List<string> ListaFacturas { get; set; }
        public solicitudRecepcionPaquete solicitudRecepcion { get; set; }
    }
}
