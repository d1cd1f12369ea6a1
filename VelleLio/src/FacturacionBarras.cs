/*
 * Drives a sales screen whose sold lines live in the dgwProductos grid. On load it reads settings
 * copied from Principal, sets up the institutional-sale, ICE and delivery controls, and for a
 * delivery order rebuilds the grid from the stored delivery products. After any change to a line,
 * the Bs and Ice totals are summed again from the Debe and Montoice columns of every row, and the
 * amount in words is rebuilt with Numalet. The calculator form sets the quantity of the focused
 * row, with an ingredient-stock check through the menu controller when not in delivery mode. Many
 * fields are public and static, so other forms reach this instance through frmFacturacionBarras,
 * which the constructor sets.
 */
namespace VelleLio
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using DataAccessLayer.Pocos;
    using Reportes;

    public partial class FacturacionBarras : Form
    {
        /// <summary>
        /// Set to true by button8_Click when a concluded sale is cleared. No code in this file sets
        /// it back to false.
        /// </summary>
        public static bool FinalizandoVenta = false;
        public static Cortesias frmCortesias;
        /// <summary>
        /// Holds the most recently constructed instance. The delivery load and the calculator
        /// handler reach the grid and the Enabled state through it, so callers without a reference
        /// can do the same.
        /// </summary>
        public static FacturacionBarras frmFacturacionBarras;
        public static double ValorValeCopia;
        public static Calculadora frmCalculadora;
        public static Agregados frmAgregados;
        public static Facturar frmFacturar;
        public static SiNo frmSiNo;
        public static bool EsHamburguesa = false;
        public static bool BanderitaDelivery = false;
        public static bool CajeroVendeDelivery = false;
        public static string Cod_ClienteValeProducto;
        public static int NumeroPedidoDelivery = 0;
        public static string NumComandaDelivery;
        public static double DescuentoValeQRCopia = 0;
        public string CodigoCafc { get; set; }
        private BusinessLogic.ConfigControlador confControlador = new BusinessLogic.ConfigControlador();
        public bool EliminaRegistro = false;

        public bool doscasos = false;

        public bool anulaFacturaSFE = false;
        public bool eliminaFacturaSFEoffline = false;
        public bool CancelaEliminacion = false;

        private CuentasporCobrar frmCxC;
        private DatosValeProducto frmDatosValeProd;
        private BusinessLogic.SucursalesControlador succontrol;

        public static Facturar frmFac;

        public static string NombreClienteCxC;
        public static string DocumentoNombreClienteCxC;

        public static double TotalaPagar;
        public static string fechaContingencia;
        public static string fechaFacturaContingencia;
        public string FechaEmision;

        /// <summary>
        /// Both hidden grids are created with the form rather than placed on it. Facturacion_Load
        /// trims each to a single row before any QR data is written.
        /// </summary>
        public FlexCell.Grid GridValesQR = new FlexCell.Grid();
        public FlexCell.Grid GrillaValesQR = new FlexCell.Grid();

        private BusinessLogic.MenuVentasControlador MenuVentas = new BusinessLogic.MenuVentasControlador();
        private BusinessLogic.HabilitacionCajerosControlador HabCajero = new BusinessLogic.HabilitacionCajerosControlador();
        
        private PostPago frmPostPago;
        private ValesQR frmValesQR;
        /// <summary>
        /// These fields copy Principal settings once, when the form object is created. A setting
        /// changed in Principal afterwards is not seen by this instance until a new form is built.
        /// </summary>
        private string CodSuc = Principal.WC_SUC;
        private bool UsarICE = Principal.WL_ICE;
        private bool facturaTercero = Principal.WL_FACT_TERCERO;
        private string CodUsuarioEventual = Principal.WC_CONTA;
        private bool PrecioMayoristaCantidadMayor = Principal.WL_VTAUNIPREMAY;
        private bool HabilitaTercerPrecio = Principal.WL_3ER_PRECIO;
        /// <summary>
        /// wcoi is one of those copies. Facturacion_Load compares it against ten fixed values,
        /// while button2_Click reads Principal.WN_COI directly for the same ten values.
        /// </summary>
        private int wcoi = Principal.WN_COI;

        public static bool EsValeValor;
        public static bool LocalLLevar;
        private bool TipoVale;
        private bool MasOpciones;
        private string CodRef;
        private string CodVale;
        public int NrofacturaContigencia = 0;
        public static bool ExisteInsumosFaltantes;
        private Bitmap[] imagen;
        private string[] nombre;
        private string[] hijo;
        private int contador;
        /// <summary>
        /// Reset to a fresh 100-slot array in Facturacion_Load and again in button8_Click, so each
        /// sale starts with an empty list.
        /// </summary>
        public static string[] InsumosFaltantes;
        public static int ContadorInsumosFaltantes;
        public int NumComanda;
        public DataAccessLayer.Pocos.BusquedaEmpleado empleadoInsEncontrado;

        private BusinessLogic.FacturarControlador FacControlador = new BusinessLogic.FacturarControlador();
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

        public DataTable GridValeVigente = null;
        public DataTable GridValeVigenteCodQR = null;

        public static bool EsParaDespuesElPedidoDelivery;
        public static bool EsFacturaManual;

        public static bool varDelivery;
        public static string CodigoClienteVale;
        public static bool EsVale;

        private Bitmap[] imagen2;
        private string[] nombre2;
        private string[] hijo2;
        private int contador2;

        private Bitmap[] imagen3;
        private string[] nombre3;
        private string[] hijo3;
        private int contador3;

        private Bitmap[] imagen4;
        private string[] nombre4;
        private string[] hijo4;
        private int contador4;

        private string[] Completo;
        private string[] Cantidad;
        private string[] Nombre;

        private int contCompleto;
        private int TrackBar;
        private string Literalbs;

        public DataTable dtProductosEmpresas = null;
        private ArrayControles<Button> btn;
        private ArrayControles<Button> btnCombo;

        public int nroMesa = 0;
        public DataTable dtMesa = null;

        private DataTable dtDatosCajero = null;
        private DataTable dtProdSodas;
        /// <summary>
        /// Taken from Facturar.display when the form object is created, so it is whatever display
        /// object Facturar holds at that moment.
        /// </summary>
        private Microsoft.PointOfService.LineDisplay display = Facturar.display;
        private BusinessLogic.TransferenciaControlador tran = new BusinessLogic.TransferenciaControlador();

        private BusinessLogic.Interfaces.Facturacion_SFE.IGestorHomologacionProductos _GestorHomologacionProductos;
        private BusinessLogic.Interfaces.Facturacion_SFE.IGestorStockInsumo _GestorStockInsumo;
        /// <summary>
        /// Filled only by ObtenerSaldos, which runs for the ten company codes tested in
        /// Facturacion_Load. Otherwise it keeps its default null.
        /// </summary>
        private List<StockInsumoSaldosDto> _StockInsumoSaldosDtos;
        private readonly BusinessLogic.Interfaces.Facturacion_SFE.IApiSincronizacionServices _ApiSincronizacionServices;

        bool ComboEspecial = false;
        string comboEspecialnivel0 = "";
        string comboEspecialnivel1 = "1";
        /// <summary>
        /// This is the value compared against each row's Nivelcombo cell in button2_Click. Only
        /// rows at this level go through validarCantidadComboEspecial when their quantity changes.
        /// </summary>
        string comboEspecialnivel2 = "2";

        string valorEquivalenciaDetalle1 = "1";

        public static string codigoSubMenu;

        private bool Estado;
        private string[] Numero;
        private string[] Texto;
        private int ContadorNumero;
        private int ContadorTexto;

        bool Existeninguno = true;
        bool ExisteProdMay = false;
        bool ExisteProdUni = false;
        bool ExisteProdNoInsertar = false;

        BusinessLogic.ClientesDeliveryControlador Cli = new BusinessLogic.ClientesDeliveryControlador();
        BusinessLogic.MenuVentasControlador Menu3 = new BusinessLogic.MenuVentasControlador();
        BusinessLogic.StockControlador Stock = new BusinessLogic.StockControlador();
        BusinessLogic.PostPagoControlador PostPagoC = new BusinessLogic.PostPagoControlador();
        BusinessLogic.FacturarControlador Menu2 = new BusinessLogic.FacturarControlador();
        BusinessLogic.ImpresorasControlador ImpresorasC = new BusinessLogic.ImpresorasControlador();
        BusinessLogic.FacturarControlador FacturarC = new BusinessLogic.FacturarControlador();
        BusinessLogic.ReservasyDeliveryControlador RyDControlador = new BusinessLogic.ReservasyDeliveryControlador();
        BusinessLogic.InicioFacturacionControlador IFacturacion = new BusinessLogic.InicioFacturacionControlador();
        BusinessLogic.HabilitacionCajerosControlador HabCajeroCOntrolador = new BusinessLogic.HabilitacionCajerosControlador();

        public bool esVentaInstitucional = false;
        private string empresa = "";
        bool swEmpresas = false;
        /// <summary>
        /// Read from the server once, when the form object is created. Facturacion_Load asks the
        /// server again for its own date instead of using this one.
        /// </summary>
        System.DateTime FechaHoraServidor = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();

        string idUsuario = Principal.idUsuarioPrincipal;
        string Sucursal = Principal.WC_SUC;
        bool existenciaTurnoManana = Principal.WL_EXIS_MANANA;
        bool precioDetalle = Principal.WL_PRECIO_DET;
        string empresaPrin = Principal.WC_TITULO1;
        bool AllProdPrecioMayorista = Principal.WL_ALL_3ERPREC;
        bool ventaInstitucional = Principal.WL_VEN_INSTITUC;

        /// <summary>
        /// Shown as the upper limit in the message when validarCantidadComboEspecial rejects a
        /// quantity in button2_Click. The handlers in this file only read it.
        /// </summary>
        double cantidadItemComboEspecial = 0;
        BusinessLogic.HabilitacionCajerosControlador HabControlador = new BusinessLogic.HabilitacionCajerosControlador();
        private System.ComponentModel.IContainer components = null;
        public Label label2;
        Button ButtonExtras;
        CachedcrtZonas cachedcrtZonas1;
        Button button26;
        Button button1;
        GroupBox groupBox2;
        GroupBox gbxCantidadComboEspecial;
        private GroupBox gbxMensaje;
        Button btnAcepMensaje;
        Splitter splitter2;
        public Label lblCodBarra;
        public Label lblCodigoProd;
        public Label lblEquiMayor;
        public Label lblPrecio;
        public Label label3;
        Label label4;
        Label label7;
        DataGridViewTextBoxColumn CodigoBarra;
        DataGridViewTextBoxColumn Codigo;
        DataGridViewTextBoxColumn Cant;
        DataGridViewTextBoxColumn Descripcion;
        DataGridViewTextBoxColumn PrecioUnit;
        DataGridViewTextBoxColumn Debe;
        DataGridViewTextBoxColumn CodReferencia;
        DataGridViewTextBoxColumn CodVales;
        DataGridViewTextBoxColumn Presa;
        DataGridViewTextBoxColumn Soda;
        DataGridViewTextBoxColumn Producto;
        DataGridViewTextBoxColumn Locallevar;
        DataGridViewTextBoxColumn Extras;
        DataGridViewTextBoxColumn Nit;
        DataGridViewTextBoxColumn Nrocomboespecial;
        DataGridViewTextBoxColumn Nivelcombo;
        DataGridViewTextBoxColumn Nrocomboespecial2;
        DataGridViewTextBoxColumn Mayorunitario;
        DataGridViewTextBoxColumn Equivalenciadetalle;
        DataGridViewTextBoxColumn Montoice;
        DataGridViewTextBoxColumn IceProductoEquival;
        DataGridViewTextBoxColumn CodigoProd;
        DataGridViewTextBoxColumn Articulo;
        DataGridViewTextBoxColumn Unidad;
        DataGridViewTextBoxColumn CodBarra;
        TextBox txtCantComboEspecial;
        Button AceptarCantCombo;
        Label label12;
        CachedCrystalReport1 cachedCrystalReport11;
        public Button b8;
        Button OpcionAtencionMesas;
        CachedCrystalReport1 cachedCrystalReport12;
        Timer timer1;
        public Button b9;
        Button btnCambiarDestino;
        public Label lblProductoDetalle;
        public Label lblCodigoProductoDetalle;
        public Label lblDetalle;
        public Label lblCodigoProductoDetalleBarra;
        public Label lblCodigoSap;
        Label label6;
        Label label5;
        TextBox txtCantMayorista;
        Button AceptarCantMayoris;
        TextBox txtCantUnitaria;
        public Label lbldescuento;
        public Label lblMontoDesc;
        GroupBox gbxCantidadMayorista;
        TextBox txtBuscaProductos;
        DataGridView dgwProdBarras;
        public Button btVentaInstitucional;
        public Label lblSaldoDisponible;
        public Label lblSaldoInstitucional;
        public Label lblTituloIce;
        public Label Ice;
        private Button bottoncerrar;
        public Button b2;
        public Button b6;
        public Button b5;
        public Button b4;
        public Button b1;
        public Button b3;
        public Button b7;
        public Button bCortesia;
        private Button LOCAL;
        public Button LLEVAR;
        private Label Fecha;
        private Label Hora;
        private Splitter splitter1;
        public Label label1;
        public Label Bs;
        public Label Literal;
        public Label Saldo;
        private GroupBox groupBox1;
        public FlexCell.Grid grid2;
        public DataGridView dgwProductos;

        public FacturacionBarras()
        {
            InitializeComponent();
            // The static self-reference is published only after InitializeComponent has created
            // the controls, so code reaching the grid through frmFacturacionBarras finds it built.
            // Each form instance gets its own three SFE service objects.
            frmFacturacionBarras = this;
            _GestorHomologacionProductos = new BusinessLogic.Negocio.Facturacion_SFE.GestorHomologacionProductos();
            _GestorStockInsumo = new BusinessLogic.Negocio.Facturacion_SFE.GestorStockInsumo();
            _ApiSincronizacionServices = new BusinessLogic.Negocio.Facturacion_SFE.ApiSincronizacionServices();
        }

        /// <summary>
        /// Prepares the form in a fixed order: SFE products, server date, permissions and
        /// visibility, cleared totals, cashier data, date labels, the dynamic menu, and finally the
        /// delivery lines. The delivery lines are added only after ConstruyendoGrilla and
        /// HabilitacionFacturacion have run.
        /// </summary>
        private void Facturacion_Load(object sender, EventArgs e)
        {
            // Cargar productos de la tabla SFE.
            if (Principal.ActivaSFE)
                Principal.HomologacionProductosDtos = _GestorHomologacionProductos.ObtenerTodosProdVenta(true);

            // The date comes from the server, not the local clock. It is reused for the date and
            // time labels and for the balance query.
            DateTime fecha = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();

            // Visibility first follows the institutional-sale setting copied from Principal. The
            // company-code test below can still turn it on.
            btVentaInstitucional.Visible = ventaInstitucional;

            // Verificar permisos del usuario para decir si puede anular una venta.
            b4.Enabled = Principal.WL_ANUL_FACACT;

            // For these ten company codes the institutional button is shown regardless of the
            // setting, and today's stock balances are loaded. The same ten codes are tested in
            // button2_Click, so changing one list without the other makes the two places disagree.
            if (wcoi == 221 || wcoi == 232 || wcoi == 249 || wcoi == 250 || wcoi == 251 || wcoi == 252 || wcoi == 253 || wcoi == 254 || wcoi == 255 || wcoi == 256)
            {
                btVentaInstitucional.Visible = true;
                // The date is formatted as yyyy-MM-dd because ObtenerSaldos pastes the string
                // unchanged into its filter.
                ObtenerSaldos(fecha.ToString("yyyy-MM-dd"));
            }

            // The ICE title and the Ice total label are always shown or hidden together, following
            // the ICE setting copied when the form was created.
            if(UsarICE)
            {
                lblTituloIce.Visible = true;
                Ice.Visible = true;
            }
            else
            {
                lblTituloIce.Visible = false;
                Ice.Visible = false;
            }

            // Inicializar grilla de vales QR. Son grillas ocultas que se utilizan porque en esta Grilla se escribe la informacion de los vales y en la otra se copia la información de los vales leidos.
            GridValesQR.Rows = 1;
            GrillaValesQR.Rows = 1;

            // Poner el saldo en "0" y el descuento tambien.
            Saldo.Text = "0.00";
            // The discount labels start at 0.00. The static CodigoClienteVale is emptied so that
            // no vale customer carries over from an earlier use of the form.
            lbldescuento.Text = "0.00";
            lblMontoDesc.Text = "0.00";
            CodigoClienteVale = "";

            // Obtener los datos del cajero, agencia, nro de impresora y el nro de transf que se esta utilizando.
            dtDatosCajero = FacturarC.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, CodSuc);

            // Establecer la "Empresa" con el valor que tiene en dosificaciones. Without a dosage
            // for the branch it stays empty, and FACTURACION says so.
            if (dtDosificaciones != null && dtDosificaciones.Rows.Count > 0)
                empresa = dtDosificaciones.Rows[0]["EMPRESA"].ToString();

            // Inicializar los label con la fecha y hora actual.
            Fecha.Text = fecha.ToLongDateString();
            Hora.Text = fecha.ToLongTimeString();

            // Replaces any missing-ingredient list left in the static field from a previous sale.
            InsumosFaltantes = new string[100];

            // Marking the sale as concluded lets button8_Click clear the grid from the start,
            // since that handler does nothing while Facturar.VentaConcluida is false.
            Facturar.VentaConcluida = true;
            // Local is the default destination. The delivery branch below sets LocalLLevar to
            // false and shows only the LLEVAR button.
            LocalLLevar = true;

            // Inicializar Variables para el manejo de Submenus.
            MasOpciones = true;

            // Agregar controles al array.
            btn = new ArrayControles<Button>("btn", this);

            // Generar Menu dinámico deacuerdo a las categorias de productos de este cliente.
            ConstruyendoGrilla();
            HabilitacionFacturacion();
            ExisteInsumosFaltantes = false;

            // SI EL MODULO DELIVERY ESTA ACTIVO
            if (varDelivery == true)
            {
                // In delivery mode the destination cannot be changed and the sales submenu is
                // hidden. The lines come from the delivery order identified by the static
                // varNumAutorizacion and varNumFactura fields.
                btnCambiarDestino.Enabled = false;
                LLEVAR.Visible = true;
                LOCAL.Visible = false;
                LocalLLevar = false;
                b7.Enabled = true;
                SubMenuVentas.SMVentas.Visible = false;
                DataTable dtDelivery;
                dtDelivery = Cli.ObtieneProductosDelivery(varNumAutorizacion, varNumFactura);

                if (dtDelivery.Rows.Count > 0)
                {
                    // j counts from 1, so every read uses row j - 1. Columns are read by position:
                    // 1 is the product code passed to ArmaGrillaVenta, 2 the whole-number
                    // quantity, and 3 to 10 the values copied into the grid.
                    for (int j = 1; j <= dtDelivery.Rows.Count; j++)
                    {
                        // Each pending delivery line is added once per unit in column 2, so a
                        // quantity of 3 makes three ArmaGrillaVenta calls before row fila is
                        // overwritten with the stored description, price and options. As for a
                        // scanned code, a row is added first for ArmaGrillaVenta to fill; the rows
                        // left empty by merged units are removed below.
                        int fila = frmFacturacionBarras.dgwProductos.Rows.Count - (frmFacturacionBarras.dgwProductos.AllowUserToAddRows ? 1 : 0);
                        // int.Parse accepts only a whole number here. Text such as "2.00" throws a
                        // FormatException, which Facturacion_Load does not catch.
                        for (int m = int.Parse(dtDelivery.Rows[(j - 1)][2].ToString()), k = 1; k <= m; k++)
                        {
                            frmFacturacionBarras.dgwProductos.Rows.Add();
                            frmFacturacionBarras.ArmaGrillaVenta(dtDelivery.Rows[(j - 1)][1].ToString(), "");
                        }

                        // Delivery row j-1 is paired with the first grid row added for it, so the
                        // stored values land on the row where that line starts.
                        frmFacturacionBarras.dgwProductos.Rows[fila].Cells["Descripcion"].Value = dtDelivery.Rows[(j - 1)][3].ToString().Trim();
                        // PrecioUnit and Debe are overwritten with the stored text, so these rows
                        // show the delivery order's amounts rather than whatever ArmaGrillaVenta
                        // wrote.
                        frmFacturacionBarras.dgwProductos.Rows[fila].Cells["PrecioUnit"].Value = dtDelivery.Rows[(j - 1)][4].ToString().Trim();
                        frmFacturacionBarras.dgwProductos.Rows[fila].Cells["Debe"].Value = dtDelivery.Rows[(j - 1)][5].ToString().Trim();
                        frmFacturacionBarras.dgwProductos.Rows[fila].Cells["Presa"].Value = dtDelivery.Rows[(j - 1)][6].ToString().Trim();
                        frmFacturacionBarras.dgwProductos.Rows[fila].Cells["Soda"].Value = dtDelivery.Rows[(j - 1)][7].ToString().Trim();
                        frmFacturacionBarras.dgwProductos.Rows[fila].Cells["Producto"].Value = dtDelivery.Rows[(j - 1)][8].ToString().Trim();
                        frmFacturacionBarras.dgwProductos.Rows[fila].Cells["Locallevar"].Value = dtDelivery.Rows[(j - 1)][9].ToString().Trim();
                        frmFacturacionBarras.dgwProductos.Rows[fila].Cells["Extras"].Value = dtDelivery.Rows[(j - 1)][10].ToString().Trim();
                    }
                    // Runs once, and only when the delivery order returned at least one line.
                    frmFacturacionBarras.EliminarfilaCantCero();
                }
                // The title combines the static varNombre and varDireccion, so the cashier can see
                // which delivery order is open.
                this.Text = "Delivery - " + FacturacionBarras.varNombre + " - " + FacturacionBarras.varDireccion;
            }

            //Ontener lista de productos de sodas y nochitos
            dtProdSodas = FacturarC.productosNroSodas(true);
        }

        /// <summary>
        /// Builds a numbered filter of the form "1_&lt;date&gt;|2_&lt;branch&gt;|3_", with the
        /// third slot left empty, and passes it to the stock gestor. The agency query always runs.
        /// When Principal.WL_HELADERIA is set, a second query through
        /// ObtenerStockInsumoSaldosHeladeria replaces that result. Any exception is shown in a
        /// message box and swallowed, which leaves _StockInsumoSaldosDtos unchanged.
        /// </summary>
        private void ObtenerSaldos(string fecha)
        {
            try
            {
                string filtros;
                filtros = @"1_" + fecha + "|2_" + Principal.WC_SUC + "|3_";
                System.Collections.Generic.List<DataAccessLayer.Pocos.StockInsumoSaldosDto> Resultado;
                Resultado = _GestorStockInsumo.ObtenerStockInsumoSaldosAgencia(filtros, false);
                if (Principal.WL_HELADERIA)
                {
                    Resultado = _GestorStockInsumo.ObtenerStockInsumoSaldosHeladeria(filtros, false);
                }
                // Assigned only after both queries succeed, so a failure in the second query keeps
                // the earlier list rather than the agency result.
                _StockInsumoSaldosDtos = Resultado;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Mensaje al Usauiro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only re-enables the form; nothing else is reset.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            this.Enabled = true;
        }

        /// <summary>
        /// This starts a new sale: it clears the sold lines and the missing-ingredient list and
        /// rebuilds the totals, the amount in words and the button state from the emptied grid.
        /// </summary>
        public void button8_Click(object sender, EventArgs e)
        {
            // Nothing happens unless Facturar.VentaConcluida is true, so this handler cannot clear
            // a sale that is still in progress.
            if (Facturar.VentaConcluida == true)
            {
                FinalizandoVenta = true;

                // frmFacturar is left open for a manual invoice. Otherwise it is closed, which
                // requires frmFacturar to have been assigned first.
                if (!Facturar.EsFacturaManual) frmFacturar.Close();

                Facturar.VentaConcluida = true;
                ExisteInsumosFaltantes = false;
                InsumosFaltantes = new string[100];
                // The sold lines are cleared, so the next sale starts empty and Bs and Ice show
                // 0.00 until a product is read.
                dgwProductos.Rows.Clear();
                Bs.Text = SumaColumna(dgwProductos, "Debe").ToString("##,##0.00");
                Ice.Text = SumaColumna(dgwProductos, "Montoice").ToString("##,##0.00");
                // Bs.Text carries the ##,##0.00 format, so it passes through QuitarComas before
                // Numalet.ToCardinal builds the words that Literal shows in upper case.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
                b2.Enabled = true;
            }
        }

        private void button88_Click(object sender, EventArgs e)
        {
            // The single & evaluates both comparisons before testing. The grid is cleared only
            // when Facturar.rows is above 1 and Facturar.num5 is at least Facturar.Total_Netooo.
            if (Facturar.rows > 1 & Facturar.num5 >= Facturar.Total_Netooo)
            {
                dgwProductos.Rows.Clear();

                if (TipoDouble(this.Bs.Text) <= ValesQR.ValorValeQR)
                    dgwProductos.Rows.Clear();
            }
        }

        /// <summary>
        /// Empty handler: clicking this button changes nothing.
        /// </summary>
        private void btnAceptar_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Applies the quantity typed in frmCalculadora to the focused row of dgwProductos. In
        /// delivery mode it only checks the special-combo limit. Otherwise it also asks the menu
        /// controller whether the ingredients cover the quantity and, if not, finds the largest
        /// quantity that fits. Each accepted change rewrites Cant, Debe and Montoice and recomputes
        /// the totals and the amount in words.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (varDelivery == true)
            {
                // Only the empty text and "0." are refused here. The 9999 ceiling is checked next.
                if (frmCalculadora.txtnumeros.Text != "" && frmCalculadora.txtnumeros.Text != "0.")
                {
                    if (CommonClass.Funciones.TipoDouble(frmCalculadora.txtnumeros.Text) <= 9999)
                    {
                        // Works on whichever row has the focus, so CurrentRow must be set when the
                        // calculator confirms.
                        var index = dgwProductos.CurrentRow.Index;

                        // Only level-2 combo rows are limited. validarCantidadComboEspecial
                        // receives both combo numbers, the new quantity and the product code.
                        if (dgwProductos.Rows[index].Cells["Nivelcombo"].EditedFormattedValue.ToString() == comboEspecialnivel2)
                        {
                            if (!validarCantidadComboEspecial(dgwProductos.Rows[index].Cells["Nrocomboespecial"].EditedFormattedValue.ToString(),
                                dgwProductos.Rows[index].Cells["Nrocomboespecial2"].EditedFormattedValue.ToString(),
                                Convert.ToDouble(frmCalculadora.txtnumeros.Text),
                                dgwProductos.Rows[index].Cells["Codigo"].EditedFormattedValue.ToString()))
                            {
                                MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
                                return;
                            }
                        }

                        // The per-unit ICE is taken from the old quantity before Cant is
                        // overwritten. For example, Montoice 3.00000 on Cant 2 gives 1.5, so a new
                        // quantity of 4 stores 6.00000.
                        double precioIce = Convert.ToDouble(dgwProductos.Rows[index].Cells["Montoice"].Value) / Convert.ToDouble(dgwProductos.Rows[index].Cells["Cant"].Value);

                        dgwProductos.Rows[index].Cells["Cant"].Value = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");

                        string pu = dgwProductos.Rows[index].Cells["PrecioUnit"].EditedFormattedValue.ToString();
                        double cantidad = Convert.ToDouble(frmCalculadora.txtnumeros.Text);
                        // Debe is the unit price times the new quantity; for example, 12.50 × 3
                        // gives 37.50.
                        double total = Convert.ToDouble(pu) * cantidad;
                        double nuevoPrecioIce = Convert.ToDouble(frmCalculadora.txtnumeros.Text) * precioIce;

                        dgwProductos.Rows[index].Cells["Debe"].Value = total.ToString("##,##0.00");
                        // Montoice keeps five decimals while the Ice total shows two, so rounding
                        // happens once, on the sum, rather than on each row.
                        dgwProductos.Rows[index].Cells["Montoice"].Value = nuevoPrecioIce.ToString("##,##0.00000");

                        // Both totals are summed again over every row instead of being adjusted by
                        // the difference, so they always match the grid.
                        Bs.Text = SumaColumna(dgwProductos, "Debe").ToString("##,##0.00");
                        Ice.Text = SumaColumna(dgwProductos, "Montoice").ToString("##,##0.00");

                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                        FuncionRecalculo();
                        frmFacturacionBarras.Enabled = true;
                        // The calculator is closed only on success. After a refused quantity it
                        // stays open for another entry.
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
                        var index = dgwProductos.CurrentRow.Index;
                        string anterior = dgwProductos.Rows[index].Cells["Cant"].Value.ToString();
                        string codigo = dgwProductos.Rows[index].Cells["Codigo"].EditedFormattedValue.ToString();
                        double cant = Convert.ToDouble(frmCalculadora.txtnumeros.Text);
                        // For the ten company codes, a row whose Mayorunitario is "M" is checked
                        // against stock in detail units. A typed 2 with Equivalenciadetalle 12
                        // asks for 24, while the grid's Cant still receives the typed 2.
                        if (Principal.WN_COI == 252 || Principal.WN_COI == 253 || Principal.WN_COI == 254 || Principal.WN_COI == 255 || Principal.WN_COI == 256
                            || Principal.WN_COI == 221 || Principal.WN_COI == 232 || Principal.WN_COI == 249 || Principal.WN_COI == 250 || Principal.WN_COI == 251)
                        {
                            string UnidadMedida = dgwProductos.Rows[index].Cells["Mayorunitario"].FormattedValue.ToString();
                            double EquivalenciaDetalle = Convert.ToDouble(dgwProductos.Rows[index].Cells["Equivalenciadetalle"].FormattedValue.ToString());
                            cant = UnidadMedida == "M" ? cant * EquivalenciaDetalle : cant;
                        }
                        DataTable dtTemp;
                        // A table with rows means the ingredients cover the quantity. An empty
                        // table sends control to the probing branch below.
                        dtTemp = Menu3.ObtieneInsumosNecesarios(cant, dgwProductos.Rows[index].Cells["Codigo"].EditedFormattedValue.ToString(), CodSuc);

                        if (dtTemp.Rows.Count > 0)
                        {
                            if (dgwProductos.Rows[index].Cells["Nivelcombo"].EditedFormattedValue.ToString() == comboEspecialnivel2)
                            {
                                if (!validarCantidadComboEspecial(dgwProductos.Rows[index].Cells["Nrocomboespecial"].EditedFormattedValue.ToString(),
                                    dgwProductos.Rows[index].Cells["Nrocomboespecial2"].EditedFormattedValue.ToString(),
                                    Convert.ToDouble(frmCalculadora.txtnumeros.Text),
                                    dgwProductos.Rows[index].Cells["Codigo"].EditedFormattedValue.ToString()))
                                {
                                    MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
                                    return;
                                }
                            }

                            double precioIce = Convert.ToDouble(dgwProductos.Rows[index].Cells["Montoice"].Value) / Convert.ToDouble(dgwProductos.Rows[index].Cells["Cant"].Value);

                            dgwProductos.Rows[index].Cells["Cant"].Value = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");

                            // quitarEventos is called on the calculator before it closes in both
                            // stock paths of this branch; the delivery path does not call it.
                            frmCalculadora.quitarEventos();

                            string pu = dgwProductos.Rows[index].Cells["PrecioUnit"].EditedFormattedValue.ToString();
                            double cantidad = TipoDouble(frmCalculadora.txtnumeros.Text);
                            double total = TipoDouble(pu) * cantidad;
                            double nuevoPrecioIce = Convert.ToDouble(frmCalculadora.txtnumeros.Text) * precioIce;

                            dgwProductos.Rows[index].Cells["Debe"].Value = total.ToString("##,##0.00");
                            dgwProductos.Rows[index].Cells["Montoice"].Value = nuevoPrecioIce.ToString("##,##0.00000");

                            Bs.Text = SumaColumna(dgwProductos, "Debe").ToString("##,##0.00");
                            Ice.Text = SumaColumna(dgwProductos, "Montoice").ToString("##,##0.00");

                            Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                            Literal.Text = Literalbs.ToUpper();
                            FuncionRecalculo();

                            DataTable dtTempNC;
                            dtTempNC = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadora.txtnumeros.Text), dgwProductos.Rows[index].Cells["Codigo"].EditedFormattedValue.ToString());

                            frmCalculadora.Close();
                        }
                        else
                        {
                            // CantidadMaximaProducto stays 0 when even the first unit lacks
                            // ingredients, and the message then offers 0 as the maximum.
                            double CantidadMaximaProducto = 0;
                            double CantidadMaximaAMostrar = Convert.ToDouble(frmCalculadora.txtnumeros.Text);

                            // Stock is probed unit by unit up to the ceiling of the requested
                            // quantity, and the last step uses the full requested quantity. For
                            // 2.5 the loop checks 1, then 2, then 2.5, and it stops at the first
                            // quantity whose ingredients are short.
                            int Itera = Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(frmCalculadora.txtnumeros.Text)).ToString());
                            for (int i = 1; i <= Itera; i++)
                            {
                                // Each probe passes the unit count without the Equivalenciadetalle
                                // factor applied above.
                                double cantidadAVender = Convert.ToDouble(i);
                                if (i == Itera)
                                {
                                    cantidadAVender = CantidadMaximaAMostrar;
                                }
                                dtTemp = Menu3.ObtieneInsumosNecesarios(cantidadAVender, dgwProductos.Rows[index].Cells["Codigo"].EditedFormattedValue.ToString(), CodSuc);
                                if (dtTemp.Rows.Count > 0)
                                {
                                    CantidadMaximaProducto = cantidadAVender;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            // Defaults to Yes, so when WL_SALDOINSUMO is off the requested
                            // quantity is accepted without asking, even though stock is short.
                            DialogResult dr = DialogResult.Yes;

                            if (Principal.WL_SALDOINSUMO)
                            {
                                dr = MessageBox.Show("La cantidad maxima disponible en stock es de " + CantidadMaximaProducto + "\n¿Desea Continuar con la venta de todas formas?", "Insumos Insuficientes", CommonClass.Funciones.BotonesG);
                            }

                            if (dr == System.Windows.Forms.DialogResult.Yes)
                            {
                                if (dgwProductos.Rows[index].Cells["Nivelcombo"].EditedFormattedValue.ToString() == comboEspecialnivel2)
                                {
                                    if (!validarCantidadComboEspecial(dgwProductos.Rows[index].Cells["Nrocomboespecial"].EditedFormattedValue.ToString(),
                                    dgwProductos.Rows[index].Cells["Nrocomboespecial2"].EditedFormattedValue.ToString(),
                                    Convert.ToDouble(frmCalculadora.txtnumeros.Text),
                                    dgwProductos.Rows[index].Cells["Codigo"].EditedFormattedValue.ToString()))
                                    {
                                        MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
                                        return;
                                    }
                                }

                                // Same update as the covered-stock path: ICE per unit from the old
                                // quantity, then Cant, Debe, Montoice and the totals.
                                double precioIce = Convert.ToDouble(dgwProductos.Rows[index].Cells["Montoice"].Value) / Convert.ToDouble(dgwProductos.Rows[index].Cells["Cant"].Value);

                                dgwProductos.Rows[index].Cells["Cant"].Value = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");

                                frmCalculadora.quitarEventos();

                                string pu = dgwProductos.Rows[index].Cells["PrecioUnit"].EditedFormattedValue.ToString();
                                double cantidad = TipoDouble(frmCalculadora.txtnumeros.Text);
                                double total = TipoDouble(pu) * cantidad;
                                double nuevoPrecioIce = Convert.ToDouble(frmCalculadora.txtnumeros.Text) * precioIce;

                                dgwProductos.Rows[index].Cells["Debe"].Value = total.ToString("##,##0.00");
                                dgwProductos.Rows[index].Cells["Montoice"].Value = nuevoPrecioIce.ToString("##,##0.00000");

                                Bs.Text = SumaColumna(dgwProductos, "Debe").ToString("##,##0.00");
                                Ice.Text = SumaColumna(dgwProductos, "Montoice").ToString("##,##0.00");

                                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                                Literal.Text = Literalbs.ToUpper();
                                FuncionRecalculo();

                                DataTable dtTempNC;
                                dtTempNC = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadora.txtnumeros.Text), dgwProductos.Rows[index].Cells["Codigo"].EditedFormattedValue.ToString());

                                frmCalculadora.Close();
                            }
                            else
                            {
                                // On No the row keeps its previous quantity and the calculator
                                // stays open. The unconditional ingredient query runs for that
                                // existing Cant.
                                var indexRow = dgwProductos.CurrentRow.Index;
                                DataTable dtTempNC = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(dgwProductos.Rows[indexRow].Cells["Cant"].EditedFormattedValue.ToString()), dgwProductos.Rows[indexRow].Cells["Codigo"].EditedFormattedValue.ToString());
                            }
                        }

                        // Reached after an accepted change and after a No answer. A refused combo
                        // quantity returns earlier and leaves the form's Enabled state as it was.
                        frmFacturacionBarras.Enabled = true;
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
        /// Starts the Windows on-screen keyboard (osk) as a separate process and returns without
        /// waiting for it.
        /// </summary>
        private void btnTeclado_Click(object sender, EventArgs e)
        {
            int pid;
            pid = System.Diagnostics.Process.Start(@"osk").Id;
        }
    }
}
