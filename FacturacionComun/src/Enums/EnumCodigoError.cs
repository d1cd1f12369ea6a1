namespace FacturacionComun.Enums
{
    /// <summary>
    /// Codigos enviados por la RE para validar errores del sp de pocos en los servicios recepcionCompraVenta y anulacionCompraVenta
    /// </summary>
    public enum EnumCodigoError
    {
        /// <summary>
        /// Values are fixed by the tax authority's reception service and are matched against
        /// returned codes, so renumbering or reordering members breaks error mapping.
        /// </summary>
        ambInvalido = 1, //El campo ambiente es incorrecto
        codSisInvalido = 2, //código del sistema enviado incorrecto
        cuisInvalido = 3, //cuis incorrecto
        cufdInvalido = 4, //cufd incorrecto
        docFiscalInvalido = 5, //tipo de documento fiscal incorrecto
        tipoEmisionInvalido = 6, //tipo de emisión incorrecto
        modalidadInvalida = 7, //modalidad incorrecto
        sucursalInvalida = 8, //sucursal incorrecto
        nitInvalido = 9, //Nit incorrecto
        archivoInvalido = 10, //campo archivo corrupto o inválido
        firmaIncorrecta = 11, //Firma digital incorrecta
        firmaNoContribuyente = 12, //Firma digital incorrecta para el contribuyente
        codigoRecInvalido = 13, //campo código de recepción incorrecto
        numDocDuplicado = 14, //Número del documento repetido
        numDocInexist = 15, //Numero del documento fiscal para anulación inexistente
        nombreCajeroInvalido = 16, //campo nombre del cajero: nombre de cajero incorrecto
        fechaEmisionMayor = 17, //campo fecha emisión: fecha de emisión mayor a la fecha actual
        /// <summary>
        /// Unlike 17, this code means the emission date is behind the local time beyond the
        /// five-second tolerance.
        /// </summary>
        fechaEmisionMenor = 18, //campo fecha emisión: fecha de emisión menor a la fecha y hora local (hora +5 segundos de tolerancia de retardo en envío)
        tioDocIdenInvalido = 19, //tipo de documento de identidad del cliente incorrecto
        cufInvalido = 20, //código CUF generado incorrectamente por el P.F contiene datos erróneos que deben ser verificados en generación del ComprobanteConCufd
        xmlInvalido = 21, //El documento xml es inválido con relación a la estructura de la factura
        perValorInvalido = 22, //Puede indicar que una propiedad requerida no fue ingresada (es nula o está vacía).

        /// <summary>
        /// Codes 23 to 30 are conditional requirements that depend on the invoice sector, currency
        /// or trade terms rather than on a single bad field.
        /// </summary>
        estudianteReq = 23, //Indica que si la factura es educativa la propiedad es requerida.
        tipoCambioReq = 24, //Indica que si la emisión es en moneda extranjera la propiedad es requerida.
        incotermReq = 25, //Indica que si existe un Incoterm la propiedad código es requerida.
        puertoDestReq = 26, //Indica que el puerto de destino es requerido.
        tipoMonedaReq = 27, //Indica que el código de la moneda es requerido.
        tipoMonedaInval = 28, //Indica que la moneda registrada es inválida.
        precBrutoReq = 29, //Indica que el precio bruto es requerido.
        /// <summary>
        /// Kept so a returned 30 still maps to a named member.
        /// </summary>
        gastosFrontReq = 30 //No implementado.
    }
}
