using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Factura alcanzada por ICE: cabecera y lineas.
    /// </summary>
    public class FacturaConIceDto
    {
        public FacturaIceCabeceraDto cabecera { get; set; }
        public List<Sfe_FacturaIceDetalleDto> detalle { get; set; }
    }
}
