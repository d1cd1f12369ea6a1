/*
 * Adds one product to the sale grid dgwProductos as a wholesale line marked "M", a unit line
 * marked "U", or both, then recomputes the sale total, the ICE total, the amount in words and any
 * voucher or institutional credit balance. Control passes through an ownership check and a
 * voucher-company check, then a price query chosen by sale type. The validaProductoGrilla flags
 * pick which block runs, and BuscaRepetidos chooses between writing a new line and adding onto an
 * existing one. With Principal.WL_RECETA set, each block first checks the recipe inputs against
 * stock. The balance step reads the Bs.Text total computed just before it, so that order must
 * stay.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Data;
using DataAccessLayer.Pocos;

namespace VelleLio
{
    public partial class FacturacionBarras : Form
    {
        /// <summary>
        /// Handles a single scan or pick. It returns early without touching the grid in four cases:
        /// ValidaProductoSin fails, the product belongs to a third party, a voucher sale mixes
        /// companies, or validaProductoGrilla reports that the product must not be inserted. Those
        /// early returns also skip the totals, the balances, HabilitacionFacturacion and the focus
        /// move at the end. When the price query returns no row, the grid is left alone, but the
        /// discount, credit and enabling steps at the end still run on the Bs.Text that was already
        /// shown.
        /// </summary>
        public void ArmaGrillaVentaPreciosDetalle(string CodigoProducto, string CodigoBarra)
        {
            // A false result ends the call without any message from this method. Nothing in the
            // grid or the totals has changed at this point.
            if (!ValidaProductoSin(CodigoProducto)) return;


            // Products for which validaProductoTerceros returns false are refused for every sale
            // type, before any voucher or price logic runs.
            if (!IFacturacion.validaProductoTerceros(CodigoProducto))
            {

                MessageBox.Show(
                   "El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise",
                  "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }

            // Voucher sales (a non-zero ValesQR.ValorValeQR) must not mix companies. When the grid
            // holds any row, the product's company from CheckNombreEmrpesa is compared with
            // empresaPrin. Otherwise the company is stored in the empresa field and no comparison
            // is made. The comparison target is empresaPrin, not the empresa value written here.
            if (ValesQR.ValorValeQR != 0)
            {
                if (dgwProductos.Rows.Count > 0)
                {
                    // swEmpresas is only raised in this method and is never lowered on a match, so
                    // a value that is already true when the method starts also triggers the
                    // warning below. It is lowered right after that warning, so one rejected
                    // product does not block the next scan.
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresaPrin)
                        swEmpresas = true;
                }
                else
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);

                if (swEmpresas)
                {
                    MessageBox.Show(
                   "El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise",
                  "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        swEmpresas = false;
                        return;
                }
            }

            // Picks the price query. The branches are tried in order, so a voucher sale wins over
            // an institutional sale, which wins over the all-wholesale mode. All three third-price
            // branches need HabilitaTercerPrecio and a wcoi equal to one of the ten listed values;
            // every other case falls through to Menu3.ConsultaProductos. For example, with
            // HabilitaTercerPrecio set, wcoi in the list, a positive voucher value and an
            // institutional sale at once, the client key comes from CodigoClienteVale, not from
            // the employee.
            DataTable dt = new DataTable();
            // The client key is the first four characters of the client code. String.Substring(0,
            // 4) throws ArgumentOutOfRangeException when the code is shorter than that, so
            // CodigoClienteVale, and CodClienteEmp in the next branch, must have at least four
            // characters. The all-wholesale branch passes an empty key instead.
            if (HabilitaTercerPrecio && ValesQR.ValorValeQR > 0 && (wcoi == 221 || wcoi == 232 || wcoi == 249 || wcoi == 250 || wcoi == 251 || wcoi == 252 || wcoi == 253 || wcoi == 254 || wcoi == 255 || wcoi == 256))
                dt = Menu3.ConsultaProductos3erPrecio(CodigoProducto, CodigoClienteVale.Substring(0, 4));
            //Vale Valor 
            else if (HabilitaTercerPrecio && esVentaInstitucional && lblSaldoDisponible.Visible && (wcoi == 221 || wcoi == 232 || wcoi == 249 || wcoi == 250 || wcoi == 251 || wcoi == 252 || wcoi == 253 || wcoi == 254 || wcoi == 255 || wcoi == 256))
                dt = Menu3.ConsultaProductos3erPrecio(CodigoProducto, empleadoInsEncontrado.CodClienteEmp.Substring(0, 4));
            //CreditoLocal      
            else if (HabilitaTercerPrecio && AllProdPrecioMayorista && (wcoi == 221 || wcoi == 232 || wcoi == 249 || wcoi == 250 || wcoi == 251 || wcoi == 252 || wcoi == 253 || wcoi == 254 || wcoi == 255 || wcoi == 256))
                dt = Menu3.ConsultaProductos3erPrecio(CodigoProducto, "");
            //Personal prensa
            else
                dt = Menu3.ConsultaProductos(CodigoProducto);


            // Only a non-empty result builds lines and refreshes Bs, Ice and Literal. With zero
            // rows the method jumps to the discount and credit section, which then works from
            // whatever total Bs.Text already showed.
            if (dt.Rows.Count > 0)
            {

                // Only the first row of the query is read. Its NIT is copied onto every line this
                // call writes or updates, including existing lines that are added onto.
                string nitClient = dt.Rows[0]["NIT"].ToString();
                string prod, productoSinEsp;
                prod = dt.Rows[0]["ARTICULO"].ToString();
                productoSinEsp = prod;
                // UNIDAD is prefixed to the product name in Descripcion for wholesale lines, and
                // UNIDAD_DETALLE for unit lines.
                string unidad = dt.Rows[0]["UNIDAD"].ToString();
                string unidadDet = dt.Rows[0]["UNIDAD_DETALLE"].ToString();
                string precio = Convert.ToDouble(dt.Rows[0]["PRECIO"]).ToString("##,##0.00");
                string precioDet = Convert.ToDouble(dt.Rows[0]["PRECIO_DETALLE"]).ToString("##,##0.00");
                // ICE is kept exactly as the database text, without rounding. It is multiplied
                // into Montoice and also copied unchanged into Iceproductoequival.
                string ice = dt.Rows[0]["ICE"].ToString();
                // PRECIO_UNIT_DETALLE is the per-unit price for unit lines below the wholesale
                // threshold. It is used for every unit line when PrecioMayoristaCantidadMayor is
                // off.
                string precioUnitDet = Convert.ToDouble(dt.Rows[0]["PRECIO_UNIT_DETALLE"]).ToString("##,##0.00");
                // Both equivalence values come from the same EQUIVALENCIA_DETALLE column.
                // equivalenciaProducto serves as the wholesale-to-unit threshold and price divisor,
                // and is forced to "1" when it is zero; equivalenciaDetalle is stored on wholesale
                // lines and is the tax divisor of unit lines.
                string equivalenciaProducto = dt.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();
                string equivalenciaDetalle = dt.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();
                if (Convert.ToDouble(equivalenciaProducto) == 0) equivalenciaProducto = "1";
                // CANT_PROMOCION scales the typed quantity in the Cant cell but not in a new
                // line's Debe. With a typed quantity of 2, CANT_PROMOCION 3 and a price of 10.00,
                // a new wholesale line shows Cant 6.00 and Debe 20.00. When an existing wholesale
                // line is updated, Cant is divided by this value to get back the typed quantity.
                string cantPromocion = dt.Rows[0]["CANT_PROMOCION"].ToString();
                string locallevar = "";
                // The L or P marker goes to BuscaRepetidos as part of the match key, so the same
                // product scanned with LocalLLevar on and off becomes two separate lines. The same
                // flag decides the DodgerBlue or Red text and the Locallevar cell on each line.
                if (LocalLLevar)
                {
                    locallevar = "L";
                }
                else
                {
                    locallevar = "P";
                }

                // The combo number is always empty in this method. Lines created here carry an
                // empty Nrocomboespecial, and BuscaRepetidos receives that empty value together
                // with comboEspecialnivel0.
                string nroComboEspecial = "";

                //Solo si este producto existe en la base de datos ya continua sino abandona el metodo local
                validaProductoGrilla(CodigoProducto);
                // ExisteProdNoInsertar, Existeninguno, ExisteProdMay and ExisteProdUni are all
                // read right after validaProductoGrilla runs with this product code. Returning
                // here leaves the grid untouched and also skips the totals, the voucher and credit
                // balances, HabilitacionFacturacion and the focus move at the end.
                if (ExisteProdNoInsertar)
                {
                    return;
                }

                //Si no esta ninguno elegido colocar mayorista por defecto
                if (Existeninguno || ExisteProdMay)
                {
                    // BuscaRepetidos returns -1 when no matching wholesale line exists and
                    // otherwise a row index. The result is tested in two ways: cantProducto and
                    // the recipe list below treat any value of 0 or less as a new line, while the
                    // grid writes test for exactly -1. A result of 0 therefore counts as new for
                    // the stock check but updates row 0 in the grid.
                    int cantidadM = BuscaRepetidos(CodigoProducto, locallevar, nroComboEspecial, comboEspecialnivel0, "M");
                    string catidadMayorista = txtCantMayorista.Text.Trim();
                    // lblEquiMayor.Text supplies the wholesale-to-unit factor used only for
                    // cantProducto. It is separate from the EQUIVALENCIA_DETALLE value read from
                    // the query. For example, a stored Cant of 2, a typed 3 and a factor of 12
                    // give cantProducto (2 + 3) × 12 = 60.
                    double equivalenciaMayoristaValor = Convert.ToDouble(lblEquiMayor.Text);
                    // verifico si ya existe para solo acumular la cantidad
                    double cantProducto = cantidadM <= 0
                        ? Convert.ToDouble(catidadMayorista)*equivalenciaMayoristaValor : (TipoDouble(dgwProductos.Rows[cantidadM].Cells["Cant"].EditedFormattedValue.ToString()) + Convert.ToDouble(catidadMayorista))*equivalenciaMayoristaValor;

                    // In recipe mode the wholesale line is written only after its inputs pass a
                    // stock check. Without WL_RECETA, the else branch further down writes the line
                    // directly, with no quantity or stock check.
                    if (Principal.WL_RECETA)
                    {

                        // In recipe mode a typed quantity of zero or less skips the whole
                        // wholesale block with no message. The unit block below still runs if its
                        // own flags allow.
                        if (Convert.ToDouble(catidadMayorista) > 0)
                        {
                            // The DTO fields carry other values than their names suggest: PRECIO
                            // carries the quantity, not a price, and ARTICULO carries the "M" or
                            // "U" mode letter. The new product is always the first element. The
                            // grid lines follow it only when the product is not yet in the grid.
                            var listProductoRecetaDto = new List<StockProductoDto>();
                            var stockProductoDto = new StockProductoDto { COD_PRODUCTO = CodigoProducto, PRECIO = Convert.ToDecimal(catidadMayorista), ARTICULO = "M" };
                            listProductoRecetaDto.Add(stockProductoDto);
                            string tmpJsonStockProducto;
                            DataTable necesarios;
                            if (cantidadM <= 0)
                            {
                                // The loop stops two rows short of the end, so the last two grid
                                // rows are never sent. When the product already has a wholesale
                                // line (cantidadM above 0), only the new product goes into the
                                // list. Each Cant cell is parsed with Convert.ToDecimal, so a line
                                // whose Cant is not numeric text throws here.
                                for (var i = 0; i < dgwProductos.Rows.Count - 2; i++)
                                {
                                    var stockProducto = new StockProductoDto
                                    {
                                        COD_PRODUCTO = dgwProductos.Rows[i].Cells["Codigo"].EditedFormattedValue.ToString(),
                                        PRECIO = Convert.ToDecimal(dgwProductos.Rows[i].Cells["Cant"].EditedFormattedValue.ToString()),
                                        ARTICULO = dgwProductos.Rows[i].Cells["Mayorunitario"].EditedFormattedValue.ToString()
                                    };
                                    listProductoRecetaDto.Add(stockProducto);
                                }
                            }

                            // The whole list is serialized to one JSON string. If the needs query
                            // returns nothing, the same string is reused for the shortage query.
                            tmpJsonStockProducto = CommonClass.Json.SerializarJson.Serializar(listProductoRecetaDto);

                            //comprueba si existe los productos necesarios sino se salta esta seccion y se ingresa el producto sin insumos
                            necesarios = Menu3.ObtieneInsumosNecesarios2(tmpJsonStockProducto, CodSuc);
                            // Any row returned by ObtieneInsumosNecesarios2 is taken as enough
                            // stock, and the line is written. An empty result sends the code to
                            // the shortage report in the else branch.
                            if (necesarios.Rows.Count > 0)
                            {
                                // No row is added for a wholesale line. The data goes into the row
                                // at Count - 2, which must already exist, so the grid needs at
                                // least two rows here. The unit block, by contrast, calls Rows.Add
                                // first.
                                int conti = dgwProductos.Rows.Count - 2;

                                // A cantidadM of exactly -1 writes a fresh line. Any other value,
                                // 0 included, is used as the row index of the existing wholesale
                                // line.
                                if (cantidadM == -1)
                                {
                                    dgwProductos.Rows[conti].Cells["Producto"].Value = prod;
                                    // Cant and Debe use different quantities: Cant is the typed
                                    // quantity times CANT_PROMOCION, while Debe is the price times
                                    // the typed quantity alone. Typing 4 with CANT_PROMOCION 2 and
                                    // a price of 15.00 gives Cant 8.00 and Debe 60.00.
                                    dgwProductos.Rows[conti].Cells["Cant"].Value = (Convert.ToDouble(catidadMayorista) * Convert.ToDouble(cantPromocion)).ToString("##,##0.00");
                                    dgwProductos.Rows[conti].Cells["Descripcion"].Value = unidad + "-" + prod;
                                    dgwProductos.Rows[conti].Cells["Preciounit"].Value = precio;
                                    dgwProductos.Rows[conti].Cells["Debe"].Value = (Convert.ToDouble(precio) * Convert.ToDouble(catidadMayorista)).ToString("##,##0.00");
                                    dgwProductos.Rows[conti].Cells["Nit"].Value = nitClient;
                                    dgwProductos.Rows[conti].Cells["Nrocomboespecial"].Value = nroComboEspecial;
                                    dgwProductos.Rows[conti].Cells["Nivelcombo"].Value = comboEspecialnivel0;
                                    // When UsarICE is off, both ICE cells hold zero, so the Ice
                                    // total ignores this line. Otherwise Montoice is quantity ×
                                    // CANT_PROMOCION × ICE, kept to five decimals; 4 × 2 × 0.35
                                    // gives 2.80000.
                                    if (!UsarICE)
                                    {
                                        dgwProductos.Rows[conti].Cells["Montoice"].Value = "0.00";
                                        dgwProductos.Rows[conti].Cells["Iceproductoequival"].Value = "0.00";
                                    }
                                    else
                                    {
                                        dgwProductos.Rows[conti].Cells["Montoice"].Value = (Convert.ToDouble(catidadMayorista) * Convert.ToDouble(cantPromocion) * Convert.ToDouble(ice)).ToString("##,##0.00000");
                                        dgwProductos.Rows[conti].Cells["Iceproductoequival"].Value = ice;
                                    }
                                    dgwProductos.Rows[conti].Cells["Codigobarra"].Value = CodigoBarra;
                                    dgwProductos.Rows[conti].Cells["Codigo"].Value = CodigoProducto;
                                    // ActualizaBotonExtras is called only after Codigobarra and
                                    // Codigo hold the new product's codes.
                                    ActualizaBotonExtras();
                                    // The colour and the Locallevar cell match the locallevar key
                                    // given to BuscaRepetidos: DodgerBlue text with "L" when
                                    // LocalLLevar is set, Red text with "P" otherwise. Only the
                                    // six visible columns are coloured.
                                    if (LocalLLevar)
                                    {
                                        dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[conti].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[conti].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[conti].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[conti].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[conti].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[conti].Cells["Locallevar"].Value = "L";
                                    }
                                    else
                                    {
                                        dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[conti].Cells["Codigo"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[conti].Cells["Cant"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[conti].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[conti].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[conti].Cells["Debe"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[conti].Cells["Locallevar"].Value = "P";
                                    }

                                    // The "M" marker matches the mode letter passed to
                                    // BuscaRepetidos for wholesale lines. It is sent back as
                                    // ARTICULO when this row is later included in a recipe list.
                                    // Equivalenciadetalle receives the raw EQUIVALENCIA_DETALLE
                                    // text, which may be zero.
                                    dgwProductos.Rows[conti].Cells["Mayorunitario"].Value = "M";
                                    dgwProductos.Rows[conti].Cells["Equivalenciadetalle"].Value = equivalenciaDetalle;
                                }
                                else
                                {
                                    // To update an existing wholesale line, cantidadProd divides
                                    // the stored Cant by CANT_PROMOCION to get back the typed
                                    // quantity and adds the new one; Debe is recomputed from it,
                                    // and can becomes the new Cant. With Cant 6.00, CANT_PROMOCION
                                    // 3, a new quantity of 1 and a price of 10.00: cantidadProd =
                                    // 6/3 + 1 = 3 and can = 6 + 1×3 = 9, so Cant becomes 9.00 and
                                    // Debe 30.00.
                                    double cantidad = TipoDouble(dgwProductos.Rows[cantidadM].Cells["Cant"].EditedFormattedValue.ToString());
                                    double cantidadProd = cantidad / Convert.ToDouble(cantPromocion) + Convert.ToDouble(catidadMayorista);

                                    double can = TipoDouble(dgwProductos.Rows[cantidadM].Cells["Cant"].EditedFormattedValue.ToString()) + Convert.ToDouble(catidadMayorista) * Convert.ToDouble(cantPromocion);
                                    dgwProductos.Rows[cantidadM].Cells["Cant"].Value = can.ToString("##,##0.00");
                                    double debe = TipoDouble(precio) * cantidadProd;
                                    dgwProductos.Rows[cantidadM].Cells["Debe"].Value = debe.ToString("##,##0.00");
                                    dgwProductos.Rows[cantidadM].Cells["Nit"].Value = nitClient;
                                    if (!UsarICE)
                                    {
                                        dgwProductos.Rows[cantidadM].Cells["Montoice"].Value = "0.00";
                                        dgwProductos.Rows[cantidadM].Cells["Iceproductoequival"].Value = "0.00";
                                    }
                                    else
                                    {
                                        // Montoice is recomputed from the whole updated Cant
                                        // rather than added to the previous value. With can 9 and
                                        // ICE 0.35 it becomes 3.15000.
                                        dgwProductos.Rows[cantidadM].Cells["Montoice"].Value = (Convert.ToDouble(can) * Convert.ToDouble(ice)).ToString("##,##0.00000");
                                        dgwProductos.Rows[cantidadM].Cells["Iceproductoequival"].Value = ice;
                                    }

                                    // Descripcion is the only descriptive cell refreshed here;
                                    // Preciounit and Codigobarra keep the values the line was
                                    // created with. Debe above uses the current query price, so a
                                    // price change between scans re-prices the whole line while
                                    // the shown Preciounit stays old.
                                    dgwProductos.Rows[cantidadM].Cells["Descripcion"].Value = unidad + "-" + prod;
                                    if (LocalLLevar)
                                    {
                                        dgwProductos.Rows[cantidadM].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[cantidadM].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[cantidadM].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[cantidadM].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[cantidadM].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[cantidadM].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[cantidadM].Cells["Locallevar"].Value = "L";
                                    }
                                    else
                                    {
                                        dgwProductos.Rows[cantidadM].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[cantidadM].Cells["Codigo"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[cantidadM].Cells["Cant"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[cantidadM].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[cantidadM].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[cantidadM].Cells["Debe"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[cantidadM].Cells["Locallevar"].Value = "P";
                                    }

                                    dgwProductos.Rows[cantidadM].Cells["Mayorunitario"].Value = "M";
                                    dgwProductos.Rows[cantidadM].Cells["Equivalenciadetalle"].Value = equivalenciaDetalle;
                                }
                            }
                            else
                            {
                                // This branch runs when the needs query returns nothing. The
                                // shortage query receives the same JSON and branch, and each of
                                // its rows becomes one entry in the message text.
                                DataTable necesarios2 = Menu3.ObtieneInsumosFaltantes2(tmpJsonStockProducto, CodSuc);
                                string listaInsumosFaltantes = "";
                                for (var i = 1; i <= necesarios2.Rows.Count; i++)
                                {
                                    var saldo =
                                        Convert.ToDecimal(necesarios2.Rows[i - 1]["CANTSALDO"].ToString());
                                    // Column 2 holds the text shown for each input, and CANTSALDO
                                    // holds its current balance, formatted to two decimals. The
                                    // message grows by one two-line entry per row.
                                    listaInsumosFaltantes = listaInsumosFaltantes + necesarios2.Rows[i - 1][2] +
                                                            "  \n  SaldoActual: " + saldo.ToString("##,##0.00") + "\n";
                                    // InsumosFaltantes is filled from index 1, not 0, so the array
                                    // needs at least Count + 1 slots, and ContadorInsumosFaltantes
                                    // ends equal to the row count. Entries beyond that count, left
                                    // from an earlier and longer list, are not cleared here.
                                    InsumosFaltantes[i] = necesarios2.Rows[i - 1][2].ToString();
                                    ContadorInsumosFaltantes = i;
                                }
                                if (necesarios2.Rows.Count > 0)
                                {
                                    // The shortage message appears only when
                                    // Principal.WL_SALDOINSUMO is set; without that setting the
                                    // shortage passes silently.
                                    if (Principal.WL_SALDOINSUMO)
                                    {

                                        MessageBox.Show(
                                   "Los siguientes PRODUCTOS no tienen la cantidad suficientes para completar el pedido. Verifique su Saldo.\n\n" + listaInsumosFaltantes + "\n",
                                   "Mensaje Control de Saldos", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                    }
                                        
                                }
                                else
                                {
                                    // When both the needs result and the shortage result are
                                    // empty, this is treated as a missing recipe. The method
                                    // returns, so the unit block, the totals and the balances are
                                    // all skipped for this scan.
                                    MessageBox.Show("La receta para el Producto no existe", @"Atencion!!");
                                    return;
                                }

                                

                                // result never comes from a dialog: it is Yes unless
                                // Principal.WL_SALDOINSUMO is set. With that setting, the short
                                // wholesale line is dropped after the warning and the method moves
                                // on to the unit block. Without it, the line is written despite
                                // the shortage.
                                DialogResult result = DialogResult.Yes;

                                //Si el usuario desea utilizar los productos faltantes en stock
                                if (Principal.WL_SALDOINSUMO)
                                {
                                    result = DialogResult.No;
                                }
                                    

                                if (result == DialogResult.Yes)
                                {
                                    // ExisteInsumosFaltantes is raised here and never lowered in
                                    // this method, so it stays true for later scans too.
                                    ExisteInsumosFaltantes = true;
                                    //Comprobar la cantidad que se puede vender del Producto Ver sin Condicion
                                    DataTable necesariosSinCondicion = Menu3.ObtieneInsumosNecesariosSinCondicion(
                                        cantProducto, CodigoProducto);
                                    //Muestro en la grilla el Insumo faltante
                                    int conti = dgwProductos.Rows.Count - 2;

                                    // This path writes the same cells as the normal new-line
                                    // branch, except Nrocomboespecial and Nivelcombo, so a line
                                    // added despite a shortage keeps whatever those two cells
                                    // already held in row Count - 2.
                                    if (cantidadM == -1)
                                    {
                                        dgwProductos.Rows[conti].Cells["Producto"].Value = prod;
                                        dgwProductos.Rows[conti].Cells["Cant"].Value = (Convert.ToDouble(catidadMayorista) * Convert.ToDouble(cantPromocion)).ToString("##,##0.00"); dgwProductos.Rows[conti].Cells["Descripcion"].Value = unidad + "-" + prod;
                                        dgwProductos.Rows[conti].Cells["Preciounit"].Value = precio;
                                        dgwProductos.Rows[conti].Cells["Debe"].Value = (Convert.ToDouble(precio) * Convert.ToDouble(catidadMayorista)).ToString("##,##0.00");
                                        dgwProductos.Rows[conti].Cells["Nit"].Value = nitClient;
                                        if (!UsarICE)
                                        {
                                            dgwProductos.Rows[conti].Cells["Montoice"].Value = "0.00";
                                            dgwProductos.Rows[conti].Cells["Iceproductoequival"].Value = "0.00";
                                        }
                                        else
                                        {
                                            dgwProductos.Rows[conti].Cells["Montoice"].Value = (Convert.ToDouble(catidadMayorista) * Convert.ToDouble(cantPromocion) * Convert.ToDouble(ice)).ToString("##,##0.00000");
                                            dgwProductos.Rows[conti].Cells["Iceproductoequival"].Value = ice;
                                        }

                                        dgwProductos.Rows[conti].Cells["Codigobarra"].Value = CodigoBarra;
                                        dgwProductos.Rows[conti].Cells["Codigo"].Value = CodigoProducto;
                                        ActualizaBotonExtras();
                                        if (LocalLLevar)
                                        {
                                            dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[conti].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[conti].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[conti].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[conti].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[conti].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[conti].Cells["Locallevar"].Value = "L";
                                        }
                                        else
                                        {
                                            dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[conti].Cells["Codigo"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[conti].Cells["Cant"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[conti].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[conti].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[conti].Cells["Debe"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[conti].Cells["Locallevar"].Value = "P";
                                        }

                                        dgwProductos.Rows[conti].Cells["Mayorunitario"].Value = "M";
                                        dgwProductos.Rows[conti].Cells["Equivalenciadetalle"].Value = equivalenciaDetalle;
                                    }
                                    else
                                    {
                                        // This update matches the stock-available case. A Cant of
                                        // 2.00 with CANT_PROMOCION 1, plus a typed 5 at a price of
                                        // 8.50, gives cantidadProd 7, Cant 7.00 and Debe 59.50.
                                        // This branch also calls ActualizaBotonExtras after the
                                        // description is updated.
                                        double cantidad =
                                            TipoDouble(dgwProductos.Rows[cantidadM].Cells["Cant"].EditedFormattedValue
                                                .ToString());
                                        double cantidadProd = cantidad / Convert.ToDouble(cantPromocion) +
                                                              Convert.ToDouble(catidadMayorista);

                                        double can =
                                            TipoDouble(dgwProductos.Rows[cantidadM].Cells["Cant"].EditedFormattedValue
                                                .ToString()) + Convert.ToDouble(catidadMayorista) * Convert.ToDouble(cantPromocion);
                                        dgwProductos.Rows[cantidadM].Cells["Cant"].Value = can.ToString("##,##0.00");
                                        double debe = TipoDouble(precio) * cantidadProd;
                                        dgwProductos.Rows[cantidadM].Cells["Debe"].Value = debe.ToString("##,##0.00");
                                        dgwProductos.Rows[cantidadM].Cells["Nit"].Value = nitClient;
                                        if (!UsarICE)
                                        {
                                            dgwProductos.Rows[cantidadM].Cells["Montoice"].Value = "0.00";
                                            dgwProductos.Rows[cantidadM].Cells["Iceproductoequival"].Value = "0.00";
                                        }
                                        else
                                        {
                                            dgwProductos.Rows[cantidadM].Cells["Montoice"].Value = (Convert.ToDouble(can) * Convert.ToDouble(ice)).ToString("##,##0.00000");
                                            dgwProductos.Rows[cantidadM].Cells["Iceproductoequival"].Value = ice;
                                        }

                                        dgwProductos.Rows[cantidadM].Cells["Descripcion"].Value = unidad + "-" + prod;
                                        ActualizaBotonExtras();
                                        if (LocalLLevar)
                                        {
                                            dgwProductos.Rows[cantidadM].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[cantidadM].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[cantidadM].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[cantidadM].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[cantidadM].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[cantidadM].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[cantidadM].Cells["Locallevar"].Value = "L";
                                        }
                                        else
                                        {
                                            dgwProductos.Rows[cantidadM].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[cantidadM].Cells["Codigo"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[cantidadM].Cells["Cant"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[cantidadM].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[cantidadM].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[cantidadM].Cells["Debe"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[cantidadM].Cells["Locallevar"].Value = "P";
                                        }

                                        dgwProductos.Rows[cantidadM].Cells["Mayorunitario"].Value = "M";
                                        dgwProductos.Rows[cantidadM].Cells["Equivalenciadetalle"].Value = equivalenciaDetalle; }
                                }
                            }

                        }
                    }

                    else
                    {
                        // Without recipe mode the wholesale line is written with no stock check
                        // and no guard on the typed quantity, so a quantity of zero still creates
                        // or refreshes the line with zero amounts. The target row is again Count -
                        // 2, with no Rows.Add.
                        int conti = dgwProductos.Rows.Count - 2;

                        if (cantidadM == -1)
                        {
                            dgwProductos.Rows[conti].Cells["Producto"].Value = prod;
                            dgwProductos.Rows[conti].Cells["Cant"].Value = (Convert.ToDouble(catidadMayorista) * Convert.ToDouble(cantPromocion)).ToString("##,##0.00");
                            dgwProductos.Rows[conti].Cells["Descripcion"].Value = unidad + "-" + prod;
                            dgwProductos.Rows[conti].Cells["Preciounit"].Value = precio;
                            dgwProductos.Rows[conti].Cells["Debe"].Value = (Convert.ToDouble(precio) * Convert.ToDouble(catidadMayorista)).ToString("##,##0.00");
                            dgwProductos.Rows[conti].Cells["Nit"].Value = nitClient;
                            dgwProductos.Rows[conti].Cells["Nrocomboespecial"].Value = nroComboEspecial;
                            dgwProductos.Rows[conti].Cells["Nivelcombo"].Value = comboEspecialnivel0;
                            if (!UsarICE)
                            {
                                dgwProductos.Rows[conti].Cells["Montoice"].Value = "0.00";
                                dgwProductos.Rows[conti].Cells["Iceproductoequival"].Value = "0.00";
                            }
                            else
                            {
                                // For a new line with ICE on, typing 3 with CANT_PROMOCION 1 and
                                // ICE 0.5 gives Montoice 1.50000, and Iceproductoequival stores
                                // the ICE text unchanged.
                                dgwProductos.Rows[conti].Cells["Montoice"].Value = (Convert.ToDouble(catidadMayorista) * Convert.ToDouble(cantPromocion) * Convert.ToDouble(ice)).ToString("##,##0.00000");
                                dgwProductos.Rows[conti].Cells["Iceproductoequival"].Value = ice;
                            }
                            dgwProductos.Rows[conti].Cells["Codigobarra"].Value = CodigoBarra;
                            dgwProductos.Rows[conti].Cells["Codigo"].Value = CodigoProducto;
                            ActualizaBotonExtras();
                            if (LocalLLevar)
                            {
                                dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[conti].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[conti].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[conti].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[conti].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[conti].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[conti].Cells["Locallevar"].Value = "L";
                            }
                            else
                            {
                                dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[conti].Cells["Codigo"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[conti].Cells["Cant"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[conti].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[conti].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[conti].Cells["Debe"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[conti].Cells["Locallevar"].Value = "P";
                            }

                            dgwProductos.Rows[conti].Cells["Mayorunitario"].Value = "M";
                            dgwProductos.Rows[conti].Cells["Equivalenciadetalle"].Value = equivalenciaDetalle;
                        }
                        else
                        {
                            // An update example with ICE on: a stored Cant of 12.00,
                            // CANT_PROMOCION 6, a typed 1, a price of 40.00 and ICE 1.2 give
                            // cantidadProd = 12/6 + 1 = 3 and can = 12 + 6 = 18. The result is
                            // Debe 120.00 and Montoice 21.60000.
                            double cantidad = TipoDouble(dgwProductos.Rows[cantidadM].Cells["Cant"].EditedFormattedValue.ToString());
                            double cantidadProd = cantidad / Convert.ToDouble(cantPromocion) + Convert.ToDouble(catidadMayorista);

                            double can = TipoDouble(dgwProductos.Rows[cantidadM].Cells["Cant"].EditedFormattedValue.ToString()) + Convert.ToDouble(catidadMayorista) * Convert.ToDouble(cantPromocion);
                            dgwProductos.Rows[cantidadM].Cells["Cant"].Value = can.ToString("##,##0.00");
                            double debe = TipoDouble(precio) * cantidadProd;
                            dgwProductos.Rows[cantidadM].Cells["Debe"].Value = debe.ToString("##,##0.00");
                            dgwProductos.Rows[cantidadM].Cells["Nit"].Value = nitClient;
                            if (!UsarICE)
                            {
                                dgwProductos.Rows[cantidadM].Cells["Montoice"].Value = "0.00";
                                dgwProductos.Rows[cantidadM].Cells["Iceproductoequival"].Value = "0.00";
                            }
                            else
                            {
                                dgwProductos.Rows[cantidadM].Cells["Montoice"].Value = (Convert.ToDouble(can) * Convert.ToDouble(ice)).ToString("##,##0.00000");
                                dgwProductos.Rows[cantidadM].Cells["Iceproductoequival"].Value = ice;
                            }

                            dgwProductos.Rows[cantidadM].Cells["Descripcion"].Value = unidad + "-" + prod;
                            ActualizaBotonExtras();
                            if (LocalLLevar)
                            {
                                dgwProductos.Rows[cantidadM].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[cantidadM].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[cantidadM].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[cantidadM].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[cantidadM].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[cantidadM].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[cantidadM].Cells["Locallevar"].Value = "L";
                            }
                            else
                            {
                                dgwProductos.Rows[cantidadM].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[cantidadM].Cells["Codigo"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[cantidadM].Cells["Cant"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[cantidadM].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[cantidadM].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[cantidadM].Cells["Debe"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[cantidadM].Cells["Locallevar"].Value = "P";
                            }

                            dgwProductos.Rows[cantidadM].Cells["Mayorunitario"].Value = "M";
                            dgwProductos.Rows[cantidadM].Cells["Equivalenciadetalle"].Value = equivalenciaDetalle;
                        }

                    }
                }

                //Si no esta ninguno elegido colocar unitario por defecto
                if (Existeninguno || ExisteProdUni)
                {
                    // Unit lines are matched separately from wholesale lines ("U" instead of "M"),
                    // so the same product can appear once in each mode.
                    // The wholesale lines above have stored the raw equivalence; as the unit ICE
                    // divisor it is defaulted to "1" when it is zero.
                    if (Convert.ToDouble(equivalenciaDetalle) == 0) equivalenciaDetalle = "1";
                    // A result of 0 or less counts as new for cantProducto and the recipe list.
                    // Only exactly -1 makes the branches below add a row; any other value is used
                    // as the index of the unit line to update.
                    int cantidadU = BuscaRepetidos(CodigoProducto, locallevar, nroComboEspecial, comboEspecialnivel0, "U");
                    // The unit quantity comes from its own text box, separate from the wholesale
                    // quantity, so when Existeninguno is set one scan reads both boxes.
                    string cantidadUnitario = txtCantUnitaria.Text.Trim();
                    // verifico si ya existe para solo acumular la cantidad
                    double cantProducto = cantidadU <= 0 ? Convert.ToDouble(cantidadUnitario) : TipoDouble(dgwProductos.Rows[cantidadU].Cells["Cant"].EditedFormattedValue.ToString()) + Convert.ToDouble(cantidadUnitario);

                    // Recipe mode for unit lines mirrors the wholesale one: the same list order,
                    // the same two-row cutoff and the same shortage handling. The difference is
                    // that "U" is sent as ARTICULO for the new product.
                    if (Principal.WL_RECETA)
                    {
                        // As with wholesale lines, a unit quantity of zero or less in recipe mode
                        // adds nothing and shows nothing.
                        if (Convert.ToDouble(cantidadUnitario) > 0)
                        {
                            var listProductoRecetaDto = new List<StockProductoDto>();
                            var stockProductoDto = new StockProductoDto
                            {
                                COD_PRODUCTO = CodigoProducto,
                                PRECIO = Convert.ToDecimal(cantidadUnitario),
                                ARTICULO = "U"
                            };
                            listProductoRecetaDto.Add(stockProductoDto);
                            string tmpJsonStockProducto;
                            DataTable necesarios;
                            if (cantidadU <= 0)
                            {
                                // This loop has the same two-row cutoff as the wholesale loop.
                                // Index Count - 2 is excluded, so a wholesale line written there
                                // earlier in this same call is not sent with the unit stock check.
                                for (var i = 0; i < dgwProductos.Rows.Count - 2; i++)
                                {
                                    var stockProducto = new StockProductoDto
                                    {
                                        COD_PRODUCTO = dgwProductos.Rows[i].Cells["Codigo"].EditedFormattedValue
                                            .ToString(),
                                        PRECIO = Convert.ToDecimal(dgwProductos.Rows[i].Cells["Cant"].EditedFormattedValue.ToString()),
                                        ARTICULO = dgwProductos.Rows[i].Cells["Mayorunitario"].EditedFormattedValue.ToString()
                                    };
                                    listProductoRecetaDto.Add(stockProducto);
                                }
                            }

                            
                            tmpJsonStockProducto = CommonClass.Json.SerializarJson.Serializar(listProductoRecetaDto);
                            

                            //comprueba si existe los productos necesarios Unitario sino se salta esta seccion y se ingresa el producto sin insumos
                             necesarios = Menu3.ObtieneInsumosNecesarios2(tmpJsonStockProducto, CodSuc);
                            // If stock is available, the unit line is written or updated;
                            // otherwise the shortage branch below applies.
                            if (necesarios.Rows.Count > 0)
                            {
                                // conti is computed before Rows.Add() runs, so it names the index
                                // of the grid's last row before the add. Every write in this
                                // branch goes to that index.
                                int conti = dgwProductos.Rows.Count - 1;

                                if (cantidadU == -1)
                                {
                                    dgwProductos.Rows.Add();
                                    dgwProductos.Rows[conti].Cells["Producto"].Value = prod;
                                    dgwProductos.Rows[conti].Cells["Cant"].Value = (Convert.ToDouble(cantidadUnitario) * Convert.ToDouble(cantPromocion)).ToString("##,##0.00");
                                    dgwProductos.Rows[conti].Cells["Descripcion"].Value = unidadDet + "-" + prod;
                                    // With PrecioMayoristaCantidadMayor set, a unit quantity that
                                    // reaches EQUIVALENCIA_DETALLE is charged at the wholesale
                                    // price spread over the units. With a price of 120.00 and an
                                    // equivalence of 12, typing 12 sets Preciounit 10.00 and Debe
                                    // 120.00. Typing 5 uses PRECIO_UNIT_DETALLE instead, so at
                                    // 11.00 the Debe is 55.00. Without the setting, the unit price
                                    // is always used.
                                    if (PrecioMayoristaCantidadMayor)
                                    {
                                        if (Convert.ToDouble(cantidadUnitario) < Convert.ToDouble(equivalenciaProducto))
                                        {
                                            dgwProductos.Rows[conti].Cells["Preciounit"].Value = precioUnitDet;
                                            dgwProductos.Rows[conti].Cells["Debe"].Value = (Convert.ToDouble(precioUnitDet) * Convert.ToDouble(cantidadUnitario)).ToString("##,##0.00");
                                        }
                                        else
                                        {
                                            // equivalenciaProducto was forced to 1 when zero, so
                                            // this division never divides by zero. With an
                                            // equivalence of 1, any quantity of 1 or more takes
                                            // the full wholesale price per unit.
                                            dgwProductos.Rows[conti].Cells["Preciounit"].Value = (Convert.ToDouble(precio) / Convert.ToDouble(equivalenciaProducto)).ToString("##,##0.00");
                                            // Debe multiplies the unrounded quotient, so it can
                                            // differ from the shown Preciounit times the quantity.
                                            // A price of 100.00 over an equivalence of 3 shows
                                            // 33.33, yet 3 units give Debe 100.00 rather than
                                            // 99.99.
                                            dgwProductos.Rows[conti].Cells["Debe"].Value = (Convert.ToDouble(precio) / Convert.ToDouble(equivalenciaProducto) * Convert.ToDouble(cantidadUnitario)).ToString("##,##0.00");
                                        }
                                    }
                                    else
                                    {
                                        dgwProductos.Rows[conti].Cells["Preciounit"].Value = precioUnitDet;
                                        dgwProductos.Rows[conti].Cells["Debe"].Value = (Convert.ToDouble(precioUnitDet) * Convert.ToDouble(cantidadUnitario)).ToString("##,##0.00");
                                    }
                                    dgwProductos.Rows[conti].Cells["Nit"].Value = nitClient;
                                    dgwProductos.Rows[conti].Cells["Nrocomboespecial"].Value = nroComboEspecial;
                                    dgwProductos.Rows[conti].Cells["Nivelcombo"].Value = comboEspecialnivel0;
                                    if (!UsarICE)
                                    {
                                        dgwProductos.Rows[conti].Cells["Montoice"].Value = "0.00";
                                        dgwProductos.Rows[conti].Cells["Iceproductoequival"].Value = "0.00";
                                    }
                                    else
                                    {
                                        // Unit ICE is spread over the equivalence: quantity ×
                                        // CANT_PROMOCION × ICE ÷ equivalenciaDetalle, with the
                                        // divisor defaulted to 1 above. Typing 6 with
                                        // CANT_PROMOCION 1, ICE 2.4 and an equivalence of 12 gives
                                        // 1.20000.
                                        dgwProductos.Rows[conti].Cells["Montoice"].Value = (Convert.ToDouble(cantidadUnitario) * Convert.ToDouble(cantPromocion) * Convert.ToDouble(ice) / Convert.ToDouble(equivalenciaDetalle)).ToString("##,##0.00000");
                                        dgwProductos.Rows[conti].Cells["Iceproductoequival"].Value = ice;
                                    }

                                    dgwProductos.Rows[conti].Cells["Codigobarra"].Value = CodigoBarra;
                                    dgwProductos.Rows[conti].Cells["Codigo"].Value = CodigoProducto;
                                    ActualizaBotonExtras();
                                    if (LocalLLevar)
                                    {
                                        dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[conti].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[conti].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[conti].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[conti].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[conti].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[conti].Cells["Locallevar"].Value = "L";
                                    }
                                    else
                                    {
                                        dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[conti].Cells["Codigo"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[conti].Cells["Cant"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[conti].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[conti].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[conti].Cells["Debe"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[conti].Cells["Locallevar"].Value = "P";
                                    }

                                    // The yellow background on the six visible cells sets unit
                                    // lines apart from wholesale lines in the grid; wholesale
                                    // lines get only a text colour.
                                    dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.BackColor = Color.Yellow;
                                    dgwProductos.Rows[conti].Cells["Codigo"].Style.BackColor = Color.Yellow;
                                    dgwProductos.Rows[conti].Cells["Cant"].Style.BackColor = Color.Yellow;
                                    dgwProductos.Rows[conti].Cells["Descripcion"].Style.BackColor = Color.Yellow;
                                    dgwProductos.Rows[conti].Cells["Preciounit"].Style.BackColor = Color.Yellow;
                                    dgwProductos.Rows[conti].Cells["Debe"].Style.BackColor = Color.Yellow;

                                    dgwProductos.Rows[conti].Cells["Mayorunitario"].Value = "U";
                                    // Unit lines store valorEquivalenciaDetalle1, a form field,
                                    // rather than this product's EQUIVALENCIA_DETALLE, which
                                    // wholesale lines store.
                                    dgwProductos.Rows[conti].Cells["Equivalenciadetalle"].Value = valorEquivalenciaDetalle1;
                                }
                                else
                                {
                                    // For an existing unit line, the price and the ICE come from
                                    // the updated Cant (can), which already includes
                                    // CANT_PROMOCION. The wholesale update uses the recovered
                                    // quantity cantidadProd instead.
                                    double cantidad = TipoDouble(dgwProductos.Rows[cantidadU].Cells["Cant"].EditedFormattedValue.ToString());
                                    double cantidadProd = cantidad / Convert.ToDouble(cantPromocion) + Convert.ToDouble(cantidadUnitario);

                                    double can = TipoDouble(dgwProductos.Rows[cantidadU].Cells["Cant"].EditedFormattedValue.ToString()) + Convert.ToDouble(cantidadUnitario) * Convert.ToDouble(cantPromocion);
                                    dgwProductos.Rows[cantidadU].Cells["Cant"].Value = can.ToString("##,##0.00");
                                    double debe;
                                    if (PrecioMayoristaCantidadMayor)
                                    {
                                        // The threshold is checked against the updated total, so
                                        // repeated scans can move a line into wholesale pricing.
                                        // With Cant 10.00, CANT_PROMOCION 1, a typed 2, a price of
                                        // 120.00 and an equivalence of 12, can = 12 reaches the
                                        // threshold. Debe becomes 120 / 12 × 12 = 120.00, and
                                        // Preciounit is rewritten to 10.00.
                                        if (Convert.ToDouble(can) < Convert.ToDouble(equivalenciaProducto))
                                            debe = TipoDouble(precioUnitDet) * can;
                                        else
                                        {
                                            debe = Convert.ToDouble(precio) / Convert.ToDouble(equivalenciaProducto) * can;
                                            // Preciounit is rewritten only on this path. Below the
                                            // threshold, the cell keeps whatever price text it
                                            // already shows, while Debe uses PRECIO_UNIT_DETALLE.
                                            dgwProductos.Rows[cantidadU].Cells["Preciounit"].Value = (Convert.ToDouble(precio) / Convert.ToDouble(equivalenciaProducto)).ToString("##,##0.00");
                                        }
                                    }
                                    else
                                    {
                                        debe = TipoDouble(precioUnitDet) * can;
                                    }

                                    dgwProductos.Rows[cantidadU].Cells["Debe"].Value = debe.ToString("##,##0.00");
                                    dgwProductos.Rows[cantidadU].Cells["Nit"].Value = nitClient;
                                    if (!UsarICE)
                                    {
                                        dgwProductos.Rows[cantidadU].Cells["Montoice"].Value = "0.00";
                                        dgwProductos.Rows[cantidadU].Cells["Iceproductoequival"].Value = "0.00";
                                    }
                                    else
                                    {
                                        // ICE for the updated unit line is recomputed from can. A
                                        // Cant of 12 with ICE 2.4 and an equivalence of 12 gives
                                        // 2.40000.
                                        dgwProductos.Rows[cantidadU].Cells["Montoice"].Value = (Convert.ToDouble(can) * Convert.ToDouble(ice) / Convert.ToDouble(equivalenciaDetalle)).ToString("##,##0.00000");
                                        dgwProductos.Rows[cantidadU].Cells["Iceproductoequival"].Value = ice;
                                    }

                                    dgwProductos.Rows[cantidadU].Cells["Descripcion"].Value = unidadDet + "-" + prod;
                                    ActualizaBotonExtras();
                                    if (LocalLLevar)
                                    {
                                        dgwProductos.Rows[cantidadU].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[cantidadU].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[cantidadU].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[cantidadU].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[cantidadU].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[cantidadU].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                        dgwProductos.Rows[cantidadU].Cells["Locallevar"].Value = "L";
                                    }
                                    else
                                    {
                                        dgwProductos.Rows[cantidadU].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[cantidadU].Cells["Codigo"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[cantidadU].Cells["Cant"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[cantidadU].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[cantidadU].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[cantidadU].Cells["Debe"].Style.ForeColor = Color.Red;
                                        dgwProductos.Rows[cantidadU].Cells["Locallevar"].Value = "P";
                                    }

                                    dgwProductos.Rows[cantidadU].Cells["Mayorunitario"].Value = "U";
                                    dgwProductos.Rows[cantidadU].Cells["Equivalenciadetalle"].Value = valorEquivalenciaDetalle1;
                                    dgwProductos.Rows[cantidadU].Cells["CodigoBarra"].Style.BackColor = Color.Yellow;
                                    dgwProductos.Rows[cantidadU].Cells["Codigo"].Style.BackColor = Color.Yellow;
                                    dgwProductos.Rows[cantidadU].Cells["Cant"].Style.BackColor = Color.Yellow;
                                    dgwProductos.Rows[cantidadU].Cells["Descripcion"].Style.BackColor = Color.Yellow;
                                    dgwProductos.Rows[cantidadU].Cells["Preciounit"].Style.BackColor = Color.Yellow;
                                    dgwProductos.Rows[cantidadU].Cells["Debe"].Style.BackColor = Color.Yellow;
                                }
                            }
                            else
                            {
                                // Unit shortage handling matches the wholesale one: the same JSON
                                // query, the same message built from column 2 and CANTSALDO, and
                                // the same filling of InsumosFaltantes from index 1. It overwrites
                                // any entries the wholesale block wrote earlier in this call.
                                DataTable necesarios2 = Menu3.ObtieneInsumosFaltantes2(tmpJsonStockProducto, CodSuc);
                                string listaInsumosFaltantes = "";
                                for (var i = 1; i <= necesarios2.Rows.Count; i++)
                                {
                                    var saldo =
                                        Convert.ToDecimal(necesarios2.Rows[i - 1]["CANTSALDO"].ToString());
                                    listaInsumosFaltantes = listaInsumosFaltantes + necesarios2.Rows[i - 1][2] +
                                                            "  \n  SaldoActual: " + saldo.ToString("##,##0.00") + "\n";
                                    InsumosFaltantes[i] = necesarios2.Rows[i - 1][2].ToString();
                                    ContadorInsumosFaltantes = i;
                                }
                                if (necesarios2.Rows.Count > 0)
                                {
                                    if (Principal.WL_SALDOINSUMO)
                                    {
                                        MessageBox.Show(
                                   "Los siguientes PRODUCTOS no tienen la cantidad suficientes para completar el pedido. Verifique su Saldo.\n\n" + listaInsumosFaltantes + "\n",
                                   "Mensaje Control de Saldos", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                    }
                                        
                                }
                                else
                                {
                                    // Returning here leaves in the grid any wholesale line written
                                    // earlier in this call, but the totals are skipped, so Bs and
                                    // Ice do not yet include that line.
                                    MessageBox.Show("La receta para el Producto no existe", @"Atencion!!");
                                    return;
                                }

                               

                                // As in the wholesale block, WL_SALDOINSUMO alone decides. When it
                                // is set, the unit line is dropped after the warning and the
                                // method goes on to the totals. When it is not set, the line is
                                // written despite the shortage.
                                DialogResult result = DialogResult.Yes;

                                //Si el usuario desea utilizar los productos faltantes en stock
                                if (Principal.WL_SALDOINSUMO)
                                {
                                    result = DialogResult.No;
                                }
                                    

                                if (result == DialogResult.Yes)
                                {
                                    // ExisteInsumosFaltantes is raised for the unit line as well,
                                    // and it stays raised after this call.
                                    ExisteInsumosFaltantes = true;
                                    //Comprobar la cantidad que se puede vender del Producto Ver sin Condicion
                                    DataTable necesariosSinCondicion = Menu3.ObtieneInsumosNecesariosSinCondicion(
                                        cantProducto, CodigoProducto);
                                    //Muestro en la grilla el Insumo faltante
                                    int conti = dgwProductos.Rows.Count - 1;

                                    // Unlike the wholesale shortage path, this unit branch does
                                    // call Rows.Add. Like that path, it does not set
                                    // Nrocomboespecial or Nivelcombo.
                                    if (cantidadU == -1)
                                    {
                                        dgwProductos.Rows.Add();
                                        dgwProductos.Rows[conti].Cells["Producto"].Value = prod;
                                        dgwProductos.Rows[conti].Cells["Cant"].Value = (Convert.ToDouble(cantidadUnitario) * Convert.ToDouble(cantPromocion)).ToString("##,##0.00");
                                        dgwProductos.Rows[conti].Cells["Descripcion"].Value = unidadDet + "-" + prod;
                                        if (PrecioMayoristaCantidadMayor)
                                        {
                                            // For a new line, the threshold compares the typed
                                            // quantity alone, without CANT_PROMOCION, while
                                            // updated lines compare the whole Cant. With
                                            // CANT_PROMOCION 2, typing 6 against an equivalence of
                                            // 12 stays at the unit price even though Cant becomes
                                            // 12.00.
                                            if (Convert.ToDouble(cantidadUnitario) < Convert.ToDouble(equivalenciaProducto))
                                            {
                                                dgwProductos.Rows[conti].Cells["Preciounit"].Value = precioUnitDet;
                                                dgwProductos.Rows[conti].Cells["Debe"].Value = (Convert.ToDouble(precioUnitDet) * Convert.ToDouble(cantidadUnitario)).ToString("##,##0.00");
                                            }
                                            else
                                            {
                                                dgwProductos.Rows[conti].Cells["Preciounit"].Value = (Convert.ToDouble(precio) / Convert.ToDouble(equivalenciaProducto)).ToString("##,##0.00");
                                                dgwProductos.Rows[conti].Cells["Debe"].Value = (Convert.ToDouble(precio) / Convert.ToDouble(equivalenciaProducto) * Convert.ToDouble(cantidadUnitario)).ToString("##,##0.00");
                                            }
                                        }
                                        else
                                        {
                                            dgwProductos.Rows[conti].Cells["Preciounit"].Value = precioUnitDet;
                                            dgwProductos.Rows[conti].Cells["Debe"].Value = (Convert.ToDouble(precioUnitDet) * Convert.ToDouble(cantidadUnitario)).ToString("##,##0.00");
                                        }
                                        dgwProductos.Rows[conti].Cells["Nit"].Value = nitClient;
                                        if (!UsarICE)
                                        {
                                            dgwProductos.Rows[conti].Cells["Montoice"].Value = "0.00";
                                            dgwProductos.Rows[conti].Cells["Iceproductoequival"].Value = "0.00";
                                        }
                                        else
                                        {
                                            dgwProductos.Rows[conti].Cells["Montoice"].Value = (Convert.ToDouble(cantidadUnitario) * Convert.ToDouble(cantPromocion) * Convert.ToDouble(ice) / Convert.ToDouble(equivalenciaDetalle)).ToString("##,##0.00000");
                                            dgwProductos.Rows[conti].Cells["Iceproductoequival"].Value = ice;
                                        }

                                        dgwProductos.Rows[conti].Cells["Codigobarra"].Value = CodigoBarra;
                                        dgwProductos.Rows[conti].Cells["Codigo"].Value = CodigoProducto;
                                        ActualizaBotonExtras();
                                        if (LocalLLevar)
                                        {
                                            dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[conti].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[conti].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[conti].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[conti].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[conti].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[conti].Cells["Locallevar"].Value = "L";
                                        }
                                        else
                                        {
                                            dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[conti].Cells["Codigo"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[conti].Cells["Cant"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[conti].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[conti].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[conti].Cells["Debe"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[conti].Cells["Locallevar"].Value = "P";
                                        }

                                        dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.BackColor = Color.Yellow;
                                        dgwProductos.Rows[conti].Cells["Codigo"].Style.BackColor = Color.Yellow;
                                        dgwProductos.Rows[conti].Cells["Cant"].Style.BackColor = Color.Yellow;
                                        dgwProductos.Rows[conti].Cells["Descripcion"].Style.BackColor = Color.Yellow;
                                        dgwProductos.Rows[conti].Cells["Preciounit"].Style.BackColor = Color.Yellow;
                                        dgwProductos.Rows[conti].Cells["Debe"].Style.BackColor = Color.Yellow;

                                        dgwProductos.Rows[conti].Cells["Mayorunitario"].Value = "U";
                                        dgwProductos.Rows[conti].Cells["Equivalenciadetalle"].Value = valorEquivalenciaDetalle1;
                                    }
                                    else
                                    {
                                        // Updating a unit line despite a shortage follows the same
                                        // can-based pricing as the normal unit update. The amounts
                                        // use can, not cantidadProd.
                                        double cantidad =
                                            TipoDouble(dgwProductos.Rows[cantidadU].Cells["Cant"].EditedFormattedValue
                                                .ToString());
                                        double cantidadProd = cantidad / Convert.ToDouble(cantPromocion) +
                                                              Convert.ToDouble(cantidadUnitario);

                                        double can =
                                            TipoDouble(dgwProductos.Rows[cantidadU].Cells["Cant"].EditedFormattedValue
                                                .ToString()) + Convert.ToDouble(cantidadUnitario) * Convert.ToDouble(cantPromocion);
                                        dgwProductos.Rows[cantidadU].Cells["Cant"].Value = can.ToString("##,##0.00");
                                        double debe;
                                        if (PrecioMayoristaCantidadMayor)
                                        {
                                            if (Convert.ToDouble(can) < Convert.ToDouble(equivalenciaProducto))
                                                debe = TipoDouble(precioUnitDet) * can;
                                            else
                                            {
                                                debe = Convert.ToDouble(precio) / Convert.ToDouble(equivalenciaProducto) * can;
                                                dgwProductos.Rows[cantidadU].Cells["Preciounit"].Value = (Convert.ToDouble(precio) / Convert.ToDouble(equivalenciaProducto)).ToString("##,##0.00");
                                            }
                                        }
                                        else
                                        {
                                            debe = TipoDouble(precioUnitDet) * can;
                                        }

                                        dgwProductos.Rows[cantidadU].Cells["Debe"].Value = debe.ToString("##,##0.00");
                                        dgwProductos.Rows[cantidadU].Cells["Nit"].Value = nitClient;
                                        if (!UsarICE)
                                        {
                                            dgwProductos.Rows[cantidadU].Cells["Montoice"].Value = "0.00";
                                            dgwProductos.Rows[cantidadU].Cells["Iceproductoequival"].Value = "0.00";
                                        }
                                        else
                                        {
                                            dgwProductos.Rows[cantidadU].Cells["Montoice"].Value = (Convert.ToDouble(can) * Convert.ToDouble(ice) / Convert.ToDouble(equivalenciaDetalle)).ToString("##,##0.00000");
                                            dgwProductos.Rows[cantidadU].Cells["Iceproductoequival"].Value = ice;
                                        }

                                        dgwProductos.Rows[cantidadU].Cells["Descripcion"].Value = unidadDet + "-" + prod;
                                        ActualizaBotonExtras();
                                        if (LocalLLevar)
                                        {
                                            dgwProductos.Rows[cantidadU].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[cantidadU].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[cantidadU].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[cantidadU].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[cantidadU].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[cantidadU].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                            dgwProductos.Rows[cantidadU].Cells["Locallevar"].Value = "L";
                                        }
                                        else
                                        {
                                            dgwProductos.Rows[cantidadU].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[cantidadU].Cells["Codigo"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[cantidadU].Cells["Cant"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[cantidadU].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[cantidadU].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[cantidadU].Cells["Debe"].Style.ForeColor = Color.Red;
                                            dgwProductos.Rows[cantidadU].Cells["Locallevar"].Value = "P";
                                        }

                                        dgwProductos.Rows[cantidadU].Cells["Mayorunitario"].Value = "U";
                                        dgwProductos.Rows[cantidadU].Cells["Equivalenciadetalle"].Value = valorEquivalenciaDetalle1;
                                        dgwProductos.Rows[cantidadU].Cells["CodigoBarra"].Style.BackColor = Color.Yellow;
                                        dgwProductos.Rows[cantidadU].Cells["Codigo"].Style.BackColor = Color.Yellow;
                                        dgwProductos.Rows[cantidadU].Cells["Cant"].Style.BackColor = Color.Yellow;
                                        dgwProductos.Rows[cantidadU].Cells["Descripcion"].Style.BackColor = Color.Yellow;
                                        dgwProductos.Rows[cantidadU].Cells["Preciounit"].Style.BackColor = Color.Yellow;
                                        dgwProductos.Rows[cantidadU].Cells["Debe"].Style.BackColor = Color.Yellow;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without recipe mode the unit line is written directly. As with wholesale
                        // lines, there is no stock check and no guard on the typed quantity.
                        int conti = dgwProductos.Rows.Count - 1;

                        if (cantidadU == -1)
                        {
                            dgwProductos.Rows.Add();
                            dgwProductos.Rows[conti].Cells["Producto"].Value = prod;
                            // Cant again carries the promotion factor while Debe uses the typed
                            // quantity. Typing 3 with CANT_PROMOCION 2, below the threshold, at a
                            // unit price of 4.50 gives Cant 6.00 and Debe 13.50.
                            dgwProductos.Rows[conti].Cells["Cant"].Value = (Convert.ToDouble(cantidadUnitario) * Convert.ToDouble(cantPromocion)).ToString("##,##0.00");
                            dgwProductos.Rows[conti].Cells["Descripcion"].Value = unidadDet + "-" + prod;
                            if (PrecioMayoristaCantidadMayor)
                            {
                                if (Convert.ToDouble(cantidadUnitario) < Convert.ToDouble(equivalenciaProducto))
                                {
                                    dgwProductos.Rows[conti].Cells["Preciounit"].Value = precioUnitDet;
                                    dgwProductos.Rows[conti].Cells["Debe"].Value = (Convert.ToDouble(precioUnitDet) * Convert.ToDouble(cantidadUnitario)).ToString("##,##0.00");
                                }
                                else
                                {
                                    dgwProductos.Rows[conti].Cells["Preciounit"].Value = (Convert.ToDouble(precio) / Convert.ToDouble(equivalenciaProducto)).ToString("##,##0.00");
                                    dgwProductos.Rows[conti].Cells["Debe"].Value = (Convert.ToDouble(precio) / Convert.ToDouble(equivalenciaProducto) * Convert.ToDouble(cantidadUnitario)).ToString("##,##0.00");
                                }
                            }
                            else
                            {
                                dgwProductos.Rows[conti].Cells["Preciounit"].Value = precioUnitDet;
                                dgwProductos.Rows[conti].Cells["Debe"].Value = (Convert.ToDouble(precioUnitDet) * Convert.ToDouble(cantidadUnitario)).ToString("##,##0.00");
                            }
                            dgwProductos.Rows[conti].Cells["Nit"].Value = nitClient;
                            dgwProductos.Rows[conti].Cells["Nrocomboespecial"].Value = nroComboEspecial;
                            dgwProductos.Rows[conti].Cells["Nivelcombo"].Value = comboEspecialnivel0;
                            if (!UsarICE)
                            {
                                dgwProductos.Rows[conti].Cells["Montoice"].Value = "0.00";
                                dgwProductos.Rows[conti].Cells["Iceproductoequival"].Value = "0.00";
                            }
                            else
                            {
                                dgwProductos.Rows[conti].Cells["Montoice"].Value = (Convert.ToDouble(cantidadUnitario) * Convert.ToDouble(cantPromocion) * Convert.ToDouble(ice) / Convert.ToDouble(equivalenciaDetalle)).ToString("##,##0.00000");
                                dgwProductos.Rows[conti].Cells["Iceproductoequival"].Value = ice;
                            }
                            dgwProductos.Rows[conti].Cells["Codigobarra"].Value = CodigoBarra;
                            dgwProductos.Rows[conti].Cells["Codigo"].Value = CodigoProducto;
                            ActualizaBotonExtras();
                            if (LocalLLevar)
                            {
                                dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[conti].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[conti].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[conti].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[conti].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[conti].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[conti].Cells["Locallevar"].Value = "L";
                            }
                            else
                            {
                                dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[conti].Cells["Codigo"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[conti].Cells["Cant"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[conti].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[conti].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[conti].Cells["Debe"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[conti].Cells["Locallevar"].Value = "P";
                            }

                            dgwProductos.Rows[conti].Cells["Mayorunitario"].Value = "U";
                            dgwProductos.Rows[conti].Cells["Equivalenciadetalle"].Value = valorEquivalenciaDetalle1;
                            dgwProductos.Rows[conti].Cells["CodigoBarra"].Style.BackColor = Color.Yellow;
                            dgwProductos.Rows[conti].Cells["Codigo"].Style.BackColor = Color.Yellow;
                            dgwProductos.Rows[conti].Cells["Cant"].Style.BackColor = Color.Yellow;
                            dgwProductos.Rows[conti].Cells["Descripcion"].Style.BackColor = Color.Yellow;
                            dgwProductos.Rows[conti].Cells["Preciounit"].Style.BackColor = Color.Yellow;
                            dgwProductos.Rows[conti].Cells["Debe"].Style.BackColor = Color.Yellow;
                        }
                        else
                        {
                            // For an update without recipe mode, with the threshold setting off,
                            // Debe is PRECIO_UNIT_DETALLE times the new Cant. A stored Cant of
                            // 4.00, CANT_PROMOCION 2, a typed 1 and a unit price of 3.00 give can
                            // 6 and Debe 18.00.
                            double cantidad = TipoDouble(dgwProductos.Rows[cantidadU].Cells["Cant"].EditedFormattedValue.ToString());
                            double cantidadProd = cantidad / Convert.ToDouble(cantPromocion) + Convert.ToDouble(cantidadUnitario);

                            double can = TipoDouble(dgwProductos.Rows[cantidadU].Cells["Cant"].EditedFormattedValue.ToString()) + Convert.ToDouble(cantidadUnitario) * Convert.ToDouble(cantPromocion);
                            dgwProductos.Rows[cantidadU].Cells["Cant"].Value = can.ToString("##,##0.00");
                            double debe;
                            if (PrecioMayoristaCantidadMayor)
                            {
                                if (Convert.ToDouble(can) < Convert.ToDouble(equivalenciaProducto))
                                    debe = TipoDouble(precioUnitDet) * can;
                                else
                                {
                                    debe = Convert.ToDouble(precio) / Convert.ToDouble(equivalenciaProducto) * can;
                                    dgwProductos.Rows[cantidadU].Cells["Preciounit"].Value = (Convert.ToDouble(precio) / Convert.ToDouble(equivalenciaProducto)).ToString("##,##0.00");
                                }
                            }
                            else
                            {
                                debe = TipoDouble(precioUnitDet) * can;
                            }

                            dgwProductos.Rows[cantidadU].Cells["Debe"].Value = debe.ToString("##,##0.00");
                            dgwProductos.Rows[cantidadU].Cells["Nit"].Value = nitClient;
                            if (!UsarICE)
                            {
                                dgwProductos.Rows[cantidadU].Cells["Montoice"].Value = "0.00";
                                dgwProductos.Rows[cantidadU].Cells["Iceproductoequival"].Value = "0.00";
                            }
                            else
                            {
                                dgwProductos.Rows[cantidadU].Cells["Montoice"].Value = (Convert.ToDouble(can) * Convert.ToDouble(ice) / Convert.ToDouble(equivalenciaDetalle)).ToString("##,##0.00000");
                                dgwProductos.Rows[cantidadU].Cells["Iceproductoequival"].Value = ice;
                            }

                            dgwProductos.Rows[cantidadU].Cells["Descripcion"].Value = unidadDet + "-" + prod;
                            ActualizaBotonExtras();
                            if (LocalLLevar)
                            {
                                dgwProductos.Rows[cantidadU].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[cantidadU].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[cantidadU].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[cantidadU].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[cantidadU].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[cantidadU].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[cantidadU].Cells["Locallevar"].Value = "L";
                            }
                            else
                            {
                                dgwProductos.Rows[cantidadU].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[cantidadU].Cells["Codigo"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[cantidadU].Cells["Cant"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[cantidadU].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[cantidadU].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[cantidadU].Cells["Debe"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[cantidadU].Cells["Locallevar"].Value = "P";
                            }

                            dgwProductos.Rows[cantidadU].Cells["Mayorunitario"].Value = "U";
                            dgwProductos.Rows[cantidadU].Cells["Equivalenciadetalle"].Value = valorEquivalenciaDetalle1;
                            dgwProductos.Rows[cantidadU].Cells["CodigoBarra"].Style.BackColor = Color.Yellow;
                            dgwProductos.Rows[cantidadU].Cells["Codigo"].Style.BackColor = Color.Yellow;
                            dgwProductos.Rows[cantidadU].Cells["Cant"].Style.BackColor = Color.Yellow;
                            dgwProductos.Rows[cantidadU].Cells["Descripcion"].Style.BackColor = Color.Yellow;
                            dgwProductos.Rows[cantidadU].Cells["Preciounit"].Style.BackColor = Color.Yellow;
                            dgwProductos.Rows[cantidadU].Cells["Debe"].Style.BackColor = Color.Yellow;
                        }
                    }
                }


                // The total is taken from the Debe column as a whole through SumaColumna, not from
                // the amounts this call wrote. Lines updated here therefore enter the total with
                // their new value.
                Bs.Text = SumaColumna(dgwProductos, "Debe").ToString("##,##0.00");
                // Montoice cells hold five decimals, but the ICE total is shown with two.
                Ice.Text = SumaColumna(dgwProductos, "Montoice").ToString("##,##0.00");
                // QuitarComas is applied to the formatted total before Numalet.ToCardinal turns it
                // into words, and the words are upper-cased for the Literal label.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
                // The total turns red when it exceeds a non-zero voucher value; the single &
                // evaluates both sides. With a voucher of 100, a total of 120.00 shows red.
                // Without a voucher (value 0), the labels stay WhiteSmoke.
                if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR & ValesQR.ValorValeQR != 0)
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
            // These three values start at zero on every call, so without a positive voucher the
            // discount labels show 0.00 even if an earlier scan showed a discount.
            double descuento = 0;
            double montoDesc = 0;
            double saldoVale = 0;
            // The voucher balance adds the discount back. With a voucher of 100, DescuentoValeQR
            // 10 and a total of 80.00, descuento is 0.10, montoDesc is 8.00 and the balance is 100
            // + 8 - 80 = 28.00. This runs only when EsValeValor is set and the voucher value is
            // positive; otherwise Saldo.Text keeps its previous text.
            if (EsValeValor && ValesQR.ValorValeQR > 0)
            {
                descuento = ValesQR.DescuentoValeQR / 100d;
                montoDesc = TipoDouble(Bs.Text) * descuento;
                saldoVale = ValesQR.ValorValeQR + montoDesc - TipoDouble(Bs.Text);
                Saldo.Text = saldoVale.ToString("##,##0.00");
            }
            // For institutional credit, the employee's SaldoActual minus the current total is
            // shown in lblSaldoDisponible, and the result may be negative.
            if (esVentaInstitucional && lblSaldoInstitucional.Visible)
            {
                var resto = empleadoInsEncontrado.SaldoActual - TipoDouble(Bs.Text);
                lblSaldoDisponible.Text = resto.ToString("##,##0.00");
                // A negative remainder only produces a warning, and only when Contado is false, as
                // read through frmFacturacionBarras.empleadoInsEncontrado. The product just added
                // stays in the grid, and reducing it is left to the user.
                if (resto < 0 && !frmFacturacionBarras.empleadoInsEncontrado.Contado)
                    MessageBox.Show(@"Disminuya productos supero el monto del Credito !!!");
            }
            // lbldescuento shows the discount as a fraction, so a 10 percent voucher displays 0.10
            // rather than 10.00.
            lbldescuento.Text = descuento.ToString("##,##0.00");
            lblMontoDesc.Text = montoDesc.ToString("##,##0.00");

            // HabilitacionFacturacion runs after Bs.Text and the balance labels are refreshed, on
            // every path that reaches the end, including an empty price query.
            HabilitacionFacturacion();
            // Focus moves to the first cell of the last grid row, which requires the grid to hold
            // at least one row at this point.
            dgwProductos.CurrentCell = dgwProductos.Rows[dgwProductos.Rows.Count - 1].Cells[0];
        }
    }
}
