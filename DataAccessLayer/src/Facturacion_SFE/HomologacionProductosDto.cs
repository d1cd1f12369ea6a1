/*
 * Maps a ProductoId to a ProductoIdSin under a CodigoActividadId, with an Activo flag.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class HomologacionProductosDto
    {
        public string CodigoActividadId { get; set; }
        public string ProductoIdSin { get; set; }
        public string ProductoId { get; set; }
        public bool Activo { get; set; }
    }
}
