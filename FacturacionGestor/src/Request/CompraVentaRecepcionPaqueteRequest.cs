/*
 * Input for GestorCompraVenta.RecepcionPaquete, which packs ListaFacturas with ComprimirTar and
 * stores the bytes and hash in solicitudRecepcion.
 */
using CompraVenta;
using System.Collections.Generic;

namespace FacturacionGestor.Request
{
    public class CompraVentaRecepcionPaqueteRequest
    {
        #region Propiedades
        public List<string> ListaFacturas { get; set; }
        public solicitudRecepcionPaquete solicitudRecepcion { get; set; }

        #endregion
    }
}
