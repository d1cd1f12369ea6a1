/*
 * Sends a notice mail over SMTP with up to two attachments, and builds and prints a sales invoice
 * on two outputs at once. EnviaMailSfe wraps the caller's text in a fixed greeting, a sending-time
 * line and a closing notice, and reports success or the error text as a string instead of
 * throwing. ImprimirFactura reads three dates from database functions and writes each invoice line
 * twice, to a Ticket2 layout and to a CreaTicket text buffer. It also computes the totals,
 * produces a QR image under C:\xmlpos and pulls footer text from two stored queries. The
 * CreaTicket buffer is captured and cleared in three pieces, and these pieces plus the QR bytes
 * fill the single row of the returned table. Any failure shows a message box and returns whatever
 * table had been built up to that point.
 */
using DataAccessLayer;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;

namespace CommonClass
{
    public partial class Funciones
    {
        #region envio de mail
        //envio de mail----
        public static string EnviaMailSfe(string MensajeCorreo, string empresa,
                                          DateTime FechaEnvio, string pde, string ppara,
                                          string pasunto, string ppassword, string pHostSmtp, int pPuerto,
                                          string pDocumento1 = "", string pDocumento2 = "")
        {
            // The greeting is added before the try, so it is in the body whatever happens, and the
            // caller's text follows it directly with no separator.
            StringBuilder mCuerpo = new StringBuilder();
            mCuerpo.Append(string.Format("Estimado Cliente:  "));
            mCuerpo.Append(MensajeCorreo);
            string response = "";
            try
            {
                mCuerpo.Append(Environment.NewLine);
                // Both format items read FechaEnvio, so the date and the 24-hour time shown always
                // come from the same value, not from the moment of sending.
                mCuerpo.Append(string.Format("\n" + empresa + "\nEste Correo fue enviado {0:dd/MM/yyyy} a las {0:HH:mm:ss} horas \nGracias.", FechaEnvio));

                mCuerpo.Append(string.Format("\n\nEsta correo puede contener información que es confidencial y privilegiada legalmente. Si usted no es el destinatario, le solicitamos no copiar, imprimir o retransmitir este correo. Si recibio este correo por error porfavor notifique al remitente de inmediato y borre este mensaje y/o cualquier adjunto. \n\nRALRETOR S.R.L. -  www.siadcosrl.example"));
                mCuerpo.Append(Environment.NewLine);
                MailMessage correoMsg = new MailMessage();
                // A malformed sender or recipient address throws here, before any network work,
                // and the exception's message ends up in the returned error text.
                correoMsg.From = new MailAddress(pde);
                correoMsg.To.Add(ppara);
                correoMsg.Subject = pasunto;
                correoMsg.SubjectEncoding = System.Text.Encoding.UTF8;
                correoMsg.Body = mCuerpo.ToString();
                correoMsg.BodyEncoding = System.Text.Encoding.UTF8;
                // An empty path means no attachment, so one or both documents can be left out.
                // Each attachment is named after its file alone, also where "\\" is no separator.
                if (pDocumento1 != "")
                    correoMsg.Attachments.Add(new Attachment(pDocumento1) { Name = Path.GetFileName(pDocumento1.Replace('\\', '/')) });
                if (pDocumento2 != "")
                    correoMsg.Attachments.Add(new Attachment(pDocumento2) { Name = Path.GetFileName(pDocumento2.Replace('\\', '/')) });
                SmtpClient smtpClient = new SmtpClient();
                smtpClient.Port = pPuerto;
                smtpClient.Host = pHostSmtp;
                smtpClient.UseDefaultCredentials = false;
                // The sender address doubles as the SMTP login name, with ppassword as its
                // password. UseDefaultCredentials is set to false first because setting that
                // property replaces Credentials.
                smtpClient.Credentials = (ICredentialsByHost)new NetworkCredential(pde, ppassword);
                // With EnableSsl, SmtpClient upgrades the connection through STARTTLS, so pPuerto
                // must be a port that offers it. A port that expects TLS from the first byte fails
                // and is reported as an error.
                smtpClient.EnableSsl = true;
                smtpClient.Send(correoMsg);
                response = "Envio Mail Exitoso";
            }
            catch (Exception ErrorMail)
            {
                // Address parsing, attachment loading and sending failures all come back as text
                // starting with "Error : ". Nothing is thrown to the caller, so callers must
                // inspect the returned string.
                response = "Error : " + ErrorMail.Message;
            }

            return response;

        }

