/*
 * Builds a receipt as plain text in the shared ticket string and sends it to a Windows printer as
 * raw bytes. Each CreaTicket36 method cuts or pads its values into fixed-width columns, or wraps
 * long text at 36 or 33 characters, and appends the result to ticket. The methods share the
 * scratch fields max, cort and parte1 and build on whatever ticket already holds, so lines print
 * in the order the calls are made. ImprimirTodo passes the whole string to RawPrinterHelper, which
 * writes it through winspool as one RAW document of one page, and then ticket is emptied.
 * UltimaFactura only groups the values of one invoice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ThoughtWorks.QRCode.Codec;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;


using DataAccessLayer;
using DataAccessLayer.Pocos;

using System.Data.SqlClient;
using DataAccessLayer.Pocos.Facturacion_SFE;
using System.Diagnostics.Eventing.Reader;



namespace CommonClass
{
    public partial class Funciones
    {
        public partial class CreaTicket36
        {
            /// <summary>
            /// Appends two lines. The item name, cut to 32 characters, goes on its own line. The
            /// next line holds the unit, then two spaces, then the price right-aligned in 9
            /// columns. For example, Unidad "KG" and precio 12.5 give "KG  " followed by four
            /// spaces and "12.50".
            /// </summary>
            public void DetalleTransfSeccion(string Articulo, string Unidad, decimal precio)
            {


                //parte uno
                max = Articulo.Length;
                if (max > 32)
                {
                    cort = max - 32;
                    parte1 = Articulo.Remove(32);
                }
                else
                {
                    parte1 = Articulo;
                }
                parte1 += "\n";
                ticket += parte1;
                //parte  4
                max = Unidad.Length;
                // A unit longer than 7 characters is cut to its first 6 characters, while one of
                // exactly 7 is kept whole.
                if (max > 7)
                {
                    cort = max - 7;
                    parte1 = Unidad.Remove(6);
                }
                else
                {
                    parte1 = Unidad;
                }
                parte1 += "  ";
                ticket += parte1;
                // The price goes to text and back through NumberStyles.Currency, using the current
                // culture both ways, and is then fixed to two decimals.
                string val = string.Format("{0:0.00}", decimal.Parse(precio.ToString(), NumberStyles.Currency));
                // If the formatted price has 9 or more characters, max is zero or negative and no
                // padding is added, so the price pushes past the column.
                max = 9 - (val.ToString().Length);
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket = ticket + val.ToString().TrimEnd() + "\n";
            }

            /// <summary>
            /// Appends the description on its own line, cut to 36 characters. The next line has
            /// quantity right-aligned in 3 columns, unit price in 24 and total in 9, so the line
            /// fills 36 columns. For example, cant 2, precio 15 and total 30 give "  2", 19 spaces
            /// and "15.00", then 4 spaces and "30.00".
            /// </summary>
            public void DetalleCuentasPorCobrar(string par1, double cant, double precio, double total)
            {
                //parte uno
                max = par1.Length;
                if (max > 36)
                {
                    cort = max - 36;
                    parte1 = par1.Remove(36, cort);
                }
                else
                {
                    parte1 = par1;
                }
                ticket = ticket + parte1 + "\n";
                //parte dos
                max = 3 - cant.ToString().Length;
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket += cant.ToString();
                //parte tres
                max = 24 - (string.Format("{0:0.00}", decimal.Parse(precio.ToString(), NumberStyles.Currency)).Length);
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket += string.Format("{0:0.00}", decimal.Parse(precio.ToString(), NumberStyles.Currency));
                //parte cuatro
                max = 9 - (string.Format("{0:0.00}", decimal.Parse(total.ToString(), NumberStyles.Currency)).Length);
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket = ticket + string.Format("{0:0.00}", decimal.Parse(total.ToString(), NumberStyles.Currency)).TrimEnd() + "\n";
            }



            /// <summary>
            /// Produces the same output as DetalleCuentasPorCobrar, because the two bodies match
            /// line for line. Any change to the layout has to be made in both methods.
            /// </summary>
            public void DetalleCuentasPorCobrarMesas(string par1, double cant, double precio, double total)
            {
                //parte uno
                max = par1.Length;
                if (max > 36)
                {
                    cort = max - 36;
                    parte1 = par1.Remove(36, cort);
                }
                else
                {
                    parte1 = par1;
                }
                ticket = ticket + parte1 + "\n";
                //parte dos
                max = 3 - cant.ToString().Length;
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket += cant.ToString();
                //parte tres
                max = 24 - (string.Format("{0:0.00}", decimal.Parse(precio.ToString(), NumberStyles.Currency)).Length);
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket += string.Format("{0:0.00}", decimal.Parse(precio.ToString(), NumberStyles.Currency));
                //parte cuatro
                max = 9 - (string.Format("{0:0.00}", decimal.Parse(total.ToString(), NumberStyles.Currency)).Length);
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket = ticket + string.Format("{0:0.00}", decimal.Parse(total.ToString(), NumberStyles.Currency)).TrimEnd() + "\n";
            }

            /// <summary>
            /// Appends a fixed 36-character banner line that marks the receipt as a copy.
            /// </summary>
            public void TextoCopia()
            {

                ticket += "********     C O P I A      ********";

                ticket += "\n";

            }

            /// <summary>
            /// Appends one line. The name is cut or right-padded with spaces to exactly 21
            /// characters, the quantity is right-aligned in 5 columns and the two-decimal total in
            /// 11. For example, "Combo" with cant 3 and total 45 gives "Combo" plus 16 spaces, "
            /// 3", then 6 spaces and "45.00".
            /// </summary>
            public void ImprimirPromixDetalle(string par1, int cant, decimal total)
            {
                //parte uno
                max = par1.Length;
                if (max > 21)
                {
                    cort = max - 21;
                    parte1 = par1.Remove(21, cort);
                }
                else
                {
                    if (par1.Length < 21)
                    {
                        // The loop bound uses max, the length before padding, so exactly 21 - max
                        // spaces are added.
                        for (int x = 0; x < 21 - max; x++)
                            par1 = par1 + " ";
                    }
                    parte1 = par1;
                }
                ticket += parte1;
                //parte dos
                max = 5 - cant.ToString().Length;
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket += cant.ToString();
                //parte cuatro
                max = 11 - (string.Format("{0:0.00}", decimal.Parse(total.ToString(), NumberStyles.Currency)).Length);
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket = ticket + string.Format("{0:0.00}", decimal.Parse(total.ToString(), NumberStyles.Currency)).TrimEnd() + "\n";
            }

            /// <summary>
            /// Appends one line. par1 is left-aligned in 11 columns, count in 4, sales in 12 and
            /// average in 9, for 36 in all. par1 is never cut, so a label over 11 characters shifts
            /// every later column to the right.
            /// </summary>
            public void ImrpimirHourlyDetalle(string par1, int Cantidad, decimal Ventas, decimal Promedio)
            {

                //parte uno
                max = 11 - par1.Length;
                ticket += par1;
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                //parte dos
                max = 4 - Cantidad.ToString().Length;
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket += Cantidad.ToString();
                //parte tres
                max = 12 - (string.Format("{0:0.00}", decimal.Parse(Ventas.ToString(), NumberStyles.Currency)).Length);
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket += string.Format("{0:0.00}", decimal.Parse(Ventas.ToString(), NumberStyles.Currency));
                //parte cuatro
                max = 9 - (string.Format("{0:0.00}", decimal.Parse(Promedio.ToString(), NumberStyles.Currency)).Length);
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket = ticket + string.Format("{0:0.00}", decimal.Parse(Promedio.ToString(), NumberStyles.Currency)).TrimEnd() + "\n";
            }


            /// <summary>
            /// Appends one line. par1 is right-aligned in 11 columns and followed by a space. Then
            /// come the quantity with two decimals in 6 columns, the unit price with five decimals
            /// in 9, and the total with two decimals in 9, for 36 columns.
            /// </summary>
            public void ImrpimirNotaVentaDetalle(string par1, decimal Cantidad, decimal unitario, decimal total)
            {

                //parte uno
                max = 11 - par1.Length;
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket = ticket + (par1.Length > 11 ? par1.Substring(0, 11) : par1) + " ";
                //parte dos

                max = 6 - (string.Format("{0:0.00}", decimal.Parse(Cantidad.ToString(), NumberStyles.Currency)).Length);
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket += string.Format("{0:0.00}", decimal.Parse(Cantidad.ToString(), NumberStyles.Currency));

                //parte tres
                max = 9 - (string.Format("{0:0.00000}", decimal.Parse(unitario.ToString(), NumberStyles.Currency)).Length);
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket += string.Format("{0:0.00000}", decimal.Parse(unitario.ToString(), NumberStyles.Currency));
                //parte cuatro
                max = 9 - (string.Format("{0:0.00}", decimal.Parse(total.ToString(), NumberStyles.Currency)).Length);
                for (int x = 0; x < max; x++)
                {
                    ticket += " ";
                }
                ticket = ticket + string.Format("{0:0.00}", decimal.Parse(total.ToString(), NumberStyles.Currency)).TrimEnd() + "\n";
            }

            /// <summary>
            /// Appends text wrapped at 36 characters per line. Text of 36 characters or fewer,
            /// including an empty string, becomes one line. Longer text gets a newline after every
            /// 36th character, and a final newline is added only when the text does not already end
            /// with one. For example, 40 characters give a line of 36 and a line of 4, while 72
            /// characters give exactly two lines.
            /// </summary>
            public void ImpresionInicio(string Detalle)
            {
                string var = "";
                if (Detalle.Length <= 36)
                    ticket = ticket + Detalle + "\n";

                else
                {
                    for (int x = 0; x < Detalle.Length; x++)
                    {
                        var = var + Detalle.Substring(x, 1);


                        // (x + 1) is the count of characters copied so far, so a break follows
                        // characters 36, 72, 108 and so on.
                        if (((x + 1) % 36) == 0 && x != 0)
                        {
                            var = var + "\n";
                        }

                    }
                    if (var.EndsWith("\n"))
                        ticket = ticket + var;
                    else
                        ticket = ticket + var + "\n";
                }



            }

            /// <summary>
            /// Works like ImpresionInicio, but the width is 33 and the text is indented. Text of 33
            /// characters or fewer is indented by four spaces. Longer text starts with three
            /// spaces, and each line break carries three spaces for the next line. For example, 40
            /// characters give "   " plus 33 characters, then a line of "   " plus 7 characters.
            /// </summary>
            public void ImpresionInicioAlgoMas(string Detalle)
            {
                string var = "";
                if (Detalle.Length <= 33)
                    ticket = ticket + "    " + Detalle + "\n";

                else
                {
                    for (int x = 0; x < Detalle.Length; x++)
                    {
                        var = var + Detalle.Substring(x, 1);


                        if (((x + 1) % 33) == 0 && x != 0)
                        {
                            // Because every break ends in three spaces, var never ends with a
                            // newline. The closing newline is therefore always appended, even when
                            // the length is an exact multiple of 33.
                            var = var + "\n   ";
                        }

                    }
                    if (var.EndsWith("\n"))
                        ticket = ticket + "   " + var;
                    else
                        ticket = ticket + "   " + var + "\n";
                }



            }

            public void ImpresionInicioCuenta(string cant, string Detalle, string precio, string glosaMultiple)
            {
                AgregaArticuloCuenta(Detalle, Convert.ToDouble(cant), Convert.ToDouble(precio), glosaMultiple);
            }

            /// <summary>
            /// Appends one item line with code, name, quantity, price, discount and line total. The
            /// quantity, price and discount must each print as 8 characters or fewer; otherwise a
            /// message box is shown and ticket is left unchanged.
            /// </summary>
            public void AgregaArticulo_Sfe(string pCodigo, string pArticulo, double pCant, double pPrecio, double pDescuento)
            {
                if (pCant.ToString().Length <= 8 &&
                    pPrecio.ToString().Length <= 8 &&
                    pDescuento.ToString().Length <= 8)
                {
                    // The code is cut to 10 characters and then right-padded to exactly 10
                    // columns.
                    max = pCodigo.Length;
                    if (max > 10)
                    {
                        cort = max - 10;
                        parte1 = pCodigo.Remove(10, cort);
                    }
                    else
                    {
                        parte1 = pCodigo;
                    }
                    max = 10 - parte1.Length;
                    for (int x = 0; x < max; x++)
                    {
                        parte1 = parte1 + " ";
                    }
                    ticket += parte1;
                    //parte dos
                    max = pArticulo.Length;
                    // The name is cut to 24 characters but only padded up to 13, so names of 14 to
                    // 24 characters make the line longer.
                    if (max > 24)
                    {
                        cort = max - 24;
                        parte1 = pArticulo.Remove(24, cort);
                    }
                    else
                    {
                        parte1 = pArticulo;
                    }
                    max = 13 - parte1.Length;
                    for (int x = 0; x < max; x++)
                    {
                        parte1 = parte1 + " ";
                    }
                    ticket += parte1;
                    //parte tres
                    var parte3 = "    " + pCant.ToString().Trim();
                    max = 11 - pCant.ToString().Trim().Length;

                    max = max + 1;
                    for (int x = 0; x < max; x++)
                    {
                        parte3 = parte3 + " ";
                    }

                    ticket += parte3;
                    //parte cuatro
                    var parte4 = string.Format("{0:0.00}", decimal.Parse(pPrecio.ToString(), NumberStyles.Currency));
                    max = 8 - parte4.ToString().Length;
                    for (int x = 0; x < max; x++)
                    {
                        ticket += " ";
                    }
                    ticket += parte4.ToString();
                    
                    var parte5 = string.Format("{0:0.00}", decimal.Parse(pDescuento.ToString(), NumberStyles.Currency));
                    max = 8 - parte5.ToString().Length;
                    for (int x = 0; x < max; x++)
                    {
                        ticket += " ";
                    }
                    ticket += parte5.ToString();


                    //parte cinco
                    var parte6 = string.Format("{0:0.00}", decimal.Parse((pPrecio*pCant-pDescuento).ToString(), NumberStyles.Currency));
                    max = 10 - parte6.ToString().Length;
                    for (int x = 0; x < max; x++)
                    {
                        ticket = ticket + "" + "";
                    }
                    ticket = ticket + parte6.ToString().TrimEnd() + "\n";
                
                


                }
                else
                {
                    MessageBox.Show("Valores fuera de rango");
                }

            }

            /// <summary>
            /// Sends everything built so far as one print job to the printer named in impresora.
            /// Clearing ticket afterwards lets the next receipt start empty, and it must come after
            /// the send.
            /// </summary>
            public void ImprimirTodo()
            {
                Funciones.RawPrinterHelper.SendStringToPrinter(impresora, ticket);
                ticket = "";
            }

        }

        /// <summary>
        /// Wraps the winspool print-spooler API so that text can go to a printer without being
        /// rendered by the driver. SendStringToPrinter converts the text to ANSI bytes, and
        /// SendBytesToPrinter runs the open, document, page, write and close sequence.
        /// </summary>
        public class RawPrinterHelper
        {
            // Structure and API declarions:
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
            public class DOCINFOA
            {
                /// <summary>
                /// Each string is marshalled as a null-terminated ANSI pointer, in the field order
                /// of the level-1 document info that StartDocPrinterA expects.
                /// </summary>
                [MarshalAs(UnmanagedType.LPStr)]
                public string pDocName;
                [MarshalAs(UnmanagedType.LPStr)]
                public string pOutputFile;
                [MarshalAs(UnmanagedType.LPStr)]
                public string pDataType;
            }

            #region Dll methods

            #region OpenPrinter
            /// <summary>
            /// The OpenPrinter function retrieves a handle identifying the specified printer or print server.
            /// </summary>
            /// <param name="szPrinter"></param>
            /// <param name="hPrinter"></param>
            /// <param name="pd"></param>
            /// <returns></returns>
            [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
            public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);
            #endregion

            #region ClosePrinter
            /// <summary>
            /// The ClosePrinter function closes a printer or print server handle.
            /// </summary>
            /// <param name="hPrinter"></param>
            /// <returns></returns>
            [DllImport("winspool.Drv", EntryPoint = "ClosePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
            public static extern bool ClosePrinter(IntPtr hPrinter);
            #endregion

            #region StartDocPrinter
            /// <summary>
            /// The StartDocPrinter function notifies the print spooler that a document is to be spooled for printing.
            /// </summary>
            /// <param name="hPrinter"></param>
            /// <param name="level"></param>
            /// <param name="di"></param>
            /// <returns></returns>
            [DllImport("winspool.Drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
            public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);
            #endregion

            #region EndDocPrinter
            /// <summary>
            /// The EndDocPrinter function ends a print job
            /// </summary>
            /// <param name="hPrinter"></param>
            /// <returns></returns>
            [DllImport("winspool.Drv", EntryPoint = "EndDocPrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
            public static extern bool EndDocPrinter(IntPtr hPrinter);
            #endregion

            #region StartPagePrinter
            /// <summary>
            /// The StartPagePrinter function notifies the spooler that a page is about to be spooled.
            /// </summary>
            /// <param name="hPrinter"></param>
            /// <returns></returns>
            [DllImport("winspool.Drv", EntryPoint = "StartPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
            public static extern bool StartPagePrinter(IntPtr hPrinter);
            #endregion

            #region EndPagePrinter
            /// <summary>
            /// The EndPagePrinter function notifies the spooler that the application is ending a page.
            /// </summary>
            /// <param name="hPrinter"></param>
            /// <returns></returns>
            [DllImport("winspool.Drv", EntryPoint = "EndPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
            public static extern bool EndPagePrinter(IntPtr hPrinter);
            #endregion

            #region WritePrinter
            /// <summary>
            /// The WritePrinter function writes data to the printer.
            /// </summary>
            /// <param name="hPrinter"></param>
            /// <param name="pBytes"></param>
            /// <param name="dwCount"></param>
            /// <param name="dwWritten"></param>
            /// <returns></returns>
            [DllImport("winspool.Drv", EntryPoint = "WritePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
            public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);
            #endregion

            #endregion

            #region SendBytesToPrinter()
            // SendBytesToPrinter()
            // When the function is given a printer name and an unmanaged array
            // of bytes, the function sends those bytes to the print queue.
            // Returns true on success, false on failure.
            public static bool SendBytesToPrinter(string szPrinterName, IntPtr pBytes, Int32 dwCount)
            {
                // hPrinter starts at zero and is filled in by OpenPrinter. bSuccess stays false
                // unless WritePrinter itself reports success.
                Int32 dwError = 0, dwWritten = 0;
                IntPtr hPrinter = new IntPtr(0);
                DOCINFOA di = new DOCINFOA();
                bool bSuccess = false; 

                // Assume failure unless you specifically succeed.

                di.pDocName = "My C#.NET RAW Document";
                // The "RAW" data type makes the spooler pass the bytes straight to the device, so
                // control codes in the text reach the printer unchanged.
                di.pDataType = "RAW";

                // Open the printer.
                if (OpenPrinter(szPrinterName.Normalize(), out hPrinter, IntPtr.Zero))
                {
                    // Start a document.
                    if (StartDocPrinter(hPrinter, 1, di))
                    {
                        // Start a page.
                        if (StartPagePrinter(hPrinter))
                        {
                            // Write your bytes.
                            bSuccess = WritePrinter(hPrinter, pBytes, dwCount, out dwWritten);
                            // Every step runs only if the step before it succeeded, and each
                            // resource is released in reverse order: the page is ended before the
                            // document, and the document before the handle is closed.
                            EndPagePrinter(hPrinter);
                        }
                        EndDocPrinter(hPrinter);
                    }
                    ClosePrinter(hPrinter);
                }
                // If you did not succeed, GetLastError may give more information
                // about why not.
                if (bSuccess == false)
                {
                    dwError = Marshal.GetLastWin32Error();
                }
                return bSuccess;
            }
            #endregion

            #region SendStringToPrinter()
            // When the function is given a string and a printer name,
            // the function sends the string to the printer as raw bytes.
            public static bool SendStringToPrinter(string szPrinterName, string szString)
            {
                // Only the string and printer name are needed; the byte buffer is allocated and
                // freed inside this method.
                IntPtr pBytes;
                Int32 dwCount;

                // How many characters are in the string?
                dwCount = szString.Length;
                // Assume that the printer is expecting ANSI text, and then convert
                // the string to ANSI text.
                pBytes = Marshal.StringToCoTaskMemAnsi(szString);
                // Send the converted ANSI string to the printer.
                SendBytesToPrinter(szPrinterName, pBytes, dwCount);
                // The unmanaged buffer from StringToCoTaskMemAnsi is freed once the send returns.
                // The result of SendBytesToPrinter is not passed on, so this method returns true
                // either way.
                Marshal.FreeCoTaskMem(pBytes);
                return true;
            }
            #endregion


        }

        /// <summary>
        /// Holds the values of one invoice for printing: branch and company data, customer,
        /// authorization and control code, dates, cashier, payment amounts, and the detail rows in
        /// dtDetalle. It is a struct, so copies get their own field values, but dtDetalle is a
        /// reference, so every copy shares the same DataTable.
        /// </summary>
        public struct UltimaFactura
        {
            public string glosamultiple;
            public string AbreCajon;
            public int fuenteImpresion;
            public string Num_Suc_Renta;
            public string Direccion_Suc;
            public string Telefonos_Suc;
            public string sfc;
            public string Nit_Empresa;
            public int Factura;
            public string Autorizacion;
            public DateTime FechaRegistro;
            public string Nombre;
            public string Nit;
            public bool Anulado;
            public DateTime Fecha_Anulacion;
            public string CodigoControl;
            public DateTime Fecha_limite_Emision;
            public string Nom_Cajero;
            public int Comanda;
            public DataTable dtDetalle;
            public double Efectivo;
            public double Descuento;
            public double Tarjeta;
            public double Cambio;
            public double CxC;
            public string PuntoVenta;
            public string NombreDescuento;
            public string NombreEmpresa;
            public string NombreEmpresaPrincipal;
            public string actvidadEconomica;


        }
    }
}
