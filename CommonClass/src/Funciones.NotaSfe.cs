/*
 * Prints fiscal credit/debit notes and a standalone QR slip to the POS printer, and builds a PDF
 * copy of a printed note. ImpresionNotaSfe lays out every line twice: once on a TicketNota3 that
 * is sent to the printer, and once as plain text in a CreaTicket. It returns that text split into
 * a header, two footers and the QR image bytes. generaCopiaDigitalSfe then writes those parts and
 * the QR file into a PDF, so it relies on the QR image that the print just left in c:\xmlpos. The
 * public static UF is set at the start of each print, and its values persist after the call
 * returns.
 */
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Linq;
using ThoughtWorks.QRCode.Codec;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using Microsoft.SqlServer.Dts.Runtime;
using iTextSharp.text.pdf;
using iTextSharp.text;

namespace CommonClass
{
    public partial class Funciones
    {
        #region AplicacionCOI

        /// <summary>
        /// Process-wide state written by the print methods. fuenteImpresion gets the requested font
        /// size (8 for the QR slip), and for notes glosamultiple gets the multiple-gloss flag as
        /// text; both remain after the method returns.
        /// </summary>
        public static UltimaFactura UF;
        #endregion

        /// <summary>
        /// Prints a slip holding only a heading and a QR code built from DirEnlaze, then asks
        /// CreaTicket to cut the paper. On failure the returned Cabecera holds the exception
        /// message instead of an exception being thrown.
        /// </summary>
        public static FacturaImpresionDto ImpresionQrYack(string DirEnlaze)
        {
            // Runs before the try, so an exception here reaches the caller instead of the message
            // box.
            UF.fuenteImpresion = 8;
            FacturaImpresionDto pdto = new FacturaImpresionDto();
            DataTable dtpie = new DataTable();
            try
            {
                DataTable dtf = new DataTable();
                DataTable dtfsi = null;
                DataTable dtfso = null;
                ConexionBDCOI cn = new ConexionBDCOI();
                CreaTicket t = new CreaTicket(true, "");
                // Fixed working folder used by every method here for the QR image and, for notes,
                // the XML schema; it is created on first use.
                if (!Directory.Exists("c:\\xmlpos"))
                {
                    /* Crear SubDirectorio de no existir */
                    Directory.CreateDirectory("c:\\xmlpos");
                }
                Boolean tipoPrinter = true;
                // The registry value is read as an integer and turned into a flag, so "0" gives
                // false and any other number true; a non-numeric value throws and ends in the
                // catch.
                tipoPrinter = Convert.ToBoolean(Convert.ToInt32(leerRegedit("TipoImpresora")));
                Ticket2 ticket = new Ticket2();
                ticket.SfeActivo = true;
                ticket.AddHeaderLine("YACKS SEGURO", true);
                // The QR is requested into c:\xmlpos\ and the next line reads codigoqrYack.jpg
                // from that folder; if that file is not there, ReadAllBytes throws and the catch
                // reports it.
                generaQRYack(DirEnlaze, 2, 15, "c:\\xmlpos\\");
                // Reading the bytes into a MemoryStream, instead of opening the image from its
                // path, closes the file at once so the next QR generation can overwrite it.
                ticket.HeaderImage = System.Drawing.Image.FromStream(new MemoryStream(File.ReadAllBytes("C:\\xmlpos\\codigoqrYack.jpg")));
                // The heading and image are printed through Ticket2 on the printer it names; the
                // CreaTicket only has its text cleared and is then asked to cut.
                ticket.PrintTicketYackQr(ticket.NombreImpresora());
                t.ticket = "";
                t.CortaTicket();

                FacturaImpresionDto pdtoRetorna = new FacturaImpresionDto();
                foreach (DataRow row in dtpie.Rows)
                {
                    pdtoRetorna.Pie1 = row["pie1"].ToString();
                    pdtoRetorna.Pie2 = row["pie2"].ToString();
                }
                return pdtoRetorna;
            }
            catch (Exception ex)
            {
                // The error is shown to the user and also placed in Cabecera, with empty footers
                // and no image, so nothing is thrown to the caller.
                MessageBox.Show(ex.Message, "Mensaje al usuario");
                FacturaImpresionDto pdtoRetorna = new FacturaImpresionDto();

                pdtoRetorna.Cabecera = ex.Message;
                pdtoRetorna.Pie1 = "";
                pdtoRetorna.Pie2 = "";
                pdtoRetorna.Grafico = null;
                return pdtoRetorna;
            }

        }


