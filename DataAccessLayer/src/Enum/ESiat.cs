namespace DataAccessLayer.Enum.Facturacion_SFE
{
    /// <summary>Tipo de emisión de la factura (código SIAT).</summary>
    public enum ESiat_TipoEmision
    {
        EN_LINEA = 1,
        OFFLINE_SIN_COMUNICACION = 2
    }

    /// <summary>Tipo de factura documento (código SIAT).</summary>
    public enum ESiat_TipoFactura
    {
        TIPO_FACTURA_SIN_CREDITO_FISCAL = 2
    }

    /// <summary>Modalidad de la factura; se compara con WN_CODMODALIDAD.</summary>
    public enum ESiat_PFacturas
    {
        FACTURA_MANUAL = 1,
        FACTURA_INTERNET = 2,
        FACTURA_TARJETAS_PREIMPRESAS = 3
    }

    /// <summary>Si la factura se emitió sin comunicación con el SIAT.</summary>
    public enum ESiat_Confirmacion : byte
    {
        Inactivo = 0,
        Activo = 1
    }

    /// <summary>Paso del envío que se anota en el seguimiento de mensajes de la factura.</summary>
    public enum ESiat_Proceso
    {
        REGISTRO_DATOS_FACTURA = 1,
        VALIDACION_RESPUESTA_SIAT = 2,
        ALERTAS_RESPUESTA_SIAT = 3
    }

    /// <summary>Opción de grabación que se pasa a los procedimientos InsertUpdate.</summary>
    public enum ESiat_UpdateCommand
    {
        Add = 1
    }
}
