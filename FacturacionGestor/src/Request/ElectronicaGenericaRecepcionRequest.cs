/*
 * Extends the ElectronicaIce reception request like the typed variants, but Factura is declared as
 * object, so any body type compiles and nothing checks its shape.
 */
using ElectronicaIce;
using FacturacionPoco.Electronica;

namespace FacturacionGestor.Request
{
    public class ElectronicaGenericaRecepcionRequest : solicitudRecepcionFactura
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
