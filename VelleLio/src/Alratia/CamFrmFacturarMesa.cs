/*
 * Windows Forms screen that bills a restaurant table. The operator types or clicks a table number,
 * and buscarmesa loads that table's data into dtMesa and the grids. Amounts typed into the cash,
 * card and credit boxes are normalised on leaving the box and recomputed through calculoMontos and
 * verificaMontodePago. Leaving the NIT box runs a customer lookup and, with electronic invoicing
 * on, a tax ID check that sets _CodigoExcepcion. The Load handler must run before the other
 * handlers, because it fills the cashier, point-of-sale, dosage and CUFD state they depend on.
 * Much of that state sits in public static members, so it can be reached without an instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BusinessLogic;
using BusinessLogic.Interfaces.Facturacion_SFE;
using BusinessLogic.Negocio.Facturacion_SFE;
using BusinessLogic.Negocio.Facturacion_SFE.WebApi;
using CommonClass;
using DataAccessLayer.Pocos.Facturacion_SFE;
using FlexCell;

namespace VelleLio.Alratia
{
    public partial class CamFrmFacturarMesa : Form
    {

        /// <summary>
        /// Set by the constructor as its last step, so it always refers to the most recently
        /// constructed instance of this form, not necessarily the one on screen.
        /// </summary>
        public static CamFrmFacturarMesa frmFacturarMesas;
        public string CodigoCafc { get; set; }
        private readonly IApiSincronizacionServices _ApiSincronizacionServices;
        private readonly IFacturacionServices _FacturacionServices;
        private readonly IGestorFacturas _GestorFacturas;
        private readonly IGestorCatalogos _GestorCatalogos;
        private readonly IGestorCufd _GestorCufd;
        private readonly IGestorCajeros _GestorCajeros;
        private readonly IGestorHomologacionProductos _GestorHomologacionProductos;
        private IGestorAnulaFactura _GestorAnulaFactura;

        private FacturaResponseDto res;
        int cuenta;
        public int NumComanda;
        int _ButtonVariable;
        int _Banderita;
        int _TipoDocumentoId;
        /// <summary>
        /// Static, so a value set by one instance carries over to the next until Load or the
        /// table-search Enter key resets it to 1. The shown code compares it with 1, 2, 3, 4 and 6
        /// to decide which amount box gets focus, which boxes are enabled and when a discount is
        /// dropped.
        /// </summary>
        public static int _TipoMetodoPagoId;
        public static double Total_Netooo;
        public static double entregado;
        double _DescuentoVale;
        decimal _DescuentoAdicional;
        string _Cod_Referencia;
        string _Cod_Vale;
        public string FechaEmision;
        public static string CadenaPostPago;
        public static string NombreDescuento;
        public static string codUsuarioEventual;
        public static bool EsFacturaManual;
        public static bool VentaConcluida;
        public static string nombreCliente;
        public DateTime HoraFactura;
        private DateTime _FechaImplementacionSFV;
        private CuentasporCobrarMesas frmCxCMesas;
        private FacturaManualMesas frmFacturaManualMesas;
        private Descuentos frmDescuentos;
        public static RefrigeriosMesas frmRefrigeriosMesa;
        ConfigControlador confControlador = new ConfigControlador();
        object senderaux;
        String[] Numero;
        string[] Texto;
        int ContadorNumero;
        int ContadorTexto;
        string resXML = "";
        bool SinRespuestaSIAT = false;
        HoraFechaDto fechaSin = new HoraFechaDto();
        FacturaStandardRequestDto facturaStandardRequestDto = new FacturaStandardRequestDto();
        FacturaIceRequestDto facturaIceRequestDto = new FacturaIceRequestDto();
        /// <summary>
        /// Grid row used for the table lookup; reset to 1 whenever a table number is entered by
        /// keyboard, and taken from the active cell on a mouse click.
        /// </summary>
        int filaSeleccionada = 1;
        /// <summary>
        /// Number of invoices to produce for the table. Set to the dtMesa row count the first time
        /// a search returns more than one row, and back to 1 when a single row is found without
        /// splitting or when no row is found.
        /// </summary>
        int NumerodeFacturas = 1;
        public int nroMesa = 0;
        int _FacturaPantalla = 0;
        int _PuntoVentaId;
        /// <summary>
        /// Starts at 1, and Load treats a returned rate of exactly 1 as "no exchange rate recorded"
        /// and warns the user.
        /// </summary>
        double cotizacionDolar = 1;
        double montoEfectivo = 0;
        double montoCuentasxCobrar = 0;
        double montoPersonal = 0;
        double montoTarjeta = 0;
        double montoDescuento = 0;
        double cambio = 0;
        bool cancelar = false;
        bool moneda = true;
        bool pagoFacturaManual = false;
        bool noEncontrado = false;
        bool _ImpTermica = true;
        bool _Duplicado = false;
        FacturaIceRequestDto _FacturaIceRequestDto;
        FacturacionDto _FacturacionDto;
        FacturDto _FacturDto;
        List<FacturDetalleDto> _FacturDetalleDtos;
        List<FacturDetalleComboEspecialDto> _FacturDetalleComboEspecialDtos;
        List<FacturDetallePrecioDetalleDto> _FacturDetallePrecioDetalleDtos;
        List<EstadisticaPresasSaboresDto> _EstadisticaPresasSaboresDtos;
        List<MaterialUsoProduccionSecInvDto> _MaterialUsoProduccionSecInvDtos;
        List<MesasDto> _MesasDtos;
        FacturaCompraVentaCabeceraDto _FacturaCompraVentaCabeceraDto;
        List<FacturaCompraVentaDetalleDto> _FacturaCompraVentaDetalleDtos;
        Sfe_FacturaIceCabeceraDto _Sfe_FacturaIceCabeceraDto;
        List<Sfe_FacturaIceDetalleDto> _Sfe_FacturaIceDetalleDtos;
        List<Sfe_FacturaStandardCabeceraDto> _Sfe_FacturaStandardCabeceraDtos;
        Sfe_FacturaStandardDetalleDto _Sfe_FacturaStandardDetalleDto;
        CufRequestDto _CufRequestDto;
        List<GrillaDetalleDto> _GrillaDetalleDtos;
        FacturaEmitidaDto _FacturaEmitidaDto;
        int _TipoEmision;
        bool _Giftcard;
        int _CodigoExcepcion;
        /// <summary>
        /// Configuration flags in these initializers are read once per form instance, before the
        /// constructor body runs. A stored value that Convert.ToBoolean or Convert.ToInt32 cannot
        /// parse makes construction of the form throw.
        /// </summary>
        bool UsarICE = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_ICE", Principal.ListaConfig));

        FlexCell.Grid dgwDatos = new FlexCell.Grid();
        /// <summary>
        /// Initial server time; Load overwrites it with column 4 of the cashier row whenever that
        /// query returns at least one row.
        /// </summary>
        DateTime _FechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();
        DataTable dtMesa = new DataTable();
        DataTable dtMesaDetalle = new DataTable();
        public DataTable dtDosificacionNueva = null;
        DataTable _DtDatosCajero = null;
        bool ImprimeHoraFactura = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_IMP_HORAFACT", Principal.ListaConfig));
        bool ActivaFacturaCxC = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FACTCXC", Principal.ListaConfig));
        bool variasfacturas = false;
        /// <summary>
        /// Registry values are parsed as integers and then turned into booleans, so any non-zero
        /// value means true. For example "1" gives true and "0" gives false.
        /// </summary>
        bool facturaSeparada = Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("FacMesaSeparada")));
        bool UsaPassCxc_cliente = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_CXCPASS_XUSR", Principal.ListaConfig));
        bool UsaReceta = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
        bool TipVentaMostrador = Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("Mostrador")));
        bool WL_RESTAURANTE = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RESTAURANTE", Principal.ListaConfig));
        string _NitEmpresa = Convert.ToString(Funciones.ObtieneValorConfig("WC_NIT", Principal.ListaConfig));
        string _CodSuc = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
        string _CodUsuarioEventual = Convert.ToString(Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig));
        /// <summary>
        /// Reads the same configuration key as _CodUsuarioEventual, so both start with the same
        /// code.
        /// </summary>
        string _Cod_Cliente = Convert.ToString(Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig));
        string _PuntoV = "";
        string _CodPuntoVenta = "";
        string _NumHabilitacionCajero = "";
        string _ActvidadEconomica = Convert.ToString(Funciones.ObtieneValorConfig("WC_ACT_ECO", Principal.ListaConfig));
        string terminal = "";
        string NumerodeAutorizacion = "";
        public int NrofacturaContigencia = 0;

        CamVentasLocalControlador _CamVentasLocalControlador = new CamVentasLocalControlador();
        CuentasporCobrarControlador _CuentasporCobrarControlador = new CuentasporCobrarControlador();
        SucursalesControlador _SucursalesControlador = new SucursalesControlador();
        MenuVentasControlador _MenuVentasControlador = new MenuVentasControlador();
        InicioFacturacionControlador _InicioFacturacionControlador = new InicioFacturacionControlador();
        ImpresorasControlador _ImpresorasControlador = new ImpresorasControlador();
        FacturarControlador _FacturarControlador = new FacturarControlador();
        PersonalControlador _PersonalControlador = new PersonalControlador();
        PostPagoControlador _PostPagoControlador = new PostPagoControlador();
        ReservasyDeliveryControlador _ReservasyDeliveryControlador = new ReservasyDeliveryControlador();
        TransferenciaControlador _TransferenciaControlador = new TransferenciaControlador();

        /// <summary>
        /// Separate from Principal.ActivaSFE. Load decides its electronic-invoicing setup from
        /// Principal.ActivaSFE, while txtNit_Leave decides the tax ID check from this field, so the
        /// two can disagree if the sources differ.
        /// </summary>
        bool ActivaSFE = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_ACT_FACT_SFE", Principal.ListaConfig).ToString().Trim());
        string _RazonSocialEmpresa = Funciones.ObtieneValorConfig("WC_RAZONEMP", Principal.ListaConfig).ToString().Trim();
        Random _Random = new Random();
        string _GlosaMultiple = Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig).ToString().Trim();
        int _FuenteFactura = Convert.ToInt32(Funciones.ObtieneValorConfig("WN_FACFUEN", Principal.ListaConfig).ToString().Trim());

        private IContainer components = null;
        public FlexCell.Grid gridDetalle;
        private Button btnSalir;
        public TextBox txtFactura;
        private Label label4;
        private GroupBox groupBox1;
        private Label label3;
        private Label lblEfectivo;
        public TextBox txtRazonSocial;
        private Label label14;
        public TextBox txtNit;
        private GroupBox gbxValoresFinales;
        private Label label12;
        private Label label11;
        public TextBox txtNetoPagar;
        private Label label10;
        private TextBox txtCambio;
        private Label label9;
        private TextBox txtDescuento;
        private Label label8;
        public TextBox txtTotal;
        private Label label7;
        public TextBox txtEntregadoBs;
        private Label label6;
        private Label label13;
        private GroupBox gbxEfectivo;
        private Button btnCambioMoneda;
        private TextBox txtEfectivoSus;
        private TextBox txtEfectivoBs;
        private Label label5;
        private Label label2;
        public GroupBox groupBox2;
        private Button btnUltimaFactura;
        private Button btnFacturaManual;
        public Button btnEfectivo;
        private Button btnPersonal;
        private Button btnCashTarjeta;
        private Label lblModalidadPago;
        public FlexCell.Grid gridMesas;
        public TextBox txtMesaBuscar;
        private Label lblFechaEmision;
        private Label label1;
        private Label lblTarjeta;
        private TextBox txtTarjetaBs;
        private Button btnCliente;
        public Button btnAceptar;
        public Button btnAnticipo;
        private Label label17;
        public TextBox txtCreditoBs;
        private Label label18;
        private Button btncerrar;
        public Button butElimDescuento;
        public Button butDescuento;
        public TextBox txtComplementoCi;
        private Label label16;
        public TextBox txtEmail;
        private Label label15;
        public RadioButton rbtTDOdoc;
        public RadioButton rbtTDCi;
        public RadioButton rbtTDNit;
        private GroupBox gbxNroTarjeta;
        public TextBox txtNroTarjetaInicial;
        public TextBox txtNroTarjetaFinal;
        private Label label23;
        private Label label19;
        public TextBox txtDescuentoAdicional;
        private Label lblDescuentoAdicional;
        public Button buttonGifcard;

        public CamFrmFacturarMesa()
        {
            // The service and manager objects are created before InitializeComponent, so they
            // already exist if any designer-wired code runs during initialization.
            _ApiSincronizacionServices = new ApiSincronizacionServices();
            _FacturacionServices = new FacturacionIceServices();
            _GestorCatalogos = new GestorCatalogos();
            _GestorFacturas = new GestorFacturas();
            _GestorCufd = new GestorCufd();
            _GestorCajeros = new GestorCajeros();
            _GestorHomologacionProductos = new GestorHomologacionProductos();
            _GestorAnulaFactura = new GestorAnulaFactura();
            InitializeComponent();
            // Publishes this instance through the static field only after the controls exist, so
            // code using frmFacturarMesas never sees uncreated controls.
            frmFacturarMesas = this;
        }

        private void CamFrmFacturarMesa_Load(object sender, EventArgs e)
        {
            // Loading continues even without an exchange rate; the warning is the only
            // consequence, and dollar conversions then use a rate of 1.
            cotizacionDolar = obtenerUltimaCotizacionDolar();
            if (cotizacionDolar == 1)
                MessageBox.Show("No existe Cotización del Dólar, por favor revise.", "Mensaje al Usuario.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // The dosage data and cashier data are loaded first, because verificacionDosificacion
            // and the point-of-sale fields further down read them.
            dtDosificacionNueva = _InicioFacturacionControlador.ObtieneDosificacionNueva(_CodSuc);
            _DtDatosCajero = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
            if (_DtDatosCajero.Rows.Count > 0)
                _FechaHoraServidor = Convert.ToDateTime(_DtDatosCajero.Rows[0][4]);
            // Printer type comes from the registry as an integer: any non-zero value selects
            // thermal printing. This replaces the field's default of true.
            _ImpTermica = Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("TipoImpresora")));
            if (EsFacturaManual)
                lblModalidadPago.Text = "Modalidad de Pago Efectivo";
            txtTotal.Text = "0";
            // The grids are built before the search box is set to "0" and locked, and before the
            // invoice number is assigned, so later handlers find both grids configured.
            ConstruyendoGrillaMesas();
            ConstruyendoGrillaDetalle();
            txtMesaBuscar.Text = "0";
            gridMesas.Locked = true;
            gridDetalle.Locked = true;
            asignaNumeroFactura();
            verificacionDosificacion();
            // Cashier row layout as used here: column 0 is the point-of-sale code, column 1 the
            // enablement number, column 2 the point of sale. With no row the form still opens,
            // only a warning is shown, and the three strings stay empty.
            if (_DtDatosCajero.Rows.Count > 0)
            {
                _PuntoV = _DtDatosCajero.Rows[0][2].ToString();
                _CodPuntoVenta = _DtDatosCajero.Rows[0][0].ToString();
                _NumHabilitacionCajero = _DtDatosCajero.Rows[0][1].ToString();
            }
            else
            {
                MessageBox.Show("Este Usuario no está habilitado como cajero, por favor revise.", "Mensaje al Usuario.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Electronic invoicing setup: the detail lists are recreated empty, the API token is
            // copied from the main form, and the cashier, CUFD and product homologation data are
            // refreshed.
            if (Principal.ActivaSFE)
            {
                _ApiSincronizacionServices.Token = Principal.TokenSistemasDto.Token;
                _FacturDetalleDtos = new List<FacturDetalleDto>();
                _EstadisticaPresasSaboresDtos = new List<EstadisticaPresasSaboresDto>();
                _FacturDetalleComboEspecialDtos = new List<FacturDetalleComboEspecialDto>();
                _FacturDetallePrecioDetalleDtos = new List<FacturDetallePrecioDetalleDto>();
                _FacturaCompraVentaDetalleDtos = new List<FacturaCompraVentaDetalleDto>();
                _MaterialUsoProduccionSecInvDtos = new List<MaterialUsoProduccionSecInvDto>();
                _MesasDtos = new List<MesasDto>();
                _Sfe_FacturaIceDetalleDtos = new List<Sfe_FacturaIceDetalleDto>();
                _Sfe_FacturaStandardCabeceraDtos = new List<Sfe_FacturaStandardCabeceraDto>();
                // Refills the static cashier record before its point of sale is read.
                if (Principal.CajeroHabilitadoDto == null)
                {
                    Principal.CajeroHabilitadoDto =
                        _GestorCajeros.ObtenerDatosCajeroHabilitadoUsuario(Principal.idUsuarioPrincipal, true);
                }
                // Falls back to point of sale 0 when no enabled cashier record could be loaded.
                _PuntoVentaId = Principal.CajeroHabilitadoDto != null ? Principal.CajeroHabilitadoDto.PuntoVentaId : 0;
                // Takes the first CUFD returned for this branch and point of sale. FirstOrDefault
                // leaves Principal.CufdActivoDto null when the query returns none.
                Principal.CufdActivoDto = _GestorCufd.ObtenerCufdPorPuntoVenta(Principal.CuisDto.SucursalId, _PuntoVentaId,
                    true).FirstOrDefault();
                _CodigoExcepcion = 0;
                _GrillaDetalleDtos = new List<GrillaDetalleDto>();
                // Selecting the NIT radio button matches _TipoDocumentoId, which is set to 5 a few
                // lines below and is the value txtNit_Leave requires before checking a NIT.
                rbtTDNit.Checked = true;
                Principal.HomologacionProductosDtos = _GestorHomologacionProductos.ObtenerTodosProdVenta(true);
            }
            // A single global flag drives both gift-card mode and the visibility of the gift-card
            // button and the additional-discount controls.
            _Giftcard = Principal.WL_GIFCARD;
            buttonGifcard.Visible = Principal.WL_GIFCARD;
            lblDescuentoAdicional.Visible = Principal.WL_GIFCARD;
            txtDescuentoAdicional.Visible = Principal.WL_GIFCARD;
            // Document type and payment mode are reset on every load. Because _TipoMetodoPagoId is
            // static, this also discards any value left over from a previous instance.
            _TipoDocumentoId = 5;
            _TipoMetodoPagoId = 1;
            _FechaImplementacionSFV = _FacturarControlador.fechaNuevoSFV();
            // Re-reads the economic activity code, replacing the value loaded when the field was
            // initialized.
            _ActvidadEconomica = Convert.ToString(Funciones.ObtieneValorConfig("WC_ACT_ECO", Principal.ListaConfig));
            LimpiaColorBotones();
            terminal = Environment.MachineName;
            // Terminal check: it runs only when the user has a billing start record and a terminal
            // record. A blank stored terminal is first registered as this machine and then queried
            // again. If the stored terminal still differs from this machine's name, the user is
            // warned but not blocked.
            DataTable dt = _InicioFacturacionControlador.ObtieneInicioFacturacion(Principal.idUsuarioPrincipal, false);
            DataTable dt1 = _InicioFacturacionControlador.VerificaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSuc);
            if (dt.Rows.Count > 0 & dt1.Rows.Count > 0)
            {
                if (dt1.Rows[0][0].ToString() == "")
                    _InicioFacturacionControlador.InsertaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSuc, terminal);
                dt1 = _InicioFacturacionControlador.VerificaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSuc);
                if (dt1.Rows[0][0].ToString() != terminal)
                {
                    MessageBox.Show("Este Cajero ya Inició Sesión en la Terminal " + dt1.Rows[0][0].ToString(), "Mensaje al Usuario.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void gridMesas_MouseClick(object sender, MouseEventArgs e)
        {
            // Column 1 of the clicked row holds the table number. It is copied into the search box
            // so buscarmesa searches for that table.
            filaSeleccionada = int.Parse(gridMesas.ActiveCell.Row.ToString());
            txtMesaBuscar.Text = gridMesas.Cell(filaSeleccionada, 1).Text;
            buscarmesa();
            // Focus follows the current payment mode: 1 goes to cash, 2 to card, and 3 or 4 to
            // credit. Any other value leaves focus where it was.
            if (_TipoMetodoPagoId == 1)
                txtEfectivoBs.Focus();
            if (_TipoMetodoPagoId == 2)
                txtTarjetaBs.Focus();
            if (_TipoMetodoPagoId == 3 || _TipoMetodoPagoId == 4)
                txtCreditoBs.Focus();
        }

        public void txtMesaBuscar_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits reach the box; code 13 is the Enter key, which triggers the search.
            Funciones.solonumeros(e);
            if (e.KeyChar == 13)
            {
                // Enter starts a fresh table: colours, text boxes and payment mode are reset to
                // cash (mode 1 with "Efectivo" controls) before searching from row 1.
                LimpiaColorBotones();
                limpiarCajasdeTexto();
                _TipoMetodoPagoId = 1;
                HabilitarObjetos("Efectivo");
                filaSeleccionada = 1;
                buscarmesa();
                // Splitting is decided only once. For example, three rows with variasfacturas
                // false set variasfacturas to true and NumerodeFacturas to 3, and later searches
                // keep that split.
                if (dtMesa.Rows.Count > 1 && variasfacturas == false)
                {
                    variasfacturas = true;
                    NumerodeFacturas = dtMesa.Rows.Count;
                }
                // Because && binds tighter than ||, this reads as "(one row and not split) or no
                // rows". An empty result therefore also re-enables exit and search and resets the
                // count to 1.
                if (dtMesa.Rows.Count == 1 && variasfacturas == false || dtMesa.Rows.Count == 0)
                {
                    btnSalir.Enabled = true;
                    txtMesaBuscar.Enabled = true;
                    NumerodeFacturas = 1;
                }
                btnEfectivo.BackColor = Color.Yellow;
                txtEfectivoBs.Focus();
            }
        }

        private void txtMesaBuscar_Enter(object sender, EventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void txtEfectivoBs_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Filters the keystroke to decimal input. Enter is marked handled so it is not
            // processed further, and is turned into a Tab that moves to the next control.
            Funciones.NumeroDecimal(e);
            if (e.KeyChar == 13)
            {
                e.Handled = true;
                SendKeys.Send("{TAB}");
            }
        }

        private void txtEfectivoBs_Leave(object sender, EventArgs e)
        {
            if (txtEfectivoBs.Text.Trim() == String.Empty)
                txtEfectivoBs.Text = "0";
            if (txtTarjetaBs.Text.Trim() == String.Empty)
                txtTarjetaBs.Text = "0";
            if (txtEfectivoSus.Text.Trim() == String.Empty)
                txtEfectivoSus.Text = "0";
            if (txtCreditoBs.Text.Trim() == String.Empty)
                txtCreditoBs.Text = "0";
            // Order matters: a discount that is no longer allowed is removed first, then totals
            // are recomputed and the payment is checked against them.
            DeshabilitaDescuento();

            calculoMontos();
            verificaMontodePago();
            // Mode 1 allows cash only (Bs and dollars), and mode 2 also opens the card box. Other
            // modes leave the enabled state of the boxes unchanged.
            if (_TipoMetodoPagoId == 1)
            {
                txtEfectivoBs.Enabled = true;
                txtTarjetaBs.Enabled = false;
                txtEfectivoSus.Enabled = true;
                txtCreditoBs.Enabled = false;
                txtCambio.Enabled = false;
                txtNetoPagar.Enabled = false;
            }
            else if (_TipoMetodoPagoId == 2)
            {
                txtEfectivoBs.Enabled = true;
                txtTarjetaBs.Enabled = true;
                txtEfectivoSus.Enabled = true;
                txtCreditoBs.Enabled = false;
                txtCambio.Enabled = false;
                txtNetoPagar.Enabled = false;
            }
        }

        private void DeshabilitaDescuento()
        {
            // Both discount buttons are re-enabled first, so only modes 6 and 4 can end up with
            // them disabled.
            butDescuento.Enabled = true;
            butElimDescuento.Enabled = true;
            // In modes 6 and 4, any positive card or cash amount cancels the discount. For
            // example: mode 4, discount 10, cash 50 shows the message, sets the discount to "0"
            // and disables both buttons. With card and cash both 0, the discount and the buttons
            // stay as they were.
            if (_TipoMetodoPagoId == 6 || _TipoMetodoPagoId == 4)
            {
                if ((Convert.ToDouble(txtDescuento.Text) > 0) && ((Convert.ToDouble(txtTarjetaBs.Text) > 0) || (Convert.ToDouble(txtEfectivoBs.Text) > 0)))
                {
                    MessageBox.Show("Se anula el Descuento en Venta Mixta, verifique el Pago", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtDescuento.Text = "0";
                }
                butDescuento.Enabled = ((Convert.ToDouble(txtTarjetaBs.Text) > 0) || (Convert.ToDouble(txtEfectivoBs.Text) > 0)) ? false : true;
                butElimDescuento.Enabled = ((Convert.ToDouble(txtTarjetaBs.Text) > 0) || (Convert.ToDouble(txtEfectivoBs.Text) > 0)) ? false : true;
                txtDescuento.Text = ((Convert.ToDouble(txtTarjetaBs.Text) > 0) || (Convert.ToDouble(txtEfectivoBs.Text) > 0)) ? "0" : txtDescuento.Text;
            }            
            // Totals are recomputed here as well, so a cleared discount takes effect even when
            // this method is called on its own.
            calculoMontos();
        }

        private void txtEfectivoBs_Enter(object sender, EventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void txtEfectivoSus_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same input rule as the Bs cash box: decimals only, and Enter moves on as a Tab.
            Funciones.NumeroDecimal(e);
            if (e.KeyChar == 13)
            {
                e.Handled = true;
                SendKeys.Send("{TAB}");
            }
        }

        private void txtNit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // NIT input is restricted to digits; Enter moves focus to the next control.
            Funciones.solonumeros(e);
            if (e.KeyChar == 13)
            {
                e.Handled = true;
                SendKeys.Send("{TAB}");
            }
        }

        private void txtNit_Leave(object sender, EventArgs e)
        {
            // The customer lookup and validation run first, so the tax ID check below sees the NIT
            // text as they leave it.
            consultaClientesEventual();
            validarDatos();
            if (ActivaSFE)
            {
                // The tax ID check runs only for document type 5 and a positive NIT that is none
                // of the three listed codes. Convert.ToInt64 parses the whole text, so the value
                // must fit in a long.
                if (_TipoDocumentoId == 5 &&
                    !string.IsNullOrEmpty(txtNit.Text) &&
                    Convert.ToInt64(txtNit.Text) > 0 && txtNit.Text != "99002" && txtNit.Text != "99001" && txtNit.Text != "99003")
                {
                    VerificaNitSin();
                }
            }           
            txtRazonSocial.Focus();
        }

        public void VerificaNitSin()
        {
            // The result code from the main form decides the outcome. 2 sets exception code 1. 3
            // clears NIT and business name and sets code 0. Any other result only sets code 0.
            int _Resultado = Principal.FPrincipal.VerificaNitSin(txtNit.Text.Trim(), true);
            if (_Resultado == 2)
            {
                _CodigoExcepcion = 1;
            }
            else
            {
                if (_Resultado == 3)
                {
                    txtNit.Text = "";
                    txtRazonSocial.Text = "";
                }
                _CodigoExcepcion = 0;
            }
        }

        private void txtRazonSocial_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Business name accepts only letters or digits as filtered by the helper; Enter moves
            // focus on as a Tab.
            Funciones.soloLetrasoNumeros(e);
            if (e.KeyChar == 13)
            {
                e.Handled = true;
                SendKeys.Send("{TAB}");
            }
        }
    }
}
