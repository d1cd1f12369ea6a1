/*
 * Extends the ComputarizadaIce reception request with TipoFactura, CodigoControl, the
 * InicioTarjeta and FinTarjeta strings, a nullable lowercase empresa and a
 * facturaComputarizadaAlcanzadaIce body.
 */
using ComputarizadaIce;
using FacturacionPoco.Computarizada;

namespace FacturacionGestor.Request
{
    public class CompAlcanzadaIceRecepcionRequest : solicitudRecepcionFactura
    {
        #region Propiedades
        public int TipoFactura { get; set; }
        public string CodigoControl { get; set; }
        public string InicioTarjeta { get; set; }
        public string FinTarjeta { get; set; }
        public int? empresa { get; set; }
        public facturaComputarizadaAlcanzadaIce Factura { get; set; }

        #endregion
    }
}
