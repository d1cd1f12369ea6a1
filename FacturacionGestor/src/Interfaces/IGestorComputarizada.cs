using CompraVenta;
using FacturacionGestor.Request;
using System.Threading.Tasks;

namespace FacturacionGestor.Interfaces
{
    /// <summary>
    /// Interfaz para el gestor de la computarizada
    /// </summary>
    public interface IGestorComputarizada
    {
        /// <summary>
        /// Permite la recepción de una factura(XML).
        /// </summary>
        /// <param name="request">Parámetros de la factura.</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<recepcionFacturaResponse> RecepcionFactura(ComputarizadaRecepcionRequest request);

        /// <summary>
        /// Permite la recepción de un documento de ajuste (XML).
        /// </summary>
        /// <param name="request">Parámetros del documento de alcance.</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<CreditoDebito.recepcionDocumentoAjusteResponse> RecepcionFactura(CompDebitoCreditoRecepcionRequest request);

        /// <summary>
        /// Permite la recepción de una factura del sector ICE.
        /// </summary>
        /// <param name="request">Parámetros de la factura ICE.</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<ComputarizadaIce.recepcionFacturaResponse> RecepcionFactura(CompAlcanzadaIceRecepcionRequest request);

        /// <summary>
        /// Permite la verificación del estado de la factura
        /// </summary>
        /// <param name="request">Datos del CUF</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<verificacionEstadoFacturaResponse> VerificacionEstadoFactura(solicitudVerificacionEstado request);

        /// <summary>
        /// Permite la anulación de una factura
        /// </summary>
        /// <param name="request">Parámetros para la anulación</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<anulacionFacturaResponse> AnulacionFactura(solicitudAnulacion request);

        /// <summary>
        /// Permite la recepción por paquetes.
        /// </summary>
        /// <param name="request">Parámetros de la solicitud.</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<recepcionPaqueteFacturaResponse> RecepcionPaqueteFactura(solicitudRecepcionPaquete request);

        /// <summary>
        /// Permite la validación de la recepción
        /// </summary>
        /// <param name="request">Datos de la solicitud.</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<validacionRecepcionPaqueteFacturaResponse> ValidacionRecepcionPaqueteFactura(solicitudValidacionRecepcion request);

        /// <summary>
        /// Permite la validación de la recepción masiva.
        /// </summary>
        /// <param name="request">Datos de la solicitud</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<validacionRecepcionMasivaFacturaResponse> ValidacionRecepcionMasivaFactura(solicitudValidacionRecepcion request);
        
        /// <summary>
        /// Permite la recepción masiva de las facturas
        /// </summary>
        /// <param name="request">Parámetros de la solicitud.</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<recepcionMasivaFacturaResponse> RecepcionMasivaFactura(solicitudRecepcionMasiva request);
    }
}
