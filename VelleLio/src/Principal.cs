using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CommonClass;
using DataAccessLayer;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace VelleLio
{
    /// <summary>
    /// Ventana principal MDI. Guarda en sus estáticos la configuración de la sucursal y los datos
    /// de facturación que Login.llenarVariablesConfig carga al ingresar, y que leen todas las
    /// pantallas de venta.
    /// </summary>
    public partial class Principal : Form
    {
        public static Principal FPrincipal;
        public static MenuStrip menuPrin;
        public static Image tapaCaraMenu;
        public static CuadroMensaje Mensaje;

        // Usuario y empresa
        public static string idUsuarioPrincipal = "";
        public static string nombrePersonal = "";
        public static string nombreEmpresa = "";
        public static int TipoEmpresa;
        public static int EmpComercial = 1;
        public static bool MenuBarras;
        public static bool codigoBarraSinMostrador;

        // Configuración (VARIABLE/VALOR) de la sucursal
        public static List<ParametrosConfig> ListaConfig = new List<ParametrosConfig>();

        public static bool ActivaSFE;
        public static bool WL_3ER_PRECIO, WL_ALL_3ERPREC, WL_ANUL_FACACT, WL_CODBARRA, WL_COMANDA, WL_CONTEO_INV,
            WL_EMPINSWEBAPI, WL_EMP_ALRERA, WL_EXIS_MANANA, WL_FACTCXC, WL_FACTERCERSFE, WL_FACTSERVS, WL_FACT_TERCERO,
            WL_FACXCLI_CXC, WL_FTP, WL_GIFCARD, WL_HELADERIA, WL_ICE, WL_IMPVAL_BOUCH, WL_IMP_COMANDAP, WL_IMP_HORAFACT,
            WL_PAGOQR, WL_PAGO_DLVRY, WL_PAQUETE, WL_PRECIO_DET, WL_PROD_PACK, WL_QR_SEG_YACK, WL_RECETA, WL_RESTAURANTE,
            WL_SALDCXC, WL_SALDOINSUMO, WL_VEN_INSTITUC, WL_VTAUNIPREMAY, WL_WEBAPI_NEW;
        public static string WL_GLOSA_MULT, WL_NOTAVENTA;
        public static string WC_ACT_ECO, WC_CONTA, WC_DIR_COPIA, WC_DIR_EMPRESA, WC_DIR_SUCURSAL, WC_ENL_QR, WC_HOST_SMPT,
            WC_MAIL_DE, WC_MUNICIPIO, WC_NIT, WC_PASS_MAIL, WC_RAZONEMP, WC_SUC, WC_TEL_EMPRESA, WC_TITULO1, WC_TITULO2,
            WC_URL_QR, WC_URL_QR_PRUE, WC_VENTAPERS, WC_VERSION;
        public static int WC_MAIL_PUERTO;
        public static int WN_CODAMBIENTE, WN_CODMODALIDAD, WN_COI, WN_EMPRESASIN, WN_FACFUEN, WN_TIMEOUTHILO,
            WN_TIPDOCSECTOR, WN_TIPOFACTURA;
        public static double WN_MONMEN_DESC, WN_MONTOMAXFAC;
        public static DateTime WD_CONTROLFAC;

        // Datos de facturación en línea (SFE)
        public static CufdDto CufdActivoDto;
        public static CuisDto CuisDto;
        public static CajeroHabilitadoDto CajeroHabilitadoDto;
        public static SistemasImpuestosInternosDto SistemasImpuestosInternosDto;
        public static TokenSistemasDto TokenSistemasDto;
        public static DatosEmpresaDto DatosEmpresaDto;
        public static DatosSucursalDto DatosSucursalDto;
        public static ListaRequestDto ListaRequestDto;
        public static List<LeyendaDto> LeyendaDtos = new List<LeyendaDto>();
        public static List<DatosDto> TipoDocumentoIndetidadDtos = new List<DatosDto>();
        public static List<HomologacionProductosDto> HomologacionProductosDtos = new List<HomologacionProductosDto>();
        public static List<HomologacionUnidadDto> HomologacionUnidadDtos = new List<HomologacionUnidadDto>();
        public static List<HomologacionUnidadDescripcionDto> HomologacionUnidadDescripcionDtos = new List<HomologacionUnidadDescripcionDto>();
        public static List<ObtenerUnidadesConProductoDto> _ObtenerUnidadesConProductoDtos = new List<ObtenerUnidadesConProductoDto>();

        private ToolStripMenuItem menuSalir;
        // Una pantalla visible que cancela su cierre (su pregunta respondida No) retiene la ventana principal.
        private bool pantallaRetiene;

        public Principal()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            menuPrin = new MenuStrip();
            menuSalir = new ToolStripMenuItem();
            menuPrin.Items.Add(menuSalir);
            menuPrin.Name = "menuPrin";
            menuSalir.Name = "menuSalir";
            menuSalir.Text = "&Salir";
            menuSalir.Click += new EventHandler(menuSalir_Click);
            this.MainMenuStrip = menuPrin;
            this.Controls.Add(menuPrin);
            this.IsMdiContainer = true;
            this.Controls.OfType<MdiClient>().Single().ControlAdded += (s, a) => ((Form)a.Control).FormClosing += Pantalla_FormClosing;
            this.FormClosing += new FormClosingEventHandler(Principal_FormClosing);
            this.Name = "Principal";
            this.Text = "VelleLio";
            this.Size = Screen.PrimaryScreen.WorkingArea.Size;
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(Principal_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void Principal_Load(object sender, EventArgs e)
        {
            FPrincipal = this;
            // Imagen que cubre el área del menú de productos mientras no se elige una categoría.
            tapaCaraMenu = RecursoNew.FORMOP_001;
            this.Text = "VelleLio - " + nombreEmpresa + " - Sucursal " + WC_SUC + " - Usuario " + idUsuarioPrincipal;
            Funciones.EjecutarForm(this, new MenuPrincipal(), false);
        }

        private void menuSalir_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Corre después del FormClosing propio de cada pantalla al cerrarse la ventana principal. El
        /// cobro (Facturar) queda oculto para la venta siguiente y cancela siempre su cierre: una
        /// pantalla oculta no retiene la ventana principal.
        /// </summary>
        private void Pantalla_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.MdiFormClosing)
                return;
            if (((Form)sender).Visible)
                pantallaRetiene |= e.Cancel;
            else
                e.Cancel = pantallaRetiene;
        }

        private void Principal_FormClosing(object sender, FormClosingEventArgs e)
        {
            pantallaRetiene = false;
        }

        /// <summary>
        /// Un producto se puede facturar en línea solo si está homologado con un producto del SIN.
        /// </summary>
        public bool ValidaProductoSin(string pCodigoProducto)
        {
            bool homologado = HomologacionProductosDtos.Any(x => x.ProductoId.Trim() == pCodigoProducto.Trim() && x.Activo);
            if (!homologado)
                MessageBox.Show("El producto " + pCodigoProducto + " no está homologado con Impuestos Internos.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return homologado;
        }

        /// <summary>
        /// Verifica con SIAT (servicio de códigos, con el token, el CUIS y el sistema cargados al
        /// ingresar) el NIT de un cliente: 1 NIT activo, 4 SIAT no lo acepta, 5 sin comunicación
        /// con SIAT. pWebApiNueva, como en ApiSincronizacionServices.ObtenerFechaHoraSin, elegía la
        /// versión de la API web; en el proceso hay un solo camino.
        /// </summary>
        public int VerificaNitSin(string pNit, bool pWebApiNueva)
        {
            try
            {
                var solicitud = new Codigos.solicitudVerificarNit
                {
                    codigoAmbiente = WN_CODAMBIENTE,
                    codigoModalidad = WN_CODMODALIDAD,
                    codigoSistema = SistemasImpuestosInternosDto.CodigoSistema,
                    codigoSucursal = CuisDto.CodigoSucursal,
                    cuis = CuisDto.CodigoCuis,
                    nit = SistemasImpuestosInternosDto.NitEmpresa,
                    nitParaVerificacion = Convert.ToInt64(pNit)
                };
                var gestor = new FacturacionGestor.Negocio.GestorOperaciones(BusinessLogic.Negocio.Facturacion_SFE.WebApi.ConfiguracionFacturacion.Configuracion);
                var respuesta = Task.Run(() => gestor.VerificarNit(solicitud, TokenSistemasDto.Token)).GetAwaiter().GetResult();
                return respuesta.RespuestaVerificarNit.transaccion ? 1 : 4;
            }
            catch (Exception)
            {
                return 5;
            }
        }

        public List<HomologacionProductosDto> ObtenerHomologacionProducto()
        {
            return new BusinessLogic.Negocio.Facturacion_SFE.GestorHomologacionProductos().ObtenerTodosProdVenta(true);
        }

        public List<HomologacionUnidadDto> ObtenerHomologacionUnidad(bool pActivo)
        {
            return new BusinessLogic.Negocio.Facturacion_SFE.GestorHomologacionUnidad().ObtenerHomologacionUnidad(pActivo);
        }

        public List<HomologacionUnidadDescripcionDto> ObtenerHomologacionUnidadDescripcion(bool pActivo)
        {
            return new BusinessLogic.Negocio.Facturacion_SFE.GestorHomologacionUnidad().ObtenerHomologacionUnidadDescripcion(pActivo);
        }

        public List<ObtenerUnidadesConProductoDto> ObtenerUnidadesConProducto()
        {
            return new BusinessLogic.Negocio.Facturacion_SFE.GestorHomologacionUnidad().ObtenerUnidadesConProducto(true);
        }
    }
}
