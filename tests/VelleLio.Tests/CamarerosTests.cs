using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CommonClass;
using VelleLio.Alratia;
using Xunit;
using static VelleLio.Tests.Pantallas;

namespace VelleLio.Tests
{
    /// <summary>
    /// The waiter screens (Alratia) as the sales sub-menu opens them after the login: the express
    /// sale charged in cash and by card, a table's order sent from the section screen and printed
    /// for the kitchen, that table charged (electronic invoice) or put on a staff account, and the
    /// refusals of an offline invoice dated before WD_CONTROLFAC and of an unauthorized account charge.
    /// </summary>
    [Collection("Programa")]
    public class CamarerosTests
    {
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

        /// <summary>The text of the print job (raw ticket or PDF) that appeared after <paramref name="antes"/> and holds <paramref name="texto"/>.</summary>
        private static string Impreso(HashSet<string> antes, string texto)
        {
            for (int i = 0; i < 50; i++)
            {
                foreach (string f in System.IO.Directory.GetFiles(Impresion).Where(f => !antes.Contains(f)))
                {
                    string t = f.EndsWith(".pdf") ? Pdf(f) : System.Text.Encoding.GetEncoding(1252).GetString(System.IO.File.ReadAllBytes(f));
                    if (t.Contains(texto))
                        return t;
                }
                System.Threading.Thread.Sleep(200);
            }
            return "";
        }

