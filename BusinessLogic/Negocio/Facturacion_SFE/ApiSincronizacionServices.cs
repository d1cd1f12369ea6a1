using System.ServiceModel;
using System.Threading.Tasks;
using BusinessLogic.Interfaces.Facturacion_SFE;
using BusinessLogic.Negocio.Facturacion_SFE.WebApi;
using DataAccessLayer.Pocos.Facturacion_SFE;
using FacturacionComun.Utils;
using Newtonsoft.Json;
using Sincronizacion;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    /// <summary>
    /// Sincronización con SIAT en el mismo proceso, por el cliente de sincronización de
    /// FacturacionGestor y la dirección Services:Sincronizacion del appsettings.json del programa.
    /// </summary>
    public class ApiSincronizacionServices : IApiSincronizacionServices
    {
        public string Token { get; set; }

        /// <summary>
        /// pWebApiNueva elegía entre dos versiones de la API web; en el proceso hay un solo camino.
        /// </summary>
        public HoraFechaDto ObtenerFechaHoraSin(ListaRequestDto pListaRequestDto, bool pWebApiNueva)
        {
            var cliente = new ServicioFacturacionSincronizacionClient(TokenConsumer.GenerateBinding(),
                new EndpointAddress(ConfiguracionFacturacion.Configuracion.GetSection("Services:Sincronizacion").Value));
            if (!string.IsNullOrEmpty(Token))
                cliente.Endpoint.EndpointBehaviors.Add(new CustomAuthenticationBehaviour("TokenApi " + Token));
            var solicitud = JsonConvert.DeserializeObject<solicitudSincronizacion>(JsonConvert.SerializeObject(pListaRequestDto));
            solicitud.codigoPuntoVentaSpecified = true;
            var respuesta = Task.Run(() => cliente.sincronizarFechaHoraAsync(solicitud)).GetAwaiter().GetResult();
            return JsonConvert.DeserializeObject<HoraFechaDto>(JsonConvert.SerializeObject(respuesta.RespuestaFechaHora));
        }
    }
}
