/*
 * Handles button clicks and scroll events on the express billing form. The calculator flow works
 * as follows: button3_Click creates frmCalculadora, wires its button2 to button2_Click and
 * disables the form, and button2_Click applies the new quantity to the active grid row and turns
 * the form back on. In non-delivery mode that handler also returns the old quantity's supplies to
 * stock and deducts the new quantity's. Category and product buttons build paged menus, open combo
 * panels or add sale rows after existence, active and price checks. Other handlers delete rows
 * together with their nested combo rows, and open the extras, keyboard and advances forms. All
 * handlers share the grid columns (1 code, 2 quantity, 4 unit price, 5 amount, 14–16 combo link
 * and level) and the totals in Bs, Ice, Literal and Saldo.
 */
using BusinessLogic;
using CommonClass;
using DataAccessLayer;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO.Ports;
using System.Management;
using System.Media;
using System.Net.Sockets;
using System.Security.Principal;
using System.Windows.Forms;
using FlexCell;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionExpress : Form
    {
        /// <summary>
        /// Applies the quantity typed in the calculator to the active grid row, then recomputes the
        /// row amount and the totals. In non-delivery mode it first puts the old quantity's
        /// supplies back into stock and then deducts the new quantity's, so stock follows the grid
        /// quantity.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // Delivery sales change the quantity without touching supply stock.
            if (varDelivery)
            {
                #region Venta Delivery

                #region Calculadora
                // Empty text and the text "0." are both rejected as a null quantity; anything else
                // goes on to the range check.
                if (frmCalculadora.txtnumeros.Text != "" && frmCalculadora.txtnumeros.Text != "0.")
                {
                    // The limit is inclusive: 9999 is accepted, anything above it is refused.
                    if (Funciones.TipoDouble(frmCalculadora.txtnumeros.Text) <= 9999)
                    {
                        // ADAPTACIÓN NIVEL COMBOS ANIDADOS.
                        int indice_por_combo_especial_nivel_2 = Int32.Parse(grid1.ActiveCell.Row.ToString());
                        // Column 15 marks the combo level. Only level-2 rows, items nested in a
                        // combo, are checked against the combo's allowed quantity, using columns
                        // 14 and 16, the new quantity and the product code in column 1.
                        if (grid1.Cell(indice_por_combo_especial_nivel_2, 15).Text == _ComboEspecialnivel2)
                        {
                            if (!validarCantidadComboEspecial(grid1.Cell(indice_por_combo_especial_nivel_2, 14).Text, grid1.Cell(indice_por_combo_especial_nivel_2, 16).Text, Convert.ToDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(indice_por_combo_especial_nivel_2, 1).Text))
                            {
                                // Returning here leaves the calculator open and the grid
                                // unchanged, so another quantity can be entered.
                                MessageBox.Show("La cantidad no debe ser superior a: " + _CantidadItemComboEspecial);
                                return;
                            }
                        }
                        // ADAPTACIÓN NIVEL COMBOS ANIDADOS. 

                        int i = Int32.Parse(grid1.ActiveCell.Row.ToString());
                        // The row is updated only when column 2 already holds a quantity; the
                        // calculator is closed below in either case.
                        if (grid1.Cell(i, 2).Text != "")
                        {
                            // The quantity is rewritten with group separators and two decimals,
                            // e.g. 3 becomes "3.00" in the current culture's format.
                            grid1.Cell(i, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");
                            String Str_PrecioUnitario = grid1.Cell(i, 4).Text;
                            double Str_Cantidad = TipoDouble(frmCalculadora.txtnumeros.Text);
                            // The amount is the unit price from column 4 times the new quantity;
                            // e.g. price 12.50 and quantity 3 gives 37.50 in column 5.
                            double Str_Importe = TipoDouble(Str_PrecioUnitario) * Str_Cantidad;
                            grid1.Cell(i, 5).Text = Str_Importe.ToString("##,##0.00");


                            // Bs totals column 5 and Ice totals column 19 over the grid. The Bs
                            // total, with grouping commas removed, goes through Numalet.ToCardinal
                            // into the uppercase text of Literal, and FuncionRecalculo then runs
                            // on the new totals.
                            Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                            Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                            _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                            Literal.Text = _Literalbs.ToUpper();
                            FuncionRecalculo();

                        }
                        // Re-enables the form that button3_Click disabled before opening the
                        // calculator, then closes the calculator.
                        frmCamFacturacionExpress.Enabled = true;
                        frmCalculadora.Close();
                    }
                    else
                    {
                        // Quantities above 9999 end here with the calculator still open.
                        MessageBox.Show("CANTIDAD NO VALIDA PARA EL SISTEMA");
                    }
                }
                else
                {
                    MessageBox.Show("LA CANTIDAD NO PUEDE SER NULA");
                }
                #endregion
                #endregion Venta Delivery
            }
            else
            {
                #region Venta Comun
                // Same empty, "0." and 9999 checks as the delivery branch.
                if (frmCalculadora.txtnumeros.Text != "" && frmCalculadora.txtnumeros.Text != "0.")
                {
                    if (Funciones.TipoDouble(frmCalculadora.txtnumeros.Text) <= 9999)
                    {
                        // Row of the active cell; every stock call below uses this row's product
                        // code from column 1.
                        int i = Int32.Parse(grid1.ActiveCell.Row.ToString());
                        // Looks up the supplies for the row's current quantity in column 2. When
                        // there are any, they are returned to stock so the availability check
                        // below sees stock as if this row were not sold.
                        DataTable dtInsumosR = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(i, 2).Text), grid1.Cell(i, 1).Text);
                        if (dtInsumosR.Rows.Count > 0)
                        {
                            bool rspta = _MenuVentasControlador.IncrementainsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(i, 2).Text), grid1.Cell(i, 1).Text);
                            // If returning the supplies fails, nothing else changes and the
                            // calculator stays open.
                            if (!rspta) return;
                        }

                        // Checks availability of the new quantity for this branch (_CodSucursal).
                        // Rows back mean enough supplies; an empty table leads to the stock search
                        // in the else branch.
                        DataTable dt2 = _MenuVentasControlador.ObtieneInsumosNecesarios(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(i, 1).Text, _CodSucursal);
                        if (dt2.Rows.Count > 0)
                        {
                            // ADAPTACIÓN NIVEL COMBOS ANIDADOS.
                            int indice_por_combo_especial_nivel_2 = Int32.Parse(grid1.ActiveCell.Row.ToString());
                            if (grid1.Cell(indice_por_combo_especial_nivel_2, 15).Text == _ComboEspecialnivel2)
                            {
                                if (!validarCantidadComboEspecial(grid1.Cell(indice_por_combo_especial_nivel_2, 14).Text, grid1.Cell(indice_por_combo_especial_nivel_2, 16).Text, Convert.ToDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(indice_por_combo_especial_nivel_2, 1).Text))
                                {
                                    MessageBox.Show("La cantidad no debe ser superior a: " + _CantidadItemComboEspecial);
                                    // Before leaving, the supplies returned above are deducted
                                    // again, so a rejected combo quantity leaves stock where it
                                    // started.
                                    if (dtInsumosR.Rows.Count > 0) _MenuVentasControlador.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(i, 2).Text), grid1.Cell(i, 1).Text);
                                    return;
                                }
                            }
                            // ADAPTACIÓN NIVEL COMBOS ANIDADOS.

                            #region Calcula Pago de Productos
                            if (grid1.Cell(i, 2).Text != "")
                            {
                                grid1.Cell(i, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");
                                frmCalculadora.quitarEventos();
                                String Str_PrecioUnitario = grid1.Cell(i, 4).Text;
                                double Str_Cantidad = TipoDouble(frmCalculadora.txtnumeros.Text);
                                double Str_Importe = TipoDouble(Str_PrecioUnitario) * Str_Cantidad;
                                grid1.Cell(i, 5).Text = Str_Importe.ToString("##,##0.00");

                                // Totals and the literal are recomputed as in the delivery path.
                                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                                _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                                Literal.Text = _Literalbs.ToUpper();
                                FuncionRecalculo();
                            }
                            #endregion

                            #region Calcula Pago de Insumos
                            DataTable dtInsumosV = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(i, 1).Text);

                            // Deducts the supplies for the new quantity, completing the swap begun
                            // by the increment; e.g. going from 2 to 5 returns 2 units' supplies
                            // and then takes 5.
                            bool rspta2 = _MenuVentasControlador.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(i, 1).Text);
                            if (!rspta2) return;
                            #endregion
                            frmCalculadora.Close();

                        }
                        else
                        {
                            #region Busqueda de Stock
                            // Searches for the largest sellable quantity by trying 1, 2, … and
                            // finally the exact requested amount. auxCantidadInsumo keeps the last
                            // one that had supplies.
                            double auxCantidadInsumo = 0;
                            double cantidadRecibida = Convert.ToDouble(frmCalculadora.txtnumeros.Text);
                            // Rounds the request up to a whole number of attempts: 3.5 gives 4, so
                            // quantities 1, 2 and 3 are tried, then 3.5 itself.
                            int sumaInsumo = Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(frmCalculadora.txtnumeros.Text)).ToString());
                            for (int j = 1; j <= sumaInsumo; j++)
                            {
                                double ii = Convert.ToDouble(j);
                                // On the last attempt the requested amount is tested instead of
                                // the whole number j, which matters when the request has a
                                // fraction.
                                if (j == sumaInsumo)
                                {
                                    ii = cantidadRecibida;
                                    dt2 = _MenuVentasControlador.ObtieneInsumosNecesarios(ii, grid1.Cell(i, 1).Text, _CodSucursal);
                                    if (dt2.Rows.Count > 0)
                                    {
                                        auxCantidadInsumo = ii;
                                    }
                                    else
                                    {
                                        // The first quantity without supplies ends the search. If
                                        // even 1 fails, auxCantidadInsumo stays 0, and that is the
                                        // maximum the message reports.
                                        break;
                                    }
                                }
                                else
                                {
                                    dt2 = _MenuVentasControlador.ObtieneInsumosNecesarios(ii, grid1.Cell(i, 1).Text, _CodSucursal);
                                    if (dt2.Rows.Count > 0)
                                    {
                                        auxCantidadInsumo = ii;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                            #endregion
                            // Defaults to Yes, so when WL_SALDOINSUMO is false the sale goes ahead
                            // without asking, even though supplies are short.
                            DialogResult Respuestasaldo = DialogResult.Yes;

                            // WL_SALDOINSUMO is read from Principal.ListaConfig through
                            // Funciones.ObtieneValorConfig.
                            bool WL_SALDOINSUMO = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));

                            if (WL_SALDOINSUMO)
                            {
                                // Shows the largest quantity found by the search; only a Yes
                                // answer continues the sale.
                                Respuestasaldo = MessageBox.Show("La cantidad maxima disponible en stock es de "
                                                                + auxCantidadInsumo.ToString()
                                                                + "\n¿Desea Continuar con la venta de todas formas?", "Insumos Insuficientes", Funciones.BotonesG);
                            }


                            if (Respuestasaldo == DialogResult.Yes)
                            {
                                // ADAPTACIÓN NIVEL COMBOS ANIDADOS.
                                int indice_por_combo_especial_nivel_2 = Int32.Parse(grid1.ActiveCell.Row.ToString());
                                if (grid1.Cell(indice_por_combo_especial_nivel_2, 15).Text == _ComboEspecialnivel2)
                                {
                                    if (!validarCantidadComboEspecial(grid1.Cell(indice_por_combo_especial_nivel_2, 14).Text, grid1.Cell(indice_por_combo_especial_nivel_2, 16).Text, Convert.ToDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(indice_por_combo_especial_nivel_2, 1).Text))
                                    {
                                        MessageBox.Show("La cantidad no debe ser superior a: " + _CantidadItemComboEspecial);
                                        // Same restore as in the available-stock path: the
                                        // supplies returned earlier are deducted again before
                                        // leaving.
                                        if (dtInsumosR.Rows.Count > 0) _MenuVentasControlador.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(i, 2).Text), grid1.Cell(i, 1).Text);
                                        return;
                                    }
                                }
                                // ADAPTACIÓN NIVEL COMBOS ANIDADOS.

                                #region Calcula Pago de Productos
                                if (grid1.Cell(i, 2).Text != "")
                                {
                                    // From here the steps match the available-stock path: grid
                                    // update, totals, then deduction of the new quantity's
                                    // supplies.
                                    grid1.Cell(i, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");
                                    frmCalculadora.quitarEventos();
                                    String Str_PrecioUnitario = grid1.Cell(i, 4).Text;
                                    double Str_Cantidad = TipoDouble(frmCalculadora.txtnumeros.Text);
                                    double Str_Importe = TipoDouble(Str_PrecioUnitario) * Str_Cantidad;
                                    grid1.Cell(i, 5).Text = Str_Importe.ToString("##,##0.00");

                                    Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                                    Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                                    _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                                    Literal.Text = _Literalbs.ToUpper();
                                    FuncionRecalculo();
                                }
                                #endregion

                                #region Calcula Pago de Insumos

                                DataTable dtInsumosV = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(i, 1).Text);
                                bool rspta = _MenuVentasControlador.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(i, 1).Text);
                                if (!rspta) return;
                                #endregion
                                frmCalculadora.Close();

                            }
                            else
                            {
                                #region Elimina el Producto
                                // Declined sale: column 2 still holds the old quantity, so
                                // deducting for it undoes the earlier increment and the row keeps
                                // its previous quantity. The calculator is not closed in this
                                // branch.
                                int i2 = i;
                                DataTable dtInsumosV = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(i2, 2).Text), grid1.Cell(i2, 1).Text);
                                bool rspta = _MenuVentasControlador.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(i2, 2).Text), grid1.Cell(i2, 1).Text);
                                if (!rspta) return;

                                #endregion
                            }
                        }
                        // InsertaProductosAcumulados and re-enabling the form run after every
                        // stock outcome that does not return early, including a declined sale.
                        InsertaProductosAcumulados();
                        frmCamFacturacionExpress.Enabled = true;
                    }
                    else
                    {
                        MessageBox.Show("CANTIDAD NO VALIDA PARA EL SISTEMA");
                    }
                }
                else
                {
                    MessageBox.Show("LA CANTIDAD NO PUEDE SER NULA");
                }
                #endregion Venta Comun
            }
        }

        /// <summary>
        /// Scrolling the main menu bar clears button colours and rebuilds the main menu through
        /// ArmaMenuPrincipal("0") and ConstruccionMenuPrincipal, with the button show and hide
        /// calls wrapped around the rebuild.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones();
            ApareceBotones2();

            ArmaMenuPrincipal("0");
            if (trackBar1.Value == trackBar1.Value)
            {
                ConstruccionMenuPrincipal();
            }
            DesapareceBotones2();
        }

        /// <summary>
        /// Category button handler. It highlights the clicked button, closes or hides the combo
        /// panels, then builds the secondary menu for the button tag and pages it with trackBar2.
        /// </summary>
        public void Button_Click1(object sender, EventArgs e)
        {
            LimpiaColorBotones();
            lblProducto1.Text = ((Button)sender).Text;
            ((Button)sender).BackColor = Color.Yellow;
            // When both combo panels are open, the exit button's own click logic runs through
            // PerformClick; otherwise only gbxCombo is hidden.
            if (gbxComboEspecial.Visible && gbxCombo.Visible) bsalircombo.PerformClick(); else gbxCombo.Visible = false;
            HabilitaBotonesFactura();
            // Tag "02" is the only one that sets EsHamburguesa; any other tag clears it.
            if (((Button)sender).Tag.ToString() == "02") EsHamburguesa = true; else EsHamburguesa = false;
            trackBar2.Value = trackBar2.Maximum;
            // With the bar at its maximum, _TrackBar becomes Maximum - Maximum + 1 = 1.
            _TrackBar = trackBar2.Maximum - trackBar2.Value + 1;
            ApareceBotones();
            ArmaMenuSecundario(((Button)sender).Tag.ToString());
            // _Contador2 is left by ArmaMenuSecundario. The bar appears only for more than 25
            // entries, with its maximum from Redondea(_Contador2, 25) and its thumb at the
            // maximum, which trackBar2_Scroll maps to position 1.
            if (_Contador2 > 25)
            {
                trackBar2.Maximum = Redondea(_Contador2, 25);
                trackBar2.Value = trackBar2.Maximum;
                trackBar2.Visible = true;
            }
            else trackBar2.Visible = false;
            ConstruccionMenuSecundario();
            DesapareceBotones();
            HabilitaBotonesSecundario();
        }

        /// <summary>
        /// Product button handler. It reads four combo flags for the button tag and takes the first
        /// matching path: flavour combo, level combo, special combo, fixed combo, or else a regular
        /// product row.
        /// </summary>
        private void Button_Click2(object sender, EventArgs e)
        {
            LimpiaColorBotones2();
            ((Button)sender).BackColor = Color.Yellow;
            // A button with empty text yields an empty tag, and the handler stops after the
            // highlight; Tag is read only when Text is non-empty.
            string tagid = ((Button)sender).Text == "" ? "" : ((Button)sender).Tag.ToString();
            string btntext = ((Button)sender).Text;
            if (tagid == "") return;
            DataTable _dtproducto = _MenuVentasControlador.ObtieneComboMenuVentas(tagid);
            string _kombo_str = "";
            // The three combo flags are reset only when this query returns a row; otherwise they
            // keep earlier values until the queries below set them.
            if (_dtproducto.Rows.Count > 0)
            {
                // Only the exact text "True" in this first cell later selects the fixed-combo
                // path.
                _kombo_str = Convert.ToString(_dtproducto.Rows[0][0]);
                _ComboEspecial = false;
                _ComboNivel = false;
                _ComboSabor = false;
            }

            DataTable dtcombo_especial_menu = _MenuVentasControlador.ObtieneComboEspecialMenuVentas(tagid);
            Boolean flag_combo_especial = false;
            if (dtcombo_especial_menu.Rows.Count > 0)
            {
                // The flag arrives as a number: 0 becomes false and any other integer true.
                flag_combo_especial = System.Convert.ToBoolean(Convert.ToInt32(dtcombo_especial_menu.Rows[0][0]));
                _ComboEspecial = System.Convert.ToBoolean(flag_combo_especial);
                if (_ComboEspecial)
                {
                    // ***** Adaptación para el combo especial
                    string str_ca = ArmaTablaconDatos(((Button)sender).Tag.ToString());
                    string nom_btn = ((Button)sender).Text;
                    DataTable dtExiste = _MenuVentasControlador.VerificaProductoExiste(str_ca);
                    // Existence is signalled by "1" in the first cell. The active and price checks
                    // pass when their result has exactly one column; otherwise the second column
                    // of the first row gives the product name for the message.
                    if (dtExiste.Rows[0][0].ToString() == "1")
                    {
                        DataTable dtActivo = _MenuVentasControlador.VerificaProductoActivo(str_ca);
                        if (dtActivo.Columns.Count == 1)
                        {
                            DataTable dtPrecio = _MenuVentasControlador.VerificaProductoSinPrecio(str_ca);
                            if (dtPrecio.Columns.Count == 1)
                            {
                                // For a special combo the quantity panel is shown and the grid row
                                // is built now, before the combo panels are opened below; that
                                // panel's visibility later disables them.
                                gbxCantidadComboEspecial.Visible = true;
                                txtCantComboEspecial.Focus();

                                // Delivery and regular sales use different special-combo row
                                // builders, both given the product code, the button tag and the
                                // button text.
                                if (varDelivery) ArmaGrillaVentaDeliveryComboEspecial(str_ca, tagid, nom_btn);
                                else ArmaGrillaVentaComboEspecial(str_ca, tagid, nom_btn);
                                // The remaining voucher balance is the voucher value minus the
                                // current total; e.g. 100 - 37.50 = 62.50.
                                double SaldoNuevo = Vales.ValorVale - TipoDouble(Bs.Text);
                                Saldo.Text = SaldoNuevo.ToString("##,##0.00");
                            }
                            else
                            {
                                MessageBox.Show("El Producto " + str_ca + " - " + dtPrecio.Rows[0][1].ToString() + " No tiene PRECIO.\nComuniquese con CENTRAL para Solucionar el Problema.");
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show("El Producto " + str_ca + " - " + dtActivo.Rows[0][1].ToString() + " no esta ACTIVO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("El Producto " + str_ca + " - " + ((Button)sender).Text.ToString() + " no esta REGISTRADO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                        return;
                    }
                }
            }

            // Level and flavour flags are read the same way. When both are set, the flavour path
            // runs because it is tested first.
            DataTable _dtproducto_ii_flag = _MenuVentasControlador.ObtieneComboNivelMenuVentas(tagid);
            Boolean flag_kombo_nivel = false;
            if (_dtproducto_ii_flag.Rows.Count > 0)
            {
                flag_kombo_nivel = System.Convert.ToBoolean(Convert.ToInt32(_dtproducto_ii_flag.Rows[0][0]));
                _ComboNivel = System.Convert.ToBoolean(flag_kombo_nivel);
            }

            DataTable _dtproducto_iii_flag = _MenuVentasControlador.ObtieneComboSaboresMenuVentas(tagid);
            Boolean flag_kombo_sabores = false;
            if (_dtproducto_iii_flag.Rows.Count > 0)
            {
                flag_kombo_sabores = System.Convert.ToBoolean(Convert.ToInt32(_dtproducto_iii_flag.Rows[0][0]));
                _ComboSabor = System.Convert.ToBoolean(flag_kombo_sabores);
            }

            // PARA LOS COMBOS SELECCIONABLES
            string str_ca2 = "";

            #region COMBOS DE SABORES PARA LOS COMBOS 
            // LA MISMA ADAPTACIÓN PARA LOS COMBOS COMO EN COMBO ESPECIAL
            if (flag_kombo_sabores)
            {
                // The flavour, level and special paths run the same steps. Both combo panels open,
                // destination change is locked, the special submenu is built from the tag with
                // trackBar4 for more than 4 entries, the general submenu is built with an empty
                // tag with trackBar3 for more than 9, and the secondary menu is disabled.
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = tagid;

                gbxCombo.Visible = true;
                gbxComboEspecial.Visible = true;

                btnCambiarDestino.Enabled = false;

                // While the quantity panel opened for a special combo is visible, both combo
                // panels are shown but disabled.
                if (gbxCantidadComboEspecial.Visible)
                {
                    gbxCombo.Enabled = false;
                    gbxComboEspecial.Enabled = false;
                }

                //Combo Especial
                ApareceBotonesComboEspecial();

                // The counter is reset to 1 before the submenu builder runs, because the bar test
                // right after reads the count that builder leaves.
                _Contador4 = 1;

                ArmaSubMenuKombosEspecial(tagid);
                if (_Contador4 > 4)
                {
                    trackBar4.Maximum = Redondea(_Contador4, 4);
                    // Value is set to 1 before moving the thumb to the new Maximum, so the bar
                    // ends at its maximum.
                    trackBar4.Value = 1;
                    trackBar4.Value = trackBar4.Maximum;
                    trackBar4.Visible = true;
                }
                else trackBar4.Visible = false;
                ConstruccionSubMenuKombosEspecial();

                DesapareceBotonesComboEspecial();


                //Combo General
                ApareceBotonesCombo();

                _Contador3 = 1;

                ArmaSubMenuKombos("");
                if (_Contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(_Contador3, 9);
                    trackBar3.Value = 1;
                    trackBar3.Value = trackBar3.Maximum;
                    trackBar3.Visible = true;
                }
                else trackBar3.Visible = false;
                ConstruccionSubMenuKombos();

                DesapareceBotonesCombo();

                DeshabilitaBotonesSecundario();
            }
            // FIN
            #endregion COMBOS DE SABORES PARA LOS COMBOS

            #region COMBOS DE NIVELES PARA LOS COMBOS
            // LA MISMA ADAPTACIÓN PARA LOS COMBOS COMO EN COMBO ESPECIAL
            else if (flag_kombo_nivel)
            {
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = tagid;

                gbxCombo.Visible = true;
                gbxComboEspecial.Visible = true;

                btnCambiarDestino.Enabled = false;

                if (gbxCantidadComboEspecial.Visible)
                {
                    gbxCombo.Enabled = false;
                    gbxComboEspecial.Enabled = false;
                }

                //Combo Especial
                ApareceBotonesComboEspecial();

                _Contador4 = 1;

                ArmaSubMenuKombosEspecial(tagid);
                if (_Contador4 > 4)
                {
                    trackBar4.Maximum = Redondea(_Contador4, 4);
                    trackBar4.Value = 1;
                    trackBar4.Value = trackBar4.Maximum;
                    trackBar4.Visible = true;
                }
                else trackBar4.Visible = false;
                ConstruccionSubMenuKombosEspecial();

                DesapareceBotonesComboEspecial();


                //Combo General
                ApareceBotonesCombo();

                _Contador3 = 1;

                ArmaSubMenuKombos("");
                if (_Contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(_Contador3, 9);
                    trackBar3.Value = 1;
                    trackBar3.Value = trackBar3.Maximum;
                    trackBar3.Visible = true;
                }
                else trackBar3.Visible = false;
                ConstruccionSubMenuKombos();

                DesapareceBotonesCombo();

                DeshabilitaBotonesSecundario();
            }
            // FIN
            #endregion COMBOS DE NIVELES PARA LOS COMBOS

            #region COMBOS DE TIPO ESPECIAL
            // ADAPTACIÓN PARA EL TIPO ESPECIAL
            else if (flag_combo_especial)
            {
                
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = tagid;

                gbxCombo.Visible = true;
                gbxComboEspecial.Visible = true;

                btnCambiarDestino.Enabled = false;

                if (gbxCantidadComboEspecial.Visible)
                {
                    gbxCombo.Enabled = false;
                    gbxComboEspecial.Enabled = false;
                }

                //Combo Especial
                ApareceBotonesComboEspecial();

                _Contador4 = 1;

                ArmaSubMenuKombosEspecial(tagid);
                if (_Contador4 > 4)
                {
                    trackBar4.Maximum = Redondea(_Contador4, 4);
                    trackBar4.Value = 1;
                    trackBar4.Value = trackBar4.Maximum;
                    trackBar4.Visible = true;
                }
                else trackBar4.Visible = false;
                ConstruccionSubMenuKombosEspecial();

                DesapareceBotonesComboEspecial();
                

                //Combo General
                ApareceBotonesCombo();

                _Contador3 = 1;

                ArmaSubMenuKombos("");
                if (_Contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(_Contador3, 9);
                    trackBar3.Value = 1;
                    trackBar3.Value = trackBar3.Maximum;
                    trackBar3.Visible = true;
                }
                else trackBar3.Visible = false;
                ConstruccionSubMenuKombos();

                DesapareceBotonesCombo();

                DeshabilitaBotonesSecundario();
            }
            // FIN

            #endregion COMBOS DE TIPO ESPECIAL

            #region COMBOS FIJOS
            // ADAPTACIÓN PARA LOS COMBOS FIJOS
            else if (_kombo_str == "True")
            {
                // Fixed combo: only the general combo panel is used, built from this product's tag
                // rather than an empty tag, and _TrackBar is reset to 1.
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = tagid;
                ApareceBotonesCombo();
                gbxCombo.Visible = true;
                trackBar3.Value = 1;
                _Contador3 = 1;
                ArmaSubMenuKombos(tagid);
                if (_Contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(_Contador3, 9);
                    trackBar3.Value = 1;
                    trackBar3.Value = trackBar3.Maximum;
                    trackBar3.Visible = true;
                }
                else trackBar3.Visible = false;
                _TrackBar = 1;
                ConstruccionSubMenuKombos();
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();
            }
            #endregion COMBOS FIJOS

            #region REGULAR
            //ADAPTACIÓN PARA LOS PRODUCTOS DE VENTA COMÚN
            else
            {
                // Regular product: the code goes through the same existence, active and price
                // checks as a special combo. A failure only shows the message, since nothing
                // follows in this method.
                str_ca2 = ArmaTablaconDatos(((Button)sender).Tag.ToString());
                string nom_btn = ((Button)sender).Text;
                DataTable dtExiste = _MenuVentasControlador.VerificaProductoExiste(str_ca2);
                if (dtExiste.Rows[0][0].ToString() == "1")
                {
                    DataTable dtActivo = _MenuVentasControlador.VerificaProductoActivo(str_ca2);
                    if (dtActivo.Columns.Count == 1)
                    {
                        DataTable dtPrecio = _MenuVentasControlador.VerificaProductoSinPrecio(str_ca2);
                        if (dtPrecio.Columns.Count == 1)
                        {
                            // Delivery builds a delivery row. With _PrecioDetalle set and an
                            // active detail price (a one-column result), the wholesale quantity
                            // panel opens with the code, name and unit detail instead of a row
                            // being added here. In every other case the regular row is built and
                            // the panel hidden.
                            if (varDelivery) ArmaGrillaVentaDelivery(str_ca2, nom_btn);
                            else if (_PrecioDetalle)
                            {
                                DataTable dtActivoDetalle = _MenuVentasControlador.VerificaActivoPrecioDetalle(str_ca2);
                                if (dtActivoDetalle.Columns.Count == 1)
                                {
                                    gbxCantidadMayorista.Visible = true;
                                    txtCantMayorista.Focus();
                                    txtCantMayorista.SelectAll();

                                    lblCodigoProductoDetalle.Text = str_ca2;
                                    lblProductoDetalle.Text = ((Button)sender).Text.Trim();

                                    DataTable dt = _MenuVentasControlador.ObtenerDetalle(str_ca2);

                                    foreach (DataRow row in dt.Rows)
                                    {
                                        // Each detail row overwrites lblDetalle, so with several
                                        // rows the last one is shown, as "CANT1 UNI1 - CANT2
                                        // UNI2".
                                        lblDetalle.Text = row["CANT1"].ToString().Trim() + " " + row["UNI1"].ToString().Trim() + " - " + row["CANT2"].ToString().Trim() + " " + row["UNI2"].ToString().Trim();
                                    }


                                }
                                else
                                {
                                    gbxCantidadMayorista.Visible = false;
                                    ArmaGrillaVenta(str_ca2, nom_btn);
                                }
                            }
                            else
                            {
                                gbxCantidadMayorista.Visible = false;
                                ArmaGrillaVenta(str_ca2, nom_btn);
                            }
                            double descuento = 0;
                            double auxDescuento = 0;
                            double SaldoNuevo = 0;
                            // With a value voucher, the discount fraction is applied to the total.
                            // With a fraction of 0.1 and a total of 200 the discount is 20, and
                            // for a voucher of 250 the balance is 250 + 20 - 200 = 70. Without a
                            // voucher all three stay 0.
                            if (EsValeValor)
                            {
                                descuento = ValesQR.DescuentoValeQR / 100;
                                auxDescuento = TipoDouble(Bs.Text) * descuento;
                                SaldoNuevo = ValesQR.ValorValeQR + (auxDescuento) - TipoDouble(Bs.Text);
                            }
                            // Values are rounded to five decimals with halves away from zero, then
                            // displayed with two; lbldescuento shows the fraction, e.g. "0.10",
                            // not a percentage.
                            SaldoNuevo = Math.Round(SaldoNuevo, 5, MidpointRounding.AwayFromZero);
                            descuento = Math.Round(descuento, 5, MidpointRounding.AwayFromZero);
                            auxDescuento = Math.Round(auxDescuento, 5, MidpointRounding.AwayFromZero);
                            Saldo.Text = SaldoNuevo.ToString("##,##0.00");
                            lbldescuento.Text = descuento.ToString("##,##0.00");
                            lblMontoDesc.Text = auxDescuento.ToString("##,##0.00");
                        }
                        else
                        {
                            MessageBox.Show("El Producto " + str_ca2 + " - " + dtPrecio.Rows[0][1].ToString() + " No tiene PRECIO.\nComuniquese con CENTRAL para Solucionar el Problema.");
                        }
                    }
                    else
                    {
                        MessageBox.Show("El Producto " + str_ca2 + " - " + dtActivo.Rows[0][1].ToString() + " no esta ACTIVO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                    }
                }
                else
                {
                    MessageBox.Show("El Producto " + str_ca2 + " - " + ((Button)sender).Text.ToString() + " no esta REGISTRADO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                }
            }
            // FIN
            #endregion REGULAR
        }

        /// <summary>
        /// Secondary menu scroll. The thumb position is inverted, so the top is position 1: with
        /// Maximum 3, Value 3 gives _TrackBar2 = 1 and Value 1 gives 3. The secondary menu is then
        /// rebuilt.
        /// </summary>
        private void trackBar2_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones2();
            ApareceBotones();
            _TrackBar2 = trackBar2.Maximum - trackBar2.Value + 1;
            if (trackBar2.Value == trackBar2.Value)
            {
                ConstruccionMenuSecundario();
                DesapareceBotones();
            }
        }

        private void btnTeclado_Click(object sender, EventArgs e)
        {
            // Starts the Windows on-screen keyboard program osk.
            int PID = System.Diagnostics.Process.Start("osk").Id;
        }

        /// <summary>
        /// Deletes the active grid row after confirmation. Level-2 rows in column 15 are refused as
        /// combo complements, and deleting a level-1 row also removes its level-2 rows.
        /// </summary>
        private void button30_Click(object sender, EventArgs e)
        {
            int i = Int32.Parse(grid1.ActiveCell.Row.ToString());
            // ADAPTACIÓN NIVEL COMBOS ANIDADOS.
            if (grid1.Cell(i, 15).Text.Trim() == _ComboEspecialnivel2)
            {
                MessageBox.Show("El Producto selecionado es un complemento\n Elimine el producto principal.");
                return;
            }
            // ADAPTACIÓN NIVEL COMBOS ANIDADOS.

            DialogResult x = MessageBox.Show("¿Esta Seguro de eliminar el producto?", "Eliminar Registro", Funciones.BotonesG);
            // At least one row besides row 0 must exist for the deletion to run.
            if (x == DialogResult.Yes & grid1.Rows > 1)
            {
                // eliminarElementoAsociado runs before the row is removed, while the active row
                // still points at it.
                eliminarElementoAsociado();

                // The grid is unlocked for the deletion and locked again at the end.
                grid1.Locked = false;
                if (varDelivery)
                {
                    // Delivery deletes the selected row without returning supplies or removing
                    // nested combo rows.
                    grid1.Selection.DeleteByRow();
                    grid1.Refresh();
                    FuncionRecalculo();
                }
                else
                {
                    int j = Int32.Parse(grid1.ActiveCell.Row.ToString());
                    // With WL_RECETA set, the supplies for the row's quantity are returned to
                    // stock before deletion; if that fails the method returns and the row is kept.
                    bool WL_RECETA = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                    if (WL_RECETA)
                    {
                        DataTable dtInsumosV = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(j, 2).Text), grid1.Cell(j, 1).Text);
                        if (dtInsumosV.Rows.Count > 0)
                        {
                            #region Incrementa Cant Insumo al Eliminar
                            bool rspta = _MenuVentasControlador.IncrementainsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(j, 2).Text), grid1.Cell(j, 1).Text);
                            if (!rspta) return;
                            #endregion
                        }
                        {
                            // ADAPTACIÓN NIVEL COMBOS ANIDADOS.
                            string cpcp_nivel_1_item = "";
                            decimal cpcp_nivel_1_item_cantidad = 0;
                            string cpcp_nivel_1_idcab = "";

                            // For a level-1 combo row, its link key in column 14 is saved before
                            // the row is deleted. Then every level-2 row with the same key in
                            // column 14 is removed.
                            if (grid1.Cell(j, 15).Text.Trim() == _ComboEspecialnivel1)
                            {
                                cpcp_nivel_1_item = grid1.Cell(j, 1).Text;
                                cpcp_nivel_1_item_cantidad = (decimal)grid1.Cell(j, 2).SingleValue;
                                cpcp_nivel_1_idcab = grid1.Cell(j, 14).Text;
                                grid1.Selection.DeleteByRow();
                                for (int nd = 1; nd <= (grid1.Rows - 1); nd++)
                                {
                                    if (grid1.Cell(nd, 15).Text.Trim() == _ComboEspecialnivel2 && grid1.Cell(nd, 14).Text.Trim() == cpcp_nivel_1_idcab)
                                    {
                                        grid1.RemoveItem(nd);
                                        // RemoveItem shifts later rows up, so nd steps back to
                                        // re-check the row that moved into this index; e.g. with
                                        // children at rows 3 and 4, removing 3 moves 4 to 3, which
                                        // is checked next.
                                        nd--;
                                    }
                                }

                            }
                            else
                            {
                                grid1.Selection.DeleteByRow();

                            }
                            // ADAPTACIÓN NIVEL COMBOS ANIDADOS.
                            
                            grid1.Refresh();
                            
                            FuncionRecalculo();
                        }
                        // The accumulated products are refreshed after the deletion; this happens
                        // only when WL_RECETA is set.
                        InsertaProductosAcumulados();
                    }
                    else
                    {
                        // ADAPTACIÓN NIVEL COMBOS ANIDADOS.
                        string cpcp_nivel_1_item = "";
                        decimal cpcp_nivel_1_item_cantidad = 0;
                        string cpcp_nivel_1_idcab = "";
                        // Without WL_RECETA the same cascade runs without stock changes; here
                        // nested rows are matched by their column 16 against the parent's column
                        // 14.
                        if (grid1.Cell(j, 15).Text.Trim() == _ComboEspecialnivel1)
                        {
                            cpcp_nivel_1_item = grid1.Cell(j, 1).Text;
                            cpcp_nivel_1_item_cantidad = (decimal)grid1.Cell(j, 2).SingleValue;
                            cpcp_nivel_1_idcab = grid1.Cell(j, 14).Text;
                            grid1.Selection.DeleteByRow();
                            for (int nd = 1; nd <= (grid1.Rows - 1); nd++)
                            {
                                if (grid1.Cell(nd, 15).Text.Trim() == _ComboEspecialnivel2 && grid1.Cell(nd,16).Text.Trim() == cpcp_nivel_1_idcab)
                                {
                                    grid1.RemoveItem(nd);
                                    nd--;
                                }
                            }

                        }
                        else
                        {
                            grid1.Selection.DeleteByRow();

                        }
                        // ADAPTACIÓN NIVEL COMBOS ANIDADOS.

                        grid1.Refresh();
                        FuncionRecalculo();
                    }
                }
                grid1.Locked = true;
            }
        }
        /// <summary>
        /// b3 has two roles by caption: "CAMBIAR CANTIDAD" opens a fresh calculator for the active
        /// row, and any other caption opens the Anticipos form.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (b3.Text == "CAMBIAR CANTIDAD")
            {
                #region Llamada al evento
                frmCalculadora = new Calculadora();
                // The calculator's button2 is wired to this form's button2_Click, which reads the
                // typed quantity, updates the row and re-enables this form.
                frmCalculadora.button2.Click += new EventHandler(button2_Click);
                int i = Int32.Parse(grid1.ActiveCell.Row.ToString());
                // Row 0 gets no calculator; otherwise this form stays disabled until button2_Click
                // turns it back on.
                if (i > 0)
                {
                    frmCamFacturacionExpress.Enabled = false;
                    Funciones.EjecutarForm(MdiParent, frmCalculadora);
                }
                #endregion
            }
            else
            {
                Anticipos Anticipo = new Anticipos();
                Funciones.EjecutarForm(MdiParent, Anticipo);
            }
        }

        /// <summary>
        /// Like the category handler but for btn_1 only. It builds and pages the secondary menu for
        /// btn_1's tag without the combo or EsHamburguesa steps, then detaches itself so later
        /// clicks on btn_1 no longer run it.
        /// </summary>
        public void btn_1_Click(object sender, EventArgs e)
        {
            LimpiaColorBotones();
            lblProducto1.Text = btn_1.Text;
            btn_1.BackColor = Color.Yellow;
            ArmaMenuSecundario(btn_1.Tag.ToString());
            if (_Contador2 > 25)
            {
                trackBar2.Maximum = Redondea(_Contador2, 25);
                trackBar2.Value = trackBar2.Maximum;
                trackBar2.Visible = true;
            }
            else trackBar2.Visible = false;
            ConstruccionMenuSecundario();
            DesapareceBotones();

            // Detaching works because a new delegate for the same method and instance compares
            // equal to the attached one.
            btn_1.Click -= new EventHandler(btn_1_Click);
        }

        private void grid1_Click(object Sender, EventArgs e)
        {
            // Each grid click calls ActualizaBotonExtras for the row just selected.
            ActualizaBotonExtras();
        }

        /// <summary>
        /// Opens CamAgregados for the active row when it has a quantity. It passes the product
        /// code, the allowances left after subtracting what columns 8 and 9 already hold, and the
        /// texts of columns 8, 9 and 12.
        /// </summary>
        private void ButtonExtras_Click(object sender, EventArgs e)
        {
            int i = Int32.Parse(grid1.ActiveCell.Row.ToString());
            if (grid1.Cell(i, 2).Text.Trim() != "")
            {
                frmAgregados = new CamAgregados();
                frmAgregados.Aceptar.Click += new EventHandler(btnAceptar_Click);
                frmAgregados.CodigoProducto = grid1.Cell(i, 1).Text;

                int entornoSoda = 0;
                bool vdteenlaSoda = false;
                // Takes NRO_SODAS from the first _DtProdSodas row with this product code; products
                // not in the table count as 1.
                foreach (DataRow rr in _DtProdSodas.Rows)
                {
                    if (grid1.Cell(i, 1).Text == rr["COD_PRODUCTO"].ToString() && !vdteenlaSoda)
                    {
                        entornoSoda = Convert.ToInt16(rr["NRO_SODAS"]);
                        vdteenlaSoda = true;
                    }
                }
                if (!vdteenlaSoda) entornoSoda = 1;

                // The quantity is parsed as a double and then converted to an int, and
                // Convert.ToInt32 rounds halves to even, so 2.5 gives 2. With quantity 2 and
                // column 8 numbers summing to 300, CantidadProductoPresa is 2000 - 300 = 1700.
                frmAgregados.CantidadProductoPresa = 1000 * Convert.ToInt32(Convert.ToDouble(grid1.Cell(i, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(i, 8).Text);
                // With 3 sodas per unit, quantity 2 and column 9 summing to 4, 6 - 4 = 2 remain.
                // The aux values below hold the totals before subtraction, 2000 and 6 in this
                // example.
                frmAgregados.CantidadProductoSoda = entornoSoda * Convert.ToInt32(Convert.ToDouble(grid1.Cell(i, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(i, 9).Text);

                frmAgregados.auxCantidadProductoPresa = 1000 * Convert.ToInt32(Convert.ToDouble(grid1.Cell(i, 2).Text));
                frmAgregados.auxCantidadProductoSoda = entornoSoda * Convert.ToInt32(Convert.ToDouble(grid1.Cell(i, 2).Text));

                // btn_31's enabled state decides access to the eight extras buttons.
                if (!btn_31.Enabled)//Si no tiene Acceso
                {
                    frmAgregados.btnextras_1.Enabled = false;
                    frmAgregados.btnextras_2.Enabled = false;
                    frmAgregados.btnextras_3.Enabled = false;
                    frmAgregados.btnextras_4.Enabled = false;
                    frmAgregados.btnextras_5.Enabled = false;
                    frmAgregados.btnextras_6.Enabled = false;
                    frmAgregados.btnextras_7.Enabled = false;
                    frmAgregados.btnextras_8.Enabled = false;
                }
                else
                {
                    frmAgregados.btnextras_1.Enabled = true;
                    frmAgregados.btnextras_2.Enabled = true;
                    frmAgregados.btnextras_3.Enabled = true;
                    frmAgregados.btnextras_4.Enabled = true;
                    frmAgregados.btnextras_5.Enabled = true;
                    frmAgregados.btnextras_6.Enabled = true;
                    frmAgregados.btnextras_7.Enabled = true;
                    frmAgregados.btnextras_8.Enabled = true;
                }
                Funciones.EjecutarForm(MdiParent, frmAgregados);
                // These fields are filled after Funciones.EjecutarForm returns. txt1global and
                // txt2global get the column 8 and 9 texts through ConvierteEspacios, and n2
                // repeats the soda remainder computed above.
                frmAgregados.txt1global = ConvierteEspacios(grid1.Cell(i, 8).Text);
                frmAgregados.txt2global = ConvierteEspacios(grid1.Cell(i, 9).Text);
                frmAgregados.txt1.Text = grid1.Cell(i, 8).Text;
                frmAgregados.txt2.Text = grid1.Cell(i, 9).Text;
                frmAgregados.n2.Text = (entornoSoda * Convert.ToInt32(Convert.ToDouble(grid1.Cell(i, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(i, 9).Text)).ToString();
                frmAgregados.txt3.Text = grid1.Cell(i, 12).Text;
            }
        }

        /// <summary>
        /// Turns on text wrapping for row 1, column 3 and repaints the grid.
        /// </summary>
        private void button2_Click_1(object sender, EventArgs e)
        {
            int i = Int32.Parse(grid1.ActiveCell.Row.ToString());
            grid1.Cell(1, 3).WrapText = true;
            grid1.Refresh();
        }



    }
}
