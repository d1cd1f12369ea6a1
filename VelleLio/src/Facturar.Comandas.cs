/*
 * Prints kitchen order tickets and builds invoice detail tables from the order grids. It sums the
 * payment rows of grid1 by type, saves a PDF copy of an invoice, prints text and drives the
 * customer line display. Payment methods read grid1 with row 0 as a header, column 1 as the
 * payment type label and column 4 as the amount. The detail builders clear the shared
 * _GrillaDetalleDtos list when SFE is active, and only CrearDetalleUnidad refills it. The line
 * display helpers swallow every device exception, so a display failure never stops billing.
 */
using System;
using Microsoft.PointOfService;
using System.Data;
using FlexCell;
using BusinessLogic;
using System.Threading;
using CommonClass;
using System.Windows.Forms;
using System.IO;
using DataAccessLayer.Pocos.Facturacion_SFE;
using iTextSharp.text;
using iTextSharp.text.pdf;
using DataAccessLayer;
using System.Drawing;

namespace VelleLio
{
    public partial class Facturar : Form
    {

        /// <summary>
        /// Does nothing unless Principal.WL_COMANDA is set. With WL_IMP_COMANDAP a single ticket
        /// goes to CreaTicket(true, "") with a blank screen name. Otherwise one ticket is made for
        /// each row ObtieneImpresorasaUtilizar returns for the point of sale. Each ticket gets
        /// every order row, local ones first and then take-away ones, so the rows are not filtered
        /// by printer. A ticket is printed and cut only if at least one row was written.
        /// </summary>
        private void ModuloImpresion0(FlexCell.Grid gridflex, string NoPedido, string Cajero, string PuntoVenta, bool EsVale, string NombreClienteVale, bool EsCxC, string NombreClienteCxC, bool EsDelivery, string NombreCliente)
        {
            //----------codigo de Impresora----------------//
            if (Principal.WL_COMANDA)
            {
                //----------codigo de Impresora----------------//
                string impresora_desc = "";
                int aumento = 2;
                bool escribio;
                String sCodPuntoVenta;
                int loops;
                String NombreImpresora;
                String NombrePantalla;
                String rutaImpresora;
                bool contComida;
                bool contBebidas;
                DateTime FechaSistema;
                String codImpresora;

                // A user with no point-of-sale row falls back to code "01", so printer lookup
                // still runs.
                DataTable dtPuntodeVenta = _FacturarControlador.ObtieneCodPuntodeVenta(Principal.idUsuarioPrincipal);
                if (dtPuntodeVenta.Rows.Count > 0)
                    sCodPuntoVenta = dtPuntodeVenta.Rows[0][0].ToString();
                else
                    sCodPuntoVenta = "01";
                contComida = true;
                contBebidas = true;

                FechaSistema = ConfigControlador.ObtieneFechaHoraServidor();
                DataTable dtPantallas = new DataTable();

                // loops is the number of tickets: 1 for the single local printer, or one per
                // configured printer/screen row, which may be 0 and then prints nothing.
                if (Principal.WL_IMP_COMANDAP)
                    loops = 1;
                else
                {
                    dtPantallas = _FacturarControlador.ObtieneImpresorasaUtilizar(sCodPuntoVenta);
                    loops = dtPantallas.Rows.Count;
                }

                // p counts from 1, so the printer table is read at p - 1.
                for (int p = 1; p <= loops; p++)
                {
                    // Reset for each ticket so that one printer's output does not make the next
                    // one print an empty ticket.
                    aumento = 2;
                    escribio = false;

                    CommonClass.Funciones.CreaTicket f;

                    if (!Principal.WL_IMP_COMANDAP)
                    {
                        // Column 0 holds the printer alias, which is resolved to a path, and
                        // column 2 holds the screen name that is printed centred on the ticket.
                        NombreImpresora = dtPantallas.Rows[p - 1][0].ToString();
                        NombrePantalla = dtPantallas.Rows[p - 1][2].ToString();
                        rutaImpresora = CommonClass.Funciones.RutaImpresoraporAlias(NombreImpresora);
                        f = new CommonClass.Funciones.CreaTicket(false, rutaImpresora);
                    }
                    else
                    {
                        rutaImpresora = "";
                        NombrePantalla = "";
                        f = new CommonClass.Funciones.CreaTicket(true, rutaImpresora);
                    }

                    // The date line joins the cashier enablement date from this call with the time
                    // in _HoraFactura. int.Parse throws if _NumHabilitacionCajero is not an
                    // integer.
                    DateTime FechaHAbCaj = _FacturarControlador.FechaHAbCaj(int.Parse(_NumHabilitacionCajero));
                    f.TextoCentro(Principal.nombreEmpresa);
                    f.TextoCentro("Nro. Factura: " + _FacturaPantalla);
                    f.TextoCentro("Nro. Pedido: " + NoPedido);
                    f.TextoIzquierda("Cajero: " + Cajero);
                    f.TextoIzquierda("Fecha: " + FechaHAbCaj.ToShortDateString() + "  " + _HoraFactura.ToLongTimeString());
                    f.TextoIzquierda("Punto de Venta: " + PuntoVenta);
                    f.LineasGuion();
                    f.TextoCentro("RAZON SOCIAL");
                    f.ImpresionInicio(frmFacturar.txtRazonSocial.Text.Trim());
                    f.LineasGuion();
                    f.TextoCentro(NombrePantalla);
                    if (EsVale)
                        f.TextoCentro("VALE");

                    if (EsCxC)
                        f.TextoCentro("CUENTAS POR COBRAR");

                    f.AgregaSaltoLinea();

                    // The section headers are re-armed for each ticket so every printer gets its
                    // own LOCAL/LLEVAR titles.
                    contComida = true;
                    contBebidas = true;

                    // Row 0 of the grid is the header, so items run from 1 to Rows - 1. Column 11
                    // "L" marks a local item, and the line printed is column 2 followed by column
                    // 3.
                    for (int i = 1; i <= gridflex.Rows - 1; i++)
                    {
                        if (gridflex.Cell(i, 11).Text.Trim() == "L")
                        {
                            if (contComida)
                            {
                                f.TextoCentro("-------LOCAL-------");
                                contComida = false;
                            }

                            f.ImpresionInicio(gridflex.Cell(i, 2).Text + " " + gridflex.Cell(i, 3).Text);
                            escribio = true;
                        }
                    }

                    // A second pass over the grid keeps all take-away ("P") rows after the local
                    // ones, under one header. Rows with any other column 11 value are never
                    // printed.
                    for (int i = 1; i <= gridflex.Rows - 1; i++)
                    {
                        if (gridflex.Cell(i, 11).Text.Trim() == "P")
                        {
                            if (contBebidas)
                            {
                                f.TextoCentro("-------LLEVAR-------");
                                contBebidas = false;
                            }

                            f.ImpresionInicio(gridflex.Cell(i, 2).Text + " " + gridflex.Cell(i, 3).Text);
                            escribio = true;
                        }
                    }

                    // If no row was marked "L" or "P", the ticket is neither printed nor cut, even
                    // though its header lines were already built.
                    if (escribio == true)
                    {
                        f.LineasGuion();

                        // The customer blocks are independent. An order flagged as both vale and
                        // delivery prints two DATOS CLIENTE blocks.
                        if (EsVale)
                        {
                            f.TextoCentro("DATOS CLIENTE");
                            f.TextoCentro("Nombre: " + NombreClienteVale);
                            f.LineasGuion();
                        }
                        if (EsCxC)
                        {
                            f.TextoCentro("DATOS CLIENTE");
                            f.TextoCentro("Nombre: " + NombreClienteCxC);
                            f.LineasGuion();
                        }
                        if (EsDelivery)
                        {
                            f.TextoCentro("DATOS CLIENTE");
                            f.TextoCentro("Nombre: " + NombreCliente);
                            f.LineasGuion();
                        }
                        f.ImprimirTodo();
                        f.CortaTicket();
                    }
                }
            }
            //----------codigo de Impresora----------------//
        }

