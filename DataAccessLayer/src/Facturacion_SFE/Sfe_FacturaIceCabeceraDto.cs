/*
 * Adds nothing to FacturaIceCabeceraDto, so it is that type under another name.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class Sfe_FacturaIceCabeceraDto : FacturaIceCabeceraDto
    {
       
    }
}
