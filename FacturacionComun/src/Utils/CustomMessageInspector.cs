using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace FacturacionComun.Utils
{
    /// <summary>
    /// Adds the token as an "apikey" HTTP header on each outgoing request.
    /// </summary>
    public class CustomMessageInspector : IClientMessageInspector
    {
        private readonly string _authToken;


        public CustomMessageInspector(string authToken)
        {
            _authToken = authToken;
        }



        public object BeforeSendRequest(ref System.ServiceModel.Channels.Message request, IClientChannel channel)
        {
            HttpRequestMessageProperty httpRequestMessage = new HttpRequestMessageProperty();
            httpRequestMessage.Headers.Add("apikey", _authToken);
            // This replaces any HTTP request property already on the message, so headers set
            // earlier are lost.
            request.Properties[HttpRequestMessageProperty.Name] = httpRequestMessage;
            // No correlation state is needed, because AfterReceiveReply does nothing.
            return null;
        }
        public void AfterReceiveReply(ref System.ServiceModel.Channels.Message reply, object correlationState) { }
    }
}
