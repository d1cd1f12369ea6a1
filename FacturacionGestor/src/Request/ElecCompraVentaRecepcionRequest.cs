/*
 * Extends the CompraVenta reception request with TipoFactura, CodigoControl and a
 * facturaElectronicaCompraVenta body. It has no Empresa or card strings.
 */
using CompraVenta;
using FacturacionPoco.Electronica;

namespace FacturacionGestor.Request
{
    public class ElecCompraVentaRecepcionRequest : solicitudRecepcionFactura
    {
        #region Propiedades
        public int TipoFactura { get; set; }
        public string CodigoControl { get; set; }
        public facturaElectronicaCompraVenta Factura { get; set; }
        #endregion
    }
}
