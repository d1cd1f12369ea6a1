/*
 * Adds a product to the sale grid of the preview form, or raises the quantity of a line that
 * already holds it, then recomputes the total, its wording in letters and the voucher-limit
 * coloring. ArmaGrillaVenta first enforces that, while a voucher amount is set, every product
 * comes from one company. It then loads the product from Menu3 and, when the WL_RECETA setting is
 * on, checks its recipe ingredients before writing the line. The method shares form state with the
 * rest of the partial class: grid1, empresa, swEmpresas, LocalLLevar, the missing-ingredient array
 * and counter, and the Bs, Ice and Literal labels. ValidaProductoSin is a separate gate that
 * defers to the main form only when online invoicing (ActivaSFE) is active.
 */
using BusinessLogic;
using CommonClass;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace VelleLio
{
    /// <summary>
    /// Clase donde despliega la vista previa de los productos que se van a vender 
    /// por el vendedor correspondiente y ofrece la posibilidad de imprimir 
    /// el ticket correspondiente a la venta realizada.
    /// </summary>
    public partial class MenuVentaVistaPrevia : Form
    {
        /// <summary>
        /// Funcion que hace operaciones secundarias, como totales de la actualizacion
        /// </summary>
        /// <param name="CodigoProducto">Codigo del producto que se agrega a la venta</param>
        public void ArmaGrillaVenta(string CodigoProducto)
        {

            // A non-zero ValorVale means the sale is being paid with a voucher by amount, so every
            // product in the grid must belong to the same company.
            if (Vales.ValorVale != 0)
            {

                // When the grid has no lines past the first row, this product fixes the company
                // that all later products are compared against. Otherwise a company name different
                // from the stored one raises swEmpresas.
                if (this.grid1.Rows > 1)
                {
                    if (this.IFacturacion.CheckNombreEmrpesa(CodigoProducto) != this.empresa)
                        this.swEmpresas = true;
                }
                else
                    this.empresa = this.IFacturacion.CheckNombreEmrpesa(CodigoProducto);

                // Checked outside the comparison above, so a flag still set from elsewhere in the
                // form also blocks the product.
                if (this.swEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // The flag is cleared before returning so the next product is judged on its
                    // own. The early return skips HabilitacionFacturacion and
                    // InsertaProductosAcumulados as well as the grid update.
                    this.swEmpresas = false;
                    return;
                }

            }

            DataTable aDatos;
            // Only the first returned row is read. With no rows the grid and totals are left
            // untouched, but the two calls at the end of the method still run.
            aDatos = Menu3.ConsultaProductos(CodigoProducto);

            if (aDatos.Rows.Count > 0)
            {
                string nNit = aDatos.Rows[0]["NIT"].ToString();
                string Producto;
                string nProducto = aDatos.Rows[0]["ARTICULO"].ToString();
                string Producto2 = nProducto;
                Producto = nProducto;
                string nPrecio = aDatos.Rows[0]["PRECIO"].ToString();
                string PCantidad = aDatos.Rows[0]["CANT_PROMOCION"].ToString();
                string Equivalencia = aDatos.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();
                // A zero equivalence is stored as 1, so column 18 never carries 0.
                if (Convert.ToDouble(Equivalencia) == 0)
                    Equivalencia = "1";
                string EstaLlevar = "";
                // "L" or "P" is passed to BuscaRepetidos and written to column 11 of the line. The
                // same LocalLLevar flag also selects the line color: DodgerBlue for "L", Red for
                // "P".
                if (LocalLLevar)
                {
                    EstaLlevar = "L";
                }
                else
                {
                    EstaLlevar = "P";
                }

                string EspecEstado = "";
                // A return of zero means no matching line exists and a new row is appended. Any
                // other value is used directly as the row index of the line to update.
                int ContadorEspeciales = this.BuscaRepetidos(CodigoProducto, EstaLlevar, EspecEstado, this.comboEspecialnivel0,"");
                // The setting is read as text and converted with Convert.ToBoolean, so a missing
                // or non-boolean value throws here instead of disabling the recipe check.
                bool WL_RECETA = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                if (WL_RECETA)
                {
                    // When rows come back for this product and branch, the product is added
                    // normally. When none come back, the code below looks for missing ingredients
                    // instead.
                    DataTable recetas = this.Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, this.CodSuc);
                    DataTable FALTANTES;
                    if (recetas.Rows.Count > 0)
                    {
                        // A new line's layout: column 1 code, 2 quantity, 3 name (wrapped), 4 unit
                        // price, 5 subtotal, 10 name copy, 11 L/P, 13 NIT, 14 state, 15 special
                        // level, 18 equivalence.
                        if (ContadorEspeciales == 0)
                        {
                            // The new row is the last one, so every write below addresses Rows - 1
                            // after the increment.
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = Producto2;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            // For example, CANT_PROMOCION 3 shows "3.00" here, while columns 4 and
                            // 5 both hold the plain price. So the price covers one block of
                            // promotion units, not a single unit.
                            grid1.Cell(grid1.Rows - 1, 2).Text = (1 * Convert.ToDouble(PCantidad)).ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 3).Text = nProducto;
                            grid1.Cell(grid1.Rows - 1, 4).Text = nPrecio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = nPrecio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nNit;
                            grid1.Cell(grid1.Rows - 1, 14).Text = EspecEstado;
                            grid1.Cell(grid1.Rows - 1, 15).Text = this.comboEspecialnivel0;
                            grid1.Cell(grid1.Rows - 1, 18).Text = Equivalencia;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            // Selecting the first two cells of the new line leaves it highlighted
                            // for the user. Colors and the L/P mark are applied after
                            // ActualizaBotonExtras runs.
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
                                grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 11).Text = "P";

                            }
                        }
                        else
                        {
                            // The current quantity is turned back into blocks and one block is
                            // added. For example, CANT_PROMOCION 2 with "4.00" in column 2 gives 4
                            // / 2 + 1 = 3 blocks.
                            double CantidadAct = (this.TipoDouble(grid1.Cell(ContadorEspeciales, 2).Text) / Convert.ToDouble(PCantidad) + 1);
                            CantidadAct = Convert.ToDouble(CantidadAct);
                            // Continuing the example, column 2 becomes 3 × 2 = "6.00".
                            grid1.Cell(ContadorEspeciales, 2).Text = (CantidadAct * Convert.ToDouble(PCantidad)).ToString("##,##0.00");

                            // The subtotal is price times blocks, so a price of 10 gives "30.00"
                            // in the example. Column 4 is not rewritten, so the shown unit price
                            // stays as first entered while the subtotal uses the current price.
                            double Subtotal = this.TipoDouble(nPrecio) * CantidadAct;
                            grid1.Cell(ContadorEspeciales, 5).Text = Subtotal.ToString("##,##0.00");
                            grid1.Cell(ContadorEspeciales, 13).Text = nNit;
                            grid1.Cell(ContadorEspeciales, 3).Text = nProducto;
                            grid1.Range(ContadorEspeciales, 1, ContadorEspeciales, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(ContadorEspeciales, 3).WrapText = true;
                            grid1.Row(ContadorEspeciales).AutoFit();
                            // The color and L/P mark of an updated line are overwritten with the
                            // current mode, whatever they were before.
                            if (LocalLLevar)
                            {
                                grid1.Cell(ContadorEspeciales, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ContadorEspeciales, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ContadorEspeciales, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ContadorEspeciales, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ContadorEspeciales, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ContadorEspeciales, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(ContadorEspeciales, 1).ForeColor = Color.Red;
                                grid1.Cell(ContadorEspeciales, 2).ForeColor = Color.Red;
                                grid1.Cell(ContadorEspeciales, 3).ForeColor = Color.Red;
                                grid1.Cell(ContadorEspeciales, 4).ForeColor = Color.Red;
                                grid1.Cell(ContadorEspeciales, 5).ForeColor = Color.Red;
                                grid1.Cell(ContadorEspeciales, 11).Text = "P";
                            }
                        }
                    }
                    else
                    {
                        // Reached when the recipe check returned no rows. The list of missing
                        // ingredients is then queried for the same product and branch.
                        FALTANTES = this.Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, this.CodSuc);
                        string atencion = "";
                        // The loop is 1-based: InsumosFaltantes is filled from index 1, and column
                        // 2 of each row is the ingredient name. ContadorInsumosFaltantes ends
                        // equal to the number of rows. With no rows, both the array and the
                        // counter keep their previous values.
                        for (int i = 1; i <= FALTANTES.Rows.Count; i++)
                        {
                            atencion = atencion + "- " + FALTANTES.Rows[i - 1][2].ToString() + "\n";
                            InsumosFaltantes[i] = FALTANTES.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }

                        // Missing ingredients do not stop the sale. The warning is shown only when
                        // WL_SALDOINSUMO is on, and the product is still added further down.
                        if (FALTANTES.Rows.Count > 0)
                        {
                            bool WL_SALDOINSUMO = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (WL_SALDOINSUMO)
                            {
                                 MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + atencion);
                            }
                        }
                        else
                        {
                            // With neither needed nor missing ingredients, the product has no
                            // recipe, so it is not added. The closing calls to
                            // HabilitacionFacturacion and InsertaProductosAcumulados are skipped.
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }

                        // The result is fixed at Yes, so the block below always runs once a
                        // missing-ingredient list exists.
                        DialogResult dialog1 = DialogResult.Yes;

                        if (dialog1 == DialogResult.Yes)
                        {
                            // Marks the sale as containing products whose ingredients were short.
                            // The flag is set here and never cleared in this method.
                            ExisteInsumosFaltantes = true;
                            DataTable receta_sin_condicion = this.Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                            if (ContadorEspeciales == 0)
                            {
                                // Same row layout as the normal recipe path, except that columns
                                // 14 and 15 are not written for lines added with missing
                                // ingredients.
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = Producto2;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = (1 * Convert.ToDouble(PCantidad)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 3).Text = nProducto;
                                grid1.Cell(grid1.Rows - 1, 4).Text = nPrecio;
                                grid1.Cell(grid1.Rows - 1, 5).Text = nPrecio;
                                grid1.Cell(grid1.Rows - 1, 13).Text = nNit;
                                grid1.Cell(grid1.Rows - 1, 18).Text = Equivalencia;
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
                                    grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                                }
                            }
                            else
                            {
                                // Same block arithmetic as the update in the normal recipe path:
                                // existing quantity divided by CANT_PROMOCION, plus one.
                                double CantidadAct = (this.TipoDouble(grid1.Cell(ContadorEspeciales, 2).Text) / Convert.ToDouble(PCantidad) + 1);
                                CantidadAct = Convert.ToDouble(CantidadAct);
                                grid1.Cell(ContadorEspeciales, 2).Text = (CantidadAct * Convert.ToDouble(PCantidad)).ToString("##,##0.00");

                                double Subtotal = this.TipoDouble(nPrecio) * CantidadAct;
                                grid1.Cell(ContadorEspeciales, 5).Text = Subtotal.ToString("##,##0.00");
                                grid1.Cell(ContadorEspeciales, 13).Text = nNit;
                                grid1.Cell(ContadorEspeciales, 3).Text = nProducto;
                                grid1.Range(ContadorEspeciales, 1, ContadorEspeciales, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(ContadorEspeciales, 3).WrapText = true;
                                grid1.Row(ContadorEspeciales).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(ContadorEspeciales, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ContadorEspeciales, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ContadorEspeciales, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ContadorEspeciales, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ContadorEspeciales, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ContadorEspeciales, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(ContadorEspeciales, 1).ForeColor = Color.Red;
                                    grid1.Cell(ContadorEspeciales, 2).ForeColor = Color.Red;
                                    grid1.Cell(ContadorEspeciales, 3).ForeColor = Color.Red;
                                    grid1.Cell(ContadorEspeciales, 4).ForeColor = Color.Red;
                                    grid1.Cell(ContadorEspeciales, 5).ForeColor = Color.Red;
                                    grid1.Cell(ContadorEspeciales, 11).Text = "P";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With WL_RECETA off, no ingredient check is made and the line is always added
                    // or increased.
                    if (ContadorEspeciales == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = Producto2;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = (1 * Convert.ToDouble(PCantidad)).ToString("##,##0.00");
                        grid1.Cell(grid1.Rows - 1, 3).Text = nProducto;
                        grid1.Cell(grid1.Rows - 1, 4).Text = nPrecio;
                        grid1.Cell(grid1.Rows - 1, 5).Text = nPrecio;
                        grid1.Cell(grid1.Rows - 1, 13).Text = nNit;
                        grid1.Cell(grid1.Rows - 1, 14).Text = EspecEstado;
                        grid1.Cell(grid1.Rows - 1, 15).Text = this.comboEspecialnivel0;
                        grid1.Cell(grid1.Rows - 1, 18).Text = Equivalencia;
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
                            grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                        }
                    }
                    else
                    {
                        // For example, with CANT_PROMOCION 1 and "2.00" in column 2, the line
                        // becomes 3 blocks, quantity "3.00", subtotal price × 3.
                        double CantidadAct = (this.TipoDouble(grid1.Cell(ContadorEspeciales, 2).Text) / Convert.ToDouble(PCantidad) + 1);
                        CantidadAct = Convert.ToDouble(CantidadAct);
                        grid1.Cell(ContadorEspeciales, 2).Text = (CantidadAct * Convert.ToDouble(PCantidad)).ToString("##,##0.00");

                        double Subtotal = this.TipoDouble(nPrecio) * CantidadAct;
                        grid1.Cell(ContadorEspeciales, 5).Text = Subtotal.ToString("##,##0.00");
                        grid1.Cell(ContadorEspeciales, 13).Text = nNit;
                        grid1.Cell(ContadorEspeciales, 3).Text = nProducto;
                        grid1.Range(ContadorEspeciales, 1, ContadorEspeciales, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(ContadorEspeciales, 3).WrapText = true;
                        grid1.Row(ContadorEspeciales).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(ContadorEspeciales, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ContadorEspeciales, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ContadorEspeciales, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ContadorEspeciales, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ContadorEspeciales, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ContadorEspeciales, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(ContadorEspeciales, 1).ForeColor = Color.Red;
                            grid1.Cell(ContadorEspeciales, 2).ForeColor = Color.Red;
                            grid1.Cell(ContadorEspeciales, 3).ForeColor = Color.Red;
                            grid1.Cell(ContadorEspeciales, 4).ForeColor = Color.Red;
                            grid1.Cell(ContadorEspeciales, 5).ForeColor = Color.Red;
                            grid1.Cell(ContadorEspeciales, 11).Text = "P";
                        }
                    }
                }
                // The total is rebuilt from every row's column 5 on each call instead of being
                // adjusted by this product alone, so it stays consistent after updates.
                Bs.Text = this.SumaColumna(grid1, 5).ToString("##,##0.00");
                // Column 19 is summed into Ice, although this method never writes that column
                // itself.
                Ice.Text = this.SumaColumna(grid1, 19).ToString("##,##0.00");
                // Commas are stripped from the formatted total before converting it to words,
                // because "##,##0.00" inserts group separators. For example, "1,250.00" is sent as
                // "1250.00".
                this.Literalbs = Numalet.ToCardinal(this.QuitarComas(Bs.Text));
                Literal.Text = this.Literalbs.ToUpper();
                // Red marks a total that exceeds the voucher value. Without a voucher (ValorVale
                // 0), the labels always return to WhiteSmoke.
                if ((this.TipoDouble(Bs.Text) > Vales.ValorVale) & Vales.ValorVale != 0)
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
            // Runs after every path that reaches the end of the method, including the one where
            // the product query returned no rows.
            this.HabilitacionFacturacion();
            this.InsertaProductosAcumulados();
        }

        /// <summary>
        /// Metodo que verifica las reglas de negocio en cuanto a la codificación del producto y servicio del SIN con CUIS vigentes.
        /// </summary>
        /// <param name="pCodigoProducto">Codigo del producto a verificar</param>
        /// <returns>true si el producto es valido o la facturacion en linea no esta activa</returns>
        private bool ValidaProductoSin(string pCodigoProducto)
        {
            bool valida = true;

            // When online invoicing is off, every product code passes.
            if (Principal.ActivaSFE)
            {
                // The decision rests entirely on the main form's own ValidaProductoSin for this
                // code.
                valida = Principal.FPrincipal.ValidaProductoSin(pCodigoProducto);
                return valida;
            }
            return true;
        }
    }
}
