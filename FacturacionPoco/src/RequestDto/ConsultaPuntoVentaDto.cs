namespace FacturacionPoco
{
    /// <summary>
    /// Consulta de los puntos de venta de una sucursal.
    /// </summary>
    public class ConsultaPuntoVentaDto
    {
        public int codigoSucursal { get; set; }
        public string cuis { get; set; }
    }
}
