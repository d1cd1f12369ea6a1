// Proxy del servicio SIAT de autenticación (token), escrito a partir de las llamadas de los gestores: sólo las operaciones
// y los miembros que el código usa. Las operaciones se declaran síncronas (el WCF de Mono devuelve una Task
// nula en contratos basados en Task) y cada ...Async las envuelve con Task.Run.
namespace Autenticacion
{
    using System.ServiceModel;
    using System.Threading.Tasks;
    using System.Xml.Serialization;
    using Microsoft.Extensions.Configuration;

    [ServiceContract(Namespace = "https://siat.impuestos.gob.bo/", ConfigurationName = "Autenticacion.ServicioAutenticacionSoap")]
    public interface ServicioAutenticacionSoap
    {
        [OperationContract(Action = "token", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        tokenResponse token(token request);
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class DatosUsuarioRequest
    {
        public string usuario { get; set; }
        public string clave { get; set; }
        public long nit { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaToken
    {
        public string token { get; set; }
        public System.DateTime fechaExpiracion { get; set; }
        [XmlElement("mensajesList")] public mensajeServicio[] mensajesList { get; set; }
        public bool transaccion { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class mensajeServicio
    {
        public int codigo { get; set; }
        public string descripcion { get; set; }
    }

    [MessageContract(WrapperName = "token", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class token
    {
        [MessageBodyMember(Order = 0)] public DatosUsuarioRequest DatosUsuario;
    }

    [MessageContract(WrapperName = "tokenResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class tokenResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaToken tokenResult;
    }

    public class ServicioAutenticacionSoapClient : ClientBase<ServicioAutenticacionSoap>, ServicioAutenticacionSoap
    {
        /// <summary>
        /// Sin argumentos: la dirección se lee de Services:Autenticacion en el appsettings.json que acompaña al programa.
        /// </summary>
        public ServicioAutenticacionSoapClient() : base(new BasicHttpBinding(), DireccionConfigurada()) { }

        private static EndpointAddress DireccionConfigurada()
        {
            var configuracion = new Microsoft.Extensions.Configuration.ConfigurationBuilder()
                .SetBasePath(System.AppDomain.CurrentDomain.BaseDirectory)
                .AddJsonFile("appsettings.json", true)
                .Build();
            return new EndpointAddress(configuracion.GetSection("Services:Autenticacion").Value);
        }

        public ServicioAutenticacionSoapClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        tokenResponse ServicioAutenticacionSoap.token(token request) => Channel.token(request);

        public Task<tokenResponse> tokenAsync(DatosUsuarioRequest solicitud)
            => Task.Run(() => Channel.token(new token { DatosUsuario = solicitud }));
    }
}
