/*
 * Has the same fields as FacturaCompraVentaDetalleDto, minus numeroSerie and numeroImei, plus
 * montoIce and codigoDetalleTransaccion.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Linea de la nota; codigoDetalleTransaccion "1" es lo facturado y "2" lo devuelto.
    /// </summary>
    public class NotaCreditoDebitoDetalleDto
    {
        public string actividadEconomica { get; set; }
        public int codigoProductoSin { get; set; }
        public string codigoProducto { get; set; }
        public string descripcion { get; set; }
        public decimal cantidad { get; set; }
        public int unidadMedida { get; set; }
        public decimal precioUnitario { get; set; }
        public Nullable<decimal> montoDescuento { get; set; }
        public decimal subTotal { get; set; }
        public Nullable<decimal> montoIce { get; set; }
        /// <summary>
        /// Kept as a string, so the code is written in quotes as "1" or "2" rather than as a
        /// number.
        /// </summary>
        public string codigoDetalleTransaccion { get; set; }
    }
}
