// Proxy del servicio SIAT de códigos (CUIS, CUFD, NIT), escrito a partir de las llamadas de los gestores: sólo las operaciones
// y los miembros que el código usa. Las operaciones se declaran síncronas (el WCF de Mono devuelve una Task
// nula en contratos basados en Task) y cada ...Async las envuelve con Task.Run.
namespace Codigos
{
    using System.ServiceModel;
    using System.Threading.Tasks;
    using System.Xml.Serialization;

    /// <summary>
    /// Contract for the codes service. Every operation takes and returns a wrapped message contract
    /// and is serialized with XmlSerializer. The property and field names below are the element
    /// names on the wire, so renaming one changes the XML that is sent or stops a reply element
    /// from being read.
    /// </summary>
    [ServiceContract(Namespace = "https://siat.impuestos.gob.bo/", ConfigurationName = "Codigos.ServicioFacturacionCodigos")]
    public interface ServicioFacturacionCodigos
    {
        /// <summary>
        /// ReplyAction "*" accepts a reply with any action header, and SupportFaults makes SOAP
        /// fault details deserialize with XmlSerializer too.
        /// </summary>
        [OperationContract(Action = "cuis", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        cuisResponse cuis(cuis request);

        /// <summary>
        /// Batch form of cuis: one request carries several branch and point-of-sale pairs in
        /// datosSolicitud.
        /// </summary>
        [OperationContract(Action = "cuisMasivo", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        cuisMasivoResponse cuisMasivo(cuisMasivo request);

        [OperationContract(Action = "cufd", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        cufdResponse cufd(cufd request);

        /// <summary>
        /// Batch form of cufd, in which each entry of datosSolicitud carries its own cuis.
        /// </summary>
        [OperationContract(Action = "cufdMasivo", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        cufdMasivoResponse cufdMasivo(cufdMasivo request);

        /// <summary>
        /// The answer carries only messages and the transaccion flag, with no code.
        /// </summary>
        [OperationContract(Action = "verificarNit", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        verificarNitResponse verificarNit(verificarNit request);
    }

    /// <summary>
    /// XmlSerializer writes the properties of every request class here in the order they are
    /// declared, as children of the wrapper's request element.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudCuis
    {
        public int codigoAmbiente { get; set; }
        public int codigoModalidad { get; set; }
        public int codigoPuntoVenta { get; set; }
        /// <summary>
        /// XmlSerializer writes codigoPuntoVenta only when this flag is true. It defaults to false,
        /// so a caller must set it to send any point of sale, including 0; otherwise the element is
        /// left out.
        /// </summary>
        [XmlIgnore] public bool codigoPuntoVentaSpecified { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public long nit { get; set; }
    }

    /// <summary>
    /// Has the same fields as solicitudCuis plus cuis, which falls between codigoSucursal and nit
    /// in declaration order.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudCufd
    {
        public int codigoAmbiente { get; set; }
        public int codigoModalidad { get; set; }
        public int codigoPuntoVenta { get; set; }
        /// <summary>
        /// Same pairing as in solicitudCuis: leave it false and codigoPuntoVenta is omitted.
        /// </summary>
        [XmlIgnore] public bool codigoPuntoVentaSpecified { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public string cuis { get; set; }
        public long nit { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudCuisMasivoSistemas
    {
        public int codigoAmbiente { get; set; }
        public int codigoModalidad { get; set; }
        public string codigoSistema { get; set; }
        public long nit { get; set; }
        /// <summary>
        /// Flattened array: each item is written as its own datosSolicitud element with no wrapping
        /// list element. The same holds for every XmlElement-marked array in this file.
        /// </summary>
        [XmlElement("datosSolicitud")] public solicitudListaCuisDto[] datosSolicitud { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudListaCuisDto
    {
        /// <summary>
        /// There is no Specified partner here, so codigoPuntoVenta is always written, as 0 when
        /// unset.
        /// </summary>
        public int codigoPuntoVenta { get; set; }
        public int codigoSucursal { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudCufdMasivo
    {
        public int codigoAmbiente { get; set; }
        public int codigoModalidad { get; set; }
        public string codigoSistema { get; set; }
        public long nit { get; set; }
        [XmlElement("datosSolicitud")] public solicitudListaCufdDto[] datosSolicitud { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudListaCufdDto
    {
        public int codigoPuntoVenta { get; set; }
        /// <summary>
        /// The flag is set per entry, independently for each item in the batch; entries left at
        /// false omit their point of sale.
        /// </summary>
        [XmlIgnore] public bool codigoPuntoVentaSpecified { get; set; }
        public int codigoSucursal { get; set; }
        public string cuis { get; set; }
    }

    /// <summary>
    /// Unlike the other requests it has no codigoPuntoVenta. Both nit and nitParaVerificacion are
    /// long, so a value with leading zeros or with letters cannot be represented.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudVerificarNit
    {
        public int codigoAmbiente { get; set; }
        public int codigoModalidad { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public string cuis { get; set; }
        public long nit { get; set; }
        public long nitParaVerificacion { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaCuis
    {
        public string codigo { get; set; }
        public System.DateTime fechaVigencia { get; set; }
        [XmlElement("mensajesList")] public mensajeServicio[] mensajesList { get; set; }
        public bool transaccion { get; set; }
    }

    /// <summary>
    /// Like respuestaCuis, plus codigoControl and direccion; all the response types here share
    /// transaccion and mensajesList.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaCufd
    {
        public string codigo { get; set; }
        public string codigoControl { get; set; }
        public string direccion { get; set; }
        public System.DateTime fechaVigencia { get; set; }
        [XmlElement("mensajesList")] public mensajeServicio[] mensajesList { get; set; }
        public bool transaccion { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaCuisMasivo
    {
        /// <summary>
        /// Each entry carries its own codigoSucursal and codigoPuntoVenta, so an answer can be
        /// paired with its requested pair by those fields.
        /// </summary>
        [XmlElement("listaRespuestasCuis")] public respuestaListaRegistroCuisSoapDto[] listaRespuestasCuis { get; set; }
        [XmlElement("mensajesList")] public mensajeServicio[] mensajesList { get; set; }
        public bool transaccion { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaListaRegistroCuisSoapDto
    {
        public string codigo { get; set; }
        public int codigoPuntoVenta { get; set; }
        public int codigoSucursal { get; set; }
        public System.DateTime fechaVigencia { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaCufdMasivo
    {
        [XmlElement("listaRespuestasCufd")] public respuestaListaRegistroCufdSoapDto[] listaRespuestasCufd { get; set; }
        [XmlElement("mensajesList")] public mensajeServicio[] mensajesList { get; set; }
        public bool transaccion { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaListaRegistroCufdSoapDto
    {
        public string codigo { get; set; }
        public string codigoControl { get; set; }
        public int codigoPuntoVenta { get; set; }
        public int codigoSucursal { get; set; }
        public string direccion { get; set; }
        public System.DateTime fechaVigencia { get; set; }
    }

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaVerificarNit
    {
        [XmlElement("mensajesList")] public mensajeServicio[] mensajesList { get; set; }
        /// <summary>
        /// There is no Specified flag, so a reply without a transaccion element leaves it false,
        /// which reads the same as a rejection.
        /// </summary>
        public bool transaccion { get; set; }
    }

    /// <summary>
    /// A separate type from Autenticacion.mensajeServicio despite the same shape, since each proxy
    /// namespace declares its own.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class mensajeServicio
    {
        public int codigo { get; set; }
        public string descripcion { get; set; }
    }

    /// <summary>
    /// Request wrapper: the body is a cuis element holding a SolicitudCuis element, named after the
    /// field.
    /// </summary>
    [MessageContract(WrapperName = "cuis", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class cuis
    {
        [MessageBodyMember(Order = 0)] public solicitudCuis SolicitudCuis;
    }

    /// <summary>
    /// RespuestaCuis is the element read from cuisResponse; if the reply names it differently, the
    /// field stays null.
    /// </summary>
    [MessageContract(WrapperName = "cuisResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class cuisResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaCuis RespuestaCuis;
    }

    [MessageContract(WrapperName = "cuisMasivo", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class cuisMasivo
    {
        [MessageBodyMember(Order = 0)] public solicitudCuisMasivoSistemas SolicitudCuisMasivoSistemas;
    }

    [MessageContract(WrapperName = "cuisMasivoResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class cuisMasivoResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaCuisMasivo RespuestaCuisMasivo;
    }

    [MessageContract(WrapperName = "cufd", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class cufd
    {
        [MessageBodyMember(Order = 0)] public solicitudCufd SolicitudCufd;
    }

    [MessageContract(WrapperName = "cufdResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class cufdResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaCufd RespuestaCufd;
    }

    [MessageContract(WrapperName = "cufdMasivo", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class cufdMasivo
    {
        [MessageBodyMember(Order = 0)] public solicitudCufdMasivo SolicitudCufdMasivo;
    }

    [MessageContract(WrapperName = "cufdMasivoResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class cufdMasivoResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaCufdMasivo RespuestaCufdMasivo;
    }

    [MessageContract(WrapperName = "verificarNit", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class verificarNit
    {
        [MessageBodyMember(Order = 0)] public solicitudVerificarNit SolicitudVerificarNit;
    }

    [MessageContract(WrapperName = "verificarNitResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class verificarNitResponse
    {
        [MessageBodyMember(Order = 0)] public respuestaVerificarNit RespuestaVerificarNit;
    }

    /// <summary>
    /// The only constructor takes an explicit binding and address, unlike
    /// ServicioAutenticacionSoapClient, which can read its own address from appsettings.json.
    /// </summary>
    public class ServicioFacturacionCodigosClient : ClientBase<ServicioFacturacionCodigos>, ServicioFacturacionCodigos
    {
        public ServicioFacturacionCodigosClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        /// <summary>
        /// These explicit implementations are reachable only through the interface type, and each
        /// forwards its message contract unchanged to Channel.
        /// </summary>
        cuisResponse ServicioFacturacionCodigos.cuis(cuis request) => Channel.cuis(request);
        cuisMasivoResponse ServicioFacturacionCodigos.cuisMasivo(cuisMasivo request) => Channel.cuisMasivo(request);
        cufdResponse ServicioFacturacionCodigos.cufd(cufd request) => Channel.cufd(request);
        cufdMasivoResponse ServicioFacturacionCodigos.cufdMasivo(cufdMasivo request) => Channel.cufdMasivo(request);
        verificarNitResponse ServicioFacturacionCodigos.verificarNit(verificarNit request) => Channel.verificarNit(request);

        /// <summary>
        /// Wraps solicitud in its message contract and runs the blocking call on the thread pool. A
        /// SOAP fault or communication error is rethrown when the task is awaited, not from this
        /// method.
        /// </summary>
        public Task<cuisResponse> cuisAsync(solicitudCuis solicitud)
            => Task.Run(() => Channel.cuis(new cuis { SolicitudCuis = solicitud }));

        public Task<cuisMasivoResponse> cuisMasivoAsync(solicitudCuisMasivoSistemas solicitud)
            => Task.Run(() => Channel.cuisMasivo(new cuisMasivo { SolicitudCuisMasivoSistemas = solicitud }));

        public Task<cufdResponse> cufdAsync(solicitudCufd solicitud)
            => Task.Run(() => Channel.cufd(new cufd { SolicitudCufd = solicitud }));

        public Task<cufdMasivoResponse> cufdMasivoAsync(solicitudCufdMasivo solicitud)
            => Task.Run(() => Channel.cufdMasivo(new cufdMasivo { SolicitudCufdMasivo = solicitud }));

        /// <summary>
        /// Like the other ...Async methods, this one does not inspect the answer; the caller reads
        /// RespuestaVerificarNit.transaccion to learn the outcome.
        /// </summary>
        public Task<verificarNitResponse> verificarNitAsync(solicitudVerificarNit solicitud)
            => Task.Run(() => Channel.verificarNit(new verificarNit { SolicitudVerificarNit = solicitud }));
    }
}
