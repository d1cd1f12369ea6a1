namespace FacturacionPoco
{
    /// <summary>
    /// Cierre de un punto de venta.
    /// </summary>
    public class CierrePuntoVentaRequestDto
    {
        public int codigoSucursal { get; set; }
        public int codigoPuntoVenta { get; set; }
        public string cuis { get; set; }
    }
}
