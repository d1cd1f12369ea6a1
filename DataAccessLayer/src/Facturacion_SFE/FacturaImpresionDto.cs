namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Texto de la factura para imprimir, sus dos pies y la imagen del QR (Grafico).
    /// </summary>
    public class FacturaImpresionDto
    {
        public string Cabecera { get; set; }
        public string Pie1 { get; set; }
        public string Pie2 { get; set; }
        public byte[] Grafico { get; set; }
    }
}
