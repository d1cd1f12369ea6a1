namespace FacturacionPoco
{
    /// <summary>
    /// Datos de la factura con los que se genera el CUF.
    /// </summary>
    public class CufRequestDto
    {
        public string CodigoControl { get; set; }
        public int CodigoEmision { get; set; }
        public int CodigoPuntoVenta { get; set; }
        public int CodigoSucursal { get; set; }
        public string FechaEnvio { get; set; }
        public int NumeroFactura { get; set; }
    }
}
