/*
 * Carries the header fields of one sales document, pairing caller-set values such as number,
 * dates, tax ID, control code and discount with fixed constants returned by getter-only
 * properties.
 */
using CommonClass;
namespace CommonClass
{
    public class CabeceraReporteVentas
    {
        public int DocNum { get; set; }
        /// <summary>
        /// Getter-only constants like this one cannot be assigned, so every instance reports the
        /// same value.
        /// </summary>
        public char DocType { get { return 'I'; } }
        public string DocDate { get; set; }
        public string DocDueDate { get; set; }
        public string CardCode { get { return "CL021334"; } }
        public string NumAtCard { get; set; }
        public string DocCurrency { get { return "BS"; } }
        public int SlpCode { get { return 361; } }
        public int Series { get { return 185; } }
        public int UtipoDoc { get { return 7; } }
        public string Nit { get; set; }
        public string RazonSocial { get; set; }
        public string CodigoControl { get; set; }
        public string NumeroAutorizacion { get; set; }
        public char EstadoFc { get; set; }
        public string FechaEmision { get; set; }
        public byte Distribuidor { get { return 0; } }
        public double Descuento { get; set; }
    }
}
