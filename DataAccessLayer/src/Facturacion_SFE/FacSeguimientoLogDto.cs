/*
 * Log entry for one invoice, keyed by date, branch and number, holding a Proceso code, the Cuf and
 * the full FacturaResponseDto reply.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacSeguimientoLogDto
    {
        public DateTime Fecha { get; set; }
        public int SucursalId { get; set; }
        public int NumeroFactura { get; set; }
        public int Proceso { get; set; }
        public string Cuf { get; set; }
        public FacturaResponseDto mensaje { get; set; }
    }
}
