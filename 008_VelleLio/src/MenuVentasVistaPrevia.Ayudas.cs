using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using FlexCell;

namespace VelleLio
{
    /// <summary>
    /// Ayudas y manejadores que esta vista previa llama pero que el formulario no trae; van
    /// copiados de las pantallas de venta hermanas (FacturacionMesasEstandar, FacturacionMesas,
    /// Facturacion), de las que la vista previa es copia.
    /// </summary>
    public partial class MenuVentasVistaPrevia : Form
    {
        /// <summary>Dosificaciones de la sucursal con las que se imprime la factura de prueba.</summary>
        public static DataTable dtDosificaciones;

        private void AceptarCantCombo_Click(object sender, EventArgs e)
        {
            gbxCantidadComboEspecial.Visible = false;

            // An empty quantity counts as 1.00.
            if (txtCantComboEspecial.Text.Trim() == "") txtCantComboEspecial.Text = "1.00";
            gbxCombo.Enabled = true;
            gbxComboEspecial.Enabled = true;
            int fila = int.Parse(grid1.ActiveCell.Row.ToString());
            // Row 0 is the header, so an active header cell changes nothing.
            if (fila != 0)
            {
                grid1.Cell(fila, 2).Text = Convert.ToDouble(txtCantComboEspecial.Text.Trim()).ToString("##,##0.00");
                var importeproducto = grid1.Cell(fila, 4).Text;
                var cantidad = TipoDouble(txtCantComboEspecial.Text.Trim());
                // Line amount is unit price (column 4) times quantity, for example 12.50 × 2 =
                // 25.00 in column 5. Bs sums column 5 and Ice sums column 19.
                var importeTotalProducto = TipoDouble(importeproducto) * cantidad;
                grid1.Cell(fila, 5).Text = importeTotalProducto.ToString("##,##0.00");

                var total = SumaColumna(grid1, 5);
                Bs.Text = total.ToString("##,##0.00");
                // The amount in words is built from Bs with thousands separators removed.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();

            }
            txtCantComboEspecial.Text = "1.00";
            grid1.Refresh();
            if (btn[40].Visible) btn[40].PerformClick();
        }

        /// <summary>Los agregados solo se eligen cuando hay una línea en la venta.</summary>
        private void ActualizaBotonExtras()
        {
            ButtonExtras.Enabled = grid1.Rows > 1;
        }

        /// <summary>
        /// Same show-then-hide order as ApareceBotones2/DesapareceBotones2, for the product buttons
        /// 5-29.
        /// </summary>
        void ApareceBotones()
        {
            for (int i = 5; i <= 29; i++)
            {
                btn[i].Visible = true;
            }
        }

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

        private void ApareceBotonesCombo()
        {
            // Buttons 30 to 39 hold the combo submenu. Buttons 40 to 44 hold the special submenu.
            for (int i = 30; i <= 39; i++)
            {
                btn[i].Visible = true;
            }
        }

        private void ApareceBotonesComboEspecial()
        {
            for (int i = 40; i <= 44; i++)
            {
                btn[i].Visible = true;
            }
        }

