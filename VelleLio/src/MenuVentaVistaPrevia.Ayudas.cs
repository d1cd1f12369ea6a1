/*
 * Supplies the helper methods and handlers of the sale preview form; most are thin calls into
 * VistaPreviaComun that pass grid1, a range of the btn array, or Menu3. The btn array is split
 * into ranges, as asignarEventos wires them: 0-4 main menu, 5-29 products, 30-39 combo options and
 * 40-44 special-combo flavours. After any change to grid1, Bs gets the sum of column 5, Ice the
 * sum of column 19 and Literal the total in words. The total turns red when it exceeds a non-zero
 * Vales.ValorVale. Row 0 of grid1 is the header, so Rows > 1 means the sale has at least one line.
 * Shared state includes LocalLLevar, TrackBar and lblCodigoPadre.
 */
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
    public partial class MenuVentaVistaPrevia : Form
    {
        /// <summary>
        /// A blank quantity counts as 1.00. The quantity is applied to the row under the active
        /// cell, and header row 0 is skipped.
        /// </summary>
        private void AceptarCantCombo_Click(object sender, EventArgs e)
        {
            gbxCantidadComboEspecial.Visible = false;

            if (txtCantComboEspecial.Text.Trim() == "") txtCantComboEspecial.Text = "1.00";
            gbxCombo.Enabled = true;
            gbxComboEspecial.Enabled = true;
            int fila = int.Parse(grid1.ActiveCell.Row.ToString());
            if (fila != 0)
            {
                // Column 2 holds the quantity, column 4 the unit price and column 5 the line
                // total. For example, a quantity of 3 and a price of 12.50 give 37.50.
                grid1.Cell(fila, 2).Text = Convert.ToDouble(txtCantComboEspecial.Text.Trim()).ToString("##,##0.00");
                var importeproducto = grid1.Cell(fila, 4).Text;
                var cantidad = TipoDouble(txtCantComboEspecial.Text.Trim());
                var importeTotalProducto = TipoDouble(importeproducto) * cantidad;
                grid1.Cell(fila, 5).Text = importeTotalProducto.ToString("##,##0.00");

                var total = SumaColumna(grid1, 5);
                Bs.Text = total.ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                // The total goes through QuitarComas before Numalet.ToCardinal spells it out, and
                // the words are shown in upper case.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();

            }
            // Resets the box for the next flavour.
            txtCantComboEspecial.Text = "1.00";
            grid1.Refresh();
            // PerformClick raises Click only when the button is visible and enabled. It then runs
            // Button_ClickKomboEspecial for the first flavour button, which adds that flavour
            // under the open combo.
            if (btn[40].Visible) btn[40].PerformClick();
        }

        /// <summary>Los agregados solo se eligen cuando hay una línea en la venta.</summary>
        private void ActualizaBotonExtras()
        {
            // Rows includes the header row, so one sale line gives Rows = 2 and enables the
            // button.
            ButtonExtras.Enabled = grid1.Rows > 1;
        }

        void ApareceBotones()
        {
            // The ranges passed to MuestraBotones and OcultaVacios match the btn ranges wired in
            // asignarEventos.
            VistaPreviaComun.MuestraBotones(btn, 5, 29);
        }

        void ApareceBotones2()
        {
            VistaPreviaComun.MuestraBotones(btn, 0, 4);
        }

        private void ApareceBotonesCombo()
        {
            VistaPreviaComun.MuestraBotones(btn, 30, 39);
        }

        private void ApareceBotonesComboEspecial()
        {
            VistaPreviaComun.MuestraBotones(btn, 40, 44);
        }

        /// <summary>Entradas del menú principal (botones 0 a 4) bajo padre.</summary>
        private void ArmaMenuPrincipal(String padre)
        {
            // Fills contador, imagen, nombre and hijo, which ConstruccionMenuPrincipal reads
            // afterwards, so this call must run first.
            VistaPreviaComun.ArmaMenu(Menu3.ObtieneTablaMenuVentas(), Menu3.ObtieneServidor(), padre, out contador, out imagen, out nombre, out hijo);
        }

        /// <summary>Productos (botones 5 a 29) bajo padre.</summary>
        void ArmaMenuSecundario(string padre)
        {
            VistaPreviaComun.ArmaMenu(Menu3.ObtieneTablaMenuVentas(), Menu3.ObtieneServidor(), padre, out contador2, out imagen2, out nombre2, out hijo2);
        }

        private void ArmaSubMenuKombos(String padre)//muestra kombos, panela, etc.
        {
            VistaPreviaComun.ArmaMenu(Menu3.ObtieneTablaMenuVentas(), Menu3.ObtieneServidor(), padre, out contador3, out imagen3, out nombre3, out hijo3);
        }

        private void ArmaSubMenuKombosEspecial(String padre)//muestra kombos, panela, etc.
        {
            VistaPreviaComun.ArmaMenu(Menu3.ObtieneTablaMenuVentas(), Menu3.ObtieneServidor(), padre, out contador4, out imagen4, out nombre4, out hijo4);
        }

        /// <summary>Datos del producto padre para el destino elegido (ver VistaPreviaComun.ArmaTablaconDatos).</summary>
        string ArmaTablaconDatos(string padre)
        {
            return VistaPreviaComun.ArmaTablaconDatos(Menu3.ObtieneTablaMenuVentas(), padre, LocalLLevar);
        }

        /// <summary>Última fila con los mismos datos (ver VistaPreviaComun.BuscaRepetidos); 0 si no hay.</summary>
        int BuscaRepetidos(string Producto, string llevar, string nroComboEspecial, string nivelcombo, string tipoPrecioDetalle)
        {
            return VistaPreviaComun.BuscaRepetidos(grid1, Producto, llevar, nroComboEspecial, nivelcombo, tipoPrecioDetalle);
        }

        void ConstruccionMenuPrincipal()
        {
            // The first entry shown is 5 × page − 4: page 1 shows entries 1 to 5 and page 2 shows
            // 6 to 10. This menu reads trackBar1.Value directly, while the other menus use the
            // TrackBar field.
            VistaPreviaComun.ConstruyeBotones(btn, 0, 4, 5 * trackBar1.Value - 4, imagen, nombre, hijo);
        }

        void ConstruccionMenuSecundario()
        {
            // 25 buttons per page, so page 1 shows entries 1 to 25 and page 2 shows 26 to 50.
            VistaPreviaComun.ConstruyeBotones(btn, 5, 29, 25 * TrackBar - 24, imagen2, nombre2, hijo2);
        }

        private void ConstruccionSubMenuKombos()
        {
            for (int i=30; i<=39; i++)
            {
                // Without the special group box, slot = 10 * TrackBar - 9 + (i - 30). TrackBar 1
                // shows entries 1 to 10 and TrackBar 2 shows entries 11 to 20. With the special
                // group box visible the TrackBar terms cancel out, so buttons 30 to 39 always show
                // entries 1 to 10; whether there is an image is still read at the first slot. The
                // text always goes at the bottom.
                int k = 10 * TrackBar - 9 + i - 30;
                int j = gbxComboEspecial.Visible ? k - 10 * (TrackBar - 1) : k;
                VistaPreviaComun.PonBoton(btn[i], nombre3[j], ContentAlignment.BottomCenter, imagen3[k] != null ? imagen3[j] : null, hijo3[j]);
            }
        }

        private void ConstruccionSubMenuKombosEspecial()
        {
            // Five flavours per page: page 1 shows entries 1 to 5 and page 2 shows 6 to 10.
            VistaPreviaComun.ConstruyeBotones(btn, 40, 44, 5 * TrackBar - 4, imagen4, nombre4, hijo4);
        }

        private void ConstruyendoGrilla()
        {
            VistaPreviaComun.ConstruyeGrilla(grid1);
        }

        private String ConvierteCadena(String cadena)
        {
            return VistaPreviaComun.ConvierteCadena(cadena);
        }

        /// <summary>Cambia los espacios por "_" (Agregados.ConvierteBarraBaja los devuelve).</summary>
        private string ConvierteEspacios(string cadena)
        {
            return cadena.Replace(" ", "_");
        }

        void DesapareceBotones()
        {
            VistaPreviaComun.OcultaVacios(btn, 5, 29);
        }

        void DesapareceBotones2()
        {
            VistaPreviaComun.OcultaVacios(btn, 0, 4);
        }

        private void DesapareceBotonesCombo()
        {
            VistaPreviaComun.OcultaVacios(btn, 30, 39);
        }

        private void DesapareceBotonesComboEspecial()
        {
            VistaPreviaComun.OcultaVacios(btn, 40, 44);
        }

        public void DeshabilitaBotones()
        {
            // Covers only the menu and product buttons (0 to 29); the combo buttons 30 to 44 are
            // left as they are.
            for (int i = 0; i <= 29; i++)
            {
                btn[i].Enabled = false;
            }
        }

        private void DeshabilitaBotonesFactura()
        {
            // Turns off the same three buttons that HabilitaBotonesFactura turns back on.
            foreach (Button b in new[] { b1, b5, b6 }) b.Enabled = false;
        }

        private void DeshabilitaBotonesSecundario()
        {
            for (int i = 5; i <= 29; i++) btn[i].Enabled = false;
        }

        public void DevuelveyLimpiaItemsdeGrilla()
        {
            // Products are returned while grid1 still holds them; clearing first would leave
            // nothing to return.
            this.DevuelveProductosnoVendidos();
            this.LimpiaGrilla();
            frmSiNo.Close();
            Bs.ForeColor = Color.Black;
            Literal.ForeColor = Color.Black;
            label1.ForeColor = Color.Black;
            label2.ForeColor = Color.Black;
            // LimpiaGrilla has just set Bs to 0.00, so the balance equals the full vale value, for
            // example 50.00 for a vale of 50. The acumulated products are inserted only
            // afterwards.
            double sal = Vales.ValorVale - this.TipoDouble(Bs.Text);
            Saldo.Text = sal.ToString("##,##0.00");
            this.InsertaProductosAcumulados();
        }

        public void DevuelveProductosnoVendidos()
        {
            // Reads the rows of grid1 and uses Menu3 to give back the products that were not sold.
            VistaPreviaComun.DevuelveProductosnoVendidos(grid1, Menu3);
        }

        /// <summary>
        /// Vuelve a calcular el saldo del vale frente al total y colorea el total en rojo cuando
        /// lo pasa, como al agregar un producto.
        /// </summary>
        private void FuncionRecalculo()
        {
            Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
            Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
            Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
            Literal.Text = Literalbs.ToUpper();
            // Red only when a vale exists and the total exceeds it. A vale of 100 with a total of
            // 120 shows red; with a vale of 0 the text never turns red.
            Color color = TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0 ? Color.Red : Color.WhiteSmoke;
            Bs.ForeColor = color;
            Literal.ForeColor = color;
            label1.ForeColor = color;
            label2.ForeColor = color;
            // Saldo is updated only when there is a vale; otherwise it keeps its last text.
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

        private void HabilitacionFacturacion()
        {
            // Same rule as ActualizaBotonExtras: b1 is on only while the sale has at least one
            // line.
            if (grid1.Rows > 1)
            {
                b1.Enabled = true;
            }
            else
            {
                b1.Enabled = false;
            }
        }

        private void InsertaProductosAcumulados()
        {
            // Passes both controllers through to VistaPreviaComun along with the grid.
            VistaPreviaComun.InsertaProductosAcumulados(grid1, IFacturacion, FacControlador);
        }

        void LimpiaColorBotones()
        {
            // The four variants reset nested ranges: this one resets 0 to 39, LimpiaColorBotones2
            // resets 5 to 39, the third resets 30 to 39 and the fourth resets 40 to 44.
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
            // Setting Rows to 1 keeps only the header row, so the sum below is 0.00 and the
            // spelled-out total is that of zero.
            this.grid1.Rows = 1;
            this.ButtonExtras.Enabled = false;
            this.b1.Enabled = false;
            this.Bs.Text = this.SumaColumna(this.grid1, 5).ToString("##,##0.00");
            this.Literalbs = this.QuitarComas(this.Bs.Text);
            this.Literalbs = Numalet.ToCardinal(this.Literalbs);
            Literal.Text = this.Literalbs.ToUpper();
        }

        private string QuitarComas(string num)
        {
            return VistaPreviaComun.QuitarComas(num);
        }

        /// <summary>
        /// Cantidad de páginas de la barra de un menú: las entradas divididas entre los botones de
        /// cada página, redondeando hacia arriba (26 entradas de 25 en 25 dan 2 páginas).
        /// </summary>
        private int Redondea(int cantidad, int porPagina)
        {
            // No entries give 0 pages, because (0 + 24) / 25 = 0. A porPagina of 0 throws
            // DivideByZeroException.
            return (cantidad + porPagina - 1) / porPagina;
        }

        private void SeparaExtras(String cadena)
        {
            // Splits the text into the contCompleto, Completo, Cantidad and Nombre fields, which
            // later code reads.
            VistaPreviaComun.SeparaExtras(cadena, out contCompleto, out Completo, out Cantidad, out Nombre);
        }

        public double SumaColumna(Grid grid, int columna)
        {
            return VistaPreviaComun.SumaColumna(grid, columna);
        }

        private int SumaNumerosdeCadena(string cadena)
        {
            return VistaPreviaComun.SumaNumerosdeCadena(cadena);
        }

        private double TipoDouble(string num)
        {
            return Funciones.TipoDouble(num);
        }

        void asignarEventos()
        {
            // Must run only once, since each call attaches the handlers again and every click
            // would then run them several times.
            for (int i = 0; i <= 4; i++) btn[i].Click += new System.EventHandler(Button_Click1);
            for (int i = 5; i <= 29; i++) btn[i].Click += new System.EventHandler(Button_Click2);
            for (int i = 30; i <= 39; i++) btn[i].Click += new System.EventHandler(Button_ClickKombo);
            for (int i = 40; i <= 44; i++) btn[i].Click += new System.EventHandler(Button_ClickKomboEspecial);
        }

        /// <summary>Opción de un combo: se agrega a la venta bajo el combo abierto.</summary>
        private void Button_ClickKombo(object sender, EventArgs e)
        {
            // The button's Tag carries the code set when the menu was built. ArmaTablaconDatos
            // chooses the data according to LocalLLevar.
            string strProducto = ArmaTablaconDatos(((Button)sender).Tag.ToString());
            // lblCodigoPadre holds the code of the combo currently open; the option is recorded
            // under it.
            ArmaGrillaVentaComboEspecial(strProducto, lblCodigoPadre.Text);
        }

        /// <summary>Sabor de un combo especial: se agrega bajo el combo abierto.</summary>
        private void Button_ClickKomboEspecial(object sender, EventArgs e)
        {
            string strProducto = ArmaTablaconDatos(((Button)sender).Tag.ToString());
            ArmaGrillaVentaComboSabores(strProducto, lblCodigoPadre.Text);
        }

        private void bsalircombo_Click(object sender, EventArgs e)
        {
            // ComboSabor wins when both combo flags are set: it closes the special combo panel
            // without any quantity check, as when no combo is open.
            if (ComboEspecial && !ComboSabor)
            {
                // With a special combo open, the panels close only when the combo's quantities
                // pass the check; otherwise a message is shown and everything stays open.
                if (validarCantidadTotalItemComboEspecial(lblCodigoPadre.Text, lblCodPadre2.Text))
                {
                    // Restores the destination button and the product and action buttons that stay
                    // disabled while a combo is open.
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

        private void btnCambiarDestino_Click(object sender, EventArgs e)
        {
            // Toggles between local and take-away. Only lines added later take the new destination
            // (coded L or P) and its row colour; existing lines keep theirs.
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
            // The delivery editing form receives the address number and delivery code of this sale
            // before it is opened in the MDI parent.
            ClientesDeliveryModif cl = new ClientesDeliveryModif();
            cl.ControlBox = false;
            cl.NDireccion = varNDireccion;
            cl.CodDelivery = varCodigo;
            Funciones.EjecutarForm(MdiParent, cl, false);
            // Hides the sales submenu and this preview, so the delivery form is the one left on
            // screen.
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
            // Asks the server for its date and time on every tick instead of reading the local
            // clock.
            DateTime d = ConfigControlador.ObtieneFechaHoraServidor();
            Fecha.Text = d.ToLongDateString();
            Hora.Text = d.ToLongTimeString();
        }

        private void trackBar3_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones3();
            ApareceBotonesCombo();
            // Inverts the slider: with a Maximum of 3, a value of 3 gives page 1 and a value of 1
            // gives page 3.
            TrackBar = trackBar3.Maximum - trackBar3.Value + 1;
            if (trackBar3.Value == trackBar3.Value)
            {
                //Arma Menu
                ConstruccionSubMenuKombos();
                // Buttons with no entry are hidden after the page is built, and the product
                // buttons stay disabled while the combo page is shown.
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();

            }
        }

        private void trackBar4_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones4();
            ApareceBotonesComboEspecial();
            // Same inverted page numbering as the combo slider.
            TrackBar = trackBar4.Maximum - trackBar4.Value + 1;
            if (trackBar4.Value == trackBar4.Value)
            {
                //Arma Menu
                ConstruccionSubMenuKombosEspecial();
                // Hides the empty combo buttons as well as the empty flavour buttons, and keeps
                // the product buttons disabled.
                DesapareceBotonesCombo();
                DesapareceBotonesComboEspecial();
                DeshabilitaBotonesSecundario();
            }
        }

        /// <summary>
        /// Checks a new quantity of codigoProducto against the combo total (see
        /// VistaPreviaComun.ValidaCantidadComboEspecial).
        /// </summary>
        private bool validarCantidadComboEspecial(string codigoPadre, string codigoPadre2, double cantidadProducto, string codigoProducto)
        {
            // Also writes the item count into the cantidadItemComboEspecial field as a side
            // effect.
            return VistaPreviaComun.ValidaCantidadComboEspecial(grid1, codigoPadre, codigoPadre2, cantidadProducto, codigoProducto, out cantidadItemComboEspecial);
        }

        /// <summary>
        /// Agrega el producto con las cantidades mayorista y por unidad del cuadro, lo cierra y
        /// quita de la grilla las líneas que quedaron en cero.
        /// </summary>
        private void AceptarCantMayoris_Click(object sender, EventArgs e)
        {
            // Blank boxes become "0" before ArmaGrillaVentaPreciosDetalle reads them.
            if (txtCantUnitaria.Text.Trim() == "") txtCantUnitaria.Text = "0";
            if (txtCantMayorista.Text.Trim() == "") txtCantMayorista.Text = "0";
            var codigoRecibido = lblCodigoProductoDetalle.Text.Trim();

            ArmaGrillaVentaPreciosDetalle(codigoRecibido);

            txtCantUnitaria.Text = "0";
            txtCantMayorista.Text = "0";
            txtCantMayorista.Enabled = true;
            txtCantUnitaria.Enabled = true;
            gbxCantidadMayorista.Visible = false;

            // grid1.Rows is read again on each pass, so the loop bound shrinks as rows are
            // deleted.
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (Convert.ToDouble(grid1.Cell(i, 2).Text.Trim()) == 0.00)
                {
                    grid1.Row(i).Delete();
                    // After a deletion the next row moves up into index i, so i steps back to
                    // check it. For example, if rows 2 and 3 are both zero, row 2 is deleted, the
                    // old row 3 becomes row 2, and i returns to 2.
                    i -= 1;
                    grid1.Refresh();
                }
            }
        }

        public void ArmaGrillaVentaDeliveryComboEspecial(string CodigoProducto, string padreCombo)
        {
            // A product rejected by ValidaProductoSin leaves the grid and totals untouched.
            if (!ValidaProductoSin(CodigoProducto))
                return;

            if (!IFacturacion.validaProductoTerceros(CodigoProducto))
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The combo level is fixed at "1". It is stored in column 15 and is part of the
            // duplicate match below.
            string nomcategoriaCombo = "1";
            bool swReceta = Principal.WL_RECETA;
            DataTable producs = null;
            // The product row's column 0 gives the name (also used as the sigla), column 1 the
            // unit price and NIT the owner. If no row is found, only the b1 state is refreshed.
            producs = Menu3.ConsultaProductos(CodigoProducto);
            if (producs.Rows.Count > 0)
            {
                string sigla;
                var nitProds = producs.Rows[0]["NIT"].ToString();
                string articulo;
                articulo = producs.Rows[0][0].ToString();
                sigla = articulo;
                var precios = producs.Rows[0][1].ToString();
                var local = "";
                if (LocalLLevar)
                {
                    local = "L";
                }
                else
                {
                    local = "P";
                }
                var Codpadre = padreCombo;
                // A line counts as a repeat only when the product, destination, combo parent and
                // level all match and the price type is empty. A result of 0 means a new line.
                var indice = BuscaRepetidos(CodigoProducto, local, Codpadre, nomcategoriaCombo, "");
                if (indice == 0)
                {
                    // New line columns: 1 code, 2 quantity, 3 name, 4 unit price, 5 line total
                    // (equal to the price for one unit), 10 sigla, 13 NIT, 14 combo parent, 15
                    // level.
                    grid1.Rows = grid1.Rows + 1;
                    grid1.Cell(grid1.Rows - 1, 10).Text = sigla;
                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                    grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                    grid1.Cell(grid1.Rows - 1, 3).Text = articulo;
                    grid1.Cell(grid1.Rows - 1, 4).Text = precios;
                    grid1.Cell(grid1.Rows - 1, 5).Text = precios;
                    grid1.Cell(grid1.Rows - 1, 13).Text = nitProds;
                    grid1.Cell(grid1.Rows - 1, 14).Text = Codpadre;
                    grid1.Cell(grid1.Rows - 1, 15).Text = nomcategoriaCombo;
                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                    // Selects the code and quantity cells of the line that was just added.
                    grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    grid1.Row(grid1.Rows - 1).AutoFit();
                    ActualizaBotonExtras();
                    VistaPreviaComun.PintaFila(grid1, grid1.Rows - 1, LocalLLevar);
                }
                else
                {
                    // A repeat adds one unit and recomputes the line total from the current price.
                    // For example, an existing quantity of 2 at 15.00 becomes 3 × 15.00 = 45.00.
                    var cantidad = TipoDouble(grid1.Cell(indice, 2).Text) + 1;
                    cantidad = Convert.ToDouble(cantidad);
                    grid1.Cell(indice, 2).Text = cantidad.ToString("##,##0.00");

                    var Y0 = TipoDouble( precios) * cantidad;
                    grid1.Cell(indice, 5).Text = Y0.ToString("##,##0.00");
                    grid1.Cell(indice, 13).Text = nitProds;
                    grid1.Cell(indice, 3).Text = articulo;

                    grid1.Range(indice, 1, indice, 2).SelectCells();

                    ActualizaBotonExtras();
                    grid1.Cell(indice, 3).WrapText = true;
                    grid1.Row(indice).AutoFit();
                    VistaPreviaComun.PintaFila(grid1, indice, LocalLLevar);
                }

                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(this.Bs.Text));
                Literal.Text = Literalbs.ToUpper();


                // Same colour rule as FuncionRecalculo: red only when a non-zero vale is exceeded.
                if ((TipoDouble(Bs.Text) > Vales.ValorVale) && (Vales.ValorVale != 0))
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
            HabilitacionFacturacion();
        }

        private void FindLimpiarLED()
        {
            // Any exception from ClearText is swallowed, so clearing the display never interrupts
            // the caller.
            try { display.ClearText(); }
            catch (Exception Ex) { }
        }

        public void HabilitaBotones()
        {
            // Enables the menu and product buttons 0 to 29 only; the combo buttons are not
            // touched.
            for (int i = 0; i <= 29; i++)
            {
                btn[i].Enabled = true;
            }
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {
        }

        private bool validarCantidadTotalItemComboEspecial(string codigoPadre, string codigoPadre2)
        {
            // Passing 0 and null checks the combo total as it stands, without adding a new
            // quantity for any product.
            return VistaPreviaComun.ValidaCantidadComboEspecial(grid1, codigoPadre, codigoPadre2, 0, null, out cantidadItemComboEspecial);
        }
    
        /// <summary>La cantidad solo admite números y un punto decimal.</summary>
        private void txtCantComboEspecial_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allows digits, control keys such as Backspace, and a single decimal point. For
            // example, typing '.' into "12.5" is rejected.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && (e.KeyChar != '.' || txtCantComboEspecial.Text.Contains(".")))
                e.Handled = true;
        }

        /// <summary>Enter acepta la cantidad escrita.</summary>
        private void txtCantComboEspecial_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) AceptarCantCombo.PerformClick();
        }

        /// <summary>La cantidad solo admite números y un punto decimal.</summary>
        private void txtCantMayorista_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && (e.KeyChar != '.' || txtCantMayorista.Text.Contains(".")))
                e.Handled = true;
        }

        /// <summary>Enter acepta la cantidad escrita.</summary>
        private void txtCantMayorista_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) AceptarCantMayoris.PerformClick();
        }

        /// <summary>La cantidad solo admite números y un punto decimal.</summary>
        private void txtCantUnitaria_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && (e.KeyChar != '.' || txtCantUnitaria.Text.Contains(".")))
                e.Handled = true;
        }

        /// <summary>Enter acepta la cantidad escrita.</summary>
        private void txtCantUnitaria_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the unit box also accepts through AceptarCantMayoris, so both boxes are
            // applied together.
            if (e.KeyCode == Keys.Enter) AceptarCantMayoris.PerformClick();
        }
    }
}
