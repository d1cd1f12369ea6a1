/*
 * Bundles two sets of note data: the Sfe header, ICE detail lines and emitted record, and apart
 * from them a NotasCredDebCabeceraDto header with its detail list. Nothing in the class links the
 * two sets.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class NotaCredDebIceStandardDto
   
    {
        public Sfe_NotaCredDebCabeceraDto Sfe_NotaCredDebCabeceraDto { get; set; }
        public List<Sfe_NotaCredDebIceDetalleDto> Sfe_NotaCredDebIceDetalleDto { get; set; }
        public Sfe_NotaCredDebEmitidaDtos Sfe_NotaCredDebEmitidaDto { get; set; }

        public NotasCredDebCabeceraDto NotasCredDebCabecera { get;  set; }
        public List<NotasCredDebDetalleDto> NotasCredDebDetalle { get;  set; }

    }
}
