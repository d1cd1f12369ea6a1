// Stand-in for the FlexCell grid control's cell, row, column and range objects
// (FlexCell.Cell, FlexCell.Row, FlexCell.Column, FlexCell.Range). Each one is a view on the
// data the Grid holds.
using System.Drawing;
using System.Globalization;

namespace FlexCell
{
    public class Cell
    {
        private readonly Grid grid;

        internal Cell(Grid grid, int fila, int columna)
        {
            this.grid = grid;
            Row = fila;
            Col = columna;
        }

        public int Row { get; }
        public int Col { get; }

        private Grid.DatosCelda Datos => grid.Celda(Row, Col);

        // A cell outside the grid reads as empty and keeps nothing written to it.
        public string Text
        {
            get { return Datos?.Texto ?? ""; }
            set { var d = Datos; if (d != null) { d.Texto = value ?? ""; grid.Repintar(); } }
        }

        public Color ForeColor
        {
            get { return Datos?.Frente ?? grid.ForeColor; }
            set { var d = Datos; if (d != null) { d.Frente = value; grid.Repintar(); } }
        }

        public Color BackColor
        {
            get { return Datos?.Fondo ?? grid.BackColor; }
            set { var d = Datos; if (d != null) { d.Fondo = value; grid.Repintar(); } }
        }

        public Font Font
        {
            get { return Datos?.Fuente ?? grid.DefaultFont; }
            set { var d = Datos; if (d != null) { d.Fuente = value; grid.Repintar(); } }
        }

        public bool WrapText
        {
            get { return Datos?.Ajustar ?? false; }
            set { var d = Datos; if (d != null) { d.Ajustar = value; grid.Repintar(); } }
        }

        public AlignmentEnum Alignment
        {
            get { return (AlignmentEnum)grid.AlineacionDe(Row, Col); }
            set { var d = Datos; if (d != null) { d.Alineacion = (ContentAlignment)value; grid.Repintar(); } }
        }

        // The numeric value of the text; text that is not a number reads as 0.
        public float SingleValue
        {
            get { float v; return float.TryParse(Text, NumberStyles.Any, CultureInfo.CurrentCulture, out v) ? v : 0f; }
        }

        public double DoubleValue
        {
            get { double v; return double.TryParse(Text, NumberStyles.Any, CultureInfo.CurrentCulture, out v) ? v : 0d; }
        }
    }

    public class Row
    {
        private readonly Grid grid;
        private readonly int fila;

        internal Row(Grid grid, int fila)
        {
            this.grid = grid;
            this.fila = fila;
        }

        // Sets the row height to fit the tallest text of the row.
        public void AutoFit()
        {
            grid.AjustarAlto(fila);
        }

        public void Delete()
        {
            grid.EliminarFilas(fila, fila);
        }
    }

    public class Column
    {
        private readonly Grid grid;
        private readonly int columna;

        internal Column(Grid grid, int columna)
        {
            this.grid = grid;
            this.columna = columna;
        }

        private Grid.DatosColumna Datos => grid.ColumnaDatos(columna);

        public int Width
        {
            get { return Datos?.Ancho ?? 0; }
            set { var d = Datos; if (d != null) { d.Ancho = value < 0 ? 0 : value; grid.CambioTamano(); } }
        }

        public bool Visible
        {
            get { return Datos?.Visible ?? false; }
            set { var d = Datos; if (d != null) { d.Visible = value; grid.CambioTamano(); } }
        }

        public AlignmentEnum Alignment
        {
            get { return (AlignmentEnum)(Datos?.Alineacion ?? grid.AlineacionPorDefecto(0)); }
            set { var d = Datos; if (d != null) { d.Alineacion = (ContentAlignment)value; grid.Repintar(); } }
        }
    }

    public class Range
    {
        private readonly Grid grid;
        internal readonly int Fila1, Columna1, Fila2, Columna2;

        internal Range(Grid grid, int fila1, int columna1, int fila2, int columna2)
        {
            this.grid = grid;
            Fila1 = System.Math.Min(fila1, fila2);
            Fila2 = System.Math.Max(fila1, fila2);
            Columna1 = System.Math.Min(columna1, columna2);
            Columna2 = System.Math.Max(columna1, columna2);
        }

        // Makes this range the selection; its first cell becomes the active cell.
        public void SelectCells()
        {
            grid.Seleccionar(this);
        }

        // Deletes every row the range covers.
        public void DeleteByRow()
        {
            grid.EliminarFilas(Fila1, Fila2);
        }
    }
}
