using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using CommonClass;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>
    /// Refusals of the counter-sale option dialogs (issue 11), opened as Facturacion/Facturar open
    /// them, with the data of database/55_opciones.sql (account C001 500 Bs, shift-manager and
    /// reprint passwords 1234).
    /// </summary>
    [Collection("Programa")]
    public class OpcionesVentaTests
    {
        private static IEnumerable<Button> Botones(Control padre)
        {
            foreach (Control c in padre.Controls)
            {
                if (c is Button b) yield return b;
                foreach (Button h in Botones(c)) yield return h;
            }
        }

        /// <summary>Runs the action, closing (and collecting the text of) every message box it opens.</summary>
        private static List<string> Ejecuta(Action accion)
        {
            var mensajes = new List<string>();
            using (var reloj = new Timer { Interval = 200 })
            {
                reloj.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        var campo = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                        mensajes.Add(Convert.ToString(campo?.GetValue(f)));
                        Button si = Botones(f).FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                        if (si != null) si.PerformClick(); else f.Close();
                    }
                };
                reloj.Start();
                accion();
                Application.DoEvents();
            }
            return mensajes;
        }

        private static List<string> Pulsa(Form dialogo, string texto) =>
            Ejecuta(() => Botones(dialogo).First(b => b.Text == texto).PerformClick());

        private static T Campo<T>(Control padre, string nombre) where T : Control => (T)padre.Controls.Find(nombre, true).Single();

        private static int Cuenta(string sql)
        {
            using (var cn = new SqlConnection(new ConexionBDCOI().Cadena()))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cn.Open();
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// <summary>Logs in as cashier 0001, runs the check on the open dialog and closes everything.</summary>
        private static void ConSesion(Func<Form> abre, Action<Form> prueba)
        {
            Login.FLogin = new Login();
            Login.FLogin.Show();
            Login.FLogin.txtUsuario.Text = "0001";
            Login.FLogin.txtPassword.Text = "1234";
            Login.FLogin.btnIngresar.PerformClick();
            Application.DoEvents();
            Form dialogo = null;
            try
            {
                dialogo = abre();
                dialogo.Show();
                Application.DoEvents();
                prueba(dialogo);
            }
            finally
            {
                if (dialogo != null && !dialogo.IsDisposed) dialogo.Dispose();
                Ejecuta(() => Principal.FPrincipal?.Close());
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is Login)).Reverse().ToList())
                    f.Dispose();
                if (!Login.FLogin.IsDisposed)
                    Login.FLogin.Close();
            }
        }

        [Fact]
        public void ReimpresionConContrasenaErrada_SeRechaza()
        {
            ConSesion(() => new PassReimpresionFactura(), d =>
            {
                Campo<TextBox>(d, "txtPass").Text = "9999";
                Assert.Contains("Contraseña incorrecta.", Pulsa(d, "ACEPTAR"));
                Assert.False(PassReimpresionFactura.frmPassReimpresionFactura.passFacturaCorrecto);
                Assert.True(d.Visible);
            });
        }

        [Fact]
        public void CortesiaConContrasenaErradaDelJefeDeTurno_SeRechazaYNoSeRegistra()
        {
            int antes = Cuenta("SELECT COUNT(*) FROM [COI].[CORTESIA]");
            var productos = new DataTable();
            productos.Columns.Add("ARTICULO");
            productos.Columns.Add("CANTIDAD");
            productos.Rows.Add("P001 - POLLO 1/4", "1");
            ConSesion(() => new PasswordJefeTurnoCortesias { dgvProdCortesia = productos, registroventa = true }, d =>
            {
                Campo<TextBox>(d, "txtPass").Text = "9999";
                Assert.Contains("Contraseña del jefe de turno incorrecta.", Pulsa(d, "ACEPTAR"));
                Assert.True(d.Visible);
            });
            Assert.Equal(antes, Cuenta("SELECT COUNT(*) FROM [COI].[CORTESIA]"));
        }

        [Fact]
        public void AnulacionDeFacturaInexistente_SeRechaza()
        {
            ConSesion(() => new AnulacionFactura(), d =>
            {
                Campo<TextBox>(d, "txtFactura").Text = "999999";
                Campo<TextBox>(d, "txtMotivo").Text = "PRUEBA";
                Assert.Contains("No existe la factura 999999 en su turno o ya está anulada.", Pulsa(d, "ANULAR"));
                Assert.True(d.Visible);
            });
        }

        [Fact]
        public void CargoACuentaSinSaldoSuficiente_SeRechaza()
        {
            CuentasporCobrar cxc = null;
            ConSesion(() => cxc = new CuentasporCobrar { PrecioProductos = 600 }, d =>
            {
                cxc.Monto.Text = "600";
                Campo<TextBox>(d, "txtCodigo").Text = "C001";
                Assert.Empty(Pulsa(d, "BUSCAR"));
                Assert.Contains("no cubre el monto de la venta", string.Join("|", Pulsa(d, "ACEPTAR")));
                Assert.False(cxc.pasa);
                Assert.True(d.Visible);
            });
        }
    }
}
