/*
 * UI tests drive the FacturacionBarras sale screen. They read barcodes, then check the grid lines,
 * the total and the invoices saved by the payment screen. The shared Pantallas helpers are
 * imported statically. The "Programa" collection keeps these tests from running in parallel with
 * one another, because they share static screen state on Principal, Login and FacturacionBarras.
 * Lee reaches the private search box and its KeyPress handler through reflection, and closes any
 * message box raised during the read. The two invoicing tests turn WL_CODBARRA on and save its old
 * value; Sale restores it and closes the screens in finally, even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static VelleLio.Tests.Pantallas;

namespace VelleLio.Tests
{
    /// <summary>
    /// Venta por código de barras (FacturacionBarras): cada código leído en txtBuscaProductos
    /// entra a dgwProductos como una línea con el precio del producto (database/65_barras.sql da
    /// los códigos de los productos de 50_ventas.sql).
    /// </summary>
    [Collection("Programa")]
    public class VentaBarrasTests
    {
        /// <summary>
        /// The config variables, the user and the dosage data are set before the form is created,
        /// and the form is built with them in place. Show, then DoEvents, lets the queued messages
        /// from showing the form run before the test reads barcodes.
        /// </summary>
        private static FacturacionBarras AbrePantalla()
        {
            new Login().llenarVariablesConfig();
            Principal.idUsuarioPrincipal = "0001";
            FacturacionBarras.dtDosificaciones = new BusinessLogic.InicioFacturacionControlador().ObtieneDosificacion(Principal.WC_SUC, false);
            var pantalla = new FacturacionBarras();
            pantalla.Show();
            Application.DoEvents();
            return pantalla;
        }

        /// <summary>Lee el código como el lector (texto y Enter); devuelve los mensajes que salieron.</summary>
        private static List<string> Lee(FacturacionBarras pantalla, string codigo)
        {
            var mensajes = new List<string>();
            // Reflection reads the private text box field, and its text is then set as a reader
            // would type it.
            var campo = (TextBox)typeof(FacturacionBarras).GetField("txtBuscaProductos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pantalla);
            campo.Text = codigo;
            // This Windows Forms timer ticks on the UI thread, so it only fires while messages are
            // pumped. That happens inside the modal loop of a message box opened by the handler,
            // which is how it can close one.
            using (var reloj = new Timer { Interval = 200 })
            {
                reloj.Tick += (s, e) =>
                {
                    // ToList copies the open message boxes before any is closed, so OpenForms does
                    // not change while it is being enumerated. When msgbox_text is missing, a null
                    // is added in its place.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        mensajes.Add(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f)?.ToString());
                        f.Close();
                    }
                };
                reloj.Start();
                // The handler is called directly with Enter, and it runs synchronously. Disposing
                // the timer at the end of the using stops it, so only messages from this one read
                // are collected.
                typeof(FacturacionBarras).GetMethod("txtBuscaProductos_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(pantalla, new object[] { campo, new KeyPressEventArgs((char)Keys.Enter) });
            }
            return mensajes;
        }

        /// <summary>
        /// The grid's empty new-row placeholder is left out, so the count is the number of sale
        /// lines.
        /// </summary>
        private static List<DataGridViewRow> Lineas(FacturacionBarras pantalla) =>
            pantalla.dgwProductos.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList();

        [Fact]
        public void DosProductosLeidos_DosLineasConSusPreciosYElTotal()
        {
            FacturacionBarras pantalla = AbrePantalla();
            try
            {
                // An empty list means the code was found without any message.
                Assert.Empty(Lee(pantalla, "7770000000011"));
                Assert.Empty(Lee(pantalla, "7770000000035"));
                var lineas = Lineas(pantalla);
                Assert.Equal(2, lineas.Count);
                Assert.Equal(new[] { "P001", "B001" }, lineas.Select(r => r.Cells["Codigo"].Value.ToString()));
                // The lines are 25.00 and 8.00, which add up to the total of 33.00 shown in Bs.
                Assert.Equal(new[] { "25.00", "8.00" }, lineas.Select(r => r.Cells["PrecioUnit"].Value.ToString()));
                Assert.Equal("33.00", pantalla.Bs.Text);
                Assert.True(pantalla.b1.Enabled);
            }
            finally
            {
                // Cerrar pregunta "¿Esta seguro que desea salir?"; la pantalla se descarta sin cerrarla.
                pantalla.Dispose();
            }
        }

        [Fact]
        public void CodigoDesconocido_NoAgregaLineaYAvisa()
        {
            FacturacionBarras pantalla = AbrePantalla();
            try
            {
                // The first line is P001 at 25.00. After the unknown code, both the line count and
                // the total stay as they were.
                Lee(pantalla, "7770000000011");
                var mensajes = Lee(pantalla, "1234567890123");
                Assert.Contains(mensajes, m => m.Contains("1234567890123") && m.Contains("no pertenece a ningún producto"));
                Assert.Single(Lineas(pantalla));
                Assert.Equal("25.00", pantalla.Bs.Text);
            }
            finally
            {
                // Cerrar pregunta "¿Esta seguro que desea salir?"; la pantalla se descarta sin cerrarla.
                pantalla.Dispose();
            }
        }
        /// <summary>
        /// Con WL_CODBARRA la venta leída pasa a Facturar (PREPARAR), se paga al contado y FACTURAR
        /// guarda la factura con el total de las dos líneas.
        /// </summary>
        [Fact]
        public void VentaLeida_SeCobraYGuardaLaFacturaConElTotal()
        {
            // The previous flag value and the highest invoice id are saved first; COALESCE gives 0
            // on an empty table. A save then shows up as a larger id.
            string anterior = Convert.ToString(Valor("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = 'WL_CODBARRA'"));
            int ultima = Convert.ToInt32(Valor("SELECT COALESCE(MAX(ID_FACTUR), 0) FROM [COI].[FACTUR]"));
            Valor("UPDATE [COI].[CONFIG] SET VALOR = 'True' WHERE VARIABLE = 'WL_CODBARRA'");
            FacturacionBarras pantalla = null;
            EscribeFuente();
            try
            {
                Ingresa();
                // Reset to false in Sale, so later tests do not inherit this mode.
                Principal.codigoBarraSinMostrador = true;
                FacturacionBarras.dtDosificaciones = new BusinessLogic.InicioFacturacionControlador().ObtieneDosificacion(Principal.WC_SUC, false);
                pantalla = new FacturacionBarras();
                CommonClass.Funciones.EjecutarForm(Principal.FPrincipal, pantalla);
                Lee(pantalla, "7770000000011");
                Lee(pantalla, "7770000000035");
                // Pressing b1 must raise no message. It leaves the payment screen in the static
                // FacturacionBarras.frmFacturar.
                Assert.Empty(Ejecuta(() => pantalla.b1.PerformClick(), responde: false));
                Facturar cobro = FacturacionBarras.frmFacturar;
                Assert.Equal("33.00", cobro.txtTotal.Text);
                Campo<TextBox>(cobro, "numero_1").Text = "1234567";
                Campo<TextBox>(cobro, "txtRazonSocial").Text = "CLIENTE BARRAS";
                Campo<TextBox>(cobro, "numero_2").Text = "50";
                Ejecuta(() => Campo<Button>(cobro, "button3").PerformClick(), responde: false);
                var mensajes = Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick(), responde: false);
                int id = Convert.ToInt32(Valor("SELECT COALESCE(MAX(ID_FACTUR), 0) FROM [COI].[FACTUR]"));
                // On failure, the messages from the save click become the assertion text.
                Assert.True(id > ultima, string.Join(" | ", mensajes));
                // The total is formatted with the invariant culture and the name is trimmed, so
                // one string compares both columns.
                Assert.Equal("33.00 CLIENTE BARRAS", Convert.ToDecimal(Valor("SELECT TOTAL FROM [COI].[FACTUR] WHERE ID_FACTUR = " + id)).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)
                    + " " + Convert.ToString(Valor("SELECT NOMBRE FROM [COI].[FACTUR] WHERE ID_FACTUR = " + id)).Trim());

                // The next customer starts from an empty sale: the sold lines are gone and the next
                // code read is the only line of the total.
                Assert.Empty(Lineas(pantalla));
                // After the sale, the grid is empty and the total is back to 0.00. The next code
                // then gives 5.00 on its own.
                Assert.Equal("0.00", pantalla.Bs.Text);
                Lee(pantalla, "7770000000042");
                Assert.Equal("5.00", pantalla.Bs.Text);
            }
            finally
            {
                // Restores the flag and closes the screens even when an assertion above fails.
                Sale(pantalla, anterior);
            }
        }

        /// <summary>
        /// MAS OPCIONES > FACTURACION MANUAL de la venta leída: el cuadro muestra su total, rechaza el
        /// número vacío, CANCELAR devuelve la venta habilitada y ACEPTAR abre el cobro de la venta
        /// leída, que guarda la factura manual con esa autorización, ese número y sus líneas.
        /// </summary>
        [Fact]
        public void FacturaManual_SeCobraEnLaVentaLeidaConSuAutorizacionYNumero()
        {
            string anterior = Convert.ToString(Valor("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = 'WL_CODBARRA'"));
            // The highest id found before the test restricts the later queries to invoices made
            // after it.
            int ultima = UltimaFactura();
            CambiaConfig("WL_CODBARRA", "True");
            FacturacionBarras pantalla = null;
            try
            {
                Ingresa();
                // The screen is opened through the menus, so it is taken from the static reference
                // the menu path sets.
                Pulsa(MenuPrincipal.MPrincipal, "VENTAS");
                Pulsa(SubMenuVentas.SMVentas, "VENTA CODIGO BARRAS");
                pantalla = FacturacionBarras.frmFacturacionBarras;
                Lee(pantalla, "7770000000011");
                // The two lines total 70.00. Since P001 is 25.00, the second line is 45.00.
                Lee(pantalla, "7770000000028");
                Pulsa(pantalla, "MAS OPCIONES");
                Pulsa(pantalla, "FACTURACION MANUAL");
                Pulsa(Application.OpenForms.OfType<FacturaManual>().Single(), "CANCELAR");
                // CANCEL must leave the sale screen enabled to go on selling.
                Assert.True(pantalla.Enabled);

                Pulsa(pantalla, "FACTURACION MANUAL");
                Form manual = Application.OpenForms.OfType<FacturaManual>().Single();
                Application.DoEvents();
                Assert.Contains(manual.Controls.OfType<Label>(), l => l.Text == "Total Bs. 70.00");
                Campo<TextBox>(manual, "txtAutorizacion").Text = "7904021";
                // With only the authorization filled in, ACCEPT stays on the dialog and reports
                // the missing number.
                Assert.Contains("Escriba la autorización y el número de la factura manual.", Pulsa(manual, "ACEPTAR"));
                Campo<TextBox>(manual, "txtNumero").Text = "5021";
                Pulsa(manual, "ACEPTAR");
                Facturar cobro = FacturacionBarras.frmFacturar;
                Assert.Equal("70.00", cobro.txtTotal.Text);
                Campo<TextBox>(cobro, "numero_1").Text = "1234567";
                Campo<TextBox>(cobro, "txtRazonSocial").Text = "CLIENTE MANUAL BARRAS";
                Campo<TextBox>(cobro, "numero_2").Text = "70";
                Pulsa(cobro, "AGREGAR");
                Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick());
                // The new-id bound and the customer name select only the invoice saved by this
                // test.
                string condicion = " FROM [COI].[FACTUR] WHERE ID_FACTUR > " + ultima + " AND NOMBRE = 'CLIENTE MANUAL BARRAS'";
                // Expected as one row with its columns separated by spaces.
                Assert.Equal("7904021 5021 70.00", Filas("SELECT NUM_AUTORIZACION, FACTURA, TOTAL" + condicion));
                // Ordering by LINEA gives the products in the order they were read, joined with
                // ";".
                Assert.Equal("P001;P002", Filas("SELECT COD_PRODUCTO FROM [COI].[FACTUR_DETALLE] WHERE ID_FACTUR = (SELECT ID_FACTUR" + condicion + ") ORDER BY LINEA"));
            }
            finally
            {
                Sale(pantalla, anterior);
            }
        }

        /// <summary>Restores WL_CODBARRA; the screen asks before closing, so it is discarded without closing.</summary>
        private static void Sale(FacturacionBarras pantalla, string codBarra)
        {
            // Restores the saved flag value and the static mode before closing anything.
            CambiaConfig("WL_CODBARRA", codBarra);
            Principal.codigoBarraSinMostrador = false;
            // The null checks cover a failure before the screens were created. The login form is
            // closed only when it has not been disposed already.
            Ejecuta(() =>
            {
                FacturacionBarras.frmFacturar?.Dispose();
                pantalla?.Dispose();
                Principal.FPrincipal?.Close();
                if (!Login.FLogin.IsDisposed)
                    Login.FLogin.Close();
            }, responde: false);
        }
    }
}
