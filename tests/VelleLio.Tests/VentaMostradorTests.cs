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
    /// The counter sale as the cashier runs it: VENTAS → VENTA MOSTRADOR (Facturacion), two products
    /// of the menu of database/50_ventas.sql, a quantity changed, FACTURACION (Facturar), cash and
    /// FACTURAR. The invoice is read back from [COI].[FACTUR] and from the print job that the
    /// printer stand-in (stubs/Impresora) keeps in VELLELIO_IMPRESION.
    /// </summary>
    [Collection("Programa")]
    public class VentaMostradorTests
    {
        private static readonly string Impresion = Environment.GetEnvironmentVariable("VELLELIO_IMPRESION") ?? "/tmp/vellelio-impresion";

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
                        // A question (closing the sale: "¿Esta seguro que desea salir?") is answered Yes.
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

        private static void Pulsa(Control vista, string texto)
        {
            Assert.Empty(Ejecuta(() => Botones(vista).First(b => b.Visible && b.Enabled && b.Text == texto).PerformClick()));
        }

        private static object Valor(string sql)
        {
            using (var cn = new SqlConnection(new ConexionBDCOI().Cadena()))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cn.Open();
                return cmd.ExecuteScalar();
            }
        }

        private static string Filas(string sql)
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

        private static T Campo<T>(Control padre, string nombre) where T : Control => (T)padre.Controls.Find(nombre, true).Single();

        private static int UltimaFactura() => Convert.ToInt32(Valor("SELECT COALESCE(MAX(ID_FACTUR), 0) FROM [COI].[FACTUR]"));

        /// <summary>Text of the first PDF job after <paramref name="antes"/> that holds <paramref name="marca"/>.</summary>
        private static string Impreso(HashSet<string> antes, string marca)
        {
            for (int i = 0; i < 100; i++)
            {
                foreach (string pdf in Directory.GetFiles(Impresion, "*.pdf").Where(f => !antes.Contains(f)))
                {
                    var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "-raw '" + pdf + "' -")
                        { RedirectStandardOutput = true, UseShellExecute = false });
                    string texto = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    if (texto.Contains(marca)) return texto;
                }
                System.Threading.Thread.Sleep(200);
            }
            return "";
        }

        /// <summary>
        /// Logs in, sells a POLLO 1/4 and two COCA COLA 500ML (41.00 Bs) at the counter, pays
        /// <paramref name="efectivo"/> Bs cash for the customer <paramref name="nombre"/> and presses
        /// FACTURAR. Returns the messages shown while charging.
        /// </summary>
        private static List<string> VendeAlContado(string efectivo, string nombre, string nit)
        {
            Facturar cobro = AbreCobro(nombre, nit);
            Campo<TextBox>(cobro, "numero_2").Text = efectivo;
            Pulsa(cobro, "AGREGAR");
            return Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick());
        }

        /// <summary>
        /// Logs in, sells a POLLO 1/4 and two COCA COLA 500ML (41.00 Bs) at the counter and opens
        /// the charge (Facturar) for the customer <paramref name="nombre"/>. Each test has a NIT of
        /// its own: once a NIT is known, the charge takes the name saved for it.
        /// </summary>
        private static Facturar AbreCobro(string nombre, string nit)
        {
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            // The invoice writes its QR code as c:\xmlpos\codigoqr.jpg and reads it back as
            // C:\xmlpos\...; on Linux both are names in the working directory, linked as Windows
            // would find them (as in CommonClassTests).
            if (!File.Exists("C:\\xmlpos\\codigoqr.jpg"))
                System.Diagnostics.Process.Start("ln", "-sf 'c:\\xmlpos\\codigoqr.jpg' 'C:\\xmlpos\\codigoqr.jpg'").WaitForExit();
            if (!File.Exists("lucon.ttf"))
                File.WriteAllBytes("lucon.ttf", RecursoNew.lucon);
            RegistryKey clave = Registry.CurrentUser.CreateSubKey(@"Software\RalretorSrl");
            clave.SetValue("TipoImpresora", "1");
            clave.SetValue("Mostrador", "1");

            Login.FLogin = new Login();
            Login.FLogin.Show();
            Login.FLogin.txtUsuario.Text = "0001";
            Login.FLogin.txtPassword.Text = "1234";
            Login.FLogin.btnIngresar.PerformClick();
            Application.DoEvents();

            Pulsa(MenuPrincipal.MPrincipal, "VENTAS");
            Pulsa(SubMenuVentas.SMVentas, "VENTA MOSTRADOR");
            Facturacion venta = Facturacion.frmFacturacion;
            Pulsa(venta, "POLLO 1/4");
            Pulsa(venta, "BEBIDAS");
            Pulsa(venta, "COCA COLA 500ML");
            Pulsa(venta, "CAMBIAR CANTIDAD");
            Facturacion.frmCalculadora.txtnumeros.Text = "2";
            Pulsa(Facturacion.frmCalculadora, "ACEPTAR");
            Assert.Equal("41.00", Campo<Label>(venta, "Bs").Text);

            Pulsa(venta, "FACTURACION");
            Facturar cobro = Facturacion.frmFacturar;
            Campo<TextBox>(cobro, "numero_1").Text = nit;
            Campo<TextBox>(cobro, "txtRazonSocial").Text = nombre;
            return cobro;
        }

        private static void Cierra()
        {
            Ejecuta(() => Principal.FPrincipal?.Close());
            // A sale screen whose closing was refused keeps the main window open: the test ends it.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is Login)).Reverse().ToList())
                f.Dispose();
            if (!Login.FLogin.IsDisposed)
                Login.FLogin.Close();
        }

        [Fact]
        public void VentaAlContado_GuardaLaFacturaConSuDetalleYLaImprimeConElTotalEnLetras()
        {
            int anterior = UltimaFactura();
            var antes = new HashSet<string>(Directory.Exists(Impresion) ? Directory.GetFiles(Impresion, "*.pdf") : new string[0]);
            try
            {
                VendeAlContado("50", "CLIENTE MOSTRADOR", "7100001");
                int id = UltimaFactura();
                Assert.True(id > anterior);
                Assert.Equal("41.00 50.00 9.00 7100001 CLIENTE MOSTRADOR",
                    Filas("SELECT TOTAL, EFECTIVO, CAMBIO, NIT, NOMBRE FROM [COI].[FACTUR] WHERE ID_FACTUR = " + id));
                Assert.Equal("P001 1.0000 25.0000;B001 2.0000 16.0000",
                    Filas("SELECT COD_PRODUCTO, CANTIDAD, COBRADO FROM [COI].[FACTUR_DETALLE] WHERE ID_FACTUR = " + id + " ORDER BY LINEA"));

                string factura = Impreso(antes, "CLIENTE MOSTRADOR");
                Assert.Contains("41.00", factura);
                Assert.Contains("CUARENTA", factura);
                Assert.Contains("UNO 00/100 BOLIVIANOS", factura.Replace("\n", " "));
            }
            finally
            {
                Cierra();
            }
        }

        [Fact]
        public void VentaAlContado_ConFacturacionEnLinea_LlegaAlSiatYGuardaElCuf()
        {
            string anterior = Convert.ToString(Valor("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = 'WL_ACT_FACT_SFE'"));
            try
            {
                Valor("UPDATE [COI].[CONFIG] SET VALOR = 'True' WHERE VARIABLE = 'WL_ACT_FACT_SFE'");
                List<string> mensajes = VendeAlContado("50", "CLIENTE EN LINEA", "7100002");
                Assert.True(Principal.ActivaSFE);
                // The SFE invoice keeps the CUF and, once the stand-in received it, its reception code.
                string[] factura = Filas("SELECT CUF, ENVIADOSIN, CODIGORECEPCION, MONTOTOTAL, NUMEROFACTURA, NUMAUTORIZACION FROM [COI].[SFE_FACTURACABECERA] " +
                    "WHERE NOMBRERAZONSOCIAL = 'CLIENTE EN LINEA' ORDER BY FACTURACABECERAID DESC LIMIT 1").Split(' ');
                Assert.True(factura[0] != "", string.Join(" | ", mensajes));
                Assert.Equal("True", factura[1]);
                Assert.NotEqual("", factura[2]);
                Assert.Equal(41m, Convert.ToDecimal(factura[3], System.Globalization.CultureInfo.InvariantCulture));
                // Its number is used up: the next invoice of the authorization takes the following one.
                Assert.Equal(factura[4], Convert.ToString(Valor("SELECT ULTIMA_FACTURA FROM [COI].[DOSIFICACION] WHERE NUM_AUTORIZACION = '" + factura[5] + "'")));

                // The stand-in's status operation knows the CUF under the same reception code.
                using (var web = new System.Net.WebClient())
                {
                    web.Headers[System.Net.HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                    string estado = web.UploadString("http://127.0.0.1:18085/ServicioFacturacionCompraVenta",
                        "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                        "<verificacionEstadoFactura xmlns=\"https://siat.impuestos.gob.bo/\"><SolicitudServicioVerificacionEstadoFactura>" +
                        "<cuf>" + factura[0] + "</cuf></SolicitudServicioVerificacionEstadoFactura></verificacionEstadoFactura></soap:Body></soap:Envelope>");
                    Assert.Contains("<codigoRecepcion>" + factura[2] + "</codigoRecepcion>", estado);
                }
            }
            finally
            {
                Cierra();
                Valor("UPDATE [COI].[CONFIG] SET VALOR = '" + anterior + "' WHERE VARIABLE = 'WL_ACT_FACT_SFE'");
            }
        }

        [Fact]
        public void VentaAlContado_ConEfectivoInsuficiente_SeRechazaYNoSeGuarda()
        {
            int anterior = UltimaFactura();
            try
            {
                List<string> mensajes = VendeAlContado("20", "CLIENTE CORTO", "7100003");
                Assert.Contains("Introduzca Toda la Información Necesaria", mensajes);
                Assert.Equal(anterior, UltimaFactura());
                Assert.False(Facturar.VentaConcluida);

                // The cashier cancels the charge.
                Pulsa(Facturacion.frmFacturar, "CANCELAR");
            }
            finally
            {
                Cierra();
            }
        }

        [Fact]
        public void VentaMixta_EfectivoYTarjeta_LaTarjetaCubreElSaldoYSeGuardanAmbos()
        {
            try
            {
                Facturar cobro = AbreCobro("CLIENTE MIXTO", "7100004");
                Campo<TextBox>(cobro, "numero_2").Text = "20";
                Pulsa(cobro, "AGREGAR");
                // The card takes the balance that the cash left.
                Pulsa(cobro, "TARJETA");
                Assert.Equal("21.00", Campo<TextBox>(cobro, "numero_2").Text);
                Pulsa(cobro, "AGREGAR");
                Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick());
                Assert.Equal("41.00 20.00 21.00 0.00",
                    Filas("SELECT TOTAL, EFECTIVO, TARJETA, CAMBIO FROM [COI].[FACTUR] WHERE NOMBRE = 'CLIENTE MIXTO' ORDER BY ID_FACTUR DESC LIMIT 1"));
            }
            finally
            {
                Cierra();
            }
        }

        [Fact]
        public void VentaEnDolares_CobraAlCambioDelDiaYDaElCambioEnBolivianos()
        {
            try
            {
                Facturar cobro = AbreCobro("CLIENTE DOLARES", "7100005");
                Pulsa(cobro, "Bs / $us");
                Campo<TextBox>(cobro, "numero_3").Text = "10";
                Pulsa(cobro, "AGREGAR");
                Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick());
                // 10 $us at the selling rate of database/50_ventas.sql (6.96) are 69.60 Bs.
                Assert.Equal("41.00 69.60 28.60 True",
                    Filas("SELECT TOTAL, EFECTIVO, CAMBIO, MONEDA FROM [COI].[FACTUR] WHERE NOMBRE = 'CLIENTE DOLARES' ORDER BY ID_FACTUR DESC LIMIT 1"));
            }
            finally
            {
                Cierra();
            }
        }
    }
}
