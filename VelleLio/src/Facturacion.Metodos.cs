/*
 * Turns a scanned product code into sale lines on grid1. After the company checks, the query's
 * first row supplies prices, units, ICE rate and conversion factors, and validaProductoGrilla sets
 * the flags that choose a wholesale line, a unit line or both. With the recipe option on, a line
 * with a positive quantity first passes a stock service that receives the new quantity plus every
 * grid line, and shortages come from a second query on the same request. Form fields such as
 * _SwEmpresas, InsumosFaltantes and ExisteInsumosFaltantes carry state between scans. Totals are
 * recalculated before the voucher colour test, and HabilitacionFacturacion and
 * InsertaProductosAcumulados end every path that reaches the end of the else branch.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO.Compression;
using System.Threading;
using System.Windows.Forms;
using CommonClass;
using CommonClass.Json;
using ControlesUsuarioWindows;
using DataAccessLayer.Pocos;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;
using Timer = System.Threading.Timer;

#endregion

namespace VelleLio
{
    public partial class Facturacion
    {

        /// <summary>
        /// Adds the scanned product to grid1 as a wholesale ("M") line, a unit ("U") line, or both,
        /// merging into an existing line when BuscaRepetidos returns its row. It then recalculates
        /// totals and recolours the total against the voucher value. Row 0 of grid1 is the header,
        /// so data rows run from 1 to Rows - 1, and 0 from BuscaRepetidos means a new row. Columns
        /// written: 1 code, 2 displayed quantity, 3 unit and name, 4 unit price, 5 line total, 10
        /// name, 11 L/P, 13 NIT, 14 especial, 15 combo level, 17 M/U, 18 equivalence, 19 ICE total,
        /// 20 ICE rate.
        /// </summary>
        public void ArmaGrillaVentaPreciosDetalle(string CodigoProducto)
        {
            // ValidaProductoSin is the first gate. When it returns false the method ends before
            // any company check, query or grid write, and the closing HabilitacionFacturacion and
            // InsertaProductosAcumulados calls are skipped as well.
            if (!ValidaProductoSin(CodigoProducto)) return;
            // A product failing validaProductoTerceros is refused with a warning. In that case
            // neither HabilitacionFacturacion nor InsertaProductosAcumulados runs, since both sit
            // inside the else branch.
            if (_InicioFacturacionControlador.validaProductoTerceros(CodigoProducto) == false)
            {
                // The warning is modal, so the method resumes only after the user closes it. It
                // then reaches its end with the grid, the totals and the voucher colours exactly
                // as they were.
                MessageBox.Show(@"El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise",
                    @"Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // Voucher sales may not mix companies. From the second line on, each product's
                // company must equal _RazonSocialEmpresaPrincipal, otherwise the scan is refused.
                // Products without a voucher skip this check.
                if (ValesQR.ValorValeQR != 0)
                {
                    // Rows > 1 means the header plus at least one line. The first product is never
                    // compared; its company is only stored in _Empresa.
                    if (grid1.Rows > 1)
                    {
                        // The comparison is against _RazonSocialEmpresaPrincipal, not against the
                        // _Empresa stored for the first line.
                        if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) !=
                            _RazonSocialEmpresaPrincipal) _SwEmpresas = true;
                    }
                    else
                    {
                        // On the first voucher line _SwEmpresas is left as it is, so the refusal
                        // test below fires for this product only if the field already held true
                        // when the method was entered.
                        _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);
                    }

                    // _SwEmpresas is a form field rather than a local, so it keeps its value
                    // between calls. In this method it is set true only by the comparison above
                    // and cleared only just before the refusal return.
                    if (_SwEmpresas)
                    {
                        // The refusal comes before the price query and before
                        // validaProductoGrilla, so a refused product leaves grid1 unchanged, along
                        // with the totals and every flag those calls would set.
                        MessageBox.Show(
                            @"El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise",
                            @"Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // The flag is cleared before returning, so it does not refuse the next
                        // scan as well.
                        _SwEmpresas = false;
                        // This return also skips RecalculoTotalesFacturacion,
                        // HabilitacionFacturacion and InsertaProductosAcumulados, so the screen
                        // keeps the state it had before the scan.
                        return;
                    }
                }

                // Whichever query fills dt, the code below reads NIT, ARTICULO, UNIDAD,
                // UNIDAD_DETALLE, PRECIO, PRECIO_DETALLE, ICE, PRECIO_UNIT_DETALLE,
                // EQUIVALENCIA_DETALLE and CANT_PROMOCION from its first row, so every one of the
                // four queries must return those columns.
                var dt = new DataTable();
                // The price source is chosen in order, and the first match wins: a voucher sale
                // (client code from CodigoClienteVale), then an institutional sale with a visible
                // balance (the employee's client code), then all-wholesale mode (empty client
                // code), otherwise the standard query. Every third-price branch also needs
                // _HabilitaTercerPrecio and WL_EMP_ALRERA. Substring(0, 4) throws
                // ArgumentOutOfRangeException when the client code is shorter than four
                // characters. This branch tests ValorValeQR > 0, while the company check above
                // tests != 0.
                if (_HabilitaTercerPrecio && ValesQR.ValorValeQR>0 && Principal.WL_EMP_ALRERA)
                    dt = _MenuVentasControlador.ConsultaProductos3erPrecio(CodigoProducto, CodigoClienteVale.Substring(0, 4));
                else if (_HabilitaTercerPrecio && esVentaInstitucional && lblSaldoDisponible.Visible && Principal.WL_EMP_ALRERA)
                    dt = _MenuVentasControlador.ConsultaProductos3erPrecio(CodigoProducto, empleadoInsEncontrado.CodClienteEmp.Substring(0, 4));
                else if (_HabilitaTercerPrecio && _AllProdPrecioMayorista && Principal.WL_EMP_ALRERA)
                    dt = _MenuVentasControlador.ConsultaProductos3erPrecio(CodigoProducto, "");
                else
                    dt = _MenuVentasControlador.ConsultaProductos(CodigoProducto);

                // An unknown code (no rows) adds nothing and shows no message here, but
                // HabilitacionFacturacion and InsertaProductosAcumulados below still run.
                if (dt.Rows.Count > 0)
                {
                    // Only the first row of dt is read, and extra rows from the query are ignored.
                    // NIT is copied to column 13 of whichever line is written or merged, replacing
                    // what a merged line held there.
                    string nit = dt.Rows[0]["NIT"].ToString();
                    // producto and productoOk hold the same text. producto is joined to the unit
                    // in column 3, while productoOk is written alone to column 10, and only new
                    // rows get column 10.
                    var producto = dt.Rows[0]["ARTICULO"].ToString();
                    var productoOk = producto;
                    // um goes before the name on wholesale lines and um2 on unit lines, joined by
                    // a hyphen. Column 3 is rewritten with that text on every merge as well.
                    var um = dt.Rows[0]["UNIDAD"].ToString();
                    // um2 and pmdetalle serve unit lines only; the wholesale side reads um and pm.
                    var um2 = dt.Rows[0]["UNIDAD_DETALLE"].ToString();
                    var pm = Convert.ToDouble(dt.Rows[0]["PRECIO"]).ToString("##,##0.00");
                    var pm2 = Convert.ToDouble(dt.Rows[0]["PRECIO_DETALLE"]).ToString("##,##0.00");
                    // The excise rate is rounded to five decimals and kept as text in the current
                    // culture. It is written as-is to column 20 and parsed back to compute column
                    // 19.
                    var t_ice =
                        Math.Round(Convert.ToDecimal(dt.Rows[0]["ICE"]), 5)
                            .ToString();
                    // pmdetalle is the per-unit price of unit lines whenever the wholesale-rate
                    // switch is off or the quantity stays below equivalencia. Like pm, it is
                    // already rounded to two decimals.
                    var pmdetalle = Convert.ToDouble(dt.Rows[0]["PRECIO_UNIT_DETALLE"]).ToString("##,##0.00");
                    // equivalencia is forced to "1" when it is zero, because it divides pm for
                    // unit pricing and is the threshold for the wholesale-rate switch.
                    // equivalencianeto is the divisor for unit-line ICE and is defaulted to "1" the
                    // same way when it is zero.
                    var equivalencia = dt.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();
                    var equivalencianeto = dt.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();
                    if (Convert.ToDouble(equivalencia) == 0) equivalencia = "1";
                    // Only an exact zero is replaced; any other value, negative included, passes
                    // unchanged into the divisions that spread the wholesale price and the ICE
                    // rate over units.
                    if (Convert.ToDouble(equivalencianeto) == 0) equivalencianeto = "1";
                    // CANT_PROMOCION multiplies the quantity shown in column 2 and the ICE base,
                    // but not the line total of a new line. With cantidad 2, CANT_PROMOCION 3 and
                    // pm 10.00, a new wholesale line shows 6.00 in column 2 and 20.00 in column 5.
                    // When a line is merged, column 2 is divided by this value to get back to
                    // entered quantities.
                    var cantpromocion = dt.Rows[0]["CANT_PROMOCION"].ToString();

                    // llevar starts empty, but both branches below assign it, so BuscaRepetidos
                    // always receives L or P.
                    var llevar = "";
                    // The L or P letter is passed to BuscaRepetidos with the code and is written
                    // to column 11 of whichever line is added or merged. The foreground colour
                    // follows the same flag: DodgerBlue for L, red for P.
                    if (LocalLLevar)
                    {
                        // LocalLLevar is read again for each line's colours and column 11, so the
                        // match key and the colouring come from the same flag.
                        llevar = "L";
                    }
                    else
                    {
                        llevar = "P";
                    }

                    // especial is always empty in this method. It is still passed to
                    // BuscaRepetidos and written to column 14 of new lines in some branches.
                    var especial = "";

                    // WL_RECETA turns on the recipe and ingredient stock check for both the
                    // wholesale block and the unit block.
                    bool TextilPanama = Principal.WL_RECETA;

                    // validaProductoGrilla must run before the flags below are read. When
                    // ExisteProdNoInsertar is set, the method returns without touching the grid
                    // and also skips the closing HabilitacionFacturacion and
                    // InsertaProductosAcumulados calls.
                    validaProductoGrilla(CodigoProducto);
                    // ExisteProdNoInsertar, Existeninguno, ExisteProdMay and ExisteProdUni are
                    // form fields, so the values tested here are whatever validaProductoGrilla
                    // left in them for this code.
                    if (ExisteProdNoInsertar)
                    {
                        // Returning here also skips RecalculoTotalesFacturacion and the voucher
                        // colour test, so totals and colours stay as they were before the scan.
                        return;
                    }

                    // The wholesale block and the unit block are separate ifs. When Existeninguno
                    // is set both run, so one scan can add or merge an "M" line and a "U" line,
                    // each from its own quantity box.
                    if (Existeninguno || ExisteProdMay)
                    {
                        // The match key passed is the code, the L/P letter, especial, the combo
                        // level and "M". A result of 0 appends a new row; any other value is the
                        // row to merge into.
                        var retorno = BuscaRepetidos(CodigoProducto, llevar, especial, _ComboEspecialnivel0, "M");
                        var cantidad = txtCantMayorista.Text.Trim();
                        // lblEquiMayor converts the wholesale quantity to base units; it only
                        // feeds cantidadSearched.
                        var umint = Convert.ToDouble(lblEquiMayor.Text);
                        // Example: for a new line with cantidad 2 and lblEquiMayor 12,
                        // cantidadSearched is 24. For a merge onto a column 2 holding 6.00 it is
                        // (6 + 2) × 12 = 96, because column 2 is read as displayed, with
                        // CANT_PROMOCION already in it.
                        var cantidadSearched = retorno == 0
                            ? Convert.ToDouble(cantidad) * umint
                            : (Convert.ToDouble(grid1.Cell(retorno, 2).Text.Trim()) + Convert.ToDouble(cantidad)) *
                              umint;

                        // TextilPanama holds WL_RECETA for the whole call. When it is true, a zero
                        // or negative wholesale quantity skips every wholesale write, and control
                        // moves on to the unit block.
                        if (TextilPanama)
                        {
                            // With the recipe check on, a quantity of zero or less adds nothing to
                            // the wholesale side.
                            if (Convert.ToDouble(cantidad) > 0)
                            {
                                // Request for the stock service: the new quantity first, then
                                // every line already in the grid. The quantity travels in the
                                // PRECIO field and the line type, "M" or "U", in ARTICULO.
                                List<StockProductoDto> parametros = new List<StockProductoDto>();
                                // dtinsumos receives the stock service answer; only its row count
                                // is read, never its contents.
                                DataTable dtinsumos;

                                // The cast goes from double to decimal, so a quantity such as 2.5
                                // keeps its fraction. The service sees the entered quantity, not
                                // the base-unit cantidadSearched.
                                StockProductoDto parametro =
                                    new StockProductoDto
                                    {
                                        COD_PRODUCTO = CodigoProducto,
                                        PRECIO = (decimal) Convert.ToDouble(cantidad),
                                        ARTICULO = "M"
                                    };

                                // The new entry is added before the loop, so it is always element
                                // 0 of the request, ahead of the existing grid lines in row order.
                                parametros.Add(parametro);

                                // Rows 1 to Rows - 1 skip the header row. A line that already
                                // holds this product is sent with its current quantity, alongside
                                // the new entry, so the service sees everything being sold.
                                // Existing lines send column 2, which already includes
                                // CANT_PROMOCION, while the new entry sends the bare entered
                                // quantity.
                                for (int i = 1; i <= grid1.Rows - 1; i++)
                                {
                                    StockProductoDto parametroGrilla =
                                        new StockProductoDto
                                        {
                                            COD_PRODUCTO = grid1.Cell(i, 1).Text.Trim(),
                                            PRECIO = (decimal) Convert.ToDouble(grid1.Cell(i, 2).Text.Trim()),
                                            ARTICULO = grid1.Cell(i, 17).Text.Trim()
                                        };

                                    // When the grid holds only the header row, the request carries
                                    // just the new entry, because the loop body never runs when
                                    // Rows is 1.
                                    parametros.Add(parametroGrilla);
                                }

                                // The same json string is reused for the shortage query below, so
                                // both service calls see an identical request.
                                string json = SerializarJson.Serializar(parametros);


                                // A non-empty result is taken as enough stock, and the line is
                                // added or merged. An empty result leads to the shortage path
                                // below, which asks which ingredients fall short.
                                dtinsumos = _MenuVentasControlador.ObtieneInsumosNecesarios2(json, _CodSucursal);

                                if (dtinsumos.Rows.Count > 0)
                                {
                                    // retorno was computed before the stock call. The statements
                                    // in between only read grid1, so the row it names still exists
                                    // at the same index.
                                    if (retorno == 0)
                                    {
                                        // Rows grows first, so Rows - 1 is the new row's index for
                                        // every write that follows.
                                        grid1.Rows = grid1.Rows + 1;
                                        // Column 10 keeps the bare product name, while column 3
                                        // carries it with the unit prefix.
                                        grid1.Cell(grid1.Rows - 1, 10).Text = productoOk;
                                        // WrapText on column 3 lets the unit-and-name text break
                                        // across lines, and the AutoFit call further down then
                                        // sizes the row height to fit it.
                                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;

                                        // A new wholesale line shows cantidad × CANT_PROMOCION in
                                        // column 2 and pm × cantidad in column 5.
                                        grid1.Cell(grid1.Rows - 1, 2).Text =
                                            (Convert.ToDouble(cantidad) * Convert.ToDouble(cantpromocion))
                                            .ToString("##,##0.00");
                                        // Column 3 joins the wholesale unit and the name with a
                                        // hyphen, so a unit X and a name Y give X-Y.
                                        grid1.Cell(grid1.Rows - 1, 3).Text = $@"{um}-{producto}";
                                        // Column 4 receives pm exactly as formatted above, so the
                                        // displayed price and the price used for the total come
                                        // from the same two-decimal text.
                                        grid1.Cell(grid1.Rows - 1, 4).Text = pm;
                                        // The total multiplies by the bare entered quantity. With
                                        // pm 10.00 and cantidad 2 it is 20.00, whatever
                                        // CANT_PROMOCION put into column 2.
                                        grid1.Cell(grid1.Rows - 1, 5).Text =
                                            (Convert.ToDouble(pm) * Convert.ToDouble(cantidad)).ToString(
                                                "##,##0.00");
                                        grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                        grid1.Cell(grid1.Rows - 1, 14).Text = especial;
                                        // Column 15 stores the current _ComboEspecialnivel0, the
                                        // same value passed to BuscaRepetidos as part of the match
                                        // key.
                                        grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel0;
                                        if (!_UsarICE)
                                        {
                                            // With ICE off, both ICE columns still get "0.00000",
                                            // so they always hold a five-decimal number.
                                            grid1.Cell(grid1.Rows - 1, 19).Text = "0.00000";
                                            grid1.Cell(grid1.Rows - 1, 20).Text = "0.00000";
                                        }
                                        else
                                        {
                                            // The ICE total is the displayed quantity times the
                                            // rate, rounded to five decimals. Example: 2 × 3 ×
                                            // 0.12345 = 0.74070.
                                            grid1.Cell(grid1.Rows - 1, 19).Text =
                                              Math.Round(
                                                  Convert.ToDouble(cantidad)* Convert.ToDouble(cantpromocion) *
                                                  Convert.ToDouble(t_ice),5)
                                                  .ToString("##,##0.00000"); //ICE TOTAL
                                            // Column 20 holds the rate as the text of the rounded
                                            // decimal. Its number of digits follows the decimal's
                                            // own scale rather than a fixed format, unlike the
                                            // "##,##0.00000" used for column 19.
                                            grid1.Cell(grid1.Rows - 1, 20).Text = t_ice;
                                        }
                                        
                                        // The code is written to column 1 after the other data
                                        // cells. On later scans the stock request loop reads
                                        // column 1 of every row to name each line's product.
                                        grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                                        // Leaves the new line's code and quantity cells selected.
                                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                                        // AutoFit runs after column 3 has its wrapped text, so the
                                        // row height fits the full unit-and-name string.
                                        grid1.Row(grid1.Rows - 1).AutoFit();
                                        // ActualizaBotonExtras runs after the row exists and holds
                                        // its prices, but before columns 11, 17 and 18 and the
                                        // colours are written for it.
                                        ActualizaBotonExtras();
                                        // The colour branch also writes column 11, so the letter
                                        // in column 11 and the colour of columns 1 to 5 always
                                        // agree with LocalLLevar.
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
                                        // Column 17 is the line type that the stock request loop
                                        // sends as ARTICULO, so every line written here carries M
                                        // or U for later requests.
                                        grid1.Cell(grid1.Rows - 1, 17).Text = "M";
                                        // Column 18 gets this product's equivalencia, already
                                        // defaulted to 1 when the query returned zero.
                                        grid1.Cell(grid1.Rows - 1, 18).Text = equivalencia;
                                    }
                                    else
                                    {
                                        // Merge arithmetic for wholesale lines. Column 2 is
                                        // divided by CANT_PROMOCION to recover the entered
                                        // quantity, the new quantity is added, and pm is applied
                                        // to that sum. The new column 2 is the old one plus
                                        // cantidad × CANT_PROMOCION. Example: column 2 6.00,
                                        // CANT_PROMOCION 3, cantidad 1, pm 10.00 gives 3 entered,
                                        // a total of 30.00, and column 2 becomes 9.00.
                                        var cantediteronum = TipoDouble(grid1.Cell(retorno, 2).Text) /
                                                                 Convert.ToDouble(cantpromocion) +
                                                                 Convert.ToDouble(cantidad);
                                        // cantediterostr stays on the display scale, with
                                        // CANT_PROMOCION included, while cantediteronum above it
                                        // is on the entered-quantity scale used for the price.
                                        var cantediterostr = TipoDouble(grid1.Cell(retorno, 2).Text) +
                                        Convert.ToDouble(cantidad) * Convert.ToDouble(cantpromocion);
                                        // Both sums have read the old column 2 before this write.
                                        // Overwriting it earlier would make them use the new
                                        // value.
                                        grid1.Cell(retorno, 2).Text = cantediterostr.ToString("##,##0.00");
                                        // The total is recomputed from scratch as pm times the
                                        // combined entered quantity, so column 5 is replaced, not
                                        // added to. With pm 12.50 and a combined 4, it becomes
                                        // 50.00.
                                        var totnum = TipoDouble(pm) * cantediteronum;
                                        grid1.Cell(retorno, 5).Text = totnum.ToString("##,##0.00");
                                        // Column 13 is refreshed with the NIT from this query on
                                        // every merge.
                                        grid1.Cell(retorno, 13).Text = nit;
                                        if (!_UsarICE)
                                        {
                                            grid1.Cell(retorno, 19).Text = "0.00000";
                                            grid1.Cell(retorno, 20).Text = "0.00000";
                                        }
                                        else
                                        {
                                            // After a merge, ICE uses the new displayed quantity,
                                            // which is the same base as the new-row formula.
                                            grid1.Cell(retorno, 19).Text =
                                               Math.Round(
                                                   Convert.ToDouble(cantediterostr) *
                                                   Convert.ToDouble(t_ice),5)
                                                   .ToString("##,##0.00000");
                                            grid1.Cell(retorno, 20).Text = t_ice;
                                        }

                                        // Column 3 is rewritten with the current unit and name, so
                                        // a merge refreshes the description from the latest query.
                                        grid1.Cell(retorno, 3).Text =
                                            $@"{um}-{producto}";
                                        // Leaves the merged line's code and quantity cells
                                        // selected after its quantity changes.
                                        grid1.Range(retorno, 1, retorno, 2).SelectCells();
                                        // On a merge ActualizaBotonExtras runs before the row is
                                        // re-wrapped and auto-fitted, whereas for a new row it
                                        // runs after AutoFit.
                                        ActualizaBotonExtras();
                                        grid1.Cell(retorno, 3).WrapText = true;
                                        // AutoFit follows the rewritten column 3, so a longer
                                        // description from the latest query gets a taller row.
                                        grid1.Row(retorno).AutoFit();
                                        if (LocalLLevar)
                                        {
                                            grid1.Cell(retorno, 1).ForeColor = Color.DodgerBlue;
                                            grid1.Cell(retorno, 2).ForeColor = Color.DodgerBlue;
                                            grid1.Cell(retorno, 3).ForeColor = Color.DodgerBlue;
                                            grid1.Cell(retorno, 4).ForeColor = Color.DodgerBlue;
                                            grid1.Cell(retorno, 5).ForeColor = Color.DodgerBlue;
                                            grid1.Cell(retorno, 11).Text = "L";
                                        }
                                        else
                                        {
                                            grid1.Cell(retorno, 1).ForeColor = Color.Red;
                                            grid1.Cell(retorno, 2).ForeColor = Color.Red;
                                            grid1.Cell(retorno, 3).ForeColor = Color.Red;
                                            grid1.Cell(retorno, 4).ForeColor = Color.Red;
                                            grid1.Cell(retorno, 5).ForeColor = Color.Red;
                                            grid1.Cell(retorno, 11).Text = "P";
                                        }

                                        // Columns 17 and 18 get the same values a new wholesale
                                        // row gets, so the merged row stays typed M with the
                                        // latest equivalencia.
                                        grid1.Cell(retorno, 17).Text = "M";
                                        grid1.Cell(retorno, 18).Text = equivalencia;
                                    }
                                }
                                else
                                {
                                    // Shortage path: collects each ingredient that falls short,
                                    // with its current balance, for the warning. InsumosFaltantes
                                    // is filled from index 1, so it needs at least Rows.Count + 1
                                    // slots. ContadorInsumosFaltantes ends equal to the number of
                                    // entries.
                                    DataTable dtinsumosfaltantes =
                                        _MenuVentasControlador.ObtieneInsumosFaltantes2(json,
                                            _CodSucursal);
                                    // insumosFaltantes builds one block per short ingredient: its
                                    // name, then an indented line with the current balance, each
                                    // block ending in a newline.
                                    var insumosFaltantes = "";

                                    // The loop is 1-based to match the InsumosFaltantes slots and
                                    // reads row i - 1 of the table.
                                    for (int i = 1; i <= dtinsumosfaltantes.Rows.Count; i++)
                                    {
                                        // CANTSALDO is converted through its text with
                                        // Convert.ToDecimal in the current culture, so a DBNull
                                        // balance becomes an empty string and throws
                                        // FormatException.
                                        var saldo = Convert.ToDecimal(dtinsumosfaltantes.Rows[i - 1]["CANTSALDO"]
                                            .ToString());
                                        // Column index 2 of the shortage table supplies the name
                                        // shown, and CANTSALDO supplies the balance, formatted
                                        // with two decimals.
                                        insumosFaltantes +=
                                            dtinsumosfaltantes.Rows[i - 1][2] + "  \n  SaldoActual: " +
                                            saldo.ToString("##,##0.00") + "\n";
                                        // InsumosFaltantes is a form-level array. Slot 0 is never
                                        // written by this loop, and slots beyond the current count
                                        // keep whatever an earlier scan left in them.
                                        InsumosFaltantes[i] = dtinsumosfaltantes.Rows[i - 1][2].ToString();
                                        // ContadorInsumosFaltantes is assigned only inside the
                                        // loop, so an empty shortage table leaves it at its
                                        // previous value.
                                        ContadorInsumosFaltantes = i;
                                    }

                                    // When the shortage table has entries, the warning appears
                                    // only if WL_SALDOINSUMO is on, and its wording says PRODUCTOS
                                    // or INSUMOS depending on WL_EMP_ALRERA. With no entries, the
                                    // product is reported as having no recipe and the method
                                    // returns. Nothing is added, and the closing
                                    // HabilitacionFacturacion and InsertaProductosAcumulados calls
                                    // do not run.
                                    if (dtinsumosfaltantes.Rows.Count > 0)
                                    {
                                        if (Principal.WL_SALDOINSUMO)
                                        {
                                            if (Principal.WL_EMP_ALRERA)
                                                MessageBox.Show(
                                                    "Los siguientes PRODUCTOS no tienen la cantidad suficientes para completar el pedido. Verifique su Saldo.\n\n" +
                                                    insumosFaltantes + "\n",
                                                    "Mensaje Control de Saldos", MessageBoxButtons.OK,
                                                    MessageBoxIcon.Warning);
                                            else
                                                MessageBox.Show(
                                                    "Los siguientes INSUMOS no tienen la cantidad suficientes para completar el pedido. Verifique su Saldo.\n\n" +
                                                    insumosFaltantes + "\n",
                                                    "Mensaje Control de Saldos", MessageBoxButtons.OK,
                                                    MessageBoxIcon.Warning);
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("La receta para el PRODUCTO no existe", "Atencion!!");
                                        return;
                                    }

                                    // result decides whether a line short of ingredients is still
                                    // written. With WL_SALDOINSUMO on, the line is refused after
                                    // the warning. With it off, no warning is shown, the line is
                                    // added anyway, and ExisteInsumosFaltantes marks the sale.
                                    var result = DialogResult.Yes;

                                    if (Principal.WL_SALDOINSUMO)
                                    {
                                        result = DialogResult.No;
                                    }

                                    if (result == DialogResult.Yes)
                                    {
                                        // This method sets ExisteInsumosFaltantes only to true and
                                        // never clears it, so once a short line is accepted the
                                        // flag stays set for later scans.
                                        ExisteInsumosFaltantes = true;
                                        // ObtieneInsumosNecesariosSinCondicion is called with
                                        // cantidadSearched, the cumulative base-unit quantity,
                                        // before the line is written.
                                        var dtCompleto = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(
                                            cantidadSearched, CodigoProducto);
                                        // retorno still names the row found before both stock
                                        // queries, because no rows were added or removed in
                                        // between.
                                        if (retorno == 0)
                                        {
                                            // This writes the same new-row layout as the
                                            // enough-stock branch, but columns 14 and 15 are left
                                            // as they are.
                                            grid1.Rows = grid1.Rows + 1;
                                            // Column 10 again receives the bare name, while column
                                            // 3 gets the unit prefix, as on the enough-stock path.
                                            grid1.Cell(grid1.Rows - 1, 10).Text = productoOk;
                                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;

                                            grid1.Cell(grid1.Rows - 1, 2).Text =
                                                (Convert.ToDouble(cantidad) * Convert.ToDouble(cantpromocion))
                                                .ToString("##,##0.00");
                                            grid1.Cell(grid1.Rows - 1, 3).Text = $@"{um}-{producto}";
                                            grid1.Cell(grid1.Rows - 1, 4).Text = pm;
                                            // The total follows the enough-stock rule: pm times
                                            // the entered quantity without CANT_PROMOCION, for
                                            // example 15.00 × 3 = 45.00.
                                            grid1.Cell(grid1.Rows - 1, 5).Text =
                                                (Convert.ToDouble(pm) * Convert.ToDouble(cantidad)).ToString(
                                                    "##,##0.00");
                                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                            if (!_UsarICE)
                                            {
                                                grid1.Cell(grid1.Rows - 1, 19).Text = "0.00000";
                                                grid1.Cell(grid1.Rows - 1, 20).Text = "0.00000";
                                            }
                                            else
                                            {
                                                // Example: cantidad 4, CANT_PROMOCION 1 and rate
                                                // 0.25 give 1.00000 in column 19.
                                                grid1.Cell(grid1.Rows - 1, 19).Text =
                                                    Math.Round(
                                                        Convert.ToDouble(cantidad) * Convert.ToDouble(cantpromocion) *
                                                        Convert.ToDouble(t_ice),5)
                                                        .ToString("##,##0.00000"); //ICE TOTAL
                                                grid1.Cell(grid1.Rows - 1, 20).Text = t_ice;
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
                                            // The merge arithmetic is the same as in the
                                            // enough-stock branch: entered quantities are
                                            // recovered by dividing column 2 by CANT_PROMOCION.
                                            var cantediteronum = TipoDouble(grid1.Cell(retorno, 2).Text) /
                                                                     Convert.ToDouble(cantpromocion) +
                                                                     Convert.ToDouble(cantidad);
                                            // The ICE below multiplies this display-scale sum, so
                                            // the merged ICE grows with the promotion factor just
                                            // as column 2 does. Example: 6.00 + 1 × 3 = 9.00.
                                            var cantediterostr = TipoDouble(grid1.Cell(retorno, 2).Text) +
                                                                     Convert.ToDouble(cantidad) *
                                                                     Convert.ToDouble(cantpromocion);
                                            grid1.Cell(retorno, 2).Text = cantediterostr.ToString("##,##0.00");
                                            var totnum = TipoDouble(pm) * cantediteronum;
                                            // Example: column 2 at 9.00, CANT_PROMOCION 3 and 2
                                            // entered give 5 entered units; with pm 8.00 the total
                                            // is 40.00.
                                            grid1.Cell(retorno, 5).Text = totnum.ToString("##,##0.00");
                                            grid1.Cell(retorno, 13).Text = nit;
                                            if (!_UsarICE)
                                            {
                                                grid1.Cell(retorno, 19).Text = "0.00000";
                                                grid1.Cell(retorno, 20).Text = "0.00000";
                                            }
                                            else
                                            {
                                                // Example: a new column 2 of 9.00 and a rate of
                                                // 0.10000 give 0.90000.
                                                grid1.Cell(retorno, 19).Text =
                                                    Math.Round(
                                                        Convert.ToDouble(cantediterostr) *
                                                        Convert.ToDouble(t_ice),5)
                                                        .ToString("##,##0.00000");
                                                grid1.Cell(retorno, 20).Text = t_ice;
                                            }

                                            grid1.Cell(retorno, 3).Text =
                                                $@"{um}-{producto}";
                                            grid1.Range(retorno, 1, retorno, 2).SelectCells();
                                            ActualizaBotonExtras();
                                            grid1.Cell(retorno, 3).WrapText = true;
                                            grid1.Row(retorno).AutoFit();
                                            if (LocalLLevar)
                                            {
                                                grid1.Cell(retorno, 1).ForeColor = Color.DodgerBlue;
                                                grid1.Cell(retorno, 2).ForeColor = Color.DodgerBlue;
                                                grid1.Cell(retorno, 3).ForeColor = Color.DodgerBlue;
                                                grid1.Cell(retorno, 4).ForeColor = Color.DodgerBlue;
                                                grid1.Cell(retorno, 5).ForeColor = Color.DodgerBlue;
                                                grid1.Cell(retorno, 11).Text = "L";
                                            }
                                            else
                                            {
                                                grid1.Cell(retorno, 1).ForeColor = Color.Red;
                                                grid1.Cell(retorno, 2).ForeColor = Color.Red;
                                                grid1.Cell(retorno, 3).ForeColor = Color.Red;
                                                grid1.Cell(retorno, 4).ForeColor = Color.Red;
                                                grid1.Cell(retorno, 5).ForeColor = Color.Red;
                                                grid1.Cell(retorno, 11).Text = "P";
                                            }

                                            grid1.Cell(retorno, 17).Text = "M";
                                            grid1.Cell(retorno, 18).Text = equivalencia;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without the recipe check, the wholesale line is added or merged with
                            // no stock query, whatever quantity was entered.
                            if (retorno == 0)
                            {
                                // Without the recipe check a new wholesale row gets the same
                                // layout as on the enough-stock path, columns 14 and 15 included.
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = productoOk;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;

                                grid1.Cell(grid1.Rows - 1, 2).Text =
                                    (Convert.ToDouble(cantidad) * Convert.ToDouble(cantpromocion))
                                    .ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 3).Text = $@"{um}-{producto}";
                                grid1.Cell(grid1.Rows - 1, 4).Text = pm;
                                // Example: pm 7.50 and cantidad 4 give 30.00, while column 2 shows
                                // 4 × CANT_PROMOCION.
                                grid1.Cell(grid1.Rows - 1, 5).Text =
                                    (Convert.ToDouble(pm) * Convert.ToDouble(cantidad)).ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                grid1.Cell(grid1.Rows - 1, 14).Text = especial;
                                grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel0;
                                if (!_UsarICE)
                                {
                                    grid1.Cell(grid1.Rows - 1, 19).Text = "0.00000";
                                    grid1.Cell(grid1.Rows - 1, 20).Text = "0.00000";
                                }
                                else
                                {
                                    // Example for this path: cantidad 1, CANT_PROMOCION 2 and rate
                                    // 0.50000 give 1.00000.
                                    grid1.Cell(grid1.Rows - 1, 19).Text =
                                        Math.Round(
                                        Convert.ToDouble(cantidad)*  Convert.ToDouble(cantpromocion) * 
                                        Convert.ToDouble(t_ice),5).ToString("##,##0.00000"); //ICE TOTAL
                                    grid1.Cell(grid1.Rows - 1, 20).Text = t_ice;
                                }
                                // The product code is written after the ICE columns and just
                                // before the row is selected.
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
                                // Columns 17 and 18 are set here before the arithmetic and set
                                // again with the same values at the end of this branch, so the row
                                // is typed M in either case.
                                grid1.Cell(retorno, 17).Text = "M";
                                grid1.Cell(retorno, 18).Text = equivalencia;
                                // Example with CANT_PROMOCION 2: a column 2 of 4.00 gives 2
                                // entered units, and adding 3 gives 5.
                                var cantediteronum = TipoDouble(grid1.Cell(retorno, 2).Text) /
                                                         Convert.ToDouble(cantpromocion) +
                                                         Convert.ToDouble(cantidad);
                                // Continuing the example, 4.00 + 3 × 2 = 10.00 becomes the new
                                // column 2.
                                var cantediterostr = TipoDouble(grid1.Cell(retorno, 2).Text) +
                                                         Convert.ToDouble(cantidad) *
                                                         Convert.ToDouble(cantpromocion);
                                grid1.Cell(retorno, 2).Text = cantediterostr.ToString("##,##0.00");
                                // Continuing the example, pm 6.00 and the five entered units give
                                // a total of 30.00.
                                var totnum = TipoDouble(pm) * cantediteronum;
                                grid1.Cell(retorno, 5).Text = totnum.ToString("##,##0.00");
                                grid1.Cell(retorno, 13).Text = nit;
                                if (!_UsarICE)
                                {
                                    grid1.Cell(retorno, 19).Text = "0.00000";
                                    grid1.Cell(retorno, 20).Text = "0.00000";
                                }
                                else
                                {
                                    // Continuing the example, a column 2 of 10.00 and a rate of
                                    // 0.05000 give 0.50000.
                                    grid1.Cell(retorno, 19).Text =
                                        Math.Round(
                                            Convert.ToDouble(cantediterostr) *
                                            Convert.ToDouble(t_ice),5)
                                            .ToString("##,##0.00000");
                                    grid1.Cell(retorno, 20).Text = t_ice;
                                }

                                grid1.Cell(retorno, 3).Text =
                                    $@"{um}-{producto}";
                                grid1.Range(retorno, 1, retorno, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(retorno, 3).WrapText = true;
                                grid1.Row(retorno).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(retorno, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(retorno, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(retorno, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(retorno, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(retorno, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(retorno, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(retorno, 1).ForeColor = Color.Red;
                                    grid1.Cell(retorno, 2).ForeColor = Color.Red;
                                    grid1.Cell(retorno, 3).ForeColor = Color.Red;
                                    grid1.Cell(retorno, 4).ForeColor = Color.Red;
                                    grid1.Cell(retorno, 5).ForeColor = Color.Red;
                                    grid1.Cell(retorno, 11).Text = "P";
                                }

                                grid1.Cell(retorno, 17).Text = "M";
                                grid1.Cell(retorno, 18).Text = equivalencia;
                            }
                        }
                    }

                    // This block runs after the wholesale block, so when both flags apply the unit
                    // stock request already includes any wholesale line written or merged just
                    // before.
                    if (Existeninguno || ExisteProdUni)
                    {
                        // The unit block uses the same match key with "U", so unit and wholesale
                        // lines of one product never merge into each other.
                        var retorno2 = BuscaRepetidos(CodigoProducto, llevar, especial, _ComboEspecialnivel0, "U");
                        // txtCantUnitaria must hold a number in the current culture; an empty box
                        // throws FormatException.
                        var cantunitaria = txtCantUnitaria.Text.Trim();
                        // Unit quantities are already base units, so no umint factor applies.
                        // Example: column 2 4.00 plus 3 entered gives 7.
                        var cantidadSearched = retorno2 == 0
                            ? Convert.ToDouble(cantunitaria)
                            : Convert.ToDouble(grid1.Cell(retorno2, 2).Text.Trim()) + Convert.ToDouble(cantunitaria);

                        if (TextilPanama)
                        {
                            // A zero or negative unit quantity skips every unit write under the
                            // recipe check, while any wholesale line from this scan stays in
                            // place.
                            if (Convert.ToDouble(cantunitaria) > 0)
                            {
                                // A new request list is built for the unit check; nothing from the
                                // wholesale request is reused.
                                List<StockProductoDto> parametros = new List<StockProductoDto>();
                                DataTable dtinsumos;

                                // The request has the same shape as the wholesale one, with the
                                // new entry marked "U" in ARTICULO.
                                StockProductoDto parametro =
                                    new StockProductoDto
                                    {
                                        COD_PRODUCTO = CodigoProducto,
                                        PRECIO = (decimal) Convert.ToDouble(cantunitaria),
                                        ARTICULO = "U"
                                    };

                                parametros.Add(parametro);

                                // The loop again covers every data row, including a wholesale line
                                // of the same product added earlier in this call.
                                for (int i = 1; i <= grid1.Rows - 1; i++)
                                {
                                    StockProductoDto parametroGrilla =
                                        new StockProductoDto
                                        {
                                            COD_PRODUCTO = grid1.Cell(i, 1).Text.Trim(),
                                            PRECIO = (decimal) Convert.ToDouble(grid1.Cell(i, 2).Text.Trim()),
                                            ARTICULO = grid1.Cell(i, 17).Text.Trim()
                                        };

                                    parametros.Add(parametroGrilla);
                                }

                                string json = SerializarJson.Serializar(parametros);


                                // The same stock service and branch structure serve both sides;
                                // the only difference is the ARTICULO letter of the new entry.
                                dtinsumos = _MenuVentasControlador.ObtieneInsumosNecesarios2(json, _CodSucursal);

                                if (dtinsumos.Rows.Count > 0)
                                {
                                    if (retorno2 == 0)
                                    {
                                        grid1.Rows = grid1.Rows + 1;
                                        grid1.Cell(grid1.Rows - 1, 10).Text = productoOk;
                                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;

                                        // Unit lines also multiply column 2 by CANT_PROMOCION, so
                                        // 3 entered with a factor of 2 show 6.00.
                                        grid1.Cell(grid1.Rows - 1, 2).Text =
                                            (Convert.ToDouble(cantunitaria) * Convert.ToDouble(cantpromocion))
                                            .ToString("##,##0.00");
                                        // Column 3 uses um2, so a unit line's description differs
                                        // from a wholesale line of the same product only in the
                                        // unit prefix.
                                        grid1.Cell(grid1.Rows - 1, 3).Text =
                                            $@"{um2}-{producto}";
                                        // _PrecioMayoristaCantidadMayor switches unit pricing at
                                        // equivalencia units. Below it the line uses pmdetalle; at
                                        // or above it the line uses the wholesale price spread
                                        // over the pack. Example with pm 120.00, equivalencia 12
                                        // and pmdetalle 11.00: 5 units cost 11.00 each, 55.00 in
                                        // all; 12 units cost 10.00 each, 120.00 in all. For a new
                                        // row the test uses the entered quantity without
                                        // CANT_PROMOCION.
                                        if (_PrecioMayoristaCantidadMayor)
                                        {
                                            // The new-row test uses the bare entry. With
                                            // CANT_PROMOCION 2 and 6 entered, column 2 shows 12.00
                                            // but the test sees 6, so pmdetalle still applies when
                                            // equivalencia is 12.
                                            if (Convert.ToDouble(cantunitaria) < Convert.ToDouble(equivalencia))
                                            {
                                                grid1.Cell(grid1.Rows - 1, 4).Text = pmdetalle;
                                                grid1.Cell(grid1.Rows - 1, 5).Text =
                                                    (Convert.ToDouble(pmdetalle) * Convert.ToDouble(cantunitaria))
                                                    .ToString(
                                                        "##,##0.00");
                                            }
                                            else
                                            {
                                                // Column 4 shows pm / equivalencia rounded to two
                                                // decimals, while column 5 uses the unrounded
                                                // quotient. With pm 100.00 and equivalencia 12,
                                                // column 4 shows 8.33 and 12 units total 100.00.
                                                grid1.Cell(grid1.Rows - 1, 4).Text =
                                                    (Convert.ToDouble(pm) / Convert.ToDouble(equivalencia)).ToString(
                                                        "##,##0.00");
                                                grid1.Cell(grid1.Rows - 1, 5).Text =
                                                    (Convert.ToDouble(pm) / Convert.ToDouble(equivalencia) *
                                                     Convert.ToDouble(cantunitaria)).ToString("##,##0.00");
                                            }
                                        }
                                        else
                                        {
                                            // With the switch off, pmdetalle applies at every
                                            // quantity, so 24 units at 11.00 cost 264.00.
                                            grid1.Cell(grid1.Rows - 1, 4).Text = pmdetalle;
                                            grid1.Cell(grid1.Rows - 1, 5).Text =
                                                (Convert.ToDouble(pmdetalle) * Convert.ToDouble(cantunitaria))
                                                .ToString(
                                                    "##,##0.00");
                                        }

                                        grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                        grid1.Cell(grid1.Rows - 1, 14).Text = especial;
                                        grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel0;
                                        if (!_UsarICE)
                                        {
                                            grid1.Cell(grid1.Rows - 1, 19).Text = "0.00000";
                                            grid1.Cell(grid1.Rows - 1, 20).Text = "0.00000";
                                        }
                                        else
                                        {
                                            // Unit-line ICE is the wholesale rate spread over
                                            // equivalencianeto units. Example: 6 units,
                                            // CANT_PROMOCION 1, rate 0.60 and equivalencianeto 12
                                            // give 6 × 0.60 / 12 = 0.30000. The result is rounded
                                            // to five decimals like the wholesale lines.
                                            grid1.Cell(grid1.Rows - 1, 19).Text =
                                                    Math.Round(
                                                        Convert.ToDouble(cantunitaria)*
                                                        Convert.ToDouble(cantpromocion) *
                                                        Convert.ToDouble(t_ice) / Convert.ToDouble(equivalencianeto),5)
                                                        .ToString("##,##0.00000"); //ICE TOTAL
                                            grid1.Cell(grid1.Rows - 1, 20).Text = t_ice;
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

                                        // A yellow background marks unit lines; wholesale lines
                                        // only get the foreground colour.
                                        grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.Yellow;
                                        // Yellow is set on columns 1 to 5 after the foreground
                                        // colour, so a unit line shows both the L/P colour and the
                                        // yellow background.
                                        grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.Yellow;
                                        grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.Yellow;
                                        grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.Yellow;
                                        grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.Yellow;
                                        // On later scans the stock request loop sends this column
                                        // 17 "U" as ARTICULO for the row.
                                        grid1.Cell(grid1.Rows - 1, 17).Text = "U";
                                        // Unit lines store _ValorEquivalenciaDetalle1 in column
                                        // 18, not this product's equivalencia.
                                        grid1.Cell(grid1.Rows - 1, 18).Text = _ValorEquivalenciaDetalle1;
                                    }
                                    else
                                    {
                                        // cantediterostr is the new displayed quantity and drives
                                        // the price threshold and the ICE of the merged unit line;
                                        // cantediteronum, the entered quantity, drives the total.
                                        var cantediteronum = TipoDouble(grid1.Cell(retorno2, 2).Text) /
                                                                 Convert.ToDouble(cantpromocion) +
                                                                 Convert.ToDouble(cantunitaria);
                                        // Example: a column 2 of 4.00 with CANT_PROMOCION 1 plus 8
                                        // entered gives 12.00 on both the display scale and the
                                        // entered scale.
                                        var cantediterostr = TipoDouble(grid1.Cell(retorno2, 2).Text) +
                                                                 Convert.ToDouble(cantunitaria) *
                                                                 Convert.ToDouble(cantpromocion);
                                        grid1.Cell(retorno2, 2).Text = cantediterostr.ToString("##,##0.00");
                                        // Every branch below assigns totnum before column 5 is
                                        // written.
                                        double totnum;
                                        // On a merge the threshold compares the combined displayed
                                        // quantity, so adding units to an existing line can move
                                        // it to the wholesale-derived price. Example: 8 units plus
                                        // 4 gives 12, which reaches 12, so the total is 10.00 × 12
                                        // = 120.00. Column 4 is rewritten only when the threshold
                                        // is reached; below it column 4 keeps what it held while
                                        // column 5 is priced with pmdetalle. As in the wholesale
                                        // merge, the total here is price times the entered
                                        // quantities.
                                        if (_PrecioMayoristaCantidadMayor)
                                        {
                                            // The merge test uses cantediterostr, the display
                                            // scale, while the new-row test uses the bare entry.
                                            // With CANT_PROMOCION 2, a merged line showing 12.00
                                            // reaches an equivalencia of 12 although only 6 units
                                            // were entered.
                                            if (Convert.ToDouble(cantediterostr) < Convert.ToDouble(equivalencia))
                                                totnum = TipoDouble(pmdetalle) * cantediteronum;
                                            else
                                            {
                                                // Example: pm 60.00, equivalencia 12 and 12 entered
                                                // give 5.00 × 12 = 60.00.
                                                totnum = Convert.ToDouble(pm) / Convert.ToDouble(equivalencia) *
                                                         cantediteronum;
                                                grid1.Cell(retorno2, 4).Text =
                                                    (Convert.ToDouble(pm) / Convert.ToDouble(equivalencia)).ToString(
                                                        "##,##0.00");
                                            }
                                        }
                                        else
                                        {
                                            totnum = TipoDouble(pmdetalle) * cantediteronum;
                                        }

                                        grid1.Cell(retorno2, 5).Text = totnum.ToString("##,##0.00");
                                        grid1.Cell(retorno2, 13).Text = nit;
                                        if (!_UsarICE)
                                        {
                                            grid1.Cell(retorno2, 19).Text = "0.00000";
                                            grid1.Cell(retorno2, 20).Text = "0.00000";
                                        }
                                        else
                                        {
                                            // Merged unit-line ICE is the displayed quantity ×
                                            // rate / equivalencianeto, rounded to five decimals.
                                            grid1.Cell(retorno2, 19).Text =
                                                Math.Round(
                                                    Convert.ToDouble(cantediterostr) *
                                                    Convert.ToDouble(t_ice) / Convert.ToDouble(equivalencianeto),5)
                                                    .ToString("##,##0.00000");
                                            grid1.Cell(retorno2, 20).Text = t_ice;
                                        }
                                        grid1.Cell(retorno2, 3).Text =
                                            $@"{um2}-{producto}";
                                        grid1.Range(retorno2, 1, retorno2, 2).SelectCells();
                                        ActualizaBotonExtras();
                                        grid1.Cell(retorno2, 3).WrapText = true;
                                        grid1.Row(retorno2).AutoFit();
                                        if (LocalLLevar)
                                        {
                                            grid1.Cell(retorno2, 1).ForeColor = Color.DodgerBlue;
                                            grid1.Cell(retorno2, 2).ForeColor = Color.DodgerBlue;
                                            grid1.Cell(retorno2, 3).ForeColor = Color.DodgerBlue;
                                            grid1.Cell(retorno2, 4).ForeColor = Color.DodgerBlue;
                                            grid1.Cell(retorno2, 5).ForeColor = Color.DodgerBlue;
                                            grid1.Cell(retorno2, 11).Text = "L";
                                        }
                                        else
                                        {
                                            grid1.Cell(retorno2, 1).ForeColor = Color.Red;
                                            grid1.Cell(retorno2, 2).ForeColor = Color.Red;
                                            grid1.Cell(retorno2, 3).ForeColor = Color.Red;
                                            grid1.Cell(retorno2, 4).ForeColor = Color.Red;
                                            grid1.Cell(retorno2, 5).ForeColor = Color.Red;
                                            grid1.Cell(retorno2, 11).Text = "P";
                                        }

                                        // Column 18 is refreshed from _ValorEquivalenciaDetalle1
                                        // on every merge, so it holds that field's value as of the
                                        // latest scan.
                                        grid1.Cell(retorno2, 17).Text = "U";
                                        grid1.Cell(retorno2, 18).Text = _ValorEquivalenciaDetalle1;

                                        // The background is applied again on merges, so a unit row
                                        // keeps its yellow cells after each update.
                                        grid1.Cell(retorno2, 1).BackColor = Color.Yellow;
                                        grid1.Cell(retorno2, 2).BackColor = Color.Yellow;
                                        grid1.Cell(retorno2, 3).BackColor = Color.Yellow;
                                        grid1.Cell(retorno2, 4).BackColor = Color.Yellow;
                                        grid1.Cell(retorno2, 5).BackColor = Color.Yellow;
                                    }
                                }
                                else
                                {
                                    // The shortage query receives the same json the stock check
                                    // turned down, which holds the new unit entry and every
                                    // existing line.
                                    DataTable dtinsumosfaltantes =
                                        _MenuVentasControlador.ObtieneInsumosFaltantes2(json,
                                            _CodSucursal);

                                    var insumosFaltantes = "";

                                    // The unit shortage loop fills InsumosFaltantes from slot 1,
                                    // as the wholesale loop does, overwriting names left by an
                                    // earlier shortage in this scan or a previous one.
                                    for (int i = 1; i <= dtinsumosfaltantes.Rows.Count; i++)
                                    {
                                        var saldo = Convert.ToDecimal(dtinsumosfaltantes.Rows[i - 1]["CANTSALDO"]
                                            .ToString());
                                        insumosFaltantes +=
                                            dtinsumosfaltantes.Rows[i - 1][2] + "  \n  SaldoActual: " +
                                            saldo.ToString("##,##0.00") + "\n";
                                        InsumosFaltantes[i] = dtinsumosfaltantes.Rows[i - 1][2].ToString();
                                        ContadorInsumosFaltantes = i;
                                    }

                                    if (dtinsumosfaltantes.Rows.Count > 0)
                                    {
                                        if (Principal.WL_SALDOINSUMO)
                                        {
                                            // For unit lines the warning always says PRODUCTOS,
                                            // whatever WL_EMP_ALRERA holds.
                                            MessageBox.Show(
                                                "Los siguientes PRODUCTOS no tienen la cantidad suficientes para completar el pedido. Verifique su Saldo.\n\n" +
                                                insumosFaltantes + "\n", "Mensaje Control de Saldos",
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Warning);
                                        }
                                    }
                                    else
                                    {
                                        // With no shortage entries, the unit product is reported
                                        // as having no recipe, and the method returns before
                                        // anything is written.
                                        MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                                        return;
                                    }

                                    // The same gate as the wholesale side: WL_SALDOINSUMO refuses
                                    // the line, otherwise it is added and ExisteInsumosFaltantes
                                    // is set.
                                    var result = DialogResult.Yes;

                                    if (Principal.WL_SALDOINSUMO)
                                    {
                                        result = DialogResult.No;
                                    }

                                    if (result == DialogResult.Yes)
                                    {
                                        // As on the wholesale side, accepting a short unit line
                                        // sets ExisteInsumosFaltantes before the grid is touched.
                                        ExisteInsumosFaltantes = true;
                                        // For unit lines cantidadSearched is the entered count, or
                                        // the displayed column 2 plus that count on a merge, with
                                        // no lblEquiMayor factor.
                                        var dtCompleto = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(
                                            cantidadSearched, CodigoProducto);
                                        if (retorno2 == 0)
                                        {
                                            // This writes the same new unit-row layout as the
                                            // enough-stock branch, including the price threshold,
                                            // but columns 14 and 15 are left as they are.
                                            grid1.Rows = grid1.Rows + 1;
                                            grid1.Cell(grid1.Rows - 1, 10).Text = productoOk;
                                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;

                                            grid1.Cell(grid1.Rows - 1, 2).Text =
                                                (Convert.ToDouble(cantunitaria) * Convert.ToDouble(cantpromocion))
                                                .ToString("##,##0.00");
                                            grid1.Cell(grid1.Rows - 1, 3).Text =
                                                $@"{um2}-{producto}";
                                            // The threshold matches the enough-stock path. Example
                                            // with pm 48.00 and equivalencia 6: 6 units show 8.00
                                            // each and total 48.00.
                                            if (_PrecioMayoristaCantidadMayor)
                                            {
                                                if (Convert.ToDouble(cantunitaria) < Convert.ToDouble(equivalencia))
                                                {
                                                    grid1.Cell(grid1.Rows - 1, 4).Text = pmdetalle;
                                                    grid1.Cell(grid1.Rows - 1, 5).Text =
                                                        (Convert.ToDouble(pmdetalle) * Convert.ToDouble(cantunitaria))
                                                        .ToString("##,##0.00");
                                                }
                                                else
                                                {
                                                    grid1.Cell(grid1.Rows - 1, 4).Text =
                                                        (Convert.ToDouble(pm) / Convert.ToDouble(equivalencia))
                                                        .ToString(
                                                            "##,##0.00");
                                                    grid1.Cell(grid1.Rows - 1, 5).Text =
                                                        (Convert.ToDouble(pm) / Convert.ToDouble(equivalencia) *
                                                         Convert.ToDouble(cantunitaria)).ToString("##,##0.00");
                                                }
                                            }
                                            else
                                            {
                                                grid1.Cell(grid1.Rows - 1, 4).Text = pmdetalle;
                                                grid1.Cell(grid1.Rows - 1, 5).Text =
                                                    (Convert.ToDouble(pmdetalle) * Convert.ToDouble(cantunitaria))
                                                    .ToString("##,##0.00");
                                            }

                                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                            if (!_UsarICE)
                                            {
                                                grid1.Cell(grid1.Rows - 1, 19).Text = "0.00000";
                                                grid1.Cell(grid1.Rows - 1, 20).Text = "0.00000";
                                            }
                                            else
                                            {
                                                // Example: 12 units, CANT_PROMOCION 1, rate 1.20000
                                                // and equivalencianeto 12 give 1.20000.
                                                grid1.Cell(grid1.Rows - 1, 19).Text =
                                                    Math.Round(
                                                        Convert.ToDouble(cantunitaria) * Convert.ToDouble(cantpromocion) *
                                                        Convert.ToDouble(t_ice) / Convert.ToDouble(equivalencianeto),5)
                                                        .ToString("##,##0.00000");
                                                grid1.Cell(grid1.Rows - 1, 20).Text = t_ice;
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
                                            grid1.Cell(grid1.Rows - 1, 18).Text = _ValorEquivalenciaDetalle1;

                                            grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.Yellow;
                                            grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.Yellow;
                                            grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.Yellow;
                                            grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.Yellow;
                                            grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.Yellow;
                                        }
                                        else
                                        {
                                            // The same unit merge as in the enough-stock branch,
                                            // with the threshold tested on the combined displayed
                                            // quantity.
                                            var cantediteronum = TipoDouble(grid1.Cell(retorno2, 2).Text) /
                                                                     Convert.ToDouble(cantpromocion) +
                                                                     Convert.ToDouble(cantunitaria);
                                            // Example: a column 2 of 3.00, CANT_PROMOCION 1 and 2
                                            // entered give 5.00 displayed and 5 entered.
                                            var cantediterostr = TipoDouble(grid1.Cell(retorno2, 2).Text) +
                                                                     Convert.ToDouble(cantunitaria) *
                                                                     Convert.ToDouble(cantpromocion);
                                            grid1.Cell(retorno2, 2).Text = cantediterostr.ToString("##,##0.00");
                                            double totnum;
                                            if (_PrecioMayoristaCantidadMayor)
                                            {
                                                // Continuing the example, a combined 5 stays below
                                                // an equivalencia of 6, so the line keeps pmdetalle
                                                // and column 4 is not rewritten.
                                                if (Convert.ToDouble(cantediterostr) <
                                                    Convert.ToDouble(equivalencia))
                                                    totnum = TipoDouble(pmdetalle) * cantediteronum;
                                                else
                                                {
                                                    totnum = Convert.ToDouble(pm) / Convert.ToDouble(equivalencia) *
                                                             cantediteronum;
                                                    grid1.Cell(retorno2, 4).Text =
                                                        (Convert.ToDouble(pm) / Convert.ToDouble(equivalencia))
                                                        .ToString(
                                                            "##,##0.00");
                                                }
                                            }
                                            else
                                            {
                                                totnum = TipoDouble(pmdetalle) * cantediteronum;
                                            }

                                            // Continuing the example, a pmdetalle of 9.00 gives
                                            // the five units a total of 45.00.
                                            grid1.Cell(retorno2, 5).Text = totnum.ToString("##,##0.00");
                                            grid1.Cell(retorno2, 13).Text = nit;
                                            if (!_UsarICE)
                                            {
                                                grid1.Cell(retorno2, 19).Text = "0.00000";
                                                grid1.Cell(retorno2, 20).Text = "0.00000";
                                            }
                                            else
                                            {
                                                grid1.Cell(retorno2, 19).Text =
                                                    Math.Round(
                                                        Convert.ToDouble(cantediterostr) *
                                                        Convert.ToDouble(t_ice) / Convert.ToDouble(equivalencianeto),5)
                                                        .ToString("##,##0.00000");
                                                grid1.Cell(retorno2, 20).Text = t_ice;
                                            }

                                            grid1.Cell(retorno2, 3).Text =
                                                $@"{um2}-{producto}";
                                            grid1.Range(retorno2, 1, retorno2, 2).SelectCells();
                                            ActualizaBotonExtras();
                                            grid1.Cell(retorno2, 3).WrapText = true;
                                            grid1.Row(retorno2).AutoFit();
                                            if (LocalLLevar)
                                            {
                                                grid1.Cell(retorno2, 1).ForeColor = Color.DodgerBlue;
                                                grid1.Cell(retorno2, 2).ForeColor = Color.DodgerBlue;
                                                grid1.Cell(retorno2, 3).ForeColor = Color.DodgerBlue;
                                                grid1.Cell(retorno2, 4).ForeColor = Color.DodgerBlue;
                                                grid1.Cell(retorno2, 5).ForeColor = Color.DodgerBlue;
                                                grid1.Cell(retorno2, 11).Text = "L";
                                            }
                                            else
                                            {
                                                grid1.Cell(retorno2, 1).ForeColor = Color.Red;
                                                grid1.Cell(retorno2, 2).ForeColor = Color.Red;
                                                grid1.Cell(retorno2, 3).ForeColor = Color.Red;
                                                grid1.Cell(retorno2, 4).ForeColor = Color.Red;
                                                grid1.Cell(retorno2, 5).ForeColor = Color.Red;
                                                grid1.Cell(retorno2, 11).Text = "P";
                                            }

                                            grid1.Cell(retorno2, 17).Text = "U";
                                            grid1.Cell(retorno2, 18).Text = _ValorEquivalenciaDetalle1;

                                            grid1.Cell(retorno2, 1).BackColor = Color.Yellow;
                                            grid1.Cell(retorno2, 2).BackColor = Color.Yellow;
                                            grid1.Cell(retorno2, 3).BackColor = Color.Yellow;
                                            grid1.Cell(retorno2, 4).BackColor = Color.Yellow;
                                            grid1.Cell(retorno2, 5).BackColor = Color.Yellow;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without the recipe check, the unit line is added or merged with no
                            // stock query, whatever quantity was entered.
                            if (retorno2 == 0)
                            {
                                // Without the recipe check a new unit row also gets columns 14 and
                                // 15, as on the enough-stock unit path.
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = productoOk;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;

                                grid1.Cell(grid1.Rows - 1, 2).Text =
                                    (Convert.ToDouble(cantunitaria) * Convert.ToDouble(cantpromocion))
                                    .ToString("##,##0.00");
                                grid1.Cell(grid1.Rows - 1, 3).Text =
                                    $@"{um2}-{producto}";
                                if (_PrecioMayoristaCantidadMayor)
                                {
                                    // Example with equivalencia 10: 9 units entered use pmdetalle,
                                    // while 10 units entered use pm / 10.
                                    if (Convert.ToDouble(cantunitaria) < Convert.ToDouble(equivalencia))
                                    {
                                        grid1.Cell(grid1.Rows - 1, 4).Text = pmdetalle;
                                        grid1.Cell(grid1.Rows - 1, 5).Text =
                                            (Convert.ToDouble(pmdetalle) * Convert.ToDouble(cantunitaria)).ToString(
                                                "##,##0.00");
                                    }
                                    else
                                    {
                                        // With pm 55.00 and equivalencia 10, column 4 shows 5.50
                                        // and 10 units total 55.00.
                                        grid1.Cell(grid1.Rows - 1, 4).Text =
                                            (Convert.ToDouble(pm) / Convert.ToDouble(equivalencia)).ToString("##,##0.00");
                                        grid1.Cell(grid1.Rows - 1, 5).Text =
                                            (Convert.ToDouble(pm) / Convert.ToDouble(equivalencia) *
                                             Convert.ToDouble(cantunitaria)).ToString("##,##0.00");
                                    }
                                }
                                else
                                {
                                    grid1.Cell(grid1.Rows - 1, 4).Text = pmdetalle;
                                    grid1.Cell(grid1.Rows - 1, 5).Text =
                                        (Convert.ToDouble(pmdetalle) * Convert.ToDouble(cantunitaria)).ToString(
                                            "##,##0.00");
                                }

                                grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                grid1.Cell(grid1.Rows - 1, 14).Text = especial;
                                grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel0;
                                if (!_UsarICE)
                                {
                                    grid1.Cell(grid1.Rows - 1, 19).Text = "0.00000";
                                    grid1.Cell(grid1.Rows - 1, 20).Text = "0.00000";
                                }
                                else
                                {
                                    // Example: 24 units, CANT_PROMOCION 1, rate 0.50000 and
                                    // equivalencianeto 12 give 1.00000.
                                    grid1.Cell(grid1.Rows - 1, 19).Text =
                                        Math.Round(
                                            Convert.ToDouble(cantunitaria) * Convert.ToDouble(cantpromocion) *
                                            Convert.ToDouble(t_ice) / Convert.ToDouble(equivalencianeto),5)
                                            .ToString("##,##0.00000"); //ICE TOTAL
                                    grid1.Cell(grid1.Rows - 1, 20).Text = t_ice;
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
                                grid1.Cell(grid1.Rows - 1, 18).Text = _ValorEquivalenciaDetalle1;
                                grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.Yellow;
                                grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.Yellow;
                                grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.Yellow;
                                grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.Yellow;
                                grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.Yellow;
                            }
                            else
                            {
                                // The unit merge without the recipe check follows the same rules:
                                // column 4 changes only at or above equivalencia, and the total
                                // uses the combined entered quantity.
                                var cantediteronum = TipoDouble(grid1.Cell(retorno2, 2).Text) /
                                                         Convert.ToDouble(cantpromocion) +
                                                         Convert.ToDouble(cantunitaria);
                                // Example: a column 2 of 10.00, CANT_PROMOCION 1 and 2 entered
                                // give 12.00 displayed and 12 entered.
                                var cantediterostr = TipoDouble(grid1.Cell(retorno2, 2).Text) +
                                                         Convert.ToDouble(cantunitaria) *
                                                         Convert.ToDouble(cantpromocion);
                                grid1.Cell(retorno2, 2).Text = cantediterostr.ToString("##,##0.00");
                                double totnum;
                                if (_PrecioMayoristaCantidadMayor)
                                {
                                    // Continuing with equivalencia 12: 12 is not below 12, so the
                                    // line moves to pm / 12 and column 4 is rewritten.
                                    if (Convert.ToDouble(cantediterostr) < Convert.ToDouble(equivalencia))
                                        totnum = TipoDouble(pmdetalle) * cantediteronum;
                                    else
                                    {
                                        // Continuing the example, pm 60.00 gives a total of 5.00 ×
                                        // 12 = 60.00.
                                        totnum = Convert.ToDouble(pm) / Convert.ToDouble(equivalencia) * cantediteronum;
                                        grid1.Cell(retorno2, 4).Text =
                                            (Convert.ToDouble(pm) / Convert.ToDouble(equivalencia)).ToString(
                                                "##,##0.00");
                                    }
                                }
                                else
                                {
                                    totnum = TipoDouble(pmdetalle) * cantediteronum;
                                }

                                grid1.Cell(retorno2, 5).Text = totnum.ToString("##,##0.00");
                                grid1.Cell(retorno2, 13).Text = nit;
                                if (!_UsarICE)
                                {
                                    grid1.Cell(retorno2, 19).Text = "0.00000";
                                    grid1.Cell(retorno2, 20).Text = "0.00000";
                                }
                                else
                                {
                                    // Continuing the example, 12.00 × a rate of 0.60000 / an
                                    // equivalencianeto of 12 gives 0.60000.
                                    grid1.Cell(retorno2, 19).Text =
                                        Math.Round(
                                            Convert.ToDouble(cantediterostr) *
                                            Convert.ToDouble(t_ice) / Convert.ToDouble(equivalencianeto),5)
                                            .ToString("##,##0.00000");
                                    grid1.Cell(retorno2, 20).Text = t_ice;
                                }
                                grid1.Cell(retorno2, 3).Text = $@"{um2}-{producto}";
                                grid1.Range(retorno2, 1, retorno2, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(retorno2, 3).WrapText = true;
                                grid1.Row(retorno2).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(retorno2, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(retorno2, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(retorno2, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(retorno2, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(retorno2, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(retorno2, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(retorno2, 1).ForeColor = Color.Red;
                                    grid1.Cell(retorno2, 2).ForeColor = Color.Red;
                                    grid1.Cell(retorno2, 3).ForeColor = Color.Red;
                                    grid1.Cell(retorno2, 4).ForeColor = Color.Red;
                                    grid1.Cell(retorno2, 5).ForeColor = Color.Red;
                                    grid1.Cell(retorno2, 11).Text = "P";
                                }

                                grid1.Cell(retorno2, 17).Text = "U";
                                grid1.Cell(retorno2, 18).Text = _ValorEquivalenciaDetalle1;
                                grid1.Cell(retorno2, 1).BackColor = Color.Yellow;
                                grid1.Cell(retorno2, 2).BackColor = Color.Yellow;
                                grid1.Cell(retorno2, 3).BackColor = Color.Yellow;
                                grid1.Cell(retorno2, 4).BackColor = Color.Yellow;
                                grid1.Cell(retorno2, 5).BackColor = Color.Yellow;
                            }
                        }
                    }

                    // Totals must be recalculated before the voucher comparison below, because
                    // that comparison reads Bs.Text.
                    RecalculoTotalesFacturacion();

                    // This only recolours: a total above a nonzero voucher value turns Bs,
                    // Literal, label1 and label2 red, and the product stays in the grid. Any other
                    // case, including no voucher at all, sets them back to WhiteSmoke. The single
                    // & evaluates both comparisons every time.
                    if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR & ValesQR.ValorValeQR != 0)
                    {
                        // Example: with a voucher value of 100, a recalculated Bs of 120.50 turns
                        // these four labels red. A Bs of exactly 100 leaves them WhiteSmoke,
                        // because the test is strictly greater.
                        Bs.ForeColor = Color.Red;
                        Literal.ForeColor = Color.Red;
                        label1.ForeColor = Color.Red;
                        label2.ForeColor = Color.Red;
                    }
                    else
                    {
                        // The else branch always resets the four labels, so when a later scan
                        // leaves the total at or under the voucher value, the red is cleared.
                        Bs.ForeColor = Color.WhiteSmoke;
                        Literal.ForeColor = Color.WhiteSmoke;
                        label1.ForeColor = Color.WhiteSmoke;
                        label2.ForeColor = Color.WhiteSmoke;
                    }
                }

                // This runs for every product that passed the company checks, including codes the
                // query did not find. The early returns inside the block skip it.
                HabilitacionFacturacion();

                // InsertaProductosAcumulados is the last step and runs only after
                // HabilitacionFacturacion has returned.
                InsertaProductosAcumulados();
            }
        }


    }
}
