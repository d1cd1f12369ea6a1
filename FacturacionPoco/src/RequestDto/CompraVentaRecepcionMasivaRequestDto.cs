namespace FacturacionPoco
{
    /// <summary>
    /// Facturas de una recepción masiva y los datos de su envío.
    /// </summary>
    public class CompraVentaRecepcionMasivaRequestDto
    {
        public System.Collections.Generic.List<string> listaFacturas { get; set; }
        public SolicitudRecepcionPaqueteDto solicitudRecepcion { get; set; }
    }
}
