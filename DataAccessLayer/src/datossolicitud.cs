 

/*
 * Request data made of a point-of-sale code, a branch code and a cuis string.
 */
namespace DataAccessLayer.Pocos
{
    public class datossolicitud
    {
        public int codigoPuntoVenta { get; set; }
        public int codigoSucursal { get; set; }
        public string cuis { get; set; }
    }
}
