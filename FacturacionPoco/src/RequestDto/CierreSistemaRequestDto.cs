namespace FacturacionPoco
{
    /// <summary>
    /// Cierre de operaciones del sistema en un punto de venta.
    /// </summary>
    public class CierreSistemaRequestDto
    {
        public int codigoSucursal { get; set; }
        public int codigoPuntoVenta { get; set; }
        public string cuis { get; set; }
    }
}
