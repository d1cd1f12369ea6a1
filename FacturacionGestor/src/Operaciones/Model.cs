namespace Operaciones {

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(modelDto))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(respuestaCierrePuntoVenta))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(respuestaConsultaPuntoVenta))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(respuestaListaEventos))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(respuestaCierreSistemas))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(respuestaPuntoVentaComisionista))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(respuestaRegistroPuntoVenta))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(mensajeServicio))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(respuestaComunicacion))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://siat.impuestos.gob.bo/")]
    public abstract class model {
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(respuestaCierrePuntoVenta))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(respuestaConsultaPuntoVenta))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(respuestaListaEventos))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(respuestaCierreSistemas))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(respuestaPuntoVentaComisionista))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(respuestaRegistroPuntoVenta))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(mensajeServicio))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(respuestaComunicacion))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://siat.impuestos.gob.bo/")]
    public abstract class modelDto : model {
    }
}
