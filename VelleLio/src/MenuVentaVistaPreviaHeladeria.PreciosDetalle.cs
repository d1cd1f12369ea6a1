/*
 * Adds one product to the sale grid as up to two lines: a wholesale line from the wholesale
 * quantity box and a unit line from the unit box. Each line is merged into an existing line when
 * BuscaRepetidos returns a row for the same product, mode letter and line type. Product data comes
 * from a single query, and price, amount and excise are computed per line. When the recipe setting
 * is on, each block first checks supplies and may warn, ask, or stop before writing. After both
 * blocks, columns 5 and 19 of the grid are summed into the total and excise labels, and the total
 * is written out in words. Form fields such as empresa, swEmpresas, InsumosFaltantes,
 * ContadorInsumosFaltantes and ExisteInsumosFaltantes are shared with the rest of the partial
 * class, so their values carry over from one call to the next.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CommonClass;
using static CommonClass.Funciones;
using Microsoft.PointOfService;
using Newtonsoft.Json;
namespace VelleLio
{
    public partial class MenuVentaVistaPreviaHeladeria : Form
    {
        public void ArmaGrillaVentaPreciosDetalle(string CodigoProducto)
        { 
            // ValidaProductoSin gates the whole method. When it returns false nothing below runs:
            // no grid change, no totals, and neither of the two closing calls at the end.
            if (!ValidaProductoSin(CodigoProducto)) return;

            //se valida con vales
            if (Vales.ValorVale!=0)
            {
              // grid1.Rows above 1 means at least one item row already exists, because row 0 is
              // never filled as an item here. When no item exists yet, this product's company is
              // stored in empresa and becomes the reference.
              if (grid1.Rows>1)
              {
                // A mismatch only raises swEmpresas. The warning and the early return just below
                // act on it; a match leaves the flag as it was.
                if (IFacturacion.CheckNombreEmrpesa(CodigoProducto)!=empresa) swEmpresas = true;
              }
              else empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);

              // The flag is cleared before returning, so the next product is judged afresh against
              // empresa. The rejected product leaves the grid and the totals unchanged.
              if (swEmpresas)
              {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                swEmpresas = false;
                return;
              }
            }

            // A single query supplies every product value used below, and only its first row is
            // read. With no rows, both blocks and the totals are skipped, but
            // HabilitacionFacturacion and InsertaProductosAcumulados still run at the end.
            DataTable dtConsulta = Menu3.ConsultaProductosHeladeria(CodigoProducto);            
            if (dtConsulta.Rows.Count > 0)
            {
                string ValorProducto, ValorProductoTemp;
                string sNit = dtConsulta.Rows[0]["NIT"].ToString();
                ValorProducto = dtConsulta.Rows[0]["ARTICULO"].ToString();
                // ValorProductoTemp holds the same article name and goes into column 10 of new
                // rows. ValorProducto is joined with the unit name for column 3.
                ValorProductoTemp = ValorProducto;
                string sUnidad = dtConsulta.Rows[0]["UNIDAD"].ToString();
                string sUnidadDetalle = dtConsulta.Rows[0]["UNIDAD_DETALLE"].ToString();
                string sPrecio = dtConsulta.Rows[0]["PRECIO"].ToString();
                string sPrecioDetalle = dtConsulta.Rows[0]["PRECIO_DETALLE"].ToString();
                string sIce = dtConsulta.Rows[0]["ICE"].ToString();
                // The detail unit price is formatted with group separators and two decimals, so
                // 1234.5 becomes "1,234.50". That same text is shown in column 4 and parsed back
                // to compute unit-line amounts.
                string sPrecioUnitDetalle = Convert.ToDouble(dtConsulta.Rows[0]["PRECIO_UNIT_DETALLE"]).ToString("##,##0.00");
                string sEquivalencia = dtConsulta.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();
                string sEquivalenciaDetalle = dtConsulta.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();

                // A zero equivalence becomes 1 so the price / equivalence divisions below stay
                // finite. sEquivalenciaDetalle reads the same column, divides the unit excise and
                // becomes 1 the same way.
                if (Convert.ToDouble(sEquivalencia) == 0) sEquivalencia = "1";
                if (Convert.ToDouble(sEquivalenciaDetalle) == 0) sEquivalenciaDetalle = "1";
                // CANT_PROMOCION multiplies the entered quantity for the quantity column but not
                // for the amount, so it adds units without adding cost. For example, 2 entered
                // with a promotion quantity of 2 shows 4.00 units but charges for 2.
                string sCantPromocion = dtConsulta.Rows[0]["CANT_PROMOCION"].ToString();

                // sw is the same letter that new and merged lines receive in column 11.
                // BuscaRepetidos is therefore given the letter that matching lines of the current
                // mode carry.
                string sw = "";
                if (LocalLLevar) { sw = "L"; } else { sw = "P"; }
                // sNroRegistro stays empty in this method. It is still passed to both
                // BuscaRepetidos calls and written to column 14 of new lines in the paths that set
                // that column.
                string sNroRegistro = "";

                // WL_RECETA is read from Principal.ListaConfig as text. Convert.ToBoolean accepts
                // "True" or "False" in any letter case and throws a FormatException on other
                // non-null text. When it is on, both blocks check recipe supplies before writing.
                bool bConRecetas = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                // The first lookup is for the wholesale line, marked "M" in column 17. The unit
                // block repeats the lookup with "U", so a single product can hold one line of each
                // kind.
                int iFila = BuscaRepetidos(CodigoProducto, sw, sNroRegistro, comboEspecialnivel0, "M");

                // This is the trimmed text of the wholesale box. The unit block later replaces
                // sCantidad with the text of the unit box before its own calculations.
                string sCantidad = txtCantMayorista.Text.Trim();

                if (bConRecetas)
                { // Venta con Recetas para Publicas y Especiales
                    // A non-empty result from ObtieneInsumosNecesarios for branch CodSuc is
                    // treated as enough supplies. The line is then written with no message and no
                    // question.
                    DataTable dtTemp = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                    if (dtTemp.Rows.Count > 0)
                    {
                        // No matching row was found, so a new row is appended at the end of the
                        // grid and every column this form uses is filled.
                        if (iFila == 0)
                        {
                            // Growing Rows first makes Rows - 1 the new row. Every Cell call in
                            // this branch targets that row, so this step must come before any of
                            // them.
                            grid1.Rows += 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = ValorProductoTemp;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            // Example: 3 entered, promotion quantity 1 and price 12.50 give 3.00
                            // in column 2 and 37.50 in column 5. With promotion quantity 2, column
                            // 2 becomes 6.00 while column 5 stays at 37.50.
                            grid1.Cell(grid1.Rows - 1, 2).Text = (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion)).ToString("##,##0.00");// cantidad
                            grid1.Cell(grid1.Rows - 1, 3).Text = sUnidad + "-" + ValorProducto;// unidad-producto
                            grid1.Cell(grid1.Rows - 1, 4).Text = sPrecio;// precio unitario
                            grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(sPrecio) * Convert.ToDouble(sCantidad)).ToString("##,##0.00");// importe
                            grid1.Cell(grid1.Rows - 1, 13).Text = sNit;// nit
                            grid1.Cell(grid1.Rows - 1, 14).Text = sNroRegistro;// nro registro precios especiales
                            grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;// combo id business
                            // With UsarICE off, both excise columns are set to zero, so the line
                            // adds nothing to the excise total computed at the end.
                            if (!UsarICE)
                            {
                                grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                grid1.Cell(grid1.Rows - 1, 20).Text = "0.00"; // ice
                            }
                            else
                            {
                                // Column 19 holds the line excise on the quantity shown in column
                                // 2, promotion units included. For example, 3 entered, promotion 1
                                // and excise 0.40 give 1.20. Column 20 keeps the per-unit figure.
                                grid1.Cell(grid1.Rows - 1, 19).Text = (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion) * Convert.ToDouble(sIce)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 20).Text = sIce; // ice
                            }
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            // Selecting columns 1 to 2 puts the grid cursor on the line just
                            // written. AutoFit runs after WrapText is set on column 3, so a long
                            // unit and name text makes the row taller instead of being cut off.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            // ActualizaBotonExtras is called after every line this method writes,
                            // new or merged, once the line's main values are in place.
                            ActualizaBotonExtras();
                            // The text colour of columns 1 to 5 and the letter in column 11 follow
                            // LocalLLevar: blue with "L" when it is set, red with "P" otherwise.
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

                            // Column 17 holds the line type that BuscaRepetidos receives, "M" for
                            // wholesale. Column 18 stores the equivalence, already turned from 0
                            // to 1 above.
                            grid1.Cell(grid1.Rows - 1, 17).Text = "M";
                            grid1.Cell(grid1.Rows - 1, 18).Text = sEquivalencia;
                        }
                        else
                        {
                            // Merging into an existing line. Column 2 holds entered quantity times
                            // the promotion quantity, so dividing it back recovers the units
                            // entered before. Adding the new entry gives dTempCuantos, which
                            // prices the line, and dTempQueCantidad adds the new promoted units to
                            // the shown quantity. Example: column 2 at 6.00, promotion 2 and 1
                            // more entered give dTempCuantos 4 and a quantity of 8.00, so at price
                            // 10 the amount becomes 40.00.
                            double dTempCuantos = (TipoDouble(grid1.Cell(iFila, 2).Text) / Convert.ToDouble(sCantPromocion)) + Convert.ToDouble(sCantidad);
                            double dTempQueCantidad =
                                TipoDouble(grid1.Cell(iFila, 2).Text) + (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion));
                            grid1.Cell(iFila, 2).Text = dTempQueCantidad.ToString("##,##0.00"); // cantidad
                            // The amount is rebuilt from the full accumulated count times the
                            // current price rather than added to the old amount. A price that
                            // changed in the data therefore reprices the whole line.
                            double dTempQueImporte = TipoDouble(sPrecio) * dTempCuantos;
                            grid1.Cell(iFila, 5).Text = dTempQueImporte.ToString("##,##0.00"); // importe
                            grid1.Cell(iFila, 13).Text = sNit;// nt
                            // With UsarICE on, column 19 of the merged line is recomputed from the
                            // full accumulated quantity. For example, 8.00 times 0.40 gives 3.20.
                            if (!UsarICE)
                            {
                                grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                grid1.Cell(grid1.Rows - 1, 20).Text = "0.00"; // ice
                            }
                            else
                            {
                                grid1.Cell(iFila, 19).Text = (Convert.ToDouble(dTempQueCantidad) * Convert.ToDouble(sIce)).ToString("##,##0.00");
                                grid1.Cell(iFila, 20).Text = sIce; // ice
                            }
                            // Column 3 is rewritten with the current unit and name. Columns 4, 10,
                            // 14 and 15 of a merged wholesale line keep the values written when
                            // the line was created.
                            grid1.Cell(iFila, 3).Text = sUnidad + "-" + ValorProducto;// unidad-producto
                            grid1.Range(iFila, 1, iFila, 2).SelectCells();
                            ActualizaBotonExtras();

                            //aqui se maneja el wrap de text de la columna 3 dentro de la grid
                            grid1.Cell(iFila, 3).WrapText = true;
                            //termina el manejo
                            grid1.Row(iFila).AutoFit();
                            // Colours and column 11 are written again on every merge, using the
                            // same rule as for new lines.
                            if (LocalLLevar)
                            {
                                grid1.Cell(iFila, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(iFila, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(iFila, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(iFila, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(iFila, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(iFila, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(iFila, 1).ForeColor = Color.Red;
                                grid1.Cell(iFila, 2).ForeColor = Color.Red;
                                grid1.Cell(iFila, 3).ForeColor = Color.Red;
                                grid1.Cell(iFila, 4).ForeColor = Color.Red;
                                grid1.Cell(iFila, 5).ForeColor = Color.Red;
                                grid1.Cell(iFila, 11).Text = "P";
                            }
                            grid1.Cell(iFila, 17).Text = "M";
                            grid1.Cell(iFila, 18).Text = sEquivalencia;
                        }
                    }
                    else
                    {// aqui los insumos no alcanzan para la receta

                        // This is the shortage path. ObtieneInsumosFaltantes lists the supplies
                        // that fall short, and column index 2 of each row is the text that is both
                        // shown and stored.
                        DataTable dtTemp1 = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                        string mensaje = "";
                        DialogResult dialogo;
                        // The loop is 1-based, so InsumosFaltantes is filled from index 1 and
                        // ContadorInsumosFaltantes ends equal to the number of rows listed. The
                        // array needs room for that count plus one, or the assignment throws an
                        // IndexOutOfRangeException.
                        for (int i = 1; i <= dtTemp1.Rows.Count; i++)
                        {
                            mensaje = mensaje + "- " + dtTemp1.Rows[i - 1][2].ToString() + "\n";
                            InsumosFaltantes[i] = dtTemp1.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }
                        // When both the supply list above and this shortage list are empty, the
                        // product is treated as having no recipe.
                        if (dtTemp1.Rows.Count > 0)
                        {
                            // The list of short supplies is shown only when WL_SALDOINSUMO is on.
                            // With it off, the sale continues silently, because the answer below
                            // stays Yes.
                            bool saldoInsumo = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (saldoInsumo)
                            {
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + mensaje);
                            }
                        }
                        else
                        {
                            // Returning here leaves the grid untouched for this call and skips the
                            // unit block, the totals and the two closing calls.
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }
                        // Yes is the default, so the line is added unless a question is actually
                        // shown and answered otherwise.
                        dialogo = DialogResult.Yes;
                        bool saldosi = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (saldosi)
                        {
                            // When CajeroVendeDelivery is set, no question is asked and the sale
                            // goes ahead with the short supplies.
                            if (!CajeroVendeDelivery)
                                dialogo = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", CommonClass.Funciones.BotonesG);
                        }
                         // Any answer other than Yes skips only this wholesale line. The unit
                         // block below still runs and may show its own message and question.
                         if (dialogo == System.Windows.Forms.DialogResult.Yes)
                         {
                                // Within this method ExisteInsumosFaltantes is only ever set to
                                // true. It marks that the sale went ahead after a supply shortage.
                                ExisteInsumosFaltantes = true;
                                DataTable dtTemp2 = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                                // From here the wholesale line is written with the same formulas
                                // as when supplies suffice: a new row when no match exists,
                                // otherwise a merge.
                                if (iFila == 0)
                                {
                                    grid1.Rows += 1;
                                    grid1.Cell(grid1.Rows - 1, 10).Text = ValorProductoTemp;
                                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                    // As in the other new-line paths, the quantity includes the
                                    // promotion factor and the amount is price times the entered
                                    // quantity only.
                                    grid1.Cell(grid1.Rows - 1, 2).Text = (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion)).ToString("##,##0.00");// cantidad
                                    grid1.Cell(grid1.Rows - 1, 3).Text = sUnidad + "-" + ValorProducto;// unidad-producto
                                    grid1.Cell(grid1.Rows - 1, 4).Text = sPrecio;// precio unitario
                                    grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(sPrecio) * Convert.ToDouble(sCantidad)).ToString("##,##0.00");// importe
                                    grid1.Cell(grid1.Rows - 1, 13).Text = sNit;// nit
                                    if (!UsarICE)
                                    {
                                        grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                        grid1.Cell(grid1.Rows - 1, 20).Text = "0.00"; // ice
                                    }
                                    else
                                    {
                                        // Excise on a new wholesale line is entered quantity times
                                        // promotion times the unit excise, the same as when
                                        // supplies suffice.
                                        grid1.Cell(grid1.Rows - 1, 19).Text = (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion) * Convert.ToDouble(sIce)).ToString("##,##0.00");
                                        grid1.Cell(grid1.Rows - 1, 20).Text = sIce; // ice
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
                                    grid1.Cell(grid1.Rows - 1, 18).Text = sEquivalencia;
                                }
                                else
                                {
                                    // This is the same merge arithmetic as above: the shown
                                    // quantity divided by the promotion quantity, plus the new
                                    // entry, gives the count that is priced.
                                    double dTempCuantos = (TipoDouble(grid1.Cell(iFila, 2).Text) / Convert.ToDouble(sCantPromocion)) + Convert.ToDouble(sCantidad);
                                    double dTempQueCantidad =
                                        TipoDouble(grid1.Cell(iFila, 2).Text) + (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion));
                                    grid1.Cell(iFila, 2).Text = dTempQueCantidad.ToString("##,##0.00"); // cantidad
                                    double dTempQueImporte = TipoDouble(sPrecio) * dTempCuantos;
                                    grid1.Cell(iFila, 5).Text = dTempQueImporte.ToString("##,##0.00"); // importe
                                    grid1.Cell(iFila, 13).Text = sNit;// nt
                                    if (!UsarICE)
                                    {
                                        grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                        grid1.Cell(grid1.Rows - 1, 20).Text = "0.00"; // ice
                                    }
                                    else
                                    {
                                        grid1.Cell(iFila, 19).Text = (Convert.ToDouble(dTempQueCantidad) * Convert.ToDouble(sIce)).ToString("##,##0.00");
                                        grid1.Cell(iFila, 20).Text = sIce; // ice
                                    }
                                    grid1.Cell(iFila, 3).Text = sUnidad + "-" + ValorProducto;// unidad-producto
                                    grid1.Range(iFila, 1, iFila, 2).SelectCells();
                                    ActualizaBotonExtras();

                                    //aqui se maneja el wrap de text de la columna 3 dentro de la grid
                                    grid1.Cell(iFila, 3).WrapText = true;
                                    //termina el manejo
                                    grid1.Row(iFila).AutoFit();
                                    if (LocalLLevar)
                                    {
                                        grid1.Cell(iFila, 1).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(iFila, 2).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(iFila, 3).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(iFila, 4).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(iFila, 5).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(iFila, 11).Text = "L";
                                    }
                                    else
                                    {
                                        grid1.Cell(iFila, 1).ForeColor = Color.Red;
                                        grid1.Cell(iFila, 2).ForeColor = Color.Red;
                                        grid1.Cell(iFila, 3).ForeColor = Color.Red;
                                        grid1.Cell(iFila, 4).ForeColor = Color.Red;
                                        grid1.Cell(iFila, 5).ForeColor = Color.Red;
                                        grid1.Cell(iFila, 11).Text = "P";
                                    }
                                    grid1.Cell(iFila, 17).Text = "M";
                                    grid1.Cell(iFila, 18).Text = sEquivalencia;
                                }
                          }
                    }
                }
                else
                { // no hay recetas todo esta ok
                    // Without recipes no supply check is made, and the wholesale line is written
                    // directly as either a new row or a merge.
                    if (iFila == 0)
                    {
                        grid1.Rows += 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = ValorProductoTemp;// articulo
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true; //propiedad WrapText TRUE para hacer q el texto se muestre bien en el grid
                        // Example: 4 entered with promotion quantity 1 and price 5.00 give 4.00 in
                        // column 2 and 20.00 in column 5.
                        grid1.Cell(grid1.Rows - 1, 2).Text = (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion)).ToString("##,##0.00");// cantidad
                        grid1.Cell(grid1.Rows - 1, 3).Text = sUnidad + "-" + ValorProducto;// unidad-producto
                        grid1.Cell(grid1.Rows - 1, 4).Text = sPrecio;// precio unitario
                        grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(sPrecio) * Convert.ToDouble(sCantidad)).ToString("##,##0.00");// importe
                        grid1.Cell(grid1.Rows - 1, 13).Text = sNit;// nit
                        grid1.Cell(grid1.Rows - 1, 14).Text = sNroRegistro;// nro registro precios especiales
                        grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;// combo id business
                        if (!UsarICE)
                        {
                            grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                            grid1.Cell(grid1.Rows - 1, 20).Text = "0.00"; // ice
                        }
                        else
                        {
                            grid1.Cell(grid1.Rows - 1, 19).Text = (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion) * Convert.ToDouble(sIce)).ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 20).Text = sIce; // ice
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
                        grid1.Cell(grid1.Rows - 1, 18).Text = sEquivalencia;
                    }
                    else
                    {
                        // With promotion quantity 1, dTempCuantos and dTempQueCantidad are equal.
                        // For example, column 2 at 5.00 plus 2 entered gives 7 for both, so the
                        // amount is 7 times the price.
                        double dTempCuantos = (TipoDouble(grid1.Cell(iFila, 2).Text) / Convert.ToDouble(sCantPromocion)) + Convert.ToDouble(sCantidad);
                        double dTempQueCantidad =
                            TipoDouble(grid1.Cell(iFila, 2).Text) + (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion));
                        grid1.Cell(iFila, 2).Text = dTempQueCantidad.ToString("##,##0.00"); // cantidad
                        double dTempQueImporte = TipoDouble(sPrecio) * dTempCuantos;
                        grid1.Cell(iFila, 5).Text = dTempQueImporte.ToString("##,##0.00"); // importe
                        grid1.Cell(iFila, 13).Text = sNit;// nt
                        if (!UsarICE)
                        {
                            grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                            grid1.Cell(grid1.Rows - 1, 20).Text = "0.00"; // ice
                        }
                        else
                        {
                            // Excise on the merged wholesale line uses the new total quantity in
                            // column 2, not just the units added in this call.
                            grid1.Cell(iFila, 19).Text = (Convert.ToDouble(dTempQueCantidad) * Convert.ToDouble(sIce)).ToString("##,##0.00");
                            grid1.Cell(iFila, 20).Text = sIce; // ice
                        }
                        grid1.Cell(iFila, 3).Text = sUnidad + "-" + ValorProducto;// unidad-producto
                        grid1.Range(iFila, 1, iFila, 2).SelectCells();
                        ActualizaBotonExtras();

                        //aqui se maneja el wrap de text de la columna 3 dentro de la grid
                        grid1.Cell(iFila, 3).WrapText = true;
                        //termina el manejo
                        grid1.Row(iFila).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(iFila, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(iFila, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(iFila, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(iFila, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(iFila, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(iFila, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(iFila, 1).ForeColor = Color.Red;
                            grid1.Cell(iFila, 2).ForeColor = Color.Red;
                            grid1.Cell(iFila, 3).ForeColor = Color.Red;
                            grid1.Cell(iFila, 4).ForeColor = Color.Red;
                            grid1.Cell(iFila, 5).ForeColor = Color.Red;
                            grid1.Cell(iFila, 11).Text = "P";
                        }
                        grid1.Cell(iFila, 17).Text = "M";
                        grid1.Cell(iFila, 18).Text = sEquivalencia;
                    }
                }

                //aqui el segundo bloque para Detalle o Unitario
                iFila = BuscaRepetidos(CodigoProducto, sw, sNroRegistro, comboEspecialnivel0, "U");

                // Both blocks run on every call, whatever the boxes hold. A 0 in either box still
                // appends or touches that line with a quantity of 0.00.
                sCantidad = txtCantUnitaria.Text.Trim();

                if (bConRecetas)
                { // Venta con Recetas para Publicas y Especiales
                    // The supply check is repeated for the unit line with the same arguments, so
                    // during a shortage the message and the question can appear a second time.
                    DataTable dtTemp = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                    if (dtTemp.Rows.Count > 0)
                    {
                        if (iFila == 0)
                        {
                            grid1.Rows += 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = ValorProductoTemp;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            // The new unit line's quantity is entered units times the promotion
                            // quantity, exactly as on wholesale lines.
                            grid1.Cell(grid1.Rows - 1, 2).Text = (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion)).ToString(/*promo*/"##,##0.00");// cantidad
                            // Unit lines show UNIDAD_DETALLE instead of UNIDAD in column 3.
                            grid1.Cell(grid1.Rows - 1, 3).Text = sUnidadDetalle + "-" + ValorProducto;// unidad-producto
                            // With PrecioMayoristaCantidadMayor on, the entered units are compared
                            // with the equivalence. Below it the detail unit price applies; at or
                            // above it the wholesale price is split per unit. Example: equivalence
                            // 12, PRECIO 120.00 and detail price 11.00; 5 units give 11.00 and
                            // 55.00, while 12 units give 10.00 and 120.00. With the equivalence
                            // forced to 1, any quantity of 1 or more takes the split wholesale
                            // price.
                            if (PrecioMayoristaCantidadMayor)
                            {
                                if (Convert.ToDouble(sCantidad) < Convert.ToDouble(sEquivalencia))
                                {
                                    grid1.Cell(grid1.Rows - 1, 4).Text = sPrecioUnitDetalle; // precio unitario = precio detalle
                                    grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(sPrecioUnitDetalle) * Convert.ToDouble(sCantidad)).ToString("##,##0.00"); // importe
                                }
                                else
                                {
                                    // Column 4 shows the per-unit price rounded to two decimals,
                                    // but column 5 multiplies the unrounded quotient. So 100 / 12
                                    // shows 8.33, while 12 units still come to 100.00.
                                    grid1.Cell(grid1.Rows - 1, 4).Text = (Convert.ToDouble(sPrecio) / Convert.ToDouble(sEquivalencia)).ToString("##,##0.00"); //precio unit = producto / equiv
                                    grid1.Cell(grid1.Rows - 1, 5).Text = ((Convert.ToDouble(sPrecio) / Convert.ToDouble(sEquivalencia)) * Convert.ToDouble(sCantidad)).ToString("##,##0.00"); // imp = (prod / equiv) * cant
                                }
                            }
                            else
                            {
                                // Without that setting the detail unit price always applies,
                                // whatever the quantity.
                                grid1.Cell(grid1.Rows - 1, 4).Text = sPrecioUnitDetalle; // precio unitario = precio detalle
                                grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(sPrecioUnitDetalle) * Convert.ToDouble(sCantidad)).ToString("##,##0.00"); // importe
                            }
                            grid1.Cell(grid1.Rows - 1, 13).Text = sNit;// nit
                            grid1.Cell(grid1.Rows - 1, 14).Text = sNroRegistro;// nro registro precios especiales
                            grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;// combo id business
                            if (!UsarICE)
                            {
                                grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                grid1.Cell(grid1.Rows - 1, 20).Text = "0.00"; // ice
                            }
                            else
                            {
                                // Unit excise is divided by sEquivalenciaDetalle. For example, 3
                                // units with promotion 1, excise 6.00 and equivalence 12 give 1.50
                                // in column 19, while column 20 keeps the undivided 6.00.
                                grid1.Cell(grid1.Rows - 1, 19).Text = (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion) * Convert.ToDouble(sIce) / Convert.ToDouble(sEquivalenciaDetalle)).ToString("##,##0.00"); // ice unitario = ice / equiv detalle
                                grid1.Cell(grid1.Rows - 1, 20).Text = sIce; // ice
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
                            // Within this method only unit lines get the yellow background on
                            // columns 1 to 5.
                            grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.Yellow;
                            grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.Yellow;
                            grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.Yellow;
                            grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.Yellow;
                            grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.Yellow;

                            grid1.Cell(grid1.Rows - 1, 17).Text = "U";
                            // Column 18 of unit lines takes valorEquivalenciaDetalle1, a form
                            // field, not the equivalence read from the query.
                            grid1.Cell(grid1.Rows - 1, 18).Text = valorEquivalenciaDetalle1;
                        }
                        else
                        {
                            // This is the merge arithmetic of the wholesale block applied to the
                            // unit line. dTempCuantos1 is the accumulated count of entered units,
                            // and dTempQueCantidad1 is the new shown quantity.
                            double dTempCuantos1 = (TipoDouble(grid1.Cell(iFila, 2).Text) / Convert.ToDouble(sCantPromocion)) + Convert.ToDouble(sCantidad);
                            double dTempQueCantidad1 =
                                TipoDouble(grid1.Cell(iFila, 2).Text) + (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion));
                            grid1.Cell(iFila, 2).Text = dTempQueCantidad1.ToString("##,##0.00"); // cantidad

                            double dTempQueImporte1;

                            if (PrecioMayoristaCantidadMayor)
                            {
                                // Existing unit rows compare the accumulated entered quantity,
                                // promo units excluded as on new rows, against the equivalence, so
                                // adding units can move the whole row to the wholesale-derived
                                // price. Example: equivalence 12, price 120: 10 on the row plus 2
                                // gives 12, priced at 10.00 each for 120.00.
                                if (Convert.ToDouble(dTempCuantos1) < Convert.ToDouble(sEquivalencia))
                                    dTempQueImporte1 = TipoDouble(sPrecioUnitDetalle) * dTempCuantos1;
                                else
                                {
                                    dTempQueImporte1 = (Convert.ToDouble(sPrecio) / Convert.ToDouble(sEquivalencia)) * dTempCuantos1;
                                    // Column 4 is rewritten only when the accumulated count
                                    // reaches the equivalence. Below it, the line keeps the price
                                    // written when it was created or last rewritten.
                                    grid1.Cell(iFila, 4).Text = (Convert.ToDouble(sPrecio) / Convert.ToDouble(sEquivalencia)).ToString("##,##0.00"); // precio unitario = precio / equiv detalle
                                }
                            }
                            else
                            {
                                // Without PrecioMayoristaCantidadMayor, the accumulated units are
                                // always priced at the detail unit price. For example, 7 units at
                                // 11.00 give 77.00.
                                dTempQueImporte1 = TipoDouble(sPrecioUnitDetalle) * dTempCuantos1;
                            }

                            grid1.Cell(iFila, 5).Text = dTempQueImporte1.ToString("##,##0.00"); // importe
                            grid1.Cell(iFila, 13).Text = sNit;// nt
                            if (!UsarICE)
                            {
                                grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                grid1.Cell(grid1.Rows - 1, 20).Text = "0.00"; // ice
                            }
                            else
                            {
                                // Merged unit excise uses the shown quantity, promotion units
                                // included, divided by the detail equivalence. For example, 24.00
                                // with excise 6.00 and equivalence 12 gives 12.00.
                                grid1.Cell(iFila, 19).Text = (Convert.ToDouble(dTempQueCantidad1) * Convert.ToDouble(sIce) / Convert.ToDouble(sEquivalenciaDetalle)).ToString("##,##0.00"); // ice unitario = ice / equiv detalle
                                grid1.Cell(iFila, 20).Text = sIce; // ice
                            }
                            grid1.Cell(iFila, 3).Text = sUnidadDetalle + "-" + ValorProducto;// unidad-producto
                            grid1.Range(iFila, 1, iFila, 2).SelectCells();
                            ActualizaBotonExtras();

                            //aqui se maneja el wrap de text de la columna 3 dentro de la grid
                            grid1.Cell(iFila, 3).WrapText = true;
                            //termina el manejo
                            grid1.Row(iFila).AutoFit();
                            if (LocalLLevar)
                            {
                                grid1.Cell(iFila, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(iFila, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(iFila, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(iFila, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(iFila, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(iFila, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(iFila, 1).ForeColor = Color.Red;
                                grid1.Cell(iFila, 2).ForeColor = Color.Red;
                                grid1.Cell(iFila, 3).ForeColor = Color.Red;
                                grid1.Cell(iFila, 4).ForeColor = Color.Red;
                                grid1.Cell(iFila, 5).ForeColor = Color.Red;
                                grid1.Cell(iFila, 11).Text = "P";
                            }
                            // Line type, equivalence field and yellow background are written again
                            // on every merge, so a merged unit line keeps its unit-line look.
                            grid1.Cell(iFila, 17).Text = "U";
                            grid1.Cell(iFila, 18).Text = valorEquivalenciaDetalle1;
                            grid1.Cell(iFila, 1).BackColor = Color.Yellow;
                            grid1.Cell(iFila, 2).BackColor = Color.Yellow;
                            grid1.Cell(iFila, 3).BackColor = Color.Yellow;
                            grid1.Cell(iFila, 4).BackColor = Color.Yellow;
                            grid1.Cell(iFila, 5).BackColor = Color.Yellow;
                        }
                    }
                    else
                    {// aqui los insumos no alcanzan para la receta

                        // This is the second shortage list. InsumosFaltantes and
                        // ContadorInsumosFaltantes are overwritten from index 1 with the rows
                        // returned here.
                        DataTable dtTemp1 = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                        string mensaje = "";
                        DialogResult dialogo;
                        for (int i = 1; i <= dtTemp1.Rows.Count; i++)
                        {
                            mensaje = mensaje + "- " + dtTemp1.Rows[i - 1][2].ToString() + "\n";
                            InsumosFaltantes[i] = dtTemp1.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }
                        if (dtTemp1.Rows.Count > 0)
                        {
                            bool saldoInsumo = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (saldoInsumo)
                            {
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + mensaje);
                            }
                        }
                        else
                        {
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            // Returning here skips the totals and the two closing calls. Any
                            // wholesale line written by the block above stays in the grid.
                            return;
                        }
                        dialogo = DialogResult.Yes;
                        bool saldosi = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (saldosi)
                        {
                            if (!CajeroVendeDelivery)
                                dialogo = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", CommonClass.Funciones.BotonesG);
                        }

                        // Declining here skips only the unit line. The wholesale line written
                        // earlier in this call is kept.
                        if (dialogo == System.Windows.Forms.DialogResult.Yes)
                        {
                            ExisteInsumosFaltantes = true;
                            DataTable dtTemp2 = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                            if (iFila == 0)
                            {
                                grid1.Rows += 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = ValorProductoTemp;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion)).ToString("##,##0.00");// cantidad
                                grid1.Cell(grid1.Rows - 1, 3).Text = sUnidadDetalle + "-" + ValorProducto;// unidad-producto
                                // The unit-pricing choice on a new line during a shortage is the
                                // same as when supplies suffice: the detail price below the
                                // equivalence, the split wholesale price at or above it.
                                if (PrecioMayoristaCantidadMayor)
                                {
                                    if (Convert.ToDouble(sCantidad) < Convert.ToDouble(sEquivalencia))
                                    {
                                        grid1.Cell(grid1.Rows - 1, 4).Text = sPrecioUnitDetalle; // precio unitario = precio detalle
                                        grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(sPrecioUnitDetalle) * Convert.ToDouble(sCantidad)).ToString("##,##0.00"); // importe
                                    }
                                    else
                                    {
                                        grid1.Cell(grid1.Rows - 1, 4).Text = (Convert.ToDouble(sPrecio) / Convert.ToDouble(sEquivalencia)).ToString("##,##0.00"); //precio unit = producto / equiv
                                        grid1.Cell(grid1.Rows - 1, 5).Text = ((Convert.ToDouble(sPrecio) / Convert.ToDouble(sEquivalencia)) * Convert.ToDouble(sCantidad)).ToString("##,##0.00"); // imp = (prod / equiv) * cant
                                    }
                                }
                                else
                                {
                                    grid1.Cell(grid1.Rows - 1, 4).Text = sPrecioUnitDetalle; // precio unitario = precio detalle
                                    grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(sPrecioUnitDetalle) * Convert.ToDouble(sCantidad)).ToString("##,##0.00"); // importe
                                }
                                grid1.Cell(grid1.Rows - 1, 13).Text = sNit;// nit

                                if (!UsarICE)
                                {
                                    grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                    grid1.Cell(grid1.Rows - 1, 20).Text = "0.00"; // ice
                                }
                                else
                                {
                                    // This is the same unit excise as the other new unit lines:
                                    // promoted quantity times excise divided by the detail
                                    // equivalence.
                                    grid1.Cell(grid1.Rows - 1, 19).Text = (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion) * Convert.ToDouble(sIce) / Convert.ToDouble(sEquivalenciaDetalle)).ToString("##,##0.00"); // ice unitario = ice / equiv detalle
                                    grid1.Cell(grid1.Rows - 1, 20).Text = sIce; // ice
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
                                // Merging a unit line during a shortage uses the same accumulated
                                // count and quantity as the other unit merges.
                                double dTempCuantos1 = (TipoDouble(grid1.Cell(iFila, 2).Text) / Convert.ToDouble(sCantPromocion)) + Convert.ToDouble(sCantidad);
                                double dTempQueCantidad1 =
                                    TipoDouble(grid1.Cell(iFila, 2).Text) + (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion));
                                grid1.Cell(iFila, 2).Text = dTempQueCantidad1.ToString("##,##0.00"); // cantidad

                                double dTempQueImporte1;

                                if (PrecioMayoristaCantidadMayor)
                                {
                                    // dTempCuantos1 is already a double. The comparison is with
                                    // the equivalence, which is never 0 here because of the
                                    // earlier replacement.
                                    if (Convert.ToDouble(dTempCuantos1) < Convert.ToDouble(sEquivalencia))
                                        dTempQueImporte1 = TipoDouble(sPrecioUnitDetalle) * dTempCuantos1;
                                    else
                                    {
                                        dTempQueImporte1 = (Convert.ToDouble(sPrecio) / Convert.ToDouble(sEquivalencia)) * dTempCuantos1;
                                        grid1.Cell(iFila, 4).Text = (Convert.ToDouble(sPrecio) / Convert.ToDouble(sEquivalencia)).ToString("##,##0.00"); // precio unitario = precio / equiv detalle
                                    }
                                }
                                else
                                {
                                    dTempQueImporte1 = TipoDouble(sPrecioUnitDetalle) * dTempCuantos1;
                                }

                                grid1.Cell(iFila, 5).Text = dTempQueImporte1.ToString("##,##0.00"); // importe
                                grid1.Cell(iFila, 13).Text = sNit;// nt
                                if (!UsarICE)
                                {
                                    grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                    grid1.Cell(grid1.Rows - 1, 20).Text = "0.00"; // ice
                                }
                                else
                                {
                                    grid1.Cell(iFila, 19).Text = (Convert.ToDouble(dTempQueCantidad1) * Convert.ToDouble(sIce) / Convert.ToDouble(sEquivalenciaDetalle)).ToString("##,##0.00"); // ice unitario = ice / equiv detalle
                                    grid1.Cell(iFila, 20).Text = sIce; // ice
                                }
                                grid1.Cell(iFila, 3).Text = sUnidadDetalle + "-" + ValorProducto;// unidad-producto
                                grid1.Range(iFila, 1, iFila, 2).SelectCells();
                                ActualizaBotonExtras();

                                //aqui se maneja el wrap de text de la columna 3 dentro de la grid
                                grid1.Cell(iFila, 3).WrapText = true;
                                //termina el manejo
                                grid1.Row(iFila).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(iFila, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(iFila, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(iFila, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(iFila, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(iFila, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(iFila, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(iFila, 1).ForeColor = Color.Red;
                                    grid1.Cell(iFila, 2).ForeColor = Color.Red;
                                    grid1.Cell(iFila, 3).ForeColor = Color.Red;
                                    grid1.Cell(iFila, 4).ForeColor = Color.Red;
                                    grid1.Cell(iFila, 5).ForeColor = Color.Red;
                                    grid1.Cell(iFila, 11).Text = "P";
                                }
                                grid1.Cell(iFila, 17).Text = "U";
                                grid1.Cell(iFila, 18).Text = valorEquivalenciaDetalle1;
                                grid1.Cell(iFila, 1).BackColor = Color.Yellow;
                                grid1.Cell(iFila, 2).BackColor = Color.Yellow;
                                grid1.Cell(iFila, 3).BackColor = Color.Yellow;
                                grid1.Cell(iFila, 4).BackColor = Color.Yellow;
                                grid1.Cell(iFila, 5).BackColor = Color.Yellow;
                            }
                        }
                    }
                }
                else
                { // no hay recetas todo esta ok
                    // Without recipes the unit line is written directly, with no supply check and
                    // no prompt.
                    if (iFila == 0)
                    {
                        grid1.Rows += 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = ValorProductoTemp;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion)).ToString(/*promo*/"##,##0.00");// cantidad
                        grid1.Cell(grid1.Rows - 1, 3).Text = sUnidadDetalle + "-" + ValorProducto;// unidad-producto
                        if (PrecioMayoristaCantidadMayor)
                        {
                            // Example: equivalence 6, PRECIO 30.00 and detail price 5.50. Entering
                            // 4 gives 5.50 and 22.00; entering 6 gives 5.00 and 30.00.
                            if (Convert.ToDouble(sCantidad) < Convert.ToDouble(sEquivalencia))
                            {
                                grid1.Cell(grid1.Rows - 1, 4).Text = sPrecioUnitDetalle; // precio unitario = precio detalle
                                grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(sPrecioUnitDetalle) * Convert.ToDouble(sCantidad)).ToString("##,##0.00"); // importe
                            }
                            else
                            {
                                grid1.Cell(grid1.Rows - 1, 4).Text = (Convert.ToDouble(sPrecio) / Convert.ToDouble(sEquivalencia)).ToString("##,##0.00"); //precio unit = producto / equiv
                                grid1.Cell(grid1.Rows - 1, 5).Text = ((Convert.ToDouble(sPrecio) / Convert.ToDouble(sEquivalencia)) * Convert.ToDouble(sCantidad)).ToString("##,##0.00"); // imp = (prod / equiv) * cant
                            }
                        }
                        else
                        {
                            grid1.Cell(grid1.Rows - 1, 4).Text = sPrecioUnitDetalle; // precio unitario = precio detalle
                            grid1.Cell(grid1.Rows - 1, 5).Text = (Convert.ToDouble(sPrecioUnitDetalle) * Convert.ToDouble(sCantidad)).ToString("##,##0.00"); // importe
                        }

                        grid1.Cell(grid1.Rows - 1, 13).Text = sNit;// nit
                        grid1.Cell(grid1.Rows - 1, 14).Text = sNroRegistro;// nro registro precios especiales
                        grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;// combo id business
                        if (!UsarICE)
                        {
                            grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                            grid1.Cell(grid1.Rows - 1, 20).Text = "0.00"; // ice
                        }
                        else
                        {
                            // Example: 2 units, promotion 1, excise 3.00 and detail equivalence 6
                            // give 1.00 in column 19.
                            grid1.Cell(grid1.Rows - 1, 19).Text = (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion) * Convert.ToDouble(sIce) / Convert.ToDouble(sEquivalenciaDetalle)).ToString("##,##0.00"); // ice unitario = ice / equiv detalle
                            grid1.Cell(grid1.Rows - 1, 20).Text = sIce; // ice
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
                        // The yellow background marks every new unit line, as in the recipe paths.
                        grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.Yellow;
                        grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.Yellow;
                        grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.Yellow;
                        grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.Yellow;
                        grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.Yellow;
                    }
                    else
                    {
                        // Example: a unit line showing 3.00 with promotion 1 plus 4 entered gives
                        // 7 for both the count and the quantity. With equivalence 6 and PRECIO
                        // 30.00, the whole line moves to 5.00 each for 35.00.
                        double dTempCuantos1 = (TipoDouble(grid1.Cell(iFila, 2).Text) / Convert.ToDouble(sCantPromocion)) + Convert.ToDouble(sCantidad);
                        double dTempQueCantidad1 =
                            TipoDouble(grid1.Cell(iFila, 2).Text) + (Convert.ToDouble(sCantidad) * Convert.ToDouble(sCantPromocion));
                        grid1.Cell(iFila, 2).Text = dTempQueCantidad1.ToString("##,##0.00"); // cantidad

                        double dTempQueImporte1;

                        if (PrecioMayoristaCantidadMayor)
                        {
                            if (Convert.ToDouble(dTempCuantos1) < Convert.ToDouble(sEquivalencia))
                                dTempQueImporte1 = TipoDouble(sPrecioUnitDetalle) * dTempCuantos1;
                            else
                            {
                                dTempQueImporte1 = (Convert.ToDouble(sPrecio) / Convert.ToDouble(sEquivalencia)) * dTempCuantos1;
                                grid1.Cell(iFila, 4).Text = (Convert.ToDouble(sPrecio) / Convert.ToDouble(sEquivalencia)).ToString("##,##0.00"); // precio unitario = precio / equiv detalle
                            }
                        }
                        else
                        {
                            dTempQueImporte1 = TipoDouble(sPrecioUnitDetalle) * dTempCuantos1;
                        }

                        // The rebuilt amount replaces the old one, so the running totals below
                        // pick up the whole line again rather than an increment.
                        grid1.Cell(iFila, 5).Text = dTempQueImporte1.ToString("##,##0.00"); // importe
                        grid1.Cell(iFila, 13).Text = sNit;// nt
                        if (!UsarICE)
                        {
                            grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                            grid1.Cell(grid1.Rows - 1, 20).Text = "0.00"; // ice
                        }
                        else
                        {
                            // Excise here uses the new shown quantity over the detail equivalence,
                            // the same as the other unit merges.
                            grid1.Cell(iFila, 19).Text = (Convert.ToDouble(dTempQueCantidad1) * Convert.ToDouble(sIce) / Convert.ToDouble(sEquivalenciaDetalle)).ToString("##,##0.00"); // ice unitario = ice / equiv detalle
                            grid1.Cell(iFila, 20).Text = sIce; // ice
                        }
                        grid1.Cell(iFila, 3).Text = sUnidadDetalle + "-" + ValorProducto;// unidad-producto
                        grid1.Range(iFila, 1, iFila, 2).SelectCells();
                        ActualizaBotonExtras();

                        //aqui se maneja el wrap de text de la columna 3 dentro de la grid
                        grid1.Cell(iFila, 3).WrapText = true;
                        //termina el manejo
                        grid1.Row(iFila).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(iFila, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(iFila, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(iFila, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(iFila, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(iFila, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(iFila, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(iFila, 1).ForeColor = Color.Red;
                            grid1.Cell(iFila, 2).ForeColor = Color.Red;
                            grid1.Cell(iFila, 3).ForeColor = Color.Red;
                            grid1.Cell(iFila, 4).ForeColor = Color.Red;
                            grid1.Cell(iFila, 5).ForeColor = Color.Red;
                            grid1.Cell(iFila, 11).Text = "P";
                        }
                        grid1.Cell(iFila, 17).Text = "U";
                        grid1.Cell(iFila, 18).Text = valorEquivalenciaDetalle1;
                        grid1.Cell(iFila, 1).BackColor = Color.Yellow;
                        grid1.Cell(iFila, 2).BackColor = Color.Yellow;
                        grid1.Cell(iFila, 3).BackColor = Color.Yellow;
                        grid1.Cell(iFila, 4).BackColor = Color.Yellow;
                        grid1.Cell(iFila, 5).BackColor = Color.Yellow;
                    }
                }

                
                // Totals are recomputed from columns 5 and 19 across the grid rather than adjusted
                // by this call's change. Merged lines, whose amounts were rebuilt in place, are
                // therefore counted once.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                // The shown total carries group separators from the "##,##0.00" format, for
                // example "1,250.00". It passes through QuitarComas before Numalet.ToCardinal
                // builds the words kept in Literalbs, which are shown in upper case.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
                // The total, its words and both labels are set to WhiteSmoke whenever this block
                // runs.
                Bs.ForeColor = Color.WhiteSmoke;
                Literal.ForeColor = Color.WhiteSmoke;
                label1.ForeColor = Color.WhiteSmoke;
                label2.ForeColor = Color.WhiteSmoke;
            }
            // These two calls run on every path except the early returns, including when the
            // product query returned no rows.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }
    }
}
