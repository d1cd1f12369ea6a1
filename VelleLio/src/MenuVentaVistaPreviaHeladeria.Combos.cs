/*
 * Adds combo lines to the sale grid `grid1`. Each product code is looked up through
 * `Menu3.ConsultaProductosHeladeria`, and its article, price and NIT are written to a row styled
 * by the `LocalLLevar` flag. `ArmaGrillaVentaComboEspecial` merges with a matching row found by
 * `BuscaRepetidos`, raising its quantity. `ArmaGrillaVentaComboSabores` always appends a row whose
 * parent code carries a row-index suffix. Both methods share the same steps: the company guard
 * when `Vales.ValorVale` is nonzero, the recalculation of the `Bs`, `Ice` and `Literal` totals,
 * and the closing calls to `HabilitacionFacturacion` and `InsertaProductosAcumulados`.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace VelleLio
{
    public partial class MenuVentaVistaPreviaHeladeria : Form
    {
        /// <summary>
        /// Adds one unit of `CodigoProducto` under the combo parent `padreCombo`. An existing row
        /// matching code, letter, parent and `comboEspecialnivel1` is incremented; otherwise a new
        /// row is appended.
        /// </summary>
        public void ArmaGrillaVentaComboEspecial(string CodigoProducto, String padreCombo)
        {
            // The company check runs only while a vale amount is set. With the grid at one row or
            // fewer, the product's company is stored in `empresa`. Later products are compared
            // against it, and a mismatch sets `swEmpresas`.
            if (Vales.ValorVale != 0)
            {
                if (grid1.Rows > 1)
                {
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa)
                        swEmpresas = true;
                }
                else
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);
                if (swEmpresas)
                {
                    // On a company mismatch the method returns before touching the grid, so
                    // neither `HabilitacionFacturacion` nor `InsertaProductosAcumulados` runs for
                    // this call.
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // The flag is cleared here so the next call is judged only by its own product.
                    swEmpresas = false;
                    return;
                }
            }
            DataTable DtVentas = Menu3.ConsultaProductosHeladeria(CodigoProducto);
            // When the lookup returns no rows, the grid and totals stay as they were, but the two
            // calls at the end of the method still run.
            if (DtVentas.Rows.Count > 0)
            {   
                String NIT = DtVentas.Rows[0]["NIT"].ToString();
                String Articulo = DtVentas.Rows[0]["ARTICULO"].ToString();
                String ArticuloComprobante = Articulo;
                String Precio = DtVentas.Rows[0]["PRECIO"].ToString();
                // The letter "L" or "P" is both part of the duplicate match key and the value
                // written to column 11.
                String VariableLocalLLevar = "";
                if (LocalLLevar)
                { VariableLocalLLevar = "L"; }
                else
                { VariableLocalLLevar = "P"; }
                String CodPadreInterno = padreCombo;
                // A result of 0 is treated as "no matching row". The last argument is passed as an
                // empty string.
                int rowBusquedaRepetidos = BuscaRepetidos(CodigoProducto, VariableLocalLLevar, CodPadreInterno, comboEspecialnivel1, "");
                Boolean Receta = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));

                if (rowBusquedaRepetidos == 0)
                {
                    // Grows the grid by one; the new row's index is `Rows - 1`. Columns used: 1
                    // code, 2 quantity, 3 article, 4 unit price, 5 line total, 10 article copy, 11
                    // letter, 13 NIT, 14 parent code, 15 combo level.
                    grid1.Rows = grid1.Rows + 1;
                    grid1.Cell(grid1.Rows - 1, 10).Text = ArticuloComprobante;
                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                    // A fresh row starts at quantity 1, so columns 4 and 5 both hold the raw price
                    // text from the lookup.
                    grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                    grid1.Cell(grid1.Rows - 1, 3).Text = Articulo;
                    grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
                    grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                    grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                    grid1.Cell(grid1.Rows - 1, 14).Text = CodPadreInterno;
                    grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel1;
                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                    // Columns 1–2 of the new row are selected before `ActualizaBotonExtras` is
                    // called.
                    grid1.Range((grid1.Rows - 1), 1, (grid1.Rows - 1), 2).SelectCells();
                    grid1.Row(grid1.Rows - 1).AutoFit();
                    ActualizaBotonExtras();
                    // Columns 1–5 get black on DodgerBlue when `LocalLLevar` is true, and white on
                    // red otherwise. The article is set in italics in both cases.
                    if (LocalLLevar)
                    {
                        grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Black;
                        grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Black;
                        grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Black;
                        grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Black;
                        grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Black;

                        grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.DodgerBlue;

                        grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, System.Drawing.FontStyle.Italic);

                        grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                    }
                    else
                    {
                        grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.White;
                        grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.White;
                        grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.White;
                        grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.White;
                        grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.White;

                        grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.Red;
                        grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.Red;
                        grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.Red;
                        grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.Red;
                        grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.Red;

                        grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, System.Drawing.FontStyle.Italic);

                        grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                    }

                }
                else
                {
                    // Merge path: the shown quantity is parsed and raised by one, e.g. "2.00"
                    // becomes 3. The line total is the looked-up price times that quantity, e.g.
                    // 12.50 × 3 = 37.50, formatted "##,##0.00" so 3750 shows as "3,750.00".
                    Double Cantidad = TipoDouble(grid1.Cell(rowBusquedaRepetidos, 2).Text) + 1;
                    grid1.Cell(rowBusquedaRepetidos, 2).Text = Cantidad.ToString("##,##0.00");
                    Double Total = TipoDouble(Precio) * Cantidad;
                    grid1.Cell(rowBusquedaRepetidos, 5).Text = Total.ToString("##,##0.00");
                    // NIT and article are overwritten with the current lookup values. Column 4
                    // keeps its earlier text, while column 5 is computed from the new price.
                    grid1.Cell(rowBusquedaRepetidos, 13).Text = NIT;
                    grid1.Cell(rowBusquedaRepetidos, 3).Text = Articulo;
                    grid1.Range(rowBusquedaRepetidos, 1, rowBusquedaRepetidos, 2).SelectCells();
                    ActualizaBotonExtras();
                    grid1.Cell(rowBusquedaRepetidos, 3).WrapText = true;
                    grid1.Row(rowBusquedaRepetidos).AutoFit();
                    // The colours are reapplied from the current `LocalLLevar`. This matches the
                    // row's stored letter, because that letter was part of the match.
                    if (LocalLLevar)
                    {
                        grid1.Cell(rowBusquedaRepetidos, 1).ForeColor = Color.Black;
                        grid1.Cell(rowBusquedaRepetidos, 2).ForeColor = Color.Black;
                        grid1.Cell(rowBusquedaRepetidos, 3).ForeColor = Color.Black;
                        grid1.Cell(rowBusquedaRepetidos, 4).ForeColor = Color.Black;
                        grid1.Cell(rowBusquedaRepetidos, 5).ForeColor = Color.Black;

                        grid1.Cell(rowBusquedaRepetidos, 1).BackColor = Color.DodgerBlue;
                        grid1.Cell(rowBusquedaRepetidos, 2).BackColor = Color.DodgerBlue;
                        grid1.Cell(rowBusquedaRepetidos, 3).BackColor = Color.DodgerBlue;
                        grid1.Cell(rowBusquedaRepetidos, 4).BackColor = Color.DodgerBlue;
                        grid1.Cell(rowBusquedaRepetidos, 5).BackColor = Color.DodgerBlue;

                        grid1.Cell(rowBusquedaRepetidos, 3).Font = new System.Drawing.Font(grid1.Font, System.Drawing.FontStyle.Italic);

                        grid1.Cell(rowBusquedaRepetidos, 11).Text = "L";
                    }
                    else
                    {
                        grid1.Cell(rowBusquedaRepetidos, 1).ForeColor = Color.White;
                        grid1.Cell(rowBusquedaRepetidos, 2).ForeColor = Color.White;
                        grid1.Cell(rowBusquedaRepetidos, 3).ForeColor = Color.White;
                        grid1.Cell(rowBusquedaRepetidos, 4).ForeColor = Color.White;
                        grid1.Cell(rowBusquedaRepetidos, 5).ForeColor = Color.White;

                        grid1.Cell(rowBusquedaRepetidos, 1).BackColor = Color.Red;
                        grid1.Cell(rowBusquedaRepetidos, 2).BackColor = Color.Red;
                        grid1.Cell(rowBusquedaRepetidos, 3).BackColor = Color.Red;
                        grid1.Cell(rowBusquedaRepetidos, 4).BackColor = Color.Red;
                        grid1.Cell(rowBusquedaRepetidos, 5).BackColor = Color.Red;

                        grid1.Cell(rowBusquedaRepetidos, 3).Font = new System.Drawing.Font(grid1.Font, System.Drawing.FontStyle.Italic);

                        grid1.Cell(rowBusquedaRepetidos, 11).Text = "P";
                    }
                }
                // The grand total is the sum of column 5 over the grid. `Ice` sums column 19,
                // which neither method here writes.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                // Thousands separators are removed before `Numalet.ToCardinal` turns the total
                // into words. The upper-cased result is shown in `Literal`.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
                // The totals turn red only when a vale is set and the total is strictly above it.
                // With a vale of 50, a total of 55.00 is red, while exactly 50.00 stays
                // WhiteSmoke.
                if (TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0)
                {
                    Bs.ForeColor = Color.Red;
                    Literal.ForeColor = Color.Red;
                    label1.ForeColor = Color.Red;
                    label2.ForeColor = Color.Red;
                }
                else
                {
                    Bs.ForeColor = Color.WhiteSmoke;
                    Literal.ForeColor = Color.WhiteSmoke;
                    label1.ForeColor = Color.WhiteSmoke;
                    label2.ForeColor = Color.WhiteSmoke;
                }
            }
            // These run after every call that passes the company guard, whether or not the product
            // was found.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }

        /// <summary>
        /// Appends a new row for `CodigoProducto` on every call, with no duplicate search.
        /// Identical flavours therefore occupy separate rows, each with its own suffixed parent
        /// code.
        /// </summary>
        public void ArmaGrillaVentaComboSabores(string CodigoProducto, String padreCombo)
        {
            // Same company guard as in `ArmaGrillaVentaComboEspecial`: the first product sets
            // `empresa`, and a mismatch aborts with a warning.
            if (Vales.ValorVale != 0)
            {
                if (grid1.Rows > 1)
                {
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa)
                        swEmpresas = true;
                }
                else
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);
                if (swEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    swEmpresas = false;
                    return;
                }
            }
            DataTable DtVentas = Menu3.ConsultaProductosHeladeria(CodigoProducto);
            if (DtVentas.Rows.Count > 0)
            {
                String NIT = DtVentas.Rows[0]["NIT"].ToString();
                String Articulo = DtVentas.Rows[0]["ARTICULO"].ToString();
                String ArticuloComprobante = Articulo;
                String Precio = DtVentas.Rows[0]["PRECIO"].ToString();
                String VariableLocalLLevar = "";
                if (LocalLLevar)
                { VariableLocalLLevar = "L"; }
                else
                { VariableLocalLLevar = "P"; }
                // The suffix is computed before the row is added, so it is the index of the row
                // just above the new one. With `padreCombo` "C10" and 4 grid rows, the code is
                // "C10-3" and the new row lands at index 4.
                String CodPadreInterno = padreCombo + "-" + (grid1.Rows - 1).ToString();
                // The composed parent code is also shown on `lblCodPadre2`, besides being stored
                // in column 14.
                lblCodPadre2.Text = CodPadreInterno;
                Boolean Receta = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));

                // The row layout matches the new-row path of the other method. Column 15 likewise
                // receives the current `comboEspecialnivel1`.
                grid1.Rows = grid1.Rows + 1;
                grid1.Cell(grid1.Rows - 1, 10).Text = ArticuloComprobante;
                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                grid1.Cell(grid1.Rows - 1, 3).Text = Articulo;
                grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
                grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                grid1.Cell(grid1.Rows - 1, 14).Text = CodPadreInterno;
                grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel1;
                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                grid1.Range((grid1.Rows - 1), 1, (grid1.Rows - 1), 2).SelectCells();
                grid1.Row(grid1.Rows - 1).AutoFit();
                ActualizaBotonExtras();
                // Same colouring rule: black on DodgerBlue when `LocalLLevar` is true, else white
                // on red, with the letter in column 11.
                if (LocalLLevar)
                {
                    grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Black;
                    grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Black;
                    grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Black;
                    grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Black;
                    grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Black;

                    grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.DodgerBlue;
                    grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.DodgerBlue;
                    grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.DodgerBlue;
                    grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.DodgerBlue;
                    grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.DodgerBlue;

                    grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, System.Drawing.FontStyle.Italic);

                    grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                }
                else
                {
                    grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.White;
                    grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.White;
                    grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.White;
                    grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.White;
                    grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.White;

                    grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.Red;
                    grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.Red;
                    grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.Red;
                    grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.Red;
                    grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.Red;

                    grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, System.Drawing.FontStyle.Italic);

                    grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                }
                // The totals, literal and vale warning are recomputed exactly as in
                // `ArmaGrillaVentaComboEspecial`, from the sums of columns 5 and 19.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
                // The red state is set or cleared on each call, so removing the excess later is
                // reflected the next time a row is added.
                if (TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0)
                {
                    Bs.ForeColor = Color.Red;
                    Literal.ForeColor = Color.Red;
                    label1.ForeColor = Color.Red;
                    label2.ForeColor = Color.Red;
                }
                else
                {
                    Bs.ForeColor = Color.WhiteSmoke;
                    Literal.ForeColor = Color.WhiteSmoke;
                    label1.ForeColor = Color.WhiteSmoke;
                    label2.ForeColor = Color.WhiteSmoke;
                }
            }
            // These run for both found and not-found products, but are skipped when the company
            // guard returned early.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }
    }
}
