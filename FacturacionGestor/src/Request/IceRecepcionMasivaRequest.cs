/*
 * Pairs a list of invoice strings with the ComputarizadaIce solicitudRecepcionMasiva they are sent
 * in.
 */
using ComputarizadaIce;
using System.Collections.Generic;

namespace FacturacionGestor.Request
{
    public class IceRecepcionMasivaRequest
    {
        public List<string> ListaFacturas { get; set; }
        public solicitudRecepcionMasiva solicitudRecepcion { get; set; }
    }
}
