using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;
using static VelleLio.Tests.Pantallas;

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
        /// <summary>
        /// Logs in, sells a POLLO 1/4 and two COCA COLA 500ML (41.00 Bs) at the counter, pays
        /// <paramref name="efectivo"/> Bs cash for the customer <paramref name="nombre"/> (whose
        /// e-mail is <paramref name="correo"/>) and presses FACTURAR. Returns the messages shown while charging.
        /// </summary>
        private static List<string> VendeAlContado(string efectivo, string nombre, string nit, string correo = "")
        {
            Facturar cobro = AbreCobro(nombre, nit);
            Campo<TextBox>(cobro, "txtEmail").Text = correo;
            return Cobra(cobro, efectivo);
        }

        /// <summary>
        /// Pays <paramref name="efectivo"/> Bs cash in the open charge and presses FACTURAR. Returns
        /// the messages shown while charging.
        /// </summary>
        private static List<string> Cobra(Facturar cobro, string efectivo)
        {
            Campo<TextBox>(cobro, "numero_2").Text = efectivo;
            PulsaSinMensajes(cobro, "AGREGAR");
            // With the NIT and the name given, FACTURAR is there to press.
            Button facturar = Campo<Button>(cobro, "button8");
            Assert.True(facturar.Enabled);
            return Ejecuta(() => facturar.PerformClick());
        }

        /// <summary>
        /// Logs in, sells a POLLO 1/4 and two COCA COLA 500ML (41.00 Bs) at the counter and opens
        /// the charge (Facturar) for the customer <paramref name="nombre"/>. Each test has a NIT of
        /// its own: once a NIT is known, the charge takes the name saved for it.
        /// </summary>
        private static Facturar AbreCobro(string nombre, string nit)
        {
            PreparaMostrador();
            Ingresa();

            PulsaSinMensajes(MenuPrincipal.MPrincipal, "VENTAS");
            PulsaSinMensajes(SubMenuVentas.SMVentas, "VENTA MOSTRADOR");
            Facturacion venta = Facturacion.frmFacturacion;
            PulsaSinMensajes(venta, "POLLO 1/4");
            PulsaSinMensajes(venta, "BEBIDAS");
            PulsaSinMensajes(venta, "COCA COLA 500ML");
            PulsaSinMensajes(venta, "CAMBIAR CANTIDAD");
            Facturacion.frmCalculadora.txtnumeros.Text = "2";
            PulsaSinMensajes(Facturacion.frmCalculadora, "ACEPTAR");
            Assert.Equal("41.00", Campo<Label>(venta, "Bs").Text);

            PulsaSinMensajes(venta, "FACTURACION");
            Facturar cobro = Facturacion.frmFacturar;
            Campo<TextBox>(cobro, "numero_1").Text = nit;
            Campo<TextBox>(cobro, "txtRazonSocial").Text = nombre;
            return cobro;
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

                string factura = ImpresoPdf(antes, "CLIENTE MOSTRADOR");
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
            string correo = "cliente.linea." + Guid.NewGuid().ToString("N").Substring(0, 8) + "@ejemplo.bo";
            try
            {
                Valor("UPDATE [COI].[CONFIG] SET VALOR = 'True' WHERE VARIABLE = 'WL_ACT_FACT_SFE'");
                List<string> mensajes = VendeAlContado("50", "CLIENTE EN LINEA", "7100002", correo);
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
                Assert.Contains("<codigoRecepcion>" + factura[2] + "</codigoRecepcion>", EstadoEnSiat(factura[0]));

                // The customer's mail carries the invoice copy and the stored XML, named auth_number.pdf/.xml.
                string mensaje = CommonClassTests.CorreoRecibido(correo).Replace("\r", "").Replace("\n", "");
                Assert.Contains("filename=" + factura[5] + "_" + factura[4] + ".pdf", mensaje);
                Assert.Contains("JVBERi0xLj", mensaje);
                Assert.Contains("filename=" + factura[5] + "_" + factura[4] + ".xml", mensaje);
                string xml = Convert.ToString(Valor("SELECT XML FROM [COI].[SFE_FACTURACABECERA] WHERE CUF = '" + factura[0] + "'"));
                Assert.Contains(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(xml)), mensaje);
            }
            finally
            {
                Cierra();
                Valor("UPDATE [COI].[CONFIG] SET VALOR = '" + anterior + "' WHERE VARIABLE = 'WL_ACT_FACT_SFE'");
            }
        }

        [Fact]
        public void VentaDeContingencia_GuardaSuXml_YLaVentaSiguienteSeEnviaEnLinea()
        {
            string anterior = Convert.ToString(Valor("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = 'WL_ACT_FACT_SFE'"));
            try
            {
                Valor("UPDATE [COI].[CONFIG] SET VALOR = 'True' WHERE VARIABLE = 'WL_ACT_FACT_SFE'");
                PreparaMostrador();
                Ingresa();
                PulsaSinMensajes(MenuPrincipal.MPrincipal, "VENTAS");
                PulsaSinMensajes(SubMenuVentas.SMVentas, "VENTA MOSTRADOR");
                Facturacion venta = Facturacion.frmFacturacion;

                // MAS OPCIONES > FACTURACION MANUAL: the paper invoice's CAFC and number.
                PulsaSinMensajes(venta, "POLLO 1/4");
                PulsaSinMensajes(venta, "MAS OPCIONES");
                PulsaSinMensajes(venta, "FACTURACION MANUAL");
                Form contingencia = Application.OpenForms.OfType<VelleLio.Facturacion_SFE.FacturaContingencias>().Single();
                string numero = (1 + Convert.ToInt32(Valor("SELECT COUNT(*) FROM [COI].[SFE_FACTURACABECERA] WHERE CAFC = 'CAFC7120'"))).ToString();
                Campo<TextBox>(contingencia, "txtCafc").Text = "CAFC7120";
                Campo<TextBox>(contingencia, "txtNumero").Text = numero;
                PulsaSinMensajes(contingencia, "ACEPTAR");
                Campo<TextBox>(Facturacion.frmFacturar, "numero_1").Text = "7120001";
                Campo<TextBox>(Facturacion.frmFacturar, "txtRazonSocial").Text = "CLIENTE CONTINGENCIA";
                Assert.Contains("Se registro la factura como tipo de emision OFFLINE, por favor revise.", Cobra(Facturacion.frmFacturar, "50"));
                // It is kept unsent with its XML, to go later in a package.
                string[] factura = Filas("SELECT CUF, ENVIADOSIN FROM [COI].[SFE_FACTURACABECERA] WHERE CAFC = 'CAFC7120' AND NUMEROFACTURA = '" + numero + "'").Split(' ');
                Assert.Equal("False", factura[1]);
                string xml = Convert.ToString(Valor("SELECT XML FROM [COI].[SFE_FACTURACABECERA] WHERE CUF = '" + factura[0] + "'"));
                Assert.Contains("<cuf>" + factura[0] + "</cuf>", xml);
                Assert.Contains("<cafc>CAFC7120</cafc>", xml);

                // After the sale summary, the next sale on the same screen is an e-invoice that reaches SIAT.
                PulsaSinMensajes(Application.OpenForms.OfType<ReporteVenta>().Single(), "ACEPTAR");
                string ultima = Convert.ToString(Valor("SELECT MAX(FACTURACABECERAID) FROM [COI].[SFE_FACTURACABECERA]"));
                PulsaSinMensajes(venta, "POLLO 1/4");
                PulsaSinMensajes(venta, "FACTURACION");
                Campo<TextBox>(Facturacion.frmFacturar, "numero_1").Text = "7120002";
                Campo<TextBox>(Facturacion.frmFacturar, "txtRazonSocial").Text = "CLIENTE TRAS CONTINGENCIA";
                List<string> mensajes = Cobra(Facturacion.frmFacturar, "50");
                string[] siguiente = Filas("SELECT ENVIADOSIN, CODIGORECEPCION, CAFC FROM [COI].[SFE_FACTURACABECERA] WHERE FACTURACABECERAID > " + ultima).Split(' ');
                Assert.True(siguiente[0] == "True", string.Join(" | ", mensajes));
                Assert.NotEqual("", siguiente[1]);
                Assert.Equal("", siguiente[2]);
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
                PulsaSinMensajes(Facturacion.frmFacturar, "CANCELAR");
            }
            finally
            {
                Cierra();
            }
        }

        /// <summary>
        /// A product whose scan puts 2 units on the line (CANT_PROMOCION 2), sold twice by the unit
        /// (box of 12 at 24.00, so 2.00 a unit): the unit line shows 4 units and charges the 2
        /// entered, as the first one was charged.
        /// </summary>
        [Fact]
        public void UnidadesSumadasALaLineaPorUnidad_SeCobranLasIngresadas()
        {
            Valor("INSERT INTO coi.stockproducto (cod_producto, cod_producto_padre, activo, articulo, precio, cod_unidad, precio_detalle, " +
                "cod_unidad_detalle, equivalencia_detalle, activo_detalle, cant_promocion) VALUES ('T801', '', true, 'CAJA PRUEBA', 24.00, 'CAJA', 24.00, " +
                "'UNIDAD', 12, true, 2) ON CONFLICT DO NOTHING");
            // Homologated as the menu's products are, so that it sells with electronic invoicing on too.
            Valor("INSERT INTO coi.sfe_homologacionproducto (codigoactividadid, productoidsin, productoid, activo) VALUES ('561000', '63310', 'T801', true) ON CONFLICT DO NOTHING");
            try
            {
                PreparaMostrador();
                Ingresa();
                PulsaSinMensajes(MenuPrincipal.MPrincipal, "VENTAS");
                PulsaSinMensajes(SubMenuVentas.SMVentas, "VENTA MOSTRADOR");
                Facturacion venta = Facturacion.frmFacturacion;
                for (int i = 0; i < 2; i++)
                {
                    Campo<Label>(venta, "lblCodigoProductoDetalle").Text = "T801";
                    Campo<TextBox>(venta, "txtCantUnitaria").Text = "1";
                    Campo<TextBox>(venta, "txtCantMayorista").Text = "0";
                    Assert.Empty(Ejecuta(() => typeof(Facturacion).GetMethod("AceptarCantMayoris_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(venta, new object[] { null, EventArgs.Empty })));
                }
                Assert.Equal(2, venta.grid1.Rows);
                Assert.Equal("4.00 4.00", venta.grid1.Cell(1, 2).Text + " " + venta.grid1.Cell(1, 5).Text);
            }
            finally
            {
                Cierra();
                Valor("DELETE FROM coi.sfe_homologacionproducto WHERE productoid = 'T801'");
                Valor("DELETE FROM coi.stockproducto WHERE cod_producto = 'T801'");
            }
        }

        [Fact]
        public void CobroCancelado_AlFacturarDeNuevo_ElCobroVuelveDelanteYGuardaUnaFactura()
        {
            int anterior = UltimaFactura();
            try
            {
                Facturar cobro = AbreCobro("CLIENTE OTRA VEZ", "7100007");
                PulsaSinMensajes(cobro, "CANCELAR");
                Facturacion venta = Facturacion.frmFacturacion;
                Assert.True(venta.Enabled);

                // The same charge, kept hidden, is shown again: on the screen it lies above the sale.
                PulsaSinMensajes(venta, "FACTURACION");
                Assert.Same(cobro, Facturacion.frmFacturar);
                Assert.True(Delante(cobro, venta));
                Campo<TextBox>(cobro, "numero_1").Text = "7100007";
                Campo<TextBox>(cobro, "txtRazonSocial").Text = "CLIENTE OTRA VEZ";
                Cobra(cobro, "50");
                Assert.Equal("41.00 50.00 7100007", Filas("SELECT TOTAL, EFECTIVO, NIT FROM [COI].[FACTUR] WHERE ID_FACTUR > " + anterior));
            }
            finally
            {
                Cierra();
            }
        }

        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr nombre);
        [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr pantalla);
        [DllImport("libX11.so.6")] private static extern int XFree(IntPtr datos);
        [DllImport("libX11.so.6")]
        private static extern int XQueryTree(IntPtr pantalla, IntPtr ventana, out IntPtr raiz, out IntPtr padre, out IntPtr hijos, out int cuantos);

        /// <summary>
        /// Whether <paramref name="forma"/> lies above <paramref name="otra"/> in the X server, which is
        /// where the cashier's clicks land. Under Mono a form's handle is a window inside its frame;
        /// XQueryTree lists the frames inside their parent from the bottom up.
        /// </summary>
        private static bool Delante(Form forma, Form otra)
        {
            Application.DoEvents();
            IntPtr pantalla = XOpenDisplay(IntPtr.Zero);
            try
            {
                IntPtr marco = Padre(pantalla, forma.Handle, out _), otroMarco = Padre(pantalla, otra.Handle, out _);
                Padre(pantalla, Padre(pantalla, marco, out _), out IntPtr[] marcos);
                return Array.IndexOf(marcos, marco) > Array.IndexOf(marcos, otroMarco);
            }
            finally
            {
                XCloseDisplay(pantalla);
            }
        }

        /// <summary>The parent of an X window; <paramref name="hijos"/> are its own children from the bottom up.</summary>
        private static IntPtr Padre(IntPtr pantalla, IntPtr ventana, out IntPtr[] hijos)
        {
            XQueryTree(pantalla, ventana, out _, out IntPtr padre, out IntPtr lista, out int cuantos);
            hijos = new IntPtr[cuantos];
            if (cuantos > 0)
                Marshal.Copy(lista, hijos, 0, cuantos);
            XFree(lista);
            return padre;
        }

        [Fact]
        public void VentaMixta_EfectivoYTarjeta_LaTarjetaCubreElSaldoYSeGuardanAmbos()
        {
            try
            {
                Facturar cobro = AbreCobro("CLIENTE MIXTO", "7100004");
                Campo<TextBox>(cobro, "numero_2").Text = "20";
                PulsaSinMensajes(cobro, "AGREGAR");
                // The card takes the balance that the cash left.
                PulsaSinMensajes(cobro, "TARJETA");
                Assert.Equal("21.00", Campo<TextBox>(cobro, "numero_2").Text);
                PulsaSinMensajes(cobro, "AGREGAR");
                Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick());
                Assert.Equal("41.00 20.00 21.00 0.00",
                    Filas("SELECT TOTAL, EFECTIVO, TARJETA, CAMBIO FROM [COI].[FACTUR] WHERE NOMBRE = 'CLIENTE MIXTO' ORDER BY ID_FACTUR DESC LIMIT 1"));
            }
            finally
            {
                Cierra();
            }
        }

        /// <summary>
        /// With invoicing for third parties (WL_FACT_TERCERO) the COCA COLA of a company of the test's
        /// own makes a sale of two companies, which is charged with one kind of payment: after cash
        /// that covers the sale, a card amount is refused and adds no row.
        /// </summary>
        [Fact]
        public void VentaDeDosEmpresasParaTerceros_NoAdmiteEfectivoYTarjeta()
        {
            string tercero = Convert.ToString(Valor("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = 'WL_FACT_TERCERO'"));
            Valor("INSERT INTO coi.dosificacion (num_autorizacion, cod_sucursal, empresa, nit, fecha_limite_emision) VALUES " +
                "('8800000000011', '01', 'TERCERA BEBIDAS SRL', '8800011', '2099-12-31')");
            Valor("INSERT INTO coi.empresa_producto (cod_producto, empresa, nit) VALUES ('B001', 'TERCERA BEBIDAS SRL', '8800011')");
            try
            {
                CambiaConfig("WL_FACT_TERCERO", "True");
                Facturar cobro = AbreCobro("CLIENTE TERCEROS", "7100008");
                Campo<TextBox>(cobro, "numero_2").Text = "50";
                PulsaSinMensajes(cobro, "AGREGAR");
                PulsaSinMensajes(cobro, "TARJETA");
                Campo<TextBox>(cobro, "numero_2").Text = "5";
                Assert.Contains("NO PUEDE REALIZAR COBROS MIXTOS, EN FACTURACION PARA TERCEROS", Pulsa(cobro, "AGREGAR"));
                Assert.Equal("EFECTIVO", cobro.grid1.Cell(cobro.grid1.Rows - 1, 1).Text);
            }
            finally
            {
                Cierra();
                CambiaConfig("WL_FACT_TERCERO", tercero);
                Valor("DELETE FROM coi.empresa_producto WHERE nit = '8800011'");
                Valor("DELETE FROM coi.dosificacion WHERE nit = '8800011'");
            }
        }

        [Fact]
        public void VentaEnDolares_CobraAlCambioDelDiaYDaElCambioEnBolivianos()
        {
            try
            {
                Facturar cobro = AbreCobro("CLIENTE DOLARES", "7100005");
                PulsaSinMensajes(cobro, "Bs / $us");
                Campo<TextBox>(cobro, "numero_3").Text = "10";
                PulsaSinMensajes(cobro, "AGREGAR");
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

        /// <summary>
        /// VENTAS → VENTA DELIVERY opens the delivery customers (database/55_opciones.sql); VENDER opens
        /// the counter sale for the customer chosen, which is charged, saved with the customer and the
        /// number of its address and printed with the delivery slip. Closing the sale gives the
        /// customer list back, and CANCELAR there the sales menu.
        /// </summary>
        [Fact]
        public void VentaDelivery_DesdeElMenu_GuardaElClienteYSuDireccionYVuelveALaLista()
        {
            int anterior = UltimaFactura();
            var antes = Impresos();
            try
            {
                PreparaMostrador();
                Ingresa();
                PulsaSinMensajes(MenuPrincipal.MPrincipal, "VENTAS");
                PulsaSinMensajes(SubMenuVentas.SMVentas, "VENTA DELIVERY");
                ClientesDelivery clientes = Application.OpenForms.OfType<ClientesDelivery>().Single();
                Campo<TextBox>(clientes, "txtBuscar").Text = "JUAN PEREZ";
                PulsaSinMensajes(clientes, "VENDER");
                Facturacion venta = Facturacion.frmFacturacion;
                PulsaSinMensajes(venta, "POLLO 1/4");
                PulsaSinMensajes(venta, "FACTURACION");
                Facturar cobro = Facturacion.frmFacturar;
                Campo<TextBox>(cobro, "numero_1").Text = "7100021";
                Campo<TextBox>(cobro, "txtRazonSocial").Text = "JUAN PEREZ";
                Campo<TextBox>(cobro, "numero_2").Text = "25";
                PulsaSinMensajes(cobro, "AGREGAR");
                Ejecuta(() => Campo<Button>(cobro, "button8").PerformClick());

                Assert.Equal("25.00 D0001 1", Filas("SELECT TOTAL, COD_DELIVERY, N_DIRECCION FROM [COI].[FACTUR] WHERE ID_FACTUR > " + anterior));
                Assert.Matches(@"Total Factura:\s+25.00", Impreso(antes, "ENVIO\nFecha Hora"));

                PulsaSinMensajes(Application.OpenForms.OfType<ReporteVenta>().Single(), "ACEPTAR");
                PulsaSinMensajes(venta, "SALIR");
                PulsaSinMensajes(Application.OpenForms.OfType<ClientesDelivery>().Single(), "CANCELAR");
                Assert.True(SubMenuVentas.SMVentas.Visible);
                Assert.False(Facturacion.varDelivery);
            }
            finally
            {
                Cierra();
            }
        }

        [Fact]
        public void VentaAlContado_ConFacturacionEnLinea_GuardaLaVentaConSuPedidoYEntraEnElArqueoRapido()
        {
            string anterior = Convert.ToString(Valor("SELECT VALOR FROM [COI].[CONFIG] WHERE VARIABLE = 'WL_ACT_FACT_SFE'"));
            var antes = Impresos();
            try
            {
                Valor("UPDATE [COI].[CONFIG] SET VALOR = 'True' WHERE VARIABLE = 'WL_ACT_FACT_SFE'");
                List<string> mensajes = VendeAlContado("50", "CLIENTE PEDIDO 20", "7120041");
                string[] factura = Filas("SELECT NUMEROFACTURA, NUMAUTORIZACION, COMANDA, TIPOEMISION, CODIGOEXCEPCION FROM [COI].[SFE_FACTURACABECERA] " +
                    "WHERE NOMBRERAZONSOCIAL = 'CLIENTE PEDIDO 20' ORDER BY FACTURACABECERAID DESC LIMIT 1").Split(' ');
                Assert.True(factura.Length == 5, string.Join(" | ", mensajes));
                Assert.Equal("1", factura[3]);
                // SIAT does not know the NIT: the invoice keeps its exception code 1.
                Assert.Equal("1", factura[4]);
                // The sale is stored with the e-invoice, under its number, with the order number the invoice prints.
                Assert.Equal("41.00 " + factura[2] + " " + Valor("SELECT NRO FROM coi.habilitacion_abierta('0001')"),
                    Filas("SELECT TOTAL, COMANDA, NRO_HABILITACION_CAJERO FROM [COI].[FACTUR] WHERE NUM_AUTORIZACION = '" + factura[1] + "' AND FACTURA = " + factura[0]));
                Assert.Equal(2, Convert.ToInt32(Valor("SELECT COUNT(*) FROM [COI].[FACTUR_DETALLE] D JOIN [COI].[FACTUR] F ON F.ID_FACTUR = D.ID_FACTUR " +
                    "WHERE F.NUM_AUTORIZACION = '" + factura[1] + "' AND F.FACTURA = " + factura[0])));
                Assert.NotEqual("0", factura[2]);
                Assert.Contains("Pedido: " + factura[2] + "\n", ImpresoPdf(antes, "Codigo Cliente: 7120041"));

                // The quick count of the shift holds it.
                foreach (ReporteVenta r in Application.OpenForms.OfType<ReporteVenta>().ToList())
                    PulsaSinMensajes(r, "ACEPTAR");
                Facturacion venta = Facturacion.frmFacturacion;
                PulsaSinMensajes(venta, "MAS OPCIONES");
                PulsaSinMensajes(venta, "ARQUEO RAPIDO");
                const string turno = "FROM [COI].[FACTUR] WHERE NOT ANULADO AND NRO_HABILITACION_CAJERO = (SELECT NRO FROM coi.habilitacion_abierta('0001'))";
                string arqueo = "Venta Bs.       " + Valor("SELECT SUM(TOTAL) " + turno) + "\nTransacciones   " + Valor("SELECT COUNT(*) " + turno);
                Assert.Contains(arqueo, Impreso(antes, arqueo));
            }
            finally
            {
                Cierra();
                Valor("UPDATE [COI].[CONFIG] SET VALOR = '" + anterior + "' WHERE VARIABLE = 'WL_ACT_FACT_SFE'");
            }
        }
    }
}
