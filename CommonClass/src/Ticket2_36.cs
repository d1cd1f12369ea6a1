/*
 * Builds a text receipt and prints it through System.Drawing. Callers first queue content with the
 * Add methods. Header, subheader, footer and summary lines are stored as plain strings, while
 * items and totals are stored as '?'-delimited strings built by OrderItem and OrderTotal.
 * PrintTicket prints one page whose handler draws header, subheader, items, totals, summary, image
 * and footer in that order. Each draw step advances the shared line counter _count, which
 * YPosition turns into a vertical offset in millimetres. Columns are aligned only by padding with
 * spaces. Helper methods escape printer paths, format decimals, centre text and write a PDF
 * containing an image.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Image = System.Drawing.Image;
using Font = System.Drawing.Font;

namespace CommonClass
{
    /// <summary>
    /// Summary description for Ticket.
    /// </summary>
    public class Ticket2_36
    {
        /// <summary>
        /// Each list keeps its strings in insertion order, and that is the order they print within
        /// their section.
        /// </summary>
        private ArrayList _headerLines = new ArrayList();
        private ArrayList _subHeaderLines = new ArrayList();
        private ArrayList _items = new ArrayList();
        private ArrayList _totales = new ArrayList();
        private ArrayList _footerLines = new ArrayList();
        private ArrayList _sumaryLines = new ArrayList();
        private Image _headerImage = null;
        /// <summary>
        /// Number of text lines drawn so far. Every section reads it through YPosition and
        /// increments it after each printed line, so sections stack in the order they are drawn.
        /// </summary>
        private int _count = 0;
        /// <summary>
        /// Line width in characters, used for wrapping, right alignment and the dotted separator.
        /// centrarTexto uses its own fixed width of 36 instead.
        /// </summary>
        private int _maxChar = 36;
        /// <summary>
        /// Width of each wrapped description piece in the standard item layout.
        /// </summary>
        private int _maxCharDescription = 13;
        private int _maxCharDescription_Sfe = 29;
        /// <summary>
        /// Extra vertical offset in millimetres added to every line. It starts at 10, and DrawImage
        /// recomputes it from the image height.
        /// </summary>
        private int _imageHeight = 10;
        private float _leftMargin = 0;
        /// <summary>
        /// Horizontal image position in millimetres, truncated to int when drawn.
        /// </summary>
        private float _leftMarginImage = 10;
        private float _topMargin = 1;
        /// <summary>
        /// A monospaced font, so padding with spaces keeps the columns lined up.
        /// </summary>
        private string _fontName = "Lucida Console";
        /// <summary>
        /// The initial size is read from Funciones.UF.fuenteImpresion. FontSize can change it
        /// before PrintTicket builds the font.
        /// </summary>
        private int _fontSize = Funciones.UF.fuenteImpresion;
        private Font _printFont = null;
        private SolidBrush _myBrush = new SolidBrush(Color.Black);
        private Graphics _gfx = null;
        /// <summary>
        /// Scratch field that every draw method reuses for the text of the current line.
        /// </summary>
        private string _line = null;

        public Image HeaderImage
        {
            set
            {
                if (_headerImage != value)
                    _headerImage = value;
            }
            get
            {
                return _headerImage;
            }
        }

        public int MaxChar
        {
            set
            {
                if (!value.Equals(_maxChar))
                    _maxChar = value;
            }
            get
            {
                return _maxChar;
            }
        }

        public int MaxCharDescription
        {
            set
            {
                if (!value.Equals(_maxCharDescription))
                    _maxCharDescription = value;
            }
            get
            {
                return _maxCharDescription;
            }
        }

        public int MaxCharDescription_Sfe
        {
            set
            {
                if (!value.Equals(_maxCharDescription_Sfe))
                    _maxCharDescription_Sfe = value;
            }
            get
            {
                return _maxCharDescription_Sfe;
            }
        }

        public int FontSize
        {
            set
            {
                if (!value.Equals(_fontSize))
                    _fontSize = value;
            }
            get
            {
                return _fontSize;
            }
        }

        public string FontName
        {
            set
            {
                if (value != _fontName)
                    _fontName = value;
            }
            get
            {
                return _fontName;
            }
        }

        /// <summary>
        /// When true, pr_PrintPage uses the electronic-invoice item layout instead of the standard
        /// one.
        /// </summary>
        public bool SfeActivo { get; set; }

        /// <summary>
        /// By default the line is centred through centrarTexto. Passing false stores it exactly as
        /// given.
        /// </summary>
        public void AddHeaderLine(string _line, bool pCentrado = true)
        {
            if (pCentrado)
                _headerLines.Add(centrarTexto(_line));
            else
                _headerLines.Add(_line);
        }

        public void AddSubHeaderLine(string _line)
        {
            _subHeaderLines.Add(_line);
        }

        public void AddItem(string cantidad, string item, string price, string unit)
        {
            // This '?' must match the delimiter that the item drawing methods use to split the
            // item back apart.
            OrderItem oi = new OrderItem('?');
            _items.Add(oi.GenerateItem(cantidad, item, price, unit));
        }
        public void AddItemSfe(string pCantidad, string pCodigo, string pDetalle, string pPrecioUnitario, string pDescuento, string pIce, string pSubTotal, string pUnidad, bool pGlozaMultiple)
        {
            OrderItem oi = new OrderItem('?');
            _items.Add(oi.GenerateItemSfe(pCantidad, pCodigo, pDetalle, pPrecioUnitario, pDescuento, pIce, pSubTotal, pUnidad, pGlozaMultiple));
        }

        /// <summary>
        /// Stores the item exactly as AddItem does.
        /// </summary>
        public void AddItemvacio(string cantidad, string item, string price, string unit)
        {
            OrderItem oi = new OrderItem('?');
            _items.Add(oi.GenerateItem(cantidad, item, price, unit));
        }

        /// <summary>
        /// The label is stored first and the amount second. DrawTotales prints both on one line.
        /// </summary>
        public void AddTotal(string name, string price)
        {
            OrderTotal ot = new OrderTotal('?');
            _totales.Add(ot.GenerateTotal(name, price));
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
        /// Returns _maxChar minus length spaces, so prefixing it right-aligns text to the line
        /// width. For example, "125.50" has 6 characters, which gives 30 spaces and makes the text
        /// end at column 36. Text as wide as _maxChar or wider gets no padding.
        /// </summary>
        private string AlignRightText(int lenght)
        {
            string textAlign = "";
            int c = _maxChar - lenght;

            for (int i = 0; i < c; i++)
                textAlign += " ";

            return (textAlign);
        }

        private string DottedLine()
        {
            string line = "";

            for (int i = 0; i < _maxChar; i++)
                line += "-";

            return (line);
        }

        /// <summary>
        /// Exact, case-sensitive comparison against the names of the installed printers.
        /// </summary>
        public bool PrinterExists(string impresora)
        {
            foreach (string strPrinter in PrinterSettings.InstalledPrinters)
            {
                if (impresora == strPrinter)
                    return true;
            }
            return false;
        }

        public void PrintTicket(string impresora)
        {
            PrintDocument pr = new PrintDocument();

            // The font is rebuilt on every call so FontSize and FontName changes take effect. The
            // page handler needs it to measure line height.
            _printFont = new Font(_fontName, _fontSize, System.Drawing.FontStyle.Regular);
            pr.PrinterSettings.PrinterName = impresora;
            pr.PrintPage += new PrintPageEventHandler(pr_PrintPage);
            // StandardPrintController prints without the progress dialog that PrintDocument shows
            // by default.
            pr.PrintController = new StandardPrintController();
            // Raises PrintPage once. The handler never sets HasMorePages, so the whole receipt is
            // drawn on a single page.
            pr.Print();
        }

        /// <summary>
        /// A new PrintDocument starts with the default printer, so this returns that printer's
        /// name.
        /// </summary>
        public string NombreImpresora()
        {
            PrintDocument pr = new PrintDocument();
            string names = pr.PrinterSettings.PrinterName;
            pr.Dispose();
            return (names);
        }

        private void pr_PrintPage(object sender, PrintPageEventArgs e)
        {
            // From here on, all positions and margins are in millimetres.
            e.Graphics.PageUnit = GraphicsUnit.Millimeter; 
            _gfx = e.Graphics;

            // Order matters because each section starts at the line where the previous one
            // stopped. DrawImage changes _imageHeight, which moves every later line, so the footer
            // is placed using the new height.
            DrawHeader();
            DrawSubHeader();
            if(SfeActivo)
                DrawItemsSfeSinIce();
            else
                DrawItems();
            DrawTotales();
            DrawSumary();
            DrawImage();
            DrawFooter();

            // The image is disposed after a single print, so HeaderImage must be set again before
            // printing another copy with it.
            if (_headerImage != null)
            {
                HeaderImage.Dispose();
                _headerImage.Dispose();
            }
        }
        
        /// <summary>
        /// Top of the current line: top margin, plus lines drawn times the font's line height on
        /// this Graphics, plus _imageHeight. For example, with nothing drawn yet the first line
        /// starts at 1 + 10 = 11 mm.
        /// </summary>
        private float YPosition()
        {
            return _topMargin + (_count * _printFont.GetHeight(_gfx) + _imageHeight);
        }

        private void DrawImage()
        {
            if (_headerImage != null)
            {
                // If drawing throws, the error is ignored and _imageHeight keeps its previous
                // value.
                try
                {
                    _gfx.DrawImage(_headerImage, new System.Drawing.Point((int)_leftMarginImage, (int)YPosition()));
                    // Scales the pixel height by 15/58, rounds it and adds 3. For example, an
                    // image 116 pixels high gives 30 + 3 = 33.
                    double height = _headerImage.Height / 58d * 15d;
                    _imageHeight = (int)Math.Round(height) + 3;
                }
                catch (Exception) { }                
            }
        }

        private void DrawHeader()
        {
            foreach (string st in _headerLines)
            {
                // A line wider than _maxChar is cut into full-width pieces plus a remainder, one
                // piece per printed line. For example, with a width of 36 an 80-character line
                // prints as 36, 36 and 8 characters.
                if (st.Length > _maxChar)
                {
                    int startIndex = 0;
                    int tmpMaxChar = st.Length;

                    while (tmpMaxChar > _maxChar)
                    {
                        _line = st.Substring(startIndex, _maxChar);
                        _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                        _count++;

                        startIndex += _maxChar;
                        tmpMaxChar -= _maxChar;
                    }

                    _line = st;
                    // The loop stops once at most _maxChar characters are left. So a 72-character
                    // line prints as two pieces of 36, and the second piece is drawn here.
                    _gfx.DrawString(_line.Substring(startIndex, _line.Length - startIndex), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _line = st;
                    _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
        }

        /// <summary>
        /// Uses the same wrapping as DrawHeader. Subheader lines are never centred.
        /// </summary>
        private void DrawSubHeader()
        {
            foreach (string st in _subHeaderLines)
            {
                if (st.Length > _maxChar)
                {
                    int startIndex = 0;
                    int tmpMaxChar = st.Length;

                    while (tmpMaxChar > _maxChar)
                    {
                        _line = st;
                        _gfx.DrawString(_line.Substring(startIndex, _maxChar), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                        _count++;

                        startIndex += _maxChar;
                        tmpMaxChar -= _maxChar;
                    }

                    _line = st;
                    _gfx.DrawString(_line.Substring(startIndex, _line.Length - startIndex), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _line = st;
                    _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
        }

        private void DrawItems()
        {
            OrderItem oi = new OrderItem('?');
            // The heading is exactly 36 characters and matches the offsets below. Quantity is at
            // column 0, the description is indented 6, the unit field ends under "P.Unit", and the
            // price is right-aligned to _maxChar.
            _gfx.DrawString("Cant  Articulo       P.Unit  Importe", _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
            _count++;

            foreach (string st in _items)
            {
                // Quantity, unit field and price are drawn at the same Y without advancing _count.
                // They therefore share one line with the first piece of the description.
                _line = oi.GetItemCantidad(st);
                _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());


                // Field 2 holds GenerateItem's unit argument. With 19 spaces and padding to 8
                // characters it ends at the same column as "P.Unit". A value longer than 8 runs
                // further right.
                _line = oi.GetItemPriceUnit(st);
                if (_line.Length < 8) _line = _line.PadLeft(8);
                _gfx.DrawString("                   "+_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());


                _line = oi.GetItemPrice(st);
                _line = AlignRightText(_line.Length) + _line;
                _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());

                string Detalle = oi.GetItemName(st);
                _leftMargin = 0;

                // A description longer than _maxCharDescription is split into pieces of that
                // width, one per line, each indented 6. For example, with a width of 13 a
                // 30-character name prints as 13, 13 and 4 characters.
                if (Detalle.Length > _maxCharDescription)
                {
                    int startIndex = 0;
                    int tmpMaxChar = Detalle.Length;

                    while (tmpMaxChar > _maxCharDescription)
                    {
                        _line = oi.GetItemName(st);
                        _gfx.DrawString("      " + _line.Substring(startIndex, _maxCharDescription), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                        _count++;

                        startIndex += _maxCharDescription;
                        tmpMaxChar -= _maxCharDescription;
                    }

                    _gfx.DrawString("      " + Detalle.Substring(startIndex), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _gfx.DrawString("      " + oi.GetItemName(st), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }

            _leftMargin = 0;
            // A dotted line closes the item block.
            _line = this.DottedLine();
            _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
            _count++;
        }

        /// <summary>
        /// Se dibujana cabeceras cantidad producto unidad precio para el CFE
        /// </summary>
        private void DrawItemsSfeSinIce()
        {
            OrderItem oi = new OrderItem('?');
            // Each item takes two lines. The first holds the quantity, code and description. The
            // second holds unit, unit price, discount and subtotal.
            _gfx.DrawString("Cant Detall Unid P.Unit Desc SubTotl", _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
            _count++;
            _leftMargin = 0;
            _line = DottedLine();
            _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
            _count++;

            foreach (string st in _items)
            {
                _line = oi.GetItemCantidad(st);
                // The quantity shares this line with the code and description, which start 8
                // columns in.
                _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                string detPrueba =  oi.GetItemCodigo(st) + " " + oi.GetItemName(st);
                _gfx.DrawString("        " + detPrueba, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                _count++;

                // Field 6 is not printed in this layout. Each value is left-padded to at least 8
                // characters, so four 8-character values plus the 4-space indent make exactly 36
                // characters. A longer value widens its column and pushes the rest to the right.
                string unidad = oi.GetItemUnidad(st);
                if (unidad.Length < 8) unidad = unidad.PadLeft(8);

                string precioUnitario = oi.GetItemPriceUnit(st);//PrecioUnitario (Sin Ice)
                if (precioUnitario.Length < 8) precioUnitario = precioUnitario.PadLeft(8);

                string desc = oi.GetItemDescuento(st);
                if (desc.Length < 8) desc = desc.PadLeft(8);

                string precioxlinea = oi.GetItemPrice(st);//Precio x linea
                if (precioxlinea.Length < 8) precioxlinea = precioxlinea.PadLeft(8);

                _leftMargin = 0;

                _line =  unidad + precioUnitario + desc + precioxlinea;
                _gfx.DrawString("    " + _line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                _count++;
            }
            _leftMargin = 0;
            _line = DottedLine();
            _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
            _count++;
        }

        /// <summary>
        /// Imprime productos con cabeceras P.Unit  Desc  SubTotal
        /// </summary>
        private void DrawItemsSfe()
        {
            // Same two-line layout as DrawItemsSfeSinIce, except the second line shows field 6
            // where the unit would be: unit price, discount, field 6, subtotal.
            OrderItem oi = new OrderItem('?');
            _gfx.DrawString("Cant Detalle  P.Unit  Desc  SubTotal",_printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
            _count++;
            _leftMargin = 0;
            _line = DottedLine();
            _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
            _count++;

            foreach (string st in _items)
            {
                _line = oi.GetItemCantidad(st);
                _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());

                string detPrueba = oi.GetItemCodigo(st) + " " + oi.GetItemName(st);
                _gfx.DrawString("        " + detPrueba, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                _count++;
                string precioUnitario = oi.GetItemPriceUnit(st);//PrecioUnitario (Sin Ice)
                if (precioUnitario.Length < 8) precioUnitario = precioUnitario.PadLeft(8);


                string desc = oi.GetItemDescuento(st);
                if (desc.Length < 8) desc = desc.PadLeft(8);

                string ice = oi.GetItemIce(st);
                if (ice.Length < 8) ice = ice.PadLeft(8);
                
                string precioxlinea = oi.GetItemPrice(st);//Precio x linea
                if (precioxlinea.Length < 8) precioxlinea = precioxlinea.PadLeft(8);

                _leftMargin = 0;
                _line =precioUnitario + desc + ice + precioxlinea;
                _gfx.DrawString("    " + _line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                _count++;
            }
            _leftMargin = 0;
            _line = DottedLine();
            _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
            _count++;
        }

        /// <summary>
        /// Each total takes one line. The amount is right-aligned to _maxChar, the label is drawn
        /// two spaces in at the same Y, and only then is _count advanced.
        /// </summary>
        private void DrawTotales()
        {
            OrderTotal ot = new OrderTotal('?');
            foreach(string st in _totales)
            {
                _line = ot.GetTotalCantidad(st);
                _line = AlignRightText(_line.Length) + _line;
                _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                _leftMargin = 0;

                _line = "  " + ot.GetTotalName(st);
                _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                _count++;
            }
            _leftMargin = 0;
        }

        private void DrawFooter()
        {
            foreach (string st in _footerLines)
            {
                if (st.Length > _maxChar)
                {
                    int startIndex = 0;
                    int tmpMaxChar = st.Length;

                    while (tmpMaxChar > _maxChar)
                    {
                        _line = st;
                        _gfx.DrawString(_line.Substring(startIndex, _maxChar), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                        _count++;

                        startIndex += _maxChar;
                        tmpMaxChar -= _maxChar;
                    }

                    _line = st;
                    _gfx.DrawString(_line.Substring(startIndex, _line.Length - startIndex), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _line = st;
                    _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
            _leftMargin = 0;
            // Adds one blank line after the footer.
            DrawEspacio();
        }

        /// <summary>
        /// Uses the same wrapping as DrawHeader. Summary lines print after the totals and before
        /// the image.
        /// </summary>
        private void DrawSumary()
        {
            foreach (string st in _sumaryLines)
            {
                if (st.Length > _maxChar)
                {
                    int startIndex = 0;
                    int tmpMaxChar = st.Length;

                    while (tmpMaxChar > _maxChar)
                    {
                        _line = st;
                        _gfx.DrawString(_line.Substring(startIndex, _maxChar), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                        _count++;

                        startIndex += _maxChar;
                        tmpMaxChar -= _maxChar;
                    }

                    _line = st;
                    _gfx.DrawString(_line.Substring(startIndex, _line.Length - startIndex), _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _line = st;
                    _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
            _leftMargin = 0;
        }

        /// <summary>
        /// Drawing an empty string prints nothing. Only the _count increment matters.
        /// </summary>
        private void DrawEspacio()
        {
            _line = "";
            _gfx.DrawString(_line, _printFont, _myBrush, _leftMargin, YPosition(), new StringFormat());
            _count++;
        }

        //Retorna la ruta de impresora con las barras y caracteres de control escapados.
        public string RutaImpresora(string Ruta)
        {
            // Doubles each backslash and keeps letters, digits, punctuation, symbols and spaces.
            // The control characters listed below become their escape sequences, and any other
            // character is dropped. The result is lower-cased, so "Caja 1" becomes "caja 1", and a
            // leading pair of backslashes becomes four.
            string ruta = "";
            Ruta = Ruta.Trim();
            for (int i = 0; i < Ruta.Trim().Length; i++)
            {
                if (Ruta != "" && Ruta[i] == '\\')
                {
                    ruta += Ruta.Substring(i, 1) + "\\";
                }
                else if (Ruta != "" && (Char.IsLetterOrDigit(Ruta[i]) || Char.IsPunctuation(Ruta[i]) || Char.IsSymbol(Ruta[i]) || Ruta[i] == ' '))
                {
                    ruta += Ruta.Substring(i, 1);
                }
                else
                {
                    if (Ruta[i] == (char)7)
                        ruta += "\\a";
                    if (Ruta[i] == (char)8)
                        ruta += "\\b";
                    if (Ruta[i] == (char)12)
                        ruta += "\\f";
                    if (Ruta[i] == '\n')
                        ruta += "\\n";
                    if (Ruta[i] == '\t')
                        ruta += "\\t";
                    if (Ruta[i] == (char)11)
                        ruta += "\\v";
                    if (Ruta[i] == '\r')
                        ruta += "\\r";
                }
            }
            return ruta.ToLower();
        }

        /// <summary>
        /// Formats the value with two decimals. For example, 12.5 gives "12.50" and 3.456 gives
        /// "3.46". Both the ToString and the Parse use the current culture, so its decimal
        /// separator appears in the result.
        /// </summary>
        public string textoDecimal(decimal valor)
        {
            string total = string.Format("{0:0.00}", decimal.Parse(valor.ToString(), System.Globalization.NumberStyles.Currency));
            return total.Trim();
        }

        public string centrarTexto(string par1)
        {
            // Text longer than 36 keeps its trimmed form. Shorter text keeps its own leading and
            // trailing spaces.
            string TextoSalida = par1.Trim();
            int n = par1.Length;
            if (n > 36)
            {
                int nextra = n - 36;
                par1.Remove(36, nextra);
            }
            else
            {
                TextoSalida = par1;
            }

            // Adds half of the remaining width as left spaces, rounding down. For example, "HOLA"
            // gets (36 - 4) / 2 = 16 spaces. Text still longer than 36 gives a negative count, so
            // no spaces are added and DrawHeader wraps it.
            n = (36 - TextoSalida.Length) / 2;
            for (int i = 0; i < n; i++)
            {
                TextoSalida = " " + TextoSalida;
            }
            return TextoSalida;
        }

        public void exportarPdf(string cfecha, string autoriz, string fact)
        {
            Paragraph paragraph = new Paragraph();
            Document document = new Document();
            // The file name is built from the date folder, authorization and invoice number.
            // FileMode.Create overwrites an existing file, and the date folder must already exist
            // or FileStream throws.
            string path = ("c:\\xmlpos\\\\" + cfecha + "\\\\" + autoriz.Trim() + "_" + fact.Trim() + ".PDF");
            PdfWriter.GetInstance(document, new System.IO.FileStream(path, System.IO.FileMode.Create));
            Chunk tituloPdf = new Chunk();
            document.Open();
            paragraph.Clear();

            string pathJpg = @"C:\xmlpos\imagen.jpg";
            // The PDF contains only this image, which must exist at this fixed path.
            iTextSharp.text.Image jpg = iTextSharp.text.Image.GetInstance(pathJpg);
            document.Add(jpg);
            // Closing the document finishes the PDF.
            document.Close();
            document.Dispose();
            paragraph.Clear();
        }
    }
}
