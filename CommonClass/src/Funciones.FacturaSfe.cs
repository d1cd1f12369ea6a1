/*
 * Builds the printed ticket for an electronic invoice and returns its text and QR image for
 * reprinting. Two renderings are built side by side: a Ticket2 layout that is sent to the printer,
 * and a Funciones.CreaTicket text buffer whose contents are taken in three pieces as they are
 * written. The order is header (own company or third party), customer data, one line per item with
 * its unit description, totals (an excise layout or a plain one, with optional extra discount and
 * gift card), the amount in words, then the legal and cashier footers. Both renderings use the
 * c:\xmlpos folder for the QR image and a table schema. Any exception is shown in a message box
 * and returned as text in place of the ticket.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using DataAccessLayer;         
using DataAccessLayer.Pocos;
using System.IO;
using System.Data.OleDb;
using System.Globalization;
using Microsoft.Win32;
using ThoughtWorks.QRCode.Codec;
using CommonClass;
using System.Xml.Serialization;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Newtonsoft.Json;

namespace CommonClass
{
    public partial class Funciones
    {


        /// <summary>
        /// Returns the captured text pieces and the QR JPEG bytes in a FacturaImpresionDto. When
        /// CopiaDigital is true, no drawer is opened, nothing is printed and no paper is cut, but
        /// the same text is still built. pTipoEmision 1 selects the online-issuance legend and any
        /// other value selects the offline one. pFuenteSize is stored before any line is built.
        /// </summary>
        public static FacturaImpresionDto ImpresionFacturaSfe(FacturaConIceDto pfacturaDto, DatosEmpresaDto pDatosEmpresaDto, DatosSucursalDto pDatosSucursalDto, DatosComplementoImpresionDto pDatosComplementoImpresionDto, List<HomologacionUnidadDescripcionDto> pHomologacionUnidadDescripcionDtos, List<ObtenerUnidadesConProductoDto> _ObtenerUnidadesConProductoDtos, int pFuenteSize = 8, int pTipoEmision = 1, bool CopiaDigital = false)
        {
            // Both values are assigned to UF before either renderer is created. Glosamultiple is
            // stored as its string form, e.g. "True".
            UF.fuenteImpresion = pFuenteSize;
            UF.glosamultiple = pDatosComplementoImpresionDto.Glosamultiple.ToString();

            DateTime fecha = pfacturaDto.cabecera.fechaEmision;
            FacturaImpresionDto facturaImpresionDto = new FacturaImpresionDto();

            DataTable dtDatosImpr = new DataTable();
            try
            {
                // Every header and footer field below is read from this header record, except the
                // legend and cashier, which are read through pfacturaDto.cabecera.
                FacturaIceCabeceraDto cabeceraDto = pfacturaDto.cabecera;

                DataTable tablafinal = new DataTable();
                DataTable tablafinalagrupado = null;
                DataTable tabla = null;
                ConexionBDCOI comun = new ConexionBDCOI();

                // Holds exactly one row. "detalle" gets the header-to-amount-in-words text, "pie1"
                // the legal footer, "pie2" the cashier, order and terminal block, and "grafico"
                // the QR JPEG bytes.
                DataTable dtdetalle = new DataTable("dtdetalle");
                DataColumn coldetalle = new DataColumn("detalle", typeof(string));
                dtdetalle.Columns.Add(coldetalle);

                dtdetalle.Columns.Add("grafico", Type.GetType("System.Byte[]"));
                dtdetalle.Columns.Add("pie1", typeof(string));
                dtdetalle.Columns.Add("pie2", typeof(string));

                // The folder must exist before the QR image and the XML schema are written into it
                // further down.
                if (!Directory.Exists(@"c:\xmlpos"))
                {
                    Directory.CreateDirectory(@"c:\xmlpos");
                }
                string xmlfile = @"c:\xmlpos\impresion.xml";
                bool tipoImpresora = true;
                // The text from leerRegedit for "TipoImpresora" is turned into an int and then a
                // bool, so any nonzero number gives true. Text that is not a number throws into
                // the catch block.
                tipoImpresora = Convert.ToBoolean(Convert.ToInt32(leerRegedit("TipoImpresora")));
                // SfeActivo is set before any item or total is added to this layout.
                Ticket2 ticket = new Ticket2();
                ticket.SfeActivo = true;
                // TK.ticket accumulates text. It is read into the row and then reset to "" at each
                // section boundary, so the point where each write happens decides which returned
                // piece it lands in.
                Funciones.CreaTicket TK = new Funciones.CreaTicket(true, "");
                if (!CopiaDigital)
                {
                    // The drawer is opened only for a printed original whose payment method code
                    // is not 2. A code that is not numeric throws.
                    if (Convert.ToInt32(pfacturaDto.cabecera.codigoMetodoPago) != 2)
                        TK.AbreCajon();
                }

                ///SITUACIÓN ACTUAL : PARÁMETROS DE EMPRESA

                if (pDatosComplementoImpresionDto.NombreEmpresa == pDatosEmpresaDto.Nombre)
                {
                    // The complement's company name matches the issuer, so the issuer's own head
                    // office block is printed. A nonzero SucursalII then adds a branch block. The
                    // else branch prints a third-party layout that leads with the issuer and
                    // follows with the complement's company name.
                    ticket.AddHeaderLine(pDatosEmpresaDto.Nombre.Trim(), true);
                    ticket.AddHeaderLine("Casa Matriz", true);
                    ticket.AddHeaderLine(pDatosEmpresaDto.Direccion, false);
                    // The phone line is skipped when the phone is blank or is exactly "0" after
                    // trimming. The same rule is repeated for every phone below.
                    if (!string.IsNullOrWhiteSpace(pDatosEmpresaDto.Telefono) && pDatosEmpresaDto.Telefono.Trim() != "0")
                        ticket.AddHeaderLine("Telef. " + pDatosEmpresaDto.Telefono, true);
                    ticket.AddHeaderLine($"{pDatosEmpresaDto.Ciudad.Trim()} - Bolivia", true);
                    if (pDatosSucursalDto.SucursalII != 0)
                    {
                        ticket.AddHeaderLine("Sucursal " + pDatosSucursalDto.SucursalII, true);
                        ticket.AddHeaderLine($"{pDatosSucursalDto.Direccion.Trim()}", true);
                        if (!string.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0")
                            ticket.AddHeaderLine("Telef. " + pDatosSucursalDto.Telefono.Trim(), true);
                        ticket.AddHeaderLine(pDatosSucursalDto.Ciudad.Trim() + " - Bolivia", true);
                    }
                    ticket.AddHeaderLine("FACTURA", true);
                    ticket.AddHeaderLine("CON DERECHO A CREDITO FISCAL", true);
                    ticket.AddHeaderLine("----------------------------------------", true);
                    // The CreaTicket rendering repeats the same header, line for line, so its
                    // captured text matches what the printer gets.
                    TK.TextoCentro(pDatosEmpresaDto.Nombre.Trim());
                    TK.TextoCentro("Casa Matriz");
                    // The address goes through centrarTexto and LiteralImporte instead of
                    // TextoCentro.
                    TK.LiteralImporte(ticket.centrarTexto(pDatosEmpresaDto.Direccion.Trim()));
                    if (!string.IsNullOrWhiteSpace(pDatosEmpresaDto.Telefono) && pDatosEmpresaDto.Telefono.Trim() != "0")
                        TK.TextoCentro("Telef. " + pDatosEmpresaDto.Telefono.Trim());
                    TK.TextoCentro(pDatosEmpresaDto.Ciudad + " - Bolivia");
                    if (pDatosSucursalDto.SucursalII != 0)
                    {
                        TK.TextoCentro("Sucursal " + pDatosSucursalDto.SucursalII);
                        TK.TextoCentro(ticket.centrarTexto(pDatosSucursalDto.Direccion.Trim()));
                        if (!string.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0")
                            TK.TextoCentro("Telef. " + pDatosSucursalDto.Telefono.Trim());
                        TK.TextoCentro(pDatosSucursalDto.Ciudad.Trim() + " - Bolivia");
                    }
                    TK.TextoCentro("FACTURA");
                    TK.TextoCentro("(CON DERECHO A CREDITO FISCAL)");
                    TK.TextoCentro("----------------------------------------");
                }
                else
                {
                    ticket.AddHeaderLine(pDatosEmpresaDto.Nombre.Trim(), true);
                    ticket.AddHeaderLine("FACTURA POR TERCEROS", true);
                    ticket.AddHeaderLine("----------------------------------------", true);
                    ticket.AddHeaderLine(pDatosComplementoImpresionDto.NombreEmpresa, true);

                    // In the third-party layout, SucursalII 0 prints "Casa Matriz" but still uses
                    // the branch DTO's address and phone.
                    if (pDatosSucursalDto.SucursalII != 0)
                    {
                        ticket.AddHeaderLine("Sucursal " + pDatosSucursalDto.SucursalII, true);
                        ticket.AddHeaderLine(pDatosSucursalDto.Direccion.Trim(), false);
                        if (!string.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0")
                            ticket.AddHeaderLine("Telef. " + pDatosSucursalDto.Telefono.Trim(), true);
                        // The city here is read from ciudadSucursal, not from
                        // pDatosSucursalDto.Ciudad as in the own-company layout.
                        ticket.AddHeaderLine(ciudadSucursal + " - Bolivia", true);
                    }
                    else
                    {
                        ticket.AddHeaderLine("Casa Matriz", true);
                        ticket.AddHeaderLine(pDatosSucursalDto.Direccion.Trim(), false);
                        if (!string.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0")
                            ticket.AddHeaderLine("Telef. " + pDatosSucursalDto.Telefono.Trim(), true);
                        ticket.AddHeaderLine(ciudadSucursal + " - Bolivia", true);
                    }
                    ticket.AddHeaderLine("----------------------------------------", true);
                    TK.TextoCentro(pDatosEmpresaDto.Nombre.Trim());
                    TK.TextoCentro("FACTURA POR TERCEROS");
                    TK.TextoCentro("----------------------------------------");
                    TK.TextoCentro(pDatosComplementoImpresionDto.NombreEmpresa);
                    if (pDatosSucursalDto.SucursalII != 0)
                    {
                        TK.TextoCentro("Sucursal " + pDatosSucursalDto.SucursalII);
                        TK.TextoCentro(ticket.centrarTexto(pDatosSucursalDto.Direccion.Trim()));
                        if (!string.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0")
                            TK.TextoCentro("Telef. " + pDatosSucursalDto.Telefono.Trim());
                        TK.TextoCentro(ciudadSucursal + " - Bolivia");
                    }
                    else
                    {
                        TK.TextoCentro("Casa Matriz");
                        TK.TextoCentro(ticket.centrarTexto(pDatosSucursalDto.Direccion.Trim()));
                        if (!string.IsNullOrWhiteSpace(pDatosSucursalDto.Telefono) && pDatosSucursalDto.Telefono.Trim() != "0")
                            TK.TextoCentro("Telef. " + pDatosSucursalDto.Telefono.Trim());
                        TK.TextoCentro(ciudadSucursal + " - Bolivia");
                    }
                    TK.TextoCentro("----------------------------------------");
                }
                // Issuer NIT, invoice number and the trimmed CUF are printed in both layouts of
                // the header.
                ticket.AddHeaderLine("N.I.T. " + cabeceraDto.nitEmisor.ToString(), true);
                ticket.AddHeaderLine("FACTURA No: " + cabeceraDto.numeroFactura.ToString(), true);
                ticket.AddHeaderLine("COD. AUTORIZACION: " + cabeceraDto.cuf.Trim(), false);
                ticket.AddHeaderLine("----------------------------------------", true);
                // ImprimeHora adds the long time after the short date. Both strings are formatted
                // with the current culture.
                if (pDatosComplementoImpresionDto.ImprimeHora)
                    ticket.AddSubHeaderLine("Fecha    : " + cabeceraDto.fechaEmision.ToShortDateString() + " " + cabeceraDto.fechaEmision.ToLongTimeString());
                else
                    ticket.AddSubHeaderLine("Fecha    : " + cabeceraDto.fechaEmision.ToShortDateString());
                // The complement is appended after a space even when it is empty, so the line can
                // end in a trailing space.
                ticket.AddSubHeaderLine("NIT/CI/CEX: " + cabeceraDto.numeroDocumento + " " + pDatosComplementoImpresionDto.ComplementoCI);
                ticket.AddSubHeaderLine("Nombre/Razon Social: " + cabeceraDto.nombreRazonSocial);
                ticket.AddSubHeaderLine("Codigo Cliente: " + cabeceraDto.codigoCliente);

                TK.TextoCentro("N.I.T. " + cabeceraDto.nitEmisor.ToString());
                TK.TextoCentro("FACTURA No: " + cabeceraDto.numeroFactura.ToString());
                TK.ImpresionInicio("COD. AUTORIZACION: " + cabeceraDto.cuf.Trim());
                TK.TextoCentro("----------------------------------------");
                if (pDatosComplementoImpresionDto.ImprimeHora)
                    TK.TextoIzquierda("Fecha    : " + cabeceraDto.fechaEmision.ToShortDateString() + " " + cabeceraDto.fechaEmision.ToLongTimeString());
                else
                    TK.TextoIzquierda("Fecha    : " + cabeceraDto.fechaEmision.ToShortDateString());
                TK.LiteralImporte("NIT/CI/CEX: " + cabeceraDto.numeroDocumento + " " + pDatosComplementoImpresionDto.ComplementoCI);
                TK.LiteralImporte("Nombre/Razon Social: " + cabeceraDto.nombreRazonSocial);
                TK.LiteralImporte("Codigo Cliente: " + cabeceraDto.codigoCliente);
                // The cancellation banner is stamped with the current machine time, not the
                // emission time. The same banner is printed again in the footer further down.
                if (pDatosComplementoImpresionDto.Anulado)
                {
                    DateTime myDate = System.DateTime.Now;
                    ticket.AddSubHeaderLine("----------------------------------------");
                    ticket.AddSubHeaderLine("     ***  A  N  U  L  A  D  A  ***");
                    ticket.AddSubHeaderLine("fecha Anulacion:" + myDate.ToShortDateString() + " - " + myDate.ToLongTimeString());
                    ticket.AddSubHeaderLine("=----------------------------------------");

                    TK.LiteralImporte("----------------------------------------");
                    TK.LiteralImporte("     ***  A  N  U  L  A  D  A  ***");
                    TK.LiteralImporte("fecha Anulacion:" + myDate.ToShortDateString() + " - " + myDate.ToLongTimeString());
                    TK.LiteralImporte("=----------------------------------------");
                }
                // Copia and Anulado are checked independently, so a voided copy prints both
                // banners.
                if (pDatosComplementoImpresionDto.Copia)
                {
                    ticket.AddSubHeaderLine("----------------------------------------");
                    ticket.AddSubHeaderLine("     ***    C  O  P  I  A       ***");
                    ticket.AddSubHeaderLine("=----------------------------------------");

                    TK.LiteralImporte("----------------------------------------");
                    TK.LiteralImporte("     ***    C  O  P  I  A       ***");
                    TK.LiteralImporte("=----------------------------------------");
                }
                ticket.AddSubHeaderLine("----------------------------------------");
                TK.LiteralImporte("----------------------------------------");
                // Running sums across all item lines. total is the gross before line discounts,
                // descuento the sum of line discounts, and ice the excise amount.
                double total = 0;
                double descuento = 0;
                double ice = 0;
                TK.EncabezadoVentaSfe();
                var glosamultiple = pDatosComplementoImpresionDto.Glosamultiple;

                foreach (var Fila in pfacturaDto.detalle)
                {
                    // Length of the trimmed description, used to decide on truncation when
                    // descriptions fit on one line.
                    int tamaño = Fila.descripcion.ToString().Trim().Length;
                    string linea1 = "";
                    decimal iceOK = Convert.ToDecimal(Fila.montoIceEspecifico);

                    // Product to unit, then unit to description. A product with no unit entry, or
                    // a unit with no description, throws inside the loop and ends in the catch
                    // block.
                    var unidadCOI = _ObtenerUnidadesConProductoDtos.Where(x => x.ProductoId == Fila.codigoProducto).FirstOrDefault().UnidadId;
                    var descripcionUnidad = pHomologacionUnidadDescripcionDtos.Where(x => x.UnidadId == unidadCOI).ToList().First().Descripcion;
                    // With multi-line descriptions the full text is kept. Otherwise a trimmed
                    // description longer than 23 characters is cut to its first 23, e.g. 30
                    // characters become 23. A shorter one is kept untrimmed.
                    if (glosamultiple)
                    {
                        linea1 = Fila.descripcion.ToString();
                    }
                    else
                    {
                        if (tamaño > 23)
                            linea1 = Fila.descripcion.ToString().Trim().Substring(0, 23);
                        else
                            linea1 = Fila.descripcion.ToString();
                    }

                    // An item uses the excise layout only when its specific excise amount is
                    // positive. Once one item does, SfeIce stays true for the rest of the ticket.
                    // Ticket2 receives the same arguments in both branches, while CreaTicket has a
                    // separate method without the excise column.
                    if (iceOK > 0)
                    {
                        ticket.AddItemSfe(ticket.textoDecimal(Fila.cantidad), Fila.codigoProducto.Trim(), linea1, ticket.textoDecimal(Fila.precioUnitario), ticket.textoDecimal(Fila.montoDescuento), ticket.textoDecimal(iceOK), ticket.textoDecimal(Fila.subTotal), descripcionUnidad, pDatosComplementoImpresionDto.Glosamultiple);
                        TK.AgregaArticuloConIceSfe(ticket.textoDecimal(Fila.cantidad), Fila.codigoProducto.Trim(), linea1, ticket.textoDecimal(Fila.precioUnitario), ticket.textoDecimal(Fila.montoDescuento), ticket.textoDecimal(iceOK), ticket.textoDecimal(Fila.subTotal), descripcionUnidad, pDatosComplementoImpresionDto.Glosamultiple);
                        ticket.SfeIce = true;
                    }
                    else
                    {
                        ticket.AddItemSfe(ticket.textoDecimal(Fila.cantidad), Fila.codigoProducto.Trim(), linea1, ticket.textoDecimal(Fila.precioUnitario), ticket.textoDecimal(Fila.montoDescuento), ticket.textoDecimal(iceOK), ticket.textoDecimal(Fila.subTotal), descripcionUnidad, pDatosComplementoImpresionDto.Glosamultiple);
                        TK.AgregaArticuloSinIceSfe(ticket.textoDecimal(Fila.cantidad), Fila.codigoProducto.Trim(), linea1, ticket.textoDecimal(Fila.precioUnitario), ticket.textoDecimal(Fila.montoDescuento), ticket.textoDecimal(Fila.subTotal), descripcionUnidad, pDatosComplementoImpresionDto.Glosamultiple);
                    }

                    // subTotal is taken as net of the line discount, so the discount is added
                    // back. E.g. lines (90, discount 10) and (50, 0) give total 150 and descuento
                    // 10.
                    total = total + Convert.ToDouble(Fila.subTotal + Fila.montoDescuento);
                    descuento = descuento + Convert.ToDouble(Fila.montoDescuento);
                    // The specific excise amount is summed when the line has a nonzero specific
                    // rate. Otherwise the percentage excise amount is summed. This total can be
                    // nonzero even when no item used the excise layout.
                    if (Fila.alicuotaEspecifica != null && Fila.alicuotaEspecifica != 0)
                        ice = ice + Convert.ToDouble(Fila.montoIceEspecifico);
                    else
                        ice = ice + Convert.ToDouble(Fila.montoIcePorcentual);
                }
                TK.LiteralImporte("----------------------------------------");
                // Net of line discounts. In the example, 150 - 10 gives 140.
                double subtotal;
                if (descuento != 0)
                    subtotal = total - descuento;
                else
                    subtotal = total;

                // Verification URL with the issuer NIT, CUF and invoice number as query
                // parameters, plus t=1.
                string qrData =
           $"{pDatosComplementoImpresionDto.UrlParaQr}?nit={cabeceraDto.nitEmisor.ToString()}&cuf={cabeceraDto.cuf.Trim()}&numero={cabeceraDto.numeroFactura.ToString()}&t=1";
                // Each double is turned into text, parsed back as a decimal with currency rules
                // and formatted with two decimals, e.g. 140 becomes "140.00". The current culture
                // is used both ways. subTotalFactInt and iceInt are read again below.
                string totalFactInt = string.Format("{0:0.00}", decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency));
                string subTotalFactInt = string.Format("{0:0.00}", decimal.Parse(subtotal.ToString(), System.Globalization.NumberStyles.Currency));
                string descuentoInt = string.Format("{0:0.00}", decimal.Parse(descuento.ToString(), System.Globalization.NumberStyles.Currency));
                string iceInt = string.Format("{0:0.00}", decimal.Parse(ice.ToString(), System.Globalization.NumberStyles.Currency));

                // Any nonzero excise total switches to the excise totals layout. That layout
                // subtracts the excise only from the credit-fiscal base, not from the amount to
                // pay.
                if (ice != 0)
                {
                    double importeCreditoFiscal = 0;

                    if (descuento != 0)
                    {
                        // Both branches give the same rounded values. E.g. subtotal 140 and ice 12
                        // give a base of 128 before the extra discount.
                        subtotal = Math.Round(total - descuento, 2);
                        importeCreditoFiscal = Math.Round(subtotal - ice, 2);
                    }
                    else
                    {
                        subtotal = Math.Round(total, 2);
                        importeCreditoFiscal = Math.Round(subtotal - ice, 2);
                    }
                    // generaQR is expected to write codigoqr.jpg into this folder, which is read
                    // right after. The image must therefore exist before any totals are printed.
                    // The same file is loaded again for the returned bytes.
                    generaQR(qrData, 2, 15, @"c:\xmlpos\");
                    ticket.HeaderImage = Image.FromStream(new MemoryStream(File.ReadAllBytes(@"C:\xmlpos\codigoqr.jpg")));
                    ticket.AddTotal("                  SUBTOTAL: Bs ", ticket.textoDecimal((decimal)total - (decimal)descuento));
                    // The CreaTicket line prints the raw double text padded to 9 characters, so it
                    // is not forced to two decimals as the Ticket2 line is.
                    TK.LiteralImporte("                  SUBTOTAL: Bs " + (total - descuento).ToString().PadLeft(9));
                    if (pDatosComplementoImpresionDto.DescuentoAdicional != 0)
                    {
                        string lineaDescuento = "              (-)Descuento: Bs ";
                        // The literal is longer than 27 characters, so it is always cut, and the
                        // trailing currency text is dropped from the label.
                        if (lineaDescuento.Length > 27)
                        {
                            lineaDescuento = lineaDescuento.Substring(0, 27);
                        }
                        ticket.AddTotal(lineaDescuento, ticket.textoDecimal(pDatosComplementoImpresionDto.DescuentoAdicional));
                        TK.LiteralImporte(lineaDescuento + pDatosComplementoImpresionDto.DescuentoAdicional.ToString().PadLeft(9));
                    }
                    // TOTAL and MONTO A PAGAR are the same figure: net of line discounts minus the
                    // extra discount. E.g. 140 - 5 gives 135.
                    ticket.AddTotal("                      TOTAL Bs ", ticket.textoDecimal((decimal)total - (decimal)descuento - pDatosComplementoImpresionDto.DescuentoAdicional));
                    TK.AgregaTotales("                      TOTAL Bs ", total - descuento - (double)pDatosComplementoImpresionDto.DescuentoAdicional);
                    ticket.AddTotal("    (-)TOTAL ICE ESPECÍFICO Bs ", ticket.textoDecimal((decimal)ice));
                    // The excise amount is printed from its two-decimal string. The Ticket2 line
                    // is built from the decimal.
                    TK.LiteralImporte("    (-)TOTAL ICE ESPECÍFICO Bs " + iceInt.PadLeft(9));
                    ticket.AddTotal("              MONTO A PAGAR bs ", ticket.textoDecimal((decimal)total - (decimal)descuento - pDatosComplementoImpresionDto.DescuentoAdicional));
                    TK.LiteralImporte("              MONTO A PAGAR bs " + ((decimal)total - (decimal)descuento - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));
                    string importeCreditoFiscalStr = string.Format("{0:0.00}", decimal.Parse(importeCreditoFiscal.ToString(), System.Globalization.NumberStyles.Currency));
                    // Base = rounded (subtotal - ice) - extra discount. E.g. 128 - 5 gives 123.
                    ticket.AddTotal("   IMPORTE BASE CRÉDITO FISCAL ", ticket.textoDecimal((decimal)importeCreditoFiscal - (decimal)pDatosComplementoImpresionDto.DescuentoAdicional));
                    TK.LiteralImporte("   IMPORTE BASE CRÉDITO FISCAL " + (Convert.ToDecimal(importeCreditoFiscalStr) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));
                }
                else
                {
                    generaQR(qrData, 2, 15, @"c:\xmlpos\");
                    ticket.HeaderImage = Image.FromStream(new MemoryStream(File.ReadAllBytes(@"C:\xmlpos\codigoqr.jpg")));
                    // Plain layout. SUBTOTAL is the net of line discounts, and TOTAL takes off the
                    // extra discount.
                    ticket.AddTotal("                  SUBTOTAL: Bs ", ticket.textoDecimal((decimal)subtotal));
                    TK.LiteralImporte("                  SUBTOTAL: Bs " + subtotal.ToString().PadLeft(9));
                    if (pDatosComplementoImpresionDto.DescuentoAdicional != 0)
                    {
                        string limpiarLetras = "              (-)Descuento: Bs ";
                        ticket.AddTotal(limpiarLetras, ticket.textoDecimal(pDatosComplementoImpresionDto.DescuentoAdicional));
                        TK.LiteralImporte(limpiarLetras + pDatosComplementoImpresionDto.DescuentoAdicional.ToString().PadLeft(9));
                    }
                    ticket.AddTotal("                      TOTAL Bs ", ticket.textoDecimal((decimal)subtotal - pDatosComplementoImpresionDto.DescuentoAdicional));
                    // The CreaTicket amounts in this branch start from the two-decimal string
                    // subTotalFactInt. Ticket2 uses the unrounded double cast to decimal.
                    TK.LiteralImporte("                      TOTAL Bs " + (Convert.ToDecimal(subTotalFactInt) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));

                    // A gift card lowers both the amount to pay and the credit-fiscal base. E.g.
                    // 140 - 40 (gift card) - 5 (extra discount) gives 95.
                    if (pDatosComplementoImpresionDto.Gifcard)
                    {
                        ticket.AddTotal("            MONTO GIFT CARD Bs ", ticket.textoDecimal(pDatosComplementoImpresionDto.MontoGifcard));
                        TK.AgregaTotales("            MONTO GIFT CARD Bs ", (double)pDatosComplementoImpresionDto.MontoGifcard);
                        ticket.AddTotal("              MONTO A PAGAR bs ", ticket.textoDecimal((decimal)subtotal - pDatosComplementoImpresionDto.MontoGifcard - pDatosComplementoImpresionDto.DescuentoAdicional));
                        TK.LiteralImporte("              MONTO A PAGAR Bs " + (Convert.ToDecimal(subTotalFactInt) - pDatosComplementoImpresionDto.MontoGifcard - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));

                        ticket.AddTotal("IMPORTE BASE CRÉDITO FISCAL Bs ", ticket.textoDecimal((decimal)subtotal - pDatosComplementoImpresionDto.MontoGifcard - pDatosComplementoImpresionDto.DescuentoAdicional));
                        TK.LiteralImporte("IMPORTE BASE CRÉDITO FISCAL Bs " + (Convert.ToDecimal(subTotalFactInt) - pDatosComplementoImpresionDto.MontoGifcard - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));
                        // From here on, subtotal is reduced by the gift card so that the amount in
                        // words below matches the net figure. The extra discount is taken out at
                        // the amount in words.
                        subtotal -= (double)pDatosComplementoImpresionDto.MontoGifcard;
                    }
                    else
                    {
                        // Without a gift card, the amount to pay and the base both equal TOTAL.
                        ticket.AddTotal("              MONTO A PAGAR bs ", ticket.textoDecimal((decimal)subtotal - pDatosComplementoImpresionDto.DescuentoAdicional));
                        TK.LiteralImporte("              MONTO A PAGAR Bs " + (Convert.ToDecimal(subTotalFactInt) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));
                        ticket.AddTotal("IMPORTE BASE CRÉDITO FISCAL Bs ", ticket.textoDecimal((decimal)subtotal - pDatosComplementoImpresionDto.DescuentoAdicional));
                        TK.LiteralImporte("IMPORTE BASE CRÉDITO FISCAL Bs " + (Convert.ToDecimal(subTotalFactInt) - pDatosComplementoImpresionDto.DescuentoAdicional).ToString().PadLeft(9));
                    }
                }
                // The amount in words is written from subtotal. In the excise layout this is the
                // rounded net of line discounts, and the extra discount is taken out here.
                ticket.AddSumaryLine("SON: " + Numaletras.ToCardinal((subtotal - (double)pDatosComplementoImpresionDto.DescuentoAdicional).ToString()).ToUpper());
                // The double is turned into text with the current culture before conversion. E.g.
                // 135 in the plain case, or 95 with the gift card above.
                TK.LiteralImporte("SON: " + Numaletras.ToCardinal((subtotal - (double)pDatosComplementoImpresionDto.DescuentoAdicional).ToString()).ToUpper());
                // Closes the section whose text is captured next as "detalle".
                ticket.AddSumaryLine("----------------------------------------");
                TK.TextoIzquierda("----------------------------------------");
                // The detail table's schema is written on every call, overwriting the same file.
                string archivo = @"c:\xmlpos\factura.xml";
                dtdetalle.WriteXmlSchema(archivo);
                // tablafinal points to the same table object, not a copy, so the row added later
                // is seen through it.
                tablafinal = dtdetalle;
                DataRow row = dtdetalle.NewRow();
                // Captures everything TK has accumulated up to the amount in words as the header
                // piece.
                row["detalle"] = TK.ticket;

                PictureBox imagenQR = new PictureBox();
                // The QR file is decoded and encoded again as JPEG into a memory stream. That
                // stream's buffer is both stored in the row and returned as Grafico.
                imagenQR.Image = new Bitmap(new MemoryStream(File.ReadAllBytes(@"c:\xmlpos\codigoqr.jpg")), false);
                MemoryStream stream = new MemoryStream();
                imagenQR.Image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                row["grafico"] = stream.GetBuffer();

                // Cleared so the legal footer below is collected on its own for "pie1".
                TK.ticket = "";
                ticket.AddFooterLine("");
                ticket.AddFooterLine("");
                ticket.AddFooterLine("");
                ticket.AddFooterLine("  \"Esta factura contribuye al desarrollo");
                ticket.AddFooterLine("   del país, el uso ilícito será");
                ticket.AddFooterLine("   sancionado penalmente ");
                ticket.AddFooterLine("   de acuerdo a Ley\"");
                ticket.AddFooterLine("");
                // The legend comes from the invoice header. It is printed between the fixed legal
                // text and the issuance-mode notice.
                ticket.AddFooterLine(pfacturaDto.cabecera.leyenda);
                ticket.AddFooterLine("");
                // 1 means online issuance. Every other value prints the offline notice that points
                // to the tax authority site.
                if (pTipoEmision == 1)
                    ticket.AddFooterLine("\"Este documento es una impresión de un Documento Digital emitido en una Modalidad de Facturación en Línea\"");
                else
                    ticket.AddFooterLine("\"“Este documento es la Representación Gráfica de un Documento Fiscal Digital emitido fuera de línea, verifique su envío con su proveedor o en la página web www.impuestos.gob.bo\"");

                TK.TextoIzquierda("");
                TK.TextoIzquierda("  \"Esta factura contribuye al desarrollo");
                TK.TextoIzquierda("   del país, el uso ilícito será");
                TK.TextoIzquierda("   sancionado penalmente ");
                TK.TextoIzquierda("   de acuerdo a Ley\"");
                TK.TextoIzquierda("");
                TK.ImpresionInicio(pfacturaDto.cabecera.leyenda);
                TK.TextoIzquierda("");
                if (pTipoEmision == 1)
                    TK.ImpresionInicio("\"Este documento es una impresión de un Documento Digital emitido en una Modalidad de Facturación en Línea\"");
                else
                    TK.ImpresionInicio("\"“Este documento es la Representación Gráfica de un Documento Fiscal Digital emitido fuera de línea, verifique su envío con su proveedor o en la página web www.impuestos.gob.bo\"");

                // Legal footer text captured. TK is cleared again so the cashier block goes into
                // "pie2".
                row["pie1"] = TK.ticket;
                TK.ticket = "";

                // A second cancellation mark at the foot. For CreaTicket it falls into "pie2".
                if (pDatosComplementoImpresionDto.Anulado)
                {
                    ticket.AddFooterLine("***  A  N  U  L  A  D  A  ***");
                    TK.TextoIzquierda("***  A  N  U  L  A  D  A  ***");
                }
                ticket.AddFooterLine("");
                ticket.AddFooterLine("Cajero: " + pfacturaDto.cabecera.usuario);
                ticket.AddFooterLine("");
                ticket.AddFooterLine("----------------------------------------");
                // The Ticket2 line and the CreaTicket line pad the order label with different
                // amounts of leading space.
                ticket.AddFooterLine("      Pedido: " + pDatosComplementoImpresionDto.Comanda);
                ticket.AddFooterLine("----------------------------------------");
                ticket.AddFooterLine("");

                TK.LiteralImporte("");
                TK.LiteralImporte("Cajero: " + pfacturaDto.cabecera.usuario);
                TK.LiteralImporte("");
                TK.LiteralImporte("----------------------------------------");
                TK.LiteralImporte(" Pedido: " + pDatosComplementoImpresionDto.Comanda);
                TK.LiteralImporte("----------------------------------------");
                TK.LiteralImporte("");

                // Ticket2 gets the line centred through centrarTexto, while CreaTicket centres it
                // through TextoCentro.
                ticket.AddFooterLine(ticket.centrarTexto("Terminal: " + pDatosComplementoImpresionDto.PuntoVenta));
                TK.TextoCentro("Terminal: " + pDatosComplementoImpresionDto.PuntoVenta);

                // Cashier, order and terminal text captured as "pie2".
                row["pie2"] = TK.ticket;
                TK.ticket = "";

                // For the "PEDIDOS" point of sale, two extra blank lines are added and, further
                // down, the paper is not cut.
                if (pDatosComplementoImpresionDto.PuntoVenta == "PEDIDOS")
                {
                    ticket.AddFooterLine("");
                    ticket.AddFooterLine("");
                    TK.AgregaSaltoLinea();
                    TK.AgregaSaltoLinea();
                }
                // The single row is added only after all three text pieces and the image are set.
                dtdetalle.Rows.Add(row);
                tablafinal = dtdetalle;
                // The printer is driven only when this is not a digital copy and not a reprint.
                // The Ticket2 footer built above is therefore discarded in those cases.
                if (!CopiaDigital)
                {
                    if (!pDatosComplementoImpresionDto.ReimprimirFactura)
                        ticket.PrintTicket(ticket.NombreImpresora());
                }
                TK.ticket = "";
                // A cut also needs a point of sale other than "PEDIDOS".
                if (!CopiaDigital)
                {
                    if (pDatosComplementoImpresionDto.PuntoVenta != "PEDIDOS" && !pDatosComplementoImpresionDto.ReimprimirFactura)
                        TK.CortaTicket();
                }
                FacturaImpresionDto reimpresionDto = new FacturaImpresionDto();
                // The table holds one row, so this loop fills the result once. Grafico is taken
                // from the stream, not from the row.
                foreach (DataRow dr in tablafinal.Rows)
                {
                    reimpresionDto.Cabecera = dr["detalle"].ToString();
                    reimpresionDto.Pie1 = dr["pie1"].ToString();
                    reimpresionDto.Pie2 = dr["pie2"].ToString();
                    reimpresionDto.Grafico = stream.GetBuffer();
                }
                return reimpresionDto;
            }
            catch (Exception ex)
            {
                // The error is shown to the user, then returned as Cabecera text with empty
                // footers and a null Grafico. Callers get this object instead of an exception.
                MessageBox.Show(ex.Message, "Mensaje al usuario");
                return new FacturaImpresionDto { Cabecera = ex.Message, Pie1 = "", Pie2 = "", Grafico = null };
            }
        }

    }
}
