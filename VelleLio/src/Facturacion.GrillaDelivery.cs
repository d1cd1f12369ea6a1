/*
 * Adds a product to the restaurant sale grid grid1 in two variants, one for extras and one for
 * delivery, and then refreshes the grand total, the Ice total and the total written out in words.
 * Both methods reject products that fail ValidaProductoSin or the third-party check, look the
 * product up through _MenuVentasControlador, and ask BuscaRepetidos for a matching row: a result
 * of 0 appends a new line with quantity 1, and any other value is taken as the row whose quantity
 * rises by one. LocalLLevar picks the mode letter L or P written to column 11 and the colour of
 * columns 1 to 5. When Principal.WL_RECETA is set, the product's ingredients are checked before a
 * line is added. While a voucher amount in ValesQR.ValorValeQR is active, the extras variant also
 * requires every line to come from the company stored in _Empresa.
 */
using BusinessLogic;
using CommonClass;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ControlesUsuarioWindows;



namespace VelleLio
{
    public partial class Facturacion : Form
    {
        #region "METODOS DELIVERY PARA VENTA DE RESTAURANTE"

        /// <summary>
        /// Adds one unit of CodigoProducto to grid1 for an extras sale. The checks run in this
        /// order: ValidaProductoSin, the third-party check, then the voucher company check, and
        /// only after all of them pass is the product queried. The method ends with
        /// HabilitacionFacturacion and InsertaProductosAcumulados. These two calls also run when
        /// the product query returns no rows, but not after the early returns for a company
        /// mismatch or a missing recipe.
        /// </summary>
        public void ArmaGrillaVentaExtras(string CodigoProducto)
        {
            // A false result from ValidaProductoSin ends the call at once, with no grid, total or
            // flag changed by this method.
            if (!ValidaProductoSin(CodigoProducto)) return;
            // A product owned by another company only produces a warning: the grid and totals stay
            // as they were, and the closing calls in the else branch are not reached.
            if (!_InicioFacturacionControlador.validaProductoTerceros(CodigoProducto))
            {
                // Being a plain warning box, this message needs no answer from the user. The
                // method then simply finishes.
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                #region "Por monto vales"

                // A non-zero ValorValeQR means a voucher by amount is active. When it is 0, the
                // whole company check is skipped and _Empresa and _SwEmpresas are left alone.
                if (ValesQR.ValorValeQR != 0)
                {
                    // More than one row counts as an order that already has lines, because new
                    // lines are appended at index Rows - 1. With a single row, the company of this
                    // first product becomes the reference kept in _Empresa.
                    if (grid1.Rows > 1)
                    {
                        // A company name different from _Empresa raises _SwEmpresas. A matching
                        // name leaves the flag as it was.
                        if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != _Empresa)
                            _SwEmpresas = true;
                    }
                    else
                        _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);
                    // If the flag is up, the product is refused for the voucher sale.
                    if (_SwEmpresas)
                    {
                        MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // The flag is cleared before returning so the next product is judged on
                        // its own. The return skips the grid update, the totals and both closing
                        // calls.
                        _SwEmpresas = false;
                        return;
                    }
                }

                #endregion

