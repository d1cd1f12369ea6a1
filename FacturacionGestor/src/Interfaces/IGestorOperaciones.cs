using Codigos;
using FacturacionComun.Comun;
using FacturacionPoco.Operaciones;
using Operaciones;
using System.Threading.Tasks;

namespace FacturacionGestor.Interfaces
{
    /// <summary>
    /// Contract for registration codes, points of sale, significant events, system closing, NIT
    /// checks and sending invoices to clients. Every method except EnviarFacturaCliente takes the
    /// authentication token as a separate string argument after the request. Callers must therefore
    /// hold a current token and pass it on each call. VerificarConexion needs only the token and no
    /// request object. EnviarFacturaCliente takes no token. It uses an application request type and
    /// returns the shared Resultado wrapper rather than a raw service response, so its outcome is
    /// read differently from the other methods. CUIS and CUFD each have single and bulk variants.
    /// The bulk ones return their own response types, so code that switches between single and bulk
    /// must handle a different result shape.
    /// </summary>
    public interface IGestorOperaciones
    {
        /// <summary>
        /// Permite solicitar masivamente CUISs.
        /// </summary>
        /// <param name="token">Token de autenticación</param>
        /// <param name="request">Datos de la solicitud.</param>
        /// <returns>Confirmación de los CUISs</returns>
        Task<cuisMasivoResponse> SolicitudCuisMasivo(solicitudCuisMasivoSistemas request, string token);

        /// <summary>
        /// Permite obtener un CUIS.
        /// </summary>
        /// <param name="token">Token de autenticación</param>
        /// <param name="request">Datos de la solicitud.</param>
        /// <returns>Confirmación del CUIS.</returns>
        Task<cuisResponse> SolicitudCuis(solicitudCuis request, string token);

        /// <summary>
        /// Permite obtener varios CUFDs.
        /// </summary>
        /// <param name="request">Datos de la solicitud.</param>
        /// <param name="token">Token de autenticación</param>
        Task<cufdMasivoResponse> SolicitudCufdMasivo(solicitudCufdMasivo request, string token);

        /// <summary>
        /// Permite obtener un CUFD.
        /// </summary>
        /// <param name="request">Datos de la solicitud.</param>
        /// <param name="token">Token de autenticación</param>
        /// <returns>Confirmación del CUFD.</returns>
        Task<cufdResponse> SolicitudCufd(solicitudCufd request, string token);

        /// <summary>
        /// Permite registrar puntos de venta.
        /// </summary>
        /// <param name="request">Datos de la solicitud.</param>
        /// <param name="token">Token de autenticación</param>
        /// <returns>Confirmación del registro.</returns>
        Task<registroPuntoVentaResponse> RegistroPuntosVenta(solicitudRegistroPuntoVenta request, string token);

        /// <summary>
        /// Permite cerrar las operaciones de un sistema.
        /// </summary>
        /// <param name="token">Token de autenticación</param>
        /// <returns>Confirmación del cierre de las operaciones.</returns>
        Task<cierreOperacionesSistemaResponse> CierreOperacionesSistema(solicitudOperaciones request, string token);

        /// <summary>
        /// Permite consultar puntos de venta.
        /// </summary>
        /// <param name="request">Datos de la solicitud</param>
        /// <param name="token">Token de autenticación</param>
        /// <returns>Respuesta del punto de venta.</returns>
        Task<consultaPuntoVentaResponse> ConsultaPuntoVenta(solicitudConsultaPuntoVenta request, string token);

        /// <summary>
        /// Permite consutlar los eventos registrados.
        /// </summary>
        /// <param name="request">Datos de la solicitud.</param>
        /// <param name="token">Token de autenticación</param>
        /// <returns>Respuesta de la consulta del evento.</returns>
        Task<consultaEventoSignificativoResponse> ConsultaEventoSignificativo(solicitudConsultaEvento request, string token);

        /// <summary>
        /// Permite reigstrar eventos significativos.
        /// </summary>
        /// <param name="request">Datos del registro del evento</param>
        /// <param name="token">Token de autenticación</param>
        /// <returns>Respuesta del registro</returns>
        Task<registroEventoSignificativoResponse> RegistroEventoSignificativo(solicitudEventoSignificativo request, string token);


        /// <summary>
        /// Permite cerrar puntos de venta.
        /// </summary>
        /// <param name="request">Datos de la solicitud.</param>
        /// <param name="token">Token de autenticación</param>
        /// <returns>Respuesta del cierre</returns>
        Task<cierrePuntoVentaResponse> CierrePuntosVenta(solicitudCierrePuntoVenta request, string token);

        /// <param name="token">Token de autenticación</param>
        Task<Operaciones.verificarComunicacionResponse> VerificarConexion(string token);

        /// <summary>
        /// Permite la verificación de que el número de NIT este vigente y activo.
        /// </summary>
        /// <param name="request">Datos de la solicitud.</param>
        /// <param name="token">Token de autenticación</param>
        /// <returns>Respuesta de la verificación del nit</returns>
        Task<verificarNitResponse> VerificarNit(solicitudVerificarNit request, string token);

        /// <summary>
        /// Permite el envio de Factura por el cliente
        /// </summary>
        /// <param name="request">Parámetros para el envio de la factura del cliente</param>
        /// <returns>Respuesta de la invocación del servicio.</returns>
        Task<Resultado> EnviarFacturaCliente(EnviarFacturaRequest request);
    }
}
