/*
 * Builds a point-of-sale invoice in two parallel forms from one call: a Ticket2_36 receipt that is
 * sent straight to a printer, and a CreaTicket36 text buffer whose sections are collected into a
 * one-row DataTable returned to the caller. ImprimirFacturaComercialPos36 first copies its inputs
 * into UF and reads dates from COI scalar functions. It then works through the header, line items,
 * totals, legal summary and footer in that order, writing each piece to both outputs. The
 * special-dosage flag mostly strips fiscal fields from the printed receipt. The QR image is
 * generated into c:\xmlpos and read back from there for the receipt header, the returned grafico
 * column and PrintPage, so that folder and file are state shared between calls.
 */
using DataAccessLayer;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using ThoughtWorks.QRCode.Codec;

namespace CommonClass
{
    public partial class Funciones
    {
        /// <summary>
        /// Returns a table named dtdetalle with one row: detalle, pie1 and pie2 hold the text
        /// sections of the invoice, and grafico holds the QR JPEG bytes. Printing the receipt is a
        /// side effect. Totals are recomputed from the detail rows; the caller's Descuento,
        /// Efectivo, Tarjeta, CxC and Cambio are only printed or subtracted. On any exception it
        /// shows the message and returns either an empty table or the dtdetalle schema without a
        /// row, depending on how far it got.
        /// </summary>
        public static DataTable ImprimirFacturaComercialPos36(string Num_Suc_Renta, string Direccion_Suc,
                                                         string Telefonos_Suc, string sfc, string Nit_Empresa,
                                                         int Factura, string Autorizacion, DateTime FechaRegistro,
                                                         string Nombre, string Nit, Boolean Anulado, DateTime Fecha_Anulacion,
                                                         string CodigoControl, DateTime Fecha_limite_Emision,
                                                         string Nom_Cajero, DataTable dtDetalle,
                                                         double Efectivo, double Descuento, double Tarjeta, double Cambio, double CxC,
                                                         string PuntoVenta, string NombreDescuento, string NombreEmpresa,
                                                         string nombreEmpresaPrincipal, string actividadEconomica, string pcDirCentral,
                                                         string pctelCentral, string Leyenda, int numHabilitacionCajero, 
                                                         int fuenteImpresion, string glosamultiple, bool dosificacionEspecial)
        {
            // Every input except pcDirCentral, pctelCentral, Leyenda, numHabilitacionCajero and
            // dosificacionEspecial is copied into UF before anything is printed, so those members
            // hold this invoice's values even if printing later fails.
            UF.Num_Suc_Renta = Num_Suc_Renta;
            UF.Direccion_Suc = Direccion_Suc;
            UF.Telefonos_Suc = Telefonos_Suc;
            UF.sfc = sfc;
            UF.Nit_Empresa = Nit_Empresa;
            UF.Factura = Factura;
            UF.Autorizacion = Autorizacion;
            UF.FechaRegistro = FechaRegistro;
            UF.Nombre = Nombre;
            UF.Nit = Nit;
            UF.Anulado = Anulado;
            UF.Fecha_Anulacion = Fecha_Anulacion;
            UF.CodigoControl = CodigoControl;
            UF.Fecha_limite_Emision = Fecha_limite_Emision;
            UF.Nom_Cajero = Nom_Cajero;
            UF.dtDetalle = dtDetalle;
            UF.Efectivo = Efectivo;
            UF.Descuento = Descuento;
            UF.Tarjeta = Tarjeta;
            UF.Cambio = Cambio;
            UF.CxC = CxC;
            UF.PuntoVenta = PuntoVenta;
            UF.NombreDescuento = NombreDescuento;
            UF.NombreEmpresa = NombreEmpresa;
            UF.NombreEmpresaPrincipal = nombreEmpresaPrincipal;
            UF.actvidadEconomica = actividadEconomica;

            UF.fuenteImpresion = fuenteImpresion;
            UF.glosamultiple = glosamultiple;
            // Starts as an empty table so the catch block has something to return when a failure
            // happens before the detail table is assigned.
            DataTable dataTable = new DataTable();
            
            try
            {
                DataTable dataTable2 = new DataTable();
                DataTable dataTable3 = null;
                DataTable dataTable5 = null;
                ConexionBDCOI conexionBDCOI = new ConexionBDCOI();
                // Result schema: detalle receives the header, items and totals text, grafico the
                // QR JPEG bytes, pie1 the legal notice and legend, and pie2 the cancellation mark
                // and the footer lines read from the database.
                DataTable dataTable4 = new DataTable("dtdetalle");
                DataColumn dataColumn = new DataColumn("detalle", typeof(string));
                dataTable4.Columns.Add(dataColumn);
                dataTable4.Columns.Add("grafico",
                    Type.GetType("System.Byte[]"));
                dataTable4.Columns.Add("pie1", typeof(string));
                dataTable4.Columns.Add("pie2", typeof(string));
                ScalarFunctions scalarFunctions = new ScalarFunctions("SELECT [COI].[CheckObtieneFechaSFV]()");
                // Stored in a static field of Funciones, so other code reading it sees the value
                // fetched by the most recent invoice print.
                Funciones.fechaImplementacionSFV = Convert.ToDateTime(scalarFunctions.EjecutaFuncion(conexionBDCOI.Cadena())).Date;
                ScalarFunctions scalarFunctions2 = new ScalarFunctions("SELECT [COI].[CheckFechaServidor]()");
                DateTime dateTime = Convert.ToDateTime(scalarFunctions2.EjecutaFuncion(conexionBDCOI.Cadena())).Date;
                // The printed date comes from this scalar function, keyed by the cashier
                // habilitation number. That date, not FechaRegistro, is printed as Fecha and
                // embedded in the QR text; apart from the UF copy, FechaRegistro only selects the
                // footer texts.
                ScalarFunctions scalarFunctions3 = new ScalarFunctions("SELECT [COI].[CheckNroHabilitacionCajero](@nHabCaj)");
                scalarFunctions3.AgregarParametro("@nHabCaj", numHabilitacionCajero);
                DateTime dateTime2 = Convert.ToDateTime(scalarFunctions3.EjecutaFuncion(conexionBDCOI.Cadena())).Date;
                // The working folder must exist before the QR image and the factura.xml schema are
                // written into it.
                if (!Directory.Exists("c:\\xmlpos"))
                {
                    Directory.CreateDirectory("c:\\xmlpos");
                }
                bool flag = true;
                // The registry value is parsed as an integer first, so a non-numeric TipoImpresora
                // throws and ends in the catch block; any nonzero number becomes true.
                flag = Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("TipoImpresora")));
                // From here on two outputs are built side by side: ticket2_ collects header, item,
                // total, summary and footer lines for direct printing, while crearTicket appends
                // text to its ticket string, which is harvested into the result row in sections.
                Ticket2_36 ticket2_ = new Ticket2_36();
                Funciones.CreaTicket36 crearTicket = new Funciones.CreaTicket36(true, "");

