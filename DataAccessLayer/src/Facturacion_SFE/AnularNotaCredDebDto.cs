/*
 * Pairs one emitted-note record with its detail lines; the list is null until a caller assigns it.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class AnularNotaCredDebDto
    {
        public Sfe_NotaCredDebEmitidaDtos Sfe_NotaCredDebEmitida { get; set; }
        public List<NotasCredDebDetalleDto> NotasCredDebDetalle { get; set; }    
    }
}
