/*
 * Maps an int UnidadIdSin to a string UnidadId, with an Activo flag.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class HomologacionUnidadDto
    {
        public int UnidadIdSin { get; set; }
        public string UnidadId { get; set; }
        public bool Activo { get; set; }
    }
}
