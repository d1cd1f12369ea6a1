/*
 * Adds one unit of a product to the sale grid grid1 by appending a new row or raising the quantity
 * of a matching row, then recomputes the grand total, its spelled-out text and the vale warning
 * colours. ArmaGrillaVenta handles ordinary products; when the WL_RECETA setting is on, it checks
 * and deducts recipe ingredients through Menu3 before touching the grid.
 * ArmaGrillaVentaComboEspecial handles combo components: it tags rows with the parent combo and
 * TipoPedido "1" and does no ingredient handling. Both methods share form state: empresa and
 * swEmpresas for the single-company vale rule, LocalLLevar for the L/P marker and row colour, and
 * one column layout (1 code, 2 quantity, 3 name, 4 unit price, 5 line total, 10 name copy, 11 L/P,
 * 13 NIT). Each ends by calling HabilitacionFacturacion and InsertaProductosAcumulados unless it
 * returned early.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonClass;
using FlexCell;
using BusinessLogic;

namespace VelleLio
{
    public partial class FacturacionMesas : Form
    {
        /// <summary>
        /// Adds one unit of CodigoProducto to grid1 and refreshes the totals. It returns without
        /// changing anything when a vale is active and the product's company differs, when the
        /// stock decrease fails, when no recipe exists, or when the user declines to sell with
        /// missing ingredients. Those returns also skip HabilitacionFacturacion and
        /// InsertaProductosAcumulados. A code the product query does not find leaves the grid and
        /// totals as they were, but the method still reaches those two calls.
        /// </summary>
        public void ArmaGrillaVenta(string CodigoProducto)
        {
                #region Nueva Validación de Productos para vales por monto

                // A nonzero Vales.ValorVale turns on the rule that every product in the grid must
                // belong to one company. With ValorVale at zero, no company is looked up at all.
                if (Vales.ValorVale != 0)
                {
                    // More than one grid row is taken to mean products are already listed, so the
                    // new product's company is compared with the stored empresa. Otherwise this
                    // product's company becomes the reference for later items.
                    if (grid1.Rows > 1)
                    {
                        if (IFacturacionMesas.CheckNombreEmrpesa(CodigoProducto) != empresa)
                            swEmpresas = true;
                    }
                    else empresa = IFacturacionMesas.CheckNombreEmrpesa(CodigoProducto);
                    // swEmpresas is reset before returning so the next product is checked afresh.
                    // The grid, the totals and the stock are left untouched.
                    if (swEmpresas)
                    {
                        MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        swEmpresas = false;
                        return;
                    }
                }
                #endregion


                // Only the first row of the product query is read. NIT, ARTICULO and PRECIO are
                // kept as text, so Precio is written to the grid as returned and parsed again with
                // TipoDouble whenever a line total is multiplied.
                DataTable dt = Menu3.ConsultaProductos(CodigoProducto);
                if (dt.Rows.Count > 0)
                {
                    string NombreArticulo3, NombreArticulo2;


                    string Nit = dt.Rows[0]["NIT"].ToString();
                    NombreArticulo3 = dt.Rows[0]["ARTICULO"].ToString();
                    NombreArticulo2 = NombreArticulo3;
                    string Precio = dt.Rows[0]["PRECIO"].ToString();

                    // Cantidadalmacen is "L" when LocalLLevar is set and "P" otherwise, the same
                    // marker later written to column 11. It is part of the key passed to
                    // BuscaRepetidos.
                    string Cantidadalmacen = "P";
                    if (LocalLLevar == true)
                    {
                        Cantidadalmacen = "L";
                    }
                    else
                    {
                        Cantidadalmacen = "P";
                    }

                    // Ordinary products search with an empty IdProgramacion and TipoPedido. Combo
                    // components pass the parent combo and "1" instead.
                    string IdProgramacion = "";
                    string TipoPedido = "";

                    #region ConsultasInsumos

                    // When cont is nonzero it is used below as the grid row to increment; zero
                    // means a new row is appended, so row 0 is never treated as a product row
                    // here.
                    int cont = BuscaRepetidos(CodigoProducto, Cantidadalmacen, IdProgramacion, TipoPedido);

                    // WL_RECETA decides whether ingredients are checked and deducted.
                    // Convert.ToBoolean throws if the stored setting is not text it accepts, such
                    // as True or False.
                    bool cReceta = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));

                    if (cReceta)
                    {
                        #region seteodeValoresPedidoValidcacion
                        // Each call adds exactly one unit, so ingredient needs are computed for a
                        // quantity of 1.
                        double cantidadpedido = 1;

                        #endregion
                        // A non-empty result for CodSuc leads to the normal branch. An empty
                        // result leads to the missing-ingredient handling in the else branch
                        // below.
                        DataTable dtInsumos = Menu3.ObtieneInsumosNecesarios(cantidadpedido, CodigoProducto, CodSuc);
                        if (dtInsumos.Rows.Count > 0)
                        {

                            // Stock is decreased before the grid changes. A failed decrease
                            // therefore returns with no row added and no total recalculated.
                            bool exitodesc = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(cantidadpedido, CodigoProducto);
                            if (!exitodesc)
                                return;

                            // New line: the row count grows by one and the last row (Rows - 1)
                            // gets quantity 1.00 and a line total equal to the unit price.
                            if (cont == 0)
                            {
                                grid1.Rows = grid1.Rows + 1;

                                grid1.Cell(grid1.Rows - 1, 10).Text = NombreArticulo2;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                                grid1.Cell(grid1.Rows - 1, 3).Text = NombreArticulo3;
                                grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
                                grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                                grid1.Cell(grid1.Rows - 1, 13).Text = Nit;

                                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                                // Columns 1 and 2 of the new row are selected and its height is
                                // auto-fitted to the wrapped name. ActualizaBotonExtras runs only
                                // after the row exists.
                                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                                grid1.Row(grid1.Rows - 1).AutoFit();
                                ActualizaBotonExtras();

                                // LocalLLevar lines get DodgerBlue text and "L" in column 11; all
                                // other lines get red text and "P".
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
                                // Existing line: the quantity is read back from the column 2 text,
                                // raised by one, and the line total is recomputed from the unit
                                // price. For example, "2.00" with price 12.50 gives x = 3 and y =
                                // 37.5, written as "3.00" and "37.50".
                                double x = (TipoDouble(grid1.Cell(cont, 2).Text)) + 1;

                                grid1.Cell(cont, 2).Text = x.ToString("##,##0.00");
                                double y = TipoDouble(Precio) * x;
                                grid1.Cell(cont, 5).Text = y.ToString("##,##0.00");

                                // The name and colours are rewritten on the matched row, so its
                                // colour and column 11 marker follow the current LocalLLevar.
                                grid1.Cell(cont, 3).Text = NombreArticulo3;
                                grid1.Range(cont, 1, cont, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(cont, 3).WrapText = true;
                                grid1.Row(cont).AutoFit();
                                //PINTADO DE FILAS
                                if (LocalLLevar)
                                {
                                    grid1.Cell(cont, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(cont, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(cont, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(cont, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(cont, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(cont, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(cont, 1).ForeColor = Color.Red;
                                    grid1.Cell(cont, 2).ForeColor = Color.Red;
                                    grid1.Cell(cont, 3).ForeColor = Color.Red;
                                    grid1.Cell(cont, 4).ForeColor = Color.Red;
                                    grid1.Cell(cont, 5).ForeColor = Color.Red;
                                    grid1.Cell(cont, 11).Text = "P";
                                }
                            }
                        }
                        else
                        {
                            #region insumosInsuficientes
                            // Missing ingredients are fetched for one unit. Column 2 of each
                            // returned row is the text that is listed and stored.
                            DataTable dtInsumosFaltantes = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                            string listaInsumos = "";
                            // The loop is 1-based: row i-1 is stored in InsumosFaltantes[i], and
                            // ContadorInsumosFaltantes ends equal to the row count. With no rows,
                            // neither value is changed.
                            for (int i = 1; i <= dtInsumosFaltantes.Rows.Count; i += 1)
                            {
                                listaInsumos = listaInsumos + "- " + dtInsumosFaltantes.Rows[i - 1][2].ToString() + "\n";
                                InsumosFaltantes[i] = dtInsumosFaltantes.Rows[i-1][2].ToString();
                                ContadorInsumosFaltantes = i;
                            }
                            // Rows here mean ingredients are short. No rows means the product has
                            // no recipe, and the item is not added.
                            if (dtInsumosFaltantes.Rows.Count > 0)
                            {
                                // The shortage list is shown only when WL_SALDOINSUMO is on. With
                                // it off, the sale goes on without any message.
                                bool cSaldoProducto = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                                if (cSaldoProducto)
                                {
                                    MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + listaInsumos);
                                }
                            }
                            else
                            {
                                MessageBox.Show("La receta para el Producto no existe","Atencion!!");
                                return;
                            }

                            // Verificacion starts as Yes, so the user is asked only when
                            // WL_SALDOINSUMO is on and CajeroVendeDelivery is false; in every
                            // other case the item is added without a prompt. Any answer other than
                            // Yes abandons the item.
                            DialogResult Verificacion = DialogResult.Yes;
                            bool cSaldoProducto2 = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (cSaldoProducto2)
                            {
                                if (!CajeroVendeDelivery)
                                    Verificacion = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", Funciones.BotonesG);
                            }
                            if (Verificacion == DialogResult.Yes)
                            {
                                // ExisteInsumosFaltantes is set here and is not cleared anywhere
                                // in this file.
                                ExisteInsumosFaltantes = true;

                                #region seteodeValoresPedidoValidcacionInsumos
                                cantidadpedido = 1;

                                #endregion
                                // ObtieneInsumosNecesariosSinCondicion is called without CodSuc,
                                // unlike the earlier check, and is followed by the same one-unit
                                // stock decrease.
                                dtInsumos = Menu3.ObtieneInsumosNecesariosSinCondicion(cantidadpedido, CodigoProducto);

                                // As in the stocked branch, a failed decrease returns before the
                                // grid is touched.
                                bool exitodesc = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(cantidadpedido, CodigoProducto);
                                if (!exitodesc)
                                    return;

                                // The grid update here repeats the stocked branch, including the
                                // quantity increment and the L/P colouring.
                                if (cont == 0)
                                {
                                    grid1.Rows = grid1.Rows + 1;

                                    grid1.Cell(grid1.Rows - 1, 10).Text = NombreArticulo2;
                                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                    grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                                    grid1.Cell(grid1.Rows - 1, 3).Text = NombreArticulo3;
                                    grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
                                    grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                                    grid1.Cell(grid1.Rows - 1, 13).Text = Nit;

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
                                    double x = (TipoDouble(grid1.Cell(cont, 2).Text)) + 1;

                                    grid1.Cell(cont, 2).Text = x.ToString("##,##0.00");
                                    double y = TipoDouble(Precio) * x;
                                    grid1.Cell(cont, 5).Text = y.ToString("##,##0.00");

                                    grid1.Cell(cont, 3).Text = NombreArticulo3;
                                    grid1.Range(cont, 1, cont, 2).SelectCells();
                                    ActualizaBotonExtras();
                                    grid1.Cell(cont, 3).WrapText = true;
                                    grid1.Row(cont).AutoFit();
                                    //PINTADO DE FILAS
                                    if (LocalLLevar)
                                    {
                                        grid1.Cell(cont, 1).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(cont, 2).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(cont, 3).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(cont, 4).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(cont, 5).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(cont, 11).Text = "L";
                                    }
                                    else
                                    {
                                        grid1.Cell(cont, 1).ForeColor = Color.Red;
                                        grid1.Cell(cont, 2).ForeColor = Color.Red;
                                        grid1.Cell(cont, 3).ForeColor = Color.Red;
                                        grid1.Cell(cont, 4).ForeColor = Color.Red;
                                        grid1.Cell(cont, 5).ForeColor = Color.Red;
                                        grid1.Cell(cont, 11).Text = "P";
                                    }
                                }

                            }

                            #endregion

                        }

                    }
                    else
                    {
                        // Without WL_RECETA, no stock is checked or deducted; the row is added or
                        // incremented directly.
                        if (cont == 0)
                        {
                            grid1.Rows = grid1.Rows + 1;

                            grid1.Cell(grid1.Rows - 1, 10).Text = NombreArticulo2;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                            grid1.Cell(grid1.Rows - 1, 3).Text = NombreArticulo3;
                            grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = Nit;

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
                            // This is the same increment as above (quantity plus one, total equal
                            // to price times quantity), except that this branch also rewrites
                            // column 1 with the code.
                            double x = (TipoDouble(grid1.Cell(cont, 2).Text)) + 1;

                            grid1.Cell(cont, 2).Text = x.ToString("##,##0.00");
                            double y = TipoDouble(Precio) * x;
                            grid1.Cell(cont, 5).Text = y.ToString("##,##0.00");

                            grid1.Cell(cont, 1).Text = CodigoProducto;
                            grid1.Cell(cont, 3).Text = NombreArticulo3;
                            grid1.Range(cont, 1, cont, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(cont, 3).WrapText = true;
                            grid1.Row(cont).AutoFit();
                            //PINTADO DE FILAS
                            if (LocalLLevar)
                            {
                                grid1.Cell(cont, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(cont, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(cont, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(cont, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(cont, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(cont, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(cont, 1).ForeColor = Color.Red;
                                grid1.Cell(cont, 2).ForeColor = Color.Red;
                                grid1.Cell(cont, 3).ForeColor = Color.Red;
                                grid1.Cell(cont, 4).ForeColor = Color.Red;
                                grid1.Cell(cont, 5).ForeColor = Color.Red;
                                grid1.Cell(cont, 11).Text = "P";
                            }
                        }

                    }

                    #endregion

                    // The grand total is the sum of column 5 over the grid, formatted with
                    // grouping and two decimals. For example, lines of 37.50 and 1,200.00 give
                    // "1,237.50".
                    Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                    // The formatted total goes through QuitarComas before Numalet.ToCardinal. The
                    // spelled-out result is kept in Literalbs and shown in upper case.
                    Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                    Literal.Text = Literalbs.ToUpper();
                    #region Validacion de Texto por Vales
                    // The total and labels turn red only when a vale is active and the total
                    // exceeds it. For example, a total of 150.00 against ValorVale 100 is red and
                    // 80.00 is black; with ValorVale 0 they always stay black. Setting black
                    // explicitly clears an earlier red state.
                    if (TipoDouble(Bs.Text) > Vales.ValorVale)
                    {
                        if (Vales.ValorVale != 0)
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
                    else
                    {
                        Bs.ForeColor = Color.Black;
                        Literal.ForeColor = Color.Black;
                        label1.ForeColor = Color.Black;
                        label2.ForeColor = Color.Black;
                    }
                    #endregion
                }
                // These calls run whenever the method gets past its early returns, including when
                // the product query found nothing.
                HabilitacionFacturacion();
                InsertaProductosAcumulados(); 
        }

        /// <summary>
        /// Adds one unit of a combo component to grid1. It follows ArmaGrillaVenta's vale check,
        /// product lookup, add-or-increment step and totals, but it searches and tags rows with
        /// padreCombo and TipoPedido "1". It does no ingredient checks or stock deduction, and it
        /// marks lines with a coloured background and an italic name instead of coloured text.
        /// </summary>
        public void ArmaGrillaVentaComboEspecial(string CodigoProducto, string padreCombo)
        {
            #region Nueva Validación de Productos para vales por monto

            // This is the same single-company check as in ArmaGrillaVenta and uses the same
            // empresa and swEmpresas. Ordinary products and combo components are therefore
            // compared against one reference company.
            if (Vales.ValorVale != 0)
            {
                if (grid1.Rows > 1)
                {
                    if (IFacturacionMesas.CheckNombreEmrpesa(CodigoProducto) != empresa)
                        swEmpresas = true;
                }
                else empresa = IFacturacionMesas.CheckNombreEmrpesa(CodigoProducto);
                if (swEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    swEmpresas = false;
                    return;
                }
            }
            #endregion


            DataTable dt = Menu3.ConsultaProductos(CodigoProducto);
            if (dt.Rows.Count > 0)
            {
                string NombreArticulo3, NombreArticulo2;


                string Nit = dt.Rows[0]["NIT"].ToString();
                NombreArticulo3 = dt.Rows[0]["ARTICULO"].ToString();
                NombreArticulo2 = NombreArticulo3;
                string Precio = dt.Rows[0]["PRECIO"].ToString();

                string Cantidadalmacen = "P";
                if (LocalLLevar == true)
                {
                    Cantidadalmacen = "L";
                }
                else
                {
                    Cantidadalmacen = "P";
                }

                // padreCombo and "1" are passed to BuscaRepetidos and stored in columns 14 and 15
                // of a new row, so a component row carries its parent combo.
                string IdProgramacion = padreCombo;//trato de recuperar el padre combo
                string TipoPedido = "1";

                #region ConsultasInsumos

                int cont = BuscaRepetidos(CodigoProducto, Cantidadalmacen, IdProgramacion, TipoPedido);

                bool cReceta = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));


                #region combinadodiferencia
                // A cont of zero appends a row; otherwise the matched row is incremented. Neither
                // path touches stock.
                if (cont == 0)
                {
                    grid1.Rows = grid1.Rows + 1;

                    grid1.Cell(grid1.Rows - 1, 10).Text = NombreArticulo2;
                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                    grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                    grid1.Cell(grid1.Rows - 1, 3).Text = NombreArticulo3;
                    grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
                    grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                    grid1.Cell(grid1.Rows - 1, 13).Text = Nit;
                    // Columns 14 and 15 are filled only by this method; ArmaGrillaVenta never
                    // writes them.
                    grid1.Cell(grid1.Rows - 1, 14).Text = IdProgramacion;
                    grid1.Cell(grid1.Rows - 1, 15).Text = TipoPedido;

                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                    grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    grid1.Row(grid1.Rows - 1).AutoFit();
                    ActualizaBotonExtras();

                    // LocalLLevar lines get black text on a DodgerBlue background, and the others
                    // get white text on red. Both kinds get an italic name.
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

                        // The italic font is built from grid1.Font, so it keeps the grid's font
                        // family and size.
                        grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);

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

                        grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                    }
                }
                else
                {
                    // The increment works as in ArmaGrillaVenta. For example, "1.00" with price
                    // 8.00 becomes "2.00" with a line total of "16.00".
                    double x = (TipoDouble(grid1.Cell(cont, 2).Text)) + 1;

                    grid1.Cell(cont, 2).Text = x.ToString("##,##0.00");
                    double y = TipoDouble(Precio) * x;
                    grid1.Cell(cont, 5).Text = y.ToString("##,##0.00");

                    grid1.Cell(cont, 1).Text = CodigoProducto;
                    grid1.Cell(cont, 3).Text = NombreArticulo3;
                    grid1.Range(cont, 1, cont, 2).SelectCells();
                    ActualizaBotonExtras();
                    grid1.Cell(cont, 3).WrapText = true;
                    grid1.Row(cont).AutoFit();
                    //PINTADO DE FILAS
                    if (LocalLLevar)
                    {
                        grid1.Cell(cont, 1).ForeColor = Color.Black;
                        grid1.Cell(cont, 2).ForeColor = Color.Black;
                        grid1.Cell(cont, 3).ForeColor = Color.Black;
                        grid1.Cell(cont, 4).ForeColor = Color.Black;
                        grid1.Cell(cont, 5).ForeColor = Color.Black;



                        // The background colours are reapplied on every increment, so the row
                        // follows the current LocalLLevar, as its column 11 marker does.
                        grid1.Cell(cont, 1).BackColor = Color.DodgerBlue;
                        grid1.Cell(cont, 2).BackColor = Color.DodgerBlue;
                        grid1.Cell(cont, 3).BackColor = Color.DodgerBlue;
                        grid1.Cell(cont, 4).BackColor = Color.DodgerBlue;
                        grid1.Cell(cont, 5).BackColor = Color.DodgerBlue;


                        grid1.Cell(cont, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(cont, 11).Text = "L";
                    }
                    else
                    {
                        grid1.Cell(cont, 1).ForeColor = Color.White;
                        grid1.Cell(cont, 2).ForeColor = Color.White;
                        grid1.Cell(cont, 3).ForeColor = Color.White;
                        grid1.Cell(cont, 4).ForeColor = Color.White;
                        grid1.Cell(cont, 5).ForeColor = Color.White;


                        grid1.Cell(cont, 1).BackColor = Color.Red;
                        grid1.Cell(cont, 2).BackColor = Color.Red;
                        grid1.Cell(cont, 3).BackColor = Color.Red;
                        grid1.Cell(cont, 4).BackColor = Color.Red;
                        grid1.Cell(cont, 5).BackColor = Color.Red;

                        grid1.Cell(cont, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(cont, 11).Text = "P";
                    }
                }
                #endregion


                #endregion

                // The total, the spelled-out amount and the vale colours are recomputed the same
                // way as in ArmaGrillaVenta.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
                #region Validacion de Texto por Vales
                if (TipoDouble(Bs.Text) > Vales.ValorVale)
                {
                    if (Vales.ValorVale != 0)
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
                else
                {
                    Bs.ForeColor = Color.Black;
                    Literal.ForeColor = Color.Black;
                    label1.ForeColor = Color.Black;
                    label2.ForeColor = Color.Black;
                }
                #endregion
            }
            // Reached whether or not the product query found anything; only the company-mismatch
            // return skips these calls.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }

    }
}
