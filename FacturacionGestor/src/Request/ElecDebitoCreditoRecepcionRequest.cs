/*
 * Extends the CreditoDebito reception request with TipoFactura, CodigoControl, a nullable Empresa
 * and a notaFiscalElectronicaCreditoDebito body. It has no card strings.
 */
using CreditoDebito;
using FacturacionPoco.Electronica;

namespace FacturacionGestor.Request
{
    public class ElecDebitoCreditoRecepcionRequest : solicitudRecepcionFactura
    {
        #region Propiedades
        public int TipoFactura { get; set; }
        public string CodigoControl { get; set; }
        public int? Empresa { get; set; }
        public notaFiscalElectronicaCreditoDebito Factura { get; set; }
        #endregion
    }
}
