using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonClass;
using Microsoft.Win32;
using Xunit;
using static VelleLio.Tests.Pantallas;

namespace VelleLio.Tests
{
    /// <summary>
    /// The sales-menu previews (MenuVentasVistaPrevia, MenuVentaVistaPrevia,
    /// MenuVentaVistaPreviaHeladeria) as the settings sub-menu opens them after the login: the
    /// categories of the menu in database/, a product and a combo pressed, and the sample invoice
    /// ("PRUEBA DE IMPRESION") that the printer stand-in (stubs/Impresora) keeps as a file in
    /// VELLELIO_IMPRESION.
    /// </summary>
    [Collection("Programa")]
    public class VistaPreviaTests
    {
        /// <summary>Texts of the main-menu buttons (parent "0") of the restaurant or ice-cream menu.</summary>
        private static List<string> Categorias(bool heladeria)
        {
            var categorias = new List<string>();
            using (var cn = new SqlConnection(new ConexionBDCOI().Cadena()))
            using (var cmd = new SqlCommand("[COI].[OBTIENE_TABLA_MENU_VENTAS]", cn))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Heladeria", heladeria);
                cn.Open();
                using (var rd = cmd.ExecuteReader())
                    while (rd.Read())
                        if (rd.GetString(1) == "0" && rd.GetInt32(4) == 1)
                            categorias.Add(rd.GetString(0));
            }
            return categorias;
        }

        /// <summary>
        /// Text of the PDF job (the ticket's PrintDocument, kept by the CUPS queue of
        /// stubs/Impresora) that arrived after <paramref name="antes"/>.
        /// </summary>
        private static string FacturaImpresa(HashSet<string> antes)
        {
            for (int i = 0; i < 100; i++)
            {
                foreach (string pdf in Directory.GetFiles(Impresion, "*.pdf").Where(f => !antes.Contains(f)))
                {
                    string copia = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
                    File.Copy(pdf, copia);
                    var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "-raw " + copia + " -")
                        { RedirectStandardOutput = true, UseShellExecute = false });
                    string texto = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    if (texto.Contains("PRUEBA")) return texto;
                }
                System.Threading.Thread.Sleep(200);
            }
            return "";
        }

        /// <summary>
        /// Logs in, opens the preview from the settings sub-menu, checks its categories, presses the
        /// given buttons, prints the sample invoice and returns the text of the print job.
        /// </summary>
        private static string Prueba<T>(string opcion, bool heladeria, params string[] pulsar) where T : Form
        {
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            foreach (var nombre in new[] { "codigoqr.jpg", "codigoqrYack.jpg", "imagen.jpg" })
                EnlazaQr(nombre);
            EscribeFuente();
            Registry.CurrentUser.CreateSubKey(@"Software\RalretorSrl").SetValue("TipoImpresora", "1");
            Ingresa();
            try
            {
                PulsaSinMensajes(MenuPrincipal.MPrincipal, "CONFIGURACIÓN DEL SISTEMA");
                PulsaSinMensajes(SubMenuConfiguracionSistema.SMConfiguracionSistema, opcion);
                Form vista = Application.OpenForms.OfType<T>().Single();

                List<string> categorias = Categorias(heladeria);
                Assert.NotEmpty(categorias);
                List<string> visibles = Botones(vista).Where(b => b.Visible).Select(b => b.Text).ToList();
                Assert.All(categorias, c => Assert.Contains(c, visibles));

                foreach (string texto in pulsar)
                    PulsaSinMensajes(vista, texto);

                // Every sample invoice is number 25 of the same authorization, so its digital copy
                // is the same file each time; the PDF library leaves the previous copy's stream to
                // the finalizer.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                var antes = new HashSet<string>(Directory.GetFiles(Impresion, "*.pdf"));
                PulsaSinMensajes(vista, "PRUEBA DE IMPRESION");
                vista.Close();
                return FacturaImpresa(antes);
            }
            finally
            {
                Principal.FPrincipal?.Close();
                if (!Login.FLogin.IsDisposed)
                    Login.FLogin.Close();
            }
        }

        [Fact]
        public void MenuVentasVistaPrevia_ImprimeLaFacturaDePruebaConLoPulsado()
        {
            string factura = Prueba<MenuVentasVistaPrevia>("VISTA PREVIA PRE Y POST PAGO", false, "POLLOS", "POLLO 1/4", "COMBO FAMILIAR", "POLLO 1/2");
            Assert.Contains("POLLO 1/4", factura);
            Assert.Contains("POLLO 1/2", factura);
            Assert.Contains("70.00", factura);
        }
    
        [Fact]
        public void MenuVentaVistaPrevia_ImprimeLaFacturaDePruebaConLoPulsado()
        {
            string factura = Prueba<MenuVentaVistaPrevia>("VISTA PREVIA DEL MENÚ", false, "BEBIDAS", "AGUA 500ML", "POLLOS", "COMBO FAMILIAR", "COCA COLA 500ML");
            Assert.Contains("AGUA 500ML", factura);
            Assert.Contains("COCA COLA 500ML", factura);
            Assert.Contains("13.00", factura);
        }

        [Fact]
        public void MenuVentaVistaPreviaHeladeria_ImprimeLaFacturaDePruebaConLoPulsado()
        {
            // The cup is sold by quantity (accepted with the default 1) and its flavours cost
            // nothing, so the invoice lists the cone and the cup.
            string factura = Prueba<MenuVentaVistaPreviaHeladeria>("VISTA PREVIA HELADERÍA", true, "HELADOS", "CONO DOBLE", "COPAS", "COPA 2 SABORES", "&Aceptar", "FRUTILLA");
            Assert.Contains("CONO DOBLE", factura);
            Assert.Contains("COPA 2 SABORES", factura);
            Assert.Contains("33.00", factura);
        }
    }
}
