/*
 * Turns caller DTOs into request objects for the CompraVenta, CreditoDebito, Codigos, Operaciones
 * and Sincronizacion service types, plus CufRequest. The constructor reads the RecepcionFactura
 * configuration section once into fields. Each public method then copies DTO values into a new
 * request and adds the environment, modality, system code and company NIT from those fields. The
 * sales invoice and credit/debit note builders also build a header and a detail array, and the
 * sales builder derives its totals from the detail lines. No method assigns to the fields after
 * the constructor, so one instance can serve any number of calls in any order.
 */
using Microsoft.Extensions.Configuration;
using Operaciones;
using FacturacionGestor.Request;
using FacturacionPoco;
using FacturacionPoco.Computarizada;
using FacturacionPoco.Request;
using System;
using Sincronizacion;
using System.Collections.Generic;
using System.Linq;
using Codigos;
using CreditoDebito;

namespace FacturacionGestor.Utils
{
    /// <summary>
    /// Holds the configured company and system values and builds one request per call. The only
    /// state is the fields set in the constructor, and each method returns a new object.
    /// </summary>
    public class ObtenerRequest
    {
        /// <summary>
        /// Sent as the environment code by every builder except the two CUF builders, which have no
        /// such field.
        /// </summary>
        private readonly int _CodigoAmbiente;
        /// <summary>
        /// Sent by the invoice, cancellation, batch, CUF, code and registration builders. The
        /// event, point-of-sale query, point-of-sale closing and synchronisation builders do not
        /// send it.
        /// </summary>
        private readonly int _CodigoModalidad;
        /// <summary>
        /// Sent as the system code by every builder except the two CUF builders.
        /// </summary>
        private readonly string _CodigoSistema;
        /// <summary>
        /// Also used as nitEmisor in the sales and note headers. Convert.ToInt64 on a null string
        /// returns 0, so a missing key gives NIT 0 rather than an exception.
        /// </summary>
        private readonly string _NitEmpresa;
        /// <summary>
        /// Used by the package, mass, validation and status builders, and as TipoFactura in
        /// ObtenerCufRequest. The sales reception and both cancellations send fixed values instead.
        /// </summary>
        private readonly int _TipoFacturaDocumento;
        /// <summary>
        /// Sent unchanged as TipoFactura by the sales reception builder. The note builder starts
        /// from it and remaps a local copy.
        /// </summary>
        private int _TipoFactura;
        /// <summary>
        /// Used as the sector by the sales invoice and its related requests. Every note request
        /// sends the literal 24 instead.
        /// </summary>
        private int _CodigoDocumentoSector;
        /// <summary>
        /// Copied into Empresa only by the sales and note reception builders.
        /// </summary>
        private readonly int _Empresa;
        /// <summary>
        /// Copied as razonSocialEmisor into the sales and note headers. A missing key leaves it
        /// null, and no builder checks it.
        /// </summary>
        private readonly string _RazonSocialEmpresa;

        /// <summary>
        /// All values are read once here, so an instance keeps them even if the configuration is
        /// reloaded later.
        /// </summary>
        public ObtenerRequest(IConfiguration configuration, bool pPrueba = false)
        {
            // Missing keys come back as null, and Convert.ToInt32(null) yields 0. Non-numeric text
            // throws FormatException here, so bad configuration fails when the object is built.
            _CodigoAmbiente = Convert.ToInt32(configuration.GetSection("RecepcionFactura:CodigoAmbiente").Value);
            _CodigoDocumentoSector = Convert.ToInt32(configuration.GetSection("RecepcionFactura:CodigoDocumentoSector").Value);
            _CodigoModalidad = Convert.ToInt32(configuration.GetSection("RecepcionFactura:CodigoModalidad").Value);
            // These two stay as text. NitEmpresa is converted with Convert.ToInt64 in every
            // builder, so a non-numeric value only fails when a request is built.
            _CodigoSistema = configuration.GetSection("RecepcionFactura:CodigoSistema").Value;
            _NitEmpresa = configuration.GetSection("RecepcionFactura:NitEmpresa").Value;
            // TipoFacturaDocumento, TipoFactura and Empresa follow the same rule as the first
            // three integers: missing gives 0, non-numeric text throws here.
            _TipoFacturaDocumento = Convert.ToInt32(configuration.GetSection("RecepcionFactura:TipoFacturaDocumento").Value);
            _TipoFactura = Convert.ToInt32(configuration.GetSection("RecepcionFactura:TipoFactura").Value);
            _Empresa = Convert.ToInt32(configuration.GetSection("RecepcionFactura:Empresa").Value);
            // Unlike the integers, a missing name does not fail at any point and is sent as null.
            _RazonSocialEmpresa = configuration.GetSection("RecepcionFactura:RazonSocialEmpresa").Value;
        }

