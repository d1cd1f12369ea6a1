/*
 * Adds a product to the sale grid grid1, or raises the quantity of a matching line, and then
 * refreshes the total in Bs, the ICE total, the spelled-out total and the colours that flag a
 * total above the voucher amount. Both methods use the same cell layout: 1 code, 2 quantity, 3
 * name, 4 unit price, 5 line total, 10 name as read, 11 "L" or "P", 13 NIT, and 14 and 15 for the
 * level values. Both rely on BuscaRepetidos, where zero means "append a new row" and any other
 * value is the row to update. ArmaGrillaVentaExtras also checks that voucher products come from
 * one company and can sell with missing ingredients, then calls InsertaProductosAcumulados.
 * ArmaGrillaVentaDelivery refuses the sale when the recipe check finds no ingredients. After the
 * grid changes, both call HabilitacionFacturacion.
 */
using BusinessLogic;
using CommonClass;
using FlexCell;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;

namespace VelleLio
{
    public partial class MenuVentaVistaPreviaHeladeria : Form
    {
        /// <summary>
        /// Adds one unit of CodigoProducto to the grid. When a voucher amount is set, it first
        /// rejects products from a company other than the one already on the grid. When WL_RECETA
        /// is on, it checks the recipe's ingredients. With missing ingredients it lists them and,
        /// depending on WL_SALDOINSUMO and the cashier flag, asks whether to go on. The last two
        /// calls at the end run after every path except the early returns.
        /// </summary>
        public void ArmaGrillaVentaExtras(string CodigoProducto)
        {
            // A non-zero voucher amount turns on the one-company rule, and the company is taken
            // from the first product added.
            if ((Vales.ValorVale) != 0)
            {
                // grid1.Rows counts row 0 as well, so a value above 1 means there is at least one
                // sale line. At exactly 1 the grid has no lines yet, so this product's company
                // becomes the reference stored in empresa.
                if (grid1.Rows > 1)
                {
                    if (  IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa)
                    {
                        // swEmpresas is a form field, so it is reset just below before the return.
                        // If it were not, a later call would be rejected even for a product from
                        // the matching company.
                        swEmpresas = true;
                    }
                } else
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);
            
                if (swEmpresas == true)
                {
                    // Returning here skips the grid change, the totals, HabilitacionFacturacion
                    // and InsertaProductosAcumulados, so the form stays exactly as it was before
                    // the click.
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    swEmpresas = false;
                    return;
                }
            }
            // If the lookup returns no rows, everything down to the totals is skipped.
            // HabilitacionFacturacion and InsertaProductosAcumulados still run.
            DataTable CodPro = Menu3.ConsultaProductosHeladeria(CodigoProducto);
            if (CodPro.Rows.Count > 0)
            {
                // This method reads the name and price by the column names ARTICULO and PRECIO.
                // The delivery method reads them by position 0 and 1 of the same query.
                string nit = CodPro.Rows[0]["NIT"].ToString();
                string producto, prodOriginal;
                producto = CodPro.Rows[0]["ARTICULO"].ToString();
                prodOriginal = producto;
                string precio = CodPro.Rows[0]["PRECIO"].ToString();

                // The mode ("L" or "P") is part of the match, so the same product sold in both
                // modes takes two separate lines.
                string tipo = "";
                if (LocalLLevar)
                {
                    tipo = "L";
                }
                else
                {
                    tipo = "P";
                }
                // ValorEspecialNivel is always empty here, so matching and column 14 only ever see
                // an empty level value.
                string ValorEspecialNivel = "";

                // Zero means no line matches code, mode, level and comboEspecialnivel0, so a row
                // is appended. Any other result is the row index whose quantity is raised by one.
                int Posicion = BuscaRepetidos(CodigoProducto, tipo, ValorEspecialNivel, comboEspecialnivel0, "");

                // The WL_RECETA config value goes through Convert.ToBoolean, so text that is not a
                // boolean literal throws here before the grid is touched.
                bool SwReceta = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                if (SwReceta == true)
                {
                    // A non-empty result is treated as "ingredients available". An empty result
                    // falls through to the missing-ingredient handling.
                    DataTable InsumosNecesarios = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);

                    if (InsumosNecesarios.Rows.Count > 0)
                    {

                        if (Posicion == 0)
                        {
                            // The new line always goes at the bottom, index Rows - 1 after the
                            // increment, and every cell write below addresses that index.
                            grid1.Rows = grid1.Rows + 1;

                            // Column 10 holds the name as read from the database, separate from
                            // column 3, which is the displayed and wrapped name.
                            grid1.Cell(grid1.Rows - 1, 10).Text = prodOriginal;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                            grid1.Cell(grid1.Rows - 1, 3).Text = producto;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                            grid1.Cell(grid1.Rows - 1, 14).Text = ValorEspecialNivel;
                            // Column 15 gets comboEspecialnivel1 here, while the repeat search
                            // above compared against comboEspecialnivel0. The other branches of
                            // this file write comboEspecialnivel0 to this column.
                            grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel1;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            // Selecting the code and quantity cells of the line just written comes
                            // before ActualizaBotonExtras, so that method sees the new line as the
                            // current selection.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();

                            // Column 11 stores the same mode letter as tipo, and the text colour
                            // shows it: DodgerBlue for "L", Red for "P".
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
                            double Cantidad;
                            // The quantity cell is parsed back from text and raised by one. For
                            // example, 1 becomes 2 and is written as 2.00 with the culture's
                            // separators.
                            Cantidad = TipoDouble(grid1.Cell(Posicion, 2).Text) + 1;
                            grid1.Cell(Posicion, 2).Text = Cantidad.ToString("##,##0.00");
                            double Total;
                            // The line total comes from the database price, not from column 4. For
                            // example, a price of 12.50 and a quantity of 2 give 25.00 in column
                            // 5.
                            Total = TipoDouble(precio) * Cantidad;
                            grid1.Cell(Posicion, 5).Text = Total.ToString("##,##0.00");
                            // On an update, only the quantity, the total, the NIT and the name are
                            // rewritten. Columns 4, 10, 14 and 15 keep the values from when the
                            // line was created.
                            grid1.Cell(Posicion, 13).Text = nit;
                            grid1.Cell(Posicion, 3).Text = producto;
                            grid1.Range(Posicion, 1, Posicion, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(Posicion, 3).WrapText = true;
                            grid1.Row(Posicion).AutoFit();

                            if (LocalLLevar)
                            {
                                grid1.Cell(Posicion, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Posicion, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Posicion, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Posicion, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Posicion, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Posicion, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(Posicion, 1).ForeColor = Color.Red;
                                grid1.Cell(Posicion, 2).ForeColor = Color.Red;
                                grid1.Cell(Posicion, 3).ForeColor = Color.Red;
                                grid1.Cell(Posicion, 4).ForeColor = Color.Red;
                                grid1.Cell(Posicion, 5).ForeColor = Color.Red;
                                grid1.Cell(Posicion, 11).Text = "P";
                            }
                        }
                    }
                    else
                    {
                        // The missing-ingredient query tells apart two cases: a recipe with
                        // shortages (rows) and no recipe at all (no rows).
                        DataTable InsumosFaltantesDt = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                        string mensaje = "";
                        // The loop is 1-based, so row i - 1 of the table goes to slot i of
                        // InsumosFaltantes, and slot 0 is never written.
                        for (int i = 1; i <= InsumosFaltantesDt.Rows.Count; i++)
                        {
                            mensaje = mensaje + "- " + InsumosFaltantesDt.Rows[i - 1][2] + "\n";
                            InsumosFaltantes[i] = InsumosFaltantesDt.Rows[i - 1][2].ToString();
                            // After the loop, ContadorInsumosFaltantes equals the number of
                            // missing ingredients. When the table is empty it keeps its previous
                            // value.
                            ContadorInsumosFaltantes = i;
                        }

                        // The shortage list is shown only when WL_SALDOINSUMO is true. Otherwise
                        // the sale goes on silently with the Yes default set below.
                        if (InsumosFaltantesDt.Rows.Count > 0)
                        {
                            bool b = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (b == true)
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + mensaje);
                        }
                        else
                        {
                            // With no ingredient rows and no shortage rows, the product has no
                            // recipe. Returning skips the totals, HabilitacionFacturacion and
                            // InsertaProductosAcumulados.
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }

                        // Yes is the default, so without WL_SALDOINSUMO, or when
                        // CajeroVendeDelivery is true, the sale goes ahead without asking.
                        DialogResult a = DialogResult.Yes;
                        bool b1 = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (b1 == true)
                        {
                            // Funciones.BotonesG supplies the buttons, and only a Yes answer lets
                            // the line be added.
                            if (CajeroVendeDelivery == false) a = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", Funciones.BotonesG);
                        }

                        // Any answer other than Yes adds no line, but the totals,
                        // HabilitacionFacturacion and InsertaProductosAcumulados still run below.
                        if (a == DialogResult.Yes)
                        {
                            // Nothing in this method sets ExisteInsumosFaltantes back to false, so
                            // once set it stays true for later products.
                            ExisteInsumosFaltantes = true;
                            DataTable InsumosNecesariosSinCondicion = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);

                            if (Posicion == 0)
                            {
                                // This append writes the same cells as the other branches except
                                // columns 14 and 15, which stay empty on a line sold with missing
                                // ingredients.
                                grid1.Rows = grid1.Rows + 1;

                                grid1.Cell(grid1.Rows - 1, 10).Text = prodOriginal;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                                grid1.Cell(grid1.Rows - 1, 3).Text = producto;
                                grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                                grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                                grid1.Cell(grid1.Rows - 1, 13).Text = nit;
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
                                // Same update as the available-ingredients case: the quantity goes
                                // up by one and the total is recomputed from the database price.
                                double Cantidad;
                                Cantidad = TipoDouble(grid1.Cell(Posicion, 2).Text) + 1;
                                grid1.Cell(Posicion, 2).Text = Cantidad.ToString("##,##0.00");
                                double Total;
                                Total = TipoDouble(precio) * Cantidad;
                                grid1.Cell(Posicion, 5).Text = Total.ToString("##,##0.00");
                                grid1.Cell(Posicion, 13).Text = nit;
                                grid1.Cell(Posicion, 3).Text = producto;
                                grid1.Range(Posicion, 1, Posicion, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(Posicion, 3).WrapText = true;
                                grid1.Row(Posicion).AutoFit();

                                if (LocalLLevar)
                                {
                                    grid1.Cell(Posicion, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(Posicion, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(Posicion, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(Posicion, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(Posicion, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(Posicion, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(Posicion, 1).ForeColor = Color.Red;
                                    grid1.Cell(Posicion, 2).ForeColor = Color.Red;
                                    grid1.Cell(Posicion, 3).ForeColor = Color.Red;
                                    grid1.Cell(Posicion, 4).ForeColor = Color.Red;
                                    grid1.Cell(Posicion, 5).ForeColor = Color.Red;
                                    grid1.Cell(Posicion, 11).Text = "P";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With WL_RECETA off, no ingredients are checked, and the line is appended or
                    // updated exactly as in the available-ingredients case.
                    if (Posicion == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = prodOriginal;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                        grid1.Cell(grid1.Rows - 1, 3).Text = producto;
                        grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                        grid1.Cell(grid1.Rows - 1, 14).Text = ValorEspecialNivel;
                        grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel1;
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
                        // Raises the matched line's quantity by one and recomputes its total. For
                        // example, 3.00 at a price of 10 becomes 4.00 and 40.00.
                        double Cantidad;
                        Cantidad = TipoDouble(grid1.Cell(Posicion, 2).Text) + 1;
                        grid1.Cell(Posicion, 2).Text = Cantidad.ToString("##,##0.00");
                        double Total;
                        Total = TipoDouble(precio) * Cantidad;
                        grid1.Cell(Posicion, 5).Text = Total.ToString("##,##0.00");
                        grid1.Cell(Posicion, 13).Text = nit;
                        grid1.Cell(Posicion, 3).Text = producto;
                        grid1.Range(Posicion, 1, Posicion, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(Posicion, 3).WrapText = true;
                        grid1.Row(Posicion).AutoFit();

                        if (LocalLLevar)
                        {
                            grid1.Cell(Posicion, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Posicion, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Posicion, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Posicion, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Posicion, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Posicion, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(Posicion, 1).ForeColor = Color.Red;
                            grid1.Cell(Posicion, 2).ForeColor = Color.Red;
                            grid1.Cell(Posicion, 3).ForeColor = Color.Red;
                            grid1.Cell(Posicion, 4).ForeColor = Color.Red;
                            grid1.Cell(Posicion, 5).ForeColor = Color.Red;
                            grid1.Cell(Posicion, 11).Text = "P";
                        }
                    }
                }

                // Bs is the sum of column 5 over the grid, so it reflects every line, not just the
                // one changed here.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                // Ice sums column 19, which no line built in this file writes.
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                // The formatted total may contain group separators, as in 1,250.00 for 1250, so it
                // goes through QuitarComas before Numalet.ToCardinal spells it out. The result is
                // shown in upper case.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();

                // The total is flagged red only when a voucher amount is set and the total is
                // above it. For example, a voucher of 50 with a total of 62.50 turns red, a total
                // of 50.00 stays WhiteSmoke, and a voucher of 0 never turns anything red.
                if (TipoDouble(Bs.Text) > (Vales.ValorVale) && (Vales.ValorVale) != 0)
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
            // These run even when the product lookup found nothing or the user declined, so their
            // state is refreshed after every call that did not return early.
            HabilitacionFacturacion();
            // InsertaProductosAcumulados is called only from this method, not from
            // ArmaGrillaVentaDelivery.
            InsertaProductosAcumulados();
        }

        /// <summary>
        /// Adds one unit of CodigoProducto to the grid without the voucher company check. When
        /// WL_RECETA is on and the ingredient query is empty, it only shows a warning and adds
        /// nothing. This method never calls InsertaProductosAcumulados.
        /// </summary>
        public void ArmaGrillaVentaDelivery(string CodigoProducto)
        {
            // The WL_RECETA config value is parsed with Convert.ToBoolean here as well, so
            // non-boolean text throws before any lookup.
            bool SwReceta = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
            if (SwReceta == true)
            {
                // The product is looked up only after the ingredient check passes. An empty
                // ingredient result leads to the upper-case warning and nothing else, not even
                // HabilitacionFacturacion.
                DataTable InsumosNecesarios = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);

                if (InsumosNecesarios.Rows.Count > 0)
                {
                    // If the product lookup is empty, the grid and totals are left alone, but
                    // HabilitacionFacturacion still runs.
                    DataTable CodPro = Menu3.ConsultaProductosHeladeria(CodigoProducto);
                    if (CodPro.Rows.Count > 0)
                    {
                        string nit = CodPro.Rows[0]["NIT"].ToString();
                        string producto, prodOriginal;
                        // The name and price are read by position 0 and 1, unlike the named
                        // columns used in ArmaGrillaVentaExtras, so this depends on the query's
                        // column order.
                        producto = CodPro.Rows[0][0].ToString();
                        prodOriginal = producto;
                        string precio = CodPro.Rows[0][1].ToString();

                        string tipo = "";
                        if (LocalLLevar)
                        {
                            tipo = "L";
                        }
                        else
                        {
                            tipo = "P";
                        }
                        string ValorEspecialNivel = "";

                        // The match uses the mode letter, an empty level and comboEspecialnivel0.
                        // Zero appends a line, and any other value is the row to update.
                        int Posicion = BuscaRepetidos(CodigoProducto, tipo, ValorEspecialNivel, comboEspecialnivel0, "");
                        if (Posicion == 0)
                        {
                            grid1.Rows = grid1.Rows + 1;

                            grid1.Cell(grid1.Rows - 1, 10).Text = prodOriginal;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                            grid1.Cell(grid1.Rows - 1, 3).Text = producto;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                            grid1.Cell(grid1.Rows - 1, 14).Text = ValorEspecialNivel;
                            // Here column 15 gets comboEspecialnivel0, the same value used for the
                            // repeat search above.
                            grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;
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
                            // Increments the matched line and recomputes its total from the
                            // database price. For example, 2.00 at 8 becomes 3.00 and 24.00.
                            double Cantidad;
                            Cantidad = TipoDouble(grid1.Cell(Posicion, 2).Text) + 1;
                            grid1.Cell(Posicion, 2).Text = Cantidad.ToString("##,##0.00");
                            double Total;
                            Total = TipoDouble(precio) * Cantidad;
                            grid1.Cell(Posicion, 5).Text = Total.ToString("##,##0.00");
                            grid1.Cell(Posicion, 13).Text = nit;
                            grid1.Cell(Posicion, 3).Text = producto;
                            grid1.Range(Posicion, 1, Posicion, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(Posicion, 3).WrapText = true;
                            grid1.Row(Posicion).AutoFit();

                            if (LocalLLevar)
                            {
                                grid1.Cell(Posicion, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Posicion, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Posicion, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Posicion, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Posicion, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Posicion, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(Posicion, 1).ForeColor = Color.Red;
                                grid1.Cell(Posicion, 2).ForeColor = Color.Red;
                                grid1.Cell(Posicion, 3).ForeColor = Color.Red;
                                grid1.Cell(Posicion, 4).ForeColor = Color.Red;
                                grid1.Cell(Posicion, 5).ForeColor = Color.Red;
                                grid1.Cell(Posicion, 11).Text = "P";
                            }
                        }
                        // The totals are recomputed from the whole grid, as in
                        // ArmaGrillaVentaExtras: the column 5 sum, the column 19 sum and the
                        // spelled-out text.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();

                        // This is the same voucher rule as in ArmaGrillaVentaExtras: red only when
                        // the voucher is non-zero and the total is above it.
                        if (TipoDouble(Bs.Text) > (Vales.ValorVale) && (Vales.ValorVale) != 0)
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
                    // In the recipe branch, HabilitacionFacturacion runs only when ingredients
                    // were found.
                    HabilitacionFacturacion();
                }
                else MessageBox.Show("NO EXISTEN INSUMOS SUFICIENTES CONSULTE CON EL RESPONSABLE", "ATENCION!!");
            }
            else
            {
                // With WL_RECETA off, the product is added with no ingredient check, through the
                // same layout and matching as the recipe branch.
                DataTable dt = Menu3.ConsultaProductosHeladeria(CodigoProducto);
                if (dt.Rows.Count > 0)
                {
                    string nit = dt.Rows[0]["NIT"].ToString();
                    string producto, prodOriginal;
                    // The name and price are again read by position 0 and 1 of the product query.
                    producto = dt.Rows[0][0].ToString();
                    prodOriginal = producto;
                    string precio = dt.Rows[0][1].ToString();

                    string tipo = "";
                    if (LocalLLevar)
                    {
                        tipo = "L";
                    }
                    else
                    {
                        tipo = "P";
                    }
                    string ValorEspecialNivel = "";

                    // Zero from BuscaRepetidos appends a new bottom row, and any other value is
                    // the existing row to increment.
                    int Posicion = BuscaRepetidos(CodigoProducto, tipo, ValorEspecialNivel, comboEspecialnivel0, "");
                    if (Posicion == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;

                        grid1.Cell(grid1.Rows - 1, 10).Text = prodOriginal;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                        grid1.Cell(grid1.Rows - 1, 3).Text = producto;
                        grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                        grid1.Cell(grid1.Rows - 1, 14).Text = ValorEspecialNivel;
                        // comboEspecialnivel0 is stored in column 15, matching the value passed to
                        // BuscaRepetidos.
                        grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;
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
                        // Raises the quantity by one and rewrites the total as the database price
                        // times the new quantity.
                        double Cantidad;
                        Cantidad = TipoDouble(grid1.Cell(Posicion, 2).Text) + 1;
                        grid1.Cell(Posicion, 2).Text = Cantidad.ToString("##,##0.00");
                        double Total;
                        Total = TipoDouble(precio) * Cantidad;
                        grid1.Cell(Posicion, 5).Text = Total.ToString("##,##0.00");
                        grid1.Cell(Posicion, 13).Text = nit;
                        grid1.Cell(Posicion, 3).Text = producto;
                        grid1.Range(Posicion, 1, Posicion, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(Posicion, 3).WrapText = true;
                        grid1.Row(Posicion).AutoFit();

                        if (LocalLLevar)
                        {
                            grid1.Cell(Posicion, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Posicion, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Posicion, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Posicion, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Posicion, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Posicion, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(Posicion, 1).ForeColor = Color.Red;
                            grid1.Cell(Posicion, 2).ForeColor = Color.Red;
                            grid1.Cell(Posicion, 3).ForeColor = Color.Red;
                            grid1.Cell(Posicion, 4).ForeColor = Color.Red;
                            grid1.Cell(Posicion, 5).ForeColor = Color.Red;
                            grid1.Cell(Posicion, 11).Text = "P";
                        }
                    }
                    // Recomputes Bs, Ice and the spelled-out total from the whole grid after the
                    // change.
                    Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                    Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                    Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                    Literal.Text = Literalbs.ToUpper();

                    // The total is coloured red only when a non-zero voucher amount is exceeded,
                    // and WhiteSmoke otherwise.
                    if (TipoDouble(Bs.Text) > (Vales.ValorVale) && (Vales.ValorVale) != 0)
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
                // This runs whether or not the product lookup returned a row.
                HabilitacionFacturacion();
            }
        }
    }
}
