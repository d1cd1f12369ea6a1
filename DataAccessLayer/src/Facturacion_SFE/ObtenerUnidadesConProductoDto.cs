/*
 * Joins a ProductoId and Articulo to a string UnidadId and an int UnidadIdSin.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class ObtenerUnidadesConProductoDto
    {
        public string ProductoId { get; set; }
        public string Articulo { get; set; }
        public string UnidadId { get; set; }
        public int UnidadIdSin { get; set; }
    }
}