        /// <summary>
        /// Builds a credit/debit note reception request. The note invoice type and sector are kept
        /// in locals, so _TipoFactura and _CodigoDocumentoSector keep their configured values.
        /// </summary>
        public CompDebitoCreditoRecepcionRequest ObtenerNotaCredDebRecepcionRequest(NotaCreditoDebitoRequestDto pNotaCredDebRequestDto)
        {
            // The three checks run in order on the same value: 1 becomes 4, then 2 or 6 becomes 5.
            // A value already turned into 4 or 5 matches none of the later checks, so one call
            // never remaps twice.
            int TipoFacturaNota = _TipoFactura;
            // Traced: configured 1 sends 4, 2 sends 5, 6 sends 5, and any other value, such as 3,
            // is sent as configured.
            if (TipoFacturaNota == 1)
            {
                TipoFacturaNota = 4;
            }

            if (TipoFacturaNota == 2)
            {
                TipoFacturaNota = 5;
            }

            if (TipoFacturaNota == 6)
            {
                TipoFacturaNota = 5;
            }

            // The note sector is used only for this request.
            int SectorNota = 24;

            decimal Total = 0;


            // A null detalle collection throws here before any header is built.
            foreach (var item in pNotaCredDebRequestDto.notaCreditoDebito.detalle)
            {

                Total = Total + item.subTotal;
            }
            Total = decimal.Round(Total, 2);

            // Every header amount, including montoTotalOriginal and montoTotalDevuelto, is copied
            // from the DTO header as given and not derived from the detail lines. fechaEmision
            // takes the request's fechaEnvio, and fechaEmisionFactura keeps the date of the
            // original invoice from the header.
            notaFiscalComputarizadaCreditoDebitoCabecera Cabecera = new()
            {
                codigoCliente = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.codigoCliente,
                codigoDocumentoSector = SectorNota,

                codigoExcepcion = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.codigoExcepcion,
                codigoPuntoVenta = pNotaCredDebRequestDto.codigoPuntoVenta,
                codigoSucursal = pNotaCredDebRequestDto.codigoSucursal,
                codigoTipoDocumentoIdentidad = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.codigoTipoDocumentoIdentidad,
                complemento = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.complemento,
                cuf = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.cuf,
                cufd = pNotaCredDebRequestDto.cufd,
                direccion = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.direccion,
                fechaEmision = pNotaCredDebRequestDto.fechaEnvio,
                fechaEmisionFactura = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.fechaEmisionFactura,
                leyenda = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.leyenda,
                montoTotalOriginal = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.montoTotalOriginal,
                montoTotalDevuelto = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.montoTotalDevuelto,
                montoDescuentoCreditoDebito = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.montoDescuentoCreditoDebito,
                montoEfectivoCreditoDebito = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.montoEfectivoCreditoDebito,
                municipio = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.municipio,
                nitEmisor = Convert.ToInt64(_NitEmpresa),
                nombreRazonSocial = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.nombreRazonSocial,
                numeroDocumento = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.numeroDocumento,
                numeroFactura = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.numeroFactura,
                numeroAutorizacionCuf = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.numeroAutorizacionCuf,
                numeroNotaCreditoDebito = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.numeroNotaCreditoDebito,
                razonSocialEmisor = _RazonSocialEmpresa,
                telefono = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.telefono,
                usuario = pNotaCredDebRequestDto.notaCreditoDebito.cabecera.usuario
            };


            // Built in a second pass over the same detalle collection.
            var listaDetalles = new List<notaFiscalComputarizadaCreditoDebitoDetalle>();

            // One detail entry per input line, in input order. An empty detalle gives an empty
            // array, not null.
            foreach (var item in pNotaCredDebRequestDto.notaCreditoDebito.detalle)
            {
                // codigoProductoSin, unidadMedida and codigoDetalleTransaccion are turned into
                // text with ToString here, while the sales detail assigns its codes directly. The
                // other values, including subTotal, are copied unchanged.
                notaFiscalComputarizadaCreditoDebitoDetalle NotaCredDebRegs = new()
                {
                    actividadEconomica = item.actividadEconomica,
                    cantidad = item.cantidad,
                    codigoProducto = item.codigoProducto,
                    codigoProductoSin = item.codigoProductoSin.ToString(),
                    descripcion = item.descripcion,
                    montoDescuento = item.montoDescuento,
                    precioUnitario = item.precioUnitario,
                    subTotal = item.subTotal,
                    unidadMedida = item.unidadMedida.ToString(),
                    codigoDetalleTransaccion = item.codigoDetalleTransaccion.ToString()

                };
                listaDetalles.Add(NotaCredDebRegs);
            }

            // The header and detail array are set as Factura of the returned request. That request
            // leaves archivo and hashArchivo null and sends the remapped TipoFacturaNota, not
            // _TipoFactura.
            notaFiscalComputarizadaCreditoDebito notaFiscal = new()
            {
                cabecera = Cabecera,
                detalle = listaDetalles.ToArray()
            };

            // The document type is fixed at 3 for notes and does not come from configuration.
            return new CompDebitoCreditoRecepcionRequest()
            {
                archivo = null,
                codigoAmbiente = _CodigoAmbiente,
                hashArchivo = null,
                codigoDocumentoSector = SectorNota,
                codigoEmision = pNotaCredDebRequestDto.codigoEmision,
                codigoModalidad = _CodigoModalidad,
                codigoPuntoVenta = pNotaCredDebRequestDto.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pNotaCredDebRequestDto.codigoSucursal,
                cufd = pNotaCredDebRequestDto.cufd,
                cuis = pNotaCredDebRequestDto.cuis,
                Empresa = _Empresa,
                fechaEnvio = pNotaCredDebRequestDto.fechaEnvio,
                nit = Convert.ToInt64(_NitEmpresa),
                tipoFacturaDocumento = 3,
                CodigoControl = pNotaCredDebRequestDto.codigoControl,
                Factura = notaFiscal,
                TipoFactura = TipoFacturaNota,
            };
        }

