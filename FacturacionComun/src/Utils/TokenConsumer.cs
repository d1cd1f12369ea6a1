using System.ServiceModel;

namespace FacturacionComun.Utils
{
    /// <summary>
    /// Enlace SOAP comun de los clientes de los servicios de Impuestos; el token viaja en la
    /// cabecera apikey (CustomAuthenticationBehaviour).
    /// </summary>
    public static class TokenConsumer
    {
        public static BasicHttpBinding GenerateBinding()
        {
            return new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };
        }
    }
}
