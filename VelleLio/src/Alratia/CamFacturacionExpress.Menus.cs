/*
 * Handles the sale screen's button actions and builds its product menus and cart.
 * ArmaMenuPrincipal and ArmaMenuSecundario copy one parent's active menu rows into 1-based arrays.
 * ConstruccionMenuPrincipal and ConstruccionMenuSecundario page those arrays onto fixed index
 * ranges of _ArrayBtn, whose click handlers asignarEventos wires by range. The cart is grid1:
 * ConstruyendoGrilla lays it out with row 0 as header, and BuscaRepetidos finds rows by hidden key
 * columns. Other handlers open annulment, manual-invoice, table and delivery forms and disable
 * this form, which a closing handler re-enables where one is attached; FormClosing decides whether
 * the window may close.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.ServiceProcess;
using CommonClass;
using BusinessLogic;
using FlexCell;
using Microsoft.PointOfService;


namespace VelleLio.Alratia
{
    public partial class CamFacturacionExpress : Form
    {
        /// <summary>
        /// Toggles the order between eating in and taking away. LocalLLevar true means the LOCAL
        /// label is shown and b7 is disabled. The flag also picks which column ArmaTablaconDatos
        /// reads, 8 when true and 11 otherwise.
        /// </summary>
        private void btnCambiarDestino_Click(object sender, EventArgs e)
        {
            if (LocalLLevar)
            {
                LLEVAR.Visible = true;
                LOCAL.Visible = false;
                LocalLLevar = false;
                b7.Enabled = true;
            }
            else
            {
                LLEVAR.Visible = false;
                LOCAL.Visible = true;
                LocalLLevar = true;
                b7.Enabled = false;
            }
        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The button has two roles chosen by its caption. With "ANULAR FACTURA" it asks how to
        /// annul and opens the matching form. With any other caption it opens a manual or
        /// contingency invoice for the current cart.
        /// </summary>
        private void b4_Click(object sender, EventArgs e)
        {
            if (b4.Text == "ANULAR FACTURA")
            {
                EligeOpcionAnulacion frmEligeOpcion =
                    new EligeOpcionAnulacion();
                // Both annulment choices keep the record (EliminaRegistro false). Any other choice
                // means deleting the invoice record. The previous-shift choice also sets doscasos
                // so that the second annulment form is used.
                frmEligeOpcion.btnAceptar.Click += (snd, ea) =>
                {
                    if (frmEligeOpcion.rbtAnulacion.Checked || frmEligeOpcion.rbtAnulacionAnt.Checked)
                    { frmCamFacturacionExpress.EliminaRegistro = false; }
                    else
                    { 
                        frmCamFacturacionExpress.EliminaRegistro = true; 
                    }

                    if (frmEligeOpcion.rbtAnulacionAnt.Checked)
                    { frmCamFacturacionExpress.doscasos = true; }
                    
                    // Cancelar is cleared before Close so that the FormClosing handler below
                    // treats this as an accepted choice and not as a cancel.
                    frmEligeOpcion.Cancelar = false;
                    frmEligeOpcion.Close();
                };

                // Runs for every close, whether from Aceptar or from the window itself. Only a
                // close with Cancelar still set cancels the operation and re-enables the sales
                // form.
                frmEligeOpcion.FormClosing += (send, evarg) =>
                {
                    if (frmEligeOpcion.Cancelar)
                    {
                        frmCamFacturacionExpress.CancelaEliminacion = true;
                        frmCamFacturacionExpress.Enabled = true;
                    }
                    else
                    { frmCamFacturacionExpress.CancelaEliminacion = false; };
                };
                // ShowDialog blocks until the option form closes, so the flags read below already
                // hold the user's choice. The handlers write through frmCamFacturacionExpress
                // while these checks read this instance, so they match only when that reference is
                // this form.
                frmEligeOpcion.ShowDialog();

                if (!CancelaEliminacion)
                {
                    if (!EliminaRegistro)
                    {
                        if (!doscasos)
                        {
                            AnulacionFactura frmAnularFactura = new AnulacionFactura();
                            // Each child form re-enables the sales form when it closes, because
                            // the sales form disables itself right after opening the child.
                            frmAnularFactura.FormClosing += (send, evarg) =>
                            {
                                frmCamFacturacionExpress.Enabled = true;
                            };
                            Funciones.EjecutarForm(MdiParent, frmAnularFactura);
                            this.Enabled = false;
                        }
                        else
                        {
                            AnulacionFacturaTurnoPasado frmAnularFactura2 =
                        new AnulacionFacturaTurnoPasado();
                            frmAnularFactura2.FormClosing += (send, evarg) =>
                            {
                                frmCamFacturacionExpress.Enabled = true;
                            };
                            Funciones.EjecutarForm(MdiParent, frmAnularFactura2);
                            this.Enabled = false;
                            // doscasos is reset here so that the next annulment defaults to the
                            // current-shift form again.
                            doscasos = false;
                        }
                    }
                    else
                    {
                        this.Enabled = false;
                        EliminacionRegistroFactura frmElimRegFactura = new EliminacionRegistroFactura();

                        frmElimRegFactura.FormClosing += (send, evarg) =>
                        {
                            frmCamFacturacionExpress.Enabled = true;
                        };
                        Funciones.EjecutarForm(MdiParent, frmElimRegFactura);
                    }
                }
            }
            else
            {
                // ActivaSFE selects the contingency invoice form, and otherwise the plain manual
                // invoice form. Both branches need at least one product row, because row 0 is the
                // grid header. They then pass the total from Bs and the cart grid through static
                // members.
                if (Principal.ActivaSFE)
                {
                    if (grid1.Rows > 1)
                    {
                        Facturacion_SFE.FacturaContingencias frmFacturaManual = new Facturacion_SFE.FacturaContingencias();
                        frmFacturaManual.Venta = this;
                        Funciones.EjecutarForm(MdiParent, frmFacturaManual);
                        FacturaManual.Costo = TipoDouble(Bs.Text);
                        // The grid is handed over by reference. Rows and Cols are then set
                        // explicitly on it.
                        CamFacturarExpress.Grilla = grid1;
                        CamFacturarExpress.Grilla.Rows = grid1.Rows;
                        CamFacturarExpress.Grilla.Cols = grid1.Cols;
                        this.Enabled = false;
                    }
                    else
                    {
                        MessageBox.Show("Primero debe selecionar al menos un producto", "Mensaje al Usuario",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    if (grid1.Rows > 1)
                    {
                        FacturaManual frmFacturaManual = new FacturaManual();
                        frmFacturaManual.Venta = this;
                        Funciones.EjecutarForm(MdiParent, frmFacturaManual);
                        FacturaManual.Costo = TipoDouble(Bs.Text);
                        CamFacturarExpress.Grilla = grid1;
                        CamFacturarExpress.Grilla.Rows = grid1.Rows;
                        CamFacturarExpress.Grilla.Cols = grid1.Cols;
                        this.Enabled = false;
                    }
                    else
                    {
                        MessageBox.Show("Primero debe selecionar al menos un producto", "Mensaje al Usuario",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        private void btnEligeOpcionAceptar_Click(object sender, EventArgs e)
        {
            MessageBox.Show("sample sample");
            this.Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Each tick queries the server for the time, so the clock shows server time and not
            // the local machine's.
            DateTime fecha = ConfigControlador.ObtieneFechaHoraServidor();
            Fecha.Text = fecha.ToLongDateString();
            Hora.Text = fecha.ToLongTimeString();           
        }

       


        /// <summary>
        /// Ends delivery attendance. It releases the delivery order and marks the sale finished. It
        /// returns unsold products before cutting the grid back to its header row, then reloads the
        /// accumulated products. Finally it clears the delivery flags and sets the normal button
        /// states, with b1 and bCortesia disabled.
        /// </summary>
        private void b9_Click(object sender, EventArgs e) //Finalizaa atencion delivery
        {
            bool b = _ReservasyDeliveryControlador.ModificaUsoDeliveryFalse(NumeroPedidoDelivery);
            CamFacturarExpress.VentaConcluida = true;
            // A fresh CamFacturarExpress instance replaces the previous one, which keeps nothing
            // from the finished delivery sale.
            frmCamFacturarExpress = new CamFacturarExpress();
            DevuelveProductosnoVendidos();
            grid1.Rows = 1;
            InsertaProductosAcumulados();
            button8_Click(sender, e);
            CajeroVendeDelivery = false;
            varDelivery = false;
            frmCamFacturacionExpress.b9.Visible = true;
            BanderitaDelivery = false;
            b9.Visible = false;
            HabilitaBotones();
            frmCamFacturacionExpress.b1.Enabled = false;
            frmCamFacturacionExpress.bCortesia.Enabled = false;
            frmCamFacturacionExpress.b3.Enabled = true;
            frmCamFacturacionExpress.b4.Enabled = true;
            frmCamFacturacionExpress.b5.Enabled = true;
            frmCamFacturacionExpress.b6.Enabled = true;
            frmCamFacturacionExpress.b8.Enabled = true;
            frmCamFacturacionExpress.b7.Enabled = true;
        }

        /// <summary>
        /// Opens the delivery client editor for the current address and code and hides the sales
        /// submenu. It sets BanderitaDelivery and hides this form. When the form later closes, that
        /// flag sends FormClosing into its delivery branch, which opens the client list and allows
        /// the close.
        /// </summary>
        private void button3_Click_1(object sender, EventArgs e)
        {
            ClientesDeliveryModif frmClientesDeliveryModif = new ClientesDeliveryModif();
            frmClientesDeliveryModif.ControlBox = false;
            frmClientesDeliveryModif.NDireccion = varNDireccion;
            frmClientesDeliveryModif.CodDelivery = varCodigo;
            Funciones.EjecutarForm(MdiParent, frmClientesDeliveryModif);
            SubMenuVentas.SMVentas.Visible = false;
            BanderitaDelivery = false;
            BanderitaDelivery = true;
            this.Hide();
        }

        private void btn_21_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// With the caption "REIMPRIMIR" the button does nothing. Otherwise it prints a quick cash
        /// count for the current cashier and branch.
        /// </summary>
        private void b2_Click(object sender, EventArgs e)
        {
            if (b2.Text == "REIMPRIMIR")
            {
            }
            else
            {
                // The first result row is expected to hold sales amount, transaction count and
                // average in columns 0 to 2. An empty result table makes the Rows[0] access throw.
                DataTable dt = _FacturarControlador.ArqueoRapido(Principal.idUsuarioPrincipal, _CodSucursal);
                Funciones.CreaTicket ticket1 = new Funciones.CreaTicket(true, "");
                ticket1.TextoCentro(Principal.nombreEmpresa);
                ticket1.TextoCentro("_Sucursal #: " + _CodSucursal.ToString());
                ticket1.TextoCentro("Fecha: " + FechaHoraServidor.ToString());
                ticket1.TextoCentro("Cajero: " + Principal.idUsuarioPrincipal);
                ticket1.TextoIzquierda("Venta Bs.       " + dt.Rows[0][0]);
                ticket1.TextoIzquierda("Transacciones   " + dt.Rows[0][1]);
                ticket1.TextoIzquierda("Promedio        " + dt.Rows[0][2]);
                ticket1.ImprimirTodo();
                ticket1.CortaTicket();
            }
        }

        /// <summary>
        /// Opens table service only for cashiers enabled for tables. The b1 caption must be
        /// "FACTURACION", otherwise another process is taken as open.
        /// </summary>
        private void OpcionAtencionMesas_Click(object sender, EventArgs e)
        {

            if (_HabilitacionCajerosControlador.verificaCajeroEnMesa(Principal.idUsuarioPrincipal.ToString()))
            {

                if (b1.Text == "FACTURACION")
                {

                    // AtencionMesas.AteMesa holds an existing table form. When it is null, a new
                    // one is created.
                    if (AtencionMesas.AteMesa == null)
                    {
                        AtencionMesas frm = new AtencionMesas();
                        Funciones.EjecutarForm(MdiParent, frm);
                        this.Enabled = false;
                    }
                    else
                    {

                        // In modify mode the existing table form is reused: its product grid is
                        // reloaded, the table's products are assigned again, and it is shown.
                        // modificar is then cleared so that the next open follows the other
                        // branch.
                        if (AtencionMesas.AteMesa.modificar)
                        {

                            AtencionMesas.AteMesa.Enabled = true;
                            AtencionMesas.AteMesa.llenaGridProdutos();
                            AtencionMesas.AteMesa.asignaProductosMesa();


                            this.Enabled = false;
                            AtencionMesas.AteMesa.Visible = true;
                            AtencionMesas.AteMesa.modificar = false;
                        }
                        else
                        {
                            // Outside modify mode the existing form is only re-enabled, and a new
                            // table form is opened as well.
                            AtencionMesas.AteMesa.Enabled = true;
                            this.Enabled = false;
                            AtencionMesas frm = new AtencionMesas();
                            Funciones.EjecutarForm(MdiParent, frm);
                        }

                    }
                }
                else
                {
                    MessageBox.Show("Esta realizando un proceso extra por favor cierre el mismo y vuelva intentar", "mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show("Usted no esta haibiltado para esta opción.", "mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Decides whether the sales window may close and what opens after it. Delivery mode always
        /// closes into the delivery client list. Otherwise the close is cancelled unless the user
        /// confirms and no table is active.
        /// </summary>
        private void Facturacion_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A visible b9 marks the delivery exit mode. This block repeats the b9_Click cleanup
            // so that closing the window also releases the delivery order and returns unsold
            // products.
            if (b9.Visible == true)//Esta en el modo DELIVERY SALIDA
            {
                bool b = _ReservasyDeliveryControlador.ModificaUsoDeliveryFalse(NumeroPedidoDelivery);
                CamFacturarExpress.VentaConcluida = true;
                frmCamFacturarExpress = new CamFacturarExpress();
                DevuelveProductosnoVendidos();
                grid1.Rows = 1;
                InsertaProductosAcumulados();
                button8_Click(sender, e);
                CajeroVendeDelivery = false;
                frmCamFacturacionExpress.b9.Visible = true;
                b9.Visible = false;
                HabilitaBotones();
            }
            if (BanderitaDelivery | varDelivery)
            {
                grid1.Rows = 1;
                ClientesDelivery frmClientesDelivery = new ClientesDelivery();
                Funciones.EjecutarForm(MdiParent, frmClientesDelivery);
                e.Cancel = false;
                BanderitaDelivery = false;
            }
            else
            {
                // Cancel is set first, so any path that does not reach the reset below keeps the
                // form open. This includes answering No or having a table number other than 0.
                e.Cancel = true;
                DialogResult result = MessageBox.Show("¿Esta seguro que desea salir?", "Salir", Funciones.BotonesG);

                if (result == DialogResult.Yes)
                {
                    if (nroMesa == 0)
                    {
                        DevuelveProductosnoVendidos();
                        grid1.Rows = 1;
                        InsertaProductosAcumulados();
                        // The next screen depends on how the sale was started: the sales submenu
                        // by default, or the invoicing submenu for delivery invoicing. The
                        // submenu's static dosificaciones are set before it is launched.
                        if (!FacturacionDelivery)
                            SubMenuVentas.SMVentas.Visible = true;
                        else
                        {
                            SubMenuFacturacion frm = new SubMenuFacturacion();
                            SubMenuFacturacion.dtDosificaciones = dtDosificaciones;
                            Funciones.EjecutarForm(MdiParent, frm);
                        }
                        e.Cancel = false;
                    }
                }
            }
        }
       
        //EXTRAS
        private void SeparaExtras(string cadena)
        {
            // Splits an extras string in the " - " format made by ConvierteCadena into entries
            // from index 1 up, each with a quantity and a name. Example: "2 Queso - Tocino" gives
            // entry 1 "2 Queso " (quantity "2", name "Queso ") and entry 2 "Tocino" (quantity "1",
            // name "Tocino"). An empty string leaves _ContCompleto at 1 and no entries.
            int inicio = 0;
            string resultado = "";
            _ContCompleto = 1;
            // The arrays are rebuilt on every call with 100 slots. Slot 0 is unused, so at most 99
            // entries fit.
            _Completo = new string[100];
            _ArrayCantidad = new string[100];
            _ArrayNombreExtras = new string[100];
            bool esEntero;
            for (int i = 0; i <= cadena.Length - 1; i++)
            {
                if (cadena.Substring(i, 1) == "-")
                {
                    resultado = cadena.Substring(inicio, i - inicio);
                    _Completo[_ContCompleto++] = resultado;
                    // The next entry starts two characters past the '-', which skips the space
                    // that ConvierteCadena puts after it.
                    inicio = i + 2;
                }
                // The last character closes the final entry, even when no '-' was seen. A
                // trailing '-' has already closed the last entry, so nothing is left to add.
                if (i == cadena.Length - 1 && inicio <= i + 1)
                {
                    resultado = cadena.Substring(inicio, i - inicio + 1);
                    _Completo[_ContCompleto++] = resultado;
                }
            }

            esEntero = true;
            // Entries that start with a non-digit get quantity "1" and the whole entry as name. A
            // leading number is split at the first space. An entry that starts with a digit but
            // has no space gets neither value, so its slots stay null.
            for (int i = 1; i <= _ContCompleto - 1; i++)
            {
                resultado = _Completo[i];
                for (int j = 0; j <= resultado.Length - 1; j++)
                {
                    char letrainicio = Convert.ToChar(resultado.Substring(0, 1));
                    if (!char.IsNumber(letrainicio))
                    {
                        _ArrayCantidad[i] = "1";
                        _ArrayNombreExtras[i] = _Completo[i];
                        break;
                    }
                    else if (resultado.Substring(j, 1) == " " && esEntero)
                    {
                        _ArrayCantidad[i] = resultado.Substring(0, j);
                        _ArrayNombreExtras[i] = resultado.Substring(j + 1, resultado.Length - (j + 1));
                        break;
                    }
                }
            }
        }
        //----------------------------------
        private string ConvierteCadena(string cadena)
        {
            // Replaces each comma with " -", building the format that SeparaExtras splits.
            // Example: "2 Queso, Tocino" becomes "2 Queso - Tocino". An empty input returns an
            // empty string.
            string resultado = "";
            for (int i = 0; i <= cadena.Length - 1; i++)
            {
                if (cadena.Substring(i, 1) == ",")
                    resultado += " -";
                else
                    resultado += cadena.Substring(i, 1);
            }
            return resultado;
        }
        //Menu de Venta
        private void ConstruyendoGrilla()
        {
            // Column 0 gets zero width, and only quantity, description, unit price and amount
            // (columns 2 to 5) are shown. Columns 1 and 6 to 20 stay hidden but carry the keys
            // that BuscaRepetidos and BuscaRepetidosSabores compare, such as code,
            // local/take-away, combo numbers, level and price type.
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
            grid1.Column(13).Visible = false;
            grid1.Column(14).Visible = false;
            grid1.Column(15).Visible = false;
            grid1.Column(16).Visible = false;
            grid1.Column(17).Visible = false;
            grid1.Column(18).Visible = false;
            grid1.Column(19).Visible = false;
            grid1.Column(20).Visible = false;
            grid1.Column(2).Alignment = AlignmentEnum.CenterCenter;
            grid1.Column(4).Alignment = AlignmentEnum.RightCenter;
            grid1.Column(5).Alignment = AlignmentEnum.RightCenter;
            grid1.Column(19).Alignment = AlignmentEnum.RightCenter;


            grid1.Cell(0, 4).Alignment = AlignmentEnum.CenterCenter;
            grid1.Cell(0, 5).Alignment = AlignmentEnum.CenterCenter;
            grid1.Refresh();
        }
        //Grillas de menu facturación
        private void ArmaMenuPrincipal(string padre)
        {
            // Fills the main-menu arrays with the active rows (column 4 "1") whose parent code
            // (column 1) equals padre. The arrays are 1-based and _Contador is the count. Column 0
            // is the name, column 2 the child code, column 17 a color and column 10 an image file.
            // A color takes priority over an image.
            DataTable dt = _MenuVentasControlador.ObtieneTablaMenuVentas();
            DataTable dtServer = _MenuVentasControlador.ObtieneServidor();

            _Contador = 0;
            _ArrayImagen = new Bitmap[200];
            _ArrayColorBoton = new string[200];
            _ArrayNombre = new string[200];
            _ArrayHijo = new string[200];
            // A top-level row (parent "0") sets igualIdMenu to whether the very next row is its
            // child, and the flag then applies to the rows after it until the next top-level row.
            // A top-level row in the last position always sets it to false.
            bool igualIdMenu = true;
            for (int i = 1; i <= dt.Rows.Count; i++)
            {
                if (dt.Rows[i - 1][1].ToString() == "0")
                {
                    if (i == dt.Rows.Count)
                    {
                        igualIdMenu = false;
                    }
                    else
                    {
                        if (dt.Rows[i - 1][2].ToString() == dt.Rows[i][1].ToString())
                        {
                            igualIdMenu = true;
                        }
                        else
                            igualIdMenu = false;
                    }
                }

                if (igualIdMenu)
                {
                    if (dt.Rows[i - 1][1].ToString() == padre && dt.Rows[i - 1][4].ToString() == "1")
                    {
                        if (dt.Rows[i - 1][17].ToString() != "")
                        {
                            _ArrayNombre[_Contador + 1] = dt.Rows[i - 1][0].ToString();
                            _ArrayHijo[_Contador + 1] = dt.Rows[i - 1][2].ToString();
                           _ArrayColorBoton[_Contador + 1] = dt.Rows[i - 1][17].ToString();
                        }
                        else if (dt.Rows[i - 1][10].ToString() != "")
                        {
                            _ArrayNombre[_Contador + 1] = dt.Rows[i - 1][0].ToString();
                            // Images load from the Imagenes share on the server named by the first
                            // cell of the ObtieneServidor table. Names of 12 or more characters
                            // get a 53-pixel image height instead of 63.
                            string archivo = @"\\" + dtServer.Rows[0][0].ToString() + @"\Imagenes\" + dt.Rows[i - 1][10].ToString();
                            if (_ArrayNombre[_Contador + 1].Length >= 12)
                                _ArrayImagen[_Contador + 1] = new Bitmap(Image.FromFile(archivo), new Size(75, 53));
                            else
                                _ArrayImagen[_Contador + 1] = new Bitmap(Image.FromFile(archivo), new Size(75, 63));
                            _ArrayHijo[_Contador + 1] = dt.Rows[i - 1][2].ToString();
                        }
                        else
                        {
                            _ArrayNombre[_Contador + 1] = dt.Rows[i - 1][0].ToString();
                            _ArrayHijo[_Contador + 1] = dt.Rows[i - 1][2].ToString();
                        }
                        // Entries go to _Contador + 1, so slot 0 stays empty. With 200 slots, at
                        // most 199 entries fit.
                        _Contador += 1;                       
                    }
                }
            }
        }

        private void ArmaMenuSecundario(string padre)
        {
            // Fills the secondary-menu arrays with the active children of padre through a
            // DataTable filter on COD_MENUS_PADRE and ACTIVO. _Contador2 becomes the match count.
            // Entries start at index 1, and only name, child code and color are kept, while the
            // image array is left empty.
            DataTable dt = _MenuVentasControlador.ObtieneTablaMenuVentas();
            DataTable dtServer = _MenuVentasControlador.ObtieneServidor();
            _Contador2 = 0;
            _ArrayImagen2 = new Bitmap[200];
            _ArrayColor2 = new string[200];
            ArrayNombre2 = new string[200];
            _ArrayHijo2 = new string[200];
            string filtra = "COD_MENUS_PADRE = '" + padre + "' and ACTIVO ='1'";
            DataRow[] rows;
            rows = dt.Select(filtra);
            if (rows.Length > 0)
            {
                _Contador2 = rows.Length;
                for (int i = 0; i < rows.Length; i++)
                {
                    ArrayNombre2[i + 1] = rows[i][0].ToString();
                    _ArrayHijo2[i + 1] = rows[i][2].ToString();
                    _ArrayColor2[i + 1] = rows[i][17].ToString();
                }
            }
        }

        private string ArmaTablaconDatos(string padre)
        {
            // Returns the column 8 value of the first row whose code (column 2) equals padre, or
            // column 11 when LocalLLevar is false. When no row matches, it returns an empty
            // string.
            int indice = 0;
            if (LocalLLevar)
                indice = 8;
            else
                indice = 11;
            DataTable dt = _MenuVentasControlador.ObtieneTablaMenuVentas();
            string cadena = "";
            for (int i = 1; i <= dt.Rows.Count;i++)
            {
                if (dt.Rows[i - 1][2].ToString() == padre)
                {
                    cadena = dt.Rows[i - 1][indice].ToString();
                    break;
                }
            }
            return cadena;
        }

        private void ConstruccionMenuPrincipal()
        {
            //For que cambia color
            for (int i = 0; i <= 9; i++)
            {
                // trackBar1.Value is a 1-based page of ten entries. Value 1 maps buttons 0 to 9 to
                // entries 1 to 10, and value 2 maps them to entries 11 to 20. Only the plain-text
                // branch clears a previous Image.
                if (_ArrayColorBoton[(10 * trackBar1.Value) - 9 + i] != null)
                {
                    _ArrayBtn[i].Text = _ArrayNombre[(10 * trackBar1.Value) - 9 + i];
                    _ArrayBtn[i].TextAlign = ContentAlignment.BottomCenter;
                    _ArrayBtn[i].BackColor = ColorTranslator.FromHtml(_ArrayColorBoton[(10 * trackBar1.Value) - 9 + i]);
                    _ArrayBtn[i].Tag = _ArrayHijo[(10 * trackBar1.Value) - 9 + i];
                }
                else if (_ArrayImagen[(10 * trackBar1.Value) - 9 + i] != null)
                {
                    _ArrayBtn[i].Text = _ArrayNombre[(10 * trackBar1.Value) - 9 + i];
                    _ArrayBtn[i].TextAlign = ContentAlignment.BottomCenter;
                    _ArrayBtn[i].Image = _ArrayImagen[(10 * trackBar1.Value) - 9 + i];
                    _ArrayBtn[i].ImageAlign = ContentAlignment.TopCenter;
                    _ArrayBtn[i].Tag = _ArrayHijo[(10 * trackBar1.Value) - 9 + i];
                }
                else
                {
                    _ArrayBtn[i].Text = _ArrayNombre[(10 * trackBar1.Value) - 9 + i];
                    _ArrayBtn[i].TextAlign = ContentAlignment.MiddleCenter;
                    _ArrayBtn[i].Image = null;
                    _ArrayBtn[i].ImageAlign = ContentAlignment.TopCenter;
                    _ArrayBtn[i].Tag = _ArrayHijo[(10 * trackBar1.Value) - 9 + i];
                }
            }
        }

        private void ConstruccionMenuSecundario()
        {
            //FOR que cambia de color
            for (int i = 10; i <= 34; i++)
            {
                // Buttons 10 to 34 show page _TrackBar2 with a stride of 30. Page 1 maps button 10
                // to entry 1 and button 34 to entry 25, and page 2 starts at entry 31. A null
                // color means the slot is beyond the loaded entries.
                if (_ArrayColor2[(30 * _TrackBar2) - 29 + i - 10] != null)
                {
                    _ArrayBtn[i].Text = ArrayNombre2[(30 * _TrackBar2) - 29 + i - 10];
                    _ArrayBtn[i].TextAlign = ContentAlignment.BottomCenter;
                    _ArrayBtn[i].BackColor = ColorTranslator.FromHtml(_ArrayColor2[(30 * _TrackBar2) - 29 + i - 10]);
                    _ArrayBtn[i].Tag = _ArrayHijo2[(30 * _TrackBar2) - 29 + i - 10];
                }
                else if (_ArrayImagen2[(30 * _TrackBar2) - 29 + i - 10] != null)
                {
                    _ArrayBtn[i].Text = ArrayNombre2[(30 * _TrackBar2) - 29 + i - 10];
                    _ArrayBtn[i].TextAlign = ContentAlignment.BottomCenter;
                    _ArrayBtn[i].Image = _ArrayImagen2[(30 * _TrackBar2) - 29 + i - 10];
                    _ArrayBtn[i].ImageAlign = ContentAlignment.TopCenter;
                    _ArrayBtn[i].Tag = _ArrayHijo2[(30 * _TrackBar2) - 29 + i - 10];
                }
                else
                {
                    // When the slot has no color and no image, the button falls back to the entry
                    // five positions earlier. For example, button 10 on page 2 uses entry 26
                    // instead of 31. It shows that entry only if no button from 10 to 34 already
                    // has it as Tag. Otherwise, or when the index is not positive, the button
                    // keeps its previous contents.
                    if ((30 * _TrackBar2) - 34 + i - 10 > 0)
                    {
                        string hijo = _ArrayHijo2[(30 * _TrackBar2) - 34 + i - 10];
                        bool estaRepetido = false;
                        for (int j = 10; j <= 34; j++)
                        {
                            if (_ArrayBtn[j].Tag != null && _ArrayBtn[j].Tag == (object)hijo)
                                estaRepetido = true;
                        }
                        if (!estaRepetido)
                        {
                            _ArrayBtn[i].Text = ArrayNombre2[(30 * _TrackBar2) - 34 + i - 10];
                            _ArrayBtn[i].TextAlign = ContentAlignment.MiddleCenter;
                            _ArrayBtn[i].Image = null;
                            _ArrayBtn[i].ImageAlign = ContentAlignment.TopCenter;
                            _ArrayBtn[i].Tag = _ArrayHijo2[(30 * _TrackBar2) - 34 + i - 10];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows all ten main-menu buttons. DesapareceBotones2 then hides those left without text
        /// after a rebuild.
        /// </summary>
        private void ApareceBotones2()
        {
            for (int i = 0; i <= 9; i++)
            {
                _ArrayBtn[i].Visible = true;
            }
        }

        private void DesapareceBotones2()
        {
            for (int i = 0; i <= 9; i++)
            {
                if (_ArrayBtn[i].Text == "")
                    _ArrayBtn[i].Visible = false;
            }
        }

        /// <summary>
        /// Wires each button range to its handler by index: 0 to 9 main menu, 10 to 34 secondary
        /// menu, 35 to 44 combos, 45 to 49 special combos. Each call adds another handler, so
        /// calling it twice makes every click run twice.
        /// </summary>
        private void asignarEventos()
        {
            //Adiciona eventos btns
            for (int i = 0; i <= 9; i++)
                _ArrayBtn[i].Click += new EventHandler(Button_Click1);
            for (int i = 10; i <= 34; i++)
                _ArrayBtn[i].Click += new EventHandler(Button_Click2);
            for (int i = 35; i <= 44; i++)
                _ArrayBtn[i].Click += new EventHandler(Button_ClickKombo);
            for (int i = 45; i <= 49; i++)
                _ArrayBtn[i].Click += new EventHandler(Button_ClickKomboEspecial);
        }

        /// <summary>
        /// Rebuilding the page rewrites text, color, image and tag, which clears the highlight of
        /// the last pressed button.
        /// </summary>
        private void LimpiaColorBotones()
        {
            ConstruccionMenuPrincipal();
        }

        private void LimpiaColorBotones2()
        {
            ConstruccionMenuSecundario();
        }

        private void LimpiaColorBotones3()
        {
            ConstruccionSubMenuKombos();
        }

        private void LimpiaColorBotones4()
        {
            ConstruccionSubMenuKombosEspecial();
        }

        /// <summary>
        /// Shows buttons 10 to 41, which covers the secondary menu and the first combo buttons.
        /// DesapareceBotones then hides the unused ones.
        /// </summary>
        private void ApareceBotones()
        {
            for (int i = 10; i <= 41; i++)
            {
                _ArrayBtn[i].Visible = true;
            }
        }

        private void DesapareceBotones()
        {
            // Hides every button from the first slot past the loaded secondary entries up to index
            // 50. For example, _Contador2 = 7 hides buttons 17 to 50. It then hides buttons 10 to
            // 34 that ended up without text.
            int aux = _Contador2 + 10;
            for (int i = aux; i <= 50; i++)
                _ArrayBtn[i].Visible = false;

            for (int i = 10; i <= 34; i++)
            {
                if (_ArrayBtn[i].Text == "")
                    _ArrayBtn[i].Visible = false;
            }
        }

        //CARRITO
        private int BuscaRepetidos(string Producto, string llevar,string nroComboEspecial, string nivelcombo, string tipoPrecioDetalle)
        {
            // Returns the last cart row that matches on code, local/take-away, combo number, combo
            // level and price type, or 0 when none matches. Row 0 is the header and is never
            // scanned, so 0 can safely mean "not found".
            int result = 0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == Producto && grid1.Cell(i, 11).Text == llevar && grid1.Cell(i, 14).Text == nroComboEspecial && grid1.Cell(i, 15).Text == nivelcombo && grid1.Cell(i,17).Text == tipoPrecioDetalle)
                {
                    result = i; 
                }
            }
            return result;
        }

        private int BuscaRepetidosSabores(string Producto, string llevar, string nroComboEspecial, string nivelcombo, string tipoPrecioDetalle, string nroComboEspecialHijo)
        {
            // Same search as BuscaRepetidos with column 16, the child combo number, as an extra
            // key. This keeps flavor rows from different child combos apart.
            int result = 0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == Producto && grid1.Cell(i, 11).Text == llevar && grid1.Cell(i, 14).Text == nroComboEspecial && grid1.Cell(i, 15).Text == nivelcombo && grid1.Cell(i, 17).Text == tipoPrecioDetalle && grid1.Cell(i, 16).Text == nroComboEspecialHijo)
                {
                    result = i;
                }
            }
            return result;
        }
    }
}
