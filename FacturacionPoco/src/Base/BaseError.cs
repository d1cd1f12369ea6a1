/*
 * Pairs a numeric error code with its text description.
 */
namespace FacturacionPoco.Base
{
    public class BaseError
    {
        public int codigo { get; set; }
        public string descripcion { get; set; }
    }
}
