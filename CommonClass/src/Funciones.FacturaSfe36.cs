/*
 * Builds the printed form of an invoice that may carry ICE amounts, sending each line to two
 * ticket builders side by side. Ticket2_36 collects header, item, total and footer lines and
 * prints them itself. CreaTicket36 builds its ticket string, which is captured in three pieces.
 * The pieces are the header through the amount in words, the legal legend and emission note, and
 * the cashier, order and terminal block. They go into a one-row DataTable with a JPEG of the
 * verification QR code and come back as a FacturaImpresionDto. Files go under c:\xmlpos, and any
 * exception is shown to the user and returned as the Cabecera text.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using Microsoft.Win32;
using System.Drawing.Printing;
using ThoughtWorks.QRCode.Codec;
using System.Xml.Serialization;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using CommonClass;
using System.Linq;

namespace CommonClass
{
    public partial class Funciones
    {  
        #region Factura SFE
        /// <summary>
        /// Returns the three text segments and the QR image of one invoice. pTipoEmision 1 selects
        /// the online-emission note and any other value the offline one. CopiaDigital true skips
        /// opening the cash drawer, physical printing and the paper cut, but still builds and
        /// returns the text and image. pFuenteSize and the multiple-gloss flag are stored on UF
        /// before any output is built, and they stay set after this call returns.
        /// </summary>
        public static FacturaImpresionDto ImpresionFactura36_sfe(FacturaConIceDto pfacturaDto, DatosEmpresaDto pDatosEmpresaDto, DatosSucursalDto pDatosSucursalDto, DatosComplementoImpresionDto pDatosComplementoImpresionDto, List<HomologacionUnidadDescripcionDto> pHomologacionUnidadDescripcionDtos,List<ObtenerUnidadesConProductoDto> _ObtenerUnidadesConProductoDtos, int pFuenteSize = 8, int pTipoEmision=1, bool CopiaDigital = false)
        {
            UF.fuenteImpresion = pFuenteSize;
            UF.glosamultiple = pDatosComplementoImpresionDto.Glosamultiple.ToString();

            DateTime fecha = pfacturaDto.cabecera.fechaEmision;
            FacturaImpresionDto factura = new FacturaImpresionDto();

            DataTable dttransac = new DataTable();

            try
            {
                DataTable dtequivale = null;
                DataTable dtcosto = null;
                ConexionBDCOI cnn = new ConexionBDCOI();;
                DataRow filainsertada;

                //Creo la tabla reporte
                DataTable dtdetalle = new DataTable("dtdetalle");
                // Each of the four columns receives one part of the result: detalle, pie1 and pie2
                // hold successive snapshots of Ticket36.ticket, and grafico holds the JPEG bytes
                // of the QR code.
                DataColumn column = new DataColumn("detalle", typeof(System.String));
                dtdetalle.Columns.Add(column);
                dtdetalle.Columns.Add("grafico", System.Type.GetType("System.Byte[]"));
                dtdetalle.Columns.Add("pie1", typeof(System.String));
                dtdetalle.Columns.Add("pie2", typeof(System.String));

                // The QR image and the schema file are both written to this folder later, so it
                // must exist before generaQR or WriteXmlSchema run.
                if (!Directory.Exists(@"c:\xmlpos"))
                {
                    Directory.CreateDirectory(@"c:\xmlpos");
                }

                bool tipoImpresora = true;
                tipoImpresora = Convert.ToBoolean(Convert.ToInt32(leerRegedit("TipoImpresora")));

                // Every piece of content below is sent to both builders. Ticket is the one that
                // goes to the printer. Ticket36 is the one whose accumulated text is snapshotted
                // into the returned strings.
                Ticket2_36 Ticket = new Ticket2_36();
                Ticket.SfeActivo = true;
                CreaTicket36 Ticket36 = new CreaTicket36(true);

                // The drawer opens only for a real print (not CopiaDigital) and when
                // codigoMetodoPago is not 2. The conversion throws on a non-numeric code, and the
                // catch then returns the error text.
                if (!CopiaDigital && !(Convert.ToInt32(pfacturaDto.cabecera.codigoMetodoPago) == 2))
                    Ticket36.AbreCajon();

                // If the company name in the print data matches the company record, the header
                // shows the company's own head office and optional branch. Otherwise it is printed
                // as a third-party invoice under the company name named in the print data.
                if (pDatosComplementoImpresionDto.NombreEmpresa == pDatosEmpresaDto.Nombre)
                {
                    Ticket.AddHeaderLine(pDatosEmpresaDto.Nombre.Trim(), true);
                    Ticket.AddHeaderLine("Casa Matriz", true);
                    Ticket36.TextoCentro(pDatosEmpresaDto.Nombre.Trim());
                    Ticket36.TextoCentro("Casa Matriz");

                    Ticket.AddHeaderLine(pDatosEmpresaDto.Direccion, false);
                    Ticket36.LiteralImporte(Ticket.centrarTexto(pDatosEmpresaDto.Direccion.Trim()));
                    // A phone line is added only when the number is not blank and not the literal
                    // "0". The same check repeats for every branch phone below.
                    if (!string.IsNullOrWhiteSpace(pDatosEmpresaDto.Telefono) && pDatosEmpresaDto.Telefono.Trim() != "0") { Ticket36.TextoCentro("Telef. " + pDatosEmpresaDto.Telefono.Trim()); Ticket.AddHeaderLine("Telef. " + pDatosEmpresaDto.Telefono, true); }

                    Ticket36.TextoCentro(pDatosEmpresaDto.Ciudad + " - Bolivia");
                    Ticket.AddHeaderLine(pDatosEmpresaDto.Ciudad.Trim() + " - Bolivia", true);

                    // A SucursalII of 0 means no branch block. Any other value adds the branch
                    // number, address, phone and city after the head-office lines.
                    if (pDatosSucursalDto.SucursalII != 0)
                    {
                        
                        Ticket.AddHeaderLine("Sucursal " + pDatosSucursalDto.SucursalII, true);
                        Ticket36.TextoCentro("Sucursal " + pDatosSucursalDto.SucursalII);
                        Ticket.AddHeaderLine(pDatosSucursalDto.Direccion.Trim(), true);
                        Ticket36.LiteralImporte(Ticket.centrarTexto(pDatosSucursalDto.Direccion.Trim()));

                        if (!string.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0") { Ticket36.TextoCentro("Telef. " + pDatosSucursalDto.Telefono.Trim()); Ticket.AddHeaderLine("Telef. " + pDatosSucursalDto.Telefono.Trim(), true);  }

                        Ticket36.TextoCentro(pDatosSucursalDto.Ciudad.Trim() + " - Bolivia");
                        Ticket.AddHeaderLine(pDatosSucursalDto.Ciudad.Trim() + " - Bolivia", true);
                    }

                    Ticket.AddHeaderLine("FACTURA", true);
                    Ticket.AddHeaderLine("CON DERECHO A CREDITO FISCAL", true);
                    Ticket.AddHeaderLine("------------------------------------", true);

                    Ticket36.TextoCentro("FACTURA");
                    Ticket36.TextoCentro("(CON DERECHO A CREDITO FISCAL)");
                    Ticket36.TextoCentro("------------------------------------");
                }
                else
                {
                    Ticket.AddHeaderLine(pDatosEmpresaDto.Nombre.Trim(), true);
                    Ticket.AddHeaderLine("FACTURA POR TERCEROS", true);
                    Ticket.AddHeaderLine("------------------------------------", true);
                    
                    Ticket.AddHeaderLine(pDatosComplementoImpresionDto.NombreEmpresa, true);

                    Ticket36.TextoCentro(pDatosEmpresaDto.Nombre.Trim());
                    Ticket36.TextoCentro("FACTURA POR TERCEROS");
                    Ticket36.TextoCentro("----------------------------------------");
                    Ticket36.TextoCentro(pDatosComplementoImpresionDto.NombreEmpresa);

                    // In the third-party layout, a non-zero SucursalII shows the branch number.
                    // Otherwise "Casa Matriz" is printed instead. Both paths take the address and
                    // phone from pDatosSucursalDto and the city from ciudadSucursal.
                    if (pDatosSucursalDto.SucursalII != 0)
                    {
                        Ticket.AddHeaderLine("Sucursal " + pDatosSucursalDto.SucursalII.ToString(), true);
                        Ticket36.TextoCentro("Sucursal " + pDatosSucursalDto.SucursalII);

                        Ticket.AddHeaderLine(pDatosSucursalDto.Direccion.Trim(), false);
                        Ticket36.TextoCentro(Ticket.centrarTexto(pDatosSucursalDto.Direccion.Trim()));

                        if (!string.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0") { Ticket36.TextoCentro("Telef. " + pDatosSucursalDto.Telefono.Trim()); Ticket.AddHeaderLine("Telef. " + pDatosSucursalDto.Telefono.Trim(), true);  }
                        Ticket.AddHeaderLine(ciudadSucursal + " - Bolivia", true);
                        Ticket36.TextoCentro(ciudadSucursal + " - Bolivia");
                    }
                    else
                    {
                        Ticket36.TextoCentro("Casa Matriz");

                        Ticket.AddHeaderLine("Casa Matriz", true);
                        Ticket.AddHeaderLine(pDatosSucursalDto.Direccion.Trim(), false);
                        Ticket36.TextoCentro(Ticket.centrarTexto(pDatosSucursalDto.Direccion.Trim()));

                        if (!string.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0") { Ticket36.TextoCentro("Telef. " + pDatosSucursalDto.Telefono.Trim()); Ticket.AddHeaderLine("Telef. " + pDatosSucursalDto.Telefono.Trim(), true);  }
                        Ticket.AddHeaderLine(ciudadSucursal + " - Bolivia", true);
                        Ticket36.TextoCentro(ciudadSucursal + " - Bolivia");
                    }
                    Ticket.AddHeaderLine("----------------------------------------", true);
                    Ticket36.TextoCentro("----------------------------------------");
                }

                
                // The issuer NIT, invoice number and CUF are printed for both header layouts; the
                // CUF line goes through ImpresionInicio rather than TextoCentro on Ticket36.
                Ticket.AddHeaderLine("N.I.T. " + pfacturaDto.cabecera.nitEmisor.ToString(), true);
                Ticket36.TextoCentro("N.I.T. " + pfacturaDto.cabecera.nitEmisor.ToString());
                            
                Ticket.AddHeaderLine("FACTURA No: " + pfacturaDto.cabecera.numeroFactura.ToString(), true);
                Ticket36.TextoCentro("FACTURA No: " + pfacturaDto.cabecera.numeroFactura.ToString());

                Ticket.AddHeaderLine("COD. AUTORIZACION: " + pfacturaDto.cabecera.cuf.Trim(), false);
                Ticket36.ImpresionInicio("COD. AUTORIZACION: " + pfacturaDto.cabecera.cuf.Trim());
                Ticket36.TextoCentro("----------------------------------------");

                Ticket.AddHeaderLine("------------------------------------", true);

                // ImprimeHora decides whether the emission time is appended to the short date, in
                // the current culture's formats.
                if (pDatosComplementoImpresionDto.ImprimeHora)
                {
                    Ticket.AddSubHeaderLine("Fecha    : " + pfacturaDto.cabecera.fechaEmision.ToShortDateString() + " " + pfacturaDto.cabecera.fechaEmision.ToLongTimeString());
                    Ticket36.TextoIzquierda("Fecha    : " + pfacturaDto.cabecera.fechaEmision.ToShortDateString() + " " + pfacturaDto.cabecera.fechaEmision.ToLongTimeString());
                }
                else
                {
                    Ticket.AddSubHeaderLine("Fecha    : " + pfacturaDto.cabecera.fechaEmision.ToShortDateString());
                    Ticket36.TextoIzquierda("Fecha    : " + pfacturaDto.cabecera.fechaEmision.ToShortDateString());
                }

                Ticket.AddSubHeaderLine("NIT/CI/CEX: " + pfacturaDto.cabecera.numeroDocumento + " " + pDatosComplementoImpresionDto.ComplementoCI);
                Ticket36.LiteralImporte("NIT/CI/CEX: " + pfacturaDto.cabecera.numeroDocumento + " " + pDatosComplementoImpresionDto.ComplementoCI);
                
                Ticket.AddSubHeaderLine("Nombre/Razon Social: " + pfacturaDto.cabecera.nombreRazonSocial);
                Ticket36.LiteralImporte("Nombre/Razon Social: " + pfacturaDto.cabecera.nombreRazonSocial);
                
                Ticket.AddSubHeaderLine("Codigo Cliente: " + pfacturaDto.cabecera.codigoCliente);
                Ticket36.LiteralImporte("Codigo Cliente: " + pfacturaDto.cabecera.codigoCliente);

                // The annulment date printed is the moment of printing (DateTime.Now), not a date
                // taken from the invoice data.
                if (pDatosComplementoImpresionDto.Anulado)
                {
                    DateTime fechaAnula = DateTime.Now;

                    Ticket.AddSubHeaderLine("------------------------------------");
                    Ticket.AddSubHeaderLine("     ***  A  N  U  L  A  D  A  ***");
                    Ticket.AddSubHeaderLine("fecha Anulacion:" + fechaAnula.ToShortDateString() + " - " + fechaAnula.ToLongTimeString());
                    Ticket.AddSubHeaderLine("=------------------------------------");

                    Ticket36.LiteralImporte("------------------------------------");
                    Ticket36.LiteralImporte("     ***  A  N  U  L  A  D  A  ***");
                    Ticket36.LiteralImporte("fecha Anulacion:" + fechaAnula.ToShortDateString() + " - " + fechaAnula.ToLongTimeString());
                    Ticket36.LiteralImporte("=------------------------------------");
                }
                // The copy banner is independent of the annulment banner, so both can appear,
                // annulment first.
                if (pDatosComplementoImpresionDto.Copia)
                {
                    Ticket.AddSubHeaderLine("------------------------------------");
                    Ticket.AddSubHeaderLine("     ***    C  O  P  I  A       ***");
                    Ticket.AddSubHeaderLine("=------------------------------------");

                    Ticket36.LiteralImporte("------------------------------------");
                    Ticket36.LiteralImporte("     ***    C  O  P  I  A       ***");
                    Ticket36.LiteralImporte("=------------------------------------");
                }

                Ticket.AddSubHeaderLine("------------------------------------");
                Ticket36.LiteralImporte("------------------------------------");

                // Running totals over the detail rows. wsubtotal is the gross before line
                // discounts, wdescuento is the sum of line discounts, and wIceEspecifico is the
                // ICE sum. They are doubles and are rounded only where the ICE branch calls
                // Math.Round.
                double wsubtotal = 0;
                double wdescuento = 0;
                double witem = 0;
                double wIceEspecifico = 0;

                // Writes the item-table heading on Ticket36 before any detail rows are added.
                Ticket36.EncabezadoVentaSfe();
                
                bool wglosamultiple = pDatosComplementoImpresionDto.Glosamultiple;
                 
                foreach (Sfe_FacturaIceDetalleDto Fila in pfacturaDto.detalle)
                {
                    int LongNombreCadena = Fila.descripcion.ToString().Trim().Length;
                    string wdescripcion = "";
                    
                    // Despite its name, wcantidad holds the row's specific ICE amount, which is
                    // passed only to Ticket.AddItemSfe as its ICE column.
                    decimal wcantidad = Convert.ToDecimal(Fila.montoIceEspecifico);
                    

                    // The unit label comes from two lookups: the product's unit by codigoProducto,
                    // then the first homologation description for that UnidadId. A product with no
                    // unit entry leaves unidad null and throws on the next line. A unit with no
                    // description makes First throw. Either way the catch returns the error text.
                    ObtenerUnidadesConProductoDto unidad = _ObtenerUnidadesConProductoDtos.Where(x => x.ProductoId == Fila.codigoProducto).FirstOrDefault();
                    var descripcion = pHomologacionUnidadDescripcionDtos.Where(x => x.UnidadId == unidad.UnidadId).ToList();
                    string unidadCOI = descripcion.First().Descripcion;

                    // Names are cut to their first 19 characters after trimming: "GASEOSA COLA 2
                    // LITROS PET" becomes "GASEOSA COLA 2 LITR". Names of 19 or fewer characters
                    // after trimming are kept as they came, untrimmed.
                    if (Fila.descripcion.Trim().Length > 19)
                        wdescripcion = Fila.descripcion.ToString().Trim().Substring(0, 19);
                    else
                        wdescripcion = Fila.descripcion.ToString();

                    Ticket.AddItemSfe(Ticket.textoDecimal(Fila.cantidad), Fila.codigoProducto.Trim(), wdescripcion,
                                    Ticket.textoDecimal(Fila.precioUnitario), Ticket.textoDecimal(Fila.montoDescuento),
                                    Ticket.textoDecimal(wcantidad), Ticket.textoDecimal(Fila.subTotal), unidadCOI, pDatosComplementoImpresionDto.Glosamultiple);

                    // The Ticket36 row carries no ICE column and no multiple-gloss flag, unlike
                    // the Ticket row above it.
                    Ticket36.AgregaArticuloSinIceSfe(Ticket.textoDecimal(Fila.cantidad), Fila.codigoProducto.Trim(), wdescripcion,
                                         Ticket.textoDecimal(Fila.precioUnitario), Ticket.textoDecimal(Fila.montoDescuento),
                                         Ticket.textoDecimal(Fila.subTotal), unidadCOI);

                    // The gross is rebuilt by adding the discount back to the row subtotal. For
                    // subTotal 90 and montoDescuento 10, wsubtotal grows by 100 and wdescuento by
                    // 10.
                    wsubtotal += Convert.ToDouble(Fila.subTotal + Fila.montoDescuento);
                    wdescuento += Convert.ToDouble(Fila.montoDescuento);
                    // Rows with a non-null, non-zero alicuotaEspecifica contribute their specific
                    // ICE amount. All other rows contribute their percentage ICE amount, so each
                    // row adds exactly one of the two.
                    if (Fila.alicuotaEspecifica != null && Fila.alicuotaEspecifica != 0)
                        wIceEspecifico += Convert.ToDouble(Fila.montoIceEspecifico);
                    else
                        wIceEspecifico += Convert.ToDouble(Fila.montoIcePorcentual);

                }
                
                #region QR 
                Ticket36.LiteralImporte("------------------------------------");
                // Both arms give the same value, wsubtotal minus wdescuento. With 100 gross and 10
                // discount, witem is 90.
                if (wdescuento != 0)
                    witem = wsubtotal - Convert.ToDouble(wdescuento);
                else
                    witem = wsubtotal;

                // Verification link built from the configured base URL plus the issuer NIT,
                // trimmed CUF and invoice number as query parameters; it is the only content
                // encoded in the QR image.
                string urlVerificacion = pDatosComplementoImpresionDto.UrlParaQr + "?nit=" + pfacturaDto.cabecera.nitEmisor.ToString() + "&cuf=" + pfacturaDto.cabecera.cuf.Trim() + "&numero=" + pfacturaDto.cabecera.numeroFactura.ToString() + "&t=1";

                string total;
                string ReTotal;
                string DTotal;
                string ICETotal;

                // Each double is turned into a two-decimal string by printing and re-parsing it in
                // the current culture, for example 89.996 becomes 90.00. Of these, only ReTotal
                // and ICETotal are printed below.
                total = string.Format("{0:0.00}",(decimal.Parse(wsubtotal.ToString(), NumberStyles.Currency)));
                ReTotal = string.Format("{0:0.00}", (decimal.Parse(witem.ToString(), NumberStyles.Currency)));
                DTotal = string.Format("{0:0.00}", (decimal.Parse(wdescuento.ToString(), NumberStyles.Currency)));
                ICETotal = string.Format("{0:0.00}", (decimal.Parse(wIceEspecifico.ToString(), NumberStyles.Currency)));

                //Si la Factura tiene ICE
                if (wIceEspecifico != 0)
                {
                    // With ICE present, the credit-fiscal base is the net total minus the ICE,
                    // each rounded to 2 decimals. For gross 100, discount 10 and ICE 5, witem is
                    // 90 and ImporteBaseCF is 85.
                    double ImporteBaseCF = 0;
                    if (wdescuento != 0)
                    {
                        witem = Math.Round((wsubtotal - wdescuento), 2);
                        ImporteBaseCF = Math.Round((witem - wIceEspecifico), 2);
                    }
                    else
                    {
                        witem = Math.Round(wsubtotal, 2);
                        ImporteBaseCF = Math.Round((witem - wIceEspecifico), 2);
                    }
                    // generaQR is given the verification URL and the output folder. The next line
                    // reads codigoqr.jpg from that folder into memory, so the image file is not
                    // held open by Ticket.
                    generaQR(urlVerificacion, 2, 15, @"c:\xmlpos\");

                    Ticket.HeaderImage = Image.FromStream(new MemoryStream(File.ReadAllBytes(@"C:\xmlpos\codigoqr.jpg")));
                    Ticket.AddTotal("              SUBTOTAL: Bs ", Ticket.textoDecimal(Convert.ToDecimal(wsubtotal) - Convert.ToDecimal(wdescuento)));
                    Ticket36.LiteralImporte("              SUBTOTAL: Bs " + (wsubtotal - wdescuento).ToString().PadLeft(9));

                    // An additional discount of zero prints no discount line. This label is longer
                    // than 23 characters, so only its first 23 characters are printed in this
                    // branch.
                    if (pDatosComplementoImpresionDto.DescuentoAdicional != (0))
                    {
                        string wdescuentotex = "              (-)Descuento: Bs ";
                        if (wdescuentotex.Length > 23) { wdescuentotex = wdescuentotex.Substring(0, 23); }
                        Ticket.AddTotal(wdescuentotex, Ticket.textoDecimal(pDatosComplementoImpresionDto.DescuentoAdicional));
                        Ticket36.LiteralImporte(wdescuentotex + pDatosComplementoImpresionDto.DescuentoAdicional.ToString().PadLeft(9));
                    }
                    // TOTAL and MONTO A PAGAR both equal the net total minus the additional
                    // discount. With net 90 and DescuentoAdicional 2, both print 88, and the ICE
                    // line above does not reduce the amount to pay.
                    Ticket.AddTotal("                  TOTAL Bs ", Ticket.textoDecimal(Convert.ToDecimal(wsubtotal) - Convert.ToDecimal(wdescuento) - pDatosComplementoImpresionDto.DescuentoAdicional));
                    Ticket36.AgregaTotales("                  TOTAL Bs ", (wsubtotal - wdescuento - (double)pDatosComplementoImpresionDto.DescuentoAdicional));

                    Ticket.AddTotal("    (-)TOTAL ICE ESPECÍFICO Bs ", Ticket.textoDecimal(Convert.ToDecimal(wIceEspecifico)));
                    Ticket36.LiteralImporte("    (-)TOTAL ICE ESPECÍFICO Bs " + ICETotal.PadLeft(9));
                    Ticket.AddTotal("          MONTO A PAGAR bs ", Ticket.textoDecimal(Convert.ToDecimal(wsubtotal) - Convert.ToDecimal(wdescuento) - pDatosComplementoImpresionDto.DescuentoAdicional));
                    Ticket36.LiteralImporte("          MONTO A PAGAR bs " + (Convert.ToDecimal(wsubtotal) - Convert.ToDecimal(wdescuento) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));

                    // The base is turned into a two-decimal string and parsed back before the
                    // Ticket36 line, while the Ticket line uses the rounded double directly.
                    // Continuing the example, both print 85 - 2 = 83.
                    string LitBaseCF = string.Format("{0:0.00}", (decimal.Parse(ImporteBaseCF.ToString(), NumberStyles.Currency)));

                    Ticket.AddTotal("   IMPORTE BASE CRÉDITO FISCAL ", Ticket.textoDecimal(Convert.ToDecimal(ImporteBaseCF) - pDatosComplementoImpresionDto.DescuentoAdicional));
                    Ticket36.LiteralImporte("   IMPORTE BASE CRÉDITO FISCAL " + ((Convert.ToDecimal(LitBaseCF)) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));

                }
                else
                {
                    // Without ICE, the same QR file is generated and read. SUBTOTAL shows the net
                    // of line discounts. TOTAL, MONTO A PAGAR and the credit-fiscal base all equal
                    // that net minus DescuentoAdicional, for example 90 - 2 = 88.
                    generaQR(urlVerificacion, 2, 15, @"c:\xmlpos\");

                    Ticket.HeaderImage = Image.FromStream(new MemoryStream(File.ReadAllBytes(@"C:\xmlpos\codigoqr.jpg")));
                    Ticket.AddTotal("              SUBTOTAL: Bs ", Ticket.textoDecimal(Convert.ToDecimal(witem)));

                    Ticket36.LiteralImporte("              SUBTOTAL: Bs " + witem.ToString().PadLeft(9));

                    if (pDatosComplementoImpresionDto.DescuentoAdicional != (0))
                    {
                        string wdescuentotex = "              (-)Descuento: Bs ";
                        Ticket.AddTotal(wdescuentotex, Ticket.textoDecimal(pDatosComplementoImpresionDto.DescuentoAdicional));
                        Ticket36.LiteralImporte(wdescuentotex + pDatosComplementoImpresionDto.DescuentoAdicional.ToString().PadLeft(9));

                    }
                    Ticket.AddTotal("                  TOTAL Bs ", Ticket.textoDecimal(Convert.ToDecimal(witem) - pDatosComplementoImpresionDto.DescuentoAdicional));
                    // Ticket36 uses the two-decimal ReTotal string here, while Ticket uses the
                    // unrounded witem. The printed figures can differ only in digits past the
                    // second decimal.
                    Ticket36.LiteralImporte("                  TOTAL Bs " + (Convert.ToDecimal(ReTotal) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));

                    Ticket.AddTotal("          MONTO A PAGAR bs ", Ticket.textoDecimal(Convert.ToDecimal(witem) - pDatosComplementoImpresionDto.DescuentoAdicional));
                    Ticket36.LiteralImporte("          MONTO A PAGAR bs " + (Convert.ToDecimal(ReTotal) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));

                    Ticket.AddTotal("IMP BASE CRÉDITO FISCAL Bs ", Ticket.textoDecimal(Convert.ToDecimal(witem) - pDatosComplementoImpresionDto.DescuentoAdicional));
                    Ticket36.LiteralImporte("IMP BASE CRÉDITO FISCAL Bs " + (Convert.ToDecimal(ReTotal) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));
                }         
                #endregion
                // The amount in words comes from witem, which is net of line discounts only.
                // DescuentoAdicional is subtracted here so it matches TOTAL.
                Ticket.AddSumaryLine("SON: " + Numaletras.ToCardinal((Convert.ToDecimal(witem) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString()).ToUpper());
                // Numaletras.ToCardinal receives the decimal's ToString text, so its input follows
                // the current culture's number format.
                Ticket36.LiteralImporte("SON: " + Numaletras.ToCardinal((Convert.ToDecimal(witem) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString()).ToUpper());


                Ticket.AddSumaryLine("------------------------------------");
                // This separator is the last line captured into the detalle column.
                Ticket36.TextoIzquierda("------------------------------------");

                string xmlfile = @"c:\xmlpos\factura.xml";
                // Only the table's structure is written here, before any row is added, and the
                // file is overwritten on every call.
                dtdetalle.WriteXmlSchema(xmlfile);
                dttransac = dtdetalle;

                filainsertada = dtdetalle.NewRow();

                // Snapshot of everything Ticket36 has built so far, from the header to the amount
                // in words. The string is copied into the row, so resetting ticket afterwards does
                // not change it.
                filainsertada["detalle"] = Ticket36.ticket;
              
                PictureBox pb = new PictureBox();
                // The bitmap is copied before the using block ends, so the JPEG file is released
                // and can be overwritten by the next invoice's generaQR.
                using (Bitmap bmp = new Bitmap(@"c:\xmlpos\codigoqr.jpg")) { pb.Image = new Bitmap(bmp); }
                MemoryStream m = new MemoryStream();
                pb.Image.Save(m, ImageFormat.Jpeg);
                pb.Image.Dispose();
                pb.Dispose();
                // GetBuffer hands over the stream's internal array, whose length is its capacity
                // rather than the count of bytes written.
                filainsertada["grafico"] = m.GetBuffer();

                // Clearing ticket starts the pie1 segment. Without this, pie1 would repeat the
                // whole header.
                Ticket36.ticket = "";
                //
                Ticket.AddFooterLine("");
                Ticket.AddFooterLine("");
                Ticket.AddFooterLine("");
                Ticket.AddFooterLine("  \"Esta factura contribuye al desa-");
                Ticket.AddFooterLine("   rollo del país, el uso ilícito");
                Ticket.AddFooterLine("   sera sancionado penalmente ");
                Ticket.AddFooterLine("   de acuerdo a Ley\"");
                Ticket.AddFooterLine("");
                Ticket.AddFooterLine(pfacturaDto.cabecera.leyenda);
                Ticket.AddFooterLine("");
                //
                Ticket36.TextoIzquierda("");
                Ticket36.TextoIzquierda("  \"Esta factura contribuye al desa-");
                Ticket36.TextoIzquierda("   rollo del país, el uso ilícito");
                Ticket36.TextoIzquierda("   sera sancionado penalmente ");
                Ticket36.TextoIzquierda("   de acuerdo a Ley\"");
                Ticket36.TextoIzquierda("");

                // The invoice's own leyenda is sent through ImpresionInicio, like the CUF line,
                // rather than TextoIzquierda.
                Ticket36.ImpresionInicio(pfacturaDto.cabecera.leyenda);
                Ticket36.TextoIzquierda("");
                // Any pTipoEmision other than 1, not only 2, produces the offline wording.
                if (pTipoEmision == 1)
                {
                    Ticket.AddFooterLine("\"Este documento es una impresión de un Documento Digital emitido en una Modalidad de Facturación en Línea\"");
                    Ticket36.ImpresionInicio("\"Este documento es una impresión de un Documento Digital emitido en una Modalidad de Facturación en Línea\"");
                }
                else
                {
                    Ticket.AddFooterLine("\"“Este documento es la Representación Gráfica de un Documento Fiscal Digital emitido fuera de línea, verifique su envío con su proveedor o en la página web www.impuestos.gob.bo\"");
                    Ticket36.ImpresionInicio("\"“Este documento es la Representación Gráfica de un Documento Fiscal Digital emitido fuera de línea, verifique su envío con su proveedor o en la página web www.impuestos.gob.bo\"");
                }
                // pie1 holds the legal legend, the invoice leyenda and the emission-mode note, and
                // ticket is cleared again to start pie2.
                filainsertada["pie1"] = Ticket36.ticket;
                Ticket36.ticket = "";

                if (pDatosComplementoImpresionDto.Anulado)
                {
                    Ticket.AddFooterLine("***  A  N  U  L  A  D  A  ***");
                    // Added after pie1 was captured, so the annulment mark on the Ticket36 side
                    // lands at the start of pie2.
                    Ticket36.TextoIzquierda("***  A  N  U  L  A  D  A  ***");
                }

                Ticket.AddFooterLine("");
                Ticket.AddFooterLine("Cajero: " + pfacturaDto.cabecera.usuario);
                Ticket.AddFooterLine("");
                Ticket.AddFooterLine("------------------------------------");
                Ticket.AddFooterLine("      Pedido: " + pDatosComplementoImpresionDto.Comanda.ToString());
                Ticket.AddFooterLine("------------------------------------");
                Ticket.AddFooterLine("");

                // The Ticket36 order line has a shorter indent than the Ticket one, so the two
                // outputs are not laid out the same.
                Ticket36.LiteralImporte("");
                Ticket36.LiteralImporte("Cajero: " + pfacturaDto.cabecera.usuario);
                Ticket36.LiteralImporte("");
                Ticket36.LiteralImporte("------------------------------------");
                Ticket36.LiteralImporte(" Pedido: " + pDatosComplementoImpresionDto.Comanda.ToString());
                Ticket36.LiteralImporte("------------------------------------");
                Ticket36.LiteralImporte("");

                Ticket.AddFooterLine(Ticket.centrarTexto("Terminal: " + pDatosComplementoImpresionDto.PuntoVenta));
                Ticket36.TextoCentro("Terminal: " + (pDatosComplementoImpresionDto.PuntoVenta));
                
                // pie2 ends with the terminal line. Anything Ticket36 receives after this, such as
                // the extra line breaks for PEDIDOS, is not part of the captured Pie2 string.
                filainsertada["pie2"] = Ticket36.ticket;
                Ticket36.ticket = "";

                // The exact terminal name "PEDIDOS" adds blank space and, further down, also
                // suppresses the paper cut.
                if (pDatosComplementoImpresionDto.PuntoVenta == "PEDIDOS")
                {
                    Ticket.AddFooterLine("");
                    Ticket.AddFooterLine("");

                    Ticket36.AgregaSaltoLinea();
                    Ticket36.AgregaSaltoLinea();
                }

                // The table holds exactly one row, the one built above, so the loop below runs
                // once.
                dtdetalle.Rows.Add(filainsertada);
                dttransac = dtdetalle;

                // Physical printing through Ticket happens only for a real print that is not a
                // reprint. The name of the target printer comes from Ticket.NombreImpresora.
                if (!CopiaDigital)
                    if (!pDatosComplementoImpresionDto.ReimprimirFactura)
                        Ticket.PrintTicket(Ticket.NombreImpresora());
                // ticket is cleared before the cut so no pending text is left in Ticket36.
                Ticket36.ticket = "";
                // The cut is skipped for digital copies, reprints and the PEDIDOS terminal.
                if(!CopiaDigital && pDatosComplementoImpresionDto.PuntoVenta != "PEDIDOS"  && !pDatosComplementoImpresionDto.ReimprimirFactura)
                    Ticket36.CortaTicket();

                var facturaImpresionDto = new FacturaImpresionDto();
                foreach (DataRow ROW in dttransac.Rows)
                {
                    facturaImpresionDto.Cabecera = ROW["detalle"].ToString();
                    facturaImpresionDto.Pie1 = ROW["pie1"].ToString();
                    facturaImpresionDto.Pie2 = ROW["pie2"].ToString();
                    // Grafico receives the same array placed in the table's grafico column, taken
                    // again from the same stream.
                    facturaImpresionDto.Grafico = m.GetBuffer();
                }

                return facturaImpresionDto;
            }
            catch (Exception ex)
            {
                // Every failure, including a missing unit mapping, a bad number format or a file
                // error, ends here. The message is shown in a dialog and also returned in Cabecera
                // with empty footers and no image, so callers cannot tell it from ticket text by
                // type alone.
                MessageBox.Show(ex.Message, "Mensaje al usuario");
                return new FacturaImpresionDto { Cabecera = ex.Message, Pie1 = "", Pie2 = "", Grafico = null };
            }
        }
        #endregion
    }
}
