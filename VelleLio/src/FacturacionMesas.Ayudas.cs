/*
 * Builds the table-ordering screen's menu buttons, its order grid and the totals and voucher
 * checkout around them. A click on a menu button carries that button's Tag, a menu code.
 * ArmaTablaconDatos turns the code into a product code, and an ArmaGrillaVenta method then either
 * appends a row to grid1 or increases the row that BuscaRepetidos finds. After that the total, the
 * amount in words, the colours and the buttons are refreshed against Vales.ValorVale. The menu
 * builders fill shared arrays and counters that the Construccion methods page through with the
 * trackbars, so each Arma call must come before its Construccion call. btnimprimir_Click turns the
 * grid into header, detail and ingredient-usage tables, saves them, prints and resets the screen.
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
    /// Ayudas de la toma de pedidos por mesa que el resto de FacturacionMesas llama y que solo
    /// estaban en las pantallas hermanas (CamFacturacionMesas, FacturacionMesasEstandar, MenuVentasVistaPrevia):
    /// el armado del menú de botones, la grilla del pedido y sus cálculos.
    /// </summary>
    public partial class FacturacionMesas : Form
    {
        /// <summary>
        /// Los botones de nivel (la ruta del menú) por debajo del nivel dado quedan vacíos y todos
        /// vuelven a su color; 0 limpia la ruta entera.
        /// </summary>
        private void limpiarBotonNivel(int nivel)
        {
            // The array index runs from 0 to 5, so nivel 2 keeps the text of Nivel1 and Nivel2 and
            // blanks Nivel3 to Nivel6. A nivel of 6 or more blanks nothing but still resets all
            // six colours.
            Button[] niveles = { Nivel1, Nivel2, Nivel3, Nivel4, Nivel5, Nivel6 };
            for (int i = 0; i < niveles.Length; i++)
            {
                niveles[i].BackColor = SystemColors.Control;
                if (i >= nivel)
                {
                    // The Tag is cleared as well as the Text because llenarNiveles does nothing
                    // for a button whose Tag is null. Disabling the button also keeps an emptied
                    // button from being clicked.
                    niveles[i].Text = "";
                    niveles[i].Image = null;
                    niveles[i].Tag = null;
                    niveles[i].Enabled = false;
                }
            }
        }

        /// <summary>
        /// Botones 0-4: menú principal; 5-29: productos (como en FacturacionMesasEstandar, sin los
        /// combos, que esta pantalla no tiene).
        /// </summary>
        void asignarEventos()
        {
            // Each call adds one more handler to every button, so a second call would make a
            // single click run its handler twice. Call this once, after the btn array has been
            // filled.
            for (int i = 0; i <= 4; i++) btn[i].Click += new System.EventHandler(Button_Click1);
            for (int i = 5; i <= 29; i++) btn[i].Click += new System.EventHandler(Button_Click2);
        }

        // (copiado de FacturacionMesasEstandar.Botones)
        /// <summary>
        /// Loads the menu items under padre whose column 4 is "1". Entries start at index 1 and
        /// contador ends as the count, so more than 199 items overflow the arrays.
        /// </summary>
        private void ArmaMenuPrincipal(String padre)
        {


            // The whole sales menu table and the server table are fetched on every call. Rows are
            // filtered here, not in the query. Column 1 is compared with padre and column 4 must
            // be "1". Column 0 gives the caption, column 2 the child menu code and column 10 the
            // picture file name.
            DataTable Tabla = Menu3.ObtieneTablaMenuVentas();

            DataTable servidor = Menu3.ObtieneServidor();
            // New arrays replace the previous ones, so slots past the new count are null. When
            // ConstruccionMenuPrincipal shows a null name, the button's Text becomes empty, and
            // DesapareceBotones2 then hides that button.
            contador = 0;
            imagen = new Bitmap[200];
            nombre = new string[200];
            hijo = new string[200];

            for (int i = 1; i <= Tabla.Rows.Count; i++)
            {
                if (Tabla.Rows[i - 1][1].ToString() == padre && Tabla.Rows[i - 1][4].ToString() == "1")
                {
                    // An empty column 10 means a text-only entry, so imagen stays null for that
                    // slot. That null is the test ConstruccionMenuPrincipal uses to choose a
                    // centred caption.
                    if (Tabla.Rows[i - 1][10].ToString() != "")
                    {
                        nombre[contador + 1] = Tabla.Rows[i - 1][0].ToString();
                        // The picture path is a UNC path built from the first row of the server
                        // table. A server "SRV1" and file "pollo.jpg" give
                        // \\SRV1\Imagenes\pollo.jpg, and the server table must have at least one
                        // row.
                        String ker = "\\\\" + servidor.Rows[0][0].ToString() + "\\Imagenes\\" + Tabla.Rows[i - 1][10].ToString();

                        // Captions under 12 characters get a 75x63 picture, and longer ones get
                        // 75x53, which leaves 10 more pixels for the caption text. "Hamburguesa"
                        // has 11 characters, so it gets the 63-pixel height.
                        if (nombre[contador + 1].Length < 12)
                        {
                            // Image.FromFile throws FileNotFoundException when the file is not on
                            // the share, which stops the whole menu build.
                            imagen[contador + 1] = new Bitmap(Image.FromFile(ker), 75, 63); 
                        }
                        else
                        {
                            imagen[contador + 1] = new Bitmap(Image.FromFile(ker), 75, 53); 
                        }
                        hijo[contador + 1] = Tabla.Rows[i - 1][2].ToString();

                    }
                    else
                    {
                        nombre[contador + 1] = Tabla.Rows[i - 1][0].ToString();
                        hijo[contador + 1] = Tabla.Rows[i - 1][2].ToString();
                    }

                    // contador is raised only for matching rows, so contador + 1 is always the
                    // next free slot and slot 0 is never written.
                    contador++;
                }
            }
        }

        // (copiado de FacturacionMesasEstandar.MenusGrillaVenta)
        /// <summary>
        /// Main menu buttons 0 to 4 show page trackBar1.Value of the 1-based arrays. Value 1 shows
        /// entries 1 to 5, value 2 shows 6 to 10. A value below 1 would give a negative index.
        /// </summary>
        void ConstruccionMenuPrincipal()
        {
            for (int i = 0; i <= 4; i++)
            {
                // With a picture, the caption sits at the bottom and the image at the top. Without
                // one, the caption is centred and any image left from a previous page is removed.
                // The Tag always receives the child menu code, which the click handler reads.
                if (imagen[5 * trackBar1.Value - 4 + i] != null)
                {
                    btn[i].Text = nombre[5 * trackBar1.Value - 4 + i];
                    btn[i].TextAlign = ContentAlignment.BottomCenter;
                    btn[i].Image = imagen[5 * trackBar1.Value - 4 + i];
                    btn[i].ImageAlign = ContentAlignment.TopCenter;
                    btn[i].Tag = hijo[5 * trackBar1.Value - 4 + i];
                }
                else
                {
                    btn[i].Text = nombre[5 * trackBar1.Value - 4 + i];
                    btn[i].TextAlign = ContentAlignment.MiddleCenter;
                    btn[i].Image = null;
                    btn[i].ImageAlign = ContentAlignment.TopCenter;
                    btn[i].Tag = hijo[5 * trackBar1.Value - 4 + i];
                }
            }
        }

        // (copiado de FacturacionMesasEstandar.MenusGrillaVenta)
        /// <summary>
        /// Fills the 1-based arrays nombre2, hijo2 and imagen2 (slot 0 stays empty) with the active
        /// children of padre. contador2 ends as the number of entries. A slot without a picture
        /// keeps a null image, which ConstruccionMenuSecundario uses to center the caption.
        /// </summary>
        void ArmaMenuSecundario(string padre)
        {

            // Same filter and column layout as ArmaMenuPrincipal, written into the second set of
            // arrays so that the main menu stays intact while products are browsed.
            DataTable dt = Menu3.ObtieneTablaMenuVentas();
            DataTable dt2 = Menu3.ObtieneServidor();
            contador2 = 0;
            imagen2 = new Bitmap[200];
            nombre2 = new String[200];
            hijo2 = new String[200];
            string ruta3;
            for (int i = 1; i <= dt.Rows.Count; i++)
            {
                // The non-short-circuit & evaluates both comparisons, which gives the same result
                // as && here because ToString has no side effects.
                if (dt.Rows[i - 1][1].ToString() == padre & dt.Rows[i - 1][4].ToString() == "1")
                {
                    if (dt.Rows[i - 1][10].ToString() != "")
                    {
                        nombre2[contador2 + 1] = dt.Rows[i - 1][0].ToString();
                        ruta3 = "\\\\" + dt2.Rows[0][0].ToString() + "\\Imagenes\\" + dt.Rows[i - 1][10].ToString();
                        if (nombre2[contador2 + 1].Length < 12) imagen2[contador2 + 1] = new Bitmap(Image.FromFile(ruta3), 75, 63);
                        else imagen2[contador2 + 1] = new Bitmap(Image.FromFile(ruta3), 75, 53);
                        hijo2[contador2 + 1] = dt.Rows[i - 1][2].ToString();
                    }
                    else
                    {
                        nombre2[contador2 + 1] = dt.Rows[i - 1][0].ToString();
                        hijo2[contador2 + 1] = dt.Rows[i - 1][2].ToString();


                    }
                    // contador2 ends as the number of active children and feeds the trackbar page
                    // count in llenarNiveles.
                    contador2++;
                }
            }
        }

        // (copiado de FacturacionMesasEstandar.MenusGrillaVenta)
        /// <summary>
        /// Buttons 5 to 29 show 25 entries per page. TrackBar 1 shows entries 1 to 25, TrackBar 2
        /// shows 26 to 50. Entries must stay below 200 to fit the arrays.
        /// </summary>
        void ConstruccionMenuSecundario()
        {
            for (int i = 5; i <= 29; i++)
            {
                // Subtracting 5 turns buttons 5 to 29 into offsets 0 to 24. With TrackBar 3,
                // button 12 shows entry 25*3 - 24 + 7 = 58.
                if (imagen2[25 * TrackBar - 24 + i - 5] != null)
                {
                    btn[i].Text = nombre2[25 * TrackBar - 24 + i - 5];
                    btn[i].TextAlign = ContentAlignment.BottomCenter;
                    btn[i].Image = imagen2[25 * TrackBar - 24 + i - 5];
                    btn[i].ImageAlign = ContentAlignment.TopCenter;
                    btn[i].Tag = hijo2[25 * TrackBar - 24 + i - 5];
                }
                else
                {
                    btn[i].Text = nombre2[25 * TrackBar - 24 + i - 5];
                    btn[i].TextAlign = ContentAlignment.MiddleCenter;
                    btn[i].Image = null;
                    btn[i].ImageAlign = ContentAlignment.TopCenter;
                    btn[i].Tag = hijo2[25 * TrackBar - 24 + i - 5];
                }
            }
        }

        // (copiado de FacturacionMesasEstandar.MenusGrillaVenta)
        /// <summary>
        /// Same show-then-hide order as ApareceBotones2/DesapareceBotones2, for the product buttons
        /// 5-29.
        /// </summary>
        void ApareceBotones()
        {
            // Every product button is made visible first, so that buttons hidden for an earlier
            // short page can show again once they are refilled.
            for (int i = 5; i <= 29; i++)
            {
                btn[i].Visible = true;
            }
        }

        // (copiado de FacturacionMesasEstandar.MenusGrillaVenta)
        /// <summary>
        /// Call before DesapareceBotones2. All five are shown first so that buttons refilled with
        /// text come back after an earlier hide.
        /// </summary>
        void ApareceBotones2()
        {
            for (int i = 0; i <= 4; i++)
            {
                btn[i].Visible = true;
            }
        }

        // (copiado de FacturacionMesasEstandar.MenusGrillaVenta)
        void DesapareceBotones()
        {
            // Runs after ConstruccionMenuSecundario. Only buttons left with an empty caption are
            // hidden, so a last page with 7 entries shows buttons 5 to 11 and hides 12 to 29.
            for (int i = 5; i <= 29; i++)
            {
                if (btn[i].Text == "") btn[i].Visible = false;
            }
        }

        // (copiado de FacturacionMesasEstandar.MenusGrillaVenta)
        void DesapareceBotones2()
        {
            // Same rule for main menu buttons 0 to 4. A page of the main menu with fewer than five
            // entries hides its blank buttons.
            for (int i = 0; i <= 4; i++)
            {
                if (btn[i].Text == "") btn[i].Visible = false;
            }
        }

        // (copiado de FacturacionMesasEstandar.MenusGrillaVenta)
        /// <summary>
        /// Leaves the special combo buttons 40-44 untouched. Only LimpiaColorBotones4 resets those.
        /// </summary>
        void LimpiaColorBotones()
        {
            for (int i = 0; i <= 4; i++) btn[i].BackColor = Control.DefaultBackColor;
            for (int i = 5; i <= 29; i++) btn[i].BackColor = Control.DefaultBackColor;
            for (int i = 30; i <= 39; i++) btn[i].BackColor = Control.DefaultBackColor;
        }

        // (copiado de FacturacionMesasEstandar.MenusGrillaVenta)
        void LimpiaColorBotones2()
        {
            // Unlike LimpiaColorBotones, this leaves buttons 0 to 4 coloured, so a highlight on a
            // main menu button survives when only the product colours are reset.
            for (int i = 5; i <= 29; i++) btn[i].BackColor = Control.DefaultBackColor;
            for (int i = 30; i <= 39; i++) btn[i].BackColor = Control.DefaultBackColor;
        }

        // (copiado de FacturacionMesasEstandar.MenusGrillaVenta)
        /// <summary>
        /// Returns column 8 of the first row whose column 2 equals padre when LocalLLevar is set,
        /// otherwise column 11. Returns "" when no row matches.
        /// </summary>
        string ArmaTablaconDatos(string padre)
        {
            // Column 8 is read when LocalLLevar is set and column 11 otherwise. The same menu
            // entry can therefore give a different product code for "L" and "P" orders, and an
            // empty cell there means the entry is a submenu, not a product.
            int Col = 0;
            if (LocalLLevar) Col = 8;
            else Col = 11;
            DataTable dt = Menu3.ObtieneTablaMenuVentas();
            string productos = "";
            for (int i = 1; i <= dt.Rows.Count; i++)
            {
                // Rows are matched by column 2, the child code that the builders store in each
                // button's Tag. A Tag "0103" finds the row whose column 2 is "0103", and only the
                // first such row counts.
                if (dt.Rows[i - 1][2].ToString() == padre)
                {
                    productos = dt.Rows[i - 1][Col].ToString();
                    break;
                }
            }
            return productos;
        }

        // (copiado de CamFacturacionMesas.GrillaMenus)
        /// <summary>
        /// Columns: 1 code, 2 quantity, 3 description, 4 unit price, 5 subtotal summed into the
        /// total, 10 product name, 11 L/P, 13 NIT, 14 and 15 combo number and level, both matched
        /// by BuscaRepetidos. Column 0 is collapsed to width 0.
        /// </summary>
        private void ConstruyendoGrilla()
        {
            // Row 0 is the header row and data rows start at 1, which is why every loop over grid1
            // here runs from 1 to Rows - 1.
            grid1.Column(0).Width = 0;
            grid1.Cell(0, 1).Text = "Codigo";
            grid1.Cell(0, 2).Text = "Cant.";
            grid1.Cell(0, 3).Text = "Descripción";
            grid1.Cell(0, 4).Text = "Precio Unit.";
            grid1.Cell(0, 5).Text = "Debe";
            grid1.Cell(0, 6).Text = "Cod Referencia";
            grid1.Cell(0, 7).Text = "Cod Vale";
            grid1.Cell(0, 8).Text = "Presa";
            grid1.Cell(0, 9).Text = "Soda";
            grid1.Cell(0, 10).Text = "Producto";
            grid1.Cell(0, 11).Text = "Local/LLevar";
            grid1.Cell(0, 12).Text = "Extras";
            grid1.Cell(0, 13).Text = "nit";
            grid1.Cell(0, 14).Text = "nroComboEspecial";
            grid1.Cell(0, 15).Text = "nivelCombo";
            grid1.Cell(0, 16).Text = "nroComboEspecial2";
            grid1.Column(2).Width = 40;
            grid1.Column(3).Width = 245;
            grid1.Column(4).Width = 75;
            grid1.Column(5).Width = 75;
            // Only quantity, description, unit price and subtotal (columns 2 to 5) stay visible.
            // Columns 14 to 16 carry the combo data and are not hidden by these lines.
            grid1.Column(1).Visible = false;
            grid1.Column(6).Visible = false;
            grid1.Column(7).Visible = false;
            grid1.Column(8).Visible = false;
            grid1.Column(9).Visible = false;
            grid1.Column(10).Visible = false;
            grid1.Column(11).Visible = false;
            grid1.Column(12).Visible = false;
            grid1.Column(13).Visible = false;
            grid1.Column(2).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Column(4).Alignment = FlexCell.AlignmentEnum.RightCenter;
            grid1.Column(5).Alignment = FlexCell.AlignmentEnum.RightCenter;
            grid1.Cell(0, 4).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Cell(0, 5).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Refresh();
        }

        // (copiado de CamFacturacionMesas.GrillaMenus)
        /// <summary>
        /// Splits an extras string into quantity and name pairs. They are stored 1-based in
        /// Completo, Cantidad and Nombre, and index 0 stays unused. Parts are expected to be
        /// separated by " - ", as ConvierteCadena produces. Example: "2 Papas - Soda" gives
        /// Cantidad[1]="2", Nombre[1]="Papas " (the trailing space is kept), Cantidad[2]="1" and
        /// Nombre[2]="Soda".
        /// </summary>
        private void SeparaExtras(string cadena)
        {
            int i = 0;
            string temporal = "";
            // contCompleto starts at 1 and ends one past the last part, so the parts are
            // Completo[1] to Completo[contCompleto - 1]. An empty cadena leaves contCompleto at 1
            // and stores no part.
            contCompleto = 1;
            Completo = new string[100];
            Cantidad = new string[100];
            Nombre = new string[100];

            // Tracing "2 Papas - Soda": the dash at x = 8 stores Substring(0, 8) = "2 Papas " and
            // moves i to 10. At the last character, x = 13, the rest, "Soda", is stored, and
            // contCompleto ends at 3.
            for (int x = 0; x <= cadena.Length - 1; x++)
            {
                if (cadena.Substring(x, 1) == "-")
                {
                    temporal = cadena.Substring(i, x - i);
                    Completo[contCompleto++] = temporal;
                    // Adding 2 skips the dash and the one character after it, which is the space
                    // ConvierteCadena leaves after each comma.
                    i = x + 2;
                }
                // Flushes the last part. If the string ends in a dash, i has already moved past
                // the end and there is no last part.
                if (x == cadena.Length - 1 && i <= x + 1)
                {
                    temporal = cadena.Substring(i, x - i + 1);
                    Completo[contCompleto++] = temporal;
                }
            }
            bool sw = true;
            // A part that starts with a non-digit gets quantity "1" and keeps the whole text as
            // its name. A part that starts with a digit is split at its first space, so "12 Alas"
            // gives Cantidad "12" and Nombre "Alas". A digit-led part with no space, or an empty
            // part, leaves both entries null.
            for (int j = 1; j <= contCompleto - 1; j++)
            {
                temporal = Completo[j];
                for (int h = 0; h <= temporal.Length - 1; h++)
                {
                    // chr is always the part's first character, not character h, so the digit test
                    // gives the same answer on every pass. Only the space test moves along the
                    // text.
                    char chr = Convert.ToChar(temporal.Substring(0, 1));
                    if (!Char.IsNumber(chr))
                    {
                        Cantidad[j] = "1";
                        Nombre[j] = Completo[j];
                        break;
                    }
                    else
                    {
                        if (temporal.Substring(h, 1) == " " & sw)
                        {
                            Cantidad[j] = temporal.Substring(0, h);
                            Nombre[j] = temporal.Substring(h + 1, temporal.Length - (h + 1));
                            break;
                        }
                    }
                }
            }
        }

        // (copiado de MenuVentasVistaPrevia.GrillaExtras)
        /// <summary>
        /// Delivery variant of the add: no company check for vouchers and no prompt on short stock.
        /// InsertaProductosAcumulados is never called, and stock is checked before the product is
        /// looked up.
        /// </summary>
        public void ArmaGrillaVentaDelivery(string CodigoProducto)
        {
            // The WL_RECETA setting, converted with Convert.ToBoolean, chooses between a stock
            // check through the product's recipe ingredients and a plain add with no check.
            bool SwRMP = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
            if (SwRMP)
            {
                // A quantity of 1 is asked for, and a non-empty result is taken as enough stock.
                // An empty result shows the shortage message and adds nothing.
                DataTable DT = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                if (DT.Rows.Count > 0)
                {
                    //**inserta a la grilla
                    DataTable Dt = Menu3.ConsultaProductos(CodigoProducto);
                    if (Dt.Rows.Count > 0)
                    {
                        string nit = Dt.Rows[0]["NIT"].ToString();
                        // Column 0 of the product row is used for both the visible description
                        // (grid column 3) and the hidden product name (column 10). Column 1 is the
                        // price.
                        string artLocal = Dt.Rows[0][0].ToString(), artLocalOculto = artLocal;
                        string precioLocal = Dt.Rows[0][1].ToString();
                        string Local_LLevar = "";
                        if (LocalLLevar == true)
                        {
                            Local_LLevar = "L";
                        }
                        else
                        {
                            Local_LLevar = "P";
                        }
                        string material = "";
                        string sku = "";
                        // material and sku are both empty, so a match needs empty combo columns 14
                        // and 15. A plain product therefore never merges into a combo item row of
                        // the same code.
                        int fila = BuscaRepetidos(CodigoProducto, Local_LLevar, material, sku);
                        if (fila == 0)
                        {
                            // Growing Rows by one makes Rows - 1 the index of the new row. It
                            // starts with quantity "1" and with the catalogue price as both unit
                            // price and subtotal.
                            grid1.Rows = grid1.Rows + 1;

                            grid1.Cell(grid1.Rows - 1, 10).Text = artLocalOculto;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                            grid1.Cell(grid1.Rows - 1, 3).Text = artLocal;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precioLocal;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precioLocal;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                            grid1.Cell(grid1.Rows - 1, 14).Text = material;
                            grid1.Cell(grid1.Rows - 1, 15).Text = sku;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            // Selecting columns 1 and 2 of the row just added or increased moves
                            // the grid cursor to that line.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();
                            // Local lines are drawn blue with "L" in column 11, and take-away
                            // lines red with "P". BuscaRepetidos compares column 11, so the same
                            // product ordered both ways stays on two rows.
                            if (LocalLLevar == true)
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                            }
                        }
                        else
                        {
                            // A row showing 2.00 at price 15 becomes 3.00 with subtotal 45.00. The
                            // subtotal is recomputed from the current catalogue price, while
                            // column 4 keeps the unit price written when the row was added.
                            double cantidad = TipoDouble(grid1.Cell(fila, 2).Text) + 1;
                            grid1.Cell(fila, 2).Text = cantidad.ToString("##,##0.00");
                            double total = TipoDouble(precioLocal) * cantidad;
                            grid1.Cell(fila, 5).Text = total.ToString("##,##0.00");
                            grid1.Cell(fila, 13).Text = nit;
                            grid1.Cell(fila, 3).Text = artLocal;
                            grid1.Range(fila, 1, fila, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(fila, 3).WrapText = true;
                            grid1.Row(fila).AutoFit();
                            if (LocalLLevar == true)
                            {
                                grid1.Cell(fila, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(fila, 1).ForeColor = Color.Red;
                                grid1.Cell(fila, 2).ForeColor = Color.Red;
                                grid1.Cell(fila, 3).ForeColor = Color.Red;
                                grid1.Cell(fila, 4).ForeColor = Color.Red;
                                grid1.Cell(fila, 5).ForeColor = Color.Red;
                                grid1.Cell(fila, 11).Text = "P";
                            }
                        }
                        // The total is the sum of column 5 over all rows, formatted with thousands
                        // separators. QuitarComas strips those separators again before Numalet
                        // turns the amount into words for Literal.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                        // With a voucher amount set, a total above it turns the total, the words
                        // and both labels red. With voucher 100 and total 120 they turn red, and
                        // with ValorVale 0, meaning no voucher, they stay WhiteSmoke.
                        if (TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0)
                        {
                            Bs.ForeColor = Color.Red;
                            Literal.ForeColor = Color.Red;
                            label1.ForeColor = Color.Red;
                            label2.ForeColor = Color.Red;
                        }
                        else
                        {
                            Bs.ForeColor = Color.WhiteSmoke;
                            Literal.ForeColor = Color.WhiteSmoke;
                            label1.ForeColor = Color.WhiteSmoke;
                            label2.ForeColor = Color.WhiteSmoke;
                        }
                    }
                    // Runs whenever stock was sufficient, even if the product lookup returned no
                    // row.
                    HabilitacionFacturacion();
                }
                else
                    MessageBox.Show("NO EXISTEN INSUMOS SUFICIENTES CONSULTE CON EL RESPONSABLE", "ATENCION!!");
            }
            else
            {
                /*NO TIENE NADA DE RECETA SIMPLEMENTE INCREMENTA LA FILA*/
                DataTable Dt = Menu3.ConsultaProductos(CodigoProducto);
                // Same row logic as the recipe branch, with no stock query at all.
                if (Dt.Rows.Count > 0)
                {
                    string nit = Dt.Rows[0]["NIT"].ToString();
                    string artLocal = Dt.Rows[0][0].ToString(), artLocalOculto = artLocal;
                    string precioLocal = Dt.Rows[0][1].ToString();
                    string Local_LLevar = "";
                    if (LocalLLevar == true)
                    {
                        Local_LLevar = "L";
                    }
                    else
                    {
                        Local_LLevar = "P";
                    }
                    string material = "";
                    string sku = "";
                    int fila = BuscaRepetidos(CodigoProducto, Local_LLevar, material, sku);
                    if (fila == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;

                        grid1.Cell(grid1.Rows - 1, 10).Text = artLocalOculto;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                        grid1.Cell(grid1.Rows - 1, 3).Text = artLocal;
                        grid1.Cell(grid1.Rows - 1, 4).Text = precioLocal;
                        grid1.Cell(grid1.Rows - 1, 5).Text = precioLocal;
                        grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                        grid1.Cell(grid1.Rows - 1, 14).Text = material;
                        grid1.Cell(grid1.Rows - 1, 15).Text = sku;
                        grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                        grid1.Row(grid1.Rows - 1).AutoFit();
                        ActualizaBotonExtras();
                        if (LocalLLevar == true)
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                        }
                    }
                    else
                    {
                        double cantidad = TipoDouble(grid1.Cell(fila, 2).Text) + 1;
                        grid1.Cell(fila, 2).Text = cantidad.ToString("##,##0.00");
                        double total = TipoDouble(precioLocal) * cantidad;
                        grid1.Cell(fila, 5).Text = total.ToString("##,##0.00");
                        grid1.Cell(fila, 13).Text = nit;
                        grid1.Cell(fila, 3).Text = artLocal;
                        grid1.Range(fila, 1, fila, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(fila, 3).WrapText = true;
                        grid1.Row(fila).AutoFit();
                        if (LocalLLevar == true)
                        {
                            grid1.Cell(fila, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(fila, 1).ForeColor = Color.Red;
                            grid1.Cell(fila, 2).ForeColor = Color.Red;
                            grid1.Cell(fila, 3).ForeColor = Color.Red;
                            grid1.Cell(fila, 4).ForeColor = Color.Red;
                            grid1.Cell(fila, 5).ForeColor = Color.Red;
                            grid1.Cell(fila, 11).Text = "P";
                        }
                    }
                    Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                    Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                    Literal.Text = Literalbs.ToUpper();
                    if (TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0)
                    {
                        Bs.ForeColor = Color.Red;
                        Literal.ForeColor = Color.Red;
                        label1.ForeColor = Color.Red;
                        label2.ForeColor = Color.Red;
                    }
                    else
                    {
                        Bs.ForeColor = Color.WhiteSmoke;
                        Literal.ForeColor = Color.WhiteSmoke;
                        label1.ForeColor = Color.WhiteSmoke;
                        label2.ForeColor = Color.WhiteSmoke;
                    }
                }
                // Runs even when the product code found no catalogue row, so the billing buttons
                // are refreshed on every call.
                HabilitacionFacturacion();
            }
        }

        // (copiado de MenuVentasVistaPrevia.GrillaSinPrecio)
        public void ArmaGrillaVentaSinPrecio(string CodigoProducto, string codigoPadre, string codigoPadre2)
        {
            // With a voucher amount in force, every line must belong to one company. The first
            // line, while grid1 still holds only its header, records empresa. A later product from
            // another company sets swEmpresas, shows the warning and returns without adding
            // anything.
            if (Vales.ValorVale != 0)
            {
                if (grid1.Rows > 1)
                {
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa)
                        swEmpresas = true;
                }
                else
                {
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);
                }
                if (swEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // swEmpresas is cleared before returning, so the next product is checked
                    // against empresa afresh instead of being refused too.
                    swEmpresas = false;
                    return;
                }
            }
            // Adds a combo item at no charge. The price is fixed at "0.00" and the description is
            // read from the ARTICULO column by name, not by position.
            DataTable dtp = Menu3.ConsultaProductos(CodigoProducto);
            if (dtp.Rows.Count > 0)
            {
                string codigo;
                string precio;
                string descripcion;
                string nit;
                nit = dtp.Rows[0]["NIT"].ToString();
                descripcion = dtp.Rows[0]["ARTICULO"].ToString();
                // Hidden column 10 receives the description text here, not the product code, which
                // goes to column 1.
                codigo = descripcion;
                precio = "0.00";
                string ladop;
                if (LocalLLevar)
                {
                    ladop = "L";
                }
                else
                {
                    ladop = "P";
                }
                // Level "2" marks an item row. Together with codigoPadre in column 14 and
                // codigoPadre2 in column 16, it is what validarCantidadItemComboEspecial counts
                // against the combo header. BuscaRepetidos merges on code, L/P, codigoPadre and
                // this level.
                string posicionProd = "2";
                int posicionRepetido = BuscaRepetidos(CodigoProducto, ladop, codigoPadre, posicionProd);
                bool WlReceta = (Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig)));
                if (WlReceta)
                {
                    // In recipe mode, available ingredients lead straight to the add. Otherwise
                    // the missing ingredients are listed, and depending on WL_SALDOINSUMO the
                    // cashier may be asked whether to go on with the sale.
                    DataTable ListaInsumosNecesarios = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                    if (ListaInsumosNecesarios.Rows.Count > 0)
                    {
                        if (posicionRepetido == 0)
                        {
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = codigo;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                            grid1.Cell(grid1.Rows - 1, 3).Text = descripcion;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                            grid1.Cell(grid1.Rows - 1, 14).Text = codigoPadre;
                            grid1.Cell(grid1.Rows - 1, 15).Text = posicionProd;
                            grid1.Cell(grid1.Rows - 1, 16).Text = codigoPadre2;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();
                            if (LocalLLevar)
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                // Combo items get an italic quantity and description on top of the
                                // blue or red L/P colouring, which tells them apart from priced
                                // lines.
                                grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                            }
                        }
                        else
                        {
                            // The price is 0.00, so the recomputed subtotal stays 0.00 whatever
                            // the quantity. Only the count in column 2 changes, for example from
                            // 1.00 to 2.00.
                            double cantidadtotal = TipoDouble(grid1.Cell(posicionRepetido, 2).Text) + 1;
                            grid1.Cell(posicionRepetido, 2).Text = cantidadtotal.ToString("##,##0.00");
                            double total = TipoDouble(precio) * cantidadtotal;
                            grid1.Cell(posicionRepetido, 5).Text = total.ToString("##,##0.00");
                            grid1.Cell(posicionRepetido, 13).Text = nit;
                            grid1.Cell(posicionRepetido, 3).Text = descripcion;
                            grid1.Range(posicionRepetido, 1, posicionRepetido, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(posicionRepetido, 3).WrapText = true;
                            grid1.Row(posicionRepetido).AutoFit();
                            if (LocalLLevar)
                            {
                                grid1.Cell(posicionRepetido, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(posicionRepetido, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(posicionRepetido, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(posicionRepetido, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(posicionRepetido, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(posicionRepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(posicionRepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(posicionRepetido, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(posicionRepetido, 1).ForeColor = Color.Red;
                                grid1.Cell(posicionRepetido, 2).ForeColor = Color.Red;
                                grid1.Cell(posicionRepetido, 3).ForeColor = Color.Red;
                                grid1.Cell(posicionRepetido, 4).ForeColor = Color.Red;
                                grid1.Cell(posicionRepetido, 5).ForeColor = Color.Red;
                                grid1.Cell(posicionRepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(posicionRepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(posicionRepetido, 11).Text = "P";
                            }
                        }
                    }
                    else
                    {
                        // Column 2 of each missing-ingredient row is its name. The names are
                        // joined one per line after "- " for the message, and they are also copied
                        // 1-based into InsumosFaltantes, with ContadorInsumosFaltantes ending at
                        // the count.
                        DataTable ListaInsumosFaltantes = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                        string insumos = "";
                        for (int i = 1; i <= ListaInsumosFaltantes.Rows.Count; i++)
                        {
                            insumos = insumos + "- " + ListaInsumosFaltantes.Rows[i - 1][2].ToString() + "\n";
                            InsumosFaltantes[i] = ListaInsumosFaltantes.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }

                        // No missing row at all means the product has no recipe. That case warns
                        // and returns at once, without adding the line, without
                        // HabilitacionFacturacion and without saving the accumulated products.
                        if (ListaInsumosFaltantes.Rows.Count > 0)
                        {
                            bool SwConfigBuscarInsumos = (Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig)));
                            if (SwConfigBuscarInsumos)
                            {
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + insumos);

                            }
                        }
                        else
                        {
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }

                        // RespC starts as Yes, so the line is added despite the shortage without
                        // asking when WL_SALDOINSUMO is off or when CajeroVendeDelivery is true.
                        DialogResult RespC;
                        RespC = System.Windows.Forms.DialogResult.Yes;
                        bool SwConfigBuscarInsumos2 = (Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig)));
                        if (SwConfigBuscarInsumos2)
                        {
                            if (CajeroVendeDelivery != true)
                                RespC = MessageBox.Show("Desea Continuar con la Venta",
                                    "Insumos Insuficientes",
                                    Funciones.BotonesG);
                        }


                        // Any answer other than Yes skips the add, but the total, the billing
                        // buttons and the accumulated products below are still refreshed.
                        if (RespC == DialogResult.Yes)
                        {
                            // ExisteInsumosFaltantes records that at least one line in this sale
                            // went ahead short of stock. Nothing here sets it back to false.
                            ExisteInsumosFaltantes = true;
                            DataTable ListaInsumosNecesarios1 = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);


                            if (posicionRepetido == 0)
                            {
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = codigo;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                                grid1.Cell(grid1.Rows - 1, 3).Text = descripcion;
                                grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                                grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                                grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                grid1.Cell(grid1.Rows - 1, 14).Text = codigoPadre;
                                grid1.Cell(grid1.Rows - 1, 15).Text = posicionProd;
                                grid1.Cell(grid1.Rows - 1, 16).Text = codigoPadre2;
                                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

                                grid1.Row(grid1.Rows - 1).AutoFit();
                                ActualizaBotonExtras();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                                }

                            }
                            else
                            {
                                double cantidadtotal = TipoDouble(grid1.Cell(posicionRepetido, 2).Text) + 1;
                                grid1.Cell(posicionRepetido, 2).Text = cantidadtotal.ToString("##,##0.00");
                                double total = TipoDouble(precio) * cantidadtotal;
                                grid1.Cell(posicionRepetido, 5).Text = total.ToString("##,##0.00");
                                grid1.Cell(posicionRepetido, 13).Text = nit;
                                grid1.Cell(posicionRepetido, 3).Text = descripcion;
                                grid1.Range(posicionRepetido, 1, posicionRepetido, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(posicionRepetido, 3).WrapText = true;
                                grid1.Row(posicionRepetido).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(posicionRepetido, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(posicionRepetido, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(posicionRepetido, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(posicionRepetido, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(posicionRepetido, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(posicionRepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(posicionRepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(posicionRepetido, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(posicionRepetido, 1).ForeColor = Color.Red;
                                    grid1.Cell(posicionRepetido, 2).ForeColor = Color.Red;
                                    grid1.Cell(posicionRepetido, 3).ForeColor = Color.Red;
                                    grid1.Cell(posicionRepetido, 4).ForeColor = Color.Red;
                                    grid1.Cell(posicionRepetido, 5).ForeColor = Color.Red;
                                    grid1.Cell(posicionRepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(posicionRepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(posicionRepetido, 11).Text = "P";
                                }
                            }

                        }

                    }

                }
                else
                {
                    // Without WL_RECETA there is no stock check, and the item is added or
                    // increased directly, with the same columns and styling as the recipe
                    // branches.
                    if (posicionRepetido == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = codigo;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                        grid1.Cell(grid1.Rows - 1, 3).Text = descripcion;
                        grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                        grid1.Cell(grid1.Rows - 1, 14).Text = codigoPadre;
                        grid1.Cell(grid1.Rows - 1, 15).Text = posicionProd;
                        grid1.Cell(grid1.Rows - 1, 16).Text = codigoPadre2;
                        grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

                        grid1.Row(grid1.Rows - 1).AutoFit();
                        ActualizaBotonExtras();
                        if (LocalLLevar)
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                        }

                    }
                    else
                    {
                        double cantidadtotal = TipoDouble(grid1.Cell(posicionRepetido, 2).Text) + 1;
                        grid1.Cell(posicionRepetido, 2).Text = cantidadtotal.ToString("##,##0.00");
                        double total = TipoDouble(precio) * cantidadtotal;
                        grid1.Cell(posicionRepetido, 5).Text = total.ToString("##,##0.00");
                        grid1.Cell(posicionRepetido, 13).Text = nit;
                        grid1.Cell(posicionRepetido, 3).Text = descripcion;
                        grid1.Range(posicionRepetido, 1, posicionRepetido, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(posicionRepetido, 3).WrapText = true;
                        grid1.Row(posicionRepetido).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(posicionRepetido, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(posicionRepetido, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(posicionRepetido, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(posicionRepetido, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(posicionRepetido, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(posicionRepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(posicionRepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(posicionRepetido, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(posicionRepetido, 1).ForeColor = Color.Red;
                            grid1.Cell(posicionRepetido, 2).ForeColor = Color.Red;
                            grid1.Cell(posicionRepetido, 3).ForeColor = Color.Red;
                            grid1.Cell(posicionRepetido, 4).ForeColor = Color.Red;
                            grid1.Cell(posicionRepetido, 5).ForeColor = Color.Red;
                            grid1.Cell(posicionRepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(posicionRepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(posicionRepetido, 11).Text = "P";
                        }
                    }

                }

                // The total is recalculated after every add, including a declined shortage, so Bs
                // always reflects the grid.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();


                // Same red-over-voucher rule as in ArmaGrillaVentaDelivery, written with a
                // non-short-circuit &, which evaluates both comparisons but gives the same result.
                if ((TipoDouble(Bs.Text) > Vales.ValorVale) & (Vales.ValorVale != 0))
                {
                    Bs.ForeColor = Color.Red;
                    Literal.ForeColor = Color.Red;
                    label1.ForeColor = Color.Red;
                    label2.ForeColor = Color.Red;
                }
                else
                {
                    Bs.ForeColor = Color.WhiteSmoke;
                    Literal.ForeColor = Color.WhiteSmoke;
                    label1.ForeColor = Color.WhiteSmoke;
                    label2.ForeColor = Color.WhiteSmoke;
                }
            }
            // Unlike ArmaGrillaVentaDelivery, this saves the grid as the cashier's accumulated
            // products after every call that gets past the company check. That includes calls
            // where the product lookup found nothing.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();

        }

        // (copiado de CamFacturacionMesas.Comandas)
        /// <summary>
        /// Combo rows use column 14 for the parent code and column 16 for the item group. In column
        /// 15, "1" marks the header row, whose column 2 quantity is the allowance, and "2" marks
        /// item rows. If several header rows share the parent, the last one wins. The allowance
        /// also goes into cantidadItemComboEspecial, which is 0 when there is no header.
        /// </summary>
        bool validarCantidadItemComboEspecial(string codigoPadre, string codigoPadre2)
        {
            // cantidadItemComboEspecial is reset at the start, so a previous combo's allowance
            // never carries over. The method also writes that field as a side effect of the check.
            bool valido = false;
            double cantidadCombo = 0;
            double cantidadItems = 0;
            cantidadItemComboEspecial = 0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "1")
                {
                    cantidadCombo = Convert.ToDouble(grid1.Cell(i, 2).Text);
                    cantidadItemComboEspecial = cantidadCombo;
                }
            }
            // Example: a header with quantity 3 and two item rows in group codigoPadre2 at 1.00
            // each give 2 < 3, so true and one more item is allowed. A third item makes 3 < 3,
            // which is false.
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "2" && grid1.Cell(i, 16).Text == codigoPadre2)
                    cantidadItems += Convert.ToDouble(grid1.Cell(i, 2).Text);
            }
            // With no header row, cantidadCombo stays 0, so the result is false for any item
            // count.
            if (cantidadItems < cantidadCombo)
                valido = true;
            return valido;
        }

        // (copiado de FacturacionMesasEstandar.Botones)
		private void btnimprimir_Click(object sender, EventArgs e)
        {
            // CrearDetalle builds a table from GridVales whose column 0 holds each voucher number.
            // These vouchers are printed first, before anything is saved.
            DataTable tabla = CrearDetalle(GridVales);
            DataTable Usuarios = Menu2.ObtieneNombre(Principal.idUsuarioPrincipal);
            bool flag;
            
            //Cambio Dolar//
            bool flagm = false;
            flag = false;

            // The sale counts as a typed voucher when the first order row has a reference code in
            // hidden column 6. Reading row 1 requires the grid to hold at least one line.
            TipoVale = grid1.Cell(1, 6).Text != "" ? true : false;


            string nombre = Usuarios.Rows[0][0].ToString();


            // The trimmed WC_TITULO2 setting is handed to the voucher printout, together with the
            // cashier name from the first row of Usuarios.
            string wcoi2 = Funciones.ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig).ToString().Trim();

            Funciones.Impresionvales(tabla, nombre, ConfigControlador.ObtieneFechaHoraServidor(), TipoVale, CodigoClienteVale, wcoi2);



            DataTable doscajeros = null;
            /////datos cajero punto de venta///
            DataTable datoscajero = FacturarC.ObtieneDatosCajeros(Principal.idUsuarioPrincipal,
                                                                            CodSuc);
            String nroPuntoVenta = "";
            // nroPuntoVenta stays empty when the cashier has no row, and it is used only for the
            // final order print.
            if (datoscajero.Rows.Count > 0)
            {
                nroPuntoVenta = datoscajero.Rows[0][2].ToString();
            }


            string cadenaPuntoVenta = "";
            string nroHabilitacionCajero = "0";

            // The second cashier query supplies the point-of-sale code and the cashier's enabling
            // number. Without a row, the number stays "0", which int.Parse below accepts.
            doscajeros = Menu2.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, CodSuc);
            if (doscajeros.Rows.Count > 0)
            {
                cadenaPuntoVenta = doscajeros.Rows[0][0].ToString();
                nroHabilitacionCajero = doscajeros.Rows[0][1].ToString();
            }

            ///dolar///
            doscajeros = IFacturacion.ObtieneUltimaCotizacionDolar();
            // Column 2 of the latest dollar rate row is the rate used to convert the total into
            // COBRADO_USD. A total of 700 at a rate of 7 gives 100.
            double tipocambio = TipoDouble(doscajeros.Rows[0][2].ToString());

            string dig1 = "";
            string dig2 = "";
            string dig3 = "";
            // The first voucher number must have at least 7 characters. Its first four become
            // COD_REFERENCIA and everything from index 7 on becomes COD_VALE, so characters 4 to 6
            // go into neither field. A 10-character number keeps characters 0 to 3 and 7 to 9.
            dig1 = tabla.Rows[0][0].ToString();
            dig2 = dig1.Substring(0, 4);

            dig3 = dig1.Substring(7, dig1.Length - 7);
            ////Movimiento Inventario

            DataTable tablaserializada = (DataTable)tran.FACTURDataTable();

			// One header row for the whole sale. The voucher total goes into ANOTADO, DESCUENTO
			// and VALES, while COBRADO, EFECTIVO and TARJETA stay 0, FACTURA and COMANDA are 0,
			// and VALE is true.
			DataRow nuevaVenta	   = tablaserializada.NewRow();
			nuevaVenta["NUM_AUTORIZACION"] = "0";
			nuevaVenta["FACTURA"]			= 0;
			nuevaVenta["COMANDA"]			= 0;
			nuevaVenta["FECHA"]			= FechaHoraServidor;
			nuevaVenta["COD_SUCURSAL"]		= CodSuc;
			nuevaVenta["COD_CLIENTE"]		= Cod_ClienteValeProducto;
			nuevaVenta["COD_CONTROL"]		= "";
			nuevaVenta["ANOTADO"]			= (decimal)TipoDouble(Bs.Text);
			nuevaVenta["DESCUENTO"]		= (decimal)TipoDouble(Bs.Text);
			nuevaVenta["COBRADO"]			= 0;
			nuevaVenta["NOMBRE"]			= frmDatosValeProd.txtnombre.Text;

			nuevaVenta["TIPO_CONSUMO"] = Facturacion.LocalLLevar ? "L" : "P";
			
			nuevaVenta["VALE"]				= true;
			nuevaVenta["NUM_CANJE"]		= 0;
			nuevaVenta["COD_DESCUENTO"]	= "";
			nuevaVenta["COD_USUARIO"]		= Principal.idUsuarioPrincipal;
			nuevaVenta["NIT"]				= "";
			nuevaVenta["JORNALIZACION"]	= 0;
			nuevaVenta["FECHA_HORA_JORNALIZACION"]	= FechaHoraServidor;
			nuevaVenta["FECHA_HORA_REGISTRO"]		= FechaHoraServidor;
			nuevaVenta["ESTADO"]					= "";
			nuevaVenta["JORNALIZADO"]			= false;
			nuevaVenta["COD_REFERENCIA"]		= dig2;
			nuevaVenta["COD_VALE"]				= dig3;
			nuevaVenta["COD_PUNTO_DE_VENTA"]	= cadenaPuntoVenta;
			nuevaVenta["NRO_HABILITACION_CAJERO"]	= int.Parse(nroHabilitacionCajero);
			nuevaVenta["MONEDA"]					= flagm;
			nuevaVenta["CUENTAS_X_COBRAR"]		= 0;
			nuevaVenta["VALES"]					= (decimal)TipoDouble(Bs.Text);
			nuevaVenta["TARJETA"]				= 0;
			nuevaVenta["COBRADO_USD"]			= (decimal)(TipoDouble(Bs.Text) / tipocambio);
			nuevaVenta["COD_USUARIO_VENTA"]       = "";
			nuevaVenta["CAMBIO"]					= 0;
			nuevaVenta["EFECTIVO"]				= 0;
			
            
            // Delivery sales carry the delivery code and address number, and other sales store an
            // empty code and address 0.
            if (Facturacion.varDelivery)
            {
                nuevaVenta["COD_DELIVERY"] = varCodigo;
                nuevaVenta["N_DIRECCION"] = varNDireccion;
            }
            else
            {
                nuevaVenta["COD_DELIVERY"] = "";
                nuevaVenta["N_DIRECCION"] = 0;
            }
            
            tablaserializada.Rows.Add(nuevaVenta);

            DataTable tablaserializada2 = (DataTable)tran.FACTUR_DETALLEDataTable();

            // One detail row per grid line, with code, quantity and subtotal. Int32.Parse needs
            // the quantity text to be a whole number, so a cell showing "2.00" would throw.
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
				int idReceta = MenuVentas.ObtieneIdReceta(grid1.Cell(i, 1).Text);

				DataRow nuevaVenta1	= tablaserializada2.NewRow();
				nuevaVenta1["COD_PRODUCTO"] = grid1.Cell(i, 1).Text;
				nuevaVenta1["CANTIDAD"] = Int32.Parse(grid1.Cell(i, 2).Text);
				nuevaVenta1["ANOTADO"] = (decimal)TipoDouble(grid1.Cell(i, 5).Text);
				nuevaVenta1["DESCUENTO"] = (decimal)TipoDouble(grid1.Cell(i, 5).Text);
				nuevaVenta1["COBRADO"] = (decimal)TipoDouble(grid1.Cell(i, 5).Text);
				nuevaVenta1["NUM_AUTORIZACION"] = "0";
				nuevaVenta1["FACTURA"] = 0;
				nuevaVenta1["COMANDA"] = 0;
            	nuevaVenta1["ID_RECETA"] = idReceta;

				tablaserializada2.Rows.Add(nuevaVenta1);
            }

            ///dataTable Movimiento Inventario
            DataTable tablaserializada3 = (DataTable)tran.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
            // Each grid line's recipe is scaled by its quantity, and every ingredient becomes a
            // usage row of type "V". The first row of CajeroNrohabilitacion must exist, and it
            // supplies the enabling number for every usage row.
            DataTable CajeroNrohabilitacion = MenuVentas.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal, CodSuc);
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                DataTable InvMov = MenuVentas.ObtieneInsumosNecesariosSinCondicion(
                                        TipoDouble(grid1.Cell(i, 2).Text),
                                        grid1.Cell(i, 1).Text);
                for (int jk = 1; jk <= InvMov.Rows.Count; jk++)
                {
                    DataRow nuevaVenta1 = tablaserializada3.NewRow();
                    nuevaVenta1["NRO_HABILITACION_CAJERO"] = int.Parse(CajeroNrohabilitacion.Rows[0][0].ToString());
                    nuevaVenta1["FACTURA"] = 0;
                    nuevaVenta1["COD_PRODUCTO"] = grid1.Cell(i, 1).Text;
                    nuevaVenta1["COD_INSUMO"] = InvMov.Rows[jk - 1][1].ToString();
                    nuevaVenta1["CANTIDAD"] = (decimal)TipoDouble(InvMov.Rows[jk - 1][2].ToString());
                    nuevaVenta1["COD_TIPO_PRODUCCION"] = "V";
                    tablaserializada3.Rows.Add(nuevaVenta1);
                }
            }
            // The header, detail and usage tables go to InsertaFacturValeProducto in one call,
            // together with EstadisticaPresas over the grid. Column 1 of the result's first row is
            // read below as the order number.
            DataTable res = Menu2.InsertaFacturValeProducto(tablaserializada,
                                                            tablaserializada2,
                                                            tablaserializada3,
                                                            EstadisticaPresas(grid1, "", 0),
                                                            null);

            // Every voucher in tabla is marked as used, with the code split the same way as above.
            // flag ends with the outcome of the last voucher's update, and that outcome decides
            // whether the export starts.
            for (int i = 1; i <= tabla.Rows.Count; i++)
            {
                dig1 = tabla.Rows[i - 1][0].ToString();
                dig2 = dig1.Substring(0, 4);
                dig3 = dig1.Substring(7, dig1.Length - 7);
                flag = FacControlador.ModificaValesSinFactura(dig2, dig3, Cod_ClienteValeProducto, CodSuc);
            }

            if (flag)
            {
                // The export thread is started and not joined, so the screen goes on to print and
                // reset while valesSSIS runs.
                bool wl_paquete = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig));
                if (wl_paquete == true)
                {
                    bool wl_ftp = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig));
                    if (wl_ftp == true)
                    {
                        // valesSSIS reads WL_PAQUETE and WL_FTP again and picks the package for
                        // the current settings (the screen it comes from has a valesSSISFTP with
                        // the same body).
                        Thread vsc = new Thread(valesSSIS);
                        vsc.Start();
                    }
                    else
                    {
                        Thread vse = new Thread(valesSSIS);
                        vse.Start();
                    }
                }
            }
            // An empty result skips the order number, the clearing of accumulated products, the
            // order print and the success message. The grid is still cleared below in either case.
            if (res.Rows.Count > 0)
            {
                // The order number must be an integer, or Convert.ToInt32 throws before anything
                // is printed.
                NumComanda = Convert.ToInt32(res.Rows[0][1].ToString());
                bool pr = IFacturacion.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);
                ModuloImpresion(grid1,
                                NumComanda.ToString(),
                                Usuarios.Rows[0][0].ToString(),
                                nroPuntoVenta,
                                EsVale,
                                frmDatosValeProd.txtnombre.Text,
                                false,
                                "");


                MessageBox.Show("Transacción realizada exitosamente");
            }
            // Setting Rows to 1 keeps only the header row. The button captions and visibility
            // return to the normal billing set, and EsVale is cleared only after the order print
            // has used it.
            grid1.Rows = 1;
            b1.Text = "FACTURACION";
            b2.Text = "REIMPRIMIR";
            b3.Visible = true;
            b4.Visible = true;
            b5.Visible = true;
            b6.Visible = true;
            b7.Visible = true;
            b8.Text = "MAS OPCIONES";
            bCortesia.Text = "CORTESIAS";
            MasOpciones = true;
            HabilitaBotones();
            frmDatosValeProd.Close();
            EsVale = false;
        }

        // (copiado de FacturacionMesasEstandar.Botones)
        private void valesSSIS()
        {

            // Column 3 of the branch row is the history path passed to the package. The package
            // name depends on WL_FTP, and nothing runs when WL_PAQUETE is off. The method runs on
            // a worker thread and touches no controls.
            DataTable tipo = null;
            succontrol = new SucursalesControlador();
            tipo = succontrol.FiltrardatosSucursales(CodSuc, true);
            string rutaHistorial = tipo.Rows[0][3].ToString();
            object ssisResul = null;
            bool wl_paquete = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig));
            if (wl_paquete == true)
            {
                bool wl_ftp = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig));
                if (wl_ftp == true)
                {
                    ssisResul = FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", @rutaHistorial);
                }
                else
                {
                    ssisResul = FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", @rutaHistorial);
                }
            }
        }

        // (copiado de CamFacturacionMesas.Comandas)
        /// <summary>
        /// The button's Tag holds the menu code. A combo is recognised only when the first combo
        /// row has type 1 in column 1. Combos open their secondary menu only with a product code
        /// and a menu code of 3 or 4 characters. Non-combo buttons without a product code open a
        /// submenu; with one, they add the product to the grid.
        /// </summary>
        void llenarNiveles(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException when the event comes from anything other than a
            // Button, and a null Tag makes the click do nothing.
            Button boton = (Button)sender;
            if (boton.Tag != null)
            {
                string codigoMenu = boton.Tag.ToString();
                System.Data.DataTable dtCombo = Menu3.ObtieneComboMenuVentas(codigoMenu);
                bool esCombo = false;
                string codigoProducto;
                string textoBoton;
                if (dtCombo.Rows.Count > 0)
                {
                    int tipoCombo = Convert.ToInt32(dtCombo.Rows[0][1]);
                    if (tipoCombo == 1)
                        esCombo = true;
                }
                // The product code depends on LocalLLevar, through the column that
                // ArmaTablaconDatos chooses. An empty result means the entry is a submenu.
                codigoProducto = ArmaTablaconDatos(boton.Tag.ToString());
                textoBoton = boton.Text;
                if (esCombo)
                {
                    // A combo whose code is not 3 or 4 characters long, or that has no product
                    // code, ignores the click entirely.
                    int longitudCodigo = codigoMenu.Length;
                    if (codigoProducto != "" && (longitudCodigo == 4 || longitudCodigo == 3))
                    {
                        // The clicked combo becomes the first path level, and Nivel1 copies its
                        // caption, picture and Tag and is enabled.
                        Nivel1.Text = boton.Text;
                        Nivel1.TextAlign = ContentAlignment.MiddleCenter;
                        Nivel1.Image = boton.Image;
                        Nivel1.ImageAlign = ContentAlignment.TopCenter;
                        Nivel1.Tag = boton.Tag.ToString();
                        Nivel1.Enabled = true;
                        // ApareceBotones must run before ConstruccionMenuSecundario and
                        // DesapareceBotones after it. Otherwise buttons hidden for an earlier
                        // short page would stay hidden or blank ones would stay visible.
                        ArmaMenuSecundario(boton.Tag.ToString());
                        ApareceBotones();
                        // Above 42 entries the trackbar appears, with Redondea giving the page
                        // count: 43 entries give (43 + 41) / 42 = 2 pages. The bar always restarts
                        // at page 1.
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
                }
                else
                {
                    if (codigoProducto == "")
                    {
                        ArmaMenuSecundario(boton.Tag.ToString());
                        ApareceBotones();
                        // Non-combo submenus use 19 as the threshold, so 20 entries give
                        // Redondea(20, 19) = 38 / 19 = 2 pages.
                        if (contador2 > 19)
                        {
                            trackBar2.Maximum = Redondea(contador2, 19);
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
                        // varDelivery picks the delivery variant of the add. Both paths end with
                        // Bs holding the new total that the balance line below reads.
                        if (varDelivery)
                            ArmaGrillaVentaDelivery(codigoProducto);
                        else
                            ArmaGrillaVenta(codigoProducto);
                        // Saldo shows the voucher amount minus the total and goes negative when
                        // the total is larger: 100 - 120 gives -20.00.
                        double saldoVale = Vales.ValorVale - TipoDouble(Bs.Text);
                        Saldo.Text = saldoVale.ToString("##,##0.00");
                    }
                }
            }
        }

        // (copiado de CamFacturacionMesas.GrillaMenus)
        /// <summary>
        /// Turns every comma into " -", so "Papas, Soda" becomes "Papas - Soda", the form
        /// SeparaExtras splits on.
        /// </summary>
        private string ConvierteCadena(string cadena)
        {
            string cadenaCompleta = "";
            // Only the comma itself is replaced, and any space after it is kept. "Papas, Soda"
            // becomes "Papas - Soda", whose space after the dash is the one SeparaExtras skips.
            for (int x = 0; x <= cadena.Length - 1; x++)
            {
                if (cadena.Substring(x, 1) == ",")
                    cadenaCompleta = cadenaCompleta + " -";
                else
                    cadenaCompleta = cadenaCompleta + cadena.Substring(x, 1);
            }
            return cadenaCompleta;
        }

        // (copiado de MenuVentasVistaPrevia.Ayudas)
        /// <summary>Cambia los espacios por "_" (Agregados.ConvierteBarraBaja los devuelve).</summary>
        private string ConvierteEspacios(string cadena)
        {
            // Every space is replaced, including repeated ones, so "pierna  ala" becomes
            // "pierna__ala".
            return cadena.Replace(" ", "_");
        }

        // (copiado de MenuVentasVistaPrevia.Ayudas)
        /// <summary>Los agregados solo se eligen cuando hay una línea en la venta.</summary>
        private void ActualizaBotonExtras()
        {
            // Rows counts the header row, so 1 means an empty order.
            ButtonExtras.Enabled = grid1.Rows > 1;
        }

        // (copiado de MenuVentasVistaPrevia.Ayudas)
        /// <summary>
        /// Vuelve a calcular el saldo del vale frente al total y colorea el total en rojo cuando
        /// lo pasa, como al agregar un producto.
        /// </summary>
        private void FuncionRecalculo()
        {
            Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
            Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
            Literal.Text = Literalbs.ToUpper();
            Color color = TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0 ? Color.Red : Color.WhiteSmoke;
            Bs.ForeColor = color;
            Literal.ForeColor = color;
            label1.ForeColor = color;
            label2.ForeColor = color;
            // Saldo is left as it is when there is no voucher amount.
            if (Vales.ValorVale != 0)
                Saldo.Text = (Vales.ValorVale - TipoDouble(Bs.Text)).ToString("##,##0.00");
            HabilitacionFacturacion();
            ActualizaBotonExtras();
        }

        // (copiado de MenuVentasVistaPrevia.Ayudas)
        /// <summary>
        /// Guarda las líneas de la venta en curso del cajero (productos acumulados), borrando
        /// antes las que tenía; con la grilla vacía solo borra.
        /// </summary>
        private void InsertaProductosAcumulados()
        {
            // Quantity, price and subtotal are stored parsed as doubles, while code and
            // description stay text. A line "2.00 | Alitas | 15.00 | 30.00" is stored as 2, 15 and
            // 30.
            DataTable productos = new DataTable();
            productos.Columns.Add("COD_PRODUCTO");
            productos.Columns.Add("CANTIDAD", typeof(double));
            productos.Columns.Add("DESCRIPCION");
            productos.Columns.Add("PRECIO", typeof(double));
            productos.Columns.Add("SUBTOTAL", typeof(double));
            for (int i = 1; i <= grid1.Rows - 1; i++)
                productos.Rows.Add(grid1.Cell(i, 1).Text, TipoDouble(grid1.Cell(i, 2).Text), grid1.Cell(i, 3).Text,
                    TipoDouble(grid1.Cell(i, 4).Text), TipoDouble(grid1.Cell(i, 5).Text));
            // The old list is cleared before the insert, so the stored list mirrors the grid
            // instead of growing with every add. An empty grid ends with nothing stored.
            IFacturacion.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);
            if (productos.Rows.Count > 0)
                FacControlador.InsertaProductosAcumulados(Principal.idUsuarioPrincipal, productos);
        }

        // (copiado de MenuVentasVistaPrevia.Ayudas)
        /// <summary>Quita las comas de miles de un monto con formato (copiado de Facturar).</summary>
        private string QuitarComas(string num)
        {
            // Each character is copied unless it is a comma, so "1,234.50" becomes "1234.50" and
            // an empty string stays empty.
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

        // (copiado de MenuVentasVistaPrevia.Ayudas)
        /// <summary>
        /// Cantidad de páginas de la barra de un menú: las entradas divididas entre los botones de
        /// cada página, redondeando hacia arriba (26 entradas de 25 en 25 dan 2 páginas).
        /// </summary>
        private int Redondea(int cantidad, int porPagina)
        {
            // Integer division does the rounding: 50 entries at 25 per page give (50 + 24) / 25 =
            // 2, 51 give 3, and 0 entries give 0 pages.
            return (cantidad + porPagina - 1) / porPagina;
        }

        // (copiado de MenuVentasVistaPrevia.Ayudas)
        /// <summary>Suma los valores de la columna en las filas de la grilla (copiado de FacturarMesas).</summary>
        public double SumaColumna(Grid grid, int columna)
        {
            // DoubleValue of each data row's cell is added, with header row 0 excluded. An empty
            // grid gives 0.
            double total = 0;
            for (int i = 1; i <= grid.Rows - 1; i++)
            {
                total = total + grid.Cell(i, columna).DoubleValue;
            }
            // The sum is turned into text with Convert.ToString and parsed back with TipoDouble
            // before it is returned.
            total = TipoDouble(Convert.ToString(total));
            return total;
        }

        // (copiado de MenuVentasVistaPrevia.Ayudas)
        /// <summary>Suma los números de un texto de agregados ("2 pierna, 1 ala" da 3).</summary>
        private int SumaNumerosdeCadena(string cadena)
        {
            int suma = 0;
            string numero = "";
            // The appended space ends a number that closes the text. Digits are gathered in runs,
            // so "12 alas" adds 12, not 1 and 2, and text with no digits gives 0.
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

        // (copiado de MenuVentasVistaPrevia.Ayudas)
        private double TipoDouble(string num)
        {
            return Funciones.TipoDouble(num);
        }

        // (copiado de MenuVentasVistaPrevia.Ayudas)
        /// <summary>
        /// Returns the last data row matching code, L/P flag, combo number and combo level, or 0
        /// when none does.
        /// </summary>
        private int BuscaRepetidos(string Producto, string llevar, string nroComboEspecial, string nivelcombo)
        {
            // 0 works as "not found" because row 0 is the header. A product added first as local
            // and then as take-away gives two rows, because column 11 differs.
            int retorno = 0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                // All four columns must match exactly as text. A plain product row has empty
                // columns 14 and 15, so it only matches calls that pass empty combo values.
                if (grid1.Cell(i, 1).Text == Producto && grid1.Cell(i, 11).Text == llevar && grid1.Cell(i, 14).Text == nroComboEspecial && grid1.Cell(i, 15).Text == nivelcombo)
                {
                    retorno = i;
                }
            }
            return retorno;
        }
    }
}
