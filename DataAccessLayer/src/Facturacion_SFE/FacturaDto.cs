using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Factura compra-venta: cabecera y lineas.
    /// </summary>
    public class FacturaDto
    {
        public FacturaCompraVentaCabeceraDto cabecera { get; set; }
        public List<FacturaCompraVentaDetalleDto> detalle { get; set; }
    }
}