        /// <summary>
        /// Prints a credit/debit note: company and branch header, note and original-invoice data,
        /// the original lines (transaction code "1") and the returned lines (code "2") with their
        /// totals, a QR link, legal footers and cashier data. The text copy is cut into the
        /// Cabecera, Pie1 and Pie2 parts of the result, and Grafico gets the QR as JPEG bytes.
        /// CopiaDigital or ReimprimirFactura skip the physical print but still build the full
        /// result.
        /// </summary>
        public static FacturaImpresionDto ImpresionNotaSfe(NotaCreditoDebitoDto pnotaDto,
                                               DatosEmpresaDto pDatosEmpresaDto, DatosSucursalDto pDatosSucursalDto,
                                               DatosComplementoImpresionDto pDatosComplementoImpresionDto,
                                               List<HomologacionUnidadDescripcionDto> pHomologacionUnidadDescripcionDtos,
                                               List<ObtenerUnidadesConProductoDto> _ObtenerUnidadesConProductoDtos,
                                               int pFuenteSize = 8, int pTipoEmision = 1, Boolean CopiaDigital = false)
        {

            // These lines run before the try: a null complement DTO, or a fechaEmision that
            // Convert.ToDateTime cannot parse, throws straight to the caller.
            UF.fuenteImpresion = pFuenteSize;
            UF.glosamultiple = pDatosComplementoImpresionDto.Glosamultiple.ToString();
            DateTime fechaR = Convert.ToDateTime(pnotaDto.cabecera.fechaEmision);
            FacturaImpresionDto pdto = new FacturaImpresionDto();
            DataTable dtpie = new DataTable();
            try
            {
                DataTable dtf = new DataTable();
                DataTable dtfsi = null;
                DataTable dtfso = null;
                ConexionBDCOI cn = new ConexionBDCOI();
                // One-row table whose columns hold the three text parts and the QR bytes; its
                // schema is written to factura.xml and its single row feeds the result.
                DataTable dt = new DataTable("dtdetalle");
                DataColumn dc = new DataColumn("detalle", typeof(System.String));  
                dt.Columns.Add(dc);
                dt.Columns.Add("grafico", System.Type.GetType("System.Byte[]"));
                dt.Columns.Add("pie1", typeof(System.String));
                dt.Columns.Add("pie2", typeof(System.String));
                if (!Directory.Exists("c:\\xmlpos"))
                {
                    /* Crear SubDirectorio de no existir */
                    Directory.CreateDirectory("c:\\xmlpos");
                }
                Boolean tipoPrinter = true;
                tipoPrinter = Convert.ToBoolean(Convert.ToInt32(leerRegedit("TipoImpresora")));
                DateTime fecha = Convert.ToDateTime(pnotaDto.cabecera.fechaEmision);
                TicketNota3 ticket = new TicketNota3();
                ticket.SfeActivo = true;
                CreaTicket t = new CreaTicket(true, "");

                // The company, head office and branch block is printed only when the name in the
                // complement data equals the company record's name; otherwise the slip starts at
                // the NIT line.
                if (pDatosComplementoImpresionDto.NombreEmpresa == pDatosEmpresaDto.Nombre)
                {
                    ticket.AddHeaderLine("NOTA CRÉDITO-DÉBITO", true);
                    ticket.AddHeaderLine(pDatosEmpresaDto.Nombre.Trim(), true);
                    ticket.AddHeaderLine("Casa Matriz", true);
                    ticket.AddHeaderLine( pDatosEmpresaDto.Direccion,false);
                    // A phone line is left out when the phone is blank or just "0"; the same test
                    // guards every phone line in both outputs.
                    if (!string.IsNullOrWhiteSpace(pDatosEmpresaDto.Telefono) && pDatosEmpresaDto.Telefono.Trim() != "0") ticket.AddHeaderLine("Telef. " + pDatosEmpresaDto.Telefono, true);

                    ticket.AddHeaderLine( pDatosEmpresaDto.Ciudad.Trim() + " - Bolivia", true);
                    // The branch block is printed only for a nonzero SucursalII: "Sucursal" with
                    // that number, then the branch address, phone and city.
                    if (pDatosSucursalDto.SucursalII != 0)
                    {
                        ticket.AddHeaderLine("Sucursal " + pDatosSucursalDto.SucursalII.ToString(), true);
                        ticket.AddHeaderLine( pDatosSucursalDto.Direccion.Trim(), true);
                        if (!string.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0") ticket.AddHeaderLine("Telef. " + pDatosSucursalDto.Telefono.Trim(), true);
                        ticket.AddHeaderLine( pDatosSucursalDto.Ciudad.Trim() + " - Bolivia", true);
                    }

                    ticket.AddHeaderLine("----------------------------------------", true);

                    // The same header is repeated on t, whose ticket string collects the text
                    // returned as Cabecera, so a line changed on the printer side must also be
                    // changed here.
                    t.TextoCentro("NOTA CRÉDITO-DÉBITO");
                    t.TextoCentro(pDatosEmpresaDto.Nombre.Trim());
                    t.TextoCentro("Casa Matriz");
                    t.LiteralImporte( ticket.centrarTexto(pDatosEmpresaDto.Direccion.Trim()));
                    if (!string.IsNullOrWhiteSpace(pDatosEmpresaDto.Telefono) && pDatosEmpresaDto.Telefono.Trim() != "0") t.TextoCentro("Telef. " + pDatosEmpresaDto.Telefono.Trim());
                    t.TextoCentro(pDatosEmpresaDto.Ciudad + " - Bolivia");
                    if(pDatosSucursalDto.SucursalII!=0)
                    {
                        t.TextoCentro("Sucursal " + pDatosSucursalDto.SucursalII.ToString());
                        t.TextoCentro( ticket.centrarTexto(pDatosSucursalDto.Direccion.Trim()));
                        if (!string.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0") t.TextoCentro("Telef. " + pDatosSucursalDto.Telefono.Trim());
                        t.TextoCentro(pDatosSucursalDto.Ciudad.Trim() + " - Bolivia");
                    }
                    t.TextoCentro("----------------------------------------");

                }
                // Printed in every case, whatever the company-name test gave.
                ticket.AddHeaderLine("N.I.T. " + pnotaDto.cabecera.nitEmisor.ToString(), true);
                ticket.AddHeaderLine("NOTA CRÉDI-DEBI No: " + pnotaDto.cabecera.numeroFactura.ToString(), true);
                ticket.AddHeaderLine("COD. AUTORIZACION: " + pnotaDto.cabecera.cuf.Trim(), false);
                ticket.AddHeaderLine("----------------------------------------", true);

                // With ImprimeHora the long time follows the short date; both use the current
                // culture's formats.
                if (pDatosComplementoImpresionDto.ImprimeHora)
                    ticket.AddSubHeaderLine("Fecha    : " + fecha.ToShortDateString() + " " + fecha.ToLongTimeString());
                else
                    ticket.AddSubHeaderLine("Fecha    : " + fecha.ToShortDateString());

                ticket.AddSubHeaderLine("NIT/CI/CEX: "+ pnotaDto.cabecera.numeroDocumento + " "+ pDatosComplementoImpresionDto.ComplementoCI);
                ticket.AddSubHeaderLine("Nombre/Razon Social: " + pnotaDto.cabecera.nombreRazonSocial);
                ticket.AddSubHeaderLine("Codigo Cliente: " + pnotaDto.cabecera.codigoCliente);
                ticket.AddSubHeaderLine("No Factura: " + pnotaDto.cabecera.numeroFactura);
                // The printer gets this parsed invoice date, while the text copy prints the stored
                // value as is; a value Convert.ToDateTime cannot read throws and lands in the
                // catch.
                DateTime fechaFactura = Convert.ToDateTime(pnotaDto.cabecera.fechaEmisionFactura);
                if (pDatosComplementoImpresionDto.ImprimeHora)
                    ticket.AddSubHeaderLine("Fecha    : " + fechaFactura.ToShortDateString() + " " + fechaFactura.ToLongTimeString());
                else
                    ticket.AddSubHeaderLine("Fecha    : " + fechaFactura.ToShortDateString());
                ticket.AddSubHeaderLine("Cuf Factura: " + pnotaDto.cabecera.numeroAutorizacionCuf);

                t.TextoCentro("N.I.T. " + pnotaDto.cabecera.nitEmisor.ToString());
                t.TextoCentro("NOTA CRÉDI-DEBI No: " + pnotaDto.cabecera.numeroFactura.ToString());
                t.ImpresionInicio("COD. AUTORIZACION: " + pnotaDto.cabecera.cuf.Trim());
                t.TextoCentro("----------------------------------------");

                if (pDatosComplementoImpresionDto.ImprimeHora)
                    t.TextoIzquierda("Fecha    : " + fecha.ToShortDateString() + " " + fecha.ToLongTimeString());
                else
                    t.TextoIzquierda("Fecha    : " + fecha.ToShortDateString());

                t.LiteralImporte("NIT/CI/CEX: " + pnotaDto.cabecera.numeroDocumento + " " + pDatosComplementoImpresionDto.ComplementoCI);
                t.LiteralImporte("Nombre/Razon Social: " + pnotaDto.cabecera.nombreRazonSocial);
                t.LiteralImporte("Codigo Cliente: " + pnotaDto.cabecera.codigoCliente);
                t.LiteralImporte("No Factura: " + pnotaDto.cabecera.numeroFactura);
                t.LiteralImporte("Fecha Factura: " + pnotaDto.cabecera.fechaEmisionFactura);
                t.LiteralImporte("Cuf Factura: " + pnotaDto.cabecera.numeroAutorizacionCuf);

                // The void banner takes the current clock time as the voiding time, so each
                // reprint of a voided note shows the time of that reprint.
                if (pDatosComplementoImpresionDto.Anulado == true)
                {
                    DateTime fechaHoraActual = DateTime.Now;
                    ticket.AddSubHeaderLine("----------------------------------------");
                    ticket.AddSubHeaderLine("     ***  A  N  U  L  A  D  A  ***");
                    ticket.AddSubHeaderLine("fecha Anulacion:" + fechaHoraActual.ToShortDateString() + " - " + fechaHoraActual.ToLongTimeString());
                    ticket.AddSubHeaderLine("=----------------------------------------");

                    t.LiteralImporte("----------------------------------------");
                    t.LiteralImporte("     ***  A  N  U  L  A  D  A  ***");
                    t.LiteralImporte("fecha Anulacion:" + fechaHoraActual.ToShortDateString() + " - " + fechaHoraActual.ToLongTimeString());
                    t.LiteralImporte("=----------------------------------------");
                }
                // The copy banner is independent of the void banner, so a note can carry both.
                if (pDatosComplementoImpresionDto.Copia == true)
                {
                    ticket.AddSubHeaderLine("----------------------------------------");
                    ticket.AddSubHeaderLine("     ***    C  O  P  I  A       ***");
                    ticket.AddSubHeaderLine("=----------------------------------------");
                    t.LiteralImporte("----------------------------------------");
                    t.LiteralImporte("     ***    C  O  P  I  A       ***");
                    t.LiteralImporte("=----------------------------------------");
                }

                // DETALLE POR TIPO 1
                ticket.AddSubHeaderLine("----------------------------------------");
                ticket.AddSubHeaderLine("DATOS FACTURA ORIGINAL");
                t.TextoCentro("----------------------------------------");
                t.TextoCentro("DATOS FACTURA ORIGINAL");

                // TotOriginal sums the original lines net of ICE, TotDevolucion sums the returned
                // lines as they are, and TotalEfectivo is derived from TotDevolucion after the
                // second loop.
                double TotOriginal = 0 ,TotDevolucion = 0,TotalEfectivo = 0;

                t.EncabezadoNotaSfe();
                Boolean Glosamultiple = pDatosComplementoImpresionDto.Glosamultiple;
                // Only lines with codigoDetalleTransaccion "1" appear in this section; lines with
                // any other code are left out here.
                var dtDetalle = pnotaDto.detalle.Where(x=> x.codigoDetalleTransaccion == "1").ToList();
                foreach (NotaCreditoDebitoDetalleDto Fila in dtDetalle)
                {
               
                    int c = Fila.descripcion.ToString().Trim().Length;
                    string producto = "";
                    // The product's unit comes from the first matching entry and is then mapped to
                    // its homologated description; if either lookup finds nothing the call throws
                    // and the catch returns the error result, so both lists must cover every
                    // product in the note.
                    string unidadCOI = _ObtenerUnidadesConProductoDtos.Where(x => x.ProductoId == Fila.codigoProducto).FirstOrDefault().UnidadId; 
                    string UnidadHomologada = pHomologacionUnidadDescripcionDtos.Where(x => x.UnidadId == unidadCOI).ToList().First().Descripcion;
                    // Descriptions longer than 23 characters after trimming are cut to their first
                    // 23, so a 30-character name prints only its first 23; shorter ones pass
                    // untrimmed.
                    if (Fila.descripcion.Trim().Length > 23)
                        producto = Fila.descripcion.ToString().Trim().Substring(0, 23);
                    else
                        producto = Fila.descripcion.ToString();

                    // The discount and ICE columns sent to the printer are fixed at zero; the text
                    // copy takes one zero column fewer.
                    ticket.AddItemSfe(ticket.textoDecimal(Fila.cantidad), Fila.codigoProducto.Trim(), producto, ticket.textoDecimal(Fila.precioUnitario), ticket.textoDecimal(0.00m), ticket.textoDecimal(0.00m), ticket.textoDecimal(Fila.subTotal), UnidadHomologada, pDatosComplementoImpresionDto.Glosamultiple);
                    t.AgregaArticuloSinIceSfe(ticket.textoDecimal(Fila.cantidad), Fila.codigoProducto.Trim(), producto, ticket.textoDecimal(Fila.precioUnitario), ticket.textoDecimal(0.00m), ticket.textoDecimal(Fila.subTotal), UnidadHomologada, pDatosComplementoImpresionDto.Glosamultiple);

                    // ICE is deducted only for the original total: a line with subTotal 100 and
                    // montoIce 5 adds 95 to TotOriginal.
                    double mSubtotal = Convert.ToDouble(Fila.subTotal) - Convert.ToDouble(Fila.montoIce);
                    TotOriginal = TotOriginal + mSubtotal;
                }
                ticket.AddSubHeaderLine("----------------------------------------");
                t.LiteralImporte("----------------------------------------");
                string mtotal = string.Format("{0:0.00}", decimal.Parse(TotOriginal.ToString(), System.Globalization.NumberStyles.Currency));
                ticket.AddTotal("      Monto total Original: Bs ", ticket.textoDecimal((decimal)TotOriginal));
                // The text copy prints the double's default string padded to nine characters, so
                // 95 shows as seven spaces and "95", and 95.5 as "     95.5", with no forced
                // decimals; the printer copy goes through textoDecimal.
                t.LiteralImporte("      Monto total Original: Bs " + TotOriginal.ToString().PadLeft(9));

                // DETALLE POR TIPO 2

                ticket.AddSubHeaderLineDev("----------------------------------------");
                ticket.AddSubHeaderLineDev("DETALLE DE LA DEVOLUCIÓN O RESCISIÓN");
                t.TextoCentro("----------------------------------------");
                t.TextoCentro("DETALLE DE LA DEVOLUCIÓN O RESCISIÓN");
                t.EncabezadoNotaSfe();
                // Lines with code "2" are the returned or rescinded items; they go through the
                // same unit lookups and 23-character cut as the original lines.
                var DtDetalle2 = pnotaDto.detalle.Where(x => x.codigoDetalleTransaccion == "2").ToList();
                foreach (NotaCreditoDebitoDetalleDto Fila in DtDetalle2)
                {
                    int c = Fila.descripcion.ToString().Trim().Length;
                    string producto = "";
                    string unidadCOI = _ObtenerUnidadesConProductoDtos.Where(x => x.ProductoId == Fila.codigoProducto).FirstOrDefault().UnidadId;
                    string UnidadHomologada = pHomologacionUnidadDescripcionDtos.Where(x => x.UnidadId == unidadCOI).ToList().First().Descripcion;
                    if (Fila.descripcion.Trim().Length > 23)
                        producto = Fila.descripcion.ToString().Trim().Substring(0, 23);
                    else
                        producto = Fila.descripcion.ToString();

                    ticket.AddItemSfeDev(ticket.textoDecimal(Fila.cantidad), Fila.codigoProducto.Trim(), producto, ticket.textoDecimal(Fila.precioUnitario), ticket.textoDecimal(0.00m), ticket.textoDecimal(0.00m), ticket.textoDecimal(Fila.subTotal), UnidadHomologada, pDatosComplementoImpresionDto.Glosamultiple);
                    t.AgregaArticuloSinIceSfe(ticket.textoDecimal(Fila.cantidad), Fila.codigoProducto.Trim(), producto, ticket.textoDecimal(Fila.precioUnitario), ticket.textoDecimal(0.00m), ticket.textoDecimal(Fila.subTotal), UnidadHomologada, pDatosComplementoImpresionDto.Glosamultiple);

                    // Returned lines add their full subTotal, with no ICE deduction.
                    TotDevolucion = TotDevolucion + Convert.ToDouble(Fila.subTotal);
                }
                ticket.AddSubHeaderLineDev("----------------------------------------");
                t.LiteralImporte("----------------------------------------");

                // The cash debit/credit amount is 0.13 of the returned total: a refund of 200
                // gives 26.
                TotalEfectivo = TotDevolucion*0.13;
                
                mtotal = string.Format("{0:0.00}", decimal.Parse(TotDevolucion.ToString(), System.Globalization.NumberStyles.Currency));
                ticket.AddTotalDev("      Monto total Devuelto: Bs ", ticket.textoDecimal((decimal)TotDevolucion));
                ticket.AddTotalDev("   Monto Efectivo Deb-Cred: Bs ", ticket.textoDecimal((decimal)TotalEfectivo));
                t.LiteralImporte("      Monto total Devuelto: Bs " + TotDevolucion.ToString().PadLeft(9));
                t.LiteralImporte("   Monto Efectivo Deb-Cred: Bs " + TotalEfectivo.ToString().PadLeft(9));
                // The QR link is the base URL plus nit, trimmed cuf, the note number and t=1 as
                // query values, without URL encoding; for base "U", nit 123, cuf "AB " and number
                // 7 it becomes U?nit=123&cuf=AB&numero=7&t=1.
                string urlParaQr2 = pDatosComplementoImpresionDto.UrlParaQr + "?nit=" + pnotaDto.cabecera.nitEmisor.ToString() + "&cuf=" + pnotaDto.cabecera.cuf.Trim() + "&numero=" + pnotaDto.cabecera.numeroNotaCreditoDebito.ToString() + "&t=1";
                generaQR(urlParaQr2, 2, 15, "c:\\xmlpos\\");
                // The image is read from codigoqr.jpg in the folder handed to generaQR;
                // generaCopiaDigitalSfe later embeds that same file, so the PDF copy has to follow
                // this print.
                ticket.HeaderImage = System.Drawing.Image.FromStream(new MemoryStream(File.ReadAllBytes("C:\\xmlpos\\codigoqr.jpg")));
                // The amount in words is built from the default string of the double
                // TotDevolucion.
                ticket.AddSumaryLine("SON: " + Numaletras.ToCardinal(TotDevolucion.ToString()).ToUpper());
                t.LiteralImporte("SON: " + Numaletras.ToCardinal(TotDevolucion.ToString()).ToUpper());
                ticket.AddSumaryLine("----------------------------------------");
                t.TextoIzquierda("----------------------------------------");
                string xmlfile = "c:\\xmlpos\\factura.xml";
                // Written while the table still has no rows, so the file holds only the column
                // definitions.
                dt.WriteXmlSchema(xmlfile);
                dtfsi = dt;

                DataRow row = dt.NewRow();
                // Everything added to t so far becomes the header text, and t.ticket is then
                // emptied so the footer starts fresh.
                row["detalle"] = t.ticket;
                PictureBox picimpre = new PictureBox();
                // The QR file is loaded again and saved as JPEG into mss; disposing the bitmap
                // releases the file, which GDI+ keeps locked while a Bitmap built from a path is
                // alive.
                picimpre.Image = new Bitmap("c:\\xmlpos\\codigoqr.jpg", false);
                MemoryStream mss = new MemoryStream();
                picimpre.Image.Save(mss, System.Drawing.Imaging.ImageFormat.Jpeg);
                picimpre.Image.Dispose();
                picimpre.Dispose();
                // GetBuffer returns the stream's whole internal array, so its length is the stream
                // capacity and can exceed the bytes written.
                row["grafico"] = mss.GetBuffer();
                t.ticket = "";
                ticket.AddFooterLine("");
                ticket.AddFooterLine("");
                ticket.AddFooterLine("");
                ticket.AddFooterLine("  \"Esta factura contribuye al desarrollo");
                ticket.AddFooterLine("   del país, el uso ilícito será");
                ticket.AddFooterLine("   sancionado penalmente ");
                ticket.AddFooterLine("   de acuerdo a Ley\"");
                ticket.AddFooterLine("");
                ticket.AddFooterLine(pnotaDto.cabecera.leyenda);
                ticket.AddFooterLine("");
                // pTipoEmision 1 prints the online-issue notice; every other value prints the
                // offline notice.
                if (pTipoEmision == 1)
                    ticket.AddFooterLine("\"Este documento es una impresión de un Documento Digital emitido en una Modalidad de Facturación en Línea\"");
                else
                    ticket.AddFooterLine("\"“Este documento es la Representación Gráfica de un Documento Fiscal Digital emitido fuera de línea, verifique su envío con su proveedor o en la página web www.impuestos.gob.bo\"");

                t.TextoIzquierda("");
                t.TextoIzquierda("  \"Esta factura contribuye al desarrollo");
                t.TextoIzquierda("   del país, el uso ilícito será");
                t.TextoIzquierda("   sancionado penalmente ");
                t.TextoIzquierda("   de acuerdo a Ley\"");
                t.TextoIzquierda("");
                t.ImpresionInicio(pnotaDto.cabecera.leyenda);
                t.TextoIzquierda("");
                if (pTipoEmision == 1)
                    t.ImpresionInicio("\"Este documento es una impresión de un Documento Digital emitido en una Modalidad de Facturación en Línea\"");
                else
                    t.ImpresionInicio("\"“Este documento es la Representación Gráfica de un Documento Fiscal Digital emitido fuera de línea, verifique su envío con su proveedor o en la página web www.impuestos.gob.bo\"");
                // The legal text and the leyenda become Pie1, and t is emptied again for the last
                // part.
                row["pie1"] = t.ticket;
                t.ticket = "";
                if (pDatosComplementoImpresionDto.Anulado == true)
                {
                    ticket.AddFooterLine("***  A  N  U  L  A  D  A  ***");
                    t.TextoIzquierda("***  A  N  U  L  A  D  A  ***");
                }
                ticket.AddFooterLine("");
                ticket.AddFooterLine("Cajero: " + pnotaDto.cabecera.usuario);
                ticket.AddFooterLine("");
                t.LiteralImporte("");
                t.LiteralImporte("Cajero: " + pnotaDto.cabecera.usuario);
                t.LiteralImporte("");
                ticket.AddFooterLine(ticket.centrarTexto("Terminal: " + pDatosComplementoImpresionDto.PuntoVenta));
                t.TextoCentro("Terminal: " + pDatosComplementoImpresionDto.PuntoVenta);
                // The void mark, cashier and terminal become Pie2.
                row["pie2"] = t.ticket;
                t.ticket = "";
                // PEDIDOS terminals get two extra blank lines on the printer and, further down, no
                // cut.
                if (pDatosComplementoImpresionDto.PuntoVenta == "PEDIDOS")
                {
                    ticket.AddFooterLine("");
                    ticket.AddFooterLine("");
                    t.AgregaSaltoLinea();
                    t.AgregaSaltoLinea();
                }
                // The row is added only after all three text parts and the image are set, so the
                // single row read below is complete.
                dt.Rows.Add(row);
                dtfsi = dt;


                // The note is sent to the printer only when it is neither a digital copy nor a
                // reprint; the result is built either way.
                if (CopiaDigital == false)
                    if (pDatosComplementoImpresionDto.ReimprimirFactura != true)
                        ticket.PrintTicket(ticket.NombreImpresora());


                t.ticket = "";
                // The cut has the same two conditions plus a terminal other than PEDIDOS.
                if (CopiaDigital == false && pDatosComplementoImpresionDto.PuntoVenta != "PEDIDOS" && pDatosComplementoImpresionDto.ReimprimirFactura != true)
                    t.CortaTicket();

                FacturaImpresionDto pdtoRetorna = new FacturaImpresionDto();

                // dt holds exactly one row, so this loop fills the result once.
                foreach (DataRow rowRetorn in dtfsi.Rows)
                {
                    pdtoRetorna.Cabecera = rowRetorn["detalle"].ToString();
                    pdtoRetorna.Pie1 = rowRetorn["pie1"].ToString();
                    pdtoRetorna.Pie2 = rowRetorn["pie2"].ToString();
                    pdtoRetorna.Grafico = mss.GetBuffer();
                }

                return pdtoRetorna;
            }
            catch (Exception ex)
            {
                // Any error inside the try is shown and returned in Cabecera, with empty footers
                // and no image.
                MessageBox.Show(ex.Message, "Mensaje al usuario");
                FacturaImpresionDto pdtoRetorna = new FacturaImpresionDto();

                pdtoRetorna.Cabecera = ex.Message;
                pdtoRetorna.Pie1 = "";
                pdtoRetorna.Pie2 = "";
                pdtoRetorna.Grafico = null;
                return pdtoRetorna;
            }
        }



        /// <summary>
        /// Saves a PDF of the printed texts to root\yyyyMMdd\Dosif_Number.pdf. It embeds the QR
        /// file from the last generaQR call, so it must follow the print of the same note.
        /// </summary>
        public static Boolean generaCopiaDigitalSfe(DateTime pFecha, Int32 pNroFactura, string pCuf,
            FacturaImpresionDto pFacturaImpresionDto, string pRutaCopiaDigital, String pDosif, BaseFont bf)
        {
            try
            {
                string nroFactura = pNroFactura.ToString();
                string rutacopisdigital;
                rutacopisdigital = pRutaCopiaDigital;

                // The QR image is read from c:\xmlpos further down, so this folder is ensured
                // alongside the target folders.
                if (!Directory.Exists("c:\\xmlpos"))
                {
                    /* Crear SubDirectorio de no existir */
                    Directory.CreateDirectory("c:\\xmlpos");
                }
                // The target root and the day folder beneath it are created as needed; the day
                // folder name is the date as yyyyMMdd, eight digits that sort in day order.
                if (!Directory.Exists(rutacopisdigital))
                {
                    /* Crear SubDirectorio de no existir */
                    Directory.CreateDirectory(rutacopisdigital);
                }
                string sFechaR = pFecha.ToString("yyyyMMdd");
                if (!Directory.Exists(rutacopisdigital + "\\\\" + sFechaR))
                {
                    /* Crear SubDirectorio de no existir */
                    Directory.CreateDirectory(rutacopisdigital + "\\\\" + sFechaR);
                }
                // Every paragraph in the PDF uses the caller's BaseFont at this size.
                float fontResgitros = (float)8;

                Document doc0 = new Document();
                // The file name is the trimmed dosification value joined to the invoice number by
                // an underscore, spelled as the mail senders build the attachment path.
                string pdfPath = rutacopisdigital + "\\" + sFechaR + "\\" + pDosif.Trim() + "_" + nroFactura.Trim() + ".pdf";
                // FileMode.Create overwrites an existing PDF for the same dosification and number.
                PdfWriter.GetInstance(doc0, new FileStream(pdfPath, FileMode.Create));
                doc0.Open();
                // Content follows the slip order: header text, QR image, Pie1, Pie2; each text
                // part must be non-null because ToString is called on it.
                doc0.Add(new iTextSharp.text.Paragraph(pFacturaImpresionDto.Cabecera.ToString(),
                new iTextSharp.text.Font(bf, fontResgitros)));
                iTextSharp.text.Image gif0 = iTextSharp.text.Image.GetInstance("C:\\xmlpos\\codigoqr.jpg");
                doc0.Add(gif0);
                doc0.Add(new iTextSharp.text.Paragraph(pFacturaImpresionDto.Pie1.ToString(),
                                  new iTextSharp.text.Font(bf, fontResgitros)));
                doc0.Add(new iTextSharp.text.Paragraph(pFacturaImpresionDto.Pie2.ToString(),
                                  new iTextSharp.text.Font(bf, fontResgitros)));
                doc0.Close();
                doc0.Dispose();
                // The method returns true on success and never returns false; failures reach the
                // caller as an exception.
                return true;

            }
            catch (Exception e0)
            {
                // The caught exception is kept as InnerException of a new one carrying the same
                // message.
                throw new Exception(e0.Message, e0);
            }
        }
    }
}
