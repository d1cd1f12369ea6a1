/*
 * Adds branch and note-header ids to an inherited note detail line.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class Sfe_NotaCredDebDetalleDto : NotaCreditoDebitoDetalleDto
    {
        public int sucursalId { get; set; }
        public int notaCabeceraId { get; set; }
    }
}
