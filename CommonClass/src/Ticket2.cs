using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;

namespace CommonClass
{
    public class Ticket2
    {
        // THE TICKET LINES
        private System.Collections.ArrayList _headerLines = new System.Collections.ArrayList();
        private System.Collections.ArrayList _subHeaderLines = new System.Collections.ArrayList();
        private System.Collections.ArrayList _items = new System.Collections.ArrayList();
        private System.Collections.ArrayList _totales = new System.Collections.ArrayList();
        private System.Collections.ArrayList _footerLines = new System.Collections.ArrayList();
        private System.Collections.ArrayList _sumaryLines = new System.Collections.ArrayList();

        // TICKET IMAGE
        private Image _headerImage = null;

        // THE TEXT CONFIGURATION
        private int _count = 0;
        private int _maxChar = 40;
        private int _maxCharDescription = 17;
        private int _maxCharDescription_Sfe = 33;
        // Indicaremos el alto de la imagen como defecto es 10 (estar seguros que la imagen que se este utilizando no sea mas grande que eso)
        private int _imageHeight = 10;
        private float _leftMargin = 0;
        private float _leftMarginImage = 10;
        private float _leftMarginImageYackQr = 25;
        private float _leftMarginImageSimple = 40;
        private float _leftMarginTxtSimple = 40;
        private float _leftMarginTxt1YackQr = 10;
        private float _leftMarginTxt2YackQr = 13;
        private float _topMargin = 1;
        private string _fontName = "Lucida Console";
        private int _fontSize = Funciones.UF.fuenteImpresion;
        private Font _printFont = null;
        private Font _printFont2 = null;
        private SolidBrush _myBrush = new SolidBrush(Color.Black);
        private Graphics _gfx = null;
        private string _line;

