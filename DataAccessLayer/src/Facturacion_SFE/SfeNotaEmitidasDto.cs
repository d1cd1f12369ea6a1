/*
 * Holds one note entry with its keys, issue dates, Cuf, an xml string, a CodigoRecepcion, a byte
 * TipoEmision and an EnviadoSin flag.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public partial class SfeNotaEmitidasDto
    {
        public DateTime Fecha { get; set; }
        public int SucursalId { get; set; }
        public int NotaCabeceraId { get; set; }
        public int NumeroNotaCreditoDebito { get; set; }
        public DateTime FechaEmision { get; set; }
        public string Cuf { get; set; }
        /// <summary>
        /// xml is a plain string, and nothing here parses or checks its content.
        /// </summary>
        public string xml { get; set; }
        public string CodigoRecepcion { get; set; }
        /// <summary>
        /// Because TipoEmision is a byte, it only holds values from 0 to 255.
        /// </summary>
        public byte TipoEmision { get; set; }
        public bool EnviadoSin { get; set; }
    }
}
