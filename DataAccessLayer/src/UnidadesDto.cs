/*
 * Holds a COD_UNIDAD, its DESCRIPCION_UNIDAD, and an ACTIVO flag that defaults to false.
 */
namespace DataAccessLayer.Pocos
{
    public class UnidadesDto
    {
        public string COD_UNIDAD { get; set; }
        public string DESCRIPCION_UNIDAD { get; set; }
        public bool ACTIVO { get; set; }
    }
}