        /// <summary>
        /// Loads the menu items under padre whose column 4 is "1". Entries start at index 1 and
        /// contador ends as the count, so more than 199 items overflow the arrays.
        /// </summary>
        private void ArmaMenuPrincipal(String padre)
        {


            DataTable Tabla = Menu3.ObtieneTablaMenuVentas();

            DataTable servidor = Menu3.ObtieneServidor();
            contador = 0;
            imagen = new Bitmap[200];
            nombre = new string[200];
            hijo = new string[200];

            for (int i = 1; i <= Tabla.Rows.Count; i++)
            {
                if (Tabla.Rows[i - 1][1].ToString() == padre && Tabla.Rows[i - 1][4].ToString() == "1")
                {
                    if (Tabla.Rows[i - 1][10].ToString() != "")
                    {
                        nombre[contador + 1] = Tabla.Rows[i - 1][0].ToString();
                        // Images are read from the Imagenes share on the server named in the first
                        // row of the server table.
                        String ker = "\\\\" + servidor.Rows[0][0].ToString() + "\\Imagenes\\" + Tabla.Rows[i - 1][10].ToString();

                        // Names shorter than 12 characters get a 63-pixel-high image, longer ones
                        // 53 pixels.
                        if (nombre[contador + 1].Length < 12)
                        {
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
                        // Items without an image file keep a null image slot but still get a name
                        // and child entry.
                        nombre[contador + 1] = Tabla.Rows[i - 1][0].ToString();
                        hijo[contador + 1] = Tabla.Rows[i - 1][2].ToString();
                    }

                    contador++;
                }
            }
        }

        /// <summary>
        /// Fills the 1-based arrays nombre2, hijo2 and imagen2 (slot 0 stays empty) with the active
        /// children of padre. contador2 ends as the number of entries. A slot without a picture
        /// keeps a null image, which ConstruccionMenuSecundario uses to center the caption.
        /// </summary>
        void ArmaMenuSecundario(string padre)
        {

            DataTable dt = Menu3.ObtieneTablaMenuVentas();
            DataTable dt2 = Menu3.ObtieneServidor();
            contador2 = 0;
            imagen2 = new Bitmap[200];
            nombre2 = new String[200];
            hijo2 = new String[200];
            string ruta3;
            for (int i = 1; i <= dt.Rows.Count; i++)
            {
                // A row qualifies only when column 1 equals padre and column 4 is exactly "1".
                // Column 2 becomes the button Tag, so a click can later look up this item's own
                // children.
                if (dt.Rows[i - 1][1].ToString() == padre & dt.Rows[i - 1][4].ToString() == "1")
                {
                    if (dt.Rows[i - 1][10].ToString() != "")
                    {
                        nombre2[contador2 + 1] = dt.Rows[i - 1][0].ToString();
                        // Pictures are read from the Imagenes share on the server named in the
                        // first row of ObtieneServidor, as \\server\Imagenes\file.
                        ruta3 = "\\\\" + dt2.Rows[0][0].ToString() + "\\Imagenes\\" + dt.Rows[i - 1][10].ToString();
                        // Names of 12 characters or more get a shorter picture, 75x53 instead of
                        // 75x63, so the caption below the image has more room.
                        if (nombre2[contador2 + 1].Length < 12) imagen2[contador2 + 1] = new Bitmap(Image.FromFile(ruta3), 75, 63);
                        else imagen2[contador2 + 1] = new Bitmap(Image.FromFile(ruta3), 75, 53);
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

        private void ArmaSubMenuKombos(String padre)//muestra kombos, panela, etc.
        {
            DataTable t = Menu3.ObtieneTablaMenuVentas();//se carga la consulta en un dataTable para luego trabajarlo
            DataTable servidor = Menu3.ObtieneServidor();
            // Entries are stored from index 1, so at most 199 matching children fit in the
            // 200-slot arrays. One more throws IndexOutOfRangeException.
            contador3 = 0;
            imagen3 = new Bitmap[200];
            nombre3 = new string[200];
            hijo3 = new string[200];
            String direccion;

            for (int i = 1; i <= t.Rows.Count; i++)
            {
                // Column 0 is the name, column 1 the parent code, column 2 the child code kept in
                // Tag, column 4 the active flag and column 10 the image file name.
                if (t.Rows[i - 1][1].ToString() == padre & t.Rows[i - 1][4].ToString() == "1")//verifica que este activo en la base de datos el producto
                {
                    if (t.Rows[i - 1][10].ToString() != "")//verifica si tiene imagen
                   
                    {
                        nombre3[contador3 + 1] = t.Rows[i - 1][0].ToString();//se almacenen los datos para ser agregados en la botonera
                        // Images are read from the Imagenes share on the server named in the first
                        // row of ObtieneServidor. Image.FromFile throws if the file is missing.
                        direccion = @"\\" + servidor.Rows[0][0].ToString() + @"\Imagenes\" + t.Rows[i - 1][10].ToString();
                        // Names of 12 characters or more get a 53 px high image instead of 63 px.
                        if (nombre3[contador3 + 1].Length < 12)
                            imagen3[contador3 + 1] = new Bitmap(Image.FromFile(direccion), 75, 63);
                        else
                            imagen3[contador3 + 1] = new Bitmap(Image.FromFile(direccion), 75, 53);
                        hijo3[contador3 + 1] = t.Rows[i - 1][2].ToString();
                    }
                    else
                    {
                        // An entry without an image still takes a slot, so names, images and child
                        // codes stay at the same index.
                        nombre3[contador3 + 1] = t.Rows[i - 1][0].ToString();
                        hijo3[contador3 + 1] = t.Rows[i - 1][2].ToString();
                    }
                    contador3++;
                }
            }
        }

        private void ArmaSubMenuKombosEspecial(String padre)//muestra kombos, panela, etc.
        {
            DataTable t = Menu3.ObtieneTablaMenuVentas();//se carga la consulta en un dataTable para luego trabajarlo
            DataTable servidor = Menu3.ObtieneServidor();
            contador4 = 0;
            imagen4 = new Bitmap[200];
            nombre4 = new string[200];
            hijo4 = new string[200];
            String direccion;

            for (int i = 1; i <= t.Rows.Count; i++)
            {
                // This uses the same filter as ArmaSubMenuKombos but fills the special arrays.
                if (t.Rows[i - 1][1].ToString() == padre & t.Rows[i - 1][4].ToString() == "1")//verifica que este activo en la base de datos el producto
                {
                    if (t.Rows[i - 1][10].ToString() != "")//verifica si tiene imagen
                    {
                        nombre4[contador4 + 1] = t.Rows[i - 1][0].ToString();//se almacenen los datos para ser agregados en la botonera
                        direccion = @"\\" + servidor.Rows[0][0].ToString() + @"\Imagenes\" + t.Rows[i - 1][10].ToString();
                        if (nombre4[contador4 + 1].Length < 12)
                            imagen4[contador4 + 1] = new Bitmap(Image.FromFile(direccion), 75, 63);
                        else
                            imagen4[contador4 + 1] = new Bitmap(Image.FromFile(direccion), 75, 53);
                        hijo4[contador4 + 1] = t.Rows[i - 1][2].ToString();
                    }
                    else
                    {
                        nombre4[contador4 + 1] = t.Rows[i - 1][0].ToString();
                        hijo4[contador4 + 1] = t.Rows[i - 1][2].ToString();
                    }
                    contador4++;
                }
            }
        }

        /// <summary>
        /// Returns column 8 of the first row whose column 2 equals padre when LocalLLevar is set,
        /// otherwise column 11. Returns "" when no row matches.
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
        /// Returns the last data row matching code, L/P flag, combo number and combo level, or 0
        /// when none does.
        /// </summary>
        private int BuscaRepetidos(string Producto, string llevar, string nroComboEspecial, string nivelcombo)
        {
            int retorno = 0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == Producto && grid1.Cell(i, 11).Text == llevar && grid1.Cell(i, 14).Text == nroComboEspecial && grid1.Cell(i, 15).Text == nivelcombo)
                {
                    retorno = i;
                }
            }
            return retorno;
        }

        /// <summary>
        /// Main menu buttons 0 to 4 show page trackBar1.Value of the 1-based arrays. Value 1 shows
        /// entries 1 to 5, value 2 shows 6 to 10. A value below 1 would give a negative index.
        /// </summary>
        void ConstruccionMenuPrincipal()
        {
            for (int i = 0; i <= 4; i++)
            {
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
                    // An empty slot has a null name. Control.Text stores that as "", which
                    // DesapareceBotones2 then hides.
                    btn[i].Text = nombre[5 * trackBar1.Value - 4 + i];
                    btn[i].TextAlign = ContentAlignment.MiddleCenter;
                    btn[i].Image = null;
                    btn[i].ImageAlign = ContentAlignment.TopCenter;
                    btn[i].Tag = hijo[5 * trackBar1.Value - 4 + i];
                }
            }
        }

        /// <summary>
        /// Buttons 5 to 29 show 25 entries per page. TrackBar 1 shows entries 1 to 25, TrackBar 2
        /// shows 26 to 50. Entries must stay below 200 to fit the arrays.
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

        private void ConstruccionSubMenuKombos()
        {
            for (int i=30; i<=39; i++)
            {
                // Without the special group box, slot = 10 * TrackBar - 9 + (i - 30). TrackBar 1
                // shows entries 1 to 10 and TrackBar 2 shows entries 11 to 20.
                if(imagen3[10 * TrackBar - 9 + i -30] != null)//verifica que exista imagenen el directorio
                {
                    if (gbxComboEspecial.Visible)
                    {                        
                        // With the special group box visible the TrackBar terms cancel out, so
                        // buttons 30 to 39 always show entries 1 to 10.
                        btn[i].Text = nombre3[10 * TrackBar - 9 + i - 30 -10*(TrackBar-1)];
                        btn[i].TextAlign = ContentAlignment.BottomCenter;
                        btn[i].Image = imagen3[10 * TrackBar - 9 + i - 30 - 10*(TrackBar-1)];
                        btn[i].ImageAlign = ContentAlignment.TopCenter;
                        btn[i].Tag = hijo3[10 * TrackBar - 9 + i - 30 - 10*(TrackBar-1)];
                    }
                    else
                    {
                        btn[i].Text = nombre3[10 * TrackBar - 9 + i - 30];
                        btn[i].TextAlign = ContentAlignment.BottomCenter;
                        btn[i].Image = imagen3[10 * TrackBar - 9 + i - 30];
                        btn[i].ImageAlign = ContentAlignment.TopCenter;
                        btn[i].Tag = hijo3[10 * TrackBar - 9 + i - 30];
                    }
                }
                else
                {
                    if (gbxComboEspecial.Visible)
                    {
                        btn[i].Text = nombre3[10 * TrackBar - 9 + i - 30 - 10 * (TrackBar-1)];
                        btn[i].TextAlign = ContentAlignment.BottomCenter;
                        btn[i].Image = null;
                        btn[i].ImageAlign = ContentAlignment.TopCenter;
                        btn[i].Tag = hijo3[10 * TrackBar - 9 + i - 30 - 10 * (TrackBar - 1)];
                    }
                    else
                    {
                        btn[i].Text = nombre3[10 * TrackBar - 9 + i - 30];
                        btn[i].TextAlign = ContentAlignment.BottomCenter;
                        btn[i].Image = null;
                        btn[i].ImageAlign = ContentAlignment.TopCenter;
                        btn[i].Tag = hijo3[10 * TrackBar - 9 + i - 30];
                    }
                }
            }
        }

        private void ConstruccionSubMenuKombosEspecial()
        {
            for (int i = 40; i <= 44; i++)
            {
                // Pages of five: slot = 5 * TrackBar - 4 + (i - 40), so TrackBar 1 fills entries 1
                // to 5 and TrackBar 2 fills entries 6 to 10.
                if (imagen4[10 * TrackBar - 9 + i - 40 - (TrackBar-1)*5] != null)//verifica que exista imagenen el directorio
                {
                    btn[i].Text = nombre4[10 * TrackBar - 9 + i - 40 - (TrackBar-1)*5];
                    btn[i].TextAlign = ContentAlignment.BottomCenter;
                    btn[i].Image = imagen4[10 * TrackBar - 9 + i - 40 - (TrackBar - 1) * 5];
                    btn[i].ImageAlign = ContentAlignment.TopCenter;
                    btn[i].Tag = hijo4[10 * TrackBar - 9 + i - 40 - (TrackBar - 1) * 5];
                }
                else
                {
                    // Without an image the text is centred on the button instead of placed at the
                    // bottom.
                    btn[i].Text = nombre4[10 * TrackBar - 9 + i - 40 - (TrackBar - 1) * 5];
                    btn[i].TextAlign = ContentAlignment.MiddleCenter;
                    btn[i].Image = null;
                    btn[i].ImageAlign = ContentAlignment.TopCenter;
                    btn[i].Tag = hijo4[10 * TrackBar - 9 + i - 40 - (TrackBar - 1) * 5];
                }
            }
        }

        /// <summary>
        /// Column indexes here are read by number elsewhere: 5 for the total, 6 and 7 for voucher
        /// codes, 19 for ICE. Reordering columns changes what those reads get.
        /// </summary>
        private void ConstruyendoGrilla()
        {
            // Column 0 is collapsed to width 0. Columns 1, 6 to 12 and 14 to 20 are hidden below.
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

            // Parar PEDIDOS A DISTANCIA //            
            grid1.Cell(0, 14).Text = "nroComboEspecial";
            grid1.Cell(0, 15).Text = "nivelCombo";
            grid1.Cell(0, 16).Text = "nroComboEspecial2";
            grid1.Cell(0, 17).Text = "Mayor/Unitario";
            grid1.Cell(0, 18).Text = "EquivalenciaDetalle";
            grid1.Cell(0, 19).Text = "MontoIce";
            grid1.Cell(0, 20).Text = "IceProductoEquival";
            

            grid1.Column(2).Width = 40;
            grid1.Column(3).Width = 245;
            grid1.Column(4).Width = 75;
            grid1.Column(5).Width = 75;
            grid1.Column(1).Visible = false;
            grid1.Column(6).Visible = false;
            grid1.Column(7).Visible = false;
            grid1.Column(8).Visible = false;
            grid1.Column(9).Visible = false;
            grid1.Column(10).Visible = false;
            grid1.Column(11).Visible = false;
            grid1.Column(12).Visible = false;

            //parav pedidos a distancia//
            grid1.Column(14).Visible = false;
            grid1.Column(15).Visible = false;
            grid1.Column(16).Visible = false;
            grid1.Column(17).Visible = false;
            grid1.Column(18).Visible = false;
            grid1.Column(19).Visible = false;
            grid1.Column(20).Visible = false;
            grid1.Column(2).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Column(4).Alignment = FlexCell.AlignmentEnum.RightCenter;
            grid1.Column(5).Alignment = FlexCell.AlignmentEnum.RightCenter;
            grid1.Column(19).Alignment = FlexCell.AlignmentEnum.RightCenter;

            grid1.Cell(0, 4).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Cell(0, 5).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Refresh();
        }

        /// <summary>
        /// Turns each comma into " -", so "2 PAPAS, 1 SODA" becomes "2 PAPAS - 1 SODA", the form
        /// SeparaExtras expects.
        /// </summary>
        private String ConvierteCadena(String cadena)
        {
            String Completo = "";
            for (int i = 0; i <= cadena.Length - 1; i++)
            {
                if (cadena.Substring(i, 1) == ",")
                    Completo = Completo + " -";
                else
                    Completo = Completo + cadena.Substring(i, 1);
            }
            return Completo;
        }

        /// <summary>Cambia los espacios por "_" (Agregados.ConvierteBarraBaja los devuelve).</summary>
        private string ConvierteEspacios2(string cadena)
        {
            return cadena.Replace(" ", "_");
        }

        void DesapareceBotones()
        {
            for (int i = 5; i <= 29; i++)
            {
                if (btn[i].Text == "") btn[i].Visible = false;
            }
        }

        void DesapareceBotones2()
        {
            for (int i = 0; i <= 4; i++)
            {
                if (btn[i].Text == "") btn[i].Visible = false;
            }
        }

        private void DesapareceBotonesCombo()
        {
            for (int i = 30; i <= 39; i++)
            {
                // Buttons that received text stay visible. Only empty ones are hidden.
                if (btn[i].Text == "")
                    btn[i].Visible = false;
            }
        }

        private void DesapareceBotonesComboEspecial()
        {
            for (int i = 40; i <= 44; i++)
            {
                if (btn[i].Text == "")
                    btn[i].Visible = false;
            }
        }

        public void DeshabilitaBotones()
        {
            for (int i = 0; i <= 29; i++)
            {
                btn[i].Enabled = false;
            }
        }

        private void DeshabilitaBotonesFactura()
        {
            foreach (Button b in new[] { b1, b5, b6 }) b.Enabled = false;
        }

        private void DeshabilitaBotonesSecundario()
        {
            for (int i = 5; i <= 29; i++) btn[i].Enabled = false;
        }

        /// <summary>
        /// Same sequence as the delivery variant, plus closing frmSiNo once stock has been returned
        /// and the grid cleared.
        /// </summary>
        public void DevuelveyLimpiaItemsdeGrilla()
        {
            this.DevuelveProductosnoVendidos();
            this.LimpiaGrilla();
            frmSiNo.Close();
            Bs.ForeColor = Color.Black;
            Literal.ForeColor = Color.Black;
            label1.ForeColor = Color.Black;
            label2.ForeColor = Color.Black;
            double sal = Vales.ValorVale - this.TipoDouble(Bs.Text);
            Saldo.Text = sal.ToString("##,##0.00");
            this.InsertaProductosAcumulados();
        }

        /// <summary>
        /// Returns stock for each item row, skipping rows whose product has no required supplies.
        /// It stops at the first row whose increment reports false, so later rows are not returned
        /// and no error is raised.
        /// </summary>
        public void DevuelveProductosnoVendidos()
        {
            for (int x = 1; x <= grid1.Rows - 1; x++)
            {
                // Column 2 holds the quantity, read as a double, and column 1 holds the product
                // code.
                DataTable dt = this.Menu3.ObtieneInsumosNecesariosSinCondicion(this.TipoDouble(this.grid1.Cell(x, 2).Text), this.grid1.Cell(x, 1).Text);
                if (dt.Rows.Count > 0)
                {
                    bool cons = this.Menu3.IncrementainsumosdeStockInsumoSaldoActual(this.TipoDouble(this.grid1.Cell(x, 2).Text), this.grid1.Cell(x, 1).Text);
                    if (!cons) return;
                }
            }
        }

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
            if (Vales.ValorVale != 0)
                Saldo.Text = (Vales.ValorVale - TipoDouble(Bs.Text)).ToString("##,##0.00");
            HabilitacionFacturacion();
            ActualizaBotonExtras();
        }

        /// <summary>Botones de acción de la venta (b1 a b9), que no se usan con un combo abierto.</summary>
        private void HabilitaBotonesFactura()
        {
            foreach (Button b in new[] { b1, b5, b6 }) b.Enabled = true;
            HabilitacionFacturacion();
        }

        /// <summary>Botones de productos del submenú (índices 5 a 29).</summary>
        private void HabilitaBotonesSecundario()
        {
            for (int i = 5; i <= 29; i++) btn[i].Enabled = true;
        }

        /// <summary>
        /// Billing and courtesy stay available only while the grid holds at least one item row
        /// beyond the header.
        /// </summary>
        private void HabilitacionFacturacion()
        {
            if (grid1.Rows > 1)
            {
                b1.Enabled = true;
            }
            else
            {
                b1.Enabled = false;
            }
        }

        /// <summary>
        /// Guarda las líneas de la venta en curso del cajero (productos acumulados), borrando
        /// antes las que tenía; con la grilla vacía solo borra.
        /// </summary>
        private void InsertaProductosAcumulados()
        {
            DataTable productos = new DataTable();
            productos.Columns.Add("COD_PRODUCTO");
            productos.Columns.Add("CANTIDAD", typeof(double));
            productos.Columns.Add("DESCRIPCION");
            productos.Columns.Add("PRECIO", typeof(double));
            productos.Columns.Add("SUBTOTAL", typeof(double));
            for (int i = 1; i <= grid1.Rows - 1; i++)
                productos.Rows.Add(grid1.Cell(i, 1).Text, TipoDouble(grid1.Cell(i, 2).Text), grid1.Cell(i, 3).Text,
                    TipoDouble(grid1.Cell(i, 4).Text), TipoDouble(grid1.Cell(i, 5).Text));
            IFacturacion.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);
            if (productos.Rows.Count > 0)
                FacControlador.InsertaProductosAcumulados(Principal.idUsuarioPrincipal, productos);
        }

