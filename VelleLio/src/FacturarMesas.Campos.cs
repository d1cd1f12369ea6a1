/*
 * Holds the fields and designer controls of the table-billing form (FacturarMesas) and its
 * constructor. Several field initializers read Principal.ListaConfig when the form is constructed,
 * so Login.llenarVariablesConfig must have loaded that list before any instance is created. Each
 * instance creates its own set of controllers. The constructor publishes the new instance in the
 * static frmFacturarMesas, where other code can reach the open form. The payment flags start with
 * only PagoEfectivo set, so a new form begins in cash mode.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;

namespace VelleLio
{
    public partial class FacturarMesas : Form
    {
        /// <summary>
        /// Reassigned by every constructor call, so it points to the most recently built form and
        /// keeps that reference after the form closes.
        /// </summary>
        public static FacturarMesas frmFacturarMesas;
        /// <summary>
        /// Static, so this value and the two below are shared by all instances and persist between
        /// openings of the form.
        /// </summary>
        public static bool EsFacturaManual;
        public static double Total_Netooo;
        public static double entregado;

        /// <summary>
        /// Each of these controllers is created once per form instance, when the instance's fields
        /// are initialised.
        /// </summary>
        FacturarControlador FacControlador = new FacturarControlador();
        InicioFacturacionControlador IFacturacion = new InicioFacturacionControlador();
        MenuVentasControlador MenuVentas = new MenuVentasControlador();
        MenuVentasControlador Menu3 = new MenuVentasControlador();
        CamVentasLocalControlador Menu4 = new CamVentasLocalControlador();
        CuentasporCobrarControlador CxC = new CuentasporCobrarControlador();
        ReservasyDeliveryControlador RyDControlador = new ReservasyDeliveryControlador();
        /// <summary>
        /// Has no initializer, so it stays null until some code assigns it.
        /// </summary>
        SucursalesControlador succontrol;

        String[] Numero;
        string[] Texto;
        int ContadorNumero;
        int ContadorTexto;
        string NumerodeAutorizacion = "";
        int NumerodeFactura;
        string COD_REFERENCIA = "";
        string COD_VALE = "";
        string CodCxC = "";
        /// <summary>
        /// Read from the loaded configuration at construction time; Convert.ToString turns a null
        /// value into an empty string.
        /// </summary>
        string CodUsuarioEventual = Convert.ToString(Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig));
        string codPuntoVenta = "";
        /// <summary>
        /// Starts at 1, so any amount multiplied by it stays unchanged until a real rate is stored.
        /// </summary>
        double CotizacionDolar = 1;
        double total;
        bool Moneda = false;
        /// <summary>
        /// Of the payment flags, only this one starts true.
        /// </summary>
        bool PagoEfectivo = true;
        bool PagoTarjeta = false;
        bool PagoPersonalCliente = false;
        bool PagoFacturaManual = false;
        bool PagoCortesia = false;
        bool PagoRefrigerio = false;
        bool PaqueteVales = false;
        bool tareaVales = false;
        bool duplicado = false;
        /// <summary>
        /// Unlike Login.Logico, this goes straight to Convert.ToBoolean, so a stored text other
        /// than True or False (in any letter case) throws FormatException while the form is being
        /// constructed.
        /// </summary>
        bool WL_RESTAURANTE = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RESTAURANTE", Principal.ListaConfig));
        object senderaux;

        public FacturarMesas()
        {
            // The static reference is set only after InitializeComponent succeeds, so a failure
            // there leaves the previous instance published.
            InitializeComponent();
            frmFacturarMesas = this;
        }

        /// <summary>
        /// Designer component container; it starts null.
        /// </summary>
        private IContainer components = null;
        private Label label1;
        private Label lblFechaEmision;
        private TextBox txtMesaBuscar;
        private FlexCell.Grid gridMesas;
        private GroupBox groupBox1;
        private Label label3;
        private Label lblEfectivo;
        private CheckBox cbxDescuento;
        private GroupBox gbxDescuento;
        private Label label16;
        private TextBox txtMonto;
        private Label label15;
        private Label label14;
        private GroupBox gbxValoresFinales;
        private Label label12;
        private Label label11;
        private Label label10;
        private TextBox txtCambio;
        private Label label9;
        private TextBox txtDescuento;
        private Label label8;
        private Label label7;
        private TextBox txtEntregadoBs;
        private Label label6;
        private Label label13;
        private GroupBox gbxEfectivo;
        private Button btnCambioMoneda;
        private Button btnAgregar;
        private TextBox txtEfectivoSus;
        private TextBox txtEfectivoBs;
        private Label label5;
        private Label label2;
        private GroupBox groupBox2;
        private Button btnUltimaFactura;
        private Button btnFacturaManual;
        private Button btnEfectivo;
        private Button btnPersonal;
        private Button btnCashTarjeta;
        private Label lblModalidadPago;
        private Label label4;
        private TextBox txtFactura;
        private Button btnSalir;
        private Button btnAceptar;
        private Label fac;
        private FlexCell.Grid gridFactura;
        private Reportes.CachedCrystalReport1 cachedCrystalReport11;
        private Button button4;
        private Reportes.CachedCrystalReport1 cachedCrystalReport12;
        private Reportes.CachedCrystalReport1 cachedCrystalReport13;
        private Reportes.CachedCrystalReport1 cachedCrystalReport14;
    }
}
