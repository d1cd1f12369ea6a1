/*
 * Declares an empty request class with no members.
 */
namespace FacturacionGestor.Request
{
    public class DebitoCreditoRecepcionMasivaRequest
    {
    }
}
