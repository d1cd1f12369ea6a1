// Proxy del servicio SIAT de documentos de ajuste (notas de crédito/débito), escrito a partir de las llamadas
// de GestorCreditoDebito: sólo las operaciones y los miembros que el código usa. Las operaciones se declaran
// síncronas (el WCF de Mono devuelve una Task nula en contratos basados en Task) y cada ...Async las envuelve
// con Task.Run.
namespace CreditoDebito
{
    using System.ServiceModel;
    using System.Threading.Tasks;
    using System.Xml.Serialization;

    /// <summary>
    /// The wrapper elements use this XML namespace, and each Action is sent as written.
    /// ServicioFacturacionClient takes its binding and address directly, so ConfigurationName is
    /// not used to find an endpoint.
    /// </summary>
    [ServiceContract(Namespace = "https://siat.impuestos.gob.bo/", ConfigurationName = "CreditoDebito.ServicioFacturacion")]
    public interface ServicioFacturacion
    {
        /// <summary>
        /// XmlSerializerFormat puts these messages under XmlSerializer, so the Xml* attributes on
        /// the types below shape the SOAP body, and SupportFaults does the same for fault details.
        /// ReplyAction "*" takes the reply whatever its action.
        /// </summary>
        [OperationContract(Action = "recepcionDocumentoAjuste", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        recepcionDocumentoAjusteResponse recepcionDocumentoAjuste(recepcionDocumentoAjuste request);

        [OperationContract(Action = "anulacionDocumentoAjuste", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        anulacionDocumentoAjusteResponse anulacionDocumentoAjuste(anulacionDocumentoAjuste request);

        [OperationContract(Action = "verificacionEstadoDocumentoAjuste", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        verificacionEstadoDocumentoAjusteResponse verificacionEstadoDocumentoAjuste(verificacionEstadoDocumentoAjuste request);
    }

    /// <summary>
    /// Adjustment documents are sent in a type named solicitudRecepcionFactura, with the header
    /// elements first, then archivo, fechaEnvio and hashArchivo.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudRecepcionFactura : FacturacionGestor.Comun.solicitudCabecera
    {
        /// <summary>
        /// archivo is written as base64 text, and a null array leaves the element out.
        /// </summary>
        [XmlElement(DataType = "base64Binary")] public byte[] archivo { get; set; }
        public string fechaEnvio { get; set; }
        public string hashArchivo { get; set; }
    }

    /// <summary>
    /// codigoMotivo is a value type and always goes out, as 0 if unset; cuf is dropped when null.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudAnulacion : FacturacionGestor.Comun.solicitudCabecera
    {
        public int codigoMotivo { get; set; }
        public string cuf { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudVerificacionEstado : FacturacionGestor.Comun.solicitudCabecera
    {
        public string cuf { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaRecepcion
    {
        public string codigoDescripcion { get; set; }
        public int codigoEstado { get; set; }
        /// <summary>
        /// Set by XmlSerializer only when codigoEstado appeared in the reply; without it an absent
        /// code and a real 0 look the same.
        /// </summary>
        [XmlIgnore] public bool codigoEstadoSpecified { get; set; }
        public string codigoRecepcion { get; set; }
        /// <summary>
        /// Each message is its own mensajesList element, with no surrounding list element.
        /// </summary>
        [XmlElement("mensajesList")] public mensajeRecepcion[] mensajesList { get; set; }
        public bool transaccion { get; set; }
        /// <summary>
        /// False here means the reply had no transaccion element, whatever value transaccion holds.
        /// </summary>
        [XmlIgnore] public bool transaccionSpecified { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class mensajeRecepcion
    {
        public int codigo { get; set; }
        public string descripcion { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaComunicacion
    {
        [XmlElement("mensajesList")] public mensajeRecepcion[] mensajesList { get; set; }
        public bool transaccion { get; set; }
    }

    [MessageContract(WrapperName = "recepcionDocumentoAjuste", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class recepcionDocumentoAjuste
    {
        /// <summary>
        /// The field name is the element name inside the recepcionDocumentoAjuste wrapper, so
        /// renaming it changes the XML sent.
        /// </summary>
        [MessageBodyMember(Order = 0)] public solicitudRecepcionFactura SolicitudServicioRecepcionDocumentoAjuste;
    }

    [MessageContract(WrapperName = "recepcionDocumentoAjusteResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class recepcionDocumentoAjusteResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaRecepcion RespuestaServicioFacturacion;
    }

    [MessageContract(WrapperName = "anulacionDocumentoAjuste", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class anulacionDocumentoAjuste
    {
        [MessageBodyMember(Order = 0)] public solicitudAnulacion SolicitudServicioAnulacionDocumentoAjuste;
    }

    [MessageContract(WrapperName = "anulacionDocumentoAjusteResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class anulacionDocumentoAjusteResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaRecepcion RespuestaServicioFacturacion;
    }

    [MessageContract(WrapperName = "verificacionEstadoDocumentoAjuste", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class verificacionEstadoDocumentoAjuste
    {
        /// <summary>
        /// The request element is named SolicitudServicioVerificacionEstadoDocumentoAjuste, after
        /// this field.
        /// </summary>
        [MessageBodyMember(Order = 0)] public solicitudVerificacionEstado SolicitudServicioVerificacionEstadoDocumentoAjuste;
    }

    [MessageContract(WrapperName = "verificacionEstadoDocumentoAjusteResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class verificacionEstadoDocumentoAjusteResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaRecepcion RespuestaServicioFacturacion;
    }

    [MessageContract(WrapperName = "verificarComunicacion", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class verificarComunicacion
    {
    }

    [MessageContract(WrapperName = "verificarComunicacionResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class verificarComunicacionResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaComunicacion @return;
    }

    /// <summary>
    /// The synchronous operations are implemented explicitly and only forward to Channel; callers
    /// use the Async methods, which wrap a bare solicitud in its message.
    /// </summary>
    public class ServicioFacturacionClient : ClientBase<ServicioFacturacion>, ServicioFacturacion
    {
        /// <summary>
        /// The caller supplies binding and address; no configuration file is consulted.
        /// </summary>
        public ServicioFacturacionClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        recepcionDocumentoAjusteResponse ServicioFacturacion.recepcionDocumentoAjuste(recepcionDocumentoAjuste request) => Channel.recepcionDocumentoAjuste(request);
        anulacionDocumentoAjusteResponse ServicioFacturacion.anulacionDocumentoAjuste(anulacionDocumentoAjuste request) => Channel.anulacionDocumentoAjuste(request);
        verificacionEstadoDocumentoAjusteResponse ServicioFacturacion.verificacionEstadoDocumentoAjuste(verificacionEstadoDocumentoAjuste request) => Channel.verificacionEstadoDocumentoAjuste(request);

        /// <summary>
        /// The call runs on a thread-pool thread, and solicitud is serialized there rather than
        /// copied now, so changing it before the send alters the request. Faults and communication
        /// errors surface when the task is awaited.
        /// </summary>
        public Task<recepcionDocumentoAjusteResponse> recepcionDocumentoAjusteAsync(solicitudRecepcionFactura solicitud)
            => Task.Run(() => Channel.recepcionDocumentoAjuste(new recepcionDocumentoAjuste { SolicitudServicioRecepcionDocumentoAjuste = solicitud }));

        /// <summary>
        /// Like recepcionDocumentoAjusteAsync, this blocks a pool thread for the whole call,
        /// limited only by the binding's timeouts.
        /// </summary>
        public Task<anulacionDocumentoAjusteResponse> anulacionDocumentoAjusteAsync(solicitudAnulacion solicitud)
            => Task.Run(() => Channel.anulacionDocumentoAjuste(new anulacionDocumentoAjuste { SolicitudServicioAnulacionDocumentoAjuste = solicitud }));

        /// <summary>
        /// A new wrapper is built on every call around the same solicitud reference.
        /// </summary>
        public Task<verificacionEstadoDocumentoAjusteResponse> verificacionEstadoDocumentoAjusteAsync(solicitudVerificacionEstado solicitud)
            => Task.Run(() => Channel.verificacionEstadoDocumentoAjuste(new verificacionEstadoDocumentoAjuste { SolicitudServicioVerificacionEstadoDocumentoAjuste = solicitud }));
    }
}
