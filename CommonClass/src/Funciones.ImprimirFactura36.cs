/*
 * Builds a Bolivian invoice for a 36-column receipt printer in two parallel forms and returns the
 * printable parts as a one-row table. Every line goes both to a Ticket2_36 layout, which is
 * printed at the end unless reimprimirFactura is set, and to a CreaTicket36. The CreaTicket36
 * ticket text is cut into three chunks: detalle (header, items, totals), pie1 (legal legend) and
 * pie2 (cashier, order and footer text). The printed date comes from a database lookup by cashier
 * enabling number, the QR image is made in c:\xmlpos, and the footer text is chosen by
 * FechaRegistro. Any exception shows a message box and returns the table as far as it got.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DataAccessLayer;

namespace CommonClass
{
    public partial class Funciones
    {
        /// <summary>
        /// La factura de ImprimirFactura en papel de 36 columnas (Ticket2_36 y CreaTicket36).
        /// </summary>
        public static DataTable ImprimirFactura36(string Num_Suc_Renta, string Direccion_Suc, string Telefonos_Suc, string sfc, string Nit_Empresa, int Factura,
                                        string Autorizacion, DateTime FechaRegistro, string Nombre, string Nit, bool Anulado,
                                        DateTime Fecha_Anulacion, string CodigoControl, DateTime Fecha_limite_Emision, string Nom_Cajero,
                                        int Comanda, DataTable dtDetalle, double Efectivo,
                                        double Descuento, double Tarjeta, double Cambio, double CxC, string PuntoVenta,
                                        string NombreDescuento, string NombreEmpresa, string nombreEmpresaPrincipal, string actividadEconomica,
                                        string pcDirCentral, string pctelCentral, string Leyenda, int numHabilitacionCajero,
                                        int fuenteImpresion, string glosamultiple, bool reimprimirFactura, bool ICE, double MontoICE, DateTime horaRegistro, bool ImprimeHora, double Vale, bool Copia = false)
        {
            #region Construccion de Parametros a Funcion
            // The arguments are copied onto UF's members before the try, so they stay set even
            // when a later step fails into the catch.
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
            #endregion

            // Created outside the try so the catch can return it. A failure before dt22 is
            // assigned below leaves it an empty table with no columns; a later failure returns
            // dt22 without its row.
            DataTable resultado = new DataTable();
            try
            {
                DataTable dtPieFactura = new DataTable();


                DataTable dt = null;
                DataTable dt2 = null;
                ConexionBDCOI conexion = new ConexionBDCOI();

                #region estructurade dt y variables
                // Shape of the returned table: one row whose detalle, pie1 and pie2 hold the three
                // text chunks of ticket and whose grafico holds the QR image as JPEG bytes.
                DataTable dt22 = new DataTable("dtdetalle");
                dt22.Columns.Add(new DataColumn("detalle", typeof(string)));
                dt22.Columns.Add("grafico", Type.GetType("System.Byte[]"));
                dt22.Columns.Add("pie1", typeof(string));
                dt22.Columns.Add("pie2", typeof(string));

                // Stores the SFV start date in the fechaImplementacionSFV member. This call and
                // the next two each query the database before anything is printed. A null result
                // fails Convert.ToDateTime and lands in the catch.
                ScalarFunctions o1 = new ScalarFunctions("SELECT [COI].[CheckObtieneFechaSFV]()");
                fechaImplementacionSFV = Convert.ToDateTime(o1.EjecutaFuncion(conexion.Cadena())).Date;

                DateTime fechaProduccion;
                ScalarFunctions o2 = new ScalarFunctions("SELECT [COI].[CheckFechaServidor]()");
                fechaProduccion = Convert.ToDateTime(o2.EjecutaFuncion(conexion.Cadena())).Date;

                DateTime fecha;
                // The invoice date printed and placed in the QR comes from this lookup by
                // numHabilitacionCajero, not from FechaRegistro. Only its Date part is kept;
                // horaRegistro supplies the time when ImprimeHora is set.
                ScalarFunctions o3 = new ScalarFunctions("SELECT [COI].[CheckNroHabilitacionCajero](@nHabCaj)");
                o3.AgregarParametro("@nHabCaj", numHabilitacionCajero);
                fecha = Convert.ToDateTime(o3.EjecutaFuncion(conexion.Cadena())).Date;


                // Working folder for the QR image and for the factura.xml schema written later.
                if (!Directory.Exists("c:\\xmlpos"))
                {
                    Directory.CreateDirectory("c:\\xmlpos");
                }

                bool tipoImpr;


                // The registry value goes through Convert.ToInt32 and then ToBoolean, so 0 gives
                // false and any other number gives true. A value that can't become an int throws
                // into the catch.
                tipoImpr = Convert.ToBoolean(Convert.ToInt32(leerRegedit("TipoImpresora")));

       

                // Both renderers get the same content. t keeps header, sub-header, item, total,
                // summary and footer lines for PrintTicket, while ticket appends to its ticket
                // string, which is later cut into the returned chunks.
                Ticket2_36 t = new Ticket2_36();
                CreaTicket36 ticket = new CreaTicket36(true, "");

                // Called whenever Efectivo is non-zero, before any text is added.
                // reimprimirFactura does not change this.
                if (Efectivo != 0) ticket.AbreCajon();

                // Own-company invoice: main company, Casa Matriz address and phone, then a branch
                // block only when the branch number isn't zero. Otherwise the invoice is printed
                // as a third-party invoice under the main company's name.
                if (NombreEmpresa == nombreEmpresaPrincipal)
                {
                    t.AddHeaderLine(nombreEmpresaPrincipal, true);
                    t.AddHeaderLine("Casa Matriz", true);
                    t.AddHeaderLine(pcDirCentral, true);
                    // A phone line is skipped when the trimmed value is empty or "0"; every phone
                    // line below uses the same test.
                    if (pctelCentral.Trim() != "0" && pctelCentral.Trim() != "") t.AddHeaderLine("Telef. " + pctelCentral, true);
                    t.AddHeaderLine(ciudad + " - Bolivia", true);
                    // Convert.ToInt32 throws on a non-numeric Num_Suc_Renta. That ends in the
                    // catch, and PrintTicket is never reached.
                    if (Convert.ToInt32(Num_Suc_Renta) != 0)
                    {
                        t.AddHeaderLine("Sucursal " + Num_Suc_Renta, true);
                        t.AddHeaderLine(Direccion_Suc, true);
                        if (Telefonos_Suc.Trim() != "0" && Telefonos_Suc.Trim() != "") t.AddHeaderLine("Telef. " + Telefonos_Suc, true);
                        t.AddHeaderLine(ciudadSucursal + " - Bolivia", true);
                    }
                    t.AddHeaderLine("FACTURA ORIGINAL", true);
                    t.AddHeaderLine("------------------------------------", true);

                    ticket.TextoCentro(nombreEmpresaPrincipal);
                    ticket.TextoCentro("Casa Matriz");
                    ticket.LiteralImporte(t.centrarTexto(pcDirCentral));
                    if (pctelCentral.Trim() != "0" && pctelCentral.Trim() != "") ticket.TextoCentro("Telef. " + pctelCentral);
                    ticket.TextoCentro(pctelCentral + " " + ciudad + " - Bolivia");
                    if (Num_Suc_Renta != "0")
                    {
                        ticket.TextoCentro("Sucursal " + Num_Suc_Renta);
                        ticket.TextoCentro(t.centrarTexto(Direccion_Suc));
                        if (Telefonos_Suc.Trim() != "0" && Telefonos_Suc.Trim() != "") ticket.TextoCentro("Telef. " + Telefonos_Suc);
                        ticket.TextoCentro(ciudadSucursal + " - Bolivia"); // ciudad de la sucursal - bolivia
                    }
                    ticket.TextoCentro("FACTURA ORIGINAL");
                    ticket.TextoCentro("------------------------------------");
                }
                else
                {
                    // Third-party case: when the branch number is zero, the seller's Direccion_Suc
                    // and Telefonos_Suc are labeled Casa Matriz instead of Sucursal.
                    t.AddHeaderLine(nombreEmpresaPrincipal, true);
                    t.AddHeaderLine("FACTURA POR TERCEROS", true);
                    t.AddHeaderLine("------------------------------------", true);
                    t.AddHeaderLine(NombreEmpresa, true);
                    if (Convert.ToInt32(Num_Suc_Renta) != 0)
                    {
                        t.AddHeaderLine("Sucursal " + Num_Suc_Renta, true);
                        t.AddHeaderLine(Direccion_Suc, true);
                        if (Telefonos_Suc.Trim() != "0" && Telefonos_Suc.Trim() != "") t.AddHeaderLine("Telef. " + Telefonos_Suc, true);
                        t.AddHeaderLine(ciudadSucursal + " - Bolivia", true);
                    }
                    else
                    {
                        t.AddHeaderLine("Casa Matriz", true);
                        t.AddHeaderLine(Direccion_Suc, true);
                        if (Telefonos_Suc.Trim() != "0" && Telefonos_Suc.Trim() != "") t.AddHeaderLine("Telef. " + Telefonos_Suc, true);
                        t.AddHeaderLine(ciudadSucursal + " - Bolivia", true);
                    }
                    t.AddHeaderLine("------------------------------------", true);

                    ticket.TextoCentro(nombreEmpresaPrincipal);
                    ticket.TextoCentro("FACTURA POR TERCEROS");
                    ticket.TextoCentro("------------------------------------");
                    ticket.TextoCentro(NombreEmpresa);
                    if (Num_Suc_Renta != "0")
                    {
                        ticket.TextoCentro("Sucursal " + Num_Suc_Renta);
                        ticket.TextoCentro(t.centrarTexto(Direccion_Suc));
                        if (Telefonos_Suc.Trim() != "0" && Telefonos_Suc.Trim() != "") ticket.TextoCentro("Telef. " + Telefonos_Suc);
                        ticket.TextoCentro(ciudadSucursal + " - Bolivia"); // ciudad de la sucursal - bolivia
                    }
                    else
                    {
                        ticket.TextoCentro("Casa Matriz");
                        ticket.TextoCentro(t.centrarTexto(Direccion_Suc));
                        if (Telefonos_Suc.Trim() != "0" && Telefonos_Suc.Trim() != "") ticket.TextoCentro("Telef. " + Telefonos_Suc);
                        ticket.TextoCentro(ciudadSucursal + " - Bolivia");//ciudad de la sucursal - bolivia
                    }
                    ticket.TextoCentro("------------------------------------");
                }

                // The fiscal identifiers follow either header on both renderers.
                t.AddHeaderLine("N.I.T. "+Nit_Empresa, true); // nit de la empresa
                t.AddHeaderLine("FACTURA No: " + Factura.ToString(), true); // factura de la empresa --
                t.AddHeaderLine("AUTORIZACION No: " + Autorizacion, true); // auyorizacion de atrav de la empresa
                t.AddHeaderLine("------------------------------------", true);
                t.AddSubHeaderLine("Actividad Ecónomica: " + actividadEconomica);
                // When ImprimeHora is set, horaRegistro's long time is added after the date; both
                // renderers make the same choice.
                if (ImprimeHora)
                    t.AddSubHeaderLine("Fecha    : " + fecha.ToShortDateString() + " " + horaRegistro.ToLongTimeString());
                else
                    t.AddSubHeaderLine("Fecha    : " + fecha.ToShortDateString());
                t.AddSubHeaderLine("NIT/CI   : " + Nit);
                t.AddSubHeaderLine("Señor(es): " + Nombre);
                ticket.TextoCentro("N.I.T. " + Nit_Empresa);
                ticket.TextoCentro("FACTURA No: " + Factura.ToString());
                ticket.TextoCentro("AUTORIZACION No: " + Autorizacion);
                ticket.TextoCentro("------------------------------------");
                ticket.LiteralImporte(t.centrarTexto("Actividad Ecónomica: " + actividadEconomica));
                if (ImprimeHora) ticket.TextoIzquierda("Fecha    : " + fecha.ToShortDateString() + " " + horaRegistro.ToLongTimeString());
                else ticket.TextoIzquierda("Fecha    : " + fecha.ToShortDateString());
                ticket.LiteralImporte("NIT/CI: " + Nit);
                ticket.LiteralImporte("Señor(es): " + Nombre);
                // Anulado and Copia are independent, so a voided copy gets both banners, void
                // first.
                if (Anulado)
                {
                    t.AddSubHeaderLine("------------------------------------");
                    t.AddSubHeaderLine("     ***  A  N  U  L  A  D  A  ***");
                    t.AddSubHeaderLine("fecha Anulacion:" + Fecha_Anulacion.ToShortDateString() + " - " + Fecha_Anulacion.ToLongTimeString());
                    t.AddSubHeaderLine("=------------------------------------");
                    ticket.LiteralImporte("------------------------------------");
                    ticket.LiteralImporte("     ***  A  N  U  L  A  D  A  ***");
                    ticket.LiteralImporte("fecha Anulacion:" + Fecha_Anulacion.ToShortDateString() + " - " + Fecha_Anulacion.ToLongTimeString());
                    ticket.LiteralImporte("=------------------------------------");
                }
                if (Copia)
                {
                    t.AddSubHeaderLine("------------------------------------");
                    t.AddSubHeaderLine("     ***    C  O  P  I  A       ***");
                    t.AddSubHeaderLine("=------------------------------------");
                    ticket.LiteralImporte("------------------------------------");
                    ticket.LiteralImporte("     ***    C  O  P  I  A       ***");
                    ticket.LiteralImporte("=------------------------------------");

                }
                t.AddSubHeaderLine("------------------------------------");
                ticket.LiteralImporte("------------------------------------");

                // Sum of each row's IMPORTE. dtDetalle rows must carry DESCRIPCION, CANTIDAD, UNIT
                // and IMPORTE; a missing column or a non-numeric value throws into the catch.
                double SubTotal = 0;
                ticket.EncabezadoVenta(false);
                // glosamultiple is text. "True" or "False" in any case converts, null gives false,
                // and anything else throws. When true, every 13-character piece of a long
                // description is printed; when false, only the first piece is.
                bool glosa = Convert.ToBoolean(glosamultiple); //glosa multiple
                foreach (DataRow dr in dtDetalle.Rows)
                {

                    // Each description is cut into 13-character pieces. The first piece carries
                    // quantity, unit price and amount; later pieces are text-only lines. Example:
                    // "POLLO BROASTER FAMILIAR" has 23 characters. At i = 12, "POLLO BROASTE"
                    // prints with the numbers. With glosa, "R FAMILIAR" prints at i = 22 through
                    // the remainder branch; without glosa, i jumps to 22 and the loop ends.
                    int numcaracteres = dr["DESCRIPCION"].ToString().Trim().Length;
                    string cadenaimpresion = "";
                    string Linea = "";
                    int iLinea = 0;
                    cadenaimpresion = dr["DESCRIPCION"].ToString().Trim();
                    for (int i = 0; i < cadenaimpresion.Length; i++)
                    {
                        Linea += cadenaimpresion.Substring(i, 1);
                        var residuo = numcaracteres % 13;
                        // A full piece closes every 13 characters. When glosa is false, setting i
                        // to the last index makes the for loop stop after the first piece.
                        if (((i + 1) % 13 == 0) && (i != 0))
                        {
                            if (iLinea == 0)
                            {
                                t.AddItem(t.textoDecimal(Convert.ToDecimal(dr["CANTIDAD"])), Linea, t.textoDecimal(Convert.ToDecimal(dr["IMPORTE"])), t.textoDecimal(Convert.ToDecimal(dr["UNIT"])));
                                ticket.AgregaArticulo(Linea, Convert.ToDouble(dr["CANTIDAD"]), Convert.ToDouble(dr["UNIT"]), Convert.ToDouble(dr["IMPORTE"]));
                            }
                            else
                            {
                                if (glosa)
                                {
                                    ticket.AgregaArticulovacio(Linea.Trim());
                                    t.AddItemvacio("", Linea, "", "");
                                }
                            }
                            iLinea++;
                            if (!glosa)
                                i = numcaracteres - 1;
                            Linea = "";
                        }
                        else
                        {
                            // Remainder piece, entered only when the length isn't a multiple of 13
                            // and i is the last index. A 26-character description prints exactly
                            // two full pieces and never comes here; a 5-character one prints here
                            // as its only line.
                            if (residuo > 0 && i == (numcaracteres - 1))
                            {
                                if (iLinea == 0)
                                {
                                    t.AddItem(t.textoDecimal(Convert.ToDecimal(dr["CANTIDAD"])), Linea, t.textoDecimal(Convert.ToDecimal(dr["IMPORTE"])), t.textoDecimal(Convert.ToDecimal(dr["UNIT"])));
                                    ticket.AgregaArticulo(Linea, Convert.ToDouble(dr["CANTIDAD"]), Convert.ToDouble(dr["UNIT"]), Convert.ToDouble(dr["IMPORTE"]));
                                }
                                else
                                {
                                    if (glosa)
                                    {
                                        ticket.AgregaArticulovacio(Linea.Trim());
                                        t.AddItemvacio("", Linea, "", "");
                                    }
                                }
                                iLinea++;
                                if (!glosa)
                                    i = numcaracteres - 1;
                                Linea = "";
                            }
                        }
                    }
                    // Added once per row, even when DESCRIPCION is empty and no line was printed
                    // for that row.
                    SubTotal += Convert.ToDouble(dr["IMPORTE"]);
                }//------aqui recorro la lista de articulos----------
                ticket.LiteralImporte("------------------------------------");

                double total;

                // Example: SubTotal 100 and Descuento 10 give total 90. The ICE branch below
                // replaces this value.
                if (Descuento != 0) total = SubTotal - Convert.ToDouble(Descuento);
                else total = SubTotal;

                #region ICE
                // With ICE, total = round(SubTotal + MontoICE - Descuento, 2), and SujetoIva is
                // total minus MontoICE. For example, SubTotal 100, ICE 5 and Descuento 10 give
                // total 95 and SujetoIva 90.
                if (ICE && MontoICE != 0)
                {
                    double SujetoIva = 0;
                    if (Descuento != 0)
                    {
                        total = Math.Round(SubTotal + MontoICE - Descuento, 2);
                        SujetoIva = Math.Round(total - MontoICE, 2);
                    }
                    else
                    {
                        total = Math.Round(SubTotal + MontoICE, 2);
                        SujetoIva = Math.Round(total - MontoICE, 2);
                    }
                    // The QR text is pipe-separated: company NIT, invoice, authorization, date,
                    // total, SujetoIva, control code, customer NIT, ICE, two 0.00 fields, then the
                    // discount. generaQR gets the c:\xmlpos\ folder, and the next line reads
                    // codigoqr.jpg from it, so that file must exist there.
                    generaQR(Nit_Empresa + "|" + Factura.ToString() + "|" + Autorizacion + "|" + fecha.ToShortDateString() + "|" + t.textoDecimal((decimal)total) + "|" + t.textoDecimal((decimal)SujetoIva) + "|" + CodigoControl + "|" + Nit + "|" + t.textoDecimal((decimal)MontoICE) + "|0.00|0.00|" + t.textoDecimal((decimal)Descuento), 2, 15, "c:\\xmlpos\\");
                    // The bytes are read first and decoded from a MemoryStream, which leaves no
                    // lock on the JPEG file, unlike Image.FromFile.
                    t.HeaderImage = Image.FromStream(new MemoryStream(File.ReadAllBytes("C:\\xmlpos\\codigoqr.jpg")));
                    t.AddTotal("TOTAL : Bs   ", t.textoDecimal((decimal)SubTotal));
                    ticket.AgregaTotales("TOTAL : Bs   ", SubTotal);
                    t.AddTotal("MONTO ICE: Bs   ", t.textoDecimal((decimal)MontoICE));
                    ticket.AgregaTotales("MONTO ICE: Bs   ", MontoICE);
                    if (Descuento != 0)
                    {
                        var descripcionDescuento = "[" + NombreDescuento + "]" + "Descuento: Bs ";
                        // The label is cut to 27 characters. "[" + name + "]Descuento: Bs " is 16
                        // characters plus the name, so a name longer than 11 characters loses the
                        // end of the label.
                        if (descripcionDescuento.Length > 27)
                        {
                            descripcionDescuento = descripcionDescuento.Substring(0, 27);
                        }
                        t.AddTotal(descripcionDescuento, t.textoDecimal((decimal)Descuento));
                        ticket.AgregaTotales(descripcionDescuento, Descuento);
                    }

                    t.AddTotal("TOTAL FACTURADO: Bs   ", t.textoDecimal((decimal)total));
                    ticket.AgregaTotales("TOTAL FACTURADO: Bs   ", total);
                    t.AddTotal("SUJETO A IVA: Bs ", t.textoDecimal((decimal)SujetoIva));
                    ticket.AgregaTotales("SUJETO A IVA: Bs ", SujetoIva);

                }
                #endregion
                else
                {
                    // Without ICE, the QR carries SubTotal and total in the two amount positions,
                    // then three 0.00 fields, then the discount.
                    generaQR(Nit_Empresa + "|" + Factura.ToString() + "|" + Autorizacion + "|" + fecha.ToShortDateString() + "|" + t.textoDecimal((decimal)SubTotal) + "|" + t.textoDecimal((decimal)total) + "|" + CodigoControl + "|" + Nit + "|0.00|0.00|0.00|" + t.textoDecimal((decimal)Descuento), 2, 15, "c:\\xmlpos\\");
                    t.HeaderImage = Image.FromStream(new MemoryStream(File.ReadAllBytes("C:\\xmlpos\\codigoqr.jpg")));
                    // TOTAL A PAGAR shows SubTotal before the discount; TOTAL FACTURA below shows
                    // total after it.
                    t.AddTotal("TOTAL A PAGAR: Bs   ", t.textoDecimal((decimal)SubTotal));
                    ticket.AgregaTotales("TOTAL A PAGAR: Bs   ", SubTotal);
                    if (Descuento != 0)
                    {
                        var descripcionDescuento = "[" + "]" + "Descuento: Bs ";
                        if (descripcionDescuento.Length > 27)
                        {
                            descripcionDescuento = descripcionDescuento.Substring(0, 27);
                        }
                        t.AddTotal(descripcionDescuento, t.textoDecimal((decimal)Descuento));
                        ticket.AgregaTotales(descripcionDescuento, Descuento);
                    }
                    t.AddTotal("TOTAL FACTURA: Bs ", t.textoDecimal((decimal)total));
                    ticket.AgregaTotales("TOTAL FACTURA: Bs ", total);
                }
                // Each payment line appears only when its amount is non-zero.
                if (Efectivo != 0)
                {
                    t.AddTotal("Efectivo: Bs ", t.textoDecimal((decimal)Efectivo));
                    ticket.AgregaTotales("Efectivo: Bs ", Efectivo);
                }
                if (Tarjeta != 0)
                {
                    t.AddTotal("Tarjeta: Bs ", t.textoDecimal((decimal)Tarjeta));
                    ticket.AgregaTotales("Tarjeta: Bs ", Tarjeta);
                }
                if (CxC != 0) //cuando es una venta de credito
                {
                    // Descuento is kept only when CxC is above total, or below it with some
                    // Efectivo; otherwise it becomes 0. Example: total 90, CxC 100 and Descuento
                    // 10 print 90; CxC equal to total prints CxC unchanged. The QR and totals are
                    // already done, so this change affects only this line.
                    Descuento = ((CxC > total) || ((CxC < total) && (Efectivo > 0))) ? Descuento : 0;

                    if (Descuento != 0)
                    {
                        t.AddTotal("Cuentas por Cobrar: Bs ", t.textoDecimal((decimal)(CxC - Descuento)));
                        ticket.AgregaTotales("Cuentas por Cobrar: Bs ", CxC - Descuento);
                    }
                    else
                    {
                        t.AddTotal("Cuentas por Cobrar: Bs ", t.textoDecimal((decimal)CxC));
                        ticket.AgregaTotales("Cuentas por Cobrar: Bs ", CxC);
                    }
                }
                if (Cambio != 0)
                {
                    t.AddTotal("CAMBIO: Bs ", t.textoDecimal((decimal)Cambio));
                    ticket.AgregaTotales("CAMBIO: Bs ", Cambio);
                }
                // total.ToString() uses the current culture's number format before going to
                // Numaletras.ToCardinal; both renderers get the same text.
                t.AddSumaryLine("SON: " + Numaletras.ToCardinal(total.ToString()).ToUpper());
                ticket.LiteralImporte("SON: " + Numaletras.ToCardinal(total.ToString()).ToUpper());
                t.AddSumaryLine("------------------------------------");
                ticket.TextoIzquierda("------------------------------------");//---------sfv bolivia
                t.AddSumaryLine("CODIGO DE CONTROL: " + CodigoControl);
                ticket.TextoIzquierda("CODIGO DE CONTROL: " + CodigoControl);//---------sfv bolivia
                t.AddSumaryLine("FECHA LIMITE DE EMISION: " + Fecha_limite_Emision.ToShortDateString());
                t.AddSumaryLine("");
                ticket.TextoIzquierda("FECHA LIMITE DE EMISION: " + Fecha_limite_Emision.ToShortDateString());//---------sfv bolivia
                ticket.TextoIzquierda("");//---------sfv bolivia
                // The dt22 schema is written to c:\xmlpos\factura.xml on every call, replacing the
                // previous file.
                string rutaTemporalFileXMl = "c:\\xmlpos\\factura.xml";
                dt22.WriteXmlSchema(rutaTemporalFileXMl);
                resultado = dt22;
                DataRow r = dt22.NewRow();
                // First chunk: everything ticket has gathered so far, from the header through the
                // control code. Clearing ticket.ticket after each capture keeps the chunks apart.
                r["detalle"] = ticket.ticket;

                PictureBox pbBarCode = new PictureBox();
                // The QR file is loaded into a Bitmap and re-encoded as JPEG in memory for the
                // grafico column.
                pbBarCode.Image = new Bitmap("c:\\xmlpos\\codigoqr.jpg", false);
                MemoryStream stream = new MemoryStream();
                pbBarCode.Image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                // Disposing the Bitmap releases the file handle that new Bitmap(path) holds, so
                // codigoqr.jpg can be overwritten on the next call.
                pbBarCode.Image.Dispose();
                pbBarCode.Dispose();
                r["grafico"] = stream.GetBuffer();
                ticket.ticket = "";
                t.AddFooterLine("");
                t.AddFooterLine("");
                t.AddFooterLine("");
                t.AddFooterLine("  \"ESTA FACTURA CONTRIBUYE AL DESARROLLO");
                t.AddFooterLine("   DEL PAÍS, EL USO ILÍCITO DE ÉSTA SERÁ");
                t.AddFooterLine("   SANCIONADO DE ACUERDO A LEY\"");
                t.AddFooterLine("");
                t.AddFooterLine(Leyenda);
                ticket.TextoIzquierda(""); // ---------------sfvbolivia
                ticket.TextoIzquierda("  \"ESTA FACTURA CONTRIBUYE AL DESARROLLO"); //---------------sfvbolivia
                ticket.TextoIzquierda("   DEL PAÍS, EL USO ILÍCITO DE ÉSTA SERÁ"); //---------------sfvbolivia
                ticket.TextoIzquierda("   SANCIONADO DE ACUERDO A LEY\""); //---------------sfvbolivia
                ticket.TextoIzquierda(""); //---------------sfvbolivia
                // On t, the legend is a plain footer line; on ticket, it goes through
                // ImpresionInicio.
                ticket.ImpresionInicio(Leyenda);
                ticket.TextoIzquierda(""); //---------------sfvbolivia
                // Second chunk: only the legal legend block.
                r["pie1"] = ticket.ticket;
                ticket.ticket = "";
                // Added after the pie1 capture, so the void mark belongs to the third chunk.
                if (Anulado)
                {
                    t.AddFooterLine("***  A  N  U  L  A  D  A  ***");
                    ticket.TextoIzquierda("***  A  N  U  L  A  D  A  ***");//---------------sfvbolivia
                }
                t.AddFooterLine("");
                t.AddFooterLine("Cajero: " + Nom_Cajero);
                t.AddFooterLine("");
                t.AddFooterLine("------------------------------------");
                t.AddFooterLine("      Pedido: " + Comanda.ToString());
                t.AddFooterLine("------------------------------------");
                t.AddFooterLine("");
                ticket.LiteralImporte("");//---------------sfvbolivia
                ticket.LiteralImporte("Cajero: " + Nom_Cajero);//---------------sfvbolivia
                ticket.LiteralImporte("");//---------------sfvbolivia
                ticket.LiteralImporte("------------------------------------");//---------------sfvbolivia
                ticket.LiteralImporte(" Pedido: " + Comanda.ToString());//---------------sfvbolivia
                ticket.LiteralImporte("------------------------------------");//---------------sfvbolivia
                ticket.LiteralImporte("");//---------------sfvbolivia
                // Footer text is chosen by FechaRegistro: the first row's ID_TEXTO selects the
                // lines listed next. If no row exists for that date, Rows[0] throws and the call
                // lands in the catch.
                DAL d = new DAL("COI.FECHAS_TEXTO_PIE_FACTURA");
                d.AgregarParametro("@fecha", FechaRegistro);
                dt = d.RealizarConsulta(conexion.Cadena());
                DAL dpie = new DAL("COI.LISTA_TEXTO_PIE_FACTURA");
                dpie.AgregarParametro("@idTexto", Convert.ToInt32(dt.Rows[0]["ID_TEXTO"].ToString()));//id texto pie factura
                dt2 = dpie.RealizarConsulta(conexion.Cadena());
                foreach (DataRow item in dt2.Rows)
                {
                    // Blank footer lines are skipped on both renderers.
                    if (item["TEXTO_LINEA"].ToString().Trim() != "")
                    {
                        t.AddFooterLine(t.centrarTexto(item["TEXTO_LINEA"].ToString().Trim()));
                        ticket.TextoCentro(item["TEXTO_LINEA"].ToString().Trim());//---------sfvbolivia
                    }
                }
                t.AddFooterLine(t.centrarTexto("Terminal: " + PuntoVenta));
                ticket.TextoCentro("Terminal: " + PuntoVenta);//---------sfvbolivia
                // Third chunk: void mark, cashier, order number, footer lines and terminal.
                r["pie2"] = ticket.ticket;
                ticket.ticket = "";
                // PEDIDOS gets two extra blank lines and, further down, no cut.
                if (PuntoVenta == "PEDIDOS")//----si es una venta de pedido emite mas lineas azules para detectar y cortar ticket
                {
                    t.AddFooterLine("");
                    t.AddFooterLine("");
                    ticket.AgregaSaltoLinea();
                    ticket.AgregaSaltoLinea();
                }

                dt22.Rows.Add(r);
                resultado = dt22;
                // On reprint, t is not sent to the printer and the cut is skipped, but the table
                // is still built and returned.
                if (!reimprimirFactura)
                    t.PrintTicket(t.NombreImpresora());
                ticket.ticket = "";
                if (PuntoVenta != "PEDIDOS" && !reimprimirFactura) { 
                    ticket.CortaTicket(); 
                }
                
                return resultado;
                #endregion
            }
            catch (Exception ex_)
            {
                // Any failure, including database, file and conversion errors, is shown to the
                // user instead of thrown. The caller gets the table in whatever state it reached.
                System.Windows.Forms.MessageBox.Show(ex_.Message, "Mensaje al usuario");
                return resultado;
            }
        }
    }
}
