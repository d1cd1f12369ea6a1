/*
 * Plain pair of a code and a name, with settable properties only.
 */
namespace DataAccessLayer.Pocos
{
    public class AyudaBusquedaDto
    {

        public string Codigo { get; set; }
        public string Nombre { get; set; }

        public AyudaBusquedaDto()
        {
        }
    }
}
