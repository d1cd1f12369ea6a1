using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CommonClass;
using DataAccessLayer.Pocos.Facturacion_SFE;
using ControlesUsuarioWindows.ComboBoxs;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>
    /// The empty class only carries the collection definition; the name "CommonClass" here must
    /// equal the one in the [Collection] attribute below. Without parallel runs, the registry
    /// values, the printer folder, Application.OpenForms and the process-wide ServicePointManager
    /// callback are never touched by two tests at once.
    /// </summary>
    [CollectionDefinition("CommonClass", DisableParallelization = true)]
    public class CommonClassColeccion { }

    /// <summary>
    /// CommonClass and ControlesUsuarioWindows' combos through the stand-ins of this machine: the printer
    /// (stubs/Impresora: raw jobs as .prn files and PrintDocument jobs as PDF files in the folder
    /// VELLELIO_IMPRESION), the SQL Server stand-in and the SMTP stand-in (stubs/SmtpServidor).
    /// </summary>
    [Collection("CommonClass")]
    public class CommonClassTests
    {
        /// <summary>
        /// Read once per test run; when the variable is unset, the default folder is used, and the
        /// constructor publishes that choice back into the environment.
        /// </summary>
        private static readonly string Impresion = Environment.GetEnvironmentVariable("VELLELIO_IMPRESION") ?? "/tmp/vellelio-impresion";

        /// <summary>
        /// xUnit builds a new instance for each test, so this setup runs before every test; the
        /// links are only created when the upper-case name does not already resolve to an existing
        /// file.
        /// </summary>
        public CommonClassTests()
        {
            // Setting the variable in this process makes the code under test write to the same
            // folder the helpers read, even when the default path was chosen.
            Environment.SetEnvironmentVariable("VELLELIO_IMPRESION", Impresion);
            // The code writes c:\xmlpos\... and reads some files back as C:\xmlpos\...; on Linux
            // (without MONO_IOMAP) both are names in the working directory, so the upper-case
            // spellings it reads are linked to the lower-case ones it writes, as Windows would
            // find them.
            foreach (var nombre in new[] { "codigoqr.jpg", "codigoqrYack.jpg", "imagen.jpg" })
                if (!File.Exists("C:\\xmlpos\\" + nombre))
                    Process.Start("ln", "-sf 'c:\\xmlpos\\" + nombre + "' 'C:\\xmlpos\\" + nombre + "'").WaitForExit();
        }

        /// <summary>Runs the call and closes any message box it opens, returning their texts.</summary>
        private static List<string> SinMensajes(Action accion)
        {
            // Collects one "title: text" entry per form found open on each tick; the list stays
            // empty when the call opens no window, which is what most tests assert.
            var mensajes = new List<string>();
            // A Windows Forms timer ticks on the UI thread through the message loop, and a modal
            // message box runs its own loop, so ticks still arrive while the box blocks accion.
            using (var reloj = new System.Windows.Forms.Timer { Interval = 200 })
            {
                reloj.Tick += (s, e) =>
                {
                    // The open forms are copied into a list first, because closing a form removes
                    // it from Application.OpenForms while the loop walks it.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // Reads a non-public instance field named msgbox_text through reflection;
                        // when the form's type has no such field, texto is null and the entry ends
                        // with an empty text after the colon.
                        var texto = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                        mensajes.Add(f.Text + ": " + texto?.GetValue(f));
                        // Every open form is closed, not only message boxes, which unblocks the
                        // modal call so accion can return.
                        f.Close();
                    }
                };
                reloj.Start();
                // Disposing the timer at the end of the using block stops it, so no tick touches
                // forms after the helper returns.
                accion();
            }
            return mensajes;
        }

        /// <summary>The jobs already in the printer folder.</summary>
        private static HashSet<string> Impresos() => new HashSet<string>(Directory.GetFiles(Impresion));

        /// <summary>The raw jobs of a printer that arrived after <paramref name="desde"/>, in order.</summary>
        private static string TrabajosCrudos(string impresora, HashSet<string> desde)
        {
            // Only files named "*_<printer>.prn" that were absent from the snapshot count. This
            // keeps jobs from earlier tests or other printers out of the result.
            var archivos = Directory.GetFiles(Impresion, "*_" + impresora + ".prn")
                .Where(f => !desde.Contains(f))
                .OrderBy(f => File.GetLastWriteTime(f)).ThenBy(f => int.Parse(Path.GetFileName(f).Split('_')[3]));
            // Jobs are joined with nothing between them, so assertions can look for byte runs that
            // span the end of one job and the start of the next.
            return string.Concat(archivos.Select(f => Encoding.UTF8.GetString(File.ReadAllBytes(f))));
        }

        /// <summary>The PDF printed after <paramref name="desde"/> whose text holds <paramref name="marca"/>.</summary>
        private static string PdfImpreso(HashSet<string> desde, string marca)
        {
            // Polls up to 100 times, 200 ms apart, about 20 seconds in all, because the PDF is
            // written asynchronously after the printing call returns.
            for (int i = 0; i < 100; i++)
            {
                foreach (var pdf in Directory.GetFiles(Impresion, "*.pdf").Where(f => !desde.Contains(f)))
                    if (TextoPdf(pdf).Replace("\n", "").Contains(marca)) return pdf;
                Thread.Sleep(200);
            }
            // A null result makes the caller's TextoPdf fail in File.Copy with an exception, so a
            // missing PDF shows up as an error rather than an assertion.
            return null;
        }

        /// <summary>The QR codes printed in a PDF, read from its images.</summary>
        private static List<string> QrDelPdf(string pdf)
        {
            // A fresh folder per call keeps images from different PDFs apart; pdfimages writes its
            // files with the prefix "img" inside it.
            string carpeta = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(carpeta);
            Process.Start("pdfimages", "-png " + Copia(pdf) + " " + carpeta + "/img").WaitForExit();
            // Every extracted image is tried as a QR code; images that ZXing cannot decode return
            // null and are dropped, so the list holds only decoded texts.
            return Directory.GetFiles(carpeta).Select(f => Qr(File.ReadAllBytes(f))).Where(t => t != null).ToList();
        }

        /// <summary>A copy of the file under a plain name, for the command-line tools.</summary>
        private static string Copia(string archivo)
        {
            // The argument strings for pdfimages and pdftotext are built by plain concatenation
            // without quotes, so the copy gets a GUID name with no spaces or special characters.
            string copia = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            File.Copy(archivo, copia);
            return copia;
        }

        /// <summary>
        /// Extracts the PDF's text through pdftotext; -raw keeps the text in content-stream order,
        /// and "-" sends it to standard output.
        /// </summary>
        private static string TextoPdf(string pdf)
        {
            var p = Process.Start(new ProcessStartInfo("pdftotext", "-raw " + Copia(pdf) + " -") { RedirectStandardOutput = true, UseShellExecute = false });
            // Standard output is read to the end before WaitForExit, since waiting first could
            // stall once the pipe buffer fills on a long document.
            string texto = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return texto;
        }


        private static readonly ConexionBDCOI Conexion = new ConexionBDCOI();

        /// <summary>A cashier enablement (coi.sfe_cajero) whose date the receipts print.</summary>
        private static int Cajero()
        {
            // ON CONFLICT DO NOTHING makes the insert repeatable: on later runs the first row
            // stays and the method still returns 9001.
            new DataAccessLayer.DAL().EjecutarConsulta(Conexion.Cadena(),
                "INSERT INTO coi.sfe_cajero (nrohablitacioncajero, codusuariocajero, activo, terminal, fechahora, cerrado) " +
                "VALUES (9001, 'PRUEBA', true, 'CAJA1', '2025-03-14 08:00', true) ON CONFLICT DO NOTHING");
            return 9001;
        }

        private static DataTable Detalle()
        {
            // The two rows add up to 30 + 8.5 = 38.50, which is the amount that every "TREINTA Y
            // OCHO 50/100 BOLIVIANOS" assertion expects.
            var dt = new DataTable();
            dt.Columns.Add("DESCRIPCION"); dt.Columns.Add("CANTIDAD", typeof(decimal));
            dt.Columns.Add("UNIT", typeof(decimal)); dt.Columns.Add("IMPORTE", typeof(decimal));
            dt.Rows.Add("HELADO DE CHOCOLATE EN COPA GRANDE", 2m, 15m, 30m);
            dt.Rows.Add("CAFE", 1m, 8.5m, 8.5m);
            return dt;
        }

        /// <summary>Decodes the QR of the receipt's grafico column.</summary>
        private static string Qr(byte[] imagen)
        {
            // The image is drawn four times larger, so each one-pixel module becomes a 4×4 block
            // that ZXing can sample.
            using (var original = new System.Drawing.Bitmap(new MemoryStream(imagen)))
            using (var bmp = new System.Drawing.Bitmap(original.Width * 4, original.Height * 4))
            {
                // Small QRs (one pixel a module) are enlarged so that the reader sees whole modules.
                using (var g = System.Drawing.Graphics.FromImage(bmp))
                {
                    // Nearest-neighbour sampling with a half-pixel offset copies module edges
                    // sharply, without the blur or one-pixel shift of smoothing.
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                    g.DrawImage(original, 0, 0, bmp.Width, bmp.Height);
                }
                // TryHarder makes ZXing spend more effort on the search; the result is null when
                // no code is found.
                return new ZXing.BarcodeReader { Options = { TryHarder = true } }.Decode(bmp)?.Text;
            }
        }

        [Theory]
        [InlineData("ImprimirFactura", 40)]
        [InlineData("ImprimirFactura36", 36)]
        public void Factura_computarizada_se_imprime_con_literal_y_qr(string metodo, int columnas)
        {
            // The snapshot is taken before anything prints, so output from earlier tests is
            // excluded.
            var desde = Impresos();
            // Each printing test writes TipoImpresora first, so the value one test leaves in the
            // registry cannot change the next one's result.
            Funciones.grabarRegedit("TipoImpresora", "1", Microsoft.Win32.RegistryValueKind.String);
            // Putting the method name in the client name lets PdfImpreso tell the two InlineData
            // runs' PDFs apart.
            string cliente = "CLIENTE " + metodo.ToUpper();
            // The positional arguments must match the method's parameter list in count and order,
            // because MethodInfo.Invoke fills no optional parameters. The receipt's total comes
            // from Detalle, not from these numbers.
            object[] argumentos = { "0", "AV. PRINCIPAL 100", "4440001", "SFC-1", "1020304050", 123, "29040011007", new DateTime(2025, 3, 14),
                cliente, "7788990", false, DateTime.MinValue, "7B-F3-48-A5", new DateTime(2025, 12, 31), "CAJERO PRINCIPAL",
                45, Detalle(), 50.0, 0.0, 0.0, 11.5, 0.0, "CAJA1", "", "HELADERIA DEL PRADO", "HELADERIA DEL PRADO", "HELADERIA",
                "AV. PRINCIPAL 100", "4440000", "Ley N 453: Tienes derecho a recibir informacion", Cajero(), 8, "False", false,
                false, 0.0, new DateTime(2025, 3, 14, 10, 30, 0), false, 0.0, false };
            DataTable resultado = null;

            // Any exception thrown inside the invoked method reaches the test wrapped in a
            // TargetInvocationException.
            var mensajes = SinMensajes(() => resultado = (DataTable)typeof(Funciones).GetMethod(metodo).Invoke(null, argumentos));

            Assert.Empty(mensajes);
            string texto = (string)resultado.Rows[0]["detalle"];
            Assert.Contains("SON: TREINTA Y OCHO 50/100 BOLIVIANOS", texto.Replace("\n", ""));
            // Every line of the returned text must fit the paper width of the case, 40 or 36
            // columns; an overlong line is shown as the failure message.
            Assert.All(texto.Split('\n'), linea => Assert.True(linea.Length <= columnas, linea));
            // The QR payload joins fields with "|": the issuer NIT, invoice number, authorization,
            // date, 38.50 twice, control code, client NIT and four zero amounts. The date uses
            // ToShortDateString, so the expected text follows the current culture just as the
            // code's does.
            Assert.Equal("1020304050|123|29040011007|" + new DateTime(2025, 3, 14).ToShortDateString() + "|38.50|38.50|7B-F3-48-A5|7788990|0.00|0.00|0.00|0.00",
                Qr((byte[])resultado.Rows[0]["grafico"]));
            string pdf = TextoPdf(PdfImpreso(desde, cliente));
            Assert.Contains("FACTURA No: 123", pdf);
            Assert.Contains("SON: TREINTA Y OCHO 50/100 BOLIVIANOS", pdf.Replace("\n", ""));
            // Only the presence of this byte sequence in the raw job for the VelleLio printer is
            // checked; its position is not.
            Assert.Contains("\x1b" + "d\t\x1b" + "m", TrabajosCrudos("VelleLio", desde));
        }

        [Fact]
        public void Factura_armada_en_formato_sfv_devuelve_detalle_y_pies()
        {
            string texto = null;

            // ArmaFacturaFactura only builds the text, so this test takes no snapshot and looks
            // for no printed output.
            var mensajes = SinMensajes(() => texto = Funciones.ArmaFacturaFactura("0", "AV. PRINCIPAL 100", "4440001", "SFC-1", "1020304050", 126, "29040011007",
                new DateTime(2025, 3, 14), "CLIENTE ARMADO", "7788990", false, DateTime.MinValue, "7B-F3-48-A7", new DateTime(2025, 12, 31), "CAJERO PRINCIPAL",
                48, Detalle(), 50, 0, 0, 11.5, 0, "CAJA1", "", "HELADERIA DEL PRADO", "HELADERIA DEL PRADO", "HELADERIA", "AV. PRINCIPAL 100", "4440000", 8, "False"));

            Assert.Empty(mensajes);
            Assert.Contains("SON: TREINTA Y OCHO 50/100 BOLIVIANOS", texto.Replace("\n", ""));
            Assert.Contains("Terminal: CAJA1", texto);
        }

        [Fact]
        public void Version_qr_es_la_menor_que_contiene_el_texto()
        {
            // Only the result for this 19-character text at error-correction level L is pinned,
            // namely version 2.
            Assert.Equal(2, Funciones.AdjustQRVersion("HELADERIA DEL PRADO", ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.L));
        }


        private static readonly DataAccessLayer.Pocos.DatosEmpresaDto Empresa = new DataAccessLayer.Pocos.DatosEmpresaDto
        { Nombre = "HELADERIA DEL PRADO", Direccion = "AV. PRINCIPAL 100", Telefono = "4440000", Ciudad = "COCHABAMBA" };
        private static readonly DataAccessLayer.Pocos.DatosSucursalDto Sucursal = new DataAccessLayer.Pocos.DatosSucursalDto
        { SucursalII = 1, Direccion = "AV. AMERICA 250", Telefono = "4440002", Ciudad = "COCHABAMBA" };
        /// <summary>
        /// Maps the unit code UND to the number 58; both product codes in UnidadesProducto point at
        /// UND, so every detail line of FacturaSfe finds its unit.
        /// </summary>
        private static readonly List<HomologacionUnidadDescripcionDto> Unidades = new List<HomologacionUnidadDescripcionDto>
        { new HomologacionUnidadDescripcionDto { UnidadId = "UND", UnidadIdSin = 58, Descripcion = "UNIDAD" } };
        private static readonly List<ObtenerUnidadesConProductoDto> UnidadesProducto = new List<ObtenerUnidadesConProductoDto>
        { new ObtenerUnidadesConProductoDto { ProductoId = "H01", UnidadId = "UND" }, new ObtenerUnidadesConProductoDto { ProductoId = "C02", UnidadId = "UND" } };

        /// <summary>
        /// UrlParaQr is the base that the expected QR links begin with; the nit, cuf, numero and t
        /// parameters are appended to it.
        /// </summary>
        private static DatosComplementoImpresionDto Complemento(string cliente) => new DatosComplementoImpresionDto
        { NombreEmpresa = "HELADERIA DEL PRADO", UrlParaQr = "http://127.0.0.1:18085/consulta/QR", Comanda = 45, PuntoVenta = "CAJA1", ComplementoCI = "" };

        private static FacturaConIceDto FacturaSfe(string cliente)
        {
            // The two detail subtotals add to 30 + 8.5 = 38.50, the amount the literal and IMPORTE
            // assertions expect.
            return new FacturaConIceDto
            {
                cabecera = new FacturaIceCabeceraDto
                {
                    nitEmisor = "1020304050", numeroFactura = "77", cuf = "46A1B2C3D4E5F60718293A4B5C6D7E8F90A1B2C3D4E5F6071829", codigoMetodoPago = "1",
                    fechaEmision = new DateTime(2025, 3, 14, 10, 30, 0), nombreRazonSocial = cliente, numeroDocumento = "7788990",
                    codigoCliente = "7788990", leyenda = "Ley N 453: El proveedor debe exhibir sus precios", usuario = "CAJERO PRINCIPAL"
                },
                detalle = new List<Sfe_FacturaIceDetalleDto>
                {
                    new Sfe_FacturaIceDetalleDto { codigoProducto = "H01", descripcion = "HELADO EN COPA", cantidad = 2, precioUnitario = 15, montoDescuento = 0, subTotal = 30 },
                    new Sfe_FacturaIceDetalleDto { codigoProducto = "C02", descripcion = "CAFE", cantidad = 1, precioUnitario = 8.5m, montoDescuento = 0, subTotal = 8.5m }
                }
            };
        }

        [Theory]
        [InlineData("ImpresionFacturaSfe", 40)]
        [InlineData("ImpresionFactura36_sfe", 36)]
        [InlineData("ImpresionSfeSimple", 0)]
        public void Factura_electronica_se_imprime_con_literal_y_qr_de_su_direccion(string metodo, int columnas)
        {
            var desde = Impresos();
            Funciones.grabarRegedit("TipoImpresora", "1", Microsoft.Win32.RegistryValueKind.String);
            string cliente = "CLIENTE " + metodo.ToUpper();
            var factura = FacturaSfe(cliente);
            FacturaImpresionDto impresion = null;

            var mensajes = SinMensajes(() => impresion = (FacturaImpresionDto)typeof(Funciones).GetMethod(metodo).Invoke(null,
                new object[] { factura, Empresa, Sucursal, Complemento(cliente), Unidades, UnidadesProducto, 8, 1, false }));

            Assert.Empty(mensajes);
            string pdf = PdfImpreso(desde, cliente);
            string texto = TextoPdf(pdf).Replace("\n", "");
            // A width of 0 marks ImpresionSfeSimple, which is checked for its "IMPORTE: 38.50"
            // line instead of the literal and the line widths.
            if (columnas == 0) Assert.Contains("IMPORTE: 38.50", texto);
            else
            {
                Assert.Contains("SON: TREINTA Y OCHO 50/100 BOLIVIANOS", texto);
                Assert.All(impresion.Cabecera.Split('\n'), linea => Assert.True(linea.Length <= columnas, linea));
            }
            // The QR must carry the NIT, CUF and number of the invoice in the query string, after
            // the base URL from Complemento.
            Assert.Contains("http://127.0.0.1:18085/consulta/QR?nit=1020304050&cuf=46A1B2C3D4E5F60718293A4B5C6D7E8F90A1B2C3D4E5F6071829&numero=77&t=1", QrDelPdf(pdf));
        }

        [Theory]
        [InlineData("ImpresionFacturaSfe")]
        [InlineData("ImpresionFactura36_sfe")]
        public void Factura_electronica_con_descuento_adicional_dice_en_literal_el_monto_a_pagar(string metodo)
        {
            var complemento = Complemento("CLIENTE DESCUENTO");
            // With an additional discount the amount to pay is 38.50 − 3.90 = 34.60, which the
            // expected "TREINTA Y CUATRO 60/100" literal reflects.
            complemento.DescuentoAdicional = 3.9m;
            FacturaImpresionDto impresion = null;

            var mensajes = SinMensajes(() => impresion = (FacturaImpresionDto)typeof(Funciones).GetMethod(metodo).Invoke(null,
                new object[] { FacturaSfe("CLIENTE DESCUENTO"), Empresa, Sucursal, complemento, Unidades, UnidadesProducto, 8, 1, true }));

            Assert.Empty(mensajes);
            // Only the returned Cabecera text is checked here; the printed output is not examined.
            Assert.Contains("SON: TREINTA Y CUATRO 60/100 BOLIVIANOS", impresion.Cabecera.Replace("\n", ""));
        }

        private static NotaCreditoDebitoDto Nota() => new NotaCreditoDebitoDto
        {
            cabecera = new Sfe_NotaCredDebCabeceraDto
            {
                nitEmisor = 1020304050, numeroNotaCreditoDebito = 5, cuf = "5B1C2D3E4F5061728394A5B6C7D8E9F0A1B2C3D4E5F6071829A", fechaEmision = "2025-03-15T09:00:00",
                nombreRazonSocial = "CLIENTE NOTA", numeroDocumento = "7788990", codigoCliente = "7788990", numeroFactura = 77,
                numeroAutorizacionCuf = "46A1B2C3D4E5F60718293A4B5C6D7E8F90A1B2C3D4E5F6071829", fechaEmisionFactura = "2025-03-14T10:30:00",
                leyenda = "Ley N 453: El proveedor debe exhibir sus precios", usuario = "CAJERO PRINCIPAL", montoTotalDevuelto = 30, montoEfectivoCreditoDebito = 3.9m
            },
            detalle = new List<NotaCreditoDebitoDetalleDto>
            {
                new NotaCreditoDebitoDetalleDto { codigoProducto = "H01", descripcion = "HELADO EN COPA", cantidad = 2, precioUnitario = 15, montoDescuento = 0, subTotal = 30, codigoDetalleTransaccion = "1" },
                new NotaCreditoDebitoDetalleDto { codigoProducto = "H01", descripcion = "HELADO EN COPA", cantidad = 2, precioUnitario = 15, montoDescuento = 0, subTotal = 30, codigoDetalleTransaccion = "2" }
            }
        };

        [Fact]
        public void Nota_de_credito_se_imprime_con_literal_y_qr()
        {
            var desde = Impresos();
            Funciones.grabarRegedit("TipoImpresora", "1", Microsoft.Win32.RegistryValueKind.String);
            var nota = Nota();
            FacturaImpresionDto impresion = null;

            var mensajes = SinMensajes(() => impresion = Funciones.ImpresionNotaSfe(nota, Empresa, Sucursal, Complemento("CLIENTE NOTA"), Unidades, UnidadesProducto));

            Assert.Empty(mensajes);
            string pdf = PdfImpreso(desde, "CLIENTE NOTA");
            // The expected literal is 30.00, equal to montoTotalDevuelto, not the 60 that the two
            // detail lines add to.
            Assert.Contains("SON: TREINTA 00/100 BOLIVIANOS", TextoPdf(pdf).Replace("\n", ""));
            Assert.Contains("http://127.0.0.1:18085/consulta/QR?nit=1020304050&cuf=5B1C2D3E4F5061728394A5B6C7D8E9F0A1B2C3D4E5F6071829A&numero=5&t=1", QrDelPdf(pdf));
        }

        [Fact]
        public void Nota_de_credito_fuera_de_linea_devuelve_la_leyenda_fuera_de_linea()
        {
            Funciones.grabarRegedit("TipoImpresora", "1", Microsoft.Win32.RegistryValueKind.String);
            FacturaImpresionDto impresion = null;

            // Unlike the call in the previous test, this one passes the three trailing arguments
            // 8, 2 and true. The assertion looks for the offline legend in Pie1.
            var mensajes = SinMensajes(() => impresion = Funciones.ImpresionNotaSfe(Nota(), Empresa, Sucursal, Complemento("CLIENTE NOTA"), Unidades, UnidadesProducto, 8, 2, true));

            Assert.Empty(mensajes);
            Assert.Contains("emitido fuera de línea", impresion.Pie1.Replace("\n", ""));
        }



        [Fact]
        public void Copia_digital_de_la_factura_se_guarda_en_pdf()
        {
            Funciones.grabarRegedit("TipoImpresora", "1", Microsoft.Win32.RegistryValueKind.String);
            string carpeta = Path.Combine(Path.GetTempPath(), "copias" + Guid.NewGuid().ToString("N"));
            // The FacturaImpresionDto built here is the input to the digital copy; nothing is
            // asserted about what this call prints.
            FacturaImpresionDto impresion = Funciones.ImpresionFacturaSfe(FacturaSfe("CLIENTE COPIA"), Empresa, Sucursal, Complemento("CLIENTE COPIA"),
                Unidades, UnidadesProducto, 8, 1, true);
            var letra = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.CP1252, false);

            // The call is expected to create the folders itself, under a fresh random folder, and
            // to report success with true.
            Assert.True(Funciones.generaCopiaDigitalSfe(new DateTime(2025, 3, 14), 77, "46A1B2C3", impresion, carpeta, "SFE", letra));

            // The code joins the folders with "\\" (Windows paths); on Linux that is part of the name.
            string pdf = carpeta + "\\20250314\\SFE_77.pdf";
            Assert.Contains("Nombre/Razon Social: CLIENTE COPIA", TextoPdf(pdf).Replace("\n", ""));
            Assert.Contains("SON: TREINTA Y OCHO 50/100 BOLIVIANOS", TextoPdf(pdf).Replace("\n", ""));
            Assert.Contains("http://127.0.0.1:18085/consulta/QR?nit=1020304050&cuf=46A1B2C3D4E5F60718293A4B5C6D7E8F90A1B2C3D4E5F6071829&numero=77&t=1", QrDelPdf(pdf));
        }


        private static readonly string Correo = Environment.GetEnvironmentVariable("VELLELIO_CORREO") ?? "/tmp/vellelio-correo";

        /// <summary>The message the SMTP stand-in kept for <paramref name="para"/>.</summary>
        internal static string CorreoRecibido(string para)
        {
            for (int i = 0; i < 50; i++)
            {
                foreach (var archivo in Directory.GetFiles(Path.Combine(Correo, "buzon", "new")))
                {
                    string mensaje = File.ReadAllText(archivo);
                    // Matching on the "To:" header with a random address per test keeps mail left
                    // from earlier runs from being picked up.
                    if (mensaje.Contains("To: " + para)) return mensaje;
                }
                Thread.Sleep(100);
            }
            return "";
        }

        /// <summary>
        /// Reads the whole configuration through ConfigControlador and picks one variable.
        /// Convert.ToString turns a null value into an empty string.
        /// </summary>
        private static string Configuracion(string variable) =>
            Convert.ToString(Funciones.ObtieneValorConfig(variable, new BusinessLogic.ConfigControlador().OtieneConfig("")));

        [Fact]
        public void Configuracion_se_lee_de_la_base()
        {
            Assert.Equal("2525", Configuracion("WC_MAIL_PUERTO"));
            // An unknown variable gives null from ObtieneValorConfig itself, before any conversion
            // to a string.
            Assert.Null(Funciones.ObtieneValorConfig("WX_NO_EXISTE", new BusinessLogic.ConfigControlador().OtieneConfig("")));
        }

        [Fact]
        public void Registro_guarda_y_lee_el_valor()
        {
            // A random value cannot be left over from an earlier run, so reading it back proves
            // this run's write.
            string valor = Guid.NewGuid().ToString("N");

            Funciones.grabarRegedit("PruebaVelleLio", valor, Microsoft.Win32.RegistryValueKind.String);

            Assert.Equal(valor, Funciones.leerRegedit("PruebaVelleLio"));
            // Reading the key directly through the Registry API shows that grabarRegedit stores
            // the value under the current user's hive, in the same subkey that leerRegedit reads.
            Assert.Equal(valor, Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\RalretorSrl").GetValue("PruebaVelleLio"));
        }

        [Fact]
        public void Arreglo_sql_de_la_carpeta_se_ejecuta_y_se_retira()
        {
            var dal = new DataAccessLayer.DAL();
            // The upsert resets the flag to 'pendiente' on every run, so only the patch applied in
            // this test can turn it into 'aplicado'.
            dal.EjecutarConsulta(Conexion.Cadena(), "INSERT INTO coi.config (variable, valor) VALUES ('WX_ARREGLO', 'pendiente') " +
                "ON CONFLICT (variable) DO UPDATE SET valor = 'pendiente'");
            // The folder name uses the second column of the first branch row and the WN_COI
            // configuration value, the same parts the code under test reads.
            var sucursal = new DataAccessLayer.DAL("[COI].[OBTIENE_SUCURSAL_nombre]").RealizarConsulta(Conexion.Cadena());
            var coi = new DataAccessLayer.ScalarFunctions("Select [COI].[GetValorConfig](@vchVARIABLE)");
            coi.AgregarParametro("@vchVARIABLE", "WN_COI");
            // The patch folder of this computer and branch, under c:\recursos (a name in the working
            // directory on Linux), as the code builds it.
            string carpeta = @"c:\recursos\" + @"\dropbox\arreglos" + "\\COI_" + coi.EjecutaFuncion(Conexion.Cadena()) + "_" + sucursal.Rows[0][1];
            Directory.CreateDirectory(@"c:\recursos");
            Directory.CreateDirectory(carpeta);
            File.WriteAllText(Path.Combine(carpeta, "arreglo_001.dat"), "UPDATE [COI].[CONFIG] SET VALOR = 'aplicado' WHERE VARIABLE = 'WX_ARREGLO'");
            // A file with another extension sits beside the patch, so the test can show that only
            // the .dat file is run.
            File.WriteAllText(Path.Combine(carpeta, "leeme.txt"), "no es un arreglo");
            int filas = 0;

            var mensajes = SinMensajes(() => filas = Funciones.EjecutarArreglos());

            Assert.Empty(mensajes);
            // One file executed gives 1, although the folder holds two files.
            Assert.Equal(1, filas);
            var valor = new DataAccessLayer.ScalarFunctions("Select [COI].[GetValorConfig](@vchVARIABLE)");
            valor.AgregarParametro("@vchVARIABLE", "WX_ARREGLO");
            Assert.Equal("aplicado", valor.EjecutaFuncion(Conexion.Cadena()));
            // The folder must end up empty: the executed .dat file is removed, and so is the
            // leeme.txt that was not run.
            Assert.Empty(Directory.GetFiles(carpeta));
        }

        /// <summary>Sends the invoice mail as the program does, with the mail settings of the database.</summary>
        private static string EnviarFactura(string para, string clave)
        {
            // The stand-in's certificate is self-signed: trusted here as installing it would.
            var certificado = new System.Security.Cryptography.X509Certificates.X509Certificate2(Path.Combine(Correo, "certificado.pem"));
            System.Net.ServicePointManager.ServerCertificateValidationCallback = (o, c, cadena, errores) => c.GetCertHashString() == certificado.GetCertHashString();
            string adjunto = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName, "SFE_78.pdf");
            // The attachment is a short text that begins like a PDF; its exact bytes are later
            // looked for, base64-encoded, in the received mail.
            File.WriteAllText(adjunto, "%PDF-1.4 factura 78");
            try
            {
                return Funciones.EnviaMailSfe("\n CLIENTE CORREO\n\nLa empresa HELADERIA DEL PRADO ha generado su factura.", "HELADERIA DEL PRADO\n",
                    new DateTime(2025, 3, 14, 10, 30, 0), Configuracion("WC_MAIL_DE"), para, "Factura Electronica Emitida",
                    clave, Configuracion("WC_HOST_SMPT"), int.Parse(Configuracion("WC_MAIL_PUERTO")), adjunto);
            }
            finally
            {
                // Resetting to null restores default certificate validation even when sending
                // throws.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
            }
        }

        [Fact]
        public void Correo_de_factura_llega_por_ssl_con_el_pdf()
        {
            string para = "cliente" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@vellelio.local";

            // The stored mail password is decrypted with Seguridad before sending, so a wrong
            // value in WC_PASS_MAIL would end in the error path of the next test.
            string respuesta = EnviarFactura(para, new Seguridad().Decrypt(Configuracion("WC_PASS_MAIL")));

            Assert.Equal("Envio Mail Exitoso", respuesta);
            string mensaje = CorreoRecibido(para);
            Assert.Contains("From: " + Configuracion("WC_MAIL_DE"), mensaje);
            Assert.Contains("SFE_78.pdf", mensaje);
            // The 19-byte attachment encodes to 28 base64 characters, shorter than a MIME line, so
            // the encoded text appears in the message unbroken.
            Assert.Contains(Convert.ToBase64String(Encoding.ASCII.GetBytes("%PDF-1.4 factura 78")), mensaje);
        }

        [Fact]
        public void Correo_de_factura_con_clave_errada_devuelve_el_error()
        {
            string para = "cliente" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@vellelio.local";

            string respuesta = EnviarFactura(para, "clave-errada");

            // A failed login comes back as a string starting with "Error : ", not as an exception.
            Assert.StartsWith("Error : ", respuesta);
            // An empty result means nothing reached the mailbox within CorreoRecibido's roughly
            // five-second wait.
            Assert.Equal("", CorreoRecibido(para));
        }

        [Fact]
        public void Correo_del_sistema_llega_con_copia()
        {
            string para = "gerencia" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@vellelio.local";

            // An empty attachment list is passed, and the result is a bool for success. The second
            // address must appear as the message's Cc header.
            Assert.True(new Correo().EnviaCorreo(para, "contabilidad@vellelio.local", "Cierre de caja", "<b>Caja cerrada</b>", new List<string>()));

            string mensaje = CorreoRecibido(para);
            Assert.Contains("From: sistema@vellelio.local", mensaje);
            Assert.Contains("Cc: contabilidad@vellelio.local", mensaje);
            Assert.Contains("Caja cerrada", mensaje);
        }

        [Fact]
        public void Factura_de_prueba_se_imprime_marcada()
        {
            var desde = Impresos();
            Funciones.grabarRegedit("TipoImpresora", "1", Microsoft.Win32.RegistryValueKind.String);
            DataTable resultado = null;

            var mensajes = SinMensajes(() => resultado = Funciones.ImprimirFacturaPrueba("0", "AV. PRINCIPAL 100", "4440001", "SFC-1", "1020304050", 1,
                "29040011007", new DateTime(2025, 3, 14), "CLIENTE PRUEBA", "0", false, DateTime.MinValue, "00-00-00-00", new DateTime(2025, 12, 31),
                "CAJERO PRINCIPAL", 46, Detalle(), 38.5, 0, 0, 0, 0, "CAJA1", "", "HELADERIA DEL PRADO", "HELADERIA DEL PRADO", "HELADERIA",
                "AV. PRINCIPAL 100", "4440000", "Ley N 453", Cajero(), 8, "False"));

            Assert.Empty(mensajes);
            string pdf = TextoPdf(PdfImpreso(desde, "CLIENTE PRUEBA")).Replace("\n", "");
            // The test marker must appear both in the printed PDF and in the detalle text returned
            // in the first row.
            Assert.Contains("FACTURA PRUEBA IMPRESION", pdf);
            Assert.Contains("SON: TREINTA Y OCHO 50/100 BOLIVIANOS", pdf);
            Assert.Contains("FACTURA PRUEBA IMPRESION", (string)resultado.Rows[0]["detalle"]);
        }

        [Fact]
        public void Factura_comercial_pos_se_imprime()
        {
            var desde = Impresos();
            Funciones.grabarRegedit("TipoImpresora", "1", Microsoft.Win32.RegistryValueKind.String);
            DataTable resultado = null;

            var mensajes = SinMensajes(() => resultado = Funciones.ImprimirFacturaComercialPos("0", "AV. PRINCIPAL 100", "4440001", "SFC-1", "1020304050", 124,
                "29040011007", new DateTime(2025, 3, 14), "CLIENTE COMERCIAL", "7788990", false, DateTime.MinValue, "7B-F3-48-A6", new DateTime(2025, 12, 31),
                "CAJERO PRINCIPAL", Detalle(), 40, 0, 0, 1.5, 0, "CAJA1", "", "HELADERIA DEL PRADO", "HELADERIA DEL PRADO", "HELADERIA",
                "AV. PRINCIPAL 100", "4440000", "Ley N 453", Cajero(), 8, "False", false));

            Assert.Empty(mensajes);
            string pdf = TextoPdf(PdfImpreso(desde, "CLIENTE COMERCIAL")).Replace("\n", "");
            Assert.Contains("SON: TREINTA Y OCHO 50/100 BOLIVIANOS", pdf);
            Assert.Contains("CLIENTE COMERCIAL", (string)resultado.Rows[0]["detalle"]);
            // The regular expression accepts any run of padding spaces between "Bs" and 40.00, so
            // a change in column width alone does not break it.
            Assert.Matches(" Efectivo: Bs +40\\.00\n", (string)resultado.Rows[0]["detalle"]);
        }

        [Fact]
        public void Cuenta_por_cobrar_se_imprime_con_descuento_e_ice()
        {
            var desde = Impresos();

            // No TipoImpresora is written here; only the raw job for the VelleLio printer is
            // checked.
            Funciones.ImpresionCuentasPorCobrar(new DateTime(2025, 3, 14), Detalle(), "EMPRESA SOCIA", 47, "MESA 4", "CAJERO PRINCIPAL",
                new DateTime(2025, 3, 14, 12, 0, 0), 125, "ANA ROJAS", "SUCURSAL PRADO", 3.5, true, "0007", "1", "", true, 2, false, true);

            string impreso = TrabajosCrudos("VelleLio", desde);
            Assert.Contains("CUENTAS POR COBRAR CLIENTE", impreso);
            // The fixed-width block shows DESCUENTO 3.50 and ICE 2.00 from the arguments and a
            // total of 38.50 − 3.50 + 2.00 = 37.00, right-aligned in the same columns.
            Assert.Contains("      DESCUENTO: Bs                 3.50\n      ICE: Bs                       2.00\n      TOTAL A PAGAR: Bs            37.00\n", impreso);
            Assert.Contains("Personal: 0007-ANA ROJAS", impreso);
        }

        [Fact]
        public void Vale_se_imprime_abriendo_el_cajon()
        {
            var desde = Impresos();
            var vales = new DataTable();
            vales.Columns.Add("DESCRIPCION"); vales.Columns.Add("NUMERO"); vales.Columns.Add("MONTO", typeof(decimal));
            vales.Rows.Add("VALE ALMUERZO", "1001", 25m);

            Funciones.Impresionvales(vales, "CAJERO PRINCIPAL", new DateTime(2025, 3, 14, 12, 0, 0), false, "EMPRESA SOCIA", "SUCURSAL PRADO");

            string impreso = TrabajosCrudos("VelleLio", desde);
            // The raw output must begin with this byte sequence, before any text of the voucher.
            Assert.StartsWith("\x1b" + "p\0", impreso);
            Assert.Contains("DETALLE DE VALE", impreso);
            Assert.Contains("VALE ALMUERZO", impreso);
            // Spaces before each newline and at the very end are removed first, so padding on the
            // last lines does not affect the check of the ending.
            Assert.EndsWith("FIRMA\n\x1b" + "d\t\x1b" + "m", impreso.Replace(" \n", "\n").TrimEnd(' '));
        }

        [Fact]
        public void CreaTicket_imprime_el_ticket_crudo_corta_y_abre_el_cajon()
        {
            var desde = Impresos();
            // The printer name "CajaRaw" makes the jobs land as "*_CajaRaw.prn", apart from the
            // VelleLio jobs of other tests.
            var ticket = new Funciones.CreaTicket(false, "CajaRaw");
            ticket.TextoCentro("HELADERIA DEL PRADO");
            ticket.LineasGuion();
            ticket.AgregaArticulo("CONO DOBLE", 2, 12.5, 25);
            ticket.AgregaTotales("TOTAL: Bs ", 25);

            ticket.ImprimirTodo();
            ticket.CortaTicket();
            ticket.AbreCajon();

            string impreso = TrabajosCrudos("CajaRaw", desde);
            // The 19-character name is centred in 40 columns with (40 − 19) / 2 = 10 leading
            // spaces, and LineasGuion draws 40 dashes.
            Assert.StartsWith("          HELADERIA DEL PRADO\n----------------------------------------\n", impreso);
            Assert.Contains("CONO DOBLE", impreso);
            // The amount line must be followed directly by these bytes, in the order CortaTicket
            // and then AbreCajon were called.
            Assert.Contains("25.00\n\x1b" + "d\t\x1b" + "m\x1b" + "p\0", impreso);
            // After printing, the ticket buffer is empty, so text built later is not printed
            // again.
            Assert.Equal("", ticket.ticket);
        }

        [Fact]
        public void Combos_se_llenan_desde_la_base()
        {
            DataTable depositos = new CmbDeposito().ArmaCombo(true, false);
            DataTable ice = new CmbIce().ArmaCombo(true, false);
            DataTable mercados = new CmbMercado().ArmaCombo(true, false);
            DataTable sucursales = new CmbSucursalesActivos().ArmaCombo(false);
            DataTable vendedores = new CmbVendedor().ArmaCombo(true, false);

            // Assert.Equal on sequences checks order as well as content, so each combo must list
            // its rows in exactly this order from the seeded database.
            Assert.Equal(new[] { "ALMACEN CENTRAL", "CAMARA DE FRIO" }, depositos.Rows.Cast<DataRow>().Select(r => (string)r["NOMBRE_DEPOSITO"]));
            Assert.Equal(new[] { "BEBIDAS ALCOHOLICAS", "BEBIDAS REFRESCANTES", "CIGARRILLOS" }, ice.Rows.Cast<DataRow>().Select(r => (string)r["NOMBRE"]));
            Assert.Equal(new[] { "CONSUMIDOR FINAL", "INSTITUCIONAL" }, mercados.Rows.Cast<DataRow>().Select(r => (string)r["NOMBRE_MERCADO"]));
            Assert.Equal(new[] { "SUCURSAL NORTE", "SUCURSAL PRADO" }, sucursales.Rows.Cast<DataRow>().Select(r => (string)r["NOMBRE_SUCURSAL"]));
            // The seller list is only required to contain this name, so other sellers in the
            // database do not break the test.
            Assert.Contains("CAJERO PRINCIPAL", vendedores.Rows.Cast<DataRow>().Select(r => (string)r["NOMBRE"]));
        }
    }
}