                // When the issuing company is the principal one, the header shows head office data
                // plus branch data; otherwise it is a third-party invoice naming both companies.
                if (NombreEmpresa == nombreEmpresaPrincipal)
                {
                    ticket2_.AddHeaderLine(nombreEmpresaPrincipal, true);
                    ticket2_.AddHeaderLine("Casa Matriz", true);
                    ticket2_.AddHeaderLine(pcDirCentral, true);
                    // Phone lines are left out when the value is blank or the literal "0";
                    // likewise a Num_Suc_Renta of "0" skips the branch block below.
                    if (pctelCentral.Trim() != "0" && pctelCentral.Trim() != "")
                        ticket2_.AddHeaderLine("Telef. " + pctelCentral, true);
                    ticket2_.AddHeaderLine(Funciones.ciudad + " - Bolivia", true);
                    if (Num_Suc_Renta != "0")
                    {
                        ticket2_.AddHeaderLine("Sucursal " + Num_Suc_Renta, true);
                        ticket2_.AddHeaderLine(Direccion_Suc, true);
                        if (Telefonos_Suc.Trim() != "0" && Telefonos_Suc.Trim() != "")
                            ticket2_.AddHeaderLine("Telef. " + Telefonos_Suc, true);
                        ticket2_.AddHeaderLine(Funciones.ciudadSucursal + " - Bolivia", true);
                    }
                    // With special dosage the printed receipt is titled NOTA DE VENTA instead of
                    // FACTURA ORIGINAL.
                    if (dosificacionEspecial)
                        ticket2_.AddHeaderLine("NOTA DE VENTA", true);
                    else
                        ticket2_.AddHeaderLine("FACTURA ORIGINAL", true);
                    ticket2_.AddHeaderLine("------------------------------------", true);
                    crearTicket.TextoCentro(nombreEmpresaPrincipal);
                    crearTicket.TextoCentro("Casa Matriz");
                    crearTicket.LiteralImporte(ticket2_.centrarTexto(pcDirCentral));
                    if (pctelCentral.Trim() != "0" && pctelCentral.Trim() != "")
                        crearTicket.TextoCentro("Telef. " + pctelCentral);
                    crearTicket.TextoCentro(pctelCentral + " " + Funciones.ciudad + " - Bolivia");
                    if (Num_Suc_Renta != "0")
                    {
                        crearTicket.TextoCentro("Sucursal " + Num_Suc_Renta);
                        crearTicket.TextoCentro(ticket2_.centrarTexto(Direccion_Suc));
                        if (Telefonos_Suc.Trim() != "0" && Telefonos_Suc.Trim() != "")
                            crearTicket.TextoCentro("Telef. " + Telefonos_Suc);
                        crearTicket.TextoCentro(Funciones.ciudadSucursal + " - Bolivia");
                    }
                    crearTicket.TextoCentro("FACTURA ORIGINAL");
                    crearTicket.TextoCentro("------------------------------------");
                }
                else
                {
                    ticket2_.AddHeaderLine(nombreEmpresaPrincipal, true);
                    ticket2_.AddHeaderLine("FACTURA POR TERCEROS", true);
                    ticket2_.AddHeaderLine("------------------------------------", true);
                    ticket2_.AddHeaderLine(NombreEmpresa, true);
                    crearTicket.TextoCentro(nombreEmpresaPrincipal);
                    crearTicket.TextoCentro("FACTURA POR TERCEROS");
                    crearTicket.TextoCentro("------------------------------------");
                    crearTicket.TextoCentro(NombreEmpresa);

                }
                // Special dosage prints only a bare number on the receipt, dropping company NIT,
                // authorization, economic activity and customer NIT/CI; the crearTicket text keeps
                // all of these fields either way.
                if (dosificacionEspecial)
                    ticket2_.AddHeaderLine("No: " + Factura.ToString(), true);
                else
                {
                    ticket2_.AddHeaderLine("N.I.T. " + Nit_Empresa, true);
                    ticket2_.AddHeaderLine("FACTURA No: " + Factura.ToString(), true);
                }
                if (!dosificacionEspecial)
                {
                    ticket2_.AddHeaderLine("AUTORIZACION No: " + Autorizacion, true);
                    ticket2_.AddHeaderLine("------------------------------------", true);
                    ticket2_.AddSubHeaderLine("Actividad Ecónomica: " + actividadEconomica);
                }
                ticket2_.AddSubHeaderLine("Fecha    : " + dateTime2.ToShortDateString());
                if (!dosificacionEspecial)
                    ticket2_.AddSubHeaderLine("NIT/CI   : " + Nit);
                ticket2_.AddSubHeaderLine("Señor(es): " + Nombre);
                crearTicket.TextoCentro("N.I.T. " + Nit_Empresa);
                crearTicket.TextoCentro("FACTURA No: " + Factura.ToString());
                crearTicket.TextoCentro("AUTORIZACION No: " + Autorizacion);
                crearTicket.TextoCentro("------------------------------------");
                crearTicket.LiteralImporte(ticket2_.centrarTexto("Actividad Ecónomica: " + actividadEconomica));
                crearTicket.TextoIzquierda("Fecha    : " + dateTime2.ToShortDateString());
                crearTicket.LiteralImporte("NIT/CI: " + Nit);
                crearTicket.LiteralImporte("Señor(es): " + Nombre);

