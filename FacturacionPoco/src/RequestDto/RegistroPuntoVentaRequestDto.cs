namespace FacturacionPoco
{
    /// <summary>
    /// Alta de un punto de venta.
    /// </summary>
    public class RegistroPuntoVentaRequestDto
    {
        public int codigoSucursal { get; set; }
        public int codigoTipoPuntoVenta { get; set; }
        public string cuis { get; set; }
        public string descripcion { get; set; }
        public string nombrePuntoVenta { get; set; }
    }
}