        private static string Pdf(string archivo)
        {
            var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "-layout \"" + archivo + "\" -")
                { RedirectStandardOutput = true, UseShellExecute = false });
            string texto = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return texto;
        }

        private static void Ingresa()
        {
            // COBRAR MESAS GARZON is in the sales menu with separate table invoicing (FacMesaSeparada 1).
            Funciones.grabarRegedit("FacMesaSeparada", "1", Microsoft.Win32.RegistryValueKind.String);
            Pantallas.Ingresa();
            Pulsa(Boton(MenuPrincipal.MPrincipal, "VENTAS"));
        }

        private static void Sale()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.IsMdiChild).ToList())
                f.Dispose();
            Ejecuta(() => Principal.FPrincipal?.Close(), responde: false);
            if (!Login.FLogin.IsDisposed)
                Login.FLogin.Close();
        }

        /// <summary>Sets WL_COMANDA and WL_IMP_COMANDAP (the order ticket, on the main printer); returns the values they had.</summary>
        private static string[] Comanda(string comanda, string principal)
        {
            string[] antes = { Convert.ToString(Valor("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = 'WL_COMANDA'")),
                               Convert.ToString(Valor("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = 'WL_IMP_COMANDAP'")) };
            CambiaConfig("WL_COMANDA", comanda);
            CambiaConfig("WL_IMP_COMANDAP", principal);
            return antes;
        }

        /// <summary>A quarter chicken sold from the express sale; its payment screen.</summary>
        private static Form CobroExpress()
        {
            Pulsa(Boton(SubMenuVentas.SMVentas, "VENTA EXPRESS"));
            Form venta = Application.OpenForms.OfType<CamFacturacionExpress>().Single();
            Pulsa(Boton(venta, "POLLO 1/4"));
            Pulsa(Boton(venta, "FACTURACION"));
            return Application.OpenForms.OfType<CamFacturarExpress>().Single();
        }

        /// <summary>The express sale charged in cash; the messages of ACEPTAR.</summary>
        private static List<string> VentaExpressEnEfectivo()
        {
            Form cobro = CobroExpress();
            Pulsa(Control<Button>(cobro, "ButtonEfectivo"));
            Pulsa(Control<Button>(cobro, "buttonAgregar"));
            Control<TextBox>(cobro, "numero_4").Text = "4455667";
            Control<TextBox>(cobro, "txtRazonSocial").Text = "PEREZ";
            return Pulsa(Control<Button>(cobro, "buttonAceptar"));
        }

        [Fact]
        public void VentaExpress_CobradaEnEfectivo_GrabaEImprimeSuFactura()
        {
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            var impresos = new HashSet<string>(System.IO.Directory.GetFiles(Impresion));
            int antes = Convert.ToInt32(Valor("SELECT coalesce(max(ID_FACTUR), 0) FROM [COI].[FACTUR]"));
            Ingresa();
            try
            {
                VentaExpressEnEfectivo();

                string condicion = " FROM [COI].[FACTUR] WHERE ID_FACTUR > " + antes + " AND NIT = '4455667'";
                Assert.Equal(1, Convert.ToInt32(Valor("SELECT count(*)" + condicion)));
                Assert.Equal(25m, Convert.ToDecimal(Valor("SELECT EFECTIVO" + condicion)));
                Assert.Equal("P001", Valor("SELECT COD_PRODUCTO FROM [COI].[FACTUR_DETALLE] WHERE ID_FACTUR = (SELECT ID_FACTUR" + condicion + ")"));
                string factura = Impreso(impresos, "4455667");
                Assert.Contains("POLLO", factura);
                Assert.Matches(@"Efectivo:\s+Bs\s+Bs25\.00", factura);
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

        /// <summary>Electronic invoicing on, sheet printer (TipoImpresora 0).</summary>
        [Fact]
        public void VentaExpress_EnLineaEnImpresoraDeHoja_GuardaSuFacturaElectronica()
        {
            string sfe = Convert.ToString(Valor("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = 'WL_ACT_FACT_SFE'"));
            string impresora = Funciones.leerRegedit("TipoImpresora");
            CambiaConfig("WL_ACT_FACT_SFE", "True");
            Funciones.grabarRegedit("TipoImpresora", "0", Microsoft.Win32.RegistryValueKind.String);
            EnlazaQr();
            try
            {
                Ingresa();
                int antes = Convert.ToInt32(Valor("SELECT coalesce(max(FACTURACABECERAID), 0) FROM [COI].[SFE_FACTURACABECERA]"));
                List<string> mensajes = VentaExpressEnEfectivo();
                Assert.True(CamFacturarExpress.VentaConcluida, string.Join(" | ", mensajes));
                Assert.Equal("25.00", Filas("SELECT MONTOTOTAL FROM [COI].[SFE_FACTURACABECERA] WHERE FACTURACABECERAID > " + antes));
            }
            finally
            {
                CambiaConfig("WL_ACT_FACT_SFE", sfe);
                Funciones.grabarRegedit("TipoImpresora", impresora, Microsoft.Win32.RegistryValueKind.String);
                Sale();
            }
        }

        [Fact]
        public void VentaExpress_CobradaConTarjeta_GrabaEImprimeSuFactura()
        {
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            var antes = new HashSet<string>(System.IO.Directory.GetFiles(Impresion));
            int anterior = Convert.ToInt32(Valor("SELECT coalesce(max(ID_FACTUR), 0) FROM [COI].[FACTUR]"));
            Ingresa();
            try
            {
                Form cobro = CobroExpress();
                Pulsa(Control<Button>(cobro, "ButtonTarjeta"));
                Control<TextBox>(cobro, "txtNroTarjetaInicial").Text = "4111";
                Control<TextBox>(cobro, "txtNroTarjetaFinal").Text = "1234";
                Pulsa(Control<Button>(cobro, "buttonAgregar"));
                Control<TextBox>(cobro, "numero_4").Text = "7788990";
                Control<TextBox>(cobro, "txtRazonSocial").Text = "TARJETA GARZON";
                Pulsa(Control<Button>(cobro, "buttonAceptar"));

                string condicion = " FROM [COI].[FACTUR] WHERE ID_FACTUR > " + anterior + " AND NIT = '7788990'";
                Assert.Equal(25m, Convert.ToDecimal(Valor("SELECT TARJETA" + condicion)));
                Assert.Equal(0m, Convert.ToDecimal(Valor("SELECT EFECTIVO" + condicion)));
                string factura = Impreso(antes, "TARJETA GARZON");
                Assert.Contains("POLLO", factura);
                Assert.Matches(@"Tarjeta:\s+Bs\s+Bs25\.00", factura);
            }
            finally
            {
                Sale();
            }
        }

        /// <summary>VENTA EXPRESS with recipes on: 3 wholesale and 0 units of POLLO 1/4 take 3 from stock.</summary>
        [Fact]
        public void VentaExpressConReceta_PrecioDetalleDescuentaLaCantidadEscrita()
        {
            string insumo = "TI" + (DateTime.Now.Ticks / 10000 % 100000000);
            int receta = Convert.ToInt32(Valor("SELECT coalesce(max(id_receta), 0) + 1 FROM coi.receta"));
            Valor("INSERT INTO coi.stockinsumo (codigo, activo, articulo, saldoactual) VALUES ('" + insumo + "', true, 'INSUMO PRUEBA', 100)");
            Valor("INSERT INTO coi.receta (id_receta, cod_producto) VALUES (" + receta + ", 'P001')");
            Valor("INSERT INTO coi.receta_insumo (id_receta, cod_insumo, cantidad) VALUES (" + receta + ", '" + insumo + "', 1)");
            Ingresa();
            try
            {
                Pulsa(Boton(SubMenuVentas.SMVentas, "VENTA EXPRESS"));
                CamFacturacionExpress venta = Application.OpenForms.OfType<CamFacturacionExpress>().Single();
                // Only this session's settings change: the next login reads them again.
                Principal.ListaConfig.RemoveAll(c => c.NombreParametro == "WL_RECETA" || c.NombreParametro == "WL_SALDOINSUMO");
                Principal.ListaConfig.Add(new DataAccessLayer.ParametrosConfig("WL_RECETA", "True"));
                Principal.ListaConfig.Add(new DataAccessLayer.ParametrosConfig("WL_SALDOINSUMO", "True"));
                Campo<TextBox>(venta, "txtCantMayorista").Text = "3";
                Campo<TextBox>(venta, "txtCantUnitaria").Text = "0";
                Assert.Empty(Ejecuta(() => venta.ArmaGrillaVentaPreciosDetalle("P001", "POLLO 1/4")));

                Assert.Equal(97m, Convert.ToDecimal(Valor("SELECT saldoactual FROM coi.stockinsumo WHERE codigo = '" + insumo + "'")));
            }
            finally
            {
                Valor("DELETE FROM coi.receta_insumo WHERE id_receta = " + receta);
                Valor("DELETE FROM coi.receta WHERE id_receta = " + receta);
                Valor("DELETE FROM coi.stockinsumo WHERE codigo = '" + insumo + "'");
                Sale();
            }
        }

        /// <summary>
        /// With recipes on (WL_RECETA, WL_SALDOINSUMO), the second line of the express sale, a
        /// quarter chicken whose recipe has 2 units of stock, is changed to 3: the warning gives 2
        /// as the most there is, and when the cashier does not go on, that line's 1 unit is taken
        /// from stock again, leaving 1.
        /// </summary>
        [Fact]
        public void VentaExpress_CambioDeCantidadSinStockNoAceptado_DevuelveElStockDeSuLinea()
        {
            string insumo = "TI" + (DateTime.Now.Ticks / 10000 % 100000000);
            int receta = Convert.ToInt32(Valor("SELECT coalesce(max(id_receta), 0) + 1 FROM coi.receta"));
            Valor("INSERT INTO coi.stockinsumo (codigo, activo, articulo, saldoactual) VALUES ('" + insumo + "', true, 'INSUMO PRUEBA', 2)");
            Valor("INSERT INTO coi.receta (id_receta, cod_producto) VALUES (" + receta + ", 'P001')");
            Valor("INSERT INTO coi.receta_insumo (id_receta, cod_insumo, cantidad) VALUES (" + receta + ", '" + insumo + "', 1)");
            Ingresa();
            try
            {
                Pulsa(Boton(SubMenuVentas.SMVentas, "VENTA EXPRESS"));
                Form venta = Application.OpenForms.OfType<CamFacturacionExpress>().Single();
                Pulsa(Boton(venta, "POLLO 1/2"));
                // Only this session's settings change: the next login reads them again.
                Principal.ListaConfig.RemoveAll(c => c.NombreParametro == "WL_RECETA" || c.NombreParametro == "WL_SALDOINSUMO");
                Principal.ListaConfig.Add(new DataAccessLayer.ParametrosConfig("WL_RECETA", "True"));
                Principal.ListaConfig.Add(new DataAccessLayer.ParametrosConfig("WL_SALDOINSUMO", "True"));
                Pulsa(Boton(venta, "POLLO 1/4"));
                Pulsa(Boton(venta, "CAMBIAR CANTIDAD"));
                Calculadora calculadora = Application.OpenForms.OfType<Calculadora>().Single();
                calculadora.txtnumeros.Text = "3";
                List<string> mensajes = Pulsa(calculadora.button2);

                Assert.Contains(mensajes, m => m.StartsWith("La cantidad maxima disponible en stock es de 2\n"));
                Assert.Equal(1m, Convert.ToDecimal(Valor("SELECT saldoactual FROM coi.stockinsumo WHERE codigo = '" + insumo + "'")));
            }
            finally
            {
                Valor("DELETE FROM coi.receta_insumo WHERE id_receta = " + receta);
                Valor("DELETE FROM coi.receta WHERE id_receta = " + receta);
                Valor("DELETE FROM coi.stockinsumo WHERE codigo = '" + insumo + "'");
                Sale();
            }
        }

        /// <summary>
        /// MAS OPCIONES > FACTURACION MANUAL of the express sale: the dialog shows its total, refuses
        /// an empty number, CANCELAR gives the sale back, and ACEPTAR opens the express charge, which
        /// saves the manual invoice with that authorization, that number and the sale's line. The
        /// next express sale is a computerized one again: it prints its order ticket and closes its charge.
        /// </summary>
        [Fact]
        public void VentaExpress_FacturaManual_SeGuardaConSuAutorizacionYNumero()
        {
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            string[] comanda = Comanda("True", "True");
            int anterior = UltimaFactura();
            Ingresa();
            try
            {
                Pulsa(Boton(SubMenuVentas.SMVentas, "VENTA EXPRESS"));
                Form venta = Application.OpenForms.OfType<CamFacturacionExpress>().Single();
                Pulsa(Boton(venta, "POLLO 1/4"));
                Pulsa(Boton(venta, "MAS OPCIONES"));
                Pulsa(Boton(venta, "FACTURACION MANUAL"));
                Pulsa(Boton(Application.OpenForms.OfType<FacturaManual>().Single(), "CANCELAR"));
                Assert.True(venta.Enabled);

                Pulsa(Boton(venta, "FACTURACION MANUAL"));
                Form manual = Application.OpenForms.OfType<FacturaManual>().Single();
                Assert.Contains(manual.Controls.OfType<Label>(), l => l.Text == "Total Bs. 25.00");
                Control<TextBox>(manual, "txtAutorizacion").Text = "7904031";
                Assert.Contains("Escriba la autorización y el número de la factura manual.", Pulsa(Boton(manual, "ACEPTAR")));
                Control<TextBox>(manual, "txtNumero").Text = "5031";
                Pulsa(Boton(manual, "ACEPTAR"));
                Form cobro = Application.OpenForms.OfType<CamFacturarExpress>().Single();
                Pulsa(Control<Button>(cobro, "ButtonEfectivo"));
                Pulsa(Control<Button>(cobro, "buttonAgregar"));
                Control<TextBox>(cobro, "numero_4").Text = "4455668";
                Control<TextBox>(cobro, "txtRazonSocial").Text = "MANUAL GARZON";
                Pulsa(Control<Button>(cobro, "buttonAceptar"));

                string condicion = " FROM [COI].[FACTUR] WHERE ID_FACTUR > " + anterior + " AND NIT = '4455668'";
                Assert.Equal("7904031 5031 25.00", Filas("SELECT NUM_AUTORIZACION, FACTURA, TOTAL" + condicion));
                Assert.Equal("P001", Filas("SELECT COD_PRODUCTO FROM [COI].[FACTUR_DETALLE] WHERE ID_FACTUR = (SELECT ID_FACTUR" + condicion + ")"));

                var impresos = new HashSet<string>(System.IO.Directory.GetFiles(Impresion));
                Pulsa(Boton(venta, "POLLO 1/4"));
                Pulsa(Boton(venta, "FACTURACION"));
                cobro = Application.OpenForms.OfType<CamFacturarExpress>().Single(f => f.Visible);
                Pulsa(Control<Button>(cobro, "ButtonEfectivo"));
                Pulsa(Control<Button>(cobro, "buttonAgregar"));
                Control<TextBox>(cobro, "numero_4").Text = "4455667";
                Control<TextBox>(cobro, "txtRazonSocial").Text = "EXPRESS LUEGO";
                Pulsa(Control<Button>(cobro, "buttonAceptar"));
                Assert.Contains("EXPRESS LUEGO", Impreso(impresos, "Nro. Pedido"));
                Assert.False(cobro.Visible);
            }
            finally
            {
                Comanda(comanda[0], comanda[1]);
                Sale();
            }
        }

        /// <summary>
        /// A manual invoice of two quarter chickens with a 10% discount stores the line's discount
        /// once for the whole line and charges the line amount less it: 50.00 - 5.00 = 45.00.
        /// </summary>
        [Fact]
        public void VentaExpress_FacturaManualConDescuento_CobraLaLineaMenosSuDescuento()
        {
            int anterior = UltimaFactura();
            Ingresa();
            try
            {
                Pulsa(Boton(SubMenuVentas.SMVentas, "VENTA EXPRESS"));
                Form venta = Application.OpenForms.OfType<CamFacturacionExpress>().Single();
                Pulsa(Boton(venta, "POLLO 1/4"));
                Pulsa(Boton(venta, "POLLO 1/4"));
                Pulsa(Boton(venta, "MAS OPCIONES"));
                Pulsa(Boton(venta, "FACTURACION MANUAL"));
                Form manual = Application.OpenForms.OfType<FacturaManual>().Single();
                Control<TextBox>(manual, "txtAutorizacion").Text = "7904031";
                Control<TextBox>(manual, "txtNumero").Text = "5032";
                Pulsa(Boton(manual, "ACEPTAR"));
                Form cobro = Application.OpenForms.OfType<CamFacturarExpress>().Single();
                Pulsa(Control<Button>(cobro, "ButtonEfectivo"));
                Pulsa(Control<Button>(cobro, "buttonAgregar"));
                Pulsa(Control<Button>(cobro, "button9"));
                Form descuento = Application.OpenForms.OfType<Descuentos>().Single();
                descuento.Controls.OfType<TextBox>().Single().Text = "10";
                Pulsa(((Descuentos)descuento).Aceptar);
                Control<TextBox>(cobro, "numero_4").Text = "4455670";
                Control<TextBox>(cobro, "txtRazonSocial").Text = "DESCUENTO GARZON";
                Pulsa(Control<Button>(cobro, "buttonAceptar"));

                string condicion = " FROM [COI].[FACTUR] WHERE ID_FACTUR > " + anterior + " AND NIT = '4455670'";
                Assert.Equal("2.0000 50.0000 5.0000 45.0000", Filas("SELECT CANTIDAD, ANOTADO, DESCUENTO, COBRADO FROM [COI].[FACTUR_DETALLE] WHERE ID_FACTUR = (SELECT ID_FACTUR" + condicion + ")"));
            }
            finally
            {
                Sale();
            }
        }

        /// <summary>
        /// With e-invoicing on, MAS OPCIONES > FACTURACION MANUAL of the express sale takes the
        /// paper invoice's CAFC and number, and the express charge stores the contingency invoice
        /// with them and its XML.
        /// </summary>
        [Fact]
        public void VentaExpress_FacturaDeContingencia_GuardaSuCafcNumeroYXml()
        {
            string sfe = Convert.ToString(Valor("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = 'WL_ACT_FACT_SFE'"));
            CambiaConfig("WL_ACT_FACT_SFE", "True");
            EnlazaQr();
            try
            {
                Ingresa();
                Pulsa(Boton(SubMenuVentas.SMVentas, "VENTA EXPRESS"));
                Form venta = Application.OpenForms.OfType<CamFacturacionExpress>().Single();
                Pulsa(Boton(venta, "POLLO 1/4"));
                Pulsa(Boton(venta, "MAS OPCIONES"));
                Pulsa(Boton(venta, "FACTURACION MANUAL"));
                Form contingencia = Application.OpenForms.OfType<VelleLio.Facturacion_SFE.FacturaContingencias>().Single();
                string numero = (1 + Convert.ToInt32(Valor("SELECT COUNT(*) FROM [COI].[SFE_FACTURACABECERA] WHERE CAFC = 'CAFC7127'"))).ToString();
                Control<TextBox>(contingencia, "txtCafc").Text = "CAFC7127";
                Control<TextBox>(contingencia, "txtNumero").Text = numero;
                Pulsa(Boton(contingencia, "ACEPTAR"));
                Form cobro = Application.OpenForms.OfType<CamFacturarExpress>().Single();
                Pulsa(Control<Button>(cobro, "ButtonEfectivo"));
                Pulsa(Control<Button>(cobro, "buttonAgregar"));
                Control<TextBox>(cobro, "numero_4").Text = "4455669";
                Control<TextBox>(cobro, "txtRazonSocial").Text = "CONTINGENCIA GARZON";
                List<string> mensajes = Pulsa(Control<Button>(cobro, "buttonAceptar"));

                string cuf = Convert.ToString(Valor("SELECT CUF FROM [COI].[SFE_FACTURACABECERA] WHERE CAFC = 'CAFC7127' AND NUMEROFACTURA = '" + numero + "'"));
                Assert.True(cuf != "", string.Join(" | ", mensajes));
                string xml = Convert.ToString(Valor("SELECT XML FROM [COI].[SFE_FACTURACABECERA] WHERE CUF = '" + cuf + "'"));
                Assert.Contains("<cafc>CAFC7127</cafc>", xml);
                Assert.Contains("<numeroFactura>" + numero + "</numeroFactura>", xml);
            }
            finally
            {
                CambiaConfig("WL_ACT_FACT_SFE", sfe);
                Sale();
            }
        }

        /// <summary>
        /// MAS OPCIONES > FACTURACION MANUAL of the waiter's table screen: the dialog shows the
        /// order's total, refuses an empty number, CANCELAR gives the table screen back enabled, and
        /// ACEPTAR opens a charge whose CANCELAR saves nothing and gives the table screen back, and
        /// which saves the manual invoice with that authorization, that number and the order's line,
        /// and gives the table screen back enabled; its SALIR gives the
        /// section screen back enabled.
        /// </summary>
        [Fact]
        public void PedidoDeMesa_FacturaManual_SeGuardaConSuAutorizacionYNumeroYDevuelveLaPantalla()
        {
            int anterior = UltimaFactura();
            Ingresa();
            try
            {
                Pulsa(Boton(SubMenuVentas.SMVentas, "COMANDAS GARZON"));
                Form seccion = Application.OpenForms.OfType<CamFrmVentasComandasSeccion>().Single();
                Control<TextBox>(seccion, "txtComanda").Text = "501";
                Control<TextBox>(seccion, "txtMesa").Text = "2";
                Pulsa(Control<Button>(seccion, "btnAtender"));
                Form pedido = Application.OpenForms.OfType<CamFacturacionMesas>().Single();
                Pulsa(Boton(pedido, "POLLO 1/4"));
                Pulsa(Boton(pedido, "MAS OPCIONES"));
                Pulsa(Boton(pedido, "FACTURACION MANUAL"));
                Form manual = Application.OpenForms.OfType<FacturaManual>().Single();
                Assert.Contains(manual.Controls.OfType<Label>(), l => l.Text == "Total Bs. 25.00");
                Control<TextBox>(manual, "txtAutorizacion").Text = "7904041";
                Assert.Contains("Escriba la autorización y el número de la factura manual.", Pulsa(Boton(manual, "ACEPTAR")));
                Pulsa(Boton(manual, "CANCELAR"));
                Assert.True(pedido.Enabled);

                Facturar AbreCobro()
                {
                    Pulsa(Boton(pedido, "FACTURACION MANUAL"));
                    Form dialogo = Application.OpenForms.OfType<FacturaManual>().Single();
                    Control<TextBox>(dialogo, "txtAutorizacion").Text = "7904041";
                    Control<TextBox>(dialogo, "txtNumero").Text = "5041";
                    Pulsa(Boton(dialogo, "ACEPTAR"));
                    return Application.OpenForms.OfType<Facturar>().Single(f => f.Visible);
                }
                // The charge's CANCELAR (ANULAR) saves nothing and gives the table screen back, as its X does.
                Assert.Empty(Pulsa(Control<Button>(AbreCobro(), "button5")));
                Assert.True(pedido.Enabled);
                Assert.Equal(anterior, UltimaFactura());

                Facturar cobro = AbreCobro();
                Assert.Equal("25.00", cobro.txtTotal.Text);
                Pulsa(Control<Button>(cobro, "ButtonEfectivo"));
                Control<TextBox>(cobro, "numero_1").Text = "4455669";
                Control<TextBox>(cobro, "txtRazonSocial").Text = "MANUAL MESA";
                Control<TextBox>(cobro, "numero_2").Text = "25";
                Pulsa(Control<Button>(cobro, "button3"));
                Pulsa(Control<Button>(cobro, "button8"));

                string condicion = " FROM [COI].[FACTUR] WHERE ID_FACTUR > " + anterior + " AND NIT = '4455669'";
                Assert.Equal("7904041 5041 25.00", Filas("SELECT NUM_AUTORIZACION, FACTURA, TOTAL" + condicion));
                Assert.Equal("P001", Filas("SELECT COD_PRODUCTO FROM [COI].[FACTUR_DETALLE] WHERE ID_FACTUR = (SELECT ID_FACTUR" + condicion + ")"));
                Assert.True(pedido.Enabled);
                // Leaving the table screen gives the section screen back, ready for the next table.
                Pantallas.Pulsa(pedido, "SALIR");
                Assert.True(seccion.Visible && seccion.Enabled);
            }
            finally
            {
                Sale();
            }
        }

        /// <summary>The waiter sends a quarter chicken for the table from the section screen.</summary>
        private static void PideParaMesa(int mesa)
        {
            Pulsa(Boton(SubMenuVentas.SMVentas, "COMANDAS GARZON"));
            Form seccion = Application.OpenForms.OfType<CamFrmVentasComandasSeccion>().Single();
            Control<TextBox>(seccion, "txtComanda").Text = "501";
            Control<TextBox>(seccion, "txtMesa").Text = mesa.ToString();
            Pulsa(Control<Button>(seccion, "btnAtender"));
            Form pedido = Application.OpenForms.OfType<CamFacturacionMesas>().Single();
            Pulsa(Boton(pedido, "POLLO 1/4"));
            Pulsa(Boton(pedido, "PREPARAR"));
            CamFrmVentasComandasSeccion.camFrmVentasComandasSeccion.Dispose();
            SubMenuVentas.SMVentas.Visible = true;
        }

        /// <summary>The cashier opens the table charge, types the table and Enter.</summary>
        private static CamFrmFacturarMesa CobroMesa(int mesa)
        {
            Pulsa(Boton(SubMenuVentas.SMVentas, "COBRAR MESAS GARZON"));
            CamFrmFacturarMesa cobro = Application.OpenForms.OfType<CamFrmFacturarMesa>().Single();
            cobro.txtMesaBuscar.Text = mesa.ToString();
            cobro.txtMesaBuscar_KeyPress(cobro.txtMesaBuscar, new KeyPressEventArgs((char)13));
            return cobro;
        }

        private static int PedidosAbiertos(int mesa) =>
            Convert.ToInt32(Valor("SELECT count(*) FROM [COI].[REGISTRO_MESA] WHERE MESA = " + mesa + " AND FACTURADO = 'false'"));

        [Fact]
        public void PedidoDeMesa_DesdeLaSeccion_SeGuardaYSeImprimeParaCocina()
        {
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            string[] comanda = Comanda("True", "True");
            var antes = new HashSet<string>(System.IO.Directory.GetFiles(Impresion));
            int anterior = Convert.ToInt32(Valor("SELECT coalesce(max(ID_REGISTRO), 0) FROM [COI].[REGISTRO_MESA]"));
            try
            {
                Ingresa();
                PideParaMesa(3);

                string condicion = " FROM [COI].[REGISTRO_MESA] WHERE MESA = 3 AND ID_REGISTRO > " + anterior;
                Assert.Equal("P001", Valor("SELECT COD_PRODUCTO" + condicion));
                Assert.Equal("0001", Valor("SELECT USER_COMANDA" + condicion));
                string ticket = Impreso(antes, "MESA: 3");
                Assert.Contains("Comanda: 501", ticket);
                Assert.Contains("Salon: SALON PRINCIPAL", ticket);
                Assert.Contains("Para Local", ticket);
                Assert.Contains("1.00 POLLO 1/4", ticket);
            }
            finally
            {
                Comanda(comanda[0], comanda[1]);
                Sale();
            }
        }

        [Fact]
        public void CobroDeMesa_ConFacturacionElectronica_LaEnviaLaImprimeYLiberaLaMesa()
        {
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            EnlazaQr();
            string impresora = Funciones.leerRegedit("TipoImpresora");
            Funciones.grabarRegedit("TipoImpresora", "1", Microsoft.Win32.RegistryValueKind.String);
            string sfe = Convert.ToString(Valor("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = 'WL_ACT_FACT_SFE'"));
            CambiaConfig("WL_ACT_FACT_SFE", "True");
            var antes = new HashSet<string>(System.IO.Directory.GetFiles(Impresion));
            int anterior = Convert.ToInt32(Valor("SELECT coalesce(max(FACTURACABECERAID), 0) FROM [COI].[SFE_FACTURACABECERA]"));
            try
            {
                Ingresa();
                PideParaMesa(5);
                CamFrmFacturarMesa cobro = CobroMesa(5);
                Control<TextBox>(cobro, "txtNit").Text = "5566778";
                Control<TextBox>(cobro, "txtRazonSocial").Text = "MESA CINCO GARZON";
                // The cashier leaves the NIT box: the customer is checked and ACEPTAR enabled.
                typeof(CamFrmFacturarMesa).GetMethod("txtNit_Leave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(cobro, new object[] { null, EventArgs.Empty });
                Pulsa(Control<Button>(cobro, "btnAceptar"));

                string condicion = " FROM [COI].[SFE_FACTURACABECERA] WHERE FACTURACABECERAID > " + anterior + " AND NUMERODOCUMENTO = '5566778'";
                Assert.Equal("MESA CINCO GARZON", Valor("SELECT NOMBRERAZONSOCIAL" + condicion));
                Assert.Equal(5, Convert.ToInt32(Valor("SELECT MESA" + condicion)));
                Assert.True(Convert.ToBoolean(Valor("SELECT ENVIADOSIN" + condicion)));
                Assert.Equal(0, PedidosAbiertos(5));
                string factura = Impreso(antes, "MESA CINCO GARZON");
                Assert.Contains("POLLO", factura);
                Assert.Contains("5566778", factura);
            }
            finally
            {
                CambiaConfig("WL_ACT_FACT_SFE", sfe);
                Sale();
                Principal.ActivaSFE = sfe == "True";
                Funciones.grabarRegedit("TipoImpresora", impresora, Microsoft.Win32.RegistryValueKind.String);
            }
        }

        [Fact]
        public void CobroDeMesaDesdeLaSeccion_SinRazonSocial_ConservaElNitParaCorregirlo()
        {
            Ingresa();
            // Without separate table invoicing the section screen's COBRAR MESAS opens the charge.
            Funciones.grabarRegedit("FacMesaSeparada", "0", Microsoft.Win32.RegistryValueKind.String);
            try
            {
                PideParaMesa(71);
                Pulsa(Boton(SubMenuVentas.SMVentas, "COMANDAS GARZON"));
                Pulsa(Control<Button>(CamFrmVentasComandasSeccion.camFrmVentasComandasSeccion, "btnCobrar"));
                CamFrmFacturarMesa cobro = Application.OpenForms.OfType<CamFrmFacturarMesa>().Single();
                cobro.txtMesaBuscar.Text = "71";
                cobro.txtMesaBuscar_KeyPress(cobro.txtMesaBuscar, new KeyPressEventArgs((char)13));
                Control<TextBox>(cobro, "txtNit").Text = "5566779";
                typeof(CamFrmFacturarMesa).GetMethod("txtNit_Leave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(cobro, new object[] { null, EventArgs.Empty });
                Control<TextBox>(cobro, "txtRazonSocial").Text = "";

                Assert.Contains("Los datos no fueron llenados correctamente, por favor revise.", Pulsa(Control<Button>(cobro, "btnAceptar")));
                Assert.Equal("5566779", Control<TextBox>(cobro, "txtNit").Text);
                // With the name typed the same charge goes through and frees the table.
                Control<TextBox>(cobro, "txtRazonSocial").Text = "MESA SETENTA Y UNO";
                Pulsa(Control<Button>(cobro, "btnAceptar"));
                Assert.Equal(0, PedidosAbiertos(71));
            }
            finally
            {
                Funciones.grabarRegedit("FacMesaSeparada", "1", Microsoft.Win32.RegistryValueKind.String);
                Sale();
            }
        }

        [Fact]
        public void CobroDeMesa_ACuentaDelPersonal_GrabaLaCuentaPorCobrarYLiberaLaMesa()
        {
            int anterior = Convert.ToInt32(Valor("SELECT coalesce(max(ID_FACTUR), 0) FROM [COI].[FACTUR]"));
            Ingresa();
            try
            {
                PideParaMesa(4);
                CamFrmFacturarMesa cobro = CobroMesa(4);
                Pulsa(Control<Button>(cobro, "btnPersonal"));
                CuentasporCobrarMesas cuenta = Application.OpenForms.OfType<CuentasporCobrarMesas>().Single();
                cuenta.rbtPersonal.Checked = true;
                cuenta.txtCodigo.Text = "G501";
                Pulsa(cuenta.btnaceptarCxC);
                Pulsa(Control<Button>(cobro, "btnAceptar"));

                string condicion = " FROM [COI].[FACTUR] WHERE ID_FACTUR > " + anterior + " AND NIT = '5010501'";
                Assert.Equal("GARZON CUENTA", Valor("SELECT NOMBRE" + condicion));
                // The staff button's client code "0002", not the customer code "0001".
                Assert.Equal("0002", Valor("SELECT COD_CLIENTE" + condicion));
                Assert.Equal("", Valor("SELECT NUM_AUTORIZACION" + condicion));
                Assert.Equal(Convert.ToDecimal(Valor("SELECT COBRADO" + condicion)), Convert.ToDecimal(Valor("SELECT CUENTAS_X_COBRAR" + condicion)));
                Assert.Equal(0, PedidosAbiertos(4));
            }
            finally
            {
                Sale();
            }
        }

        [Fact]
        public void CobroDeMesa_ConFacturaManual_GrabaLaCuentaConSuNumeroLaImprimeYLiberaLaMesa()
        {
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            var antes = new HashSet<string>(System.IO.Directory.GetFiles(Impresion));
            int anterior = UltimaFactura();
            Ingresa();
            try
            {
                PideParaMesa(72);
                CamFrmFacturarMesa cobro = CobroMesa(72);
                Pulsa(Control<Button>(cobro, "btnFacturaManual"));
                FacturaManualMesas numero = Application.OpenForms.OfType<FacturaManualMesas>().Single();
                numero.txtNumeroFactura.Text = "7701";
                Pulsa(numero.btnAceptar);
                Control<TextBox>(cobro, "txtEfectivoBs").Text = "30";
                Control<TextBox>(cobro, "txtNit").Text = "6677889";
                Control<TextBox>(cobro, "txtRazonSocial").Text = "MESA MANUAL GARZON";
                typeof(CamFrmFacturarMesa).GetMethod("txtNit_Leave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(cobro, new object[] { null, EventArgs.Empty });
                Pulsa(Control<Button>(cobro, "btnAceptar"));

                string condicion = " FROM [COI].[FACTUR] WHERE ID_FACTUR > " + anterior + " AND NIT = '6677889'";
                Assert.Equal(7701, Convert.ToInt32(Valor("SELECT FACTURA" + condicion)));
                Assert.Equal(5m, Convert.ToDecimal(Valor("SELECT CAMBIO" + condicion)));
                Assert.Equal("P001", Valor("SELECT COD_PRODUCTO FROM [COI].[FACTUR_DETALLE] WHERE ID_FACTUR = (SELECT ID_FACTUR" + condicion + ")"));
                Assert.Equal(0, PedidosAbiertos(72));
                string factura = Impreso(antes, "MESA MANUAL GARZON");
                Assert.Contains("Numero de Factura: 7701", factura);
                Assert.Contains("POLLO 1/4", factura);
            }
            finally
            {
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
