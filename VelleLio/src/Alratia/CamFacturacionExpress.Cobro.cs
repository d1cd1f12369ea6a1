/*
 * Handles the cashier's checkout actions on the express invoicing form. Button b1 changes role
 * with its caption: it starts invoicing, opens voucher redemption or collects product-voucher
 * data, and button b8 swaps between the main and extra caption sets. Post-paid table orders are
 * loaded into grid1 and then sent down the same invoicing path. Product vouchers are printed and
 * saved as zero-invoice sales, and a background thread can launch a package run. All handlers
 * share grid1 (row 0 is the header, items sit in rows 1..Rows-1), the Bs and Ice totals, and flags
 * such as _MasOpciones, EsVale and varDelivery. Child forms are opened non-modally through
 * Funciones.EjecutarForm, so this form disables itself and is re-enabled from the child's events
 * wired back to handlers here.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Threading;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using ControlesUsuarioWindows;
using FlexCell;
using System.ServiceProcess;
using System.IO.Compression;
using System.Windows;
using MessageBox = System.Windows.Forms.MessageBox;
namespace VelleLio.Alratia
{
    public partial class CamFacturacionExpress : Form
    {
        /// <summary>
        /// Attached to the payment form's FormClosing in button34_Click. When no sale is being
        /// finalized, it re-enables this form, which was disabled before the payment form opened.
        /// </summary>
        private void Facturar_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!FinalizandoVenta)
            {
                FinalizandoVenta = false;
                Enabled = true;
            }
        }

        /// <summary>
        /// Behaviour depends on b1's caption. "FACTURACION" runs the cash-closure and inventory
        /// checks and then opens the payment form. "VALES" opens voucher redemption. Any other
        /// caption, such as "IMPRIMIR VALE" set in buttonRegistrar_Click, opens the product-voucher
        /// data form. botonfacturar_Click also calls this method directly.
        /// </summary>
        public void button34_Click(object sender, EventArgs e)
        {
            EsFacturaManual = false;
            if (b1.Text == "FACTURACION")
            {
                DataTable dt;
                DataTable dtventa;

                // The "Mostrador" registry value is parsed as an int, turned into a bool and
                // negated, so "1" passes false and "0" passes true. A value that does not parse as
                // an int throws.
                dt = _HabilitacionCajerosControlador.verificaUltimaFacturaEmitida(Principal.idUsuarioPrincipal, !Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("Mostrador"))));
                // Any returned row enters this branch, but only a non-empty first cell means
                // pending closures. Column 3, the shift (column 2) and the date (column 1) of
                // every row are listed, and the sale is stopped.
                if (dt.Rows.Count > 0)
                {
                    if (Convert.ToString(dt.Rows[0][0]) != "")
                    {
                        string mensaje = "Usted Tiene Cierre(s) de Caja Pendiente de fecha(s): \n ";
                        for (int k = 0; k < dt.Rows.Count; k++)
                        {
                            mensaje += Convert.ToString(dt.Rows[k][3]) + " Turno: " + Convert.ToString(dt.Rows[k][2]) + " de Fecha: " + Convert.ToDateTime(dt.Rows[k][1]) + " \n ";
                        }

                        MessageBox.Show(mensaje + " Realice el cierre de Caja, Luego habilite al Cajero para iniciar las Ventas", "Mensaje al Usuario");
                        return;
                    }
                    // A non-empty result is reached only when the first cell was empty. When its
                    // TURNO flag is false, inventory registration is on and a morning shift
                    // exists, the morning check may block the sale.
                    dtventa = _HabilitacionCajerosControlador.obtieneCajerosSinCierreCaja(_Sucursal, _IdUsuario);
                    if (dtventa.Rows.Count > 0)
                    {
                        if (!Convert.ToBoolean(dtventa.Rows[0]["TURNO"]))
                            if (_RegistroInventario)
                            {
                                if (_ExistenciaTurnoManana)
                                {
                                    DataTable dtm = _HabilitacionCajerosControlador.CamVerificaExistenciaManana("Todo");
                                    // Reads the first row without a count check. A "1" in column 0
                                    // together with 0 in column 1 means the morning count is still
                                    // missing.
                                    if ((dtm.Rows[0][0].ToString() == "1") && (Convert.ToInt32(dtm.Rows[0][1].ToString()) == 0))
                                    {
                                        MessageBox.Show("Realice el Conteo de Inventario del turno Mañana, y luego Continuara con su Venta");
                                        return;
                                    }
                                }
                            }
                    }
                }
                else
                    //verificando que el cajero realize cierre de caja
                {
                    // With no closure rows, this checks whether any enabled cashier has an open
                    // shift from an earlier day. Only the first row's FECHA_HORA is compared with
                    // the server date, but every returned cashier is named in the message.
                    DataTable dtinit = _InicioFacturacionControlador.ObtieneInicioFacturacion(_IdUsuario, false);
                    if (dtinit.Rows.Count > 0)
                    {
                        DataTable vdtv = _HabilitacionCajerosControlador.obtieneCajerosSinCierreCaja(_Sucursal, _IdUsuario);
                        if (vdtv.Rows.Count > 0)
                        {
                            if (Convert.ToDateTime(vdtv.Rows[0]["FECHA_HORA"]).Date < FechaHoraServidor.Date)
                            {
                                string datoscajero = "";
                                for (int i = 0; i < vdtv.Rows.Count; i++)
                                {
                                    datoscajero += vdtv.Rows[i]["USUARIO"].ToString() + " - ";
                                }

                                MessageBox.Show("El cajero(s) " + datoscajero + "\nNo realizaron cierre de Caja de fecha " + Convert.ToDateTime(vdtv.Rows[0]["FECHA_HORA"]) + "\n Realice el cierre de Caja para Continuar");
                                return;
                            }

                        }
                    }

                }

                // Loaded on every invoicing attempt. Row 0 supplies the authorization and invoice
                // number when a fresh payment form is built.
                dtDosificaciones = _InicioFacturacionControlador.ObtieneDosificacion(_CodSucursal, false);

                // Rows > 1 means at least one item below the header. With an empty grid nothing
                // opens and this form stays enabled.
                if (grid1.Rows > 1)
                {
                    // Kept disabled while the payment form is open. Facturar_FormClosing or the
                    // wired handlers turn it back on.
                    Enabled = false;
                    // A new payment form is built only after the previous sale concluded.
                    // Otherwise the existing instance is reused with whatever state it holds.
                    if (CamFacturarExpress.VentaConcluida)
                    {
                        var numAutorizacion = "";
                        frmCamFacturarExpress = new CamFacturarExpress();

                        frmCamFacturarExpress.FacturacionDelivery = FacturacionDelivery;
                        numAutorizacion = dtDosificaciones.Rows[0]["NUM_AUTORIZACION"].ToString();
                        frmCamFacturarExpress.fac.Text = dtDosificaciones.Rows[0]["FACTURA"].ToString();
                    }

                    frmCamFacturarExpress.Delivery();
                    // Each handler is removed before it is added so a reused payment form keeps
                    // exactly one subscription. Without the removal, Aceptar would run
                    // button8_Click once for every time this path was taken.
                    frmCamFacturarExpress.buttonAceptar.Click -=
                        new EventHandler(button8_Click);
                    frmCamFacturarExpress.buttonAceptar.Click +=
                        new EventHandler(button8_Click);

                    frmCamFacturarExpress.buttonCancelar.Click -=
                     new EventHandler(button5_Click);
                    frmCamFacturarExpress.buttonCancelar.Click +=
                     new EventHandler(button5_Click);
                    frmCamFacturarExpress.FormClosing -=
                        new FormClosingEventHandler(Facturar_FormClosing);
                    frmCamFacturarExpress.FormClosing +=
                        new FormClosingEventHandler(Facturar_FormClosing);
                    frmCamFacturarExpress.contadorEmpresas = 1;
                    // For a table sale, the table number and table data come from the static
                    // CamFacturarExpress.frmCamFacturarExpress instance.
                    if (frmCamFacturacionExpress.nroMesa != 0)
                    {
                        frmCamFacturarExpress.nroMesa = CamFacturarExpress.frmCamFacturarExpress.nroMesa;
                        frmCamFacturarExpress.dtMesa = CamFacturarExpress.frmCamFacturarExpress.dtMesa;
                    }

                    // Binds the cashier to one terminal. A blank stored terminal is filled with
                    // this machine's name and then read again. Only a matching machine enables the
                    // payment controls; otherwise the user is told which terminal holds the
                    // session and groupBox5 is hidden.
                    string vcodcompu = Environment.MachineName;
                    string vcodusuario = Principal.idUsuarioPrincipal;
                    DataTable dd = _InicioFacturacionControlador.ObtieneInicioFacturacion(vcodusuario, false);
                    DataTable terco = _InicioFacturacionControlador.VerificaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSucursal);
                    if (dd.Rows.Count > 0 & terco.Rows.Count > 0)
                    {
                        if (terco.Rows[0][0].ToString() == "")
                            _InicioFacturacionControlador.InsertaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSucursal,
                                vcodcompu);
                        terco = _InicioFacturacionControlador.VerificaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSucursal);
                        if (terco.Rows[0][0].ToString() == vcodcompu)
                        {
                            frmCamFacturarExpress.radioButton2.Checked = true;
                            frmCamFacturarExpress.registrar.Visible = false;
                            frmCamFacturarExpress.buttonAceptar.Visible = true;
                            frmCamFacturarExpress.groupBox3.Visible = false;
                        }
                        else
                        {

                            MessageBox.Show("Este Cajero ya Inicio Sesión en la Terminal " + terco.Rows[0][0].ToString());
                            frmCamFacturarExpress.groupBox5.Visible = false;
                        }
                    }
                    else
                        frmCamFacturarExpress.groupBox5.Visible = false;
                    // The form is shown non-modally before its totals are filled, so the
                    // assignments below land on the live form.
                    Funciones.EjecutarForm(MdiParent, frmCamFacturarExpress, false);
                    // Gross total includes the tax column. For example, Bs 100.00 plus Ice 5.00
                    // gives 105.00.
                    frmCamFacturarExpress.total = TipoDouble(Bs.Text) + TipoDouble(Ice.Text);
                    frmCamFacturarExpress.Ice = TipoDouble(Ice.Text);
                    frmCamFacturarExpress.SinIcetotal = TipoDouble(Bs.Text);
                    frmCamFacturarExpress.dtDosificacion = dtDosificaciones;
                    frmCamFacturarExpress.dtProductosEmpresas = dtProductosEmpresas;
                    // The "##,##0.00" format gives thousands separators and two decimals, so
                    // 1234.5 shows as "1,234.50".
                    frmCamFacturarExpress.txtTotal.Text = frmCamFacturarExpress.total.ToString("##,##0.00");
                    frmCamFacturarExpress.txtIce.Text = frmCamFacturarExpress.Ice.ToString("##,##0.00");
                    frmCamFacturarExpress.txtSinIceTotal.Text = frmCamFacturarExpress.SinIcetotal.ToString("##,##0.00");
                    // Applies the percentage shown on the payment form. For example, 105.00 at 10
                    // gives 105.00 - 10.50 = 94.50.
                    double totalnetodescuento = frmCamFacturarExpress.total - (frmCamFacturarExpress.total *
                                                TipoDouble(frmCamFacturarExpress.Porcentaje.Text) / 100);
                    frmCamFacturarExpress.Total_Neto.Text = totalnetodescuento.ToString("##,##0.00");

                    double sumaTotalValeCopia = 0;

                    // Called before vouchers are applied so AsignaVale starts from the form's
                    // initial position.
                    frmCamFacturarExpress.PosicionInicial();

                    // When a voucher value is present, each row of GridValeVigente is passed on
                    // with its value, reference, voucher code and client.
                    if (ValorValeCopia != 0)
                    {
                        for (int i = 0; i < GridValeVigente.Rows.Count; i++)
                        {
                            frmCamFacturarExpress.AsignaVale(Convert.ToDouble(GridValeVigente.Rows[i]["VALOR"]), Convert.ToString(GridValeVigente.Rows[i]["COD_REFERENCIA"]), Convert.ToString(GridValeVigente.Rows[i]["COD_VALE"]),
                                Convert.ToString(GridValeVigente.Rows[i]["COD_CLIENTE"]));
                            sumaTotalValeCopia += Convert.ToDouble(GridValeVigente.Rows[i]["VALOR"]);
                        }
                    }

                    // Grilla is given this form's own grid1, so the payment form reads and edits
                    // the same item grid rather than a separate one.
                    CamFacturarExpress.Grilla = grid1;
                    CamFacturarExpress.Grilla.Rows = grid1.Rows;
                    CamFacturarExpress.Grilla.Cols = grid1.Cols;
                }

            }
            else if (b1.Text == "VALES")
            {
                // Returns unsold products and clears the grid before redemption. Accumulated
                // products are reinserted after the balance is shown.
                DevuelveProductosnoVendidos();
                LimpiaGrilla();
                Bs.ForeColor = System.Drawing.Color.WhiteSmoke;
                Literal.ForeColor = System.Drawing.Color.WhiteSmoke;
                label1.ForeColor = System.Drawing.Color.WhiteSmoke;
                label2.ForeColor = System.Drawing.Color.WhiteSmoke;
                // The balance is the voucher value minus the current total. A 50.00 voucher
                // against 30.00 shows 20.00, and the result goes negative when the total is
                // larger.
                double saldoCalculadora = Vales.ValorVale - TipoDouble(Bs.Text);
                Saldo.Text = saldoCalculadora.ToString("##,##0.00");
                InsertaProductosAcumulados();
                frmVales = new Vales();
                // A new Vales instance is created each time, so a single += gives one
                // subscription.
                frmVales.buttonRegistrar.Click +=
                    new EventHandler(buttonRegistrar_Click);
                frmCamFacturacionExpress.Enabled = false;
                Funciones.EjecutarForm(MdiParent, frmVales, false);
            }
            else
            {
                // The print button of this form leads to btnimprimir_Click, which records the
                // product voucher.
                frmDatosValeProd = new DatosValeProducto();
                frmDatosValeProd.btnimprimir.Click += new EventHandler(btnimprimir_Click);
                Funciones.EjecutarForm(MdiParent, frmDatosValeProd, false);
            }
        }

        /// <summary>
        /// In table mode (nroMesa not 0), the grid and table number are cleared and the table form
        /// is re-enabled before this form closes.
        /// </summary>
        private void button26_Click(object sender, EventArgs e)
        {
            FindLimpiarLED();
            if (nroMesa != 0)
            {
                grid1.Rows = 1;
                nroMesa = 0;
                AtencionMesas.AteMesa.Enabled = true;
            }
            Close();
        }

        /// <summary>
        /// Clears the sale items, then closes the accounts-receivable form.
        /// </summary>
        private void BTNCONCLUIR_Click(object sender, EventArgs e)
        {
            grid1.Rows = 1;
            frmCxC.Close();
        }

        private void button29_Click(object sender, EventArgs e)
        {
            if (b6.Text == "LIMPIAR TODO")
            {
                frmCamFacturacionExpress.Enabled = false;
                frmSiNo = new SiNo();
                frmSiNo.btnsi.Click += new EventHandler(btnsi);
                // The discount and balance labels are reset as soon as the prompt opens, before
                // the user answers.
                lblMontoDesc.Text = "0";
                lbldescuento.Text = "0";
                Saldo.Text = "0";
                Funciones.EjecutarForm(MdiParent, frmSiNo, false);
            }
            else
            {
                bool auxiliar = false;
                PassReimpresionFactura clasePassReimpresionFactura = new PassReimpresionFactura();
                // Shown modally. The result is then read from the static frmPassReimpresionFactura
                // field rather than from the local instance.
                clasePassReimpresionFactura.ShowDialog();

                auxiliar = PassReimpresionFactura.frmPassReimpresionFactura.passFacturaCorrecto;
                if (auxiliar)
                {
                    frmCamFacturacionExpress.Enabled = false;
                    // ActivaSFE decides which reprint form is used. The grid is cleared in both
                    // cases.
                    if (Principal.ActivaSFE)
                    {
                        ReimpresionUltimaFacturaSFE frmReimpreFactSFE = new ReimpresionUltimaFacturaSFE();
                        LimpiaGrilla();
                        Funciones.EjecutarForm(MdiParent, frmReimpreFactSFE, false);
                    }
                    else
                    {
                        ReimpresionUltimaFactura frmReimpreFact = new ReimpresionUltimaFactura();
                        LimpiaGrilla();
                        Funciones.EjecutarForm(MdiParent, frmReimpreFact, false);
                    }
                }
                return;
            }
        }
        #region Postpago
        /// <summary>
        /// Loads the selected post-paid table's orders into an empty grid and sends them straight
        /// into invoicing.
        /// </summary>
        private void botonfacturar_Click(object sender, EventArgs e)//facturar Postpago
        {
            frmPostPago.cadenaNombreListBox = null;
            if (frmPostPago.listBox1.SelectedItem != null)
            {
                //Obtengo el Indice del Elemento Seleccionado.
                int Indice = frmPostPago.listBox1.Items.IndexOf(frmPostPago.listBox1.SelectedItem);

                //Obtengo el Elemento Seleccionado.
                frmPostPago.cadenaNombreListBox = frmPostPago.listBox1.Items[Indice].ToString();
                // The table number is taken from characters 7 and 8 of the list item. Text shorter
                // than 9 characters, or non-digits there, throws.
                int nroMesaPostPago = Int32.Parse(frmPostPago.cadenaNombreListBox.Substring(7, 2));
                // The "0#" format pads to two digits, so table 5 is queried as "05" and table 12
                // as "12".
                DataTable dtPedidosPostPago = _PostPagoControlador.ObtienePedidosPostPago(nroMesaPostPago.ToString("0#"));
                // Orders load only into an empty grid (header row only), so existing items are
                // never mixed with a table's orders.
                if (grid1.Rows == 1)
                {
                    // Grid rows are data rows plus the header. Table row k-1 fills grid row k,
                    // columns 1 to 7.
                    grid1.Rows = dtPedidosPostPago.Rows.Count + 1;
                    for (int k = 1; k <= dtPedidosPostPago.Rows.Count; k++)
                    {
                        grid1.Cell(k, 1).Text = dtPedidosPostPago.Rows[k - 1][1].ToString();
                        grid1.Cell(k, 2).Text = dtPedidosPostPago.Rows[k - 1][2].ToString();
                        grid1.Cell(k, 3).Text = dtPedidosPostPago.Rows[k - 1][3].ToString();
                        grid1.Cell(k, 4).Text = dtPedidosPostPago.Rows[k - 1][4].ToString();
                        grid1.Cell(k, 5).Text = dtPedidosPostPago.Rows[k - 1][5].ToString();
                        grid1.Cell(k, 6).Text = dtPedidosPostPago.Rows[k - 1][6].ToString();
                        grid1.Cell(k, 7).Text = dtPedidosPostPago.Rows[k - 1][7].ToString();
                        grid1.Cell(k, 1).ForeColor = Color.Red;
                        grid1.Cell(k, 2).ForeColor = Color.Red;
                        grid1.Cell(k, 3).ForeColor = Color.Red;
                        grid1.Cell(k, 4).ForeColor = Color.Red;
                        grid1.Cell(k, 5).ForeColor = Color.Red;
                        grid1.Cell(k, 3).WrapText = true;
                        grid1.Row(k).AutoFit();
                        // The totals are recomputed on every pass, so only the values after the
                        // last row count. Column 5 sums Bs and column 19 sums Ice.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");

                        #region Casteo a Literal
                        // Literal shows the upper-cased Numalet.ToCardinal result for the total
                        // after QuitarComas.
                        _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = _Literalbs.ToUpper();
                        #endregion
                    }
                    b1.Enabled = true;
                    bCortesia.Enabled = true;
                    // Runs the invoicing branch while b1 is enabled. The caption is assumed to be
                    // "FACTURACION", otherwise another branch runs.
                    button34_Click(sender, e);
                    b5.Enabled = false;
                    b6.Enabled = false;
                    b9.Visible = true;
                    DeshabilitaBotones();
                }
                else
                {
                    MessageBox.Show("Primero Debe Limpiar la Tabla de Pedidos");
                }
            }
        }
        #endregion

        /// <summary>
        /// The yes answer of the clear-all prompt. The delivery path clears and recalculates here
        /// and closes the prompt; the other path uses DevuelveyLimpiaItemsdeGrilla. Both re-enable
        /// this form.
        /// </summary>
        private void btnsi(object sender, EventArgs e) //limiar todo..
        {
            if (varDelivery)
            {
                grid1.Rows = 1;
                FuncionRecalculo();
                frmSiNo.Close();
            }
            else
            {
                DevuelveyLimpiaItemsdeGrilla();
            }
            frmCamFacturacionExpress.Enabled = true;
        }
        /// <summary>
        /// Marks the current sale as concluded and builds a new payment form, so the next invoice
        /// starts fresh, then runs button8_Click.
        /// </summary>
        private void button28_Click(object sender, EventArgs e)
        {
            Enabled = false;
            ReservasyDelivery frm = new ReservasyDelivery();
            Funciones.EjecutarForm(MdiParent, frm, false);
            CamFacturarExpress.VentaConcluida = true;
            frmCamFacturarExpress = new CamFacturarExpress();
            button8_Click(sender, e);
        }
        /// <summary>
        /// Toggles b1–b8 between the extra-options captions and the main sale captions, tracked by
        /// _MasOpciones.
        /// </summary>
        private void button27_Click(object sender, EventArgs e)
        {
            HabilitaBotones();
            Enabled = true;
            if (_MasOpciones)
            {
                if (varDelivery)
                    b1.Enabled = false;
                else
                    b1.Enabled = true;
                b1.Text = "VALES";
                b2.Text = "ARQUEO RAPIDO";
                b3.Text = "ANTICIPOS DE CAJA";
                b4.Text = "FACTURACION MANUAL";
                b6.Text = "REIMPRESION ULTIMA FACTURA";
                b1.Visible = false;
                b5.Visible = false;
                b4.Visible = true;
                b7.Visible = false;
                b8.Text = "RETORNAR";
                _MasOpciones = false;
                // b2's enabled state is saved in Estado before it is forced on. The else branch
                // restores it when returning to the main set.
                Estado = b2.Enabled;
                b2.Enabled = true;
                bCortesia.Visible = false;
            }
            else
            {
                // A per-product voucher in progress (EsVale without EsValeValor) is cancelled when
                // returning. Unsold products are returned, the grid is cleared and accumulated
                // products are reloaded.
                if (EsVale & !EsValeValor)
                {
                    EsVale = false;
                    DevuelveProductosnoVendidos();
                    grid1.Rows = 1;
                    InsertaProductosAcumulados();
                    MessageBox.Show("EL VALE POR PRODUCTO FUE CANCELADO", "ATENCION");
                }
                // b1 and courtesies are available only when the grid holds items.
                if (grid1.Rows > 1)
                {
                    b1.Enabled = true;
                    bCortesia.Enabled = true;
                }
                else
                {
                    b1.Enabled = false;
                    bCortesia.Enabled = false;
                }
                b1.Text = "FACTURACION";
                b2.Text = "REIMPRIMIR";
                b3.Text = "CAMBIAR CANTIDAD";
                b4.Text = "ANULAR FACTURA";
                b6.Text = "LIMPIAR TODO";
                b1.Visible = true;
                b5.Visible = true;
                b6.Visible = true;
                b4.Visible = false;
                b7.Visible = false;
                b8.Text = "MAS OPCIONES";
                _MasOpciones = true;
                b2.Enabled = Estado;
                bCortesia.Text = "CORTESIAS";
                bCortesia.Visible = false;
            }
        }
        /// <summary>
        /// Runs after the voucher form registers a redemption. Option op1 puts the voucher's
        /// products into the sale; the other option applies the voucher as a value against the
        /// total.
        /// </summary>
        private void buttonRegistrar_Click(object sender, EventArgs e)
        {
            if (Vales.CanjeRegistrado)
            {
                if (frmVales.op1.Checked)
                {
                    for (int j = 1; j <= frmVales.Grilla.Rows - 1; j++)
                    {
                        // Each unit in column 5 of the voucher grid adds the product once. A
                        // quantity of 3 calls ArmaGrillaVenta three times, and 2.5 calls it twice.
                        for (int k = 1; k <= Vales.frmVales.grid1.Cell(j, 5).SingleValue; k++)
                        {
                            ArmaGrillaVenta(frmVales.Grilla.Cell(j, 1).Text, "");
                        }
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                        #region Casteo a Literal
                        _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = _Literalbs.ToUpper();
                        #endregion
                        DeshabilitaBotones();
                        b1.Enabled = true;
                        // The new caption sends the next b1 click to the product-voucher data
                        // form.
                        b1.Text = "IMPRIMIR VALE";
                    }
                    for (int i = 1; i <= grid1.Rows - 1; i++)
                    {
                        grid1.Cell(i, 3).WrapText = true;
                        grid1.Row(i).AutoFit();
                    }
                }
                else
                {
                    // Rows and columns are sized from frmValesQR.grdDatos, while the loop bounds
                    // come from frmVales.Grilla. Row 0 and column 0 are not copied.
                    GrillaValesQR = new Grid();
                    GrillaValesQR.Rows = frmValesQR.grdDatos.Rows;
                    GrillaValesQR.Cols = frmValesQR.grdDatos.Cols;
                    for (int j = 1; j <= frmVales.Grilla.Rows - 1; j++)
                    {
                        for (int k = 1; k <= frmVales.Grilla.Cols - 1; k++)
                        {
                            GrillaValesQR.Cell(j, k).Text = frmValesQR.grdDatos.Cell(j, k).Text;
                        }
                    }
                    double saldoCalculadora = Vales.ValorVale - TipoDouble(Bs.Text);
                    Saldo.Text = saldoCalculadora.ToString("##,##0.00");
                    Saldo.Visible = true;
                    label3.Visible = true;
                    // The static name tells the payment form to label the discount as a voucher.
                    CamFacturarExpress.NombreDescuento = "VALE";
                }

                //clave estadistica
                GridValesQR.Rows = Vales.frmVales.grid1.Rows;
                // GridValesQR feeds CrearDetalle in btnimprimir_Click. Only cells from row 1 and
                // column 1 onward are copied.
                GridValesQR.Cols = Vales.frmVales.grid1.Cols;
                for (int j = 1; j <= Vales.frmVales.grid1.Rows - 1; j++)
                {
                    for (int k = 1; k <= Vales.frmVales.grid1.Cols - 1; k++)
                    {
                        GridValesQR.Cell(j, k).Text = Vales.frmVales.grid1.Cell(j, k).Text;
                    }
                }

                frmVales.Close();
            }
        }

        /// <summary>
        /// Prints the product voucher, then saves it as a sale with invoice 0, its detail lines and
        /// its ingredient usage in one call. After that it updates the vouchers, may start a
        /// package run, posts orders to kitchen screens, prints, and resets the buttons.
        /// </summary>
        private void btnimprimir_Click(object sender, EventArgs e)
        {
            DataTable dtvaleProd = CrearDetalle(GridValesQR);
            DataTable dtCajero = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
            bool FueActualizado = false;
            // The voucher type depends on whether grid row 1, column 6 holds text, so the grid
            // must have at least one item row.
            if (grid1.Cell(1, 6).Text != "") _TipoVale = true;
            else _TipoVale = false;
            string tituloVale = Funciones.ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig).ToString().Trim();
            // Printing happens before anything is written to the database.
            CommonClass.Funciones.Impresionvales(dtvaleProd, dtCajero.Rows[0][0].ToString(), ConfigControlador.ObtieneFechaHoraServidor(), _TipoVale, CodigoClienteVale, tituloVale);

            #region REGION PARA INSERTAR VALOR DE VALE PRODUCTO A LA BASE
            string cod_referencia;
            string cod_vale;
            string numRegistro;

            DataTable dtConsulta = null;
            // Column 2 of the first row is the point-of-sale code passed to ModuloImpresion. It
            // stays empty when there is no row.
            DataTable dtUsuario = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSucursal);
            string codPVenta = "";
            if (dtUsuario.Rows.Count > 0)
            {
                codPVenta = dtUsuario.Rows[0][2].ToString();
            }

            #region Recupera POS
            String vnropos = "";
            String vcodpos = "0";
            // Same query again. Column 0 is the point-of-sale number and column 1 the cashier
            // enabling number; the default "0" keeps int.Parse below working when no row comes
            // back.
            dtConsulta = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSucursal);
            if (dtConsulta.Rows.Count > 0)
            {
                vnropos = dtConsulta.Rows[0][0].ToString();//Numero del punto de Venta
                vcodpos = dtConsulta.Rows[0][1].ToString();
            }
            #endregion

            // obtiene cotizacion
            dtConsulta = _InicioFacturacionControlador.ObtieneUltimaCotizacionDolar();
            // The latest dollar rate, taken from column 2 of the first row, is the divisor for
            // COBRADO_USD.
            double cotizacion = TipoDouble(dtConsulta.Rows[0][2].ToString());


            // Characters 0–3 of the first voucher's registration are the reference and everything
            // from index 7 is the voucher code; characters 4–6 are skipped. A registration shorter
            // than 7 characters throws.
            numRegistro = dtvaleProd.Rows[0][0].ToString();

            cod_referencia = numRegistro.Substring(0, 4);
            cod_vale = numRegistro.Substring(7, numRegistro.Length - 7);

            // In the header, ANOTADO, DESCUENTO and VALES all equal the total while COBRADO is 0,
            // so the voucher covers the whole amount.
            DataTable dtFacturValeProducto = _TransferenciaControlador.FACTURDataTable();
            DataRow dr = dtFacturValeProducto.NewRow();
            dr["NUM_AUTORIZACION"] = "0";
            dr["FACTURA"] = 0; // En estos casos se inserta 0
            dr["COMANDA"] = 0;
            dr["FECHA"] = FechaHoraServidor;
            dr["COD_SUCURSAL"] = _CodSucursal;
            dr["COD_CLIENTE"] = Cod_ClienteValeProducto;
            dr["COD_CONTROL"] = "";
            dr["ANOTADO"] = TipoDouble(Bs.Text);//el valor del producto
            dr["DESCUENTO"] = TipoDouble(Bs.Text);
            dr["COBRADO"] = 0;
            dr["NOMBRE"] = frmDatosValeProd.txtnombre.Text;
            if (LocalLLevar)
                dr["TIPO_CONSUMO"] = "L";
            else
                dr["TIPO_CONSUMO"] = "P";
            dr["VALE"] = true;
            dr["NUM_CANJE"] = 0;
            dr["COD_DESCUENTO"] = "";
            dr["COD_USUARIO"] = Principal.idUsuarioPrincipal;
            dr["NIT"] = "";
            dr["JORNALIZACION"] = 0;
            dr["FECHA_HORA_JORNALIZACION"] = FechaHoraServidor;
            dr["FECHA_HORA_REGISTRO"] = FechaHoraServidor;
            dr["ESTADO"] = "";
            dr["JORNALIZADO"] = false;
            dr["COD_REFERENCIA"] = cod_referencia;
            dr["COD_VALE"] = cod_vale;
            dr["COD_PUNTO_DE_VENTA"] = vnropos;
            dr["NRO_HABILITACION_CAJERO"] = int.Parse(vcodpos);
            dr["MONEDA"] = false;
            dr["CUENTAS_X_COBRAR"] = 0;
            dr["VALES"] = TipoDouble(Bs.Text);
            dr["TARJETA"] = 0;
            // For example, a total of 69.60 at a rate of 6.96 stores 10.00.
            dr["COBRADO_USD"] = TipoDouble(Bs.Text) / cotizacion;
            dr["COD_USUARIO_VENTA"] = "";
            dr["CAMBIO"] = 0;
            dr["EFECTIVO"] = 0;
            if (varDelivery)
            {
                dr["COD_DELIVERY"] = varCodigo;
                dr["N_DIRECCION"] = varNDireccion;
            }
            else
            {
                dr["COD_DELIVERY"] = "";
                dr["N_DIRECCION"] = 0;
            }
            dtFacturValeProducto.Rows.Add(dr);

            DataTable dtFacturDetalleValeProducto = _TransferenciaControlador.FACTUR_DETALLEDataTable();

            // Annotated and discounted take column 5, with nothing collected. Quantity must be a
            // whole number, or int.Parse throws.
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                // The recipe id is looked up per product code for the detail row.
                int _IdReceta = _MenuVentasControlador.ObtieneIdReceta(grid1.Cell(i, 1).Text);

                DataRow drDetalle = dtFacturDetalleValeProducto.NewRow();
                drDetalle["COD_PRODUCTO"] = grid1.Cell(i, 1).Text;
                drDetalle["CANTIDAD"] = int.Parse(grid1.Cell(i, 2).Text);
                drDetalle["ANOTADO"] = TipoDouble(grid1.Cell(i, 5).Text);
                drDetalle["DESCUENTO"] = TipoDouble(grid1.Cell(i, 5).Text);
                drDetalle["COBRADO"] = 0;
                drDetalle["NUM_AUTORIZACION"] = "0";
                drDetalle["FACTURA"] = 0;
                drDetalle["COMANDA"] = 0;
                drDetalle["ID_RECETA"] = _IdReceta;
                dtFacturDetalleValeProducto.Rows.Add(drDetalle);
            }


            //Funcion para obtener insumos
            DataTable dtMaterialUsoProduccionTemp = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();

            // The first row's enabling number is used for every ingredient row.
            DataTable dtNroHabilitacionCajero = _MenuVentasControlador.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal, _CodSucursal);
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                // Quantity goes in as a double here, while the detail row parses it as an int.
                // Columns 1 and 2 of each result are the ingredient code and amount.
                DataTable dtInsumosDelProducto = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(i, 2).Text), grid1.Cell(i, 1).Text);
                for (int k = 1; k <= dtInsumosDelProducto.Rows.Count; k++)
                {
                    DataRow dr1 = dtMaterialUsoProduccionTemp.NewRow();
                    dr1["NRO_HABILITACION_CAJERO"] = int.Parse(dtNroHabilitacionCajero.Rows[0][0].ToString());
                    dr1["FACTURA"] = 0;
                    dr1["COD_PRODUCTO"] = grid1.Cell(i, 1).Text;
                    dr1["COD_INSUMO"] = dtInsumosDelProducto.Rows[k - 1][1].ToString();
                    dr1["CANTIDAD"] = TipoDouble(dtInsumosDelProducto.Rows[k - 1][2].ToString());
                    dr1["COD_TIPO_PRODUCCION"] = "V";
                    dtMaterialUsoProduccionTemp.Rows.Add(dr1);
                }
            }



            // Header, detail, ingredient usage and EstadisticaPresas for grid1 are sent together.
            // Column 1 of the first result row is the order number.
            DataTable dtResultado = _FacturarControlador.InsertaFacturValeProducto(dtFacturValeProducto, dtFacturDetalleValeProducto, dtMaterialUsoProduccionTemp, EstadisticaPresas(grid1, "", 0), null);
            #endregion
            #region clave estadistica
            // Every voucher row is marked with the client and branch. FueActualizado keeps only
            // the last call's result.
            for (int i = 1; i <= dtvaleProd.Rows.Count; i++)
            {
                numRegistro = dtvaleProd.Rows[i - 1][0].ToString();

                cod_referencia = numRegistro.Substring(0, 4);
                cod_vale = numRegistro.Substring(7, numRegistro.Length - 7);
                FueActualizado = _FacturarControlador.ModificaValesSinFactura(cod_referencia, cod_vale, Cod_ClienteValeProducto, _CodSucursal);
            }

            // The thread choice follows WL_FTP. Both thread methods read WL_PAQUETE and WL_FTP
            // again and pick the package name from the values at that moment.
            if (FueActualizado) { 
                bool activarPaqueteSSIS = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig));
                if (activarPaqueteSSIS == true)
                {
                    bool activarSSIS_FTP = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig));
                    if (activarSSIS_FTP == true) {
                        Thread thread8 = new Thread(valesSSISFTP);
                        thread8.Start();
                    }
                    else
                    {
                        Thread thread8 = new Thread(valesSSIS);
                        thread8.Start();
                    }
                }
            }

            #endregion


            // Screen orders, clearing of accumulated products, printing and the success message
            // happen only when the insert returned a row.
            if (dtResultado.Rows.Count > 0)
            {
                NumComanda = Convert.ToInt32(dtResultado.Rows[0][1].ToString());
                // Only non-table sales are posted to kitchen screens, one row per item for each
                // screen mapped to that product at this point of sale.
                if (nroMesa == 0)
                {
                    DataTable dtComandas = TablaCOmandasEnPantalla();

                    for (int i = 1; i <= grid1.Rows - 1; i++)
                    {
                        DataTable dtPantalla = PantallasParaProductos(grid1.Cell(i, 1).Text, vnropos);

                        if (dtPantalla.Rows.Count > 0)
                        {
                            foreach (DataRow drPantalla in dtPantalla.Rows)
                            {
                                DataRow dr1 = dtComandas.NewRow();
                                dr1["COMANDA"] = int.Parse(NumComanda.ToString());
                                dr1["CANTIDAD"] = int.Parse(grid1.Cell(i, 2).Text);
                                dr1["COD_PRODUCTO"] = grid1.Cell(i, 1).Text;
                                dr1["TEXTO"] = grid1.Cell(i, 3).Text;
                                dr1["ENTREGADO"] = false;
                                dr1["PANTALLA"] = drPantalla["PANTALLA"].ToString();
                                dr1["FACTURA"] = 0;
                                dtComandas.Rows.Add(dr1);
                            }
                        }
                    }
                    _FacturarControlador.InsertaComandasenPantalla(dtComandas, vnropos,false);
                }
                bool vl_resOk = _InicioFacturacionControlador.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);
                ModuloImpresion(grid1, NumComanda.ToString(), dtCajero.Rows[0][0].ToString(), codPVenta, EsVale, frmDatosValeProd.txtnombre.Text, false,"");
                MessageBox.Show("Transacción realizada exitosamente");
            }

            // The grid and buttons are reset whether or not the insert returned rows.
            grid1.Rows = 1;
            b1.Text = "FACTURACION";
            b2.Text = "REIMPRIMIR";
            b3.Visible = true;
            b4.Visible = true;
            b5.Visible = true;
            b6.Visible = true;
            b7.Visible = true;
            b8.Text = "MAS OPCIONES";
            bCortesia.Text = "CORTESIAS";
            _MasOpciones = true;
            HabilitaBotones();
            frmDatosValeProd.Close();
            EsVale = false;
        }
        /// <summary>
        /// With SFE active, the check is delegated to the main form; otherwise every product code
        /// is accepted.
        /// </summary>
        private bool ValidaProductoSin(string pCodigoProducto)
        {
            bool vl_Ok = true;
            if (Principal.ActivaSFE == true)
            {
                vl_Ok = Principal.FPrincipal.ValidaProductoSin(pCodigoProducto);
                return vl_Ok;
            }
            else
                return true;
        }

        /// <summary>
        /// Builds an empty comanda table schema. btnimprimir_Click leaves FECHA_HORA,
        /// COD_PUNTO_DE_VENTA, DELIVERY and FACTURA_ANULADA unset, so they stay DBNull.
        /// </summary>
        private DataTable TablaCOmandasEnPantalla()
        {
            DataTable dtComandas = new DataTable("dtComandas");
            dtComandas.Columns.Add("COMANDA", typeof(int));
            dtComandas.Columns.Add("CANTIDAD", typeof(int));
            dtComandas.Columns.Add("COD_PRODUCTO", typeof(string));
            dtComandas.Columns.Add("FECHA_HORA", typeof(DateTime));
            dtComandas.Columns.Add("TEXTO", typeof(string));
            dtComandas.Columns.Add("ENTREGADO", typeof(bool));
            dtComandas.Columns.Add("COD_PUNTO_DE_VENTA", typeof(string));
            dtComandas.Columns.Add("DELIVERY", typeof(bool));
            dtComandas.Columns.Add("FACTURA_ANULADA", typeof(bool));
            dtComandas.Columns.Add("PANTALLA", typeof(string));
            dtComandas.Columns.Add("FACTURA", typeof(int));
            return dtComandas;
        }

        /// <summary>
        /// Thin pass-through to the controller. It returns the screens that display the given
        /// product at the given point of sale.
        /// </summary>
        private DataTable PantallasParaProductos(string codigo, string codPuntoVenta)
        {
            return _FacturarControlador.oobtienePantallasdeProducto(codigo, codPuntoVenta);
        }
        #region SSIS
        /// <summary>
        /// Runs on a separate thread started from btnimprimir_Click. The package folder comes from
        /// column 3 of the branch's first row, and the package name follows the WL_FTP flag at run
        /// time.
        /// </summary>
        private void valesSSIS()
        {            
            DataTable consulta = null;
            string carpetaSSIS;
            object resultadoSSIS = null;
            succontrol = new SucursalesControlador();
            consulta = succontrol.FiltrardatosSucursales(_CodSucursal, true);

            carpetaSSIS = consulta.Rows[0][3].ToString();

            bool activarPaqueteSSIS = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig));
            if (activarPaqueteSSIS == true)
            {
                bool activarSSIS_FTP = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig));
                if (activarSSIS_FTP == true)
                {
                    resultadoSSIS = _FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", carpetaSSIS);
                }
                else
                {                    
                    resultadoSSIS = _FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", carpetaSSIS);
                }
            }
        }
        /// <summary>
        /// Same steps as valesSSIS. It reads column 3 of the branch row as the folder and picks the
        /// FTP or plain package from WL_FTP as read when the thread runs.
        /// </summary>
        private void valesSSISFTP()
        {   
            DataTable consulta = null;
            string carpetaSSIS;
            object resultadoSSIS = null;
            succontrol = new SucursalesControlador();
            consulta = succontrol.FiltrardatosSucursales(_CodSucursal, true);

            carpetaSSIS = consulta.Rows[0][3].ToString();

            bool activarPaqueteSSIS = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig));
            if (activarPaqueteSSIS == true)
            {
                bool activarSSIS_FTP = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig));
                if (activarSSIS_FTP == true)
                {
                    resultadoSSIS = _FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", carpetaSSIS);
                }
                else
                {
                    resultadoSSIS = _FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", carpetaSSIS);
                }
            }
        }

        #endregion
    }
}
