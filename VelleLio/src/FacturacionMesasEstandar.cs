/*
 * Runs the table-service sales window: field initializers read configuration flags once per
 * instance, Load builds the menu buttons and the sale grid, and button handlers update grid lines
 * and totals. Grid1 is the sale: column 1 holds the product code, 2 the quantity, 3 the
 * description, 4 the unit price, 5 the line amount, 8, 9 and 12 extras text, 14 to 16 combo data
 * and 19 the ICE amount. After every quantity change the Bs and Ice labels are recomputed by
 * summing columns 5 and 19, and Literal shows the Bs total in words. Other forms share state with
 * this one through static fields, including the calculator, extras and prebilling forms, the
 * delivery customer data, and the static reference to this instance. Outside delivery, a quantity
 * change also calls the stock methods of MenuVentasControlador, first with the old quantity and
 * then with the new one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using BusinessLogic;
using CommonClass;
using FlexCell;
using Grid = FlexCell.Grid;
using Cell = FlexCell.Cell;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;
using Microsoft.PointOfService;
using System.Management;

namespace VelleLio
{
    /// <summary>
    /// Ventana de Facturacion
    /// </summary>
    public partial class FacturacionMesasEstandar : Form
    {
        #region Declaracion de variables
        /// <summary>
        /// Instancia de la clase ControlMesas llamada frmControlMesas
        /// <para>Atributo est&aacute;tico p&uacute;blico</para>
        /// </summary>
        public static ControlMesas frmControlMesas;
        /// <summary>
        /// Table, section, order and waiter values are static, so any code can read or set them
        /// through the class name without a reference to this form.
        /// </summary>
        public static int numMesa;
        public static int seccion;
        public static int NumComanda;
        public static int tarjetaGarzon;
        public static int mesa;
        public static double ValorValeCopia;
        public static double DescuentoValeQRCopia;
        public static bool BanderitaDelivery;
        public static bool CajeroVendeDelivery;
        public static string Cod_ClienteValeProducto;
        public static int NumeroPedidoDelivery;
        public static string NumComandaDelivery;
        BusinessLogic.SucursalesControlador succontrol;
        /// <summary>
        /// This initializer runs once, when the form is constructed, so the value is the server
        /// time at creation; Load reads the server time again for the date and time labels.
        /// </summary>
        DateTime FechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();
        /// <summary>
        /// fecha de referencia de la implementacion del sistema fiscal virtual
        /// </summary>
        private DateTime fechaImplementacionSFV;
        string PuntoV = "";
        string codPuntoVenta = "";
        string numHabilitacionCajero = "";
        DataTable dtDatosCajero = null;
        string actvidadEconomica = "";

        /// <summary>
        /// Used in Load to fetch the new dosage data for the branch in CodSuc.
        /// </summary>
        BusinessLogic.InicioFacturacionControlador IFacturacion = new BusinessLogic.InicioFacturacionControlador();
        /// <summary>
        /// Variable que muestra si se elimida o no el registro
        /// </summary>
        public bool EliminaRegistro = false;
        public bool doscasos = false;
        public bool CancelaEliminacion = false;
        //GridVale QR
        public FlexCell.Grid GridValesQR = new FlexCell.Grid();
        public DataTable GridValeVigente = null;
        public DataTable GridValeVigenteCodQR = null;
        public FlexCell.Grid GrillaValesQR = new Grid();
        MenuVentasControlador MenuVentas = new MenuVentasControlador();
        HabilitacionCajerosControlador HabCajero = new HabilitacionCajerosControlador();
        /// <summary>
        /// Variable que permite activar pagos por qr
        /// </summary>
        public bool PagoQR = false;
        /// <summary>
        /// Variable que contiene el producto encontrado por el qr
        /// </summary>
        public int IdProductoQR = 0;
        /// <summary>
        /// These configuration values are read once per form instance from Principal.ListaConfig,
        /// so a change to the configuration applies only to forms created later; Convert turns a
        /// null value into an empty string, false or 0 instead of throwing.
        /// </summary>
        string CodSuc = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
        bool UsarICE = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_ICE", Principal.ListaConfig));
        /// <summary>
        /// Variable que almacena si factura o no el tercero
        /// </summary>
        bool facturaTercero = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_FACT_TERCERO", Principal.ListaConfig));
        string CodUsuarioEventual = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig));
        /// <summary>
        /// Lista de productos del punto de venta
        /// </summary>
        public DataTable dtProductosEmpresas = null;
        /// <summary>
        /// Numero de la mesa
        /// </summary>
        public int nroMesa = 0;
        /// <summary>
        /// Datos de la mesa
        /// </summary>
        public DataTable dtMesa = null;
        /// <summary>
        /// Variable que habilita el descuento 3er. precio.
        /// </summary>
        bool HabilitaTercerPrecio = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_3ER_PRECIO", Principal.ListaConfig));
        /// <summary>
        /// Titulo de la empresa principal
        /// </summary>
        string empresaPrin = Convert.ToString(Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));
        /// <summary>
        /// Variable que habilita o deshabilita los productos para los precios por cantidad
        /// </summary>
        bool AllProdPrecioMayorista = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_ALL_3ERPREC", Principal.ListaConfig));
        /// <summary>
        /// Indica si la facturacion es por codigo QR
        /// </summary>
        public bool CodigoQR = false;
        /// <summary>
        /// Indica la cantidad por linea a facturar o venta
        /// </summary>
        public int cantidadQR = 1;
        /// <summary>
        /// Isntancia de la clase Facturar
        /// </summary>
        public static Facturar frmFac;
        /// <summary>
        /// Isntancia de la clase Cortesias
        /// </summary>
        public static Cortesias frmCortesias;
        /// <summary>
        /// Isntancia de la clase Cuentas por Cobrar
        /// </summary>
        CuentasporCobrar frmCxC;
        /// <summary>
        /// Nuevo objeto DataTable con productos por empresa
        /// </summary>
        public DataTable dtEmpresaproducto = new DataTable();
        public DataTable dtEmpresaProductoFactura;
        public DataTable dtPagoQrFactura;
        // instancia de las otross clases
        DatosValeProducto frmDatosValeProd;
        /// <summary>
        /// Instancia de la clase selectora
        /// </summary>
        public static SiNo frmSiNo;
        /// <summary>
        /// Instancia de la clase calculadora
        /// </summary>
        public static CalculadoraMesas frmCalculadoraMesas;
        /// <summary>
        /// Instancia de la clase agregar extras a la prenda
        /// </summary>
        public static Agregados frmAgregados;
        /// <summary>
        /// Instancia de la clase de prefacturacion
        /// </summary>
        public static FacturarMesas frmFacturarMesas;
        /// <summary>
        /// Display para cliente monitor
        /// </summary>
        LineDisplay display = Facturar.display;
        /// <summary>
        /// Used in Load to build the EMPRESA_PRODUCTO_FACTURA table that is stored in
        /// dtEmpresaProductoFactura.
        /// </summary>
        TransferenciaControlador tran = new TransferenciaControlador();
        bool ComboEspecial = false;
        bool ComboNivel = false;
        bool ComboSabor = false;
        string comboEspecialnivel0 = "";
        /// <summary>
        /// Level markers compared against grid column 15; a line whose column 15 equals
        /// comboEspecialnivel2 ("2") has its new quantity checked by validarCantidadComboEspecial
        /// before it is applied.
        /// </summary>
        string comboEspecialnivel1 = "1";
        string comboEspecialnivel2 = "2";
        string valorEquivalenciaDetalle1 = "1";
        /// <summary>
        /// variable que define el nombre del cliente para cuentas por cobrar
        /// </summary>
        public static string NombreClienteCxC;
        /// <summary>
        /// variable que define el nombre del cliente desde facturacion
        /// </summary>
        public static string DocumentoNombreClienteCxC;
        /// <summary>
        /// variable que define el total a apagar
        /// </summary>
        public static double TotalaPagar = 0;
        /// <summary>
        /// Instancia de la clase PostPago
        /// </summary>
        PostPago frmPostPago;
        /// <summary>
        /// Instancia de la clase ValesQR
        /// </summary>
        ValesQR frmValesQR;
        /// <summary>
        /// Controlador de la de la clase de Cliente Delivery
        /// </summary>
        BusinessLogic.ClientesDeliveryControlador Cli = new BusinessLogic.ClientesDeliveryControlador();
        /// <summary>
        /// variable que define si se tiene un vale valor en consumo
        /// </summary>
        public static bool EsValeValor = false;
        /// <summary>
        /// Instaniacion de la clase con funciones de la BD del sistema
        /// </summary>
        BusinessLogic.MenuVentasControlador Menu3 = new BusinessLogic.MenuVentasControlador();
        BusinessLogic.PostPagoControlador PostPagoC = new BusinessLogic.PostPagoControlador();
        /// <summary>
        /// Load sets this to true; a delivery sale sets it to false, hides LOCAL and shows the
        /// LLEVAR button.
        /// </summary>
        public static bool LocalLLevar = true;
        /// <summary>
        /// Instaniacion de la clase con funciones de la BD del sistema
        /// </summary>
        BusinessLogic.FacturarControlador Menu2 = new BusinessLogic.FacturarControlador();
        /// <summary>
        /// Instaniacion de la clase con funciones de la BD del sistema
        /// </summary>
        BusinessLogic.ImpresorasControlador ImpresorasC = new ImpresorasControlador();
        BusinessLogic.FacturarControlador FacturarC = new BusinessLogic.FacturarControlador();
        /// <summary>
        /// Instaniacion de la clase con funciones de la BD del sistema
        /// </summary>
        BusinessLogic.ReservasyDeliveryControlador RyDControlador = new BusinessLogic.ReservasyDeliveryControlador();
        private bool TipoVale = false;
        public static bool EsHamburguesa = false;
        /// <summary>
        /// Instaniacion de la clase con funciones de la BD del sistema
        /// </summary>
        BusinessLogic.InicioFacturacionControlador IFacturacionMesas = new BusinessLogic.InicioFacturacionControlador();
        /// <summary>
        /// Instaniacion de la clase con funciones de la BD del sistema
        /// </summary>
        BusinessLogic.HabilitacionCajerosControlador HabCajeroCOntrolador = new BusinessLogic.HabilitacionCajerosControlador();
        /// <summary>
        /// Instaniacion de la clase con funciones de la BD del sistema
        /// </summary>
        BusinessLogic.FacturarControlador FacControlador = new BusinessLogic.FacturarControlador();
        bool MasOpciones = false;
        /// <summary>
        /// almacena el numero de extras por funcion harcodeada
        /// </summary>
        public int nExtrasProducto = 0;
        string CodRef = "";
        string CodVale = "";

        /// <summary>
        /// Load and button8_Click allocate a fresh 100-slot array and clear ExisteInsumosFaltantes
        /// together, so a new sale never sees the missing items of an earlier one.
        /// </summary>
        public static string[] InsumosFaltantes;
        public static int ContadorInsumosFaltantes;
        public static bool ExisteInsumosFaltantes;
        //-------------arrays de imagenes para nivel 0
        private Bitmap[] imagen;        //habilitado para cargar 200 imagenes
        private string[] nombre;        //habilitado para cargar 200 nombres
        //-------------arrays de imagenes para nivel 1
        private string[] hijo;          //nivel slave
        /// <summary>
        /// Read right after ArmaMenuPrincipal("0") in Load; more than 5 entries turns on trackBar1
        /// paging in steps of five.
        /// </summary>
        private int contador;           //contador
        string empresa = "";            // empresa
        bool swEmpresas = false;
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
        public static bool EsFacturaManual = false;
        public static bool varDelivery;
        public static string CodigoClienteVale = "";
        /// <summary>
        /// Bnadera que almacena si la facturacion ingresa con un vale o no
        /// </summary>
        public static bool EsVale = false;

        private int cod_secccion = 0;
        private int cod_comanda = 0;
        private int cod_tarjeta =  0;
        private int cod_mesa = 0;
        string idUsuario = Principal.idUsuarioPrincipal;
        //-------------arrays de imagenes para nivel 2
        private Bitmap[] imagen2;       //habilitado para cargar 200 imagenes
        private string[] nombre2;       //habilitado para cargar 200 nombres
        private string[] hijo2;         //nivel slave
        /// <summary>
        /// Read after ArmaMenuSecundario in button8_Click; more than 25 entries turns on trackBar2
        /// paging in steps of twenty-five.
        /// </summary>
        private int contador2;          //contador
        //-------------arrays de imagenes para nivel 3
        private Bitmap[] imagen3;       //habilitado para cargar 200 imagenes
        private string[] nombre3;       //habilitado para cargar 200 nombres
        private string[] hijo3;         //nivel slave
        private int contador3;          //contador
        //--------------arrays de imagenes amtigua version
        private Bitmap[] imagen4;       //habilitado para cargar 200 imagenes
        private string[] nombre4;       //habilitado para cargar 200 nombres
        private string[] hijo4;         //nivel slave
        private int contador4;          //contador
        public static bool FinalizandoVenta;

        //----------cargar van
        private string[] Completo;      //Producto padre con los slaves y la info del producto
        private string[] Cantidad;      //Cantidad de slaves
        private string[] Nombre;        //Nombre del producto
        private int contCompleto;        //contador de nomore
        private int TrackBar = 1;        //varibale para trackbar
        /// <summary>
        /// Holds the Bs total spelled out by Numalet.ToCardinal; Literal shows it in upper case.
        /// </summary>
        private string Literalbs = "";
        /// <summary>
        /// Created in Load with the prefix "btn" and this form, before the menu is built.
        /// </summary>
        private ArrayControles<Button> btn;
        private ArrayControles<Button> btnCombo;
        System.Data.DataTable dtProdSodas = null;
        /// <summary>
        /// Almacena el codigo de la seccion
        /// </summary>
        public static string codigoSubMenu = "";
        /// <summary>
        /// button2_Click declares a local Estado for the WL_SALDOINSUMO flag, which hides this
        /// field inside that method.
        /// </summary>
        bool Estado = false;

        //para DLL Nemeros en literal
        private string[] Numero;
        private string[] Texto;
        private int ContadorNumero;
        private int ContadorTexto;
        /// <summary>
        /// almacena la cantidad de registros en el combo especial
        /// </summary>
        double cantidadItemComboEspecial = 0.0;
        /// <summary>
        /// almacena la cantidad de registros en el combo sabores
        /// </summary>
        double cantidadItemComboSabores = 0.0;

        string Sucursal = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
        /// <summary>
        /// Load compares this value with 221 and 232 to decide whether btVentaInstitucional is
        /// shown; a missing setting converts to 0 and keeps the button hidden.
        /// </summary>
        int wcoi = Convert.ToInt32(Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig));
        /// <summary>
        /// Definen si se cuenta o no el producto
        /// </summary>
        bool existenciaTurnoManana = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_EXIS_MANANA", Principal.ListaConfig));
        /// <summary>
        /// habilita la discriminacion entre detalle y unitario
        /// </summary>
        bool precioDetalle = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PRECIO_DET", Principal.ListaConfig));
        //Habilitar Precios por Cantidad (3_70_125)
        bool PrecioMayoristaCantidadMayor = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_VTAUNIPREMAY", Principal.ListaConfig));
        HabilitacionCajerosControlador HabControlador = new HabilitacionCajerosControlador();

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
        /// <summary>
        /// Public, so code outside this class can reach the sale lines; the column layout described
        /// at the top of the file holds for every line.
        /// </summary>
        public FlexCell.Grid grid1;
        private VelleLio.Reportes.CachedcrtZonas cachedcrtZonas1;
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
        public System.Windows.Forms.Button b2;
        private System.Windows.Forms.Label Hora;
        private System.Windows.Forms.Label Fecha;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Bs, Ice and Literal are recomputed together each time a quantity or the whole sale
        /// changes, so they always describe the same state of grid1.
        /// </summary>
        public System.Windows.Forms.Label Bs;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label Literal;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label Saldo;
        public System.Windows.Forms.Label label3;
        public System.Windows.Forms.Button b6;
        public System.Windows.Forms.Button b5;
        public System.Windows.Forms.Button b9;
        private System.Windows.Forms.Button RetornaDelivery;
        public System.Windows.Forms.Button b8;
        public System.Windows.Forms.Button b4;
        public System.Windows.Forms.Button b1;
        public System.Windows.Forms.Button b3;
        public System.Windows.Forms.Button b7;
        public System.Windows.Forms.Button LLEVAR;
        private System.Windows.Forms.Button OpcionAtencionMesas;
        private VelleLio.Reportes.CachedCrystalReport1 cachedCrystalReport11;
        private VelleLio.Reportes.CachedCrystalReport1 cachedCrystalReport12;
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
        public System.Windows.Forms.Button bCortesia;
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
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button bottoncerrar;
        public System.Windows.Forms.Label lbldescuento;
        public System.Windows.Forms.Label lblMontoDesc;
        public System.Windows.Forms.Button btVentaInstitucional;
        public System.Windows.Forms.Label lblSaldoDisponible;
        public System.Windows.Forms.Label lblSaldoInstitucional;
        #endregion

       
        #region Acciones Facturacion
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public FacturacionMesasEstandar()
        {
            // The controls must exist before anything else runs, because Load and the handlers use
            // them directly.
            InitializeComponent();
            // The static reference lets the calculator, extras and prebilling flows reach this
            // form; if a second instance is constructed, it replaces the first one here.
            frmFacturacionMesasEstandar = this;
        }
        public static FacturacionMesasEstandar frmFacturacionMesasEstandar;
        /// <summary>
        /// event load para la ventana de facturacion y la inicializacion de variables
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Facturacion_Load(object sender, EventArgs e)
        {
            // The institutional sale button starts hidden and is shown only for the two wcoi
            // values tested here.
            btVentaInstitucional.Visible = false;
            if (wcoi == 221 || wcoi == 232)
            {
                btVentaInstitucional.Visible = true;
            }
            // The ICE title and total are shown only when WL_ICE is enabled; column 19 is still
            // summed into Ice either way.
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
            dtDosificacionesNueva = IFacturacion.ObtieneDosificacionNueva(CodSuc);
            // Both QR grids start each session with only one row.
            GridValesQR.Rows = 1;
            GrillaValesQR.Rows = 1;
            Saldo.Text = "0.00";
            lbldescuento.Text = "0.00";
            lblMontoDesc.Text = "0.00";
            CodigoClienteVale = "";
            // The menu cover image is rescaled to 455 by 459 pixels for pictureBox1.
            pictureBox1.Image = new Bitmap(Principal.tapaCaraMenu, 455, 459);
            // Rows[0] requires dtDosificaciones to have at least one row; an empty table throws
            // IndexOutOfRangeException and stops Load here.
            empresa = dtDosificaciones.Rows[0]["EMPRESA"].ToString();         
            DateTime FechaActual = ConfigControlador.ObtieneFechaHoraServidor();
            Fecha.Text = FechaActual.ToLongDateString();
            Hora.Text = FechaActual.ToLongTimeString();
            // Starts the sale with an empty 100-slot list of missing items.
            InsumosFaltantes = new string[100];
            LocalLLevar = true;
            MasOpciones = true;
            btn = new ArrayControles<Button>("btn", this);
            // Builds level "0" of the menu; the following check on contador decides whether
            // trackBar1 is needed.
            ArmaMenuPrincipal("0");
            if (contador > 5)
            {
                // With more than five entries the trackbar becomes a page selector; its maximum
                // comes from Redondea with a page size of 5, and it starts on page 1.
                trackBar1.Maximum = Redondea(contador, 5);
                trackBar1.Value = 1;
                trackBar1.Visible = true;
            }
            else
                trackBar1.Visible = false;
            TrackBar = 1;
            // Order matters: the main menu is built, the second-level buttons are hidden, the grid
            // is built and the events are wired before btn_1_Click simulates the first category
            // press with Load's own sender and event args.
            ConstruccionMenuPrincipal();
            DesapareceBotones2();
            ConstruyendoGrilla();
            asignarEventos();
            btn_1_Click(sender, e);
            HabilitacionFacturacion();
            ExisteInsumosFaltantes = false;
            // Locking grid1 blocks direct cell editing, so quantities and extras change only
            // through the calculator and extras handlers, which keep totals and stock calls in
            // step.
            grid1.Locked = true;
            // Delivery mode disables the destination change, forces takeaway, hides both combo
            // panels and the sales submenu, and shows the return-to-delivery button.
            if (varDelivery)
            {
                btnCambiarDestino.Enabled = false;
                LLEVAR.Visible = true;
                LOCAL.Visible = false;
                LocalLLevar = false;
                b7.Enabled = true;
                gbxCombo.Visible = false;
                gbxComboEspecial.Visible = false;
                SubMenuVentas.SMVentas.Visible = false;
                RetornaDelivery.Visible = true;
                // Loads the products already recorded for this delivery order, keyed by
                // authorization number and invoice number.
                DataTable dtProductosDelivery = Cli.ObtieneProductosDelivery(varNumAutorizacion, varNumFactura);
                if (dtProductosDelivery.Rows.Count > 0)
                {
                    // Column 2 of each product row is a whole quantity and column 1 is the product
                    // code; ArmaGrillaVenta runs once per unit, so a row with quantity 3 adds the
                    // product three times. int.Parse throws FormatException on a quantity such as
                    // "2.5".
                    for (int j = 1; j <= dtProductosDelivery.Rows.Count; j++)
                    {
                        for (int i = 1; i <= int.Parse(dtProductosDelivery.Rows[j - 1][2].ToString()); i++)
                        {
                            ArmaGrillaVenta(dtProductosDelivery.Rows[j - 1][1].ToString());
                        }
                    }
                }
                // The window title shows the delivery customer name and address.
                this.Text = "Delivery - " + varNombre + " - " + varDireccion;
            }
            // The soda product list is loaded once per Load call and kept in dtProdSodas.
            dtProdSodas = FacturarC.productosNroSodas(true);
            int TamGridQR = gridQR.Rows;
            // Written through the static reference; this is the same object as this form as long
            // as this is the most recently constructed instance.
            frmFacturacionMesasEstandar.dtEmpresaProductoFactura = tran.CrearDataTable("EMPRESA_PRODUCTO_FACTURA");
        }




        /// <summary>
        /// event 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button5_Click(object sender, EventArgs e)
        {
            // Re-enables this window after another window disabled it.
            this.Enabled = true;
        }

        

        public void button8_Click(object sender, EventArgs e)
        {


            // Does nothing unless FacturarMesas.VentaConcluida is true, so the sale is cleared
            // only after it has been completed.
            if (FacturarMesas.VentaConcluida)
            {

                // Sender is replaced by btn_1, so the secondary menu is rebuilt from btn_1's Tag
                // whatever control raised the event.
                sender = btn_1;
                // Clears every sale line by leaving only row 0.
                grid1.Rows = 1;
                ApareceBotones();
                ArmaMenuSecundario(((Button)sender).Tag.ToString());
                if (contador2 > 25)
                {
                    // With more than 25 entries trackBar2 pages in steps of 25 and, unlike
                    // trackBar1 in Load, starts at its maximum value.
                    trackBar2.Maximum = Redondea(contador2, 25);
                    trackBar2.Value = trackBar2.Maximum;
                    trackBar2.Visible = true;
                }
                else
                    trackBar2.Visible = false;
                ConstruccionMenuSecundario();
                DesapareceBotones();
                FinalizandoVenta = true;
                // The prebilling form is closed here only for non-manual invoices.
                if (!FacturarMesas.EsFacturaManual)
                    frmFacturarMesas.Close();
                FacturarMesas.VentaConcluida = true;
                ExisteInsumosFaltantes = false;
                // Resets the missing-items list for the next sale.
                InsumosFaltantes = new string[100];
                // With the grid emptied these sums run over no sale lines; the total is formatted
                // with group separators, so QuitarComas removes them before Numalet.ToCardinal
                // turns the amount into words.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
                // Re-enables b2 for the next sale.
                b2.Enabled = true;

            }
        }




        private void button88_Click(object sender, EventArgs e)
        {
        }


        #region boton para la ventana de extras

        /// <summary>
        /// metodo que consta en concatenar algun texto del cliente en la descripcion de la cuenta
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // Works on the row that holds the active cell when the extras form is accepted.
            int fila = int.Parse(grid1.ActiveCell.Row.ToString());
            grid1.Cell(fila, 3).WrapText = true;
            string codigo = grid1.Cell(fila, 1).Text;
            DataTable dt = Menu3.ConsultaProductos(codigo);
            // The description is reset to the product name from ConsultaProductos before the
            // extras are appended, so accepting twice does not append the same text twice;
            // dt.Rows[0] throws if no product matches the code in column 1.
            grid1.Cell(fila, 3).Text = dt.Rows[0][0].ToString();
            if (frmAgregados.txt1.Text != "")
            {
                // The first extra is shown in the description through ConvierteCadena and stored
                // in column 8 through ConvierteBarraBaja; when it is empty, column 8 is cleared.
                grid1.Cell(fila, 3).Text = grid1.Cell(fila, 3).Text + " - " + ConvierteCadena(frmAgregados.txt1.Text);

                grid1.Cell(fila, 8).Text = frmAgregados.ConvierteBarraBaja(frmAgregados.txt1global);
            }
            else
            {
                grid1.Cell(fila, 8).Text = "";
            }
            if (frmAgregados.txt2.Text != "")
            {
                // The second extra follows the same pattern with column 9.
                grid1.Cell(fila, 3).Text = grid1.Cell(fila, 3).Text + " - " + ConvierteCadena(frmAgregados.txt2.Text);
                grid1.Cell(fila, 9).Text = frmAgregados.ConvierteBarraBaja(frmAgregados.txt2global);
            }
            else
            {
                grid1.Cell(fila, 9).Text = "";
            }
            if (frmAgregados.algomas.Text != "")
            {
                // Free text is appended to the description as typed and copied into column 12.
                grid1.Cell(fila, 3).Text = grid1.Cell(fila, 3).Text + " - " + frmAgregados.algomas.Text;
                grid1.Cell(fila, 12).Text = frmAgregados.algomas.Text;
            }
            if (frmAgregados.txt3.Text != "")
            {
                // SeparaExtras splits the txt3 text into names and quantities; each extra whose
                // name resolves to a product code adds one grid line per unit, so an extra with
                // quantity 2 calls ArmaGrillaVentaExtras twice, and names with no match are
                // skipped.
                SeparaExtras(frmAgregados.txt3.Text);
                for (int i = 1; i <= (contCompleto - 1); i++)
                {
                    for (int p = 1; p <= int.Parse(Cantidad[i]); p++)
                    {
                        DataTable dt1 = Menu3.ObtieneCodigodeProducto(Nombre[i]);
                        if (dt1.Rows.Count > 0)
                        {
                            ArmaGrillaVentaExtras(dt1.Rows[0][0].ToString());
                        }
                    }
                }
            }
            // The description cell was set to wrap, so the row height is refit to the appended
            // text before the extras form closes.
            grid1.Row(fila).AutoFit();
            grid1.Refresh();
            frmAgregados.Close();
        }


        #endregion
        
        #region boton para la calculadora de la ventana de pedidos

        /// <summary>
        /// Metodo que abre una ventana tipo calculadora
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button2_Click(object sender, EventArgs e)
        {
            // Delivery quantities change only the grid and the totals; the ingredient stock calls
            // of the other branch are not made here.
            if (varDelivery) //and InsumosDelivery
            {
                // An empty display and the text "0." are both rejected as a null quantity.
                if (frmCalculadoraMesas.txtnumeros.Text != "" && frmCalculadoraMesas.txtnumeros.Text != "0.")
                {
                    //Validacion de la cantidad para asignacion de producto
                    if (Funciones.TipoDouble(frmCalculadoraMesas.txtnumeros.Text) <= 9999)
                    {
                        int fila = int.Parse(grid1.ActiveCell.Row.ToString());

                        // A combo especial line is rejected when validarCantidadComboEspecial
                        // refuses the new quantity, and nothing has been changed at that point.
                        if (grid1.Cell(fila, 15).Text == comboEspecialnivel2)
                        {
                            if (!validarCantidadComboEspecial(grid1.Cell(fila, 14).Text, grid1.Cell(fila, 16).Text, System.Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(fila, 1).Text))
                            {
                                MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
                                return;
                            }
                        }
                        // The per-unit ICE must be read before column 2 is overwritten: ICE 3.00
                        // on quantity 2 gives 1.50, so a new quantity of 5 gives 7.50. A quantity
                        // of 0 in column 2 gives NaN or infinity rather than an exception.
                        double unitario = TipoDouble(grid1.Cell(fila, 19).Text) / System.Convert.ToDouble(grid1.Cell(fila, 2).Text);
                        grid1.Cell(fila, 2).Text = System.Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text).ToString("##,##0.00");
                        string precio = grid1.Cell(fila, 4).Text;
                        double cantidad = System.Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text);
                        // Line amount is unit price times new quantity, for example 10.00 × 5 =
                        // 50.00 in column 5.
                        double parcial = System.Convert.ToDouble(precio) * cantidad;
                        double precioIce = System.Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text) * unitario;
                        grid1.Cell(fila, 5).Text = parcial.ToString("##,##0.00");
                        grid1.Cell(fila, 19).Text = precioIce.ToString("##,##0.00");
                        // Totals and their spelled-out form are refreshed before FuncionRecalculo
                        // runs.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                        FuncionRecalculo();
                        // Re-enables this sale form once the new quantity is applied.
                        frmFacturacionMesasEstandar.Enabled = true;
                        frmCalculadoraMesas.Close();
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
                // Outside delivery the same range checks apply, and ingredient stock calls are
                // made around the change.
                if (frmCalculadoraMesas.txtnumeros.Text != "" && frmCalculadoraMesas.txtnumeros.Text != "0.")
                {
                    //Validacion de la cantidad para asignacion de producto
                    if (Funciones.TipoDouble(frmCalculadoraMesas.txtnumeros.Text) <= 9999)
                    {
                        int fila = int.Parse(grid1.ActiveCell.Row.ToString());

                        //Validaciones para disminuir interaccion entre prduccto principal e insumo
                        System.Data.DataTable dtIE = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(fila, 2).Text), grid1.Cell(fila, 1).Text);
                        if (dtIE.Rows.Count > 0)
                        {
                            bool resIE = Menu3.IncrementainsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(fila, 2).Text), grid1.Cell(fila, 1).Text);
                            if (resIE == false)
                                return;
                        }
                        // A non-empty result for the new quantity and this branch lets the change
                        // go ahead at once; an empty result leads to the availability search
                        // below.
                        DataTable dtinsum = Menu3.ObtieneInsumosNecesarios(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(fila, 1).Text, CodSuc);
                        if (dtinsum.Rows.Count > 0)
                        {
                            if (grid1.Cell(fila, 15).Text == comboEspecialnivel2)
                            {
                                if (!validarCantidadComboEspecial(grid1.Cell(fila, 14).Text, grid1.Cell(fila, 16).Text, System.Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(fila, 1).Text))
                                {
                                    MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
                                    // A rejected combo quantity calls
                                    // DisminuyeinsumosdeStockInsumoSaldoActual with the old
                                    // quantity, only when the earlier Increment call was made, so
                                    // the two calls stay paired.
                                    if (dtIE.Rows.Count > 0) Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(fila, 2).Text), grid1.Cell(fila, 1).Text);
                                    return;
                                }
                            }
                            // Same order as the delivery branch: the per-unit ICE is derived from
                            // the old quantity before column 2 is rewritten.
                            double unitario = TipoDouble(grid1.Cell(fila, 19).Text) / System.Convert.ToDouble(grid1.Cell(fila, 2).Text);
                            grid1.Cell(fila, 2).Text = System.Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text).ToString("##,##0.00");
                            // quitarEventos is called on the calculator after the new quantity is
                            // written to column 2 and before its text is read again.
                            frmCalculadoraMesas.quitarEventos();
                            string precio = grid1.Cell(fila, 4).Text;
                            double cantidad = TipoDouble(frmCalculadoraMesas.txtnumeros.Text);
                            double parcial = TipoDouble(precio) * cantidad;
                            double precioIce = System.Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text) * unitario;
                            grid1.Cell(fila, 5).Text = parcial.ToString("##,##0.00");
                            grid1.Cell(fila, 19).Text = precioIce.ToString("##,##0.00");
                            Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                            Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                            Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                            Literal.Text = Literalbs.ToUpper();
                            FuncionRecalculo();


                            System.Data.DataTable dtIEEquivalencia = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(fila, 1).Text);
                            // The ingredients for the new quantity go through
                            // DisminuyeinsumosdeStockInsumoSaldoActual; on false the method
                            // returns before closing the calculator, so InsertaProductosAcumulados
                            // is not reached.
                            bool resIEEquivalencia = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(fila, 1).Text);
                            if (resIEEquivalencia == false)
                                return;

                            frmCalculadoraMesas.Close();
                        }
                        else
                        {
                            double cantidadDisponible = 0;
                            double _cantidad = System.Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text);
                            // Searches for the largest servable quantity: whole steps 1, 2, up to
                            // tam - 1, then the exact requested amount as the last step. For 3.5,
                            // tam is 4, so 1, 2, 3 and 3.5 are tried; if 3 passes and 3.5 fails,
                            // cantidadDisponible ends at 3.
                            int tam = System.Convert.ToInt32(Math.Ceiling(System.Convert.ToDecimal(frmCalculadoraMesas.txtnumeros.Text)).ToString());
                            for (int i = 1; i <= tam; i++)
                            {
                                double _cantidad1 = System.Convert.ToDouble(i);
                                if (i == tam)
                                {
                                    _cantidad1 = _cantidad;
                                    dtinsum = Menu3.ObtieneInsumosNecesarios(_cantidad1, grid1.Cell(fila, 1).Text, CodSuc);
                                    if (dtinsum.Rows.Count > 0)
                                    {
                                        cantidadDisponible = _cantidad1;
                                    }
                                    else
                                    {

                                        break;
                                    }
                                }

                                else
                                {
                                    dtinsum = Menu3.ObtieneInsumosNecesarios(_cantidad1, grid1.Cell(fila, 1).Text, CodSuc);
                                    if (dtinsum.Rows.Count > 0)
                                    {
                                        cantidadDisponible = _cantidad1;
                                    }
                                    else
                                    {
                                        // The first failing step ends the search, so
                                        // cantidadDisponible keeps the last quantity that passed,
                                        // or 0 if even 1 failed.
                                        break;
                                    }

                                }
                            }
                            DialogResult dialogResult = DialogResult.Yes;
                            // Only when WL_SALDOINSUMO is enabled is the cashier shown the
                            // available quantity and asked whether to continue; otherwise
                            // dialogResult stays Yes and the sale goes ahead without asking.
                            bool Estado = System.Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (Estado)
                            {
                                dialogResult = MessageBox.Show("La cantidad maxima disponible en stock es de " + cantidadDisponible.ToString() + "\n¿Desea Continuar con la venta de todas formas?", "Insumos Insuficientes", Funciones.BotonesG);
                            }
                            if (dialogResult == DialogResult.Yes)
                            {

                                // Confirmed sale: the same combo check, ICE and amount
                                // recalculation and stock call as the path where stock was
                                // sufficient.
                                if (grid1.Cell(fila, 15).Text == comboEspecialnivel2)
                                {
                                    if (!validarCantidadComboEspecial(grid1.Cell(fila, 14).Text, grid1.Cell(fila, 16).Text, System.Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(fila, 1).Text))
                                    {
                                        MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
                                        if (dtIE.Rows.Count > 0) Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(fila, 2).Text), grid1.Cell(fila, 1).Text);
                                        return;
                                    }
                                }
                                double unitario = TipoDouble(grid1.Cell(fila, 19).Text) / System.Convert.ToDouble(grid1.Cell(fila, 2).Text);
                                grid1.Cell(fila, 2).Text = System.Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text).ToString("##,##0.00");
                                frmCalculadoraMesas.quitarEventos();
                                string precio = grid1.Cell(fila, 4).Text;
                                double cantidad = TipoDouble(frmCalculadoraMesas.txtnumeros.Text);
                                double parcial = TipoDouble(precio) * cantidad;
                                double precioIce = System.Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text) * unitario;
                                grid1.Cell(fila, 5).Text = parcial.ToString("##,##0.00");
                                grid1.Cell(fila, 19).Text = precioIce.ToString("##,##0.00");
                                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                                Literal.Text = Literalbs.ToUpper();
                                FuncionRecalculo();


                                System.Data.DataTable dtIEEquivalencia = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(fila, 1).Text);
                                bool resIEEquivalencia = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(fila, 1).Text);
                                if (resIEEquivalencia == false)
                                    return;


                                frmCalculadoraMesas.Close();
                            }
                            else
                            {

                                // Declining calls DisminuyeinsumosdeStockInsumoSaldoActual with
                                // the unchanged column 2 quantity, matching the Increment call
                                // made at the start, and leaves the calculator open; this local
                                // contador hides the field of the same name.
                                int contador = fila;
                                System.Data.DataTable dtIEEquivalencia = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(contador, 2).Text), grid1.Cell(contador, 1).Text);
                                bool resIEEquivalencia = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(contador, 2).Text), grid1.Cell(contador, 1).Text);
                                if (resIEEquivalencia == false)
                                    return;
                            }

                        }
                        // Reached after both the accepted and the declined paths unless a stock
                        // call failed or a combo check returned early; the form is then enabled
                        // again.
                        InsertaProductosAcumulados();
                        frmFacturacionMesasEstandar.Enabled = true;
                    }
                    else
                    {
                        // Quantities above 9999 are refused without touching grid or stock.
                        MessageBox.Show("CANTIDAD NO VALIDA PARA EL SISTEMA");
                    }

                }
                else
                {
                    MessageBox.Show("LA CANTIDAD NO PUEDE SER NULA");
                }
            }
        }

        #endregion

#endregion

    }
}
