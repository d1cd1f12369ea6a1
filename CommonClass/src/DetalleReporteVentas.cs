/*
 * Holds one line of a sales document, keyed by DocNum and LineNum, with item, quantity, price and
 * discounts set by the caller and three codes fixed.
 */
namespace CommonClass
{
    public class DetalleReporteVentas
    {
        public long DocNum { get; set; }
        public int LineNum { get; set; }
        public string ItemCode { get; set; }
        public int Quantity { get; set; }
        public string WhsCode { get { return "VEF067"; } }
        public double PriceAfVat { get; set; }
        public string TaxCode { get { return "IVA"; } }
        public string OcrCode { get { return "310303"; } }
        public double DiscPrcnt { get; set; }
        public double DescLinea { get; set; }
        public string NumAutorizacion { get; set; }
        public string Factura { get; set; }

    }
}