        /// <summary>
        /// Cancels a credit/debit note. The emission code is fixed at 1 and the reason code at 2.
        /// The sector is sent as the literal 24.
        /// </summary>
        public CreditoDebito.solicitudAnulacion ObtenerAnulacionNotaRequest(AnulacionRequestDto pAnulacionRequestDto)
        {
            // Only the branch, point of sale, cuf, cufd and cuis come from the caller, so the
            // reason code cannot be chosen per call. The sales counterpart,
            // ObtenerAnulacionRequest, differs in sector and document type but keeps the same
            // emission and reason codes.
            return new CreditoDebito.solicitudAnulacion()
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoDocumentoSector = 24,
                codigoEmision = 1,
                codigoModalidad = _CodigoModalidad,
                codigoMotivo = 2,
                codigoPuntoVenta = pAnulacionRequestDto.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pAnulacionRequestDto.codigoSucursal,
                cuf = pAnulacionRequestDto.cuf,
                cufd = pAnulacionRequestDto.cufd,
                cuis = pAnulacionRequestDto.cuis,
                nit = Convert.ToInt64(_NitEmpresa),
                tipoFacturaDocumento = 3
            };
        }

        /// <summary>
        /// Builds a computerised sales invoice request. The header totals are derived from the
        /// detail lines, and any total supplied in the header is not read.
        /// </summary>
        public ComputarizadaRecepcionRequest ObtenerComputarizadaRecepcionRequest(CompraVentaRequestDto pCompraVentaRequestDto)
        {
            // The total is the sum of the line subTotals, rounded once after summing. For example,
            // 10.005 + 5.00 = 15.005, and decimal.Round uses banker's rounding, so the result is
            // 15.00.
            decimal Total = 0;


            // A null detalle throws NullReferenceException here. An empty one leaves Total at 0,
            // so montoTotal becomes minus descuentoAdicional.
            foreach (var item in pCompraVentaRequestDto.factura.detalle)
            {

                Total = Total + item.subTotal;
            }


            // A card number is parsed only for payment methods 2 and 10, and stays null otherwise.
            // Non-numeric text throws FormatException here. Parsing to long drops any leading
            // zeros, so later digit slicing works on the shortened number.
            long? NumeroTarjeta = pCompraVentaRequestDto.factura.cabecera.codigoMetodoPago == 2 || pCompraVentaRequestDto.factura.cabecera.codigoMetodoPago == 10 ? Convert.ToInt64(pCompraVentaRequestDto.factura.cabecera.numeroTarjeta) : null;
            // Rounded before the header is built, so each derived amount below starts from a
            // two-decimal sum.
            Total = decimal.Round(Total, 2);
            // The derived amounts subtract the unrounded descuentoAdicional and round each result
            // once. For example, Total 100.00, descuentoAdicional 10.50 and montoGiftCard 20.00
            // give montoTotal 89.50, montoTotalMoneda 89.50 and montoTotalSujetoIva 69.50.
            // montoTotalMoneda always equals montoTotal, whatever tipoCambio holds. The sector
            // comes from configuration and fechaEmision from the request's fechaEnvio.
            facturaComputarizadaCompraVentaCabecera Cabecera = new()
            {
                descuentoAdicional = decimal.Round(pCompraVentaRequestDto.factura.cabecera.descuentoAdicional, 2),
                cafc = pCompraVentaRequestDto.factura.cabecera.cafc,
                codigoCliente = pCompraVentaRequestDto.factura.cabecera.codigoCliente,
                codigoDocumentoSector = _CodigoDocumentoSector,

                codigoExcepcion = pCompraVentaRequestDto.factura.cabecera.codigoExcepcion,
                codigoMetodoPago = pCompraVentaRequestDto.factura.cabecera.codigoMetodoPago,
                codigoMoneda = pCompraVentaRequestDto.factura.cabecera.codigoMoneda,
                codigoPuntoVenta = pCompraVentaRequestDto.codigoPuntoVenta,
                codigoSucursal = pCompraVentaRequestDto.codigoSucursal,
                codigoTipoDocumentoIdentidad = pCompraVentaRequestDto.factura.cabecera.codigoTipoDocumentoIdentidad,
                complemento = pCompraVentaRequestDto.factura.cabecera.complemento,
                cuf = pCompraVentaRequestDto.factura.cabecera.cuf,
                cufd = pCompraVentaRequestDto.cufd,
                direccion = pCompraVentaRequestDto.factura.cabecera.direccion,
                fechaEmision = pCompraVentaRequestDto.fechaEnvio,
                leyenda = pCompraVentaRequestDto.factura.cabecera.leyenda,
                montoGiftCard = pCompraVentaRequestDto.factura.cabecera.montoGiftCard,
                montoTotal = decimal.Round(Total - pCompraVentaRequestDto.factura.cabecera.descuentoAdicional, 2),
                montoTotalMoneda = decimal.Round(Total - pCompraVentaRequestDto.factura.cabecera.descuentoAdicional, 2),
                montoTotalSujetoIva = decimal.Round(Total - pCompraVentaRequestDto.factura.cabecera.descuentoAdicional - pCompraVentaRequestDto.factura.cabecera.montoGiftCard, 2),
                municipio = pCompraVentaRequestDto.factura.cabecera.municipio,
                nitEmisor = Convert.ToInt64(_NitEmpresa),
                nombreRazonSocial = pCompraVentaRequestDto.factura.cabecera.nombreRazonSocial,
                numeroDocumento = pCompraVentaRequestDto.factura.cabecera.numeroDocumento,
                numeroFactura = pCompraVentaRequestDto.factura.cabecera.numeroFactura,
                numeroTarjeta = NumeroTarjeta,
                razonSocialEmisor = _RazonSocialEmpresa,
                telefono = pCompraVentaRequestDto.factura.cabecera.telefono,
                tipoCambio = pCompraVentaRequestDto.factura.cabecera.tipoCambio,
                usuario = pCompraVentaRequestDto.factura.cabecera.usuario
            };

            // Filled in a second pass over the same detail lines that were summed above, so the
            // header total and the detail array match line for line.
            var listaDetalles = new List<facturaComputarizadaCompraVentaDetalle>();

            // The input detail values are copied as they are. Their subTotals are not checked
            // against cantidad × precioUnitario minus the discount.
            foreach (var item in pCompraVentaRequestDto.factura.detalle)
            {
                // codigoProductoSin and unidadMedida are assigned without conversion, unlike the
                // note detail, and numeroImei and numeroSerie are passed through as given.
                facturaComputarizadaCompraVentaDetalle CompraVentaRegs = new()
                {
                    actividadEconomica = item.actividadEconomica,
                    cantidad = item.cantidad,
                    codigoProducto = item.codigoProducto,
                    codigoProductoSin = item.codigoProductoSin,
                    descripcion = item.descripcion,
                    montoDescuento = item.montoDescuento,
                    numeroImei = item.numeroImei,
                    numeroSerie = item.numeroSerie,
                    precioUnitario = item.precioUnitario,
                    subTotal = item.subTotal,
                    unidadMedida = item.unidadMedida
                };
                // Lines keep their input order, and duplicate lines are kept.
                listaDetalles.Add(CompraVentaRegs);
            }

            // Wraps the header and the detail array. The card slices below are computed after
            // this, but they only travel in the outer request, not inside Factura.
            facturaComputarizadaCompraVenta Factura = new()
            {
                cabecera = Cabecera,
                detalle = listaDetalles.ToArray()
            };
            // The first and last four digits are taken from the parsed card number, under the same
            // method 2 or 10 condition as above. A number with fewer than four digits throws
            // ArgumentOutOfRangeException in Substring and in the range slice. For example,
            // 4111222233334444 gives "4111" and "4444".
            var InicioTarjeta = pCompraVentaRequestDto.factura.cabecera.codigoMetodoPago == 2 || pCompraVentaRequestDto.factura.cabecera.codigoMetodoPago == 10 ? NumeroTarjeta.ToString().Substring(0, 4) : null;
            // For every other payment method, InicioTarjeta, FinTarjeta and the header's
            // numeroTarjeta are all null. The returned request leaves archivo and hashArchivo null
            // and sends _TipoFactura without the remapping the note builder applies.
            var FinTarjeta = pCompraVentaRequestDto.factura.cabecera.codigoMetodoPago == 2 || pCompraVentaRequestDto.factura.cabecera.codigoMetodoPago == 10 ? NumeroTarjeta.ToString()[^4..] : null;
            // The document type is fixed at 1 for sales invoices, while the batch and status
            // builders use the configured _TipoFacturaDocumento.
            return new ComputarizadaRecepcionRequest()
            {
                archivo = null,
                codigoAmbiente = _CodigoAmbiente,
                hashArchivo = null,
                CodigoControl = pCompraVentaRequestDto.codigoControl,
                codigoDocumentoSector = _CodigoDocumentoSector,
                codigoEmision = pCompraVentaRequestDto.codigoEmision,
                codigoModalidad = _CodigoModalidad,
                codigoPuntoVenta = pCompraVentaRequestDto.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pCompraVentaRequestDto.codigoSucursal,
                cufd = pCompraVentaRequestDto.cufd,
                cuis = pCompraVentaRequestDto.cuis,
                Empresa = _Empresa,
                Factura = Factura,
                fechaEnvio = pCompraVentaRequestDto.fechaEnvio,
                FinTarjeta = FinTarjeta,
                InicioTarjeta = InicioTarjeta,
                nit = Convert.ToInt64(_NitEmpresa),
                TipoFactura = _TipoFactura,
                tipoFacturaDocumento = 1
            };
        }

