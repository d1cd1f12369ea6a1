/*
 * Builds receipt text as fixed-width columns in a string field named ticket and sends raw text to
 * a printer chosen by name. CreaTicket lays rows out mostly in 40 columns and CreaTicket36 mostly
 * in 36. Each append method pads or truncates its values and concatenates the result onto ticket.
 * ImprimirTodo sends the whole buffer and then empties it, while CortaTicket and AbreCajon write
 * escape sequences straight to the printer without going through the buffer. The scratch fields
 * max, cort, parte1 and parte2 are shared by all methods and carry nothing from one call to the
 * next.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace CommonClass
{
   public partial class Funciones
    {
        public partial class CreaTicket
        {
            /// <summary>
            /// Parametros de AgregaArticulo
            /// </summary>
            /// <param name="pCantidad"> Cantidad</param>
            /// <param name="pCodigo">Codigo</param>
            /// <param name="pDetalle">Detalle</param>
            /// <param name="pPrecioUnitario">Precio Unitario</param>
            /// <param name="pDescuento">Descuento</param>
            /// <param name="pSubTotal">SubTotal</param>
            /// <param name="pUnidad">Unidad</param>
            /// <param name="valorglosamultiple">Es articulo multiple o no</param>
            public void AgregaArticuloSinIceSfe(string pCantidad, string pCodigo, string pDetalle, string pPrecioUnitario, string pDescuento,
                string pSubTotal, string pUnidad, bool valorglosamultiple)
            {
                // The quantity is padded and then cut so it always takes exactly 8 columns: "3"
                // becomes "3" plus seven spaces, and "123456789" becomes "12345678".
                string cantidad = pCantidad.ToString().Trim().PadRight(8).Substring(0, 8);
                ticket += cantidad;                
                // With valorglosamultiple, FormatearDetalle wraps long text over several lines.
                // Otherwise the detail is forced to exactly 23 characters and the row is ended
                // with "\n".
                if (valorglosamultiple)
                    ticket = ticket + pCodigo.Trim() + " " + FormatearDetalle(pDetalle.Trim()); 
                else                
                    ticket = ticket + pCodigo.Trim() + " " + pDetalle.Trim().PadRight(23).Substring(0, 23) + "\n";
                // Eight spaces start the amounts row under the 8-wide quantity column. The unit,
                // price, discount and subtotal fields are 8 wide each, so the row is 40 columns.
                ticket += "        ";                
                // PRECIO UNITARIO
                //---------------------------------------------------
                ticket += pUnidad.Trim().PadLeft(8).Substring(0, 8);
                // The price string is parsed with NumberStyles.Currency under the current culture,
                // so symbols and group separators are accepted, and it is reprinted with two
                // decimals. The PadLeft(8).Substring(0, 8) pair right-aligns short values, while
                // longer text keeps only its first 8 characters.
                string auxpunitario = String.Format("{0:0.00}",
                                decimal.Parse(pPrecioUnitario, System.Globalization.NumberStyles.Currency));
                ticket += auxpunitario.Trim().PadLeft(8).Substring(0, 8);

                // DESCOUENTO
                //---------------------------------------------------
                string auxDescuento = String.Format("{0:0.00}",
                                decimal.Parse(pDescuento, System.Globalization.NumberStyles.Currency));
                // The discount gets the same treatment: "1.5" becomes "1.50" and is preceded by
                // four spaces.
                ticket += auxDescuento.Trim().PadLeft(8).Substring(0, 8);

                // SUBTOTAL
                //---------------------------------------------------
                string auxTotal = String.Format("{0:0.00}",
                                decimal.Parse(pSubTotal, System.Globalization.NumberStyles.Currency));
                // The subtotal is taken as given and not computed from the other fields. Its
                // 8-column field closes the amounts row with "\n".
                ticket = ticket + auxTotal.Trim().PadLeft(8).Substring(0, 8) + "\n";
                
            }
            /// <summary>
            /// Splits a detail into one 23-character first line and continuation lines of up to 38
            /// characters, each ending with Environment.NewLine through AppendLine. Text of 23
            /// characters or fewer comes back padded to 23 with no line break, so the caller's
            /// amounts row continues on the same line. For 100 characters the lines are 23, 38, 38
            /// and 1 long.
            /// </summary>
            private string FormatearDetalle(string pDetalle)
            {
                int maxLineaUno = 23;
                int maxLineaDos = 38;
                System.Text.StringBuilder s = new System.Text.StringBuilder();
                // Only text longer than 23 characters is wrapped. Exactly 23 characters takes the
                // else branch unchanged.
                if (pDetalle.Length > maxLineaUno)
                {
                    s.AppendLine(pDetalle.Substring(0, maxLineaUno));
                    // pDetalle now holds only the remainder after the first line, so the loop
                    // indexes start at 0 of that remainder.
                    pDetalle = pDetalle.Substring(maxLineaUno);
                }
                else
                    return pDetalle.PadRight(maxLineaUno);


                // i advances by 38 each pass: for a 77-character remainder, i takes the values 0,
                // 38 and 76.
                for (int i = 0; i < pDetalle.Length; i += maxLineaDos)
                {
                    // When fewer than 38 characters remain, the one-argument Substring takes the
                    // tail and avoids an out-of-range length. At i = 76 of 77 it takes the last
                    // single character.
                    if (i + maxLineaDos > pDetalle.Length)
                        s.AppendLine(pDetalle.Substring(i));
                    else
                        s.AppendLine(pDetalle.Substring(i, maxLineaDos));
                }

                return s.ToString();

            }
            /// <summary>
            /// Writes a continuation line: six spaces of indent followed by at most 17 characters
            /// of par1, so the line is at most 23 columns.
            /// </summary>
            public void AgregaArticulovacio(string par1)
            {
                parte1 = "      ";
                max = par1.Length;
                if (max > 17)
                {
                    cort = max - 17;
                    // Remove(17, cort) drops everything after the first 17 characters, because
                    // cort is exactly the surplus length.
                    parte1 += par1.Remove(17, cort);
                }
                else
                {
                    parte1 += par1;
                }
                ticket = ticket + parte1 + "\n";
            }
            /// <summary>
            /// Each value is checked by the length of its default double text. When any value is
            /// too long, a message box appears and nothing is added to ticket.
            /// </summary>
            public void AgregaArticuloMesas(string par1, double cant, double precio, double total)
            {
                if (cant.ToString().Length <= 6
                    && precio.ToString().Length <= 10
                    && total.ToString().Length <= 11)
                {
                    // max is recomputed and then set to 0 before the increment, so exactly one
                    // space follows the quantity whatever its length.
                    string c = cant.ToString().Trim();
                    max = 6 - cant.ToString().Trim().Length;
                    max = 0;
                    max++;
                    for (int i = 0; i < max; i++)
                    {
                        c += " ";
                    }
                    ticket += c;
                    // The description is cut to 19 characters and then right-padded to 19, so the
                    // price column always starts at the same offset.
                    max = par1.Length;
                    if (max > 19)
                    {
                        cort = max - 19;
                        parte1 = par1.Remove(19, cort);
                    }
                    else
                    {
                        parte1 = par1;
                    }
                    max = 19 - parte1.Length;
                    for (int i = 0; i < max; i++)
                    {
                        parte1 += " ";
                    }
                    ticket += parte1;
                    // The price is printed with two decimals and right-aligned in 8 columns: 5
                    // becomes "5.00" after four spaces. Longer text gets no padding, because the
                    // loop does not run when max is negative.
                    string auxprecio = String.Format("{0:0.00}",
                                decimal.Parse(precio.ToString(), System.Globalization.NumberStyles.Currency));
                    max = 8 - auxprecio.ToString().Length;
                    for (int i = 0; i < max; i++)
                    {
                        ticket += " ";
                    }
                    ticket += auxprecio.ToString();
                    string auxtotal = String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency));
                    // The total is right-aligned in 9 columns in the same way, and "\n" ends the
                    // row.
                    max = 9 - auxtotal.ToString().Length;
                    for (int i = 0; i < max; i++)
                    {
                        ticket += " ";
                    }
                    ticket = ticket + auxtotal.ToString().TrimEnd() + "\n";
                }
                else
                {
                    MessageBox.Show("Valores fuera de rango");
                }
            }

            /// <summary>
            /// The int quantity is allowed up to 3 digits, and the price and total use the same
            /// length checks as the other article rows.
            /// </summary>
            public void AgregaArticulo2(string par1, int cant, double precio, double total)
            {

                if (cant.ToString().Length <= 3
                    && precio.ToString().Length <= 10
                    && total.ToString().Length <= 11)
                {
                    string c = cant.ToString().Trim();
                    // The quantity is padded to 4 columns: 3 minus its length, plus 1. For 7 that
                    // is "7" and three spaces.
                    max = 3 - cant.ToString().Trim().Length;
                    max++;
                    for (int i = 0; i < max; i++)
                    {
                        c += " ";
                    }
                    ticket += c;
                    // The description is fixed at 20 columns by truncating and then padding.
                    max = par1.Length;
                    if (max > 20)
                    {
                        cort = max - 20;
                        parte1 = par1.Remove(20, cort);
                    }
                    else
                    {
                        parte1 = par1;
                    }
                    max = 20 - parte1.Length;
                    for (int i = 0; i < max; i++)
                    {
                        parte1 += " ";
                    }
                    ticket += parte1;
                    string auxprecio = String.Format("{0:0.00}",
                                decimal.Parse(precio.ToString(), System.Globalization.NumberStyles.Currency));
                    // The price is right-aligned in 7 columns here, one narrower than in the other
                    // article layouts.
                    max = 7 - auxprecio.ToString().Length;
                    for (int i = 0; i < max; i++)
                    {
                        ticket += " ";
                    }
                    ticket += auxprecio.ToString();
                    string auxtotal = String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency));
                    max = 9 - auxtotal.ToString().Length;
                    for (int i = 0; i < max; i++)
                    {
                        ticket += " ";
                    }
                    // No "\n" is added, so the next append continues on the same line unless the
                    // caller breaks it, for example with AgregaSaltoLinea.
                    ticket += auxtotal.ToString().TrimEnd();
                }
                else
                {
                    MessageBox.Show("Valores fuera de rango");
                }
            }
            /// <summary>
            /// Sends t and then s to the printer as two separate raw writes, independent of ticket.
            /// Text still in the buffer is not printed by this call, so ImprimirTodo has to run
            /// first if that text should come out before these sequences.
            /// </summary>
            public void CortaTicket()
            {
                string s = '\x1b' + "m";
                string t = '\x1b' + "d" + "\t";
                RawPrinterHelper.SendStringToPrinter(impresora, t);
                RawPrinterHelper.SendStringToPrinter(impresora, s);
            }
            /// <summary>
            /// Writes a single escape sequence directly to impresora and leaves the ticket buffer
            /// untouched.
            /// </summary>
            public void AbreCajon()
            {
                string s = '\x1b' + "p" + "\0" + "\x0f" + "\x96";
                RawPrinterHelper.SendStringToPrinter(impresora, s);
            }
            /// <summary>
            /// A new PrintDocument's PrinterSettings start on the system default printer, so this
            /// returns that printer's name.
            /// </summary>
            public static String NombreImpresora()
            {
                PrintDocument pd = new PrintDocument();
                return pd.PrinterSettings.PrinterName;
            }
            /// <summary>
            /// Produces an escaped, lower-cased form of a path. Each backslash is doubled, control
            /// characters 7 to 13 become their backslash escapes, and plain characters pass
            /// through. A path such as \\SRV\Caja becomes \\\\srv\\caja.
            /// </summary>
            public static String RutaImpresora(String Ruta)
            {
                String s = "";
                // Trimming first means the loop bound and the indexes refer to the same trimmed
                // text.
                Ruta = Ruta.Trim();
                for (Int32 i = 0; i < Ruta.Trim().Length; i++)
                {
                    Char c = Ruta[i];
                    // Characters that are not a letter, digit, punctuation, symbol, space,
                    // backslash or one of the listed control characters are dropped.
                    if (Ruta != "" && c == '\\')
                    {
                        // The backslash test comes before the punctuation test. Char.IsPunctuation
                        // also accepts '\\', so in the other order the backslash would be copied
                        // without being doubled.
                        s = s + Ruta.Substring(i, 1) + "\\";
                    }
                    else if (Ruta != "" && (Char.IsLetterOrDigit(c) || Char.IsPunctuation(c) || Char.IsSymbol(c) || c == ' '))
                    {
                        s += Ruta.Substring(i, 1).ToString();
                    }
                    else
                    {
                        // The character's code point picks the escape: 7 gives \a, 8 gives \b, 9
                        // gives \t, 10 gives \n, 11 gives \v, 12 gives \f and 13 gives \r.
                        Int32 incr = Convert.ToInt32(c);
                        if (incr == 7)
                        {
                            s += "\\a";
                            continue;
                        }
                        if (incr == 8)
                        {
                            s += "\\b";
                            continue;
                        }
                        if (incr == 12)
                        {
                            s += "\\f";
                            continue;
                        }
                        if (incr == 10)
                        {
                            s += "\\n";
                            continue;
                        }
                        if (incr == 9)
                        {
                            s += "\\t";
                            continue;
                        }
                        if (incr == 11)
                        {
                            s += "\\v";
                            continue;
                        }
                        // Carriage return is the last case in the else branch, so it needs no
                        // continue.
                        if (incr == 13)
                            s += "\\r";
                    }
                }
                // The lower-casing uses the current culture and applies to the whole result after
                // escaping.
                return s.ToLower();
            }
            public void AgregaSaltoLinea()
            {
                ticket += "\n";
            }


            /// <summary>
            /// Twenty-nine spaces and eleven '=' make a 40-column rule whose marks sit under the
            /// rightmost 11 columns.
            /// </summary>
            public void LineasTotalGeneral()
            {
                ticket += "                             ===========\n";
            }
            /// <summary>
            /// Splits text at 40 characters into at most two lines. Everything after the 40th
            /// character goes on the second line, trimmed and not wrapped again, so a 100-character
            /// text gives a 60-character second line.
            /// </summary>
            public void LiteralImporte(string Literal)
            {
                string aux = Literal;
                if (aux.Length > 40)
                {
                    ticket = ticket + aux.Substring(0, 40) + "\n";
                    aux = Literal.Substring(40, Literal.Length - 40).Trim();
                    ticket = ticket + aux + "\n";
                }
                else
                {
                    ticket = ticket + aux + "\n";
                }


            }
            public void EncabezadoVeles(String CabeceraMonto)
            {
                // The column caption is cut to five characters so the header line keeps its fixed
                // width.
                if (CabeceraMonto.Length > 5)
                    CabeceraMonto = CabeceraMonto.Substring(0, 5);
                ticket = ticket + "Nro.    Descripcion              " + CabeceraMonto + "  " + "\n";
            }
            public void EncabezadoDevolucion()
            {
                // These two header lines match the two-line rows written by DetalleDevoluciones.
                ticket += "   Descripcion            Unidad        \n";
                ticket += "     Motivo                  Cantidad   \n";
            }
            public void EncabezadoFechaCorta()
            {
                ticket += "   Descripcion            Unidad        \n";
                ticket += "     Prod Fecha Corta        Cantidad   \n";
            }
            public void EncabezadoProduccion()
            {
                // This is a single header line with no matching detail method in this class.
                ticket += " Unidad    Descripcion      Cantidad    " + "\n";
            }
            public void DetalleVales(string par1, string Num, decimal precio)
            {
                string aux = Num.ToString().Trim();
                // Num is padded to 10 columns, 9 minus its length plus 1, so "12" is followed by
                // eight spaces. A Num of 10 or more characters gets no padding.
                max = 9 - Num.ToString().Trim().Length;
                max++;
                for (int i = 0; i < max; i++)
                {
                    aux += " ";
                }
                ticket += aux;
                max = par1.Length;
                if (max > 21)
                {
                    cort = max - 21;
                    // Remove(21) drops everything from index 21 on, so the description keeps its
                    // first 21 characters. It is then padded to 21.
                    parte1 = par1.Remove(21);
                }
                else
                {
                    parte1 = par1;
                }
                max = 21 - parte1.Length;
                for (int i = 0; i < max; i++)
                {
                    parte1 += " ";
                }
                ticket += parte1;
                string auxtotal = String.Format("{0:0.00}",
                                decimal.Parse(precio.ToString(), System.Globalization.NumberStyles.Currency));
                // The amount is right-aligned in 9 columns, which with 10 and 21 gives a 40-column
                // row.
                max = 9 - auxtotal.ToString().Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + auxtotal.ToString().TrimEnd() + "\n";

            }
            /// <summary>
            /// Writes a two-line return entry. The first line is the article and its unit. The
            /// second is indented by two spaces and holds the reason and the amount.
            /// </summary>
            public void DetalleDevoluciones(string Articulo, string Unidad, string Motivo, decimal precio)
            {
                max = Articulo.Length;
                // An article longer than 32 characters is cut to its first 31, while one of
                // exactly 32 stays whole. One space then separates it from the unit.
                if (max > 32)
                {
                    cort = max - 32;
                    parte1 = Articulo.Remove(31);
                }
                else
                {
                    parte1 = Articulo;
                }
                parte1 += " ";
                ticket += parte1;
                max = Unidad.Length;
                // A unit longer than 7 characters keeps its first 6. The "\n  " that follows ends
                // the first line and indents the second by two spaces.
                if (max > 7)
                {
                    cort = max - 7;
                    parte1 = Unidad.Remove(6);
                }
                else
                {
                    parte1 = Unidad;
                }
                parte1 += "\n  ";
                ticket += parte1;
                max = Motivo.Length;
                // A reason longer than 29 characters is cut to 28 and padded back to 29, so with
                // the 2-space indent and the 9-wide amount the second line is 40 columns.
                if (max > 29)
                {
                    cort = max - 29;
                    parte1 = Motivo.Remove(28);
                }
                else
                {
                    parte1 = Motivo;
                }
                max = 29 - parte1.Length;
                for (int i = 0; i < max; i++)
                {
                    parte1 += " ";
                }
                ticket += parte1;
                string auxtotal = String.Format("{0:0.00}",
                                decimal.Parse(precio.ToString(), System.Globalization.NumberStyles.Currency));
                max = 9 - auxtotal.ToString().Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + auxtotal.ToString().TrimEnd() + "\n";
            }
            /// <summary>
            /// The article takes its own line, cut to 36 characters. The next line holds the unit,
            /// two spaces and the amount right-aligned in 9.
            /// </summary>
            public void DetalleTransfSeccion(string Articulo, string Unidad, decimal precio)
            {
                max = Articulo.Length;
                if (max > 36)
                {
                    cort = max - 36;
                    parte1 = Articulo.Remove(36);
                }
                else
                {
                    parte1 = Articulo;
                }
                parte1 += "\n";
                ticket += parte1;
                max = Unidad.Length;
                if (max > 7)
                {
                    cort = max - 7;
                    // Above 7 characters the unit keeps its first 6, as in DetalleDevoluciones.
                    parte1 = Unidad.Remove(6);
                }
                else
                {
                    parte1 = Unidad;
                }
                parte1 += "  ";
                ticket += parte1;
                string auxtotal = String.Format("{0:0.00}",
                                decimal.Parse(precio.ToString(), System.Globalization.NumberStyles.Currency));
                max = 9 - auxtotal.ToString().Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + auxtotal.ToString().TrimEnd() + "\n";
            }

            /// <summary>
            /// The description goes on its own line, cut to 40 characters. Quantity, price and
            /// total follow on the next line.
            /// </summary>
            public void DetalleCuentasPorCobrar(string par1, double cant, double precio, double total)
            {
                max = par1.Length;
                if (max > 40)
                {
                    cort = max - 40;
                    parte1 = par1.Remove(40, cort);
                }
                else
                {
                    parte1 = par1;
                }
                ticket = ticket + parte1 + "\n";
                // The padding comes from the length of cant.ToString(), but the printed text uses
                // "##,##0.00". For cant = 2 that gives two spaces and then "2.00", and 1500 prints
                // with the culture's group separator, such as "1,500.00".
                max = 3 - cant.ToString().Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket += cant.ToString("##,##0.00");
                string auxprecio = String.Format("{0:0.00}",
                                decimal.Parse(precio.ToString(), System.Globalization.NumberStyles.Currency));
                // The price is right-aligned so it ends at column 28 after the quantity's padding.
                // It is formatted once to measure it and again to print it.
                max = 28 - auxprecio.Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket += String.Format("{0:0.00}",
                                decimal.Parse(precio.ToString(), System.Globalization.NumberStyles.Currency));
                string auxtotal = String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency));
                // The total is right-aligned in 9 columns after the price, and "\n" ends the line.
                max = 9 - auxtotal.ToString().Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency)).TrimEnd() + "\n";
            }
            /// <summary>
            /// Uses the same layout as DetalleCuentasPorCobrar, except that the quantity prints
            /// with plain double formatting, so 2 appears as "2" and not "2.00".
            /// </summary>
            public void DetalleCuentasPorCobrarMesas(string par1, double cant, double precio, double total)
            {
                max = par1.Length;
                if (max > 40)
                {
                    cort = max - 40;
                    parte1 = par1.Remove(40, cort);
                }
                else
                {
                    parte1 = par1;
                }
                ticket = ticket + parte1 + "\n";
                max = 3 - cant.ToString().Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket += cant.ToString();
                string auxprecio = String.Format("{0:0.00}",
                                decimal.Parse(precio.ToString(), System.Globalization.NumberStyles.Currency));
                max = 28 - auxprecio.Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket += String.Format("{0:0.00}",
                                decimal.Parse(precio.ToString(), System.Globalization.NumberStyles.Currency));
                string auxtotal = String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency));
                max = 9 - auxtotal.ToString().Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency)).TrimEnd() + "\n";
            }
            public void TextoCopia()
            {
                ticket += "********       C O P I A        ********";
                ticket += "\n";
            }
            /// <summary>
            /// Lays a row out as a name of 24 columns, a quantity right-aligned in 5 and a total
            /// right-aligned in 11, which is 40 columns in all.
            /// </summary>
            public void ImprimirPromixDetalle(string par1, int cant, decimal total)
            {
                max = par1.Length;
                // Names longer than 24 characters keep their first 24. Shorter names are padded
                // with spaces up to 24.
                if (max > 24)
                {
                    cort = max - 24;
                    parte1 = par1.Remove(24, cort);
                }
                else
                {
                    if (par1.Length < 24)
                    {
                        for (int i = 0; i < (24 - max); i++)
                        {
                            par1 = par1 + " ";
                        }
                    }
                    parte1 = par1;
                }
                ticket += parte1;
                max = 5 - cant.ToString().Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket += cant.ToString();
                string auxtotal = String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency));
                max = 11 - auxtotal.ToString().Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency)).TrimEnd() + "\n";
            }
            public void ImrpimirHourlyDetalle(string par1, int Cantidad, decimal Ventas, decimal Promedio)
            {
                // The label is left-aligned in 15 columns by trailing spaces but is never
                // truncated, so a longer label pushes the other columns right.
                max = 15 - par1.Length;
                ticket += par1;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                // The count is right-aligned in 4 columns, the sales in 12 and the average in 9,
                // which makes 40 columns when the label fits in 15.
                max = 4 - Cantidad.ToString().Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket += Cantidad.ToString();
                string auxVentas = String.Format("{0:0.00}",
                                decimal.Parse(Ventas.ToString(), System.Globalization.NumberStyles.Currency));
                max = 12 - auxVentas.Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket += String.Format("{0:0.00}",
                                decimal.Parse(Ventas.ToString(), System.Globalization.NumberStyles.Currency));
                string auxtotal = String.Format("{0:0.00}",
                                decimal.Parse(Promedio.ToString(), System.Globalization.NumberStyles.Currency));
                max = 9 - auxtotal.Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + String.Format("{0:0.00}",
                                decimal.Parse(Promedio.ToString(), System.Globalization.NumberStyles.Currency)).TrimEnd() + "\n";
            }
            public void ImrpimirNotaVentaDetalle(string par1, decimal Cantidad, decimal unitario, decimal total)
            {
                // par1 must have at least 15 characters, because Substring(0, 15) throws
                // ArgumentOutOfRangeException otherwise. Valid input therefore never gets the
                // leading spaces, and exactly 15 characters followed by one space are written.
                max = 15 - par1.Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + par1.Substring(0, 15) + " ";
                // The quantity has two decimals and is right-aligned in 6 columns: 2 becomes "
                // 2.00".
                string auxCantidad = String.Format("{0:0.00}",
                                   decimal.Parse(Cantidad.ToString(), System.Globalization.NumberStyles.Currency));
                max = 6 - auxCantidad.Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket += String.Format("{0:0.00}",
                                decimal.Parse(Cantidad.ToString(), System.Globalization.NumberStyles.Currency));
                // The unit price uses five decimals in a 9-column field: 1.5 becomes "1.50000"
                // after two spaces.
                string aunitario = String.Format("{0:0.00000}",
                                decimal.Parse(unitario.ToString(), System.Globalization.NumberStyles.Currency));
                max = 9 - aunitario.Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket += String.Format("{0:0.00000}",
                                decimal.Parse(unitario.ToString(), System.Globalization.NumberStyles.Currency));
                // The total uses two decimals, right-aligned in 9, and "\n" ends the row.
                string auxtotal = String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency));
                max = 9 - auxtotal.Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency)).TrimEnd() + "\n";

            }
            public void ImpresionInicio(string Detalle)
            {
                string aux2 = "";
                // Text of up to 40 characters is written as one line.
                if (Detalle.Length <= 40)
                    ticket = ticket + Detalle + "\n";
                else
                {
                    // A "\n" goes after every 40th character. A 90-character text becomes lines of
                    // 40, 40 and 10.
                    for (int i = 0; i < Detalle.Length; i++)
                    {
                        aux2 += Detalle.Substring(i, 1);
                        if ((i + 1) % 40 == 0 && i != 0)
                        {
                            aux2 += "\n";
                        }
                    }

                    // When the length is a multiple of 40, the loop already ended with "\n", so no
                    // second break is added and no blank line appears.
                    if (aux2.EndsWith("\n"))
                        ticket += aux2;
                    else
                        ticket = ticket + aux2 + "\n";
                }
            }
            public void ImpresionInicioAlgoMas(string Detalle)
            {
                string aux2 = "";
                // Text that fits in 37 characters is indented by four spaces on a single line.
                if (Detalle.Length <= 37)
                    ticket = ticket + "    " + Detalle + "\n";
                else
                {
                    // A break followed by a three-space indent goes after every 37th character, so
                    // continuation lines line up under the first line's three-space indent.
                    for (int i = 0; i < Detalle.Length; i++)
                    {
                        aux2 += Detalle.Substring(i, 1);
                        if ((i + 1) % 37 == 0 && i != 0)
                        {
                            aux2 += "\n   ";
                        }
                    }
                    // The three-space indent is added in front of the wrapped text, and a trailing
                    // "\n" is appended.
                    if (ticket.Length >= 2 && ticket.Substring(ticket.Length - 2) == "\n")
                        ticket = ticket + "   " + aux2;
                    else
                        ticket = ticket + "   " + aux2 + "\n";
                }
            }

            public void ImpresionInicioCuenta(string cant, string Detalle, string precio, string glosaMultiple)
            {

                AgregaArticuloCuenta(Detalle,
                                     Convert.ToDouble(cant),
                                     Convert.ToDouble(precio),
                                     glosaMultiple);
            }
            public void AgregaArticulo_Sfe(string pCodigo, string pArticulo, double pCant, double pPrecio, double pDescuento)
            {
                // Only values whose default text is 8 characters or less are laid out. Otherwise a
                // message box appears and the row is skipped.
                if (pCant.ToString().Length <= 8
                    && pPrecio.ToString().Length <= 8
                    && pDescuento.ToString().Length <= 8)
                {
                    // CODIGO
                    //---------------------------------------------------
                    max = pCodigo.Length;
                    // The code is cut to 10 characters and then padded to 10.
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
                    for (int i = 0; i < max; i++)
                    {
                        parte1 += " ";
                    }
                    ticket += parte1;


                    // ARTICULO
                    //---------------------------------------------------
                    max = pArticulo.Length;
                    // The article is cut at 28 characters but padded only up to 17. A 20-character
                    // name is kept whole with no padding, which moves every later column three
                    // places right.
                    if (max > 28)
                    {
                        cort = max - 28;
                        parte1 = pArticulo.Remove(28, cort);
                    }
                    else
                    {
                        parte1 = pArticulo;
                    }
                    max = 17 - parte1.Length;
                    for (int i = 0; i < max; i++)
                    {
                        parte1 += " ";
                    }
                    ticket += parte1;


                    // CANTIDAD
                    //---------------------------------------------------
                    string c = "    " + pCant.ToString().Trim();
                    max = 11 - pCant.ToString().Trim().Length;
                    max++;
                    for (int i = 0; i < max; i++)
                    {
                        c += " ";
                    }
                    ticket += c;


                    // PRECIO UNITARIO
                    //---------------------------------------------------
                    string auxprecio = String.Format("{0:0.00}",
                                decimal.Parse(pPrecio.ToString(), System.Globalization.NumberStyles.Currency));
                    // The price is right-aligned in 8 columns with two decimals.
                    max = 8 - auxprecio.ToString().Length;
                    for (int i = 0; i < max; i++)
                    {
                        ticket += " ";
                    }
                    ticket += auxprecio.ToString();

                    // DESCOUENTO
                    //---------------------------------------------------
                    string auxdescuento = String.Format("{0:0.00}",
                                decimal.Parse(pDescuento.ToString(), System.Globalization.NumberStyles.Currency));
                    // The discount is right-aligned in 8 columns, and its value is not checked
                    // against the price.
                    max = 8 - auxdescuento.ToString().Length;
                    for (int i = 0; i < max; i++)
                    {
                        ticket += " ";
                    }
                    ticket += auxdescuento.ToString();

                    // SUBTOTAL
                    //---------------------------------------------------
                    string auxtotal = String.Format("{0:0.00}",
                                decimal.Parse(((pPrecio * pCant) - pDescuento).ToString(), System.Globalization.NumberStyles.Currency));
                    max = 10 - auxtotal.ToString().Length;
                    for (int i = 0; i < max; i++)
                    {
                        ticket += " ";
                    }
                    ticket = ticket + auxtotal.ToString().TrimEnd() + "\n";
                }
                else
                {
                    MessageBox.Show("Valores fuera de rango");
                }
            }

            /// <summary>
            /// Este metodo se utiliza para imprimir todo lo concatenado en la cadena ticket
            /// </summary>
            public void ImprimirTodo()
            {
                // The buffer is emptied only after the send returns. If SendStringToPrinter
                // throws, ticket keeps its text and a later ImprimirTodo would send it again along
                // with whatever is added meanwhile.
                RawPrinterHelper.SendStringToPrinter(impresora, ticket);
                ticket = "";
            }
        }
        public partial class CreaTicket36
        {
            private bool ImpPredeterminada { get; set; }
            /// <summary>
            /// cadena del que quiero guardar
            /// </summary>
            string parte1;
            /// <summary>
            /// para parte 2
            /// </summary>
            string parte2;
            /// <summary>
            /// Nombre de la imporesora de donde quiero imprimir
            /// </summary>
            string impresora;
            /// <summary>
            /// maximo de la cadena
            /// </summary>
            int max;
            /// <summary>
            /// numero de espacios a cortar
            /// </summary>
            int cort;
            /// <summary>
            /// Every append method adds to this buffer, and it is public so callers can read it or
            /// reset it.
            /// </summary>
            public string ticket = "";
            /// <summary>
            /// 
            /// </summary>
            /// <param name="Predeterminada">Recibe LA impresora predeterminada</param>
            /// <param name="NomImpresora">La nueva impresora por definir</param>
            public CreaTicket36(Boolean Predeterminada, String NomImpresora)
            {
                // When Predeterminada is true, NomImpresora is ignored and the system default
                // printer's name is stored.
                if (Predeterminada)
                    impresora = NombreImpresora();
                else
                    impresora = NomImpresora;
            }
            public void LineasGuion()
            {
                // The dashes fill the 36-column width, as do the asterisk and equals lines below.
                ticket += "------------------------------------\n";
            }
            public void LineasAsterisco()
            {
                ticket += "************************************\n";
            }
            public void LineasIgual()
            {
                ticket += "====================================\n";
            }
            public void LineasTotales()
            {
                // Twenty-nine spaces and seven underscores place the rule under the last seven
                // columns of a 36-column line.
                ticket += "                             _______\n";
            }

            public void EncabezadoVenta(bool NuevoSFV)
            {
                // NuevoSFV selects the header with the code column, which ends in "Impor" so that
                // it fits in 36 columns.
                if (NuevoSFV)
                    ticket += "Cant  Codigo Articulo  P.Unit  Impor" + "\n";
                else
                    ticket += "Cant  Articulo       P.Unit  Importe" + "\n";
            }
            public void TextoIzquierda(string par1)
            {
                max = par1.Length;
                // Text longer than 36 characters keeps only its first 36.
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
            }
            public void TextoDerecha(string par1)
            {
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
                // The padding is computed from the original length. For long text it is negative,
                // so no spaces are added and the truncated text starts at column 0. "Total" gets
                // 31 spaces.
                max = 36 - par1.Length;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + parte1 + "\n";
            }
            public void TextoCentro(string par1)
            {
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
                // Integer division puts the odd leftover space on the right, and no trailing
                // spaces are written. A 10-character text gets 13 leading spaces.
                max = (36 - parte1.Length) / 2;
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + parte1 + "\n";
            }
            public void TextoExtremos(string par1, string par2)
            {
                max = par1.Length;
                // Each side is cut to 20 characters, so two full-length sides make a 40-character
                // line with no gap. A 6-character left side and an 8-character right side get 22
                // spaces between them.
                if (max > 20)
                {
                    cort = max - 20;
                    parte1 = par1.Remove(20, cort);
                }
                else
                {
                    parte1 = par1;
                }
                ticket += parte1;
                max = par2.Length;
                if (max > 20)
                {
                    cort = max - 20;
                    parte2 = par2.Remove(20, cort);
                }
                else
                {
                    parte2 = par2;
                }
                max = 36 - (parte1.Length + parte2.Length);
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + parte2 + "\n";

            }
            public void TextoExtremosArticuloLargo(string par1, string par2)
            {
                max = par1.Length;
                if (max > 30)
                {
                    cort = max - 30;
                    parte1 = par1.Remove(30, cort);
                }
                else
                {
                    parte1 = par1;
                }
                ticket += parte1;
                max = par2.Length;
                if (max > 30)
                {
                    cort = max - 30;
                    parte2 = par2.Remove(30, cort);
                }
                else
                {
                    parte2 = par2;
                }
                // Each side may have up to 30 characters, and the gap fills the line to 40
                // columns, not 36.
                max = 40 - (parte1.Length + parte2.Length);
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + parte2 + "\n";
            }
            public void AgregaTotales(string par1, double total)
            {
                // The label gets a six-space indent, and the indented label is cut to 23
                // characters.
                max = ("      " + par1).Length;
                if (max > 23)
                {
                    cort = max - 23;
                    parte1 = ("      " + par1).Remove(23, cort);
                }
                else
                {
                    parte1 = "      " + par1;
                }
                ticket += parte1;
                parte2 = String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency));
                // The gap is computed from the untruncated indented label. For "TOTAL" and 125.5
                // that is 36 − (11 + 6) = 19 spaces, which yields a 36-column line.
                max = 36 - (("      " + par1).Length + parte2.Length);
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + parte2 + "\n";
            }
            public void AgregaTotalesCalidad(string par1, double total)
            {
                // The label is cut to 29 characters with no indent, and the amount goes flush
                // against column 36.
                max = par1.Length;
                if (max > 29)
                {
                    cort = max - 29;
                    parte1 = par1.Remove(29, cort);
                }
                else
                {
                    parte1 = par1;
                }
                ticket += parte1;
                parte2 = String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency));
                max = 36 - (parte1.Length + parte2.Length);
                for (int i = 0; i < max; i++)
                {
                    ticket += " ";
                }
                ticket = ticket + parte2 + "\n";
            }
            public void AgregaArticuloCuenta(string par1, double cant, double total, string glosamultiple)
            {
                // The length checks apply to the default text of cant and total. When either is
                // too long, a message box appears and nothing is written.
                if (cant.ToString().Length <= 5
                    && total.ToString().Length <= 11)
                {


                    // The quantity gets two decimals and is padded to 6 columns: 1 becomes "1.00"
                    // followed by two spaces.
                    string c = String.Format("{0:0.00}",
                                decimal.Parse(cant.ToString(), System.Globalization.NumberStyles.Currency));
                    max = 5 - c.ToString().Trim().Length;
                    max++;
                    for (int i = 0; i < max; i++)
                    {
                        c += " ";
                    }
                    ticket += c;


                    // The first line shows up to 21 characters of the description, padded to 21,
                    // and then the total right-aligned in 9, which is 36 columns.
                    max = par1.Length;
                    if (max > 21)
                    {
                        cort = max - 21;
                        parte1 = par1.Remove(21, cort);
                    }
                    else
                    {
                        parte1 = par1;
                    }
                    max = 21 - parte1.Length;
                    for (int i = 0; i < max; i++)
                    {
                        parte1 += " ";
                    }
                    ticket += parte1;
                    string auxtotal = String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency));
                    max = 9 - auxtotal.ToString().Length;
                    for (int i = 0; i < max; i++)
                    {
                        ticket += " ";
                    }
                    ticket = ticket + auxtotal.ToString().TrimEnd() + "\n";

                    int auxmax = par1.Trim().Length;
                    // Continuation lines are written only when glosamultiple is exactly the text
                    // "True", which is what bool.ToString produces, and the trimmed description is
                    // longer than 21 characters.
                    if (glosamultiple == "True" && auxmax > 21)
                    {
                        parte1 = "";
                        string dosparte = "";
                        // tamanio is the number of 21-character chunks, rounded up. For 50
                        // characters that is 2 with a remainder of 8, so 3.
                        int tamanio = auxmax / 21;
                        int resultado = auxmax % 21;
                        if (resultado > 0)
                            tamanio += 1;
                        string nuevo = "";

                        // The loop starts at j = 1 because the first chunk is already on the first
                        // line. For 50 characters, j = 1 prints characters 21 to 41 and j = 2
                        // prints 42 to 49, each indented by six spaces.
                        for (int j = 1; j < tamanio; j++)
                        {
                            if (auxmax > (21 * j))
                                nuevo = par1.Trim().Remove(0, (21 * j));
                            max = nuevo.Length;
                            if (max > 21)
                            {
                                cort = max - 21;
                                dosparte = nuevo.Remove(21, cort);
                            }
                            else
                            {
                                dosparte = nuevo;
                            }
                            parte1 += "      " + dosparte + "\n";
                        }
                        ticket += parte1;

                    }
                }
                else
                {
                    MessageBox.Show("Valores fuera de rango");
                }
            }
            /// <summary>
            /// The row is a 6-column quantity, a 13-column description, an 8-column price and a
            /// 9-column total, which is 36 columns.
            /// </summary>
            public void AgregaArticulo(string par1, double cant, double precio, double total)
            {

                if (cant.ToString().Length <= 5
                    && precio.ToString().Length <= 10
                    && total.ToString().Length <= 11)
                {
                    string c = cant.ToString().Trim();
                    // The quantity's padding is 5 minus its length plus 1, so "2" is followed by
                    // five spaces.
                    max = 5 - cant.ToString().Trim().Length;
                    max++;
                    for (int i = 0; i < max; i++)
                    {
                        c += " ";
                    }
                    ticket += c;
                    max = par1.Length;
                    if (max > 13)
                    {
                        cort = max - 13;
                        parte1 = par1.Remove(13, cort);
                    }
                    else
                    {
                        parte1 = par1;
                    }
                    max = 13 - parte1.Length;
                    for (int i = 0; i < max; i++)
                    {
                        parte1 += " ";
                    }
                    ticket += parte1;
                    string auxprecio = String.Format("{0:0.00}",
                                decimal.Parse(precio.ToString(), System.Globalization.NumberStyles.Currency));
                    max = 8 - auxprecio.ToString().Length;
                    for (int i = 0; i < max; i++)
                    {
                        ticket += " ";
                    }
                    ticket += auxprecio.ToString();
                    string auxtotal = String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency));
                    max = 9 - auxtotal.ToString().Length;
                    for (int i = 0; i < max; i++)
                    {
                        ticket += " ";
                    }
                    ticket = ticket + auxtotal.ToString().TrimEnd() + "\n";
                }
                else
                {
                    MessageBox.Show("Valores fuera de rango");
                }
            }
            /// <summary>
            /// The six-space indent matches AgregaArticulo's 6-column quantity field, so the 13
            /// characters shown sit under the description column.
            /// </summary>
            public void AgregaArticulovacio(string par1)
            {
                parte1 = "      ";
                max = par1.Length;
                if (max > 13)
                {
                    cort = max - 13;
                    parte1 += par1.Remove(13, cort);
                }
                else
                {
                    parte1 += par1;
                }
                ticket = ticket + parte1 + "\n";
            }
            public void AgregaArticuloMesas(string par1, double cant, double precio, double total)
            {
                if (cant.ToString().Length <= 6
                    && precio.ToString().Length <= 10
                    && total.ToString().Length <= 11)
                {
                    string c = cant.ToString().Trim();
                    // max is set to 0 and incremented, so exactly one space follows the quantity.
                    max = 6 - cant.ToString().Trim().Length;
                    max = 0;
                    max++;
                    for (int i = 0; i < max; i++)
                    {
                        c += " ";
                    }
                    ticket += c;
                    // The description is cut to 15 characters and padded to 15. The price,
                    // right-aligned in 8, and the total, right-aligned in 9, follow.
                    max = par1.Length;
                    if (max > 15)
                    {
                        cort = max - 15;
                        parte1 = par1.Remove(15, cort);
                    }
                    else
                    {
                        parte1 = par1;
                    }
                    max = 15 - parte1.Length;
                    for (int i = 0; i < max; i++)
                    {
                        parte1 += " ";
                    }
                    ticket += parte1;
                    string auxprecio = String.Format("{0:0.00}",
                                decimal.Parse(precio.ToString(), System.Globalization.NumberStyles.Currency));
                    max = 8 - auxprecio.ToString().Length;
                    for (int i = 0; i < max; i++)
                    {
                        ticket += " ";
                    }
                    ticket += auxprecio.ToString();
                    string auxtotal = String.Format("{0:0.00}",
                                decimal.Parse(total.ToString(), System.Globalization.NumberStyles.Currency));
                    max = 9 - auxtotal.ToString().Length;
                    for (int i = 0; i < max; i++)
                    {
                        ticket += " ";
                    }
                    ticket = ticket + auxtotal.ToString().TrimEnd() + "\n";
                }
                else
                {
                    MessageBox.Show("Valores fuera de rango");
                }
            }
            /// <summary>
            /// Passes an empty printer name, which the main constructor uses only when
            /// Predeterminada is false.
            /// </summary>
            public CreaTicket36(Boolean Predeterminada) : this(Predeterminada, "")
            {
            }
            public static String NombreImpresora()
            {
                PrintDocument pd = new PrintDocument();
                return pd.PrinterSettings.PrinterName;
            }
            /// <summary>
            /// Sends the same two escape sequences in the same order as the 40-column class,
            /// directly to impresora and outside the buffer.
            /// </summary>
            public void CortaTicket()
            {
                string s = '\x1b' + "m";
                string t = '\x1b' + "d" + "\t";
                RawPrinterHelper.SendStringToPrinter(impresora, t);
                RawPrinterHelper.SendStringToPrinter(impresora, s);
            }
            /// <summary>
            /// Writes the escape sequence straight to the printer. The buffered ticket is
            /// unaffected.
            /// </summary>
            public void AbreCajon()
            {
                string s = '\x1b' + "p" + "\0" + "\x0f" + "\x96";
                RawPrinterHelper.SendStringToPrinter(impresora, s);
            }
            public void AgregaSaltoLinea()
            {
                ticket += "\n";
            }
            public void LiteralImporte(string Literal)
            {
                string aux = Literal;
                // Splits at 36 characters. The rest goes on a second, trimmed line that is not
                // wrapped again.
                if (aux.Length > 36)
                {
                    ticket = ticket + aux.Substring(0, 36) + "\n";
                    aux = Literal.Substring(36, Literal.Length - 36).Trim();
                    ticket = ticket + aux + "\n";
                }
                else
                {
                    ticket = ticket + aux + "\n";
                }
            }
            public void EncabezadoVentaSfe()
            {
                // The header and its dashed rule match the two-line rows of
                // AgregaArticuloSinIceSfe.
                ticket += "Cant Detalle  P.Unit  Desc. SubTotal\n";
                ticket += "------------------------------------\n";
            }
            public void AgregaArticuloSinIceSfe(string pCantidad, string pCodigo, string pDetalle, string pPrecioUnitario, string pDescuento,
                string pSubTotal, string pUnidad)
            {
                // The quantity is forced to exactly 6 columns. The code follows with no length
                // limit, then the detail forced to 21 characters, then "\n".
                ticket += pCantidad.ToString().Trim().PadRight(6).Substring(0, 6);
                ticket = ticket + pCodigo.Trim() + " " + pDetalle.Trim().PadRight(21).Substring(0, 21) + "\n";
                // Four spaces and four 8-column fields for unit, price, discount and subtotal make
                // a 36-column second line.
                ticket += "    ";
                ticket += pUnidad.Trim().PadLeft(8).Substring(0, 8);
                string auxpunitario = String.Format("{0:0.00}",
                                decimal.Parse(pPrecioUnitario, System.Globalization.NumberStyles.Currency));
                // Each amount is parsed with NumberStyles.Currency, printed with two decimals and
                // right-aligned in 8 columns. Text longer than 8 characters keeps its first 8.
                ticket += auxpunitario.Trim().PadLeft(8).Substring(0, 8);
                string auxDescuento = String.Format("{0:0.00}",
                                decimal.Parse(pDescuento, System.Globalization.NumberStyles.Currency));
                ticket += auxDescuento.Trim().PadLeft(8).Substring(0, 8);
                string auxTotal = String.Format("{0:0.00}",
                                decimal.Parse(pSubTotal, System.Globalization.NumberStyles.Currency));
                ticket = ticket + auxTotal.Trim().PadLeft(8).Substring(0, 8) + "\n";
            }

        }
    }
}
