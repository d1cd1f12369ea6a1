using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Linea de la factura compra-venta con los nombres de campo del servicio de impuestos.
    /// </summary>
    public class FacturaCompraVentaDetalleDto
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
        public string numeroSerie { get; set; }
        public string numeroImei { get; set; }
    }
}
