/*
 * Event handlers for a table-billing form that share its state: the line grid grid1, the total
 * labels, the mode flags (MasOpciones, EsVale, varDelivery, LocalLLevar, BanderitaDelivery) and
 * the mesaComanda record. button34_Click switches on b1's caption. Under PREPARAR it writes the
 * grid lines to the table register and prints a kitchen order. Under VALES it opens the voucher
 * form. Otherwise it opens the product-voucher data form. Those child forms call back through
 * buttonRegistrar_Click and btnimprimir_Click, which fill grid1 and GridVales and then post a
 * voucher sale with its detail and input usage. Other handlers swap the button captions, load
 * post-paid orders, open annulment, manual billing, delivery and table forms, and decide whether
 * the form may close.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ControlesUsuarioWindows;
using DataAccessLayer;
using BusinessLogic;
using System.Drawing.Printing;
using System.Data.SqlClient;
using System.Threading;
using FlexCell;
using System.Management;
using System.Drawing.Imaging;
using CommonClass;
using Newtonsoft.Json;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionMesas : Form
    {
        public void button34_Click(object sender, EventArgs e)
        {
            int nroTelefono = Convert.ToInt32(CommonClass.Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig));
            // Kitchen rows carry no authorization: the same empty value is stored in every row and
            // passed to InsertaRegistroMesa.
            string nroAutorizacion = "";
            // PREPARAR mode. Row 0 of grid1 is the header, so Rows > 1 means there is at least one
            // product line.
            if (b1.Text == "PREPARAR")
            {
                if (grid1.Rows > 1)
                {
                    // The form is disabled and hidden before the batch is built, and nothing in
                    // this branch restores either state.
                    this.Enabled = false;
                    this.Visible = false;

                    String machineName = System.Environment.MachineName;
                    String usuario = ControlMesas.usuarioCajero;
                    // Empty table with the REGISTRO_MESA_TEMP schema; one row is added per kept
                    // grid line.
                    DataTable printerController = tran.REGISTRO_MESA_TEMPDataTable();

                    for (int i = 1; i <= grid1.Rows - 1; i++)
                    {
                        String descripcion = "";
                        int j = i + 1;
                        descripcion = grid1.Cell(i, 3).Text.Trim();

                        // A line is kept when it has a product code in column 1 or a value in the
                        // type column; fully blank lines never reach the register.
                        if ((grid1.Cell(i, 1).Text != "") || (grid1.Cell(i, VENTAS_GRID_COL_ID_TIPO).Text != ""))
                        {
                            DataRow rowPrinterController = printerController.NewRow();
                            rowPrinterController["COD_PRODUCTO"] = grid1.Cell(i, 1).Text;
                            rowPrinterController["DESCRIPCION"] = descripcion;
                            // Quantity, unit price and charged amount come from columns 2, 4 and
                            // 5. TipoDouble turns the cell text into a number before the Decimal
                            // cast.
                            rowPrinterController["CANTIDAD"] = (Decimal)TipoDouble(grid1.Cell(i, 2).Text);
                            rowPrinterController["PRECIO"] = (Decimal)TipoDouble(grid1.Cell(i, 4).Text);
                            rowPrinterController["COBRADO"] = (Decimal)TipoDouble(grid1.Cell(i, 5).Text);
                            rowPrinterController["NUM_AUTORIZACION"] = nroAutorizacion;
                            // Fixed values for an order that is not yet billed: invoice 0, account
                            // 0, FACTURADO 0, CUENTA false, and COCINA set to 1.
                            rowPrinterController["FACTURA"] = 0;
                            // Order, table, section, salon, waiter and card all come from the
                            // shared mesaComanda record, so every row in the batch belongs to the
                            // same table.
                            rowPrinterController["COMANDA"] = mesaComanda.numeroComanda;
                            rowPrinterController["MESA"] = mesaComanda.numeroMesa;
                            rowPrinterController["COD_SECCION"] = mesaComanda.numeroSecccion;
                            rowPrinterController["COD_SALON"] = mesaComanda.numeroSalon;
                            rowPrinterController["ID_CUENTA"] = 0;
                            rowPrinterController["COCINA"] = 1;
                            rowPrinterController["FACTURADO"] = 0;
                            rowPrinterController["CUENTA"] = false;
                            rowPrinterController["USER_COMANDA"] = usuario;
                            rowPrinterController["USER_GARZON"] = mesaComanda.codUsuarioGarzon;
                            rowPrinterController["TARJETA_NUMERO"] = mesaComanda.numeroTarjeta;
                            printerController.Rows.Add(rowPrinterController);
                        }
                    }
                    DataTable resultOrder = null;
                    // The whole batch is written in one call. The first result row carries the
                    // order number in column 2, which is stored back into mesaComanda. An empty
                    // result makes the Rows[0] reads throw.
                    resultOrder = camVentasComandasSeccionCntrl.InsertaRegistroMesa(printerController, nroAutorizacion, mesaComanda.numeroMesa);
                    int abc = Int32.Parse(resultOrder.Rows[0][0].ToString());
                    mesaComanda.numeroComanda = Int32.Parse(resultOrder.Rows[0][2].ToString());
                    // Cashier display name for the ticket, taken from the first cell of the first
                    // row.
                    DataTable nombreP = Menu2.ObtieneNombre(ControlMesas.usuarioCajero);

                    // Prints the kitchen order from grid1 with the table number and the order
                    // number just returned.
                    ModuloImpresionComanda(grid1, mesaComanda.numeroMesa.ToString(), mesaComanda.numeroComanda.ToString(), nombreP.Rows[0][0].ToString(), false, "", false, "");

                    // Delivery and voucher state is cleared after printing, so the next sale
                    // starts without it.
                    NumComandaDelivery = null;
                    EsVale = false;
                    CodigoClienteVale = null;

                    camRegistroMesaCtrl.restaurarMesa(mesaComanda.numeroMesa);

                    // A new sections form replaces the shared reference and is shown in the MDI
                    // parent. It is given the table number, and its order box is focused through
                    // its static instance.
                    camFrmVentasComandasSeccion = new CamFrmVentasComandasSeccion();
                    Funciones.EjecutarForm(MdiParent, camFrmVentasComandasSeccion, false);
                    camFrmVentasComandasSeccion.mostrarNumeroSalonPorMesa(mesaComanda.numeroMesa);
                    CamFrmVentasComandasSeccion.camFrmVentasComandasSeccion.txtComanda.Focus();
                }
            }
            else if (b1.Text == "VALES")
            {
                // VALES mode: unsold products are returned and the grid is cleared before the
                // voucher flow begins.
                DevuelveProductosnoVendidos();
                LimpiaGrilla();
                Bs.ForeColor = Color.Black;
                Literal.ForeColor = Color.Black;
                label1.ForeColor = Color.Black;
                label2.ForeColor = Color.Black;
              

                // The balance is the voucher value minus the current total; for example, a 100.00
                // voucher against Bs 35.50 shows 64.50. The format ##,##0.00 groups thousands and
                // keeps two decimals.
                Double monto = Vales.ValorVale - TipoDouble(Bs.Text);
                Saldo.Text = monto.ToString("##,##0.00");
                InsertaProductosAcumulados();

                // buttonRegistrar_Click is attached to the new voucher form's register button, so
                // the user's choice comes back into this form. Meanwhile the shared
                // frmFacturacionMesas instance is disabled.
                frmValesMesas = new ValesMesas();
                frmValesMesas.buttonRegistrar.Click += new EventHandler(this.buttonRegistrar_Click);
                frmFacturacionMesas.Enabled = false;
                Funciones.EjecutarForm(MdiParent, frmValesMesas, false);
                
            }
            else
            {
                // Any other caption (such as IMPRIMIR VALE, set in buttonRegistrar_Click) opens
                // the product-voucher data form, whose print button runs btnimprimir_Click.
                frmDatosValeProd = new DatosValeProducto();
                frmDatosValeProd.btnimprimir.Click += new EventHandler(this.btnimprimir_Click);
                Funciones.EjecutarForm(MdiParent, frmDatosValeProd, false);
            }
        }



        /// <summary>
        /// FindLimpiarLED always runs. If a table is loaded, the grid is emptied, nroMesa is reset
        /// to 0 and the table-attention form is re-enabled before closing.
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
            Close();

        }

       

        /// <summary>
        /// Asks for a yes/no confirmation. A yes runs btnsi, and the shared form stays disabled
        /// until btnsi re-enables it.
        /// </summary>
        private void button29_Click(object sender, EventArgs e)
        {
           
                frmFacturacionMesas.Enabled = false;
                frmSiNo = new SiNo();
                frmSiNo.btnsi.Click += new EventHandler(this.btnsi);
                Funciones.EjecutarForm(MdiParent, frmSiNo, false);
         
        }











        /// <summary>
        /// Loads a post-paid order chosen in frmPostPago into an empty grid and prepares it
        /// immediately.
        /// </summary>
        private void botonfacturar_Click(object sender, EventArgs e)
        {
            // The chosen text is reset first, so it stays null when nothing is selected.
            frmPostPago.cadenaNombreListBox = null;

            if (frmPostPago.listBox1.SelectedItem != null)
            {
                int valorSeleccionado, indexPostPago;
                indexPostPago = frmPostPago.listBox1.Items.IndexOf(frmPostPago.listBox1.SelectedItem);

                DataTable dt;
                frmPostPago.cadenaNombreListBox = frmPostPago.listBox1.Items[indexPostPago].ToString();
                // The order number is the two characters starting at index 7 of the list entry;
                // for example, an entry whose eighth and ninth characters are 05 gives 5. A
                // shorter entry makes Substring throw, and a non-numeric pair makes int.Parse
                // throw.
                valorSeleccionado = int.Parse(frmPostPago.cadenaNombreListBox.Substring(7, 2));
                // The number is re-padded to two digits with format 0#, so 5 is passed as 05.
                dt = PostPagoC.ObtienePedidosPostPago(valorSeleccionado.ToString("0#"));

                // Only an empty grid (header row alone) may receive the order; otherwise the user
                // is told to clear it first.
                if (grid1.Rows == 1)
                {
                    // The grid gets one row per data row plus the header. Data row i-1 fills grid
                    // row i, copying columns 1 to 7 in the same positions.
                    grid1.Rows = dt.Rows.Count + 1;
                    for (int i = 1; i <= dt.Rows.Count; i++)
                    {
                        grid1.Cell(i, 1).Text = dt.Rows[i - 1][1].ToString();
                        grid1.Cell(i, 2).Text = dt.Rows[i - 1][2].ToString();
                        grid1.Cell(i, 3).Text = dt.Rows[i - 1][3].ToString();
                        grid1.Cell(i, 4).Text = dt.Rows[i - 1][4].ToString();
                        grid1.Cell(i, 5).Text = dt.Rows[i - 1][5].ToString();
                        grid1.Cell(i, 6).Text = dt.Rows[i - 1][6].ToString();
                        grid1.Cell(i, 7).Text = dt.Rows[i - 1][7].ToString();
                        
                        // Loaded lines are shown in red in columns 1 to 5.
                        grid1.Cell(i, 1).ForeColor = Color.Red;
                        grid1.Cell(i, 2).ForeColor = Color.Red;
                        grid1.Cell(i, 3).ForeColor = Color.Red;
                        grid1.Cell(i, 4).ForeColor = Color.Red;
                        grid1.Cell(i, 5).ForeColor = Color.Red;
                        grid1.Cell(i, 3).WrapText = true;
                        grid1.Row(i).AutoFit();

                        // The total and its spelled-out form are recomputed on every pass, so
                        // after the loop they cover all lines. QuitarComas strips the grouping
                        // commas before Numalet turns the number into words.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                    }
                    b1.Enabled = true;
                    // button34_Click is called directly, so while b1 reads PREPARAR the loaded
                    // order goes to the kitchen right away.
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
        /// Yes answer from the confirmation. A delivery sale has its grid emptied, its totals
        /// recalculated and the dialog closed here; any other sale is cleared through
        /// DevuelveyLimpiaItemsdeGrilla. In both cases the shared form is re-enabled.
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
        /// Opens reservations and delivery, marks the billing sale as concluded, creates a fresh
        /// FacturarMesas, and runs button8_Click with the same arguments.
        /// </summary>
        private void button28_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            ReservasyDelivery frmReservaDelivery = new ReservasyDelivery();
            Funciones.EjecutarForm(MdiParent, frmReservaDelivery, false);
            FacturarMesas.VentaConcluida = true;
            frmFacturarMesas = new FacturarMesas();
            button8_Click(sender, e);
        }

        /// <summary>
        /// MasOpciones selects the button set. When it is true, the bar switches to the extra set
        /// (vouchers, quick count, cash advances, manual billing); when it is false, the bar
        /// switches back to the sales set. Each branch flips the flag.
        /// </summary>
        private void button27_Click(object sender, EventArgs e)
        {
           
            HabilitaBotones();
            this.Enabled = true;
            if (MasOpciones)
            {
                // During a delivery sale the voucher button stays off.
                if (varDelivery)
                    b1.Enabled = false;
                else b1.Enabled = true;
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
                // b2's enabled state is saved in Estado before b2 is forced on, and the other
                // branch restores it.
                Estado = b2.Enabled;
                b2.Enabled = true;

            }
            else
            {

                // A product voucher still open when returning (EsVale set and EsValeValor not set)
                // is cancelled: products are returned, the grid is cleared, accumulated products
                // are reinserted, and the user is told.
                if (EsVale & !EsValeValor)
                {
                    EsVale = false;
                    DevuelveProductosnoVendidos();
                    grid1.Rows = 1;
                    InsertaProductosAcumulados();
                    MessageBox.Show("EL VALE POR PRODUCTO FUE CANCELADO", "ATENCION");
                }

                // b1 and the courtesy button are enabled only when at least one product line
                // exists.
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
                b2.Visible = true;
                bCortesia.Visible = true;
                b7.Visible = true;
                b5.Visible = true;
                b6.Visible = true;
                b8.Text = "MAS OPCIONES";
                MasOpciones = true;
                b2.Enabled = Estado;
            }
            
        }

 
        /// <summary>
        /// Receives the registration from the voucher form. Nothing happens unless
        /// Vales.CanjeRegistrado is set.
        /// </summary>
        private void buttonRegistrar_Click(object sender, EventArgs e)
        {
            if (Vales.CanjeRegistrado)
            {
                // With op1 selected, each voucher line adds its product to the sale grid as many
                // times as the quantity in column 5 of Vales.frmVales.grid1; for example, a
                // quantity of 3 calls ArmaGrillaVenta three times.
                if (frmValesMesas.op1.Checked)
                {
                    for (int i = 1; i <= (frmValesMesas.Grilla.Rows - 1); i++)
                    {

                        for (int k = 1; k <= Vales.frmVales.grid1.Cell(i, 5).SingleValue; k++)
                        {
                            ArmaGrillaVenta(frmValesMesas.Grilla.Cell(i, 1).Text, "");
                        }

                        // Totals, buttons and the b1 caption are reset on every pass, and the last
                        // pass leaves the final state. The IMPRIMIR VALE caption makes the next
                        // button34_Click open the data form.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00"); ;
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                        DeshabilitaBotones();
                        b1.Enabled = true;
                        bCortesia.Enabled = true;
                        b1.Text = "IMPRIMIR VALE";
                    }
                    // Every sale line is wrapped and auto-fitted once all products have been
                    // added.
                    for (int j = 1; j <= grid1.Rows - 1; j++)
                    {
                        grid1.Cell(j, 3).WrapText = true;
                        grid1.Row(j).AutoFit();
                    }
                }
                else
                {
                    // Otherwise, the voucher lines are copied cell by cell into a new GrillaVales
                    // of the same size, starting at row 1 and column 1. The voucher's remaining
                    // balance is then shown, and the discount name is set to VALE.
                    GrillaVales = new FlexCell.Grid();
                    GrillaVales.Rows = frmValesMesas.Grilla.Rows;
                    GrillaVales.Cols = frmValesMesas.Grilla.Cols;

                    for (int i = 1; i <= (frmValesMesas.Grilla.Rows - 1); i++)
                    {

                        for (int k = 1; k <= (frmValesMesas.Grilla.Cols - 1); k++)
                        {
                            GrillaVales.Cell(i, k).Text = frmValesMesas.Grilla.Cell(i, k).Text;
                        }
                    }
                    
                    Double monto = Vales.ValorVale - TipoDouble(Bs.Text);
                    Saldo.Text = monto.ToString("##,##0.00");
                    Saldo.Visible = true;
                    label3.Visible = true;
                    Facturar.NombreDescuento = "VALE";
                }
                // In both cases the voucher form's grid is copied the same way into GridVales,
                // which btnimprimir_Click reads later, and then the voucher form is closed.
                GridVales.Rows = ValesMesas.frmVales.grid1.Rows;
                GridVales.Cols = ValesMesas.frmVales.grid1.Cols;
                for (int i = 1; i <= (ValesMesas.frmVales.grid1.Rows - 1); i++)
                {

                    for (int k = 1; k <= (ValesMesas.frmVales.grid1.Cols - 1); k++)
                    {
                        GridVales.Cell(i, k).Text = ValesMesas.frmVales.grid1.Cell(i, k).Text;
                    }
                }
                frmValesMesas.Close();
            }
        }

        /// <summary>
        /// Posts a product-voucher sale. It prints the voucher, then builds one FACTUR header row,
        /// one detail row per grid line and the input usage rows, and sends them in one call.
        /// Afterwards it marks the vouchers as used, may start a background package job, prints the
        /// ticket and resets the button bar.
        /// </summary>
        private void btnimprimir_Click(object sender, EventArgs e)
        {
            // The voucher detail is built from GridVales, which buttonRegistrar_Click filled; its
            // first column holds each voucher code.
            DataTable DetalleCompra = CrearDetalle(GridVales);
            DataTable nombreP = Menu2.ObtieneNombre(ControlMesas.usuarioCajero);
            Boolean updateVale = false;
                
            // TipoVale is true when the first sale line has text in column 6.
            if (grid1.Cell(1, 6).Text != "")
                TipoVale = true;
            else TipoVale = false;
          
            string codref, codVale, codigoVale;

            // Header text for the printed voucher, read from configuration and trimmed.
            string msgImpresionVale = ((string)CommonClass.Funciones.ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig)).Trim();

            Funciones.Impresionvales(DetalleCompra, nombreP.Rows[0][0].ToString(), ConfigControlador.ObtieneFechaHoraServidor(), TipoVale, CodigoClienteVale, msgImpresionVale);

            DataTable dtControlCom;

            // The control type comes from column 2 of the cashier's first row and stays empty when
            // the cashier has no row.
            DataTable resultGetComControl = FacturarC.ObtieneDatosCajeros(ControlMesas.usuarioCajero, CodSuc);
            string COM_TIPO_CONTROL = "";
            if (resultGetComControl.Rows.Count > 0)
            {
                COM_TIPO_CONTROL = resultGetComControl.Rows[0][2].ToString();
            }

            String CodPuntoDeVenta = "";
            String NRO_HABILITACION_CAJERO = "0";

            // The point-of-sale code and the enabling number come from columns 0 and 1. Without a
            // row they stay empty and "0", so the Int32.Parse below still succeeds.
            dtControlCom = Menu2.ObtieneDatosCajeros(ControlMesas.usuarioCajero, CodSuc);

            if (dtControlCom.Rows.Count > 0)
            {
                CodPuntoDeVenta = dtControlCom.Rows[0][0].ToString();
                NRO_HABILITACION_CAJERO = dtControlCom.Rows[0][1].ToString();
            }
           
            // dtControlCom is reused for the latest dollar rate, read from column 2 of its first
            // row.
            dtControlCom = IFacturacionMesas.ObtieneUltimaCotizacionDolar();

            double cotizacionDolar = TipoDouble(dtControlCom.Rows[0][2].ToString());

            // Codes are split by position: the first four characters are the reference, and
            // everything from index 7 on is the voucher number. For example, a 12-character code
            // gives a 4-character reference and a 5-character number; characters 4 to 6 are not
            // used. A code shorter than 7 characters makes Substring throw.
            codigoVale = DetalleCompra.Rows[0][0].ToString();
            codref = codigoVale.Substring(0, 4);
            codVale = codigoVale.Substring(7, codigoVale.Length - 7);

            // Hacemos el DataTable para facturación virtual
            DataTable FACTUR = tran.FACTURDataTable();
            // The header uses 0 for authorization, invoice and order. It records the whole total
            // Bs as both ANOTADO and DESCUENTO with COBRADO 0, so the sale is stored as fully
            // discounted.
            DataRow filaFacturacion = FACTUR.NewRow();
            filaFacturacion["NUM_AUTORIZACION"] = "0";
            filaFacturacion["FACTURA"] = 0;
            filaFacturacion["COMANDA"] = 0;
            filaFacturacion["FECHA"] = FechaHoraServidor;
            filaFacturacion["COD_SUCURSAL"] = CodSuc;
            filaFacturacion["COD_CLIENTE"] = Cod_ClienteValeProducto;
            filaFacturacion["COD_CONTROL"] = "";
            filaFacturacion["ANOTADO"] = (Decimal)TipoDouble(Bs.Text);
            filaFacturacion["DESCUENTO"] = (Decimal)TipoDouble(Bs.Text);
            filaFacturacion["COBRADO"] = 0;
            filaFacturacion["NOMBRE"] = frmDatosValeProd.txtnombre.Text;

            // The consumption type is L or P, following the local/take-away flag.
            if (LocalLLevar)
                filaFacturacion["TIPO_CONSUMO"] = "L";
            else
                filaFacturacion["TIPO_CONSUMO"] = "P";

            filaFacturacion["VALE"] = true;
            filaFacturacion["NUM_CANJE"] = 0;
            filaFacturacion["COD_DESCUENTO"] = "";
            filaFacturacion["COD_USUARIO"] = ControlMesas.usuarioCajero;
            filaFacturacion["NIT"] = "";
            filaFacturacion["JORNALIZACION"] = 0;
            filaFacturacion["FECHA_HORA_JORNALIZACION"] = FechaHoraServidor;
            filaFacturacion["FECHA_HORA_REGISTRO"] = FechaHoraServidor;
            filaFacturacion["ESTADO"] = "";
            filaFacturacion["JORNALIZADO"] = false;
            filaFacturacion["COD_REFERENCIA"] = codref;
            filaFacturacion["COD_VALE"] = codVale;
            filaFacturacion["COD_PUNTO_DE_VENTA"] = CodPuntoDeVenta;
            filaFacturacion["NRO_HABILITACION_CAJERO"] = Int32.Parse(NRO_HABILITACION_CAJERO);
            filaFacturacion["MONEDA"] = false;
            filaFacturacion["CUENTAS_X_COBRAR"] = 0;
            filaFacturacion["VALES"] = (Decimal)TipoDouble(Bs.Text);
            filaFacturacion["TARJETA"] = 0;
            // The USD amount is the total divided by the dollar rate; for example, Bs 69.60 at
            // 6.96 gives 10.00. A zero rate gives infinity, and the Decimal cast then throws.
            filaFacturacion["COBRADO_USD"] = (Decimal)(TipoDouble(Bs.Text) / cotizacionDolar);
            filaFacturacion["COD_USUARIO_VENTA"] = "";
            filaFacturacion["CAMBIO"] = 0;
            filaFacturacion["EFECTIVO"] = 0;

            // Delivery sales carry the delivery code and address number; other sales get an empty
            // code and address 0.
            if (varDelivery)
            {
                filaFacturacion["COD_DELIVERY"] = varCodigo;
                filaFacturacion["N_DIRECCION"] = varNDireccion;


            }
            else
            {
                filaFacturacion["COD_DELIVERY"] = "";
                filaFacturacion["N_DIRECCION"] = 0;
            }
            FACTUR.Rows.Add(filaFacturacion);

            // Detail rows mirror the grid lines. The quantity passes through double to int, and
            // Convert.ToInt32 rounds half to even, so 1.5 becomes 2 and 2.5 becomes 2.
            DataTable dtFacturDetalle = tran.FACTUR_DETALLEDataTable();

            for (int j = 1; j <= grid1.Rows - 1; j++)
            {
                DataRow filaFacturacionDetalle = dtFacturDetalle.NewRow();
                filaFacturacionDetalle["COD_PRODUCTO"] = grid1.Cell(j, 1).Text;
                filaFacturacionDetalle["CANTIDAD"] = Convert.ToInt32((Convert.ToDouble(grid1.Cell(j, 2).Text)));
                // Each line's charged amount from column 5 goes into both ANOTADO and DESCUENTO,
                // matching the header.
                filaFacturacionDetalle["ANOTADO"] = (Decimal)TipoDouble(grid1.Cell(j, 5).Text);
                filaFacturacionDetalle["DESCUENTO"] = (Decimal)TipoDouble(grid1.Cell(j, 5).Text);
                filaFacturacionDetalle["COBRADO"] = 0;
                filaFacturacionDetalle["NUM_AUTORIZACION"] = "0";
                filaFacturacionDetalle["FACTURA"] = 0;
                filaFacturacionDetalle["COMANDA"] = 0;
                dtFacturDetalle.Rows.Add(filaFacturacionDetalle);
            }
            DataTable tablaMaterialUso = tran.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
            // The cashier's enabling number is read once, and every usage row takes it from the
            // first row. An empty result therefore throws as soon as any input is listed.
            DataTable dtCajeroNroHabilitacion = MenuVentas.ObtieneCajeroNroHabilitacion(ControlMesas.usuarioCajero, CodSuc);


            for (int j = 1; j <= grid1.Rows - 1; j++)
            {
                // For each sale line, the needed inputs are looked up by quantity and product
                // code. Each result row (input code in column 1, amount in column 2) becomes one
                // usage row of production type V.
                DataTable dtInsumosNecesarios = MenuVentas.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(j, 2).Text), grid1.Cell(j, 1).Text);

                for (int k = 1; k <= dtInsumosNecesarios.Rows.Count; k++)
                {
                    DataRow rowMaterialUso = tablaMaterialUso.NewRow();
                    rowMaterialUso["NRO_HABILITACION_CAJERO"] = Int32.Parse(dtCajeroNroHabilitacion.Rows[0][0].ToString());
                    rowMaterialUso["FACTURA"] = 0;
                    rowMaterialUso["COD_PRODUCTO"] = grid1.Cell(j, 1).Text;
                    rowMaterialUso["COD_INSUMO"] = dtInsumosNecesarios.Rows[k - 1][1].ToString();
                    rowMaterialUso["CANTIDAD"] = (Decimal)TipoDouble(dtInsumosNecesarios.Rows[k - 1][2].ToString());
                    rowMaterialUso["COD_TIPO_PRODUCCION"] = "V";

                    tablaMaterialUso.Rows.Add(rowMaterialUso);

                }
            }

            // The header, the detail, the input usage and the EstadisticaPresas result for grid1
            // are sent together in one call.
            DataTable dtResultadoFacturacion = Menu2.InsertaFacturValeProducto(FACTUR, dtFacturDetalle, tablaMaterialUso, EstadisticaPresas(grid1, "", 0),null);

            // Each voucher code in the detail is split the same way and updated. updateVale keeps
            // only the last call's result, so the package step below follows the last voucher.
            for (int i = 1; i <= DetalleCompra.Rows.Count; i++)
            {

                codigoVale = DetalleCompra.Rows[i - 1][0].ToString();
                codref = codigoVale.Substring(0, 4);
                codVale = codigoVale.Substring(7, codigoVale.Length - 7);

                updateVale = FacControlador.ModificaValesSinFactura(codref, codVale,Cod_ClienteValeProducto, CodSuc);
            }

            if (updateVale == true)
            {
                // With WL_PAQUETE on, the package job runs on a new thread: valesSSISFTP when
                // WL_FTP is on, valesSSIS otherwise. The thread is not joined, so the handler
                // continues at once.
                bool flagPaqueteVale = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig));

                if (flagPaqueteVale)
                {
                    bool flagFTPVale = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig));
                    if (flagFTPVale)
                    {
                        Thread hiloValesFtp = new Thread(valesSSISFTP);
                        hiloValesFtp.Start();
                    }
                    else
                    {
                        Thread hiloVales = new Thread(valesSSIS);
                        hiloVales.Start();
                    }
                }
            }
            // When the posting returns a row, its column 1 becomes the order number, the cashier's
            // accumulated products are cleared, and the sale ticket is printed with the name
            // entered in the data form.
            if (dtResultadoFacturacion.Rows.Count > 0)
            {
                mesaComanda.numeroComanda = Convert.ToInt32(dtResultadoFacturacion.Rows[0][1].ToString());
                Boolean flag = IFacturacionMesas.LimpiaProductosAcumulados(ControlMesas.usuarioCajero);

                ModuloImpresion(grid1, mesaComanda.numeroComanda.ToString(), nombreP.Rows[0][0].ToString(), COM_TIPO_CONTROL, EsVale, frmDatosValeProd.txtnombre.Text, false, "");

                  MessageBox.Show("Transacción realizada exitosamente");
            }

            // Whatever the posting result, the grid is emptied, the bar returns to the sales
            // captions with MasOpciones true, the data form is closed and EsVale is cleared.
            grid1.Rows = 1;
            b1.Text = "FACTURACION";
            b2.Text = "REIMPRIMIR";
            b3.Visible = true;
            b4.Visible = true;
            b5.Visible = true;
            b6.Visible = true;
            b7.Visible = true;
            bCortesia.Visible = true;
            b8.Text = "MAS OPCIONES";
            MasOpciones = true;
            HabilitaBotones();
            frmDatosValeProd.Close();
            EsVale = false;
        }

        /// <summary>
        /// Flips LocalLLevar and shows the matching label. b7 is enabled only while LocalLLevar is
        /// false and the LLEVAR label is shown.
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

        /// <summary>
        /// With the caption ANULAR FACTURA, a modal dialog chooses between annulling a current
        /// invoice, annulling one from a past shift, or deleting a record. With any other caption,
        /// manual billing starts.
        /// </summary>
        private void b4_Click(object sender, EventArgs e)
        {
            if (b4.Text == "ANULAR FACTURA")
            {
                EligeOpcionAnulacion frmEligeOpcion = new EligeOpcionAnulacion();
                // Accept handler: either annulment option leaves EliminaRegistro false, and any
                // other choice sets it true; the past-shift option also sets doscasos. Setting
                // Cancelar to false tells the closing handler that the dialog was accepted.
                frmEligeOpcion.btnAceptar.Click += new EventHandler((snd, ea) =>
                {
                    if (frmEligeOpcion.rbtAnulacion.Checked || frmEligeOpcion.rbtAnulacionAnt.Checked)
                    {
                        frmFacturacionMesas.EliminaRegistro = false;
                    }
                    else
                    {
                        frmFacturacionMesas.EliminaRegistro = true;
                    }
                    if (frmEligeOpcion.rbtAnulacionAnt.Checked)
                    {
                        frmFacturacionMesas.doscasos = true;
                    }
                    frmEligeOpcion.Cancelar = false;
                    frmEligeOpcion.Close();
                });
                // Closing handler: if Cancelar is still true, the action is cancelled and the
                // shared form is re-enabled; otherwise the cancel flag is cleared.
                frmEligeOpcion.FormClosing += new FormClosingEventHandler((send, evarg) =>
                {
                    if (frmEligeOpcion.Cancelar)
                    {
                        frmFacturacionMesas.CancelaEliminacion = true;
                        frmFacturacionMesas.Enabled = true;
                    }
                    else
                    {
                        frmFacturacionMesas.CancelaEliminacion = false;
                    }
                });
                // ShowDialog blocks, so the flags set by the handlers above are read only after
                // the dialog has closed.
                frmEligeOpcion.ShowDialog();

                if (!CancelaEliminacion)
                {
                    if (!EliminaRegistro)
                    {
                        if (!doscasos)
                        {
                            // Current-shift annulment. When it closes, it resets ValorValeCopia
                            // and re-enables the shared form; this form is disabled while it is
                            // open.
                            AnulacionFactura frmAnulacionFactura = new AnulacionFactura();
                            frmAnulacionFactura.FormClosing += new FormClosingEventHandler((send, evarg) =>
                            {
                                ValorValeCopia = 0;
                                frmFacturacionMesas.Enabled = true;
                            });
                            Funciones.EjecutarForm(MdiParent, frmAnulacionFactura, false);
                            this.Enabled = false;
                        }
                        else
                        {
                            // Past-shift annulment. doscasos is cleared right after the form
                            // opens, so the next choice starts from false.
                            AnulacionFacturaTurnoPasado frmAnulacionFacturaTurnoPasado = new AnulacionFacturaTurnoPasado();
                            frmAnulacionFacturaTurnoPasado.FormClosing += new FormClosingEventHandler((send, evarg) =>
                            {
                                frmFacturacionMesas.Enabled = true;
                            });
                            Funciones.EjecutarForm(MdiParent, frmAnulacionFacturaTurnoPasado, false);
                            this.Enabled = false;
                            doscasos = false;
                        }
                    }
                    else
                    {
                        // Record deletion; this form is disabled while it is open and re-enabled
                        // when it closes.
                        this.Enabled = false;
                        EliminacionRegistroFactura frmEliminacionRegistroFactura = new EliminacionRegistroFactura();
                        frmEliminacionRegistroFactura.FormClosing += new FormClosingEventHandler((send, evarg) =>
                        {
                            frmFacturacionMesas.Enabled = true;
                        });
                        Funciones.EjecutarForm(MdiParent, frmEliminacionRegistroFactura, false);
                    }
                }
            }
            else
            {
                // Manual billing needs at least one line. The manual form gets this form as Venta
                // and the total as Costo. Facturar.Grilla is set to grid1 itself, so the Rows and
                // Cols assignments act on grid1.
                if (grid1.Rows > 1)
                {
                    FacturaManual frmFacturaManual = new FacturaManual();
                    frmFacturaManual.Venta = this;
                    Funciones.EjecutarForm(MdiParent, frmFacturaManual, false);
                    FacturaManual.Costo = TipoDouble(Bs.Text);
                    Facturar.Grilla = grid1;
                    Facturar.Grilla.Rows = grid1.Rows;
                    Facturar.Grilla.Cols = grid1.Cols;
                    this.Enabled = false;
                }
                else
                {
                    MessageBox.Show("Primero debe selecionar al menos un producto", "Mensaje al Usuario",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Each tick asks ConfigControlador for the server time and shows its long date and time,
        /// so the clock follows the server rather than the local machine.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            DateTime fechaDateTime = ConfigControlador.ObtieneFechaHoraServidor();

            Fecha.Text = fechaDateTime.ToLongDateString();
            Hora.Text = fechaDateTime.ToLongTimeString();
        }

        /// <summary>
        /// Cancels the delivery sale. It releases the delivery order's in-use flag, marks the sale
        /// concluded with a fresh FacturarMesas, returns products and clears the grid, and runs
        /// button8_Click. It then clears the delivery flags, hides b9, and leaves b1 and the
        /// courtesy button off with the other buttons on.
        /// </summary>
        private void b9_Click(object sender, EventArgs e)
        {
            Boolean update = RyDControlador.ModificaUsoDeliveryFalse(NumeroPedidoDelivery);
            FacturarMesas.VentaConcluida = true;
            frmFacturarMesas = new FacturarMesas();

            DevuelveProductosnoVendidos();
            grid1.Rows = 1;
            InsertaProductosAcumulados();

            button8_Click(sender, e);

            CajeroVendeDelivery = false;
            varDelivery = false;
            frmFacturacionMesas.b9.Visible = true;
            BanderitaDelivery = false;

            b9.Visible = false;
            HabilitaBotones();
            frmFacturacionMesas.b1.Enabled = false;
            frmFacturacionMesas.bCortesia.Enabled = false;

            frmFacturacionMesas.b3.Enabled = true;
            frmFacturacionMesas.b4.Enabled = true;
            frmFacturacionMesas.b5.Enabled = true;
            frmFacturacionMesas.b6.Enabled = true;
            frmFacturacionMesas.b8.Enabled = true;
            frmFacturacionMesas.b7.Enabled = true;


        }

        /// <summary>
        /// Opens the delivery-client edit form with the current address number and delivery code,
        /// then hides the sales submenu and this form. BanderitaDelivery ends up true, which
        /// FormClosing reads.
        /// </summary>
        private void button3_Click_1(object sender, EventArgs e)
        {
            ClientesDeliveryModif clientesDeliveryModif = new ClientesDeliveryModif();
            clientesDeliveryModif.ControlBox = false;
            clientesDeliveryModif.NDireccion = varNDireccion;
            clientesDeliveryModif.CodDelivery = varCodigo;
            Funciones.EjecutarForm(MdiParent, clientesDeliveryModif, false);
            SubMenuVentas.SMVentas.Visible = false;
            BanderitaDelivery = false;
            BanderitaDelivery = true;
            this.Hide();
        }

        /// <summary>
        /// With any caption other than REIMPRIMIR, prints a quick-count ticket: company, branch,
        /// server time and cashier, then sales, transaction count and average from the first row of
        /// ArqueoRapido's result.
        /// </summary>
        private void b2_Click(object sender, EventArgs e)
        {
            if (b2.Text == "REIMPRIMIR")
            {

            }
            else
            {
                DataTable dt = FacControlador.ArqueoRapido(ControlMesas.usuarioCajero,CodSuc);
                CommonClass.Funciones.CreaTicket Backup = new CommonClass.Funciones.CreaTicket(true, "");
                Backup.TextoCentro(Principal.nombreEmpresa);
                Backup.TextoCentro("Sucursal #: " + CodSuc.ToString());
                Backup.TextoCentro("Fecha: " + FechaHoraServidor.ToString());
                Backup.TextoCentro("Cajero: " + ControlMesas.usuarioCajero);
                Backup.TextoIzquierda("Venta Bs.       " + dt.Rows[0][0]);
                Backup.TextoIzquierda("Transacciones   " + dt.Rows[0][1]);
                Backup.TextoIzquierda("Promedio        " + dt.Rows[0][2]);
                Backup.ImprimirTodo();
                Backup.CortaTicket();
            }
        }

        /// <summary>
        /// Table attention opens only for a cashier enabled at tables and only while b1 reads
        /// FACTURACION; otherwise a warning is shown.
        /// </summary>
        private void OpcionAtencionMesas_Click(object sender, EventArgs e)
        {
            if (HabCajeroCOntrolador.verificaCajeroEnMesa(ControlMesas.usuarioCajero.ToString()))
            {
                if (b1.Text == "FACTURACION")
                {

                    // With no table form yet, a new one is opened. An existing form marked
                    // modificar is refilled, shown and has its flag cleared; otherwise another new
                    // form is opened. This form is disabled in every case.
                    if (AtencionMesas.AteMesa == null)
                    {
                        AtencionMesas Mesas = new AtencionMesas();
                        Funciones.EjecutarForm(MdiParent, Mesas, false);
                        this.Enabled = false;
                    }
                    else
                    {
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
                            AtencionMesas.AteMesa.Enabled = true;
                            this.Enabled = false;
                            AtencionMesas Mesas = new AtencionMesas();
                            Funciones.EjecutarForm(MdiParent, Mesas, false);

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
        /// An open delivery order (b9 visible) is released and its products returned first. A
        /// delivery sale then closes and opens the delivery-client form. Other sales close only
        /// after a Yes answer and only when no table is loaded.
        /// </summary>
        private void FacturacionMesas_FormClosing(object sender, FormClosingEventArgs e)
        {
            int nroTelefono = Convert.ToInt32(CommonClass.Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig));
            if (b9.Visible)
            {
                Boolean update = RyDControlador.ModificaUsoDeliveryFalse(NumeroPedidoDelivery);

                // Prende los botones de la ventana de Cam_FrmVentasComandasSeccion
                CamFrmVentasComandasSeccion.camFrmVentasComandasSeccion.Enabled = true;
                CamFrmVentasComandasSeccion.camFrmVentasComandasSeccion.txtComanda.Focus();
            
                DevuelveProductosnoVendidos();
                grid1.Rows = 1;
                InsertaProductosAcumulados();
                button8_Click(sender, e);
                CajeroVendeDelivery = false;
                frmFacturacionMesas.b9.Visible = true;

                b9.Visible = false;
                HabilitaBotones();

            }
            // The single | evaluates both flags; either one takes the delivery path.
            if (BanderitaDelivery | varDelivery)
            {
                grid1.Rows = 1;
                ClientesDelivery clientesDelivery = new ClientesDelivery();
                Funciones.EjecutarForm(MdiParent, clientesDelivery, false);
                e.Cancel = false;
                BanderitaDelivery = false;
            }
            else
            {
                // Closing is cancelled by default and is allowed again only on the Yes path with
                // nroMesa 0, so a Yes with a table loaded keeps the form open.
                e.Cancel = true;
                DialogResult resultado = MessageBox.Show("¿Esta seguro que desea salir?", "Salir", CommonClass.Funciones.BotonesG);
                if (resultado == DialogResult.Yes)
                {
                    
                        if (nroMesa == 0)
                        {
                            // Before closing, products are returned, the grid is emptied,
                            // accumulated products are reinserted, and the sections form is shown
                            // again.
                            DevuelveProductosnoVendidos();
                            grid1.Rows = 1;
                            InsertaProductosAcumulados();

                            // Prende los botones de la ventana de Cam_FrmVentasComandasSeccion
                            CamFrmVentasComandasSeccion.camFrmVentasComandasSeccion.Visible = true;
                            CamFrmVentasComandasSeccion.camFrmVentasComandasSeccion.txtComanda.Focus();

                            e.Cancel = false;
                        }                      
                    
                }
            }
        }

        /// <summary>
        /// Level 1 buttons go through limpiarBotonNivel and the levels are filled from the clicked
        /// button; the clicked button is highlighted yellow last.
        /// </summary>
        private void Nivel1_Click(object sender, EventArgs e)
        {
            limpiarBotonNivel(1);
            llenarNiveles(sender, e);
            ((Button)sender).BackColor = Color.Yellow;
        }

        /// <summary>
        /// Same sequence as Nivel1_Click, for level 2.
        /// </summary>
        private void Nivel2_Click(object sender, EventArgs e)
        {
            limpiarBotonNivel(2);
            llenarNiveles(sender, e);
            ((Button)sender).BackColor = Color.Yellow;
        }
    }
}
