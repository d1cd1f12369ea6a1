/*
 * Adds one product to the sale grid in two passes: first its wholesale quantity, then its
 * detail-unit quantity. ArmaGrillaVentaPreciosDetalle checks the product and the voucher company,
 * then reads the product row from ConsultaProductos. For each pass it asks BuscaRepetidos for a
 * row matching code, L/P flag, destination, combo level and the M or U kind, and either merges
 * into that row or appends a new one. When WL_RECETA is on, each pass first deducts ingredient
 * stock or handles missing ingredients before touching the grid. Totals, the amount in words and
 * voucher colours are refreshed after both passes, and any early return skips
 * HabilitacionFacturacion and InsertaProductosAcumulados.
 */
using System;
using System.Data;
using System.Drawing;

using ControlesUsuarioWindows;
using System.Windows.Forms;
using System.Management;
using System.ServiceProcess;




using CommonClass;
using DataAccessLayer;
using BusinessLogic;
using Microsoft.PointOfService;

using System.Net.Sockets;


namespace VelleLio.Alratia
{
    public partial class CamFacturacionExpress : Form
    {
        /// <summary>
        /// Entry point for a product chosen by code. nombreProducto replaces the ARTICULO text only
        /// when _UsarNombreBoton is set. Both passes run on every call, and each reads its own box:
        /// txtCantMayorista for wholesale, txtCantUnitaria for units. A pass whose key has no row
        /// appends one even when its box holds zero. Columns written: 1 code, 2 quantity, 3 unit
        /// and name, 4 price, 5 amount, 10 name, 11 L/P, 13 NIT, 14 destination, 15 combo level, 17
        /// M/U, 18 equivalence, 19 ICE amount, 20 ICE rate.
        /// </summary>
        public void ArmaGrillaVentaPreciosDetalle(string CodigoProducto, string nombreProducto)
        {
            // A false result from ValidaProductoSin ends the call with no message from this
            // method. The voucher state, the grid and the two closing calls at the end are left
            // untouched.
            if (!ValidaProductoSin(CodigoProducto)) return;
            // Products rejected by validaProductoTerceros get this warning and the call ends
            // before any voucher company is remembered or any row is added.
            if (!_InicioFacturacionControlador.validaProductoTerceros(CodigoProducto))
            {
                // The warning is modal, so the grid stays as it was until the user dismisses it
                // and the method returns.
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise",
                    "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            //Valida si la empresa es diferente no se puede hacer el vale
            if (Vales.ValorVale != 0)
            {
                // More than one grid row means an item row has already been added past row 0, so
                // this product's company is compared with the one remembered in _Empresa.
                // Otherwise this product's company becomes the reference for later calls. For
                // example, a first product from company A stores A, and a later product from
                // company B sets _SwEmpresas and is refused.
                if (grid1.Rows > 1)
                {
                    // Only a mismatch sets the flag here. A matching company leaves _SwEmpresas as
                    // it was, and the reset below keeps it false between calls.
                    if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != _Empresa)
                        _SwEmpresas = true;
                }
                else
                    _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);

                // _SwEmpresas is a field shared across calls. It is cleared before returning, so
                // one refused product does not cause the next call to be refused as well.
                if (_SwEmpresas == true)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise",
                        "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _SwEmpresas = false;
                    return;
                }
            }

