/*
 * Groups a reception code, a cuf, XML text and a send date, all held as strings.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class DatoAdicionalCorrectoDto
    {
        public string codigoRecepcion { get; set; }
        public string cuf { get; set; }
        public string xml { get; set; }
        public string fechaEnviada { get; set; }
    }
}
