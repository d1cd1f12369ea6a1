/*
 * Adds one pack of a product to the sale grid, either as a new row or by raising the quantity of a
 * row that BuscaRepetidos matches on product code, service mode, gondola, combo and discount code.
 * Before the grid changes it validates the product, and while a voucher amount is active it keeps
 * all lines to one company. When the WL_RECETA setting is on, it first takes the product's inputs
 * out of stock, or lists the inputs that are short and adds the line anyway. After the grid
 * changes it recomputes the totals, the amount in words and the over-voucher colouring, then calls
 * HabilitacionFacturacion and InsertaProductosAcumulados.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using BusinessLogic;
using ControlesUsuarioWindows;
using CommonClass;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionExpress : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each call adds one pack of CANT_PROMOCION units priced at PRECIO. Early returns (failed
        /// validation, company mismatch, failed stock deduction, no recipe) leave the grid and
        /// totals as they were and skip the last two calls. A code with no product row skips the
        /// grid and totals but still reaches those two calls.
        /// </summary>
        public void ArmaGrillaVenta(string CodigoProducto, string nombreProducto)
        {
            // Stays empty here and is passed to BuscaRepetidos as part of the key for finding an
            // existing row.
            String codigoDescuento = "";
            // A false result from ValidaProductoSin ends the call before anything on the form
            // changes.
            if (!ValidaProductoSin(CodigoProducto))
            {
                return;
            }
            // A nonzero voucher value turns on the single-company rule. With only the grid's first
            // row present (Rows not above 1), this product's company becomes the reference in
            // _Empresa. Later products are compared against it.
            if (Vales.ValorVale != 0)
            {
                if (this.grid1.Rows > 1)
                {
                    if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != _Empresa)
                    {
                        _SwEmpresas = true;
                    }
                }
                else
                {
                    _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);
                }
                // The flag is cleared before returning, so the next product is checked from a
                // clean state.
                if (_SwEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _SwEmpresas = false;
                    return;
                }
            }

            // Only the first returned row is read. An empty result skips all grid and total
            // updates.
            DataTable dsConsulta4 = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
            if (dsConsulta4.Rows.Count > 0)
            {
                String Nit = dsConsulta4.Rows[0]["NIT"].ToString();
                String artNombre;
                String nombre2;
                // When _UsarNombreBoton is set, the nombreProducto argument is shown instead of
                // the ARTICULO column.
                if (_UsarNombreBoton)
                {
                    artNombre = nombreProducto;
                }
                else
                {
                    artNombre = dsConsulta4.Rows[0]["ARTICULO"].ToString();
                }
                nombre2 = artNombre;
                // PRECIO is treated as the price of one pack of CANT_PROMOCION units. A new row
                // gets quantity CANT_PROMOCION and amount PRECIO.
                String PrecioPromocion = dsConsulta4.Rows[0]["PRECIO"].ToString();
                String CantidadPromocion = dsConsulta4.Rows[0]["CANT_PROMOCION"].ToString();
                String EquivalenciaDetalle = dsConsulta4.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();

                // A zero equivalence becomes "1" before it is stored as text in column 18; for
                // example, "0" becomes "1".
                if (Convert.ToDouble(EquivalenciaDetalle) == 0)
                {
                    EquivalenciaDetalle = "1";
                }
                String local = "";
                // The mode letter is part of the repeat key and is written to column 11. The same
                // product sold as L and as P therefore lands on two separate rows, coloured
                // DodgerBlue and Red.
                if (LocalLLevar)
                {
                    local = "L";
                }
                else
                {
                    local = "P";
                }

                // Always empty here. It is used in the repeat key and written to column 14 on new
                // rows.
                string gondola = "";

                // VERIFICAR SI EXISTE uno repetido
                int fila = BuscaRepetidos(CodigoProducto, local, gondola, _ComboEspecialnivel0, codigoDescuento);
                // WL_RECETA turns on recipe-based stock handling. When it is off, the last branch
                // adds the line with no input check.
                if (System.Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig)))
                {
                    // The quantity passed is always 1, whatever CANT_PROMOCION is. A non-empty
                    // result takes the deduct-stock path. An empty one is treated as either short
                    // inputs or a missing recipe.
                    DataTable dtinsumos = _MenuVentasControlador.ObtieneInsumosNecesarios(1, CodigoProducto, _CodSucursal);
                    if (dtinsumos.Rows.Count > 0)
                    {
                        // Stock is reduced before the grid is touched. A false result returns with
                        // no row added and no totals refreshed.
                        bool SeDevolvioInsumos = _MenuVentasControlador.DisminuyeinsumosdeStockInsumoSaldoActual(1, CodigoProducto);
                        if (!SeDevolvioInsumos)
                        {
                            // Mensaje de No se pudo devolver Insumos
                            return;
                        }
                        // A fila of 0 means no matching row. Item rows start at index 1, as the
                        // Rows > 1 test above implies.
                        if (fila == 0)
                        {
                            // After the increment the new row's index is grid1.Rows - 1. Layout: 1
                            // code, 2 quantity, 3 name, 4 pack price, 5 amount, 10 name copy, 11
                            // mode, 13 NIT, 14 gondola, 15 combo, 18 equivalence.
                            grid1.Rows = (grid1.Rows + 1);
                            grid1.Cell((grid1.Rows - 1), 10).Text = nombre2;
                            grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                            // For example, CANT_PROMOCION 6 gives "6.00". The "##,##0.00" pattern
                            // adds group separators under the current culture, such as "1,234.50".
                            grid1.Cell((grid1.Rows - 1), 2).Text = ((1 * Convert.ToDouble(CantidadPromocion)).ToString("##,##0.00"));
                            grid1.Cell((grid1.Rows - 1), 3).Text = artNombre;
                            grid1.Cell((grid1.Rows - 1), 4).Text = PrecioPromocion;
                            grid1.Cell((grid1.Rows - 1), 5).Text = PrecioPromocion;
                            grid1.Cell((grid1.Rows - 1), 13).Text = Nit;
                            grid1.Cell((grid1.Rows - 1), 14).Text = gondola;
                            grid1.Cell((grid1.Rows - 1), 15).Text = _ComboEspecialnivel0;
                            grid1.Cell((grid1.Rows - 1), 18).Text = EquivalenciaDetalle;

                            grid1.Cell((grid1.Rows - 1), 1).Text = CodigoProducto;
                            // Selecting columns 1–2 moves the grid's selection to the row just
                            // written.
                            grid1.Range((grid1.Rows - 1), 1, (grid1.Rows - 1), 2).SelectCells();
                            grid1.Row((grid1.Rows - 1)).AutoFit();
                            ActualizaBotonExtras();
                            // The colour of columns 1–5 and the letter in column 11 both follow
                            // the current service mode.
                            if (LocalLLevar)
                            {
                                grid1.Cell((grid1.Rows - 1), 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell((grid1.Rows - 1), 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell((grid1.Rows - 1), 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell((grid1.Rows - 1), 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell((grid1.Rows - 1), 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell((grid1.Rows - 1), 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell((grid1.Rows - 1), 1).ForeColor = Color.Red;
                                grid1.Cell((grid1.Rows - 1), 2).ForeColor = Color.Red;
                                grid1.Cell((grid1.Rows - 1), 3).ForeColor = Color.Red;
                                grid1.Cell((grid1.Rows - 1), 4).ForeColor = Color.Red;
                                grid1.Cell((grid1.Rows - 1), 5).ForeColor = Color.Red;
                                grid1.Cell((grid1.Rows - 1), 11).Text = "P";
                            }
                        }
                        else
                        {
                            // The pack count is recovered from the quantity cell. For example,
                            // quantity "12.00" with CANT_PROMOCION 6 gives 12/6+1 = 3 packs.
                            double nuevacantidad = (TipoDouble(grid1.Cell(fila, 2).Text) / Convert.ToDouble(CantidadPromocion) + 1);
                            nuevacantidad = Convert.ToDouble(nuevacantidad);
                            // Continuing the example, the cell becomes 3×6 = "18.00".
                            grid1.Cell(fila, 2).Text = ((nuevacantidad * Convert.ToDouble(CantidadPromocion)).ToString("##,##0.00"));

                            // The amount is recomputed as PRECIO × packs from the current database
                            // price rather than added to the old amount, so a changed price
                            // reprices the whole row.
                            double Importe = (TipoDouble(PrecioPromocion) * nuevacantidad);
                            grid1.Cell(fila, 5).Text = Importe.ToString("##,##0.00");
                            // On a repeat only the quantity, amount, NIT, name and mode are
                            // rewritten. Columns 4, 10, 14, 15 and 18 keep the values from when
                            // the row was created.
                            grid1.Cell(fila, 13).Text = Nit;
                            grid1.Cell(fila, 3).Text = artNombre;
                            grid1.Range(fila, 1, fila, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(fila, 3).WrapText = true;
                            grid1.Row(fila).AutoFit();
                            if (LocalLLevar)
                            {
                                grid1.Cell(fila, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(fila, 1).ForeColor = Color.Red;
                                grid1.Cell(fila, 2).ForeColor = Color.Red;
                                grid1.Cell(fila, 3).ForeColor = Color.Red;
                                grid1.Cell(fila, 4).ForeColor = Color.Red;
                                grid1.Cell(fila, 5).ForeColor = Color.Red;
                                grid1.Cell(fila, 11).Text = "P";
                            }
                        }
                    }
                    else
                    {
                        //Mostrar los Insumos que Faltaron
                        DataTable dtInsumosFaltantes = _MenuVentasControlador.ObtieneInsumosFaltantes(1, CodigoProducto, _CodSucursal);
                        // Builds a bulleted list of input names taken from column 2 of each
                        // shortfall row.
                        String mensajeInsumosFaltantes = "";
                        // InsumosFaltantes is filled from index 1, so slot 0 is never written
                        // here. ContadorInsumosFaltantes ends equal to the row count. With zero
                        // rows, neither is touched.
                        for (int i = 1; i <= (dtInsumosFaltantes.Rows.Count); i++)
                        {
                            mensajeInsumosFaltantes = mensajeInsumosFaltantes + "- " + dtInsumosFaltantes.Rows[i - 1][2].ToString() + "\n";
                            InsumosFaltantes[i] = dtInsumosFaltantes.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }
                        if (dtInsumosFaltantes.Rows.Count > 0)
                        {
                            // The list is shown only when WL_SALDOINSUMO is on. Otherwise the sale
                            // continues with no message.
                            if (System.Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig)))
                            {
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + mensajeInsumosFaltantes);
                            }
                        }
                        else
                        {
                            // Nothing needed and nothing missing is read as a product with no
                            // recipe. The call returns with no row added.
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }

                        // res starts as Yes and nothing below changes it. So this path always adds
                        // the line even when inputs are short, and it makes no stock-deduction
                        // call.
                        DialogResult res = DialogResult.Yes;
                        bool controlres = System.Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (controlres)
                        {
                        }
                        if (res == DialogResult.Yes)
                        {
                            // Stored on the form so other code can tell that this sale went ahead
                            // with short inputs.
                            ExisteInsumosFaltantes = true;
                            DataTable dtinsumos1 = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                            if (fila == 0)
                            {
                                // Same new-row layout as above, except columns 14 (gondola) and 15
                                // (combo) are not written on this path.
                                grid1.Rows = (grid1.Rows + 1);
                                grid1.Cell((grid1.Rows - 1), 10).Text = nombre2;
                                grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                                grid1.Cell((grid1.Rows - 1), 2).Text = ((1 * Convert.ToDouble(CantidadPromocion)).ToString("##,##0.00"));
                                grid1.Cell((grid1.Rows - 1), 3).Text = artNombre;
                                grid1.Cell((grid1.Rows - 1), 4).Text = PrecioPromocion;
                                grid1.Cell((grid1.Rows - 1), 5).Text = PrecioPromocion;
                                grid1.Cell((grid1.Rows - 1), 13).Text = Nit;
                                grid1.Cell((grid1.Rows - 1), 18).Text = EquivalenciaDetalle;
                                grid1.Cell((grid1.Rows - 1), 1).Text = CodigoProducto;
                                grid1.Range((grid1.Rows - 1), 1, (grid1.Rows - 1), 2).SelectCells();
                                grid1.Row((grid1.Rows - 1)).AutoFit();
                                ActualizaBotonExtras();
                                if (LocalLLevar)
                                {
                                    grid1.Cell((grid1.Rows - 1), 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((grid1.Rows - 1), 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((grid1.Rows - 1), 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((grid1.Rows - 1), 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((grid1.Rows - 1), 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((grid1.Rows - 1), 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell((grid1.Rows - 1), 1).ForeColor = Color.Red;
                                    grid1.Cell((grid1.Rows - 1), 2).ForeColor = Color.Red;
                                    grid1.Cell((grid1.Rows - 1), 3).ForeColor = Color.Red;
                                    grid1.Cell((grid1.Rows - 1), 4).ForeColor = Color.Red;
                                    grid1.Cell((grid1.Rows - 1), 5).ForeColor = Color.Red;
                                    grid1.Cell((grid1.Rows - 1), 11).Text = "P";
                                }
                            }
                            else
                            {
                                // Same pack arithmetic as above: the existing quantity divided by
                                // CANT_PROMOCION, plus one pack.
                                double nuevacantidad = (TipoDouble(grid1.Cell(fila, 2).Text) / Convert.ToDouble(CantidadPromocion) + 1);
                                nuevacantidad = Convert.ToDouble(nuevacantidad);
                                grid1.Cell(fila, 2).Text = ((nuevacantidad * Convert.ToDouble(CantidadPromocion)).ToString("##,##0.00"));

                                double Importe = (TipoDouble(PrecioPromocion) * nuevacantidad);
                                grid1.Cell(fila, 5).Text = Importe.ToString("##,##0.00");
                                grid1.Cell(fila, 13).Text = Nit;
                                grid1.Cell(fila, 3).Text = artNombre;
                                grid1.Range(fila, 1, fila, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(fila, 3).WrapText = true;
                                grid1.Row(fila).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(fila, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(fila, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(fila, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(fila, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(fila, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(fila, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(fila, 1).ForeColor = Color.Red;
                                    grid1.Cell(fila, 2).ForeColor = Color.Red;
                                    grid1.Cell(fila, 3).ForeColor = Color.Red;
                                    grid1.Cell(fila, 4).ForeColor = Color.Red;
                                    grid1.Cell(fila, 5).ForeColor = Color.Red;
                                    grid1.Cell(fila, 11).Text = "P";
                                }
                            }
                        }
                    }

                }
                else
                {
                    // With recipes off, the line is added or increased with no stock check.
                    if (fila == 0)
                    {
                        grid1.Rows = (grid1.Rows + 1);
                        grid1.Cell((grid1.Rows - 1), 10).Text = nombre2;
                        grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                        grid1.Cell((grid1.Rows - 1), 2).Text = ((1 * Convert.ToDouble(CantidadPromocion)).ToString("##,##0.00"));
                        grid1.Cell((grid1.Rows - 1), 3).Text = artNombre;
                        grid1.Cell((grid1.Rows - 1), 4).Text = PrecioPromocion;
                        grid1.Cell((grid1.Rows - 1), 5).Text = PrecioPromocion;
                        grid1.Cell((grid1.Rows - 1), 13).Text = Nit;
                        grid1.Cell((grid1.Rows - 1), 14).Text = gondola;
                        grid1.Cell((grid1.Rows - 1), 15).Text = _ComboEspecialnivel0;
                        grid1.Cell((grid1.Rows - 1), 18).Text = EquivalenciaDetalle;
                        grid1.Cell((grid1.Rows - 1), 1).Text = CodigoProducto;
                        grid1.Range((grid1.Rows - 1), 1, (grid1.Rows - 1), 2).SelectCells();
                        grid1.Row((grid1.Rows - 1)).AutoFit();
                        ActualizaBotonExtras();
                        if (LocalLLevar)
                        {
                            grid1.Cell((grid1.Rows - 1), 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell((grid1.Rows - 1), 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell((grid1.Rows - 1), 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell((grid1.Rows - 1), 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell((grid1.Rows - 1), 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell((grid1.Rows - 1), 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell((grid1.Rows - 1), 1).ForeColor = Color.Red;
                            grid1.Cell((grid1.Rows - 1), 2).ForeColor = Color.Red;
                            grid1.Cell((grid1.Rows - 1), 3).ForeColor = Color.Red;
                            grid1.Cell((grid1.Rows - 1), 4).ForeColor = Color.Red;
                            grid1.Cell((grid1.Rows - 1), 5).ForeColor = Color.Red;
                            grid1.Cell((grid1.Rows - 1), 11).Text = "P";
                        }
                    }

                    else
                    {
                        // Same repeat arithmetic: for example, "6.00" with CANT_PROMOCION 3
                        // becomes 3 packs, so the quantity is "9.00" and the amount is PRECIO×3.
                        double nuevacantidad = (TipoDouble(grid1.Cell(fila, 2).Text) / Convert.ToDouble(CantidadPromocion) + 1);
                        nuevacantidad = Convert.ToDouble(nuevacantidad);
                        grid1.Cell(fila, 2).Text = ((nuevacantidad * Convert.ToDouble(CantidadPromocion)).ToString("##,##0.00"));

                        double Importe = (TipoDouble(PrecioPromocion) * nuevacantidad);
                        grid1.Cell(fila, 5).Text = Importe.ToString("##,##0.00");
                        grid1.Cell(fila, 13).Text = Nit;
                        grid1.Cell(fila, 3).Text = artNombre;
                        grid1.Range(fila, 1, fila, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(fila, 3).WrapText = true;
                        grid1.Row(fila).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(fila, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(fila, 1).ForeColor = Color.Red;
                            grid1.Cell(fila, 2).ForeColor = Color.Red;
                            grid1.Cell(fila, 3).ForeColor = Color.Red;
                            grid1.Cell(fila, 4).ForeColor = Color.Red;
                            grid1.Cell(fila, 5).ForeColor = Color.Red;
                            grid1.Cell(fila, 11).Text = "P";
                        }
                    }
                }
                // Totals are summed over the whole grid, not just the changed row. Column 19 is
                // summed into Ice even though this method never writes that column.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");

                // Group separators are removed with QuitarComas before Numalet converts the total
                // to words. The result is shown in upper case.
                _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = _Literalbs.ToUpper();

                // The total turns red only while a voucher is active and the total is above it.
                // For example, voucher 100 with total 120.00 gives red, and voucher 0 always gives
                // WhiteSmoke. The single & evaluates both sides.
                if ((TipoDouble(Bs.Text) > Vales.ValorVale) & Vales.ValorVale != 0)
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
            // This also runs when the product lookup returned no row, but not after any of the
            // early returns above.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }
    }
}
