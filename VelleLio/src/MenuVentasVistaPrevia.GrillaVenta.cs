/*
 * Adds a product, looked up by its code, to the sale grid grid1. Each call either appends a new
 * line or adds one unit to a matching line, then rebuilds the total in Bs and its spelled-out form
 * in Literal. Both methods follow the same path: a same-company check when Vales.ValorVale is set,
 * a lookup through Menu3.ConsultaProductos, and a search for an existing line with BuscaRepetidos.
 * They then write and colour the row, recompute the totals, and finish with
 * HabilitacionFacturacion and InsertaProductosAcumulados. ArmaGrillaVenta can also check recipe
 * ingredients, depending on the WL_RECETA setting. ArmaGrillaVentaComboEspecial tags its lines
 * with a combo parent and auparId "1" and styles them differently. They share the form fields
 * empresa, swEmpresas, InsumosFaltantes, ContadorInsumosFaltantes and ExisteInsumosFaltantes.
 */
#region INCLUDES
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using BusinessLogic;
using Microsoft.PointOfService;

#endregion
namespace VelleLio
{
    public partial class MenuVentasVistaPrevia : Form
    { 

        #region "METODOS"

        //---------------------------------------------------------------------
        public void ArmaGrillaVenta(String CodigoProducto)
        {

            // When Vales.ValorVale is nonzero, every line of the sale must belong to one company.
            // The first product fixes empresa, and each later product is compared against it. A
            // ValorVale of zero skips this check entirely.
            if (Vales.ValorVale != (double)0)
            {
                // grid1.Rows includes the grid's first row, row 0, so a value of 1 means no
                // product line exists yet. In that case this product's company is stored instead
                // of compared.
                if (grid1.Rows > 1)
                {
                    // A mismatch sets the shared swEmpresas flag. A match leaves the flag as it
                    // was, so this code only ever turns it true.
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa)
                        swEmpresas = true;
                }
                else
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);

                if (swEmpresas)
                {
                    // On a mismatch the user is warned and swEmpresas is cleared, so the next call
                    // starts unflagged. The return means nothing is added, and neither
                    // HabilitacionFacturacion nor InsertaProductosAcumulados runs.
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    swEmpresas = false;
                    return;
                }
            }

