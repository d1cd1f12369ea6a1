/*
 * Groups one note's cabecera, its list of detalle lines and its emitted-note record, so the three
 * can be passed together.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class NotaCreditoDebitoStandardDto
    {
        public Sfe_NotaCredDebCabeceraDto NotaCredDebStandardCabeceraDto { get; set; }
        public System.Collections.Generic.List<Sfe_NotaCredDebDetalleDto> NotaCredDebStandardDetalleDto { get; set; }
        public Sfe_NotaCredDebEmitidaDtos Sfe_NotaCredDebEmitidaDto { get; set; }
    }
}
