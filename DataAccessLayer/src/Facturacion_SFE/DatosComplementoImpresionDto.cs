/*
 * Extra options for printing an invoice: company name, QR url text, Comanda number, point of sale,
 * flags for Copia, ImprimeHora, Anulado, Glosamultiple and ReimprimirFactura, and the additional
 * discount, ComplementoCI and gift-card amount with its flag.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class DatosComplementoImpresionDto
    {
        public string NombreEmpresa { get; set; }
        public string UrlParaQr { get; set; }
        public int Comanda { get; set; }
        public string PuntoVenta { get; set; }
        public bool Copia { get; set; }
        public bool ImprimeHora { get; set; }
        public bool Anulado { get; set; }
        public bool Glosamultiple { get; set; }
        public bool ReimprimirFactura { get; set; }
        public decimal DescuentoAdicional { get; set; }
        public string ComplementoCI { get; set; }
        public bool Gifcard { get; set; }
        public decimal MontoGifcard { get; set; }
    }
}
