/*
 * Records a sale that is charged to a credit account, in two variants on the same form.
 * CxCClienteSinFac uses the fixed client code 0001 and saves through InsertaFacturSinFactura.
 * CxCPersonal11 uses 0002, saves through InsertaFactur and also calls the invoice print routines.
 * Both read the payment totals once, then walk every row of dtDosificacion: for each company they
 * rebuild the grid _DgwDatos, fill the transfer tables and save one record, skipping companies
 * with no rows. The form's per-company fields are reset and refilled on each pass, and the comanda
 * and invoice numbers returned by the save feed the printouts.
 */
using System;
using System.Data;
using System.Windows.Forms;
using FlexCell;
using BusinessLogic;
using CommonClass;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using ControlesUsuarioWindows;
using Microsoft.PointOfService;
using System.Data.SqlClient;

namespace VelleLio
{
    public partial class Facturar : Form
    {

















        private void CxCClienteSinFac()
        {
            // Difference between the entered total and the net total, rounded to two places with
            // halves going away from zero. For example, txtTotal 100 and Total_Neto 99.875 give
            // 0.125, which is stored as 0.13 rather than the 0.12 that banker's rounding would
            // give. The value is reused below for the single-company header and the receipt.
            var totalCambio = Math.Round(Convert.ToDouble(txtTotal.Text) - Convert.ToDouble(Total_Neto.Text), 2,
                MidpointRounding.AwayFromZero);

            // Stays empty when no discount percentage is set, so no discount code reaches the
            // record.
            var desc = "";

            if (TipoDouble(Porcentaje.Text) > 0)
            {
                // Institutional sales always carry the code "00"; other sales take the discount
                // code chosen on the form.
                desc = EsVentaInstitucional ? "00" : _CodDescuentoVenta;
            }

            // Loaded with the WC_CONTA setting, where CxCPersonal11 passes WC_VENTAPERS at the
            // same step.
            datosVales(Principal.WC_CONTA);

            // Fixed client code for this variant, set on both fields before any table is filled;
            // CxCPersonal11 uses 0002 in the same way.
            Cod_Cliente = "0001";
            _CodCliente = Cod_Cliente;

            // The payment totals by type and the receipt company are computed once, before the
            // loop, so every company pass sees the same values even though the per-company fields
            // change between passes.
            var sumaVales = SumaMontoVales();
            var sumaCheques = sumaMontoTarjeta();
            var sumaEfectivo = sumaMontoEfectivo();
            var sumaCxc = sumaMontoCuentasxCobrar();
            var empresaRecibo = EmpresaDelRecibo();

            // One pass per dosification row, each row naming a company by NIT, authorization
            // number and EMPRESA. A company whose grid gains no rows is skipped before anything is
            // saved.
            foreach (DataRow row in dtDosificacion.Rows)
            {
                // The per-company amounts are zeroed at the start of each pass so that values left
                // by the previous company are not carried into this one's record or printout.
                _IceMontoEmpresa = 0;
                _DescuentoEmpresa = 0;

                _AnotadoEmpresa = 0;
                _CobradoEmpresas = 0;

                _CxCobrarEmpresa = 0;
                _TarjetaEmpresa = 0;
                _ValesEmpresas = 0;

                // nit selects this company's products below, and autor, the authorization number,
                // is written into every table filled in this pass.
                var nit = row["NIT"].ToString();
                var autor = row["NUM_AUTORIZACION"].ToString();
                var empresa = row["EMPRESA"].ToString();
                var empresaActiva = Principal.WC_TITULO1;

                // The grid is cut back to 21 columns and one row before it is refilled, so the row
                // count checked further down counts only what this pass added.
                _DgwDatos.Cols = 21;
                _DgwDatos.Rows = 1;

                // Receives the sale-wide card, credit, voucher and change totals together with
                // this company's NIT; the per-company fields reset above are read only after this
                // call.
                llenarDatosProductosporEmpresa(nit, sumaCheques, sumaCxc, sumaVales, totalCambio);

                // With a single company nothing is split, so the sale-wide credit, card and
                // voucher totals become the company amounts directly, replacing whatever the call
                // above left in them.
                if (contadorEmpresas == 1)
                {
                    _CxCobrarEmpresa = sumaCxc;
                    _TarjetaEmpresa = sumaCheques;
                    _ValesEmpresas = sumaVales;
                }

                // Header record: with one company the rounded totalCambio goes in as the first
                // value, while with several companies _DescuentoEmpresa takes that place.
                var transFactura = _TransferenciaControlador.FACTURDataTable();
                if (contadorEmpresas == 1) llenarFactur(totalCambio, desc, sumaEfectivo, autor, transFactura);
                else llenarFactur(_DescuentoEmpresa, desc, sumaEfectivo, autor, transFactura);

                // The detail, price-detail, special-combo and material tables take their rows from
                // the form's Grilla when one company is involved and from _DgwDatos when there are
                // more, so each saved record holds only its own company's lines.
                var transFacturDetalle = _TransferenciaControlador.FACTUR_DETALLEDataTable();
                if (contadorEmpresas > 1) llenaFacturDetalle(autor, transFacturDetalle, _DgwDatos);
                else llenaFacturDetalle(autor, transFacturDetalle, Grilla);

                var transFacturDetallePrecioDetalle = _TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable();
                if (contadorEmpresas > 1)
                    llenaFacturDetallePrecioDetalle(autor, transFacturDetallePrecioDetalle, _DgwDatos);
                else llenaFacturDetallePrecioDetalle(autor, transFacturDetallePrecioDetalle, Grilla);

                var transFacturDetalleComboEspecial = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                if (contadorEmpresas > 1)
                    llenaFacturDetalleComboEspecial(autor, transFacturDetalleComboEspecial, _DgwDatos);
                else llenaFacturDetalleComboEspecial(autor, transFacturDetalleComboEspecial, Grilla);

                var transMatUsoProdTemp = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                if (contadorEmpresas > 1) llenarMaterialUsoProduccion(transMatUsoProdTemp, _DgwDatos);
                else llenarMaterialUsoProduccion(transMatUsoProdTemp, Grilla);

                // When only the row left by the reset remains, this company sold nothing in this
                // sale. Nothing is saved or printed for it, and VentaConcluida keeps its current
                // value.
                if (_DgwDatos.Rows <= 1) continue;

                DataTable facturarPropTabla = null;

                // The four calls differ in only two choices. The amount is Total_Neto for one
                // company and _CobradoEmpresas for several, and dtMesa is passed when nroMesa is
                // not zero, null otherwise. EstadisticaPresas reads the same grid as the detail
                // tables did.
                if (contadorEmpresas == 1)
                    if (nroMesa == 0)
                        facturarPropTabla = _FacturarControlador.InsertaFacturSinFactura(transFactura,
                            transFacturDetalle, autor, _CodSuc, TipoDouble(Total_Neto.Text), numero_1.Text, _Vale,
                            transMatUsoProdTemp, EstadisticaPresas(Grilla), 0, 0, transFacturDetalleComboEspecial,
                            transFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, "", null, true);
                    else
                        facturarPropTabla = _FacturarControlador.InsertaFacturSinFactura(transFactura,
                            transFacturDetalle, autor, _CodSuc, TipoDouble(Total_Neto.Text), numero_1.Text, _Vale,
                            transMatUsoProdTemp, EstadisticaPresas(Grilla), 0, 0, transFacturDetalleComboEspecial,
                            transFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, "", dtMesa, true);
                else
                if (nroMesa == 0)
                    facturarPropTabla = _FacturarControlador.InsertaFacturSinFactura(transFactura, transFacturDetalle,
                        autor, _CodSuc, _CobradoEmpresas, numero_1.Text, _Vale, transMatUsoProdTemp,
                        EstadisticaPresas(_DgwDatos), 0, 0, transFacturDetalleComboEspecial,
                        transFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, "", null, true);
                else
                    facturarPropTabla = _FacturarControlador.InsertaFacturSinFactura(transFactura, transFacturDetalle,
                        autor, _CodSuc, _CobradoEmpresas, numero_1.Text, _Vale, transMatUsoProdTemp,
                        EstadisticaPresas(_DgwDatos), 0, 0, transFacturDetalleComboEspecial,
                        transFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, "", dtMesa, true);

                // An empty result sends control to the else branch, which warns, marks the sale as
                // not concluded and lets the loop go on to the next company.
                if (facturarPropTabla.Rows.Count > 0)
                {
                    // Column 2 of the first returned row is the invoice number shown on screen and
                    // column 1 is the comanda number. Both are parsed as integers, and the same
                    // cells feed the receipt below.
                    _FacturaPantalla = int.Parse(facturarPropTabla.Rows[0][2].ToString());
                    NumComanda = int.Parse(facturarPropTabla.Rows[0][1].ToString());


                    // Branch data, the dosification for this authorization and the cashier's name
                    // are looked up once per saved company.
                    var obtieneSucII = _FacturarControlador.ObtieneSucII(_CodSuc);
                    var dtDosificacionSF = _FacturarControlador.ObtieneDosificacion(_CodSuc, autor);
                    var nombreUsuario = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                    DataTable cols;
                    // CrearDetalle gets false as its second argument while the server date is
                    // before _FechaImplementacionSFV, and its default form from that date on.
                    if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                        cols = CrearDetalle(_DgwDatos);
                    else
                        cols = CrearDetalle(_DgwDatos, false);

                    var transFacturaDetalle = new DataTable();

                    var dirNat = Principal.WC_DIR_EMPRESA;
                    var telNat = Principal.WC_TEL_EMPRESA;

                    // The credit receipt, the balance decrement and the sync thread run once per
                    // sale: for the only company, or else for the company of EmpresaDelRecibo
                    // (the one whose EMPRESA equals Principal.WC_TITULO1 when the sale holds
                    // products of it). In this method VentaConcluida is set to true only inside
                    // this block.
                    if (contadorEmpresas == 1 || empresa == empresaRecibo)
                    {
                        // The receipt detail is built from the full Grilla, not from _DgwDatos, so
                        // the receipt lists the whole sale even when several companies are
                        // involved.
                        var datosCxC = CrearDetalleCxC(Grilla);
                        var comanda = _PostPagoControlador.ObtieneComandaCxC();
                        string localLLevar;
                        // The eat-in or take-away label comes from FacturacionBarras when this was
                        // a barcode sale and Principal.codigoBarraSinMostrador is set, and from
                        // Facturacion otherwise. The same test chooses the customer name fields
                        // for the printout below.
                        if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                        {
                            if (FacturacionBarras.LocalLLevar)
                                localLLevar = "LOCAL";
                            else
                                localLLevar = "LLEVAR";
                        }
                        else
                        {
                            if (Facturacion.LocalLLevar)
                                localLLevar = "LOCAL";
                            else
                                localLLevar = "LLEVAR";
                        }
                        // ok stays false when WL_SALDCXC is off, which also stops the sync thread
                        // below from starting. The decrement uses the whole Total_Neto, not a
                        // company share, because this block runs once per sale.
                        var ok = false;
                        if (Principal.WL_SALDCXC)
                        {
                            ok = _PostPagoControlador.DecrementaSaldoCliente(CuentasporCobrar.Cod_Usuario_Venta,
                            Funciones.TipoDouble(Total_Neto.Text));
                        }

                        // The server date and time, the cashier data and the FechaHAbCaj record
                        // are all read just before printing. Column 3 of datos is converted to a
                        // boolean, and int.Parse throws if _NumHabilitacionCajero is not a number.
                        var fechaHora = ConfigControlador.ObtieneFechaHoraServidor();

                        var datos = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal,
                            _CodSuc);

                        var hab = _FacturarControlador.FechaHAbCaj(int.Parse(_NumHabilitacionCajero));

                        // Both print calls pass the comanda (column 1) and invoice number (column
                        // 2) of the saved row, the rounded totalCambio and this pass's
                        // _IceMontoEmpresa. They differ only in taking the customer name and
                        // document from FacturacionBarras or from Facturacion.
                        if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                        {
                            Funciones.ImpresionCuentasPorCobrar(hab, datosCxC, txtNombre.Text,
                                int.Parse(facturarPropTabla.Rows[0][1].ToString()), localLLevar,
                                nombreUsuario.Rows[0][0].ToString(), fechaHora,
                                int.Parse(facturarPropTabla.Rows[0][2].ToString()),
                                FacturacionBarras.NombreClienteCxC, Principal.WC_TITULO2, totalCambio,
                                Convert.ToBoolean(datos.Rows[0][3]), CodCxC, _WCoi,
                                FacturacionBarras.DocumentoNombreClienteCxC, _UsarICE, _IceMontoEmpresa,
                                WL_RESTAURANTE, false);
                        }
                        else
                        {
                            Funciones.ImpresionCuentasPorCobrar(hab, datosCxC, txtNombre.Text,
                                int.Parse(facturarPropTabla.Rows[0][1].ToString()), localLLevar,
                                nombreUsuario.Rows[0][0].ToString(), fechaHora,
                                int.Parse(facturarPropTabla.Rows[0][2].ToString()),
                                Facturacion.NombreClienteCxC, Principal.WC_TITULO2, totalCambio,
                                Convert.ToBoolean(datos.Rows[0][3]), CodCxC, _WCoi,
                                Facturacion.DocumentoNombreClienteCxC, _UsarICE, _IceMontoEmpresa,
                                WL_RESTAURANTE, false);
                        }

                        // The sync runs on a new thread that is started and not waited for, so the
                        // form carries on while it works; WL_FTP selects the FTP variant. A Thread
                        // created this way is a foreground thread, so the process does not exit
                        // before the thread finishes.
                        if (ok)
                        {
                            if (Principal.WL_PAQUETE)
                            {
                                if (Principal.WL_FTP)
                                {
                                    var hilo = new Thread(cuentasxCobrarSSISFTP);
                                    hilo.Start();
                                }
                                else
                                {
                                    var hilo = new Thread(cuentasxCobrarSSIS);
                                    hilo.Start();
                                }
                            }
                        }

                        VentaConcluida = true;
                    }
                }
                else
                {
                    // Shown once for each company whose save returned no rows. A later pass can
                    // still set VentaConcluida back to true.
                    MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                    VentaConcluida = false;
                }
            }
        }

