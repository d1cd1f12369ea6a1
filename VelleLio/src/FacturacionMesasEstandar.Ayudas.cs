/*
 * Runs a table-service sale screen. A main-menu button fills the secondary product page, a product
 * button either adds a line to grid1 or opens a combo, wholesale or quantity panel, and the
 * panel's accept button finishes the line. Row 0 of grid1 is the header, and every loop runs from
 * row 1 to Rows - 1. After each change the total (column 5) goes to Bs, the same amount in words
 * to Literal, the column 19 sum to Ice, and any voucher balance to Saldo. The menu builders set
 * contador2, contador3 or contador4 and the TrackBar page index, which the slider sizing and the
 * Construccion* methods read afterwards. InsertaProductosAcumulados copies the grid to per-cashier
 * storage, and PREPARAR sends the lines to the table record and prints the kitchen order.
 */
using System;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using FlexCell;

namespace VelleLio
{
    /// <summary>
    /// Manejadores que el diseñador de FacturacionMesasEstandar enlaza y ayudas que el resto de la pantalla llama, que solo estaban en sus hermanas (Facturacion, CamFacturacionExpress, FacturacionMesas, MenuVentaVistaPrevia); los nombres de Facturacion van cambiados a los de esta pantalla (Menu3, contador2, btn ...).
    /// </summary>
    public partial class FacturacionMesasEstandar : Form
    {
        /// <summary>
        /// Static, so every instance of the screen shares it. button34_Click reads NUM_AUTORIZACION
        /// from its row 0, so it must hold at least one row before that button is pressed.
        /// </summary>
        public static DataTable dtDosificaciones;
        public static DataTable dtDosificacionesNueva;
        /// <summary>
        /// Static and created once, when the class is first used; every instance of the screen
        /// shares the same grid.
        /// </summary>
        public static Grid gridQR = new Grid();

        /// <summary>
        /// Set in the VALES branch of button34_Click and read by buttonRegistrar_Click. That
        /// handler is attached only to the instance created there.
        /// </summary>
        private ValesMesas frmValesMesas;

        /// <summary>
        /// btVentaInstitucional_Click resets this to false. When it is true and
        /// lblSaldoInstitucional is visible, AceptarCantMayoris_Click reads empleadoInsEncontrado,
        /// which must then be non-null.
        /// </summary>
        public bool esVentaInstitucional = false;
        public DataAccessLayer.Pocos.BusquedaEmpleado empleadoInsEncontrado;
        /// <summary>
        /// Read by AceptarCantMayoris_Click right after ArmaGrillaVentaPreciosDetalle. When true,
        /// the line is refused and the cashier is told to put the item on another invoice.
        /// </summary>
        private bool ExisteProdNoInsertar = false;
        /// <summary>
        /// The field initializer runs once, when the screen is constructed. A later change to
        /// Principal.WL_PRECIO_DET does not reach a screen that is already open.
        /// </summary>
        private bool _PrecioDetalle = Principal.WL_PRECIO_DET;

        /// <summary>La cantidad mayorista se acepta con Enter o con su botón; escribirla no hace nada más.</summary>
        private void txtCantMayorista_TextChanged(object sender, EventArgs e)
        {
        }

        // (copiado de Facturacion.AceptarFacturacion)
        private void AceptarCantCombo_Click(object sender, EventArgs e)
        {
            // The quantity panel is hidden first. Button_Click2 disables both combo panels while
            // this panel is visible, so they are enabled again here and can be used.
            gbxCantidadComboEspecial.Visible = false;

            // An empty box counts as one unit, so the parse below gets a number.
            if (txtCantComboEspecial.Text.Trim() == "") txtCantComboEspecial.Text = "1.00";
            gbxCombo.Enabled = true;
            gbxComboEspecial.Enabled = true;
            // ActiveCell.Row is 0 when the header is the active row. Then no line changes, but the
            // box is still reset and the grid redrawn.
            int fila = int.Parse(grid1.ActiveCell.Row.ToString());
            if (fila != 0)
            {
                // Column 2 holds the quantity, column 4 the unit price and column 5 the line
                // amount. For example, a price of 12.50 with quantity 2 writes 25.00 into column
                // 5.
                grid1.Cell(fila, 2).Text = Convert.ToDouble(txtCantComboEspecial.Text.Trim()).ToString("##,##0.00");
                var importeproducto = grid1.Cell(fila, 4).Text;
                var cantidad = TipoDouble(txtCantComboEspecial.Text.Trim());
                var importeTotalProducto = TipoDouble(importeproducto) * cantidad;
                grid1.Cell(fila, 5).Text = importeTotalProducto.ToString("##,##0.00");

                // The total is recomputed over all rows, not just the edited one. Commas are
                // stripped before Numalet.ToCardinal, so "1,234.50" is passed as "1234.50".
                var total = SumaColumna(grid1, 5);
                Bs.Text = total.ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();

            }
            // Resets the box, so the next combo starts again from one unit.
            txtCantComboEspecial.Text = "1.00";
            grid1.Refresh();
            // Fires the Click handlers of the first special-combo option, as if the cashier had
            // pressed it. This only happens while that button is showing.
            if (btn[40].Visible) btn[40].PerformClick();
        }

