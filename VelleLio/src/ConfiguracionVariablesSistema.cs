/*
 * Defines the window for editing system-wide settings as a Windows Forms form. Its fields hold the
 * tabs, group boxes, option buttons, text boxes, combo boxes and time pickers used to edit those
 * settings, plus several helper objects. When a form is built, the field initializers run first
 * and create new Login, SesionUsuario, ConfigControlador, Seguridad and Principal instances for
 * that form. Only then does the constructor call InitializeComponent. Every control field stays
 * null until that call assigns it. Most yes/no choices are declared as pairs of RadioButtons whose
 * names end in S and N.
 */
using BusinessLogic;
using CommonClass;
using System.Windows.Forms;
using DataAccessLayer;
using System.IO.Ports;

namespace VelleLio
{
    /// Formulario para la configuracion de variables
    public partial class ConfiguracionVariablesSistema : Form
    {
        /// <summary>
        /// One of three DateTimePicker fields, with dtpHoraInventario and dtpHora1, and declared
        /// apart from them. It has no initializer, so it is null until assigned.
        /// </summary>
        private DateTimePicker timePickerHoraTurno;
        /// <summary>
        /// Created by a field initializer every time this form is constructed, before the
        /// constructor body runs. Each configuration window therefore holds its own Login instance
        /// rather than a static shared one.
        /// </summary>
        private Login frmLogin = new Login();
        /// <summary>
        /// These fields have no access modifier, which makes them private by C# default. Like the
        /// Login field, each is a new instance per form.
        /// </summary>
        SesionUsuario sesion = new SesionUsuario();
        ConfigControlador confControlador = new ConfigControlador();
        Seguridad seg = new Seguridad();
        /// <summary>
        /// These three strings have no initializer, so they start as null. Any code that reads them
        /// must allow for null until a value is stored.
        /// </summary>
        private string codigoUsuario;
        private string valReinicio;
        private string antPass;
        /// <summary>
        /// Another per-form instance created at construction, so building this form also constructs
        /// a Principal object.
        /// </summary>
        Principal frmPrincipal = new Principal();
        /// <summary>
        /// Starts as null, and the constructor body itself does not assign it, so any use must
        /// allow for a null reference.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Button btnAceptar;
        private Button btnCancelar;
        /// <summary>
        /// Two fields share this report type. Each is a separate reference, and neither is created
        /// by an initializer here.
        /// </summary>
        private Reportes.CachedCrystalReport1 cachedCrystalReport11;
        private Reportes.CachedCrystalReport1 cachedCrystalReport12;
        /// <summary>
        /// Five TabPage fields are declared alongside this TabControl: General, Central, Sucursal,
        /// tabPage1 and Central2.
        /// </summary>
        private TabControl panelVariablesSistema;
        private TabPage General;
        private TabPage Central;
        private GroupBox gbxDatosEmpresa;
        private Label label3;
        /// <summary>
        /// The company data fields are TextBoxes, so every value arrives as a plain string. Any
        /// format or length check has to happen in the code that reads them.
        /// </summary>
        private TextBox txtNit;
        private TextBox txtCiudad;
        private Label label7;
        private Label label2;
        private Label label8;
        private Label label4;
        private TextBox txtDireccionEmpresa;
        private TextBox txtActEconom;
        private TextBox txtNombreEmpresa;
        private GroupBox groupBox13;
        private TextBox txtInterFacGanadora;
        private TextBox txtMensajePromocion;
        private Label label25;
        private Label label23;
        private GroupBox groupBox20;
        private GroupBox groupBox12;
        private Button button1;
        private RadioButton rbtConteoN;
        /// <summary>
        /// Unlike the text fields, this holds a DateTime value rather than text, so reading it
        /// needs no parsing.
        /// </summary>
        private DateTimePicker dtpHoraInventario;
        private RadioButton rbtConteoS;
        private Label label32;
        private Label label28;
        private Label label33;
        private GroupBox gbxConfExistenciaM;
        private RadioButton rbtConfExisSucN;
        private RadioButton rbtConfExisSucS;
        private Label label26;
        private GroupBox groupBox6;
        private RadioButton rbtFamiliaN;
        private Label label14;
        private RadioButton rbtFamiliaS;
        private GroupBox gbxExistenciaManana;
        private RadioButton rbtExisMananaN;
        private RadioButton rbtExisMananaS;
        private Label label22;
        private GroupBox gbxPedidoManana;
        private RadioButton rbtPedidoMananaN;
        private RadioButton rbtPedidoMananaS;
        private Label label27;
        private GroupBox groupBox19;
        private GroupBox groupBox7;
        private RadioButton rbtContableN;
        private RadioButton rbtContableS;
        private Label label15;
        private GroupBox groupBox5;
        private RadioButton rbRecetaN;
        private RadioButton rbRecetaS;
        private Label label6;
        private GroupBox groupBox9;
        private RadioButton rbtPrecioxSucN;
        private RadioButton rbtPrecioxSucS;
        private Label label17;
        private GroupBox groupBox17;
        private RadioButton rbtBarrasN;
        private RadioButton rbtBarrasS;
        private Label label36;
        private GroupBox groupBox15;
        private RadioButton rbtCodigoSapN;
        private RadioButton rbtCodigoSapS;
        private Label label34;
        private GroupBox groupBox11;
        private RadioButton rbtGastoSucN;
        private RadioButton rbtGastoSucS;
        private Label label21;
        private GroupBox groupBox18;
        private GroupBox groupBox8;
        private RadioButton rbtCierreTurnoN;
        private RadioButton rbtCierreTurnoS;
        private Label label16;
        private GroupBox gbxUnirCierreCajaTurno;
        private RadioButton rbtUnirCajaTurnoN;
        private RadioButton rbtUnirCajaTurnoS;
        private Label label24;
        private GroupBox groupBox14;
        private RadioButton rbtTurnoHoraN;
        private Button button2;
        private RadioButton rbtTurnoHoraS;
        private DateTimePicker dtpHora1;
        private Label label29;
        private Label label31;
        private Label label30;
        private TabPage Sucursal;
        private GroupBox gbxControlimpresora;
        /// <summary>
        /// Termica and Matricial form a pair without the S/N endings, as do rbtVentasMostrador and
        /// rbtVentaMesas further down.
        /// </summary>
        private RadioButton rbtTermica;
        /// <summary>
        /// A ComboBox's SelectedItem is null while nothing is chosen, so code reading this field
        /// has to check for that first.
        /// </summary>
        private ComboBox cbxFuente;
        private RadioButton rbtMatricial;
        private Label label5;
        private Label label18;
        private GroupBox gbxControlMesas;
        private GroupBox gbxUserComanda;
        private RadioButton rbUserComandaS;
        private RadioButton rbUserComandaN;
        private Label label20;
        private GroupBox gbxMesas;
        private RadioButton rbSeparaMesasS;
        private RadioButton rbSeparaMesasN;
        private Label label19;
        private RadioButton rbtVentasMostrador;
        private RadioButton rbtVentaMesas;
        private GroupBox gbxControlComandas;
        private GroupBox gbxComanda;
        private RadioButton rbImpPredeterN;
        private RadioButton rbImpPredeterS;
        private RadioButton rbImpComanN;
        private RadioButton rbImpComanS;
        private Label label13;
        private Label label11;
        private GroupBox groupBox23;
        private GroupBox gbxExistenciaMananaSucursal;
        private RadioButton rbtSucExistMananaN;
        private RadioButton rbtSucExistMananaS;
        private Label label40;
        /// <summary>
        /// Kept in an ordinary TextBox field. Its Text is an empty string, not null, when nothing
        /// has been typed.
        /// </summary>
        private TextBox txtPassComanda;
        private Label label41;
        private TextBox txtAdminSys;
        private Label label42;
        /// <summary>
        /// Paired by name with txtPassConteoAutomaticaConf, declared two fields below, whose name
        /// ends in Conf.
        /// </summary>
        private TextBox txtPassConteoAutomatica;
        private Label label44;
        private TextBox txtPassConteoAutomaticaConf;
        private Label label43;
        /// <summary>
        /// Being a TextBox, any numeric use of its text needs parsing, which fails on empty or
        /// non-numeric input.
        /// </summary>
        private TextBox txtDiaTransferencia;
        private Label label45;
        private GroupBox gbxVerificaAutomatica;
        private GroupBox gbxExistAutomatica;
        private RadioButton rbtExistenciaAutomaticaN;
        private RadioButton rbtExistenciaAutomaticaS;
        private Label label47;
        private GroupBox groupBox26;
        private RadioButton rbtPagoCompraN;
        private RadioButton rbtPagoCompraS;
        private Label label49;
        private GroupBox groupBox27;
        private RadioButton rbtPedidoSemanalN;
        private RadioButton rbtPedidoSemanalS;
        private Label label50;
        private GroupBox groupBox28;
        private RadioButton rbtSaldoCxcN;
        private RadioButton rbtSaldoCxcS;
        private Label label51;
        private RadioButton rbtHabilitaPassExisAutomaticaN;
        private RadioButton rbtHabilitaPassExisAutomaticaS;
        private Label label48;
        private GroupBox groupBox22;
        private GroupBox gbxControlFacturaMesa;
        private RadioButton rbtControlFacMesaS;
        private RadioButton rbtControlFacMesaN;
        private Label label52;
        private GroupBox gbxCopiarConteo;
        private RadioButton rbtCopiaConteoN;
        private RadioButton rbtCopiaConteoS;
        private Label label53;
        private Button btncerrar;
        private GroupBox groupBox25;
        private RadioButton rbtFacturaTerceroS;
        private RadioButton rbtFacturaTerceroN;
        private Label label55;
        private GroupBox groupBox31;
        private RadioButton rbtColumInvN;
        private RadioButton rbtColumInvS;
        private Label label59;
        private GroupBox gbxComRestaurant;
        private GroupBox groupBox33;
        private RadioButton rbtAutoComandaN;
        private RadioButton rbtAutoComandaS;
        private Label label60;
        private GroupBox groupBox32;
        private RadioButton rbtMenuSucN;
        private RadioButton rbtMenuSucS;
        private Label label61;
        private TabPage tabPage1;
        private GroupBox groupBox34;
        /// <summary>
        /// Like txtPuerto below, this box holds text, so a numeric port taken from txtPuerto has to
        /// be parsed before use.
        /// </summary>
        private TextBox txtIpWebApi;
        private Label label62;
        private GroupBox groupBox35;
        /// <summary>
        /// Three ComboBoxes are declared together in this group: cbxModalidad, cbxAmbiente and
        /// cbxTipoFactura.
        /// </summary>
        private ComboBox cbxModalidad;
        private Label label64;
        private ComboBox cbxAmbiente;
        private Label label65;
        private ComboBox cbxTipoFactura;
        private Label label66;
        private TextBox txtPuerto;
        private Label label67;
        private Label label68;
        private TextBox txtSector;
        private TabPage Central2;
        private GroupBox groupBox46;
        private RadioButton rbtPagoDelvryN;
        private RadioButton rbtPagoDelvryS;
        private Label label63;
        private GroupBox groupBox40;
        private RadioButton rbtPagoQrN;
        private RadioButton rbtPagoQrS;
        private Label label74;
        private GroupBox groupBox21;
        private GroupBox gbxClientfactcxc;
        private RadioButton rbFacCXCclienteN;
        private RadioButton rbFacCXCclienteS;
        private Label label69;
        /// <summary>
        /// Parsing this text with decimal.Parse depends on the current culture. Under a culture
        /// that uses a comma for decimals and a dot for thousands, "1.5" is read as 15.
        /// </summary>
        private TextBox txtMontoMaxFactura;
        private GroupBox groupBox1;
        private RadioButton rbFacCXCN;
        private RadioButton rbFacCXCS;
        private Label label9;
        private Label label46;
        private TextBox txtPassUltFactura;
        private Label label12;
        private TextBox txtPassFacCXC;
        private Label label58;
        private GroupBox groupBox30;
        private RadioButton rbtPassFacCxcN;
        private RadioButton rbtPassFacCxcS;
        private Label label57;
        private GroupBox groupBox29;
        private RadioButton rbtActivaSFEN;
        private RadioButton rbtActivaSFES;
        private Label label56;
        private GroupBox groupBox24;
        private RadioButton rbtValeBoucherN;
        private RadioButton rbtValeBoucherS;
        private Label label54;
        private GroupBox groupBox3;
        private RadioButton rbtMayCantPreMayorN;
        private RadioButton rbtMayCantPreMayorS;
        private Label label37;
        private GroupBox groupBox16;
        private RadioButton rbtPrecioDetalleN;
        private RadioButton rbtPrecioDetalleS;
        private Label label35;
        private GroupBox groupBox10;
        /// <summary>
        /// This pair ends in No and Si instead of N and S, as does rbtIceNo and rbtIceSi below.
        /// </summary>
        private RadioButton rbtHoraFacNo;
        private RadioButton rbtHoraFacSi;
        private Label label39;
        private GroupBox groupBox2;
        /// <summary>
        /// Another two-way choice whose names do not follow the S/N ending used by most pairs.
        /// </summary>
        private RadioButton rbMLinea;
        private RadioButton rbAlinea;
        private Label label10;
        private GroupBox groupBox4;
        private RadioButton rbtIceNo;
        private RadioButton rbtIceSi;
        private Label label38;
        private GroupBox groupBox36;
        private GroupBox groupBox38;
        private RadioButton rbtfacSiatN;
        private RadioButton rbtfacSiatS;
        private Label label71;

        /// <summary>
        /// Public parameterless constructor. By the time its body starts, the field initializers
        /// above have already created the helper objects.
        /// </summary>
        public ConfiguracionVariablesSistema()
        {
            // Any statement added here that touches a control belongs after this call. Every
            // control field is null until this call assigns it, so earlier access throws a
            // NullReferenceException.
            InitializeComponent();
        }
    }
}
