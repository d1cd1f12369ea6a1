using System.Threading.Tasks;
using CompraVenta;
using FacturacionComun.Comun;
using FacturacionGestor.Request;

namespace FacturacionGestor.Interfaces
{
    /// <summary>
    /// Interfaz para la comunicación con el servicio de Computarizada
    /// </summary>
    public interface IGestorCompraVenta
    {
        /// <summary>
        /// Permite la recepción de una factura(XML).
        /// </summary>
        /// <param name="request">Parámetros de la factura.</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<Resultado> RecepcionFactura(ComputarizadaRecepcionRequest request);
        /// <summary>
        /// Permite la anulación de una factura
        /// </summary>
        /// <param name="request">Parámetros para la anulación</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<anulacionFacturaResponse> AnulacionFactura(solicitudAnulacion request);
        /// <summary>
        /// Permite la verificación del estado de la factura
        /// </summary>
        /// <param name="request">Datos del CUF</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<verificacionEstadoFacturaResponse> VerificacionEstado(solicitudVerificacionEstado request);
        /// <summary>
        /// Permite la recepción de una factura que soporta la ley 1090 con emisión de tarjeta de embarque digital.
        /// </summary>
        /// <param name="request">Datos de la factura a ser recepcionada.</param>
        Task<recepcionPaqueteFacturaResponse> RecepcionPaquete(CompraVentaRecepcionPaqueteRequest request);
        /// <summary>
        /// Permite obtener la verificación de una o varias facturas de acuerdo a la recepción por paquetes de acuerdo a la ley 1090 con emisión de tarjeta de embarque digital.
        /// </summary>
        /// <param name="request">Parámetros del paquete a consultar.</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<validacionRecepcionPaqueteFacturaResponse> ValidacionRecepcionPaquete(solicitudValidacionRecepcion request);
        /// <summary>
        /// Permite la recepción de una factura de acuerdo a los servicios Masivos 
        /// </summary>
        /// <param name="request">Parámetros de la factura.</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<recepcionMasivaFacturaResponse> RecepcionMasiva(CompraVentaRecepcionMasivaRequest request);
        /// <summary>
        /// Permite obtener la verificación de una o varias facturas de acuerdo a la recepción masiva
        /// </summary>
        /// <param name="request">Parámetros del paquete a consultar.</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<validacionRecepcionMasivaFacturaResponse> ValidacionRecepcionMasiva(solicitudValidacionRecepcion request);
        /// <summary>
        /// Permite la verificación de las comunicaciones con el servicio SIAT.
        /// </summary>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<verificarComunicacionResponse> VerificacionComunicacion();
        /// <summary>
        /// Generar CUF para la SFE
        /// </summary>
        Task<string> GenerarCuf(FacturacionPoco.Request.CufRequest pCufRequest);
        /// <summary>
        /// Generador de XML y el CUF
        /// </summary>
        FacturacionPoco.XmlGeneradoResponseDto GenerarXmlSfe(FacturacionPoco.CompraVentaRequestDto pRequest);
    }
}
