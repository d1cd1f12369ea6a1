/*
 * Extends the ElectronicaIce reception request with TipoFactura, CodigoControl, the InicioTarjeta
 * and FinTarjeta strings, a nullable Empresa and a facturaElectronicaAlcanzadaIce body.
 */
using ElectronicaIce;
using FacturacionPoco.Electronica;

namespace FacturacionGestor.Request
{
    public class ElecAlcanceIceRecepcionRequest : solicitudRecepcionFactura
    {
        #region Propiedades
        public int TipoFactura { get; set; }
        public string CodigoControl { get; set; }
        public string InicioTarjeta { get; set; }
        public string FinTarjeta { get; set; }
        public int? Empresa { get; set; }
        public facturaElectronicaAlcanzadaIce Factura { get; set; }

        #endregion
    }
}
