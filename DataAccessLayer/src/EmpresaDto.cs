/*
 * Company data: tax number, name, address, phone, economic activity and an active flag.
 */
namespace DataAccessLayer.Pocos
{
    public class EmpresaDto
    {
        public string Nit { get; set; }
        public string Nombre { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public bool Activo { get; set; }
        public string ActividadEconomica { get; set; }
    }
}