            // Only the first returned row is read, for NIT, ARTICULO and PRECIO. An unknown code
            // yields no rows, which leaves the grid and totals untouched, but the two calls at the
            // end of the method still run.
            DataTable dt = Menu3.ConsultaProductos(CodigoProducto);
            if (dt.Rows.Count > 0)
            {
                String _NIT;
                String b, a;
                _NIT = dt.Rows[0]["NIT"].ToString();
                b = dt.Rows[0]["ARTICULO"].ToString();
                a = b;
                // The price is kept as the table's text. New rows receive it as-is, and it is
                // parsed with TipoDouble only when a quantity has to be multiplied.
                String c = dt.Rows[0]["PRECIO"].ToString();
                String local = "";
                // local takes the same L or P value that column 11 receives below, and both come
                // from LocalLLevar.
                if (LocalLLevar)
                {
                    local = "L";
                }
                else
                {
                    local = "P";
                }
                // An ordinary product is searched with an empty padreCombo and auparId, the same
                // values written to columns 14 and 15 of a new row.
                String padreCombo = "";
                String auparId = "";
                // n is used as the index of the row to update, and 0 means a new row must be
                // appended.
                int n = BuscaRepetidos(CodigoProducto, local, padreCombo, auparId);
                double CantidadVentaNueva, txt;
                //Productos Compuestos
                Boolean Recetas = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                // The WL_RECETA setting from Principal.ListaConfig decides whether the product's
                // recipe ingredients are checked before it is added.
                if (Recetas)
                {
                    DataTable DtInsumosnecesarios = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);//Verifica las receta del Producto seleccionado
                    // Rows from ObtieneInsumosNecesarios for branch CodSuc let the product be
                    // added directly. An empty result sends control to the missing-ingredient path
                    // in the else branch.
                    if (DtInsumosnecesarios.Rows.Count > 0)
                    {

                        if (n == 0)
                        {
                            // After the row count grows, grid1.Rows - 1 is the new row's index.
                            // Quantity starts at 1.00, and both the unit price in column 4 and the
                            // line total in column 5 get the raw price text, because one unit
                            // costs exactly the price.
                            grid1.Rows = grid1.Rows + 1;
                            // Column 10 keeps a second copy of the article name, column 13 holds
                            // the NIT, and column 1 holds the product code.
                            grid1.Cell(grid1.Rows - 1, 10).Text = a;
                            grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                            grid1.Cell(grid1.Rows - 1, 3).Text = b;
                            grid1.Cell(grid1.Rows - 1, 4).Text = c;
                            grid1.Cell(grid1.Rows - 1, 5).Text = c;
                            grid1.Cell(grid1.Rows - 1, 13).Text = _NIT;
                            grid1.Cell(grid1.Rows - 1, 14).Text = padreCombo;
                            grid1.Cell(grid1.Rows - 1, 15).Text = auparId;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            // Columns 1 and 2 of the row are selected and its height is fitted to
                            // the wrapped name in column 3. ActualizaBotonExtras then runs with
                            // that selection in place.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();
                            // Text colour and column 11 both follow LocalLLevar: DodgerBlue text
                            // with L when true, red text with P otherwise. The line's kind is
                            // therefore both visible and stored.
                            if (LocalLLevar)
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                            }

                        }
                        else
                        {
                            // For an existing line, the quantity in column 2 goes up by one and
                            // the line total is recomputed from the price just read. Example:
                            // quantity 2.00 at price 12.50 becomes 3.00 and 37.50. A total of
                            // 1234.5 is shown as 1,234.50 under the ##,##0.00 format, with
                            // separators following the current culture.
                            CantidadVentaNueva = TipoDouble(grid1.Cell(n, 2).Text) + 1;
                            CantidadVentaNueva = Convert.ToDouble(CantidadVentaNueva);
                            grid1.Cell(n, 2).Text = CantidadVentaNueva.ToString("##,##0.00");
                            txt = (TipoDouble(c) * CantidadVentaNueva);
                            // Column 4 is not rewritten here, so the line total is based on the
                            // freshly read price rather than on the text already in column 4.
                            grid1.Cell(n, 5).Text = txt.ToString("##,##0.00");
                            // Only the NIT and the article name are refreshed. Columns 1, 10, 14
                            // and 15 keep what the row had when it was created.
                            grid1.Cell(n, 13).Text = _NIT;
                            grid1.Cell(n, 3).Text = b;
                            grid1.Range(n, 1, n, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(n, 3).WrapText = true;
                            grid1.Row(n).AutoFit();
                            if (LocalLLevar)
                            {
                                grid1.Cell(n, 1).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(n, 2).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(n, 3).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(n, 4).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(n, 5).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(n, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(n, 1).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(n, 2).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(n, 3).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(n, 4).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(n, 5).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(n, 11).Text = "P";
                            }
                        }
                    }
                    else 
                    {
                        // The third column of each row returned by ObtieneInsumosFaltantes is used
                        // as the missing ingredient's name.
                        DataTable DtInsumosnecesariosFaltantes = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);//Verifica la receta del Producto seleccionado
                        string InsumosFaltantesList = "";
                        // The loop fills the shared InsumosFaltantes starting at index 1 and
                        // leaves ContadorInsumosFaltantes equal to the row count. Example: three
                        // missing items give entries 1 to 3, a counter of 3, and three "- name"
                        // lines in the list text, each ending in a newline. With no rows, neither
                        // field is touched, so values from an earlier call remain.
                        for (int i = 1; i <= DtInsumosnecesariosFaltantes.Rows.Count; i++)
                        {
                            InsumosFaltantesList = InsumosFaltantesList + "- " + DtInsumosnecesariosFaltantes.Rows[i - 1][2].ToString() + "\n";
                            InsumosFaltantes[i] = DtInsumosnecesariosFaltantes.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i; 
                        }

                        // An empty result is read as the product having no recipe at all.
                        if (DtInsumosnecesariosFaltantes.Rows.Count > 0)
                        {

                        }
                        else
                        {
                            // The user is told and the method returns before any grid change and
                            // before HabilitacionFacturacion and InsertaProductosAcumulados.
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }
                        DialogResult resul;
                        // resul is set to Yes, so whenever missing ingredients were found the
                        // product is still added.
                        resul = DialogResult.Yes;
  
                        if (resul == DialogResult.Yes)
                        {

                            // The shared ExisteInsumosFaltantes flag is set to true on this path
                            // and is not cleared anywhere in these methods.
                            ExisteInsumosFaltantes = true; 

                            DataTable DtInsumosnecesarios2 = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);//Verifica las receta del Producto seleccionado
                            if (n == 0)
                            {
                                // This new-row branch writes the same cells as the one above,
                                // except columns 14 and 15.
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = a;
                                grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                                grid1.Cell(grid1.Rows - 1, 3).Text = b;
                                grid1.Cell(grid1.Rows - 1, 4).Text = c;
                                grid1.Cell(grid1.Rows - 1, 5).Text = c;
                                grid1.Cell(grid1.Rows - 1, 13).Text = _NIT;
                                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                                grid1.Row(grid1.Rows - 1).AutoFit();
                                ActualizaBotonExtras();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                                }

                            }
                            else
                            {
                                // Same increment as above: one more unit in column 2 and a line
                                // total recomputed from the current price.
                                CantidadVentaNueva = TipoDouble(grid1.Cell(n, 2).Text) + 1;
                                CantidadVentaNueva = Convert.ToDouble(CantidadVentaNueva);
                                grid1.Cell(n, 2).Text = CantidadVentaNueva.ToString("##,##0.00");
                                txt = (TipoDouble(c) * CantidadVentaNueva);
                                grid1.Cell(n, 5).Text = txt.ToString("##,##0.00");
                                grid1.Cell(n, 13).Text = _NIT;
                                grid1.Cell(n, 3).Text = b;
                                grid1.Range(n, 1, n, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(n, 3).WrapText = true;
                                grid1.Row(n).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(n, 1).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(n, 2).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(n, 3).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(n, 4).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(n, 5).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(n, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(n, 1).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(n, 2).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(n, 3).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(n, 4).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(n, 5).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(n, 11).Text = "P";
                                }
                            }
                        }
                    }
                }
                else 
                {
                    // With WL_RECETA off, ingredients are not consulted. The product is appended
                    // or incremented exactly as in the first recipe branch.
                    if (n == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = a;
                        grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                        grid1.Cell(grid1.Rows - 1, 3).Text = b;
                        grid1.Cell(grid1.Rows - 1, 4).Text = c;
                        grid1.Cell(grid1.Rows - 1, 5).Text = c;
                        grid1.Cell(grid1.Rows - 1, 13).Text = _NIT;
                        grid1.Cell(grid1.Rows - 1, 14).Text = padreCombo;
                        grid1.Cell(grid1.Rows - 1, 15).Text = auparId;
                        grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                        grid1.Row(grid1.Rows - 1).AutoFit();
                        ActualizaBotonExtras();
                        if (LocalLLevar)
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                        }

                    }
                    else
                    {
                        // Example: a line at 1.00 with price 8.00 becomes 2.00 and 16.00. Columns
                        // 1, 10, 14 and 15 are left as they were.
                        CantidadVentaNueva = TipoDouble(grid1.Cell(n, 2).Text) + 1;
                        CantidadVentaNueva = Convert.ToDouble(CantidadVentaNueva);
                        grid1.Cell(n, 2).Text = CantidadVentaNueva.ToString("##,##0.00");
                        txt = (TipoDouble(c) * CantidadVentaNueva);
                        grid1.Cell(n, 5).Text = txt.ToString("##,##0.00");
                        grid1.Cell(n, 13).Text = _NIT;
                        grid1.Cell(n, 3).Text = b;
                        grid1.Range(n, 1, n, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(n, 3).WrapText = true;
                        grid1.Row(n).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(n, 1).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(n, 2).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(n, 3).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(n, 4).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(n, 5).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(n, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(n, 1).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(n, 2).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(n, 3).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(n, 4).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(n, 5).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(n, 11).Text = "P";
                        }
                    }
                }
                
                // The total is rebuilt by summing column 5 over the grid instead of being adjusted
                // by the change, so it matches the line totals after this update.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                // QuitarComas removes the group separators from the displayed total before
                // Numalet.ToCardinal turns the amount into words, which Literal shows in upper
                // case.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = (Literalbs).ToUpper();

                // The total and its labels turn red when a vale amount is set and the sale exceeds
                // it. Example: ValorVale 100 with a total of 120.00 is shown in red. An exact
                // 100.00, or a ValorVale of 0, keeps them WhiteSmoke.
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
            // These calls follow every path that does not return early, including when the product
            // code was not found.
            HabilitacionFacturacion();
            InsertaProductosAcumulados(); 
        }
        /// <summary>
        /// Follows the same path as ArmaGrillaVenta for a line that belongs to a combo. padreCombo
        /// comes from the caller, auparId is fixed at 1, and the product is added or incremented
        /// without any ingredient check.
        /// </summary>
        public void ArmaGrillaVentaComboEspecial(String CodigoProducto, string padreCombo)
        {
            // The vale company check is the same as in ArmaGrillaVenta. A mismatch warns the user,
            // clears swEmpresas, and returns before any grid change.
            if (Vales.ValorVale != (double)0)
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

            DataTable dt = Menu3.ConsultaProductos(CodigoProducto);
            // An unknown code leaves the grid untouched, but HabilitacionFacturacion and
            // InsertaProductosAcumulados still run at the end.
            if (dt.Rows.Count > 0)
            {
                String _NIT;
                String b, a;
                _NIT = dt.Rows[0]["NIT"].ToString();
                b = dt.Rows[0]["ARTICULO"].ToString();
                a = b;
                String c = dt.Rows[0]["PRECIO"].ToString();
                String local = "";
                if (LocalLLevar)
                {
                    local = "L";
                }
                else
                {
                    local = "P";
                }
                // The same padreCombo and auparId are given to BuscaRepetidos and written to
                // columns 14 and 15, so the search keys and the stored row agree.
                String auparId = "1";
                int n = BuscaRepetidos(CodigoProducto, local, padreCombo, auparId);
                double CantidadVentaNueva, txt;
                //Productos Compuestos
                Boolean Recetas = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));                
                // New combo rows start at quantity 1.00, and columns 4 and 5 both hold the raw
                // price text, as for ordinary products.
                if (n == 0)
                {
                    grid1.Rows = grid1.Rows + 1;
                    grid1.Cell(grid1.Rows - 1, 10).Text = a;
                    grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                    grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                    grid1.Cell(grid1.Rows - 1, 3).Text = b;
                    grid1.Cell(grid1.Rows - 1, 4).Text = c;
                    grid1.Cell(grid1.Rows - 1, 5).Text = c;
                    grid1.Cell(grid1.Rows - 1, 13).Text = _NIT;
                    grid1.Cell(grid1.Rows - 1, 14).Text = padreCombo;
                    grid1.Cell(grid1.Rows - 1, 15).Text = auparId;
                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                    grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    grid1.Row(grid1.Rows - 1).AutoFit();
                    ActualizaBotonExtras();
                    // Combo lines are told apart by cell background rather than text colour: black
                    // on DodgerBlue with L, or white on Red with P. The name in column 3 is set in
                    // italics with a font built from grid1.Font.
                    if (LocalLLevar)
                    {
                        grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(grid1.Rows - 1, 1).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 2).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 3).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 4).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 5).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                    }
                    else
                    {
                        grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(grid1.Rows - 1, 1).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 2).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 3).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 4).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 5).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                    }

                }
                else
                {
                    // An existing combo line gains one unit, and its line total becomes the
                    // current price times the new quantity. Example: 1.00 at 5.00 becomes 2.00 and
                    // 10.00.
                    CantidadVentaNueva = TipoDouble(grid1.Cell(n, 2).Text) + 1;
                    CantidadVentaNueva = Convert.ToDouble(CantidadVentaNueva);
                    grid1.Cell(n, 2).Text = CantidadVentaNueva.ToString("##,##0.00");
                    txt = (TipoDouble(c) * CantidadVentaNueva);
                    grid1.Cell(n, 5).Text = txt.ToString("##,##0.00");
                    grid1.Cell(n, 13).Text = _NIT;
                    grid1.Cell(n, 3).Text = b;
                    grid1.Range(n, 1, n, 2).SelectCells();
                    ActualizaBotonExtras();
                    grid1.Cell(n, 3).WrapText = true;
                    grid1.Row(n).AutoFit();
                    // Colours and italics are applied again on every increment, so a matched row
                    // takes the combo styling even if it was first drawn differently.
                    if (LocalLLevar)
                    {
                        grid1.Cell(n, 1).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(n, 2).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(n, 3).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(n, 4).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(n, 5).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(n, 1).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(n, 2).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(n, 3).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(n, 4).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(n, 5).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(n, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(n, 11).Text = "L";
                    }
                    else
                    {
                        grid1.Cell(n, 1).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(n, 2).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(n, 3).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(n, 4).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(n, 5).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(n, 1).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(n, 2).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(n, 3).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(n, 4).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(n, 5).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(n, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(n, 11).Text = "P";
                    }
                }

                // As in ArmaGrillaVenta, the total is the sum of column 5, spelled out in upper
                // case in Literal, and marked red when it exceeds a nonzero Vales.ValorVale.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = (Literalbs).ToUpper();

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
            // The closing calls run for found and unknown codes alike, but not after the
            // company-mismatch return.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }

        #endregion
    }
}
