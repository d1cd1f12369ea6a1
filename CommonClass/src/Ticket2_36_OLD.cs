/*
 * Collects the lines of a sales ticket in memory and prints them as one page of monospaced text on
 * a named printer; a separate method writes a PDF holding a fixed JPEG. Callers fill the sections
 * through the Add methods and then call PrintTicket, which resets the row counter and image offset
 * and starts a print whose PrintPage handler draws header, subheader, items, totals, summary,
 * image and footer in that order. Each Draw method places text at YPosition, which is built from
 * the shared row counter _count and _imageHeight, and advances the counter per row, so the call
 * order decides where each section lands. The added lines are never cleared, so a second
 * PrintTicket on the same instance prints them again.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
namespace CommonClass
{
    public class Ticket2_36_OLD
    {
        /// <summary>
        /// Header lines are stored already centred by centrarTexto. The other sections keep the
        /// caller's text and are only wrapped when drawn.
        /// </summary>
        private System.Collections.ArrayList _headerLines = new System.Collections.ArrayList();
        private System.Collections.ArrayList _subHeaderLines = new System.Collections.ArrayList();
        /// <summary>
        /// Each entry is the single string returned by OrderItem.GenerateItem. DrawItems reads it
        /// back with the getters of an OrderItem built with the same '?' argument.
        /// </summary>
        private System.Collections.ArrayList _items = new System.Collections.ArrayList();
        private System.Collections.ArrayList _totales = new System.Collections.ArrayList();
        private System.Collections.ArrayList _footerLines = new System.Collections.ArrayList();
        private System.Collections.ArrayList _sumaryLines = new System.Collections.ArrayList();
        private System.Drawing.Image _headerImage = null;
        /// <summary>
        /// Rows drawn so far on the current page. YPosition multiplies it by the font's line
        /// height.
        /// </summary>
        private int _count = 0;
        /// <summary>
        /// Width of a printed row in characters. Wrapping, the dotted line and right alignment use
        /// it, but centrarTexto uses its own fixed 36.
        /// </summary>
        private int _maxChar = 36;
        /// <summary>
        /// Width of the article name column in DrawItems. Longer names continue on further rows.
        /// </summary>
        private int _maxCharDescription = 13;
        /// <summary>
        /// Starts at 10 on each PrintTicket and is changed only by DrawImage, so it offsets every
        /// row from the top margin.
        /// </summary>
        private int _imageHeight = 10;
        private float _leftMargin = 0;
        private float _leftMarginImage = 10;
        private float _topMargin = 1;
        private string _fontName = "Lucida Console";
        private int _fontSize = Funciones.UF.fuenteImpresion;
        /// <summary>
        /// Created in PrintTicket from FontName and FontSize, so changes to those properties only
        /// show on the next print.
        /// </summary>
        private System.Drawing.Font _printFont = null;
        private System.Drawing.SolidBrush _myBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
        /// <summary>
        /// Holds the page's Graphics only while pr_PrintPage runs. YPosition and every Draw method
        /// depend on it being set first.
        /// </summary>
        private System.Drawing.Graphics _gfx = null;
        /// <summary>
        /// Scratch text shared by the Draw methods. No method relies on the value another one left
        /// behind.
        /// </summary>
        string _line = null;

        public Ticket2_36_OLD()
        {
        }

        public System.Drawing.Image HeaderImage
        {
            get
            {
                return _headerImage;
            }
            set
            {
                if (_headerImage != value)
                    _headerImage = value;
            }
        }
        public int MaxChar
        {
            get
            {
                return _maxChar;
            }
            set
            {
                if (value != _maxChar)
                    _maxChar = value;
            }
        }

        public int MaxCharDescription
        {
            get
            {
                return _maxCharDescription;
            }
            set
            {
                if (value != _maxCharDescription)
                    _maxCharDescription = value;
            }
        }

        public int FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                if (value != _fontSize)
                    _fontSize = value;
            }
        }

        public string FontName
        {
            get
            {
                return _fontName;
            }
            set
            {
                if (value != _fontName)
                    _fontName = value;
            }
        }
        /// <summary>
        /// Centring happens on add, so the text is cut to 36 characters here. With MaxChar at 36 or
        /// more, a header line never reaches the wrapping branch of DrawHeader.
        /// </summary>
        public void AddHeaderLine(string _line)
        {
            _headerLines.Add(centrarTexto(_line));
        }

        public void AddSubHeaderLine(string _line)
        {
            _subHeaderLines.Add(_line);
        }

        /// <summary>
        /// AddItem and AddItemvacio store exactly the same thing: the four values packed by
        /// OrderItem into one string per line.
        /// </summary>
        public void AddItem(string cantidad, string item, string price, string unit)
        {
            OrderItem _item = new OrderItem('?');
            _items.Add(_item.GenerateItem(cantidad, item, price, unit));
        }

        public void AddItemvacio(string cantidad, string item, string price, string unit)
        {
            OrderItem _item = new OrderItem('?');
            _items.Add(_item.GenerateItem(cantidad, item, price, unit));
        }

        public void AddTotal(string name, string price)
        {
            OrderTotal _total = new OrderTotal('?');
            // Each total is packed into one string by OrderTotal. DrawTotales splits it back with
            // the matching getters.
            _totales.Add(_total.GenerateTotal(name, price));
        }

        public void AddFooterLine(string _line)
        {
            _footerLines.Add(_line);
        }
        public void AddSumaryLine(string _line)
        {
            _sumaryLines.Add(_line);
        }
        /// <summary>
        /// Returns the spaces needed for text of the given length to end at column _maxChar. For
        /// example, length 5 with _maxChar 36 gives 31 spaces. A length at or over _maxChar gives
        /// an empty string.
        /// </summary>
        private string AlignRightText(int lenght)
        {
            string text = "";
            int _repeat = _maxChar - lenght;
            for (int i = 0; i < _repeat; i++)
                text += " ";
            return text;
        }

        private string DottedLine()
        {
            string _dottedLine = "";
            for (int i = 0; i < _maxChar; i++)
                _dottedLine += "-";
            return _dottedLine;
        }

        public bool PrinterExists(string impresora)
        {
            // The comparison is exact and case-sensitive against each installed printer name.
            foreach (string _printer in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                if (impresora == _printer)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Resets the row counter and image offset so that each print starts at the top.
        /// StandardPrintController prints without a progress dialog. HasMorePages is never set, so
        /// the whole ticket goes on one page.
        /// </summary>
        public void PrintTicket(string impresora)
        {
            System.Drawing.Printing.PrintDocument pr = new System.Drawing.Printing.PrintDocument();
            _printFont = new System.Drawing.Font(_fontName, _fontSize, FontStyle.Regular);
            _count = 0;
            _imageHeight = 10;
            pr.PrinterSettings.PrinterName = impresora;

            pr.PrintPage += new PrintPageEventHandler(pr_PrintPage);
            pr.PrintController = new StandardPrintController();
            pr.Print();
        }
        public string NombreImpresora()
        {
            // A new PrintDocument starts on the system default printer, so this returns that
            // printer's name.
            System.Drawing.Printing.PrintDocument pr = new System.Drawing.Printing.PrintDocument();
            string impresora = pr.PrinterSettings.PrinterName;
            pr.Dispose();
            return impresora;
        }
        private void pr_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Millimetres make YPosition, the margins and the image offset all millimetre values.
            e.Graphics.PageUnit = GraphicsUnit.Millimeter;
            _gfx = e.Graphics;
            DrawHeader();
            DrawSubHeader();
            DrawItems();
            DrawTotales();
            DrawSumary();
            DrawImage();
            DrawFooter();
            // The image is disposed once the page is drawn. A caller who wants it on a later
            // ticket has to assign a new one.
            if (_headerImage != null)
            {
                HeaderImage.Dispose();
                _headerImage.Dispose();
            }
        }

        private float YPosition()
        {
            // The row offset is the top margin, plus rows times line height, plus the image
            // offset. With a 3.5 mm line, 4 rows and the initial offset of 10, this gives 1 + 14 +
            // 10 = 25 mm.
            return _topMargin + (_count * _printFont.GetHeight(_gfx) + _imageHeight);
        }

        private void DrawImage()
        {
            if (_headerImage != null)
            {
                // Any failure while drawing is caught and ignored. _imageHeight then stays
                // unchanged and the footer keeps its usual offset.
                try
                {
                    // The image goes at the current row under the offset in force before this
                    // call. The footer rows that follow are shifted by the new offset.
                    _gfx.DrawImage(_headerImage, new Point((int)_leftMarginImage, (int)YPosition()));
                    // Pixel height is converted at 15 mm per 58 pixels, plus 3 mm of gap. A
                    // 116-pixel image gives 30 + 3 = 33.
                    double _realHeight = ((double)_headerImage.Height / (double)58) * (double)15;
                    _imageHeight = (int)Math.Round(_realHeight) + 3;
                }
                catch (Exception)
                {
                }
            }
        }

        private void DrawHeader()
        {
            foreach (string headerLine in _headerLines)
            {
                // Splits into _maxChar-sized rows. With 80 characters and width 36, the rows hold
                // characters 0–35, then 36–71, and the last 8 after the loop. A line of exactly 72
                // gives two full rows.
                if (headerLine.Length > _maxChar)
                {
                    int start = 0;
                    int substract = headerLine.Length;
                    while (substract > _maxChar)
                    {
                        _line = headerLine.Substring(start, _maxChar);
                        _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                        _count++;
                        start += _maxChar;
                        substract -= _maxChar;
                    }
                    _line = headerLine;
                    _gfx.DrawString(_line.Substring(start, _line.Length - start), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _line = headerLine;
                    _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
        }

        private void DrawSubHeader()
        {
            foreach (string subHeaderLine in _subHeaderLines)
            {
                // Same wrapping as DrawHeader, applied to the uncentred subheader text.
                if (subHeaderLine.Length > _maxChar)
                {
                    int start = 0;
                    int substract = subHeaderLine.Length;
                    while (substract > _maxChar)
                    {
                        _line = subHeaderLine;
                        _gfx.DrawString(_line.Substring(start, _maxChar), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                        _count++;
                        start += _maxChar;
                        substract -= _maxChar;
                    }
                    _line = subHeaderLine;
                    _gfx.DrawString(_line.Substring(start, _line.Length - start), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _line = subHeaderLine;
                    _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
        }

        private void DrawItems()
        {
            OrderItem _ordItem = new OrderItem('?');
            // The column header is 36 characters long: quantity at 0, article at 6, unit price
            // from 21, amount ending at 36.
            _gfx.DrawString("Cant  Articulo       P.Unit  Importe", _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
            _count++;
            foreach (string Item in _items)
            {
                // Quantity, unit price and amount are drawn at the same Y without advancing
                // _count. The first name row, which does advance it, shares that line.
                _line = _ordItem.GetItemCantidad(Item);
                _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                _line = _ordItem.GetItemPriceUnit(Item);

                // The unit price is padded to 8 characters after a 19-space prefix, so it fills
                // columns 19–26.
                if (_line.Length < 8)
                    _line = _line.PadLeft(8);
                _gfx.DrawString("                   " + _line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                _line = _ordItem.GetItemPrice(Item);
                // The amount is right-aligned to end at column _maxChar.
                _line = AlignRightText(_line.Length) + _line;
                _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                string temp = _ordItem.GetItemName(Item);
                _leftMargin = 0;
                // Names are wrapped at _maxCharDescription. A 30-character name at width 13 prints
                // characters 0–12 and 13–25 in the loop, then 26–29 in the last row.
                if (temp.Length > _maxCharDescription)
                {
                    int start = 0;
                    int substract = temp.Length;

                    while (substract > _maxCharDescription)
                    {
                        _line = _ordItem.GetItemName(Item);
                        // A 6-space indent plus 13 characters ends at column 19, where the unit
                        // price prefix ends, so the default widths keep the name and the prices
                        // apart.
                        _gfx.DrawString("      " + _line.Substring(start, _maxCharDescription), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                        _count++;
                        start += _maxCharDescription;

                        substract -= _maxCharDescription;
                    }
                    if (substract > 0)
                    {
                        _line = _ordItem.GetItemName(Item);
                        _gfx.DrawString("      " + _line.Substring(start), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                        _count++;
                    }
                }
                else
                {
                    _gfx.DrawString("      " + _ordItem.GetItemName(Item), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
            _leftMargin = 0;
            // A row of dashes separates the items from the totals.
            _line = DottedLine();
            _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
            _count++;
        }

        private void DrawTotales()
        {
            OrderTotal _ordTot = new OrderTotal('?');
            foreach (string Total in _totales)
            {
                _line = _ordTot.GetTotalCantidad(Total);
                // Each total takes one row: the amount right-aligned to the row width, with the
                // name indented 6 spaces on the same line.
                _line = AlignRightText(_line.Length) + _line;
                _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                _leftMargin = 0;
                _line = "      " + _ordTot.GetTotalName(Total);
                _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                _count++;
            }
            _leftMargin = 0;
        }

        private void DrawFooter()
        {
            foreach (string footerLine in _footerLines)
            {
                if (footerLine.Length > _maxChar)
                {
                    int start = 0;
                    int substract = footerLine.Length;
                    while (substract > _maxChar)
                    {
                        _line = footerLine;
                        _gfx.DrawString(_line.Substring(start, _maxChar), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                        _count++;
                        start += _maxChar;
                        substract -= _maxChar;
                    }
                    _line = footerLine;
                    _gfx.DrawString(_line.Substring(start, _line.Length - start), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _line = footerLine;
                    _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
            _leftMargin = 0;
            // Ends the ticket with one empty row.
            DrawEspacio();
        }
        private void DrawSumary()
        {
            // The summary is drawn before the image, and the footer after it, so only the footer
            // is moved by the image offset.
            foreach (string sumaryLine in _sumaryLines)
            {
                if (sumaryLine.Length > _maxChar)
                {
                    int start = 0;
                    int substract = sumaryLine.Length;
                    while (substract > _maxChar)
                    {
                        _line = sumaryLine;
                        _gfx.DrawString(_line.Substring(start, _maxChar), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                        _count++;
                        start += _maxChar;
                        substract -= _maxChar;
                    }
                    _line = sumaryLine;
                    _gfx.DrawString(_line.Substring(start, _line.Length - start), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _line = sumaryLine;
                    _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
            _leftMargin = 0;
        }
        private void DrawEspacio()
        {
            _line = "";
            _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
            _count++;
        }
        /// <summary>
        /// The path is trimmed first. Backslashes are doubled and control characters become escape
        /// sequences. Letters, digits, punctuation, symbols and spaces are kept; other characters
        /// are dropped. The result is lower-cased.
        /// </summary>
        public string RutaImpresora(string Ruta)
        {
            string rut = "";
            Ruta = Ruta.Trim();
            for (int i = 0; i < Ruta.Trim().Length; i++)
            {
                // Each backslash is written twice. For example, a path with \\server\printer
                // becomes \\\\server\\printer.
                if (Ruta != "" && Ruta[i] == '\\')
                {
                    rut += Ruta.Substring(i, 1) + "\\";
                }
                else if (Ruta != "" && (Char.IsLetterOrDigit(Ruta[i]) || Char.IsPunctuation(Ruta[i]) || Char.IsSymbol(Ruta[i]) || Ruta[i] == ' '))
                    rut += Ruta.Substring(i, 1);
                else
                {

                    // Control characters become their two-character escapes; for example, a tab
                    // (9) becomes a backslash followed by t. Control characters not listed here
                    // add nothing.
                    if (Ruta[i] == 7) rut += "\\a";
                    if (Ruta[i] == 8) rut += "\\b";
                    if (Ruta[i] == 12) rut += "\\f";
                    if (Ruta[i] == 10) rut += "\\n";
                    if (Ruta[i] == 9) rut += "\\t";
                    if (Ruta[i] == 11) rut += "\\v";
                    if (Ruta[i] == 13) rut += "\\r";
                }
            }
            return rut.ToLower();
        }
        public string textoDecimal(decimal valor)
        {
            // The value is turned into text and parsed back with the current culture, then
            // formatted with two decimals. For example, 12.5 becomes "12.50".
            return string.Format("{0:0.00}", decimal.Parse(valor.ToString(), System.Globalization.NumberStyles.Currency));
        }

        public string centrarTexto(string par1)
        {
            string retorna = par1;
            int longitud = par1.Length;
            // Text longer than 36 characters is cut to its first 36.
            if (longitud > 36)
            {
                int resto = longitud - 36;
                retorna = par1.Remove(36, resto);
            }//fin if
            else
            {
                retorna = par1;
            }
            // Left padding is half the free space, rounded down. A 6-character text gets 15 spaces
            // and a 7-character one gets 14; no padding is added on the right.
            longitud = (36 - retorna.Length) / 2;
            for (int i = 0; i < longitud; i++)
            {
                retorna = " " + retorna;
            }//fin for
            return retorna;
        }
        public void exportarPdf(string cfecha, string autoriz, string fact)
        {
            Document documento = new Document();
            Paragraph datos = new Paragraph();
            // The file name is built from the date folder, the authorization and the invoice
            // number under a fixed root. FileMode.Create replaces any existing file with the same
            // name.
            PdfWriter writer = PdfWriter.GetInstance(documento, new FileStream("c:\\xmlpos\\\\" + cfecha + "\\\\" + autoriz.Trim() + "_" + fact.Trim() + ".PDF", FileMode.Create));

            Chunk encabezado = new Chunk();

            // FileStream does not create directories, so the date folder must already exist.
            documento.Open();
            datos.Clear();
            // The fixed JPEG is the only content added to the PDF.
            iTextSharp.text.Image jpg = iTextSharp.text.Image.GetInstance(@"C:\xmlpos\imagen.jpg");
            documento.Add(jpg);

            // Closing the document finishes the PDF in the file opened above.
            documento.Close();
            documento.Dispose();
            datos.Clear();
        }
    }
}
