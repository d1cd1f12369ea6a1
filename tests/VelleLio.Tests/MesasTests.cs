/*
 * Drives the table-service screens end to end, as the cashier would, and checks the rows saved in
 * [COI] and the kitchen or invoice output. Each test logs in, opens a table's order through the
 * menus, presses buttons by caption, and then reads the database. New print jobs are found by
 * comparing the print folder against a snapshot taken before the test. Config swaps a
 * [COI].[CONFIG] value and returns the old one, so the finally block can restore it. Cierra must
 * run last in every test, because a sale form still open would break the next test's Single
 * lookups. The "Programa" collection stops xUnit from running these tests in parallel with others
 * in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CommonClass;
using Xunit;
using static VelleLio.Tests.Pantallas;

namespace VelleLio.Tests
{
    /// <summary>
    /// Table service as the cashier runs it: VENTAS → MESAS (ControlMesas), a table, its order in
    /// FacturacionMesas and PREPARAR, which stores the order against the table
    /// ([COI].[REGISTRO_MESA]) and prints it for the kitchen through the printer stand-in.
    /// </summary>
    [Collection("Programa")]
    public class MesasTests
    {
        /// <summary>
        /// Sets a configuration variable and returns its previous value. If the variable has no
        /// row, the UPDATE changes nothing and the returned value is whatever Filas gives for no
        /// rows.
        /// </summary>
        private static string Config(string variable, string valor)
        {
            // The read has to happen before the write. Reversed, the method would return the test
            // value, and the restore in finally would leave that value in place.
            string anterior = Filas("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = '" + variable + "'");
            Filas("UPDATE [COI].[CONFIG] SET VALOR = '" + valor + "' WHERE VARIABLE = '" + variable + "'");
            return anterior;
        }

        /// <summary>Order rows of the table that are not invoiced yet.</summary>
        private static string Pedido(int mesa) =>
            Filas("SELECT COD_PRODUCTO, CANTIDAD FROM [COI].[REGISTRO_MESA] WHERE MESA = " + mesa + " AND FACTURADO = 'false' ORDER BY ID_REGISTRO");

        /// <summary>Leaves the table with no open order, logs in and opens VENTAS.</summary>
        private static void Entra(int mesa)
        {
            // Marks every earlier row of the table as invoiced instead of deleting it. Pedido only
            // reads rows with FACTURADO = 'false', so the table then shows an empty order.
            Filas("UPDATE [COI].[REGISTRO_MESA] SET FACTURADO = 'true' WHERE MESA = " + mesa);
            Ingresa();
            PulsaSinMensajes(MenuPrincipal.MPrincipal, "VENTAS");
        }

        /// <summary>Logs in and opens the order of the table from VENTAS → MESAS.</summary>
        private static FacturacionMesas AbreMesa(int mesa)
        {
            // Single on the next lines throws if a screen from an earlier test is still open, so
            // Cierra has to leave none behind.
            Entra(mesa);
            PulsaSinMensajes(SubMenuVentas.SMVentas, "MESAS");
            PulsaSinMensajes(ControlMesas.frmControlMesas, "MESA " + mesa);
            return Application.OpenForms.OfType<FacturacionMesas>().Single();
        }

        private static void Cierra()
        {
            // Iterates over a copied list, because each Dispose removes the form from
            // Application.OpenForms while the loop runs.
            foreach (Form f in Application.OpenForms.OfType<FacturacionMesas>().ToList())
                f.Dispose();
            Ejecuta(() => Principal.FPrincipal?.Close(), responde: false);
            // A sale screen whose closing was refused keeps the main window open: the test ends it.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is Login)).Reverse().ToList())
                f.Dispose();
            // Login is skipped by the loop above, which disposes the other forms newest first. It
            // is closed here unless it is already disposed.
            if (!Login.FLogin.IsDisposed)
                Login.FLogin.Close();
        }

        /// <summary>Opens COBRAR MESAS (FacturarMesas) with the table's order loaded.</summary>
        private static FacturarMesas AbreCobro(int mesa)
        {
            // Back in the sales sub-menu (the table screens hide it).
            SubMenuVentas.SMVentas.Visible = true;
            PulsaSinMensajes(SubMenuVentas.SMVentas, "COBRAR MESAS");
            FacturarMesas cobro = Application.OpenForms.OfType<FacturarMesas>().Single();
            // Column 1 of gridMesas holds the table number, and row 0 is skipped as the header.
            // With Rows = 4, the search covers rows 1 to 3. Single fails if the table is missing
            // or appears twice.
            FlexCell.Grid mesas = (FlexCell.Grid)cobro.Controls.Find("gridMesas", true).Single();
            int fila = Enumerable.Range(1, mesas.Rows - 1).Single(f => mesas.Cell(f, 1).Text == mesa.ToString());
            // Selects the table's row, then loads its order by calling llenarpedido directly
            // rather than through a grid event.
            mesas.Range(fila, 1, fila, 1).SelectCells();
            cobro.llenarpedido();
            return cobro;
        }

        /// <summary>Charges the table's order in COBRAR MESAS, cash, for that customer.</summary>
        private static void Cobra(int mesa, string cliente)
        {
            FacturarMesas cobro = AbreCobro(mesa);
            // The fixed NIT 7654321 is what the invoice queries filter on, together with ID_FACTUR
            // > anterior.
            cobro.Controls.Find("txtNit", true).Single().Text = "7654321";
            cobro.Controls.Find("txtRazonSocial", true).Single().Text = cliente;
            PulsaSinMensajes(cobro, "Agregar ↓");
            PulsaSinMensajes(cobro, "Aceptar");
        }

        [Fact]
        public void PedidoDeMesa_SeGuardaEnLaMesaYSeImprimeParaCocina()
        {
            // The printer output folder comes from this variable. It is set before login so the
            // sale screens pick it up.
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            string comanda = Config("WL_COMANDA", "True");
            string pantallas = Config("WL_IMP_COMANDAP", "True");
            // Snapshot of existing files, so only the jobs this test prints are read.
            var antes = new HashSet<string>(Directory.GetFiles(Impresion));
            try
            {
                FacturacionMesas pedido = AbreMesa(7);
                PulsaSinMensajes(pedido, "POLLO 1/4");
                PulsaSinMensajes(pedido, "PREPARAR");

                // One POLLO 1/4 is stored as one row, product P001, quantity 1.00, still not
                // invoiced.
                Assert.Equal("P001 1.00", Pedido(7));
                string impreso = "";
                // The job can land after PREPARAR returns, so the folder is polled up to 50 times
                // at 200 ms, about 10 s. Polling stops once "Mesa: 7" appears. On timeout, the
                // asserts below fail with whatever was read.
                for (int i = 0; i < 50 && !impreso.Contains("Mesa: 7"); i++)
                {
                    System.Threading.Thread.Sleep(200);
                    // Joins the text of every new .prn file, decoded as code page 1252.
                    impreso = string.Join("\n", Directory.GetFiles(Impresion, "*.prn").Where(f => !antes.Contains(f))
                        .Select(f => Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(f))));
                }
                // Stricter than the loop's check, which only looks for "Mesa: 7".
                Assert.Contains("Nro. Mesa: 7", impreso);
                Assert.Contains("POLLO 1/4", impreso);
            }
            finally
            {
                Config("WL_COMANDA", comanda);
                Config("WL_IMP_COMANDAP", pantallas);
                Cierra();
            }
        }

        /// <summary>
        /// With recipes on, the cashier raises the quantity of the second line beyond the stock of
        /// its ingredient: the question gives the true maximum, and answering No leaves the stock
        /// as it was before the change.
        /// </summary>
        [Fact]
        public void CambioDeCantidadSinStock_DiceElMaximoYAlNoDejaElStock()
        {
            // Both switches are on at login. The values returned here are restored right after the
            // screen opens and again in finally.
            string receta = Config("WL_RECETA", "True");
            string saldo = Config("WL_SALDOINSUMO", "True");
            // Ingredient TI01 starts at 3 and TI02 at 100. Recipe 9101 makes P001 use 1 TI01, and
            // recipe 9102 makes P002 use 1 TI02.
            Filas("INSERT INTO coi.stockinsumo (codigo, activo, articulo, saldoactual) VALUES ('TI01', true, 'PRESA', 3), ('TI02', true, 'MEDIO', 100)");
            Filas("INSERT INTO coi.receta VALUES (9101, 'P001'), (9102, 'P002')");
            Filas("INSERT INTO coi.receta_insumo VALUES (9101, 'TI01', 1), (9102, 'TI02', 1)");
            try
            {
                FacturacionMesas pedido = AbreMesa(10);
                // The screen keeps the settings read at login.
                Config("WL_RECETA", receta);
                Config("WL_SALDOINSUMO", saldo);
                // Each pressed product takes its ingredient: TI01 drops 3 → 2 and TI02 drops 100 →
                // 99. The second line is POLLO 1/4 (P001).
                PulsaSinMensajes(pedido, "POLLO 1/2");
                PulsaSinMensajes(pedido, "POLLO 1/4");
                PulsaSinMensajes(pedido, "CAMBIAR CANTIDAD");
                CalculadoraMesas calculadora = Application.OpenForms.OfType<CalculadoraMesas>().Single();
                // Asking for 4 on a line that already holds 1 of TI01, with 2 left, exceeds the 3
                // available. That is the maximum the message must state.
                calculadora.txtnumeros.Text = "4";
                // The messages are collected instead of answered, so the calculator's stock
                // question gets a No.
                List<string> mensajes = Ejecuta(() => calculadora.button2.PerformClick(), responde: false);

                Assert.Contains(mensajes, m => m.StartsWith("La cantidad maxima disponible en stock es de 3\n"));
                // Stock is still 2 and 99, the values from before the quantity change. A No that
                // still consumed stock would show TI01 below 2.
                Assert.Equal("TI01 2.0000;TI02 99.0000", Filas("SELECT codigo, saldoactual FROM coi.stockinsumo WHERE codigo IN ('TI01', 'TI02') ORDER BY codigo"));
            }
            finally
            {
                Config("WL_RECETA", receta);
                Config("WL_SALDOINSUMO", saldo);
                // The link rows are deleted first, then the recipes and ingredients they refer to.
                Filas("DELETE FROM coi.receta_insumo WHERE id_receta IN (9101, 9102)");
                Filas("DELETE FROM coi.receta WHERE id_receta IN (9101, 9102)");
                Filas("DELETE FROM coi.stockinsumo WHERE codigo IN ('TI01', 'TI02')");
                Cierra();
            }
        }

        [Fact]
        public void CobroDeMesa_GuardaLaFacturaLaImprimeYLiberaLaMesa()
        {
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            EnlazaQr();
            // Selects printer type 1 in the registry before login. The invoice is then looked for
            // as a new PDF.
            Funciones.grabarRegedit("TipoImpresora", "1", Microsoft.Win32.RegistryValueKind.String);
            var antes = new HashSet<string>(Directory.GetFiles(Impresion, "*.pdf"));
            try
            {
                FacturacionMesas pedido = AbreMesa(8);
                PulsaSinMensajes(pedido, "POLLO 1/4");
                PulsaSinMensajes(pedido, "PREPARAR");
                Assert.Equal("P001 1.00", Pedido(8));
                // The table's order is comanda 2: its lines are invoiced like any other's.
                Filas("UPDATE [COI].[REGISTRO_MESA] SET COMANDA = 2 WHERE MESA = 8 AND FACTURADO = 'false'");
                // COALESCE gives 0 on an empty table, so the ID_FACTUR > anterior filter still
                // matches the first invoice.
                int anterior = Convert.ToInt32(Filas("SELECT COALESCE(MAX(ID_FACTUR), 0) FROM [COI].[FACTUR]"));

                Cobra(8, "CLIENTE MESA OCHO");

                // One POLLO 1/4 gives a total of 25.00, saved with the NIT and name typed in
                // Cobra.
                Assert.Equal("25.00 7654321 CLIENTE MESA OCHO", Filas("SELECT TOTAL, NIT, NOMBRE FROM [COI].[FACTUR] WHERE NIT = '7654321' AND ID_FACTUR > " + anterior));
                Assert.Equal("P001 1.0000", Filas("SELECT D.COD_PRODUCTO, D.CANTIDAD FROM [COI].[FACTUR_DETALLE] D JOIN [COI].[FACTUR] F ON F.ID_FACTUR = D.ID_FACTUR WHERE F.NIT = '7654321' AND F.ID_FACTUR > " + anterior));
                // An empty result means no uninvoiced rows are left, so the table is free.
                Assert.Equal("", Pedido(8));
                string factura = ImpresoPdf(antes, "CLIENTE MESA OCHO");
                Assert.Contains("POLLO 1/4", factura);
                Assert.Contains("25.00", factura);
                // Newlines are replaced because the amount in words may wrap across lines in the
                // PDF text.
                Assert.Contains("VEINTICINCO 00/100 BOLIVIANOS", factura.Replace("\n", " "));
            }
            finally
            {
                Cierra();
            }
        }

        /// <summary>
        /// With 10 % off the table's 25.00, paying the net 22.50 in cash is enough to invoice it, and
        /// the invoice keeps the discount once.
        /// </summary>
        [Fact]
        public void CobroDeMesa_ConDescuento_PagandoElNetoGuardaLaFactura()
        {
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            EnlazaQr();
            try
            {
                FacturacionMesas pedido = AbreMesa(6);
                PulsaSinMensajes(pedido, "POLLO 1/4");
                PulsaSinMensajes(pedido, "PREPARAR");
                // Same comanda marking as in the previous test, so the lines can be charged.
                Filas("UPDATE [COI].[REGISTRO_MESA] SET COMANDA = 2 WHERE MESA = 6 AND FACTURADO = 'false'");
                int anterior = UltimaFactura();

                FacturarMesas cobro = AbreCobro(6);
                Campo<TextBox>(cobro, "txtNit").Text = "7654321";
                Campo<TextBox>(cobro, "txtRazonSocial").Text = "CLIENTE MESA CON DESCUENTO";
                Campo<TextBox>(cobro, "txtPorcentaje").Text = "10";
                // 10 % of 25.00 is 2.50, leaving a net of 22.50. The field must show this before
                // any cash is typed.
                Assert.Equal("22.50", Campo<TextBox>(cobro, "txtNetoPagar").Text);
                // Cash equals the net exactly, with no change due.
                Campo<TextBox>(cobro, "txtEfectivoBs").Text = "22.50";
                PulsaSinMensajes(cobro, "Agregar ↓");
                PulsaSinMensajes(cobro, "Aceptar");

                // The total is stored net (22.50) with the discount (2.50) in its own column,
                // counted once.
                Assert.Equal("22.50 2.50 7654321 CLIENTE MESA CON DESCUENTO", Filas("SELECT TOTAL, DESCUENTO, NIT, NOMBRE FROM [COI].[FACTUR] WHERE NIT = '7654321' AND ID_FACTUR > " + anterior));
                // The invoice and its line are charged 22.50, the line's 2.50 off recorded.
                Assert.Equal("22.50 2.5000 22.5000", Filas("SELECT F.COBRADO, D.DESCUENTO, D.COBRADO FROM [COI].[FACTUR] F JOIN [COI].[FACTUR_DETALLE] D ON D.ID_FACTUR = F.ID_FACTUR WHERE F.NIT = '7654321' AND F.ID_FACTUR > " + anterior));
                Assert.Equal("", Pedido(6));
            }
            finally
            {
                Cierra();
            }
        }

        /// <summary>
        /// A table charged to a customer's account (invoiced, WL_FACTCXC) with 10 % off its 25.00:
        /// the printed invoice carries the 2.50 discount.
        /// </summary>
        [Fact]
        public void CobroDeMesa_ACuentaDeClienteConDescuento_ImprimeLaFacturaConSuDescuento()
        {
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            EnlazaQr();
            // Account sales are invoiced. The old value is restored in finally.
            string factcxc = Config("WL_FACTCXC", "True");
            // A timestamp down to tenths of a second keeps the account code distinct between runs.
            // Substring(1) drops the "C" and uses the digits as the NIT.
            string codigo = "C" + DateTime.Now.ToString("yyMMddHHmmssf");
            Filas("INSERT INTO [COI].[CUENTA_CREDITO] (CODIGO, PERSONAL, NOMBRE, NIT, RAZON_SOCIAL) VALUES ('" + codigo + "', false, 'CUENTA " + codigo +
                "', '" + codigo.Substring(1) + "', 'CUENTA " + codigo + "')");
            // The account starts with a balance of 100.
            Filas("INSERT INTO [COI].[SALDO_CREDITO] (CODIGO, PERSONAL, SALDO) VALUES ('" + codigo + "', false, 100)");
            var antes = new HashSet<string>(Directory.GetFiles(Impresion, "*.pdf"));
            try
            {
                FacturacionMesas pedido = AbreMesa(2);
                PulsaSinMensajes(pedido, "POLLO 1/4");
                PulsaSinMensajes(pedido, "PREPARAR");
                Filas("UPDATE [COI].[REGISTRO_MESA] SET COMANDA = 2 WHERE MESA = 2 AND FACTURADO = 'false'");

                FacturarMesas cobro = AbreCobro(2);
                Campo<TextBox>(cobro, "txtPorcentaje").Text = "10";
                // The callback receives the dialog that the button opens. It fills in the account
                // code and name and accepts before control returns.
                Pulsa(cobro, "&Personal o Cliente", f =>
                {
                    var cuenta = (CuentasporCobrarMesas)f;
                    cuenta.txtCodigo.Text = codigo;
                    cuenta.txtNombre.Text = "CUENTA " + codigo;
                    cuenta.btnaceptarCxC.PerformClick();
                });
                PulsaSinMensajes(cobro, "Aceptar");

                string factura = ImpresoPdf(antes, "CUENTA " + codigo);
                // The expected text is checked as written, including the "[]" before "Descuento".
                Assert.Contains("[]Descuento: Bs", factura);
            }
            finally
            {
                Config("WL_FACTCXC", factcxc);
                Cierra();
            }
        }

        /// <summary>
        /// VENTAS → VENTA MESAS (FacturacionMesasEstandar) at the counter: no table (0); the
        /// quantity changed on the calculator, PREPARAR stores and prints the order, and COBRAR
        /// MESAS invoices it.
        /// </summary>
        [Fact]
        public void VentaMesasEnMostrador_SePreparaConSuCantidadYSeCobra()
        {
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            string comanda = Config("WL_COMANDA", "True");
            string pantallas = Config("WL_IMP_COMANDAP", "True");
            var antes = new HashSet<string>(Directory.GetFiles(Impresion));
            try
            {
                // The counter sale stores its order under table 0, so Entra(0) clears that table's
                // earlier rows.
                Entra(0);
                PulsaSinMensajes(SubMenuVentas.SMVentas, "VENTA MESAS");
                FacturacionMesasEstandar venta = Application.OpenForms.OfType<FacturacionMesasEstandar>().Single();
                PulsaSinMensajes(venta, "POLLO 1/4");
                PulsaSinMensajes(venta, "CAMBIAR CANTIDAD");
                CalculadoraMesas calculadora = Application.OpenForms.OfType<CalculadoraMesas>().Single();
                calculadora.txtnumeros.Text = "2";
                // Sets the last line to quantity 2. The sale screen must be enabled again once the
                // calculator closes.
                calculadora.button2.PerformClick();
                Assert.True(venta.Enabled);
                PulsaSinMensajes(venta, "PREPARAR");

                // Two units of P001 are saved as one row with quantity 2.00.
                Assert.Equal("P001 2.00", Pedido(0));
                string impreso = "";
                for (int i = 0; i < 50 && !impreso.Contains("Nro. Mesa: 0"); i++)
                {
                    System.Threading.Thread.Sleep(200);
                    impreso = string.Join("\n", Directory.GetFiles(Impresion, "*.prn").Where(f => !antes.Contains(f))
                        .Select(f => Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(f))));
                }
                Assert.Contains("Nro. Mesa: 0", impreso);
                Assert.Contains("POLLO 1/4", impreso);

                // The highest invoice id before charging, as in the table test.
                int anterior = Convert.ToInt32(Filas("SELECT COALESCE(MAX(ID_FACTUR), 0) FROM [COI].[FACTUR]"));
                Cobra(0, "CLIENTE VENTA MESAS");
                // 2 × 25.00 gives a total of 50.00.
                Assert.Equal("50.00 7654321 CLIENTE VENTA MESAS", Filas("SELECT TOTAL, NIT, NOMBRE FROM [COI].[FACTUR] WHERE NIT = '7654321' AND ID_FACTUR > " + anterior));
                Assert.Equal("", Pedido(0));
            }
            finally
            {
                Config("WL_COMANDA", comanda);
                Config("WL_IMP_COMANDAP", pantallas);
                Cierra();
            }
        }

        /// <summary>VENTA MESAS: MAS OPCIONES hides ANULAR FACTURA, RETORNAR brings it back.</summary>
        [Fact]
        public void VentaMesas_AlRetornarDeMasOpcionesVuelveAnularFactura()
        {
            try
            {
                Entra(0);
                PulsaSinMensajes(SubMenuVentas.SMVentas, "VENTA MESAS");
                FacturacionMesasEstandar venta = Application.OpenForms.OfType<FacturacionMesasEstandar>().Single();
                PulsaSinMensajes(venta, "MAS OPCIONES");
                PulsaSinMensajes(venta, "RETORNAR");
                // ANULAR FACTURA must be visible again after the MAS OPCIONES → RETORNAR round
                // trip.
                Assert.Contains(Botones(venta), b => b.Text == "ANULAR FACTURA" && b.Visible);
            }
            finally
            {
                // Closing it after ControlMesas is gone would show that disposed screen again.
                Application.OpenForms.OfType<FacturacionMesasEstandar>().SingleOrDefault()?.Dispose();
                Cierra();
            }
        }

        /// <summary>VENTA MESAS with recipes on: 3 wholesale and 0 units of POLLO 1/4 take 3 from stock.</summary>
        [Fact]
        public void VentaMesasConReceta_PrecioDetalleDescuentaLaCantidadEscrita()
        {
            string receta = Config("WL_RECETA", "True");
            string saldo = Config("WL_SALDOINSUMO", "True");
            // Ingredient TI03 starts at 100, and recipe 9103 makes P001 use 1 per unit.
            Filas("INSERT INTO coi.stockinsumo (codigo, activo, articulo, saldoactual) VALUES ('TI03', true, 'PRESA', 100)");
            Filas("INSERT INTO coi.receta VALUES (9103, 'P001')");
            Filas("INSERT INTO coi.receta_insumo VALUES (9103, 'TI03', 1)");
            try
            {
                Entra(0);
                PulsaSinMensajes(SubMenuVentas.SMVentas, "VENTA MESAS");
                FacturacionMesasEstandar venta = Application.OpenForms.OfType<FacturacionMesasEstandar>().Single();
                // 3 wholesale plus 0 single units: the quantity written is 3.
                Campo<TextBox>(venta, "txtCantMayorista").Text = "3";
                Campo<TextBox>(venta, "txtCantUnitaria").Text = "0";
                // Calls the price-detail routine directly and expects no message boxes.
                Assert.Empty(Ejecuta(() => venta.ArmaGrillaVentaPreciosDetalle("P001")));
                // 100 − 3 gives 97 left.
                Assert.Equal("97.0000", Filas("SELECT saldoactual FROM coi.stockinsumo WHERE codigo = 'TI03'"));
            }
            finally
            {
                Config("WL_RECETA", receta);
                Config("WL_SALDOINSUMO", saldo);
                Filas("DELETE FROM coi.receta_insumo WHERE id_receta = 9103");
                Filas("DELETE FROM coi.receta WHERE id_receta = 9103");
                Filas("DELETE FROM coi.stockinsumo WHERE codigo = 'TI03'");
                // Disposed before Cierra for the same reason as in the previous test.
                Application.OpenForms.OfType<FacturacionMesasEstandar>().SingleOrDefault()?.Dispose();
                Cierra();
            }
        }

        /// <summary>An order whose second line carries a soda (column 9) has sodas.</summary>
        [Fact]
        public void PedidoConSodaEnLaSegundaFila_HaySodas()
        {
            try
            {
                FacturacionMesas pedido = AbreMesa(9);
                // Two data rows after the header row. Only row 2 gets a value in column 9, so a
                // check that looked only at row 1 would return false.
                pedido.grid1.Rows = 3;
                pedido.grid1.Cell(2, 9).Text = "COCA COLA";
                // HaySodas is private and is reached by reflection. If the name no longer matches,
                // GetMethod returns null and Invoke throws.
                var haySodas = typeof(FacturacionMesas).GetMethod("HaySodas", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                Assert.True((bool)haySodas.Invoke(pedido, null));
            }
            finally
            {
                Cierra();
            }
        }

        [Fact]
        public void PedidoVacio_NoSePuedeEnviar()
        {
            try
            {
                FacturacionMesas pedido = AbreMesa(9);
                // Passes whether the PREPARAR button is disabled or absent.
                Assert.DoesNotContain(Botones(pedido), b => b.Text == "PREPARAR" && b.Enabled);
                // Nothing was stored for table 9, whose earlier rows Entra had already marked
                // invoiced.
                Assert.Equal("", Pedido(9));
            }
            finally
            {
                Cierra();
            }
        }
    }
}
