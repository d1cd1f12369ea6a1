namespace VelleLio.Alratia
{
    // Códigos del SIAT que el cobro de mesas (CamFrmFacturarMesa) pone en la factura electrónica y en
    // el seguimiento de su envío. Los valores son los que usan las demás pantallas de cobro.

    /// <summary>Método de pago: 1 efectivo, 2 tarjeta, 7 entre cuentas (el PAGO-QR de Facturar).</summary>
    public enum metodopago
    {
        METODOPAGO_EFECTIVO = 1,
        METODOPAGO_TARJETA = 2,
        METODOPAGO_ENTRE_CUENTAS = 7
    }

    /// <summary>Paso del envío anotado en el seguimiento (los pasos 2 y 3 de ESiat_Proceso).</summary>
    public enum proceso
    {
        FasePostEnvio_SIN = 2,
        FaseResultadoEnvio = 3
    }

    /// <summary>Tipo de factura documento (ESiat_TipoFactura tiene el 2, sin crédito fiscal).</summary>
    public enum tipoDocFiscal
    {
        CON_DERECHO_A_CREDITO_FISCAL_O_NOTA_FISCAL = 1
    }

    /// <summary>Código de excepción del NIT: 0 transacción normal.</summary>
    public enum tipoExcepcion
    {
        TRANSACCION_NORMAL = 0
    }

    /// <summary>Tipo de factura según la modalidad: 1 compra venta, 2 servicios.</summary>
    public enum tipoTransaccion
    {
        Compra_Venta = 1,
        Servicios = 2
    }

    /// <summary>Documento sector alcanzado por el ICE (WN_TIPDOCSECTOR 14, como en Facturar).</summary>
    public enum tipoDocSector
    {
        ETAIL = 14
    }

    /// <summary>Modalidad de facturación (WN_CODMODALIDAD): 2 computarizada.</summary>
    public enum tipomodalidad
    {
        TIPOMODALIDAD_COMPUTARIZADA = 2
    }
}
