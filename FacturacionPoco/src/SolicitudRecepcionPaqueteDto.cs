namespace FacturacionPoco
{
    /// <summary>
    /// Cabecera de la solicitud de recepcion de un paquete de facturas.
    /// </summary>
    public class SolicitudRecepcionPaqueteDto
    {
        public string cafc { get; set; }
        public int cantidadFacturas { get; set; }
        public int codigoEvento { get; set; }
        public int codigoPuntoVenta { get; set; }
        public int codigoSucursal { get; set; }
        public string cufd { get; set; }
        public string cuis { get; set; }
        public string fechaEnvio { get; set; }
    }
}
