/*
 * Adds a product sold at no price to the sales grid grid1 of the express billing form, either as a
 * new row or by adding one to the quantity of a row that BuscaRepetidosSabores reports as
 * matching. Before touching the grid it validates the product and, while a voucher amount is
 * active, makes sure every row belongs to the same company. With the WL_RECETA setting on, it
 * checks recipe ingredients first, lists any shortages and may ask the cashier whether to go on.
 * After the grid changes it recomputes the total and its amount in words, turns them red when they
 * exceed the voucher value, and then calls HabilitacionFacturacion and InsertaProductosAcumulados.
 */
using System;
using System.Data;
using System.Drawing;
using BusinessLogic;
using CommonClass;
using FlexCell;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Management;
using System.IO.Ports;


namespace VelleLio.Alratia
{
    public partial class CamFacturacionExpress : Form
    {
        /// <summary>
        /// Entry point for a zero-price product: codigoPadre and codigoPadre2 are stored in columns
        /// 14 and 16 of the row, and nombreProducto replaces the catalogue name only when
        /// _UsarNombreBoton is set. Any early return skips the closing calls to
        /// HabilitacionFacturacion and InsertaProductosAcumulados. Those returns happen on failed
        /// validation, on a company mismatch in voucher mode, and when the product has no recipe. A
        /// declined prompt or an unknown product code still reaches those calls.
        /// </summary>
        public void ArmaGrillaVentaSinPrecio(string CodigoProducto, string codigoPadre, string codigoPadre2, string nombreProducto)
        {
            // Validation comes first, so a rejected code leaves the grid, the totals and the
            // shared company state exactly as they were.
            if (!ValidaProductoSin(CodigoProducto)) return;

            // A nonzero Vales.ValorVale means a voucher amount is in use, and all products on the
            // sale must then come from a single company.
            if (Vales.ValorVale != 0)
            {
                // With more than one grid row the product's company is compared with the one
                // already recorded. Otherwise this product is the first and its company becomes
                // _Empresa for the checks on later calls.
                if (grid1.Rows > 1)
                {
                    if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != _Empresa)
                        _SwEmpresas = true;
                }
                else
                    _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);

                // _SwEmpresas is only raised by the comparison above, so a product of the recorded
                // company passes straight through to the lookup.
                if (_SwEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise",
                                    "Mensaje al Usuario",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);

