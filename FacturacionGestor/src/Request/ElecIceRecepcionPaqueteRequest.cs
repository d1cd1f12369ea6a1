/*
 * Pairs a list of invoice strings with the ElectronicaIce solicitudRecepcionPaquete they are sent
 * in.
 */
using ElectronicaIce;
using System.Collections.Generic;

namespace FacturacionGestor.Request
{
    public class ElecIceRecepcionPaqueteRequest
    {
        public List<string> ListaFacturas { get; set; }
        public solicitudRecepcionPaquete solicitudRecepcion { get; set; }
    }
}
