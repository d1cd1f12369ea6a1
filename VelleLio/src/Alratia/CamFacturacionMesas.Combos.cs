/*
 * Adds a product chosen in a table-sale form to the FlexCell order grid grid1, either as a combo
 * element priced from its product record or as a child item at zero price, then refreshes the
 * total, its amount in words and the limit coloring. Both methods follow the same path: a company
 * check while Vales.ValorVale is nonzero, a product lookup through Menu3.ConsultaProductos, and a
 * BuscaRepetidos search that decides between appending a row and adding a unit to an existing one,
 * followed by HabilitacionFacturacion and InsertaProductosAcumulados. They share form state such
 * as empresa, swEmpresas, LocalLLevar and UsarNombreBoton. They also share the grid's column
 * layout: code in 1, quantity in 2, description in 3, unit price in 4, line amount in 5, the L/P
 * marker in 11, NIT in 13, parent in 14, child marker in 15 and a second parent in 16.
 * ArmaGrillaVentaSinPrecio can also check recipe supplies and decrease their stock before it
 * touches a row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonClass;
using ControlesUsuarioWindows;
using DataAccessLayer;
using FlexCell;
using BusinessLogic;
using iTextSharp.text.pdf;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionMesas : Form
    {
        #region VARIABLES::

        /// <summary>
        /// Adds one unit of a combo element priced from its product record, with child marker "1"
        /// in column 15 and padreCombo as parent in column 14. A row with the same code, L/P type,
        /// parent and marker gets one more unit instead of a new row. So two taps on the same
        /// element under the same parent give one row with quantity 2.00.
        /// </summary>
        public void ArmaGrillaVentaComboEspecial(string CodigoProducto, string padreCombo, string nombreProducto)
        {

            // The company check applies only while ValorVale is nonzero; when it is 0, products
            // from any company can be added.
            if (Vales.ValorVale != 0)
            {
                // With more than one grid row, the product's company must match the one stored in
                // empresa. Otherwise this product's company becomes the reference for later
                // additions.
                if (grid1.Rows > 1)
                {
                    if (IFacturacionMesas.CheckNombreEmrpesa(CodigoProducto) != empresa) swEmpresas = true;
                }
                else
                    empresa = IFacturacionMesas.CheckNombreEmrpesa(CodigoProducto);

                // swEmpresas is reset before returning, so the next call does not inherit the
                // rejection. The early return also skips HabilitacionFacturacion and
                // InsertaProductosAcumulados.
                if (swEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    swEmpresas = false;
                    return;
                }
            }

            // If the lookup returns no rows, the grid and the totals stay as they are, but the two
            // calls at the end of the method still run.
            DataTable DTP = Menu3.ConsultaProductos(CodigoProducto);
            if (DTP.Rows.Count > 0)
            {
                string Nit = DTP.Rows[0]["NIT"].ToString();
                string articulo, union;
                // UsarNombreBoton selects the name passed by the caller instead of the ARTICULO
                // column of the record; the name is trimmed in both cases.
                if (UsarNombreBoton)
                    articulo = nombreProducto.Trim();
                else
                    articulo = DTP.Rows[0]["ARTICULO"].ToString().Trim();
                union = articulo;
                // The price stays as the record's text and goes unchanged into columns 4 and 5 of
                // a new row. It is parsed with TipoDouble only when a repeat needs a new amount.
                string precio = DTP.Rows[0]["PRECIO"].ToString();
                string ptipo = "";
                // The L/P type is part of the repeat key. So the same product added once with
                // LocalLLevar on and once with it off ends up in two separate rows.
                if (LocalLLevar)
                {
                    ptipo = "L";
                }
                else
                {
                    ptipo = "P";
                }
                string pdreNF = padreCombo;
                // Marker "1" goes into column 15 and into the repeat key, which keeps these combo
                // rows apart from the items ArmaGrillaVentaSinPrecio marks with "2".
                const string Elementohijo = "1";

                // The result is used as a grid row index, and 0 means no matching row. The search
                // key is the code, the L/P type, the parent and the child marker.
                int repe = BuscaRepetidos(CodigoProducto, ptipo, pdreNF, Elementohijo);
                bool ValidaReceta = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                if (repe == 0)
                {
                    double Cantidad, Importe;
                    // The grid grows by one row, and every write below targets the new last row,
                    // Rows - 1. Quantity starts at 1.00, so columns 4 and 5 both hold the unit
                    // price.
                    grid1.Rows = grid1.Rows + 1;
                    // Column 10 gets the same trimmed name that column 3 shows.
                    grid1.Cell(grid1.Rows - 1, 10).Text = union.Trim();
                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                    grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                    grid1.Cell(grid1.Rows - 1, 3).Text = articulo.Trim();
                    grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                    grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                    grid1.Cell(grid1.Rows - 1, 13).Text = Nit;
                    grid1.Cell(grid1.Rows - 1, 14).Text = pdreNF;
                    grid1.Cell(grid1.Rows - 1, 15).Text = Elementohijo;
                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                    // The code and quantity cells of the new row are selected before
                    // ActualizaBotonExtras, so that call runs with this row selected.
                    grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    grid1.Row(grid1.Rows - 1).AutoFit();
                    ActualizaBotonExtras();

                    // With LocalLLevar set, the first five cells get black text on DodgerBlue and
                    // column 11 gets "L". Otherwise they get white text on red and "P". The
                    // description is italic in both cases.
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
                        grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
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
                        grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                    }

                }
                else
                {
                    double Cantidad, Importe;
                    // For a repeat, the quantity grows by one and the amount is recomputed from
                    // the record price, not from column 4. For example, quantity 2.00 at price
                    // 15.50 becomes 3.00 and 46.50.
                    Cantidad = TipoDouble(grid1.Cell(repe, 2).Text) + 1;
                    // The format "##,##0.00" adds group separators and two decimals, so 1234.5 is
                    // written as 1,234.50 under a culture that groups with commas.
                    grid1.Cell(repe, 2).Text = Cantidad.ToString("##,##0.00");
                    Importe = TipoDouble(precio) * Cantidad;
                    grid1.Cell(repe, 5).Text = Importe.ToString("##,##0.00");
                    // The code and description are rewritten, while columns 10, 13, 14 and 15 keep
                    // the values they got when the row was created.
                    grid1.Cell(repe, 1).Text = CodigoProducto;
                    grid1.Cell(repe, 3).Text = articulo.Trim();

                    grid1.Range(repe, 1, repe, 2).SelectCells();
                    ActualizaBotonExtras();
                    grid1.Cell(repe, 3).WrapText = true;
                    grid1.Row(repe).AutoFit();
                    // The colors and the L/P marker are applied again with the same scheme as for
                    // a new row.
                    if (LocalLLevar)
                    {
                        grid1.Cell(repe, 1).ForeColor = Color.Black;
                        grid1.Cell(repe, 2).ForeColor = Color.Black;
                        grid1.Cell(repe, 3).ForeColor = Color.Black;
                        grid1.Cell(repe, 4).ForeColor = Color.Black;
                        grid1.Cell(repe, 5).ForeColor = Color.Black;
                        grid1.Cell(repe, 1).BackColor = Color.DodgerBlue;
                        grid1.Cell(repe, 2).BackColor = Color.DodgerBlue;
                        grid1.Cell(repe, 3).BackColor = Color.DodgerBlue;
                        grid1.Cell(repe, 4).BackColor = Color.DodgerBlue;
                        grid1.Cell(repe, 5).BackColor = Color.DodgerBlue;
                        grid1.Cell(repe, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(repe, 11).Text = "L";
                    }
                    else
                    {
                        grid1.Cell(repe, 1).ForeColor = Color.White;
                        grid1.Cell(repe, 2).ForeColor = Color.White;
                        grid1.Cell(repe, 3).ForeColor = Color.White;
                        grid1.Cell(repe, 4).ForeColor = Color.White;
                        grid1.Cell(repe, 5).ForeColor = Color.White;
                        grid1.Cell(repe, 1).BackColor = Color.Red;
                        grid1.Cell(repe, 2).BackColor = Color.Red;
                        grid1.Cell(repe, 3).BackColor = Color.Red;
                        grid1.Cell(repe, 4).BackColor = Color.Red;
                        grid1.Cell(repe, 5).BackColor = Color.Red;
                        grid1.Cell(repe, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(repe, 11).Text = "P";
                    }
                }
                // The total is the sum of column 5 over the whole grid, formatted with two
                // decimals. Its words come from Numalet.ToCardinal after the text passes through
                // QuitarComas.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text.ToString()));
                Literal.Text = Literalbs.ToUpper();
                // The single & evaluates both sides. The total turns red only while a nonzero
                // ValorVale is exceeded: ValorVale 100 with a total of 120.00 gives red, and
                // ValorVale 0 always gives black.
                if (TipoDouble(Bs.Text) > Vales.ValorVale & Vales.ValorVale != 0)
                {
                    Bs.ForeColor = Color.Red;
                    Literal.ForeColor = Color.Red;
                    label1.ForeColor = Color.Red;
                    label2.ForeColor = Color.Red;
                }
                else
                {
                    Bs.ForeColor = Color.Black;
                    Literal.ForeColor = Color.Black;
                    label1.ForeColor = Color.Black;
                    label2.ForeColor = Color.Black;
                }
            }
            // These two calls run on every path that does not return early, including the one
            // where the product lookup was empty.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }
        /// <summary>
        /// Adds one unit of a child item at price 0.00, with marker "2" in column 15, codigoPadre
        /// in column 14 and codigoPadre2 in column 16. When the WL_RECETA setting is on, the item's
        /// recipe supplies are checked and their stock decreased first. The row is added or
        /// incremented only if that decrease reports success. At price 0.00 these rows never change
        /// the total, but the total and its words are still recomputed.
        /// </summary>
        public void ArmaGrillaVentaSinPrecio(string CodigoProducto, string codigoPadre, string codigoPadre2, string nombreProducto)
        {
            

            // This is the same company restriction as in ArmaGrillaVentaComboEspecial, applied
            // only while ValorVale is nonzero.
            if (Vales.ValorVale != 0)
            {
                if (grid1.Rows > 1)
                {
                    if (IFacturacionMesas.CheckNombreEmrpesa(CodigoProducto) != empresa) swEmpresas = true;
                }
                else
                    empresa = IFacturacionMesas.CheckNombreEmrpesa(CodigoProducto);
 
                if (swEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    swEmpresas = false;
                    return;
                }
            }

            DataTable DTP = Menu3.ConsultaProductos(CodigoProducto);
            if (DTP.Rows.Count > 0)
            {
                string Nit = DTP.Rows[0]["NIT"].ToString();
                string articulo, union;
                if (UsarNombreBoton)
                    articulo = nombreProducto.Trim();
                else
                    articulo = DTP.Rows[0]["ARTICULO"].ToString().Trim();
                union = articulo;
                // The price is fixed at zero. New rows show 0.00 in columns 4 and 5, and a repeat
                // computes 0 × quantity, so the amount stays 0.00.
                string precio = "0.00";
                string ptipo = "";
                if (LocalLLevar)
                {
                    ptipo = "L";
                }
                else
                {
                    ptipo = "P";
                }
                string pdreNF = codigoPadre;
                string pdreMod = codigoPadre2;
                const string Elementohijo = "2";

                // The repeat key uses codigoPadre and marker "2" only, not codigoPadre2. A
                // matching row therefore keeps the column 16 value it was created with.
                int repe = BuscaRepetidos(CodigoProducto, ptipo, pdreNF, Elementohijo);
                // WL_RECETA must convert to a boolean. It decides whether supplies are checked at
                // all, or the item goes straight to the grid in the last branch.
                bool ValidaReceta = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                if (ValidaReceta)
                {
                    // If ObtieneInsumosNecesarios returns rows for this product and CodSuc, the
                    // normal path runs. An empty result leads to the missing-supplies branch.
                    DataTable DT = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                    if (DT.Rows.Count > 0)
                    {
                        // Stock is decreased before the grid is touched. If the decrease fails,
                        // the method returns with no row change and skips the total refresh,
                        // HabilitacionFacturacion and InsertaProductosAcumulados.
                        bool resDisminuye = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(1, CodigoProducto);
                        if (!resDisminuye) return;
                        if (repe == 0)
                        {
                            double Cantidad, Importe;
                            // A new row uses the same layout as a combo row, plus codigoPadre2 in
                            // column 16.
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = union.Trim();
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                            grid1.Cell(grid1.Rows - 1, 3).Text = articulo.Trim();
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = Nit;
                            grid1.Cell(grid1.Rows - 1, 14).Text = pdreNF;
                            grid1.Cell(grid1.Rows - 1, 15).Text = Elementohijo;
                            grid1.Cell(grid1.Rows - 1, 16).Text = pdreMod;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();
                            // Here only the text color changes: DodgerBlue with LocalLLevar, red
                            // otherwise. Quantity and description are italic, and column 11 gets
                            // "L" or "P".
                            if (LocalLLevar)
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 2).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 11).Text = "L";

                            }
                            else
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 2).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 11).Text = "P";

                            }

                        }
                        else
                        {
                            double Cantidad, Importe;
                            // In a repeat on the recipe path, the quantity grows by one and the
                            // amount stays 0.00. The code, parents and markers keep their earlier
                            // values.
                            Cantidad = TipoDouble(grid1.Cell(repe, 2).Text) + 1;
                            grid1.Cell(repe, 2).Text = Cantidad.ToString("##,##0.00");
                            Importe = TipoDouble(precio) * Cantidad;
                            grid1.Cell(repe, 5).Text = Importe.ToString("##,##0.00");
                            grid1.Cell(repe, 3).Text = articulo.Trim();
                            grid1.Range(repe, 1, repe, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(repe, 3).WrapText = true;
                            grid1.Row(repe).AutoFit();
                            if (LocalLLevar)
                            {
                                grid1.Cell(repe, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repe, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repe, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repe, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repe, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repe, 2).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(repe, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(repe, 11).Text = "L";

                            }
                            else
                            {
                                grid1.Cell(repe, 1).ForeColor = Color.Red;
                                grid1.Cell(repe, 2).ForeColor = Color.Red;
                                grid1.Cell(repe, 3).ForeColor = Color.Red;
                                grid1.Cell(repe, 4).ForeColor = Color.Red;
                                grid1.Cell(repe, 5).ForeColor = Color.Red;
                                grid1.Cell(repe, 2).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(repe, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(repe, 11).Text = "P";
                            }
                        }
                    }
                    else
                    {
                        // The missing supplies are listed from column index 2 of each returned
                        // row. The list becomes a bulleted text for the message and is also copied
                        // into InsumosFaltantes.
                        var DataTableInsumos = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                        string datos = "";
                        // The loop runs i from 1 to Count and reads row i - 1, so entries are
                        // written from index 1 upward. For example, 3 rows fill entries 1 to 3 and
                        // leave ContadorInsumosFaltantes at 3. With no rows, the counter is not
                        // touched.
                        for (int i = 1; i <= DataTableInsumos.Rows.Count; i++)
                        {
                            datos += "- " + DataTableInsumos.Rows[i - 1][2].ToString().Trim() + "\n";
                            InsumosFaltantes[i] = DataTableInsumos.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }
                        // When missing supplies are listed, the list is shown only if
                        // WL_SALDOINSUMO is on. When none are listed, the product is treated as
                        // having no recipe, and the method returns before any stock or grid
                        // change.
                        if (DataTableInsumos.Rows.Count > 0)
                        {
                            var ValidaSaldo = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if(ValidaSaldo)
                            {
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n"+datos);
                            }
                        }
                        else
                        {
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }
                        // Result starts as Yes. So when WL_SALDOINSUMO is off, or
                        // CajeroVendeDelivery is set, the sale continues without asking.
                        var Result = DialogResult.Yes;
                        var ValidaSaldoConfirmacion = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (ValidaSaldoConfirmacion)
                        {
                            // The question uses CommonClass.Funciones.BotonesG as its buttons, and
                            // only a Yes answer lets the sale continue.
                            if(!CajeroVendeDelivery)
                            Result = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", CommonClass.Funciones.BotonesG);
                        }
                        // Any other answer leaves the grid unchanged but still falls through to
                        // the total refresh and the final calls. The InsumosFaltantes entries
                        // filled above stay set.
                        if (Result == DialogResult.Yes)
                        {
                            // ExisteInsumosFaltantes is set before the stock decrease, so it stays
                            // true even when the decrease fails and the method returns.
                            ExisteInsumosFaltantes = true;
                            DataTable DTInsumos = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                            // As on the path with enough supplies, a failed decrease returns
                            // before the grid changes.
                            bool resDisminuye = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(1, CodigoProducto);
                            if (!resDisminuye) return;

                            // From here the row handling matches the branch with enough supplies:
                            // a new zero-priced row, or one more unit on the matching row.
                            if (repe == 0)
                            {
                                double Cantidad, Importe;
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = union.Trim();
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                                grid1.Cell(grid1.Rows - 1, 3).Text = articulo.Trim();
                                grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                                grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                                grid1.Cell(grid1.Rows - 1, 13).Text = Nit;
                                grid1.Cell(grid1.Rows - 1, 14).Text = pdreNF;
                                grid1.Cell(grid1.Rows - 1, 15).Text = Elementohijo;
                                grid1.Cell(grid1.Rows - 1, 16).Text = pdreMod;
                                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                                grid1.Row(grid1.Rows - 1).AutoFit();
                                ActualizaBotonExtras();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 2).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 11).Text = "L";

                                }
                                else
                                {
                                    grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 2).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 11).Text = "P";

                                }

                            }
                            else
                            {
                                double Cantidad, Importe;
                                Cantidad = TipoDouble(grid1.Cell(repe, 2).Text) + 1;
                                grid1.Cell(repe, 2).Text = Cantidad.ToString("##,##0.00");
                                Importe = TipoDouble(precio) * Cantidad;
                                grid1.Cell(repe, 5).Text = Importe.ToString("##,##0.00");
                                // articulo was trimmed when it was read, so this untrimmed write
                                // stores the same text as the trimmed writes in the other
                                // branches.
                                grid1.Cell(repe, 3).Text = articulo;
                                grid1.Range(repe, 1, repe, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(repe, 3).WrapText = true;
                                grid1.Row(repe).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(repe, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(repe, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(repe, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(repe, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(repe, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(repe, 2).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(repe, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(repe, 11).Text = "L";

                                }
                                else
                                {
                                    grid1.Cell(repe, 1).ForeColor = Color.Red;
                                    grid1.Cell(repe, 2).ForeColor = Color.Red;
                                    grid1.Cell(repe, 3).ForeColor = Color.Red;
                                    grid1.Cell(repe, 4).ForeColor = Color.Red;
                                    grid1.Cell(repe, 5).ForeColor = Color.Red;
                                    grid1.Cell(repe, 2).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(repe, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(repe, 11).Text = "P";

                                }
                            }
                        }
                    }
                   
                }
                else
                {
                    // Without recipe checking, the item is added or incremented directly, with no
                    // supply lookup and no stock change.
                    if (repe == 0)
                    {
                        double Cantidad, Importe;
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = union.Trim();
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                        grid1.Cell(grid1.Rows - 1, 3).Text = articulo.Trim();
                        grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 13).Text = Nit;
                        //Informacion de registros padre 
                        grid1.Cell(grid1.Rows - 1, 14).Text = pdreNF;
                        grid1.Cell(grid1.Rows - 1, 15).Text = Elementohijo;
                        grid1.Cell(grid1.Rows - 1, 16).Text = pdreMod;
                        grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                        grid1.Row(grid1.Rows - 1).AutoFit();
                        ActualizaBotonExtras();
                        if (LocalLLevar)
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 2).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 11).Text = "L";

                        }
                        else
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 11).Text = "P";

                        }
                    
                    }
                    else
                    {
                        double Cantidad, Importe;
                        Cantidad = TipoDouble(grid1.Cell(repe, 2).Text) + 1;
                        grid1.Cell(repe, 2).Text = Cantidad.ToString("##,##0.00");
                        Importe = TipoDouble(precio) * Cantidad;
                        grid1.Cell(repe, 5).Text = Importe.ToString("##,##0.00");
                        // This repeat branch also rewrites the code in column 1. The quantity
                        // grows by one and the amount stays 0.00.
                        grid1.Cell(repe, 1).Text = CodigoProducto;
                        grid1.Cell(repe, 3).Text = articulo.Trim();
                        grid1.Range(repe, 1, repe, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(repe, 3).WrapText = true;
                        grid1.Row(repe).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(repe, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(repe, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(repe, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(repe, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(repe, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(repe, 2).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(repe, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(repe, 11).Text = "L";

                        }
                        else
                        {
                            grid1.Cell(repe, 1).ForeColor = Color.Red;
                            grid1.Cell(repe, 2).ForeColor = Color.Red;
                            grid1.Cell(repe, 3).ForeColor = Color.Red;
                            grid1.Cell(repe, 4).ForeColor = Color.Red;
                            grid1.Cell(repe, 5).ForeColor = Color.Red;
                            grid1.Cell(repe, 2).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(repe, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(repe, 11).Text = "P";

                        }
                    }
                }
                // These rows add 0.00, but the total and its words are still recomputed from
                // column 5, so they stay in step with the grid after every addition.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text.ToString()));
                Literal.Text = Literalbs.ToUpper();
                // This uses the same limit coloring as for combo rows: red only when the total is
                // above a nonzero ValorVale.
                if (TipoDouble(Bs.Text) > Vales.ValorVale & Vales.ValorVale != 0)
                {
                    Bs.ForeColor = Color.Red;
                    Literal.ForeColor = Color.Red;
                    label1.ForeColor = Color.Red;
                    label2.ForeColor = Color.Red;
                }
                else
                {
                    Bs.ForeColor = Color.Black;
                    Literal.ForeColor = Color.Black;
                    label1.ForeColor = Color.Black;
                    label2.ForeColor = Color.Black;
                }
            }
            // Reached on every path except the early returns for a rejected company, a missing
            // recipe or a failed stock decrease.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }
        #endregion
    }
}
