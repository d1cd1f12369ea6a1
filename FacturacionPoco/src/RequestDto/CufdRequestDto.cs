namespace FacturacionPoco
{
    /// <summary>
    /// Solicitud de CUFD para una sucursal y punto de venta.
    /// </summary>
    public class CufdRequestDto
    {
        public int codigoPuntoVenta { get; set; }
        public int codigoSucursal { get; set; }
        public string cuis { get; set; }
    }
}
