/*
 * Declares an interface with no members, so implementing it requires nothing.
 */
namespace BusinessLogic.Interfaces.Facturacion_SFE
{
    public interface IGestorCatalogos
    {
    }
}
