/*
 * Builds and prints an SFE invoice whose detail lines carry a SIN unit code. It turns the invoice
 * DTO and the company, branch and print options into two parallel renderings that receive the same
 * content in the same order. The Ticket2 instance p collects header, item, total and footer lines
 * and is printed at the end unless the call is a reprint. The CreaTicket instance g accumulates
 * text in g.ticket, which is cut into three sections and returned with the QR image in a
 * FacturaImpresionDto. The totals block takes one of two layouts, chosen by whether any ICE amount
 * was summed, and any exception ends as a message box plus an error result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.IO;
using ThoughtWorks.QRCode.Codec;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using DataAccessLayer;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Newtonsoft.Json;
using static CommonClass.Funciones;
using iTextSharp.text.pdf;

namespace CommonClass
{
    public partial class Funciones
    {
        #region SFE
        /// <summary>
        /// Returns the three text sections and the QR bytes of the rendered invoice. pFuenteSize
        /// defaults to 8 and is stored for printing. pTipoEmision 1 selects the online-emission
        /// footer text, and any other value selects the offline one. A reprint (ReimprimirFactura)
        /// still builds and returns everything but skips the physical print and the cut.
        /// </summary>
        public static FacturaImpresionDto ImpresionFacturaSfeUnidadSin(FacturaConIceDto pfacturaDto, DatosEmpresaDto pDatosEmpresaDto, DatosSucursalDto pDatosSucursalDto, DatosComplementoImpresionDto pDatosComplementoImpresionDto, List<HomologacionUnidadDescripcionDto> pHomologacionUnidadDescripcionDtos, int pFuenteSize = 8, int pTipoEmision = 1)
        {
            // These two assignments write static state on UF before any rendering starts, so every
            // later call sees the values from the most recent invoice.
            UF.fuenteImpresion = pFuenteSize;

            // Glosamultiple is a bool, so the stored text is "True" or "False".
            UF.glosamultiple = pDatosComplementoImpresionDto.Glosamultiple.ToString();

            DateTime fechaemision = pfacturaDto.cabecera.fechaEmision;
            FacturaImpresionDto rpt = new FacturaImpresionDto();
            DataTable ditabla = new DataTable();

            try
            {
                DataTable tabla2 = null, tabla3 = null;
                ConexionBDCOI cn = new ConexionBDCOI();
                // This table gets exactly one row. Its four columns hold the header-to-totals
                // text, the QR JPEG bytes, the legend footer and the cashier and terminal footer.
                DataTable tabla = new DataTable("dtdetalle");

                DataColumn cp = new DataColumn("detalle", typeof(string));
                tabla.Columns.Add(cp);
                // The column type is a byte array so the JPEG bytes of the QR image can be stored
                // directly in the row.
                tabla.Columns.Add("grafico", System.Type.GetType("System.Byte[]"));
                tabla.Columns.Add("pie1", typeof(string));
                tabla.Columns.Add("pie2", typeof(string));
                // The QR image and the table schema are both written under c:\xmlpos later on, so
                // the folder has to exist before those steps.
                if (!Directory.Exists("c:\\xmlpos"))
                {
                    Directory.CreateDirectory("c:\\xmlpos");
                }

                bool TipoImpresora = true;
                // The registry text is parsed as an integer and then as a bool, so any nonzero
                // number yields true. A value that is not numeric throws and lands in the catch
                // block.
                TipoImpresora = Convert.ToBoolean(Convert.ToInt32(leerRegedit("TipoImpresora")));



                // p is marked as an SFE ticket before any lines are added to it. Every header,
                // item, total and footer line below is fed to both p and g, so a change to one
                // rendering usually needs the same change to the other.
                Ticket2 p = new Ticket2();
                p.SfeActivo = true;
                CreaTicket g = new CreaTicket(true, "");
                // The cash drawer opens for every payment method code except 2, and it opens
                // before any invoice line is produced.
                if (Convert.ToInt32(pfacturaDto.cabecera.codigoMetodoPago) != 2)
                    g.AbreCajon();

                #region ENCABEZADO

                #region EMPRESA
                // This is an exact, case-sensitive string match. When the print name equals the
                // company name, the invoice is headed as Casa Matriz with the company's own
                // address. Any difference switches to the "FACTURA POR TERCEROS" layout below.
                if (pDatosComplementoImpresionDto.NombreEmpresa == pDatosEmpresaDto.Nombre)
                {
                    p.AddHeaderLine(pDatosEmpresaDto.Nombre.Trim(), true);
                    p.AddHeaderLine("Casa Matriz", true);
                    p.AddHeaderLine(pDatosEmpresaDto.Direccion, false);
                    if (!String.IsNullOrWhiteSpace(pDatosEmpresaDto.Telefono) && pDatosEmpresaDto.Telefono.Trim() != "0") p.AddHeaderLine("Telef. " + pDatosEmpresaDto.Telefono, true);
                    p.AddHeaderLine(pDatosEmpresaDto.Ciudad.Trim() + " - Bolivia", true);
                    // A SucursalII of 0 means the branch lines are left out, and the header shows
                    // only the head-office data.
                    if (pDatosSucursalDto.SucursalII != 0)
                    {
                        p.AddHeaderLine("Sucursal " + pDatosSucursalDto.SucursalII, true);
                        p.AddHeaderLine(pDatosSucursalDto.Direccion.Trim(), true);
                        if (!String.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0") p.AddHeaderLine("Telef. " + pDatosSucursalDto.Telefono.Trim(), true);
                        p.AddHeaderLine(pDatosSucursalDto.Ciudad.Trim() + " - Bolivia", true);
                    }
                    p.AddHeaderLine("FACTURA", true);
                    p.AddHeaderLine("CON DERECHO A CREDITO FISCAL", true);
                    p.AddHeaderLine("----------------------------------------", true);

                    g.TextoCentro(pDatosEmpresaDto.Nombre.Trim());
                    g.TextoCentro("Casa Matriz");
                    g.LiteralImporte(p.centrarTexto(pDatosEmpresaDto.Direccion.Trim()));
                    if (!String.IsNullOrWhiteSpace(pDatosEmpresaDto.Telefono) && pDatosEmpresaDto.Telefono.Trim() != "0") g.TextoCentro("Telef. " + pDatosEmpresaDto.Telefono.Trim());
                    g.TextoCentro(pDatosEmpresaDto.Ciudad + " - Bolivia");
                    if (pDatosSucursalDto.SucursalII != 0)
                    {
                        g.TextoCentro("Sucursal " + pDatosSucursalDto.SucursalII);
                        g.TextoCentro(p.centrarTexto(pDatosSucursalDto.Direccion.Trim()));
                        if (!String.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0") g.TextoCentro("Telef. " + pDatosSucursalDto.Telefono.Trim());
                        g.TextoCentro(pDatosSucursalDto.Ciudad.Trim() + " - Bolivia");
                    }
                    g.TextoCentro("FACTURA");
                    g.TextoCentro("(CON DERECHO A CREDITO FISCAL)");
                    g.TextoCentro("----------------------------------------");
                }
                else
                {
                    // In the third-party layout the printed name comes from the print options, and
                    // the address always comes from the branch DTO. A SucursalII of 0 labels that
                    // address Casa Matriz instead of Sucursal.
                    p.AddHeaderLine(pDatosEmpresaDto.Nombre.Trim(), true);
                    p.AddHeaderLine("FACTURA POR TERCEROS", true);
                    p.AddHeaderLine("----------------------------------------", true);
                    p.AddHeaderLine(pDatosComplementoImpresionDto.NombreEmpresa, true);

                    if (pDatosSucursalDto.SucursalII != 0)
                    {
                        p.AddHeaderLine("Sucursal " + pDatosSucursalDto.SucursalII, true);
                        p.AddHeaderLine(pDatosSucursalDto.Direccion.Trim(), false);
                        if (!String.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0") p.AddHeaderLine("Telef. " + pDatosSucursalDto.Telefono.Trim(), true);
                        p.AddHeaderLine(ciudadSucursal + " - Bolivia", true);
                    }
                    else
                    {
                        p.AddHeaderLine("Casa Matriz", true);
                        p.AddHeaderLine(pDatosSucursalDto.Direccion.Trim(), false);
                        if (!String.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0") p.AddHeaderLine("Telef. " + pDatosSucursalDto.Telefono.Trim(), true);
                        p.AddHeaderLine(ciudadSucursal + " - Bolivia", true);
                    }

                    p.AddHeaderLine("----------------------------------------", true);

                    g.TextoCentro(pDatosEmpresaDto.Nombre.Trim());
                    g.TextoCentro("FACTURA POR TERCEROS");
                    g.TextoCentro("----------------------------------------");
                    g.TextoCentro(pDatosComplementoImpresionDto.NombreEmpresa);
                    if (pDatosSucursalDto.SucursalII != 0)
                    {
                        g.TextoCentro("Sucursal " + pDatosSucursalDto.SucursalII);
                        g.TextoCentro(p.centrarTexto(pDatosSucursalDto.Direccion.Trim()));
                        if (!String.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0") g.TextoCentro("Telef. " + pDatosSucursalDto.Telefono.Trim());
                        g.TextoCentro(ciudadSucursal + " - Bolivia");
                    }
                    else
                    {
                        g.TextoCentro("Casa Matriz");
                        g.TextoCentro(p.centrarTexto(pDatosSucursalDto.Direccion.Trim()));
                        if (!String.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0") g.TextoCentro("Telef. " + pDatosSucursalDto.Telefono.Trim());
                        g.TextoCentro(ciudadSucursal + " - Bolivia");
                    }

                    g.TextoCentro("----------------------------------------");

                }

                #endregion
                #region RESTO
                // Issuer NIT, invoice number and CUF are shared by both header layouts. The CUF is
                // also part of the QR parameters further down.
                p.AddHeaderLine("N.I.T. " + pfacturaDto.cabecera.nitEmisor.ToString(), true);
                p.AddHeaderLine("FACTURA No: " + pfacturaDto.cabecera.numeroFactura.ToString(), true);
                p.AddHeaderLine("COD. AUTORIZACION: " + pfacturaDto.cabecera.cuf.Trim(), false);
                p.AddHeaderLine("----------------------------------------", true);
                // ImprimeHora decides whether the issue time is printed after the date.
                if (pDatosComplementoImpresionDto.ImprimeHora)
                    p.AddSubHeaderLine("Fecha    : " + pfacturaDto.cabecera.fechaEmision.ToShortDateString() + " " + pfacturaDto.cabecera.fechaEmision.ToLongTimeString());
                else
                    p.AddSubHeaderLine("Fecha    : " + pfacturaDto.cabecera.fechaEmision.ToShortDateString());
                // The complement of the identity document is appended after a space. The line
                // still ends with that space when the complement is empty.
                p.AddSubHeaderLine("NIT/CI/CEX: " + pfacturaDto.cabecera.numeroDocumento + " " + pDatosComplementoImpresionDto.ComplementoCI);
                p.AddSubHeaderLine("Nombre/Razon Social: " + pfacturaDto.cabecera.nombreRazonSocial);
                p.AddSubHeaderLine("Codigo Cliente: " + pfacturaDto.cabecera.codigoCliente);

                g.TextoCentro("N.I.T. " + pfacturaDto.cabecera.nitEmisor.ToString());
                g.TextoCentro("FACTURA No: " + pfacturaDto.cabecera.numeroFactura.ToString());
                g.ImpresionInicio("COD. AUTORIZACION: " + pfacturaDto.cabecera.cuf.Trim());
                g.TextoCentro("----------------------------------------");
                if (pDatosComplementoImpresionDto.ImprimeHora) g.TextoIzquierda("Fecha    : " + pfacturaDto.cabecera.fechaEmision.ToShortDateString() + " " + pfacturaDto.cabecera.fechaEmision.ToLongTimeString());
                else g.TextoIzquierda("Fecha    : " + pfacturaDto.cabecera.fechaEmision.ToShortDateString());
                g.LiteralImporte("NIT/CI/CEX: " + pfacturaDto.cabecera.numeroDocumento + " " + pDatosComplementoImpresionDto.ComplementoCI);
                g.LiteralImporte("Nombre/Razon Social: " + pfacturaDto.cabecera.nombreRazonSocial);
                g.LiteralImporte("Codigo Cliente: " + pfacturaDto.cabecera.codigoCliente);

                // The cancellation stamp uses DateTime.Now, so it shows the moment of printing,
                // not a stored cancellation date.
                if (pDatosComplementoImpresionDto.Anulado)
                {
                    DateTime fechaHoy = DateTime.Now;
                    p.AddSubHeaderLine("----------------------------------------");
                    p.AddSubHeaderLine("     ***  A  N  U  L  A  D  A  ***");
                    p.AddSubHeaderLine("fecha Anulacion:" + fechaHoy.ToShortDateString() + " - " + fechaHoy.ToLongTimeString());
                    p.AddSubHeaderLine("=----------------------------------------");
                    g.LiteralImporte("----------------------------------------");
                    g.LiteralImporte("     ***  A  N  U  L  A  D  A  ***");
                    g.LiteralImporte("fecha Anulacion:" + fechaHoy.ToShortDateString() + " - " + fechaHoy.ToLongTimeString());
                    g.LiteralImporte("=----------------------------------------");
                }

                // The copy banner is independent of the cancellation banner, so a voided copy
                // prints both blocks.
                if (pDatosComplementoImpresionDto.Copia)
                {
                    p.AddSubHeaderLine("----------------------------------------");
                    p.AddSubHeaderLine("     ***    C  O  P  I  A       ***");
                    p.AddSubHeaderLine("=----------------------------------------");
                    g.LiteralImporte("----------------------------------------");
                    g.LiteralImporte("     ***    C  O  P  I  A       ***");
                    g.LiteralImporte("=----------------------------------------");
                }

                p.AddSubHeaderLine("----------------------------------------");
                g.LiteralImporte("----------------------------------------");

                #endregion RESTO

                #endregion

                #region DETALLE

                // The three totals are built up line by line. swtotal is the gross amount before
                // line discounts, swdscto is the sum of line discounts, and sBruto is the ICE sum
                // that decides which totals layout is used.
                double swtotal;
                double swdscto;
                double sBruto;
                swtotal = 0;
                swdscto = 0;
                sBruto = 0;
                // Prints the column heading for the SFE item lines on g before the first item.
                g.EncabezadoVentaSfe();
                bool glosamultiple = pDatosComplementoImpresionDto.Glosamultiple;
                foreach (Sfe_FacturaIceDetalleDto Fila in pfacturaDto.detalle)
                {
                    int largo = Fila.descripcion.ToString().Trim().Length;
                    string dato = "";
                    // The specific ICE amount is converted only for p's ICE column. The g item
                    // call below receives no ICE figure.
                    decimal montoIceEspecifico = System.Convert.ToDecimal(Fila.montoIceEspecifico);

                    // Maps the line's numeric unit code to its display text through the
                    // homologation list. If no entry matches, First throws, and the whole invoice
                    // ends in the catch block with that message.
                    string unidadsin = pHomologacionUnidadDescripcionDtos.Where(x => x.UnidadIdSin == Convert.ToInt32(Fila.unidadMedida)).ToList().First().Descripcion;


                    // Descriptions longer than 23 characters after trimming are cut to their first
                    // 23 trimmed characters to fit the item column.
                    if (Fila.descripcion.Trim().Length > 23)
                        dato = Fila.descripcion.ToString().Trim().Substring(0, 23);
                    else
                        dato = Fila.descripcion.ToString();

                    // p's item row carries the quantity, code, shortened description, unit price,
                    // discount, specific ICE, subtotal and unit text. The multiple-gloss flag is
                    // passed along with them.
                    p.AddItemSfe(p.textoDecimal(Fila.cantidad),
                          Fila.codigoProducto.Trim(),
                          dato,
                          p.textoDecimal(Fila.precioUnitario),
                          p.textoDecimal(Fila.montoDescuento),
                          p.textoDecimal(montoIceEspecifico),
                          p.textoDecimal(Fila.subTotal),
                          unidadsin,
                          pDatosComplementoImpresionDto.Glosamultiple);

                    g.AgregaArticuloSinIceSfe(p.textoDecimal(Fila.cantidad),
                          Fila.codigoProducto.Trim(),
                          dato,
                          p.textoDecimal(Fila.precioUnitario),
                          p.textoDecimal(Fila.montoDescuento),
                          p.textoDecimal(Fila.subTotal),
                          unidadsin,
                          pDatosComplementoImpresionDto.Glosamultiple);

                    // Adding the discount back gives the pre-discount line amount. Example: lines
                    // with subtotal 90 and discount 10, and subtotal 50 and discount 0, give
                    // swtotal 150 and swdscto 10.
                    swtotal += (double)(Fila.subTotal + Fila.montoDescuento);
                    swdscto += (double)(Fila.montoDescuento);
                    // Lines with a nonzero specific rate add their specific ICE amount. All other
                    // lines, including those with a null rate, add the percentage ICE amount.
                    if (Fila.alicuotaEspecifica != null && Fila.alicuotaEspecifica != 0)
                        sBruto += Convert.ToDouble(Fila.montoIceEspecifico);
                    else
                        sBruto += Convert.ToDouble(Fila.montoIcePorcentual);

                }

                g.LiteralImporte("----------------------------------------");
                double sTotal;
                // Both branches give swtotal minus swdscto, since subtracting 0 leaves swtotal
                // unchanged. In the example above, sTotal is 150 - 10 = 140.
                if (swdscto != 0)
                    sTotal = swtotal - swdscto;
                else
                    sTotal = swtotal;


                // The QR content is the verification URL from the print options with the issuer
                // NIT, trimmed CUF and invoice number appended as query parameters, plus a fixed
                // t=1.
                string qrParametros = pDatosComplementoImpresionDto.UrlParaQr + "?nit=" + pfacturaDto.cabecera.nitEmisor + "&cuf=" + pfacturaDto.cabecera.cuf.Trim() + "&numero=" + pfacturaDto.cabecera.numeroFactura + "&t=1";

                // Each double is turned back into text and parsed as a currency-style decimal,
                // then formatted with exactly two decimals. These strings feed the g lines that
                // print the ICE total and the non-ICE totals.
                string sreltotal = string.Format("{0:0.00}", decimal.Parse(swtotal.ToString(), System.Globalization.NumberStyles.Currency));
                string sRealtotalDcto = string.Format("{0:0.00}", decimal.Parse(sTotal.ToString(), System.Globalization.NumberStyles.Currency));
                string sRealtotalDcto2 = string.Format("{0:0.00}", decimal.Parse(swdscto.ToString(), System.Globalization.NumberStyles.Currency));
                string sRealtotalICE = string.Format("{0:0.00}", decimal.Parse(sBruto.ToString(), System.Globalization.NumberStyles.Currency));

                // A nonzero ICE sum selects the layout with an ICE line. In that layout the fiscal
                // credit base excludes the ICE.
                if (sBruto != 0)
                {
                    double sNeto = 0;


                    if (swdscto != 0)
                    {
                        sTotal = System.Math.Round(swtotal - swdscto, 2);
                        // Net is the discounted total minus ICE, rounded to cents. Example: sTotal
                        // 140 and sBruto 12.5 give sNeto 127.5.
                        sNeto = System.Math.Round(sTotal - sBruto, 2);
                    }
                    else
                    {
                        sTotal = System.Math.Round(swtotal, 2);
                        sNeto = System.Math.Round(sTotal - sBruto, 2);
                    }
                    // The QR image must be generated in c:\xmlpos before it is read back from
                    // codigoqr.jpg in that folder on the next line.
                    generaQR(qrParametros, 2, 15, "c:\\xmlpos\\");

                    // The file is read into a byte array first, so the image given to p is built
                    // from memory rather than from the open file.
                    p.HeaderImage = Image.FromStream(new MemoryStream(File.ReadAllBytes("C:\\xmlpos\\codigoqr.jpg")));
                    p.AddTotal("                  SUBTOTAL: Bs ", p.textoDecimal((decimal)swtotal - (decimal)swdscto));
                    g.LiteralImporte("                  SUBTOTAL: Bs " + (swtotal - swdscto).ToString().PadLeft(9));
                    if (pDatosComplementoImpresionDto.DescuentoAdicional != 0)
                    {
                        string linea = "              (-)Descuento: Bs ";

                        // The label literal is 31 characters long, so it is always cut to 27. In
                        // this branch the trailing " Bs " is dropped before the amount is
                        // appended.
                        if (linea.Length > 27)
                        {
                            linea = linea.Substring(0, 27);
                        }
                        p.AddTotal(linea, p.textoDecimal(pDatosComplementoImpresionDto.DescuentoAdicional));
                        g.LiteralImporte(linea + pDatosComplementoImpresionDto.DescuentoAdicional.ToString().PadLeft(9));
                    }


                    // TOTAL and MONTO A PAGAR both subtract the additional discount from the
                    // discounted subtotal. Example: 140 - 5 gives 135 on both lines.
                    p.AddTotal("                      TOTAL Bs ", p.textoDecimal((decimal)swtotal - (decimal)swdscto - pDatosComplementoImpresionDto.DescuentoAdicional));
                    g.AgregaTotales("                      TOTAL Bs ", (double)(((double)swtotal - (double)swdscto - (double)pDatosComplementoImpresionDto.DescuentoAdicional)));


                    // The ICE line shows sBruto as a deduction, but the amount to pay on the
                    // following lines does not subtract it.
                    p.AddTotal("    (-)TOTAL ICE ESPECÍFICO Bs ", p.textoDecimal((decimal)sBruto));
                    g.LiteralImporte("    (-)TOTAL ICE ESPECÍFICO Bs " + sRealtotalICE.PadLeft(9));


                    p.AddTotal("              MONTO A PAGAR bs ", p.textoDecimal((decimal)swtotal - (decimal)swdscto - pDatosComplementoImpresionDto.DescuentoAdicional));
                    g.LiteralImporte("              MONTO A PAGAR bs " + ((decimal)swtotal - (decimal)swdscto - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));

                    string str1 = string.Format("{0:0.00}", decimal.Parse(sNeto.ToString(), System.Globalization.NumberStyles.Currency));
                    // The fiscal credit base is net of ICE and of the additional discount.
                    // Example: 127.5 - 5 gives 122.5.
                    p.AddTotal("   IMPORTE BASE CRÉDITO FISCAL ", p.textoDecimal((decimal)sNeto - pDatosComplementoImpresionDto.DescuentoAdicional));
                    g.LiteralImporte("   IMPORTE BASE CRÉDITO FISCAL " + (Convert.ToDecimal(str1) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));
                }
                else
                {
                    // Without ICE the layout has the same structure, but every total after
                    // SUBTOTAL is sTotal minus the additional discount. So TOTAL, MONTO A PAGAR
                    // and the fiscal credit base print the same figure.
                    generaQR(qrParametros, 2, 15, "c:\\xmlpos\\");


                    p.HeaderImage = Image.FromStream(new MemoryStream(File.ReadAllBytes("C:\\xmlpos\\codigoqr.jpg")));
                    p.AddTotal("                  SUBTOTAL: Bs ", p.textoDecimal((decimal)sTotal));
                    g.LiteralImporte("                  SUBTOTAL: Bs " + sTotal.ToString().PadLeft(9));
                    if (pDatosComplementoImpresionDto.DescuentoAdicional != 0)
                    {
                        string linea = "              (-)Descuento: Bs ";
                        p.AddTotal(linea, p.textoDecimal(pDatosComplementoImpresionDto.DescuentoAdicional));
                        g.LiteralImporte(linea + pDatosComplementoImpresionDto.DescuentoAdicional.ToString().PadLeft(9));
                    }

                    p.AddTotal("                      TOTAL Bs ", p.textoDecimal((decimal)sTotal - pDatosComplementoImpresionDto.DescuentoAdicional));
                    // On g the total comes from the two-decimal string sRealtotalDcto, while p's
                    // figure is computed from sTotal directly.
                    g.LiteralImporte("                      TOTAL Bs " + (Convert.ToDecimal(sRealtotalDcto) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));

                    p.AddTotal("              MONTO A PAGAR bs ", p.textoDecimal((decimal)sTotal - pDatosComplementoImpresionDto.DescuentoAdicional));
                    g.LiteralImporte("              MONTO A PAGAR Bs " + (Convert.ToDecimal(sRealtotalDcto) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));


                    p.AddTotal("IMPORTE BASE CRÉDITO FISCAL Bs ", p.textoDecimal((decimal)sTotal - pDatosComplementoImpresionDto.DescuentoAdicional));
                    g.LiteralImporte("IMPORTE BASE CRÉDITO FISCAL Bs " + (Convert.ToDecimal(sRealtotalDcto) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));
                }


                // The amount in words uses the total after line discounts minus the additional
                // discount, so the words match the amount to pay.
                p.AddSumaryLine("SON: " + Numaletras.ToCardinal(((decimal)sTotal - pDatosComplementoImpresionDto.DescuentoAdicional).ToString()).ToUpper());
                g.LiteralImporte("SON: " + Numaletras.ToCardinal(((decimal)sTotal - pDatosComplementoImpresionDto.DescuentoAdicional).ToString()).ToUpper());
                p.AddSumaryLine("----------------------------------------");
                g.TextoIzquierda("----------------------------------------");
                // Only the table's schema is written to factura.xml, and it is rewritten on every
                // call. The row data is not part of that file.
                string direccionXml = "c:\\xmlpos\\factura.xml";
                tabla.WriteXmlSchema(direccionXml);
                ditabla = tabla;

                // The g text gathered so far, from the header through the amount in words, becomes
                // the detalle column.
                DataRow fila = tabla.NewRow();
                fila["detalle"] = g.ticket;
                PictureBox picqr = new PictureBox();
                // The QR file is opened as a Bitmap, re-encoded as JPEG into a memory stream, and
                // then disposed together with the PictureBox. Disposing releases the file handle
                // that the Bitmap holds on codigoqr.jpg.
                picqr.Image = new Bitmap("c:\\xmlpos\\codigoqr.jpg", false);
                MemoryStream imgstream = new MemoryStream();
                picqr.Image.Save(imgstream, ImageFormat.Jpeg);
                picqr.Image.Dispose();
                picqr.Dispose();
                fila["grafico"] = imgstream.GetBuffer();
                // g.ticket is cleared after each section is copied into the row. This keeps
                // detalle, pie1 and pie2 free of each other's text, so the copy-then-clear order
                // must be kept.
                g.ticket = "";




                p.AddFooterLine("");

                p.AddFooterLine("");
                p.AddFooterLine("");



                p.AddFooterLine("  \"Esta factura contribuye al desarrollo");
                p.AddFooterLine("   del país, el uso ilícito será");
                p.AddFooterLine("   sancionado penalmente ");
                p.AddFooterLine("   de acuerdo a Ley\"");
                p.AddFooterLine("");
                p.AddFooterLine(pfacturaDto.cabecera.leyenda);
                p.AddFooterLine("");
                // pTipoEmision 1 prints the online-emission statement, and any other value prints
                // the offline one, which points to the tax authority's site.
                if (pTipoEmision == 1)
                    p.AddFooterLine("\"Este documento es una impresión de un Documento Digital emitido en una Modalidad de Facturación en Línea\"");
                else
                    p.AddFooterLine("\"“Este documento es la Representación Gráfica de un Documento Fiscal Digital emitido fuera de línea, verifique su envío con su proveedor o en la página web www.impuestos.gob.bo\"");


                g.TextoIzquierda("");
                g.TextoIzquierda("  \"Esta factura contribuye al desarrollo");
                g.TextoIzquierda("   del país, el uso ilícito será");
                g.TextoIzquierda("   sancionado penalmente ");
                g.TextoIzquierda("   de acuerdo a Ley\"");
                g.TextoIzquierda("");
                // Both the invoice legend and the emission statement go through ImpresionInicio on
                // g rather than TextoIzquierda.
                g.ImpresionInicio(pfacturaDto.cabecera.leyenda);
                g.TextoIzquierda("");
                if (pTipoEmision == 1)
                    g.ImpresionInicio("\"Este documento es una impresión de un Documento Digital emitido en una Modalidad de Facturación en Línea\"");
                else
                    g.ImpresionInicio("\"“Este documento es la Representación Gráfica de un Documento Fiscal Digital emitido fuera de línea, verifique su envío con su proveedor o en la página web www.impuestos.gob.bo\"");

                // pie1 holds the legal text, the invoice legend and the emission statement.
                fila["pie1"] = g.ticket;
                g.ticket = "";



                // The voided stamp is printed again here, below the legend and above the cashier
                // line.
                if (pDatosComplementoImpresionDto.Anulado)
                {
                    p.AddFooterLine("***  A  N  U  L  A  D  A  ***");
                    g.TextoIzquierda("***  A  N  U  L  A  D  A  ***");
                }
                p.AddFooterLine("");
                p.AddFooterLine("Cajero: " + pfacturaDto.cabecera.usuario);
                p.AddFooterLine("");
                p.AddFooterLine("----------------------------------------");
                // p pads the order label with six leading spaces and g with one, so the two
                // renderings differ slightly on this line.
                p.AddFooterLine("      Pedido: " + pDatosComplementoImpresionDto.Comanda);
                p.AddFooterLine("----------------------------------------");
                p.AddFooterLine("");
                g.LiteralImporte("");
                g.LiteralImporte("Cajero: " + pfacturaDto.cabecera.usuario);
                g.LiteralImporte("");
                g.LiteralImporte("----------------------------------------");
                g.LiteralImporte(" Pedido: " + pDatosComplementoImpresionDto.Comanda);
                g.LiteralImporte("----------------------------------------");
                g.LiteralImporte("");
                // The terminal line is the last text captured into pie2.
                p.AddFooterLine(p.centrarTexto("Terminal: " + pDatosComplementoImpresionDto.PuntoVenta));
                g.TextoCentro("Terminal: " + pDatosComplementoImpresionDto.PuntoVenta);
                fila["pie2"] = g.ticket;
                g.ticket = "";

                // For the PEDIDOS terminal two blank lines are added to both renderings. On g they
                // come after pie2 was captured, so they do not appear in the returned text.
                if (pDatosComplementoImpresionDto.PuntoVenta == "PEDIDOS")
                {
                    p.AddFooterLine("");
                    p.AddFooterLine("");
                    g.AgregaSaltoLinea();
                    g.AgregaSaltoLinea();
                }

                tabla.Rows.Add(fila);

                ditabla = tabla;
                // A reprint skips the physical print, but the row and the returned sections are
                // still produced.
                if (!pDatosComplementoImpresionDto.ReimprimirFactura)
                    p.PrintTicket(p.NombreImpresora());

                g.ticket = ""; ;
                // The paper cut is skipped both for the PEDIDOS terminal and for reprints.
                if (pDatosComplementoImpresionDto.PuntoVenta != "PEDIDOS" && !pDatosComplementoImpresionDto.ReimprimirFactura)
                    g.CortaTicket();


                // The table holds one row, so this loop fills the result once. The QR bytes come
                // from the same memory stream that was stored in the grafico column.
                FacturaImpresionDto factura = new FacturaImpresionDto();
                foreach (DataRow dr in ditabla.Rows)
                {
                    factura.Cabecera = dr["detalle"].ToString();
                    factura.Pie1 = dr["pie1"].ToString();
                    factura.Pie2 = dr["pie2"].ToString();

                    factura.Grafico = imgstream.GetBuffer();

                }

                #endregion

                return factura;
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing unit mapping, an unreadable QR file or a print
                // error, is shown to the user. It is then returned as a result whose Cabecera
                // holds the error message, with empty footers and no image.
                MessageBox.Show(ex.Message, "Mensaje al usuario");
                FacturaImpresionDto factura = new FacturaImpresionDto();
                factura.Cabecera = ex.Message;
                factura.Pie1 = "";
                factura.Pie2 = "";
                factura.Grafico = null;

                return factura;
            }
        }

        #endregion
    }
}
