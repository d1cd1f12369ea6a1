/*
 * Groups one package-send header with its per-invoice detail rows and the emitted invoices; both
 * lists start null.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class EntidadEnvioPaqueteDto
    {

        public FacturasEnvioPaqueteDto FacturasEnvioPaquete { get; set; }
        public List<FacturasEnvioPaqueteDetalleDto> FacturasEnvioPaqueteDetalle { get; set; }
        public List<FacturaEmitidaDto> FacturaEmitida { get; set; }

    }
}