        /// <summary>
        /// Cancels a sales invoice with the configured _CodigoDocumentoSector.
        /// </summary>
        public CompraVenta.solicitudAnulacion ObtenerAnulacionRequest(AnulacionRequestDto pAnulacionRequestDto)
        {
            // Shares emission code 1 and reason code 2 with the note cancellation. It differs by
            // taking the configured sector and fixed document type 1, so it matches the sales
            // reception request rather than the batch builders, which send _TipoFacturaDocumento.
            return new CompraVenta.solicitudAnulacion()
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoDocumentoSector = _CodigoDocumentoSector,
                codigoEmision = 1,
                codigoModalidad = _CodigoModalidad,
                codigoMotivo = 2,
                codigoPuntoVenta = pAnulacionRequestDto.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pAnulacionRequestDto.codigoSucursal,
                cuf = pAnulacionRequestDto.cuf,
                cufd = pAnulacionRequestDto.cufd,
                cuis = pAnulacionRequestDto.cuis,
                nit = Convert.ToInt64(_NitEmpresa),
                tipoFacturaDocumento = 1
            };
        }

        /// <summary>
        /// A mass submission uses emission code 3. The invoices travel in ListaFacturas. archivo
        /// and hashArchivo are left null here, so they must be filled in before sending.
        /// </summary>
        public CompraVentaRecepcionMasivaRequest ObtenerRecepcionMasivaRequest(CompraVentaRecepcionMasivaRequestDto pCompraVentaRecepcionMasivaRequestDto)
        {
            // cantidadFacturas is taken from the DTO and is not counted from listaFacturas.
            // Branch, point of sale, CUFD, CUIS and send date come from the DTO's own
            // solicitudRecepcion, not from the outer DTO.
            var solicitudRecepcion = new CompraVenta.solicitudRecepcionMasiva()
            {
                archivo = null,
                codigoAmbiente = _CodigoAmbiente,
                hashArchivo = null,
                cantidadFacturas = pCompraVentaRecepcionMasivaRequestDto.solicitudRecepcion.cantidadFacturas,
                codigoDocumentoSector = _CodigoDocumentoSector,
                codigoEmision = 3,
                codigoModalidad = _CodigoModalidad,
                codigoPuntoVenta = pCompraVentaRecepcionMasivaRequestDto.solicitudRecepcion.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pCompraVentaRecepcionMasivaRequestDto.solicitudRecepcion.codigoSucursal,
                cufd = pCompraVentaRecepcionMasivaRequestDto.solicitudRecepcion.cufd,
                cuis = pCompraVentaRecepcionMasivaRequestDto.solicitudRecepcion.cuis,
                fechaEnvio = pCompraVentaRecepcionMasivaRequestDto.solicitudRecepcion.fechaEnvio,
                nit = Convert.ToInt64(_NitEmpresa),
                tipoFacturaDocumento = _TipoFacturaDocumento
            };

            // ListaFacturas is assigned from the DTO without conversion or checks, beside the
            // solicitud built above.
            return new CompraVentaRecepcionMasivaRequest()
            {
                ListaFacturas = pCompraVentaRecepcionMasivaRequestDto.listaFacturas,
                solicitudRecepcion = solicitudRecepcion
            };
        }

        /// <summary>
        /// A package submission uses emission code 2 and, unlike the mass one, carries cafc and the
        /// event code for offline issuing.
        /// </summary>
        public CompraVentaRecepcionPaqueteRequest ObtenerRecepcionPaqueteRequest(CompraVentaRecepcionPaqueteRequestDto pCompraVentaRecepcionPaqueteRequestDto)
        {
            // Apart from emission code 2 and the added cafc and codigoEvento, every field is
            // filled the same way as in ObtenerRecepcionMasivaRequest, including cantidadFacturas
            // taken as given.
            var solicitudRecepcion = new CompraVenta.solicitudRecepcionPaquete
            {
                archivo = null,
                codigoAmbiente = _CodigoAmbiente,
                hashArchivo = null,
                cantidadFacturas = pCompraVentaRecepcionPaqueteRequestDto.solicitudRecepcion.cantidadFacturas,
                codigoDocumentoSector = _CodigoDocumentoSector,
                codigoEmision = 2,
                codigoModalidad = _CodigoModalidad,
                codigoPuntoVenta = pCompraVentaRecepcionPaqueteRequestDto.solicitudRecepcion.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pCompraVentaRecepcionPaqueteRequestDto.solicitudRecepcion.codigoSucursal,
                cufd = pCompraVentaRecepcionPaqueteRequestDto.solicitudRecepcion.cufd,
                cuis = pCompraVentaRecepcionPaqueteRequestDto.solicitudRecepcion.cuis,
                fechaEnvio = pCompraVentaRecepcionPaqueteRequestDto.solicitudRecepcion.fechaEnvio,
                nit = Convert.ToInt64(_NitEmpresa),
                tipoFacturaDocumento = _TipoFacturaDocumento,
                cafc = pCompraVentaRecepcionPaqueteRequestDto.solicitudRecepcion.cafc,
                codigoEvento = pCompraVentaRecepcionPaqueteRequestDto.solicitudRecepcion.codigoEvento
            };

            // Pairs the invoice list with the solicitud in the same shape as the mass request.
            return new CompraVentaRecepcionPaqueteRequest()
            {
                ListaFacturas = pCompraVentaRecepcionPaqueteRequestDto.listaFacturas,
                solicitudRecepcion = solicitudRecepcion
            };
        }

        /// <summary>
        /// Validates a submitted package or mass batch by its reception code. The emission code is
        /// fixed at 2, even for a batch sent as mass with code 3.
        /// </summary>
        public CompraVenta.solicitudValidacionRecepcion ObtenerValidacionRecepcionRequest(ValidacionPaqueteMasivaRequestDto pValidacionPaqueteMasivaRequestDto)
        {
            // codigoRecepcion from the DTO names the batch to check. The request sends no send
            // date, invoice count, archivo or hash.
            return new CompraVenta.solicitudValidacionRecepcion
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoDocumentoSector = _CodigoDocumentoSector,
                codigoEmision = 2,
                codigoModalidad = _CodigoModalidad,
                codigoPuntoVenta = pValidacionPaqueteMasivaRequestDto.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pValidacionPaqueteMasivaRequestDto.codigoSucursal,
                cufd = pValidacionPaqueteMasivaRequestDto.cufd,
                cuis = pValidacionPaqueteMasivaRequestDto.cuis,
                nit = Convert.ToInt64(_NitEmpresa),
                tipoFacturaDocumento = _TipoFacturaDocumento,
                codigoRecepcion = pValidacionPaqueteMasivaRequestDto.codigoRecepcion
            };
        }

        /// <summary>
        /// Queries the status of a single invoice by cuf. The emission code is fixed at 1.
        /// </summary>
        public CompraVenta.solicitudVerificacionEstado ObtenerSolicitudVerificacionEstadoRequest(VerificacionFacturaRequestDto pVerificacionFacturaRequestDto)
        {
            // The cuf from the DTO names the invoice, and the configured sector and
            // _TipoFacturaDocumento are sent with it. No send date is included.
            return new CompraVenta.solicitudVerificacionEstado()
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoDocumentoSector = _CodigoDocumentoSector,
                codigoEmision = 1,
                codigoModalidad = _CodigoModalidad,
                codigoPuntoVenta = pVerificacionFacturaRequestDto.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pVerificacionFacturaRequestDto.codigoSucursal,
                cufd = pVerificacionFacturaRequestDto.cufd,
                cuis = pVerificacionFacturaRequestDto.cuis,
                nit = Convert.ToInt64(_NitEmpresa),
                tipoFacturaDocumento = _TipoFacturaDocumento,
                cuf = pVerificacionFacturaRequestDto.cuf
            };
        }

        /// <summary>
        /// The CUF TipoFactura takes the configured document type, not _TipoFactura.
        /// </summary>
        public CufRequest ObtenerCufRequest(CufRequestDto pCufRequestDto)
        {
            // Only the fields listed here are set. Environment and system code do not take part,
            // and CodigoEmision comes from the caller rather than a fixed code.
            return new CufRequest()
            {
                CodigoControl = pCufRequestDto.CodigoControl,
                CodigoDocumentoSector = _CodigoDocumentoSector,
                CodigoEmision = pCufRequestDto.CodigoEmision,
                CodigoModalidad = _CodigoModalidad,
                CodigoPuntoVenta = pCufRequestDto.CodigoPuntoVenta,
                CodigoSucursal = pCufRequestDto.CodigoSucursal,
                FechaEnvio = pCufRequestDto.FechaEnvio,
                Nit = Convert.ToInt64(_NitEmpresa),
                NumeroFactura = pCufRequestDto.NumeroFactura,
                TipoFactura = _TipoFacturaDocumento,
                
            };
        }

        /// <summary>
        /// For notes, the sector is 24 and the document type is fixed at 3,
        /// matching the note reception request.
        /// </summary>
        public CufRequest ObtenerCufNotaRequest(CufRequestDto pCufRequestDto)
        {
            // Apart from the fixed sector and type, every value comes from the same sources as
            // ObtenerCufRequest: modality and NIT from configuration, and the rest from the DTO.
            return new CufRequest()
            {
                CodigoControl = pCufRequestDto.CodigoControl,
                CodigoDocumentoSector = 24,
                CodigoEmision = pCufRequestDto.CodigoEmision,
                CodigoModalidad = _CodigoModalidad,
                CodigoPuntoVenta = pCufRequestDto.CodigoPuntoVenta,
                CodigoSucursal = pCufRequestDto.CodigoSucursal,
                FechaEnvio = pCufRequestDto.FechaEnvio,
                Nit = Convert.ToInt64(_NitEmpresa),
                NumeroFactura = pCufRequestDto.NumeroFactura,
                TipoFactura = 3
            };
        }

        /// <summary>
        /// Asks for a CUFD for one branch and point of sale, using the CUIS the caller already
        /// holds. Unlike the invoice requests, it sends no sector, document type or send date.
        /// </summary>
        public Codigos.solicitudCufd ObtenerCufdRequest(CufdRequestDto pCufdRequestDto)
        {
            // Environment, modality, system code and NIT come from configuration. Branch, point of
            // sale and CUIS come from the DTO.
            return new Codigos.solicitudCufd()
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoModalidad = _CodigoModalidad,
                codigoPuntoVenta = pCufdRequestDto.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pCufdRequestDto.codigoSucursal,
                cuis = pCufdRequestDto.cuis,
                nit = Convert.ToInt64(_NitEmpresa)
            };
        }

        /// <summary>
        /// Each item asks for a CUFD for one branch and point of sale. Duplicates are passed on as
        /// they are, and an empty list gives an empty array.
        /// </summary>
        public Codigos.solicitudCufdMasivo ObtenerCufdListaRequest(CufdListaRequestDto pCufdListaRequestDto)
        {

            // Collects one item per entry of listaCufd, each carrying its own CUIS.
            var ListaSolicitudCufd = new List<solicitudListaCufdDto>();

            // A null listaCufd throws here before any request is built.
            foreach (var item in pCufdListaRequestDto.listaCufd)
            {
                // Each item sets codigoPuntoVentaSpecified to true, so its point of sale is always
                // marked as present.
                solicitudListaCufdDto Regs = new solicitudListaCufdDto
                {
                    codigoPuntoVenta = item.codigoPuntoVenta,
                    codigoPuntoVentaSpecified = true,
                    codigoSucursal = item.codigoSucursal,
                    cuis = item.cuis
                };
                ListaSolicitudCufd.Add(Regs);
            }

            // The environment, modality, system code and NIT appear once for the whole batch,
            // while branch, point of sale and CUIS vary per item in datosSolicitud.
            return new Codigos.solicitudCufdMasivo
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoModalidad = _CodigoModalidad,
                codigoSistema = _CodigoSistema,
                nit = Convert.ToInt64(_NitEmpresa),
                datosSolicitud = ListaSolicitudCufd.ToArray()
            };
        }

        /// <summary>
        /// Requests a CUIS for one branch and point of sale. The request has no cuis field, since
        /// that is the code being asked for.
        /// </summary>
        public Codigos.solicitudCuis ObtenerCuisRequest(CuisRequestDto pCuisRequestDto)
        {
            // The branch and point of sale come from the DTO, and the other four values come from
            // configuration.
            return new Codigos.solicitudCuis()
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoModalidad = _CodigoModalidad,
                codigoPuntoVenta = pCuisRequestDto.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pCuisRequestDto.codigoSucursal,
                nit = Convert.ToInt64(_NitEmpresa)
            };
        }

        /// <summary>
        /// The mass CUIS request sends only branch and point of sale per item, with no CUIS,
        /// because it is the code being requested.
        /// </summary>
        public Codigos.solicitudCuisMasivoSistemas ObtenerCuisMasivoRequest(CuisListaRequestDto pCuisListaRequestDto)
        {

            // Holds one item per entry of cuisRequestDtos, in input order.
            var ListaSolicitudCuis = new List<solicitudListaCuisDto>();

            // A null cuisRequestDtos throws here. Duplicate branch and point-of-sale pairs are
            // passed on as they are.
            foreach (var item in pCuisListaRequestDto.cuisRequestDtos)
            {
                // Unlike the CUFD list items, these do not set codigoPuntoVentaSpecified.
                solicitudListaCuisDto Regs = new solicitudListaCuisDto
                {
                    codigoPuntoVenta = item.codigoPuntoVenta,
                    codigoSucursal = item.codigoSucursal
                };
                ListaSolicitudCuis.Add(Regs);
            }

            // Shares the same four configured header values as the CUFD batch and differs only in
            // the item type.
            return new Codigos.solicitudCuisMasivoSistemas
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoModalidad = _CodigoModalidad,
                codigoSistema = _CodigoSistema,
                nit = Convert.ToInt64(_NitEmpresa),
                datosSolicitud = ListaSolicitudCuis.ToArray()
            };
        }

        /// <summary>
        /// Registers a new point of sale under a branch. No codigoPuntoVenta is sent. The type
        /// code, name and description come from the DTO together with the CUIS that authorises the
        /// call.
        /// </summary>
        public solicitudRegistroPuntoVenta ObtenerRegistroPuntoVentaRequest(RegistroPuntoVentaRequestDto pRegistroPuntoVentaRequestDto)
        {
            // Uses the fully qualified Operaciones type, while the return type relies on the using
            // directive. Both name the same class.
            return new Operaciones.solicitudRegistroPuntoVenta
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoModalidad = _CodigoModalidad,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pRegistroPuntoVentaRequestDto.codigoSucursal,
                codigoTipoPuntoVenta = pRegistroPuntoVentaRequestDto.codigoTipoPuntoVenta,
                cuis = pRegistroPuntoVentaRequestDto.cuis,
                descripcion = pRegistroPuntoVentaRequestDto.descripcion,
                nit = Convert.ToInt64(_NitEmpresa),
                nombrePuntoVenta = pRegistroPuntoVentaRequestDto.nombrePuntoVenta
            };
        }

        /// <summary>
        /// Builds the system closing request for one branch and point of sale, authorised by the
        /// caller's CUIS.
        /// </summary>
        public solicitudOperaciones ObtenerCierreSistemaRequest(CierreSistemaRequestDto pCierreSistemaRequestDto)
        {
            // Both the modality code and codigoPuntoVentaSpecified are set here, unlike the
            // point-of-sale closing request.
            return new Operaciones.solicitudOperaciones()
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoModalidad = _CodigoModalidad,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pCierreSistemaRequestDto.codigoSucursal,
                cuis = pCierreSistemaRequestDto.cuis,
                nit = Convert.ToInt64(_NitEmpresa),
                codigoPuntoVenta = pCierreSistemaRequestDto.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true
            };
        }

        /// <summary>
        /// fechaEvento is parsed with Convert.ToDateTime under the current culture. A null string
        /// gives DateTime.MinValue, and an unparsable one throws FormatException.
        /// </summary>
        public solicitudConsultaEvento ObtenerConsultaEventoRequest(ConsultaEventoRequestDto pConsultaEventoRequestDto)
        {
            // No modality code is sent. The cufd and the parsed event date are the only fields
            // beyond the shared branch, point of sale and CUIS.
            return new solicitudConsultaEvento()
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pConsultaEventoRequestDto.codigoSucursal,
                cuis = pConsultaEventoRequestDto.cuis,
                nit = Convert.ToInt64(_NitEmpresa),
                codigoPuntoVenta = pConsultaEventoRequestDto.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                cufd = pConsultaEventoRequestDto.cufd,
                fechaEvento = Convert.ToDateTime(pConsultaEventoRequestDto.fechaEvento)
            };
        }

        /// <summary>
        /// This overload takes a point-of-sale query DTO despite the event-query name, and needs
        /// only the branch and CUIS.
        /// </summary>
        public solicitudConsultaPuntoVenta ObtenerConsultaEventoRequest(ConsultaPuntoVentaDto pConsultaPuntoVentaDto)
        {
            // Sends no point of sale, modality or CUFD, because the query lists the points of sale
            // of a branch.
            return new Operaciones.solicitudConsultaPuntoVenta()
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pConsultaPuntoVentaDto.codigoSucursal,
                cuis = pConsultaPuntoVentaDto.cuis,
                nit = Convert.ToInt64(_NitEmpresa)
            };
        }

        /// <summary>
        /// Registers an event window for a branch and point of sale. The start and end dates are
        /// copied without conversion, unlike the event query, which parses its date from text.
        /// </summary>
        public solicitudEventoSignificativo ObtenerRegistroEventoSignificativoRequest(RegistroEventoSignificativoRequestDto pRegistroEventoSignificativoRequestDto)
        {
            // cufd and cufdEvento are separate DTO values and are copied to separate fields, so
            // the caller supplies both codes.
            return new solicitudEventoSignificativo()
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pRegistroEventoSignificativoRequestDto.codigoSucursal,
                cuis = pRegistroEventoSignificativoRequestDto.cuis,
                nit = Convert.ToInt64(_NitEmpresa),
                codigoPuntoVenta = pRegistroEventoSignificativoRequestDto.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                cufd = pRegistroEventoSignificativoRequestDto.cufd,
                fechaHoraFinEvento = pRegistroEventoSignificativoRequestDto.fechaHoraFinEvento,
                codigoMotivoEvento = pRegistroEventoSignificativoRequestDto.codigoMotivoEvento,
                cufdEvento = pRegistroEventoSignificativoRequestDto.cufdEvento,
                descripcion = pRegistroEventoSignificativoRequestDto.descripcion,
                fechaHoraInicioEvento = pRegistroEventoSignificativoRequestDto.fechaHoraInicioEvento
            };
        }

        /// <summary>
        /// Unlike the other point-of-sale requests, this one does not set
        /// codigoPuntoVentaSpecified.
        /// </summary>
        public solicitudCierrePuntoVenta ObtenerCierrePuntoVentaRequest(CierrePuntoVentaRequestDto pCierrePuntoVentaRequestDto)
        {
            // Sends no modality code. codigoPuntoVenta is set, but its Specified flag is left at
            // its default.
            return new Operaciones.solicitudCierrePuntoVenta()
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pCierrePuntoVentaRequestDto.codigoSucursal,
                cuis = pCierrePuntoVentaRequestDto.cuis,
                nit = Convert.ToInt64(_NitEmpresa),
                codigoPuntoVenta = pCierrePuntoVentaRequestDto.codigoPuntoVenta
            };
        }

        /// <summary>
        /// The customer NIT is converted to long, so non-numeric input throws and leading zeros are
        /// lost.
        /// </summary>
        public solicitudVerificarNit ObtenerVerificaNitClienteRequest(VerificaNitClienteRequestDto pVerificaNitClienteRequestDto)
        {
            // The company NIT goes in nit, while nitParaVerificacion carries the customer number
            // being checked. Both are converted to long here.
            return new solicitudVerificarNit()
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pVerificaNitClienteRequestDto.codigoSucursal,
                cuis = pVerificaNitClienteRequestDto.cuis,
                nit = Convert.ToInt64(_NitEmpresa),
                codigoModalidad = _CodigoModalidad,
                nitParaVerificacion = Convert.ToInt64(pVerificaNitClienteRequestDto.nitParaVerificacion)
            };
        }

        /// <summary>
        /// Synchronisation requests carry no modality code, only environment, system, branch, point
        /// of sale and CUIS.
        /// </summary>
        public solicitudSincronizacion ObtenerSincronizacionRequest(SincronizacionRequestDto pSincronizacionRequestDto)
        {
            // Carries the point of sale with codigoPuntoVentaSpecified set to true. No cufd or
            // date is sent.
            return new solicitudSincronizacion()
            {
                codigoAmbiente = _CodigoAmbiente,
                codigoPuntoVenta = pSincronizacionRequestDto.codigoPuntoVenta,
                codigoPuntoVentaSpecified = true,
                codigoSistema = _CodigoSistema,
                codigoSucursal = pSincronizacionRequestDto.codigoSucursal,
                cuis = pSincronizacionRequestDto.cuis,
                nit = Convert.ToInt64(_NitEmpresa)

            };
        }
    }
}