        #endregion

        #region impresion de factura
        /// <summary>
        /// Builds the invoice in parallel on a Ticket2 layout (t) and a CreaTicket buffer (ticket),
        /// then returns a one-row table holding the buffer text in three parts plus the QR image.
        /// When reimprimirFactura is true, only the table is produced and nothing is sent to the
        /// Ticket2 printer.
        /// </summary>
        public static DataTable ImprimirFactura(string Num_Suc_Renta, string Direccion_Suc, string Telefonos_Suc, string sfc, string Nit_Empresa, int Factura,
                                        string Autorizacion, DateTime FechaRegistro, string Nombre, string Nit, bool Anulado,
                                        DateTime Fecha_Anulacion, string CodigoControl, DateTime Fecha_limite_Emision, string Nom_Cajero,
                                        int Comanda, DataTable dtDetalle, double Efectivo,
                                        double Descuento, double Tarjeta, double Cambio, double CxC, string PuntoVenta,
                                        string NombreDescuento, string NombreEmpresa, string nombreEmpresaPrincipal, string actividadEconomica,
                                        string pcDirCentral, string pctelCentral, string Leyenda, int numHabilitacionCajero,
                                        int fuenteImpresion, string glosamultiple, bool reimprimirFactura, bool ICE, double MontoICE, DateTime horaRegistro, bool ImprimeHora, double Vale, bool Copia = false)
        {
            #region Construccion de Parametros a Funcion
            // These arguments are stored on UF before the try, so they stay set even when a later
            // step fails. Parameters from pcDirCentral onward, apart from fuenteImpresion and
            // glosamultiple, are not copied.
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

            // resultado starts as an empty table and is switched to dt22 once the schema file is
            // written. A failure therefore returns either an empty table or dt22, with or without
            // its row depending on how far the work got.
            DataTable resultado = new DataTable();
            try
            {
                DataTable dtPieFactura = new DataTable();


                DataTable dt = null;
                DataTable dt2 = null;
                ConexionBDCOI conexion = new ConexionBDCOI();

                #region estructurade dt y variables
                // Layout of the returned row: detalle holds the header and items text, grafico the
                // QR as JPEG bytes, pie1 the legal legend part, and pie2 the cashier, order and
                // footer-text part.
                DataTable dt22 = new DataTable("dtdetalle");
                dt22.Columns.Add(new DataColumn("detalle", typeof(string)));
                dt22.Columns.Add("grafico", Type.GetType("System.Byte[]"));
                dt22.Columns.Add("pie1", typeof(string));
                dt22.Columns.Add("pie2", typeof(string));

                // This sets the class-level fechaImplementacionSFV, so its value stays visible to
                // other members after this call.
                ScalarFunctions o1 = new ScalarFunctions("SELECT [COI].[CheckObtieneFechaSFV]()");
                fechaImplementacionSFV = Convert.ToDateTime(o1.EjecutaFuncion(conexion.Cadena())).Date;

                DateTime fechaProduccion;
                ScalarFunctions o2 = new ScalarFunctions("SELECT [COI].[CheckFechaServidor]()");
                fechaProduccion = Convert.ToDateTime(o2.EjecutaFuncion(conexion.Cadena())).Date;

                DateTime fecha;
                ScalarFunctions o3 = new ScalarFunctions("SELECT [COI].[CheckNroHabilitacionCajero](@nHabCaj)");
                o3.AgregarParametro("@nHabCaj", numHabilitacionCajero);
                // The date printed on the invoice is this value, keyed by numHabilitacionCajero
                // rather than FechaRegistro. .Date drops the time part; when a time is shown, it
                // comes from horaRegistro.
                fecha = Convert.ToDateTime(o3.EjecutaFuncion(conexion.Cadena())).Date;


                // The QR image and factura.xml are both written to and read from this folder, so
                // it must exist before generaQR runs.
                if (!Directory.Exists("c:\\xmlpos"))
                {
                    Directory.CreateDirectory("c:\\xmlpos");
                }

                bool tipoImpr;


                // The registry value must parse as an integer. Zero gives false, any other number
                // gives true, and non-numeric text throws into the catch.
                tipoImpr = Convert.ToBoolean(Convert.ToInt32(leerRegedit("TipoImpresora")));

       

                Ticket2 t = new Ticket2();
                CreaTicket ticket = new CreaTicket(true, "");

                // AbreCajon is called only when Efectivo is nonzero, so card-only and credit-only
                // sales skip it.
                if (Efectivo != 0) ticket.AbreCajon();

                //traigo datos de la empresa
                if (NombreEmpresa == nombreEmpresaPrincipal)
                {
                    // This branch applies when the selling company is the main one: the main
                    // office block comes first, then a branch block if there is a branch. The else
                    // branch prints the main company as a "FACTURA POR TERCEROS" header, followed
                    // by the selling company's own location.
                    t.AddHeaderLine(nombreEmpresaPrincipal, true);
                    t.AddHeaderLine("Casa Matriz", true);
                    t.AddHeaderLine(pcDirCentral, true);
                    // A phone of "0" or a blank one, even with surrounding spaces, is treated as
                    // no phone, and the line is left out.
                    if (pctelCentral.Trim() != "0" && pctelCentral.Trim() != "") t.AddHeaderLine("Telef. " + pctelCentral, true);
                    t.AddHeaderLine(ciudad + " - Bolivia", true);
                    //----chico-
                    if (Convert.ToInt32(Num_Suc_Renta) != 0)
                    {
                        // Reached only when Num_Suc_Renta converts to a nonzero number. Text that
                        // is not a number throws a FormatException before this point and aborts
                        // into the catch.
                        t.AddHeaderLine("Sucursal " + Num_Suc_Renta, true);
                        t.AddHeaderLine(Direccion_Suc, true);
                        if (Telefonos_Suc.Trim() != "0" && Telefonos_Suc.Trim() != "") t.AddHeaderLine("Telef. " + Telefonos_Suc, true);
                        t.AddHeaderLine(ciudadSucursal + " - Bolivia", true);
                    }
                    t.AddHeaderLine("FACTURA ORIGINAL", true);
                    t.AddHeaderLine("----------------------------------------", true);

                    // The same header is written separately to the CreaTicket buffer, because the
                    // two outputs share no text. Any change to one block needs the matching change
                    // in the other.
                    ticket.TextoCentro(nombreEmpresaPrincipal);
                    ticket.TextoCentro("Casa Matriz");
                    ticket.LiteralImporte(t.centrarTexto(pcDirCentral));
                    if (pctelCentral.Trim() != "0" && pctelCentral.Trim() != "") ticket.TextoCentro("Telef. " + pctelCentral);
                    ticket.TextoCentro(pctelCentral + " " + ciudad + " - Bolivia");
                    //----chico-
                    if (Num_Suc_Renta != "0")
                    {
                        // Here the string itself is compared with "0", not its numeric value,
                        // unlike the Ticket2 test above.
                        ticket.TextoCentro("Sucursal " + Num_Suc_Renta);
                        ticket.TextoCentro(t.centrarTexto(Direccion_Suc));
                        if (Telefonos_Suc.Trim() != "0" && Telefonos_Suc.Trim() != "") ticket.TextoCentro("Telef. " + Telefonos_Suc);
                        ticket.TextoCentro(ciudadSucursal + " - Bolivia"); // ciudad de la sucursal - bolivia
                    }
                    ticket.TextoCentro("FACTURA ORIGINAL");
                    ticket.TextoCentro("----------------------------------------");
                }
                else
                {
                    // For a third-party invoice with Num_Suc_Renta equal to zero, the "Casa
                    // Matriz" block still uses Direccion_Suc, Telefonos_Suc and ciudadSucursal,
                    // not the central office values.
                    t.AddHeaderLine(nombreEmpresaPrincipal, true);
                    t.AddHeaderLine("FACTURA POR TERCEROS", true);
                    t.AddHeaderLine("----------------------------------------", true);
                    t.AddHeaderLine(NombreEmpresa, true);
                    //chico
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
                    t.AddHeaderLine("----------------------------------------", true);

                    ticket.TextoCentro(nombreEmpresaPrincipal);
                    ticket.TextoCentro("FACTURA POR TERCEROS");
                    ticket.TextoCentro("----------------------------------------");
                    ticket.TextoCentro(NombreEmpresa);
                    //chico
                    if (Num_Suc_Renta != "0")
                    {
                        ticket.TextoCentro("Sucursal " + Num_Suc_Renta);
                        ticket.TextoCentro(t.centrarTexto(Direccion_Suc));
                        if (Telefonos_Suc.Trim() != "0" && Telefonos_Suc.Trim() != "") ticket.TextoCentro("Telef. " + Telefonos_Suc);
                        ticket.TextoCentro(ciudadSucursal + " - Bolivia"); // ciudad de la sucursal - bolivia
                    }
                    else
                    {
                        //---CASA MATRIZ
                        ticket.TextoCentro("Casa Matriz");
                        ticket.TextoCentro(t.centrarTexto(Direccion_Suc));
                        if (Telefonos_Suc.Trim() != "0" && Telefonos_Suc.Trim() != "") ticket.TextoCentro("Telef. " + Telefonos_Suc);
                        ticket.TextoCentro(ciudadSucursal + " - Bolivia");//ciudad de la sucursal - bolivia
                    }
                    ticket.TextoCentro("----------------------------------------");
                }

                // From here on the lines are the same for both header cases. NIT, number and
                // authorization sit in the header section and the rest in the sub-header.
                t.AddHeaderLine("N.I.T. "+Nit_Empresa, true); // nit de la empresa
                t.AddHeaderLine("FACTURA No: " + Factura.ToString(), true); // factura de la empresa --
                t.AddHeaderLine("AUTORIZACION No: " + Autorizacion, true); // auyorizacion de atrav de la empresa
                t.AddHeaderLine("----------------------------------------", true);
                //hasta aqui traigo datos de la empresa
                t.AddSubHeaderLine("Actividad Ecónomica: " + actividadEconomica);
                // The time is appended only when ImprimeHora is true; both outputs follow the same
                // rule.
                if (ImprimeHora)
                    t.AddSubHeaderLine("Fecha    : " + fecha.ToShortDateString() + " " + horaRegistro.ToLongTimeString());
                else
                    t.AddSubHeaderLine("Fecha    : " + fecha.ToShortDateString());
                t.AddSubHeaderLine("NIT/CI   : " + Nit);
                t.AddSubHeaderLine("Señor(es): " + Nombre);
                //--------------sfv bolivia-------------------------------
                ticket.TextoCentro("N.I.T. " + Nit_Empresa);
                ticket.TextoCentro("FACTURA No: " + Factura.ToString());
                ticket.TextoCentro("AUTORIZACION No: " + Autorizacion);
                ticket.TextoCentro("----------------------------------------");
                ticket.LiteralImporte(t.centrarTexto("Actividad Ecónomica: " + actividadEconomica));
                if (ImprimeHora) ticket.TextoIzquierda("Fecha    : " + fecha.ToShortDateString() + " " + horaRegistro.ToLongTimeString());
                else ticket.TextoIzquierda("Fecha    : " + fecha.ToShortDateString());
                ticket.LiteralImporte("NIT/CI: " + Nit);
                ticket.LiteralImporte("Señor(es): " + Nombre);
                //---------------sfv bolivia--------------------------------
                if (Anulado)
                {
                    // The annulled banner appears here and again in the footer before the cashier
                    // line, so an annulled invoice carries the marker in both places.
                    t.AddSubHeaderLine("----------------------------------------");
                    t.AddSubHeaderLine("     ***  A  N  U  L  A  D  A  ***");
                    t.AddSubHeaderLine("fecha Anulacion:" + Fecha_Anulacion.ToShortDateString() + " - " + Fecha_Anulacion.ToLongTimeString());
                    t.AddSubHeaderLine("=----------------------------------------");
                    //---------------sfv bolivia---
                    ticket.LiteralImporte("----------------------------------------");
                    ticket.LiteralImporte("     ***  A  N  U  L  A  D  A  ***");
                    ticket.LiteralImporte("fecha Anulacion:" + Fecha_Anulacion.ToShortDateString() + " - " + Fecha_Anulacion.ToLongTimeString());
                    ticket.LiteralImporte("=----------------------------------------");
                    //---------------sfv bolivia---
                }
                //verifica si es copia
                if (Copia)
                {
                    t.AddSubHeaderLine("----------------------------------------");
                    t.AddSubHeaderLine("     ***    C  O  P  I  A       ***");
                    t.AddSubHeaderLine("=----------------------------------------");
                    //---------------sfv bolivia---
                    ticket.LiteralImporte("----------------------------------------");
                    ticket.LiteralImporte("     ***    C  O  P  I  A       ***");
                    ticket.LiteralImporte("=----------------------------------------");
                    //---------------sfv bolivia---

                }
                t.AddSubHeaderLine("----------------------------------------");
                ticket.LiteralImporte("----------------------------------------");

                // SubTotal adds IMPORTE from every detail row, including rows whose description is
                // empty and which therefore print no item line.
                double SubTotal = 0;
                ticket.EncabezadoVenta(false);
                // Convert.ToBoolean on a string accepts only "True" or "False" in any letter case.
                // Null gives false, and any other text throws into the catch.
                bool glosa = Convert.ToBoolean(glosamultiple); //glosa multiple
                                                               //------aqui recorro la lista de articulos----------
                foreach (DataRow dr in dtDetalle.Rows)
                {

                    // Each description is cut into 17-character pieces. For example, with 40
                    // characters and glosa on, chars 0-16 print with the amounts, 17-33 print as a
                    // blank-amount line, and the last 6 print as another blank-amount line because
                    // 40 % 17 = 6.
                    int numcaracteres = dr["DESCRIPCION"].ToString().Trim().Length;
                    string cadenaimpresion = "";
                    string Linea = "";
                    int iLinea = 0;
                    cadenaimpresion = dr["DESCRIPCION"].ToString().Trim();
                    //----------formatea la cadena en bloques de 17 caracteres y lo agrega al ticket
                    for (int i = 0; i < cadenaimpresion.Length; i++)
                    {
                        Linea += cadenaimpresion.Substring(i, 1);
                        var residuo = numcaracteres % 17;
                        if (((i + 1) % 17 == 0) && (i != 0))
                        {
                            if (iLinea == 0)
                            {
                                // Only the first piece carries quantity, amount and unit price.
                                // Note the different argument orders: AddItem takes quantity,
                                // text, amount, unit, while AgregaArticulo takes text, quantity,
                                // unit, amount.
                                t.AddItem(t.textoDecimal(Convert.ToDecimal(dr["CANTIDAD"])), Linea, t.textoDecimal(Convert.ToDecimal(dr["IMPORTE"])), t.textoDecimal(Convert.ToDecimal(dr["UNIT"])));
                                ticket.AgregaArticulo(Linea, Convert.ToDouble(dr["CANTIDAD"]), Convert.ToDouble(dr["UNIT"]), Convert.ToDouble(dr["IMPORTE"]));
                            }
                            else
                            {
                                // Continuation pieces are printed only when multi-line
                                // descriptions are enabled; otherwise they are counted but
                                // dropped.
                                if (glosa)
                                {
                                    ticket.AgregaArticulovacio(Linea.Trim());
                                    t.AddItemvacio("", Linea, "", "");
                                }
                            }
                            iLinea++;
                            // Without glosa, jumping i to the last index ends the loop after the
                            // first piece. A 40-character description then shows only its first 17
                            // characters.
                            if (!glosa)
                                i = numcaracteres - 1;
                            Linea = "";
                        }
                        else
                        {
                            // This handles the final short piece when the length is not a multiple
                            // of 17. A 10-character description takes only this path at i = 9, so
                            // it prints whole with its amounts.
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
                    //-------------------------------------------------------
                    SubTotal += Convert.ToDouble(dr["IMPORTE"]);
                }//------aqui recorro la lista de articulos----------
                ticket.LiteralImporte("----------------------------------------");

                double total;

                // Without ICE, the invoiced total is SubTotal minus Descuento; for example, 100
                // with a discount of 5 gives 95.
                if (Descuento != 0) total = SubTotal - Convert.ToDouble(Descuento);
                else total = SubTotal;

                #region ICE
                // With ICE, the amount is added to the total and excluded from the taxable base.
                // For example, SubTotal 100, MontoICE 10 and Descuento 5 give total 105 and
                // SujetoIva 95, each rounded to two decimals.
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
                    //-------------genero qr
                    generaQR(Nit_Empresa + "|" + Factura.ToString() + "|" + Autorizacion + "|" + fecha.ToShortDateString() + "|" + t.textoDecimal((decimal)total) + "|" + t.textoDecimal((decimal)SujetoIva) + "|" + CodigoControl + "|" + Nit + "|" + t.textoDecimal((decimal)MontoICE) + "|0.00|0.00|" + t.textoDecimal((decimal)Descuento), 2, 15, "c:\\xmlpos\\");
                    //--------------fin genero qr
                    using (Image imgQr = Image.FromFile("C:\\xmlpos\\codigoqr.jpg"))
                        t.HeaderImage = new Bitmap(imgQr);
                    // The QR above encodes, separated by '|', the company NIT, invoice number,
                    // authorization, date, total, SujetoIva, control code, customer NIT, MontoICE,
                    // two fixed 0.00 fields and Descuento. The image is read back from the file
                    // and copied into a new Bitmap, so the file is released once the using ends.
                    t.AddTotal("TOTAL : Bs   ", t.textoDecimal((decimal)SubTotal));
                    ticket.AgregaTotales("TOTAL : Bs   ", SubTotal);
                    t.AddTotal("MONTO ICE: Bs   ", t.textoDecimal((decimal)MontoICE));
                    ticket.AgregaTotales("MONTO ICE: Bs   ", MontoICE);
                    if (Descuento != 0)
                    {
                        // The label is cut to 27 characters. For example, a discount name of
                        // "DescuentoEmpleado" gives 33 characters, which are cut to
                        // "[DescuentoEmpleado]Descuent".
                        var descripcionDescuento = "[" + NombreDescuento + "]" + "Descuento: Bs ";
                        if (descripcionDescuento.Length > 27)
                        {
                            descripcionDescuento = descripcionDescuento.Substring(0, 27);
                        }
                        t.AddTotal(descripcionDescuento, t.textoDecimal((decimal)Descuento));
                        ticket.AgregaTotales(descripcionDescuento, Descuento);
                    }

                    // TOTAL shows SubTotal before ICE and discount, while TOTAL FACTURADO shows
                    // the computed total.
                    t.AddTotal("TOTAL FACTURADO: Bs   ", t.textoDecimal((decimal)total));
                    ticket.AgregaTotales("TOTAL FACTURADO: Bs   ", total);
                    //-----------------sfv bolivia
                    t.AddTotal("SUJETO A IVA: Bs ", t.textoDecimal((decimal)SujetoIva));
                    ticket.AgregaTotales("SUJETO A IVA: Bs ", SujetoIva);

                    //--------------------------
                }
                #endregion
                else
                {
                    //-------------genero qr
                    generaQR(Nit_Empresa + "|" + Factura.ToString() + "|" + Autorizacion + "|" + fecha.ToShortDateString() + "|" + t.textoDecimal((decimal)SubTotal) + "|" + t.textoDecimal((decimal)total) + "|" + CodigoControl + "|" + Nit + "|0.00|0.00|0.00|" + t.textoDecimal((decimal)Descuento), 2, 15, "c:\\xmlpos\\");
                    //--------------fin genero qr
                    using (Image imgQr = Image.FromFile("C:\\xmlpos\\codigoqr.jpg"))
                        t.HeaderImage = new Bitmap(imgQr);
                    //---------sfv bolivia
                    t.AddTotal("TOTAL A PAGAR: Bs   ", t.textoDecimal((decimal)SubTotal));
                    // In this branch the QR carries SubTotal and then total, with three fixed 0.00
                    // fields before Descuento. The first total line shows SubTotal before the
                    // discount.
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
                // Each payment line is printed only for a nonzero amount, so a pure card sale
                // shows no cash line.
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
                    // The discount is kept only if CxC exceeds total, or if CxC is below total
                    // while cash was also paid; otherwise it is set to zero. For example, total 90
                    // and CxC 90 print 90, while CxC 100 with Descuento 10 prints 90. Totals and
                    // QR already used the original value.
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
                // total is passed to Numaletras as text, so its format follows the current
                // culture's number formatting.
                t.AddSumaryLine("SON: " + Numaletras.ToCardinal(total.ToString()).ToUpper());
                ticket.LiteralImporte("SON: " + Numaletras.ToCardinal(total.ToString()).ToUpper());
                t.AddSumaryLine("----------------------------------------");
                ticket.TextoIzquierda("----------------------------------------");//---------sfv bolivia
                t.AddSumaryLine("CODIGO DE CONTROL: " + CodigoControl);
                ticket.TextoIzquierda("CODIGO DE CONTROL: " + CodigoControl);//---------sfv bolivia
                t.AddSumaryLine("FECHA LIMITE DE EMISION: " + Fecha_limite_Emision.ToShortDateString());
                t.AddSumaryLine("");
                ticket.TextoIzquierda("FECHA LIMITE DE EMISION: " + Fecha_limite_Emision.ToShortDateString());//---------sfv bolivia
                ticket.TextoIzquierda("");//---------sfv bolivia
                // Only the column layout of dt22 is written to the file, since no row has been
                // added yet.
                string rutaTemporalFileXMl = "c:\\xmlpos\\factura.xml";
                dt22.WriteXmlSchema(rutaTemporalFileXMl);
                resultado = dt22;
                DataRow r = dt22.NewRow();
                // detalle captures everything buffered so far, from the header through the
                // emission deadline line.
                r["detalle"] = ticket.ticket;

                //carga la imagen del codigo QR
                PictureBox pbBarCode = new PictureBox();
                // The QR file is copied into a new Bitmap inside using, so the file handle is
                // released before the image is re-encoded as JPEG bytes for grafico.
                using (Bitmap bmpQr = new Bitmap("c:\\xmlpos\\codigoqr.jpg", false))
                    pbBarCode.Image = new Bitmap(bmpQr);
                MemoryStream stream = new MemoryStream();
                pbBarCode.Image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                r["grafico"] = stream.GetBuffer();
                // Clearing the buffer after each capture keeps the three parts from repeating
                // text; the next capture, pie1, holds only the legend lines that follow.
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
                ticket.ImpresionInicio(Leyenda);
                ticket.TextoIzquierda(""); //---------------sfvbolivia
                // pie1 holds the legal notice and the Leyenda block.
                r["pie1"] = ticket.ticket;
                ticket.ticket = "";
                // The annulled marker and the cashier and order lines go into the pie2 part.
                if (Anulado)
                {
                    t.AddFooterLine("***  A  N  U  L  A  D  A  ***");
                    ticket.TextoIzquierda("***  A  N  U  L  A  D  A  ***");//---------------sfvbolivia
                }
                t.AddFooterLine("");
                t.AddFooterLine("Cajero: " + Nom_Cajero);
                t.AddFooterLine("");
                t.AddFooterLine("----------------------------------------");
                t.AddFooterLine("      Pedido: " + Comanda.ToString());
                t.AddFooterLine("----------------------------------------");
                t.AddFooterLine("");
                ticket.LiteralImporte("");//---------------sfvbolivia
                ticket.LiteralImporte("Cajero: " + Nom_Cajero);//---------------sfvbolivia
                ticket.LiteralImporte("");//---------------sfvbolivia
                ticket.LiteralImporte("----------------------------------------");//---------------sfvbolivia
                ticket.LiteralImporte(" Pedido: " + Comanda.ToString());//---------------sfvbolivia
                ticket.LiteralImporte("----------------------------------------");//---------------sfvbolivia
                ticket.LiteralImporte("");//---------------sfvbolivia
                // The footer text is selected by FechaRegistro. If the first query returns no row,
                // dt.Rows[0] throws and the catch returns dt22 with no row.
                DAL d = new DAL("COI.FECHAS_TEXTO_PIE_FACTURA");
                d.AgregarParametro("@fecha", FechaRegistro);
                dt = d.RealizarConsulta(conexion.Cadena());
                DAL dpie = new DAL("COI.LISTA_TEXTO_PIE_FACTURA");
                dpie.AgregarParametro("@idTexto", Convert.ToInt32(dt.Rows[0]["ID_TEXTO"].ToString()));//id texto pie factura
                dt2 = dpie.RealizarConsulta(conexion.Cadena());
                foreach (DataRow item in dt2.Rows)
                {
                    // Blank footer lines are skipped in both outputs.
                    if (item["TEXTO_LINEA"].ToString().Trim() != "")
                    {
                        t.AddFooterLine(t.centrarTexto(item["TEXTO_LINEA"].ToString().Trim()));
                        ticket.TextoCentro(item["TEXTO_LINEA"].ToString().Trim());//---------sfvbolivia
                    }
                }
                t.AddFooterLine(t.centrarTexto("Terminal: " + PuntoVenta));
                ticket.TextoCentro("Terminal: " + PuntoVenta);//---------sfvbolivia
                // pie2 ends with the terminal name. The extra breaks for PEDIDOS below are added
                // after this capture, so they are not part of the row.
                r["pie2"] = ticket.ticket;
                ticket.ticket = "";
                if (PuntoVenta == "PEDIDOS")//----si es una venta de pedido emite mas lineas azules para detectar y cortar ticket
                {
                    t.AddFooterLine("");
                    t.AddFooterLine("");
                    ticket.AgregaSaltoLinea();
                    ticket.AgregaSaltoLinea();
                }

                // The single row is added only here, so any earlier failure leaves dt22 empty.
                dt22.Rows.Add(r);
                // On a reprint, only this table is rebuilt: PrintTicket is skipped, and so is
                // CortaTicket below.
                resultado = dt22;
                //imprime la factura
                if (!reimprimirFactura)
                    t.PrintTicket(t.NombreImpresora());
                ticket.ticket = "";
                // CortaTicket is called only for a first print that is not a PEDIDOS sale.
                if (PuntoVenta != "PEDIDOS" && !reimprimirFactura) { 
                    ticket.CortaTicket(); 
                }
                
                return resultado;
                #endregion
            }
            catch (Exception ex_)
            {
                // Errors are shown to the user and never rethrown, so callers must tell a failure
                // apart from success by the returned table, for example by a missing row.
                System.Windows.Forms.MessageBox.Show(ex_.Message, "Mensaje al usuario");
                return resultado;
            }
        }

        #endregion
    }
}
