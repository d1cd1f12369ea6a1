/*
 * Runs the charge step of a sale. button8_Click checks the net amount, email, balance and
 * executable version, then picks computerized, credit-account or manual invoicing. When the static
 * VentaConcluida flag ends true, it sends order lines to kitchen screens, saves the walk-in
 * customer, shows a payment summary, calls the print methods and resets the sales screen that
 * opened the form. The active screen comes from Mesas, the barcode flags and the registry value
 * Mostrador, and static state on Facturacion, FacturacionBarras and FacturacionMesas is updated to
 * match. ValidaVersionProceso uses CompararVersiones and ConvertirCadenaNumerico to block an
 * executable older than the stored version.
 */
using CommonClass;
using DataAccessLayer;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BusinessLogic;
using FlexCell;
using Newtonsoft.Json;

namespace VelleLio
{
    public partial class Facturar : Form
    {

        /// <summary>
        /// Entry point of the charge. Each failed check sets VentaConcluida to false or returns.
        /// The early returns all come before the SFE additional discount is added to Total_Neto, so
        /// none of them has to take it off again. Total_Neto must hold decimal text, since
        /// Convert.ToDecimal throws on text it cannot parse.
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {
            // A net of zero or less is refused outright. For example, 0.00 shows the message and
            // leaves the rest of the form unchanged.
            if (Convert.ToDecimal(this.Total_Neto.Text) <= 0)
            {
                MessageBox.Show("No se permite facturar por monto Cero(0), revise!!.", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Facturar.VentaConcluida = false;
            }
            else
            {
                // Disabled before the remaining checks, which keeps a second click from starting
                // another charge. This method itself never turns it back on.
                this.button8.Enabled = false;
                // The server date and time are read once per attempt, before any validation, and
                // kept in _FechaHoraServidor for the rest of the attempt.
                this._FechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();
                // A true result stops the charge. The message names cash together with accounts
                // receivable as the mix that is refused.
                if (this.VerificaPagosMixtos())
                {
                    MessageBox.Show("El pago mixto con Efectivo/Cuentas por Cobrar no es valido, elimine uno de los Pagos.", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    // An empty email is allowed, and only a non-empty one must pass
                    // Funciones.isMail. For example, a blank box passes, while abc stops the
                    // charge with a return.
                    if (this.txtEmail.Text.Trim() != "" && !Funciones.isMail(this.txtEmail.Text.Trim()))
                    {
                        MessageBox.Show("El dato EMAIL no es correcto, digite un correo valido");
                        return;
                    }
                    // Document type 5 with no exception code yet gets code 1. A code that is
                    // already set is kept.
                    if (Convert.ToInt32(((ListControl)this.cmbTipoDocumento).SelectedValue) == 5 && this._CodigoExcepcion == 0)
                        this._CodigoExcepcion = 1;
                    // With WL_SALDOINSUMO on, validaSaldo returning true blocks the sale before
                    // any invoicing.
                    if (Principal.WL_SALDOINSUMO)
                    {
                        if (this.validaSaldo())
                        {
                            Facturar.VentaConcluida = false;
                            return;
                        }
                    }
                    // A true result means the executable version is below the database version.
                    // The message has already been shown, and the form closes without invoicing.
                    if (this.ValidaVersionProceso())
                        this.Close();
                    else
                    {
                        // SFE mode records the chosen document type and payment method type and
                        // reads the additional discount. An empty box counts as 0.
                        if (Principal.ActivaSFE)
                        {
                            this._TipoDocumentoId = Convert.ToInt32(((ListControl)this.cmbTipoDocumento).SelectedValue);
                            this.AsignarTipoMetodoPago();
                            this._DescuentoAdicional = !string.IsNullOrEmpty(this.txtDescuentoAdicional.Text) ? Convert.ToDecimal(this.txtDescuentoAdicional.Text) : 0M;
                            // The additional discount is added back onto Total_Neto. For example,
                            // a net of 90 with a discount of 10 shows 100 for this attempt, and later
                            // comparisons use that value. An attempt that does not conclude the sale
                            // takes it off again at the end.
                            if (this._DescuentoAdicional > 0M)
                                this.Total_Neto.Text = (Convert.ToDecimal(this.Total_Neto.Text) + this._DescuentoAdicional).ToString();
                        }
                        // Any voucher row (a label starting with VALE) enables the cash button,
                        // which later lets the sale take the paid-in-full path. Each label in
                        // column 1 must have at least four characters, because Substring(0, 4) is
                        // applied to every one.
                        for (int index = 1; index <= this.grid1.Rows - 1; ++index)
                        {
                            if (this.grid1.Cell(index, 1).Text.Trim().Substring(0, 4) == "VALE")
                                this.ButtonEfectivo.Enabled = true;
                        }
                        // correctoDescuento starts true on every attempt and is checked after the
                        // discount dialog below.
                        this.correctoDescuento = true;
                        bool flag = false;
                        // flag records whether the grid holds a voucher row or a credit-account
                        // row. A credit-account row also sets _CuentasporCobrarFactura, which
                        // later keeps the sale off the paid-in-full path.
                        for (int index = 1; index <= this.grid1.Rows - 1; ++index)
                        {
                            if (this.grid1.Cell(index, 1).Text.Trim().Substring(0, 4) == "VALE")
                                flag = true;
                            else if (this.grid1.Cell(index, 1).Text.Trim() == "CUENTAS POR COBRAR")
                            {
                                flag = true;
                                this._CuentasporCobrarFactura = true;
                            }
                        }
                        // The discount dialog appears only when there is no voucher or credit row,
                        // a discount is set and the sale is not institutional. Porcentaje must
                        // parse as a number.
                        if (!flag && Convert.ToDouble(this.Porcentaje.Text) > 0.0 && !this.EsVentaInstitucional)
                        {
                            MensajeDescuentoAlrera descuentoAlrera = new MensajeDescuentoAlrera();
                            // Descuentos.Tipo picks the suffix: true appends Monto and false
                            // appends %. For example, 10 becomes 10Monto or 10%.
                            descuentoAlrera.lblMensaje.Text = Descuentos.Tipo ? this.Porcentaje.Text + "Monto" : this.Porcentaje.Text + "%";
                            descuentoAlrera.ShowDialog();
                        }
                        // The sale goes ahead only with a CI in numero_4, a name,
                        // correctoDescuento still true and at least one payment line. Grid rows
                        // are read from index 1, so Rows > 1 means there is at least one line.
                        if (this.numero_4.Text.Trim() != "" & this.txtNombre.Text.Trim() != "" && this.grid1.Rows > 1 && this.correctoDescuento)
                        {
                            // EsFacturaManual is static and starts each attempt false. Only the
                            // manual branch sets it true, and later steps read it to skip printing
                            // and dosage checks.
                            Facturar.EsFacturaManual = false;
                            // The CAFC code comes from whichever sales screen is active, the
                            // barcode screen or the regular one (the waiter's tables screen has
                            // none). A non-empty code allows the computerized path even when the
                            // label is disabled.
                            string strCafc = Mesas != null ? null : this._VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.CodigoCafc : Facturacion.frmFacturacion.CodigoCafc;
                            // A disabled computerized label with no CAFC code sends the sale to
                            // the manual-invoice branch below.
                            if (this.lblFacComputarizada.Enabled || !string.IsNullOrEmpty(strCafc))
                            {
                                // A delivery sale only needs the paid amount in numero_5 to cover
                                // Total_Neto. For example, 100 paid against 95 prints the delivery
                                // invoice, while 90 against 95 shows the message.
                                if (Facturacion.varDelivery)
                                {
                                    if (this.grid1.Rows > 1 && this.TipoDouble(this.numero_5.Text) >= this.TipoDouble(this.Total_Neto.Text))
                                    {
                                        this.FindMostrarMensajeCompra();
                                        this.ImprimeFacturaDelivery();
                                    }
                                    else
                                    {
                                        MessageBox.Show("Introduzca Toda la Información Necesaria");
                                        Facturar.VentaConcluida = false;
                                    }
                                }
                                else
                                {
                                    // flag1 is true when the delivery credit-account form chose
                                    // cash.
                                    bool flag1 = this.frmCxCDelivery != null && this.frmCxCDelivery.TipoPagoEfectivo;
                                    int num2;
                                    // num2 becomes 1 when cash, delivery cash or QR is available
                                    // and there is no credit-account row. The operators group as
                                    // (cash | flag1) || QR, so any one of the three is enough.
                                    if (this.ButtonEfectivo.Enabled | flag1 || this.ButtonQR.Enabled)
                                        num2 = !this._CuentasporCobrarFactura ? 1 : 0;
                                    else
                                        num2 = 0;
                                    // An institutional sale takes this path only when the found
                                    // employee pays cash (Contado). Other institutional sales fall
                                    // through to the credit branch.
                                    if (num2 != 0 && (!this.EsVentaInstitucional || this.EsVentaInstitucional && Facturar.frmFacturar.EmpleadoInstiEncontrado.Contado))
                                    {
                                        // Paid in full means numero_5 is at least Total_Neto, with
                                        // both compared as doubles.
                                        if (this.grid1.Rows > 1 & this.TipoDouble(this.numero_5.Text) >= this.TipoDouble(this.Total_Neto.Text))
                                        {
                                            this.FindMostrarMensajeCompra();
                                            // A total no greater than the QR voucher value, with
                                            // voucher slips enabled, prints only the voucher
                                            // amount slip. For example, a total of 40 against a
                                            // voucher value of 50 prints the slip, while 60 prints
                                            // the voucher invoice.
                                            if (TipoDouble(txtTotal.Text) <= ValesQR.ValorValeQR && _ImprimirBoucherParaVale)
                                            {
                                                ImprimeValeMonto();
                                            }
                                            else
                                            {
                                                ImprimeFacturaVale();
                                            }

                                            // The active sales screen's totals colours, voucher
                                            // balance and discount labels are reset for the next
                                            // sale. The QR voucher value is cleared on both
                                            // branches.
                                            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                                            {
                                                FacturacionBarras.frmFacturacionBarras.Bs.ForeColor = Color.Black;
                                                FacturacionBarras.frmFacturacionBarras.Literal.ForeColor = Color.Black;
                                                FacturacionBarras.frmFacturacionBarras.label1.ForeColor = Color.Black;
                                                FacturacionBarras.frmFacturacionBarras.label2.ForeColor = Color.Black;
                                                ValesQR.ValorValeQR = 0;
                                                FacturacionBarras.frmFacturacionBarras.Saldo.Visible = false;
                                                FacturacionBarras.frmFacturacionBarras.label3.Visible = false;
                                                Facturacion.EsValeValor = false;
                                                FacturacionBarras.frmFacturacionBarras.lbldescuento.Text = "0";
                                                FacturacionBarras.frmFacturacionBarras.lblMontoDesc.Text = "0";
                                            }
                                            else
                                            {
                                                Facturacion.frmFacturacion.Bs.ForeColor = Color.Black;
                                                Facturacion.frmFacturacion.Literal.ForeColor = Color.Black;
                                                Facturacion.frmFacturacion.label1.ForeColor = Color.Black;
                                                Facturacion.frmFacturacion.label2.ForeColor = Color.Black;
                                                ValesQR.ValorValeQR = 0;
                                                Facturacion.frmFacturacion.Saldo.Visible = false;
                                                Facturacion.frmFacturacion.label3.Visible = false;
                                                Facturacion.EsValeValor = false;
                                                Facturacion.frmFacturacion.lbldescuento.Text = "0";
                                                Facturacion.frmFacturacion.lblMontoDesc.Text = "0";
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show("Introduzca Toda la Información Necesaria");
                                            Facturar.VentaConcluida = false;
                                        }
                                    }
                                    else
                                    {
                                        // Credit path. WL_FACTCXC decides whether the credit sale
                                        // also gets an invoice, and the per-client settings below
                                        // can narrow that choice.
                                        bool habilitaFacSoloCxC = Principal.WL_FACTCXC;
                                        // The test reduces to: either credit form marked the sale
                                        // as a client (ClienteoPersonal), or the sale is
                                        // institutional. Both cases use client code 0001.
                                        if (!(!CuentasporCobrar.ClienteoPersonal && !CuenPorCobrarDelivery.ClienteoPersonal) || this.EsVentaInstitucional)
                                        {
                                            // With WL_FACXCLI_CXC on, the regular credit form's
                                            // HabilitadoFacturacion replaces the setting. Whenever
                                            // the value is then false, the delivery credit form's
                                            // flag is used instead. For example, WL_FACTCXC true,
                                            // WL_FACXCLI_CXC true, regular false and delivery true
                                            // gives true, so CxCCliente runs.
                                            if (habilitaFacSoloCxC)
                                            {
                                                if(Principal.WL_FACXCLI_CXC)
                                                    habilitaFacSoloCxC = CuentasporCobrar.HabilitadoFacturacion;
                                                habilitaFacSoloCxC = !habilitaFacSoloCxC ? CuenPorCobrarDelivery.HabilitadoFacturacion : habilitaFacSoloCxC;
                                            }
                                            // Both customer code fields get the client code before
                                            // the credit form runs. _CodCliente is saved later
                                            // with the walk-in customer.
                                            this.Cod_Cliente = "0001";
                                            this._CodCliente = this.Cod_Cliente;
                                            if (habilitaFacSoloCxC)
                                            {
                                                this.CxCCliente();
                                            }
                                            else
                                            {
                                                this.CxCClienteSinFac();
                                            }
                                        }
                                        else
                                        {
                                            // Staff credit uses code 0002. Only the regular credit
                                            // form's HabilitadoFacturacion applies here, and only
                                            // when WL_FACXCLI_CXC is on.
                                            if (habilitaFacSoloCxC)
                                            {
                                                if (Principal.WL_FACXCLI_CXC)
                                                    habilitaFacSoloCxC = CuentasporCobrar.HabilitadoFacturacion;
                                            }
                                            this.Cod_Cliente = "0002";
                                            this._CodCliente = this.Cod_Cliente;
                                            if (habilitaFacSoloCxC)
                                            {
                                                this.CxCPersonal();
                                            }
                                            else
                                            {
                                                this.CxCPersonalSinFac();
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Manual invoice. With cash enabled it prints directly. Otherwise
                                // the customer code comes from the regular credit form: 0001 for a
                                // client and 0002 for staff.
                                if (this.ButtonEfectivo.Enabled)
                                {
                                    this.ImprimeFacturaManual();
                                }
                                else
                                {
                                    if (CuentasporCobrar.ClienteoPersonal)
                                    {
                                        this.Cod_Cliente = "0001";
                                        this._CodCliente = this.Cod_Cliente;
                                    }
                                    else
                                    {
                                        this.Cod_Cliente = "0002";
                                        this._CodCliente = this.Cod_Cliente;
                                    }
                                    this.ImprimeFacturaManual();
                                }
                                Facturar.EsFacturaManual = true;
                                // A Mostrador registry value of 0 means tables mode
                                // (FacturacionMesas), and any other integer means counter mode.
                                // The same reading is repeated further down.
                                bool flag1 = !Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("Mostrador")));
                                if (flag1)
                                {
                                    FacturacionMesas.EsFacturaManual = true;
                                    // In tables mode the tables screen is hidden and disabled
                                    // rather than reset here.
                                    FacturacionMesas.frmFacturacionMesas.Enabled = false;
                                    FacturacionMesas.frmFacturacionMesas.Visible = false;
                                }
                                else
                                {
                                    // Counter mode hands the concluded sale to the active sales
                                    // screen's own button8_Click: the tables screen when Mesas is
                                    // set, else the barcode screen, else the regular one.
                                    if (Mesas != null)
                                    {
                                        // The tables screen resets itself once its own charge
                                        // (FacturarMesas) is concluded, as its button28_Click does.
                                        FacturarMesas.VentaConcluida = true;
                                        // A fresh FacturarMesas replaces the tables screen's
                                        // charge form before that screen's button8_Click runs.
                                        Alratia.CamFacturacionMesas.frmFacturarMesas = new FacturarMesas();
                                        // VentaConcluida is set before the call, so both that
                                        // handler and the cleanup below see the sale as concluded.
                                        Facturar.VentaConcluida = true;
                                        Mesas.button8_Click(sender, e);
                                    }
                                    else if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                                    {
                                        FacturacionBarras.EsFacturaManual = true;
                                        Facturar.VentaConcluida = true;
                                        FacturacionBarras.frmFacturacionBarras.button8_Click(sender, e);
                                    }
                                    else
                                    {
                                        Facturacion.EsFacturaManual = true;
                                        Facturar.VentaConcluida = true;
                                        Facturacion.frmFacturacion.button8_Click(sender, e);
                                    }
                                }
                            }
                            // Cleanup half, run only when a path marked the sale concluded.
                            // VentaConcluida is static, so it holds whatever value was last set.
                            if (Facturar.VentaConcluida)
                            {
                                // Gift card and institutional sale state are cleared for the next
                                // sale.
                                this._Giftcard = false;
                                this.limpiarVentaInstitucional();
                                // Kitchen screen lines are built only for sales without a table
                                // (nroMesa 0).
                                if (this.nroMesa == 0)
                                {
                                    DataTable dataTable = this.TablaCOmandasEnPantalla();
                                    // One row is added for each product in Facturar.Grilla for
                                    // each screen mapped to it at this point of sale. A product on
                                    // two screens gives two rows, and one with no screen gives
                                    // none.
                                    for (int index1 = 1; index1 <= Facturar.Grilla.Rows - 1; ++index1)
                                    {
                                        DataTable pantallasParaProductos = this.PantallasParaProductos(Facturar.Grilla.Cell(index1, 1).Text, this._CodPuntoVenta);
                                        if (pantallasParaProductos.Rows.Count > 0)
                                        {
                                            foreach (DataRow row in pantallasParaProductos.Rows)
                                            {
                                                // TEXTO is column 10, followed by columns 8, 12 and
                                                // 9, each on a new line indented two spaces when
                                                // non-empty. For example, X with only column 8 set
                                                // yields X, a line break, two spaces, then that
                                                // note.
                                                string str = "\r\n";
                                                string t2 = this.CortaTexto(Facturar.Grilla.Cell(index1, 10).Text.Trim());
                                                if (this.CortaTexto(Facturar.Grilla.Cell(index1, 8).Text.Trim()) != "")
                                                    t2 = t2 + str + "  " + this.CortaTexto(Facturar.Grilla.Cell(index1, 8).Text.Trim());
                                                if (this.CortaTexto(Facturar.Grilla.Cell(index1, 12).Text.Trim()) != "")
                                                    t2 = t2 + str + "  " + this.CortaTexto(Facturar.Grilla.Cell(index1, 12).Text.Trim());
                                                if (this.CortaTexto(Facturar.Grilla.Cell(index1, 9).Text.Trim()) != "")
                                                    t2 = t2 + str + "  " + this.CortaTexto(Facturar.Grilla.Cell(index1, 9).Text.Trim());
                                                DataRow row1 = dataTable.NewRow();
                                                // NumComanda goes through its string form, so it
                                                // must print as an integer.
                                                row1["COMANDA"] = int.Parse(this.NumComanda.ToString());
                                                row1["CANTIDAD"] = Convert.ToDouble(Facturar.Grilla.Cell(index1, 2).Text);
                                                row1["COD_PRODUCTO"] = Facturar.Grilla.Cell(index1, 1).Text;
                                                row1["TEXTO"] = t2.Trim();
                                                row1["ENTREGADO"] = false;
                                                row1["PANTALLA"] = row["PANTALLA"].ToString();
                                                row1["FACTURA"] = this._FacturaPantalla;
                                                dataTable.Rows.Add(row1);
                                            }
                                        }
                                    }
                                    // The third argument of InsertaComandasenPantalla is true for
                                    // delivery orders and false for counter sales. A cashier-sold
                                    // delivery order is first marked invoiced, and its lines reach
                                    // the screens only when the first priority cell is false.
                                    // ObtienePrioridadDelivery must return a row here, since
                                    // Rows[0] is read.
                                    if (this._VentascodigoBarra && Principal.codigoBarraSinMostrador)
                                    {
                                        if (FacturacionBarras.CajeroVendeDelivery)
                                        {
                                            bool flag2 = this._ReservasyDeliveryControlador.ModificaFacturadoDelivery(FacturacionBarras.NumeroPedidoDelivery);
                                            DataTable dataTable1 = this._ReservasyDeliveryControlador.ObtienePrioridadDelivery(FacturacionBarras.NumeroPedidoDelivery);
                                            if (!Convert.ToBoolean(dataTable1.Rows[0][0]))
                                                this._FacturarControlador.InsertaComandasenPantalla(dataTable, this._CodPuntoVenta, true);
                                        }
                                        else if (FacturacionBarras.varDelivery)
                                            this._FacturarControlador.InsertaComandasenPantalla(dataTable, this._CodPuntoVenta, true);
                                        else
                                            this._FacturarControlador.InsertaComandasenPantalla(dataTable, this._CodPuntoVenta, false);
                                    }
                                    else if (Facturacion.CajeroVendeDelivery)
                                    {
                                        // Same rules as the barcode branch, driven by the regular
                                        // screen's static order state.
                                        bool flag2 = this._ReservasyDeliveryControlador.ModificaFacturadoDelivery(Facturacion.NumeroPedidoDelivery);
                                        DataTable dataTable1 = this._ReservasyDeliveryControlador.ObtienePrioridadDelivery(Facturacion.NumeroPedidoDelivery);
                                        if (!Convert.ToBoolean(dataTable1.Rows[0][0]))
                                            this._FacturarControlador.InsertaComandasenPantalla(dataTable, this._CodPuntoVenta, true);
                                    }
                                    else if (Facturacion.varDelivery)
                                        this._FacturarControlador.InsertaComandasenPantalla(dataTable, this._CodPuntoVenta, true);
                                    else
                                        this._FacturarControlador.InsertaComandasenPantalla(dataTable, this._CodPuntoVenta, false);
                                }
                                // Tables mode closes the tables screen. Counter mode re-enables
                                // the active screen's buttons and zeroes its discount labels, and
                                // the regular screen also runs btn_1_Click.
                                bool flag1 = !Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("Mostrador")));
                                if (flag1)
                                {
                                    FacturacionMesas.frmFacturacionMesas.Close();
                                }
                                else
                                {
                                    if (Mesas != null)
                                        Mesas.HabilitaBotones();
                                    else if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                                    {
                                        FacturacionBarras.frmFacturacionBarras.b9.Visible = false;
                                        FacturacionBarras.frmFacturacionBarras.b5.Enabled = true;
                                        FacturacionBarras.frmFacturacionBarras.b6.Enabled = true;
                                        FacturacionBarras.frmFacturacionBarras.lbldescuento.Text = "0";
                                        FacturacionBarras.frmFacturacionBarras.lblMontoDesc.Text = "0";
                                    }
                                    else
                                    {
                                        Facturacion.frmFacturacion.HabilitaBotones();
                                        Facturacion.frmFacturacion.b9.Visible = false;
                                        Facturacion.frmFacturacion.b5.Enabled = true;
                                        Facturacion.frmFacturacion.b6.Enabled = true;
                                        Facturacion.frmFacturacion.btn_1_Click(sender, e);
                                        Facturacion.frmFacturacion.lbldescuento.Text = "0";
                                        Facturacion.frmFacturacion.lblMontoDesc.Text = "0";
                                    }
                                }
                                // Accumulated products for the current user are cleared through
                                // two controllers, the start-of-billing one and the billing one.
                                bool flag3 = this._InicioFacturacionControlador.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);
                                this._Duplicado = false;
                                this.cmbNIT.Visible = true;
                                bool flag4 = this._FacturarControlador.LimpiaTablaProductosAcumulados(Principal.idUsuarioPrincipal);
                                // The customer typed on this form is saved as a walk-in customer
                                // row under the code chosen above. _CodCliente keeps its earlier
                                // value when no branch above set it.
                                DataTable dataTable2 = this._TransferenciaControlador.CLIENTES_EVENTUALESDataTable();
                                DataRow row2 = dataTable2.NewRow();
                                row2["CI"] = this.numero_4.Text;
                                row2["COD_CLIENTE"] = this._CodCliente;
                                row2["NOMBRE"] = this.txtNombre.Text;
                                row2["NIT"] = this.numero_1.Text;
                                row2["RAZON_SOCIAL"] = this.txtRazonSocial.Text;
                                row2["EMAIL"] = this.txtEmail.Text;
                                dataTable2.Rows.Add(row2);
                                this._CuentasporCobrarControlador.InsertaClientesEventual(dataTable2);
                                // The first cell of dataTable3 is passed to ModuloImpresion below,
                                // so the lookup must return a row whenever that call runs.
                                DataTable dataTable3 = this._FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                                DataTable dataTable4 = this._FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, this._CodSuc);
                                // Summary amounts: num3 is the gross total, num4 the discount
                                // (total minus net) and num5 the invoiced amount. For example, a
                                // total of 100 and a net of 90 give 100, 10 and 90.
                                double num3 = this.TipoDouble(this.txtTotal.Text);
                                double num4 = this.TipoDouble(this.txtTotal.Text) - this.TipoDouble(this.Total_Neto.Text);
                                double num5 = num3 - num4;
                                double num6 = 0.0;
                                string str3 = "";
                                // Payments are summed from column 4 by label: voucher rows by the
                                // VALE prefix, then exact matches for TARJETA, PAGO-QR, EFECTIVO
                                // and CUENTAS POR COBRAR. Labels outside these are left out of the
                                // summary.
                                for (int index = 1; index <= this.grid1.Rows - 1; ++index)
                                {
                                    str3 = this.grid1.Cell(index, 1).Text;
                                    if (str3.Substring(0, 4) == "VALE")
                                    {
                                        double singleValue = this.grid1.Cell(index, 4).SingleValue;
                                        num6 += singleValue;
                                    }
                                }
                                double num7 = 0.0;
                                for (int index = 1; index <= this.grid1.Rows - 1; ++index)
                                {
                                    if (this.grid1.Cell(index, 1).Text == "TARJETA")
                                    {
                                        double singleValue = this.grid1.Cell(index, 4).SingleValue;
                                        num7 += singleValue;
                                    }
                                }
                                double num8 = 0.0;
                                for (int index = 1; index <= this.grid1.Rows - 1; ++index)
                                {
                                    if (this.grid1.Cell(index, 1).Text == "PAGO-QR")
                                    {
                                        double singleValue = this.grid1.Cell(index, 4).SingleValue;
                                        num8 += singleValue;
                                    }
                                }
                                double num9 = 0.0;
                                for (int index = 1; index <= this.grid1.Rows - 1; ++index)
                                {
                                    if (this.grid1.Cell(index, 1).Text == "EFECTIVO")
                                    {
                                        double singleValue = this.grid1.Cell(index, 4).SingleValue;
                                        num9 += singleValue;
                                    }
                                }
                                double num10 = 0.0;
                                for (int index = 1; index <= this.grid1.Rows - 1; ++index)
                                {
                                    if (this.grid1.Cell(index, 1).Text == "CUENTAS POR COBRAR")
                                    {
                                        double singleValue = this.grid1.Cell(index, 4).SingleValue;
                                        num10 += singleValue;
                                    }
                                }
                                // Change comes from Cambio_Descuento, read as a double.
                                double num11 = this.TipoDouble(this.Cambio_Descuento.Text);
                                ReporteVenta reporteVenta = new ReporteVenta();
                                // num12 is the discount again, rounded to two places with halves
                                // going away from zero. It is subtracted from the credit amount
                                // below.
                                double num12 = Math.Round(Convert.ToDouble(this.txtTotal.Text) - Convert.ToDouble(this.Total_Neto.Text), 2, MidpointRounding.AwayFromZero);
                                reporteVenta.txtTotalaPagar.Text = num3.ToString("##,##0.00");
                                reporteVenta.txtDescuento.Text = num4.ToString("##,##0.00");
                                reporteVenta.TxtTotalFactura.Text = num5.ToString("##,##0.00");
                                reporteVenta.txtEfectivo.Text = num9.ToString("##,##0.00");
                                reporteVenta.txtTarjeta.Text = num7.ToString("##,##0.00");
                                // Card and QR share one field: a card total above 0 wins,
                                // otherwise the QR total shows. This overwrites the value set on
                                // the line before.
                                reporteVenta.txtTarjeta.Text = num7 > 0.0 ? num7.ToString("##,##0.00") : num8.ToString("##,##0.00");
                                reporteVenta.txtVales.Text = num6.ToString("##,##0.00");
                                // Credit is shown net of the discount. For example, a credit
                                // payment of 100 with a discount of 10 shows 90, and no credit
                                // shows 0.00.
                                if (num10 == 0.0)
                                    reporteVenta.txtCxC.Text = num10.ToString("##,##0.00");
                                else
                                    reporteVenta.txtCxC.Text = (num10 - num12).ToString("##,##0.00");
                                reporteVenta.txtCambio.Text = num11.ToString("##,##0.00");
                                // The summary form opens under this form's MDI parent.
                                Funciones.EjecutarForm(this.MdiParent, (Form)reporteVenta, false);
                                // The priority lookup uses the order number of the active sales
                                // screen. No rows means the order is not deferred.
                                DataTable dataTable5 = this._ReservasyDeliveryControlador.ObtienePrioridadDelivery(this._VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.NumeroPedidoDelivery : Facturacion.NumeroPedidoDelivery);
                                // Only the text True in the first cell marks the order as one for
                                // later.
                                if (dataTable5.Rows.Count > 0)
                                {
                                    if (dataTable5.Rows[0][0].ToString() == "True")
                                        Facturacion.EsParaDespuesElPedidoDelivery = true;
                                    else
                                        Facturacion.EsParaDespuesElPedidoDelivery = false;
                                }
                                else
                                    Facturacion.EsParaDespuesElPedidoDelivery = false;
                                // A visible, checked radioButton2 forces immediate handling even
                                // for an order marked for later.
                                if (this.radioButton2.Checked && this.radioButton2.Visible)
                                    Facturacion.EsParaDespuesElPedidoDelivery = false;
                                // Orders kept for later skip receipt printing and the voucher
                                // package thread.
                                if (!Facturacion.EsParaDespuesElPedidoDelivery)
                                {
                                    if (!Facturar.EsFacturaManual)
                                    {
                                        // With WL_FACTSERVS on, the regular screen's ContarSQR
                                        // decides. True calls ImpresionQrYack when WL_QR_SEG_YACK
                                        // is on. False falls back to ModuloImpresion, as without
                                        // WL_FACTSERVS. ModuloImpresion runs only for sales
                                        // without a table.
                                        if (Principal.WL_FACTSERVS)
                                        {
                                            if (Facturacion.frmFacturacion.ContarSQR())
                                            {
                                                if (Principal.WL_QR_SEG_YACK)
                                                {
                                                    FacturaImpresionDto facturaImpresionDto = Funciones.ImpresionQrYack(Principal.WC_ENL_QR);
                                                }
                                            }
                                            else if (this.nroMesa == 0)
                                            {
                                                // A delivery order prints with the delivery name.
                                                // Otherwise the voucher flag, the voucher customer
                                                // code, whether txtsaldo is non-empty and the
                                                // customer name are passed.
                                                if (Facturacion.varDelivery)
                                                    this.ModuloImpresion(Facturar.Grilla, this.NumComanda.ToString(), dataTable3.Rows[0][0].ToString(), this._PuntoV, false, "", false, "", true, Facturacion.varNombre);
                                                else
                                                    this.ModuloImpresion(Facturar.Grilla, this.NumComanda.ToString(), dataTable3.Rows[0][0].ToString(), this._PuntoV, Facturacion.EsVale, Facturacion.CodigoClienteVale, txtsaldo.Text != "", txtNombre.Text, false, "");
                                            }
                                        }
                                        else if (this.nroMesa == 0)
                                        {
                                            if (Facturacion.varDelivery)
                                                this.ModuloImpresion(Facturar.Grilla, this.NumComanda.ToString(), dataTable3.Rows[0][0].ToString(), this._PuntoV, false, "", false, "", true, Facturacion.varNombre);
                                            else
                                                this.ModuloImpresion(Facturar.Grilla, this.NumComanda.ToString(), dataTable3.Rows[0][0].ToString(), this._PuntoV, Facturacion.EsVale, Facturacion.CodigoClienteVale, txtsaldo.Text != "", txtNombre.Text, false, "");
                                        }
                                        // When ImprimeMensajePromo is set, a promotion message
                                        // opens with this sale's invoice number.
                                        if (Facturar.ImprimeMensajePromo)
                                        {
                                            ReporteMensajePromo reporteMensajePromo = new ReporteMensajePromo();
                                            reporteMensajePromo.numfacpromo = this._FacturaPantalla;
                                            Funciones.EjecutarForm(this.MdiParent, (Form)reporteMensajePromo, false);
                                        }
                                        // The regular screen's delivery command and voucher state
                                        // are cleared after printing, so the next sale starts
                                        // without them.
                                        Facturacion.NumComandaDelivery = null;
                                        Facturacion.EsVale = false;
                                        Facturacion.CodigoClienteVale = null;
                                    }
                                    // A voucher package starts a background thread, with or
                                    // without FTP according to WL_FTP, that runs while this
                                    // handler continues. PaqueteVales is cleared so the next sale
                                    // does not start another one.
                                    if (this.PaqueteVales)
                                    {
                                        if (Principal.WL_PAQUETE)
                                        {
                                            if (Principal.WL_FTP)
                                            {
                                                this._TareaVales = true;
                                                Thread thread = new Thread(new ThreadStart(this.cuentasxCobrarSSISFTP));
                                                thread.Start();
                                                this.PaqueteVales = false;
                                            }
                                            else
                                            {
                                                this._TareaVales = true;
                                                Thread thread = new Thread(new ThreadStart(this.cuentasxCobrarSSIS));
                                                thread.Start();
                                                this.PaqueteVales = false;
                                            }
                                        }
                                    }
                                }
                                // Promotions are looked up only for a net above 60, and any
                                // promotion row opens Promocion_Pollo.
                                if (this.TipoDouble(this.Total_Neto.Text) > 60.0)
                                {
                                    DataTable dataTable1 = this._FacturarControlador.ObtienePromociones();
                                    if (dataTable1.Rows.Count > 0)
                                        Funciones.EjecutarForm(this.MdiParent, (Form)new Promocion_Pollo(), false);
                                }
                                // The active screen's delivery state is reset. A nonzero order
                                // number also clears varDelivery, and then the number goes to 0.
                                // Tables mode also hides and closes this form.
                                bool flag5 = !Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("Mostrador")));
                                if (flag5)
                                {
                                    FacturacionMesas.CajeroVendeDelivery = false;
                                    if (FacturacionMesas.NumeroPedidoDelivery != 0L)
                                        FacturacionMesas.varDelivery = false;
                                    FacturacionMesas.NumeroPedidoDelivery = 0;
                                    this.Visible = false;
                                    this.Close();
                                }
                                else
                                {
                                    if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                                    {
                                        FacturacionBarras.CajeroVendeDelivery = false;
                                        if (FacturacionBarras.NumeroPedidoDelivery != 0L)
                                            FacturacionBarras.varDelivery = false;
                                        FacturacionBarras.NumeroPedidoDelivery = 0;
                                    }
                                    else
                                    {
                                        Facturacion.CajeroVendeDelivery = false;
                                        if (Facturacion.NumeroPedidoDelivery != 0L)
                                            Facturacion.varDelivery = false;
                                        Facturacion.NumeroPedidoDelivery = 0;
                                    }
                                }
                                // Without computerized invoicing the form closes here, and
                                // VentaConcluida is set true again after that.
                                if (!this.lblFacComputarizada.Enabled)
                                    this.Close();
                                Facturar.VentaConcluida = true;
                                // A table sale clears the table number and table data on this form
                                // and on the active screen's forms, then closes AteMesa.
                                if (this.nroMesa != 0)
                                {
                                    this.nroMesa = 0;
                                    this.dtMesa = (DataTable)null;
                                    if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                                    {
                                        if (FacturacionBarras.frmFacturacionBarras != null)
                                        {
                                            FacturacionBarras.frmFacturacionBarras.nroMesa = 0;
                                            FacturacionBarras.frmFacturacionBarras.dtMesa = (DataTable)null;
                                        }
                                        if (FacturacionBarras.frmFacturar != null)
                                        {
                                            FacturacionBarras.frmFacturar.nroMesa = 0;
                                            FacturacionBarras.frmFacturar.dtMesa = (DataTable)null;
                                        }
                                    }
                                    else
                                    {
                                        if (Facturacion.frmFacturacion != null)
                                        {
                                            Facturacion.frmFacturacion.nroMesa = 0;
                                            Facturacion.frmFacturacion.dtMesa = (DataTable)null;
                                        }
                                        if (Facturacion.frmFacturar != null)
                                        {
                                            Facturacion.frmFacturar.nroMesa = 0;
                                            Facturacion.frmFacturar.dtMesa = (DataTable)null;
                                        }
                                    }
                                    AtencionMesas.AteMesa.Close();
                                }
                            }
                            // Dosage warnings apply only to computerized invoices. This block runs
                            // whether or not the sale concluded.
                            if (!Facturar.EsFacturaManual)
                            {
                                // A pending new dosage is reported by its second column.
                                // Otherwise, outside SFE, each current dosage is checked for
                                // expiry.
                                if (this.dtDosificacionNueva.Rows.Count > 0)
                                {
                                    int num1 = (int)MessageBox.Show("Se tiene registrada la dosificacion  " + this.dtDosificacionNueva.Rows[0][1].ToString() + " para su posterior uso", "Revisar la Dosificación");
                                }
                                else if (!Principal.ActivaSFE)
                                {
                                    foreach (DataRow row in this.dtDosificacion.Rows)
                                    {
                                        // Both dates are yyyyMMdd text taken apart with Substring,
                                        // so each must hold at least eight digits forming a valid
                                        // date. An expiration three days away warns with 3. Four
                                        // days away, or a date already past (negative days), gives
                                        // no warning.
                                        string str = row["FECHA_ACTUAL"].ToString();
                                        string s = row["EXPIRACION"].ToString();
                                        TimeSpan timeSpan = new DateTime(int.Parse(s.Substring(0, 4)), int.Parse(s.Substring(4, 2)), int.Parse(s.Substring(6, 2))) - new DateTime(int.Parse(str.Substring(0, 4)), int.Parse(str.Substring(4, 2)), int.Parse(str.Substring(6, 2)));
                                        if (timeSpan.Days <= 3 & timeSpan.Days >= 0)
                                        {
                                            int num1 = (int)MessageBox.Show("La Dosificación Actual expirará en " + timeSpan.Days.ToString() + " dias", "Revisar la Dosificación");
                                        }
                                    }
                                }
                            }
                            // The CI box is cleared after any attempt that passed the
                            // required-fields check, whether or not the sale concluded.
                            this.numero_4.Text = "";
                        }
                        else if (!this.correctoDescuento && Principal.WL_EMP_ALRERA)
                        {
                            // When the dialog rejected the discount and WL_EMP_ALRERA is on,
                            // button12 is triggered instead of the generic message.
                            Facturar.VentaConcluida = false;
                            button12.PerformClick();
                        }
                        else
                        {
                            Facturar.VentaConcluida = false;
                            MessageBox.Show("Introduzca Toda la Informacion Necesaria");
                        }
                        // Takes the additional discount off again when this attempt did not
                        // conclude, undoing the add-back above. For example, a shown 100 returns
                        // to 90, while a concluded sale keeps the increased value.
                        if (Principal.ActivaSFE && this._DescuentoAdicional > 0M && !Facturar.VentaConcluida)
                            this.Total_Neto.Text = (Convert.ToDecimal(this.Total_Neto.Text) - this._DescuentoAdicional).ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when the running executable's version is lower than Principal.WC_VERSION,
        /// and the caller then closes the form. A higher major part returns false without the full
        /// comparison.
        /// </summary>
        private bool ValidaVersionProceso()
        {
            List<ParametrosConfig> listConfig = new List<ParametrosConfig>();
            listConfig = confControlador.OtieneConfig("");
            bool resp = false;
            //Version del Ejecutable
            String version = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            version = version.Substring(0, version.Trim().Length - 2);

            string version_client = Principal.WC_VERSION;
            //Validar
            int posV = version.IndexOf("."), posDBV = version_client.IndexOf(".");
            string var_version = version.Substring(0, posV);
            string var_versionDB = posDBV >= 0 ? version_client.Substring(0, posDBV) : version_client;

            // Major parts are compared first. For example, executable 3.0.1 against database 2.9.9
            // gives 3 > 2 and returns false. Equal or lower majors go on to the full comparison:
            // 2.5.3 against 2.6 blocks, and against 2.5 it passes.
            if (ConvertirCadenaNumerico(var_version) > ConvertirCadenaNumerico(var_versionDB))
                return resp;
            // The full comparison goes part by part. For example, "2.5.3" is compared with the
            // database value as 2, then 5, then 3.
            if (CompararVersiones(version, version_client) < 0)
            {
                MessageBox.Show("La version del ejecutable " + version + " es menor a la version de la base de datos " + version_client + ", por favor verifique que la version del ejecutable sea la correcta.\n\n Cierre el programa y vuelva a ingresar.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                resp = true;
            }
            return resp;
        }
        /// <summary>
        /// Removes the dots and parses what remains as one integer, so 2.5 becomes 25 and 07
        /// becomes 7. Empty, null, non-numeric or too-large text returns 0 through the catch.
        /// </summary>
        private int ConvertirCadenaNumerico(string pCadena)
        {
            int resulNumero = 0;
            try
            {
                // Split always yields at least one part, so any non-null text reaches the
                // conversion.
                string[] posValores = pCadena.Split('.');
                string conVersion = string.Empty;
                if (posValores.Count() > 0)
                {
                    foreach (string valor in posValores)
                    {
                        conVersion += valor;
                    }
                }
                resulNumero = Convert.ToInt32(conVersion);
            }
            catch
            {
                resulNumero = 0;
            }
            return resulNumero;
        }
        /// <summary>
        /// Compares two dot-separated versions part by part. Missing parts count as 0.
        /// </summary>
        private int CompararVersiones(string pVersion, string pVersionDB)
        {
            string[] partes = pVersion.Split('.');
            string[] partesDB = pVersionDB.Split('.');
            // The loop runs to the longer length, and the first part that differs decides the
            // result. For example, 2.5 against 2.5.0 ends with 0 against the missing part, counted
            // as 0, and returns 0. Parts that do not parse also count as 0.
            for (int i = 0; i < Math.Max(partes.Length, partesDB.Length); i++)
            {
                int valor = i < partes.Length ? ConvertirCadenaNumerico(partes[i]) : 0;
                int valorDB = i < partesDB.Length ? ConvertirCadenaNumerico(partesDB[i]) : 0;
                // The sign of CompareTo is the result: negative when pVersion is lower, positive
                // when it is higher.
                if (valor != valorDB)
                    return valor.CompareTo(valorDB);
            }
            return 0;
        }
    }
}