        // (copiado de Facturacion.AceptarFacturacion)
        private void AceptarCantMayoris_Click(object sender, EventArgs e)
        {
            // Blank boxes are turned into "0" before the line is built, so an empty box means the
            // same as zero.
            if (txtCantUnitaria.Text.Trim() == "") txtCantUnitaria.Text = "0";
            if (txtCantMayorista.Text.Trim() == "") txtCantMayorista.Text = "0";
            // Button_Click2 filled this label with the product code when it opened the wholesale
            // panel.
            var codigoRecibido = lblCodigoProductoDetalle.Text.Trim();

            ArmaGrillaVentaPreciosDetalle(codigoRecibido);

            // Both branches reset and re-enable the two boxes and hide the panel. Only the refused
            // case shows a message and skips the recalculation.
            if (ExisteProdNoInsertar)
            {
                txtCantUnitaria.Text = "0";
                txtCantMayorista.Text = "0";
                txtCantMayorista.Enabled = true;
                txtCantUnitaria.Enabled = true;
                gbxCantidadMayorista.Visible = false;
                MessageBox.Show("Registre en Otra Factura el Item!! \n\n No se puede insertar cantidad Mayorista y cantidad por unidad en una sola Transaccion", "Mensaje al Usuario");
            }
            else
            {
                txtCantUnitaria.Text = "0";
                txtCantMayorista.Text = "0";

                txtCantMayorista.Enabled = true;
                txtCantUnitaria.Enabled = true;
                gbxCantidadMayorista.Visible = false;


                #region MIO // Esto es por si escocen cambie las CantidadMayorista a Cero
                // Deletes every line whose quantity is zero. Deleting shifts the following rows
                // up, so i is stepped back to check the same index again, and the bound grid1.Rows
                // - 1 is read again on each pass. With rows 1 to 3 and row 2 at zero, old row 3
                // becomes row 2 and is checked next.
                for (int i = 1; i <= grid1.Rows - 1; i++)
                {
                    if (Convert.ToDouble(grid1.Cell(i, 2).Text.Trim()) == 0.00)
                    {
                        grid1.Row(i).Delete();
                        i -= 1;
                        grid1.Refresh();
                    }
                }
                #endregion

                double descuento;
                double porcdescuento;
                double total;

                porcdescuento = 0;
                descuento = 0;
                total = 0;

                // Voucher arithmetic: the discount percentage is divided by 100 and applied to the
                // total. The balance is the voucher value plus that discount minus the total. With
                // a value of 100, 10 percent and a total of 50: discount 5.00, balance 55.00.
                // Without a voucher, all three stay 0.
                if (EsValeValor)
                {
                    porcdescuento = ValesQR.DescuentoValeQR / 100;
                    descuento = TipoDouble(Bs.Text) * porcdescuento;
                    total = ValesQR.ValorValeQR + descuento - TipoDouble(Bs.Text);
                }

                //VERIFICAMOS EL SALDO INSTITUCIONAL
                if (esVentaInstitucional && lblSaldoInstitucional.Visible)
                {
                    // Remaining institutional balance = the employee's current balance minus the
                    // sale total. A balance of 40 with a total of 55 shows -15.00 and triggers the
                    // warning.
                    var restaSaldo = empleadoInsEncontrado.SaldoActual - TipoDouble(Bs.Text);
                    lblSaldoDisponible.Text = restaSaldo.ToString("##,##0.00");
                    if (restaSaldo < 0)
                    {
                        validaSaldoInstitucional();
                    }
                }

                // Values are rounded to 5 decimals, halves away from zero, before being formatted
                // with 2 decimals.
                total = Math.Round(total, 5, MidpointRounding.AwayFromZero);
                porcdescuento = Math.Round(porcdescuento, 5, MidpointRounding.AwayFromZero);
                descuento = Math.Round(descuento, 5, MidpointRounding.AwayFromZero);

                // When the sale has no voucher, these labels show 0.00.
                Saldo.Text = total.ToString("##,##0.00");
                lbldescuento.Text = porcdescuento.ToString("##,##0.00");
                lblMontoDesc.Text = descuento.ToString("##,##0.00");
            }

        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Los agregados solo se eligen cuando hay una línea en la venta.</summary>
        private void ActualizaBotonExtras()
        {
            // grid1.Rows includes the header row, so a value greater than 1 means at least one
            // sale line.
            ButtonExtras.Enabled = grid1.Rows > 1;
        }

        // (copiado de Facturacion.Designer)
        private void ButtonExtras_Click(object sender, EventArgs e)
        {
            // A new Agregados form is made on every click. Its Aceptar button is wired to
            // btnAceptar_Click on this screen, so accepting the extras returns here.
            frmAgregados = new VelleLio.Agregados();
            frmAgregados.Aceptar.Click += new System.EventHandler(this.btnAceptar_Click);

            // Works on the active row. Its code in column 1 is passed on as the product whose
            // extras are edited.
            int intRow2 = int.Parse(grid1.ActiveCell.Row.ToString());
            frmAgregados.CodigoProducto = grid1.Cell(intRow2, 1).Text;
            int cantidadSodas = 0;
            bool sie3 = false;
            // Only the first dtProdSodas row matching the code sets the soda count; sie3 stops
            // later matches from replacing it. With no match the count defaults to 1.
            foreach (DataRow dr in dtProdSodas.Rows)
            {
                if (grid1.Cell(intRow2, 1).Text == dr["COD_PRODUCTO"].ToString() && !sie3)
                {
                    cantidadSodas = Convert.ToInt16(dr["NRO_SODAS"]);
                    sie3 = true;
                }
            }
            if (!sie3)
                cantidadSodas = 1;
            // Piece allowance = 1000 times the quantity, minus the pieces already listed in column
            // 8. Quantity 2 with "2 pierna, 1 ala" gives 2000 - 3 = 1997. Convert.ToInt32 rounds
            // the quantity to the nearest integer, with halves going to the even number.
            frmAgregados.CantidadProductoPresa = (1000 * (Convert.ToInt32(Convert.ToDouble(grid1.Cell(intRow2, 2).Text))))- SumaNumerosdeCadena(grid1.Cell(intRow2,8).Text);
            // Soda allowance = sodas per item times quantity, minus the sodas already listed in
            // column 9. Two sodas per item, quantity 3 and one soda already listed leave 5.
            frmAgregados.CantidadProductoSoda = (cantidadSodas * Convert.ToInt32(Convert.ToDouble(grid1.Cell(intRow2, 2).Text))) - SumaNumerosdeCadena(grid1.Cell(intRow2,9).Text);
            // The aux values keep the totals before subtraction, so the form has both the full
            // allowance and what is left of it.
            frmAgregados.auxCantidadProductoPresa = 1000 * (Convert.ToInt32(Convert.ToDouble(grid1.Cell(intRow2, 2).Text)));
            frmAgregados.auxCantidadProductoSoda = (cantidadSodas * Convert.ToInt32(Convert.ToDouble(grid1.Cell(intRow2, 2).Text)));
            // The eight extras buttons follow the enabled state of btn_26: all on or all off.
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
            // The form's fields are filled after it is handed to EjecutarForm. txt1global and
            // txt2global get the column 8 and 9 texts with spaces replaced by underscores, while
            // txt1 and txt2 show the same texts unchanged.
            Funciones.EjecutarForm(this.MdiParent, frmAgregados);
            frmAgregados.txt1global = ConvierteEspacios(grid1.Cell(intRow2, 8).Text);
            frmAgregados.txt2global = ConvierteEspacios(grid1.Cell(intRow2, 9).Text);
            frmAgregados.txt1.Text = grid1.Cell(intRow2, 8).Text;
            frmAgregados.txt2.Text = grid1.Cell(intRow2, 9).Text;
            // n2 shows the remaining soda allowance, computed the same way as
            // CantidadProductoSoda.
            frmAgregados.n2.Text = ((cantidadSodas * Convert.ToInt32(Convert.ToDouble(grid1.Cell(intRow2, 2).Text))) - SumaNumerosdeCadena(grid1.Cell(intRow2, 9).Text)).ToString();
            // Column 12 holds the extras text; bCortesia_Click sends the same column as EXTRA.
            frmAgregados.txt3.Text = grid1.Cell(intRow2, 12).Text;
        }

        // (copiado de Facturacion.AceptarFacturacion)
        public void Button_Click1(object sender, EventArgs e)
        {
            // With service billing on, a main-menu click is refused when the sale already has a
            // line whose code starts with "S". Only a WN_COI value of 258 lets it through.
            if (Principal.WL_FACTSERVS)
            {
                if (ContarLineasConS())
                {
                    if (Principal.WN_COI != 258)
                    {
                        MessageBox.Show("No se puede facturar Servicios con Productos por favor verifique.",
                            "Advertencia", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            // Resets the colors of the main buttons so that only the clicked one shows yellow.
            LimpiaColorBotones();
            lblProducto1.Text = ((Button)sender).Text;
            ((Button)sender).BackColor = System.Drawing.Color.Yellow;
            // When both combo panels are open they are closed through bsalircombo, which also
            // re-enables the product and action buttons; otherwise only the plain combo panel is
            // hidden.
            if (gbxComboEspecial.Visible && gbxCombo.Visible) bsalircombo.PerformClick();
            else gbxCombo.Visible = false;
            // Turns the action buttons back on. HabilitaBotonesFactura then turns off invoicing
            // and courtesy again if the grid has no lines.
            HabilitaBotonesFactura();
            // The button tag is the menu code, and tag "02" marks the hamburger menu through
            // EsHamburguesa.
            if (((Button)sender).Tag.ToString() == "02")
                EsHamburguesa = true;
            else
                EsHamburguesa = false;
            // Setting the slider to Maximum makes TrackBar 1, the first page of secondary
            // buttons.
            trackBar2.Value = trackBar2.Maximum;
            // With Value equal to Maximum this gives 1, the same page mapping used by
            // trackBar2_Scroll.
            TrackBar = (trackBar2.Maximum - trackBar2.Value) + 1;
            // The buttons are shown before the page is built and hidden by DesapareceBotones
            // afterwards, the same order used by the scroll handlers.
            ApareceBotones();
            ArmaMenuSecundario(((Button)sender).Tag.ToString());
            // contador2 is read after ArmaMenuSecundario, and ConstruccionMenuSecundario runs
            // only after the slider range is set. With 25 or fewer buttons the slider is hidden.
            if (contador2 > 25)
            {
                // Number of pages of 25 buttons: 60 products give Redondea(60, 25) = 3. The slider
                // then starts at its maximum, which maps to page 1.
                trackBar2.Maximum = Redondea((contador2), 25);
                trackBar2.Value = trackBar2.Maximum;
                trackBar2.Visible = true;
            }
            else trackBar2.Visible = false;
            ConstruccionMenuSecundario();
            DesapareceBotones();
            // Re-enables product buttons 5 to 29, which Button_Click2 disables while a combo is
            // open.
            HabilitaBotonesSecundario();
        }

        // (copiado de CamFacturacionExpress.Botones)
        private void Button_Click2(object sender, EventArgs e)
        {
            LimpiaColorBotones2();
            ((Button)sender).BackColor = Color.Yellow;
            // A button with no text is an empty slot; its tag is not read and the click does
            // nothing.
            string tagid = ((Button)sender).Text == "" ? "" : ((Button)sender).Tag.ToString();
            string btntext = ((Button)sender).Text;
            if (tagid == "") return;
            // The first cell of this lookup is turned into a string. The text "True" marks a fixed
            // combo, handled in the COMBOS FIJOS branch. Any row found resets all three combo
            // flags before the other lookups set them.
            DataTable _dtproducto = Menu3.ObtieneComboMenuVentas(tagid);
            string _kombo_str = "";
            if (_dtproducto.Rows.Count > 0)
            {
                _kombo_str = Convert.ToString(_dtproducto.Rows[0][0]);
                ComboEspecial = false;
                ComboNivel = false;
                ComboSabor = false;
            }

            // The stored flag is an integer: any nonzero value converts to true.
            DataTable dtcombo_especial_menu = Menu3.ObtieneComboEspecialMenuVentas(tagid);
            Boolean flag_combo_especial = false;
            if (dtcombo_especial_menu.Rows.Count > 0)
            {
                flag_combo_especial = System.Convert.ToBoolean(Convert.ToInt32(dtcombo_especial_menu.Rows[0][0]));
                ComboEspecial = System.Convert.ToBoolean(flag_combo_especial);
                if (ComboEspecial)
                {
                    // ***** Adaptación para el combo especial
                    string str_ca = ArmaTablaconDatos(((Button)sender).Tag.ToString());
                    string nom_btn = ((Button)sender).Text;
                    DataTable dtExiste = Menu3.VerificaProductoExiste(str_ca);
                    if (dtExiste.Rows[0][0].ToString() == "1")
                    {
                        DataTable dtActivo = Menu3.VerificaProductoActivo(str_ca);
                        if (dtActivo.Columns.Count == 1)
                        {
                            DataTable dtPrecio = Menu3.VerificaProductoSinPrecio(str_ca);
                            if (dtPrecio.Columns.Count == 1)
                            {
                                // The quantity panel opens before the line is added.
                                // AceptarCantCombo_Click later writes the quantity into the active
                                // row and recomputes its amount.
                                gbxCantidadComboEspecial.Visible = true;
                                txtCantComboEspecial.Focus();

                                if (varDelivery) ArmaGrillaVentaDeliveryComboEspecial(str_ca, tagid);
                                else ArmaGrillaVentaComboEspecial(str_ca, tagid);
                                // The voucher balance is the voucher value minus the running
                                // total: ValorValeQR 100 with a total of 35 leaves 65.00.
                                double SaldoNuevo = ValesQR.ValorValeQR - TipoDouble(Bs.Text);
                                // Saldo takes this value with no voucher check; with no voucher
                                // value it is minus the total.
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
                        MessageBox.Show("El Producto " + str_ca + " - " + ((Button)sender).Text + " no esta REGISTRADO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                        return;
                    }
                }
            }

            // The level and flavour flags are read whatever the earlier lookups returned. The
            // branches below are tried in this order: flavours, then levels, then special, then
            // fixed combo, then regular product.
            DataTable _dtproducto_ii_flag = Menu3.ObtieneComboNivelMenuVentas(tagid);
            Boolean flag_kombo_nivel = false;
            if (_dtproducto_ii_flag.Rows.Count > 0)
            {
                flag_kombo_nivel = System.Convert.ToBoolean(Convert.ToInt32(_dtproducto_ii_flag.Rows[0][0]));
                ComboNivel = System.Convert.ToBoolean(flag_kombo_nivel);
            }

            DataTable _dtproducto_iii_flag = Menu3.ObtieneComboSaboresMenuVentas(tagid);
            Boolean flag_kombo_sabores = false;
            if (_dtproducto_iii_flag.Rows.Count > 0)
            {
                flag_kombo_sabores = System.Convert.ToBoolean(Convert.ToInt32(_dtproducto_iii_flag.Rows[0][0]));
                ComboSabor = System.Convert.ToBoolean(flag_kombo_sabores);
            }

            // PARA LOS COMBOS SELECCIONABLES
            string str_ca2 = "";

            #region COMBOS DE SABORES PARA LOS COMBOS 
            // LA MISMA ADAPTACIÓN PARA LOS COMBOS COMO EN COMBO ESPECIAL
            if (flag_kombo_sabores)
            {
                // The flavour, level and special branches do the same steps: remember the combo's
                // name and code, open both panels, and block destination changes until bsalircombo
                // closes the combo.
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = tagid;

                gbxCombo.Visible = true;
                gbxComboEspecial.Visible = true;

                btnCambiarDestino.Enabled = false;

                // While the quantity panel is open, both combo panels stay disabled until
                // AceptarCantCombo_Click re-enables them.
                if (gbxCantidadComboEspecial.Visible)
                {
                    gbxCombo.Enabled = false;
                    gbxComboEspecial.Enabled = false;
                }

                //Combo Especial
                ApareceBotonesComboEspecial();

                // The counter is reset to 1 before ArmaSubMenuKombosEspecial counts the options.
                // More than 4 means more than one page of 4. The slider ends at its maximum, which
                // trackBar4_Scroll maps to page 1.
                contador4 = 1;

                ArmaSubMenuKombosEspecial(tagid);
                if (contador4 > 4)
                {
                    trackBar4.Maximum = Redondea(contador4, 4);
                    trackBar4.Value = 1;
                    trackBar4.Value = trackBar4.Maximum;
                    trackBar4.Visible = true;
                }
                else trackBar4.Visible = false;
                ConstruccionSubMenuKombosEspecial();

                DesapareceBotonesComboEspecial();


                //Combo General
                ApareceBotonesCombo();

                contador3 = 1;

                // The general combo menu is built with an empty code in these branches, while the
                // fixed-combo branch passes the combo's own tag.
                ArmaSubMenuKombos("");
                if (contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(contador3, 9);
                    trackBar3.Value = 1;
                    trackBar3.Value = trackBar3.Maximum;
                    trackBar3.Visible = true;
                }
                else trackBar3.Visible = false;
                ConstruccionSubMenuKombos();

                DesapareceBotonesCombo();

                // Product buttons 5 to 29 stay off while a combo is open, so no other product can
                // be added before the combo is closed.
                DeshabilitaBotonesSecundario();
            }
            // FIN
            #endregion COMBOS DE SABORES PARA LOS COMBOS

            #region COMBOS DE NIVELES PARA LOS COMBOS
            // LA MISMA ADAPTACIÓN PARA LOS COMBOS COMO EN COMBO ESPECIAL
            else if (flag_kombo_nivel)
            {
                // Same steps as the flavour branch, taken when only the level flag is set.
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

                contador4 = 1;

                ArmaSubMenuKombosEspecial(tagid);
                if (contador4 > 4)
                {
                    trackBar4.Maximum = Redondea(contador4, 4);
                    trackBar4.Value = 1;
                    trackBar4.Value = trackBar4.Maximum;
                    trackBar4.Visible = true;
                }
                else trackBar4.Visible = false;
                ConstruccionSubMenuKombosEspecial();

                DesapareceBotonesComboEspecial();


                //Combo General
                ApareceBotonesCombo();

                contador3 = 1;

                ArmaSubMenuKombos("");
                if (contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(contador3, 9);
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
                
                // Same steps as the flavour branch, taken when only the special flag is set. The
                // line was already added above, before these panels are built.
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

                contador4 = 1;

                ArmaSubMenuKombosEspecial(tagid);
                if (contador4 > 4)
                {
                    trackBar4.Maximum = Redondea(contador4, 4);
                    trackBar4.Value = 1;
                    trackBar4.Value = trackBar4.Maximum;
                    trackBar4.Visible = true;
                }
                else trackBar4.Visible = false;
                ConstruccionSubMenuKombosEspecial();

                DesapareceBotonesComboEspecial();
                

                //Combo General
                ApareceBotonesCombo();

                contador3 = 1;

                ArmaSubMenuKombos("");
                if (contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(contador3, 9);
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
                // A fixed combo opens only the general combo panel. Its menu is built from its own
                // tag, and TrackBar is set to 1 directly before the page is built.
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = tagid;
                ApareceBotonesCombo();
                gbxCombo.Visible = true;
                trackBar3.Value = 1;
                contador3 = 1;
                ArmaSubMenuKombos(tagid);
                if (contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(contador3, 9);
                    trackBar3.Value = 1;
                    trackBar3.Value = trackBar3.Maximum;
                    trackBar3.Visible = true;
                }
                else trackBar3.Visible = false;
                TrackBar = 1;
                ConstruccionSubMenuKombos();
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();
            }
            #endregion COMBOS FIJOS

            #region REGULAR
            //ADAPTACIÓN PARA LOS PRODUCTOS DE VENTA COMÚN
            else
            {
                // A regular product goes through the same existence, active and price checks as
                // the special combo before any line is added.
                str_ca2 = ArmaTablaconDatos(((Button)sender).Tag.ToString());
                string nom_btn = ((Button)sender).Text;
                DataTable dtExiste = Menu3.VerificaProductoExiste(str_ca2);
                if (dtExiste.Rows[0][0].ToString() == "1")
                {
                    DataTable dtActivo = Menu3.VerificaProductoActivo(str_ca2);
                    if (dtActivo.Columns.Count == 1)
                    {
                        DataTable dtPrecio = Menu3.VerificaProductoSinPrecio(str_ca2);
                        if (dtPrecio.Columns.Count == 1)
                        {
                            // Delivery sales always use the delivery builder. Otherwise, with
                            // detail pricing on and an active detail price for the product, the
                            // wholesale panel opens and the line is added later by
                            // AceptarCantMayoris_Click.
                            if (varDelivery) ArmaGrillaVentaDelivery(str_ca2);
                            else if (_PrecioDetalle)
                            {
                                DataTable dtActivoDetalle = Menu3.VerificaActivoPrecioDetalle(str_ca2);
                                if (dtActivoDetalle.Columns.Count == 1)
                                {
                                    gbxCantidadMayorista.Visible = true;
                                    txtCantMayorista.Focus();
                                    txtCantMayorista.SelectAll();

                                    lblCodigoProductoDetalle.Text = str_ca2;
                                    lblProductoDetalle.Text = ((Button)sender).Text.Trim();

                                    DataTable dt = Menu3.ObtenerDetalle(str_ca2);

                                    // Each row overwrites the label, so the last row returned is
                                    // the one shown, in the form "CANT1 UNI1 - CANT2 UNI2".
                                    foreach (DataRow row in dt.Rows)
                                    {
                                        lblDetalle.Text = row["CANT1"].ToString().Trim() + " " + row["UNI1"].ToString().Trim() + " - " + row["CANT2"].ToString().Trim() + " " + row["UNI2"].ToString().Trim();
                                    }


                                }
                                else
                                {
                                    gbxCantidadMayorista.Visible = false;
                                    ArmaGrillaVenta(str_ca2);
                                }
                            }
                            else
                            {
                                gbxCantidadMayorista.Visible = false;
                                ArmaGrillaVenta(str_ca2);
                            }
                            // Same voucher arithmetic as AceptarCantMayoris_Click. When the
                            // wholesale panel has just opened, it runs before the new line is in
                            // the grid.
                            double descuento = 0;
                            double auxDescuento = 0;
                            double SaldoNuevo = 0;
                            if (EsValeValor)
                            {
                                descuento = ValesQR.DescuentoValeQR / 100;
                                auxDescuento = TipoDouble(Bs.Text) * descuento;
                                SaldoNuevo = ValesQR.ValorValeQR + (auxDescuento) - TipoDouble(Bs.Text);
                            }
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
                    MessageBox.Show("El Producto " + str_ca2 + " - " + ((Button)sender).Text + " no esta REGISTRADO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                }
            }
            // FIN
            #endregion REGULAR
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Opción de un combo: se agrega a la venta bajo el combo abierto.</summary>
        private void Button_ClickKombo(object sender, EventArgs e)
        {
            // lblCodigoPadre is set by Button_Click2 when a combo opens and emptied by
            // bsalircombo_Click. The option is added under that code.
            string strProducto = ArmaTablaconDatos(((Button)sender).Tag.ToString());
            ArmaGrillaVentaComboEspecial(strProducto, lblCodigoPadre.Text);
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Sabor de un combo especial: se agrega bajo el combo abierto.</summary>
        private void Button_ClickKomboEspecial(object sender, EventArgs e)
        {
            // Flavours go through ArmaGrillaVentaComboSabores, not the special-combo builder used
            // for options.
            string strProducto = ArmaTablaconDatos(((Button)sender).Tag.ToString());
            ArmaGrillaVentaComboSabores(strProducto, lblCodigoPadre.Text);
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Tabla NUMERO/DESCRIPCION/MONTO de las filas de la grilla (copiado de FacturacionMesas).</summary>
        private DataTable CrearDetalle(Grid flex)
        {
            // All three columns are untyped, so the values stay strings. NUMERO comes from column
            // 4, DESCRIPCION from column 6 and MONTO from column 5. An empty grid gives a table
            // with no rows.
            DataTable dtb = new DataTable();
            dtb.Columns.Add("NUMERO");
            dtb.Columns.Add("DESCRIPCION");
            dtb.Columns.Add("MONTO");
            for (int r = 1; r <= flex.Rows - 1; r++)
            {
                DataRow dr = dtb.NewRow();
                dr["NUMERO"] = flex.Cell(r, 4).Text;
                dr["DESCRIPCION"] = flex.Cell(r, 6).Text;
                dr["MONTO"] = flex.Cell(r, 5).Text;
                dtb.Rows.Add(dr);
            }
            return dtb;
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Cuenta las posiciones 1 a 99 ocupadas (copiado de FacturacionMesas).</summary>
        private int CuentaTextos(string[] cadena)
        {
            // Index 0 is never counted, and the array needs at least 100 slots or an
            // IndexOutOfRangeException is thrown.
            int Conteo = 0;
            for (int i = 1; i <= 99; i++)
            {
                if (cadena[i] != null)
                    Conteo++;
            }
            return Conteo;
        }

        // (copiado de Facturacion.Ayudas)
        public void DeshabilitaBotones()
        {
            // Turns off main-menu and product buttons 0 to 29; btn must hold at least 30 buttons.
            for (int i = 0; i <= 29; i++)
            {
                btn[i].Enabled = false;
            }
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>
        /// Devuelve al stock los insumos de cada línea no vendida; se detiene en la primera que
        /// no se pudo devolver (copiado de FacturacionMesas).
        /// </summary>
        public void DevuelveProductosnoVendidos()
        {
            // For each line, quantity from column 2 and code from column 1. Only products that
            // have supplies are given back. The first false result ends the loop, so the lines
            // after it are not returned to stock.
            for (int x = 1; x <= grid1.Rows - 1; x++)
            {
                DataTable dt = this.Menu3.ObtieneInsumosNecesariosSinCondicion(this.TipoDouble(this.grid1.Cell(x, 2).Text), this.grid1.Cell(x, 1).Text);
                if (dt.Rows.Count > 0)
                {
                    bool cons = this.Menu3.IncrementainsumosdeStockInsumoSaldoActual(this.TipoDouble(this.grid1.Cell(x, 2).Text), this.grid1.Cell(x, 1).Text);
                    if (!cons) return;
                }
            }
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Devuelve el stock, vacía la venta y cierra la pregunta (copiado de FacturacionMesas).</summary>
        public void DevuelveyLimpiaItemsdeGrilla()
        {
            // Stock must be returned while the grid still holds the lines; LimpiaGrilla then
            // empties it. frmSiNo must already be open, as button29_Click does.
            this.DevuelveProductosnoVendidos();
            this.LimpiaGrilla();
            frmSiNo.Close();
            Bs.ForeColor = Color.Black;
            Literal.ForeColor = Color.Black;
            label1.ForeColor = Color.Black;
            label2.ForeColor = Color.Black;
            // The grid is empty here, so Bs is 0.00 and the balance equals the full voucher value.
            double sal = ValesQR.ValorValeQR - this.TipoDouble(Bs.Text);
            Saldo.Text = sal.ToString("##,##0.00");
            // With no lines this only deletes the cashier's stored products.
            this.InsertaProductosAcumulados();
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>
        /// Reparte "2 pierna-1 ala" en Numero y Texto desde los contadores actuales
        /// (copiado de FacturacionMesas).
        /// </summary>
        private Boolean FuncionClave(string Cadena)
        {
            // Writes into the shared Numero and Texto arrays from the current ContadorNumero and
            // ContadorTexto values, which are never reset here. With both counters at 0, "2
            // pierna-1 ala" gives Numero[0] "2" and Numero[1] "1". It also gives Texto[0] "
            // pierna" and Texto[1] " ala", because each '-' moves the counter and skips the next
            // character. An empty string changes nothing and returns false.
            Boolean Puntero = true;
            char Valor;
            if (Cadena != "")
            {
                for (int i = 0; i <= Cadena.Length - 1; i++)
                {
                    Valor = Convert.ToChar(Cadena.Substring(i, 1));
                    if (char.IsDigit(Valor))
                    {
                        Numero[ContadorNumero] = Numero[ContadorNumero] + Valor.ToString();
                    }
                    else
                        if (Valor == '-')
                    {
                        ContadorNumero = ContadorNumero + 1;
                    }
                }
                for (int a = 0; a <= Cadena.Length - 1; a++)
                {
                    Valor = Convert.ToChar(Cadena.Substring(a, 1));
                    if (char.IsLetter(Valor) || Valor == ' ')
                    { Texto[ContadorTexto] = Texto[ContadorTexto] + Valor.ToString(); }
                    else if (Valor == '-')
                    {
                        a = a + 1;
                        ContadorTexto = ContadorTexto + 1;
                    }
                }
            }
            else
                Puntero = false;

            return Puntero;
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>
        /// Vuelve a calcular el saldo del vale frente al total y colorea el total en rojo cuando
        /// lo pasa, como al agregar un producto.
        /// </summary>
        private void FuncionRecalculo()
        {
            // The total is always recomputed from column 5, so this works the same after deleting
            // or changing lines.
            Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
            Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
            Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
            Literal.Text = Literalbs.ToUpper();
            // The total turns red only when a voucher value is set and exceeded: a value of 50
            // with a total of 62 shows red and a balance of -12.00. With no voucher the colors
            // become WhiteSmoke and Saldo is left as it was.
            Color color = TipoDouble(Bs.Text) > ValesQR.ValorValeQR && ValesQR.ValorValeQR != 0 ? Color.Red : Color.WhiteSmoke;
            Bs.ForeColor = color;
            Literal.ForeColor = color;
            label1.ForeColor = color;
            label2.ForeColor = color;
            if (ValesQR.ValorValeQR != 0)
                Saldo.Text = (ValesQR.ValorValeQR - TipoDouble(Bs.Text)).ToString("##,##0.00");
            // The button states follow the grid after a deletion, so an empty sale turns off
            // invoicing, courtesy and extras.
            HabilitacionFacturacion();
            ActualizaBotonExtras();
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Botones del menú principal y del submenú (índices 0 a 29, copiado de FacturacionMesas).</summary>
        public void HabilitaBotones()
        {
            // The btn array must hold at least 30 buttons.
            for (int i = 0; i <= 29; i++)
            {
                btn[i].Enabled = true;
            }
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Opciones del combo (índices 30 a 39) y del combo especial (índices 40 a 44).</summary>
        private void HabilitaBotonesNivel1()
        {
            // Enables combo options 30 to 39.
            for (int i = 30; i <= 39; i++) btn[i].Enabled = true;
        }

        // (copiado de Facturacion.Ayudas)
        private void HabilitaBotonesNivel3()
        {
            // Enables special-combo options 40 to 44.
            for (int i = 40; i <= 44; i++) btn[i].Enabled = true;
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Facturar y cortesía solo con líneas en la venta (copiado de FacturacionMesas).</summary>
        private void HabilitacionFacturacion()
        {
            // The header row counts in Rows, so a value greater than 1 means the sale has lines.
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
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>
        /// Guarda las líneas de la venta en curso del cajero (productos acumulados), borrando
        /// antes las que tenía; con la grilla vacía solo borra.
        /// </summary>
        private void InsertaProductosAcumulados()
        {
            // Quantity, price and subtotal are parsed through TipoDouble into double columns. Code
            // and description stay as text.
            DataTable productos = new DataTable();
            productos.Columns.Add("COD_PRODUCTO");
            productos.Columns.Add("CANTIDAD", typeof(double));
            productos.Columns.Add("DESCRIPCION");
            productos.Columns.Add("PRECIO", typeof(double));
            productos.Columns.Add("SUBTOTAL", typeof(double));
            for (int i = 1; i <= grid1.Rows - 1; i++)
                productos.Rows.Add(grid1.Cell(i, 1).Text, TipoDouble(grid1.Cell(i, 2).Text), grid1.Cell(i, 3).Text,
                    TipoDouble(grid1.Cell(i, 4).Text), TipoDouble(grid1.Cell(i, 5).Text));
            // The user's stored lines are always deleted first, so the storage matches the grid.
            // The insert runs only when there is at least one line.
            IFacturacion.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);
            if (productos.Rows.Count > 0)
                FacControlador.InsertaProductosAcumulados(Principal.idUsuarioPrincipal, productos);
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Quita las comas de miles de un monto con formato (copiado de Facturar).</summary>
        private string QuitarComas(string num)
        {
            // Copies the string one character at a time, leaving out commas: "12,345.60" becomes
            // "12345.60".
            string rpta = "";
            for (int i = 1; i <= num.Length; i++)
            {
                if (num.Substring(i - 1, 1) != ",")
                {
                    rpta += num.Substring(i - 1, 1);
                }
            }
            return rpta;
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>
        /// Cantidad de páginas de la barra de un menú: las entradas divididas entre los botones de
        /// cada página, redondeando hacia arriba (26 entradas de 25 en 25 dan 2 páginas).
        /// </summary>
        private int Redondea(int cantidad, int porPagina)
        {
            // Integer ceiling division: 25 entries at 25 per page give 1 page, 26 give 2, and 0
            // gives 0.
            return (cantidad + porPagina - 1) / porPagina;
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Suma los valores de la columna en las filas de la grilla (copiado de FacturarMesas).</summary>
        public double SumaColumna(Grid grid, int columna)
        {
            // Adds the cell's numeric value for every line, then sends the sum through TipoDouble
            // to normalize it. An empty grid returns 0.
            double total = 0;
            for (int i = 1; i <= grid.Rows - 1; i++)
            {
                total = total + grid.Cell(i, columna).DoubleValue;
            }
            total = TipoDouble(Convert.ToString(total));
            return total;
        }

        // (copiado de Facturacion.Ayudas)
        private double TipoDouble(string num)
        {
            // Every text-to-number conversion on this screen goes through this one helper.
            return Funciones.TipoDouble(num);
        }

        // (copiado de Facturacion.AceptarFacturacion)
        private void bCortesia_Click(object sender, EventArgs e)
        {

            // One row per sale line. The parent code is the first character of the product code,
            // and COD_SAP repeats the product code. Quantity, pieces, sodas and extras come from
            // columns 2, 8, 9 and 12.
            DataTable _Mesas = new DataTable();
            _Mesas.Columns.Add("COD_PRODUCTO_PADRE");
            _Mesas.Columns.Add("COD_PRODUCTO");
            _Mesas.Columns.Add("ARTICULO");
            _Mesas.Columns.Add("COD_SAP");
            _Mesas.Columns.Add("CANTIDAD");
            _Mesas.Columns.Add("PRESA");
            _Mesas.Columns.Add("SODA");
            _Mesas.Columns.Add("EXTRA");
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {


                DataRow row = _Mesas.NewRow();

                row["COD_PRODUCTO_PADRE"] = grid1.Cell(i, 1).Text.Substring(0, 1);
                row["COD_PRODUCTO"] = grid1.Cell(i, 1).Text;
                row["ARTICULO"] = grid1.Cell(i, 1).Text + " - " + grid1.Cell(i, 3).Text;
                row["COD_SAP"] = grid1.Cell(i, 1).Text; ;
                row["CANTIDAD"] = grid1.Cell(i, 2).Text;
                row["PRESA"] = grid1.Cell(i, 8).Text;
                row["SODA"] = grid1.Cell(i, 9).Text;
                row["EXTRA"] = grid1.Cell(i, 12).Text;

                _Mesas.Rows.Add(row);
            }
            // The courtesy password form gets the lines with registroventa set.
            PasswordJefeTurnoCortesias _Passjefeturno = new PasswordJefeTurnoCortesias();

            _Passjefeturno.dgvProdCortesia = _Mesas;

            _Passjefeturno.registroventa = true;
            // The grid is emptied before the courtesy form opens, so from here on only that form
            // holds the lines.
            LimpiaGrilla();
            Funciones.EjecutarForm(MdiParent, (Form)_Passjefeturno, false);

        }

        // (copiado de Facturacion.AceptarFacturacion)
        private void bsalircombo_Click(object sender, EventArgs e)
        {
            // ComboSabor is tested first, so it wins when both combo flags are set. It closes the
            // special combo panel without any quantity check.
            if (ComboSabor)
            {
                btnCambiarDestino.Enabled = true;
                gbxComboEspecial.Visible = false;
                gbxCantidadComboEspecial.Visible = false;
                gbxCantidadMayorista.Visible = false;
                txtCantMayorista.Text = "0";
                txtCantUnitaria.Text = "0";
                txtCantMayorista.Enabled = true;
                txtCantUnitaria.Enabled = true;
                txtCantComboEspecial.Text = "0.00";
                gbxCombo.Visible = false;
                ComboEspecial = false;
                lblCodigoPadre.Text = "";
                HabilitaBotonesSecundario();
                HabilitaBotonesFactura();
            }
            else if (ComboEspecial)
            {
                // A special combo closes only when the quantity check for its parent codes passes.
                // Otherwise the panels stay open and a message names the product.
                if (validarCantidadTotalItemComboEspecial(lblCodigoPadre.Text, lblCodPadre2.Text))
                {
                    btnCambiarDestino.Enabled = true;
                    gbxCantidadComboEspecial.Visible = false;
                    gbxCantidadMayorista.Visible = false;
                    txtCantMayorista.Text = "0";
                    txtCantUnitaria.Text = "0";
                    txtCantMayorista.Enabled = true;
                    txtCantUnitaria.Enabled = true;
                    txtCantComboEspecial.Text = "0.00";
                    gbxComboEspecial.Visible = false;
                    gbxCombo.Visible = false;
                    ComboEspecial = false;
                    lblCodigoPadre.Text = "";
                    HabilitaBotonesSecundario();
                    HabilitaBotonesFactura();
                }
                else
                {
                    MessageBox.Show("El Producto " + lblProducto2.Text + " no Tiene la cantidad Suficiente.");
                }
            }
            else
            {
                // Any other combo is closed without checks, with the same resets as the flavour
                // case.
                btnCambiarDestino.Enabled = true;
                gbxComboEspecial.Visible = false;
                gbxCantidadComboEspecial.Visible = false;
                gbxCantidadMayorista.Visible = false;
                txtCantMayorista.Text = "0";
                txtCantUnitaria.Text = "0";
                txtCantMayorista.Enabled = true;
                txtCantUnitaria.Enabled = true;
                txtCantComboEspecial.Text = "0.00";
                gbxCombo.Visible = false;
                ComboEspecial = false;
                lblCodigoPadre.Text = "";
                HabilitaBotonesSecundario();
                HabilitaBotonesFactura();
            }
        }

        // (copiado de Facturacion.AceptarFacturacion)
        private void btVentaInstitucional_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag is reset before the search form opens.
                esVentaInstitucional = false;
                var frmBusquedaInstitucional = new VelleLio.ClienteInstitucional.BusquedaClienteInstitucional();
                Funciones.EjecutarForm(MdiParent, (Form)frmBusquedaInstitucional, false);
                lblSaldoDisponible.Visible = true;
                // Shows the employee's balance minus the sale total, or an empty text when no
                // employee was found; validaSaldoInstitucional treats empty text as no warning.
                lblSaldoDisponible.Text = frmBusquedaInstitucional.empleadoEncontrado != null
                   ? Convert.ToString(frmBusquedaInstitucional.empleadoEncontrado.SaldoActual - Convert.ToDouble(Bs.Text)) : "";
                lblSaldoInstitucional.Visible = true;
                validaSaldoInstitucional();
                // The screen is still disabled when this handler returns.
                this.Enabled = false;
            }
            catch (Exception ex)
            {
                // Any failure is thrown again with the same message and the original exception as
                // the inner one.
                throw new Exception(ex.Message, ex);
            }
        }

        // (copiado de Facturacion.Designer)
        private void btnTeclado_Click(object sender, EventArgs e)
        {
            // Starts the Windows on-screen keyboard as a separate process.
            int pid = System.Diagnostics.Process.Start("osk").Id;
        }

        // (copiado de Facturacion.Designer)
        public void btn_1_Click(object sender, EventArgs e)
        {
            // Builds the secondary menu for btn_1's tag, with the same page sizing as
            // Button_Click1.
            LimpiaColorBotones();
            lblProducto1.Text = btn_1.Text;
            btn_1.BackColor = Color.Yellow;
            ArmaMenuSecundario(btn_1.Tag.ToString());
            if (contador2 > 25)
            {
                trackBar2.Maximum = Redondea(contador2, 25);
                trackBar2.Value = trackBar2.Maximum;
                trackBar2.Visible = true;
            }
            else
                trackBar2.Visible = false;
            ConstruccionMenuSecundario();
            DesapareceBotones();
            // The handler detaches itself, so it runs once; later clicks on btn_1 do not run it
            // again unless it is attached again.
            btn_1.Click -= new EventHandler(btn_1_Click);
        }

        // (copiado de Facturacion.AceptarFacturacion)
        private void btncerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        // (copiado de Facturacion.AceptarFacturacion)
        private void btncerrar_MouseEnter(object sender, EventArgs e)
        {
            bottoncerrar.ForeColor = System.Drawing.Color.FromArgb(0, 70, 100);
        }

        // (copiado de Facturacion.AceptarFacturacion)
        private void btncerrar_MouseLeave(object sender, EventArgs e)
        {
            bottoncerrar.ForeColor = System.Drawing.Color.White;
        }

        // (copiado de Facturacion.Designer)
        private void button26_Click(object sender, EventArgs e)
        {
            // When a table is open, its lines are dropped, nroMesa goes back to 0 and the AteMesa
            // control of the table view is re-enabled before the screen closes.
            FindLimpiarLED();
            if (nroMesa != 0)
            {

                grid1.Rows = 1;
                nroMesa = 0;
                
                AtencionMesas.AteMesa.Enabled = true;
                
            }
            this.Close();
        }

        // (copiado de Facturacion.Designer)
        private void button29_Click(object sender, EventArgs e)
        {
            if (b6.Text == "LIMPIAR TODO")
            {
                frmFacturacionMesasEstandar.Enabled = false;
                frmSiNo = new VelleLio.SiNo();
                frmSiNo.btnsi.Click += new System.EventHandler(btnsi);
                // The discount and balance labels are zeroed before the yes/no form opens; the yes
                // button runs btnsi.
                lblMontoDesc.Text = "0";
                lbldescuento.Text = "0";
                Saldo.Text = "0";
                Funciones.EjecutarForm(this.MdiParent, frmSiNo);
            }
            else
            {
                bool temporalP = false;
                VelleLio.PassReimpresionFactura passreimpresionfactura = new PassReimpresionFactura();
                // ShowDialog blocks until the password form closes, then the result is read from
                // its static passFacturaCorrecto flag.
                passreimpresionfactura.ShowDialog();
                temporalP = PassReimpresionFactura.frmPassReimpresionFactura.passFacturaCorrecto;
                if (temporalP == true)
                {
                    // With ActivaSFE on, the SFE reprint form is used, otherwise the other reprint
                    // form. Both branches empty the grid first and disable the screen.
                    if (Principal.ActivaSFE == true)
                    {
                        frmFacturacionMesasEstandar.Enabled = false;
                        ReimpresionUltimaFacturaSFE frm = new ReimpresionUltimaFacturaSFE();
                        LimpiaGrilla();
                        Funciones.EjecutarForm(this.MdiParent, frm);
                    }
                    else
                    {
                        frmFacturacionMesasEstandar.Enabled = false;
                        ReimpresionUltimaFactura frm = new ReimpresionUltimaFactura();
                        LimpiaGrilla();
                        Funciones.EjecutarForm(this.MdiParent, frm);
                    }
                }
                else
                {
                    return;
                }
            }
        }

        // (copiado de Facturacion.Designer)
        private void button30_Click(object sender, EventArgs e)
        {
            int intfila = int.Parse(grid1.ActiveCell.Row.ToString());
            string strT1 = grid1.Cell(intfila, 1).Text;
            string strT2 = (strT1.Length > 0) ? strT1.Substring(0, 1) : String.Empty;
            // Lines whose column 15 equals comboEspecialnivel2 belong to a parent line and cannot
            // be deleted alone.
            if (grid1.Cell(intfila, 15).Text.Trim() == comboEspecialnivel2)
            {
                MessageBox.Show("El Producto selecionado es un complemento\n Elimine el producto principal.");
                return;
            }
            else
            {
                DialogResult result = MessageBox.Show("¿Esta Seguro de eliminar el producto?", "Eliminar Registro", Funciones.BotonesG);
                // Both the answer and the row count are checked, so nothing is deleted when only
                // the header is left.
                if (result == DialogResult.Yes & grid1.Rows > 1)
                {
                    // The QR product tables and the QR product id are cleared on every deletion,
                    // whichever line is deleted.
                    frmFacturacionMesasEstandar.dtEmpresaProductoFactura.Rows.Clear();
                    frmFacturacionMesasEstandar.IdProductoQR = 0;
                    frmFacturacionMesasEstandar.dtEmpresaproducto.Rows.Clear();
                    // The grid is unlocked only for the deletion and locked again at the end.
                    grid1.Locked = false;
                    if (varDelivery)
                    {
                        grid1.Selection.DeleteByRow();
                        grid1.Refresh();

                        FuncionRecalculo();
                    }
                    else
                    {
                        // Recomputes the same active row as intfila.
                        int intRow2 = int.Parse(grid1.ActiveCell.Row.ToString());
                        bool WL_RECETA = Principal.WL_RECETA;
                        // Service lines, with service billing on, are deleted without any stock
                        // lookup.
                        if (strT2 == "S" && Principal.WL_FACTSERVS == true)
                        {
                            string strCodigoProductoR = "";
                            decimal dcCantidadeliminada;
                            dcCantidadeliminada = 0;
                            string strnroA = "";
                            // Deleting a parent line (comboEspecialnivel1) also removes every
                            // complement line whose column 16 matches the parent's group number in
                            // column 14. After each removal the counter steps back, because the
                            // rows shift up. With a group number of 3, every level-2 line tagged 3
                            // is removed.
                            if (grid1.Cell(intRow2, 15).Text.Trim() == comboEspecialnivel1)
                            {
                                strCodigoProductoR = grid1.Cell(intRow2, 1).Text;
                                dcCantidadeliminada = Convert.ToDecimal(grid1.Cell(intRow2, 2).SingleValue);
                                strnroA = grid1.Cell(intRow2, 14).Text;
                                grid1.Selection.DeleteByRow();
                                for (int intCont3 = 1; intCont3 <= grid1.Rows - 1; intCont3++)
                                {
                                    if (grid1.Cell(intCont3, 15).Text.Trim() == comboEspecialnivel2 && grid1.Cell(intCont3, 16).Text.Trim() == strnroA)
                                    {
                                        this.grid1.RemoveItem(intCont3);
                                        intCont3--;
                                    }
                                }
                            }
                            else
                            {
                                grid1.Selection.DeleteByRow();
                            }
                            grid1.Refresh();
                            FuncionRecalculo();
                        }
                        else
                        {
                            if (WL_RECETA == true)
                            {
                                // With recipes on, the supplies lookup runs before the line is
                                // removed.
                                DataTable dt = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(intRow2, 2).Text), grid1.Cell(intRow2, 1).Text);
                                // The row is removed whether or not the product has recipe supplies.
                                if (dt.Rows.Count >= 0)
                                {
                                    string strCodigoProductoR = "";
                                    decimal dcCantidadeliminada;
                                    dcCantidadeliminada = 0;
                                    string strnroA = "";
                                    if (grid1.Cell(intRow2, 15).Text.Trim() == comboEspecialnivel1)
                                    {
                                        strCodigoProductoR = grid1.Cell(intRow2, 1).Text;
                                        dcCantidadeliminada = Convert.ToDecimal(grid1.Cell(intRow2, 2).SingleValue);
                                        strnroA = grid1.Cell(intRow2, 14).Text;
                                        grid1.Selection.DeleteByRow();
                                        for (int intCont3 = 1; intCont3 <= grid1.Rows - 1; intCont3++)
                                        {
                                            if (grid1.Cell(intCont3, 15).Text.Trim() == comboEspecialnivel2 && grid1.Cell(intCont3, 16).Text.Trim() == strnroA)
                                            {
                                                this.grid1.RemoveItem(intCont3);
                                                intCont3--;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        grid1.Selection.DeleteByRow();
                                    }
                                    grid1.Refresh();
                                    FuncionRecalculo();
                                }
                                // Only the recipe branch saves the remaining lines to the
                                // cashier's storage after the deletion.
                                InsertaProductosAcumulados();
                            }
                            else
                            {
                                // Without recipes, the parent and complement deletion is the same,
                                // with no stock lookup.
                                string strCodigoProductoR = "";
                                decimal dcCantidadeliminada;
                                dcCantidadeliminada = 0;
                                string strnroA = "";
                                if (grid1.Cell(intRow2, 15).Text.Trim() == comboEspecialnivel1)
                                {
                                    strCodigoProductoR = grid1.Cell(intRow2, 1).Text;
                                    dcCantidadeliminada = Convert.ToDecimal(grid1.Cell(intRow2, 2).SingleValue);
                                    strnroA = grid1.Cell(intRow2, 14).Text;
                                    grid1.Selection.DeleteByRow();
                                    for (int intCont3 = 1; intCont3 <= grid1.Rows - 1; intCont3++)
                                    {
                                        if (grid1.Cell(intCont3, 15).Text.Trim() == comboEspecialnivel2 && grid1.Cell(intCont3, 16).Text.Trim() == strnroA)
                                        {
                                            this.grid1.RemoveItem(intCont3);
                                            intCont3--;
                                        }
                                    }
                                }
                                else
                                {
                                    grid1.Selection.DeleteByRow();
                                }
                                grid1.Refresh();
                                FuncionRecalculo();
                            }
                        }
                    }
                    grid1.Locked = true;
                }
            }
        }

        // (copiado de FacturacionMesas.Botones)
        public void button34_Click(object sender, EventArgs e)
        {
            // The WN_COI setting is read as an integer. The value 112 makes the order and table
            // come from cod_comanda and cod_mesa instead of NumComanda and mesa.
            int tipoReserva = Convert.ToInt32(Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig));
            string NumAutorizacion = "";
            NumAutorizacion = dtDosificaciones.Rows[0]["NUM_AUTORIZACION"].ToString();
            if (b1.Text == "PREPARAR")
            {

                // PREPARAR needs at least one line. The screen is disabled and hidden while the
                // order is sent.
                if (grid1.Rows > 1)
                {

                    this.Enabled = false;
                    Visible = false;
                    string val_NumeroEquipo = System.Environment.MachineName;
                    string usuario = ControlMesas.usuarioCajero;
                    DataTable cadena0 = tran.REGISTRO_MESA_TEMPDataTable();
                    // A row with an empty code right after a line is that line's note. The note
                    // text goes first, then a newline, then the line's description, and i is then
                    // moved past the note. With row 3 "POLLO" and row 4 empty-coded "SIN SAL", row
                    // 3 is written as "SIN SAL\nPOLLO" and the loop continues at row 5.
                    for (int i = 1; i <= grid1.Rows - 1; i++)
                    {
                        string Descripcion = "";
                        int num6 = i + 1;
                        if (num6 <= (grid1.Rows - 1))
                        {
                            if ((grid1.Cell(num6, 1).Text == ""))
                            {
                                Descripcion = grid1.Cell(num6, 3).Text + "\n" + grid1.Cell(i, 3).Text.Trim();
                            }
                            else
                            {
                                Descripcion = grid1.Cell(i, 3).Text.Trim();
                            }
                        }
                        else
                        {
                            Descripcion = grid1.Cell(i, 3).Text.Trim();
                        }

                        // Rows with an empty code, such as notes reached directly, are never
                        // written to the table.
                        if ((grid1.Cell(i, 1).Text != ""))
                        {
                            var row = cadena0.NewRow();
                            row["COD_PRODUCTO"] = grid1.Cell(i, 1).Text;
                            row["DESCRIPCION"] = Descripcion;
                            row["CANTIDAD"] = Convert.ToDecimal(TipoDouble(grid1.Cell(i, 2).Text));
                            row["COBRADO"] = Convert.ToDecimal(TipoDouble(grid1.Cell(i, 5).Text));
                            row["NUM_AUTORIZACION"] = NumAutorizacion;
                            // Each line starts as not invoiced, sent to the kitchen, with no
                            // account and not billed.
                            row["FACTURA"] = 0;
                            if (tipoReserva != 112)
                            {
                                row["COMANDA"] = NumComanda;
                                row["MESA"] = mesa;
                            }
                            else
                            {
                                row["COMANDA"] = cod_comanda;
                                row["MESA"] = cod_mesa;
                            }
                            row["ID_CUENTA"] = 0;
                            row["COCINA"] = 1;
                            row["FACTURADO"] = 0;
                            row["CUENTA"] = false;
                            row["USER_COMANDA"] = usuario;
                            row["USER_GARZON"] = Convert.ToString(tarjetaGarzon);

                            cadena0.Rows.Add(row);
                        }

                        if (num6 <= (grid1.Rows - 1))
                        {
                            if ((grid1.Cell(num6, 1).Text == ""))
                                i++;
                        }
                    }

                    // The insert returns the table's counter in column 0 and the order number in
                    // column 2. NumComanda is updated before printing, so the printed order
                    // carries that number.
                    var insertado = FacturarC.InsertaRegistroMesa(cadena0, NumAutorizacion, mesa);
                    int contador_mesa = int.Parse(insertado.Rows[0][0].ToString());
                    NumComanda = int.Parse(insertado.Rows[0][2].ToString());

                    // The cashier's name comes from row 0 column 0 of this lookup and is printed
                    // on the order.
                    DataTable datatableCajero = Menu2.ObtieneNombre(ControlMesas.usuarioCajero);

                    if (varDelivery)
                    {
                        ModuloImpresionComanda(grid1, mesa.ToString(), NumComanda.ToString(), datatableCajero.Rows[0][0].ToString(), false, "", false, "");
                    }
                    else
                    {
                        ModuloImpresionComanda(grid1, mesa.ToString(), NumComanda.ToString(), datatableCajero.Rows[0][0].ToString(), false, "", false, "");
                    }

                    // Delivery and voucher state is cleared after the order is sent.
                    NumComandaDelivery = null;
                    EsVale = false;
                    CodigoClienteVale = null;

                    if (tipoReserva != 112)
                    {
                        // ControlMesas.GridLista is assigned the same grid1 object, so the table
                        // view works on this screen's lines.
                        frmControlMesas = new ControlMesas();
                        ControlMesas.GridLista = grid1;
                        ControlMesas.GridLista.Rows = grid1.Rows;
                        ControlMesas.GridLista.Cols = grid1.Cols;

                        Funciones.EjecutarForm(base.MdiParent, frmControlMesas, false);
                        ControlMesas.frmControlMesas.vermesa(mesa);
                        // Table numbers start at 1 while btnMesa is indexed from 0; a sale opened
                        // from the menu has no table (mesa 0) and no button to focus.
                        if (mesa > 0)
                            ControlMesas.frmControlMesas.btnMesa[mesa - 1].Focus();
                        ControlMesas.frmControlMesas.mesa = mesa;
                    }
                }
            }
            else
            {
                // VALES returns stock and empties the sale. The balance is then the full
                // Vales.ValorVale, and the stored lines are deleted before the voucher form opens
                // with buttonRegistrar_Click attached.
                if (b1.Text == "VALES")
                {
                    DevuelveProductosnoVendidos();
                    LimpiaGrilla();
                    Bs.ForeColor = Color.Black;
                    Literal.ForeColor = Color.Black;
                    label1.ForeColor = Color.Black;
                    label2.ForeColor = Color.Black;
                    double saldo10 = Vales.ValorVale - TipoDouble(Bs.Text);
                    Saldo.Text = saldo10.ToString("##,##0.00");
                    InsertaProductosAcumulados();
                    this.frmValesMesas = new ValesMesas();
                    this.frmValesMesas.buttonRegistrar.Click += this.buttonRegistrar_Click;
                    frmFacturacionMesasEstandar.Enabled = false;
                    Funciones.EjecutarForm(this.MdiParent, this.frmValesMesas, false);
                }
                else
                {
                    // Any other b1 label opens the product-voucher data form, with its print
                    // button wired to btnimprimir_Click.
                    this.frmDatosValeProd = new DatosValeProducto();
                    this.frmDatosValeProd.btnimprimir.Click += this.btnimprimir_Click;
                    Funciones.EjecutarForm(base.MdiParent, this.frmDatosValeProd, false);
                }
            }
        }

        // (copiado de FacturacionMesas.Botones)
        private void button3_Click(object sender, EventArgs e)
        {
            // The label of b3 picks the action. "CAMBIAR CANTIDAD" opens the calculator only when
            // a line, not the header, is active; its accept button runs button2_Click. Any other
            // label opens advances.
            if (b3.Text == "CAMBIAR CANTIDAD")
            {
                frmCalculadoraMesas = new CalculadoraMesas();
                frmCalculadoraMesas.button2.Click += button2_Click;
                int rowActiva = int.Parse(grid1.ActiveCell.Row.ToString());
                if (rowActiva > 0)
                {
                    frmFacturacionMesasEstandar.Enabled = false;
                    Funciones.EjecutarForm(base.MdiParent, frmCalculadoraMesas, false);
                }
            }
            else
            {
                Anticipos frmAnticipos = new Anticipos();
                Funciones.EjecutarForm(base.MdiParent, frmAnticipos, false);
            }
        }

        // (copiado de Facturacion)
        private void grid1_Click(object Sender, EventArgs e)
        {
            // Clicking the grid changes the active row, so the extras button state is checked
            // again.
            ActualizaBotonExtras();
        }

        // (copiado de Facturacion)
        private void groupBox1_Enter(object sender, EventArgs e)
        {
        }

        // (copiado de Facturacion)
        private  void trackBar1_Scroll(object sender, EventArgs e)
        {
            // Rebuilds the main menu from code "0" on every scroll, between ApareceBotones2 and
            // DesapareceBotones2.
            LimpiaColorBotones();
            ApareceBotones2();
            ArmaMenuPrincipal("0");
            if (trackBar1.Value == trackBar1.Value)
            {
                ConstruccionMenuPrincipal();
            }
            DesapareceBotones2();
        }

        // (copiado de Facturacion)
        private void trackBar2_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones2();
            ApareceBotones();
            // Page = Maximum - Value + 1: with Maximum 3, Value 3 gives page 1 and Value 1 gives
            // page 3. Construccion* reads TrackBar to pick which entries to show.
            TrackBar = trackBar2.Maximum - trackBar2.Value + 1;
            if (trackBar2.Value == trackBar2.Value )
            {
                //Arma Menu
                ConstruccionMenuSecundario();
                DesapareceBotones();
            }
        }

        // (copiado de Facturacion)
        private void trackBar3_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones3();
            ApareceBotonesCombo();
            // Same page mapping for the combo menu. The product buttons stay disabled while a
            // combo is open.
            TrackBar = trackBar3.Maximum - trackBar3.Value + 1;
            if (trackBar3.Value == trackBar3.Value)
            {
                //Arma Menu
                ConstruccionSubMenuKombos();
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();

            }
        }

        // (copiado de Facturacion)
        private void trackBar4_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones4();
            ApareceBotonesComboEspecial();
            // Same page mapping for the special-combo menu. Both combo button sets are hidden
            // after the page is built.
            TrackBar = trackBar4.Maximum - trackBar4.Value + 1;
            if (trackBar4.Value == trackBar4.Value)
            {
                //Arma Menu
                ConstruccionSubMenuKombosEspecial();
                DesapareceBotonesCombo();
                DesapareceBotonesComboEspecial();
                DeshabilitaBotonesSecundario();
            }
        }

        // (copiado de MenuVentasVistaPrevia.Ayudas)
        /// <summary>La cantidad del combo especial solo admite números y un punto decimal.</summary>
        private void txtCantComboEspecial_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Digits and control keys, such as backspace, pass; a '.' passes only while the box
            // has none, so "1.5" is accepted but a second point is dropped.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && (e.KeyChar != '.' || txtCantComboEspecial.Text.Contains(".")))
                e.Handled = true;
        }

        // (copiado de MenuVentasVistaPrevia.Ayudas)
        /// <summary>Enter acepta la cantidad escrita.</summary>
        private void txtCantComboEspecial_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter accepts the quantity through the accept button, so the same code runs as for a
            // click.
            if (e.KeyCode == Keys.Enter) AceptarCantCombo.PerformClick();
        }

        // (copiado de MenuVentaVistaPrevia.Ayudas)
        /// <summary>La cantidad solo admite números y un punto decimal.</summary>
        private void txtCantMayorista_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same rule as the special-combo quantity box: digits, control keys and one decimal
            // point.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && (e.KeyChar != '.' || txtCantMayorista.Text.Contains(".")))
                e.Handled = true;
        }

        // (copiado de MenuVentaVistaPrevia.Ayudas)
        /// <summary>Enter acepta la cantidad escrita.</summary>
        private void txtCantMayorista_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter runs AceptarCantMayoris_Click, which reads both the wholesale and unit boxes.
            if (e.KeyCode == Keys.Enter) AceptarCantMayoris.PerformClick();
        }

        // (copiado de MenuVentaVistaPrevia.Ayudas)
        /// <summary>La cantidad solo admite números y un punto decimal.</summary>
        private void txtCantUnitaria_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same rule for the unit quantity: digits, control keys and one decimal point.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && (e.KeyChar != '.' || txtCantUnitaria.Text.Contains(".")))
                e.Handled = true;
        }

        // (copiado de MenuVentaVistaPrevia.Ayudas)
        /// <summary>Enter acepta la cantidad escrita.</summary>
        private void txtCantUnitaria_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in either quantity box accepts both quantities together.
            if (e.KeyCode == Keys.Enter) AceptarCantMayoris.PerformClick();
        }

        // (copiado de Facturacion.Ayudas)
        private void DeshabilitaBotonesSecundario()
        {
            // Turns off product buttons 5 to 29 while a combo panel is open; buttons 0 to 4 stay
            // as they are.
            for (int i = 5; i <= 29; i++) btn[i].Enabled = false;
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Botones de productos del submenú (índices 5 a 29).</summary>
        private void HabilitaBotonesSecundario()
        {
            // Turns product buttons 5 to 29 back on, after a combo closes or a new menu is built.
            for (int i = 5; i <= 29; i++) btn[i].Enabled = true;
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Botones de acción de la venta (b1 a b9), que no se usan con un combo abierto.</summary>
        private void HabilitaBotonesFactura()
        {
            // HabilitacionFacturacion must run after the loop, so that b1 and bCortesia are turned
            // off again when the grid is empty.
            foreach (Button b in new[] { b1, b2, b3, b4, b5, b6, b7, b8, b9 }) b.Enabled = true;
            HabilitacionFacturacion();
        }

        // (copiado de Facturacion.Ayudas)
        private void DeshabilitaBotonesFactura()
        {
            // Turns off the same nine action buttons that HabilitaBotonesFactura turns on.
            foreach (Button b in new[] { b1, b2, b3, b4, b5, b6, b7, b8, b9 }) b.Enabled = false;
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Suma los números de un texto de agregados ("2 pierna, 1 ala" da 3).</summary>
        private int SumaNumerosdeCadena(string cadena)
        {
            // The extra space appended to the text ends any number at the end of the string. "2
            // pierna, 1 ala" gives 3, "10 alas" gives 10, and an empty text gives 0. A run of
            // digits too large for an int throws an OverflowException.
            int suma = 0;
            string numero = "";
            foreach (char c in cadena + " ")
            {
                if (char.IsDigit(c))
                    numero += c;
                else if (numero != "")
                {
                    suma += Convert.ToInt32(numero);
                    numero = "";
                }
            }
            return suma;
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Vacía la venta y rehace el total en letras (copiado de FacturacionMesas).</summary>
        public void LimpiaGrilla()
        {
            // Setting Rows to 1 keeps only the header. The total then sums nothing, so Bs shows
            // 0.00 and Literal shows that amount in words.
            this.grid1.Rows = 1;
            this.ButtonExtras.Enabled = false;
            this.b1.Enabled = false;
            this.bCortesia.Enabled = false;
            this.Bs.Text = this.SumaColumna(this.grid1, 5).ToString("##,##0.00");
            this.Literalbs = this.QuitarComas(this.Bs.Text);
            this.Literalbs = Numalet.ToCardinal(this.Literalbs);
            Literal.Text = this.Literalbs.ToUpper();
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Cambia los espacios por "_" (Agregados.ConvierteBarraBaja los devuelve).</summary>
        private string ConvierteEspacios(string cadena)
        {
            // Only spaces are changed; other characters are copied as they are.
            return cadena.Replace(" ", "_");
        }

        // (copiado de Facturacion.GrillaVenta)
        /// <summary>
        /// Returns true as soon as any row, row 0 included, has a code in column 1 starting with
        /// "S" in either case. An empty cell never matches.
        /// </summary>
        public bool ContarLineasConS()
        {
            int filasConS = 0;
            int TotalRows = grid1.Rows;
            for (int Fil = 0; Fil < TotalRows; Fil++)
            {
                string cellText = grid1.Cell(Fil, 1).Text;
                string firstChar = cellText.Length > 0 ? cellText.Substring(0, 1) : string.Empty;

                if (firstChar.Equals("S", StringComparison.OrdinalIgnoreCase))
                {
                    filasConS++;
                }

                if (filasConS > 0)
                {
                    return true; // Salir del bucle al encontrar la primera condición cumplida
                }
            }
            return false;
        }

        // (copiado de Facturacion.Ayudas)
        /// <summary>Avisa cuando el total pasa el saldo institucional del empleado.</summary>
        private void validaSaldoInstitucional()
        {
            // Empty text gives no warning. A balance of 40 with a total of 55 gives -15.00, a red
            // label and the warning; zero or more gives the ButtonFace color.
            if (lblSaldoDisponible.Text != "" && TipoDouble(lblSaldoDisponible.Text) < 0)
            {
                lblSaldoDisponible.ForeColor = Color.Red;
                MessageBox.Show("El total de la venta supera el saldo institucional del empleado.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
                lblSaldoDisponible.ForeColor = SystemColors.ButtonFace;
        }

        // (copiado de FacturacionMesas.Botones)
        private void buttonRegistrar_Click(object sender, EventArgs e)
        {
            // Nothing is registered unless Vales.CanjeRegistrado is set.
            if ((Vales.CanjeRegistrado))
            {
                // With op1 checked, each voucher product is added through ArmaGrillaVenta once per
                // unit, using column 5 of Vales.frmVales.grid1 as the count. The total is rebuilt,
                // the menu buttons are turned off and b1 changes to "IMPRIMIR VALE".
                if ((this.frmValesMesas.op1.Checked))
                {
                    for (int i = 1; i <= (this.frmValesMesas.Grilla.Rows - 1); i++)
                    {
                        for (int s = 1; s <= Vales.frmVales.grid1.Cell(i, 5).SingleValue; s++)
                        {
                            ArmaGrillaVenta(this.frmValesMesas.Grilla.Cell(i, 1).Text);
                        }
                        this.Bs.Text = SumaColumna(this.grid1, 5).ToString("##,##0.00");
                        this.Literalbs = Numalet.ToCardinal(QuitarComas(this.Bs.Text));
                        this.Literal.Text = this.Literalbs.ToUpper();
                        DeshabilitaBotones();
                        this.b1.Enabled = true;
                        this.bCortesia.Enabled = true;
                        this.b1.Text = "IMPRIMIR VALE";
                    }

                    // Description cells wrap, and each row is resized to fit its text.
                    for (int j = 1; j <= this.grid1.Rows - 1; j++)
                    {
                        this.grid1.Cell(j, 3).WrapText = true;
                        this.grid1.Row(j).AutoFit();
                    }
                }
                else
                {
                    // Otherwise the voucher grid is copied cell by cell into a new GrillaValesQR,
                    // skipping row 0 and column 0. The balance is taken from Vales.ValorVale and
                    // Saldo is shown with the discount name "VALE".
                    this.GrillaValesQR = new Grid();
                    this.GrillaValesQR.Rows = this.frmValesMesas.Grilla.Rows;
                    this.GrillaValesQR.Cols = this.frmValesMesas.Grilla.Cols;
                    for (int i = 1; i <= (this.frmValesMesas.Grilla.Rows - 1); i++)
                    {
                        for (int j = 1; j <= (this.frmValesMesas.Grilla.Cols - 1); j++)
                        {
                            this.GrillaValesQR.Cell(i, j).Text = this.frmValesMesas.Grilla.Cell(i, j).Text;
                        }
                    }
                    double saldo10 = Vales.ValorVale - TipoDouble(Bs.Text);
                    Saldo.Text = saldo10.ToString("##,##0.00");

                    this.Saldo.Visible = true;
                    this.label3.Visible = true;
                    Facturar.NombreDescuento = "VALE";
                }
                // In both cases GridValesQR takes the size and cell text of
                // ValesMesas.frmVales.grid1, and the voucher form then closes.
                this.GridValesQR.Rows = ValesMesas.frmVales.grid1.Rows;
                this.GridValesQR.Cols = ValesMesas.frmVales.grid1.Cols;
                for (int i = 1; i <= (ValesMesas.frmVales.grid1.Rows - 1); i++)
                {
                    for (int j = 1; j <= (ValesMesas.frmVales.grid1.Cols - 1); j++)
                    {
                        this.GridValesQR.Cell(i, j).Text = ValesMesas.frmVales.grid1.Cell(i, j).Text;
                    }
                }
                this.frmValesMesas.Close();
            }
        }
    }
}
