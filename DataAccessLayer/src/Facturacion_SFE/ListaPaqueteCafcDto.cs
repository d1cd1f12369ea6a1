/*
 * Pairs a branch id with a Cafc string, one pair per row.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class ListaPaqueteCafcDto
    {
        public int SucursalId { get; set; }
        public string Cafc { get; set; }
    }
}
