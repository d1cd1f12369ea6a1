/*
 * Holds an int TransferenciaId, a Sucursal name, a Confirmado flag, and a Fecha kept as a string.
 */
namespace DataAccessLayer.Pocos
{
    public partial class ReporteTransferenciaDto
    {
        public int TransferenciaId { get; set; }
        public string Sucursal { get; set; }
        public bool Confirmado { get; set; }
        public string Fecha { get; set; }
    }
}