        /// <summary>
        /// Leaves the special combo buttons 40-44 untouched. Only LimpiaColorBotones4 resets those.
        /// </summary>
        void LimpiaColorBotones()
        {
            for (int i = 0; i <= 4; i++) btn[i].BackColor = Control.DefaultBackColor;
            for (int i = 5; i <= 29; i++) btn[i].BackColor = Control.DefaultBackColor;
            for (int i = 30; i <= 39; i++) btn[i].BackColor = Control.DefaultBackColor;
        }

        void LimpiaColorBotones2()
        {
            for (int i = 5; i <= 29; i++) btn[i].BackColor = Control.DefaultBackColor;
            for (int i = 30; i <= 39; i++) btn[i].BackColor = Control.DefaultBackColor;
        }

        void LimpiaColorBotones3()
        {
            for (int i = 30; i <= 39; i++) btn[i].BackColor = Control.DefaultBackColor;
        }

        void LimpiaColorBotones4()
        {
            for (int i = 40; i <= 44; i++) btn[i].BackColor = Control.DefaultBackColor;
        }

        public void LimpiaGrilla()
        {
            // Row 0 is the header, so Rows = 1 removes every item row.
            this.grid1.Rows = 1;
            this.ButtonExtras.Enabled = false;
            this.b1.Enabled = false;
            // The format "##,##0.00" groups thousands and keeps two decimals. For example, 1234.5
            // becomes "1,234.50", using the current culture's separators.
            this.Bs.Text = this.SumaColumna(this.grid1, 5).ToString("##,##0.00");
            // Literalbs is derived from Bs.Text, so Bs must be updated first. The commas are
            // removed before the amount is passed to Numalet.ToCardinal.
            this.Literalbs = this.QuitarComas(this.Bs.Text);
            this.Literalbs = Numalet.ToCardinal(this.Literalbs);
            Literal.Text = this.Literalbs.ToUpper();
        }

