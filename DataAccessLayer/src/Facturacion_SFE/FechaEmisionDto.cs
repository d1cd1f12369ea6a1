/*
 * Wraps a single FechaEmision DateTime, which is DateTime.MinValue until set.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FechaEmisionDto
    {
        public DateTime FechaEmision { get; set; }
    }
}