        /// <summary>
        /// Same flow as CxCClienteSinFac, but for client code 0002 and with several differences.
        /// The discount code ignores institutional sales, the QR and delivery flags are forced off,
        /// and the record goes through InsertaFactur. Each saved company's invoice is printed
        /// unless note mode is on, and the balance decrement goes through DecrementaSaldoPersonal.
        /// VentaConcluida is set true for every company that saves.
        /// </summary>
        private void CxCPersonal11()
        {
            var totalCambio = Math.Round(Convert.ToDouble(txtTotal.Text) - Convert.ToDouble(Total_Neto.Text), 2,
                MidpointRounding.AwayFromZero);

            var desc = "";

            // Any positive percentage takes the form's discount code; unlike CxCClienteSinFac
            // there is no "00" case for institutional sales.
            if (TipoDouble(Porcentaje.Text) > 0)
            {
                desc = _CodDescuentoVenta;
            }
            datosVales(Principal.WC_VENTAPERS);

            Cod_Cliente = "0002";
            _CodCliente = Cod_Cliente;

            // Both payment flags are cleared before the insert reads them, so this sale is never
            // recorded as QR or delivery, and the fields stay cleared after the method returns.
            _VentaPagoQR = false;
            _VentaPagoDelivery = false;

            var sumaVales = SumaMontoVales();
            var sumaCheques = sumaMontoTarjeta();
            var sumaEfectivo = sumaMontoEfectivo();
            var sumaCxc = sumaMontoCuentasxCobrar();
            var empresaRecibo = EmpresaDelRecibo();

            // Each pass resets its company fields and grid exactly as in CxCClienteSinFac, so the
            // same skip rule applies: a company with no added rows gets no record and no printout.
            foreach (DataRow row in dtDosificacion.Rows)
            {
                _IceMontoEmpresa = 0;
                _DescuentoEmpresa = 0;

                _AnotadoEmpresa = 0;
                _CobradoEmpresas = 0;

                _CxCobrarEmpresa = 0;
                _TarjetaEmpresa = 0;
                _ValesEmpresas = 0;

                // empresa is matched against empresaRecibo to choose the receipt company, and
                // empresaActiva, the current Principal.WC_TITULO1, goes with it into the invoice
                // print calls.
                var nit = row["NIT"].ToString();
                var autor = row["NUM_AUTORIZACION"].ToString();
                var empresa = row["EMPRESA"].ToString();
                var empresaActiva = Principal.WC_TITULO1;

                _DgwDatos.Cols = 21;
                _DgwDatos.Rows = 1;

                llenarDatosProductosporEmpresa(nit, sumaCheques, sumaCxc, sumaVales, totalCambio);

                if (contadorEmpresas == 1)
                {
                    _CxCobrarEmpresa = sumaCxc;
                    _TarjetaEmpresa = sumaCheques;
                    _ValesEmpresas = sumaVales;
                }

                // The header and detail tables are filled with the same one-company versus
                // several-company choices as in the other method.
                var transFactura = _TransferenciaControlador.FACTURDataTable();
                if (contadorEmpresas == 1) llenarFactur(totalCambio, desc, sumaEfectivo, autor, transFactura);
                else llenarFactur(_DescuentoEmpresa, desc, sumaEfectivo, autor, transFactura);

                var transFacturDetalle = _TransferenciaControlador.FACTUR_DETALLEDataTable();
                if (contadorEmpresas > 1) llenaFacturDetalle(autor, transFacturDetalle, _DgwDatos);
                else llenaFacturDetalle(autor, transFacturDetalle, Grilla);

                var transFacturDetallePrecioDetalle = _TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable();
                if (contadorEmpresas > 1)
                    llenaFacturDetallePrecioDetalle(autor, transFacturDetallePrecioDetalle, _DgwDatos);
                else llenaFacturDetallePrecioDetalle(autor, transFacturDetallePrecioDetalle, Grilla);

                var transFacturDetalleComboEspecial = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                if (contadorEmpresas > 1)
                    llenaFacturDetalleComboEspecial(autor, transFacturDetalleComboEspecial, _DgwDatos);
                else llenaFacturDetalleComboEspecial(autor, transFacturDetalleComboEspecial, Grilla);

                var transMatUsoProdTemp = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                if (contadorEmpresas > 1) llenarMaterialUsoProduccion(transMatUsoProdTemp, _DgwDatos);
                else llenarMaterialUsoProduccion(transMatUsoProdTemp, Grilla);

                // Same skip as in the other method: nothing is saved or printed for a company
                // whose grid kept only the row left by the reset.
                if (_DgwDatos.Rows <= 1) continue;

                DataTable facturarPropTabla = null;

                // InsertaFactur receives the same arguments as the InsertaFacturSinFactura calls,
                // minus the final true. The amount is Total_Neto for one company and
                // _CobradoEmpresas for several, and dtMesa is passed only when nroMesa is not
                // zero.
                if (contadorEmpresas == 1)
                    if (nroMesa == 0)
                        facturarPropTabla = _FacturarControlador.InsertaFactur(transFactura, transFacturDetalle, autor,
                            _CodSuc, TipoDouble(Total_Neto.Text), numero_1.Text, _Vale, transMatUsoProdTemp,
                            EstadisticaPresas(Grilla), 0, 0, transFacturDetalleComboEspecial,
                            transFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, "", null);
                    else
                        facturarPropTabla = _FacturarControlador.InsertaFactur(transFactura, transFacturDetalle, autor,
                            _CodSuc, TipoDouble(Total_Neto.Text), numero_1.Text, _Vale, transMatUsoProdTemp,
                            EstadisticaPresas(Grilla), 0, 0, transFacturDetalleComboEspecial,
                            transFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, "", dtMesa);
                else
                if (nroMesa == 0)
                    facturarPropTabla = _FacturarControlador.InsertaFactur(transFactura, transFacturDetalle, autor,
                        _CodSuc, _CobradoEmpresas, numero_1.Text, _Vale, transMatUsoProdTemp,
                        EstadisticaPresas(_DgwDatos), 0, 0, transFacturDetalleComboEspecial,
                        transFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, "", null);
                else
                    facturarPropTabla = _FacturarControlador.InsertaFactur(transFactura, transFacturDetalle, autor,
                        _CodSuc, _CobradoEmpresas, numero_1.Text, _Vale, transMatUsoProdTemp,
                        EstadisticaPresas(_DgwDatos), 0, 0, transFacturDetalleComboEspecial,
                        transFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, "", dtMesa);

                // Column 2 is the invoice number and column 1 the comanda number, as in the other
                // method. The print calls below also read column 3 as the invoice date and pass
                // column 0 as text.
                if (facturarPropTabla.Rows.Count > 0)
                {
                    _FacturaPantalla = int.Parse(facturarPropTabla.Rows[0][2].ToString());
                    NumComanda = int.Parse(facturarPropTabla.Rows[0][1].ToString());
                    // This result also carries the invoice time in column 8 and a flag in column
                    // 9. Convert.ToDateTime and Convert.ToBoolean throw if those cells hold text
                    // in another form.
                    _HoraFactura = Convert.ToDateTime(facturarPropTabla.Rows[0][8].ToString());
                    ImprimeMensajePromo = Convert.ToBoolean(facturarPropTabla.Rows[0][9].ToString());


                    var obtieneSucII = _FacturarControlador.ObtieneSucII(_CodSuc);
                    var dtDosificacionSF = _FacturarControlador.ObtieneDosificacion(_CodSuc, autor);
                    var nombreUsuario = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                    DataTable cols;
                    if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                        cols = CrearDetalle(_DgwDatos);
                    else
                        cols = CrearDetalle(_DgwDatos, false);
                    var transFacturaDetalle = new DataTable();

                    var dirNat = Principal.WC_DIR_EMPRESA;
                    var telNat = Principal.WC_TEL_EMPRESA;
                    // ndias and multip are passed unchanged to every invoice print call below.
                    var ndias = Principal.WN_FACFUEN;
                    var multip = Principal.WL_GLOSA_MULT;

                    // WL_NOTAVENTA is compared as a string, so only the exact text "True" skips
                    // the invoice print and the digital copy. Any other value, including "true",
                    // prints.
                    var nota = Principal.WL_NOTAVENTA;

                    if (nota == "True")
                    {
                    }
                    else
                    {
                        // _ImpTermica chooses between ImprimirFactura and ImprimirFactura36. The
                        // argument lists match in both branches except for the change value passed
                        // for a single company.
                        if (_ImpTermica)
                        {
                            // Change is taken only when card or cash was used: sumaCheques 0 and
                            // sumaEfectivo 0 give 0, whatever Cambio_Descuento holds.
                            var cambio = TipoDouble(sumaCheques > 0 || sumaEfectivo > 0 ? Cambio_Descuento.Text : "0");
                            // One company prints the sale-wide amounts. The voucher argument adds
                            // the unrounded difference, so sumaVales 20 with txtTotal 100 and
                            // Total_Neto 90 passes 30.
                            if (contadorEmpresas == 1)
                                transFacturaDetalle = Funciones.ImprimirFactura(obtieneSucII.Rows[0][0].ToString(),
                                    obtieneSucII.Rows[0][1].ToString(),
                                    obtieneSucII.Rows[0][2].ToString(),
                                    dtDosificacionSF.Rows[0][0].ToString(),
                                    nit, int.Parse(facturarPropTabla.Rows[0][2].ToString()),
                                    autor, DateTime.Parse(facturarPropTabla.Rows[0][3].ToString()),
                                    txtRazonSocial.Text, numero_1.Text, false,
                                    _FechaHoraServidor, facturarPropTabla.Rows[0][0].ToString(),
                                    DateTime.Parse(dtDosificacionSF.Rows[0][1].ToString()),
                                    nombreUsuario.Rows[0][0].ToString(),
                                    int.Parse(facturarPropTabla.Rows[0][1].ToString()), cols,
                                    sumaEfectivo, sumaVales + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text)),
                                    sumaCheques, cambio, sumaCxc, _PuntoV, NombreDescuento,
                                    empresa, empresaActiva, _ActvidadEconomica,
                                    dirNat, telNat, dtDosificacionSF.Rows[0][3].ToString(),
                                    int.Parse(_NumHabilitacionCajero), ndias, multip,
                                    false, _UsarICE, _IceMontoEmpresa, _HoraFactura,
                                    _ImprimeHoraFactura, 0, false);
                            else
                            {
                                // With several companies the change is always 0, and vouchers plus
                                // _DescuentoEmpresa fill the voucher place. The cash place gets 0
                                // when the company has credit or card amounts, and _AnotadoEmpresa
                                // otherwise.
                                if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0)
                                    transFacturaDetalle = Funciones.ImprimirFactura(obtieneSucII.Rows[0][0].ToString(),
                                        obtieneSucII.Rows[0][1].ToString(),
                                        obtieneSucII.Rows[0][2].ToString(),
                                        dtDosificacionSF.Rows[0][0].ToString(),
                                        nit, int.Parse(facturarPropTabla.Rows[0][2].ToString()),
                                        autor, DateTime.Parse(facturarPropTabla.Rows[0][3].ToString()),
                                        txtRazonSocial.Text, numero_1.Text, false,
                                        _FechaHoraServidor, facturarPropTabla.Rows[0][0].ToString(),
                                        DateTime.Parse(dtDosificacionSF.Rows[0][1].ToString()),
                                        nombreUsuario.Rows[0][0].ToString(),
                                        int.Parse(facturarPropTabla.Rows[0][1].ToString()), cols, 0, _ValesEmpresas + _DescuentoEmpresa,
                                        _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento,
                                        empresa, empresaActiva, _ActvidadEconomica,
                                        dirNat, telNat, dtDosificacionSF.Rows[0][3].ToString(),
                                        int.Parse(_NumHabilitacionCajero), ndias, multip,
                                        false, _UsarICE, _IceMontoEmpresa, _HoraFactura,
                                        _ImprimeHoraFactura, 0, false);
                                else
                                    transFacturaDetalle = Funciones.ImprimirFactura(obtieneSucII.Rows[0][0].ToString(),
                                        obtieneSucII.Rows[0][1].ToString(),
                                        obtieneSucII.Rows[0][2].ToString(),
                                        dtDosificacionSF.Rows[0][0].ToString(),
                                        nit, int.Parse(facturarPropTabla.Rows[0][2].ToString()),
                                        autor, DateTime.Parse(facturarPropTabla.Rows[0][3].ToString()),
                                        txtRazonSocial.Text, numero_1.Text, false,
                                        _FechaHoraServidor, facturarPropTabla.Rows[0][0].ToString(),
                                        DateTime.Parse(dtDosificacionSF.Rows[0][1].ToString()),
                                        nombreUsuario.Rows[0][0].ToString(),
                                        int.Parse(facturarPropTabla.Rows[0][1].ToString()), cols,
                                        _AnotadoEmpresa, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0, _CxCobrarEmpresa,
                                        _PuntoV, NombreDescuento,
                                        empresa, empresaActiva, _ActvidadEconomica,
                                        dirNat, telNat, dtDosificacionSF.Rows[0][3].ToString(),
                                        int.Parse(_NumHabilitacionCajero), ndias, multip,
                                        false, _UsarICE, _IceMontoEmpresa, _HoraFactura,
                                        _ImprimeHoraFactura, 0, false);
                            }

                            // The digital copy needs the table returned by the print call, so it
                            // follows the print. It is made only once the server date has reached
                            // _FechaImplementacionSFV.
                            if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                generaCopiaDigital(facturarPropTabla, autor, transFacturaDetalle);
                        }
                        else
                        {
                            // For one company this branch passes Cambio_Descuento directly,
                            // without the card-or-cash test used in the ImprimirFactura branch.
                            if (contadorEmpresas == 1)
                                transFacturaDetalle = Funciones.ImprimirFactura36(obtieneSucII.Rows[0][0].ToString(),
                                    obtieneSucII.Rows[0][1].ToString(),
                                    obtieneSucII.Rows[0][2].ToString(),
                                    dtDosificacionSF.Rows[0][0].ToString(),
                                    nit, int.Parse(facturarPropTabla.Rows[0][2].ToString()),
                                    autor, DateTime.Parse(facturarPropTabla.Rows[0][3].ToString()),
                                    txtRazonSocial.Text, numero_1.Text, false,
                                    _FechaHoraServidor, facturarPropTabla.Rows[0][0].ToString(),
                                    DateTime.Parse(dtDosificacionSF.Rows[0][1].ToString()),
                                    nombreUsuario.Rows[0][0].ToString(),
                                    int.Parse(facturarPropTabla.Rows[0][1].ToString()), cols,
                                    sumaEfectivo, sumaVales + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text)),
                                    sumaCheques, TipoDouble(Cambio_Descuento.Text), sumaCxc, _PuntoV, NombreDescuento,
                                    empresa, empresaActiva, _ActvidadEconomica,
                                    dirNat, telNat, dtDosificacionSF.Rows[0][3].ToString(),
                                    int.Parse(_NumHabilitacionCajero), ndias, multip,
                                    false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura,
                                    0, false);
                            else
                            {
                                // Same per-company split of cash, voucher, card and credit amounts
                                // as in the ImprimirFactura branch.
                                if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0)
                                    transFacturaDetalle = Funciones.ImprimirFactura36(obtieneSucII.Rows[0][0].ToString(),
                                        obtieneSucII.Rows[0][1].ToString(),
                                        obtieneSucII.Rows[0][2].ToString(),
                                        dtDosificacionSF.Rows[0][0].ToString(),
                                        nit, int.Parse(facturarPropTabla.Rows[0][2].ToString()),
                                        autor, DateTime.Parse(facturarPropTabla.Rows[0][3].ToString()),
                                        txtRazonSocial.Text, numero_1.Text, false,
                                        _FechaHoraServidor, facturarPropTabla.Rows[0][0].ToString(),
                                        DateTime.Parse(dtDosificacionSF.Rows[0][1].ToString()),
                                        nombreUsuario.Rows[0][0].ToString(),
                                        int.Parse(facturarPropTabla.Rows[0][1].ToString()), cols, 0,
                                        _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento,
                                        empresa, empresaActiva, _ActvidadEconomica, dirNat, telNat, dtDosificacionSF.Rows[0][3].ToString(),
                                        int.Parse(_NumHabilitacionCajero), ndias,
                                        multip, false, _UsarICE, _IceMontoEmpresa, _HoraFactura,
                                        _ImprimeHoraFactura, 0, false);
                                else
                                    transFacturaDetalle = Funciones.ImprimirFactura36(obtieneSucII.Rows[0][0].ToString(),
                                        obtieneSucII.Rows[0][1].ToString(),
                                        obtieneSucII.Rows[0][2].ToString(),
                                        dtDosificacionSF.Rows[0][0].ToString(),
                                        nit, int.Parse(facturarPropTabla.Rows[0][2].ToString()),
                                        autor, DateTime.Parse(facturarPropTabla.Rows[0][3].ToString()),
                                        txtRazonSocial.Text, numero_1.Text, false,
                                        _FechaHoraServidor, facturarPropTabla.Rows[0][0].ToString(),
                                        DateTime.Parse(dtDosificacionSF.Rows[0][1].ToString()),
                                        nombreUsuario.Rows[0][0].ToString(),
                                        int.Parse(facturarPropTabla.Rows[0][1].ToString()), cols, _AnotadoEmpresa,
                                        _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento,
                                        empresa, empresaActiva, _ActvidadEconomica, dirNat, telNat, dtDosificacionSF.Rows[0][3].ToString(),
                                        int.Parse(_NumHabilitacionCajero), ndias, multip,
                                        false, _UsarICE, _IceMontoEmpresa, _HoraFactura,
                                        _ImprimeHoraFactura, 0, false);
                            }

                            if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                generaCopiaDigital(facturarPropTabla, autor, transFacturaDetalle);
                        }
                    }

                    // The receipt goes to the only company, or to the one of EmpresaDelRecibo
                    // when there are several, so one staff sale prints a single credit receipt.
                    if (contadorEmpresas == 1 || empresa == empresaRecibo)
                    {
                        // The receipt detail again comes from the full Grilla, and Total_Neto
                        // below is the whole sale, matching a single receipt per sale.
                        var datosCxC = CrearDetalleCxC(Grilla);
                        var comanda = _PostPagoControlador.ObtieneComandaCxC();
                        string localLLevar;
                        if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                        {
                            if (FacturacionBarras.LocalLLevar) localLLevar = "LOCAL";
                            else localLLevar = "LLEVAR";
                        }
                        else
                        {
                            if (Facturacion.LocalLLevar) localLLevar = "LOCAL";
                            else localLLevar = "LLEVAR";
                        }

                        // DecrementaSaldoPersonal takes the place of DecrementaSaldoCliente. With
                        // WL_SALDCXC off, ok stays false and no sync thread starts.
                        var ok = false;
                        if (Principal.WL_SALDCXC)
                        {
                            ok = _PostPagoControlador.DecrementaSaldoPersonal(CuentasporCobrar.Cod_Usuario_Venta,
                            Funciones.TipoDouble(Total_Neto.Text));
                        }

                        var fechaHora = ConfigControlador.ObtieneFechaHoraServidor();

                        var datos = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal,
                            _CodSuc);

                        var hab = _FacturarControlador.FechaHAbCaj(int.Parse(_NumHabilitacionCajero));

                        // The last-but-one argument is true here, where CxCClienteSinFac passes
                        // WL_RESTAURANTE; the other arguments follow the same pattern.
                        if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                        {
                            Funciones.ImpresionCuentasPorCobrar(hab, datosCxC, txtNombre.Text,
                                int.Parse(facturarPropTabla.Rows[0][1].ToString()), localLLevar,
                                nombreUsuario.Rows[0][0].ToString(), fechaHora,
                                int.Parse(facturarPropTabla.Rows[0][2].ToString()),
                                FacturacionBarras.NombreClienteCxC, Principal.WC_TITULO2, totalCambio,
                                Convert.ToBoolean(datos.Rows[0][3]), CodCxC, _WCoi,
                                FacturacionBarras.DocumentoNombreClienteCxC, _UsarICE, _IceMontoEmpresa, true,
                                false);
                        }
                        else
                        {
                            Funciones.ImpresionCuentasPorCobrar(hab, datosCxC, txtNombre.Text,
                                int.Parse(facturarPropTabla.Rows[0][1].ToString()), localLLevar,
                                nombreUsuario.Rows[0][0].ToString(), fechaHora,
                                int.Parse(facturarPropTabla.Rows[0][2].ToString()),
                                Facturacion.NombreClienteCxC, Principal.WC_TITULO2, totalCambio,
                                Convert.ToBoolean(datos.Rows[0][3]), CodCxC, _WCoi,
                                Facturacion.DocumentoNombreClienteCxC, _UsarICE, _IceMontoEmpresa, true,
                                false);
                        }

                        // The sync thread is chosen as in CxCClienteSinFac: it starts only after a
                        // successful decrement with WL_PAQUETE on, and uses the FTP variant when
                        // WL_FTP is set.
                        if (ok)
                        {
                            if (Principal.WL_PAQUETE)
                            {
                                if (Principal.WL_FTP)
                                {
                                    var hilo = new Thread(cuentasxCobrarSSISFTP);
                                    hilo.Start();
                                }
                                else
                                {
                                    var hilo = new Thread(cuentasxCobrarSSIS);
                                    hilo.Start();
                                }
                            }
                        }
                    }

                    // Set for every company whose save returned rows, whether or not it is the
                    // receipt company. With several companies, the value after the loop is that of
                    // the last company that reached the save.
                    VentaConcluida = true;
                }
                else
                {
                    // Shown for each company whose save returned no rows, after which the loop
                    // continues with the next company.
                    MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                    VentaConcluida = false;
                }
            }
        }

    }
}
