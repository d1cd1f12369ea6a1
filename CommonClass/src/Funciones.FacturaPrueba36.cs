/*
 * Builds a test invoice in two parallel forms and returns the text form as data. A Ticket2_36
 * collects header, item, total and footer lines and is printed at the end. A CreaTicket36 text
 * buffer receives the same lines in the same order, so a change to one usually needs the matching
 * change in the other. The buffer is read and cleared three times, which splits it into the
 * detalle, pie1 and pie2 columns of a single-row DataTable; that row also holds the QR image
 * bytes. Before printing, the method reads dates from the database, writes a QR image and an XML
 * schema under c:\xmlpos, and loads footer texts chosen by FechaRegistro.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using ThoughtWorks.QRCode.Codec;
using System.Security.Cryptography;
using System.IO;
using Newtonsoft.Json;
using iTextSharp.text.pdf;

namespace CommonClass
{
    public partial class Funciones
    {

        #region FUNCIONES PARA IMPRIMIR FACTURAS

        public static DataTable ImprimirFacturaPrueba36(string Num_Suc_Renta, string Direccion_Suc, string Telefonos_Suc, string sfc, string Nit_Empresa, int Factura, string Autorizacion,
                                                    DateTime FechaRegistro, string Nombre, string Nit, bool Anulado, DateTime Fecha_Anulacion, string CodigoControl,
                                                    DateTime Fecha_limite_Emision, string Nom_Cajero, int Comanda, DataTable dtDetalle, double Efectivo, double Descuento,
                                                    double Tarjeta, double Cambio, double CxC, string PuntoVenta, string NombreDescuento, string NombreEmpresa, string nombreEmpresaPrincipal, string actividadEconomica,
                                                    string pcDirCentral, string pctelCentral, string Leyenda, int numHabilitacionCajero, int fuenteImpresion, string glosamultiple)
        {

            // The arguments are copied into UF members before the try block, so these assignments
            // have already happened even when a later step throws.
            UF.Num_Suc_Renta = Num_Suc_Renta; UF.Direccion_Suc = Direccion_Suc; UF.Telefonos_Suc = Telefonos_Suc; UF.sfc = sfc;
            UF.Nit_Empresa = Nit_Empresa; UF.Factura = Factura; UF.Autorizacion = Autorizacion;
            UF.FechaRegistro = FechaRegistro; UF.Nombre = Nombre;
            UF.Nit = Nit; UF.Anulado = Anulado; UF.Fecha_Anulacion = Fecha_Anulacion;
            UF.CodigoControl = CodigoControl; UF.Fecha_limite_Emision = Fecha_limite_Emision;
            UF.Nom_Cajero = Nom_Cajero; UF.Comanda = Comanda; UF.dtDetalle = dtDetalle;
            UF.Efectivo = Efectivo; UF.Descuento = Descuento;
            UF.Tarjeta = Tarjeta; UF.Cambio = Cambio; UF.CxC = CxC; UF.PuntoVenta = PuntoVenta;
            UF.NombreDescuento = NombreDescuento; UF.NombreEmpresa = NombreEmpresa;
            UF.NombreEmpresaPrincipal = nombreEmpresaPrincipal;
            UF.actvidadEconomica = actividadEconomica;
            UF.fuenteImpresion = fuenteImpresion;
            UF.glosamultiple = glosamultiple;


            // The catch returns this empty, column-less table if the failure happens before it is
            // replaced by the real result table further down.
            DataTable dtResp = new DataTable();



            try
            {
                DataTable dt = new DataTable();
                DataTable dtDes = null;
                DataTable dtDetallePedidos = null;
                ConexionBDCOI con = new ConexionBDCOI();
                // The result table ends with one row: detalle holds header, items and totals;
                // grafico holds the QR image as JPEG bytes; pie1 holds the legal sentence and
                // legend; pie2 holds the closing block and database footer lines.
                DataTable dtimpresion = new DataTable("dtdetalle");

                DataColumn c1 = new DataColumn("detalle", typeof(String));
                dtimpresion.Columns.Add(c1);
                dtimpresion.Columns.Add("grafico", Type.GetType("System.Byte[]"));
                dtimpresion.Columns.Add("pie1", typeof(String));
                dtimpresion.Columns.Add("pie2", typeof(String));

                DataAccessLayer.ScalarFunctions s = new DataAccessLayer.ScalarFunctions("SELECT [COI].[CheckObtieneFechaSFV]()");
                // Only the date part of the scalar function's result is kept, and it is stored in
                // the class field rather than a local.
                fechaImplementacionSFV = Convert.ToDateTime(s.EjecutaFuncion(con.Cadena())).Date;


                DateTime fechaactual;
                DataAccessLayer.ScalarFunctions snc = new DataAccessLayer.ScalarFunctions("SELECT [COI].[CheckFechaServidor]()");


                // The server date, with its time dropped, becomes the printed date.
                fechaactual = Convert.ToDateTime(snc.EjecutaFuncion(con.Cadena())).Date;

                DateTime FechaImpresion;
                DataAccessLayer.ScalarFunctions nchab = new DataAccessLayer.ScalarFunctions("SELECT [COI].[CheckNroHabilitacionCajero](@nHabCaj)");
                nchab.AgregarParametro("@nHabCaj", numHabilitacionCajero);
                // The printed "Fecha" and the date inside the QR text both come from the server
                // date, not from FechaRegistro; FechaRegistro is used only to pick the footer
                // texts.
                FechaImpresion = fechaactual;



                // The folder must exist before generaQR writes codigoqr.jpg and before the XML
                // schema is written there.
                if (!Directory.Exists("c:\\xmlpos"))
                {
                    Directory.CreateDirectory("c:\\xmlpos");
                }
                Ticket2_36 t = new Ticket2_36();

                // The buffer accumulates text in its ticket field; clearing that field further
                // down is what separates the detalle, pie1 and pie2 sections.
                CreaTicket36 pCom = new CreaTicket36(true, "");




                // The cash drawer is opened only when some cash was paid.
                if (Efectivo != 0) pCom.AbreCajon();

                // When the selling company is the main company, a "no valida" banner, head-office
                // block and optional branch block are printed. Otherwise a third-party header
                // names both companies. A Num_Suc_Renta of "0" omits the branch block.
                if (NombreEmpresa == nombreEmpresaPrincipal)
                {
                    t.AddHeaderLine("------------------------------------", true);
                    t.AddHeaderLine(" ***  N O    V A L I D A  *** ", true);
                    t.AddHeaderLine("------------------------------------", true);

                    pCom.TextoCentro("------------------------------------");
                    pCom.TextoCentro(" ***  N O    V A L I D A  *** ");
                    pCom.TextoCentro("------------------------------------");

                    t.AddHeaderLine(nombreEmpresaPrincipal, true);
                    t.AddHeaderLine("Casa Matriz", true);
                    t.AddHeaderLine(pcDirCentral, true);
                    // A phone number of "0" or an empty string suppresses the phone line.
                    if (pctelCentral != "0" && pctelCentral != "") t.AddHeaderLine("Telef. " + pctelCentral, true);
                    t.AddHeaderLine(ciudad + " - Bolivia", true);
                    if (Num_Suc_Renta != "0")
                    {
                        t.AddHeaderLine("Sucursal " + Num_Suc_Renta, true);
                        t.AddHeaderLine(Direccion_Suc, true);
                        if (Telefonos_Suc != "0" && Telefonos_Suc != "") t.AddHeaderLine("Telef. " + Telefonos_Suc, true);
                        t.AddHeaderLine(ciudadSucursal + " - Bolivia", true);
                    }

                    t.AddHeaderLine("FACTURA PRUEBA IMPRESION", true);
                    t.AddHeaderLine("------------------------------------", true);

                    pCom.TextoCentro(nombreEmpresaPrincipal);
                    pCom.TextoCentro("Casa Matriz");
                    // The long address is centred by the Ticket2_36 helper and then written as a
                    // literal line, instead of through TextoCentro.
                    pCom.LiteralImporte(t.centrarTexto(pcDirCentral));
                    if (pctelCentral != "0" && pctelCentral != "") pCom.TextoCentro("Telef. " + pctelCentral);
                    pCom.TextoCentro(pctelCentral + " "+ciudad + " - Bolivia");

                    if (Num_Suc_Renta != "0")
                    {
                        pCom.TextoCentro("Sucursal " + Num_Suc_Renta);
                        pCom.TextoCentro(t.centrarTexto(Direccion_Suc));
                        if (Telefonos_Suc != "0" && Telefonos_Suc != "") pCom.TextoCentro("Telef. " + Telefonos_Suc);
                        pCom.TextoCentro(ciudadSucursal + " - Bolivia");
                    }

                    pCom.TextoCentro("FACTURA PRUEBA IMPRESION");


                    pCom.TextoCentro("------------------------------------");
                }
                else
                {
                    t.AddHeaderLine(nombreEmpresaPrincipal, true);
                    t.AddHeaderLine("FACTURA POR TERCEROS PRUEBA", true);
                    t.AddHeaderLine("------------------------------------", true);
                    t.AddHeaderLine(NombreEmpresa, true);

                    pCom.TextoCentro(nombreEmpresaPrincipal);
                    pCom.TextoCentro("FACTURA POR TERCEROS PRUEBA");
                    pCom.TextoCentro("------------------------------------");
                    pCom.TextoCentro(NombreEmpresa);
                }
                // Both header variants continue with the same company NIT, invoice number,
                // authorization and customer lines.
                t.AddHeaderLine("N.I.T. " + Nit_Empresa, true);
                t.AddHeaderLine("FACTURA No: " + Factura.ToString(), true);
                t.AddHeaderLine("AUTORIZACION No: " + Autorizacion, true);
                t.AddHeaderLine("------------------------------------", true);
                t.AddSubHeaderLine("Actividad Ecónomica: " + actividadEconomica);
                t.AddSubHeaderLine("Fecha    : " + FechaImpresion.ToShortDateString());
                t.AddSubHeaderLine("NIT/CI   : " + Nit);
                t.AddSubHeaderLine("Señor(es): " + Nombre);

                pCom.TextoCentro("N.I.T. " + Nit_Empresa);
                pCom.TextoCentro("FACTURA No: " + Factura.ToString());
                pCom.TextoCentro("AUTORIZACION No: " + Autorizacion);
                pCom.TextoCentro("------------------------------------");
                pCom.LiteralImporte(t.centrarTexto("Actividad Ecónomica: " + actividadEconomica));
                pCom.TextoIzquierda("Fecha    : " + FechaImpresion.ToShortDateString());
                pCom.LiteralImporte("NIT/CI: " + Nit);
                pCom.LiteralImporte("Señor(es): " + Nombre);



                t.AddSubHeaderLine("------------------------------------");
                t.AddSubHeaderLine("   ***  A  N  U  L  A  D  A  ***");
                t.AddSubHeaderLine("fecha Anulacion:" + Fecha_Anulacion.ToShortDateString() + " - " + Fecha_Anulacion.ToLongTimeString());
                t.AddSubHeaderLine("-------------------------------------");
                pCom.LiteralImporte("------------------------------------");
                pCom.LiteralImporte("   ***  A  N  U  L  A  D  A  ***");
                pCom.LiteralImporte("fecha Anulacion:" + Fecha_Anulacion.ToShortDateString() + " - " + Fecha_Anulacion.ToLongTimeString());
                pCom.LiteralImporte("=------------------------------------");


                t.AddSubHeaderLine("------------------------------------");
                pCom.LiteralImporte("------------------------------------");
                // Descontar becomes the gross total, the sum of IMPORTE over every detail row
                // before any discount.
                double Descontar = 0;
                pCom.EncabezadoVenta(false);

                // Convert.ToBoolean accepts only "True" or "False", in any letter case. Any other
                // text throws, and the catch block handles it.
                bool glosa_multiple = Convert.ToBoolean(glosamultiple);
                // Each description is cut into 13-character pieces. The first piece is printed
                // with quantity, amount and unit price. Later pieces are printed as
                // description-only lines only when glosa_multiple is true; otherwise only the
                // first 13 characters appear.
                foreach (DataRow Row in dtDetalle.Rows)
                {

                    int longitud = Row["DESCRIPCION"].ToString().Trim().Length;
                    string campoimprimir = "";
                    string texto2 = "";
                    int multiplos = 0;
                    campoimprimir = Row["DESCRIPCION"].ToString().Trim();
                    for (int i = 0; i < campoimprimir.Length; i++)
                    {
                        texto2 = texto2 + campoimprimir.Substring(i, 1);
                        int aux = longitud % 13;
                        // For example, a 30-character description produces full pieces at i = 12
                        // and i = 25. Because 30 % 13 = 4, the last 4 characters are emitted at i
                        // = 29. A 26-character description has aux = 0, so only the two full-piece
                        // emissions occur. A 5-character one is emitted whole at i = 4 with the
                        // amounts.
                        if ((i + 1) % 13 == 0 && i != 0)
                        {
                            if (multiplos == 0)
                            {
                                t.AddItem(t.textoDecimal(Convert.ToDecimal(Row["CANTIDAD"])), texto2, t.textoDecimal(Convert.ToDecimal(Row["IMPORTE"])), t.textoDecimal(Convert.ToDecimal(Row["UNIT"])));
                                pCom.AgregaArticulo(texto2, Convert.ToDouble(Row["CANTIDAD"]), Convert.ToDouble(Row["UNIT"]), Convert.ToDouble(Row["IMPORTE"]));
                            }
                            else
                            {
                                if (glosa_multiple)
                                {
                                    pCom.AgregaArticulovacio(texto2.Trim());
                                    t.AddItemvacio("", texto2, "", "");
                                }
                            }
                            multiplos++;
                            // Moving i to the last index ends the loop after this iteration, which
                            // drops the rest of the description when multiple lines are not
                            // wanted.
                            if (!glosa_multiple) i = longitud - 1;
                            texto2 = "";
                        }
                        else if (aux > 0 && i == longitud - 1)
                        {
                            if (multiplos == 0)
                            {
                                t.AddItem(t.textoDecimal(Convert.ToDecimal(Row["CANTIDAD"])), texto2, t.textoDecimal(Convert.ToDecimal(Row["IMPORTE"])), t.textoDecimal(Convert.ToDecimal(Row["UNIT"])));
                                pCom.AgregaArticulo(texto2, Convert.ToDouble(Row["CANTIDAD"]), Convert.ToDouble(Row["UNIT"]), Convert.ToDouble(Row["IMPORTE"]));
                            }
                            else
                            {
                                if (glosa_multiple)
                                {
                                    pCom.AgregaArticulovacio(texto2.Trim());
                                    t.AddItemvacio("", texto2, "", "");
                                }
                            }
                            multiplos++;
                            if (!glosa_multiple) i = longitud - 1;
                            texto2 = "";
                        }
                    }
                    // The amount is summed even for an empty description, which prints no item
                    // line because the inner loop never runs.
                    Descontar = Descontar + Convert.ToDouble(Row["IMPORTE"]);
                }
                pCom.LiteralImporte("------------------------------------");
                Double importeTotal;
                // This is the item-based net, for example 100 gross minus a 10 discount gives 90.
                // It is used only in the QR text, because it is replaced by a payment-based figure
                // below.
                if (Descuento != 0) importeTotal = Descontar - Convert.ToDouble(Descuento); else importeTotal = Descontar;
                // The QR text joins these fields with "|": company NIT, invoice number,
                // authorization, date, gross total, net total, control code, customer NIT, three
                // fixed 0.00 fields, and the discount. generaQR writes codigoqr.jpg into
                // c:\xmlpos, and the next lines read it back.
                generaQR(Nit_Empresa + "|" + Factura + "|" + Autorizacion + "|" + FechaImpresion.ToShortDateString() + "|" + t.textoDecimal(Convert.ToDecimal(Descontar)) + "|" + t.textoDecimal(Convert.ToDecimal(importeTotal)) + "|" + CodigoControl + "|" + Nit + "|0.00|0.00|0.00|" + t.textoDecimal(Convert.ToDecimal(Descuento)), 2, 15, @"c:\xmlpos\");
                // The image is copied into memory so the file is released at once; the same file
                // is opened again below as a Bitmap.
                using (Image imgArchivo = Image.FromFile(@"C:\xmlpos\codigoqr.jpg"))
                {
                    t.HeaderImage = new Bitmap(imgArchivo);
                }


                // "TOTAL A PAGAR" shows the gross item sum, not the amount after the discount.
                t.AddTotal("TOTAL A PAGAR: Bs   ", t.textoDecimal(Convert.ToDecimal(Descontar)));
                pCom.AgregaTotales("TOTAL A PAGAR: Bs   ", Descontar);
                if (Descuento != 0)
                {
                    string descrip = "[" + NombreDescuento + "]" + "Descuento: Bs ";
                    // The label is "[" + name + "]" plus the 14 characters of "Descuento: Bs ", so
                    // it exceeds 27 once the name is longer than 11. A 20-character name yields 36
                    // characters, which are cut to 27, keeping only "Descu" of the suffix.
                    if (descrip.Length > 27)
                    {
                        descrip = descrip.Substring(0, 27);
                    }

                    t.AddTotal(descrip, t.textoDecimal(Convert.ToDecimal(Descuento)));
                    pCom.AgregaTotales(descrip, Descuento);
                }

                // The invoice total is now derived from the payments, for example cash 100 + card
                // 0 + receivable 0 − change 10 = 90.00. This figure drives "TOTAL FACTURA" and the
                // amount in words.
                importeTotal = Math.Round(Efectivo + Tarjeta + CxC - Cambio, 2);

                t.AddTotal("TOTAL FACTURA: Bs ", t.textoDecimal(Convert.ToDecimal(importeTotal)));
                pCom.AgregaTotales("TOTAL FACTURA: Bs ", importeTotal);

                if (Efectivo != 0)
                {
                    t.AddTotal("Efectivo: Bs ", t.textoDecimal(Convert.ToDecimal(Efectivo)));
                    pCom.AgregaTotales("Efectivo: Bs ", Efectivo);
                }
                if (Tarjeta != 0)
                {
                    t.AddTotal("Tarjeta: Bs ", t.textoDecimal(Convert.ToDecimal(Tarjeta)));
                    pCom.AgregaTotales("Tarjeta: Bs ", Tarjeta);
                }
                if (CxC != 0)
                {
                    // With a discount, the receivable line shows CxC minus the discount, for
                    // example 50 − 10 = 40.
                    if (Descuento != 0)
                    {
                        t.AddTotal("Cuentas por Cobrar: Bs ", t.textoDecimal(Convert.ToDecimal(CxC - Descuento)));
                        pCom.AgregaTotales("Cuentas por Cobrar: Bs ", CxC - Descuento);
                    }
                    else
                    {
                        t.AddTotal("Cuentas por Cobrar: Bs ", t.textoDecimal(Convert.ToDecimal(CxC)));
                        pCom.AgregaTotales("Cuentas por Cobrar: Bs ", CxC);
                    }
                }
                if (Cambio != 0)
                {
                    t.AddTotal("CAMBIO: Bs ", t.textoDecimal(Convert.ToDecimal(Cambio)));
                    pCom.AgregaTotales("CAMBIO: Bs ", Cambio);
                }
                // The amount in words is produced from the string form of the payment-based total.
                t.AddSumaryLine("SON: " + Numaletras.ToCardinal(importeTotal.ToString()).ToUpper());
                pCom.LiteralImporte("SON: " + Numaletras.ToCardinal(importeTotal.ToString()).ToUpper());

                t.AddSumaryLine("------------------------------------");
                pCom.TextoIzquierda("------------------------------------");

                t.AddSumaryLine("CODIGO DE CONTROL: " + CodigoControl);
                pCom.TextoIzquierda("CODIGO DE CONTROL: " + CodigoControl);
                t.AddSumaryLine("FECHA LIMITE DE EMISION: " + Fecha_limite_Emision.ToShortDateString());
                t.AddSumaryLine("");
                pCom.TextoIzquierda("FECHA LIMITE DE EMISION: " + Fecha_limite_Emision.ToShortDateString());
                pCom.TextoIzquierda("");

                string pathString = @"c:\xmlpos\factura.xml";

                // Only the table's column schema is written to factura.xml, replacing that file,
                // before any row exists.
                dtimpresion.WriteXmlSchema(pathString);

                // From here on, a failure returns the table with its columns but without rows,
                // because the row is added only at the very end.
                dtResp = dtimpresion;

                DataRow row = dtimpresion.NewRow();
                // detalle captures everything buffered so far: header, items, totals, control code
                // and issue deadline.
                row["detalle"] = pCom.ticket;

                using (PictureBox imgqr = new PictureBox())
                using (Bitmap bmpqr = new Bitmap("c:\\xmlpos\\codigoqr.jpg", false))
                using (MemoryStream ms = new MemoryStream())
                {
                    // The QR file is loaded again and re-encoded as JPEG into memory, so the
                    // stored bytes are independent of the file.
                    imgqr.Image = (System.Drawing.Image)bmpqr;
                    imgqr.Image.Save(ms, ImageFormat.Jpeg);
                    row["grafico"] = ms.GetBuffer();
                    // The bitmap is detached from the PictureBox before the using blocks dispose
                    // both.
                    imgqr.Image = null;
                }

                // Clearing the buffer starts the pie1 section.
                pCom.ticket = "";


                t.AddFooterLine("");
                t.AddFooterLine("");
                t.AddFooterLine("");
                t.AddFooterLine("  \"ESTA FACTURA CONTRIBUYE AL DESA-");
                t.AddFooterLine("   RROLLO DEL PAÍS, EL USO  ILÍCITO");
                t.AddFooterLine("   DE ÉSTA SERÁ SANCIONADO DE");
                t.AddFooterLine("   ACUERDO A LEY\"");
                t.AddFooterLine("");
                t.AddFooterLine(Leyenda);

                pCom.TextoIzquierda("");
                pCom.TextoIzquierda("  \"ESTA FACTURA CONTRIBUYE AL DESA-");
                pCom.TextoIzquierda("   RROLLO DEL PAÍS, EL USO  ILÍCITO");
                pCom.TextoIzquierda("   DE ÉSTA SERÁ SANCIONADO DE");
                pCom.TextoIzquierda("   ACUERDO A LEY\"");
                pCom.TextoIzquierda("");
                // The printer ticket receives the legend as a plain footer line, while the text
                // buffer passes it through ImpresionInicio.
                pCom.ImpresionInicio(Leyenda);
                pCom.TextoIzquierda("");



                // pie1 holds the legal sentence and the legend written since the last clear.
                row["pie1"] = pCom.ticket;


                pCom.ticket = "";

                // The lines from here to the terminal name make up pie2.
                t.AddFooterLine("***  A  N  U  L  A  D  A  ***");
                pCom.TextoIzquierda("***  A  N  U  L  A  D  A  ***");

                t.AddFooterLine("Cajero: " + Nom_Cajero + " Pedido: " + Comanda);
                t.AddFooterLine(t.centrarTexto("Reg. 1"));

                pCom.TextoIzquierda("Cajero: " + Nom_Cajero + " Pedido: " + Comanda);
                pCom.TextoCentro("Reg. 1");

                // The first query is keyed by FechaRegistro, and its first row's ID_TEXTO selects
                // the footer lines. If the query returns no rows, Rows[0] throws and the catch
                // block shows the message.
                DataAccessLayer.DAL obj = new DataAccessLayer.DAL("COI.FECHAS_TEXTO_PIE_FACTURA");
                obj.AgregarParametro("@fecha", FechaRegistro);
                dt = obj.RealizarConsulta(con.Cadena());
                DataAccessLayer.DAL obj1 = new DataAccessLayer.DAL("COI.LISTA_TEXTO_PIE_FACTURA");
                obj1.AgregarParametro("@idTexto", Convert.ToInt32(dt.Rows[0]["ID_TEXTO"].ToString()));
                dtDes = obj1.RealizarConsulta(con.Cadena());

                // Each database footer line is trimmed, then centred on both outputs.
                foreach (DataRow Row in dtDes.Rows)
                {

                    t.AddFooterLine(t.centrarTexto(Row["TEXTO_LINEA"].ToString().Trim()));

                    pCom.TextoCentro(Row["TEXTO_LINEA"].ToString().Trim());

                }



                t.AddFooterLine(t.centrarTexto("Terminal: " + PuntoVenta));
                pCom.TextoCentro("Terminal: " + PuntoVenta);


                // pie2 is captured here, so the blank lines added afterwards for PEDIDOS are not
                // part of the returned data.
                row["pie2"] = pCom.ticket;
                pCom.ticket = "";

                // For the PEDIDOS point of sale, two extra blank lines are added, and the paper
                // cut further down is skipped.
                if (PuntoVenta == "PEDIDOS")
                {
                    t.AddFooterLine("");
                    t.AddFooterLine("");
                    pCom.AgregaSaltoLinea();
                    pCom.AgregaSaltoLinea();

                }
                // The single row enters the table only here, after every database read and file
                // step has succeeded.
                dtimpresion.Rows.Add(row);

                dtResp = dtimpresion;

               

                // The Ticket2_36 lines and the QR header image go to the printer whose name
                // NombreImpresora returns.
                t.PrintTicket(t.NombreImpresora());
                pCom.ticket = "";
               
                // Every point of sale except PEDIDOS gets a cut command.
                if (PuntoVenta != "PEDIDOS")
                    pCom.CortaTicket();


                return dtResp;
            }
            catch (Exception ex)
            {
                // The error is shown to the user and not rethrown, so a caller can recognise a
                // failure only by a table with no rows or no columns.
                MessageBox.Show(ex.Message, "Mensaje al usuario");
                return dtResp;
            }

        }
        #endregion
    }


}
