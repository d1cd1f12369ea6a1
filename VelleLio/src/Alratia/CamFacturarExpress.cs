/*
 * Runs the payment step of a sale: a Windows Forms dialog that shows the sale totals, takes the
 * customer's tax data and the amounts handed over, and then gives control back to the sales form
 * that opened it. Field initializers read branch, company and behaviour settings from
 * Principal.ListaConfig once per instance, and the constructor builds the invoicing services.
 * Facturar_Load then loads the cashier, the dollar rate, the terminal session and, when electronic
 * invoicing is on, the CUFD. Closing only hides the form, so one instance and its state carry over
 * between sales, and the opening form is re-enabled.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using DataAccessLayer;
using DataAccessLayer.Pocos;
using BusinessLogic;
using CommonClass;
using VelleLio.Reportes;
using System.Drawing.Printing;
using ControlesUsuarioWindows;
using System.Threading;
using Microsoft.PointOfService;
using Newtonsoft.Json.Linq;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Newtonsoft.Json;

using BusinessLogic.Interfaces.Facturacion_SFE;
using BusinessLogic.Negocio.Facturacion_SFE.WebApi;
using System.Security.Policy;
using System.Text.RegularExpressions;
using BusinessLogic.Negocio.Facturacion_SFE;
using Button = System.Windows.Forms.Button;
namespace VelleLio.Alratia
{
    public partial class CamFacturarExpress : Form
    {
        #region Variables globales
        /// <summary>
        /// Set by the constructor to the newest instance, so other forms reach this dialog through
        /// this static field rather than through a reference of their own.
        /// </summary>
        public static CamFacturarExpress frmCamFacturarExpress;
        private string tipoventa;
        private double porcentajeVenta;
        private double montoCxcMixta;
        private readonly IApiSincronizacionServices _ApiSincronizacionServices;
        private readonly IFacturacionServices _FacturacionServices;
        private readonly IGestorFacturas _GestorFacturas;
        private readonly IGestorCatalogos _GestorCatalogos;
        private readonly IGestorCufd _GestorCufd;
        private readonly IGestorCajeros _GestorCajeros;
        private IGestorAnulaFactura _GestorAnulaFactura;
        private FacturaResponseDto res;
        public bool FacturacionDelivery;
        /// <summary>
        /// Shared across all instances; the closing handler resets it to false each time the dialog
        /// is hidden.
        /// </summary>
        public static bool VentaConcluida;
        public static bool EsFacturaManual;
        private bool _Moneda;
        private bool _Vale;
        private bool _soloUnaVezNumero4;
        public double CotizacionDolar;
        public double total;
        public double Ice;
        public double SinIcetotal;
        public double porcentajeDesc;
        public double TotalTarjeta;
        public double TotalCC;
        public static double Total_Netooo;
        public static double rows;
        public static double num5;
        public decimal VarCxC;
        private double _Cambio;
        private double _DescuentoVale;
        private decimal _DescuentoAdicional;
        public System.Data.DataTable GridFValeVigente;
        public System.Data.DataTable GridFValeVigenteCodQR;
        public int Factura;
        public int NumComanda;
        public static int NumerodeFactura;
        private int _ButtonVariable;
        private int _Banderita;
        private int _TipoDocumentoId;
        public static string CodCxC;
        public static string NumerodeAutorizacion;
        public static string CadenaPostPago;
        public static string NombreDescuento;
        private string _Cod_Referencia;
        private string _Cod_Vale;
        private string Cod_Cliente;
        private string _CodCliente;
        private ArrayControles<Button> _Arraybtn;
        private ArrayControles<TextBox> _ArrayNumero;
        private object senderaux;
        private DateTime _FechaImplementacionSFV;
        private CuentasporCobrar frmCxC;
        private bool _Giftcard;
        private int _CodigoExcepcion;
        private CancellationTokenSource cts;
        private string[] Numero;
        private string[] Texto;
        private int ContadorNumero;
        private int ContadorTexto;
        /////////				
        ConfigControlador confControlador = new ConfigControlador();
        private int comandaActual = 0;
        private string resXML = "";
        /// <summary>
        /// Read when the instance is constructed, before the constructor body runs; Convert.ToInt32
        /// throws a FormatException if the trimmed setting is not integer text, which makes
        /// construction fail.
        /// </summary>
        private int _FuenteFactura = Convert.ToInt32(CommonClass.Funciones.ObtieneValorConfig("WN_FACFUEN", Principal.ListaConfig).ToString().Trim());
        public bool EsVentaInstitucional = false;
        public bool PaqueteVales = false;
        public bool PedidoInmediato = false;
        public bool correctoDescuento = true;
        /// <summary>
        /// These strings are read once per instance, so later changes to Principal.ListaConfig are
        /// not seen by a form that already exists.
        /// </summary>
        private string _Notaventa = CommonClass.Funciones.ObtieneValorConfig("WL_NOTAVENTA", Principal.ListaConfig).ToString().Trim();
        private string _GlosaMultiple = CommonClass.Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig).ToString().Trim();
        private string _NombreEmpresaPrincipal = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));
        bool _Duplicado = false;
        bool _TareaVales = false;
        private string _CodSuc = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
        private string _WCoi = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig));
        private string _ActvidadEconomica = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_ACT_ECO", Principal.ListaConfig));
        private string _DireccionCentral = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
        private string _TelefonoCentral = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));
        private string _NitEmpresa = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_NIT", Principal.ListaConfig));
        private string _CuentaContab = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig));
        private bool _ImpTermica = true;
        private bool _CuentasporCobrarFactura = false;
        private bool _NoEncontrado = false;
        private string _CodUsuarioEventual = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig));
        /// <summary>
        /// Convert.ToBoolean on the setting object fixes each flag for the life of the instance; a
        /// value that is not boolean text makes construction throw.
        /// </summary>
        private bool _ImprimeHoraFactura = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_IMP_HORAFACT", Principal.ListaConfig));
        private bool _UsarICE = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_ICE", Principal.ListaConfig));
        private bool _FactTercero = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_FACT_TERCERO", Principal.ListaConfig));
        private bool _ImprimirBoucherParaVale = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_IMPVAL_BOUCH", Principal.ListaConfig));
        private bool _VentascodigoBarra = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_CODBARRA", Principal.ListaConfig));
        private bool _UsaPassCxc_cliente = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_CXCPASS_XUSR", Principal.ListaConfig));
        private double _MontoMenorDescuento = Convert.ToDouble(CommonClass.Funciones.ObtieneValorConfig("WN_MONMEN_DESC", Principal.ListaConfig));
        private double _MontoFactura = Convert.ToDouble(CommonClass.Funciones.ObtieneValorConfig("WN_MONTOMAXFAC", Principal.ListaConfig));
        /// <summary>
        /// Unlike the other flags, this one has no leading underscore, and it also comes from a
        /// config key of the same name.
        /// </summary>
        private bool WL_RESTAURANTE = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RESTAURANTE", Principal.ListaConfig));
        private CuentasporCobrarControlador _CuentasporCobrarControlador = new CuentasporCobrarControlador();
        private SucursalesControlador _SucursalesControlador = new SucursalesControlador();
        private MenuVentasControlador _MenuVentasControlador = new MenuVentasControlador();
        private InicioFacturacionControlador _InicioFacturacionControlador = new InicioFacturacionControlador();
        private double _IceMontoEmpresa = 0;
        private double _DescuentoEmpresa = 0;
        private double _AnotadoEmpresa = 0;
        private double _TarjetaEmpresa = 0;
        private double _CxCobrarEmpresa = 0;
        private double _ValesEmpresas = 0;
        private double _CobradoEmpresas = 0;
        private double CambioEmpresa = 0;
        private double _EfectivoTercero = 0;
        public int contadorEmpresas = 0;
        public int nroMesa = 0;
        public System.Data.DataTable dtDosificacion = null;
        public System.Data.DataTable dtDosificacionNueva = null;
        public System.Data.DataTable dtProductosEmpresas = null;
        public System.Data.DataTable dtMesa = null;
        /// <summary>
        /// Captured when the form is constructed, not when each sale is made; since the form is
        /// hidden and reused, this value can be older than the current sale.
        /// </summary>
        private DateTime _FechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();
        public DateTime _HoraFactura;
        private ImpresorasControlador _ImpresorasControlador = new ImpresorasControlador();
        private FacturarControlador _FacturarControlador = new FacturarControlador();
        private Descuentos frmDescuentos;
        private ValesQR frmValesQR;
        private PersonalControlador _PersonalControlador = new PersonalControlador();
        public BusquedaEmpleado EmpleadoInstiEncontrado;
        private int _FacturaPantalla = 0;
        private PostPagoControlador _PostPagoControlador = new PostPagoControlador();
        public object TextBoxAux;
        private ReservasyDeliveryControlador _ReservasyDeliveryControlador = new ReservasyDeliveryControlador();
        private TransferenciaControlador _TransferenciaControlador = new TransferenciaControlador();
        private string _PuntoV = "";
        private int _PuntoVentaId;
        /// <summary>
        /// This grid is built in code and is separate from grid1, the one shown on the form.
        /// </summary>
        private FlexCell.Grid _DgwDatos = new FlexCell.Grid();
        private bool ActivaSFE = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_ACT_FACT_SFE", Principal.ListaConfig).ToString().Trim());
        private string _RazonSocialEmpresa = CommonClass.Funciones.ObtieneValorConfig("WC_RAZONEMP", Principal.ListaConfig).ToString().Trim();
        private FacturaIceRequestDto _FacturaIceRequestDto;
        private bool SinRespuestaSIAT = false;
        private FacturacionDto _FacturacionDto;
        private FacturDto _FacturDto;
        private List<FacturDetalleDto> _FacturDetalleDtos;
        private List<FacturDetalleComboEspecialDto> _FacturDetalleComboEspecialDtos;
        private List<FacturDetallePrecioDetalleDto> _FacturDetallePrecioDetalleDtos;
        private List<EstadisticaPresasSaboresDto> _EstadisticaPresasSaboresDtos;
        private List<MaterialUsoProduccionSecInvDto> _MaterialUsoProduccionSecInvDtos;
        private FacturaCompraVentaCabeceraDto _FacturaCompraVentaCabeceraDto;
        private List<FacturaCompraVentaDetalleDto> _FacturaCompraVentaDetalleDtos;
        private Sfe_FacturaIceCabeceraDto _Sfe_FacturaIceCabeceraDto;
        private List<Sfe_FacturaIceDetalleDto> _Sfe_FacturaIceDetalleDtos;
        private List<Sfe_FacturaStandardCabeceraDto> _Sfe_FacturaStandardCabeceraDtos;
        private Sfe_FacturaStandardDetalleDto _Sfe_FacturaStandardDetalleDto;
        HoraFechaDto fechaSin = new HoraFechaDto();
        private CufRequestDto _CufRequestDto;
        private List<GrillaDetalleDto> _GrillaDetalleDtos;
        private FacturaEmitidaDto _FacturaEmitidaDto;
        private DataTable _DtDatosCajero = null;
        private string _CodPuntoVenta = "";
        private string _NumHabilitacionCajero = "";
        /// <summary>
        /// Created empty here so both request objects exist even if the electronic invoicing branch
        /// of Facturar_Load never runs.
        /// </summary>
        private FacturaStandardRequestDto facturaStandardRequestDto = new FacturaStandardRequestDto();
        private FacturaIceRequestDto facturaIceRequestDto = new FacturaIceRequestDto();
        private int _TipoEmision;
        private int _TipoMetodoPagoId;
        private Random _Random = new Random();
        private int verifica = 0;
        #endregion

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
        private TextBox txtMontoEntregadoUsd;
        private Label label3;
        private Label label6;
        private Label label8;
        private TextBox txtCambio;
        private Label label9;
        private Label label10;
        private Label label11;
        private Label label12;
        private GroupBox groupBox4;
        private TextBox Cambio_Descuento;
        private Label label7;
        public TextBox txtEntregado;
        public Button buttonAceptar;
        public FlexCell.Grid grid1;
        public Button ButtonEfectivo;
        public Button ButtonTarjeta;
        public TextBox txtTotal;
        public TextBox Total_Neto;
        public TextBox Porcentaje;
        public Button buttonAgregar;
        public TextBox txtRazonSocial;
        public TextBox numero_4;
        public Button button9;
        public Button button1;
        public Button button2;
        public Button button4;
        public Button button12;
        public TextBox txtMontoEntregadoBs;
        public Label fac;
        public Button button10;
        public Button buttonCancelar;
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
        private RadioButton radioButton1;
        public GroupBox groupBox3;
        public RadioButton radioButton2;
        public GroupBox groupBox5;
        private CachedCrystalReport1 cachedCrystalReport11;
        private CachedCrystalReport1 cachedCrystalReport12;
        private CachedCrystalReport1 cachedCrystalReport13;
        private CachedCrystalReport1 cachedCrystalReport14;
        public TextBox txtSinIceTotal;
        private Label label18;
        public TextBox txtIce;
        private Label label17;
        private Label label20;
        private Label label19;
        private Label label21;
        private Button butcerrar;
        public TextBox txtDescuentoAdicional;
        private Label lblDescuentoAdicional;
        public Button buttonGifcard;
        private Label label22;
        public TextBox txtComplementoCi;
        private Label label25;
        public TextBox txtEmail;
        private GroupBox gbxNroTarjeta;
        public TextBox txtNroTarjetaInicial;
        public TextBox txtNroTarjetaFinal;
        private Label label23;
        private Label label4;
        public RadioButton rbtTDOdoc;
        public RadioButton rbtTDCi;
        public RadioButton rbtTDNit;
        private Label lblMoneda;
        #endregion

        /// <summary>
        /// The services are created before InitializeComponent because readonly fields can only be
        /// assigned in a constructor. The static reference is set only after the controls exist, so
        /// other code never sees a half-built form.
        /// </summary>
        public CamFacturarExpress()
        {
            _ApiSincronizacionServices = new BusinessLogic.Negocio.Facturacion_SFE.ApiSincronizacionServices();
            _FacturacionServices = new FacturacionIceServices();
            _GestorCatalogos = new GestorCatalogos();
            _GestorFacturas = new GestorFacturas();
            _GestorCufd = new GestorCufd();
            _GestorCajeros = new GestorCajeros();
            _GestorAnulaFactura = new GestorAnulaFactura();
            InitializeComponent();
            frmCamFacturarExpress = this;
            FindLimpiarLED();
        }

        #region Facturar_Load
        /// <summary>
        /// Runs the first time the form is shown. Because closing only hides the form, it does not
        /// run again for later sales on the same instance.
        /// </summary>
        private void Facturar_Load(object sender, EventArgs e)
        {
            // The registry value is read as an integer and then turned into a bool: 0 gives false,
            // and any other number marks the printer as thermal. Text that is not numeric throws.
            _ImpTermica = Convert.ToBoolean(Convert.ToInt32(CommonClass.Funciones.leerRegedit("TipoImpresora")));

            dtDosificacionNueva = _InicioFacturacionControlador.ObtieneDosificacionNueva(_CodSuc);
            lblMoneda.Text = "BOLIVIANOS";
            _DtDatosCajero = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
            // Column 2 holds the point-of-sale name, column 0 its code and column 1 the cashier's
            // enabling number; only the first row is used.
            if (_DtDatosCajero.Rows.Count > 0)
            {
                _PuntoV = _DtDatosCajero.Rows[0][2].ToString();
                _CodPuntoVenta = _DtDatosCajero.Rows[0][0].ToString();
                _NumHabilitacionCajero = _DtDatosCajero.Rows[0][1].ToString();
            }
            else
            {
                // If the user has no cashier row, fixed fallback values are set and the handler
                // returns. Events, the grid, the totals and the terminal check below are then
                // never set up for this instance.
                _PuntoV = "PEDIDOS";
                _CodPuntoVenta = "02";
                _NumHabilitacionCajero = "";
                MessageBox.Show("No se encuentra habilitado como cajero");
                return;
            }
            _FechaImplementacionSFV = _FacturarControlador.fechaNuevoSFV();
            // Picks which opening form's comanda number to normalise: the barcode sales form when
            // barcode sales run without a counter, otherwise the express sales form.
            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                // Null or empty becomes "0". The string == operator handles null, so evaluating
                // both sides with the non-short-circuit | cannot throw here.
                if (FacturacionBarras.NumComandaDelivery == null | FacturacionBarras.NumComandaDelivery == "")
                    FacturacionBarras.NumComandaDelivery = "0";
            }
            else
            {
                if (CamFacturacionExpress.NumComandaDelivery == null | CamFacturacionExpress.NumComandaDelivery == "")
                    CamFacturacionExpress.NumComandaDelivery = "0";
            }

            // Branches on the global Principal.ActivaSFE. The detail lists are replaced with empty
            // ones so nothing from an earlier load is kept.
            if (Principal.ActivaSFE)
            {
                _ApiSincronizacionServices.Token = Principal.TokenSistemasDto.Token;
                _FacturDetalleDtos = new List<FacturDetalleDto>();
                _EstadisticaPresasSaboresDtos = new List<EstadisticaPresasSaboresDto>();
                _FacturDetalleComboEspecialDtos = new List<FacturDetalleComboEspecialDto>();
                _FacturDetallePrecioDetalleDtos = new List<FacturDetallePrecioDetalleDto>();
                _FacturaCompraVentaDetalleDtos = new List<FacturaCompraVentaDetalleDto>();
                _MaterialUsoProduccionSecInvDtos = new List<MaterialUsoProduccionSecInvDto>();
                _Sfe_FacturaIceDetalleDtos = new List<Sfe_FacturaIceDetalleDto>();
                _Sfe_FacturaStandardCabeceraDtos = new List<Sfe_FacturaStandardCabeceraDto>();
                // The cashier data is loaded here if it is missing, before PuntoVentaId is read.
                if (Principal.CajeroHabilitadoDto == null)
                    Principal.CajeroHabilitadoDto = _GestorCajeros.ObtenerDatosCajeroHabilitadoUsuario(Principal.idUsuarioPrincipal, true);
                // Falls back to point of sale 0 when no enabled cashier could be loaded.
                _PuntoVentaId = Principal.CajeroHabilitadoDto != null ? Principal.CajeroHabilitadoDto.PuntoVentaId : 0;
                // A non-empty CodigoCafc on the express sales form selects the contingency CUFD
                // for its contingency date; otherwise the CUFD is looked up by branch and point of
                // sale. FirstOrDefault leaves CufdActivoDto null when the lookup returns nothing.
                if (!string.IsNullOrEmpty(CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc))
                    Principal.CufdActivoDto = _GestorCufd.ObtenerCufdParacontingencias(Convert.ToInt32(Principal.WC_SUC), CamFacturacionExpress.fechaContingencia).FirstOrDefault();
                else
                    Principal.CufdActivoDto = _GestorCufd.ObtenerCufdPorPuntoVenta(Principal.CuisDto.SucursalId, _PuntoVentaId, true).FirstOrDefault();
                _CodigoExcepcion = 0;
                if (Principal.CajeroHabilitadoDto == null)
                {
                    Principal.CajeroHabilitadoDto = _GestorCajeros.ObtenerDatosCajeroHabilitadoUsuario(Principal.idUsuarioPrincipal, true);
                }
                // The NIT document type is checked by default whenever electronic invoicing is
                // active.
                _GrillaDetalleDtos = new List<GrillaDetalleDto>();
                rbtTDNit.Checked = true;
            }
            else
            {
                // Without electronic invoicing, the document-type choices, the card-number group
                // and the e-mail field are hidden.
                rbtTDNit.Visible = false;
                rbtTDCi.Visible = false;
                rbtTDOdoc.Visible = false;
                gbxNroTarjeta.Visible = false;
                txtEmail.Visible = false;
                label25.Visible = false;

            }
            // A single setting drives the gift card flag, its button and the extra-discount field
            // together.
            _Giftcard = Principal.WL_GIFCARD;
            buttonGifcard.Visible = Principal.WL_GIFCARD;
            lblDescuentoAdicional.Visible = Principal.WL_GIFCARD;
            txtDescuentoAdicional.Visible = Principal.WL_GIFCARD;
            // Defaults set before any user choice; the user can change them later on the form.
            _TipoDocumentoId = 5;
            _TipoMetodoPagoId = 1;
            grid1.Locked = true;
            Descuentos.Tipo = false;
            groupBox3.Visible = false;
            _ButtonVariable = 1;
            _Banderita = 1;
            // Both control arrays are built before asignarEventos and asignarEventos2 run, and
            // those calls come before construyegrid.
            _Arraybtn = new ArrayControles<Button>("btn", this);
            _ArrayNumero = new ArrayControles<TextBox>("numero", this);
            asignarEventos();
            asignarEventos2();
            numero_4.SelectionStart = 1;
            construyegrid();
            // The rate is read from column 2 of the first row. If there is no row, CotizacionDolar
            // keeps its current value, which is 0 on a new instance.
            DataTable TblDolar = _InicioFacturacionControlador.ObtieneUltimaCotizacionDolar();
            if (TblDolar.Rows.Count > 0)
            {
                CotizacionDolar = TipoDouble(TblDolar.Rows[0][2].ToString());
                label15.Text = CotizacionDolar.ToString("##,##0.00");
            }
            else
                MessageBox.Show("No hay cotizaciones de dolar existentes");
            txtTotal.Text = total.ToString("##,##0.00");
            txtIce.Text = Ice.ToString("##,##0.00");
            txtSinIceTotal.Text = SinIcetotal.ToString("##,##0.00");
            Porcentaje.Text = porcentajeDesc.ToString("##,##0.00");
            // The discount percentage applies only to the amount without ICE, and ICE is added
            // back afterwards. For example, SinIcetotal 100, 10% and Ice 5 give 100 - 10 + 5 = 95.
            double TotalNeto = SinIcetotal - (SinIcetotal * TipoDouble(Porcentaje.Text)) / 100;
            TotalNeto = TotalNeto + Ice;
            Total_Neto.Text = TotalNeto.ToString("##,##0.00");
            // Written to a static field, so code outside this instance can read the net total.
            Total_Netooo = TotalNeto;
            txtMontoEntregadoUsd.Text = "";
            txtMontoEntregadoBs.Text = "";
            txtCambio.Text = "";
            Cambio_Descuento.Text = "";
            // The amount given starts as the sum of column 4 of grid1, which replaces the blank
            // set just above it.
            txtEntregado.Text = "";
            txtEntregado.Text = SumaTabla(grid1, 4).ToString("##,##0.00");
            CambioCajero();
            Descontar();
            numero_4.Focus();
            Delivery();
            string PC = Environment.MachineName;
            string Cajero = Principal.idUsuarioPrincipal;
            DataTable TblInicio = _InicioFacturacionControlador.ObtieneInicioFacturacion(Cajero, false);
            DataTable TblTerminal = _InicioFacturacionControlador.VerificaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSuc);
            // Both the billing start record and the terminal record must exist, otherwise the
            // payment group is hidden.
            if (TblInicio.Rows.Count > 0 & TblTerminal.Rows.Count > 0)
            {
                // An empty terminal column means no machine is registered yet; this machine's name
                // is inserted and the row is read again so the comparison below sees it.
                if (TblTerminal.Rows[0][0].ToString() == "")
                    _InicioFacturacionControlador.InsertaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSuc, PC);
                TblTerminal = _InicioFacturacionControlador.VerificaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSuc);
                // Only the registered machine gets the Aceptar path; a session registered on
                // another terminal shows its name and hides the payment group.
                if (TblTerminal.Rows[0][0].ToString() == PC)
                {
                    radioButton2.Checked = true;
                    registrar.Visible = false;
                    buttonAceptar.Visible = true;
                    groupBox3.Visible = false;
                }
                else
                {
                    MessageBox.Show("Este Cajero ya Inicio Sesión en la Terminal " + TblTerminal.Rows[0][0].ToString());
                    groupBox5.Visible = false;
                }
            }
            else
                groupBox5.Visible = false;
            EliminarDescuento();
        }
        #endregion

        #region FormClosing
        /// <summary>
        /// Closing is always cancelled and the form is hidden instead, so the same instance and its
        /// fields are reused for the next sale.
        /// </summary>
        private void Facturar_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            VentaConcluida = false;
            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                FacturacionBarras.ValorValeCopia = 0;
                this.Hide();
                // The barcode form is re-enabled only when it is not finishing a sale; while
                // FinalizandoVenta is true it stays disabled.
                if (FacturacionBarras.FinalizandoVenta == false)
                {
                    FacturacionBarras.FinalizandoVenta = false;
                    FacturacionBarras.frmFacturacionBarras.Enabled = true;
                }
            }
            else
            {
                // In express mode the opening form is always re-enabled and its finishing flag
                // cleared.
                CamFacturacionExpress.ValorValeCopia = 0;
                this.Hide();
                CamFacturacionExpress.FinalizandoVenta = false;
                CamFacturacionExpress.frmCamFacturacionExpress.Enabled = true;
            }
        }
        #endregion
        #region Botones
        /// <summary>
        /// Entering the business-name box clears senderaux; clicking it stores the box in
        /// TextBoxAux.
        /// </summary>
        private void txtRazonSocial_Enter(object sender, EventArgs e)
        {
            senderaux = null;
        }
        private void txtRazonSocial_Click(object sender, EventArgs e)
        {
            TextBoxAux = sender;
        }
        /// <summary>
        /// Runs on every text change, including changes made in code such as LimpiarCampos, so the
        /// lookup and the validation repeat with each keystroke.
        /// </summary>
        private void txtRazonSocial_TextChanged(object sender, EventArgs e)
        {

            FindMostrarDatos();
            validaDatos();
        }

        /// <summary>
        /// On Enter, the data is validated first; then the cash payment runs, or focus moves to the
        /// dollar amount when _Moneda is set.
        /// </summary>
        private void numero_1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                validaDatos();
                if (!_Moneda)
                    ButtonContado_Click(sender, e);
                else
                    txtMontoEntregadoUsd.Focus();
            }
        }
        /// <summary>
        /// Lets through letters (including non-ASCII ones), digits, control keys such as Backspace,
        /// '.' and '-'; any other key is swallowed by setting Handled.
        /// </summary>
        private void numero_6_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Permite letras y digitos. 
            if (char.IsLetterOrDigit(e.KeyChar))
            {
                e.Handled = false;
            }
            // Permite teclas de control. 
            else if (char.IsControl(e.KeyChar))
            {
                e.Handled = false;
            }
            else
            {
                Regex rgx2 = new Regex(@"[.]");
                if (rgx2.IsMatch(Convert.ToString(e.KeyChar)))
                {
                    e.Handled = false;
                }
                else
                {
                    Regex rgx3 = new Regex(@"[-]");
                    if (rgx3.IsMatch(Convert.ToString(e.KeyChar)))
                    {
                        e.Handled = false;
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
            }
        }
        private void numero_4_TextChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Only a document number of exactly "0" triggers the occasional-customer lookup and the
        /// automatic payment step; any other value goes straight to validaDatos.
        /// </summary>
        private void numero_4_Validated(object sender, EventArgs e)
        {
            if (numero_4.Text != "" && numero_4.Text == "0")
            {
                ConsultaClientesEventual();
                // Focus returns to the document box when the customer lookup did not flag the
                // customer as not found.
                if (!_NoEncontrado)
                {
                    numero_4.Focus();
                }
                buttonAceptar.Enabled = true;
                // The loop starts at row 1, so a grid with one row triggers nothing. Each row not
                // labelled CUENTAS POR COBRAR triggers the payment step once: with three such
                // rows, ButtonContado_Click runs three times.
                if (grid1.Rows > 0)
                {
                    for (int i = 1; i <= grid1.Rows - 1; i++)
                    {
                        if (grid1.Cell(i, 1).Text != "CUENTAS POR COBRAR")
                        {
                            if (!_Moneda)
                                ButtonContado_Click(sender, e);
                            else
                                txtMontoEntregadoUsd.Focus();
                        }
                    }

                }
                else
                {
                    if (!_Moneda)
                        ButtonContado_Click(sender, e);
                    else
                        txtMontoEntregadoUsd.Focus();
                }

            }
            // Runs on every validation, whether or not the value was "0".
            validaDatos();
        }

        private void numero_4_KeyUp(object sender, MouseEventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Maps the SIAT check result: 2 sets exception code 1, 3 clears the document fields and
        /// leaves the code as it was, and any other result resets the code to 0.
        /// </summary>
        public void VerificaNitSin()
        {

            int respuesta = VERIFICAsiat();
            if (respuesta == 2)
            {
                _CodigoExcepcion = 1;
            }
            else if (respuesta == 3)
            {
                LimpiarCampos();
            }
            else
            {
                _CodigoExcepcion = 0;
            }


        }
        /// <summary>
        /// Clearing txtRazonSocial raises its TextChanged handler when it held text, so
        /// FindMostrarDatos and validaDatos run again.
        /// </summary>
        private void LimpiarCampos()
        {
            numero_4.Text = "";
            txtRazonSocial.Text = "";


        }
    }
}
