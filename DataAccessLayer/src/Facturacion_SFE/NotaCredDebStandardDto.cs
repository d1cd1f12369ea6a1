/*
 * Same layout as NotaCredDebIceStandardDto, except that its Sfe detail list holds
 * Sfe_NotaCredDebDetalleDto, the base of the ICE detail type, so it lacks the nine members that
 * subclass adds.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class NotaCredDebStandardDto

    {
        public Sfe_NotaCredDebCabeceraDto Sfe_NotaCredDebCabeceraDto { get; set; }
        public List<Sfe_NotaCredDebDetalleDto> Sfe_NotaCredDebDetalleDto { get; set; }
        public Sfe_NotaCredDebEmitidaDtos Sfe_NotaCredDebEmitidaDto { get; set; }

        public NotasCredDebCabeceraDto NotasCredDebCabecera { get; set ; }
        public List<NotasCredDebDetalleDto> NotasCredDebDetalle { get; set; }
    }
}
