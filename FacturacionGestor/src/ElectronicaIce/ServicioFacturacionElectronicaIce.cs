// Proxy del servicio SIAT de facturación (electrónica, ICE), escrito a partir de las llamadas de los gestores:
// sólo las operaciones y los miembros que el código usa. Las operaciones se declaran síncronas (el WCF de
// Mono devuelve una Task nula en contratos basados en Task) y cada ...Async las envuelve con Task.Run.
namespace ElectronicaIce
{
    using System.ServiceModel;
    using System.Threading.Tasks;
    using System.Xml.Serialization;

    /// <summary>
    /// The contract's namespace is used for all wrapper elements and each Action is sent literally.
    /// Since the client is always built from an explicit binding and address, ConfigurationName is
    /// not used to look up an endpoint.
    /// </summary>
    [ServiceContract(Namespace = "https://siat.impuestos.gob.bo/", ConfigurationName = "ElectronicaIce.ServicioFacturacion")]
    public interface ServicioFacturacion
    {
        /// <summary>
        /// With XmlSerializerFormat the body is written by XmlSerializer, so the XmlType,
        /// XmlElement and XmlIgnore attributes below decide its form; SupportFaults extends that to
        /// fault details, and ReplyAction "*" accepts any reply action. Each operation carries the
        /// same pair, and one that lacked it would be serialized differently.
        /// </summary>
        [OperationContract(Action = "recepcionFactura", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        recepcionFacturaResponse recepcionFactura(recepcionFactura request);

        [OperationContract(Action = "anulacionFactura", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        anulacionFacturaResponse anulacionFactura(anulacionFactura request);

        /// <summary>
        /// The bulk and package operations take the derived requests but share respuestaRecepcion
        /// as their reply.
        /// </summary>
        [OperationContract(Action = "recepcionMasivaFactura", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        recepcionMasivaFacturaResponse recepcionMasivaFactura(recepcionMasivaFactura request);

        [OperationContract(Action = "recepcionPaqueteFactura", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        recepcionPaqueteFacturaResponse recepcionPaqueteFactura(recepcionPaqueteFactura request);

        /// <summary>
        /// The two validation operations take the same solicitudValidacionRecepcion and differ only
        /// in wrapper and action.
        /// </summary>
        [OperationContract(Action = "validacionRecepcionMasivaFactura", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        validacionRecepcionMasivaFacturaResponse validacionRecepcionMasivaFactura(validacionRecepcionMasivaFactura request);

        [OperationContract(Action = "validacionRecepcionPaqueteFactura", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        validacionRecepcionPaqueteFacturaResponse validacionRecepcionPaqueteFactura(validacionRecepcionPaqueteFactura request);

        [OperationContract(Action = "verificacionEstadoFactura", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        verificacionEstadoFacturaResponse verificacionEstadoFactura(verificacionEstadoFactura request);

        /// <summary>
        /// Returns respuestaComunicacion, the one reply type here other than respuestaRecepcion.
        /// </summary>
        [OperationContract(Action = "verificarComunicacion", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        verificarComunicacionResponse verificarComunicacion(verificarComunicacion request);
    }

    /// <summary>
    /// These types keep the same XML names as those of the other SIAT proxies; being in their own
    /// CLR namespace, they do not clash with them. Header elements from solicitudCabecera come
    /// first.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudRecepcionFactura : FacturacionGestor.Comun.solicitudCabecera
    {
        /// <summary>
        /// Sent as base64 text; if archivo is null the element is not written.
        /// </summary>
        [XmlElement(DataType = "base64Binary")] public byte[] archivo { get; set; }
        /// <summary>
        /// fechaEnvio and hashArchivo are passed through untouched; the proxy neither formats the
        /// date nor computes the hash.
        /// </summary>
        public string fechaEnvio { get; set; }
        public string hashArchivo { get; set; }
    }

    /// <summary>
    /// Adds cantidadFacturas after the inherited reception members.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudRecepcionMasiva : solicitudRecepcionFactura
    {
        /// <summary>
        /// No ...Specified partner, so the count is always written, as 0 when never set.
        /// </summary>
        public int cantidadFacturas { get; set; }
    }

    /// <summary>
    /// Only cafc can be missing from the XML, when it is null; cantidadFacturas and codigoEvento,
    /// as value types, are always written.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudRecepcionPaquete : solicitudRecepcionFactura
    {
        public string cafc { get; set; }
        public int cantidadFacturas { get; set; }
        public long codigoEvento { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudAnulacion : FacturacionGestor.Comun.solicitudCabecera
    {
        /// <summary>
        /// codigoMotivo goes out even when unset (as 0); a null cuf leaves its element out.
        /// </summary>
        public int codigoMotivo { get; set; }
        public string cuf { get; set; }
    }

    /// <summary>
    /// codigoRecepcion is a string with the same name as the one respuestaRecepcion returns.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudValidacionRecepcion : FacturacionGestor.Comun.solicitudCabecera
    {
        public string codigoRecepcion { get; set; }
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
        /// True only if the reply carried codigoEstado. Check it before trusting codigoEstado,
        /// since a missing element also leaves the value at 0.
        /// </summary>
        [XmlIgnore] public bool codigoEstadoSpecified { get; set; }
        public string codigoRecepcion { get; set; }
        /// <summary>
        /// Items map to repeated sibling mensajesList elements, not to a list element that holds
        /// them.
        /// </summary>
        [XmlElement("mensajesList")] public mensajeRecepcion[] mensajesList { get; set; }
        public bool transaccion { get; set; }
        /// <summary>
        /// Distinguishes an absent transaccion element from a reply that said false.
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
        /// <summary>
        /// Without a Specified flag, a missing transaccion and an explicit false cannot be told
        /// apart.
        /// </summary>
        public bool transaccion { get; set; }
    }

    /// <summary>
    /// IsWrapped nests the request inside a recepcionFactura element in the SIAT namespace.
    /// </summary>
    [MessageContract(WrapperName = "recepcionFactura", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class recepcionFactura
    {
        /// <summary>
        /// The field name is the element name, so renaming it changes what the service receives.
        /// </summary>
        [MessageBodyMember(Order = 0)] public solicitudRecepcionFactura SolicitudServicioRecepcionFactura;
    }

    [MessageContract(WrapperName = "recepcionFacturaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class recepcionFacturaResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaRecepcion RespuestaServicioFacturacion;
    }

    [MessageContract(WrapperName = "anulacionFactura", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class anulacionFactura
    {
        [MessageBodyMember(Order = 0)] public solicitudAnulacion SolicitudServicioAnulacionFactura;
    }

    [MessageContract(WrapperName = "anulacionFacturaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class anulacionFacturaResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaRecepcion RespuestaServicioFacturacion;
    }

    [MessageContract(WrapperName = "recepcionMasivaFactura", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class recepcionMasivaFactura
    {
        [MessageBodyMember(Order = 0)] public solicitudRecepcionMasiva SolicitudServicioRecepcionMasiva;
    }

    [MessageContract(WrapperName = "recepcionMasivaFacturaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class recepcionMasivaFacturaResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaRecepcion RespuestaServicioFacturacion;
    }

    [MessageContract(WrapperName = "recepcionPaqueteFactura", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class recepcionPaqueteFactura
    {
        [MessageBodyMember(Order = 0)] public solicitudRecepcionPaquete SolicitudServicioRecepcionPaquete;
    }

    [MessageContract(WrapperName = "recepcionPaqueteFacturaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class recepcionPaqueteFacturaResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaRecepcion RespuestaServicioFacturacion;
    }

    [MessageContract(WrapperName = "validacionRecepcionMasivaFactura", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class validacionRecepcionMasivaFactura
    {
        [MessageBodyMember(Order = 0)] public solicitudValidacionRecepcion SolicitudServicioValidacionRecepcionMasiva;
    }

    [MessageContract(WrapperName = "validacionRecepcionMasivaFacturaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class validacionRecepcionMasivaFacturaResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaRecepcion RespuestaServicioFacturacion;
    }

    [MessageContract(WrapperName = "validacionRecepcionPaqueteFactura", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class validacionRecepcionPaqueteFactura
    {
        [MessageBodyMember(Order = 0)] public solicitudValidacionRecepcion SolicitudServicioValidacionRecepcionPaquete;
    }

    [MessageContract(WrapperName = "validacionRecepcionPaqueteFacturaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class validacionRecepcionPaqueteFacturaResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaRecepcion RespuestaServicioFacturacion;
    }

    [MessageContract(WrapperName = "verificacionEstadoFactura", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class verificacionEstadoFactura
    {
        [MessageBodyMember(Order = 0)] public solicitudVerificacionEstado SolicitudServicioVerificacionEstadoFactura;
    }

    [MessageContract(WrapperName = "verificacionEstadoFacturaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class verificacionEstadoFacturaResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaRecepcion RespuestaServicioFacturacion;
    }

    /// <summary>
    /// No members: the request body is just the empty wrapper.
    /// </summary>
    [MessageContract(WrapperName = "verificarComunicacion", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class verificarComunicacion
    {
    }

    [MessageContract(WrapperName = "verificarComunicacionResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class verificarComunicacionResponse
    {
        /// <summary>
        /// The @ lets the keyword be a field name; the reply element read is named return.
        /// </summary>
        [MessageBodyMember(Order = 0)] public respuestaComunicacion @return;
    }

    /// <summary>
    /// The sync members are explicit, so they need a ServicioFacturacion-typed reference; the
    /// public Async methods wrap a bare solicitud into its message type and call Channel.
    /// </summary>
    public class ServicioFacturacionClient : ClientBase<ServicioFacturacion>, ServicioFacturacion
    {
        /// <summary>
        /// Uses only the binding and address passed in; no endpoint configuration is read.
        /// </summary>
        public ServicioFacturacionClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        /// <summary>
        /// These forward the already wrapped request to Channel as is.
        /// </summary>
        recepcionFacturaResponse ServicioFacturacion.recepcionFactura(recepcionFactura request) => Channel.recepcionFactura(request);
        anulacionFacturaResponse ServicioFacturacion.anulacionFactura(anulacionFactura request) => Channel.anulacionFactura(request);
        recepcionMasivaFacturaResponse ServicioFacturacion.recepcionMasivaFactura(recepcionMasivaFactura request) => Channel.recepcionMasivaFactura(request);
        recepcionPaqueteFacturaResponse ServicioFacturacion.recepcionPaqueteFactura(recepcionPaqueteFactura request) => Channel.recepcionPaqueteFactura(request);
        validacionRecepcionMasivaFacturaResponse ServicioFacturacion.validacionRecepcionMasivaFactura(validacionRecepcionMasivaFactura request) => Channel.validacionRecepcionMasivaFactura(request);
        validacionRecepcionPaqueteFacturaResponse ServicioFacturacion.validacionRecepcionPaqueteFactura(validacionRecepcionPaqueteFactura request) => Channel.validacionRecepcionPaqueteFactura(request);
        verificacionEstadoFacturaResponse ServicioFacturacion.verificacionEstadoFactura(verificacionEstadoFactura request) => Channel.verificacionEstadoFactura(request);
        verificarComunicacionResponse ServicioFacturacion.verificarComunicacion(verificarComunicacion request) => Channel.verificarComunicacion(request);

        /// <summary>
        /// Task.Run moves the blocking call to a pool thread. solicitud is serialized there, not
        /// copied here, so changing it after this returns may change what is sent. Faults and
        /// transport errors are kept in the task and rethrown on await.
        /// </summary>
        public Task<recepcionFacturaResponse> recepcionFacturaAsync(solicitudRecepcionFactura solicitud)
            => Task.Run(() => Channel.recepcionFactura(new recepcionFactura { SolicitudServicioRecepcionFactura = solicitud }));

        public Task<anulacionFacturaResponse> anulacionFacturaAsync(solicitudAnulacion solicitud)
            => Task.Run(() => Channel.anulacionFactura(new anulacionFactura { SolicitudServicioAnulacionFactura = solicitud }));

        /// <summary>
        /// The pool thread is held for the whole round trip, limited only by the binding's
        /// timeouts.
        /// </summary>
        public Task<recepcionMasivaFacturaResponse> recepcionMasivaFacturaAsync(solicitudRecepcionMasiva solicitud)
            => Task.Run(() => Channel.recepcionMasivaFactura(new recepcionMasivaFactura { SolicitudServicioRecepcionMasiva = solicitud }));

        public Task<recepcionPaqueteFacturaResponse> recepcionPaqueteFacturaAsync(solicitudRecepcionPaquete solicitud)
            => Task.Run(() => Channel.recepcionPaqueteFactura(new recepcionPaqueteFactura { SolicitudServicioRecepcionPaquete = solicitud }));

        /// <summary>
        /// Same request type as validacionRecepcionPaqueteFacturaAsync; the wrapper alone selects
        /// the operation.
        /// </summary>
        public Task<validacionRecepcionMasivaFacturaResponse> validacionRecepcionMasivaFacturaAsync(solicitudValidacionRecepcion solicitud)
            => Task.Run(() => Channel.validacionRecepcionMasivaFactura(new validacionRecepcionMasivaFactura { SolicitudServicioValidacionRecepcionMasiva = solicitud }));

        public Task<validacionRecepcionPaqueteFacturaResponse> validacionRecepcionPaqueteFacturaAsync(solicitudValidacionRecepcion solicitud)
            => Task.Run(() => Channel.validacionRecepcionPaqueteFactura(new validacionRecepcionPaqueteFactura { SolicitudServicioValidacionRecepcionPaquete = solicitud }));

        public Task<verificacionEstadoFacturaResponse> verificacionEstadoFacturaAsync(solicitudVerificacionEstado solicitud)
            => Task.Run(() => Channel.verificacionEstadoFactura(new verificacionEstadoFactura { SolicitudServicioVerificacionEstadoFactura = solicitud }));

        /// <summary>
        /// Sends a new empty wrapper on each call.
        /// </summary>
        public Task<verificarComunicacionResponse> verificarComunicacionAsync()
            => Task.Run(() => Channel.verificarComunicacion(new verificarComunicacion()));
    }
}
