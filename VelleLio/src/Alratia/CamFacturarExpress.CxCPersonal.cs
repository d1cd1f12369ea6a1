/*
 * Turns one staff credit sale into one invoice per company row in dtDosificacion, always billed to
 * customer code "0002", then prints it and a receivable voucher. For each company it resets the
 * shared per-company fields and lets llenarDatosProductosporEmpresa fill _DgwDatos and the shares.
 * It then builds header and detail tables from either _DgwDatos or Grilla and saves them. Without
 * electronic invoicing, or for a third-party NIT kept on local invoices, InsertaFactur returns a
 * row in dtGuardado; otherwise the code takes a time, then a number, then a CUF, saves, sends
 * through EnviaFacSIAT, and saves again. The wait windows run ObtenerHORA and EnviaFacSIAT, and
 * the code afterwards reads the shared fields fechaSin and res, so printing, copies, mail and the
 * voucher come only after a successful save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass.Json;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using System.IO;
using VelleLio.Alratia;
using CommonClass;
using iTextSharp.text.pdf;



namespace VelleLio.Alratia
{
  #region Clase: Vistas_Facturar 

  public partial class CamFacturarExpress : Form
  {
    /// <summary>
    /// Runs on the UI thread and shows a message box at each failure. It returns early only when an
    /// offline invoice would carry a date before WD_CONTROLFAC, which also abandons any companies
    /// still left in the loop. Otherwise every company row is visited, and VentaConcluida ends with
    /// the value set by the last company that had product lines.
    /// </summary>
    private void CxCPersonal()

    {
      // Amount tendered above the net total, i.e. the change owed. For example, 100 tendered
      // against a net of 85 gives 15. It is passed as the discount/change for a single-company
      // sale and to the receivable voucher.
      double a = TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text);
      // The same code, empty or not, is handed to llenarFactur for every company, unlike the
      // amount argument, which changes with the number of companies.
      string Descuento = "";

      // A discount code is attached only when a positive percentage was entered. Otherwise the
      // invoice carries an empty code.
      if (TipoDouble(Porcentaje.Text) > 0)
        Descuento = CodigoDescuento;

      // Voucher data is loaded with the WC_VENTAPERS setting. The client credit path in
      // CxCClienteSinFac loads it with WC_CONTA instead, so the two kinds of sale read different
      // voucher settings.
      datosVales(Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_VENTAPERS", Principal.ListaConfig)));
      // Staff credit sales always bill the fixed customer code "0002", whatever customer was on
      // screen.
      Cod_Cliente = "0002";
      // Both customer fields hold the fixed code from here on. Nothing later in this method
      // assigns either of them again, so every company pass sees the same value.
      _CodCliente = Cod_Cliente;

      // These totals cover the whole sale across all companies. Per-company shares are filled
      // separately by llenarDatosProductosporEmpresa.
      double totalVales = SumaMontoVales();
      // The whole-sale card total is passed to llenarDatosProductosporEmpresa for splitting. For a
      // single company it is also copied straight into _TarjetaEmpresa, which then drives the
      // card-number and printed-cash rules.
      double totalTarjeta = sumaMontoTarjeta();
      // Cash collected for the whole sale. llenarFactur receives this full amount for every
      // company, while the multi-company saves pass _CobradoEmpresas as their amount.
      double totalCobrado = sumaMontoEfectivo();
      // Whole-sale receivable amount. With one company it becomes _CxCobrarEmpresa, and it is
      // printed as the receivable total on single-company invoices.
      double totalCuentasxCobrar = sumaMontoCuentasxCobrar();



      // Barcode sales without a counter read their contingency code from the barcode form; all
      // other sales read it from the express form. When a contingency code exists, the
      // authorisations are reloaded in contingency mode.
      if ( _VentascodigoBarra && Principal.codigoBarraSinMostrador)
      {
                // Without electronic invoicing the contingency code is not consulted, and
                // dtDosificacion keeps the rows it held before this method ran.
                if (ActivaSFE && !string.IsNullOrEmpty(FacturacionBarras.frmFacturacionBarras.CodigoCafc))
                    dtDosificacion = _InicioFacturacionControlador.ObtieneDosificacion(_CodSuc,true);
      }
      else
      {
                if (ActivaSFE && !string.IsNullOrEmpty(CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc))
                    dtDosificacion = _InicioFacturacionControlador.ObtieneDosificacion(_CodSuc, true);
            }

            

            // Computed once before the loop. Each company's EMPRESA value is compared with it to
            // decide which pass prints the receivable voucher and lowers the staff balance.
            string empresaRecibo = EmpresaDelRecibo();

            // One invoice is produced for each authorisation row, meaning one per billing company.
            // Everything inside this loop runs once per company.
            foreach (DataRow dr in dtDosificacion.Rows)
            {

        // Per-company accumulators must be zeroed before each company. Otherwise one company's
        // amounts would carry into the next company's invoice.
        _DescuentoEmpresa = 0.0;
        _AnotadoEmpresa = 0.0;
        _CobradoEmpresas = 0.0;
        _CxCobrarEmpresa = 0.0;
        _TarjetaEmpresa = 0.0;
        _ValesEmpresas = 0.0;

        

        // The NIT read here drives the product split, the third-party checks against _NitEmpresa
        // and, on the standard electronic request, the nit field.
        string nit = dr["NIT"].ToString();
        // Unless third-party billing is on, every invoice is issued under the own company's NIT,
        // regardless of the authorisation row.
        if (!_FactTercero)
        {
          nit = _NitEmpresa;
        }
        // The authorisation number goes to every detail builder, to the save and numbering calls,
        // and to the print and copy routines, so all of them refer to the same row.
        string autorizacion = dr["NUM_AUTORIZACION"].ToString();
        string empresa = dr["EMPRESA"].ToString();
        // The economic activity read from this row reaches only the print calls that also pass
        // _NombreEmpresaPrincipal. The other print calls pass the field _ActvidadEconomica
        // instead.
        string ActEconomica=dr["ACTECONOM"].ToString();
        // jalamos la razon social de la empresa configurado por config

        string WC_TITULO1 = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));


        // The company grid is reset to its header row before filling. The row-count test further
        // down relies on this to detect whether the company has any lines.
        _DgwDatos.Cols = 14;
        _DgwDatos.Rows = 1;





        // Receives the NIT after the _FactTercero override, so with third-party billing off every
        // row passes the own NIT here. The whole-sale card, receivable and voucher totals and the
        // change `a` go in unchanged.
        llenarDatosProductosporEmpresa(nit, totalTarjeta, totalCuentasxCobrar, totalVales, a);

        // With a single company, that company takes the whole sale's card, voucher and receivable
        // totals instead of per-company shares.
        if (contadorEmpresas == 1)
        {
          // Only these three shares are replaced. _DescuentoEmpresa, _AnotadoEmpresa and
          // _CobradoEmpresas keep whatever the split left, and the single-company paths below read
          // whole-sale values instead of them.
          _CxCobrarEmpresa = totalCuentasxCobrar;
          _TarjetaEmpresa = totalTarjeta;
          _ValesEmpresas = totalVales;
        }



                // Header table for this company. llenarFactur fills it, and the local saves pass
                // it as their first argument.
                DataTable dTransaccion = _TransferenciaControlador.FACTURDataTable();
                // A single company uses the whole-sale change `a`. With several companies, each
                // uses its own discount share.
                if (contadorEmpresas == 1)
                  llenarFactur(a, Descuento, totalCobrado, autorizacion, dTransaccion);
                else
                  llenarFactur(_DescuentoEmpresa, Descuento, totalCobrado, autorizacion, dTransaccion);

                // These detail rows also feed CrearDetalleAlratia when the restaurant flag selects
                // that printed layout.
                DataTable dtDetalle = _TransferenciaControlador.FACTUR_DETALLEDataTable();

                // With several companies, detail rows come from the per-company grid. With one
                // company, they come straight from the main grid.
                if (contadorEmpresas > 1)
                  llenaFacturDetalle(autorizacion, dtDetalle, _DgwDatos);
                else
                  llenaFacturDetalle(autorizacion, dtDetalle, Grilla);


                // Price-detail rows are built from the same grid as the detail rows and go into
                // every local save call.
                DataTable dtPrecioDetalle = _TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable();

                if (contadorEmpresas > 1)
                  llenaFacturDetallePrecioDetalle(autorizacion, dtPrecioDetalle, _DgwDatos);
                else
                  llenaFacturDetallePrecioDetalle(autorizacion, dtPrecioDetalle, Grilla);

                // Special-combo rows are read from the same grid as the detail rows, so the three
                // detail tables describe the same lines.
                DataTable dtComboEspecial = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                if (contadorEmpresas > 1)
                  llenaFacturDetalleComboEspecial(autorizacion, dtComboEspecial, _DgwDatos);
                else
                  llenaFacturDetalleComboEspecial(autorizacion, dtComboEspecial, Grilla);


                // Production material use is built without the authorisation, unlike the three
                // detail tables, and is saved together with them on the local path.
                DataTable dMaterialUsoproduccion = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                if (contadorEmpresas > 1)
                  llenarMaterialUsoProduccion(dMaterialUsoproduccion, _DgwDatos);
                else
                  llenarMaterialUsoProduccion(dMaterialUsoproduccion, Grilla);



                // Only companies with at least one product line beyond the header row get an
                // invoice. The others are skipped silently.
                if (_DgwDatos.Rows > 1)
                {
                    // Electronic invoice body. It is filled from the shared header and detail
                    // DTOs, and later printed by ImpresionFacturaSfe with the saved number and
                    // CUF.
                    FacturaConIceDto conIceDto = new FacturaConIceDto();
                    ResultadoDto resultado = new ResultadoDto();
                    // Stays an empty table on the electronic path, because only the local
                    // InsertaFactur calls assign it. The print condition and the 36-column printer
                    // both test its row count.
                    DataTable dtGuardado = new DataTable();
                    GrabacionFacturaDto grabacionFactura = new GrabacionFacturaDto();
                    // Holds the first row returned by the second save. It supplies the electronic
                    // invoice number, order number, date and authorisation used in printing,
                    // copies and mail.
                    GrabacionFacturaDto Insertado = new GrabacionFacturaDto();
                    // Stays empty on the local paths and is set only on the electronic path.
                    // There, the log entries parse it with Convert.ToInt32.
                    var numeroFacturaSin = "";
                    // Starts true and is cleared only by failures on the electronic path. Local
                    // saves therefore rely on dtGuardado's row count alone to allow printing.
                    bool insertarfactura = true;
                    // True while the tax service time is in use. Any fallback to server time, or a
                    // contingency code, sets it false, which later records the emission as type 2
                    // and not sent.
                    bool datosfechaservidor = true;

                    // Emission type starts as online (1). The steps below drop it to 2 when the
                    // tax service time cannot be used or a contingency code is in force.
                    _TipoEmision = 1; // CODIGO QUE INDICA QUE PONEN FACTURA EN LINEA

                    // Without electronic invoicing, the invoice is only saved locally, and the
                    // table row comes back in dtGuardado. The total saved is the net total for one
                    // company, or the company's collected share otherwise.
                    if (ActivaSFE == false)  //  con esto  preguntamos que si la  activación de la emisión de facturas por SIN <---
                    {
                        // A single company saves the whole sale, with the amount taken from
                        // Total_Neto and the piece statistics from Grilla.
                        if (contadorEmpresas == 1)
                        {
                            // A table number of zero means the sale is not tied to a table, so no
                            // table data is passed.
                            if (nroMesa == 0)
                            {
                                // dtMesa is passed as null here. The table variant below differs
                                // only in that last argument.
                                dtGuardado = _FacturarControlador.InsertaFactur(dTransaccion, dtDetalle, autorizacion, _CodSuc, TipoDouble(Total_Neto.Text), numero_4.Text, _Vale, dMaterialUsoproduccion, EstadisticaPresas(Grilla,"",0), 0, 0, dtComboEspecial, dtPrecioDetalle, false, false, "", null);
                
                            }
                            else
                            {
                                dtGuardado = _FacturarControlador.InsertaFactur(dTransaccion, dtDetalle, autorizacion, _CodSuc, TipoDouble(Total_Neto.Text), numero_4.Text, _Vale, dMaterialUsoproduccion, EstadisticaPresas(Grilla,"",0), 0, 0, dtComboEspecial, dtPrecioDetalle, false, false, "", dtMesa);
                            }
                         }
                        else
                        {
                            
                            // Several companies each save their own share, with the amount
                            // _CobradoEmpresas and the piece statistics from _DgwDatos.
                            if (nroMesa  ==0)
                            {

                                dtGuardado = _FacturarControlador.InsertaFactur(dTransaccion, dtDetalle, autorizacion, _CodSuc, _CobradoEmpresas, numero_4.Text, _Vale, dMaterialUsoproduccion, EstadisticaPresas(_DgwDatos,"",0), 0, 0, dtComboEspecial, dtPrecioDetalle, false, false, "",null);
                
                                
                            }
                            else
                            {


                                dtGuardado = _FacturarControlador.InsertaFactur(dTransaccion, dtDetalle, autorizacion, _CodSuc, _CobradoEmpresas, numero_4.Text, _Vale, dMaterialUsoproduccion, EstadisticaPresas(_DgwDatos,"",0), 0, 0, dtComboEspecial, dtPrecioDetalle, false, false, "",dtMesa);
                            
                            }
                        }
                    }
                    else
                    {  

                        // When third-party invoices are not electronic and this company's NIT
                        // differs from the own NIT, the invoice takes the local save path as in
                        // non-electronic mode, even though electronic invoicing is active.
                        if (!Principal.WL_FACTERCERSFE && Principal.WL_FACT_TERCERO && nit != _NitEmpresa)
                        { // EMITIR COMPUTARZADA

                            // These are the same four save variants as the non-electronic path.
                            // The table test is written as nroMesa != 0, so the first call of each
                            // pair is the table one.
                            if (contadorEmpresas == 1)
                            {
                                if (nroMesa != 0)
                                {

                                    dtGuardado = _FacturarControlador.InsertaFactur(dTransaccion, dtDetalle, autorizacion, _CodSuc, TipoDouble(Total_Neto.Text), numero_4.Text, _Vale, dMaterialUsoproduccion, EstadisticaPresas(Grilla,"",0), 0, 0, dtComboEspecial, dtPrecioDetalle, false, false, "", dtMesa);
                                }
                                else
                                {

                                    dtGuardado = _FacturarControlador.InsertaFactur(dTransaccion, dtDetalle, autorizacion, _CodSuc, TipoDouble(Total_Neto.Text), numero_4.Text, _Vale, dMaterialUsoproduccion, EstadisticaPresas(Grilla,"",0), 0, 0, dtComboEspecial, dtPrecioDetalle, false, false, "", null);
                                }



                            }
                            else
                            {
                                
                                if (nroMesa != 0)
                                {


                                    dtGuardado = _FacturarControlador.InsertaFactur(dTransaccion, dtDetalle, autorizacion, _CodSuc, _CobradoEmpresas, numero_4.Text, _Vale, dMaterialUsoproduccion, EstadisticaPresas(_DgwDatos,"",0), 0, 0, dtComboEspecial, dtPrecioDetalle, false, false, "", dtMesa);
                                }
                                else
                                {

                                    dtGuardado = _FacturarControlador.InsertaFactur(dTransaccion, dtDetalle, autorizacion, _CodSuc, _CobradoEmpresas, numero_4.Text, _Vale, dMaterialUsoproduccion, EstadisticaPresas(_DgwDatos,"",0), 0, 0, dtComboEspecial, dtPrecioDetalle, false, false, "", null);
                                }


                            }
                        }
                        else
                        {
                          
                          // Every step that obtains the emission time is guarded here. A failed
                          // clock call, a wait-window error or a contingency date that cannot be
                          // read ends in the catch below instead of leaving the method.
                          try
                          {
                            // With a contingency code, the contingency date typed by the user
                            // becomes the invoice time and counts as a valid transaction. The tax
                            // service clock is not queried.
                            var codigoCafc = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.CodigoCafc : CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc;
                            // codigoCafc exists only inside this try block. It is read again after
                            // the catch as codigoCafc2, from the same form chosen by the barcode
                            // test.
                            if (!string.IsNullOrEmpty(codigoCafc))
                            {
                              // Convert.ToDateTime throws on text it cannot parse. The catch then
                              // supplies the server time and emission type 2 instead of the typed
                              // date.
                              var fechaHoraFacturaContingencia = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? Convert.ToDateTime(FacturacionBarras.fechaFacturaContingencia) : Convert.ToDateTime(CamFacturacionExpress.fechaFacturaContingencia);
                              // Trace: with a code set, fechaSin is non-null and transaccion is
                              // true. The block below therefore sets type 2 and datosfechaservidor
                              // false, but leaves fechaHora as the typed contingency date.
                              fechaSin = new HoraFechaDto
                              {
                                fechaHora = fechaHoraFacturaContingencia,
                                mensajesList = null,
                                transaccion = true
                              };
                            }
                            else
                            {
                              // The tax service time is fetched behind a modal wait window capped
                              // at 10 seconds.
                              using (WaitWindow form = new WaitWindow(ObtenerHORA))
                              {
                                // ShowDialog blocks this method until the wait window closes. The
                                // result is read afterwards from fechaSin, not from the window.
                                form.MaxSegundos = 10;
                                form.tituloWaitWindows = "Obteniendo la Fecha/Hora de SIAT";
                                form.ShowDialog(this);
                              }
                            }
                 

                            // When no time came back, the local server time is used and the
                            // invoice becomes emission type 2.
                            if (fechaSin == null)
                            {
                              // The current value of _FechaHoraServidor stands in as the invoice
                              // time when no time arrived.
                              fechaSin = new HoraFechaDto() { fechaHora = _FechaHoraServidor, mensajesList = null, transaccion = true };
                              datosfechaservidor = false;
                              _TipoEmision = 2; // CODIGO QUE INDICA QUE EN MAL ESTADO
                            }
                            else
                            {
                              // Even with a response, a failed transaction or an active
                              // contingency code forces emission type 2. The service's time is
                              // replaced by the server time only when the transaction failed. With
                              // a contingency code, the typed contingency date is kept.
                              if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                              {
                                // Trace: a reply with transaccion false and no contingency code
                                // gives type 2 and the server time. A reply with transaccion true
                                // and no code keeps type 1 and the service's time.
                                if (!fechaSin.transaccion || !string.IsNullOrEmpty(FacturacionBarras.frmFacturacionBarras.CodigoCafc))
                                {
                                  datosfechaservidor = false;
                                  _TipoEmision = 2; // CODIGO QUE INDICA QUE EN MAL ESTADO
                                  if (!fechaSin.transaccion)
                                    fechaSin.fechaHora = _FechaHoraServidor;
                                }
                              }
                              else
                              {
                                if (!fechaSin.transaccion || !string.IsNullOrEmpty(CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc))
                                {
                                  datosfechaservidor = false;
                                  _TipoEmision = 2; // CODIGO QUE INDICA QUE EN MAL ESTADO
                                  if (!fechaSin.transaccion)
                                    fechaSin.fechaHora = _FechaHoraServidor;
                                }
                              }
                            }

                          }
                          catch (Exception)
                          {
                            // Any failure while getting the time falls back to the server time and
                            // emission type 2.
                            datosfechaservidor = false;
                            _TipoEmision = 2;  // CODIGO QUE INDICA QUE EN MAL ESTADO
                            fechaSin = new HoraFechaDto() { fechaHora = _FechaHoraServidor, mensajesList = null, transaccion = true };
                          }

                          // Read again here because codigoCafc exists only inside the try. Both
                          // reads pick the same form through the barcode test.
                          var codigoCafc2 = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.CodigoCafc : CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc;
                            // Offline invoices whose server date falls before the configured
                            // control date are refused, unless a contingency code is in force. The
                            // whole checkout then stops with VentaConcluida false.
                            if (_TipoEmision == 2 && _FechaHoraServidor.Date < Principal.WD_CONTROLFAC.Date && string.IsNullOrEmpty(codigoCafc2))
                            {
                                // Example: with offline emission and a server date two days before
                                // WD_CONTROLFAC, this message appears. With online emission or a
                                // contingency code, the date test does not block.
                                MessageBox.Show("No se puede emitir la factura con una fecha anterior a " + Principal.WD_CONTROLFAC.Date + "\n\n Revise la Fecha de la PC ", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                VentaConcluida = false;
                                // Returning here leaves the loop. Later companies in
                                // dtDosificacion are not invoiced, and no receivable voucher is
                                // printed.
                                return;
                            }

                            // Contingency invoices take the number typed on the sale's form.
                            // Otherwise the next number for this branch and authorisation is
                            // requested.
                            if (!string.IsNullOrEmpty(codigoCafc2))
                            {
                                // The contingency number is turned into text here. It must parse
                                // as Int32 later, when the CUF request and the log entries convert
                                // it.
                                numeroFacturaSin = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.NrofacturaContigencia.ToString() : CamFacturacionExpress.frmCamFacturacionExpress.NrofacturaContigencia.ToString();
                            }
                            else
                            {
                                // Called with the branch, the authorisation and true. The returned
                                // text must parse as Int32 for the CUF request and for the log
                                // entries.
                                numeroFacturaSin = _InicioFacturacionControlador.ObtieneNumFactura(_CodSuc, autorizacion, true);
                            }




                            // The same timestamp goes into the invoice header, the CUF request and
                            // _FechaHoraServidor. This keeps the CUF, the sent document and the
                            // saved record in agreement.
                            _Sfe_FacturaIceCabeceraDto.numeroFactura = numeroFacturaSin;
                            _Sfe_FacturaIceCabeceraDto.fechaEmision = fechaSin.fechaHora;
                            _CufRequestDto.FechaEnvio = fechaSin.fechaHora;

                            // Overwriting _FechaHoraServidor changes more than this invoice. The
                            // offline date check of the next company, the error logs and the
                            // printed local invoices all use this time from here on.
                            _FechaHoraServidor = fechaSin.fechaHora;
                            // Holds the header and detail data for the ICE request and, later, for
                            // ImpresionFacturaSfe. Its number and CUF are set again after the
                            // second save.
                            conIceDto = new FacturaConIceDto
                            {
                                cabecera = _Sfe_FacturaIceCabeceraDto,
                                detalle = _Sfe_FacturaIceDetalleDtos,

                            };




                            // Document sector 14 is sent as an ICE invoice. Every other sector is
                            // mapped into the standard purchase-sale request below.
                            if (Principal.WN_TIPDOCSECTOR == 14)
                            {

                                // Both sector branches build the same CUF request fields. They
                                // differ in the CUF call used on the older API and in the request
                                // DTO that is sent.
                                var cuf = "";
                                GeneraCufRequestDto cufxrequest = new GeneraCufRequestDto();
                                // The request uses tipoFactura 1 and the header's nitEmisor.
                                // Branch, point of sale and control code come from
                                // Principal.CufdActivoDto.
                                GeneraCufRequestDto generarRequest = new GeneraCufRequestDto()
                                {
                                    nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                    fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    tipoFactura = 1,
                                    numeroFactura = Convert.ToInt32(numeroFacturaSin),
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoModalidad = Principal.WN_CODMODALIDAD,
                                    codigoEmision = _TipoEmision,
                                    codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,
                                };
                                cufxrequest = generarRequest;

                                // The newer web API returns the CUF inside a response object. The
                                // older call returns it as a plain string.
                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    // On the newer API the ICE sector uses
                                    // GeneraCufNewComputarizada, the same call as the standard
                                    // sector. Only the older API has a separate ICE call.
                                    GeneraCufNewResponseDto cufNewResponseDto =
                                        _FacturacionServices
                                            .GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(
                                                cufxrequest);
                                    cuf = cufNewResponseDto.codigoCuf;
                                }
                                else
                                    cuf = _FacturacionServices.GeneraCufElectronicaIce<GeneraCufRequestDto, string>(cufxrequest);

                                // The CUF is stored on the shared header so the first save, the
                                // emitted record built without a reply, and the printed invoice
                                // all carry it.
                                _Sfe_FacturaIceCabeceraDto.cuf = cuf;
                                // tipoFactura comes from the modality: WN_CODMODALIDAD 1 gives 6,
                                // and any other value gives 3. The CUF request above used 1
                                // regardless.
                                facturaIceRequestDto = new FacturaIceRequestDto
                                {
                                    // PARAMETROS DE ENTRADA                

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
                                    tipoFactura = Principal.WN_CODMODALIDAD == 1 ? 6 : 3,
                                    inicioTarjeta = txtNroTarjetaInicial.Text,
                                    finTarjeta = txtNroTarjetaFinal.Text,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,
                                    empresa = Principal.WN_EMPRESASIN,
                                    factura = conIceDto,
                                    cuf = cuf
                                };
                                // Formatting to milliseconds and parsing back trims the emission
                                // time to the precision sent in fechaEnvio, so both fields carry
                                // the same value.
                                facturaIceRequestDto.fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                                // Example: an emission time with ticks below a millisecond formats
                                // to three decimals and parses back without them, so it matches
                                // fechaEnvio exactly.
                                facturaIceRequestDto.factura.cabecera.fechaEmision = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"));
                                facturaIceRequestDto.factura.cabecera.numeroFactura = numeroFacturaSin;
                                // Any emission other than online carries exception code 1. Online
                                // emission keeps the exception code chosen on screen.
                                facturaIceRequestDto.factura.cabecera.codigoExcepcion = _TipoEmision != 1 ? 1.ToString() : _CodigoExcepcion.ToString();

                                // On the newer API, a sale with card payment for this company
                                // sends a card number built as initial digits + "00000000" + final
                                // digits. For example, "4567" and "1234" give 456700000001234.
                                // Non-digit input makes Convert.ToInt64 throw.
                                if (Principal.WL_WEBAPI_NEW && _TarjetaEmpresa > 0)
                                    facturaIceRequestDto.factura.cabecera.numeroTarjeta = Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" + txtNroTarjetaFinal.Text.Trim());



                            }
                            else
                            {
                                // Standard sector. It uses the same CUF request as the ICE branch,
                                // but the older API calls GeneraCufComputarizada.
                                var cuf = "";
                                GeneraCufRequestDto cufxrequest = new GeneraCufRequestDto();
                                GeneraCufRequestDto generarRequest = new GeneraCufRequestDto()
                                {

                                    nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                    fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    tipoFactura = 1,
                                    numeroFactura = Convert.ToInt32(numeroFacturaSin),
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoModalidad = Principal.WN_CODMODALIDAD,
                                    codigoEmision = _TipoEmision,
                                    codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,

                                };

                                cufxrequest = generarRequest;


                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    GeneraCufNewResponseDto cufNewResponseDto =
                                        _FacturacionServices
                                            .GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(
                                                cufxrequest);
                                    cuf = cufNewResponseDto.codigoCuf;
                                }
                                else
                                    cuf = _FacturacionServices.GeneraCufComputarizada<GeneraCufRequestDto, string>(cufxrequest);

                                _Sfe_FacturaIceCabeceraDto.cuf = cuf;

                                // The standard request needs numeric types and a string date. Each
                                // ICE header field is converted here, and a null complement
                                // becomes an empty string.
                                FacturaCompraVentaCabeceraDto faccompracabecera =
                                    new FacturaCompraVentaCabeceraDto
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
                                        usuario = _Sfe_FacturaIceCabeceraDto.usuario,
                                    };


                                // Detalle de la factura Computarizada

                                List<FacturaCompraVentaDetalleDto> detalleFacturaComputarizada = new List<FacturaCompraVentaDetalleDto>();

                                // Each ICE detail line is copied into a purchase-sale line, with
                                // no IMEI or serial number.
                                foreach (var itemdet in _Sfe_FacturaIceDetalleDtos)
                                {
                                    // codigoProductoSin and unidadMedida must convert to Int32.
                                    // Other values throw before this company's first save.
                                    FacturaCompraVentaDetalleDto detallefaccompra = new FacturaCompraVentaDetalleDto
                                    {
                                        actividadEconomica = itemdet.actividadEconomica,
                                        cantidad = itemdet.cantidad,
                                        codigoProducto = itemdet.codigoProducto,
                                        codigoProductoSin = Convert.ToInt32(itemdet.codigoProductoSin),
                                        descripcion = itemdet.descripcion,
                                        montoDescuento = itemdet.montoDescuento,
                                        numeroImei = null,
                                        numeroSerie = null,
                                        precioUnitario = itemdet.precioUnitario,
                                        subTotal = itemdet.subTotal,
                                        unidadMedida = Convert.ToInt32(itemdet.unidadMedida),
                                    };

                                    detalleFacturaComputarizada.Add(detallefaccompra);
                                }

                                // FacturaDto wraps the converted header and lines for the
                                // request's factura field.
                                var faccom = new FacturaDto
                                {
                                    cabecera = faccompracabecera,
                                    detalle = detalleFacturaComputarizada,
                                };



                              // nit here is this company's NIT from the loop, while the CUF
                              // request used the header's nitEmisor. tipoFactura comes from
                              // WN_TIPOFACTURA, not from the modality rule of the ICE branch.
                              facturaStandardRequestDto = new FacturaStandardRequestDto
                                {
                                    // PARAMETROS DE ENTRADA                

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
                                    tipoFacturaDocumento = 1,
                                    fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    tipoFactura = Principal.WN_TIPOFACTURA,
                                    inicioTarjeta = txtNroTarjetaInicial.Text,
                                    finTarjeta = txtNroTarjetaFinal.Text,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,
                                    empresa = Principal.WN_EMPRESASIN,
                                    factura = faccom,
                                    codigoPuntoVentaSpecified = true,
                                    archivo = null,
                                    hashArchivo = null,
                                    cuf = cuf,
                                };

                                // Unlike the ICE branch, the header date here stays a string,
                                // formatted the same way as fechaEnvio.
                                facturaStandardRequestDto.fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                                facturaStandardRequestDto.factura.cabecera.fechaEmision = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                                facturaStandardRequestDto.factura.cabecera.numeroFactura = Convert.ToInt32(numeroFacturaSin);
                                // Same exception-code rule as the ICE branch: 1 whenever emission
                                // is not online.
                                facturaStandardRequestDto.factura.cabecera.codigoExcepcion = _TipoEmision != 1 ? 1 : _CodigoExcepcion;

              // Same card-number rule as the ICE branch, with the same Convert.ToInt64 limits on
              // the typed digits.
              if (Principal.WL_WEBAPI_NEW && _TarjetaEmpresa > 0)
                facturaStandardRequestDto.factura.cabecera.numeroTarjeta = Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" + txtNroTarjetaFinal.Text.Trim());

            }



            // Covers both saves and the send. Any exception lands in the catch at the end, which
            // logs an erroneous invoice and blocks printing for this company.
            try
            {

                // Response state is cleared before the first save so a previous company's response
                // cannot leak into this one.
                res = null;
                SinRespuestaSIAT = false;

                // The first save packs the shared per-sale DTOs with SinFactura false and whatever
                // _FacturaEmitidaDto holds at this point. The emitted record is rebuilt after the
                // send.
                FacturacionIceSecInvDto facturacionIceSecInvDto = new FacturacionIceSecInvDto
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

                var ftosinice = facturacionIceSecInvDto;

                // The invoice is saved first, before sending, so a FacturaCabeceraId exists. The
                // emitted-invoice record created later depends on it.
                ResultadoDto guardardatosdto = _GestorFacturas.InsertIceSecInvSFE(ftosinice);

                // A Success of 0 counts as a saved invoice, and only then is the invoice sent.
                if (guardardatosdto.Success == 0)
                {


                    // Only the first returned row is used. It holds the header id used below.
                    grabacionFactura = CommonClass.Json.SerializarJson.DesSerializar<List<GrabacionFacturaDto>>(guardardatosdto.Data).FirstOrDefault();
                    // The Data text is JSON holding a list. With an empty list, FirstOrDefault
                    // yields null and reading FacturaCabeceraId throws into the catch below.
                    int FacturaCabeceraId = grabacionFactura.FacturaCabeceraId;


                    // res and the flag are cleared again right before the send, so only
                    // EnviaFacSIAT can set res for this company.
                    res = null;
                    SinRespuestaSIAT = false;
                    using (WaitWindow form = new WaitWindow(EnviaFacSIAT))
                    {
                        // The send timeout comes from WN_TIMEOUTHILO, not from the fixed 10
                        // seconds used for the time request.
                        form.MaxSegundos = Principal.WN_TIMEOUTHILO;
                        form.tituloWaitWindows = "Enviando Factura a SIAT";
                        form.ShowDialog(this);
                        // If the service never answered, online or offline, a successful response
                        // with code 908 is built locally. The sale then continues, and
                        // SinRespuestaSIAT marks it so the emitted record uses the locally
                        // generated CUF.
                        if (res == null)
                        {
                            SinRespuestaSIAT = true;

                            res = new FacturaResponseDto();
                            res.correcto = true;
                            res.codigoResultado = 908;
                        }
                    }

                    // correcto chooses between recording the emission and logging a rejection. The
                    // locally built 908 response always takes the recording path.
                    if (res.correcto)
                    { // SI efectivamente se emitio la factura

                        // Flavour/piece statistics are recorded only when the invoice was
                        // accepted, or assumed accepted after no reply.
                        EstadisticaPresasSfe(_DgwDatos, "", 0);
                        if (SinRespuestaSIAT)
                        {

                            // With no reply, there is no XML or reception code. The record stores
                            // the local CUF and marks it as sent only when it was online.
                            FacturaEmitidaDto _FacturaEmitidaDtonueva = new FacturaEmitidaDto
                            {


                                FacturaCabeceraId = FacturaCabeceraId,
                                Cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                xml = "",
                                CodigoRecepcion = "",
                                TipoEmision = datosfechaservidor ? (byte)1 : (byte)2,
                                EnviadoSin = datosfechaservidor ? true : false,
                                CodigoExcepcion = _TipoEmision != 1 ? 1 : _CodigoExcepcion,

                            };
                            // The new record replaces the shared _FacturaEmitidaDto, which the
                            // second save and the PDF copy read.
                            _FacturaEmitidaDto = _FacturaEmitidaDtonueva;



                        }
                        else
                        {
                            // On a real reply, CUF, XML and reception code come from the service's
                            // additional data. A missing reception code is stored as empty.
                            var datoAdi = res.datoAdicional.ToString();
                            // datoAdicional arrives as JSON text. The CUF, XML and reception code
                            // are all read from one DatoAdicionalCorrectoDto.
                            DatoAdicionalCorrectoDto datoAdicional =
                                SerializarJson.DesSerializar<DatoAdicionalCorrectoDto>(datoAdi);


                            FacturaEmitidaDto _FacturaEmitidaDtonueva = new FacturaEmitidaDto
                            {

                                Cuf = datoAdicional.cuf,
                                xml = datoAdicional.xml,
                                CodigoRecepcion = string.IsNullOrEmpty(datoAdicional.codigoRecepcion) ? "" : datoAdicional.codigoRecepcion,
                                TipoEmision = datosfechaservidor ? (byte)1 : (byte)2,
                                EnviadoSin = datosfechaservidor ? true : false,
                                CodigoExcepcion = _TipoEmision != 1 ? 1 : _CodigoExcepcion,
                            };
                            _FacturaEmitidaDto = _FacturaEmitidaDtonueva;
                        }



                        // This is the second save, which adds the emission record to the invoice
                        // saved before sending.
                        FacturacionIceSecInvDto facturacionIceSecInvDto2 = new FacturacionIceSecInvDto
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

                        var ftose = facturacionIceSecInvDto2;
                        // The second save calls InsertIceSecInv, not the SFE variant used by the
                        // first save. It sends the same per-sale DTOs plus the new emission
                        // record.
                        resultado = _GestorFacturas.InsertIceSecInv(ftose);

                        // Insertado is read before Success is checked. Its number, order number,
                        // date and authorisation feed the print, copy and mail steps.
                        Insertado = CommonClass.Json.SerializarJson.DesSerializar<List<GrabacionFacturaDto>>(resultado.Data).FirstOrDefault();
                        // The no-reply warning is shown whether or not the second save succeeded.
                        if (SinRespuestaSIAT)
                        {
                            MessageBox.Show("El servidor de Impuestos Nacionales NO RESPONDIO \n Verifique que la factura este en Impuestos Nacionales - SIAT", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }

                        if (resultado.Success == 0)
                        {

                            // The printed invoice uses the number and CUF of the saved record.
                            conIceDto.cabecera.numeroFactura = Insertado.NumeroFactura.ToString();
                            conIceDto.cabecera.cuf = _Sfe_FacturaIceCabeceraDto.cuf;
                            insertarfactura = true;

                            // Offline emission is reported to the user so the invoice can be
                            // checked later.
                            if (!datosfechaservidor)
                            {
                                MessageBox.Show("Se registro la factura como tipo de emision OFFLINE, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        else
                        {
                            // If the second save fails, a follow-up log entry is written with
                            // process 5, and nothing is printed for this company.
                            insertarfactura = false;

                            // NumeroFactura is parsed from numeroFacturaSin, and the reply object
                            // is stored as the message.
                            FacSeguimientoLogDto logDto = new FacSeguimientoLogDto()
                            {
                                SucursalId = Convert.ToInt32(_CodSuc),
                                NumeroFactura = Convert.ToInt32(numeroFacturaSin),
                                Proceso = 5,
                                Cuf = "res: no registro la factura error en success",
                                mensaje = res
                            };

                            ResultadoDto Guardarlog = _GestorFacturas.InsertSeguimientoMensaje(logDto);
                            MessageBox.Show("No se registro la factura, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                        }
                    }
                    else
                    {  // la factura devolvio un error al recibir la factura

                        // A rejected invoice is logged as erroneous and never printed.
                        insertarfactura = false;

                        // Rejections go to the erroneous-invoice log together with the reply. The
                        // follow-up entries below add process 2.
                        FacturaErradaLogDto facturaEnviada = new FacturaErradaLogDto
                        {
                            Fecha = _FechaHoraServidor,
                            SucursalId = Convert.ToInt32(_CodSuc),
                            NumeroFactura = Convert.ToInt32(numeroFacturaSin),
                            mensaje = res
                        };

                        ResultadoDto resultado2 = _GestorFacturas.InsertMensaje(facturaEnviada);

                        // With additional data, process 2 is logged and the user sees the
                        // service's error list or a generic code -1 message. Without it, a
                        // different process 2 entry and message are used.
                        if (res.datoAdicional != null)
                        {
                            FacSeguimientoLogDto logDto = new FacSeguimientoLogDto()
                            {
                                SucursalId = Convert.ToInt32(_CodSuc),
                                NumeroFactura = Convert.ToInt32(numeroFacturaSin),
                                Proceso = 2,
                                Cuf = "res: la factura no se imprimio  error:correcto false",
                                mensaje = res
                            };
                            ResultadoDto Guardarlog = _GestorFacturas.InsertSeguimientoMensaje(logDto);

                            // The additional data is turned into text before its shape is checked.
                            var datoAdi2 = res.datoAdicional.ToString();
                            // Additional data is read as a list of error descriptions only when a
                            // "[" appears after the first character. Each description is shown to
                            // the user.
                            var indxCo = datoAdi2.IndexOf("[");
                            if (indxCo > 0)
                            {
                                // The whole text is deserialised as a list of errors, not only the
                                // part from the bracket on.
                                List<DatosAdicionalErrorDto> datoAdicional2 =
                                    SerializarJson.DesSerializar<List<DatosAdicionalErrorDto>>(datoAdi2);

                                insertarfactura = false;
                                foreach (var item in datoAdicional2)
                                {
                                    // One message box is shown per error description, each ending
                                    // with the notice that the invoice will not print.
                                    MessageBox.Show(item.descripcion + ".\nLa factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }
                            }
                            else
                            {
                                MessageBox.Show("La factura no se imprimira porque no es valida. Codigo de Error -1", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }


                        }
                        else
                        {
                            // A rejection with no additional data is logged with process 2.
                            FacSeguimientoLogDto logDto = new FacSeguimientoLogDto()
                            {
                                SucursalId = Convert.ToInt32(_CodSuc),
                                NumeroFactura = Convert.ToInt32(numeroFacturaSin),
                                Proceso = 2,
                                Cuf = "res: SIAT no damensaje de error",
                                mensaje = res
                            };

                            ResultadoDto Guardarlog = _GestorFacturas.InsertSeguimientoMensaje(logDto);
                            insertarfactura = false;
                            MessageBox.Show("Impuestos Internos no proporciono datos sobre el error. Codigo de Error -1.\nLa factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                }
                else
                {
                    // If the first save fails, the invoice is never sent. A synthetic failed
                    // response is logged with process 5.
                    insertarfactura = false;

                    // No reply exists at this point, so a failed FacturaResponseDto carries the
                    // log message.
                    FacturaResponseDto facturaResponseDto = new FacturaResponseDto()
                    {
                        correcto = false,
                        notificacion = "error en sucess",
                    };

                    FacSeguimientoLogDto logDto = new FacSeguimientoLogDto()
                    {
                        SucursalId = Convert.ToInt32(_CodSuc),
                        NumeroFactura = Convert.ToInt32(numeroFacturaSin),
                        Proceso = 5,
                        Cuf = "res: no registro la factura error en success insert SFE",
                        mensaje = facturaResponseDto
                    };

                    ResultadoDto Guardarlog = _GestorFacturas.InsertSeguimientoMensaje(logDto);
                    MessageBox.Show("No se registro la factura, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }


            }
            catch (Exception ex)
            {
                //en caso de error al enviar la factura hacer esto 
                var mensaje = ex.Message;
                // Messages over 91 characters are cut to their first 90 before being logged.
                mensaje = mensaje.Length > 91 ? mensaje.Substring(0, 90) : mensaje;
                // Example: a 120-character exception message is logged as its first 90 characters,
                // while the message box below shows the full text.
                FacturaResponseDto respuestaError = new FacturaResponseDto() { correcto = false, notificacion = mensaje };

                // Any exception during save or send blocks printing for this company and is logged
                // as an erroneous invoice.
                insertarfactura = false;

                FacturaErradaLogDto facturaEnviada = new FacturaErradaLogDto
                {
                    Fecha = _FechaHoraServidor,
                    SucursalId = Convert.ToInt32(_CodSuc),
                    NumeroFactura = Convert.ToInt32(numeroFacturaSin),
                    mensaje = respuestaError
                };

                ResultadoDto resultado2 = _GestorFacturas.InsertMensaje(facturaEnviada);

                MessageBox.Show(ex.Message, "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            }

                        }
                    }

                    // Printing needs both a successful invoice and a result from the electronic
                    // path (Success 0) or, without it, from the local save path (rows in dtGuardado).
                    if (insertarfactura && (ActivaSFE ? resultado.Success == 0 : dtGuardado.Rows.Count > 0))
                    {

            // Electronic, locally saved and non-electronic invoices each take their printed
            // number, order number and time from different sources. The local path reads
            // dtGuardado columns 2, 1, 8 and 9.
            DataTable dtDatosSu = null;
                        // On the electronic path, the values come from the second save's
                        // Insertado. The exception is a third-party NIT saved locally, which reads
                        // dtGuardado like the non-electronic path.
                        if (ActivaSFE)
                        {
                          if (!Principal.WL_FACTERCERSFE && Principal.WL_FACT_TERCERO && nit != _NitEmpresa)
                          {

                            _FacturaPantalla = int.Parse(dtGuardado.Rows[0][2].ToString());
                            NumComanda = int.Parse(dtGuardado.Rows[0][1].ToString());
                            // Column 8 must convert to a date and column 9 to a boolean. Either
                            // conversion throws on other text.
                            _HoraFactura = Convert.ToDateTime(dtGuardado.Rows[0][8].ToString());
                            ImprimeMensajePromo = Convert.ToBoolean(dtGuardado.Rows[0][9].ToString());
                          }
                          else
                          {
                            // Electronic invoices never print the promotional message.
                            _FacturaPantalla = Insertado.NumeroFactura;
                            NumComanda = Insertado.Comanda;
                            _HoraFactura = Insertado.FechaEmision;
                            ImprimeMensajePromo = false;
                          }
                          
                        }
                        else
                        {
                            // Non-electronic invoices read the same dtGuardado columns as the
                            // third-party case above.
                            _FacturaPantalla = int.Parse(dtGuardado.Rows[0][2].ToString());
                            NumComanda = int.Parse(dtGuardado.Rows[0][1].ToString());
                            _HoraFactura = Convert.ToDateTime(dtGuardado.Rows[0][8].ToString());
                            ImprimeMensajePromo = Convert.ToBoolean(dtGuardado.Rows[0][9].ToString());
                        }

                        // The principal company uses the branch data directly. Other companies
                        // look up the branch data by their NIT.
                        if (empresa == WC_TITULO1)
                          dtDatosSu = _FacturarControlador.ObtieneSucII(_CodSuc);
                        else
                          dtDatosSu = _FacturarControlador.ObtieneSucII(_CodSuc, nit);


                        // Columns 0, 1 and 3 of the authorisation row are passed to the local
                        // print routines. The electronic print uses Principal's company and branch
                        // DTOs instead.
                        DataTable dtdosificacion = _FacturarControlador.ObtieneDosificacion(_CodSuc, autorizacion);

                        // The cashier name in column 0 is printed on the invoice and again on the
                        // receivable voucher.
                        DataTable dCajero = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);

                        DataTable dtDetalleLocal;
                        // The detail builder depends on the installation code and restaurant mode.
                        // Each builder gets a flag telling it whether the implementation date has
                        // been reached.
                        if (_WCoi == "221" || _WCoi == "232")
                        {
                          // Installation codes "221" and "232" take the unit-based detail ahead of
                          // the restaurant flag. All three builders read _DgwDatos.
                          if (_FechaImplementacionSFV <=  ConfigControlador.ObtieneFechaServidor())
                            dtDetalleLocal = CrearDetalleUnidad(_DgwDatos,true);
                          else
                            dtDetalleLocal = CrearDetalleUnidad(_DgwDatos, false);
                        }
                        else if (WL_RESTAURANTE)
                        {
                        if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                          dtDetalleLocal = CrearDetalleAlratia(_DgwDatos, dtDetalle,true);
                        else
                          dtDetalleLocal = CrearDetalleAlratia(_DgwDatos, dtDetalle, false);
                      }else{
                        if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                          dtDetalleLocal = CrearDetalle(_DgwDatos, true);
                        else
                          dtDetalleLocal = CrearDetalle(_DgwDatos, false);
                       } 

                        // Returned by the local print routines and passed to generaCopiaDigital.
                        // The electronic print path leaves it as this empty table.
                        DataTable PuntoVentadt = new DataTable();
                        string WC_DIR_EMPRESA = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
                        string WC_TEL_EMPRESA = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));
                        // Convert.ToInt32 throws when WN_FACFUEN is not numeric text, before
                        // anything is printed for this company.
                        int WN_FACFUEN = Convert.ToInt32(CommonClass.Funciones.ObtieneValorConfig("WN_FACFUEN", Principal.ListaConfig).ToString().Trim());
                        string WL_GLOSA_MULT = CommonClass.Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig).ToString().Trim();

                        string WL_NOTAVENTA = CommonClass.Funciones.ObtieneValorConfig("WL_NOTAVENTA", Principal.ListaConfig).ToString().Trim();

                        // When sales notes are configured, no invoice is printed, but the
                        // receivable voucher below still runs.
                        if (WL_NOTAVENTA == "True")
                        {
                        }
                        else
                        {
                          // Filled only by ImpresionFacturaSfe and then passed to
                          // generaCopiaDigitalSfe to build the PDF copy.
                          FacturaImpresionDto FTEImprimir = new FacturaImpresionDto();
                          // Thermal printers use ImprimirFactura/ImpresionFacturaSfe. Otherwise
                          // the 36-column layout is used.
                          if (_ImpTermica)
                          {
                            // A single company prints whole-sale amounts. The else branch prints
                            // this company's shares.
                            if (contadorEmpresas == 1)
                            {
                              // When vouchers print a separate slip, voucher money is folded into
                              // the change and the printed voucher total is 0. For example,
                              // vouchers of 20 with change 15 print change 35 and voucher 0.
                              double cambio = ((_ImprimirBoucherParaVale ? (totalVales + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text))) : TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text)));
                              double totalVale = (_ImprimirBoucherParaVale ? 0 : totalVales);
                              
                              // Card change is shown only when something was collected in cash or
                              // by card.
                              double cambiotarjeta = ((totalCobrado > 0 || totalTarjeta > 0) ? TipoDouble(Cambio_Descuento.Text) : 0);


                              if (Principal.ActivaSFE)
                              {
                                if (!Principal.WL_FACTERCERSFE && Principal.WL_FACT_TERCERO && nit != _NitEmpresa)
                                {
                                 // Local print for a third-party NIT. It passes cambio, totalVale
                                 // and the card-change value computed above, with _FuenteFactura,
                                 // _GlosaMultiple and _IceMontoEmpresa. The non-electronic call
                                 // below reads font, gloss and ICE from config and txtIce instead.
                                 PuntoVentadt = CommonClass.Funciones.ImprimirFactura(dtDatosSu.Rows[0][0].ToString(), dtDatosSu.Rows[0][1].ToString(), dtDatosSu.Rows[0][2].ToString(), dtdosificacion.Rows[0][0].ToString(), nit, int.Parse(dtGuardado.Rows[0][2].ToString()), autorizacion, DateTime.Parse(dtGuardado.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false, _FechaHoraServidor, dtGuardado.Rows[0][0].ToString(), DateTime.Parse(dtdosificacion.Rows[0][1].ToString()), dCajero.Rows[0][0].ToString(), int.Parse(dtGuardado.Rows[0][1].ToString()), dtDetalleLocal, totalCobrado, cambio, totalTarjeta, cambiotarjeta, totalCuentasxCobrar, _PuntoV, NombreDescuento, empresa, _NombreEmpresaPrincipal, ActEconomica, _DireccionCentral, _TelefonoCentral, dtdosificacion.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura, totalVale, false);
                                }
                                else
                                {
                                // Electronic invoices print from the DTO. The QR link points to
                                // production when the environment code is 1, and to the test URL
                                // otherwise.
                                DatosComplementoImpresionDto facimpComplementoDto =
                                    new DatosComplementoImpresionDto
                                    {
                                      Anulado = false,
                                      Comanda = Insertado.Comanda,
                                      Copia = false,
                                      Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                      ImprimeHora = true,
                                      NombreEmpresa = empresa,
                                      PuntoVenta = _PuntoV,
                                      ReimprimirFactura = false,
                                      UrlParaQr = Principal.WN_CODAMBIENTE == 1 ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                      DescuentoAdicional = _DescuentoAdicional,
                                      ComplementoCI = txtComplementoCi.Text.Trim()

                                    };

                                  // The electronic print takes its number and CUF from conIceDto,
                                  // which was already updated from the saved record.
                                  FTEImprimir = CommonClass.Funciones.ImpresionFacturaSfe(
                                      conIceDto,
                                      Principal.DatosEmpresaDto,
                                      Principal.DatosSucursalDto,
                                      facimpComplementoDto,
                                      Principal.HomologacionUnidadDescripcionDtos,
                                      Principal._ObtenerUnidadesConProductoDtos,
                                      _FuenteFactura,
                                      _TipoEmision,
                                      false
                                  );
                                }
                              }
                              else
                              {
                                  PuntoVentadt = CommonClass.Funciones.ImprimirFactura(dtDatosSu.Rows[0][0].ToString(), dtDatosSu.Rows[0][1].ToString(), dtDatosSu.Rows[0][2].ToString(), dtdosificacion.Rows[0][0].ToString(), nit, int.Parse(dtGuardado.Rows[0][2].ToString()), autorizacion, DateTime.Parse(dtGuardado.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false, _FechaHoraServidor, dtGuardado.Rows[0][0].ToString(), DateTime.Parse(dtdosificacion.Rows[0][1].ToString()), dCajero.Rows[0][0].ToString(), int.Parse(dtGuardado.Rows[0][1].ToString()), dtDetalleLocal, totalCobrado, (totalVales + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text))), totalTarjeta, TipoDouble(Cambio_Descuento.Text), totalCuentasxCobrar, _PuntoV, NombreDescuento, empresa, WC_TITULO1
                                      , _ActvidadEconomica, WC_DIR_EMPRESA, WC_TEL_EMPRESA, dtdosificacion.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), WN_FACFUEN, WL_GLOSA_MULT, false, _UsarICE, Convert.ToDouble(txtIce.Text), _HoraFactura, _ImprimeHoraFactura, 0, false);
                              
                              }

                              // The copy step follows the print choice. A third-party NIT or a
                              // non-electronic sale gets a local copy; an electronic invoice gets
                              // a PDF copy and, optionally, a mail.
                              if (Principal.ActivaSFE)
                              {
                                
                              if (!Principal.WL_FACTERCERSFE && Principal.WL_FACT_TERCERO && nit != _NitEmpresa)
                              {
                                generaCopiaDigital(dtGuardado, autorizacion, PuntoVentadt);
                              }
                              else
                              {
                             

                                  // Files go to a folder named by invoice date (yyyyMMdd) and are
                                  // named authorisation_number. The mail refers to the PDF and XML
                                  // at those paths.
                                  var fechaFactura =  Insertado.Fecha.ToString("yyyyMMdd");
                                  // Example: authorisation A and number 125 give files A_125.xml
                                  // and A_125.pdf inside the folder named by the invoice date in
                                  // yyyyMMdd form.
                                  var nroFactura = Insertado.NumeroFactura.ToString();
                                  var nroAutorizacion = Insertado.NroAutorizacion;
                                  var cliente = Insertado.NombreRazonSocial.ToString();
                                  // Column 1 of the branch data appears under the company name in
                                  // the mail signature.
                                  var nitConNombre = dtDatosSu.Rows[0][1].ToString();
                                  var fechaFacturadt = Insertado.Fecha.ToString();

                                  // The font is loaded from the embedded resource and embedded in
                                  // the PDF copy.
                                  BaseFont fte = BaseFont.CreateFont("lucon.ttf", BaseFont.CP1252, BaseFont.EMBEDDED, true, RecursoNew.lucon, null);
                                  // The PDF copy uses the CUF from _FacturaEmitidaDto, which is
                                  // the reply's CUF or, without a reply, the locally generated
                                  // one.
                                  CommonClass.Funciones.generaCopiaDigitalSfe(Insertado.Fecha, Insertado.NumeroFactura, _FacturaEmitidaDto.Cuf, FTEImprimir, Principal.WC_DIR_COPIA, autorizacion, fte);

                                  // The XML is written and the mail sent only when an email
                                  // address was entered.
                                  if (!string.IsNullOrEmpty(txtEmail.Text))
                                  {
                                    var path = Principal.WC_DIR_COPIA + "\\" + fechaFactura + "\\" +
                                               nroAutorizacion + "_" + nroFactura + ".xml";
                                    // File.CreateText replaces an existing file of the same name.
                                    // resXML is the text written, and the stream is closed before
                                    // the mail call receives the path.
                                    StreamWriter xml = File.CreateText(path);
                                    xml.Write(resXML);
                                    xml.Close();
                                    var pathDeArchivo = Principal.WC_DIR_COPIA + "\\" + fechaFactura + "\\" +
                                                        nroAutorizacion + "_" + nroFactura + ".pdf";

                                    // Sender, password, host and port come from Principal. The
                                    // body names the client, company, number and emission date,
                                    // and both file paths are passed on.
                                    CommonClass.Funciones.EnviaMailSfe("\n          " + cliente +
                                                                       " \n\nLa empresa " + empresa +
                                                                       " ha generado su factura. " +
                                                                       " \n     Razón Social: " + cliente +
                                                                       "\n     Nro.: " + nroFactura +
                                                                       " \n     Fecha Emisión:  " +
                                                                       fechaFacturadt,
                                      empresa + "\n" + nitConNombre + "\n\n", ConfigControlador.ObtieneFechaHoraServidor(),
                                      Principal.WC_MAIL_DE, txtEmail.Text.Trim(), "Factura Electronica Emitida",
                                      Principal.WC_PASS_MAIL, Principal.WC_HOST_SMPT, Principal.WC_MAIL_PUERTO,
                                      pathDeArchivo, path);



                                  }
                                }

                              }
                              else
                                generaCopiaDigital(dtGuardado, autorizacion, PuntoVentadt);
                            }
                            else
                            {

                              // Multi-company variant of the change rule above, using this
                              // company's voucher and discount shares.
                              double cambio = ((_ImprimirBoucherParaVale ? (_ValesEmpresas + _DescuentoEmpresa) : _DescuentoEmpresa));
                              double totalVale = (_ImprimirBoucherParaVale ? 0 : _ValesEmpresas);

                              // CambioEmpresa is shown only when this company collected cash or
                              // card.
                              double cambiotarjeta = ((_CobradoEmpresas > 0 || _TarjetaEmpresa > 0) ? CambioEmpresa : 0);

                              if (Principal.ActivaSFE)
                              {
                                if (!Principal.WL_FACTERCERSFE && Principal.WL_FACT_TERCERO && nit != _NitEmpresa)
                                {
                                  // A company with receivable or card amounts prints zero cash.
                                  // Otherwise it prints its noted amount.
                                  if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0)
                                    PuntoVentadt = CommonClass.Funciones.ImprimirFactura(dtDatosSu.Rows[0][0].ToString(), dtDatosSu.Rows[0][1].ToString(), dtDatosSu.Rows[0][2].ToString(), dtdosificacion.Rows[0][0].ToString(), nit, int.Parse(dtGuardado.Rows[0][2].ToString()), autorizacion, DateTime.Parse(dtGuardado.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false, _FechaHoraServidor, dtGuardado.Rows[0][0].ToString(), DateTime.Parse(dtdosificacion.Rows[0][1].ToString()), dCajero.Rows[0][0].ToString(), int.Parse(dtGuardado.Rows[0][1].ToString()), dtDetalleLocal, 0, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, empresa, WC_TITULO1, _ActvidadEconomica, WC_DIR_EMPRESA, WC_TEL_EMPRESA, dtdosificacion.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), WN_FACFUEN, WL_GLOSA_MULT, false, _UsarICE, Convert.ToDouble(txtIce.Text), _HoraFactura, _ImprimeHoraFactura, 0, false);
                                  else
                                    PuntoVentadt = CommonClass.Funciones.ImprimirFactura(dtDatosSu.Rows[0][0].ToString(), dtDatosSu.Rows[0][1].ToString(), dtDatosSu.Rows[0][2].ToString(), dtdosificacion.Rows[0][0].ToString(), nit, int.Parse(dtGuardado.Rows[0][2].ToString()), autorizacion, DateTime.Parse(dtGuardado.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false, _FechaHoraServidor, dtGuardado.Rows[0][0].ToString(), DateTime.Parse(dtdosificacion.Rows[0][1].ToString()), dCajero.Rows[0][0].ToString(), int.Parse(dtGuardado.Rows[0][1].ToString()), dtDetalleLocal, _AnotadoEmpresa, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, empresa, WC_TITULO1
                                    , _ActvidadEconomica, WC_DIR_EMPRESA, WC_TEL_EMPRESA, dtdosificacion.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), WN_FACFUEN, WL_GLOSA_MULT, false, _UsarICE, Convert.ToDouble(txtIce.Text), _HoraFactura, _ImprimeHoraFactura, 0, false);
                                }
                                else
                                {
                                  DatosComplementoImpresionDto facimpComplementoDto =
                                      new DatosComplementoImpresionDto
                                      {
                                        Anulado = false,
                                        Comanda = Insertado.Comanda,
                                        Copia = false,
                                        Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                        ImprimeHora = true,
                                        NombreEmpresa = empresa,
                                        PuntoVenta = _PuntoV,
                                        ReimprimirFactura = false,
                                        UrlParaQr = Principal.WN_CODAMBIENTE == 1 ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                        DescuentoAdicional = _DescuentoAdicional,
                                        ComplementoCI = txtComplementoCi.Text.Trim()

                                      };

                                  FTEImprimir = CommonClass.Funciones.ImpresionFacturaSfe(
                                      conIceDto,
                                      Principal.DatosEmpresaDto,
                                      Principal.DatosSucursalDto,
                                      facimpComplementoDto,
                                      Principal.HomologacionUnidadDescripcionDtos,
                                      Principal._ObtenerUnidadesConProductoDtos,
                                      _FuenteFactura,
                                      _TipoEmision,
                                      false
                                  );


                                }
                              }
                              else
                              {
                                // The non-electronic multi-company print prints zero cash and
                                // passes cambio when there are receivable or card amounts.
                                // Otherwise it prints _CobradoEmpresas as cash, vouchers plus
                                // discount share as change, and cambiotarjeta. Both calls pass
                                // totalVale.
                                if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0)
                                  PuntoVentadt = CommonClass.Funciones.ImprimirFactura(dtDatosSu.Rows[0][0].ToString(), dtDatosSu.Rows[0][1].ToString(), dtDatosSu.Rows[0][2].ToString(), dtdosificacion.Rows[0][0].ToString(), nit, int.Parse(dtGuardado.Rows[0][2].ToString()), autorizacion, DateTime.Parse(dtGuardado.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false, _FechaHoraServidor, dtGuardado.Rows[0][0].ToString(), DateTime.Parse(dtdosificacion.Rows[0][1].ToString()), dCajero.Rows[0][0].ToString(), int.Parse(dtGuardado.Rows[0][1].ToString()), dtDetalleLocal, 0, cambio, _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, empresa, _NombreEmpresaPrincipal, ActEconomica, _DireccionCentral, _TelefonoCentral, dtdosificacion.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura, totalVale, false);
                                else
                                  PuntoVentadt = CommonClass.Funciones.ImprimirFactura(dtDatosSu.Rows[0][0].ToString(), dtDatosSu.Rows[0][1].ToString(), dtDatosSu.Rows[0][2].ToString(), dtdosificacion.Rows[0][0].ToString(), nit, int.Parse(dtGuardado.Rows[0][2].ToString()), autorizacion, DateTime.Parse(dtGuardado.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false, _FechaHoraServidor, dtGuardado.Rows[0][0].ToString(), DateTime.Parse(dtdosificacion.Rows[0][1].ToString()), dCajero.Rows[0][0].ToString(), int.Parse(dtGuardado.Rows[0][1].ToString()), dtDetalleLocal, _CobradoEmpresas, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, cambiotarjeta, _CxCobrarEmpresa, _PuntoV, NombreDescuento, empresa, _NombreEmpresaPrincipal, ActEconomica, _DireccionCentral, _TelefonoCentral, dtdosificacion.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), _FuenteFactura, _GlosaMultiple, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura, totalVale, false);
                              }


                                // The copy and mail steps repeat the single-company logic, using
                                // this company's Insertado values.
                                if (Principal.ActivaSFE)
                                {

                              if (!Principal.WL_FACTERCERSFE && Principal.WL_FACT_TERCERO && nit != _NitEmpresa)
                              {
                                generaCopiaDigital(dtGuardado, autorizacion, PuntoVentadt);
                              }
                              else
                              {

                                var fechaFactura = Insertado.Fecha.ToString("yyyyMMdd");
                                var nroFactura = Insertado.NumeroFactura.ToString();
                                var nroAutorizacion = Insertado.NroAutorizacion;
                                var cliente = Insertado.NombreRazonSocial.ToString();
                                var nitConNombre = dtDatosSu.Rows[0][1].ToString();
                                var fechaFacturadt = Insertado.Fecha.ToString();

                                BaseFont fte = BaseFont.CreateFont("lucon.ttf", BaseFont.CP1252, BaseFont.EMBEDDED, true, RecursoNew.lucon, null);
                                CommonClass.Funciones.generaCopiaDigitalSfe(Insertado.Fecha,
                                  Insertado.NumeroFactura, _FacturaEmitidaDto.Cuf,
                                  FTEImprimir, Principal.WC_DIR_COPIA,
                                  autorizacion, fte);

                                if (!string.IsNullOrEmpty(txtEmail.Text))
                                {
                                  var path = Principal.WC_DIR_COPIA + "\\" + fechaFactura + "\\" +
                                             nroAutorizacion + "_" + nroFactura + ".xml";
                                  StreamWriter xml = File.CreateText(path);
                                  xml.Write(resXML);
                                  xml.Close();
                                  var pathDeArchivo = Principal.WC_DIR_COPIA + "\\" + fechaFactura + "\\" +
                                                      nroAutorizacion + "_" + nroFactura + ".pdf";

                                  CommonClass.Funciones.EnviaMailSfe("\n          " + cliente +
                                                                     " \n\nLa empresa " + empresa +
                                                                     " ha generado su factura. " +
                                                                     " \n     Razón Social: " + cliente +
                                                                     "\n     Nro.: " + nroFactura +
                                                                     " \n     Fecha Emisión:  " +
                                                                     fechaFacturadt,
                                    empresa + "\n" + nitConNombre + "\n\n", ConfigControlador.ObtieneFechaHoraServidor(),
                                    Principal.WC_MAIL_DE, txtEmail.Text.Trim(), "Factura Electronica Emitida",
                                    Principal.WC_PASS_MAIL, Principal.WC_HOST_SMPT, Principal.WC_MAIL_PUERTO,
                                    pathDeArchivo, path);



                                }
                              }
                              

                              }
                              else
                                generaCopiaDigital(dtGuardado, autorizacion, PuntoVentadt);
                            }
                          }
                          else if (dtGuardado.Rows.Count > 0)
                          {
            // The 36-column layout runs only when dtGuardado has rows. On the electronic path with
            // the company's own NIT, nothing is printed here.
            if (contadorEmpresas == 1)
                            {
                                // The single-company 36-column call passes the same whole-sale
                                // amounts as the thermal non-electronic call.
                                PuntoVentadt = CommonClass.Funciones.ImprimirFactura36(dtDatosSu.Rows[0][0].ToString(), dtDatosSu.Rows[0][1].ToString(), dtDatosSu.Rows[0][2].ToString(), dtdosificacion.Rows[0][0].ToString(), nit, int.Parse(dtGuardado.Rows[0][2].ToString()), autorizacion, DateTime.Parse(dtGuardado.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false, _FechaHoraServidor, dtGuardado.Rows[0][0].ToString(), DateTime.Parse(dtdosificacion.Rows[0][1].ToString()), dCajero.Rows[0][0].ToString(), int.Parse(dtGuardado.Rows[0][1].ToString()), dtDetalleLocal, totalCobrado, (totalVales + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text))), totalTarjeta, TipoDouble(Cambio_Descuento.Text), totalCuentasxCobrar, _PuntoV, NombreDescuento, empresa, WC_TITULO1
                                      , _ActvidadEconomica, WC_DIR_EMPRESA, WC_TEL_EMPRESA, dtdosificacion.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), WN_FACFUEN, WL_GLOSA_MULT, false, _UsarICE, Convert.ToDouble(txtIce.Text), _HoraFactura, _ImprimeHoraFactura, 0, false);
                              }
                            else
                            {
                              // Receivable or card amounts print zero cash. Otherwise
                              // _AnotadoEmpresa is printed as cash, with vouchers plus discount
                              // share as change.
                              if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0)
                                PuntoVentadt = CommonClass.Funciones.ImprimirFactura36(dtDatosSu.Rows[0][0].ToString(), dtDatosSu.Rows[0][1].ToString(), dtDatosSu.Rows[0][2].ToString(), dtdosificacion.Rows[0][0].ToString(), nit, int.Parse(dtGuardado.Rows[0][2].ToString()), autorizacion, DateTime.Parse(dtGuardado.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false, _FechaHoraServidor, dtGuardado.Rows[0][0].ToString(), DateTime.Parse(dtdosificacion.Rows[0][1].ToString()), dCajero.Rows[0][0].ToString(), int.Parse(dtGuardado.Rows[0][1].ToString()), dtDetalleLocal, 0, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, empresa, WC_TITULO1, _ActvidadEconomica, WC_DIR_EMPRESA, WC_TEL_EMPRESA, dtdosificacion.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), WN_FACFUEN, WL_GLOSA_MULT, false, _UsarICE, Convert.ToDouble(txtIce.Text), _HoraFactura, _ImprimeHoraFactura, 0, false);
                              else
                                PuntoVentadt = CommonClass.Funciones.ImprimirFactura36(dtDatosSu.Rows[0][0].ToString(), dtDatosSu.Rows[0][1].ToString(), dtDatosSu.Rows[0][2].ToString(), dtdosificacion.Rows[0][0].ToString(), nit, int.Parse(dtGuardado.Rows[0][2].ToString()), autorizacion, DateTime.Parse(dtGuardado.Rows[0][3].ToString()), txtRazonSocial.Text, numero_4.Text, false, _FechaHoraServidor, dtGuardado.Rows[0][0].ToString(), DateTime.Parse(dtdosificacion.Rows[0][1].ToString()), dCajero.Rows[0][0].ToString(), int.Parse(dtGuardado.Rows[0][1].ToString()), dtDetalleLocal, _AnotadoEmpresa, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, empresa, WC_TITULO1, _ActvidadEconomica, WC_DIR_EMPRESA, WC_TEL_EMPRESA, dtdosificacion.Rows[0][3].ToString(), int.Parse(_NumHabilitacionCajero), WN_FACFUEN, WL_GLOSA_MULT, false, _UsarICE, Convert.ToDouble(txtIce.Text), _HoraFactura, _ImprimeHoraFactura, 0, false);
                            }


                              // The 36-column layout saves a digital copy only once the
                              // implementation date has been reached.
                              if (_FechaImplementacionSFV <=  ConfigControlador.ObtieneFechaServidor())
                                generaCopiaDigital(dtGuardado, autorizacion, PuntoVentadt);

                            }
                        }

                        // The receivable voucher and balance reduction happen once per sale: for a
                        // single company, or for the company of EmpresaDelRecibo (the one whose
                        // name matches WC_TITULO1 when the sale holds products of it).
                        if (contadorEmpresas == 1 || empresa == empresaRecibo)
                        {
                            #region CUENTASxCOBRAR
                            // The voucher detail is built from the main grid Grilla, so it lists
                            // the whole sale even when several companies split it.
                            DataTable dtCuenta = CrearDetalleCxC(Grilla);

                            DataTable dtComanda = _PostPagoControlador.ObtieneComandaCxC();

                            string Modo;
                            // LOCAL or LLEVAR comes from whichever form started the sale.
                            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                            {
                                 if (FacturacionBarras.LocalLLevar)
                                    Modo = "LOCAL";
                                 else
                                   Modo = "LLEVAR";
                            }
                            else
                            {
                                   if (CamFacturacionExpress.LocalLLevar)
                                      Modo = "LOCAL";
                                   else
                                     Modo = "LLEVAR";
                            }
                            // Stays false unless the balance call succeeds. It alone decides
                            // whether the package sync starts.
                            bool DSaldoPersonal = false;
                            // The employee's balance is reduced by the net total only when
                            // WL_SALDCXC is set.
                            bool DecSaldPers = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDCXC", Principal.ListaConfig).ToString().Trim());
                            // Convert.ToBoolean accepts True or False in any letter case after
                            // trimming. Other text throws here, after this company's invoice was
                            // saved and printed.
                            if (DecSaldPers)
                            {
                                // The staff balance is lowered with DecrementaSaldoPersonal by the
                                // whole net total, not by this company's share. The client path in
                                // CxCClienteSinFac calls DecrementaSaldoCliente instead.
                                DSaldoPersonal = _PostPagoControlador.DecrementaSaldoPersonal(CuentasporCobrar.Cod_Usuario_Venta, CommonClass.Funciones.TipoDouble(Total_Neto.Text));
                            }
                            // Server date and time printed on the voucher.
                            DateTime fecha = ConfigControlador.ObtieneFechaHoraServidor();

                            // COI comes from the WN_COI setting here, while the client path passes
                            // the field _WCoi.
                            string COI = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig)).Trim();

                        // Column 3 of the cashier data is converted to a boolean for the voucher,
                        // so row 0 must exist.
                        DataTable DatoCajero = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal,_CodSuc);
                       // _NumHabilitacionCajero must parse as Int32. The returned date is the
                       // voucher's first argument.
                       DateTime dFechaHab = _FacturarControlador.FechaHAbCaj(int.Parse(_NumHabilitacionCajero));
                        if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                        {
                          // The voucher carries the change `a`, the order number and the invoice
                          // number of this company's saved invoice.
                          CommonClass.Funciones.ImpresionCuentasPorCobrar(dFechaHab, dtCuenta, txtRazonSocial.Text, NumComanda, Modo, dCajero.Rows[0][0].ToString(), fecha, _FacturaPantalla, FacturacionBarras.NombreClienteCxC, CommonClass.Funciones.ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig).ToString(), a, Convert.ToBoolean(DatoCajero.Rows[0][3]), CodCxC, COI, FacturacionBarras.DocumentoNombreClienteCxC, _UsarICE, 0.0,WL_RESTAURANTE, true);
                        }
                        else
                        {
                          // Same voucher as the barcode branch, but the client name and document
                          // come from CamFacturacionExpress. The last argument is true here and
                          // false in CxCClienteSinFac.
                          CommonClass.Funciones.ImpresionCuentasPorCobrar(dFechaHab, dtCuenta, txtRazonSocial.Text, NumComanda, Modo, dCajero.Rows[0][0].ToString(), fecha, _FacturaPantalla, CamFacturacionExpress.NombreClienteCxC, CommonClass.Funciones.ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig).ToString(), a, Convert.ToBoolean(DatoCajero.Rows[0][3]), CodCxC, COI, CamFacturacionExpress.DocumentoNombreClienteCxC, _UsarICE, 0.0,WL_RESTAURANTE, true);
                        }

                            // Package files are produced on a background thread, over FTP or not,
                            // only when the balance reduction succeeded and WL_PAQUETE is set.
                            if (DSaldoPersonal)
                            {
                                // WL_PAQUETE must be exactly "True" after trimming; "true" or
                                // "TRUE" skip the sync.
                                string WL_PAQUETE = CommonClass.Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim();

                                if (WL_PAQUETE == "True")
                                {
                                    string WL_FTP = CommonClass.Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim();
                                    if (WL_FTP == "True")
                                    {
                                        // Each thread is started and not joined, so the method
                                        // continues without waiting for the package files.
                                        System.Threading.Thread ThrdArchivosFTPSPCS = new System.Threading.Thread(cuentasxCobrarSSISFTP);
                                        ThrdArchivosFTPSPCS.Start();
                                    }
                                    else
                                    {
                                        System.Threading.Thread ThrdArchivosFTP = new System.Threading.Thread(cuentasxCobrarSSIS);
                                        ThrdArchivosFTP.Start();
                                    }
                                }
                            }

                            #endregion
                        }


                        // The sale counts as concluded after the first company that prints. A
                        // later company can still set it false.
                        VentaConcluida = true;


                    }
          else
          {
            // Reached when the invoice was not saved or was rejected. The sale is marked not
            // concluded.
            MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
            // Also reached when a local save returns no row. A following company that prints can
            // set VentaConcluida back to true.
            VentaConcluida = false;
          }
        }
      }

    }

  }
  #endregion



}
