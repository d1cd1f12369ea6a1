/*
 * Adds combo components to the invoice grid grid1 and keeps the shown totals in step with it. Both
 * entry methods run the same gate: a product check, a third-party company check and, while a QR
 * voucher amount is set, a single-company check that shares the form fields _Empresa and
 * _SwEmpresas. They then read the product row and write a grid line with code, quantity, name,
 * price, subtotal, NIT and parent codes, colour it by LocalLLevar, and call
 * RecalculoTotalesFacturacion. The special-combo path merges repeats into an existing line through
 * BuscaRepetidos, while the flavour path always appends a new line.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using BusinessLogic;
namespace VelleLio
{
    public partial class Facturacion : Form
    {
        #region TotalizadorFacturacion
        /// <summary>
        /// Rebuilds the footer from the grid alone, so it must run after every change to column 5
        /// (line subtotal) or column 19; it keeps no running total of its own.
        /// </summary>
        public void RecalculoTotalesFacturacion()
        {
            //Total Moneda Nacional
            Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
            //Total Ice
            Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
            // Bs.Text now carries group separators from the format above, so they are stripped
            // before the amount is turned into words; the words are kept in _Literalbs as well as
            // shown.
            _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text)); //Pasamos a literal
            Literal.Text = _Literalbs.ToUpper();

        }
        #endregion

        private bool validaProductoTerceros(string CodigoProducto)
        {
            return false;
        }

        #region ArmadoGrillaComboEspecial
        /// <summary>
        /// Adds one unit of a component of a special combo under padreCombo, either as a new line
        /// or by raising the quantity of a matching line. Any failed check returns before the grid
        /// is touched and skips the final HabilitacionFacturacion and InsertaProductosAcumulados
        /// calls.
        /// </summary>
        public void ArmaGrillaVentaComboEspecial(string CodigoProducto, string padreCombo)
        {
            if (ValidaProductoSin(CodigoProducto) == false)
                return;
            //Si es de una empresa tercera no permite su venta
            if (_InicioFacturacionControlador.validaProductoTerceros(CodigoProducto) == false)
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // While a QR voucher amount is set, every line must come from one company. The first
            // product, seen when the grid has no line past row 0, fixes _Empresa, and later
            // products are compared against it.
            if (ValesQR.ValorValeQR != 0)
            {
                if (grid1.Rows > 1)
                {
                    if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != _Empresa)
                        _SwEmpresas = true;
                }
                else
                    _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);
                // _SwEmpresas is cleared before returning, so a rejected product does not block
                // the next one. It is not cleared on the path where it stays false.
                if (_SwEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _SwEmpresas = false;
                    return;
                }
            }
            DataTable ProductoSeleccionado = null;
            ProductoSeleccionado = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
            // An empty lookup writes nothing to the grid and does not recompute totals, but the
            // two calls at the end still run.
            if (ProductoSeleccionado.Rows.Count > 0)
            {
                string NitProductoPadre = ProductoSeleccionado.Rows[0]["NIT"].ToString();
                string nompro = ProductoSeleccionado.Rows[0]["ARTICULO"].ToString();
                string nomPro = nompro;
                string Precio = ProductoSeleccionado.Rows[0]["PRECIO"].ToString();
                string LocalLlevar = "";
                // Facturacion.LocalLLevar is read through the class name, so it is static and
                // shared by every form. Its value becomes the "L"/"P" code used both for matching
                // and for column 11.
                if (Facturacion.LocalLLevar == true)
                {
                    LocalLlevar = "L";
                }
                else
                {
                    LocalLlevar = "P";
                }
                string codpadre = padreCombo;
                // Matching includes the L/P code and the parent combo code, so the same product in
                // another mode or another combo starts its own line. A result of 0 is treated as
                // no match.
                int fila = BuscaRepetidos(CodigoProducto, LocalLlevar, codpadre, _ComboEspecialnivel1, "");
                if (fila == 0)
                {

                    // The new line is always the last row, Rows - 1. Columns used are 1 code, 2
                    // quantity, 3 and 10 name, 4 unit price, 5 subtotal, 13 NIT, 14 parent code
                    // and 15 _ComboEspecialnivel1.
                    this.grid1.Rows = this.grid1.Rows + 1;
                    this.grid1.Cell(this.grid1.Rows - 1, 10).Text = nomPro;
                    this.grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                    this.grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                    this.grid1.Cell(this.grid1.Rows - 1, 3).Text = nompro;
                    this.grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
                    // For a new line of quantity 1 the subtotal equals the unit price, so the
                    // database text is copied as is.
                    this.grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                    this.grid1.Cell(grid1.Rows - 1, 13).Text = NitProductoPadre;
                    this.grid1.Cell(grid1.Rows - 1, 14).Text = codpadre;
                    this.grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel1;
                    this.grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                    this.grid1.Range(this.grid1.Rows - 1, 1, this.grid1.Rows - 1, 2).SelectCells();
                    this.grid1.Row(this.grid1.Rows - 1).AutoFit();
                    ActualizaBotonExtras();
                    // Both branches style columns 1 to 5 and write the same L/P code to column 11
                    // that was passed to BuscaRepetidos, so later matches can find this line.
                    if (LocalLLevar == true)
                    {
                        this.grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.Black;
                        this.grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.Black;
                        this.grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.Black;
                        this.grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.Black;
                        this.grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.Black;
                        this.grid1.Cell(grid1.Rows - 1, 1).BackColor = System.Drawing.Color.DodgerBlue;
                        this.grid1.Cell(grid1.Rows - 1, 2).BackColor = System.Drawing.Color.DodgerBlue;
                        this.grid1.Cell(grid1.Rows - 1, 3).BackColor = System.Drawing.Color.DodgerBlue;
                        this.grid1.Cell(grid1.Rows - 1, 4).BackColor = System.Drawing.Color.DodgerBlue;
                        this.grid1.Cell(grid1.Rows - 1, 5).BackColor = System.Drawing.Color.DodgerBlue;
                        // Each call creates a new Font from the grid font rather than sharing one
                        // instance.
                        this.grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        this.grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                    }
                    else
                    {
                        this.grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.White;
                        this.grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.White;
                        this.grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.White;
                        this.grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.White;
                        this.grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.White;
                        this.grid1.Cell(grid1.Rows - 1, 1).BackColor = System.Drawing.Color.Red;
                        this.grid1.Cell(grid1.Rows - 1, 2).BackColor = System.Drawing.Color.Red;
                        this.grid1.Cell(grid1.Rows - 1, 3).BackColor = System.Drawing.Color.Red;
                        this.grid1.Cell(grid1.Rows - 1, 4).BackColor = System.Drawing.Color.Red;
                        this.grid1.Cell(grid1.Rows - 1, 5).BackColor = System.Drawing.Color.Red;
                        this.grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        this.grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                    }
                }
                else
                {
                    double cant;
                    // Adds one to the quantity on the matched row and recomputes that row's
                    // subtotal from the fresh database price, not from column 4. For example,
                    // quantity 2.00 and price 10.50 become 3.00 and 31.50, formatted with the
                    // current culture's separators.
                    cant = TipoDouble(grid1.Cell(fila, 2).Text) + 1;
                    grid1.Cell(fila, 2).Text = cant.ToString("##,##0.00");
                    double subtotalGrid = TipoDouble(Precio) * cant;
                    grid1.Cell(fila, 5).Text = subtotalGrid.ToString("##,##0.00");
                    // Only the NIT and name are rewritten here. Columns 4, 10, 14 and 15 keep the
                    // values from when the line was first added.
                    grid1.Cell(fila, 13).Text = NitProductoPadre;
                    this.grid1.Cell(fila, 3).Text = nompro;
                    this.grid1.Range(fila, 1, fila, 2).SelectCells();
                    ActualizaBotonExtras();
                    this.grid1.Cell(fila, 3).WrapText = true;
                    this.grid1.Row(fila).AutoFit();
                    // Restyling the merged row keeps its colours and column 11 in line with the
                    // current LocalLLevar.
                    if (LocalLLevar == true)
                    {
                        this.grid1.Cell(fila, 1).ForeColor = System.Drawing.Color.Black;
                        this.grid1.Cell(fila, 2).ForeColor = System.Drawing.Color.Black;
                        this.grid1.Cell(fila, 3).ForeColor = System.Drawing.Color.Black;
                        this.grid1.Cell(fila, 4).ForeColor = System.Drawing.Color.Black;
                        this.grid1.Cell(fila, 5).ForeColor = System.Drawing.Color.Black;
                        this.grid1.Cell(fila, 1).BackColor = System.Drawing.Color.DodgerBlue;
                        this.grid1.Cell(fila, 2).BackColor = System.Drawing.Color.DodgerBlue;
                        this.grid1.Cell(fila, 3).BackColor = System.Drawing.Color.DodgerBlue;
                        this.grid1.Cell(fila, 4).BackColor = System.Drawing.Color.DodgerBlue;
                        this.grid1.Cell(fila, 5).BackColor = System.Drawing.Color.DodgerBlue;
                        this.grid1.Cell(fila, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        this.grid1.Cell(fila, 11).Text = "L";
                    }
                    else
                    {
                        this.grid1.Cell(fila, 1).ForeColor = System.Drawing.Color.White;
                        this.grid1.Cell(fila, 2).ForeColor = System.Drawing.Color.White;
                        this.grid1.Cell(fila, 3).ForeColor = System.Drawing.Color.White;
                        this.grid1.Cell(fila, 4).ForeColor = System.Drawing.Color.White;
                        this.grid1.Cell(fila, 5).ForeColor = System.Drawing.Color.White;
                        this.grid1.Cell(fila, 1).BackColor = System.Drawing.Color.Red;
                        this.grid1.Cell(fila, 2).BackColor = System.Drawing.Color.Red;
                        this.grid1.Cell(fila, 3).BackColor = System.Drawing.Color.Red;
                        this.grid1.Cell(fila, 4).BackColor = System.Drawing.Color.Red;
                        this.grid1.Cell(fila, 5).BackColor = System.Drawing.Color.Red;
                        this.grid1.Cell(fila, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        this.grid1.Cell(fila, 11).Text = "P";
                    }
                }
                // Totals are recomputed before the voucher comparison below, because that
                // comparison reads the freshly written Bs.Text.
                RecalculoTotalesFacturacion();
                // Turns the total and its labels red when a QR voucher amount is set and the
                // invoice total is above it. Otherwise, including when no voucher is set, they
                // revert to WhiteSmoke.
                if ((TipoDouble(Bs.Text) > ValesQR.ValorValeQR) && (ValesQR.ValorValeQR != 0))
                {
                    Bs.ForeColor = System.Drawing.Color.Red;
                    Literal.ForeColor = System.Drawing.Color.Red;
                    label1.ForeColor = System.Drawing.Color.Red;
                    label2.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    Bs.ForeColor = System.Drawing.Color.WhiteSmoke;
                    Literal.ForeColor = System.Drawing.Color.WhiteSmoke;
                    label1.ForeColor = System.Drawing.Color.WhiteSmoke;
                    label2.ForeColor = System.Drawing.Color.WhiteSmoke;

                }
            }
            // Runs on every path that passed the checks, including an empty product lookup.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }
        #endregion
        #region ArmadoGrillaComboSabores
        /// <summary>
        /// Adds one flavour line under padreCombo. It never merges with an existing line, so each
        /// call appends a row even for a repeated product.
        /// </summary>
        public void ArmaGrillaVentaComboSabores(string CodigoProducto, string padreCombo)
        {
            if (ValidaProductoSin(CodigoProducto) == false)
                return;
            //Si es de una empresa tercera no permite su venta
            if (_InicioFacturacionControlador.validaProductoTerceros(CodigoProducto) == false)
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Uses the same single-company voucher rule as the special-combo path, with the same
            // shared _Empresa and _SwEmpresas fields.
            if (ValesQR.ValorValeQR != 0)
            {
                if (grid1.Rows > 1)
                {
                    if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != _Empresa)
                        _SwEmpresas = true;
                }
                else
                    _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);
                if (_SwEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _SwEmpresas = false;
                    return;
                }
            }
            DataTable ProductoSeleccionado = null;
            ProductoSeleccionado = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
            if (ProductoSeleccionado.Rows.Count > 0)
            {
                string NitProductoPadre = ProductoSeleccionado.Rows[0]["NIT"].ToString();
                string nompro = ProductoSeleccionado.Rows[0]["ARTICULO"].ToString();
                string nomPro = nompro;
                string Precio = ProductoSeleccionado.Rows[0]["PRECIO"].ToString();
                // The suffix is read before the row is added, so it equals the index the new row
                // will take. For example, padreCombo "C12" with grid1.Rows = 4 gives "C12-3" for
                // row 3, which keeps every flavour line's parent code distinct.
                string codpadre = padreCombo + "-" + (grid1.Rows - 1).ToString();
                // The generated parent code is also shown in lblCodPadre2, where it can be read
                // after this method returns.
                lblCodPadre2.Text = codpadre;
                // Appends without calling BuscaRepetidos and fills the same columns as a new
                // special-combo line, with the row-specific parent code in column 14.
                this.grid1.Rows = this.grid1.Rows + 1;
                this.grid1.Cell(this.grid1.Rows - 1, 10).Text = nomPro;
                this.grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                this.grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                this.grid1.Cell(this.grid1.Rows - 1, 3).Text = nompro;
                this.grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
                this.grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                this.grid1.Cell(grid1.Rows - 1, 13).Text = NitProductoPadre;
                this.grid1.Cell(grid1.Rows - 1, 14).Text = codpadre;
                // Column 15 takes the current _ComboEspecialnivel1 value, the same field the
                // special-combo path writes.
                this.grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel1;
                this.grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                this.grid1.Range(this.grid1.Rows - 1, 1, this.grid1.Rows - 1, 2).SelectCells();
                this.grid1.Row(this.grid1.Rows - 1).AutoFit();
                ActualizaBotonExtras();
                // Colours columns 1 to 5 and writes "L" or "P" to column 11 from LocalLLevar, as
                // for special-combo lines.
                if (LocalLLevar == true)
                {
                    this.grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.Black;
                    this.grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.Black;
                    this.grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.Black;
                    this.grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.Black;
                    this.grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.Black;
                    this.grid1.Cell(grid1.Rows - 1, 1).BackColor = System.Drawing.Color.DodgerBlue;
                    this.grid1.Cell(grid1.Rows - 1, 2).BackColor = System.Drawing.Color.DodgerBlue;
                    this.grid1.Cell(grid1.Rows - 1, 3).BackColor = System.Drawing.Color.DodgerBlue;
                    this.grid1.Cell(grid1.Rows - 1, 4).BackColor = System.Drawing.Color.DodgerBlue;
                    this.grid1.Cell(grid1.Rows - 1, 5).BackColor = System.Drawing.Color.DodgerBlue;
                    this.grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                    this.grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                }
                else
                {
                    this.grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.White;
                    this.grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.White;
                    this.grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.White;
                    this.grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.White;
                    this.grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.White;
                    this.grid1.Cell(grid1.Rows - 1, 1).BackColor = System.Drawing.Color.Red;
                    this.grid1.Cell(grid1.Rows - 1, 2).BackColor = System.Drawing.Color.Red;
                    this.grid1.Cell(grid1.Rows - 1, 3).BackColor = System.Drawing.Color.Red;
                    this.grid1.Cell(grid1.Rows - 1, 4).BackColor = System.Drawing.Color.Red;
                    this.grid1.Cell(grid1.Rows - 1, 5).BackColor = System.Drawing.Color.Red;
                    this.grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                    this.grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                }
                // Totals must be rebuilt before the voucher comparison that follows reads Bs.Text.
                RecalculoTotalesFacturacion();
                // Compares the new total with the QR voucher amount. The over-limit red is shown
                // only when a voucher amount is set.
                if ((TipoDouble(Bs.Text) > ValesQR.ValorValeQR) && (ValesQR.ValorValeQR != 0))
                {
                    Bs.ForeColor = System.Drawing.Color.Red;
                    Literal.ForeColor = System.Drawing.Color.Red;
                    label1.ForeColor = System.Drawing.Color.Red;
                    label2.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    Bs.ForeColor = System.Drawing.Color.WhiteSmoke;
                    Literal.ForeColor = System.Drawing.Color.WhiteSmoke;
                    label1.ForeColor = System.Drawing.Color.WhiteSmoke;
                    label2.ForeColor = System.Drawing.Color.WhiteSmoke;
                }
            }
            // Runs after the checks pass, whether or not the product lookup returned a row.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }
        #endregion




    }
}
