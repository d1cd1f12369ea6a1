/*
 * Record of one emitted invoice: its date, branch, header id and number, the Cuf, the xml text and
 * reception code, plus flags for sending and printing.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturaEmitidaDto
    {
        public DateTime Fecha { get; set; }
        public int SucursalId { get; set; }
        public int FacturaCabeceraId { get; set; }
        public int NumeroFactura { get; set; }
        public DateTime FechaEmision { get; set; }
        public string Cuf { get; set; }
        public string xml { get; set; }
        public string CodigoRecepcion { get; set; }
        /// <summary>
        /// TipoEmision is a Byte, so only values from 0 to 255 fit.
        /// </summary>
        public Byte TipoEmision { get; set; }
        public bool EnviadoSin { get; set; }
        public int CodigoExcepcion { get; set; }
        public bool Impresion { get; set; }
    }
}
