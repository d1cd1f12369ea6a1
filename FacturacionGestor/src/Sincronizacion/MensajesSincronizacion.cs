// Tipos de mensaje del servicio SIAT de sincronización que ServicioFacturacionSincronizacion.cs usa, escritos
// a partir de ese cliente: la solicitud común, un envoltorio por operación y sus respuestas. Sólo la respuesta
// de la fecha y hora lleva contenido, porque es la única que el código lee.
namespace Sincronizacion
{
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Every sincronizar request wrapper in this file carries this one type, in a field named
    /// SolicitudSincronizacion. Because no Name is given on that member, the field name is also the
    /// child element name.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudSincronizacion
    {
        public int codigoAmbiente { get; set; }
        public int codigoPuntoVenta { get; set; }
        /// <summary>
        /// XmlSerializer omits codigoPuntoVenta unless this flag is true, and XmlIgnore keeps the
        /// flag itself out of the XML. Set the flag whenever codigoPuntoVenta should be sent,
        /// including when the code is 0.
        /// </summary>
        [XmlIgnore] public bool codigoPuntoVentaSpecified { get; set; }
        /// <summary>
        /// codigoSistema and cuis are strings, so XmlSerializer leaves a null value out of the XML
        /// rather than sending an empty element.
        /// </summary>
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public string cuis { get; set; }
        /// <summary>
        /// nit, codigoAmbiente and codigoSucursal have no Specified flag and are always written, as
        /// 0 when unset.
        /// </summary>
        public long nit { get; set; }
    }

    /// <summary>
    /// This is the payload of the date-and-time reply, reached through
    /// sincronizarFechaHoraResponse.RespuestaFechaHora.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class respuestaFechaHora
    {
        /// <summary>
        /// Kept as the string the service sends, with no DateTime parsing by XmlSerializer. The
        /// caller therefore decides how to parse it and what to do with text that does not parse.
        /// </summary>
        public string fechaHora { get; set; }
        /// <summary>
        /// Flat array: each mensajesList element sits directly inside the response and is collected
        /// here, with no container element.
        /// </summary>
        [XmlElement("mensajesList")] public mensajeServicio[] mensajesList { get; set; }
        /// <summary>
        /// transaccion is read together with fechaHora, so a caller can check it before using the
        /// date.
        /// </summary>
        public bool transaccion { get; set; }
    }

    /// <summary>
    /// This is a separate type from Operaciones.mensajeServicio: it has the same two fields but no
    /// modelDto base. The two namespaces keep the identical names apart.
    /// </summary>
    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class mensajeServicio
    {
        public int codigo { get; set; }
        public string descripcion { get; set; }
    }