        public Image HeaderImage
        {
            get { return _headerImage; }
            set
            {
                if (_headerImage != value)
                    _headerImage = value;
            }
        }
        public int MaxChar
        {
            get { return _maxChar; }
            set
            {
                if (value != _maxChar)
                    _maxChar = value;
            }
        }
        public int MaxCharDescription
        {
            get { return _maxCharDescription; }
            set
            {
                if (value != _maxCharDescription)
                    _maxCharDescription = value;
            }
        }
        public int MaxCharDescription_Sfe
        {
            get { return _maxCharDescription_Sfe; }
            set
            {
                if (value != _maxCharDescription_Sfe)
                    _maxCharDescription_Sfe = value;
            }
        }
        /// <summary>
        /// Size of Font Text
        /// </summary>
        public int FontSize
        {
            get { return _fontSize; }
            set
            {
                if (value != _fontSize)
                    _fontSize = value;
            }
        }
        /// <summary>
        /// Name of Font Text
        /// </summary>
        public string FontName
        {
            get { return _fontName; }
            set
            {
                if (value != _fontName)
                    _fontName = value;
            }
        }
        /// <summary>
        /// Activa si la factura es SFE ( Parámetro Consulta Parámetros del Aplicativo -> Datos Entidad->SFE Sistema de Facturación en Línea)
        /// </summary>
        public bool SfeActivo { get; set; }
        /// <summary>
        /// Identifica si el item del detalle manaeja ICE o no
        /// </summary>
        public bool SfeIce { get; set; }
        /// <summary>
        /// Add a line to the ticket header (centrado al dar parámetro pCentrado true)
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
        /// <summary>
        /// Generate a item for the ticket
        /// </summary>
        public void AddItem(string cantidad, string item, string price, string unit)
        {
            OrderItem newItem = new OrderItem('?');
            this._items.Add(newItem.GenerateItem(cantidad, item, price, unit));
        }
        /// <summary>
        /// Generate a item for the ticket SFE
        /// </summary>
        public void AddItemSfe(string pCantidad, string pCodigo, string pDetalle, string pPrecioUnitario,
                               string pDescuento, string pIce, string pSubTotal, string pUnidad, bool pGlozaMultiple)
        {
            OrderItem newItem = new OrderItem('?');
            this._items.Add(newItem.GenerateItemSfe(pCantidad, pCodigo, pDetalle, pPrecioUnitario, pDescuento, pIce, pSubTotal, pUnidad, pGlozaMultiple));
        }
        /// <summary>
        /// Generate a emptiness item
        /// </summary>
        public void AddItemvacio(string cantidad, string item, string price, string unit)
        {
            OrderItem newItem = new OrderItem('?');
            this._items.Add(newItem.GenerateItem(cantidad, item, price, unit));
        }
        /// <summary>
        /// Generate a Total para el Ticket
        /// </summary>
        public void AddTotal(string name, string price)
        {
            OrderTotal newtotal = new OrderTotal('?');
            this._totales.Add(newtotal.GenerateTotal(name, price));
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
        /// Create a Blank space in the ticket
        /// </summary>
        /// <returns>Blank space</returns>
        private string AlignRightText(Int32 lenght)
        {
            string blankSpace = "";
            for (int i = this._maxChar - lenght; i > 0; i--)
                blankSpace += " ";

            return blankSpace;
        }
        /// <summary>
        /// Create a separator line
        /// </summary>
        /// <returns>Separator Line</returns>
        private string DottedLine()
        {
            string dottedLine = "";
            for (int i = 0; i < this._maxChar; i++)
                dottedLine += "-";
            return dottedLine;
        }

        /// <summary>
        /// Verifica si el nombre de una impresora están en el sistema
        /// </summary>
        /// <param name="impresora">Cadena con el nombre de la impresora</param>
        /// <returns>True si la impresora existe</returns>
        public Boolean PrinterExists(string impresora)
        {
            // The name comparison is exact and case-sensitive, so a name that differs only in
            // letter case returns false.
            foreach (string _impresoraInstalada in PrinterSettings.InstalledPrinters)
            {
                if (impresora == _impresoraInstalada)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Lanza el ticket a la impresora
        /// </summary>
        /// <param name="impresora">Nombre de la impresora</param>
        public void PrintTicket(string impresora)
        {
            PrintDocument pr = new PrintDocument();
            // The font is created here, before printing, because YPosition reads _printFont's
            // height. Any print path that skips this call would hit a null font.
            this._printFont = new Font(this._fontName, this._fontSize, FontStyle.Regular);
            pr.PrinterSettings.PrinterName = impresora;
            pr.PrintPage += new PrintPageEventHandler(pr_PrintPage);
            // StandardPrintController sends output without showing the framework's progress
            // dialog.
            pr.PrintController = new StandardPrintController();
            pr.Print();
        }

        // Yack - Qr
        public void PrintTicketYackQr(string impresora)
        {
            PrintDocument pr = new PrintDocument();
            this._printFont = new Font(this._fontName, this._fontSize, FontStyle.Regular);
            pr.PrinterSettings.PrinterName = impresora;
            pr.PrintPage += new PrintPageEventHandler(pr_PrintPageYackQr);
            pr.PrintController = new StandardPrintController();
            pr.Print();
        }

        // TICKET SIMPLE
        public void PrintTicketSimple(string impresora)
        {
            // 31-08-2016 impresion simple
            PrintDocument pr = new PrintDocument();
            this._printFont = new Font(this._fontName, this._fontSize, FontStyle.Regular);
            // The 6-point font is only created here. Only the Simple drawing methods use
            // _printFont2, so they must not be called from the other print paths.
            this._printFont2 = new Font(this._fontName, 6, FontStyle.Regular);
            pr.PrinterSettings.PrinterName = impresora;
            pr.PrintPage += new PrintPageEventHandler(pr_PrintPageSimple);
            pr.PrintController = new StandardPrintController();
            pr.Print();
        }
        /// <summary>
        /// Obtiene el nombrel de la impresora por defecto
        /// </summary>
        public string NombreImpresora()
        {
            PrintDocument pd = new PrintDocument();
            // A new PrintDocument starts with the system default printer, so reading its name
            // gives the default.
            string _impresora = pd.PrinterSettings.PrinterName;
            pd.Dispose();

            return _impresora;
        }
        /// <summary>
        /// Opcion de printer
        /// </summary>
        private void pr_PrintPage(object sender, PrintPageEventArgs e)
        {
            // only work in this unit of measurement
            e.Graphics.PageUnit = GraphicsUnit.Millimeter;
            _gfx = e.Graphics;
            _count = 0;
            _imageHeight = 10;
            // Sections are drawn in this order because each one reads and advances the shared
            // _count. Moving a call moves where every later section lands on the page.
            DrawHeader();
            DrawSubHeader();
            if (SfeActivo)
            {
                if (SfeIce)
                    DrawItemsSfe();
                else
                    DrawItemsSfeSinIce();
            }
            else
            {
                DrawItems();
            }
            DrawTotales();
            DrawSumary();
            DrawImage();
            DrawFooter();
            // HeaderImage returns the same object as _headerImage, so this block disposes one
            // image twice. The field is not cleared afterwards, so after printing, HeaderImage
            // returns a disposed image and it must be set again before the next print.
            if (_headerImage != null)
            {
                HeaderImage.Dispose();
                _headerImage.Dispose();
            }
        }

        // Yack - Qr
        private void pr_PrintPageYackQr(object sender, PrintPageEventArgs e)
        {
            // only work in this unit of measurement
            e.Graphics.PageUnit = GraphicsUnit.Millimeter;
            _gfx = e.Graphics;
            DrawHeader();
            DrawSubHeader();
            if (SfeActivo)
                DrawItemsSfeSinIceYackQr();
            else
                DrawItems();

            DrawTotales();
            DrawSumary();
            DrawImageYack();
            DrawFooterYackQr();
            if (_headerImage != null)
            {
                HeaderImage.Dispose();
                _headerImage.Dispose();
            }
        }

        // Ticket Simple
        private void pr_PrintPageSimple(object sender, PrintPageEventArgs e)
        {
            // only work in this unit of measurement
            e.Graphics.PageUnit = GraphicsUnit.Millimeter;
            // The simple layout draws its image and QR caption before the items, using negative
            // vertical offsets so they sit beside the header text instead of below it.
            _gfx = e.Graphics;
            DrawHeader();
            DrawSubHeader();
            DrawImageSimple();
            DrawItemsSfeSimple();
            DrawTotales();
            DrawSumarySimple();
            DrawFooterSimple();
            if (_headerImage != null)
            {
                HeaderImage.Dispose();
                _headerImage.Dispose();
            }
        }
        /// <summary>
        /// Get de YPosition in function of the _count, the _topMargin, and the Font Height
        /// </summary>
        /// <returns>YPosition</returns>
        private float YPosition()
        {
            // The vertical offset is measured in millimetres because every print handler sets
            // PageUnit to Millimeter first; _imageHeight is added to every row, so once an image
            // is drawn, all later rows shift down by its height. Example: _count 5, font height 4
            // mm, _imageHeight 10 gives 1 + (5 * 4 + 10) = 31 mm.
            return this._topMargin + (this._count * this._printFont.GetHeight(this._gfx) + this._imageHeight);
        }

        /// <summary>
        /// Dibuja la imagen si es que esta no es nula
        /// </summary>
        private void DrawImage()
        {
            if (_headerImage != null)
            {
                try
                {
                    // Any drawing failure is swallowed by the empty catch, so the ticket still
                    // prints without the image and _imageHeight keeps its previous value.
                    _gfx.DrawImage(HeaderImage, new Point((int)_leftMarginImage, (int)YPosition()));
                    // The pixel height is scaled by 15/58 and then 3 is added as spacing. Example:
                    // a 116-pixel image gives 116 / 58 * 15 = 30, so _imageHeight becomes 33 and
                    // every later row moves 33 mm down.
                    double valorAltura = ((Double)_headerImage.Height / 58.0) * 15.0;
                    _imageHeight = (int)Math.Round(valorAltura) + 3;
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Dibuja la imagen si es que esta no es nula Yack - Qr
        /// </summary>
        private void DrawImageYack()
        {
            if (_headerImage != null)
            {
                try
                {
                    _gfx.DrawImage(HeaderImage, new Point((int)_leftMarginImageYackQr, (int)YPosition()));
                    double valorAltura = ((Double)_headerImage.Height / 58.0) * 15.0;
                    _imageHeight = (int)Math.Round(valorAltura) + 3;
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Dibuja la imagen si es que esta no es nula
        /// </summary>
        private void DrawImageSimple()
        {
            // 31-08-2016 este es el ticket que se utiliza para impresion simple
            if (_headerImage != null)
            {
                try
                {

                    // The image is forced into a 25 x 25 box placed 20 mm above the current row,
                    // but _imageHeight is still recalculated from the real pixel height, so rows
                    // drawn afterwards are pushed down by that scaled height, not by 25.
                    _gfx.DrawImage(HeaderImage, new Rectangle((int)_leftMarginImageSimple + 2, (int)YPosition() - 20, 25, 25));
                    double valorAltura = ((Double)_headerImage.Height / 58.0) * 15.0;
                    _imageHeight = (int)Math.Round(valorAltura) + 3;
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Lanza todas las lineas del encabezado del ticket
        /// </summary>
        private void DrawHeader()
        {
            foreach (string _lineString in _headerLines)
            {
                // Chequeo si la variable _lineString luego de trimear espacios no coincida con la variable _maxChar
                if (_lineString.Length > _maxChar)
                {
                    int startAt = 0;

                    // Calculo cuantas veces se sobrepasa la variable _maxChar
                    int repetCantidad = _lineString.Length;
                    // Si la variable _noSobrepasa llega a cero hace un break en el while e imprime la ultima linea
                    // sola si esta sobrepasa o es igual a la variable _maxChar lo vuelve a intentar
                    while (repetCantidad > _maxChar)
                    {
                        // trimeo la cadena equivalente a la variable _maxChar
                        _line = _lineString.Substring(startAt, _maxChar);
                        // Imprimo la linea
                        _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin,
                                        YPosition(), new StringFormat());
                        _count = _count + 1;
                        //Debo contar la cantidad de veces que el doble for se ejecuta
                        startAt = startAt + _maxChar;
                        // resto a la variable _noSobrepasa la cantidad de la sobrepasada
                        repetCantidad = repetCantidad - _maxChar;
                    }

                    _line = _lineString;
                    // Imprimo la linea completa
                    _gfx.DrawString(_line.Substring(startAt, _line.Length - (startAt)),
                                    this._printFont, this._myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count = _count + 1;
                    continue;
                }
                else
                {
                    _line = _lineString;
                    _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin, 
                                    YPosition(), new StringFormat());
                    _count = _count + 1;
                }
            }
        }

        /// <summary>
        /// Lanza todas las lineas del sub-encabezado del ticket
        /// </summary>
        private void DrawSubHeader()
        {
            foreach (string _lineString in _subHeaderLines)
            {
                // Chequeo si la variable _lineString luego de trimear espacios no coincida con la variable _maxChar
                if (_lineString.Length > _maxChar)
                {
                    int startAt = 0;
                    // Calculo cuantas veces se sobrepasa la variable _maxChar
                    int repetCantidad = _lineString.Length;
                    // Si la variable _noSobrepasa llega a cero hace un break en el while e imprime la ultima linea
                    // sola si esta sobrepasa o es igual a la variable _maxChar lo vuelve a intentar
                    while (repetCantidad > _maxChar)
                    {
                        _line = _lineString;
                        // trimeo la cadena equivalente a la variable _maxChar
                        _gfx.DrawString(_line.Substring(startAt, _maxChar), this._printFont, this._myBrush,
                                        _leftMargin,
                                        YPosition(), new StringFormat());
                        _count = _count + 1;
                        //Debo contar la cantidad de veces que el doble for se ejecuta
                        startAt = startAt + _maxChar;
                        // resto a la variable _noSobrepasa la cantidad de la sobrepasada
                        repetCantidad = repetCantidad - _maxChar;
                    }
                    _line = _lineString;
                    // Imprimo la linea completa
                    _gfx.DrawString(_line.Substring(startAt, _line.Length - startAt),
                                    this._printFont, this._myBrush, _leftMargin, YPosition(),
                                    new StringFormat());
                    _count = _count + 1;
                    continue;
                }
                else
                {
                    _line = _lineString;
                    _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin, YPosition(),
                                    new StringFormat());
                    _count = _count + 1;
                }
            }
        }

        /// <summary>
        /// Create a item and write in the ticket
        /// </summary>
        private void DrawItems()
        {
            OrderItem currentItem = new OrderItem('?');
            // Dibuja el encabezado de la factura con los items
            _gfx.DrawString("Cant  Articulo           P.Unit  Importe", this._printFont, this._myBrush,
                                   _leftMargin, YPosition(), new StringFormat());
            _count = _count + 1;

            foreach (string item in _items)
            {
                // Dibuja la cantidad del item
                _line = currentItem.GetItemCantidad(item);
                _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin, YPosition(), new StringFormat());
                // Dibuja el precio por unidad
                _line = currentItem.GetItemPriceUnit(item);
                // The unit price is padded to 8 characters and placed after 23 spaces so it lines
                // up under the "P.Unit" column. The item total is pushed right to end at _maxChar,
                // and both are drawn on the same row as the quantity before the name rows move
                // _count forward.
                if (_line.Length < 8)
                    _line = _line.PadLeft(8);
                _gfx.DrawString("                       " + _line, this._printFont, this._myBrush, _leftMargin, YPosition(), new StringFormat());
                // Dibuja el precio de un item
                _line = currentItem.GetItemPrice(item);
                _line = AlignRightText(_line.Length) + _line;
                _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin, YPosition(), new StringFormat());
                // Dibuja todo el hilo de los item
                
                string nombre = currentItem.GetItemName(item);
                this._leftMargin = (float)0;
                // Names are wrapped in _maxCharDescription chunks (17 by default), each indented
                // six spaces. The quantity and prices share the first name row, and each extra
                // chunk adds one more row.
                if (nombre.Length > _maxCharDescription)
                {
                    int noSePasa = 0;
                    int lenSePasa = nombre.Length;
                    while (lenSePasa > _maxCharDescription)
                    {
                        _line = currentItem.GetItemName(item);
                        _gfx.DrawString(@"      " + _line.Substring(noSePasa, _maxCharDescription), this._printFont,
                                        this._myBrush, _leftMargin, YPosition(), new StringFormat());
                        _count = _count + 1;
                        noSePasa = noSePasa + _maxCharDescription;
                        lenSePasa = lenSePasa - _maxCharDescription;
                    }
                    _line = currentItem.GetItemName(item);
                    _gfx.DrawString(@"      " + _line.Substring(noSePasa), this._printFont,
                                    this._myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count = _count + 1;
                }
                else
                {
                    _gfx.DrawString(@"      " + currentItem.GetItemName(item), this._printFont, this._myBrush, _leftMargin, YPosition(), new StringFormat());
                    _count = _count + 1;
                }
            }
            _leftMargin = (float)0;
            // Dibuja una linea separadora
            _line = DottedLine();
            _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin, YPosition(), new StringFormat());
            _count = _count + 1;
        }
        //SFE
        private void DrawItemsSfeSinIce()
        {
            OrderItem currentItem = new OrderItem('?');
            // Dibuja el encabezado de la factura con los items
            _gfx.DrawString("Cant Detalle Unid. P.Unit Desc. SubTotal", this._printFont, this._myBrush,
                                   _leftMargin, YPosition(), new StringFormat());
            _count = _count + 1;
            this._leftMargin = (float)0;
            _line = DottedLine();
            _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin,
                            YPosition(), new StringFormat());
            _count = _count + 1;
            foreach (string item in _items)
            {

                int _maxCharDescription1 = 38;
                int contador = 0;
                // Dibuja la cantidad del item
                _line = currentItem.GetItemCantidad(item);
                _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin, YPosition(),
                                new StringFormat());
                // Dibuja todo el hilo de los item
                String nombre = currentItem.GetItemCodigo(item) + " " +
                                currentItem.GetItemName(item);
                // contador is the number of 38-character rows the code-and-name text would take,
                // for example 80 characters gives 3. The text is drawn as one string, so _count is
                // advanced by that many rows to leave room for it. An empty name still counts one
                // row because of the added space.
                for (int i = 0; i < nombre.Length; i = i + _maxCharDescription1)
                {
                    contador = contador + 1;
                }
                _gfx.DrawString(@"        " + nombre, this._printFont, this._myBrush, _leftMargin,
                                YPosition(),
                                new StringFormat());
                _count = _count + contador;
                string unidad = currentItem.GetItemUnidad(item);
                if (unidad.Length < 8)
                    unidad = unidad.PadLeft(8);
                // Dibuja el precio por unidad
                string precioUnitario = currentItem.GetItemPriceUnit(item);
                if (precioUnitario.Length < 8)
                    precioUnitario = precioUnitario.PadLeft(8);
                // Dibujar descuento
                string descuento = currentItem.GetItemDescuento(item);
                if (descuento.Length < 8)
                    descuento = descuento.PadLeft(8);

                // Dibuja el precio de un item
                string precio = currentItem.GetItemPrice(item);
                if (precio.Length < 8)
                    precio = precio.PadLeft(8);
                _leftMargin = (float)0;
                // The four 8-wide columns follow the header "Unid. P.Unit Desc. SubTotal". Values
                // longer than 8 characters are not cut, so they push the columns that follow to
                // the right.
                _line = unidad + precioUnitario + descuento + precio;
                _gfx.DrawString(@"        " + _line, this._printFont, this._myBrush,
                                    this._leftMargin, YPosition(),
                                    new StringFormat());
                _count = _count + 1;
            }
            _leftMargin = (float)0;
            _line = DottedLine();
            _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin, YPosition(), new StringFormat());
            _count = _count + 1;
        }

        /// <summary>
        /// Yack - Qr para la factura
        /// </summary>
        private void DrawItemsSfeSinIceYackQr()
        {
            OrderItem currentItem = new OrderItem('?');
            // Dibuja el encabezado de la factura
            _gfx.DrawString("Escanea el código qr o ingresa", this._printFont, this._myBrush,
                                   _leftMarginTxt1YackQr-2, YPosition(), new StringFormat());
            _count = _count + 1;
            _gfx.DrawString("a nuestro siguiente link:", this._printFont, this._myBrush,
                                ( _leftMarginTxt2YackQr), YPosition(), new StringFormat());
            _count = _count + 1;
            // This extra increment leaves a blank row between the instruction text and the link.
            _count = _count + 1;
            _gfx.DrawString("https://documentos.polizas", this._printFont, this._myBrush,
                                ( _leftMarginTxt1YackQr), YPosition(), new StringFormat());
            _count = _count + 1;
            _gfx.DrawString("-ejemplo.example/poliza.mascotas.pdf ", this._printFont, this._myBrush,
                                (_leftMarginTxt1YackQr-8), YPosition(), new StringFormat());
            _count = _count + 1;
            
            _leftMargin = (float)0;
            _count = _count + 1;
            foreach (string item in _items)
            {

                int _maxCharDescription1 = 38;
                int contador = 0;
                // Dibuja la cantidad del item
                _line = currentItem.GetItemCantidad(item);
                _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin, YPosition(),
                                new StringFormat());
                // Dibuja todo el hilo de los item
                String nombre = currentItem.GetItemCodigo(item) + " " +
                                currentItem.GetItemName(item);

                for (int i = 0; i < nombre.Length; i = i + _maxCharDescription1)
                {
                    contador = contador + 1;
                }


                _gfx.DrawString(@"        " + nombre, this._printFont, this._myBrush, _leftMargin,
                                YPosition(),
                                new StringFormat());
                _count = _count + contador;
                string unidad = currentItem.GetItemUnidad(item);
                if (unidad.Length < 8)
                    unidad = unidad.PadLeft(8);
                // Dibuja el precio por unidad
                string precioUnitario = currentItem.GetItemPriceUnit(item);
                if (precioUnitario.Length < 8)
                    precioUnitario = precioUnitario.PadLeft(8);
                // Dibujar descuento
                string descuento = currentItem.GetItemDescuento(item);
                if (descuento.Length < 8)
                    descuento = descuento.PadLeft(8);

                // Dibuja el precio de un item
                string precio = currentItem.GetItemPrice(item);
                if (precio.Length < 8)
                    precio = precio.PadLeft(8);
                _leftMargin = (float)0;
                _line = unidad + precioUnitario + descuento + precio;
                _gfx.DrawString(@"        " + _line, this._printFont, this._myBrush,
                                    this._leftMargin, YPosition(),
                                    new StringFormat());
                _count = _count + 1;
            }
            _leftMargin = (float)0;
            _count = _count + 1;
        }

        // Ticket Simple
        private void DrawItemsSfeSimple()
        {

            OrderItem currentItem = new OrderItem('?');
            _gfx.DrawString("Escanea el QR", this._printFont2, this._myBrush,
                                    _leftMarginTxtSimple + 6, YPosition() - 14, new StringFormat());
            _count = _count + 1;
            // This line is drawn at the same Y offset pattern, with no row added after it until
            // after the margin reset, so the two caption rows sit 14 mm above their slots next to
            // the image.
            _gfx.DrawString("para ver su factura", this._printFont2, this._myBrush,
                                   _leftMarginTxtSimple + 2, YPosition() - 14, new StringFormat());

            _leftMargin = (float)0;
            _count = _count + 1;
            foreach (string item in _items)
            {

                int _maxCharDescription1 = 38;
                int contador = 0;
                // Dibuja la cantidad del item
                _line = currentItem.GetItemCantidad(item);
                _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin, YPosition(),
                                new StringFormat());
                // Dibuja todo el hilo de los item
                String nombre = currentItem.GetItemCodigo(item) + " " +
                                currentItem.GetItemName(item);

                for (int i = 0; i < nombre.Length; i = i + _maxCharDescription1)
                {
                    contador = contador + 1;
                }


                _gfx.DrawString(@"        " + nombre, this._printFont, this._myBrush, _leftMargin,
                                YPosition(),
                                new StringFormat());
                _count = _count + contador;
                string unidad = currentItem.GetItemUnidad(item);
                if (unidad.Length < 8)
                    unidad = unidad.PadLeft(8);
                // Dibuja el precio por unidad
                string precioUnitario = currentItem.GetItemPriceUnit(item);
                if (precioUnitario.Length < 8)
                    precioUnitario = precioUnitario.PadLeft(8);
                // Dibujar descuento
                string descuento = currentItem.GetItemDescuento(item);
                if (descuento.Length < 8)
                    descuento = descuento.PadLeft(8);

                // Dibuja el precio de un item
                string precio = currentItem.GetItemPrice(item);
                if (precio.Length < 8)
                    precio = precio.PadLeft(8);
                _leftMargin = (float)0;
                _line = unidad + precioUnitario + descuento + precio;
                _gfx.DrawString(@"        " + _line, this._printFont, this._myBrush,
                                    this._leftMargin, YPosition(),
                                    new StringFormat());
                _count = _count + 1;
            }
            _leftMargin = (float)0;

            _count = _count + 1;
        }

        private void DrawItemsSfe()
        {
            OrderItem currentItem = new OrderItem('?');
            // Dibuja el encabezado de la factura con los items
            _gfx.DrawString("Cant Detalle  P.Unit Desc. Ice  SubTotal", this._printFont, this._myBrush,
                                   _leftMargin, YPosition(), new StringFormat());
            _count = _count + 1;
            this._leftMargin = (float)0;
            _line = DottedLine();
            _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin,
                            YPosition(), new StringFormat());
            _count = _count + 1;
            foreach (string item in _items)
            {

                // Dibuja la cantidad del item
                _line = currentItem.GetItemCantidad(item);
                _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin, YPosition(),
                                new StringFormat());
                // Dibuja todo el hilo de los item
                String nombre = currentItem.GetItemCodigo(item) + " " +
                                                currentItem.GetItemName(item);
                _gfx.DrawString(@"        " + nombre, this._printFont, this._myBrush, _leftMargin,
                                YPosition(),
                                new StringFormat());
                _count = _count + 1;
                // Dibuja el precio por unidad
                string precioUnitario = currentItem.GetItemPriceUnit(item);
                if (precioUnitario.Length < 8)
                    precioUnitario = precioUnitario.PadLeft(8);
                // Dibujar descuento
                string descuento = currentItem.GetItemDescuento(item);
                if (descuento.Length < 8)
                    descuento = descuento.PadLeft(8);
                // DibujarIce
                string ice = currentItem.GetItemIce(item);
                if (ice.Length < 8)
                    ice = ice.PadLeft(8);
                // Dibuja el precio de un item
                string precio = currentItem.GetItemPrice(item);
                if (precio.Length < 8)
                    precio = precio.PadLeft(8);
                _leftMargin = (float)0;
                // In the ICE layout the code and name always take one row, unlike the non-ICE
                // layout, so long names are not given extra rows.
                _line = precioUnitario + descuento + ice + precio;
                _gfx.DrawString(@"        " + _line, this._printFont, this._myBrush,
                                    this._leftMargin, YPosition(),
                                    new StringFormat());
                _count = _count + 1;
            }
            _leftMargin = (float)0;
            _line = DottedLine();
            _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin, YPosition(), new StringFormat());
            _count = _count + 1;
        }

