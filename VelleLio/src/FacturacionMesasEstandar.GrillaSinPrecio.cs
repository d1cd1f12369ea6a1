/*
 * Adds a product to the sale grid grid1, or raises the quantity of a matching row, with the price
 * columns always set to 0.00. First it checks the product against IFacturacion. When a QR voucher
 * value is set, it also checks that every item belongs to the same company, kept in the shared
 * fields empresa and swEmpresas. When the WL_RECETA setting is on, it checks the product's
 * ingredients through Menu3, may warn about missing ones and may ask before continuing. After the
 * grid changes, it recalculates totals, colours the total labels against the voucher value, and
 * calls HabilitacionFacturacion and InsertaProductosAcumulados.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonClass;
using BusinessLogic;
using DataAccessLayer;
using System.Management;


namespace VelleLio
{
    public partial class FacturacionMesasEstandar : Form
    {
        /// <summary>
        /// codigoPadre and codigoPadre2 become caract1 and caract2, which are passed to
        /// BuscaRepetidosSabores together with the form field comboEspecialnivel2. On a new row
        /// they are written to columns 14 and 16. Three paths return early (wrong company, voucher
        /// company clash, missing recipe), and none of them reaches the final
        /// HabilitacionFacturacion and InsertaProductosAcumulados calls.
        /// </summary>
        public void ArmaGrillaVentaSinPrecio(string CodigoProducto, string codigoPadre, string codigoPadre2)
        {


            // A product that fails validaProductoTerceros is rejected with a warning before the
            // grid is touched.
            if (!IFacturacion.validaProductoTerceros(CodigoProducto))
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }

            // The company rule applies only while ValesQR.ValorValeQR is nonzero; with no voucher
            // value, products from any company can be mixed.
            if (ValesQR.ValorValeQR != 0)
            {
                // When grid1.Rows is greater than 1, the product's company is compared with the
                // stored empresa. Otherwise this product's company becomes the reference that
                // later products are compared against.
                if (grid1.Rows > 1)
                {
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa)
                        swEmpresas = true;
                }
                else empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);

                if (swEmpresas == true)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // swEmpresas is only ever set to true by the comparison above, so it is reset
                    // here before returning; otherwise every later call under a voucher would be
                    // rejected.
                    swEmpresas = false;
                    return;
                }
            }

            // If ConsultaProductos returns no rows, nothing is added and the totals and label
            // colours are left alone. Execution still falls through to HabilitacionFacturacion and
            // InsertaProductosAcumulados at the end.
            DataTable Producto = Menu3.ConsultaProductos(CodigoProducto);
            if (Producto.Rows.Count > 0)
            {

                string NIT = Producto.Rows[0]["NIT"].ToString();
                string CodigoSIN, CodigoSIN2;
                CodigoSIN = Producto.Rows[0]["ARTICULO"].ToString();
                // CodigoSIN2 is a copy of the article name and is written to column 10 only when a
                // new row is created. Incrementing an existing row leaves column 10 as it was.
                CodigoSIN2 = CodigoSIN;
                // PF is fixed at 0.00, so columns 4 and 5 of a new row both read 0.00. When a row
                // is incremented, column 5 becomes 0 times the quantity, for example 0 × 3 = 0.00.
                string PF = "0.00";

                string LRelleno = "";
                // LRelleno holds the same letter that is later written to column 11 ("L" when
                // LocalLLevar is true, otherwise "P"). It is passed into the repeat search along
                // with the product code and the characteristic values.
                if (LocalLLevar)
                {
                    LRelleno = "L";
                }
                else
                {
                    LRelleno = "P";
                }

                string caract1 = codigoPadre;
                string caract2 = codigoPadre2;


                // Any nonzero indice is used directly as a grid row whose quantity is raised by
                // one; an indice of 0 makes the code append a new row instead.
                int indice = BuscaRepetidosSabores(CodigoProducto, LRelleno, caract1, comboEspecialnivel2, "", caract2);
                // When wcoi is 231, any match found is discarded, so a repeated product always
                // gets its own new row.
                if (wcoi == 231)
                    indice = 0;
                double valor_cantidad;
                double valor_cantidadPrecio;

                // WL_RECETA comes from Principal.ListaConfig through Convert.ToBoolean, so text
                // other than true or false (in any letter case) throws a FormatException. When it
                // is false, the ingredient checks are skipped and the product goes straight to the
                // add-or-increment code at the end of this if.
                bool LW_RECETA = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                if (LW_RECETA == true)
                {
                    // A non-empty result from ObtieneInsumosNecesarios for branch CodSuc is the
                    // only case that adds the product without warnings. An empty result leads to
                    // the missing-ingredient path.
                    DataTable dt = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);

                    if (dt.Rows.Count > 0)
                    {
                        if (indice == 0)
                        {
                            // Growing Rows first makes the new row index grid1.Rows - 1, and every
                            // write below targets that index, so these statements must stay after
                            // the increment.
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = CodigoSIN2;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            // A new row starts at quantity 1.00, with the product code in column
                            // 1, the NIT in column 13, and caract1, comboEspecialnivel2 and
                            // caract2 in columns 14 to 16.
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                            grid1.Cell(grid1.Rows - 1, 3).Text = Producto.Rows[0]["ARTICULO"].ToString();
                            grid1.Cell(grid1.Rows - 1, 4).Text = PF;
                            grid1.Cell(grid1.Rows - 1, 5).Text = PF;
                            grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                            grid1.Cell(grid1.Rows - 1, 14).Text = caract1;
                            grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel2;
                            grid1.Cell(grid1.Rows - 1, 16).Text = caract2;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            // The row's first two cells are selected and the row is auto-fitted
                            // before ActualizaBotonExtras runs, so that call runs with the new row
                            // already selected.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();
                            // Marking the row: when LocalLLevar is true, columns 1 to 5 turn
                            // DodgerBlue and column 11 gets "L"; otherwise they turn red and
                            // column 11 gets "P". Either way, columns 2 and 3 are italicised using
                            // a font built from grid1.Font.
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
                            // Increment example: a quantity of "2.00" parses to 2, becomes 3 and
                            // is written back as "3.00". The "##,##0.00" format keeps two decimals
                            // and groups thousands, so 1234 shows as 1,234.00 where the culture
                            // groups with commas. Only columns 2, 3, 5 and 13 are rewritten;
                            // columns 1, 4, 10 and 14 to 16 keep their earlier values.
                            valor_cantidad = TipoDouble(grid1.Cell(indice, 2).Text) + 1;
                            grid1.Cell(indice, 2).Text = valor_cantidad.ToString("##,##0.00");
                            valor_cantidadPrecio = TipoDouble(PF) * valor_cantidad;
                            grid1.Cell(indice, 5).Text = valor_cantidadPrecio.ToString("##,##0.00");
                            grid1.Cell(indice, 13).Text = NIT;
                            grid1.Cell(indice, 3).Text = Producto.Rows[0]["ARTICULO"].ToString();
                            grid1.Range(indice, 1, indice, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(indice, 3).WrapText = true;
                            grid1.Row(indice).AutoFit();

                            if (LocalLLevar)
                            {
                                grid1.Cell(indice, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(indice, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(indice, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(indice, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(indice, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(indice, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(indice, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(indice, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(indice, 1).ForeColor = Color.Red;
                                grid1.Cell(indice, 2).ForeColor = Color.Red;
                                grid1.Cell(indice, 3).ForeColor = Color.Red;
                                grid1.Cell(indice, 4).ForeColor = Color.Red;
                                grid1.Cell(indice, 5).ForeColor = Color.Red;
                                grid1.Cell(indice, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(indice, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(indice, 11).Text = "P";
                            }
                        }


                    }
                    else//Verificacion de Insumos
                    {
                        // This path runs when the branch-specific query found no usable
                        // ingredients. Column 2 of each returned row is taken as the name of a
                        // missing ingredient.
                        DataTable dt2 = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                        string insumos_Faltantes = "";
                        // The loop counts from 1, so result row lp - 1 is stored in
                        // InsumosFaltantes[lp] and slot 0 is never written here. For three missing
                        // ingredients, slots 1 to 3 are filled and ContadorInsumosFaltantes ends
                        // at 3; with no rows, the counter keeps its previous value.
                        for (int lp = 1; lp <= dt2.Rows.Count; lp++)
                        {
                            insumos_Faltantes = insumos_Faltantes + "- " + dt2.Rows[lp - 1][2].ToString() + "\n";

                            InsumosFaltantes[lp] = dt2.Rows[lp - 1][2].ToString();
                            ContadorInsumosFaltantes = lp;
                        }
                        // When neither query returns any rows, the product is treated as having no
                        // recipe: the message is shown and the method returns before the totals
                        // and the final calls run.
                        if (dt2.Rows.Count > 0)
                        {
                            bool LW_SALDOINSUMO = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (LW_SALDOINSUMO == true)
                            {
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + insumos_Faltantes);
                            }
                        }
                        else
                        {
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }
                        // massss defaults to Yes, so the sale continues without asking when
                        // WL_SALDOINSUMO is false or when CajeroVendeDelivery is true. The same
                        // WL_SALDOINSUMO key read above also decides this question, so the list
                        // message and the question are shown or skipped together.
                        DialogResult massss = System.Windows.Forms.DialogResult.Yes;

                        bool LW_SALDOINSUMO2 = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (LW_SALDOINSUMO2 == true)
                        {

                            if (CajeroVendeDelivery == false)
                                massss = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", CommonClass.Funciones.BotonesG);
                        }
                        // Any answer other than Yes leaves the grid unchanged. Even so, totals are
                        // still recalculated and the final two calls still run.
                        if (massss == System.Windows.Forms.DialogResult.Yes)
                        {
                            // ExisteInsumosFaltantes is set to true here and is never cleared by
                            // this method, so it stays true for later calls.
                            ExisteInsumosFaltantes = true;
                            DataTable dt3 = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);

                            // The row is filled exactly as in the branch where ingredients are
                            // available, so changes to the column layout must be made in every
                            // copy.
                            if (indice == 0)
                            {
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = CodigoSIN2;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                                grid1.Cell(grid1.Rows - 1, 3).Text = Producto.Rows[0]["ARTICULO"].ToString();
                                grid1.Cell(grid1.Rows - 1, 4).Text = PF;
                                grid1.Cell(grid1.Rows - 1, 5).Text = PF;

                                grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                                grid1.Cell(grid1.Rows - 1, 14).Text = caract1;
                                grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel2;
                                grid1.Cell(grid1.Rows - 1, 16).Text = caract2;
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
                                valor_cantidad = TipoDouble(grid1.Cell(indice, 2).Text) + 1;
                                grid1.Cell(indice, 2).Text = valor_cantidad.ToString("##,##0.00");
                                valor_cantidadPrecio = TipoDouble(PF) * valor_cantidad;
                                grid1.Cell(indice, 5).Text = valor_cantidadPrecio.ToString("##,##0.00");
                                grid1.Cell(indice, 13).Text = NIT;
                                grid1.Cell(indice, 3).Text = Producto.Rows[0]["ARTICULO"].ToString();
                                grid1.Range(indice, 1, indice, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(indice, 3).WrapText = true;
                                grid1.Row(indice).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(indice, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(indice, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(indice, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(indice, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(indice, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(indice, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(indice, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(indice, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(indice, 1).ForeColor = Color.Red;
                                    grid1.Cell(indice, 2).ForeColor = Color.Red;
                                    grid1.Cell(indice, 3).ForeColor = Color.Red;
                                    grid1.Cell(indice, 4).ForeColor = Color.Red;
                                    grid1.Cell(indice, 5).ForeColor = Color.Red;
                                    grid1.Cell(indice, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(indice, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(indice, 11).Text = "P";
                                }
                            }
                        }
                    }
                }
                else
                {

                    // With recipe checking off, the product is added or incremented directly,
                    // without consulting any ingredients.
                    if (indice == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = CodigoSIN2;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                        grid1.Cell(grid1.Rows - 1, 3).Text = Producto.Rows[0]["ARTICULO"].ToString();
                        grid1.Cell(grid1.Rows - 1, 4).Text = PF;
                        grid1.Cell(grid1.Rows - 1, 5).Text = PF;
                        grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                        grid1.Cell(grid1.Rows - 1, 14).Text = caract1;
                        grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel2;
                        grid1.Cell(grid1.Rows - 1, 16).Text = caract2;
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
                        valor_cantidad = TipoDouble(grid1.Cell(indice, 2).Text) + 1;
                        grid1.Cell(indice, 2).Text = valor_cantidad.ToString("##,##0.00");
                        valor_cantidadPrecio = TipoDouble(PF) * valor_cantidad;
                        grid1.Cell(indice, 5).Text = valor_cantidadPrecio.ToString("##,##0.00");
                        grid1.Cell(indice, 13).Text = NIT;
                        grid1.Cell(indice, 3).Text = Producto.Rows[0]["ARTICULO"].ToString();
                        grid1.Range(indice, 1, indice, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(indice, 3).WrapText = true;
                        grid1.Row(indice).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(indice, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(indice, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(indice, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(indice, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(indice, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(indice, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(indice, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(indice, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(indice, 1).ForeColor = Color.Red;
                            grid1.Cell(indice, 2).ForeColor = Color.Red;
                            grid1.Cell(indice, 3).ForeColor = Color.Red;
                            grid1.Cell(indice, 4).ForeColor = Color.Red;
                            grid1.Cell(indice, 5).ForeColor = Color.Red;
                            grid1.Cell(indice, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(indice, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(indice, 11).Text = "P";
                        }
                    }
                }
                // Totals are recalculated before the voucher comparison below, so Bs.Text already
                // includes the row just added or incremented.
                RecalculoTotalesFacturacion();

                // Example: with a voucher of 50 and a total of 62.50, Bs, Literal, label1 and
                // label2 turn red. A total of 40, or a voucher of 0, sets them back to WhiteSmoke,
                // so the colour is reset on every call.
                if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR && (ValesQR.ValorValeQR != 0))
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
            // Both calls run on every path that does not return early, including when the product
            // lookup found nothing or the user declined to continue.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }
    }
}
