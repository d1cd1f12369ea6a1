/*
 * Drives the sale screen's button, grid and invoice events. A product button is classified by
 * database lookups as a flavor combo, a level combo, a special combo, a plain combo or a single
 * product. Combos open paged submenus; single products are checked for existence, active state and
 * price before being added to grid1. Grid rows keep the code in column 1, quantity in 2, amount in
 * 5, description in 10, extras text in 8 and 9, parent code in 14 and combo level in 15, and
 * deleting, extras, detail building and invoice printing all read those columns. Form fields such
 * as ComboEspecial, ComboNivel, ComboSabor, contador2/3/4, TrackBar, varDelivery and MasOpciones
 * carry state between these handlers.
 */
using DataAccessLayer;
using ControlesUsuarioWindows;
using BusinessLogic;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Management;
using Microsoft.PointOfService;
using FlexCell;
using CommonClass;
using System.Diagnostics;
using Newtonsoft.Json;
using System.Net.Mail;
using MailMessage = System.Net.Mail.MailMessage;



namespace VelleLio
{
    public partial class MenuVentaVistaPrevia : Form
    {
        /// <summary>
        /// Handles a second-level product button whose Tag holds the product code. Four lookups run
        /// in order: plain combo, special, level, flavor. The branch then taken has this priority:
        /// flavor, then level, then special, then plain combo, and a single product when none of
        /// them applies.
        /// </summary>
        void Button_Click2(object sender, EventArgs e)
        {
            // Colours are reset through LimpiaColorBotones2 before the pressed button is painted
            // yellow.
            LimpiaColorBotones2();
            ((Button)sender).BackColor = Color.Yellow;
            string TAG = ((Button)sender).Tag.ToString();
            DataTable dtCombo = Menu3.ObtieneComboMenuVentas(TAG);
            // kCombo stays empty when the combo query returns no rows, and it is later compared
            // with the text "True", so the first cell is read as a boolean rendered as a string.
            string kCombo = "";
            if (dtCombo.Rows.Count > 0)
            {
                kCombo = Convert.ToString(dtCombo.Rows[0][0]);
                // The three combo flags are reset only when the combo query returns a row;
                // otherwise they keep whatever an earlier click left in them.
                ComboEspecial = false;
                ComboNivel = false;
                ComboSabor = false;
            }
            #region ESPECIAL
            DataTable dComboEspecial = Menu3.ObtieneComboEspecialMenuVentas(TAG);
            bool ComboEspecialKombo = false;
            if (dComboEspecial.Rows.Count > 0)
            {
                // The cell goes through Convert.ToInt32 before Convert.ToBoolean, so 0 gives false
                // and any other integer gives true; the cell must hold integer-like content for
                // the conversion to succeed.
                ComboEspecialKombo = Convert.ToBoolean(Convert.ToInt32(dComboEspecial.Rows[0][0]));
                ComboEspecial = Convert.ToBoolean(ComboEspecialKombo);
                if (ComboEspecial)
                {
                    // ArmaTablaconDatos turns the button tag into the product code that the
                    // existence, active and price checks use.
                    string ArmaCodigo = ArmaTablaconDatos(((Button)sender).Tag.ToString());
                    DataTable dVerificaProducto = Menu3.VerificaProductoExiste(ArmaCodigo);
                    // The existence query must return at least one row; a first cell equal to "1"
                    // means the product is registered.
                    if (dVerificaProducto.Rows[0][0].ToString() == "1")
                    {
                        DataTable a = Menu3.VerificaProductoActivo(ArmaCodigo);
                        // A result with exactly one column counts as active; any other shape is an
                        // inactive product, and its second cell supplies the name shown in the
                        // message.
                        if (a.Columns.Count == 1)
                        {
                            DataTable b = Menu3.VerificaProductoSinPrecio(ArmaCodigo);
                            if (b.Columns.Count == 1)
                            {
                                // The special-combo quantity box is shown and focused before the
                                // grid row is built. Its visibility is checked further down to
                                // lock the combo group boxes.
                                gbxCantidadComboEspecial.Visible = true;
                                txtCantComboEspecial.Focus();
                                if (varDelivery) ArmaGrillaVentaDeliveryComboEspecial(ArmaCodigo, ((Button)sender).Tag.ToString());
                                else ArmaGrillaVentaComboEspecial(ArmaCodigo, ((Button)sender).Tag.ToString());
                                // Remaining voucher balance is the voucher value minus the current
                                // total in Bs, e.g. 100 - 35.5 gives 64.5, shown as "64.50"; the
                                // format "##,##0.00" gives "1,234.50" for larger values.
                                double nuevoSaldo = Vales.ValorVale - TipoDouble(Bs.Text);
                                Saldo.Text = nuevoSaldo.ToString("##,##0.00");
                            }
                            else
                            {
                                MessageBox.Show("El Producto " + ArmaCodigo + " - " + b.Rows[0][1].ToString() + " No tiene " +
                                    "PRECIO.\nComuniquese con CENTRAL para Solucionar el Problema.");
                                // Returning here keeps a product without a price from reaching the
                                // submenu set-up below.
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show("El Producto " + ArmaCodigo + " - " + a.Rows[0][1].ToString() +
                                " no esta ACTIVO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("El Producto " + ArmaCodigo + " - " + ((Button)sender).Text.ToString() +
                            " no esta REGISTRADO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                        return;
                    }
                }
            }
            #endregion
            #region NIVELES
            DataTable dComboNivel = Menu3.ObtieneComboNivelMenuVentas(TAG);
            bool ComboNivelKombo = false;
            if (dComboNivel.Rows.Count > 0)
            {
                ComboNivelKombo = Convert.ToBoolean(Convert.ToInt32(dComboNivel.Rows[0][0]));
                ComboNivel = Convert.ToBoolean(ComboNivelKombo);
            }
            #endregion
            #region SABORES
            DataTable dComboSabores = Menu3.ObtieneComboSaboresMenuVentas(TAG);
            bool ComboSaborKombo = false;
            if (dComboSabores.Rows.Count > 0)
            {
                ComboSaborKombo = Convert.ToBoolean(Convert.ToInt32(dComboSabores.Rows[0][0]));
                ComboSabor = Convert.ToBoolean(ComboSaborKombo);
            }
            #endregion
            string TAGNuevo = "";
            // The flavor, level and special branches run the same steps: fill the labels, show
            // both combo group boxes, build the special submenu paged by 4, then build the combo
            // submenu paged by 9.
            if (ComboSaborKombo)
            {
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = TAG;
                gbxCombo.Visible = true;
                gbxComboEspecial.Visible = true;
                btnCambiarDestino.Enabled = false;
                // When the quantity box has just been opened by the special-combo block, both
                // combo group boxes are disabled, so the quantity has to be entered before any
                // submenu choice.
                if (gbxCantidadComboEspecial.Visible)
                {
                    gbxCombo.Enabled = false;
                    gbxComboEspecial.Enabled = false;
                }
                ApareceBotonesComboEspecial();
                // contador4 is set to 1 before ArmaSubMenuKombosEspecial runs and is read right
                // after it to decide whether trackBar4 is needed, with 4 buttons per page.
                contador4 = 1;
                ArmaSubMenuKombosEspecial(TAG);
                if (contador4 > 4)
                {
                    // Redondea(contador4, 4) sets the page count. Value is moved to 1 and then to
                    // Maximum so the bar ends at its top; a page formula of Maximum - Value + 1,
                    // as used in trackBar2_Scroll, then yields page 1.
                    trackBar4.Maximum = Redondea(contador4, 4);
                    trackBar4.Value = 1;
                    trackBar4.Value = trackBar4.Maximum;
                    trackBar4.Visible = true;
                }
                else
                {
                    trackBar4.Visible = false;
                }
                ConstruccionSubMenuKombosEspecial();
                DesapareceBotonesComboEspecial();
                ApareceBotonesCombo();
                DeshabilitaBotonesFactura();
                contador3 = 1;

                // In these three branches the combo submenu is built with an empty code, unlike
                // the plain-combo branch, which passes TAG.
                ArmaSubMenuKombos("");

                // Paging starts only above 9 buttons, the number of rows one page of the combo
                // submenu holds.
                if (contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(contador3, 9);
                    trackBar3.Value = 1;
                    trackBar3.Value = trackBar3.Maximum;
                    trackBar3.Visible = true;
                }
                else
                {
                    trackBar3.Visible = false;
                }
                ConstruccionSubMenuKombos();
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();
            }
            else if (ComboNivelKombo)
            {
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = TAG;
                gbxCombo.Visible = true;
                gbxComboEspecial.Visible = true;
                btnCambiarDestino.Enabled = false;
                if (gbxCantidadComboEspecial.Visible)
                {
                    gbxCombo.Enabled = false;
                    gbxComboEspecial.Enabled = false;
                }
                ApareceBotonesComboEspecial();
                contador4 = 1;
                ArmaSubMenuKombosEspecial(TAG);
                if (contador4 > 4)
                {
                    trackBar4.Maximum = Redondea(contador4, 4);
                    trackBar4.Value = 1;
                    trackBar4.Value = trackBar4.Maximum;
                    trackBar4.Visible = true;
                }
                else
                {
                    trackBar4.Visible = false;
                }
                ConstruccionSubMenuKombosEspecial();
                DesapareceBotonesComboEspecial();
                ApareceBotonesCombo();
                DeshabilitaBotonesFactura();
                contador3 = 1;

                ArmaSubMenuKombos("");

                if (contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(contador3, 9);
                    trackBar3.Value = 1;
                    trackBar3.Value = trackBar3.Maximum;
                    trackBar3.Visible = true;
                }
                else
                {
                    trackBar3.Visible = false;
                }
                ConstruccionSubMenuKombos();
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();
            }
            else if (ComboEspecialKombo)
            {
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = TAG;
                gbxCombo.Visible = true;
                gbxComboEspecial.Visible = true;
                btnCambiarDestino.Enabled = false;
                if (gbxCantidadComboEspecial.Visible)
                {
                    gbxCombo.Enabled = false;
                    gbxComboEspecial.Enabled = false;
                }
                ApareceBotonesComboEspecial();
                contador4 = 1;
                ArmaSubMenuKombosEspecial(TAG);
                if (contador4 > 4)
                {
                    trackBar4.Maximum = Redondea(contador4, 4);
                    trackBar4.Value = 1;
                    trackBar4.Value = trackBar4.Maximum;
                    trackBar4.Visible = true;
                }
                else
                {
                    trackBar4.Visible = false;
                }
                ConstruccionSubMenuKombosEspecial();
                DesapareceBotonesComboEspecial();
                ApareceBotonesCombo();
                DeshabilitaBotonesFactura();
                contador3 = 1;

                ArmaSubMenuKombos("");

                if (contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(contador3, 9);
                    trackBar3.Value = 1;
                    trackBar3.Value = trackBar3.Maximum;
                    trackBar3.Visible = true;
                }
                else
                {
                    trackBar3.Visible = false;
                }
                ConstruccionSubMenuKombos();
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();
            }
            else if (kCombo == "True")
            {
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = TAG;
                ApareceBotonesCombo();
                DeshabilitaBotonesFactura();
                gbxCombo.Visible = true;
                // trackBar3 is reset to 1 before counting, and TrackBar is set to 1 further down
                // so ConstruccionSubMenuKombos starts from the first page.
                trackBar3.Value = 1;
                contador3 = 1;

                ArmaSubMenuKombos(TAG);

                if (contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(contador3, 9);//9 es la cantidad de filas
                    trackBar3.Value = 1;
                    trackBar3.Value = trackBar3.Maximum;
                    trackBar3.Visible = true;
                }
                else
                {
                    trackBar3.Visible = false;
                }
                TrackBar = 1;
                ConstruccionSubMenuKombos();
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();
            }
            else
            {
                // Single product: the same registered, active and price checks as the special
                // combo run on the code built from the tag, followed by the grid insert.
                TAGNuevo = ArmaTablaconDatos(((Button)sender).Tag.ToString());
                DataTable dVerificaProducto = Menu3.VerificaProductoExiste(TAGNuevo);
                if (dVerificaProducto.Rows[0][0].ToString() == "1")
                {
                    DataTable a = Menu3.VerificaProductoActivo(TAGNuevo);
                    if (a.Columns.Count == 1)
                    {
                        DataTable b = Menu3.VerificaProductoSinPrecio(TAGNuevo);
                        if (b.Columns.Count == 1)
                        {
                            // Delivery sales use ArmaGrillaVentaDelivery. Otherwise, when
                            // precioDetalle is on, products with detail pricing ask for a quantity
                            // first, and all others are added straight to the grid.
                            if (varDelivery) ArmaGrillaVentaDelivery(TAGNuevo);
                            else if (precioDetalle)
                            {
                                // A one-column result marks a product with detail pricing. The
                                // wholesale quantity box is opened with its text selected, and the
                                // code and name labels are filled for the later insert.
                                DataTable c = Menu3.VerificaActivoPrecioDetalle(TAGNuevo);
                                if (c.Columns.Count == 1)
                                {
                                    gbxCantidadMayorista.Visible = true;
                                    txtCantMayorista.Focus();
                                    txtCantMayorista.SelectAll();
                                    lblCodigoProductoDetalle.Text = TAGNuevo;
                                    lblProductoDetalle.Text = ((Button)sender).Text.Trim();
                                    DataTable d = Menu3.ObtenerDetalle(TAGNuevo);
                                    // Each row overwrites lblDetalle, so only the last row's
                                    // "CANT1 UNI1 - CANT2 UNI2" text stays visible.
                                    foreach (DataRow row in d.Rows)
                                    {
                                        lblDetalle.Text = row["CANT1"].ToString().Trim() + " " + row["UNI1"].ToString().Trim() + " - " + row["CANT2"].ToString().Trim() + " " + row["UNI2"].ToString().Trim();
                                    }
                                }
                                else
                                {
                                    gbxCantidadMayorista.Visible = false;
                                    ArmaGrillaVenta(TAGNuevo);
                                }

                            }
                            else
                            {
                                gbxCantidadMayorista.Visible = false;
                                ArmaGrillaVenta(TAGNuevo);
                            }
                            // Same balance update as the special-combo path. It also runs when
                            // only the wholesale quantity box was opened.
                            double nuevoSaldo = Vales.ValorVale - TipoDouble(Bs.Text);
                            Saldo.Text = nuevoSaldo.ToString("##,##0.00");
                        }
                        else
                        {
                            // This message has no return after it, unlike the special-combo path,
                            // but the method ends right after the else chain anyway.
                            MessageBox.Show("El Producto " + TAGNuevo + "" + " - " + b.Rows[0][1].ToString() + " No tiene " +
                            "PRECIO.\nComuniquese con CENTRAL para Solucionar el Problema.");
                        }
                    }
                    else
                    {
                        MessageBox.Show("El Producto " + TAGNuevo + "" + " - " + a.Rows[0][1].ToString() + " no esta ACTIVO " +
                            "para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");

                    }
                }
                else
                {
                    MessageBox.Show("El Producto " + TAGNuevo + "" + " - " + ((Button)sender).Text.ToString() + " no esta REGISTRADO " +
                        "para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                }
            }
        }

        /// <summary>
        /// Turns the trackBar2 position into a page number: page = Maximum - Value + 1. With
        /// Maximum 3, Value 3 gives page 1 and Value 1 gives page 3, so the top of the bar is the
        /// first page.
        /// </summary>
        private void trackBar2_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones2();
            ApareceBotones();
            TrackBar = trackBar2.Maximum - trackBar2.Value + 1;
            if (trackBar2.Value == trackBar2.Value)
            {
                ConstruccionMenuSecundario();
                DesapareceBotones();
            }
        }

        /// <summary>
        /// Starts the Windows on-screen keyboard process "osk".
        /// </summary>
        private void btnTeclado_Click(object sender, EventArgs e)
        {
            int OskPid = Process.Start("osk").Id;
        }

        /// <summary>
        /// Removes the selected sale item after a Yes answer. Rows &gt; 1 is required because row 0
        /// of grid1 is the header.
        /// </summary>
        private void button30_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = MessageBox.Show("¿Esta Seguro de eliminar el producto?", "Eliminar Registro", Funciones.BotonesG);
            if (dialogResult == DialogResult.Yes && grid1.Rows > 1)
            {
                // The grid is unlocked so rows can be removed, and it is locked again at the end
                // of the Yes branch.
                grid1.Locked = false;
                if (varDelivery)
                {
                    // Delivery sales delete the selected rows and recalculate, with no stock
                    // return and no combo child handling.
                    grid1.Selection.DeleteByRow();
                    grid1.Refresh();
                    FuncionRecalculo();
                }
                else
                {
                    int Fila = int.Parse(grid1.ActiveCell.Row.ToString());
                    #region RECETA
                    // The WL_RECETA setting enables recipe handling, in which deleting an item
                    // returns its ingredients to stock.
                    bool varReceta = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                    if (varReceta)
                    {
                        // Ingredients are looked up from the row's quantity (column 2) and code
                        // (column 1). If any exist, their stock is incremented, and a false result
                        // returns before any row is removed.
                        DataTable existeInsumo = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(Fila, 2).Text), grid1.Cell(Fila, 1).Text);
                        if (existeInsumo.Rows.Count > 0)
                        {
                            bool resultadoInsumo = Menu3.IncrementainsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(Fila, 2).Text), grid1.Cell(Fila, 1).Text);
                            if (!resultadoInsumo) return;
                        }
                            #region EliminándoSabores
                            string codigoKombo = "";
                            decimal cantidadKombo = 0;
                            string codigoPadre = "";
                            // A column-15 value equal to comboEspecialnivel1 marks a special-combo
                            // parent row. Its column-14 parent code is kept so matching child rows
                            // can be found after the parent row is deleted.
                            if (grid1.Cell(Fila, 15).Text.Trim() == comboEspecialnivel1)
                            {
                                codigoKombo = grid1.Cell(Fila, 1).Text;
                                cantidadKombo = (decimal)grid1.Cell(Fila, 2).SingleValue;
                                codigoPadre = grid1.Cell(Fila, 14).Text;
                                grid1.Selection.DeleteByRow();
                                // Scans the remaining rows for level-2 children of the same
                                // parent. i-- is needed because RemoveItem shifts later rows up:
                                // if rows 2 and 3 are children, removing 2 moves 3 into 2, and
                                // without the step back it would be skipped. grid1.Rows shrinks,
                                // and the bound is re-read on each pass.
                                for (int i = 1; i <= grid1.Rows - 1; i++)
                                {
                                    if (grid1.Cell(i, 15).Text.Trim() == comboEspecialnivel2 && grid1.Cell(i, 14).Text.Trim() == codigoPadre)
                                    {
                                        grid1.RemoveItem(i);
                                        i--;
                                    }
                                }
                            }
                            else
                            {
                                grid1.Selection.DeleteByRow();
                            }
                            #endregion
                            grid1.Refresh();
                            FuncionRecalculo();
                        // Only the recipe branch calls InsertaProductosAcumulados after the
                        // recalculation; the non-recipe branch below does not.
                        InsertaProductosAcumulados();
                    }
                    #endregion
                    else
                    {
                        #region EliminándoSabores
                        string codigoKombo = "";
                        decimal cantidadKombo = 0;
                        string codigoPadre = "";
                        if (grid1.Cell(Fila, 15).Text.Trim() == comboEspecialnivel1)
                        {
                            codigoKombo = grid1.Cell(Fila, 1).Text;
                            cantidadKombo = (decimal)grid1.Cell(Fila, 2).SingleValue;
                            codigoPadre = grid1.Cell(Fila, 14).Text;
                            grid1.Selection.DeleteByRow();
                            for (int i = 1; i <= grid1.Rows - 1; i++)
                            {
                                if (grid1.Cell(i, 15).Text.Trim() == comboEspecialnivel2 && grid1.Cell(i, 14).Text.Trim() == codigoPadre)
                                {
                                    grid1.RemoveItem(i);
                                    i--;
                                }
                            }
                        }
                        else
                        {
                            grid1.Selection.DeleteByRow();
                        }
                        #endregion
                        // The non-recipe branch removes rows the same way but skips the stock
                        // return, the explicit Refresh and InsertaProductosAcumulados.
                        FuncionRecalculo();
                    }
                }
                grid1.Locked = true;
            }
        }

