/*
 * One line of an ICE invoice. It holds the sale-line fields plus the ICE mark, rates, net price,
 * amounts and quantity.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Linea de la factura alcanzada por ICE; los montos ICE quedan en null para lineas sin ICE.
    /// </summary>
    public class FacturaIceDetalleDto
    {
        public string actividadEconomica { get; set; }
        /// <summary>
        /// codigoProductoSin and unidadMedida are strings here but ints in the compra-venta line.
        /// </summary>
        public string codigoProductoSin { get; set; }
        public string codigoProducto { get; set; }
        public string descripcion { get; set; }
        public decimal cantidad { get; set; }
        public string unidadMedida { get; set; }
        public decimal precioUnitario { get; set; }
        /// <summary>
        /// A plain decimal, so a missing discount is 0. The compra-venta and note lines allow null
        /// here.
        /// </summary>
        public decimal montoDescuento { get; set; }
        public decimal subTotal { get; set; }
        public string marcaIce { get; set; }
        public Nullable<decimal> alicuotaIva { get; set; }
        public Nullable<decimal> precioNetoVentaIce { get; set; }
        public Nullable<decimal> alicuotaEspecifica { get; set; }
        public Nullable<decimal> alicuotaPorcentual { get; set; }
        public Nullable<decimal> montoIceEspecifico { get; set; }
        public Nullable<decimal> montoIcePorcentual { get; set; }
        public Nullable<decimal> cantidadIce { get; set; }
    }
}