                // Cancelled invoices get a banner with the cancellation date and time right after
                // the customer block, on both outputs.
                if (Anulado)
                {
                    ticket2_.AddSubHeaderLine("------------------------------------");
                    ticket2_.AddSubHeaderLine("     ***  A  N  U  L  A  D  A  ***");
                    ticket2_.AddSubHeaderLine("fecha Anulacion:" + Fecha_Anulacion.ToShortDateString() + " - "
                        + Fecha_Anulacion.ToLongTimeString());
                    ticket2_.AddSubHeaderLine("=-----------------------------------");
                    crearTicket.LiteralImporte("------------------------------------");
                    crearTicket.LiteralImporte("     ***  A  N  U  L  A  D  A  ***");
                    crearTicket.LiteralImporte("fecha Anulacion:" + Fecha_Anulacion.ToShortDateString() + " - "
                        + Fecha_Anulacion.ToLongTimeString());
                    crearTicket.LiteralImporte("=-----------------------------------");
                }
                ticket2_.AddSubHeaderLine("------------------------------------");
                crearTicket.LiteralImporte("------------------------------------");
                // num accumulates the amount behind the fiscal totals (IMPORTE, or
                // IMPORTE_ESPECIAL under special dosage); num2 accumulates IMPORTE only under
                // special dosage and stays 0 otherwise.
                double num = 0.0;
                double num2 = 0.0;
                crearTicket.EncabezadoVenta(false);
                // Activar impresión de glosa multiple / si estado es true, se imprime MULTIPLE, si estado es false
                // se imprime el tamaño maximo PREDETERMINADO
                bool resultadoMultipleImpresion = Convert.ToBoolean(glosamultiple);
                // glosamultiple must read "True" or "False" in any case, since Convert.ToBoolean
                // rejects other strings such as "1" and the catch block then ends the print. Each
                // description is cut into 17-character chunks. The first chunk carries quantity,
                // unit price and amount. Later chunks become description-only continuation lines
                // when multiple glosa is on; otherwise the description is cut to its first 17
                // characters. An empty description prints no item line, but its amount still
                // counts in the totals.
                foreach (DataRow dataRow in dtDetalle.Rows)
                {
                    int num3 = dataRow["DESCRIPCION"].ToString().Trim().Length;
                    string text = "";
                    string text2 = "";
                    int num5 = 0;
                    text = dataRow["DESCRIPCION"].ToString().Trim();
                    // Example: a 21-character description fills a chunk at i = 16, and characters
                    // 1 to 17 become the item line. Since 21 % 17 = 4, at i = 20 the last 4
                    // characters go out as a continuation line, or are never reached when multiple
                    // glosa is off. A 10-character description never fills a chunk and is printed
                    // whole by the else branch at i = 9.
                    for (int i = 0; i < text.Length; i++)
                    {
                        text2 += text.Substring(i, 1);
                        int num4 = num3 % 17;
                        if ((i + 1) % 17 == 0 && i != 0)
                        {
                            // num5 counts the chunks already emitted for this row, so only the
                            // first one carries the numbers.
                            if (num5 == 0)
                            {
                                ticket2_.AddItem(ticket2_.textoDecimal(Convert.ToDecimal(dataRow["CANTIDAD"])), text2,
                                ticket2_.textoDecimal(Convert.ToDecimal(dataRow["IMPORTE"])),
                                ticket2_.textoDecimal(Convert.ToDecimal(dataRow["UNIT"])));
                                // Under special dosage the text copy uses the special unit price
                                // and amount, while the printed receipt keeps UNIT and IMPORTE.
                                if (!dosificacionEspecial)
                                    crearTicket.AgregaArticulo(text2, Convert.ToDouble(dataRow["CANTIDAD"]),
                                        Convert.ToDouble(dataRow["UNIT"]), Convert.ToDouble(dataRow["IMPORTE"]));
                                else
                                    crearTicket.AgregaArticulo(text2, Convert.ToDouble(dataRow["CANTIDAD"]),
                                        Convert.ToDouble(dataRow["UNIT_ESPECIAL"]), Convert.ToDouble(dataRow["IMPORTE_ESPECIAL"]));
                            }
                            else
                            {
                                if (resultadoMultipleImpresion)
                                {
                                    crearTicket.AgregaArticulovacio(text2.Trim());
                                    ticket2_.AddItemvacio("", text2, "", "");
                                }
                            }
                            num5++;
                            // Moving i to the last index ends the for loop after its increment,
                            // which is how single-line mode truncates; it also keeps the else
                            // branch from emitting a remainder.
                            if (!resultadoMultipleImpresion) i = num3 - 1;
                            text2 = "";
                        }
                        else if (num4 > 0 && i == num3 - 1)
                        {
                            // This branch handles only the final partial chunk: it is the item
                            // line itself when the description is shorter than 17 characters, and
                            // a continuation line otherwise.
                            if (num5 == 0)
                            {
                                ticket2_.AddItem(ticket2_.textoDecimal(Convert.ToDecimal(dataRow["CANTIDAD"])), text2,
                                ticket2_.textoDecimal(Convert.ToDecimal(dataRow["IMPORTE"])),
                                ticket2_.textoDecimal(Convert.ToDecimal(dataRow["UNIT"])));
                                if (!dosificacionEspecial)
                                    crearTicket.AgregaArticulo(text2, Convert.ToDouble(dataRow["CANTIDAD"]),
                                        Convert.ToDouble(dataRow["UNIT"]), Convert.ToDouble(dataRow["IMPORTE"]));
                                else
                                    crearTicket.AgregaArticulo(text2, Convert.ToDouble(dataRow["CANTIDAD"]),
                                        Convert.ToDouble(dataRow["UNIT_ESPECIAL"]), Convert.ToDouble(dataRow["IMPORTE_ESPECIAL"]));
                            }
                            else
                            {
                                if (resultadoMultipleImpresion)
                                {
                                    crearTicket.AgregaArticulovacio(text2.Trim());
                                    ticket2_.AddItemvacio("", text2, "", "");
                                }
                            }
                            num5++;
                            if (!resultadoMultipleImpresion)    i = num3 - 1;
                            text2 = "";
                        }
                    }
                    // Amounts are summed once per row after its lines are emitted, however many
                    // lines the description took.
                    if (!dosificacionEspecial)
                        num += Convert.ToDouble(dataRow["IMPORTE"]);
                    else
                    {
                        num += Convert.ToDouble(dataRow["IMPORTE_ESPECIAL"]);
                        num2 += Convert.ToDouble(dataRow["IMPORTE"]);
                    }
                }
                crearTicket.LiteralImporte("------------------------------------");
                double num6;
                // Net total after discount; for example, items of 50 and 30 with a Descuento of 10
                // give num = 80 and num6 = 70.
                if (Descuento != 0.0)
                    num6 = num - Convert.ToDouble(Descuento);
                else
                    num6 = num;
                // The QR content is pipe-separated: company NIT, invoice number, authorization,
                // invoice date, gross total, net total, control code, customer NIT, three fixed
                // 0.00 fields and the discount, with amounts formatted by textoDecimal. The image
                // is read back from c:\xmlpos\codigoqr.jpg just below; if that file cannot be
                // read, the exception goes to the catch block.
                generaQR(Nit_Empresa + "|" + Factura.ToString() + "|" + Autorizacion + "|"
                    + dateTime2.ToShortDateString() + "|"
                    + ticket2_.textoDecimal(Convert.ToDecimal(num)) + "|"
                    + ticket2_.textoDecimal(Convert.ToDecimal(num6))
                    + "|" + CodigoControl + "|" + Nit + "|" + "0.00|0.00|0.00|"
                    + ticket2_.textoDecimal(Convert.ToDecimal(Descuento)), 2, 15, @"c:\xmlpos\");
                // The QR image heads only the fiscal receipt; a special-dosage receipt prints
                // without it.
                if (!dosificacionEspecial)
                    ticket2_.HeaderImage = Image.FromStream(new MemoryStream(File.ReadAllBytes(@"C:\xmlpos\codigoqr.jpg")));
                // Under special dosage the receipt's totals show num2, the sum of the regular
                // IMPORTE values, while the text copy always shows num and num6 built from the
                // special amounts.
                if (dosificacionEspecial)
                    ticket2_.AddTotal("TOTAL A PAGAR: Bs   ", ticket2_.textoDecimal(Convert.ToDecimal(num2)));
                else
                    ticket2_.AddTotal("TOTAL A PAGAR: Bs   ", ticket2_.textoDecimal(Convert.ToDecimal(num)));
                crearTicket.AgregaTotales("TOTAL A PAGAR: Bs   ", num);
                if (Descuento != 0.0)
                {
                    // The label is capped at 27 characters. The fixed parts take 16, so a discount
                    // name longer than 11 characters cuts into the suffix; a 17-character name,
                    // for example, leaves "[name]Descuent".
                    string text4 = "[" + NombreDescuento + "]Descuento: Bs ";
                    if (text4.Length > 27)
                    {
                        text4 = text4.Substring(0, 27);
                    }
                    ticket2_.AddTotal(text4, ticket2_.textoDecimal(Convert.ToDecimal(Descuento)));
                    crearTicket.AgregaTotales(text4, Descuento);
                }
                if (dosificacionEspecial)
                    ticket2_.AddTotal("TOTAL FACTURA: Bs ", ticket2_.textoDecimal(Convert.ToDecimal(num2)));
                else
                    ticket2_.AddTotal("TOTAL FACTURA: Bs ", ticket2_.textoDecimal(Convert.ToDecimal(num6)));
                crearTicket.AgregaTotales("TOTAL FACTURA: Bs ", num6);
                // On the printed receipt the cash line appears only outside special dosage and
                // when Cambio is nonzero; the text copy gets it whenever Efectivo is nonzero.
                if (Efectivo != 0.0)
                {
                    if(!dosificacionEspecial)
                        if(Cambio != 0.0)
                           ticket2_.AddTotal("Efectivo: Bs ", ticket2_.textoDecimal(Convert.ToDecimal(Efectivo)));
                        else if(Cambio != 0.0)
                            ticket2_.AddTotal("Efectivo: Bs ", ticket2_.textoDecimal(Convert.ToDecimal(num2)));
                    crearTicket.AgregaTotales("Efectivo: Bs ", Efectivo);
                }
                if (Tarjeta != 0.0)
                {
                    if(!dosificacionEspecial)
                        ticket2_.AddTotal("Tarjeta: Bs ", ticket2_.textoDecimal(Convert.ToDecimal(Tarjeta)));
                    crearTicket.AgregaTotales("Tarjeta: Bs ", Tarjeta);
                }
                // Receivables are shown net of the discount when there is one; for example, CxC
                // 100 with Descuento 10 prints 90.
                if (CxC != 0.0)
                {
                    if (Descuento != 0.0)
                    {
                        if (!dosificacionEspecial)
                            ticket2_.AddTotal("Cuentas por Cobrar: Bs ",
                                ticket2_.textoDecimal(Convert.ToDecimal(CxC - Descuento)));
                        crearTicket.AgregaTotales("Cuentas por Cobrar: Bs ", CxC - Descuento);
                    }
                    else
                    {
                        if (!dosificacionEspecial)
                            ticket2_.AddTotal("Cuentas por Cobrar: Bs ", ticket2_.textoDecimal(Convert.ToDecimal(CxC)));
                        crearTicket.AgregaTotales("Cuentas por Cobrar: Bs ", CxC);
                    }
                }
                if (Cambio != 0.0)
                {
                    if(!dosificacionEspecial)
                        ticket2_.AddTotal("CAMBIO: Bs ", ticket2_.textoDecimal(Convert.ToDecimal(Cambio)));
                    crearTicket.AgregaTotales("CAMBIO: Bs ", Cambio);
                }
                // The amount in words follows the same figure as TOTAL FACTURA on each output:
                // num2 on a special-dosage receipt, and num6 otherwise and on the text copy.
                if (dosificacionEspecial)
                    ticket2_.AddSumaryLine("SON: " + Numaletras.ToCardinal(num2.ToString()).ToUpper());
                else
                    ticket2_.AddSumaryLine("SON: " + Numaletras.ToCardinal(num6.ToString()).ToUpper());
                crearTicket.LiteralImporte("SON: " + Numaletras.ToCardinal(num6.ToString()).ToUpper());
                ticket2_.AddSumaryLine("------------------------------------");
                crearTicket.TextoIzquierda("------------------------------------");
                if (!dosificacionEspecial)
                    ticket2_.AddSumaryLine("CODIGO DE CONTROL: " + CodigoControl);
                crearTicket.TextoIzquierda("CODIGO DE CONTROL: " + CodigoControl);
                if (!dosificacionEspecial)
                {
                    ticket2_.AddSumaryLine("FECHA LIMITE DE EMISION: " + Fecha_limite_Emision.ToShortDateString());
                    ticket2_.AddSumaryLine("");
                }
                crearTicket.TextoIzquierda("FECHA LIMITE DE EMISION: " + Fecha_limite_Emision.ToShortDateString());
                crearTicket.TextoIzquierda("");
                // Writes only the schema of the result table (columns, no data) into the working
                // folder, replacing the previous file.
                string text5 = "c:\\xmlpos\\factura.xml";
                dataTable4.WriteXmlSchema(text5);
                dataTable = dataTable4;
                // The single result row is filled section by section; after each capture
                // crearTicket.ticket is reset, so the next column holds only what was appended
                // since.
                DataRow dataRow2 = dataTable4.NewRow();
                // detalle receives everything appended so far: header, items, totals, amount in
                // words, control code and emission deadline.
                dataRow2["detalle"] = crearTicket.ticket;
                PictureBox pictureBox = new PictureBox();
                // Loading through a Bitmap, re-encoding it as JPEG into memory and then disposing
                // both the image and the PictureBox releases the file handle on codigoqr.jpg, so
                // the next invoice can overwrite it.
                pictureBox.Image = new Bitmap("c:\\xmlpos\\codigoqr.jpg", false);

                    MemoryStream memoryStream = new MemoryStream();
                pictureBox.Image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                pictureBox.Image.Dispose();
                pictureBox.Dispose();

                dataRow2["grafico"] = memoryStream.GetBuffer();
                crearTicket.ticket = "";
                // The legal notice and Leyenda appear on the printed receipt only outside special
                // dosage; the text copy always gets them, and they end up in pie1.
                if (!dosificacionEspecial)
                {
                    ticket2_.AddFooterLine("");
                    ticket2_.AddFooterLine("");
                    ticket2_.AddFooterLine("");
                    ticket2_.AddFooterLine("     \"ESTA FACTURA CONTRIBUYE AL");
                    ticket2_.AddFooterLine("DESARROLLO DEL PAÍS, EL USO ILÍCITO");
                    ticket2_.AddFooterLine("      DE ÉSTA SERÁ SANCIONADO ");
                    ticket2_.AddFooterLine("          DE ACUERDO A LEY\"");
                    ticket2_.AddFooterLine("");
                    ticket2_.AddFooterLine(Leyenda);
                }
                crearTicket.TextoIzquierda("");
                crearTicket.TextoIzquierda("     \"ESTA FACTURA CONTRIBUYE AL");
                crearTicket.TextoIzquierda("DESARROLLO DEL PAÍS, EL USO ILÍCITO");
                crearTicket.TextoIzquierda("      DE ÉSTA SERÁ SANCIONADO ");
                crearTicket.TextoIzquierda("          DE ACUERDO A LEY\"");
                crearTicket.TextoIzquierda("");
                crearTicket.ImpresionInicio(Leyenda);
                crearTicket.TextoIzquierda("");
                dataRow2["pie1"] = crearTicket.ticket;
                crearTicket.ticket = "";
                // The cancellation mark opens the second footer section, so on the text copy it
                // lands in pie2.
                if (Anulado)
                {
                    ticket2_.AddFooterLine("***  A  N  U  L  A  D  A  ***");
                    crearTicket.TextoIzquierda("***  A  N  U  L  A  D  A  ***");
                }
                //aqui en el pie de factura va el recorrido de pie de factura para imprimir
                DAL dal = new DAL("COI.FECHAS_TEXTO_PIE_FACTURA");
                // Footer texts are chosen by FechaRegistro: the first row of
                // COI.FECHAS_TEXTO_PIE_FACTURA supplies the ID_TEXTO for
                // COI.LISTA_TEXTO_PIE_FACTURA. If the first query returns no rows, Rows[0] throws,
                // the receipt is not printed and the caller gets the dtdetalle schema without its
                // row.
                dal.AgregarParametro("@fecha", FechaRegistro);
                dataTable3 = dal.RealizarConsulta(conexionBDCOI.Cadena());

                DAL dal1 = new DAL("COI.LISTA_TEXTO_PIE_FACTURA"); 
                dal1.AgregarParametro("@idTexto", Convert.ToInt32(dataTable3.Rows[0]["ID_TEXTO"].ToString()));
                dataTable5 = dal1.RealizarConsulta(conexionBDCOI.Cadena());
                // Blank lines are skipped; each remaining line is trimmed, centred on the receipt
                // and added to the pie2 section of the text copy.
                foreach (DataRow dr in dataTable5.Rows)
                {
                    if (dr["TEXTO_LINEA"].ToString().Trim() != "")
                    {
                        ticket2_.AddFooterLine(ticket2_.centrarTexto(dr["TEXTO_LINEA"].ToString().Trim()));
                        crearTicket.TextoCentro(dr["TEXTO_LINEA"].ToString().Trim());

                    }
                }
                dataRow2["pie2"] = crearTicket.ticket;
                crearTicket.ticket = "";
                
                //Añadido para que pase rapido la venta de los pedidos
                if (PuntoVenta == "PEDIDOS")
                {
                    // For the PEDIDOS point of sale, two blank lines take the place of the paper
                    // cut that other points of sale get below.
                    if (!dosificacionEspecial)
                    {
                        ticket2_.AddFooterLine("");
                        ticket2_.AddFooterLine("");
                    }
                    crearTicket.AgregaSaltoLinea();
                    crearTicket.AgregaSaltoLinea();
                }
                // The row is added only after every section is captured, so a return from the
                // catch block before this point yields a table without rows.
                dataTable4.Rows.Add(dataRow2);
                dataTable = dataTable4;
                // Printing happens only once the result row is complete, so a failure at any
                // earlier step leaves nothing printed by ticket2_.
                ticket2_.PrintTicket(ticket2_.NombreImpresora()); //aca imprime el ticket directo sin pedir impresora
                crearTicket.ticket = "";
                // Every point of sale except PEDIDOS gets a paper cut.
                if (PuntoVenta != "PEDIDOS")
                    crearTicket.CortaTicket();
                return dataTable;
            }
            catch (Exception ex)
            {
                // Errors are not rethrown: the user sees the message, and the caller has to detect
                // failure from the returned table, which is then empty or has no row.
                MessageBox.Show(ex.Message, "Mensaje al usuario");
                return dataTable;
            }
        }

        /// <summary>
        /// Draws the QR image at (40, 10) on the page; the signature fits a PrintPageEventHandler.
        /// Reading the bytes into a MemoryStream, rather than opening the image from the file,
        /// leaves codigoqr.jpg free to be overwritten by the next invoice.
        /// </summary>
        private static void PrintPage( object o, PrintPageEventArgs e)
        {
            Image img = Image.FromStream(new MemoryStream(File.ReadAllBytes("c:\\xmlpos\\codigoqr.jpg")));
            Point loc = new Point(40, 10);
            e.Graphics.DrawImage(img, loc);
        }
    }
}
