/*
 * Adds a product to the sale grid `grid1` on the preview form. If a matching line already exists
 * its quantity goes up; otherwise a new line is appended. Afterwards the grand total, a second
 * column total, the amount in words and the voucher-limit colouring are refreshed.
 * `ArmaGrillaVentaExtras` first checks, on voucher sales, that the product's company matches the
 * one stored for the first line. With the recipe setting on, it checks ingredient stock and may
 * warn, ask or refuse before adding, and it ends by calling `HabilitacionFacturacion` and
 * `InsertaProductosAcumulados`. `ArmaGrillaVentaDelivery` uses the same grid and totals steps but
 * has no company check, refuses outright when no required ingredients are found, and calls only
 * `HabilitacionFacturacion`. Both methods share form state such as `grid1`, `LocalLLevar`,
 * `comboEspecialnivel0`, `Vales.ValorVale` and the labels `Bs`, `Ice` and `Literal`.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using ControlesUsuarioWindows;
using BusinessLogic;
using FlexCell;
using CommonClass;

namespace VelleLio
{
    public partial class MenuVentaVistaPrevia : Form
    {
        #region Controles De Metodos

        /// <summary>
        /// Takes a product code and either appends it or bumps an existing line. When
        /// `ConsultaProductos` returns no row the grid and totals are left alone, but
        /// `HabilitacionFacturacion` and `InsertaProductosAcumulados` still run. The two early
        /// returns, for a company mismatch and for a missing recipe, skip those calls and the
        /// totals refresh as well.
        /// </summary>
        public void ArmaGrillaVentaExtras(string CodigoProducto)
        {
            //Valida que los Productos sean de la misma empresa
            if (Vales.ValorVale != 0)
            {
                // `grid1.Rows` also counts row 0, so a value above 1 means at least one item line
                // is already there. In that case the product's company is compared with the stored
                // `empresa`.
                if (grid1.Rows > 1)
                {
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa) swEmpresas = true;
                }
                else
                {
                    // On a grid with no item lines, the first product's company becomes the
                    // reference that later products on the same voucher sale are compared against.
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);
                }
                // `swEmpresas` is cleared before returning, so the next product starts without a
                // stale mismatch. The rejected product is not added and nothing else is refreshed.
                if (swEmpresas == true)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede"
                        + " elegir para vales por monto, por favor revise", "Mensaje al Usuario",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    swEmpresas = false;
                    return;
                }
            }

           
            // The catalogue row is read by column name here (`NIT`, `ARTICULO`, `PRECIO`). Only
            // the first row of the result is used.
            DataTable dt = Menu3.ConsultaProductos(CodigoProducto);
            if (dt.Rows.Count > 0)
            {
                string Empresa = dt.Rows[0]["NIT"].ToString();
                string productomodi;
                string producto;
                producto = dt.Rows[0]["ARTICULO"].ToString();
                // `productomodi` is a copy of the name, written to column 10 of new lines.
                productomodi = producto;
                string precio = dt.Rows[0]["PRECIO"].ToString();
                string lbp = "";
                // `lbp` is `L` when `LocalLLevar` is set and `P` otherwise. It is passed to
                // `BuscaRepetidos` together with the other match keys, and the same letter is
                // written to column 11 further down.
                if (LocalLLevar)
                {
                    lbp = "L";
                }
                else
                {
                    lbp = "P";
                }
                // The discount key is always empty on this path, both for the lookup and for
                // column 14 of a new line.
                string descuento = "";

                // `pos` is the row of a line that `BuscaRepetidos` matched. The branches below
                // treat 0 as "no match" and append a new line; this works because item lines are
                // always placed at row 1 or later.
                int pos = BuscaRepetidos(CodigoProducto, lbp, descuento, comboEspecialnivel0, "");

                // `cantidad` and `total` are only assigned in the increment branches.
                double cantidad;
                double total;
                // When the `WL_RECETA` setting from `Principal.ListaConfig` is on, the product
                // goes through the ingredient checks below before it is added.
                bool lbl_InsumosComida = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                if (lbl_InsumosComida)
                {
                    // Rows returned for this product at branch `CodSuc` let it be added straight
                    // away, with no warning.
                    DataTable dtinsumos = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                    if (dtinsumos.Rows.Count > 0)
                    {
                        // New line: quantity starts at the text "1", and unit price and line total
                        // are both set to the catalogue price. Column 1 holds the code, column 3
                        // the wrapped name, column 13 the company NIT and column 15
                        // `comboEspecialnivel1`.
                        if (pos == 0)
                        {
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = productomodi;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                            grid1.Cell(grid1.Rows - 1, 3).Text = producto;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = Empresa;
                            grid1.Cell(grid1.Rows - 1, 14).Text = descuento;
                            grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel1;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            // The first two cells of the new line are selected and its height
                            // auto-fitted before `ActualizaBotonExtras` runs, so that call happens
                            // with the new line selected.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();
                            // The line is coloured by `LocalLLevar`: DodgerBlue with `L` in column
                            // 11 when it is set, red with `P` otherwise. Columns 1 to 5 are
                            // recoloured.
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
                            // Existing line: the quantity is read back from its text with
                            // `TipoDouble`, raised by one, and rewritten with two decimals. The
                            // line total is recomputed from the catalogue price, not from column
                            // 4. Example: a line showing 1 with a price of 12.5 becomes quantity
                            // 2.00 and total 25.00, with separators following the current culture.
                            cantidad = TipoDouble(grid1.Cell(pos, 2).Text) + 1;
                            cantidad = Convert.ToDouble(cantidad);
                            grid1.Cell(pos, 2).Text = cantidad.ToString("##,##0.00");
                            total = TipoDouble(precio) * cantidad;
                            grid1.Cell(pos, 5).Text = total.ToString("##,##0.00");
                            // Company and name are refreshed from the current catalogue row.
                            // Columns 4, 14 and 15 keep whatever the line already had.
                            grid1.Cell(pos, 13).Text = Empresa;
                            grid1.Cell(pos, 3).Text = producto;
                            grid1.Range(pos, 1, pos, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(pos, 3).WrapText = true;
                            grid1.Row(pos).AutoFit();
                            // The colour and the `L`/`P` letter are rewritten on every increment,
                            // so they follow the current `LocalLLevar` value.
                            if (LocalLLevar)
                            {
                                grid1.Cell(pos, 1).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(pos, 2).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(pos, 3).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(pos, 4).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(pos, 5).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(pos, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(pos, 1).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(pos, 2).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(pos, 3).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(pos, 4).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(pos, 5).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(pos, 11).Text = "P";
                            }
                        }

                    }
                    else
                    {
                        // No ingredient rows were returned for this branch.
                        // `ObtieneInsumosFaltantes` then lists what is short, and the third column
                        // (index 2) of each row supplies the name shown and stored.
                        DataTable dtInsumosFaltantes = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                        string insumos = "";
                        // The loop is 1-based, so `InsumosFaltantes` is filled from slot 1 and
                        // `ContadorInsumosFaltantes` ends equal to the row count. For example,
                        // three short items fill slots 1 to 3 and leave the counter at 3. With
                        // zero rows the counter is left untouched.
                        for (int i = 1; i <= dtInsumosFaltantes.Rows.Count; i++)
                        {
                            insumos = insumos + "- " + dtInsumosFaltantes.Rows[i - 1][2].ToString() + "\n";
                            //Guardar InsumosFaltantes en Arreglo
                            InsumosFaltantes[i] = dtInsumosFaltantes.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }
                        // A non-empty shortage list means the product has a recipe that cannot be
                        // fully covered. Only then is the warning considered.
                        if (dtInsumosFaltantes.Rows.Count > 0)
                        {
                            // The shortage list is shown only when `WL_SALDOINSUMO` is on. With it
                            // off, the product continues to be added without any message.
                            bool lbl_SaldoInsumo1 = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (lbl_SaldoInsumo1) 
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + insumos);
                        }
                        else
                        {
                            // When both ingredient queries come back empty, the product is treated
                            // as having no recipe. The method ends here, without touching the grid
                            // or calling the enablement methods.
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }
                        // `dialogResult` starts at `Yes`, so the sale continues unasked when
                        // `WL_SALDOINSUMO` is off or `CajeroVendeDelivery` is true. Only otherwise
                        // does the user get a prompt with the buttons from `Funciones.BotonesG`.
                        DialogResult dialogResult = DialogResult.Yes;
                        bool lbl_SaldoInsumo2 = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (lbl_SaldoInsumo2)
                        {
                            if (CajeroVendeDelivery != true) dialogResult = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", CommonClass.Funciones.BotonesG);
                        }
                        // Answering anything but `Yes` leaves the grid as it was. The totals
                        // refresh and the two closing calls still run, because they sit outside
                        // this branch.
                        if (dialogResult == DialogResult.Yes)
                        {
                            // `ExisteInsumosFaltantes` is raised for the rest of the form to see;
                            // nothing in this method clears it.
                            ExisteInsumosFaltantes = true;
                            DataTable dtinsumos2 = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);

                            // From here the add-or-increment steps repeat those above for a
                            // product that is being sold short of ingredients.
                            if (pos == 0)
                            {
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = productomodi;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                                grid1.Cell(grid1.Rows - 1, 3).Text = producto;
                                grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                                grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                                grid1.Cell(grid1.Rows - 1, 13).Text = Empresa;
                                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                                // As in the other new-line paths, the line is selected and fitted
                                // before `ActualizaBotonExtras`, and the colour and `L`/`P` letter
                                // are applied afterwards.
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
                                // Same increment rule as above: quantity plus one, and total
                                // equals catalogue price times the new quantity.
                                cantidad = TipoDouble(grid1.Cell(pos, 2).Text) + 1;
                                cantidad = Convert.ToDouble(cantidad);
                                grid1.Cell(pos, 2).Text = cantidad.ToString("##,##0.00");
                                total = TipoDouble(precio) * cantidad;
                                grid1.Cell(pos, 5).Text = total.ToString("##,##0.00");
                                grid1.Cell(pos, 13).Text = Empresa;
                                grid1.Cell(pos, 3).Text = producto;
                                grid1.Range(pos, 1, pos, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(pos, 3).WrapText = true;
                                grid1.Row(pos).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(pos, 1).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(pos, 2).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(pos, 3).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(pos, 4).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(pos, 5).ForeColor = System.Drawing.Color.DodgerBlue;
                                    grid1.Cell(pos, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(pos, 1).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(pos, 2).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(pos, 3).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(pos, 4).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(pos, 5).ForeColor = System.Drawing.Color.Red;
                                    grid1.Cell(pos, 11).Text = "P";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With `WL_RECETA` off, the product enters the grid with no stock check at
                    // all.
                    if (pos == 0)
                    {
                        // This new line gets the same columns as the first recipe path, including
                        // the empty discount in column 14 and `comboEspecialnivel1` in column 15.
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = productomodi;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                        grid1.Cell(grid1.Rows - 1, 3).Text = producto;
                        grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 13).Text = Empresa;
                        grid1.Cell(grid1.Rows - 1, 14).Text = descuento;
                        grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel1;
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
                        // Increment without stock check. For example, a line at 2.00 with a price
                        // of 8 becomes 3.00 with a total of 24.00.
                        cantidad = TipoDouble(grid1.Cell(pos, 2).Text) + 1;
                        cantidad = Convert.ToDouble(cantidad);
                        grid1.Cell(pos, 2).Text = cantidad.ToString("##,##0.00");
                        total = TipoDouble(precio) * cantidad;
                        grid1.Cell(pos, 5).Text = total.ToString("##,##0.00");
                        grid1.Cell(pos, 13).Text = Empresa;
                        grid1.Cell(pos, 3).Text = producto;
                        grid1.Range(pos, 1, pos, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(pos, 3).WrapText = true;
                        grid1.Row(pos).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(pos, 1).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(pos, 2).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(pos, 3).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(pos, 4).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(pos, 5).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(pos, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(pos, 1).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(pos, 2).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(pos, 3).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(pos, 4).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(pos, 5).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(pos, 11).Text = "P";
                        }
                    }
                }

                // Totals are recomputed over the whole grid rather than adjusted by the change.
                // Column 5 sums into `Bs` and column 19 into `Ice`, both shown with two decimals.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                // The formatted total is passed through `QuitarComas` before `Numalet.ToCardinal`
                // turns it into words. `Literal` shows those words in upper case.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
                // The total, the literal and `label1`/`label2` turn red only while a voucher is
                // active and the sale exceeds it. For example, a `ValorVale` of 100 with a total
                // of 120.50 turns them red, while a `ValorVale` of 0 always leaves them
                // WhiteSmoke.
                if (TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0)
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
            // Reached after any successful add, after a declined shortage prompt, and when the
            // product code found no catalogue row. In every case the invoicing controls and the
            // accumulated-products step are updated.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }
        #region Metodo Armado Grilla de Venta Delivery
        /// <summary>
        /// Delivery variant of the same add-or-increment flow. It has no voucher company check and
        /// no shortage prompt: with `WL_RECETA` on, a product with no required-ingredient rows at
        /// `CodSuc` is refused with a message. New lines record `comboEspecialnivel0` in column 15,
        /// and `InsertaProductosAcumulados` is not called.
        /// </summary>
        public void ArmaGrillaVentaDelivery(string CodigoProducto)
        {
            // `WL_RECETA` is read on each call, so a change to `Principal.ListaConfig` takes
            // effect on the next product.
            bool lbl_InsumosComida1 = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
            if (lbl_InsumosComida1)
            {
                DataTable dtinsumos = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                // Only when ingredient rows exist for this branch is the catalogue even queried on
                // this path.
                if (dtinsumos.Rows.Count > 0)
                {
                    DataTable dt = Menu3.ConsultaProductos(CodigoProducto);
                    if (dt.Rows.Count > 0)
                    {
                        string Empresa = dt.Rows[0]["NIT"].ToString();
                        string productomodi;
                        string producto;
                        // Here name and price are read by position, columns 0 and 1 of the
                        // `ConsultaProductos` row, while the company is read by name. This relies
                        // on the order of the result columns.
                        producto = dt.Rows[0][0].ToString();
                        productomodi = producto;
                        string precio = dt.Rows[0][1].ToString();
                        string lbp = "";
                        if (LocalLLevar)
                        {
                            lbp = "L";
                        }
                        else
                        {
                            lbp = "P";
                        }
                        string descuento = "";

                        // Same lookup keys as in `ArmaGrillaVentaExtras`; 0 again means append a
                        // new line.
                        int pos = BuscaRepetidos(CodigoProducto, lbp, descuento, comboEspecialnivel0, "");
                        if (pos == 0)
                        {
                            // New delivery line: quantity "1", unit price and line total both
                            // equal to the catalogue price, and the combo value from
                            // `comboEspecialnivel0`.
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = productomodi;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                            grid1.Cell(grid1.Rows - 1, 3).Text = producto;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = Empresa;
                            grid1.Cell(grid1.Rows - 1, 14).Text = descuento;
                            grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;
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
                            // The increment recomputes the line total from the catalogue price
                            // times the new quantity. For example, quantity 1 with a price of 20
                            // becomes 2.00 and 40.00.
                            double cantidad = TipoDouble(grid1.Cell(pos, 2).Text) + 1;
                            cantidad = Convert.ToDouble(cantidad);
                            grid1.Cell(pos, 2).Text = cantidad.ToString("##,##0.00");
                            double total = TipoDouble(precio) * cantidad;
                            grid1.Cell(pos, 5).Text = total.ToString("##,##0.00");
                            grid1.Cell(pos, 13).Text = Empresa;
                            grid1.Cell(pos, 3).Text = producto;
                            grid1.Range(pos, 1, pos, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(pos, 3).WrapText = true;
                            grid1.Row(pos).AutoFit();
                            if (LocalLLevar)
                            {
                                grid1.Cell(pos, 1).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(pos, 2).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(pos, 3).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(pos, 4).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(pos, 5).ForeColor = System.Drawing.Color.DodgerBlue;
                                grid1.Cell(pos, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(pos, 1).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(pos, 2).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(pos, 3).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(pos, 4).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(pos, 5).ForeColor = System.Drawing.Color.Red;
                                grid1.Cell(pos, 11).Text = "P";
                            }
                        }
                        // Whole-grid totals and the amount in words are rebuilt exactly as in the
                        // other method.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                        // Red warning colouring applies only when a non-zero voucher value is
                        // exceeded. Otherwise the labels return to WhiteSmoke.
                        if (TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0)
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
                    // This runs once ingredients were found, even if the catalogue lookup returned
                    // no row. The refusal message below skips it.
                    HabilitacionFacturacion();
                }
                else
                    System.Windows.Forms.MessageBox.Show("NO EXISTEN INSUMOS SUFICIENTES CONSULTE CON EL RESPONSABLE", "ATENCION!!");
            }
            else
            {
                // With `WL_RECETA` off, the product is added with no ingredient query of any kind.
                DataTable dt = Menu3.ConsultaProductos(CodigoProducto);
                if (dt.Rows.Count > 0)
                {
                    string Empresa = dt.Rows[0]["NIT"].ToString();
                    string productomodi;
                    string producto;
                    // Name and price are again taken from positions 0 and 1 of the catalogue row.
                    producto = dt.Rows[0][0].ToString();
                    productomodi = producto;
                    string precio = dt.Rows[0][1].ToString();
                    string lbp = "";
                    if (LocalLLevar)
                    {
                        lbp = "L";
                    }
                    else
                    {
                        lbp = "P";
                    }
                    string descuento = "";

                    // Lookup keys: code, `L`/`P` letter, empty discount and `comboEspecialnivel0`.
                    int pos = BuscaRepetidos(CodigoProducto, lbp, descuento, comboEspecialnivel0, "");
                    if (pos == 0)
                    {
                        // New line with the same columns and values as the recipe-checked delivery
                        // path.
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = productomodi;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                        grid1.Cell(grid1.Rows - 1, 3).Text = producto;
                        grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 13).Text = Empresa;
                        grid1.Cell(grid1.Rows - 1, 14).Text = descuento;
                        grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;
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
                        // Increment follows the same rule, and the `L`/`P` colouring is reapplied
                        // afterwards.
                        double cantidad = TipoDouble(grid1.Cell(pos, 2).Text) + 1;
                        cantidad = Convert.ToDouble(cantidad);
                        grid1.Cell(pos, 2).Text = cantidad.ToString("##,##0.00");
                        double total = TipoDouble(precio) * cantidad;
                        grid1.Cell(pos, 5).Text = total.ToString("##,##0.00");
                        grid1.Cell(pos, 13).Text = Empresa;
                        grid1.Cell(pos, 3).Text = producto;
                        grid1.Range(pos, 1, pos, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(pos, 3).WrapText = true;
                        grid1.Row(pos).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(pos, 1).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(pos, 2).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(pos, 3).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(pos, 4).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(pos, 5).ForeColor = System.Drawing.Color.DodgerBlue;
                            grid1.Cell(pos, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(pos, 1).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(pos, 2).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(pos, 3).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(pos, 4).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(pos, 5).ForeColor = System.Drawing.Color.Red;
                            grid1.Cell(pos, 11).Text = "P";
                        }
                    }
                    // Totals and the literal are refreshed only when the product was found.
                    Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                    Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                    Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                    Literal.Text = Literalbs.ToUpper();
                    // Same voucher-limit test: it needs both a non-zero `ValorVale` and a total
                    // above it.
                    if (TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0)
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
                // Runs whether or not the catalogue returned the product.
                HabilitacionFacturacion();
            }
        }
        #endregion
        #endregion
    }
}
