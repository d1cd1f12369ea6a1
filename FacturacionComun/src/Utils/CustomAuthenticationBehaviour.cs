using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace FacturacionComun.Utils
{
    /// <summary>
    /// Attaches CustomMessageInspector to client endpoints, so every call carries the token;
    /// server-side dispatch is left unchanged.
    /// </summary>
    public class CustomAuthenticationBehaviour : IEndpointBehavior
    {
        private readonly string _authToken;


        public CustomAuthenticationBehaviour(string authToken)
        {
            _authToken = authToken;
        }



        public void Validate(ServiceEndpoint endpoint) { }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // MessageInspectors: Mono's WCF throws NotImplementedException on ClientMessageInspectors.
            clientRuntime.MessageInspectors.Add(new CustomMessageInspector(_authToken));
        }
    }
}
