using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonClass;
using Microsoft.Win32;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>
    /// What the screen tests share: the buttons and boxes of a window, pressing them while the
    /// message boxes they open are closed, reading the database, the cashier's login and logout,
    /// and the files, registry and print jobs of a printed invoice.
    /// </summary>
    internal static class Pantallas
    {
        /// <summary>Folder where the printer stand-in (stubs/Impresora) keeps the print jobs.</summary>
        internal static readonly string Impresion = Environment.GetEnvironmentVariable("VELLELIO_IMPRESION") ?? "/tmp/vellelio-impresion";

        /// <summary>Every button inside <paramref name="padre"/>, at any depth.</summary>
        internal static IEnumerable<Button> Botones(Control padre)
        {
            foreach (Control c in padre.Controls)
            {
                if (c is Button b) yield return b;
                foreach (Button h in Botones(c)) yield return h;
            }
        }

        /// <summary>The one control of that name inside <paramref name="padre"/>, at any depth.</summary>
        internal static T Campo<T>(Control padre, string nombre) where T : Control => (T)padre.Controls.Find(nombre, true).Single();

        /// <summary>
        /// Runs the action, closing (and collecting the text of) every message box it opens. A
        /// question (closing the sale: "¿Esta seguro que desea salir?") is answered Yes, unless
        /// <paramref name="responde"/> is false; a modal dialog it opens is handed once to <paramref name="modal"/>.
        /// </summary>
        internal static List<string> Ejecuta(Action accion, Action<Form> modal = null, bool responde = true)
        {
            var mensajes = new List<string>();
            var vistos = new HashSet<Form>();
            using (var reloj = new Timer { Interval = 200 })
            {
                reloj.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        var campo = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                        mensajes.Add(Convert.ToString(campo?.GetValue(f)));
                        Button si = responde ? Botones(f).FirstOrDefault(b => b.Text.Replace("&", "") == "Yes") : null;
                        if (si != null) si.PerformClick(); else f.Close();
                    }
                    if (modal != null)
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.GetType().Name != "MessageBoxForm").ToList())
                            if (vistos.Add(f)) modal(f);
                };
                reloj.Start();
                accion();
                Application.DoEvents();
            }
            return mensajes;
        }

        /// <summary>Presses the visible, enabled button with that text (see <see cref="Ejecuta"/>); returns the messages shown.</summary>
        internal static List<string> Pulsa(Control vista, string texto, Action<Form> modal = null) =>
            Ejecuta(() => Botones(vista).First(b => b.Visible && b.Enabled && b.Text == texto).PerformClick(), modal);

        /// <summary>Presses the button as <see cref="Pulsa"/> does; a message box it opens fails the test.</summary>
        internal static void PulsaSinMensajes(Control vista, string texto) => Assert.Empty(Pulsa(vista, texto));

        /// <summary>The first value of the SQL's answer (or null); also runs updates.</summary>
        internal static object Valor(string sql)
        {
            using (var cn = new SqlConnection(new ConexionBDCOI().Cadena()))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>The SQL's rows, values trimmed and joined by spaces, rows joined by ";".</summary>
        internal static string Filas(string sql)
        {
            var filas = new List<string>();
            using (var cn = new SqlConnection(new ConexionBDCOI().Cadena()))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cn.Open();
                using (var rd = cmd.ExecuteReader())
                    while (rd.Read())
                        filas.Add(string.Join(" ", Enumerable.Range(0, rd.FieldCount).Select(i => Convert.ToString(rd.GetValue(i), System.Globalization.CultureInfo.InvariantCulture).Trim())));
            }
            return string.Join(";", filas);
        }

        /// <summary>Sets the [COI].[CONFIG] row of that variable.</summary>
        internal static void CambiaConfig(string variable, string valor)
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

        /// <summary>The newest invoice's ID_FACTUR (0 when there is none).</summary>
        internal static int UltimaFactura() => Convert.ToInt32(Valor("SELECT COALESCE(MAX(ID_FACTUR), 0) FROM [COI].[FACTUR]"));

        /// <summary>
        /// Opens a new Login and signs in (as cashier 0001 unless told); returns the Login. The
        /// cashier's open enablement is dated now, as the sales refuse one of an earlier day.
        /// </summary>
        internal static Login Ingresa(string usuario = "0001", string pass = "1234")
        {
            using (var cn = new SqlConnection(new ConexionBDCOI().Cadena()))
            using (var cmd = new SqlCommand("UPDATE coi.sfe_cajero SET fechahora = LOCALTIMESTAMP WHERE codusuariocajero = @u AND NOT cerrado", cn))
            {
                cmd.Parameters.AddWithValue("@u", usuario);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            Login.FLogin = new Login();
            Login.FLogin.Show();
            Login.FLogin.txtUsuario.Text = usuario;
            Login.FLogin.txtPassword.Text = pass;
            Login.FLogin.btnIngresar.PerformClick();
            Application.DoEvents();
            return Login.FLogin;
        }

        /// <summary>
        /// Closes the main window (answering its questions), disposes what stays open (a sale screen
        /// whose closing was refused keeps the main window open: the test ends it) and closes the login.
        /// </summary>
        internal static void Cierra()
        {
            Ejecuta(() => Principal.FPrincipal?.Close());
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is Login)).Reverse().ToList())
                f.Dispose();
            if (!Login.FLogin.IsDisposed)
                Login.FLogin.Close();
        }

        /// <summary>
        /// The invoice writes its QR code as c:\xmlpos\codigoqr.jpg and reads it back as
        /// C:\xmlpos\...; on Linux both are names in the working directory, linked here as Windows
        /// would find them (as in CommonClassTests).
        /// </summary>
        internal static void EnlazaQr(string nombre = "codigoqr.jpg")
        {
            if (!File.Exists("C:\\xmlpos\\" + nombre))
                System.Diagnostics.Process.Start("ln", "-sf 'c:\\xmlpos\\" + nombre + "' 'C:\\xmlpos\\" + nombre + "'").WaitForExit();
        }

        /// <summary>
        /// The invoice copy (Facturar.generaCopiaDigital) reads its font as ./lucon.ttf, from the
        /// program's folder where it is installed.
        /// </summary>
        internal static void EscribeFuente()
        {
            if (!File.Exists("lucon.ttf"))
                File.WriteAllBytes("lucon.ttf", RecursoNew.lucon);
        }

        /// <summary>
        /// What the counter sale prints with: jobs to <see cref="Impresion"/>, the QR link (unless
        /// <paramref name="enlazaQr"/> is false), the font and the PDF printer at the counter in the registry.
        /// </summary>
        internal static void PreparaMostrador(bool enlazaQr = true)
        {
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            if (enlazaQr) EnlazaQr();
            EscribeFuente();
            RegistryKey clave = Registry.CurrentUser.CreateSubKey(@"Software\RalretorSrl");
            clave.SetValue("TipoImpresora", "1");
            clave.SetValue("Mostrador", "1");
        }

        /// <summary>The print jobs there are now, to tell the new ones by.</summary>
        internal static HashSet<string> Impresos() =>
            new HashSet<string>(Directory.Exists(Impresion) ? Directory.GetFiles(Impresion) : new string[0]);

        /// <summary>
        /// Text of the first print job not in <paramref name="antes"/> that holds <paramref name="marca"/>:
        /// a PDF (printed page) read with pdftotext, or a .prn (raw ticket) as it was sent.
        /// </summary>
        internal static string Impreso(HashSet<string> antes, string marca)
        {
            for (int i = 0; i < 100; i++)
            {
                foreach (string trabajo in Directory.GetFiles(Impresion).Where(f => !antes.Contains(f)))
                {
                    string texto = File.ReadAllText(trabajo);
                    if (trabajo.EndsWith(".pdf"))
                        texto = Pdf(trabajo);
                    if (texto.Contains(marca)) return texto;
                }
                System.Threading.Thread.Sleep(200);
            }
            return "";
        }

        /// <summary>Text of the first PDF job not in <paramref name="antes"/> that holds <paramref name="marca"/>.</summary>
        internal static string ImpresoPdf(HashSet<string> antes, string marca)
        {
            for (int i = 0; i < 100; i++)
            {
                foreach (string pdf in Directory.GetFiles(Impresion, "*.pdf").Where(f => !antes.Contains(f)))
                {
                    string texto = Pdf(pdf);
                    if (texto.Contains(marca)) return texto;
                }
                System.Threading.Thread.Sleep(200);
            }
            return "";
        }

        /// <summary>The text of a PDF, as pdftotext -raw gives it.</summary>
        private static string Pdf(string archivo)
        {
            var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "-raw '" + archivo + "' -")
                { RedirectStandardOutput = true, UseShellExecute = false });
            string texto = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return texto;
        }

        /// <summary>The SIAT stand-in's answer to the status request for <paramref name="cuf"/>.</summary>
        internal static string EstadoEnSiat(string cuf)
        {
            using (var web = new System.Net.WebClient())
            {
                web.Headers[System.Net.HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                return web.UploadString("http://127.0.0.1:18085/ServicioFacturacionCompraVenta",
                    "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                    "<verificacionEstadoFactura xmlns=\"https://siat.impuestos.gob.bo/\"><SolicitudServicioVerificacionEstadoFactura>" +
                    "<cuf>" + cuf + "</cuf></SolicitudServicioVerificacionEstadoFactura></verificacionEstadoFactura></soap:Body></soap:Envelope>");
            }
        }
    }
}
