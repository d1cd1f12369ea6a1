/*
 * Input for GestorCompraVenta.RecepcionMasiva, which packs ListaFacturas with ComprimirTar and
 * stores the bytes and hash in solicitudRecepcion.
 */
using CompraVenta;
using System.Collections.Generic;

namespace FacturacionGestor.Request
{
    public class CompraVentaRecepcionMasivaRequest
    {
        #region Propiedades
        public List<string> ListaFacturas { get; set; }
        public solicitudRecepcionMasiva solicitudRecepcion { get; set; }

        #endregion
    }
}
