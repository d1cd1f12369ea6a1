/*
 * Pairs a string SucursalId with a display Nombre, and both start as null.
 */
namespace DataAccessLayer.Pocos
{
    public class ComboSucursalesDto
    {
        public string SucursalId { get; set; }
        public string Nombre { get; set; }
    }
}
