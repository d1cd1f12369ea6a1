using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CommonClass;
using Xunit;
using static VelleLio.Tests.Pantallas;

namespace VelleLio.Tests
{
    /// <summary>
    /// Options of the counter sale run as the cashier runs them: vouchers,
    /// post-paid orders, charges to an account, delivery and the institutional sale. Each test
    /// logs in as 0001, opens VENTA MOSTRADOR, presses the option and reads back the saved rows
    /// and the printed slip (the printer stand-in's PDF in VELLELIO_IMPRESION).
    /// </summary>
    [Collection("Programa")]
    public class OpcionesCuentasTests
    {
        /// <summary>The open dialog of that type.</summary>
        private static T Abierto<T>() where T : Form => Application.OpenForms.OfType<T>().Last();

        /// <summary>Types the text in the box and presses Enter, as a reader or the keyboard does.</summary>
        private static List<string> Escribe(TextBox caja, string texto)
        {
            caja.Text = texto;
            var tecla = typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return Ejecuta(() => tecla.Invoke(caja, new object[] { new KeyEventArgs(Keys.Enter) }));
        }

        /// <summary>A code of the test's own for names and keys.</summary>
        private static string Unico() => DateTime.Now.ToString("yyMMddHHmmssf");

        /// <summary>
        /// Logs in as cashier 0001 and opens VENTAS → VENTA MOSTRADOR. With <paramref name="enLinea"/>
        /// the login reads WL_ACT_FACT_SFE on (electronic invoicing); the setting is put back at once,
        /// since only the login reads it.
        /// </summary>
        private static Facturacion AbreVenta(bool enLinea = false)
        {
            PreparaMostrador();
            // Other sessions' tests may hold the setting on for a moment.
            for (int i = 0; !enLinea && i < 120 && Convert.ToString(Valor("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = 'WL_ACT_FACT_SFE'")) == "True"; i++)
                System.Threading.Thread.Sleep(500);
            try
            {
                if (enLinea) Valor("UPDATE [COI].[CONFIG] SET VALOR = 'True' WHERE VARIABLE = 'WL_ACT_FACT_SFE'");
                Ingresa();
            }
            finally
            {
                if (enLinea) Valor("UPDATE [COI].[CONFIG] SET VALOR = 'False' WHERE VARIABLE = 'WL_ACT_FACT_SFE'");
            }
            Assert.Equal(enLinea, Principal.ActivaSFE);
            // The vouchers are shown for the company's own branches; the branch sells to institutions.
            Principal.WL_EMP_ALRERA = true;
            Principal.WL_VEN_INSTITUC = true;
            Assert.Empty(Pulsa(MenuPrincipal.MPrincipal, "VENTAS"));
            Assert.Empty(Pulsa(SubMenuVentas.SMVentas, "VENTA MOSTRADOR"));
            return Facturacion.frmFacturacion;
        }

        private static void Cierra()
        {
            Principal.WL_EMP_ALRERA = Principal.WL_VEN_INSTITUC = Principal.ActivaSFE = false;
            Pantallas.Cierra();
        }

