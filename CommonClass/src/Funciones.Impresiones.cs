/*
 * Composes receipt-printer text for invoices, sales notes, vouchers and receivables slips through
 * CreaTicket. It also paints gradient backgrounds for forms and offers helpers for number parsing,
 * month names, month boundaries, printer lookup by name and email checks. The invoice method reads
 * two dates from the database, picks one of two layouts by comparing them, and returns the text
 * without printing it. When it uses the newer layout it also fills a one-row table, writes that
 * table's schema to c:\xmlpos, and passes the QR fields to generaQR. The other print methods each
 * build their text and end with ImprimirTodo followed by CortaTicket.
 */
namespace CommonClass
{
    using DataAccessLayer;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using ThoughtWorks.QRCode.Codec;

    public partial class Funciones
    {
        /// <summary>
        /// Builds the invoice text; when the server date has reached the SFV date
        /// (fechaImplementacionSFV &lt;= time), it also fills a single-row "dtdetalle" table with
        /// the body, header and two footer blocks, writes its schema and produces the QR image. In
        /// that branch the string it returns joins those blocks again, followed by the text
        /// appended after them.
        /// </summary>
        public static string ArmaFacturaFactura(string Num_Suc_Renta, string Direccion_Suc, string Telefonos_Suc, string sfc, string Nit_Empresa, int Factura, string Autorizacion, System.DateTime FechaRegistro, string Nombre, string Nit, bool Anulado, DateTime Fecha_Anulacion, string CodigoControl, DateTime Fecha_limite_Emision, string Nom_Cajero, int Comanda, DataTable dtDetalle, double Efectivo, double Descuento, double Tarjeta, double Cambio, double CxC, string PuntoVenta, string NombreDescuento, string NombreEmpresa, string nombreEmpresaPrincipal, string actividadEconomica, string pcDirCentral, string pctelCentral, int fuenteImpresion, string glosamultiple)
        {
            // Every argument except pcDirCentral and pctelCentral is first copied into a matching
            // UF field, before any database call or text is built.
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
            DataTable tabla = new DataTable();
            DataTable table2 = new DataTable();
            DataTable tabla6 = null;
            DataTable tabla7 = null;
            ConexionBDCOI bdcoi = new ConexionBDCOI();
            // This single-row table receives the invoice in three text blocks: "detalle" for the
            // body up to the emission deadline, "pie1" for the legal warning, and "pie2" for the
            // cashier-to-terminal lines. "grafico" is declared as a byte-array column.
            DataTable tabla8 = new DataTable("dtdetalle");
            DataColumn column = new DataColumn("detalle", typeof(string));
            tabla8.Columns.Add(column);
            tabla8.Columns.Add("grafico", Type.GetType("System.Byte[]"));
            tabla8.Columns.Add("pie1", typeof(string));
            tabla8.Columns.Add("pie2", typeof(string));
            // Both scalar functions run on the bdcoi connection string. The SFV date is stored in
            // the fechaImplementacionSFV field and the server clock in time, and every later
            // "fechaImplementacionSFV <= time" test uses these two values to choose between the
            // newer and older layout.
            ScalarFunctions functions = new ScalarFunctions("SELECT [COI].[CheckObtieneFechaSFV]()");
            fechaImplementacionSFV = Convert.ToDateTime(functions.EjecutaFuncion(bdcoi.Cadena()));
            DateTime time;
            ScalarFunctions functions2 = new ScalarFunctions("SELECT [COI].[CheckFechaServidor]()");
            time = Convert.ToDateTime(functions2.EjecutaFuncion(bdcoi.Cadena()));
            // The folder must exist before generaQR and WriteXmlSchema below write into it.
            if (!Directory.Exists(@"c:\xmlpos"))
            {
                Directory.CreateDirectory(@"c:\xmlpos");
            }
            CreaTicket ticket = new CreaTicket(true, "");
            // The cash drawer opens only when part of the payment is cash, so card-only or
            // receivable-only sales leave it closed.
            if (Efectivo != 0.0)
            {
                ticket.AbreCajon();
            }
            // If the selling company is not the main company, the header reads "FACTURA POR
            // TERCEROS" and shows both names. Otherwise it shows the main company and either the
            // head office plus branch block (newer layout, using ciudad) or the branch with its
            // sfc and ciudadSucursal (older layout).
            if (NombreEmpresa == nombreEmpresaPrincipal)
            {
                ticket.TextoCentro(nombreEmpresaPrincipal);
                if (fechaImplementacionSFV <= time)
                {
                    ticket.TextoCentro("Casa Matriz");
                    ticket.TextoCentro(pcDirCentral);
                    ticket.TextoCentro(pctelCentral + " " + ciudad + " - Bolivia");
                    ticket.TextoCentro("Sucursal " + Num_Suc_Renta);
                    ticket.TextoCentro(Direccion_Suc);
                    ticket.TextoCentro("Telef. " + Telefonos_Suc);
                    ticket.TextoCentro(ciudad + " - Bolivia");
                    ticket.TextoCentro("FACTURA ORIGINAL");
                }
                else
                {
                    ticket.TextoCentro("Sucursal " + Num_Suc_Renta);
                    ticket.TextoCentro(Direccion_Suc);
                    ticket.TextoCentro("Telef. " + Telefonos_Suc);
                    ticket.TextoCentro("SFC " + sfc);
                    ticket.TextoCentro(ciudadSucursal + " - Bolivia");
                    ticket.TextoCentro("FACTURA");
                }
                ticket.LineasGuion();
            }
            else
            {
                ticket.TextoCentro(nombreEmpresaPrincipal);
                ticket.TextoCentro("FACTURA POR TERCEROS");
                ticket.LineasGuion();
                ticket.TextoCentro(NombreEmpresa);
            }
            ticket.TextoCentro("N.I.T. " + Nit_Empresa);
            ticket.TextoCentro("FACTURA No: " + Factura.ToString());
            ticket.TextoCentro("AUTORIZACION No: " + Autorizacion);
            ticket.LineasGuion();
            // The economic activity line and the "Señor(es)" label appear only in the newer
            // layout. The older layout prints "Nombre" instead.
            if (fechaImplementacionSFV <= time)
            {
                ticket.LiteralImporte("Actividad Ecónomica: " + actividadEconomica);
                ticket.AgregaSaltoLinea();
                ticket.AgregaSaltoLinea();
            }
            ticket.LiteralImporte("Fecha:  " + FechaRegistro.ToShortDateString() + "  Hora:  " + FechaRegistro.ToLongTimeString());
            if (fechaImplementacionSFV <= time)
            {
                ticket.LiteralImporte("Señor(es): " + Nombre);
            }
            else
            {
                ticket.LiteralImporte("Nombre: " + Nombre);
            }
            ticket.LiteralImporte("NIT/CI: " + Nit);
            // Voided invoices carry the voided stamp and the void date here, and the stamp is
            // repeated in the footer of either layout.
            if (Anulado)
            {
                ticket.LineasGuion();
                ticket.TextoCentro("***  A  N  U  L  A  D  A  ***");
                ticket.TextoCentro("fecha Anulacion:" + Fecha_Anulacion.ToShortDateString() + " - " + Fecha_Anulacion.ToLongTimeString());
                ticket.LineasGuion();
            }
            ticket.LineasGuion();
            ticket.EncabezadoVenta(false);
            ticket.LineasGuion();
            double num2 = 0.0;
            ticket.TextoCentro(nombreEmpresaPrincipal);
            // Each detail row prints DESCRIPCION, CANTIDAD truncated to an int by Convert.ToInt32,
            // UNIT and IMPORTE, and num2 accumulates IMPORTE as the pre-discount sum.
            foreach (DataRow row in dtDetalle.Rows)
            {
                    ticket.AgregaArticulo(row["DESCRIPCION"].ToString(), System.Convert.ToInt32(row["CANTIDAD"]), System.Convert.ToDouble(row["UNIT"]), Convert.ToDouble(row["IMPORTE"]));
                    int length = row["DESCRIPCION"].ToString().Trim().Length;
                    // glosamultiple is compared against the literal string "True", so only that
                    // exact text enables continuation lines for descriptions longer than 17 (0x11)
                    // trimmed characters.
                    if ((glosamultiple == "True") && (length > 0x11))
                    {
                        // num5 is the number of 17-character lines rounded up. For a 40-character
                        // description, 40/17 = 2 with remainder 6, so num5 becomes 3.
                        int num5 = length / 0x11;
                        int num6 = length % 0x11;
                        if (num6 > 0)
                        {
                            num5++;
                        }
                        string text = "";
                        string nuevalinea = "";
                        // The loop runs num5 - 1 times, and each pass prints everything from
                        // offset 17*i onward. With 40 characters, the first extra line is
                        // characters 17 to 39 (23 chars) and the second is characters 34 to 39 (6
                        // chars).
                        for (int i = 1; i < num5; i++)
                        {
                            if (length > (0x11 * i))
                            {
                                text = row["DESCRIPCION"].ToString().Trim().Remove(0, 0x11 * i);
                            }
                            ticket.AgregaArticulovacio(text.Trim());
                        }
                    }

                    num2 += Convert.ToDouble(row["IMPORTE"]);                    
            }
                
            ticket.LineasGuion();
            if (Descuento != 0.0)
            {
                double num4 = num2 - Convert.ToDouble(Descuento);
            }
            else
            {
                double num4 = num2;
             }
            ticket.LineasTotales();
            // "TOTAL A PAGAR" shows num2, the plain sum of the item amounts, and the discount line
            // follows it only when Descuento is nonzero.
            ticket.AgregaTotales("TOTAL A PAGAR: Bs   ", num2);
            if (Descuento != 0.0)
            {
                ticket.AgregaTotales("[" + NombreDescuento + "]Descuento: Bs ", Descuento);
            }
            // The invoice total comes from the payments rather than the items: cash plus card plus
            // receivables minus change, rounded to 2 decimals. For example, 100 + 0 + 0 - 15.5
            // gives 84.5. This num3 value feeds TOTAL FACTURA, the amount in words and the QR
            // data.
            double num3 = Math.Round(((Efectivo + Tarjeta) + CxC) - Cambio, 2);
            ticket.AgregaTotales("TOTAL FACTURA: Bs ", num3);
            if (Efectivo != 0.0)
            {
                ticket.AgregaTotales("Efectivo: Bs ", Efectivo);
            }
            if (Tarjeta != 0.0)
            {
                ticket.AgregaTotales("Tarjeta: Bs ", Tarjeta);
            }
            if (CxC != 0.0)
            {
                ticket.AgregaTotales("Cuentas por Cobrar: Bs ", CxC);
            }
            if (Cambio != 0.0)
            {
                ticket.AgregaTotales("CAMBIO: Bs ", Cambio);
            }
            // The amount in words is taken from num3's string form, converted by
            // Numaletras.ToCardinal and then upper-cased.
            ticket.LiteralImporte("SON: " + Numaletras.ToCardinal(Convert.ToString(num3)).ToUpper());
            ticket.AgregaSaltoLinea();
            ticket.LineasGuion();
            ticket.AgregaSaltoLinea();
            // In the newer layout, the text buffer is captured into the table row and then cleared
            // at each block boundary, so each column holds only the lines written since the
            // previous capture.
            if (fechaImplementacionSFV <= time)
            {
                ticket.TextoIzquierda("CODIGO DE CONTROL: " + CodigoControl);
                ticket.AgregaSaltoLinea();
                ticket.TextoIzquierda("FECHA LIMITE DE EMISION: " + Fecha_limite_Emision.ToShortDateString());
                ticket.AgregaSaltoLinea();
                DataRow row = tabla8.NewRow();
                row["detalle"] = ticket.ticket;
                ticket.ticket = "";
                ticket.AgregaSaltoLinea();
                // picEncodedBarCode is replaced by a fresh 140x140 PictureBox before generaQR is
                // called.
                picEncodedBarCode = new PictureBox();
                picEncodedBarCode.Height = 140;
                picEncodedBarCode.Width = 140;
                // The QR payload joins these fields with "|": company NIT, main company name,
                // invoice number, authorization, short registration date, num3, control code,
                // short deadline date, two literal zeros, customer NIT and customer name.
                generaQR(Nit_Empresa + "|" + nombreEmpresaPrincipal + "|" + Factura.ToString() + "|" + Autorizacion + "|" + FechaRegistro.ToShortDateString() + "|" + num3 + "|" + CodigoControl + "|" + Fecha_limite_Emision.ToShortDateString() + "|0|0|" + Nit + "|" + Nombre, 4, 7, @"c:\xmlpos\");
                string fileName = @"c:\xmlpos\factura.xml";
                // Only the table's schema is written to factura.xml, and it is written before the
                // row is added below.
                tabla8.WriteXmlSchema(fileName);
                tabla = tabla8;
                
                ticket.TextoDerecha("\"LA ALTERACIÓN, FALSIFICACIÓN O");
                ticket.TextoDerecha("COMERCIALIZACIÓN ILEGAL DE ESTE");
                ticket.TextoDerecha(" DOCUMENTO, TIENE CÁRCEL\"");
                row["pie1"] = ticket.ticket;
                ticket.ticket = "";
                ticket.AgregaSaltoLinea();
                if (Anulado)
                {
                    ticket.TextoCentro("***  A  N  U  L  A  D  A  ***");
                }
                ticket.TextoCentro("Cajero: " + Nom_Cajero + " Pedido: " + Comanda.ToString());
                ticket.TextoCentro("Reg. 1");
                // Footer text is resolved in two steps. The first procedure maps the registration
                // date to an ID_TEXTO, read from row 0, which throws IndexOutOfRangeException if
                // no row comes back. The second procedure lists that text's lines, each printed
                // trimmed and centered.
                DAL dal = new DAL("COI.FECHAS_TEXTO_PIE_FACTURA");
                dal.AgregarParametro("@fecha", FechaRegistro);
                tabla6 = dal.RealizarConsulta(bdcoi.Cadena());
                DAL dal2 = new DAL("COI.LISTA_TEXTO_PIE_FACTURA");
                dal2.AgregarParametro("@idTexto", Convert.ToInt32(tabla6.Rows[0]["ID_TEXTO"].ToString()));
                tabla7 = dal2.RealizarConsulta(bdcoi.Cadena());
                foreach (DataRow row2 in tabla7.Rows)
                {
                    string textoLinea = row2["TEXTO_LINEA"].ToString();
                    ticket.TextoCentro(textoLinea.Trim());
                }
                ticket.TextoCentro("Terminal: " + PuntoVenta);
                // "pie2" receives the cashier, register, footer text and terminal lines. The
                // buffer is then emptied, and the three blocks are put back in front of it below.
                row["pie2"] = ticket.ticket;
                ticket.ticket = "";
                // For the "PEDIDOS" terminal, the two blank lines are added after pie2 was
                // captured. They stay in the buffer and end up after the three blocks when the
                // text is rebuilt below.
                if (PuntoVenta == "PEDIDOS")
                {
                    ticket.AgregaSaltoLinea();
                    ticket.AgregaSaltoLinea();
                }
                // The row is added only after all three text columns are set.
                tabla8.Rows.Add(row);
                ticket.ticket = row["detalle"].ToString() + row["pie1"] + row["pie2"] + ticket.ticket;
            }
            else
            {
                // The older layout centers the control code, uses a different legal notice, and
                // builds no table, schema or QR.
                ticket.TextoCentro("CODIGO DE CONTROL: " + CodigoControl);
                ticket.AgregaSaltoLinea();
                ticket.TextoCentro("FECHA LIMITE DE EMISION: " + Fecha_limite_Emision.ToShortDateString());
                ticket.AgregaSaltoLinea();
                ticket.TextoCentro("La reproduccion total o parcial y/o el");
                ticket.TextoCentro("uso no autorizado de esta nota fiscal,");
                ticket.TextoCentro("constituye un delito a ser sancionado");
                ticket.TextoCentro("Conforme a Ley");
                ticket.AgregaSaltoLinea();
                if (Anulado)
                {
                    ticket.TextoCentro("***  A  N  U  L  A  D  A  ***");
                }
                ticket.TextoCentro("Cajero: " + Nom_Cajero + " Pedido: " + Comanda.ToString());
                ticket.TextoCentro("Reg. 1");
                DAL dal3 = new DAL("COI.FECHAS_TEXTO_PIE_FACTURA");
                dal3.AgregarParametro("@fecha", FechaRegistro);
                tabla6 = dal3.RealizarConsulta(bdcoi.Cadena());
                DAL dal4 = new DAL("COI.LISTA_TEXTO_PIE_FACTURA");
                dal4.AgregarParametro("@idTexto", Convert.ToInt32(tabla6.Rows[0]["ID_TEXTO"].ToString()));
                tabla7 = dal4.RealizarConsulta(bdcoi.Cadena());
                foreach (DataRow row3 in tabla7.Rows)
                {
                    string textoLinea = row3["TEXTO_LINEA"].ToString();
                    ticket.TextoCentro(textoLinea.Trim());
                }
                ticket.TextoCentro("Terminal: " + PuntoVenta);
                if (PuntoVenta == "PEDIDOS")
                {
                    ticket.AgregaSaltoLinea();
                    ticket.AgregaSaltoLinea();
                }
            }
            // The text is returned and nothing is printed here, so the caller must send it to the
            // printer.
            return ticket.ticket;
        }

        /// <summary>
        /// Header fields come from row 0 of dtNotaVenta. Grid cell 1 is the description, cell 3 the
        /// quantity and cell 5 the line total.
        /// </summary>
        public static void ImpresionNotaVenta(DataTable dtNotaVenta, DataGridView NotaVentaDetalle, string nombreSuc, string nombreDeposito)
        {
            string s = Convert.ToInt32(dtNotaVenta.Rows[0]["NRO_NOTA_VENTA"]).ToString();
            string str2 = dtNotaVenta.Rows[0]["NOMBRE"].ToString();
            string str3 = Convert.ToDateTime(dtNotaVenta.Rows[0]["FECHA_HORA_REGISTRO"]).ToString();
            string str4 = dtNotaVenta.Rows[0]["SUCURSAL"].ToString();
            string str5 = dtNotaVenta.Rows[0]["COD_USUARIO"].ToString();
            decimal d = new decimal();
            CreaTicket ticket = new CreaTicket(true, "");
            ticket.TextoCentro("SUC: " + str4);
            ticket.TextoCentro(nombreDeposito);
            string str6 = dtNotaVenta.Rows[0]["NOMBRE"].ToString();
            ticket.TextoIzquierda("Fecha Hora: " + str3);
            ticket.TextoIzquierda("Nro. Nota Venta: " + s);
            ticket.TextoIzquierda("Cliente: " + str2);
            // Branches whose COD_SUCURSAL is 8 or higher also print the MERCADO and VENDEDOR
            // columns.
            if (Convert.ToInt32(dtNotaVenta.Rows[0]["COD_SUCURSAL"].ToString()) >= 8)
            {
                string str7 = dtNotaVenta.Rows[0]["MERCADO"].ToString();
                string str8 = dtNotaVenta.Rows[0]["VENDEDOR"].ToString();
                ticket.TextoIzquierda("Mercado: " + str7);
                ticket.TextoIzquierda("Vendedor: " + str8);
            }
            ticket.LineasGuion();
            ticket.TextoIzquierda("        ARTICULO  CANT   P.UNIT    TOTAL");
            ticket.LineasGuion();
            decimal num = 0M;
            for (int i = 0; i < NotaVentaDetalle.Rows.Count; i++)
            {
                string str9 = NotaVentaDetalle.Rows[i].Cells[1].Value.ToString().Trim();
                decimal num3 = Convert.ToDecimal(NotaVentaDetalle.Rows[i].Cells[3].Value.ToString());
                num += num3;
                // The unit price is derived as line total / quantity, rounded to 5 decimals. For
                // example, 12.5 / 3 gives 4.16667. A zero quantity makes the decimal division
                // throw DivideByZeroException.
                decimal num4 = decimal.Round((decimal)(Convert.ToDecimal(NotaVentaDetalle.Rows[i].Cells[5].Value) / Convert.ToDecimal(NotaVentaDetalle.Rows[i].Cells[3].Value)), 5);
                decimal num5 = Convert.ToDecimal(NotaVentaDetalle.Rows[i].Cells[5].Value);
                ticket.TextoIzquierda(str9);
                ticket.ImrpimirNotaVentaDetalle("                ", num3, num4, num5);
                d += num5;
            }
            ticket.LineasGuion();
            // The TOTAL line reuses the detail format: summed quantities, 0 as the unit price, and
            // the summed line totals.
            ticket.ImrpimirNotaVentaDetalle("TOTAL           ", num, 0M, d);
            ticket.LineasTotales();
            ticket.TextoDerecha("USR: " + str5);
            ticket.ImprimirTodo();
            ticket.CortaTicket();
        }

        /// <summary>
        /// Fills the whole form rectangle with a path gradient from a red center to dark blue
        /// edges, or to RGB(57,117,153) edges when tipoEmpresa is "2". It is meant to be called
        /// from a Paint handler with that handler's event args.
        /// </summary>
        public static void FondoSolido(PaintEventArgs e, Form Form, string tipoEmpresa = "1")
        {
            GraphicsPath path = new GraphicsPath();       
            Rectangle rect = new Rectangle(0, 0, Form.Width, Form.Height);
            path.AddRectangle(rect);
            PathGradientBrush brush = new PathGradientBrush(path);
            if(tipoEmpresa == "2")brush.SurroundColors = new Color[] { Color.FromArgb(57, 117, 153) };
            else brush.SurroundColors = new Color[] { Color.DarkBlue };
            brush.CenterColor = Color.Red;
            e.Graphics.FillPath(brush, path);
            brush.FocusScales = new PointF(0.3f, 0.8f);
        }
        /// <summary>
        /// Paints a path gradient over the form from a Lavender center out to RGB(57,117,153)
        /// edges.
        /// </summary>
        public static void FondoDegradadoHaciadentro(PaintEventArgs e, Form Form, string tipoEmpresa = "1")
        {
            GraphicsPath path = new GraphicsPath();          
            Rectangle rect = new Rectangle(0, 0, Form.Width, Form.Height);
            path.AddRectangle(rect);
            PathGradientBrush brush = new PathGradientBrush(path);
            if (tipoEmpresa == "2") brush.SurroundColors = new Color[] { Color.FromArgb(57, 117, 153) };
            else brush.SurroundColors = new Color[] { Color.FromArgb(57, 117, 153) };
            brush.CenterColor = Color.Lavender;
            e.Graphics.FillPath(brush, path);
            brush.FocusScales = new PointF(0.3f, 0.8f);
        }
        /// <summary>
        /// Paints a path gradient from an RGB(0,92,185) center to Ivory edges, or to
        /// RGB(57,117,153) edges when tipoEmpresa is "2". It fills with FillRectangle over the same
        /// bounds as the path.
        /// </summary>
        public static void FondoDegradadoHaciaFuera(PaintEventArgs e, Form Form, string tipoEmpresa = "1")
        {
            GraphicsPath path = new GraphicsPath();         
            Rectangle rect = new Rectangle(0, 0, Form.Width, Form.Height);
            path.AddRectangle(rect);
            PathGradientBrush brush = new PathGradientBrush(path);
            brush.CenterColor = Color.FromArgb(0,92,185);
            if (tipoEmpresa == "2") brush.SurroundColors = new Color[] { Color.FromArgb(57, 117, 153) };
            else brush.SurroundColors = new Color[] { Color.Ivory };
                e.Graphics.FillRectangle(brush, 0, 0, Form.Width, Form.Height);
        }

        /// <summary>
        /// Always opens the cash drawer. TipoVale true labels the value column "CANT.", otherwise
        /// "MONTO". Each row prints DESCRIPCION, NUMERO and MONTO as a decimal, and the slip ends
        /// with a signature line.
        /// </summary>
        public static void Impresionvales(DataTable dtDetalle, string NombreCajero, DateTime FechaHora, bool TipoVale, string Cliente, string sucursal)
        {
            CreaTicket ticket = new CreaTicket(true, "");
            ticket.AbreCajon();
            ticket.TextoCentro(sucursal);
            ticket.TextoCentro("DETALLE DE VALE");
            ticket.TextoIzquierda("Cliente: " + Cliente.Trim());
            ticket.TextoIzquierda("Usuario: " + NombreCajero);
            ticket.TextoIzquierda("Fecha: " + FechaHora.ToShortDateString() + " " + FechaHora.ToLongTimeString());
            ticket.LineasGuion();
            if (TipoVale)
            {
                ticket.EncabezadoVeles("CANT.");
            }
            else
            {
                ticket.EncabezadoVeles("MONTO");
            }
            ticket.LineasGuion();
            foreach (DataRow row in dtDetalle.Rows)
            {
                ticket.DetalleVales(row["DESCRIPCION"].ToString(), row["NUMERO"].ToString(), Convert.ToDecimal(row["MONTO"]));
            }
            ticket.LineasGuion();
            ticket.AgregaSaltoLinea();
            ticket.AgregaSaltoLinea();
            ticket.AgregaSaltoLinea();
            ticket.TextoCentro("____________________");
            ticket.TextoCentro("FIRMA");
            ticket.ImprimirTodo();
            ticket.CortaTicket();
        }

        /// <summary>
        /// Lists every detail row, sums IMPORTE into the total, and ends with a signature block
        /// naming NombreSolicitante.
        /// </summary>
        public static void ImpresionCuentasPorCobrarMesas(DataTable dtDetalle, string NomCliente, int Comanda, string Sitio, string NomUsuario, System.DateTime FechaHora, int NumeroFactura, string NombreSolicitante, string Sucursal)
        {
            double num = 0.0;
            CreaTicket ticket = new CreaTicket(true, "");
            ticket.TextoCentro(Sucursal);
            ticket.TextoCentro("CUENTAS POR COBRAR");
            ticket.TextoCentro("Sitio: " + Sitio);
            ticket.TextoCentro("Usuario: " + NomUsuario);
            ticket.TextoCentro(FechaHora.ToShortDateString() + " " + FechaHora.ToLongTimeString());
            ticket.TextoCentro("Nro. Factura: " + NumeroFactura.ToString());
            ticket.LineasGuion();
            ticket.EncabezadoVenta(false);
            ticket.LineasGuion();
            foreach (DataRow row in dtDetalle.Rows)
            {
                string categoria = Convert.ToString(row["DESCRIPCION"]);
                ticket.DetalleCuentasPorCobrarMesas(Convert.ToString(row["DESCRIPCION"]), Convert.ToDouble(row["CANTIDAD"]), Convert.ToDouble(row["UNIT"]), Convert.ToDouble(row["IMPORTE"]));
                num += Convert.ToDouble(row["IMPORTE"]);
            }
            ticket.LineasTotales();
            ticket.AgregaTotales("TOTAL: Bs ", num);
            ticket.LineasGuion();
            ticket.AgregaSaltoLinea();
            ticket.AgregaSaltoLinea();
            ticket.AgregaSaltoLinea();
            ticket.TextoCentro("____________________");
            ticket.TextoCentro("FIRMA");
            ticket.TextoCentro("NOMBRES Y APELLIDOS:");
            ticket.TextoCentro(NombreSolicitante);
            ticket.ImprimirTodo();
            ticket.CortaTicket();
        }

        public static void ImpresionCuentasPorCobrar(DateTime FechaHabCajero, DataTable dtDetalle, string NomCliente, int Comanda, string Sitio, string NomUsuario, System.DateTime FechaHora, int NumeroFactura, string NombreSolicitante, string Sucursal, double Descuento, bool turno, string codigocxc, string wcoi, string DocumentoNombreClienteCxC, bool ICE, double MontoICE, bool WL_RESTAURANTE, bool pers = false)
        {
            double num = 0.0;
            string str;
            if (turno)
            {
                str = "Manana";
            }
            else
            {
                str = "Tarde";
            }
            CreaTicket ticket = new CreaTicket(true, "");
            ticket.TextoCentro("Sucursal: " + Sucursal);
            // A title is printed only when pers is true. Code "0002" gives the staff title, and
            // any other code gives the client title.
            if (pers)
                if (codigocxc!="0002")
                    ticket.TextoCentro("CUENTAS POR COBRAR CLIENTE");
                else
                    ticket.TextoCentro(" CUENTAS POR COBRAR PERSONAL");
            ticket.TextoCentro("Para: " + Sitio);
            // WL_RESTAURANTE adds the order number at the top here and again as "Pedido." at the
            // bottom.
            if (WL_RESTAURANTE)
            {
                ticket.TextoCentro("Comanda: " + Comanda);
                
            }
            ticket.TextoCentro("Cajero: " + NomUsuario);
            ticket.TextoCentro(FechaHora.ToShortDateString() + " " + FechaHora.ToLongTimeString());
            ticket.TextoCentro(FechaHabCajero.ToShortDateString());
            ticket.TextoCentro("Venta Nro.: " + NumeroFactura.ToString());
            ticket.LineasGuion();
            ticket.EncabezadoVenta(false);
            ticket.LineasGuion();            
            // Rows whose CANTIDAD is blank (DBNull converts to "") or zero are skipped entirely,
            // so they neither print nor add to the total.
            foreach (DataRow row in dtDetalle.Rows)
                if (System.Convert.ToString(row["CANTIDAD"]).Trim() != "") 
                    if (System.Convert.ToDouble(row["CANTIDAD"]) != 0)
                {
                        ticket.DetalleCuentasPorCobrar(Convert.ToString(row["DESCRIPCION"]), Convert.ToDouble(row["CANTIDAD"]), Convert.ToDouble(row["UNIT"]), Convert.ToDouble(row["IMPORTE"]));
                        num += Convert.ToDouble(row["IMPORTE"]);
                }
            ticket.LineasTotales();
            // Totals by case, for a sum of 100: with discount 10 and ICE 5, the slip shows TOTAL
            // 100, DESCUENTO 10, ICE 5 and TOTAL A PAGAR 95. With no discount and no ICE, only
            // TOTAL 100 is shown. ICE counts only when the flag is set and MontoICE is nonzero.
            if (Descuento != 0.0)
            {
                ticket.AgregaTotales("TOTAL: Bs", num);
                ticket.AgregaTotales("DESCUENTO: Bs", Descuento);
                if (ICE && MontoICE != 0.0)
                {
                    ticket.AgregaTotales("ICE: Bs", MontoICE);
                    ticket.AgregaTotales("TOTAL A PAGAR: Bs", (num - Descuento) + MontoICE);
                }
                else
                {
                    ticket.AgregaTotales("TOTAL A PAGAR: Bs", (num - Descuento));
                }
            }
            else
            {
                if (ICE && MontoICE != 0.0)
                {
                    ticket.AgregaTotales("TOTAL: Bs", num);
                    ticket.AgregaTotales("ICE: Bs", MontoICE);
                    ticket.AgregaTotales("TOTAL A PAGAR: Bs", num + MontoICE);
                }
                else
                {
                    ticket.AgregaTotales("TOTAL: Bs", num);
                }
            }
            ticket.LineasGuion();
            // The receivable holder is labelled "Cliente" or "Personal" according to pers,
            // followed by the code and requester name, and wcoi "107" adds the document line.
            if (!pers)
                ticket.TextoIzquierda("Cliente: "+codigocxc+"-"+ NombreSolicitante);
            else
                ticket.TextoIzquierda("Personal: "+ codigocxc+"-" +NombreSolicitante);
            if (wcoi == "107")
                ticket.TextoIzquierda("Documento: " + DocumentoNombreClienteCxC);
            ticket.LineasGuion();
            ticket.AgregaSaltoLinea();
            ticket.AgregaSaltoLinea();
            ticket.AgregaSaltoLinea();
            ticket.TextoCentro("____________________");
            ticket.TextoCentro("FIRMA");
            ticket.TextoCentro("_________________________");
            ticket.TextoCentro("NOMBRES Y APELLIDOS:");
            if (WL_RESTAURANTE)
                ticket.TextoCentro("Pedido. "+Comanda);
            ticket.ImprimirTodo();
            
            ticket.CortaTicket();
        }
        /// <summary>
        /// Parses text by hand rather than through double.Parse. Commas are removed, one trailing
        /// dot is dropped, and the text is split at the first dot into integer and fraction parts.
        /// An empty string yields 0. Integer parts beyond the int range throw OverflowException,
        /// and text starting with "." throws FormatException.
        /// </summary>
        public static double TipoDouble(string num)
        {
            int num2 = 0;
            int num3 = 0;
            double num4;
            int num5 = 0;
            bool flag = true;
            if (num != "")
            {
                num = sincomas(num);
                if (num.Substring(num.Length - 1, 1) == ".")
                {
                    num = num.Substring(0, num.Length - 1);
                }               
            }
            for (int i = 1; i <= num.Length; i++)
            {
                if (num.Substring(i - 1, 1) == ".")
                {
                    num2 = int.Parse(num.Substring(0, i - 1));
                    // num3 is the fraction digits as an integer and num5 their count. For
                    // "1234.56", that gives num2 = 1234, num3 = 56 and num5 = 2, so the result is
                    // 1234 + 56/100. For "1.05", num3 = 5 over 10^2 keeps the leading zero.
                    num3 = int.Parse(num.Substring(i, num.Length - i));
                    num5 = num.Length - i;
                    flag = false;
                    break;
                }
            }
            if (flag)
            {
                if (num == "")
                {
                    num4 = 0.0;
                }
                else
                    num4 = int.Parse(num);
            }
            else
            {
                double num6 = ((double)num3) / Math.Pow(10.0, (double)num5);
                // For negative input the fraction is subtracted from the signed integer part.
                // "-3.25" gives -3 - 0.25 = -3.25, and "-0.5" gives int.Parse("-0") = 0, then 0 -
                // 0.5.
                num4 = num.StartsWith("-") ? ((double)num2) - num6 : ((double)num2) + num6;
            }
            return num4;
        }

        /// <summary>
        /// Returns the input with every comma removed, so "1,234,5" becomes "12345". A null input
        /// throws when Length is read.
        /// </summary>
        public static string sincomas(string cadena)
        {
            string str = "";
            for (int i = 0; i <= (cadena.Length - 1); i++)
            {
                if (cadena.Substring(i, 1) != ",")
                {
                    str = str + cadena.Substring(i, 1);
                }
            }
            return str;
        }

        /// <summary>
        /// Maps 1 to 12 to Spanish month names. Any other value, including 0 or 13, returns "SIN
        /// DATO".
        /// </summary>
        public static string MesLiteral(int Mes)
        {
            string str = "";
            switch (Mes)
            {
                case 1:
                    str = "Enero";
                    break;

                case 2:
                    str = "Febrero";
                    break;

                case 3:
                    str = "Marzo";
                    break;

                case 4:
                    str = "Abril";
                    break;

                case 5:
                    str = "Mayo";
                    break;

                case 6:
                    str = "Junio";
                    break;

                case 7:
                    str = "Julio";
                    break;

                case 8:
                    str = "Agosto";
                    break;

                case 9:
                    str = "Septiembre";
                    break;

                case 10:
                    str = "Octubre";
                    break;

                case 11:
                    str = "Noviembre";
                    break;

                case 12:
                    str = "Diciembre";
                    break;

                default:
                    str = "SIN DATO";
                    break;
            }
            return str;
        }

        /// <summary>
        /// For each installed printer, the name is the text after the last backslash, so
        /// "\\srv\Caja1" gives "Caja1". That name is compared with alias case-insensitively. The
        /// last match wins, "" means no match, and every printer path is also written to the
        /// console.
        /// </summary>
        public static string RutaImpresoraporAlias(string alias)
        {
            string retorno = "";

            foreach (string impresora in PrinterSettings.InstalledPrinters)
            {
                string nombreImpresora = "";
                System.Console.WriteLine("ruta: " + impresora);

                // Setting i to 0 on a backslash ends the loop after the decrement, so only
                // characters after the last backslash are kept.
                for (int i = impresora.Length - 1; i > -1; i--)
                {
                    if (impresora[i].ToString() != @"\") { nombreImpresora = impresora[i].ToString() + nombreImpresora; }
                    else i = 0;
                }
                if (nombreImpresora.ToUpper().ToString() == alias.ToString().ToUpper()) retorno = impresora.ToString().Trim();
            }
            return retorno;
        }
        
        /// <summary>
        /// Applies the same rule to one path: the text after the last backslash, trimmed. A path
        /// without a backslash is returned whole, and an empty path gives "".
        /// </summary>
        public static string ObtieneAliasImpresorasInstaladas(string ruta)
        {
            string retorno = "";
            string nombreImpresora = "";

                for (int i = ruta.Length - 1; i > -1; i--)
                {
                    if (ruta[i].ToString() != @"\") { nombreImpresora = ruta[i].ToString() + nombreImpresora; }
                    else i = 0;
                }

                retorno = nombreImpresora.Trim();
            return retorno;
        }

        /// <summary>
        /// Returns midnight of the month's last day, taking leap years into account, so any time in
        /// February 2024 gives 29 February.
        /// </summary>
        public static DateTime UltimoDiaMes(DateTime date)
        {
            return new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
        }

        public static DateTime PrimerDiaMes(DateTime Fecha)
        {
            // Builds a string such as "2024/3/01" and parses it with Convert.ToDateTime under the
            // current culture, so the time part is dropped.
            return Convert.ToDateTime(Fecha.Year.ToString() + "/" + Fecha.Month.ToString() + "/01");
        }

        /// <summary>
        /// Returns a one-column table, NombreImpresora, with MaxLength 200 and one row per
        /// installed printer in enumeration order.
        /// </summary>
        public static System.Data.DataTable ObtieneImpresorasInstaladas()
        {
            System.Data.DataTable impresoras = new System.Data.DataTable();
            System.Data.DataColumn col = new System.Data.DataColumn();
            col.DataType = Type.GetType("System.String");
            col.MaxLength = 200;
            col.ColumnName = "NombreImpresora";
            col.Caption = "NombreImpresora";
            impresoras.Columns.Add(col);
            foreach (String printerName in PrinterSettings.InstalledPrinters)
            {
                System.Data.DataRow row = impresoras.NewRow();
                row["NombreImpresora"] = printerName;
                impresoras.Rows.Add(row);
            }
            return impresoras;
        }

        public static string ImpresoraReportes()
        {
            string retorno = "";

            System.Data.DataTable impresoras = Funciones.ObtieneImpresorasInstaladas();

            foreach (System.Data.DataRow row in impresoras.Rows)
            {
                // Padding to 8 characters keeps Substring from throwing on shorter names. The last
                // 8 characters are then compared upper-cased to "REPORTES", so "HP Reportes"
                // matches, and the last matching printer wins.
                var impresora = row["NombreImpresora"].ToString().PadRight(8);
                if (impresora.ToUpper().Substring(impresora.Length - 8) == "REPORTES") retorno = row["NombreImpresora"].ToString();
            }
            return retorno;
        }

        public static string ImprimirEnImpresoraX(string Nombreimpresora)
        {
            string retorno = "";
            int tamano = Nombreimpresora.Length;
            System.Data.DataTable impresoras = Funciones.ObtieneImpresorasInstaladas();

            foreach (System.Data.DataRow row in impresoras.Rows)
            {
                // This works like the REPORTES lookup, but the suffix length is the argument's
                // length. An empty name has length 0, so the compared suffix is "" for every
                // printer and the last installed printer is returned.
                var impresora = row["NombreImpresora"].ToString().PadRight(tamano);
                if (impresora.ToUpper().Substring(impresora.Length - tamano) == Nombreimpresora.ToUpper()) retorno = row["NombreImpresora"].ToString();
            }
            return retorno;
        }

        public static bool ValidarEmail(string email)
        {
            string expresion = @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
            if (Regex.IsMatch(email, expresion))
            {
                if (Regex.Replace(email, expresion, string.Empty).Length == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        }
    }
}
