/*
 * Turns an express sale into invoices, one for each row of the dosage table, that is, one for each
 * issuing company, and then settles the redeemed vouchers. For each company the per-company totals
 * and the work grid are rebuilt and the header and detail tables are filled. The invoice is then
 * saved in one of two ways: through InsertaFactur on the older path, or, with the electronic
 * system, by building a date, number, CUF and request, saving through InsertIceSecInv and sending
 * the invoice to the tax service. Form fields such as fechaSin, res, resXML, _TipoEmision and
 * _FacturaEmitidaDto carry state between these steps and the wait windows that run ObtenerHORA and
 * EnviaFacSIAT. An accepted invoice is printed or copied, its vouchers are marked and updated, and
 * VentaConcluida is set; any exception inside the per-company try resets the calling form and
 * closes this one.
 */
using System;
using System.Collections.Generic;
using System.Data;using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BusinessLogic;
using DataAccessLayer;
using CommonClass;
using ControlesUsuarioWindows;
using System.IO;
using System.Threading;
using System.Drawing.Printing;
using System.Data.SqlTypes;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using CommonClass.Json;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Newtonsoft.Json;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace VelleLio.Alratia
{
    public partial class CamFacturarExpress : Form
    {
        /// <summary>
        /// Issues one invoice for each row of dtDosificacion, one per issuing company. It records
        /// each one, then sends, prints and e-mails it, and settles the redeemed vouchers. On any
        /// exception it resets the calling form's state and closes this form, and VentaConcluida
        /// reports whether the sale finished.
        /// </summary>
        private void ImprimeFacturaVale()
        {
            // This is the central discount: the gross total minus the net total, both parsed from
            // the form's text boxes. For example, 120.00 gross and 100.00 net gives a discount of
            // 20.00.
            double vDescuentoCentral = Convert.ToDouble(TipoDouble(txtTotal.Text)) - Convert.ToDouble(TipoDouble(Total_Neto.Text));
            double vIce = Convert.ToDouble(TipoDouble(txtIce.Text));
            string vCodSeguimiento = "";
            // The tracking code goes with the invoice only when a percentage discount was applied.
            // Otherwise it stays an empty string.
            if (TipoDouble(Porcentaje.Text) > 0)
            {
                vCodSeguimiento = CodigoDescuento;
            }
            // Voucher data has to be loaded before SumaMontoVales is called below, because that
            // sum reads it.
            datosVales(_CodUsuarioEventual);
            // The client code is copied into _CodCliente after the vouchers are loaded and before
            // the four payment sums are read. Every later step for every company sees this same
            // value.
            _CodCliente = Cod_Cliente;
            // The voucher, card, cash and receivables totals are worked out once for the whole
            // sale and reused for every company in the loop. With one company they go unchanged
            // into the header, the print and the detail. With several, they are handed to
            // llenarDatosProductosporEmpresa and the per-company fields are used instead.
            Double vSumaVale = Convert.ToDouble(SumaMontoVales());
            Double vSumaTarjeta = Convert.ToDouble(sumaMontoTarjeta());
            // The cash total is passed to llenarFactur for every company, whether the sale has one
            // company or several. Only the printed cash amount differs between the two cases.
            Double vSumaEfectivo = Convert.ToDouble(sumaMontoEfectivo());
            Double vSumaCuentasxCobrar = Convert.ToDouble(sumaMontoCuentasxCobrar());
            // With the electronic system active and a CAFC code set, the dosage rows are reloaded
            // with the extra flag. The loop below then uses that set and not the one loaded
            // earlier.
            if (ActivaSFE && !string.IsNullOrEmpty(CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc))
                dtDosificacion = _InicioFacturacionControlador.ObtieneDosificacion(_CodSuc,true);
            // Each dosage row is one issuing company, with its NIT, authorization number, name and
            // economic activity. The two early returns on the control date leave the whole method,
            // so they also stop any companies still left in the loop.
            foreach (DataRow dtDosificacionRow in dtDosificacion.Rows)
            {
                // The per-company accumulators are reset at the start of every iteration. Without
                // this, amounts from the previous company would carry into this company's invoice.
                _DescuentoEmpresa = 0;
                _AnotadoEmpresa = 0;
                _CobradoEmpresas = 0;
                _CxCobrarEmpresa = 0;
                _TarjetaEmpresa = 0;
                _ValesEmpresas = 0;
                // The NIT is read as text. On the electronic standard path it is converted with
                // Convert.ToInt64 for the request, so a non-numeric NIT throws there and is caught
                // by the per-company catch.
                string NitEmpresa = dtDosificacionRow["NIT"].ToString();
                // When invoicing for third parties is off, the company's own NIT replaces the NIT
                // from the dosage row.
                if (!_FactTercero)
                {
                    NitEmpresa = _NitEmpresa;
                }
                // The authorization number ties this company's tables together. It goes to every
                // detail fill, to the save, to the next-number lookup, to the dosage query for
                // printing and to the digital copies.
                string NroAutoFactura = dtDosificacionRow["NUM_AUTORIZACION"].ToString();
                // The printed company name also chooses how the branch data is fetched. On the
                // electronic path it is compared with _NombreEmpresaPrincipal, and on the older
                // path with vTitulo1Empresa. A match queries by branch alone, and any other name
                // queries by branch and NIT.
                string EmpresaImp = dtDosificacionRow["EMPRESA"].ToString();
                string ActEconomica = dtDosificacionRow["ACTECONOM"].ToString();
                // The title is read from the configuration list on every iteration. On the older
                // path it is passed to the single-company prints as the main company's name and is
                // the value the company name is compared against.
                string vTitulo1Empresa = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));
                // The work grid is cut back to its header row before it is filled with only this
                // company's products.
                _DgwDatos.Cols = 14;
                _DgwDatos.Rows = 1;
                // This call receives the whole-sale card, receivables, voucher and discount
                // totals. The per-company fields reset just above are what the multi-company
                // branches read after it, and contadorEmpresas is tested right after the call to
                // tell a single-company sale from a multi-company one.
                llenarDatosProductosporEmpresa(NitEmpresa, vSumaTarjeta, vSumaCuentasxCobrar, vSumaVale, vDescuentoCentral);
              
                // With a single company, that company takes the whole receivables, card and
                // voucher totals of the sale. With several companies, the split values set by
                // llenarDatosProductosporEmpresa are used.
                if (contadorEmpresas == 1)
                {
                    _CxCobrarEmpresa = vSumaCuentasxCobrar;
                    _TarjetaEmpresa = vSumaTarjeta;
                    _ValesEmpresas= vSumaVale;
                }
                //Llena Factur
                DataTable FACTURDataTable = _TransferenciaControlador.FACTURDataTable();
                // A single company uses the central discount. Several companies use the discount
                // share worked out for this company.
                if(contadorEmpresas == 1)
                    llenarFactur(vDescuentoCentral, vCodSeguimiento, vSumaEfectivo, NroAutoFactura, FACTURDataTable);
                else
                    llenarFactur(_DescuentoEmpresa, vCodSeguimiento, vSumaEfectivo, NroAutoFactura, FACTURDataTable);
                // All four detail tables are created as fresh, empty tables from
                // _TransferenciaControlador on every iteration. This way rows filled for one
                // company never go into another company's save.
                DataTable dtFactDet=_TransferenciaControlador.FACTUR_DETALLEDataTable();
                // With several companies the detail comes from the per-company grid, _DgwDatos.
                // Otherwise it comes straight from the main grid. The same rule applies to every
                // detail table below.
                if (contadorEmpresas > 1)
                    llenaFacturDetalle(NroAutoFactura, dtFactDet, _DgwDatos);
                else
                    llenaFacturDetalle(NroAutoFactura, dtFactDet, Grilla);


                // The price-detail table is passed as a table only to InsertaFactur. The
                // electronic save takes its price details from _FacturDetallePrecioDetalleDtos
                // instead.
                DataTable dtFactDetPrecioDet = _TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable(); ;
                if (contadorEmpresas > 1)
                    llenaFacturDetallePrecioDetalle(NroAutoFactura, dtFactDetPrecioDet, _DgwDatos);
                else
                    llenaFacturDetallePrecioDetalle(NroAutoFactura, dtFactDetPrecioDet, Grilla);


                // The special-combo detail follows the same grid choice. The older insert receives
                // this table, while the electronic save reads _FacturDetalleComboEspecialDtos.
                DataTable dtFacDetComboEsp = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable(); ;
                if (contadorEmpresas > 1)
                    llenaFacturDetalleComboEspecial(NroAutoFactura, dtFacDetComboEsp, _DgwDatos);
                else
                    llenaFacturDetalleComboEspecial(NroAutoFactura, dtFacDetComboEsp, Grilla);

           
                // The material-use table is filled from the same grid choice. On the electronic
                // path the save object reads _MaterialUsoProduccionSecInvDtos and not this table.
                DataTable MATDt = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                if (contadorEmpresas > 1)
                    llenarMaterialUsoProduccion(MATDt, _DgwDatos);
                else
                    llenarMaterialUsoProduccion(MATDt, Grilla);
                // This try wraps the whole issue for one company. Its catch shows the message,
                // resets the express form, closes this form and returns, so a failure for one
                // company stops the loop for every later company.
                try
                {
                    // A grid with only its header row has no products for this company, so nothing
                    // is issued for it.
                    if (_DgwDatos.Rows > 1)
                    {
                        // vFacturaIce is rebuilt after the number and date are set. That rebuilt
                        // object is what the ICE request, the ICE XML request and all the print
                        // helpers on the electronic path receive.
                        FacturaConIceDto vFacturaIce = new FacturaConIceDto();
                        // resultadoDto starts as a new object, not null. On the third-party path
                        // under the electronic system it is never replaced, so the success check
                        // after the issue reads this initial object.
                        ResultadoDto resultadoDto = new ResultadoDto();
                        // DtMensajerosCafc starts empty. On the electronic path its row count
                        // stays zero unless the older insert filled it, which happens only for
                        // third-party companies without electronic invoicing.
                        DataTable DtMensajerosCafc = new DataTable();
                        // This starts as an empty object and is replaced by the first saved row
                        // from InsertIceSecInv. The IDs, number, order number, date and
                        // authorization it then holds feed the copy, the print, the annulment and
                        // the voucher update.
                        GrabacionFacturaDto vGrabacionFacturaDto = new GrabacionFacturaDto();
                        GrabacionFacturaDto vGrabacionFacturaDto2 = new GrabacionFacturaDto();
                        // The number is filled only on the electronic path, from the reserved
                        // contingency number or from the dosage. Both log entries in the failure
                        // handling convert it with Convert.ToInt32.
                        string vNumeroFactura = "";
                        // vFacturaNoSigue ends up true only when the record was saved. The later
                        // send, print and voucher steps depend on it.
                        var vFacturaNoSigue = true;
                        // This flag stays true only for online emission. Every fallback to offline
                        // sets it to false.
                        bool vIntentaReconectar = true;
                        // Emission type 1 means online and 2 means offline. Each iteration starts
                        // as online.
                        _TipoEmision = 1;
                        //SIAT SFE 2.0
                        if (!ActivaSFE)
                        {
                            // Without the electronic system, the invoice is saved through the
                            // older path. A single company passes the form's net total. Several
                            // companies pass this company's collected amount. The table data is
                            // passed only when nroMesa is set.
                            if (contadorEmpresas == 1)
                                if (nroMesa == 0)
                                    DtMensajerosCafc = _FacturarControlador.InsertaFactur(FACTURDataTable, dtFactDet, NroAutoFactura, _CodSuc, TipoDouble(Total_Neto.Text), numero_4.Text, _Vale, MATDt, EstadisticaPresas(Grilla, "", 0), 0, 0, dtFacDetComboEsp, dtFactDetPrecioDet, false, false, "", null);
                                else
                                    DtMensajerosCafc = _FacturarControlador.InsertaFactur(FACTURDataTable, dtFactDet, NroAutoFactura, _CodSuc, TipoDouble(Total_Neto.Text), numero_4.Text, _Vale, MATDt, EstadisticaPresas(Grilla, "", 0), 0, 0, dtFacDetComboEsp, dtFactDetPrecioDet, false, false, "", dtMesa);
                            else
                            if (nroMesa == 0)
                                DtMensajerosCafc = _FacturarControlador.InsertaFactur(FACTURDataTable, dtFactDet, NroAutoFactura, _CodSuc, _CobradoEmpresas, numero_4.Text, _Vale, MATDt, EstadisticaPresas(_DgwDatos, "", 0), 0, 0, dtFacDetComboEsp, dtFactDetPrecioDet, false, false, "", null);
                            else
                                DtMensajerosCafc = _FacturarControlador.InsertaFactur(FACTURDataTable, dtFactDet, NroAutoFactura, _CodSuc, _CobradoEmpresas, numero_4.Text, _Vale, MATDt, EstadisticaPresas(_DgwDatos, "", 0), 0, 0, dtFacDetComboEsp, dtFactDetPrecioDet, false, false, "", dtMesa);
                        }
                        else
                        {
                            //Factura Con Otra empresa (no activa SFV o No tiene cafc) PERO activa SFV 
                            if (!Principal.WL_FACTERCERSFE && Principal.WL_FACT_TERCERO && NitEmpresa != _NitEmpresa)
                            {
                                // An invoice for another company, where that company has no
                                // electronic invoicing, is saved through the older path even with
                                // the electronic system on. It follows the same branching as the
                                // block above.
                                if (contadorEmpresas == 1)
                                    if (nroMesa == 0)
                                        DtMensajerosCafc = _FacturarControlador.InsertaFactur(
                                            FACTURDataTable, dtFactDet, NroAutoFactura, _CodSuc, TipoDouble(Total_Neto.Text),
                                            numero_4.Text, _Vale, MATDt, EstadisticaPresas(Grilla, "", 0), 0, 0,
                                            dtFacDetComboEsp, dtFactDetPrecioDet, false, false, "", null);
                                    else
                                        DtMensajerosCafc = _FacturarControlador.InsertaFactur(
                                            FACTURDataTable, dtFactDet, NroAutoFactura, _CodSuc, TipoDouble(Total_Neto.Text),
                                            numero_4.Text, _Vale, MATDt, EstadisticaPresas(Grilla, "", 0), 0, 0,
                                            dtFacDetComboEsp, dtFactDetPrecioDet, false, false, "", dtMesa);
                                else
                                if (nroMesa == 0)
                                    DtMensajerosCafc = _FacturarControlador.InsertaFactur(
                                        FACTURDataTable, dtFactDet, NroAutoFactura, _CodSuc, _CobradoEmpresas, numero_4.Text,
                                        _Vale, MATDt, EstadisticaPresas(_DgwDatos, "", 0), 0, 0, dtFacDetComboEsp,
                                        dtFactDetPrecioDet, false, false, "", null);
                                else
                                    DtMensajerosCafc = _FacturarControlador.InsertaFactur(
                                        FACTURDataTable, dtFactDet, NroAutoFactura, _CodSuc, _CobradoEmpresas, numero_4.Text,
                                        _Vale, MATDt, EstadisticaPresas(_DgwDatos, "", 0), 0, 0, dtFacDetComboEsp,
                                        dtFactDetPrecioDet, false, false, "", dtMesa);
                            }
                            else
                            {
                                // This try covers only choosing the date and the emission type.
                                // Failures in the CUF, header conversion or XML steps further down
                                // are not caught here; the per-company catch handles them.
                                try
                                {
                                    // With a CAFC code the invoice is a contingency invoice. It
                                    // takes its date from the screen that started the sale instead
                                    // of asking the tax service for the time.
                                    var vCafc = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.CodigoCafc : CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc;
                                    // A null or empty code means a normal sale. The time is then
                                    // asked from the tax service through the wait window, and no
                                    // contingency date is used.
                                    if (!string.IsNullOrEmpty(vCafc))
                                    {
                                        DateTime vFechaFacturaContingenciaLocal;
                                        // The contingency date is read from the static field of
                                        // whichever form started the sale. If it cannot be
                                        // converted, the exception lands in the catch below, which
                                        // switches to offline with the server time.
                                        if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                                        {
                                            vFechaFacturaContingenciaLocal = Convert.ToDateTime(FacturacionBarras.fechaFacturaContingencia);
                                        }else
                                        {
                                            vFechaFacturaContingenciaLocal =
                                                Convert.ToDateTime(CamFacturacionExpress.fechaFacturaContingencia);
                                        }

                                        // transaction is set to true so the checks below do not
                                        // treat this date as a failed time query.
                                        fechaSin = new HoraFechaDto
                                        {
                                            fechaHora = vFechaFacturaContingenciaLocal,
                                            mensajesList = null,
                                            transaccion = true
                                        };
                                    }
                                    else
                                    {
                                        //Buscar la Hora de SIAT
                                        using (var wait = new WaitWindow(ObtenerHORA))
                                        {
                                            // The time query may wait at most 10 seconds. If it
                                            // gets no answer, fechaSin stays null and the next
                                            // block falls back to offline.
                                            wait.MaxSegundos = 10;
                                            wait.tituloWaitWindows = "Obteniendo la Fecha/Hora de SIAT";
                                            // ShowDialog blocks this form until the wait window
                                            // finishes its work or reaches its limit. Only then is
                                            // fechaSin inspected.
                                            wait.ShowDialog(this);
                                        }
                                    }
                                    // No time came from the tax service, so the server time is
                                    // used and the invoice is issued offline.
                                    if (fechaSin == null)
                                    {

                                        fechaSin = new HoraFechaDto
                                        {
                                            fechaHora = _FechaHoraServidor,
                                            mensajesList = null,
                                            transaccion = true
                                        };
                                        // With vIntentaReconectar false, the emitted-invoice row
                                        // saved later records TipoEmision 2 and EnviadoSin false
                                        // instead of 1 and true.
                                        vIntentaReconectar = false;
                                        _TipoEmision = 2;
                                    }
                                    else {
                                        //en caso de si tenga, debemos verificar por cododigo de barras 
                                        if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                                        {
                                            // For barcode sales, a failed query or a CAFC code on
                                            // the barcode form forces offline emission. The server
                                            // time replaces the returned time only when the query
                                            // failed.
                                            if (!fechaSin.transaccion ||
                                                 !string.IsNullOrEmpty(FacturacionBarras.frmFacturacionBarras.CodigoCafc))
                                            {
                                                vIntentaReconectar = false;
                                                _TipoEmision = 2;
                                                // Trace for a contingency sale: fechaSin holds the
                                                // screen date with transaccion true, so the test is
                                                // met only through the CAFC code. The emission
                                                // becomes offline and the screen date is kept,
                                                // because the server time replaces it only when the
                                                // query failed.
                                                if (!fechaSin.transaccion) fechaSin.fechaHora = _FechaHoraServidor;
                                            }
                                        }else {
                                            // This is the same rule for the express form, checked
                                            // against its own CAFC code.
                                            if (!fechaSin.transaccion ||
                                                 !string.IsNullOrEmpty(CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc))
                                            {
                                                vIntentaReconectar = false;
                                                _TipoEmision = 2;
                                                // For the express form the result is the same. A
                                                // CAFC code keeps the contingency date and forces
                                                // offline, and a failed query forces offline with
                                                // the server time.
                                                if (!fechaSin.transaccion) fechaSin.fechaHora = _FechaHoraServidor;
                                            }
                                        }
             
                                    }
                                }
                                catch (Exception)
                                {
                                    // Any failure while getting the time turns the emission
                                    // offline with the server time, even when fechaSin is still
                                    // null here.
                                    vIntentaReconectar = false;
                                    _TipoEmision = 2;
                                    fechaSin = new HoraFechaDto() { fechaHora = _FechaHoraServidor, mensajesList = null, transaccion = true };
                                    // An offline invoice may not be dated before the configured
                                    // control date. If it would be, the method returns without
                                    // issuing.
                                    if (_FechaHoraServidor.Date < Principal.WD_CONTROLFAC.Date)
                                    {
                                        // This message shows the control date and leaves the
                                        // method at once. Unlike the check after the try, this
                                        // return leaves VentaConcluida as it was.
                                        MessageBox.Show("No se puede emitir la factura con una fecha anterior a " + Principal.WD_CONTROLFAC.Date + "\n\n Revise la Fecha de la PC ",
                                            "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return; }
                                }

                                // The code is read again here because vCafc exists only inside the
                                // try. The barcode form is used only for barcode sales without a
                                // counter, and the express form in every other case.
                                var vCafc2 = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.CodigoCafc : CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc;
                                // The control date is checked again after the try. Contingency
                                // invoices with a CAFC code skip this check because they carry
                                // their own date.
                                if (_TipoEmision == 2 && _FechaHoraServidor.Date < Principal.WD_CONTROLFAC.Date && string.IsNullOrEmpty(vCafc2))
                                {
                                    // For example, an offline emission with no CAFC code and a
                                    // server date two days before the control date shows this
                                    // message. VentaConcluida is set false and nothing is issued
                                    // for this company or any later one.
                                    MessageBox.Show("No se puede emitir la factura con una fecha anterior a " + Principal.WD_CONTROLFAC.Date + "\n\n Revise la Fecha de la PC ",
                                        "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    VentaConcluida = false;
                                    return;
                                }

                                // A contingency invoice uses the number that was reserved on the
                                // screen. Any other invoice takes the next number from the dosage.
                                if (!string.IsNullOrEmpty(vCafc2))
                                {
                                    // The reserved contingency number is turned into text here.
                                    // The CUF request and the standard header convert it back with
                                    // Convert.ToInt32.
                                    vNumeroFactura = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.NrofacturaContigencia.ToString() : CamFacturacionExpress.frmCamFacturacionExpress.NrofacturaContigencia.ToString();
                                }
                                else
                                {
                                    // The next number comes back as text. Convert.ToInt32 in the
                                    // CUF request throws if it is not numeric, and the per-company
                                    // catch then ends the sale.
                                    vNumeroFactura = _InicioFacturacionControlador.ObtieneNumFactura(_CodSuc, NroAutoFactura,true);
                                }
                                // The invoice number and the final date are written into the
                                // header and the CUF request before any code or XML is built. The
                                // CUF is derived from both values, so this order matters.
                                _Sfe_FacturaIceCabeceraDto.numeroFactura = vNumeroFactura;
                                _Sfe_FacturaIceCabeceraDto.fechaEmision = fechaSin.fechaHora;
                                _CufRequestDto.FechaEnvio = fechaSin.fechaHora;
                                // _FechaHoraServidor is overwritten with the final emission date.
                                // The voucher slip printed later on this path therefore shows the
                                // invoice date.
                                _FechaHoraServidor = fechaSin.fechaHora;
                                vFacturaIce = new FacturaConIceDto
                                {
                                    cabecera = _Sfe_FacturaIceCabeceraDto,
                                    detalle = _Sfe_FacturaIceDetalleDtos
                                };

                                // resXML is a form field. It is cleared so that whatever value it
                                // held before cannot be stored in the emitted-invoice row or
                                // written to the e-mail XML file for this invoice.
                                resXML = "";
                                // Document sector 14 uses the ICE invoice request. Every other
                                // sector uses the standard purchase and sale request, built in the
                                // else branch.
                                if (Principal.WN_TIPDOCSECTOR == 14)
                                {
                                    string codigoCuf = "";
                                    // The CUF request carries the NIT, the branch, the point of
                                    // sale, the modality, the emission type, the sector, the
                                    // control code and the number. Its date uses the same
                                    // millisecond text format as every fechaEnvio below, so the
                                    // CUF and the sent date agree.
                                    GeneraCufRequestDto generaCufRequestDto = new GeneraCufRequestDto
                                    {
                                        nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                        fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                        codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                        tipoFactura = 1,
                                        numeroFactura = Convert.ToInt32(vNumeroFactura),
                                        codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                        codigoModalidad = Principal.WN_CODMODALIDAD,
                                        codigoEmision = _TipoEmision,
                                        codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                        codigoControl = Principal.CufdActivoDto.CodigoControl
                                    };
                                  
                                    // The new API returns a response object that carries
                                    // codigoCuf. The older ICE service returns the CUF as plain
                                    // text.
                                    if (Principal.WL_WEBAPI_NEW)
                                    {
                                        var generaCufNewResponseDto = _FacturacionServices.GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(generaCufRequestDto);
                                        codigoCuf = generaCufNewResponseDto.codigoCuf;
                                    }
                                    else
                                        codigoCuf = _FacturacionServices.GeneraCufElectronicaIce<GeneraCufRequestDto, string>(generaCufRequestDto);
                                    // An empty CUF stops the issue. The message asks the user to
                                    // enter the order again.
                                    if (string.IsNullOrEmpty(codigoCuf)) throw new Exception("No se genero el codigo CUF correctamente, Registre nuevamente el pedido");
                                    // The CUF is stored in the shared ICE header. The
                                    // emitted-invoice row, both annulments and the thermal digital
                                    // copy all read it from there.
                                    _Sfe_FacturaIceCabeceraDto.cuf = codigoCuf;
                                    // The request is assigned to a form field, not a local. Its
                                    // tipoFactura depends only on the modality code: modality 1
                                    // gives 6, and any other modality gives 3.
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
                                        tipoFacturaDocumento = 1,
                                        fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                        tipoFactura =  Principal.WN_CODMODALIDAD == 1 ? 6 : 3,
                                        inicioTarjeta =  txtNroTarjetaInicial.Text,
                                        finTarjeta = txtNroTarjetaFinal.Text,
                                        codigoControl = Principal.CufdActivoDto.CodigoControl,
                                        empresa = Principal.WN_EMPRESASIN,
                                        factura = vFacturaIce,
                                        cuf = codigoCuf
                                    };
                                    facturaIceRequestDto.fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                                    // Converting the date to the formatted text and back drops any
                                    // precision finer than milliseconds. This keeps the header
                                    // date equal to the fechaEnvio text that was sent.
                                    facturaIceRequestDto.factura.cabecera.fechaEmision = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"));
                                    facturaIceRequestDto.factura.cabecera.numeroFactura = vNumeroFactura;
                                    // Any emission that is not online always sends exception code
                                    // 1. Online emission keeps the code chosen by the user.
                                    facturaIceRequestDto.factura.cabecera.codigoExcepcion = _TipoEmision != 1 ? 1.ToString() : _CodigoExcepcion.ToString();
                                    // The card number is made of the first digits, eight zeros,
                                    // and the last digits. For example, "4567" and "1234" become
                                    // 456700001234. Convert.ToInt64 throws on a blank or
                                    // non-numeric field.
                                    if (Principal.WL_WEBAPI_NEW && _TarjetaEmpresa > 0)
                                        facturaIceRequestDto.factura.cabecera.numeroTarjeta =
                                            Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" + txtNroTarjetaFinal.Text.Trim());
                                    //3. Generamos el XML
                                    var generaXmlIceRequestDto = new GeneraXMLIceRequestDto
                                    {
                                        codigoEmision = _TipoEmision,
                                        codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                        codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                        cufd = Principal.CufdActivoDto.CodigoCufd,
                                        cuis = Principal.CuisDto.CodigoCuis,
                                        fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                        codigoControl = Principal.CufdActivoDto.CodigoControl,
                                        factura = vFacturaIce
                                    };
                                  
                                    // With the new web API, the ICE path leaves the XML empty.
                                    // Only the old API returns XML here, and an empty result is
                                    // treated as a failure.
                                    if (Principal.WL_WEBAPI_NEW)
                                    {
                                        resXML = "";
                                    }
                                    else
                                    {
                                        var generaXmlResponseDto = _FacturacionServices.GeneraXMLElectronicaIce<GeneraXMLIceRequestDto, GeneraXMLResponseDto>(generaXmlIceRequestDto);
                                        resXML = generaXmlResponseDto.xml;
                                        if (string.IsNullOrEmpty(resXML)) throw new Exception("No se genero el codigo XML correctamente, Registre nuevamente el pedido");
                                    }
                                }
                                else
                                {
                                    // Every sector other than 14 takes this branch. The CUF
                                    // request is the same as on the ICE path; only the older-API
                                    // call differs, here GeneraCufComputarizada.
                                    string codigoCuf = "";
                                    GeneraCufRequestDto generaCufRequestDto = new GeneraCufRequestDto
                                    {
                                        nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                        fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                        codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                        tipoFactura = 1,
                                        numeroFactura = Convert.ToInt32(vNumeroFactura),
                                        codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                        codigoModalidad = Principal.WN_CODMODALIDAD,
                                        codigoEmision = _TipoEmision,
                                        codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                        codigoControl = Principal.CufdActivoDto.CodigoControl
                                    };

                                    if (Principal.WL_WEBAPI_NEW)
                                    {
                                        var generaCufNewResponseDto = _FacturacionServices.GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(generaCufRequestDto);
                                        codigoCuf = generaCufNewResponseDto.codigoCuf;
                                    }
                                    else
                                        codigoCuf = _FacturacionServices.GeneraCufComputarizada<GeneraCufRequestDto, string>(generaCufRequestDto);
                                    // An empty CUF throws before anything has been saved. The
                                    // per-company catch then ends the sale, and no record needs to
                                    // be annulled.
                                    if (string.IsNullOrEmpty(codigoCuf)) throw new Exception("No se genero el codigo CUF correctamente, Registre nuevamente el pedido");
                                    _Sfe_FacturaIceCabeceraDto.cuf = codigoCuf;
                                    // The ICE header is copied into the standard header type.
                                    // Numeric codes are converted from text with Convert.ToInt32,
                                    // so a non-numeric code throws.
                                    var factCabeceraDto = new FacturaCompraVentaCabeceraDto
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
                                        complemento = string.IsNullOrEmpty(_Sfe_FacturaIceCabeceraDto.complemento) ? "" : _Sfe_FacturaIceCabeceraDto.complemento,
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

                                    var factDetalleDto = new List<FacturaCompraVentaDetalleDto>();
                                    // Each ICE detail line becomes a standard detail line. The
                                    // IMEI and serial fields are always null.
                                    foreach (var item in _Sfe_FacturaIceDetalleDtos)
                                    {
                                        // codigoProductoSin and unidadMedida come from the ICE
                                        // line and are converted with Convert.ToInt32. A
                                        // non-numeric value throws before the save.
                                        var factcDetalleDto = new FacturaCompraVentaDetalleDto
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
                                        factDetalleDto.Add(factcDetalleDto);
                                    }

                                    // The standard invoice pairs the copied header with the
                                    // converted lines. The request below and the XML request both
                                    // receive this same object.
                                    var factura = new FacturaDto
                                    {
                                        cabecera = factCabeceraDto,
                                        detalle = factDetalleDto
                                    };
                                    // Unlike the ICE request, the NIT here comes from NitEmpresa,
                                    // which is the dosage NIT or the company NIT, and tipoFactura
                                    // comes from WN_TIPOFACTURA instead of from the modality.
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
                                        nit = Convert.ToInt64(NitEmpresa),
                                        tipoFacturaDocumento = 1,
                                        fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                        tipoFactura = Principal.WN_TIPOFACTURA,
                                        inicioTarjeta =  txtNroTarjetaInicial.Text,
                                        finTarjeta = txtNroTarjetaFinal.Text,
                                        codigoControl = Principal.CufdActivoDto.CodigoControl,
                                        empresa = Principal.WN_EMPRESASIN,
                                        factura = factura,
                                        codigoPuntoVentaSpecified = true,
                                        archivo = null,
                                        hashArchivo = null,
                                        cuf = codigoCuf
                                    };
                                    //Actualizar la fecha de envio, codigo CUF y Codigo XML
                                    facturaStandardRequestDto.fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                                    // The standard header keeps its date as text, so the formatted
                                    // string is assigned directly. The ICE path instead converts
                                    // the text back into a DateTime.
                                    facturaStandardRequestDto.factura.cabecera.fechaEmision = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                                    facturaStandardRequestDto.factura.cabecera.numeroFactura = Convert.ToInt32(vNumeroFactura);
                                    facturaStandardRequestDto.factura.cabecera.codigoExcepcion = _TipoEmision != 1 ? 1 : _CodigoExcepcion;
                                    // Unlike the ICE path, the card number here is built even when
                                    // no card was used. Empty card fields make the conversion
                                    // throw.
                                    if (Principal.WL_WEBAPI_NEW) 
                                        facturaStandardRequestDto.factura.cabecera.numeroTarjeta = Convert.ToInt64(txtNroTarjetaInicial.Text.Trim()+"00000000"+ txtNroTarjetaFinal.Text.Trim());
                                    //3. Generamos el XML
                                    var generaXmlRequestDto = new GeneraXMLRequestDto
                                    {
                                        codigoEmision = _TipoEmision,
                                        codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                        codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                        cufd = Principal.CufdActivoDto.CodigoCufd,
                                        cuis = Principal.CuisDto.CodigoCuis,
                                        fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                        codigoControl = Principal.CufdActivoDto.CodigoControl,
                                        factura = factura
                                    };
                                    // For the standard invoice the logic is reversed from the ICE
                                    // path: the new API returns the XML, and the old API leaves it
                                    // empty.
                                    if (Principal.WL_WEBAPI_NEW)
                                    {
                                        var generaXmlResponseDto = _FacturacionServices.GeneraXMLComputarizada<GeneraXMLRequestDto, GeneraXMLResponseDto>(generaXmlRequestDto);
                                        resXML = generaXmlResponseDto.xml;
                                        if (string.IsNullOrEmpty(resXML)) throw new Exception("No se genero el codigo XML correctamente, Registre nuevamente el pedido");
                                    }
                                    else
                                    {
                                        resXML = "";
                                    }
                                }

                                // This inner try covers the save and the thermal digital copy. Its
                                // catch annuls the record when one exists, logs the failure and
                                // throws again, so the per-company catch closes the form.
                                try
                                {
                                    // The per-item statistics are rebuilt before the record is
                                    // saved. The insert below uses _EstadisticaPresasSaboresDtos.
                                    EstadisticaPresasSfe(_DgwDatos, "", 0);
                                    // This first emitted-invoice row stores the CUF and the
                                    // locally built XML with an empty reception code. TipoEmision
                                    // and EnviadoSin both follow vIntentaReconectar: online gives
                                    // 1 and true, and offline or contingency gives 2 and false.
                                    _FacturaEmitidaDto = new FacturaEmitidaDto
                                    {
                                        FacturaCabeceraId = 0,
                                        Cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                        xml = resXML,
                                        CodigoRecepcion = "",
                                        TipoEmision = vIntentaReconectar ? (byte)1 : (byte)2,
                                        EnviadoSin = vIntentaReconectar,
                                        CodigoExcepcion = _TipoEmision != 1 ? 1 : _CodigoExcepcion
                                    };
                                    // The save object gathers the detail lists filled earlier into
                                    // form fields, together with the ICE header and detail, the
                                    // emitted-invoice row and the CUF request.
                                    // CodEmpleadoInstitucional is empty, and both delivery numbers
                                    // are zero.
                                    var facturaIceSecInvDto = new FacturacionIceSecInvDto
                                    {
                                        CodEmpleadoInstitucional = "",
                                        EstadisticaPresasSaboresDtos = _EstadisticaPresasSaboresDtos,
                                        FacturDetalleComboEspecialDtos = _FacturDetalleComboEspecialDtos,
                                        FacturDetalleDtos = _FacturDetalleDtos,
                                        FacturDetallePrecioDetalleDtos = _FacturDetallePrecioDetalleDtos,
                                        FacturDto = _FacturDto,
                                        MaterialUsoProduccionSecInvDtos = _MaterialUsoProduccionSecInvDtos,
                                        NroComandaDelivery = 0,
                                        NroPedidoDelivery = 0,
                                        Sfe_FacturaIceCabeceraDto = _Sfe_FacturaIceCabeceraDto,
                                        Sfe_FacturaIceDetalleDtos = _Sfe_FacturaIceDetalleDtos,
                                        FacturaEmitidaDto = _FacturaEmitidaDto,
                                        CufRequestDto = _CufRequestDto,
                                        SinFactura = false,
                                        Vale = _Vale,
                                    };
                                    // The whole sale is saved in a single call. Success == 0 means
                                    // it was saved. A null result counts as not saved.
                                    resultadoDto = _GestorFacturas.InsertIceSecInv(facturaIceSecInvDto);
                                    if (resultadoDto != null)
                                    {
                                        // The first saved-invoice row supplies the number, the
                                        // order number, the IDs and the dates used by every later
                                        // step.
                                        vGrabacionFacturaDto = CommonClass.Json.SerializarJson.DesSerializar<List<GrabacionFacturaDto>>(resultadoDto.Data).FirstOrDefault();
                                        // Success 0 keeps vFacturaNoSigue true. Any other value,
                                        // like a null result, sets it false and shows a warning,
                                        // and the send to the tax service is then skipped.
                                        if (resultadoDto.Success == 0)
                                        {
                                            vFacturaNoSigue = true;
                                            // vIntentaReconectar is false only when the date step
                                            // chose offline or contingency. The warning tells the
                                            // user that the record was saved as offline.
                                            if (vIntentaReconectar == false)
                                            {
                                                MessageBox.Show("Se registro la factura como tipo de emision OFFLINE, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                            // For offline or contingency invoices on thermal
                                            // printers, a digital PDF copy is made right after
                                            // saving, before the invoice is sent to the tax
                                            // service.
                                            if (_ImpTermica)
                                            {
                                                if ( Principal.ActivaSFE)
                                                {
                                                    // The branch row is fetched by branch alone for the
                                                    // main company and by branch and NIT for any other
                                                    // company. Only its second column is read in this
                                                    // block.
                                                    DataTable dtSucursal = null;
                                                    if (EmpresaImp == _NombreEmpresaPrincipal)
                                                        dtSucursal = _FacturarControlador.ObtieneSucII(_CodSuc);
                                                    else
                                                        dtSucursal = _FacturarControlador.ObtieneSucII(_CodSuc, NitEmpresa);

                                                    var vImpresionFacturaPocoDto = new FacturaImpresionDto();
                                                    // The QR address depends on WN_CODAMBIENTE: ambient
                                                    // 1 uses WC_URL_QR, and any other ambient uses
                                                    // WC_URL_QR_PRUE. The order number comes from the
                                                    // saved row.
                                                    var datosComplementoImpresion = new DatosComplementoImpresionDto
                                                    {
                                                        Anulado = false,
                                                        Comanda = vGrabacionFacturaDto.Comanda, //valores funciones
                                                        Copia = false,
                                                        Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                        ImprimeHora = true,
                                                        NombreEmpresa = EmpresaImp,
                                                        PuntoVenta = _PuntoV,
                                                        ReimprimirFactura = false,
                                                        UrlParaQr = Principal.WN_CODAMBIENTE == 1 ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                        DescuentoAdicional = _DescuentoAdicional
                                                    };
                                                    vImpresionFacturaPocoDto = CommonClass.Funciones.ImpresionFacturaSfe(vFacturaIce, Principal.DatosEmpresaDto, Principal.DatosSucursalDto,
                                                datosComplementoImpresion, Principal.HomologacionUnidadDescripcionDtos, Principal._ObtenerUnidadesConProductoDtos, _FuenteFactura, _TipoEmision,
                                                true
                                            );
                                                    string vFecha = vGrabacionFacturaDto.Fecha.ToString("yyyyMMdd");
                                                    string vNroFactura = vGrabacionFacturaDto.NumeroFactura.ToString();
                                                    string NroAutFactura = vGrabacionFacturaDto.NroAutorizacion;
                                                    string RazonSocial = vGrabacionFacturaDto.NombreRazonSocial.ToString();
                                                    // The second column of the branch row is read as the
                                                    // dosage date. An empty table throws.
                                                    string FecDosificacion = dtSucursal.Rows[0][1].ToString();
                                                    string vFechaGen = vGrabacionFacturaDto.Fecha.ToString();
                                                    // The embedded Lucida Console font comes from the
                                                    // resources. This keeps the PDF layout the same on
                                                    // every machine.
                                                    BaseFont bf = BaseFont.CreateFont("lucon.ttf", BaseFont.CP1252, BaseFont.EMBEDDED, true, RecursoNew.lucon, null);
                                                    // The copy is written under WC_DIR_COPIA from the
                                                    // saved date, number and CUF. The authorization
                                                    // passed is the one from this loop's dosage row, not
                                                    // the one returned by the save.
                                                    CommonClass.Funciones.generaCopiaDigitalSfe(vGrabacionFacturaDto.Fecha, vGrabacionFacturaDto.NumeroFactura,
                                                        _FacturaEmitidaDto.Cuf, vImpresionFacturaPocoDto, Principal.WC_DIR_COPIA, NroAutoFactura, bf);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            vFacturaNoSigue = false;
                                            MessageBox.Show("No se registro la factura, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    }
                                    else
                                    {
                                        vFacturaNoSigue = false;
                                        MessageBox.Show("No se registro la factura, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                }
                                catch (Exception exception)
                                {
                                    vFacturaNoSigue = false;
                                    // If the record was saved but a later step failed, the saved
                                    // invoice is annulled. This stops a sale that was never
                                    // received from remaining valid.
                                    if (vGrabacionFacturaDto != null)
                                    {
                                        // The annulment records the saved branch and header IDs,
                                        // the CUF from the shared header and the current user,
                                        // with the server's date and time and a fixed reason text.
                                        var anulaFacturaDto = new AnulaFacturaDto
                                        {
                                            SucursalId = vGrabacionFacturaDto.SucursalId,
                                            FacturaCabeceraId = vGrabacionFacturaDto.FacturaCabeceraId,
                                            FechaAnulacion = ConfigControlador.ObtieneFechaHoraServidor(),
                                            cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                            Motivo = "SIAT no recepciono la factura",
                                            CodUsuario = Principal.idUsuarioPrincipal
                                        };
                                        var resultadoDtoEmitida = _GestorAnulaFactura.Insert(anulaFacturaDto);
                                    }
                                    // This response object only carries the log message. The user
                                    // sees the exception text in the dialog below instead.
                                    var vfacturaResponseDto = new FacturaResponseDto
                                    {
                                        correcto = false,
                                        notificacion = "ERROR  No se registro la venta"
                                    };
                                    var valorCuf = exception.Message;
                                    // The exception message is shortened to 90 characters before
                                    // it goes into the Cuf column of the log. Messages of 91
                                    // characters or fewer are kept whole.
                                    valorCuf = valorCuf.Length > 91 ? valorCuf.Substring(0, 90) : valorCuf;
                                    // This log entry uses Proceso 1, while the rejection logs
                                    // further down use Proceso 2. The shortened exception message
                                    // goes into the Cuf column.
                                    var facSeguimientoLogDto3 = new FacSeguimientoLogDto
                                    {
                                        SucursalId = Convert.ToInt32(_CodSuc),
                                        NumeroFactura = Convert.ToInt32(vNumeroFactura),
                                        Proceso = 1,
                                        Cuf = valorCuf,
                                        mensaje = vfacturaResponseDto
                                    };
                                    var resultadoDto3 = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto3);
                                    MessageBox.Show("No se registro la factura, por favor revise.  \n" + exception.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    // The exception is thrown again so the outer handler resets
                                    // the form. The message above has already been shown.
                                    throw new Exception("No se registro la factura, por favor revise. Registre nuevamente ");
                                }
                                // The invoice is sent to the tax service only when the record was
                                // saved. Success == 0 means saved. A row in DtMensajerosCafc
                                // counts only on the older path.
                                if (vFacturaNoSigue && (DtMensajerosCafc.Rows.Count > 0 || resultadoDto.Success == 0))
                                {
                                    // res is read right after this dialog closes. A null value
                                    // there means the send gave no reply within the time limit.
                                    using (var wait = new WaitWindow(EnviaFacSIAT))
                                    {
                                        // EnviaFacSIAT gets at most WN_TIMEOUTHILO seconds. If it
                                        // gives no answer, res stays null.
                                        wait.MaxSegundos = Principal.WN_TIMEOUTHILO;
                                        wait.tituloWaitWindows = "Enviando Factura a SIAT";
                                        wait.ShowDialog(this);
                                        //Si siat no responde factura correcto vacio, lo creo a fuerza bruta 
                                        // An offline emission with no reply is kept as an offline
                                        // invoice, with no additional data.
                                        if (res == null)
                                            if (_TipoEmision == 1)
                                            {
                                                // An online emission with no reply is taken as
                                                // accepted, with result code 908 and
                                                // SinRespuestaSIAT set. The invoice therefore still
                                                // gets its printed flag and its voucher update.
                                                SinRespuestaSIAT = true;
                                                res = new FacturaResponseDto
                                                {
                                                    correcto = true,
                                                    codigoResultado = 908

                                                };
                                            }
                                            else
                                                res = new FacturaResponseDto { correcto = true };
                                    }
                                    // After the block above res is never null, so a false correcto
                                    // is the only way into the rejection branch.
                                    if (res != null && res.correcto)
                                    {
                                        // Here resultadoDto is still the insert result, and it is
                                        // not null. A null result would have set vFacturaNoSigue
                                        // false and skipped this whole send block.
                                        if (resultadoDto != null)
                                        {
                                            // With no extra data, the XML built locally is stored
                                            // with an empty reception code, and the invoice is
                                            // marked as not sent.
                                            if (res.datoAdicional == null)
                                            {
                                                _FacturaEmitidaDto = new FacturaEmitidaDto
                                                {
                                                    FacturaCabeceraId = vGrabacionFacturaDto.FacturaCabeceraId,
                                                    CodigoRecepcion = "",
                                                    xml = resXML,
                                                    SucursalId = vGrabacionFacturaDto.SucursalId,
                                                    EnviadoSin = false,
                                                };
                                            }
                                            else
                                            {
                                                // The extra data is read as JSON text. It supplies
                                                // the XML and the reception code returned by the
                                                // service.
                                                string vRes = ((dynamic)res.datoAdicional).ToString();
                                                // EnviadoSin follows vIntentaReconectar. An offline
                                                // invoice that comes back with extra data is
                                                // therefore still marked as not sent, even though
                                                // its reception code and returned XML are stored.
                                                DatoAdicionalCorrectoDto dato = SerializarJson.DesSerializar<DatoAdicionalCorrectoDto>(vRes);
                                                _FacturaEmitidaDto = new FacturaEmitidaDto
                                                {
                                                    FacturaCabeceraId = vGrabacionFacturaDto.FacturaCabeceraId,
                                                    xml = dato.xml,
                                                    CodigoRecepcion = string.IsNullOrEmpty(dato.codigoRecepcion) ? "" : dato.codigoRecepcion,
                                                    SucursalId = vGrabacionFacturaDto.SucursalId,
                                                    EnviadoSin = vIntentaReconectar,
                                                };
                                            }
                                        }
                                        // resultadoDto is overwritten here. From this point, the
                                        // checks test the result of this update, not the result of
                                        // the insert.
                                        resultadoDto = _GestorFacturas.UpdateFacEmitida(_FacturaEmitidaDto);
                                        int cont = 0;
                                        // This repeats the earlier check against the update
                                        // result. If UpdateFacEmitida fails, the printed-flag
                                        // update is skipped, and the success check after the issue
                                        // sees the failed update, so the sale is not concluded for
                                        // this company.
                                        if (vFacturaNoSigue && (DtMensajerosCafc.Rows.Count > 0 || resultadoDto.Success == 0))
                                        {
                                            DataTable dtSucursal = null;
                                            if (ActivaSFE)
                                            {
                                                // The saved number, order number and emission time
                                                // are copied into form fields. On the older path the
                                                // same fields come from the first row of the insert
                                                // result instead.
                                                _FacturaPantalla = vGrabacionFacturaDto.NumeroFactura;
                                                NumComanda = vGrabacionFacturaDto.Comanda;
                                                _HoraFactura = vGrabacionFacturaDto.FechaEmision;
                                                ImprimeMensajePromo = false;
                                                cont = 0;
                                            }
                                            if (EmpresaImp == _NombreEmpresaPrincipal)
                                                dtSucursal = _FacturarControlador.ObtieneSucII(_CodSuc);
                                            else
                                                dtSucursal = _FacturarControlador.ObtieneSucII(_CodSuc, NitEmpresa);
                                            DataTable dtDosific = _FacturarControlador.ObtieneDosificacion(_CodSuc, NroAutoFactura);
                                            DataTable dtNombre = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                                            DataTable dtDetalle;
                                            // The SFV detail format applies from the
                                            // implementation date on the server clock, not the
                                            // local clock.
                                            if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                                dtDetalle = CrearDetalle(_DgwDatos, true);
                                            else
                                                dtDetalle = CrearDetalle(_DgwDatos, false);
                                            DataTable dtImpreso = new DataTable();
                                            var datosComplementoImpresion = new DatosComplementoImpresionDto();
                                            var vImpresionFacturaPocoDto = new FacturaImpresionDto();
                                            // Only thermal printers get print data and the printed
                                            // flag on this path. Other printers skip it, because
                                            // the non-thermal print further down needs a row from
                                            // the older insert.
                                            if (_ImpTermica)
                                            {
                                                if (contadorEmpresas == 1)
                                                {
                                                    // When vouchers print on a separate voucher slip,
                                                    // their amount is counted as discount on the invoice
                                                    // and the voucher line shows zero.
                                                    double vDescuentoCentralD=_ImprimirBoucherParaVale ? vSumaVale  + vDescuentoCentral : vDescuentoCentral;
                                                    double vSumaValeCentral = _ImprimirBoucherParaVale ? 0 : vSumaVale;
                                                    double vCambioCentral = (vSumaEfectivo > 0 || vSumaTarjeta > 0) ? Convert.ToDouble(TipoDouble(Cambio_Descuento.Text)) : 0;
                                                    if (Principal.ActivaSFE)
                                                    {
                                                        datosComplementoImpresion = new DatosComplementoImpresionDto
                                                        {
                                                            Anulado = false,
                                                            Comanda = vGrabacionFacturaDto.Comanda, //valores funciones
                                                            Copia = false,
                                                            Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                            ImprimeHora = true,
                                                            NombreEmpresa = EmpresaImp,
                                                            PuntoVenta = _PuntoV,
                                                            ReimprimirFactura = false,
                                                            UrlParaQr = Principal.WN_CODAMBIENTE == 1 ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                            DescuentoAdicional = _DescuentoAdicional
                                                        };
                                                        // The final argument is false here. The call made
                                                        // right after saving passed true.
                                                        vImpresionFacturaPocoDto = CommonClass.Funciones.ImpresionFacturaSfe(vFacturaIce, Principal.DatosEmpresaDto, Principal.DatosSucursalDto,
                                                        datosComplementoImpresion, Principal.HomologacionUnidadDescripcionDtos, Principal._ObtenerUnidadesConProductoDtos, _FuenteFactura, _TipoEmision, false);
                                                  
                                                        var vFacturaEmitidaDto = new FacturaEmitidaDto
                                                        {
                                                            FacturaCabeceraId = vGrabacionFacturaDto.FacturaCabeceraId,
                                                            SucursalId = vGrabacionFacturaDto.SucursalId,
                                                            Impresion = true
                                                        };
                                                        // _FacturaEmitidaDto now holds only the two IDs and
                                                        // the printed flag. It replaces the fuller row that
                                                        // was passed to UpdateFacEmitida.
                                                        _FacturaEmitidaDto = vFacturaEmitidaDto;
                                                        // The printed flag is stored on the emitted invoice
                                                        // before the e-mail is sent.
                                                        resultadoDto = _GestorFacturas.UpdateFacEmitidaImpresion(_FacturaEmitidaDto);
                                                        string vFecha = vGrabacionFacturaDto.Fecha.ToString("yyyyMMdd");
                                                        string vNroFactura = vGrabacionFacturaDto.NumeroFactura.ToString();
                                                        string NroAutFactura = vGrabacionFacturaDto.NroAutorizacion;
                                                        string RazonSocial = vGrabacionFacturaDto.NombreRazonSocial.ToString();
                                                        // The second column of the branch row appears again
                                                        // here, this time in the e-mail body. An empty
                                                        // branch table throws and ends the sale through the
                                                        // per-company catch.
                                                        string FecDosificacion = dtSucursal.Rows[0][1].ToString();
                                                        string vFechaGen = vGrabacionFacturaDto.Fecha.ToString();

                                                        //Envia correo de factura electrónica que se emitio si ingreso mail electrónico
                                                        if (!string.IsNullOrEmpty(txtEmail.Text))
                                                        {
                                                            // The XML and the PDF share one base name: a folder
                                                            // named by the saved date as yyyyMMdd, then the
                                                            // saved authorization, an underscore and the number.
                                                            // For example, authorization A and number 15 give
                                                            // A_15.xml and A_15.pdf in that folder.
                                                            string vDireccion =
                                                                Principal.WC_DIR_COPIA + "\\" + vFecha + "\\" + NroAutFactura + "_" +
                                                                vNroFactura + ".xml";
                                                            // File.CreateText overwrites an existing file with
                                                            // the same authorization and number, and it throws
                                                            // if the date folder does not exist.
                                                            StreamWriter sw = File.CreateText(vDireccion);
                                                            // The writer is closed before the path is passed to
                                                            // EnviaMailSfe, so the XML text is fully written to
                                                            // the file by then.
                                                            sw.Write(resXML);
                                                            sw.Close();
                                                            string vRutPdf = Principal.WC_DIR_COPIA + "\\" + vFecha + "\\" + NroAutFactura +
                                                                             "_" + vNroFactura + ".pdf";
                                                            // The sender, password, host and port come from
                                                            // Principal configuration, and the recipient is the
                                                            // trimmed address from txtEmail. The body lists the
                                                            // customer name, number and emission time, followed
                                                            // by the company and the dosage value.
                                                            CommonClass.Funciones.EnviaMailSfe(
                                                                "\n          " + RazonSocial + " \n\nLa empresa " + EmpresaImp + " ha generado su factura. \n     Razón Social: " + RazonSocial + "\n     Nro.: " + vNroFactura + " \n     Fecha Emisión:  " + vFechaGen, EmpresaImp + "\n" + FecDosificacion + "\n\n", ConfigControlador.ObtieneFechaHoraServidor(),
                                                                Principal.WC_MAIL_DE, txtEmail.Text.Trim(), "Factura Electronica Emitida",
                                                                Principal.WC_PASS_MAIL, Principal.WC_HOST_SMPT, Principal.WC_MAIL_PUERTO, vRutPdf
                                                                , vDireccion);
                                                        }
                                                    }
                                                  
                                                }
                                                else
                                                {
                                                    double vDescuentoCentralD;
                                                     vDescuentoCentralD=_ImprimirBoucherParaVale ? _ValesEmpresas + _DescuentoEmpresa : _DescuentoEmpresa;
                                                    double vSumaValeCentral = _ImprimirBoucherParaVale ? 0 : _ValesEmpresas;
                                                    // For several companies, change is given only if the
                                                    // company collected cash or card. CambioEmpresa
                                                    // holds this company's share.
                                                    double vCambioCentral = (_CobradoEmpresas > 0 || _TarjetaEmpresa > 0) ? CambioEmpresa : 0;
                                                    // For several companies this branch builds the print
                                                    // data and sets the printed flag, but it sends no
                                                    // e-mail, not even when an address was entered.
                                                    if (Principal.ActivaSFE)
                                                    {
                                                        datosComplementoImpresion = new DatosComplementoImpresionDto
                                                        {
                                                            Anulado = false,
                                                            Comanda = vGrabacionFacturaDto.Comanda, //valores funciones
                                                            Copia = false,
                                                            Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                            ImprimeHora = true,
                                                            NombreEmpresa = EmpresaImp,
                                                            PuntoVenta = _PuntoV,
                                                            ReimprimirFactura = false,
                                                            UrlParaQr = Principal.WN_CODAMBIENTE == 1 ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                            DescuentoAdicional = _DescuentoAdicional
                                                        };
                                                        vImpresionFacturaPocoDto = CommonClass.Funciones.ImpresionFacturaSfe(vFacturaIce, Principal.DatosEmpresaDto, Principal.DatosSucursalDto,
                                                        datosComplementoImpresion, Principal.HomologacionUnidadDescripcionDtos, Principal._ObtenerUnidadesConProductoDtos, _FuenteFactura, _TipoEmision, false);
                                                        var vFacturaEmitidaDto = new FacturaEmitidaDto
                                                        {
                                                            FacturaCabeceraId = vGrabacionFacturaDto.FacturaCabeceraId,
                                                            SucursalId = vGrabacionFacturaDto.SucursalId,
                                                            Impresion = true
                                                        };
                                                        _FacturaEmitidaDto = vFacturaEmitidaDto;
                                                        resultadoDto = _GestorFacturas.UpdateFacEmitidaImpresion(_FacturaEmitidaDto);
                                                    }
                                                 
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // From here on the invoice counts as rejected. It is
                                        // annulled locally, and the print and voucher steps are
                                        // skipped.
                                        vFacturaNoSigue = false;
                                        //FacturaRechazada
                                        var anulaFacturaDto = new AnulaFacturaDto
                                        {
                                            SucursalId = vGrabacionFacturaDto.SucursalId,
                                            FacturaCabeceraId = vGrabacionFacturaDto.FacturaCabeceraId,
                                            FechaAnulacion = ConfigControlador.ObtieneFechaHoraServidor(),
                                            cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                            Motivo = "SIAT no recepciono la factura",
                                            CodUsuario = Principal.idUsuarioPrincipal
                                        };
                                        // The rejected invoice is annulled with the same reason
                                        // text used in the save failure, and with the server's
                                        // date and time.
                                        var resultadoDtoEmitida = _GestorAnulaFactura.Insert(anulaFacturaDto);
                                        // A null response is replaced with a failure object so the
                                        // logging below always has a message.
                                        if (res == null)
                                        {
                                            res = new FacturaResponseDto
                                            {
                                                correcto = false,
                                                notificacion = "ERROR res:null  if res.correcto",
                                                datoAdicional = null
                                            };
                                        }
                                        if (res.datoAdicional != null)
                                        {
                                            string vRes = ((dynamic)res.datoAdicional).ToString();
                                            // For example, a reply text like
                                            // {"mensajesList":[...]} has "[" at an index above 0,
                                            // so the list is parsed. A text that starts with "["
                                            // gives index 0, and a text without it gives -1. Both
                                            // of those fall to the generic message.
                                            var vEsDescripcion = vRes.IndexOf("[");

                                            // The error list is parsed only when "[" appears after
                                            // the first character. If the text starts with "[", it
                                            // gets the generic message instead.
                                            if (vEsDescripcion > 0)
                                            {
                                                var datosAdicional = CommonClass.Json.SerializarJson.DesSerializar<DatosAdicionalError2Dto>(vRes);
                                                string msgDesc = "";
                                                vFacturaNoSigue = false;
                                                // Each message from the service is shown in its own
                                                // dialog.
                                                foreach (var msg in datosAdicional.mensajesList)
                                                {
                                                    msgDesc += msg.descripcion;
                                                    MessageBox.Show(msg.descripcion + ".\nLa factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                }
                                            }
                                            else
                                            {

                                                vFacturaNoSigue = false;
                                                MessageBox.Show("La factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }

                                            // This log entry uses Proceso 2, with fixed text in
                                            // the Cuf column and the whole reply as the message,
                                            // after the messages have been shown.
                                            var facSeguimientoLogDto4 = new FacSeguimientoLogDto
                                            {
                                                SucursalId = Convert.ToInt32(_CodSuc),
                                                NumeroFactura = Convert.ToInt32(vNumeroFactura),
                                                Proceso = 2,
                                                Cuf = "res: la factura no se imprimio  error:correcto false",
                                                mensaje = res
                                            };
                                            var resultadoDto4 = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto4);
                                        }
                                        else
                                        {
                                            vFacturaNoSigue = false;
                                            // With no extra data, the log notes that no error
                                            // message came back, and the user is shown error code
                                            // -1 in the dialog below.
                                            var facSeguimientoLogDto5 = new FacSeguimientoLogDto
                                            {
                                                SucursalId = Convert.ToInt32(_CodSuc),
                                                NumeroFactura = Convert.ToInt32(vNumeroFactura),
                                                Proceso = 2,
                                                Cuf = "res: SIAT no damensaje de error",
                                                mensaje = res
                                            };
                                            var resultadoDto5 = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto5);
                                            MessageBox.Show("Impuestos Internos no proporciono datos sobre el error. Codigo de Error -1.\nLa factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                        }
                                    }
                                }
                            }
                        }
                        int cont1 = 0;
                        // On the electronic path, resultadoDto now holds the result of the last
                        // update. On the older path the insert must have returned a row.
                        if (vFacturaNoSigue && (ActivaSFE ? resultadoDto.Success == 0 : DtMensajerosCafc.Rows.Count > 0))
                        {
                            // The branch rows fetched here are read only by the older print calls.
                            // The electronic prints above used their own branch table.
                            DataTable dtSucursalII = null;
                            if (!ActivaSFE)
                            {
                                // On the older path, the stored procedure's first row gives the
                                // order number in column 1, the invoice number in column 2, the
                                // time in column 8 and the promotion flag in column 9.
                                _FacturaPantalla = int.Parse(DtMensajerosCafc.Rows[0][2].ToString());
                                NumComanda = int.Parse(DtMensajerosCafc.Rows[0][1].ToString());
                                _HoraFactura = Convert.ToDateTime(DtMensajerosCafc.Rows[0][8].ToString());
                                ImprimeMensajePromo =
                                    Convert.ToBoolean(DtMensajerosCafc.Rows[0][9].ToString());
                                cont1 = 0;
                            }
                            // This block compares against vTitulo1Empresa. The electronic block
                            // above used _NombreEmpresaPrincipal to choose the branch query.
                            if (EmpresaImp == vTitulo1Empresa)
                                dtSucursalII = _FacturarControlador.ObtieneSucII(_CodSuc);
                            else
                                dtSucursalII = _FacturarControlador.ObtieneSucII(_CodSuc, NitEmpresa);
                            // From the dosage query's first row, columns 0 and 3 are passed to the
                            // prints as text and column 1 is parsed as a date. An empty result
                            // throws during printing.
                            DataTable dtDosific = _FacturarControlador.ObtieneDosificacion(_CodSuc, NroAutoFactura);
                            // The first cell of this result is passed to the prints as the user's
                            // name. The voucher slip further down queries it again.
                            DataTable dtNombre = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                            DataTable dtDetalle;
                            // Restaurants build the detail with the Alratia variant, which also
                            // reads the saved detail table.
                            if (WL_RESTAURANTE)
                            {
                                if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                    dtDetalle = CrearDetalleAlratia(_DgwDatos, dtFactDet, true);
                                else
                                    dtDetalle = CrearDetalleAlratia(_DgwDatos, dtFactDet, false);
                            }
                                
                            else
                            {
                                if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                    dtDetalle = CrearDetalle(_DgwDatos, true);
                                else
                                    dtDetalle = CrearDetalle(_DgwDatos, false);
                            }
                                
                            // The address and phone read from configuration go into the
                            // single-company prints and the non-thermal prints. The multi-company
                            // thermal print uses _DireccionCentral and _TelefonoCentral instead.
                            string vDireccion = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
                            string vFono = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));
                            DataTable dtImpreso = new DataTable();
                            // cont stays 0 in this block and is written as NUM_CANJE on every
                            // redeemed voucher.
                            int cont = 0;

                            // WN_FACFUEN must be an integer, or the conversion throws.
                            int wParam = Convert.ToInt32((CommonClass.Funciones.ObtieneValorConfig("WN_FACFUEN", Principal.ListaConfig)).ToString().Trim());

                            // Both flags are compared as text. Only the exact text "True" turns
                            // sales notes on, and the gloss flag is passed to the print unchanged.
                            string vNotaVenta = (CommonClass.Funciones.ObtieneValorConfig("WL_NOTAVENTA", Principal.ListaConfig)).ToString().Trim();
                            string vGlosao = (CommonClass.Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig)).ToString().Trim();



                            // With sales notes on, nothing is printed here.
                            if (vNotaVenta == "True")
                            {
                            }
                            else
                            {
                                var vImpresionFacturaPocoDto = new FacturaImpresionDto();
                                if (_ImpTermica)
                                {
                                    // The single-company print passes the whole-sale cash, card,
                                    // receivables and change and the form's ICE text. The
                                    // multi-company prints pass this company's shares and
                                    // _IceMontoEmpresa instead.
                                    if (contadorEmpresas == 1)
                                    {
                                        //Se agrego el descuento para que imprima en la lista y no se resto
                                        double vDescuentoCentralD = _ImprimirBoucherParaVale ? vSumaVale + vDescuentoCentral : vDescuentoCentral;
                                        double vSumaValeCentral = _ImprimirBoucherParaVale ? 0 : vSumaVale;
                                        double vCambioCentral = (vSumaEfectivo > 0 || vSumaTarjeta > 0) ? Convert.ToDouble(TipoDouble(Cambio_Descuento.Text)) : 0;
                                        if (!Principal.ActivaSFE)
                                        {
                                            // The older thermal print uses the voucher sum plus
                                            // the central discount as its discount argument.
                                            dtImpreso = CommonClass.Funciones.ImprimirFactura(dtSucursalII.Rows[0][0].ToString(), dtSucursalII.Rows[0][1].ToString(),
                                            dtSucursalII.Rows[0][2].ToString(), dtDosific.Rows[0][0].ToString(), NitEmpresa,
                                            int.Parse(DtMensajerosCafc.Rows[0][2].ToString()), NroAutoFactura,
                                            DateTime.Parse(DtMensajerosCafc.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false,
                                            _FechaHoraServidor, DtMensajerosCafc.Rows[0][0].ToString(),
                                            DateTime.Parse(dtDosific.Rows[0][1].ToString()), dtNombre.Rows[0][0].ToString(),
                                            int.Parse(DtMensajerosCafc.Rows[0][1].ToString()), dtDetalle, vSumaEfectivo,
                                            vSumaVale + vDescuentoCentral,
                                            vSumaTarjeta,
                                            TipoDouble(Cambio_Descuento.Text),
                                            vSumaCuentasxCobrar,
                                            _PuntoV, NombreDescuento, EmpresaImp, vTitulo1Empresa, _ActvidadEconomica, vDireccion,
                                            vFono, dtDosific.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero),
                                            wParam, vGlosao, false, _UsarICE, Convert.ToDouble(txtIce.Text), _HoraFactura, _ImprimeHoraFactura,
                                            0, false);
                                        }
                                        // On the thermal path the digital copy is made only on the
                                        // older path, from the table returned by the print call.
                                        if (!Principal.ActivaSFE) generaCopiaDigital(DtMensajerosCafc, NroAutoFactura, dtImpreso);
                                    }
                                    else
                                    {
                                        double vDescuentoCentralD;
                                        // For example, with 30 in vouchers, a company discount of
                                        // 10 and the voucher slip on, the print receives a
                                        // discount of 40 and a voucher amount of 0. With the slip
                                        // off, it receives 10 and 30.
                                        vDescuentoCentralD=_ImprimirBoucherParaVale ? _ValesEmpresas + _DescuentoEmpresa : _DescuentoEmpresa;
                                        double vSumaValeCentral = _ImprimirBoucherParaVale ? 0 : _ValesEmpresas;
                                        double vCambioCentral = (_CobradoEmpresas > 0 || _TarjetaEmpresa > 0) ? CambioEmpresa : 0;
                                        if (!Principal.ActivaSFE)
                                        {
                                            // A company paid only by receivables or card prints
                                            // zero cash and zero change.
                                            if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0)
                                                dtImpreso = CommonClass.Funciones.ImprimirFactura(dtSucursalII.Rows[0][0].ToString(), dtSucursalII.Rows[0][1].ToString(),
                                                dtSucursalII.Rows[0][2].ToString(), dtDosific.Rows[0][0].ToString(), NitEmpresa,
                                                int.Parse(DtMensajerosCafc.Rows[0][2].ToString()), NroAutoFactura,
                                                DateTime.Parse(DtMensajerosCafc.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false,
                                                _FechaHoraServidor, DtMensajerosCafc.Rows[0][0].ToString(),
                                                DateTime.Parse(dtDosific.Rows[0][1].ToString()), dtNombre.Rows[0][0].ToString(),
                                                int.Parse(DtMensajerosCafc.Rows[0][1].ToString()), dtDetalle, 0,
                                                vDescuentoCentralD,
                                                _TarjetaEmpresa,
                                                0,
                                                _CxCobrarEmpresa, _PuntoV, NombreDescuento, EmpresaImp, _NombreEmpresaPrincipal, ActEconomica,
                                                _DireccionCentral, _TelefonoCentral, dtDosific.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero),
                                                _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura,
                                                vSumaValeCentral, false);
                                            else
                                                dtImpreso = CommonClass.Funciones.ImprimirFactura(dtSucursalII.Rows[0][0].ToString(), dtSucursalII.Rows[0][1].ToString(),
                                                dtSucursalII.Rows[0][2].ToString(), dtDosific.Rows[0][0].ToString(), NitEmpresa,
                                                int.Parse(DtMensajerosCafc.Rows[0][2].ToString()), NroAutoFactura,
                                                DateTime.Parse(DtMensajerosCafc.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false,
                                                _FechaHoraServidor, DtMensajerosCafc.Rows[0][0].ToString(),
                                                DateTime.Parse(dtDosific.Rows[0][1].ToString()), dtNombre.Rows[0][0].ToString(),
                                                int.Parse(DtMensajerosCafc.Rows[0][1].ToString()), dtDetalle, _CobradoEmpresas,
                                                _ValesEmpresas + _DescuentoEmpresa,
                                                _TarjetaEmpresa,
                                                vCambioCentral,
                                                _CxCobrarEmpresa, _PuntoV, NombreDescuento, EmpresaImp, _NombreEmpresaPrincipal, ActEconomica,
                                                _DireccionCentral, _TelefonoCentral, dtDosific.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero),
                                                _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura,
                                                vSumaValeCentral, false);
                                        }
                                        if (!Principal.ActivaSFE) generaCopiaDigital(DtMensajerosCafc, NroAutoFactura, dtImpreso);
                                    }
                                }
                                else if (DtMensajerosCafc.Rows.Count > 0)
                                {
                                    // Non-thermal printing runs only when the older insert
                                    // returned a row. An electronic invoice with no such row
                                    // prints nothing here.
                                    if (contadorEmpresas == 1)
                                    {
                                        //Se agrego el descuento para que imprima en la lista y no se resto
                                        double vDescuentoCentralD = _ImprimirBoucherParaVale ? vSumaVale + vDescuentoCentral : vDescuentoCentral;
                                        double vSumaValeCentral = _ImprimirBoucherParaVale ? 0 : vSumaVale;
                                        double vCambioCentral = (vSumaEfectivo > 0 || vSumaTarjeta > 0) ? Convert.ToDouble(TipoDouble(Cambio_Descuento.Text)) : 0;
                                        // ImprimirFactura36 is the non-thermal layout. Its digital
                                        // copy is made below for every company.
                                        dtImpreso = CommonClass.Funciones.ImprimirFactura36(dtSucursalII.Rows[0][0].ToString(), dtSucursalII.Rows[0][1].ToString(),
                                        dtSucursalII.Rows[0][2].ToString(), dtDosific.Rows[0][0].ToString(), NitEmpresa,
                                        int.Parse(DtMensajerosCafc.Rows[0][2].ToString()), NroAutoFactura,
                                        DateTime.Parse(DtMensajerosCafc.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false,
                                        _FechaHoraServidor, DtMensajerosCafc.Rows[0][0].ToString(),
                                        DateTime.Parse(dtDosific.Rows[0][1].ToString()), dtNombre.Rows[0][0].ToString(),
                                        int.Parse(DtMensajerosCafc.Rows[0][1].ToString()), dtDetalle, vSumaEfectivo,
                                        vSumaVale + vDescuentoCentral,
                                        vSumaTarjeta,
                                        TipoDouble(Cambio_Descuento.Text),
                                        vSumaCuentasxCobrar,
                                        _PuntoV, NombreDescuento, EmpresaImp, vTitulo1Empresa, _ActvidadEconomica, vDireccion,
                                        vFono, dtDosific.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero),
                                        wParam, vGlosao, false, _UsarICE, Convert.ToDouble(txtIce.Text), _HoraFactura, _ImprimeHoraFactura,
                                        0, false);
                                    }
                                    else
                                    {
                                        // In the multi-company non-thermal layout, a company with
                                        // receivables or card prints zero cash, and any other
                                        // company prints _AnotadoEmpresa as cash. Change is always
                                        // 0 in both cases.
                                        if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0)
                                            dtImpreso = CommonClass.Funciones.ImprimirFactura36(dtSucursalII.Rows[0][0].ToString(), dtSucursalII.Rows[0][1].ToString(),
                                            dtSucursalII.Rows[0][2].ToString(), dtDosific.Rows[0][0].ToString(), NitEmpresa,
                                            int.Parse(DtMensajerosCafc.Rows[0][2].ToString()), NroAutoFactura,
                                            DateTime.Parse(DtMensajerosCafc.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false,
                                            _FechaHoraServidor, DtMensajerosCafc.Rows[0][0].ToString(),
                                            DateTime.Parse(dtDosific.Rows[0][1].ToString()), dtNombre.Rows[0][0].ToString(),
                                            int.Parse(DtMensajerosCafc.Rows[0][1].ToString()), dtDetalle, 0,
                                            _ValesEmpresas + _DescuentoEmpresa,
                                            _TarjetaEmpresa,
                                            0,
                                            _CxCobrarEmpresa, _PuntoV, NombreDescuento, EmpresaImp, vTitulo1Empresa, _ActvidadEconomica,
                                            vDireccion, vFono, dtDosific.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero),
                                            wParam, vGlosao, false, _UsarICE, Convert.ToDouble(txtIce.Text), _HoraFactura, _ImprimeHoraFactura,
                                            0, false);
                                        else
                                            dtImpreso = CommonClass.Funciones.ImprimirFactura36(dtSucursalII.Rows[0][0].ToString(), dtSucursalII.Rows[0][1].ToString(),
                                            dtSucursalII.Rows[0][2].ToString(), dtDosific.Rows[0][0].ToString(), NitEmpresa,
                                            int.Parse(DtMensajerosCafc.Rows[0][2].ToString()), NroAutoFactura,
                                            DateTime.Parse(DtMensajerosCafc.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false,
                                            _FechaHoraServidor, DtMensajerosCafc.Rows[0][0].ToString(),
                                            DateTime.Parse(dtDosific.Rows[0][1].ToString()), dtNombre.Rows[0][0].ToString(),
                                            int.Parse(DtMensajerosCafc.Rows[0][1].ToString()), dtDetalle, _AnotadoEmpresa,
                                            _ValesEmpresas + _DescuentoEmpresa,
                                            _TarjetaEmpresa,
                                            0,
                                            _CxCobrarEmpresa, _PuntoV, NombreDescuento, EmpresaImp, vTitulo1Empresa, _ActvidadEconomica,
                                            vDireccion, vFono, dtDosific.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero),
                                            wParam, vGlosao, false, _UsarICE, Convert.ToDouble(txtIce.Text), _HoraFactura, _ImprimeHoraFactura,
                                            0, false);
                                    }
                                    // On the non-thermal path, the digital copy is made for every
                                    // invoice saved through the older path.
                                    generaCopiaDigital(DtMensajerosCafc, NroAutoFactura, dtImpreso);
                                }
                            }
                            bool vCheckVale = false;
                            string queTexto = "";
                            // Vouchers are settled only when the sale used vouchers and this
                            // company's invoice passed every check above.
                            if (_Vale)
                            {
                                //Se actualiza en PgAdministrador los datos ventaBoleto 
                                //y 
                                //Actualiza en Pg de la licoreria las facturas;
                                DataRow[] vCons = GridFValeVigente.Select("FACTURA_RESPALDO =" + 0);
                                // Only vouchers whose FACTURA_RESPALDO is still 0 are selected.
                                // With several companies, the first invoice that reaches this
                                // point claims them, and later companies find none left to mark.
                                if (vCons.Length > 0)
                                {
                                    // AcceptChanges on the whole table clears any pending row
                                    // states first, so only the rows edited below end up marked as
                                    // modified.
                                    GridFValeVigente.AcceptChanges();
                                    foreach (DataRow row in vCons)
                                    {
                                        // This takes the invoice number from DtMensajerosCafc. On
                                        // the electronic path that table can be empty, and then
                                        // the number of the saved invoice is used.
                                        row["FACTURA_RESPALDO"] = DtMensajerosCafc.Rows.Count > 0 ? int.Parse(DtMensajerosCafc.Rows[0][2].ToString()) : Convert.ToInt32(vGrabacionFacturaDto.NumeroFactura);
                                        row["NUM_AUTORIZ_FACT_EMITIDA"] = NroAutoFactura;
                                        row["COD_SUCURSAL_CANJEADO"] = _CodSuc;
                                        row["NUM_CANJE"] = cont;
                                        row["COD_USUARIO"] = Principal.idUsuarioPrincipal;
                                        // AcceptChanges followed by SetModified marks each row as
                                        // modified. That state is what the update calls below look
                                        // for.
                                        row.AcceptChanges();
                                        row.SetModified();
                                    }
                                }
                                // The vouchers are updated in the branch database first, then in
                                // the central database on the branch's server.
                                DataTable vDtFacturarExpress = _FacturarControlador.ModificaValesConFacturaSucursal(GridFValeVigente, GridFValeVigenteCodQR);
                                // The branch's server name is looked up and passed, together with
                                // _WCoi, to the central update.
                                string vServidor = _SucursalesControlador.ObtieneServidorSucursal();
                                DataTable vDtFacturarCentral = _FacturarControlador.ModificaValesConFacturaCentral(GridFValeVigente, GridFValeVigenteCodQR, _WCoi, vServidor);
                                // The voucher slip detail is built from grid1 after both database
                                // updates.
                                DataTable dt2 = CrearDetalleVale(grid1);
                                DataTable dtNombre1 = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                                string vTitu2 = (CommonClass.Funciones.ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig)).ToString().Trim();
                                if (_ImprimirBoucherParaVale)
                                {
                                    // The slip receives the first cell of the user-name query and
                                    // _FechaHoraServidor, which on the electronic path holds the
                                    // final invoice date set earlier.
                                    CommonClass.Funciones.Impresionvales(dt2, dtNombre1.Rows[0][0].ToString(), _FechaHoraServidor, vCheckVale,
                                        txtRazonSocial.Text, vTitu2);
                                }

                                // vCheckVale is never changed in this method, so the package block
                                // runs only if Impresionvales changes its value.
                                PaqueteVales = vCheckVale;
                                if (vCheckVale)
                                {
                                    // WL_PAQUETE and WL_FTP are both text flags compared with
                                    // "True". The transfer runs only when both the package flag
                                    // and vCheckVale are true.
                                    string vPaquete = (CommonClass.Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig)).ToString().Trim();
                                    if (vPaquete == "True")
                                    {
                                        string vComServidor = (CommonClass.Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig)).ToString().Trim();
                                        if (vComServidor == "True")
                                        {
                                            _TareaVales = true;
                                            // The package transfer runs on its own thread so the
                                            // sale screen is not blocked. The choice between FTP
                                            // and direct transfer depends on WL_FTP.
                                            Thread Reg = new Thread(cuentasxCobrarSSISFTP);
                                            // The thread is started and never joined. The method
                                            // goes on to set VentaConcluida while the transfer may
                                            // still be running.
                                            Reg.Start();
                                        }
                                        else {
                                            _TareaVales = true;
                                            // When WL_FTP is not "True", the direct transfer
                                            // method runs on its own thread instead, again after
                                            // _TareaVales is set.
                                            Thread Reg = new Thread(cuentasxCobrarSSIS);
                                            Reg.Start();
                                        }
                                    }
                                }
                            }

                            // VentaConcluida is overwritten for each company, so the last company
                            // that issued an invoice sets the final result.
                            VentaConcluida = true;
                        }
                        else
                        {
                            //Factura no se imprime porque hubo errores en registro en Pgdotnet o mensaje de mala conexion de SIAT post respuesta
                            if (!vFacturaNoSigue && !ActivaSFE)
                                MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");

                            VentaConcluida = false;
                        }
                    }

                }
                catch (Exception EX)
                {
                    // Any exception ends the sale. The calling express form's discounts, vouchers,
                    // table and CAFC are reset, and this form closes.
                    MessageBox.Show(EX.Message);
                    VentaConcluida = false;
                    CamFacturacionExpress.frmCamFacturacionExpress.Bs.ForeColor = Color.Black;
                    CamFacturacionExpress.frmCamFacturacionExpress.Literal.ForeColor = Color.Black;
                    CamFacturacionExpress.frmCamFacturacionExpress.label1.ForeColor = Color.Black;
                    CamFacturacionExpress.frmCamFacturacionExpress.label2.ForeColor = Color.Black;
                    // The static QR voucher value is reset to 0, so the next sale starts with no
                    // QR voucher amount.
                    ValesQR.ValorValeQR = 0;
                    CamFacturacionExpress.frmCamFacturacionExpress.Saldo.Visible = false;
                    CamFacturacionExpress.frmCamFacturacionExpress.label3.Visible = false;
                    CamFacturacionExpress.EsValeValor = false;
                    CamFacturacionExpress.frmCamFacturacionExpress.lbldescuento.Text = "0";
                    CamFacturacionExpress.frmCamFacturacionExpress.lblMontoDesc.Text = "0";
                    CamFacturacionExpress.frmCamFacturacionExpress.HabilitaBotones();
                    CamFacturacionExpress.frmCamFacturacionExpress.b9.Visible = false;
                    CamFacturacionExpress.frmCamFacturacionExpress.b5.Enabled = true;
                    CamFacturacionExpress.frmCamFacturacionExpress.b6.Enabled = true;
                    CamFacturacionExpress.frmCamFacturacionExpress.lbldescuento.Text = "0";
                    CamFacturacionExpress.frmCamFacturacionExpress.lblMontoDesc.Text = "0";
                    // grid1 on this form and on the express form are both cut back to their header
                    // row, which clears the voucher lines for the next sale.
                    grid1.Rows = 1;
                    // nroMesa 0 and dtMesa null match the no-table case, in which the older insert
                    // receives null for the table data.
                    nroMesa = 0;
                    dtMesa = null;
                    CamFacturacionExpress.frmCamFacturacionExpress.nroMesa = 0;
                    CamFacturacionExpress.frmCamFacturacionExpress.dtMesa = null;
                    CamFacturacionExpress.frmCamFacturacionExpress.grid1.Rows = 1;
                    // The express form's current-voucher tables are set to null, so the next sale
                    // cannot reuse vouchers selected for this one.
                    CamFacturacionExpress.frmCamFacturacionExpress.GridValeVigente = null;
                    CamFacturacionExpress.frmCamFacturacionExpress.GridValeVigenteCodQR = null;
                    // The CAFC code and emission date are cleared so the next sale does not reuse
                    // a contingency number.
                    CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc = null;
                    CamFacturacionExpress.frmCamFacturacionExpress.FechaEmision = null;
                    // Close ends this form, and the return that follows stops the loop, so no
                    // later company is issued.
                    Close();
                    return;
                }
            }
        }
    }
}
