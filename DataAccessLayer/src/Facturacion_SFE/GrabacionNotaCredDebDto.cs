/*
 * Pairs a notaCabeceraId with its sucursalId; both are ints that default to 0.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class GrabacionNotaCredDebDto
    {
        public int notaCabeceraId { get; set; }
        public int sucursalId { get; set; }
    }
}
