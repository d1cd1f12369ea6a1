/*
 * Completes two kinds of sale from the express billing form: a staff credit sale that is recorded
 * without a printed invoice, and a delivery sale that is invoiced and printed. Both start by
 * scanning the payment grid with datosVales and summing the payments. They then walk
 * dtDosificacion one row per company, rebuild _DgwDatos with that company's products, fill the
 * invoice, detail, price, combo and material tables, insert them through _FacturarControlador, and
 * leave the outcome in VentaConcluida. The credit sale can lower the staff balance and start an
 * SSIS package run on a new thread. The delivery sale first stores the client, payments and
 * products, then prints invoices and an envio ticket.
 */
using BusinessLogic;
using CommonClass;
using DataAccessLayer;
using FlexCell;
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Management;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
namespace VelleLio.Alratia
{
    public partial class CamFacturarExpress : Form
    {
        /// <summary>
        /// Records a staff credit sale with InsertaFacturSinFactura instead of a printed invoice,
        /// splitting it by company when the sale holds products of more than one, then prints one
        /// credit receipt and may lower the staff balance. It reads the form's totals, the payment
        /// grid grid1 and the sale grid Grilla, and sets VentaConcluida, _FacturaPantalla and
        /// NumComanda from the last company whose insert ran.
        /// </summary>
        private void CxCPersonalSinFac()
        {
            // The discount amount is total minus net; for example, a total of 100 and a net of 90
            // give 10. It goes into the single-company invoice and the credit receipt.
            double num = this.TipoDouble(this.txtTotal.Text) - this.TipoDouble(this.Total_Neto.Text);
            string cod_Descuento = "";
            // A discount code is sent only when a positive percentage is shown; otherwise
            // cod_Descuento stays empty.
            if (this.TipoDouble(this.Porcentaje.Text) > 0.0)
            {
                cod_Descuento = this.CodigoDescuento;
            }
            // Scans the payment grid for a voucher row, using the WC_VENTAPERS setting as the
            // default client code.
            this.datosVales(Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_VENTAPERS", Principal.ListaConfig)));
            // The client code is then fixed to this literal, so a client code read from a voucher
            // row never reaches _CodCliente here. The voucher flag and codes that datosVales set
            // are kept.
            this.Cod_Cliente = "0002";
            this._CodCliente = this.Cod_Cliente;
            double num2 = 0;
            double num3 = 0;
            double num4 = 0;
            double num5 = 0;
            // Sale-wide payment totals are computed once before the loop and reused for every
            // company.
            num2 = this.SumaMontoVales();
            num3 = this.sumaMontoTarjeta();
            num4 = this.sumaMontoEfectivo();
            num5 = this.sumaMontoCuentasxCobrar();
            string empresaRecibo = this.EmpresaDelRecibo();
            // One pass per dosification row, each standing for one company with its own NIT and
            // authorization number.
            foreach (DataRow dr in this.dtDosificacion.Rows)
            {
                // Per-company amounts are zeroed on each pass so the previous company's figures
                // never carry into this one's record.
                this._DescuentoEmpresa = 0.0;
                this._AnotadoEmpresa = 0.0;
                this._CobradoEmpresas = 0.0;
                this._CxCobrarEmpresa = 0.0;
                this._TarjetaEmpresa = 0.0;
                this._ValesEmpresas = 0.0;
                // The NIT selects this company's products, the authorization number goes into
                // every table fill and the insert, and the company name decides whether the
                // receipt prints on this pass.
                string text = dr["NIT"].ToString();
                string text2 = dr["NUM_AUTORIZACION"].ToString();
                string text3 = dr["EMPRESA"].ToString();
                string a = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));
                // _DgwDatos is cut back to its header row before it is filled with this company's
                // products; the Rows > 1 test below relies on this reset.
                this._DgwDatos.Cols = 14;
                this._DgwDatos.Rows = 1;
                this.llenarDatosProductosporEmpresa(text, num3, num5, num2, num);
                // With a single company its share is the whole sale, so the sale-wide card, credit
                // and voucher totals are used directly.
                if (this.contadorEmpresas == 1)
                {
                    this._CxCobrarEmpresa = num5;
                    this._TarjetaEmpresa = num3;
                    this._ValesEmpresas = num2;
                }
                // Each table comes empty from _TransferenciaControlador and is filled by the
                // llenar/llena methods before the insert.
                DataTable dataTable = this._TransferenciaControlador.FACTURDataTable();
                // The single-company invoice carries the full discount; a split invoice carries
                // only this company's share in _DescuentoEmpresa.
                if (this.contadorEmpresas == 1)
                {
                    this.llenarFactur(num, cod_Descuento, num4, text2, dataTable);
                }
                else
                {
                    this.llenarFactur(this._DescuentoEmpresa, cod_Descuento, num4, text2, dataTable);
                }
                DataTable dataTable2 = this._TransferenciaControlador.FACTUR_DETALLEDataTable();
                // With more than one company, the detail, price, combo and material tables are
                // filled from this company's rows in _DgwDatos. With one company they are filled
                // from the full sale grid Grilla.
                if (this.contadorEmpresas > 1)
                {
                    this.llenaFacturDetalle(text2, dataTable2, this._DgwDatos);
                }
                else
                {
                    this.llenaFacturDetalle(text2, dataTable2, Grilla);
                }
                DataTable dataTable3 = this._TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable();
                if (this.contadorEmpresas > 1)
                {
                    this.llenaFacturDetallePrecioDetalle(text2, dataTable3, this._DgwDatos);
                }
                else
                {
                    this.llenaFacturDetallePrecioDetalle(text2, dataTable3, Grilla);
                }
                DataTable dataTable4 = this._TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                if (this.contadorEmpresas > 1)
                {
                    this.llenaFacturDetalleComboEspecial(text2, dataTable4, this._DgwDatos);
                }
                else
                {
                    this.llenaFacturDetalleComboEspecial(text2, dataTable4, Grilla);
                }
                DataTable dataTable5 = this._TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                if (this.contadorEmpresas > 1)
                {
                    this.llenarMaterialUsoProduccion(dataTable5, this._DgwDatos);
                }
                else
                {
                    this.llenarMaterialUsoProduccion(dataTable5, Grilla);
                }
                // Only a company with at least one product row past the header gets a record. A
                // company with none is skipped without touching VentaConcluida.
                if (this._DgwDatos.Rows > 1)
                {
                    DataTable dataTable6 = null;
                    if (this.contadorEmpresas == 1)
                    {
                        // dtMesa is passed only when a table number is set; otherwise null goes in
                        // its place. For one company the amount is the net total shown on the
                        // form.
                        if (this.nroMesa == 0)
                        {
                            dataTable6 = this._FacturarControlador.InsertaFacturSinFactura(dataTable, dataTable2, text2, this._CodSuc, this.TipoDouble(this.Total_Neto.Text), this.numero_4.Text, this._Vale, dataTable5, this.EstadisticaPresas(Grilla, "", 0), 0, 0, dataTable4, dataTable3, false, false, "", null, true);
                        }
                        else
                        {
                            dataTable6 = this._FacturarControlador.InsertaFacturSinFactura(dataTable, dataTable2, text2, this._CodSuc, this.TipoDouble(this.Total_Neto.Text), this.numero_4.Text, this._Vale, dataTable5, this.EstadisticaPresas(Grilla, "", 0), 0, 0, dataTable4, dataTable3, false, false, "", this.dtMesa, true);
                        }
                    }
                    else if (this.nroMesa == 0)
                    {
                        // A split record is inserted for _CobradoEmpresas, this company's charged
                        // amount, with the statistics taken from its own rows in _DgwDatos.
                        dataTable6 = this._FacturarControlador.InsertaFacturSinFactura(dataTable, dataTable2, text2, this._CodSuc, this._CobradoEmpresas, this.numero_4.Text, this._Vale, dataTable5, this.EstadisticaPresas(this._DgwDatos, "", 0), 0, 0, dataTable4, dataTable3, false, false, "", null, true);
                    }
                    else
                    {
                        dataTable6 = this._FacturarControlador.InsertaFacturSinFactura(dataTable, dataTable2, text2, this._CodSuc, this._CobradoEmpresas, this.numero_4.Text, this._Vale, dataTable5, this.EstadisticaPresas(this._DgwDatos, "", 0), 0, 0, dataTable4, dataTable3, false, false, "", this.dtMesa, true);
                    }
                    // The result's first row gives the invoice number in column 2 and the comanda
                    // number in column 1. An empty result shows the error and marks the sale
                    // unfinished, but the loop still goes on to the next company.
                    if (dataTable6.Rows.Count > 0)
                    {
                        this._FacturaPantalla = int.Parse(dataTable6.Rows[0][2].ToString());
                        this.NumComanda = int.Parse(dataTable6.Rows[0][1].ToString());
                        DataTable dataTable7 = this._FacturarControlador.ObtieneSucII(this._CodSuc);
                        DataTable dataTable8 = this._FacturarControlador.ObtieneDosificacion(this._CodSuc, text2);
                        DataTable dataTable9 = this._FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                        DataTable dataTable10;
                        if (this._FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                        {
                            dataTable10 = this.CrearDetalle(this._DgwDatos, true);
                        }
                        else
                        {
                            dataTable10 = this.CrearDetalle(this._DgwDatos, false);
                        }
                        DataTable dt = new DataTable();
                        string cmm_DIR = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
                        string cmm_TEL = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));
                        string text4 = CommonClass.Funciones.ObtieneValorConfig("WL_NOTAVENTA", Principal.ListaConfig).ToString().Trim();
                        if (text4 == "True")
                        {
                        }
                        // The credit receipt is printed, and the balance lowered, only once per
                        // sale. This happens for the sole company, or for the company of
                        // EmpresaDelRecibo (the one whose name matches the main title setting
                        // when the sale holds products of it).
                        if (this.contadorEmpresas == 1 || text3 == empresaRecibo)
                        {
                            // The receipt detail comes from the full sale grid Grilla, not from
                            // _DgwDatos, so it lists the whole sale even when it is printed during
                            // one company's pass.
                            DataTable dataTable11 = this.CrearDetalleCxC(Grilla);
                            DataTable dataTable12 = this._PostPagoControlador.ObtieneComandaCxC();
                            string str;
                            // Local or take-away is read from FacturacionBarras for barcode sales
                            // without a counter, and from CamFacturacionExpress otherwise.
                            if (this._VentascodigoBarra && Principal.codigoBarraSinMostrador)
                            {
                                if (FacturacionBarras.LocalLLevar)
                                {
                                    str = "LOCAL";
                                }
                                else
                                {
                                    str = "LLEVAR";
                                }
                            }
                            else if (CamFacturacionExpress.LocalLLevar)
                            {
                                str = "LOCAL";
                            }
                            else
                            {
                                str = "LLEVAR";
                            }
                            bool anotar = false;
                            // Convert.ToBoolean throws FormatException unless the setting reads
                            // True or False, in any letter case.
                            bool flag2 = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDCXC", Principal.ListaConfig).ToString().Trim());
                            if (flag2)
                            {
                                // The balance is lowered by the whole net total, not by this
                                // company's share. anotar keeps the controller's result and gates
                                // the SSIS run below.
                                anotar = this._PostPagoControlador.DecrementaSaldoPersonal(CuentasporCobrar.Cod_Usuario_Venta, CommonClass.Funciones.TipoDouble(this.Total_Neto.Text));
                            }
                            DateTime fechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();
                            string ancho = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig)).Trim();
                            DataTable dataTable13 = this._FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, this._CodSuc);
                            // int.Parse throws if _NumHabilitacionCajero is not a whole number.
                            // The invoice and comanda numbers printed come from this company's
                            // insert result.
                            DateTime dtFecha = this._FacturarControlador.FechaHAbCaj(int.Parse(this._NumHabilitacionCajero));
                            // Both branches print the same receipt and differ only in whether the
                            // client name and document come from FacturacionBarras or
                            // CamFacturacionExpress. num passes the discount amount.
                            if (this._VentascodigoBarra && Principal.codigoBarraSinMostrador)
                            {
                                CommonClass.Funciones.ImpresionCuentasPorCobrar(dtFecha, dataTable11, this.txtRazonSocial.Text, int.Parse(dataTable6.Rows[0][1].ToString()), str, dataTable9.Rows[0][0].ToString(), fechaHoraServidor, int.Parse(dataTable6.Rows[0][2].ToString()), FacturacionBarras.NombreClienteCxC, CommonClass.Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig).ToString(), num, Convert.ToBoolean(dataTable13.Rows[0][3]), CodCxC, ancho, FacturacionBarras.DocumentoNombreClienteCxC, this._UsarICE, 0.0, WL_RESTAURANTE, true);
                            }
                            else
                            {
                                CommonClass.Funciones.ImpresionCuentasPorCobrar(dtFecha, dataTable11, this.txtRazonSocial.Text, int.Parse(dataTable6.Rows[0][1].ToString()), str, dataTable9.Rows[0][0].ToString(), fechaHoraServidor, int.Parse(dataTable6.Rows[0][2].ToString()), CamFacturacionExpress.NombreClienteCxC, CommonClass.Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig).ToString(), num, Convert.ToBoolean(dataTable13.Rows[0][3]), CodCxC, ancho, CamFacturacionExpress.DocumentoNombreClienteCxC, this._UsarICE, 0.0, WL_RESTAURANTE, true);
                            }
                            // The SSIS package runs only after a successful balance update and
                            // with WL_PAQUETE on. WL_FTP picks which thread method starts,
                            // although both methods check the same settings again themselves.
                            if (anotar)
                            {
                                string text5 = CommonClass.Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim();
                                if (text5 == "True")
                                {
                                    string text7 = CommonClass.Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim();
                                    if (text7 == "True")
                                    {
                                        // A thread created this way is a foreground thread, so the
                                        // process does not exit while the package runs. The form
                                        // does not wait for it and goes on at once.
                                        Thread thread = new Thread(new ThreadStart(this.cuentasxCobrarSSISFTP));
                                        thread.Start();
                                    }
                                    else
                                    {
                                        Thread thread2 = new Thread(new ThreadStart(this.cuentasxCobrarSSIS));
                                        thread2.Start();
                                    }
                                }
                            }
                        }
                        // Set to true once the insert returned a row, whether or not a receipt was
                        // printed on this pass.
                        VentaConcluida = true;
                    }
                    else
                    {
                        MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                        VentaConcluida = false;
                    }
                }
            }
        }
        /// <summary>
        /// Runs on a worker thread started after a credit sale: it looks up the branch name and
        /// asks _FacturarControlador to run an SSIS package for it. WL_FTP and _TareaVales pick the
        /// package: voucher packages when _TareaVales is set, account packages otherwise, each in
        /// an FTP or plain variant.
        /// </summary>
        private void cuentasxCobrarSSIS()
        {
            DataTable dataTable = null;
            string nombreSucursal;
            object obj = null;
            // Uses the existing _SucursalesControlador field, unlike the FTP variant below, which
            // creates a new one first.
            dataTable = this._SucursalesControlador.FiltrardatosSucursales(this._CodSuc, true);
            // The branch name is column 3 of the first row; an empty lookup result throws here on
            // the worker thread.
            nombreSucursal = dataTable.Rows[0][3].ToString();
            string text = CommonClass.Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim();
            if (text == "True")
            {
                string text2 = CommonClass.Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim();
                if (text2 == "True")
                {
                    if (this._TareaVales)
                    {
                        obj = this._FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", nombreSucursal);
                    }
                    else
                    {
                        obj = this._FacturarControlador.ejecutaSSISValesCanjeados("ActCuentaSSISFTP", nombreSucursal);
                    }
                }
                else if (this._TareaVales)
                {
                    obj = this._FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", nombreSucursal);
                }
                else
                {
                    obj = this._FacturarControlador.ejecutaSSISValesCanjeados("ActCuentaSSIS", nombreSucursal);
                }
            }
            // Cleared after every run, so a later call picks an account package unless _TareaVales
            // is set again beforehand.
            this._TareaVales = false;
        }
        /// <summary>
        /// Makes the same package choice as cuentasxCobrarSSIS, but first replaces
        /// _SucursalesControlador with a new instance before the branch lookup, and also clears
        /// _TareaVales at the end.
        /// </summary>
        private void cuentasxCobrarSSISFTP()
        {
            DataTable dataTable = null;
            string nombreSucursal;
            object obj = null;
            this._SucursalesControlador = new SucursalesControlador();
            dataTable = this._SucursalesControlador.FiltrardatosSucursales(this._CodSuc, true);
            nombreSucursal = dataTable.Rows[0][3].ToString();
            string text = CommonClass.Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim();
            if (text == "True")
            {
                string text2 = CommonClass.Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim();
                if (text2 == "True")
                {
                    if (this._TareaVales)
                    {
                        obj = this._FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", nombreSucursal);
                    }
                    else
                    {
                        obj = this._FacturarControlador.ejecutaSSISValesCanjeados("ActCuentaSSISFTP", nombreSucursal);
                    }
                }
                else if (this._TareaVales)
                {
                    obj = this._FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", nombreSucursal);
                }
                else
                {
                    obj = this._FacturarControlador.ejecutaSSISValesCanjeados("ActCuentaSSIS", nombreSucursal);
                }
            }
            this._TareaVales = false;
        }
        /// <summary>
        /// Resets the voucher fields and sets Cod_Cliente to the given default, then looks for the
        /// first voucher row in the payment grid grid1. On a match it takes the reference, voucher
        /// code and client code from columns 5, 6 and 7. With no voucher row the fields keep their
        /// reset values and _Vale stays false.
        /// </summary>
        private void datosVales(string COD_CLI)
        {
            this._Cod_Referencia = "";
            this._Cod_Vale = "";
            this.Cod_Cliente = COD_CLI;
            this._Vale = false;
            string text = "";
            // Row 0 is the grid header, so the scan runs from row 1 to the last row; a grid with
            // only the header skips the loop.
            for (int num = 1; num <= this.grid1.Rows - 1; num++)
            {
                text = this.grid1.Cell(num, 1).Text;
                // A payment-type cell that begins with the voucher prefix marks a voucher row.
                if (text.StartsWith("VALE", StringComparison.Ordinal))
                {
                    this._Cod_Referencia = this.grid1.Cell(num, 5).Text;
                    this._Cod_Vale = this.grid1.Cell(num, 6).Text;
                    this._Vale = true;
                    this.Cod_Cliente = this.grid1.Cell(num, 7).Text;
                    // Only the first voucher row counts; any later voucher rows are ignored.
                    break;
                }
            }
        }
        /// <summary>
        /// Saves a delivery order in three tables. The first gets one client row built from
        /// CamFacturacionExpress's static fields plus this form's payment boxes. The second gets
        /// one row per payment in grid1, and the third one row per product from the grid of the
        /// static frmCamFacturacionExpress form. All rows share varCodigo.
        /// </summary>
        private void SaveClienteDelivery()
        {
            DataTable dataTable = this._TransferenciaControlador.CLIENTE_DELIVERYDataTable();
            DataRow dataRow = dataTable.NewRow();
            dataRow["varCodigo"] = CamFacturacionExpress.varCodigo;
            dataRow["varNombre"] = CamFacturacionExpress.varNombre;
            dataRow["varCI"] = CamFacturacionExpress.varCI;
            dataRow["varNIT"] = CamFacturacionExpress.varNIT;
            dataRow["varRazonSocial"] = CamFacturacionExpress.varRazonSocial;
            dataRow["varCostoEnvio"] = CamFacturacionExpress.varCostoEnvio;
            dataRow["varTelefono"] = CamFacturacionExpress.varTelefono;
            dataRow["varDireccion"] = CamFacturacionExpress.varDireccion;
            dataRow["varTransporte"] = CamFacturacionExpress.varTransporte;
            dataRow["varNDireccion"] = CamFacturacionExpress.varNDireccion;
            dataRow["varDelivery"] = CamFacturacionExpress.varDelivery;
            dataRow["Cod_Telefonista"] = Principal.idUsuarioPrincipal;
            // The order is stored as in use and invoiced. The form's amounts are stored as the raw
            // box text, not as parsed numbers.
            dataRow["En_Uso"] = true;
            dataRow["Facturado"] = true;
            dataRow["Bs"] = this.txtMontoEntregadoBs.Text;
            dataRow["Sus"] = this.txtMontoEntregadoUsd.Text;
            dataRow["Entregado"] = this.txtEntregado.Text;
            dataRow["Total"] = this.txtTotal.Text;
            dataRow["Cambio"] = this.txtCambio.Text;
            dataRow["Costo_de_Envio"] = this.txtCostodeEnvio.Text;
            dataRow["Porcentaje"] = this.Porcentaje.Text;
            dataRow["Total_Neto"] = this.Total_Neto.Text;
            dataRow["Cambio2"] = this.Cambio_Descuento.Text;
            dataRow["Delivery"] = 0;
            // The priority flag follows the p1 check box.
            if (this.p1.Checked)
            {
                dataRow["Prioridad"] = true;
            }
            else
            {
                dataRow["Prioridad"] = false;
            }
            dataTable.Rows.Add(dataRow);
            DataTable dataTable2 = this._TransferenciaControlador.TIPO_PAGO_DELIVERYDataTable();
            // Payment rows take type, currency, amount and amount in Bs from columns 1 to 4 of
            // each grid row after the header.
            for (int i = 1; i <= this.grid1.Rows - 1; i++)
            {
                DataRow dataRow2 = dataTable2.NewRow();
                dataRow2["varCodigo"] = CamFacturacionExpress.varCodigo;
                dataRow2["Pago"] = this.grid1.Cell(i, 1).Text;
                dataRow2["Moneda"] = this.grid1.Cell(i, 2).Text;
                dataRow2["Monto"] = this.grid1.Cell(i, 3).Text;
                dataRow2["MontoBs"] = this.grid1.Cell(i, 4).Text;
                dataRow2["Delivery"] = 0;
                dataTable2.Rows.Add(dataRow2);
            }
            DataTable dataTable3 = this._TransferenciaControlador.PRODUCTOS_CLIENTES_DELIVERYDataTable();
            // Products are read from the grid of the static frmCamFacturacionExpress instance, not
            // from this form; columns 6 and 7 are not copied.
            for (int j = 1; j <= CamFacturacionExpress.frmCamFacturacionExpress.grid1.Rows - 1; j++)
            {
                DataRow dataRow3 = dataTable3.NewRow();
                dataRow3["varCodigo"] = CamFacturacionExpress.varCodigo;
                dataRow3["Cod_Producto"] = CamFacturacionExpress.frmCamFacturacionExpress.grid1.Cell(j, 1).Text;
                // int.Parse throws on a blank or non-integer quantity cell, which ends the save
                // before anything is inserted.
                dataRow3["Cantidad"] = int.Parse(CamFacturacionExpress.frmCamFacturacionExpress.grid1.Cell(j, 2).Text);
                dataRow3["Descripcion"] = CamFacturacionExpress.frmCamFacturacionExpress.grid1.Cell(j, 3).Text;
                dataRow3["Precio"] = CamFacturacionExpress.frmCamFacturacionExpress.grid1.Cell(j, 4).Text;
                dataRow3["Debe"] = CamFacturacionExpress.frmCamFacturacionExpress.grid1.Cell(j, 5).Text;
                dataRow3["Presa"] = CamFacturacionExpress.frmCamFacturacionExpress.grid1.Cell(j, 8).Text;
                dataRow3["Soda"] = CamFacturacionExpress.frmCamFacturacionExpress.grid1.Cell(j, 9).Text;
                dataRow3["Producto"] = CamFacturacionExpress.frmCamFacturacionExpress.grid1.Cell(j, 10).Text;
                dataRow3["LocalLlevar"] = CamFacturacionExpress.frmCamFacturacionExpress.grid1.Cell(j, 11).Text;
                dataRow3["Texto_Extra"] = CamFacturacionExpress.frmCamFacturacionExpress.grid1.Cell(j, 12).Text;
                dataRow3["Delivery"] = 0;
                dataTable3.Rows.Add(dataRow3);
            }
            // All three tables are sent in one call together with the street and zone, which are
            // not part of the client row.
            DataTable dataTable4 = this._FacturarControlador.InsertaTablasDelivery(dataTable, dataTable2, dataTable3, CamFacturacionExpress.varCalle, CamFacturacionExpress.varZona);
        }
        /// <summary>
        /// Completes a delivery sale. It stores the order once, then for each company inserts an
        /// invoice with InsertaFactur tied to the delivery order and comanda numbers. Unless nota
        /// de venta mode is on, it prints the invoice in the thermal or 36-column format and two
        /// envio tickets. Unlike CxCPersonalSinFac, it looks up the discount code by percentage and
        /// keeps the client code read from a voucher row.
        /// </summary>
        private void ImprimeFacturaDelivery()
        {
            // A zero order number means the order is not stored yet. Once the number is set, a
            // second call skips saving, so the client, payment and product rows are not inserted
            // twice.
            if (CamFacturacionExpress.NumeroPedidoDelivery == 0)
            {
                this.SaveClienteDelivery();
                DataTable dataTable = this._FacturarControlador.ObtieneCodigoDelivery();
                // The new order number comes from the first cell of ObtieneCodigoDelivery, and the
                // comanda number from column 11 of the order's variables, kept as trimmed text.
                CamFacturacionExpress.NumeroPedidoDelivery = Convert.ToInt32(dataTable.Rows[0][0].ToString());
                DataTable dataTable2 = this._ReservasyDeliveryControlador.ObtieneVariablesDelivery(CamFacturacionExpress.NumeroPedidoDelivery);
                CamFacturacionExpress.NumComandaDelivery = dataTable2.Rows[0][11].ToString().Trim();
            }
            double num = this.TipoDouble(this.txtTotal.Text) - this.TipoDouble(this.Total_Neto.Text);
            string cod_Descuento = "";
            if (this.TipoDouble(this.Porcentaje.Text) > 0.0)
            {
                // The percentage is truncated to an int before the lookup; for example, 12.5 looks
                // up 12. With no matching row the code stays empty.
                DataTable dataTable3 = this._FacturarControlador.ObtieneCodigoDescuento((int)this.TipoDouble(this.Porcentaje.Text));
                if (dataTable3.Rows.Count > 0)
                {
                    cod_Descuento = dataTable3.Rows[0][0].ToString();
                }
            }
            // _CodUsuarioEventual is the default client. A voucher row's client code overrides it
            // and is kept as _CodCliente.
            this.datosVales(Convert.ToString(this._CodUsuarioEventual));
            this._CodCliente = this.Cod_Cliente;
            double num2 = 0;
            double num3 = 0;
            double num4 = 0;
            double num5 = 0;
            num2 = this.SumaMontoVales();
            num3 = this.sumaMontoTarjeta();
            num4 = this.sumaMontoEfectivo();
            num5 = this.sumaMontoCuentasxCobrar();
            // Runs the same per-company pass as CxCPersonalSinFac: reset the shares, rebuild
            // _DgwDatos, and fill the tables from _DgwDatos for a split sale or from Grilla for
            // one company.
            foreach (DataRow dr in this.dtDosificacion.Rows)
            {
                this._DescuentoEmpresa = 0.0;
                this._AnotadoEmpresa = 0.0;
                this._CobradoEmpresas = 0.0;
                this._CxCobrarEmpresa = 0.0;
                this._TarjetaEmpresa = 0.0;
                this._ValesEmpresas = 0.0;
                string text = dr["NIT"].ToString();
                string text2 = dr["NUM_AUTORIZACION"].ToString();
                string text3 = dr["EMPRESA"].ToString();
                string a = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));
                this._DgwDatos.Cols = 14;
                this._DgwDatos.Rows = 1;
                this.llenarDatosProductosporEmpresa(text, num3, num5, num2, num);
                if (this.contadorEmpresas == 1)
                {
                    this._CxCobrarEmpresa = num5;
                    this._TarjetaEmpresa = num3;
                    this._ValesEmpresas = num2;
                }
                DataTable factur = this._TransferenciaControlador.FACTURDataTable();
                if (this.contadorEmpresas == 1)
                {
                    this.llenarFactur(num, cod_Descuento, num4, text2, factur);
                }
                else
                {
                    this.llenarFactur(this._DescuentoEmpresa, cod_Descuento, num4, text2, factur);
                }
                DataTable facturDetalle = this._TransferenciaControlador.FACTUR_DETALLEDataTable();
                if (this.contadorEmpresas > 1)
                {
                    this.llenaFacturDetalle(text2, facturDetalle, this._DgwDatos);
                }
                else
                {
                    this.llenaFacturDetalle(text2, facturDetalle, Grilla);
                }
                DataTable facturDetallePrecioLista = this._TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable();
                if (this.contadorEmpresas > 1)
                {
                    this.llenaFacturDetallePrecioDetalle(text2, facturDetallePrecioLista, this._DgwDatos);
                }
                else
                {
                    this.llenaFacturDetallePrecioDetalle(text2, facturDetallePrecioLista, Grilla);
                }
                DataTable facturDetalleComboE = this._TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                if (this.contadorEmpresas > 1)
                {
                    this.llenaFacturDetalleComboEspecial(text2, facturDetalleComboE, this._DgwDatos);
                }
                else
                {
                    this.llenaFacturDetalleComboEspecial(text2, facturDetalleComboE, Grilla);
                }
                DataTable materialUsoProduccion = this._TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                if (this.contadorEmpresas > 1)
                {
                    this.llenarMaterialUsoProduccion(materialUsoProduccion, this._DgwDatos);
                }
                else
                {
                    this.llenarMaterialUsoProduccion(materialUsoProduccion, Grilla);
                }
                // Companies with no product rows past the header get no invoice and no ticket.
                if (this._DgwDatos.Rows > 1)
                {
                    DataTable dataTable4 = null;
                    if (this.contadorEmpresas == 1)
                    {
                        // The comanda text is parsed with int.Parse, which throws if it is blank
                        // or not numeric. The same order and comanda numbers go into every
                        // company's invoice.
                        dataTable4 = this._FacturarControlador.InsertaFactur(factur, facturDetalle, text2, this._CodSuc, this.TipoDouble(this.Total_Neto.Text), this.numero_4.Text, this._Vale, materialUsoProduccion, this.EstadisticaPresas(Grilla, "", 0), int.Parse(CamFacturacionExpress.NumComandaDelivery), CamFacturacionExpress.NumeroPedidoDelivery, facturDetalleComboE, facturDetallePrecioLista, false, false, "", null);
                    }
                    else
                    {
                        dataTable4 = this._FacturarControlador.InsertaFactur(factur, facturDetalle, text2, this._CodSuc, this._CobradoEmpresas, this.numero_4.Text, this._Vale, materialUsoProduccion, this.EstadisticaPresas(this._DgwDatos, "", 0), int.Parse(CamFacturacionExpress.NumComandaDelivery), CamFacturacionExpress.NumeroPedidoDelivery, facturDetalleComboE, facturDetallePrecioLista, false, false, "", null);
                    }
                    // Besides the invoice and comanda numbers, the result row gives the invoice
                    // time in column 8 and the promo flag in column 9. Columns 0 and 3 feed the
                    // printout.
                    if (dataTable4.Rows.Count > 0)
                    {
                        DataTable dataTable5 = null;
                        this._FacturaPantalla = int.Parse(dataTable4.Rows[0][2].ToString());
                        this.NumComanda = int.Parse(dataTable4.Rows[0][1].ToString());
                        this._HoraFactura = Convert.ToDateTime(dataTable4.Rows[0][8].ToString());
                        this.ImprimeMensajePromo = Convert.ToBoolean(dataTable4.Rows[0][9].ToString());
                        // The company named like the WC_TITULO1 setting gets branch data for the
                        // branch alone; any other company gets it by branch and NIT.
                        if (text3 == a)
                        {
                            dataTable5 = this._FacturarControlador.ObtieneSucII(this._CodSuc);
                        }
                        else
                        {
                            dataTable5 = this._FacturarControlador.ObtieneSucII(this._CodSuc, text);
                        }
                        // The dosification row supplies columns 0, 1 (read as a date) and 3 for
                        // the printout.
                        DataTable dataTable6 = this._FacturarControlador.ObtieneDosificacion(this._CodSuc, text2);
                        DataTable dataTable7 = this._FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                        string cmm_DIR = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
                        string cmm_TEL = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));
                        DataTable dataTable8;
                        if (this._FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                        {
                            dataTable8 = this.CrearDetalle(this._DgwDatos, true);
                        }
                        else
                        {
                            dataTable8 = this.CrearDetalle(this._DgwDatos, false);
                        }
                        DataTable dt = new DataTable();
                        // Convert.ToInt32 throws if WN_FACFUEN is not an integer.
                        int num6 = Convert.ToInt32(CommonClass.Funciones.ObtieneValorConfig("WN_FACFUEN", Principal.ListaConfig).ToString().Trim());
                        string text4 = CommonClass.Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig).ToString().Trim();
                        string text5 = CommonClass.Funciones.ObtieneValorConfig("WL_NOTAVENTA", Principal.ListaConfig).ToString().Trim();
                        // With nota de venta on, nothing is printed, neither invoice nor envio
                        // ticket, yet the sale is still marked as concluded below.
                        if (text5 == "True")
                        {
                        }
                        else
                        {
                            // _ImpTermica chooses ImprimirFactura over ImprimirFactura36; the two
                            // calls take the same arguments.
                            if (this._ImpTermica)
                            {
                                if (this.contadorEmpresas == 1)
                                {
                                    dt = CommonClass.Funciones.ImprimirFactura(dataTable5.Rows[0][0].ToString(), dataTable5.Rows[0][1].ToString(), dataTable5.Rows[0][2].ToString(), dataTable6.Rows[0][0].ToString(), text, int.Parse(dataTable4.Rows[0][2].ToString()), text2, DateTime.Parse(dataTable4.Rows[0][3].ToString()), this.txtRazonSocial.Text, this.numero_4.Text, false, this._FechaHoraServidor, dataTable4.Rows[0][0].ToString(), DateTime.Parse(dataTable6.Rows[0][1].ToString()), dataTable7.Rows[0][0].ToString(), int.Parse(dataTable4.Rows[0][1].ToString()), dataTable8, num4, num2 + (this.TipoDouble(this.txtTotal.Text) - this.TipoDouble(this.Total_Neto.Text)), num3, this.TipoDouble(this.Cambio_Descuento.Text), num5, this._PuntoV, NombreDescuento, text3, a, this._ActvidadEconomica, cmm_DIR, cmm_TEL, dataTable6.Rows[0][3].ToString(), int.Parse(this._NumHabilitacionCajero), num6, text4, false, this._UsarICE, Convert.ToDouble(this.txtIce.Text), this._HoraFactura, this._ImprimeHoraFactura, 0.0, false);
                                }
                                else
                                {
                                    // For a split sale, each invoice prints only this company's
                                    // noted, voucher-plus-discount, card and credit amounts, and
                                    // no change.
                                    dt = CommonClass.Funciones.ImprimirFactura(dataTable5.Rows[0][0].ToString(), dataTable5.Rows[0][1].ToString(), dataTable5.Rows[0][2].ToString(), dataTable6.Rows[0][0].ToString(), text, int.Parse(dataTable4.Rows[0][2].ToString()), text2, DateTime.Parse(dataTable4.Rows[0][3].ToString()), this.txtRazonSocial.Text, this.numero_4.Text, false, this._FechaHoraServidor, dataTable4.Rows[0][0].ToString(), DateTime.Parse(dataTable6.Rows[0][1].ToString()), dataTable7.Rows[0][0].ToString(), int.Parse(dataTable4.Rows[0][1].ToString()), dataTable8, this._AnotadoEmpresa, this._ValesEmpresas + this._DescuentoEmpresa, this._TarjetaEmpresa, 0, this._CxCobrarEmpresa, this._PuntoV, NombreDescuento, text3, a, this._ActvidadEconomica, cmm_DIR, cmm_TEL, dataTable6.Rows[0][3].ToString(), int.Parse(this._NumHabilitacionCajero), num6, text4, false, this._UsarICE, Convert.ToDouble(this.txtIce.Text), this._HoraFactura, this._ImprimeHoraFactura, 0.0, false);
                                }
                                // Once the server date reaches _FechaImplementacionSFV, a digital
                                // copy is made from the insert result and the printed table dt.
                                if (this._FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                {
                                    generaCopiaDigital(dataTable4, text2, dt);
                                }
                            }
                            else
                            {
                                if (this.contadorEmpresas == 1)
                                {
                                    dt = CommonClass.Funciones.ImprimirFactura36(dataTable5.Rows[0][0].ToString(), dataTable5.Rows[0][1].ToString(), dataTable5.Rows[0][2].ToString(), dataTable6.Rows[0][0].ToString(), text, int.Parse(dataTable4.Rows[0][2].ToString()), text2, DateTime.Parse(dataTable4.Rows[0][3].ToString()), this.txtRazonSocial.Text, this.numero_4.Text, false, this._FechaHoraServidor, dataTable4.Rows[0][0].ToString(), DateTime.Parse(dataTable6.Rows[0][1].ToString()), dataTable7.Rows[0][0].ToString(), int.Parse(dataTable4.Rows[0][1].ToString()), dataTable8, num4, num2 + (this.TipoDouble(this.txtTotal.Text) - this.TipoDouble(this.Total_Neto.Text)), num3, this.TipoDouble(this.Cambio_Descuento.Text), num5, this._PuntoV, NombreDescuento, text3, a, this._ActvidadEconomica, cmm_DIR, cmm_TEL, dataTable6.Rows[0][3].ToString(), int.Parse(this._NumHabilitacionCajero), num6, text4, false, this._UsarICE, Convert.ToDouble(this.txtIce.Text), this._HoraFactura, this._ImprimeHoraFactura, 0.0, false);
                                }
                                else
                                {
                                    dt = CommonClass.Funciones.ImprimirFactura36(dataTable5.Rows[0][0].ToString(), dataTable5.Rows[0][1].ToString(), dataTable5.Rows[0][2].ToString(), dataTable6.Rows[0][0].ToString(), text, int.Parse(dataTable4.Rows[0][2].ToString()), text2, DateTime.Parse(dataTable4.Rows[0][3].ToString()), this.txtRazonSocial.Text, this.numero_4.Text, false, this._FechaHoraServidor, dataTable4.Rows[0][0].ToString(), DateTime.Parse(dataTable6.Rows[0][1].ToString()), dataTable7.Rows[0][0].ToString(), int.Parse(dataTable4.Rows[0][1].ToString()), dataTable8, this._AnotadoEmpresa, this._ValesEmpresas + this._DescuentoEmpresa, this._TarjetaEmpresa, 0, this._CxCobrarEmpresa, this._PuntoV, NombreDescuento, text3, a, this._ActvidadEconomica, cmm_DIR, cmm_TEL, dataTable6.Rows[0][3].ToString(), int.Parse(this._NumHabilitacionCajero), num6, text4, false, this._UsarICE, Convert.ToDouble(this.txtIce.Text), this._HoraFactura, this._ImprimeHoraFactura, 0.0, false);
                                }
                                if (this._FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                                {
                                    generaCopiaDigital(dataTable4, text2, dt);
                                }
                            }
                            // The envio ticket prints once per sale, for the sole company or the
                            // one named like WC_TITULO1, in two copies.
                            if (this.contadorEmpresas == 1 || text3 == a)
                            {
                                DateTime fechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();
                                for (int j = 1; j <= 2; j++)
                                {
                                    // Each copy gets a fresh ticket that is printed and cut before
                                    // the next one starts.
                                    CommonClass.Funciones.CreaTicket creaTicket = new CommonClass.Funciones.CreaTicket(true, "");
                                    creaTicket.TextoCentro(a);
                                    creaTicket.TextoIzquierda("");
                                    creaTicket.TextoCentro("ENVIO");
                                    creaTicket.TextoIzquierda("Fecha Hora: " + fechaHoraServidor.ToShortDateString() + " - " + fechaHoraServidor.ToShortTimeString());
                                    creaTicket.TextoIzquierda("Nombre: " + CamFacturacionExpress.varNombre);
                                    creaTicket.ImpresionInicio("Zona: " + CamFacturacionExpress.varZona);
                                    creaTicket.ImpresionInicio("Calle: " + CamFacturacionExpress.varCalle);
                                    creaTicket.ImpresionInicio("Referencia: " + CamFacturacionExpress.varDireccion);
                                    creaTicket.TextoIzquierda("Telefono: " + CamFacturacionExpress.varTelefono);
                                    creaTicket.LineasGuion();
                                    // The invoice and comanda numbers are parsed again from this
                                    // company's insert result.
                                    creaTicket.TextoCentro("Numero de Factura: " + int.Parse(dataTable4.Rows[0][2].ToString()));
                                    creaTicket.LineasGuion();
                                    creaTicket.TextoCentro("Numero de Comanda: " + int.Parse(dataTable4.Rows[0][1].ToString()));
                                    creaTicket.LineasGuion();
                                    // The net total, cash and change are shown with two decimals
                                    // and a thousands separator.
                                    creaTicket.TextoExtremos("Total Factura:      ", CommonClass.Funciones.TipoDouble(this.Total_Neto.Text).ToString("##,##0.00"));
                                    double num7 = CommonClass.Funciones.TipoDouble(this.Total_Neto.Text) + CommonClass.Funciones.TipoDouble(CamFacturacionExpress.varCostoEnvio);
                                    creaTicket.TextoExtremos("Efectivo Bs.:         ", num4.ToString("##,##0.00"));
                                    double num8 = CommonClass.Funciones.TipoDouble(this.Cambio_Descuento.Text);
                                    creaTicket.TextoExtremos("Cambio: ", num8.ToString("##,##0.00"));
                                    creaTicket.LineasGuion();
                                    // varConCosto decides whether the ticket says with or without
                                    // cost.
                                    if (CamFacturacionExpress.varConCosto)
                                    {
                                        creaTicket.TextoIzquierda("CON COSTO");
                                    }
                                    else
                                    {
                                        creaTicket.TextoIzquierda("SIN COSTO");
                                    }
                                    creaTicket.LineasGuion();
                                    creaTicket.TextoCentro("EL COSTO DEL SERVICIO DE ENVIO ");
                                    creaTicket.TextoCentro("NO ES DE RESPONSABILIDAD DE");
                                    creaTicket.TextoCentro(Principal.nombreEmpresa);
                                    creaTicket.LineasGuion();
                                    creaTicket.ImprimirTodo();
                                    creaTicket.CortaTicket();
                                }
                            }
                        }
                        // Set after the insert succeeds, whatever the printing mode; a later
                        // company whose insert fails sets it back to false.
                        VentaConcluida = true;
                    }
                    else
                    {
                        MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                        VentaConcluida = false;
                    }
                }
            }
        }
    }
}
