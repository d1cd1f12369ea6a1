/*
 * Handles the button, slider and grid events of the sales preview form. Menu buttons check a
 * product in the database and then either add it to the sale grid grid1 or open the combo and
 * special-combo submenus. Other handlers delete grid rows, open the extras dialog, load post-paid
 * orders, register vouchers and print a voucher invoice. Most handlers share grid1 and the total
 * label Bs, and after changing grid1 they recalculate, or re-sum column 5 into Bs and its
 * written-out amount. Submenu paging relies on counters (contador2, contador3, contador4) that are
 * reset before an Arma... builder runs and read after it, to size a track bar through Redondea
 * before the Construccion... method lays out the buttons.
 */
using CommonClass;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using VelleLio;
using System.Drawing.Drawing2D;
using BusinessLogic;
using System.Diagnostics;
using FlexCell;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Microsoft.PointOfService;
using System.Security.Cryptography.X509Certificates;



namespace VelleLio
{
    public partial class MenuVentasVistaPrevia : Form
    {
        /// <summary>
        /// Runs when a submenu button is pressed, with the menu code in the button's Tag. The other
        /// buttons are cleared and this one is highlighted yellow. Two lookups then choose the
        /// path: a special combo, a plain combo (Combo equals "True"), or a single product that
        /// goes straight into the grid.
        /// </summary>
        private void Button_Click2(object sender, EventArgs e)
        {
            LimpiaColorBotones2();
            Button btn = (Button)sender;
            ((Button)sender).BackColor = Color.Yellow;
            var CodMenu = ((Button)sender).Tag.ToString();
            // The first cell of the first row, if any, is read as the combo flag. Finding a row
            // also resets ComboEspecial to false before the special-combo lookup below can set it
            // again.
            DataTable dt = Menu3.ObtieneComboMenuVentas(CodMenu);
            string Combo = "";

            if (dt.Rows.Count > 0)
            {
                Combo = Convert.ToString(dt.Rows[0][0]);
                ComboEspecial = false;
            }
            DataTable dt1 = Menu3.ObtieneComboEspecialMenuVentas(CodMenu);
            bool ComboE = false;
            if (dt1.Rows.Count > 0)
            {
                // The special flag comes back as a number, so it is converted to int and then to
                // bool: 1 gives true and 0 gives false.
                ComboE = Convert.ToBoolean(Convert.ToInt32(dt1.Rows[0][0]));
                ComboEspecial = Convert.ToBoolean(ComboE);

                if (ComboEspecial)
                {
                    // ArmaTablaconDatos turns the menu code into the product code used by the
                    // three checks below.
                    var CodigoProducto = ArmaTablaconDatos(((Button)sender).Tag.ToString());                    
                   
                    // Three checks run in order, and each must pass before the next: the product
                    // exists (first cell "1"), is active, and has a price. The active and price
                    // checks signal success by returning a single-column table. Otherwise column 1
                    // of the first row carries the product name for the message.
                    DataTable Verifica = Menu3.VerificaProductoExiste(CodigoProducto);
                    if (Verifica.Rows[0][0].ToString() == "1")
                    {

                        DataTable Verifica2 = Menu3.VerificaProductoActivo(CodigoProducto);
                        if (Verifica2.Columns.Count == 1)
                        {
                            DataTable Verifica3 = Menu3.VerificaProductoSinPrecio(CodigoProducto);
                            if (Verifica3.Columns.Count == 1)
                            {
                                // The quantity box is shown and focused here, and its visibility
                                // is what disables the combo panels further down in this handler.
                                gbxCantidadComboEspecial.Visible = true;
                                txtCantComboEspecial.Focus();

                                if (varDelivery) ArmaGrillaVentaDelivery(CodigoProducto); else ArmaGrillaVentaComboEspecial(CodigoProducto, CodMenu);
                                // Saldo shows what is left of the voucher value after the current
                                // total. For example, a voucher of 100 with Bs at 35.50 shows
                                // 64.50.
                                double Saldo1 = Vales.ValorVale - TipoDouble(Bs.Text);
                                Saldo.Text = Saldo1.ToString("##,##0.00");
                            }
                            else
                            {
                                MessageBox.Show("El Producto " + CodigoProducto + " - " + Verifica3.Rows[0][1].ToString() + " No tiene PRECIO.\nComuniquese con CENTRAL para Solucionar el Problema.");
                                // Returning here means the special-combo panels below are never
                                // opened when a check fails.
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show("El Producto " + CodigoProducto + " - " + Verifica2.Rows[0][1].ToString() + " no esta ACTIVO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("El Producto " + CodigoProducto + " - " + ((Button)sender).Text.ToString() + " no esta REGISTRADO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                        return;
                    }
                }
            }

            string CodigoProducto2 = "";

            // ComboE is true only when the special-combo lookup returned a nonzero flag and the
            // product passed all three checks, because every failure returned above.
            if (ComboE)
            {
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = CodMenu;

                gbxCombo.Visible = true;
                gbxComboEspecial.Visible = true;
                btnCambiarDestino.Enabled = false;

                //Deshabilita Si aparece la Cantidad de Combo Especial
                if (gbxCantidadComboEspecial.Visible)
                {
                    gbxCombo.Enabled = false;
                    gbxComboEspecial.Enabled = false;
                }

                // contador4 is reset to 1 before ArmaSubMenuKombosEspecial and read after it to
                // decide paging. The buttons are shown before the submenu is built and hidden
                // again after the layout.
                ApareceBotonesComboEspecial();
                contador4 = 1;
                ArmaSubMenuKombosEspecial(CodMenu);
                // Special combos fit four buttons per page. Above that count the track bar is
                // shown, with Redondea(contador4, 4) as its maximum and its value starting at 1.
                if (contador4 > 4)
                {
                    trackBar4.Maximum = Redondea(contador4, 4);
                    trackBar4.Value = 1;
                    trackBar4.Visible = true;
                }
                else
                    trackBar4.Visible = false;
                ConstruccionSubMenuKombosEspecial();
                DesapareceBotonesComboEspecial();

                ApareceBotonesCombo();
                DeshabilitaBotonesFactura();

                contador3 = 1;
                // On this path the regular combo submenu is built with an empty code, unlike the
                // plain-combo path below, which passes CodMenu. Nine buttons fit per page.
                ArmaSubMenuKombos("");

                if (contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(contador3, 9);
                    trackBar3.Value = 1;
                    trackBar3.Visible = true;
                }
                else
                    trackBar3.Visible = false;

                ConstruccionSubMenuKombos();
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();
            }
            else if (Combo == "True")
            {
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = CodMenu;

                ApareceBotonesCombo();
                DeshabilitaBotonesFactura();

                gbxCombo.Visible = true;

                // The value is set to 1 before the maximum is recalculated. When paging is needed
                // the slider ends on its maximum rather than on 1.
                trackBar3.Value = 1;
                contador3 = 1;
                ArmaSubMenuKombos(CodMenu);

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
            else
            {
                // Plain product path. It runs the same three checks as the special combo, but a
                // failure only shows a message and ends the handler. On success the product goes
                // to the delivery grid or the normal sale grid, and the voucher balance is
                // refreshed.
                CodigoProducto2 = ArmaTablaconDatos(((Button)sender).Tag.ToString());
                DataTable Verifica = Menu3.VerificaProductoExiste(CodigoProducto2);
                if (Verifica.Rows[0][0].ToString() == "1")
                {

                    DataTable Verifica2 = Menu3.VerificaProductoActivo(CodigoProducto2);
                    if (Verifica2.Columns.Count == 1)
                    {
                        DataTable Verifica3 = Menu3.VerificaProductoSinPrecio(CodigoProducto2);
                        if (Verifica3.Columns.Count == 1)
                        {
                            if (varDelivery) ArmaGrillaVentaDelivery(CodigoProducto2); else ArmaGrillaVenta(CodigoProducto2);
                            double Saldo1 = Vales.ValorVale - TipoDouble(Bs.Text);
                            Saldo.Text = Saldo1.ToString("##,##0.00");
                        }
                        else
                        {
                            MessageBox.Show("El Producto " + CodigoProducto2 + " - " + Verifica3.Rows[0][1].ToString() + " No tiene PRECIO.\nComuniquese con CENTRAL para Solucionar el Problema.");
                        }
                    }
                    else
                    {
                        MessageBox.Show("El Producto " + CodigoProducto2 + " - " + Verifica2.Rows[0][1].ToString() + " no esta ACTIVO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                    }
                }
                else
                {
                    MessageBox.Show("El Producto " + CodigoProducto2 + " - " + ((Button)sender).Text.ToString() + " no esta REGISTRADO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                }

            }
        }

        /// <summary>
        /// Pages the secondary menu. The slider value is inverted into TrackBar: with Maximum 3,
        /// position 3 gives 1 and position 1 gives 3. The menu is then rebuilt with its buttons
        /// shown, and the unused ones are hidden again.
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

        private void btnTeclado_Click(object sender, EventArgs e)
        {
            // Launches the Windows on-screen keyboard through the osk command.
            int FormID = Process.Start(@"osk").Id;
        }

        /// <summary>
        /// Deletes the active row of grid1 after a yes/no prompt. Nothing is deleted when the grid
        /// holds only its header row (Rows is 1). The grid is unlocked for the edit and locked
        /// again at the end.
        /// </summary>
        private void button30_Click(object sender, EventArgs e)
        {
            DialogResult resultado1 = MessageBox.Show("¿Esta Seguro de eliminar el producto?", "Eliminar Registro", Funciones.BotonesG);
            // The non-short-circuit & evaluates both sides, so the prompt is always shown even
            // when the grid has no data rows.
            if (resultado1 == DialogResult.Yes & grid1.Rows > 1)
            {
                grid1.Locked = false;

                if (varDelivery)
                {
                    grid1.Selection.DeleteByRow();

                    grid1.Refresh();

                    FuncionRecalculo();
                }
                else
                {

                    // Row number of the active cell; columns used below are 1 for the product
                    // code, 2 for the quantity, 14 for a correlative and 15 for a link marker.
                    int row = int.Parse(grid1.ActiveCell.Row.ToString());

                    // When recipes are enabled (WL_RECETA), the row's ingredients are first
                    // returned to stock using the quantity in column 2 and the code in column 1.
                    // If that returns false, the handler returns and the row is kept.
                    bool Receta = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                    if (Receta)
                    {
                        DataTable dt = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(row, 2).Text), grid1.Cell(row, 1).Text);
                        if (dt.Rows.Count > 0)
                        {
                            bool SiExiste = Menu3.IncrementainsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(row, 2).Text), grid1.Cell(row, 1).Text);
                            if (!SiExiste)
                                return;
                        }
                            string CodIgualActivaDesactiva = "";
                            decimal CantIgualActivaDesactiva = 0;
                            string Correlativo = "";
                            // Column 15 links rows: "1" marks a main row and "2" a dependent one,
                            // and rows with the same correlative in column 14 belong together.
                            // Deleting a main row therefore also removes its dependents.
                            if (grid1.Cell(row, 15).Text.Trim() == "1")//Desactiva el segundo Insumo de una Comercializadora
                            {
                                CodIgualActivaDesactiva = grid1.Cell(row, 1).Text;
                                CantIgualActivaDesactiva = (decimal)grid1.Cell(row, 2).SingleValue;
                                Correlativo = grid1.Cell(row, 14).Text;
                                grid1.Selection.DeleteByRow();


                                // The loop runs from row 1 to skip the header and re-reads
                                // grid1.Rows each pass, because removals shrink the grid.
                                for (int i = 1; i <= grid1.Rows - 1; i++)
                                {
                                    if (grid1.Cell(i, 15).Text.Trim() == "2" && grid1.Cell(i, 14).Text.Trim() == Correlativo)
                                    {
                                        grid1.RemoveItem(i);
                                        // i is stepped back after RemoveItem because the following
                                        // rows shift up by one. Without this, the row that moved
                                        // into position i would be skipped.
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
                        // Only the recipe path calls InsertaProductosAcumulados after the
                        // recalculation.
                        InsertaProductosAcumulados();
                    }
                    else
                    {
                        // Without recipes the row is simply removed and the totals recalculated,
                        // with no stock or linked-row handling.
                        grid1.Selection.DeleteByRow();
                        FuncionRecalculo();
                    }
                }
                grid1.Locked = true;
            }
        }

        /// <summary>
        /// Opens the secondary menu for the first main-menu button. Twenty-five buttons fit per
        /// page, and the slider starts at its maximum, which trackBar2_Scroll maps to page 1. The
        /// handler then detaches itself, so later clicks on btn_1 no longer run this method.
        /// </summary>
        private void btn_1_Click(object sender, EventArgs e)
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
            btn_1.Click -= new System.EventHandler(this.btn_1_Click);
        }

        private void grid1_Click(object Sender, EventArgs e)
        {
            // Refreshes the extras button for the row that was just clicked.
            ActualizaBotonExtras();
        }

        /// <summary>
        /// Opens the Agregados dialog for the active row and tells it how many extras of each kind
        /// are still allowed. Each allowance is the row quantity (column 2) times a per-unit count,
        /// minus what SumaNumerosdeCadena returns for the text already in column 8 or column 9.
        /// </summary>
        private void ButtonExtras_Click(object sender, EventArgs e)
        {

            frmAgregados = new Agregados();
            // The dialog's Aceptar button is wired to btnAceptar_Click of this form before the
            // dialog is shown.
            frmAgregados.Aceptar.Click += new System.EventHandler(this.btnAceptar_Click);
            int row = int.Parse(grid1.ActiveCell.Row.ToString());
            frmAgregados.CodigoProducto = grid1.Cell(row, 1).Text;

            int? cantidadSodas = new int?();
            bool existesensodas = false;
            // The soda count per unit comes from the first dtProdSodas row whose COD_PRODUCTO
            // matches the row's code. Products not listed count as 1.
            foreach (DataRow _prodsoda in dtProdSodas.Rows)
            {
                if (grid1.Cell(row, 1).Text == _prodsoda["COD_PRODUCTO"].ToString() && existesensodas == false)
                {
                    cantidadSodas = Convert.ToInt16(_prodsoda["NRO_SODAS"]);
                    existesensodas = true;
                }
            }
            if (existesensodas == false)
                cantidadSodas = 1;


            // Worked example for sodas: 2 units with NRO_SODAS 3, where column 9 gives 4, leaves
            // 2*3-4 = 2. The first kind uses 1000 per unit. The quantity is parsed as a double and
            // then converted to int, which rounds it.
            frmAgregados.CantidadProductoPresa = ((1000) * (Convert.ToInt32(Convert.ToDouble(grid1.Cell(row, 2).Text))))
                                                    - SumaNumerosdeCadena(grid1.Cell(row, 8).Text);
            frmAgregados.CantidadProductoSoda = (Convert.ToInt32(cantidadSodas) * Convert.ToInt32(Convert.ToDouble(grid1.Cell(row, 2).Text)))
                                                    - SumaNumerosdeCadena(grid1.Cell(row, 9).Text);
            // The aux values hold the same totals without subtracting what is already chosen.
            frmAgregados.auxCantidadProductoPresa = ((1000) * (Convert.ToInt32(Convert.ToDouble(grid1.Cell(row, 2).Text)))); //Numero de extras que tiene que agregar.
            frmAgregados.auxCantidadProductoSoda = (Convert.ToInt32(cantidadSodas) * Convert.ToInt32(Convert.ToDouble(grid1.Cell(row, 2).Text)));

            // The dialog's eight extra buttons follow btn_26: all disabled when btn_26 is
            // disabled, all enabled otherwise.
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

            Funciones.EjecutarForm(this.MdiParent, frmAgregados, false);

            // The text fields are filled only after the dialog has been shown. n2 repeats the
            // remaining soda count computed above.
            frmAgregados.txt1global = ConvierteEspacios(grid1.Cell(row, 8).Text);
            frmAgregados.txt2global = ConvierteEspacios(grid1.Cell(row, 9).Text);
            frmAgregados.txt1.Text = grid1.Cell(row, 8).Text;
            frmAgregados.txt2.Text = grid1.Cell(row, 9).Text;
            frmAgregados.n2.Text = ((Convert.ToInt32(cantidadSodas) * Convert.ToInt32(Convert.ToDouble(grid1.Cell(row, 2).Text))) - SumaNumerosdeCadena(grid1.Cell(row, 9).Text)).ToString();
            frmAgregados.txt3.Text = grid1.Cell(row, 12).Text;
        }

        private void button2_Click_1(object sender, EventArgs e)
        {
            int row = int.Parse(grid1.ActiveCell.Row.ToString());
            // Turns on text wrapping for column 3 of the first data row and repaints the grid.
            grid1.Cell(1, 3).WrapText = true;
            grid1.Refresh();
        }

        private void BTNCONCLUIR_Click(object sender, EventArgs e)
        {
            // Setting Rows to 1 keeps only the header row, which empties the sale.
            grid1.Rows = 1;
            frmCxC.Close();
        }

        private void MenuVentasVistaPrevia_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When no sale is being finished, the form is re-enabled as it closes.
            if (FinalizandoVenta == false)
            {
                FinalizandoVenta = false;
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Loads the dosage data for the branch and, when grid1 has data rows, prints a voucher
        /// invoice and then clears the rows. The branch code comes from WC_SUC, except for branch
        /// "00", which takes the first cell returned by Dosif.ObtieneDatos.
        /// </summary>
        public void button34_Click(object sender, EventArgs e)
        {
            string NIT = Principal.idUsuarioPrincipal;
            string s = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
            string codSuc = CodSuc;
            if (CodSuc == "00")
            {
                DataTable dtSuc = null;
                dtSuc = Dosif.ObtieneDatos();
                if (dtSuc.Rows.Count > 0)
                {
                    s = Convert.ToString(dtSuc.Rows[0][0]);
                }
            }
            // dtDosificaciones is a form field read by ImprimeFacturaVale, so it must be loaded
            // before that call.
            dtDosificaciones = IFacturacion.ObtieneDosificacionMEnuVentas(s);
            if (grid1.Rows > 1)
            {
                ImprimeFacturaVale();
                grid1.Rows = 1;
            }
        }

        /// <summary>
        /// Builds the invoice data and prints it with the thermal layout when impTermica is set,
        /// and with ImprimirFacturaPrueba36 otherwise. The returned table is then stored as a
        /// digital copy through generaCopiaDigital.
        /// </summary>
        private void ImprimeFacturaVale()
        {
            #region Imprimir Factura Vale          
            // This local CodSuc hides the form field of the same name. The field is what is tested
            // for "00" below, while the local copy is what gets replaced and passed on.
            string CodSuc = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
            string Nit = "";
            string numAuto = "";
            string empresa1 = "";
            string empresa = "";
            // When several dosage rows exist, each pass overwrites the values, so the last row
            // wins. If there are no rows, numAuto stays empty.
            foreach (DataRow item in dtDosificaciones.Rows)
            {
                Nit = item["NIT"].ToString();
                numAuto = item["NUM_AUTORIZACION"].ToString();

                empresa1 = item["EMPRESA"].ToString();
                empresa = Convert.ToString(Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));

            }
            if (this.CodSuc == "00")
            {
                DataTable dtSuc = null;
                dtSuc = Dosif.ObtieneDatos();
                if (dtSuc.Rows.Count > 0)
                {
                    CodSuc = Convert.ToString(dtSuc.Rows[0][0]);
                }
            }
            // The first dosage row is required: its column 2 fills LLAVE, and columns 0, 1 and 3
            // are passed to the print call.
            DataTable Dosificacion = FacturarC.ObtieneDosificacion(CodSuc, numAuto);
            DataTable DTBuscaComanda = new DataTable();
            DTBuscaComanda.Columns.Add("COD_CONTROL");
            DTBuscaComanda.Columns.Add("COMANDA");
            DTBuscaComanda.Columns.Add("FACTURA");
            DTBuscaComanda.Columns.Add("FECHA");
            DTBuscaComanda.Columns.Add("NIT");
            DTBuscaComanda.Columns.Add("COBRADO");
            DTBuscaComanda.Columns.Add("LLAVE");
            DTBuscaComanda.Columns.Add("NUMAUTORIZ");

            DataRow Row1 = DTBuscaComanda.NewRow();
            Row1["COD_CONTROL"] = "36-AF-ED-69-ED";
            Row1["COMANDA"] = "17";
            Row1["FACTURA"] = "25";
            Row1["FECHA"] = DateTime.Today.ToShortDateString();
            Row1["NIT"] = "147852369";
            Row1["COBRADO"] = "36-AF-ED-69-ED";
            Row1["LLAVE"] = Dosificacion.Rows[0][2].ToString();
            Row1["NUMAUTORIZ"] = numAuto;
            DTBuscaComanda.Rows.Add(Row1);
            DataTable Sucursal = null;
            int NumComandaAuxi = 635;
            NumComanda = 10;

            // The branch is looked up by code alone when the dosage company equals the configured
            // title WC_TITULO1, and by code and NIT otherwise.
            if (empresa1 == empresa)
                Sucursal = FacturarC.ObtieneSucII(CodSuc);
            else
                Sucursal = FacturarC.ObtieneSucII(CodSuc, Nit);

            DataTable dt2 = FacturarC.ObtieneNombre(Principal.idUsuarioPrincipal);


            // The detail uses the four-column layout without CODIGO.
            DataTable Detalle = CrearDetalle(grid1, false);

            string ACTIVIDAD_ECONOMICA = Convert.ToString(Funciones.ObtieneValorConfig("WC_ACT_ECO", Principal.ListaConfig));
            string DIR_EMPRESA = Convert.ToString(Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
            string TEL_EMPRESA = Convert.ToString(Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));

            DataTable dtGrilla = new DataTable();
            // WN_FACFUEN must hold an integer, or Convert.ToInt32 throws.
            int Fuente = Convert.ToInt32(Funciones.ObtieneValorConfig("WN_FACFUEN", Principal.ListaConfig).ToString().Trim());
            string ValNotaVenta = Funciones.ObtieneValorConfig("WL_NOTAVENTA", Principal.ListaConfig).ToString().Trim();
            string ValGlosaMult = Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig).ToString().Trim();
            if (impTermica)
                dtGrilla = Funciones.ImprimirFacturaPrueba(Sucursal.Rows[0][0].ToString(), Sucursal.Rows[0][1].ToString(), Sucursal.Rows[0][2].ToString(),
                       Dosificacion.Rows[0][0].ToString(), Nit, int.Parse(DTBuscaComanda.Rows[0][2].ToString()), numAuto, DateTime.Parse(DTBuscaComanda.Rows[0][3].ToString()),
                            "RALRETOR PRUEBA", "147852369", false, FechaHoraServidor, DTBuscaComanda.Rows[0][0].ToString(), DateTime.Parse(Dosificacion.Rows[0][1].ToString()), dt2.Rows[0][0].ToString(), int.Parse(DTBuscaComanda.Rows[0][1].ToString()),
                                Detalle, Convert.ToDouble(Bs.Text) - 7, 0, 0, 5, 2,
                                    "meson", "Sin Descuento", empresa1, empresa, ACTIVIDAD_ECONOMICA, DIR_EMPRESA, TEL_EMPRESA, Dosificacion.Rows[0][3].ToString(), 14, Fuente, ValGlosaMult);
            else
                dtGrilla = Funciones.ImprimirFacturaPrueba36(Sucursal.Rows[0][0].ToString(), Sucursal.Rows[0][1].ToString(), Sucursal.Rows[0][2].ToString(),
                       Dosificacion.Rows[0][0].ToString(), Nit, int.Parse(DTBuscaComanda.Rows[0][2].ToString()), numAuto, DateTime.Parse(DTBuscaComanda.Rows[0][3].ToString()),
                            "RALRETOR PRUEBA", "147852369", false, FechaHoraServidor, DTBuscaComanda.Rows[0][0].ToString(), DateTime.Parse(Dosificacion.Rows[0][1].ToString()), dt2.Rows[0][0].ToString(), int.Parse(DTBuscaComanda.Rows[0][1].ToString()),
                                Detalle, Convert.ToDouble(Bs.Text) - 7, 0, 0, 5, 2,
                                    "meson", "Sin Descuento", empresa1, empresa, ACTIVIDAD_ECONOMICA, DIR_EMPRESA, TEL_EMPRESA, Dosificacion.Rows[0][3].ToString(), 14, Fuente, ValGlosaMult);
            bool copiag = Facturar.generaCopiaDigital(DTBuscaComanda, numAuto, dtGrilla);
            #endregion
        }

        private DataTable CrearDetalle(Grid flex, bool nuevoSistemaFacturacion)
        {
            DataTable Detalle = new DataTable();
            if (nuevoSistemaFacturacion)
            {
                Detalle.Columns.Add("DESCRIPCION");
                Detalle.Columns.Add("CANTIDAD");
                Detalle.Columns.Add("UNIT");
                Detalle.Columns.Add("IMPORTE");
                Detalle.Columns.Add("CODIGO");
                for (int I = 1; I <= flex.Rows - 1; I++)
                {
                    if (Convert.ToDouble(flex.Cell(I, 5).Text) == 0) continue;
                    DataRow row = Detalle.NewRow();
                    row["DESCRIPCION"] = flex.Cell(I, 10).Text;
                    row["CANTIDAD"] = flex.Cell(I, 2).Text;
                    row["UNIT"] = flex.Cell(I, 4).Text;
                    row["IMPORTE"] = flex.Cell(I, 5).Text;
                    row["CODIGO"] = flex.Cell(I, 1).Text;
                    Detalle.Rows.Add(row);
                }
            }
            else
            {
                Detalle.Columns.Add("DESCRIPCION");
                Detalle.Columns.Add("CANTIDAD");
                Detalle.Columns.Add("UNIT");
                Detalle.Columns.Add("IMPORTE");
                for (int I = 1; I <= flex.Rows - 1; I++)
                {
                    if (Convert.ToDouble(flex.Cell(I, 5).Text) == 0) continue;
                    DataRow row = Detalle.NewRow();
                    row["DESCRIPCION"] = flex.Cell(I, 10).Text;
                    row["CANTIDAD"] = flex.Cell(I, 2).Text;
                    row["UNIT"] = flex.Cell(I, 4).Text;
                    row["IMPORTE"] = flex.Cell(I, 5).Text;
                    Detalle.Rows.Add(row);
                }
            }

            return Detalle;
        }

        private void button26_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void button29_Click(object sender, EventArgs e)
        {
            // Clears the sale grid through LimpiaGrilla.
            LimpiaGrilla();
        }

        /// <summary>
        /// Loads the post-paid orders of the entry selected in frmPostPago into an empty grid1,
        /// totals them, and prints the voucher invoice through button34_Click. Nothing happens when
        /// no entry is selected.
        /// </summary>
        private void botonfacturar_Click(object sender, EventArgs e)
        {
            frmPostPago.cadenaNombreListBox = null;
            if (frmPostPago.listBox1.SelectedItem != null)
            {
                int ind = frmPostPago.listBox1.Items.IndexOf(frmPostPago.listBox1.SelectedItem);
                frmPostPago.cadenaNombreListBox = frmPostPago.listBox1.Items[ind].ToString();
                int parte;
                // Characters 7 and 8 of the list entry hold the order number. It is parsed and
                // padded back to two digits with "0#", so "05" is sent as "05" and " 7" as "07".
                parte = int.Parse(frmPostPago.cadenaNombreListBox.Substring(7, 2));

                DataTable Pedidos = PostPagoC.ObtienePedidosPostPago(parte.ToString("0#"));
                // Only an empty grid (header row only) is filled. Otherwise the user is asked to
                // clear it first.
                if (grid1.Rows == 1)
                {
                    grid1.Rows = (Pedidos.Rows.Count) + 1;
                    // Order columns 1 to 7 go to grid columns 1 to 7, and the order's column 0 is
                    // not copied. Grid columns 1 to 5 are shown in red.
                    for (int i = 1; i <= Pedidos.Rows.Count; i++)
                    {
                        grid1.Cell(i, 1).Text = Pedidos.Rows[i - 1][1].ToString();
                        grid1.Cell(i, 2).Text = Pedidos.Rows[i - 1][2].ToString();
                        grid1.Cell(i, 3).Text = Pedidos.Rows[i - 1][3].ToString();
                        grid1.Cell(i, 4).Text = Pedidos.Rows[i - 1][4].ToString();
                        grid1.Cell(i, 5).Text = Pedidos.Rows[i - 1][5].ToString();
                        grid1.Cell(i, 6).Text = Pedidos.Rows[i - 1][6].ToString();
                        grid1.Cell(i, 7).Text = Pedidos.Rows[i - 1][7].ToString();


                        grid1.Cell(i, 1).ForeColor = Color.Red;
                        grid1.Cell(i, 2).ForeColor = Color.Red;
                        grid1.Cell(i, 3).ForeColor = Color.Red;
                        grid1.Cell(i, 4).ForeColor = Color.Red;
                        grid1.Cell(i, 5).ForeColor = Color.Red;

                        grid1.Cell(i, 3).WrapText = true;
                        grid1.Row(i).AutoFit();
                        // The total is recomputed on every pass, so after the loop it holds the
                        // sum of all rows. Bs is formatted with group separators, so QuitarComas
                        // is applied before Numalet.ToCardinal turns the total into words.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");

                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                    }
                    b1.Enabled = true;
                    // button34_Click is called directly with this handler's arguments to load the
                    // dosage data and print.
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

        private void btnsi(object sender, EventArgs e)
        {
            // Confirms clearing the sale. In delivery mode every data row is removed, the totals
            // are recalculated and the dialog closes. Otherwise DevuelveyLimpiaItemsdeGrilla does
            // the work. The main preview form is re-enabled in both cases.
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
            frmMenuVentasVistaPrevia.Enabled = true;
        }

        private void buttonRegistrar_Click(object sender, EventArgs e)
        {

            // Runs only after a voucher exchange has been registered. With option op1, each
            // voucher product is added to the sale once per unit. Otherwise the voucher grid is
            // copied into GrillaVales and the remaining balance is shown. In both cases GridVales
            // receives a copy of Vales.frmVales.grid1, and the voucher form is closed.
            if (Vales.CanjeRegistrado)
            {
                if (frmVales.op1.Checked)
                {
                    for (int I = 1; I <= frmVales.Grilla.Rows - 1; I++)
                    {
                        // The unit count comes from column 5 of Vales.frmVales.grid1, while the
                        // product code comes from frmVales.Grilla at the same row index, so the
                        // two grids are matched row by row.
                        for (int J = 1; J <= Vales.frmVales.grid1.Cell(I, 5).SingleValue; J++)
                        {
                            ArmaGrillaVenta(frmVales.Grilla.Cell(I, 1).Text);
                        }

                        // Bs, its words and the button state are refreshed after each voucher row.
                        // b1 is enabled and relabelled to print the voucher.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");

                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();

                        DeshabilitaBotones();
                        b1.Enabled = true;
                        b1.Text = "IMPRIMIR VALE";
                    }
                    // Wrapping and autofit run once all products are in, so every row's height
                    // fits its description.
                    for (int I = 1; I <= grid1.Rows - 1; I++)
                    {
                        grid1.Cell(I, 3).WrapText = true;
                        grid1.Row(I).AutoFit();
                    }
                }
                else
                {
                    // GrillaVales is created new with the same size, and cells are copied as text
                    // starting at row 1 and column 1, so row 0 and column 0 stay empty.
                    GrillaVales = new Grid();
                    GrillaVales.Rows = frmVales.Grilla.Rows;
                    GrillaVales.Cols = frmVales.Grilla.Cols;
                    for (int I = 1; I <= frmVales.Grilla.Rows - 1; I++)
                    {
                        for (int J = 1; J <= frmVales.Grilla.Cols - 1; J++)
                        {
                            GrillaVales.Cell(I, J).Text = frmVales.Grilla.Cell(I, J).Text;
                        }
                    }
                    // The balance is the voucher value minus the current sale total, shown
                    // together with its label.
                    double Saldo2 = Vales.ValorVale - TipoDouble(Bs.Text);

                    Saldo.Text = Saldo2.ToString("##,##0.00");
                    Saldo.Visible = true;
                    label3.Visible = true;
                }
                // GridVales is resized to match Vales.frmVales.grid1 and filled the same way, from
                // row 1 and column 1.
                GridVales.Rows = Vales.frmVales.grid1.Rows;
                GridVales.Cols = Vales.frmVales.grid1.Cols;
                for (int I = 1; I <= Vales.frmVales.grid1.Rows - 1; I++)
                {
                    for (int J = 1; J <= Vales.frmVales.grid1.Cols - 1; J++)
                    {

                        GridVales.Cell(I, J).Text = Vales.frmVales.grid1.Cell(I, J).Text;
                    }
                }
                frmVales.Close();
            }
        }
    }

}
