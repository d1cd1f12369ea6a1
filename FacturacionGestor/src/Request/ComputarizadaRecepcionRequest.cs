/*
 * Input for GestorCompraVenta.RecepcionFactura, where the inherited fields are copied into the
 * sent request and the rest feeds XML generation. Empresa must have a value there.
 */
using CompraVenta;
using FacturacionPoco.Computarizada;

namespace FacturacionGestor.Request
{
    public class ComputarizadaRecepcionRequest : solicitudRecepcionFactura
    {

        #region Propiedades
        public int TipoFactura { get; set; }
        public string InicioTarjeta { get; set; }
        public string FinTarjeta { get; set; }
        public string CodigoControl { get; set; }
        public int? Empresa { get; set; }
        public facturaComputarizadaCompraVenta Factura { get; set; }


        #endregion
    }
}
