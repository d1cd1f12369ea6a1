/*
 * Handles the accept button of the express checkout dialog. It checks the customer data and the
 * payment rows in grid1, issues the sale through one of several printing paths, then runs the
 * after-sale steps. In grid1, rows from 1 hold the payments, with the payment type in column 1 and
 * the amount in column 4. Grilla holds the sold products that are sent to the order screens. State
 * is shared through instance fields and through static members of CamFacturacionExpress or
 * FacturacionBarras, and the static VentaConcluida flag decides whether the after-sale steps run.
 * Helpers check the executable version, map payments to a payment-method id and wrap product text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Collections.Generic;
using FlexCell;
using CommonClass;
using BusinessLogic;
using DataAccessLayer;
using System.IO;
using System.Linq;

namespace VelleLio.Alratia
{
    public partial class CamFacturarExpress : Form
    {
        private void buttonAceptar_Click(object sender, EventArgs e)
        {
            // The button is disabled while the sale is processed. The early returns below and the
            // end of the main branch re-enable it.
            buttonAceptar.Enabled = false;
            // The server date and time is read once per click, before any check, so every later
            // step of this sale sees the same value in _FechaHoraServidor.
            _FechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();

            // A true result from VerificaPagosMixtos rejects the current combination of payment
            // rows before anything is written or printed. The button is re-enabled so the cashier
            // can remove a row and try again.
            if (VerificaPagosMixtos())
            {
                MessageBox.Show("El pago mixto con Efectivo/Cuentas por Cobrar no es valido, elimine uno de los Pagos.", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                buttonAceptar.Enabled = true;
                return;
            }

            // The email is optional. It is validated only when something other than blanks was
            // typed, so an empty field passes straight through.
            if (this.txtEmail.Text.Trim() != "")
                if (!Funciones.isMail(this.txtEmail.Text.Trim()))
                {
                    MessageBox.Show("El dato EMAIL no es correcto, digite un correo valido");
                    buttonAceptar.Enabled = true;
                    return;
                }
            // Cleared on every attempt so a credit amount from an earlier click cannot carry over.
            // Only the mixed-payment loop further down sets it again.
            montoCxcMixta = 0;

            // When the executable is older than the configured version, the dialog closes at once.
            // Nothing is printed, and the button is not re-enabled because the form is going away.
            if (ValidaVersionProceso()) this.Close();
            else
            {
                // Holds the sum of all payment amounts, compared below with the product totals.
                decimal sumaTotalComandas = 0;
                // The extra electronic-invoicing fields are prepared only when ActivaSFE is set.
                if (ActivaSFE)
                {

                    // The checked document-type radio button picks the id: rbtTDNit gives 5,
                    // rbtTDCi gives 1, and any other choice gives 4.
                    _TipoDocumentoId = rbtTDNit.Checked ? 5 : rbtTDCi.Checked ? 1 : 4;
                    // Must run after the payment rows are entered, because the id it sets depends
                    // on the first two rows of grid1.
                    AsignarTipoMetodoPago();
                    // An empty discount box counts as 0. A non-numeric entry makes
                    // Convert.ToDecimal throw.
                    _DescuentoAdicional = !string.IsNullOrEmpty(txtDescuentoAdicional.Text) ? Convert.ToDecimal(txtDescuentoAdicional.Text) : 0M;
                    // The extra discount is added back to the net total so the amount compared and
                    // invoiced is the gross one. Example: net 90 with discount 10 becomes 100. If
                    // the sale does not conclude, the same amount is subtracted again just before
                    // the button is re-enabled.
                    if (_DescuentoAdicional > 0) Total_Neto.Text = (Convert.ToDecimal(Total_Neto.Text) + _DescuentoAdicional).ToString();
                }

                // Starts at 1, meaning no part of the sale is on credit. The mixed-payment branch
                // may lower it.
                porcentajeVenta = 1;

                // Both the document number and the business name must be filled in. Otherwise the
                // missing-data messages at the end of the method are shown.
                if (this.numero_4.Text.Trim() != "" & this.txtRazonSocial.Text.Trim() != "")
                {

                    // Rows counts the row at index 0 too, so more than 1 means at least one
                    // payment was entered.
                    if (this.grid1.Rows > 1)
                    {
                        // Adds column 4 of every payment row, from row 1 up to the last row.
                        // Example: rows of 50 and 30 give 80. A non-numeric amount makes
                        // decimal.Parse throw.
                        for (int row = this.grid1.Rows - 1, i = 1; i <= row; i++)
                        {
                            sumaTotalComandas += decimal.Parse(this.grid1.Cell(i, 4).Text);
                        }


                        // The payments are enough if they reach either the gross total in txtTotal
                        // or the net total. Example: total 100, net 90, payments 90 passes through
                        // the net comparison.
                        if (sumaTotalComandas >= decimal.Parse(this.txtTotal.Text) || sumaTotalComandas >= decimal.Parse(Total_Neto.Text))
                        {
                            // yaPaso makes the non-credit printing block run at most once per
                            // click, even when several non-credit payment rows follow each other.
                            Int32 yaPaso = 0;
                            this.NumComanda = 0;

                            // Walks the payment rows. Several branches set i to grid1.Rows so the
                            // loop stops after a single print.
                            for (int i = 1; i < this.grid1.Rows; i++)
                            {
                                // tipoventa is a field, so the payment type of the row being
                                // handled stays visible to the methods called from this loop.
                                tipoventa = this.grid1.Cell(i, 1).Text;

                                Double nuevo = Convert.ToDouble(this.grid1.Cell(i, 4).Text);

                                // With fac enabled the sale takes the computerized invoice path.
                                // Otherwise it is printed as a manual invoice further down.
                                if (fac.Enabled)
                                {
                                    // A computerized invoice is not a manual one, whatever the
                                    // previous sale was (as Facturar clears its own flag).
                                    EsFacturaManual = false;
                                    // Delivery orders print one delivery invoice for the whole
                                    // payment list instead of going row by row.
                                    if (CamFacturacionExpress.varDelivery == true)
                                    {
                                        // The amount handed over in txtEntregado must cover the
                                        // net total before anything is printed.
                                        if (grid1.Rows > 1 & TipoDouble(txtEntregado.Text) >= TipoDouble(Total_Neto.Text))
                                        {

                                            #region Boton de Imprimir Factura en CxC Delivery

                                            FindMostrarMensajeCompra();

                                            #endregion

                                            #region Boton de Imprimir Factura Delivery

                                            ImprimeFacturaDelivery();

                                            #endregion

                                            // Ends the payment loop, because the delivery invoice
                                            // already covers every payment row.
                                            i = this.grid1.Rows;

                                        }
                                        else
                                        {
                                            MessageBox.Show("Introduzca Toda la Información Necesaria");
                                            // Leaving VentaConcluida false skips the whole
                                            // after-sale block below, so no screen entries,
                                            // customer updates or reports are produced.
                                            CamFacturarExpress.VentaConcluida = false;
                                        }
                                    }
                                    else
                                    {
                                        // A credit row is handled on its own and ends the loop
                                        // (see the next lines), whatever other rows follow it.
                                        if (tipoventa == "CUENTAS POR COBRAR")
                                        {
                                            montoCxcMixta = 0;

                                            porcentajeVenta = 1;

                                            // porcentajeVenta was just set to 1, so i always jumps
                                            // to grid1.Rows and the loop ends after this credit
                                            // row.
                                            i = porcentajeVenta == 1 ? this.grid1.Rows : i;
                                            // The ClienteoPersonal flag of CuentasporCobrar picks
                                            // between the customer branch and the staff branch,
                                            // each with its own fixed customer code.
                                            if (CuentasporCobrar.ClienteoPersonal)
                                            {
                                                // WL_FACTCXC decides whether a credit sale also gets
                                                // an invoice. In restaurant mode (WL_RESTAURANTE)
                                                // the per-account setting HabilitadoFacturacion
                                                // replaces it.
                                                bool factxc = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FACTCXC", Principal.ListaConfig));

                                                if (WL_RESTAURANTE)
                                                {
                                                    factxc = CuentasporCobrar.HabilitadoFacturacion;
                                                }

                                                #region Para Cliente

                                                // Both Cod_Cliente and _CodCliente get the code.
                                                // _CodCliente is later written into the
                                                // occasional-customer record.
                                                Cod_Cliente = "0001";

                                                _CodCliente = Cod_Cliente;

                                                if (factxc)
                                                {
                                                    // With invoicing on, CxCCliente is called. Otherwise
                                                    // CxCClienteSinFac handles the credit sale without
                                                    // an invoice.
                                                    CxCCliente();
                                                }
                                                else
                                                {
                                                    CxCClienteSinFac();
                                                }

                                                #endregion
                                            }
                                            else
                                            {
                                                // The staff branch always reads WL_FACTCXC. The
                                                // restaurant override used in the customer branch
                                                // does not apply here.
                                                bool factxc = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FACTCXC", Principal.ListaConfig));

                                                #region Para Personal

                                                Cod_Cliente = "0002";

                                                _CodCliente = Cod_Cliente;

                                                if (factxc)
                                                {
                                                    // With invoicing on, CxCPersonal is called.
                                                    // Otherwise CxCPersonalSinFac records the staff
                                                    // credit sale without an invoice.
                                                    CxCPersonal();
                                                }
                                                else
                                                {
                                                    CxCPersonalSinFac();
                                                }

                                                #endregion
                                            }
                                        }
                                        else
                                        {
                                            // Runs only for the first non-credit row met, so mixed
                                            // payments print one invoice or voucher in total.
                                            if (yaPaso == 0)
                                            {
                                                yaPaso++;
                                                porcentajeVenta = 1;
                                                // Scans every payment row to find a credit part in a
                                                // mixed payment, and stores it in montoCxcMixta for
                                                // the printing methods.
                                                double cxc = 0;
                                                for (int t = 1; t < this.grid1.Rows; t++)
                                                {
                                                    if (grid1.Cell(t, 1).Text == "CUENTAS POR COBRAR")
                                                    {
                                                        cxc = Convert.ToDouble(grid1.Cell(t, 4).Text);
                                                        montoCxcMixta = cxc;
                                                    }

                                                    // The share paid by means other than credit, with
                                                    // the credit ratio rounded to two decimals. Example:
                                                    // net 100 with 40 on credit gives 1 - 0.40 = 0.60.
                                                    // It is recomputed on each row, so the final value
                                                    // uses the last credit amount found.
                                                    porcentajeVenta = 1 - Math.Round(cxc / Convert.ToDouble(Total_Neto.Text), 2);
                                                }

                                                // Same rule as the delivery path: the amount handed
                                                // over must cover the net total.
                                                if (grid1.Rows > 1 & TipoDouble(txtEntregado.Text) >= TipoDouble(Total_Neto.Text))
                                                {
                                                    #region Imprime FacturaVales

                                                    FindMostrarMensajeCompra();

                                                    // When the gross total fits within the voucher
                                                    // value, ImprimeValeMonto is called. Otherwise
                                                    // ImprimeFacturaVale prints an invoice with the
                                                    // voucher applied.
                                                    if (TipoDouble(txtTotal.Text) <= Vales.ValorVale)
                                                    {
                                                        ImprimeValeMonto();

                                                    }
                                                    else
                                                    {
                                                        ImprimeFacturaVale();
                                                    }
                                                    // This test recurs throughout the method. When both
                                                    // flags are true, the FacturacionBarras screen
                                                    // opened this dialog and its static form is updated.
                                                    // Otherwise the CamFacturacionExpress form is
                                                    // updated.
                                                    if (this._VentascodigoBarra && Principal.codigoBarraSinMostrador == true)
                                                    {
                                                        FacturacionBarras.frmFacturacionBarras.Bs.ForeColor = Color.Black;
                                                        FacturacionBarras.frmFacturacionBarras.Literal.ForeColor = Color.Black;
                                                        FacturacionBarras.frmFacturacionBarras.label1.ForeColor = Color.Black;
                                                        FacturacionBarras.frmFacturacionBarras.label2.ForeColor = Color.Black;
                                                        // Once used, the voucher value is cleared and the
                                                        // balance display on the calling form is hidden, so
                                                        // the next sale starts without a voucher.
                                                        Vales.ValorVale = 0; FacturacionBarras.frmFacturacionBarras.Saldo.Visible = false; FacturacionBarras.frmFacturacionBarras.label3.Visible = false;
                                                    }
                                                    else
                                                    {
                                                        CamFacturacionExpress.frmCamFacturacionExpress.Bs.ForeColor = Color.Black;
                                                        CamFacturacionExpress.frmCamFacturacionExpress.Literal.ForeColor = Color.Black;
                                                        CamFacturacionExpress.frmCamFacturacionExpress.label1.ForeColor = Color.Black;
                                                        CamFacturacionExpress.frmCamFacturacionExpress.label2.ForeColor = Color.Black;
                                                        Vales.ValorVale = 0; CamFacturacionExpress.frmCamFacturacionExpress.Saldo.Visible = false; CamFacturacionExpress.frmCamFacturacionExpress.label3.Visible = false;
                                                    }

                                                    #endregion
                                                }
                                                else
                                                {
                                                    MessageBox.Show("Introduzca Toda la Información Necesaria");
                                                    // Leaving the flag false skips the after-sale block
                                                    // for this attempt.
                                                    VentaConcluida = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Manual invoice path. The payment type only decides whether a
                                    // credit customer code is set before ImprimeFacturaManual
                                    // runs.
                                    if (tipoventa == "CUENTAS POR COBRAR")
                                    {
                                        if (CuentasporCobrar.ClienteoPersonal)
                                        {
                                            // Same codes as the computerized path: "0001" for a
                                            // customer account, "0002" for staff.
                                            Cod_Cliente = "0001";
                                            _CodCliente = Cod_Cliente;
                                        }
                                        else
                                        {
                                            Cod_Cliente = "0002";
                                            _CodCliente = Cod_Cliente;
                                        }

                                        ImprimeFacturaManual();
                                    }
                                    else
                                    {
                                        ImprimeFacturaManual();
                                    }

                                    // Marks the sale as manual. Later this skips the order-screen
                                    // print and the dosage warnings.
                                    EsFacturaManual = true;

                                    if (this._VentascodigoBarra && Principal.codigoBarraSinMostrador == true)
                                    {
                                        FacturacionBarras.EsFacturaManual = true;
                                        VentaConcluida = true;
                                        // VentaConcluida is set before the calling form's
                                        // button8_Click runs, so that handler sees the sale as
                                        // finished. The manual flag is copied to the calling
                                        // form's static field first.
                                        FacturacionBarras.frmFacturacionBarras.button8_Click(sender, e);
                                    }
                                    else
                                    {
                                        CamFacturacionExpress.EsFacturaManual = true;
                                        VentaConcluida = true;
                                        CamFacturacionExpress.frmCamFacturacionExpress.button8_Click(sender, e);
                                    }
                                }
                            }
                            // The after-sale steps run only when one of the printing paths left
                            // VentaConcluida true.
                            if (CamFacturarExpress.VentaConcluida == true)
                            {
                                // Only sales not tied to a table (nroMesa 0) are sent to the order
                                // screens.
                                if (this.nroMesa == 0)
                                {
                                    // One row is added for every pair of a sold product and a
                                    // screen that shows it. Example: a product shown on two
                                    // screens gives two rows.
                                    DataTable tabla = TablaCOmandasEnPantalla();

                                    for (int x = 1; x <= Grilla.Rows - 1; x++)
                                    {
                                        DataTable tablaPantallas = PantallasParaProductos(Grilla.Cell(x, 1).Text, this._CodPuntoVenta);
                                        if (tablaPantallas.Rows.Count > 0)
                                        {
                                            foreach (DataRow drP in tablaPantallas.Rows)
                                            {
                                                // Carriage return plus line feed separates the parts
                                                // of one entry. CortaTexto adds its own line feeds
                                                // inside each part.
                                                string saltoLinea = char.ConvertFromUtf32(13) + char.ConvertFromUtf32(10);

                                                // Grilla column 10 gives the first line. Columns 8,
                                                // 12 and 9 each follow on a new line indented by two
                                                // spaces, and only when they are not empty after
                                                // wrapping.
                                                string texto = CortaTexto(Grilla.Cell(x, 10).Text.Trim());

                                                if (CortaTexto(Grilla.Cell(x, 8).Text.Trim()) != "") texto = texto + saltoLinea + "  " + CortaTexto(Grilla.Cell(x, 8).Text.Trim());
                                                if (CortaTexto(Grilla.Cell(x, 12).Text.Trim()) != "") texto = texto + saltoLinea + "  " + CortaTexto(Grilla.Cell(x, 12).Text.Trim());
                                                if (CortaTexto(Grilla.Cell(x, 9).Text.Trim()) != "") texto = texto + saltoLinea + "  " + CortaTexto(Grilla.Cell(x, 9).Text.Trim());

                                                DataRow newRow = tabla.NewRow();
                                                // The order number stored in NumComanda for this
                                                // sale, as an int.
                                                newRow["COMANDA"] = int.Parse(this.NumComanda.ToString());
                                                newRow["CANTIDAD"] = Convert.ToDouble(Grilla.Cell(x, 2).Text);
                                                newRow["COD_PRODUCTO"] = Grilla.Cell(x, 1).Text;
                                                newRow["TEXTO"] = texto.Trim();
                                                newRow["ENTREGADO"] = false;
                                                newRow["PANTALLA"] = drP["PANTALLA"].ToString();
                                                // _FacturaPantalla links each screen row to the
                                                // invoice that was printed.
                                                newRow["FACTURA"] = this._FacturaPantalla;

                                                tabla.Rows.Add(newRow);
                                            }
                                        }
                                    }

                                    if (this._VentascodigoBarra && Principal.codigoBarraSinMostrador == true)
                                    {
                                        if (FacturacionBarras.CajeroVendeDelivery)
                                        {
                                            // When the cashier sells a saved delivery order, it is
                                            // marked as invoiced and sent to the screens only if
                                            // its priority value is false. Rows[0][0] needs the
                                            // priority query to return at least one row.
                                            bool control = _ReservasyDeliveryControlador.ModificaFacturadoDelivery(FacturacionBarras.NumeroPedidoDelivery);
                                            DataTable dtPrioridad = _ReservasyDeliveryControlador.ObtienePrioridadDelivery(FacturacionBarras.NumeroPedidoDelivery);

                                            if (!Convert.ToBoolean(dtPrioridad.Rows[0][0])) _FacturarControlador.InsertaComandasenPantalla(tabla, this._CodPuntoVenta, true);
                                        }
                                        else
                                        {
                                            #region Insertar Comanda de Pedido Delivery
                                            // For a direct sale, the third argument tells
                                            // InsertaComandasenPantalla whether it is a delivery
                                            // sale.
                                            if (FacturacionBarras.varDelivery) _FacturarControlador.InsertaComandasenPantalla(tabla, this._CodPuntoVenta, true);

                                            else _FacturarControlador.InsertaComandasenPantalla(tabla, this._CodPuntoVenta, false);

                                            #endregion Insertar Comanda de Pedido Delivery
                                        }
                                    }
                                    else
                                    {
                                        if (CamFacturacionExpress.CajeroVendeDelivery)
                                        {
                                            // Same handling as the bar-code branch above, using
                                            // the order number kept by CamFacturacionExpress.
                                            bool control = _ReservasyDeliveryControlador.ModificaFacturadoDelivery(CamFacturacionExpress.NumeroPedidoDelivery);
                                            DataTable dtPrioridad = _ReservasyDeliveryControlador.ObtienePrioridadDelivery(CamFacturacionExpress.NumeroPedidoDelivery);

                                            if (!Convert.ToBoolean(dtPrioridad.Rows[0][0])) _FacturarControlador.InsertaComandasenPantalla(tabla, this._CodPuntoVenta, true);
                                        }
                                        else
                                        {
                                            #region Insertar Comanda de Pedido Delivery
                                            if (CamFacturacionExpress.varDelivery) _FacturarControlador.InsertaComandasenPantalla(tabla, this._CodPuntoVenta, true);

                                            else _FacturarControlador.InsertaComandasenPantalla(tabla, this._CodPuntoVenta, false);

                                            #endregion Insertar Comanda de Pedido Delivery
                                        }
                                    }
                                }

                                #region Habilitar Botones para Facturar la Comanda pendiente

                                // Restores the calling form for the next sale: hides b9 and
                                // enables b5 and b6. The CamFacturacionExpress form also runs
                                // HabilitaBotones and btn_1_Click.
                                if (this._VentascodigoBarra && Principal.codigoBarraSinMostrador == true)
                                {
                                    FacturacionBarras.frmFacturacionBarras.b9.Visible = false;
                                    FacturacionBarras.frmFacturacionBarras.b5.Enabled = true;
                                    FacturacionBarras.frmFacturacionBarras.b6.Enabled = true;
                                }
                                else
                                {
                                    CamFacturacionExpress.frmCamFacturacionExpress.HabilitaBotones();
                                    CamFacturacionExpress.frmCamFacturacionExpress.b9.Visible = false;
                                    CamFacturacionExpress.frmCamFacturacionExpress.b5.Enabled = true;
                                    CamFacturacionExpress.frmCamFacturacionExpress.b6.Enabled = true;
                                    CamFacturacionExpress.frmCamFacturacionExpress.btn_1_Click(sender, e);
                                }

                                #endregion

                                #region Limpiar Productos Acumulados

                                // Two calls clear the user's accumulated products, one through
                                // _InicioFacturacionControlador and one through
                                // _FacturarControlador.
                                bool limpiaAcumulados = _InicioFacturacionControlador.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);
                                // Reset before the search below, which sets it when the document
                                // number is already registered.
                                _Duplicado = false;

                                bool limpiaTablaAcumulados = _FacturarControlador.LimpiaTablaProductosAcumulados(Principal.idUsuarioPrincipal);

                                #endregion

                                // Saves the customer typed in this dialog as an occasional
                                // customer. A new number is inserted and a known one is updated
                                // with the current name and email.
                                DataTable dtClientes = _FacturarControlador.ObtieneClientesEventual(numero_4.Text);

                                var clientesEventual = _TransferenciaControlador.CLIENTES_EVENTUALESDataTable();

                                // Both branches search column 1 of the result for the document
                                // number. They differ only in the insert call: fewer than 3 rows
                                // use InsertaClientesEventual, otherwise InsertaClientesEventual2
                                // also receives the number.
                                if (dtClientes.Rows.Count < 3)
                                {
                                    for (int i = 1; i <= dtClientes.Rows.Count; i++)
                                    {
                                        // Column 1 of each returned row is compared with the exact
                                        // text of numero_4, with no trimming or case change.
                                        if (dtClientes.Rows[i - 1][1].ToString() == numero_4.Text)
                                        {
                                            _Duplicado = true;
                                            break;
                                        }
                                    }

                                    if (!_Duplicado)
                                    {

                                        DataRow clientesDt = clientesEventual.NewRow();
                                        clientesDt["CI"] = numero_4.Text;
                                        clientesDt["COD_CLIENTE"] = _CodCliente;
                                        clientesDt["NOMBRE"] = txtRazonSocial.Text;
                                        clientesDt["NIT"] = numero_4.Text;
                                        clientesDt["RAZON_SOCIAL"] = txtRazonSocial.Text;
                                        clientesDt["EMAIL"] = txtEmail.Text;
                                        clientesEventual.Rows.Add(clientesDt);
                                        _CuentasporCobrarControlador.InsertaClientesEventual(clientesEventual);
                                    }
                                    else
                                    {

                                        // On a match, the name, number and email are updated, with
                                        // the number passed for both the CI and NIT values.
                                        _CuentasporCobrarControlador.ActualizaClientesEventual(txtRazonSocial.Text,
                                                                                               numero_4.Text, numero_4.Text, txtEmail.Text);

                                    }
                                }
                                else
                                {
                                    for (int i = 1; i <= dtClientes.Rows.Count; i++)
                                    {
                                        if (dtClientes.Rows[i - 1][1].ToString() == numero_4.Text)
                                        {
                                            _Duplicado = true;
                                            break;
                                        }
                                    }

                                    if (!_Duplicado)
                                    {

                                        DataRow clientesDt = clientesEventual.NewRow();
                                        clientesDt["CI"] = numero_4.Text;
                                        clientesDt["COD_CLIENTE"] = _CodCliente;
                                        clientesDt["NOMBRE"] = txtRazonSocial.Text;
                                        clientesDt["NIT"] = numero_4.Text;
                                        clientesDt["RAZON_SOCIAL"] = txtRazonSocial.Text;
                                        clientesDt["EMAIL"] = txtEmail.Text;
                                        clientesEventual.Rows.Add(clientesDt);
                                        _CuentasporCobrarControlador.InsertaClientesEventual2(clientesEventual, numero_4.Text);
                                    }
                                    else
                                    {

                                        _CuentasporCobrarControlador.ActualizaClientesEventual(txtRazonSocial.Text,
                                                                                               numero_4.Text, numero_4.Text, txtEmail.Text);

                                    }
                                }

                                #region Imprime Reporte de Venta

                                // The cashier's name, taken from the first row and column, is
                                // later used for the order print.
                                DataTable dtCajero = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                                DataTable dtDatosCajeros = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, this._CodSuc);

                                double Total = TipoDouble(txtTotal.Text);

                                // The discount is the gross total minus the net total. Example:
                                // 100 and 90 give 10, and TotalaPagar is then 90, the net total.
                                // With ActivaSFE the net total already includes the extra discount
                                // added back earlier.
                                double Descuento = TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text);

                                double TotalaPagar = Total - Descuento;

                                #region MONTO DE LOS VALES AL TOTAL PRODUCTOS

                                double MontVale = 0;

                                string MonVale = "";

                                // The next four loops add up the payment amounts by type for the
                                // sale report. Types matched by none of them are left out of these
                                // totals.
                                for (int X = 1; X <= this.grid1.Rows - 1; X++)
                                {
                                    MonVale = grid1.Cell(X, 1).Text;

                                    // Voucher payments are recognized by the "VALE" prefix of
                                    // their row name. Every matching row is added.
                                    if (MonVale.StartsWith("VALE"))
                                    {
                                        // SingleValue reads the cell as a number, so no text
                                        // parsing is needed here.
                                        MontVale += grid1.Cell(X, 4).SingleValue;
                                    }
                                }


                                #endregion

                                #region MONTO DE LAS TARJETAS

                                double MonTarj = 0;

                                for (int x = 1; x <= this.grid1.Rows - 1; x++)
                                {
                                    // Only an exact "TARJETA" match counts, unlike the voucher
                                    // test, which matches on the prefix.
                                    if (grid1.Cell(x, 1).Text == "TARJETA")
                                    {
                                        MonTarj += grid1.Cell(x, 4).SingleValue;
                                    }
                                }


                                #endregion

                                #region MONTO DE EFECTIVO

                                double MonEfectivo = 0;

                                for (int x = 1; x <= this.grid1.Rows - 1; x++)
                                {
                                    if (grid1.Cell(x, 1).Text == "EFECTIVO")
                                    {
                                        MonEfectivo += grid1.Cell(x, 4).SingleValue;
                                    }
                                }


                                #endregion

                                #region MONTO CTAS POR COBRAR

                                double MonCxC = 0;

                                for (int x = 1; x <= this.grid1.Rows - 1; x++)
                                {
                                    if (grid1.Cell(x, 1).Text == "CUENTAS POR COBRAR")
                                    {
                                        MonCxC += grid1.Cell(x, 4).SingleValue;
                                    }
                                }


                                #endregion

                                // Cambio_Descuento holds the change to give back, shown on the
                                // report as is.
                                double Cambio = TipoDouble(this.Cambio_Descuento.Text);

                                ReporteVenta imp = new ReporteVenta();
                                imp.FacturacionDelivery = FacturacionDelivery;

                                // The same value as Descuento. When it is not zero, it is taken
                                // off the credit amount shown. Example: credit 90, total 100, net
                                // 90 gives 80 on the report.
                                double iDescuentoMixto = TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text);

                                imp.txtTotalaPagar.Text = Total.ToString("##,##0.00");
                                imp.txtDescuento.Text = Descuento.ToString("##,##0.00");
                                imp.TxtTotalFactura.Text = TotalaPagar.ToString("##,##0.00");
                                imp.txtEfectivo.Text = MonEfectivo.ToString("##,##0.00");
                                imp.txtTarjeta.Text = MonTarj.ToString("##,##0.00");
                                imp.txtVales.Text = MontVale.ToString("##,##0.00");

                                if (iDescuentoMixto == 0)
                                    imp.txtCxC.Text = MonCxC.ToString("##,##0.00");
                                else
                                    imp.txtCxC.Text = (MonCxC - iDescuentoMixto).ToString("##,##0.00");

                                imp.txtCambio.Text = Cambio.ToString("##,##0.00");

                                // The report form is opened under this form's MDI parent.
                                Funciones.EjecutarForm(MdiParent, imp, false);

                                #endregion

                                // The delivery priority is read with the order number of the
                                // screen that opened this dialog. No row means the order is not
                                // deferred.
                                DataTable dtPrioridadPedido = _ReservasyDeliveryControlador.ObtienePrioridadDelivery(this._VentascodigoBarra && Principal.codigoBarraSinMostrador == true ? FacturacionBarras.NumeroPedidoDelivery : CamFacturacionExpress.NumeroPedidoDelivery);

                                if (dtPrioridadPedido.Rows.Count > 0)
                                {
                                    // The first column is compared as text with "True", so a null
                                    // or any other value counts as not deferred.
                                    if (dtPrioridadPedido.Rows[0][0].ToString() == "True") CamFacturacionExpress.EsParaDespuesElPedidoDelivery = true;
                                    else CamFacturacionExpress.EsParaDespuesElPedidoDelivery = false;
                                }
                                else
                                {
                                    CamFacturacionExpress.EsParaDespuesElPedidoDelivery = false;
                                }

                                // A visible and checked radioButton2 always cancels the deferral,
                                // whatever the order data says.
                                if (radioButton2.Checked && radioButton2.Visible) CamFacturacionExpress.EsParaDespuesElPedidoDelivery = false;

                                // Deferred delivery orders skip the order print, the promotion
                                // note and the voucher-package task.
                                if (!CamFacturacionExpress.EsParaDespuesElPedidoDelivery)
                                {
                                    // Manual invoices skip the order print.
                                    if (!EsFacturaManual)
                                    {
                                        // Only non-table sales print the order. Delivery sales
                                        // pass the delivery name, and other sales pass the voucher
                                        // data, whether a balance is shown and the business name.
                                        if (this.nroMesa == 0)
                                        {
                                            if (CamFacturacionExpress.varDelivery == true)
                                                ModuloImpresion(Grilla, this.NumComanda.ToString(), dtCajero.Rows[0][0].ToString(), this._PuntoV, false, "", false, "", true, CamFacturacionExpress.varNombre);
                                            else

                                                ModuloImpresion(Grilla, this.NumComanda.ToString(), dtCajero.Rows[0][0].ToString(), this._PuntoV,
                                                                        CamFacturacionExpress.EsVale, CamFacturacionExpress.CodigoClienteVale, this.txtsaldo.Text != "", txtRazonSocial.Text, false, "");
                                        }

                                        // The promotion note is linked to the same invoice number
                                        // used for the screen rows.
                                        if (ImprimeMensajePromo)
                                        {
                                            ReporteMensajePromo imp3 = new ReporteMensajePromo();
                                            imp3.numfacpromo = _FacturaPantalla;
                                            Funciones.EjecutarForm(this.MdiParent, imp3, false);
                                        }

                                        // Clears the delivery and voucher statics after printing
                                        // so the next sale on CamFacturacionExpress starts clean.
                                        CamFacturacionExpress.NumComandaDelivery = null;
                                        CamFacturacionExpress.EsVale = false;
                                        CamFacturacionExpress.CodigoClienteVale = null;
                                    }
                                    // PaqueteVales starts the background voucher task at most
                                    // once. It is cleared as soon as a thread starts.
                                    if (PaqueteVales)
                                    {
                                        // The task runs only when WL_PAQUETE reads "True". WL_FTP
                                        // then picks cuentasxCobrarSSISFTP or cuentasxCobrarSSIS.
                                        // _TareaVales is set before the thread starts.
                                        var vale_paquete = Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim();

                                        if (vale_paquete == "True")
                                        {
                                            var fpt = Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim();

                                            if (fpt == "True")
                                            {
                                                _TareaVales = true;
                                                Thread cuentas = new Thread(new ThreadStart(cuentasxCobrarSSISFTP));
                                                cuentas.Start();
                                                PaqueteVales = false;
                                            }
                                            else
                                            {
                                                _TareaVales = true;
                                                Thread cuentas = new Thread(new ThreadStart(cuentasxCobrarSSIS));
                                                cuentas.Start();
                                                PaqueteVales = false;
                                            }
                                        }
                                    }
                                }

                                #region ObtieneValorDelCupon
                                // Starts the same background task when the gross total fits within
                                // Vales.ValorVale, independent of the deferral and of
                                // PaqueteVales.
                                if (TipoDouble(txtTotal.Text) <= Vales.ValorVale)
                                {
                                    var vale_paquete = Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim();

                                    if (vale_paquete == "True")
                                    {
                                        var fpt = Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim();

                                        if (fpt == "True")
                                        {
                                            _TareaVales = true;
                                            Thread cuentas = new Thread(new ThreadStart(cuentasxCobrarSSISFTP));
                                            cuentas.Start();
                                        }
                                        else
                                        {
                                            _TareaVales = true;
                                            Thread cuentas = new Thread(new ThreadStart(cuentasxCobrarSSIS));
                                            cuentas.Start();
                                        }
                                    }
                                }

                                #endregion

                                #region IMPRIME MENSAJE DE PROMOCION
                                // A net total above 60 opens the promotion form when
                                // ObtienePromociones returns at least one row.
                                if (TipoDouble(Total_Neto.Text) > 60)
                                {
                                    DataTable dtP = _FacturarControlador.ObtienePromociones();

                                    if (dtP.Rows.Count > 0)
                                    {
                                        Promocion_Pollo imp3 = new Promocion_Pollo();
                                        Funciones.EjecutarForm(this.MdiParent, imp3, false);
                                    }
                                }
                                #endregion

                                // Resets the delivery state of the calling form. varDelivery is
                                // cleared only when a saved order number was set, and the order
                                // number is always set back to 0.
                                if (this._VentascodigoBarra && Principal.codigoBarraSinMostrador == true)
                                {
                                    FacturacionBarras.CajeroVendeDelivery = false;
                                    if (FacturacionBarras.NumeroPedidoDelivery != 0) FacturacionBarras.varDelivery = false;
                                    FacturacionBarras.NumeroPedidoDelivery = 0;
                                }
                                else
                                {
                                    CamFacturacionExpress.CajeroVendeDelivery = false;
                                    if (CamFacturacionExpress.NumeroPedidoDelivery != 0) CamFacturacionExpress.varDelivery = false;
                                    CamFacturacionExpress.NumeroPedidoDelivery = 0;
                                }

                                // A manual invoice closes this dialog here. The lines below still
                                // run in this call.
                                if (!fac.Enabled) this.Close();

                                VentaConcluida = true;

                                // A table sale clears the table number and data on this form and
                                // on the calling forms that are open, then closes the
                                // table-service form AteMesa.
                                if (this.nroMesa != 0)
                                {
                                    this.nroMesa = 0;
                                    this.dtMesa = null;
                                    if (this._VentascodigoBarra && Principal.codigoBarraSinMostrador == true)
                                    {
                                        if (FacturacionBarras.frmFacturacionBarras != null)
                                        {
                                            FacturacionBarras.frmFacturacionBarras.nroMesa = 0;
                                            FacturacionBarras.frmFacturacionBarras.dtMesa = null;
                                        }
                                        if (FacturacionBarras.frmFacturar != null)
                                        {
                                            FacturacionBarras.frmFacturar.nroMesa = 0;
                                            FacturacionBarras.frmFacturar.dtMesa = null;
                                        }

                                    }
                                    else
                                    {
                                        if (CamFacturacionExpress.frmCamFacturacionExpress != null)
                                        {
                                            CamFacturacionExpress.frmCamFacturacionExpress.nroMesa = 0;
                                            CamFacturacionExpress.frmCamFacturacionExpress.dtMesa = null;
                                        }
                                        if (CamFacturacionExpress.frmCamFacturacionExpress != null)
                                        {
                                            CamFacturacionExpress.frmCamFacturacionExpress.nroMesa = 0;
                                            CamFacturacionExpress.frmCamFacturacionExpress.dtMesa = null;
                                        }
                                    }

                                    AtencionMesas.AteMesa.Close();
                                }
                            }

                            // Checked for every computerized sale that passed the amount test,
                            // even when VentaConcluida stayed false.
                            if (!EsFacturaManual)
                            {
                                // A pending new dosage is only announced. The expiry check below
                                // is skipped in that case.
                                if (dtDosificacionNueva.Rows.Count > 0)
                                {
                                    MessageBox.Show("Se tiene refistrada la dosificacion  " + this.dtDosificacionNueva.Rows[0][1].ToString() + " para su posterior uso", "Revisar la Dosificación");
                                }
                                else
                                {
                                    // The expiry warning applies only without electronic
                                    // invoicing.
                                    if (!ActivaSFE)
                                    {
                                        foreach (DataRow dr in this.dtDosificacion.Rows)
                                        {
                                            var fechaActualDosificacion = dr["FECHA_ACTUAL"].ToString();
                                            var fechaExpiracion = dr["EXPIRACION"].ToString();

                                            // Both fields must start with eight digits in year,
                                            // month, day order. Shorter or non-numeric text makes
                                            // Substring or Int32.Parse throw.
                                            var fechaActual = new DateTime(Int32.Parse(fechaActualDosificacion.Substring(0, 4)), Int32.Parse(fechaActualDosificacion.Substring(4, 2)), Int32.Parse(fechaActualDosificacion.Substring(6, 2)));
                                            var fechaEx = new DateTime(Int32.Parse(fechaExpiracion.Substring(0, 4)), Int32.Parse(fechaExpiracion.Substring(4, 2)), Int32.Parse(fechaExpiracion.Substring(6, 2)));


                                            // Days counts whole days to expiry. A warning shows
                                            // from 3 days down to 0, and an expiry already past
                                            // gives a negative value and no warning.
                                            TimeSpan diferencia = fechaEx - fechaActual;
                                            if (diferencia.Days <= 3 & diferencia.Days >= 0)
                                                MessageBox.Show("La Dosificación Actual expirará en " + diferencia.Days + " dias", "Revisar la Dosificación");
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The message shows the summed payments next to the gross total, which
                            // is not always the total that was compared.
                            CamFacturarExpress.VentaConcluida = false;
                            MessageBox.Show("El Monto total de pagos digitados " + sumaTotalComandas.ToString() + " no corresponde al Monto Total de productos elegidos " + this.txtTotal.Text + " Bs, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }

                    else
                    {
                        // Each missing item is reported in its own message box, so several can
                        // appear in a row.
                        CamFacturarExpress.VentaConcluida = false;
                        if (this.numero_4.Text.Trim() == "") MessageBox.Show("Debe digitar el CI del cliente, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        if (this.grid1.Rows <= 1) MessageBox.Show("Debe elegir el monto de Pago, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        if (this.txtRazonSocial.Text.Trim() == "") MessageBox.Show("Debe digitar el Nombre del cliente, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                else
                {
                    CamFacturarExpress.VentaConcluida = false;
                    if (this.numero_4.Text.Trim() == "") MessageBox.Show("Debe digitar el CI del cliente, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    if (this.grid1.Rows <= 1) MessageBox.Show("Debe elegir el monto de Pago, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    if (this.txtRazonSocial.Text.Trim() == "") MessageBox.Show("Debe digitar el Nombre del cliente, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Re-enabled after the full checkout branch. The early returns re-enable it
                // themselves, and the version-check close never reaches here.
                if (ActivaSFE && _DescuentoAdicional > 0 && CamFacturarExpress.VentaConcluida == false) Total_Neto.Text = (Convert.ToDecimal(Total_Neto.Text) - _DescuentoAdicional).ToString();
                buttonAceptar.Enabled = true;
            }
        }

        /// <summary>
        /// Returns true, after a message, when the executable version is below the WC_VERSION value
        /// read from the configuration. The caller then closes the dialog.
        /// </summary>
        private bool ValidaVersionProceso()
        {
            string Sucursalid = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
            List<ParametrosConfig> configsConfiguracion = new List<ParametrosConfig>();
            configsConfiguracion = confControlador.OtieneConfig("");
            bool resultado = false;
            string Version = "";


            string ubicacionDelEjecutableEnElPc = System.Reflection.Assembly.GetExecutingAssembly().Location;

            string versionEjecutable = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

            versionEjecutable = versionEjecutable.Substring(0, versionEjecutable.Trim().Length - 2);

            var fechaCreacionEjecutable = System.IO.File.GetCreationTime(ubicacionDelEjecutableEnElPc).ToShortDateString();

            // Reorders the short date by position: characters from index 6, then 3 and 4, then 0
            // and 1. A dd/MM/yyyy string becomes yyyyMMdd this way, and other culture patterns
            // give other results.
            fechaCreacionEjecutable = fechaCreacionEjecutable.Substring(6) + fechaCreacionEjecutable.Substring(3, 2) + fechaCreacionEjecutable.Substring(0, 2);

            string versionServidor = Funciones.ObtieneValorConfig("WC_VERSION", configsConfiguracion).ToString();

            Version = Funciones.ObtieneValorConfig("WC_VERSION", configsConfiguracion).ToString();

            var maquina = System.Environment.MachineName;
            // The executable version must contain a dot. With no dot, r is -1 and Substring
            // throws.
            var r = versionEjecutable.IndexOf(".");
            var s = versionServidor.IndexOf(".");
            var versionMajor = versionEjecutable.Substring(0, r);
            // A server version without a dot counts as a major part only.
            var versionMajorServidor = s >= 0 ? versionServidor.Substring(0, s) : versionServidor;


            // Compares only when the executable major part is not above the server's. A higher
            // executable major part never blocks. Example: "3.0.1" against "2.9" returns false.
            if (ConvertirCadenaNumerico(versionMajor) <= ConvertirCadenaNumerico(versionMajorServidor))
            {
                // The versions are compared part by part, each dot-separated part as a number.
                if (CompararVersiones(versionEjecutable, versionServidor) < 0)
                {
                    MessageBox.Show("La version del ejecutable " + versionEjecutable + " es menor a la version de la base de datos " + versionServidor + ", por favor verifique que la version del ejecutable sea la correcta.\n\n Cierre el programa y vuelva a ingresar.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    resultado = true;
                }
            }

            return resultado;

        }

        /// <summary>
        /// Compares two versions part by part, each dot-separated part read as a number, and
        /// returns negative, zero or positive. A missing part counts as 0, so "1.2" equals "1.2.0".
        /// Numeric reading makes "1.10" rank above "1.9".
        /// </summary>
        private int CompararVersiones(string pVersion1, string pVersion2)
        {
            string[] partes1 = pVersion1.Split('.');
            string[] partes2 = pVersion2.Split('.');
            for (int i = 0; i < Math.Max(partes1.Length, partes2.Length); i++)
            {
                int p1 = i < partes1.Length ? ConvertirCadenaNumerico(partes1[i]) : 0;
                int p2 = i < partes2.Length ? ConvertirCadenaNumerico(partes2[i]) : 0;
                // The first differing part decides the result. Later parts are not looked at.
                if (p1 != p2) return p1.CompareTo(p2);
            }
            return 0;
        }

        /// <summary>
        /// Removes the dots and reads the joined digits as one int. Example: "1.2.3" gives 123.
        /// Empty, non-numeric, null or overflowing input gives 0 through the catch, so a bad part
        /// compares as 0.
        /// </summary>
        private int ConvertirCadenaNumerico(string pCadena)
        {
            Int32 resultado = 0;

            try
            {
                string[] arrayResultado = pCadena.Split('.');
                string resultadoSinPuntos = string.Empty;

                if (arrayResultado.Count() > 0)
                {
                    foreach (var item in arrayResultado)
                    {
                        resultadoSinPuntos += item;
                    }
                }

                resultado = Convert.ToInt32(resultadoSinPuntos);
            }
            catch (Exception)
            {
                resultado = 0;
            }

            return resultado;
        }

        /// <summary>
        /// Sets _TipoMetodoPagoId from the first two payment rows. Row 1 gives a single-method id,
        /// and row 2 replaces it with a combined id. Rows past the second are ignored.
        /// </summary>
        private void AsignarTipoMetodoPago()
        {
            bool esPAgoMixto = false;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                // esPAgoMixto only records that row 1 was handled. It does not mean the payment is
                // mixed.
                if (!esPAgoMixto)
                {
                    switch (grid1.Cell(i, 1).Text)
                    {
                        case "EFECTIVO":

                            _TipoMetodoPagoId = 1;
                            esPAgoMixto = true;
                            break;
                        case "TARJETA":
                            _TipoMetodoPagoId = 2;
                            esPAgoMixto = true;
                            break;

                        case "CUENTAS POR COBRAR":
                            _TipoMetodoPagoId = 6;
                            esPAgoMixto = true;
                            break;

                        // A payment type not listed, such as a voucher, counts like cash.
                        default:
                            _TipoMetodoPagoId = 1;
                            esPAgoMixto = true;
                            break;
                    }
                }
                // Only the second payment row combines with the first. Example: TARJETA then
                // EFECTIVO gives 2 and then 10. A row-2 type not listed leaves the row-1 id
                // unchanged.
                if (i == 2)
                {
                    switch (grid1.Cell(i, 1).Text)
                    {
                        case "EFECTIVO":
                            _TipoMetodoPagoId = _TipoMetodoPagoId == 2 ? 10 : 34;
                            break;
                        case "TARJETA":
                            _TipoMetodoPagoId = _TipoMetodoPagoId == 1 ? 10 : 39;
                            break;

                        case "CUENTAS POR COBRAR":
                            _TipoMetodoPagoId = _TipoMetodoPagoId == 1 ? 34 : 39;
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps text for the order screens into pieces of 18 characters, each followed by a line
        /// feed and a two-space indent. Example: 40 characters become 18, 18 and 4. Text of 18
        /// characters or fewer, including empty text, is returned unchanged.
        /// </summary>
        private string CortaTexto(string Texto)
        {
            string saltoLinea = char.ConvertFromUtf32(10);
            string staux = Texto;
            string cadena = "";
            // Strictly greater than 18, so text of exactly 36 characters splits into two pieces,
            // with no empty indented line at the end.
            while (staux.Length > 18)
            {
                cadena = cadena + staux.Substring(0, 18) + saltoLinea + "  ";
                staux = staux.Substring(18);
            }
            cadena = cadena + staux;

            return cadena;

        }


    }
}
