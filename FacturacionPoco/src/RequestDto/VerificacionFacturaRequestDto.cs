namespace FacturacionPoco
{
    /// <summary>
    /// Consulta del estado de una factura por su CUF.
    /// </summary>
    public class VerificacionFacturaRequestDto
    {
        public int codigoPuntoVenta { get; set; }
        public int codigoSucursal { get; set; }
        public string cufd { get; set; }
        public string cuis { get; set; }
        public string cuf { get; set; }
    }
}
