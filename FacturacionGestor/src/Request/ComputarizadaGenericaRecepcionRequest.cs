/*
 * Extends the ComputarizadaIce reception request like the typed variants, but Factura is declared
 * as object, so any body type compiles and nothing checks its shape.
 */
using ComputarizadaIce;
using FacturacionPoco.Computarizada;

namespace FacturacionGestor.Request
{
    public class ComputarizadaGenericaRecepcionRequest : solicitudRecepcionFactura
    {
        #region Propiedades
        public int TipoFactura { get; set; }
        public string InicioTarjeta { get; set; }
        public string FinTarjeta { get; set; }
        public string CodigoControl { get; set; }
        public int? Empresa { get; set; }
        public object Factura { get; set; }
        #endregion
    }
}