                    // The flag is cleared before returning so the next product is judged on its
                    // own company rather than blocked by this mismatch.
                    _SwEmpresas = false;
                    return;
                }
            }

            // If the code finds no product row the whole grid and totals block is skipped, but the
            // closing calls at the end still run.
            DataTable dt1 = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
            if (dt1.Rows.Count > 0)
            {
                string NIT = dt1.Rows[0]["NIT"].ToString();
                string NombreProducto1;

                // The button text is preferred when _UsarNombreBoton is set; otherwise the
                // ARTICULO column of the catalogue row names the product.
                if (_UsarNombreBoton)
                    NombreProducto1 = nombreProducto;
                else
                    NombreProducto1 = dt1.Rows[0]["ARTICULO"].ToString();

                string NombreProducto = NombreProducto1;
                // The same "0.00" string serves as unit price and subtotal, so every row this
                // method creates or updates carries zero in columns 4 and 5.
                string cantidad = "0.00";
                string Lp;
                // Lp is "L" for local orders and "P" for take-away. The same letter is written
                // later to column 11 of the row, alongside the blue or red colouring.
                if (LocalLLevar)
                {
                    Lp = "L";//Local
                }
                else
                {
                    Lp = "P";//Para LLevar
                }

                string codigopadre = codigoPadre;
                string codigoPadre24 = codigoPadre2;

                string NomPadre = _ComboEspecialnivel2;
                // Zero means no matching row was found and a new one must be appended. Any other
                // value is used directly as the grid row index to update.
                int verificaepetido = BuscaRepetidosSabores(CodigoProducto, Lp, codigopadre, _ComboEspecialnivel2, "", codigoPadre24);

                double cantidad1;
                double ValorSubtotal;
                // WL_RECETA switches on recipe control. Convert.ToBoolean only accepts a "True" or
                // "False" text here, so other values in the configuration would throw.
                bool Combos = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                if (Combos)
                {
                    // Rows returned here mean the branch _CodSucursal can cover the recipe, and
                    // the product is added without any shortage message.
                    DataTable dt = _MenuVentasControlador.ObtieneInsumosNecesarios(1, CodigoProducto, _CodSucursal);

                    if (dt.Rows.Count > 0)
                    {
                        if (verificaepetido == 0) //"es producto nuevo
                        {
                            // The grid is grown by one and Rows - 1 is then the index of the new
                            // last row that all the cells below refer to.
                            grid1.Rows += 1;

                            // Column layout used throughout: 1 code, 2 quantity, 3 display name, 4
                            // unit price, 5 subtotal, 10 name, 13 NIT, 14 and 16 parent codes, 15
                            // the name from _ComboEspecialnivel2.
                            grid1.Cell(grid1.Rows - 1, 10).Text = NombreProducto;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";  //Cantidad
                            grid1.Cell(grid1.Rows - 1, 3).Text = NombreProducto1;
                            grid1.Cell(grid1.Rows - 1, 4).Text = cantidad;//PU
                            grid1.Cell(grid1.Rows - 1, 5).Text = cantidad;//Subtotal
                            grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                            grid1.Cell(grid1.Rows - 1, 14).Text = codigopadre;
                            grid1.Cell(grid1.Rows - 1, 15).Text = NomPadre;
                            grid1.Cell(grid1.Rows - 1, 16).Text = codigoPadre24;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            // Selecting the code and quantity cells marks the new line, and
                            // AutoFit lets the row grow to show the wrapped name in column 3.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();

                            // Local rows get DodgerBlue text and "L" in column 11; take-away rows
                            // get red text and "P". Quantity and name are shown in italics in both
                            // cases.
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
                            // The existing quantity is read back and increased by one. For
                            // example, "2.00" becomes 3 and is written as "3.00". The subtotal is
                            // 0 × 3, which is written as "0.00".
                            cantidad1 = TipoDouble(grid1.Cell(verificaepetido, 2).Text) + 1;
                            cantidad1 = Convert.ToDouble(cantidad1);
                            grid1.Cell(verificaepetido, 2).Text = cantidad1.ToString("##,##0.00");
                            ValorSubtotal = (TipoDouble(cantidad) * cantidad1);
                            grid1.Cell(verificaepetido, 5).Text = ValorSubtotal.ToString("##,##0.00");
                            // NIT and display name are rewritten on the existing row, so they
                            // follow the latest catalogue data and the latest button name.
                            grid1.Cell(verificaepetido, 13).Text = NIT;
                            grid1.Cell(verificaepetido, 3).Text = NombreProducto;
                            grid1.Range(verificaepetido, 1, verificaepetido, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(verificaepetido, 3).WrapText = true;
                            grid1.Row(verificaepetido).AutoFit();

                            // The existing row is recoloured to match the current mode, so a
                            // repeat in the other mode changes the colour and letter of that row.
                            if (LocalLLevar)
                            {
                                grid1.Cell(verificaepetido, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(verificaepetido, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(verificaepetido, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(verificaepetido, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(verificaepetido, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(verificaepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(verificaepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(verificaepetido, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(verificaepetido, 1).ForeColor = Color.Red;
                                grid1.Cell(verificaepetido, 2).ForeColor = Color.Red;
                                grid1.Cell(verificaepetido, 3).ForeColor = Color.Red;
                                grid1.Cell(verificaepetido, 4).ForeColor = Color.Red;
                                grid1.Cell(verificaepetido, 5).ForeColor = Color.Red;
                                grid1.Cell(verificaepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(verificaepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(verificaepetido, 11).Text = "P";
                            }
                        }
                    }
                    else
                    {
                        // Runs when the branch cannot cover the recipe: this query returns the
                        // ingredients that are short, with their name in the third column.
                        DataTable dt12 = _MenuVentasControlador.ObtieneInsumosFaltantes(1, CodigoProducto, _CodSucursal);
                        string fal = "";
                        // The loop counts from 1, so the names fill InsumosFaltantes from index 1
                        // and ContadorInsumosFaltantes ends equal to the row count. For example,
                        // two rows A and B give "- A\n- B\n", InsumosFaltantes[1] = A, [2] = B and
                        // a counter of 2.
                        for (int i = 1; i <= dt12.Rows.Count; i++)
                        {
                            fal = fal + "- " + dt12.Rows[i - 1][2] + "\n";

                            InsumosFaltantes[i] = dt12.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }

                        // With no needed and no missing ingredients there is no recipe to check
                        // against, and the method returns before the closing calls.
                        if (dt12.Rows.Count > 0)
                        {
                            // The shortage list is shown only when WL_SALDOINSUMO is on. With it
                            // off, the list is still stored in InsumosFaltantes.
                            bool SaldoInsumo = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (SaldoInsumo)
                            {
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + fal);
                            }
                        }
                        else
                        {
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }

                        // The answer starts as Yes, so the product is added without asking when
                        // WL_SALDOINSUMO is off or CajeroVendeDelivery is true.
                        DialogResult Respuesta2 = DialogResult.Yes;
                        bool CtrlCon = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (CtrlCon)
                        {
                            if (CajeroVendeDelivery==false)
                                Respuesta2 = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", Funciones.BotonesG);
                        }

                        // Any answer other than Yes adds nothing. The totals are still recomputed
                        // and the closing calls still run.
                        if (Respuesta2 == DialogResult.Yes)
                        {
                            // ExisteInsumosFaltantes is set here and never cleared in this method,
                            // so it stays true for the rest of the sale once any short product is
                            // accepted.
                            ExisteInsumosFaltantes = true;

                            DataTable dt2 = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);

                            // The new-row and repeat-row steps below match the ones used when
                            // ingredients are sufficient.
                            if (verificaepetido == 0) //"es producto nuevo
                            {
                                grid1.Rows += 1;

                                grid1.Cell(grid1.Rows - 1, 10).Text = NombreProducto;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";  //Cantidad
                                grid1.Cell(grid1.Rows - 1, 3).Text = NombreProducto1;
                                grid1.Cell(grid1.Rows - 1, 4).Text = cantidad;//PU
                                grid1.Cell(grid1.Rows - 1, 5).Text = cantidad;//Subtotal
                                grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                                grid1.Cell(grid1.Rows - 1, 14).Text = codigopadre;
                                grid1.Cell(grid1.Rows - 1, 15).Text = NomPadre;
                                grid1.Cell(grid1.Rows - 1, 16).Text = codigoPadre24;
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
                                // Same increment as in the other branches: the quantity grows by
                                // one while the zero unit price keeps the subtotal at "0.00".
                                cantidad1 = TipoDouble(grid1.Cell(verificaepetido, 2).Text) + 1;
                                cantidad1 = Convert.ToDouble(cantidad1);
                                grid1.Cell(verificaepetido, 2).Text = cantidad1.ToString("##,##0.00");
                                ValorSubtotal = (TipoDouble(cantidad) * cantidad1);
                                grid1.Cell(verificaepetido, 5).Text = ValorSubtotal.ToString("##,##0.00");
                                grid1.Cell(verificaepetido, 13).Text = NIT;
                                grid1.Cell(verificaepetido, 3).Text = NombreProducto;
                                grid1.Range(verificaepetido, 1, verificaepetido, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(verificaepetido, 3).WrapText = true;
                                grid1.Row(verificaepetido).AutoFit();

                                // Recolouring follows the current local or take-away mode, as in
                                // the other repeat branches.
                                if (LocalLLevar)
                                {
                                    grid1.Cell(verificaepetido, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(verificaepetido, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(verificaepetido, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(verificaepetido, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(verificaepetido, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(verificaepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(verificaepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(verificaepetido, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(verificaepetido, 1).ForeColor = Color.Red;
                                    grid1.Cell(verificaepetido, 2).ForeColor = Color.Red;
                                    grid1.Cell(verificaepetido, 3).ForeColor = Color.Red;
                                    grid1.Cell(verificaepetido, 4).ForeColor = Color.Red;
                                    grid1.Cell(verificaepetido, 5).ForeColor = Color.Red;
                                    grid1.Cell(verificaepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(verificaepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(verificaepetido, 11).Text = "P";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With WL_RECETA off no ingredient query is made and the product is always
                    // added or incremented.
                    if (verificaepetido == 0) //"es producto nuevo
                    {
                        grid1.Rows += 1;

                        grid1.Cell(grid1.Rows - 1, 10).Text = NombreProducto;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";  //Cantidad
                        grid1.Cell(grid1.Rows - 1, 3).Text = NombreProducto1;
                        grid1.Cell(grid1.Rows - 1, 4).Text = cantidad;//PU
                        grid1.Cell(grid1.Rows - 1, 5).Text = cantidad;//Subtotal
                        grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                        grid1.Cell(grid1.Rows - 1, 14).Text = codigopadre;
                        grid1.Cell(grid1.Rows - 1, 15).Text = NomPadre;
                        grid1.Cell(grid1.Rows - 1, 16).Text = codigoPadre24;
                        grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                        grid1.Row(grid1.Rows - 1).AutoFit();
                        ActualizaBotonExtras();

                        // The colours and the column 11 letter follow LocalLLevar, as in the
                        // recipe branches.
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
                        // Same increment with a zero subtotal; the quantity text uses the
                        // "##,##0.00" pattern, so 1234 would show as "1,234.00".
                        cantidad1 = TipoDouble(grid1.Cell(verificaepetido, 2).Text) + 1;
                        cantidad1 = Convert.ToDouble(cantidad1);
                        grid1.Cell(verificaepetido, 2).Text = cantidad1.ToString("##,##0.00");
                        ValorSubtotal = (TipoDouble(cantidad) * cantidad1);
                        grid1.Cell(verificaepetido, 5).Text = ValorSubtotal.ToString("##,##0.00");
                        grid1.Cell(verificaepetido, 13).Text = NIT;
                        grid1.Cell(verificaepetido, 3).Text = NombreProducto;
                        grid1.Range(verificaepetido, 1, verificaepetido, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(verificaepetido, 3).WrapText = true;
                        grid1.Row(verificaepetido).AutoFit();

                        if (LocalLLevar)
                        {
                            grid1.Cell(verificaepetido, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(verificaepetido, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(verificaepetido, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(verificaepetido, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(verificaepetido, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(verificaepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(verificaepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(verificaepetido, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(verificaepetido, 1).ForeColor = Color.Red;
                            grid1.Cell(verificaepetido, 2).ForeColor = Color.Red;
                            grid1.Cell(verificaepetido, 3).ForeColor = Color.Red;
                            grid1.Cell(verificaepetido, 4).ForeColor = Color.Red;
                            grid1.Cell(verificaepetido, 5).ForeColor = Color.Red;
                            grid1.Cell(verificaepetido, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(verificaepetido, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(verificaepetido, 11).Text = "P";
                        }
                    }
                }

                // The total is rebuilt from the whole grid, not from this row alone: Bs sums
                // column 5 and Ice sums column 19. QuitarComas strips thousands separators before
                // Numalet turns the amount into words. For example, "1,234.50" is passed as
                // "1234.50".
                Bs.Text = (SumaColumna(grid1, 5)).ToString("##,##0.00");
                Ice.Text = (SumaColumna(grid1, 19)).ToString("##,##0.00");
                _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = _Literalbs.ToUpper();

                // The total turns red only when a voucher is active and the sum exceeds it. For
                // example, ValorVale 100 and Bs "120.00" gives red, while ValorVale 0 always keeps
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

            // These two calls run whenever no early return was taken, including when the product
            // code was not found or the cashier declined the shortage prompt.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }
    }
}