        private void DrawTotales()
        {

            OrderTotal CurrentTotal = new OrderTotal('?');

            foreach (string total in _totales)
            {
                _line = CurrentTotal.GetTotalCantidad(total);
                // The amount is aligned right to end at _maxChar and drawn first. The name is then
                // drawn on the same row from the left margin, so a long name can run into the
                // amount.
                _line = AlignRightText(_line.Length) + _line;
                _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin, YPosition(), new StringFormat());
                _leftMargin = 0;
                _line = " " + CurrentTotal.GetTotalName(total);
                _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin, YPosition(), new StringFormat());
                _count = _count + 1;
            }
            _leftMargin = (float)0;
        }
        private void DrawFooter()
        {
            foreach (string _lineString in _footerLines)
            {
                // Chequeo si la variable _lineString luego de trimear espacios no coincida con la variable _maxChar
                if (_lineString.Length > _maxChar)
                {
                    int startAt = 0;
                    // Calculo cuantas veces se sobrepasa la variable _maxChar
                    int repetCantidad = _lineString.Length;
                    // Si la variable _noSobrepasa llega a cero hace un break en el while e imprime la ultima linea
                    // sola si esta sobrepasa o es igual a la variable _maxChar lo vuelve a intentar
                    while (repetCantidad > _maxChar)
                    {
                        _line = _lineString;
                        // trimeo la cadena equivalente a la variable _maxChar
                        _gfx.DrawString(_line.Substring(startAt, _maxChar), this._printFont, this._myBrush,
                                        _leftMargin,
                                        YPosition(), new StringFormat());
                        _count = _count + 1;
                        //Debo contar la cantidad de veces que el doble for se ejecuta
                        startAt = startAt + _maxChar;
                        // resto a la variable _noSobrepasa la cantidad de la sobrepasada
                        repetCantidad = repetCantidad - _maxChar;
                    }
                    _line = _lineString;
                    // Imprimo la linea completa
                    _gfx.DrawString(_line.Substring(startAt, _line.Length - startAt),
                                    this._printFont, this._myBrush, _leftMargin, YPosition(),
                                    new StringFormat());
                    _count = _count + 1;
                    continue;
                }
                else
                {
                    _line = _lineString;
                    _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin,
                                    YPosition(), new StringFormat());
                    _count = _count + 1;
                }
            }
            _leftMargin = (float)0;
            DrawEspacio();
        }

        /// <summary>
        /// Pie de pagina Yack - Qr
        /// </summary>
        private void DrawFooterYackQr()
        {
            // These four empty rows leave space under the QR image drawn just before this footer.
            _count = _count + 1;
            _count = _count + 1;
            _count = _count + 1;
            _count = _count + 1; 
            _gfx.DrawString("En caso de siniestros,contactarse", this._printFont, this._myBrush,
                                _leftMargin, YPosition(), new StringFormat());
            _count = _count + 1;
            _gfx.DrawString("a la linea gratuita de Aseguradora", this._printFont, this._myBrush,
                                (_leftMargin+4), YPosition(), new StringFormat());
            _count = _count + 1;
            _gfx.DrawString("Ejemplo al 800-00-0000", this._printFont, this._myBrush,
                               ( _leftMarginTxt1YackQr), YPosition(), new StringFormat());
            _count = _count + 1;
            _leftMargin = (float)0;
            DrawEspacio();
        }

        private void DrawFooterSimple()
        {
            foreach (string _lineString in _footerLines)
            {
                // The simple footer uses the smaller 6-point font, so 12 more characters fit on a
                // row than _maxChar allows.
                int _maxCharReal = _maxChar + 12;
                if (_lineString.Length > _maxCharReal)
                {
                    int startAt = 0;
                    // Calculo cuantas veces se sobrepasa la variable _maxChar
                    int repetCantidad = _lineString.Length;
                    // Si la variable _noSobrepasa llega a cero hace un break en el while e imprime la ultima linea
                    // sola si esta sobrepasa o es igual a la variable _maxChar lo vuelve a intentar
                    while (repetCantidad > _maxCharReal)
                    {
                        _line = _lineString;
                        // trimeo la cadena equivalente a la variable _maxChar
                        _gfx.DrawString(_line.Substring(startAt, _maxCharReal), this._printFont2, this._myBrush,
                                        _leftMargin,
                                        YPosition() - 18, new StringFormat());
                        _count = _count + 1;
                        //Debo contar la cantidad de veces que el doble for se ejecuta
                        startAt = startAt + _maxCharReal;
                        // resto a la variable _noSobrepasa la cantidad de la sobrepasada
                        repetCantidad = repetCantidad - _maxCharReal;
                    }
                    _line = _lineString;
                    // Imprimo la linea completa
                    _gfx.DrawString(_line.Substring(startAt, _line.Length - startAt),
                                    this._printFont2, this._myBrush, _leftMargin, YPosition() - 18,
                                    new StringFormat());
                    _count = _count + 1;
                    continue;
                }
                else
                {
                    _line = _lineString;
                    _gfx.DrawString(this._line, this._printFont2, this._myBrush, _leftMargin,
                                    YPosition() - 18, new StringFormat());
                    _count = _count + 1;
                }
            }
            _leftMargin = (float)0;
            DrawEspacio();
        }

        private void DrawSumary()
        {
            foreach (string _lineString in _sumaryLines)
            {
                // Chequeo si la variable _lineString luego de trimear espacios no coincida con la variable _maxChar
                if (_lineString.Length > _maxChar)
                {
                    int startAt = 0;
                    // Calculo cuantas veces se sobrepasa la variable _maxChar
                    int repetCantidad = _lineString.Length;
                    // Si la variable _noSobrepasa llega a cero hace un break en el while e imprime la ultima linea
                    // sola si esta sobrepasa o es igual a la variable _maxChar lo vuelve a intentar
                    while (repetCantidad > _maxChar)
                    {
                        _line = _lineString;
                        // trimeo la cadena equivalente a la variable _maxChar
                        _gfx.DrawString(_line.Substring(startAt, _maxChar), this._printFont, this._myBrush,
                                        _leftMargin,
                                        YPosition(), new StringFormat());
                        _count = _count + 1;
                        //Debo contar la cantidad de veces que el doble for se ejecuta
                        startAt = startAt + _maxChar;
                        // resto a la variable _noSobrepasa la cantidad de la sobrepasada
                        repetCantidad = repetCantidad - _maxChar;
                    }
                    _line = _lineString;
                    // Imprimo la linea completa
                    _gfx.DrawString(_line.Substring(startAt, _line.Length - startAt),
                                    this._printFont, this._myBrush, _leftMargin, YPosition(),
                                    new StringFormat());
                    _count = _count + 1;
                    continue;
                }
                else
                {
                    _line = _lineString;
                    _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin,
                                    YPosition(), new StringFormat());
                    _count = _count + 1;
                }
            }
            _leftMargin = (float)0;
        }

        private void DrawSumarySimple()
        {
            foreach (string _lineString in _sumaryLines)
            {
                // Chequeo si la variable _lineString luego de trimear espacios no coincida con la variable _maxChar
                if (_lineString.Length > _maxChar)
                {
                    int startAt = 0;
                    // Calculo cuantas veces se sobrepasa la variable _maxChar
                    int repetCantidad = _lineString.Length;
                    // Si la variable _noSobrepasa llega a cero hace un break en el while e imprime la ultima linea
                    // sola si esta sobrepasa o es igual a la variable _maxChar lo vuelve a intentar
                    while (repetCantidad > _maxChar)
                    {
                        _line = _lineString;
                        // trimeo la cadena equivalente a la variable _maxChar
                        _gfx.DrawString(_line.Substring(startAt, _maxChar), this._printFont2, this._myBrush,
                                        _leftMargin,
                                        YPosition() - 19, new StringFormat());
                        _count = _count + 1;
                        //Debo contar la cantidad de veces que el doble for se ejecuta
                        startAt = startAt + _maxChar;
                        // resto a la variable _noSobrepasa la cantidad de la sobrepasada
                        repetCantidad = repetCantidad - _maxChar;
                    }
                    _line = _lineString;
                    // Imprimo la linea completa
                    _gfx.DrawString(_line.Substring(startAt, _line.Length - startAt),
                                    this._printFont2, this._myBrush, _leftMargin, YPosition() - 19,
                                    new StringFormat());
                    _count = _count + 1;
                    continue;
                }
                else
                {
                    _line = _lineString;
                    _gfx.DrawString(this._line, this._printFont2, this._myBrush, _leftMargin,
                                    YPosition() - 19, new StringFormat());
                    _count = _count + 1;
                }
            }
            _leftMargin = (float)0;
        }

        private void DrawEspacio()
        {
            // Drawing an empty string only reserves one row, which leaves trailing blank paper
            // after the footer.
            _line = "";
            _gfx.DrawString(this._line, this._printFont, this._myBrush, _leftMargin, YPosition(),
                            new StringFormat());
            _count = _count + 1;
        }

        /// <summary>
        /// Convierte una cadena a ruta de impresora
        /// </summary>
        public string RutaImpresora(String Ruta)
        {
            String Aux = "";
            int i;

            Ruta = Ruta.Trim();
            for (i = 0; i < Ruta.Trim().Length; i++)
            {
                // Letters, digits, punctuation, symbols and spaces are copied as they are, each
                // backslash is doubled, and the listed control characters become their escape
                // sequences. Any other character is dropped, and the result is made lower case.
                if ((Ruta != "") && (Ruta[i] == '\\'))
                    Aux = Aux + Ruta.Substring(i, 1) + "\\";
                else if ((Ruta != "") && (char.IsLetterOrDigit(Ruta[i]) || char.IsPunctuation(Ruta[i]) || char.IsSymbol(Ruta[i]) || Ruta[i] == ' '))
                    Aux = Aux + Ruta.Substring(i, 1);
                else
                {
                    if (Ruta[i] == (char)7) Aux = Aux + "\\a";
                    if (Ruta[i] == (char)8) Aux = Aux + "\\b";
                    if (Ruta[i] == (char)12) Aux = Aux + "\\f";
                    if (Ruta[i] == (char)10) Aux = Aux + "\\n";
                    if (Ruta[i] == (char)9) Aux = Aux + "\\t";
                    if (Ruta[i] == (char)11) Aux = Aux + "\\v";
                    if (Ruta[i] == (char)13) Aux = Aux + "\\r";
                }
            }
            return (Aux.ToLower());
        }

        #region
        // Funciones auxiliares
        public string textoDecimal(decimal valor)
        {
            // The value is turned to text and parsed back with currency style, then shown with
            // exactly two decimals. Example: 12.5 becomes "12.50". Parsing uses the current
            // culture.
            string textoDecimal = string.Format("{0:0.00}",
                decimal.Parse(valor.ToString(),
                System.Globalization.NumberStyles.Currency)).ToString();
            return textoDecimal.Trim();
        }

        public string centrarTexto(String par1)
        {
            String vlrcentrado = par1.Trim();
            int long_par = par1.Length;

            if (long_par > 40)
            {
                int suma = long_par - 40;
                // Remove returns a new string, and the result is not kept here, so text longer
                // than 40 characters passes through trimmed but not cut. Its padding count then
                // becomes zero or negative, so no spaces are added.
                par1.Remove(40, suma);
            }
            else
            {
                vlrcentrado = par1;
            }
            // Half of the free width out of 40 columns is added on the left, with integer
            // division. Example: "TOTAL" (5 chars) gets 17 leading spaces.
            long_par = (40 - vlrcentrado.Length) / 2;
            for (int i = 0; i < long_par; i++)
            {
                vlrcentrado = " " + vlrcentrado;
            }
            return vlrcentrado;

        }
        #endregion


        public void exportarPdf(string cfecha, string autoriz, string fact)
        {
            iTextSharp.text.Paragraph part = new iTextSharp.text.Paragraph();

            iTextSharp.text.Document doc = new iTextSharp.text.Document();
            // The file name is built from the date folder, the authorization and the invoice
            // number, each trimmed. Create replaces any existing file with the same name.
            iTextSharp.text.pdf.PdfWriter.GetInstance(doc, new System.IO.FileStream(
                "c:\\xmlpos\\\\" + cfecha + "\\\\" + autoriz.Trim() +
                "_" + fact.Trim() + ".PDF", System.IO.FileMode.Create));
            iTextSharp.text.Chunk PChunk = new iTextSharp.text.Chunk();
            doc.Open();
            part.Clear();

            // Agregando Imagen
            iTextSharp.text.Image imagen2 = iTextSharp.text.Image.GetInstance("C:\\xmlpos\\imagen.jpg");
            doc.Add(imagen2);
            //Cerrando doc
            doc.Close();
            doc.Dispose();
            part.Clear();

        }

    }
}
