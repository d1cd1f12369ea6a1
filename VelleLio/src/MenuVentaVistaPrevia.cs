using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using CommonClass;
using System.Threading;
using BusinessLogic;
using DataAccessLayer;
using Microsoft.PointOfService;
using ControlesUsuarioWindows;

namespace VelleLio
{
    public partial class MenuVentaVistaPrevia : Form
    {
        public bool EliminaRegistro = false;
        public bool doscasos = false;
        public bool CancelaEliminacion = false;
        /// <summary>
        /// These configuration values are read once, when the form is constructed, so a later
        /// change to Principal.ListaConfig does not reach an open form.
        /// </summary>
        int wcoi = Convert.ToInt32(Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig));
        string CodSuc = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
        bool UsarICE = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_ICE", Principal.ListaConfig));
        string CodUsuarioEventual = Convert.ToString(Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig));
        MenuVentasControlador MenuVentas = new MenuVentasControlador();
        FacturarControlador FacControlador = new FacturarControlador();
        DosificacionesControlador Dosif = new DosificacionesControlador();
        public System.Data.DataTable dtProductosEmpresas = null;
        public FlexCell.Grid GridVales = new FlexCell.Grid();
        public FlexCell.Grid GrillaVales;
        public int nroMesa = 0;
        public System.Data.DataTable dtMesa = null;
        /// <summary>
        /// Holds the reference Facturar.display had at construction; a later reassignment of
        /// Facturar.display is not seen here.
        /// </summary>
        LineDisplay display = Facturar.display;
        public static bool FinalizandoVenta;

        TransferenciaControlador tran = new TransferenciaControlador();

        private bool ComboEspecial = false;
        private bool ComboNivel = false;
        private bool ComboSabor = false;
        private string comboEspecialnivel0 = "";

        private string comboEspecialnivel1 = "1";
        private string comboEspecialnivel2 = "2";
        private string valorEquivalenciaDetalle1 = "1";

        public static Cortesias frmCortesias;
        public static MenuVentaVistaPrevia frmMenuVentaVistaPrevia;
        public static double ValorValeCopia;
		
        public static Calculadora frmCalculadora;
        public static Agregados frmAgregados;
        public static SiNo frmSiNo;

        ClientesDeliveryControlador Cli = new ClientesDeliveryControlador();
        public static bool EsHamburguesa;
        MenuVentasControlador Menu3 = new MenuVentasControlador();

        PostPagoControlador PostPagoC = new PostPagoControlador();

        public static bool BanderitaDelivery;
        public static bool CajeroVendeDelivery;

        FacturarControlador Menu2 = new FacturarControlador();
        ImpresorasControlador ImpresorasC = new ImpresorasControlador();
        FacturarControlador FacturarC = new FacturarControlador();
        ReservasyDeliveryControlador RyDControlador = new ReservasyDeliveryControlador();
        InicioFacturacionControlador IFacturacion = new InicioFacturacionControlador();
        HabilitacionCajerosControlador HabCajeroCOntrolador = new HabilitacionCajerosControlador();
        HabilitacionCajerosControlador HabControlador = new HabilitacionCajerosControlador();
        string empresa = "";
        bool swEmpresas = false;
        public static string Cod_ClienteValeProducto;

        public static int NumeroPedidoDelivery;
        public static string NumComandaDelivery;
        private CuentasporCobrar frmCxC;
        private DatosValeProducto frmDatosValeProd;
        private BusinessLogic.SucursalesControlador succontrol;
        public static string NombreClienteCxC;
        public static string DocumentoNombreClienteCxC;
        public static double TotalaPagar;
        private PostPago frmPostPago;

        private Vales frmVales;

        /// <summary>
        /// Fixed at construction. Load asks the server again for the date and time it shows.
        /// </summary>
        System.DateTime FechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();

        string idUsuario = Principal.idUsuarioPrincipal;
        string Sucursal = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
        bool existenciaTurnoManana = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_EXIS_MANANA", Principal.ListaConfig));

        bool precioDetalle = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PRECIO_DET", Principal.ListaConfig));
        bool PrecioMayoristaCantidadMayor = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_VTAUNIPREMAY", Principal.ListaConfig));

        //boton opciones vale producto
        public static bool EsValeValor;
        public static bool LocalLLevar;

        private bool TipoVale;
        private bool MasOpciones;
        private string CodRef;
        private string CodVale;

        private double cantidadItemComboEspecial = 0;
        private double cantidadItemComboSabores = 0;

        bool impTermica = true;//PARA DIFERENCIAR SI ES EPSON U OTRO TIPO

        public static System.Data.DataTable dtDosificaciones;

        #region Datos Cliente Delibery

        public static string varCodigo;
        public static string varNombre;
        public static string varCI;
        public static string varNIT;
        public static string varRazonSocial;
        public static string varCostoEnvio;
        public static string varTelefono;
        public static string varDireccion;
        public static string varTransporte;
        public static int varNDireccion;
        public static string varNumAutorizacion;
        public static double varNumFactura;
        public static string varZona;
        public static string varCalle;
        public static bool varConCosto;
        public static bool EsParaDespuesElPedidoDelivery;

        #endregion

        public static bool ExisteInsumosFaltantes;
        public static string[] InsumosFaltantes;
        public static int ContadorInsumosFaltantes;
        public static bool EsFacturaManual;
        public static bool varDelivery;
        public static string CodigoClienteVale;
        public static bool EsVale;
        public static string codigoSubMenu;
        private bool Estado;

        public int NumComanda;

        #region Propiedades de los Controles y Menu

        //----------------------------Menu Principal------------------------//
        System.Drawing.Bitmap[] imagen;
        string[] nombre;
        string[] hijo;
        int contador;
        //----------------------------Botones Principales-------------------//
        ArrayControles<Button> btn;
        //----------------------------Menu Secundario-----------------------//
        System.Drawing.Bitmap[] imagen2;
        string[] nombre2;
        string[] hijo2;
        int contador2;
        //----------------------------Menu Cuartos--------------------------//
        System.Drawing.Bitmap[] imagen3;
        string[] nombre3;
        string[] hijo3;
        int contador3;
        //----------------------------Menu Combo----------------------------//
        ArrayControles<Button> btnCombo;
        System.Drawing.Bitmap[] imagen4;
        string[] nombre4;
        string[] hijo4;
        int contador4;
        //----------------------------Extras-------------------------------///
        string[] Completo;
        string[] Cantidad;
        string[] Nombre;
        int contCompleto;
        //--------------------------Numero Texto Extras---------------------///
        string[] Numero;
        string[] Texto;
        int ContadorNumero;
        int ContadorTexto;
        //--------------------------Propiedades del Track-------------------///
        int TrackBar;
        //--------------------------Del Literal-----------------------------///
        string Literalbs;
        //-----metodo inteligente
        System.Data.DataTable dtProdSodas;

        #endregion

        #region Controles

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btn_1;
        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.Button btn_2;
        private System.Windows.Forms.Button btn_3;
        private System.Windows.Forms.Button btn_4;
        private System.Windows.Forms.Button btn_5;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button26;
        private System.Windows.Forms.Button ButtonExtras;
        public FlexCell.Grid grid1;
        private Reportes.CachedcrtZonas cachedcrtZonas1;
        private System.Windows.Forms.Button btn_46;
        private System.Windows.Forms.Button btn_14;
        private System.Windows.Forms.Button btn_13;
        private System.Windows.Forms.Button btn_12;
        private System.Windows.Forms.Button btn_10;
        private System.Windows.Forms.Button btn_9;
        private System.Windows.Forms.Button btn_8;
        private System.Windows.Forms.Button btn_7;
        private System.Windows.Forms.TrackBar trackBar2;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Button btn_11;
        private System.Windows.Forms.Button btn_6;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button LOCAL;
        private System.Windows.Forms.Button btnCambiarDestino;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label Hora;
        private System.Windows.Forms.Label Fecha;
        private System.Windows.Forms.Timer timer1;
        public System.Windows.Forms.Label Bs;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label Literal;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label Saldo;
        public System.Windows.Forms.Label label3;
        public System.Windows.Forms.Button b6;
        public System.Windows.Forms.Button b5;
        private System.Windows.Forms.Button RetornaDelivery;
        public System.Windows.Forms.Button b1;
        public System.Windows.Forms.Button LLEVAR;
        private Reportes.CachedCrystalReport1 cachedCrystalReport11;
        private Reportes.CachedCrystalReport1 cachedCrystalReport12;
        private System.Windows.Forms.Button btn_15;
        private System.Windows.Forms.GroupBox gbxCombo;
        private System.Windows.Forms.TrackBar trackBar3;
        private System.Windows.Forms.Button btn_40;
        private System.Windows.Forms.Button btn_39;
        private System.Windows.Forms.Button btn_38;
        private System.Windows.Forms.Button btn_37;
        private System.Windows.Forms.Button btn_36;
        private System.Windows.Forms.Button btn_35;
        private System.Windows.Forms.Button btn_34;
        private System.Windows.Forms.Button btn_33;
        private System.Windows.Forms.Button btn_32;
        private System.Windows.Forms.Button btn_31;
        private System.Windows.Forms.Button btn_26;
        private System.Windows.Forms.Button btn_21;
        private System.Windows.Forms.Button btn_29;
        private System.Windows.Forms.Button btn_30;
        private System.Windows.Forms.Button btn_28;
        private System.Windows.Forms.Button btn_27;
        private System.Windows.Forms.Button btn_17;
        private System.Windows.Forms.Button btn_25;
        private System.Windows.Forms.Button btn_18;
        private System.Windows.Forms.Button btn_24;
        private System.Windows.Forms.Button btn_19;
        private System.Windows.Forms.Button btn_23;
        private System.Windows.Forms.Button btn_20;
        private System.Windows.Forms.Button btn_22;
        private System.Windows.Forms.Button btn_16;
        private System.Windows.Forms.Button bsalircombo;
        public System.Windows.Forms.Label lblProducto1;
        public System.Windows.Forms.Label lblProducto2;
        public System.Windows.Forms.Label lblCodigoPadre;
        private System.Windows.Forms.GroupBox gbxComboEspecial;
        private System.Windows.Forms.TrackBar trackBar4;
        private System.Windows.Forms.Button btn_45;
        private System.Windows.Forms.Button btn_44;
        private System.Windows.Forms.Button btn_43;
        private System.Windows.Forms.Button btn_42;
        private System.Windows.Forms.Button btn_41;
        public System.Windows.Forms.Label lblCodPadre2;
        private System.Windows.Forms.GroupBox gbxCantidadComboEspecial;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button AceptarCantCombo;
        private System.Windows.Forms.TextBox txtCantComboEspecial;
        private System.Windows.Forms.GroupBox gbxCantidadMayorista;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtCantUnitaria;
        private System.Windows.Forms.Button AceptarCantMayoris;
        private System.Windows.Forms.TextBox txtCantMayorista;
        public System.Windows.Forms.Label lblProductoDetalle;
        public System.Windows.Forms.Label lblCodigoProductoDetalle;
        public System.Windows.Forms.Label lblDetalle;
        public System.Windows.Forms.Label Ice;
        public System.Windows.Forms.Label lblTituloIce;

        #endregion

        public MenuVentaVistaPrevia()
        {
            InitializeComponent();
            // The static handle points at the most recently constructed form. The delivery loading
            // in Load reaches the grid through it.
            frmMenuVentaVistaPrevia = this;
        }

        private void MenuVentaVistaPrevia_Load(object sender, EventArgs e)
        {
            // The registry value is read as an integer and then as a flag: 0 gives false and any
            // other number gives true. A non-numeric value throws during Load.
            impTermica = Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("TipoImpresora")));
            System.Data.DataTable dt = IFacturacion.ObtieneProductosEmpresas();
            string CodSucu = CodSuc;//se llena codigo de sucursal
            // These lookups are stored in static fields of Principal, so loading this form
            // refreshes them for every form that reads them.
            Principal.HomologacionUnidadDtos = Principal.FPrincipal.ObtenerHomologacionUnidad(true);
            Principal._ObtenerUnidadesConProductoDtos = Principal.FPrincipal.ObtenerUnidadesConProducto();
            Principal.HomologacionProductosDtos = Principal.FPrincipal.ObtenerHomologacionProducto();
            Principal.HomologacionUnidadDescripcionDtos = Principal.FPrincipal.ObtenerHomologacionUnidadDescripcion(true);

            dtDosificaciones = IFacturacion.ObtieneDosificacionMEnuVentas(CodSucu);

            // Without a dosification row the form closes. The return is needed: otherwise Load
            // would go on and read Rows[0] for EMPRESA, which throws on an empty table.
            if (dtDosificaciones.Rows.Count < 1)//ver si hay datos en Dosificaciones
            {
                MessageBox.Show("Necesita registrar al menos una dosificacion para realizar la prueba de impresion");
                Close();
                return;
            }
            //variables ICE
            if (UsarICE)
            {
                lblTituloIce.Visible = true;
                Ice.Visible = true;
            }
            else
            {
                lblTituloIce.Visible = false;
                Ice.Visible = false;
            }

            pictureBox1.Image = new Bitmap(Principal.tapaCaraMenu, 455, 459);
            // The company comes from the first dosification row only.
            empresa = dtDosificaciones.Rows[0]["EMPRESA"].ToString();

            System.DateTime fechaHoraActual = ConfigControlador.ObtieneFechaHoraServidor();
            Fecha.Text = fechaHoraActual.ToLongDateString();
            Hora.Text = fechaHoraActual.ToLongTimeString();
            // Room for 100 missing ingredients. The array is replaced, not cleared, whenever a
            // sale is reset.
            InsumosFaltantes = new string[100];
            Facturar.VentaConcluida = true;
            LocalLLevar = true;
            MasOpciones = true;

            btn = new ArrayControles<Button>("btn", this);
            ArmaMenuPrincipal("0");

            // The principal menu has five buttons (btn_1 to btn_5), so the track bar is shown only
            // when there are more than five categories.
            if (contador > 5)
            {
                trackBar1.Maximum = Redondea(contador, 5);
                trackBar1.Value = 1;
                trackBar1.Visible = true;
            }
            else
                trackBar1.Visible = false;

            TrackBar = 1;

            ConstruccionMenuPrincipal();
            DesapareceBotones2();
            ConstruyendoGrilla();
            asignarEventos();
            // Simulates a click on the first category button, so the secondary menu is filled
            // before the cashier clicks anything.
            btn_1_Click(sender, e);
            HabilitacionFacturacion();
            ExisteInsumosFaltantes = false;
            this.grid1.Locked = true;

            // varDelivery and the var* client fields are static and must be set before the form
            // loads. A delivery order is always takeaway: the destination cannot be changed and
            // the combo panels are hidden.
            if (varDelivery == true)
            {
                btnCambiarDestino.Enabled = false;
                LLEVAR.Visible = true;
                LOCAL.Visible = false;
                LocalLLevar = false;
                gbxCombo.Visible = false;
                gbxComboEspecial.Visible = false;

                SubMenuVentas.SMVentas.Visible = false;
                RetornaDelivery.Visible = true;
                
                System.Data.DataTable dtDetalleDelivery = Cli.ObtieneProductosDelivery(varNumAutorizacion, varNumFactura);
                if (dtDetalleDelivery.Rows.Count > 0)
                {
                    for (int i = 1; i <= dtDetalleDelivery.Rows.Count; i++)
                    {
                        // Each delivery line is added by calling ArmaGrillaVenta once per unit of
                        // its quantity (column 2). int.Parse needs a whole-number text, so a
                        // quantity stored as "2.00" throws here. A quantity of zero or less adds
                        // nothing.
                        for (int j = 1, limit = int.Parse(dtDetalleDelivery.Rows[i - 1][2].ToString()); j <= limit; j++)
                        {
                            frmMenuVentaVistaPrevia.ArmaGrillaVenta(dtDetalleDelivery.Rows[i - 1][1].ToString());
                        }
                        // Grid row i is filled from data row i-1 because row 0 is the fixed
                        // header. This only lines up when the repeated ArmaGrillaVenta calls for
                        // one product leave it on a single grid row. Delivery columns 3 to 10 go
                        // to grid columns 3, 4, 5, 8, 9, 10, 11 and 12.
                        frmMenuVentaVistaPrevia.grid1.Cell(i, 3).Text = dtDetalleDelivery.Rows[i - 1][3].ToString().Trim();
                        frmMenuVentaVistaPrevia.grid1.Cell(i, 4).Text = dtDetalleDelivery.Rows[i - 1][4].ToString().Trim();
                        frmMenuVentaVistaPrevia.grid1.Cell(i, 5).Text = dtDetalleDelivery.Rows[i - 1][5].ToString().Trim();
                        frmMenuVentaVistaPrevia.grid1.Cell(i, 8).Text = dtDetalleDelivery.Rows[i - 1][6].ToString().Trim();
                        frmMenuVentaVistaPrevia.grid1.Cell(i, 9).Text = dtDetalleDelivery.Rows[i - 1][7].ToString().Trim();
                        frmMenuVentaVistaPrevia.grid1.Cell(i, 10).Text = dtDetalleDelivery.Rows[i - 1][8].ToString().Trim();
                        frmMenuVentaVistaPrevia.grid1.Cell(i, 11).Text = dtDetalleDelivery.Rows[i - 1][9].ToString().Trim();
                        frmMenuVentaVistaPrevia.grid1.Cell(i, 12).Text = dtDetalleDelivery.Rows[i - 1][10].ToString().Trim();
                        frmMenuVentaVistaPrevia.grid1.Row(i).AutoFit();
                    }
                }

                this.Text = "Delivery - " + varNombre + " - " + varDireccion;
            }

            //cargar las sodas que no necesitan calcular el stock
            dtProdSodas = FacturarC.productosNroSodas(true);
        }

        private void button5_Click(object sender, EventArgs e)
        {
            this.Enabled = true;
        }

        public void button8_Click(object sender, EventArgs e)
        {
            // Runs only once the current sale is concluded; otherwise the click does nothing.
            if (Facturar.VentaConcluida == true)//valor establecido para cuando se concluya la venta
            {
                //creamos una instancia boton para marcar el click en el 
                //boton de la categoria refrescos
                sender = btn_1; //mandamos instancia del primer boton (Refrescos)
                // Rows = 1 leaves only the fixed header row, which empties the order before the
                // totals are recomputed from it.
                grid1.Rows = 1;
                ApareceBotones();
                ArmaMenuSecundario(((Button)sender).Tag.ToString());

                // The secondary menu has 25 buttons (btn_6 to btn_30), so paging is needed only
                // above 25 products.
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
                FinalizandoVenta = true;
                ExisteInsumosFaltantes = false;
                InsumosFaltantes = new string[100];
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                // Bs.Text carries the group separators of the ##,##0.00 format (1234.5 shows as
                // 1,234.50 where the group separator is a comma), so it goes through QuitarComas
                // before Numalet turns it into words.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
            }
        }

        private void button88_Click(object sender, EventArgs e)
        {
            if (Facturar.rows > 1 && Facturar.num5 >= Facturar.Total_Netooo)
            {
                grid1.Rows = 1;
                if (TipoDouble(Bs.Text) <= Vales.ValorVale)
                {
                    grid1.Rows = 1;
                }
            }
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            int Fila = -1;
            Fila = int.Parse(this.grid1.ActiveCell.Row.ToString());
            this.grid1.Cell(Fila, 3).WrapText = true;

            //obtenemos el codigo del producto
            string cod = grid1.Cell(Fila, 1).Text;
            //con el codigo obtenemos el nombre del producto
            System.Data.DataTable dt = Menu3.ConsultaProductos(cod);

            // Column 3 is reset to the bare product name before the extras are appended, so
            // accepting the extras window again on the same row does not stack earlier extras onto
            // the description. Rows[0] throws if the code is not found.
            grid1.Cell(Fila, 3).Text = dt.Rows[0][0].ToString();

            if (frmAgregados.txt1.Text != "")
            {
                grid1.Cell(Fila, 3).Text = grid1.Cell(Fila, 3).Text + " - " + ConvierteCadena(frmAgregados.txt1.Text);
                grid1.Cell(Fila, 8).Text = frmAgregados.ConvierteBarraBaja(frmAgregados.txt1global);
            }
            else
            {
                // Columns 8 and 9 are cleared when their box is empty, so a row edited a second
                // time does not keep its old extras.
                grid1.Cell(Fila, 8).Text = "";
            }
            if (frmAgregados.txt2.Text != "")
            {
                grid1.Cell(Fila, 3).Text = grid1.Cell(Fila, 3).Text + " - " + ConvierteCadena(frmAgregados.txt2.Text);
                grid1.Cell(Fila, 9).Text = frmAgregados.ConvierteBarraBaja(frmAgregados.txt2global);
            }
            else
            {
                grid1.Cell(Fila, 9).Text = "";
            }
            if (frmAgregados.algomas.Text != "")
            {
                grid1.Cell(Fila, 3).Text = grid1.Cell(Fila, 3).Text + " - " + frmAgregados.algomas.Text;
                grid1.Cell(Fila, 12).Text = frmAgregados.algomas.Text;
            }
            //Campo Oculto de los Extras
            if (frmAgregados.txt3.Text != "")
            {
                SeparaExtras(frmAgregados.txt3.Text);
                // The loop reads indices 1 to contCompleto - 1 of Cantidad and Nombre as
                // SeparaExtras leaves them. Each extra is added Cantidad[r] times. A name with no
                // product code is skipped without a message.
                for (int r = 1; r <= (contCompleto - 1); r++)
                {
                    for (int rr = 1; rr <= int.Parse(Cantidad[r]); rr++)
                    {
                        System.Data.DataTable dtProductos = Menu3.ObtieneCodigodeProducto(Nombre[r]);
                        if (dtProductos.Rows.Count > 0)
                        {
                            ArmaGrillaVentaExtras(dtProductos.Rows[0][0].ToString());
                        }
                    }
                }
            }
            this.grid1.Row(Fila).AutoFit();
            this.grid1.Refresh();
            
            // frmAgregados is closed only after all of its boxes have been read.
            frmAgregados.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (varDelivery)
            {
                // Only the exact texts "" and "0." are refused here, and 9999 is the highest
                // quantity accepted. The delivery branch sets the quantity without any ingredient
                // stock check.
                if (frmCalculadora.txtnumeros.Text != "" && frmCalculadora.txtnumeros.Text!="0.")
                {
                    if (Funciones.TipoDouble(frmCalculadora.txtnumeros.Text) <= 9999)
                    {
                        int Fila = -1;
                        Fila = int.Parse(this.grid1.ActiveCell.Row.ToString());

                        // Rows whose column 15 equals comboEspecialnivel2 are special-combo items
                        // and are checked against columns 14 and 16. The message shows
                        // cantidadItemComboEspecial as validarCantidadComboEspecial leaves it.
                        if (grid1.Cell(Fila, 15).Text == comboEspecialnivel2)
                        {
                            if (!validarCantidadComboEspecial(grid1.Cell(Fila, 14).Text, grid1.Cell(Fila, 16).Text, Convert.ToDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(Fila, 1).Text))
                            {
                                MessageBox.Show("La cantidad no debe ser superior a: "+ cantidadItemComboEspecial);
                                return;
                            }
                        }

                        grid1.Cell(Fila, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");
                        //PrecioOriginal
                        string NumeroINSUMO = grid1.Cell(Fila, 4).Text;
                        double Cantida = TipoDouble(frmCalculadora.txtnumeros.Text);
                        // Column 4 holds the unit price and column 5 the line total: 12.50 with a
                        // quantity of 3 gives 37.50. The total, ICE and amount in words are then
                        // rebuilt from the whole grid.
                        double ResultadoInsumo = TipoDouble(NumeroINSUMO) * Cantida;
                        grid1.Cell(Fila, 5).Text = ResultadoInsumo.ToString("##,##0.00");
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                        FuncionRecalculo();
                        frmMenuVentaVistaPrevia.Enabled = true;
                        frmCalculadora.Close();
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
                if (frmCalculadora.txtnumeros.Text != "" && frmCalculadora.txtnumeros.Text != "0.")
                {
                    if (Funciones.TipoDouble(frmCalculadora.txtnumeros.Text) <= 9999)
                    {
                        int Fila = -1;
                        Fila = int.Parse(this.grid1.ActiveCell.Row.ToString());
                        //VERIFICAMOS QUE TENGA INSUMOS //Caso de la FACTURACION CONVENCIONAL
                        System.Data.DataTable dt = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(Fila, 2).Text), grid1.Cell(Fila, 1).Text);
                        if (dt.Rows.Count > 0)
                        {
                            // Before the new quantity is checked, the row's current quantity
                            // (column 2) is passed to IncrementainsumosdeStockInsumoSaldoActual
                            // for the same product. If that returns false the handler ends here,
                            // with the calculator still open and the row unchanged.
                            bool insumos = Menu3.IncrementainsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(Fila, 2).Text), grid1.Cell(Fila, 1).Text);
                            if (insumos == false)
                            {
                                return;
                            }
                        }
                        System.Data.DataTable dt2 = Menu3.ObtieneInsumosNecesarios(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(Fila, 1).Text, CodSuc);
                        // A non-empty result means the new quantity can be covered for this branch
                        // (CodSuc). Otherwise the largest amount that can be covered is worked out
                        // below.
                        if (dt2.Rows.Count > 0)//Necesita tener insumos o se le acabaron los insumos
                        {
                            if (grid1.Cell(Fila, 15).Text == comboEspecialnivel2)
                            {
                                if (!validarCantidadComboEspecial(grid1.Cell(Fila, 14).Text, grid1.Cell(Fila, 16).Text
                                    ,Convert.ToDouble(frmCalculadora.txtnumeros.Text),grid1.Cell(Fila,1).Text))
                                {
                                    MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
                                    if (dt.Rows.Count > 0) Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(Fila, 2).Text), grid1.Cell(Fila, 1).Text);
                                    return;
                                }
                            }


                            grid1.Cell(Fila, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");
                           
                            frmCalculadora.quitarEventos();
                            //PrecioOriginal
                            string NumeroINSUMO = grid1.Cell(Fila, 4).Text;
                            double Cantida = TipoDouble(frmCalculadora.txtnumeros.Text);
                            double ResultadoInsumo = TipoDouble(NumeroINSUMO) * Cantida;
                            grid1.Cell(Fila, 5).Text = ResultadoInsumo.ToString("##,##0.00");
                            Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                            Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                            Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                            Literal.Text = Literalbs.ToUpper();
                            FuncionRecalculo();
                            System.Data.DataTable dt3 = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(Fila, 1).Text);
                            frmCalculadora.Close();
                        }
                        else//No tiene Isumos o no tiene suficientes(Evaluamos)
                        {
                            //Preguntar Cantidad de envasados Max De la gaseosa
                            double CantidadAEliminar = 0;
                            double TotalCondicion = Convert.ToDouble(frmCalculadora.txtnumeros.Text);
                            // The stock probe steps through whole units and ends on the exact
                            // amount. For 3.5, LimiteFor is 4 and the amounts tried are 1, 2, 3
                            // and then 3.5 (TotalCondicion). CantidadAEliminar keeps the last
                            // amount that returned rows. The loop stops at the first amount that
                            // returns none, so CantidadAEliminar stays 0 when even one unit cannot
                            // be covered.
                            int LimiteFor = Convert.ToInt32(System.Math.Ceiling(Convert.ToDecimal(frmCalculadora.txtnumeros.Text)).ToString());
                            for (int i = 1; i <= LimiteFor; i++)
                            {
                                double variable = Convert.ToDouble(i);
                                if (i == LimiteFor)
                                {
                                    variable = TotalCondicion;
                                    dt2 = Menu3.ObtieneInsumosNecesarios(variable, grid1.Cell(Fila, 1).Text, CodSuc);
                                    if (dt2.Rows.Count > 0)
                                    {
                                        CantidadAEliminar = variable;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    dt2 = Menu3.ObtieneInsumosNecesarios(variable, grid1.Cell(Fila, 1).Text, CodSuc);
                                    if (dt2.Rows.Count > 0)
                                    {
                                        CantidadAEliminar = variable;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }//fin del for
                            // The answer defaults to Yes, so when WL_SALDOINSUMO is false the sale
                            // goes ahead with the full quantity without asking.
                            DialogResult dialogResult = DialogResult.Yes;

                            bool mostrarMensaje=Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));

                            if (mostrarMensaje)
                            {
                                dialogResult = MessageBox.Show("La cantidad maxima disponible en stock es de " + CantidadAEliminar.ToString()
                                + "\n¿Desea Continuar con la venta de todas formas?",
                                "Insumos Insuficientes", Funciones.BotonesG);
                            }

                            if (dialogResult == DialogResult.Yes)
                            {
                                if (grid1.Cell(Fila, 15).Text == comboEspecialnivel2)
                                {
                                    if (!validarCantidadComboEspecial(grid1.Cell(Fila, 14).Text, grid1.Cell(Fila, 16).Text
                                    , Convert.ToDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(Fila, 1).Text))
                                    {
                                        MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
                                        if (dt.Rows.Count > 0) Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(Fila, 2).Text), grid1.Cell(Fila, 1).Text);
                                        return;
                                    }
                                }


                                grid1.Cell(Fila, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");
                                frmCalculadora.quitarEventos();
                                //PrecioOriginal
                                string NumeroINSUMO = grid1.Cell(Fila, 4).Text;
                                double Cantida = TipoDouble(frmCalculadora.txtnumeros.Text);
                                double ResultadoInsumo = TipoDouble(NumeroINSUMO) * Cantida;
                                grid1.Cell(Fila, 5).Text = ResultadoInsumo.ToString("##,##0.00");
                                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                                Literal.Text = Literalbs.ToUpper();
                                FuncionRecalculo();
                                System.Data.DataTable dt3 = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(Fila, 1).Text);
                                frmCalculadora.Close();
                            }
                            else
                            {
                                // On No the quantity is left as it was. This call uses the active
                                // row Fila.
                                int Fila2 = Fila;
                                System.Data.DataTable dt3 = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(Fila2, 2).Text), grid1.Cell(Fila2, 1).Text);
                            }
                        }

                        //Llenamos el Grid de prodcutos con los acumulados llenos
                        InsertaProductosAcumulados();
                        frmMenuVentaVistaPrevia.Enabled = true;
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

        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones();
            ApareceBotones2();
            ArmaMenuPrincipal("0");

            if (trackBar1.Value == trackBar1.Value)
            {
                ConstruccionMenuPrincipal();
            }
            DesapareceBotones2();
        }

        public void Button_Click1(object sender, EventArgs e)
        {
            // Every category's highlight is cleared before the clicked one turns yellow, so only
            // one stays marked.
            LimpiaColorBotones();
            lblProducto1.Text = ((Button)sender).Text;
            ((Button)sender).BackColor = Color.Yellow;
            
            // If both combo panels are open, they are closed through the exit button's own
            // handler; otherwise only the combo panel is hidden.
            if (gbxComboEspecial.Visible && gbxCombo.Visible)
                bsalircombo.PerformClick();
            else
                gbxCombo.Visible = false;

            HabilitaBotonesFactura();

            // Every category button needs a Tag, because a null Tag throws here. The static
            // EsHamburguesa flag follows tag "02".
            if (((Button)sender).Tag.ToString() == "02")
                EsHamburguesa = true;
            else
                EsHamburguesa = false;

            trackBar2.Value = trackBar2.Maximum;
            // trackBar2 runs reversed: the page is Maximum - Value + 1, so setting Value to
            // Maximum first always gives page 1. With Maximum 3, Value 3 is page 1 and Value 1 is
            // page 3.
            TrackBar = trackBar2.Maximum - trackBar2.Value + 1;
            ApareceBotones();
            ArmaMenuSecundario(((Button)sender).Tag.ToString());

            // The maximum is recalculated only after the new product list is built. Value is then
            // put back to Maximum so the new list also starts on page 1.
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
            HabilitaBotonesSecundario();
        }
    }
}
