namespace FacturacionPoco
{
    /// <summary>
    /// Factura de compra venta que ObtenerRequest convierte en la solicitud de recepción.
    /// </summary>
    public class CompraVentaRequestDto
    {
        public DataAccessLayer.Pocos.Facturacion_SFE.FacturaDto factura { get; set; }
        public int codigoPuntoVenta { get; set; }
        public int codigoSucursal { get; set; }
        public string cufd { get; set; }
        public string cuis { get; set; }
        public string fechaEnvio { get; set; }
        public int codigoEmision { get; set; }
        public string codigoControl { get; set; }
    }
}
