/*
 * Extends FacturaCompraVentaDetalleDto with only a SucursalId.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class Sfe_FacturaStandardDetalleDto : FacturaCompraVentaDetalleDto
    {
        public int SucursalId { get; set; }
    }
}