                // ConsultaProductos is expected to return NIT, ARTICULO and PRECIO columns, and
                // only its first row is read. With no rows, nothing is added and control falls
                // through to the closing calls.
                DataTable dt = _MenuVentasControlador.ConsultaProductos( CodigoProducto );
                if (dt.Rows.Count > 0)
                {
                    string aux, descripcion_producto;
                    // The product's NIT is copied into column 13 of whichever line is added or
                    // updated.
                    string identidadfacturar = dt.Rows[0]["NIT"].ToString();
                    // The article text goes into both aux and descripcion_producto: column 3 shows
                    // it and column 10 keeps a copy.
                    aux = dt.Rows[0]["ARTICULO"].ToString();
                    descripcion_producto = aux;
                    // The price stays as the query's text. A new line gets it unchanged in columns
                    // 4 and 5, and it is parsed with TipoDouble only when a repeated line is
                    // recalculated.
                    string precio_venta = dt.Rows[0]["PRECIO"].ToString();
                    string tipo = "";
                    // tipo holds the same L/P letter that is later written to column 11, so the
                    // repeat lookup and the stored line use the same mode.
                    if (LocalLLevar)
                    {
                        tipo = "L";
                    }
                    else
                    {
                        tipo = "P";
                    }
                    // ComboOpcion is always empty here, so lines added by this method carry an
                    // empty value in column 14.
                    string ComboOpcion = "";

                    // BuscaRepetidos gets the code, the mode letter, the empty combo option and
                    // _ComboEspecialnivel0. A return of 0 means a new line is appended, and any
                    // other value is used directly as the grid row to update.
                    int indice = BuscaRepetidos(CodigoProducto, tipo, ComboOpcion, _ComboEspecialnivel0, "");
                    // With recipe control on, the path depends on whether ObtieneInsumosNecesarios
                    // returns rows. With it off, the line is added in the last branch without any
                    // ingredient check.
                    if (Principal.WL_RECETA)
                    {
                        // The query is called with 1, the product code and _CodSucursal. Any
                        // returned row lets the product be added normally; an empty result leads
                        // to the shortfall branch.
                        DataTable dtInsumo = _MenuVentasControlador.ObtieneInsumosNecesarios(1, CodigoProducto, _CodSucursal);
                        if (dtInsumo.Rows.Count > 0)
                        {

                            // No existing line matched, so a fresh line is built at the end of the
                            // grid.
                            if (indice == 0)
                            {
                                // Growing Rows by one makes Rows - 1 the index of the new line,
                                // and every cell write below uses that index.
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = descripcion_producto;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                // A new line starts at quantity "1", and its line total equals the
                                // unit price. Both are unformatted text, unlike the "##,##0.00"
                                // values written when a line is incremented.
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                                grid1.Cell(grid1.Rows - 1, 3).Text = aux;
                                grid1.Cell(grid1.Rows - 1, 4).Text = precio_venta;
                                grid1.Cell(grid1.Rows - 1, 5).Text = precio_venta;
                                grid1.Cell(grid1.Rows - 1, 13).Text = identidadfacturar;
                                grid1.Cell(grid1.Rows - 1, 14).Text = ComboOpcion;
                                grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel0;
                                // Column 1 holds the product code on every line added here.
                                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                                // Selecting columns 1 and 2 of the new line moves the grid
                                // selection onto it before the row is auto-fitted.
                                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                                grid1.Row(grid1.Rows - 1).AutoFit();
                                // ActualizaBotonExtras is called on every add and increment path,
                                // after the line's cells are written.
                                ActualizaBotonExtras();

                                // When LocalLLevar is true, columns 1 to 5 turn DodgerBlue and
                                // column 11 gets "L". Otherwise they turn Red and column 11 gets
                                // "P", matching tipo.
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
                                // The quantity is parsed and raised by one, and the line total is
                                // then recomputed from the unit price rather than added to. For
                                // example, quantity "2.00" and price "15.50" give det_cantidad 3,
                                // column 2 shows "3.00" and column 5 shows "46.50". A total of
                                // 1234.5 would show as "1,234.50".
                                double det_cantidad = TipoDouble(grid1.Cell(indice, 2).Text) + 1;
                                grid1.Cell(indice, 2).Text = det_cantidad.ToString("##,##0.00");
                                double subtotal = TipoDouble(precio_venta) * det_cantidad;
                                grid1.Cell(indice, 5).Text = subtotal.ToString("##,##0.00");
                                // NIT and article text are rewritten from the fresh query, so a
                                // changed product record updates the existing line.
                                grid1.Cell(indice, 13).Text = identidadfacturar;
                                grid1.Cell(indice, 3).Text = aux;
                                // The updated line is selected, just as a new one would be.
                                grid1.Range(indice, 1, indice, 2).SelectCells();
                                ActualizaBotonExtras();
                                // Wrapping is set and the row auto-fitted after the texts change,
                                // so the row height follows the article text.
                                grid1.Cell(indice, 3).WrapText = true;
                                grid1.Row(indice).AutoFit();

                                // The colour and the column 11 marker are reapplied on each
                                // increment.
                                if (LocalLLevar)
                                {
                                    grid1.Cell(indice, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(indice, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(indice, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(indice, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(indice, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(indice, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(indice, 1).ForeColor = Color.Red;
                                    grid1.Cell(indice, 2).ForeColor = Color.Red;
                                    grid1.Cell(indice, 3).ForeColor = Color.Red;
                                    grid1.Cell(indice, 4).ForeColor = Color.Red;
                                    grid1.Cell(indice, 5).ForeColor = Color.Red;
                                    grid1.Cell(indice, 11).Text = "P";
                                }
                            }
                        }
                        else
                        {
                            // This branch is reached when ObtieneInsumosNecesarios returned
                            // nothing. ObtieneInsumosFaltantes then lists the short ingredients:
                            // column index 2 supplies the name shown and stored, and CANTSALDO
                            // supplies the balance shown.
                            DataTable dt1 = _MenuVentasControlador.ObtieneInsumosFaltantes(1, CodigoProducto, _CodSucursal);
                            string mensaje = "";
                            // result starts at Yes and is never set by a dialog. Only
                            // WL_SALDOINSUMO changes it to No further down.
                            DialogResult result = System.Windows.Forms.DialogResult.Yes;
                            // i starts at 1, so InsumosFaltantes is filled from index 1 and this
                            // loop never writes index 0. ContadorInsumosFaltantes ends equal to
                            // the row count; for example, three short ingredients fill indexes 1
                            // to 3 and set the counter to 3.
                            for (int i = 1; i <= dt1.Rows.Count; i++)
                            {

                                // CANTSALDO is converted through its text to decimal and shown
                                // with two decimals, for example 0.5 as "0.50".
                                decimal cantMostrar = Convert.ToDecimal(dt1.Rows[i - 1]["CANTSALDO"].ToString());
                                // Each ingredient adds its name and current balance to the
                                // message, separated by line breaks.
                                mensaje += dt1.Rows[i - 1][2] + "  \n  SaldoActual: " + cantMostrar.ToString("##,##0.00") + "\n";
                                InsumosFaltantes[i] = dt1.Rows[i - 1][2].ToString();
                                ContadorInsumosFaltantes = i;
                            }
                            // If the shortfall list has rows, the shortage is reported. If both
                            // the needed and the missing ingredient queries came back empty, the
                            // product is treated as having no recipe.
                            if (dt1.Rows.Count > 0)
                            {
                                // The shortage list is shown only when WL_SALDOINSUMO is on. With
                                // the flag off, the shortage passes without any message.
                                if (Principal.WL_SALDOINSUMO)
                                    MessageBox.Show("Los siguientes PRODUCTOS no tienen la cantidad suficientes para completar el pedido. Verifique su Saldo.\n\n"
                                        + mensaje + "\n", "Mensaje Control de Saldos",
                                          MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            else
                            {
                                // With no recipe found, the method returns here, so no line is
                                // added and neither HabilitacionFacturacion nor
                                // InsertaProductosAcumulados runs.
                                MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                                return;
                            }

                            // With WL_SALDOINSUMO on, the product is refused after the message.
                            // With it off, result stays Yes and the line is added despite the
                            // shortage.
                            if (Principal.WL_SALDOINSUMO)
                            {
                                result = System.Windows.Forms.DialogResult.No;
                            }

                            if (result == System.Windows.Forms.DialogResult.Yes)
                            {
                                // ExisteInsumosFaltantes is set to true here, and this method
                                // never clears it.
                                ExisteInsumosFaltantes = true;
                                // The result of ObtieneInsumosNecesariosSinCondicion is fetched
                                // before the line is written.
                                DataTable dt2 = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                                // This is the same add-or-increment as the normal recipe path,
                                // except that a new line here does not write columns 14 and 15.
                                if (indice == 0)
                                {
                                    grid1.Rows = grid1.Rows + 1;
                                    grid1.Cell(grid1.Rows - 1, 10).Text = descripcion_producto;
                                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                    grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                                    grid1.Cell(grid1.Rows - 1, 3).Text = aux;
                                    grid1.Cell(grid1.Rows - 1, 4).Text = precio_venta;
                                    grid1.Cell(grid1.Rows - 1, 5).Text = precio_venta;
                                    grid1.Cell(grid1.Rows - 1, 13).Text = identidadfacturar;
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
                                    // The increment works as above: the quantity goes up by one
                                    // and the line total is recomputed as price times the new
                                    // quantity.
                                    double det_cantidad = TipoDouble(grid1.Cell(indice, 2).Text) + 1;
                                    grid1.Cell(indice, 2).Text = det_cantidad.ToString("##,##0.00");
                                    double subtotal = TipoDouble(precio_venta) * det_cantidad;
                                    grid1.Cell(indice, 5).Text = subtotal.ToString("##,##0.00");
                                    grid1.Cell(indice, 13).Text = identidadfacturar;
                                    grid1.Cell(indice, 3).Text = aux;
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
                                        grid1.Cell(indice, 11).Text = "L";
                                    }
                                    else
                                    {
                                        grid1.Cell(indice, 1).ForeColor = Color.Red;
                                        grid1.Cell(indice, 2).ForeColor = Color.Red;
                                        grid1.Cell(indice, 3).ForeColor = Color.Red;
                                        grid1.Cell(indice, 4).ForeColor = Color.Red;
                                        grid1.Cell(indice, 5).ForeColor = Color.Red;
                                        grid1.Cell(indice, 11).Text = "P";
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // With recipe control off, the line is added or incremented without any
                        // ingredient query.
                        if (indice == 0)
                        {
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = descripcion_producto;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                            grid1.Cell(grid1.Rows - 1, 3).Text = aux;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio_venta;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precio_venta;
                            grid1.Cell(grid1.Rows - 1, 13).Text = identidadfacturar;
                            grid1.Cell(grid1.Rows - 1, 14).Text = ComboOpcion;
                            grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel0;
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
                            // The same example applies here: price "10" on a line at "1" gives
                            // quantity "2.00" and total "20.00".
                            double det_cantidad = TipoDouble(grid1.Cell(indice, 2).Text) + 1;
                            grid1.Cell(indice, 2).Text = det_cantidad.ToString("##,##0.00");
                            double subtotal = TipoDouble(precio_venta) * det_cantidad;
                            grid1.Cell(indice, 5).Text = subtotal.ToString("##,##0.00");
                            grid1.Cell(indice, 13).Text = identidadfacturar;
                            grid1.Cell(indice, 3).Text = aux;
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
                                grid1.Cell(indice, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(indice, 1).ForeColor = Color.Red;
                                grid1.Cell(indice, 2).ForeColor = Color.Red;
                                grid1.Cell(indice, 3).ForeColor = Color.Red;
                                grid1.Cell(indice, 4).ForeColor = Color.Red;
                                grid1.Cell(indice, 5).ForeColor = Color.Red;
                                grid1.Cell(indice, 11).Text = "P";
                            }
                        }
                    }
                    // Both totals are recomputed from the whole grid after each change: column 5
                    // goes into Bs and column 19 into Ice, formatted like the line cells.
                    Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                    Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                    // The formatted total passes through QuitarComas before Numalet.ToCardinal.
                    // The words are kept in _Literalbs and shown upper-cased in Literal.
                    _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                    Literal.Text = _Literalbs.ToUpper();

                    //Vales
                    if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR & (ValesQR.ValorValeQR != 0))
                    {
                        // Red marks a total above an active voucher amount: with ValorValeQR at 50
                        // and a total of 60.00, all four labels turn red. With ValorValeQR at 0,
                        // the condition is false whatever the total.
                        Bs.ForeColor = Color.Red;
                        Literal.ForeColor = Color.Red;
                        label1.ForeColor = Color.Red;
                        label2.ForeColor = Color.Red;
                    }
                    else
                    {
                        // Restoring WhiteSmoke clears an earlier red state once the total is back
                        // within the voucher or no voucher is active.
                        Bs.ForeColor = Color.WhiteSmoke;
                        Literal.ForeColor = Color.WhiteSmoke;
                        label1.ForeColor = Color.WhiteSmoke;
                        label2.ForeColor = Color.WhiteSmoke;
                    }
                }
                // These closing calls run after the product block, including when
                // ConsultaProductos found nothing.
                HabilitacionFacturacion();
                InsertaProductosAcumulados();
            }
        }



        /// <summary>
        /// Adds one unit of CodigoProducto for a delivery sale. It uses the same validation and
        /// grid update as the extras variant, but it has no voucher company check. With recipe
        /// control on, it refuses the product outright when ObtieneInsumosNecesarios returns
        /// nothing, instead of listing shortages. It reads the article and price by column position
        /// 0 and 1 rather than by name. It calls HabilitacionFacturacion but not
        /// InsertaProductosAcumulados.
        /// </summary>
        public void ArmaGrillaVentaDelivery(string CodigoProducto)
        {           
            // A false result ends the call before any query or message from this method.
            if (!ValidaProductoSin(CodigoProducto)) return;

            // A product owned by another company gets only the warning, and
            // HabilitacionFacturacion is not called.
            if (!_InicioFacturacionControlador.validaProductoTerceros(CodigoProducto))
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // With recipe control on, the ingredient check comes before the product query. If
                // the check fails, only a message is shown and HabilitacionFacturacion is skipped.
                if (Principal.WL_RECETA)
                {
                    System.Data.DataTable dtInsumo = _MenuVentasControlador.ObtieneInsumosNecesarios(1, CodigoProducto, _CodSucursal);
                    if (dtInsumo.Rows.Count > 0)
                    {

                        // The query's first row must hold the article in column 0, the price in
                        // column 1 and a NIT column.
                        System.Data.DataTable dt = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
                        if (dt.Rows.Count > 0)
                        {
                            string aux, descripcion_producto;
                            string identidadfacturar = dt.Rows[0]["NIT"].ToString();
                            // Positional reads here replace the ARTICULO and PRECIO names used by
                            // the extras variant, so the column order of the result matters.
                            aux = dt.Rows[0][0].ToString();
                            descripcion_producto = aux;
                            string precio_venta = dt.Rows[0][1].ToString();
                            string tipo = "";
                            if (LocalLLevar)
                            {
                                tipo = "L";
                            }
                            else
                            {
                                tipo = "P";
                            }
                            string ComboOpcion = "";
                            // ComboOpcion is empty and _ComboEspecialnivel0 is passed through. A
                            // return of 0 appends a line, and any other value is the row to
                            // update.
                            int indice = BuscaRepetidos(CodigoProducto, tipo, ComboOpcion, _ComboEspecialnivel0, "");
                            if (indice == 0)
                            {
                                // The new line sits at Rows - 1 with quantity "1" and a total
                                // equal to the price text.
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = descripcion_producto;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                                grid1.Cell(grid1.Rows - 1, 3).Text = aux;
                                grid1.Cell(grid1.Rows - 1, 4).Text = precio_venta;
                                grid1.Cell(grid1.Rows - 1, 5).Text = precio_venta;
                                grid1.Cell(grid1.Rows - 1, 13).Text = identidadfacturar;
                                grid1.Cell(grid1.Rows - 1, 14).Text = ComboOpcion;
                                grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel0;
                                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                                grid1.Row(grid1.Rows - 1).AutoFit();
                                ActualizaBotonExtras();

                                // LocalLLevar selects DodgerBlue with "L" or Red with "P" for
                                // columns 1 to 5 and the column 11 marker.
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
                                // The quantity goes up by one and the total is price times
                                // quantity: "3.00" at price "8" becomes "4.00" and "32.00".
                                double det_cantidad = TipoDouble(grid1.Cell(indice, 2).Text) + 1;
                                grid1.Cell(indice, 2).Text = det_cantidad.ToString("##,##0.00");
                                double subtotal = TipoDouble(precio_venta) * det_cantidad;
                                grid1.Cell(indice, 5).Text = subtotal.ToString("##,##0.00");
                                grid1.Cell(indice, 13).Text = identidadfacturar;
                                grid1.Cell(indice, 3).Text = aux;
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
                                    grid1.Cell(indice, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(indice, 1).ForeColor = Color.Red;
                                    grid1.Cell(indice, 2).ForeColor = Color.Red;
                                    grid1.Cell(indice, 3).ForeColor = Color.Red;
                                    grid1.Cell(indice, 4).ForeColor = Color.Red;
                                    grid1.Cell(indice, 5).ForeColor = Color.Red;
                                    grid1.Cell(indice, 11).Text = "P";
                                }
                            }
                            // The grand totals come from a full pass over columns 5 and 19 of
                            // grid1, so they also reflect lines this call did not touch.
                            Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                            Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                            // The total in words is produced from the formatted Bs text after
                            // QuitarComas.
                            _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                            Literal.Text = _Literalbs.ToUpper();

                            //Vales
                            if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR & (ValesQR.ValorValeQR != 0))
                            {
                                // A total above a non-zero voucher amount turns the four labels
                                // red. Otherwise they are set back to WhiteSmoke below.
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
                        // HabilitacionFacturacion runs whenever ingredients were found, even if
                        // ConsultaProductos returned no rows.
                        HabilitacionFacturacion();
                    }
                    else MessageBox.Show("NO EXISTEN INSUMOS SUFICIENTES CONSULTE CON EL RESPONSABLE", "ATENCION!!");
                }
                else
                {
                    // Without recipe control, the product is queried directly, with the same
                    // positional column reads.
                    DataTable dt = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
                    if (dt.Rows.Count > 0)
                    {
                        string aux, descripcion_producto;
                        string identidadfacturar = dt.Rows[0]["NIT"].ToString();
                        aux = dt.Rows[0][0].ToString();
                        descripcion_producto = aux;
                        string precio_venta = dt.Rows[0][1].ToString();
                        string tipo = "";
                        if (LocalLLevar)
                        {
                            tipo = "L";
                        }
                        else
                        {
                            tipo = "P";
                        }
                        string ComboOpcion = "";
                        // BuscaRepetidos decides between a new line and incrementing the row it
                        // returns.
                        int indice = BuscaRepetidos(CodigoProducto, tipo, ComboOpcion, _ComboEspecialnivel0, "");
                        if (indice == 0)
                        {
                            // Appending grows Rows first, so that Rows - 1 addresses the new line.
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = descripcion_producto;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                            grid1.Cell(grid1.Rows - 1, 3).Text = aux;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio_venta;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precio_venta;
                            grid1.Cell(grid1.Rows - 1, 13).Text = identidadfacturar;
                            grid1.Cell(grid1.Rows - 1, 14).Text = ComboOpcion;
                            grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel0;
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
                            // The line total is recomputed as price times the new quantity, not
                            // accumulated.
                            double det_cantidad = TipoDouble(grid1.Cell(indice, 2).Text) + 1;
                            grid1.Cell(indice, 2).Text = det_cantidad.ToString("##,##0.00");
                            double subtotal = TipoDouble(precio_venta) * det_cantidad;
                            grid1.Cell(indice, 5).Text = subtotal.ToString("##,##0.00");
                            grid1.Cell(indice, 13).Text = identidadfacturar;
                            grid1.Cell(indice, 3).Text = aux;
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
                                grid1.Cell(indice, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(indice, 1).ForeColor = Color.Red;
                                grid1.Cell(indice, 2).ForeColor = Color.Red;
                                grid1.Cell(indice, 3).ForeColor = Color.Red;
                                grid1.Cell(indice, 4).ForeColor = Color.Red;
                                grid1.Cell(indice, 5).ForeColor = Color.Red;
                                grid1.Cell(indice, 11).Text = "P";
                            }
                        }
                        // The totals and the wording are refreshed from the whole grid, as in the
                        // recipe branch.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                        _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = _Literalbs.ToUpper();

                        //Vales
                        if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR & (ValesQR.ValorValeQR != 0))
                        {
                            // The red state applies only while ValorValeQR is non-zero and below
                            // the total.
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
                    // This call runs even when ConsultaProductos returns no rows.
                    HabilitacionFacturacion();
                }
            }
        }

        #endregion
    }
}
