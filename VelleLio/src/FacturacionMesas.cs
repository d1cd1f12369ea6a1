/*
 * Drives the table and delivery order screen: a Windows Forms form that fills a FlexCell grid with
 * ordered products from a paged button menu and shows the running total in figures and words. The
 * form shares state with other forms through public static fields. The constructor publishes the
 * live instance in frmFacturacionMesas, and forms such as FacturarMesas and Agregados are reached
 * through their own static fields. Load copies the section, comanda, card and table codes from
 * CamVentas, builds the menus and grid, and for a delivery refills the grid from an existing
 * invoice's detail. Later handlers add add-ons and extras to the active row, or clear the grid
 * once FacturarMesas reports the sale as concluded.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using Microsoft.PointOfService;
using System.Threading;
using VelleLio.Alratia;
using VelleLio.Reportes;
using FlexCell;
using DataAccessLayer;
using ControlesUsuarioWindows;

namespace VelleLio
{
    public partial class FacturacionMesas : Form
    {
        public static ControlMesas frmControlMesas;
        private System.DateTime fechaImplementacionSFV;
        public static int numMesa;
        public static int seccion;
        public static int NumComanda;
        public static int tarjetaGarzon;
        public static int mesa;
        /// <summary>
        /// Set to true by button8_Click after a concluded sale has been cleared from the grid.
        /// </summary>
        public static bool FinalizandoVenta = false;
        /// <summary>
        /// Set to the newest instance by the constructor, so opening a second FacturacionMesas
        /// repoints every static caller to it.
        /// </summary>
        public static FacturacionMesas frmFacturacionMesas;
        public static double ValorValeCopia = 0;
        public static CalculadoraMesas frmCalculadoraMesas;
        public static CocionCarneMesas frmCocionCarne;
        public static OtrosServicios frmOtrosServicios;
        public static Agregados frmAgregados;
        CuentasporCobrar frmCxC;
        DatosValeProducto frmDatosValeProd;
        public static FacturarMesas frmFacturarMesas;

        public static SiNo frmSiNo;
        public static bool EsHamburguesa = false;
        public static bool BanderitaDelivery = false;
        public static bool CajeroVendeDelivery;


        public static string Cod_ClienteValeProducto = "";

        public static int NumeroPedidoDelivery;
        public static string NumComandaDelivery;
        private BusinessLogic.SucursalesControlador succontrol;

        /// <summary>
        /// A field initializer, so the server is queried when the form is constructed; Load asks
        /// for the time again for its date and time labels.
        /// </summary>
        DateTime FechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();


        #region Variables de la impresion de Zonas
        
        public static Facturar frmFac;
        public static string DocumentoNombreClienteCxC = "";
        public static string NombreClienteCxC = "";

        

        //para el delivery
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
        #endregion
        public static double TotalaPagar = 0;
        public static bool varDelivery;

        //vales consumo - productos
        public static string CodigoClienteVale = "";
        public static bool EsVale;
        public static bool EsValeValor;
        private bool TipoVale;
        private bool MasOpciones;
        private string CodRef;
        private string CodVale;

        PostPago frmPostPago;
        ValesMesas frmValesMesas;
        public static bool LocalLLevar = true;

        //faltantes
        public static bool ExisteInsumosFaltantes = false;

        /// <summary>
        /// Used by Load to read the dosificación rows for CodSuc.
        /// </summary>
        BusinessLogic.InicioFacturacionControlador IFacturacion = new BusinessLogic.InicioFacturacionControlador();
        string PuntoV = "";
        string codPuntoVenta = "";
        string numHabilitacionCajero = "";
        DataTable dtDatosCajero = null;
        private string actvidadEconomica = "";  

        public bool EliminaRegistro = false;
        public bool doscasos = false;
        public bool CancelaEliminacion = false;

        /// <summary>
        /// These four instance fields hold copies of the CamVentas static codes taken at Load; they
        /// are separate from the static numMesa, mesa, seccion and NumComanda fields.
        /// </summary>
        private int cod_secccion = 0;
        private int cod_comanda = 0;
        private int cod_tarjeta = 0;
        private int cod_mesa = 0;
        BusinessLogic.TransferenciaControlador tran1 = new BusinessLogic.TransferenciaControlador();

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btn_1;
        private System.Windows.Forms.Button btn_2;
        private System.Windows.Forms.Button btn_3;
        private System.Windows.Forms.Button btn_4;
        private System.Windows.Forms.Button btn_5;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button26;
        private System.Windows.Forms.Button ButtonExtras;
        public FlexCell.Grid grid1;
        private System.Windows.Forms.Button btn_27;
        private System.Windows.Forms.Button btn_25;
        private System.Windows.Forms.Button btn_28;
        private System.Windows.Forms.Button btn_24;
        private System.Windows.Forms.Button btn_29;
        private System.Windows.Forms.Button btn_23;
        private System.Windows.Forms.Button btn_30;
        private System.Windows.Forms.Button btn_22;
        private System.Windows.Forms.Button btn_20;
        private System.Windows.Forms.Button btn_19;
        private System.Windows.Forms.Button btn_18;
        private System.Windows.Forms.Button btn_17;
        private System.Windows.Forms.Button btn_15;
        private System.Windows.Forms.Button btn_14;
        private System.Windows.Forms.Button btn_13;
        private System.Windows.Forms.TrackBar trackBar2;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Button btn_26;
        private System.Windows.Forms.Button btn_21;
        private System.Windows.Forms.Button btn_16;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button LOCAL;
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
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button BUTTON;
        private System.Windows.Forms.Button bntOtrosServicios;
        private System.Windows.Forms.Button bntCocionCarne;
        private System.Windows.Forms.Button bntExtra;
        private System.Windows.Forms.Button Nivel5;
        private System.Windows.Forms.Button Nivel4;
        private System.Windows.Forms.Button Nivel3;
        private System.Windows.Forms.Button Nivel2;
        private System.Windows.Forms.Button Nivel1;
        private System.Windows.Forms.Button CambiarDestino;
        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.Button btn_32;
        private System.Windows.Forms.Button btn_36;
        private System.Windows.Forms.Button btn_35;
        private System.Windows.Forms.Button btn_34;
        private System.Windows.Forms.Button btn_31;
        private System.Windows.Forms.Button btn_33;
        private System.Windows.Forms.Button btn_12;
        private System.Windows.Forms.Button btn_11;
        private System.Windows.Forms.Button btn_10;
        private System.Windows.Forms.Button btn_9;
        private System.Windows.Forms.Button btn_8;
        private System.Windows.Forms.Button btn_7;
        private System.Windows.Forms.Button btn_6;
        private System.Windows.Forms.Button Nivel6;
        private System.Windows.Forms.Button btn_43;
        private System.Windows.Forms.Button btn_38;
        private System.Windows.Forms.Button btn_42;
        private System.Windows.Forms.Button btn_41;
        private System.Windows.Forms.Button btn_40;
        private System.Windows.Forms.Button btn_37;
        private System.Windows.Forms.Button btn_39;
        private System.Windows.Forms.Label lblMesa;
        private System.Windows.Forms.Label lblNumComanda;
        private Reportes.CachedCrystalReport1 cachedCrystalReport13;
        private Reportes.CachedCrystalReport1 cachedCrystalReport14;
        private Reportes.CachedCrystalReport1 cachedCrystalReport15;
        private Reportes.CachedCrystalReport1 cachedCrystalReport16;
        public System.Windows.Forms.Button bCortesia;

        /// <summary>
        /// InitializeComponent must run before the instance is published, so other forms never
        /// reach an instance without controls.
        /// </summary>
        public FacturacionMesas()
        {
            InitializeComponent();
            frmFacturacionMesas = this;
        }

        /// <summary>
        /// The order of steps matters. ArmaMenuPrincipal must fill contador before the trackBar1
        /// check. The menu and grid are built before btn_1_Click and the delivery preload use them.
        /// desactivaNiveles runs last.
        /// </summary>
        private void Facturacion_Load(object sender, EventArgs e)
        {
            cod_secccion = VelleLio.Alratia.CamVentas.cod_secccion;
            cod_comanda = VelleLio.Alratia.CamVentas.cod_comanda;
            cod_tarjeta = VelleLio.Alratia.CamVentas.cod_tarjeta;
            cod_mesa = VelleLio.Alratia.CamVentas.cod_mesa;

            // CodSuc is a field initializer, so it is already read from Principal.ListaConfig when
            // Load runs. Without a dosificación row for the branch, empresa stays empty.
            dtDosificaciones = IFacturacion.ObtieneDosificacion(CodSuc, false);
            // Scales the shared Principal.tapaCaraMenu image to 455 by 459 pixels.
            pictureBox1.Image = new Bitmap(Principal.tapaCaraMenu, 455, 459);
            if (dtDosificaciones != null && dtDosificaciones.Rows.Count > 0)
                empresa = dtDosificaciones.Rows[0]["EMPRESA"].ToString();
            DateTime FechaHora = ConfigControlador.ObtieneFechaHoraServidor();            
            Fecha.Text = FechaHora.ToLongDateString();
            Hora.Text = FechaHora.ToLongTimeString();
            lblMesa.Text = "Mesa: " + cod_mesa + "" ;
            lblNumComanda.Text = "Num Comanda: " + cod_comanda + "";
            // Replaces the shared static array with 100 empty slots, so missing-input entries left
            // by an earlier sale are dropped when a new screen opens.
            InsumosFaltantes = new string[100];
            FacturacionMesas.LocalLLevar = true;
            MasOpciones = true;
            btn = new ArrayControles<Button>("btn", this);
            // Builds the top-level menu for parent code "0"; contador holds how many entries it
            // produced.
            ArmaMenuPrincipal("0");
            // Twelve entries fit on one page. With more than twelve, the trackbar becomes visible
            // with Redondea(contador, 12) as its maximum. With twelve or fewer it stays hidden.
            if (contador > 12)
            {
                trackBar1.Maximum = Redondea(contador, 12);
                trackBar1.Value = 1;
                trackBar1.Visible = true;
            }
            else
                trackBar1.Visible = false;
            // Always set to 1, even when trackBar1 is hidden and its Value was not touched.
            TrackBar = 1;
            ConstruccionMenuPrincipal();
            DesapareceBotones2();
            ConstruyendoGrilla();
            asignarEventos();

            // Calls the first main-menu button's handler directly, passing Load's own sender and
            // event args instead of the button.
            btn_1_Click(sender, e);

            HabilitacionFacturacion();
            FacturacionMesas.ExisteInsumosFaltantes = false;
            // Locks the grid so its cells can't be edited by hand; rows change only through the
            // form's own methods.
            this.grid1.Locked = true;
            this.CambiarDestino.Enabled = true ;
            // Delivery mode comes from the static varDelivery flag, which must be set before the
            // form loads. The form then switches to take-away (LocalLLevar false), disables
            // CambiarDestino and shows RetornaDelivery.
            if (FacturacionMesas.varDelivery)
            {
                this.CambiarDestino.Enabled = false  ;
                this.CambiarDestino.Enabled = false  ;
                this.LLEVAR.Visible = true;
                this.LOCAL.Visible = false;
                FacturacionMesas.LocalLLevar = false;
                this.b7.Enabled = true; SubMenuVentas.SMVentas.Visible = false;
                this.RetornaDelivery.Visible = true;
                // Reads the detail of the invoice named by varNumAutorizacion and varNumFactura.
                // Column 0 is taken as the product code and column 1 as its quantity.
                DataTable dtxDeli = FacControlador.ObtieneProductosdelaTablaFacturDetalle(varNumAutorizacion, varNumFactura);
                if (dtxDeli.Rows.Count > 0)
                {
                    // The counters are 1-based, so rows are read at i - 1. For each row,
                    // ArmaGrillaVenta runs once per whole unit of quantity: a quantity of 3 gives
                    // three calls, and 2.5 gives two, because j = 3 fails j <= 2.5.
                    for (int i = 1; i <= dtxDeli.Rows.Count; i++)
                    {
                        for (int j = 1; j <= TipoDouble(dtxDeli.Rows[i - 1][1].ToString()); j++)
                        {
                            ArmaGrillaVenta(dtxDeli.Rows[i - 1][0].ToString());
                        }
                    }
                }
                // The caption shows the customer name and address kept in the static delivery
                // fields.
                this.Text = "Delivery - " + varNombre + " - " + varDireccion;
            }
            desactivaNiveles();
        }

        /// <summary>
        /// Re-enables the whole form.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            this.Enabled = true;
        }

        /// <summary>
        /// Acts only when FacturarMesas.VentaConcluida is true. sender is replaced by btn_1, so
        /// btn_1's Tag chooses the secondary menu to rebuild. Setting grid1.Rows to 1 keeps just
        /// the first row and drops every order line.
        /// </summary>
        public void button8_Click(object sender, EventArgs e)
        {
            if (FacturarMesas.VentaConcluida)
            {
                sender = btn_1;
                grid1.Rows = 1;
                ApareceBotones();
                ArmaMenuSecundario((((Button)sender)).Tag.ToString());
                // Thirty-six entries fit on one page. Unlike trackBar1 in Load, this trackbar
                // starts at its maximum value.
                if (contador2 > 36)
                {
                    trackBar2.Maximum = Redondea(contador2, 36);
                    trackBar2.Value = trackBar2.Maximum;
                    trackBar2.Visible = true;
                }
                else
                    trackBar2.Visible = false;
                ConstruccionMenuSecundario();
                DesapareceBotones();
                FinalizandoVenta = true;
                // The FacturarMesas window is left open for a manual invoice and closed otherwise.
                if (!FacturarMesas.EsFacturaManual)
                    frmFacturarMesas.Close();
                FacturarMesas.VentaConcluida = true;
                FacturacionMesas.ExisteInsumosFaltantes = false;
                // Same reset as in Load: a fresh 100-slot array for the next sale.
                FacturacionMesas.InsumosFaltantes = new string[100];
                // Totals column 5 of the emptied grid. The "##,##0.00" format adds group
                // separators, e.g. 1234.5 becomes "1,234.50", and that text goes through
                // QuitarComas before Numalet.ToCardinal turns it into words for the Literal label.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
                b2.Enabled = true;
            }
        }

        /// <summary>
        /// Clears the order rows when Facturar.rows is above 1 and FacturarMesas.entregado is at
        /// least FacturarMesas.Total_Netooo. The &amp; operator evaluates both comparisons every
        /// time.
        /// </summary>
        private void button88_Click(object sender, EventArgs e)
        {
                if (Facturar.rows > 1 & FacturarMesas.entregado >= FacturarMesas.Total_Netooo )
                {
                    grid1.Rows = 1;
                            if (TipoDouble(Bs.Text) <= Vales.ValorVale)
                                grid1.Rows = 1;    
                }
          
        }

        public FlexCell.Grid GrillaVales;
        private Reportes.CachedcrtZonas cachedcrtZonas1;
        /// <summary>
        /// Created by its field initializer, unlike GrillaVales, which stays null until something
        /// assigns it.
        /// </summary>
        public FlexCell.Grid GridVales = new Grid();

        BusinessLogic.MenuVentasControlador MenuVentas = new MenuVentasControlador();

        /// <summary>
        /// Shared by every instance and by other forms; both Load and button8_Click replace it with
        /// a new 100-slot array.
        /// </summary>
        public static string[] InsumosFaltantes;
        public static int ContadorInsumosFaltantes;

        BusinessLogic.HabilitacionCajerosControlador HabCajero = new BusinessLogic.HabilitacionCajerosControlador();

        /// <summary>
        /// These configuration values are read from Principal.ListaConfig while the form is
        /// constructed, so that list must already be loaded before FacturacionMesas is created.
        /// </summary>
        string Wcoi = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig));
        string CodSuc = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
        string CodUsuarioEventual = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig));

        BusinessLogic.FacturarControlador FacControlador = new FacturarControlador();
        public DataTable dtProductosEmpresas = null;

        private bool Estado;
        private Bitmap[] imagen;
        private string[] nombre;
        private string[] hijo;
        private int contador;
        private Bitmap[] imagen2;
        private string[] nombre2;
        private string[] hijo2;
        private int contador2;     
        private Bitmap[] imagen3;
        private string[] nombre3;
        private string[] hijo3;
        private int contador3;
        private string[] Completo;
        private string[] Cantidad;
        private string[] Nombre;
        private int contCompleto;

        private int TrackBar;
        private string Literalbs;
        private ArrayControles<Button> btn;
        private ArrayControles<Button> btnCombo;
        private string[] Numero;
        private string[] Texto;
        private int ContadorNumero;
        private int ContadorTexto;
        public int nroMesa = 0;
        public DataTable dtMesa = null;

        double cantidadItemComboEspecial = 0;
        /// <summary>
        /// Copies the reference held in Facturar.display at construction; assigning a new display
        /// to Facturar.display later does not change this field.
        /// </summary>
        LineDisplay display = Facturar.display;
        public static string codigoSubMenu;
        private EventHandler btnCocionCarne_Click;
        private EventHandler btnAcepServicio_Click;
        BusinessLogic.TransferenciaControlador tran = new BusinessLogic.TransferenciaControlador();
        BusinessLogic.MenuVentasControlador Menu3 = new BusinessLogic.MenuVentasControlador();
        BusinessLogic.PostPagoControlador PostPagoC = new PostPagoControlador();

       
        private BusinessLogic.FacturarControlador Menu2 = new BusinessLogic.FacturarControlador();
        
        private BusinessLogic.ImpresorasControlador ImpresorasC = new BusinessLogic.ImpresorasControlador();
        private BusinessLogic.FacturarControlador FacturarC = new BusinessLogic.FacturarControlador();

        BusinessLogic.ReservasyDeliveryControlador RyDControlador = new ReservasyDeliveryControlador();
        BusinessLogic.InicioFacturacionControlador IFacturacionMesas = new BusinessLogic.InicioFacturacionControlador();
        BusinessLogic.HabilitacionCajerosControlador HabCajeroCOntrolador = new HabilitacionCajerosControlador();

        /// <summary>
        /// Filled in Load from the EMPRESA column of the first dosificación row, and left empty
        /// when there are no rows.
        /// </summary>
        private string empresa = "";
        bool swEmpresas = false;

        #region Botones Servicio

        #region Boton Aceptar
        /// <summary>
        /// Applies the Agregados form's choices to the grid row holding the active cell, then
        /// closes that form. It relies on frmAgregados still being open and on the row's column 1
        /// holding a product code that ConsultaProductos finds. If nothing is found, Rows[0] throws
        /// before any cell changes. Column 3 is rewritten from the product name each time, so
        /// pressing Aceptar again does not stack earlier add-on text.
        /// </summary>
        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // The active cell's row becomes the target row; the grid must have an active cell.
            int fila = int.Parse(grid1.ActiveCell.Row.ToString());
            // Wrapping is turned on so the longer description produced below can span several
            // lines once the row is auto-fitted at the end.
            grid1.Cell(fila, 3).WrapText = true;
            string codigoSubmenu = grid1.Cell(fila, 1).Text;
            DataTable consulta = Menu3.ConsultaProductos(codigoSubmenu);
            grid1.Cell(fila, 3).Text = consulta.Rows[0][0].ToString();
            // Each non-empty field is appended to the description after " - ". For txt1 and txt2,
            // the value kept in the hidden column (8 or 9) comes from the form's global text
            // through ConvierteBarraBaja, and an empty field clears that column.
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
            // The algomas text goes into the description and column 12 unconverted. An empty
            // algomas leaves column 12 as it was.
            if (frmAgregados.algomas.Text != "")
            {
                grid1.Cell(fila, 3).Text = grid1.Cell(fila, 3).Text + " - " + frmAgregados.algomas.Text;
                grid1.Cell(fila, 12).Text = frmAgregados.algomas.Text;
            }
            if (frmAgregados.txt3.Text != "")
            {
                // SeparaExtras splits the txt3 text into the Cantidad and Nombre arrays and sets
                // contCompleto. The loop reads indexes 1 to contCompleto - 1 and skips index 0.
                SeparaExtras(frmAgregados.txt3.Text);
                for (int contExtras = 1; contExtras <= contCompleto - 1; contExtras++)
                {
                    // Each extra is added once per unit: a quantity of "2" gives two
                    // ArmaGrillaVentaExtras calls. A non-numeric quantity makes int.Parse throw a
                    // FormatException.
                    for (int Multi = 1; Multi <= int.Parse(Cantidad[contExtras]); Multi++)
                    {
                        // The extra is looked up by its name; a name with no matching product is
                        // skipped without a message.
                        DataTable consultaPrincial = Menu3.ObtieneCodigodeProducto(Nombre[contExtras]);
                        if (consultaPrincial.Rows.Count > 0)
                        {
                            ArmaGrillaVentaExtras(consultaPrincial.Rows[0][0].ToString());
                        }
                    }
                }
            }
            // Row height is fitted after all text is in place, so the wrapped description in
            // column 3 is shown in full.
            grid1.Row(fila).AutoFit();
            grid1.Refresh();
            frmAgregados.Close();
        }
        #endregion 
        #endregion
    }
}
