/*
 * Holds a partial note header keyed by SucursalId and NotaId, with four decimal amounts, an
 * invoice number and dates, and Facturado and Anulado flags.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public partial class WNotaCabeceraDto
    {
        public int SucursalId { get; set; }
        public int NotaId { get; set; }
        public DateTime Fecha { get; set; }
        public decimal Anotado { get; set; }
        public decimal MontoDevuelto { get; set; }
        public decimal DescuentoCredDeb { get; set; }
        public decimal EfectivoCredDeb { get; set; }
        /// <summary>
        /// ClienteId and UsuarioId are strings, so they stay null until set, while the int keys
        /// default to 0.
        /// </summary>
        public string ClienteId { get; set; }
        public int NumeroFactura { get; set; }
        public DateTime FechaFactura { get; set; }
        public DateTime FechaHoraRegistro { get; set; }
        public int NroHabilitacionCajero { get; set; }
        /// <summary>
        /// Moneda is a plain int, and no range is enforced on it here.
        /// </summary>
        public int Moneda { get; set; }
        public bool Facturado { get; set; }
        public bool Anulado { get; set; }
        public string UsuarioId { get; set; }
    }
}
