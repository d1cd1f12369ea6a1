/*
 * Sets up the payment and invoicing screen for a sale, and handles what happens when that screen
 * is closed and when the customer's name is typed. The constructor creates the service objects,
 * builds the controls and stores the instance in the static frmFacturar. Load first reads the
 * cashier's enablement and stops early if there is none. When Principal.ActivaSFE is set, it binds
 * the identity-document combo and picks a CUFD. It then paints the totals, checks which terminal
 * the cashier uses and calls EliminarDescuento. Closing cancels itself and only hides the form,
 * then re-enables whichever screen opened it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CommonClass;
using BusinessLogic;
using System.Data;
using System.Threading;
using FlexCell;
using VelleLio.Reportes;
using Newtonsoft.Json;
using System.Collections.Generic;
using Microsoft.PointOfService;
using System.Drawing.Printing;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using BusinessLogic.Interfaces.Facturacion_SFE;
using BusinessLogic.Negocio.Facturacion_SFE;
using BusinessLogic.Negocio.Facturacion_SFE.WebApi;
using BusinessLogic.Interfaces;
using BusinessLogic.Negocio;

namespace VelleLio
{
    public partial class Facturar : Form
    {
        /// <summary>
        /// Each of these is given a concrete implementation in the constructor, before
        /// InitializeComponent runs. _GestorValesWebApi and _GestorAnulaFactura are not readonly,
        /// so later code may replace them.
        /// </summary>
        private readonly IApiSincronizacionServices _ApiSincronizacionServices;
        private readonly IFacturacionServices _FacturacionServices;
        private IGestorValesWebApi _GestorValesWebApi;
        private readonly IGestorFacturas _GestorFacturas;
        private readonly IGestorCatalogos _GestorCatalogos;
        private readonly IGestorCufd _GestorCufd;
        private readonly IGestorCajeros _GestorCajeros;
        private IGestorAnulaFactura _GestorAnulaFactura;

        /// <summary>
        /// Set by every constructor call, so it always points at the most recently built instance.
        /// Because closing only hides the form, that instance stays alive and reusable through this
        /// field.
        /// </summary>
        public static Facturar frmFacturar;
        /// <summary>
        /// Copied from MenuPrincipal.display on every Load, so this form shares whatever
        /// LineDisplay the main menu opened instead of claiming its own.
        /// </summary>
        public static LineDisplay display;
        FacturacionIceDto facturacionIceDto;
        FacturaResponseDto res;

        #region Variables
        //VARIABLES GLOBALES PUBLICAS PARA QUE SEAN VISTAS EN TODAS LAS VENTANAS DE LA LIBRERIA
        public static bool VentaConcluida = false;
        public static bool EsFacturaManual = false;
        private bool _Moneda = false, _Vale = false; //para controlar el tipo de moneda seleccionada dólares bolivianos
        private bool _soloUnaVezNumero4 = false;
        public double CotizacionDolar = 0; //Cotizacion del dolar
        /// <summary>
        /// Load only reads total, Ice, SinIcetotal and porcentajeDesc to paint the totals, and
        /// rounds porcentajeDesc. If nothing sets them first, every total shows 0.00.
        /// </summary>
        public double total = 0, Ice = 0, SinIcetotal = 0, porcentajeDesc = 0, TotalTarjeta = 0, TotalCC = 0; //variables de total
        /// <summary>
        /// Static copy of the net total worked out in Load, readable without holding a reference to
        /// the form.
        /// </summary>
        public static double Total_Netooo = 0; // variable total general
        public static double rows = 0, num5 = 0; //variables para imprimir comanda
        public decimal VarCxC = 0; //variable para verificar si existe venta a credito
        private double _Cambio = 0; //control de cambio
        private double _DescuentoVale = 0; //control de descuento
        private decimal _DescuentoAdicional = 0; //control de descuento por gift card
        /// <summary>
        /// Both tables are cleared to null whenever the form is closed.
        /// </summary>
        public System.Data.DataTable GridFValeVigente, GridFValeVigenteCodQR;  //para verificar si la venta es con vale o no
        public int Factura, NumComanda; //variables para el número de factura y comanda
        public static int NumerodeFactura = 0; //variable numero de factura para CO y RES
        private int _ButtonVariable = 0, _Banderita = 0; //control de botones
        private int _TipoDocumentoId = 0;
        /// <summary>
        /// CodCxC is reset to _CuentaContab every time the form is closed.
        /// </summary>
        public static string CodCxC = "", NumerodeAutorizacion = "",CadenaPostPago;
        public static string NombreDescuento = "";
        private string _Cod_Referencia = "", _Cod_Vale = "", Cod_Cliente = "", _CodCliente = "";
        /// <summary>
        /// Both arrays are built in Load from this form, with the prefixes "btn" and "numero". That
        /// happens only after the cashier check passes, so they stay null when Load returns early.
        /// </summary>
        private ArrayControles<Button> _Arraybtn;
        private ArrayControles<TextBox> _ArrayNumero;
        /// <summary>
        /// Cleared whenever txtRazonSocial or txtNombre gets focus.
        /// </summary>
        private object senderaux;

        private bool SinRespuestaSIAT = false;
        string resXML = "";
        HoraFechaDto fechaSin = new HoraFechaDto();
        private FacturaStandardRequestDto facturaStandardRequestDto = new FacturaStandardRequestDto();
        private FacturaIceRequestDto facturaIceRequestDto = new FacturaIceRequestDto();
        private string CadenaInsumosFaltantes = "";
        private string AjusteCodProdIce = "";
        private decimal AjusteSumaIce = 0;
        private decimal AjusteSumaIce2 = 0;
        private int AjusteposicionIce = 0;


        /// <summary>
        /// Field initializers run when the form is constructed. These copy Principal's settings at
        /// that moment, and later changes to those Principal fields are not seen by this instance.
        /// </summary>
        private int _FuenteFactura = Principal.WN_FACFUEN;
        private string _Notaventa = Principal.WL_NOTAVENTA;
        private string _GlosaMultiple = Principal.WL_GLOSA_MULT;
        private string _NombreEmpresaPrincipal = Principal.WC_TITULO1;
        private string _CodSuc = Principal.WC_SUC;
        private string _WCoi = Principal.WN_COI.ToString();
        private string _ActvidadEconomica = Principal.WC_ACT_ECO;

        private string _DireccionCentral = Principal.WC_DIR_EMPRESA;
        private string _TelefonoCentral = Principal.WC_TEL_EMPRESA;
        private string _NitEmpresa = Principal.WC_NIT;
        private string _CuentaContab = Principal.WC_CONTA;
        private string _CodUsuarioEventual = Principal.WC_CONTA;
        private bool _ImprimeHoraFactura = Principal.WL_IMP_HORAFACT, _UsarICE = Principal.WL_ICE,
            _FactTercero = Principal.WL_FACT_TERCERO, _ImprimirBoucherParaVale = Principal.WL_IMPVAL_BOUCH, _VentascodigoBarra = Principal.WL_CODBARRA;
        private double _MontoMenorDescuento = Principal.WN_MONMEN_DESC, _MontoFactura = Principal.WN_MONTOMAXFAC;
        private bool WL_RESTAURANTE = Principal.WL_RESTAURANTE;
        public bool EsVentaInstitucional = false, EsCxcDelivery = false, PaqueteVales = false, PedidoInmediato = false;
        public bool correctoDescuento = true;
        private bool _Duplicado = false, _TareaVales = false;
        private bool _ImpTermica = true;
        private bool _CuentasporCobrarFactura = false;
        private bool _NoEncontrado = false, _VentaPagoQR = false, _VentaPagoDelivery = false;
        private double _IceMontoEmpresa = 0, _DescuentoEmpresa = 0, _AnotadoEmpresa = 0, _TarjetaEmpresa = 0,
            _CxCobrarEmpresa = 0, _ValesEmpresas = 0, _CobradoEmpresas = 0, CambioEmpresa = 0;
        private double _EfectivoTercero = 0;
        public System.Data.DataTable dtDosificacion = null, dtDosificacionNueva = null, dtProductosEmpresas = null, dtMesa = null;
        private System.Data.DataTable _DtDatosCajero = null;
        public int contadorEmpresas = 0;
        public int nroMesa = 0;
        /// <summary>The waiter's tables screen when it opened this charge (its manual invoice); otherwise null.</summary>
        public Alratia.CamFacturacionMesas Mesas;
        private int _FacturaPantalla = 0;
        private string _PuntoV = "";
        private string _CodPuntoVenta = "";
        private string _NumHabilitacionCajero = "";
        private string _CodDescuentoVenta = "";
        /// <summary>
        /// Filled from fechaNuevoSFV in Load, and only once cashier data has been found.
        /// </summary>
        private DateTime _FechaImplementacionSFV;

        private Grid _DgwDatos = new Grid();//para cargar los detalles de los platos seleccionados a la grilla 
        /// <summary>
        /// Read from the server once, when the form object is built, not at each sale. Because the
        /// form is hidden and reused, this value can be older than the current sale.
        /// </summary>
        private DateTime _FechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();
        public DateTime _HoraFactura;

        private BusinessLogic.ConfigControlador confControlador = new BusinessLogic.ConfigControlador();
        private CuentasporCobrarControlador _CuentasporCobrarControlador = new CuentasporCobrarControlador();
        private SucursalesControlador _SucursalesControlador = new SucursalesControlador();
        private MenuVentasControlador _MenuVentasControlador = new MenuVentasControlador();
        private InicioFacturacionControlador _InicioFacturacionControlador = new InicioFacturacionControlador();
        private ImpresorasControlador _ImpresorasControlador = new ImpresorasControlador();
        private FacturarControlador _FacturarControlador = new FacturarControlador();
        private PersonalControlador _PersonalControlador = new PersonalControlador();
        private PostPagoControlador _PostPagoControlador = new PostPagoControlador();
        private ReservasyDeliveryControlador _ReservasyDeliveryControlador = new ReservasyDeliveryControlador();
        private TransferenciaControlador _TransferenciaControlador = new TransferenciaControlador();
        private Random _Random = new Random();
        private int verifica = 0;
        private CuentasporCobrar frmCxC;
        private CuenPorCobrarDelivery frmCxCDelivery;
        private Descuentos frmDescuentos;
        private ValesQR frmValesQR;

        public BusquedaEmpleado EmpleadoInstiEncontrado;
        /// <summary>
        /// Holds the last name text box that was clicked (txtRazonSocial or txtNombre). It is
        /// public, so other code can tell which box to fill.
        /// </summary>
        public object TextBoxAux = null;
        #region VariablesSFV
        private int _PuntoVentaId;
        private FacturaIceRequestDto _FacturaIceRequestDto;
        private FacturacionDto _FacturacionDto;
        private FacturDto _FacturDto;
        private List<FacturDetalleDto> _FacturDetalleDtos;
        private List<FacturDetalleComboEspecialDto> _FacturDetalleComboEspecialDtos;
        private List<FacturDetallePrecioDetalleDto> _FacturDetallePrecioDetalleDtos;
        private List<FacturDetalleProdPackDto> _FacturDetalleProdPackDtos;
        private List<EstadisticaPresasSaboresDto> _EstadisticaPresasSaboresDtos;
        private List<MaterialUsoProduccionDto> _MaterialUsoProduccionDtos;
        private FacturaCompraVentaCabeceraDto _FacturaCompraVentaCabeceraDto;
        private List<FacturaCompraVentaDetalleDto> _FacturaCompraVentaDetalleDtos;
        private Sfe_FacturaIceCabeceraDto _Sfe_FacturaIceCabeceraDto;
        private List<Sfe_FacturaIceDetalleDto> _Sfe_FacturaIceDetalleDtos;
        private List<Sfe_FacturaStandardCabeceraDto> _Sfe_FacturaStandardCabeceraDtos;
        private Sfe_FacturaStandardDetalleDto _Sfe_FacturaStandardDetalleDto;
        private CufRequestDto _CufRequestDto;
        private List<GrillaDetalleDto> _GrillaDetalleDtos;
        private FacturaEmitidaDto _FacturaEmitidaDto;
        private int _TipoEmision;
        private int _TipoMetodoPagoId;
        private bool _Giftcard;
        private int _CodigoExcepcion;
        #endregion VariablesSFV
        #endregion Variables
        private CancellationTokenSource cts;
        // Con array de rutinas ahorra varias lineas de codigo. Es recomendable trabajar con arrays de celdas. En este caso insertare los numeros de la calculadora.
        private string[] Numero;
        // Creamos otro "array", ahora para los operadores matematicos mas usados.
        private string[] Texto;
        // Y declaramos las dos variables que guardaran en que lugar de cada array estamos actualmente. Son iguales a los satelites de una segunda carretera. La posicion actual siempre es 0 y segun se aumenta la cuenta las posiciones van aumentando.
        private int ContadorNumero;
        private int ContadorTexto;

        #region Controles
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label2;
        private GroupBox groupBox1;
        private Button btn_11;
        private Button button6;
        private Button button7;
        private Button btn_10;
        private Button btn_1;
        private Button btn_2;
        private Button btn_3;
        private Button btn_4;
        private Button btn_5;
        private Button btn_6;
        private Button btn_7;
        private Button btn_8;
        private Button btn_9;
        private Button btn_12;
        private TextBox numero_6;
        private TextBox numero_3;
        private Label label4;
        private Label label3;
        private Label label6;
        private Label label5;
        private Label label8;
        private TextBox txtCambio;
        private Label label9;
        private Label label10;
        private Label label11;
        private Label label12;
        private GroupBox groupBox4;
        public TextBox Cambio_Descuento;
        private Label label7;
        public TextBox numero_5;
        public Button button8;
        public Grid grid1;
        public Button ButtonEfectivo;
        public Button ButtonTarjeta;
        public TextBox txtTotal;
        public TextBox Total_Neto;
        public TextBox Porcentaje;
        public Button button3;
        public TextBox numero_1;
        public TextBox txtNombre;
        public TextBox txtRazonSocial;
        public TextBox numero_4;
        public Button button9;
        public Button button1;
        public Button button2;
        public Button button4;
        public Button button12;
        public TextBox numero_2;
        public Label lblFacComputarizada;
        public Button button10;
        public Button button5;
        public Button buttonCuentasPorCobrar;
        public Label label13;
        private Label CostoE;
        private TextBox txtCostodeEnvio;
        private Label label15;
        private Label label14;
        public Button registrar;
        private Label label16;
        public TextBox txtsaldo;
        private GroupBox groupBox2;
        private RadioButton p2;
        private RadioButton p1;
        public ComboBox cmbNIT;
        private RadioButton radioButton1;
        public GroupBox groupBox3;
        public RadioButton radioButton2;
        public GroupBox groupBox5;
        private CachedCrystalReport1 cachedCrystalReport11;
        private CachedCrystalReport1 cachedCrystalReport12;
        private CachedCrystalReport1 cachedCrystalReport13;
        private CachedCrystalReport1 cachedCrystalReport14;
        private Label lblMoneda;
        public TextBox txtSinIceTotal;
        private Label label18;
        public TextBox txtIce;
        private Label label17;
        private Label label19;
        private Label label20;
        public Button butValesAdd;
        private Label label21;
        public TextBox txtComplementoCi;
        public TextBox txtNroTarjetaInicial;
        public TextBox txtNroTarjetaFinal;
        private Label label22;
        private Label label23;
        private GroupBox gbxNroTarjeta;
        private Label label24;
        public ComboBox cmbTipoDocumento;
        public Button buttonGifcard;
        private Label label25;
        public TextBox txtEmail;
        public TextBox txtDescuentoAdicional;
        private Label lblDescuentoAdicional;
        public Button ButtonQR;
        public Button buttonDelivery;
        public GroupBox gbxTipoImpresion;
        private CheckBox chkFacturaCorta;
        #endregion Controles

        #region constructor

        /// <summary>
        /// The order matters: the services exist before the designer controls, and frmFacturar is
        /// assigned before FindLimpiarLED runs. Anything that method reaches through frmFacturar
        /// therefore already sees this instance.
        /// </summary>
        public Facturar()
        {
            
            _ApiSincronizacionServices = new ApiSincronizacionServices();
            _FacturacionServices = new FacturacionIceServices();
            _GestorValesWebApi = new GestorValesWebApi();
            _GestorCatalogos = new GestorCatalogos();
            _GestorFacturas = new GestorFacturas();
            _GestorCufd = new GestorCufd();
            _GestorCajeros = new GestorCajeros();
            _GestorAnulaFactura = new GestorAnulaFactura();
            InitializeComponent();
            frmFacturar = this;
            FindLimpiarLED();
        }

        #endregion proptery
        #region Methods

        /// <summary>
        /// Runs each time the form loads. Until Principal.ActivaSFE is confirmed, it keeps the
        /// fields for that invoicing mode hidden. If the user is not an enabled cashier, it returns
        /// before setting up the calculator, totals or terminal check.
        /// </summary>
        private void Facturar_Load(object sender, EventArgs e)
        {
            // Ocultar Datos Sfv
            gbxNroTarjeta.Visible = false;
            cmbTipoDocumento.Visible = false;
            label24.Visible = false;
            txtEmail.Visible = false;
            label25.Visible = false;

            // Clears the amount field so a reused form does not show the previous amount on
            // screen.
            numero_4.Text = ""; // para limpiar el total de la pantalla
            ButtonQR.Visible = Principal.WL_PAGOQR; //mostrar botón QR
            buttonDelivery.Visible = Principal.WL_PAGO_DLVRY; //mostrar botón delivery

            display = MenuPrincipal.display;
            
            // The registry value "TipoImpresora" is parsed as an integer, and any nonzero value
            // counts as true. A non-numeric value throws a FormatException here, which aborts the
            // rest of Load.
            _ImpTermica = Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("TipoImpresora")));

            buttonCuentasPorCobrar.Enabled = true;
            lblMoneda.Text = "BOLIVIANOS";
            // Reloaded on every Load for the branch _CodSuc.
            dtDosificacionNueva = _InicioFacturacionControlador.ObtieneDosificacionNueva(_CodSuc);

            _DtDatosCajero = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
            // Columns 2, 0 and 1 of the first cashier row give the enablement name, its code and
            // the enablement number. Only the first row is used if more than one comes back.
            if (_DtDatosCajero.Rows.Count > 0)
            {
                _PuntoV = _DtDatosCajero.Rows[0][2].ToString();//Habilitacion Cajero
                _CodPuntoVenta = _DtDatosCajero.Rows[0][0].ToString();//Codigo Habilitacion Cajero
                _NumHabilitacionCajero = _DtDatosCajero.Rows[0][1].ToString();
            }
            else
            {
                // With no cashier row, these placeholder values are stored and Load returns at
                // once. SFE setup, the calculator arrays, the totals, the terminal check and
                // EliminarDescuento never run, yet the form can still be shown.
                _PuntoV = "PEDIDOS";
                _CodPuntoVenta = "02";
                _NumHabilitacionCajero = "0";
                MessageBox.Show("No se encuentra habilitado como cajero");
                return;
            }


            _FechaImplementacionSFV = _FacturarControlador.fechaNuevoSFV();
            // The same flag pair is tested when closing. Together they decide whether
            // FacturacionBarras or Facturacion is the screen that opened this sale. A null or
            // empty comanda number on that screen becomes "0".
            if (_VentascodigoBarra == true && Principal.codigoBarraSinMostrador == true)
            {
                if (FacturacionBarras.NumComandaDelivery == null || FacturacionBarras.NumComandaDelivery == "")
                    FacturacionBarras.NumComandaDelivery = "0";
            }
            else
            {
                if (Facturacion.NumComandaDelivery == null || Facturacion.NumComandaDelivery == "")
                    Facturacion.NumComandaDelivery = "0";
            }

            // Extra setup that runs only when Principal.ActivaSFE is on: it shows the identity and
            // email fields, passes on the API token, and starts fresh detail lists.
            if (Principal.ActivaSFE)
            {
                
                gbxNroTarjeta.Visible = true;
                cmbTipoDocumento.Visible = true;
                label24.Visible = true;
                txtEmail.Visible = true;
                label25.Visible = true;

                _ApiSincronizacionServices.Token = Principal.TokenSistemasDto.Token;

                // New lists replace whatever a previous Load left in these fields, so the details
                // of one sale do not carry into the next.
                _FacturDetalleDtos = new List<FacturDetalleDto>();
                _EstadisticaPresasSaboresDtos = new List<EstadisticaPresasSaboresDto>();
                _FacturDetalleComboEspecialDtos = new List<FacturDetalleComboEspecialDto>();
                _FacturDetallePrecioDetalleDtos = new List<FacturDetallePrecioDetalleDto>();
                _FacturDetalleProdPackDtos = new List<FacturDetalleProdPackDto>();
                _FacturaCompraVentaDetalleDtos = new List<FacturaCompraVentaDetalleDto>();
                _MaterialUsoProduccionDtos = new List<MaterialUsoProduccionDto>();
                _Sfe_FacturaIceDetalleDtos = new List<Sfe_FacturaIceDetalleDto>();
                _Sfe_FacturaStandardCabeceraDtos = new List<Sfe_FacturaStandardCabeceraDto>();
                // The enabled-cashier data is cached on Principal and fetched only when it is
                // missing. _PuntoVentaId then comes from it.
                if (Principal.CajeroHabilitadoDto == null)
                    Principal.CajeroHabilitadoDto = _GestorCajeros.ObtenerDatosCajeroHabilitadoUsuario(Principal.idUsuarioPrincipal, true);
                _PuntoVentaId = Principal.CajeroHabilitadoDto.PuntoVentaId;
                if (_VentascodigoBarra == true && Principal.codigoBarraSinMostrador == true)
                {
                    // A non-empty CodigoCafc on the calling screen selects the contingency lookup,
                    // by branch and contingency date. Otherwise the CUFD is looked up by branch
                    // and point of sale. FirstOrDefault leaves Principal.CufdActivoDto null when
                    // nothing matches.
                    if (!String.IsNullOrEmpty(FacturacionBarras.frmFacturacionBarras.CodigoCafc))
                        Principal.CufdActivoDto = _GestorCufd.ObtenerCufdParacontingencias(Convert.ToInt32(Principal.WC_SUC), FacturacionBarras.fechaContingencia)
                        .FirstOrDefault();
                    else
                        Principal.CufdActivoDto = _GestorCufd.ObtenerCufdPorPuntoVenta(Principal.CuisDto.SucursalId, _PuntoVentaId, true).FirstOrDefault();
                }
                else
                {
                    if (!String.IsNullOrEmpty(Facturacion.frmFacturacion.CodigoCafc))
                        Principal.CufdActivoDto = _GestorCufd.ObtenerCufdParacontingencias(Convert.ToInt32(Principal.WC_SUC), Facturacion.fechaContingencia)
                        .FirstOrDefault();
                    else
                        Principal.CufdActivoDto = _GestorCufd.ObtenerCufdPorPuntoVenta(Principal.CuisDto.SucursalId, _PuntoVentaId, true).FirstOrDefault();
                }

                _CodigoExcepcion = 0;

                if (Principal.CajeroHabilitadoDto == null)
                {
                    Principal.CajeroHabilitadoDto = _GestorCajeros.ObtenerDatosCajeroHabilitadoUsuario(Principal.idUsuarioPrincipal, true);
                }
                _GrillaDetalleDtos = new List<GrillaDetalleDto>();
                cmbTipoDocumento.Visible = true;
                label24.Visible = true;
                gbxNroTarjeta.Visible = true; // Ver el Nro de Doc Identidad mediante el CI
                // The handler is taken off while the data source, members and initial value 1 are
                // set, then put back. This keeps cmbTipoDocumento_SelectedIndexChanged from firing
                // during binding; it only fires for the user's own choices.
                cmbTipoDocumento.SelectedIndexChanged -= cmbTipoDocumento_SelectedIndexChanged;
                cmbTipoDocumento.DataSource = Principal.TipoDocumentoIndetidadDtos;
                cmbTipoDocumento.ValueMember = "DatoId";
                cmbTipoDocumento.DisplayMember = "Descripcion";
                cmbTipoDocumento.SelectedValue = 1;
                txtComplementoCi.Enabled = true; // Mejor libre
                cmbTipoDocumento.SelectedIndexChanged += cmbTipoDocumento_SelectedIndexChanged;
            }

            // The gift card button, label and extra-discount box are all shown or hidden together
            // by Principal.WL_GIFCARD.
            buttonGifcard.Visible = Principal.WL_GIFCARD;
            lblDescuentoAdicional.Visible = Principal.WL_GIFCARD;
            txtDescuentoAdicional.Visible = Principal.WL_GIFCARD;
            // Both start at 1 on every Load, which matches the SelectedValue of 1 given to
            // cmbTipoDocumento above.
            _TipoDocumentoId = 1;
            _TipoMetodoPagoId = 1;
            grid1.Locked = true; //para desactivar ediciones en la grilla de la factura
            Descuentos.Tipo = false; //para que primero muestre el cuadro de descuentos
            groupBox3.Visible = false; //definir si se usará el groupbox3 de la aplicación
            
                // Both control flags are set to 1 before the arrays and event handlers are wired,
                // so the calculator starts in its initial state.
                _ButtonVariable = 1; //iniciar botones
                _Banderita = 1;
                _Arraybtn = new ArrayControles<Button>("btn", this);
                _ArrayNumero = new ArrayControles<TextBox>("numero", this);

                asignarEventos(); //asignaciones de eventos a los botones de cálculo
                asignarEventos2(); // eventos para calculadora y selector de tipo de cliente
                numero_4.SelectionStart = 1; //desactivar el cursor en este textbox

                construyegrid();

                //Obtener última cotización del dolar
                DataTable lo_dt = _InicioFacturacionControlador.ObtieneUltimaCotizacionDolar();
                if (lo_dt.Rows.Count > 0)
                {
                    // The rate is read from column 2 of the first row returned. The "##,##0.00"
                    // format follows the current culture, so 6.96 shows as 6.96 and 12345.6 shows
                    // as 12,345.60 under an English culture.
                    CotizacionDolar = TipoDouble(lo_dt.Rows[0][2].ToString());
                    label15.Text = CotizacionDolar.ToString("##,##0.00");
                }
                else
                    MessageBox.Show("No hay cotizaciones de _Dolar existentes");
                //pintar dígitos en los textbox
                txtTotal.Text = total.ToString("##,##0.00");
                txtIce.Text = Ice.ToString("##,##0.00");
                txtSinIceTotal.Text = SinIcetotal.ToString("##,##0.00");
                // With MidpointRounding.AwayFromZero, a value exactly halfway at the third decimal
                // rounds up in size instead of to the even digit.
                porcentajeDesc = Math.Round(porcentajeDesc, 2, MidpointRounding.AwayFromZero);
                Porcentaje.Text = porcentajeDesc.ToString("##,##0.00");
                // The discount is worked out from the percentage text after rounding, so the
                // two-decimal percentage on screen is the one that applies. It comes off only the
                // amount without ICE, and ICE is added back undiscounted. Example: SinIcetotal
                // 100, Porcentaje 10, Ice 5 gives 100 - 10 = 90, then 90 + 5 = 95.00.
                double descuentoo = SinIcetotal - (SinIcetotal * (TipoDouble(Porcentaje.Text)) / 100);
                descuentoo = Math.Round(descuentoo + Ice, 2, MidpointRounding.AwayFromZero);
                Total_Neto.Text = descuentoo.ToString("##,##0.00");
                Total_Netooo = descuentoo;

                numero_3.Text = "";
                numero_2.Text = "";
                txtCambio.Text = "";
                Cambio_Descuento.Text = "0.00";
                numero_5.Text = "";
                // Shows the sum of column 4 of grid1. The line just above clears the box first.
                numero_5.Text = SumaTabla(grid1, 4).ToString("##,##0.00");

                CambioCajero();

                Descontar();

                numero_4.Focus();
                Delivery();
                // The current machine name is the one saved as the cashier's terminal when no
                // terminal is stored yet.
                string terminal = Environment.MachineName;
                string usuario = Principal.idUsuarioPrincipal;
                DataTable verificaTerminal = _InicioFacturacionControlador.ObtieneInicioFacturacion(usuario, false);

                DataTable dt3 = _InicioFacturacionControlador.VerificaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSuc);
                // The check runs only when both the billing-start record for the user and the
                // cashier-terminal record exist. If either is empty, groupBox5 is hidden and no
                // terminal is saved.
                if (verificaTerminal.Rows.Count > 0 && dt3.Rows.Count > 0)
                {

                    // An empty stored terminal means this machine claims it. The record is then
                    // read again, so the comparison below sees the value just saved.
                    if (dt3.Rows[0][0].ToString() == "")
                        _InicioFacturacionControlador.InsertaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSuc, terminal);
                    dt3 = _InicioFacturacionControlador.VerificaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSuc);

                    // On the cashier's own terminal, radioButton2 is checked, registrar is hidden
                    // and button8 is shown. On any other terminal, a message names the terminal
                    // already in use and groupBox5 is hidden.
                    if (dt3.Rows[0][0].ToString() == terminal)
                    {
                        radioButton2.Checked = true;
                        registrar.Visible = false;
                        button8.Visible = true;
                        groupBox3.Visible = false;
                    }
                    else
                    {
                        MessageBox.Show("Este Cajero ya Inicio Sesión en la Terminal " + dt3.Rows[0][0].ToString());
                        groupBox5.Visible = false;
                    }
                }
                else
                   groupBox5.Visible = false;

            // Runs only when Load gets past the cashier check, whatever the terminal check
            // decided.
            EliminarDescuento();
        }
        #endregion 

        #region Cerrar
        /// <summary>
        /// Closing is always cancelled, so the form is hidden and kept alive for reuse through
        /// frmFacturar. The vale tables, VentaConcluida and CodCxC are reset first, whichever
        /// screen gets control back.
        /// </summary>
        private void Facturar_FormClosing(object sender, FormClosingEventArgs e)
        {
            GridFValeVigente = null;
            GridFValeVigenteCodQR = null;
            e.Cancel = true;
            VentaConcluida = false;
            CodCxC = _CuentaContab;

            //codigo para mostrador local
            Boolean mostrador_local = !Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("Mostrador")));
            if (mostrador_local)
            {
                this.Hide();
                ControlMesas.frmControlMesas.Enabled = true;
            }
            else
            {
                // A waiter's tables screen set in Mesas takes priority over the barcode and
                // standard billing screens.
                if (Mesas != null)
                {
                    this.Hide();
                    Mesas.Enabled = true;
                }
                else if (_VentascodigoBarra == true && Principal.codigoBarraSinMostrador == true)
                {
                    
                    // The copied vale value is always reset. The calling screen's discount labels
                    // and its CodigoCafc are cleared only when no sale is being finalized, so
                    // closing with the X does not leave a discount or contingency code behind.
                    FacturacionBarras.ValorValeCopia = 0;
                    this.Hide();
                    if (!FacturacionBarras.FinalizandoVenta)
                    {
                        FacturacionBarras.FinalizandoVenta = false;
                        FacturacionBarras.frmFacturacionBarras.Enabled = true;
                        FacturacionBarras.EsValeValor = false;
                        FacturacionBarras.frmFacturacionBarras.lbldescuento.Text = "0";
                        FacturacionBarras.frmFacturacionBarras.lblMontoDesc.Text = "0";
                        FacturacionBarras.frmFacturacionBarras.CodigoCafc = null; //Se limpian variables staticas si se cierra el formulario Facturacion por la X
                    }
                }
                else
                {
                    // Same reset as the barcode branch, and FechaEmision is also cleared here on
                    // the standard billing screen.
                    Facturacion.ValorValeCopia = 0;
                    this.Hide();
                    if (!Facturacion.FinalizandoVenta)
                    {
                        Facturacion.FinalizandoVenta = false;
                        Facturacion.frmFacturacion.Enabled = true;
                        Facturacion.EsValeValor = false;
                        Facturacion.frmFacturacion.lbldescuento.Text = "0";
                        Facturacion.frmFacturacion.lblMontoDesc.Text = "0";
                        Facturacion.frmFacturacion.CodigoCafc = null; //Se limpian variables staticas si se cierra el formulario Facturacion por la X
                        Facturacion.frmFacturacion.FechaEmision = null; //Se limpian variables staticas si se cierra el formulario Facturacion por la X
                    }
                }
            }
        }
        #endregion
        
        #region Datos de Facturación
        private void txtRazonSocial_Enter(object sender, EventArgs e)
        {
            senderaux = null;
        }
        /// <summary>
        /// Typing a business name copies it into txtNombre and cmbNIT. The two handlers set each
        /// other's Text, but the loop stops because assigning an unchanged Text raises no second
        /// TextChanged.
        /// </summary>
        private void txtRazonSocial_TextChanged(object sender, EventArgs e)
        {
            txtNombre.Text = txtRazonSocial.Text;
            cmbNIT.Text = txtNombre.Text;
        }

        /// <summary>
        /// Remembers this box as the last one clicked, through TextBoxAux.
        /// </summary>
        private void txtRazonSocial_Click(object sender, EventArgs e)
        {
            TextBoxAux = sender;
        }
        #endregion

        #region Datos de envío
        private void txtNombre_Enter(object sender, EventArgs e)
        {
            senderaux = null;
        }

        /// <summary>
        /// Mirrors txtRazonSocial_TextChanged, so the shipping name and the business name always
        /// hold the same text, and so does cmbNIT.
        /// </summary>
        private void txtNombre_TextChanged(object sender, EventArgs e)
        {
            txtRazonSocial.Text = txtNombre.Text;
            cmbNIT.Text = txtNombre.Text;
        }

        private void txtNombre_Click(object sender, EventArgs e)
        {
            TextBoxAux = sender;
        }
        /// <summary>
        /// Runs both validations each time focus leaves the name box, in this order: validaDatos
        /// first, then validaMonto300.
        /// </summary>
        private void txtNombre_Leave(object sender, EventArgs e)
        {
            validaDatos();
            validaMonto300();
        }
        #endregion
    }
}
