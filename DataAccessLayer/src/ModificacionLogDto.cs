/*
 * Holds five string values for one entry, WORKSTATION, CODSUCURSAL, USUARIO, OPERACION and
 * DESCRIPCION, and each defaults to null.
 */
namespace DataAccessLayer.Pocos
{
    public partial class ModificacionLogDto
    {
        public string WORKSTATION { get; set; }
        public string CODSUCURSAL { get; set; }
        public string USUARIO { get; set; }
        public string OPERACION { get; set; }
        public string DESCRIPCION { get; set; }
    }
}
