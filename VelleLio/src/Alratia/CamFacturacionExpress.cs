/*
 * Runs the express point-of-sale sales form. Construction reads configuration flags from
 * Principal.ListaConfig and publishes the instance through the static frmCamFacturacionExpress so
 * other forms can reach it. Facturacion_Load then loads dosage, cashier and soda data, builds the
 * product menu buttons and the sales grid and, for a delivery order, refills the grid from the
 * stored delivery products. button8_Click starts a new sale once CamFacturarExpress.VentaConcluida
 * is set, rebuilding the secondary menu and recomputing the totals labels. btnAceptar_Click writes
 * the add-ons chosen in frmAgregados onto the active grid row and adds any extra products as new
 * lines. Many static fields carry delivery, voucher and sale state between this form and the
 * others.
 */
using BusinessLogic;
using BusinessLogic.Interfaces.Facturacion_SFE;
using BusinessLogic.Negocio.Facturacion_SFE;
using CommonClass;
using DataAccessLayer;
using DataAccessLayer.Pocos;
using VelleLio;
using VelleLio.Alratia;
using VelleLio.Reportes;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Management;
using System.Threading;
using System.Windows.Forms;


namespace VelleLio.Alratia
{
    public partial class CamFacturacionExpress : Form
    {
        #region declaraciones Variables
        public string CodigoCafc { get; set; }
        /// <summary>
        /// Public flags with defaults of false (and 0 for the contingency invoice number); nothing
        /// in this code changes them, so they hold whatever value is assigned from outside the
        /// form.
        /// </summary>
        public bool esVentaInstitucional = false;
        public bool anulaFacturaSFE = false;
        public bool eliminaFacturaSFEoffline = false;
        public bool EliminaRegistro = false;
        public bool doscasos = false;
        public bool CancelaEliminacion = false;
        public bool PagoQR = false;
        public bool CodigoQR = false;
        public int NrofacturaContigencia = 0;

        /// <summary>
        /// These grids are created as standalone objects, not as controls on the form.
        /// Facturacion_Load sets GridValesQR and GrillaValesQR to one row, which leaves only the
        /// header row.
        /// </summary>
        public FlexCell.Grid GridValesQR = new FlexCell.Grid();
        public FlexCell.Grid GrillaVales = new FlexCell.Grid();
        public FlexCell.Grid GrillaValesQR = new FlexCell.Grid();
        public DataTable GridValeVigente = null;
        public DataTable GridValeVigenteCodQR = null;
        public DataTable dtProductosEmpresas = null;
        public DataTable dtEmpresaproducto = new DataTable();
        public DataTable dtMesa = null;
        /// <summary>
        /// Filled in Facturacion_Load by ObtieneDatosCajeros for the current user and branch.
        /// </summary>
        DataTable _DtDatosCajero = null;
       
        public int nroMesa = 0;
        public int IdProductoQR = 0;
        public int cantidadQR = 1;
        public int nExtrasProducto = 0;

        string _ComboEspecialnivel0 = "";
        string _ComboEspecialnivel1 = "1";
        string _ComboEspecialnivel2 = "2";
        string _ValorEquivalenciaDetalle1 = "1";
        string _Empresa = "";
        /// <summary>
        /// Captured once when the form is constructed, so a later change to
        /// Principal.idUsuarioPrincipal does not reach this field.
        /// </summary>
        string _IdUsuario = Principal.idUsuarioPrincipal;

        bool _ComboEspecial = false;
        bool _ComboNivel = false;
        bool _ComboSabor = false;
        bool _SwEmpresas = false;

        public bool FacturacionDelivery;
        bool _TipoVale;
        bool _MasOpciones;
        bool _Estado;

        string _Literalbs;
        string _CodRef;
        string _CodVale;

        public BusquedaEmpleado empleadoInsEncontrado;

        Double _CantidadItemComboEspecial = 0;
        Double _CantidadItemComboSabores = 0;

