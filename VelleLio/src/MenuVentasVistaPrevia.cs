/*
 * Runs a point-of-sale sales screen. Products are picked from a category menu and a product menu,
 * and each pick is added as a row in grid1, which shows the running total in figures and in words.
 * On load, the form resolves the branch code and its billing dosages, builds the menus and the
 * grid, and for a delivery order refills the grid from the stored order. Quantity edits from the
 * calculator form first return the stock for the old quantity, then check the new quantity against
 * the stock. Many public static fields hold state that other forms read and write through the
 * frmMenuVentasVistaPrevia instance.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using BusinessLogic;
using CommonClass;
using DataAccessLayer;
using VelleLio.Reportes;
using VelleLio;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Drawing.Printing;


#endregion

namespace VelleLio
{
	public partial class MenuVentasVistaPrevia : Form
	{
		#region Variables
		/// <summary>
		/// Static state shared with the other forms. Because these fields are static, each value
		/// lasts beyond one instance of this form until some code resets it.
		/// </summary>
		public static bool FinalizandoVenta;
		public static MenuVentasVistaPrevia frmMenuVentasVistaPrevia;
		public static double ValorValeCopia;
		public static Calculadora frmCalculadora;
		public static Agregados frmAgregados;
		public static SiNo frmSiNo;
		public static bool EsHamburguesa;
		public static bool BanderitaDelivery;
		public static bool CajeroVendeDelivery;
		public static string Cod_ClienteValeProducto;
		public static int NumeroPedidoDelivery;
		public static string NumComandaDelivery;
		private CuentasporCobrar frmCxC;
		private DatosValeProducto frmDatosValeProd;
		private SucursalesControlador succontrol;
		public static string NombreClienteCxC;
		public static double TotalaPagar;
		private PostPago frmPostPago;
		private Vales frmVales;
		public static bool EsValeValor;
		public static bool LocalLLevar;
		public FlexCell.Grid GrillaVales;
		private bool TipoVale;
		private bool MasOpciones;
		private string CodRef;
		private string CodVale;
		/// <summary>
		/// Set to false on load and again after a finished sale, together with a fresh 100-slot
		/// InsumosFaltantes array.
		/// </summary>
		public static bool ExisteInsumosFaltantes;
		private Bitmap[] imagen;
		private string[] nombre;
		private string[] hijo;
		private int contador;
		/// <summary>
		/// Replaced with a new 100-element array on load and when a concluded sale resets the
		/// screen; ContadorInsumosFaltantes is not reset at those points.
		/// </summary>
		public static string[] InsumosFaltantes;
		public static int ContadorInsumosFaltantes;
		public int NumComanda;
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
		public static bool EsFacturaManual;
		/// <summary>
		/// When true before the form loads, Load switches to delivery mode and reloads the products
		/// stored for varNumAutorizacion and varNumFactura.
		/// </summary>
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
		private ArrayControles<Button> btn;
		private ArrayControles<Button> btnCombo;
		private DataTable dtProdSodas;
		public static string codigoSubMenu;
		private bool Estado;
		private string[] Numero;
		private string[] Texto;
		private int ContadorNumero;
		private int ContadorTexto;
		public bool EliminaRegistro = false;
        public bool doscasos = false;
        public bool CancelaEliminacion = false;
		public  FlexCell.Grid GridVales=new FlexCell.Grid();
		MenuVentasControlador MenuVentas = new MenuVentasControlador();
		DosificacionesControlador Dosif = new DosificacionesControlador();
		/// <summary>
		/// Branch code read from configuration when the form is built; Load replaces it when it
		/// equals "00".
		/// </summary>
		string CodSuc = System.Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
		string CodUsuarioEventual = System.Convert.ToString(Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig));
		FacturarControlador FacControlador = new FacturarControlador();
		public DataTable dtProductosEmpresas = null;
		public int nroMesa = 0 ;
		public DataTable dtMesa = null;
		private bool ComboEspecial = false;
		/// <summary>
		/// Shown in the error message whenever validarCantidadComboEspecial rejects a quantity for
		/// a special-combo row.
		/// </summary>
		private double cantidadItemComboEspecial = 0;
		/// <summary>
		/// Set in Load from the "TipoImpresora" registry value: the text is parsed as an integer,
		/// and any nonzero value gives true.
		/// </summary>
		private bool impTermica = true;
		#endregion

		#region Controles
		private Button btn_1;
		private System.Windows.Forms.TrackBar trackBar1;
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
		private Button btn_46;
		private Button btn_14;
		private Button btn_13;
		private Button btn_12;
		private Button btn_10;
		private Button btn_9;
		private Button btn_8;
		private Button btn_7;
		private System.Windows.Forms.TrackBar trackBar2;
		private Splitter splitter2;
		private Button btn_11;
		private Button btn_6;
		private Button button1;
		private Button LOCAL;
		private Button btnCambiarDestino;
		private GroupBox groupBox2;
		private PictureBox pictureBox1;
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
		private Button RetornaDelivery;
		public Button b1;
		public Button LLEVAR;
		private CachedCrystalReport1 cachedCrystalReport11;
		private CachedCrystalReport1 cachedCrystalReport12;
		private Button btn_15;
		private Button btn_26;
		private Button btn_21;
		private Button btn_29;
		private Button btn_30;
		private Button btn_28;
		private Button btn_27;
		private Button btn_17;
		private Button btn_25;
		private Button btn_18;
		private Button btn_24;
		private Button btn_19;
		private Button btn_23;
		private Button btn_20;
		private Button btn_22;
		private Button btn_16;
		private GroupBox gbxCantidadComboEspecial;
		private Label label12;
		private Button AceptarCantCombo;
		private TextBox txtCantComboEspecial;
		private GroupBox gbxCombo;
		public Label lblCodPadre2;
		public Label lblCodigoPadre;
		public Label lblProducto2;
		public Label lblProducto1;
		private Button bsalircombo;
		private System.Windows.Forms.TrackBar trackBar3;
		private Button btn_40;
		private Button btn_39;
		private Button btn_38;
		private Button btn_37;
		private Button btn_36;
		private Button btn_35;
		private Button btn_34;
		private Button btn_33;
		private Button btn_32;
		private Button btn_31;
		private GroupBox gbxComboEspecial;
		private System.Windows.Forms.TrackBar trackBar4;
		private Button btn_45;
		private Button btn_44;
		private Button btn_43;
		private Button btn_42;
		private Button btn_41;
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Inicializador
		public MenuVentasVistaPrevia()
		{
			InitializeComponent();
			// Publishes the newest instance through the static field, so the other forms and the
			// delivery reload in Load reach this form through frmMenuVentasVistaPrevia.
			frmMenuVentasVistaPrevia = this;
		}
		#endregion

		#region Metodos Internos
		
		
		#region Cargar

		BusinessLogic.TransferenciaControlador tran = new BusinessLogic.TransferenciaControlador();
		ClientesDeliveryControlador Cli = new ClientesDeliveryControlador();
		MenuVentasControlador Menu3 = new MenuVentasControlador();
		PostPagoControlador PostPagoC = new PostPagoControlador();
		FacturarControlador Menu2 = new FacturarControlador();
		ImpresorasControlador ImpresorasC = new ImpresorasControlador();
		FacturarControlador FacturarC = new FacturarControlador();
		ReservasyDeliveryControlador RyDControlador = new ReservasyDeliveryControlador();
		InicioFacturacionControlador IFacturacion = new InicioFacturacionControlador();
		HabilitacionCajerosControlador HabCajeroCOntrolador = new HabilitacionCajerosControlador();

		/// <summary>
		/// Prepares the screen in a fixed order: branch and dosage first (it exits if there is
		/// none), then menus, grid, events, the default category and billing state, and last the
		/// delivery reload.
		/// </summary>
		private void MenuVentasVistaPrevia_Load(object sender, EventArgs e)
		{
		       
			impTermica = Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("TipoImpresora")));
			DataTable dtProdEmpresas = IFacturacion.ObtieneProductosEmpresas();
          
			string CodSucLocal = Convert.ToString(CodSuc);

			// For branch code "00", the first column of the first row from Dosif.ObtieneDatos
			// becomes the branch for both the local copy and the field; with no rows the code
			// stays "00".
			if (CodSuc == "00")
			{
			  
					DataTable dtTemp = null;
					dtTemp = Dosif.ObtieneDatos();
					if (dtTemp.Rows.Count > 0)
					{
						CodSucLocal = System.Convert.ToString(dtTemp.Rows[0][0]);
						CodSuc = CodSucLocal;
					
				   }
			}
     
		dtDosificaciones = IFacturacion.ObtieneDosificacionMEnuVentas(CodSucLocal);
		// With no dosage for the branch, the form shows a message and closes before any menu or
		// grid is built.
		if (dtDosificaciones.Rows.Count < 1) 
		{
			MessageBox.Show("Necesita registrar al menos una dosificacion para realizar la prueba de impresion");
			Close();
			return;
		}

		pictureBox1.Image = new Bitmap(Principal.tapaCaraMenu, 455, 459);

		empresa = dtDosificaciones.Rows[0]["EMPRESA"].ToString();

		DateTime Fecha = ConfigControlador.ObtieneFechaHoraServidor();
		this.Fecha.Text = Fecha.ToLongDateString();
		this.Hora.Text = Fecha.ToLongTimeString();
	   
		
		InsumosFaltantes = new string[100];
		LocalLLevar = true;
		MasOpciones = true;
		btn = new ArrayControles<Button>("btn", this);
		ArmaMenuPrincipal("0");

			// The main menu shows five buttons per page, so the scroll bar appears only when there
			// are more than five categories.
			if (contador > 5)
			{
				trackBar1.Maximum = Redondea(contador, 5);
				trackBar1.Value = 1;
				trackBar1.Visible = true;
			}
			else
				trackBar1.Visible = false;
			TrackBar = 1;
			ConstruccionMenuPrincipal();

			DesapareceBotones2();
			ConstruyendoGrilla();
			asignarEventos();

      // Simulates a click on the first category, so its products are listed as soon as the form
      // opens.
      btn_1_Click(sender, e);
	  
			HabilitacionFacturacion();
		
			ExisteInsumosFaltantes = false;


			grid1.Locked = true;


			// Delivery mode locks the destination to take-away, hides the combo panel and the
			// sub-menu form, and shows the button that returns to delivery.
			if (varDelivery)
			{
				btnCambiarDestino.Enabled= false;

				LLEVAR.Visible = true;
				LOCAL.Visible = false;
				
				LocalLLevar = false;
                gbxCombo.Visible = false;
				SubMenuVentas.SMVentas.Visible = false;
				RetornaDelivery.Visible = true;

				DataTable dtProdUltPedido = Cli.ObtieneProductosDelivery(varNumAutorizacion, varNumFactura);
                if (dtProdUltPedido.Rows.Count > 0)
                {
                    // Source rows are 1-based here so that i matches the grid row index. The grid
                    // row 0 is the header row.
                    for (int i = 1; i <= dtProdUltPedido.Rows.Count; i++)
                    {
                        // Adds the product once per unit of the stored quantity in column 2; for a
                        // quantity of 3 it calls ArmaGrillaVenta three times, and for 0 or less it
                        // never calls it.
                        for (int j = int.Parse(dtProdUltPedido.Rows[i - 1][2].ToString()); j >= 1; j--)
                        {
                            frmMenuVentasVistaPrevia.ArmaGrillaVenta(dtProdUltPedido.Rows[i - 1][1].ToString());
                        }
                        // After the adds, the stored description, price, total and option columns
                        // overwrite the cells of grid row i, so the row shows the saved detail and
                        // not only the catalog data.
                        frmMenuVentasVistaPrevia.grid1.Cell(i, 3).Text = dtProdUltPedido.Rows[i - 1][3].ToString().Trim();
                        frmMenuVentasVistaPrevia.grid1.Cell(i, 4).Text = dtProdUltPedido.Rows[i - 1][4].ToString().Trim();
                        frmMenuVentasVistaPrevia.grid1.Cell(i, 5).Text = dtProdUltPedido.Rows[i - 1][5].ToString().Trim();
                        frmMenuVentasVistaPrevia.grid1.Cell(i, 8).Text = dtProdUltPedido.Rows[i - 1][6].ToString().Trim();
                        frmMenuVentasVistaPrevia.grid1.Cell(i, 9).Text = dtProdUltPedido.Rows[i - 1][7].ToString().Trim();
                        frmMenuVentasVistaPrevia.grid1.Cell(i, 10).Text = dtProdUltPedido.Rows[i - 1][8].ToString().Trim();
                        frmMenuVentasVistaPrevia.grid1.Cell(i, 11).Text = dtProdUltPedido.Rows[i - 1][9].ToString().Trim();
                        frmMenuVentasVistaPrevia.grid1.Cell(i, 12).Text = dtProdUltPedido.Rows[i - 1][10].ToString().Trim(); //AlgoMas

                        frmMenuVentasVistaPrevia.grid1.Row(i).AutoFit();
                    }
                }

                this.Text = "Delivery - " + varNombre + " - " + varDireccion;
			}
			dtProdSodas= FacturarC.productosNroSodas(true);
		}

		string empresa = "";
		bool swEmpresas = false;
		/// <summary>
		/// Server time read once when the form is constructed; the time shown on the form is
		/// fetched again in Load.
		/// </summary>
		DateTime FechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();
		HabilitacionCajerosControlador HabControlador = new HabilitacionCajerosControlador();
		


		#endregion

		#region Acciones

		private void button5_Click(object sender, EventArgs e)
		{
			this.Enabled = true;
		}

		/// <summary>
		/// Runs only once Facturar reports the sale as finished. It empties the grid down to its
		/// header row, rebuilds the product menu for the first category and resets the
		/// missing-supply tracking.
		/// </summary>
		public void button8_Click(object sender, EventArgs e)
		{
			if (Facturar.VentaConcluida)
			{
				sender = btn_1;
				grid1.Rows = 1;
				ApareceBotones();
				ArmaMenuSecundario(((Button)sender).Tag.ToString());
				// The product menu pages hold 25 buttons; the scroll bar starts at its maximum,
				// which Button_Click1 treats as the first page.
				if (contador2 > 25)
				{
					trackBar2.Maximum = Redondea(contador2, 25);
                    trackBar2.Value = trackBar2.Maximum;
					trackBar2.Visible = true;
				}
				else
					trackBar2.Visible = false;
				ConstruccionMenuSecundario();

				DesapareceBotones();

				FinalizandoVenta = true;
				ExisteInsumosFaltantes = false;
				InsumosFaltantes = new string[100];
				// The total is the sum of column 5. The "##,##0.00" format adds group separators,
				// for example 1234.5 becomes "1,234.50" under a culture with comma grouping. The
				// text is passed through QuitarComas and Numalet.ToCardinal to get the amount in
				// words.
				Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
				Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
				Literal.Text = Literalbs.ToUpper();
			}
		}
		
	  
		private void button88_Click(object sender, EventArgs e)
		{
			// Uses the & operator, so both conditions are evaluated. The grid is emptied only when
			// the bill has more than one row and num5 reaches Total_Netooo.
			if (Facturar.rows > 1 & Facturar.num5 >= Facturar.Total_Netooo)
			{
				grid1.Rows = 1;
				
				if (TipoDouble(Bs.Text) <= Vales.ValorVale)
					grid1.Rows = 1;
			}
		}

		/// <summary>
		/// Rebuilds the active row's description from the catalog name plus the choices in the
		/// Agregados form, so editing a row twice does not stack old suffixes.
		/// </summary>
		private void btnAceptar_Click(object sender, EventArgs e)
		{

			int Fila = int.Parse(grid1.ActiveCell.Row.ToString());
			grid1.Cell(Fila, 3).WrapText = true;
			string Cod_Producto = grid1.Cell(Fila, 1).Text;

			DataTable dt1 = Menu3.ConsultaProductos(Cod_Producto);
			grid1.Cell(Fila, 3).Text = dt1.Rows[0][0].ToString();

			if (frmAgregados.txt1.Text != "")
			{
				// Columns 8 and 9 store the encoded choice values, while column 3 gets the
				// readable text; each is cleared when its box is empty.
				grid1.Cell(Fila, 3).Text = grid1.Cell(Fila, 3).Text + " - " + ConvierteCadena(frmAgregados.txt1.Text);
				grid1.Cell(Fila, 8).Text = frmAgregados.ConvierteBarraBaja(frmAgregados.txt1global);
			}
			else
			{
				grid1.Cell(Fila, 8).Text = "";
			}

			if (frmAgregados.txt2.Text != "")
			{
				grid1.Cell(Fila, 3).Text = grid1.Cell(Fila, 3).Text + " - " + ConvierteCadena(frmAgregados.txt2.Text);
				grid1.Cell(Fila, 9).Text = frmAgregados.ConvierteBarraBaja(frmAgregados.txt2global);
			}
			else
			{
				grid1.Cell(Fila, 9).Text = "";
			}
			if (frmAgregados.algomas.Text != "")
			{
				grid1.Cell(Fila, 3).Text = grid1.Cell(Fila, 3).Text + " - " + frmAgregados.algomas.Text;
				grid1.Cell(Fila, 12).Text = frmAgregados.algomas.Text;
			}

			// Extras typed in txt3 are split into the 1-based Nombre and Cantidad arrays. Each
			// extra is added as its own grid row once per unit, and names with no product code are
			// skipped.
			if (frmAgregados.txt3.Text != "")
			{
				SeparaExtras(frmAgregados.txt3.Text);
				for (int i = 1; i <= contCompleto - 1; i++)
				{
					for (int j = 1; j <= Int32.Parse(Cantidad[i]); j++)
					{
						DataTable dt2 = Menu3.ObtieneCodigodeProducto(Nombre[i]);
						if (dt2.Rows.Count > 0)
						{
							ArmaGrillaVentaExtras(dt2.Rows[0][0].ToString());
						}
					}
				}
			}
			grid1.Row(Fila).AutoFit();
			grid1.Refresh();
			frmAgregados.Close();
		}


		/// <summary>
		/// Applies the quantity typed in the calculator to the active row. The quantity must not be
		/// empty, "0.", or above 9999.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			if (varDelivery)
			{
				// The delivery path only checks the special-combo limit and recalculates; it does
				// not touch stock.
				if (!(frmCalculadora.txtnumeros.Text == "" || frmCalculadora.txtnumeros.Text == "0."))
				{
					if (Funciones.TipoDouble(frmCalculadora.txtnumeros.Text) <= 9999)
					{
						int Fila = int.Parse(grid1.ActiveCell.Row.ToString());

						// Column 15 equal to "2" marks a special-combo item; columns 14 and 16 and
						// the product code are passed to check that the new quantity fits the
						// combo.
						if (grid1.Cell(Fila, 15).Text == "2")
						{
							if (!validarCantidadComboEspecial(grid1.Cell(Fila, 14).Text, grid1.Cell(Fila, 16).Text, Convert.ToDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(Fila, 1).Text))
							{
								System.Windows.Forms.MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
								return;
							}
						}

						// The quantity is stored with two decimals, for example 2 becomes "2.00",
						// and the row total is price (column 4) times quantity.
						grid1.Cell(Fila, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");

						string precio = grid1.Cell(Fila, 4).Text;
						double cantidad = TipoDouble(frmCalculadora.txtnumeros.Text);
						double total = TipoDouble(precio) * cantidad;
						grid1.Cell(Fila, 5).Text = total.ToString("##,##0.00");

						Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
						Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
						Literal.Text = Literalbs.ToUpper();
						FuncionRecalculo();
						frmMenuVentasVistaPrevia.Enabled = true;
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
				if (!(frmCalculadora.txtnumeros.Text == "" || frmCalculadora.txtnumeros.Text == "0."))
				{
					if (Funciones.TipoDouble(frmCalculadora.txtnumeros.Text) <= 9999)
					{
						int Fila = int.Parse(grid1.ActiveCell.Row.ToString());

						// Before the new quantity is checked, the stock taken by the row's current
						// quantity is given back; if that fails, the method stops with the row
						// unchanged.
						DataTable Insumos1 = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(Fila, 2).Text), grid1.Cell(Fila, 1).Text);
                        
                        
						if (Insumos1.Rows.Count > 0)
						{
							bool result = Menu3.IncrementainsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(Fila, 2).Text), grid1.Cell(Fila, 1).Text);
							if (!result) return;
						}


						DataTable Insumos = Menu3.ObtieneInsumosNecesarios(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(Fila, 1).Text, CodSuc);
						// A non-empty result from ObtieneInsumosNecesarios is the path where the
						// new quantity is applied directly.
						if (Insumos.Rows.Count > 0)
						{
							if (grid1.Cell(Fila, 15).Text == "2")
							{
								if (!validarCantidadComboEspecial(grid1.Cell(Fila, 14).Text, grid1.Cell(Fila, 16).Text, Convert.ToDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(Fila, 1).Text))
								{
									System.Windows.Forms.MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
									// When the combo limit rejects the quantity, the stock given
									// back for the old quantity is taken again, so the stock
									// balance is as it was before the edit.
									if (Insumos1.Rows.Count > 0) Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(Fila, 2).Text), grid1.Cell(Fila, 1).Text);
									return;
								}
							}

							grid1.Cell(Fila, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");
							frmCalculadora.quitarEventos();
							string precio = grid1.Cell(Fila, 4).Text;
							double cantidad = TipoDouble(frmCalculadora.txtnumeros.Text);
							double total = TipoDouble(precio) * cantidad;

							grid1.Cell(Fila, 5).Text = total.ToString("##,##0.00");

							Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
							Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
							Literal.Text = Literalbs.ToUpper();

							FuncionRecalculo();
							DataTable Insumos2 = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(Fila, 1).Text);
							frmCalculadora.Close();
						}
						else
						{
							double CantRetorno = 0;
							double CantAux2 = Convert.ToDouble(frmCalculadora.txtnumeros.Text);
							// This finds the largest quantity the stock covers. The search steps
							// 1, 2, and so on, and the last step uses the full quantity.
							// For 2.5 it tries 1, 2 and then 2.5. If 2 passes and 2.5 fails,
							// CantRetorno is 2. If even 1 fails, CantRetorno stays 0.
							int CantAux = Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(frmCalculadora.txtnumeros.Text)).ToString());

							for (int i = 1; i <= CantAux; i++)
							{
								double NumAux = Convert.ToDouble(i);
								if (i == CantAux)
								{
									NumAux = CantAux2;
									Insumos = Menu3.ObtieneInsumosNecesarios(NumAux, grid1.Cell(Fila, 1).Text, CodSuc);
									if (Insumos.Rows.Count > 0)
									{
										CantRetorno = NumAux;
									}
									else
									{
										break;
									}
								}
								else
								{
									Insumos = Menu3.ObtieneInsumosNecesarios(NumAux, grid1.Cell(Fila, 1).Text, CodSuc);
									if (Insumos.Rows.Count > 0)
									{
										CantRetorno = NumAux;
									}
									else
									{
										break;
									}
								}
							}

							// The answer defaults to Yes, so without the WL_SALDOINSUMO setting
							// the quantity is applied with no prompt. With the setting on, the
							// user sees the largest quantity the stock covers and decides.
							DialogResult rpta = DialogResult.Yes;
							var permiteCompensar = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
							if (permiteCompensar)
							{
								rpta = MessageBox.Show("La cantidad maxima disponible en stock es de " + CantRetorno.ToString() + "\n¿Desea Continuar con la venta de todas formas?", "Insumos Insuficientes", Funciones.BotonesG);
							}
							if (rpta == DialogResult.Yes)
							{
								if (grid1.Cell(Fila, 15).Text == "2")
								{
									if (!validarCantidadComboEspecial(grid1.Cell(Fila, 14).Text, grid1.Cell(Fila, 16).Text, Convert.ToDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(Fila, 1).Text))
									{
										System.Windows.Forms.MessageBox.Show("La cantidad no debe ser superior a: " + cantidadItemComboEspecial);
										if (Insumos1.Rows.Count > 0) Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(Fila, 2).Text), grid1.Cell(Fila, 1).Text);
										return;
									}
								}

								grid1.Cell(Fila, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");
								frmCalculadora.quitarEventos();
								string precio = grid1.Cell(Fila, 4).Text;
								double cantidad = TipoDouble(frmCalculadora.txtnumeros.Text);
								double total = TipoDouble(precio) * cantidad;

								grid1.Cell(Fila, 5).Text = total.ToString("##,##0.00");

								Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
								Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
								Literal.Text = Literalbs.ToUpper();

								FuncionRecalculo();
								DataTable Insumosx = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(Fila, 1).Text);
								frmCalculadora.Close();
							}
							else
							{
								int NumeroFilasYaFijas = Fila;
								DataTable InsumosMostrar = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(NumeroFilasYaFijas, 2).Text), grid1.Cell(NumeroFilasYaFijas, 1).Text);
							}
						}
						// Runs after the direct path and after the shortage path, but not after
						// the early returns above.
						InsertaProductosAcumulados();
						frmMenuVentasVistaPrevia.Enabled = true;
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
		/// Rebuilds the category buttons for the slider's current position after clearing
		/// highlights and showing all buttons, then hides the unused ones.
		/// </summary>
		private void trackBar1_Scroll(object sender, EventArgs e)
		{
			LimpiaColorBotones();
			ApareceBotones2();
			ArmaMenuPrincipal("0");
			if (trackBar1.Value == trackBar1.Value)
			{
				ConstruccionMenuPrincipal();
			}
			DesapareceBotones2();
		}
		/// <summary>
		/// Handles a category click. It highlights the clicked button, closes any open combo panel,
		/// and lists that category's products from the first page.
		/// </summary>
		public void Button_Click1(Object sender, EventArgs e)
		{
			

			LimpiaColorBotones();
			lblProducto1.Text = ((Button)sender).Text;
			((Button)sender).BackColor = Color.Yellow;			
			// When both combo panels are visible, the exit button's click handler closes them;
			// otherwise only the plain combo panel is hidden.
			if(gbxComboEspecial.Visible && gbxCombo.Visible)
				bsalircombo.PerformClick();
			else
			gbxCombo.Visible = false;
			
			HabilitaBotonesFactura();
			// Category tag "02" sets the static EsHamburguesa flag, which other forms can read.
			if (((Button)sender).Tag.ToString() == "02")
				EsHamburguesa = true;
			else
				EsHamburguesa = false;
            // With the value at the maximum, TrackBar becomes maximum minus value plus 1, which is
            // 1; for example, a maximum of 4 and a value of 4 give page 1. This is computed before
            // the maximum is reset for the new category.
            trackBar2.Value = trackBar2.Maximum;
            TrackBar = (trackBar2.Maximum - trackBar2.Value)+1;
			
			ApareceBotones();
			ArmaMenuSecundario(((Button)sender).Tag.ToString());
			if (contador2 > 25)
			{
				trackBar2.Maximum = Redondea(contador2, 25);
                trackBar2.Value = trackBar2.Maximum;
				trackBar2.Visible = true;
			}
			else
				trackBar2.Visible = false;
			ConstruccionMenuSecundario();

            DesapareceBotones();

		  // Runs last, after DesapareceBotones has hidden the unused product buttons for the new
		  // category.
		  HabilitaBotonesSecundario();
		
		}
		#endregion
		#endregion
	}
}
