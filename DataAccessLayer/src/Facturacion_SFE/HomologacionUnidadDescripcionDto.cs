/*
 * Has the same three fields as HomologacionUnidadDto plus a Descripcion string, as a separate
 * class rather than a subclass.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class HomologacionUnidadDescripcionDto
    {
        public int UnidadIdSin { get; set; }
        public string UnidadId { get; set; }
        public bool Activo { get; set; }
        public string Descripcion { get; set; }
    }
}
