/*
 * Describes one flat report row with dates kept as strings, origin and destination names, an
 * Estado text, and decimal balance, sent and received amounts.
 */
namespace DataAccessLayer.Pocos
{
    public class TransferenciaReporteDto
    {
        public string FechaEnviada { get; set; }
        public int NroTransf { get; set; }
        public string Estado { get; set; }
        public string Codigo { get; set; }
        public string CodigoSap { get; set; }
        public string NombreArticulo { get; set; }
        public string Unidad { get; set; }
        public decimal SaldoActual { get; set; }
        public decimal CantidadEnviada { get; set; }
        public decimal CantidadRecepcionada { get; set; }
        public string Motivo { get; set; }
        public string FechaRecepcionada { get; set; }
        public string SucOrigen { get; set; }
        public string SucDestino { get; set; }
        /// <summary>
        /// Confirmado sits beside the Estado string, and nothing here keeps the two consistent.
        /// </summary>
        public bool Confirmado { get; set; }
    }
}
