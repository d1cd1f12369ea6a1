/*
 * Builds and prints a point-of-sale invoice ticket, and returns a one-row table that holds its
 * text segments and its QR image. It first reads three dates from database scalar functions. It
 * then writes the same invoice twice in parallel: into a Ticket2 that is sent to the printer at
 * the end, and into a CreaTicket whose accumulated ticket string is split into the detalle, pie1
 * and pie2 columns by copying and then clearing it at fixed points. Line descriptions are wrapped
 * into 17-character chunks, and their amounts are summed into the totals, which also feed the QR
 * text that is written to and read back from c:\xmlpos. The dosificacionEspecial flag switches the
 * printed ticket to a sales-note layout with fewer legal lines, while the CreaTicket items take
 * the _ESPECIAL columns. Any exception is shown in a message box, and the table built so far is
 * returned.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using DataAccessLayer;
using Microsoft.Win32;
using ThoughtWorks.QRCode.Codec;
using iTextSharp.text.pdf;

namespace CommonClass
{
    public partial class Funciones
    {
        /// <summary>
        /// The printed invoice date comes from numHabilitacionCajero, while FechaRegistro only
        /// selects the footer text set. glosamultiple must be the text True or False because it is
        /// parsed with Convert.ToBoolean. Within this method, fuenteImpresion is only assigned to
        /// UF.
        /// </summary>
        public static System.Data.DataTable ImprimirFacturaComercialPos(
            string Num_Suc_Renta, string Direccion_Suc, string Telefonos_Suc, string sfc,
            string Nit_Empresa, int Factura, string Autorizacion, DateTime FechaRegistro, string Nombre,
            string Nit, Boolean Anulado, DateTime Fecha_Anulacion, string CodigoControl,
            DateTime Fecha_limite_Emision, string Nom_Cajero, System.Data.DataTable dtDetalle,
            double Efectivo, double Descuento, double Tarjeta, double Cambio, double CxC,
            string PuntoVenta, string NombreDescuento, string NombreEmpresa, string nombreEmpresaPrincipal,
            string actividadEconomica, string pcDirCentral, string pctelCentral, string Leyenda,
            int numHabilitacionCajero, int fuenteImpresion, string glosamultiple, bool dosificacionEspecial)
        {
            // Every parameter except pcDirCentral, pctelCentral, Leyenda, numHabilitacionCajero
            // and dosificacionEspecial is assigned to a UF member before the try block, so these
            // assignments happen even when a later step fails.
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
            // Created outside the try so the catch can return it. A failure before dt is assigned
            // to it returns this empty table with no columns. A failure after that assignment but
            // before the row is added returns dt with its four columns and no rows.
            System.Data.DataTable dtFacturaImprimir = new System.Data.DataTable();
            try
            {
                System.Data.DataTable dtFechaConfig = null;
                System.Data.DataTable dtFechaTexto = null;
                ConexionBDCOI NuevaConexion = new ConexionBDCOI();
                // One row of this table carries the whole result: detalle holds the CreaTicket
                // text from the header through the totals, grafico holds the JPEG bytes of the QR
                // image, pie1 holds the legal legend footer and pie2 holds the configured footer
                // lines.
                System.Data.DataTable dt = new System.Data.DataTable("dtdetalle");
                dt.Columns.Add(new DataColumn("detalle", typeof(string)));
                dt.Columns.Add("grafico", typeof(byte[]));
                dt.Columns.Add("pie1", typeof(string));
                dt.Columns.Add("pie2", typeof(string));

                #region Obtiene Fecha Implementación SFV        
                // The value goes into the fechaImplementacionSFV field rather than a local, so it
                // remains set on Funciones after the call returns.
                DataAccessLayer.ScalarFunctions F = new DataAccessLayer.ScalarFunctions("SELECT [COI].[CheckObtieneFechaSFV]()");
                fechaImplementacionSFV = Convert.ToDateTime(F.EjecutaFuncion(NuevaConexion.Cadena())).Date;
                #endregion

                #region Obtiene Fecha Sistema
                DateTime fechaSistema;
                DataAccessLayer.ScalarFunctions Fe = new DataAccessLayer.ScalarFunctions("SELECT [COI].[CheckFechaServidor]()");
                fechaSistema = Convert.ToDateTime(Fe.EjecutaFuncion(NuevaConexion.Cadena())).Date;
                #endregion

                #region Obtiene Fecha Factura
                DateTime fechaFactura;
                // The cashier enablement number picks the date that is printed as the invoice date
                // and embedded in the QR text; .Date drops the time part.
                DataAccessLayer.ScalarFunctions Fen = new DataAccessLayer.ScalarFunctions("SELECT [COI].[CheckNroHabilitacionCajero](@nHabCaj)");
                Fen.AgregarParametro("@nHabCaj", numHabilitacionCajero);
                fechaFactura = Convert.ToDateTime(Fen.EjecutaFuncion(NuevaConexion.Cadena())).Date;
                #endregion

                #region Verificar creacion carpeta para la imagen del codigo qr y el archivo de la factura 
                // The QR image and the factura.xml schema are both written into this folder, and
                // the QR image is read back from it, so the folder has to exist before generaQR
                // runs.
                if (!Directory.Exists(@"c:\xmlpos"))
                {
                    Directory.CreateDirectory(@"c:\xmlpos");
                }
                #endregion

                #region Bandera para ver si hay impresora con driver de epsonFX 98
                Boolean conImpresionlineal = true;
                // The registry value is converted to an integer first, so any nonzero number gives
                // true and zero gives false. Text that is not an integer throws, which ends in the
                // catch block.
                conImpresionlineal = Convert.ToBoolean(Convert.ToInt32(leerRegedit("TipoImpresora")));
                #endregion

                // ticket builds the layout that is physically printed at the end. TicketDTF
                // accumulates plain text in its ticket string, which is copied into the result row
                // in segments and cleared after each one.
                Ticket2 ticket = new Ticket2();
                CreaTicket TicketDTF = new CreaTicket(true, "");

                // When the selling company is the main company, the header shows the head office
                // and, where present, the branch. Otherwise the header shows the main company, the
                // FACTURA POR TERCEROS title and the selling company's name.
                if (NombreEmpresa == nombreEmpresaPrincipal)
                {
                    ticket.AddHeaderLine(nombreEmpresaPrincipal, true);
                    ticket.AddHeaderLine("Casa Matriz", true);
                    ticket.AddHeaderLine(pcDirCentral, true);
                    // A telephone line is added only when the trimmed value is neither empty nor
                    // 0; for example, "  0 " prints nothing.
                    if (pctelCentral.Trim() != "0" && pctelCentral.Trim() != "")
                        ticket.AddHeaderLine("Telef. " + pctelCentral, true);
                    ticket.AddHeaderLine(ciudad + " - Bolivia", true);
                    // The branch block is skipped only when Num_Suc_Renta is exactly "0". Because
                    // this value is not trimmed, " 0" or "00" would still print the block.
                    if (Num_Suc_Renta != "0")
                    {
                        ticket.AddHeaderLine("Sucursal " + Num_Suc_Renta, true);
                        ticket.AddHeaderLine(Direccion_Suc, true);
                        if (Telefonos_Suc.Trim() != "0" && Telefonos_Suc.Trim() != "")
                            ticket.AddHeaderLine("Telef. " + Telefonos_Suc, true);
                        ticket.AddHeaderLine(ciudadSucursal + " - Bolivia", true);
                    }
                    // With dosificacionEspecial the printed ticket is titled NOTA DE VENTA, but
                    // the CreaTicket text below keeps FACTURA ORIGINAL either way.
                    if (dosificacionEspecial)
                        ticket.AddHeaderLine("NOTA DE VENTA", true);
                    else
                        ticket.AddHeaderLine("FACTURA ORIGINAL", true);
                    ticket.AddHeaderLine("----------------------------------------", true);

                    // The CreaTicket text mirrors the printed header. The address lines go through
                    // ticket.centrarTexto and LiteralImporte instead of TextoCentro.
                    TicketDTF.TextoCentro(nombreEmpresaPrincipal);
                    TicketDTF.TextoCentro("Casa Matriz");
                    TicketDTF.LiteralImporte(ticket.centrarTexto(pcDirCentral));
                    if (pctelCentral.Trim() != "0" && pctelCentral.Trim() != "")
                        TicketDTF.TextoCentro("Telef. " + pctelCentral);
                    TicketDTF.TextoCentro(pctelCentral + " " + ciudad + " - Bolivia");
                    if (Num_Suc_Renta != "0")
                    {
                        TicketDTF.TextoCentro("Sucursal " + Num_Suc_Renta);
                        TicketDTF.TextoCentro(ticket.centrarTexto(Direccion_Suc));
                        if (Telefonos_Suc.Trim() != "0" && Telefonos_Suc.Trim() != "")
                            TicketDTF.TextoCentro("Telef. " + Telefonos_Suc);
                        TicketDTF.TextoCentro(ciudadSucursal + " - Bolivia");
                    }

                    TicketDTF.TextoCentro("FACTURA ORIGINAL");
                    TicketDTF.TextoCentro("----------------------------------------");
                }
                else
                {
                    ticket.AddHeaderLine(nombreEmpresaPrincipal, true);
                    ticket.AddHeaderLine("FACTURA POR TERCEROS", true);
                    ticket.AddHeaderLine("----------------------------------------", true);
                    ticket.AddHeaderLine(NombreEmpresa, true);

                    TicketDTF.TextoCentro(nombreEmpresaPrincipal);
                    TicketDTF.TextoCentro("FACTURA POR TERCEROS");
                    TicketDTF.TextoCentro("----------------------------------------");
                    TicketDTF.TextoCentro(NombreEmpresa);
                }
                // The special mode prints only the number. The normal mode adds the company NIT,
                // the authorization number, a separator and the economic activity.
                if (dosificacionEspecial)
                    ticket.AddHeaderLine("No: " + Factura.ToString(), true);
                else
                {
                    ticket.AddHeaderLine("N.I.T. " + Nit_Empresa, true);
                    ticket.AddHeaderLine("FACTURA No: " + Factura.ToString(), true);
                }

                if (!dosificacionEspecial)
                {
                    ticket.AddHeaderLine("AUTORIZACION No: " + Autorizacion, true);
                    ticket.AddHeaderLine("----------------------------------------", true);
                    ticket.AddSubHeaderLine("Actividad Ecónomica: " + actividadEconomica);
                }
                // fechaFactura, read from the cashier enablement, is printed here rather than
                // FechaRegistro.
                ticket.AddSubHeaderLine("Fecha    : " + fechaFactura.ToShortDateString());
                if (!dosificacionEspecial)
                    ticket.AddSubHeaderLine("NIT/CI   : " + Nit);
                ticket.AddSubHeaderLine("Señor(es): " + Nombre);

                // These CreaTicket lines are written regardless of dosificacionEspecial, so the
                // detalle column always carries the company NIT, the authorization number and the
                // customer NIT.
                TicketDTF.TextoCentro("N.I.T. " + Nit_Empresa);
                TicketDTF.TextoCentro("FACTURA No: " + Factura.ToString());
                TicketDTF.TextoCentro("AUTORIZACION No: " + Autorizacion);
                TicketDTF.TextoCentro("----------------------------------------");
                TicketDTF.LiteralImporte(ticket.centrarTexto("Actividad Ecónomica: " + actividadEconomica));
                TicketDTF.TextoIzquierda("Fecha    : " + fechaFactura.ToShortDateString());
                TicketDTF.LiteralImporte("NIT/CI: " + Nit);
                TicketDTF.LiteralImporte("Señor(es): " + Nombre);
                // A voided invoice gets a banner with the void date and time under the customer
                // block, and a second banner in the footer further down.
                if (Anulado)
                {
                    ticket.AddSubHeaderLine("----------------------------------------");
                    ticket.AddSubHeaderLine("     ***  A  N  U  L  A  D  A  ***");
                    ticket.AddSubHeaderLine("fecha Anulacion:" + Fecha_Anulacion.ToShortDateString() + " - " + Fecha_Anulacion.ToLongTimeString());
                    ticket.AddSubHeaderLine("=----------------------------------------");


                    TicketDTF.LiteralImporte("----------------------------------------");
                    TicketDTF.LiteralImporte("     ***  A  N  U  L  A  D  A  ***");
                    TicketDTF.LiteralImporte("fecha Anulacion:" + Fecha_Anulacion.ToShortDateString() + " - " + Fecha_Anulacion.ToLongTimeString());
                    TicketDTF.LiteralImporte("=----------------------------------------");
                }

                ticket.AddSubHeaderLine("----------------------------------------");
                TicketDTF.LiteralImporte("----------------------------------------");
                // sumaSubTotal is the base for the CreaTicket totals and the QR text. It sums
                // IMPORTE in normal mode and IMPORTE_ESPECIAL in special mode; in special mode
                // subtotalespecial separately sums IMPORTE for the printed ticket.
                double sumaSubTotal = 0;
                double subtotalespecial = 0;
                TicketDTF.EncabezadoVenta(false);
                // When true, every 17-character chunk of a long description gets its own line.
                // When false, the description is cut to its first 17 characters. Only the text
                // True or False, in any case, parses; any other text throws into the catch.
                bool juntoPegado = Convert.ToBoolean(glosamultiple);
                foreach (DataRow dr in dtDetalle.Rows)
                {
                    // indice is the trimmed length. A blank description never enters the loop
                    // below, so no item line is printed for it, yet its amount still enters the
                    // subtotal.
                    int indice = dr["DESCRIPCION"].ToString().Trim().Length;
                    string textoPrueba = "";
                    string aux = "";
                    int multiplos = 0;
                    textoPrueba = dr["DESCRIPCION"].ToString().Trim();
                    for (int codigo = 0; codigo < textoPrueba.Length; codigo++)
                    {
                        // A chunk is closed every 17 characters or at the last character. For a
                        // 40-character description with juntoPegado true: at codigo 16 the first
                        // 17 characters go out with quantity and amounts, at codigo 33 characters
                        // 18 to 34 go out as a text-only line, and at codigo 39, with residuo 6,
                        // the last 6 characters go out. A 10-character description closes only at
                        // codigo 9, through the remainder branch.
                        aux += textoPrueba.Substring(codigo, 1);
                        //el modulo sirve para saber cuantas veces debe dividir
                        int residuo = indice % 17;
                        // Closes a full 17-character chunk. A description of exactly 17 characters
                        // ends here, and because residuo is 0 the remainder branch never also fires.
                        if (((codigo + 1) % 17 == 0) && (codigo != 0))
                        {
                            // Only the first chunk of an item carries the quantity, unit price and
                            // amount; later chunks are text-only lines. AddItem is passed the
                            // amount before the unit price, whereas AgregaArticulo is passed the
                            // unit price first.
                            if (multiplos == 0)
                            {
                                ticket.AddItem(ticket.textoDecimal(Convert.ToDecimal(dr["CANTIDAD"])), aux, ticket.textoDecimal(Convert.ToDecimal(dr["IMPORTE"])), ticket.textoDecimal(Convert.ToDecimal(dr["UNIT"])));
                                // In special mode the CreaTicket prices come from the _ESPECIAL
                                // columns, while the printed line above always shows UNIT and
                                // IMPORTE.
                                if (!dosificacionEspecial)
                                    TicketDTF.AgregaArticulo(aux, Convert.ToDouble(dr["CANTIDAD"]), Convert.ToDouble(dr["UNIT"]), Convert.ToDouble(dr["IMPORTE"]));
                                else
                                    TicketDTF.AgregaArticulo(aux, Convert.ToDouble(dr["CANTIDAD"]), Convert.ToDouble(dr["UNIT_ESPECIAL"]), Convert.ToDouble(dr["IMPORTE_ESPECIAL"]));

                            }
                            else
                            {
                                if (juntoPegado)
                                {
                                    TicketDTF.AgregaArticulovacio(aux.Trim());
                                    ticket.AddItemvacio("", aux, "", "");
                                }

                            }
                            multiplos = multiplos + 1;
                            // Without juntoPegado the counter jumps to the last index, so the
                            // loop's increment ends the loop. For a 40-character description
                            // codigo becomes 39, then 40, and only the first 17 characters are
                            // printed.
                            if (!juntoPegado)

                                codigo = indice - 1;
                            aux = "";
                        }
                        else if (((residuo > 0) && (codigo == indice - 1)))
                        {
                            // Emits a chunk the same way as the branch above. It is reached for
                            // the final partial chunk, or for a whole description shorter than 17
                            // characters, which is then printed with its amounts.
                            if (multiplos == 0)
                            {
                                ticket.AddItem(ticket.textoDecimal(Convert.ToDecimal(dr["CANTIDAD"])), aux, ticket.textoDecimal(Convert.ToDecimal(dr["IMPORTE"])), ticket.textoDecimal(Convert.ToDecimal(dr["UNIT"])));
                                if (!dosificacionEspecial)
                                    TicketDTF.AgregaArticulo(aux, Convert.ToDouble(dr["CANTIDAD"]), Convert.ToDouble(dr["UNIT"]), Convert.ToDouble(dr["IMPORTE"]));
                                else
                                    TicketDTF.AgregaArticulo(aux, Convert.ToDouble(dr["CANTIDAD"]), Convert.ToDouble(dr["UNIT_ESPECIAL"]), Convert.ToDouble(dr["IMPORTE_ESPECIAL"]));
                            }
                            else
                            {
                                if (juntoPegado)
                                {
                                    TicketDTF.AgregaArticulovacio(aux.Trim());
                                    ticket.AddItemvacio("", aux, "", "");
                                }

                            }
                            multiplos = multiplos + 1;
                            if (!juntoPegado)
                                codigo = indice - 1;
                            aux = "";
                        }
                    }
                    // Amounts are added once per row after the wrapping loop, however many
                    // description lines were printed.
                    if (!dosificacionEspecial)
                    {
                        sumaSubTotal = sumaSubTotal + Convert.ToDouble(dr["IMPORTE"]);

                    }
                    else
                    {
                        sumaSubTotal = sumaSubTotal + Convert.ToDouble(dr["IMPORTE_ESPECIAL"]);
                        subtotalespecial = subtotalespecial + Convert.ToDouble(dr["IMPORTE"]);
                    }
                }

                TicketDTF.LiteralImporte("----------------------------------------");
                double total;
                // Worked example: rows of 50 and 30 give sumaSubTotal 80. A Descuento of 10 makes
                // total 70, and a Descuento of zero leaves total equal to the subtotal.
                if (Descuento != 0)
                    total = sumaSubTotal - Convert.ToDouble(Descuento);
                else
                    total = sumaSubTotal;
                // The QR text is pipe-separated: company NIT, invoice number, authorization,
                // invoice date, subtotal, total, control code, customer NIT, three fixed 0.00
                // fields and the discount. codigoqr.jpg is read back from c:\xmlpos right after
                // this call, so the image has to be there by then.
                generaQR(Nit_Empresa + "|" + Factura.ToString() + "|" + Autorizacion + "|" + fechaFactura.ToShortDateString() + "|" + ticket.textoDecimal((decimal)sumaSubTotal) + "|" + ticket.textoDecimal((decimal)total) + "|" + CodigoControl + "|" + Nit + "|0.00|0.00|0.00|" + ticket.textoDecimal((decimal)Descuento), 2, 15, @"c:\xmlpos\");

                if (!dosificacionEspecial)
                    ticket.HeaderImage = Image.FromStream(new MemoryStream(File.ReadAllBytes(@"C:\xmlpos\codigoqr.jpg")));
                // In special mode the printed totals use subtotalespecial, the sum of IMPORTE, and
                // are not reduced by Descuento. The CreaTicket totals always use sumaSubTotal and
                // total.
                if (dosificacionEspecial)
                    ticket.AddTotal("TOTAL A PAGAR: Bs   ", ticket.textoDecimal((decimal)subtotalespecial));
                else
                    ticket.AddTotal("TOTAL A PAGAR: Bs   ", ticket.textoDecimal((decimal)sumaSubTotal));

                TicketDTF.AgregaTotales("TOTAL A PAGAR: Bs   ", sumaSubTotal);
                if (Descuento != 0)
                {
                    // The label is 16 characters plus the discount name, so a name longer than 11
                    // characters makes it exceed 27 characters and get cut. For example, a
                    // 12-character name loses only the trailing space.
                    string textoDescuento = "[" + NombreDescuento + "]Descuento: Bs ";
                    if (textoDescuento.Length > 27)
                    {
                        textoDescuento = textoDescuento.Substring(0, 27);
                    }

                    ticket.AddTotal(textoDescuento, ticket.textoDecimal((decimal)Descuento));
                    TicketDTF.AgregaTotales(textoDescuento, Descuento);
                }
                if (dosificacionEspecial)
                    ticket.AddTotal("TOTAL FACTURA: Bs ", ticket.textoDecimal((decimal)subtotalespecial));
                else
                    ticket.AddTotal("TOTAL FACTURA: Bs ", ticket.textoDecimal((decimal)total));

                TicketDTF.AgregaTotales("TOTAL FACTURA: Bs ", total);
                // On the printed ticket the cash line appears only in normal mode and only when
                // Cambio is nonzero. The CreaTicket text gets the line whenever Efectivo is
                // nonzero.
                if (Efectivo != 0)
                {
                    if (!dosificacionEspecial)
                        if (Cambio != 0)
                            ticket.AddTotal("Efectivo: Bs ", ticket.textoDecimal((decimal)Efectivo));
                        else if (Cambio != 0)
                            ticket.AddTotal("Efectivo: Bs ", ticket.textoDecimal((decimal)subtotalespecial));
                    TicketDTF.AgregaTotales("Efectivo: Bs ", Efectivo);
                }

                if (Tarjeta != 0)
                {
                    if (!dosificacionEspecial)
                        ticket.AddTotal("Tarjeta: Bs ", ticket.textoDecimal((decimal)Tarjeta));
                    TicketDTF.AgregaTotales("Tarjeta: Bs ", Tarjeta);
                }

                if (CxC != 0)
                {
                    // Receivables are shown net of the discount when there is one; for example,
                    // CxC 80 with Descuento 10 prints 70.
                    if (Descuento != 0)
                    {
                        if (!dosificacionEspecial)
                            ticket.AddTotal("Cuentas por Cobrar: Bs ", ticket.textoDecimal((decimal)(CxC - Descuento)));
                        TicketDTF.AgregaTotales("Cuentas por Cobrar: Bs ", (CxC - Descuento));
                    }
                    else
                    {
                        if (!dosificacionEspecial)
                            ticket.AddTotal("Cuentas por Cobrar: Bs ", ticket.textoDecimal((decimal)CxC));
                        TicketDTF.AgregaTotales("Cuentas por Cobrar: Bs ", CxC);
                    }
                }

                if (Cambio != 0)
                {
                    if (!dosificacionEspecial)
                        ticket.AddTotal("CAMBIO: Bs ", ticket.textoDecimal((decimal)Cambio));
                    TicketDTF.AgregaTotales("CAMBIO: Bs ", Cambio);
                }

                // The printed amount in words follows the same value as the printed TOTAL FACTURA
                // line, converted from the double's string form. The CreaTicket version below
                // always uses total.
                if (dosificacionEspecial)
                    ticket.AddSumaryLine("SON: " + CommonClass.Numaletras.ToCardinal(subtotalespecial.ToString()).ToUpper());
                else
                    ticket.AddSumaryLine("SON: " + CommonClass.Numaletras.ToCardinal(total.ToString()).ToUpper());

                TicketDTF.LiteralImporte("SON: " + CommonClass.Numaletras.ToCardinal(total.ToString()).ToUpper());
                ticket.AddSumaryLine("----------------------------------------");
                TicketDTF.TextoIzquierda("----------------------------------------");
                // The control code and the emission deadline appear on the printed ticket only in
                // normal mode, but they always appear in the CreaTicket text.
                if (!dosificacionEspecial)
                    ticket.AddSumaryLine("CODIGO DE CONTROL: " + CodigoControl);
                TicketDTF.TextoIzquierda("CODIGO DE CONTROL: " + CodigoControl);
                if (!dosificacionEspecial)
                {
                    ticket.AddSumaryLine("FECHA LIMITE DE EMISION: " + Fecha_limite_Emision.ToShortDateString());
                    ticket.AddSumaryLine("");
                }

                TicketDTF.TextoIzquierda("FECHA LIMITE DE EMISION: " + Fecha_limite_Emision.ToShortDateString());
                TicketDTF.TextoIzquierda("");
                String nombreArchivoxml = @"c:\xmlpos\factura.xml";
                // Only the schema of dt is written here, because the row is added later, so
                // factura.xml describes the four columns and holds no data.
                dt.WriteXmlSchema(nombreArchivoxml);
                dtFacturaImprimir = dt;
                DataRow dr1;
                dr1 = dt.NewRow();
                // Everything accumulated in TicketDTF so far, from the header through the emission
                // deadline, becomes the detalle text.
                dr1["detalle"] = TicketDTF.ticket;
                PictureBox pictureBox1 = new PictureBox();
                // The QR image is re-encoded as JPEG into memory for the grafico column. Disposing
                // the Bitmap afterwards releases its hold on codigoqr.jpg, so the next invoice can
                // overwrite the file.
                pictureBox1.Image = new Bitmap(@"c:\xmlpos\codigoqr.jpg", false);
                MemoryStream ms = new MemoryStream();
                pictureBox1.Image.Save(ms, ImageFormat.Jpeg);
                dr1["grafico"] = ms.GetBuffer();
                pictureBox1.Image.Dispose();
                pictureBox1.Dispose();

                #region Datagrama para impresion
                // Clearing TicketDTF.ticket starts the next segment; the same copy-then-clear step
                // splits off pie1 and pie2 below.
                TicketDTF.ticket = "";
                if (!dosificacionEspecial)
                {
                    ticket.AddFooterLine("");
                    ticket.AddFooterLine("");
                    ticket.AddFooterLine("");
                    ticket.AddFooterLine("  \"ESTA FACTURA CONTRIBUYE AL DESARROLLO");
                    ticket.AddFooterLine("   DEL PAÍS, EL USO ILÍCITO DE ÉSTA SERÁ");
                    ticket.AddFooterLine("   SANCIONADO DE ACUERDO A LEY\"");
                    ticket.AddFooterLine("");
                    ticket.AddFooterLine(Leyenda);
                }

                TicketDTF.TextoIzquierda("");
                TicketDTF.TextoIzquierda("  \"ESTA FACTURA CONTRIBUYE AL DESARROLLO");
                TicketDTF.TextoIzquierda("   DEL PAÍS, EL USO ILÍCITO DE ÉSTA SERÁ");
                TicketDTF.TextoIzquierda("   SANCIONADO DE ACUERDO A LEY\"");
                TicketDTF.TextoIzquierda("");

                // The legal notice lines above, together with whatever ImpresionInicio adds for
                // the legend and the trailing blank line, make up pie1.
                TicketDTF.ImpresionInicio(Leyenda);
                TicketDTF.TextoIzquierda("");

                dr1["pie1"] = TicketDTF.ticket;
                TicketDTF.ticket = "";
                // The void banner is added after pie1 is taken, so in the CreaTicket text it lands
                // in pie2, ahead of the configured footer lines.
                if (Anulado)
                {
                    ticket.AddFooterLine("***  A  N  U  L  A  D  A  ***");
                    TicketDTF.TextoIzquierda("***  A  N  U  L  A  D  A  ***");
                }
                // The footer text set is chosen by FechaRegistro, and the ID_TEXTO of the first
                // returned row is used. An empty result throws on Rows[0] and reaches the catch
                // while dt still has no row.
                DataAccessLayer.DAL DFechaText = new DataAccessLayer.DAL("COI.FECHAS_TEXTO_PIE_FACTURA");
                DFechaText.AgregarParametro("@fecha", FechaRegistro);
                dtFechaTexto = DFechaText.RealizarConsulta(NuevaConexion.Cadena());
                DataAccessLayer.DAL DU = new DataAccessLayer.DAL("COI.LISTA_TEXTO_PIE_FACTURA");
                DU.AgregarParametro("@idTexto", Convert.ToInt32(dtFechaTexto.Rows[0]["ID_TEXTO"].ToString()));
                dtFechaConfig = DU.RealizarConsulta(NuevaConexion.Cadena());
                // Blank footer lines are skipped. Each remaining line is centered on the printed
                // ticket and also added to pie2.
                foreach (DataRow dr in dtFechaConfig.Rows)
                {
                    if (dr["TEXTO_LINEA"].ToString().Trim() != "")
                    {
                        ticket.AddFooterLine(ticket.centrarTexto(dr["TEXTO_LINEA"].ToString().Trim()));
                        TicketDTF.TextoCentro(dr["TEXTO_LINEA"].ToString().Trim());
                    }
                }


                dr1["pie2"] = TicketDTF.ticket;
                TicketDTF.ticket = "";
                // On PEDIDOS tickets in normal mode, the printed ticket gets two extra blank
                // lines. Paper is not cut for PEDIDOS either.
                if (PuntoVenta == "PEDIDOS")
                {
                    if (!dosificacionEspecial)
                    {
                        ticket.AddFooterLine("");
                        ticket.AddFooterLine("");
                    }
                    TicketDTF.AgregaSaltoLinea();
                    TicketDTF.AgregaSaltoLinea();
                }
                // The single row is added only after all three segments are filled, so a call that
                // completes returns exactly one row.
                dt.Rows.Add(dr1);
                dtFacturaImprimir = dt;

                // The printed ticket is sent only now, after the result row exists. A printing
                // failure therefore still leaves dt with its row for the catch to return.
                ticket.PrintTicket(ticket.NombreImpresora());
                
                TicketDTF.ticket = "";
                // Paper is cut for every point of sale except PEDIDOS.
                if (PuntoVenta != "PEDIDOS")
                    TicketDTF.CortaTicket();
                #endregion


                return dtFacturaImprimir;
            }
            catch (Exception error)
            {
                // The error is shown to the user and not rethrown. Callers learn of a failure only
                // from the returned table, which then has no row or no columns.
                MessageBox.Show(error.Message, "Mensaje al usuario");
                return dtFacturaImprimir;
            }
        }
    }
}
