/*
 * Turns one chosen product into sale lines on grid1: a wholesale line and a unit line, each priced
 * from a product query and either appended or folded into a matching row. After the company and
 * voucher checks and the choice of price query, two passes of the same shape run. Each pass finds
 * its row with BuscaRepetidos, may check the recipe and deduct ingredient stock through Menu3, and
 * only then writes cells. Grid columns are fixed: 1 code, 2 quantity, 3 description, 4 price, 5
 * amount, 10 name, 11 L/P, 13 NIT, 14 print number, 15 combo, 17 marker, 18 equivalence, 19–20
 * excise.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonClass;
using BusinessLogic;

namespace VelleLio
{
    public partial class FacturacionMesasEstandar : System.Windows.Forms.Form
    {
        /// <summary>
        /// Adds the chosen product in two passes on every call: a wholesale line ("M") from
        /// txtCantMayorista, then a unit line ("U") from txtCantUnitaria. Each pass either appends
        /// a row or merges into a matching one. Totals are recalculated once at the end. Row 0 of
        /// grid1 is never a data row: new rows go at Rows - 1, and a row index of 0 means "not
        /// found".
        /// </summary>
        public void ArmaGrillaVentaPreciosDetalle(string CodigoProducto)
                {
                    // The third-party check runs before anything else. A rejected product leaves
                    // the grid, stock and totals untouched.
                    if (!IFacturacion.validaProductoTerceros(CodigoProducto))
                    {
                        // This check runs on every call, with or without a voucher, and before the
                        // product query. A rejected code costs one lookup and a modal warning, and
                        // the form waits for the user to close it.
                        MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise",
                            "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // A nonzero voucher amount restricts the order to products from a single
                    // company.
                    if (ValesQR.ValorValeQR != 0)
                    {
                        // Rows includes row 0, so Rows > 1 means at least one sale line already
                        // exists. The comparison then runs against empresaPrin, which this method
                        // reads but never assigns.
                        if (grid1.Rows > 1)
                        {
                            // From the second grid row on, the product's company name must equal
                            // empresaPrin. While only row 0 exists, the name is stored in empresa
                            // instead.
                            if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresaPrin)
                            {
                                // The test below reads this field, not a local. A true value
                                // already held when the call starts therefore also rejects the
                                // product, even while only row 0 exists.
                                swEmpresas = true;
                            }
                        }
                        else
                        {
                            // With no sale line yet there is nothing to compare, so the company
                            // name is only recorded. The product passes unless swEmpresas is
                            // already true.
                            empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);
                        }
                        if (swEmpresas)
                        {
                            // This warning mentions vouchers by amount, which tells it apart from
                            // the third-party warning shown at the start.
                            MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise",
                                "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // The flag is cleared before returning so the next product is not
                            // blocked by this rejection.
                            swEmpresas = false;
                            // Like the third-party rejection, this return happens before the price
                            // query. No price list is read, no stock moves and the grid keeps its
                            // rows.
                            return;
                        }
                    }
                    // Every branch below assigns tablaProducto, so this new instance is always
                    // replaced before it is read.
                    DataTable tablaProducto = new DataTable();
                    // The third price list is used only when it is enabled and wcoi is 221 or 232.
                    // With a positive voucher the list is keyed by the voucher client code;
                    // otherwise it is used only when AllProdPrecioMayorista is set. Every other
                    // case uses the standard query.
                    if (HabilitaTercerPrecio && ValesQR.ValorValeQR > 0 && (wcoi == 221 || wcoi == 232))
                    {
                        // Substring(0, 4) throws when CodigoClienteVale is shorter than four
                        // characters.
                        tablaProducto = Menu3.ConsultaProductos3erPrecio(CodigoProducto, CodigoClienteVale.Substring(0, 4));
                    }
                    else
                    {
                        // Reached when HabilitaTercerPrecio is off, the voucher is zero or
                        // negative, or wcoi is neither 221 nor 232. Example: HabilitaTercerPrecio
                        // on, voucher 0, AllProdPrecioMayorista on and wcoi 232 take the third
                        // list with an empty client code. The same settings with wcoi 100 fall
                        // through to ConsultaProductos.
                        if (HabilitaTercerPrecio && AllProdPrecioMayorista && (wcoi == 221 || wcoi == 232))
                        {                            
                            // An empty string goes where the voucher branch passes the first four
                            // characters of CodigoClienteVale, so no Substring call runs on this
                            // path.
                            tablaProducto = Menu3.ConsultaProductos3erPrecio(CodigoProducto, "");
                        }
                        else
                        {
                            // Whichever query runs, the code below reads NIT, ARTICULO, UNIDAD,
                            // UNIDAD_DETALLE, PRECIO, PRECIO_DETALLE, ICE, PRECIO_UNIT_DETALLE,
                            // EQUIVALENCIA_DETALLE and CANT_PROMOCION by name. Each query's result
                            // must carry all of them, or the DataRow indexer throws.
                            tablaProducto = Menu3.ConsultaProductos(CodigoProducto);
                        }
                    }
                    
                    // An empty result adds nothing and skips the total recalculation and the
                    // colour update. HabilitacionFacturacion and InsertaProductosAcumulados still
                    // run.
                    if (tablaProducto.Rows.Count > 0)
                    {
                        // These values come from the first result row only and are reused
                        // unchanged by both the wholesale and the unit pass.
                        string ni, articulo, nombreArticulo;
                        // Only the first row of the query result is used.
                        ni = tablaProducto.Rows[0]["NIT"].ToString();
                        // ARTICULO feeds two cells: the bare name in column 10 and, behind a unit
                        // prefix and a hyphen, the description in column 3.
                        articulo = tablaProducto.Rows[0]["ARTICULO"].ToString();
                        nombreArticulo = articulo;
                        // UNIDAD is the prefix of the wholesale description, so a unit U and an
                        // article A show as U-A in column 3.
                        string unidad_contenido = tablaProducto.Rows[0]["UNIDAD"].ToString();
                        // UNIDAD_DETALLE replaces UNIDAD in the unit pass, so the two lines of one
                        // product differ in column 3 as well as in colour.
                        string unidad_contenido_detalle = tablaProducto.Rows[0]["UNIDAD_DETALLE"].ToString();
                        // Prices are kept as text rounded to two decimals, and every later
                        // calculation parses that rounded text. For example, 1234.567 becomes
                        // 1,234.57 before any multiplication.
                        string precio = Convert.ToDouble(tablaProducto.Rows[0]["PRECIO"]).ToString("##,##0.00");
                        string precioDetalle = Convert.ToDouble(tablaProducto.Rows[0]["PRECIO_DETALLE"]).ToString("##,##0.00");
                        // ICE is kept as raw text without the two-decimal format, and column 20
                        // receives it exactly as read. With UsarICE on it must parse as a number,
                        // because every excise calculation converts it.
                        string ice = tablaProducto.Rows[0]["ICE"].ToString();
                        // PRECIO_UNIT_DETALLE prices every unit line when
                        // PrecioMayoristaCantidadMayor is off. When that option is on, it prices
                        // only unit lines that stay below the equivalence threshold.
                        string precioUnDetalle = Convert.ToDouble(tablaProducto.Rows[0]["PRECIO_UNIT_DETALLE"]).ToString("##,##0.00");
                        // The equivalence stays as text and is parsed at each use. An empty or
                        // non-numeric value makes the zero test below throw FormatException before
                        // any grid change.
                        string equivalencia = tablaProducto.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();
                        // A zero equivalence is replaced by 1 so the wholesale-price-per-unit and
                        // unit excise divisions below never divide by zero.
                        if (Convert.ToDouble(equivalencia) == 0)
                        {
                            // Example of the replacement: with equivalencia 1 the spread unit
                            // price equals the full PRECIO and unit excise is not divided down.
                            // With PrecioMayoristaCantidadMayor on, any unit entry of 1 or more
                            // then reaches the threshold.
                            equivalencia = "1";
                        }
                        // CANT_PROMOCION multiplies the quantity stored in column 2 but not the
                        // amount charged. Entering 2 with CANT_PROMOCION 3 stores 6.00 in column
                        // 2, while the amount is the price times 2. The value must parse as a
                        // number.
                        string multiplicacion = tablaProducto.Rows[0]["CANT_PROMOCION"].ToString();
                        // The letter depends only on LocalLLevar, and BuscaRepetidos matches on
                        // it. A product added under the other setting therefore goes to a separate
                        // row instead of merging.
                        string tipoVentaLocal = "";
                        // "L" and "P" go into column 11. They also pick the row colours
                        // (DodgerBlue for "L", Red for "P") and are part of the key used to find a
                        // repeated line.
                        if (LocalLLevar)
                        {
                            tipoVentaLocal = "L";
                        }
                        else
                        {
                            tipoVentaLocal = "P";
                        }
                        // nroImpresionLocal is never changed in this method. Both searches pass an
                        // empty print number, and new rows that write column 14 store an empty
                        // string there.
                        string nroImpresionLocal = "";

                        // WL_RECETA turns recipe handling on. When it is on, every pass checks
                        // ingredients and deducts stock before writing to the grid.
                        bool Recetario = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA",Principal.ListaConfig));

                        // BuscaRepetidos returns the grid row that matches product, L/P type,
                        // print number, combo and pass marker, or 0 when there is none. That 0 is
                        // why row 0 can never be merged into.
                        int existeCodigo = BuscaRepetidos(CodigoProducto, tipoVentaLocal, nroImpresionLocal, comboEspecialnivel0, "M");
                        string texto = txtCantMayorista.Text.Trim();
                        // cantidad, total and importe are shared by the recipe paths of both
                        // passes. The paths with recipes off declare cantidad1, total1 and
                        // importe1 locally instead.
                        double cantidad, total, importe;
                        // Recetario is read once, before the wholesale pass, and picks the same
                        // kind of path for the unit pass. If the setting comes back as text, it
                        // must be a value Convert.ToBoolean accepts, such as true or false in any
                        // letter case.
                        if (Recetario)
                        {
                            // A non-empty result takes the path with no shortage warning. An empty
                            // result falls through to the lookup of missing ingredients.
                            DataTable RecetaInsumo = Menu3.ObtieneInsumosNecesarios(1,CodigoProducto, CodSuc);
                            if (RecetaInsumo.Rows.Count>0)
                            {
                                // Stock is deducted before any grid cell changes. On false the
                                // method returns at once, so the unit pass, the total
                                // recalculation, HabilitacionFacturacion and
                                // InsertaProductosAcumulados are all skipped.
                                bool DisminuirStock = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion), CodigoProducto);
                                // A refusal here returns before the unit pass, so this call writes
                                // no grid cell at all.
                                if (!DisminuirStock)
                                {
                                    return;
                                }
                                // A 0 from the search appends a row; any other value is the row
                                // number to merge into.
                                if (existeCodigo == 0)
                                {
                                    // The new line is always the last grid row, and every cell
                                    // below is addressed as Rows - 1.
                                    grid1.Rows += 1;
                                    // Column 10 keeps the bare name, while column 3 gets the
                                    // prefixed description a few cells later.
                                    grid1.Cell((grid1.Rows - 1), 10).Text = nombreArticulo;
                                    grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                                    // Example: entry 2 with CANT_PROMOCION 3 stores 6.00 here, the
                                    // same 6 that was passed to the stock deduction just before.
                                    grid1.Cell((grid1.Rows - 1), 2).Text = (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion)).ToString("##,##0.00");
                                    // The description joins UNIDAD and ARTICULO with a hyphen, so
                                    // a blank UNIDAD still leaves a leading hyphen.
                                    grid1.Cell((grid1.Rows - 1), 3).Text = unidad_contenido + "-" + articulo;
                                    grid1.Cell((grid1.Rows - 1), 4).Text = precio;
                                    // The amount is the price times the entered quantity, without
                                    // the CANT_PROMOCION factor.
                                    grid1.Cell((grid1.Rows - 1), 5).Text = (Convert.ToDouble(precio) * Convert.ToDouble(texto)).ToString("##,##0.00");
                                    // Column 13 gets the NIT from the query on every new row.
                                    grid1.Cell((grid1.Rows - 1), 13).Text = ni;
                                    // This is always an empty string on this path, since
                                    // nroImpresionLocal is not changed.
                                    grid1.Cell((grid1.Rows - 1), 14).Text = nroImpresionLocal;
                                    // comboEspecialnivel0 was part of the search key above. A
                                    // later entry merges into this row only while that field still
                                    // holds the same value.
                                    grid1.Cell((grid1.Rows - 1), 15).Text = comboEspecialnivel0;
                                    if (!UsarICE)
                                    {
                                        // With excise off, both excise cells get 0.00 text rather
                                        // than being left blank.
                                        grid1.Cell((grid1.Rows - 1), 19).Text = "0.00";
                                        grid1.Cell((grid1.Rows - 1), 20).Text = "0.00";
                                    }
                                    else
                                    {
                                        // Column 19 holds the excise total and column 20 the
                                        // per-unit rate. For example, 2 entered × CANT_PROMOCION 1
                                        // × ICE 1.50 = 3.00.
                                        grid1.Cell((grid1.Rows - 1), 19).Text = (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion) * Convert.ToDouble(ice)).ToString("##,##0.00");
                                        // Column 20 keeps the raw ICE text, so it may show more or
                                        // fewer decimals than the formatted cells.
                                        grid1.Cell((grid1.Rows - 1), 20).Text = ice;
                                    }
                                    // The product code goes in last among the data cells.
                                    // Selecting and fitting the row follow once it is complete.
                                    grid1.Cell((grid1.Rows - 1), 1).Text = CodigoProducto;
                                    // Selecting the row's first two cells leaves the cursor on the
                                    // line just added.
                                    grid1.Range((grid1.Rows - 1), 1, (grid1.Rows - 1), 2).SelectCells();
                                    // Fitting comes after the wrap flag and description are set,
                                    // so the row height follows the wrapped text.
                                    grid1.Row(grid1.Rows - 1).AutoFit();
                                    // This is called after each line written, so a call that
                                    // writes both a wholesale and a unit line runs it twice.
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
                                    // Column 17 holds the pass marker ("M" or "U") that
                                    // BuscaRepetidos matches on. A wholesale and a unit line for
                                    // the same product therefore stay separate.
                                    grid1.Cell((grid1.Rows - 1), 17).Text = "M";
                                    // This is written after the zero replacement, so a product
                                    // whose EQUIVALENCIA_DETALLE read 0 shows 1 here.
                                    grid1.Cell((grid1.Rows - 1), 18).Text = equivalencia;
                                }
                                else
                                {
                                    // On a merge, column 2 holds the entered quantity times
                                    // CANT_PROMOCION, so dividing by multiplicacion gives back the
                                    // earlier entered quantity before the new one is added. With
                                    // column 2 at 6.00, multiplicacion 3 and a new entry of 1,
                                    // cantidad is 3 and total is 6 + 1 × 3 = 9.00. Column 2 is
                                    // rounded to two decimals, so the division works on that
                                    // rounded text.
                                    cantidad = (TipoDouble(grid1.Cell(existeCodigo, 2).Text) / Convert.ToDouble(multiplicacion)) + Convert.ToDouble(texto);
                                    cantidad = (Convert.ToDouble(cantidad)); 
                                    // total stays in stored units (with CANT_PROMOCION) and feeds
                                    // columns 2 and 19. cantidad stays in entered units and feeds
                                    // the amount.
                                    total = (TipoDouble(grid1.Cell(existeCodigo, 2).Text) + (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion)));                                    
                                    // The merged quantity replaces column 2 in the same
                                    // two-decimal format, so the next merge divides that rounded
                                    // text again.
                                    grid1.Cell(existeCodigo, 2).Text = total.ToString("##,##0.00");
                                    // The merged amount uses the price just read for this call.
                                    // Column 4 is not rewritten here, so it keeps the price stored
                                    // when the row was first added. Continuing the example, a
                                    // price of 10.00 gives an amount of 10.00 × 3 = 30.00.
                                    importe = TipoDouble(precio) * cantidad;                                    
                                    // The merged amount overwrites column 5 outright. The old
                                    // amount is not added to; it is recomputed from the full
                                    // merged quantity.
                                    grid1.Cell(existeCodigo, 5).Text = importe.ToString("##,##0.00");
                                    // The NIT and the description are refreshed on every merge
                                    // from the values just read.
                                    grid1.Cell((existeCodigo), 13).Text = ni;
                                    if (!UsarICE)
                                    {
                                        grid1.Cell((grid1.Rows - 1), 19).Text = "0.00";
                                        grid1.Cell((grid1.Rows - 1), 20).Text = "0.00";
                                    }
                                    else
                                    {
                                        // Merged excise uses total, which includes CANT_PROMOCION.
                                        // Continuing the example, 9.00 × ICE 1.50 gives 13.50.
                                        grid1.Cell((existeCodigo), 19).Text = (Convert.ToDouble(total) * Convert.ToDouble(ice)).ToString("##,##0.00");
                                        grid1.Cell((existeCodigo), 20).Text = ice;
                                    }                                    
                                    // The description is rebuilt from this call's query, so a
                                    // changed UNIDAD or ARTICULO replaces what the row showed.
                                    grid1.Cell((existeCodigo), 3).Text = unidad_contenido + "-" + articulo;
                                    // The merged row is selected just as a new row would be, so
                                    // the cursor moves back to it even when it sits far above the
                                    // last row.
                                    grid1.Range(existeCodigo, 1, existeCodigo, 2).SelectCells();                                    
                                    // ActualizaBotonExtras runs on merges too, not only when a row
                                    // is added.
                                    ActualizaBotonExtras();
                                    grid1.Cell((existeCodigo), 3).WrapText = true;
                                    // The wrap flag and fitting are reapplied so the merged row's
                                    // height matches its rebuilt description.
                                    grid1.Row(existeCodigo).AutoFit();
                                    // Colours and the L/P letter are reapplied on merge. Since the
                                    // search matched on the same letter, column 11 gets the value
                                    // it already held.
                                    if (LocalLLevar)
                                    {
                                        grid1.Cell((existeCodigo), 1).ForeColor = Color.DodgerBlue;
                                        grid1.Cell((existeCodigo), 2).ForeColor = Color.DodgerBlue;
                                        grid1.Cell((existeCodigo), 3).ForeColor = Color.DodgerBlue;
                                        grid1.Cell((existeCodigo), 4).ForeColor = Color.DodgerBlue;
                                        grid1.Cell((existeCodigo), 5).ForeColor = Color.DodgerBlue;
                                        grid1.Cell((existeCodigo), 11).Text = "L";
                                    }
                                    else
                                    {
                                        grid1.Cell((existeCodigo), 1).ForeColor = Color.Red;
                                        grid1.Cell((existeCodigo), 2).ForeColor = Color.Red;
                                        grid1.Cell((existeCodigo), 3).ForeColor = Color.Red;
                                        grid1.Cell((existeCodigo), 4).ForeColor = Color.Red;
                                        grid1.Cell((existeCodigo), 5).ForeColor = Color.Red;
                                        grid1.Cell((existeCodigo), 11).Text = "P";
                                    }
                                    // Rewriting M keeps the marker that the next wholesale search
                                    // looks for.
                                    grid1.Cell((existeCodigo), 17).Text = "M";
                                    // Column 18 takes the equivalence from this call's query, so a
                                    // changed EQUIVALENCIA_DETALLE replaces the older value.
                                    grid1.Cell((existeCodigo), 18).Text = equivalencia;
                                }
                            }
                            else
                            {
                                // This is queried only when the needed-ingredient list came back
                                // empty, with the same 1, product code and CodSuc arguments.
                                DataTable RecetaInsumoFaltantes = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                                // mensaje gathers one "- name" line per missing ingredient for the
                                // warning below.
                                string mensaje = "";
                                // InsumosFaltantes is filled starting at index 1, so the array
                                // must have room for index Rows.Count. ContadorInsumosFaltantes
                                // ends equal to the number of missing ingredients and is left
                                // untouched when the list is empty.
                                for (int i = 1; i <= RecetaInsumoFaltantes.Rows.Count; i++)
                                {
                                    // Column 2 of each missing-ingredient row is the text shown
                                    // and stored.
                                    mensaje = mensaje + "- "+RecetaInsumoFaltantes.Rows[i - 1][2].ToString() + "\n";
                                    // Example: two missing ingredients fill InsumosFaltantes[1]
                                    // and [2] and leave ContadorInsumosFaltantes at 2. Index 0 is
                                    // not written here.
                                    InsumosFaltantes[i] = RecetaInsumoFaltantes.Rows[i - 1][2].ToString();
                                    ContadorInsumosFaltantes = i;
                                }
                                // An empty list of needed ingredients together with an empty list
                                // of missing ones is taken to mean the product has no recipe. The
                                // method then returns without running the unit pass or the final
                                // updates.
                                if (RecetaInsumoFaltantes.Rows.Count>0)
                                {
                                    // WL_SALDOINSUMO governs both the shortage list and the
                                    // continue prompt. When it is false, no message is shown and
                                    // the sale goes ahead with the deduction.
                                    bool ValidaInsumos = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                                    // When the setting is off, the shortage list built above is
                                    // kept in InsumosFaltantes but never shown.
                                    if (ValidaInsumos)
                                    {
                                        // This message has no caption or icon, unlike the other
                                        // warnings in the method. It only informs; the decision to
                                        // continue comes from the separate prompt.
                                        MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + mensaje);

                                    } 
                                   
                                }
                                else
                                {
                                    // This is reached before any grid write in this call, so the
                                    // missing recipe leaves the grid and totals unchanged.
                                    MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                                    return;
                                }


                                // The default is Yes, so the sale continues whenever the prompt is
                                // not shown: validation is off, or CajeroVendeDelivery is set.
                                DialogResult dlgRes = DialogResult.Yes;

                                // The setting is read again because the earlier local exists only
                                // inside the shortage block.
                                bool ValidaInsumosConsiderar = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                                if (ValidaInsumosConsiderar)
                                {
                                    // A cashier selling delivery is never asked and always
                                    // continues despite the shortage.
                                    if (!CajeroVendeDelivery)
                                        dlgRes = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", Funciones.BotonesG);

                                }
                                
                                // A No answer only skips the wholesale line. Execution still goes
                                // on to the unit pass, which checks ingredients again and can ask
                                // again.
                                if (dlgRes == DialogResult.Yes)
                                {
                                    // This is set to true on any accepted shortage and is never
                                    // cleared in this method.
                                    ExisteInsumosFaltantes = true;
                                    DataTable tab_existelistado = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                                    // Stock is deducted even though ingredients are short. A false
                                    // result still aborts the whole method.
                                    bool DisminuirStock = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion), CodigoProducto);
                                    // A refusal here returns with the grid unchanged for this
                                    // call, but ExisteInsumosFaltantes has already been set to
                                    // true.
                                    if (!DisminuirStock)
                                    {
                                        return;
                                    }

                                    // Same row handling as the wholesale pass without a shortage,
                                    // except that columns 14 and 15 are not written on this path.
                                    if (existeCodigo == 0)
                                    {
                                        // From here the append mirrors the path without a
                                        // shortage, and Rows - 1 is again the new row after the
                                        // increment.
                                        grid1.Rows += 1;
                                        grid1.Cell((grid1.Rows - 1), 10).Text = nombreArticulo;
                                        grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                                        // Example: entry 1 with CANT_PROMOCION 1 stores 1.00, the
                                        // same quantity passed to the deduction above.
                                        grid1.Cell((grid1.Rows - 1), 2).Text = (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion)).ToString("##,##0.00");
                                        grid1.Cell((grid1.Rows - 1), 3).Text = unidad_contenido + "-" + articulo;
                                        grid1.Cell((grid1.Rows - 1), 4).Text = precio;
                                        // Example: price 25.50 and entry 2 give 51.00;
                                        // CANT_PROMOCION does not enter the amount.
                                        grid1.Cell((grid1.Rows - 1), 5).Text = (Convert.ToDouble(precio) * Convert.ToDouble(texto)).ToString("##,##0.00");
                                        grid1.Cell((grid1.Rows - 1), 13).Text = ni;
                                        // Excise cells are written the same way as on the other
                                        // wholesale appends.
                                        if (!UsarICE)
                                        {
                                            grid1.Cell((grid1.Rows - 1), 19).Text = "0.00";
                                            grid1.Cell((grid1.Rows - 1), 20).Text = "0.00";
                                        }
                                        else
                                        {
                                            // Example: entry 3, CANT_PROMOCION 2 and ICE 0.50 give
                                            // 3.00 in column 19.
                                            grid1.Cell((grid1.Rows - 1), 19).Text = (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion) * Convert.ToDouble(ice)).ToString("##,##0.00");
                                            grid1.Cell((grid1.Rows - 1), 20).Text = ice;
                                        }

                                        // The product code is written after the excise cells, as
                                        // on the other append paths.
                                        grid1.Cell((grid1.Rows - 1), 1).Text = CodigoProducto;
                                        grid1.Range((grid1.Rows - 1), 1, (grid1.Rows - 1), 2).SelectCells();
                                        grid1.Row(grid1.Rows - 1).AutoFit();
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
                                        // This line is marked M like every wholesale line, so the
                                        // next wholesale search can find it.
                                        grid1.Cell((grid1.Rows - 1), 17).Text = "M";
                                        grid1.Cell((grid1.Rows - 1), 18).Text = equivalencia;
                                    }
                                    else
                                    {
                                        // Same merge arithmetic as the wholesale pass without a
                                        // shortage. The amount uses the freshly read price times
                                        // the recovered entered quantity.
                                        cantidad = (TipoDouble(grid1.Cell(existeCodigo, 2).Text) / Convert.ToDouble(multiplicacion)) + Convert.ToDouble(texto);
                                        cantidad = (Convert.ToDouble(cantidad));
                                        total = (TipoDouble(grid1.Cell(existeCodigo, 2).Text) + (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion)));
                                        grid1.Cell(existeCodigo, 2).Text = total.ToString("##,##0.00");
                                        // Continuing the example, a price of 8.00 gives an amount
                                        // of 40.00.
                                        importe = TipoDouble(precio) * cantidad;
                                        grid1.Cell((existeCodigo), 5).Text = importe.ToString("##,##0.00");
                                        // The NIT is refreshed on this merge too.
                                        grid1.Cell((existeCodigo), 13).Text = ni;
                                        if (!UsarICE)
                                        {
                                            grid1.Cell((grid1.Rows - 1), 19).Text = "0.00";
                                            grid1.Cell((grid1.Rows - 1), 20).Text = "0.00";
                                        }
                                        else
                                        {
                                            // Continuing, total 10.00 × ICE 0.50 gives 5.00 in
                                            // column 19.
                                            grid1.Cell((existeCodigo), 19).Text = (Convert.ToDouble(total) * Convert.ToDouble(ice)).ToString("##,##0.00");
                                            grid1.Cell((existeCodigo), 20).Text = ice;
                                        }
                                        
                                        // The description is rebuilt from this call's query here
                                        // too.
                                        grid1.Cell((existeCodigo), 3).Text = unidad_contenido + "-" + articulo;
                                        grid1.Range(existeCodigo, 1, existeCodigo, 2).SelectCells();
                                        ActualizaBotonExtras();
                                        grid1.Cell((existeCodigo), 3).WrapText = true;
                                        grid1.Row(existeCodigo).AutoFit();
                                        if (LocalLLevar)
                                        {
                                            grid1.Cell((existeCodigo), 1).ForeColor = Color.DodgerBlue;
                                            grid1.Cell((existeCodigo), 2).ForeColor = Color.DodgerBlue;
                                            grid1.Cell((existeCodigo), 3).ForeColor = Color.DodgerBlue;
                                            grid1.Cell((existeCodigo), 4).ForeColor = Color.DodgerBlue;
                                            grid1.Cell((existeCodigo), 5).ForeColor = Color.DodgerBlue;
                                            grid1.Cell((existeCodigo), 11).Text = "L";
                                        }
                                        else
                                        {
                                            grid1.Cell((existeCodigo), 1).ForeColor = Color.Red;
                                            grid1.Cell((existeCodigo), 2).ForeColor = Color.Red;
                                            grid1.Cell((existeCodigo), 3).ForeColor = Color.Red;
                                            grid1.Cell((existeCodigo), 4).ForeColor = Color.Red;
                                            grid1.Cell((existeCodigo), 5).ForeColor = Color.Red;
                                            grid1.Cell((existeCodigo), 11).Text = "P";
                                        }
                                        // The marker and equivalence are rewritten last, as on the
                                        // other merge paths.
                                        grid1.Cell((existeCodigo), 17).Text = "M";
                                        grid1.Cell((existeCodigo), 18).Text = equivalencia;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With recipes off, no stock is touched and the line is added or
                            // merged directly.
                            if (existeCodigo == 0)
                            {
                                // With recipes off, the grid is written straight after the search,
                                // with no ingredient query or deduction between them.
                                grid1.Rows += 1;
                                grid1.Cell((grid1.Rows - 1), 10).Text = nombreArticulo;
                                grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                                // Example: entry 5 with CANT_PROMOCION 1 stores 5.00.
                                grid1.Cell((grid1.Rows - 1), 2).Text = (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion)).ToString("##,##0.00");
                                grid1.Cell((grid1.Rows - 1), 3).Text = unidad_contenido + "-" + articulo;
                                grid1.Cell((grid1.Rows - 1), 4).Text = precio;
                                // Continuing, price 12.00 × entry 5 gives 60.00 in column 5.
                                grid1.Cell((grid1.Rows - 1), 5).Text = (Convert.ToDouble(precio) * Convert.ToDouble(texto)).ToString("##,##0.00");
                                grid1.Cell((grid1.Rows - 1), 13).Text = ni;
                                // Unlike the shortage path, this path writes columns 14 and 15.
                                grid1.Cell((grid1.Rows - 1), 14).Text = nroImpresionLocal;
                                grid1.Cell((grid1.Rows - 1), 15).Text = comboEspecialnivel0;
                                if (!UsarICE)
                                {
                                    grid1.Cell((grid1.Rows - 1), 19).Text = "0.00";
                                    grid1.Cell((grid1.Rows - 1), 20).Text = "0.00";
                                }
                                else
                                {
                                    // Continuing, with ICE 0.40 the excise total is 5 × 1 × 0.40 =
                                    // 2.00.
                                    grid1.Cell((grid1.Rows - 1), 19).Text = (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion) * Convert.ToDouble(ice)).ToString("##,##0.00");
                                    grid1.Cell((grid1.Rows - 1), 20).Text = ice;
                                }
                                grid1.Cell((grid1.Rows - 1), 1).Text = CodigoProducto;
                                // The new row is selected before it is fitted and before
                                // ActualizaBotonExtras runs.
                                grid1.Range((grid1.Rows - 1), 1, (grid1.Rows - 1), 2).SelectCells();
                                grid1.Row(grid1.Rows - 1).AutoFit();
                                // This runs once for the wholesale row; the unit pass calls it
                                // again for its own row.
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
                                // The M marker and equivalence are written last on this append
                                // path too.
                                grid1.Cell((grid1.Rows - 1), 17).Text = "M";
                                grid1.Cell((grid1.Rows - 1), 18).Text = equivalencia;
                            }
                            else
                            {
                                // Same merge arithmetic as above: column 2 divided by
                                // multiplicacion, plus the new entry.
                                double cantidad1 = TipoDouble(grid1.Cell(existeCodigo, 2).Text) / Convert.ToDouble(multiplicacion) + Convert.ToDouble(texto);
                                cantidad1 = (Convert.ToDouble(cantidad1));
                                // cantidad1, total1 and importe1 are declared in this block, so
                                // they do not touch the shared cantidad, total and importe.
                                double total1 = TipoDouble(grid1.Cell(existeCodigo, 2).Text) + (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion));
                                grid1.Cell(existeCodigo, 2).Text = total1.ToString("##,##0.00");
                                // Example: column 2 at 5.00, CANT_PROMOCION 1 and a new entry of 2
                                // give cantidad1 7. At price 12.00 that is an amount of 84.00.
                                double importe1 = TipoDouble(precio) * cantidad1;
                                grid1.Cell(existeCodigo, 5).Text = importe1.ToString("##,##0.00");
                                grid1.Cell((existeCodigo), 13).Text = ni;
                                if (!UsarICE)
                                {
                                    grid1.Cell((grid1.Rows - 1), 19).Text = "0.00";
                                    grid1.Cell((grid1.Rows - 1), 20).Text = "0.00";
                                }
                                else
                                {
                                    // Continuing, total1 7.00 × ICE 1.00 gives 7.00.
                                    grid1.Cell((existeCodigo), 19).Text = (Convert.ToDouble(total1) * Convert.ToDouble(ice)).ToString("##,##0.00");
                                    grid1.Cell((existeCodigo), 20).Text = ice;
                                }
                                // The description is rebuilt from this call's query.
                                grid1.Cell(existeCodigo, 3).Text = unidad_contenido + "-" + articulo;
                                grid1.Range(existeCodigo, 1, existeCodigo, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(existeCodigo, 3).WrapText = true;
                                grid1.Row(existeCodigo).AutoFit();

                                if (LocalLLevar)
                                {
                                    grid1.Cell((existeCodigo), 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((existeCodigo), 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((existeCodigo), 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((existeCodigo), 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((existeCodigo), 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((existeCodigo), 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell((existeCodigo), 1).ForeColor = Color.Red;
                                    grid1.Cell((existeCodigo), 2).ForeColor = Color.Red;
                                    grid1.Cell((existeCodigo), 3).ForeColor = Color.Red;
                                    grid1.Cell((existeCodigo), 4).ForeColor = Color.Red;
                                    grid1.Cell((existeCodigo), 5).ForeColor = Color.Red;
                                    grid1.Cell((existeCodigo), 11).Text = "P";
                                }
                                // The marker and equivalence close the merge, as on the recipe
                                // paths.
                                grid1.Cell((existeCodigo), 17).Text = "M";
                                grid1.Cell((existeCodigo), 18).Text = equivalencia;
                            }
                        }
                        // The unit pass searches again with the "U" marker, so it can merge only
                        // into an earlier unit line of the same product and type.
                        existeCodigo = BuscaRepetidos(CodigoProducto, tipoVentaLocal, nroImpresionLocal, comboEspecialnivel0, "U");
                        // The unit quantity box must also parse as a number. A 0 still adds or
                        // touches a unit row.
                        texto = txtCantUnitaria.Text.Trim();
                        // Recetario is the value read before the wholesale pass, so both passes
                        // take the same kind of path in one call.
                        if (Recetario)
                        {
                            // The recipe check and stock deduction run again for the unit pass.
                            // Each pass deducts what it adds to column 2 (its entered quantity
                            // times CANT_PROMOCION), which is what removing the line gives back.
                            DataTable tab_existelistado = Menu3.ObtieneInsumosNecesarios(1,CodigoProducto, CodSuc);
                            // The needed-ingredient query is repeated here rather than reused from
                            // the wholesale pass.
                            if (tab_existelistado.Rows.Count>0)
                            {
                                // Example: unit entry 4 with CANT_PROMOCION 1 deducts 4.
                                bool DisminuirStock = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion), CodigoProducto);
                                // A refusal here comes after the wholesale pass, whose row and
                                // deduction remain. The totals are not recalculated in this call.
                                if (!DisminuirStock)
                                {
                                    return;
                                }

                                // As in the wholesale pass, 0 appends and any other value is the
                                // unit row to merge into.
                                if (existeCodigo == 0)
                                {
                                    grid1.Rows += 1;
                                    grid1.Cell((grid1.Rows - 1), 10).Text = nombreArticulo;
                                    grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                                    // Example: unit entry 5 with CANT_PROMOCION 2 stores 10.00 in
                                    // column 2, while the amount below uses 5.
                                    grid1.Cell((grid1.Rows - 1), 2).Text = (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion)).ToString("##,##0.00");
                                    // The unit description starts with UNIDAD_DETALLE instead of
                                    // UNIDAD.
                                    grid1.Cell((grid1.Rows - 1), 3).Text = unidad_contenido_detalle + "-" + articulo;
                                    // When this option is on, a unit quantity reaching the
                                    // equivalence is priced at the wholesale price spread over its
                                    // units. With precio 120.00 and equivalencia 12, a quantity of
                                    // 12 costs 10.00 each and 120.00 in total, while a quantity of
                                    // 5 uses PRECIO_UNIT_DETALLE × 5.
                                    if (PrecioMayoristaCantidadMayor)
                                    {
                                        // The threshold compares the entered quantity, without
                                        // CANT_PROMOCION, with the equivalence.
                                        if (Convert.ToDouble(texto) < Convert.ToDouble(equivalencia))
                                        {
                                            // Below the threshold, column 4 shows
                                            // PRECIO_UNIT_DETALLE as it was formatted when read.
                                            grid1.Cell((grid1.Rows - 1), 4).Text = precioUnDetalle;
                                            // Example: PRECIO_UNIT_DETALLE 11.00 × entry 5 gives
                                            // 55.00.
                                            grid1.Cell((grid1.Rows - 1), 5).Text = (Convert.ToDouble(precioUnDetalle) * Convert.ToDouble(texto)).ToString("##,##0.00");
                                        }
                                        else
                                        {
                                            // Column 4 shows the spread price rounded to two
                                            // decimals, while the amount below multiplies the
                                            // unrounded quotient. With 100.00 over 3, column 4
                                            // shows 33.33 and 3 units cost 100.00, not 99.99.
                                            grid1.Cell((grid1.Rows - 1), 4).Text = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                            grid1.Cell((grid1.Rows - 1), 5).Text = ((Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)) * Convert.ToDouble(texto)).ToString("##,##0.00");
                                        }
                                    }
                                    else
                                    {
                                        // With the option off, units always use
                                        // PRECIO_UNIT_DETALLE whatever the quantity.
                                        grid1.Cell((grid1.Rows - 1), 4).Text = precioUnDetalle;
                                        grid1.Cell((grid1.Rows - 1), 5).Text = (Convert.ToDouble(precioUnDetalle) * Convert.ToDouble(texto)).ToString("##,##0.00");

                                    }
                                    // Column 13 gets the NIT, as on the wholesale line.
                                    grid1.Cell((grid1.Rows - 1), 13).Text = ni;
                                    // Columns 14 and 15 get the empty print number and the combo,
                                    // as on the wholesale append without a shortage.
                                    grid1.Cell((grid1.Rows - 1), 14).Text = nroImpresionLocal;
                                    grid1.Cell((grid1.Rows - 1), 15).Text = comboEspecialnivel0;
                                    if (!UsarICE)
                                    {
                                        grid1.Cell((grid1.Rows - 1), 19).Text = "0.00";
                                        grid1.Cell((grid1.Rows - 1), 20).Text = "0.00";
                                    }
                                    else
                                    {
                                        // Unit excise is the per-package rate divided by the
                                        // equivalence. For example, 6 units × 1 × 1.50 / 12 =
                                        // 0.75.
                                        grid1.Cell((grid1.Rows - 1), 19).Text = (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion) * Convert.ToDouble(ice) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                        // Column 20 keeps the per-package ICE text, not the
                                        // divided per-unit value.
                                        grid1.Cell((grid1.Rows - 1), 20).Text = ice;
                                    }
                                    // The code written here is the same as on the wholesale line;
                                    // the U marker keeps the two rows apart for the search.
                                    grid1.Cell((grid1.Rows - 1), 1).Text = CodigoProducto;
                                    grid1.Range((grid1.Rows - 1), 1, (grid1.Rows - 1), 2).SelectCells();
                                    grid1.Row(grid1.Rows - 1).AutoFit();
                                    // This is the second call in this invocation whenever the
                                    // wholesale line was also written.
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
                                    // A yellow background marks unit lines, as opposed to
                                    // wholesale lines.
                                    grid1.Cell((grid1.Rows - 1), 1).BackColor = Color.Yellow;
                                    grid1.Cell((grid1.Rows - 1), 2).BackColor = Color.Yellow;
                                    grid1.Cell((grid1.Rows - 1), 3).BackColor = Color.Yellow;
                                    grid1.Cell((grid1.Rows - 1), 4).BackColor = Color.Yellow;
                                    grid1.Cell((grid1.Rows - 1), 5).BackColor = Color.Yellow;
                                    // U is the marker the unit search looks for on later calls.
                                    grid1.Cell((grid1.Rows - 1), 17).Text = "U";
                                    // Column 18 of a unit line gets valorEquivalenciaDetalle1, a
                                    // form field, rather than the equivalence read from this
                                    // product's query.
                                    grid1.Cell((grid1.Rows - 1), 18).Text = valorEquivalenciaDetalle1;
                                }
                                else
                                {
                                    // Unit-pass merge. Like the wholesale merge, the amount and
                                    // the threshold below use cantidad (the entered quantity,
                                    // without the CANT_PROMOCION factor), not total.
                                    cantidad = (TipoDouble(grid1.Cell(existeCodigo, 2).Text) / Convert.ToDouble(multiplicacion)) + Convert.ToDouble(texto);
                                    cantidad = (Convert.ToDouble(cantidad));
                                    // Example: column 2 at 6.00, CANT_PROMOCION 1 and a new entry
                                    // of 6 give cantidad 12 and total 12.00.
                                    total = (TipoDouble(grid1.Cell(existeCodigo, 2).Text) + (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion)));
                                    // Column 2 gets total before the price band is chosen; the
                                    // band itself uses cantidad.
                                    grid1.Cell(existeCodigo, 2).Text = total.ToString("##,##0.00");
                                    if (PrecioMayoristaCantidadMayor)
                                    {
                                        // The merged entered quantity decides the price band. With precio
                                        // 120.00 and equivalencia 12, existing 6 plus new 6 gives
                                        // 12, which is not below 12, so each unit costs 120.00 /
                                        // 12 = 10.00 and the amount is 120.00. A quantity of 11 stays
                                        // on PRECIO_UNIT_DETALLE.
                                        if (Convert.ToDouble(cantidad) < Convert.ToDouble(equivalencia))
                                            importe = TipoDouble(precioUnDetalle) * cantidad;
                                        else
                                        {
                                            // The spread price is computed from the rounded PRECIO
                                            // text, once here for the amount and again for column
                                            // 4.
                                            importe = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)) * cantidad;
                                            // Column 4 is rewritten only when the spread wholesale
                                            // price applies. Below the threshold it keeps whatever
                                            // price it already showed.
                                            grid1.Cell((existeCodigo), 4).Text = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                        }
                                    }
                                    else
                                    {
                                        // With the option off, the whole merged quantity is
                                        // charged at PRECIO_UNIT_DETALLE. For example, 12 × 11.00
                                        // = 132.00.
                                        importe = TipoDouble(precioUnDetalle) * cantidad;
                                    }
                                    // The amount replaces column 5 outright, recomputed from the
                                    // merged quantity.
                                    grid1.Cell((existeCodigo), 5).Text = importe.ToString("##,##0.00");
                                    grid1.Cell((existeCodigo), 13).Text = ni;
                                    if (!UsarICE)
                                    {
                                        grid1.Cell((grid1.Rows - 1), 19).Text = "0.00";
                                        grid1.Cell((grid1.Rows - 1), 20).Text = "0.00";
                                    }
                                    else
                                    {
                                        // The merged unit excise is based on the merged total. For
                                        // example, 12 × 1.50 / 12 = 1.50.
                                        grid1.Cell((existeCodigo), 19).Text = (Convert.ToDouble(total) * Convert.ToDouble(ice) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                        // Column 20 again keeps the undivided ICE text.
                                        grid1.Cell((existeCodigo), 20).Text = ice;
                                    }
                                    // The unit description is rebuilt from this call's query.
                                    grid1.Cell((existeCodigo), 3).Text = unidad_contenido_detalle + "-" + articulo;
                                    grid1.Range(existeCodigo, 1, existeCodigo, 2).SelectCells();
                                    ActualizaBotonExtras();
                                    grid1.Cell((existeCodigo), 3).WrapText = true;
                                    grid1.Row(existeCodigo).AutoFit();

                                    if (LocalLLevar)
                                    {
                                        grid1.Cell((existeCodigo), 1).ForeColor = Color.DodgerBlue;
                                        grid1.Cell((existeCodigo), 2).ForeColor = Color.DodgerBlue;
                                        grid1.Cell((existeCodigo), 3).ForeColor = Color.DodgerBlue;
                                        grid1.Cell((existeCodigo), 4).ForeColor = Color.DodgerBlue;
                                        grid1.Cell((existeCodigo), 5).ForeColor = Color.DodgerBlue;
                                        grid1.Cell((existeCodigo), 11).Text = "L";
                                    }
                                    else
                                    {
                                        grid1.Cell((existeCodigo), 1).ForeColor = Color.Red;
                                        grid1.Cell((existeCodigo), 2).ForeColor = Color.Red;
                                        grid1.Cell((existeCodigo), 3).ForeColor = Color.Red;
                                        grid1.Cell((existeCodigo), 4).ForeColor = Color.Red;
                                        grid1.Cell((existeCodigo), 5).ForeColor = Color.Red;
                                        grid1.Cell((existeCodigo), 11).Text = "P";
                                    }
                                    grid1.Cell((existeCodigo), 17).Text = "U";
                                    // As on append, the merged unit row gets
                                    // valorEquivalenciaDetalle1 in column 18.
                                    grid1.Cell((existeCodigo), 18).Text = valorEquivalenciaDetalle1;
                                    // The yellow background is reapplied on merge, so the row
                                    // stays marked as a unit line.
                                    grid1.Cell((existeCodigo), 1).BackColor = Color.Yellow;
                                    grid1.Cell((existeCodigo), 2).BackColor = Color.Yellow;
                                    grid1.Cell((existeCodigo), 3).BackColor = Color.Yellow;
                                    grid1.Cell((existeCodigo), 4).BackColor = Color.Yellow;
                                    grid1.Cell((existeCodigo), 5).BackColor = Color.Yellow;
                                }
                            }
                            else
                            {
                                // Same missing-ingredient handling as the wholesale pass. This
                                // list overwrites InsumosFaltantes from index 1 again.
                                DataTable tab_existelistadoFaltantes = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                                string mensaje = "";
                                // Example: one missing ingredient overwrites index 1 and sets the
                                // counter to 1, even if the wholesale pass had left it at 3.
                                // Indexes 2 and 3 keep the older names.
                                for (int i = 1; i <= tab_existelistadoFaltantes.Rows.Count; i++)
                                {
                                    mensaje = mensaje + "- " +tab_existelistadoFaltantes.Rows[i - 1][2].ToString() + "\n";
                                    InsumosFaltantes[i] = tab_existelistadoFaltantes.Rows[i - 1][2].ToString();
                                    ContadorInsumosFaltantes = i;
                                }

                                if (tab_existelistadoFaltantes.Rows.Count>0)
                                {
                                    bool ValidaInsumos = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                                    // When the setting is off, the list is kept in
                                    // InsumosFaltantes but not shown.
                                    if (ValidaInsumos)
                                    {
                                        MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + mensaje);
                                    }
                                }
                                else
                                {
                                    // Without a recipe the method returns here, after the
                                    // wholesale line may already have been written and stock
                                    // deducted. Totals are then not recalculated in this call.
                                    MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                                    return;
                                }


                                // This defaults to Yes, as in the wholesale pass, so the unit line
                                // continues whenever no prompt is shown.
                                DialogResult dlgRes = DialogResult.Yes;
                                // The setting is read again for the same reason as in the
                                // wholesale pass: the earlier local is scoped to the shortage
                                // block.
                                bool ValidaInsumosConsiderar = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                                if (ValidaInsumosConsiderar)
                                {
                                    // A cashier selling delivery skips the prompt here too and
                                    // keeps the Yes default.
                                    if (!CajeroVendeDelivery)
                                        dlgRes = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", Funciones.BotonesG);
                                }

                                // Accepting continues with the deduction and the unit line.
                                // Refusing skips only the unit line.
                                if (dlgRes == DialogResult.Yes)
                                {
                                    // This is set before the deduction, so it stays true even if
                                    // the deduction below fails and the method returns.
                                    ExisteInsumosFaltantes = true;
                                    DataTable tab_existelistadoSinCondicion = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                                    // Example: unit entry 2 with CANT_PROMOCION 1 deducts 2,
                                    // although ingredients were reported short.
                                    bool DisminuirStock = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion), CodigoProducto);
                                    if (!DisminuirStock)
                                    {
                                        return;
                                    }

                                    // Same unit-row handling as the path without a shortage,
                                    // except that columns 14 and 15 are not written here.
                                    if (existeCodigo == 0)
                                    {
                                        // The unit row is appended here, and Rows - 1 addresses it
                                        // from this point on.
                                        grid1.Rows += 1;
                                        grid1.Cell((grid1.Rows - 1), 10).Text = nombreArticulo;
                                        grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                                        grid1.Cell((grid1.Rows - 1), 2).Text = (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion)).ToString("##,##0.00");
                                        grid1.Cell((grid1.Rows - 1), 3).Text = unidad_contenido_detalle + "-" + articulo;
                                        // The same threshold rule applies as on the unit append
                                        // without a shortage.
                                        if (PrecioMayoristaCantidadMayor)
                                        {
                                            if (Convert.ToDouble(texto) < Convert.ToDouble(equivalencia))
                                            {
                                                grid1.Cell((grid1.Rows - 1), 4).Text = precioUnDetalle;
                                                grid1.Cell((grid1.Rows - 1), 5).Text = (Convert.ToDouble(precioUnDetalle) * Convert.ToDouble(texto)).ToString("##,##0.00");
                                            }
                                            else
                                            {
                                                // Example: precio 60.00 with equivalencia 6 and
                                                // entry 6 gives 10.00 in column 4 and 60.00 in
                                                // column 5.
                                                grid1.Cell((grid1.Rows - 1), 4).Text = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                                grid1.Cell((grid1.Rows - 1), 5).Text = ((Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)) * Convert.ToDouble(texto)).ToString("##,##0.00");
                                            }
                                        }
                                        else
                                        {
                                            grid1.Cell((grid1.Rows - 1), 4).Text = precioUnDetalle;
                                            grid1.Cell((grid1.Rows - 1), 5).Text = (Convert.ToDouble(precioUnDetalle) * Convert.ToDouble(texto)).ToString("##,##0.00");

                                        }
                                        // Column 13 gets the NIT, as on every new unit row.
                                        grid1.Cell((grid1.Rows - 1), 13).Text = ni;

                                        if (!UsarICE)
                                        {
                                            grid1.Cell((grid1.Rows - 1), 19).Text = "0.00";
                                            grid1.Cell((grid1.Rows - 1), 20).Text = "0.00";
                                        }
                                        else
                                        {
                                            // Example: 6 units, CANT_PROMOCION 1, ICE 2.40 and
                                            // equivalence 12 give 1.20.
                                            grid1.Cell((grid1.Rows - 1), 19).Text = (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion) * Convert.ToDouble(ice) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                            grid1.Cell((grid1.Rows - 1), 20).Text = ice;
                                        }

                                        grid1.Cell((grid1.Rows - 1), 1).Text = CodigoProducto;
                                        grid1.Range((grid1.Rows - 1), 1, (grid1.Rows - 1), 2).SelectCells();
                                        grid1.Row(grid1.Rows - 1).AutoFit();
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
                                        // U and valorEquivalenciaDetalle1 close the row, as on the
                                        // other unit appends.
                                        grid1.Cell((grid1.Rows - 1), 17).Text = "U";
                                        grid1.Cell((grid1.Rows - 1), 18).Text = valorEquivalenciaDetalle1;
                                        // Yellow marks this as a unit line even though it was
                                        // added despite a shortage.
                                        grid1.Cell((grid1.Rows - 1), 1).BackColor = Color.Yellow;
                                        grid1.Cell((grid1.Rows - 1), 2).BackColor = Color.Yellow;
                                        grid1.Cell((grid1.Rows - 1), 3).BackColor = Color.Yellow;
                                        grid1.Cell((grid1.Rows - 1), 4).BackColor = Color.Yellow;
                                        grid1.Cell((grid1.Rows - 1), 5).BackColor = Color.Yellow;
                                    }
                                    else
                                    {
                                        // Same unit merge: the amount and threshold use the merged
                                        // entered quantity.
                                        cantidad = (TipoDouble(grid1.Cell(existeCodigo, 2).Text) / Convert.ToDouble(multiplicacion)) + Convert.ToDouble(texto);
                                        cantidad = (Convert.ToDouble(cantidad));
                                        // Example: column 2 at 3.00, CANT_PROMOCION 1 and a new
                                        // entry of 9 give cantidad 12 and total 12.00.
                                        total = (TipoDouble(grid1.Cell(existeCodigo, 2).Text) + (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion)));
                                        grid1.Cell(existeCodigo, 2).Text = total.ToString("##,##0.00");
                                        if (PrecioMayoristaCantidadMayor)
                                        {
                                            // With equivalencia 12, the merged 12 from the example
                                            // reaches the threshold, so the spread price applies.
                                            if (Convert.ToDouble(cantidad) < Convert.ToDouble(equivalencia))
                                                importe = TipoDouble(precioUnDetalle) * cantidad;
                                            else
                                            {
                                                // Example: precio 120.00, equivalencia 12 and
                                                // cantidad 15 give 10.00 × 15 = 150.00.
                                                importe = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)) * cantidad;
                                                // Column 4 changes only in this branch, as in the
                                                // other unit merges.
                                                grid1.Cell((existeCodigo), 4).Text = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                            }
                                        }
                                        else
                                        {
                                            // With the option off, column 4 is not touched on
                                            // merge.
                                            importe = TipoDouble(precioUnDetalle) * cantidad;
                                        }
                                        grid1.Cell((existeCodigo), 5).Text = importe.ToString("##,##0.00");
                                        grid1.Cell((existeCodigo), 13).Text = ni;
                                        if (!UsarICE)
                                        {
                                            grid1.Cell((grid1.Rows - 1), 19).Text = "0.00";
                                            grid1.Cell((grid1.Rows - 1), 20).Text = "0.00";
                                        }
                                        else
                                        {
                                            // Example: total 24.00, ICE 1.50 and equivalence 12
                                            // give 3.00.
                                            grid1.Cell((existeCodigo), 19).Text = (Convert.ToDouble(total) * Convert.ToDouble(ice) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                            grid1.Cell((existeCodigo), 20).Text = ice;
                                        }
                                        // The unit description is rebuilt from this call's query.
                                        grid1.Cell((existeCodigo), 3).Text = unidad_contenido_detalle + "-" + articulo;
                                        grid1.Range(existeCodigo, 1, existeCodigo, 2).SelectCells();
                                        ActualizaBotonExtras();
                                        grid1.Cell((existeCodigo), 3).WrapText = true;
                                        grid1.Row(existeCodigo).AutoFit();

                                        if (LocalLLevar)
                                        {
                                            grid1.Cell((existeCodigo), 1).ForeColor = Color.DodgerBlue;
                                            grid1.Cell((existeCodigo), 2).ForeColor = Color.DodgerBlue;
                                            grid1.Cell((existeCodigo), 3).ForeColor = Color.DodgerBlue;
                                            grid1.Cell((existeCodigo), 4).ForeColor = Color.DodgerBlue;
                                            grid1.Cell((existeCodigo), 5).ForeColor = Color.DodgerBlue;
                                            grid1.Cell((existeCodigo), 11).Text = "L";
                                        }
                                        else
                                        {
                                            grid1.Cell((existeCodigo), 1).ForeColor = Color.Red;
                                            grid1.Cell((existeCodigo), 2).ForeColor = Color.Red;
                                            grid1.Cell((existeCodigo), 3).ForeColor = Color.Red;
                                            grid1.Cell((existeCodigo), 4).ForeColor = Color.Red;
                                            grid1.Cell((existeCodigo), 5).ForeColor = Color.Red;
                                            grid1.Cell((existeCodigo), 11).Text = "P";
                                        }
                                        // The marker, equivalence field and yellow background are
                                        // rewritten on this merge as well.
                                        grid1.Cell((existeCodigo), 17).Text = "U";
                                        grid1.Cell((existeCodigo), 18).Text = valorEquivalenciaDetalle1;
                                        grid1.Cell((existeCodigo), 1).BackColor = Color.Yellow;
                                        grid1.Cell((existeCodigo), 2).BackColor = Color.Yellow;
                                        grid1.Cell((existeCodigo), 3).BackColor = Color.Yellow;
                                        grid1.Cell((existeCodigo), 4).BackColor = Color.Yellow;
                                        grid1.Cell((existeCodigo), 5).BackColor = Color.Yellow;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With recipes off, the unit line is added or merged with no stock
                            // change.
                            if (existeCodigo == 0)
                            {
                                // With recipes off, the unit row is appended straight after the
                                // search.
                                grid1.Rows += 1;
                                grid1.Cell((grid1.Rows - 1), 10).Text = nombreArticulo;
                                grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                                // Example: unit entry 3 with CANT_PROMOCION 2 stores 6.00.
                                grid1.Cell((grid1.Rows - 1), 2).Text = (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion)).ToString("##,##0.00");
                                // The unit description comes from UNIDAD_DETALLE, as on the recipe
                                // paths.
                                grid1.Cell((grid1.Rows - 1), 3).Text = unidad_contenido_detalle + "-" + articulo;
                                if (PrecioMayoristaCantidadMayor)
                                {
                                    // Continuing, with equivalencia 12 the entry 3 stays below the
                                    // threshold, so PRECIO_UNIT_DETALLE is used.
                                    if (Convert.ToDouble(texto) < Convert.ToDouble(equivalencia))
                                    {
                                        grid1.Cell((grid1.Rows - 1), 4).Text = precioUnDetalle;
                                        // At PRECIO_UNIT_DETALLE 4.00 the amount is 4.00 × 3 =
                                        // 12.00, with CANT_PROMOCION left out.
                                        grid1.Cell((grid1.Rows - 1), 5).Text = (Convert.ToDouble(precioUnDetalle) * Convert.ToDouble(texto)).ToString("##,##0.00");
                                    }
                                    else
                                    {
                                        // Example: precio 48.00, equivalencia 12 and entry 12 give
                                        // 4.00 in column 4 and 48.00 in column 5.
                                        grid1.Cell((grid1.Rows - 1), 4).Text = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                        grid1.Cell((grid1.Rows - 1), 5).Text = ((Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)) * Convert.ToDouble(texto)).ToString("##,##0.00");
                                    }
                                }
                                else
                                {
                                    // With the option off, the threshold is not checked at all.
                                    grid1.Cell((grid1.Rows - 1), 4).Text = precioUnDetalle;
                                    grid1.Cell((grid1.Rows - 1), 5).Text = (Convert.ToDouble(precioUnDetalle) * Convert.ToDouble(texto)).ToString("##,##0.00");

                                }
                                grid1.Cell((grid1.Rows - 1), 13).Text = ni;

                                // Columns 14 and 15 are written on this path, as on the unit
                                // append with recipes and no shortage.
                                grid1.Cell((grid1.Rows - 1), 14).Text = nroImpresionLocal;
                                grid1.Cell((grid1.Rows - 1), 15).Text = comboEspecialnivel0;
                                if (!UsarICE)
                                {
                                    grid1.Cell((grid1.Rows - 1), 19).Text = "0.00";
                                    grid1.Cell((grid1.Rows - 1), 20).Text = "0.00";
                                }
                                else
                                {
                                    // Continuing the entry 3 example, CANT_PROMOCION 2, ICE 1.20
                                    // and equivalencia 12 give 0.60.
                                    grid1.Cell((grid1.Rows - 1), 19).Text = (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion) * Convert.ToDouble(ice) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                    grid1.Cell((grid1.Rows - 1), 20).Text = ice;
                                }
                                grid1.Cell((grid1.Rows - 1), 1).Text = CodigoProducto;
                                grid1.Range((grid1.Rows - 1), 1, (grid1.Rows - 1), 2).SelectCells();
                                grid1.Row(grid1.Rows - 1).AutoFit();
                                // This runs for the unit row, after any run for the wholesale row.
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
                                grid1.Cell((grid1.Rows - 1), 17).Text = "U";
                                // valorEquivalenciaDetalle1 goes to column 18, as on every unit
                                // row.
                                grid1.Cell((grid1.Rows - 1), 18).Text = valorEquivalenciaDetalle1;
                                grid1.Cell((grid1.Rows - 1), 1).BackColor = Color.Yellow;
                                grid1.Cell((grid1.Rows - 1), 2).BackColor = Color.Yellow;
                                grid1.Cell((grid1.Rows - 1), 3).BackColor = Color.Yellow;
                                grid1.Cell((grid1.Rows - 1), 4).BackColor = Color.Yellow;
                                grid1.Cell((grid1.Rows - 1), 5).BackColor = Color.Yellow;
                            }
                            else
                            {
                                // Same unit merge as above, with the threshold checked against
                                // cantidad1.
                                double cantidad1 = (TipoDouble(grid1.Cell(existeCodigo, 2).Text) / Convert.ToDouble(multiplicacion)) + Convert.ToDouble(texto);
                                cantidad1 = (Convert.ToDouble(cantidad1));
                                // Example: column 2 at 6.00, CANT_PROMOCION 2 and a new entry of 1
                                // give cantidad1 4 and total1 8.00.
                                double total1 = (TipoDouble(grid1.Cell(existeCodigo, 2).Text) + (Convert.ToDouble(texto) * Convert.ToDouble(multiplicacion)));
                                // Column 2 gets total1 before the price band is chosen.
                                grid1.Cell(existeCodigo, 2).Text = total1.ToString("##,##0.00");
                                if (PrecioMayoristaCantidadMayor)
                                {
                                    // Continuing, cantidad1 4 with equivalencia 12 stays on
                                    // PRECIO_UNIT_DETALLE, and column 4 is left as it was.
                                    if (Convert.ToDouble(cantidad1) < Convert.ToDouble(equivalencia))
                                        importe = TipoDouble(precioUnDetalle) * cantidad1;
                                    else
                                    {
                                        // Example: precio 48.00, equivalencia 12 and cantidad1 12
                                        // give 4.00 × 12 = 48.00.
                                        importe = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)) * cantidad1;
                                        grid1.Cell((existeCodigo), 4).Text = (Convert.ToDouble(precio) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                    }
                                }
                                else
                                {
                                    // With the option off, the merged quantity is charged at
                                    // PRECIO_UNIT_DETALLE with no threshold.
                                    importe = TipoDouble(precioUnDetalle) * cantidad1;
                                }
                                // The amount replaces column 5 outright.
                                grid1.Cell((existeCodigo), 5).Text = importe.ToString("##,##0.00");
                                grid1.Cell((existeCodigo), 13).Text = ni;
                                if (!UsarICE)
                                {
                                    grid1.Cell((grid1.Rows - 1), 19).Text = "0.00";
                                    grid1.Cell((grid1.Rows - 1), 20).Text = "0.00";
                                }
                                else
                                {
                                    // Continuing the first example, total1 8.00 × ICE 1.20 / 12
                                    // gives 0.80.
                                    grid1.Cell((existeCodigo), 19).Text = (Convert.ToDouble(total1) * Convert.ToDouble(ice) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                    grid1.Cell((existeCodigo), 20).Text = ice;
                                }
                                // The unit description is rebuilt from this call's query.
                                grid1.Cell((existeCodigo), 3).Text = unidad_contenido_detalle + "-" + articulo;
                                grid1.Range(existeCodigo, 1, existeCodigo, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell((existeCodigo), 3).WrapText = true;
                                grid1.Row(existeCodigo).AutoFit();

                                if (LocalLLevar)
                                {
                                    grid1.Cell((existeCodigo), 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((existeCodigo), 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((existeCodigo), 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((existeCodigo), 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((existeCodigo), 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell((existeCodigo), 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell((existeCodigo), 1).ForeColor = Color.Red;
                                    grid1.Cell((existeCodigo), 2).ForeColor = Color.Red;
                                    grid1.Cell((existeCodigo), 3).ForeColor = Color.Red;
                                    grid1.Cell((existeCodigo), 4).ForeColor = Color.Red;
                                    grid1.Cell((existeCodigo), 5).ForeColor = Color.Red;
                                    grid1.Cell((existeCodigo), 11).Text = "P";
                                }
                                // The unit merge closes with the marker, equivalence field and
                                // yellow background, as the appends do.
                                grid1.Cell((existeCodigo), 17).Text = "U";
                                grid1.Cell((existeCodigo), 18).Text = valorEquivalenciaDetalle1;
                                grid1.Cell((existeCodigo), 1).BackColor = Color.Yellow;
                                grid1.Cell((existeCodigo), 2).BackColor = Color.Yellow;
                                grid1.Cell((existeCodigo), 3).BackColor = Color.Yellow;
                                grid1.Cell((existeCodigo), 4).BackColor = Color.Yellow;
                                grid1.Cell((existeCodigo), 5).BackColor = Color.Yellow;

                            }
                        }

                        // Totals are recalculated once, after both passes, so Bs reflects both
                        // lines.
                        RecalculoTotalesFacturacion();
                        // Both conditions are evaluated (non-short-circuit &). The total turns red
                        // only when a voucher is active and the bill exceeds it. For example, a
                        // 100.00 voucher with Bs at 120.50 shows red.
                        if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR & ValesQR.ValorValeQR != 0)
                        {
                            // Bs, Literal, label1 and label2 change colour as one group in both
                            // branches.
                            Bs.ForeColor = Color.Red;
                            Literal.ForeColor = Color.Red;
                            label1.ForeColor = Color.Red;
                            label2.ForeColor = Color.Red;
                        }
                        else
                        {
                            // WhiteSmoke restores the group whenever the test fails. With no
                            // voucher (0) the second condition is false, so the colour is
                            // WhiteSmoke whatever the total.
                            Bs.ForeColor = Color.WhiteSmoke;
                            Literal.ForeColor = Color.WhiteSmoke;
                            label1.ForeColor = Color.WhiteSmoke;
                            label2.ForeColor = Color.WhiteSmoke;
                        }
                    }
                    // These run after every path that reaches the end, including a product that
                    // was not found. They do not run after any of the early returns above.
                    HabilitacionFacturacion();
                    // Neither call is passed CodigoProducto or the quantities, so anything they
                    // use must already be on the form at this point.
                    InsertaProductosAcumulados();
                }
    }
}