        /// <summary>
        /// Handles the first main-menu button. It builds the secondary menu for its tag, pages it
        /// with trackBar2 when there are more than 25 buttons, then builds and shows that menu.
        /// </summary>
        public void btn_1_Click(object sender, EventArgs e)
        {
            LimpiaColorBotones();
            lblProducto1.Text = btn_1.Text;
            btn_1.BackColor = Color.Yellow;
            ArmaMenuSecundario(btn_1.Tag.ToString());
            if (contador2 > 25)
            {
                trackBar2.Maximum = Redondea(contador2, 25);
                // Value is set to Maximum so the scroll formula Maximum - Value + 1 reads page 1.
                trackBar2.Value = trackBar2.Maximum;
                trackBar2.Visible = true;
            }
            else
            {
                trackBar2.Visible = false;
            }
            ConstruccionMenuSecundario();
            DesapareceBotones();
            // The handler unsubscribes itself, so later clicks of btn_1 no longer reach it through
            // this subscription.
            btn_1.Click -= new EventHandler(btn_1_Click);
        }


        /// <summary>
        /// Each click on the grid refreshes the extras button through ActualizaBotonExtras.
        /// </summary>
        private void grid1_Click(object Sender, EventArgs e)
        {
            ActualizaBotonExtras();
        }