    /// <summary>
    /// IsWrapped gives the body a single sincronizarParametricaMotivoAnulacion element in the
    /// service namespace, with the solicitud as its only child at Order 0.
    /// </summary>
    [MessageContract(WrapperName = "sincronizarParametricaMotivoAnulacion", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaMotivoAnulacion
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    /// <summary>
    /// Has no members, so whatever the reply body contains is not mapped onto this object; a caller
    /// gets the response object but none of its data.
    /// </summary>
    [MessageContract(WrapperName = "sincronizarParametricaMotivoAnulacionResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaMotivoAnulacionResponse
    {
    }

    /// <summary>
    /// Built the same way as the other sincronizar request wrappers; only the wrapper element name
    /// differs.
    /// </summary>
    [MessageContract(WrapperName = "sincronizarActividades", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarActividades
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarActividadesResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarActividadesResponse
    {
    }

    /// <summary>
    /// Fill the same solicitudSincronizacion as for the other requests, then read
    /// RespuestaFechaHora from sincronizarFechaHoraResponse.
    /// </summary>
    [MessageContract(WrapperName = "sincronizarFechaHora", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarFechaHora
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarFechaHoraResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarFechaHoraResponse
    {
        /// <summary>
        /// Filled from the child element named RespuestaFechaHora, which matches the field name
        /// because no Name is set on the body member.
        /// </summary>
        [MessageBodyMember(Order = 0)] public respuestaFechaHora RespuestaFechaHora;
    }

    /// <summary>
    /// As in every request wrapper here, the body member is a public field rather than a property;
    /// WCF message contracts accept either.
    /// </summary>
    [MessageContract(WrapperName = "sincronizarListaLeyendasFactura", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarListaLeyendasFactura
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarListaLeyendasFacturaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarListaLeyendasFacturaResponse
    {
    }

    [MessageContract(WrapperName = "sincronizarParametricaTipoHabitacion", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTipoHabitacion
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarParametricaTipoHabitacionResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTipoHabitacionResponse
    {
    }

    [MessageContract(WrapperName = "sincronizarListaActividadesDocumentoSector", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarListaActividadesDocumentoSector
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarListaActividadesDocumentoSectorResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarListaActividadesDocumentoSectorResponse
    {
    }

    [MessageContract(WrapperName = "sincronizarParametricaTipoDocumentoIdentidad", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTipoDocumentoIdentidad
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarParametricaTipoDocumentoIdentidadResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTipoDocumentoIdentidadResponse
    {
    }

    /// <summary>
    /// Wrapper names must match the service's element names exactly, including case, because XML
    /// names are case-sensitive.
    /// </summary>
    [MessageContract(WrapperName = "sincronizarParametricaUnidadMedida", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaUnidadMedida
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarParametricaUnidadMedidaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaUnidadMedidaResponse
    {
    }

    [MessageContract(WrapperName = "sincronizarParametricaTipoDocumentoSector", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTipoDocumentoSector
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarParametricaTipoDocumentoSectorResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTipoDocumentoSectorResponse
    {
    }

    [MessageContract(WrapperName = "sincronizarParametricaTiposFactura", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTiposFactura
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarParametricaTiposFacturaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTiposFacturaResponse
    {
    }

    [MessageContract(WrapperName = "sincronizarListaMensajesServicios", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarListaMensajesServicios
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarListaMensajesServiciosResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarListaMensajesServiciosResponse
    {
    }

    [MessageContract(WrapperName = "sincronizarParametricaTipoMetodoPago", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTipoMetodoPago
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarParametricaTipoMetodoPagoResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTipoMetodoPagoResponse
    {
    }

    [MessageContract(WrapperName = "sincronizarParametricaEventosSignificativos", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaEventosSignificativos
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarParametricaEventosSignificativosResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaEventosSignificativosResponse
    {
    }

    /// <summary>
    /// WrapperNamespace matches the Namespace in the XmlType attributes above, so the wrapper and
    /// payload elements share one namespace.
    /// </summary>
    [MessageContract(WrapperName = "sincronizarParametricaTipoPuntoVenta", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTipoPuntoVenta
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarParametricaTipoPuntoVentaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTipoPuntoVentaResponse
    {
    }

    [MessageContract(WrapperName = "sincronizarListaProductosServicios", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarListaProductosServicios
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarListaProductosServiciosResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarListaProductosServiciosResponse
    {
    }

    /// <summary>
    /// Order 0 is the only body position used, because each wrapper holds at most one member.
    /// </summary>
    [MessageContract(WrapperName = "sincronizarParametricaTipoEmision", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTipoEmision
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarParametricaTipoEmisionResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTipoEmisionResponse
    {
    }

    [MessageContract(WrapperName = "sincronizarParametricaPaisOrigen", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaPaisOrigen
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarParametricaPaisOrigenResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaPaisOrigenResponse
    {
    }

    [MessageContract(WrapperName = "sincronizarParametricaTipoMoneda", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTipoMoneda
    {
        [MessageBodyMember(Order = 0)] public solicitudSincronizacion SolicitudSincronizacion;
    }

    [MessageContract(WrapperName = "sincronizarParametricaTipoMonedaResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class sincronizarParametricaTipoMonedaResponse
    {
    }

    /// <summary>
    /// Has the same wrapper name as Operaciones.verificarComunicacion but is a distinct type, so
    /// each client uses the version from its own namespace. It carries no body members.
    /// </summary>
    [MessageContract(WrapperName = "verificarComunicacion", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class verificarComunicacion
    {
    }

    /// <summary>
    /// Empty, unlike Operaciones.verificarComunicacionResponse, which maps the return element. A
    /// communication check that uses this pair yields no readable reply content.
    /// </summary>
    [MessageContract(WrapperName = "verificarComunicacionResponse", WrapperNamespace = "https://siat.impuestos.gob.bo/", IsWrapped = true)]
    public class verificarComunicacionResponse
    {
    }
}
