/*
 * Client record with a code, split name fields and an Estado flag, nothing else.
 */
namespace DataAccessLayer.Pocos
{
    public class Cliente
    {
        public string CodCliente { get; set; }
        public string Nombres { get; set; }
        public string Paterno { get; set; }
        public string Materno { get; set; }
        public bool Estado { get; set; }

        public Cliente()
        {            
        }
    }
}
