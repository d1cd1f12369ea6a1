/*
 * Error log entry for one invoice: date, branch, number and the FacturaResponseDto reply, without
 * the Proceso and Cuf that FacSeguimientoLogDto carries.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturaErradaLogDto
    {
        public DateTime Fecha { get; set; }
        public int SucursalId { get; set; }
        public int NumeroFactura { get; set; }
        public FacturaResponseDto mensaje { get; set; }
    }
}
