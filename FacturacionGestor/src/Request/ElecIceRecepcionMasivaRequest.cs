/*
 * Pairs a list of invoice strings with the ElectronicaIce solicitudRecepcionMasiva they are sent
 * in.
 */
using ElectronicaIce;
using System.Collections.Generic;

namespace FacturacionGestor.Request
{
    public class ElecIceRecepcionMasivaRequest
    {
        public List<string> ListaFacturas { get; set; }
        public solicitudRecepcionMasiva solicitudRecepcion { get; set; }
    }
}
