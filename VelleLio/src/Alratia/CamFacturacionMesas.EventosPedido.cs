/*
 * Handles the ordering-screen events of a table-billing form, keeping the order in the FlexCell
 * grid grid1. Menu buttons drill down through category levels, showing where the user is on the
 * Nivel1–Nivel5 buttons, and add products as grid rows. Two child dialogs are opened with their
 * accept button wired to a handler here: the quantity calculator, whose handler also moves
 * ingredient stock up and down, and the extras dialog, whose handler appends add-ons to a row. The
 * column 5 line totals are summed into Bs, written out in words in Literal, and followed by
 * FuncionRecalculo. Each rebuild of the secondary menu follows the same order: ApareceBotones,
 * ArmaMenuSecundario, a check of contador2 to size the trackBar2 pager,
 * ConstruccionMenuSecundario, then DesapareceBotones.
 */
using System;
using System.Media;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.ServiceProcess;
using System.Drawing;
using FlexCell;
using BusinessLogic;
using CommonClass;
using System.Linq.Expressions;
using System.Drawing.Printing;
using DataAccessLayer;
using static System.Security.Principal.WindowsIdentity;
using Keys = System.Windows.Forms.Keys;
using Font = System.Drawing.Font;
using System.Management;
using Microsoft.PointOfService;
using VelleLio.Clases;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionMesas : System.Windows.Forms.Form
    {
        //variables
        //METODOS
        public void button8_Click(object sender, System.EventArgs e)
        {
            // Runs only when FacturarMesas reports the sale as concluded. It resets the screen for
            // the next order: empties the grid, returns to the first category's menu, closes the
            // billing dialog and clears the missing-ingredient list.
            if (FacturarMesas.VentaConcluida == true)
            {
                // Swapping sender for btn_1 makes the menu rebuild below use btn_1's Tag, as if
                // that category button had been pressed.
                sender = btn_1;
                // Setting Rows to 1 keeps only the header row, so every order line is dropped.
                grid1.Rows = 1;

                ApareceBotones();
                ArmaMenuSecundario(((Button)sender).Tag.ToString());

                // More than 30 menu entries need the scroll bar to page through them.
                if (contador2 > 30)
                {
                    // Setting Value to Maximum makes the page index that trackBar2_Scroll computes
                    // (Maximum - Value + 1) equal 1, so the menu opens on its first page.
                    trackBar2.Maximum = Redondea(contador2, 30);
                    trackBar2.Value = trackBar2.Maximum;
                    trackBar2.Visible = true;
                }
                else
                    trackBar2.Visible = false;

                ConstruccionMenuSecundario();
                DesapareceBotones();
                // FinalizandoVenta is read by Facturar_FormClosing, which re-enables this form
                // only while the flag is false.
                FinalizandoVenta = true;
                if (!FacturarMesas.EsFacturaManual)
                    frmFacturarMesas.Close();

                FacturarMesas.VentaConcluida = true;

                // Missing-ingredient tracking starts over with a fresh 100-slot array for the next
                // sale.
                ExisteInsumosFaltantes = false;
                InsumosFaltantes = new string[100];

                // The total is formatted with group separators and two decimals. QuitarComas
                // strips the separators before Numalet turns the amount into words, which are
                // shown uppercased.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
                b2.Enabled = true;
            }
        }

        private void button88_Click(object sender, System.EventArgs e)
        {
            // The single & evaluates both comparisons. The grid is cleared only when Facturar has
            // lines and the delivered amount covers the net total.
            if (Facturar.rows > 1 & FacturarMesas.entregado >= FacturarMesas.Total_Netooo)
            {
                grid1.Rows = 1;
                // Compares the order total in Bs against the voucher value in Vales.ValorVale.
                if (TipoDouble(Bs.Text) <= Vales.ValorVale)
                { 
                    grid1.Rows = 1;
                }
            }
        }


        /// <summary>
        /// Accept handler of the extras dialog, wired in ButtonExtras_Click. It rebuilds the active
        /// row's description from the product's stored name, then appends each non-empty extra.
        /// Add-ons from txt3 become separate grid lines.
        /// </summary>
        private void btnAceptar_Click(object sender, EventArgs e)// botones de agregados
        {
            int row = int.Parse(grid1.ActiveCell.Row.ToString());             
            grid1.Cell(row, 3).WrapText = true;
            string CodigoItem = grid1.Cell(row, 1).Text.Trim();
            // ConsultaProductos must return at least one row, since Rows[0] is read directly.
            DataTable dtProductos = Menu3.ConsultaProductos(CodigoItem);
            // The description is reset to the stored name first, so accepting the dialog again
            // replaces earlier suffixes instead of stacking them. For example, name "X" with txt1
            // "A" gives "X - A" each time.
            grid1.Cell(row, 3).Text = dtProductos.Rows[0][0].ToString();
            if (frmAgregados.txt1.Text != "")
            {
                grid1.Cell(row, 3).Text = grid1.Cell(row, 3).Text.Trim() + " - " + ConvierteCadena(frmAgregados.txt1.Text.Trim());
                // Column 8 keeps the underscore form produced by ConvierteBarraBaja.
                // ButtonExtras_Click reads it back from column 8 and converts it with
                // ConvierteEspacios when the dialog reopens.
                grid1.Cell(row, 8).Text = frmAgregados.ConvierteBarraBaja(frmAgregados.txt1global);
            }
            else
            {
                // An empty txt1 clears column 8, so a removed extra does not linger in the row.
                grid1.Cell(row, 8).Text = "";
            }
            if (frmAgregados.txt2.Text != "")
            {
                grid1.Cell(row, 3).Text = grid1.Cell(row, 3).Text.Trim() + " - " + ConvierteCadena(frmAgregados.txt2.Text.Trim());
                grid1.Cell(row, 9).Text = frmAgregados.ConvierteBarraBaja(frmAgregados.txt2global);
            }
            else
            {
                grid1.Cell(row, 9).Text = "";
            }
            if (frmAgregados.algomas.Text != "")
            {

                // The free-text note is marked with " -**" in the description and kept on its own
                // in column 12.
                grid1.Cell(row, 3).Text = grid1.Cell(row, 3).Text.Trim() + " -**" + frmAgregados.algomas.Text.Trim();
                grid1.Cell(row, 12).Text = frmAgregados.algomas.Text.Trim();
            }

            if (frmAgregados.txt3.Text != "")
            {
                // SeparaExtras fills the 1-based Nombre and Cantidad arrays, with contCompleto - 1
                // entries in use.
                SeparaExtras(frmAgregados.txt3.Text.Trim());
                // Each extra is added once per unit. Cantidad "2" for an entry calls
                // ArmaGrillaVentaExtras twice. Each Cantidad value must parse as an integer.
                for (int i = 1; i <= contCompleto - 1; i++)
                    for (int j = 1; j <= int.Parse(Cantidad[i]); j++)
                    {
                        DataTable dtProductos2 = Menu3.ObtieneCodigodeProducto(Nombre[i]);
                        // An extra whose name has no product code is skipped silently.
                        if (dtProductos2.Rows.Count > 0)
                        {
                            ArmaGrillaVentaExtras(dtProductos2.Rows[0][0].ToString());
                        }
                    }
            }

            // AutoFit grows the row height to fit the wrapped description built above.
            grid1.Row(row).AutoFit();
            grid1.Refresh();
            frmAgregados.Close();
        }

        /// <summary>
        /// Accept handler of the quantity calculator, wired in button3_Click. Delivery orders only
        /// update the row and totals. Table orders also return the old quantity's ingredients to
        /// stock and then deduct the new quantity's.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (varDelivery == true)
            {
                // Empty, whitespace, "0" and "0." are rejected on this path. The table-order path
                // below checks only the empty string and "0.".
                if (frmCalculadoraMesas.txtnumeros.Text != "" && frmCalculadoraMesas.txtnumeros.Text != "0." && frmCalculadoraMesas.txtnumeros.Text != "0" && string.IsNullOrWhiteSpace(frmCalculadoraMesas.txtnumeros.Text) == false)
                {
                    // Quantities above 9999 are refused with a message, and the dialog stays open.
                    if (CommonClass.Funciones.TipoDouble(frmCalculadoraMesas.txtnumeros.Text) <= 9999)
                    {
                        int row = int.Parse(grid1.ActiveCell.Row.ToString());
                        // Column 2 gets the new quantity, and column 5 becomes column 4 times that
                        // quantity. For example, column 4 "12.50" and quantity 3 give "37.50".
                        grid1.Cell(row, 2).Text = Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text).ToString("##,##0.00");
                        string CantidadAnterior = grid1.Cell(row, 4).Text;
                        double Cantidad = TipoDouble(frmCalculadoraMesas.txtnumeros.Text);
                        double resp = TipoDouble(CantidadAnterior) * Cantidad;
                        grid1.Cell(row, 5).Text = resp.ToString("##,##0.00");
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                        FuncionRecalculo();
                        // The main form was disabled when the calculator opened, so it is
                        // re-enabled before the calculator closes.
                        frmFacturacionMesas.Enabled = true;
                        frmCalculadoraMesas.Close();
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
            }
            else
            {
                if (frmCalculadoraMesas.txtnumeros.Text != "" && frmCalculadoraMesas.txtnumeros.Text != "0.")
                {


                    if (CommonClass.Funciones.TipoDouble(frmCalculadoraMesas.txtnumeros.Text) <= 9999)
                    {
                        int row = int.Parse(grid1.ActiveCell.Row.ToString());
                        // The row's current quantity, still in column 2, is put back into stock
                        // first. The new quantity can then be checked against the full balance. If
                        // the increment fails, the handler returns.
                        DataTable dtIngredientes = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(row, 2).Text), grid1.Cell(row, 1).Text);
                        if (dtIngredientes.Rows.Count > 0)
                        {
                            bool control = Menu3.IncrementainsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(row, 2).Text), grid1.Cell(row, 1).Text);
                            if (control == false)
                                return;
                        }

                        // Rows returned here mean the stock at branch CodSuc covers the new
                        // quantity.
                        DataTable dtIngredientes2 = Menu3.ObtieneInsumosNecesarios(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(row, 1).Text, CodSuc);
                        if (dtIngredientes2.Rows.Count > 0)
                        {
                            grid1.Cell(row, 2).Text = Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text).ToString("##,##0.00");
                            frmCalculadoraMesas.quitarEventos();
                            string CantidadAnterior = grid1.Cell(row, 4).Text;
                            double Cantidad = TipoDouble(frmCalculadoraMesas.txtnumeros.Text);
                            double resp = TipoDouble(CantidadAnterior) * Cantidad;
                            grid1.Cell(row, 5).Text = resp.ToString("##,##0.00");
                            Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                            Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                            Literal.Text = Literalbs.ToUpper();
                            FuncionRecalculo();

                            DataTable dtIngredientesdisminuye = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(row, 1).Text);


                            // Deducts the new quantity from stock. The return on failure skips
                            // closing the calculator.
                            bool control2 = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(row, 1).Text);
                            if (control2 == false)
                                return;


                            frmCalculadoraMesas.Close();
                        }
                        else
                        {
                            // Finds the largest quantity the stock can cover. It tries 1, 2, … and
                            // then the exact entered value on the last step, stopping at the first
                            // failure. For 2.5, k is 3, so it tries 1, 2 and 2.5. If 2 passes and
                            // 2.5 fails, r is 2. If even 1 fails, r stays 0.
                            double r = 0;
                            double k1 = Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text);
                            int k = Convert.ToInt32(Decimal.Ceiling(Convert.ToDecimal(frmCalculadoraMesas.txtnumeros.Text)).ToString());
                            for (int j = 1; j <= k; j++)
                            {

                                double k12 = Convert.ToDouble(j);
                                if (j == k)
                                {
                                    k12 = k1;

                                    dtIngredientes2 = Menu3.ObtieneInsumosNecesarios(k12, grid1.Cell(row, 1).Text, CodSuc);
                                    if (dtIngredientes2.Rows.Count > 0)
                                    {
                                        r = k12;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    dtIngredientes2 = Menu3.ObtieneInsumosNecesarios(k12, grid1.Cell(row, 1).Text, CodSuc);
                                    if (dtIngredientes2.Rows.Count > 0)
                                    {
                                        r = k12;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                            DialogResult rething = DialogResult.Yes;
                            // With WL_SALDOINSUMO false, no question is asked and rething stays
                            // Yes, so the sale continues with the short stock.
                            bool booleaninsumos = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (booleaninsumos == true)
                            {
                                rething = MessageBox.Show("La cantidad maxima disponible en stock es de " + r.ToString() + "\n¿Desea Continuar con la venta de todas formas?", "Insumos Insuficientes", CommonClass.Funciones.BotonesG);
                            }
                            // On Yes the row is updated and the full quantity is deducted, as in
                            // the path where stock is enough.
                            if (rething == DialogResult.Yes)
                            {
                                grid1.Cell(row, 2).Text = Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text).ToString("##,##0.00");
                                frmCalculadoraMesas.quitarEventos();
                                string CantidadAnterior = grid1.Cell(row, 4).Text;
                                double Cantidad = TipoDouble(frmCalculadoraMesas.txtnumeros.Text);
                                double resp = TipoDouble(CantidadAnterior) * Cantidad;
                                grid1.Cell(row, 5).Text = resp.ToString("##,##0.00");
                                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                                Literal.Text = Literalbs.ToUpper();
                                FuncionRecalculo();

                                DataTable dtIngredientesdisminuye = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(row, 1).Text);

                                bool control2 = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(row, 1).Text);
                                if (control2 == false)
                                    return;


                                frmCalculadoraMesas.Close();
                            }
                            else
                            {
                                // On No the old quantity, still in column 2, is deducted again.
                                // This undoes the return made before the stock check and leaves
                                // the row unchanged.
                                int columnallena = row;
                                DataTable dtIngredientesnada = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(columnallena, 2).Text), grid1.Cell(columnallena, 1).Text);
                                bool control2 = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(columnallena, 2).Text), grid1.Cell(columnallena, 1).Text);
                                if (control2 == false)
                                    return;
                            }
                        }
                        // Reached on every table-order path that did not return early, including
                        // the No answer.
                        InsertaProductosAcumulados();
                        frmFacturacionMesas.Enabled = true;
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
            }
        }


        /// <summary>
        /// Rebuilds the main category menu from root tag "0" for the current trackBar1 position,
        /// between ApareceBotones2 and DesapareceBotones2.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e)
        {

            ApareceBotones2();
            ArmaMenuPrincipal("0");
            if ((trackBar1.Value) == (trackBar1.Value))
            {
                ConstruccionMenuPrincipal();
            }
            DesapareceBotones2();
        }

        /// <summary>
        /// Handler for a main category button. It highlights the button, clears the level buttons
        /// through limpiarBotonNivel(0), and shows the category's sub-menu from its first page.
        /// </summary>
        private void Button_Click1(object sender, EventArgs e)
        {
            //IMPORTANTE: EN ESTE EVENTO OCURREN LA OPERACIONES DE ARMAR TABLA DINAMICA, Y CONSTRUCCION DE SUB MENU

            LimpiaColorBotones();
            ((Button)sender).BackColor = Color.Yellow;


            CambiarDestino.Enabled = true;
            limpiarBotonNivel(0);

            // Only the category tagged "02" sets EsHamburguesa. Any other category clears it.
            if (((Button)sender).Tag.ToString() == "02")
                EsHamburguesa = true;
            else
                EsHamburguesa = false;
            // The pager is moved to its current Maximum before the new menu is built. The Maximum
            // is then recomputed from the new contador2 below.
            trackBar2.Value = trackBar2.Maximum;
            TrackBar = trackBar2.Maximum - trackBar2.Value + 1;
            ApareceBotones();
            ArmaMenuSecundario(((Button)sender).Tag.ToString());

            if (contador2 > 30)
            {
                trackBar2.Maximum = Redondea(contador2, 30);
                trackBar2.Value = trackBar2.Maximum;
                trackBar2.Visible = true;
            }
            else
                trackBar2.Visible = false;

            ConstruccionMenuSecundario();
            DesapareceBotones();
        }

        /// <summary>
        /// Handler for a sub-menu button. The Tag length gives the level: 3–4 characters is level
        /// 1, 5–6 level 2, 7–8 level 3, and so on. ArmaTablaconDatos returns an item code for a
        /// product and an empty string for a category that opens a deeper menu.
        /// </summary>
        private void Button_Click2(object sender, EventArgs e)
        {
            //IMPORTANTE: EN ESTE EVENTO OCURREN LA OPERACIONES DE ARMAR TABLA DINAMICA, Y CONSTRUCCION DE SUB MENU
            LimpiaColorBotones2();
            ((Button)sender).BackColor = Color.Yellow;
            string Tag = ((Button)sender).Tag.ToString();
            string Titulo = ((Button)sender).Text.Trim();
            // A first row whose second column is 1 marks the entry as a special combo. With no
            // rows, Combo stays false and the normal path is used.
            DataTable dtcombo = Menu3.ObtieneComboMenuVentas(Tag);
            string Cod_menu = "";
            bool Combo = false;
            if (dtcombo.Rows.Count > 0)
            {
                Cod_menu = Convert.ToString(dtcombo.Rows[0][0]);
                int auxcombo = Convert.ToInt32(dtcombo.Rows[0][1]);
                if (auxcombo == 1)
                    Combo = true;
            }

            string Cod_Item;
            Cod_Item = "";
            Cod_Item = ArmaTablaconDatos(Tag);
            //COMBOS ESPECIALES
            if (Combo == true)
            {
                /****************Bloquear el boton del CambiarDestino ***************/
                CambiarDestino.Enabled = false;
                /***************++Armar Grillas******************/
                int length = Tag.Length;
                // A level-1 combo entry that is a product shows its sub-menu and also adds the
                // combo line to the grid.
                if (Cod_Item != "" && (length == 4 || length == 3))
                {
                    /*Mostrar Primer Nivel del Respectivo Producto del Combo Especial ***********/
                    Nivel1.Text = ((Button)sender).Text.ToString();
                    Nivel1.TextAlign = ContentAlignment.MiddleCenter;
                    Nivel1.Image = ((Button)sender).Image;
                    Nivel1.ImageAlign = ContentAlignment.TopCenter;
                    Nivel1.Tag = ((Button)sender).Tag.ToString();
                    Nivel1.Enabled = true;
                    string Tagmod = ((Button)sender).Tag.ToString();
                    ArmaMenuSecundario(Tagmod);
                    ApareceBotones();
                    contador2 = 1;
                    if (contador2 > 42)
                    {
                        trackBar2.Maximum = Redondea(contador2, 42);
                        trackBar2.Value = 1;
                        trackBar2.Visible = true;
                    }
                    else
                        trackBar2.Visible = false;
                    ConstruccionMenuSecundario();
                    DesapareceBotones();
                    /*****************Armar Grilla Principal Busqueda de Producto Respectivo ***********/
                    if (varDelivery == true)
                        ArmaGrillaVentaDelivery(Cod_Item, Titulo);
                    else
                        ArmaGrillaVentaComboEspecial(Cod_Item, Tag, Titulo);
                    // Saldo shows what is left of the voucher: ValorVale minus the order total. A
                    // voucher of 50 with Bs "37.50" shows "12.50".
                    double helado = Vales.ValorVale - TipoDouble(Bs.Text);
                    Saldo.Text = helado.ToString("##,##0.00");
                }
                else if (Cod_Item == "" && (length == 6 || length == 5))
                {
                    Nivel2.Text = ((Button)sender).Text.ToString();
                    Nivel2.TextAlign = ContentAlignment.MiddleCenter;
                    Nivel2.Image = ((Button)sender).Image;
                    Nivel2.ImageAlign = ContentAlignment.TopCenter;
                    Nivel2.Tag = ((Button)sender).Tag.ToString();
                    Nivel2.Enabled = true;
                    string Tagmod = ((Button)sender).Tag.ToString();
                    ArmaMenuSecundario(Tagmod);
                    ApareceBotones();
                    contador2 = 1;
                    if (contador2 > 42)
                    {
                        trackBar2.Maximum = Redondea(contador2, 42);
                        trackBar2.Value = 1;
                        trackBar2.Visible = true;
                    }
                    else
                        trackBar2.Visible = false;
                    ConstruccionMenuSecundario();
                    DesapareceBotones();
                }
                else if (Cod_Item != "" && length > 6)
                {
                    // These tags come from the earlier level-1 and level-2 clicks, which set
                    // Nivel1.Tag and Nivel2.Tag.
                    string Tag1 = Nivel1.Tag.ToString();
                    string Tag2 = Nivel2.Tag.ToString();

                    // Items under a combo are added without price only while
                    // validarCantidadItemComboEspecial allows it. Otherwise the user sees the
                    // limit from cantidadItemComboEspecial.
                    if (validarCantidadItemComboEspecial(Tag1, Tag2))
                    {
                        if (varDelivery == true)
                            ArmaGrillaVentaDelivery(Cod_Item, Titulo);
                        else
                            ArmaGrillaVentaSinPrecio(Cod_Item, Tag1, Tag2, Titulo);
                    }
                    else
                    {
                        MessageBox.Show("La cantidad no debe ser superior a: " + this.cantidadItemComboEspecial);

                    }
                    double helado = Vales.ValorVale - TipoDouble(Bs.Text);
                    Saldo.Text = helado.ToString("##,##0.00");
                }
            }
            else //COMBO NORMAL
            {
                // Outside special combos, changing the destination is allowed again.
                CambiarDestino.Enabled = true;
                // An empty code means a category. The button's text, image and tag go on the level
                // button for its depth, and the menu drills down into it.
                if (Cod_Item == "")
                {
                    int length = Tag.Length;
                    if (length == 4 || length == 3)
                    {
                        Nivel1.Text = ((Button)sender).Text.ToString();
                        Nivel1.TextAlign = ContentAlignment.MiddleCenter;
                        Nivel1.Image = ((Button)sender).Image;
                        Nivel1.ImageAlign = ContentAlignment.TopCenter;
                        Nivel1.Tag = ((Button)sender).Tag.ToString();
                        Nivel1.Enabled = true;
                    }
                    else if (length == 6 || length == 5)
                    {
                        Nivel2.Text = ((Button)sender).Text.ToString();
                        Nivel2.TextAlign = ContentAlignment.MiddleCenter;
                        Nivel2.Image = ((Button)sender).Image;
                        Nivel2.ImageAlign = ContentAlignment.TopCenter;
                        Nivel2.Tag = ((Button)sender).Tag.ToString();
                        Nivel2.Enabled = true; 
                    }
                    else if (length == 8 || length == 7)
                    {
                        Nivel3.Text = ((Button)sender).Text.ToString();
                        Nivel3.TextAlign = ContentAlignment.MiddleCenter;
                        Nivel3.Image = ((Button)sender).Image;
                        Nivel3.ImageAlign = ContentAlignment.TopCenter;
                        Nivel3.Tag = ((Button)sender).Tag.ToString();
                        Nivel3.Enabled = true;
                    }
                    else if (length == 10 || length == 9)
                    {
                        Nivel4.Text = ((Button)sender).Text.ToString();
                        Nivel4.TextAlign = ContentAlignment.MiddleCenter;
                        Nivel4.Image = ((Button)sender).Image;
                        Nivel4.ImageAlign = ContentAlignment.TopCenter;
                        Nivel4.Tag = ((Button)sender).Tag.ToString();
                        Nivel4.Enabled = true;
                    }
                    else if (length == 12 || length == 11)
                    {
                        Nivel5.Text = ((Button)sender).Text.ToString();
                        Nivel5.TextAlign = ContentAlignment.MiddleCenter;
                        Nivel5.Image = ((Button)sender).Image;
                        Nivel5.ImageAlign = ContentAlignment.TopCenter;
                        Nivel5.Tag = ((Button)sender).Tag.ToString();
                        Nivel5.Enabled = true;
                    }
                    else if (length == 14 || length == 13)
                    {
                        Nivel5.Text = ((Button)sender).Text.ToString();
                        Nivel5.TextAlign = ContentAlignment.MiddleCenter;
                        Nivel5.Image = ((Button)sender).Image;
                        Nivel5.ImageAlign = ContentAlignment.TopCenter;
                        Nivel5.Tag = ((Button)sender).Tag.ToString();
                        Nivel5.Enabled = true;
                    }
                    string Tagmod = ((Button)sender).Tag.ToString();
                    ArmaMenuSecundario(Tagmod);
                    ApareceBotones();
                    contador2 = 1;
                    if (contador2 > 42)
                    {
                        trackBar2.Maximum = Redondea(contador2, 42);
                        trackBar2.Value = 1;
                        trackBar2.Visible = true;
                    }
                    else
                        trackBar2.Visible = false;
                    ConstruccionMenuSecundario();
                    DesapareceBotones();
                }
                else
                {
                    // A product must pass four checks in order: it exists, its first cell is "1",
                    // it may go to section mesaComanda.numeroSecccion, it is active and it has a
                    // price. The last three pass when the result has exactly one column. Otherwise
                    // the second column of the first row gives the product name for the message.
                    DataTable dtProductosExiste = Menu3.VerificaProductoExiste(Cod_Item);
                    if(dtProductosExiste.Rows[0][0].ToString() == "1")
                    {
                        DataTable dtProductosSeccion = Menu3.VerificaProductoSeccion(Cod_Item, mesaComanda.numeroSecccion);
                        if (dtProductosSeccion.Columns.Count == 1)
                        {
                            DataTable dtProductosActivo = Menu3.VerificaProductoActivo(Cod_Item);
                            if (dtProductosActivo.Columns.Count == 1)
                            {
                                DataTable dtPrecios = Menu3.VerificaProductoSinPrecio(Cod_Item);
                                if (dtPrecios.Columns.Count == 1)
                                {
                                    
                                    // Delivery orders use their own grid builder. Table orders use
                                    // ArmaGrillaVenta.
                                    if (varDelivery == true)
                                        ArmaGrillaVentaDelivery(Cod_Item, Titulo);
                                    else
                                        ArmaGrillaVenta(Cod_Item, Titulo); //No usa el .tag por eso el envio directo.
                                    double helado = Vales.ValorVale - TipoDouble(Bs.Text);
                                    Saldo.Text = helado.ToString("##,##0.00");
                                }
                                else
                                {
                                    MessageBox.Show("El Producto " + Cod_Item.Trim() + " - " + dtPrecios.Rows[0][1].ToString().Trim() + " No tiene PRECIO.\nComuniquese con CENTRAL para Solucionar el Problema.");
                                }
                            }
                            else
                            {
                                MessageBox.Show("El Producto "+Cod_Item.Trim()+ " - "+ dtProductosActivo.Rows[0][1].ToString().Trim() + " no esta ACTIVO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                            }
                        }
                        else
                        {
                            MessageBox.Show("El Producto " + Cod_Item.Trim() + " - " + dtProductosSeccion.Rows[0][1].ToString().Trim() + " no puede Comandar a la seccion " + mesaComanda.nombreSeccion + " para su Venta.");
                        }
                    }
                    else
                    {
                        MessageBox.Show("El Producto " + Cod_Item.Trim() + " - " + ((Button)sender).Text.ToString().Trim() + " no esta REGISTRADO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                    }
                }
            }
        }

        /// <summary>
        /// The pager is inverted: TrackBar = Maximum - Value + 1. With Maximum 3, Value 3 gives
        /// page 1 and Value 1 gives page 3.
        /// </summary>
        private void trackBar2_Scroll(object sender, EventArgs e)
        {
            ApareceBotones();
            TrackBar = trackBar2.Maximum - trackBar2.Value + 1;
            if ((trackBar2.Value) == (trackBar2.Value))
            {
                ConstruccionMenuSecundario();
                DesapareceBotones();
            }
        }

        /// <summary>
        /// Starts the Windows on-screen keyboard process.
        /// </summary>
        private void btnTeclado_Click(object sender, EventArgs e)
        {
            int PID = System.Diagnostics.Process.Start("osk").Id;
            
        }

        /// <summary>
        /// Deletes the active row after confirmation. Rows must be above 1, since row 0 is the
        /// header. The grid is unlocked for the edit and locked again at the end.
        /// </summary>
        private void button30_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("¿Esta Seguro de eliminar el producto?", "Eliminar Registro", CommonClass.Funciones.BotonesG);
            if ((result == DialogResult.Yes) & grid1.Rows > 1)
            {
                // eliminarElementoAsociado runs before the active row is read and deleted.
                eliminarElementoAsociado();
                grid1.Locked = false;
                int row = int.Parse(grid1.ActiveCell.Row.ToString());
                // A row with a blank quantity, or with the header text "Cant.", is deleted without
                // touching stock.
                if(grid1.Cell(row,2).Text.Trim()=="" || grid1.Cell(row, 2).Text == "Cant.")
                {
                    grid1.Selection.DeleteByRow();
                    grid1.Refresh();
                    FuncionRecalculo();
                }
                else
                {
                    if (varDelivery == true)
                    {
                        grid1.Selection.DeleteByRow();
                        grid1.Refresh();
                        FuncionRecalculo();
                    }
                    else
                    {
                        // With WL_RECETA true, the row's ingredients are returned to stock before
                        // deletion. If that fails, the handler returns before deleting.
                        bool Inventario = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                        if (Inventario == true)
                        {
                            int row5 = int.Parse(grid1.ActiveCell.Row.ToString());
                            DataTable dtIngredientes = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(row5, 2).Text), grid1.Cell(row5, 1).Text);
                            if (dtIngredientes.Rows.Count > 0)
                            {
                                bool control = Menu3.IncrementainsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(row5, 2).Text), grid1.Cell(row5, 1).Text);
                                if (control == false)
                                    return;
                            }
                            {
                                string auxCod;
                                decimal auxCant;
                                auxCant = 0;
                                string auxDescr = "";
                                // Inicializar a Vacio el Registro que estaba Abierto
                                if (grid1.Cell(row5, 15).Text.Trim() == "1")
                                {
                                    auxCod = grid1.Cell(row5, 1).Text;
                                    auxCant = (decimal)grid1.Cell(row5, 2).SingleValue;
                                    auxDescr = grid1.Cell(row5, 14).Text;
                                    // Proceder con la Eliminacion del Registro                        
                                    grid1.Selection.DeleteByRow();
                                    //Busqueda e Eliminacion de Insumos de Recetas
                                    for (int i = 1; i <= grid1.Rows - 1; i++)
                                    {
                                        if (grid1.Cell(i, 15).Text.Trim() == "2" && grid1.Cell(i, 14).Text.Trim() == auxDescr)
                                        {
                                            grid1.RemoveItem(i);
                                            // RemoveItem moves the following rows up. Stepping i
                                            // back rechecks the same index, so two matching rows
                                            // in a row are both removed.
                                            i--;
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
                            // Only the inventory path calls InsertaProductosAcumulados after
                            // deleting.
                            InsertaProductosAcumulados();
                        }
                        else
                        {  // Sin Lectura de Inventario
                            string auxCod;
                            decimal auxCant;
                            auxCant = 0;
                            string auxDescr = "";
                            int row4 = int.Parse(grid1.ActiveCell.Row.ToString());
                            // Inicializar a Vacio el Registro que estaba Abierto
                            if (grid1.Cell(row4, 15).Text.Trim() == "1")
                            {
                                auxCod = grid1.Cell(row4, 1).Text;
                                auxCant = (decimal)grid1.Cell(row4, 2).SingleValue;
                                auxDescr = grid1.Cell(row4, 14).Text;
                                // Proceder con la Eliminacion del Registro                        
                                grid1.Selection.DeleteByRow();
                                //Busqueda e Eliminacion de Insumos de Recetas
                                for (int i = 1; i <= grid1.Rows - 1; i++)
                                {
                                    if (grid1.Cell(i, 15).Text.Trim() == "2" && grid1.Cell(i, 14).Text.Trim() == auxDescr)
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

                            grid1.Refresh();
                            FuncionRecalculo();
                        }
                    }
                }
                int rowact = grid1.ActiveCell.Row;
                // If the row that becomes active after deletion has "-" in the
                // VENTAS_GRID_COL_ID_TIPO column, it is deleted as well.
                if (grid1.Cell(rowact, VENTAS_GRID_COL_ID_TIPO).Text == "-")
                {
                    grid1.Selection.DeleteByRow();
                    grid1.Refresh();
                    FuncionRecalculo();

                }

                grid1.Locked = true;
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // The button text chooses the action. "CAMBIAR CANTIDAD" opens the quantity
            // calculator, and any other text opens the Anticipos form.
            if (b3.Text == "CAMBIAR CANTIDAD")
            {
                // A new calculator is created on each click and its accept button is wired to
                // button2_Click. That handler reads frmCalculadoraMesas, so this field must hold
                // the open dialog.
                frmCalculadoraMesas = new CalculadoraMesas();
                frmCalculadoraMesas.button2.Click += new System.EventHandler(button2_Click);
                int row = int.Parse(grid1.ActiveCell.Row.ToString());
                if (row > 0)
                {
                    // The main form stays disabled until button2_Click re-enables it after a valid
                    // quantity.
                    frmFacturacionMesas.Enabled = false;
                    CommonClass.Funciones.EjecutarForm(MdiParent, frmCalculadoraMesas, false);

                }
            }
            else
            {
                Anticipos Facturacion = new Anticipos();
                CommonClass.Funciones.EjecutarForm(MdiParent, Facturacion, false);

            }

        }

        /// <summary>
        /// Shows btn_1's sub-menu with paging above 25 entries, then unsubscribes itself, so this
        /// handler runs only on the first click.
        /// </summary>
        private void btn_1_Click(object sender, EventArgs e)
        {
            LimpiaColorBotones();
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
            btn_1.Click -= btn_1_Click;
        }

        private void grid1_Click(object Sender, System.EventArgs e)
        {
            // Refreshes the extras button for the row that was clicked.
            ActualizaBotonExtras();
        }

        /// <summary>
        /// Opens the extras dialog for the active row, wiring its Aceptar button to
        /// btnAceptar_Click. It passes the limits on how many extras can still be added, based on
        /// the row's quantity minus the amounts already recorded in columns 8 and 9.
        /// </summary>
        private void ButtonExtras_Click(object sender, EventArgs e)
        {
            frmAgregados = new CamAgregados();
            frmAgregados.Aceptar.Click += new EventHandler(btnAceptar_Click);
            int rowExtra = int.Parse(grid1.ActiveCell.Row.ToString());
            frmAgregados.CodigoProducto = grid1.Cell(rowExtra, 1).Text;
            int auxadicionales;
            // The listed product codes allow 3 extras of the second kind per unit. Every other
            // code allows 1.
            if
                  (grid1.Cell(rowExtra, 1).Text == "V14071" |
                  grid1.Cell(rowExtra, 1).Text == "V14070" |
                  grid1.Cell(rowExtra, 1).Text == "V14073" |
                  grid1.Cell(rowExtra, 1).Text == "V14072" |
                  grid1.Cell(rowExtra, 1).Text == "V14089" |
                  grid1.Cell(rowExtra, 1).Text == "V14088" |
                  grid1.Cell(rowExtra, 1).Text == "V14107" |
                  grid1.Cell(rowExtra, 1).Text == "V14108" |
                  grid1.Cell(rowExtra, 1).Text == "V14121" |
                  grid1.Cell(rowExtra, 1).Text == "V14122" |
                  grid1.Cell(rowExtra, 1).Text == "V14020" |
                  grid1.Cell(rowExtra, 1).Text == "V14021" |
                  grid1.Cell(rowExtra, 1).Text == "V14013" |
                  grid1.Cell(rowExtra, 1).Text == "V14014" |
                  grid1.Cell(rowExtra, 1).Text == "V14087" |
                  grid1.Cell(rowExtra, 1).Text == "V14086"
                  )
                auxadicionales = 3;
            else
                auxadicionales = 1;
            // Evitar que los agregados sean superiores a la cantidad de Hamburguesas .
            frmAgregados.CantidadProductoPresa = 1000 * Convert.ToInt32(Convert.ToDouble(grid1.Cell(rowExtra, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(rowExtra, 8).Text);
            // Convert.ToInt32 rounds the quantity to the nearest integer, with halves going to the
            // even number. For a listed code with quantity 2 and column 9 numbers summing to 4,
            // the limit is 3×2−4 = 2.
            frmAgregados.CantidadProductoSoda = auxadicionales * Convert.ToInt32(Convert.ToDouble(grid1.Cell(rowExtra, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(rowExtra, 9).Text);
            frmAgregados.auxCantidadProductoPresa = 1000 * Convert.ToInt32(Convert.ToDouble(grid1.Cell(rowExtra, 2).Text));
            frmAgregados.auxCantidadProductoSoda = auxadicionales * Convert.ToInt32(Convert.ToDouble(grid1.Cell(rowExtra, 2).Text));

            // All eight extra buttons in the dialog follow whether btn_37 is enabled.
            if (btn_37.Enabled == false)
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
            CommonClass.Funciones.EjecutarForm(MdiParent, frmAgregados, false);
            // The global fields get the ConvierteEspacios form of columns 8 and 9.
            // btnAceptar_Click converts them back with ConvierteBarraBaja when saving.
            frmAgregados.txt1global = ConvierteEspacios(grid1.Cell(rowExtra, 8).Text);
            frmAgregados.txt2global = ConvierteEspacios(grid1.Cell(rowExtra, 9).Text);
            frmAgregados.txt1.Text = grid1.Cell(rowExtra, 8).Text;
            frmAgregados.txt2.Text = grid1.Cell(rowExtra, 9).Text;
            // n2 shows the same remaining count as CantidadProductoSoda.
            frmAgregados.n2.Text = (auxadicionales * Convert.ToInt32(Convert.ToDouble(grid1.Cell(rowExtra, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(rowExtra, 9).Text)).ToString();
        }

        private void button2_Click_1(object sender, EventArgs e)
        {
            // Turns on text wrap for the description cell of the first data row and redraws the
            // grid.
            int row = int.Parse(grid1.ActiveCell.Row.ToString());
            grid1.Cell(1, 3).WrapText = true;
            grid1.Refresh();
        }



        //METODOS DE FACTURAR
        private void BTNCONCLUIR_Click(object sender, EventArgs e)
        {
            // Clears the order lines and closes the frmCxC form.
            grid1.Rows = 1;
            frmCxC.Close();
        }


        private void Facturar_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The form is re-enabled only when no sale is being finalized.
            if (FinalizandoVenta == false)
            {
                
                FinalizandoVenta = false;
                this.Enabled = true;
            }
        }
    }
}
