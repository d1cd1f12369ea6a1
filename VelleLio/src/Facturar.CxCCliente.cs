/*
 * Records a sale charged to a customer account. It issues one invoice for each company in the
 * dosage table that has products in the sale, then prints the receivable voucher once. For each
 * company the loop zeroes the per-company totals kept in form fields, fills the per-company grid
 * and builds the invoice tables. Without electronic invoicing those tables go to a stored
 * procedure. With it, the code obtains the tax-service time and invoice number, generates the CUF
 * and XML, stores the invoice, sends it behind a wait window and cancels it if it is rejected.
 * Printing, emailing, the institutional balance update and the voucher all depend on the stored
 * result, and VentaConcluida is set by each company that gets through recording or fails there.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CommonClass;
using BusinessLogic;
using Microsoft.PointOfService;
using System.Threading;
using System.IO;
using System.Windows;
using DataAccessLayer.Enum.Facturacion_SFE;
using DataAccessLayer.Pocos.Facturacion_SFE;
using DataAccessLayer.Pocos;
using System.Collections.Generic;
using iTextSharp.text.pdf;
using CommonClass.Json;

namespace VelleLio
{
    public partial class Facturar : Form
    {
        /// <summary>
        /// Takes no parameters and returns nothing. It reads the sale from form controls such as
        /// txtTotal, Total_Neto, Porcentaje and Grilla, and from fields filled earlier in the sale.
        /// Its results are the stored and printed invoices plus fields such as VentaConcluida,
        /// _FacturaPantalla, NumComanda and _HoraFactura, which the form reads after the call. It
        /// uses the shared field fechaSin and per-company fields, so it must not run twice at the
        /// same time on one form.
        /// </summary>
        private void CxCCliente()
        {
            // TotalFaltanteVenta is the gross total minus the net total, rounded half away from
            // zero to cents. For example, 105.00 - 94.505 gives 10.495, which rounds to 10.50. The
            // first company's FACTUR row receives it, and the receivable voucher prints it.
            Double TotalFaltanteVenta = Math.Round((Convert.ToDouble(txtTotal.Text) - Convert.ToDouble(Total_Neto.Text)), 2, MidpointRounding.AwayFromZero);
            // NroFactura stays "0" on the non-electronic path. Only the electronic branch replaces
            // it, with the contingency number or the next number from the numbering service. The
            // tracking log entries pass it through Convert.ToInt32, so it must always hold digits.
            String NroFactura = "0";
            // Stays empty when Porcentaje is zero or negative. llenarFactur receives this value
            // for every company of the sale, so all invoices of one sale share the same discount
            // code.
            String CodDescuento = "";


            // A discount code is set only when a percentage applies. Institutional sales always
            // use "00", and other sales use the code chosen for the sale.
            if (TipoDouble(Porcentaje.Text) > 0)
            {
                if (EsVentaInstitucional)
                    CodDescuento = "00";
                else
                    CodDescuento = _CodDescuentoVenta;
            }

            datosVales(Principal.WC_CONTA);
            //Obtiene el codigo de cliente al que se le hara la venta

            Cod_Cliente = "0001";

            _CodCliente = Cod_Cliente;

            // Holds the institutional employee's CodClienteIns, or an empty string for an ordinary
            // sale. It is passed to every InsertaFactur call and to the electronic DTO, and the
            // institutional balance update later reads it back from that DTO.
            string CodEmpInsti = EsVentaInstitucional ? EmpleadoInstiEncontrado.CodClienteIns : "";

            // Account sales are never QR or delivery payments, so both flags are cleared before
            // any row is built.
            _VentaPagoQR = false;
            _VentaPagoDelivery = false;

            // These four locals hold tender totals for the whole sale and do not change inside the
            // loop. The per-company fields such as _TarjetaEmpresa and _CxCobrarEmpresa carry each
            // company's share instead. MontoEfecitvo is passed unchanged to llenarFactur for every
            // company.
            double MontoEfecitvo = 0;
            double MontoTarjeta = 0;
            double MontoVales = 0;
            double MontoCuentasxCobrar = 0;

            // The tender totals are summed once for the whole sale. Only the first company
            // receives them in full; later companies use their own amounts from
            // llenarDatosProductosporEmpresa.
            MontoVales = SumaMontoVales();
            MontoTarjeta = sumaMontoTarjeta();
            MontoEfecitvo = sumaMontoEfectivo();
            MontoCuentasxCobrar = sumaMontoCuentasxCobrar();
            // Third-party cash is cleared to zero before any row is built, in the same way as the
            // QR and delivery flags above.
            _EfectivoTercero = 0;

            _CodCliente = Cod_Cliente;

            // With a contingency code active, the dosage table is reloaded through the electronic
            // lookup so the loop runs over the contingency companies.
            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                // The barcode form and the regular invoicing form each keep their own contingency
                // code. The pair _VentascodigoBarra and codigoBarraSinMostrador picks which form
                // is read, and the same choice is repeated below for the contingency date, the
                // contingency number and the dine-in flag. Without electronic invoicing, or with
                // no code typed, dtDosificacion keeps the rows it already held.
                if (Principal.ActivaSFE && !String.IsNullOrEmpty(FacturacionBarras.frmFacturacionBarras.CodigoCafc))
                    dtDosificacion = _InicioFacturacionControlador.ObtieneDosificacion(_CodSuc, true);
            }
            else
            {
                if (Principal.ActivaSFE && !String.IsNullOrEmpty(Facturacion.frmFacturacion.CodigoCafc))
                    dtDosificacion = _InicioFacturacionControlador.ObtieneDosificacion(_CodSuc, true);
            }



            // Worked out once before the loop. Each company's EMPRESA name is then compared with
            // it, as plain text, to decide which company prints the receivable voucher when the
            // sale covers several companies.
            var empresaRecibo = EmpresaDelRecibo();

            // Each dosage row is one issuing company and produces one invoice. Per-company totals
            // are reset so values from the previous company do not carry over.
            foreach (DataRow rowDospr in dtDosificacion.Rows)
            {
                _IceMontoEmpresa = 0;
                _DescuentoEmpresa = 0;
                _AnotadoEmpresa = 0;
                _CobradoEmpresas = 0;
                _CxCobrarEmpresa = 0;
                _TarjetaEmpresa = 0;
                _ValesEmpresas = 0;

                // NIT picks this company's products when the per-company grid is filled.
                // NumAutorizacion keys every detail table, the dosage lookup and the file names of
                // the copies. NombreEmpresa is printed on the tickets and email and is compared
                // with empresaRecibo.
                string NIT = rowDospr["NIT"].ToString();
                string NumAutorizacion = rowDospr["NUM_AUTORIZACION"].ToString();
                string NombreEmpresa = rowDospr["EMPRESA"].ToString();
                // The system title goes to every non-electronic ticket call below as the Sistema
                // argument.
                string Sistema = Principal.WC_TITULO1;


                // The per-company grid is rebuilt with 21 columns and only its header row before
                // the products of this NIT are copied in.
                _DgwDatos.Cols = 21;
                _DgwDatos.Rows = 1;



                // The per-company amounts were just set to zero, so any non-zero value read
                // further down comes from this call. The sale-wide card, receivable and voucher
                // totals and the rounded difference are passed in so the call can work out this
                // company's share.
                llenarDatosProductosporEmpresa(NIT, MontoTarjeta, MontoCuentasxCobrar, MontoVales, TotalFaltanteVenta);

                // A single company takes the whole receivable, card and voucher amounts. With
                // several companies, the amounts split per company stay as
                // llenarDatosProductosporEmpresa set them.
                if (contadorEmpresas == 1)
                {
                    // With one company the whole sale's amounts are copied here. For example, a
                    // sale with 80.00 on account and 20.00 by card gives _CxCobrarEmpresa 80.00
                    // and _TarjetaEmpresa 20.00. The electronic standard request then reads the
                    // card share.
                    _CxCobrarEmpresa = MontoCuentasxCobrar;
                    _TarjetaEmpresa = MontoTarjeta;
                    _ValesEmpresas = MontoVales;
                }

                //Hace la insercion a la tabla FACTUR
                DataTable TblFacturt = _TransferenciaControlador.FACTURDataTable();
                // The first argument is the discount. One company gets the whole sale difference,
                // while each of several companies gets only its own share.
                if (contadorEmpresas == 1)
                    llenarFactur(TotalFaltanteVenta, CodDescuento, MontoEfecitvo, NumAutorizacion, TblFacturt);
                else
                    llenarFactur(_DescuentoEmpresa, CodDescuento, MontoEfecitvo, NumAutorizacion, TblFacturt);
                //Hace la insercion a la tabla FACTUR_DETALLE

                DataTable TblFacturDet = _TransferenciaControlador.FACTUR_DETALLEDataTable();
                // One company invoices straight from the sale grid. Several companies each invoice
                // from the filtered per-company grid.
                if (contadorEmpresas > 1)
                    llenaFacturDetalle(NumAutorizacion, TblFacturDet, _DgwDatos);
                else
                    llenaFacturDetalle(NumAutorizacion, TblFacturDet, Grilla);
                //Hace la insercion a la tabla FACTUR_DETALLE_PRECIO_DETALLE

                DataTable TblFacturDetPD = _TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable();
                // Every detail table follows the same rule: the whole sale grid Grilla for a
                // single company and the filtered _DgwDatos for several. Mixing the two would bill
                // one company for another's products.
                if (contadorEmpresas > 1)
                    llenaFacturDetallePrecioDetalle(NumAutorizacion, TblFacturDetPD, _DgwDatos);
                else
                    llenaFacturDetallePrecioDetalle(NumAutorizacion, TblFacturDetPD, Grilla);

                // Combo detail rows are built for the stored procedure. On the electronic path the
                // DTO lists in fields such as _FacturDetalleComboEspecialDtos are sent instead of
                // these tables.
                DataTable TblComboEspecial = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                if (contadorEmpresas > 1)
                    llenaFacturDetalleComboEspecial(NumAutorizacion, TblComboEspecial, _DgwDatos);
                else
                    llenaFacturDetalleComboEspecial(NumAutorizacion, TblComboEspecial, Grilla);


                // The production material usage table goes to InsertaFactur on the non-electronic
                // path. It is filled from the same grid as the invoice detail so that material use
                // matches the billed products.
                DataTable dtMaterialUsoProduccion = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                if (contadorEmpresas > 1)
                    llenarMaterialUsoProduccion(dtMaterialUsoProduccion, _DgwDatos);
                else
                    llenarMaterialUsoProduccion(dtMaterialUsoProduccion, Grilla);

                // The pack table is always created but filled only when pack products are on. The
                // electronic DTO applies the same flag and sends the pack list only in that case,
                // or null.
                DataTable tblFacturDetProdPack = _TransferenciaControlador.FACTUR_DETALLE_PRODPACKDataTable();
                // The same WL_PROD_PACK flag decides whether FacturDetallePrecioPackDtos is sent
                // as a list or as null in the electronic DTO.
                if (Principal.WL_PROD_PACK)
                {
                    if (contadorEmpresas > 1)
                        llenaFacturPrecioPack(NumAutorizacion, tblFacturDetProdPack, _DgwDatos);
                    else
                        llenaFacturPrecioPack(NumAutorizacion, tblFacturDetProdPack, Grilla);
                }

                // A company with no product rows in its grid gets no invoice at all. Only the
                // header row remains in that case.
                if (_DgwDatos.Rows > 1)
                {
                    FacturaConIceDto factura = new FacturaConIceDto();
                    ResultadoDto resultado = new ResultadoDto();
                    // Starts as an empty table and the electronic path never fills it. Later
                    // checks that count its rows are therefore true only for a non-electronic
                    // invoice stored by the procedure.
                    DataTable respuestaG = new DataTable();
                    GrabacionFacturaDto respuesta = new GrabacionFacturaDto();
                    // exito starts true for each company and is cleared by any failed store,
                    // rejection or thrown error. Every later step for this company, including
                    // printing and the voucher, requires it to still be true.
                    bool exito = true;
                    // True here means the tax service could be reached. The offline cases below
                    // set it to false. It then decides the stored emission status, the EnviadoSin
                    // flag and the offline warning after storing.
                    bool SinComunicacionSIAT = true;
                    // Emission type is set back to online for each company. An offline fallback
                    // forced while issuing one company therefore does not carry over to the next
                    // company's CUF and requests.
                    _TipoEmision = (int)ESiat_TipoEmision.EN_LINEA;

                    // Without electronic invoicing, InsertaFactur stores the invoice and returns a
                    // table. Its first row gives the order number, invoice number, dates and promo
                    // flag that the printing block reads by column position.
                    if (!Principal.ActivaSFE)
                    {
                        //Hace la insercion a la tabla para que salga el codigo de control
                        if (contadorEmpresas == 1)
                        {
                            // A table sale also passes dtMesa so the stored procedure can close
                            // the table. Otherwise the call is the same.
                            if (nroMesa == 0)
                                respuestaG = _FacturarControlador.InsertaFactur(TblFacturt, TblFacturDet, NumAutorizacion, _CodSuc, TipoDouble(Total_Neto.Text), numero_1.Text, _Vale, dtMaterialUsoProduccion, EstadisticaPresas(Grilla, "", 0), 0, 0, TblComboEspecial, TblFacturDetPD, _VentaPagoQR, _VentaPagoDelivery, CodEmpInsti);
                            else
                                respuestaG = _FacturarControlador.InsertaFactur(TblFacturt, TblFacturDet, NumAutorizacion, _CodSuc, TipoDouble(Total_Neto.Text), numero_1.Text, _Vale, dtMaterialUsoProduccion, EstadisticaPresas(Grilla, "", 0), 0, 0, TblComboEspecial, TblFacturDetPD, _VentaPagoQR, _VentaPagoDelivery, CodEmpInsti, dtMesa);
                        }
                        else
                        {
                            // A later company records only its own collected amount instead of the
                            // sale's net total.
                            if (nroMesa == 0)
                                respuestaG = _FacturarControlador.InsertaFactur(TblFacturt, TblFacturDet, NumAutorizacion, _CodSuc, _CobradoEmpresas, numero_1.Text, _Vale, dtMaterialUsoProduccion, EstadisticaPresas(_DgwDatos, "", 0), 0, 0, TblComboEspecial, TblFacturDetPD, _VentaPagoQR, _VentaPagoDelivery, CodEmpInsti);
                            else
                                respuestaG = _FacturarControlador.InsertaFactur(TblFacturt, TblFacturDet, NumAutorizacion, _CodSuc, _CobradoEmpresas, numero_1.Text, _Vale, dtMaterialUsoProduccion, EstadisticaPresas(_DgwDatos, "", 0), 0, 0, TblComboEspecial, TblFacturDetPD, _VentaPagoQR, _VentaPagoDelivery, CodEmpInsti, dtMesa);
                        }

                    }
                    else
                    {

                        // Declared outside the try so it can be read after the catch. It is
                        // assigned inside the try, so it is read again below before use.
                        String CofCafc;
                        DateTime FechaFactura;

                        try
                        {
                            // A single expression picks the barcode form's contingency code or the
                            // regular form's code, following the same flag pair used for the
                            // dosage reload.
                            CofCafc = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.CodigoCafc : Facturacion.frmFacturacion.CodigoCafc;
                            if (!string.IsNullOrEmpty(CofCafc))
                            {
                                // Convert.ToDateTime parses the contingency date typed on the
                                // form. If that text cannot be parsed, the exception goes to the
                                // catch below and the invoice is issued offline.
                                FechaFactura = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? Convert.ToDateTime(FacturacionBarras.fechaFacturaContingencia) : Convert.ToDateTime(Facturacion.fechaFacturaContingencia);
                                // A contingency date is wrapped as a successful result with
                                // transaccion true. The check further down still forces offline
                                // emission because a contingency code is set, and it keeps this
                                // entered date because transaccion is true.
                                fechaSin = new HoraFechaDto { fechaHora = FechaFactura, mensajesList = null, transaccion = true };
                            }
                            else
                            {
                                // The wait window limits the server-time request to 10 seconds and
                                // keeps the form modal while it runs.
                                using (WaitWindow waitWindow = new WaitWindow(ObtenerHORA))
                                {

                                    // ObtenerHORA runs inside the wait window. If it gives no
                                    // result within 10 seconds, fechaSin stays null and the null
                                    // check that follows switches to offline emission.
                                    waitWindow.MaxSegundos = 10;
                                    waitWindow.tituloWaitWindows = "Obteniendo la Fecha/Hora de SIAT";
                                    waitWindow.ShowDialog(this);
                                }
                            }

                            // A null fechaSin means no server time was obtained inside the
                            // 10-second wait window. The invoice is then dated with the local
                            // server clock and marked as emitted offline without communication.
                            if (fechaSin == null)
                            {
                                // The fallback time is _FechaHoraServidor, which the control-date
                                // check below then compares with WD_CONTROLFAC.
                                fechaSin = new HoraFechaDto { fechaHora = _FechaHoraServidor, mensajesList = null, transaccion = true };
                                SinComunicacionSIAT = false;
                                _TipoEmision = (int)ESiat_TipoEmision.OFFLINE_SIN_COMUNICACION;

                            }
                            else
                            {
                                if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                                {
                                    // Even when a time was returned, a failed transaction or an
                                    // active contingency code forces offline emission. Only the
                                    // failed-transaction case swaps in the local server time,
                                    // because a contingency date must be kept as entered.
                                    if (!fechaSin.transaccion || !String.IsNullOrEmpty(FacturacionBarras.frmFacturacionBarras.CodigoCafc))
                                    {
                                        SinComunicacionSIAT = false;
                                        _TipoEmision = (int)ESiat_TipoEmision.OFFLINE_SIN_COMUNICACION;
                                        if (!fechaSin.transaccion)
                                            fechaSin.fechaHora = _FechaHoraServidor;
                                    }
                                }
                                else
                                {
                                    if (!fechaSin.transaccion || !String.IsNullOrEmpty(Facturacion.frmFacturacion.CodigoCafc))
                                    {
                                        SinComunicacionSIAT = false;
                                        _TipoEmision = (int)ESiat_TipoEmision.OFFLINE_SIN_COMUNICACION;
                                        if (!fechaSin.transaccion)
                                            fechaSin.fechaHora = _FechaHoraServidor;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception while getting the time is handled like a lost
                            // connection: the invoice becomes offline without communication and
                            // takes _FechaHoraServidor as its time.
                            SinComunicacionSIAT = false;
                            _TipoEmision = (int)ESiat_TipoEmision.OFFLINE_SIN_COMUNICACION;
                            fechaSin.fechaHora = _FechaHoraServidor;
                        }

                        // Read again after the try and catch, because C# definite assignment does
                        // not treat the assignment inside the try as reaching this point. The same
                        // form is read as before.
                        CofCafc = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.CodigoCafc : Facturacion.frmFacturacion.CodigoCafc;
                        // An offline invoice may not carry a PC date earlier than the control date
                        // WD_CONTROLFAC. A contingency code (CAFC) is exempt because its date
                        // comes from the contingency entry. Returning here leaves VentaConcluida
                        // false and stops the loop over any later companies.
                        if (_TipoEmision == (int)ESiat_TipoEmision.OFFLINE_SIN_COMUNICACION && _FechaHoraServidor.Date < Principal.WD_CONTROLFAC.Date && String.IsNullOrEmpty(CofCafc))
                        {
                            // The message shows WD_CONTROLFAC's date so the cashier can compare it
                            // with the PC clock. Nothing has been stored or numbered for this
                            // company yet when it appears.
                            System.Windows.Forms.MessageBox.Show("No se puede emitir la factura con una fecha anterior a " + Principal.WD_CONTROLFAC.Date.ToString() + "\n\n Revise la Fecha de la PC ",
                                        "Mensaje al usuario",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                            VentaConcluida = false;
                            return;
                        }

                        // With a contingency code the invoice number is the one typed for the
                        // contingency. Otherwise the next number is requested for this branch and
                        // authorization.
                        if (!String.IsNullOrEmpty(CofCafc))
                        {
                            // The contingency number comes from whichever form began the sale and
                            // is turned into text. It later goes through Convert.ToInt32 for the
                            // CUF and the standard header, so it must be numeric.
                            NroFactura = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.NrofacturaContigencia.ToString() : Facturacion.frmFacturacion.NrofacturaContigencia.ToString();
                        }
                        else
                        {
                            // Requests the next number for this branch and authorization. The
                            // final true argument is passed in the same way as for the dosage
                            // reload above.
                            NroFactura = _InicioFacturacionControlador.ObtieneNumFactura(_CodSuc, NumAutorizacion, true);
                        }

                        // Number and emission time are written into the shared header and into the
                        // CUF request before either request is built, so the CUF, the XML and the
                        // stored row all carry the same values.
                        _Sfe_FacturaIceCabeceraDto.numeroFactura = NroFactura;
                        _Sfe_FacturaIceCabeceraDto.fechaEmision = fechaSin.fechaHora;
                        _CufRequestDto.FechaEnvio = fechaSin.fechaHora;

                        // From here on the tax-service date is the invoice date. Later printing
                        // and voucher steps read _FechaHoraServidor, so they show the same time
                        // that went into the CUF and the XML.
                        _FechaHoraServidor = fechaSin.fechaHora;

                        factura = new FacturaConIceDto
                        {
                            cabecera = _Sfe_FacturaIceCabeceraDto,
                            detalle = _Sfe_FacturaIceDetalleDtos
                        };

                        // Two request shapes are built. One carries the ICE header and detail as
                        // they are. The other copies them into the standard purchase-sale header
                        // and detail types, converting the text codes to numbers.
                        if (Principal.WN_TIPDOCSECTOR == 14)
                        {
                            // The CUF request formats the emission time as
                            // yyyy-MM-ddTHH:mm:ss.fff. For example, a time part of 14:05:09.5
                            // becomes 14:05:09.500. The same text is sent as fechaEnvio, so the
                            // code is built from exactly the date that is transmitted.
                            String cuf = "";
                            GeneraCufRequestDto _datosCuf = new GeneraCufRequestDto
                            {
                                nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                tipoFactura = 1,
                                numeroFactura = Convert.ToInt32(NroFactura),
                                codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                codigoModalidad = Principal.WN_CODMODALIDAD,
                                codigoEmision = _TipoEmision,
                                codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                codigoControl = Principal.CufdActivoDto.CodigoControl
                            };

                            // The new API returns a response object whose codigoCuf is read. The
                            // older API returns the CUF as a plain string. On this path the older
                            // call is the ICE-specific service.
                            if (Principal.WL_WEBAPI_NEW)
                            {
                                GeneraCufNewResponseDto _respuestaCufNew = _FacturacionServices.GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(_datosCuf);
                                cuf = _respuestaCufNew.codigoCuf;
                            }
                            else
                                cuf = _FacturacionServices.GeneraCufElectronicaIce<GeneraCufRequestDto, String>(_datosCuf);

                            // An empty CUF aborts the whole sale with an exception before anything
                            // is recorded for this company.
                            if (string.IsNullOrEmpty(cuf))
                                throw new Exception("No se genero el codigo CUF correctamente, Registre nuevamente el pedido");

                            // The CUF is saved in the shared header. The emitted-invoice record,
                            // the digital copy file name and any later cancellation all read it
                            // from there.
                            _Sfe_FacturaIceCabeceraDto.cuf = cuf;

                            // Kept in a form field rather than a local, so the send routine run by
                            // the wait window can reach it. When WN_CODMODALIDAD equals
                            // FACTURA_MANUAL the type is FACTURA_TARJETAS_PREIMPRESAS, otherwise
                            // FACTURA_INTERNET.
                            facturaIceRequestDto = new FacturaIceRequestDto
                            {
                                codigoAmbiente = Principal.WN_CODAMBIENTE,
                                codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                codigoEmision = _TipoEmision,
                                codigoModalidad = Principal.WN_CODMODALIDAD,
                                codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                codigoPuntoVentaSpecified = true,
                                codigoSistema = Principal.SistemasImpuestosInternosDto.CodigoSistema,
                                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                cufd = Principal.CufdActivoDto.CodigoCufd,
                                cuis = Principal.CuisDto.CodigoCuis,
                                nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                tipoFacturaDocumento = (int)ESiat_TipoFactura.TIPO_FACTURA_SIN_CREDITO_FISCAL,

                                fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                tipoFactura = Principal.WN_CODMODALIDAD == (int)ESiat_PFacturas.FACTURA_MANUAL ? (int)ESiat_PFacturas.FACTURA_TARJETAS_PREIMPRESAS : (int)ESiat_PFacturas.FACTURA_INTERNET,
                                inicioTarjeta = txtNroTarjetaInicial.Text,
                                finTarjeta = txtNroTarjetaFinal.Text,
                                codigoControl = Principal.CufdActivoDto.CodigoControl,

                                empresa = Principal.WN_EMPRESASIN,

                                factura = factura,
                                cuf = cuf,
                            };


                            facturaIceRequestDto.fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                            // Formatting with milliseconds and then reparsing trims the emission
                            // time to millisecond precision. The header then matches the
                            // fechaEnvio string sent alongside it.
                            facturaIceRequestDto.factura.cabecera.fechaEmision = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"));
                            // The number is assigned again on the header reached through the
                            // request, so the request carries the same number used for the CUF.
                            facturaIceRequestDto.factura.cabecera.numeroFactura = NroFactura;

                            // Any emission other than online is sent with exception code "1".
                            // Online emission uses the code chosen during the sale.
                            facturaIceRequestDto.factura.cabecera.codigoExcepcion = (_TipoEmision != (int)ESiat_TipoEmision.EN_LINEA) ? "1" : _CodigoExcepcion.ToString();

                            // The card number is built by joining the first digits, eight zeros
                            // and the last digits. For example, "4567" and "1234" give
                            // 4567000000001234. Convert.ToInt64 throws if either box holds
                            // non-digits.
                            if (Principal.WL_WEBAPI_NEW && _TipoEmision == (int)ESiat_TipoEmision.OFFLINE_SIN_COMUNICACION)
                                facturaIceRequestDto.factura.cabecera.numeroTarjeta = Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" + txtNroTarjetaFinal.Text.Trim());
                            else
                                facturaIceRequestDto.factura.cabecera.numeroTarjeta = null;

                            // Repeats the request settings without the CUF and feeds only the
                            // older API's ICE XML generator. It uses the same modality-based
                            // invoice type as the request.
                            GeneraXMLIceRequestDto _XMLDatos = new GeneraXMLIceRequestDto
                            {
                                codigoAmbiente = Principal.WN_CODAMBIENTE,
                                codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                codigoEmision = _TipoEmision,
                                codigoModalidad = Principal.WN_CODMODALIDAD,
                                codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                codigoSistema = Principal.SistemasImpuestosInternosDto.CodigoSistema,
                                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                cufd = Principal.CufdActivoDto.CodigoCufd,
                                cuis = Principal.CuisDto.CodigoCuis,
                                nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                tipoFacturaDocumento = (int)ESiat_TipoFactura.TIPO_FACTURA_SIN_CREDITO_FISCAL,

                                fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                tipoFactura = Principal.WN_CODMODALIDAD == (int)ESiat_PFacturas.FACTURA_MANUAL ? (int)ESiat_PFacturas.FACTURA_TARJETAS_PREIMPRESAS : (int)ESiat_PFacturas.FACTURA_INTERNET,
                                inicioTarjeta = txtNroTarjetaInicial.Text,
                                finTarjeta = txtNroTarjetaFinal.Text,
                                codigoControl = Principal.CufdActivoDto.CodigoControl,
                                empresa = Principal.WN_EMPRESASIN,
                                factura = factura
                            };

                            // Which service produces the XML depends on WL_WEBAPI_NEW. The ICE
                            // path builds XML only with the older API and leaves it empty with the
                            // new one. The standard path does the reverse.
                            if (Principal.WL_WEBAPI_NEW)
                            {
                                // With the new API the ICE path stores an empty XML at first. It
                                // is replaced only if the tax service returns datoAdicional
                                // holding an xml value.
                                resXML = "";
                            }
                            else
                            {
                                // The older API's XML service takes the ICE request shape. An
                                // empty result throws before anything is stored, just like an
                                // empty CUF.
                                GeneraXMLResponseDto _respuestaXML = _FacturacionServices.GeneraXMLElectronicaIce<GeneraXMLIceRequestDto, GeneraXMLResponseDto>(_XMLDatos);
                                resXML = _respuestaXML.xml;

                                if (string.IsNullOrEmpty(resXML))
                                    throw new Exception("No se genero el codigo XML correctamente, Registre nuevamente el pedido");
                            }
                        }
                        else
                        {
                            String cuf = "";
                            GeneraCufRequestDto _datosCuf = new GeneraCufRequestDto
                            {
                                nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                tipoFactura = 1,
                                numeroFactura = Convert.ToInt32(NroFactura),
                                codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                codigoModalidad = Principal.WN_CODMODALIDAD,
                                codigoEmision = _TipoEmision,
                                codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                codigoControl = Principal.CufdActivoDto.CodigoControl
                            };

                            if (Principal.WL_WEBAPI_NEW)
                            {
                                GeneraCufNewResponseDto _respuestaCufNew = _FacturacionServices.GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(_datosCuf);
                                cuf = _respuestaCufNew.codigoCuf;
                            }
                            else
                                cuf = _FacturacionServices.GeneraCufComputarizada<GeneraCufRequestDto, String>(_datosCuf);

                            if (string.IsNullOrEmpty(cuf))
                                throw new Exception("No se genero el codigo CUF correctamente, Registre nuevamente el pedido");
                            _Sfe_FacturaIceCabeceraDto.cuf = cuf;

                            // The ICE header holds several codes as text. Each Convert.ToInt32 or
                            // Convert.ToInt64 here throws on a non-numeric code, which aborts the
                            // sale before storing. A null complemento becomes an empty string.
                            FacturaCompraVentaCabeceraDto _gabecera = new FacturaCompraVentaCabeceraDto
                            {
                                cafc = _Sfe_FacturaIceCabeceraDto.cafc,
                                codigoCliente = _Sfe_FacturaIceCabeceraDto.codigoCliente,
                                codigoDocumentoSector = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoDocumentoSector),
                                codigoExcepcion = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoExcepcion),
                                codigoMetodoPago = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoMetodoPago),
                                codigoMoneda = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoMoneda),
                                codigoPuntoVenta = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoPuntoVenta),
                                codigoSucursal = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoSucursal),
                                codigoTipoDocumentoIdentidad = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoTipoDocumentoIdentidad),
                                complemento = String.IsNullOrEmpty(_Sfe_FacturaIceCabeceraDto.complemento) ? "" : _Sfe_FacturaIceCabeceraDto.complemento,
                                cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                cufd = _Sfe_FacturaIceCabeceraDto.cufd,
                                descuentoAdicional = _Sfe_FacturaIceCabeceraDto.descuentoAdicional,
                                direccion = _Sfe_FacturaIceCabeceraDto.direccion,
                                fechaEmision = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                leyenda = _Sfe_FacturaIceCabeceraDto.leyenda,
                                montoGiftCard = _Sfe_FacturaIceCabeceraDto.montoGiftCard,
                                montoTotal = _Sfe_FacturaIceCabeceraDto.montoTotal,
                                montoTotalMoneda = _Sfe_FacturaIceCabeceraDto.montoTotalMoneda,
                                montoTotalSujetoIva = _Sfe_FacturaIceCabeceraDto.montoTotalSujetoIva,
                                municipio = _Sfe_FacturaIceCabeceraDto.municipio,
                                nitEmisor = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                nombreRazonSocial = _Sfe_FacturaIceCabeceraDto.nombreRazonSocial,
                                numeroDocumento = _Sfe_FacturaIceCabeceraDto.numeroDocumento,
                                numeroFactura = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.numeroFactura),
                                numeroTarjeta = _Sfe_FacturaIceCabeceraDto.numeroTarjeta,
                                razonSocialEmisor = _Sfe_FacturaIceCabeceraDto.razonSocialEmisor,
                                telefono = _Sfe_FacturaIceCabeceraDto.telefono,
                                tipoCambio = Convert.ToDecimal(_Sfe_FacturaIceCabeceraDto.tipoCambio),
                                usuario = _Sfe_FacturaIceCabeceraDto.usuario
                            };
                            // The detail is copied item by item into the standard detail type.
                            // IMEI and serial numbers are always null, and the product tax code
                            // and unit of measure are converted to integers.
                            List<FacturaCompraVentaDetalleDto> _DetalleCompra = new List<FacturaCompraVentaDetalleDto>();

                            foreach (var item in _Sfe_FacturaIceDetalleDtos)
                            {
                                FacturaCompraVentaDetalleDto _Venta = new FacturaCompraVentaDetalleDto
                                {
                                    actividadEconomica = item.actividadEconomica,
                                    cantidad = item.cantidad,
                                    codigoProducto = item.codigoProducto,
                                    codigoProductoSin = Convert.ToInt32(item.codigoProductoSin),
                                    descripcion = item.descripcion,
                                    montoDescuento = item.montoDescuento,
                                    numeroImei = null,
                                    numeroSerie = null,
                                    precioUnitario = item.precioUnitario,
                                    subTotal = item.subTotal,
                                    unidadMedida = Convert.ToInt32(item.unidadMedida)

                                };
                                _DetalleCompra.Add(_Venta);
                            }
                            FacturaDto _FacturaCompraVenta = new FacturaDto
                            {
                                cabecera = _gabecera,
                                detalle = _DetalleCompra
                            };

                            // Also kept in a form field so the send routine can use it. Unlike the
                            // ICE path, its invoice type comes straight from WN_TIPOFACTURA, and
                            // archivo and hashArchivo go out as null.
                            facturaStandardRequestDto = new FacturaStandardRequestDto
                            {
                                codigoAmbiente = Principal.WN_CODAMBIENTE,
                                codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                codigoEmision = _TipoEmision,
                                codigoModalidad = Principal.WN_CODMODALIDAD,
                                codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                codigoSistema = Principal.SistemasImpuestosInternosDto.CodigoSistema,
                                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                cufd = Principal.CufdActivoDto.CodigoCufd,
                                cuis = Principal.CuisDto.CodigoCuis,
                                nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                tipoFacturaDocumento = (int)ESiat_TipoFactura.TIPO_FACTURA_SIN_CREDITO_FISCAL,

                                fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                tipoFactura = (int)Principal.WN_TIPOFACTURA,
                                inicioTarjeta = txtNroTarjetaInicial.Text,
                                finTarjeta = txtNroTarjetaFinal.Text,
                                codigoControl = Principal.CufdActivoDto.CodigoControl,

                                empresa = Principal.WN_EMPRESASIN,

                                factura = _FacturaCompraVenta,
                                codigoPuntoVentaSpecified = true,
                                archivo = null,
                                hashArchivo = null,
                                cuf = cuf
                            };

                            facturaStandardRequestDto.fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                            facturaStandardRequestDto.factura.cabecera.fechaEmision = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                            // The standard header takes the invoice number as an integer, so a
                            // non-numeric NroFactura throws here as well.
                            facturaStandardRequestDto.factura.cabecera.numeroFactura = Convert.ToInt32(NroFactura);

                            // Same rule as the ICE path, except that this header holds the
                            // exception code as an integer rather than text.
                            facturaStandardRequestDto.factura.cabecera.codigoExcepcion = (_TipoEmision != (int)ESiat_TipoEmision.EN_LINEA) ? 1 : _CodigoExcepcion;

                            // In the standard request the masked card number is set only with the
                            // new API and only when this company received a card amount. Otherwise
                            // the value copied from the header stays.
                            if (Principal.WL_WEBAPI_NEW && _TarjetaEmpresa > 0)
                                facturaStandardRequestDto.factura.cabecera.numeroTarjeta = Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" + txtNroTarjetaFinal.Text.Trim());

                            // Only the new API generates XML on the standard path. It uses a
                            // smaller request made of the point of sale, branch, codes, time and
                            // the converted invoice.
                            GeneraXMLRequestDto _XMLDatos = new GeneraXMLRequestDto
                            {
                                codigoEmision = _TipoEmision,
                                codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                cufd = Principal.CufdActivoDto.CodigoCufd,
                                cuis = Principal.CuisDto.CodigoCuis,
                                fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                codigoControl = Principal.CufdActivoDto.CodigoControl,
                                factura = _FacturaCompraVenta
                            };

                            if (Principal.WL_WEBAPI_NEW)
                            {
                                GeneraXMLResponseDto _respuestaXML = _FacturacionServices.GeneraXMLComputarizada<GeneraXMLRequestDto, GeneraXMLResponseDto>(_XMLDatos);
                                resXML = _respuestaXML.xml;

                                if (string.IsNullOrEmpty(resXML))
                                    throw new Exception("No se genero el codigo XML correctamente, Registre nuevamente el pedido");
                            }
                            else
                                resXML = "";
                        }


                        // The invoice is stored locally before it is sent to the tax service. A
                        // storage failure logs a tracking entry, with the message cut to 90
                        // characters, and rethrows. That ends the whole sale, including companies
                        // not yet processed.
                        try
                        {
                            // res is the response field that the send routine fills. It is cleared
                            // here, together with the no-response flag, so a response left from
                            // the previous company cannot count as this company's.
                            res = null;
                            SinRespuestaSIAT = false;

                            // The piece statistics for the electronic record are computed from the
                            // per-company grid just before the DTO is assembled.
                            EstadisticaPresasSfe(_DgwDatos, "", 0);



                            // The emitted-invoice row starts as not sent, and its status follows
                            // whether communication was available.
                            _FacturaEmitidaDto = new FacturaEmitidaDto
                            {
                                FacturaCabeceraId = 0,
                                Cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                xml = resXML,
                                CodigoRecepcion = "",
                                TipoEmision = SinComunicacionSIAT ? (byte)ESiat_Confirmacion.Activo : (byte)ESiat_Confirmacion.Inactivo,
                                EnviadoSin = SinComunicacionSIAT ? true : false,
                                CodigoExcepcion = (_TipoEmision != (int)ESiat_TipoEmision.EN_LINEA) ? 1 : _CodigoExcepcion,
                            };

                            // Gathers the header, detail lists, emitted-invoice row and CUF
                            // request for one store call. Delivery numbers are always zero and
                            // SinFactura false on this account path.
                            facturacionIceDto = new FacturacionIceDto
                            {
                                CodEmpleadoInstitucional = CodEmpInsti,
                                VentaPagoQR = _VentaPagoQR,
                                VentaPagoDelivery = _VentaPagoDelivery,

                                EstadisticaPresasSaboresDtos = _EstadisticaPresasSaboresDtos,
                                FacturDetalleComboEspecialDtos = _FacturDetalleComboEspecialDtos,
                                FacturDetalleDtos = _FacturDetalleDtos,
                                FacturDetallePrecioDetalleDtos = _FacturDetallePrecioDetalleDtos,
                                FacturDetallePrecioPackDtos = Principal.WL_PROD_PACK ? _FacturDetalleProdPackDtos : null,
                                FacturDto = _FacturDto,
                                MaterialUsoProduccionDtos = _MaterialUsoProduccionDtos,
                                NroComandaDelivery = 0,
                                NroPedidoDelivery = 0,

                                Sfe_FacturaIceCabeceraDto = _Sfe_FacturaIceCabeceraDto,
                                Sfe_FacturaIceDetalleDtos = _Sfe_FacturaIceDetalleDtos,
                                FacturaEmitidaDto = _FacturaEmitidaDto,
                                CufRequestDto = _CufRequestDto,
                                SinFactura = false,
                                Vale = _Vale

                            };
                            try
                            {
                                // InsertIce stores the whole electronic invoice. Its ResultadoDto
                                // decides, through Success, whether the invoice is sent.
                                resultado = _GestorFacturas.InsertIce(facturacionIceDto);
                            }
                            catch (Exception ex)
                            {
                                // The exception thrown at the end of this catch is caught by the
                                // enclosing catch. A failed InsertIce therefore writes two
                                // tracking entries and shows two warnings before the final
                                // exception leaves the method.
                                exito = false;
                                FacturaResponseDto resError = new FacturaResponseDto();
                                resError.correcto = false;
                                resError.notificacion = "ERROR  No se registro la venta";
                                string line = ex.Message;
                                // Messages longer than 91 characters are cut to their first 90. A
                                // message of exactly 91 characters is kept whole.
                                line = line.Length > 91 ? line.Substring(0, 90) : line;
                                FacSeguimientoLogDto facSeguimientoLogDto = new FacSeguimientoLogDto
                                {
                                    SucursalId = Convert.ToInt32(_CodSuc),
                                    NumeroFactura = Convert.ToInt32(NroFactura),
                                    Proceso = (int)ESiat_Proceso.REGISTRO_DATOS_FACTURA,
                                    Cuf = line,
                                    mensaje = resError
                                };
                                // The tracking entry's Cuf field carries the shortened error text
                                // rather than a CUF. The result of the log call is not checked.
                                ResultadoDto respuetaLog = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto);
                                System.Windows.Forms.MessageBox.Show("No se registro la factura, por favor revise.  \n" + ex.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                throw new Exception("No se registro la factura, por favor revise. Registre nuevamente ");
                            }

                            if (resultado != null)
                            {
                                if (resultado.Success == CtrlBaseDto.Satisfactorio)
                                {
                                    // Data holds a JSON list, and only its first
                                    // GrabacionFacturaDto is kept. That row supplies the header
                                    // id, branch, order number, invoice number, dates and customer
                                    // name used by sending, printing and the voucher.
                                    respuesta = CommonClass.Json.SerializarJson.DesSerializar<List<GrabacionFacturaDto>>(resultado.Data).FirstOrDefault();

                                    exito = true;
                                    // Here SinComunicacionSIAT is true while communication was
                                    // available. When it is false, the cashier is warned that the
                                    // invoice was recorded as offline.
                                    if (!SinComunicacionSIAT)
                                    {
                                        System.Windows.Forms.MessageBox.Show("Se registro la factura como tipo de emision OFFLINE, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                }
                                else
                                {
                                    exito = false;
                                    // A store reported as unsuccessful leaves exito false. The
                                    // invoice is then not sent, printed or vouchered, and the
                                    // later combined check shows the control-code error.
                                    System.Windows.Forms.MessageBox.Show("No se registro la factura, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            else
                            {
                                exito = false;
                                System.Windows.Forms.MessageBox.Show("No se registro la factura, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        catch (Exception ex)
                        {
                            exito = false;
                            FacturaResponseDto resError = new FacturaResponseDto();
                            resError.correcto = false;
                            resError.notificacion = "ERROR  No se registro la venta";
                            string line = ex.Message;
                            line = line.Length > 91 ? line.Substring(0, 90) : line;
                            FacSeguimientoLogDto facSeguimientoLogDto = new FacSeguimientoLogDto
                            {
                                SucursalId = Convert.ToInt32(_CodSuc),
                                NumeroFactura = Convert.ToInt32(NroFactura),
                                Proceso = (int)ESiat_Proceso.REGISTRO_DATOS_FACTURA,
                                Cuf = line,
                                mensaje = resError
                            };
                            ResultadoDto respuetaLog = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto);
                            System.Windows.Forms.MessageBox.Show("No se registro la factura, por favor revise.  \n" + ex.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            throw new Exception("No se registro la factura, por favor revise. Registre nuevamente ");
                        }


                        // The invoice only moves on to the tax service if this company's row was
                        // recorded. respuestaG stays an empty table on the electronic path, so
                        // here the stored-procedure result counts only for the non-electronic path
                        // and resultado.Success decides the electronic one.
                        if (exito && (respuestaG.Rows.Count > 0 || resultado.Success == CtrlBaseDto.Satisfactorio))
                        {
                            // Sending runs behind a modal wait window limited by WN_TIMEOUTHILO
                            // seconds. res is cleared beforehand so a timeout leaves it null. An
                            // offline emission with no response is kept as an offline invoice,
                            // with no additional data.
                            using (WaitWindow waitWindow = new WaitWindow(EnviaFacSIAT))
                            {
                                // The limit comes from WN_TIMEOUTHILO. EnviaFacSIAT runs inside
                                // the modal window and sets res only if an answer arrives in time.
                                waitWindow.MaxSegundos = (int)Principal.WN_TIMEOUTHILO;
                                waitWindow.tituloWaitWindows = "Enviando Factura a SIAT";
                                waitWindow.ShowDialog(this);

                                // For an online emission, a missing answer is not treated as a
                                // rejection. It is marked correct and SinRespuestaSIAT is raised,
                                // so the invoice goes on to printing as accepted.
                                if (res == null && _TipoEmision == (int)ESiat_TipoEmision.EN_LINEA)
                                {
                                    SinRespuestaSIAT = true;
                                    res = new FacturaResponseDto
                                    {
                                        correcto = true,
                                        codigoResultado = 908
                                    };
                                }
                                else if (res == null)
                                {
                                    // An offline emission with no answer gets a correct response
                                    // with no datoAdicional. The branch below therefore stores it
                                    // with the locally generated XML.
                                    res = new FacturaResponseDto
                                    {
                                        correcto = true
                                    };
                                }
                            }

                            // Any response marked not correct takes the else branch. There the
                            // recorded invoice is cancelled through _GestorAnulaFactura and exito
                            // is cleared, so no ticket, email or receivable voucher is produced
                            // for this company.
                            if (res.correcto)
                            {
                                if (resultado != null)
                                {
                                    // A response with no datoAdicional keeps the locally generated
                                    // XML and is stored with EnviadoSin false and an empty
                                    // reception code. When datoAdicional is present, the XML and
                                    // reception code it returns replace the local ones.
                                    if (res.datoAdicional == null)
                                    {
                                        // The update identifies the stored invoice by the header
                                        // id and branch returned when it was inserted.
                                        _FacturaEmitidaDto = new FacturaEmitidaDto
                                        {
                                            FacturaCabeceraId = respuesta.FacturaCabeceraId,
                                            CodigoRecepcion = "",
                                            xml = resXML,
                                            SucursalId = respuesta.SucursalId,
                                            EnviadoSin = false
                                        };
                                    }
                                    else
                                    {
                                        string line = res.datoAdicional.ToString();
                                        // datoAdicional is turned back into text and deserialized
                                        // as JSON. With the new API this is the only source of the
                                        // XML, since the ICE path stored an empty one.
                                        DatoAdicionalCorrectoDto datoAdicional = CommonClass.Json.SerializarJson.DesSerializar<DatoAdicionalCorrectoDto>(line);
                                        _FacturaEmitidaDto = new FacturaEmitidaDto
                                        {
                                            FacturaCabeceraId = respuesta.FacturaCabeceraId,
                                            CodigoRecepcion = string.IsNullOrEmpty(datoAdicional.codigoRecepcion) ? "" : datoAdicional.codigoRecepcion,
                                            xml = datoAdicional.xml,
                                            SucursalId = respuesta.SucursalId,
                                            EnviadoSin = SinComunicacionSIAT ? true : false
                                        };
                                    }
                                }

                                // The emitted-invoice row is updated with the reception code and
                                // final XML before anything is printed. Reprints and copies then
                                // read the values the tax service accepted.
                                resultado = _GestorFacturas.UpdateFacEmitida(_FacturaEmitidaDto);

                                // An institutional sale adds the billed amount to the employee's
                                // balance through the web API. A failure only shows a warning and
                                // the sale continues.
                                if (EsVentaInstitucional && Principal.WL_EMPINSWEBAPI)
                                {
                                    // The amount added to the employee's balance is the Cobrado
                                    // value of the stored FacturDto, and the client code is its
                                    // CodUsuarioVenta.
                                    String CodInstitucional = facturacionIceDto.CodEmpleadoInstitucional;
                                    String CodCliente = facturacionIceDto.FacturDto.CodUsuarioVenta;
                                    Decimal Monto = facturacionIceDto.FacturDto.Cobrado;

                                    EmpInstitucionalSaldoRequestDto empleadoUpdate = new EmpInstitucionalSaldoRequestDto
                                    {
                                        CodCliente = CodCliente,
                                        CodEmpInstitucional = CodInstitucional,
                                        TotalVenta = Monto
                                    };
                                    // The Add command raises the balance. Any result other than
                                    // Satisfactorio only shows the error text and does not change
                                    // exito.
                                    ResultadoDto resEmpleado = _GestorFacturas.ActualizaSaldoEmpInstitucionaltUpdate(empleadoUpdate, (int)ESiat_UpdateCommand.Add);

                                    if (resEmpleado.Success != CtrlBaseDto.Satisfactorio)
                                    {
                                        System.Windows.Forms.MessageBox.Show("Error de Actualizacion de saldo Empleado Institucional \n" + resEmpleado.MensajeError, "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }

                                }

                                // Thermal printing with electronic invoicing first renders a
                                // digital copy into the copy folder. The copy is named by date,
                                // invoice number and CUF and uses the embedded Lucida Console
                                // font.
                                if (_ImpTermica)
                                {
                                    if (Principal.ActivaSFE)
                                    {
                                        // Column 1 of the first branch row is used as the
                                        // resolution text for the copy block and the email.
                                        DataTable tbl1 = _FacturarControlador.ObtieneSucII(_CodSuc);
                                        FacturaImpresionDto ImpFactNuev = new FacturaImpresionDto();
                                        DatosComplementoImpresionDto datosComple = new DatosComplementoImpresionDto
                                        {
                                            Anulado = false,
                                            Comanda = respuesta.Comanda,
                                            Copia = false,
                                            Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                            ImprimeHora = true,
                                            NombreEmpresa = NombreEmpresa,
                                            PuntoVenta = _PuntoV,
                                            ReimprimirFactura = false,
                                            UrlParaQr = Principal.WN_CODAMBIENTE == 1 ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                            DescuentoAdicional = _DescuentoAdicional,
                                            ComplementoCI = txtComplementoCi.Text.Trim()
                                        };

                                        // Renders the same invoice as the printed ticket below.
                                        // The only difference is the final argument, true here and
                                        // false for the ticket.
                                        ImpFactNuev = CommonClass.Funciones.ImpresionFacturaSfe(
                                            factura,
                                            Principal.DatosEmpresaDto,
                                            Principal.DatosSucursalDto,
                                            datosComple,
                                            Principal.HomologacionUnidadDescripcionDtos,
                                            Principal._ObtenerUnidadesConProductoDtos,
                                            _FuenteFactura,
                                            _TipoEmision,
                                            true
                                        );


                                        string fechaFac = respuesta.Fecha.ToString("yyyyMMdd");
                                        string ordFac = respuesta.NumeroFactura.ToString();
                                        string claveFac = respuesta.NroAutorizacion;
                                        string nombreCli = respuesta.NombreRazonSocial.ToString();
                                        string resolFac = tbl1.Rows[0][1].ToString();
                                        string horaFac = respuesta.Fecha.ToString();

                                        BaseFont customfont;
                                        // The font bytes come from the RecursoNew resource, so no
                                        // lucon.ttf file has to exist on disk. CP1252 is the
                                        // encoding used for the text.
                                        customfont = BaseFont.CreateFont("lucon.ttf", BaseFont.CP1252, BaseFont.EMBEDDED, true, RecursoNew.lucon, null);

                                        // The copy is written under WC_DIR_COPIA and keyed by the
                                        // response date, invoice number, CUF and authorization.
                                        // The email step below attaches a PDF from that folder.
                                        CommonClass.Funciones.generaCopiaDigitalSfe(respuesta.Fecha, respuesta.NumeroFactura, _Sfe_FacturaIceCabeceraDto.cuf, ImpFactNuev, Principal.WC_DIR_COPIA, NumAutorizacion, customfont);
                                    }
                                }

                                // This check is repeated after the balance and print updates.
                                // resultado now holds the result of UpdateFacEmitida rather than
                                // the insert's result.
                                if (exito && (respuestaG.Rows.Count > 0 || resultado.Success == CtrlBaseDto.Satisfactorio))
                                {
                                    if (Principal.ActivaSFE)
                                    {
                                        // On the electronic path the on-screen invoice number,
                                        // order number and invoice time come from the service
                                        // response, not from stored-procedure columns.
                                        _FacturaPantalla = respuesta.NumeroFactura;
                                        NumComanda = respuesta.Comanda;
                                        _HoraFactura = respuesta.FechaEmision;
                                        ImprimeMensajePromo = false;
                                    }

                                    // Branch, dosage and user rows are read for this company by
                                    // branch code and authorization.
                                    DataTable tbl1 = _FacturarControlador.ObtieneSucII(_CodSuc);
                                    DataTable tbl2 = _FacturarControlador.ObtieneDosificacion(_CodSuc, NumAutorizacion);
                                    DataTable tbl3 = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                                    DataTable _Detalle;

                                    // These branch codes print details with units, and all others
                                    // print plain details. Both forms switch format once the
                                    // implementation date is reached.
                                    if ((_WCoi == "221") || (_WCoi == "232") || (_WCoi == "249") || (_WCoi == "250") || (_WCoi == "251")
                                        || (_WCoi == "252") || (_WCoi == "253") || (_WCoi == "254") || (_WCoi == "255") || (_WCoi == "256"))
                                    {
                                        // Once the server date reaches _FechaImplementacionSFV,
                                        // the detail is built in its new form through the true
                                        // argument. Before that date the false argument keeps the
                                        // earlier form.
                                        if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                            _Detalle = CrearDetalleUnidad(_DgwDatos, true);
                                        else
                                            _Detalle = CrearDetalleUnidad(_DgwDatos, false);
                                    }
                                    else
                                    {
                                        if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                        {
                                            _Detalle = CrearDetalle(_DgwDatos, true);
                                        }

                                        else
                                        {
                                            _Detalle = CrearDetalle(_DgwDatos, false);
                                        }
                                    }
                                    // Holds the rendered electronic ticket. It is filled only when
                                    // thermal printing and electronic invoicing are both on.
                                    FacturaImpresionDto ImpFactNuev = new FacturaImpresionDto();

                                    if (_ImpTermica)
                                    {
                                        if (Principal.ActivaSFE)
                                        {
                                            DatosComplementoImpresionDto datosComple = new DatosComplementoImpresionDto
                                            {
                                                Anulado = false,
                                                Comanda = respuesta.Comanda,
                                                Copia = false,
                                                Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                ImprimeHora = true,
                                                NombreEmpresa = NombreEmpresa,
                                                PuntoVenta = _PuntoV,
                                                ReimprimirFactura = false,
                                                UrlParaQr = Principal.WN_CODAMBIENTE == 1 ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                DescuentoAdicional = _DescuentoAdicional,
                                                ComplementoCI = txtComplementoCi.Text.Trim()
                                            };

                                            // The ticket is rendered with the final argument
                                            // false, while the digital copy above used true.
                                            ImpFactNuev = CommonClass.Funciones.ImpresionFacturaSfe(
                                                factura,
                                                Principal.DatosEmpresaDto,
                                                Principal.DatosSucursalDto,
                                                datosComple,
                                                Principal.HomologacionUnidadDescripcionDtos,
                                                Principal._ObtenerUnidadesConProductoDtos,
                                                _FuenteFactura,
                                                _TipoEmision,
                                                false
                                            );


                                            // After the ticket is rendered, the invoice is flagged
                                            // as printed. Unless this flag is set, the stored
                                            // invoice does not show it as printed.
                                            _FacturaEmitidaDto = new FacturaEmitidaDto
                                            {
                                                FacturaCabeceraId = respuesta.FacturaCabeceraId,
                                                SucursalId = respuesta.SucursalId,
                                                Impresion = true,
                                            };

                                            // resultado is overwritten here. The combined check
                                            // after the electronic block therefore tests whether
                                            // the printed flag was saved, not whether the invoice
                                            // was inserted. Without thermal printing it holds the
                                            // UpdateFacEmitida result instead.
                                            resultado = _GestorFacturas.UpdateFacEmitidaImpresion(_FacturaEmitidaDto);

                                            string fechaFac = respuesta.Fecha.ToString("yyyyMMdd");
                                            string ordFac = respuesta.NumeroFactura.ToString();
                                            string claveFac = respuesta.NroAutorizacion;
                                            string nombreCli = respuesta.NombreRazonSocial.ToString();
                                            string resolFac = tbl1.Rows[0][1].ToString();
                                            string horaFac = respuesta.Fecha.ToString();

                                            // Emailing writes the XML next to the PDF copy under a
                                            // folder named yyyyMMdd. Both paths use the
                                            // authorization and invoice number, for example
                                            // "20240105\\<auth>_123.xml". The PDF itself is
                                            // expected to exist already at that path.
                                            if (!String.IsNullOrEmpty(txtEmail.Text))
                                            {
                                                // File.CreateText overwrites an existing file and
                                                // throws if the dated folder does not exist. The XML
                                                // written is resXML, which can differ from the one
                                                // the tax service returned in datoAdicional.
                                                string pathResultXml = Principal.WC_DIR_COPIA + "\\" + fechaFac + "\\" + claveFac + "_" + ordFac + ".xml";
                                                System.IO.StreamWriter tf1 = System.IO.File.CreateText(pathResultXml);
                                                tf1.Write(resXML);
                                                tf1.Close();

                                                string pathResultPdf = Principal.WC_DIR_COPIA + "\\" + fechaFac + "\\" + claveFac + "_" + ordFac + ".pdf";

                                                // The body names the customer, the company, the
                                                // invoice number and the emission time. WC_MAIL_DE,
                                                // WC_PASS_MAIL, WC_HOST_SMPT and WC_MAIL_PUERTO
                                                // supply the mail settings, and the PDF and XML
                                                // paths are passed last.
                                                CommonClass.Funciones.EnviaMailSfe("\n          " + nombreCli + " \n\nLa empresa " + NombreEmpresa
                                                                                        + " ha generado su factura. \n     Razón Social: " + nombreCli
                                                                                        + "\n     Nro.: " + ordFac + " \n     Fecha Emisión:  " + horaFac,

                                                                                        NombreEmpresa + "\n" + resolFac + "\n\n",
                                                                                        ConfigControlador.ObtieneFechaHoraServidor(),
                                                                                        Principal.WC_MAIL_DE, txtEmail.Text.Trim(),
                                                                                        "Factura Electronica Emitida",
                                                                                        Principal.WC_PASS_MAIL,
                                                                                        Principal.WC_HOST_SMPT, Principal.WC_MAIL_PUERTO, pathResultPdf, pathResultXml);

                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // exito is cleared first, so the block after the electronic path
                                // shows the control-code error for this company and prints neither
                                // ticket nor voucher.
                                exito = false;
                                // A rejected invoice is cancelled with the current server time and
                                // the reason text, so the number already used stays on record as
                                // cancelled rather than being reused.
                                AnulaFacturaDto anulaCompra = new AnulaFacturaDto
                                {
                                    SucursalId = respuesta.SucursalId,
                                    FacturaCabeceraId = respuesta.FacturaCabeceraId,
                                    FechaAnulacion = ConfigControlador.ObtieneFechaHoraServidor(),
                                    cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                    Motivo = "SIAT no recepciono la factura",
                                    CodUsuario = Principal.idUsuarioPrincipal

                                };
                                // The cancellation is stored before any message is shown, so the
                                // invoice is already cancelled when the cashier reads the reason.
                                // Its result is not checked.
                                ResultadoDto respuetaAnular = _GestorAnulaFactura.Insert(anulaCompra);
                                if (res.datoAdicional != null)
                                {
                                    // For example, a payload of {"mensajesList":[...]} has "["
                                    // past position 0 and is read as a list. A payload that begins
                                    // with "[" gives index 0 and falls to the generic warning.
                                    string Errdato = res.datoAdicional.ToString();
                                    // An error payload holding "[" after its first character is
                                    // read as a list of messages, and each one is shown to the
                                    // cashier. Otherwise a single generic invalid-invoice warning
                                    // is shown.
                                    int pIndex = Errdato.IndexOf("[");
                                    if (pIndex > 0)
                                    {
                                        DatosAdicionalError2Dto datoAd = CommonClass.Json.SerializarJson.DesSerializar<DatosAdicionalError2Dto>(Errdato);
                                        string mesDet = "";
                                        // Each description gets its own message box. A response
                                        // with three messages therefore shows three dialogs, one
                                        // after another.
                                        foreach (var item in datoAd.mensajesList)
                                        {
                                            mesDet += item.descripcion;
                                            System.Windows.Forms.MessageBox.Show(item.descripcion + ".\nLa factura no se imprimira porque no es valida\n\nDesactive el Actual CUFD y \nSolicite un nuevo codigo CUFD", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }

                                    }
                                    else
                                    {
                                        System.Windows.Forms.MessageBox.Show("La factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    // The whole response object is logged under the
                                    // response-validation process. The number that failed is
                                    // recorded in NumeroFactura.
                                    FacSeguimientoLogDto facSeguimientoLogDto = new FacSeguimientoLogDto
                                    {
                                        SucursalId = Convert.ToInt32(_CodSuc),
                                        NumeroFactura = Convert.ToInt32(NroFactura),
                                        Proceso = (int)ESiat_Proceso.VALIDACION_RESPUESTA_SIAT,
                                        Cuf = "res: la factura no se imprimio  error:correcto false",
                                        mensaje = res
                                    };
                                    ResultadoDto respuetaLog = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto);
                                }
                                else
                                {
                                    exito = false;
                                    // Logged under the alerts process rather than the validation
                                    // process, so a rejection with no detail can be told apart in
                                    // the tracking log.
                                    FacSeguimientoLogDto facSeguimientoLogDto = new FacSeguimientoLogDto
                                    {
                                        SucursalId = Convert.ToInt32(_CodSuc),
                                        NumeroFactura = Convert.ToInt32(NroFactura),
                                        Proceso = (int)ESiat_Proceso.ALERTAS_RESPUESTA_SIAT,
                                        Cuf = "res: SIAT no damensaje de error",
                                        mensaje = res
                                    };
                                    ResultadoDto respuetaLog = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto);
                                    // Only shown when the rejection carried no datoAdicional. The
                                    // invoice has already been cancelled above.
                                    System.Windows.Forms.MessageBox.Show("Impuestos Internos no proporciono datos sobre el error. Codigo de Error -1.\nLa factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                        }
                    } //if de Facturacion electronica

                    // This block runs for both paths once the company's invoice is recorded.
                    // Without electronic invoicing, the invoice number, order number, time and
                    // promo flag come from fixed columns 2, 1, 8 and 9 of the first
                    // stored-procedure row.
                    if (exito && (Principal.ActivaSFE ? resultado.Success == CtrlBaseDto.Satisfactorio : respuestaG.Rows.Count > 0))
                    {
                        // Only the non-electronic path reads the procedure's row here. The
                        // electronic path already set these fields from the service response.
                        if (!Principal.ActivaSFE)
                        {
                            // The column positions are fixed by the stored procedure's output, and
                            // int.Parse throws if a value is not numeric.
                            _FacturaPantalla = int.Parse(respuestaG.Rows[0][2].ToString());
                            // Column 1 is the order number and column 2 the invoice number. The
                            // voucher further down reads the same columns again.
                            NumComanda = int.Parse(respuestaG.Rows[0][1].ToString());
                            _HoraFactura = Convert.ToDateTime(respuestaG.Rows[0][8].ToString());
                            // Column 9 must hold text that Convert.ToBoolean accepts, such as
                            // "True" or "False". Any other value throws.
                            ImprimeMensajePromo = Convert.ToBoolean(respuestaG.Rows[0][9].ToString());
                        }

                        // Columns 0, 1 and 3 of the dosage row and column 0 of the user row are
                        // passed positionally into the non-electronic ticket calls.
                        DataTable tbl1 = _FacturarControlador.ObtieneSucII(_CodSuc);
                        DataTable tbl2 = _FacturarControlador.ObtieneDosificacion(_CodSuc, NumAutorizacion);
                        DataTable tbl3 = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                        DataTable _Detalle;

                        // This detail feeds only the non-electronic tickets. The same
                        // implementation-date rule applies as in the electronic block.
                        if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                            _Detalle = CrearDetalle(_DgwDatos, true);

                        else
                            _Detalle = CrearDetalle(_DgwDatos, false);
                        // Filled by whichever ticket routine runs and then passed to
                        // generaCopiaDigital, so the copy reflects exactly what was printed.
                        DataTable tbl = new DataTable();

                        string DireccionEmpresa = (Principal.WC_DIR_EMPRESA);
                        string TelefonoEmpresa = (Principal.WC_TEL_EMPRESA);
                        // Inside this block _FuenteFactura and _GlosaMultiple refer to these
                        // locals, which hold Principal's settings. They are not the form members
                        // with the same names used in the electronic printing above.
                        int _FuenteFactura = (Principal.WN_FACFUEN);
                        string _GlosaMultiple = (Principal.WL_GLOSA_MULT);
                        // The sales-note setting is kept as text and compared with "True". Any
                        // other value, including "true" in lower case, prints the invoice.
                        string _NotaVenta = Principal.WL_NOTAVENTA;

                        // Nothing is printed as an invoice when the sale is configured as a sales
                        // note. The receivable voucher below is still printed.
                        if (_NotaVenta != "True")
                        {
                            if (_ImpTermica)
                            {
                                // Change is shown only when cash or card was tendered. A sale
                                // fully on account prints zero change.
                                double _Cambio = (MontoEfecitvo > 0 || MontoTarjeta > 0) ? TipoDouble(Cambio_Descuento.Text) : 0;

                                // With electronic invoicing and a single company nothing more is
                                // printed here, because the electronic ticket was already rendered
                                // in the block above.
                                if (contadorEmpresas == 1)
                                {
                                    if (!Principal.ActivaSFE)
                                    {
                                        // The voucher column gets the vouchers plus the unrounded
                                        // gross-minus-net difference. For example, vouchers of
                                        // 10.00 with totals of 105.00 and 94.50 show 20.50.
                                        // Columns 2, 3, 0 and 1 of the procedure row supply the
                                        // number, date, control text and order.
                                        tbl = CommonClass.Funciones.ImprimirFactura(tbl1.Rows[0][0].ToString(), tbl1.Rows[0][1].ToString(), tbl1.Rows[0][2].ToString(), tbl2.Rows[0][0].ToString(), NIT, int.Parse(respuestaG.Rows[0][2].ToString()), NumAutorizacion, Convert.ToDateTime(respuestaG.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor, respuestaG.Rows[0][0].ToString(), Convert.ToDateTime(tbl2.Rows[0][1].ToString()), tbl3.Rows[0][0].ToString(), int.Parse(respuestaG.Rows[0][1].ToString()), _Detalle, MontoEfecitvo, MontoVales + TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text), MontoTarjeta, _Cambio, MontoCuentasxCobrar, _PuntoV, NombreDescuento, NombreEmpresa, Sistema, _ActvidadEconomica, DireccionEmpresa, TelefonoEmpresa, tbl2.Rows[0][3].ToString(), Convert.ToInt32(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura, 0);
                                        // A digital copy is made only from the implementation date
                                        // onward and is built from the procedure row and the
                                        // ticket table just filled.
                                        if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                            generaCopiaDigital(respuestaG, NumAutorizacion, tbl);
                                    }
                                }
                                else if (!Principal.ActivaSFE)
                                {
                                    // For a later company, a ticket with receivable or card
                                    // amounts shows zero cash. Otherwise the cash column shows the
                                    // amount noted for that company. Vouchers always include that
                                    // company's discount.
                                    if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0)
                                        tbl = CommonClass.Funciones.ImprimirFactura(tbl1.Rows[0][0].ToString(), tbl1.Rows[0][1].ToString(), tbl1.Rows[0][2].ToString(), tbl2.Rows[0][0].ToString(), NIT, int.Parse(respuestaG.Rows[0][2].ToString()), NumAutorizacion, Convert.ToDateTime(respuestaG.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor, respuestaG.Rows[0][0].ToString(), Convert.ToDateTime(tbl2.Rows[0][1].ToString()), tbl3.Rows[0][0].ToString(), int.Parse(respuestaG.Rows[0][1].ToString()), _Detalle, 0, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, NombreEmpresa, Sistema, _ActvidadEconomica, DireccionEmpresa, TelefonoEmpresa, tbl2.Rows[0][3].ToString(), Convert.ToInt32(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura, 0);
                                    else
                                        tbl = CommonClass.Funciones.ImprimirFactura(tbl1.Rows[0][0].ToString(), tbl1.Rows[0][1].ToString(), tbl1.Rows[0][2].ToString(), tbl2.Rows[0][0].ToString(), NIT, int.Parse(respuestaG.Rows[0][2].ToString()), NumAutorizacion, Convert.ToDateTime(respuestaG.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor, respuestaG.Rows[0][0].ToString(), Convert.ToDateTime(tbl2.Rows[0][1].ToString()), tbl3.Rows[0][0].ToString(), int.Parse(respuestaG.Rows[0][1].ToString()), _Detalle, _AnotadoEmpresa, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, NombreEmpresa, Sistema, _ActvidadEconomica, DireccionEmpresa, TelefonoEmpresa, tbl2.Rows[0][3].ToString(), Convert.ToInt32(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura, 0);
                                    // The same implementation-date rule decides whether a later
                                    // company's ticket gets a digital copy.
                                    if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                        generaCopiaDigital(respuestaG, NumAutorizacion, tbl);
                                }
                            }
                            else if (!Principal.ActivaSFE)
                            {
                                // Unlike the thermal ticket, this form passes Cambio_Descuento as
                                // it stands, even when no cash or card was tendered.
                                if (contadorEmpresas == 1)
                                    tbl = CommonClass.Funciones.ImprimirFactura36(tbl1.Rows[0][0].ToString(), tbl1.Rows[0][1].ToString(), tbl1.Rows[0][2].ToString(), tbl2.Rows[0][0].ToString(), NIT, int.Parse(respuestaG.Rows[0][2].ToString()), NumAutorizacion, Convert.ToDateTime(respuestaG.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor, respuestaG.Rows[0][0].ToString(), Convert.ToDateTime(tbl2.Rows[0][1].ToString()), tbl3.Rows[0][0].ToString(), int.Parse(respuestaG.Rows[0][1].ToString()), _Detalle, MontoEfecitvo, MontoVales + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text)), MontoTarjeta, TipoDouble(Cambio_Descuento.Text), MontoCuentasxCobrar, _PuntoV, NombreDescuento, NombreEmpresa, Sistema, _ActvidadEconomica, DireccionEmpresa, TelefonoEmpresa, tbl2.Rows[0][3].ToString(), Convert.ToInt32(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura, 0);
                                else
                                {
                                    // For later companies, the same rule as the thermal ticket
                                    // chooses between zero cash and the noted amount.
                                    if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0)
                                        tbl = CommonClass.Funciones.ImprimirFactura36(tbl1.Rows[0][0].ToString(), tbl1.Rows[0][1].ToString(), tbl1.Rows[0][2].ToString(), tbl2.Rows[0][0].ToString(), NIT, int.Parse(respuestaG.Rows[0][2].ToString()), NumAutorizacion, Convert.ToDateTime(respuestaG.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor, respuestaG.Rows[0][0].ToString(), Convert.ToDateTime(tbl2.Rows[0][1].ToString()), tbl3.Rows[0][0].ToString(), int.Parse(respuestaG.Rows[0][1].ToString()), _Detalle, 0, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, NombreEmpresa, Sistema, _ActvidadEconomica, DireccionEmpresa, TelefonoEmpresa, tbl2.Rows[0][3].ToString(), Convert.ToInt32(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura, 0);
                                    else
                                        tbl = CommonClass.Funciones.ImprimirFactura36(tbl1.Rows[0][0].ToString(), tbl1.Rows[0][1].ToString(), tbl1.Rows[0][2].ToString(), tbl2.Rows[0][0].ToString(), NIT, int.Parse(respuestaG.Rows[0][2].ToString()), NumAutorizacion, Convert.ToDateTime(respuestaG.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor, respuestaG.Rows[0][0].ToString(), Convert.ToDateTime(tbl2.Rows[0][1].ToString()), tbl3.Rows[0][0].ToString(), int.Parse(respuestaG.Rows[0][1].ToString()), _Detalle, _AnotadoEmpresa, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, NombreEmpresa, Sistema, _ActvidadEconomica, DireccionEmpresa, TelefonoEmpresa, tbl2.Rows[0][3].ToString(), Convert.ToInt32(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura, 0);
                                }

                                // The copy is made after either non-thermal form, for the only
                                // company or for a later one.
                                if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                    generaCopiaDigital(respuestaG, NumAutorizacion, tbl);
                            }
                        }

                        // The receivable voucher is printed once, for the only company or for the
                        // one of EmpresaDelRecibo (the system title's when the sale holds products
                        // of it). Every other company only gets its invoice.
                        if (contadorEmpresas == 1 || NombreEmpresa == empresaRecibo)
                        {
                            // The voucher detail is built from the whole sale grid, not the
                            // per-company grid, so it lists every product once, whichever company
                            // prints it.
                            DataTable _Detallecxc = CrearDetalleCxC(Grilla);
                            DataTable pedido = _PostPagoControlador.ObtieneComandaCxC();
                            // Dine-in or take-away is read from whichever invoicing form started
                            // the sale.
                            String LocLLevarTxt = (_VentascodigoBarra && Principal.codigoBarraSinMostrador) ? FacturacionBarras.LocalLLevar ? "LOCAL" : "LLEVAR" : Facturacion.LocalLLevar ? "LOCAL" : "LLEVAR";

                            // Control stays false when balance control is off, and then the export
                            // thread below never starts.
                            bool Control = false;
                            // The customer's balance is decreased by the full net total only when
                            // balance control is on. The returned flag decides whether the
                            // receivable export thread starts.
                            if (Principal.WL_SALDCXC)
                            {
                                // The full net total is taken from the customer's balance. With
                                // several companies this happens once, because only one company
                                // reaches this block.
                                Control = _PostPagoControlador.DecrementaSaldoCliente(CuentasporCobrar.Cod_Usuario_Venta, CommonClass.Funciones.TipoDouble(Total_Neto.Text));
                            }

                            DateTime fechahora = ConfigControlador.ObtieneFechaHoraServidor();
                            DataTable dtCajeros = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
                            // _NumHabilitacionCajero must hold digits. It selects the cash-drawer
                            // opening whose time the voucher prints.
                            DateTime FechaHoraAbiCaja = _FacturarControlador.FechaHAbCaj(Convert.ToInt32(_NumHabilitacionCajero));
                            // Institutional sales charge the employee's client code, and other
                            // sales charge the selected receivable account.
                            String CodCuentasXCobrar = EsVentaInstitucional ? EmpleadoInstiEncontrado.CodClienteEmp : CodCxC;

                            int nroCom;
                            int nroFac;
                            // Order and invoice numbers for the voucher come from the service
                            // response with electronic invoicing, or from columns 1 and 2 of the
                            // stored-procedure row without it.
                            if (Principal.ActivaSFE)
                            {
                                nroCom = respuesta.Comanda;
                                nroFac = respuesta.NumeroFactura;
                            }
                            else
                            {
                                // These are the same procedure columns read earlier for the
                                // on-screen numbers, so the voucher and the invoice show matching
                                // numbers.
                                nroCom = int.Parse(respuestaG.Rows[0][1].ToString());
                                nroFac = int.Parse(respuestaG.Rows[0][2].ToString());
                            }



                            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                            {
                                // The voucher prints TotalFaltanteVenta, the rounded difference,
                                // while the ticket above used the unrounded one. Column 3 of the
                                // cashier row is read as a boolean.
                                CommonClass.Funciones.ImpresionCuentasPorCobrar(FechaHoraAbiCaja, _Detallecxc, txtNombre.Text, nroCom, LocLLevarTxt, tbl3.Rows[0][0].ToString(), fechahora, nroFac, FacturacionBarras.NombreClienteCxC, Principal.WC_SUC, TotalFaltanteVenta, Convert.ToBoolean(dtCajeros.Rows[0][3]), CodCuentasXCobrar, _WCoi, FacturacionBarras.DocumentoNombreClienteCxC, _UsarICE, _IceMontoEmpresa, WL_RESTAURANTE);
                            }
                            else
                            {
                                // Identical to the barcode call except that the customer name and
                                // document come from the regular invoicing form.
                                CommonClass.Funciones.ImpresionCuentasPorCobrar(FechaHoraAbiCaja, _Detallecxc, txtNombre.Text, nroCom, LocLLevarTxt, tbl3.Rows[0][0].ToString(), fechahora, nroFac, Facturacion.NombreClienteCxC, Principal.WC_SUC, TotalFaltanteVenta, Convert.ToBoolean(dtCajeros.Rows[0][3]), CodCuentasXCobrar, _WCoi, Facturacion.DocumentoNombreClienteCxC, _UsarICE, _IceMontoEmpresa, WL_RESTAURANTE);
                            }

                            // The receivable export runs on its own thread so the cashier is not
                            // blocked. The FTP flag picks which transfer routine it uses.
                            if (Control)
                            {
                                // The export starts only when WL_PAQUETE is on as well, so a true
                                // Control has no effect without it.
                                if (Principal.WL_PAQUETE)
                                {
                                    if (Principal.WL_FTP)
                                    {
                                        // new Thread creates a foreground thread, so the process
                                        // stays alive until the export finishes even if the form
                                        // closes.
                                        Thread hiloCxC = new Thread(cuentasxCobrarSSISFTP);
                                        hiloCxC.Start();
                                    }
                                    else
                                    {
                                        Thread hiloCxC = new Thread(cuentasxCobrarSSIS);
                                        hiloCxC.Start();
                                    }
                                }


                            }

                            // Set only by the company that prints the voucher. For example, with
                            // two companies where the voucher belongs to the first, a successful
                            // second company leaves this true, and a failed second company sets it
                            // to false.
                            VentaConcluida = true;
                        }
                    }
                    else
                    {
                        // Reached when this company's invoice could not be recorded or was
                        // rejected. VentaConcluida stays false, but the loop still goes on to the
                        // next company.
                        System.Windows.Forms.MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                        // Shown for each company that fails. VentaConcluida ends up reflecting the
                        // last company that set it.
                        VentaConcluida = false;
                    }

                }
            }
        }
    }
}
