/*
 * Prints a test invoice ("prueba") and returns a one-row table that holds the printed text and the
 * QR image. The argument values are stored in UF. Dates come from database scalar functions, and
 * the footer text comes from two stored procedures keyed by FechaRegistro. The receipt is built
 * twice in parallel. ticket2 collects header, item, total and footer lines and prints them in one
 * call. tiket accumulates raw text in its ticket string, which is cut into three chunks stored in
 * the row's detalle, pie1 and pie2 columns. The QR code is written as a JPEG under c:\xmlpos, then
 * read back for both the printed header and the returned row.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Drawing;
using System.Timers;
using System.Xml.Xsl;
using ThoughtWorks.QRCode.Codec;
using DataAccessLayer;

namespace CommonClass
{
    public partial class Funciones
    {
        public static DataTable ImprimirFacturaPrueba(string Num_Suc_Renta, string Direccion_Suc, string Telefonos_Suc, string sfc,
            string Nit_Empresa, int Factura, string Autorizacion, DateTime FechaRegistro, string Nombre, string Nit, bool Anulado,
            DateTime Fecha_Anulacion, string CodigoControl, DateTime Fecha_limite_Emision, string Nom_Cajero, int Comanda, DataTable dtDetalle,
            double Efectivo, double Descuento, double Tarjeta, double Cambio, double CxC, string PuntoVenta, string NombreDescuento,
            string NombreEmpresa, string nombreEmpresaPrincipal, string actividadEconomica, string pcDirCentral, string pctelCentral, string Leyenda,
            int numHabilitacionCajero, int fuenteImpresion, string glosamultiple)
        {

            // Argument values are copied onto UF before any database or printing work, so UF holds
            // this call's values even when a later step throws. pcDirCentral, pctelCentral,
            // Leyenda and numHabilitacionCajero are the only arguments not copied.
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
            UF.Comanda = Comanda;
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




            // This is the return value. Until the schema step below reassigns it, it is an empty
            // table with no columns, and that is what the catch returns for an early failure.
            DataTable validaSFV = new DataTable();
            try
            {
                DataTable Datos = new DataTable();
                DataTable dt = null;
                DataTable dt3 = null;
                ConexionBDCOI select = new ConexionBDCOI();
                // The table is named "dtdetalle" and has four columns. detalle holds the ticket
                // text up to the legal dates, grafico holds the QR JPEG bytes, and pie1 and pie2
                // hold the two footer chunks. It receives exactly one row, near the end.
                DataTable dtDetPDF = new DataTable("dtdetalle");
                DataColumn colDetPDF = new DataColumn("detalle", typeof(string));
                dtDetPDF.Columns.Add(colDetPDF);
                // Type.GetType("System.Byte[]") resolves to the byte array type, the same as
                // typeof(byte[]).
                dtDetPDF.Columns.Add("grafico", System.Type.GetType("System.Byte[]"));


                dtDetPDF.Columns.Add("pie1", typeof(string));
                dtDetPDF.Columns.Add("pie2", typeof(string));

                ScalarFunctions fechaSFV = new ScalarFunctions("SELECT [COI].[CheckObtieneFechaSFV]()");

                // The date is truncated to midnight by .Date. It is stored in the shared field
                // fechaImplementacionSFV and not read again in this method.
                fechaImplementacionSFV = Convert.ToDateTime(fechaSFV.EjecutaFuncion(select.Cadena())).Date;

                DateTime FechaHoy;
                ScalarFunctions fechaServidor = new ScalarFunctions("SELECT [COI].[CheckFechaServidor]()");
                // The printed invoice date is the server's current date, not FechaRegistro.
                // FechaRegistro is only used further down to select the footer text.
                FechaHoy = Convert.ToDateTime(fechaServidor.EjecutaFuncion(select.Cadena())).Date;
                DateTime fechaHora;
                ScalarFunctions nroHCaj = new ScalarFunctions("SELECT [COI].[CheckNroHabilitacionCajero](@nHabCaj)");
                nroHCaj.AgregarParametro("@nHabCaj", numHabilitacionCajero);
                // fechaHora carries only the date part, so the printed "Fecha" line and the QR
                // string show no time.
                fechaHora = FechaHoy;


                // This folder receives the QR image and the factura.xml schema. It is created on
                // first use, so later file reads and writes can rely on it.
                if (!Directory.Exists("c:\\xmlpos"))
                {
                    Directory.CreateDirectory("c:\\xmlpos");
                }
                Ticket2 ticket2 = new Ticket2();

                CreaTicket tiket;
                tiket = new CreaTicket(true, "");
                // The cash drawer opens only when a cash amount was paid.
                if (Efectivo != 0)
                    tiket.AbreCajon();
                // When the issuing company is the principal one, the header shows a "NO VALIDA"
                // banner, the head office and optionally a branch. Otherwise the principal name is
                // followed by the third party's name.
                if (NombreEmpresa == nombreEmpresaPrincipal)
                {
                    ticket2.AddHeaderLine("----------------------------------------", true);
                    ticket2.AddHeaderLine(" ***    N O    V A L I D A    *** ", true);
                    ticket2.AddHeaderLine("----------------------------------------", true);
                    tiket.TextoCentro("----------------------------------------");
                    tiket.TextoCentro(" ***    N O    V A L I D A    *** ");
                    tiket.TextoCentro("----------------------------------------");
                    ticket2.AddHeaderLine(nombreEmpresaPrincipal, true);
                    ticket2.AddHeaderLine("Casa Matriz", true);
                    ticket2.AddHeaderLine(pcDirCentral, true);

                    // The phone line is skipped when the value is "0" or empty. The same test is
                    // applied to the branch phone.
                    if (pctelCentral != "0" && pctelCentral != "")
                        ticket2.AddHeaderLine("Telef. " + pctelCentral, true);
                    ticket2.AddHeaderLine(ciudad + " - Bolivia", true);

                    // When Num_Suc_Renta is "0", the branch block is left out entirely.
                    if (Num_Suc_Renta != "0")
                    {
                        ticket2.AddHeaderLine("Sucursal " + Num_Suc_Renta, true);
                        ticket2.AddHeaderLine(Direccion_Suc, true);
                        if (Telefonos_Suc != "0" && Telefonos_Suc != "")
                            ticket2.AddHeaderLine("Telef. " + Telefonos_Suc, true);
                        ticket2.AddHeaderLine(ciudadSucursal + " - Bolivia", true);
                    }
                    ticket2.AddHeaderLine("FACTURA PRUEBA IMPRESION", true);
                    ticket2.AddHeaderLine("----------------------------------------", true);

                    tiket.TextoCentro(nombreEmpresaPrincipal);
                    tiket.TextoCentro("Casa Matriz");
                    // The address is centered with ticket2's helper and written with
                    // LiteralImporte, unlike the neighbouring lines, which use TextoCentro.
                    tiket.LiteralImporte(ticket2.centrarTexto(pcDirCentral));

                    if (pctelCentral != "0" && pctelCentral != "")
                        tiket.TextoCentro("Telef. " + pctelCentral);
                    tiket.TextoCentro(pctelCentral + " " + ciudad + " - Bolivia");
                    if (Num_Suc_Renta != "0")
                    {
                        tiket.TextoCentro("Sucursal " + Num_Suc_Renta);
                        tiket.TextoCentro(ticket2.centrarTexto(Direccion_Suc));
                        if (Telefonos_Suc != "0" && Telefonos_Suc != "")
                            tiket.TextoCentro("Telef. " + Telefonos_Suc);
                        tiket.TextoCentro(ciudadSucursal + " - Bolivia");
                    }
                    tiket.TextoCentro("FACTURA PRUEBA IMPRESION");
                    tiket.TextoCentro("----------------------------------------");
                }
                else
                {
                    ticket2.AddHeaderLine(nombreEmpresaPrincipal, true);
                    ticket2.AddHeaderLine("FACTURA POR TERCEROS PRUEBA", true);
                    ticket2.AddHeaderLine("----------------------------------------", true);
                    ticket2.AddHeaderLine(NombreEmpresa, true);

                    tiket.TextoCentro(nombreEmpresaPrincipal);
                    tiket.TextoCentro("FACTURA POR TERCEROS PRUEBA");
                    tiket.TextoCentro("----------------------------------------");
                    tiket.TextoCentro(NombreEmpresa);

                }
                // From here on, the NIT, number and authorization lines are shared by both header
                // variants.
                ticket2.AddHeaderLine("N.I.T. " + Nit_Empresa, true);
                ticket2.AddHeaderLine("FACTURA No: " + Factura.ToString(), true);
                ticket2.AddHeaderLine("AUTORIZACION No: " + Autorizacion, true);
                ticket2.AddHeaderLine("----------------------------------------", true);

                ticket2.AddSubHeaderLine("Actividad Ecónomica: " + actividadEconomica);
                ticket2.AddSubHeaderLine("Fecha    : " + fechaHora.ToShortDateString());
                ticket2.AddSubHeaderLine("NIT/CI   : " + Nit);

                ticket2.AddSubHeaderLine("Señor(es): " + Nombre);

                tiket.TextoCentro("N.I.T. " + Nit_Empresa);
                tiket.TextoCentro("FACTURA No: " + Factura.ToString());
                tiket.TextoCentro("AUTORIZACION No: " + Autorizacion);
                tiket.TextoCentro("----------------------------------------");

                tiket.LiteralImporte(ticket2.centrarTexto("Actividad Ecónomica: " + actividadEconomica));
                tiket.TextoIzquierda("Fecha    : " + fechaHora.ToShortDateString());
                tiket.LiteralImporte("NIT/CI: " + Nit);

                tiket.LiteralImporte("Señor(es): " + Nombre);

                ticket2.AddSubHeaderLine("----------------------------------------");
                // The ANULADA block and Fecha_Anulacion are printed no matter what Anulado holds.
                // Anulado is only stored on UF.
                ticket2.AddSubHeaderLine("     ***  A  N  U  L  A  D  A  ***");
                ticket2.AddSubHeaderLine("fecha Anulacion:" + Fecha_Anulacion.ToShortDateString() + " - " + Fecha_Anulacion.ToLongTimeString());
                ticket2.AddSubHeaderLine("----------------------------------------");

                tiket.LiteralImporte("----------------------------------------");
                tiket.LiteralImporte("     ***  A  N  U  L  A  D  A  ***");
                tiket.LiteralImporte("fecha Anulacion:" + Fecha_Anulacion.ToShortDateString() + " - " + Fecha_Anulacion.ToLongTimeString());
                tiket.LiteralImporte("=----------------------------------------");

                ticket2.AddSubHeaderLine("----------------------------------------");
                tiket.LiteralImporte("----------------------------------------");

                double Importes = 0;

                // Writes the item column heading on tiket before the detail rows.
                tiket.EncabezadoVenta(false); 
                // Convert.ToBoolean on a string accepts "True" or "False" in any case and returns
                // false for null. Any other text throws FormatException, which lands in the catch
                // below.
                bool imprimirglosamultiple = Convert.ToBoolean(glosamultiple) ;

                // Each description is cut into 17-character chunks. The first chunk is printed
                // with quantity, unit price and amount. Later chunks are printed alone, and only
                // when glosamultiple is true. When it is false, i jumps to the last index after
                // the first chunk, so the description is cut to 17 characters. For 40 characters,
                // chunks end at i=16 and i=33, and the 6-character remainder is flushed at i=39. A
                // 10-character description gets a single line at i=9.
                foreach (DataRow dtrDetalle in dtDetalle.Rows)
                {
                    //validar si supera los 17 caracteres en la glosa del producto
                    int intTamExcedido = dtrDetalle["DESCRIPCION"].ToString().Trim().Length;
                    string strTextoOperado = "";
                    string strTextoReal = "";
                    int LineasTextoAdicionales = 0;
                    strTextoReal = dtrDetalle["DESCRIPCION"].ToString().Trim();
                    for (int i = 0; i < strTextoReal.Length; i++)
                    {
                        strTextoOperado = strTextoOperado + strTextoReal.Substring(i, 1);
                        // The remainder is taken over the whole description length, so it is the
                        // same for every i in a row. It only decides whether a short final chunk
                        // is flushed at the last character.
                        int intResiduo = intTamExcedido % 17;
                        if ((i + 1) % 17 == 0 && (i != 0))
                        {
                            if (LineasTextoAdicionales == 0)
                            {
                                // The two APIs take their arguments in different orders. AddItem
                                // takes quantity, text, amount, unit, while AgregaArticulo takes
                                // text, quantity, unit, amount.
                                ticket2.AddItem(ticket2.textoDecimal(Convert.ToDecimal(dtrDetalle["CANTIDAD"])), strTextoOperado, ticket2.textoDecimal(Convert.ToDecimal(dtrDetalle["IMPORTE"])), ticket2.textoDecimal(Convert.ToDecimal(dtrDetalle["UNIT"])));

                                tiket.AgregaArticulo(strTextoOperado, Convert.ToDouble(dtrDetalle["CANTIDAD"]), Convert.ToDouble(dtrDetalle["UNIT"]), Convert.ToDouble(dtrDetalle["IMPORTE"]));
                            }
                            else
                            {
                                if (imprimirglosamultiple)
                                {
                                    tiket.AgregaArticulovacio(strTextoOperado.Trim());
                                    ticket2.AddItemvacio("", strTextoOperado, "", "");
                                }
                            }
                            LineasTextoAdicionales += 1;
                            if (!imprimirglosamultiple)
                                i = intTamExcedido - 1;//forzar salida del for()
                            strTextoOperado = "";
                        }
                        else if (intResiduo > 0 && (i == intTamExcedido - 1))
                        {
                            if (LineasTextoAdicionales == 0)
                            {
                                ticket2.AddItem(ticket2.textoDecimal(Convert.ToDecimal(dtrDetalle["CANTIDAD"])), strTextoOperado, ticket2.textoDecimal(Convert.ToDecimal(dtrDetalle["IMPORTE"])), ticket2.textoDecimal(Convert.ToDecimal(dtrDetalle["UNIT"])));

                                tiket.AgregaArticulo(strTextoOperado, Convert.ToDouble(dtrDetalle["CANTIDAD"]), Convert.ToDouble(dtrDetalle["UNIT"]), Convert.ToDouble(dtrDetalle["IMPORTE"]));
                            }
                            else
                            {
                                if (imprimirglosamultiple)
                                {
                                    tiket.AgregaArticulovacio(strTextoOperado.Trim());
                                    ticket2.AddItemvacio("", strTextoOperado, "", "");
                                }
                            }
                            LineasTextoAdicionales += 1;
                            if (!imprimirglosamultiple)
                                i = intTamExcedido - 1;//forzar salida del for()
                            strTextoOperado = "";
                        }

                    }
                    // Every row's IMPORTE is added, including rows with an empty description,
                    // which print no item line because the chunk loop never runs.
                    Importes += Convert.ToDouble(dtrDetalle["IMPORTE"]);
                }

                tiket.LiteralImporte("----------------------------------------");

                double Total_a_pagar;
                // This discounted total is used only inside the QR string. It is overwritten
                // further down by the payment-based total.
                if (Descuento != 0)
                    Total_a_pagar = Importes - Convert.ToDouble(Descuento);
                else
                    Total_a_pagar = Importes;

                // The QR payload is pipe-separated: company NIT, invoice number, authorization,
                // date, gross amount, amount after discount, control code, buyer NIT, three fixed
                // 0.00 fields, then the discount.
                string xmlString = Nit_Empresa + "|" + Factura.ToString() + "|" + Autorizacion + "|" + fechaHora.ToShortDateString() + "|" + ticket2.textoDecimal(Convert.ToDecimal(Importes)) + "|" + 
                    ticket2.textoDecimal(Convert.ToDecimal(Total_a_pagar)) + "|" + CodigoControl + "|" + Nit + "|0.00|0.00|0.00|" + ticket2.textoDecimal(Convert.ToDecimal(Descuento));
                // generaQR is given the payload and the c:\xmlpos\ folder, and the next line loads
                // codigoqr.jpg from that folder.
                generaQR(xmlString, 2, 15, "c:\\xmlpos\\");
                // Image.FromFile keeps the file open until the image is disposed. imagenQR is only
                // disposed after printing, because ticket2's HeaderImage still uses it.
                Image imagenQR = Image.FromFile("C:\\xmlpos\\codigoqr.jpg");
                ticket2.HeaderImage = imagenQR;

                // TOTAL A PAGAR shows the gross sum of item amounts, before any discount.
                ticket2.AddTotal("TOTAL A PAGAR: Bs   ", ticket2.textoDecimal(Convert.ToDecimal(Importes)));
                tiket.AgregaTotales("TOTAL A PAGAR: Bs   ", Importes);

                if (Descuento != 0)
                {

                    string Texto_Desc = "[" + NombreDescuento + "]" + "Descuento: Bs ";
                    // The discount label is capped at 27 characters. For NombreDescuento "Promo",
                    // the label "[Promo]Descuento: Bs " is 21 characters and is kept whole.
                    if (Texto_Desc.Length > 27)
                    {
                        Texto_Desc = Texto_Desc.Substring(0, 27);
                    }
                    ticket2.AddTotal(Texto_Desc, ticket2.textoDecimal(Convert.ToDecimal(Descuento)));
                    tiket.AgregaTotales(Texto_Desc, Descuento);
                }

                // The invoice total is rebuilt from the payments, not from the items. With
                // Efectivo 100, Tarjeta 0, CxC 0 and Cambio 15.5, it is 84.50. This figure also
                // feeds the amount in words.
                Total_a_pagar = Math.Round(Efectivo + Tarjeta + CxC - Cambio, 2);
                ticket2.AddTotal("TOTAL FACTURA: Bs ", ticket2.textoDecimal(Convert.ToDecimal(Total_a_pagar)));
                tiket.AgregaTotales("TOTAL FACTURA: Bs ", Total_a_pagar);
                if (Efectivo != 0)
                {
                    ticket2.AddTotal("Efectivo: Bs ", ticket2.textoDecimal(Convert.ToDecimal(Efectivo)));
                    tiket.AgregaTotales("Efectivo: Bs ", Efectivo);
                }
                if (Tarjeta != 0)
                {
                    ticket2.AddTotal("Tarjeta: Bs ", ticket2.textoDecimal(Convert.ToDecimal(Tarjeta)));
                    tiket.AgregaTotales("Tarjeta: Bs ", Tarjeta);
                }
                if (CxC != 0)
                {
                    // With a discount, the receivable line shows CxC minus Descuento. For CxC 50
                    // and Descuento 5, it prints 45.
                    if (Descuento != 0)
                    {
                        ticket2.AddTotal("Cuentas por Cobrar: Bs ", ticket2.textoDecimal(Convert.ToDecimal(CxC - Descuento)));
                        tiket.AgregaTotales("Cuentas por Cobrar: Bs ", CxC - Descuento);
                    }
                    else
                    {
                        ticket2.AddTotal("Cuentas por Cobrar: Bs ", ticket2.textoDecimal(Convert.ToDecimal(CxC)));
                        tiket.AgregaTotales("Cuentas por Cobrar: Bs ", CxC);
                    }
                }
                if (Cambio != 0)
                {
                    ticket2.AddTotal("CAMBIO: Bs ", ticket2.textoDecimal(Convert.ToDecimal(Cambio)));
                    tiket.AgregaTotales("CAMBIO: Bs ", Cambio);
                }

                // Total_a_pagar.ToString() uses the current culture, so the string handed to
                // ToCardinal may use a comma or a dot as the decimal separator.
                ticket2.AddSumaryLine("SON: " + Numaletras.ToCardinal(Total_a_pagar.ToString()).ToUpper());
                tiket.LiteralImporte("SON: " + Numaletras.ToCardinal(Total_a_pagar.ToString()).ToUpper());

                ticket2.AddSumaryLine("----------------------------------------");
                tiket.TextoIzquierda("----------------------------------------");
                ticket2.AddSumaryLine("CODIGO DE CONTROL: " + CodigoControl);
                tiket.TextoIzquierda("CODIGO DE CONTROL: " + CodigoControl);
                ticket2.AddSumaryLine("FECHA LIMITE DE EMISION: " + Fecha_limite_Emision.ToShortDateString());
                ticket2.AddSumaryLine("");
                tiket.TextoIzquierda("FECHA LIMITE DE EMISION: " + Fecha_limite_Emision.ToShortDateString());
                tiket.TextoIzquierda("");

                string fileName = "c:\\xmlpos\\" + "factura" + ".xml";
                // Only the column layout of dtDetPDF is written, since it has no rows yet.
                // factura.xml is overwritten on every call.
                dtDetPDF.WriteXmlSchema(fileName);
                validaSFV = dtDetPDF;
                DataRow row = dtDetPDF.NewRow();

                // detalle receives all of tiket's text so far, from the header to the emission
                // date. The buffer is then cleared so the next chunk starts empty.
                row["detalle"] = tiket.ticket;

                //memoria para la imagen QR
                System.Windows.Forms.PictureBox pictureBox1 = new System.Windows.Forms.PictureBox();
                // The QR file is opened again as a Bitmap and re-encoded as JPEG into memory. Both
                // the image and the PictureBox are disposed before the bytes are taken, while the
                // stream stays open.
                pictureBox1.Image = new Bitmap("c:\\xmlpos\\codigoqr.jpg", false);
                MemoryStream stream = new MemoryStream();
                pictureBox1.Image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                pictureBox1.Image.Dispose();
                pictureBox1.Dispose();
                row["grafico"] = stream.GetBuffer();
                tiket.ticket = "";

                //Impresion de pie de factura
                ticket2.AddFooterLine("");
                // ticket2 gets three blank lines before the legal notice, tiket only one. The
                // legend goes through ImpresionInicio on tiket but is a plain footer line on
                // ticket2.
                ticket2.AddFooterLine("");
                ticket2.AddFooterLine("");
                ticket2.AddFooterLine("  \"ESTA FACTURA CONTRIBUYE AL DESARROLLO");
                ticket2.AddFooterLine("   DEL PAÍS, EL USO ILÍCITO DE ÉSTA SERÁ");
                ticket2.AddFooterLine("   SANCIONADO DE ACUERDO A LEY\"");
                ticket2.AddFooterLine("");
                ticket2.AddFooterLine(Leyenda);
                tiket.TextoIzquierda("");
                tiket.TextoIzquierda("  \"ESTA FACTURA CONTRIBUYE AL DESARROLLO");
                tiket.TextoIzquierda("   DEL PAÍS, EL USO ILÍCITO DE ÉSTA SERÁ");
                tiket.TextoIzquierda("   SANCIONADO DE ACUERDO A LEY\"");
                tiket.TextoIzquierda("");
                tiket.ImpresionInicio(Leyenda);
                tiket.TextoIzquierda("");
                // pie1 holds the legal notice and the legend. The buffer is cleared again for the
                // last chunk.
                row["pie1"] = tiket.ticket;
                tiket.ticket = "";

                // The second footer chunk repeats ANULADA, then adds cashier and order number, the
                // database footer text and the terminal.
                ticket2.AddFooterLine("***  A  N  U  L  A  D  A  ***");
                tiket.TextoIzquierda("***  A  N  U  L  A  D  A  ***");

                ticket2.AddFooterLine("Cajero: " + Nom_Cajero + " Pedido: " + Comanda.ToString());
                tiket.TextoIzquierda("Cajero: " + Nom_Cajero + " Pedido: " + Comanda.ToString());

                // The footer text is chosen by registration date. Only the first row's ID_TEXTO is
                // used. An empty result makes Rows[0] throw, which the catch handles.
                DAL h = new DAL("COI.FECHAS_TEXTO_PIE_FACTURA");
                h.AgregarParametro("@fecha", FechaRegistro);
                dt = h.RealizarConsulta(select.Cadena());


                DAL lista = new DAL("COI.LISTA_TEXTO_PIE_FACTURA");
                lista.AgregarParametro("@idTexto", Convert.ToInt32(dt.Rows[0]["ID_TEXTO"].ToString()));
                dt3 = lista.RealizarConsulta(select.Cadena());

                foreach (DataRow fila in dt3.Rows)
                {
                    // Blank text lines are skipped, so they add no empty centered lines.
                    if (fila["TEXTO_LINEA"].ToString().Trim() != "")
                    {
                        ticket2.AddFooterLine(ticket2.centrarTexto(fila["TEXTO_LINEA"].ToString().Trim()));
                        tiket.TextoCentro(fila["TEXTO_LINEA"].ToString().Trim());// CENTRADO
                    }

                }
                ticket2.AddFooterLine(ticket2.centrarTexto("Terminal: " + PuntoVenta));
                tiket.TextoCentro("Terminal: " + PuntoVenta);      //CENTRADO

                // pie2 is captured before the PEDIDOS line feeds, so those feeds never reach the
                // returned row.
                row["pie2"] = tiket.ticket;
                tiket.ticket = "";
                // For the PEDIDOS terminal, two extra line feeds are added, and the paper cut
                // further down is skipped.
                if (PuntoVenta == "PEDIDOS")
                {
                    ticket2.AddFooterLine("");
                    ticket2.AddFooterLine("");
                    tiket.AgregaSaltoLinea();
                    tiket.AgregaSaltoLinea();
                }
                // The single row is added only here. An exception before this point returns the
                // table with its columns but no row.
                dtDetPDF.Rows.Add(row);
                validaSFV = dtDetPDF;

                // All of ticket2's collected lines, including the QR header image, go to the
                // printer that NombreImpresora names.
                ticket2.PrintTicket(ticket2.NombreImpresora());
                imagenQR.Dispose();
                // The buffer is cleared after the last chunk, so nothing left over is carried into
                // a later use of tiket.
                tiket.ticket = "";

                if (PuntoVenta != "PEDIDOS")
                    tiket.CortaTicket();

                return validaSFV;
            }
            catch (Exception ex)
            {
                // Any exception is shown to the user instead of being rethrown. The caller
                // receives validaSFV as it stood at that moment: empty with no columns, or with
                // columns and possibly no row.
                MessageBox.Show(ex.Message, "Mensaje al usuario");
                return validaSFV;
            }
        }
    }
}
