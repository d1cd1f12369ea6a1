// Proxy del servicio SIAT de operaciones (puntos de venta, eventos significativos, cierres), escrito a partir de las llamadas de los gestores: sólo las operaciones
// y los miembros que el código usa. Las operaciones se declaran síncronas (el WCF de Mono devuelve una Task
// nula en contratos basados en Task) y cada ...Async las envuelve con Task.Run.
namespace Operaciones
{
    using System.ServiceModel;
    using System.Threading.Tasks;
    using System.Xml.Serialization;

    /// <summary>
    /// Namespace sets the XML namespace of the SOAP body elements for every operation below.
    /// ConfigurationName is the contract name an endpoint in configuration would refer to, although
    /// the client below takes its binding and address in code.
    /// </summary>
    [ServiceContract(Namespace = "https://siat.impuestos.gob.bo/", ConfigurationName = "Operaciones.ServicioFacturacionOperaciones")]
    public interface ServicioFacturacionOperaciones
    {
        /// <summary>
        /// Action is sent literally as the SOAP action, and ReplyAction "*" accepts a reply with
        /// any action. XmlSerializerFormat makes XmlSerializer, not DataContractSerializer, write
        /// and read these messages, so the XmlType, XmlElement and XmlIgnore attributes on the
        /// types below take effect. SupportFaults extends this to fault details.
        /// </summary>
        [OperationContract(Action = "registroPuntoVenta", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        registroPuntoVentaResponse registroPuntoVenta(registroPuntoVenta request);

        /// <summary>
        /// The request carries only the branch, system and credentials, with no point-of-sale code.
        /// The reply carries a list of puntosVentasDto.
        /// </summary>
        [OperationContract(Action = "consultaPuntoVenta", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        consultaPuntoVentaResponse consultaPuntoVenta(consultaPuntoVenta request);

        [OperationContract(Action = "cierrePuntoVenta", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        cierrePuntoVentaResponse cierrePuntoVenta(cierrePuntoVenta request);

        /// <summary>
        /// Registering and consulting events both reply with respuestaListaEventos, so code reading
        /// either reply handles one shape: a top-level reception code plus listaCodigos.
        /// </summary>
        [OperationContract(Action = "registroEventoSignificativo", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        registroEventoSignificativoResponse registroEventoSignificativo(registroEventoSignificativo request);

        [OperationContract(Action = "consultaEventoSignificativo", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        consultaEventoSignificativoResponse consultaEventoSignificativo(consultaEventoSignificativo request);

        /// <summary>
        /// Uses solicitudOperaciones, one of the three requests here whose codigoPuntoVenta is sent
        /// only when codigoPuntoVentaSpecified is true.
        /// </summary>
        [OperationContract(Action = "cierreOperacionesSistema", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        cierreOperacionesSistemaResponse cierreOperacionesSistema(cierreOperacionesSistema request);

        /// <summary>
        /// Takes an empty wrapper, so the request body is just the verificarComunicacion element.
        /// The answer comes back under the element named return.
        /// </summary>
        [OperationContract(Action = "verificarComunicacion", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        verificarComunicacionResponse verificarComunicacion(verificarComunicacion request);
    }

    /// <summary>
    /// Carries no codigoPuntoVenta; the code comes back in
    /// respuestaRegistroPuntoVenta.codigoPuntoVenta.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudRegistroPuntoVenta
    {
        public int codigoAmbiente { get; set; }
        public int codigoModalidad { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        /// <summary>
        /// Sent as an integer here, while the consultation reply reports tipoPuntoVenta as a
        /// string, so the two cannot be compared without a mapping.
        /// </summary>
        public int codigoTipoPuntoVenta { get; set; }
        public string cuis { get; set; }
        public string descripcion { get; set; }
        /// <summary>
        /// int and long properties without a Specified companion are value types, so XmlSerializer
        /// always writes them. An unset nit goes out as 0 rather than being left out.
        /// </summary>
        public long nit { get; set; }
        public string nombrePuntoVenta { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudOperaciones
    {
        public int codigoAmbiente { get; set; }
        public int codigoModalidad { get; set; }
        public int codigoPuntoVenta { get; set; }
        /// <summary>
        /// This follows XmlSerializer's Specified convention: codigoPuntoVenta is written only when
        /// this flag is true, and XmlIgnore keeps the flag itself out of the XML. A caller who sets
        /// codigoPuntoVenta but leaves this flag false sends no point-of-sale code at all, even for
        /// a nonzero value.
        /// </summary>
        [XmlIgnore] public bool codigoPuntoVentaSpecified { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public string cuis { get; set; }
        public long nit { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudConsultaEvento
    {
        public int codigoAmbiente { get; set; }
        public int codigoPuntoVenta { get; set; }
        [XmlIgnore] public bool codigoPuntoVentaSpecified { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public string cufd { get; set; }
        public string cuis { get; set; }
        /// <summary>
        /// XmlSerializer writes this as an xs:dateTime, and the DateTime Kind decides the suffix: a
        /// local offset for Local, Z for Utc, and none for Unspecified.
        /// </summary>
        public System.DateTime fechaEvento { get; set; }
        public long nit { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudConsultaPuntoVenta
    {
        public int codigoAmbiente { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public string cuis { get; set; }
        public long nit { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudEventoSignificativo
    {
        public int codigoAmbiente { get; set; }
        public int codigoMotivoEvento { get; set; }
        public int codigoPuntoVenta { get; set; }
        /// <summary>
        /// Must be true for the event to carry codigoPuntoVenta. If it is left false, that element
        /// is dropped, while cufd and the dates are still sent.
        /// </summary>
        [XmlIgnore] public bool codigoPuntoVentaSpecified { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public string cufd { get; set; }
        public string cufdEvento { get; set; }
        public string cuis { get; set; }
        public string descripcion { get; set; }
        /// <summary>
        /// Neither date has a Specified flag, so both are always sent; an unset one goes out as
        /// DateTime.MinValue.
        /// </summary>
        public System.DateTime fechaHoraFinEvento { get; set; }
        public System.DateTime fechaHoraInicioEvento { get; set; }
        public long nit { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudCierrePuntoVenta
    {
        public int codigoAmbiente { get; set; }
        /// <summary>
        /// Unlike solicitudOperaciones, this type has no Specified flag, so this request always
        /// includes codigoPuntoVenta, as 0 if unset.
        /// </summary>
        public int codigoPuntoVenta { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public string cuis { get; set; }
        public long nit { get; set; }
    }

    /// <summary>
    /// XmlType puts this response type in the service namespace so that XmlSerializer matches the
    /// returned elements.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaRegistroPuntoVenta : modelDto
    {
        public int codigoPuntoVenta { get; set; }
        /// <summary>
        /// XmlElement on an array means there is no container element: each message is its own
        /// mensajesList element directly inside the response, and all of them are gathered into
        /// this array.
        /// </summary>
        [XmlElement("mensajesList")] public mensajeServicio[] mensajesList { get; set; }
        public bool transaccion { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaConsultaPuntoVenta : modelDto
    {
        /// <summary>
        /// Uses the same flat-array mapping: every listaPuntosVentas element in the reply becomes
        /// one puntosVentasDto.
        /// </summary>
        [XmlElement("listaPuntosVentas")] public puntosVentasDto[] listaPuntosVentas { get; set; }
        [XmlElement("mensajesList")] public mensajeServicio[] mensajesList { get; set; }
        public bool transaccion { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class puntosVentasDto
    {
        public int codigoPuntoVenta { get; set; }
        public string nombrePuntoVenta { get; set; }
        public string tipoPuntoVenta { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaCierrePuntoVenta : modelDto
    {
        public int codigoPuntoVenta { get; set; }
        [XmlElement("mensajesList")] public mensajeServicio[] mensajesList { get; set; }
        public bool transaccion { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaListaEventos : modelDto
    {
        /// <summary>
        /// The reception code appears both here and on each eventosDto in listaCodigos, so a reply
        /// can carry one code at the top and one per listed event.
        /// </summary>
        public long codigoRecepcionEventoSignificativo { get; set; }
        [XmlElement("listaCodigos")] public eventosDto[] listaCodigos { get; set; }
        [XmlElement("mensajesList")] public mensajeServicio[] mensajesList { get; set; }
        public bool transaccion { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class eventosDto
    {
        public int codigoEvento { get; set; }
        public long codigoRecepcionEventoSignificativo { get; set; }
        public string descripcion { get; set; }
        /// <summary>
        /// fechaFin and fechaInicio are read as xs:dateTime values into DateTime. A missing element
        /// leaves the default DateTime.MinValue.
        /// </summary>
        public System.DateTime fechaFin { get; set; }
        public System.DateTime fechaInicio { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaCierreSistemas : modelDto
    {
        public string codigoSistema { get; set; }
        [XmlElement("mensajesList")] public mensajeServicio[] mensajesList { get; set; }
        public bool transaccion { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaPuntoVentaComisionista : modelDto
    {
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaComunicacion : modelDto
    {
        [XmlElement("mensajesList")] public mensajeServicio[] mensajesList { get; set; }
        public bool transaccion { get; set; }
    }

    /// <summary>
    /// Every response in this namespace uses this type through mensajesList. Unlike the type of the
    /// same name in Sincronizacion, it derives from modelDto.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class mensajeServicio : modelDto
    {
        public int codigo { get; set; }
        public string descripcion { get; set; }
    }

    /// <summary>
    /// IsWrapped makes the body one registroPuntoVenta element in the service namespace. No Name is
    /// set on the body member, so its child element is named after the field,
    /// SolicitudRegistroPuntoVenta.
    /// </summary>
    [MessageContract(WrapperName = "registroPuntoVenta", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class registroPuntoVenta
    {
        [MessageBodyMember(Order = 0)] public solicitudRegistroPuntoVenta SolicitudRegistroPuntoVenta;
    }

    /// <summary>
    /// On the reply, the wrapper must be registroPuntoVentaResponse, and the child element is
    /// looked up by the field name RespuestaRegistroPuntoVenta.
    /// </summary>
    [MessageContract(WrapperName = "registroPuntoVentaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class registroPuntoVentaResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaRegistroPuntoVenta RespuestaRegistroPuntoVenta;
    }

    [MessageContract(WrapperName = "consultaPuntoVenta", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class consultaPuntoVenta
    {
        [MessageBodyMember(Order = 0)] public solicitudConsultaPuntoVenta SolicitudConsultaPuntoVenta;
    }

    [MessageContract(WrapperName = "consultaPuntoVentaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class consultaPuntoVentaResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaConsultaPuntoVenta RespuestaConsultaPuntoVenta;
    }

    [MessageContract(WrapperName = "cierrePuntoVenta", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class cierrePuntoVenta
    {
        [MessageBodyMember(Order = 0)] public solicitudCierrePuntoVenta SolicitudCierrePuntoVenta;
    }

    [MessageContract(WrapperName = "cierrePuntoVentaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class cierrePuntoVentaResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaCierrePuntoVenta RespuestaCierrePuntoVenta;
    }

    [MessageContract(WrapperName = "registroEventoSignificativo", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class registroEventoSignificativo
    {
        /// <summary>
        /// The event payload travels under the element SolicitudEventoSignificativo, so renaming
        /// this field renames the element that is sent.
        /// </summary>
        [MessageBodyMember(Order = 0)] public solicitudEventoSignificativo SolicitudEventoSignificativo;
    }

    [MessageContract(WrapperName = "registroEventoSignificativoResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class registroEventoSignificativoResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaListaEventos RespuestaListaEventos;
    }

    [MessageContract(WrapperName = "consultaEventoSignificativo", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class consultaEventoSignificativo
    {
        [MessageBodyMember(Order = 0)] public solicitudConsultaEvento SolicitudConsultaEvento;
    }

    [MessageContract(WrapperName = "consultaEventoSignificativoResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class consultaEventoSignificativoResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaListaEventos RespuestaListaEventos;
    }

    [MessageContract(WrapperName = "cierreOperacionesSistema", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class cierreOperacionesSistema
    {
        [MessageBodyMember(Order = 0)] public solicitudOperaciones SolicitudOperaciones;
    }

    [MessageContract(WrapperName = "cierreOperacionesSistemaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class cierreOperacionesSistemaResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaCierreSistemas RespuestaCierreSistemas;
    }

    /// <summary>
    /// Has no body members, so the request is the bare wrapper element; this is why
    /// verificarComunicacionAsync takes no argument.
    /// </summary>
    [MessageContract(WrapperName = "verificarComunicacion", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class verificarComunicacion
    {
    }

    [MessageContract(WrapperName = "verificarComunicacionResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class verificarComunicacionResponse
    {
        /// <summary>
        /// The @ prefix lets the C# keyword return serve as the field name, so the body element it
        /// maps to is named return.
        /// </summary>
        [MessageBodyMember(Order = 0)] public respuestaComunicacion @return;
    }

    /// <summary>
    /// The contract is implemented explicitly, so the synchronous operations can be reached only
    /// through an interface reference. The public ...Async methods are the entry points: they take
    /// a bare solicitud and build the wrapper.
    /// </summary>
    public class ServicioFacturacionOperacionesClient : ClientBase<ServicioFacturacionOperaciones>, ServicioFacturacionOperaciones
    {
        /// <summary>
        /// Binding and address come only from the caller; there is no constructor that reads
        /// endpoint configuration.
        /// </summary>
        public ServicioFacturacionOperacionesClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        /// <summary>
        /// Each explicit member passes the already-built wrapper to the channel that ClientBase
        /// creates for this binding and address.
        /// </summary>
        registroPuntoVentaResponse ServicioFacturacionOperaciones.registroPuntoVenta(registroPuntoVenta request) => Channel.registroPuntoVenta(request);
        consultaPuntoVentaResponse ServicioFacturacionOperaciones.consultaPuntoVenta(consultaPuntoVenta request) => Channel.consultaPuntoVenta(request);
        cierrePuntoVentaResponse ServicioFacturacionOperaciones.cierrePuntoVenta(cierrePuntoVenta request) => Channel.cierrePuntoVenta(request);
        registroEventoSignificativoResponse ServicioFacturacionOperaciones.registroEventoSignificativo(registroEventoSignificativo request) => Channel.registroEventoSignificativo(request);
        consultaEventoSignificativoResponse ServicioFacturacionOperaciones.consultaEventoSignificativo(consultaEventoSignificativo request) => Channel.consultaEventoSignificativo(request);
        cierreOperacionesSistemaResponse ServicioFacturacionOperaciones.cierreOperacionesSistema(cierreOperacionesSistema request) => Channel.cierreOperacionesSistema(request);
        verificarComunicacionResponse ServicioFacturacionOperaciones.verificarComunicacion(verificarComunicacion request) => Channel.verificarComunicacion(request);

        /// <summary>
        /// The lambda builds the wrapper and makes the blocking call on a thread-pool thread. A
        /// fault or communication exception thrown there is stored in the returned Task and
        /// rethrown when the Task is awaited.
        /// </summary>
        public Task<registroPuntoVentaResponse> registroPuntoVentaAsync(solicitudRegistroPuntoVenta solicitud)
            => Task.Run(() => Channel.registroPuntoVenta(new registroPuntoVenta { SolicitudRegistroPuntoVenta = solicitud }));

        public Task<consultaPuntoVentaResponse> consultaPuntoVentaAsync(solicitudConsultaPuntoVenta solicitud)
            => Task.Run(() => Channel.consultaPuntoVenta(new consultaPuntoVenta { SolicitudConsultaPuntoVenta = solicitud }));

        public Task<cierrePuntoVentaResponse> cierrePuntoVentaAsync(solicitudCierrePuntoVenta solicitud)
            => Task.Run(() => Channel.cierrePuntoVenta(new cierrePuntoVenta { SolicitudCierrePuntoVenta = solicitud }));

        /// <summary>
        /// The caller must already have set the solicitud's codigoPuntoVentaSpecified, because
        /// nothing on this path sets it.
        /// </summary>
        public Task<registroEventoSignificativoResponse> registroEventoSignificativoAsync(solicitudEventoSignificativo solicitud)
            => Task.Run(() => Channel.registroEventoSignificativo(new registroEventoSignificativo { SolicitudEventoSignificativo = solicitud }));

        public Task<consultaEventoSignificativoResponse> consultaEventoSignificativoAsync(solicitudConsultaEvento solicitud)
            => Task.Run(() => Channel.consultaEventoSignificativo(new consultaEventoSignificativo { SolicitudConsultaEvento = solicitud }));

        /// <summary>
        /// Wraps solicitudOperaciones as passed in; like every ...Async method here, it does not
        /// change the solicitud.
        /// </summary>
        public Task<cierreOperacionesSistemaResponse> cierreOperacionesSistemaAsync(solicitudOperaciones solicitud)
            => Task.Run(() => Channel.cierreOperacionesSistema(new cierreOperacionesSistema { SolicitudOperaciones = solicitud }));

        public Task<verificarComunicacionResponse> verificarComunicacionAsync()
            => Task.Run(() => Channel.verificarComunicacion(new verificarComunicacion()));
    }
}
