/*
 * Adds a product to the sale grid and keeps the totals shown on the form in step with it.
 * ArmaGrillaVenta first checks, when a voucher value is set, that every product comes from the
 * same company. It then reads the product's data and optionally checks its recipe ingredients.
 * Next it either appends a new grid row or raises the quantity of the row BuscaRepetidos finds,
 * then recomputes the totals from grid columns 5 and 19. The grid, the empresa and swEmpresas
 * fields, LocalLLevar and Vales.ValorVale are shared with the rest of the form. ValidaProductoSin
 * defers to the main form only when Principal.ActivaSFE is on.
 */
#region

using System;
using System.Data;
using System.Timers;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using FlexCell;
using System.Drawing;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;

#endregion

namespace VelleLio
{
    public partial class
        MenuVentaVistaPreviaHeladeria : Form
    {
        #region VISTAPREVIA

        /// <summary>
        /// Every branch that adds or raises a line ends at the shared totals block and then calls
        /// HabilitacionFacturacion and InsertaProductosAcumulados. The two early returns skip both
        /// the totals block and those calls: one for a product from another company under a
        /// voucher, one for a product with no recipe.
        /// </summary>
        public void ArmaGrillaVenta(string CodigoProducto)
        {
            // The company check runs only while a voucher amount is active. With ValorVale at 0,
            // products from any company can be mixed.
            if (Vales.ValorVale != 0)
            {
                // Row 0 is the header, so more than one row means a product line already exists.
                // The first product added sets empresa, and each later product is compared against
                // it.
                if (grid1.Rows > 1)
                {
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa)
                    {
                        swEmpresas = true;
                    }
                }
                else
                {
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);
                }
                if (swEmpresas)
                {
                    MessageBox.Show(
                        "El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise",
                        "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // The flag is cleared right after the warning so the next call starts
                    // unblocked. Otherwise every later product would be rejected as well.
                    swEmpresas = false;
                    return;
                }
            }
            // If the lookup returns no rows, the grid and the totals are left untouched.
            // HabilitacionFacturacion and InsertaProductosAcumulados still run at the end.
            DataTable dtDatos = Menu3.ConsultaProductosHeladeria(CodigoProducto);
            if (dtDatos.Rows.Count > 0)
            {
                string nitLocal = dtDatos.Rows[0]["NIT"].ToString();
                string ART = dtDatos.Rows[0]["ARTICULO"].ToString();
                // ARTREFERENCIA keeps a copy of the article name, which is written to column 10
                // only when a new row is created. On later increments, column 3 is refreshed from
                // ART instead.
                string ARTREFERENCIA = ART;
                string PRECIO = dtDatos.Rows[0]["PRECIO"].ToString();
                string sCantidadPromocion = dtDatos.Rows[0]["CANT_PROMOCION"].ToString();

                //Colocamos en el Grid el equivalente del detalle de la Presentacion
                string sEquivalenciadetalle = dtDatos.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();
                if (Convert.ToDouble(sEquivalenciadetalle) == 0)
                {
                    sEquivalenciadetalle = "1";
                }
                string ParaDondeVa = "";

                // The flag chosen here is passed to BuscaRepetidos, so the same product is kept on
                // separate rows for "L" and "P". It is also written to column 11 of whichever row
                // is touched.
                if (LocalLLevar)
                {
                    ParaDondeVa = "L";
                }
                else
                {
                    ParaDondeVa = "P";
                }

                string POTICEDE = "";
                // Registro is the index of an existing row matching the code, flag, POTICEDE and
                // comboEspecialnivel0, or 0 when none matches. Because row 0 is the header, 0
                // safely means "add a new row" in every branch below.
                int Registro = BuscaRepetidos(CodigoProducto, ParaDondeVa, POTICEDE, comboEspecialnivel0, "");
                double CANTIDAD1, PRECIOS, PRECIOCANTIDAD1;
                //Verificamos si esta habilitado el control de insumos
                bool tmpWlReceta = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                // When WL_RECETA is true, ingredient stock decides between the normal path and the
                // missing-ingredients path. When it is false, the product goes straight to the
                // plain add/increment at the bottom.
                if (tmpWlReceta)
                {
                    // A non-empty result from ObtieneInsumosNecesarios takes the normal
                    // add/increment path. An empty one moves on to the query for missing
                    // ingredients.
                    DataTable chkInsumos = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc); //chequeo insumos
                    if (chkInsumos.Rows.Count > 0)
                    {
                        if (Registro == 0)
                        {
                            // Growing Rows by one makes Rows - 1 the index of the new line, and
                            // every cell write below uses that index.
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = ARTREFERENCIA;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            // The quantity starts at one unit times CANT_PROMOCION, so a promotion
                            // quantity of 2 shows "2.00". Columns 4 and 5 both start at PRECIO
                            // because the line total for one unit equals the unit price.
                            grid1.Cell(grid1.Rows - 1, 2).Text = (1*Convert.ToDouble(sCantidadPromocion)).ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 3).Text = ART;
                            grid1.Cell(grid1.Rows - 1, 4).Text = PRECIO;
                            grid1.Cell(grid1.Rows - 1, 5).Text = PRECIO;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nitLocal;
                            grid1.Cell(grid1.Rows - 1, 14).Text = POTICEDE;
                            grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;
                            //Ponemos el precio del detalle en le grid 
                            grid1.Cell(grid1.Rows - 1, 18).Text = sEquivalenciadetalle;

                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            //Diferenciamos el codigo de referencia para mesa
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            // ActualizaBotonExtras is called after the new row has been filled and
                            // selected. This way it runs with the added line already in the grid.
                            ActualizaBotonExtras();
                            // The whole visible line (columns 1 to 5) is coloured by destination:
                            // DodgerBlue with "L" when LocalLLevar is true, red with "P"
                            // otherwise.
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
                            // Column 2 holds units times CANT_PROMOCION, so dividing recovers the
                            // unit count before adding one. Example: promotion 2 and a cell
                            // showing 4.00 give 4/2 + 1 = 3 units, and the cell is rewritten as
                            // 6.00. A CANT_PROMOCION of 0 would make this division invalid.
                            CANTIDAD1 = TipoDouble(grid1.Cell(Registro, 2).Text)/Convert.ToDouble(sCantidadPromocion) + 1;
                            grid1.Cell(Registro, 2).Text = (CANTIDAD1*Convert.ToDouble(sCantidadPromocion)).ToString("##,##0.00");
                            PRECIOS = TipoDouble(PRECIO);
                            PRECIOCANTIDAD1 = PRECIOS*CANTIDAD1;
                            // The line total is rebuilt from PRECIO times the unit count, not by
                            // adding to the old total. Continuing the example, a price of 15 gives
                            // 15 × 3 = 45.00.
                            grid1.Cell(Registro, 5).Text = PRECIOCANTIDAD1.ToString("##,##0.00");
                            // On an existing line only the NIT and the article name are refreshed.
                            // Columns 14, 15 and 18 keep the values written when the row was
                            // created.
                            grid1.Cell(Registro, 13).Text = nitLocal;
                            grid1.Cell(Registro, 3).Text = ART;
                            grid1.Range(Registro, 1, Registro, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(Registro, 3).WrapText = true;
                            grid1.Row(Registro).AutoFit();
                            //Diferenciamos el codigo de referencia para mesa
                            if (LocalLLevar)
                            {
                                grid1.Cell(Registro, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Registro, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Registro, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Registro, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Registro, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(Registro, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(Registro, 1).ForeColor = Color.Red;
                                grid1.Cell(Registro, 2).ForeColor = Color.Red;
                                grid1.Cell(Registro, 3).ForeColor = Color.Red;
                                grid1.Cell(Registro, 4).ForeColor = Color.Red;
                                grid1.Cell(Registro, 5).ForeColor = Color.Red;
                                grid1.Cell(Registro, 11).Text = "P";
                            }
                        }
                    }
                    else
                    {
                        //Insumos Faltantes
                        DataTable chkInsumosFaltantes = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc); //chequeo insumos faltantes
                        //Loop para armar la lista de los insumos faltantes
                        string sInsumosFaltantes = "";
                        // The loop is 1-based, so InsumosFaltantes is filled from index 1 and slot
                        // 0 is left untouched. ContadorInsumosFaltantes ends equal to the number
                        // of rows, and the array must have room for that many plus one.
                        for (int i = 1; i <= chkInsumosFaltantes.Rows.Count; i++)
                        {
                            // Column index 2 of each missing-ingredient row supplies both the line
                            // in the message and the entry stored in the array.
                            sInsumosFaltantes = sInsumosFaltantes + "- " + chkInsumosFaltantes.Rows[i - 1][2] + "\n";
                            InsumosFaltantes[i] = chkInsumosFaltantes.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }

                        // Missing ingredients are reported only when WL_SALDOINSUMO is true.
                        // Either way, the product is still added below.
                        if (chkInsumosFaltantes.Rows.Count > 0)
                        {
                            bool tmpWlSaldoinsumo = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO",
                                Principal.ListaConfig));
                            if (tmpWlSaldoinsumo)
                            {
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" +
                                                sInsumosFaltantes);
                            }
                        }
                        else
                        {
                            // No available ingredients and no missing ones means the product has
                            // no recipe rows at all. The method returns here, before the totals
                            // and the closing calls.
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }
                        DialogResult answerInsumos;
                        answerInsumos = DialogResult.Yes;

                        // Because answerInsumos is set to Yes just above, this branch always runs.
                        // The product is added despite the shortage, and ExisteInsumosFaltantes is
                        // raised for the rest of the form.
                        if (answerInsumos == DialogResult.Yes)
                        {
                            ExisteInsumosFaltantes = true;
                            DataTable InsumosSinCondicion = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                            if (Registro == 0)
                            {
                                // This new-row path fills the same visible columns, plus 10, 13
                                // and 18, as the normal path.
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = ARTREFERENCIA;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = (1*Convert.ToDouble(sCantidadPromocion)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 3).Text = ART;
                                grid1.Cell(grid1.Rows - 1, 4).Text = PRECIO;
                                grid1.Cell(grid1.Rows - 1, 5).Text = PRECIO;
                                grid1.Cell(grid1.Rows - 1, 13).Text = nitLocal;
                                //Ponemos el precio del detalle en le grid 
                                grid1.Cell(grid1.Rows - 1, 18).Text = sEquivalenciadetalle;

                                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                                //Diferenciamos el codigo de referencia para mesa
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
                                // Same unit recovery as the normal path: stored quantity divided
                                // by CANT_PROMOCION, plus one. The total is then rebuilt as PRECIO
                                // times units.
                                CANTIDAD1 = TipoDouble(grid1.Cell(Registro, 2).Text)/Convert.ToDouble(sCantidadPromocion) + 1;
                                grid1.Cell(Registro, 2).Text = (CANTIDAD1*Convert.ToDouble(sCantidadPromocion)).ToString("##,##0.00");
                                PRECIOS = TipoDouble(PRECIO);
                                PRECIOCANTIDAD1 = PRECIOS*CANTIDAD1;
                                grid1.Cell(Registro, 5).Text = PRECIOCANTIDAD1.ToString("##,##0.00");
                                grid1.Cell(Registro, 13).Text = nitLocal;
                                grid1.Cell(Registro, 3).Text = ART;
                                grid1.Range(Registro, 1, Registro, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(Registro, 3).WrapText = true;
                                grid1.Row(Registro).AutoFit();
                                //Diferenciamos el codigo de referencia para mesa
                                if (LocalLLevar)
                                {
                                    grid1.Cell(Registro, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(Registro, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(Registro, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(Registro, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(Registro, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(Registro, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(Registro, 1).ForeColor = Color.Red;
                                    grid1.Cell(Registro, 2).ForeColor = Color.Red;
                                    grid1.Cell(Registro, 3).ForeColor = Color.Red;
                                    grid1.Cell(Registro, 4).ForeColor = Color.Red;
                                    grid1.Cell(Registro, 5).ForeColor = Color.Red;
                                    grid1.Cell(Registro, 11).Text = "P";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With ingredient control off, no stock query runs and the product is always
                    // added or incremented.
                    if (Registro == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = ARTREFERENCIA;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = (1*Convert.ToDouble(sCantidadPromocion)).ToString("##,##0.00");
                        grid1.Cell(grid1.Rows - 1, 3).Text = ART;
                        grid1.Cell(grid1.Rows - 1, 4).Text = PRECIO;
                        grid1.Cell(grid1.Rows - 1, 5).Text = PRECIO;
                        grid1.Cell(grid1.Rows - 1, 13).Text = nitLocal;
                        grid1.Cell(grid1.Rows - 1, 14).Text = POTICEDE;
                        grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;
                        //Ponemos el precio del detalle en le grid 
                        grid1.Cell(grid1.Rows - 1, 18).Text = sEquivalenciadetalle;

                        grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                        //Diferenciamos el codigo de referencia para mesa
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
                        // Example: promotion 1, cell showing 2.00, price 10 gives 3 units, a
                        // quantity of 3.00 and a line total of 30.00.
                        CANTIDAD1 = TipoDouble(grid1.Cell(Registro, 2).Text)/Convert.ToDouble(sCantidadPromocion) + 1;
                        grid1.Cell(Registro, 2).Text = (CANTIDAD1*Convert.ToDouble(sCantidadPromocion)).ToString("##,##0.00");
                        PRECIOS = TipoDouble(PRECIO);
                        PRECIOCANTIDAD1 = PRECIOS*CANTIDAD1;
                        grid1.Cell(Registro, 5).Text = PRECIOCANTIDAD1.ToString("##,##0.00");
                        grid1.Cell(Registro, 13).Text = nitLocal;
                        grid1.Cell(Registro, 3).Text = ART;
                        grid1.Range(Registro, 1, Registro, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(Registro, 3).WrapText = true;
                        grid1.Row(Registro).AutoFit();
                        //Diferenciamos el codigo de referencia para mesa
                        if (LocalLLevar)
                        {
                            grid1.Cell(Registro, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Registro, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Registro, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Registro, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Registro, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(Registro, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(Registro, 1).ForeColor = Color.Red;
                            grid1.Cell(Registro, 2).ForeColor = Color.Red;
                            grid1.Cell(Registro, 3).ForeColor = Color.Red;
                            grid1.Cell(Registro, 4).ForeColor = Color.Red;
                            grid1.Cell(Registro, 5).ForeColor = Color.Red;
                            grid1.Cell(Registro, 11).Text = "P";
                        }
                    }
                }
                // Both totals are recomputed by summing whole columns rather than adjusting them
                // by the change, so new rows and incremented rows are counted the same way. Column
                // 5 feeds Bs and column 19 feeds Ice.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                // QuitarComas removes the group separators produced by the "##,##0.00" format
                // before the amount goes to Numalet.ToCardinal. The uppercased result is shown in
                // Literal.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
                // When a voucher is active, the total labels turn red once the sale exceeds its
                // value. Example: ValorVale 50 and Bs 60 gives red, while ValorVale 0 always gives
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
            // These calls run after every path that reaches the end of the method, including a
            // product code with no data rows.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }

        #endregion

        /// <summary>
        /// Returns the main form's ValidaProductoSin result for the code when Principal.ActivaSFE
        /// is on. Otherwise every product passes with true.
        /// </summary>
        private bool ValidaProductoSin(string pCodigoProducto)
        {
            bool resp = true;
            if (Principal.ActivaSFE)
            {
                resp = Principal.FPrincipal.ValidaProductoSin(pCodigoProducto);
                return resp;
            }

            return true;
        }
    }
}
