namespace FacturacionComun.Enums
{
    /// <summary>
    /// Códigos de respuesta de resultado de recepción de facturas y anulación recibidos por el servicio de recepción de compra venta
    /// </summary>
    public enum EnumCodigoRespuesta
    {
        /// <summary>
        /// Only 901 is not final; a pending reception must be queried again before its outcome is
        /// known.
        /// </summary>
        recPendiente = 901, //Pendiente: aún no se procesa la solicitud.
        recRechazada = 902, //Rechazada: se tienen errores bloqueantes, la factura no es válida.
        recProcesada = 903, //Recepción procesada .
        /// <summary>
        /// An observed invoice is still valid, so it must not be handled like 902.
        /// </summary>
        recObservada = 904, //Observada: se tienen errores no bloqueantes, la factura es válida pero tiene observaciones de validación.
        anuConfirmada = 905, //Anulación confirmada: se ha confirmado la anulación de la factura.
        anuRechazada = 906, //Anulación rechazada: se ha rechazado la anulación de factura, no se confirma la anulación de la factura.
        /// <summary>
        /// 907 and 909 come from the PIN step of cancellation, so a cancellation can end in states
        /// other than 905 or 906.
        /// </summary>
        anuPendienteConfirmacion = 907, //Anulación pendiente de confirmación: Se rechazó el pin en el proceso de anulación
        recValidada = 908, //Validación correcta de los items del artículo.
        anuProcesadoPin = 909, //Anulación procesada en el proceso de validación del Pin.
        solAnulacionExistente = 910, //Solicitud de anulación anterior existente con la información enviada.
    }
}
