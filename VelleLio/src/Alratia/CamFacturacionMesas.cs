/*
 * Adds tapped products to a table's order grid and keeps the running total in step.
 * ArmaGrillaVentaExtras looks the product up through Menu3 and may check that a voucher order
 * stays within one company or that recipe ingredients are in stock. It calls BuscaRepetidos to
 * either bump an existing row or append a new one, then re-sums the grid into the total and word
 * labels before calling HabilitacionFacturacion and InsertaProductosAcumulados. Much of the state
 * is static (LocalLLevar, the missing-ingredient list, sibling form references) or read once from
 * Principal.ListaConfig, so other forms and later calls see it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using FlexCell;
using Microsoft.PointOfService;
using VelleLio.Reportes;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionMesas : Form
    {
        /// <summary>
        /// CodigoProducto is both the lookup key for Menu3.ConsultaProductos and the value written
        /// to grid column 1. That column is what BuscaRepetidos later matches on. The grid layout
        /// the method relies on is: 1 code, 2 quantity, 3 article text, 4 unit price, 5 line total,
        /// 10 article name, 11 marker L or P, 13 NIT. Row 0 is never written or scanned here.
        /// </summary>
        public void ArmaGrillaVentaExtras(string CodigoProducto)
        {
            // The company check runs only while a voucher amount is set. With Vales.ValorVale at
            // 0.0 every product is accepted regardless of its company.
            bool flag = Vales.ValorVale != 0.0;
            if (flag)
            {
                // With data rows already in the grid, the product's company is compared against
                // the stored one. With only row 0, this product's company becomes the reference
                // for the order.
                bool flag2 = this.grid1.Rows > 1;
                if (flag2)
                {
                    bool flag3 = this.IFacturacion.CheckNombreEmrpesa(CodigoProducto) != this.empresa;
                    if (flag3)
                    {
                        // The mismatch is only recorded here. It is acted on just below, after
                        // both branches have run.
                        this.swEmpresas = true;
                    }
                }
                else
                {
                    this.empresa = this.IFacturacion.CheckNombreEmrpesa(CodigoProducto);
                }
                bool flag4 = this.swEmpresas;
                if (flag4)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // Cleared before returning so the next call starts from false. Otherwise every
                    // later product would also be refused.
                    this.swEmpresas = false;
                    return;
                }
            }
            // If the lookup returns no rows, the grid and totals are left untouched, but
            // HabilitacionFacturacion and InsertaProductosAcumulados still run at the end.
            DataTable dataTable = this.Menu3.ConsultaProductos(CodigoProducto);
            bool flag5 = dataTable.Rows.Count > 0;
            if (flag5)
            {
                // Only the first returned row is used. NIT goes to column 13, and the article name
                // and price feed columns 3, 4, 5 and 10.
                string str = dataTable.Rows[0]["NIT"].ToString();
                string str2;
                // text and str2 hold the same trimmed article name, so the later Trim calls on
                // them change nothing.
                string text = str2 = dataTable.Rows[0]["ARTICULO"].ToString().Trim();
                string str3 = dataTable.Rows[0]["PRECIO"].ToString();
                string text2 = "";
                // The static LocalLLevar flag picks the row marker: "L" when true, "P" otherwise.
                // The same product ordered both ways therefore occupies two separate rows.
                bool localLLevar = CamFacturacionMesas.LocalLLevar;
                if (localLLevar)
                {
                    text2 = "L";
                }
                else
                {
                    text2 = "P";
                }
                // A return of 0 means no matching row, so a new row is appended. Any other value
                // is the row index to increment. BuscaRepetidos never returns 0 for a real match
                // because its scan starts at row 1.
                int num = this.BuscaRepetidos(CodigoProducto, text2);
                // When WL_RECETA is true, adding one unit depends on ingredient stock. When false,
                // the product is added directly in the last else branch.
                bool flag6 = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                if (flag6)
                {
                    // Quantity 1.0 is passed because each tap adds exactly one unit. Any rows here
                    // lead to an immediate stock deduction. An empty result leads to the
                    // missing-ingredient path.
                    DataTable dataTable2 = this.Menu3.ObtieneInsumosNecesarios(1.0, CodigoProducto, this.CodSuc);
                    bool flag7 = dataTable2.Rows.Count > 0;
                    if (flag7)
                    {
                        // If the deduction reports failure, the method returns at once. Nothing is
                        // added, and neither the totals nor HabilitacionFacturacion run for this
                        // tap.
                        bool flag8 = !this.Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(1.0, CodigoProducto);
                        if (flag8)
                        {
                            return;
                        }
                        bool flag9 = num == 0;
                        if (flag9)
                        {
                            // Growing Rows by one makes the new row index Rows - 1. Every write
                            // below targets that index. The quantity starts as the plain text "1"
                            // and the line total equals the unit price.
                            this.grid1.Rows++;
                            this.grid1.Cell(this.grid1.Rows - 1, 10).Text = str2.Trim();
                            this.grid1.Cell(this.grid1.Rows - 1, 3).WrapText = true;
                            this.grid1.Cell(this.grid1.Rows - 1, 2).Text = "1";
                            this.grid1.Cell(this.grid1.Rows - 1, 3).Text = text.Trim();
                            this.grid1.Cell(this.grid1.Rows - 1, 4).Text = str3;
                            this.grid1.Cell(this.grid1.Rows - 1, 5).Text = str3;
                            this.grid1.Cell(this.grid1.Rows - 1, 13).Text = str;
                            this.grid1.Cell(this.grid1.Rows - 1, 1).Text = CodigoProducto;
                            // The code and quantity cells of the touched row are selected, and the
                            // row height is fitted to the wrapped article text in column 3.
                            this.grid1.Range(this.grid1.Rows - 1, 1, this.grid1.Rows - 1, 2).SelectCells();
                            this.grid1.Row(this.grid1.Rows - 1).AutoFit();
                            // Called after the row is filled, so it sees the row just added.
                            this.ActualizaBotonExtras();
                            bool localLLevar2 = CamFacturacionMesas.LocalLLevar;
                            if (localLLevar2)
                            {
                                // Take-away rows are colored DodgerBlue and the rest Red across
                                // columns 1 to 5. Column 11 receives the matching marker, which
                                // BuscaRepetidos compares on later calls.
                                this.grid1.Cell(this.grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(this.grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(this.grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(this.grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(this.grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(this.grid1.Rows - 1, 11).Text = "L";
                            }
                            else
                            {
                                this.grid1.Cell(this.grid1.Rows - 1, 1).ForeColor = Color.Red;
                                this.grid1.Cell(this.grid1.Rows - 1, 2).ForeColor = Color.Red;
                                this.grid1.Cell(this.grid1.Rows - 1, 3).ForeColor = Color.Red;
                                this.grid1.Cell(this.grid1.Rows - 1, 4).ForeColor = Color.Red;
                                this.grid1.Cell(this.grid1.Rows - 1, 5).ForeColor = Color.Red;
                                this.grid1.Cell(this.grid1.Rows - 1, 11).Text = "P";
                            }
                        }
                        else
                        {
                            // The row's current quantity is parsed and raised by one. The line
                            // total is then rebuilt from the catalogue price, not from column 4.
                            // Example: quantity "1" and price "15.50" give 2 and 31.00, stored as
                            // "2.00" and "31.00" under the "##,##0.00" format.
                            double num2 = this.TipoDouble(this.grid1.Cell(num, 2).Text) + 1.0;
                            this.grid1.Cell(num, 2).Text = num2.ToString("##,##0.00");
                            double num3 = this.TipoDouble(str3) * num2;
                            this.grid1.Cell(num, 5).Text = num3.ToString("##,##0.00");
                            // NIT and article text are rewritten on every increment, so the row
                            // follows the latest catalogue data.
                            this.grid1.Cell(num, 13).Text = str;
                            this.grid1.Cell(num, 3).Text = str2.Trim();
                            this.grid1.Range(num, 1, num, 2).SelectCells();
                            this.ActualizaBotonExtras();
                            this.grid1.Cell(num, 3).WrapText = true;
                            this.grid1.Row(num).AutoFit();
                            bool localLLevar3 = CamFacturacionMesas.LocalLLevar;
                            if (localLLevar3)
                            {
                                this.grid1.Cell(num, 1).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(num, 2).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(num, 3).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(num, 4).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(num, 5).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(num, 11).Text = "L";
                            }
                            else
                            {
                                this.grid1.Cell(num, 1).ForeColor = Color.Red;
                                this.grid1.Cell(num, 2).ForeColor = Color.Red;
                                this.grid1.Cell(num, 3).ForeColor = Color.Red;
                                this.grid1.Cell(num, 4).ForeColor = Color.Red;
                                this.grid1.Cell(num, 5).ForeColor = Color.Red;
                                this.grid1.Cell(num, 11).Text = "P";
                            }
                        }
                    }
                    else
                    {
                        // Reached when the needed-ingredients query returned no rows. The missing
                        // ingredients are listed, with their names taken from column 2 of each
                        // returned row.
                        DataTable dataTable3 = this.Menu3.ObtieneInsumosFaltantes(1.0, CodigoProducto, this.CodSuc);
                        string text3 = "";
                        // The loop is 1-based. Slot i of the static InsumosFaltantes receives the
                        // i-th missing ingredient, and slot 0 is not written here.
                        // ContadorInsumosFaltantes ends equal to the row count. With zero rows the
                        // loop does not run and the counter keeps its old value.
                        for (int i = 1; i <= dataTable3.Rows.Count; i++)
                        {
                            text3 = text3 + "- " + dataTable3.Rows[i - 1][2].ToString() + "\n";
                            CamFacturacionMesas.InsumosFaltantes[i] = dataTable3.Rows[i - 1][2].ToString();
                            CamFacturacionMesas.ContadorInsumosFaltantes = i;
                        }
                        // Some ingredients are missing, and the list is shown only when
                        // WL_SALDOINSUMO is true. When the missing list is also empty, both
                        // queries came back empty. That is reported as a missing recipe and the
                        // method returns without adding anything.
                        bool flag10 = dataTable3.Rows.Count > 0;
                        if (flag10)
                        {
                            bool flag11 = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (flag11)
                            {
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + text3);
                            }
                        }
                        else
                        {
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }
                        // Yes is the default. When WL_SALDOINSUMO is false, or when
                        // CajeroVendeDelivery is set, the sale continues without asking the user.
                        DialogResult dialogResult = DialogResult.Yes;
                        bool flag12 = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (flag12)
                        {
                            bool flag13 = !CamFacturacionMesas.CajeroVendeDelivery;
                            if (flag13)
                            {
                                // The buttons come from Funciones.BotonesG. Only an answer of Yes
                                // lets the product through. Any other answer skips the add, but
                                // the totals are still recalculated below.
                                dialogResult = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", Funciones.BotonesG);
                            }
                        }
                        bool flag14 = dialogResult == DialogResult.Yes;
                        if (flag14)
                        {
                            // The static flag is set before the deduction, so it stays true even
                            // if the deduction then fails.
                            CamFacturacionMesas.ExisteInsumosFaltantes = true;
                            // The result of this call is not used. Only the following deduction
                            // decides whether the row is added.
                            this.Menu3.ObtieneInsumosNecesariosSinCondicion(1.0, CodigoProducto);
                            // Unlike the in-stock branch, a failed deduction here does not return.
                            // The grid stays unchanged, but the totals and the two final calls
                            // still run.
                            bool flag15 = !this.Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(1.0, CodigoProducto);
                            if (!flag15)
                            {
                                bool flag16 = num == 0;
                                if (flag16)
                                {
                                    // Same append as the in-stock branch. The new row gets
                                    // quantity "1", the unit price as its total, the color and the
                                    // marker.
                                    this.grid1.Rows++;
                                    this.grid1.Cell(this.grid1.Rows - 1, 10).Text = str2.Trim();
                                    this.grid1.Cell(this.grid1.Rows - 1, 3).WrapText = true;
                                    this.grid1.Cell(this.grid1.Rows - 1, 2).Text = "1";
                                    this.grid1.Cell(this.grid1.Rows - 1, 3).Text = text;
                                    this.grid1.Cell(this.grid1.Rows - 1, 4).Text = str3;
                                    this.grid1.Cell(this.grid1.Rows - 1, 5).Text = str3;
                                    this.grid1.Cell(this.grid1.Rows - 1, 13).Text = str;
                                    this.grid1.Cell(this.grid1.Rows - 1, 1).Text = CodigoProducto;
                                    this.grid1.Range(this.grid1.Rows - 1, 1, this.grid1.Rows - 1, 2).SelectCells();
                                    this.grid1.Row(this.grid1.Rows - 1).AutoFit();
                                    this.ActualizaBotonExtras();
                                    bool localLLevar4 = CamFacturacionMesas.LocalLLevar;
                                    if (localLLevar4)
                                    {
                                        this.grid1.Cell(this.grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                        this.grid1.Cell(this.grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                        this.grid1.Cell(this.grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                        this.grid1.Cell(this.grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                        this.grid1.Cell(this.grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                        this.grid1.Cell(this.grid1.Rows - 1, 11).Text = "L";
                                    }
                                    else
                                    {
                                        this.grid1.Cell(this.grid1.Rows - 1, 1).ForeColor = Color.Red;
                                        this.grid1.Cell(this.grid1.Rows - 1, 2).ForeColor = Color.Red;
                                        this.grid1.Cell(this.grid1.Rows - 1, 3).ForeColor = Color.Red;
                                        this.grid1.Cell(this.grid1.Rows - 1, 4).ForeColor = Color.Red;
                                        this.grid1.Cell(this.grid1.Rows - 1, 5).ForeColor = Color.Red;
                                        this.grid1.Cell(this.grid1.Rows - 1, 11).Text = "P";
                                    }
                                }
                                else
                                {
                                    // Same increment rule as above: the quantity is raised by one
                                    // and column 5 is rebuilt from the catalogue price times the
                                    // new quantity.
                                    double num4 = this.TipoDouble(this.grid1.Cell(num, 2).Text) + 1.0;
                                    this.grid1.Cell(num, 2).Text = num4.ToString("##,##0.00");
                                    double num5 = this.TipoDouble(str3) * num4;
                                    this.grid1.Cell(num, 5).Text = num5.ToString("##,##0.00");
                                    this.grid1.Cell(num, 13).Text = str;
                                    this.grid1.Cell(num, 3).Text = str2.Trim();
                                    this.grid1.Range(num, 1, num, 2).SelectCells();
                                    this.ActualizaBotonExtras();
                                    this.grid1.Cell(num, 3).WrapText = true;
                                    this.grid1.Row(num).AutoFit();
                                    bool localLLevar5 = CamFacturacionMesas.LocalLLevar;
                                    if (localLLevar5)
                                    {
                                        this.grid1.Cell(num, 1).ForeColor = Color.DodgerBlue;
                                        this.grid1.Cell(num, 2).ForeColor = Color.DodgerBlue;
                                        this.grid1.Cell(num, 3).ForeColor = Color.DodgerBlue;
                                        this.grid1.Cell(num, 4).ForeColor = Color.DodgerBlue;
                                        this.grid1.Cell(num, 5).ForeColor = Color.DodgerBlue;
                                        this.grid1.Cell(num, 11).Text = "L";
                                    }
                                    else
                                    {
                                        this.grid1.Cell(num, 1).ForeColor = Color.Red;
                                        this.grid1.Cell(num, 2).ForeColor = Color.Red;
                                        this.grid1.Cell(num, 3).ForeColor = Color.Red;
                                        this.grid1.Cell(num, 4).ForeColor = Color.Red;
                                        this.grid1.Cell(num, 5).ForeColor = Color.Red;
                                        this.grid1.Cell(num, 11).Text = "P";
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Recipes are off, so the product goes in without any stock check or
                    // deduction.
                    bool flag17 = num == 0;
                    if (flag17)
                    {
                        this.grid1.Rows++;
                        this.grid1.Cell(this.grid1.Rows - 1, 10).Text = str2.Trim();
                        this.grid1.Cell(this.grid1.Rows - 1, 3).WrapText = true;
                        this.grid1.Cell(this.grid1.Rows - 1, 2).Text = "1";
                        this.grid1.Cell(this.grid1.Rows - 1, 3).Text = text.Trim();
                        this.grid1.Cell(this.grid1.Rows - 1, 4).Text = str3;
                        this.grid1.Cell(this.grid1.Rows - 1, 5).Text = str3;
                        this.grid1.Cell(this.grid1.Rows - 1, 13).Text = str;
                        this.grid1.Cell(this.grid1.Rows - 1, 1).Text = CodigoProducto;
                        this.grid1.Range(this.grid1.Rows - 1, 1, this.grid1.Rows - 1, 2).SelectCells();
                        this.grid1.Row(this.grid1.Rows - 1).AutoFit();
                        this.ActualizaBotonExtras();
                        bool localLLevar6 = CamFacturacionMesas.LocalLLevar;
                        if (localLLevar6)
                        {
                            this.grid1.Cell(this.grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(this.grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(this.grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(this.grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(this.grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(this.grid1.Rows - 1, 11).Text = "L";
                        }
                        else
                        {
                            this.grid1.Cell(this.grid1.Rows - 1, 1).ForeColor = Color.Red;
                            this.grid1.Cell(this.grid1.Rows - 1, 2).ForeColor = Color.Red;
                            this.grid1.Cell(this.grid1.Rows - 1, 3).ForeColor = Color.Red;
                            this.grid1.Cell(this.grid1.Rows - 1, 4).ForeColor = Color.Red;
                            this.grid1.Cell(this.grid1.Rows - 1, 5).ForeColor = Color.Red;
                            this.grid1.Cell(this.grid1.Rows - 1, 11).Text = "P";
                        }
                    }
                    else
                    {
                        // Same increment rule. Example: an existing "2.00" at price "10.00"
                        // becomes "3.00" with line total "30.00".
                        double num6 = this.TipoDouble(this.grid1.Cell(num, 2).Text) + 1.0;
                        this.grid1.Cell(num, 2).Text = num6.ToString("##,##0.00");
                        double num7 = this.TipoDouble(str3) * num6;
                        this.grid1.Cell(num, 5).Text = num7.ToString("##,##0.00");
                        this.grid1.Cell(num, 13).Text = str;
                        this.grid1.Cell(num, 3).Text = str2.Trim();
                        this.grid1.Range(num, 1, num, 2).SelectCells();
                        this.ActualizaBotonExtras();
                        this.grid1.Cell(num, 3).WrapText = true;
                        this.grid1.Row(num).AutoFit();
                        bool localLLevar7 = CamFacturacionMesas.LocalLLevar;
                        if (localLLevar7)
                        {
                            this.grid1.Cell(num, 1).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(num, 2).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(num, 3).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(num, 4).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(num, 5).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(num, 11).Text = "L";
                        }
                        else
                        {
                            this.grid1.Cell(num, 1).ForeColor = Color.Red;
                            this.grid1.Cell(num, 2).ForeColor = Color.Red;
                            this.grid1.Cell(num, 3).ForeColor = Color.Red;
                            this.grid1.Cell(num, 4).ForeColor = Color.Red;
                            this.grid1.Cell(num, 5).ForeColor = Color.Red;
                            this.grid1.Cell(num, 11).Text = "P";
                        }
                    }
                }
                // The total label is the sum of column 5 over the grid, formatted with thousands
                // separators. Example: line totals 31.00 and 12.00 show "43.00". The commas are
                // stripped before Numalet.ToCardinal turns the amount into words, and the words
                // are shown in upper case.
                this.Bs.Text = this.SumaColumna(this.grid1, 5).ToString("##,##0.00");
                this.Literalbs = Numalet.ToCardinal(this.QuitarComas(this.Bs.Text));
                this.Literal.Text = this.Literalbs.ToUpper();
                // The total is read back from the label text. When a voucher amount is set and the
                // order exceeds it, the total, the words and both captions turn red. Otherwise
                // they return to WhiteSmoke, so the color always follows the latest total.
                bool flag18 = this.TipoDouble(this.Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0.0;
                if (flag18)
                {
                    this.Bs.ForeColor = Color.Red;
                    this.Literal.ForeColor = Color.Red;
                    this.label1.ForeColor = Color.Red;
                    this.label2.ForeColor = Color.Red;
                }
                else
                {
                    this.Bs.ForeColor = Color.WhiteSmoke;
                    this.Literal.ForeColor = Color.WhiteSmoke;
                    this.label1.ForeColor = Color.WhiteSmoke;
                    this.label2.ForeColor = Color.WhiteSmoke;
                }
            }
            // Runs on every path that reaches the end of the method, including a product lookup
            // that returned no rows.
            this.HabilitacionFacturacion();
            this.InsertaProductosAcumulados();
        }

        /// <summary>
        /// The scan covers rows 1 to Rows - 1 and compares the trimmed code in column 1 and the
        /// exact marker in column 11. The last matching row wins, and 0 means no match. Example:
        /// the same code with marker "P" in rows 2 and 5 returns 5, and the same code with only "L"
        /// rows returns 0 when searching for "P".
        /// </summary>
        private int BuscaRepetidos(string Producto, string llevar)
        {
            int result = 0;
            for (int i = 1; i <= this.grid1.Rows - 1; i++)
            {
                bool flag = this.grid1.Cell(i, 1).Text.Trim() == Producto.Trim() && this.grid1.Cell(i, 11).Text == llevar;
                if (flag)
                {
                    result = i;
                }
            }
            return result;
        }

        /// <summary>
        /// Disables the six level buttons Nivel1 to Nivel6 and nothing else. No matching re-enable
        /// appears in this code.
        /// </summary>
        private void desactivaNiveles()
        {
            this.Nivel1.Enabled = false;
            this.Nivel2.Enabled = false;
            this.Nivel3.Enabled = false;
            this.Nivel4.Enabled = false;
            this.Nivel5.Enabled = false;
            this.Nivel6.Enabled = false;
        }

        /// <summary>
        /// Loads the branch row for CodSuc through a new SucursalesControlador and takes column 3
        /// of the first row as the warehouse code, so at least one row is expected. Only when
        /// WL_PAQUETE is true is a voucher package run, and WL_FTP chooses the package name.
        /// </summary>
        private void valesSSIS()
        {
            DataTable dataTable = null;
            this.succontrol = new SucursalesControlador();
            // The field succontrol is replaced with a fresh controller on each call before this
            // query.
            dataTable = this.succontrol.FiltrardatosSucursales(this.CodSuc, true);
            string codAlmacen = dataTable.Rows[0][3].ToString();
            bool flag = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig));
            if (flag)
            {
                bool flag2 = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig));
                if (flag2)
                {
                    this.FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", codAlmacen);
                }
                else
                {
                    this.FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", codAlmacen);
                }
            }
        }

        /// <summary>
        /// Follows the same steps as valesSSIS. The package name still depends on WL_FTP, not on
        /// the method name.
        /// </summary>
        private void valesSSISFTP()
        {
            DataTable dataTable = null;
            this.succontrol = new SucursalesControlador();
            dataTable = this.succontrol.FiltrardatosSucursales(this.CodSuc, true);
            string codAlmacen = dataTable.Rows[0][3].ToString();
            bool flag = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig));
            if (flag)
            {
                bool flag2 = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig));
                if (flag2)
                {
                    this.FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", codAlmacen);
                }
                else
                {
                    this.FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", codAlmacen);
                }
            }
        }

        /// <summary>
        /// InitializeComponent runs after all field initializers, so the config values and
        /// controllers below already exist. The static frmFacturacionMesas is then pointed at this
        /// instance, and each new instance replaces the previous one.
        /// </summary>
        public CamFacturacionMesas()
        {
            this.InitializeComponent();
            CamFacturacionMesas.frmFacturacionMesas = this;
        }

        /// <summary>
        /// Read from the server once, when the form is created. It is not refreshed later by this
        /// code.
        /// </summary>
        private DateTime FechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();

        private string PuntoV = "";

        public static ControlMesas frmControlMesas;

        private string codPuntoVenta = "";

        private string numHabilitacionCajero = "";

        private DataTable dtDatosCajero = null;

        private DateTime fechaImplementacionSFV;

        private string actvidadEconomica = "";

        public static int numMesa;

        public static int seccion;

        public static bool FinalizandoVenta = false;

        public static CamFacturacionMesas frmFacturacionMesas;

        public static double ValorValeCopia = 0.0;

        private BusinessLogic.InicioFacturacionControlador IFacturacion = new InicioFacturacionControlador();

        public static CalculadoraMesas frmCalculadoraMesas;

        public static CocionCarneMesas frmCocionCarne;

        public static CamOtrosServicios frmCamOtrosServicios;

        public static CamAgregados frmAgregados;

        public static FacturarMesas frmFacturarMesas;

        private CuentasporCobrar frmCxC;

        private DatosValeProducto frmDatosValeProd;

        private SucursalesControlador succontrol;

        public static Facturar frmFac;

        public static string DocumentoNombreClienteCxC = "";

        public static string NombreClienteCxC = "";

        public static double TotalaPagar = 0.0;

        public static SiNo frmSiNo;

        private PostPago frmPostPago;

        private ValesMesas frmValesMesas;

        public bool EliminaRegistro = false;

        public bool doscasos = false;

        public bool CancelaEliminacion = false;

        public static bool EsHamburguesa = false;

        public static bool BanderitaDelivery = false;

        public static bool CajeroVendeDelivery = false;

        public static string Cod_ClienteValeProducto = "";

        public static int NumeroPedidoDelivery = 0;

        public static string NumComandaDelivery = "";

        public static bool EsValeValor = false;

        /// <summary>
        /// Static, so the take-away choice is shared by every instance and by other forms.
        /// ArmaGrillaVentaExtras reads it to pick the marker and the color of each row.
        /// </summary>
        public static bool LocalLLevar;

        public FlexCell.Grid GrillaVales;

        private bool TipoVale = false;

        private bool MasOpciones = false;

        private string CodRef = "";

        private string CodVale = "";

        /// <summary>
        /// Set to true by ArmaGrillaVentaExtras when a sale goes ahead despite missing ingredients.
        /// This code never resets it.
        /// </summary>
        public static bool ExisteInsumosFaltantes;

        public FlexCell.Grid GridVales = new FlexCell.Grid();

        private MenuVentasControlador MenuVentas = new MenuVentasControlador();

        private HabilitacionCajerosControlador HabCajero = new HabilitacionCajerosControlador();

        /// <summary>
        /// This initializer and the three below read Principal.ListaConfig while the form is being
        /// constructed, so that list must already be loaded before the form is created. Later
        /// changes to the list are not seen by these fields.
        /// </summary>
        private string Wcoi = Convert.ToString(Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig));

        /// <summary>
        /// Branch code, used both for ingredient queries and for the branch lookup in valesSSIS.
        /// </summary>
        private string CodSuc = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));

        private bool UsarNombreBoton = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FAC_NOMBOT", Principal.ListaConfig));

        private string CodUsuarioEventual = Convert.ToString(Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig));

        private FacturarControlador FacControlador = new FacturarControlador();

        public DataTable dtProductosEmpresas = null;

        public int nroMesa = 0;

        public DataTable dtMesa = null;

        private double cantidadItemComboEspecial = 0.0;

        /// <summary>
        /// Takes whatever Facturar.display holds when the form is created. A later reassignment of
        /// that static is not reflected in this field.
        /// </summary>
        private LineDisplay display = Facturar.display;

        private BusinessLogic.TransferenciaControlador tran = new TransferenciaControlador();

        private CamVentasComandasSeccionControlador camVentasComandasSeccionCntrl = new CamVentasComandasSeccionControlador();

        private CamFrmVentasComandasSeccion camFrmVentasComandasSeccion;

        /// <summary>
        /// ArmaGrillaVentaExtras runs the product lookup and every ingredient query and stock
        /// deduction through this controller.
        /// </summary>
        private MenuVentasControlador Menu3 = new MenuVentasControlador();

        private PostPagoControlador PostPagoC = new PostPagoControlador();

        private FacturarControlador Menu2 = new FacturarControlador();

        private ImpresorasControlador ImpresorasC = new ImpresorasControlador();

        private FacturarControlador FacturarC = new FacturarControlador();

        private ReservasyDeliveryControlador RyDControlador = new ReservasyDeliveryControlador();

        private InicioFacturacionControlador IFacturacionMesas = new InicioFacturacionControlador();

        private HabilitacionCajerosControlador HabCajeroCOntrolador = new HabilitacionCajerosControlador();

        /// <summary>
        /// Company of the first product added while a voucher amount is set. Later products are
        /// compared against it.
        /// </summary>
        private string empresa = "";

        /// <summary>
        /// Set only when a product's company differs from empresa. It is cleared right after the
        /// warning, so it is false between calls.
        /// </summary>
        private bool swEmpresas = false;

        private int cod_secccion = 0;

        private CamRegistroMesaControlador camRegistroMesaCtrl = new CamRegistroMesaControlador();

        private BusinessLogic.TransferenciaControlador tran1 = new TransferenciaControlador();

        private bool sinProductos = true;

        private IContainer components = null;

        private Bitmap[] imagen;

        private string[] colorboton;

        private string[] nombre;

        private string[] hijo;

        private int contador;

        /// <summary>
        /// Fixed at 1000 slots. ArmaGrillaVentaExtras fills slots from index 1 upward, and
        /// ContadorInsumosFaltantes holds the last index written.
        /// </summary>
        public static string[] InsumosFaltantes = new string[1000];

        public static int ContadorInsumosFaltantes = 0;

        public static string varCodigo;

        public static string varNombre;

        public static string varCI;

        public static string varNIT;

        public static string varRazonSocial;

        public static string varCostoEnvio;

        public static string varTelefono;

        public static string varDireccion;

        public static string varTransporte;

        public static int varNDireccion;

        public static string varNumAutorizacion;

        public static double varNumFactura;

        public static string varZona;

        public static string varCalle;

        public static bool varConCosto;

        public static bool EsParaDespuesElPedidoDelivery = false;

        public static bool EsFacturaManual = false;

        public static bool varDelivery;

        public static string CodigoClienteVale = "";

        public static bool EsVale = false;

        private Bitmap[] imagen2;

        private string[] colorboton2;

        private string[] nombre2;

        private string[] hijo2;

        private int contador2;

        private Bitmap[] imagen3;

        private string[] colorboton3;

        private string[] nombre3;

        private string[] hijo3;

        private int contador3;

        private string[] Completo;

        private string[] Cantidad;

        private string[] Nombre;

        private int contCompleto;

        private int TrackBar;

        /// <summary>
        /// Amount in words produced by Numalet.ToCardinal. Its upper-case form is what the Literal
        /// label shows.
        /// </summary>
        private string Literalbs;

        private ArrayControles<Button> btn;

        private ArrayControles<Button> btnCombo;

        public static string codigoSubMenu;

        private bool WL_RESTAURANTE;

        public const int VENTAS_GRID_COL_ID_PADRE = 21;

        public const int VENTAS_GRID_COL_ID_TIPO = 22;

        private bool Estado;

        private string[] Numero;

        private string[] Texto;

        private int ContadorNumero;

        private int ContadorTexto;

        private EventHandler btnCocionCarne_Click;

        private EventHandler btnAcepServicio_Click;

        private Button btn_1;

        private Button btn_2;

        private Button btn_3;

        private Button btn_4;

        private Button btn_5;

        private Splitter splitter1;

        private GroupBox groupBox1;

        private Button button26;

        private Button ButtonExtras;

        /// <summary>
        /// Order grid. Row 0 is never touched by the add or search code. Columns 1 to 5, 10, 11 and
        /// 13 are written by ArmaGrillaVentaExtras, and columns 1 and 11 identify a row to
        /// BuscaRepetidos.
        /// </summary>
        public FlexCell.Grid grid1;

        private CachedcrtZonas cachedcrtZonas1;

        private Button btn_27;

        private Button btn_25;

        private Button btn_28;

        private Button btn_24;

        private Button btn_29;

        private Button btn_23;

        private Button btn_30;

        private Button btn_22;

        private Button btn_20;

        private Button btn_19;

        private Button btn_18;

        private Button btn_17;

        private Button btn_15;

        private Button btn_14;

        private Button btn_13;

        private System.Windows.Forms.TrackBar trackBar2;

        private Splitter splitter2;

        private Button btn_26;

        private Button btn_21;

        private Button btn_16;

        private Button button1;

        private Button LOCAL;

        private GroupBox groupBox2;

        private PictureBox pictureBox1;

        public Button b2;

        private Label Hora;

        private Label Fecha;

        private Timer timer1;

        /// <summary>
        /// Holds the formatted order total. ArmaGrillaVentaExtras parses this text again to compare
        /// it with the voucher amount, so it must stay in the "##,##0.00" form.
        /// </summary>
        public Label Bs;

        public Label label1;

        /// <summary>
        /// Shows the upper-case words for the total. Its color follows the same over-voucher rule
        /// as Bs.
        /// </summary>
        public Label Literal;

        public Label label2;

        public Label Saldo;

        public Label label3;

        public Button b6;

        public Button b5;

        public Button b9;

        private Button RetornaDelivery;

        public Button b8;

        public Button b4;

        public Button b1;

        public Button b3;

        public Button b7;

        public Button LLEVAR;

        private Button OpcionAtencionMesas;

        private Button button7;

        private Button BUTTON;

        private Button bntOtrosServicios;

        private Button bntCocionCarne;

        private Button bntExtra;

        private Button Nivel5;

        private Button Nivel4;

        private Button Nivel3;

        private Button Nivel2;

        private Button Nivel1;

        private Button CambiarDestino;

        private System.Windows.Forms.TrackBar trackBar1;

        private Button btn_32;

        private Button btn_36;

        private Button btn_35;

        private Button btn_34;

        private Button btn_31;

        private Button btn_33;

        private Button btn_12;

        private Button btn_11;

        private Button btn_10;

        private Button btn_9;

        private Button btn_8;

        private Button btn_7;

        private Button btn_6;

        private Button Nivel6;

        private Button btn_43;

        private Button btn_38;

        private Button btn_42;

        private Button btn_41;

        private Button btn_40;

        private Button btn_37;

        private Button btn_39;

        private Label lblMesa;

        private Label lblNumComanda;

        private CachedCrystalReport1 cachedCrystalReport13;

        private CachedCrystalReport1 cachedCrystalReport14;

        private CachedCrystalReport1 cachedCrystalReport15;

        private CachedCrystalReport1 cachedCrystalReport16;

        public Button bCortesia;

        private Label lblTarjeta;

        private Button bntSeparacion;

        private Label label4;

        private Button botoncerrar;
    }
}
