namespace FacturacionPoco
{
    /// <summary>
    /// Solicitud de CUIS para una sucursal y punto de venta.
    /// </summary>
    public class CuisRequestDto
    {
        public int codigoPuntoVenta { get; set; }
        public int codigoSucursal { get; set; }
    }
}
