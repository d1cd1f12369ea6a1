/*
 * Describes a point of sale by id, description, type id and Activo flag.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class PuntoVentaDto
    {
        public int PuntoVentaId { get; set; }
        public string Descripcion { get; set; }
        public int TipoPuntoVentaId { get; set; }
        public bool Activo { get; set; }
    }
}
