/*
 * Checks the program's start. Most tests sign in through Pantallas.Ingresa, look at the Login's
 * message and the open forms, and compare Principal's static fields with the CONFIG rows that
 * ValorConfig reads. Tests that change a CONFIG row put the old value back in a finally block, so
 * later tests see the seeded values. The exit test runs the real message loop under
 * Application.Run: one timer drives the steps and a second answers the questions SALIR asks. All
 * the tests share Login.FLogin, Principal's statics, Application.OpenForms and the same database
 * rows.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using CommonClass;
using VelleLio.Alratia;
using Xunit;
using static VelleLio.Tests.Pantallas;

namespace VelleLio.Tests
{
    /// <summary>
    /// Turning off parallel runs keeps these tests from running alongside other collections,
    /// because they share forms and static fields.
    /// </summary>
    [CollectionDefinition("Programa", DisableParallelization = true)]
    public class ProgramaColeccion { }

    /// <summary>
    /// The program's start: Login against the user table of database/30_programa.sql, the main
    /// window and the settings that Login.llenarVariablesConfig loads into Principal.
    /// </summary>
    [Collection("Programa")]
    public class ProgramaTests
    {
        /// <summary>
        /// Gives the VALOR of a CONFIG variable as a string, so it can be compared with Principal's
        /// fields after converting it.
        /// </summary>
        private static string ValorConfig(string variable)
        {
            using (var cn = new SqlConnection(new ConexionBDCOI().Cadena()))
            using (var cmd = new SqlCommand("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = @v", cn))
            {
                cmd.Parameters.AddWithValue("@v", variable);
                cn.Open();
                // The variable must have a row: with none, ExecuteScalar gives null and the
                // ToString call throws.
                return cmd.ExecuteScalar().ToString();
            }
        }

        [Fact]
        public void Ingreso_UsuarioDeLaBase_AbrePrincipalConLaConfiguracionDeLaSucursal()
        {
            Login login = Ingresa("0001", "1234");
            try
            {
                // An empty message label means Login showed no error for this user and password.
                Assert.Equal("", login.lblMensaje.Text);
                Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is Principal && f.Visible);
                Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is MenuPrincipal);
                Assert.Equal("0001", Principal.idUsuarioPrincipal);
                Assert.Equal(ValorConfig("WC_SUC"), Principal.WC_SUC);
                Assert.Equal(ValorConfig("WC_TITULO1"), Principal.nombreEmpresa);
                // Convert.ToBoolean reads the stored text, such as "True", with the same rules
                // Principal is expected to apply.
                Assert.Equal(Convert.ToBoolean(ValorConfig("WL_ACT_FACT_SFE")), Principal.ActivaSFE);
                Assert.Equal(Convert.ToInt32(ValorConfig("WN_MODALIDAD")), Principal.WN_CODMODALIDAD);
                Assert.Equal(Convert.ToInt32(ValorConfig("WN_CODAMBIENTE")), Principal.WN_CODAMBIENTE);
            }
            finally
            {
                // The null-conditional operator covers a login that never opened the main window;
                // closing in finally keeps a failed assert from leaving windows open for the next
                // test.
                Principal.FPrincipal?.Close();
                if (!login.IsDisposed)
                    login.Close();
            }
        }

        [Fact]
        public void Ingreso_ContrasenaErrada_SeRechazaYNoAbrePrincipal()
        {
            // The field is static and an earlier test may have left "0001" in it; clearing it lets
            // the final assert prove the rejected login set nothing.
            Principal.idUsuarioPrincipal = "";
            Login login = Ingresa("0001", "9999");
            try
            {
                Assert.Equal("Usuario o contraseña incorrectos", login.lblMensaje.Text);
                Assert.True(login.Visible);
                // A wrong password must not create any Principal form, visible or hidden.
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is Principal);
                Assert.Equal("", Principal.idUsuarioPrincipal);
            }
            finally
            {
                login.Close();
            }
        }

        [Fact]
        public void Ingreso_ConFacturacionEnLinea_CargaCufdCuisYEmpresaDeLaSucursal()
        {
            // The old value is read first so that finally can restore it even when an assert
            // fails.
            string anterior = ValorConfig("WL_ACT_FACT_SFE");
            Login login = null;
            try
            {
                // The setting must change before signing in, because the login loads the
                // configuration.
                CambiaConfig("WL_ACT_FACT_SFE", "True");
                login = Ingresa("0001", "1234");
                Assert.Equal("", login.lblMensaje.Text);
                Assert.True(Principal.ActivaSFE);
                // Picks the expected codes: the active CUIS of branch 1 with the highest CUISID,
                // its active unexpired CUFD with the highest CUFDID, and the active company with
                // the lowest EMPRESAID.
                using (var cn = new SqlConnection(new ConexionBDCOI().Cadena()))
                using (var cmd = new SqlCommand("SELECT c.CODIGOCUIS, f.CODIGOCUFD, e.NIT FROM [COI].[SFE_CUIS] c " +
                    "JOIN [COI].[SFE_CUFD] f ON f.CUISID = c.CUISID AND f.ACTIVO AND f.FECHAVIGENCIA > LOCALTIMESTAMP " +
                    "JOIN [COI].[SFE_EMPRESA] e ON e.ACTIVO WHERE c.SUCURSALID = 1 AND c.ACTIVO ORDER BY c.CUISID DESC, f.CUFDID DESC, e.EMPRESAID LIMIT 1", cn))
                {
                    cn.Open();
                    using (var r = cmd.ExecuteReader())
                    {
                        // With no matching row the test fails here rather than on a misleading
                        // compare.
                        Assert.True(r.Read());
                        Assert.Equal(r.GetString(0), Principal.CuisDto.CodigoCuis);
                        Assert.Equal(r.GetString(1), Principal.CufdActivoDto.CodigoCufd);
                        Assert.Equal(r.GetString(2), Principal.DatosEmpresaDto.Nit);
                    }
                }
                Assert.NotEmpty(Principal.LeyendaDtos);
                // The NIT check reaches SIAT with the branch's delegated token: a known NIT is active, an unknown one refused.
                Assert.Equal(1, Principal.FPrincipal.VerificaNitSin("4537102018", true));
                Assert.Equal(4, Principal.FPrincipal.VerificaNitSin("123", true));
            }
            finally
            {
                CambiaConfig("WL_ACT_FACT_SFE", anterior);
                Principal.FPrincipal?.Close();
                if (login != null && !login.IsDisposed)
                    login.Close();
            }
        }

        /// <summary>
        /// From the program's start, as Program.Main runs it (the login inside the InactivityTimer's
        /// Application.Run): a counter sale charged in cash, the sale screen closed (Yes); the waiter's
        /// order for table 2 sent with PREPARAR, the section screen's SALIR (also after going back in),
        /// COBRAR MESAS GARZON and its Salir; VOLVER and SALIR. The charge screen (Facturar) stays hidden
        /// for the next sale and refuses its own closing; the order screen PREPARAR left hidden asks once
        /// (Yes); SALIR still closes the main window and the login, and Application.Run returns.
        /// SALIR is pressed without Ejecuta, whose DoEvents would take the loop's quit message (a timer
        /// answers its question); if the program stays open, the step timer closes the login
        /// after a while and the test fails.
        /// </summary>
        [Fact]
        public void Salir_TrasUnaVentaYLosPedidosDelGarzon_TerminaElPrograma()
        {
            // Counter sales need the print folder, the QR link, the font and the registry values
            // before the charge step.
            PreparaMostrador();
            // COBRAR MESAS GARZON is in the sales menu with separate table invoicing (FacMesaSeparada 1).
            Funciones.grabarRegedit("FacMesaSeparada", "1", Microsoft.Win32.RegistryValueKind.String);
            // The Login must exist before Application.Run, since InactivityTimer wraps it and the
            // step timer fills its boxes.
            Login.FLogin = new Login();
            Exception falla = null;
            // The flag hecho tells the step timer's second tick apart from its first; sigueAbierto
            // records that the program was still open on that second tick.
            bool hecho = false, sigueAbierto = false;
            int preguntas = 0;
            Facturar cobro = null;
            CamFacturacionMesas pedido = null;
            // A timer does not tick again while its own Tick runs: SALIR's questions are answered by another.
            var responde = new Timer { Interval = 200 };
            responde.Tick += (s, a) =>
            {
                foreach (Form pregunta in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    preguntas++;
                    // Each question counts once and is answered Yes; a question without a Yes
                    // button makes First throw inside the tick.
                    Botones(pregunta).First(b => b.Text.Replace("&", "") == "Yes").PerformClick();
                }
            };
            var paso = new Timer { Interval = 200 };
            paso.Tick += (s, a) =>
            {
                // Stopped first so no further tick starts while the long step sequence below pumps
                // messages.
                paso.Stop();
                // A second tick comes only if Application.Run has not returned 10 seconds after
                // SALIR; closing the login ends the loop and the test then fails on sigueAbierto.
                if (hecho)
                {
                    sigueAbierto = true;
                    Login.FLogin.Close();
                    return;
                }
                hecho = true;
                try
                {
                    Login.FLogin.txtUsuario.Text = "0001";
                    Login.FLogin.txtPassword.Text = "1234";
                    Login.FLogin.btnIngresar.PerformClick();
                    PulsaSinMensajes(MenuPrincipal.MPrincipal, "VENTAS");
                    PulsaSinMensajes(SubMenuVentas.SMVentas, "VENTA MOSTRADOR");
                    Facturacion venta = Facturacion.frmFacturacion;
                    PulsaSinMensajes(venta, "POLLO 1/4");
                    PulsaSinMensajes(venta, "FACTURACION");
                    cobro = Facturacion.frmFacturar;
                    Campo<TextBox>(cobro, "numero_1").Text = "7100006";
                    Campo<TextBox>(cobro, "txtRazonSocial").Text = "CLIENTE SALIR";
                    Campo<TextBox>(cobro, "numero_2").Text = "30";
                    PulsaSinMensajes(cobro, "AGREGAR");
                    // Ejecuta closes or answers Yes to the message boxes this charge opens; their
                    // text is not checked.
                    Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick());
                    // Pulsa rather than PulsaSinMensajes, so message boxes from accepting the
                    // report are tolerated.
                    Pulsa(Application.OpenForms.OfType<ReporteVenta>().Single(), "ACEPTAR");
                    // After charging, the screen is hidden and kept for the next sale, not closed.
                    Assert.False(cobro.Visible);
                    // Closing the sale screen asks a question, which Ejecuta answers Yes.
                    Pulsa(venta, "SALIR");
                    PulsaSinMensajes(SubMenuVentas.SMVentas, "COMANDAS GARZON");
                    Campo<TextBox>(CamFrmVentasComandasSeccion.camFrmVentasComandasSeccion, "txtComanda").Text = "601";
                    Campo<TextBox>(CamFrmVentasComandasSeccion.camFrmVentasComandasSeccion, "txtMesa").Text = "2";
                    PulsaSinMensajes(CamFrmVentasComandasSeccion.camFrmVentasComandasSeccion, "ATENDER");
                    pedido = Application.OpenForms.OfType<CamFacturacionMesas>().Single();
                    PulsaSinMensajes(pedido, "POLLO 1/4");
                    PulsaSinMensajes(pedido, "PREPARAR");
                    PulsaSinMensajes(CamFrmVentasComandasSeccion.camFrmVentasComandasSeccion, "SALIR");
                    PulsaSinMensajes(SubMenuVentas.SMVentas, "COMANDAS GARZON");
                    PulsaSinMensajes(CamFrmVentasComandasSeccion.camFrmVentasComandasSeccion, "SALIR");
                    // Pulsa lets this button show messages without failing the test.
                    Pulsa(SubMenuVentas.SMVentas, "COBRAR MESAS GARZON");
                    PulsaSinMensajes(Application.OpenForms.OfType<CamFrmFacturarMesa>().Single(), "Salir");
                    PulsaSinMensajes(SubMenuVentas.SMVentas, "VOLVER");
                    // The answering timer starts only now, because SALIR's questions are the ones
                    // it must count.
                    responde.Start();
                    Botones(MenuPrincipal.MPrincipal).First(b => b.Text == "SALIR").PerformClick();
                }
                catch (Exception ex)
                {
                    // The exception is kept and checked with Assert.Null once Application.Run has
                    // returned.
                    falla = ex;
                }
                // The timer is armed again as a 10-second watchdog for the program's exit.
                paso.Interval = 10000;
                paso.Start();
            };
            try
            {
                paso.Start();
                // Blocks until the login closes, either through SALIR or through the watchdog.
                Application.Run(new InactivityTimer(Login.FLogin));
                paso.Dispose();
                responde.Dispose();
                Assert.Null(falla);
                Assert.False(sigueAbierto);
                Assert.True(Principal.FPrincipal.IsDisposed);
                Assert.True(cobro.IsDisposed);
                // Exactly one question is expected: the one from the order screen that PREPARAR
                // left hidden.
                Assert.Equal(1, preguntas);
                Assert.True(pedido.IsDisposed);
            }
            finally
            {
                Cierra();
                // Table 2 keeps the order this test sent; marking it invoiced keeps that order
                // from being pending for later runs.
                Valor("UPDATE [COI].[REGISTRO_MESA] SET FACTURADO = 'true' WHERE MESA = 2");
            }
        }

        [Fact]
        public void LlenarVariablesConfig_CargaLaFilaCambiada()
        {
            string anterior = ValorConfig("WC_TITULO1");
            try
            {
                CambiaConfig("WC_TITULO1", "HELADERIA DE PRUEBA");
                // Called on a new Login without signing in; it fills Principal's static fields
                // straight from CONFIG.
                new Login().llenarVariablesConfig();
                Assert.Equal("HELADERIA DE PRUEBA", Principal.WC_TITULO1);
                // The company name is expected to follow WC_TITULO1 as well.
                Assert.Equal("HELADERIA DE PRUEBA", Principal.nombreEmpresa);
            }
            finally
            {
                // Restored in finally so other tests read the seeded title.
                CambiaConfig("WC_TITULO1", anterior);
            }
        }
    }
}