        [Fact]
        public void ValeDeProducto_GuardaLaVentaSinCobroMarcaElValeCanjeadoEImprimeElVale()
        {
            // A product voucher for two POLLO 1/4 (P001).
            string codigo = NuevoVale("P", 25, "P001");
            int anterior = UltimaFactura();
            var antes = Impresos();
            try
            {
                Facturacion venta = AbreVenta();
                Assert.Empty(Pulsa(venta, "MAS OPCIONES"));
                Assert.Empty(Pulsa(venta, "VALES"));
                ValesQR lectura = Abierto<ValesQR>();
                Assert.Empty(Escribe(Campo<TextBox>(lectura, "txtCodigo"), codigo));
                Assert.Empty(Pulsa(lectura, "ACEPTAR"));
                Assert.Empty(Pulsa(venta, "IMPRIMIR VALE"));
                DatosValeProducto datos = Abierto<DatosValeProducto>();
                datos.txtnombre.Text = "VALE " + codigo;
                Assert.Equal(new[] { "Transacción realizada exitosamente" }, Pulsa(datos, "IMPRIMIR"));

                // Saved without invoice nor charge, the whole sale covered by the voucher, which is
                // redeemed; the voucher slip is printed.
                int id = Convert.ToInt32(Valor("SELECT MAX(ID_FACTUR) FROM [COI].[FACTUR] WHERE NOMBRE = 'VALE " + codigo + "'"));
                Assert.True(id > anterior);
                Assert.Equal("0 True 0.00 50.00", Filas("SELECT FACTURA, VALE, COBRADO, VALES FROM [COI].[FACTUR] WHERE ID_FACTUR = " + id));
                Assert.Equal("P001 2.0000", Filas("SELECT COD_PRODUCTO, CANTIDAD FROM [COI].[FACTUR_DETALLE] WHERE ID_FACTUR = " + id));
                Assert.Equal("True", Filas("SELECT CANJEADO FROM [dbo].[VALESLIBERADOS] WHERE CODVALEQR = '" + codigo + "'"));
                string vale = Impreso(antes, codigo);
                Assert.Contains("DETALLE DE VALE", vale);
                Assert.Contains("Cliente: C001", vale);
                Assert.Matches(codigo + @"\s*P001\s+25.00", vale);
            }
            finally
            {
                Cierra();
            }
        }

        /// <summary>A voucher of the test's own, released to customer C001.</summary>
        private static string NuevoVale(string tipo, double valor, string observacion)
        {
            string codigo = "C001VQ" + tipo + (DateTime.Now.Ticks / 10000 % 1000000000).ToString("000000000");
            Valor("INSERT INTO [dbo].[VALESLIBERADOS] (CODREFERENCIA, CODVALE, CODTIPOVALE, CODCLIENTE, NUMLIBERADO, VALOR, AUTORIZADO, ANULADO, " +
                "SUCURSALES, CANJEADO, OBSERVACION, CODVALEQR, DESCUENTO) VALUES ('C001', " + int.Parse(codigo.Substring(7)) + ", '" + tipo +
                "', 'C001', 2, " + valor + ", true, false, true, false, '" + observacion + "', '" + codigo + "', 0)");
            return codigo;
        }

        [Fact]
        public void ValeQrDeValor_PagaLaFacturaEnLineaYQuedaCanjeado()
        {
            string codigo = NuevoVale("V", 25, "VALE QR DE PRUEBA");
            try
            {
                Facturacion venta = AbreVenta(true);
                Assert.Empty(Pulsa(venta, "MAS OPCIONES"));
                Assert.Empty(Pulsa(venta, "VALES"));
                ValesQR lectura = Abierto<ValesQR>();
                Assert.Empty(Escribe(Campo<TextBox>(lectura, "txtCodigo"), codigo));
                Assert.Empty(Pulsa(lectura, "ACEPTAR"));
                Assert.Empty(Pulsa(venta, "RETORNAR"));
                Assert.Empty(Pulsa(venta, "POLLO 1/4"));
                Assert.Empty(Pulsa(venta, "FACTURACION"));
                Facturar cobro = Facturacion.frmFacturar;
                Campo<TextBox>(cobro, "numero_1").Text = "1234567";
                Campo<TextBox>(cobro, "txtRazonSocial").Text = codigo;
                var antes = Impresos();
                Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick());

                // The invoice is paid by the voucher (payment method 27, gift card) and the
                // voucher is redeemed against it.
                Assert.Equal("25.00 27 25.0", Filas("SELECT C.MONTOTOTAL, C.CODIGOMETODOPAGO, C.MONTOGIFTCARD FROM [COI].[SFE_FACTURACABECERA] C " +
                    "JOIN [DBO].[VALESLIBERADOS] V ON V.NUMAUTORIZFACTEMITIDA = C.CUF AND V.FACTURARESPALDO = C.NUMEROFACTURA::INTEGER " +
                    "WHERE V.CANJEADO AND V.CODVALEQR = '" + codigo + "'"));
                Assert.Equal("C001 C001 True", Filas("SELECT COD_REFERENCIA, COD_CLIENTE, CON_FACTURA FROM [COI].[VALE_CANJEADO] WHERE COD_VALE = '" + int.Parse(codigo.Substring(7)) + "'"));
                string factura = Impreso(antes, "Social: " + codigo);
                // The slip shows the gift card and nothing left to pay.
                Assert.Contains("MONTO GIFT CARD", factura);
                Assert.Contains("SON: CERO 00/100 BOLIVIANOS", factura);
            }
            finally
            {
                Cierra();
            }
        }

