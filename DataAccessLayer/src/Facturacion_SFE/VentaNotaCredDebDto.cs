/*
 * Pairs a note header and its detail lines with the emitted-note record; the header and the list
 * both start null.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class VentaNotaCredDebDto
    {
        public NotasCredDebCabeceraDto NotaCabecera { get; set; }
        public List<NotasCredDebDetalleDto> NotaDetalle { get; set; }
        public Sfe_NotaCredDebEmitidaDtos Sfe_NotaCredDebEmitida { get; set; }
    }
}