        /// <summary>
        /// Returns true when any row of Grilla has non-empty text in column 9. The loop scans all
        /// rows, and an empty grid gives false.
        /// </summary>
        private bool HaySodas()
        {
            bool hay = false;
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                if (Grilla.Cell(i, 9).Text != "")
                    hay = true;
            }
            return hay;
        }

        /// <summary>
        /// Same test as HaySodas, but on column 6 of Grilla.
        /// </summary>
        private bool HayHamburguesas()
        {
            bool hay = false;
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                if (Grilla.Cell(i, 6).Text != "")
                    hay = true;
            }
            return hay;
        }

        private DataTable CrearDetalle(FlexCell.Grid flex, bool nuevoSistemaFacturacion)
        {
            DataTable dt = new DataTable();

            // With SFE active this only empties the shared DTO list and adds nothing back, so the
            // list is left empty after this call.
            if (Principal.ActivaSFE)
                _GrillaDetalleDtos.Clear();

            if (nuevoSistemaFacturacion)
            {
                dt.Columns.Add("DESCRIPCION");
                dt.Columns.Add("CANTIDAD");
                dt.Columns.Add("UNIT");
                dt.Columns.Add("IMPORTE");
                dt.Columns.Add("CODIGO");
                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    if (Convert.ToDouble(flex.Cell(i, 5).Text) != 0)
                    {
                        DataRow dr = dt.NewRow();
                        dr["DESCRIPCION"] = flex.Cell(i, 10).Text;
                        dr["CANTIDAD"] = flex.Cell(i, 2).Text;
                        dr["UNIT"] = flex.Cell(i, 4).Text;
                        dr["IMPORTE"] = flex.Cell(i, 5).Text;
                        dr["CODIGO"] = flex.Cell(i, 1).Text;
                        dt.Rows.Add(dr);
                    }
                }
            }
            else
            {
                dt.Columns.Add("DESCRIPCION");
                dt.Columns.Add("CANTIDAD");
                dt.Columns.Add("UNIT");
                dt.Columns.Add("IMPORTE");

                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    if (Convert.ToDouble(flex.Cell(i, 5).Text) != 0)
                    {
                        DataRow dr = dt.NewRow();
                        dr["DESCRIPCION"] = flex.Cell(i, 10).Text;
                        dr["CANTIDAD"] = flex.Cell(i, 2).Text;
                        dr["UNIT"] = flex.Cell(i, 4).Text;
                        dr["IMPORTE"] = flex.Cell(i, 5).Text;
                        dt.Rows.Add(dr);
                    }
                }
            }

            return dt;
        }
        /// <summary>
        /// Like CrearDetalle, except that under the new billing system the description is taken
        /// from column 3 instead of column 10. Only the old-system branch fills _GrillaDetalleDtos.
        /// </summary>
        private DataTable CrearDetalleUnidad(FlexCell.Grid flex, bool nuevoSistemaFacturacion)
        {
            DataTable dt = new DataTable();

            if (Principal.ActivaSFE)
                _GrillaDetalleDtos.Clear();

            if (nuevoSistemaFacturacion)
            {
                dt.Columns.Add("DESCRIPCION");
                dt.Columns.Add("CANTIDAD");
                dt.Columns.Add("UNIT");
                dt.Columns.Add("IMPORTE");
                dt.Columns.Add("CODIGO");
                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    if (Convert.ToDouble(flex.Cell(i, 5).Text) != 0)
                    {
                        DataRow dr = dt.NewRow();
                        dr["DESCRIPCION"] = flex.Cell(i, 3).Text;
                        dr["CANTIDAD"] = flex.Cell(i, 2).Text;
                        dr["UNIT"] = flex.Cell(i, 4).Text;
                        dr["IMPORTE"] = flex.Cell(i, 5).Text;
                        dr["CODIGO"] = flex.Cell(i, 1).Text;
                        dt.Rows.Add(dr);
                    }
                }
            }
            else
            {
                dt.Columns.Add("DESCRIPCION");
                dt.Columns.Add("CANTIDAD");
                dt.Columns.Add("UNIT");
                dt.Columns.Add("IMPORTE");

                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    if (Convert.ToDouble(flex.Cell(i, 5).Text) != 0)
                    {
                        DataRow dr = dt.NewRow();
                        dr["DESCRIPCION"] = flex.Cell(i, 10).Text;
                        dr["CANTIDAD"] = flex.Cell(i, 2).Text;
                        dr["UNIT"] = flex.Cell(i, 4).Text;
                        dr["IMPORTE"] = flex.Cell(i, 5).Text;
                        dt.Rows.Add(dr);
                    }
                    // This sits outside the amount check, so with SFE active a DTO is added for
                    // every grid row, zero-amount rows included. The DataTable, by contrast, skips
                    // them. Columns 2, 4 and 5 must parse as decimals.
                    if (Principal.ActivaSFE)
                    {
                        GrillaDetalleDto grillaDetalleDto = new GrillaDetalleDto
                        {
                            Cantidad = Convert.ToDecimal(flex.Cell(i, 2).Text),
                            Codigo = flex.Cell(i, 1).Text,
                            Descripcion = flex.Cell(i, 10).Text,
                            ImporteTotal = Convert.ToDecimal(flex.Cell(i, 5).Text),
                            PrecioUnitario = Convert.ToDecimal(flex.Cell(i, 4).Text)
                        };
                        _GrillaDetalleDtos.Add(grillaDetalleDto);
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Locks every payment and customer input. HabilitaCajas reverses this and also clears the
        /// entered data.
        /// </summary>
        private void DeshabilitaCajas()
        {
            ButtonEfectivo.Enabled = false;
            ButtonTarjeta.Enabled = false;
            numero_2.Enabled = false;
            numero_3.Enabled = false;
            button2.Enabled = false;
            button3.Enabled = false;
            numero_4.Enabled = false;
            txtNombre.Enabled = false;
            numero_1.Enabled = false;
            txtRazonSocial.Enabled = false;
            button1.Enabled = false;
            button12.Enabled = false;
            buttonCuentasPorCobrar.Enabled = false;
        }

        /// <summary>
        /// Re-enables the inputs and blanks the customer and balance fields. The
        /// accounts-receivable button stays disabled for delivery sales.
        /// </summary>
        private void HabilitaCajas()
        {
            ButtonEfectivo.Enabled = true;
            ButtonTarjeta.Enabled = true;
            numero_2.Enabled = true;
            numero_3.Enabled = true;
            button2.Enabled = true;
            button3.Enabled = true;
            numero_4.Enabled = true;
            txtNombre.Enabled = true;
            numero_1.Enabled = true;
            txtRazonSocial.Enabled = true;
            button1.Enabled = true;
            button12.Enabled = true;
            numero_4.Text = "";
            txtNombre.Text = "";
            numero_1.Text = "";
            txtRazonSocial.Text = "";
            txtsaldo.Text = "";

            // Barcode sales without a counter read the delivery flag from FacturacionBarras, and
            // all other sales read it from Facturacion.
            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                if (FacturacionBarras.varDelivery)
                    buttonCuentasPorCobrar.Enabled = false;
                else
                    buttonCuentasPorCobrar.Enabled = true;
            }
            else
            {
                if (Facturacion.varDelivery)
                    buttonCuentasPorCobrar.Enabled = false;
                else
                    buttonCuentasPorCobrar.Enabled = true;
            }
        }

       /// <summary>
       /// Unlike CrearDetalle, this copies every grid row, including rows whose amount is zero.
       /// </summary>
       private DataTable CrearDetalleCxC(FlexCell.Grid flex)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("DESCRIPCION");
            dt.Columns.Add("CANTIDAD");
            dt.Columns.Add("UNIT");
            dt.Columns.Add("IMPORTE");

            for (int i = 1; i <= flex.Rows - 1; i++)
            {
                DataRow dr = dt.NewRow();
                dr["DESCRIPCION"] = flex.Cell(i, 10).Text;
                dr["CANTIDAD"] = flex.Cell(i, 2).Text;
                dr["UNIT"] = flex.Cell(i, 4).Text;
                dr["IMPORTE"] = flex.Cell(i, 5).Text;
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// Sums the "CUENTAS POR COBRAR" rows of grid1. For the listed _WCoi codes, a partial
        /// credit amount is then adjusted. For example, if the credit is 60 against a
        /// txtSinIceTotal of 100 with no cash or card, the result becomes 100. If cash or card is
        /// also present, the difference txtTotal - Total_Neto is added instead, so with txtTotal
        /// 105 and Total_Neto 100 the result is 65.
        /// </summary>
        private double sumaMontoCuentasxCobrar()
        {
            // Calling sumaMontoTarjeta here also sets the QR and delivery flags as a side effect.
            double sumaTarjeta = sumaMontoTarjeta();
            double sumaEfectivo = sumaMontoEfectivo();

            double suma = 0.0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "CUENTAS POR COBRAR")
                {
                    // Each amount is rounded to 2 decimals with midpoints away from zero before it
                    // is added, so 0.125 counts as 0.13.
                    suma = suma + Math.Round(grid1.Cell(i, 4).SingleValue, 2, MidpointRounding.AwayFromZero); //asigna el monto de la celda de pagos a la variable

                }
            }

            if (_WCoi == "221" || _WCoi == "232" || _WCoi == "249" || _WCoi == "250" || _WCoi == "251" || _WCoi == "252" || _WCoi == "253" || _WCoi == "254" || _WCoi == "255" || _WCoi == "256")
            {
                // The adjustment applies only when some credit exists and it is below the total
                // without ICE. A zero or full credit amount is returned unchanged.
                if (suma > 0.0 && suma < Convert.ToDouble(txtSinIceTotal.Text))
                {
                    if (sumaEfectivo == 0 && sumaTarjeta == 0)
                        suma = Convert.ToDouble(txtSinIceTotal.Text);
                    else
                        suma = suma + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text));
                }
            }
            return suma;
        }

        private double sumaMontoEfectivo()
        {
            double suma = 0.0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "EFECTIVO")
                {
                    suma = suma + Math.Round(grid1.Cell(i, 4).SingleValue, 2, MidpointRounding.AwayFromZero); //asigna el monto de la celda de pagos a la variable
                }
            }
            return suma;
        }

        /// <summary>
        /// QR payments are counted together with card payments. Any "PAGO-QR" row sets
        /// _VentaPagoQR, and this method never resets it to false.
        /// </summary>
        private double sumaMontoTarjeta()
        {
            double suma = 0.0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "TARJETA")
                {
                    suma = suma + Math.Round(grid1.Cell(i, 4).SingleValue, 2, MidpointRounding.AwayFromZero); //asigna el monto de la celda de pagos a la variable
                }

                if (grid1.Cell(i, 1).Text == "PAGO-QR")
                {
                    suma = suma + Math.Round(grid1.Cell(i, 4).SingleValue, 2, MidpointRounding.AwayFromZero); //asigna el monto de la celda de pagos a la variable
                    _VentaPagoQR = true;
                }

                // This is checked inside the loop, so _VentaPagoDelivery is set only when grid1
                // has at least one payment row.
                if (frmFacturar.EsCxcDelivery)
                {
                    _VentaPagoDelivery = true;
                }
            }

            return suma;
        }

        /// <summary>
        /// Adds every payment row whose label starts with "VALE", whatever follows the prefix.
        /// Every label in column 1 must be at least four characters long, or Substring(0, 4)
        /// throws.
        /// </summary>
        private double SumaMontoVales()
        {
            string palabra = "";
            double suma = 0.0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                palabra = grid1.Cell(i, 1).Text;
                if (palabra.Substring(0, 4) == "VALE")
                {
                    suma = suma + Math.Round(grid1.Cell(i, 4).SingleValue, 2, MidpointRounding.AwayFromZero); //asigna el monto de la celda de pagos a la variable
                }
            }
            return suma;
        }

        /// <summary>
        /// Writes a PDF copy of an invoice to
        /// WC_DIR_COPIA\yyyyMMdd\&lt;authorization&gt;_&lt;invoice&gt;.PDF. Row 0, column 2 of dt
        /// gives the invoice number and column 3 the date. The page holds text from dtimp row 0
        /// column 0, the QR image, then columns 2 and 3, and column 1 is not used. Any exception is
        /// shown to the user and returns false.
        /// </summary>
        public static bool generaCopiaDigital(DataTable dt, String num_autoriz, DataTable dtimp)
        {
            try
            {
                string v_Nfac = dt.Rows[0][2].ToString();
                string v_Autorizacion = num_autoriz.ToString();

                String v_ruta = Principal.WC_DIR_COPIA;

                // c:\xmlpos is also where the QR image is read from later. Creating the folder
                // does not supply that image, so a missing file still ends in the catch.
                if (!Directory.Exists(@"c:\xmlpos"))
                {
                    Directory.CreateDirectory(@"c:\xmlpos");
                }

                if (!Directory.Exists(v_ruta))
                {
                    Directory.CreateDirectory(v_ruta);
                }

                // The folder name is year, then month and day zero-padded to two digits, so month
                // 3 and day 12 give "03" and "12". DateTime.Parse uses the current culture to read
                // the stored date.
                String v_dire = DateTime.Parse(dt.Rows[0][3].ToString()).Year.ToString() +
                            (DateTime.Parse(dt.Rows[0][3].ToString()).Month < 10 ? "0" + DateTime.Parse(dt.Rows[0][3].ToString()).Month.ToString() : DateTime.Parse(dt.Rows[0][3].ToString()).Month.ToString()) +
                            (DateTime.Parse(dt.Rows[0][3].ToString()).Day < 10 ? "0" + DateTime.Parse(dt.Rows[0][3].ToString()).Day.ToString() : DateTime.Parse(dt.Rows[0][3].ToString()).Day.ToString());

                // The verbatim @"\\" inserts two backslashes, not one, between the path parts.
                if (!Directory.Exists(v_ruta + @"\\" + v_dire))
                {
                    Directory.CreateDirectory(v_ruta + @"\\" + v_dire);
                }

                //Tamaño de la letra 
                Single tamLetra = 8;
                //Tipo de letra       
                BaseFont bs = BaseFont.CreateFont(@"." + @"/lucon.ttf", BaseFont.IDENTITY_H, BaseFont.EMBEDDED);

                // The font file lucon.ttf is resolved against the process's current directory, and
                // IDENTITY_H with EMBEDDED puts its glyphs into the PDF.
                Document doc = new Document();
                // Create truncates any existing file, so a shorter PDF written over an existing
                // file leaves no old bytes at the end.
                PdfWriter pdf = PdfWriter.GetInstance(doc, new FileStream(v_ruta + @"\\" + v_dire + @"\\" + v_Autorizacion.Trim() + "_" + v_Nfac.Trim() + ".PDF", FileMode.Create));

                // The document must be open before any Add call, and Close writes out the finished
                // PDF.
                doc.Open();

                doc.Add(new Paragraph(dtimp.Rows[0][0].ToString(),
                                     new iTextSharp.text.Font(bs, tamLetra)));

                iTextSharp.text.Image gif = iTextSharp.text.Image.GetInstance(@"C:\xmlpos\codigoqr.jpg");
                doc.Add(gif);

                doc.Add(new Paragraph(dtimp.Rows[0][2].ToString(),
                                      new iTextSharp.text.Font(bs, tamLetra)));
                doc.Add(new Paragraph(dtimp.Rows[0][3].ToString(),
                                     new iTextSharp.text.Font(bs, tamLetra)));

                doc.Close();
                doc.Dispose();
                return true;
            }
            catch (Exception Ex)
            {
                System.Windows.Forms.MessageBox.Show(Ex.Message, "Mensaje al Usuario");
                return false;
            }
        }

        /// <summary>
        /// Starts the executable without a shell or window and reads its standard output to the
        /// end. A non-zero exit code becomes an exception that carries the captured output.
        /// </summary>
        static void RunExecutable(string executable, string arguments)
        {
            var startInfo = new System.Diagnostics.ProcessStartInfo(executable, arguments);

            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            startInfo.Verb = "print";
            startInfo.UseShellExecute = false;

            var process = new System.Diagnostics.Process();
            process.StartInfo = startInfo;
            process.Start();

            var sb = new System.Text.StringBuilder();

            using (var reader = process.StandardOutput)
            {
                string line = reader.ReadLine();
                while (line != null)
                {
                    sb.Append(line);
                    sb.Append(Environment.NewLine);
                    line = reader.ReadLine();
                    // The pause runs after every output line, so a run that prints 50 lines takes
                    // at least 5 seconds to read.
                    Thread.Sleep(100);


                }
            }

            if (process.ExitCode != 0)
            {
                throw new Exception(string.Format("\"{0}\" exited with ExitCode {1}. Output: {2}",
                    executable, process.ExitCode, sb.ToString()));
            }

            process.Close();
            process.Dispose();
        }

        /// <summary>
        /// Reads the whole text file and prints it to the ticket printer with the default system
        /// font, one MarginBounds area per page.
        /// </summary>
        private void ImprimirDocumentoSinAbrirlo(string archivo)
        {
            using (StreamReader sr = new StreamReader(archivo))
            {
                System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
                pd.PrinterSettings.PrinterName = CommonClass.Funciones.CreaTicket.NombreImpresora();
                string contenido = sr.ReadToEnd();
                // Each page measures how many characters fit, draws them and drops them from
                // contenido. For example, 3000 characters with 1200 fitting per page print 1200,
                // 1200 and 600. The caracteres > 0 check stops the page loop when nothing fits,
                // instead of repeating forever.
                pd.PrintPage += (s, ev) =>
                {
                    int caracteres, lineas;
                    ev.Graphics.MeasureString(contenido, System.Drawing.SystemFonts.DefaultFont, ev.MarginBounds.Size, System.Drawing.StringFormat.GenericTypographic, out caracteres, out lineas);
                    ev.Graphics.DrawString(contenido.Substring(0, caracteres), System.Drawing.SystemFonts.DefaultFont, System.Drawing.Brushes.Black, ev.MarginBounds, System.Drawing.StringFormat.GenericTypographic);
                    contenido = contenido.Substring(caracteres);
                    ev.HasMorePages = caracteres > 0 && contenido.Length > 0;
                };
                pd.Print();
                sr.Close();
            }
        }

        #region COMANDAS 

        /// <summary>
        /// Returns an empty, typed schema named "dtComandas" with eleven columns. Values added to
        /// its rows must convert to each column's type, such as int for COMANDA and FACTURA and
        /// bool for the three flags.
        /// </summary>
        private DataTable TablaCOmandasEnPantalla()
        {
            DataTable TablaCOmandasEnPantalla = new DataTable("dtComandas");

            TablaCOmandasEnPantalla.Columns.Add("COMANDA", typeof(int));
            TablaCOmandasEnPantalla.Columns.Add("CANTIDAD", typeof(int));
            TablaCOmandasEnPantalla.Columns.Add("COD_PRODUCTO", typeof(string));
            TablaCOmandasEnPantalla.Columns.Add("FECHA_HORA", typeof(DateTime));
            TablaCOmandasEnPantalla.Columns.Add("TEXTO", typeof(string));
            TablaCOmandasEnPantalla.Columns.Add("ENTREGADO", typeof(bool));
            TablaCOmandasEnPantalla.Columns.Add("COD_PUNTO_DE_VENTA", typeof(string));
            TablaCOmandasEnPantalla.Columns.Add("DELIVERY", typeof(bool));
            TablaCOmandasEnPantalla.Columns.Add("FACTURA_ANULADA", typeof(bool));
            TablaCOmandasEnPantalla.Columns.Add("PANTALLA", typeof(string));
            TablaCOmandasEnPantalla.Columns.Add("FACTURA", typeof(int));

            return TablaCOmandasEnPantalla;
        }

        /// <summary>
        /// Passes the product code and point of sale straight to the controller and returns its
        /// table unchanged.
        /// </summary>
        private DataTable PantallasParaProductos(string codigo, string _CodPuntoVenta)
        {
            DataTable PantallasParaProductos = _FacturarControlador.oobtienePantallasdeProducto(codigo,_CodPuntoVenta);

            return PantallasParaProductos;
        }

        #endregion

        /// <summary>
        /// Looks up the occasional customer and moves focus to numero_4 only when one was found.
        /// validaDatos runs in either case.
        /// </summary>
        private void validaDatosNombreFactura()
        {
            ConsultaClientesEventual();

            if (!_NoEncontrado)
            {
                numero_4.Focus();
            }

            validaDatos();
        }

        /// <summary>
        /// Sums every amount already in grid1. With no payment rows it returns true without
        /// checking anything. Otherwise the remaining amount in numero_2 must be filled and must
        /// cover the rest of txtSinIceTotal. For example, a total of 100, 70 paid and 20 typed
        /// gives 90 &lt; 100, so it is rejected with 30 as the suggested amount.
        /// </summary>
        private bool validaPagoMixtoCuentasPorcobrar()
        {
            int registros = grid1.Rows - 1; ;
            decimal montoPagado;
            montoPagado = 0;

            for (int p = 1; p <= registros; p++)
            {
                // Every grid1 amount cell must parse as a decimal, or Convert.ToDecimal throws
                // here.
                montoPagado = montoPagado + Convert.ToDecimal(grid1.Cell(p, 4).Text);
            }

            if (grid1.Rows > 1)
            {
                if (string.IsNullOrWhiteSpace(numero_2.Text))
                {
                    MessageBox.Show("Debe colocar el monto restante para el pago Mixto, por favor revise.",
                  "mensaje al Usuario",
                  MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(txtSinIceTotal.Text) && montoPagado + System.Convert.ToDecimal(numero_2.Text) < System.Convert.ToDecimal(txtSinIceTotal.Text))
                {
                    decimal valadd;
                    valadd = 0;
                    valadd = System.Convert.ToDecimal(txtSinIceTotal.Text) - montoPagado;
                    MessageBox.Show("El monto digitado + el total de pagos no debe ser menor al total de la venta para pagos Mixto."
                      + '\r' +
                      "Monto Sugerido "
                      + valadd.ToString()
                      + ", por favor revise.",
                  "mensaje al Usuario",
                  MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Shows the first customer field and then the business name or NIT on the POS line
        /// display. Any exception from the device is discarded.
        /// </summary>
        private void FindMostrarDatos()
        {
            try
            {
                //Si el LED tiene la capacidad de mostrar glifos, crear un glifo de asterisco
                if (display.CapCustomGlyph == true)
                {
                    //Definir un glifo asterisco para el LCD
                    //El tamaño del glifo se calcula multiplicando la anchura del glifo
                    //y la altura del glifo para el dispositivo de visualización.
                    int glyph_size = display.GlyphWidth / 8;

                    // Bytes per glyph row are width / 8 rounded up, multiplied by the height. For
                    // example, width 10 and height 7 give 2 * 7 = 14 bytes.
                    if ((display.GlyphWidth % 8) > 0)
                        glyph_size++;

                    glyph_size = glyph_size * display.GlyphHeight;
                    byte[] Definition = new byte[glyph_size];
                    for (int i = 0; i < glyph_size; i++)
                        Definition[i] = (i % 3 == 0) ? (byte)42 : (byte)32;

                    //Defina el glifo de asterisco
                    display.DefineGlyph(77, Definition);
                }
                //Establecer el modo de visualización de texto
                Microsoft.PointOfService.DisplayTextMode x = (DisplayTextMode)(Enum.Parse(typeof(Microsoft.PointOfService.DisplayTextMode), "Normal"));

                // The text tokens become control characters. CRLF is replaced before CR so that
                // "CRLF" is not turned into CR plus "LF", and CRLF maps to a single line feed.
                String s = numero_1.Text.Replace("ESC", ((char)27).ToString()).Replace("CRLF", ((char)10).ToString()).Replace("CR", ((char)13).ToString());
                s = s + '\n' + '\r';
                //--------------------//

                if (txtRazonSocial.Text != "System.Data.DataRowView")
                {
                    // This is skipped when the combo text is only the DataRowView type name,
                    // meaning no real business name is selected.
                    String rs = txtRazonSocial.Text;

                    // numero nit
                    String nit = cmbNIT.Text;

                    // If either the business name or the NIT is empty, the NIT is shown, even when
                    // it is blank. Only when both are filled is the business name shown.
                    if (rs == "" || nit == "")
                    {
                        s = s + nit.Replace("ESC", ((char)27).ToString()).Replace("CRLF", ((char)10).ToString()).Replace("CR", ((char)13).ToString());
                    }
                    else
                    {
                        s = s + rs.Replace("ESC", ((char)27).ToString()).Replace("CRLF", ((char)10).ToString()).Replace("CR", ((char)13).ToString());
                    }
                }
                //--------------------//

                display.ClearText();
                display.DisplayText(s, x);

            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Shows a fixed thank-you message on the line display. Device errors are discarded, as in
        /// FindMostrarDatos.
        /// </summary>
        private void FindMostrarMensajeCompra()
        {
            try
            {
                //Si el LED tiene la capacidad de mostrar glifos, crear un glifo de asterisco
                if (display.CapCustomGlyph == true)
                {
                    //Definir un glifo asterisco para el LCD
                    //El tamaño del glifo se calcula multiplicando la anchura del glifo
                    //y la altura del glifo para el dispositivo de visualización.
                    int glyph_size = display.GlyphWidth / 8;

                    // The glyph size is computed as in FindMostrarDatos: bytes per row rounded up,
                    // times the glyph height.
                    if ((display.GlyphWidth % 8) > 0)
                        glyph_size++;

                    glyph_size = glyph_size * display.GlyphHeight;
                    byte[] Definition = new byte[glyph_size];
                    for (int i = 0; i < glyph_size; i++)
                        Definition[i] = (i % 3 == 0) ? (byte)42 : (byte)32;

                    //Defina el glifo de asterisco
                    display.DefineGlyph(77, Definition);
                }
                //Establecer el modo de visualización de texto
                Microsoft.PointOfService.DisplayTextMode x = (DisplayTextMode)(Enum.Parse(typeof(Microsoft.PointOfService.DisplayTextMode), "Normal"));

                String s = "GRACIAS POR SU " + '\n' + '\r' + "PREFERENCIA!!!";
                // The fixed message contains none of the ESC/CRLF/CR tokens, so s1 holds the same
                // text as s.
                String s1 = s.Replace("ESC", ((char)27).ToString()).Replace("CRLF", ((char)10).ToString()).Replace("CR", ((char)13).ToString());

                //--------------------//

                display.ClearText();
                display.DisplayText(s1, x);

            }
            catch (System.Exception)
            {
            }
        }

        private void FindLimpiarLED()
        {
            //<summary>
            //Realizar la operación ClearText.
            //El display se mostrará en blanco.
            //<\summary>

            try
            {
                // Any exception from the device is discarded, so a missing or failed display does
                // not stop the caller.
                display.ClearText();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Runs on every change to numero_1: it copies the text into numero_4 and redraws the line
        /// display each time.
        /// </summary>
        private void numero_1_TextChanged(object sender, EventArgs e)
        {
            numero_4.Text = numero_1.Text;
            FindMostrarDatos();
        }

        /// <summary>
        /// Counts payment rows by type. The result is true only when there is exactly one
        /// accounts-receivable row together with exactly one cash row, or exactly one card row. For
        /// example, EFECTIVO plus CxC is mixed, but two EFECTIVO rows plus CxC are not. PAGO-QR
        /// rows are not counted, so QR plus CxC is not mixed.
        /// </summary>
        private bool VerificaPagosMixtos()
        {
            bool esMixto = false;
            int esMixtoestET = 0;
            int esMixtoestTT = 0;
            int esMixtoTExEfE = 0;

            for (int p = 1; p <= grid1.Rows - 1; p++)
            {
                if (grid1.Cell(p, 1).Text == "EFECTIVO")
                {
                    esMixtoestET = esMixtoestET + 1;
                }
                if (grid1.Cell(p, 1).Text == "TARJETA")
                {
                    esMixtoestTT = esMixtoestTT + 1;
                }

                if (grid1.Cell(p, 1).Text == "CUENTAS POR COBRAR")
                {
                    esMixtoTExEfE = esMixtoTExEfE + 1;
                }
            }

            if (esMixtoestET == 1 && esMixtoTExEfE == 1)
            {
                esMixto = true;
            }

            if (esMixtoestTT == 1 && esMixtoTExEfE == 1)
            {
                esMixto = true;
            }

            return esMixto;
        }
    }
}