        /// <summary>
        /// Opens the Agregados form for the active grid row and passes in the remaining and total
        /// allowances for the two extras columns. Its Aceptar button is wired to this form's
        /// btnAceptar_Click.
        /// </summary>
        private void ButtonExtras_Click(object sender, EventArgs e)
        {
            frmAgregados = new Agregados();
            frmAgregados.Aceptar.Click += new EventHandler(btnAceptar_Click);
            int Fila = int.Parse(grid1.ActiveCell.Row.ToString());
            frmAgregados.CodigoProducto = grid1.Cell(Fila, 1).Text;
            int sodasProducto = 0;
            bool flag = false;
            // Finds NRO_SODAS for the row's product code. flag keeps the first match, and when no
            // row matches the count defaults to 1.
            foreach (DataRow rowSodas in dtProdSodas.Rows)
            {
                if (grid1.Cell(Fila, 1).Text == rowSodas["COD_PRODUCTO"].ToString() && !flag)
                {
                    sodasProducto = Convert.ToInt16(rowSodas["NRO_SODAS"]);
                    flag = true;
                }
            }
            if (!flag) sodasProducto = 1; 
            frmAgregados.CantidadProductoPresa = (1000 * Convert.ToInt32(Convert.ToDouble(grid1.Cell(Fila, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(Fila, 8).Text));
            frmAgregados.CantidadProductoSoda = (sodasProducto * Convert.ToInt32(Convert.ToDouble(grid1.Cell(Fila, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(Fila, 9).Text));
            // The aux fields receive the full allowances with nothing subtracted, alongside the
            // remaining amounts set above.
            frmAgregados.auxCantidadProductoPresa = 1000 * Convert.ToInt32(Convert.ToDouble(grid1.Cell(Fila, 2).Text));
            frmAgregados.auxCantidadProductoSoda = sodasProducto * Convert.ToInt32(Convert.ToDouble(grid1.Cell(Fila, 2).Text));
            // The eight extras buttons on Agregados follow btn_26's enabled state.
            if (!btn_26.Enabled)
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
            // The form is shown through EjecutarForm before its text fields are filled, so the
            // assignments below land on an already open form.
            Funciones.EjecutarForm(MdiParent, frmAgregados, false);
            // The global fields get the ConvierteEspacios form of columns 8 and 9, while the text
            // boxes get the raw cell text.
            frmAgregados.txt1global = ConvierteEspacios(grid1.Cell(Fila, 8).Text);
            frmAgregados.txt2global = ConvierteEspacios(grid1.Cell(Fila, 9).Text);
            frmAgregados.txt1.Text = grid1.Cell(Fila, 8).Text;
            frmAgregados.txt2.Text = grid1.Cell(Fila, 9).Text;
            // n2 shows the same remaining count as CantidadProductoSoda: sodas per product ×
            // quantity minus the numbers already in column 9.
            frmAgregados.n2.Text = (sodasProducto * Convert.ToInt32(Convert.ToDouble(grid1.Cell(Fila, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(Fila, 9).Text)).ToString();
            frmAgregados.txt3.Text = grid1.Cell(Fila, 12).Text;
        }

        /// <summary>
        /// Turns on wrapping for column 3 of the first data row (row 1) and repaints the grid.
        /// </summary>
        private void button2_Click_1(object sender, EventArgs e)
        {
            int Fila = int.Parse(grid1.ActiveCell.Row.ToString());
            grid1.Cell(1, 3).WrapText = true;
            grid1.Refresh();
        }

        /// <summary>
        /// Rows = 1 keeps only the header row, which empties the sale, and then closes frmCxC.
        /// </summary>
        private void BTNCONCLUIR_Click(object sender, EventArgs e)
        {
            grid1.Rows = 1;
            frmCxC.Close();
        }

        /// <summary>
        /// When the form closes outside a finishing sale, it is re-enabled.
        /// </summary>
        private void MenuVentaVistaPrevia_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!FinalizandoVenta)
            {
                FinalizandoVenta = false;
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Finds the branch code for dosification: the WC_SUC setting, or the first cell from
        /// Dosif.ObtieneDatos when the CodSuc field is "00". It loads dtDosificaciones, which
        /// ImprimeFacturaVale reads, so the load must come first. Printing and clearing the grid
        /// happen only when the grid has items.
        /// </summary>
        public void button34_Click(object sender, EventArgs e)
        {
            string CodigoString = Principal.idUsuarioPrincipal;
            string CODSUC = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
            string Sistem = CodSuc;
            if (CodSuc == "00")
            {
                DataTable dtSistem = null;
                dtSistem = Dosif.ObtieneDatos();
                if (dtSistem.Rows.Count > 0)
                {
                    CODSUC = Convert.ToString(dtSistem.Rows[0][0]);
                }
            }
            dtDosificaciones = IFacturacion.ObtieneDosificacionMEnuVentas(CODSUC);
            if (grid1.Rows > 1)
            {
                ImprimeFacturaVale();
                grid1.Rows = 1;
            }
        }

        /// <summary>
        /// Prints a voucher invoice. NIT, authorization number and company name come from
        /// dtDosificaciones, and the loop keeps the last row's values. The district follows the
        /// same "00" rule as button34_Click.
        /// </summary>
        private void ImprimeFacturaVale()
        {
            string Distrito = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
            string NIT = "";
            string NUMAUTORIZACION = "";
            string EMPRESA = "";
            string TITULO = "";
            foreach (DataRow row in dtDosificaciones.Rows)
            {
                NIT = row["NIT"].ToString();
                NUMAUTORIZACION = row["NUM_AUTORIZACION"].ToString();
                EMPRESA = row["EMPRESA"].ToString();
                TITULO = Convert.ToString(Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));
            }
            if (CodSuc == "00")
            {
                DataTable dtSistem = null;
                dtSistem = Dosif.ObtieneDatos();
                if (dtSistem.Rows.Count > 0)
                {
                    Distrito = Convert.ToString(dtSistem.Rows[0][0]);
                }
            }
            // The authorization lookup must return a row. Column 2 gives the key, column 1 is
            // parsed as a date, and columns 0 and 3 are passed to the printer.
            DataTable dtAutorizacion = FacturarC.ObtieneDosificacion(Distrito, NUMAUTORIZACION);
            // dtFac is a one-row invoice record. Apart from today's date, the key and the
            // authorization number, it is filled from literal values, and it feeds both the print
            // call and the digital copy.
            DataTable dtFac = new DataTable();
            dtFac.Columns.Add("COD_CONTROL");
            dtFac.Columns.Add("COMANDA");
            dtFac.Columns.Add("FACTURA");
            dtFac.Columns.Add("FECHA");
            dtFac.Columns.Add("NIT");
            dtFac.Columns.Add("COBRADO");
            dtFac.Columns.Add("LLAVE");
            dtFac.Columns.Add("NUMAUTORIZ");
            DataRow fila = dtFac.NewRow();
            fila["COD_CONTROL"] = "36-AF-ED-69-ED";
            fila["COMANDA"] = "17";
            fila["FACTURA"] = "25";
            fila["FECHA"] = DateTime.Today.ToShortDateString();
            fila["NIT"] = "147852369";
            fila["COBRADO"] = "36-AF-ED-69-ED";
            fila["LLAVE"] = dtAutorizacion.Rows[0][2].ToString();
            fila["NUMAUTORIZ"] = NUMAUTORIZACION;
            dtFac.Rows.Add(fila);
            DataTable dtProductsdb = null;
            int varFont = 635;
            NumComanda = 10;
            // When the company name equals the WC_TITULO1 setting, branch data is fetched by
            // district only; otherwise the NIT is added to the lookup.
            if (EMPRESA == TITULO) dtProductsdb = FacturarC.ObtieneSucII(Distrito);
            else dtProductsdb = FacturarC.ObtieneSucII(Distrito, NIT);
            DataTable User = FacturarC.ObtieneNombre(Principal.idUsuarioPrincipal);
            // Builds the four-column detail without product codes, skipping zero-amount rows.
            DataTable dtProductFac = CrearDetalle(grid1, false);
            string varActEconomic = Convert.ToString(Funciones.ObtieneValorConfig("WC_ACT_ECO", Principal.ListaConfig));
            string varDirEmpresa = Convert.ToString(Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
            string varTelEmpresa = Convert.ToString(Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));
            DataTable SubTotal = new DataTable();
            // WN_FACFUEN must hold integer text, or Convert.ToInt32 throws before anything is
            // printed.
            int fuente = Convert.ToInt32(Funciones.ObtieneValorConfig("WN_FACFUEN", Principal.ListaConfig).ToString().Trim());
            string notaVenta = Funciones.ObtieneValorConfig("WL_NOTAVENTA", Principal.ListaConfig).ToString().Trim();
            string glosaMult = Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig).ToString().Trim();
            // impTermica picks between ImprimirFacturaPrueba and ImprimirFacturaPrueba36. Both
            // receive the same arguments, and the returned table is kept as SubTotal.
            if (impTermica)
            {
                SubTotal = Funciones.ImprimirFacturaPrueba(dtProductsdb.Rows[0][0].ToString(), dtProductsdb.Rows[0][1].ToString(), dtProductsdb.Rows[0][2].ToString(),
                dtAutorizacion.Rows[0][0].ToString(), NIT, int.Parse(dtFac.Rows[0][2].ToString()), NUMAUTORIZACION,
                DateTime.Parse(dtFac.Rows[0][3].ToString()), "RALRETOR PRUEBA", "147852369", false, FechaHoraServidor,
                dtFac.Rows[0][0].ToString(), DateTime.Parse(dtAutorizacion.Rows[0][1].ToString()), User.Rows[0][0].ToString(), int.Parse(dtFac.Rows[0][1].ToString()), dtProductFac,
                Convert.ToDouble(Bs.Text) - 7, 0, 0, 5, 2, "meson", "Sin Descuento", EMPRESA, TITULO, varActEconomic, varDirEmpresa,
                varTelEmpresa, dtAutorizacion.Rows[0][3].ToString(), 14, fuente, glosaMult);
            }
            else
            {
                SubTotal = Funciones.ImprimirFacturaPrueba36(dtProductsdb.Rows[0][0].ToString(), dtProductsdb.Rows[0][1].ToString(), dtProductsdb.Rows[0][2].ToString(),
                dtAutorizacion.Rows[0][0].ToString(), NIT, int.Parse(dtFac.Rows[0][2].ToString()), NUMAUTORIZACION,
                DateTime.Parse(dtFac.Rows[0][3].ToString()), "RALRETOR PRUEBA", "147852369", false, FechaHoraServidor,
                dtFac.Rows[0][0].ToString(), DateTime.Parse(dtAutorizacion.Rows[0][1].ToString()), User.Rows[0][0].ToString(), int.Parse(dtFac.Rows[0][1].ToString()), dtProductFac,
                Convert.ToDouble(Bs.Text) - 7, 0, 0, 5, 2, "meson", "Sin Descuento", EMPRESA, TITULO, varActEconomic, varDirEmpresa,
                varTelEmpresa, dtAutorizacion.Rows[0][3].ToString(), 14, fuente, glosaMult);
            }

            // The invoice record, authorization number and printed subtotal table are passed to
            // generaCopiaDigital.
            bool aux2 = Facturar.generaCopiaDigital(dtFac, NUMAUTORIZACION, SubTotal);
        }

        /// <summary>
        /// Copies grid rows 1 to Rows - 1 into a detail table of description (col 10), quantity
        /// (col 2), unit price (col 4) and amount (col 5). The new invoicing system also gets the
        /// code from column 1. Column 5 must parse as a number, and rows with amount 0 are skipped.
        /// </summary>
        private DataTable CrearDetalle(FlexCell.Grid flex, bool nuevoSistemaFacturacion)
        {
            DataTable resultado = new DataTable();
            DataTable final;
            if (nuevoSistemaFacturacion)
            {
                resultado.Columns.Add("DESCRIPCION");
                resultado.Columns.Add("CANTIDAD");
                resultado.Columns.Add("UNIT");
                resultado.Columns.Add("IMPORTE");
                resultado.Columns.Add("CODIGO");
                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    if (Convert.ToDouble(flex.Cell(i, 5).Text) == 0)//no insertar aquellos items cuyo importe es 0
                        continue;
                    DataRow row1 = resultado.NewRow();
                    row1["DESCRIPCION"] = flex.Cell(i, 10).Text;
                    row1["CANTIDAD"] = flex.Cell(i, 2).Text;
                    row1["UNIT"] = flex.Cell(i, 4).Text;
                    row1["IMPORTE"] = flex.Cell(i, 5).Text;
                    row1["CODIGO"] = flex.Cell(i, 1).Text;
                    resultado.Rows.Add(row1);
                }
            }
            else
            {
                resultado.Columns.Add("DESCRIPCION");
                resultado.Columns.Add("CANTIDAD");
                resultado.Columns.Add("UNIT");
                resultado.Columns.Add("IMPORTE");
                string descripcion = "";
                for (int i = 0, j = 1; j <= flex.Rows - 1; j++)
                {
                    if (Convert.ToDouble(flex.Cell(j, 5).Text) == 0)//no insertar aquellos items cuyo importe es 0
                        continue;
                    {
                        DataRow row1 = resultado.NewRow();
                        row1["DESCRIPCION"] = flex.Cell(j, 10).Text;
                        row1["CANTIDAD"] = flex.Cell(j, 2).Text;
                        row1["UNIT"] = flex.Cell(j, 4).Text;
                        row1["IMPORTE"] = flex.Cell(j, 5).Text;
                        resultado.Rows.Add(row1);
                    }
                }
            }
            // BuscarRepetidoGrid returns its argument unchanged, so final and resultado are the
            // same table.
            final = BuscarRepetidoGrid(resultado);
            return resultado;
        }

        /// <summary>
        /// Returns the table it was given, with no changes.
        /// </summary>
        private static DataTable BuscarRepetidoGrid(DataTable dt)
        {
            string readData = "";
            return dt;
        }

        /// <summary>
        /// Clears the LED display. When a table number is set, it also empties the grid, resets
        /// nroMesa and re-enables the table-service control before closing the form.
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
        /// Clears the sale through LimpiaGrilla.
        /// </summary>
        private void button29_Click(object sender, EventArgs e)
        {
            LimpiaGrilla();
        }

        /// <summary>
        /// Loads a postpaid order into an empty grid and bills it. The order id is the two
        /// characters at index 7 of the selected item: "05" parses to 5 and is formatted back as
        /// "05" for the query. An item text shorter than 9 characters makes Substring throw.
        /// </summary>
        private void botonfacturar_Click(object sender, EventArgs e)
        {
            frmPostPago.cadenaNombreListBox = null;
            if (frmPostPago.listBox1.SelectedItem != null)
            {
                int idpedido;
                int index = frmPostPago.listBox1.Items.IndexOf(frmPostPago.listBox1.SelectedItem);
                frmPostPago.cadenaNombreListBox = frmPostPago.listBox1.Items[index].ToString();
                idpedido = int.Parse(frmPostPago.cadenaNombreListBox.Substring(7, 2));
                DataTable dtEnviarCobro = PostPagoC.ObtienePedidosPostPago(idpedido.ToString("0#"));
                if (grid1.Rows == 1)
                {
                    // Rows is set to count + 1 to keep the header row; order rows 0..n-1 go to
                    // grid rows 1..n.
                    grid1.Rows = dtEnviarCobro.Rows.Count + 1;
                    for (int i = 1; i <= dtEnviarCobro.Rows.Count; i++)
                    {
                        // Result columns 1 to 7 fill grid columns 1 to 7, and column 0 of the
                        // result is not copied. Columns 1 to 5 are painted red.
                        grid1.Cell(i, 1).Text = dtEnviarCobro.Rows[i - 1][1].ToString();
                        grid1.Cell(i, 2).Text = dtEnviarCobro.Rows[i - 1][2].ToString();
                        grid1.Cell(i, 3).Text = dtEnviarCobro.Rows[i - 1][3].ToString();
                        grid1.Cell(i, 4).Text = dtEnviarCobro.Rows[i - 1][4].ToString();
                        grid1.Cell(i, 5).Text = dtEnviarCobro.Rows[i - 1][5].ToString();
                        grid1.Cell(i, 6).Text = dtEnviarCobro.Rows[i - 1][6].ToString();
                        grid1.Cell(i, 7).Text = dtEnviarCobro.Rows[i - 1][7].ToString();
                        grid1.Cell(i, 1).ForeColor = Color.Red;
                        grid1.Cell(i, 2).ForeColor = Color.Red;
                        grid1.Cell(i, 3).ForeColor = Color.Red;
                        grid1.Cell(i, 4).ForeColor = Color.Red;
                        grid1.Cell(i, 5).ForeColor = Color.Red;
                        grid1.Cell(i, 3).WrapText = true;
                        grid1.Row(i).AutoFit();
                        // Totals and the amount in words are recomputed after every row, so after
                        // the loop they cover the whole order. QuitarComas removes the thousands
                        // separators before Numalet.ToCardinal converts the amount.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                    }
                    b1.Enabled = true;
                    // Calls the voucher handler directly, which prints the invoice and resets
                    // grid1.Rows to 1 when the grid holds items.
                    button34_Click(sender, e);
                    b5.Enabled = false;
                    b6.Enabled = false;
                    DeshabilitaBotones();
                }
                else
                {
                    MessageBox.Show("Primero Debe Limpiar la Tabla de Pedidos");
                }
            }
        }

        /// <summary>
        /// Yes answer of the confirmation dialog. A delivery sale is cleared and recalculated and
        /// frmSiNo is closed; otherwise DevuelveyLimpiaItemsdeGrilla handles the items. Either way,
        /// frmMenuVentaVistaPrevia is re-enabled.
        /// </summary>
        private void btnsi(object sender, EventArgs e)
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
            frmMenuVentaVistaPrevia.Enabled = true;
        }

        private void button27_Click(object sender, EventArgs e)
        {
            HabilitaBotones();
            this.Enabled = true;
            if (MasOpciones)
            {
                if (varDelivery) b1.Enabled = false;
                else b1.Enabled = true;
                b1.Text = "VALES";
                b6.Text = "REIMPRESION ULTIMA FACTURA";
                b5.Visible = false;
                MasOpciones = false;
            }
            else
            {
                // A product voucher (EsVale without EsValeValor) is cancelled here: the unsold
                // products are returned, the grid is emptied, accumulated products are re-inserted
                // and the cashier is told. This happens before b1's state is chosen from the
                // now-empty grid.
                if (Facturacion.EsVale & !EsValeValor)
                {
                    Facturacion.EsVale = false;
                    DevuelveProductosnoVendidos();
                    grid1.Rows = 1;
                    InsertaProductosAcumulados();
                    MessageBox.Show("EL VALE POR PRODUCTO FUE CANCELADO", "ATENCION");
                }
                if (grid1.Rows > 1)
                {
                    b1.Enabled = true;
                }
                else
                {
                    b1.Enabled = false;
                }
                b1.Text = "FACTURACION";
                b6.Text = "LIMPIAR TODO";
                b5.Visible = true;
                b6.Visible = true;
                MasOpciones = true;
            }
        }

    }
}
