namespace FacturacionPoco.Request
{
    /// <summary>
    /// Datos con los que se arma el CUF de un documento.
    /// </summary>
    public class CufRequest
    {
        public long Nit { get; set; }
        /// <summary>
        /// Llega como DateTime o como texto; se lee con Convert.ToDateTime.
        /// </summary>
        public object FechaEnvio { get; set; }
        public int CodigoSucursal { get; set; }
        public int CodigoDocumentoSector { get; set; }
        public int NumeroFactura { get; set; }
        public int CodigoPuntoVenta { get; set; }
        public int CodigoModalidad { get; set; }
        public int CodigoEmision { get; set; }
        public int TipoFactura { get; set; }
        public string CodigoControl { get; set; }
    }
}