        /// <summary>
        /// Each form instance creates its own set of business-logic controllers during field
        /// initialization, before the constructor body runs.
        /// </summary>
        private BusinessLogic.MenuVentasControlador _MenuVentasControlador = new MenuVentasControlador();
        BusinessLogic.HabilitacionCajerosControlador _HabilitacionCajerosControlador = new HabilitacionCajerosControlador();
        BusinessLogic.FacturarControlador _FacturarControlador = new FacturarControlador();
        BusinessLogic.TransferenciaControlador _TransferenciaControlador = new TransferenciaControlador();
        BusinessLogic.ClientesDeliveryControlador _ClientesDeliveryControlador = new ClientesDeliveryControlador();
        BusinessLogic.PostPagoControlador _PostPagoControlador = new PostPagoControlador();
        BusinessLogic.ImpresorasControlador _ImpresorasControlador = new ImpresorasControlador();
        BusinessLogic.ReservasyDeliveryControlador _ReservasyDeliveryControlador = new BusinessLogic.ReservasyDeliveryControlador();

        InicioFacturacionControlador _InicioFacturacionControlador = new BusinessLogic.InicioFacturacionControlador();
        /// <summary>
        /// Readonly, so these are assigned only in the constructor.
        /// </summary>
        private readonly IGestorHomologacionProductos _GestorHomologacionProductos;
        private readonly IApiSincronizacionServices _ApiSincronizacionServices;

