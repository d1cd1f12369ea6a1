namespace FacturacionPoco
{
    /// <summary>
    /// Datos de una solicitud de sincronización de catálogos.
    /// </summary>
    public class SincronizacionRequestDto
    {
        public int codigoPuntoVenta { get; set; }
        public int codigoSucursal { get; set; }
        public string cuis { get; set; }
    }
}
