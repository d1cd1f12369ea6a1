/*
 * Turns the current sale into one invoice per row of dtDosificacion, then records, sends, prints
 * and mails each invoice. ImprimeFacturaVale reads the totals and payment sums from the form
 * first. For each dosage row it fills per-company tables and then takes one of two routes: it
 * stores them with InsertaFactur, or it builds an electronic invoice (CUF and XML), stores it with
 * InsertIce and sends it through a wait window running EnviaFacSIAT. Form fields such as fechaSin,
 * res, _TipoEmision and the _Sfe_ DTOs carry state between these steps and the helper methods they
 * call. On any exception the method logs it, resets the calling sales screen and closes this form.
 */
using VelleLio.Reportes;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.pdf;
using DataAccessLayer.Pocos.Facturacion_SFE;
using System.Collections.Generic;
using CommonClass.Json;
using Newtonsoft.Json;
using DataAccessLayer.Pocos;
using BusinessLogic;

namespace VelleLio
{
    public partial class Facturar : Form
    {
        /// <summary>
        /// Reads the form's grids, totals and the
        /// _Sfe_FacturaIceCabeceraDto/_Sfe_FacturaIceDetalleDtos pair, so these must be filled
        /// before the call. VentaConcluida becomes true once an invoice is stored and the printing
        /// stage is reached. A failed store, a SIAT rejection, the date refusal below and the
        /// general catch all set it to false. Both date-check returns leave the whole method, so
        /// dosage rows after the current one are then never processed.
        /// </summary>
        private void ImprimeFacturaVale()
        {
            // Total minus net, rounded to cents with midpoints rounded away from zero. For
            // example, 105.50 minus 100.00 gives 5.50. In the single-company case this value takes
            // the llenarFactur argument that the multi-company case fills with _DescuentoEmpresa.
            double num = Math.Round(TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text), 2, MidpointRounding.AwayFromZero);
            double num2 = Math.Round(TipoDouble(Total_Neto.Text), 2, MidpointRounding.AwayFromZero);
            // Starts from the ICE text box. The check below forces it to zero when no item row has
            // a positive value in column 19.
            double montoIce = TipoDouble(txtIce.Text);
            // Stays "0" until a real invoice number is assigned. Because of this, the
            // Convert.ToInt32(codEvento) calls in the error logs still get a valid number when a
            // failure happens before numbering.
            string codEvento = "0";
            bool flag = false;

            // Starts at row 1 and skips row 0. Elsewhere this method resets grids to Rows = 1 to
            // mean "no item rows", so with Rows = 1 the loop body never runs.
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                // Blank cells are skipped so that Convert.ToDecimal is never handed an empty
                // string. Text that is not a number would still throw, and that exception is
                // caught by the general catch further down.
                if (!string.IsNullOrWhiteSpace(Grilla.Cell(i, 19).Text))
                {
                    // One positive value is enough to set the flag. Later rows can only set it
                    // again and never clear it.
                    if (Convert.ToDecimal(Grilla.Cell(i, 19).Text) > 0m)
                    {
                        flag = true;
                    }
                }
            }

            // With no positive column-19 value, both the local amount and the visible field are
            // reset. The screen then shows 0.00 instead of a stale ICE figure.
            if (!flag)
            {
                montoIce = 0.0;
                txtIce.Text = "0.00";
            }
            
            // Stays empty unless the percentage field is above zero. A positive percentage picks
            // "00" for institutional sales, and the sale's own discount code otherwise.
            string codDescuento = "";
            if (TipoDouble(Porcentaje.Text) > 0.0)
            {
                codDescuento = EsVentaInstitucional ? "00" : _CodDescuentoVenta;
            }
            // Loads the voucher data for the eventual user before the payment sums below are read.
            datosVales(_CodUsuarioEventual);

