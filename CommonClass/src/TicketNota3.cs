/*
 * Builds a receipt in memory and then prints it on a named Windows printer through System.Drawing
 * printing. Callers first fill the lists with the Add methods: header lines, item and total
 * records encoded by OrderItem and OrderTotal, a second set of sub-header, item and total lines
 * (the Dev lists), and footer and summary lines. PrintTicket then creates the font and starts a
 * PrintDocument whose single PrintPage handler draws every section in a fixed order. All draw
 * methods share the page Graphics, the font and a running row counter, from which YPosition
 * derives each row's vertical offset in millimetres. Text wider than the column limit is wrapped
 * by slicing it into fixed-size pieces, and a few utilities format a printer path, a decimal
 * amount and centred text and write a PDF.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.Ports;



namespace CommonClass
{
    /// <summary>
    /// All ticket content is kept as instance state, so one instance holds one ticket; nothing in
    /// this class removes entries from the lists, so they only grow between prints.
    /// </summary>
    public class TicketNota3
    {
        /// <summary>
        /// Header rows, stored already centred by centrarTexto unless AddHeaderLine is told
        /// otherwise.
        /// </summary>
        ArrayList _headerLines = new ArrayList();
        ArrayList _subHeaderLines = new ArrayList();
        /// <summary>
        /// The Dev lists form a second sub-header, item and total section that pr_PrintPage draws
        /// after the main totals, with the same layouts as the main lists.
        /// </summary>
        ArrayList _subHeaderLinesDev = new ArrayList();
        /// <summary>
        /// Each entry is the string returned by OrderItem.GenerateItem or GenerateItemSfe; the draw
        /// methods read the fields back through the matching OrderItem getters.
        /// </summary>
        ArrayList _items = new ArrayList();
        ArrayList _itemsDev = new ArrayList();
        ArrayList _totales = new ArrayList();
        ArrayList _totalesDev = new ArrayList();
        ArrayList _footerLines = new ArrayList();
        ArrayList _sumaryLines = new ArrayList();
        Image _headerImage = null;
        /// <summary>
        /// Running row counter: each drawing step that completes a row increments it, and YPosition
        /// turns it into the vertical position of the next row.
        /// </summary>
        int _count = 0;
        /// <summary>
        /// Column width in characters, used for wrapping header, sub-header, summary and footer
        /// text, for the dotted separator and for right alignment of amounts.
        /// </summary>
        int _maxChar = 40;
        /// <summary>
        /// Width of each item-name piece in the non-Sfe item layout; longer names continue on extra
        /// rows.
        /// </summary>
        int _maxCharDescription = 17;
        int _maxCharDescription_Sfe = 33;
        /// <summary>
        /// Added to every row's Y position in millimetres; it starts at 10 and DrawImage replaces
        /// it after drawing the image, which moves the rows drawn afterwards.
        /// </summary>
        int _imageHeight = 10;
        float _leftMargin = 0;
        /// <summary>
        /// Horizontal position of the image in millimetres, because the page unit is set to
        /// millimetres.
        /// </summary>
        float _leftMarginImage = 10;
        float _topMargin = 1;
        string _fontName = "Lucida Console";
        int _fontSize = Funciones.UF.fuenteImpresion;
        /// <summary>
        /// Stays null until PrintTicket creates it, and YPosition reads its height, so nothing can
        /// be drawn before PrintTicket runs.
        /// </summary>
        Font _printFont = null;
        SolidBrush _myBrush = new SolidBrush(Color.Black);
        /// <summary>
        /// Page Graphics, assigned in pr_PrintPage before any Draw method runs.
        /// </summary>
        Graphics _gfx = null;
        /// <summary>
        /// Scratch text shared by the draw methods; each one overwrites it before drawing.
        /// </summary>
        string _line = null;

        public TicketNota3()
        {

        }

        #region Properties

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

        public int MaxCharDescription_Sfe
        {
            get
            {
                return _maxCharDescription_Sfe;
            }
            set
            {
                if (value != _maxCharDescription_Sfe)
                    _maxCharDescription_Sfe = value;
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
        /// Chooses the item layout in pr_PrintPage: true uses the Sfe two-row layout with code,
        /// unit and discount columns, false uses the quantity, article, unit price and amount
        /// layout.
        /// </summary>
        public bool SfeActivo
        {
            get; set;
        }

        #endregion Properties

        #region Add

        /// <summary>
        /// By default the line is centred on a 40-character width before it is stored, so changing
        /// MaxChar later does not re-centre lines already added.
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

        public void AddSubHeaderLineDev(string _line)
        {
            _subHeaderLinesDev.Add(_line);
        }

        public void AddItem(string cantidad, string item, string price, string unit)
        {
            // The same '?' argument is used here and in the draw methods that read the items back,
            // so the encoding and decoding agree.
            OrderItem oi = new OrderItem('?');
            _items.Add(oi.GenerateItem(cantidad, item, price, unit));
        }

        public void AddItemSfe(string pCantidad, string pCodigo, string pDetalle, string pPrecioUnitario, string pDescuento, string pIce, string pSubTotal, string pUnidad, bool pGlozaMultiple)
        {
            OrderItem oi = new OrderItem('?');
            // The Sfe record carries code, discount, ICE and unit in addition to the basic fields,
            // and is read back by DrawItemsSfeSinIce.
            _items.Add(oi.GenerateItemSfe(pCantidad, pCodigo, pDetalle, pPrecioUnitario, pDescuento, pIce, pSubTotal, pUnidad, pGlozaMultiple));
        }
        public void AddItemSfeDev(string pCantidad, string pCodigo, string pDetalle, string pPrecioUnitario, string pDescuento, string pIce, string pSubTotal, string pUnidad, bool pGlozaMultiple)
        {
            OrderItem oi = new OrderItem('?');
            _itemsDev.Add(oi.GenerateItemSfe(pCantidad, pCodigo, pDetalle, pPrecioUnitario, pDescuento, pIce, pSubTotal, pUnidad, pGlozaMultiple));
        }
        public void AddItemvacio(string cantidad, string item, string price, string unit)
        {
            OrderItem oi = new OrderItem('?');
            _items.Add(oi.GenerateItem(cantidad, item, price, unit));
        }

        public void AddTotal(string name, string price)
        {
            OrderTotal ot = new OrderTotal('?');
            // Totals are stored as OrderTotal strings and later split by GetTotalName and
            // GetTotalCantidad in DrawTotales.
            _totales.Add(ot.GenerateTotal(name, price));
        }

        public void AddTotalDev(string name, string price)
        {
            OrderTotal ot = new OrderTotal('?');
            _totalesDev.Add(ot.GenerateTotal(name, price));
        }

        public void AddFooterLine(string _line)
        {
            _footerLines.Add(_line);
        }

        public void AddSumaryLine(string _line)
        {
            _sumaryLines.Add(_line);
        }

        //space equlas textline.Length
        private string AlignRightText(int lenght)
        {
            // Returns the padding that pushes text of the given length flush against column
            // _maxChar; for example a 5-character amount with _maxChar 40 gets 35 spaces, and a
            // length of _maxChar or more gets an empty string.
            string _line = "";
            int _n = _maxChar - lenght;

            for (int i = 0; i < _n; i++)
                _line += " ";

            return _line;
        }

        #endregion Add

        //Line to Print
        private string DottedLine()
        {
            // A row of exactly _maxChar dashes, used as the separator around item blocks.
            string _line = "";

            for (int i = 0; i < _maxChar; i++)
                _line += "-";

            return _line;
        }

        //Ticket Printer
        #region Print Ticket

        public bool PrinterExists(string impresora)
        {
            // The match is an exact, case-sensitive comparison against each installed printer
            // name.
            foreach (string sPrinters in PrinterSettings.InstalledPrinters)
            {


                if (impresora == sPrinters)
                {
                    return true;
                }
            }

            return false;
        }

        public void PrintTicket(string impresora)
        {
            
            // Only the font, printer name, handler and controller are set up here; all drawing
            // happens later, inside pr_PrintPage, when Print raises PrintPage.
            PrintDocument pr = new PrintDocument();

            // The font must exist before Print, because every row position depends on its height.
            _printFont = new Font(_fontName, _fontSize, FontStyle.Regular);

            pr.PrinterSettings.PrinterName = impresora;
            pr.PrintPage += new PrintPageEventHandler(pr_PrintPage);
            // StandardPrintController prints without showing the progress dialog that
            // PrintDocument uses by default.
            pr.PrintController = new StandardPrintController();
            // pr_PrintPage never sets HasMorePages, so the whole ticket is drawn on one page
            // however many rows it has.
            pr.Print();
        }

        public string NombreImpresora()
        {
            // A new PrintDocument starts with the system default printer, so this returns the
            // default printer's name.
            PrintDocument pr = new PrintDocument();
            string impresora;
            impresora = pr.PrinterSettings.PrinterName;
            pr.Dispose();
            return impresora;
        }
        #endregion Print Ticket

        private void pr_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Millimetre units make the margins, image position and line heights below millimetre
            // values.
            e.Graphics.PageUnit = GraphicsUnit.Millimeter;
            _gfx = e.Graphics;
            // The order of these calls is the vertical order on paper, because each one continues
            // from the rows already counted in _count.
            DrawHeader();
            DrawSubHeader();
            if (SfeActivo)
                DrawItemsSfeSinIce();
            else
                DrawItems();
            DrawTotales();

            DrawSubHeaderDev();
            if (SfeActivo)
                DrawItemsSfeSinIceDev();
            else
                DrawItemsDev();
            DrawTotalesDev();
            DrawSumary();
            // The image is drawn after the summary and before the footer; the new _imageHeight it
            // sets also shifts the footer rows that follow.
            DrawImage();
            DrawFooter();

            //Clean
            if (_headerImage != null)
            {
                HeaderImage.Dispose();
                _headerImage.Dispose();
            }
        }
        #region Draws

        /// <summary>
        /// Y of the next row = top margin + rows so far × font line height + image height. For
        /// example, with 3 rows, a 4 mm line and the initial image height of 10 this gives 1 + 12 +
        /// 10 = 23 mm.
        /// </summary>
        private float YPosition()
        {
            return _topMargin + (_count * _printFont.GetHeight(_gfx) + _imageHeight);
        }

        private void DrawImage()
        {
            if (_headerImage != null)
            {
                try
                {
                    // Drawn at the current row position, which still includes the previous
                    // _imageHeight.
                    _gfx.DrawImage(_headerImage, new System.Drawing.Point((int)_leftMarginImage, (int)YPosition()));
                    // The reserved height is the image's pixel height scaled by 15/58, rounded,
                    // plus 3; for example 116 pixels give 30 + 3 = 33.
                    double n = (((double)_headerImage.Height) / 58.0) * 15.0;
                    _imageHeight = (int)(Math.Round(n)) + 3;
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Header lines are wrapped into _maxChar-sized pieces. For example, a 95-character line at
        /// 40 columns prints rows from offsets 0, 40 and 80, the last holding 15 characters; an
        /// 80-character line prints two full rows.
        /// </summary>
        private void DrawHeader()
        {
            foreach (string stringHeader in _headerLines)
            {
                // Lines of exactly _maxChar characters fit and take the single-row branch.
                if (stringHeader.Length > _maxChar)
                {
                    int _n = 0;
                    int _in = stringHeader.Length;
                    while (_in > _maxChar)
                    {
                        _line = stringHeader.Substring(_n, _maxChar);
                        _gfx.DrawString(_line, _printFont, _myBrush,
                                    _leftMargin, YPosition(), new StringFormat());
                        _count++;
                        _n = _n + _maxChar;
                        _in = _in - _maxChar;

                    }
                    _line = stringHeader;
                    _gfx.DrawString(_line.Substring(_n, _line.Length - _n), _printFont, _myBrush,
                                   _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _line = stringHeader;
                    _gfx.DrawString(_line, _printFont, _myBrush,
                                _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
        }

        /// <summary>
        /// Same wrapping as DrawHeader, applied to the main sub-header lines.
        /// </summary>
        private void DrawSubHeader()
        {
            foreach (string stringSubHeader in _subHeaderLines)
            {
                if (stringSubHeader.Length > _maxChar)
                {
                    int _n = 0;
                    int _in = stringSubHeader.Length;
                    while (_in > _maxChar)
                    {
                        _line = stringSubHeader;
                        _gfx.DrawString(_line.Substring(_n, _maxChar), _printFont, _myBrush,
                                    _leftMargin, YPosition(), new StringFormat());
                        _count++;
                        _n = _n + _maxChar;
                        _in = _in - _maxChar;

                    }
                    _line = stringSubHeader;
                    _gfx.DrawString(_line.Substring(_n, _line.Length - _n), _printFont, _myBrush,
                                    _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _line = stringSubHeader;
                    _gfx.DrawString(_line, _printFont, _myBrush,
                                _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
        }

        /// <summary>
        /// Same wrapping, applied to the sub-header lines of the Dev section.
        /// </summary>
        private void DrawSubHeaderDev()
        {
            foreach (string stringSubHeader in _subHeaderLinesDev)
            {
                if (stringSubHeader.Length > _maxChar)
                {
                    int _n = 0;
                    int _in = stringSubHeader.Length;
                    while (_in > _maxChar)
                    {
                        _line = stringSubHeader;
                        _gfx.DrawString(_line.Substring(_n, _maxChar), _printFont, _myBrush,
                                    _leftMargin, YPosition(), new StringFormat());
                        _count++;
                        _n = _n + _maxChar;
                        _in = _in - _maxChar;

                    }
                    _line = stringSubHeader;
                    _gfx.DrawString(_line.Substring(_n, _line.Length - _n), _printFont, _myBrush,
                                    _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _line = stringSubHeader;
                    _gfx.DrawString(_line, _printFont, _myBrush,
                                _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
        }

        //Items----Cafe Olap           1     3.50  
        private void DrawItems()
        {
            // The non-Sfe layout puts quantity, name, unit price and amount on one row, matching
            // the column title drawn first, and continues long names on rows below.
            OrderItem oi = new OrderItem('?');
            _gfx.DrawString("Cant  Articulo           P.Unit  Importe", _printFont, _myBrush,
                        _leftMargin, YPosition(), new StringFormat());
            _count++;

            foreach (string stringItem in _items)
            {
                _line = oi.GetItemCantidad(stringItem);
                // Quantity, unit price, amount and the first name piece are drawn at the same Y
                // because _count is not advanced until the name is drawn, so they merge into one
                // row.
                _gfx.DrawString(_line, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());

                _line = oi.GetItemPriceUnit(stringItem);
                // Padding to 8 after 23 spaces places the unit price in columns 23 to 30 in the
                // monospaced font; longer values are not cut and extend to the right.
                if (_line.Length < 8)
                    _line = _line.PadLeft(8);
                _gfx.DrawString("                       " + _line, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());

                _line = oi.GetItemPrice(stringItem);
                // The amount is right-aligned so that it ends at column _maxChar.
                _line = AlignRightText(_line.Length) + _line;
                _gfx.DrawString(_line, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());

                string sMedio = oi.GetItemName(stringItem);
                _leftMargin = 0;

                if (sMedio.Length > _maxCharDescription)
                {
                    int _n = 0;
                    int _in = sMedio.Length;

                    // Emits _maxCharDescription-sized pieces while more than that many characters
                    // remain, and the tail goes on a final row. For example, 40 characters at 17
                    // per row give three rows, starting at offsets 0, 17 and 34.
                    while (_in > _maxCharDescription)
                    {
                        _line = oi.GetItemName(stringItem);
                        _gfx.DrawString("      " + _line.Substring(_n, _maxCharDescription), _printFont, _myBrush,
                                    _leftMargin, YPosition(), new StringFormat());
                        _count++;
                        _n = _n + _maxCharDescription;
                        _in = _in - _maxCharDescription;

                    }
                    _line = oi.GetItemName(stringItem);
                    _gfx.DrawString("      " + _line.Substring(_n, _line.Length - _n), _printFont, _myBrush,
                                _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    // The name starts at column 6, after the quantity, and up to
                    // _maxCharDescription characters fit before the unit-price column.
                    _gfx.DrawString("      " + oi.GetItemName(stringItem), _printFont, _myBrush,
                                _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
            _leftMargin = 0; //Fix margin left
            // A dotted line closes the item block before the totals.
            _line = DottedLine();
            _gfx.DrawString(_line, _printFont, _myBrush,
                        _leftMargin, YPosition(), new StringFormat());

            _count++;

        }

        /// <summary>
        /// The Sfe layout gives each item two rows: the quantity with code and detail, then unit,
        /// unit price, discount and subtotal in fixed columns.
        /// </summary>
        private void DrawItemsSfeSinIce()
        {
            OrderItem oi = new OrderItem('?');
            _gfx.DrawString("Cant Detalle Unid. P.Unit Desc. SubTotal", _printFont, _myBrush,
                        _leftMargin, YPosition(), new StringFormat());
            _count++;
            _leftMargin = 0; //Fix margin left
            _line = DottedLine();
            _gfx.DrawString(_line, _printFont, _myBrush,
                        _leftMargin, YPosition(), new StringFormat());

            _count++;
            foreach (string stringItem in _items)
            {
                _line = oi.GetItemCantidad(stringItem);
                // The quantity shares the first row with code and detail, which start after 8
                // spaces.
                _gfx.DrawString(_line, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());

                string _codigo = oi.GetItemCodigo(stringItem);
                string _detalle = oi.GetItemName(stringItem);
                string _line_1 = _codigo + " " + _detalle;

                _gfx.DrawString("        " + _line_1, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());
                // Code and detail are not wrapped, so a long detail runs past the paper width
                // instead of continuing on another row.
                _count++;

                string sMedio  = oi.GetItemUnidad(stringItem);
                // Each of the four fields is padded to at least 8 characters, so after the 8-space
                // indent the row is 40 characters wide; for example unit "UND" becomes five spaces
                // then "UND".
                if (sMedio.Length < 8)
                    sMedio = sMedio.PadLeft(8);
                _line_1 = sMedio;

                sMedio = oi.GetItemPriceUnit(stringItem);
                if (sMedio.Length < 8)
                    sMedio = sMedio.PadLeft(8);

                _line_1 = _line_1 + sMedio;

                sMedio = oi.GetItemDescuento(stringItem);
                if (sMedio.Length < 8)
                    sMedio = sMedio.PadLeft(8);

                _line_1 = _line_1 + sMedio;

                sMedio = oi.GetItemPrice(stringItem);
                if (sMedio.Length < 8)
                    sMedio = sMedio.PadLeft(8);
                _line_1 = _line_1 + sMedio;


                _leftMargin = 0; //Fix margin left

                // A field longer than 8 characters is not cut and pushes the fields after it to
                // the right.
                _gfx.DrawString("        " + _line_1, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());

                _count++;
            }

            _leftMargin = 0; //Fix margin left
            _line = DottedLine();
            _gfx.DrawString(_line, _printFont, _myBrush,
                        _leftMargin, YPosition(), new StringFormat());

            _count++;

        }



        /// <summary>
        /// Same layout as DrawItems, applied to the Dev items.
        /// </summary>
        private void DrawItemsDev()
        {
            OrderItem oi = new OrderItem('?');
            _gfx.DrawString("Cant  Articulo           P.Unit  Importe", _printFont, _myBrush,
                        _leftMargin, YPosition(), new StringFormat());
            _count++;

            foreach (string stringItem in _itemsDev)
            {
                _line = oi.GetItemCantidad(stringItem);
                _gfx.DrawString(_line, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());

                _line = oi.GetItemPriceUnit(stringItem);
                if (_line.Length < 8)
                    _line = _line.PadLeft(8);
                _gfx.DrawString("                       " + _line, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());

                _line = oi.GetItemPrice(stringItem);
                _line = AlignRightText(_line.Length) + _line;
                _gfx.DrawString(_line, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());

                string sMedio = oi.GetItemName(stringItem);
                _leftMargin = 0;

                if (sMedio.Length > _maxCharDescription)
                {
                    int _n = 0;
                    int _in = sMedio.Length;

                    while (_in > _maxCharDescription)
                    {
                        _line = oi.GetItemName(stringItem);
                        _gfx.DrawString("      " + _line.Substring(_n, _maxCharDescription), _printFont, _myBrush,
                                    _leftMargin, YPosition(), new StringFormat());
                        _count++;
                        _n = _n + _maxCharDescription;
                        _in = _in - _maxCharDescription;

                    }
                    _line = oi.GetItemName(stringItem);
                    _gfx.DrawString("      " + _line.Substring(_n, _line.Length - _n), _printFont, _myBrush,
                                _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _gfx.DrawString("      " + oi.GetItemName(stringItem), _printFont, _myBrush,
                                _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
            _leftMargin = 0; //Fix margin left
            _line = DottedLine();
            _gfx.DrawString(_line, _printFont, _myBrush,
                        _leftMargin, YPosition(), new StringFormat());

            _count++;

        }

        /// <summary>
        /// Same two-row layout as DrawItemsSfeSinIce, applied to the Dev items.
        /// </summary>
        private void DrawItemsSfeSinIceDev()
        {
            OrderItem oi = new OrderItem('?');
            _gfx.DrawString("Cant Detalle Unid. P.Unit Desc. SubTotal", _printFont, _myBrush,
                        _leftMargin, YPosition(), new StringFormat());
            _count++;
            _leftMargin = 0; //Fix margin left
            _line = DottedLine();
            _gfx.DrawString(_line, _printFont, _myBrush,
                        _leftMargin, YPosition(), new StringFormat());

            _count++;
            foreach (string stringItem in _itemsDev)
            {
                _line = oi.GetItemCantidad(stringItem);
                _gfx.DrawString(_line, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());

                string _codigo = oi.GetItemCodigo(stringItem);
                string _detalle = oi.GetItemName(stringItem);
                string _line_1 = _codigo + " " + _detalle;

                _gfx.DrawString("        " + _line_1, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());
                _count++;

                string sMedio = oi.GetItemUnidad(stringItem);
                if (sMedio.Length < 8)
                    sMedio = sMedio.PadLeft(8);
                _line_1 = sMedio;

                sMedio = oi.GetItemPriceUnit(stringItem);
                if (sMedio.Length < 8)
                    sMedio = sMedio.PadLeft(8);

                _line_1 = _line_1 + sMedio;

                sMedio = oi.GetItemDescuento(stringItem);
                if (sMedio.Length < 8)
                    sMedio = sMedio.PadLeft(8);

                _line_1 = _line_1 + sMedio;

                sMedio = oi.GetItemPrice(stringItem);
                if (sMedio.Length < 8)
                    sMedio = sMedio.PadLeft(8);
                _line_1 = _line_1 + sMedio;


                _leftMargin = 0; //Fix margin left

                _gfx.DrawString("        " + _line_1, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());

                _count++;
            }
            _leftMargin = 0; //Fix margin left
            _line = DottedLine();
            _gfx.DrawString(_line, _printFont, _myBrush,
                        _leftMargin, YPosition(), new StringFormat());

            _count++;
        }
        /// <summary>
        /// Like DrawItemsSfeSinIce, but the second row shows unit price, discount, ICE and
        /// subtotal, and the unit is left out.
        /// </summary>
        private void DrawItemsSfe()
        {
            OrderItem oi = new OrderItem('?');
            _gfx.DrawString("Cant Detalle  P.Unit Desc. Ice  SubTotal", _printFont, _myBrush,
                        _leftMargin, YPosition(), new StringFormat());
            _count++;
            _leftMargin = 0; //Fix margin left
            _line = DottedLine();
            _gfx.DrawString(_line, _printFont, _myBrush,
                        _leftMargin, YPosition(), new StringFormat());

            _count++;
            foreach (string stringItem in _items)
            {
                _line = oi.GetItemCantidad(stringItem);
                _gfx.DrawString(_line, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());

                string _codigo = oi.GetItemCodigo(stringItem);
                string _detalle = oi.GetItemName(stringItem);
                string _line_1 = _codigo + " " + _detalle;

                _gfx.DrawString("        " + _line_1, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());
                _count++;

                string sMedio = oi.GetItemPriceUnit(stringItem);
                if (sMedio.Length < 8)
                    sMedio = sMedio.PadLeft(8);
                _line_1 = sMedio;

                sMedio = oi.GetItemDescuento(stringItem);
                if (sMedio.Length < 8)
                    sMedio = sMedio.PadLeft(8);

                _line_1 = _line_1 + sMedio;

                // The ICE column comes from GetItemIce and is padded to 8 like the other columns.
                sMedio = oi.GetItemIce(stringItem);
                if (sMedio.Length < 8)
                    sMedio = sMedio.PadLeft(8);

                _line_1 = _line_1 + sMedio;

                sMedio = oi.GetItemPrice(stringItem);
                if (sMedio.Length < 8)
                    sMedio = sMedio.PadLeft(8);
                _line_1 = _line_1 + sMedio;


                _leftMargin = 0; //Fix margin left

                _gfx.DrawString("        " + _line_1, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());

                _count++;
            }
            _leftMargin = 0; //Fix margin left
            _line = DottedLine();
            _gfx.DrawString(_line, _printFont, _myBrush,
                        _leftMargin, YPosition(), new StringFormat());

            _count++;
        }

        //Order Totales
        private void DrawTotales()
        {
            // Each total fills one row: the amount right-aligned to _maxChar and the name from
            // column 1, both drawn at the same Y before _count advances.
            OrderTotal ot = new OrderTotal('?');
            foreach (string stringTotals in _totales)
            {
                //---------SubTotal
                _line = ot.GetTotalCantidad(stringTotals);
                // For example, amount "45.00" with _maxChar 40 gets 35 spaces, so it ends at
                // column 40.
                _line = AlignRightText(_line.Length) + _line;

                _gfx.DrawString(_line, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());
                _leftMargin = 0; //Fix margin left
                _line = " " + ot.GetTotalName(stringTotals);
                _gfx.DrawString(_line, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());

                _count++;
            }
            _leftMargin = 0; //Fix margin left
        }

        /// <summary>
        /// Same row layout as DrawTotales, applied to the Dev totals.
        /// </summary>
        private void DrawTotalesDev()
        {
            OrderTotal ot = new OrderTotal('?');
            foreach (string stringTotals in _totalesDev)
            {
                //---------SubTotal
                _line = ot.GetTotalCantidad(stringTotals);
                _line = AlignRightText(_line.Length) + _line;

                _gfx.DrawString(_line, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());
                _leftMargin = 0; //Fix margin left
                _line = " " + ot.GetTotalName(stringTotals);
                _gfx.DrawString(_line, _printFont, _myBrush,
                            _leftMargin, YPosition(), new StringFormat());

                _count++;
            }
            _leftMargin = 0; //Fix margin left
        }

        /// <summary>
        /// Footer lines wrap at _maxChar like the header, and a blank row is added after the last
        /// one.
        /// </summary>
        private void DrawFooter()
        {
            foreach (string stringFooter in _footerLines)
            {
                if (stringFooter.Length > _maxChar)
                {
                    int _n = 0;
                    int _in = stringFooter.Length;
                    while (_in > _maxChar)
                    {
                        _line = stringFooter;
                        _gfx.DrawString(_line.Substring(_n, _maxChar), _printFont, _myBrush,
                                    _leftMargin, YPosition(), new StringFormat());
                        _count++;
                        _n = _n + _maxChar;
                        _in = _in - _maxChar;

                    }
                    _line = stringFooter;
                    _gfx.DrawString(_line.Substring(_n, _line.Length - _n), _printFont, _myBrush,
                                   _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _line = stringFooter;
                    _gfx.DrawString(_line, _printFont, _myBrush,
                                _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
            _leftMargin = 0; //Fix margin left
            DrawEspacio();
        }

        /// <summary>
        /// Summary lines wrap at _maxChar like the header.
        /// </summary>
        private void DrawSumary()
        {
            foreach (string _lineSumary in _sumaryLines)
            {
                if (_lineSumary.Length > _maxChar)
                {
                    int _n = 0;
                    int _in = _lineSumary.Length;
                    while (_in > _maxChar)
                    {
                        _line = _lineSumary;
                        _gfx.DrawString(_line.Substring(_n, _maxChar), _printFont, _myBrush,
                                    _leftMargin, YPosition(), new StringFormat());
                        _count++;
                        _n = _n + _maxChar;
                        _in = _in - _maxChar;

                    }

                    _line = _lineSumary;
                    _gfx.DrawString(_line.Substring(_n, _line.Length - _n), _printFont, _myBrush,
                                   _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
                else
                {
                    _line = _lineSumary;
                    _gfx.DrawString(_line, _printFont, _myBrush,
                                _leftMargin, YPosition(), new StringFormat());
                    _count++;
                }
            }
            _leftMargin = 0; //Fix margin left
        }

        /// <summary>
        /// Drawing an empty string leaves nothing on paper but still advances _count, so this adds
        /// one blank row.
        /// </summary>
        private void DrawEspacio()
        {
            _line = "";
            _gfx.DrawString(_line, _printFont, _myBrush,
                        _leftMargin, YPosition(), new StringFormat());
            _count++;
        }

        #endregion Draws

        #region Utilitarios

        /// <summary>
        /// Trims the path, doubles each backslash, keeps letters, digits, punctuation, symbols and
        /// spaces, writes the listed control characters as two-character escapes, drops any other
        /// character, and lowercases the result. For example, \\Srv\Tk becomes \\\\srv\\tk.
        /// </summary>
        public string RutaImpresora(string Ruta)
        {
            string cadena = "";
            Ruta = Ruta.Trim();
            for (int i = 0; i < Ruta.Trim().Length; i++)
            {
                // Inside the loop Ruta is never empty, so the Ruta != "" tests always pass; a null
                // path throws at Trim, and an empty or all-space path returns an empty string.
                if (Ruta != "" && Ruta[i].Equals('\\'))
                    cadena += Ruta.Substring(i, 1) + "\\";
                else if (Ruta != "" && (char.IsLetterOrDigit(Ruta[i]) || char.IsPunctuation(Ruta[i]) || char.IsSymbol(Ruta[i]) || Ruta[i] == ' '))
                    cadena += Ruta.Substring(i, 1);
                else
                {
                    if (Ruta[i] == '\a') { cadena += @"\a"; }
                    if (Ruta[i] == '\b') { cadena += @"\b"; }
                    if (Ruta[i] == '\f') { cadena += @"\f"; }
                    if (Ruta[i] == '\n') { cadena += @"\n"; }
                    if (Ruta[i] == '\t') { cadena += @"\t"; }
                    if (Ruta[i] == '\v') { cadena += @"\v"; }
                    if (Ruta[i] == '\r') { cadena += @"\r"; }
                }
            }

            return cadena.ToLower();
        }

        public string textoDecimal(decimal valor)
        {
            // The amount goes through a string round trip using the current culture, then is
            // formatted with exactly two decimals and that culture's separator; for example 3.5
            // becomes "3.50" and 12 becomes "12.00".
            string textito = string.Format("{0:0.00}", decimal.Parse(valor.ToString(), System.Globalization.NumberStyles.Currency));
            return textito.Trim();
        }
        public string centrarTexto(string par1)
        {
            // The trimmed text is kept only when it is longer than 40 characters; otherwise the
            // untrimmed input is centred.
            string _salida = par1.Trim();
            int _inicial = par1.Length;

            if (_inicial > 40)
            {
                int _diferencia = _inicial - 40;
                par1.Remove(40, _diferencia);
            }
            else
            {
                _salida = par1;
            }
            // Centring always uses 40 columns, not MaxChar. For example, "GRACIAS" (7 characters)
            // gets (40 - 7) / 2 = 16 leading spaces; text longer than 40 gives a negative count
            // and gets no spaces.
            _inicial = (40 - _salida.Length) / 2;
            for (int o = 0; o < _inicial; o++)
            {
                _salida = " " + _salida;
            }
            return _salida;
        }

        //Generamos pdf
        public void exportarPdf(string cfecha, string autoriz, string fact)
        {
            iTextSharp.text.Paragraph parrafo = new iTextSharp.text.Paragraph();
            iTextSharp.text.Document reporte = new iTextSharp.text.Document();

            // The PDF name is the trimmed autoriz and fact joined by an underscore, inside a
            // folder named after cfecha, and that folder must already exist. Create truncates an
            // existing file, so an older PDF with the same name is fully replaced.
            iTextSharp.text.pdf.PdfWriter.GetInstance(reporte, new FileStream("c:\\xmlpos\\\\" + cfecha + "\\\\" + autoriz.Trim() + "_" + fact.Trim() + ".PDF", FileMode.Create));//Indicamos cual Reporte es

            iTextSharp.text.Chunk chunk = new iTextSharp.text.Chunk();
            reporte.Open();
            parrafo.Clear();

            // The only content written to the PDF is this image, read from a fixed path.
            iTextSharp.text.Image gif = iTextSharp.text.Image.GetInstance("C:\\xmlpos\\imagen.jpg");
            reporte.Add(gif);

            // Closing the document writes out the PDF pages.
            reporte.Close();
            reporte.Dispose();
            parrafo.Clear();
        }
        #endregion
    }
}
