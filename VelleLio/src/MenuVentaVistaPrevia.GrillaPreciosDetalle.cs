/*
 * Adds one product to the sale grid grid1 of the MenuVentaVistaPrevia form as two lines. The first
 * is a wholesale line marked "M", whose quantity comes from txtCantMayorista. The second is a unit
 * line marked "U", whose quantity comes from txtCantUnitaria. Each line either appends a new row
 * or, when BuscaRepetidos returns a row index, is merged into that row. When the WL_RECETA setting
 * is on, each line first passes a recipe check through Menu3, which can warn, ask or stop.
 * Afterwards the column sums go to Bs and Ice, the total in words goes to Literal, and
 * HabilitacionFacturacion and InsertaProductosAcumulados run.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonClass;
using DataAccessLayer;
using System.Drawing.Printing;
using Microsoft.PointOfService;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;


namespace VelleLio
{
    public partial class MenuVentaVistaPrevia : Form
    {
        public void ArmaGrillaVentaPreciosDetalle(string CodigoProducto)
        {
            // A false result from ValidaProductoSin leaves the grid, the totals and every form
            // field untouched. It also skips HabilitacionFacturacion and
            // InsertaProductosAcumulados.
            if (!ValidaProductoSin(CodigoProducto)) return;
            // The company check runs only while a voucher amount is set in Vales.ValorVale. With a
            // zero voucher, products from any company can be mixed on the same sale.
            if (Vales.ValorVale != 0)
            {
                // Row 0 is never filled by this method, because new rows are always appended at
                // grid1.Rows - 1. So Rows of 1 means no item has been added yet. Example: with
                // Rows = 1, the first product's company is stored in empresa. With Rows = 3, each
                // new product's company is compared against that stored value, and a different one
                // raises swEmpresas.
                if (grid1.Rows > 1)
                {
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa)
                        swEmpresas = true;
                }
                else
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);

                // swEmpresas is cleared right after the warning, so the next product is checked
                // fresh rather than blocked by this result. The return comes before
                // ConsultaProductos, so nothing is added and the totals are not recomputed.
                if (swEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    swEmpresas = false;
                    return;
                }
            }

            // Only the first returned row is read. With no rows, execution jumps past all grid
            // work to HabilitacionFacturacion, and Bs, Ice and Literal keep their previous values.
            DataTable dt = Menu3.ConsultaProductos(CodigoProducto);
            if (dt.Rows.Count > 0)
            {
                string cod, art;
                // These values are kept as text. precio is written as-is into column 4 of
                // wholesale rows, so that cell shows the database's own formatting rather than the
                // "##,##0.00" pattern used for computed cells.
                string nit = dt.Rows[0]["NIT"].ToString();
                cod = dt.Rows[0]["ARTICULO"].ToString();
                art = cod;
                string um = dt.Rows[0]["UNIDAD"].ToString();
                string umd = dt.Rows[0]["UNIDAD_DETALLE"].ToString();
                string precio = dt.Rows[0]["PRECIO"].ToString();
                string preciod = dt.Rows[0]["PRECIO_DETALLE"].ToString();
                string ice = dt.Rows[0]["ICE"].ToString();
                string puDetalle = Convert.ToDouble(dt.Rows[0]["PRECIO_UNIT_DETALLE"]).ToString("##,##0.00");
                string equivalencia = dt.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();
                // This reads the same column as equivalencia and is likewise replaced by 1 when
                // zero. It serves only as the divisor in the unit-row excise formulas.
                string equivalenciaFlete = dt.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();
                // A zero equivalence becomes 1, so the wholesale-price-per-unit and excise
                // divisions below never divide by zero. A non-numeric or empty value throws here
                // instead.
                if (Convert.ToDouble(equivalencia) == 0)
                    equivalencia = "1";
                if (Convert.ToDouble(equivalenciaFlete) == 0)
                    equivalenciaFlete = "1";
                // CANT_PROMOCION multiplies every typed quantity before it is stored in column 2.
                // During merges, column 2 is divided by it again to recover the quantity the
                // cashier entered. Column 5 totals are always based on the entered quantity, not
                // on the multiplied one.
                string CantidadxPromocion = dt.Rows[0]["CANT_PROMOCION"].ToString();


                // The serving mode is passed to BuscaRepetidos, so a line only merges with a row
                // found for the same mode. It is also echoed in column 11 and in the row's text
                // colour.
                string Servir = "";
                if (LocalLLevar)
                {
                    Servir = "L";
                }
                else
                {
                    Servir = "P";
                }


                // obs is always empty in this method. It is still passed to BuscaRepetidos and
                // written to column 14 in some of the insert branches.
                string obs = "";
                // The recipe setting is read once and governs both the wholesale phase and the
                // unit phase.
                bool conReceta = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                // An index of 0 means no matching wholesale row exists, and a row is appended. Any
                // other value is the row that receives the new quantity.
                int ind = BuscaRepetidos(CodigoProducto, Servir, obs, comboEspecialnivel0, "M");
                // The same variable is reused later for the unit quantity from txtCantUnitaria.
                string cantMayorista = txtCantMayorista.Text.Trim();
                if (conReceta)
                {
                    // Any row returned for the product at branch CodSuc is taken as enough
                    // ingredients, and the line is added with no prompt. An empty result leads to
                    // the shortage path below.
                    DataTable dtinsumosne = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                    if (dtinsumosne.Rows.Count > 0)
                    {
                        #region Insercion a Grilla Venta
                        if (ind == 0)
                        {
                            // Column layout used by every insert: 1 holds the product code, 2 the
                            // quantity times the promotion, 3 the unit and article text, 4 the
                            // unit price, and 5 the line total. Column 10 holds the article, 11
                            // "L" or "P", 13 the NIT, 14 obs, and 15 comboEspecialnivel0. Column
                            // 17 holds "M" or "U", 18 the equivalence, 19 the ICE amount, and 20
                            // the ICE rate. Growing Rows first makes grid1.Rows - 1 the new row.
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = art;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;

                            // Example: typed 3 with promotion 2 stores "6.00" in column 2. With
                            // precio 10, column 5 gets 10 × 3 = "30.00", because the total uses
                            // the typed quantity, not the multiplied one.
                            grid1.Cell(grid1.Rows - 1, 2).Text = (Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion)).ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 3).Text = um + "-" + cod;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(precio) * Convert.ToDouble(cantMayorista)).ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                            grid1.Cell(grid1.Rows - 1, 14).Text = obs;
                            grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;
                            // With ICE off, both ICE cells get "0.00", so SumaColumna over column
                            // 19 adds nothing for this row.
                            if (!UsarICE)
                            {
                                grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                            }
                            else
                            {
                                // Example: 3 typed × promotion 2 × rate 1.5 gives "9.00" in column
                                // 19. The raw rate text goes to column 20.
                                grid1.Cell(grid1.Rows - 1, 19).Text = (Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion) * Convert.ToDouble(ice)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 20).Text = ice;
                            }


                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            // The text is written before the row is selected and auto-fitted, so
                            // the row height matches the wrapped description in column 3.
                            // ActualizaBotonExtras runs after each line is placed, once per
                            // inserted or merged row.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();

                            // Text colour in columns 1 to 5 and the letter in column 11 both
                            // follow LocalLLevar: blue with "L" when it is set, red with "P"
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

                            // Column 18 receives the equivalence after its zero-to-1 replacement,
                            // so a zero from the database is stored as "1".
                            grid1.Cell(grid1.Rows - 1, 17).Text = "M";
                            grid1.Cell(grid1.Rows - 1, 18).Text = equivalencia;
                        }
                        else
                        {
                            // Recovers the total entered quantity for the existing row. Column 2
                            // is divided by the promotion, then the new typed amount is added.
                            // Example: column 2 "4.00", promotion 2 and typed 3 give 4 / 2 + 3 =
                            // 5. The new column 2 is 4 + 3 × 2 = "10.00".
                            double cantEquivalencia = Convert.ToDouble(TipoDouble(grid1.Cell(ind, 2).Text) / Convert.ToDouble(CantidadxPromocion)) + Convert.ToDouble(cantMayorista);
                            cantEquivalencia = Convert.ToDouble(cantEquivalencia);
                            double nuevocantMayorista1 = TipoDouble(grid1.Cell(ind, 2).Text) + Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion);
                            grid1.Cell(ind, 2).Text = (nuevocantMayorista1).ToString("##,##0.00");
                            // Column 4 is not rewritten on a merge. The total is today's precio
                            // times the merged entered quantity. Example: precio 10 and 5 entered
                            // give "50.00".
                            double totalparciaUnitario = TipoDouble(precio) * cantEquivalencia;
                            grid1.Cell(ind, 5).Text = (totalparciaUnitario).ToString("##,##0.00");
                            grid1.Cell(ind, 13).Text = nit;

                            if (!UsarICE)
                            {
                                grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                            }
                            else
                            {
                                // Merged ICE is the whole new column 2 quantity times the rate,
                                // not just the added part. Example: "10.00" × 1.5 = "15.00".
                                grid1.Cell(ind, 19).Text = (Convert.ToDouble(nuevocantMayorista1) * Convert.ToDouble(ice)).ToString("##,##0.00");
                                grid1.Cell(ind, 20).Text = ice;
                            }



                            // Column 3 is rewritten with the current unit and article text, so an
                            // existing row picks up any change in the product's wholesale unit.
                            grid1.Cell(ind, 3).Text = um + "-" + cod;
                            grid1.Range(ind, 1, ind, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(ind, 3).WrapText = true;
                            grid1.Row(ind).AutoFit();
                            if (LocalLLevar)
                            {
                                grid1.Cell(ind, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ind, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ind, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ind, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ind, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ind, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(ind, 1).ForeColor = Color.Red;
                                grid1.Cell(ind, 2).ForeColor = Color.Red;
                                grid1.Cell(ind, 3).ForeColor = Color.Red;
                                grid1.Cell(ind, 4).ForeColor = Color.Red;
                                grid1.Cell(ind, 5).ForeColor = Color.Red;
                                grid1.Cell(ind, 11).Text = "P";
                            }


                            grid1.Cell(ind, 17).Text = "M";
                            grid1.Cell(ind, 18).Text = equivalencia;
                        }
                        #endregion
                    }

                    else
                    {
                        #region Obtenemos los insumos faltantes y verificamos el saldo de los insumos
                        // Shortage path: the ingredients reported for the product are listed,
                        // taking the name from column index 2 of each row. The listed names are
                        // copied into the form's InsumosFaltantes.
                        DataTable dtinsumosInsuf1s = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);

                        string insumosInsuficientes = "";

                        // The loop is 1-based. InsumosFaltantes is filled from index 1, and
                        // ContadorInsumosFaltantes ends equal to the row count. When no rows come
                        // back, neither is touched, and both keep earlier values.
                        for (int i = 1; i <= dtinsumosInsuf1s.Rows.Count; i++)
                        {

                            insumosInsuficientes += "- " + dtinsumosInsuf1s.Rows[i - 1][2].ToString() + "\n";
                            InsumosFaltantes[i] = dtinsumosInsuf1s.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }
                        // Two different empty results end differently. No necessary ingredients
                        // plus some missing ones means a shortage, shown only when WL_SALDOINSUMO
                        // is on. No rows from either query means the product has no recipe.
                        if (dtinsumosInsuf1s.Rows.Count > 0)
                        {
                            bool saldoInsumo = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (saldoInsumo)
                            {
                                _ = MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + insumosInsuficientes);
                            }
                        }
                        else
                        {
                            // Stopping here adds nothing, skips the unit phase, and also skips the
                            // totals and the two closing calls.
                            _ = MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }
                        // The answer defaults to Yes. So when WL_SALDOINSUMO is off, or
                        // CajeroVendeDelivery is set, the line is added without asking.
                        DialogResult mbox = DialogResult.Yes;
                        bool saldoInsumo1 = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (saldoInsumo1)
                        {
                            if (!CajeroVendeDelivery)
                                mbox = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", Funciones.BotonesG);
                        }

                        // Any answer other than Yes skips only the wholesale line. The unit phase
                        // still runs, repeats the same check and may ask again.
                        if (mbox == DialogResult.Yes)
                        {
                            // The flag is set for any confirmed shortage. It is never cleared in
                            // this method, so it stays true for later products too.
                            ExisteInsumosFaltantes = true;
                            #region Insercion a Grilla Venta
                            DataTable dtinsumosne1 = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                            if (ind == 0)
                            {
                                // Same insert as the recipe-satisfied wholesale case, with the
                                // same quantity, total and ICE formulas. The difference is that
                                // columns 14 and 15 are not written on this path.
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = art;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;


                                grid1.Cell(grid1.Rows - 1, 2).Text = (Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 3).Text = um + "-" + cod;
                                grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                                grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(precio) * Convert.ToDouble(cantMayorista)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                if (!UsarICE)
                                {
                                    grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                    grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                                }
                                else
                                {
                                    grid1.Cell(grid1.Rows - 1, 19).Text = (Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion) * Convert.ToDouble(ice)).ToString("##,##0.00");
                                    grid1.Cell(grid1.Rows - 1, 20).Text = ice;
                                }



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



                                grid1.Cell(grid1.Rows - 1, 17).Text = "M";
                                grid1.Cell(grid1.Rows - 1, 18).Text = equivalencia;
                            }
                            else
                            {
                                // Same merge as the recipe-satisfied wholesale case. Example:
                                // column 2 "6.00", promotion 3 and typed 1 give an entered
                                // quantity of 3, and column 2 becomes "9.00".
                                double cantEquivalencia = Convert.ToDouble(TipoDouble(grid1.Cell(ind, 2).Text) / Convert.ToDouble(CantidadxPromocion)) + Convert.ToDouble(cantMayorista);
                                cantEquivalencia = Convert.ToDouble(cantEquivalencia);
                                double nuevocantMayorista1 = TipoDouble(grid1.Cell(ind, 2).Text) + Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion);
                                grid1.Cell(ind, 2).Text = (nuevocantMayorista1).ToString("##,##0.00");
                                double totalparciaUnitario = TipoDouble(precio) * cantEquivalencia;
                                grid1.Cell(ind, 5).Text = (totalparciaUnitario).ToString("##,##0.00");
                                grid1.Cell(ind, 13).Text = nit;
                                if (!UsarICE)
                                {
                                    grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                    grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                                }
                                else
                                {
                                    grid1.Cell(ind, 19).Text = (Convert.ToDouble(nuevocantMayorista1) * Convert.ToDouble(ice)).ToString("##,##0.00");
                                    grid1.Cell(ind, 20).Text = ice;
                                }
                                grid1.Cell(ind, 3).Text = um + "-" + cod;
                                grid1.Range(ind, 1, ind, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(ind, 3).WrapText = true;
                                grid1.Row(ind).AutoFit();

                                if (LocalLLevar)
                                {
                                    grid1.Cell(ind, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ind, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ind, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ind, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ind, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ind, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(ind, 1).ForeColor = Color.Red;
                                    grid1.Cell(ind, 2).ForeColor = Color.Red;
                                    grid1.Cell(ind, 3).ForeColor = Color.Red;
                                    grid1.Cell(ind, 4).ForeColor = Color.Red;
                                    grid1.Cell(ind, 5).ForeColor = Color.Red;
                                    grid1.Cell(ind, 11).Text = "P";
                                }



                                grid1.Cell(ind, 17).Text = "M";
                                grid1.Cell(ind, 18).Text = equivalencia;
                            }
                            #endregion


                        }
                        #endregion
                    }
                }
                else
                {
                    // With WL_RECETA off, no ingredient query or prompt happens, and the wholesale
                    // line is always inserted or merged.
                    if (ind == 0)
                    {
                        // Full wholesale insert, including columns 14 and 15. It uses the same
                        // formulas as the recipe-satisfied case.
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = art;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;

                        grid1.Cell(grid1.Rows - 1, 2).Text = (Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion)).ToString("##,##0.00");
                        grid1.Cell(grid1.Rows - 1, 3).Text = um + "-" + cod;
                        grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(precio) * Convert.ToDouble(cantMayorista)).ToString("##,##0.00");
                        grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                        grid1.Cell(grid1.Rows - 1, 14).Text = obs;
                        grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;
                        if (!UsarICE)
                        {
                            grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                            grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                        }
                        else
                        {
                            grid1.Cell(grid1.Rows - 1, 19).Text = (Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion) * Convert.ToDouble(ice)).ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 20).Text = ice;
                        }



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


                        grid1.Cell(grid1.Rows - 1, 17).Text = "M";
                        grid1.Cell(grid1.Rows - 1, 18).Text = equivalencia;
                    }
                    else
                    {
                        // Merges by recovering the entered quantity. Example: column 2 "2.00",
                        // promotion 1 and typed 2 give 4, so the total is precio × 4.
                        double cantEquivalencia = Convert.ToDouble(TipoDouble(grid1.Cell(ind, 2).Text) / Convert.ToDouble(CantidadxPromocion)) + Convert.ToDouble(cantMayorista);
                        cantEquivalencia = Convert.ToDouble(cantEquivalencia);
                        double nuevocantMayorista1 = TipoDouble(grid1.Cell(ind, 2).Text) + Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion);
                        grid1.Cell(ind, 2).Text = (nuevocantMayorista1).ToString("##,##0.00");
                        double totalparciaUnitario = TipoDouble(precio) * cantEquivalencia;
                        grid1.Cell(ind, 5).Text = (totalparciaUnitario).ToString("##,##0.00");
                        grid1.Cell(ind, 13).Text = nit;
                        if (!UsarICE)
                        {
                            grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                            grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                        }
                        else
                        {
                            grid1.Cell(ind, 19).Text = (Convert.ToDouble(nuevocantMayorista1) * Convert.ToDouble(ice)).ToString("##,##0.00");
                            grid1.Cell(ind, 20).Text = ice;
                        }

                        grid1.Cell(ind, 3).Text = um + "-" + cod;
                        grid1.Range(ind, 1, ind, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(ind, 3).WrapText = true;
                        grid1.Row(ind).AutoFit();

                        if (LocalLLevar)
                        {
                            grid1.Cell(ind, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ind, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ind, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ind, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ind, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ind, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(ind, 1).ForeColor = Color.Red;
                            grid1.Cell(ind, 2).ForeColor = Color.Red;
                            grid1.Cell(ind, 3).ForeColor = Color.Red;
                            grid1.Cell(ind, 4).ForeColor = Color.Red;
                            grid1.Cell(ind, 5).ForeColor = Color.Red;
                            grid1.Cell(ind, 11).Text = "P";
                        }


                        grid1.Cell(ind, 17).Text = "M";
                        grid1.Cell(ind, 18).Text = equivalencia;
                    }
                }

                // Unit phase. The lookup uses the same serving mode, obs and comboEspecialnivel0,
                // but with "U", so the unit line matches separately from the wholesale line of the
                // same product.
                ind = BuscaRepetidos(CodigoProducto, Servir, obs, comboEspecialnivel0, "U");
                // From here on, the variable holds the unit quantity. If the unit box is empty,
                // the conversion below throws, and the wholesale line already in the grid stays
                // there with stale totals.
                cantMayorista = txtCantUnitaria.Text.Trim();
                if (conReceta)
                {
                    // The ingredient check is repeated for the unit line, with the same arguments
                    // as the wholesale check.
                    DataTable dtinsumosne = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                    if (dtinsumosne.Rows.Count > 0)
                    {
                        #region Insercion a Grilla Venta
                        if (ind == 0)
                        {
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = art;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;

                            grid1.Cell(grid1.Rows - 1, 2).Text = (Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion)).ToString("##,##0.00");
                            // Unit rows show the detail unit umd instead of the wholesale unit um.
                            grid1.Cell(grid1.Rows - 1, 3).Text = umd + "-" + cod;

                            // With PrecioMayoristaCantidadMayor on, the unit price is tiered by
                            // the equivalence. Example: precio 120, equivalence 12 and puDetalle
                            // "11.00". Typing 6 is below 12 and uses 11.00, for a total of
                            // "66.00". Typing 12 or more uses 120 / 12 = 10.00, so 12 units total
                            // "120.00".
                            if (PrecioMayoristaCantidadMayor)
                            {
                                if (Convert.ToDouble(cantMayorista) < Convert.ToDouble(equivalencia))
                                {
                                    grid1.Cell(grid1.Rows - 1, 4).Text = puDetalle;
                                    grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(puDetalle) * Convert.ToDouble(cantMayorista)).ToString("##,##0.00");
                                }
                                else
                                {
                                    // The equivalence cannot be zero here, because it was replaced
                                    // with 1 earlier. So this division always yields a finite
                                    // price whenever precio is finite.
                                    grid1.Cell(grid1.Rows - 1, 4).Text = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                    grid1.Cell(grid1.Rows - 1, 5).Text = ((Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)) * Convert.ToDouble(cantMayorista)).ToString("##,##0.00");
                                }
                            }
                            else
                            {
                                // With the tier flag off, the detail unit price applies at any
                                // quantity.
                                grid1.Cell(grid1.Rows - 1, 4).Text = puDetalle;
                                grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(puDetalle) * Convert.ToDouble(cantMayorista)).ToString("##,##0.00");
                            }

                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                            grid1.Cell(grid1.Rows - 1, 14).Text = obs;
                            grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;
                            if (!UsarICE)
                            {
                                grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                            }
                            else
                            {
                                // Unit-row excise is scaled back to wholesale units by the
                                // equivalence. Example: 6 units, promo 1, ice 12,
                                // equivalenciaFlete 12 gives 6.00.
                                grid1.Cell(grid1.Rows - 1, 19).Text = (Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion) * Convert.ToDouble(ice) / Convert.ToDouble(equivalenciaFlete)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 20).Text = ice;
                            }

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

                            // A yellow background on columns 1 to 5 sets unit rows apart from
                            // wholesale rows. It is applied on both insert and merge.
                            grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.Yellow;
                            grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.Yellow;
                            grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.Yellow;
                            grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.Yellow;
                            grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.Yellow;

                            grid1.Cell(grid1.Rows - 1, 17).Text = "U";
                            // Column 18 of unit rows gets the form field
                            // valorEquivalenciaDetalle1, not the local equivalencia used for the
                            // wholesale row.
                            grid1.Cell(grid1.Rows - 1, 18).Text = valorEquivalenciaDetalle1;
                        }
                        else
                        {
                            // Same recovery of the entered quantity as for wholesale rows.
                            // Example: column 2 "6.00", promotion 1 and typed 8 give 14.
                            double cantEquivalencia = Convert.ToDouble(TipoDouble(grid1.Cell(ind, 2).Text) / Convert.ToDouble(CantidadxPromocion)) + Convert.ToDouble(cantMayorista);

                            // The new column 2 is the old quantity plus the typed amount times the
                            // promotion. Example: 6 + 8 × 1 = "14.00".
                            double nuevocantMayorista2 = TipoDouble(grid1.Cell(ind, 2).Text) + Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion);
                            grid1.Cell(ind, 2).Text = (nuevocantMayorista2).ToString("##,##0.00");
                            double totalparciaUnitario;

                            if (PrecioMayoristaCantidadMayor)
                            {
                                // On a merged unit row the tier is chosen from the merged entered
                                // quantity (column 2 divided by the promotion multiplier, plus the
                                // quantity just typed), as on a new unit row. The total is the
                                // chosen rate times that merged entered quantity. Column 4 is
                                // rewritten only when the wholesale-derived rate applies; below it,
                                // the unit price written when the row was created stays.
                                if (Convert.ToDouble(cantEquivalencia) < Convert.ToDouble(equivalencia))

                                    totalparciaUnitario = TipoDouble(puDetalle) * cantEquivalencia;
                                else
                                {
                                    totalparciaUnitario = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)) * cantEquivalencia;
                                    grid1.Cell(ind, 4).Text = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                }
                            }
                            else
                            {
                                // With the tier flag off, the merged total is the detail unit
                                // price times the merged entered quantity. Example: 11.00 × 14 =
                                // "154.00".
                                totalparciaUnitario = (TipoDouble(puDetalle) * cantEquivalencia);
                            }

                            grid1.Cell(ind, 5).Text = (totalparciaUnitario).ToString("##,##0.00");
                            grid1.Cell(ind, 13).Text = nit;
                            if (!UsarICE)
                            {
                                grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                            }
                            else
                            {
                                // Merged unit excise is the merged quantity times the rate,
                                // divided by the equivalence. Example: 24.00 × 12 / 12 =
                                // 24.00.
                                grid1.Cell(ind, 19).Text = (Convert.ToDouble(nuevocantMayorista2) * Convert.ToDouble(ice) / Convert.ToDouble(equivalenciaFlete)).ToString("##,##0.00");
                                grid1.Cell(ind, 20).Text = ice;
                            }

                            grid1.Cell(ind, 3).Text = umd + "-" + cod;
                            grid1.Range(ind, 1, ind, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(ind, 3).WrapText = true;
                            grid1.Row(ind).AutoFit();

                            if (LocalLLevar)
                            {
                                grid1.Cell(ind, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ind, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ind, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ind, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ind, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(ind, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(ind, 1).ForeColor = Color.Red;
                                grid1.Cell(ind, 2).ForeColor = Color.Red;
                                grid1.Cell(ind, 3).ForeColor = Color.Red;
                                grid1.Cell(ind, 4).ForeColor = Color.Red;
                                grid1.Cell(ind, 5).ForeColor = Color.Red;
                                grid1.Cell(ind, 11).Text = "P";
                            }

                            grid1.Cell(ind, 17).Text = "U";
                            grid1.Cell(ind, 18).Text = valorEquivalenciaDetalle1;
                            grid1.Cell(ind, 1).BackColor = Color.Yellow;
                            grid1.Cell(ind, 2).BackColor = Color.Yellow;
                            grid1.Cell(ind, 3).BackColor = Color.Yellow;
                            grid1.Cell(ind, 4).BackColor = Color.Yellow;
                            grid1.Cell(ind, 5).BackColor = Color.Yellow;
                        }
                        #endregion

                    }

                    else
                    {
                        #region Obtenemos los insumos faltantes y verificamos el saldo de los insumos
                        // The unit phase queries missing ingredients again. It overwrites
                        // InsumosFaltantes from index 1 and resets ContadorInsumosFaltantes to
                        // this result's count.
                        DataTable dtinsumosInsuf2s = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);

                        string insumosInsuficientes = "";

                        for (int i = 1; i <= dtinsumosInsuf2s.Rows.Count; i++)
                        {

                            insumosInsuficientes += "- " + dtinsumosInsuf2s.Rows[i - 1][2].ToString() + "\n";
                            InsumosFaltantes[i] = dtinsumosInsuf2s.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }
                        if (dtinsumosInsuf2s.Rows.Count > 0)
                        {
                            bool saldoInsumo = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (saldoInsumo)
                            {
                                _ = MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + insumosInsuficientes);
                            }
                        }
                        else
                        {
                            // A return here leaves any wholesale line already written in the grid.
                            // Bs, Ice and Literal are not refreshed, and the closing calls do not
                            // run.
                            _ = MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }

                        // As in the wholesale phase, the default Yes adds the unit line silently
                        // when WL_SALDOINSUMO is off or CajeroVendeDelivery is set.
                        DialogResult mbox = DialogResult.Yes;
                        bool saldoInsumo1 = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (saldoInsumo1)
                        {
                            if (!CajeroVendeDelivery)
                                mbox = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", Funciones.BotonesG);
                        }


                        // Declining skips only the unit line. The totals and closing calls still
                        // run below.
                        if (mbox == DialogResult.Yes)
                        {
                            ExisteInsumosFaltantes = true;
                            #region Insercion a Grilla Venta
                            DataTable dtinsumosne3 = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                            if (ind == 0)
                            {
                                // Same unit insert as the recipe-satisfied case, with the same
                                // tier, ICE and yellow background. Columns 14 and 15 are not
                                // written on this path.
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = art;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;

                                grid1.Cell(grid1.Rows - 1, 2).Text = (Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 3).Text = umd + "-" + cod;

                                if (PrecioMayoristaCantidadMayor)
                                {
                                    if (Convert.ToDouble(cantMayorista) < Convert.ToDouble(equivalencia))
                                    {
                                        grid1.Cell(grid1.Rows - 1, 4).Text = puDetalle;
                                        grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(puDetalle) * Convert.ToDouble(cantMayorista)).ToString("##,##0.00");
                                    }
                                    else
                                    {
                                        grid1.Cell(grid1.Rows - 1, 4).Text = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                        grid1.Cell(grid1.Rows - 1, 5).Text = ((Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)) * Convert.ToDouble(cantMayorista)).ToString("##,##0.00");
                                    }
                                }
                                else
                                {
                                    grid1.Cell(grid1.Rows - 1, 4).Text = puDetalle;
                                    grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(puDetalle) * Convert.ToDouble(cantMayorista)).ToString("##,##0.00");
                                }

                                grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                if (!UsarICE)
                                {
                                    grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                    grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                                }
                                else
                                {
                                    grid1.Cell(grid1.Rows - 1, 19).Text = (Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion) * Convert.ToDouble(ice) / Convert.ToDouble(equivalenciaFlete)).ToString("##,##0.00");
                                    grid1.Cell(grid1.Rows - 1, 20).Text = ice;
                                }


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


                                grid1.Cell(grid1.Rows - 1, 17).Text = "U";
                                grid1.Cell(grid1.Rows - 1, 18).Text = valorEquivalenciaDetalle1;
                                grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.Yellow;
                                grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.Yellow;
                                grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.Yellow;
                                grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.Yellow;
                                grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.Yellow;
                            }
                            else
                            {
                                // Same unit merge as the recipe-satisfied case. With equivalence
                                // 12, a merged entered quantity of 11 keeps the detail rate, while
                                // 12 switches to precio / 12.
                                double cantEquivalencia = Convert.ToDouble(TipoDouble(grid1.Cell(ind, 2).Text) / Convert.ToDouble(CantidadxPromocion)) + Convert.ToDouble(cantMayorista);

                                double nuevocantMayorista2 = TipoDouble(grid1.Cell(ind, 2).Text) + Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion);
                                grid1.Cell(ind, 2).Text = (nuevocantMayorista2).ToString("##,##0.00");
                                double totalparciaUnitario;

                                if (PrecioMayoristaCantidadMayor)
                                {
                                    if (Convert.ToDouble(cantEquivalencia) < Convert.ToDouble(equivalencia))

                                        totalparciaUnitario = TipoDouble(puDetalle) * cantEquivalencia;
                                    else
                                    {
                                        totalparciaUnitario = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)) * cantEquivalencia;
                                        grid1.Cell(ind, 4).Text = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                    }
                                }
                                else
                                {
                                    totalparciaUnitario = (TipoDouble(puDetalle) * cantEquivalencia);
                                }

                                grid1.Cell(ind, 5).Text = (totalparciaUnitario).ToString("##,##0.00");
                                grid1.Cell(ind, 13).Text = nit;
                                if (!UsarICE)
                                {
                                    grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                    grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                                }
                                else
                                {
                                    grid1.Cell(ind, 19).Text = (Convert.ToDouble(nuevocantMayorista2) * Convert.ToDouble(ice) / Convert.ToDouble(equivalenciaFlete)).ToString("##,##0.00");
                                    grid1.Cell(ind, 20).Text = ice;
                                }

                                grid1.Cell(ind, 3).Text = umd + "-" + cod;
                                grid1.Range(ind, 1, ind, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(ind, 3).WrapText = true;
                                grid1.Row(ind).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(ind, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ind, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ind, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ind, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ind, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(ind, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(ind, 1).ForeColor = Color.Red;
                                    grid1.Cell(ind, 2).ForeColor = Color.Red;
                                    grid1.Cell(ind, 3).ForeColor = Color.Red;
                                    grid1.Cell(ind, 4).ForeColor = Color.Red;
                                    grid1.Cell(ind, 5).ForeColor = Color.Red;
                                    grid1.Cell(ind, 11).Text = "P";
                                }


                                grid1.Cell(ind, 17).Text = "U";
                                grid1.Cell(ind, 18).Text = valorEquivalenciaDetalle1;
                                grid1.Cell(ind, 1).BackColor = Color.Yellow;
                                grid1.Cell(ind, 2).BackColor = Color.Yellow;
                                grid1.Cell(ind, 3).BackColor = Color.Yellow;
                                grid1.Cell(ind, 4).BackColor = Color.Yellow;
                                grid1.Cell(ind, 5).BackColor = Color.Yellow;
                            }
                            #endregion
                        }
                        #endregion
                    }
                }
                else
                {
                    // With WL_RECETA off, the unit line is inserted or merged with no ingredient
                    // check.
                    if (ind == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = art;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        // Example: typed 5 with promotion 2 stores "10.00" in column 2. Column 5
                        // is priced on the 5 typed units, using the tier rule below.
                        grid1.Cell(grid1.Rows - 1, 2).Text = (Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion)).ToString("##,##0.00");
                        grid1.Cell(grid1.Rows - 1, 3).Text = umd + "-" + cod;
                        if (PrecioMayoristaCantidadMayor)
                        {
                            if (Convert.ToDouble(cantMayorista) < Convert.ToDouble(equivalencia))
                            {
                                grid1.Cell(grid1.Rows - 1, 4).Text = puDetalle;
                                grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(puDetalle) * Convert.ToDouble(cantMayorista)).ToString("##,##0.00");
                            }
                            else
                            {
                                grid1.Cell(grid1.Rows - 1, 4).Text = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 5).Text = ((Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)) * Convert.ToDouble(cantMayorista)).ToString("##,##0.00");
                            }
                        }
                        else
                        {
                            grid1.Cell(grid1.Rows - 1, 4).Text = puDetalle;
                            grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(puDetalle) * Convert.ToDouble(cantMayorista)).ToString("##,##0.00");
                        }

                        grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                        grid1.Cell(grid1.Rows - 1, 14).Text = obs;
                        grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;
                        if (!UsarICE)
                        {
                            grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                            grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                        }
                        else
                        {
                            // Unit ICE is the multiplied quantity times the rate, divided by the
                            // equivalence. Example: 5 × 2 × 12 / 12 = "10.00".
                            grid1.Cell(grid1.Rows - 1, 19).Text = (Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion) * Convert.ToDouble(ice) / Convert.ToDouble(equivalenciaFlete)).ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 20).Text = ice;
                        }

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

                        grid1.Cell(grid1.Rows - 1, 17).Text = "U";
                        grid1.Cell(grid1.Rows - 1, 18).Text = valorEquivalenciaDetalle1;
                        grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.Yellow;
                        grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.Yellow;
                        grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.Yellow;
                        grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.Yellow;
                        grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.Yellow;
                    }
                    else
                    {
                        // Same unit merge as the recipe paths. Example: column 2 "10.00",
                        // promotion 2 and typed 1 give an entered quantity of 6.
                        double cantEquivalencia = Convert.ToDouble(TipoDouble(grid1.Cell(ind, 2).Text) / Convert.ToDouble(CantidadxPromocion)) + Convert.ToDouble(cantMayorista);

                        double nuevocantMayorista2 = TipoDouble(grid1.Cell(ind, 2).Text) + Convert.ToDouble(cantMayorista) * Convert.ToDouble(CantidadxPromocion);
                        grid1.Cell(ind, 2).Text = (nuevocantMayorista2).ToString("##,##0.00");
                        double totalparciaUnitario;

                        if (PrecioMayoristaCantidadMayor)
                        {
                            if (Convert.ToDouble(cantEquivalencia) < Convert.ToDouble(equivalencia))
                                totalparciaUnitario = TipoDouble(puDetalle) * cantEquivalencia;
                            else
                            {
                                totalparciaUnitario = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)) * cantEquivalencia;
                                grid1.Cell(ind, 4).Text = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                            }
                        }
                        else
                        {
                            totalparciaUnitario = (TipoDouble(puDetalle) * cantEquivalencia);
                        }

                        grid1.Cell(ind, 5).Text = (totalparciaUnitario).ToString("##,##0.00");
                        grid1.Cell(ind, 13).Text = nit;
                        if (!UsarICE)
                        {
                            grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                            grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                        }
                        else
                        {
                            grid1.Cell(ind, 19).Text = (Convert.ToDouble(nuevocantMayorista2) * Convert.ToDouble(ice) / Convert.ToDouble(equivalenciaFlete)).ToString("##,##0.00");
                            grid1.Cell(ind, 20).Text = ice;
                        }

                        grid1.Cell(ind, 3).Text = umd + "-" + cod;
                        grid1.Range(ind, 1, ind, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(ind, 3).WrapText = true;
                        grid1.Row(ind).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(ind, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ind, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ind, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ind, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ind, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(ind, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(ind, 1).ForeColor = Color.Red;
                            grid1.Cell(ind, 2).ForeColor = Color.Red;
                            grid1.Cell(ind, 3).ForeColor = Color.Red;
                            grid1.Cell(ind, 4).ForeColor = Color.Red;
                            grid1.Cell(ind, 5).ForeColor = Color.Red;
                            grid1.Cell(ind, 11).Text = "P";
                        }


                        grid1.Cell(ind, 17).Text = "U";
                        grid1.Cell(ind, 18).Text = valorEquivalenciaDetalle1;
                        grid1.Cell(ind, 1).BackColor = Color.Yellow;
                        grid1.Cell(ind, 2).BackColor = Color.Yellow;
                        grid1.Cell(ind, 3).BackColor = Color.Yellow;
                        grid1.Cell(ind, 4).BackColor = Color.Yellow;
                        grid1.Cell(ind, 5).BackColor = Color.Yellow;
                    }
                }

                // The totals are recomputed from the whole grid, not incremented. So merged rows
                // and rows from earlier calls are always counted at their current column 5 and 19
                // values.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");

                // The displayed total goes through QuitarComas before Numalet.ToCardinal, and the
                // result is shown upper-cased in Literal.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
                // The total, its wording and both labels are recoloured only after a product was
                // found and both lines were handled.
                Bs.ForeColor = Color.WhiteSmoke;
                Literal.ForeColor = Color.WhiteSmoke;

                label1.ForeColor = Color.WhiteSmoke;
                label2.ForeColor = Color.WhiteSmoke;


            }
            // These two calls run on every path that reaches the end, including when
            // ConsultaProductos returns no rows. They are skipped by all the early returns above.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }
    }
}
