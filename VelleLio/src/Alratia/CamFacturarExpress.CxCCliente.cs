/*
 * Completes a sale with a customer credit part and produces one invoice for each issuing row in
 * dtDosificacion. The sale-wide payment totals are computed once. Each row then gets its own
 * products in _DgwDatos and its FACTUR tables through llenarFactur. A row is stored through
 * InsertaFactur when electronic invoicing is off, or when a third-party NIT falls outside it.
 * Otherwise llenarFactur's DTOs get a date, a number, a CUF and the XML, and are then stored, sent
 * to the tax service, and printed or annulled. A second stage sets the screen values and prints
 * non-electronic invoices and the credit slip. Fields such as fechaSin, res and _FechaHoraServidor
 * carry over from one row to the next.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Data.SqlClient;
using iTextSharp.text.pdf;
using DataAccessLayer;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using CommonClass.Json;

namespace VelleLio.Alratia
{
    public partial class CamFacturarExpress : Form
    {

        /// <summary>
        /// Reads the sale from Grilla and the form's boxes, and expects dtDosificacion,
        /// contadorEmpresas, tipoventa and CodCxC to be set already. The only early return is the
        /// control-date check. It leaves the method, so any companies after that row get no
        /// invoice, while invoices already stored for earlier rows stay stored. A missing CUF or
        /// XML throws, and so does a failed local store. Those exceptions reach the caller with
        /// VentaConcluida untouched. VentaConcluida is written only by the second stage of each
        /// company that sold something.
        /// </summary>
        private void CxCCliente()
        {
            // The discount is the gross total minus the net total, for example 120.00 - 100.00 =
            // 20.00. With one company this whole amount goes into FACTUR.
            double descuento = TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text);
            // This code is passed as COD_DESCUENTO to llenarFactur for every company's row, so
            // each invoice of the sale carries the same code or none.
            string tablaDesc = "";
            // The discount code is attached only when a percentage discount is entered. Otherwise
            // tablaDesc stays empty, even if descuento is non-zero.
            if (CommonClass.Funciones.TipoDouble(Porcentaje.Text) > 0)
            {
                // CodigoDescuento keeps whatever was chosen in Descuentos. Because of the
                // percentage test above, a fixed-amount discount leaves the rows without a code.
                tablaDesc = CodigoDescuento;
            }



            // Loads the vouchers from the configured accounting setting before any voucher total
            // is summed below.
            datosVales(Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig)));
            // Every sale in this flow is recorded under the fixed client code "0001". The credit
            // customer is carried separately through CodCxC and the credit slip.
            Cod_Cliente = "0001";
            // The two client code fields are kept equal. llenarFactur writes Cod_Cliente into both
            // the COD_CLIENTE column and FacturDto.CodCliente.
            _CodCliente = Cod_Cliente;

            // The sale-wide payment totals are computed once, before the per-company loop. Each
            // company then receives its share through llenarDatosProductosporEmpresa.
            double totalVales = SumaMontoVales();// MONTO DEL VALE PARA CADA EMPRESA EN LA FACTURA
            // Each of these four sums is taken once for the whole sale.
            // llenarDatosProductosporEmpresa receives the card, credit and voucher totals to share
            // among companies. With a single company they are copied directly into the per-company
            // fields after that call.
            double montoTarjetaTotal = sumaMontoTarjeta();// MONTO DE TARJETA(PARRA CADA EMPRESA) EN LA FACTURA
            // The cash total is not split per company. It goes unchanged as EFECTIVO to every
            // llenarFactur call and to the single-company print calls.
            double montoEfectivoTotal = sumaMontoEfectivo();
            // The credit total also decides the printed credit amount for a single company, and it
            // is what llenarFactur's credit branches read through _CxCobrarEmpresa.
            double montocxc = sumaMontoCuentasxCobrar();// MONTO CUENTA POR COBRAR(PARRA CADA EMPRESA) EN LA FACTURA

            // When a contingency CAFC code is set, the issuing data is reloaded for the branch
            // with the flag true before the companies are iterated.
            if (ActivaSFE && !string.IsNullOrEmpty(CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc))dtDosificacion = _InicioFacturacionControlador.ObtieneDosificacion(_CodSuc, true);

            // Computed once, outside the loop, so that every company is compared against the same
            // value at the credit slip step and only one of them prints the slip.
            string empresaRecibo = EmpresaDelRecibo();

            // Each issuing row produces its own invoice, so a single sale can produce several
            // invoices.
            foreach (DataRow drdoc in dtDosificacion.Rows)
            {
                // The per-company accumulators are reset so that amounts from the previous company
                // do not carry into this one. llenarDatosProductosporEmpresa fills them again.
                _DescuentoEmpresa = 0;
                _AnotadoEmpresa = 0;
                _CobradoEmpresas = 0;
                // A stale credit amount would matter here. llenarFactur uses _CxCobrarEmpresa to
                // pick Cambio, CuentasXCobrar and the client code of the electronic DTOs. A
                // leftover value from the previous company would make a cash-only company look
                // like a credit sale.
                _CxCobrarEmpresa = 0;
                _TarjetaEmpresa = 0;
                _ValesEmpresas = 0;


                // The row's NIT is used only for third-party billing. Otherwise every invoice is
                // issued under the branch's own company NIT.
                string nit = drdoc["NIT"].ToString();
                if (!_FactTercero) {
                    nit = _NitEmpresa;
                }

                // Despite its name, this holds the row's NUM_AUTORIZACION. It is passed as the
                // authorization number to llenarFactur, to the detail builders, to InsertaFactur,
                // to ObtieneNumFactura and to ObtieneDosificacion. It also names the copy files.
                string nrofact = drdoc["NUM_AUTORIZACION"].ToString();
                // EMPRESA is compared with titulo1 to choose the branch-data lookup, and with
                // empresaRecibo to decide who prints the credit slip. It is also printed as the
                // company name and used in the customer e-mail.
                string EMPRESA = drdoc["EMPRESA"].ToString();
                // The row's economic activity is passed only to the multi-company ImprimirFactura
                // calls. The other print calls use _ActvidadEconomica.
                string ACTECONOM = drdoc["ACTECONOM"].ToString();
                // titulo1 is read from configuration on each pass. It goes to the single-company
                // and ImprimirFactura36 calls, and an EMPRESA equal to it uses ObtieneSucII
                // without a NIT.
                string titulo1 = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));


                // The company grid is reset to 14 columns and one row, which is the header row,
                // before this company's products are loaded. Rows > 1 therefore means this company
                // sold something.
                _DgwDatos.Cols = 14;
                _DgwDatos.Rows = 1;

                // Receives this row's NIT, which is the branch NIT unless third-party billing is
                // on, together with the sale-wide totals and the discount. It fills _DgwDatos and
                // the per-company fields reset above. Everything below reads those outputs, and
                // the Rows > 1 test further down depends on the rows it adds.
                llenarDatosProductosporEmpresa(nit, montoTarjetaTotal, montocxc, totalVales, descuento);

                // With a single company, that company takes the full credit, card and voucher
                // totals instead of a prorated share.
                if (contadorEmpresas == 1)
                {
                    _CxCobrarEmpresa = montocxc;
                    _TarjetaEmpresa = montoTarjetaTotal;
                    _ValesEmpresas = totalVales;
                }

                //FACTUR
                DataTable _FACTUR = _TransferenciaControlador.FACTURDataTable();
                // With a single company, FACTUR gets the whole sale discount. With several
                // companies it gets only the share assigned to this company.
                if (contadorEmpresas == 1) llenarFactur(descuento, tablaDesc, montoEfectivoTotal, nrofact, _FACTUR);
                else llenarFactur(_DescuentoEmpresa, tablaDesc, montoEfectivoTotal, nrofact, _FACTUR);

                //FEACTUR_DETALLE
                DataTable _FACTUR_DETALLE = _TransferenciaControlador.FACTUR_DETALLEDataTable();
                // With several companies the detail tables are built from the per-company grid.
                // With one company they are built from the main sale grid.
                if (contadorEmpresas > 1) llenaFacturDetalle(nrofact, _FACTUR_DETALLE, _DgwDatos);
                else llenaFacturDetalle(nrofact, _FACTUR_DETALLE, Grilla);

                //FACTUR_DETALLE_PRECIO_DETALLE
                DataTable _FACTUR_DETALLE_PRECIO_DETALLE = _TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable();
                if (contadorEmpresas > 1) llenaFacturDetallePrecioDetalle(nrofact, _FACTUR_DETALLE_PRECIO_DETALLE, _DgwDatos);
                else llenaFacturDetallePrecioDetalle(nrofact, _FACTUR_DETALLE_PRECIO_DETALLE, Grilla);

                //FACTUR_DETALLE_COMBO_ESPECIAL
                DataTable _FACTUR_DETALLE_COMBO_ESPECIAL = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                if (contadorEmpresas > 1) llenaFacturDetalleComboEspecial(nrofact, _FACTUR_DETALLE_COMBO_ESPECIAL, _DgwDatos);
                else llenaFacturDetalleComboEspecial(nrofact, _FACTUR_DETALLE_COMBO_ESPECIAL, Grilla);

                //MATERIAL_USO_PRODUCCION_TEMPORAL
                DataTable _MATERIAL_USO_PRODUCCION_TEMPORAL = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                // Material use follows the same grid choice as the details. The filled table
                // reaches storage only through the InsertaFactur calls.
                if (contadorEmpresas > 1) llenarMaterialUsoProduccion(_MATERIAL_USO_PRODUCCION_TEMPORAL, _DgwDatos);
                else llenarMaterialUsoProduccion(_MATERIAL_USO_PRODUCCION_TEMPORAL, Grilla);



                // A company with no product rows beyond the header gets no invoice, no tax
                // registration and no print.
                if (_DgwDatos.Rows > 1)
                {
                    // Replaced in the electronic path by an object that points at the shared
                    // header and detail lists. The thermal print calls pass this object.
                    FacturaConIceDto factura = new FacturaConIceDto();                   
                    // Starts as an empty result. The third-party InsertaFactur branch never
                    // replaces it, so in that case the second stage reads Success from this
                    // initial object.
                    ResultadoDto resultado = new ResultadoDto();
                     
                    // Starts with no rows. In the electronic path nothing fills it, so the tests
                    // that pair dtingreso.Rows.Count > 0 with resultado.Success rely on resultado
                    // there.
                    DataTable dtingreso = new DataTable();
                    // Replaced by the first stored row that InsertIceSecInv returns. Its ids,
                    // number, comanda and dates feed the annulment, the printing, the screen
                    // values and the copy file names.
                    GrabacionFacturaDto respFacturaOffline = new GrabacionFacturaDto();
                    GrabacionFacturaDto respFacturaOnline = new GrabacionFacturaDto();
                    // Filled only in the electronic path. It becomes the header number, and it is
                    // converted with Convert.ToInt32 for the CUF request, the buy-sell header and
                    // every log entry.
                    string _NroFacturaSIN = "";
                    // These flags start optimistic. Any failure below clears _RegistraFactura, and
                    // the later printing steps check it.
                    bool _RegistraFactura = true;
                    // Becomes the emitted record's TipoEmision (1 or 2) and EnviadoSin flag. Every
                    // path that switches _TipoEmision to 2 also clears this flag, so the two stay
                    // consistent.
                    bool _EnviarSiat = true;

                    // The default is online emission (1). Every path below that cannot reach the
                    // tax service switches it to offline (2) and clears _EnviarSiat.
                    _TipoEmision = 1;

                    // Without electronic invoicing the sale is stored only through InsertaFactur.
                    // The table overload is used when a table number is set.
                    if (!ActivaSFE)
                    {
                        // A single company stores the form's net total. Several companies store
                        // only the amount charged to this company.
                        if (contadorEmpresas == 1)
                            if (nroMesa == 0) 
                                dtingreso = _FacturarControlador.InsertaFactur(_FACTUR, _FACTUR_DETALLE, nrofact, _CodSuc,
                                    CommonClass.Funciones.TipoDouble(Total_Neto.Text), numero_4.Text, _Vale, _MATERIAL_USO_PRODUCCION_TEMPORAL,
                                    EstadisticaPresas(Grilla), 0, 0, _FACTUR_DETALLE_COMBO_ESPECIAL, _FACTUR_DETALLE_PRECIO_DETALLE);
                            else
                                 dtingreso = _FacturarControlador.InsertaFactur(_FACTUR, _FACTUR_DETALLE, nrofact, _CodSuc,
                                    CommonClass.Funciones.TipoDouble(Total_Neto.Text), numero_4.Text, _Vale, _MATERIAL_USO_PRODUCCION_TEMPORAL,
                                    EstadisticaPresas(Grilla), 0, 0, _FACTUR_DETALLE_COMBO_ESPECIAL, _FACTUR_DETALLE_PRECIO_DETALLE, false, false, "", dtMesa);
                        else
                            if (nroMesa == 0) dtingreso = _FacturarControlador.InsertaFactur(_FACTUR, _FACTUR_DETALLE, nrofact, _CodSuc,
                                _CobradoEmpresas, numero_4.Text, _Vale, _MATERIAL_USO_PRODUCCION_TEMPORAL,
                                EstadisticaPresas(this._DgwDatos), 0, 0, _FACTUR_DETALLE_COMBO_ESPECIAL, _FACTUR_DETALLE_PRECIO_DETALLE);
                                else dtingreso = _FacturarControlador.InsertaFactur(_FACTUR, _FACTUR_DETALLE, nrofact, _CodSuc,
                                _CobradoEmpresas, numero_4.Text, _Vale, _MATERIAL_USO_PRODUCCION_TEMPORAL,
                                EstadisticaPresas(this._DgwDatos), 0, 0, _FACTUR_DETALLE_COMBO_ESPECIAL, _FACTUR_DETALLE_PRECIO_DETALLE, false, false, "", dtMesa);


                    }
                    else
                    {
                        // A third-party NIT that differs from the company NIT is stored through
                        // the non-electronic InsertaFactur when electronic invoicing is not
                        // enabled for third parties.
                        if (!Principal.WL_FACTERCERSFE && Principal.WL_FACT_TERCERO && nit != _NitEmpresa)
                        {
                                    // The same four-way choice as in the non-electronic branch,
                                    // with the table test written as nroMesa != 0 first.
                                    // Afterwards dtingreso holds the stored row, and the second
                                    // stage reads its columns for the screen and print values.
                                    if (contadorEmpresas == 1)
                                        if (nroMesa != 0)
                                            dtingreso = _FacturarControlador.InsertaFactur(_FACTUR, _FACTUR_DETALLE, nrofact,
                                                                                                   _CodSuc,
                                                                                                   CommonClass.Funciones
                                                                                                               .TipoDouble
                                                                                                       (
                                                                                                           Total_Neto.Text
                                                                                                       ), numero_4.Text,
                                                                                                   _Vale,
                                                                                                   _MATERIAL_USO_PRODUCCION_TEMPORAL,
                                                                                                   EstadisticaPresas
                                                                                                       (Grilla),
                                                                                                   0, 0,
                                                                                                   _FACTUR_DETALLE_COMBO_ESPECIAL,
                                                                                                   _FACTUR_DETALLE_PRECIO_DETALLE,
                                                                                                   false, false, "", dtMesa);
                                        else
                                            dtingreso = _FacturarControlador.InsertaFactur(_FACTUR, _FACTUR_DETALLE, nrofact,
                                                _CodSuc,
                                                CommonClass.Funciones
                                                    .TipoDouble
                                                (
                                                    Total_Neto.Text
                                                ), numero_4.Text,
                                                _Vale,
                                                _MATERIAL_USO_PRODUCCION_TEMPORAL,
                                                EstadisticaPresas
                                                    (Grilla),
                                                0, 0,
                                                _FACTUR_DETALLE_COMBO_ESPECIAL,
                                                _FACTUR_DETALLE_PRECIO_DETALLE);

                                    else if (nroMesa != 0)
                                        dtingreso = _FacturarControlador.InsertaFactur(_FACTUR, _FACTUR_DETALLE, nrofact,
                                                                                                   _CodSuc,
                                                                                                   _CobradoEmpresas,
                                                                                                   numero_4.Text, _Vale,
                                                                                                   _MATERIAL_USO_PRODUCCION_TEMPORAL,
                                                                                                   EstadisticaPresas
                                                                                                       (_DgwDatos),
                                                                                                   0, 0,
                                                                                                   _FACTUR_DETALLE_COMBO_ESPECIAL,
                                                                                                   _FACTUR_DETALLE_PRECIO_DETALLE, false, false, "", dtMesa);
                                    else
                                        dtingreso = _FacturarControlador.InsertaFactur(_FACTUR, _FACTUR_DETALLE, nrofact,
                                            _CodSuc,
                                            _CobradoEmpresas,
                                            numero_4.Text, _Vale,
                                            _MATERIAL_USO_PRODUCCION_TEMPORAL,
                                            EstadisticaPresas
                                                (_DgwDatos),
                                            0, 0,
                                            _FACTUR_DETALLE_COMBO_ESPECIAL,
                                            _FACTUR_DETALLE_PRECIO_DETALLE);
                        }
                        else
                        {
                            // Declared before the try so that it can be read again after it, at
                            // the control-date check and the number choice.
                            string _Cafc;
                            try
                            {
                                // A non-empty CAFC means contingency emission. The date comes from
                                // the contingency form instead of the tax service clock.
                                _Cafc = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.CodigoCafc : CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc;
                                if (!string.IsNullOrEmpty(_Cafc))
                                {
                                    // The barcode sales form and the express form each hold their
                                    // own contingency date, and the active mode decides which one
                                    // is read.
                                    var _fechacontin = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? Convert.ToDateTime(FacturacionBarras.fechaFacturaContingencia) : Convert.ToDateTime(CamFacturacionExpress.fechaFacturaContingencia);
                                    // Marked as a successful transaction so that the check below
                                    // keeps this contingency date. The CAFC test still switches
                                    // the invoice to offline, because a non-empty CAFC makes that
                                    // condition true.
                                    fechaSin = new HoraFechaDto {fechaHora = _fechacontin,mensajesList = null,transaccion = true };
                                } else
                                {
                                    // The tax service time is requested with a 10-second limit. If
                                    // it does not answer, fechaSin can stay null, and the next
                                    // step handles that.
                                    using (WaitWindow ww = new WaitWindow(ObtenerHORA))
                                    {
                                        ww.MaxSegundos = 10;
                                        ww.tituloWaitWindows = "Obteniendo la Fecha/Hora de SIAT";
                                        // The window is modal, so execution continues only after
                                        // the time request finishes or the limit runs out.
                                        ww.ShowDialog(this);
                                    }
                                }

                                // With no tax service time, the local server time is used and the
                                // invoice is marked for offline emission.
                                if (fechaSin is null)
                                {
                                    fechaSin = new HoraFechaDto
                                    {
                                        fechaHora = _FechaHoraServidor,
                                        mensajesList = null,
                                        transaccion = true
                                    };
                                    _EnviarSiat = false;
                                    _TipoEmision = 2;
                                }
                                else {
                                    // The express form's CAFC is checked unless barcode sales run
                                    // without a counter, which is the same selection used for
                                    // _Cafc.
                                    if (!(_VentascodigoBarra && Principal.codigoBarraSinMostrador))
                                    {
                                        // The invoice goes offline if the time request was not a
                                        // successful transaction or if a CAFC is present. The
                                        // server time replaces the service time only when the
                                        // request itself failed.
                                        if (!(fechaSin.transaccion) || !string.IsNullOrEmpty(CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc))
                                        {
                                            _EnviarSiat = false;
                                            _TipoEmision = 2;
                                            if(!fechaSin.transaccion) fechaSin.fechaHora = _FechaHoraServidor;
                                        }

                                    }
                                    else
                                    {
                                        // Same rule as above, using the CAFC held by the barcode
                                        // sales form.
                                        if (!(fechaSin.transaccion) || !string.IsNullOrEmpty(FacturacionBarras.frmFacturacionBarras.CodigoCafc))
                                        {
                                            _EnviarSiat = false;
                                            _TipoEmision = 2;
                                            if (!fechaSin.transaccion) fechaSin.fechaHora = _FechaHoraServidor;
                                        }
                                    }
                                }

                            }
                            catch (Exception)
                            {
                                // Any failure while getting the time falls back to offline
                                // emission with the server time.
                                _EnviarSiat = false;
                                _TipoEmision = 2;
                                fechaSin = new HoraFechaDto() { fechaHora = _FechaHoraServidor, mensajesList = null, transaccion = true };
                            }
                            // Assigned again after the try because the compiler cannot prove that
                            // the assignment inside the try ran. The selection is the same as
                            // before.
                            _Cafc = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.CodigoCafc : CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc;
                            // An offline invoice without a CAFC cannot be dated before the
                            // configured control date. This blocks sales when the PC clock is
                            // behind, and the method returns with the sale not concluded.
                            if (_TipoEmision == 2 && _FechaHoraServidor.Date < Principal.WD_CONTROLFAC.Date && string.IsNullOrEmpty(_Cafc))
                            {
                                // Shows the configured control date that the server date falls
                                // behind, for example a PC dated the day before it.
                                MessageBox.Show("No se puede emitir la factura con una fecha anterior a " + Principal.WD_CONTROLFAC.Date.ToString() + "\n\n Revise la Fecha de la PC ", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                VentaConcluida = false;
                                // This return leaves the whole method, not just this company.
                                // Later issuing rows are not processed, and the caller sees
                                // VentaConcluida false.
                                return;
                            }

                            // Contingency invoices use the number typed into the contingency form.
                            // Otherwise the next number is taken from the issuing data.
                            if (!string.IsNullOrEmpty(_Cafc))
                            {
                                // The contingency number is read as text here. The CUF and
                                // buy-sell requests convert it back with Convert.ToInt32.
                                _NroFacturaSIN = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.NrofacturaContigencia.ToString() : CamFacturacionExpress.frmCamFacturacionExpress.NrofacturaContigencia.ToString();
                            }
                            else
                                _NroFacturaSIN = _InicioFacturacionControlador.ObtieneNumFactura(_CodSuc, nrofact, true);


                            //Registrar facturacion SFE

                            _Sfe_FacturaIceCabeceraDto.numeroFactura = _NroFacturaSIN;
                            // The same timestamp is written to the header, the CUF request and
                            // _FechaHoraServidor. The CUF is built from the emission date, so
                            // these must match.
                            _Sfe_FacturaIceCabeceraDto.fechaEmision = fechaSin.fechaHora;
                            _CufRequestDto.FechaEnvio = fechaSin.fechaHora;
                            // Overwriting _FechaHoraServidor also affects later rows of the loop.
                            // The next company's llenarFactur writes this tax-service time into
                            // its FECHA and registration fields.
                            _FechaHoraServidor = fechaSin.fechaHora;

                            // cabecera points at the same header object that is changed further
                            // down. The CUF, number and date set later are therefore seen through
                            // factura when it is printed.
                            factura = new FacturaConIceDto()
                            {
                                cabecera = _Sfe_FacturaIceCabeceraDto,
                                detalle = _Sfe_FacturaIceDetalleDtos,
                            };


                            // Sector 14 uses the ICE invoice request. Any other sector is mapped
                            // to the standard buy-sell request below.
                            if (Principal.WN_TIPDOCSECTOR == 14)
                            {
                                string _cuf = string.Empty;
                                GeneraCufRequestDto cufRequestDto = new GeneraCufRequestDto();
                                 
                                // The CUF request formats the emission date to milliseconds and
                                // sends tipoFactura 1. This differs from the CufRequestDto made in
                                // llenarFactur, which uses WN_TIPOFACTURA and number 0.
                                cufRequestDto = new GeneraCufRequestDto
                                {
                                    nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                    fechaEnvio = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision).ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    tipoFactura = 1,
                                    numeroFactura = Convert.ToInt32(_NroFacturaSIN),
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoModalidad = Principal.WN_CODMODALIDAD,
                                    codigoEmision = _TipoEmision,
                                    codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl
                                };


                                // WL_WEBAPI_NEW chooses the service generation. The new API
                                // returns an object whose codigoCuf is read. The older ICE service
                                // returns the CUF string directly.
                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    GeneraCufNewResponseDto respuesta = _FacturacionServices.GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(cufRequestDto);
                                    _cuf = respuesta.codigoCuf;
                                }
                                else _cuf = _FacturacionServices.GeneraCufElectronicaIce<GeneraCufRequestDto, string>(cufRequestDto);

                                // Without a CUF the invoice cannot be identified by the tax
                                // service. The exception aborts this sale before anything is
                                // stored.
                                if (string.IsNullOrEmpty(_cuf)) throw new Exception("No se genero el codigo CUF correctamente, Registre nuevamente el pedido");

                                // The CUF is stored in the shared header, so the stored record,
                                // the printout and the emitted record's Cuf all carry it.
                                _Sfe_FacturaIceCabeceraDto.cuf = _cuf;
                                // Kept in a field rather than a local. tipoFactura depends on the
                                // modality: WN_CODMODALIDAD 1 gives 6, and any other value gives
                                // 3. The card number range boxes are sent as typed.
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
                                    fechaEnvio = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision).ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    tipoFacturaDocumento = 1,
                                    tipoFactura = Principal.WN_CODMODALIDAD == 1 ? 6 : 3,
                                    inicioTarjeta = txtNroTarjetaInicial.Text,
                                    finTarjeta = txtNroTarjetaFinal.Text,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,
                                    empresa = Principal.WN_EMPRESASIN,
                                    factura = factura,
                                    cuf = _cuf
                                };
                                // The send date and the header emission date are rewritten from
                                // the header value so that the request, the XML and the CUF all
                                // carry the same instant.
                                facturaIceRequestDto.fechaEnvio = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision).ToString("yyyy-MM-ddTHH:mm:ss.fff");
                                // Formatting with .fff and parsing back drops anything finer than
                                // a millisecond. The header date then equals the formatted send
                                // date exactly, instead of differing by a few ticks.
                                facturaIceRequestDto.factura.cabecera.fechaEmision = Convert.ToDateTime(Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision).ToString("yyyy-MM-ddTHH:mm:ss.fff"));
                                facturaIceRequestDto.factura.cabecera.numeroFactura = _NroFacturaSIN;
                                // Offline emission always reports exception code 1. Online
                                // emission uses the code chosen for the sale.
                                facturaIceRequestDto.factura.cabecera.codigoExcepcion = _TipoEmision != 1 ? 1.ToString() : _CodigoExcepcion.ToString();

                                // The card number is sent as the first digits, then eight zeros,
                                // then the last digits. For example "4567" and "1234" give
                                // 4567000000001234. The input must be numeric or Convert.ToInt64
                                // throws.
                                if (Principal.WL_WEBAPI_NEW && _TarjetaEmpresa > 0) facturaIceRequestDto.factura.cabecera.numeroTarjeta = Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" + txtNroTarjetaFinal.Text.Trim());

                                // Built from the same CUFD, CUIS, branch and point-of-sale values
                                // as the send request, and from the same factura object.
                                GeneraXMLIceRequestDto xmlRequestDto = new GeneraXMLIceRequestDto
                                {
                                    codigoEmision = _TipoEmision,
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    cufd = Principal.CufdActivoDto.CodigoCufd,
                                    cuis = Principal.CuisDto.CodigoCuis,
                                    fechaEnvio = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision).ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,
                                    factura = factura,  
                                };

                                // In the ICE path the new API does not return XML at this step, so
                                // resXML stays empty. Only the older service generates it here.
                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    resXML = "";
                                }
                                else
                                {
                                    GeneraXMLResponseDto respuestaxml = _FacturacionServices.GeneraXMLElectronicaIce<GeneraXMLIceRequestDto, GeneraXMLResponseDto>(xmlRequestDto);
                                    resXML = respuestaxml.xml;
                                    if (string.IsNullOrEmpty(resXML)) throw new Exception("No se genero el codigo XML correctamente, Registre nuevamente el pedido");
                                }


                            }
                            else
                            {
                                string _cuf = string.Empty;
                                GeneraCufRequestDto cufRequestDto = new GeneraCufRequestDto();

                                // The standard path builds the same CUF request as the ICE path,
                                // but calls the computerized CUF service.
                                cufRequestDto = new GeneraCufRequestDto
                                {
                                    nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                    fechaEnvio = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision).ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    tipoFactura = 1,
                                    numeroFactura = Convert.ToInt32(_NroFacturaSIN),
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoModalidad = Principal.WN_CODMODALIDAD,
                                    codigoEmision = _TipoEmision,
                                    codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl
                                };

                                // Both the ICE and the standard paths call
                                // GeneraCufNewComputarizada when the new API is on. Only the older
                                // service differs, with GeneraCufElectronicaIce for ICE and
                                // GeneraCufComputarizada here.
                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    GeneraCufNewResponseDto respuesta = _FacturacionServices.GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(cufRequestDto);
                                    _cuf = respuesta.codigoCuf;
                                }
                                else _cuf = _FacturacionServices.GeneraCufComputarizada<GeneraCufRequestDto, string>(cufRequestDto);

                                if (string.IsNullOrEmpty(_cuf)) throw new Exception("No se genero el codigo CUF correctamente, Registre nuevamente el pedido");

                                _Sfe_FacturaIceCabeceraDto.cuf = _cuf;

                                // The ICE header is copied field by field into the buy-sell
                                // header. The string codes are converted to int, so a non-numeric
                                // value throws and aborts the sale.
                                FacturaCompraVentaCabeceraDto cabecera = new FacturaCompraVentaCabeceraDto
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
                                    fechaEmision = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision).ToString("yyyy-MM-ddTHH:mm:ss.fff"),//creo formato para que el siat pueda leer la fecha en la api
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
                                    usuario = _Sfe_FacturaIceCabeceraDto.usuario,
                                };

                                List<FacturaCompraVentaDetalleDto> lstdetalle = new List<FacturaCompraVentaDetalleDto>();
                                // Produces one buy-sell detail for each ICE detail, in the same
                                // order. codigoProductoSin and unidadMedida must be numeric text,
                                // or the loop throws before anything is sent.
                                foreach (var det in _Sfe_FacturaIceDetalleDtos)
                                {
                                    // The IMEI and serial number are always null for these items.
                                    FacturaCompraVentaDetalleDto fakedet = new FacturaCompraVentaDetalleDto
                                    {
                                        actividadEconomica = det.actividadEconomica,
                                        cantidad = det.cantidad,
                                        codigoProducto = det.codigoProducto,
                                        codigoProductoSin = Convert.ToInt32(det.codigoProductoSin),
                                        descripcion = det.descripcion,
                                        montoDescuento = det.montoDescuento,
                                        numeroImei = null,
                                        numeroSerie = null,
                                        precioUnitario = det.precioUnitario,
                                        subTotal = det.subTotal,
                                        unidadMedida = Convert.ToInt32(det.unidadMedida),
                                    };
                                    lstdetalle.Add(fakedet);
                                }

                                // Unlike factura, fact holds copies of the header values. Later
                                // changes to _Sfe_FacturaIceCabeceraDto do not reach it. Printing
                                // and the stored record use factura, while only the tax request
                                // carries fact.
                                FacturaDto fact = new FacturaDto()
                                {
                                    cabecera = cabecera,
                                    detalle = lstdetalle,
                                };
                                // nit is taken from this issuing row's NIT, which can be a
                                // third-party NIT, while the ICE path uses the header's nitEmisor.
                                // tipoFactura comes from WN_TIPOFACTURA, and no file or hash is
                                // attached.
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
                                    nit = Convert.ToInt64(nit),
                                    fechaEnvio = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision).ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    tipoFacturaDocumento = 1,
                                    tipoFactura = Principal.WN_TIPOFACTURA,
                                    inicioTarjeta = txtNroTarjetaInicial.Text,
                                    finTarjeta = txtNroTarjetaFinal.Text,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,
                                    empresa = Principal.WN_EMPRESASIN,
                                    factura = fact,
                                    codigoPuntoVentaSpecified = true,
                                    archivo = null,
                                    hashArchivo = null,
                                    cuf = _cuf
                                };
                                // The buy-sell header stores its date as text, so the formatted
                                // string is assigned directly, with no round trip through
                                // DateTime.
                                facturaStandardRequestDto.fechaEnvio = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision).ToString("yyyy-MM-ddTHH:mm:ss.fff");
                                facturaStandardRequestDto.factura.cabecera.fechaEmision = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision).ToString("yyyy-MM-ddTHH:mm:ss.fff");
                                facturaStandardRequestDto.factura.cabecera.numeroFactura = Convert.ToInt32(_NroFacturaSIN);
                                // Same rule as in the ICE path: offline emission forces exception
                                // code 1.
                                facturaStandardRequestDto.factura.cabecera.codigoExcepcion = _TipoEmision != 1 ? 1 : _CodigoExcepcion;

                                // Uses the same card number layout as the ICE path, and only when
                                // the new API is on and this company has a card amount.
                                if (Principal.WL_WEBAPI_NEW && _TarjetaEmpresa > 0) facturaStandardRequestDto.factura.cabecera.numeroTarjeta = Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" + txtNroTarjetaFinal.Text.Trim());


                                // This XML request wraps fact, the buy-sell invoice, so the
                                // generated XML matches what is sent rather than the ICE header.
                                GeneraXMLRequestDto xmlRequestDto = new GeneraXMLRequestDto
                                {
                                    codigoEmision = _TipoEmision,
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    cufd = Principal.CufdActivoDto.CodigoCufd,
                                    cuis = Principal.CuisDto.CodigoCuis,
                                    fechaEnvio = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision).ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,
                                    factura = fact,
                                };
                                // In the standard path the roles are reversed compared with ICE.
                                // The new API produces the XML and the older one leaves it empty.
                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    GeneraXMLResponseDto respuestaxml = _FacturacionServices.GeneraXMLComputarizada<
                                        GeneraXMLRequestDto, GeneraXMLResponseDto>(xmlRequestDto);
                                    resXML = respuestaxml.xml;
                                    if (string.IsNullOrEmpty(resXML))
                                        throw new Exception(
                                            "No se genero el codigo XML correctamente, Registre nuevamente el pedido");
                                }
                                else
                                    resXML = "";

                            }

                            
                            //Enviar a Cada servicio
                            try
                                {
                                    // res is cleared so that a null value after sending can only
                                    // mean the tax service did not answer in time.
                                    res = null;
                                    // Reset for each company so that a timeout flagged for an
                                    // earlier company does not carry into this one. Only the
                                    // no-reply case after sending sets it again.
                                    SinRespuestaSIAT = false;
                                    // Called with the per-company grid even when there is a single
                                    // company. InsertaFactur instead uses Grilla's statistics in
                                    // that case.
                                    EstadisticaPresasSfe(_DgwDatos);

                                    // The header id is 0 until the record is stored. For example,
                                    // an offline invoice gets TipoEmision 2, EnviadoSin false and
                                    // CodigoExcepcion 1, while an online one gets 1, true and
                                    // _CodigoExcepcion.
                                    _FacturaEmitidaDto = new FacturaEmitidaDto {
                                        FacturaCabeceraId = 0,
                                        Cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                        xml = resXML,
                                        CodigoRecepcion = "",
                                        TipoEmision = _EnviarSiat ? (byte) 1 : (byte) 2,
                                        EnviadoSin = _EnviarSiat,
                                        CodigoExcepcion = _TipoEmision != 1 ? 1 : _CodigoExcepcion

                                    };


                                    // Bundles every DTO filled for this invoice, by llenarFactur,
                                    // the detail builders and the statistics, into one request.
                                    // Delivery numbers are 0, there is no institutional employee
                                    // code, and SinFactura is false.
                                    FacturacionIceSecInvDto registroFactura = new FacturacionIceSecInvDto {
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
                                        Vale = _Vale
                                    };

                                    // The invoice is stored locally before anything is sent to the
                                    // tax service. Sending happens only after a record exists.
                                    try {
                                        resultado = _GestorFacturas.InsertIceSecInv(registroFactura);
                                    }
                                    catch (Exception e) {
                                        _RegistraFactura = false;
                                        FacturaResponseDto error = new FacturaResponseDto();
                                        error.correcto = false;
                                        error.notificacion = "ERROR  No se registro la venta";
                                        // Error text is truncated for the log's Cuf field. A
                                        // 120-character message keeps its first 90 characters,
                                        // while a message of exactly 91 characters is kept whole.
                                        string cufe = e.Message; cufe = (cufe.Length > 91) ? (cufe.Substring(0, 90)) : cufe;
                                        // Storage failures are logged as process 1. Rejections by
                                        // the tax service, further down, use process 2.
                                        FacSeguimientoLogDto errorDto = new FacSeguimientoLogDto {
                                            SucursalId = Convert.ToInt32(_CodSuc), NumeroFactura = Convert.ToInt32(_NroFacturaSIN),
                                            Proceso = 1, Cuf = cufe, mensaje = error
                                        };
                                        ResultadoDto resultado1 = _GestorFacturas.InsertSeguimientoMensaje(errorDto);
                                        MessageBox.Show("No se registro la factura, por favor revise.  \n" + e.Message, "Mensaje al usuario",
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        // The rethrow reaches the outer catch, which logs the
                                        // error again and shows the user a second message.
                                        throw new Exception("No se registro la factura, por favor revise. Registre nuevamente ");
                                    }

                                    // A null result, or a Success other than 0, clears
                                    // _RegistraFactura and warns without throwing. The send step
                                    // is then skipped, and the second stage shows the generic
                                    // failure message and leaves the sale not concluded.
                                    if (resultado != null) {
                                        // Success 0 is the only value treated as stored.
                                        // Everything after this point reads respFacturaOffline,
                                        // which is filled only on this path.
                                        if (resultado.Success == 0) {
                                            // The stored record returns the invoice id, the order
                                            // number (comanda) and the number assigned to it.
                                            // These values feed the printing, annulment and update
                                            // steps below.
                                            respFacturaOffline = SerializarJson.DesSerializar<List<GrabacionFacturaDto>>(resultado.Data).FirstOrDefault();
                                            _RegistraFactura = true;
                                            // The offline warning appears right after storing and
                                            // before the send step, so the cashier sees it even if
                                            // sending later fails.
                                            if (!_EnviarSiat)
                                            {
                                                MessageBox.Show("Se registro la factura como tipo de emision OFFLINE, por favor revise.", "Mensaje al usuario",MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }

                                            // On a thermal printer a digital copy is generated as
                                            // soon as the invoice is stored, before the tax
                                            // service has answered.
                                            if (_ImpTermica)
                                            {
                                                if (Principal.ActivaSFE)
                                                {
                                                    DataTable tablasuc = _FacturarControlador.ObtieneSucII(_CodSuc);
                                                    FacturaImpresionDto respuestaImpre = new FacturaImpresionDto();
                                                    // Unlike the print calls further down, this one
                                                    // passes true as its last argument. Its
                                                    // FacturaImpresionDto result is what
                                                    // generaCopiaDigitalSfe files as the digital copy.
                                                    respuestaImpre = CommonClass.Funciones.ImpresionFacturaSfe(factura, Principal.DatosEmpresaDto,
                                                        Principal.DatosSucursalDto,
                                                        new DatosComplementoImpresionDto
                                                        {
                                                            Anulado = false,
                                                            Comanda = respFacturaOffline.Comanda,
                                                            Copia = false,
                                                            Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                            ImprimeHora = true,
                                                            NombreEmpresa = EMPRESA,
                                                            PuntoVenta = _PuntoV,
                                                            ReimprimirFactura = false,
                                                            UrlParaQr = Principal.WN_CODAMBIENTE == 1 ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                            DescuentoAdicional = _DescuentoAdicional
                                                        },
                                                        Principal.HomologacionUnidadDescripcionDtos,
                                                        Principal._ObtenerUnidadesConProductoDtos,
                                                        _FuenteFactura,
                                                        _TipoEmision,
                                                        true);
                                                   

                                                    // The copy is filed under a folder named from the
                                                    // invoice date as yyyyMMdd.
                                                    string dir = respFacturaOffline.Fecha.ToString("yyyyMMdd");
                                                    string facnro = respFacturaOffline.NumeroFactura.ToString();
                                                    string facNroGen = respFacturaOffline.NroAutorizacion;
                                                    string facNombreRs = respFacturaOffline.NombreRazonSocial.ToString();
                                                    var fechaDosifi = tablasuc.Rows[0][1].ToString();
                                                    var fechafact = respFacturaOffline.Fecha.ToString();
                                                    // The font is built from the bytes of the embedded
                                                    // lucon resource with CP1252 encoding, and it is
                                                    // embedded in the copy file.
                                                    BaseFont bf = BaseFont.CreateFont("lucon.ttf", BaseFont.CP1252, BaseFont.EMBEDDED, true, RecursoNew.lucon, null);
                                                    // The copy is identified by the stored date and
                                                    // number and by the CUF, and it is written under
                                                    // WC_DIR_COPIA together with the authorization
                                                    // number.
                                                    CommonClass.Funciones.generaCopiaDigitalSfe(respFacturaOffline.Fecha, respFacturaOffline.NumeroFactura, _FacturaEmitidaDto.Cuf, respuestaImpre, Principal.WC_DIR_COPIA, nrofact, bf);
                                                }
                                            }

                                        }
                                        else {
                                            _RegistraFactura = false;
                                            MessageBox.Show("No se registro la factura, por favor revise.", "Mensaje al usuario",MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            

                                        }
                                    }
                                    else
                                    {
                                       _RegistraFactura = false;
                                        MessageBox.Show("No se registro la factura, por favor revise.", "Mensaje al usuario",MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                       
                                    }

                                    
                                }
                                catch (Exception error)
                                {
                                    // If a stored record exists when sending fails, it is annulled
                                    // with the motive "SIAT no recepciono la factura" so that no
                                    // unsent invoice remains active.
                                    _RegistraFactura = false;
                                    //Registrar mensaje de eliminacion de factura en la base de datos

                                    if (respFacturaOffline != null) {
                                        AnulaFacturaDto anula = new AnulaFacturaDto {
                                            SucursalId = respFacturaOffline.SucursalId, FacturaCabeceraId = respFacturaOffline.FacturaCabeceraId,
                                            FechaAnulacion = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor(), cuf = _Sfe_FacturaIceCabeceraDto.cuf, Motivo = "SIAT no recepciono la factura",
                                            CodUsuario = Principal.idUsuarioPrincipal
                                        };
                                        ResultadoDto respEliminar = _GestorAnulaFactura.Insert(anula);
                                    }

                                    FacturaResponseDto errorBD = new FacturaResponseDto();
                                    errorBD.correcto = false;
                                    errorBD.notificacion = "ERROR  No se registro la venta";

                                    string cuf = error.Message; cuf = (cuf.Length > 91) ? (cuf.Substring(0, 90)) : cuf;
                                    FacSeguimientoLogDto vista = new FacSeguimientoLogDto {
                                        SucursalId = Convert.ToInt32(_CodSuc), NumeroFactura = Convert.ToInt32(_NroFacturaSIN),
                                        Proceso = 1, Cuf = cuf, mensaje = errorBD
                                    };
                                    ResultadoDto inserta = _GestorFacturas.InsertSeguimientoMensaje(vista);
                                    // The final throw is not caught in this method. It leaves
                                    // CxCCliente and skips the remaining companies, and
                                    // VentaConcluida is not changed on this path.
                                    MessageBox.Show(
                                        "No se registro la factura, por favor revise.  \n" + error.Message, "Mensaje al usuario",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    throw new Exception("No se registro la factura, por favor revise. Registre nuevamente ");
                                }

                            // The invoice is sent only if it was stored, either locally in
                            // dtingreso or through the electronic manager with Success 0.
                            if (_RegistraFactura && (dtingreso.Rows.Count > 0 || resultado.Success == 0))
                            {
                                // The send runs inside a modal wait window. res is examined as
                                // soon as the window closes, whether the send finished or the
                                // limit expired.
                                using (WaitWindow ww = new WaitWindow(EnviaFacSIAT))
                                {
                                    // The send time limit comes from configuration
                                    // (WN_TIMEOUTHILO).
                                    ww.MaxSegundos = Principal.WN_TIMEOUTHILO;
                                    ww.tituloWaitWindows = "Enviando Factura a SIAT";
                                    ww.ShowDialog(this);
                                    // An online send with no reply is treated as accepted and
                                    // tagged with code 908, and SinRespuestaSIAT is set. An
                                    // offline send with no reply is kept as an offline invoice,
                                    // with no additional data.
                                    if (res is null && _TipoEmision == 1) { SinRespuestaSIAT = true; res = new FacturaResponseDto(); res.correcto = true; res.codigoResultado = 908; }
                                    else if (res is null) { res = new FacturaResponseDto(); res.correcto = true; }
                                }
                                // Both real acceptances and the two synthetic replies built above
                                // take this branch. For example, an online send that timed out has
                                // correcto true, code 908 and no additional data, so it is
                                // recorded with the local XML and EnviadoSin false.
                                if (res.correcto)
                                {
                                    if (resultado != null)
                                    {
                                        // With no additional data from the service, the emitted
                                        // record keeps the XML built here and is marked as not
                                        // sent.
                                        if (res.datoAdicional is null)
                                        {
                                            _FacturaEmitidaDto = new FacturaEmitidaDto
                                            {
                                                FacturaCabeceraId = respFacturaOffline.FacturaCabeceraId,
                                                CodigoRecepcion = "",
                                                xml = resXML,
                                                SucursalId = respFacturaOffline.SucursalId,
                                                EnviadoSin = false,
                                            };
                                        }
                                        else
                                        {
                                            // The additional data carries the reception code and
                                            // the XML as accepted by the service, and these
                                            // replace the local ones.
                                            string _jsoncorrecto = res.datoAdicional.ToString();
                                            // The service's additional data is deserialized as
                                            // JSON. Its XML replaces resXML in the emitted record,
                                            // while resXML itself is left unchanged for the e-mail
                                            // file.
                                            DatoAdicionalCorrectoDto _adicionalCorrectoDto = SerializarJson.DesSerializar<DatoAdicionalCorrectoDto>(_jsoncorrecto);
                                            _FacturaEmitidaDto = new FacturaEmitidaDto
                                            {
                                                FacturaCabeceraId = respFacturaOffline.FacturaCabeceraId,
                                                CodigoRecepcion = string.IsNullOrEmpty(_adicionalCorrectoDto.codigoRecepcion) ? "" : _adicionalCorrectoDto.codigoRecepcion,
                                                xml = _adicionalCorrectoDto.xml,
                                                SucursalId = respFacturaOffline.SucursalId,
                                                EnviadoSin = _EnviarSiat,
                                            };
                                        }

                                        

                                    }



                                    // The emitted record is updated with the outcome of the send
                                    // before printing.
                                    resultado = _GestorFacturas.UpdateFacEmitida(_FacturaEmitidaDto);
                                    int maxIndex = 0;

                                    // resultado now holds the result of UpdateFacEmitida, not the
                                    // stored record. Printing here depends on that update
                                    // returning Success 0.
                                    if (_RegistraFactura && (dtingreso.Rows.Count > 0 || resultado.Success == 0))
                                    {
                                        DataTable _MF = null;
                                        if (ActivaSFE)
                                        {
                                            // The values shown on screen come from the stored
                                            // record, not from the form.
                                            _FacturaPantalla = respFacturaOffline.NumeroFactura;
                                            NumComanda = respFacturaOffline.Comanda;
                                            _HoraFactura = respFacturaOffline.FechaEmision;
                                            ImprimeMensajePromo = false;
                                            maxIndex = 0;
                                        }


                                        // Only the second column of _MF is read in this stage. It
                                        // goes into the e-mail header line after the company name.
                                        _MF = _FacturarControlador.ObtieneSucII(_CodSuc);
                                        DataTable _MF1 = _FacturarControlador.ObtieneDosificacion(_CodSuc, nrofact);
                                        DataTable _MF2 = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);

                                        

                                        //DETALLE
                                        DataTable _DETALLE;

                                        // Branches 221 and 232 print the detail with units.
                                        // Whether the new invoice format is used depends on the
                                        // implementation date.
                                        if (_WCoi == "221" || _WCoi == "232")
                                        {
                                            if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor())
                                                _DETALLE = CrearDetalleUnidad(_DgwDatos, true);
                                            else _DETALLE = CrearDetalleUnidad(_DgwDatos, false);
                                        }
                                        else
                                        {
                                            if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor()) _DETALLE = CrearDetalle(_DgwDatos, true);
                                            else _DETALLE = CrearDetalle(_DgwDatos, false);
                                        }

                                        DataTable _MFFactura = new DataTable();
                                        FacturaImpresionDto respuestaImpre = new FacturaImpresionDto();
                                        // Without a thermal printer this stage does not print,
                                        // e-mail or mark the record as printed. The second stage
                                        // then prints only when dtingreso has rows.
                                        if (_ImpTermica)
                                        {
                                            if (contadorEmpresas == 1)
                                            {
                                                // With voucher receipts enabled, vouchers are added
                                                // to the discount total and the separate voucher
                                                // amount becomes 0. Change is shown only if cash or
                                                // card was used.
                                                var total = _ImprimirBoucherParaVale ? totalVales + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text)) : TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text);
                                                var vales = _ImprimirBoucherParaVale ? 0 : totalVales;
                                                var cambio = montoEfectivoTotal > 0 || montoTarjetaTotal > 0 ? TipoDouble(Cambio_Descuento.Text) : 0.0;

                                                if (Principal.ActivaSFE)
                                                {
                                                    // Passes factura, the ICE-shaped object holding the
                                                    // shared header and details, in both the ICE and the
                                                    // standard sector paths.
                                                    respuestaImpre= CommonClass.Funciones.ImpresionFacturaSfe(factura, Principal.DatosEmpresaDto, Principal.DatosSucursalDto,
                                                   new DatosComplementoImpresionDto
                                                   {
                                                       Anulado = false,
                                                       Comanda = respFacturaOffline.Comanda,
                                                       Copia = false,
                                                       Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                       ImprimeHora = true,
                                                       NombreEmpresa = EMPRESA,
                                                       PuntoVenta = _PuntoV,
                                                       ReimprimirFactura = false,
                                                       UrlParaQr = Principal.WN_CODAMBIENTE == 1 ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                       DescuentoAdicional = _DescuentoAdicional
                                                   },
                                                   Principal.HomologacionUnidadDescripcionDtos,
                                                   Principal._ObtenerUnidadesConProductoDtos,
                                                   _FuenteFactura, _TipoEmision, false); //imprimir copia en False, porque la factura es impresa indirectamente desde el evento de termal
                                                   

                                                    // The XML and PDF share one base path: copy
                                                    // folder\yyyyMMdd\authorization_number. The PDF path
                                                    // is expected to exist already, since only the XML
                                                    // is written here.
                                                    string dir = respFacturaOffline.Fecha.ToString("yyyyMMdd");
                                                    string facnro = respFacturaOffline.NumeroFactura.ToString();
                                                    string facNroGen = respFacturaOffline.NroAutorizacion;
                                                    string facNombreRs = respFacturaOffline.NombreRazonSocial.ToString();
                                                    var fechaDosifi = _MF.Rows[0][1].ToString();
                                                    var fechafact = respFacturaOffline.Fecha.ToString();
                                                    
                                                    // The customer is e-mailed only when an address was
                                                    // entered. The files are attached by their expected
                                                    // paths.
                                                    if (!string.IsNullOrEmpty(txtEmail.Text))
                                                    {
                                                        // The path is the copy folder, the date folder, the
                                                        // authorization number, an underscore and the
                                                        // invoice number. For example, authorization 123 and
                                                        // invoice 45 give 123_45.xml inside that date's
                                                        // folder.
                                                        string xmlfile = Principal.WC_DIR_COPIA + "\\" + dir + "\\" + facNroGen + "_" + facnro + ".xml";
                                                        // File.CreateText replaces any existing file and
                                                        // requires the date folder to exist already. In the
                                                        // ICE path with the new API, resXML is empty, so the
                                                        // file written is empty.
                                                        StreamWriter sw = System.IO.File.CreateText(@xmlfile);
                                                        sw.Write(resXML);
                                                        sw.Close();
                                                        string file = Principal.WC_DIR_COPIA + "\\" + dir + "\\" + facNroGen + "_" + facnro + ".pdf";

                                                        string sMensaje = "\n          " + facNombreRs + " \n\nLa empresa " + EMPRESA + " ha generado su factura. \n     Razón Social: " + facNombreRs + "\n     Nro.: " + facnro + " \n     Fecha Emisión:  " + fechafact;

                                                        // The mail body is sMensaje, and the second argument
                                                        // combines the company name with the _MF issuing
                                                        // line. Sender, password, host and port all come
                                                        // from configuration. The PDF and the XML are
                                                        // attached by path.
                                                        CommonClass.Funciones.EnviaMailSfe(sMensaje, EMPRESA + "\n" + fechaDosifi + "\n\n", BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor(), Principal.WC_MAIL_DE, txtEmail.Text.Trim(), "Factura Electronica Emitida", Principal.WC_PASS_MAIL, Principal.WC_HOST_SMPT, Principal.WC_MAIL_PUERTO, file, xmlfile);

                                                    }

                                                    // The record is marked printed only after printing
                                                    // and e-mailing.
                                                    _FacturaEmitidaDto = new FacturaEmitidaDto
                                                        {
                                                            FacturaCabeceraId = respFacturaOffline.FacturaCabeceraId,
                                                            SucursalId = respFacturaOffline.SucursalId,
                                                            Impresion = true
                                                        };
                                                    // resultado is replaced again, so the second stage's
                                                    // Success check reads the outcome of this
                                                    // printed-flag update.
                                                    resultado = _GestorFacturas.UpdateFacEmitidaImpresion(_FacturaEmitidaDto);
                                                }                                                
                                            }
                                            else
                                            {
                                                // For several companies, the per-company vouchers
                                                // and discount replace the sale-wide totals.
                                                var total = _ImprimirBoucherParaVale ? _ValesEmpresas + _DescuentoEmpresa : _DescuentoEmpresa;
                                                var vales = _ImprimirBoucherParaVale ? 0 : _ValesEmpresas;
                                                var cambio = _CobradoEmpresas > 0 || _TarjetaEmpresa > 0 ? CambioEmpresa : 0.0;

                                                if (Principal.ActivaSFE)
                                                {
                                                    respuestaImpre = CommonClass.Funciones.ImpresionFacturaSfe(factura, Principal.DatosEmpresaDto, Principal.DatosSucursalDto,
                                                   new DatosComplementoImpresionDto
                                                   {
                                                       Anulado = false,
                                                       Comanda = respFacturaOffline.Comanda,
                                                       Copia = false,
                                                       Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                       ImprimeHora = true,
                                                       NombreEmpresa = EMPRESA,
                                                       PuntoVenta = _PuntoV,
                                                       ReimprimirFactura = false,
                                                       UrlParaQr = Principal.WN_CODAMBIENTE == 1 ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                       DescuentoAdicional = _DescuentoAdicional
                                                   },
                                                   Principal.HomologacionUnidadDescripcionDtos,
                                                   Principal._ObtenerUnidadesConProductoDtos,
                                                   _FuenteFactura, _TipoEmision, false); //imprimir copia en False, porque la factura es impresa indirectamente desde el evento de termal
                                                   

                                                    string dir = respFacturaOffline.Fecha.ToString("yyyyMMdd");
                                                    string facnro = respFacturaOffline.NumeroFactura.ToString();
                                                    string facNroGen = respFacturaOffline.NroAutorizacion;
                                                    string facNombreRs = respFacturaOffline.NombreRazonSocial.ToString();
                                                    var fechaDosifi = _MF.Rows[0][1].ToString();
                                                    var fechafact = respFacturaOffline.Fecha.ToString();

                                                    if (!string.IsNullOrEmpty(txtEmail.Text))
                                                    {
                                                        string xmlfile = Principal.WC_DIR_COPIA + "\\" + dir + "\\" + facNroGen + "_" + facnro + ".xml";
                                                        StreamWriter sw = System.IO.File.CreateText(@xmlfile);
                                                        sw.Write(resXML);
                                                        sw.Close();
                                                        string file = Principal.WC_DIR_COPIA + "\\" + dir + "\\" + facNroGen + "_" + facnro + ".pdf";

                                                        string sMensaje = "\n          " + facNombreRs + " \n\nLa empresa " + EMPRESA + " ha generado su factura. \n     Razón Social: " + facNombreRs + "\n     Nro.: " + facnro + " \n     Fecha Emisión:  " + fechafact;

                                                        CommonClass.Funciones.EnviaMailSfe(sMensaje, EMPRESA + "\n" + fechaDosifi + "\n\n", BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor(), Principal.WC_MAIL_DE, txtEmail.Text.Trim(), "Factura Electronica Emitida", Principal.WC_PASS_MAIL, Principal.WC_HOST_SMPT, Principal.WC_MAIL_PUERTO, file, xmlfile);

                                                    }

                                                    // Same printed mark as in the single-company branch,
                                                    // and its result again replaces resultado.
                                                    _FacturaEmitidaDto = new FacturaEmitidaDto
                                                    {
                                                        FacturaCabeceraId = respFacturaOffline.FacturaCabeceraId,
                                                        SucursalId = respFacturaOffline.SucursalId,
                                                        Impresion = true
                                                    };
                                                    resultado = _GestorFacturas.UpdateFacEmitidaImpresion(_FacturaEmitidaDto);
                                                    
                                                }


                                            }
                                        }
                                    }

                                }
                                else
                                {
                                    // A rejection annuls the stored invoice, and it is not
                                    // printed.
                                    _RegistraFactura = false;
                                    AnulaFacturaDto anula = new AnulaFacturaDto {
                                        SucursalId = respFacturaOffline.SucursalId, FacturaCabeceraId = respFacturaOffline.FacturaCabeceraId,
                                        FechaAnulacion = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor(), cuf = _Sfe_FacturaIceCabeceraDto.cuf, Motivo = "SIAT no recepciono la factura",
                                        CodUsuario = Principal.idUsuarioPrincipal
                                    };
                                    ResultadoDto respEliminar = _GestorAnulaFactura.Insert(anula);

                                    if (res.datoAdicional != null)
                                    {
                                        string mensaje = res.datoAdicional.ToString();
                                        // Additional data containing a list ("[" after the first
                                        // character) is read as a list of service messages, and
                                        // each one is shown.
                                        var jsonMensaje = mensaje.IndexOf("[");

                                        // Only a "[" after the first character counts as a list.
                                        // For example, text starting with {"mensajesList":[ gives
                                        // an index above 0 and is parsed, while text starting with
                                        // "[" gives 0 and shows the generic message.
                                        if (jsonMensaje > 0)
                                        {
                                            // The additional data is parsed as an object holding
                                            // mensajesList.
                                            DatosAdicionalError2Dto respuestaError = SerializarJson.DesSerializar<DatosAdicionalError2Dto>(mensaje);
                                            var cadenatexto = "";
                                            foreach (var error in respuestaError.mensajesList)
                                            {
                                                if (error.codigo == 914) { } //Error no identificado por el desarrollador. Eliminar factura porque da error -1 el SIAT
                                                cadenatexto += error.descripcion;
                                                // One warning box is shown for each message from the
                                                // service, in the order received.
                                                MessageBox.Show(error.descripcion + ".\nLa factura no se imprimira porque no es valida",
                                                    @"mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show(
                                                @"La factura no se imprimira porque no es valida",
                                                @"mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }

                                        // Rejections are logged as process 2, with the service's
                                        // full response attached.
                                        FacSeguimientoLogDto logMensaje = new FacSeguimientoLogDto
                                        {
                                            SucursalId = Convert.ToInt32(_CodSuc),
                                            NumeroFactura = Convert.ToInt32(_NroFacturaSIN),
                                            Proceso = 2,
                                            Cuf = "res: la factura no se imprimio  error:correcto false",
                                            mensaje = res
                                        };
                                        // The full response object is attached to the log, so the
                                        // rejection details are kept even when only the generic
                                        // message was shown.
                                        ResultadoDto respMensajeLog = _GestorFacturas.InsertSeguimientoMensaje(logMensaje);
                                    }
                                    else
                                    {
                                        _RegistraFactura = false;
                                        FacSeguimientoLogDto logMensaje = new FacSeguimientoLogDto
                                        {
                                            SucursalId = Convert.ToInt32(_CodSuc),
                                            NumeroFactura = Convert.ToInt32(_NroFacturaSIN),
                                            Proceso = 2,
                                            Cuf = "res: SIAT no damensaje de error",
                                            mensaje = res
                                        };
                                        // Rejections without additional data are logged with a
                                        // fixed Cuf text, so they can be told apart from
                                        // rejections that carried messages.
                                        ResultadoDto respMensajeLog = _GestorFacturas.InsertSeguimientoMensaje(logMensaje);

                                        //Verificar QUE TODAS LAS FACTURAS QUE SE MANDAN A IMPRIMIR SE HAYAN RECEPCIONADO CORRECTAMENTE EN EL SERVICIO DE IMPUESTOS INTERNOS
                                        //Cuando no se recepciona correctamente la factura el servicio devuelve un mensaje especial de error al cliente como por ejemplo no se enviaron montos,
                                        //el codigo del producto no coincide, etc. O la razon es donde se especifica la causa del error
                                        MessageBox.Show(
                                            "Impuestos Internos no proporciono datos sobre el error. Codigo de Error -1.\nLa factura no se imprimira porque no es valida",
                                            @"mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                    }
                                }
                            }
                        }
                    }

                    int nroCorrelativo = 0;
                    // This second stage handles printing and the credit slip for every path that
                    // stored an invoice.
                    if (_RegistraFactura && (ActivaSFE ? resultado.Success == 0 : dtingreso.Rows.Count > 0))
                        {
                            DataTable _MF = null;
                            if (ActivaSFE)
                            {
                                // For a third party outside electronic invoicing, the screen data
                                // comes from dtingreso columns: 2 is the number, 1 the comanda, 8
                                // the time and 9 the promotion flag.
                                if (!Principal.WL_FACTERCERSFE && Principal.WL_FACT_TERCERO && nit != _NitEmpresa)
                                {
                                            _FacturaPantalla = Int32.Parse(dtingreso.Rows[0][2].ToString());
                                            NumComanda = Int32.Parse(dtingreso.Rows[0][1].ToString());
                                            _HoraFactura = Convert.ToDateTime(dtingreso.Rows[0][8].ToString());
                                            ImprimeMensajePromo = Convert.ToBoolean(dtingreso.Rows[0][9].ToString());
                                }
                                else
                                {
                                    _FacturaPantalla = respFacturaOffline.NumeroFactura;
                                    NumComanda = respFacturaOffline.Comanda;
                                    _HoraFactura = respFacturaOffline.FechaEmision;
                                    ImprimeMensajePromo = false;
                                }

                            }
                            else
                            {
                                // The non-electronic path reads the same four dtingreso columns as
                                // the third-party path. Int32.Parse and Convert.ToBoolean require
                                // them to hold a number and the text of a boolean.
                                _FacturaPantalla = Int32.Parse(dtingreso.Rows[0][2].ToString());
                                NumComanda = Int32.Parse(dtingreso.Rows[0][1].ToString());
                                _HoraFactura = Convert.ToDateTime(dtingreso.Rows[0][8].ToString());
                                ImprimeMensajePromo = Convert.ToBoolean(dtingreso.Rows[0][9].ToString());
                            }

                            // A company other than the main title gets its branch data by NIT.
                            if (EMPRESA == titulo1) _MF = _FacturarControlador.ObtieneSucII(_CodSuc);
                            else _MF = _FacturarControlador.ObtieneSucII(_CodSuc, nit);


                            // _MF1 supplies columns 0, 1 and 3 to the print calls, and column 1 is
                            // parsed as a date. _MF2 column 0 goes to both the invoice print and
                            // the credit slip.
                            DataTable _MF1 = _FacturarControlador.ObtieneDosificacion(_CodSuc, nrofact);
                            DataTable _MF2 = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);

                            //DETALLE
                            DataTable _DETALLE;
                            // With WL_RESTAURANTE the detail is built from both the company grid
                            // and the stored FACTUR_DETALLE table. Otherwise only the grid is
                            // used.
                            if (WL_RESTAURANTE)
                            {
                                if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor())
                                    _DETALLE = CrearDetalleAlratia(_DgwDatos, _FACTUR_DETALLE, true);
                                else _DETALLE = CrearDetalleAlratia(_DgwDatos, _FACTUR_DETALLE, false);
                            }
                            else
                            {
                                if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor()) _DETALLE = CrearDetalle(_DgwDatos, true);
                                else _DETALLE = CrearDetalle(_DgwDatos, false);
                            }

                            DataTable _MFFactura = new DataTable();
                            // The configured address and phone are used by the single-company and
                            // ImprimirFactura36 calls. The multi-company thermal calls use
                            // _DireccionCentral and _TelefonoCentral instead.
                            string _dirEmpresa = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
                            string _telEmpresa = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));
                            // WN_FACFUEN must be numeric, or Convert.ToInt32 throws.
                            int _fuenteFactura = Convert.ToInt32((CommonClass.Funciones.ObtieneValorConfig("WN_FACFUEN", Principal.ListaConfig)).ToString().Trim());
                            string _glosaMult = ((CommonClass.Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig)).ToString().Trim());
                            string nvta = ((CommonClass.Funciones.ObtieneValorConfig("WL_NOTAVENTA", Principal.ListaConfig)).ToString().Trim());
                            // When sales notes are configured, no invoice is printed here, but the
                            // credit slip below still is.
                            if (nvta == "True")
                            {
                            }
                            else
                            {
                                FacturaImpresionDto respuestaImpre = new FacturaImpresionDto();
                                if (_ImpTermica)
                                {
                                    if (contadorEmpresas == 1)
                                    {
                                        var total = _ImprimirBoucherParaVale ? totalVales + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text)) : TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text);
                                        var vales = _ImprimirBoucherParaVale ? 0 : totalVales;
                                        var cambio = montoEfectivoTotal > 0 || montoTarjetaTotal > 0 ? TipoDouble(Cambio_Descuento.Text) : 0.0;

                                        // With Principal.ActivaSFE set, nothing is printed here on
                                        // a thermal printer. That includes a third-party invoice
                                        // stored through InsertaFactur.
                                        if (!Principal.ActivaSFE)
                                        {


                                            // Without electronic invoicing the invoice is printed
                                            // from local data. The vouchers column receives
                                            // vouchers plus the discount.
                                            _MFFactura = CommonClass.Funciones.ImprimirFactura(_MF.Rows[0][0].ToString(), _MF.Rows[0][1].ToString(), _MF.Rows[0][2].ToString(), _MF1.Rows[0][0].ToString(), nit,
                                           Int32.Parse(dtingreso.Rows[0][2].ToString()), nrofact, DateTime.Parse(dtingreso.Rows[0][3].ToString()), txtRazonSocial.Text,
                                           numero_4.Text, false, _FechaHoraServidor, dtingreso.Rows[0][0].ToString(), DateTime.Parse(_MF1.Rows[0][1].ToString()),
                                           _MF2.Rows[0][0].ToString(), Int32.Parse(dtingreso.Rows[0][1].ToString()), _DETALLE,
                                           montoEfectivoTotal, totalVales + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text)), montoTarjetaTotal, TipoDouble(Cambio_Descuento.Text), montocxc,
                                           _PuntoV, NombreDescuento, EMPRESA, titulo1, _ActvidadEconomica, _dirEmpresa, _telEmpresa, _MF1.Rows[0][3].ToString(), Int32.Parse(_NumHabilitacionCajero), _fuenteFactura, _glosaMult, false, _UsarICE, Convert.ToDouble(txtIce.Text), _HoraFactura, _ImprimeHoraFactura, 0.0, false);
                                        }




                                        if (!Principal.ActivaSFE) generaCopiaDigital(dtingreso, nrofact, _MFFactura);
                                    }
                                    else
                                    {
                                        // Both total and vales are passed to the credit-or-card
                                        // print call below. For example, with voucher receipts on,
                                        // vouchers of 20 and a discount of 5 give total 25 and
                                        // vales 0.
                                        var total = _ImprimirBoucherParaVale ? _ValesEmpresas + _DescuentoEmpresa : _DescuentoEmpresa;
                                        var vales = _ImprimirBoucherParaVale ? 0 : _ValesEmpresas;
                                        var cambio = _CobradoEmpresas > 0 || _TarjetaEmpresa > 0 ? CambioEmpresa : 0.0;


                                        if (!Principal.ActivaSFE)
                                        {
                                            // When this company has credit or card amounts, it is
                                            // printed with cash and change at 0 and the total from
                                            // the voucher-receipt rule. Otherwise it gets the
                                            // amount charged and its change.
                                            if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0) _MFFactura = CommonClass.Funciones.ImprimirFactura(_MF.Rows[0][0].ToString(), _MF.Rows[0][1].ToString(), _MF.Rows[0][2].ToString(), _MF1.Rows[0][0].ToString(), nit,
                                                Int32.Parse(dtingreso.Rows[0][2].ToString()), nrofact, DateTime.Parse(dtingreso.Rows[0][3].ToString()), txtRazonSocial.Text,
                                                numero_4.Text, false, _FechaHoraServidor, dtingreso.Rows[0][0].ToString(), DateTime.Parse(_MF1.Rows[0][1].ToString()),
                                                _MF2.Rows[0][0].ToString(), Int32.Parse(dtingreso.Rows[0][1].ToString()), _DETALLE,
                                                 0, total, _TarjetaEmpresa, 0.0, _CxCobrarEmpresa,
                                                 _PuntoV, NombreDescuento, EMPRESA, _NombreEmpresaPrincipal, ACTECONOM, _DireccionCentral, _TelefonoCentral, _MF1.Rows[0][3].ToString(), Int32.Parse(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura, vales, false);
                                            else _MFFactura = CommonClass.Funciones.ImprimirFactura(_MF.Rows[0][0].ToString(), _MF.Rows[0][1].ToString(), _MF.Rows[0][2].ToString(), _MF1.Rows[0][0].ToString(), nit,
                                                Int32.Parse(dtingreso.Rows[0][2].ToString()), nrofact, DateTime.Parse(dtingreso.Rows[0][3].ToString()), txtRazonSocial.Text,
                                                numero_4.Text, false, _FechaHoraServidor, dtingreso.Rows[0][0].ToString(), DateTime.Parse(_MF1.Rows[0][1].ToString()),
                                                _MF2.Rows[0][0].ToString(), Int32.Parse(dtingreso.Rows[0][1].ToString()), _DETALLE,
                                                 _CobradoEmpresas, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, cambio, _CxCobrarEmpresa,
                                                 _PuntoV, NombreDescuento, EMPRESA, _NombreEmpresaPrincipal, ACTECONOM, _DireccionCentral, _TelefonoCentral, _MF1.Rows[0][3].ToString(), Int32.Parse(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura, vales, false);
                                        }

                                        

                                        if (!Principal.ActivaSFE) generaCopiaDigital(dtingreso, nrofact, _MFFactura);
                                    }

                                }
                                else if (dtingreso.Rows.Count > 0)
                                {
                                    // The non-thermal format is ImprimirFactura36 and needs
                                    // dtingreso rows. Electronic invoices stored through the
                                    // manager are therefore not printed in this branch.
                                    if (contadorEmpresas == 1) _MFFactura = CommonClass.Funciones.ImprimirFactura36(_MF.Rows[0][0].ToString(), _MF.Rows[0][1].ToString(), _MF.Rows[0][2].ToString(), _MF1.Rows[0][0].ToString(), nit,
                                        Int32.Parse(dtingreso.Rows[0][2].ToString()), nrofact, DateTime.Parse(dtingreso.Rows[0][3].ToString()), txtRazonSocial.Text,
                                        numero_4.Text, false, _FechaHoraServidor, dtingreso.Rows[0][0].ToString(), DateTime.Parse(_MF1.Rows[0][1].ToString()),
                                        _MF2.Rows[0][0].ToString(), Int32.Parse(dtingreso.Rows[0][1].ToString()), _DETALLE,
                                        montoEfectivoTotal, totalVales + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text)), montoTarjetaTotal, TipoDouble(Cambio_Descuento.Text), montocxc,
                                        _PuntoV, NombreDescuento, EMPRESA, titulo1, _ActvidadEconomica, _dirEmpresa, _telEmpresa, _MF1.Rows[0][3].ToString(), Int32.Parse(_NumHabilitacionCajero), _fuenteFactura, _glosaMult, false, _UsarICE, Convert.ToDouble(txtIce.Text), _HoraFactura, _ImprimeHoraFactura, 0.0, false);
                                    else
                                    {
                                        // A company with credit or card prints cash and change as
                                        // 0. Otherwise the cash printed is _AnotadoEmpresa, where
                                        // the thermal multi-company call uses _CobradoEmpresas.
                                        if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0) _MFFactura = CommonClass.Funciones.ImprimirFactura36(_MF.Rows[0][0].ToString(), _MF.Rows[0][1].ToString(), _MF.Rows[0][2].ToString(), _MF1.Rows[0][0].ToString(), nit,
                                               Int32.Parse(dtingreso.Rows[0][2].ToString()), nrofact, DateTime.Parse(dtingreso.Rows[0][3].ToString()), txtRazonSocial.Text,
                                               numero_4.Text, false, _FechaHoraServidor, dtingreso.Rows[0][0].ToString(), DateTime.Parse(_MF1.Rows[0][1].ToString()),
                                               _MF2.Rows[0][0].ToString(), Int32.Parse(dtingreso.Rows[0][1].ToString()), _DETALLE,
                                               0.0, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0.0, _CxCobrarEmpresa,
                                               _PuntoV, NombreDescuento, EMPRESA, titulo1, _ActvidadEconomica, _dirEmpresa, _telEmpresa, _MF1.Rows[0][3].ToString(), Int32.Parse(_NumHabilitacionCajero), _fuenteFactura, _glosaMult, false, _UsarICE, Convert.ToDouble(txtIce.Text), _HoraFactura, _ImprimeHoraFactura, 0.0, false);
                                        else _MFFactura = CommonClass.Funciones.ImprimirFactura36(_MF.Rows[0][0].ToString(), _MF.Rows[0][1].ToString(), _MF.Rows[0][2].ToString(), _MF1.Rows[0][0].ToString(), nit,
                                               Int32.Parse(dtingreso.Rows[0][2].ToString()), nrofact, DateTime.Parse(dtingreso.Rows[0][3].ToString()), txtRazonSocial.Text,
                                               numero_4.Text, false, _FechaHoraServidor, dtingreso.Rows[0][0].ToString(), DateTime.Parse(_MF1.Rows[0][1].ToString()),
                                               _MF2.Rows[0][0].ToString(), Int32.Parse(dtingreso.Rows[0][1].ToString()), _DETALLE,
                                               _AnotadoEmpresa, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0.0, _CxCobrarEmpresa,
                                               _PuntoV, NombreDescuento, EMPRESA, titulo1, _ActvidadEconomica, _dirEmpresa, _telEmpresa, _MF1.Rows[0][3].ToString(), Int32.Parse(_NumHabilitacionCajero), _fuenteFactura, _glosaMult, false, _UsarICE, Convert.ToDouble(txtIce.Text), _HoraFactura, _ImprimeHoraFactura, 0.0, false);
                                    }

                                    // On non-thermal printers a digital copy is generated only
                                    // from the implementation date onward.
                                    if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor())generaCopiaDigital(dtingreso, nrofact, _MFFactura);
                                }
                            }

                            // The credit slip is printed once per sale, for the single company or
                            // for the one of EmpresaDelRecibo (the main company when the sale holds
                            // products of it), and never for each of several companies.
                            if (contadorEmpresas == 1 || EMPRESA == empresaRecibo)
                            {
                                // The slip detail is built from Grilla, which is the whole sale,
                                // even when the sale is split among several companies.
                                DataTable dtCxC = CrearDetalleCxC(Grilla);
                                DataTable dtCorrelativoComandaCxC = _PostPagoControlador.ObtieneComandaCxC();


                                // LocalLLevar true prints "LOCAL" and false prints "LLEVAR". The
                                // source flag follows the same barcode-or-express choice as in
                                // llenarFactur.
                                string modo;if (_VentascodigoBarra && Principal.codigoBarraSinMostrador) modo = (FacturacionBarras.LocalLLevar) ? "LOCAL" : "LLEVAR";
                                else modo = (CamFacturacionExpress.LocalLLevar) ? "LOCAL" : "LLEVAR";

                               // verf stays false unless the balance decrement below runs and
                               // returns true, and only then does the export thread start.
                               bool verf = false;
                                // The customer's credit balance is reduced by the net total only
                                // when WL_SALDCXC is enabled.
                                bool real_descuento = Convert.ToBoolean(((CommonClass.Funciones.ObtieneValorConfig("WL_SALDCXC", Principal.ListaConfig)).ToString().Trim()));
                                if (real_descuento)
                                {
                                    // The amount is the whole net total from Total_Neto, applied
                                    // to CuentasporCobrar.Cod_Usuario_Venta. For example, a net
                                    // total of 100 lowers that balance by 100.
                                    verf = _PostPagoControlador.DecrementaSaldoCliente(CuentasporCobrar.Cod_Usuario_Venta, CommonClass.Funciones.TipoDouble(Total_Neto.Text));
                                }
                                var fecha = ConfigControlador.ObtieneFechaHoraServidor();
                                var WN_COI = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig)).Trim();
                                // Column 3 of the cashier data is converted to a boolean and
                                // passed to the slip.
                                var titulo = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
                                var feHAbCaj = _FacturarControlador.FechaHAbCaj(Int32.Parse(_NumHabilitacionCajero));
                                // The stored record supplies the slip's comanda and number, except
                                // when the invoice went through InsertaFactur as a third party
                                // outside electronic invoicing.
                                if (Principal.ActivaSFE && !(!Principal.WL_FACTERCERSFE && Principal.WL_FACT_TERCERO && nit != _NitEmpresa)) {
                                    // Electronic invoicing takes the comanda and number from the
                                    // stored record. Otherwise they come from dtingreso columns 1
                                    // and 2.
                                    CommonClass.Funciones.ImpresionCuentasPorCobrar(feHAbCaj, dtCxC, txtRazonSocial.Text, respFacturaOffline.Comanda, modo, _MF2.Rows[0][0].ToString(), fecha, respFacturaOffline.NumeroFactura, CamFacturacionExpress.NombreClienteCxC, ((CommonClass.Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig)).ToString()),
                                   descuento, Convert.ToBoolean(titulo.Rows[0][3]), CodCxC, WN_COI, CamFacturacionExpress.DocumentoNombreClienteCxC, _UsarICE, 0.0, WL_RESTAURANTE, false);
                                }
                                else {
                                    CommonClass.Funciones.ImpresionCuentasPorCobrar(feHAbCaj, dtCxC, txtRazonSocial.Text, Int32.Parse(dtingreso.Rows[0][1].ToString()), modo, _MF2.Rows[0][0].ToString(), fecha, Int32.Parse(dtingreso.Rows[0][2].ToString()), CamFacturacionExpress.NombreClienteCxC, ((CommonClass.Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig)).ToString()),
                                    descuento, Convert.ToBoolean(titulo.Rows[0][3]), CodCxC, WN_COI, CamFacturacionExpress.DocumentoNombreClienteCxC, _UsarICE, 0.0, WL_RESTAURANTE, false);
                                }

                                // The background export runs only when the balance was actually
                                // reduced, over FTP or locally depending on WL_FTP.
                                if (verf)
                                {
                                    // Compared as exact text, so only the string "True" enables
                                    // the export, and a value such as "true" does not.
                                    string WL_PAQUETE = ((CommonClass.Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig)).ToString().Trim());
                                    if (WL_PAQUETE == "True")
                                    {
                                        string WL_FTP = ((CommonClass.Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig)).ToString().Trim());
                                        if (WL_FTP == "True")
                                        {
                                            // The thread is started and not waited for, so the
                                            // sale continues while the export runs.
                                            Thread thread = new Thread(cuentasxCobrarSSISFTP);
                                            thread.Start();
                                        }
                                        else
                                        {
                                            Thread thread = new Thread(cuentasxCobrarSSIS);
                                            thread.Start();
                                        }




                                    }
                                }

                                // The sale is marked concluded only after the credit slip step.
                                VentaConcluida = true;
                            }


                        }
                    else
                    {
                        // Reached when storing or sending failed for this company, and the sale is
                        // left not concluded.
                        MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                        // Leaves the sale not concluded for this company. A later company that
                        // stores and prints its slip sets VentaConcluida to true again.
                        VentaConcluida = false;
                    }
                }

            }
        }
    }
}
