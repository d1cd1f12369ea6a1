namespace Sincronizacion {
    using System.Diagnostics;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="https://siat.impuestos.gob.bo/", ConfigurationName="Sincronizacion.ServicioFacturacionSincronizacion")]
    public interface ServicioFacturacionSincronizacion {
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarParametricaMotivoAnulacion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarParametricaMotivoAnulacionResponse> sincronizarParametricaMotivoAnulacionAsync(sincronizarParametricaMotivoAnulacion request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarActividades", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarActividadesResponse> sincronizarActividadesAsync(sincronizarActividades request);
        
        // Synchronous: Mono's WCF returns a null Task for Task-based operations; sincronizarFechaHoraAsync wraps it in Task.Run.
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarFechaHora", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        sincronizarFechaHoraResponse sincronizarFechaHora(sincronizarFechaHora request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarListaLeyendasFactura", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarListaLeyendasFacturaResponse> sincronizarListaLeyendasFacturaAsync(sincronizarListaLeyendasFactura request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarParametricaTipoHabitacion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarParametricaTipoHabitacionResponse> sincronizarParametricaTipoHabitacionAsync(sincronizarParametricaTipoHabitacion request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarListaActividadesDocumentoSector", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarListaActividadesDocumentoSectorResponse> sincronizarListaActividadesDocumentoSectorAsync(sincronizarListaActividadesDocumentoSector request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarParametricaTipoDocumentoIdentidad", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarParametricaTipoDocumentoIdentidadResponse> sincronizarParametricaTipoDocumentoIdentidadAsync(sincronizarParametricaTipoDocumentoIdentidad request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarParametricaUnidadMedida", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarParametricaUnidadMedidaResponse> sincronizarParametricaUnidadMedidaAsync(sincronizarParametricaUnidadMedida request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarParametricaTipoDocumentoSector", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarParametricaTipoDocumentoSectorResponse> sincronizarParametricaTipoDocumentoSectorAsync(sincronizarParametricaTipoDocumentoSector request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarParametricaTiposFactura", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarParametricaTiposFacturaResponse> sincronizarParametricaTiposFacturaAsync(sincronizarParametricaTiposFactura request);
        
        [System.ServiceModel.OperationContractAttribute(Action="verificarComunicacion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<verificarComunicacionResponse> verificarComunicacionAsync(verificarComunicacion request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarListaMensajesServicios", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarListaMensajesServiciosResponse> sincronizarListaMensajesServiciosAsync(sincronizarListaMensajesServicios request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarParametricaTipoMetodoPago", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarParametricaTipoMetodoPagoResponse> sincronizarParametricaTipoMetodoPagoAsync(sincronizarParametricaTipoMetodoPago request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarParametricaEventosSignificativos", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarParametricaEventosSignificativosResponse> sincronizarParametricaEventosSignificativosAsync(sincronizarParametricaEventosSignificativos request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarParametricaTipoPuntoVenta", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarParametricaTipoPuntoVentaResponse> sincronizarParametricaTipoPuntoVentaAsync(sincronizarParametricaTipoPuntoVenta request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarListaProductosServicios", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarListaProductosServiciosResponse> sincronizarListaProductosServiciosAsync(sincronizarListaProductosServicios request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarParametricaTipoEmision", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarParametricaTipoEmisionResponse> sincronizarParametricaTipoEmisionAsync(sincronizarParametricaTipoEmision request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarParametricaPaisOrigen", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarParametricaPaisOrigenResponse> sincronizarParametricaPaisOrigenAsync(sincronizarParametricaPaisOrigen request);
        
        [System.ServiceModel.OperationContractAttribute(Action="sincronizarParametricaTipoMoneda", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<sincronizarParametricaTipoMonedaResponse> sincronizarParametricaTipoMonedaAsync(sincronizarParametricaTipoMoneda request);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    public class ServicioFacturacionSincronizacionClient : System.ServiceModel.ClientBase<Sincronizacion.ServicioFacturacionSincronizacion>, Sincronizacion.ServicioFacturacionSincronizacion {
        
        public ServicioFacturacionSincronizacionClient() : 
                base(ServicioFacturacionSincronizacionClient.GetDefaultBinding(), ServicioFacturacionSincronizacionClient.GetDefaultEndpointAddress()) {
            this.Endpoint.Name = EndpointConfiguration.ServicioFacturacionSincronizacionPort.ToString();
        }
        
        public ServicioFacturacionSincronizacionClient(EndpointConfiguration endpointConfiguration) : 
                base(ServicioFacturacionSincronizacionClient.GetBindingForEndpoint(endpointConfiguration), ServicioFacturacionSincronizacionClient.GetEndpointAddress(endpointConfiguration)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ServicioFacturacionSincronizacionClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(ServicioFacturacionSincronizacionClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ServicioFacturacionSincronizacionClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(ServicioFacturacionSincronizacionClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ServicioFacturacionSincronizacionClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarParametricaMotivoAnulacionResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarParametricaMotivoAnulacionAsync(sincronizarParametricaMotivoAnulacion request) {
            return base.Channel.sincronizarParametricaMotivoAnulacionAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarParametricaMotivoAnulacionResponse> sincronizarParametricaMotivoAnulacionAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarParametricaMotivoAnulacion inValue = new sincronizarParametricaMotivoAnulacion();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarParametricaMotivoAnulacionAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarActividadesResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarActividadesAsync(sincronizarActividades request) {
            return base.Channel.sincronizarActividadesAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarActividadesResponse> sincronizarActividadesAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarActividades inValue = new sincronizarActividades();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarActividadesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        sincronizarFechaHoraResponse Sincronizacion.ServicioFacturacionSincronizacion.sincronizarFechaHora(sincronizarFechaHora request) {
            return base.Channel.sincronizarFechaHora(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarFechaHoraResponse> sincronizarFechaHoraAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarFechaHora inValue = new sincronizarFechaHora();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return System.Threading.Tasks.Task.Run(() => ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarFechaHora(inValue));
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarListaLeyendasFacturaResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarListaLeyendasFacturaAsync(sincronizarListaLeyendasFactura request) {
            return base.Channel.sincronizarListaLeyendasFacturaAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarListaLeyendasFacturaResponse> sincronizarListaLeyendasFacturaAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarListaLeyendasFactura inValue = new sincronizarListaLeyendasFactura();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarListaLeyendasFacturaAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarParametricaTipoHabitacionResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarParametricaTipoHabitacionAsync(sincronizarParametricaTipoHabitacion request) {
            return base.Channel.sincronizarParametricaTipoHabitacionAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarParametricaTipoHabitacionResponse> sincronizarParametricaTipoHabitacionAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarParametricaTipoHabitacion inValue = new sincronizarParametricaTipoHabitacion();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarParametricaTipoHabitacionAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarListaActividadesDocumentoSectorResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarListaActividadesDocumentoSectorAsync(sincronizarListaActividadesDocumentoSector request) {
            return base.Channel.sincronizarListaActividadesDocumentoSectorAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarListaActividadesDocumentoSectorResponse> sincronizarListaActividadesDocumentoSectorAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarListaActividadesDocumentoSector inValue = new sincronizarListaActividadesDocumentoSector();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarListaActividadesDocumentoSectorAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarParametricaTipoDocumentoIdentidadResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarParametricaTipoDocumentoIdentidadAsync(sincronizarParametricaTipoDocumentoIdentidad request) {
            return base.Channel.sincronizarParametricaTipoDocumentoIdentidadAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarParametricaTipoDocumentoIdentidadResponse> sincronizarParametricaTipoDocumentoIdentidadAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarParametricaTipoDocumentoIdentidad inValue = new sincronizarParametricaTipoDocumentoIdentidad();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarParametricaTipoDocumentoIdentidadAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarParametricaUnidadMedidaResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarParametricaUnidadMedidaAsync(sincronizarParametricaUnidadMedida request) {
            return base.Channel.sincronizarParametricaUnidadMedidaAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarParametricaUnidadMedidaResponse> sincronizarParametricaUnidadMedidaAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarParametricaUnidadMedida inValue = new sincronizarParametricaUnidadMedida();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarParametricaUnidadMedidaAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarParametricaTipoDocumentoSectorResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarParametricaTipoDocumentoSectorAsync(sincronizarParametricaTipoDocumentoSector request) {
            return base.Channel.sincronizarParametricaTipoDocumentoSectorAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarParametricaTipoDocumentoSectorResponse> sincronizarParametricaTipoDocumentoSectorAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarParametricaTipoDocumentoSector inValue = new sincronizarParametricaTipoDocumentoSector();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarParametricaTipoDocumentoSectorAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarParametricaTiposFacturaResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarParametricaTiposFacturaAsync(sincronizarParametricaTiposFactura request) {
            return base.Channel.sincronizarParametricaTiposFacturaAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarParametricaTiposFacturaResponse> sincronizarParametricaTiposFacturaAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarParametricaTiposFactura inValue = new sincronizarParametricaTiposFactura();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarParametricaTiposFacturaAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<verificarComunicacionResponse> Sincronizacion.ServicioFacturacionSincronizacion.verificarComunicacionAsync(verificarComunicacion request) {
            return base.Channel.verificarComunicacionAsync(request);
        }
        
        public System.Threading.Tasks.Task<verificarComunicacionResponse> verificarComunicacionAsync() {
            verificarComunicacion inValue = new verificarComunicacion();
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).verificarComunicacionAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarListaMensajesServiciosResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarListaMensajesServiciosAsync(sincronizarListaMensajesServicios request) {
            return base.Channel.sincronizarListaMensajesServiciosAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarListaMensajesServiciosResponse> sincronizarListaMensajesServiciosAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarListaMensajesServicios inValue = new sincronizarListaMensajesServicios();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarListaMensajesServiciosAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarParametricaTipoMetodoPagoResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarParametricaTipoMetodoPagoAsync(sincronizarParametricaTipoMetodoPago request) {
            return base.Channel.sincronizarParametricaTipoMetodoPagoAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarParametricaTipoMetodoPagoResponse> sincronizarParametricaTipoMetodoPagoAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarParametricaTipoMetodoPago inValue = new sincronizarParametricaTipoMetodoPago();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarParametricaTipoMetodoPagoAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarParametricaEventosSignificativosResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarParametricaEventosSignificativosAsync(sincronizarParametricaEventosSignificativos request) {
            return base.Channel.sincronizarParametricaEventosSignificativosAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarParametricaEventosSignificativosResponse> sincronizarParametricaEventosSignificativosAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarParametricaEventosSignificativos inValue = new sincronizarParametricaEventosSignificativos();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarParametricaEventosSignificativosAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarParametricaTipoPuntoVentaResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarParametricaTipoPuntoVentaAsync(sincronizarParametricaTipoPuntoVenta request) {
            return base.Channel.sincronizarParametricaTipoPuntoVentaAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarParametricaTipoPuntoVentaResponse> sincronizarParametricaTipoPuntoVentaAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarParametricaTipoPuntoVenta inValue = new sincronizarParametricaTipoPuntoVenta();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarParametricaTipoPuntoVentaAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarListaProductosServiciosResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarListaProductosServiciosAsync(sincronizarListaProductosServicios request) {
            return base.Channel.sincronizarListaProductosServiciosAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarListaProductosServiciosResponse> sincronizarListaProductosServiciosAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarListaProductosServicios inValue = new sincronizarListaProductosServicios();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarListaProductosServiciosAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarParametricaTipoEmisionResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarParametricaTipoEmisionAsync(sincronizarParametricaTipoEmision request) {
            return base.Channel.sincronizarParametricaTipoEmisionAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarParametricaTipoEmisionResponse> sincronizarParametricaTipoEmisionAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarParametricaTipoEmision inValue = new sincronizarParametricaTipoEmision();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarParametricaTipoEmisionAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarParametricaPaisOrigenResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarParametricaPaisOrigenAsync(sincronizarParametricaPaisOrigen request) {
            return base.Channel.sincronizarParametricaPaisOrigenAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarParametricaPaisOrigenResponse> sincronizarParametricaPaisOrigenAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarParametricaPaisOrigen inValue = new sincronizarParametricaPaisOrigen();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarParametricaPaisOrigenAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<sincronizarParametricaTipoMonedaResponse> Sincronizacion.ServicioFacturacionSincronizacion.sincronizarParametricaTipoMonedaAsync(sincronizarParametricaTipoMoneda request) {
            return base.Channel.sincronizarParametricaTipoMonedaAsync(request);
        }
        
        public System.Threading.Tasks.Task<sincronizarParametricaTipoMonedaResponse> sincronizarParametricaTipoMonedaAsync(solicitudSincronizacion SolicitudSincronizacion) {
            sincronizarParametricaTipoMoneda inValue = new sincronizarParametricaTipoMoneda();
            inValue.SolicitudSincronizacion = SolicitudSincronizacion;
            return ((Sincronizacion.ServicioFacturacionSincronizacion)(this)).sincronizarParametricaTipoMonedaAsync(inValue);
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        public virtual System.Threading.Tasks.Task CloseAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginClose(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndClose));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.ServicioFacturacionSincronizacionPort)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = 2147483647;
                result.AllowCookies = true;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("No se pudo encontrar un punto de conexión con el nombre \"{0}\".", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.ServicioFacturacionSincronizacionPort)) {
                return new System.ServiceModel.EndpointAddress("https://pilotosiatservicios.impuestos.gob.bo/v2/FacturacionSincronizacion");
            }
            throw new System.InvalidOperationException(string.Format("No se pudo encontrar un punto de conexión con el nombre \"{0}\".", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            return ServicioFacturacionSincronizacionClient.GetBindingForEndpoint(EndpointConfiguration.ServicioFacturacionSincronizacionPort);
        }
        
        private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
            return ServicioFacturacionSincronizacionClient.GetEndpointAddress(EndpointConfiguration.ServicioFacturacionSincronizacionPort);
        }
        
        public enum EndpointConfiguration {
            
            ServicioFacturacionSincronizacionPort,
        }
    }
}