        /// <summary>Quita las comas de miles de un monto con formato (copiado de Facturar).</summary>
        private string QuitarComas(string num)
        {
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

        /// <summary>
        /// Cantidad de páginas de la barra de un menú: las entradas divididas entre los botones de
        /// cada página, redondeando hacia arriba (26 entradas de 25 en 25 dan 2 páginas).
        /// </summary>
        private int Redondea(int cantidad, int porPagina)
        {
            return (cantidad + porPagina - 1) / porPagina;
        }

        /// <summary>
        /// Splits text built by ConvierteCadena at each "-" and skips the character after it. For
        /// example, "2 PAPAS - 1 SODA" gives "2 PAPAS " and "1 SODA". Entries start at index 1 and
        /// contCompleto ends one past the last. More than 98 parts overflow the arrays, and empty
        /// text yields none.
        /// </summary>
        private void SeparaExtras(String cadena)
        {
            int posini = 0;
            String cadenaaux = "";
            contCompleto = 1;
            Completo = new String[100];
            Cantidad = new String[100];
            Nombre = new String[100];
            bool flag;
            for (int i = 0; i <= cadena.Length - 1; i++)
            {
                if (cadena.Substring(i, 1) == "-")
                {
                    cadenaaux = cadena.Substring(posini, i - posini);
                    Completo[contCompleto++] = cadenaaux;
                    posini = i + 2;
                }
                if (i == (cadena.Length - 1))
                {
                    cadenaaux = cadena.Substring(posini, i - posini + 1);
                    Completo[contCompleto++] = cadenaaux;
                }
            }
            flag = true;
            for (int j = 1; j <= contCompleto - 1; j++)
            {
                cadenaaux = Completo[j];
                for (int k = 0; k <= cadenaaux.Length - 1; k++)
                {
                    // A part not starting with a digit is taken as quantity 1 with the whole part
                    // as its name. Otherwise the digits up to the first space are the quantity and
                    // the rest is the name. A digit-led part with no space leaves both null.
                    char c = Convert.ToChar(cadenaaux.Substring(0, 1));
                    if (!Char.IsNumber(c))
                    {
                        Cantidad[j] = "1";
                        Nombre[j] = Completo[j];
                        break;
                    }
                    else
                    {
                        if ((cadenaaux.Substring(k, 1) == " ") && (flag))
                        {
                            Cantidad[j] = cadenaaux.Substring(0, k);
                            Nombre[j] = cadenaaux.Substring(k + 1, cadenaaux.Length - (k + 1));
                            break;
                        }
                    }
                }
            }

        }

        /// <summary>Suma los valores de la columna en las filas de la grilla (copiado de FacturarMesas).</summary>
        public double SumaColumna(Grid grid, int columna)
        {
            double total = 0;
            for (int i = 1; i <= grid.Rows - 1; i++)
            {
                total = total + grid.Cell(i, columna).DoubleValue;
            }
            total = TipoDouble(Convert.ToString(total));
            return total;
        }

        /// <summary>Suma los números de un texto de agregados ("2 pierna, 1 ala" da 3).</summary>
        private int SumaNumerosdeCadena(string cadena)
        {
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

        private double TipoDouble(string num)
        {
            return Funciones.TipoDouble(num);
        }

        /// <summary>
        /// Button ranges: 0-4 main menu, 5-29 products, 30-39 combos, 40-44 special combos. Each
        /// call adds one more handler per button, so a second call would make every click run
        /// twice.
        /// </summary>
        void asignarEventos()
        {
            for (int i = 0; i <= 4; i++) btn[i].Click += new System.EventHandler(Button_Click1);
            for (int i = 5; i <= 29; i++) btn[i].Click += new System.EventHandler(Button_Click2);
            for (int i = 30; i <= 39; i++) btn[i].Click += new System.EventHandler(Button_ClickKombo);
            for (int i = 40; i <= 44; i++) btn[i].Click += new System.EventHandler(Button_ClickKomboEspecial);
        }

        /// <summary>Opción de un combo: se agrega a la venta bajo el combo abierto.</summary>
        private void Button_ClickKombo(object sender, EventArgs e)
        {
            string strProducto = ArmaTablaconDatos(((Button)sender).Tag.ToString());
            ArmaGrillaVentaComboEspecial(strProducto, lblCodigoPadre.Text);
        }

        /// <summary>Producto de un combo especial: se agrega bajo el combo abierto.</summary>
        private void Button_ClickKomboEspecial(object sender, EventArgs e)
        {
            string strProducto = ArmaTablaconDatos(((Button)sender).Tag.ToString());
            ArmaGrillaVentaComboEspecial(strProducto, lblCodigoPadre.Text);
        }

        private void bsalircombo_Click(object sender, EventArgs e)
        {
            if (ComboEspecial)
            {
                // The special combo closes only when the chosen items reach the required quantity.
                // Otherwise the panels stay open with their values.
                if (validarCantidadTotalItemComboEspecial(lblCodigoPadre.Text, lblCodPadre2.Text))
                {
                    btnCambiarDestino.Enabled = true;
                    gbxCantidadComboEspecial.Visible = false;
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
                btnCambiarDestino.Enabled = true;
                gbxComboEspecial.Visible = false;
                gbxCantidadComboEspecial.Visible = false;
                txtCantComboEspecial.Text = "0.00";
                gbxCombo.Visible = false;
                ComboEspecial = false;
                lblCodigoPadre.Text = "";
                HabilitaBotonesSecundario();
                HabilitaBotonesFactura();
            }
        }

        private void btnCambiarDestino_Click(object sender, EventArgs e)
        {
            if (LocalLLevar == true)
            {
                LLEVAR.Visible = true;
                LOCAL.Visible = false;
                LocalLLevar = false;
            }
            else
            {
                LLEVAR.Visible = false;
                LOCAL.Visible = true;
                LocalLLevar = true;
            }
        }

        private void button3_Click_1(object sender, EventArgs e)
        {
            ClientesDeliveryModif cl = new ClientesDeliveryModif();
            cl.ControlBox = false;
            cl.NDireccion = varNDireccion;
            cl.CodDelivery = varCodigo;
            Funciones.EjecutarForm(MdiParent, cl, false);
            SubMenuVentas.SMVentas.Visible = false;
            BanderitaDelivery = false;
            BanderitaDelivery = true;
            this.Hide();
        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The clock shows server time, refreshed on every tick.
            DateTime d = ConfigControlador.ObtieneFechaHoraServidor();
            Fecha.Text = d.ToLongDateString();
            Hora.Text = d.ToLongTimeString();
        }

        private void trackBar3_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones3();
            ApareceBotonesCombo();
            // Same inverted page numbering as the secondary menu.
            TrackBar = trackBar3.Maximum - trackBar3.Value + 1;
            if (trackBar3.Value == trackBar3.Value)
            {
                //Arma Menu
                ConstruccionSubMenuKombos();
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();

            }
        }

        private void trackBar4_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones4();
            ApareceBotonesComboEspecial();
            // Same inverted page numbering as the secondary menu.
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

        /// <summary>
        /// Rows of codigoProducto itself are left out and cantidadProducto is added instead, so
        /// this checks a new quantity for that product against the combo total. Example: with a
        /// total of 4 and other items at 2, a quantity of 2 passes and 3 does not.
        /// </summary>
        private bool validarCantidadComboEspecial(string codigoPadre, string codigoPadre2, double cantidadProducto, string codigoProducto)
        {
            bool cantidadPermitida = false; double cantidadCE = 0, cantidadItems = 0;
            cantidadItemComboEspecial = 0;

            //cantidad total combo especial
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "1")
                {
                    cantidadCE = Convert.ToDouble(grid1.Cell(i, 2).Text);
                    cantidadItemComboEspecial = cantidadCE;
                }
            }
            //cantidad items del combo especial
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "2" && grid1.Cell(i, 16).Text == codigoPadre2 && grid1.Cell(i, 1).Text != codigoProducto)
                {
                    cantidadItems += Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }
            //se realiza la validacion
            if (cantidadItems + cantidadProducto <= cantidadCE)
                cantidadPermitida = true;
            return cantidadPermitida;
        }
    
