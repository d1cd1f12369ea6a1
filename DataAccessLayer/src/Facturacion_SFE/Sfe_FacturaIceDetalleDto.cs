/*
 * Subclass of FacturaIceDetalleDto that declares no members of its own.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class Sfe_FacturaIceDetalleDto : FacturaIceDetalleDto
    {
    }
}
