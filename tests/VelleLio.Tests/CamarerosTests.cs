using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using CommonClass;
using VelleLio.Alratia;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>
    /// The waiter screens (Alratia) as the sales sub-menu opens them after the login: the express
    /// sale charged in cash, the refusal of an offline invoice dated before WD_CONTROLFAC, and the
    /// refusal of an on-account table charge without authorization.
    /// </summary>
    [Collection("Programa")]
    public class CamarerosTests
    {
        private static object Valor(string sql)
        {
            using (var cn = new SqlConnection(new ConexionBDCOI().Cadena()))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cn.Open();
                return cmd.ExecuteScalar();
            }
        }

        private static void CambiaConfig(string variable, string valor)
        {
            using (var cn = new SqlConnection(new ConexionBDCOI().Cadena()))
            using (var cmd = new SqlCommand("UPDATE [COI].[CONFIG] SET VALOR = @valor WHERE VARIABLE = @v", cn))
            {
                cmd.Parameters.AddWithValue("@valor", valor);
                cmd.Parameters.AddWithValue("@v", variable);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        private static T Control<T>(Control padre, string nombre) where T : Control
        {
            return (T)padre.Controls.Find(nombre, true).First();
        }

        private static Button Boton(Control padre, string texto)
        {
            return Todos(padre).OfType<Button>().First(b => b.Visible && b.Text.Replace("&", "") == texto);
        }

        private static IEnumerable<Control> Todos(Control padre)
        {
            foreach (Control c in padre.Controls)
            {
                yield return c;
                foreach (Control h in Todos(c)) yield return h;
            }
        }

        /// <summary>Clicks the button, closing (and keeping the text of) the message boxes and sale summaries it opens.</summary>
        private static List<string> Pulsa(Button boton)
        {
            var mensajes = new List<string>();
            using (var reloj = new Timer { Interval = 200 })
            {
                reloj.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" || f is ReporteVenta).ToList())
                    {
                        var campo = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                        mensajes.Add(Convert.ToString(campo?.GetValue(f)));
                        f.Close();
                    }
                };
                reloj.Start();
                boton.PerformClick();
                for (int i = 0; i < 5; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
            }
            return mensajes;
        }

        private static void Ingresa()
        {
            Login.FLogin = new Login();
            Login.FLogin.Show();
            Login.FLogin.txtUsuario.Text = "0001";
            Login.FLogin.txtPassword.Text = "1234";
            Login.FLogin.btnIngresar.PerformClick();
            Application.DoEvents();
            Pulsa(Boton(MenuPrincipal.MPrincipal, "VENTAS"));
        }

        private static void Sale()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.IsMdiChild).ToList())
                f.Dispose();
            Principal.FPrincipal?.Close();
            if (!Login.FLogin.IsDisposed)
                Login.FLogin.Close();
        }

        /// <summary>A quarter chicken sold from the express sale and charged in cash; the messages of ACEPTAR.</summary>
        private static List<string> VentaExpressEnEfectivo()
        {
            Pulsa(Boton(SubMenuVentas.SMVentas, "VENTA EXPRESS"));
            Form venta = Application.OpenForms.OfType<CamFacturacionExpress>().Single();
            Pulsa(Boton(venta, "POLLO 1/4"));
            Pulsa(Boton(venta, "FACTURACION"));
            Form cobro = Application.OpenForms.OfType<CamFacturarExpress>().Single();
            Pulsa(Control<Button>(cobro, "ButtonEfectivo"));
            Pulsa(Control<Button>(cobro, "buttonAgregar"));
            Control<TextBox>(cobro, "numero_4").Text = "4455667";
            Control<TextBox>(cobro, "txtRazonSocial").Text = "PEREZ";
            return Pulsa(Control<Button>(cobro, "buttonAceptar"));
        }

        [Fact]
        public void VentaExpress_CobradaEnEfectivo_GrabaSuFactura()
        {
            int antes = Convert.ToInt32(Valor("SELECT coalesce(max(ID_FACTUR), 0) FROM [COI].[FACTUR]"));
            Ingresa();
            try
            {
                VentaExpressEnEfectivo();

                Assert.Equal(1, Convert.ToInt32(Valor("SELECT count(*) FROM [COI].[FACTUR] WHERE ID_FACTUR > " + antes)));
                Assert.Equal("4455667", Valor("SELECT NIT FROM [COI].[FACTUR] WHERE ID_FACTUR > " + antes));
                Assert.Equal(25m, Convert.ToDecimal(Valor("SELECT EFECTIVO FROM [COI].[FACTUR] WHERE ID_FACTUR > " + antes)));
                Assert.Equal("P001", Valor("SELECT COD_PRODUCTO FROM [COI].[FACTUR_DETALLE] WHERE ID_FACTUR > " + antes));
            }
            finally
            {
                Sale();
            }
        }

        [Fact]
        public void VentaExpress_SinConexionConFechaAnteriorAlControl_NoSeFactura()
        {
            string sfe = Convert.ToString(Valor("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = 'WL_ACT_FACT_SFE'"));
            CambiaConfig("WL_ACT_FACT_SFE", "True");
            try
            {
                Ingresa();
                int antes = Convert.ToInt32(Valor("SELECT coalesce(max(FACTURACABECERAID), 0) FROM [COI].[SFE_FACTURACABECERA]"));
                Principal.WD_CONTROLFAC = DateTime.Today.AddDays(1);
                // SIAT's clock gives no answer, so the invoice would be issued offline.
                Principal.ListaRequestDto = null;

                List<string> mensajes = VentaExpressEnEfectivo();

                Assert.Contains(mensajes, m => m.StartsWith("No se puede emitir la factura con una fecha anterior a"));
                Assert.Equal(0, Convert.ToInt32(Valor("SELECT count(*) FROM [COI].[SFE_FACTURACABECERA] WHERE FACTURACABECERAID > " + antes)));
            }
            finally
            {
                CambiaConfig("WL_ACT_FACT_SFE", sfe);
                Sale();
            }
        }

        [Fact]
        public void CobroMesaACuenta_SinAutorizacion_SeRechaza()
        {
            CambiaConfig("WL_FAC_PASS_CXC", "True");
            try
            {
                Ingresa();
                Pulsa(Boton(SubMenuVentas.SMVentas, "COBRAR MESAS GARZON"));
                CamFrmFacturarMesa cobro = Application.OpenForms.OfType<CamFrmFacturarMesa>().Single();
                Pulsa(Control<Button>(cobro, "btnPersonal"));
                Form autoriza = Application.OpenForms.OfType<CamAutorizaFacCxc>().Single();
                Control<TextBox>(autoriza, "txtPass").Text = "9999";
                List<string> mensajes = Pulsa(Control<Button>(autoriza, "btnAceptar"));

                Assert.Contains("Contraseña incorrecta.", mensajes);
                Assert.False(cobro.Enabled);
                Assert.Empty(Application.OpenForms.OfType<CuentasporCobrarMesas>());
            }
            finally
            {
                CambiaConfig("WL_FAC_PASS_CXC", "False");
                Sale();
            }
        }
    }
}