        #region
        /// <summary>
        /// Product-type flags: Existeninguno starts true and the other three start false.
        /// </summary>
        bool Existeninguno = true;
        bool ExisteProdMay = false;
        bool ExisteProdUni = false;
        bool ExisteProdNoInsertar = false;
        #endregion
        /// <summary>
        /// Configuration values are read once, at construction, from Principal.ListaConfig. If a
        /// value cannot be converted to the target type, the Convert call throws and the form is
        /// not created. _CodSucursal and _Sucursal both read WC_SUC, so they hold the same text.
        /// </summary>
        string _CodSucursal = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
        bool _UsarICE = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_ICE", Principal.ListaConfig));
        bool _FacturaTercero = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FACT_TERCERO", Principal.ListaConfig));
        string _CodUsuarioEventual = Convert.ToString(Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig));
        bool _HabilitaTercerPrecio = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_3ER_PRECIO", Principal.ListaConfig));
        string _RazonSocialEmpresaPrincipal = Convert.ToString(Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));
        bool _AllProdPrecioMayorista = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_ALL_3ERPREC", Principal.ListaConfig));
        bool _VentaInstitucional = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_VEN_INSTITUC", Principal.ListaConfig));
        string _Sucursal = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
        int _Wcoi = Convert.ToInt32(Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig));
        bool _ExistenciaTurnoManana = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_EXIS_MANANA", Principal.ListaConfig));
        bool _RegistroInventario = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_CONTEO_INV", Principal.ListaConfig));
        bool _PrecioDetalle = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PRECIO_DET", Principal.ListaConfig));
        bool _PrecioMayoristaCantidadMayor = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_VTAUNIPREMAY", Principal.ListaConfig));
        /// <summary>
        /// The flag is converted to a string and trimmed before parsing, so surrounding spaces in
        /// the stored value do not break the boolean conversion.
        /// </summary>
        bool _ActivaSFE = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_ACT_FACT_SFE", Principal.ListaConfig).ToString().Trim());
        bool _UsarNombreBoton = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FAC_NOMBOT", Principal.ListaConfig));
        /// <summary>
        /// Server time taken at construction. Facturacion_Load fetches it again for the date and
        /// time labels, so the two values can differ.
        /// </summary>
        DateTime FechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();
        /// <summary>
        /// Uses the line display already held in the static Facturar.display instead of opening a
        /// new one.
        /// </summary>
        Microsoft.PointOfService.LineDisplay display = Facturar.display;

        /// <summary>
        /// Static flags are shared by every instance and by the other sales forms. A value set for
        /// one sale persists until some code resets it.
        /// </summary>
        public static bool FinalizandoVenta;
        public static bool EsHamburguesa;

        public static bool BanderitaDelivery;

        public static bool CajeroVendeDelivery;

        public static bool EsParaDespuesElPedidoDelivery;

        public static bool EsFacturaManual;
        public static bool varDelivery;
        public static bool varConCosto;
        public static bool EsVale;
        public static bool EsValeValor;
        public static bool LocalLLevar;

        public static bool ExisteInsumosFaltantes;
        #endregion

        #region VariablesEstaticas
        public static string codigoSubMenu;
        public static string Cod_ClienteValeProducto;
        public static string NumComandaDelivery;
        public static string NombreClienteCxC;
        public static string DocumentoNombreClienteCxC;
        // variables de delivery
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
        public static string varZona;
        public static string varCalle;
        public static string CodigoClienteVale;
        public string FechaEmision;

        public static string fechaContingencia;
        public static string fechaFacturaContingencia;

        public static Cortesias frmCortesias;
        /// <summary>
        /// Assigned in the constructor, so it always points at the most recently constructed
        /// instance.
        /// </summary>
        public static CamFacturacionExpress frmCamFacturacionExpress;
        public static Calculadora frmCalculadora;
        public static CamAgregados frmAgregados;
        public static CamFacturarExpress frmCamFacturarExpress;
        public static SiNo frmSiNo;
        CuentasporCobrar frmCxC;
        DatosValeProducto frmDatosValeProd;
        PostPago frmPostPago;
        ValesQR frmValesQR;
        Vales frmVales;
        public static CocionCarneMesas frmCocionCarne;

        public static Double ValorValeCopia;
        public static Double DescuentoValeQRCopia;

        /// <summary>
        /// Static sale totals are shared with the other forms through the class, not through an
        /// instance.
        /// </summary>
        public static double TotalaPagar;
        public static double varNumFactura;

        public DataTable dtEmpresaProductoFactura;
        public DataTable dtPagoQrFactura;
        DataTable _DtProdSodas;
        /// <summary>
        /// Must already contain at least one row before the form loads, because Facturacion_Load
        /// reads Rows[0]["EMPRESA"]. If the table is empty or null, loading throws.
        /// </summary>
        public static DataTable dtDosificaciones;
        /// <summary>
        /// Refreshed on every load from ObtieneDosificacionNueva for the configured branch.
        /// </summary>
        public static DataTable dtDosificacionesNueva;
        #endregion
        #region Declaraciones Variables p/ Grilla
        public static int ContadorInsumosFaltantes;
        public int NumComanda;
        public static int NumeroPedidoDelivery;
        #endregion

        #region METODO PRINCIPAL
        /// <summary>
        /// The designer controls are created first. The static self-reference and the homologation
        /// and sync services are assigned only after that, so they are ready before Load runs.
        /// </summary>
        public CamFacturacionExpress()
        {
            InitializeComponent();
            frmCamFacturacionExpress = this;
            _GestorHomologacionProductos = new GestorHomologacionProductos();
            _ApiSincronizacionServices = new ApiSincronizacionServices();
        }

        /// <summary>
        /// The steps run in a fixed order. Data is loaded first, then the menu is built, then the
        /// grid, then the event wiring, then the first menu button is clicked. A delivery order is
        /// restored last, because restoring it needs the grid to exist.
        /// </summary>
        private void Facturacion_Load(object sender, EventArgs e)
        {
            if (_ActivaSFE)
            {
                // Product homologation is stored in the static Principal.HomologacionProductosDtos
                // only when electronic invoicing (WL_ACT_FACT_SFE) is on. Otherwise that static
                // field keeps its previous value.
                Principal.HomologacionProductosDtos = _GestorHomologacionProductos.ObtenerTodosProdVenta(true);
            }
            // The ICE title and amount labels are shown only when WL_ICE is true.
            if (_UsarICE)
            {
                lblTituloIce.Visible = true;
                Ice.Visible = true;
            }
            else
            {
                lblTituloIce.Visible = false;
                Ice.Visible = false;
            }
            dtDosificacionesNueva = _InicioFacturacionControlador.ObtieneDosificacionNueva(_CodSucursal);
            GridValesQR.Rows = 1;
            GrillaValesQR.Rows = 1;
            Saldo.Text = "0.00";
            lbldescuento.Text = "0.00";
            lblMontoDesc.Text = "0.00";
            CodigoClienteVale = "";
            _DtDatosCajero = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSucursal);
            // The menu cover image is scaled to 455 by 459 pixels.
            pictureBox1.Image = new Bitmap(Principal.tapaCaraMenu, 455, 459);
            _Empresa = dtDosificaciones.Rows[0]["EMPRESA"].ToString();
            DateTime fechaServidor = ConfigControlador.ObtieneFechaHoraServidor();
            Fecha.Text = fechaServidor.ToLongDateString();
            Hora.Text = fechaServidor.ToLongTimeString();
            // Room for 100 missing-ingredient entries. button8_Click resets the array to the same
            // size for each new sale.
            InsumosFaltantes = new string[100];
            CamFacturarExpress.VentaConcluida = true;
            LocalLLevar = true;
            _MasOpciones = true;
            _ArrayBtn = new ArrayControles<Button>("btn", this);
            // ArmaMenuPrincipal("0") runs before _Contador is checked. The track bar is shown only
            // when the count exceeds 10: with 10 items it stays hidden, with 11 its maximum comes
            // from Redondea(11, 10).
            ArmaMenuPrincipal("0");
            if (_Contador > 10)
            {
                trackBar1.Maximum = Redondea(_Contador, 10);
                trackBar1.Value = 1;
                trackBar1.Visible = true;
            }
            else trackBar1.Visible = false;
            // All four menu scroll positions restart at 1 on every load.
            _TrackBar = 1;
            _TrackBar2 = 1;
            _TrackBar3 = 1;
            _TrackBar4 = 1;
            ConstruccionMenuPrincipal();
            DesapareceBotones2();
            ConstruyendoGrilla();
            asignarEventos();
            // Simulates a click on the first main-menu button, passing the load event's sender and
            // arguments, so a submenu is shown without user input.
            btn_1_Click(sender, e);
            HabilitacionFacturacion();
            ExisteInsumosFaltantes = false;
            // The sales grid is locked, so the user cannot type into it. Rows change only through
            // code.
            grid1.Locked = true;
            // In delivery mode the order is forced to take-away (LocalLLevar false, only LLEVAR
            // visible). Destination changes and the combo panels are disabled, and the
            // return-to-delivery button is shown.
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
                DataTable dtProductosDelivery = _ClientesDeliveryControlador.ObtieneProductosDelivery(varNumAutorizacion, varNumFactura);
                if (dtProductosDelivery.Rows.Count > 0)
                {
                    // k starts at 1 because grid row 0 is the header. Grid row k is matched with
                    // table row k - 1. Each unit of the quantity in column 2 triggers one
                    // ArmaGrillaVenta call with the product from column 1 and the text from column
                    // 3. For example, a quantity of 2 makes two calls, then the cells of grid row
                    // k are overwritten with the stored values.
                    for (int k = 1; k <= dtProductosDelivery.Rows.Count; k++)
                    {
                        // int.Parse throws if the stored quantity is not a whole number.
                        int cantidad = int.Parse(dtProductosDelivery.Rows[k - 1][2].ToString());
                        for (int j = 1; j <= cantidad; j++)
                        {
                            frmCamFacturacionExpress.ArmaGrillaVenta(dtProductosDelivery.Rows[k - 1][1].ToString(), dtProductosDelivery.Rows[k - 1][3].ToString().Trim());
                        }
                        // Table columns 3 to 5 map onto grid columns 3 to 5, and table columns 6
                        // to 10 map onto grid columns 8 to 12.
                        frmCamFacturacionExpress.grid1.Cell(k, 3).Text = dtProductosDelivery.Rows[k - 1][3].ToString().Trim();
                        frmCamFacturacionExpress.grid1.Cell(k, 4).Text = dtProductosDelivery.Rows[k - 1][4].ToString().Trim();
                        frmCamFacturacionExpress.grid1.Cell(k, 5).Text = dtProductosDelivery.Rows[k - 1][5].ToString().Trim();
                        frmCamFacturacionExpress.grid1.Cell(k, 8).Text = dtProductosDelivery.Rows[k - 1][6].ToString().Trim();
                        frmCamFacturacionExpress.grid1.Cell(k, 9).Text = dtProductosDelivery.Rows[k - 1][7].ToString().Trim();
                        frmCamFacturacionExpress.grid1.Cell(k, 10).Text = dtProductosDelivery.Rows[k - 1][8].ToString().Trim();
                        frmCamFacturacionExpress.grid1.Cell(k, 11).Text = dtProductosDelivery.Rows[k - 1][9].ToString().Trim();
                        frmCamFacturacionExpress.grid1.Cell(k, 12).Text = dtProductosDelivery.Rows[k - 1][10].ToString().Trim();
                        // Row height is fitted after the texts are written, so long descriptions
                        // wrap fully.
                        frmCamFacturacionExpress.grid1.Row(k).AutoFit();
                    }
                }
                // The window title shows the delivery customer's name and address.
                this.Text = "Delivery - " + varNombre + " - " + varDireccion;
            }
            // Loaded at the end of Load, so it is still null while the earlier steps run.
            _DtProdSodas = _FacturarControlador.productosNroSodas(true);
        }

        private void button5_Click(object sender, EventArgs e)
        {
            // Re-enables the whole form.
            this.Enabled = true;
        }
        #endregion

        #region MENU PRINCIPAL
        #region Variables
        Int32 _Contador2;
        Int32 _Contador3;
        Int32 _Contador4;
        Int32 _Contador;

        #region valores
        /// <summary>
        /// Current positions of the four menu track bars, all reset to 1 in Facturacion_Load.
        /// </summary>
        private Int32 _TrackBar;
        private Int32 _TrackBar2;
        private Int32 _TrackBar3;
        private Int32 _TrackBar4;
        private Int32 _ContCompleto;

        /// <summary>
        /// Column indexes in the sales grid, exposed as public constants so other forms use the
        /// same positions.
        /// </summary>
        public const int VENTAS_GRID_COL_ID_PADRE = 21;
        public const int VENTAS_GRID_COL_ID_TIPO = 22;

        private Int32 _ContadorNumero;
        private Int32 _ContadorTexto;

        /// <summary>
        /// Parallel arrays for the main-menu buttons. The same index refers to the same button in
        /// each array.
        /// </summary>
        private string[] _ArrayColorBoton;

        private BusinessLogic.SucursalesControlador succontrol;
        private Bitmap[] _ArrayImagen;
        private string[] _ArrayNombre ;
        private string[] _ArrayHijo;
        #endregion
        #endregion


        #region Eventos Menu Principal


        #endregion

        #region Metodos Menu Principal
        //-----------------------------------------------------------

        #endregion
        #endregion

        #region MENU SECUNDARIO
        #region variables
        Bitmap[] _ArrayImagen2;
        string[] ArrayNombre2;
        string[] _ArrayHijo2;
        string[] _ArrayColor2;
        #endregion
        #region Eventos
        #endregion

        #region Metodos
        #endregion
        #endregion

        #region MENU TERCERO
        #region Variables
        Bitmap[] _ArrayImagen3;
        string[] _ArrayNombre3;
        string[] _ArrayColor3;
        string[] _ArrayHijo3;

        #endregion
        #region Eventos

        #endregion

        #region Metodos

        #endregion
        #endregion

        #region MENU CUATRO
        #region Variables
        Bitmap[] _ArrayImagen4;
        string[] _ArrayColor4;
        string[] _ArrayNombre4;
        string[] _ArrayHijo4;
        #endregion
        #region Eventos

        #endregion

        #region Metodos

        #endregion
        #endregion

        #region Controles Agregados de Terceros
        private string[] _Completo;
        private string[] _ArrayCantidad;

        private string[] _ArrayNombreExtras;
        #endregion

        #region OPCIONES DEL MENU

        #region Seccion de Botones

        /// <summary>
        /// Created in Facturacion_Load over this form with the prefix "btn". It stays null until
        /// Load runs.
        /// </summary>
        ArrayControles<Button> _ArrayBtn;

        #region Seccion de Articulos
        #endregion
        #endregion
        #endregion

        #region LLENADO DEL GRID
        #region GRID - VENTA
        #region Variables declaradas para la grilla
        bool Estado;
        /// <summary>
        /// Static so other forms can read the missing ingredients of the current sale. It is
        /// replaced by a new 100-slot array on load and on every new sale.
        /// </summary>
        public static string[] InsumosFaltantes;
        #endregion
        #region Metodos
        #endregion
        #endregion

        #region GRID - CORTESIAS

        #endregion
        #endregion

        #region CUADRO DE COMBINACION

        #region Variables
        string[] _ArrayNumero;
        string[] Numero;

        string[] _ArrayTexto;
        string[] Texto;

        int ContadorNumero;
        int ContadorTexto;
        #endregion

        #region Metodos
        #endregion

        #region Eventos
        #endregion

        #endregion
      
        #region Filtro de Buscador Productos
        #endregion
       
        #region VISUALIZACION DE COMBOS

        ArrayControles<Button> _ArrayBtnCombo;
        #region PARA COMBO FAMILIAR

        #endregion
        #region PARA COMBO ESPECIAL
        #endregion
        #endregion

        #region METODOS - BOTONES MENUS NUMERICO Y PORCENTAJE
        #endregion

        #region Metodos y Eventos de GBXCantidadMayorista

        #endregion

        #region Metodos y Eventos de GBXFacturacionElectronica
        #endregion

        #region Metodos Facturacion Vales

        #endregion
        
        #region - BOTONES DERECHOS
        #region VENTAS
        /// <summary>
        /// Does nothing unless CamFacturarExpress.VentaConcluida is true, so a sale still in
        /// progress cannot be reset from here.
        /// </summary>
        public void button8_Click(object sender, EventArgs e)
        {
            if (CamFacturarExpress.VentaConcluida)
            {
                // The sender is replaced with btn_1, so the secondary menu is always built from
                // btn_1's Tag whichever button raised the event.
                sender = btn_1;
                // Setting Rows to 1 removes every sale line and keeps only the header.
                grid1.Rows = 1;
                ApareceBotones();
                ArmaMenuSecundario(((Button)sender).Tag.ToString());
                // Paging starts above 25 secondary items. Unlike trackBar1, this track bar starts
                // at its maximum value.
                if (_Contador2 > 25)
                {
                    trackBar2.Maximum = Redondea(_Contador2, 25);
                    trackBar2.Value = trackBar2.Maximum;
                    trackBar2.Visible = true;
                }
                else trackBar2.Visible = false;
                ConstruccionMenuSecundario();
                DesapareceBotones();
                FinalizandoVenta = true;
                // The invoice form is closed only for non-manual invoices. A manual invoice keeps
                // it open.
                if (CamFacturarExpress.EsFacturaManual == false)
                {
                    frmCamFacturarExpress.Close();
                }
                CamFacturarExpress.VentaConcluida = true;
                ExisteInsumosFaltantes = false;
                InsumosFaltantes = new string[100];

                // Totals come from grid column 5 (amount) and column 19 (ICE) and are formatted
                // with thousands separators, so 1234.5 becomes "1,234.50". The commas are removed
                // before the amount is spelled out by Numalet.ToCardinal, and the words are shown
                // upper-cased.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = _Literalbs.ToUpper();
                b2.Enabled = true;
            }
        }
        #endregion
        #region CREDITO / CAMBIO

        #endregion
        #region VALE
        #endregion
        #region TARJETA DE CREDITO

        #endregion
        #region CALCULADORA
        #endregion
        #endregion

        #region - FINALIZANDO VENTA

        #endregion

        #region - BOTONES IZQUIERDOS

        /// <summary>
        /// Clears the sales grid only when CamFacturarExpress.rows exceeds 1 and num5 is at least
        /// Total_Netooo. Otherwise the grid is left unchanged.
        /// </summary>
        private void button88_Click(object sender, EventArgs e)
        {
            if (CamFacturarExpress.rows > 1 && CamFacturarExpress.num5 >= CamFacturarExpress.Total_Netooo)
            {
                grid1.Rows = 1;
                if (TipoDouble(Bs.Text) <= Vales.ValorVale)
                    grid1.Rows = 1;

            }
        }
        #region Facturacion
        #endregion

        #endregion

        #region - EVENTO PARA ELEGIR ROW del GRID PRODUCTO x CANTIDAD
        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // Works on whichever row is active in grid1. Column 1 holds the product code used for
            // the lookup.
            Int32 Fila = Int32.Parse(grid1.ActiveCell.Row.ToString());
            grid1.Cell(Fila, 3).WrapText = true;
            string prod = grid1.Cell(Fila, 1).Text;
            DataTable pdtLote = _MenuVentasControlador.ConsultaProductos(prod);
            // The description is rebuilt from the product's base name on every accept, so repeated
            // edits do not pile up earlier add-ons. Rows[0] throws if ConsultaProductos returns no
            // row.
            grid1.Cell(Fila, 3).Text = pdtLote.Rows[0][0].ToString();
            if (frmAgregados.txt1.Text != "")
            {
                // Each non-empty add-on is appended as " - " plus the converted text, for example
                // "BASE - X". The converted global value goes into column 8 (and column 9 for
                // txt2). When the field is empty, the matching column is cleared.
                grid1.Cell(Fila, 3).Text = grid1.Cell(Fila, 3).Text.Trim() + ' '+'-'+' '+ ConvierteCadena(frmAgregados.txt1.Text);
                grid1.Cell(Fila, 8).Text = frmAgregados.ConvierteBarraBaja(frmAgregados.txt1global);
            }
            else
            {
                grid1.Cell(Fila, 8).Text = "";
            }

            if (frmAgregados.txt2.Text != "")
            {
                grid1.Cell(Fila, 3).Text = grid1.Cell(Fila, 3).Text.Trim() + ' ' + '-' + ' ' + ConvierteCadena(frmAgregados.txt2.Text);
                grid1.Cell(Fila, 9).Text = frmAgregados.ConvierteBarraBaja(frmAgregados.txt2global);
            }
            else
            {
                grid1.Cell(Fila, 9).Text = "";
            }

            if (frmAgregados.algomas.Text != "")
            {
                // Free text is appended after a " -**" marker and stored as typed in column 12.
                // Unlike columns 8 and 9, column 12 is not cleared when this field is empty.
                grid1.Cell(Fila, 3).Text = grid1.Cell(Fila, 3).Text.Trim() + ' '+'-'+'*'+'*' + frmAgregados.algomas.Text;
                grid1.Cell(Fila, 12).Text = frmAgregados.algomas.Text;
            }
            if (frmAgregados.txt3.Text != "")
            {

                // After SeparaExtras runs, the loop reads _ArrayNombreExtras and _ArrayCantidad
                // from index 1 up to _ContCompleto - 1, and adds one grid line per unit of each
                // extra.
                SeparaExtras(frmAgregados.txt3.Text);

                for (Int32 k = 1; k <= _ContCompleto - 1; k++)
                {
                    // Int32.Parse throws if a quantity entry is not a whole number.
                    for (Int32 l = 1; l <= Int32.Parse(_ArrayCantidad[k]); l++)
                    {

                        // Each extra is looked up by name. A name with no matching product is
                        // skipped without a message.
                        DataTable pdt = _MenuVentasControlador.ObtieneCodigodeProducto(_ArrayNombreExtras[k]);
                        if (pdt.Rows.Count > 0)
                        {
                            ArmaGrillaVentaExtras(pdt.Rows[0][0].ToString());
                        }
                    }
                }
            }
            grid1.Row(Fila).AutoFit();
            grid1.Refresh();
            // The add-ons form is closed only at the end, because its text boxes are read
            // throughout the method.
            frmAgregados.Close();
        }

        #endregion

        #region - GRID DE VALES VIGENTES

        #endregion

        #region -GRID DE VALES VIGENTES
        #region -DE COD QR
        #endregion 
        #endregion

        #region - EVENTOS DEL DELIVERY

		#endregion

        #region Controles
        /// <summary>
        /// Designer container for the form's components.
        /// </summary>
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
        private CachedcrtZonas cachedcrtZonas1;
        private Button btn_51;
        private Button btn_19;
        private Button btn_18;
        private Button btn_17;
        private Button btn_15;
        private Button btn_14;
        private Button btn_13;
        private Button btn_12;
        private TrackBar trackBar2;
        private Splitter splitter2;
        private Button btn_16;
        private Button btn_11;
        private Button button1;
        private Button LOCAL;
        private Button btnCambiarDestino;
        private GroupBox groupBox2;
        private PictureBox pictureBox1;
        public Button b2;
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
        public Button b9;
        private Button RetornaDelivery;
        public Button b8;
        public Button b4;
        public Button b1;
        public Button b3;
        public Button b7;
        public Button LLEVAR;
        private Button OpcionAtencionMesas;
        private CachedCrystalReport1 cachedCrystalReport11;
        private CachedCrystalReport1 cachedCrystalReport12;
        private Button btn_20;
        private GroupBox gbxCombo;
        private TrackBar trackBar3;
        private Button btn_45;
        private Button btn_44;
        private Button btn_43;
        private Button btn_42;
        private Button btn_41;
        private Button btn_40;
        private Button btn_39;
        private Button btn_38;
        private Button btn_37;
        private Button btn_36;
        private Button btn_31;
        private Button btn_26;
        private Button btn_34;
        private Button btn_35;
        private Button btn_33;
        private Button btn_32;
        private Button btn_22;
        private Button btn_30;
        private Button btn_23;
        private Button btn_29;
        private Button btn_24;
        private Button btn_28;
        private Button btn_25;
        private Button btn_27;
        private Button btn_21;
        private Button bsalircombo;
        public Button bCortesia;
        public Label lblProducto1;
        public Label lblProducto2;
        public Label lblCodigoPadre;
        private GroupBox gbxComboEspecial;
        private TrackBar trackBar4;
        private Button btn_50;
        private Button btn_49;
        private Button btn_48;
        private Button btn_47;
        private Button btn_46;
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
        private Button bntCocionCarne;
        private Button bntSeparacion;
        private Label label4;
        private Button botoncerrar;
        private Button btn_10;
        private Button btn_9;
        private Button btn_8;
        private Button btn_7;
        private Button btn_6;
        public Label lblMontoDesc;
        public Label lbldescuento;
        #endregion
    }
}
