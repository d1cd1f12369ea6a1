namespace FacturacionPoco
{
    /// <summary>
    /// Facturas de un paquete de contingencia y los datos de su envío.
    /// </summary>
    public class CompraVentaRecepcionPaqueteRequestDto
    {
        public System.Collections.Generic.List<string> listaFacturas { get; set; }
        public SolicitudRecepcionPaqueteDto solicitudRecepcion { get; set; }
    }
}
