/*
 * Button handlers for the table-service sales form. Menu clicks walk a category tree whose level
 * is read from the length of each button's Tag code; they set the Nivel breadcrumb buttons,
 * rebuild a paged submenu driven by contador2 and trackBar2, or add product lines to grid1. Other
 * handlers remove grid lines, open helper forms (calculator, extras, vouchers, yes/no prompt),
 * send the grid to be stored and printed as a comanda, and switch the b1–b8 buttons between two
 * label sets. The handlers share grid1 and several flags on this class, such as varDelivery,
 * EsVale, MasOpciones and Estado.
 */
using CommonClass;
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using FlexCell;

namespace VelleLio
{
    public partial class FacturacionMesas : Form
    {

        /// <summary>
        /// Tag holds a menu code, and its length picks the tree level: 3–4 characters is level 1,
        /// 5–6 is level 2, and so on. ObtieneComboMenuVentas turns on combo mode when column 1 of
        /// its first row equals 1. ArmaTablaconDatos returns a product code, or an empty string
        /// when the code is a category that has children.
        /// </summary>
        private void Button_Click2(object sender, EventArgs e)
        {
            // Clears the highlight on the other menu buttons before this one is painted yellow, so
            // only the last clicked button stays marked.
            LimpiaColorBotones2();
            ((Button)sender).BackColor = Color.Yellow;
            string CodPadre = ((Button)sender).Tag.ToString();
            // An empty result leaves combo mode off, and the click is then handled as a plain menu
            // or product click.
            var impresor = Menu3.ObtieneComboMenuVentas(CodPadre);
            string impresora = "";
            bool showCustomForm = false;
            if ((impresor.Rows.Count > 0))
            {
                impresora = Convert.ToString(impresor.Rows[0][0]);
                int mostrarFormComation = Convert.ToInt32(impresor.Rows[0][1]);
                if ((mostrarFormComation == 1))
                {
                    showCustomForm = true;
                }
            }
            string CodProducto = "";
            CodProducto = ArmaTablaconDatos(CodPadre);
            // Combo mode. CambiarDestino stays disabled while the combo is being put together, and
            // the normal branch turns it back on.
            if (showCustomForm)
            {
                CambiarDestino.Enabled = false;
                int length3 = CodPadre.Length;
                // A level-1 code that is also a product is the combo head. It sets the Nivel1
                // breadcrumb, shows its submenu and adds the priced combo line. Later component
                // clicks read Nivel1.Tag from here.
                if ((CodProducto != "") && (length3 == 4 || length3 == 3))
                {
                    Nivel1.Text = ((Button)sender).Text;
                    Nivel1.TextAlign = ContentAlignment.MiddleCenter;
                    Nivel1.Image = ((Button)sender).Image;
                    Nivel1.ImageAlign = ContentAlignment.TopCenter;
                    Nivel1.Tag = ((Button)sender).Tag.ToString();
                    Nivel1.Enabled = true;
                    string MenuPadre = ((Button)sender).Tag.ToString();
                    ArmaMenuSecundario(MenuPadre);
                    ApareceBotones();
                    // Pages hold 42 buttons, so the slider is shown only when there are more items
                    // than that. Its maximum comes from Redondea of the count and the page size.
                    if (contador2 > 42)
                    {
                        // Value 1 is stored. trackBar2_Scroll computes TrackBar as Maximum − Value
                        // + 1, so value 1 maps to the highest TrackBar number.
                        trackBar2.Maximum = Redondea(contador2, 42);
                        trackBar2.Value = 1;
                        trackBar2.Visible = true;
                    }
                    else
                    {
                        trackBar2.Visible = false;
                    }
                    // Every submenu redraw in this file uses the same sequence: ApareceBotones,
                    // the slider setup, ConstruccionMenuSecundario, then DesapareceBotones.
                    ConstruccionMenuSecundario();
                    DesapareceBotones();
                    if (varDelivery)
                    {
                        ArmaGrillaVentaDelivery(CodProducto);
                    }
                    else
                    {
                        ArmaGrillaVentaComboEspecial(CodProducto, CodPadre);
                    }
                    // Saldo is the voucher value minus the current total. For example, ValorVale
                    // 100 and Bs "35.50" give "64.50".
                    Saldo.Text = (Vales.ValorVale - TipoDouble(Bs.Text)).ToString("##,##0.00");
                }
                else
                {
                    // A level-2 category inside a combo only updates the Nivel2 breadcrumb and the
                    // submenu. No grid line is added.
                    if ((CodProducto == "") && (length3 == 6 || length3 == 5))
                    {
                        Nivel2.Text = ((Button)sender).Text;
                        Nivel2.TextAlign = ContentAlignment.MiddleCenter;
                        Nivel2.Image = ((Button)sender).Image;
                        Nivel2.ImageAlign = ContentAlignment.TopCenter;
                        Nivel2.Tag = ((Button)sender).Tag.ToString();
                        Nivel2.Enabled = true;
                        string MenuPadre2 = ((Button)sender).Tag.ToString();
                        ArmaMenuSecundario(MenuPadre2);
                        ApareceBotones();
                        if (contador2 > 42)
                        {
                            trackBar2.Maximum = Redondea(contador2, 42);
                            trackBar2.Value = 1;
                            trackBar2.Visible = true;
                        }
                        else
                        {
                            trackBar2.Visible = false;
                        }
                        ConstruccionMenuSecundario();
                        DesapareceBotones();
                    }
                    else
                    {
                        // A deeper code that resolves to a product is a combo component. It
                        // depends on Nivel1.Tag and Nivel2.Tag having been set by earlier clicks;
                        // a null Tag throws on ToString here.
                        if ((CodProducto != "") && length3 > 6)
                        {
                            string codPadreMenu = Nivel1.Tag.ToString();
                            string codPadreMenu2 = Nivel2.Tag.ToString();
                            // The component is added only while validarCantidadItemComboEspecial
                            // accepts it for these two parent codes. Otherwise the limit in
                            // cantidadItemComboEspecial is shown and nothing is added.
                            if (validarCantidadItemComboEspecial(codPadreMenu, codPadreMenu2))
                            {
                                if (varDelivery)
                                {
                                    ArmaGrillaVentaDelivery(CodProducto);
                                }
                                else
                                {
                                    // Outside delivery, the component line is added through
                                    // ArmaGrillaVentaSinPrecio together with both parent menu
                                    // codes.
                                    ArmaGrillaVentaSinPrecio(CodProducto, codPadreMenu, codPadreMenu2);
                                }
                            }
                            else
                            {
                                MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
                            }
                            Saldo.Text = (Vales.ValorVale - TipoDouble(Bs.Text)).ToString("##,##0.00");
                        }
                    }
                }
            }
            else
            {
                // Normal mode. An empty product code means the click opened a category, so the
                // breadcrumb for its level is set and the submenu is rebuilt.
                CambiarDestino.Enabled = true;
                if (CodProducto == "")
                {
                    int length = CodPadre.Length;
                    if (length == 4 || length == 3)
                    {
                        Nivel1.Text = ((Button)sender).Text;
                        Nivel1.TextAlign = ContentAlignment.MiddleCenter;
                        Nivel1.Image = ((Button)sender).Image;
                        Nivel1.ImageAlign = ContentAlignment.TopCenter;
                        Nivel1.Tag = ((Button)sender).Tag.ToString();
                        Nivel1.Enabled = true;
                    }
                    else
                    {
                        if (length == 6 || length == 5)
                        {
                            Nivel2.Text = ((Button)sender).Text;
                            Nivel2.TextAlign = ContentAlignment.MiddleCenter;
                            Nivel2.Image = ((Button)sender).Image;
                            Nivel2.ImageAlign = ContentAlignment.TopCenter;
                            Nivel2.Tag = ((Button)sender).Tag.ToString();
                            Nivel2.Enabled = true;
                        }
                        else
                        {
                            if (length == 8 || length == 7)
                            {
                                Nivel3.Text = ((Button)sender).Text;
                                Nivel3.TextAlign = ContentAlignment.MiddleCenter;
                                Nivel3.Image = ((Button)sender).Image;
                                Nivel3.ImageAlign = ContentAlignment.TopCenter;
                                Nivel3.Tag = ((Button)sender).Tag.ToString();
                                Nivel3.Enabled = true;
                            }
                            else
                            {
                                if (length == 10 || length == 9)
                                {
                                    Nivel4.Text = ((Button)sender).Text;
                                    Nivel4.TextAlign = ContentAlignment.MiddleCenter;
                                    Nivel4.Image = ((Button)sender).Image;
                                    Nivel4.ImageAlign = ContentAlignment.TopCenter;
                                    Nivel4.Tag = ((Button)sender).Tag.ToString();
                                    Nivel4.Enabled = true;
                                }
                                else
                                {
                                    if (length == 12 || length == 11)
                                    {
                                        Nivel5.Text = ((Button)sender).Text;
                                        Nivel5.TextAlign = ContentAlignment.MiddleCenter;
                                        Nivel5.Image = ((Button)sender).Image;
                                        Nivel5.ImageAlign = ContentAlignment.TopCenter;
                                        Nivel5.Tag = ((Button)sender).Tag.ToString();
                                        Nivel5.Enabled = true;
                                    }
                                    else
                                    {
                                        // Codes of 13–14 characters also write to Nivel5, so
                                        // Nivel5 is the deepest breadcrumb. Codes of any other
                                        // length set no breadcrumb but still get a submenu below.
                                        if (length == 14 || length == 13)
                                        {
                                            Nivel5.Text = ((Button)sender).Text;
                                            Nivel5.TextAlign = ContentAlignment.MiddleCenter;
                                            Nivel5.Image = ((Button)sender).Image;
                                            Nivel5.ImageAlign = ContentAlignment.TopCenter;
                                            Nivel5.Tag = ((Button)sender).Tag.ToString();
                                            Nivel5.Enabled = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The submenu is rebuilt for every category code, whether or not a breadcrumb
                    // level matched.
                    string MenuPadre3 = ((Button)sender).Tag.ToString();
                    ArmaMenuSecundario(MenuPadre3);
                    ApareceBotones();
                    if (contador2 > 42)
                    {
                        trackBar2.Maximum = Redondea(contador2, 42);
                        trackBar2.Value = 1;
                        trackBar2.Visible = true;
                    }
                    else
                    {
                        trackBar2.Visible = false;
                    }
                    ConstruccionMenuSecundario();
                    DesapareceBotones();
                }
                else
                {
                    // A product must pass three checks in this order: registered (the count in row
                    // 0 is "1"), active, and priced. Any failure shows a message and adds no line.
                    DataTable cuenta = Menu3.VerificaProductoExiste(CodProducto);
                    if (cuenta.Rows[0][0].ToString() == "1")
                    {
                        DataTable data2 = this.Menu3.VerificaProductoActivo(CodProducto);
                        // A result with one column counts as passing. A wider result carries the
                        // product name in column 1 of row 0, which the message then uses.
                        if (data2.Columns.Count == 1)
                        {
                            DataTable data3 = this.Menu3.VerificaProductoSinPrecio(CodProducto);
                            if (data3.Columns.Count == 1)
                            {
                                if (varDelivery)
                                {
                                    ArmaGrillaVentaDelivery(CodProducto);
                                }
                                else
                                {
                                    ArmaGrillaVenta(CodProducto);
                                }
                                this.Saldo.Text = (Vales.ValorVale - TipoDouble(this.Bs.Text)).ToString("##,##0.00");
                            }
                            else
                            {
                                MessageBox.Show("El Producto " + CodProducto + " - " + data3.Rows[0][1].ToString() + " No tiene PRECIO." + "\nComuniquese con CENTRAL para Solucionar el Problema.");
                            }
                        }
                        else
                        {
                            MessageBox.Show("El Producto " + CodProducto + " - " + data2.Rows[0][1].ToString() + " no esta ACTIVO para su Venta." + "\n Comuniquese con CENTRAL para Solucionar el Problema.");
                        }
                    }
                    else
                    {
                        MessageBox.Show("El Producto " + CodProducto + " - " + ((Button)sender).Text + " no esta REGISTRADO para su Venta." + "\n Comuniquese con CENTRAL para Solucionar el Problema.");
                    }
                }
            }
        }

        /// <summary>
        /// Maps the slider to the page number with the scale reversed. With Maximum 3, value 3
        /// gives TrackBar 1 and value 1 gives 3. The submenu is rebuilt on every scroll.
        /// </summary>
        private void trackBar2_Scroll(object sender, EventArgs e)
        {
            ApareceBotones();
            TrackBar = trackBar2.Maximum - trackBar2.Value + 1;
            if (trackBar2.Value == trackBar2.Value)
            {
                ConstruccionMenuSecundario();
                DesapareceBotones();
            }
        }

        /// <summary>
        /// Starts the Windows on-screen keyboard ("osk") for touch terminals.
        /// </summary>
        private void btnTeclado_Click(object sender, EventArgs e)
        {
            Process.Start("osk");
        }

        /// <summary>
        /// Removes the selected grid line after a Yes answer. Row 0 is the header, so grid1 must
        /// have at least one data row. The grid is unlocked for the edit and locked again at the
        /// end.
        /// </summary>
        private void button30_Click(object sender, EventArgs e)
        {
            bool locked;
            DialogResult pregunta = MessageBox.Show("¿Esta Seguro de eliminar el producto?", "Eliminar Registro", Funciones.BotonesG);
            if ((pregunta == DialogResult.Yes) & (grid1.Rows > 1))
            {
                this.grid1.Locked = false;
                // In delivery mode the row is only deleted and the totals recomputed, with no
                // stock or child-line handling.
                if (FacturacionMesas.varDelivery)
                {
                    grid1.Selection.DeleteByRow();
                    grid1.Refresh();
                    FuncionRecalculo();
                }
                else
                {
                    // When the WL_RECETA setting is true, the ingredients for the line's quantity
                    // (column 2) and product (column 1) are put back into stock. If that call
                    // returns false, the deletion is abandoned.
                    locked = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                    if (locked)
                    {
                        int num = int.Parse(grid1.ActiveCell.Row.ToString());
                        var tabla = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(num, 2).Text), grid1.Cell(num, 1).Text);
                        int cont = tabla.Rows.Count;
                        if (cont > 0)
                        {
                           
                            bool resultado = Menu3.IncrementainsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(num, 2).Text), grid1.Cell(num, 1).Text);

                            if (resultado == false)
                            {
                                return;
                            }
                        }

                            string codProduct = "";
                            decimal cantidad;
                            cantidad = 0;
                            string secuencia = "";

                            // Column 15 "1" marks a parent line and column 14 holds its sequence.
                            // Lines with column 15 "2" and the same sequence are its children and
                            // are removed with it.
                            if ((grid1.Cell(num, 15).Text.Trim() == "1"))
                            {
                                codProduct = grid1.Cell(num, 1).Text;
                                cantidad = Convert.ToDecimal(grid1.Cell(num, 2).SingleValue);
                                secuencia = grid1.Cell(num, 14).Text;
                                grid1.Selection.DeleteByRow();
                                int j = 1;

                                while (!(j > grid1.Rows - 1))
                                {
                                    if ((grid1.Cell(j, 15).Text.Trim() == "2") && (grid1.Cell(j, 14).Text.Trim() == secuencia))
                                    {
                                        // RemoveItem shifts the later rows up, so j-- makes the
                                        // loop check the same index again. If rows 3 and 4 are
                                        // both children, row 3 is removed, row 4 becomes row 3,
                                        // and that row is checked next.
                                        grid1.RemoveItem(j);
                                        j--;
                                    }
                                    j++;
                                }
                            }
                            else
                            {
                                grid1.Selection.DeleteByRow();
                            }
                            grid1.Refresh();
                            FuncionRecalculo();
                        // Only this recipe branch calls InsertaProductosAcumulados after the line
                        // is removed.
                        InsertaProductosAcumulados();
                    }
                    else
                    {
                        // Same parent and child removal as above, without putting stock back.
                        string codProduct = "";
                        decimal cantidad;
                        cantidad = 0;
                        string secuencia = "";
                        int num = int.Parse(grid1.ActiveCell.Row.ToString());
                        
                        if ((grid1.Cell(num, 15).Text.Trim() == "1"))
                        {
                            codProduct = grid1.Cell(num, 1).Text;
                            cantidad = Convert.ToDecimal(grid1.Cell(num, 2).SingleValue);
                            secuencia = grid1.Cell(num, 14).Text;
                            grid1.Selection.DeleteByRow();
                            int j = 1;

                            while (!(j > grid1.Rows - 1))
                            {
                                if ((grid1.Cell(j, 15).Text.Trim() == "2") && (grid1.Cell(j, 14).Text.Trim() == secuencia))
                                {
                                    grid1.RemoveItem(j);
                                    j--;
                                }
                                j++;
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
                this.grid1.Locked = true;
            }
        }

        /// <summary>
        /// b3 has two uses chosen by its label. "CAMBIAR CANTIDAD" opens the quantity calculator
        /// wired to button2_Click, but only when the active row is a data row (above 0). Any other
        /// label opens the cash advances form.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (b3.Text == "CAMBIAR CANTIDAD")
            {
                frmCalculadoraMesas = new CalculadoraMesas();
                frmCalculadoraMesas.button2.Click += button2_Click;
                int rowActiva = int.Parse(grid1.ActiveCell.Row.ToString());
                if (rowActiva > 0)
                {
                    // This form stays disabled while the calculator is open.
                    frmFacturacionMesas.Enabled = false;
                    Funciones.EjecutarForm(base.MdiParent, frmCalculadoraMesas, false);
                }
            }
            else
            {
                Anticipos frmAnticipos = new Anticipos();
                Funciones.EjecutarForm(base.MdiParent, frmAnticipos, false);
            }
        }

        /// <summary>
        /// Opens the submenu for btn_1's Tag with 25 buttons per page. The slider starts at
        /// Maximum, which the scroll mapping treats as TrackBar 1. The handler unsubscribes itself
        /// at the end, so it runs once per subscription.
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
            {
                trackBar2.Visible = false;
            }
            ConstruccionMenuSecundario();
            DesapareceBotones();
            btn_1.Click -= btn_1_Click;
        }

        /// <summary>
        /// Clicking a grid line refreshes the extras button for the selected row.
        /// </summary>
        private void grid1_Click(object Sender, EventArgs e)
        {
            ActualizaBotonExtras();
        }
        /// <summary>
        /// Opens the extras form for the active line. The Presa allowance is 1000 per unit and the
        /// Soda allowance is num per unit: 3 for the listed product codes and 1 for all others.
        /// Each remaining amount is the allowance times the quantity, minus SumaNumerosdeCadena of
        /// column 8 or 9.
        /// </summary>
        private void ButtonExtras_Click(object sender, EventArgs e)
        {
            frmAgregados = new Agregados();
            frmAgregados.Aceptar.Click += btnAceptar_Click;
            int rowActiva = int.Parse(grid1.ActiveCell.Row.ToString());
            frmAgregados.CodigoProducto = grid1.Cell(rowActiva, 1).Text;
            int num;
            if ((grid1.Cell(rowActiva, 1).Text == "V14071" | grid1.Cell(rowActiva, 1).Text == "V14070" | grid1.Cell(rowActiva, 1).Text == "V14073" | grid1.Cell(rowActiva, 1).Text == "V14072" | grid1.Cell(rowActiva, 1).Text == "V14089" | grid1.Cell(rowActiva, 1).Text == "V14088" | grid1.Cell(rowActiva, 1).Text == "V14107" | grid1.Cell(rowActiva, 1).Text == "V14108" | grid1.Cell(rowActiva, 1).Text == "V14121" | grid1.Cell(rowActiva, 1).Text == "V14122" | grid1.Cell(rowActiva, 1).Text == "V14020" | grid1.Cell(rowActiva, 1).Text == "V14021" | grid1.Cell(rowActiva, 1).Text == "V14013" | grid1.Cell(rowActiva, 1).Text == "V14014" | grid1.Cell(rowActiva, 1).Text == "V14087" | grid1.Cell(rowActiva, 1).Text == "V14086"))
            {
                num = 3;
            }
            else
            {
                num = 1;
            }
            // Convert.ToInt32 rounds the quantity to the nearest even number on ties, so "1.5"
            // becomes 2 and "2.5" also becomes 2. With quantity 2, num 3 and a column-9 sum of 4,
            // the Soda remainder is 3×2−4 = 2.
            frmAgregados.CantidadProductoPresa = 1000 * Convert.ToInt32(Convert.ToDouble(grid1.Cell(rowActiva, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(rowActiva, 8).Text);
            frmAgregados.CantidadProductoSoda = num * Convert.ToInt32(Convert.ToDouble(grid1.Cell(rowActiva, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(rowActiva, 9).Text);
            frmAgregados.auxCantidadProductoPresa = 1000 * Convert.ToInt32(Convert.ToDouble(grid1.Cell(rowActiva, 2).Text));
            frmAgregados.auxCantidadProductoSoda = num * Convert.ToInt32(Convert.ToDouble(grid1.Cell(rowActiva, 2).Text));
            // The eight extras buttons follow whether btn_37 is enabled.
            if (!btn_37.Enabled)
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
            Funciones.EjecutarForm(base.MdiParent, frmAgregados, false);
            // The text fields are filled after EjecutarForm returns, from the raw and the
            // converted text of columns 8 and 9.
            frmAgregados.txt1global = ConvierteEspacios(grid1.Cell(rowActiva, 8).Text);
            frmAgregados.txt2global = ConvierteEspacios(grid1.Cell(rowActiva, 9).Text);
            frmAgregados.txt1.Text = grid1.Cell(rowActiva, 8).Text;
            frmAgregados.txt2.Text = grid1.Cell(rowActiva, 9).Text;
            // n2 shows the same Soda remainder that was computed for CantidadProductoSoda.
            frmAgregados.n2.Text = (num * Convert.ToInt32(Convert.ToDouble(grid1.Cell(rowActiva, 2).Text)) - SumaNumerosdeCadena(grid1.Cell(rowActiva, 9).Text)).ToString();
        }

        /// <summary>
        /// Turns on text wrapping only for cell (1,3), whichever row is active, and then repaints
        /// the grid.
        /// </summary>
        private void button2_Click_1(object sender, EventArgs e)
        {
            int rowActiva = int.Parse(grid1.ActiveCell.Row.ToString());
            grid1.Cell(1, 3).WrapText = true;
            grid1.Refresh();
        }

        /// <summary>
        /// Clears all data rows (only the header row is left) and closes the accounts-receivable
        /// form.
        /// </summary>
        private void BTNCONCLUIR_Click(object sender, EventArgs e)
        {
            grid1.Rows = 1;
            frmCxC.Close();
        }

        /// <summary>
        /// When the form is closing without a sale being finished, the form is enabled again.
        /// </summary>
        private void Facturar_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!FinalizandoVenta)
            {
                FinalizandoVenta = false;
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Static, so every instance shares it. button34_Click reads Rows[0], so the table must
        /// hold at least one row before the click or the indexer throws.
        /// </summary>
        public static DataTable dtDosificaciones;
        /// <summary>
        /// The label on b1 picks the action. "PREPARAR" stores the grid as a table order and prints
        /// the comanda, "VALES" opens the voucher form, and any other label opens the
        /// product-voucher data form.
        /// </summary>
        public void button34_Click(object sender, EventArgs e)
        {
            // A WN_COI value of 112 makes the code store cod_comanda and cod_mesa instead of
            // NumComanda and mesa, and skips reopening the table-control form.
            int tipoReserva = Convert.ToInt32(Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig));
            string NumAutorizacion = "";
            NumAutorizacion = dtDosificaciones.Rows[0]["NUM_AUTORIZACION"].ToString();
            if (b1.Text == "PREPARAR")
            {

                if (grid1.Rows > 1)
                {

                    // The form is disabled and hidden while the order is sent, and the
                    // table-control form is shown afterwards.
                    this.Enabled = false;
                    Visible = false;
                    string val_NumeroEquipo = System.Environment.MachineName;
                    string usuario = ControlMesas.usuarioCajero;
                    DataTable cadena0 = tran.REGISTRO_MESA_TEMPDataTable();
                    // A row followed by a row with an empty code is an item plus its note. The
                    // note's column 3 text comes first, then a newline, then the item text, and
                    // i++ skips the note row. For example, "Pollo" followed by a codeless "sin
                    // sal" gives "sin sal\nPollo".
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

                        // Rows with an empty code are never stored as separate records.
                        if ((grid1.Cell(i, 1).Text != ""))
                        {
                            var row = cadena0.NewRow();
                            row["COD_PRODUCTO"] = grid1.Cell(i, 1).Text;
                            row["DESCRIPCION"] = Descripcion;
                            // Quantity comes from column 2 and the charged amount from column 5,
                            // both parsed with TipoDouble.
                            row["CANTIDAD"] = Convert.ToDecimal(TipoDouble(grid1.Cell(i, 2).Text));
                            row["COBRADO"] = Convert.ToDecimal(TipoDouble(grid1.Cell(i, 5).Text));
                            row["NUM_AUTORIZACION"] = NumAutorizacion;
                            // New records start uninvoiced, with FACTURA 0, FACTURADO 0 and CUENTA
                            // false, and are flagged for the kitchen with COCINA 1.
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

                    // Column 2 of the first returned row gives the comanda number. It replaces
                    // NumComanda before the comanda is printed.
                    var insertado = FacturarC.InsertaRegistroMesa(cadena0, NumAutorizacion, mesa);
                    int contador_mesa = int.Parse(insertado.Rows[0][0].ToString());
                    NumComanda = int.Parse(insertado.Rows[0][2].ToString());

                    // The cashier's display name is column 0 of the first row returned by
                    // ObtieneNombre. It is printed on the comanda together with the table and
                    // comanda numbers.
                    DataTable datatableCajero = Menu2.ObtieneNombre(ControlMesas.usuarioCajero);

                    if (varDelivery)
                    {
                        ModuloImpresionComanda(grid1, mesa.ToString(), NumComanda.ToString(), datatableCajero.Rows[0][0].ToString(), false, "", false, "");
                    }
                    else
                    {
                        ModuloImpresionComanda(grid1, mesa.ToString(), NumComanda.ToString(), datatableCajero.Rows[0][0].ToString(), false, "", false, "");
                    }

                    // Clears the delivery and voucher state so it does not carry over to the next
                    // order.
                    NumComandaDelivery = null;
                    EsVale = false;
                    CodigoClienteVale = null;

                    // GridLista is set to this same grid object, not a copy. Table numbers start
                    // at 1 and btnMesa starts at 0, so table 5 focuses btnMesa[4].
                    if (tipoReserva != 112)
                    {
                        frmControlMesas = new ControlMesas();
                        ControlMesas.GridLista = grid1;
                        ControlMesas.GridLista.Rows = grid1.Rows;
                        ControlMesas.GridLista.Cols = grid1.Cols;

                        Funciones.EjecutarForm(base.MdiParent, frmControlMesas, false);
                        ControlMesas.frmControlMesas.vermesa(mesa);
                        ControlMesas.frmControlMesas.btnMesa[mesa - 1].Focus();
                        ControlMesas.frmControlMesas.mesa = mesa;
                    }
                }
            }
            else
            {
                if (b1.Text == "VALES")
                {
                    // The unsold products are returned and the grid is cleared before the voucher
                    // form opens. The voucher form's Registrar button is wired to
                    // buttonRegistrar_Click.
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
                    frmFacturacionMesas.Enabled = false;
                    Funciones.EjecutarForm(this.MdiParent, this.frmValesMesas, false);
                }
                else
                {
                    this.frmDatosValeProd = new DatosValeProducto();
                    this.frmDatosValeProd.btnimprimir.Click += this.btnimprimir_Click;
                    Funciones.EjecutarForm(base.MdiParent, this.frmDatosValeProd, false);
                }
            }
        }

        /// <summary>
        /// Clears the LED display. If a table was open, this also empties the grid, resets nroMesa
        /// and re-enables the table-attention form. The form is closed in every case.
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

            base.Close();
        }

        /// <summary>
        /// Asks for confirmation. This form stays disabled until btnsi enables it again.
        /// </summary>
        private void button29_Click(object sender, EventArgs e)
        {
            frmFacturacionMesas.Enabled = false;
            frmSiNo = new SiNo();
            frmSiNo.btnsi.Click += btnsi;
            Funciones.EjecutarForm(base.MdiParent, frmSiNo, false);
        }

        /// <summary>
        /// Loads the post-pay order selected in the list. The order number is read from characters
        /// 7–8 of the item text and formatted with "0#", so 5 becomes "05". Item text shorter than
        /// 9 characters makes Substring throw.
        /// </summary>
        private void botonfacturar_Click(object sender, EventArgs e)
        {
            frmPostPago.cadenaNombreListBox = null;
            if (frmPostPago.listBox1.SelectedItem != null)
            {
                int nro_pedido;
                int index = frmPostPago.listBox1.Items.IndexOf(frmPostPago.listBox1.SelectedItem);
                frmPostPago.cadenaNombreListBox = frmPostPago.listBox1.Items[index].ToString();
                nro_pedido = int.Parse(frmPostPago.cadenaNombreListBox.Substring(7, 2));
                DataTable cadena0 = PostPagoC.ObtienePedidosPostPago(nro_pedido.ToString("0#"));
                // Works only on an empty grid (header row only). Otherwise the user is asked to
                // clear the grid first.
                if (grid1.Rows == 1)
                {
                    grid1.Rows = cadena0.Rows.Count + 1;
                    for (int i = 1; i <= cadena0.Rows.Count; i++)
                    {
                        // Data columns 1–7 are copied into grid columns 1–7. The total and the
                        // amount in words are recomputed on each pass, and the last pass leaves
                        // the full sum.
                        grid1.Cell(i, 1).Text = cadena0.Rows[i - 1][1].ToString();
                        grid1.Cell(i, 2).Text = cadena0.Rows[i - 1][2].ToString();
                        grid1.Cell(i, 3).Text = cadena0.Rows[i - 1][3].ToString();
                        grid1.Cell(i, 4).Text = cadena0.Rows[i - 1][4].ToString();
                        grid1.Cell(i, 5).Text = cadena0.Rows[i - 1][5].ToString();
                        grid1.Cell(i, 6).Text = cadena0.Rows[i - 1][6].ToString();
                        grid1.Cell(i, 7).Text = cadena0.Rows[i - 1][7].ToString();
                        grid1.Cell(i, 1).ForeColor = Color.Red;
                        grid1.Cell(i, 2).ForeColor = Color.Red;
                        grid1.Cell(i, 3).ForeColor = Color.Red;
                        grid1.Cell(i, 4).ForeColor = Color.Red;
                        grid1.Cell(i, 5).ForeColor = Color.Red;
                        grid1.Cell(i, 3).WrapText = true;
                        grid1.Row(i).AutoFit();
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                    }
                    b1.Enabled = true;
                    // Runs the b1 handler directly, so what happens next depends on b1's current
                    // label.
                    button34_Click(sender, e);
                    b5.Enabled = false;
                    b6.Enabled = false;
                    b9.Visible = true;
                    bCortesia.Enabled = true;
                    DeshabilitaBotones();
                }
                else
                {
                    MessageBox.Show("Primero Debe Limpiar la Tabla de Pedidos");
                }

            }
        }

        /// <summary>
        /// A Yes answer in delivery mode empties the grid, recomputes the totals and closes the
        /// prompt. Outside delivery, DevuelveyLimpiaItemsdeGrilla handles the grid. The main form
        /// is re-enabled in both cases.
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
            frmFacturacionMesas.Enabled = true;
        }

        /// <summary>
        /// Opens the reservations and delivery form, sets the static FacturarMesas.VentaConcluida
        /// to true, creates a new billing form and then runs button8_Click.
        /// </summary>
        private void button28_Click(object sender, EventArgs e)
        {
            Enabled = false;
            ReservasyDelivery frmDelivery2 = new ReservasyDelivery();
            Funciones.EjecutarForm(MdiParent, frmDelivery2, false);
            FacturarMesas.VentaConcluida = true;
            frmFacturarMesas = new FacturarMesas();
            button8_Click(sender, e);
        }

        /// <summary>
        /// Switches between two button layouts using MasOpciones. The extra-options layout saves
        /// b2's enabled state in Estado and then enables b2. The normal layout restores b2 from
        /// Estado, so the first branch must run before the second for Estado to be meaningful.
        /// </summary>
        private void button27_Click(object sender, EventArgs e)
        {
            HabilitaBotones();
            Enabled = true;
			if (MasOpciones)
			{
				// In the extra-options layout, VALES can be used only outside delivery mode.
				if (!varDelivery)
				{
					b1.Enabled = true;
				}
				else
				{
					b1.Enabled = false;
				}
				b1.Text = "VALES";
				b2.Text = "ARQUEO RAPIDO";
				b3.Text = "ANTICIPOS DE CAJA";
				b4.Text = "FACTURACION MANUAL";
				b4.Visible = true;
				b5.Visible = false;
				b6.Visible = false;
				b7.Visible = false;
				bCortesia.Visible = false;
				b8.Text = "RETORNAR";
				MasOpciones = false;
				Estado = b2.Enabled;
				b2.Enabled = true;
				return;
			}

			// Going back to the normal layout cancels an unfinished product voucher. Its products
			// are returned, the grid is emptied and the accumulated products are inserted again.
			if (EsVale & !EsValeValor)
			{
				EsVale = false;
				DevuelveProductosnoVendidos();
				grid1.Rows = 1;
                InsertaProductosAcumulados();
                MessageBox.Show("EL VALE POR PRODUCTO FUE CANCELADO", "ATENCION");
			}

			// PREPARAR and courtesy are enabled only when the grid holds at least one line.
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

			b1.Text = "PREPARAR";
			b2.Text = "REIMPRIMIR";
			b3.Text = "CAMBIAR CANTIDAD";
			b5.Visible = true;
			b6.Visible = true;
			b7.Visible = true;
			bCortesia.Visible = true;
			b8.Text = "MAS OPCIONES";

			MasOpciones = true;
			b2.Enabled = Estado;
        }

        private void buttonRegistrar_Click(object sender, EventArgs e)
        {
            // Nothing is registered unless Vales.CanjeRegistrado is set.
            if ((Vales.CanjeRegistrado))
            {
                // For a product voucher, each row of the voucher grid adds its column-1 product to
                // the sale. The repeat count is read from column 5 of the same row index in
                // Vales.frmVales.grid1. The total, the amount in words and the buttons are updated
                // inside the loop, and b1 becomes "IMPRIMIR VALE".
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

                    // Wraps the description column and fits the height of every data row to its
                    // text.
                    for (int j = 1; j <= this.grid1.Rows - 1; j++)
                    {
                        this.grid1.Cell(j, 3).WrapText = true;
                        this.grid1.Row(j).AutoFit();
                    }
                }
                else
                {
                    // For a value voucher, the voucher grid is copied cell by cell into a new
                    // GrillaVales, starting at row 1 and column 1, so the header row and column
                    // are not copied. The remaining balance is then shown and the discount name is
                    // set to "VALE".
                    this.GrillaVales = new Grid();
                    this.GrillaVales.Rows = this.frmValesMesas.Grilla.Rows;
                    this.GrillaVales.Cols = this.frmValesMesas.Grilla.Cols;
                    for (int i = 1; i <= (this.frmValesMesas.Grilla.Rows - 1); i++)
                    {
                        for (int j = 1; j <= (this.frmValesMesas.Grilla.Cols - 1); j++)
                        {
                            this.GrillaVales.Cell(i, j).Text = this.frmValesMesas.Grilla.Cell(i, j).Text;
                        }
                    }
                    double saldo10 = Vales.ValorVale - TipoDouble(Bs.Text);
                    Saldo.Text = saldo10.ToString("##,##0.00");

                    this.Saldo.Visible = true;
                    this.label3.Visible = true;
                    Facturar.NombreDescuento = "VALE";
                }
                // In both cases the voucher list grid is copied into GridVales, without its header
                // row and column, before the voucher form is closed.
                this.GridVales.Rows = ValesMesas.frmVales.grid1.Rows;
                this.GridVales.Cols = ValesMesas.frmVales.grid1.Cols;
                for (int i = 1; i <= (ValesMesas.frmVales.grid1.Rows - 1); i++)
                {
                    for (int j = 1; j <= (ValesMesas.frmVales.grid1.Cols - 1); j++)
                    {
                        this.GridVales.Cell(i, j).Text = ValesMesas.frmVales.grid1.Cell(i, j).Text;
                    }
                }
                this.frmValesMesas.Close();
            }
        }
    }
}
