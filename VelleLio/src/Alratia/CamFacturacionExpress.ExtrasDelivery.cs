/*
 * Adds a product line to the sale grid grid1 of the express billing form and refreshes the totals
 * shown under it, through one path for cash-register extras and one for delivery buttons. Both
 * methods validate the code with ValidaProductoSin, read the product with ConsultaProductos and,
 * when the WL_RECETA setting is on, check recipe ingredients first. They then either append a new
 * row or raise the quantity of the row that BuscaRepetidos returns. Rows use fixed column slots: 1
 * code, 2 quantity, 3 name, 4 unit price, 5 line total, 10 a copy of the name, 11 the L/P flag, 13
 * NIT, and 14 and 15 extra markers. After the grid changes, Bs and Ice are recomputed from columns
 * 5 and 19, the amount is spelled out in Literal, and HabilitacionFacturacion runs; the extras
 * path also calls InsertaProductosAcumulados.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using ControlesUsuarioWindows;
using CommonClass;
using DataAccessLayer;
using System.Net.NetworkInformation;
using System.Management;
using System.Data;
using System.Drawing.Imaging;
using FlexCell;
using Newtonsoft.Json;
using System.Drawing.Printing;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionExpress : Form
    {
        #region Metodos
        #region MetodoCaja
        /// <summary>
        /// Metodo que permite llenar la grilla con los datos del producto seleccionado en la seccion de Caja
        /// </summary>
        /// <param name="CodigoProducto">Codigo del producto que se elegirá</param>
        public void ArmaGrillaVentaExtras(string CodigoProducto)
        {
            // Checked first so that an invalid code leaves the grid, the totals and the company
            // state untouched. This return, like every later early return, also skips
            // HabilitacionFacturacion and InsertaProductosAcumulados at the end of the method.
            if (!ValidaProductoSin(CodigoProducto))
                return;

            #region Nueva Forma
            // A nonzero Vales.ValorVale marks a sale against a voucher amount, as the warning text
            // below says. In that mode every line must come from one company, so the company is
            // recorded or compared before the product is looked up or added.
            if (Vales.ValorVale != 0)
            {
                // grid1.Rows greater than 1 means at least one product line exists beyond row 0.
                // With only row 0, this product's company becomes the reference in _Empresa, even
                // if the product lookup further down finds nothing to add.
                if (grid1.Rows > 1)
                {
                    // Example: _Empresa was set when the first product went in. A second product
                    // whose CheckNombreEmrpesa result differs sets _SwEmpresas, and a matching one
                    // leaves the flag unchanged.
                    if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != _Empresa)
                        _SwEmpresas = true;
                }
                else
                    _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);
                // The flag is tested outside the row-count check, but it can only have been set
                // just above. It is cleared right after the warning.
                if (_SwEmpresas)
                {
                    // The warning is followed by clearing the flag and returning, so the grid and
                    // totals keep their previous state and the next product is judged on its own.
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    _SwEmpresas = false;
                    return;
                }
            }
            #endregion

            // Every product value comes from the first row of this result. When the result is
            // empty, no line is added or changed, yet HabilitacionFacturacion and
            // InsertaProductosAcumulados at the end still run.
            DataTable dt = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
            if (dt.Rows.Count > 0)
            {
                // Columns are read by name here (NIT, ARTICULO, PRECIO). The delivery method reads
                // the name and price by position instead.
                string nitEmisor = dt.Rows[0]["NIT"].ToString();
                string Producto, Producto2;
                #region Nombre del Producto
                Producto = dt.Rows[0]["ARTICULO"].ToString();
                // Producto2 holds the same text as Producto. It is written to column 10 of a new
                // row, and Producto goes to column 3.
                Producto2 = Producto;
                #endregion
                // The price stays text. It is copied as-is into columns 4 and 5 of a new row, and
                // it is parsed with TipoDouble only when an existing row's total is recomputed.
                string precio = dt.Rows[0]["PRECIO"].ToString();
                string llevar = "";
                #region LLEVAR
                // The same letter is passed to BuscaRepetidos and is later stored in column 11 and
                // used to choose the row colour, so the lookup key matches what is stored on the
                // line.
                llevar = LocalLLevar ? "L" : "P";
                #endregion
                string fav = "";
                // A result of 0 means no existing row should take this product. Any other value is
                // used directly as the index of the row whose quantity is raised, so 0 serves only
                // as the not-found answer.
                int repetidos = BuscaRepetidos(CodigoProducto, llevar, fav, _ComboEspecialnivel0, "");
                #region Receta
                // The recipe setting is read from Principal.ListaConfig on every call, so a
                // changed value applies to the next product. When it is off, the Sin receta branch
                // adds the product with no ingredient check.
                bool swReceta = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                if (swReceta)
                {
                    // A non-empty result lets the product be added straight away for branch office
                    // _CodSucursal. An empty one sends the flow to the shortage branch, which
                    // lists what ObtieneInsumosFaltantes returns.
                    DataTable dtreceta = _MenuVentasControlador.ObtieneInsumosNecesarios(1, CodigoProducto, _CodSucursal);
                    if (dtreceta.Rows.Count > 0)
                    {
                        #region funciona
                        // New line: the grid grows by one row, and grid1.Rows - 1 is the index of
                        // that new last row for every write that follows.
                        if (repetidos == 0)
                        {
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = Producto2;
                            #region MyRegion
                            // Wrapping is switched on before the name is written, so the AutoFit
                            // below can grow the row height for long names.
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            // A new line always starts at quantity 1, with the unit price in
                            // column 4 and the line total in column 5 both equal to the price
                            // text.
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                            grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nitEmisor;
                            // Column 14 gets fav, which is always empty in this method. Column 15
                            // gets _ComboEspecialnivel1, while BuscaRepetidos was given
                            // _ComboEspecialnivel0.
                            grid1.Cell(grid1.Rows - 1, 14).Text = fav;
                            grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel1;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            #endregion
                            // Selecting the code and quantity cells of the new row moves the
                            // grid's selection to the line just added.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

                            grid1.Row(grid1.Rows - 1).AutoFit();

                            // Called once the text cells of the line are filled but before its
                            // colour and its L/P flag in column 11 are set.
                            ActualizaBotonExtras();
                            #region MyRegion
                            #region llevar true
                            // Lines with LocalLLevar set get DodgerBlue in columns 1 to 5 and an L
                            // in column 11. Other lines get red and a P, matching the letter
                            // chosen above.
                            if (LocalLLevar)
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                            }
                            #endregion
                            #region llevar false
                            else
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;

                                grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                            }
                            #endregion
                            #endregion
                        }
                        else
                        {
                            // Repeated line: the quantity text is parsed, raised by one and
                            // written back in the ##,##0.00 format. For example, 1 becomes 2.00
                            // and 2.00 becomes 3.00, with separators taken from the current
                            // culture.
                            double d1 = TipoDouble(grid1.Cell(repetidos, 2).Text) + 1;
                            d1 = Convert.ToDouble(d1);
                            grid1.Cell(repetidos, 2).Text = d1.ToString("##,##0.00");

                            // The line total is recomputed from the price just read times the new
                            // quantity rather than added to the old total. For example, price 15
                            // at quantity 3 gives 45.00. Column 4 keeps the unit price it already
                            // had.
                            double final = TipoDouble(precio) * d1;
                            grid1.Cell(repetidos, 5).Text = final.ToString("##,##0.00");

                            // Name and NIT are overwritten with the latest product data, so the
                            // existing line shows the current values.
                            grid1.Cell(repetidos, 13).Text = nitEmisor;
                            grid1.Cell(repetidos, 3).Text = Producto;

                            // The selection moves to the updated row, the same way it moves to a
                            // newly added one.
                            grid1.Range(repetidos, 1, repetidos, 2).SelectCells();
                            ActualizaBotonExtras();
                            #region MyRegion
                            // Wrap and AutoFit are applied again because the name in column 3 may
                            // have changed length.
                            grid1.Cell(repetidos, 3).WrapText = true;
                            grid1.Row(repetidos).AutoFit();

                            // Colours and the column 11 letter are reset from the current
                            // LocalLLevar. The line therefore takes the mode of the last addition.
                            if (LocalLLevar)
                            {
                                grid1.Cell(repetidos, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 11).Text = "L";
                            }
                            #endregion
                            else
                            {
                                grid1.Cell(repetidos, 1).ForeColor = Color.Red;
                                grid1.Cell(repetidos, 2).ForeColor = Color.Red;
                                grid1.Cell(repetidos, 3).ForeColor = Color.Red;
                                grid1.Cell(repetidos, 4).ForeColor = Color.Red;
                                grid1.Cell(repetidos, 5).ForeColor = Color.Red;

                                grid1.Cell(repetidos, 11).Text = "P";
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        // Reached when the needed-ingredient query came back empty. Column 2 of
                        // each row of this result holds the ingredient text used both in the
                        // message and in InsumosFaltantes.
                        DataTable dtrecetaReceta = _MenuVentasControlador.ObtieneInsumosFaltantes(1, CodigoProducto, _CodSucursal);
                        string Insumos = "";
                        #region Instrucciones
                        // The loop is 1-based: row i - 1 of the result goes to
                        // InsumosFaltantes[i], and slot 0 is not written. ContadorInsumosFaltantes
                        // ends equal to the row count, and with no rows both are left unchanged.
                        for (int i = 1; i <= dtrecetaReceta.Rows.Count; i++)
                        {

                            // Example: two short ingredients A and B build the text "- A\n- B\n",
                            // which is appended to the warning.
                            Insumos += "- " + dtrecetaReceta.Rows[i - 1][2].ToString() + "\n";
                            InsumosFaltantes[i] = dtrecetaReceta.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }
                        #endregion
                        // When both the needed list and the shortage list are empty, the product
                        // is treated as having no recipe. The user is told, and the method returns
                        // without adding the line.
                        if (dtrecetaReceta.Rows.Count > 0)
                        {
                            // The list of short ingredients is shown only when WL_SALDOINSUMO is
                            // on. With it off, the sale carries on without any message.
                            var ValorConfig = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (ValorConfig)
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + Insumos);
                        }
                        else
                        {
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }
                        // Defaults to Yes. With WL_SALDOINSUMO off, or with CajeroVendeDelivery
                        // set, the line is added without asking even though ingredients are short.
                        DialogResult Result = DialogResult.Yes;
                        #region ValorConfig
                        var Config = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (Config)
                        {
                            // Only a cashier without CajeroVendeDelivery is asked. Any answer
                            // other than Yes skips adding the line, but the totals,
                            // HabilitacionFacturacion and InsertaProductosAcumulados below still
                            // run.
                            if (!CajeroVendeDelivery)
                                Result = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", Funciones.BotonesG);
                        }
                        #endregion

                        if (Result == DialogResult.Yes)
                        {
                            #region instrucciones
                            {
                                // Set to true here and never cleared in this method, so for this
                                // code it stays true after any line sold short of ingredients.
                                ExisteInsumosFaltantes = true;
                                DataTable dtrecetaSinCondicion = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                                #region funciona sin receta
                                // The same add-or-increment rules apply as in the branch where
                                // ingredients are available.
                                if (repetidos == 0)
                                {
                                    grid1.Rows = grid1.Rows + 1;
                                    grid1.Cell(grid1.Rows - 1, 10).Text = Producto2;
                                    #region MyRegion
                                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                    grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                                    grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
                                    grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                                    grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                                    grid1.Cell(grid1.Rows - 1, 13).Text = nitEmisor;
                                    // Unlike the other two new-row branches, columns 14 and 15 are
                                    // not written here, so no fav or combo level is stored for a
                                    // line sold short of ingredients.
                                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                                    #endregion
                                    grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

                                    grid1.Row(grid1.Rows - 1).AutoFit();

                                    ActualizaBotonExtras();
                                    #region MyRegion
                                    #region llevar true
                                    if (LocalLLevar)
                                    {
                                        grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                                    }
                                    #endregion
                                    #region llevar false
                                    else
                                    {
                                        grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                        grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                        grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                        grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                        grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;

                                        grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                                    }
                                    #endregion
                                    #endregion
                                }
                                else
                                {
                                    // Increment as above: quantity plus one in ##,##0.00, and the
                                    // total recomputed as price times the new quantity.
                                    double d1 = TipoDouble(grid1.Cell(repetidos, 2).Text) + 1;
                                    d1 = Convert.ToDouble(d1);
                                    grid1.Cell(repetidos, 2).Text = d1.ToString("##,##0.00");

                                    double final = TipoDouble(precio) * d1;
                                    grid1.Cell(repetidos, 5).Text = final.ToString("##,##0.00");

                                    grid1.Cell(repetidos, 13).Text = nitEmisor;
                                    grid1.Cell(repetidos, 3).Text = Producto;

                                    grid1.Range(repetidos, 1, repetidos, 2).SelectCells();
                                    ActualizaBotonExtras();
                                    #region MyRegion
                                    grid1.Cell(repetidos, 3).WrapText = true;
                                    grid1.Row(repetidos).AutoFit();

                                    if (LocalLLevar)
                                    {
                                        grid1.Cell(repetidos, 1).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(repetidos, 2).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(repetidos, 3).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(repetidos, 4).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(repetidos, 5).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(repetidos, 11).Text = "L";
                                    }
                                    #endregion
                                    else
                                    {
                                        grid1.Cell(repetidos, 1).ForeColor = Color.Red;
                                        grid1.Cell(repetidos, 2).ForeColor = Color.Red;
                                        grid1.Cell(repetidos, 3).ForeColor = Color.Red;
                                        grid1.Cell(repetidos, 4).ForeColor = Color.Red;
                                        grid1.Cell(repetidos, 5).ForeColor = Color.Red;

                                        grid1.Cell(repetidos, 11).Text = "P";
                                    }
                                }
                                #endregion
                            }
                            #endregion
                        }
                    }
                }
                else
                {
                    #region Sin receta
                    {
                        #region funciona sin receta
                        // With no recipe control, the product is always added or incremented, and
                        // fav and _ComboEspecialnivel1 are stored in columns 14 and 15 of a new
                        // line.
                        if (repetidos == 0)
                        {
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = Producto2;
                            #region MyRegion
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                            grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nitEmisor;
                            grid1.Cell(grid1.Rows - 1, 14).Text = fav;
                            grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel1;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            #endregion
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

                            grid1.Row(grid1.Rows - 1).AutoFit();

                            ActualizaBotonExtras();
                            #region MyRegion
                            #region llevar true
                            if (LocalLLevar)
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                            }
                            #endregion
                            #region llevar false
                            else
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;

                                grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                            }
                            #endregion
                            #endregion
                        }
                        else
                        {
                            // Same increment rules: for example, quantity 1 at price 8 becomes
                            // 2.00 and 16.00.
                            double d1 = TipoDouble(grid1.Cell(repetidos, 2).Text) + 1;
                            d1 = Convert.ToDouble(d1);
                            grid1.Cell(repetidos, 2).Text = d1.ToString("##,##0.00");

                            double final = TipoDouble(precio) * d1;
                            grid1.Cell(repetidos, 5).Text = final.ToString("##,##0.00");

                            grid1.Cell(repetidos, 13).Text = nitEmisor;
                            grid1.Cell(repetidos, 3).Text = Producto;

                            grid1.Range(repetidos, 1, repetidos, 2).SelectCells();
                            ActualizaBotonExtras();
                            #region MyRegion
                            grid1.Cell(repetidos, 3).WrapText = true;
                            grid1.Row(repetidos).AutoFit();

                            if (LocalLLevar)
                            {
                                grid1.Cell(repetidos, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 11).Text = "L";
                            }
                            #endregion
                            else
                            {
                                grid1.Cell(repetidos, 1).ForeColor = Color.Red;
                                grid1.Cell(repetidos, 2).ForeColor = Color.Red;
                                grid1.Cell(repetidos, 3).ForeColor = Color.Red;
                                grid1.Cell(repetidos, 4).ForeColor = Color.Red;
                                grid1.Cell(repetidos, 5).ForeColor = Color.Red;

                                grid1.Cell(repetidos, 11).Text = "P";
                            }
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion
                #region Total
                // Totals are recomputed from the whole grid after every change. Bs sums the line
                // totals in column 5, and Ice sums column 19, which this method never writes. Both
                // are shown in ##,##0.00.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                // The displayed total goes through QuitarComas before Numalet.ToCardinal spells it
                // out. _Literalbs keeps that result, and Literal shows it uppercased.
                _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = _Literalbs.ToUpper();
                #endregion
                #region Control de Color
                #region Venta vales por importe
                // With a voucher amount set, a total above it turns the amount and its labels red.
                // For example, ValorVale 50 with Bs 62.00 is red, Bs 40.00 stays WhiteSmoke, and
                // ValorVale 0 always gives WhiteSmoke. Both sides of & are evaluated.
                if ((TipoDouble(Bs.Text) > Vales.ValorVale) & (Vales.ValorVale != 0))
                {
                    Bs.ForeColor = Color.Red;
                    Literal.ForeColor = Color.Red;
                    label1.ForeColor = Color.Red;
                    label2.ForeColor = Color.Red;
                }
                #endregion
                #region Venta normal
                else
                {
                    Bs.ForeColor = Color.WhiteSmoke;
                    Literal.ForeColor = Color.WhiteSmoke;
                    label1.ForeColor = Color.WhiteSmoke;
                    label2.ForeColor = Color.WhiteSmoke;
                }
                #endregion
                #endregion
            }
            // Runs after the totals, so it sees the updated grid. It also runs when the product
            // lookup returned no rows.
            HabilitacionFacturacion();
            // Only this extras path calls InsertaProductosAcumulados. The delivery method below
            // ends without it.
            InsertaProductosAcumulados();
        }
        #endregion
        #region Caja Delivery
        /// <summary>
        /// Arma la grilla en el caso de CAJAS Delivery pero con configuraciones no usuales en caso de 
        /// que se decida tener las fichas con configuración de delivery
        /// </summary>
        /// <param name="CodigoProducto">Código interno del producto</param>
        /// <param name="nombreProducto"> Nombre del articulo del producto</param>
        public void ArmaGrillaVentaDelivery(string CodigoProducto, string nombreProducto)
        {
            #region Valida y concluye si corresponde
            // Delivery path. It skips the voucher company check, blocks the sale outright when
            // ingredients are short instead of offering to continue, may show the button caption
            // as the name, and stores _ComboEspecialnivel0 in column 15.
            if (!ValidaProductoSin(CodigoProducto))
                return;
            #endregion

            #region Revisión de RECETAS
            // With WL_RECETA on, the stock check comes before the product lookup. With it off, the
            // else branch adds the product directly.
            bool swReceta = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
            if (swReceta)
            {
                /*VERIFICACION DE STOCK*/
                DataTable dt = _MenuVentasControlador.ObtieneInsumosNecesarios(1, CodigoProducto, _CodSucursal);
                // An empty needed-ingredient result ends the method with a warning and no change
                // to the grid, the totals or the billing controls.
                if (dt.Rows.Count > 0)
                {

                    // An empty product result skips the grid and the totals, but
                    // HabilitacionFacturacion still runs after this block.
                    DataTable temporal = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
                    if (temporal.Rows.Count > 0)
                    {
                        string nitEmisor = temporal.Rows[0]["NIT"].ToString();
                        string Producto, Producto2;

                        #region Nombre del Producto
                        // When _UsarNombreBoton is set, the caller's nombreProducto goes into
                        // columns 3 and 10 instead of column 0 of the product row.
                        if (_UsarNombreBoton)
                            Producto = nombreProducto;
                        else
                            Producto = temporal.Rows[0][0].ToString();
                        Producto2 = Producto;
                        #endregion
                        // The price is read from column 1 by position, so this depends on the
                        // column order of the ConsultaProductos result.
                        string precio = temporal.Rows[0][1].ToString();

                        #region LLEVAR
                        string llevar = "";
                        if (LocalLLevar)
                        {
                            llevar = "L";
                        }
                        else
                        {
                            llevar = "P";
                        }
                        #endregion
                        string fav = "";
                        // The lookup key is the same as in the extras path: code, L/P flag, empty
                        // fav and _ComboEspecialnivel0. A non-zero answer is the row to increment.
                        int repetidos = BuscaRepetidos(CodigoProducto, llevar, fav, _ComboEspecialnivel0, "");

                        #region funciona
                        // A new line starts at quantity 1, with columns 4 and 5 both equal to the
                        // price text.
                        if (repetidos == 0)
                        {
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = Producto2;
                            #region MyRegion
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                            grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nitEmisor;
                            grid1.Cell(grid1.Rows - 1, 14).Text = fav;
                            // Here column 15 receives _ComboEspecialnivel0, the same value that
                            // was given to BuscaRepetidos.
                            grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel0;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            #endregion
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

                            grid1.Row(grid1.Rows - 1).AutoFit();

                            ActualizaBotonExtras();
                            #region MyRegion
                            #region llevar true
                            // DodgerBlue with L, or red with P, is the same colour and flag rule
                            // as in the extras path.
                            if (LocalLLevar)
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                            }
                            #endregion
                            #region llevar false
                            else
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;

                                grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                            }
                            #endregion
                            #endregion
                        }
                        else
                        {
                            // The quantity is raised by one and the total recomputed from the
                            // current price. For example, quantity 2.00 at price 12 becomes 3.00
                            // and 36.00.
                            double d1 = TipoDouble(grid1.Cell(repetidos, 2).Text) + 1;
                            d1 = Convert.ToDouble(d1);
                            grid1.Cell(repetidos, 2).Text = d1.ToString("##,##0.00");

                            double final = TipoDouble(precio) * d1;
                            grid1.Cell(repetidos, 5).Text = final.ToString("##,##0.00");

                            grid1.Cell(repetidos, 13).Text = nitEmisor;
                            // The name refresh uses Producto, so with _UsarNombreBoton the button
                            // caption replaces the name stored on the existing line.
                            grid1.Cell(repetidos, 3).Text = Producto;

                            grid1.Range(repetidos, 1, repetidos, 2).SelectCells();
                            ActualizaBotonExtras();
                            #region MyRegion
                            grid1.Cell(repetidos, 3).WrapText = true;
                            grid1.Row(repetidos).AutoFit();

                            if (LocalLLevar)
                            {
                                grid1.Cell(repetidos, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(repetidos, 11).Text = "L";
                            }
                            #endregion
                            else
                            {
                                grid1.Cell(repetidos, 1).ForeColor = Color.Red;
                                grid1.Cell(repetidos, 2).ForeColor = Color.Red;
                                grid1.Cell(repetidos, 3).ForeColor = Color.Red;
                                grid1.Cell(repetidos, 4).ForeColor = Color.Red;
                                grid1.Cell(repetidos, 5).ForeColor = Color.Red;

                                grid1.Cell(repetidos, 11).Text = "P";
                            }


                        }
                        #endregion
                        #region Total
                        // The totals, the spelled-out amount and the voucher colouring are
                        // refreshed exactly as in the extras path.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                        _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = _Literalbs.ToUpper();
                        #endregion
                        #region Control de Color
                        #region Venta vales por importe
                        // This is red only when a voucher amount is set and the new total exceeds
                        // it. Otherwise the normal WhiteSmoke is restored.
                        if ((TipoDouble(Bs.Text) > Vales.ValorVale) & (Vales.ValorVale != 0))
                        {
                            Bs.ForeColor = Color.Red;
                            Literal.ForeColor = Color.Red;
                            label1.ForeColor = Color.Red;
                            label2.ForeColor = Color.Red;
                        }
                        #endregion
                        #region Venta normal
                        else
                        {
                            Bs.ForeColor = Color.WhiteSmoke;
                            Literal.ForeColor = Color.WhiteSmoke;
                            label1.ForeColor = Color.WhiteSmoke;
                            label2.ForeColor = Color.WhiteSmoke;
                        }
                        #endregion
                        #endregion
                    }
                    // Called whenever the needed-ingredient check passed, whether or not the
                    // product was found.
                    HabilitacionFacturacion();
                }
                else //Retornamos el flujo de la aplicacion a la seleccion de platos.	
                {
                    // Returning here skips HabilitacionFacturacion and leaves the grid exactly as
                    // it was before this product was chosen.
                    MessageBox.Show("NO EXISTEN INSUMOS SUFICIENTES CONSULTE CON EL RESPONSABLE", "ATENCION!!");
                    return;
                }
            }
            #endregion
            else
            {
                #region Funciona
                // Without recipe control, the product is looked up and added exactly as in the
                // checked branch above, with no stock query at all.
                DataTable temporal = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
                if (temporal.Rows.Count > 0)
                {
                    string nitEmisor = temporal.Rows[0]["NIT"].ToString();
                    string Producto, Producto2;

                    #region Nombre del Producto
                    // The name rule is the same as above: the button caption when _UsarNombreBoton
                    // is set, otherwise column 0 of the product row.
                    if (_UsarNombreBoton)
                        Producto = nombreProducto;
                    else
                        Producto = temporal.Rows[0][0].ToString();
                    Producto2 = Producto;
                    #endregion
                    // The price is again read by position from column 1.
                    string precio = temporal.Rows[0][1].ToString();

                    #region LLEVAR
                    string llevar = "";
                    if (LocalLLevar)
                    {
                        llevar = "L";
                    }
                    else
                    {
                        llevar = "P";
                    }
                    #endregion
                    string fav = "";
                    // A non-zero result is the existing row to increment, and 0 means a new row is
                    // appended.
                    int repetidos = BuscaRepetidos(CodigoProducto, llevar, fav, _ComboEspecialnivel0, "");

                    #region funciona
                    if (repetidos == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = Producto2;
                        #region MyRegion
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                        grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
                        grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                        grid1.Cell(grid1.Rows - 1, 13).Text = nitEmisor;
                        grid1.Cell(grid1.Rows - 1, 14).Text = fav;
                        // _ComboEspecialnivel0 is stored in column 15, matching the lookup key.
                        grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel0;
                        grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                        #endregion
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

                        grid1.Row(grid1.Rows - 1).AutoFit();

                        ActualizaBotonExtras();
                        #region MyRegion
                        #region llevar true
                        if (LocalLLevar)
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                        }
                        #endregion
                        #region llevar false
                        else
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;

                            grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                        }
                        #endregion
                        #endregion
                    }
                    else
                    {
                        // The quantity is incremented and the total recomputed as price times
                        // quantity, in ##,##0.00.
                        double d1 = TipoDouble(grid1.Cell(repetidos, 2).Text) + 1;
                        d1 = Convert.ToDouble(d1);
                        grid1.Cell(repetidos, 2).Text = d1.ToString("##,##0.00");

                        double final = TipoDouble(precio) * d1;
                        grid1.Cell(repetidos, 5).Text = final.ToString("##,##0.00");

                        grid1.Cell(repetidos, 13).Text = nitEmisor;
                        // Name and NIT on the existing line are refreshed with the latest values.
                        grid1.Cell(repetidos, 3).Text = Producto;

                        grid1.Range(repetidos, 1, repetidos, 2).SelectCells();
                        ActualizaBotonExtras();
                        #region MyRegion
                        grid1.Cell(repetidos, 3).WrapText = true;
                        grid1.Row(repetidos).AutoFit();

                        if (LocalLLevar)
                        {
                            grid1.Cell(repetidos, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(repetidos, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(repetidos, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(repetidos, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(repetidos, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(repetidos, 11).Text = "L";
                        }
                        #endregion
                        else
                        {
                            grid1.Cell(repetidos, 1).ForeColor = Color.Red;
                            grid1.Cell(repetidos, 2).ForeColor = Color.Red;
                            grid1.Cell(repetidos, 3).ForeColor = Color.Red;
                            grid1.Cell(repetidos, 4).ForeColor = Color.Red;
                            grid1.Cell(repetidos, 5).ForeColor = Color.Red;

                            grid1.Cell(repetidos, 11).Text = "P";
                        }


                    }
                    #endregion
                    #region Total
                    // Totals come from columns 5 and 19 of the whole grid, followed by the amount
                    // in words.
                    Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                    Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                    _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                    Literal.Text = _Literalbs.ToUpper();
                    #endregion
                    #region Control de Color
                    #region Venta vales por importe
                    // The voucher check is the same: red above a nonzero ValorVale, WhiteSmoke
                    // otherwise.
                    if ((TipoDouble(Bs.Text) > Vales.ValorVale) & (Vales.ValorVale != 0))
                    {
                        Bs.ForeColor = Color.Red;
                        Literal.ForeColor = Color.Red;
                        label1.ForeColor = Color.Red;
                        label2.ForeColor = Color.Red;
                    }
                    #endregion
                    #region Venta normal
                    else
                    {
                        Bs.ForeColor = Color.WhiteSmoke;
                        Literal.ForeColor = Color.WhiteSmoke;
                        label1.ForeColor = Color.WhiteSmoke;
                        label2.ForeColor = Color.WhiteSmoke;
                    }
                    #endregion
                    #endregion
                }
                // It runs even when ConsultaProductos returned no rows. As in the checked branch,
                // InsertaProductosAcumulados is not called.
                HabilitacionFacturacion();
                #endregion
            }


        }
        #endregion

        #endregion
    }
}
