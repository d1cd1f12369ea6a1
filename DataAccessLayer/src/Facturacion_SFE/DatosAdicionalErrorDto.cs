/*
 * Holds one message entry: an advertencia flag, file and detail numbers, a numeric codigo and its
 * descripcion.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class DatosAdicionalErrorDto
    {
        public bool advertencia { get; set; }
        public int numeroArchivo { get; set; }
        public int numeroDetalle { get; set; }
        public int codigo { get; set; }
        public string descripcion { get; set; }
    }
}
