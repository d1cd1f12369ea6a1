/*
 * Extends the CreditoDebito reception request with TipoFactura, CodigoControl, a nullable Empresa
 * and a notaFiscalComputarizadaCreditoDebito body. It has no card strings.
 */
using FacturacionPoco.Computarizada;

namespace FacturacionGestor.Request
{
    public class CompDebitoCreditoRecepcionRequest : CreditoDebito.solicitudRecepcionFactura
    {
        #region Propiedades
        public int TipoFactura { get; set; }
        public string CodigoControl { get; set; }
        public int? Empresa { get; set; }
        public notaFiscalComputarizadaCreditoDebito Factura { get; set; }

        #endregion
    }
}
