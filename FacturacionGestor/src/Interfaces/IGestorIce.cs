using System.Threading.Tasks;
using ComputarizadaIce;
using FacturacionGestor.Request;
using FacturacionComun.Comun;

namespace FacturacionGestor.Interfaces
{
    /// <summary>
    /// Interface para obtener el objeto proxy de tipo 1 para ICE.
    /// </summary>
    public interface IGestorIce
    {
        #region SERVICIOS COMPUTARIZADA
        /// <summary>
        /// Permite la anulación de una factura.
        /// </summary>
        /// <param name="request">Parámetros de la factura</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<anulacionFacturaResponse> AnulacionFactura(solicitudAnulacion request);
        /// <summary>
        /// Permite la recepción de una factura del sector ICE.
        /// </summary>
        /// <param name="request">Parámetros de la factura.</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<Resultado> RecepcionFactura(CompAlcanzadaIceRecepcionRequest request);

        /// <summary>
        /// Permite la recepción masiva de facturas.
        /// </summary>
        /// <param name="request">Parámetros de la factura.</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<recepcionMasivaFacturaResponse> RecepcionMasiva(IceRecepcionMasivaRequest request);
        /// <summary>
        /// Permite la recepción facturas ICE por paquetes.
        /// </summary>
        /// <param name="request">Parámetros de la factura</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<recepcionPaqueteFacturaResponse> RecepcionPaquete(IceRecepcionPaqueteRequest request);
        /// <summary>
        /// Permite la validación de la recepción masiva.
        /// </summary>
        /// <param name="request">Parámetros de la valicion de recepción masiva de facturas ICE.</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<validacionRecepcionMasivaFacturaResponse> ValidacionRecepcionMasiva(solicitudValidacionRecepcion request);
        /// <summary>
        /// Permite la validación de los paquetes de la recepción.
        /// </summary>
        /// <param name="request">Parámetros de la validacion de paquetes.</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<validacionRecepcionPaqueteFacturaResponse> ValidacionRecepcionPaquete(solicitudValidacionRecepcion request);
        /// <summary>
        /// Permite la verificación del estado de la factura.
        /// </summary>
        /// <param name="request">Parámetros de la factura</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<verificacionEstadoFacturaResponse> VerificacionEstado(solicitudVerificacionEstado request);
        /// <summary>
        /// Permite la verificación de las comunicaciones con el servicio SIAT.
        /// </summary>
        /// <param name="request">Parámetros de verificación de comunicación</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<verificarComunicacionResponse> VerificacionComunicacion(verificarComunicacion request);
        #endregion SERVICIOS COMPUTARIZADA

        #region SERVICIOS ELECTRONICA COMPRA VENTA
        /// <summary>
        /// Permite la anulacion de facturas electronicas en linea del sector ICE.
        /// </summary>
        /// <param name="request">Parámetros de la consulta</param>
        /// <returns>Respuesta de la anulación de la factura ICE</returns>
        Task<ElectronicaIce.anulacionFacturaResponse> ElectronicaAnulacionFactura(ElectronicaIce.solicitudAnulacion request);
        /// <summary>
        /// Permite la recepción del sector ICE.
        /// </summary>
        /// <param name="request">Parámetros de la factura</param>
        /// <returns>Respuesta de la recepcion de la factura electronica ICE</returns>
        Task<Resultado> ElectronicaRecepcionFactura(ElecAlcanceIceRecepcionRequest request);
        /// <summary>
        /// Permite la recepcion masiva del sector ICE.
        /// </summary>
        /// <param name="request">Parámetros de la recepción masiva</param>
        /// <returns>Respuesta de la recepcion masiva de facturas electronicas ice.</returns>
        Task<ElectronicaIce.recepcionMasivaFacturaResponse> ElectronicaRecepcionMasiva(ElecIceRecepcionMasivaRequest request);
        /// <summary>
        /// Permite recepcion por paquetes del sector ICE.
        /// </summary>
        /// <param name="request">Parámetros de la ReqepcionPaquete</param>
        /// <returns>Respuesta de la recepcion por paquetes.</returns>
        Task<ElectronicaIce.recepcionPaqueteFacturaResponse> ElectronicaRecepcionPaquete(ElecIceRecepcionPaqueteRequest request);
        /// <summary>
        /// Permite Validar la recepcion de facturas masivas sector ICE.
        /// </summary>
        /// <param name="request">Parametros de la validación masiva.</param>
        /// <returns>Respuesta de la validación</returns>
        Task<ElectronicaIce.validacionRecepcionMasivaFacturaResponse> ElectronicaValidacionRecepcionMasiva(ElectronicaIce.solicitudValidacionRecepcion request);
        /// <summary>
        /// Permite Validar la recepción por paquetes sector ICE.
        /// </summary>
        /// <param name="request">Parametros de la validación por paquetes</param>
        /// <returns>Respuesta de la validacion</returns>
        Task<ElectronicaIce.validacionRecepcionPaqueteFacturaResponse> ElectronicaValidacionRecepcionPaquete(ElectronicaIce.solicitudValidacionRecepcion request);
        /// <summary>
        /// Permite la verificacion del estado de las facturas sector ICE.
        /// </summary>
        /// <param name="request">Parametros de la verificacion de facturas</param>
        /// <returns>Respuesta de la verificación</returns>
        Task<ElectronicaIce.verificacionEstadoFacturaResponse> ElectronicaVerificacionEstado(ElectronicaIce.solicitudVerificacionEstado request);
        /// <summary>
        /// Permite la verificacion de comunicación con los servicios.
        /// </summary>
        /// <param name="request">Parametros de la verificacion</param>
        /// <returns>Respuesta de la verificacion de comunicación</returns>
        Task<ElectronicaIce.verificarComunicacionResponse> ElectronicaVerificacionComunicacion(ElectronicaIce.verificarComunicacion request);

        #endregion SERVICIOS ELECTRONICA COMPRA VENTA
        /// <summary>
        /// Generar CUF para la SFE
        /// </summary>
        Task<string> GenerarCuf(FacturacionPoco.Request.CufRequest pCufRequest);
        /// <summary>
        /// Generador de XML y el CUF
        /// </summary>
        FacturacionPoco.XmlGeneradoResponseDto GenerarXmlSfe(ElecAlcanceIceRecepcionRequest pRequest);

    }
}