            //ESTO ME DARA LA INFO DEL PRODUCTO SELECCIONADO
            DataTable dt = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
            // Only the first row of the lookup is read. When the lookup returns no rows, nothing
            // is added and the totals are not recomputed, but HabilitacionFacturacion and
            // InsertaProductosAcumulados still run at the end.
            if (dt.Rows.Count > 0)
            {
                // _Articulo and _NombreArticulo end up holding the same text. _NombreArticulo goes
                // alone into column 10, and _Articulo is joined with a unit into column 3.
                string _Articulo, _NombreArticulo;
                // The NIT read here is written to column 13 on every new or merged row of both
                // passes.
                string _NitProducto = dt.Rows[0]["NIT"].ToString();
                _Articulo = _UsarNombreBoton ? nombreProducto : dt.Rows[0]["ARTICULO"].ToString(); //Nombre del Producto
                _NombreArticulo = _Articulo;

                // _unidad labels wholesale rows in column 3 and _unidadDetalle labels unit rows,
                // so the two rows of one product can be told apart on screen.
                string _unidad = dt.Rows[0]["UNIDAD"].ToString(); //Unidad de Medida del producto == maxi
                string _unidadDetalle = dt.Rows[0]["UNIDAD_DETALLE"].ToString(); // Unidad de medida del detalle
                // _precio is used as a wholesale unit price in the first pass. In the unit pass it
                // is divided by _Ed when bulk pricing applies.
                string _precio = dt.Rows[0]["PRECIO"].ToString(); //Precio Mayorista
                string _precioDetalle = dt.Rows[0]["PRECIO_DETALLE"].ToString(); //Precio Detalle

                //NUEVOS CAMPOS PARA ICE PORCENTAJE(ICB) Y MONTO(ICE)
                string _Ice = dt.Rows[0]["ICE"].ToString();
                string _PrecioUnitDetalle = Convert.ToDouble(dt.Rows[0]["PRECIO_UNIT_DETALLE"]).ToString("##,##0.00");

                //NUEVOS CAMPOS PARA DOBLE UMD
                string _Ed = dt.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();
                // _VerificadorED is read from EQUIVALENCIA_DETALLE separately from _Ed and gets
                // the same zero substitution below. The unit-pass ICE divides by this value.
                string _VerificadorED = dt.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();

                if (Convert.ToDouble(_Ed) == 0) _Ed = "1";
                if (Convert.ToDouble(_VerificadorED) == 0) _VerificadorED = "1";
                //EQUIVALENCIA ES LA CANTIDAD QUE SE DESCARGARA POR CADA DETALLE

                string _CantPromocion = dt.Rows[0]["CANT_PROMOCION"].ToString();

                string llevar = "";
                // llevar is one of the keys handed to BuscaRepetidos. It equals the "L"/"P" flag
                // written to column 11 for the same LocalLLevar value.
                if (LocalLLevar == true)
                {
                    llevar = "L";
                }
                else
                {
                    llevar = "P";
                }
                string _destino6 = "";              
                // WL_RECETA is read once and decides for both passes whether ingredient stock is
                // checked and deducted before the grid changes.
                bool _WLReceta = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                
                
                //PRIMERO SE INGRESAN LOS MAYORISTAS O PRECIOS DE MENOS DETALLE

                int _currentRow = BuscaRepetidos(CodigoProducto, llevar, _destino6, _ComboEspecialnivel0, "M");
                string _cantidadMayor = txtCantMayorista.Text.Trim();
                // Recipe path: stock must be handled before the grid is touched, so each grid
                // branch below is nested under a stock outcome.
                if (_WLReceta == true)
                {
                    // A non-empty table sends the pass straight to the stock deduction. An empty
                    // one sends it to the shortage branch, which asks ObtieneInsumosFaltantes what
                    // is missing.
                    DataTable _dtInsumosNecesarios = _MenuVentasControlador.ObtieneInsumosNecesarios(1, CodigoProducto, _CodSucursal);
                    if (_dtInsumosNecesarios.Rows.Count > 0)
                    {

                        // The deduction is for what this pass adds to column 2, the typed
                        // quantity times CANT_PROMOCION, which is what removing the row gives
                        // back; the unit pass deducts its own quantity the same way. On false the
                        // method returns before the grid or the totals change.
                        bool _DesStock = _MenuVentasControlador.DisminuyeinsumosdeStockInsumoSaldoActual(Convert.ToDouble(_cantidadMayor) * Convert.ToDouble(_CantPromocion), CodigoProducto);

                        // Besides leaving the grid and totals unchanged, returning here also skips
                        // the unit pass and the two closing calls. No message is shown by this
                        // method.
                        if (!_DesStock)
                            return;

                        // New wholesale row. Column 2 counts the typed quantity times
                        // CANT_PROMOCION, while column 5 is the price times the typed quantity
                        // alone. For example, 3 typed with CANT_PROMOCION 2 and a price of 15.00
                        // shows 6.00 in column 2 and 45.00 in column 5.
                        if (_currentRow == 0)
                        {
                            // Rows++ appends the row first, which is why every cell below is
                            // addressed as grid1.Rows - 1.
                            grid1.Rows++;
                            grid1.Cell(grid1.Rows - 1, 10).Text = _NombreArticulo;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text =
                                (Convert.ToDouble(_cantidadMayor) * Convert.ToDouble(_CantPromocion)).ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 3).Text = _unidad + "-" + _Articulo;
                            grid1.Cell(grid1.Rows - 1, 4).Text = _precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text =
                                (Convert.ToDouble(_precio) * Convert.ToDouble(_cantidadMayor)).ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 13).Text = _NitProducto;
                            grid1.Cell(grid1.Rows - 1, 14).Text = _destino6;
                            grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel0;
                            if (_UsarICE == false)
                            {
                                grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                            }
                            else
                            {
                                // The ICE amount is the column 2 quantity times the ICE rate: 6.00
                                // at a rate of 0.50 gives 3.00. Column 20 stores the rate itself.
                                grid1.Cell(grid1.Rows - 1, 19).Text =
                                    (Convert.ToDouble(_cantidadMayor) * Convert.ToDouble(_CantPromocion) * Convert.ToDouble(_Ice)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 20).Text = _Ice;
                            }
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;

                            // The new row's code and quantity cells are left selected after the
                            // row is written.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            // ActualizaBotonExtras is called once for each pass that writes a row,
                            // so up to twice per call.
                            ActualizaBotonExtras();

                            
                            // Blue text and "L" in column 11 go with LocalLLevar; red text and "P"
                            // otherwise. This matches the llevar key used to find the row.
                            if (LocalLLevar == true)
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

                            grid1.Cell(grid1.Rows - 1, 17).Text = "M"; //Campo para diferenciar a doble UMD por Mayorista
                            // Column 18 of a wholesale row gets the equivalence after the zero
                            // guard, so it is never 0 on M rows.
                            grid1.Cell(grid1.Rows - 1, 18).Text = _Ed;
                        }
                        else
                        {
                            //Utilizo las variables para hacer los calculos de cantidad
                            double _AuxCantPrincipal, _sumaQty, _sumaImporte;
                            // Merge into an existing wholesale row. Column 2 holds quantities
                            // already multiplied by CANT_PROMOCION, so dividing by it recovers the
                            // wholesale units charged so far, and the typed quantity is added.
                            // With 6.00 in column 2, CANT_PROMOCION 3, 2 typed and a price of 10:
                            // 6 / 3 + 2 = 4 units, and the amount is 40.00.
                            _AuxCantPrincipal = TipoDouble(grid1.Cell(_currentRow, 2).Text) /
                                                Convert.ToDouble(_CantPromocion) +
                                                Convert.ToDouble(_cantidadMayor);
                            _AuxCantPrincipal = Convert.ToDouble(_AuxCantPrincipal);

                            // Column 2 grows by the typed quantity times CANT_PROMOCION. In the
                            // same example, 6 + 2 times 3 gives 12.00.
                            _sumaQty = TipoDouble(grid1.Cell(_currentRow, 2).Text) +
                                       Convert.ToDouble(_cantidadMayor) * Convert.ToDouble(_CantPromocion);
                            // Column 2 is stored as formatted text and read back through
                            // TipoDouble on the next merge. The stored quantity is therefore
                            // rounded to two decimals between calls.
                            grid1.Cell(_currentRow, 2).Text = _sumaQty.ToString("##,##0.00");
                            // The amount is recomputed from the current _precio and the total
                            // units, not added to the old column 5 value. Column 4 is not
                            // rewritten in this merge.
                            _sumaImporte = TipoDouble(_precio) * _AuxCantPrincipal;
                            grid1.Cell(_currentRow, 5).Text = _sumaImporte.ToString("##,##0.00");

                            // The NIT is written again on each merge, so it follows the latest
                            // lookup.
                            grid1.Cell(_currentRow, 13).Text = _NitProducto;

                            if (_UsarICE == false)
                            {
                                grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                            }
                            else
                            {
                                // With ICE on, the rate is applied to the whole merged quantity
                                // and replaces the earlier ICE amount: 12.00 at 0.50 gives 6.00.
                                grid1.Cell(_currentRow, 19).Text =
                                    (Convert.ToDouble(_sumaQty) * Convert.ToDouble(_Ice)).ToString("##,##0.00");
                                grid1.Cell(_currentRow, 20).Text = _Ice;
                            }

                            // Column 3 is refreshed from the current product data on every merge,
                            // with the wholesale unit as its prefix.
                            grid1.Cell(_currentRow, 3).Text = _unidad + "-" + _Articulo;
                            grid1.Range(_currentRow, 1, _currentRow, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(_currentRow, 3).WrapText = true;
                            grid1.Row(_currentRow).AutoFit();                            

                            // Colours and column 11 are written again from LocalLLevar on every
                            // merge, not only when the row is created.
                            if (LocalLLevar == true)
                            {
                                grid1.Cell(_currentRow, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(_currentRow, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(_currentRow, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(_currentRow, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(_currentRow, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(_currentRow, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(_currentRow, 1).ForeColor = Color.Red;
                                grid1.Cell(_currentRow, 2).ForeColor = Color.Red;
                                grid1.Cell(_currentRow, 3).ForeColor = Color.Red;
                                grid1.Cell(_currentRow, 4).ForeColor = Color.Red;
                                grid1.Cell(_currentRow, 5).ForeColor = Color.Red;
                                grid1.Cell(_currentRow, 11).Text = "P";
                            }

                            // Column 17 is rewritten as M, keeping the row marked as wholesale for
                            // later lookups by kind.
                            grid1.Cell(_currentRow, 17).Text = "M"; //Campo para diferenciar a doble UMD por Mayorista

                            // Column 18 is refreshed with the current equivalence on each merge.
                            grid1.Cell(_currentRow, 18).Text = _Ed;

                        }
                    }
                    else
                    {
                        // Shortage branch, reached when ObtieneInsumosNecesarios returned no rows.
                        // Each missing ingredient's value at column index 2 is added as a
                        // dash-prefixed line of the message. It is also stored in InsumosFaltantes
                        // from index 1 upward.
                        DataTable _dtInsumosFaltantes = _MenuVentasControlador.ObtieneInsumosFaltantes(1, CodigoProducto, _CodSucursal);
                        string texto = "";
                        // The loop runs from 1 to the row count, so slot 0 of InsumosFaltantes is
                        // not written here. ContadorInsumosFaltantes ends equal to the row count,
                        // and keeps its earlier value when the table is empty.
                        for (int i = 1; i <= _dtInsumosFaltantes.Rows.Count; i++)
                        {
                            texto = texto + "- " + _dtInsumosFaltantes.Rows[i - 1][2] + "\n";
                            InsumosFaltantes[i] = _dtInsumosFaltantes.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }

                        // The missing list is shown only when WL_SALDOINSUMO is on. An empty list
                        // is taken as no recipe at all, and the call ends with its own message
                        // whatever the setting.
                        if (_dtInsumosFaltantes.Rows.Count > 0)
                        {
                            bool _InsumosSaldo = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (_InsumosSaldo == true)
                            {                              
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + texto);
                            }
                        }
                        else
                        {
                            // This return skips the unit pass, the totals and the two closing
                            // calls; no stock has been deducted yet on this path.
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }
                        // result starts as Yes, so the sale continues without a question when
                        // WL_SALDOINSUMO is off or CajeroVendeDelivery is true. Only a cashier
                        // without that flag, with the setting on, is asked. The answer is taken
                        // from the buttons in Funciones.BotonesG.
                        DialogResult result = DialogResult.Yes;
                        bool _InsumosSaldo1 = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));

                        if (_InsumosSaldo1 == true)
                        {
                            if (CajeroVendeDelivery != true)
                                result = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", CommonClass.Funciones.BotonesG);
                        }
                        // Any answer other than Yes skips this wholesale pass without touching
                        // stock or the grid, and the method goes on to the unit pass.
                        if (result == DialogResult.Yes)
                        {
                            // ExisteInsumosFaltantes is set before the deduction and stays set
                            // even when the deduction fails and the method returns.
                            ExisteInsumosFaltantes = true;
                            DataTable _dtInsumosNecesariosSinCondicion = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                            // Stock is deducted on this path even though ingredients were reported
                            // short, for the same quantity as in the other paths.
                            bool _DesStock = _MenuVentasControlador.DisminuyeinsumosdeStockInsumoSaldoActual(Convert.ToDouble(_cantidadMayor) * Convert.ToDouble(_CantPromocion), CodigoProducto);

                            // A failed deduction ends the call here, before the grid, the unit
                            // pass or the totals are reached.
                            if (!_DesStock)
                                return;

                            // New wholesale row on the shortage path. Column 2 is the typed
                            // quantity times CANT_PROMOCION, and column 5 is the price times the
                            // typed quantity.
                            if (_currentRow == 0)
                            {
                                grid1.Rows++;
                                grid1.Cell(grid1.Rows - 1, 10).Text = _NombreArticulo;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text =
                                    (Convert.ToDouble(_cantidadMayor) * Convert.ToDouble(_CantPromocion)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 3).Text = _unidad + "-" + _Articulo;
                                grid1.Cell(grid1.Rows - 1, 4).Text = _precio;
                                grid1.Cell(grid1.Rows - 1, 5).Text =
                                    (Convert.ToDouble(_precio) * Convert.ToDouble(_cantidadMayor)).ToString("##,##0.00");
                                // The NIT and the ICE columns follow the same rules as a new
                                // wholesale row on the available path.
                                grid1.Cell(grid1.Rows - 1, 13).Text = _NitProducto;
                                if (_UsarICE == false)
                                {
                                    grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                    grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                                }
                                else
                                {
                                    // ICE uses the full column 2 quantity: 4 typed at
                                    // CANT_PROMOCION 1 and a rate of 0.25 gives 1.00.
                                    grid1.Cell(grid1.Rows - 1, 19).Text =
                                        (Convert.ToDouble(_cantidadMayor) * Convert.ToDouble(_CantPromocion) * Convert.ToDouble(_Ice)).ToString("##,##0.00");
                                    grid1.Cell(grid1.Rows - 1, 20).Text = _Ice;
                                }
                                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;

                                // The new row's code and quantity cells are selected and the row
                                // height is fitted to the wrapped name.
                                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                                grid1.Row(grid1.Rows - 1).AutoFit();
                                ActualizaBotonExtras();
                                
                                if (LocalLLevar == true)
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

                                // Column 17 marks the row as wholesale, and column 18 holds the
                                // guarded equivalence.
                                grid1.Cell(grid1.Rows - 1, 17).Text = "M"; //Campo para diferenciar a doble UMD por Mayorista
                                grid1.Cell(grid1.Rows - 1, 18).Text = _Ed;
                            }
                            else
                            {
                                // A merge on the shortage path uses the same arithmetic as the
                                // available path: units charged = column 2 / CANT_PROMOCION +
                                // typed quantity.
                                double _AuxCantPrincipal, _sumaQty, _sumaImporte;
                                _AuxCantPrincipal = TipoDouble(grid1.Cell(_currentRow, 2).Text) /
                             Convert.ToDouble(_CantPromocion) +
                             Convert.ToDouble(_cantidadMayor);
                                _AuxCantPrincipal = Convert.ToDouble(_AuxCantPrincipal);

                                // The new column 2 total adds the typed quantity times
                                // CANT_PROMOCION to what the row already held.
                                _sumaQty = TipoDouble(grid1.Cell(_currentRow, 2).Text) +
                                           Convert.ToDouble(_cantidadMayor) * Convert.ToDouble(_CantPromocion);
                                grid1.Cell(_currentRow, 2).Text = _sumaQty.ToString("##,##0.00");
                                // The amount is recomputed from _precio and the total units, so it
                                // replaces column 5 rather than adding to it.
                                _sumaImporte = TipoDouble(_precio) * _AuxCantPrincipal;
                                grid1.Cell(_currentRow, 5).Text = _sumaImporte.ToString("##,##0.00");

                                // The NIT is refreshed on the merged row.
                                grid1.Cell(_currentRow, 13).Text = _NitProducto;
                                if (_UsarICE == false)
                                {
                                    grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                    grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                                }
                                else
                                {
                                    // With ICE on, the whole merged quantity is charged at the
                                    // current rate.
                                    grid1.Cell(_currentRow, 19).Text =
                                        (Convert.ToDouble(_sumaQty) * Convert.ToDouble(_Ice)).ToString("##,##0.00");
                                    grid1.Cell(_currentRow, 20).Text = _Ice;
                                }

                                // Column 3 is refreshed with the wholesale unit and the current
                                // name.
                                grid1.Cell(_currentRow, 3).Text = _unidad + "-" + _Articulo;
                                grid1.Range(_currentRow, 1, _currentRow, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(_currentRow, 3).WrapText = true;
                                grid1.Row(_currentRow).AutoFit();                                

                                if (LocalLLevar == true)
                                {
                                    grid1.Cell(_currentRow, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(_currentRow, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(_currentRow, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(_currentRow, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(_currentRow, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(_currentRow, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(_currentRow, 1).ForeColor = Color.Red;
                                    grid1.Cell(_currentRow, 2).ForeColor = Color.Red;
                                    grid1.Cell(_currentRow, 3).ForeColor = Color.Red;
                                    grid1.Cell(_currentRow, 4).ForeColor = Color.Red;
                                    grid1.Cell(_currentRow, 5).ForeColor = Color.Red;
                                    grid1.Cell(_currentRow, 11).Text = "P";
                                }
                                // The M kind and equivalence are rewritten on the merged row.
                                grid1.Cell(_currentRow, 17).Text = "M"; //Campo para diferenciar a doble UMD por Mayorista
                                grid1.Cell(_currentRow, 18).Text = _Ed;
                            }


                        }

                    }
                }
                else
                {
                    // Without WL_RECETA there is no ingredient check and no stock deduction, so
                    // the pass goes straight to the grid.
                    if (_currentRow == 0)
                    {
                        grid1.Rows++;
                        // Column 10 keeps the bare name, apart from the unit-prefixed text in
                        // column 3.
                        grid1.Cell(grid1.Rows - 1, 10).Text = _NombreArticulo;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        // The quantity is multiplied by CANT_PROMOCION for column 2. With
                        // CANT_PROMOCION 1 it equals the typed quantity.
                        grid1.Cell(grid1.Rows - 1, 2).Text =
                            (Convert.ToDouble(_cantidadMayor) * Convert.ToDouble(_CantPromocion)).ToString("##,##0.00");
                        grid1.Cell(grid1.Rows - 1, 3).Text = _unidad + "-" + _Articulo;
                        grid1.Cell(grid1.Rows - 1, 4).Text = _precio;
                        // The amount charges the typed quantity only: 2 typed at 25.00 gives
                        // 50.00, whatever CANT_PROMOCION is.
                        grid1.Cell(grid1.Rows - 1, 5).Text =
                            (Convert.ToDouble(_precio) * Convert.ToDouble(_cantidadMayor)).ToString("##,##0.00");
                        grid1.Cell(grid1.Rows - 1, 13).Text = _NitProducto;
                        // Columns 14 and 15 hold the destination and combo level that were passed
                        // as lookup keys.
                        grid1.Cell(grid1.Rows - 1, 14).Text = _destino6;
                        grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel0;
                        if (_UsarICE == false)
                        {
                            grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                            grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                        }
                        else
                        {
                            // The ICE amount is the column 2 quantity times the rate, and column
                            // 20 keeps the rate.
                            grid1.Cell(grid1.Rows - 1, 19).Text =
                                (Convert.ToDouble(_cantidadMayor) * Convert.ToDouble(_CantPromocion) * Convert.ToDouble(_Ice)).ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 20).Text = _Ice;
                        }
                        grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;

                        // The new row's code and quantity cells are selected after it is filled.
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                        grid1.Row(grid1.Rows - 1).AutoFit();
                        ActualizaBotonExtras();
                        
                        if (LocalLLevar == true)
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

                        // The row is marked M and given the guarded equivalence.
                        grid1.Cell(grid1.Rows - 1, 17).Text = "M"; //Campo para diferenciar a doble UMD por Mayorista
                        grid1.Cell(grid1.Rows - 1, 18).Text = _Ed;
                    }
                    else
                    {
                        double _AuxCantPrincipal, _sumaQty, _sumaImporte;
                        // Merge without the recipe: units charged so far are column 2 divided by
                        // CANT_PROMOCION, plus the newly typed quantity.
                        _AuxCantPrincipal = TipoDouble(grid1.Cell(_currentRow, 2).Text) /
                                            Convert.ToDouble(_CantPromocion) +
                                            Convert.ToDouble(_cantidadMayor);
                        _AuxCantPrincipal = Convert.ToDouble(_AuxCantPrincipal);

                        // Column 2 grows by the typed quantity times CANT_PROMOCION.
                        _sumaQty = TipoDouble(grid1.Cell(_currentRow, 2).Text) +
                                   Convert.ToDouble(_cantidadMayor) * Convert.ToDouble(_CantPromocion);
                        grid1.Cell(_currentRow, 2).Text = _sumaQty.ToString("##,##0.00");
                        // Column 5 becomes _precio times all units charged, replacing the previous
                        // amount.
                        _sumaImporte = TipoDouble(_precio) * _AuxCantPrincipal;
                        grid1.Cell(_currentRow, 5).Text = _sumaImporte.ToString("##,##0.00");

                        grid1.Cell(_currentRow, 13).Text = _NitProducto;
                        if (_UsarICE == false)
                        {
                            grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                            grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                        }
                        else
                        {
                            // With ICE on, the rate applies to the whole merged quantity.
                            grid1.Cell(_currentRow, 19).Text =
                                (Convert.ToDouble(_sumaQty) * Convert.ToDouble(_Ice)).ToString("##,##0.00");
                            grid1.Cell(_currentRow, 20).Text = _Ice;
                        }

                        // Column 3 gets the wholesale unit and the current name again.
                        grid1.Cell(_currentRow, 3).Text = _unidad + "-" + _Articulo;
                        grid1.Range(_currentRow, 1, _currentRow, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(_currentRow, 3).WrapText = true;
                        grid1.Row(_currentRow).AutoFit();                       
                       
                        if (LocalLLevar == true)
                        {
                            grid1.Cell(_currentRow, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(_currentRow, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(_currentRow, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(_currentRow, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(_currentRow, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(_currentRow, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(_currentRow, 1).ForeColor = Color.Red;
                            grid1.Cell(_currentRow, 2).ForeColor = Color.Red;
                            grid1.Cell(_currentRow, 3).ForeColor = Color.Red;
                            grid1.Cell(_currentRow, 4).ForeColor = Color.Red;
                            grid1.Cell(_currentRow, 5).ForeColor = Color.Red;
                            grid1.Cell(_currentRow, 11).Text = "P";
                        }

                        grid1.Cell(_currentRow, 17).Text = "M"; //Campo para diferenciar a doble UMD por Mayorista

                        // Column 18 is refreshed with the current equivalence.
                        grid1.Cell(_currentRow, 18).Text = _Ed;
                    }
                }
                
                //LUEGO SE INGRESAN LOS UNITARIOS
                _currentRow = BuscaRepetidos(CodigoProducto, llevar, _destino6, _ComboEspecialnivel0, "U");
                // Unit pass. It also runs when the wholesale pass was skipped by a No answer. The
                // lookup used the U kind, so unit quantities merge only into unit rows. A returned
                // 0 again means a new row.
                string _cantidad = txtCantUnitaria.Text.Trim();
                if (_WLReceta == true)
                {
                    // The recipe check is repeated for this pass, whatever the wholesale pass
                    // found.
                    DataTable _dtInsumosNecesarios = _MenuVentasControlador.ObtieneInsumosNecesarios(1, CodigoProducto, _CodSucursal);
                    if (_dtInsumosNecesarios.Rows.Count > 0)
                    {
                        // The unit pass deducts its own quantity. Returning here keeps the
                        // wholesale row already in the grid and skips the totals.
                        bool _DesStock = _MenuVentasControlador.DisminuyeinsumosdeStockInsumoSaldoActual(Convert.ToDouble(_cantidad) * Convert.ToDouble(_CantPromocion), CodigoProducto);

                        // A failed unit deduction keeps whatever the wholesale pass already wrote
                        // and deducted, and skips the totals and the two closing calls.
                        if (!_DesStock)
                            return;

                        // New unit row. Column 2 is the typed unit quantity times CANT_PROMOCION,
                        // and column 3 is prefixed with the detail unit.
                        if (_currentRow == 0)
                        {
                            grid1.Rows++;
                            grid1.Cell(grid1.Rows - 1, 10).Text = _NombreArticulo;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text =
                                (Convert.ToDouble(_cantidad) * Convert.ToDouble(_CantPromocion)).ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 3).Text = _unidadDetalle + "-" + _Articulo;
                            // With _PrecioMayoristaCantidadMayor on, at least _Ed units are priced
                            // at the wholesale price spread over the equivalence. Below that, or
                            // with the option off, the detail unit price applies. With a price of
                            // 120.00 and _Ed 12, 12 units give 10.00 each and 120.00 in all, and 5
                            // units at 11.00 give 55.00. The test uses the typed units, not column
                            // 2.
                            if (_PrecioMayoristaCantidadMayor == true)
                            {
                                if (Convert.ToDouble(_cantidad) < Convert.ToDouble(_Ed))
                                {
                                    // _PrecioUnitDetalle is already a two-decimal string, so
                                    // column 4 shows it as it is.
                                    grid1.Cell(grid1.Rows - 1, 4).Text = _PrecioUnitDetalle;
                                    grid1.Cell(grid1.Rows - 1, 5).Text =
                                        (Convert.ToDouble(_PrecioUnitDetalle) * Convert.ToDouble(_cantidad)).ToString("##,##0.00");
                                }
                                else
                                {
                                    // Column 4 shows the rounded per-unit price, but column 5
                                    // divides and multiplies before rounding. For example, 100.00
                                    // over 12 shows 8.33, while 5 units give 41.67 rather than
                                    // 41.65.
                                    grid1.Cell(grid1.Rows - 1, 4).Text = (Convert.ToDouble(_precio) / Convert.ToDouble(_Ed)).ToString("##,##0.00");
                                    grid1.Cell(grid1.Rows - 1, 5).Text =
                                        (Convert.ToDouble(_precio) / Convert.ToDouble(_Ed) * Convert.ToDouble(_cantidad)).ToString("##,##0.00");
                                }
                            }
                            else
                            {
                                // With the option off, every unit quantity uses the detail unit
                                // price whatever its size.
                                grid1.Cell(grid1.Rows - 1, 4).Text = _PrecioUnitDetalle;
                                grid1.Cell(grid1.Rows - 1, 5).Text =
                                    (Convert.ToDouble(_PrecioUnitDetalle) * Convert.ToDouble(_cantidad)).ToString("##,##0.00");
                            }

                            // The NIT, destination and combo level are written as on the wholesale
                            // rows.
                            grid1.Cell(grid1.Rows - 1, 13).Text = _NitProducto;
                            grid1.Cell(grid1.Rows - 1, 14).Text = _destino6;
                            grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel0;
                            if (_UsarICE == false)
                            {
                                grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                            }
                            else
                            {
                                // Worked example for the unit ICE: 6 units at CANT_PROMOCION 1, a
                                // rate of 0.60 and an equivalence of 12 give 0.30.
                                grid1.Cell(grid1.Rows - 1, 19).Text =
                                    (Convert.ToDouble(_cantidad) * Convert.ToDouble(_CantPromocion) * Convert.ToDouble(_Ice) / Convert.ToDouble(_VerificadorED)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 20).Text = _Ice;
                            }

                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;

                            // The new unit row's code and quantity cells are selected and the row
                            // is fitted.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();

                            
                            // Colour and column 11 follow LocalLLevar just as on wholesale rows.
                            if (LocalLLevar == true)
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
                            grid1.Cell(grid1.Rows - 1, 17).Text = "U"; //Campo para diferenciar a doble UMD por unitario
                            // Unit rows get _ValorEquivalenciaDetalle1 in column 18, a field not
                            // assigned in this method, where wholesale rows get _Ed.
                            grid1.Cell(grid1.Rows - 1, 18).Text = _ValorEquivalenciaDetalle1;


                        }
                        else
                        {
                            double _AuxCantPrincipal, _sumaQty, _sumaImporte;
                            // Units charged so far are recovered from column 2 as in the wholesale
                            // merge, and the newly typed units are added. This total drives the
                            // threshold and the amount below.
                            _AuxCantPrincipal = TipoDouble(grid1.Cell(_currentRow, 2).Text) /
                                                Convert.ToDouble(_CantPromocion) +
                                                Convert.ToDouble(_cantidad);
                            _AuxCantPrincipal = Convert.ToDouble(_AuxCantPrincipal);

                            // In the unit merge, column 2 keeps the whole quantity, CANT_PROMOCION
                            // included, while the threshold test and the amount use the units
                            // charged. For example, 4.00 already on the row plus 3 at
                            // CANT_PROMOCION 2 gives 10.00 in column 2, and 5 units are compared
                            // with _Ed and multiplied by the price.
                            _sumaQty = TipoDouble(grid1.Cell(_currentRow, 2).Text) +
                                       Convert.ToDouble(_cantidad) * Convert.ToDouble(_CantPromocion);
                            grid1.Cell(_currentRow, 2).Text = _sumaQty.ToString("##,##0.00");

                            // Unlike the new-row case, the threshold here tests the accumulated
                            // units, so repeated additions can cross into bulk pricing. With _Ed
                            // 12 and CANT_PROMOCION 1, 8 units on the row plus 4 more makes 12,
                            // and the whole row is repriced at price / _Ed.
                            if (_PrecioMayoristaCantidadMayor == true)
                            {
                                if (Convert.ToDouble(_AuxCantPrincipal) < Convert.ToDouble(_Ed))
                                {
                                    // Below the threshold the accumulated units are charged at the
                                    // detail price, and column 4 keeps its earlier value.
                                    _sumaImporte = TipoDouble(_PrecioUnitDetalle) * _AuxCantPrincipal;
                                }
                                else
                                {
                                    // At or above the threshold every accumulated unit is charged
                                    // at price / _Ed, including units added earlier at the detail
                                    // price.
                                    _sumaImporte = Convert.ToDouble(_precio) /
                                                   Convert.ToDouble(_Ed) * _AuxCantPrincipal;
                                    // Column 4 is rewritten only on this branch, so it shows the
                                    // bulk per-unit price once the row crosses the threshold.
                                    grid1.Cell(_currentRow, 4).Text = (Convert.ToDouble(_precio) / Convert.ToDouble(_Ed)).ToString("##,##0.00");
                                }
                            }
                            else
                            {
                                // With the option off, the merged row is charged at the detail
                                // price for all its units.
                                _sumaImporte = TipoDouble(_PrecioUnitDetalle) * _AuxCantPrincipal;
                            }

                            // The amount replaces column 5 outright. It is the per-unit price
                            // times all units charged, not an addition to the old amount.
                            grid1.Cell(_currentRow, 5).Text = _sumaImporte.ToString("##,##0.00");

                            // The NIT is refreshed on the merged unit row.
                            grid1.Cell(_currentRow, 13).Text = _NitProducto;

                            if (_UsarICE == false)
                            {
                                grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                            }
                            else
                            {
                                // ICE is recomputed over the whole merged column 2 and divided by
                                // the equivalence: 10.00 at a rate of 0.60 and an equivalence of
                                // 12 gives 0.50.
                                grid1.Cell(_currentRow, 19).Text =
                                    (Convert.ToDouble(_sumaQty) * Convert.ToDouble(_Ice) / Convert.ToDouble(_VerificadorED)).ToString("##,##0.00");
                                grid1.Cell(_currentRow, 20).Text = _Ice;
                            }

                            // Column 3 is refreshed with the detail unit and the current name.
                            grid1.Cell(_currentRow, 3).Text = _unidadDetalle + "-" + _Articulo;
                            grid1.Range(_currentRow, 1, _currentRow, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(_currentRow, 3).WrapText = true;
                            grid1.Row(_currentRow).AutoFit();
                           
                            
                            // Colours and the L/P flag are reapplied from LocalLLevar.
                            if (LocalLLevar == true)
                            {
                                grid1.Cell(_currentRow, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(_currentRow, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(_currentRow, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(_currentRow, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(_currentRow, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(_currentRow, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(_currentRow, 1).ForeColor = Color.Red;
                                grid1.Cell(_currentRow, 2).ForeColor = Color.Red;
                                grid1.Cell(_currentRow, 3).ForeColor = Color.Red;
                                grid1.Cell(_currentRow, 4).ForeColor = Color.Red;
                                grid1.Cell(_currentRow, 5).ForeColor = Color.Red;
                                grid1.Cell(_currentRow, 11).Text = "P";
                            }

                            grid1.Cell(_currentRow, 17).Text = "U"; //Campo para diferenciar a doble UMD por unitario
                            // Column 18 of a merged unit row is refreshed from
                            // _ValorEquivalenciaDetalle1.
                            grid1.Cell(_currentRow, 18).Text = _ValorEquivalenciaDetalle1;
                        }

                    }
                    else
                    {
                        // Same shortage handling as the wholesale pass. InsumosFaltantes and
                        // ContadorInsumosFaltantes are overwritten from index 1 with this pass's
                        // list.
                        DataTable _dtInsumosFaltantes = _MenuVentasControlador.ObtieneInsumosFaltantes(1, CodigoProducto, _CodSucursal);
                        string texto = "";
                        for (int i = 1; i <= _dtInsumosFaltantes.Rows.Count; i++)
                        {
                            texto = texto + "- " + _dtInsumosFaltantes.Rows[i - 1][2] + "\n";
                            InsumosFaltantes[i] = _dtInsumosFaltantes.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }

                        // An empty list here ends the call after the wholesale pass may already
                        // have written its row and deducted stock.
                        if (_dtInsumosFaltantes.Rows.Count > 0)
                        {
                            bool _InsumosSaldo = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (_InsumosSaldo == true)
                            {                                
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + texto);
                            }
                        }
                        else
                        {
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            // This return leaves any wholesale row from the first pass in the
                            // grid, with the totals and the two closing calls skipped.
                            return;
                        }

                        // The question can be asked a second time in the same call, once for each
                        // pass that finds a shortage.
                        DialogResult result = DialogResult.Yes;
                        bool _InsumosSaldo1 = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));

                        if (_InsumosSaldo1 == true)
                        {
                            if (CajeroVendeDelivery != true)
                                result = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", CommonClass.Funciones.BotonesG);
                        }
                        // A No here skips only the unit row. The totals below are still refreshed
                        // and the closing calls still run.
                        if (result == DialogResult.Yes)
                        {
                            ExisteInsumosFaltantes = true;
                            DataTable _dtInsumosNecesariosSinCondicion = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                            // This deducts the unit quantity times CANT_PROMOCION. On failure the
                            // method returns with ExisteInsumosFaltantes already set.
                            bool _DesStock = _MenuVentasControlador.DisminuyeinsumosdeStockInsumoSaldoActual(Convert.ToDouble(_cantidad) * Convert.ToDouble(_CantPromocion), CodigoProducto);

                            if (!_DesStock)
                                return;

                            // New unit row on the shortage path, using the same pricing rule as
                            // the available path.
                            if (_currentRow == 0)
                            {
                                grid1.Rows++;
                                grid1.Cell(grid1.Rows - 1, 10).Text = _NombreArticulo;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text =
                                    (Convert.ToDouble(_cantidad) * Convert.ToDouble(_CantPromocion)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 3).Text = _unidadDetalle + "-" + _Articulo;
                                // Bulk pricing is tested against the typed units only. For
                                // example, _Ed 6 with 6 typed charges price / 6 per unit.
                                if (_PrecioMayoristaCantidadMayor == true)
                                {
                                    if (Convert.ToDouble(_cantidad) < Convert.ToDouble(_Ed))
                                    {
                                        grid1.Cell(grid1.Rows - 1, 4).Text = _PrecioUnitDetalle;
                                        grid1.Cell(grid1.Rows - 1, 5).Text =
                                            (Convert.ToDouble(_PrecioUnitDetalle) * Convert.ToDouble(_cantidad)).ToString("##,##0.00");
                                    }
                                    else
                                    {
                                        // The rounded per-unit bulk price is shown, while the
                                        // amount keeps full precision before it is formatted.
                                        grid1.Cell(grid1.Rows - 1, 4).Text = (Convert.ToDouble(_precio) / Convert.ToDouble(_Ed)).ToString("##,##0.00");
                                        grid1.Cell(grid1.Rows - 1, 5).Text =
                                            (Convert.ToDouble(_precio) / Convert.ToDouble(_Ed) * Convert.ToDouble(_cantidad)).ToString("##,##0.00");
                                    }
                                }
                                else
                                {
                                    grid1.Cell(grid1.Rows - 1, 4).Text = _PrecioUnitDetalle;
                                    grid1.Cell(grid1.Rows - 1, 5).Text =
                                        (Convert.ToDouble(_PrecioUnitDetalle) * Convert.ToDouble(_cantidad)).ToString("##,##0.00");
                                }
                                // The NIT is written. The ICE columns below follow the unit
                                // formula, divided by the equivalence.
                                grid1.Cell(grid1.Rows - 1, 13).Text = _NitProducto;
                                if (_UsarICE == false)
                                {
                                    grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                    grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                                }
                                else
                                {
                                    // The unit ICE is quantity times CANT_PROMOCION times the
                                    // rate, over the equivalence.
                                    grid1.Cell(grid1.Rows - 1, 19).Text =
                                        (Convert.ToDouble(_cantidad) * Convert.ToDouble(_CantPromocion) * Convert.ToDouble(_Ice) / Convert.ToDouble(_VerificadorED)).ToString("##,##0.00");
                                    grid1.Cell(grid1.Rows - 1, 20).Text = _Ice;
                                }
                                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;

                                // The new row's code and quantity cells are selected and the row
                                // is fitted.
                                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                                grid1.Row(grid1.Rows - 1).AutoFit();
                                ActualizaBotonExtras();
                                
                                if (LocalLLevar == true)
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
                                grid1.Cell(grid1.Rows - 1, 17).Text = "U"; //Campo para diferenciar a doble UMD por unitario
                                // The U kind and _ValorEquivalenciaDetalle1 go into columns 17 and
                                // 18 as on the other unit rows.
                                grid1.Cell(grid1.Rows - 1, 18).Text = _ValorEquivalenciaDetalle1;
                                // Unit rows written on the shortage path and on the path without
                                // WL_RECETA get a yellow background on columns 1 to 5. Unit rows
                                // on the recipe-available path are not given one by this method.
                                grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.Yellow;
                                grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.Yellow;
                                grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.Yellow;
                                grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.Yellow;
                                grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.Yellow;


                            }
                            else
                            {
                                double _AuxCantPrincipal, _sumaQty, _sumaImporte;
                                // Merge on the shortage path: units charged are column 2 over
                                // CANT_PROMOCION plus the typed units.
                                _AuxCantPrincipal = TipoDouble(grid1.Cell(_currentRow, 2).Text) /
                                                    Convert.ToDouble(_CantPromocion) +
                                                    Convert.ToDouble(_cantidad);
                                _AuxCantPrincipal = Convert.ToDouble(_AuxCantPrincipal);

                                _sumaQty = TipoDouble(grid1.Cell(_currentRow, 2).Text) +
                                           Convert.ToDouble(_cantidad) * Convert.ToDouble(_CantPromocion);
                                // Column 2 keeps the full quantity, CANT_PROMOCION included.
                                grid1.Cell(_currentRow, 2).Text = _sumaQty.ToString("##,##0.00");

                                if (_PrecioMayoristaCantidadMayor == true)
                                {
                                    // The bulk test uses the accumulated units, as in the other
                                    // unit merges.
                                    if (Convert.ToDouble(_AuxCantPrincipal) < Convert.ToDouble(_Ed))
                                    {
                                        _sumaImporte = TipoDouble(_PrecioUnitDetalle) * _AuxCantPrincipal;
                                    }
                                    else
                                    {
                                        _sumaImporte = Convert.ToDouble(_precio) /
                                                       Convert.ToDouble(_Ed) * _AuxCantPrincipal;
                                        // Column 4 switches to the bulk per-unit price only when
                                        // the threshold is reached.
                                        grid1.Cell(_currentRow, 4).Text = (Convert.ToDouble(_precio) / Convert.ToDouble(_Ed)).ToString("##,##0.00");
                                    }
                                }
                                else
                                {
                                    _sumaImporte = TipoDouble(_PrecioUnitDetalle) * _AuxCantPrincipal;
                                }
                                // Column 5 is replaced with the recomputed amount.
                                grid1.Cell(_currentRow, 5).Text = _sumaImporte.ToString("##,##0.00");

                                grid1.Cell(_currentRow, 13).Text = _NitProducto;
                                if (_UsarICE == false)
                                {
                                    grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                                    grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                                }
                                else
                                {
                                    // ICE covers the merged quantity, divided by the equivalence.
                                    grid1.Cell(_currentRow, 19).Text =
                                        (Convert.ToDouble(_sumaQty) * Convert.ToDouble(_Ice) / Convert.ToDouble(_VerificadorED)).ToString("##,##0.00");
                                    grid1.Cell(_currentRow, 20).Text = _Ice;
                                }

                                // Column 3 is refreshed with the detail unit prefix.
                                grid1.Cell(_currentRow, 3).Text = _unidadDetalle + "-" + _Articulo;
                                grid1.Range(_currentRow, 1, _currentRow, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(_currentRow, 3).WrapText = true;
                                grid1.Row(_currentRow).AutoFit();                                

                                if (LocalLLevar == true)
                                {
                                    grid1.Cell(_currentRow, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(_currentRow, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(_currentRow, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(_currentRow, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(_currentRow, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(_currentRow, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(_currentRow, 1).ForeColor = Color.Red;
                                    grid1.Cell(_currentRow, 2).ForeColor = Color.Red;
                                    grid1.Cell(_currentRow, 3).ForeColor = Color.Red;
                                    grid1.Cell(_currentRow, 4).ForeColor = Color.Red;
                                    grid1.Cell(_currentRow, 5).ForeColor = Color.Red;
                                    grid1.Cell(_currentRow, 11).Text = "P";
                                }

                                grid1.Cell(_currentRow, 17).Text = "U"; //Campo para diferenciar a doble UMD por unitario
                                grid1.Cell(_currentRow, 18).Text = _ValorEquivalenciaDetalle1;
                                // The yellow background is reapplied on every merge of a unit row
                                // on this path.
                                grid1.Cell(_currentRow, 1).BackColor = Color.Yellow;
                                grid1.Cell(_currentRow, 2).BackColor = Color.Yellow;
                                grid1.Cell(_currentRow, 3).BackColor = Color.Yellow;
                                grid1.Cell(_currentRow, 4).BackColor = Color.Yellow;
                                grid1.Cell(_currentRow, 5).BackColor = Color.Yellow;
                            }

                        }
                    }
                }
                else
                {
                    // Without WL_RECETA, the unit pass writes the grid directly, with no stock
                    // handling.
                    if (_currentRow == 0)
                    {
                        grid1.Rows++;
                        grid1.Cell(grid1.Rows - 1, 10).Text = _NombreArticulo;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        // Column 2 includes CANT_PROMOCION, while pricing below uses the typed
                        // units.
                        grid1.Cell(grid1.Rows - 1, 2).Text =
                            (Convert.ToDouble(_cantidad) * Convert.ToDouble(_CantPromocion)).ToString("##,##0.00");
                        grid1.Cell(grid1.Rows - 1, 3).Text = _unidadDetalle + "-" + _Articulo;
                        if (_PrecioMayoristaCantidadMayor == true)
                        {
                            // The bulk test compares the typed units with the guarded equivalence:
                            // 3 units with _Ed 1 already count as bulk.
                            if (Convert.ToDouble(_cantidad) < Convert.ToDouble(_Ed))
                            {
                                grid1.Cell(grid1.Rows - 1, 4).Text = _PrecioUnitDetalle;
                                grid1.Cell(grid1.Rows - 1, 5).Text =
                                    (Convert.ToDouble(_PrecioUnitDetalle) * Convert.ToDouble(_cantidad)).ToString("##,##0.00");
                            }
                            else
                            {
                                // The per-unit bulk price is shown rounded, and the amount is
                                // computed before rounding.
                                grid1.Cell(grid1.Rows - 1, 4).Text = (Convert.ToDouble(_precio) / Convert.ToDouble(_Ed)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 5).Text =
                                    (Convert.ToDouble(_precio) / Convert.ToDouble(_Ed) * Convert.ToDouble(_cantidad)).ToString("##,##0.00");
                            }
                        }
                        else
                        {
                            // With the option off, the detail price applies to any unit quantity.
                            grid1.Cell(grid1.Rows - 1, 4).Text = _PrecioUnitDetalle;
                            grid1.Cell(grid1.Rows - 1, 5).Text =
                                (Convert.ToDouble(_PrecioUnitDetalle) * Convert.ToDouble(_cantidad)).ToString("##,##0.00");
                        }
                        // The NIT, destination and combo level are written as on the other new
                        // rows.
                        grid1.Cell(grid1.Rows - 1, 13).Text = _NitProducto;
                        grid1.Cell(grid1.Rows - 1, 14).Text = _destino6;
                        grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel0;
                        if (_UsarICE == false)
                        {
                            grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                            grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                        }
                        else
                        {
                            // The unit ICE is divided by the equivalence, as on the recipe paths.
                            grid1.Cell(grid1.Rows - 1, 19).Text =
                                (Convert.ToDouble(_cantidad) * Convert.ToDouble(_CantPromocion) * Convert.ToDouble(_Ice) / Convert.ToDouble(_VerificadorED)).ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 20).Text = _Ice;
                        }
                        grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;

                        // The new row's code and quantity cells are selected and the row is
                        // fitted.
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                        grid1.Row(grid1.Rows - 1).AutoFit();
                        ActualizaBotonExtras();
                        
                        if (LocalLLevar == true)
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
                        grid1.Cell(grid1.Rows - 1, 17).Text = "U"; //Campo para diferenciar a doble UMD por unitario
                        // Column 18 takes _ValorEquivalenciaDetalle1, and the yellow background
                        // marks the unit row.
                        grid1.Cell(grid1.Rows - 1, 18).Text = _ValorEquivalenciaDetalle1;
                        grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.Yellow;
                        grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.Yellow;
                        grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.Yellow;
                        grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.Yellow;
                        grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.Yellow;


                    }
                    else
                    {
                        double _AuxCantPrincipal, _sumaQty, _sumaImporte;
                        // Merge without the recipe: accumulated units are column 2 over
                        // CANT_PROMOCION plus the typed units.
                        _AuxCantPrincipal = TipoDouble(grid1.Cell(_currentRow, 2).Text) /
                                            Convert.ToDouble(_CantPromocion) +
                                            Convert.ToDouble(_cantidad);
                        _AuxCantPrincipal = Convert.ToDouble(_AuxCantPrincipal);

                        // Column 2 adds the typed units times CANT_PROMOCION.
                        _sumaQty = TipoDouble(grid1.Cell(_currentRow, 2).Text) +
                                   Convert.ToDouble(_cantidad) * Convert.ToDouble(_CantPromocion);
                        grid1.Cell(_currentRow, 2).Text = _sumaQty.ToString("##,##0.00");
                        if (_PrecioMayoristaCantidadMayor == true)
                        {
                            // Crossing the threshold reprices the whole row at price / _Ed.
                            if (Convert.ToDouble(_AuxCantPrincipal) < Convert.ToDouble(_Ed))
                            {
                                _sumaImporte = TipoDouble(_PrecioUnitDetalle) * _AuxCantPrincipal;
                            }
                            else
                            {
                                _sumaImporte = Convert.ToDouble(_precio) /
                                               Convert.ToDouble(_Ed) * _AuxCantPrincipal;
                                // Column 4 is rewritten only when bulk pricing applies.
                                grid1.Cell(_currentRow, 4).Text = (Convert.ToDouble(_precio) / Convert.ToDouble(_Ed)).ToString("##,##0.00");
                            }
                        }
                        else
                        {
                            _sumaImporte = TipoDouble(_PrecioUnitDetalle) * _AuxCantPrincipal;
                        }
                        // Column 5 is replaced by the recomputed amount.
                        grid1.Cell(_currentRow, 5).Text = _sumaImporte.ToString("##,##0.00");

                        grid1.Cell(_currentRow, 13).Text = _NitProducto;
                        if (_UsarICE == false)
                        {
                            grid1.Cell(grid1.Rows - 1, 19).Text = "0.00";
                            grid1.Cell(grid1.Rows - 1, 20).Text = "0.00";
                        }
                        else
                        {
                            // ICE is recomputed over the merged quantity and divided by the
                            // equivalence.
                            grid1.Cell(_currentRow, 19).Text =
                                (Convert.ToDouble(_sumaQty) * Convert.ToDouble(_Ice) / Convert.ToDouble(_VerificadorED)).ToString("##,##0.00");
                            grid1.Cell(_currentRow, 20).Text = _Ice;
                        }

                        // Column 3 is refreshed with the detail unit and the current name.
                        grid1.Cell(_currentRow, 3).Text = _unidadDetalle + "-" + _Articulo;
                        grid1.Range(_currentRow, 1, _currentRow, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(_currentRow, 3).WrapText = true;
                        grid1.Row(_currentRow).AutoFit();                        
                        
                        if (LocalLLevar == true)
                        {
                            grid1.Cell(_currentRow, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(_currentRow, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(_currentRow, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(_currentRow, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(_currentRow, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(_currentRow, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(_currentRow, 1).ForeColor = Color.Red;
                            grid1.Cell(_currentRow, 2).ForeColor = Color.Red;
                            grid1.Cell(_currentRow, 3).ForeColor = Color.Red;
                            grid1.Cell(_currentRow, 4).ForeColor = Color.Red;
                            grid1.Cell(_currentRow, 5).ForeColor = Color.Red;
                            grid1.Cell(_currentRow, 11).Text = "P";
                        }

                        grid1.Cell(_currentRow, 17).Text = "U"; //Campo para diferenciar a doble UMD por unitario
                        grid1.Cell(_currentRow, 18).Text = _ValorEquivalenciaDetalle1;
                        // The yellow background is reapplied on the merged unit row.
                        grid1.Cell(_currentRow, 1).BackColor = Color.Yellow;
                        grid1.Cell(_currentRow, 2).BackColor = Color.Yellow;
                        grid1.Cell(_currentRow, 3).BackColor = Color.Yellow;
                        grid1.Cell(_currentRow, 4).BackColor = Color.Yellow;
                        grid1.Cell(_currentRow, 5).BackColor = Color.Yellow;
                    }
                }



                // Totals are summed over the whole grid after both passes, so they include rows
                // added by earlier calls. Column 5 gives the amount.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");//Total BS
                // The ICE total sums column 19 across all rows.
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");//TOtal ICE
                // The total is formatted with group separators and passes through QuitarComas
                // before Numalet.ToCardinal turns it into words.
                _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                // The amount in words is shown upper-case.
                Literal.Text = _Literalbs.ToUpper();

                // The total turns red when a voucher amount is set and exceeded. With ValorVale
                // 50.00, a total of 50.01 is red and 50.00 stays WhiteSmoke. With ValorVale 0 the
                // check is off.
                if (TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0)
                {
                    Bs.ForeColor = Color.Red;
                    Literal.ForeColor = Color.Red;
                    label1.ForeColor = Color.Red;
                    label2.ForeColor = Color.Red;
                }
                else
                {
                    // Otherwise the colours are set back to WhiteSmoke, undoing a red state left
                    // by an earlier call.
                    Bs.ForeColor = Color.WhiteSmoke;
                    Literal.ForeColor = Color.WhiteSmoke;
                    label1.ForeColor = Color.WhiteSmoke;
                    label2.ForeColor = Color.WhiteSmoke;
                }
            }
            // This is reached after the product lookup whether or not it found rows. Every return
            // above skips both of these calls.
            HabilitacionFacturacion();
            // InsertaProductosAcumulados runs last, after HabilitacionFacturacion.
            InsertaProductosAcumulados();
        }
    }
}
