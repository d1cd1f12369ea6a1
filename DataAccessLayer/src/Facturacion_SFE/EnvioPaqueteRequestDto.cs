/*
 * Bundles a list of invoice strings with the SolicitudRecepcionDto header sent alongside them.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class EnvioPaqueteRequestDto
    {
        public System.Collections.Generic.List<string> listaFacturas { get; set; }
        public SolicitudRecepcionDto solicitudRecepcion { get; set; }
    }
}
