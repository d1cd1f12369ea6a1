/*
 * Note header keyed by sucursalId and notaId, with amounts, the client, the invoice it refers to,
 * the cashier session, a byte currency code, and facturado and anulado flags.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class NotasCredDebCabeceraDto
    {
        public int sucursalId { get; set; }
        public int notaId { get; set; }
        /// <summary>
        /// fecha, fechaFactura and fechaHoraRegistro are strings rather than DateTime, so nothing
        /// here checks or parses their format.
        /// </summary>
        public string fecha { get; set; }
        public decimal anotado { get; set; }
        public decimal montoDevuelto { get; set; }
        public decimal descuentoCredDeb { get; set; }
        public decimal efectivoCredDeb { get; set; }
        public string clienteId { get; set; }
        public int numeroFactura { get; set; }
        public string fechaFactura { get; set; }
        public int nroHabilitacionCajero { get; set; }
        public byte moneda { get; set; }
        public bool facturado { get; set; }
        public bool anulado { get; set; }
        public string fechaHoraRegistro { get; set; }
        public string usuarioId { get; set; }
    }
}
