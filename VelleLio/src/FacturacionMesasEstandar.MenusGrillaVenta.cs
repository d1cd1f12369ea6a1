/*
 * Builds the touch menus and the sale grid of the table-billing form. ArmaMenuSecundario loads a
 * parent's child items into parallel name, image and tag arrays. ConstruccionMenuPrincipal and
 * ConstruccionMenuSecundario copy pages of those arrays onto fixed slices of the btn array, and
 * the Aparece and Desaparece helpers show or hide those slices. ArmaGrillaVenta adds a product to
 * grid1 or bumps the quantity of a matching row. Before that it checks the company rules for QR
 * vouchers and, when recipes are on, deducts ingredient stock. It then recomputes the totals and
 * the amount in words.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using FlexCell;
using BusinessLogic;
using CommonClass;
using System.Drawing;

namespace VelleLio
{
    public partial class FacturacionMesasEstandar : Form
    {
        /// <summary>
        /// Refills nombre2, hijo2 and imagen2 with the active children of padre. A row qualifies
        /// when column 1 equals padre and column 4 is "1". Entries start at index 1, because each
        /// write goes to contador2 + 1 before the increment, so slot 0 stays empty. When the method
        /// ends, contador2 holds the number of children found.
        /// </summary>
        void ArmaMenuSecundario(string padre)
        {

            // Both tables are fetched again on every call. dt2 supplies only the server name,
            // which is used to build the image paths.
            DataTable dt = Menu3.ObtieneTablaMenuVentas();
            DataTable dt2 = Menu3.ObtieneServidor();
            contador2 = 0;
            // New arrays are allocated on each call, so nothing from the previous parent remains
            // in any slot.
            imagen2 = new Bitmap[200];
            nombre2 = new String[200];
            hijo2 = new String[200];
            string ruta3;
            for (int i = 1; i <= dt.Rows.Count; i++)
            {
                if (dt.Rows[i - 1][1].ToString() == padre & dt.Rows[i - 1][4].ToString() == "1")
                {
                    // Column 10 holds the image file name, and an empty value means a text-only
                    // item whose imagen2 slot stays null. ConstruccionMenuSecundario later uses
                    // that null to choose centered text with no image.
                    if (dt.Rows[i - 1][10].ToString() != "")
                    {
                        nombre2[contador2 + 1] = dt.Rows[i - 1][0].ToString();
                        // The image is read from the Imagenes share on the server named in the
                        // first row of dt2. For example, server SRV and file pizza.jpg give
                        // \\SRV\Imagenes\pizza.jpg. Image.FromFile throws if the file cannot be
                        // read, and that ends the whole menu build.
                        ruta3 = "\\\\" + dt2.Rows[0][0].ToString() + "\\Imagenes\\" + dt.Rows[i - 1][10].ToString();
                        // Names shorter than 12 characters get a 75x63 image. Longer names get a
                        // 75x53 image, which is 10 pixels shorter.
                        if (nombre2[contador2 + 1].Length < 12) imagen2[contador2 + 1] = new Bitmap(Image.FromFile(ruta3), 75, 63);
                        else imagen2[contador2 + 1] = new Bitmap(Image.FromFile(ruta3), 75, 53);
                        // Column 2 becomes the button Tag, the key passed on when the child is
                        // selected.
                        hijo2[contador2 + 1] = dt.Rows[i - 1][2].ToString();
                    }
                    else
                    {
                        nombre2[contador2 + 1] = dt.Rows[i - 1][0].ToString();
                        hijo2[contador2 + 1] = dt.Rows[i - 1][2].ToString();


                    }
                    contador2++;
                }
            }
        }
        /// <summary>
        /// Returns the product string for the menu row whose column 2 equals padre. It reads column
        /// 8 in LocalLLevar mode and column 11 otherwise, and stops at the first match. If no row
        /// matches, it returns an empty string.
        /// </summary>
        string ArmaTablaconDatos(string padre)
        {
            int Col = 0;
            if (LocalLLevar) Col = 8;
            else Col = 11;
            DataTable dt = Menu3.ObtieneTablaMenuVentas();
            string productos = "";
            for (int i = 1; i <= dt.Rows.Count; i++)
            {
                if (dt.Rows[i - 1][2].ToString() == padre)
                {
                    productos = dt.Rows[i - 1][Col].ToString();
                    break;
                }
            }
            return productos;
        }
        /// <summary>
        /// Fills the five main-menu buttons, btn[0] to btn[4], from the page chosen by trackBar1.
        /// Page p maps to array indices 5p-4 through 5p, so page 1 shows entries 1 to 5 and page 2
        /// shows entries 6 to 10, which matches the one-based filling of the arrays.
        /// </summary>
        void ConstruccionMenuPrincipal()
        {
            for (int i = 0; i <= 4; i++)
            {
                // A non-null image puts the text at the bottom under a top-aligned picture.
                // Otherwise the image is cleared, so a picture from the previous page is not left
                // on the button, and the text is centered.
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
        /// <summary>
        /// Fills the 25 secondary buttons, btn[5] to btn[29], from page TrackBar of nombre2,
        /// imagen2 and hijo2. The index is 25*TrackBar - 24 + (i - 5). For example, TrackBar 1 maps
        /// btn[5] to entry 1 and btn[29] to entry 25, and TrackBar 2 starts at entry 26.
        /// </summary>
        void ConstruccionMenuSecundario()
        {
            for (int i = 5; i <= 29; i++)
            {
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
        /// <summary>
        /// Makes all five main buttons visible again so that DesapareceBotones2 can then hide only
        /// the empty ones.
        /// </summary>
        void ApareceBotones2()
        {
            for (int i = 0; i <= 4; i++)
            {
                btn[i].Visible = true;
            }
        }
        /// <summary>
        /// Hides the main buttons whose Text is empty after a page has been built. These are the
        /// slots past the end of the item list.
        /// </summary>
        void DesapareceBotones2()
        {
            for (int i = 0; i <= 4; i++)
            {
                if (btn[i].Text == "") btn[i].Visible = false;
            }
        }
        /// <summary>
        /// Wires the click handlers by slot range: 0 to 4 are main-menu items, 5 to 29 are
        /// secondary items, 30 to 39 are combo buttons and 40 to 44 are special-combo buttons. Each
        /// call adds handlers again, so calling it twice would make each click fire its handler
        /// twice.
        /// </summary>
        void asignarEventos()
        {
            for (int i = 0; i <= 4; i++) btn[i].Click += new System.EventHandler(Button_Click1);
            for (int i = 5; i <= 29; i++) btn[i].Click += new System.EventHandler(Button_Click2);
            for (int i = 30; i <= 39; i++) btn[i].Click += new System.EventHandler(Button_ClickKombo);
            for (int i = 40; i <= 44; i++) btn[i].Click += new System.EventHandler(Button_ClickKomboEspecial);
        }
        /// <summary>
        /// Resets the background color of every menu range except the special combos, 40 to 44. The
        /// numbered variants below reset progressively smaller subsets.
        /// </summary>
        void LimpiaColorBotones()
        {
            for (int i = 0; i <= 4; i++) btn[i].BackColor = Control.DefaultBackColor;
            for (int i = 5; i <= 29; i++) btn[i].BackColor = Control.DefaultBackColor;
            for (int i = 30; i <= 39; i++) btn[i].BackColor = Control.DefaultBackColor;
        }
        /// <summary>
        /// Resets the secondary and combo ranges and leaves the main menu's highlight untouched.
        /// </summary>
        void LimpiaColorBotones2()
        {
            for (int i = 5; i <= 29; i++) btn[i].BackColor = Control.DefaultBackColor;
            for (int i = 30; i <= 39; i++) btn[i].BackColor = Control.DefaultBackColor;
        }
        /// <summary>
        /// Resets only the combo buttons, 30 to 39.
        /// </summary>
        void LimpiaColorBotones3()
        {
            for (int i = 30; i <= 39; i++) btn[i].BackColor = Control.DefaultBackColor;
        }
        /// <summary>
        /// Resets only the special-combo buttons, 40 to 44, which no other variant touches.
        /// </summary>
        void LimpiaColorBotones4()
        {
            for (int i = 40; i <= 44; i++) btn[i].BackColor = Control.DefaultBackColor;
        }
        /// <summary>
        /// Makes all 25 secondary buttons visible before DesapareceBotones hides the empty ones.
        /// </summary>
        void ApareceBotones()
        {
            for (int i = 5; i <= 29; i++)
            {
                btn[i].Visible = true;
            }
        }
        /// <summary>
        /// Hides the secondary buttons with empty Text, so a short last page shows only real items.
        /// </summary>
        void DesapareceBotones()
        {
            for (int i = 5; i <= 29; i++)
            {
                if (btn[i].Text == "") btn[i].Visible = false;
            }
        }
        /// <summary>
        /// Looks for a grid row that already holds the same line. A match needs the same product
        /// code (col 1), carry or place flag (col 11), special combo number (col 14), combo level
        /// (col 15) and price type (col 17). The loop starts at row 1 because row 0 is the header,
        /// which makes 0 a safe "not found" result. When several rows match, the last one wins.
        /// </summary>
        int BuscaRepetidos(string Producto, string llevar, string nroComboEspecial, string nivelcombo, string tipoPrecioDetalle)
        {
            int sw = 0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == Producto && grid1.Cell(i, 11).Text == llevar && grid1.Cell(i, 14).Text == nroComboEspecial && grid1.Cell(i, 15).Text == nivelcombo && grid1.Cell(i, 17).Text == tipoPrecioDetalle)
                {
                    sw = i;
                }
            }
            return sw;
        }
        /// <summary>
        /// Does the same as BuscaRepetidos but also requires col 16 to match nroComboEspecialHijo,
        /// so flavor lines under different child combos stay on separate rows.
        /// </summary>
        int BuscaRepetidosSabores(string Producto, string llevar, string nroComboEspecial, string nivelcombo, string tipoPrecioDetalle, string nroComboEspecialHijo)
        {
            int sw = 0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == Producto && grid1.Cell(i, 11).Text == llevar && grid1.Cell(i, 14).Text == nroComboEspecial && grid1.Cell(i, 15).Text == nivelcombo && grid1.Cell(i, 17).Text == tipoPrecioDetalle && grid1.Cell(i, 16).Text == nroComboEspecialHijo)
                {
                    sw = i;
                }
            }
            return sw;
        }
        /// <summary>
        /// Adds one unit of CodigoProducto to the sale. Every outcome except a rejected product, a
        /// failed stock deduction or a missing recipe ends by recomputing totals and calling
        /// HabilitacionFacturacion and InsertaProductosAcumulados. Those two calls also run when
        /// the product query returns no rows.
        /// </summary>
        public void ArmaGrillaVenta(string CodigoProducto)
        {
            // A product that fails validaProductoTerceros is rejected before any grid or stock
            // change.
            if (!IFacturacion.validaProductoTerceros(CodigoProducto))
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            else if (ValesQR.ValorValeQR > 0.0 && !IFacturacion.validaProductoTerceros(CodigoProducto))
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta en el Vale, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }


            // A non-zero ValorValeQR means a voucher is being used. With an empty grid (only the
            // header row), this product's company becomes the reference. Any later product from a
            // different company sets swEmpresas.
            if (ValesQR.ValorValeQR != 0.0)
            {
                if (grid1.Rows > 1)
                {
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa)
                        swEmpresas = true;
                }
                else
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);


                // swEmpresas is cleared before returning, so a rejected product does not block the
                // next attempt.
                if (swEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    swEmpresas = false;
                    return;
                }
            }

            DataTable dt = Menu3.ConsultaProductos(CodigoProducto);
            if (dt.Rows.Count > 0)
            {
                string nit;
                nit = dt.Rows[0]["NIT"].ToString();
                String articulo;
                String nombre;
                articulo = dt.Rows[0]["ARTICULO"].ToString();
                nombre = articulo;
                string precio = dt.Rows[0]["PRECIO"].ToString();
                string cantPromocion = dt.Rows[0]["CANT_PROMOCION"].ToString();
                string Equivalencia = dt.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();
                if (Convert.ToDouble(Equivalencia) == 0) Equivalencia = "1";
                // L marks a carry-out line and P an in-house line. The same letter goes into
                // column 11, which BuscaRepetidos matches on, so the same product ordered both
                // ways stays on two rows.
                String llevar = "";
                if (LocalLLevar)
                {
                    llevar = "L";
                }
                else
                {
                    llevar = "P";
                }

                string ComboEspecial = "";
                // The search key uses an empty special-combo number, the current
                // comboEspecialnivel0 and an empty price type. Only plain lines added with those
                // same values are merged.
                int sw = BuscaRepetidos(CodigoProducto, llevar, ComboEspecial, comboEspecialnivel0, "");

                //Esto debe verificarce para que se pueda Actualizar el stock o no
                bool activar_receta = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                // With WL_RECETA on, a sale first consumes the product's ingredients from stock.
                // With it off, the row is added with no stock check.
                if (activar_receta)
                {
                    DataTable dtInsumos = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                    if (dtInsumos.Rows.Count > 0)   //Cuando la receta del producto si existe y no hay problema con los insumos para todo el producto 
                    {
                        // The deduction for one unit happens before the grid is touched. If it
                        // fails, the method returns with no row added and no totals recomputed.
                        bool sw2 = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(1, CodigoProducto);      //Aca se disminuyen los insumos segun lo que se vende
                        if (!sw2) return;
                        if (sw == 0)
                        {
                            // New row: quantity is 1 times CANT_PROMOCION, and both unit price
                            // (col 4) and line total (col 5) start at PRECIO because there is one
                            // unit. For example, CANT_PROMOCION 2 and price 15 give quantity 2.00
                            // and total 15.
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = nombre;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = (1 * Convert.ToDouble(cantPromocion)).ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 3).Text = articulo;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                            grid1.Cell(grid1.Rows - 1, 14).Text = ComboEspecial;
                            grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;
                            grid1.Cell(grid1.Rows - 1, 18).Text = Equivalencia;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            // Selects the new row's first two cells, then AutoFit grows the row
                            // height to fit the wrapped article text in col 3.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();
                            if (LocalLLevar)
                            {
                                // Carry-out lines are drawn in DodgerBlue and in-house lines in
                                // Red across columns 1 to 5.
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
                            // The stored quantity is divided by CANT_PROMOCION to get units, then
                            // one unit is added. For example, with CANT_PROMOCION 2 and col 2 at
                            // 4.00, there are 2 units, which become 3. Col 2 then becomes 6.00 and
                            // the total becomes price times 3. A CANT_PROMOCION of 0 would make
                            // this division non-finite.
                            double cantidad = (TipoDouble(grid1.Cell(sw, 2).Text) / Convert.ToDouble(cantPromocion)) + 1;
                            grid1.Cell(sw, 2).Text = (cantidad * Convert.ToDouble(cantPromocion)).ToString("##,##0.00");
                            // The line total is recomputed from the current PRECIO, not added to
                            // the old total, so a price change reprices the whole line.
                            double tot = TipoDouble(precio) * cantidad;
                            grid1.Cell(sw, 5).Text = tot.ToString("##,##0.00");
                            grid1.Cell(sw, 13).Text = nit;
                            grid1.Cell(sw, 3).Text = articulo;
                            grid1.Range(sw, 1, sw, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(sw, 3).WrapText = true;

                            grid1.Row(sw).AutoFit();
                            if (LocalLLevar)
                            {
                                grid1.Cell(sw, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(sw, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(sw, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(sw, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(sw, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(sw, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(sw, 1).ForeColor = Color.Red;
                                grid1.Cell(sw, 2).ForeColor = Color.Red;
                                grid1.Cell(sw, 3).ForeColor = Color.Red;
                                grid1.Cell(sw, 4).ForeColor = Color.Red;
                                grid1.Cell(sw, 5).ForeColor = Color.Red;
                                grid1.Cell(sw, 11).Text = "P";
                            }
                        }
                    }//Cierre de si hay receta y insumos para despedachar
                    else //Hay Receta pero no hay insumos o nose pudo despedazazar con el despiece
                    {
                        // Reached when the product has a recipe but ingredients are short. Missing
                        // ingredient names are copied into the static InsumosFaltantes array from
                        // index 1, and ContadorInsumosFaltantes ends equal to the number of
                        // missing ingredients.
                        DataTable dtInsumosFaltantes = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);       //Aca se obtiene los insumosque faltan para vender el producto
                        string Listainsumosfaltantes = "";
                        for (int m = 1; m <= dtInsumosFaltantes.Rows.Count; m++)
                        {
                            // Each line of the message shows the ingredient name (column 2) and
                            // its current balance (column 4).
                            Listainsumosfaltantes = Listainsumosfaltantes + "- " + dtInsumosFaltantes.Rows[m - 1][2].ToString() + " - SaldoActual: " + dtInsumosFaltantes.Rows[m - 1][4].ToString() + "\n";
                            FacturacionMesasEstandar.InsumosFaltantes[m] = dtInsumosFaltantes.Rows[m - 1][2].ToString();
                            FacturacionMesasEstandar.ContadorInsumosFaltantes = m;
                        }

                        // An empty shortage list is read as "no recipe for this product". The user
                        // is told, and the method returns without adding the row.
                        if (dtInsumosFaltantes.Rows.Count > 0)
                        {
                            // WL_SALDOINSUMO controls only whether the shortage list is shown. The
                            // sale goes ahead either way.
                            bool MostrarInsumosFaltantes = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (MostrarInsumosFaltantes) //Muestra los insumos faltantes como informacion
                            {
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + Listainsumosfaltantes);
                            }
                        }
                        else
                        {
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }



                        DialogResult Respuesta;
                        // Respuesta starts as Yes and nothing in this method changes it, so the
                        // block below always runs.
                        Respuesta = DialogResult.Yes;
                        bool WL_INSUMOFALTANTE = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));

                        if (WL_INSUMOFALTANTE)
                        {
                        }

                        if (Respuesta == DialogResult.Yes)
                        {
                            // Flags that the sale contains items sold without enough stock. The
                            // row is then added or incremented exactly as in the stocked case.
                            ExisteInsumosFaltantes = true;
                            DataTable dtInsumosGenerales = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);

                            if (sw == 0)
                            {
                                // New row, filled like the stocked-recipe branch, with quantity 1
                                // x CANT_PROMOCION and unit price and total both equal to PRECIO.
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = nombre;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = (1 * Convert.ToDouble(cantPromocion)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 3).Text = articulo;
                                grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                                grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                                grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                grid1.Cell(grid1.Rows - 1, 18).Text = Equivalencia;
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
                                // Same unit arithmetic as the stocked branch: the stored quantity
                                // divided by CANT_PROMOCION, plus one unit, with the total
                                // repriced at PRECIO.
                                double cantidad = (TipoDouble(grid1.Cell(sw, 2).Text) / Convert.ToDouble(cantPromocion)) + 1;
                                grid1.Cell(sw, 2).Text = (cantidad * Convert.ToDouble(cantPromocion)).ToString("##,##0.00");
                                double tot = TipoDouble(precio) * cantidad;
                                grid1.Cell(sw, 5).Text = tot.ToString("##,##0.00");
                                grid1.Cell(sw, 13).Text = nit;
                                grid1.Cell(sw, 3).Text = articulo;
                                grid1.Range(sw, 1, sw, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(sw, 3).WrapText = true;

                                grid1.Row(sw).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(sw, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(sw, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(sw, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(sw, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(sw, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(sw, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(sw, 1).ForeColor = Color.Red;
                                    grid1.Cell(sw, 2).ForeColor = Color.Red;
                                    grid1.Cell(sw, 3).ForeColor = Color.Red;
                                    grid1.Cell(sw, 4).ForeColor = Color.Red;
                                    grid1.Cell(sw, 5).ForeColor = Color.Red;
                                    grid1.Cell(sw, 11).Text = "P";
                                }
                            }

                        }//Cierre para explotacion del producto
                    }
                }
                else//Cuando no existe la receta para el producto
                {
                    // Without recipe control the line is added or incremented directly, with no
                    // stock deduction.
                    if (sw == 0)
                    {
                        // New row with 1 x CANT_PROMOCION quantity, unit price and total equal to
                        // PRECIO, and the combo columns 14 and 15 set so later lookups can find
                        // it.
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = nombre;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = (1 * Convert.ToDouble(cantPromocion)).ToString("##,##0.00");
                        grid1.Cell(grid1.Rows - 1, 3).Text = articulo;
                        grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                        grid1.Cell(grid1.Rows - 1, 14).Text = ComboEspecial;
                        grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;
                        grid1.Cell(grid1.Rows - 1, 18).Text = Equivalencia;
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
                        // Converts the stored quantity back to units, adds one and rewrites
                        // quantity and total. For example, CANT_PROMOCION 1, col 2 at 2.00 and
                        // price 10 give 3.00 and 30.00.
                        double cantidad = (TipoDouble(grid1.Cell(sw, 2).Text) / Convert.ToDouble(cantPromocion)) + 1;
                        grid1.Cell(sw, 2).Text = (cantidad * Convert.ToDouble(cantPromocion)).ToString("##,##0.00");
                        double tot = TipoDouble(precio) * cantidad;
                        grid1.Cell(sw, 5).Text = tot.ToString("##,##0.00");
                        grid1.Cell(sw, 13).Text = nit;
                        grid1.Cell(sw, 3).Text = articulo;
                        grid1.Range(sw, 1, sw, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(sw, 3).WrapText = true;

                        grid1.Row(sw).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(sw, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(sw, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(sw, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(sw, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(sw, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(sw, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(sw, 1).ForeColor = Color.Red;
                            grid1.Cell(sw, 2).ForeColor = Color.Red;
                            grid1.Cell(sw, 3).ForeColor = Color.Red;
                            grid1.Cell(sw, 4).ForeColor = Color.Red;
                            grid1.Cell(sw, 5).ForeColor = Color.Red;
                            grid1.Cell(sw, 11).Text = "P";
                        }
                    }

                }
                // The sale total is the sum of column 5 over the grid, and column 19 is summed
                // separately into Ice. The formatted text of Bs is then passed through QuitarComas
                // before Numalet.ToCardinal turns it into words.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");

                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();

                // With a voucher active, a total above the voucher amount turns the total, the
                // amount in words and both labels red. Otherwise they are shown in WhiteSmoke.
                // With ValorValeQR at 0 the red branch never applies.
                if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR & ValesQR.ValorValeQR != 0)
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

            // These two calls run after the product block, so they also run when the product query
            // returns no rows.
            HabilitacionFacturacion();

            InsertaProductosAcumulados();
        }//Cierre del ingreso del producto a la venta
    }
}
