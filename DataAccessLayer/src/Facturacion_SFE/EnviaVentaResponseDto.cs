/*
 * Reply to a sales send: a code string, a transaccion flag and an error message.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class EnviaVentaResponseDto
    {
        public string codigo { get; set; }
        public bool transaccion { get; set; }
        public string menserror { get; set; }
    }
}
