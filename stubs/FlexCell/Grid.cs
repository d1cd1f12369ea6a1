// Stand-in for the FlexCell grid control (FlexCell.Grid), which no registry serves. It is a
// real WinForms control that keeps the text and style of every cell, the rows, the columns,
// the active cell and the selection, and paints them itself. Row 0 is the fixed header row
// (FixedRows) and column 0 the fixed left column, as the callers use them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FlexCell
{
    /// <summary>
    /// Keeps every cell as a DatosCelda in a list of rows, each row a list as long as the column
    /// list, next to a parallel list of row heights and a list of DatosColumna widths and
    /// visibility. Setting Rows or Cols grows or trims these lists together so they stay aligned.
    /// Cell, Row, Column and Range each return a new object built from the grid and the given
    /// coordinates. Size changes go through CambioTamano and paint-only changes through Repintar,
    /// and both do nothing while AutoRedraw is false. OnPaint draws the scrolled body rows that
    /// fall below the header and then paints the header rows over them at the top. OnMouseDown
    /// turns a click into the active cell and a selection, which in ByRow mode spans column 1 to
    /// the last column.
    /// </summary>
    public class Grid : UserControl
    {
        public delegate void ClickEventHandler(object Sender, EventArgs e);

        // The grid's own Click, raised after a mouse click has moved the active cell.
        public new event ClickEventHandler Click;

        internal class DatosCelda
        {
            public string Texto = "";
            public Color? Frente;
            public Color? Fondo;
            public Font Fuente;
            public bool Ajustar;
            public ContentAlignment? Alineacion;
        }

        internal class DatosColumna
        {
            public int Ancho = 80;
            public bool Visible = true;
            public ContentAlignment? Alineacion;
        }

        private readonly List<List<DatosCelda>> filas = new List<List<DatosCelda>>();
        private readonly List<int> altos = new List<int>();
        private readonly List<DatosColumna> columnas = new List<DatosColumna>();
        private int filaActiva = 1, columnaActiva = 1;
        private Range seleccion;
        private bool autoRedraw = true;
        private bool extenderUltima;
        private Font fuentePorDefecto;
        private short altoPorDefecto = 20;
        private Color colorLineas = Color.FromArgb(192, 192, 192);
        private Color colorFondoVacio = SystemColors.AppWorkspace;

        private static readonly Graphics medidor = Graphics.FromImage(new Bitmap(1, 1));

        public Grid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            AutoScroll = true;
            BackColor = Color.White;
            Cols = 1;
            Rows = 1;
        }

        #region Datos

        public int Rows
        {
            get { return filas.Count; }
            set
            {
                if (value < 0) value = 0;
                while (filas.Count > value) { filas.RemoveAt(filas.Count - 1); altos.RemoveAt(altos.Count - 1); }
                while (filas.Count < value) { filas.Add(NuevaFila()); altos.Add(altoPorDefecto); }
                CambioTamano();
            }
        }

        public int Cols
        {
            get { return columnas.Count; }
            set
            {
                if (value < 0) value = 0;
                while (columnas.Count > value) columnas.RemoveAt(columnas.Count - 1);
                while (columnas.Count < value) columnas.Add(new DatosColumna());
                foreach (var fila in filas)
                {
                    while (fila.Count > value) fila.RemoveAt(fila.Count - 1);
                    while (fila.Count < value) fila.Add(new DatosCelda());
                }
                CambioTamano();
            }
        }

        public int FixedRows { get; } = 1;

        private List<DatosCelda> NuevaFila()
        {
            var fila = new List<DatosCelda>(columnas.Count);
            for (int c = 0; c < columnas.Count; c++) fila.Add(new DatosCelda());
            return fila;
        }

        internal DatosCelda Celda(int fila, int columna)
        {
            if (fila < 0 || fila >= filas.Count || columna < 0 || columna >= columnas.Count) return null;
            return filas[fila][columna];
        }

        internal DatosColumna ColumnaDatos(int columna)
        {
            return columna >= 0 && columna < columnas.Count ? columnas[columna] : null;
        }

        internal ContentAlignment AlineacionPorDefecto(int fila)
        {
            return fila < FixedRows ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
        }

        internal ContentAlignment AlineacionDe(int fila, int columna)
        {
            var celda = Celda(fila, columna);
            if (celda?.Alineacion != null) return celda.Alineacion.Value;
            if (fila >= FixedRows && ColumnaDatos(columna)?.Alineacion != null) return columnas[columna].Alineacion.Value;
            return AlineacionPorDefecto(fila);
        }

        public Cell Cell(int Row, int Col)
        {
            return new Cell(this, Row, Col);
        }

        public Row Row(int Row)
        {
            return new Row(this, Row);
        }

        public Column Column(int Col)
        {
            return new Column(this, Col);
        }

        public Range Range(int FirstRow, int FirstCol, int LastRow, int LastCol)
        {
            return new Range(this, FirstRow, FirstCol, LastRow, LastCol);
        }

        public Cell ActiveCell
        {
            get
            {
                return new Cell(this, Math.Max(0, Math.Min(filaActiva, filas.Count - 1)),
                                      Math.Max(0, Math.Min(columnaActiva, columnas.Count - 1)));
            }
        }

        public Range Selection
        {
            get
            {
                if (seleccion == null || seleccion.Fila2 >= filas.Count)
                {
                    var activa = ActiveCell;
                    return new Range(this, activa.Row, activa.Col, activa.Row, activa.Col);
                }
                return seleccion;
            }
        }

        public void RemoveItem(int Row)
        {
            EliminarFilas(Row, Row);
        }

        // Inserts Rows empty rows before row Row.
        public void InsertRow(int Row, int Rows)
        {
            if (Row < 0 || Row > filas.Count) return;
            for (int i = 0; i < Rows; i++)
            {
                filas.Insert(Row, NuevaFila());
                altos.Insert(Row, altoPorDefecto);
            }
            seleccion = null;
            CambioTamano();
        }

        internal void EliminarFilas(int desde, int hasta)
        {
            desde = Math.Max(0, desde);
            hasta = Math.Min(filas.Count - 1, hasta);
            if (hasta < desde) return;
            filas.RemoveRange(desde, hasta - desde + 1);
            altos.RemoveRange(desde, hasta - desde + 1);
            seleccion = null;
            CambioTamano();
        }

        internal void Seleccionar(Range rango)
        {
            seleccion = rango;
            filaActiva = rango.Fila1;
            columnaActiva = rango.Columna1;
            MostrarFila(filaActiva);
            Repintar();
        }

        internal void AjustarAlto(int fila)
        {
            if (fila < 0 || fila >= filas.Count) return;
            int alto = altoPorDefecto;
            for (int c = 0; c < columnas.Count; c++)
            {
                if (!columnas[c].Visible || columnas[c].Ancho == 0) continue;
                var celda = filas[fila][c];
                if (celda.Texto.Length == 0) continue;
                var fuente = celda.Fuente ?? DefaultFont;
                SizeF medida = celda.Ajustar
                    ? medidor.MeasureString(celda.Texto, fuente, Math.Max(1, columnas[c].Ancho - 4))
                    : medidor.MeasureString(celda.Texto, fuente);
                alto = Math.Max(alto, (int)Math.Ceiling(medida.Height) + 4);
            }
            altos[fila] = alto;
            CambioTamano();
        }

        #endregion

        #region Apariencia

        public bool Locked { get; set; }

        // The last visible column is drawn wide enough to reach the right edge.
        public bool ExtendLastCol
        {
            get { return extenderUltima; }
            set { extenderUltima = value; Repintar(); }
        }
        public bool MultiSelect { get; set; }
        public SelectionModeEnum SelectionMode { get; set; }
        public Image CheckedImage { get; set; }
        public Image UncheckedImage { get; set; }

        public new Font DefaultFont
        {
            get { return fuentePorDefecto ?? Font; }
            set { fuentePorDefecto = value; Repintar(); }
        }

        public short DefaultRowHeight
        {
            get { return altoPorDefecto; }
            set
            {
                altoPorDefecto = value;
                for (int f = 0; f < altos.Count; f++) altos[f] = value;
                CambioTamano();
            }
        }

        public Color GridColor
        {
            get { return colorLineas; }
            set { colorLineas = value; Repintar(); }
        }

        public Color BackColorBkg
        {
            get { return colorFondoVacio; }
            set { colorFondoVacio = value; Repintar(); }
        }

        // While false, changes are kept but the grid is not repainted until it is set back to
        // true or Refresh() is called.
        public bool AutoRedraw
        {
            get { return autoRedraw; }
            set { autoRedraw = value; if (value) CambioTamano(); }
        }

        public override void Refresh()
        {
            AutoScrollMinSize = TamanoTotal();
            base.Refresh();
        }

        internal void Repintar()
        {
            if (autoRedraw) Invalidate();
        }

        internal void CambioTamano()
        {
            if (!autoRedraw) return;
            AutoScrollMinSize = TamanoTotal();
            Invalidate();
        }

        private int AnchoColumna(int c)
        {
            return columnas[c].Visible ? columnas[c].Ancho : 0;
        }

        // The width a column is painted with: AnchoColumna, or for the last visible column of
        // an ExtendLastCol grid, the rest of the window if that is wider.
        private int AnchoPintado(int c)
        {
            int ancho = AnchoColumna(c);
            if (!extenderUltima || ancho <= 0) return ancho;
            int antes = 0;
            for (int k = 0; k < columnas.Count; k++)
            {
                if (k < c) antes += AnchoColumna(k);
                else if (k > c && AnchoColumna(k) > 0) return ancho;
            }
            return Math.Max(ancho, ClientSize.Width - AutoScrollPosition.X - antes);
        }

        private Size TamanoTotal()
        {
            int ancho = 0, alto = 0;
            for (int c = 0; c < columnas.Count; c++) ancho += AnchoColumna(c);
            foreach (int a in altos) alto += a;
            return new Size(ancho, alto);
        }

        private void MostrarFila(int fila)
        {
            if (!autoRedraw || fila < FixedRows || fila >= filas.Count) return;
            int arriba = 0, cabecera = 0;
            for (int f = 0; f < fila; f++) { arriba += altos[f]; if (f < FixedRows) cabecera += altos[f]; }
            int desplazamiento = -AutoScrollPosition.Y;
            AutoScrollMinSize = TamanoTotal();
            if (arriba - cabecera < desplazamiento)
                AutoScrollPosition = new Point(-AutoScrollPosition.X, arriba - cabecera);
            else if (arriba + altos[fila] > desplazamiento + ClientSize.Height)
                AutoScrollPosition = new Point(-AutoScrollPosition.X, arriba + altos[fila] - ClientSize.Height);
        }

        #endregion

        #region Pintado y raton

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(colorFondoVacio);
            int dx = AutoScrollPosition.X, dy = AutoScrollPosition.Y;
            int fijas = Math.Min(FixedRows, filas.Count);
            int altoFijas = 0;
            for (int f = 0; f < fijas; f++) altoFijas += altos[f];

            int y = altoFijas + dy;
            for (int f = fijas; f < filas.Count; f++)
            {
                if (y + altos[f] > altoFijas && y < ClientSize.Height) PintarFila(g, f, y, dx);
                y += altos[f];
            }
            y = 0;
            for (int f = 0; f < fijas; f++) { PintarFila(g, f, y, dx); y += altos[f]; }
        }

        private void PintarFila(Graphics g, int f, int y, int dx)
        {
            int x = dx;
            bool seleccionada = seleccion != null && f >= seleccion.Fila1 && f <= seleccion.Fila2;
            for (int c = 0; c < columnas.Count; c++)
            {
                int ancho = AnchoPintado(c);
                if (ancho <= 0) continue;
                var rect = new Rectangle(x, y, ancho, altos[f]);
                x += ancho;
                if (rect.Right < 0 || rect.Left > ClientSize.Width) continue;
                var celda = filas[f][c];
                bool fija = f < FixedRows || c == 0;
                bool marcada = !fija && (seleccionada && (SelectionMode == SelectionModeEnum.ByRow ||
                               (c >= seleccion.Columna1 && c <= seleccion.Columna2)));
                Color fondo = celda.Fondo ?? (fija ? SystemColors.Control : BackColor);
                Color frente = celda.Frente ?? ForeColor;
                if (marcada) { fondo = SystemColors.Highlight; frente = SystemColors.HighlightText; }
                using (var pincel = new SolidBrush(fondo)) g.FillRectangle(pincel, rect);
                using (var lapiz = new Pen(fija ? SystemColors.ControlDark : colorLineas))
                    g.DrawRectangle(lapiz, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                if (celda.Texto.Length == 0) continue;
                using (var formato = FormatoDe(AlineacionDe(f, c), celda.Ajustar))
                using (var pincel = new SolidBrush(frente))
                {
                    var interior = new RectangleF(rect.X + 2, rect.Y + 1, rect.Width - 4, rect.Height - 2);
                    g.DrawString(celda.Texto, celda.Fuente ?? DefaultFont, pincel, interior, formato);
                }
            }
        }

        private static StringFormat FormatoDe(ContentAlignment alineacion, bool ajustar)
        {
            var formato = new StringFormat();
            int a = (int)alineacion;
            formato.Alignment = (a & 0x111) != 0 ? StringAlignment.Near : (a & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Far;
            formato.LineAlignment = a < 0x10 ? StringAlignment.Near : a < 0x100 ? StringAlignment.Center : StringAlignment.Far;
            if (!ajustar) formato.FormatFlags |= StringFormatFlags.NoWrap;
            formato.Trimming = StringTrimming.None;
            return formato;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (CanFocus) Focus();
            int dx = AutoScrollPosition.X, dy = AutoScrollPosition.Y;
            int fila = -1, y = 0;
            int fijas = Math.Min(FixedRows, filas.Count);
            for (int f = 0; f < fijas && fila < 0; f++) { if (e.Y >= y && e.Y < y + altos[f]) fila = f; y += altos[f]; }
            y += dy;
            for (int f = fijas; f < filas.Count && fila < 0; f++) { if (e.Y >= y && e.Y < y + altos[f]) fila = f; y += altos[f]; }
            int columna = -1, x = dx;
            for (int c = 0; c < columnas.Count && columna < 0; c++) { int a = AnchoPintado(c); if (e.X >= x && e.X < x + a) columna = c; x += a; }
            if (fila < 0 || columna < 0) return;
            filaActiva = fila;
            columnaActiva = columna;
            seleccion = SelectionMode == SelectionModeEnum.ByRow
                ? new Range(this, fila, 1, fila, Math.Max(1, columnas.Count - 1))
                : new Range(this, fila, columna, fila, columna);
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Click?.Invoke(this, e);
        }

        #endregion
    }
}
