/*
 * Drives the point-of-sale invoicing form: product menus, a sales grid, the running total, voucher
 * balances and the checks run before a sale is accepted. On load it reads branch settings copied
 * from Principal, and when SFE is active it loads product homologations. It then loads the
 * dosification data and cashier data, builds the paged button menus and, for a delivery order,
 * refills the grid with that order's products. Many flags and customer fields are static, so other
 * forms read and set them while this form is open; frmFacturacion points back at the current
 * instance. Accepting a sale runs button34_Click, which first checks the voucher balance and then
 * the executable version against Principal.WC_VERSION before calling AceptarFacturacion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.PointOfService;
using FlexCell;
using Newtonsoft.Json;
using VelleLio.Reportes;
using BusinessLogic;
using BusinessLogic.Interfaces.Facturacion_SFE;
using BusinessLogic.Negocio.Facturacion_SFE;
using CommonClass;
using DataAccessLayer.Pocos;

namespace VelleLio
{
    public partial class Facturacion : System.Windows.Forms.Form
    {
        #region ATRIBUTOS
        /// <summary>
        /// Read by Facturar_FormClosing: while this is false, closing Facturar re-enables this
        /// form.
        /// </summary>
        public static bool FinalizandoVenta;
        public static bool EsHamburguesa;
        public static bool BanderitaDelivery;
        public static bool CajeroVendeDelivery;
        public static bool EsParaDespuesElPedidoDelivery;
        public static bool EsFacturaManual;
        public static string fechaContingencia;
        public static string fechaFacturaContingencia;
        /// <summary>
        /// Instance field, unlike the static contingency dates above, so every new Facturacion
        /// starts it at 0.
        /// </summary>
        public int NrofacturaContigencia = 0;
        public static bool varDelivery;
        public static bool varConCosto;
        public static bool EsVale;
        public static bool EsValeValor;
        public static bool LocalLLevar;
        public static bool ExisteInsumosFaltantes;
        private bool _TipoVale;
        private bool _MasOpciones;
        private bool _Estado;
        public static string codigoSubMenu;
        public static string Cod_ClienteValeProducto;
        public static string NumComandaDelivery;
        /// <summary>
        /// Set to null by button34_Click before every acceptance, together with FechaEmision.
        /// </summary>
        public string CodigoCafc { get; set; }
        public static string NombreClienteCxC;
        public static string DocumentoNombreClienteCxC;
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
        public FlexCell.Grid GridValesQR = new FlexCell.Grid();
        public FlexCell.Grid GrillaValesQR = new FlexCell.Grid();
        public DataTable GridValeVigente = null;
        public DataTable GridValeVigenteCodQR = null;
        public DataTable dtProductosEmpresas = null;
        public DataTable dtEmpresaproducto = new DataTable();
        public DataTable dtMesa = null;
        public bool esVentaInstitucional = false;
        public bool anulaFacturaSFE = false;
        public bool eliminaFacturaSFEoffline = false;
        public DataTable dtEmpresaProductoFactura = null;
        public DataTable dtPagoQrFactura = null;
        private bool _ComboEspecial = false;
        private bool _ComboNivel = false;
        private bool _ComboSabor = false;

        private bool _SwEmpresas = false;

        private string _ComboEspecialnivel0 = "";
        private string _ComboEspecialnivel1 = "1";
        private string _ComboEspecialnivel2 = "2";

        private string _ValorEquivalenciaDetalle1 = "1";

        public static string CodigoClienteVale;
        private DataTable _DtProdSodas;
        public bool EliminaRegistro = false;
        public bool doscasos = false;
        public bool CancelaEliminacion = false;
        public bool PagoQR = false;
        public bool CodigoQR = false;
        private string _Empresa = "";
        /// <summary>
        /// Copied from Principal once, when the instance is built, so a later change to
        /// Principal.idUsuarioPrincipal is not seen by this form.
        /// </summary>
        private string _IdUsuario = Principal.idUsuarioPrincipal;
        private DataTable _DtDatosCajero = null;
        public static int ContadorInsumosFaltantes;
        public static int NumeroPedidoDelivery;
        private double _CantidadItemComboEspecial = 0;
        private double _CantidadItemComboSabores = 0;

        private int _Contador2, _Contador3, _Contador4;
        private int _Contador;
        public string FechaEmision;
        private DataTable DtServicio;
        private DataTable DtDesagregado;
        public int NumComanda;
        private int _TrackBar;

        public static Cortesias frmCortesias;
        /// <summary>
        /// Assigned in the constructor, so it points at the most recently created Facturacion; the
        /// delivery branch of Facturacion_Load calls the sales grid through it.
        /// </summary>
        public static Facturacion frmFacturacion;
        public static Calculadora frmCalculadora;
        public static Agregados frmAgregados;
        public static Facturar frmFacturar;
        public static SiNo frmSiNo;
        private CuentasporCobrar frmCxC;
        private DatosValeProducto frmDatosValeProd;
        public static Facturar frmFac;
        private PostPago frmPostPago;
        private ValesQR frmValesQR;
        public static double ValorValeCopia;
        public static double DescuentoValeQRCopia;
        public static double TotalaPagar;
        public static double varNumFactura;

        private MenuVentasControlador _MenuVentasControlador = new MenuVentasControlador();
        private HabilitacionCajerosControlador _HabilitacionCajerosControlador = new HabilitacionCajerosControlador();
        private FacturarControlador _FacturarControlador = new FacturarControlador();
        private TransferenciaControlador _TransferenciaControlador = new TransferenciaControlador();
        private ClientesDeliveryControlador _ClientesDeliveryControlador = new ClientesDeliveryControlador();
        private PostPagoControlador _PostPagoControlador = new PostPagoControlador();
        private ConfigControlador confControlador = new ConfigControlador();
        private ImpresorasControlador _ImpresorasControlador = new ImpresorasControlador();
        private ReservasyDeliveryControlador _ReservasyDeliveryControlador = new ReservasyDeliveryControlador();
        private InicioFacturacionControlador _InicioFacturacionControlador = new InicioFacturacionControlador();


        public int nroMesa = 0;

        private bool Existeninguno = true;
        private bool ExisteProdMay = false;
        private bool ExisteProdUni = false;
        private bool ExisteProdNoInsertar = false;
        private int _ContCompleto,_ContadorNumero,_ContadorTexto;
        /// <summary>
        /// These settings are copied from Principal when the form is created and are not read
        /// again. A setting changed while the form is open only takes effect in a new instance.
        /// </summary>
        private string _CodSucursal = Principal.WC_SUC;
        private bool _UsarICE = Principal.WL_ICE;
        private bool _FacturaTercero = Principal.WL_FACT_TERCERO;
        private string _CodUsuarioEventual = Principal.WC_CONTA;
        private bool _HabilitaTercerPrecio = Principal.WL_3ER_PRECIO;
        private string _RazonSocialEmpresaPrincipal = Principal.WC_TITULO1;
        private bool _AllProdPrecioMayorista = Principal.WL_ALL_3ERPREC;
        private bool _VentaInstitucional = Principal.WL_VEN_INSTITUC;
        private string _Sucursal = Principal.WC_SUC;
        private int _Wcoi = Principal.WN_COI;
        private bool _ExistenciaTurnoManana = Principal.WL_EXIS_MANANA;
        private bool _PrecioDetalle = Principal.WL_PRECIO_DET;
        private bool _PrecioMayoristaCantidadMayor = Principal.WL_VTAUNIPREMAY;
        private bool _ActivaSFE = Principal.ActivaSFE;

        private BusinessLogic.SucursalesControlador succontrol;
        private string _Literalbs;
        private string _CodRef;
        private string _CodVale;
        public DataAccessLayer.Pocos.BusquedaEmpleado empleadoInsEncontrado;
        /// <summary>
        /// The field initializer queries the server clock each time a Facturacion is constructed,
        /// before the constructor body runs.
        /// </summary>
        private DateTime FechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();
        /// <summary>
        /// Copies Facturar.display at construction; if Facturar later assigns a different display,
        /// this field keeps the old reference.
        /// </summary>
        private LineDisplay display = Facturar.display;
        private Bitmap[] _ArrayImagen;
        private string[] _ArrayNombre;
        private string[] _ArrayHijo;

        private Bitmap[] _ArrayImagen2;
        private string[] ArrayNombre2;
        private string[] _ArrayHijo2;

        private Bitmap[] _ArrayImagen3;
        private string[] _ArrayNombre3;
        private string[] _ArrayHijo3;
        private Bitmap[] _ArrayImagen4;
        private string[] _ArrayNombre4;
        private string[] _ArrayHijo4;

        private string[] _Completo;
        private string[] _ArrayCantidad;
        private string[] _ArrayNombreExtras;
        public int cantidadQR = 1;
        public int nExtrasProducto = 0;
        public int IdProductoQR = 0;

        private ArrayControles<Button> _ArrayBtn;
        private ArrayControles<Button> _ArrayBtnCombo;
        /// <summary>
        /// Static and reallocated with 100 slots in every Facturacion_Load, so opening a new form
        /// discards the previous list.
        /// </summary>
        public static string[] InsumosFaltantes;
        private string[] _ArrayNumero;
        private string[] _ArrayTexto;

        /// <summary>
        /// The homologation manager and the API service are readonly and set only in the
        /// constructor; the stock manager is also replaceable after construction.
        /// </summary>
        private readonly IGestorHomologacionProductos _GestorHomologacionProductos;
        private IGestorStockInsumo _GestorStockInsumo;
        private List<StockInsumoSaldosDto> _StockInsumoSaldosDtos;
        private readonly IApiSincronizacionServices _ApiSincronizacionServices;

        private System.ComponentModel.IContainer components = null;
        #endregion

        #region CONTROLES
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
        private System.Windows.Forms.Button bottoncerrar;
        public System.Windows.Forms.Label lbldescuento;
        public System.Windows.Forms.Label lblMontoDesc;
        public System.Windows.Forms.Button btVentaInstitucional;
        public System.Windows.Forms.Label lblSaldoDisponible;
        public System.Windows.Forms.Label lblSaldoInstitucional;
        public System.Windows.Forms.Label lblTitulo;
        public System.Windows.Forms.Label lblEquiMayor;
        public System.Windows.Forms.Label lblPrecio;
        public System.Windows.Forms.Button btServicios;
        #endregion

        public Facturacion()
        {
            InitializeComponent();
            _GestorHomologacionProductos = new GestorHomologacionProductos();
            _GestorStockInsumo = new GestorStockInsumo();
            _ApiSincronizacionServices = new ApiSincronizacionServices();
            // Registers this instance in the static frmFacturacion before Load runs, so code
            // reached through frmFacturacion during Load targets this form.
            frmFacturacion = this;
        }

        /// <summary>
        /// Load order matters: the settings and labels come first, then the dosification and
        /// cashier data, then the menu buttons, which need _ArrayBtn built. The grid is built and
        /// the events are wired before the first button click is simulated. Delivery products are
        /// loaded last, into a grid that already exists.
        /// </summary>
        private void Facturacion_Load(object sender, EventArgs e)
        {
            // Fills the static Principal.HomologacionProductosDtos: the service product list when
            // Principal.WL_FACTSERVS is set, otherwise the sales list. It stays untouched when SFE
            // is off.
            if (_ActivaSFE)
            {
                if (Principal.WL_FACTSERVS)
                    Principal.HomologacionProductosDtos = _GestorHomologacionProductos.ObtenerTodosProdVentaServicios(true);
                else Principal.HomologacionProductosDtos = _GestorHomologacionProductos.ObtenerTodosProdVenta(true);
            }

            DateTime horaServidor = ConfigControlador.ObtieneFechaHoraServidor();
            btVentaInstitucional.Visible = _VentaInstitucional;
            btServicios.Visible = Principal.WL_FACTSERVS;
            b4.Enabled = Principal.WL_ANUL_FACACT;

            // Both branches load the stock balances under the same flag. The split between
            // WL_EMP_ALRERA setups is made again inside ObtenerSaldos.
            if (Principal.WL_EMP_ALRERA)
            {
                btVentaInstitucional.Visible = Principal.WL_VEN_INSTITUC;

                if (Principal.WL_SALDOINSUMO)
                    ObtenerSaldos(horaServidor.ToString("yyyy-MM-dd"));
            }
            else
            {
                if (Principal.WL_SALDOINSUMO)
                    ObtenerSaldos(horaServidor.ToString("yyyy-MM-dd"));
            }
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

            // The dosification is loaded before _Empresa is read, and that read takes row 0 of
            // dtDosificaciones, so that table needs at least one row here.
            dtDosificacionesNueva = _InicioFacturacionControlador.ObtieneDosificacionNueva(_CodSucursal);

            // Resets the QR voucher grids, balance, discount labels and voucher client, so no
            // values remain from an earlier sale on this instance.
            GridValesQR.Rows = 1;
            GrillaValesQR.Rows = 1;
            Saldo.Text = "0.00";
            lbldescuento.Text = "0.00";
            lblMontoDesc.Text = "0.00";
            CodigoClienteVale = "";
            _DtDatosCajero = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSucursal);
            pictureBox1.Image = new Bitmap(Principal.tapaCaraMenu, 455, 459);
            _Empresa = dtDosificaciones.Rows[0]["EMPRESA"].ToString();

            Fecha.Text = horaServidor.ToLongDateString();
            Hora.Text = horaServidor.ToLongTimeString();

			// Reallocated on each load and cleared of data from any earlier form, with room for
			// 100 entries.
			InsumosFaltantes = new string[100];
            Facturar.VentaConcluida = true;
            LocalLLevar = true;
            _MasOpciones = true;

            //Arma Menu 
            _ArrayBtn = new ArrayControles<Button>("btn", this);

            //Arma Menu 
            ArmaMenuPrincipal("0");

            // _Contador is read right after ArmaMenuPrincipal("0"). The first track bar is shown
            // only for a count above 5, with Redondea(_Contador, 5) as its maximum; otherwise it
            // is hidden.
            if (_Contador > 5)
            {
                trackBar1.Maximum = Redondea(_Contador, 5);
                trackBar1.Value = 1;
                trackBar1.Visible = true;
            }
            else
                trackBar1.Visible = false;

            // Page 1 is set before the first build; the scroll handlers later recompute _TrackBar
            // from their own bar.
            _TrackBar = 1;
            ConstruccionMenuPrincipal();
            DesapareceBotones2();
            ConstruyendoGrilla();
            asignarEventos();
            // Simulates a click on the first main-menu button so a secondary menu is showing when
            // the form opens.
            btn_1_Click(sender, e);

            HabilitacionFacturacion();
            ExisteInsumosFaltantes = false;
            grid1.Locked = true;
            
            // For a delivery order, the form switches to take-away mode: LLEVAR shows, LOCAL hides
            // and LocalLLevar is cleared. The combo panels and the sub-menu are hidden, and the
            // order's saved products are loaded from varNumAutorizacion and varNumFactura.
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

                DataTable dt = _ClientesDeliveryControlador.ObtieneProductosDelivery(varNumAutorizacion, varNumFactura);

                if (dt.Rows.Count > 0)
                {
                    for (int valor1 = 1; valor1 <= dt.Rows.Count; valor1++)
                    {
                        // Column 2 of the product row holds a quantity, and ArmaGrillaVenta is
                        // called once per unit with the product code from column 1. For example, a
                        // quantity of 3 gives three calls for the same code.
                        for (int valor2 = int.Parse(dt.Rows[valor1 - 1][2].ToString()), ii = 1; ii <= valor2; ii++)
                        {
                            frmFacturacion.ArmaGrillaVenta(dt.Rows[valor1 - 1][1].ToString());
                        }
                        // The cell writes use grid row valor1, so they assume the n-th product row
                        // of the table lands in grid row n. Table columns 3 to 10 go to grid
                        // columns 3, 4, 5 and 8 to 12, trimmed.
                        frmFacturacion.grid1.Cell(valor1, 3).Text = dt.Rows[valor1 - 1][3].ToString().Trim();
                        frmFacturacion.grid1.Cell(valor1, 4).Text = dt.Rows[valor1 - 1][4].ToString().Trim();
                        frmFacturacion.grid1.Cell(valor1, 5).Text = dt.Rows[valor1 - 1][5].ToString().Trim();
                        frmFacturacion.grid1.Cell(valor1, 8).Text = dt.Rows[valor1 - 1][6].ToString().Trim();
                        frmFacturacion.grid1.Cell(valor1, 9).Text = dt.Rows[valor1 - 1][7].ToString().Trim();
                        frmFacturacion.grid1.Cell(valor1, 10).Text = dt.Rows[valor1 - 1][8].ToString().Trim();
                        frmFacturacion.grid1.Cell(valor1, 11).Text = dt.Rows[valor1 - 1][9].ToString().Trim();
                        frmFacturacion.grid1.Cell(valor1, 12).Text = dt.Rows[valor1 - 1][10].ToString().Trim();
                        frmFacturacion.grid1.Row(valor1).AutoFit();
                    }
                }
                this.Text = "Delivery - " + varNombre + " - " + varDireccion;
            }
           
            // The soda product list is loaded once per form load and kept in _DtProdSodas.
            _DtProdSodas = _FacturarControlador.productosNroSodas(true);

            var val = gridQR.Rows;
            
            // Gives the static form an empty EMPRESA_PRODUCTO_FACTURA table built by the transfer
            // controller.
            frmFacturacion.dtEmpresaProductoFactura = _TransferenciaControlador.CrearDataTable("EMPRESA_PRODUCTO_FACTURA");
        }

        /// <summary>
        /// Loads the insumo stock balances into _StockInsumoSaldosDtos for the given yyyy-MM-dd
        /// date and the current branch. With WL_EMP_ALRERA it uses the agency query, or the
        /// ice-cream query when WL_HELADERIA is set; otherwise it uses the general query.
        /// </summary>
        private void ObtenerSaldos(string fecha)
        {
            try
            {
                // Parameters are packed as numbered pairs split by '|': "1_" plus the date, "2_"
                // plus the branch code, and an empty "3_".
                string parametros = "1_" + fecha + "|2_" + Principal.WC_SUC + "|3_";
                if (Principal.WL_EMP_ALRERA)
                {
                    if (Principal.WL_SALDOINSUMO)
                    {
                        List<StockInsumoSaldosDto> saldos = _GestorStockInsumo.ObtenerStockInsumoSaldosAgencia(parametros, false);
                        // The ice-cream result replaces the agency result, which has already been
                        // fetched, so only one list is kept.
                        if (Principal.WL_HELADERIA)
                            saldos = _GestorStockInsumo.ObtenerStockInsumoSaldosHeladeria(parametros, false);
                        _StockInsumoSaldosDtos = saldos;
                    }
                }
                else
                {
                    if (Principal.WL_SALDOINSUMO)
                    {
                        List<StockInsumoSaldosDto> saldos = _GestorStockInsumo.ObtenerStockInsumoSaldos(parametros, false);
                        _StockInsumoSaldosDtos = saldos;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception the message is shown, and _StockInsumoSaldosDtos keeps whatever
                // value it had before.
                MessageBox.Show(ex.Message, "Mensaje al Usauiro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adds one service to the sales grid from row 0 of the given table. Any other rows are
        /// ignored. The service is refused if CompararCodigoEnDataTable reports it already
        /// registered, if its product code is blank, or if it fails the dosification, existence or
        /// activity checks. When it is added, the voucher balance and discount labels are
        /// recalculated.
        /// </summary>
        public void RecibirDataTable(DataTable dtServis)
        {
            // The table is stored before the duplicate check, so DtServicio holds the latest table
            // even when it is refused.
            this.DtServicio = dtServis;
            if (CompararCodigoEnDataTable(this.DtServicio))
            {
                MessageBox.Show("El Servicio Ya fue registrado para su facturacion Por favor revise.", "Advertencia", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                if (this.DtServicio.Rows.Count > 0)
                {
                    // Reads code, unit, description, price and quantity from row 0. The price and
                    // quantity must convert to decimal and Int32, or Convert throws.
                    DataRow dtRow = this.DtServicio.Rows[0];
                    string pCodProducto = dtRow["CodigoProd"].ToString();
                    string pUnidad = dtRow["Unidad"].ToString();
                    string pDescProducto = dtRow["Articulo"].ToString();
                    decimal pPrecio = Convert.ToDecimal(dtRow["Precio"]);
                    int pCantidad = Convert.ToInt32(dtRow["Cantidad"]);
                    if (pCodProducto.Trim() == "")
                    {
                        MessageBox.Show("La Opcion no tiene un Codigo de Producto Asignado.\nComuniquese con CENTRAL para el registro.");
                        return;
                    }
                    DataTable dtdatos = _MenuVentasControlador.VerificaDosifiProducto(pCodProducto);
                    // The dosification check only blocks the sale when third-party invoicing
                    // (_FacturaTercero) is on. Column 0 is the active flag and column 1 the
                    // company name.
                    if (Convert.ToBoolean(dtdatos.Rows[0][0]) == false && _FacturaTercero == true)
                    {
                        MessageBox.Show("La _Empresa " + dtdatos.Rows[0][1].ToString() + " no tiene Dosificacion activa.\nComuniquese con CENTRAL para el registro.");
                        return;
                    }
                    else
                    {
                        DataTable dt= _MenuVentasControlador.VerificaServiciosExiste(pCodProducto, Principal.WL_FACTSERVS);
                        // The existence query must return "1" in its first cell; any other value
                        // stops with a not-registered message.
                        if (dt.Rows[0][0].ToString() == "1")
                        {
                            DataTable dtPro = _MenuVentasControlador.VerificaServicioActivo(pCodProducto, Principal.WL_FACTSERVS);
                            // A two-column result counts as an active service. Any other shape is
                            // shown as inactive, with column 1 used as the product name.
                            if (dtPro.Columns.Count == 2)
                            {
                                txtCantMayorista.Enabled = true;
                                txtCantUnitaria.Enabled = true;
                                gbxCantidadMayorista.Visible = false;
                                // Both quantity boxes are enabled and the wholesale-quantity panel
                                // is hidden before the service row is added.
                                ArmaGrillaVentaServicios(pCodProducto, pCantidad, pPrecio, pDescProducto);

                                var porcentaje = 0.0;
                                var valorPurcentaje = 0.0;
                                var Sl = 0.0;

                                // With a value voucher, the discount rate is DescuentoValeQR/100
                                // and the balance is voucher value plus discount minus the total
                                // in Bs. For example, with a voucher of 100, a discount of 10 and
                                // Bs 80: the rate is 0.1, the discount is 8 and the balance is 100
                                // + 8 - 80 = 28. Without a value voucher, all three stay 0.
                                if (EsValeValor == true)
                                {
                                    porcentaje = ValesQR.DescuentoValeQR / 100;
                                  valorPurcentaje = TipoDouble(Bs.Text) * porcentaje;

                                    Sl = (ValesQR.ValorValeQR + valorPurcentaje) - TipoDouble(Bs.Text);
                                }

                                // Values are rounded to five decimals away from zero, then shown
                                // with two decimals. lbldescuento shows the rate as a fraction, so
                                // 10% appears as 0.10.
                                Sl = Math.Round( Sl ,5, MidpointRounding.AwayFromZero);
                                porcentaje = Math.Round( porcentaje,5, MidpointRounding.AwayFromZero);
                                valorPurcentaje = Math.Round( valorPurcentaje,5, MidpointRounding.AwayFromZero);

                                Saldo.Text = Sl.ToString("##,##0.00");
                                lbldescuento.Text = porcentaje.ToString("##,##0.00");
                                lblMontoDesc.Text = valorPurcentaje.ToString("##,##0.00");
                            }
                            else
                            {
                                MessageBox.Show("El Producto " + pCodProducto + " - " + dtPro.Rows[0][1].ToString() + " no esta ACTIVO para su Venta.\nRealice Recepcion Info Central y/o  Comuniquese con CENTRAL para Solucionar el Problema.");
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show("El Producto " + pCodProducto + " - " + pDescProducto + " no esta REGISTRADO para su Venta.\nRealice Recepcion Info Central y/o  Comuniquese con CENTRAL para Solucionar el Problema.");
                            return;
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Falta un dato del servicio Verifique.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
        }

        private  void trackBar1_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones();
            ApareceBotones2();
            ArmaMenuPrincipal("0");
            // The condition compares the value with itself, so ConstruccionMenuPrincipal runs on
            // every scroll, after ArmaMenuPrincipal("0") has rebuilt the menu data.
            if (trackBar1.Value == trackBar1.Value)
            {
                ConstruccionMenuPrincipal();
            }
            DesapareceBotones2();
        }

        private void trackBar2_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones2();
            ApareceBotones();
            // Converts the bar position to a page number counted from the other end. For example,
            // with Maximum 4, a value of 4 gives page 1 and a value of 1 gives page 4.
            _TrackBar = trackBar2.Maximum - trackBar2.Value + 1;
            if (trackBar2.Value == trackBar2.Value )
            {
                //Arma Menu
                ConstruccionMenuSecundario();
                DesapareceBotones();
            }
        }

        private void trackBar3_Scroll(object sender, EventArgs e)
        {
            LimpiaColorBotones3();
            ApareceBotonesCombo();
            // The same inverted page number is used for the combo sub-menu; it overwrites the
            // shared _TrackBar used by the other menus.
            _TrackBar = trackBar3.Maximum - trackBar3.Value + 1;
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
            // Same inversion for the special-combo bar. Both the combo and special-combo buttons
            // are then hidden as needed, and the secondary buttons are disabled.
            _TrackBar = trackBar4.Maximum - trackBar4.Value + 1;
            if (trackBar4.Value == trackBar4.Value)
            {
                //Arma Menu
                ConstruccionSubMenuKombosEspecial();
                DesapareceBotonesCombo();
                DesapareceBotonesComboEspecial();
                DeshabilitaBotonesSecundario();
            }
        }

        private void grid1_Click(object Sender, EventArgs e)
        {
            ActualizaBotonExtras();
        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each tick calls the server clock, so the shown date and time follow the server, not the
        /// local machine.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            DateTime horaServidor = ConfigControlador.ObtieneFechaHoraServidor();
            Fecha.Text = horaServidor.ToLongDateString();
            Hora.Text = horaServidor.ToLongTimeString();

        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// If b9 is visible, the delivery order is released, the unsold products are returned and
        /// the accumulated products are reinserted, all before the closing decision. A delivery
        /// session then closes straight away and reopens ClientesDelivery. Otherwise closing is
        /// cancelled unless the user confirms and no table (nroMesa) is assigned.
        /// </summary>
        private void Facturacion_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This branch also runs button8_Click and resets CajeroVendeDelivery, so the form is
            // left without a pending delivery sale before it closes.
            if (b9.Visible)
            {
                bool band = _ReservasyDeliveryControlador.ModificaUsoDeliveryFalse(NumeroPedidoDelivery);
                Facturar.VentaConcluida = true;
                frmFacturar = new Facturar();
                DevuelveProductosnoVendidos();
                grid1.Rows = 1;
                InsertaProductosAcumulados();
                button8_Click(sender, e);
                CajeroVendeDelivery = false;
                frmFacturacion.b9.Visible = true;
                b9.Visible = false;
                HabilitaBotones();
            }

            // BanderitaDelivery is cleared here so the next close of a later instance asks for
            // confirmation again.
            if (BanderitaDelivery || Facturacion.varDelivery)
            {
                grid1.Rows = 1;
                ClientesDelivery frm = new ClientesDelivery();
                CommonClass.Funciones.EjecutarForm(this.MdiParent, frm, false);
                e.Cancel = false;
                BanderitaDelivery = false;
            }
            else
            {
                // Cancel is set first and only cleared on the confirmed path, so a No answer, or a
                // Yes while a table is assigned, keeps the form open.
                e.Cancel = true;
                DialogResult rpta = MessageBox.Show("¿Esta seguro que desea salir?", "Salir", CommonClass.Funciones.BotonesG);
                if (rpta == System.Windows.Forms.DialogResult.Yes)
                {
                    // With no table assigned, the unsold products are returned and the grid is
                    // emptied before reinserting the accumulated products; the main sub-menu is
                    // shown again.
                    if (nroMesa == 0)
                    {
                        DevuelveProductosnoVendidos();
                        grid1.Rows = 1;
                        InsertaProductosAcumulados();
                        SubMenuVentas.SMVentas.Visible = true;
                        e.Cancel = false;
                    }
                }
            }
        }

        /// <summary>
        /// Handler for Facturar's closing: the form is enabled again only when no sale is being
        /// finished.
        /// </summary>
        private void Facturar_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (FinalizandoVenta == false)
            {
                FinalizandoVenta = false;
                this.Enabled = true;
            }
        }

        #region Aceptar Facturacion ---
        /// <summary>
        /// Entry point for accepting the sale. A pending voucher balance stops it first, then a
        /// version mismatch stops it; only then does AceptarFacturacion run.
        /// </summary>
        public void button34_Click(object sender, EventArgs e)
        {
            // Saldo holds voucher value plus discount minus the total, so a positive value means
            // the order is smaller than the voucher. For example, a balance of 28 blocks the sale
            // until products worth at least 28 more are added.
            if (EsVale == true && Convert.ToDecimal(Saldo.Text) > 0)
            {
                MessageBox.Show("El monto del pedido NO debe ser MENOR al monto del VALE, revise");
            }
            else
            {
                // The CAFC code and FechaEmision are cleared before validation so a contingency
                // sale before this one is not reused by AceptarFacturacion.
                CodigoCafc = null;
                FechaEmision = null;
                // ValidaVersionProceso returns true when the version check failed and has already
                // shown its message.
                if (ValidaVersionProceso())
                    return;               
                AceptarFacturacion();
            }
        }

        /// <summary>
        /// Returns true, after showing a message, when the running executable's file version is
        /// lower than Principal.WC_VERSION. The full comparison only runs when the first number of
        /// the file version is not greater than the first number of the stored version.
        /// </summary>
        private Boolean ValidaVersionProceso()
        {
            string codSuc = Principal.WC_SUC;
            Boolean error = false;
            string vrs = "";
            string pathFile = Assembly.GetExecutingAssembly().Location; 
            string fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            fileVersionInfo = fileVersionInfo.Substring(0, fileVersionInfo.Trim().Length - 2);
            string dateFileCreation = System.IO.File.GetCreationTime(pathFile).ToShortDateString();
            dateFileCreation = dateFileCreation.Substring(6) + dateFileCreation.Substring(3, 2) + dateFileCreation.Substring(0, 2);

            string dbInfoVersion = Principal.WC_VERSION;
            vrs = Principal.WC_VERSION;
            string mstn = Environment.MachineName;

            var index = fileVersionInfo.IndexOf(".");
            var index2 = dbInfoVersion.IndexOf(".");
            var v1 = fileVersionInfo.Substring(0, index);
            // The stored version may lack a dot, in which case the whole string is its first
            // segment.
            var v2 = index2 >= 0 ? dbInfoVersion.Substring(0, index2) : dbInfoVersion;

            // First segments are compared as whole numbers. For example, a file "3.0.1" against a
            // stored "2.9.9" gives 3 > 2, so the check is skipped and no error is raised.
            if (ConvertirCadenaNumerico(v1) <= ConvertirCadenaNumerico(v2))
            {
                // Both sides are compared dot segment by dot segment as numbers. For example,
                // 2.5.3 is below 2.5.10, so invoicing is blocked.
                if (CompararVersiones(fileVersionInfo, dbInfoVersion) < 0)
                {
                    MessageBox.Show("La version del ejecutable " + fileVersionInfo + " es menor a la version de la base de datos " + dbInfoVersion + ", por favor verifique que la version del ejecutable sea la correcta.\n\n Cierre el programa y vuelva a ingresar al Sistema.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    error = true;
                }
            }
            return error;
        }

        /// <summary>
        /// Removes the dots and parses the rest as an Int32. For example, "2.5" becomes "25", and a
        /// single segment such as "10" stays 10. A null, empty, non-numeric or overflowing value is
        /// caught and yields 0.
        /// </summary>
        private int ConvertirCadenaNumerico(string pCadena)
        {
            int numero = 0;
            try
            {
                string[] val = pCadena.Split('.');
                string c = String.Empty;
                if (val.Count() > 0)
                {
                    foreach (string v in val)
                    {
                        c += v;
                    }
                }
                numero = Convert.ToInt32(c);
            }
            catch
            {
                numero = 0;
            }
            return numero;
        }

        /// <summary>
        /// Compares two versions segment by segment. A missing segment counts as 0.
        /// </summary>
        private int CompararVersiones(string pVersion1, string pVersion2)
        {
            // Each side is split on dots, and each segment is parsed with ConvertirCadenaNumerico,
            // so a non-numeric segment counts as 0.
            string[] a = pVersion1.Split('.');
            string[] b = pVersion2.Split('.');
            // Returns at the first differing segment. For example, "2.5.3" against "2.5.10"
            // compares 2=2, 5=5, then 3<10 and returns a negative value; "2.5" and "2.5.0" compare
            // equal.
            for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
            {
                int x = i < a.Length ? ConvertirCadenaNumerico(a[i]) : 0;
                int y = i < b.Length ? ConvertirCadenaNumerico(b[i]) : 0;
                if (x != y)
                    return x.CompareTo(y);
            }
            return 0;
        }

        #endregion
       
    }
}
