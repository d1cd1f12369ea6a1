/*
 * Forwards login requests to the Autenticacion SOAP service through tokenAsync and returns its
 * token response unchanged. The client is created once per instance with its parameterless
 * constructor, and the stored configuration is not read here.
 */
using FacturacionGestor.Interfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;

namespace FacturacionGestor.Negocio
{

    public class GestorAutenticacion: IGestorAutenticacion
    {
        private readonly IConfiguration _configuration;
        private readonly Autenticacion.ServicioAutenticacionSoapClient client;
        public GestorAutenticacion(IConfiguration configuration)
        {
            _configuration = configuration;
            client = new Autenticacion.ServicioAutenticacionSoapClient();
        }
        public async Task<Autenticacion.tokenResponse> Autenticar(Autenticacion.DatosUsuarioRequest request)
        {
            return await client.tokenAsync(request);
        }

    }
}
