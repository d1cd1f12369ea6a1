/*
 * Signs a user in and prepares the global state that the rest of the program reads.
 * btnIngresar_Click sends the trimmed user code and the encrypted password to a stored procedure.
 * On a match it copies the user's code and name into Principal, then has llenarVariablesConfig
 * load the branch configuration into Principal's static fields, plus the online-billing data when
 * that is switched on. Finally it hides itself and shows Principal, and closing Principal closes
 * the login again. Login_FormClosing turns an application-exit request into a close of Principal
 * first, so Principal's own closing logic runs before the login closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BusinessLogic;
using BusinessLogic.Negocio.Facturacion_SFE;
using CommonClass;
using DataAccessLayer;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace VelleLio
{
    /// <summary>
    /// Ingreso al sistema: verifica usuario y contraseña en la tabla LOGIN, carga la configuración
    /// de la sucursal en Principal y abre la ventana principal.
    /// </summary>
    public partial class Login : Form
    {
        public static Login FLogin;

        ConfigControlador confControlador = new ConfigControlador();
        ConexionBDCOI conexion = new ConexionBDCOI();
        Seguridad seg = new Seguridad();

        public Login()
        {
            InitializeComponent();
        }

        private void btnIngresar_Click(object sender, EventArgs e)
        {
            // Clears the text left by an earlier attempt, so a stale error does not stay on screen
            // after a retry.
            lblMensaje.Text = "";
            try
            {
                // Only the user code is trimmed; spaces in the password are kept and are part of
                // what gets encrypted.
                DataTable dtUsuario = VerificaUsuario(txtUsuario.Text.Trim(), txtPassword.Text);
                // An empty result covers a wrong password, an unknown user and any user that the
                // procedure does not return.
                if (dtUsuario.Rows.Count == 0)
                {
                    lblMensaje.Text = "Usuario o contraseña incorrectos";
                    // Only the password is cleared; the user code stays so the user can retype
                    // just the password.
                    txtPassword.Text = "";
                    txtPassword.Focus();
                    return;
                }

                // If the procedure returns several rows, the first one is used; a DBNull value
                // becomes an empty string through ToString.
                Principal.idUsuarioPrincipal = dtUsuario.Rows[0]["COD_USUARIO"].ToString().Trim();
                Principal.nombrePersonal = dtUsuario.Rows[0]["NOMBRE"].ToString().Trim();
                // Must come after idUsuarioPrincipal is set, because CargaDatosFacturacion passes
                // that user code to GestorCajeros.
                llenarVariablesConfig();

                // El login queda oculto mientras la ventana principal está abierta; al cerrarla se
                // cierra también el login, que es el formulario del InactivityTimer.
                this.Hide();
                Principal frmPrincipal = new Principal();
                // When the main window closes, the login closes too. That close does not come from
                // an Application.Exit call, so Login_FormClosing lets it through.
                frmPrincipal.FormClosed += (s, a) => this.Close();
                frmPrincipal.Show();
            }
            catch (Exception ex)
            {
                // Any failure in the query, in the configuration parsing or in building Principal
                // ends up here. A failure raised before Hide leaves the login visible with the
                // message.
                lblMensaje.Text = ex.Message;
            }
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Application.Exit (el InactivityTimer) cierra primero el login, cuyo cierre termina el bucle
        /// de mensajes: con la ventana principal abierta se cierra antes ella, con las preguntas de sus
        /// pantallas, y al cerrarse cierra el login; si una pantalla la retiene, el programa sigue.
        /// </summary>
        private void Login_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any other close reason, such as Cancel or the window's close box, goes through
            // without this check. Example: Application.Exit with Principal open cancels this close
            // and closes Principal instead. Principal's FormClosed handler then closes the login
            // with a different reason, and this time the close proceeds. If Principal stays open,
            // the login stays open as well.
            if (e.CloseReason == CloseReason.ApplicationExitCall && Principal.FPrincipal != null && !Principal.FPrincipal.IsDisposed)
            {
                e.Cancel = true;
                Principal.FPrincipal.Close();
            }
        }

        private void txtUsuario_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is the carriage return that the Enter key produces.
            if (e.KeyChar == 13)
            {
                // Marking the key handled stops the TextBox from processing Enter itself.
                e.Handled = true;
                txtPassword.Focus();
            }
        }

        private void txtPassword_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                e.Handled = true;
                // Runs btnIngresar_Click exactly as a mouse click would.
                btnIngresar.PerformClick();
            }
        }

        /// <summary>
        /// La contraseña se guarda cifrada con Seguridad.Encrypt, como las demás del sistema. Solo
        /// responde el usuario activo y no bloqueado.
        /// </summary>
        private DataTable VerificaUsuario(string codUsuario, string pass)
        {
            DAL dal = new DAL("[COI].[VERIFICA_LOGIN]");
            dal.AgregarParametro("@CodUsuario", codUsuario);
            // Only the encrypted form is sent, so the procedure compares it with the stored
            // encrypted value.
            dal.AgregarParametro("@Pass", seg.Encrypt(pass));
            return dal.RealizarConsulta(conexion.Cadena());
        }

        /// <summary>
        /// Carga la configuración de la sucursal en Principal.ListaConfig y de ella las variables
        /// WL_/WC_/WN_/WD_; con la facturación en línea activa carga también los datos de
        /// facturación (CargaDatosFacturacion).
        /// </summary>
        public void llenarVariablesConfig()
        {
            // Loaded first, because every Texto, Logico and Numero call below reads from this
            // list.
            Principal.ListaConfig = confControlador.OtieneConfig(string.Empty);

            Principal.WC_SUC = Texto("WC_SUC");
            Principal.WC_ACT_ECO = Texto("WC_ACT_ECO");
            Principal.WC_CONTA = Texto("WC_CONTA");
            Principal.WC_DIR_COPIA = Texto("WC_DIR_COPIA");
            Principal.WC_DIR_EMPRESA = Texto("WC_DIR_EMPRESA");
            Principal.WC_DIR_SUCURSAL = Texto("WC_DIR_SUCURSAL");
            Principal.WC_ENL_QR = Texto("WC_ENL_QR");
            Principal.WC_HOST_SMPT = Texto("WC_HOST_SMPT");
            Principal.WC_MAIL_DE = Texto("WC_MAIL_DE");
            // Numero yields 0 for an empty value. Convert.ToInt32 on a double rounds to the
            // nearest integer and sends halves to the even neighbour, so 25.5 becomes 26 and 24.5
            // becomes 24.
            Principal.WC_MAIL_PUERTO = Convert.ToInt32(Numero("WC_MAIL_PUERTO"));
            Principal.WC_MUNICIPIO = Texto("WC_MUNICIPIO");
            Principal.WC_NIT = Texto("WC_NIT");
            // The mail password is stored encrypted in the configuration and is kept decrypted in
            // Principal.
            Principal.WC_PASS_MAIL = seg.Decrypt(Texto("WC_PASS_MAIL"));
            Principal.WC_RAZONEMP = Texto("WC_RAZONEMP");
            Principal.WC_TEL_EMPRESA = Texto("WC_TEL_EMPRESA");
            Principal.WC_TITULO1 = Texto("WC_TITULO1");
            Principal.WC_TITULO2 = Texto("WC_TITULO2");
            Principal.WC_URL_QR = Texto("WC_URL_QR");
            Principal.WC_URL_QR_PRUE = Texto("WC_URL_QR_PRUE");
            Principal.WC_VENTAPERS = Texto("WC_VENTAPERS");
            Principal.WC_VERSION = Texto("WC_VERSION");
            Principal.nombreEmpresa = Principal.WC_TITULO1;

            // The configuration key differs from the field name here, and also for WL_PAGOQR and
            // WN_CODMODALIDAD; look for the quoted key when tracing a setting.
            Principal.ActivaSFE = Logico("WL_ACT_FACT_SFE");
            Principal.WL_3ER_PRECIO = Logico("WL_3ER_PRECIO");
            Principal.WL_ALL_3ERPREC = Logico("WL_ALL_3ERPREC");
            Principal.WL_ANUL_FACACT = Logico("WL_ANUL_FACACT");
            Principal.WL_CODBARRA = Logico("WL_CODBARRA");
            Principal.WL_COMANDA = Logico("WL_COMANDA");
            Principal.WL_CONTEO_INV = Logico("WL_CONTEO_INV");
            Principal.WL_EMPINSWEBAPI = Logico("WL_EMPINSWEBAPI");
            Principal.WL_EMP_ALRERA = Logico("WL_EMP_ALRERA");
            Principal.WL_EXIS_MANANA = Logico("WL_EXIS_MANANA");
            Principal.WL_FACTCXC = Logico("WL_FACTCXC");
            Principal.WL_FACTERCERSFE = Logico("WL_FACTERCERSFE");
            Principal.WL_FACTSERVS = Logico("WL_FACTSERVS");
            Principal.WL_FACT_TERCERO = Logico("WL_FACT_TERCERO");
            Principal.WL_FACXCLI_CXC = Logico("WL_FACXCLI_CXC");
            Principal.WL_FTP = Logico("WL_FTP");
            Principal.WL_GIFCARD = Logico("WL_GIFCARD");
            Principal.WL_HELADERIA = Logico("WL_HELADERIA");
            Principal.WL_ICE = Logico("WL_ICE");
            Principal.WL_IMPVAL_BOUCH = Logico("WL_IMPVAL_BOUCH");
            Principal.WL_IMP_COMANDAP = Logico("WL_IMP_COMANDAP");
            Principal.WL_IMP_HORAFACT = Logico("WL_IMP_HORAFACT");
            Principal.WL_PAGOQR = Logico("WL_PAGO_QR");
            Principal.WL_PAGO_DLVRY = Logico("WL_PAGO_DLVRY");
            Principal.WL_PAQUETE = Logico("WL_PAQUETE");
            Principal.WL_PRECIO_DET = Logico("WL_PRECIO_DET");
            Principal.WL_PROD_PACK = Logico("WL_PROD_PACK");
            Principal.WL_QR_SEG_YACK = Logico("WL_QR_SEG_YACK");
            Principal.WL_RECETA = Logico("WL_RECETA");
            Principal.WL_RESTAURANTE = Logico("WL_RESTAURANTE");
            Principal.WL_SALDCXC = Logico("WL_SALDCXC");
            Principal.WL_SALDOINSUMO = Logico("WL_SALDOINSUMO");
            Principal.WL_VEN_INSTITUC = Logico("WL_VEN_INSTITUC");
            Principal.WL_VTAUNIPREMAY = Logico("WL_VTAUNIPREMAY");
            Principal.WL_WEBAPI_NEW = Logico("WL_WEBAPI_NEW");
            // These two keys have a WL_ prefix but are read as text, so they are not limited to
            // True or False.
            Principal.WL_GLOSA_MULT = Texto("WL_GLOSA_MULT");
            Principal.WL_NOTAVENTA = Texto("WL_NOTAVENTA");

            Principal.WN_CODAMBIENTE = Convert.ToInt32(Numero("WN_CODAMBIENTE"));
            Principal.WN_CODMODALIDAD = Convert.ToInt32(Numero("WN_MODALIDAD"));
            Principal.WN_COI = Convert.ToInt32(Numero("WN_COI"));
            Principal.WN_EMPRESASIN = Convert.ToInt32(Numero("WN_EMPRESASIN"));
            Principal.WN_FACFUEN = Convert.ToInt32(Numero("WN_FACFUEN"));
            Principal.WN_TIMEOUTHILO = Convert.ToInt32(Numero("WN_TIMEOUTHILO"));
            Principal.WN_TIPDOCSECTOR = Convert.ToInt32(Numero("WN_TIPDOCSECTOR"));
            Principal.WN_TIPOFACTURA = Convert.ToInt32(Numero("WN_TIPOFACTURA"));
            // These two stay as doubles and are not converted to integers.
            Principal.WN_MONMEN_DESC = Numero("WN_MONMEN_DESC");
            Principal.WN_MONTOMAXFAC = Numero("WN_MONTOMAXFAC");
            // Read without Texto, so the value is not trimmed. Convert.ToDateTime parses with the
            // current culture, gives DateTime.MinValue for null and throws on an empty string.
            Principal.WD_CONTROLFAC = Convert.ToDateTime(Funciones.ObtieneValorConfig("WD_CONTROLFAC", Principal.ListaConfig));

            // The online-billing catalogues are loaded only when that setting is on; otherwise the
            // related Principal fields are not set by this method.
            if (Principal.ActivaSFE)
                CargaDatosFacturacion();
        }

        /// <summary>
        /// Datos de la facturación en línea: el CUIS de la sucursal, el sistema registrado en
        /// Impuestos Internos y su token, el CUFD vigente del punto de venta, la empresa y la
        /// sucursal que se imprimen, las leyendas de la actividad, los tipos de documento, el
        /// cajero habilitado y las homologaciones de productos y unidades.
        /// </summary>
        private void CargaDatosFacturacion()
        {
            // The lines below read CuisDto's fields, so this lookup must return a row for the
            // branch in WC_SUC.
            Principal.CuisDto = new GestorCuis().ObtenerCuisPorSucursal(Convert.ToInt32(Principal.WC_SUC), true).FirstOrDefault();
            // The system, its token and the active code of the point of sale are all located
            // through the ids carried by the CUIS record.
            Principal.SistemasImpuestosInternosDto = new GestorSistemasImpuestosInternos().ObtenerSistema(Principal.CuisDto.SistemaId, true).FirstOrDefault();
            Principal.TokenSistemasDto = new GestorTokenSistemas().ObtenerTokenSistema(Principal.CuisDto.SistemaId, true).FirstOrDefault();
            Principal.CufdActivoDto = new GestorCufd().ObtenerCufdPorPuntoVenta(Principal.CuisDto.SucursalId, Principal.CuisDto.PuntoVentaId, true).FirstOrDefault();
            Principal.DatosEmpresaDto = new GestorEmpresas().ObtenerDatosEmpresa().FirstOrDefault();
            // Mixes the branch code from the CUIS record with the address, phone and municipality
            // texts loaded earlier in llenarVariablesConfig.
            Principal.DatosSucursalDto = new DatosSucursalDto
            {
                SucursalII = Principal.CuisDto.CodigoSucursal,
                Direccion = Principal.WC_DIR_SUCURSAL,
                Telefono = Principal.WC_TEL_EMPRESA,
                Ciudad = Principal.WC_MUNICIPIO
            };
            // Groups the identifiers that requests to the tax service carry. The ambient code
            // comes from configuration and the rest from the CUIS and system records.
            Principal.ListaRequestDto = new ListaRequestDto
            {
                codigoAmbiente = Principal.WN_CODAMBIENTE,
                codigoPuntoVenta = Principal.CuisDto.PuntoVentaId,
                codigoSistema = Principal.SistemasImpuestosInternosDto.CodigoSistema,
                codigoSucursal = Principal.CuisDto.CodigoSucursal,
                cuis = Principal.CuisDto.CodigoCuis,
                nit = Principal.SistemasImpuestosInternosDto.NitEmpresa
            };
            GestorCatalogos gestorCatalogos = new GestorCatalogos();
            // The legends are filtered by the activity code from WC_ACT_ECO.
            Principal.LeyendaDtos = gestorCatalogos.ObtenerLeyendas(Principal.WC_ACT_ECO, true);
            Principal.TipoDocumentoIndetidadDtos = gestorCatalogos.ObtenerDatosCatalogo(Catalogos.Sfe_DocumentoIdentidad, true);

            // Uses the user code set in btnIngresar_Click before this method runs.
            Principal.CajeroHabilitadoDto = new GestorCajeros().ObtenerDatosCajeroHabilitadoUsuario(Principal.idUsuarioPrincipal, true);
            Principal.HomologacionProductosDtos = new GestorHomologacionProductos().ObtenerTodosProdVenta(true);
            GestorHomologacionUnidad gestorUnidad = new GestorHomologacionUnidad();
            Principal.HomologacionUnidadDtos = gestorUnidad.ObtenerHomologacionUnidad(true);
            Principal.HomologacionUnidadDescripcionDtos = gestorUnidad.ObtenerHomologacionUnidadDescripcion(true);
            Principal._ObtenerUnidadesConProductoDtos = gestorUnidad.ObtenerUnidadesConProducto(true);
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string, so a missing value reads as "" rather
        /// than null.
        /// </summary>
        private string Texto(string variable)
        {
            return Convert.ToString(Funciones.ObtieneValorConfig(variable, Principal.ListaConfig)).Trim();
        }

        /// <summary>
        /// An empty value is false without parsing. Other text goes through Convert.ToBoolean,
        /// which accepts "true" or "False" in any letter case and throws on anything else, such as
        /// "1".
        /// </summary>
        private bool Logico(string variable)
        {
            string valor = Texto(variable);
            return valor != "" && Convert.ToBoolean(valor);
        }

        /// <summary>
        /// Parses with the invariant culture, so "12.50" gives 12.5 on any machine. A comma counts
        /// as a thousands separator there, so "1,5" gives 15.
        /// </summary>
        private double Numero(string variable)
        {
            string valor = Texto(variable);
            return valor == "" ? 0 : Convert.ToDouble(valor, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
