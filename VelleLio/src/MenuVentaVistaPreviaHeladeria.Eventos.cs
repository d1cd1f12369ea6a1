/*
 * Runs the ice-cream sale screen's button and grid events. A product button click queries Menu3 to
 * classify the code as a flavor, level, special or plain combo, or a single product. Combos open
 * paged sub-menus. A single product must be registered, active and priced before it is added to
 * grid1, whose row 0 is the header and whose data starts at row 1. Other handlers delete lines,
 * returning ingredients to stock when recipes are on, and open the extras window. They also load
 * post-pay orders, print a voucher invoice and switch the option buttons. button34_Click must fill
 * dtDosificaciones before ImprimeFacturaVale reads it. varDelivery selects the delivery grid
 * variants throughout.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using DataAccessLayer;
using System.Management;
using FlexCell;
using System.Security;
using System.Diagnostics;
using Microsoft.PointOfService;

namespace VelleLio
{
    public partial class MenuVentaVistaPreviaHeladeria : Form
    {
        #region EVENTOS
        /// <summary>
        /// The button's Tag carries the product code. Four lookups run in a fixed order: combo,
        /// special combo, level, flavors. The branches then take the first match in this order:
        /// flavor, level, special combo, plain combo, and otherwise a single product.
        /// </summary>
        private void Button_Click2(object sender, EventArgs e)
        {
            // Clears the highlight left on the previously pressed button, so only the clicked one
            // shows yellow.
            LimpiaColorBotones2();
            ((Button)sender).BackColor = Color.Yellow;
            string tagget = ((Button)sender).Tag.ToString();
            // Only the first cell of the first row is read. With no rows, esCombo stays empty and
            // the plain-combo branch cannot be taken.
            DataTable combo = Menu3.ObtieneComboMenuVentasHeladeria(tagget);
            string esCombo = "";
            if (combo.Rows.Count > 0)
            {
                esCombo = Convert.ToString(combo.Rows[0][0]);
                // The three combo flags are reset only when this lookup returns a row. Otherwise
                // they keep the values from the previous click until the later lookups overwrite
                // them.
                ComboEspecial = false;
                ComboNivel = false;
                ComboSabor = false;
            }

            DataTable comboEspecial = Menu3.ObtieneComboEspecialMenuVentas(tagget);
            bool agregarCantCombo = false;
            if (comboEspecial.Rows.Count > 0)
            {
                // The flag comes back as a number: 0 becomes false and any other integer becomes
                // true. The same conversion is used for the level and flavor lookups.
                agregarCantCombo = Convert.ToBoolean(Convert.ToInt32(comboEspecial.Rows[0][0]));
                ComboEspecial = Convert.ToBoolean(agregarCantCombo);

                //ESTE IF CONCATENARA EL CODIGO CUANDO SEA MITAD Y MITAD
                if (ComboEspecial)
                {
                    // The code that is validated and sold is the one returned by ArmaTablaconDatos
                    // for this Tag, not the raw Tag.
                    string codigoPadreConcatenado = ArmaTablaconDatos(((Button)sender).Tag.ToString());
                    DataTable dtProdConcat = Menu3.VerificaProductoExiste(codigoPadreConcatenado);
                    // Validation chain: the existence query must return "1" in its first cell. The
                    // active and price checks pass only when their result has exactly one column.
                    // A second column carries the product name shown in the message. Any failure
                    // returns at once, so no combo panel opens.
                    if (dtProdConcat.Rows[0][0].ToString() == "1")
                    {
                        DataTable dtProdActivo = Menu3.VerificaProductoActivo(codigoPadreConcatenado);
                        if (dtProdActivo.Columns.Count == 1)
                        {
                            DataTable dtVerificaPrecio = Menu3.VerificaProductoSinPrecio(codigoPadreConcatenado);
                            if (dtVerificaPrecio.Columns.Count == 1)
                            {
                                // While this quantity box is visible, the combo group boxes opened
                                // below are disabled, so the quantity has to be entered first.
                                gbxCantidadComboEspecial.Visible = true;
                                txtCantComboEspecial.Focus();

                                if (varDelivery)
                                    ArmaGrillaVentaDeliveryComboEspecial(codigoPadreConcatenado, tagget);
                                else
                                    ArmaGrillaVentaComboEspecial(codigoPadreConcatenado, tagget);

                                // Remaining voucher balance is the voucher value minus the running
                                // total in Bs. For example, 100 - 35.5 gives 64.5, shown as
                                // "64.50".
                                double SaldoCombo = Vales.ValorVale - TipoDouble(Bs.Text);
                                Saldo.Text = SaldoCombo.ToString("##,##0.00");
                            }
                            else
                            {
                                MessageBox.Show("El Producto " + codigoPadreConcatenado + " - " + dtVerificaPrecio.Rows[0][1].ToString() + " No tiene PRECIO." + "\nComuniquese con CENTRAL para Solucionar el Problema.");
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show("El Producto " + codigoPadreConcatenado + " - " + dtProdActivo.Rows[0][1].ToString() + " no esta ACTIVO para su Venta." + "\n Comuniquese con CENTRAL para Solucionar el Problema.");
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("El Producto " + codigoPadreConcatenado + " - " + ((Button)sender).Text.ToString() + " no esta REGISTRADO para su Venta." + "\n Comuniquese con CENTRAL para Solucionar el Problema.");
                        return;
                    }
                }
            }

            // Same 0 or non-zero conversion as the special combo flag. A missing row leaves
            // tieneNivel false.
            DataTable comboNivel = Menu3.ObtieneComboNivelMenuVentas(tagget);
            bool tieneNivel = false;
            if (comboNivel.Rows.Count > 0)
            {
                tieneNivel = Convert.ToBoolean(Convert.ToInt32(comboNivel.Rows[0][0]));
                ComboNivel = Convert.ToBoolean(tieneNivel);
            }

            DataTable comboSabores = Menu3.ObtieneComboSaboresMenuVentas(tagget);
            bool tieneSabor = false;
            if (comboSabores.Rows.Count > 0)
            {
                tieneSabor = Convert.ToBoolean(Convert.ToInt32(comboSabores.Rows[0][0]));
                ComboSabor = Convert.ToBoolean(tieneSabor);
            }

            // Only the single-product branch at the end fills this code.
            string codigoPadre = "";
            if (tieneSabor)
            {
                // Flavor branch: shows both combo panels and locks the destination change until
                // the combo is finished.
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = tagget;
                gbxCombo.Visible = true;
                gbxComboEspecial.Visible = true;
                btnCambiarDestino.Enabled = false;

                if (gbxCantidadComboEspecial.Visible == true)
                {
                    gbxCombo.Enabled = false;
                    gbxComboEspecial.Enabled = false;
                }

                ApareceBotonesComboEspecial();

                // The counter starts at 1 and ArmaSubMenuKombosEspecial leaves it at the value
                // checked next. Above 4 means more than one page of the special panel, so the
                // paging bar is shown.
                contador4 = 1;
                ArmaSubMenuKombosEspecial(tagget);
                if (contador4 > 4)
                {
                    trackBar4.Maximum = Redondea(contador4, 4);
                    // The bar ends at its Maximum. In the trackBar2 handler below, Value ==
                    // Maximum maps to page 1, so the panel opens on its first page.
                    trackBar4.Value = 1;
                    trackBar4.Value = trackBar4.Maximum;
                    trackBar4.Visible = true;
                }
                else
                    trackBar4.Visible = false;
                ConstruccionSubMenuKombosEspecial();
                DesapareceBotonesComboEspecial();

                ApareceBotonesCombo();
                DeshabilitaBotonesFactura();

                contador3 = 1;
                // These three branches pass an empty code to ArmaSubMenuKombos. Only the
                // plain-combo branch passes the clicked code.
                ArmaSubMenuKombos("");
                // The regular combo panel pages by 9 buttons, so a count above 9 needs the bar.
                if (contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(contador3, 9);
                    trackBar3.Value = 1;
                    trackBar3.Value = trackBar3.Maximum;
                    trackBar3.Visible = true;
                }
                else
                    trackBar3.Visible = false;
                ConstruccionSubMenuKombos();
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();
            }
            else if (tieneNivel)
            {
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = tagget;
                gbxCombo.Visible = true;
                gbxComboEspecial.Visible = true;
                btnCambiarDestino.Enabled = false;

                if (gbxCantidadComboEspecial.Visible == true)
                {
                    gbxCombo.Enabled = false;
                    gbxComboEspecial.Enabled = false;
                }

                ApareceBotonesComboEspecial();

                contador4 = 1;
                ArmaSubMenuKombosEspecial(tagget);
                if (contador4 > 4)
                {
                    trackBar4.Maximum = Redondea(contador4, 4);
                    trackBar4.Value = 1;
                    trackBar4.Value = trackBar4.Maximum;
                    trackBar4.Visible = true;
                }
                else
                    trackBar4.Visible = false;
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
                    trackBar3.Visible = false;
                ConstruccionSubMenuKombos();
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();
            }
            else if (agregarCantCombo)
            {
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = tagget;
                gbxCombo.Visible = true;
                gbxComboEspecial.Visible = true;
                btnCambiarDestino.Enabled = false;

                if (gbxCantidadComboEspecial.Visible == true)
                {
                    gbxCombo.Enabled = false;
                    gbxComboEspecial.Enabled = false;
                }

                ApareceBotonesComboEspecial();

                contador4 = 1;
                ArmaSubMenuKombosEspecial(tagget);
                if (contador4 > 4)
                {
                    trackBar4.Maximum = Redondea(contador4, 4);
                    trackBar4.Value = 1;
                    trackBar4.Value = trackBar4.Maximum;
                    trackBar4.Visible = true;
                }
                else
                    trackBar4.Visible = false;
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
                    trackBar3.Visible = false;
                ConstruccionSubMenuKombos();
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();
            }
            else if (esCombo == "True")
            {
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = tagget;
                ApareceBotonesCombo();
                DeshabilitaBotonesFactura();
                gbxCombo.Visible = true;
                trackBar3.Value = 1;
                contador3 = 1;
                ArmaSubMenuKombos(tagget);
                if (contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(contador3, 9);
                    trackBar3.Value = 1;
                    trackBar3.Value = trackBar3.Maximum;
                    trackBar3.Visible = true;
                }
                else
                    trackBar3.Visible = false;
                // Resets the current page to 1 before the panel is built, so the first page is
                // shown.
                TrackBar = 1;
                ConstruccionSubMenuKombos();
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();
            }
            else
            {
                // Single product: it goes through the same exists, active and priced checks as the
                // special combo, using the code from ArmaTablaconDatos.
                codigoPadre = ArmaTablaconDatos(((Button)sender).Tag.ToString());
                DataTable dtProdCodigoPadre = Menu3.VerificaProductoExiste(codigoPadre);
                // Reads Rows[0] directly, so the existence query has to return at least one row.
                if (dtProdCodigoPadre.Rows[0][0].ToString() == "1")
                {
                    DataTable dtProdActivo = Menu3.VerificaProductoActivo(codigoPadre);
                    if (dtProdActivo.Columns.Count == 1)
                    {
                        DataTable dtVerificaPrecio = Menu3.VerificaProductoSinPrecio(codigoPadre);
                        if (dtVerificaPrecio.Columns.Count == 1)
                        {
                            if (varDelivery)
                                ArmaGrillaVentaDelivery(codigoPadre);
                            else
                            { 
                                // With detail pricing on and the product active for it (one-column
                                // result), a quantity box is opened and no grid row is added here.
                                // Otherwise the product goes straight to the grid.
                                if (precioDetalle == true)
                                {
                                    DataTable productosActivosPrecioDetalle = Menu3.VerificaActivoPrecioDetalle(codigoPadre);
                                    if (productosActivosPrecioDetalle.Columns.Count == 1)
                                    {
                                        gbxCantidadMayorista.Visible = true;
                                        txtCantMayorista.Focus();
                                        txtCantMayorista.SelectAll();    

                                        lblCodigoProductoDetalle.Text = codigoPadre;
                                        lblProductoDetalle.Text = ((Button)sender).Text.Trim();

                                        DataTable Cantidad_unidades = Menu3.ObtenerDetalle(codigoPadre);

                                        // Each row overwrites the label, so only the last row's
                                        // units are shown, in the form "CANT1 UNI1 - CANT2 UNI2",
                                        // for example "2 A - 24 B".
                                        foreach (DataRow row in Cantidad_unidades.Rows)
                                        {
                                            lblDetalle.Text = row["CANT1"].ToString().Trim() + " " + row["UNI1"].ToString().Trim() + " - " +
                                                              row["CANT2"].ToString().Trim() + " " + row["UNI2"].ToString().Trim(); 
                                        }
                                    }
                                    else
                                    {
                                        gbxCantidadMayorista.Visible = false;
                                        ArmaGrillaVenta(codigoPadre);
                                    }
                                       
                                }
                                else
                                {
                                    gbxCantidadMayorista.Visible = false;
                                    ArmaGrillaVenta(codigoPadre);
                                }

                            }
                            // Runs after every accepted product in this branch, including when
                            // only the quantity box was opened.
                            double Saldo1 = Vales.ValorVale - TipoDouble(Bs.Text);
                            Saldo.Text = Saldo1.ToString("##,##0.00");

                        }
                        else
                        {
                            MessageBox.Show("El Producto " + codigoPadre + " - " + dtVerificaPrecio.Rows[0][1].ToString() + " No tiene PRECIO." + "\nComuniquese con CENTRAL para Solucionar el Problema.");
                        }
                    }
                    else
                    {
                        MessageBox.Show("El Producto " + codigoPadre + " - " + dtProdActivo.Rows[0][1].ToString() + " no esta ACTIVO para su Venta." + "\n Comuniquese con CENTRAL para Solucionar el Problema.");
                    }
                }
                else
                {
                    MessageBox.Show("El Producto " + codigoPadre + " - " + ((Button)sender).Text.ToString() + " no esta REGISTRADO para su Venta." + "\n Comuniquese con CENTRAL para Solucionar el Problema.");
                }
            }
        }

        /// <summary>
        /// Maps the bar to a page number counted from the top: with Maximum 3, Value 3 gives page 1
        /// and Value 1 gives page 3. The secondary menu is then rebuilt for that page.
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
        // BOTON TECLADO
        private void btnTeclado_Click(object sender, EventArgs e)
        {
            // Starts the Windows on-screen keyboard ("osk") as a separate process.
            int h = System.Diagnostics.Process.Start("osk").Id;
        }
        /// <summary>
        /// Deletes the active grid line after a Yes answer. Rows &gt; 1 requires at least one data
        /// row below the header. The non-short-circuit &amp; evaluates both sides.
        /// </summary>
        private void button30_Click(object sender, EventArgs e)
        {
            var result = MessageBox.Show("¿Esta Seguro de eliminar el producto?", "Eliminar Registro", Funciones.BotonesG);
            if (result == DialogResult.Yes & grid1.Rows > 1)
            {

                // The grid is unlocked only for the deletion and locked again at the end of this
                // block.
                grid1.Locked = false;

                if (varDelivery)
                {
                    // Delivery sales remove the selected line with no stock or combo handling.
                    grid1.Selection.DeleteByRow();
                    grid1.Refresh();
                    FuncionRecalculo();
                }
                else
                {
                    int indexRow = int.Parse(grid1.ActiveCell.Row.ToString());
                    // The WL_RECETA setting decides whether ingredient stock is handed back for
                    // the deleted line.
                    bool recetasActivas = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                    if (recetasActivas)
                    {
                        // Looks up ingredients for the line's quantity (column 2) and code (column
                        // 1). If there are any, the same amounts go back to stock. A false result
                        // stops the whole deletion before any row is removed.
                        DataTable InsumosCantidadesNecesarias = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(indexRow, 2).Text), grid1.Cell(indexRow, 1).Text);
                        if (InsumosCantidadesNecesarias.Rows.Count > 0)
                        {
                            bool incrementoInsumoStock = Menu3.IncrementainsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(indexRow, 2).Text), grid1.Cell(indexRow, 1).Text);
                            if (!incrementoInsumoStock) return;
                        }
                            string codigoProductoPadre = "";
                            decimal CantidadProductoPadre;
                            CantidadProductoPadre = 0;
                            string codigoComboEspecial = "";
                            // Column 15 holds the combo level marker and column 14 the combo code
                            // shared by a parent and its children. Deleting a level-1 parent also
                            // removes every level-2 row with the same combo code.
                            if (grid1.Cell(indexRow, 15).Text.Trim() == comboEspecialnivel1)
                            {
                                codigoProductoPadre = grid1.Cell(indexRow, 1).Text;
                                CantidadProductoPadre = (decimal)grid1.Cell(indexRow, 2).SingleValue;
                                codigoComboEspecial = grid1.Cell(indexRow, 14).Text;
                                grid1.Selection.DeleteByRow();
                                // After RemoveItem(f) the following rows move up one place, so f--
                                // makes the loop look at the same index again. For example, with
                                // children at rows 3 and 4, removing row 3 moves row 4 to 3, and
                                // it is checked next.
                                for (int f = 1; f <= grid1.Rows - 1; f++)
                                {
                                    if (grid1.Cell(f, 15).Text.Trim() == comboEspecialnivel2 && grid1.Cell(f, 14).Text.Trim() == codigoComboEspecial)
                                    {
                                        grid1.RemoveItem(f);
                                        f--;
                                    }

                                }
                            }
                            else
                            {//CASO CONTRARIO LO ELIMINA DIRECTAMENTE
                                grid1.Selection.DeleteByRow();
                            }
                            grid1.Refresh();
                            FuncionRecalculo();
                        // Rebuilds the accumulated product list only on the recipe path, after the
                        // stock return and the recalculation.
                        InsertaProductosAcumulados();
                    }
                    else
                    {
                        // Without recipes: same parent and child removal, with no stock return.
                        string codigoProductoPadre = "";
                        decimal CantidadProductoPadre;
                        CantidadProductoPadre = 0;
                        string codigoComboEspecial = "";
                        if (grid1.Cell(indexRow, 15).Text.Trim() == comboEspecialnivel1)
                        {
                            codigoProductoPadre = grid1.Cell(indexRow, 1).Text;
                            CantidadProductoPadre = (decimal)grid1.Cell(indexRow, 2).SingleValue;
                            codigoComboEspecial = grid1.Cell(indexRow, 14).Text;
                            grid1.Selection.DeleteByRow();
                            for (int f = 1; f <= grid1.Rows - 1; f++)
                            {
                                if (grid1.Cell(f, 15).Text.Trim() == comboEspecialnivel2 && grid1.Cell(f, 14).Text.Trim() == codigoComboEspecial)
                                {
                                    grid1.RemoveItem(f);
                                    f--;
                                }

                            }
                        }
                        else
                        {//CASO CONTRARIO LO ELIMINA DIRECTAMENTE
                            grid1.Selection.DeleteByRow();
                        }
                        FuncionRecalculo();
                    }
                }
                grid1.Locked = true;
            }

        }

        /// <summary>
        /// Builds the secondary menu for this category. Above 25 buttons, the paging bar is shown
        /// at Maximum, which is page 1. The handler then unsubscribes itself, so later clicks on
        /// btn_1 do nothing until it is attached again.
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
                trackBar2.Value = trackBar2.Maximum;
                trackBar2.Visible = true;
            }
            else
                trackBar2.Visible = false;
            ConstruccionMenuSecundario();
            DesapareceBotones();
            btn_1.Click -= new EventHandler(btn_1_Click);
        }
        #endregion EVENTOS
        private void grid1_Click(object Sender, EventArgs e)
        {
            // Refreshes the extras button for whichever line the click made active.
            ActualizaBotonExtras();
        }
        /// <summary>
        /// Opens the extras window for the active line and wires its accept button to
        /// btnAceptar_Click. The sodas per unit come from the first dtProdSodas row whose
        /// COD_PRODUCTO matches column 1, or 1 if none matches.
        /// </summary>
        private void ButtonExtras_Click(object sender, EventArgs e)
        {
            frmAgregados = new Agregados();
            frmAgregados.Aceptar.Click += new EventHandler(btnAceptar_Click);
            int indexFila = int.Parse(grid1.ActiveCell.Row.ToString());
            frmAgregados.CodigoProducto = grid1.Cell(indexFila, 1).Text;
            int cantidadSodas = 0;
            bool encontrado = false;
            foreach (DataRow row in dtProdSodas.Rows)
            {
                if (grid1.Cell(indexFila, 1).Text == row["COD_PRODUCTO"].ToString() && encontrado == false)
                {
                    cantidadSodas = Convert.ToInt16(row["NRO_SODAS"]);
                    encontrado = true;
                }
            }
            if (encontrado == false) cantidadSodas = 1;
            // Remaining allowance is the quantity times the per-unit amount, minus the numbers
            // already listed in column 8 or 9. For example, quantity 2 and 3 sodas with "1"
            // already in column 9 gives 3*2 - 1 = 5. The quantity is converted with
            // Convert.ToInt32, so 1.5 rounds to 2.
            frmAgregados.CantidadProductoPresa = 1000 * Convert.ToInt32(Convert.ToDouble(grid1.Cell(indexFila, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(indexFila, 8).Text);
            frmAgregados.CantidadProductoSoda = cantidadSodas * Convert.ToInt32(Convert.ToDouble(grid1.Cell(indexFila, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(indexFila, 9).Text);
            // The aux values hold the full allowance before anything already chosen is subtracted.
            frmAgregados.auxCantidadProductoPresa = 1000 * Convert.ToInt32(Convert.ToDouble(grid1.Cell(indexFila, 2).Text));
            frmAgregados.auxCantidadProductoSoda = cantidadSodas * Convert.ToInt32(Convert.ToDouble(grid1.Cell(indexFila, 2).Text));
            // The eight extras buttons follow the enabled state of btn_26.
            if (btn_26.Enabled == false)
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
            // The form is shown first, and its text fields are filled afterwards from grid columns
            // 8, 9 and 12.
            Funciones.EjecutarForm(MdiParent, frmAgregados,false);
            frmAgregados.txt1global = ConvierteEspacios(grid1.Cell(indexFila, 8).Text);
            frmAgregados.txt2global = ConvierteEspacios(grid1.Cell(indexFila, 9).Text);
            frmAgregados.txt1.Text = grid1.Cell(indexFila, 8).Text;
            frmAgregados.txt2.Text = grid1.Cell(indexFila, 9).Text;
            // Same soda remainder as CantidadProductoSoda, written as text into n2.
            frmAgregados.n2.Text = (cantidadSodas * Convert.ToInt32(Convert.ToDouble(grid1.Cell(indexFila, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(indexFila, 9).Text)).ToString();
            frmAgregados.txt3.Text = grid1.Cell(indexFila, 12).Text;
        }
        private void button2_Click_1(object sender, EventArgs e)
        {
            int seleccionar = int.Parse(grid1.ActiveCell.Row.ToString());
            // Turns on text wrapping for row 1, column 3, then repaints the grid.
            grid1.Cell(1, 3).WrapText = true;
            grid1.Refresh();
        }
        private void BTNCONCLUIR_Click(object sender, EventArgs e)
        {
            // Rows = 1 keeps only the header row, emptying the sale before frmCxC is closed.
            grid1.Rows = 1;
            frmCxC.Close();
        }
        private void MenuVentaVistaPrevia_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Unless a sale is being finished, closing the form leaves it enabled.
            if (!FinalizandoVenta)
            {
                FinalizandoVenta = false;
                Enabled = true;
            }
        }

        /// <summary>
        /// Picks the branch or printer code from WC_SUC. For branch "00", it uses the first cell
        /// from Dosif.ObtieneDatos when that returns rows. This code loads dtDosificaciones, which
        /// ImprimeFacturaVale needs, so the load must come before printing.
        /// </summary>
        public void button34_Click(object sender, EventArgs e)
        {
            string codUsuario = Principal.idUsuarioPrincipal;
                string impresora = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));

            
            #region

            
                string suc = CodSuc;
            if (CodSuc == "00")
            {
                DataTable dt = null;
                dt = Dosif.ObtieneDatos();
                if (dt.Rows.Count > 0)
                {
                    impresora = Convert.ToString(dt.Rows[0][0]);
                }
            }

            dtDosificaciones = IFacturacion.ObtieneDosificacionMEnuVentas(impresora);

            #endregion

            // Prints only when there is at least one line, then empties the grid.
            if (grid1.Rows > 1)
            {
                ImprimeFacturaVale();
                grid1.Rows = 1;
            }
            
        }

        /// <summary>
        /// Prints a voucher invoice from the grid. It combines the dosage rows loaded by
        /// button34_Click, the dosage details, branch address, user name and configuration values,
        /// then stores a digital copy.
        /// </summary>
        private void ImprimeFacturaVale()
        {

            string impresora = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
            string nit = "";
            string nroAutorizacion = "";
            string empresa = "";
            string titulo1 = "";
            // If several dosage rows exist, the values from the last row are the ones used.
            foreach (DataRow row in dtDosificaciones.Rows)
            {
                nit = row["NIT"].ToString();
                nroAutorizacion = row["NUM_AUTORIZACION"].ToString();
                empresa = row["EMPRESA"].ToString();
                titulo1 = Convert.ToString(Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));
            }
            
            //SUC SUCURSAL
            if (CodSuc == "00") //SOLO PARA DISTRIBUIDORA
            {
                DataTable dt = null;
                dt = Dosif.ObtieneDatos();
                if (dt.Rows.Count > 0)
                {
                    impresora = Convert.ToString(dt.Rows[0][0]);
                }
            }
            // The result is read by column position: [0] and [3] are passed on, [1] is parsed as a
            // date and [2] is the key.
            DataTable dtDatos = FacturarC.ObtieneDosificacion(impresora, nroAutorizacion);
            
            // A one-row header table for the invoice. Only the date, key and authorization come
            // from data; the other fields are literals.
            DataTable dt1;
            dt1 = new DataTable();
            dt1.Columns.Add("COD_CONTROL");
            dt1.Columns.Add("COMANDA");
            dt1.Columns.Add("FACTURA");
            dt1.Columns.Add("FECHA");
            dt1.Columns.Add("NIT");
            dt1.Columns.Add("COBRADO");
            dt1.Columns.Add("LLAVE");
            dt1.Columns.Add("NUMAUTORIZ");

            DataRow dr;

            dr = dt1.NewRow();
            dr["COD_CONTROL"] = "36-AF-ED-69-ED";
            dr["COMANDA"] = "17";
            dr["FACTURA"] = "25";
            dr["FECHA"] = DateTime.Today.ToShortDateString();
            dr["NIT"] = "147852369";
            dr["COBRADO"] = "36-AF-ED-69-ED";
            dr["LLAVE"] = dtDatos.Rows[0][2].ToString();
            dr["NUMAUTORIZ"] = nroAutorizacion;
            dt1.Rows.Add(dr);
            #region Municipios

            DataTable dtSucursal;
            //OBTENER DIRECCION sucursal
            int numComanda = 635;

            NumComanda = 10;
            dtSucursal = null;
            // When the company name equals WC_TITULO1, the branch is looked up by printer code
            // alone. Otherwise the NIT is also passed.
            if (empresa == titulo1)
                dtSucursal = FacturarC.ObtieneSucII(impresora);
            else
                dtSucursal = FacturarC.ObtieneSucII(impresora, nit);

            DataTable dtUsuario;
            dtUsuario = FacturarC.ObtieneNombre(Principal.idUsuarioPrincipal);

            // false selects the detail layout without the CODIGO column.
            DataTable dtRecibob = CrearDetalle(grid1, false);
            string Act_Econom = Convert.ToString(Funciones.ObtieneValorConfig("WC_ACT_ECO", Principal.ListaConfig));
            string dir_Empresa = Convert.ToString(Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
            string tel_Empresa = Convert.ToString(Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));

            #endregion
            DataTable dtReporte = new DataTable();

            int cantVen;
            // WN_FACFUEN must hold an integer; other text makes Convert.ToInt32 throw.
            cantVen = Convert.ToInt32(Funciones.ObtieneValorConfig("WN_FACFUEN", Principal.ListaConfig).ToString().Trim());
            string NotaVenta = Funciones.ObtieneValorConfig("WL_NOTAVENTA", Principal.ListaConfig).ToString().Trim();
            string GlosaF = Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig).ToString().Trim();

            // impTermica chooses between the two print routines. Both receive the same arguments.
            if (impTermica)
            {
                dtReporte = Funciones.ImprimirFacturaPrueba(dtSucursal.Rows[0][0].ToString(), dtSucursal.Rows[0][1].ToString(), dtSucursal.Rows[0][2].ToString(), dtDatos.Rows[0][0].ToString(), nit,
                   int.Parse(dt1.Rows[0][2].ToString()), nroAutorizacion, DateTime.Parse(dt1.Rows[0][3].ToString()), "RALRETOR PRUEBA", "147852369", false, FechaHoraServidor, dt1.Rows[0][0].ToString()
                   , DateTime.Parse(dtDatos.Rows[0][1].ToString()), dtUsuario.Rows[0][0].ToString(), int.Parse(dt1.Rows[0][1].ToString()), dtRecibob,
                   Convert.ToDouble(Bs.Text) - 7, 0.00, 0.00, 5, 2, "meson", "Sin Descuento", empresa, titulo1, Act_Econom, dir_Empresa, tel_Empresa, dtDatos.Rows[0][3].ToString(), 14, cantVen, GlosaF);
            }
            else
            {
                dtReporte = Funciones.ImprimirFacturaPrueba36(dtSucursal.Rows[0][0].ToString(), dtSucursal.Rows[0][1].ToString(), dtSucursal.Rows[0][2].ToString(), dtDatos.Rows[0][0].ToString(), nit,
                  int.Parse(dt1.Rows[0][2].ToString()), nroAutorizacion, DateTime.Parse(dt1.Rows[0][3].ToString()), "RALRETOR PRUEBA", "147852369", false, FechaHoraServidor, dt1.Rows[0][0].ToString()
                  , DateTime.Parse(dtDatos.Rows[0][1].ToString()), dtUsuario.Rows[0][0].ToString(), int.Parse(dt1.Rows[0][1].ToString()), dtRecibob,
                  Convert.ToDouble(Bs.Text) - 7, 0.00, 0.00, 5, 2, "meson", "Sin Descuento", empresa, titulo1, Act_Econom, dir_Empresa, tel_Empresa, dtDatos.Rows[0][3].ToString(), 14, cantVen, GlosaF);
            }

            // Passes the header table, the authorization number and the printed report table to
            // generaCopiaDigital.
            bool Copia = Facturar.generaCopiaDigital(dt1, nroAutorizacion, dtReporte);

        }

        private DataTable CrearDetalle(FlexCell.Grid flex, bool nuevoSistemaFacturacion)
        {
            DataTable dtRecibo = new DataTable();
            DataTable dt;
            if (nuevoSistemaFacturacion)
            {
                dtRecibo.Columns.Add("DESCRIPCION");
                dtRecibo.Columns.Add("CANTIDAD");
                dtRecibo.Columns.Add("UNIT");
                dtRecibo.Columns.Add("IMPORTE");
                dtRecibo.Columns.Add("CODIGO");

                for (int s = 1; s <= flex.Rows - 1; s++)
                {
                    if (Convert.ToDouble(flex.Cell(s, 5).Text) != 0.00)
                    {
                        DataRow dr = dtRecibo.NewRow();
                        dr["DESCRIPCION"] = flex.Cell(s, 10).Text;
                        dr["CANTIDAD"] = flex.Cell(s, 2).Text;
                        dr["UNIT"] = flex.Cell(s, 4).Text;
                        dr["IMPORTE"] = flex.Cell(s, 5).Text;
                        dr["CODIGO"] = flex.Cell(s, 1).Text;
                        dtRecibo.Rows.Add(dr);
                    }
                }
            }
            else
            {
                dtRecibo.Columns.Add("DESCRIPCION");
                dtRecibo.Columns.Add("CANTIDAD");
                dtRecibo.Columns.Add("UNIT");
                dtRecibo.Columns.Add("IMPORTE");
                string codActual = "";
                // For example, a line whose column 5 is "0" is left out of the invoice, while
                // "12.50" is copied with its other columns.
                for (int s = 0, i = 1; i <= flex.Rows - 1; i++)
                {
                    if (Convert.ToDouble(flex.Cell(i, 5).Text) != 0.00)
                    {

                        {
                            DataRow dr = dtRecibo.NewRow();
                            dr["DESCRIPCION"] = flex.Cell(i, 10).Text;
                            dr["CANTIDAD"] = flex.Cell(i, 2).Text;
                            dr["UNIT"] = flex.Cell(i, 4).Text;
                            dr["IMPORTE"] = flex.Cell(i, 5).Text;
                            dtRecibo.Rows.Add(dr);
                        }
                    }

                }
            }
            dt = BuscarRepetidoGrid(dtRecibo);

            return dtRecibo;
        }

        private static DataTable BuscarRepetidoGrid(DataTable dt)
        {
            string codActual = "";
            for (int s = 0, i = 1; i <= dt.Rows.Count; i++)
            {
                if (i == 1)
                {

                }
            }
            return dt;
        }

        private void button26_Click(object sender, EventArgs e)
        {           
            // When a table number is set, the grid is emptied, the number reset and the table
            // screen's button re-enabled before the form closes.
            FindLimpiarLED();
            if (nroMesa != 0)
            {
                grid1.Rows = 1;
                nroMesa = 0;
                AtencionMesas.AteMesa.Enabled = true;
            }
            Close();
        }

        private void button29_Click(object sender, EventArgs e)
        {
            LimpiaGrilla();
        }

        /// <summary>
        /// Loads the selected post-pay order into the grid and prints it. The order number is two
        /// characters starting at index 7 of the list text, so the text needs at least 9
        /// characters. It is sent back zero-padded: "5" becomes "05".
        /// </summary>
        private void botonfacturar_Click(object sender, EventArgs e)
        {
            frmPostPago.cadenaNombreListBox = null;

            if (frmPostPago.listBox1.SelectedItem != null)
            {
                int i = frmPostPago.listBox1.Items.IndexOf(frmPostPago.listBox1.SelectedItem);
                frmPostPago.cadenaNombreListBox = frmPostPago.listBox1.Items[i].ToString();
                int id_pedido = int.Parse(frmPostPago.cadenaNombreListBox.Substring(7, 2));
                DataTable pedido = PostPagoC.ObtienePedidosPostPago(id_pedido.ToString("0#"));

                // Loads only into an empty grid (header row only); otherwise the user is asked to
                // clear it first.
                if (grid1.Rows == 1)
                {
                    grid1.Rows = pedido.Rows.Count + 1;
                    for (int i1 = 1; i1 <= pedido.Rows.Count; i1++)
                    {
                        // Grid columns 1 to 7 take order columns 1 to 7; order column 0 is not
                        // copied. Loaded lines are shown in red.
                        grid1.Cell(i1, 1).Text = pedido.Rows[i1 - 1][1].ToString();
                        grid1.Cell(i1, 2).Text = pedido.Rows[i1 - 1][2].ToString();
                        grid1.Cell(i1, 3).Text = pedido.Rows[i1 - 1][3].ToString();
                        grid1.Cell(i1, 4).Text = pedido.Rows[i1 - 1][4].ToString();
                        grid1.Cell(i1, 5).Text = pedido.Rows[i1 - 1][5].ToString();
                        grid1.Cell(i1, 6).Text = pedido.Rows[i1 - 1][6].ToString();
                        grid1.Cell(i1, 7).Text = pedido.Rows[i1 - 1][7].ToString();
                        grid1.Cell(i1, 1).ForeColor = Color.Red;
                        grid1.Cell(i1, 2).ForeColor = Color.Red;
                        grid1.Cell(i1, 3).ForeColor = Color.Red;
                        grid1.Cell(i1, 4).ForeColor = Color.Red;
                        grid1.Cell(i1, 5).ForeColor = Color.Red;
                        grid1.Cell(i1, 3).WrapText = true;
                        grid1.Row(i1).AutoFit();
                        // Totals are recalculated after every row, so the final values reflect all
                        // lines. Literal shows the Bs total in words, upper-cased, computed from
                        // the text with its thousands commas removed.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                    }
                    b1.Enabled = true;
                    // Reuses the print handler, which also empties the grid once printing is done.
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
        /// Handles the confirm dialog's Yes. Delivery just empties and recalculates the grid, then
        /// closes the dialog. Other sales go through DevuelveyLimpiaItemsdeGrilla. The sale form is
        /// re-enabled in both cases.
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
            MenuVentaVistaPrevia.frmMenuVentaVistaPrevia.Enabled = true;
        }


        /// <summary>
        /// Switches the option buttons between two sets. When MasOpciones is true, b1 becomes
        /// "VALES" (disabled for delivery) and b6 becomes the reprint option, with b5 hidden.
        /// Otherwise the normal set comes back and b1 is enabled only when the grid has lines.
        /// </summary>
        private void button27_Click(object sender, EventArgs e)
        {
            HabilitaBotones();
            Enabled = true;
            if (MasOpciones)
            {
                if (varDelivery)
                    b1.Enabled = false;
                else
                    b1.Enabled = true;
                b1.Text = "VALES";
                b6.Text = "REIMPRESION ULTIMA FACTURA";
                b5.Visible = false;
                MasOpciones = false;
            }
            else
            {
                // A product voucher that is not a value voucher is cancelled on this switch. The
                // unsold products are returned, the grid is cleared and the accumulated list is
                // rebuilt before the message appears.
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