        /// <summary>
        /// Unlike validarCantidadItemComboEspecial, a combo that is exactly full passes, because
        /// the check is &lt;=.
        /// </summary>
        private bool validarCantidadTotalItemComboEspecial(string codigoPadre, string codigoPadre2)
        {
            bool cantidadPermitida = false; double cantidadCE = 0, cantidadItems = 0;
            cantidadItemComboEspecial = 0;

            //cantidad total combo especial
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "1")
                {
                    cantidadCE = Convert.ToDouble(grid1.Cell(i, 2).Text);
                    cantidadItemComboEspecial = cantidadCE;
                }
            }
            //cantidad items del combo especial
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "2" && grid1.Cell(i, 16).Text == codigoPadre2)
                {
                    cantidadItems += Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }
            //se realiza la validacion
            if (cantidadItems <= cantidadCE)
                cantidadPermitida = true;
            return cantidadPermitida;
        }
    
        /// <summary>La cantidad del combo especial solo admite números y un punto decimal.</summary>
        private void txtCantComboEspecial_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && (e.KeyChar != '.' || txtCantComboEspecial.Text.Contains(".")))
                e.Handled = true;
        }

        /// <summary>Enter acepta la cantidad escrita.</summary>
        private void txtCantComboEspecial_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) AceptarCantCombo.PerformClick();
        }
    }
}