        /// <summary>Sells a POLLO 1/4 (25.00 Bs) and goes to the charge screen (Facturar).</summary>
        private static Facturar Cobro(Facturacion venta)
        {
            Assert.Empty(Pulsa(venta, "POLLO 1/4"));
            Assert.Empty(Pulsa(venta, "FACTURACION"));
            return Facturacion.frmFacturar;
        }

        /// <summary>
        /// Sells a POLLO 1/4 and charges it to a new account of the test's own (a customer's, or
        /// with <paramref name="personal"/> an employee's) with 100 Bs of balance, which the branch
        /// keeps (WL_SALDCXC). Returns the account's name; the sale is saved on FACTURAR. With
        /// <paramref name="facturada"/> account sales are invoiced (WL_FACTCXC), electronically.
        /// </summary>
        private static string CargaACuenta(bool personal, bool facturada = false)
        {
            string codigo = (personal ? "E" : "C") + Unico();
            Valor("INSERT INTO [COI].[CUENTA_CREDITO] (CODIGO, PERSONAL, NOMBRE, NIT, RAZON_SOCIAL) VALUES ('" + codigo + "', " + personal +
                ", 'CUENTA " + codigo + "', '" + codigo.Substring(1) + "', 'CUENTA " + codigo + "')");
            Valor("INSERT INTO [COI].[SALDO_CREDITO] (CODIGO, PERSONAL, SALDO) VALUES ('" + codigo + "', " + personal + ", 100)");
            Facturacion venta = AbreVenta(facturada);
            // The invoiced sale is printed on a sheet printer.
            if (facturada) Funciones.grabarRegedit("TipoImpresora", "0", Microsoft.Win32.RegistryValueKind.String);
            Facturar cobro = Cobro(venta);
            Principal.WL_SALDCXC = true;
            Principal.WL_FACTCXC = facturada;
            Assert.Empty(Pulsa(cobro, "CUENTAS POR COBRAR"));
            CuentasporCobrar cuenta = Abierto<CuentasporCobrar>();
            Assert.Equal("25.00", cuenta.Monto.Text);
            cuenta.personal.Checked = personal;
            Campo<TextBox>(cuenta, "txtCodigo").Text = codigo;
            Assert.Empty(Pulsa(cuenta, "BUSCAR"));
            Assert.Empty(Pulsa(cuenta, "ACEPTAR"));
            Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick());
            Assert.Equal(75.0, Convert.ToDouble(Valor("SELECT SALDO FROM [COI].[SALDO_CREDITO] WHERE CODIGO = '" + codigo + "'")));
            return "CUENTA " + codigo;
        }

        [Fact]
        public void CargoACuentaDeCliente_GuardaLaVentaACreditoDescuentaElSaldoEImprimeLaNota()
        {
            var antes = Impresos();
            try
            {
                string nombre = CargaACuenta(false);
                // Without invoicing of account sales (WL_FACTCXC off) the sale is kept without an
                // invoice number, all of it on account, for the customer's name.
                Assert.Equal("0 25.00 25.00 0001", Filas("SELECT FACTURA, TOTAL, CUENTAS_X_COBRAR, COD_CLIENTE FROM [COI].[FACTUR] WHERE NOMBRE = '" + nombre + "'"));
                string nota = Impreso(antes, "-" + nombre);
                Assert.Matches(@"POLLO 1/4\s+1.00\s+25.00\s+25.00", nota);
                Assert.Matches(@"TOTAL: Bs\s+25.00", nota);
            }
            finally
            {
                Principal.WL_SALDCXC = false;
                Cierra();
            }
        }

        /// <summary>Invoiced account sale, electronic invoicing on, sheet printer (TipoImpresora 0).</summary>
        [Fact]
        public void CargoACuentaDeCliente_FacturadaEnLineaEnImpresoraDeHoja_GuardaLaFacturaYConcluyeLaVenta()
        {
            string impresora = Funciones.leerRegedit("TipoImpresora");
            try
            {
                string nombre = CargaACuenta(false, true);
                Assert.True(Facturar.VentaConcluida);
                Assert.Equal("25.00", Filas("SELECT MONTOTOTAL FROM [COI].[SFE_FACTURACABECERA] WHERE NOMBRERAZONSOCIAL = '" + nombre + "'"));
            }
            finally
            {
                Funciones.grabarRegedit("TipoImpresora", impresora, Microsoft.Win32.RegistryValueKind.String);
                Principal.WL_SALDCXC = Principal.WL_FACTCXC = false;
                Cierra();
            }
        }

        [Fact]
        public void CargoACuentaDelPersonal_GuardaLaVentaComoPersonalYDescuentaElSaldoDelEmpleado()
        {
            var antes = Impresos();
            try
            {
                // Staff accounts are kept under customer code 0002.
                string nombre = CargaACuenta(true);
                Assert.Equal("0 25.00 25.00 0002", Filas("SELECT FACTURA, TOTAL, CUENTAS_X_COBRAR, COD_CLIENTE FROM [COI].[FACTUR] WHERE NOMBRE = '" + nombre + "'"));
                Assert.Matches(@"TOTAL: Bs\s+25.00", Impreso(antes, "-" + nombre));
            }
            finally
            {
                Principal.WL_SALDCXC = false;
                Cierra();
            }
        }

        /// <summary>
        /// A sale on account whose products are invoiced (WL_FACT_TERCERO) by two companies of the
        /// test's own, none of them the branch's (WC_TITULO1): each keeps its sale, and the balance is
        /// lowered and the note printed once, for the whole sale.
        /// </summary>
        [Fact]
        public void CargoACuentaDeCliente_ConProductosDeDosEmpresasTerceras_DescuentaElSaldoEImprimeLaNota()
        {
            string tercero = Convert.ToString(Valor("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = 'WL_FACT_TERCERO'"));
            CambiaConfig("WL_FACT_TERCERO", "True");
            Valor("INSERT INTO coi.dosificacion (num_autorizacion, cod_sucursal, empresa, nit, fecha_limite_emision) VALUES " +
                "('8800000000001', '01', 'TERCERA UNO SRL', '8800001', '2099-12-31'), ('8800000000002', '01', 'TERCERA DOS SRL', '8800002', '2099-12-31')");
            Valor("INSERT INTO coi.empresa_producto (cod_producto, empresa, nit) VALUES ('P001', 'TERCERA UNO SRL', '8800001'), ('B001', 'TERCERA DOS SRL', '8800002')");
            string codigo = "C" + Unico();
            Valor("INSERT INTO [COI].[CUENTA_CREDITO] (CODIGO, PERSONAL, NOMBRE, NIT, RAZON_SOCIAL) VALUES ('" + codigo + "', false, 'CUENTA " + codigo + "', '" +
                codigo.Substring(1) + "', 'CUENTA " + codigo + "')");
            Valor("INSERT INTO [COI].[SALDO_CREDITO] (CODIGO, PERSONAL, SALDO) VALUES ('" + codigo + "', false, 100)");
            var antes = Impresos();
            try
            {
                Facturacion venta = AbreVenta();
                Assert.Empty(Pulsa(venta, "POLLO 1/4"));
                Assert.Empty(Pulsa(venta, "BEBIDAS"));
                Assert.Empty(Pulsa(venta, "COCA COLA 500ML"));
                Assert.Empty(Pulsa(venta, "FACTURACION"));
                Facturar cobro = Facturacion.frmFacturar;
                Principal.WL_SALDCXC = true;
                Assert.Empty(Pulsa(cobro, "CUENTAS POR COBRAR"));
                CuentasporCobrar cuenta = Abierto<CuentasporCobrar>();
                Campo<TextBox>(cuenta, "txtCodigo").Text = codigo;
                Assert.Empty(Pulsa(cuenta, "BUSCAR"));
                Assert.Empty(Pulsa(cuenta, "ACEPTAR"));
                Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick());

                Assert.Equal("8.00;25.00", Filas("SELECT TOTAL FROM [COI].[FACTUR] WHERE NOMBRE = 'CUENTA " + codigo + "' ORDER BY TOTAL"));
                Assert.Equal(67.0, Convert.ToDouble(Valor("SELECT SALDO FROM [COI].[SALDO_CREDITO] WHERE CODIGO = '" + codigo + "'")));
                Assert.Matches(@"TOTAL: Bs\s+33.00", Impreso(antes, "-CUENTA " + codigo));
            }
            finally
            {
                CambiaConfig("WL_FACT_TERCERO", tercero);
                Valor("DELETE FROM coi.empresa_producto WHERE nit IN ('8800001', '8800002')");
                Valor("DELETE FROM coi.dosificacion WHERE nit IN ('8800001', '8800002')");
                Principal.WL_SALDCXC = false;
                Cierra();
            }
        }

        /// <summary>A delivery order as the telephonist's terminal saves it (Facturar.registrar_Click).</summary>
        private static int NuevoPedido(string cliente)
        {
            return Convert.ToInt32(Valor("INSERT INTO [COI].[DELIVERY] (CLIENTE, TIPO_PAGO, PRODUCTOS, CALLE, ZONA) VALUES (" +
                "'[{\"varCodigo\": \"D0001\", \"varNombre\": \"" + cliente + "\", \"varDireccion\": \"AV. BLANCO GALINDO 500\", \"varNDireccion\": \"1\", " +
                "\"varNIT\": \"1234567\", \"varRazonSocial\": \"PEREZ\", \"varCostoEnvio\": \"5\"}]', '[]', " +
                "'[{\"Cod_Producto\": \"P001\", \"Cantidad\": 2, \"Descripcion\": \"POLLO 1/4 - PIERNA\", \"Precio\": \"25.00\", \"Debe\": \"50.00\", " +
                "\"Producto\": \"POLLO 1/4\", \"LocalLlevar\": \"LLEVAR\"}]', 'BLANCO GALINDO', 'OESTE') RETURNING DELIVERY"));
        }

        /// <summary>POST PAGO: the cashier opens the saved order in the sale.</summary>
        private static Facturacion AbrePedido(int pedido)
        {
            Facturacion venta = AbreVenta();
            Assert.Empty(Pulsa(venta, "POST PAGO"));
            ReservasyDelivery reservas = Abierto<ReservasyDelivery>();
            DataGridView pedidos = reservas.Controls.OfType<DataGridView>().Single();
            pedidos.CurrentCell = pedidos.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToInt32(r.Cells["DELIVERY"].Value) == pedido).Cells[0];
            Assert.Empty(Pulsa(reservas, "ABRIR"));
            return venta;
        }

        [Fact]
        public void PedidoDeDeliveryReservado_SeAbreConSusProductosSeFacturaYQuedaFacturado()
        {
            string cliente = "DELIVERY " + Unico();
            int pedido = NuevoPedido(cliente);
            int anterior = UltimaFactura();
            var antes = Impresos();
            try
            {
                Facturacion venta = AbrePedido(pedido);
                Assert.Equal("True", Filas("SELECT EN_USO FROM [COI].[DELIVERY] WHERE DELIVERY = " + pedido));
                Assert.Equal("POLLO 1/4 - PIERNA", venta.grid1.Cell(1, 3).Text);

                Assert.Empty(Pulsa(venta, "FACTURACION"));
                Facturar cobro = Facturacion.frmFacturar;
                Campo<TextBox>(cobro, "numero_1").Text = "1234567";
                Campo<TextBox>(cobro, "txtRazonSocial").Text = cliente;
                Campo<TextBox>(cobro, "numero_2").Text = "50";
                Assert.Empty(Pulsa(cobro, "AGREGAR"));
                Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick());

                // The invoice holds the order's products and the order is marked invoiced.
                int id = Convert.ToInt32(Valor("SELECT MAX(ID_FACTUR) FROM [COI].[FACTUR] WHERE NOMBRE = '" + cliente + "'"));
                Assert.True(id > anterior);
                Assert.Equal("50.00 50.00", Filas("SELECT TOTAL, EFECTIVO FROM [COI].[FACTUR] WHERE ID_FACTUR = " + id));
                Assert.Equal("P001 2.0000 50.0000", Filas("SELECT COD_PRODUCTO, CANTIDAD, COBRADO FROM [COI].[FACTUR_DETALLE] WHERE ID_FACTUR = " + id));
                Assert.Equal("True False", Filas("SELECT FACTURADO, EN_USO FROM [COI].[DELIVERY] WHERE DELIVERY = " + pedido));
                Assert.Contains("SON: CINCUENTA 00/100 BOLIVIANOS", Impreso(antes, cliente));
            }
            finally
            {
                Cierra();
            }
        }

        [Fact]
        public void VentaInstitucional_FacturaAlCreditoDelEmpleadoYBajaSuSaldoInstitucional()
        {
            // An employee of an institution of the test's own, with 100 Bs of credit.
            string ci = "9" + Unico();
            Valor("INSERT INTO [COI].[CLIENTE_INSTITUCIONAL] (COD_EMP_INSTITUCIONAL, COD_CLIENTE_EMPRESA, EMPRESA, NOMBRES, APELLIDOS, CI, NIT, " +
                "RAZON_SOCIAL, CREDITO) VALUES ('EI" + ci + "', 'C001', 'EMPRESA CLIENTE SRL', 'ANA', 'ROJAS', '" + ci + "', '" + ci + "', 'ROJAS " + ci + "', 100)");
            var antes = Impresos();
            try
            {
                Facturacion venta = AbreVenta(true);
                // Account sales are invoiced; the balances are kept by the institutions' web service.
                Principal.WL_FACTCXC = Principal.WL_EMPINSWEBAPI = true;
                Assert.Empty(Pulsa(venta, "POLLO 1/4"));
                Assert.Empty(Pulsa(venta, "VENTA INSTITUCIONAL"));
                var busqueda = Abierto<VelleLio.ClienteInstitucional.BusquedaClienteInstitucional>();
                Campo<TextBox>(busqueda, "txtCi").Text = ci;
                Assert.Empty(Pulsa(busqueda, "BUSCAR"));
                Assert.Empty(Pulsa(busqueda, "ACEPTAR"));
                // The balance left after this sale.
                Assert.Equal("75", venta.lblSaldoDisponible.Text);
                Assert.Empty(Pulsa(venta, "FACTURACION"));
                Ejecuta(() => Campo<Button>(Facturacion.frmFacturar, "button8").PerformClick());

                // Invoiced on account (payment method 6) to the employee; the institution's web
                // service adds the sale to what the employee consumed.

                Assert.Equal("25.00 6 ROJAS " + ci, Filas("SELECT C.MONTOTOTAL, C.CODIGOMETODOPAGO, C.NOMBRERAZONSOCIAL FROM [COI].[SFE_FACTURACABECERA] C WHERE C.NUMERODOCUMENTO = '" + ci + "'"));
                Assert.Equal("C001 25.0", Filas("SELECT CODCLIENTE, TOTALCONSUMIDO FROM [DBO].[EMPLEADOINSTITUCIONAL] WHERE CODEMPINSTITUCIONAL = 'EI" + ci + "'"));
                Assert.Contains("SON: VEINTICINCO 00/100 BOLIVIANOS", Impreso(antes, "NIT/CI/CEX: " + ci));
            }
            finally
            {
                Principal.WL_FACTCXC = Principal.WL_EMPINSWEBAPI = false;
                Cierra();
            }
        }

        [Fact]
        public void CancelarReserva_LiberaElPedidoYVaciaLaVenta()
        {
            int pedido = NuevoPedido("RESERVA " + Unico());
            try
            {
                Facturacion venta = AbrePedido(pedido);
                Assert.Empty(Pulsa(venta, "CANCELAR RESERVA"));
                Assert.Equal("False False", Filas("SELECT EN_USO, FACTURADO FROM [COI].[DELIVERY] WHERE DELIVERY = " + pedido));
                Assert.Equal(1, venta.grid1.Rows);
                Assert.False(venta.b9.Visible);
            }
            finally
            {
                Cierra();
            }
        }

        [Fact]
        public void Delivery_SeVendeAlClienteConSuNuevaDireccionYSeImprimeElEnvio()
        {
            // A delivery customer of the test's own.
            string codigo = "D" + Unico();
            Valor("INSERT INTO [COI].[CLIENTE_DELIVERY] (COD_CLIENTE, NOMBRE, TELEFONO, DIRECCION, ZONA, CALLE, COSTO_ENVIO) VALUES ('" + codigo +
                "', 'CLIENTE " + codigo + "', '70000002', 'AV. AMERICA 100', 'NORTE', 'AMERICA', 5)");
            var antes = Impresos();
            try
            {
                // After the telephonist registers an order, Facturar opens the delivery customers.
                Form padre = AbreVenta().MdiParent;
                Facturacion.frmFacturacion.Dispose();
                var clientes = new ClientesDelivery();
                Funciones.EjecutarForm(padre, clientes, false);
                Campo<TextBox>(clientes, "txtBuscar").Text = "CLIENTE " + codigo;
                Assert.Empty(Pulsa(clientes, "VENDER"));
                Facturacion venta = Facturacion.frmFacturacion;
                Assert.Empty(Pulsa(venta, "POLLO 1/4"));

                // The cashier changes the delivery address.
                Ejecuta(() => Campo<Button>(venta, "RetornaDelivery").PerformClick());
                ClientesDeliveryModif direccion = Abierto<ClientesDeliveryModif>();
                Campo<TextBox>(direccion, "txtDireccion").Text = "CALLE " + codigo;
                Assert.Empty(Pulsa(direccion, "ACEPTAR"));
                Assert.Equal("CALLE " + codigo, Filas("SELECT DIRECCION FROM [COI].[CLIENTE_DELIVERY] WHERE COD_CLIENTE = '" + codigo + "'"));

                Assert.Empty(Pulsa(venta, "FACTURACION"));
                Facturar cobro = Facturacion.frmFacturar;
                Campo<TextBox>(cobro, "numero_1").Text = "1234567";
                Campo<TextBox>(cobro, "txtRazonSocial").Text = "CLIENTE " + codigo;
                Campo<TextBox>(cobro, "numero_2").Text = "25";
                Assert.Empty(Pulsa(cobro, "AGREGAR"));
                Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick());

                // The order is saved invoiced, the invoice points at it, and the delivery slip goes
                // out with the new address.
                string pedido = Filas("SELECT DELIVERY FROM [COI].[DELIVERY] WHERE CLIENTE->0->>'varCodigo' = '" + codigo + "' AND FACTURADO");
                Assert.Equal("25.00 " + pedido, Filas("SELECT TOTAL, NUM_PEDIDO_DELIVERY FROM [COI].[FACTUR] WHERE NOMBRE = 'CLIENTE " + codigo + "'"));
                // The order ticket also names the customer: the slip is the job with "ENVIO".
                string envio = Impreso(antes, "ENVIO\nFecha Hora");
                Assert.Contains("Referencia: CALLE " + codigo, envio);
                Assert.Matches(@"Total Factura:\s+25.00", envio);
            }
            finally
            {
                Cierra();
            }
        }
    }
}
