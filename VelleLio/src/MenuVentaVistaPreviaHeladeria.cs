/*
 * Runs a point-of-sale screen. It loads billing dosificaciones and configuration, pages category
 * and product buttons with track bars, and keeps the current sale in grid1: column 1 holds the
 * product code, 2 the quantity, 3 the description, 4 the unit price, 5 the line subtotal and 19
 * the ICE amount. Each change to a line recomputes the Bs and Ice totals and spells the Bs total
 * into Literal. Quantity and add-on edits are read from the open Calculadora and Agregados forms
 * held in static fields, and other static fields carry sale and delivery data between forms. In
 * delivery mode the load first fills the grid from stored delivery products.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Threading;
using CommonClass;
using BusinessLogic;
using Microsoft.PointOfService;
using VelleLio.Reportes;


namespace VelleLio
{
    public partial class MenuVentaVistaPreviaHeladeria : Form
    {
        /// <summary>
        /// Set true by button8_Click once it has cleared the grid and rebuilt the product panel;
        /// being static, every form that reads it sees the same value.
        /// </summary>
        public static bool FinalizandoVenta;
        /// <summary>
        /// Filled on load from ObtieneDosificacionMEnuVentas for the branch code. The load closes
        /// the form when this comes back empty, and its first row supplies empresa.
        /// </summary>
        public static DataTable dtDosificaciones;
        public bool EliminaRegistro = false;
        public bool doscasos = false;
        public bool CancelaEliminacion = false;
        public static Cortesias frmCortesias;
        public static MenuVentaVistaPreviaHeladeria frmMenuVentaVistaPrevia;
        public static double ValorValeCopia;
        /// <summary>
        /// frmCalculadora and frmAgregados must point at open dialogs when button2_Click and
        /// btnAceptar_Click run, because those handlers read the dialogs' text boxes and then close
        /// them.
        /// </summary>
        public static Calculadora frmCalculadora;
        public static Agregados frmAgregados;
        public static SiNo frmSiNo;
        public FlexCell.Grid GridVales = new FlexCell.Grid();
        public static bool EsHamburguesa;
        public static bool BanderitaDelivery;
        public static bool CajeroVendeDelivery;
        public static string Cod_ClienteValeProducto;
        public static int NumeroPedidoDelivery;
        public static string NumComandaDelivery;
        CuentasporCobrar frmCxC;
        DatosValeProducto frmDatosValeProd;
        BusinessLogic.SucursalesControlador succontrol;
        public static string NombreClienteCxC;
        public static string DocumentoNombreClienteCxC;
        public static double TotalaPagar;
        PostPago frmPostPago;
        Vales frmVales;
        public static bool EsValeValor;
        private bool TipoVale;
        private bool MasOpciones;
        private string CodRef;
        private string CodVale;
        public static bool LocalLLevar;
        public FlexCell.Grid GrillaVales;
        /// <summary>
        /// Arrays of 150 slots paired with contador; the load reads contador after
        /// ArmaMenuPrincipal to decide whether trackBar1 is shown.
        /// </summary>
        Bitmap[] imagen = new Bitmap[150];
        string[] nombre = new string[150], hijo = new string[150];
        int contador = 0;

        public int NumComanda;

        public static string varCodigo, varNombre, varCI;
        public static string varNIT, varRazonSocial;
        public static string varCostoEnvio, varTelefono;
        public static string varDireccion, varTransporte;
        public static int varNDireccion;
        public static string varNumAutorizacion;
        public static double varNumFactura;
        public static string varZona, varCalle;
        public static bool varConCosto;
        public static bool EsParaDespuesElPedidoDelivery;
        public static bool EsFacturaManual;
        public static bool ExisteInsumosFaltantes;
        public static bool varDelivery;
        public static string CodigoClienteVale;
        public static bool EsVale;
        BusinessLogic.MenuVentasControlador MenuVentas = new BusinessLogic.MenuVentasControlador();
        DosificacionesControlador Dosif = new DosificacionesControlador();
        /// <summary>
        /// These four values are converted once from Principal.ListaConfig when the form is
        /// constructed. CodSuc is the branch code passed to the dosification query and to the stock
        /// checks in button2_Click.
        /// </summary>
        private int wcoi = System.Convert.ToInt32(CommonClass.Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig));
        private string CodSuc = System.Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
        /// <summary>
        /// UsarICE decides on load whether the ICE title and the Ice total label are visible.
        /// </summary>
        private bool UsarICE = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_ICE", Principal.ListaConfig));
        private string CodUsuarioEventual = System.Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig));
        /// <summary>
        /// Second set of 150-slot arrays; contador2 is compared with 25 after ArmaMenuSecundario to
        /// decide whether trackBar2 is needed.
        /// </summary>
        Bitmap[] imagen2 = new Bitmap[150];
        string[] nombre2 = new string[150], hijo2 = new string[150];
        int contador2 = 0;

        Bitmap[] imagen3 = new Bitmap[150];
        string[] nombre3 = new string[150], hijo3 = new string[150];
        int contador3 = 0;

        Bitmap[] imagen4 = new Bitmap[150];
        string[] nombre4 = new string[150], hijo4 = new string[150];
        int contador4 = 0;

        /// <summary>
        /// Filled by SeparaExtras from the extras text. btnAceptar_Click reads Cantidad and Nombre
        /// only from index 1 up to contCompleto - 1, so slot 0 is not read there.
        /// </summary>
        private string[] Completo=new string[100];
        private string[] Cantidad = new string[100];
        private string[] Nombre = new string[100];
        private int contCompleto;
        private int TrackBar;
        private string Literalbs;
        ArrayControles<Button> btn;
        ArrayControles<Button> btnCombo;
        public static string[] InsumosFaltantes;
        public static int ContadorInsumosFaltantes;
        BusinessLogic.FacturarControlador FacControlador = new BusinessLogic.FacturarControlador();
        public DataTable dtProductosEmpresas = null;

        public int nroMesa = 0;

        public DataTable dtMesa = null;
        /// <summary>
        /// Takes the LineDisplay that Facturar holds at the moment this form is constructed.
        /// </summary>
        Microsoft.PointOfService.LineDisplay display = Facturar.display;
        DataTable dtProdSodas;
        BusinessLogic.TransferenciaControlador tran = new BusinessLogic.TransferenciaControlador();
        public static string codigoSubMenu;
        private bool ComboEspecial = false;
        private bool ComboNivel = false;
        private bool ComboSabor = false;

        private string comboEspecialnivel0 = "";
        private string comboEspecialnivel1 = "1";
        /// <summary>
        /// Grid column 15 is compared with comboEspecialnivel2; a line at that level has its new
        /// quantity checked by validarCantidadComboEspecial before any cell changes.
        /// </summary>
        private string comboEspecialnivel2 = "2";
        private string valorEquivalenciaDetalle1 = "1";
        private bool Estado;
        private string[] Numero;
        private string[] Texto;
        private int ContadorNumero;
        private int ContadorTexto;
        BusinessLogic.ClientesDeliveryControlador Cli = new BusinessLogic.ClientesDeliveryControlador();
        BusinessLogic.MenuVentasControlador Menu3 = new BusinessLogic.MenuVentasControlador();
        BusinessLogic.PostPagoControlador PostPagoC = new BusinessLogic.PostPagoControlador();
        BusinessLogic.FacturarControlador Menu2 = new BusinessLogic.FacturarControlador();
        BusinessLogic.ImpresorasControlador ImpresorasC = new BusinessLogic.ImpresorasControlador();
        BusinessLogic.FacturarControlador FacturarC = new BusinessLogic.FacturarControlador();
        BusinessLogic.ReservasyDeliveryControlador RyDControlador = new BusinessLogic.ReservasyDeliveryControlador();
        BusinessLogic.InicioFacturacionControlador IFacturacion = new BusinessLogic.InicioFacturacionControlador();
        BusinessLogic.HabilitacionCajerosControlador HabCajeroCOntrolador = new BusinessLogic.HabilitacionCajerosControlador();
        private String empresa = "";
        private bool swEmpresas = false;
        /// <summary>
        /// Server date and time taken once at construction; the load asks the server again for the
        /// clock labels.
        /// </summary>
        private DateTime FechaHoraServidor = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();
        private string idUsuario = Principal.idUsuarioPrincipal;
        private string Sucursal = System.Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
        private bool existenciaTurnoManana = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_EXIS_MANANA", Principal.ListaConfig));
        private bool precioDetalle = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_PRECIO_DET", Principal.ListaConfig));
        private bool PrecioMayoristaCantidadMayor = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_VTAUNIPREMAY", Principal.ListaConfig));

        /// <summary>
        /// The limit shown in the too-large-quantity message after validarCantidadComboEspecial
        /// returns false.
        /// </summary>
        private double cantidadItemComboEspecial = 0;
        private double cantidadItemComboSabores = 0;
        /// <summary>
        /// Overwritten on load from the TipoImpresora registry value.
        /// </summary>
        private bool impTermica = true;
        BusinessLogic.HabilitacionCajerosControlador HabControlador = new BusinessLogic.HabilitacionCajerosControlador();

        private System.ComponentModel.IContainer components = null;
        private Button btn_1;
        private TrackBar trackBar1;
        private Button btn_2;
        private Button btn_3;
        private Button btn_4;
        private Button btn_5;
        private Splitter splitter1;
        private GroupBox groupBox1;
        private Button button26;
        private Button ButtonExtras;
        public FlexCell.Grid grid1;
        private VelleLio.Reportes.CachedcrtZonas cachedcrtZonas1;
        private Button btn_46;
        private Button btn_14;
        private Button btn_13;
        private Button btn_12;
        private Button btn_10;
        private Button btn_9;
        private Button btn_8;
        private Button btn_7;
        private TrackBar trackBar2;
        private Splitter splitter2;
        private Button btn_11;
        private Button btn_6;
        private Button button1;
        private Button LOCAL;
        private Button btnCambiarDestino;
        private GroupBox groupBox2;
        private PictureBox pictureBox1;
        private Label Hora;
        private Label Fecha;
        private System.Windows.Forms.Timer timer1;
        public Label Bs;
        public Label label1;
        public Label Literal;
        public Label label2;
        public Label Saldo;
        public Label label3;
        public Button b6;
        public Button b5;
        private Button RetornaDelivery;
        public Button b1;
        public Button LLEVAR;
        private VelleLio.Reportes.CachedCrystalReport1 cachedCrystalReport11;
        private VelleLio.Reportes.CachedCrystalReport1 cachedCrystalReport12;
        private Button btn_15;
        private GroupBox gbxCombo;
        private TrackBar trackBar3;
        private Button btn_40;
        private Button btn_39;
        private Button btn_38;
        private Button btn_37;
        private Button btn_36;
        private Button btn_35;
        private Button btn_34;
        private Button btn_33;
        private Button btn_32;
        private Button btn_31;
        private Button btn_26;
        private Button btn_21;
        private Button btn_29;
        private Button btn_30;
        private Button btn_28;
        private Button btn_27;
        private Button btn_17;
        private Button btn_25;
        private Button btn_18;
        private Button btn_24;
        private Button btn_19;
        private Button btn_23;
        private Button btn_20;
        private Button btn_22;
        private Button btn_16;
        private Button bsalircombo;
        public Label lblProducto1;
        public Label lblProducto2;
        public Label lblCodigoPadre;
        private GroupBox gbxComboEspecial;
        private TrackBar trackBar4;
        private Button btn_45;
        private Button btn_44;
        private Button btn_43;
        private Button btn_42;
        private Button btn_41;
        public Label lblCodPadre2;
        private GroupBox gbxCantidadComboEspecial;
        private Label label12;
        private Button AceptarCantCombo;
        private TextBox txtCantComboEspecial;
        private GroupBox gbxCantidadMayorista;
        private Label label6;
        private Label label5;
        private TextBox txtCantUnitaria;
        private Button AceptarCantMayoris;
        private TextBox txtCantMayorista;
        public Label lblProductoDetalle;
        public Label lblCodigoProductoDetalle;
        public Label lblDetalle;
        public Label Ice;
        public Label lblTituloIce;

        /// <summary>
        /// Publishes the instance through the static frmMenuVentaVistaPrevia after the controls
        /// exist, so a newer instance replaces the reference to an older one.
        /// </summary>
        public MenuVentaVistaPreviaHeladeria()
        {
            InitializeComponent();
            frmMenuVentaVistaPrevia = this;
        }

        /// <summary>
        /// Order matters here: reference data and dosificaciones are loaded before
        /// dtDosificaciones.Rows[0] is read, the main-menu arrays are built before trackBar1 is
        /// sized, and ConstruyendoGrilla runs before btn_1_Click and the delivery preload write
        /// into grid1.
        /// </summary>
        private void MenuVentaVistaPrevia_Load(object sender, EventArgs e)
        {
            // The registry text is converted to an integer and then to bool, so any nonzero value
            // selects true.
            impTermica = System.Convert.ToBoolean(System.Convert.ToInt32(CommonClass.Funciones.leerRegedit("TipoImpresora")));

            DataTable Prodsempresas = IFacturacion.ObtieneProductosEmpresas();

            string codsuc = CodSuc;
            // Homologation and unit lists are stored on Principal's static fields.
            Principal.HomologacionUnidadDtos = Principal.FPrincipal.ObtenerHomologacionUnidad(true);
            Principal._ObtenerUnidadesConProductoDtos = Principal.FPrincipal.ObtenerUnidadesConProducto();
            Principal.HomologacionProductosDtos = Principal.FPrincipal.ObtenerHomologacionProducto();
            Principal.HomologacionUnidadDescripcionDtos = Principal.FPrincipal.ObtenerHomologacionUnidadDescripcion(true);

            dtDosificaciones = IFacturacion.ObtieneDosificacionMEnuVentas(codsuc);

            // With no dosification rows the form shows a message and closes; the return keeps the
            // later Rows[0] read for empresa from throwing.
            if (dtDosificaciones.Rows.Count < 1)
            { MessageBox.Show("Necesita registrar al menos una dosificacion para realizar la prueba de impresion"); this.Close(); return; }

            if (UsarICE == true)
            {
                lblTituloIce.Visible = true;
                Ice.Visible = true;
            }
            else
            {
                lblTituloIce.Visible = false;
                Ice.Visible = false;
            }

            // The Principal.tapaCaraMenu image is scaled to 455 by 459 pixels for the picture box.
            pictureBox1.Image = new Bitmap(Principal.tapaCaraMenu, 455, 459);
            // empresa comes from the first dosification row only, even when the query returns
            // several.
            empresa = dtDosificaciones.Rows[0]["EMPRESA"].ToString();


            DateTime hoy = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();
            this.Fecha.Text = hoy.ToLongDateString();
            this.Hora.Text = hoy.ToLongTimeString();

            // A fresh 100-slot list of missing supplies; button8_Click replaces it the same way
            // when a sale is reset.
            InsumosFaltantes = new string[100];

            // Marking the sale concluded lets button8_Click clear the grid the first time it is
            // pressed.
            Facturar.VentaConcluida = true;
            LocalLLevar = true;
            MasOpciones = true;
            btn = new ArrayControles<Button>("btn", this);
            ArmaMenuPrincipal("0");
            // trackBar1 is shown only when more than five main-menu entries were counted; its
            // maximum comes from Redondea over contador and 5, and the bar starts at 1.
            if (this.contador > 5)
            {
                this.trackBar1.Maximum = Redondea(contador, 5);
                this.trackBar1.Value = 1;
                this.trackBar1.Visible = true;
            }
            else
                this.trackBar1.Visible = false;
            // TrackBar starts at 1 before the main menu is drawn.
            this.TrackBar = 1;
            this.ConstruccionMenuPrincipal();
            this.DesapareceBotones2();
            this.ConstruyendoGrilla();
            this.asignarEventos();
            // The first category is opened by calling btn_1's handler directly with the load's own
            // sender and arguments.
            this.btn_1_Click(sender, e);
            this.HabilitacionFacturacion();
            ExisteInsumosFaltantes = false;
            // grid1 is locked, so its cell text changes through code rather than by typing into
            // the grid.
            grid1.Locked = true;

            //Para los Deliverys
            if (varDelivery)
            {
                this.btnCambiarDestino.Enabled = false;
                this.LLEVAR.Visible = true;
                this.LOCAL.Visible = false;
                LocalLLevar = false;
                this.gbxCombo.Visible = false;
                this.gbxComboEspecial.Visible = false;
                SubMenuVentas.SMVentas.Visible = false;
                this.RetornaDelivery.Visible = true;
                // Stored products are looked up by the delivery's authorization number and invoice
                // number.
                DataTable productos = Cli.ObtieneProductosDelivery(varNumAutorizacion, varNumFactura);
                if (productos.Rows.Count > 0)
                {
                    // Each data row's code (column 1) is added once per unit of its quantity
                    // (column 2) through ArmaGrillaVenta, and then grid row i is overwritten from
                    // the same data row, so grid row i is expected to be the line for data row i.
                    // A row with quantity 3 calls ArmaGrillaVenta three times before its cells are
                    // set.
                    for (int i = 1; i <= productos.Rows.Count; i++)
                    {
                        // int.Parse throws on an empty or fractional quantity, which would stop
                        // the load.
                        int cantidad = int.Parse(productos.Rows[i - 1][2].ToString());
                        for (int j = 1; j <= cantidad; j++)
                        {
                            this.ArmaGrillaVenta(productos.Rows[i - 1][1].ToString());
                        }
                        this.grid1.Cell(i, 3).Text = productos.Rows[i - 1][3].ToString().Trim();
                        this.grid1.Cell(i, 4).Text = productos.Rows[i - 1][4].ToString().Trim();
                        this.grid1.Cell(i, 5).Text = productos.Rows[i - 1][5].ToString().Trim();
                        // Data columns 6 to 10 land in grid columns 8 to 12; grid columns 6 and 7
                        // keep what ArmaGrillaVenta wrote.
                        this.grid1.Cell(i, 8).Text = productos.Rows[i - 1][6].ToString().Trim();
                        this.grid1.Cell(i, 9).Text = productos.Rows[i - 1][7].ToString().Trim();
                        this.grid1.Cell(i, 10).Text = productos.Rows[i - 1][8].ToString().Trim();
                        this.grid1.Cell(i, 11).Text = productos.Rows[i - 1][9].ToString().Trim();
                        this.grid1.Cell(i, 12).Text = productos.Rows[i - 1][10].ToString().Trim();
                        // Each row height is refitted to the text just written.
                        this.grid1.Row(i).AutoFit();
                    }
                }
                this.Text = "Delivery - " + varNombre + " - " + varDireccion;

            }

            // dtProdSodas is loaded last, after any delivery preload, from
            // productosNroSodas(true).
            dtProdSodas = FacturarC.productosNroSodas(true);
        }

        /// <summary>
        /// Re-enables the form; button2_Click does the same after a quantity is accepted.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            this.Enabled = true;
        }

        /// <summary>
        /// Starts a new sale only when Facturar.VentaConcluida is true; otherwise the click does
        /// nothing.
        /// </summary>
        public void button8_Click(object sender, EventArgs e)
        {
            if (Facturar.VentaConcluida == true)
            {
                // sender is replaced with btn_1, so the product panel is rebuilt from btn_1's Tag
                // whichever button raised the click.
                sender = this.btn_1;
                // Rows = 1 leaves only the header row, removing every sale line.
                grid1.Rows = 1;
                ApareceBotones();
                this.ArmaMenuSecundario(((Button)sender).Tag.ToString());
                // trackBar2 is shown only above 25 products and starts at its maximum, the same
                // convention Button_Click1 uses.
                if (this.contador2 > 25)
                {
                    this.trackBar2.Maximum = Redondea(contador2, 25);
                    this.trackBar2.Value = this.trackBar2.Maximum;
                    this.trackBar2.Visible = true;
                }
                else
                    this.trackBar2.Visible = false;
                this.ConstruccionMenuSecundario();
                DesapareceBotones();
                FinalizandoVenta = true;
                ExisteInsumosFaltantes = false;
                InsumosFaltantes = new string[100];
                // With the grid emptied these totals become 0.00. Bs sums column 5 and Ice column
                // 19, and QuitarComas is applied to the formatted text before Numalet.ToCardinal
                // spells the amount, which is then shown in upper case.
                this.Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                this.Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(this.Bs.Text));
                Literal.Text = Literalbs.ToUpper();
            }
        }

        /// <summary>
        /// Clears the sale grid when Facturar.rows is above 1 and Facturar.num5 is at least
        /// Facturar.Total_Netooo; the inner comparison with Vales.ValorVale leads to the same Rows
        /// = 1.
        /// </summary>
        private void button88_Click(object sender, EventArgs e)
        {

            if (Facturar.rows > 1 & Facturar.num5 >= Facturar.Total_Netooo)
            {
                grid1.Rows = 1;
                if (TipoDouble(Bs.Text) <= Vales.ValorVale)
                    grid1.Rows = 1;
            }

        }

        /// <summary>
        /// Applies the choices of the open Agregados form to the active grid row, then adds one
        /// extra sale line for each unit of each extra.
        /// </summary>
        private void btnAceptar_Click(object sender, EventArgs e)
        {
            int fila = int.Parse(grid1.ActiveCell.Row.ToString());

            grid1.Cell(fila, 3).WrapText = true;
            string codigo = grid1.Cell(fila, 1).Text;
            // Reloading the base description first means a repeated accept starts from the
            // product's own text instead of stacking earlier add-on suffixes; dt.Rows[0] requires
            // the code to exist.
            DataTable dt = Menu3.ConsultaProductosHeladeria(codigo);
            grid1.Cell(fila, 3).Text = dt.Rows[0][0].ToString();


            // Each filled add-on box appends " - " and its ConvierteCadena text to the
            // description, so base text A with both boxes filled reads "A - x - y". The
            // ConvierteBarraBaja forms go to columns 8 and 9, which are cleared when their box is
            // empty.
            if (frmAgregados.txt1.Text != "")
            {
                grid1.Cell(fila, 3).Text = grid1.Cell(fila, 3).Text + " - " + ConvierteCadena(frmAgregados.txt1.Text);
                grid1.Cell(fila, 8).Text = frmAgregados.ConvierteBarraBaja(frmAgregados.txt1global);
            }
            else
            {
                grid1.Cell(fila, 8).Text = "";
            }
            if (frmAgregados.txt2.Text != "")
            {
                grid1.Cell(fila, 3).Text = grid1.Cell(fila, 3).Text + " - " + ConvierteCadena(frmAgregados.txt2.Text);
                grid1.Cell(fila, 9).Text = frmAgregados.ConvierteBarraBaja(frmAgregados.txt2global);
            }
            else
            {
                grid1.Cell(fila, 9).Text = "";
            }
            // algomas text is appended to the description as entered and also stored in column 12.
            if (frmAgregados.algomas.Text != "")
            {
                grid1.Cell(fila, 3).Text = grid1.Cell(fila, 3).Text + " - " + frmAgregados.algomas.Text;
                grid1.Cell(fila, 12).Text = frmAgregados.algomas.Text;
            }

            if (frmAgregados.txt3.Text != "")
            {
                // SeparaExtras fills Cantidad and Nombre, and entries 1 to contCompleto - 1 are
                // used; with contCompleto 3, entries 1 and 2 are read. An entry with quantity 2
                // calls ArmaGrillaVentaExtras twice, and a name with no product code adds nothing.
                SeparaExtras(frmAgregados.txt3.Text);
                for (int j = 1; j <= contCompleto - 1; j++)
                {
                    for (int k = 1; k <= int.Parse(Cantidad[j]); k++)
                    {
                        // The code lookup is repeated for every unit of the same extra.
                        DataTable datos = Menu3.ObtieneCodigodeProducto(Nombre[j]);
                        if (datos.Rows.Count > 0)
                        {
                            ArmaGrillaVentaExtras(datos.Rows[0][0].ToString());
                        }
                    }
                }
            }



            // The row height is refitted after the description grew, and only then is the dialog
            // closed.
            grid1.Row(fila).AutoFit();
            grid1.Refresh();
            frmAgregados.Close();


        }

        /// <summary>
        /// Handles the quantity typed in the calculator for the active row. Delivery sales only
        /// validate and reprice; other sales also move supply stock for the old and new quantities
        /// and may ask before selling beyond stock.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (varDelivery)
            {
                // Accepted quantities are non-empty, not the text "0.", and at most 9999.
                if (frmCalculadora.txtnumeros.Text != "" && frmCalculadora.txtnumeros.Text != "0.")
                {
                    if (CommonClass.Funciones.TipoDouble(frmCalculadora.txtnumeros.Text) <= 9999)
                    {

                        int fila = int.Parse(grid1.ActiveCell.Row.ToString());

                        // validarCantidadComboEspecial receives columns 14 and 16, the new
                        // quantity and the code; a false result stops the handler before any cell
                        // changes.
                        if (grid1.Cell(fila, 15).Text == comboEspecialnivel2)
                        {
                            if (!validarCantidadComboEspecial(grid1.Cell(fila, 14).Text, grid1.Cell(fila, 16).Text, Convert.ToDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(fila, 1).Text))
                            {
                                MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
                                return;
                            }
                        }



                        // The quantity is written with two decimals and the subtotal is unit price
                        // times quantity: price 12.50 and quantity 3 give 37.50 in column 5.
                        grid1.Cell(fila, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");
                        //Tomando el valor de la celda de Precio Unitario
                        string cadena = grid1.Cell(fila, 4).Text;
                        //Tomando el valor de la celda de Cantidad
                        Double numero = TipoDouble(frmCalculadora.txtnumeros.Text);
                        //Multiplicando la Cantidad por el Precio Unitario
                        Double resultado = TipoDouble(cadena) * numero;
                        grid1.Cell(fila, 5).Text = resultado.ToString("##,##0.00");
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                        // FuncionRecalculo runs after the totals are set, and the calculator
                        // closes only on success so the user can retype after an error.
                        FuncionRecalculo();
                        this.Enabled = true;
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
                    if (CommonClass.Funciones.TipoDouble(frmCalculadora.txtnumeros.Text) <= 9999)
                    {
                        int fila = int.Parse(grid1.ActiveCell.Row.ToString());

                        // Before the new quantity is checked, the supplies for the current
                        // quantity in column 2 are queried; when rows come back,
                        // IncrementainsumosdeStockInsumoSaldoActual is called with that old
                        // quantity, and a false result ends the handler with nothing changed.
                        DataTable datos2 = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(fila, 2).Text), grid1.Cell(fila, 1).Text);
                        if (datos2.Rows.Count > 0)
                        {
                            bool IncremStock = Menu3.IncrementainsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(fila, 2).Text), grid1.Cell(fila, 1).Text);
                            if (!IncremStock)
                                return;
                        }

                        // Rows from ObtieneInsumosNecesarios for the new quantity and branch mean
                        // the full amount is sold directly.
                        DataTable datos = Menu3.ObtieneInsumosNecesarios(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(fila, 1).Text,CodSuc);
                        if (datos.Rows.Count > 0)
                        {
                            if (grid1.Cell(fila, 15).Text == comboEspecialnivel2)
                            {
                                if (!validarCantidadComboEspecial(grid1.Cell(fila, 14).Text, grid1.Cell(fila, 16).Text, Convert.ToDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(fila, 1).Text))
                                {
                                    MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
                                    // On combo failure DisminuyeinsumosdeStockInsumoSaldoActual is
                                    // called with the same old quantity and code as the earlier
                                    // Incrementa call, and only when that call was made.
                                    if (datos2.Rows.Count > 0) Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(fila, 2).Text), grid1.Cell(fila, 1).Text);
                                    return;
                                }
                            }


                            grid1.Cell(fila, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");
                            frmCalculadora.quitarEventos();
                            //Tomando el valor de la celda de Precio Unitario
                            string cadena = grid1.Cell(fila, 4).Text;
                            //Tomando el valor de la celda de Cantidad
                            Double numero = TipoDouble(frmCalculadora.txtnumeros.Text);
                            //Multiplicando la Cantidad por el Precio Unitario
                            Double resultado = TipoDouble(cadena) * numero;
                            grid1.Cell(fila, 5).Text = resultado.ToString("##,##0.00");
                            Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                            Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                            Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                            Literal.Text = Literalbs.ToUpper();
                            FuncionRecalculo();
                            DataTable datos3 = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(fila, 1).Text);
                            frmCalculadora.Close();

                        }
                        else
                        {
                            // There is not enough stock for the full amount, so probe upward one
                            // unit at a time. The last probe is the full amount cantidadFloat.
                            // For 3.5 the probes are 1, 2, 3 and then 3.5; for 3 they are 1, 2
                            // and then 3. cantidadMaxima keeps the last probe that had stock,
                            // and the loop stops at the first one that has none.
                            double cantidadMaxima = 0;
                            double cantidadFloat = Convert.ToDouble(frmCalculadora.txtnumeros.Text);
                            // The quantity is rounded up through decimal, so 3.5 gives 4 and 3
                            // stays 3; the final probe index therefore always tests the full typed
                            // amount.
                            int cantidadEntera = Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(frmCalculadora.txtnumeros.Text)).ToString());
                            for (int i = 1; i <= cantidadEntera; i++)
                            {
                                double cantidadTemporal = Convert.ToDouble(i);
                                if (i == cantidadEntera)
                                {
                                    cantidadTemporal = cantidadFloat;
                                    datos = Menu3.ObtieneInsumosNecesarios(cantidadTemporal, grid1.Cell(fila, 1).Text, CodSuc);
                                    if (datos.Rows.Count > 0)
                                    {
                                        cantidadMaxima = cantidadTemporal;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    datos = Menu3.ObtieneInsumosNecesarios(cantidadTemporal, grid1.Cell(fila, 1).Text, CodSuc);
                                    if (datos.Rows.Count > 0)
                                    {
                                        cantidadMaxima = cantidadTemporal;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                            // result defaults to Yes, so with WL_SALDOINSUMO false the sale goes
                            // on without asking. With it true the user sees cantidadMaxima, for
                            // example 2 when 3.5 was typed and the probe at 3 found no stock, and
                            // may decline.
                            DialogResult result = System.Windows.Forms.DialogResult.Yes;
                            bool varSaldoInsumo = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (varSaldoInsumo)
                            {
                                result = MessageBox.Show("La cantidad maxima disponible en stock es de " + cantidadMaxima.ToString() + "\n¿Desea Continuar con la venta de todas formas?",
                                                                          "Insumos Insuficientes",
                                                                          CommonClass.Funciones.BotonesG);
                            }

                            // Continuing writes the full requested quantity, not cantidadMaxima,
                            // and repeats the combo check and repricing of the direct path.
                            if (result == System.Windows.Forms.DialogResult.Yes)
                            {
                                if (grid1.Cell(fila, 15).Text == comboEspecialnivel2)
                                {
                                    if (!validarCantidadComboEspecial(grid1.Cell(fila, 14).Text, grid1.Cell(fila, 16).Text, Convert.ToDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(fila, 1).Text))
                                    {
                                        MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
                                        if (datos2.Rows.Count > 0) Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(fila, 2).Text), grid1.Cell(fila, 1).Text);
                                        return;
                                    }
                                }


                                grid1.Cell(fila, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");
                                frmCalculadora.quitarEventos();
                                //Tomando el valor de la celda de Precio Unitario
                                string cadena = grid1.Cell(fila, 4).Text;
                                //Tomando el valor de la celda de Cantidad
                                Double numero = TipoDouble(frmCalculadora.txtnumeros.Text);
                                //Multiplicando la Cantidad por el Precio Unitario
                                Double resultado = TipoDouble(cadena) * numero;
                                grid1.Cell(fila, 5).Text = resultado.ToString("##,##0.00");
                                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                                Literal.Text = Literalbs.ToUpper();
                                FuncionRecalculo();
                                DataTable datos3 = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(fila, 1).Text);
                                frmCalculadora.Close();
                            }
                            else
                            {
                                // When the user declines, the row's quantity cell is left
                                // unchanged and the calculator is not closed here.
                                int numfilatemporal = fila;
                                DataTable datosTemporal = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(numfilatemporal, 2).Text), grid1.Cell(numfilatemporal, 1).Text);
                            }
                        }
                        // InsertaProductosAcumulados and re-enabling the form run at the end of
                        // every non-delivery path that was not ended by a return, including a
                        // declined shortage.
                        InsertaProductosAcumulados();
                        this.Enabled = true;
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
        /// Redraws the main-menu buttons after trackBar1 moves: colors are cleared, the buttons are
        /// shown, the main menu is reloaded from "0" and rebuilt, and DesapareceBotones2 runs last.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones();
            ApareceBotones2();
            this.ArmaMenuPrincipal("0");
            if (this.trackBar1.Value == this.trackBar1.Value)
            {
                this.ConstruccionMenuPrincipal();
            }
            DesapareceBotones2();
        }

        /// <summary>
        /// Opens a category: the pressed button turns yellow after the colors are reset, and its
        /// text goes to lblProducto1.
        /// </summary>
        public void Button_Click1(object sender, EventArgs e)
        {
            LimpiaColorBotones();
            lblProducto1.Text = ((Button)sender).Text;
            ((Button)sender).BackColor = Color.Yellow;
            // When both combo panels are showing, a click on bsalircombo is simulated to close
            // them; otherwise only gbxCombo is hidden.
            if (this.gbxComboEspecial.Visible == true && this.gbxCombo.Visible == true) this.bsalircombo.PerformClick();
            else
                this.gbxCombo.Visible = false;

            HabilitaBotonesFactura();

            // EsHamburguesa is true only for the category whose Tag is "02".
            if (((Button)sender).Tag.ToString() == "02")
                EsHamburguesa = true;
            else
                EsHamburguesa = false;
            // The bar is moved to its maximum, so TrackBar = Maximum - Value + 1 is always 1 here;
            // with Maximum 3 and Value 3 this gives 3 - 3 + 1 = 1. The bar's range is recomputed
            // below once contador2 is known.
            this.trackBar2.Value = this.trackBar2.Maximum;
            this.TrackBar = this.trackBar2.Maximum - this.trackBar2.Value + 1;
            ApareceBotones();
            this.ArmaMenuSecundario(((Button)sender).Tag.ToString());
            // Above 25 products the maximum comes from Redondea over contador2 and 25 and the bar
            // is set to it again; at 25 or fewer the bar is hidden.
            if (this.contador2 > 25)
            {
                this.trackBar2.Maximum = Redondea(this.contador2, 25);
                this.trackBar2.Value = this.trackBar2.Maximum;
                this.trackBar2.Visible = true;
            }
            else
                this.trackBar2.Visible = false;
            this.ConstruccionMenuSecundario();
            DesapareceBotones();
            HabilitaBotonesSecundario();
        }
    }
}
