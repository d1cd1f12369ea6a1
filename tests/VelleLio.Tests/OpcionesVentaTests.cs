/*
 * Drives the counter-sale options through the real windows as a cashier would, then checks the
 * database rows and print jobs they leave. Each test logs in through Vende or ConSesion, presses
 * buttons with the Pantallas helpers, and ends with Cierra in a finally block so the next test
 * starts with no windows open. Any test that changes a [COI].[CONFIG] variable sets it back in the
 * same finally. Print checks take a snapshot of the print folder with Impresos before acting, and
 * then look only at newer jobs with Impreso. The refusal tests build one dialog directly and
 * assert the message it shows and that it stays visible.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static VelleLio.Tests.Pantallas;

namespace VelleLio.Tests
{
    /// <summary>
    /// The counter-sale options run from Facturacion as the cashier runs them
    /// (annulment, manual invoice, reprint, cash advance, quick cash count, courtesy), and refusals
    /// of the option dialogs, with the data of database/55_opciones.sql (account C001 500 Bs,
    /// shift-manager and reprint passwords 1234).
    /// </summary>
    [Collection("Programa")]
    public class OpcionesVentaTests
    {
        /// <summary>
        /// Logs in, opens VENTAS → VENTA MOSTRADOR and, unless <paramref name="nombre"/> is null,
        /// sells a POLLO 1/4 (25.00 Bs) paid in cash to that name and closes the sale summary.
        /// Returns the counter sale; the invoice is the newest [COI].[FACTUR] row of that name.
        /// </summary>
        private static Facturacion Vende(string nombre)
        {
            // Points print jobs at the print folder and writes the font and the registry printer
            // settings before login; only the QR link step is skipped here.
            PreparaMostrador(enlazaQr: false);
            Ingresa();
            Pulsa(MenuPrincipal.MPrincipal, "VENTAS");
            Pulsa(SubMenuVentas.SMVentas, "VENTA MOSTRADOR");
            Facturacion venta = Facturacion.frmFacturacion;
            // With a null name the empty sale screen is returned, so the caller can add its own
            // items and choose its own way to close the sale.
            if (nombre == null) return venta;
            Pulsa(venta, "POLLO 1/4");
            Pulsa(venta, "FACTURACION");
            Facturar cobro = Facturacion.frmFacturar;
            // The 1234567 typed in numero_1 is stored as the NIT, as FacturaManual's check of the
            // saved row shows.
            Campo<TextBox>(cobro, "numero_1").Text = "1234567";
            Campo<TextBox>(cobro, "txtRazonSocial").Text = nombre;
            Campo<TextBox>(cobro, "numero_2").Text = "30";
            Pulsa(cobro, "AGREGAR");
            // The charge button is found by its control name rather than its text, and is run
            // through Ejecuta so that any message box it opens is closed or answered Yes.
            Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick());
            // The list is copied first because pressing ACEPTAR closes the summary, which changes
            // Application.OpenForms during the loop.
            foreach (ReporteVenta r in Application.OpenForms.OfType<ReporteVenta>().ToList())
                Pulsa(r, "ACEPTAR");
            return venta;
        }

        private static int Cuenta(string sql) => Convert.ToInt32(Valor(sql));

        /// <summary>Logs in as cashier 0001, runs the check on the open dialog and closes everything.</summary>
        private static void ConSesion(Func<Form> abre, Action<Form> prueba)
        {
            Ingresa();
            // Starts as null so the finally block can tell that abre threw before any dialog
            // existed.
            Form dialogo = null;
            try
            {
                dialogo = abre();
                // Showing the dialog and pumping events lets its load code run and makes its
                // buttons visible, which Pulsa needs because it only presses visible, enabled
                // buttons.
                dialogo.Show();
                Application.DoEvents();
                prueba(dialogo);
            }
            finally
            {
                // Disposes the dialog only if the check left it open; Cierra then closes the main
                // window and the login.
                if (dialogo != null && !dialogo.IsDisposed) dialogo.Dispose();
                Cierra();
            }
        }

        [Fact]
        public void ReimpresionConContrasenaErrada_SeRechaza()
        {
            ConSesion(() => new PassReimpresionFactura(), d =>
            {
                Campo<TextBox>(d, "txtPass").Text = "9999";
                Assert.Contains("Contraseña incorrecta.", Pulsa(d, "ACEPTAR"));
                // Reads the flag through the form's static instance field, not through d.
                Assert.False(PassReimpresionFactura.frmPassReimpresionFactura.passFacturaCorrecto);
                // A refused password leaves the dialog open, so the cashier can type it again.
                Assert.True(d.Visible);
            });
        }

        [Fact]
        public void CortesiaConContrasenaErradaDelJefeDeTurno_SeRechazaYNoSeRegistra()
        {
            int antes = Cuenta("SELECT COUNT(*) FROM [COI].[CORTESIA]");
            // Builds the courtesy's product list as the dialog takes it: the article as "code -
            // name" and its quantity, both as text.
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
            // An unchanged row count shows that the refused password wrote no courtesy.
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
        public void AnulacionDeFacturaDelTurno_LaMarcaAnuladaConSuMotivo()
        {
            try
            {
                // Valor runs the UPDATE through ExecuteScalar, which returns null here. The
                // finally block resets both this row and the in-memory Principal.WL_ANUL_FACACT.
                Valor("UPDATE [COI].[CONFIG] SET VALOR = 'True' WHERE VARIABLE = 'WL_ANUL_FACACT'");
                Facturacion venta = Vende("CLIENTE ANULA 11");
                // Filas joins the two columns with a space, so a row "812 5020" splits into
                // ID_FACTUR "812" and invoice number "5020".
                string[] factura = Filas("SELECT ID_FACTUR, FACTURA FROM [COI].[FACTUR] WHERE NOMBRE = 'CLIENTE ANULA 11' ORDER BY ID_FACTUR DESC LIMIT 1").Split(' ');
                // The confirmation that ANULAR FACTURA opens is modal, so the callback presses its
                // ACEPTAR while the click is still running.
                Pulsa(venta, "ANULAR FACTURA", d => Botones(d).First(b => b.Text == "ACEPTAR").PerformClick());
                // Single fails the test when there is no annulment window, or more than one.
                Form anula = Application.OpenForms.OfType<AnulacionFactura>().Single();
                Campo<TextBox>(anula, "txtFactura").Text = factura[1];
                Campo<TextBox>(anula, "txtMotivo").Text = "ERROR DE COBRO 11";
                Assert.Equal(new[] { "Factura " + factura[1] + " anulada." }, Pulsa(anula, "ANULAR"));
                // The boolean ANULADO column comes back as "True", and the motive is joined to it
                // with a space.
                Assert.Equal("True ERROR DE COBRO 11", Filas("SELECT F.ANULADO, A.MOTIVO FROM [COI].[FACTUR] F JOIN [COI].[FACTURA_ANULADA] A ON A.ID_FACTUR = F.ID_FACTUR WHERE F.ID_FACTUR = " + factura[0]));
                Assert.True(venta.Enabled);
            }
            finally
            {
                Cierra();
                Valor("UPDATE [COI].[CONFIG] SET VALOR = 'False' WHERE VARIABLE = 'WL_ANUL_FACACT'");
                Principal.WL_ANUL_FACACT = false;
            }
        }

        [Fact]
        public void FacturaManual_GuardaLaFacturaDelTalonarioYLaImprime()
        {
            var antes = Impresos();
            try
            {
                // Opens only the empty sale screen, so the item can be billed through the
                // manual-invoice path instead of the normal charge.
                Facturacion venta = Vende(null);
                Pulsa(venta, "POLLO 1/4");
                Pulsa(venta, "MAS OPCIONES");
                Pulsa(venta, "FACTURACION MANUAL");
                Form manual = Application.OpenForms.OfType<FacturaManual>().Single();
                Campo<TextBox>(manual, "txtAutorizacion").Text = "7904011";
                Campo<TextBox>(manual, "txtNumero").Text = "5011";
                Pulsa(manual, "ACEPTAR");
                Facturar cobro = Facturacion.frmFacturar;
                Campo<TextBox>(cobro, "numero_1").Text = "1234567";
                Campo<TextBox>(cobro, "txtRazonSocial").Text = "CLIENTE MANUAL 11";
                Campo<TextBox>(cobro, "numero_2").Text = "30";
                Pulsa(cobro, "AGREGAR");
                Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick());
                // The expected values are the authorization and number typed above, the 25.00
                // total and the NIT, which proves the invoice used the typed number.
                Assert.Equal("7904011 5011 25.00 1234567", Filas("SELECT NUM_AUTORIZACION, FACTURA, TOTAL, NIT FROM [COI].[FACTUR] WHERE NOMBRE = 'CLIENTE MANUAL 11' ORDER BY ID_FACTUR DESC LIMIT 1"));
                // Impreso polls for up to 100 × 200 ms = 20 s and returns "" if no job matches, so
                // the Contains checks below then fail.
                string ticket = Impreso(antes, "Numero de Factura: 5011");
                Assert.Contains("Razon Social: CLIENTE MANUAL 11", ticket);
                Assert.Contains("1.00 POLLO 1/4", ticket);
            }
            finally
            {
                Cierra();
            }
        }

        [Fact]
        public void ReimpresionDeLaUltimaFactura_ConSuContrasena_ImprimeLaCopia()
        {
            var antes = Impresos();
            try
            {
                Facturacion venta = Vende("CLIENTE REIMPRIME 11");
                string factura = Filas("SELECT FACTURA FROM [COI].[FACTUR] WHERE NOMBRE = 'CLIENTE REIMPRIME 11' ORDER BY ID_FACTUR DESC LIMIT 1");
                Pulsa(venta, "MAS OPCIONES");
                // The password dialog is modal; the callback types the reprint password and
                // accepts it from inside the click.
                Pulsa(venta, "REIMPRESION ULTIMA FACTURA", d =>
                {
                    Campo<TextBox>(d, "txtPass").Text = "1234";
                    Botones(d).First(b => b.Text == "ACEPTAR").PerformClick();
                });
                Pulsa(Application.OpenForms.OfType<ReimpresionUltimaFactura>().Single(), "IMPRIMIR");
                // The copy is of the cashier's last invoice: this sale, or a later one when other
                // runs sell as 0001 meanwhile. It shows that invoice as saved.
                string copia = Impreso(antes, "COPIA\n");
                // Takes the digits after "FACTURA No. "; if there is no match, the group is empty
                // and int.Parse throws, which fails the test.
                string numero = System.Text.RegularExpressions.Regex.Match(copia, @"FACTURA No\. (\d+)\n").Groups[1].Value;
                Assert.True(int.Parse(numero) >= int.Parse(factura), copia);
                // Splitting into at most two parts keeps a name with spaces whole: "25.00 CLIENTE
                // REIMPRIME 11" gives "25.00" and "CLIENTE REIMPRIME 11".
                string[] guardada = Filas("SELECT TOTAL, NOMBRE FROM [COI].[FACTUR] WHERE NUM_AUTORIZACION = '1000000000001' AND FACTURA = " + numero + " ORDER BY ID_FACTUR DESC LIMIT 1").Split(new[] { ' ' }, 2);
                Assert.Contains("Nombre: " + guardada[1] + "\n", copia);
                // The dot of the total is escaped for the regex, and " +" accepts the padding
                // spaces the ticket puts before the amount.
                Assert.Matches(@"TOTAL Bs\. +" + guardada[0].Replace(".", "\\."), copia);
                Assert.True(venta.Enabled);
            }
            finally
            {
                Cierra();
            }
        }

        [Fact]
        public void AnticipoDeCaja_SeGuardaEnLaHabilitacionYSeImprime()
        {
            var antes = Impresos();
            // Records the highest ID before the test (0 on an empty table), so the new advance is
            // the row above it for cashier 0001.
            int anterior = Convert.ToInt32(Valor("SELECT COALESCE(MAX(ID), 0) FROM [COI].[ANTICIPO]"));
            try
            {
                Facturacion venta = Vende(null);
                Pulsa(venta, "MAS OPCIONES");
                Pulsa(venta, "ANTICIPOS DE CAJA");
                Form anticipo = Application.OpenForms.OfType<Anticipos>().Single();
                Campo<TextBox>(anticipo, "txtMonto").Text = "12.50";
                Campo<TextBox>(anticipo, "txtConcepto").Text = "ANTICIPO PRUEBA 11";
                Assert.Empty(Pulsa(anticipo, "ACEPTAR"));
                // Splitting into four parts keeps a concept with spaces whole: "41 7 12.50
                // ANTICIPO PRUEBA 11" gives ID 41, enablement 7, amount 12.50 and the full
                // concept.
                string[] fila = Filas("SELECT ID, NRO_HABILITACION_CAJERO, MONTO, CONCEPTO FROM [COI].[ANTICIPO] WHERE ID > " + anterior + " AND COD_USUARIO = '0001'").Split(new[] { ' ' }, 4);
                // The advance must belong to the cashier's open enablement, as
                // coi.habilitacion_abierta reports it.
                Assert.Equal(Convert.ToString(Valor("SELECT NRO FROM coi.habilitacion_abierta('0001')")) + " 12.50 ANTICIPO PRUEBA 11", string.Join(" ", fila.Skip(1)));
                string ticket = Impreso(antes, "ANTICIPO DE CAJA No. " + fila[0]);
                Assert.Contains("Concepto: ANTICIPO PRUEBA 11", ticket);
                Assert.Matches(@"MONTO Bs\. +12\.50", ticket);
            }
            finally
            {
                Cierra();
            }
        }

        [Fact]
        public void ArqueoRapido_ImprimeLaVentaLasTransaccionesYElPromedioDelTurno()
        {
            var antes = Impresos();
            // A shared SQL tail that selects the non-annulled invoices of cashier 0001's open
            // enablement; SUM and COUNT are prefixed to it.
            const string turno = "FROM [COI].[FACTUR] WHERE NOT ANULADO AND NRO_HABILITACION_CAJERO = (SELECT NRO FROM coi.habilitacion_abierta('0001'))";
            try
            {
                Facturacion venta = Vende("CLIENTE ARQUEO 11");
                Pulsa(venta, "MAS OPCIONES");
                // The figures are read just before the quick count and again just after it, to
                // bracket the sales that run meanwhile.
                object venta1 = Valor("SELECT SUM(TOTAL) " + turno), cuenta1 = Valor("SELECT COUNT(*) " + turno);
                Assert.Empty(Pulsa(venta, "ARQUEO RAPIDO"));
                object venta2 = Valor("SELECT SUM(TOTAL) " + turno), cuenta2 = Valor("SELECT COUNT(*) " + turno);
                string ticket = Impreso(antes, "Transacciones");
                // Other sales of the same cashier may land meanwhile: the ticket holds the figures of before or after.
                Assert.True(ticket.Contains("Venta Bs.       " + venta1 + "\nTransacciones   " + cuenta1) ||
                            ticket.Contains("Venta Bs.       " + venta2 + "\nTransacciones   " + cuenta2), ticket);
                // The average uses the earlier figures, rounded to two places with decimal
                // Math.Round's default to-even rule; for example 100.00 / 4 gives 25.00.
                Assert.Contains("Promedio        " + Math.Round(Convert.ToDecimal(venta1) / Convert.ToDecimal(cuenta1), 2), ticket);
            }
            finally
            {
                Cierra();
            }
        }

        [Fact]
        public void CortesiaConContrasenaDelJefeDeTurno_SeRegistraYSeImprime()
        {
            var antes = Impresos();
            // As with the advance, the new courtesy is the row above this ID.
            int anterior = Convert.ToInt32(Valor("SELECT COALESCE(MAX(ID), 0) FROM [COI].[CORTESIA]"));
            try
            {
                Facturacion venta = Vende(null);
                Pulsa(venta, "POLLO 1/4");
                Pulsa(venta, "CORTESIAS");
                Form jefe = Application.OpenForms.OfType<PasswordJefeTurnoCortesias>().Single();
                Campo<TextBox>(jefe, "txtPass").Text = "1234";
                Assert.Empty(Pulsa(jefe, "ACEPTAR"));
                // The JSON operators take the code and quantity of the first product in PRODUCTOS;
                // none of these values has a space, so a plain split is enough.
                string[] fila = Filas("SELECT ID, COD_USUARIO_JEFE, PRODUCTOS->0->>'COD_PRODUCTO', PRODUCTOS->0->>'CANTIDAD' FROM [COI].[CORTESIA] WHERE ID > " + anterior + " AND COD_USUARIO = '0001'").Split(' ');
                // Password 1234 authorizes as user 0001, which the ticket names CAJERO PRINCIPAL.
                Assert.Equal("0001 P001 1.00", string.Join(" ", fila.Skip(1)));
                string ticket = Impreso(antes, "CORTESIA No. " + fila[0]);
                Assert.Contains("Autoriza: CAJERO PRINCIPAL", ticket);
                Assert.Contains("P001 - POLLO 1/4", ticket);
                Assert.Equal(1, venta.grid1.Rows);
            }
            finally
            {
                Cierra();
            }
        }

        [Fact]
        public void CargoACuentaSinSaldoSuficiente_SeRechaza()
        {
            // Kept outside the lambda so the check can reach the typed members Monto and pasa,
            // which the Form parameter d does not expose.
            CuentasporCobrar cxc = null;
            // A price of 600 is above account C001's 500 Bs balance, so the charge must be
            // refused.
            ConSesion(() => cxc = new CuentasporCobrar { PrecioProductos = 600 }, d =>
            {
                cxc.Monto.Text = "600";
                Campo<TextBox>(d, "txtCodigo").Text = "C001";
                Assert.Empty(Pulsa(d, "BUSCAR"));
                // The messages are joined so the phrase is found in whichever one holds it.
                Assert.Contains("no cubre el monto de la venta", string.Join("|", Pulsa(d, "ACEPTAR")));
                Assert.False(cxc.pasa);
                Assert.True(d.Visible);
            });
        }

        [Fact]
        public void ReimpresionDeLaUltimaFacturaElectronica_LlevaElCufEntero()
        {
            var antes = Impresos();
            try
            {
                CambiaConfig("WL_ACT_FACT_SFE", "True");
                Facturacion venta = Vende("CLIENTE REIMPRIME SFE 20");
                string cuf = Filas("SELECT CUF FROM [COI].[SFE_FACTURACABECERA] WHERE NOMBRERAZONSOCIAL = 'CLIENTE REIMPRIME SFE 20' ORDER BY FACTURACABECERAID DESC LIMIT 1");
                // Over 40 characters ensures the CUF has a remainder after the 35-character first
                // line.
                Assert.True(cuf.Length > 40, cuf);
                Pulsa(venta, "MAS OPCIONES");
                Pulsa(venta, "REIMPRESION ULTIMA FACTURA", d =>
                {
                    Campo<TextBox>(d, "txtPass").Text = "1234";
                    Botones(d).First(b => b.Text == "ACEPTAR").PerformClick();
                });
                Pulsa(Application.OpenForms.OfType<ReimpresionUltimaFacturaSFE>().Single(), "IMPRIMIR");
                // The CUF goes on in the next line, as on the invoice.
                string copia = Impreso(antes, "CUF: " + cuf.Substring(0, 35) + "\n");
                // The remainder must be the whole next line: a 60-character CUF prints as 35
                // characters and then 25.
                Assert.Contains("CUF: " + cuf.Substring(0, 35) + "\n" + cuf.Substring(35) + "\n", copia);
            }
            finally
            {
                Cierra();
                CambiaConfig("WL_ACT_FACT_SFE", "False");
            }
        }

        [Fact]
        public void AnulacionDeFacturaElectronica_LlegaAlSiatYSeRegistraAnulada()
        {
            try
            {
                CambiaConfig("WL_ACT_FACT_SFE", "True");
                CambiaConfig("WL_ANUL_FACACT", "True");
                Facturacion venta = Vende("CLIENTE ANULA SFE 20");
                // NUMEROFACTURA is text, which is why the join below casts FACTURA to varchar to
                // match it.
                string[] factura = Filas("SELECT NUMEROFACTURA, CUF FROM [COI].[SFE_FACTURACABECERA] WHERE NOMBRERAZONSOCIAL = 'CLIENTE ANULA SFE 20' ORDER BY FACTURACABECERAID DESC LIMIT 1").Split(' ');
                Pulsa(venta, "ANULAR FACTURA", d => Botones(d).First(b => b.Text == "ACEPTAR").PerformClick());
                Form anula = Application.OpenForms.OfType<AnulacionFacturaSFE>().Single();
                Campo<TextBox>(anula, "txtFactura").Text = factura[0];
                Campo<TextBox>(anula, "txtMotivo").Text = "ERROR DE COBRO 20";
                Assert.Equal(new[] { "Factura " + factura[0] + " anulada." }, Pulsa(anula, "ANULAR"));
                // Expects both the electronic header and its FACTUR row to be annulled, with the
                // motive kept on the header.
                Assert.Equal("True ERROR DE COBRO 20 True", Filas("SELECT C.ANULADO, C.MOTIVOANULACION, F.ANULADO FROM [COI].[SFE_FACTURACABECERA] C " +
                    "JOIN [COI].[FACTUR] F ON F.NUM_AUTORIZACION = C.NUMAUTORIZACION AND F.FACTURA::varchar = C.NUMEROFACTURA WHERE C.CUF = '" + factura[1] + "'"));
                // The SIAT stand-in answers the CUF's status as annulled.
                Assert.Contains("<codigoEstado>905</codigoEstado>", EstadoEnSiat(factura[1]));
            }
            finally
            {
                Cierra();
                // Both variables are set back, and the in-memory annulment flag is cleared as in
                // the plain annulment test.
                CambiaConfig("WL_ACT_FACT_SFE", "False");
                CambiaConfig("WL_ANUL_FACACT", "False");
                Principal.WL_ANUL_FACACT = false;
            }
        }
    }
}
