using BusinessLogic.Interfaces.Facturacion_SFE;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    /// <summary>
    /// The sales screens create it; none of its members is called.
    /// </summary>
    public class GestorCatalogos : IGestorCatalogos
    {
    }
}