            // Both flags are cleared before any insert that carries them. The insert and
            // FacturacionIceDto calls in this method therefore pass false for QR and delivery
            // payment.
            _VentaPagoQR = false;
            _VentaPagoDelivery = false;
            // Sale-wide sums for vouchers, card, cash and receivables, taken once before the
            // company loop. Each pass reuses them: as single-company totals, or as inputs for
            // llenarDatosProductosporEmpresa.
            double num19 = SumaMontoVales();
            double num20 = sumaMontoTarjeta();
            double num21 = sumaMontoEfectivo();
            double num22 = sumaMontoCuentasxCobrar();
            _EfectivoTercero = 0.0;
            // The customer code is taken from the numero_1 field for the rest of the sale.
            _CodCliente = numero_1.Text;
            // The source screen depends on barcode mode: the barcode screen when barcode sales
            // without a counter are enabled, otherwise the regular billing screen. The same test
            // picks the screen again further down for the CAFC code, the contingency date, the
            // contingency number and the reset after an error.
            if(_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                // The dosage rows are reloaded only when SFE is active and the source screen holds
                // a CAFC code. In every other case the loop uses whatever dtDosificacion already
                // holds.
                if (Principal.ActivaSFE && !string.IsNullOrEmpty(FacturacionBarras.frmFacturacionBarras.CodigoCafc))
                    dtDosificacion = _InicioFacturacionControlador.ObtieneDosificacion(_CodSuc, true);
            }
            else
            {
                if (Principal.ActivaSFE && !string.IsNullOrEmpty(Facturacion.frmFacturacion.CodigoCafc))
                    dtDosificacion = _InicioFacturacionControlador.ObtieneDosificacion(_CodSuc, true);
            }
            // One pass per dosage row. Each pass produces and prints at most one invoice, for the
            // company that row describes.
            foreach (DataRow item in dtDosificacion.Rows)
            {
                // The per-company accumulators are zeroed at the start of every pass. Otherwise
                // amounts computed for the previous company would leak into this company's invoice
                // and printout.
                _IceMontoEmpresa = 0.0;
                _DescuentoEmpresa = 0.0;
                _AnotadoEmpresa = 0.0;
                _CobradoEmpresas = 0.0;
                CambioEmpresa = 0.0;
                _CxCobrarEmpresa = 0.0;
                _TarjetaEmpresa = 0.0;
                _ValesEmpresas = 0.0;
                // Uses the row's NIT only for third-party billing. Otherwise every pass bills
                // under the company's own _NitEmpresa.
                string codigoEmpresa = item["NIT"].ToString();
                if (!_FactTercero)
                {
                    codigoEmpresa = _NitEmpresa;
                }
                // text is the authorization number. It is passed to every fill helper, to the
                // number lookup and to the dosage lookup for this pass.
                string text = item["NUM_AUTORIZACION"].ToString();
                string text2 = item["EMPRESA"].ToString();
                string actividadEco = item["ACTECONOM"].ToString();
                // _DgwDatos is reset to 21 columns and only row 0 before
                // llenarDatosProductosporEmpresa fills it with this company's items. The Rows > 1
                // test below relies on this reset to skip a company that has no items.
                _DgwDatos.Cols = 21;
                _DgwDatos.Rows = 1;
                llenarDatosProductosporEmpresa(codigoEmpresa, num20, num22, num19, num);
                // With a single company, the whole sale's receivables, card and voucher amounts
                // belong to it. With several, these stay at whatever
                // llenarDatosProductosporEmpresa assigned after the reset above.
                if (contadorEmpresas == 1)
                {
                    _CxCobrarEmpresa = num22;
                    _TarjetaEmpresa = num20;
                    _ValesEmpresas = num19;
                }
                // Empty FACTUR-shaped table from the transfer controller, filled by llenarFactur
                // with the discount, discount code, cash, authorization number and the table
                // itself.
                DataTable dataTable = _TransferenciaControlador.FACTURDataTable();

                // One company keeps the sale-wide difference computed at the top. Several
                // companies use the share _DescuentoEmpresa computed for this one.
                if (contadorEmpresas == 1)
                    llenarFactur(num, codDescuento, num21, text, dataTable);
                else
                    llenarFactur(_DescuentoEmpresa, codDescuento, num21, text, dataTable);

                // In each fill below, one company reads its rows from the main Grilla, and several
                // companies read them from the per-company _DgwDatos. All the tables for one
                // invoice therefore come from the same grid.
                DataTable dt = _TransferenciaControlador.FACTUR_DETALLEDataTable();
                if(contadorEmpresas > 1)
                    llenaFacturDetalle(text, dt, _DgwDatos);
                else llenaFacturDetalle(text, dt, Grilla);
                
                DataTable dataTable2 = _TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable();
                if (contadorEmpresas > 1)
                    llenaFacturDetallePrecioDetalle(text, dataTable2, _DgwDatos);
                else llenaFacturDetallePrecioDetalle(text, dataTable2, Grilla);
                
                DataTable dataTable3 = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                if (contadorEmpresas > 1)
                    llenaFacturDetalleComboEspecial(text, dataTable3, _DgwDatos);
                else llenaFacturDetalleComboEspecial(text, dataTable3, Grilla);
                
                DataTable dataTable4 = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                if (contadorEmpresas > 1)
                    llenarMaterialUsoProduccion(dataTable4, _DgwDatos);
                else
                    llenarMaterialUsoProduccion(dataTable4, Grilla);
                
                // The pack table is always created, so it is never null, but it is filled only
                // when WL_PROD_PACK is enabled.
                DataTable dt2 = _TransferenciaControlador.FACTUR_DETALLE_PRODPACKDataTable();
                if (Principal.WL_PROD_PACK)
                {
                    if (contadorEmpresas > 1)
                        llenaFacturPrecioPack(text, dt2, _DgwDatos);
                    else
                        llenaFacturPrecioPack(text, dt2, Grilla);
                }
                
                // Wraps storing, sending and printing for this company. Any exception that escapes
                // is logged as process 8, shown to the user, resets the source screen and closes
                // this form.
                try
                {
                    // Requires at least one item row after row 0 of _DgwDatos. A company with no
                    // items is skipped without a message, and VentaConcluida is left unchanged for
                    // it.
                    if (_DgwDatos.Rows > 1)
                    {
                        var facturaConIceDto = new FacturaConIceDto();
                        var resultadoDto = new ResultadoDto();
                        var grabacionFacturaDto = new GrabacionFacturaDto();
                        var dtFecha = new DataTable();
                        var grabacionFacturaDtoIce = new GrabacionFacturaDto();
                        // grabaFac starts true and is cleared by any failed store, rejected send
                        // or exception. enviadoSin starts true and, together with _TipoEmision =
                        // 1, marks an online emission. The fallback paths below switch them to
                        // false and 2 together.
                        var grabaFac = true;
                        var enviadoSin = true;
                        _TipoEmision = 1;

                        // Without SFE the invoice is stored directly by InsertaFactur, and dtFecha
                        // receives the stored row used later for printing.
                        if (Principal.ActivaSFE == false)
                        {
                            // With one company, the net total and the item statistics come from
                            // Grilla. With several, the company's collected amount and its own
                            // _DgwDatos are used. A table number other than 0 adds dtMesa as a
                            // final argument.
                            if (contadorEmpresas == 1)
                            {
                                if (nroMesa != 0)
                                    dtFecha = _FacturarControlador.InsertaFactur(dataTable, dt, text, _CodSuc, TipoDouble(Total_Neto.Text), numero_1.Text, _Vale, dataTable4, EstadisticaPresas(Grilla), 0, 0, dataTable3, dataTable2, _VentaPagoQR, _VentaPagoDelivery, "", dtMesa);
                                else
                                    dtFecha = _FacturarControlador.InsertaFactur(dataTable, dt, text, _CodSuc, TipoDouble(Total_Neto.Text), numero_1.Text, _Vale, dataTable4, EstadisticaPresas(Grilla), 0, 0, dataTable3, dataTable2, _VentaPagoQR, _VentaPagoDelivery, "");
                            }
                            else
                            {
                                if (nroMesa != 0)
                                    dtFecha = _FacturarControlador.InsertaFactur(dataTable, dt, text, _CodSuc, _CobradoEmpresas, numero_1.Text, _Vale, dataTable4, EstadisticaPresas(_DgwDatos), 0, 0, dataTable3, dataTable2, _VentaPagoQR, _VentaPagoDelivery, "", dtMesa);
                                else
                                    dtFecha = _FacturarControlador.InsertaFactur(dataTable, dt, text, _CodSuc, _CobradoEmpresas, numero_1.Text, _Vale, dataTable4, EstadisticaPresas(_DgwDatos), 0, 0, dataTable3, dataTable2, _VentaPagoQR, _VentaPagoDelivery, "");
                            }
                        }
                        else
                        {
                            // SFE is active, but third-party billing is on while SFE for third
                            // parties is off, and this row's NIT differs from the company's own.
                            // In that case the invoice goes through the same InsertaFactur calls
                            // as the non-SFE path.
                            if (!Principal.WL_FACTERCERSFE && Principal.WL_FACT_TERCERO && codigoEmpresa != _NitEmpresa)
                            {
                                if (contadorEmpresas == 1)
                                {
                                    if (nroMesa != 0)
                                        dtFecha = _FacturarControlador.InsertaFactur(dataTable, dt, text, _CodSuc, TipoDouble(Total_Neto.Text), numero_1.Text, _Vale, dataTable4, EstadisticaPresas(Grilla), 0, 0, dataTable3, dataTable2, _VentaPagoQR, _VentaPagoDelivery, "", dtMesa);
                                    else
                                        dtFecha = _FacturarControlador.InsertaFactur(dataTable, dt, text, _CodSuc, TipoDouble(Total_Neto.Text), numero_1.Text, _Vale, dataTable4, EstadisticaPresas(Grilla), 0, 0, dataTable3, dataTable2, _VentaPagoQR, _VentaPagoDelivery, "");
                                }
                                else
                                {
                                    if (nroMesa != 0)
                                        dtFecha = _FacturarControlador.InsertaFactur(dataTable, dt, text, _CodSuc, _CobradoEmpresas, numero_1.Text, _Vale, dataTable4, EstadisticaPresas(_DgwDatos), 0, 0, dataTable3, dataTable2, _VentaPagoQR, _VentaPagoDelivery, "", dtMesa);
                                    else
                                        dtFecha = _FacturarControlador.InsertaFactur(dataTable, dt, text, _CodSuc, _CobradoEmpresas, numero_1.Text, _Vale, dataTable4, EstadisticaPresas(_DgwDatos), 0, 0, dataTable3, dataTable2, _VentaPagoQR, _VentaPagoDelivery, "");
                                }
                            }
                            else
                            {
                                // Obtains the emission date/time. Any exception here switches to
                                // offline emission with server time instead of aborting the sale.
                                try
                                {
                                    // A CAFC code on the source screen means contingency billing.
                                    // The screen's contingency date becomes the emission date, and
                                    // the reply is marked as a transaction so that it keeps that
                                    // date below.
                                    string cafcContingencia = (_VentascodigoBarra && Principal.codigoBarraSinMostrador) ? FacturacionBarras.frmFacturacionBarras.CodigoCafc : Facturacion.frmFacturacion.CodigoCafc;
                                    if (!string.IsNullOrEmpty(cafcContingencia))
                                    {
                                        DateTime fechaContingencia = (_VentascodigoBarra && Principal.codigoBarraSinMostrador) ? Convert.ToDateTime(FacturacionBarras.fechaFacturaContingencia) : Convert.ToDateTime(Facturacion.fechaFacturaContingencia);
                                        fechaSin = new HoraFechaDto
                                        {
                                            fechaHora = fechaContingencia,
                                            mensajesList = null,
                                            transaccion = true
                                        };
                                    }
                                    else
                                    {
                                        // Without a CAFC, the wait window around ObtenerHORA is
                                        // shown for at most 10 seconds. fechaSin is read right
                                        // after it closes.
                                        using (var form = new WaitWindow(ObtenerHORA))
                                        {
                                            form.MaxSegundos = 10;
                                            form.tituloWaitWindows = "Obteniendo la Fecha/Hora de SIAT";
                                            form.ShowDialog(this);
                                        }
                                    }

                                    // No date reply means offline emission stamped with the server
                                    // time, with enviadoSin false.
                                    if (fechaSin == null)
                                    {
                                        fechaSin = new HoraFechaDto
                                        {
                                            fechaHora = _FechaHoraServidor,
                                            mensajesList = null,
                                            transaccion = true
                                        };
                                        enviadoSin = false;
                                        _TipoEmision = 2;
                                    }
                                    else
                                    {
                                        // The emission turns offline when the reply is not a
                                        // transaction or when a CAFC code is present. Only a
                                        // non-transaction reply has its date replaced by server
                                        // time, so a contingency sale keeps the CAFC date set
                                        // above.
                                        if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                                        {
                                            if (!fechaSin.transaccion || !string.IsNullOrEmpty(FacturacionBarras.frmFacturacionBarras.CodigoCafc))
                                            {
                                                enviadoSin = false;
                                                _TipoEmision = 2;
                                                if (!fechaSin.transaccion)
                                                    fechaSin.fechaHora = _FechaHoraServidor;
                                            }
                                        }
                                        else
                                        {
                                            if (!fechaSin.transaccion || !string.IsNullOrEmpty(Facturacion.frmFacturacion.CodigoCafc))
                                            {
                                                enviadoSin = false;
                                                _TipoEmision = 2;
                                                if (!fechaSin.transaccion)
                                                    fechaSin.fechaHora = _FechaHoraServidor;
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    // Any failure while getting the date gives offline emission
                                    // with the server time.
                                    enviadoSin = false;
                                    _TipoEmision = 2;
                                    fechaSin.fechaHora = _FechaHoraServidor;
                                    // A server date earlier than the WD_CONTROLFAC control date
                                    // stops the method. The invoice would otherwise carry a date
                                    // before the last controlled one.
                                    if (_FechaHoraServidor.Date < Principal.WD_CONTROLFAC.Date)
                                    {
                                        MessageBox.Show("No se puede emitir la factura con una fecha anterior a " + Principal.WD_CONTROLFAC.Date.ToString() +
                                                        "\n\n Revise la Fecha de la PC ", "Mensaje al usuario",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return;
                                    }
                                }

                                // Re-reads the CAFC code from the same source screen, for the date
                                // check and for numbering.
                                string codigoCafc = (_VentascodigoBarra && Principal.codigoBarraSinMostrador) ? FacturacionBarras.frmFacturacionBarras.CodigoCafc : Facturacion.frmFacturacion.CodigoCafc;
                                // An offline emission without CAFC is refused when the server date
                                // is earlier than the control date. For example, a server date one
                                // day before WD_CONTROLFAC shows the message and returns with
                                // VentaConcluida false. With a CAFC the contingency date is used
                                // instead, so this check is bypassed.
                                if (_TipoEmision == 2 && _FechaHoraServidor.Date < Principal.WD_CONTROLFAC.Date && string.IsNullOrEmpty(codigoCafc))
                                {
                                    MessageBox.Show("No se puede emitir la factura con una fecha anterior a " + Principal.WD_CONTROLFAC.Date.ToString() +
                                                    "\n\n Revise la Fecha de la PC ", "Mensaje al usuario",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    VentaConcluida = false;
                                    return;
                                }

                                // Contingency sales take the number held by the source screen. All
                                // other sales ask ObtieneNumFactura for the next number of this
                                // authorization and branch.
                                if (!string.IsNullOrEmpty(codigoCafc))
                                {
                                    if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                                        codEvento = FacturacionBarras.frmFacturacionBarras.NrofacturaContigencia.ToString();
                                    else
                                        codEvento = Facturacion.frmFacturacion.NrofacturaContigencia.ToString();
                                }
                                else
                                {
                                    codEvento = _InicioFacturacionControlador.ObtieneNumFactura(_CodSuc, text, true);
                                }
                                // The number and date are stamped on the header DTO, on the CUF
                                // request and on _FechaHoraServidor. Later steps and printouts
                                // then all use the same timestamp.
                                _Sfe_FacturaIceCabeceraDto.numeroFactura = codEvento;
                                _Sfe_FacturaIceCabeceraDto.fechaEmision = fechaSin.fechaHora;
                                _CufRequestDto.FechaEnvio = fechaSin.fechaHora;
                                _FechaHoraServidor = fechaSin.fechaHora;

                                // The request and the printouts are built from this
                                // header-plus-detail wrapper.
                                facturaConIceDto = new FacturaConIceDto
                                {
                                    cabecera = _Sfe_FacturaIceCabeceraDto,
                                    detalle = _Sfe_FacturaIceDetalleDtos
                                };

                                // Cleared so that an XML from an earlier pass or sale is never
                                // stored with this invoice.
                                resXML = "";
                                // Document sector 14 without a gift card takes the ICE request and
                                // XML calls. Gift cards and every other sector take the standard
                                // branch below.
                                if (!_Giftcard && Principal.WN_TIPDOCSECTOR == 14)
                                {
                                    var generaCufResponseDto = "";
                                    var generaCufRequestDto = new GeneraCufRequestDto();
                                    // fechaEnvio uses the yyyy-MM-ddTHH:mm:ss.fff pattern, so
                                    // milliseconds are included. Convert.ToInt32(codEvento) throws
                                    // on a number that is not numeric, and the exception reaches
                                    // the general catch.
                                    generaCufRequestDto = new GeneraCufRequestDto
                                    {
                                        nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                        fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                        codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                        tipoFactura = 1,
                                        numeroFactura = Convert.ToInt32(codEvento),
                                        codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                        codigoModalidad = Principal.WN_CODMODALIDAD,
                                        codigoEmision = _TipoEmision,
                                        codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                        codigoControl = Principal.CufdActivoDto.CodigoControl
                                    };
                                    // WL_WEBAPI_NEW selects the newer CUF service, which returns
                                    // an object holding the code. The older ICE service returns
                                    // the code as a plain string.
                                    if (Principal.WL_WEBAPI_NEW)
                                    {
                                        var responseCuf = _FacturacionServices.GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(generaCufRequestDto);
                                        generaCufResponseDto = responseCuf.codigoCuf;
                                    }
                                    else
                                        generaCufResponseDto = _FacturacionServices.GeneraCufElectronicaIce<GeneraCufRequestDto, string>(generaCufRequestDto);
                                    // An empty CUF aborts this invoice. The exception is raised
                                    // outside the storing try, so it is logged by the general
                                    // catch as process 8.
                                    if (string.IsNullOrEmpty(generaCufResponseDto))
                                        throw new Exception("No se genero el codigo CUF correctamente, Registre nuevamente el pedido");

                                    _Sfe_FacturaIceCabeceraDto.cuf = generaCufResponseDto;

                                    // The ICE request repeats the branch, point of sale, CUFD,
                                    // CUIS and control code from the active CUFD. tipoFactura
                                    // depends only on WN_CODMODALIDAD, being 6 when it equals 1
                                    // and 3 otherwise.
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
                                        fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                        tipoFacturaDocumento = 1,
                                        tipoFactura = (Principal.WN_CODMODALIDAD == 1) ? 6 : 3,
                                        inicioTarjeta = txtNroTarjetaInicial.Text,
                                        finTarjeta = txtNroTarjetaFinal.Text,
                                        codigoControl = Principal.CufdActivoDto.CodigoControl,
                                        empresa = Principal.WN_EMPRESASIN,
                                        factura = facturaConIceDto,
                                        cuf = generaCufResponseDto
                                    };
                                    // Restates the send date and round-trips the emission date
                                    // through the same millisecond pattern. The value stored on
                                    // the header therefore drops any precision finer than
                                    // milliseconds.
                                    facturaIceRequestDto.fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                                    facturaIceRequestDto.factura.cabecera.fechaEmision = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"));
                                    facturaIceRequestDto.factura.cabecera.numeroFactura = codEvento;
                                    // Offline emissions always send exception code "1". Online
                                    // ones send _CodigoExcepcion. In this DTO the code is a
                                    // string.
                                    facturaIceRequestDto.factura.cabecera.codigoExcepcion = _TipoEmision != 1 ?  1.ToString():(_CodigoExcepcion.ToString());
                                    
                                    // The card number is built only for the newer API on offline
                                    // emissions, as first digits + eight zeros + last digits. For
                                    // example, "4555" and "1234" give 4555000000001234, and two
                                    // blank fields give 0. All other cases send null.
                                    if(Principal.WL_WEBAPI_NEW && _TipoEmision == 2)
                                        facturaIceRequestDto.factura.cabecera.numeroTarjeta = Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" + txtNroTarjetaFinal.Text.Trim()) ;
                                    else
                                        facturaIceRequestDto.factura.cabecera.numeroTarjeta = null;
                                    var xmlRequest = new GeneraXMLIceRequestDto();
                                    xmlRequest = new GeneraXMLIceRequestDto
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
                                        fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                        tipoFacturaDocumento = 1,
                                        tipoFactura = (Principal.WN_CODMODALIDAD == 1) ? 6 : 3,
                                        inicioTarjeta = txtNroTarjetaInicial.Text,
                                        finTarjeta = txtNroTarjetaFinal.Text,
                                        codigoControl = Principal.CufdActivoDto.CodigoControl,
                                        empresa = Principal.WN_EMPRESASIN,
                                        factura = facturaConIceDto
                                    };
                                    // With the newer API no XML is generated here, so resXML stays
                                    // empty for this branch. The older API generates it, and an
                                    // empty result aborts through the general catch.
                                    if (Principal.WL_WEBAPI_NEW)
                                    {
                                        resXML = "";
                                    }
                                    else
                                    {
                                        var xmlResponseDto = _FacturacionServices.GeneraXMLElectronicaIce<GeneraXMLIceRequestDto, GeneraXMLResponseDto>(xmlRequest);
                                        resXML = xmlResponseDto.xml;
                                        if (string.IsNullOrEmpty(resXML))
                                            throw new Exception("No se genero el codigo XML correctamente, Registre nuevamente el pedido");
                                    }
                                }
                                else
                                {
                                    // Standard purchase-sale branch. Gift cards are sent as
                                    // document sector 1, and every other sale keeps
                                    // WN_TIPDOCSECTOR.
                                    var generaCufResponseDto = "";
                                    var generaCufRequestDto = new GeneraCufRequestDto();
                                    generaCufRequestDto = new GeneraCufRequestDto
                                    {
                                        nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                        fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                        codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                        tipoFactura = 1,
                                        numeroFactura = Convert.ToInt32(codEvento),
                                        codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                        codigoModalidad = Principal.WN_CODMODALIDAD,
                                        codigoEmision = _TipoEmision,
                                        codigoDocumentoSector = _Giftcard ? 1 : Principal.WN_TIPDOCSECTOR,
                                        codigoControl = Principal.CufdActivoDto.CodigoControl
                                    };
                                    // The newer API is checked first, so it serves gift cards too.
                                    // Only without it do gift cards use the voucher CUF service,
                                    // and other sales use the computerized service.
                                    if (Principal.WL_WEBAPI_NEW)
                                    {
                                        var responseCuf = _FacturacionServices.GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(generaCufRequestDto);
                                        generaCufResponseDto = responseCuf.codigoCuf;
                                    }
                                    else if (_Giftcard)
                                    {
                                        var responseCuf = _FacturacionServices.GeneraCufNewComputarizadaVale<GeneraCufRequestDto, GeneraCufNewResponseDto>(generaCufRequestDto);
                                        generaCufResponseDto = responseCuf.codigoCuf;
                                    }
                                    else
                                        generaCufResponseDto = _FacturacionServices.GeneraCufComputarizada<GeneraCufRequestDto, string>(generaCufRequestDto);
                                    if (string.IsNullOrEmpty(generaCufResponseDto))
                                        throw new Exception("No se genero el codigo CUF correctamente, Registre nuevamente el pedido");

                                    _Sfe_FacturaIceCabeceraDto.cuf = generaCufResponseDto;

                                    // The ICE header is copied into the purchase-sale shape, with
                                    // codes converted to int and the NIT to long. A null
                                    // complemento becomes an empty string, and the emission date
                                    // becomes text in the millisecond pattern.
                                    var facturaCompraVentaCabeceraDto = new FacturaCompraVentaCabeceraDto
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
                                        complemento = string.IsNullOrEmpty(_Sfe_FacturaIceCabeceraDto.complemento) ? "" :_Sfe_FacturaIceCabeceraDto.complemento,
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
                                    var facturaCompraVentaDetalleDtos = new List<FacturaCompraVentaDetalleDto>();
                                    // Detail lines are copied one for one, with IMEI and serial
                                    // number set to null and the product SIN code and unit
                                    // converted to int.
                                    foreach (var detalle in _Sfe_FacturaIceDetalleDtos)
                                    {
                                        var detalleNew = new FacturaCompraVentaDetalleDto
                                        {
                                            actividadEconomica = detalle.actividadEconomica,
                                            cantidad = detalle.cantidad,
                                            codigoProducto = detalle.codigoProducto,
                                            codigoProductoSin = Convert.ToInt32(detalle.codigoProductoSin),
                                            descripcion = detalle.descripcion,
                                            montoDescuento = detalle.montoDescuento,
                                            numeroImei = null,
                                            numeroSerie = null,
                                            precioUnitario = detalle.precioUnitario,
                                            subTotal = detalle.subTotal,
                                            unidadMedida = Convert.ToInt32(detalle.unidadMedida)
                                        };
                                        facturaCompraVentaDetalleDtos.Add(detalleNew);
                                    }
                                    var facturaDto = new FacturaDto
                                    {
                                        cabecera = facturaCompraVentaCabeceraDto,
                                        detalle = facturaCompraVentaDetalleDtos
                                    };
                                    // Unlike the ICE branch, this request takes its NIT from
                                    // codigoEmpresa, that is, the row NIT for third-party billing
                                    // or _NitEmpresa otherwise.
                                    facturaStandardRequestDto = new FacturaStandardRequestDto
                                    {
                                        codigoAmbiente = Principal.WN_CODAMBIENTE,
                                        codigoDocumentoSector = _Giftcard ? 1 : Principal.WN_TIPDOCSECTOR,
                                        codigoEmision = _TipoEmision,
                                        codigoModalidad = Principal.WN_CODMODALIDAD,
                                        codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                        codigoSistema = Principal.SistemasImpuestosInternosDto.CodigoSistema,
                                        codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                        cufd = Principal.CufdActivoDto.CodigoCufd,
                                        cuis = Principal.CuisDto.CodigoCuis,
                                        nit = Convert.ToInt64(codigoEmpresa),
                                        tipoFacturaDocumento = 1,
                                        fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                        tipoFactura = Principal.WN_TIPOFACTURA,
                                        inicioTarjeta = txtNroTarjetaInicial.Text,
                                        finTarjeta = txtNroTarjetaFinal.Text,
                                        codigoControl = Principal.CufdActivoDto.CodigoControl,
                                        empresa = Principal.WN_EMPRESASIN,
                                        factura = facturaDto,
                                        codigoPuntoVentaSpecified = true,
                                        archivo = null,
                                        hashArchivo = null,
                                        cuf = generaCufResponseDto
                                    };
                                    // As in the ICE branch, the send date, emission date, number
                                    // and exception code are restated just before sending. Here
                                    // the exception code is an int, 1 for offline.
                                    facturaStandardRequestDto.fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                                    facturaStandardRequestDto.factura.cabecera.fechaEmision = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                                    facturaStandardRequestDto.factura.cabecera.numeroFactura = Convert.ToInt32(codEvento);
                                    facturaStandardRequestDto.factura.cabecera.codigoExcepcion = _TipoEmision != 1 ? 1 : (_CodigoExcepcion);
                                    // This branch adds the card number only with the newer API and
                                    // a card amount above zero for this company, whatever the
                                    // emission type. Otherwise the value copied from the header is
                                    // kept.
                                    if (Principal.WL_WEBAPI_NEW && _TarjetaEmpresa > 0.0)
                                        facturaStandardRequestDto.factura.cabecera.numeroTarjeta = Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" + txtNroTarjetaFinal.Text.Trim());

                                    var xmlRequestDto = new GeneraXMLRequestDto();
                                    xmlRequestDto = new GeneraXMLRequestDto
                                    {
                                        codigoEmision = _TipoEmision,
                                        codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                        codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                        cufd = Principal.CufdActivoDto.CodigoCufd,
                                        cuis = Principal.CuisDto.CodigoCuis,
                                        fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                        codigoControl = Principal.CufdActivoDto.CodigoControl,
                                        factura = facturaDto
                                    };
                                    // The newer API and gift card sales generate XML through their
                                    // own services, and an empty result aborts. All other sales
                                    // leave resXML empty.
                                    if (Principal.WL_WEBAPI_NEW)
                                    {
                                        var xmlResponseDto = _FacturacionServices.GeneraXMLComputarizada<GeneraXMLRequestDto, GeneraXMLResponseDto>(xmlRequestDto);
                                        resXML = xmlResponseDto.xml;
                                        if (string.IsNullOrEmpty(resXML))
                                            throw new Exception("No se genero el codigo XML correctamente, Registre nuevamente el pedido");

                                    }
                                    else if (_Giftcard)
                                    {
                                        var xmlResponseDto = _FacturacionServices.GeneraXMLComputarizadaVale<GeneraXMLRequestDto, GeneraXMLResponseDto>(xmlRequestDto);
                                        resXML = xmlResponseDto.xml;
                                        if (string.IsNullOrEmpty(resXML))
                                            throw new Exception("No se genero el codigo XML correctamente, Registre nuevamente el pedido");
                                    }
                                    else
                                        resXML = "";
                                }

                                // Storing stage. Any exception inside it is logged as process 2
                                // and rethrown, and the general catch then logs it again as
                                // process 8.
                                try
                                {
                                    EstadisticaPresasSfe(_DgwDatos);

                                    // The first emission record has no header id and no reception
                                    // code. Its TipoEmision byte follows enviadoSin: 1 when sent,
                                    // 2 when offline.
                                    _FacturaEmitidaDto = new FacturaEmitidaDto
                                    {
                                        FacturaCabeceraId = 0,
                                        Cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                        xml = resXML,
                                        CodigoRecepcion = "",
                                        TipoEmision = enviadoSin ? (byte)1 : (byte)2,
                                        EnviadoSin = enviadoSin,
                                        CodigoExcepcion = _TipoEmision != 1? 1: _CodigoExcepcion
                                    };

                                    // Bundles every invoice table kept on the form with the SFE
                                    // header, detail, emission record and CUF request for a single
                                    // InsertIce call. The pack list is sent only when WL_PROD_PACK
                                    // is enabled, and null otherwise.
                                    facturacionIceDto = new FacturacionIceDto
                                    {
                                        CodEmpleadoInstitucional = "",
                                        VentaPagoQR = _VentaPagoQR,
                                        VentaPagoDelivery=_VentaPagoDelivery,
                                        EstadisticaPresasSaboresDtos = _EstadisticaPresasSaboresDtos,
                                        FacturDetalleComboEspecialDtos = _FacturDetalleComboEspecialDtos,
                                        FacturDetalleDtos = _FacturDetalleDtos,
                                        FacturDetallePrecioDetalleDtos = _FacturDetallePrecioDetalleDtos,
                                        FacturDetallePrecioPackDtos = (Principal.WL_PROD_PACK) ? _FacturDetalleProdPackDtos : null,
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
                                    // An InsertIce exception is logged as process 1 and then
                                    // rethrown. The catch of the storing stage logs it as process
                                    // 2, and the general catch as process 8, so one failure leaves
                                    // three log entries.
                                    try
                                    {
                                        resultadoDto = _GestorFacturas.InsertIce(facturacionIceDto);
                                    }
                                    catch (Exception ex)
                                    {
                                        grabaFac = false;
                                        var mensaje = new FacturaResponseDto();
                                        mensaje.correcto = false;
                                        mensaje.notificacion = "ERROR  No se registro la venta- P1: insertIce catch";
                                        string error = ex.Message;
                                        // Keeps the log field short. A message of 92 characters or
                                        // more is cut to its first 90, while one of 91 or fewer is
                                        // kept whole. The truncated text is stored in the Cuf
                                        // field of the log record.
                                        error = error.Length > 91 ? error.Substring(0, 90) : error;

                                        var facSeguimientoLogDto = new FacSeguimientoLogDto
                                        {
                                            SucursalId = Convert.ToInt32(_CodSuc),
                                            NumeroFactura = Convert.ToInt32(codEvento),
                                            Proceso = 1,
                                            Cuf = error,
                                            mensaje = mensaje
                                        };
                                        var resultadoDto1 = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto);
                                        throw new Exception("No se registro la factura, por favor revise. Registre nuevamente ");
                                    }

                                    if (resultadoDto != null)
                                    {
                                        // Success 0 means stored. The first GrabacionFacturaDto of
                                        // the returned JSON list supplies the header id, number,
                                        // comanda and dates used from here on. An offline emission
                                        // is stored too, but the cashier is warned.
                                        if (resultadoDto.Success == 0)
                                        {
                                            grabacionFacturaDto = CommonClass.Json.SerializarJson.DesSerializar<List<GrabacionFacturaDto>>(resultadoDto.Data).FirstOrDefault();
                                            grabaFac = true;
                                            if (!enviadoSin)
                                            {
                                                MessageBox.Show("Se registro la factura como tipo de emision OFFLINE, por favor revise.",
                                                   "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                        }
                                        else
                                        {
                                            // A non-zero Success or a null result clears grabaFac,
                                            // so the send and print stages below are skipped for
                                            // this company.
                                            grabaFac = false;
                                            MessageBox.Show("No se registro la factura, por favor revise.",
                                                   "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    }
                                    else
                                    {
                                        grabaFac = false;
                                        MessageBox.Show("No se registro la factura, por favor revise.",
                                                   "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    grabaFac = false;
                                    var mensaje = new FacturaResponseDto();
                                    mensaje.correcto = false;
                                    mensaje.notificacion = "ERROR  No se registro la venta- P2: catch";
                                    string error = ex.Message;
                                    error = error.Length > 91 ? error.Substring(0, 90) : error;
                                    var facSeguimientoLogDto = new FacSeguimientoLogDto
                                    {
                                        SucursalId = Convert.ToInt32(_CodSuc),
                                        NumeroFactura = Convert.ToInt32(codEvento),
                                        Proceso = 2,
                                        Cuf = error,
                                        mensaje = mensaje
                                    };
                                    var resultadoDto1 = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto);
                                    throw new Exception("No se registro la factura, por favor revise. Registre nuevamente ");
                                }

                                // grabaFac is tested first, so a null or failed resultadoDto is
                                // never dereferenced. On the SFE path dtFecha is the empty table
                                // created above, so only Success decides.
                                if (grabaFac == true && (dtFecha.Rows.Count > 0 || resultadoDto.Success == 0))
                                {
                                    // Shows the send window for up to WN_TIMEOUTHILO seconds. res
                                    // is read as soon as it closes.
                                    using (var form = new WaitWindow(EnviaFacSIAT))
                                    {
                                        form.MaxSegundos = Principal.WN_TIMEOUTHILO;
                                        form.tituloWaitWindows = "Enviando Factura a SIAT";
                                        form.ShowDialog(this);
                                        // If res is still null on an online emission, a successful
                                        // reply with codigoResultado 908 is built and
                                        // SinRespuestaSIAT is set. This lets the sale finish
                                        // locally without blocking the cashier on a missing SIAT
                                        // answer. An offline emission with no reply is kept as an
                                        // offline invoice, with no additional data.
                                        if (res == null && _TipoEmision == 1)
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
                                            res = new FacturaResponseDto
                                            {
                                                correcto = true
                                            };
                                        }
                                    }

                                    // A correct reply, including the 908 and offline replies built
                                    // above, updates the stored emission record. Any other reply
                                    // annuls the invoice in the else branch.
                                    if (res.correcto == true)
                                    {
                                        if (resultadoDto != null)
                                        {
                                            // A reply without additional data records the local
                                            // XML with EnviadoSin false. A reply with data records
                                            // SIAT's XML, its reception code (empty when none) and
                                            // the local enviadoSin flag.
                                            if (res.datoAdicional == null)
                                            {
                                                _FacturaEmitidaDto = new FacturaEmitidaDto
                                                {
                                                    FacturaCabeceraId = grabacionFacturaDto.FacturaCabeceraId,
                                                    CodigoRecepcion = "",
                                                    xml = resXML,
                                                    SucursalId = grabacionFacturaDto.SucursalId,
                                                    EnviadoSin = false
                                                };
                                            }
                                            else
                                            {
                                                string envioSiat = res.datoAdicional.ToString();
                                                var datoAdicionalrespuestaCorrecta = CommonClass.Json.SerializarJson.DesSerializar<DatoAdicionalCorrectoDto>(envioSiat);
                                                // The XML SIAT returned is also the one mailed below.
                                                resXML = datoAdicionalrespuestaCorrecta.xml;

                                                _FacturaEmitidaDto = new FacturaEmitidaDto
                                                {
                                                    FacturaCabeceraId = grabacionFacturaDto.FacturaCabeceraId,
                                                    xml = datoAdicionalrespuestaCorrecta.xml,
                                                    CodigoRecepcion = string.IsNullOrEmpty(datoAdicionalrespuestaCorrecta.codigoRecepcion) ? "" : datoAdicionalrespuestaCorrecta.codigoRecepcion,
                                                    SucursalId = grabacionFacturaDto.SucursalId,
                                                    EnviadoSin = enviadoSin
                                                };
                                            }
                                        }
                                        // Writes back the emission record that was chosen.
                                        // resultadoDto now holds this update's result, and the
                                        // later printing checks read that result.
                                        resultadoDto = _GestorFacturas.UpdateFacEmitida(_FacturaEmitidaDto);
                                        // For institutional sales with the web API, deducts the
                                        // sale from the employee's balance. It passes the empty
                                        // employee code set above, the sale's user code and the
                                        // collected total, with mode 1. A failure only shows a
                                        // warning.
                                        if (EsVentaInstitucional && Principal.WL_EMPINSWEBAPI)
                                        {
                                            var codEmpleado = facturacionIceDto.CodEmpleadoInstitucional;
                                            var codClienteVenta = facturacionIceDto.FacturDto.CodUsuarioVenta;
                                            var totalVenta = facturacionIceDto.FacturDto.Cobrado;

                                            var empInvActUpdate = new EmpInstitucionalSaldoRequestDto
                                            {
                                                CodCliente = codClienteVenta,
                                                CodEmpInstitucional = codEmpleado,
                                                TotalVenta = totalVenta
                                            };
                                            var respActualizaSalInst = _GestorFacturas.ActualizaSaldoEmpInstitucionaltUpdate(empInvActUpdate, 1);
                                            if (respActualizaSalInst.Success != 0)
                                            {
                                                MessageBox.Show("Error de Actualizacion de saldo Empleado Institucional \n" +
                                            respActualizaSalInst.MensajeError,
                                                   "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                        }

                                        // Each voucher row in GridFValeVigente is marked as
                                        // redeemed through the web API, with the invoice number,
                                        // date, CUF and branch. Every row uses the QR code from
                                        // row 0 of GridFValeVigenteCodQR. A failed row shows a
                                        // warning, and the loop moves on.
                                        if (_Giftcard)
                                        {
                                            for (int i = 0; i < GridFValeVigente.Rows.Count; i++)
                                            {
                                                var valesLiberados = new ValesLiberadosDto
                                                {
                                                    CodReferencia = GridFValeVigente.Rows[i]["COD_REFERENCIA"].ToString(),
                                                    CodVale = Convert.ToInt32(GridFValeVigente.Rows[i]["COD_VALE"]),
                                                    CodTipoVale = GridFValeVigente.Rows[i]["COD_TIPO_VALE"].ToString(),
                                                    CodCliente = GridFValeVigente.Rows[i]["COD_CLIENTE"].ToString(),
                                                    NumLiberado = Convert.ToInt32(GridFValeVigente.Rows[i]["NUM_LIBERADO"]),
                                                    Valor = Convert.ToDouble(GridFValeVigente.Rows[i]["VALOR"]),
                                                    Autorizado = Convert.ToBoolean(GridFValeVigente.Rows[i]["AUTORIZADO"]),
                                                    Anulado = Convert.ToBoolean(GridFValeVigente.Rows[i]["ANULADO"]),
                                                    Sucursales = Convert.ToBoolean(GridFValeVigente.Rows[i]["SUCURSALES"]),
                                                    Descuento = Convert.ToInt32(GridFValeVigente.Rows[i]["DESCUENTO"]),
                                                    Canjeado = true,
                                                    NumCanje = 0,
                                                    CodUsuario = Principal.idUsuarioPrincipal,
                                                    FacturaRespaldo = Convert.ToInt32(facturacionIceDto.Sfe_FacturaIceCabeceraDto.numeroFactura),
                                                    FechaFactura = facturacionIceDto.Sfe_FacturaIceCabeceraDto.fechaEmision,
                                                    CodSucursalCanjeado = facturacionIceDto.FacturDto.CodSucursal,
                                                    NumAutorizFactEmitida = facturacionIceDto.Sfe_FacturaIceCabeceraDto.cuf,
                                                    Observacion = GridFValeVigente.Rows[i]["OBSERVACION"].ToString(),
                                                    CodValeQr = GridFValeVigenteCodQR.Rows[0]["COD_VALE_QR"].ToString()
                                                };
                                                var respuestaValeQr = _GestorValesWebApi.UpdateValeCanjeadoQR(valesLiberados);

                                                if (respuestaValeQr.Success != 0)
                                                {
                                                    MessageBox.Show("Error de Actualizacion de vale Canjeado \n" +
                                                respuestaValeQr.MensajeError,
                                                       "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                }
                                            }
                                        }

                                        // The local voucher rows still at FACTURA_RESPALDO = 0
                                        // receive the number and CUF from
                                        // facturaStandardRequestDto. Gift card sales take the
                                        // standard branch, so that request was built in this pass.
                                        if (_Giftcard)
                                        {
                                            DataRow[] foundRows = GridFValeVigente.Select("FACTURA_RESPALDO =" + 0);
                                            if (foundRows.Length != 0)
                                            {
                                                foreach (var row in foundRows)
                                                {
                                                    row["FACTURA_RESPALDO"] = facturaStandardRequestDto.factura.cabecera.numeroFactura;
                                                    row["NUM_AUTORIZ_FACT_EMITIDA"] = facturaStandardRequestDto.factura.cabecera.cuf;
                                                    row["COD_SUCURSAL_CANJEADO"] = Principal.WC_SUC;
                                                    row["NUM_CANJE"] = 1;
                                                    row["COD_USUARIO"] = Principal.idUsuarioPrincipal;
                                                    // AcceptChanges first makes the row Unchanged,
                                                    // because DataRow.SetModified is allowed only on
                                                    // unchanged rows. SetModified then flags it for
                                                    // ModificaValesConFacturaSucursal as an update.
                                                    row.AcceptChanges();
                                                    row.SetModified();
                                                }
                                            }
                                            var dt23 = _FacturarControlador.ModificaValesConFacturaSucursal(GridFValeVigente, GridFValeVigenteCodQR);
                                        }
                                        // Branch data comes from the principal-company lookup when
                                        // the company name matches, and from the per-NIT lookup
                                        // otherwise.
                                        if (Principal.ActivaSFE)
                                        {
                                            DataTable dt10 = null;
                                            if (text2 == _NombreEmpresaPrincipal)
                                                dt10 = _FacturarControlador.ObtieneSucII(_CodSuc);
                                            else
                                                dt10 = _FacturarControlador.ObtieneSucII(_CodSuc, codigoEmpresa);

                                            var imp = new FacturaImpresionDto();
                                            var datosComplementoImpresionDto = new DatosComplementoImpresionDto
                                            {
                                                Anulado = false,
                                                Comanda = grabacionFacturaDto.Comanda,
                                                Copia = false,
                                                Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                ImprimeHora = true,
                                                NombreEmpresa = text2,
                                                PuntoVenta = _PuntoV,
                                                ReimprimirFactura = false,
                                                UrlParaQr = (Principal.WN_CODAMBIENTE == 1) ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                DescuentoAdicional = _DescuentoAdicional,
                                                ComplementoCI = txtComplementoCi.Text.Trim(),
                                                Gifcard = _Giftcard,
                                                MontoGifcard = (decimal)_ValesEmpresas
                                            };
                                            // A thermal printer gets the full SFE layout and other
                                            // printers the 36-column layout. Both are called with
                                            // a final true argument, and the result feeds the
                                            // digital copy below.
                                            if (_ImpTermica)
                                            {
                                                imp = CommonClass.Funciones.ImpresionFacturaSfe(facturaConIceDto, Principal.DatosEmpresaDto, Principal.DatosSucursalDto, datosComplementoImpresionDto, Principal.HomologacionUnidadDescripcionDtos, Principal._ObtenerUnidadesConProductoDtos, _FuenteFactura, _TipoEmision, true);
                                            }
                                            else
                                            {
                                                imp = CommonClass.Funciones.ImpresionFactura36_sfe(facturaConIceDto, Principal.DatosEmpresaDto, Principal.DatosSucursalDto, datosComplementoImpresionDto, Principal.HomologacionUnidadDescripcionDtos, Principal._ObtenerUnidadesConProductoDtos, _FuenteFactura, _TipoEmision, true);
                                            }

                                            // Loads the Lucida Console face from the embedded
                                            // RecursoNew.lucon bytes with Cp1252 encoding, so the
                                            // font file does not have to be installed. The font is
                                            // embedded in the output and cached.
                                            var tmpBase = BaseFont.CreateFont("lucon.ttf", "Cp1252", BaseFont.EMBEDDED, BaseFont.CACHED, RecursoNew.lucon, null);

                                            // Writes the digital copy under WC_DIR_COPIA, keyed by
                                            // the stored date and number, the CUF and the
                                            // authorization number. The email step below points at
                                            // a .pdf under the same folder.
                                            CommonClass.Funciones.generaCopiaDigitalSfe(grabacionFacturaDto.Fecha, grabacionFacturaDto.NumeroFactura, _Sfe_FacturaIceCabeceraDto.cuf, imp, Principal.WC_DIR_COPIA,text,tmpBase);
                                        }

                                        int numCanje = 0;
                                        // Repeats the storing test, so the printing stage below is
                                        // reached only when this invoice was stored.
                                        if (grabaFac == true && (dtFecha.Rows.Count > 0 || resultadoDto.Success == 0))
                                        {
                                            DataTable dt10 = null;
                                            DataTable dt11 = null;
                                            if (Principal.ActivaSFE)
                                            {
                                                if (!Principal.WL_FACTERCERSFE && Principal.WL_FACT_TERCERO && codigoEmpresa != _NitEmpresa)
                                                {
                                                    _FacturaPantalla = int.Parse(dtFecha.Rows[0][2].ToString());
                                                    NumComanda = int.Parse(dtFecha.Rows[0][1].ToString());
                                                    _HoraFactura = Convert.ToDateTime(dtFecha.Rows[0][8].ToString());
                                                    ImprimeMensajePromo = Convert.ToBoolean(dtFecha.Rows[0][9].ToString());
                                                    numCanje = Convert.ToInt32(dtFecha.Rows[0]["NUMCANJE"].ToString());
                                                }
                                                else
                                                {
                                                    // On the SFE path the on-screen number, comanda and
                                                    // time come from the stored invoice. The promo
                                                    // message is off, and the redemption count is 0.
                                                    _FacturaPantalla = grabacionFacturaDto.NumeroFactura;
                                                    NumComanda = grabacionFacturaDto.Comanda;
                                                    _HoraFactura = grabacionFacturaDto.FechaEmision;
                                                    ImprimeMensajePromo = false;
                                                    numCanje = 0;
                                                }
                                            }

                                            if (text2 == _NombreEmpresaPrincipal)
                                                dt10 = _FacturarControlador.ObtieneSucII(_CodSuc);
                                            else
                                                dt10 = _FacturarControlador.ObtieneSucII(_CodSuc, codigoEmpresa);
                                            // Authorization and user-name lookups are made here
                                            // even though the SFE printouts below take their data
                                            // from the DTOs.
                                            dt11 = _FacturarControlador.ObtieneDosificacion(_CodSuc, text);
                                            var dataTable11 = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                                            DataTable dataTable12;
                                            // These _WSoltenix codes print detail lines with units
                                            // (CrearDetalleUnidad); every other code uses
                                            // CrearDetalle.
                                            if (_WSoltenix == "221" ||
                                                _WSoltenix == "232" ||
                                                _WSoltenix == "249" |
                                                _WSoltenix == "250" |
                                                _WSoltenix == "251" |
                                                _WSoltenix == "252" |
                                                _WSoltenix == "253" |
                                                _WSoltenix == "254" |
                                                _WSoltenix == "255" |
                                                _WSoltenix == "256")
                                            {
                                                // Item lines are built in the newer format (true
                                                // argument) once the server date has reached
                                                // _FechaImplementacionSFV, and in the older format
                                                // before it.
                                                if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                                    dataTable12 = CrearDetalleUnidad(_DgwDatos, true);
                                                else
                                                    dataTable12 = CrearDetalleUnidad(_DgwDatos);
                                            }
                                            else
                                            {
                                                if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                                    dataTable12 = CrearDetalle(_DgwDatos, true);
                                                else
                                                    dataTable12 = CrearDetalle(_DgwDatos);
                                            }

                                            DataTable GenerarQR = new DataTable();
                                            FacturaImpresionDto imp = new FacturaImpresionDto();

                                            // One-company figures. With _ImprimirBoucherParaVale,
                                            // the voucher sum moves into the discount figure. For
                                            // example, vouchers 20 with total 110 and net 100 give
                                            // 30 and 0, and without the flag 10 and 20. Change is
                                            // taken only when cash or card is above zero.
                                            if (contadorEmpresas == 1)
                                            {
                                                double num25 = _ImprimirBoucherParaVale ? num19 + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text)) : (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text));
                                                double num26 = _ImprimirBoucherParaVale ? 0.0 : num19;
                                                double num27 = (num21 > 0.0 || num20 > 0.0) ? TipoDouble(Cambio_Descuento.Text) : 0.0;

                                                if (Principal.ActivaSFE)
                                                {
                                                    var datosComplementoImpresionDto = new DatosComplementoImpresionDto
                                                    {
                                                        Anulado = false,
                                                        Comanda = grabacionFacturaDto.Comanda,
                                                        Copia = false, Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                        ImprimeHora = true,
                                                        NombreEmpresa = text2,
                                                        PuntoVenta = _PuntoV,
                                                        ReimprimirFactura = false,
                                                        UrlParaQr = (Principal.WN_CODAMBIENTE == 1) ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                        DescuentoAdicional = _DescuentoAdicional,
                                                        ComplementoCI = txtComplementoCi.Text.Trim(),
                                                        Gifcard = _Giftcard,
                                                        MontoGifcard = (decimal)_ValesEmpresas
                                                    };
                                                    // Thermal printers print the short layout when the
                                                    // short-invoice box is ticked, and the full SFE
                                                    // layout otherwise. Other printers use the 36-column
                                                    // layout. The print is then flagged as done on the
                                                    // emission record.
                                                    if (_ImpTermica)
                                                    {
                                                        if (chkFacturaCorta.Checked)
                                                        {
                                                            imp = CommonClass.Funciones.ImpresionSfeSimple(facturaConIceDto, Principal.DatosEmpresaDto, Principal.DatosSucursalDto, datosComplementoImpresionDto, Principal.HomologacionUnidadDescripcionDtos, Principal._ObtenerUnidadesConProductoDtos, _FuenteFactura, _TipoEmision, false);
                                                        }
                                                        else
                                                        {
                                                            imp = CommonClass.Funciones.ImpresionFacturaSfe(facturaConIceDto, Principal.DatosEmpresaDto, Principal.DatosSucursalDto, datosComplementoImpresionDto, Principal.HomologacionUnidadDescripcionDtos, Principal._ObtenerUnidadesConProductoDtos, _FuenteFactura, _TipoEmision);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        imp = CommonClass.Funciones.ImpresionFactura36_sfe(facturaConIceDto, Principal.DatosEmpresaDto, Principal.DatosSucursalDto, datosComplementoImpresionDto, Principal.HomologacionUnidadDescripcionDtos, Principal._ObtenerUnidadesConProductoDtos, _FuenteFactura, _TipoEmision);
                                                    }
                                                    _FacturaEmitidaDto = new FacturaEmitidaDto
                                                    {
                                                        FacturaCabeceraId = grabacionFacturaDto.FacturaCabeceraId,
                                                        SucursalId = grabacionFacturaDto.SucursalId,
                                                        Impresion = true
                                                    };
                                                    resultadoDto = _GestorFacturas.UpdateFacEmitidaImpresion(_FacturaEmitidaDto);

                                                    // Only an entered email address triggers the mail.
                                                    // The XML (resXML, possibly empty or replaced by
                                                    // SIAT's copy) is written as
                                                    // NroAutorizacion_Numero.xml inside a folder named
                                                    // by the invoice date as yyyyMMdd, for example
                                                    // ABC_15.xml for authorization ABC and number 15.
                                                    if (!string.IsNullOrEmpty(txtEmail.Text))
                                                    {
                                                        string path = Principal.WC_DIR_COPIA + @"\" + grabacionFacturaDto.Fecha.ToString("yyyyMMdd") + @"\" + grabacionFacturaDto.NroAutorizacion + "_" + grabacionFacturaDto.NumeroFactura.ToString() + ".xml";
                                                        // File.CreateText overwrites an existing file of the
                                                        // same name and throws when the date folder does not
                                                        // exist. Such a failure reaches the general catch
                                                        // after the invoice has already been stored.
                                                        StreamWriter report = System.IO.File.CreateText(path);
                                                        report.Write(resXML);
                                                        report.Close();

                                                        var direccion = Principal.WC_DIR_COPIA + @"\" + grabacionFacturaDto.Fecha.ToString("yyyyMMdd") + @"\" + grabacionFacturaDto.NroAutorizacion + "_" + grabacionFacturaDto.NumeroFactura.ToString() + ".pdf";
                                                        // Sends the message with the XML and the PDF path
                                                        // attached, using the sender, password, host and
                                                        // port from Principal. The body names the customer,
                                                        // the company, the number and the date, and adds the
                                                        // second column of the first branch row.
                                                        CommonClass.Funciones.EnviaMailSfe("\n          " + grabacionFacturaDto.NombreRazonSocial.ToString() + " \n\n" +
                                                           "La empresa " + text2 + " ha generado su factura. \n     Razón Social: " + grabacionFacturaDto.NombreRazonSocial.ToString() + "\n     Nro.: " +
                                                           grabacionFacturaDto.NumeroFactura.ToString() + " \n     Fecha Emisión:  " + grabacionFacturaDto.Fecha.ToString(), text2 + "\n" + dt10.Rows[0][1].ToString() + "\n\n", ConfigControlador.ObtieneFechaHoraServidor(),
                                                                Principal.WC_MAIL_DE, txtEmail.Text.Trim(), "Factura Electronica Emitida", Principal.WC_PASS_MAIL, Principal.WC_HOST_SMPT, Principal.WC_MAIL_PUERTO, direccion, path);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Per-company figures. With
                                                // _ImprimirBoucherParaVale, this company's vouchers
                                                // are added to its discount, and 0 is passed as
                                                // vouchers. The change is used only when the company
                                                // collected cash or card.
                                                double num29 = _ImprimirBoucherParaVale ? (_ValesEmpresas + _DescuentoEmpresa) : _DescuentoEmpresa;
                                                double num30 = _ImprimirBoucherParaVale ? 0.0 : _ValesEmpresas;
                                                double num31 = (_CobradoEmpresas > 0.0 || _TarjetaEmpresa > 0.0) ? CambioEmpresa : 0.0;

                                                if (Principal.ActivaSFE)
                                                {
                                                    // Unlike the single-company print, this complement
                                                    // omits the gift card fields, so multi-company
                                                    // printouts do not carry the gift card amount.
                                                    var datosComplementoImpresionDto = new DatosComplementoImpresionDto
                                                    {
                                                        Anulado = false,
                                                        Comanda = grabacionFacturaDto.Comanda,
                                                        Copia = false, Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                        ImprimeHora = true,
                                                        NombreEmpresa = text2,
                                                        PuntoVenta = _PuntoV,
                                                        ReimprimirFactura = false,
                                                        UrlParaQr = (Principal.WN_CODAMBIENTE == 1) ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                        DescuentoAdicional = _DescuentoAdicional,
                                                        ComplementoCI = txtComplementoCi.Text.Trim()
                                                    };
                                                    if (_ImpTermica)
                                                    {
                                                        imp = CommonClass.Funciones.ImpresionFacturaSfe(facturaConIceDto, Principal.DatosEmpresaDto, Principal.DatosSucursalDto, datosComplementoImpresionDto, Principal.HomologacionUnidadDescripcionDtos, Principal._ObtenerUnidadesConProductoDtos, _FuenteFactura, _TipoEmision);
                                                    }
                                                    else
                                                    {
                                                        imp = CommonClass.Funciones.ImpresionFactura36_sfe(facturaConIceDto, Principal.DatosEmpresaDto, Principal.DatosSucursalDto, datosComplementoImpresionDto, Principal.HomologacionUnidadDescripcionDtos, Principal._ObtenerUnidadesConProductoDtos, _FuenteFactura, _TipoEmision);
                                                    }
                                                
                                                    _FacturaEmitidaDto = new FacturaEmitidaDto
                                                    {
                                                        FacturaCabeceraId = grabacionFacturaDto.FacturaCabeceraId,
                                                        SucursalId = grabacionFacturaDto.SucursalId,
                                                        Impresion = true
                                                    };
                                                    resultadoDto = _GestorFacturas.UpdateFacEmitidaImpresion(_FacturaEmitidaDto);

                                                    if (!string.IsNullOrEmpty(txtEmail.Text))
                                                    {
                                                        string path = Principal.WC_DIR_COPIA + @"\" + grabacionFacturaDto.Fecha.ToString("yyyyMMdd") + @"\" + grabacionFacturaDto.NroAutorizacion + "_" + grabacionFacturaDto.NumeroFactura.ToString() + ".xml";
                                                        StreamWriter report = File.CreateText(path);
                                                        report.Write(resXML);
                                                        report.Close();

                                                        var direccion = Principal.WC_DIR_COPIA + @"\" + grabacionFacturaDto.Fecha.ToString("yyyyMMdd") + @"\" + grabacionFacturaDto.NroAutorizacion + "_" + grabacionFacturaDto.NumeroFactura.ToString() + ".pdf";
                                                        CommonClass.Funciones.EnviaMailSfe("\n          " + grabacionFacturaDto.NombreRazonSocial.ToString() + " \n\n" +
                                                            "La empresa " + text2 + " ha generado su factura. \n     Razón Social: " + grabacionFacturaDto.NombreRazonSocial.ToString() + "\n     Nro.: " +
                                                            grabacionFacturaDto.NumeroFactura.ToString() + " \n     Fecha Emisión:  " + grabacionFacturaDto.Fecha.ToString(), text2 + "\n" + dt10.Rows[0][1].ToString() + "\n\n", ConfigControlador.ObtieneFechaHoraServidor(),
                                                                Principal.WC_MAIL_DE, txtEmail.Text.Trim(), "Factura Electronica Emitida", Principal.WC_PASS_MAIL, Principal.WC_HOST_SMPT, Principal.WC_MAIL_PUERTO, direccion, path);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A reply that is not correct means SIAT refused the
                                        // invoice. The stored invoice is annulled with the server
                                        // time, its CUF and this reason, and grabaFac is cleared
                                        // so nothing is printed.
                                        grabaFac = false;
                                        var facturaAnulada = new AnulaFacturaDto
                                        {
                                            SucursalId = grabacionFacturaDto.SucursalId,
                                            FacturaCabeceraId = grabacionFacturaDto.FacturaCabeceraId,
                                            FechaAnulacion = ConfigControlador.ObtieneFechaHoraServidor(),
                                            cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                            Motivo = "SIAT no recepciono la factura",
                                            CodUsuario = Principal.idUsuarioPrincipal
                                        };
                                        resultadoDto = _GestorAnulaFactura.Insert(facturaAnulada);

                                        if (res.datoAdicional != null)
                                        {
                                            string envioSiat = res.datoAdicional.ToString();

                                            // The error list is parsed only when a "[" appears
                                            // after position 0. Text that starts with "[" or has
                                            // none falls to the generic message.
                                            int pos1 = envioSiat.IndexOf("[");

                                            if (pos1 > 0)
                                            {
                                                DatosAdicionalError2Dto obj1sr;
                                                obj1sr = CommonClass.Json.SerializarJson.DesSerializar<DatosAdicionalError2Dto>(envioSiat);
                                                string listaMensajes = "";
                                                // Each SIAT message is shown in its own dialog, with
                                                // the advice to deactivate the current CUFD and
                                                // request a new one.
                                                foreach (var lista in obj1sr.mensajesList)
                                                {
                                                    listaMensajes += lista.descripcion;
                                                    MessageBox.Show(lista.descripcion + ".\nLa factura no se imprimira porque no es valida\n\nDesactive el Actual CUFD y " +
                                                                    "\nSolicite un nuevo codigo CUFD", "mensaje al Usuario",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                }
                                            }
                                            else
                                            {
                                                MessageBox.Show("La factura no se imprimira porque no es valida", "mensaje al Usuario",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            // The full reply is logged as process 2 against this
                                            // branch and invoice number.
                                            var facSeguimientoLogDto = new FacSeguimientoLogDto
                                            {
                                                SucursalId = Convert.ToInt32(_CodSuc),
                                                NumeroFactura = Convert.ToInt32(codEvento),
                                                Proceso = 2,
                                                Cuf = "res: la factura no se imprimio  error:correcto false",
                                                mensaje = res
                                            };
                                            var resultadoDto1 = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto);
                                        }
                                        else
                                        {
                                            // Without additional data there is nothing to parse.
                                            // The log and the dialog report error code -1 instead.
                                            grabaFac = false;

                                            var facSeguimientoLogDto = new FacSeguimientoLogDto
                                            {
                                                SucursalId = Convert.ToInt32(_CodSuc),
                                                NumeroFactura = Convert.ToInt32(codEvento),
                                                Proceso = 2,
                                                Cuf = "res: SIAT no damensaje de error",
                                                mensaje = res
                                            };
                                            var resultadoDto1 = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto);
                                            MessageBox.Show("Impuestos Internos no proporciono datos sobre el error. Codigo de Error -1.\nLa factura no se imprimira porque no es valida", "mensaje al Usuario",
                                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    }
                                }
                            }
                        }

                        int numCanje1 = 0;
                        // This is the finishing stage for every route. SFE requires the last
                        // resultadoDto to be 0, and the other routes require a stored row in
                        // dtFecha. grabaFac goes first, so the result of the annulment insert
                        // never counts after a rejection.
                        if (grabaFac == true && (Principal.ActivaSFE ? resultadoDto.Success == 0 : dtFecha.Rows.Count > 0))
                        {
                            DataTable dt10 = null;
                            DataTable dt11 = null;
                            // Without SFE, the on-screen number, comanda, time, promo flag and
                            // redemption count come from columns 2, 1, 8 and 9 and NUMCANJE of the
                            // first stored row.
                            if (Principal.ActivaSFE == false)
                            {
                                _FacturaPantalla = int.Parse(dtFecha.Rows[0][2].ToString());
                                NumComanda = int.Parse(dtFecha.Rows[0][1].ToString());
                                _HoraFactura = Convert.ToDateTime(dtFecha.Rows[0][8].ToString());
                                ImprimeMensajePromo = Convert.ToBoolean(dtFecha.Rows[0][9].ToString());
                                numCanje1 = Convert.ToInt32(dtFecha.Rows[0]["NUMCANJE"].ToString());
                            }
                            if (text2 == _NombreEmpresaPrincipal)
                                dt10 = _FacturarControlador.ObtieneSucII(_CodSuc);
                            else
                                dt10 = _FacturarControlador.ObtieneSucII(_CodSuc, codigoEmpresa);
                            dt11 = _FacturarControlador.ObtieneDosificacion(_CodSuc, text);
                            var dataTable11 = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                            DataTable dataTable12;
                            // Same choice of item-line builder as in the SFE stage above, here for
                            // the printouts of this finishing stage.
                            if (_WSoltenix == "221" ||
                                            _WSoltenix == "232" ||
                                            _WSoltenix == "249" |
                                            _WSoltenix == "250" |
                                            _WSoltenix == "251" |
                                            _WSoltenix == "252" |
                                            _WSoltenix == "253" |
                                            _WSoltenix == "254" |
                                            _WSoltenix == "255" |
                                            _WSoltenix == "256")
                            {
                                if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                    dataTable12 = CrearDetalleUnidad(_DgwDatos, true);
                                else
                                    dataTable12 = CrearDetalleUnidad(_DgwDatos);
                            }
                            else
                            {
                                if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                    dataTable12 = CrearDetalle(_DgwDatos, true);
                                else
                                    dataTable12 = CrearDetalle(_DgwDatos);
                            }

                            DataTable GenerarQR = new DataTable();
                            // The exact string "True" marks a sales note and skips printing. Any
                            // other text, including "true", prints.
                            if (_Notaventa != "True")
                            {
                                FacturaImpresionDto imp = new FacturaImpresionDto();

                                if (_ImpTermica)
                                {
                                    // Single-company thermal print uses the sale-wide cash,
                                    // discount figure, card, change and receivables, plus the
                                    // per-company ICE amount. It runs only without SFE, since SFE
                                    // invoices were printed above.
                                    if (contadorEmpresas == 1)
                                    {
                                        double num25 = _ImprimirBoucherParaVale ? num19 + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text)) : (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text));
                                        double num26 = _ImprimirBoucherParaVale ? 0.0 : num19;
                                        double num27 = (num21 > 0.0 || num20 > 0.0) ? TipoDouble(Cambio_Descuento.Text) : 0.0;
                                        if (!Principal.ActivaSFE)
                                        {
                                            GenerarQR = CommonClass.Funciones.ImprimirFactura(dt10.Rows[0][0].ToString(), dt10.Rows[0][1].ToString(), dt10.Rows[0][2].ToString(), dt11.Rows[0][0].ToString(), codigoEmpresa,
                                        int.Parse(dtFecha.Rows[0][2].ToString()), text, System.DateTime.Parse(dtFecha.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor,
                                        dtFecha.Rows[0][0].ToString(), System.DateTime.Parse(dt11.Rows[0][1].ToString()), dataTable11.Rows[0][0].ToString(), int.Parse(dtFecha.Rows[0][1].ToString()),
                                        dataTable12, num21, num25, num20, num27, num22, _PuntoV, NombreDescuento, text2, _NombreEmpresaPrincipal, actividadEco, _DireccionCentral,
                                        _TelefonoCentral, dt11.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa,
                                        _HoraFactura, _ImprimeHoraFactura, num26);
                                        }
                                        if (!Principal.ActivaSFE)
                                        {
                                            // The digital copy keeps the stored row, the
                                            // authorization number and the QR table returned by
                                            // the print call.
                                            generaCopiaDigital(dtFecha, text, GenerarQR);
                                        }
                                    }
                                    else
                                    {
                                        double num25 = _ImprimirBoucherParaVale ? (_ValesEmpresas + _DescuentoEmpresa) : _DescuentoEmpresa;
                                        double num26 = _ImprimirBoucherParaVale ? 0.0 : _ValesEmpresas;
                                        double num27 = (_CobradoEmpresas > 0.0 || _TarjetaEmpresa > 0.0) ? CambioEmpresa : 0.0;
                                        if (!Principal.ActivaSFE)
                                        {
                                            // When this company has receivables or card, cash and
                                            // change are passed as 0. Otherwise its collected
                                            // amount and the change worked out above are passed.
                                            if (_CxCobrarEmpresa > 0.0 || _TarjetaEmpresa > 0.0)
                                                GenerarQR = CommonClass.Funciones.ImprimirFactura(dt10.Rows[0][0].ToString(), dt10.Rows[0][1].ToString(), dt10.Rows[0][2].ToString(), dt11.Rows[0][0].ToString(), codigoEmpresa,
                                                    int.Parse(dtFecha.Rows[0][2].ToString()), text, System.DateTime.Parse(dtFecha.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor,
                                                    dtFecha.Rows[0][0].ToString(), System.DateTime.Parse(dt11.Rows[0][1].ToString()), dataTable11.Rows[0][0].ToString(), int.Parse(dtFecha.Rows[0][1].ToString()),
                                                    dataTable12, 0.0, num25, _TarjetaEmpresa, 0.0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, text2, _NombreEmpresaPrincipal, actividadEco, _DireccionCentral,
                                                    _TelefonoCentral, dt11.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa,
                                                    _HoraFactura, _ImprimeHoraFactura, num26);
                                            else
                                                GenerarQR = CommonClass.Funciones.ImprimirFactura(dt10.Rows[0][0].ToString(), dt10.Rows[0][1].ToString(), dt10.Rows[0][2].ToString(), dt11.Rows[0][0].ToString(), codigoEmpresa,
                                                    int.Parse(dtFecha.Rows[0][2].ToString()), text, System.DateTime.Parse(dtFecha.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor,
                                                    dtFecha.Rows[0][0].ToString(), System.DateTime.Parse(dt11.Rows[0][1].ToString()), dataTable11.Rows[0][0].ToString(), int.Parse(dtFecha.Rows[0][1].ToString()),
                                                    dataTable12, _CobradoEmpresas, num25, _TarjetaEmpresa, num27, _CxCobrarEmpresa,
                                                    _PuntoV, NombreDescuento, text2, _NombreEmpresaPrincipal, actividadEco, _DireccionCentral,
                                                    _TelefonoCentral, dt11.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa,
                                                    _HoraFactura, _ImprimeHoraFactura, num26);
                                        }
                                        if (!Principal.ActivaSFE)
                                        {
                                            generaCopiaDigital(dtFecha, text, GenerarQR);
                                        }
                                    }
                                }
                                else
                                {
                                    // The 36-column path mirrors the thermal one. Here the digital
                                    // copy is made inside the same non-SFE check.
                                    if (contadorEmpresas == 1)
                                    {
                                        double num25 = _ImprimirBoucherParaVale ? num19 + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text)) : (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text));
                                        double num26 = _ImprimirBoucherParaVale ? 0.0 : num19;
                                        double num27 = (num21 > 0.0 || num20 > 0.0) ? TipoDouble(Cambio_Descuento.Text) : 0.0;
                                        if (!Principal.ActivaSFE)
                                        {
                                            GenerarQR = CommonClass.Funciones.ImprimirFactura36(dt10.Rows[0][0].ToString(), dt10.Rows[0][1].ToString(), dt10.Rows[0][2].ToString(), dt11.Rows[0][0].ToString(), codigoEmpresa,
                                            int.Parse(dtFecha.Rows[0][2].ToString()), text, System.DateTime.Parse(dtFecha.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor,
                                            dtFecha.Rows[0][0].ToString(), System.DateTime.Parse(dt11.Rows[0][1].ToString()), dataTable11.Rows[0][0].ToString(), int.Parse(dtFecha.Rows[0][1].ToString()),
                                            dataTable12, num21, num25, num20, num27, num22, _PuntoV, NombreDescuento, text2, _NombreEmpresaPrincipal, actividadEco, _DireccionCentral,
                                            _TelefonoCentral, dt11.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa,
                                            _HoraFactura, _ImprimeHoraFactura, num26);

                                            generaCopiaDigital(dtFecha, text, GenerarQR);
                                        }
                                    }
                                    else
                                    {
                                        double num25 = _ImprimirBoucherParaVale ? (_ValesEmpresas + _DescuentoEmpresa) : _DescuentoEmpresa;
                                        double num26 = _ImprimirBoucherParaVale ? 0.0 : _ValesEmpresas;
                                        if (!Principal.ActivaSFE)
                                        {
                                            // Same split as the thermal print, except that the
                                            // branch without card or receivables passes
                                            // _AnotadoEmpresa and zero change.
                                            if (_CxCobrarEmpresa > 0.0 || _TarjetaEmpresa > 0.0)
                                                GenerarQR = CommonClass.Funciones.ImprimirFactura36(dt10.Rows[0][0].ToString(), dt10.Rows[0][1].ToString(), dt10.Rows[0][2].ToString(), dt11.Rows[0][0].ToString(), codigoEmpresa,
                                                    int.Parse(dtFecha.Rows[0][2].ToString()), text, System.DateTime.Parse(dtFecha.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor,
                                                    dtFecha.Rows[0][0].ToString(), System.DateTime.Parse(dt11.Rows[0][1].ToString()), dataTable11.Rows[0][0].ToString(), int.Parse(dtFecha.Rows[0][1].ToString()),
                                                    dataTable12, 0.0, num25, _TarjetaEmpresa, 0.0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, text2, _NombreEmpresaPrincipal, actividadEco, _DireccionCentral,
                                                    _TelefonoCentral, dt11.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa,
                                                    _HoraFactura, _ImprimeHoraFactura, num26);
                                            else
                                                GenerarQR = CommonClass.Funciones.ImprimirFactura36(dt10.Rows[0][0].ToString(), dt10.Rows[0][1].ToString(), dt10.Rows[0][2].ToString(), dt11.Rows[0][0].ToString(), codigoEmpresa,
                                                    int.Parse(dtFecha.Rows[0][2].ToString()), text, System.DateTime.Parse(dtFecha.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor,
                                                    dtFecha.Rows[0][0].ToString(), System.DateTime.Parse(dt11.Rows[0][1].ToString()), dataTable11.Rows[0][0].ToString(), int.Parse(dtFecha.Rows[0][1].ToString()),
                                                    dataTable12, _AnotadoEmpresa, num25, _TarjetaEmpresa, 0.0, _CxCobrarEmpresa,
                                                    _PuntoV, NombreDescuento, text2, _NombreEmpresaPrincipal, actividadEco, _DireccionCentral,
                                                    _TelefonoCentral, dt11.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa,
                                                    _HoraFactura, _ImprimeHoraFactura, num26);

                                            generaCopiaDigital(dtFecha, text, GenerarQR);
                                        }
                                    }
                                }
                            }

                            // The sale counts as finished. The voucher tables are dropped from
                            // this form and from the source screen, so they are not applied to the
                            // next sale.
                            VentaConcluida = true;
                            frmFacturar.GridFValeVigente = null;
                            frmFacturar.GridFValeVigenteCodQR = null;
                            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                            {
                                FacturacionBarras.frmFacturacionBarras.GridValeVigente = null;
                                FacturacionBarras.frmFacturacionBarras.GridValeVigenteCodQR = null;
                            }
                            else
                            {
                                Facturacion.frmFacturacion.GridValeVigente = null;
                                Facturacion.frmFacturacion.GridValeVigenteCodQR = null;
                            }
                        }
                        else
                        {
                            // The control-code message is shown only without SFE. On SFE, the
                            // storing and sending steps have already warned the cashier.
                            if(!grabaFac && !Principal.ActivaSFE)
                                MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                            VentaConcluida = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Uses the same 90-character truncation as the storing catches. The number is
                    // logged from codEvento, which is still "0" when the failure came before
                    // numbering.
                    string error = ex.Message;
                    error = error.Length > 91 ? error.Substring(0, 90) : error;
                    var facSeguimientoLogDto = new FacSeguimientoLogDto
                    {
                        SucursalId = Convert.ToInt32(_CodSuc),
                        NumeroFactura = Convert.ToInt32(codEvento),
                        Proceso = 8,
                        Cuf = "res: catch general" + error,
                        mensaje = null
                    };
                    var resultadoDto1 = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto);
                    // Shows the full, untruncated message to the cashier.
                    MessageBox.Show(ex.Message);
                    VentaConcluida = false;

                    // Resets the source screen so that it can start a new sale: colors go back to
                    // black, voucher values and discount labels return to zero, and the buttons
                    // are enabled again.
                    if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                    {
                        FacturacionBarras.frmFacturacionBarras.Bs.ForeColor = System.Drawing.Color.Black;
                        FacturacionBarras.frmFacturacionBarras.Literal.ForeColor = System.Drawing.Color.Black;
                        FacturacionBarras.frmFacturacionBarras.label1.ForeColor = System.Drawing.Color.Black;
                        FacturacionBarras.frmFacturacionBarras.label2.ForeColor = System.Drawing.Color.Black;
                        ValesQR.ValorValeQR = 0.0;
                        FacturacionBarras.frmFacturacionBarras.Saldo.Visible = false;
                        FacturacionBarras.frmFacturacionBarras.label3.Visible = false;
                        Facturacion.EsValeValor = false;
                        FacturacionBarras.frmFacturacionBarras.lbldescuento.Text = "0";
                        FacturacionBarras.frmFacturacionBarras.lblMontoDesc.Text = "0";
                        FacturacionBarras.frmFacturacionBarras.b9.Visible = false;
                        FacturacionBarras.frmFacturacionBarras.b5.Enabled = true;
                        FacturacionBarras.frmFacturacionBarras.b6.Enabled = true;
                        // Clears the table and the product grid, and leaves one empty row for the
                        // next entry.
                        grid1.Rows = 1;
                        nroMesa = 0;
                        dtMesa = null;
                        FacturacionBarras.frmFacturacionBarras.nroMesa = 0;
                        FacturacionBarras.frmFacturacionBarras.dtMesa = null;
                        FacturacionBarras.frmFacturacionBarras.dgwProductos.Rows.Clear();
                        FacturacionBarras.frmFacturacionBarras.dgwProductos.Rows.Add();
                        FacturacionBarras.frmFacturacionBarras.GridValeVigente = null;
                        FacturacionBarras.frmFacturacionBarras.GridValeVigenteCodQR = null;
                        // Clearing CodigoCafc and FechaEmision means the next sale on this screen
                        // does not enter the contingency branches above.
                        FacturacionBarras.frmFacturacionBarras.CodigoCafc = null;
                        FacturacionBarras.frmFacturacionBarras.FechaEmision = null;
                    }
                    else
                    {
                        Facturacion.frmFacturacion.Bs.ForeColor = System.Drawing.Color.Black;
                        Facturacion.frmFacturacion.Literal.ForeColor = System.Drawing.Color.Black;
                        Facturacion.frmFacturacion.label1.ForeColor = System.Drawing.Color.Black;
                        Facturacion.frmFacturacion.label2.ForeColor = System.Drawing.Color.Black;
                        ValesQR.ValorValeQR = 0.0;
                        Facturacion.frmFacturacion.Saldo.Visible = false;
                        Facturacion.frmFacturacion.label3.Visible = false;
                        Facturacion.EsValeValor = false;
                        Facturacion.frmFacturacion.lbldescuento.Text = "0";
                        Facturacion.frmFacturacion.lblMontoDesc.Text = "0";
                        // The regular screen also runs HabilitaBotones and resets its grid1 to
                        // Rows = 1, meaning no item rows.
                        Facturacion.frmFacturacion.HabilitaBotones();
                        Facturacion.frmFacturacion.b9.Visible = false;
                        Facturacion.frmFacturacion.b5.Enabled = true;
                        Facturacion.frmFacturacion.b6.Enabled = true;
                        Facturacion.frmFacturacion.lbldescuento.Text = "0";
                        Facturacion.frmFacturacion.lblMontoDesc.Text = "0";
                        grid1.Rows = 1;
                        nroMesa = 0;
                        dtMesa = null;
                        Facturacion.frmFacturacion.nroMesa = 0;
                        Facturacion.frmFacturacion.dtMesa = null;
                        Facturacion.frmFacturacion.grid1.Rows = 1;
                        Facturacion.frmFacturacion.GridValeVigente = null;
                        Facturacion.frmFacturacion.GridValeVigenteCodQR = null;
                        Facturacion.frmFacturacion.CodigoCafc = null;
                        Facturacion.frmFacturacion.FechaEmision = null;
                    }

                    // Closes this form after the failed sale has been logged and the source screen
                    // has been reset.
                    Close();
                }
            }
        }
    }
}
