namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>Tipo de emisión: la computarizada va en línea (código SIAT 1).</summary>
    public enum EnumTipoEmisionSfe
    {
        COMPUTARIZADA = 1
    }

    /// <summary>Tipo de factura que entra en la generación del CUF.</summary>
    public enum EnumTipoFacturaSfe
    {
        CON_CREDITO_FISCAL = 1,
        NO_CON_CREDITO_FISCAL = 2,
        TASA_CERO = 3
    }

    /// <summary>Tipo de factura documento (código SIAT).</summary>
    public enum EnumTipoFacturaDocumentoSfe
    {
        VENTA = 1
    }

    /// <summary>Ambiente del SIAT; se compara con WN_CODAMBIENTE.</summary>
    public enum EnumTipoAmbienteSfe
    {
        PRODUCCION = 1
    }

    /// <summary>Documento sector; se compara con WN_TIPDOCSECTOR (14: productos alcanzados por el ICE).</summary>
    public enum EnumTipoDocumentoSectorSfe
    {
        Otros = 14
    }

    /// <summary>Valores numéricos fijos del envío: el código de excepción de una factura que no va en línea.</summary>
    public enum EnumConstantesNumericasSfe
    {
        ValorEnumNoExiste = 1
    }

    /// <summary>Paso del envío que se anota en el seguimiento de mensajes de la factura.</summary>
    public enum EnumSfeEstadoProcesoLogSfe
    {
        DATOS_FACTURA_FALLIDOS = 4,
        SIAT_SIN_RESPUESTA = 5,
        LOG_SIN_MENSAJE_SIAT = 6
    }

    /// <summary>Código de respuesta del servicio cuando la factura aún no fue validada.</summary>
    public enum EnumSfeServicioCodigoRespuestaSfe : long
    {
        SIN_VALIDAR = 901
    }
}
