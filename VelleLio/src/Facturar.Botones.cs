/*
 * Handles the buttons and keypad of the Facturar payment form. Payment lines are kept in grid1
 * from row 1 onward, with the payment type, currency, amount and amount in bolivianos in columns 1
 * to 4. The handlers share state on the form: _TipoMetodoPagoId, _Moneda, _Giftcard, senderaux and
 * the numero_* boxes. The cash, card and accounts-receivable buttons choose a method and fill in
 * the amount still owed, button3 adds the entered amount as a line, and AsignarTipoMetodoPago
 * combines the lines into one method code. registrar_Click stores a delivery order, and button5
 * cancels the payment and gives control back to the sales form for the current mode.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonClass;
using BusinessLogic;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DataAccessLayer.Pocos;

namespace VelleLio
{
    public partial class Facturar : Form
    {


        //Variables para impresion

        //VARIABLES PEDIDOS INMEDIATOS
        //variable mostrador
        //variable para preguntar en que mesa esta



        //Variable para la grilla donde muestra la impresión en pantalla

        //método que guarda la información sobre el delivery y lleva estos datos a la p
        private void registrar_Click(object sender, EventArgs e)
        {

            // Builds three tables, one client header row, one row per payment line and one row per
            // product line, and sends them together to InsertaTablasDelivery so the order is
            // stored in a single call.
            DataTable dtcliente_delivery = _TransferenciaControlador.CLIENTE_DELIVERYDataTable();
            DataRow drcliente_delivery = dtcliente_delivery.NewRow();

            // The client data comes from static fields on Facturacion, so it must be filled in
            // before this handler runs.
            drcliente_delivery["varCodigo"] = Facturacion.varCodigo;
            drcliente_delivery["varNombre"] = Facturacion.varNombre;
            drcliente_delivery["varCI"] = Facturacion.varCI;
            drcliente_delivery["varNIT"] = Facturacion.varNIT;
            drcliente_delivery["varRazonSocial"] = Facturacion.varRazonSocial;
            drcliente_delivery["varCostoEnvio"] = Facturacion.varCostoEnvio;
            drcliente_delivery["varTelefono"] = Facturacion.varTelefono;
            drcliente_delivery["varDireccion"] = Facturacion.varDireccion;
            drcliente_delivery["varTransporte"] = Facturacion.varTransporte;
            drcliente_delivery["varNDireccion"] = Facturacion.varNDireccion;
            drcliente_delivery["varDelivery"] = Facturacion.varDelivery;
            // The logged-in user is stored as the telephonist, and the order starts as neither in
            // use nor invoiced.
            drcliente_delivery["Cod_Telefonista"] = Principal.idUsuarioPrincipal;
            drcliente_delivery["En_Uso"] = false;
            drcliente_delivery["Facturado"] = false;

            // numero_2 holds the amount in bolivianos, numero_3 the amount in dollars and numero_5
            // the amount handed over. These are stored as the displayed text.
            drcliente_delivery["Bs"] = numero_2.Text.ToString();
            drcliente_delivery["Sus"] = numero_3.Text.ToString();
            drcliente_delivery["Entregado"] = numero_5.Text.ToString();
            drcliente_delivery["Total"] = txtTotal.Text.ToString();
            drcliente_delivery["Cambio"] = txtCambio.Text.ToString();
            drcliente_delivery["Costo_de_Envio"] = txtCostodeEnvio.Text.ToString();
            drcliente_delivery["Porcentaje"] = Porcentaje.Text.ToString();
            // Total_Neto is the only amount converted through TipoDouble. The other amounts go
            // into the row as text.
            drcliente_delivery["Total_Neto"] = TipoDouble(Total_Neto.Text.ToString());
            drcliente_delivery["Cambio2"] = Cambio_Descuento.Text.ToString();
            drcliente_delivery["Delivery"] = 0;

            // The p1 check box marks the order as priority. The same check decides below whether
            // the order is sent to the screens and printed right away.
            if (p1.Checked)
                drcliente_delivery["Prioridad"] = true;
            else
                drcliente_delivery["Prioridad"] = false;

            dtcliente_delivery.Rows.Add(drcliente_delivery);

            DataTable dttipo_pago_delivery = _TransferenciaControlador.TIPO_PAGO_DELIVERYDataTable();
            // Data starts at row 1, so the loop reads rows 1 through Rows-1. Each payment line
            // keeps its type, currency, amount and amount in bolivianos.
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                DataRow drtipo_pago_delivery = dttipo_pago_delivery.NewRow();
                drtipo_pago_delivery["varCodigo"] = Facturacion.varCodigo;
                drtipo_pago_delivery["Pago"] = grid1.Cell(i, 1).Text;
                drtipo_pago_delivery["Moneda"] = grid1.Cell(i, 2).Text;
                drtipo_pago_delivery["Monto"] = grid1.Cell(i, 3).Text;
                drtipo_pago_delivery["MontoBs"] = grid1.Cell(i, 4).Text;
                drtipo_pago_delivery["Delivery"] = 0;
                dttipo_pago_delivery.Rows.Add(drtipo_pago_delivery);
            }

            // The product lines are read from the grid on the open Facturacion form, not from this
            // form's grids.
            DataTable dtproductos_clientes_delivery = _TransferenciaControlador.PRODUCTOS_CLIENTES_DELIVERYDataTable();
            for (int i = 1; i <= Facturacion.frmFacturacion.grid1.Rows - 1; i++)
            {
                DataRow drproductos_clientes_delivery = dtproductos_clientes_delivery.NewRow();
                drproductos_clientes_delivery["varCodigo"] = Facturacion.varCodigo;
                drproductos_clientes_delivery["Cod_Producto"] = Facturacion.frmFacturacion.grid1.Cell(i, 1).Text;
                // Only the quantity is converted to a number here. Columns 6 and 7 of the product
                // grid are not copied.
                drproductos_clientes_delivery["Cantidad"] = Convert.ToDouble(Facturacion.frmFacturacion.grid1.Cell(i, 2).Text);
                drproductos_clientes_delivery["Descripcion"] = Facturacion.frmFacturacion.grid1.Cell(i, 3).Text;
                drproductos_clientes_delivery["Precio"] = Facturacion.frmFacturacion.grid1.Cell(i, 4).Text;
                drproductos_clientes_delivery["Debe"] = Facturacion.frmFacturacion.grid1.Cell(i, 5).Text;
                drproductos_clientes_delivery["Presa"] = Facturacion.frmFacturacion.grid1.Cell(i, 8).Text;
                drproductos_clientes_delivery["Soda"] = Facturacion.frmFacturacion.grid1.Cell(i, 9).Text;
                drproductos_clientes_delivery["Producto"] = Facturacion.frmFacturacion.grid1.Cell(i, 10).Text;
                drproductos_clientes_delivery["LocalLlevar"] = Facturacion.frmFacturacion.grid1.Cell(i, 11).Text;
                drproductos_clientes_delivery["Texto_Extra"] = Facturacion.frmFacturacion.grid1.Cell(i, 12).Text;
                drproductos_clientes_delivery["Delivery"] = 0;
                dtproductos_clientes_delivery.Rows.Add(drproductos_clientes_delivery);
            }


            // The street and zone are passed as separate arguments, outside the three tables.
            DataTable dtResultado = _FacturarControlador.InsertaTablasDelivery(dtcliente_delivery, dttipo_pago_delivery, dtproductos_clientes_delivery, Facturacion.varCalle, Facturacion.varZona);

            // An empty result means nothing was stored. In that case the form stays open and none
            // of the steps below run.
            if (dtResultado.Rows.Count > 0)
            {
                _FacturaPantalla = 0;
                // The first cell of the result is the order (comanda) number. It is used as the
                // COMANDA value on the screen rows and is passed to the print call.
                NumComanda = int.Parse(dtResultado.Rows[0][0].ToString());


                // The user's accumulated products are cleared right after the order is stored
                // successfully.
                bool limpiaAcumulado = _InicioFacturacionControlador.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);

                if (p1.Checked)
                {
                    PedidoInmediato = true;
                    double FechaVale = 0.00;
                    string TipoPago = "";
                    // Adds up the bolivianos amount of every payment line whose type starts with
                    // "VALE".
                    for (int i = 1; i <= grid1.Rows - 1; i++)
                    {
                        TipoPago = grid1.Cell(i, 1).Text;
                        if (TipoPago.Substring(0, 4) == "VALE")
                        {
                            FechaVale += grid1.Cell(i, 4).SingleValue;
                        }
                    }
                    DataTable dtData = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);

                    // The point of sale comes from the cashier's data when a row exists. Otherwise
                    // it comes from the list of points of sale.
                    DataTable dtDataCajeros = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
                    string CodPuntoVenta = "";
                    if (dtDataCajeros.Rows.Count > 0)
                    {
                        CodPuntoVenta = dtDataCajeros.Rows[0][0].ToString();
                    }
                    else
                    {
                        // Fallback: takes the code of the point of sale described as "PEDIDOS",
                        // ignoring case. The loop does not stop at a match, so if several match,
                        // the last one wins.
                        ImpresorasControlador controladorimpresora = new ImpresorasControlador();
                        DataTable dtImpresoras = controladorimpresora.ObtienePuntosdeVenta();
                        foreach (DataRow dr in dtImpresoras.Rows)
                        {
                            if (dr["DESCRIPCION"].ToString().ToUpper() == "PEDIDOS")
                                CodPuntoVenta = dr["COD_PUNTO_DE_VENTA"].ToString();
                        }
                    }

                    // Builds one screen row for every pair of product line and assigned screen.
                    // For example, a product shown on two screens gives two rows with the same
                    // text.
                    DataTable dt = TablaCOmandasEnPantalla();
                    for (int i = 1; i <= Grilla.Rows - 1; i++)
                    {
                        // The screens for each product are looked up by product code (column 1)
                        // and _CodPuntoVenta.
                        DataTable dtPantallas = PantallasParaProductos(Grilla.Cell(i, 1).Text, _CodPuntoVenta);
                        if (dtPantallas.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtPantallas.Rows)
                            {
                                // The CRLF separator puts each extra detail on its own line under
                                // the product name, indented by two spaces. For example, "POLLO",
                                // "PIERNA" and "SIN SAL" become three lines.
                                string espacio = char.ConvertFromUtf32(13) + char.ConvertFromUtf32(10);
                                string ProductoImp = CortaTexto(Grilla.Cell(i, 10).Text.Trim());
                                // Details are added in the order of columns 8, 12 and 9. A detail
                                // is skipped when CortaTexto returns an empty string.
                                if (CortaTexto(Grilla.Cell(i, 8).Text.Trim()) != "") ProductoImp = ProductoImp + espacio + "  " + CortaTexto(Grilla.Cell(i, 8).Text.Trim());
                                if (CortaTexto(Grilla.Cell(i, 12).Text.Trim()) != "") ProductoImp = ProductoImp + espacio + "  " + CortaTexto(Grilla.Cell(i, 12).Text.Trim());
                                if (CortaTexto(Grilla.Cell(i, 9).Text.Trim()) != "") ProductoImp = ProductoImp + espacio + "  " + CortaTexto(Grilla.Cell(i, 9).Text.Trim());

                                DataRow row = dt.NewRow();
                                row["COMANDA"] = Int32.Parse(NumComanda.ToString());
                                row["CANTIDAD"] = Int32.Parse(Grilla.Cell(i, 2).Text);
                                row["COD_PRODUCTO"] = Grilla.Cell(i, 1).Text;
                                row["TEXTO"] = ProductoImp.Trim();
                                row["ENTREGADO"] = false;
                                row["PANTALLA"] = dr["PANTALLA"].ToString();
                                // The FACTURA value is _FacturaPantalla, which was set to 0 above
                                // when the order was stored.
                                row["FACTURA"] = _FacturaPantalla;
                                dt.Rows.Add(row);
                            }
                        }


                    }
                    // The screen rows are sent with the point of sale chosen above, not with
                    // _CodPuntoVenta.
                    _FacturarControlador.InsertaComandasenPantalla(dt, CodPuntoVenta, true);
                    // The ticket is printed only when no table is attached (nroMesa is 0). It uses
                    // the order number and the first cell of the user's name lookup.
                    if (nroMesa == 0)
                        ModuloImpresion(Grilla, dtResultado.Rows[0][0].ToString(), dtData.Rows[0][0].ToString(), CodPuntoVenta, false, "", false, "", true, Facturacion.varNombre);

                }
                else
                {
                    PedidoInmediato = false;
                }
                //FIN DE CAMBIOS PEDIDOS INMEDIATOS
                Facturacion.frmFacturacion.HabilitaBotones();
                // This flag is set after the order is stored, whether or not it is priority. Both
                // payment and product forms are then closed and the delivery clients screen is
                // opened.
                Facturacion.BanderitaDelivery = true;
                Facturacion.frmFacturacion.Close();
                this.Close();
                ClientesDelivery delivery = new ClientesDelivery();
                CommonClass.Funciones.EjecutarForm(MdiParent, delivery, false);
            }

        }

        //método que elimina de la grilla los tipos de pago
        private void button4_Click(object sender, EventArgs e)
        {
            // The grid is unlocked only while the selected payment line is removed, then locked
            // again.
            grid1.Locked = false;
            // The row to delete is the row of the active cell.
            int fila = int.Parse(grid1.ActiveCell.Row.ToString());
            EliminaTipoPago(fila);

            grid1.Locked = true;
            // The registry value "Mostrador" is read as 0 or 1, turned into a bool and negated. So
            // the local Mostrador is true when the registry holds 0, and then the
            // accounts-receivable button is turned off.
            bool Mostrador = !Convert.ToBoolean(Convert.ToInt32(CommonClass.Funciones.leerRegedit("Mostrador")));
            if (Mostrador)
            {
                frmFacturar.buttonCuentasPorCobrar.Enabled = false;
            }
            // Deleting a line turns the cash, card, add and bolivianos amount controls back on,
            // since an accounts-receivable line may have turned them off.
            ButtonEfectivo.Enabled = true;
            ButtonTarjeta.Enabled = true;
            button3.Enabled = true;
            numero_2.Enabled = true;

            DeshabilitaPagoVale();
        }


        //botón para cambiar el tipo de moneda que realiza el cobro por parte del usuario
        private void button2_Click(object sender, EventArgs e)
        {
            // Switches the currency. _Moneda set to true means dollars and numero_3 is used; false
            // means bolivianos and numero_2 is used. Both amounts are cleared whenever the
            // currency changes.
            validaDatosNombreFactura();
            if (_Moneda)
            {
                lblMoneda.Text = "BOLIVIANOS";
                numero_2.Text = "";
                numero_3.Text = "";
                numero_2.Enabled = true;
                numero_3.Enabled = false;
                _Moneda = false;
                numero_2.Focus();
            }
            else
            {
                lblMoneda.Text = "DOLARES";
                numero_2.Text = "";
                numero_3.Text = "";
                numero_2.Enabled = false;
                numero_3.Enabled = true;
                _Moneda = true;
                numero_3.Focus();
            }
        }


        //método que agrega a la grilla los datos obtenidos sobre el cobro a realizar
        private void button3_Click(object sender, EventArgs e)
        {
            // The card digit checks apply only when Principal.ActivaSFE is on and the current
            // method is card (2).
            if (Principal.ActivaSFE)
            {
                // Both the first and last digits of the card must be entered, and each must be at
                // least 4 characters after trimming. Otherwise the handler stops without adding a
                // line.
                if (_TipoMetodoPagoId == 2 && (string.IsNullOrEmpty(txtNroTarjetaFinal.Text) || string.IsNullOrEmpty(txtNroTarjetaInicial.Text))) { MessageBox.Show("Debe digitar el numero de tarjeta Inicial y Final, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
                if (_TipoMetodoPagoId == 2 && (txtNroTarjetaInicial.Text.Trim().Length < 4 || txtNroTarjetaFinal.Text.Trim().Length < 4)) { MessageBox.Show("Llene los 4 digitos del numero de la Tarjeta", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
            }

            if (txtNombre.Text == "")
            {
                validaDatosNombreFactura();
            }
            // When VerificaCobroMixtoEfectivo returns true, no line is added and only the warning
            // is shown.
            if (VerificaCobroMixtoEfectivo())
            {
                MessageBox.Show("NO SE ADMITE VENTA MIXTA", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // && binds tighter than ||. So a line is added when the bolivianos amount is
                // positive or the dollar amount is positive, and each box is tested only when it
                // is not empty.
                if (!string.IsNullOrEmpty(numero_2.Text) && Convert.ToDecimal(numero_2.Text) > 0 || !string.IsNullOrEmpty(numero_3.Text) && Convert.ToDecimal(numero_3.Text) > 0)
                {
                    // numero_1 is saved before AgregaValor and restored after it, so the value
                    // shown there stays as it was.
                    string original = numero_1.Text;
                    AgregaValor();
                    numero_1.Text = original;
                    numero_2.SelectAll();
                    validaDatos();
                }
                // These steps run even when no amount was entered. They update the discount and
                // voucher controls and move focus to button8.
                HabilitaDeshabilitaDescuentos();
                button8.Focus();

                DeshabilitaPagoVale();
            }
        }

        /// <summary>
        /// Turns the payment lines into one method code. The first line sets the base code (1 cash,
        /// 2 card, 6 accounts receivable, 7 QR, 27 voucher). Each later line then changes the
        /// current code, so the result depends on the order of the lines.
        /// </summary>
        private void AsignarTipoMetodoPago()
        {
            bool banderita = false;
            for (int i = 1; i <= this.grid1.Rows - 1; i++)
            {
                // banderita turns true after the first line is read, so every later line goes to
                // the combining branch.
                if (!banderita)
                {
                    string TipoPago = this.grid1.Cell(i, 1).Text;
                    switch (TipoPago)
                    {

                        case "EFECTIVO":
                            _TipoMetodoPagoId = 1;
                            banderita = true;
                            break;

                        case "TARJETA":
                            _TipoMetodoPagoId = 2;
                            banderita = true;
                            break;

                        case "CUENTAS POR COBRAR":
                            _TipoMetodoPagoId = 6;
                            banderita = true;
                            break;

                        case "PAGO-QR":
                            _TipoMetodoPagoId = 7;
                            banderita = true;
                            break;

                        // If the first line has any other type, the base code only changes when
                        // the type starts with "VALE". Otherwise the code keeps its earlier value.
                        default:
                            if (TipoPago.Substring(0, 4) == "VALE")
                            {
                                _Giftcard = true;
                                _TipoMetodoPagoId = 27;
                            }
                            banderita = true;
                            break;
                    }
                }
                else
                {

                    // Worked examples: cash then card gives 1 and then 10. Card then voucher gives
                    // 2 and then 40. Cash, card, cash gives 1, 10 and then 34, because 10 is
                    // neither 2 nor 27.
                    if (i >= 2)
                    {
                        string TipoPago = this.grid1.Cell(i, 1).Text;
                        switch (TipoPago)
                        {

                            // A cash line gives 10 after card, 28 after voucher, and 34 after
                            // anything else.
                            case "EFECTIVO":
                                if (_TipoMetodoPagoId == 2) { _TipoMetodoPagoId = 10; break; } //mezcla de Tarjeta y Efectivo
                                if (_TipoMetodoPagoId == 27) { _TipoMetodoPagoId = 28; break; }
                                else { _TipoMetodoPagoId = 34; break; }

                            case "TARJETA":
                                if (_TipoMetodoPagoId == 1) { _TipoMetodoPagoId = 10; break; } //mezcla de Tarjeta y Efectivo

                                if (_TipoMetodoPagoId == 27) { _TipoMetodoPagoId = 29; break; }
                                else { _TipoMetodoPagoId = 34; break; }

                            // An accounts-receivable line gives 34 after cash and 39 after
                            // anything else. A QR line gives 10 after cash and 39 after anything
                            // else.
                            case "CUENTAS POR COBRAR":
                                if (_TipoMetodoPagoId == 1) { _TipoMetodoPagoId = 34; break; }
                                else { _TipoMetodoPagoId = 39; break; }


                            case "PAGO-QR":
                                if (_TipoMetodoPagoId == 1) { _TipoMetodoPagoId = 10; break; }
                                else { _TipoMetodoPagoId = 39; break; }

                            // A voucher line sets _Giftcard and gives 35 after cash, 40 after card
                            // and 27 after anything else. Other types leave the code unchanged.
                            default:
                                if (TipoPago.Substring(0, 4) == "VALE")
                                {
                                    _Giftcard = true;
                                    if (_TipoMetodoPagoId == 1) { _TipoMetodoPagoId = 35; break; }
                                    else
                                    {
                                        if (_TipoMetodoPagoId == 2)
                                        {
                                            _TipoMetodoPagoId = 40; break;
                                        }
                                        else { _TipoMetodoPagoId = 27; break; }
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        private void btn_5_Click(object sender, EventArgs e)
        {

        }

        //método donde captura las teclas oprimidas por el usuario
        private void Button_Click2(object sender, EventArgs e)
        {
            // Remembers which text box was clicked last, so the keypad, backspace and clear
            // buttons act on it. _Banderita records which box it is: 1 for bolivianos handed over,
            // 2 for dollars, 3 for numero_4 and 0 for numero_1. Other boxes keep the previous
            // value.
            senderaux = sender;
            string nombre = ((TextBox)sender).Name.ToString();
            if (nombre == "txtMontoEntregadoBs")
            {
                _Banderita = 1;
            }
            if (nombre == "txtMontoEntregadoUsd")
            {
                _Banderita = 2;
            }
            if (nombre == "numero_4")
            {
                _Banderita = 3;
            }
            if (nombre == "numero_1")
            {
                _Banderita = 0;
            }
        }

        //evento Click para que para que capture las teclas presionadas por el usuario y las agregue al cuadro de texto de monto 
        private void Button_Click(object sender, EventArgs e)
        {
            // senderaux starts as null, so keypad keys do nothing until a text box has been
            // clicked.
            if (senderaux is TextBox)
            {
                // A key is added only while the box holds fewer than 15 characters. The whole
                // button text is appended, and indicefinal runs after each key.
                if (((TextBox)senderaux).TextLength < 15)
                {
                    ((TextBox)senderaux).Text += ((Button)sender).Text;
                    indicefinal();
                    ((TextBox)senderaux).Focus();
                }
            }
        }

        //evento para anular la operación donde se elimina toda la grilla y los totales globales
        private void button5_Click(object sender, EventArgs e)
        {

            // Cancels the payment: the cash method is highlighted again, the accounts-receivable
            // code is reset to _CuentaContab, and every payment line is removed.
            FindLimpiarLED();
            ButtonEfectivo.Enabled = true;
            ButtonTarjeta.Enabled = true;
            button3.Enabled = true;
            numero_2.Enabled = true;
            ButtonEfectivo.BackColor = Color.DodgerBlue;
            ButtonTarjeta.BackColor = Color.WhiteSmoke;
            buttonGifcard.BackColor = Color.WhiteSmoke;
            ButtonQR.BackColor = Color.WhiteSmoke;
            buttonDelivery.BackColor = Color.WhiteSmoke;
            CodCxC = _CuentaContab;

            grid1.Locked = false;
            // The line count is read once before the loop. Each call is given row 1, so lines are
            // removed from the top and the number of calls equals the starting count.
            int total_rows = grid1.Rows - 1;
            for (int i = 1; i <= total_rows; i++)
            {
                EliminaTipoPago(1);
            }
            EliminarDescuento();
            buttonCuentasPorCobrar.Enabled = true;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "TARJETA")
                {
                    numero_5.Text = Total_Neto.Text;
                    grid1.Cell(i, 3).Text = Total_Neto.Text;
                    grid1.Cell(i, 4).Text = Total_Neto.Text;
                    Cambio_Descuento.Text = "0.00";
                    break;
                }
            }

            // The form is hidden, not closed, and the sales form for the current mode is enabled
            // again.
            this.Hide();
            VentaConcluida = false;
            // The Mostrador value is read the same way as in button4_Click. When it is true, only
            // the mesa invoicing form is enabled again.
            bool Mostrador = !Convert.ToBoolean(Convert.ToInt32(CommonClass.Funciones.leerRegedit("Mostrador")));
            if (Mostrador)
            {
                FacturacionMesas.frmFacturacionMesas.Enabled = true;
                // VentaConcluida is set back to true here when label13 is disabled.
                if (!label13.Enabled) VentaConcluida = true;
                grid1.Locked = true;
            }
            else
            {
                // The waiter's tables screen (its manual invoice) is given back as closing this
                // form does (Facturar_FormClosing).
                if (Mesas != null)
                    Mesas.Enabled = true;
                else if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                {
                    // In barcode mode without the counter, the barcode sales form is enabled
                    // again. A table that was attached is detached both here and on that form, and
                    // its product grid is reset to one empty row.
                    FacturacionBarras.frmFacturacionBarras.Enabled = true;
                    if (!label13.Enabled) VentaConcluida = true;
                    grid1.Locked = true;
                    if (nroMesa != 0)
                    {
                        grid1.Rows = 1;
                        nroMesa = 0; dtMesa = null;
                        FacturacionBarras.frmFacturacionBarras.nroMesa = 0;
                        FacturacionBarras.frmFacturacionBarras.dtMesa = null;
                        FacturacionBarras.frmFacturacionBarras.dgwProductos.Rows.Clear();
                        FacturacionBarras.frmFacturacionBarras.dgwProductos.Rows.Add();
                        FacturacionBarras.frmFacturacionBarras.GridValeVigente = null;
                        FacturacionBarras.frmFacturacionBarras.GridValeVigenteCodQR = null;

                        AtencionMesas.AteMesa.Close();
                    }
                    button8.Enabled = true;
                }
                else
                {
                    // In the default mode, the Facturacion form is enabled again. When a table is
                    // attached, its grid, voucher, CAFC and issue date fields are cleared and the
                    // table screen is closed.
                    Facturacion.frmFacturacion.Enabled = true;
                    if (!label13.Enabled) VentaConcluida = true;
                    grid1.Locked = true;
                    if (nroMesa != 0)
                    {
                        grid1.Rows = 1;
                        nroMesa = 0; dtMesa = null;
                        Facturacion.frmFacturacion.nroMesa = 0;
                        Facturacion.frmFacturacion.dtMesa = null;
                        Facturacion.frmFacturacion.grid1.Rows = 1;
                        Facturacion.frmFacturacion.GridValeVigente = null;
                        Facturacion.frmFacturacion.GridValeVigenteCodQR = null;
                        Facturacion.frmFacturacion.CodigoCafc = null;
                        Facturacion.frmFacturacion.FechaEmision = null;
                        AtencionMesas.AteMesa.Close();
                    }
                    button8.Enabled = true;
                }
            }
        }

        //Método para borrar caracter a caracter el contenido de los cuadros para la transacción
        private void button6_Click(object sender, EventArgs e)
        {
            // Backspace: removes the last character of the last clicked text box, if it has any,
            // then runs indicefinal and gives the box focus again.
            if (senderaux != null)
            {
                string auxiliar = ((TextBox)senderaux).Text;
                if (auxiliar.Length > 0)
                {
                    ((TextBox)senderaux).Text = auxiliar.Substring(0, auxiliar.Length - 1); ;
                }
                indicefinal();
                ((TextBox)senderaux).Focus();
            }
        }

        //Método para borrar todo el contenido de los diferentes cuadros de info al clicar
        private void button7_Click(object sender, EventArgs e)
        {
            // Clear: empties the last clicked text box. It does nothing until a text box has been
            // clicked.
            if (!(senderaux is TextBox)) return;
            ((TextBox)senderaux).Text = "";
            indicefinal();
            ((TextBox)senderaux).Focus();
        }

        //Método para realizar la venta con tarjeta
        private void ButtonTarjetas_Click(object sender, EventArgs e)
        {
            // Card button. Choosing card clears the gift-card flag, and the remaining debt is the
            // net total minus the amount already handed over (numero_5).
            _Giftcard = false;
            if (txtNombre.Text == "")
            {
                validaDatosNombreFactura();
            }

            //suma de la deuda restante
            double deudaPagoEfeTarjeta = TipoDouble(Total_Neto.Text) - TipoDouble(numero_5.Text);
            /*VALIDACION POR EMPRESAS: No permitir que se realice el cobro combinado de dos o mas empresas con diferente moneda*/
            if (contadorEmpresas > 1)
            {
                // When the sale has products from more than one company, card cannot be added on
                // top of a partial cash payment. The check blocks when the cash lines add up to
                // more than 0 but less than total.
                double AcumValesAux = 0.00; // variable para verificar si se realizo el cobro con algun vale
                for (int i = 1; i <= grid1.Rows - 1; i++)
                {
                    if (grid1.Cell(i, 1).Text == "EFECTIVO")
                    {
                        AcumValesAux += grid1.Cell(i, 4).SingleValue;
                    }
                }

                if (AcumValesAux < total && AcumValesAux > 0) //comparamos si el pago realizado no corresponde al total, consideranco q se aplico un descuento por el pago con vale
                {
                    MessageBox.Show("no puede Realizar el cobro combinado por haber Productos de Otras Empresas", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            /*VALIDACION POR EMPRESAS: FIN*/
            gbxNroTarjeta.Enabled = true;
            ButtonEfectivo.BackColor = Color.WhiteSmoke;
            ButtonTarjeta.BackColor = Color.DodgerBlue;
            buttonGifcard.BackColor = Color.WhiteSmoke;
            ButtonQR.BackColor = Color.WhiteSmoke;
            buttonDelivery.BackColor = Color.WhiteSmoke;
            // The first card line, if there is one, is selected in columns 1 and 2.
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "TARJETA")
                {
                    grid1.Range(i, 1, i, 2).SelectCells();
                    break;
                }
            }
            // _ButtonVariable 2 marks card as the active button.
            _TipoMetodoPagoId = 2; //código tarjeta
            _ButtonVariable = 2;
            // The currency button is turned off, so card amounts are always entered in bolivianos.
            button2.Enabled = false;
            numero_2.Text = "";
            numero_3.Text = "";
            numero_2.Enabled = true;
            numero_3.Enabled = false;
            lblMoneda.Text = "BOLIVIANOS";
            _Moneda = false;
            numero_2.Focus();
            double TotalVale = SumaValesGrid();
            // If money is still owed, the amount is filled in with a thousands separator and two
            // decimals. For example, a net total of 1500 with 265.50 handed over gives "1,234.50".
            if (deudaPagoEfeTarjeta > 0)
            {
                numero_2.Text = deudaPagoEfeTarjeta.ToString("##,##0.00");
                txtCambio.Text = "";
            }

            numero_2.SelectAll();
        }
        private void ButtonContado_Click2()
        {
            // Cash selection without the company check: it calls EliminarDescuento first and does
            // not change _TipoMetodoPagoId. The amount owed here comes from txtTotal, not
            // Total_Neto.
            EliminarDescuento();
            ButtonEfectivo.BackColor = Color.DodgerBlue;
            ButtonTarjeta.BackColor = Color.WhiteSmoke;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "EFECTIVO")
                {
                    grid1.Range(i, 1, i, 2).SelectCells();
                    break;
                }
            }

            _ButtonVariable = 1;
            numero_2.Enabled = true;
            numero_3.Enabled = false;
            numero_2.Text = "";
            numero_3.Text = "";
            button2.Enabled = true;
            numero_2.Focus();
            lblMoneda.Text = "BOLIVIANOS";
            _Moneda = false;
            double TotalVale = SumaValesGrid();
            double deudaPagoEfeTarjeta = TipoDouble(txtTotal.Text) - TipoDouble(numero_5.Text);
            if (deudaPagoEfeTarjeta > 0)
                numero_2.Text = deudaPagoEfeTarjeta.ToString("##,##0.00");
            numero_2.SelectAll();
        }

        //método para agregar a la grilla la moneda y las opciones de pago
        private void ButtonContado_Click(object sender, EventArgs e)
        {
            _Giftcard = false;
            if (string.IsNullOrEmpty(txtNombre.Text))
            {
                validaDatosNombreFactura();
            }

            /*VALIDACION POR EMPRESAS: No permitir que se realice el cobro combinado de dos o mas empresas con diferente moneda*/
            if (contadorEmpresas > 1)
            {
                // This is the reverse of the card check. Cash is blocked after a partial card
                // payment when the sale has products from more than one company.
                double AcumValesAux = 0.00; // variable para verificar si se realizo el cobro con algun vale
                for (int i = 1; i <= grid1.Rows - 1; i++)
                {
                    if (grid1.Cell(i, 1).Text == "TARJETA")
                    {
                        AcumValesAux += grid1.Cell(i, 4).SingleValue;
                    }
                }

                if (AcumValesAux < total && AcumValesAux > 0) //comparamos si el pago realizado no corresponde al total, consideranco q se aplico un descuento por el pago con vale
                {
                    MessageBox.Show("no puede Realizar el cobro combinado por haber Productos de Otras Empresas", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            ButtonEfectivo.BackColor = Color.DodgerBlue;
            ButtonTarjeta.BackColor = Color.WhiteSmoke;
            buttonGifcard.BackColor = Color.WhiteSmoke;
            ButtonQR.BackColor = Color.WhiteSmoke;
            buttonDelivery.BackColor = Color.WhiteSmoke;
            // The loop stops at the first cash line and selects it. If an accounts-receivable or
            // QR line comes first, apagar_cobroCxC is set, and that later turns off the amount
            // box.
            bool apagar_cobroCxC = false;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "EFECTIVO")
                {
                    grid1.Range(i, 1, i, 2).SelectCells();
                    break;
                }
                else
                {
                    //SE APLICA UN AGRISADO SI YA SE TIENE UN TIPO DE PAGO CXC
                    if (grid1.Cell(i, 1).Text == "CUENTAS POR COBRAR")
                    {
                        apagar_cobroCxC = true;
                        break;
                    }
                }

                if (grid1.Cell(i, 1).Text == "PAGO-QR")
                {
                    apagar_cobroCxC = true;
                    break;
                }
                else
                {
                    //SE APLICA UN AGRISADO SI YA SE TIENE UN TIPO DE PAGO CXC
                    if (grid1.Cell(i, 1).Text == "CUENTAS POR COBRAR")
                    {
                        apagar_cobroCxC = true;
                        break;
                    }
                }
            }

            // Method code 1 is cash. The card digit group is turned off.
            _TipoMetodoPagoId = 1; //código contado/efectivo
            gbxNroTarjeta.Enabled = false;
            _ButtonVariable = 1;
            numero_3.Enabled = false;
            numero_2.Text = "";
            numero_3.Text = "";
            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                // For an institutional sale, the amount box and currency button stay on only when
                // the matched employee pays in cash (Contado).
                numero_2.Enabled = !FacturacionBarras.frmFacturacionBarras.esVentaInstitucional || frmFacturar.EmpleadoInstiEncontrado.Contado ? true : false;
                button2.Enabled = !FacturacionBarras.frmFacturacionBarras.esVentaInstitucional || frmFacturar.EmpleadoInstiEncontrado.Contado ? true : false;
            }

            else if (Mesas == null)
            {
                numero_2.Enabled = !Facturacion.frmFacturacion.esVentaInstitucional || frmFacturar.EmpleadoInstiEncontrado.Contado ? true : false;
                button2.Enabled = !Facturacion.frmFacturacion.esVentaInstitucional || frmFacturar.EmpleadoInstiEncontrado.Contado ? true : false;
            }
            //para blanquear los campos de cobro
            numero_2.Focus();
            lblMoneda.Text = "BOLIVIANOS";
            _Moneda = false;
            double TotalValeCobro = SumaValesGrid();
            double deudaPagoEfectivo = TipoDouble(Total_Neto.Text) - TipoDouble(numero_5.Text);
            if (deudaPagoEfectivo > 0)
                numero_2.Text = deudaPagoEfectivo.ToString("##,##0.00");
            numero_2.SelectAll();

            // This assignment runs last, so it decides whether numero_2 is enabled. The
            // institutional check above still controls button2.
            numero_2.Enabled = apagar_cobroCxC ? false : true;
            numero_3.Enabled = false;

        }
        //método para buscar el nit del cliente cuando realiza la compra
        public void button1_Click(object sender, EventArgs e)
        {
            // After validaBuscar, a cash line, if found first, is selected. The cash flow is rerun
            // only when the currency is bolivianos and no accounts-receivable line came before a
            // cash line.
            validaBuscar();
            bool banderita = false;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "EFECTIVO")
                {
                    grid1.Range(i, 1, i, 2).SelectCells();
                    break;
                }
                if (grid1.Cell(i, 1).Text == "CUENTAS POR COBRAR")
                {
                    banderita = true;
                    break;
                }
            }

            if (!_Moneda && !banderita)
                ButtonContado_Click(sender, e);
        }

        //método que llama al teclado
        private void button10_Click(object sender, EventArgs e)
        {
            // Opens the Windows on-screen keyboard and then gives focus back to the last box, or
            // to numero_4 when TextBoxAux is not a text box.
            int hwndVk = System.Diagnostics.Process.Start("osk").Id;

            if (TextBoxAux is TextBox) ((TextBox)TextBoxAux).Focus(); else numero_4.Focus();

        }

        //fomulario para las cuentas por cobrar
        private void buttonCuentasPorCobrar_Click(object sender, EventArgs e)
        {
            // Accounts receivable is refused once any payment line exists, because grid1.Rows
            // above 1 means row 1 is filled.
            if (grid1.Rows > 1) //QUIERE DECIR Q YA TIENE 1 PRODUCTO EN LA GRILLA
                MessageBox.Show("NO SE PERMITE VENTA MIXTA EN TRANSACCION CUENTA POR COBRAR", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else
            {
                if (validaPagoMixtoCuentasPorcobrar())
                {
                    validarVentaMixtaTerceros("CUENTAS POR COBRAR");
                    // The entered amount may not go above the net total minus the voucher lines.
                    // For example, with a net total of 200 and vouchers of 50, any amount above
                    // 150 is rejected.
                    double TotalGrilla = TipoDouble(Total_Neto.Text) - SumaValesGrid();


                    //VERIFICA EL MONTO INTRODUCIDO EN EL PAGO
                    if (TipoDouble(numero_2.Text) > TotalGrilla)
                    {
                        MessageBox.Show("EL VALOR INTRODUCIDO EXCEDE EL TOTAL DEL PRECIO DEL PRODUCTO", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // The payment form is disabled while the accounts-receivable form is open. Its
                    // accept button is wired to btnaceptarCxC_Click, which runs when the credit is
                    // confirmed.
                    frmFacturar.Enabled = false;
                    cmbNIT.Visible = false;
                    frmCxC = new CuentasporCobrar();
                    // An empty or zero amount means the credit covers the whole net total.
                    // Otherwise it covers the entered amount. For example, with a net total of
                    // 150, an empty box gives 150 and "80" gives 80.
                    frmCxC.PrecioProductos = numero_2.Text.Trim() == "" ? CommonClass.Funciones.TipoDouble(Total_Neto.Text) : Convert.ToDouble(numero_2.Text.Trim()) == 0 ? CommonClass.Funciones.TipoDouble(Total_Neto.Text) : CommonClass.Funciones.TipoDouble(numero_2.Text.Trim());
                    frmCxC.btnaceptarCxC.Click += new EventHandler(btnaceptarCxC_Click);

                    //DE ACUERDO AL VALOR INTRODUCIDO EN TIPO DE PAGO DEBE REFLEJARSE EN LA TRANSACCION DE CREDITO
                    frmCxC.Monto.Text = frmCxC.Monto.Text + (numero_2.Text.Trim() == "" ? Total_Neto.Text : Convert.ToDouble(numero_2.Text.Trim()) == 0 ? Total_Neto.Text : numero_2.Text.Trim());

                    // For a manual invoice, in either the barcode or the standard mode, the
                    // personal field on the accounts-receivable form is turned off.
                    if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                    {
                        if (FacturacionBarras.EsFacturaManual)
                        {
                            frmCxC.personal.Enabled = false;
                        }
                    }
                    else
                    {
                        if (Facturacion.EsFacturaManual)
                        {
                            frmCxC.personal.Enabled = false;
                        }
                    }

                    _TipoMetodoPagoId = 6;
                    gbxNroTarjeta.Enabled = false;
                    CommonClass.Funciones.EjecutarForm(MdiParent, frmCxC, false);
                }
            }
        }

        private void btnaceptarCxC_Click(object sender, EventArgs e)
        {
            //AGRISADO DE BOTONES PARA EFECTIVO Y TARJETA CUANDO UN CLIENTE SEA CXC
            ButtonEfectivo.Enabled = false;
            // The cash, card, add and amount controls are turned off before pasa is checked. So
            // they stay off even when the credit was not accepted.
            ButtonTarjeta.Enabled = false;
            button3.Enabled = false;
            numero_2.Enabled = false;

            // Only an accepted credit copies the client's NIT, name and current balance into this
            // form. The name is also set as the business name.
            if (frmCxC.pasa)
            {
                _TipoMetodoPagoId = 6; //CODIGO CUENTAS POR COBRAR
                numero_4.Text = frmCxC.NIT;
                txtNombre.Text = frmCxC.RazonSocial;
                numero_1.Text = frmCxC.NIT;
                txtRazonSocial.Text = frmCxC.RazonSocial.Trim();
                txtsaldo.Text = frmCxC.SaldoActual;

                // The amount passed to AsignaValeCxC follows the same rule as when the form was
                // opened: an empty or zero entry means the full net total.
                AsignaValeCxC(numero_2.Text.Trim() == "" ? CommonClass.Funciones.TipoDouble(Total_Neto.Text) : Convert.ToDouble(numero_2.Text.Trim()) == 0 ? CommonClass.Funciones.TipoDouble(Total_Neto.Text) : CommonClass.Funciones.TipoDouble(numero_2.Text.Trim()));
            }
        }
    }
}
