/*
 * Forwards billing requests to two SOAP services and sends invoices by mail. The codes service
 * handles cufd and cuis requests, their bulk forms and NIT checks. The operations service handles
 * points of sale, significant events, system closure and connection checks. The constructor builds
 * one client per service on a shared binding, with endpoints chosen by the test flag. Each public
 * call builds a fresh client carrying the caller's token, awaits the one matching service
 * operation and returns its response unchanged. Only the mail path ignores the token and uses an
 * SMTP helper built from the same configuration.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Operaciones;
using Codigos;
using FacturacionComun.Utils;
using Microsoft.Extensions.Configuration;
using FacturacionGestor.Interfaces;
using FacturacionPoco;
using FacturacionComun.Comun;

namespace FacturacionGestor.Negocio
{
    public class GestorOperaciones : IGestorOperaciones
    {
        /// <summary>
        /// Read only by the constructor, to build the SMTP helper.
        /// </summary>
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Never called directly: ClienteCodigos copies its binding and address for every codes
        /// request.
        /// </summary>
        private readonly ServicioFacturacionCodigosClient client;
        /// <summary>
        /// Likewise only a template: ClienteOperaciones reuses its binding and address for each
        /// operations call.
        /// </summary>
        private readonly ServicioFacturacionOperacionesClient clientOperaciones;
        private readonly SmtpUtils smtpUtils;

        public GestorOperaciones(IConfiguration configuration, Boolean pPrueba = false)
        {
            _configuration = configuration;

            var binding = TokenConsumer.GenerateBinding();

            // When pPrueba is true, addresses are read from the PruebaServices section instead of
            // Services, for example PruebaServices:Codigos rather than Services:Codigos. Both
            // clients get the same binding object from TokenConsumer.
            if (!pPrueba)
            {
                client = new ServicioFacturacionCodigosClient(binding, new EndpointAddress(configuration.GetSection("Services:Codigos").Value));
                clientOperaciones = new ServicioFacturacionOperacionesClient(binding, new EndpointAddress(configuration.GetSection("Services:Operaciones").Value));
            }
            else
            {
                client = new ServicioFacturacionCodigosClient(binding, new EndpointAddress(configuration.GetSection("PruebaServices:Codigos").Value));
                clientOperaciones = new ServicioFacturacionOperacionesClient(binding, new EndpointAddress(configuration.GetSection("PruebaServices:Operaciones").Value));
            }

            smtpUtils = new SmtpUtils(_configuration);
        }

        // The token is sent with the scheme prefix "TokenApi " and a single space before it, so a
        // token "abc" is sent as "TokenApi abc". Each call builds its own client on the instance's
        // endpoint, because a client keeps the behaviours it opened with and takes one of each
        // type: so this call's token is the one sent.
        private ServicioFacturacionOperacionesClient ClienteOperaciones(string token)
        {
            var cliente = new ServicioFacturacionOperacionesClient(clientOperaciones.Endpoint.Binding, clientOperaciones.Endpoint.Address);
            cliente.Endpoint.EndpointBehaviors.Add(new CustomAuthenticationBehaviour("TokenApi " + token));
            return cliente;
        }

        /// <summary>
        /// Same per-call pattern as ClienteOperaciones, but on the codes endpoint. The cufd, cuis
        /// and NIT methods use it.
        /// </summary>
        private ServicioFacturacionCodigosClient ClienteCodigos(string token)
        {
            var cliente = new ServicioFacturacionCodigosClient(client.Endpoint.Binding, client.Endpoint.Address);
            cliente.Endpoint.EndpointBehaviors.Add(new CustomAuthenticationBehaviour("TokenApi " + token));
            return cliente;
        }

        /// <summary>
        /// None of the service calls below alter the request or catch exceptions, so any error
        /// raised by the client reaches the caller through the awaited task.
        /// </summary>
        public async Task<cierreOperacionesSistemaResponse> CierreOperacionesSistema(solicitudOperaciones request, string token)
        {
            return await ClienteOperaciones(token).cierreOperacionesSistemaAsync(request);
        }

        public async Task<cierrePuntoVentaResponse> CierrePuntosVenta(solicitudCierrePuntoVenta request, string token)
        {
            return await ClienteOperaciones(token).cierrePuntoVentaAsync(request);
        }

        public async Task<consultaEventoSignificativoResponse> ConsultaEventoSignificativo(solicitudConsultaEvento request, string token)
        {
            return await ClienteOperaciones(token).consultaEventoSignificativoAsync(request);
        }

        public async Task<consultaPuntoVentaResponse> ConsultaPuntoVenta(solicitudConsultaPuntoVenta request, string token)
        {
            return await ClienteOperaciones(token).consultaPuntoVentaAsync(request);
        }

        public async Task<Resultado> EnviarFacturaCliente(FacturacionPoco.Operaciones.EnviarFacturaRequest request)
        {
            // MandarMensaje runs synchronously on the calling thread before Task.FromResult wraps
            // its Resultado, so the task is already complete when returned and no token is
            // involved.
            return await Task.FromResult(smtpUtils.MandarMensaje(request));
        }

        public async Task<registroEventoSignificativoResponse> RegistroEventoSignificativo(solicitudEventoSignificativo request, string token)
        {
            return await ClienteOperaciones(token).registroEventoSignificativoAsync(request);
        }

        public async Task<registroPuntoVentaResponse> RegistroPuntosVenta(solicitudRegistroPuntoVenta request, string token)
        {
            return await ClienteOperaciones(token).registroPuntoVentaAsync(request);
        }

        public async Task<cufdResponse> SolicitudCufd(solicitudCufd request, string token)
        {
            return await ClienteCodigos(token).cufdAsync(request);
        }

        /// <summary>
        /// Bulk form of SolicitudCufd, with the same codes endpoint and token handling.
        /// </summary>
        public async Task<cufdMasivoResponse> SolicitudCufdMasivo(solicitudCufdMasivo request, string token)
        {
            return await ClienteCodigos(token).cufdMasivoAsync(request);
        }

        public async Task<cuisResponse> SolicitudCuis(solicitudCuis request, string token)
        {
            return await ClienteCodigos(token).cuisAsync(request);
        }

        public async Task<cuisMasivoResponse> SolicitudCuisMasivo(solicitudCuisMasivoSistemas request, string token)
        {
            // The request type here is solicitudCuisMasivoSistemas, unlike the other methods,
            // whose request types follow their method names.
            return await ClienteCodigos(token).cuisMasivoAsync(request);
        }

        public async Task<verificarComunicacionResponse> VerificarConexion(string token)
        {
            // Sends no request body: only the token in the authentication behaviour reaches the
            // operations service.
            return await ClienteOperaciones(token).verificarComunicacionAsync();
        }

        public async Task<verificarNitResponse> VerificarNit(solicitudVerificarNit request, string token)
        {
            // NIT verification goes to the codes service, not the operations one.
            return await ClienteCodigos(token).verificarNitAsync(request);
        }
    }
}
