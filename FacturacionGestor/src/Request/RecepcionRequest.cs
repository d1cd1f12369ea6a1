/*
 * Declares an empty internal class with no members.
 */
namespace FacturacionGestor.Request
{
    class RecepcionRequest
    {
    }
}
