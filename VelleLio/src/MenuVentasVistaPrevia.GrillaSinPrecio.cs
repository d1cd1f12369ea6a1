/*
 * Adds a product to the sale preview grid as a zero-priced line, then refreshes the total shown in
 * digits and in words. If a matching row already exists, its quantity goes up by one instead of a
 * new row being added. When a voucher amount is set, ArmaGrillaVentaSinPrecio first requires every
 * line to come from the same company. It then looks up the product and, if the WL_RECETA setting
 * is on, checks the product's recipe ingredients before placing it. The same add-or-increment
 * block appears three times (ingredients available, shortage accepted, recipe check off), so a
 * change to the row layout must be made in all three. It reads and writes form state shared with
 * the rest of the partial class, including grid1, empresa, swEmpresas, the missing-ingredient list
 * and the total labels.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonClass;
using BusinessLogic;
using FlexCell;

namespace VelleLio
{
    public partial class MenuVentasVistaPrevia : Form
    {
        /// <summary>
        /// Places one unit of CodigoProducto with price 0.00. codigoPadre and codigoPadre2 are
        /// stored in columns 14 and 16 and are also passed to the duplicate search. The
        /// company-mismatch and missing-recipe returns leave before HabilitacionFacturacion and
        /// InsertaProductosAcumulados run.
        /// </summary>
        public void ArmaGrillaVentaSinPrecio(string CodigoProducto, string codigoPadre, string codigoPadre2)
        {
            // A nonzero voucher amount turns on the single-company rule: the first line fixes
            // empresa and every later product must match it.
            if (Vales.ValorVale != 0)
            {
                // Rows counts row 0 as well, so a value above 1 means at least one product line
                // already sits below it; only then is there a company to compare against.
                if (grid1.Rows > 1)
                {
                    // The company name returned by IFacturacion.CheckNombreEmrpesa is compared as
                    // text, so any difference from empresa sets the rejection flag.
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa)
                        swEmpresas = true;
                }
                else
                {
                    // With no product lines yet, this product's company becomes the reference for
                    // the lines that follow.
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);
                }
                // swEmpresas is a form field, so it is cleared before returning; otherwise the
                // next call would reject a product that does match.
                if (swEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    swEmpresas = false;
                    return;
                }
            }
            // When the lookup returns no rows, the grid and total are left untouched, but the two
            // calls at the end still run.
            DataTable dtp = Menu3.ConsultaProductos(CodigoProducto);
            if (dtp.Rows.Count > 0)
            {
                string codigo;
                string precio;
                string descripcion;
                string nit;
                // Only the first row of the lookup is used, and NIT and ARTICULO are read as text.
                nit = dtp.Rows[0]["NIT"].ToString();
                descripcion = dtp.Rows[0]["ARTICULO"].ToString();
                // Column 10 receives the ARTICULO text, not the product code; the code itself goes
                // into column 1.
                codigo = descripcion;
                // Every line built here carries the text price 0.00 in both the unit price column
                // and the total column.
                precio = "0.00";
                string ladop;
                // LocalLLevar picks the side marker, L when set and P otherwise. The marker is
                // passed to the duplicate search, and LocalLLevar also decides the row colour and
                // the marker written to column 11.
                if (LocalLLevar)
                {
                    ladop = "L";
                }
                else
                {
                    ladop = "P";
                }
                // Lines added through this method always use position value 2, which is stored in
                // column 15 and used in the duplicate search.
                string posicionProd = "2";
                // A result of 0 is treated below as no match and leads to a new row; any other
                // value is taken as the row index to increment.
                int posicionRepetido = BuscaRepetidos(CodigoProducto, ladop, codigoPadre, posicionProd);
                // When the WL_RECETA setting is on, the product is checked against its recipe
                // ingredients for branch CodSuc before being placed; when it is off, the product
                // goes straight in.
                bool WlReceta = (Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig)));
                if (WlReceta)
                {
                    // A nonempty result is taken as enough stock for the recipe; an empty one
                    // sends control to the missing-ingredients path.
                    DataTable ListaInsumosNecesarios = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                    if (ListaInsumosNecesarios.Rows.Count > 0)
                    {
                        // New row: the grid grows by one, and every cell is then written at index
                        // Rows - 1, which is the row just added.
                        if (posicionRepetido == 0)
                        {
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = codigo;
                            // Wrapping is set on the description cell so that the AutoFit call
                            // below can make the row tall enough for a long description.
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                            grid1.Cell(grid1.Rows - 1, 3).Text = descripcion;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                            grid1.Cell(grid1.Rows - 1, 14).Text = codigoPadre;
                            grid1.Cell(grid1.Rows - 1, 15).Text = posicionProd;
                            grid1.Cell(grid1.Rows - 1, 16).Text = codigoPadre2;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();
                            // Local lines are shown in DodgerBlue and the other side in red, both
                            // with italic quantity and description; the matching L or P goes into
                            // column 11.
                            if (LocalLLevar)
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                            }
                        }
                        else
                        {
                            // Existing row: the quantity is read back from the column 2 text and
                            // increased by one, so 2.00 becomes 3 and is written back as 3.00.
                            double cantidadtotal = TipoDouble(grid1.Cell(posicionRepetido, 2).Text) + 1;
                            cantidadtotal = Convert.ToDouble(cantidadtotal);
                            grid1.Cell(posicionRepetido, 2).Text = cantidadtotal.ToString("##,##0.00");
                            // The total is recomputed as the 0.00 price text times the new
                            // quantity, so it stays zero for this line. The unit price and columns
                            // 1, 10 and 14 to 16 keep the values they had.
                            double total = TipoDouble(precio) * cantidadtotal;
                            grid1.Cell(posicionRepetido, 5).Text = total.ToString("##,##0.00");
                            // NIT and description are refreshed from the lookup, and the row is
                            // then reselected, rewrapped and refit in the same way as a new one.
                            grid1.Cell(posicionRepetido, 13).Text = nit;
                            grid1.Cell(posicionRepetido, 3).Text = descripcion;
                            grid1.Range(posicionRepetido, 1, posicionRepetido, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(posicionRepetido, 3).WrapText = true;
                            grid1.Row(posicionRepetido).AutoFit();
                            // Colour and the column 11 marker are rewritten from the current
                            // LocalLLevar value.
                            if (LocalLLevar)
                            {
                                grid1.Cell(posicionRepetido, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(posicionRepetido, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(posicionRepetido, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(posicionRepetido, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(posicionRepetido, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(posicionRepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(posicionRepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(posicionRepetido, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(posicionRepetido, 1).ForeColor = Color.Red;
                                grid1.Cell(posicionRepetido, 2).ForeColor = Color.Red;
                                grid1.Cell(posicionRepetido, 3).ForeColor = Color.Red;
                                grid1.Cell(posicionRepetido, 4).ForeColor = Color.Red;
                                grid1.Cell(posicionRepetido, 5).ForeColor = Color.Red;
                                grid1.Cell(posicionRepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(posicionRepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(posicionRepetido, 11).Text = "P";
                            }
                        }
                    }
                    else
                    {
                        // No ingredients available: the missing ones are fetched, which tells a
                        // stock shortage apart from a product that has no recipe at all.
                        DataTable ListaInsumosFaltantes = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                        string insumos = "";
                        // Builds one dash-prefixed line per missing ingredient and copies each
                        // name (column 2 of the result) into InsumosFaltantes starting at index 1.
                        // For example, two missing ingredients fill entries 1 and 2 and leave the
                        // counter at 2. When nothing is missing, the counter keeps its previous
                        // value.
                        for (int i = 1; i <= ListaInsumosFaltantes.Rows.Count; i++)
                        {
                            insumos = insumos + "- " + ListaInsumosFaltantes.Rows[i - 1][2].ToString() + "\n";
                            InsumosFaltantes[i] = ListaInsumosFaltantes.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }

                        // An empty shortage list means the recipe itself is absent, so the user is
                        // told and the method returns before any row is written or any closing
                        // call runs.
                        if (ListaInsumosFaltantes.Rows.Count > 0)
                        {
                            // The list of short ingredients is shown only when WL_SALDOINSUMO is
                            // on.
                            bool SwConfigBuscarInsumos = (Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig)));
                            if (SwConfigBuscarInsumos)
                            {
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + insumos);

                            }
                        }
                        else
                        {
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }

                        // The answer defaults to Yes, so when WL_SALDOINSUMO is off, or
                        // CajeroVendeDelivery is true, the sale continues without asking.
                        DialogResult RespC;
                        RespC = System.Windows.Forms.DialogResult.Yes;
                        bool SwConfigBuscarInsumos2 = (Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig)));
                        if (SwConfigBuscarInsumos2)
                        {
                            // The button set for the confirmation comes from Funciones.BotonesG,
                            // and only a Yes answer lets the product in.
                            if (CajeroVendeDelivery != true)
                                RespC = MessageBox.Show("Desea Continuar con la Venta",
                                    "Insumos Insuficientes",
                                    Funciones.BotonesG);
                        }


                        // Any answer other than Yes drops the product, but the two calls at the
                        // end still run.
                        if (RespC == DialogResult.Yes)
                        {
                            // Marks the form as holding a line sold with missing ingredients; this
                            // method only ever sets it to true.
                            ExisteInsumosFaltantes = true;
                            DataTable ListaInsumosNecesarios1 = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);


                            // Same add-or-increment logic as the ingredients-available branch
                            // above, so a layout change there must be repeated here.
                            if (posicionRepetido == 0)
                            {
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = codigo;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                                grid1.Cell(grid1.Rows - 1, 3).Text = descripcion;
                                grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                                grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                                grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                grid1.Cell(grid1.Rows - 1, 14).Text = codigoPadre;
                                grid1.Cell(grid1.Rows - 1, 15).Text = posicionProd;
                                grid1.Cell(grid1.Rows - 1, 16).Text = codigoPadre2;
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
                                    grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                                }

                            }
                            else
                            {
                                double cantidadtotal = TipoDouble(grid1.Cell(posicionRepetido, 2).Text) + 1;
                                cantidadtotal = Convert.ToDouble(cantidadtotal);
                                grid1.Cell(posicionRepetido, 2).Text = cantidadtotal.ToString("##,##0.00");
                                double total = TipoDouble(precio) * cantidadtotal;
                                grid1.Cell(posicionRepetido, 5).Text = total.ToString("##,##0.00");
                                grid1.Cell(posicionRepetido, 13).Text = nit;
                                grid1.Cell(posicionRepetido, 3).Text = descripcion;
                                grid1.Range(posicionRepetido, 1, posicionRepetido, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(posicionRepetido, 3).WrapText = true;
                                grid1.Row(posicionRepetido).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(posicionRepetido, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(posicionRepetido, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(posicionRepetido, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(posicionRepetido, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(posicionRepetido, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(posicionRepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(posicionRepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(posicionRepetido, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(posicionRepetido, 1).ForeColor = Color.Red;
                                    grid1.Cell(posicionRepetido, 2).ForeColor = Color.Red;
                                    grid1.Cell(posicionRepetido, 3).ForeColor = Color.Red;
                                    grid1.Cell(posicionRepetido, 4).ForeColor = Color.Red;
                                    grid1.Cell(posicionRepetido, 5).ForeColor = Color.Red;
                                    grid1.Cell(posicionRepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(posicionRepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(posicionRepetido, 11).Text = "P";
                                }
                            }

                        }

                    }

                }
                else
                {
                    // Recipe check disabled: the product is placed directly with the same
                    // add-or-increment logic, which must also be kept in step with the other two
                    // copies.
                    if (posicionRepetido == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = codigo;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                        grid1.Cell(grid1.Rows - 1, 3).Text = descripcion;
                        grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                        grid1.Cell(grid1.Rows - 1, 14).Text = codigoPadre;
                        grid1.Cell(grid1.Rows - 1, 15).Text = posicionProd;
                        grid1.Cell(grid1.Rows - 1, 16).Text = codigoPadre2;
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
                            grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                        }

                    }
                    else
                    {
                        double cantidadtotal = TipoDouble(grid1.Cell(posicionRepetido, 2).Text) + 1;
                        cantidadtotal = Convert.ToDouble(cantidadtotal);
                        grid1.Cell(posicionRepetido, 2).Text = cantidadtotal.ToString("##,##0.00");
                        double total = TipoDouble(precio) * cantidadtotal;
                        grid1.Cell(posicionRepetido, 5).Text = total.ToString("##,##0.00");
                        grid1.Cell(posicionRepetido, 13).Text = nit;
                        grid1.Cell(posicionRepetido, 3).Text = descripcion;
                        grid1.Range(posicionRepetido, 1, posicionRepetido, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(posicionRepetido, 3).WrapText = true;
                        grid1.Row(posicionRepetido).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(posicionRepetido, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(posicionRepetido, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(posicionRepetido, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(posicionRepetido, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(posicionRepetido, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(posicionRepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(posicionRepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(posicionRepetido, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(posicionRepetido, 1).ForeColor = Color.Red;
                            grid1.Cell(posicionRepetido, 2).ForeColor = Color.Red;
                            grid1.Cell(posicionRepetido, 3).ForeColor = Color.Red;
                            grid1.Cell(posicionRepetido, 4).ForeColor = Color.Red;
                            grid1.Cell(posicionRepetido, 5).ForeColor = Color.Red;
                            grid1.Cell(posicionRepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(posicionRepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(posicionRepetido, 11).Text = "P";
                        }
                    }

                }

                // The grand total is the sum of column 5 across the grid, formatted with group
                // separators and two decimals, and it is recomputed on every call rather than
                // adjusted.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                // The formatted total can contain group separators, as in 1,234.00, so it goes
                // through QuitarComas before Numalet.ToCardinal turns it into words, which are
                // shown in upper case.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();


                // The total turns red only when a voucher amount is set and exceeded. With
                // ValorVale 100, a total of 120 turns red and 80 does not; with ValorVale 0 it
                // never does. The non-short-circuit & evaluates both sides, which has no side
                // effect here.
                if ((TipoDouble(Bs.Text) > Vales.ValorVale) & (Vales.ValorVale != 0))
                {
                    Bs.ForeColor = Color.Red;
                    Literal.ForeColor = Color.Red;
                    label1.ForeColor = Color.Red;
                    label2.ForeColor = Color.Red;
                }
                else
                {
                    // Resetting to WhiteSmoke undoes an earlier red highlight once the total is
                    // back within the voucher or no voucher is set.
                    Bs.ForeColor = Color.WhiteSmoke;
                    Literal.ForeColor = Color.WhiteSmoke;
                    label1.ForeColor = Color.WhiteSmoke;
                    label2.ForeColor = Color.WhiteSmoke;
                }
            }
            // Reached on every path without an early return, including an empty product lookup and
            // a declined sale.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();

        }

    }
}
