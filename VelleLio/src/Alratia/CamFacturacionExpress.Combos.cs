/*
 * Adds products chosen as combo parts to the sale grid `grid1` and refreshes the sale totals. Each
 * method first checks the voucher company rule, then looks up the product's NIT, name and price
 * through `_MenuVentasControlador`. It then writes or updates a grid row with code, quantity,
 * price, totals and combo keys, and colours it by the `LocalLLevar` mode. Both methods then
 * recompute the amount, the `Ice` sum and the amount in words, flag totals above `Vales.ValorVale`
 * in red, and end with `HabilitacionFacturacion` and `InsertaProductosAcumulados`. The shared
 * fields `_Empresa` and `_SwEmpresas` carry the reference company between calls.
 */
using System;
using System.Data;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using DataAccessLayer;
using FlexCell;
using Microsoft.PointOfService;
using System.ServiceProcess;


namespace VelleLio.Alratia
{
    public partial class CamFacturacionExpress : Form
    {
        /// <summary>
        /// Adds a special-combo item under `padreCombo`. If a matching row already exists, its
        /// quantity grows by one instead of adding a row.
        /// </summary>
        public void ArmaGrillaVentaComboEspecial(string CodigoProducto, string padreCombo, string nombreProducto)
        {   //IMPORTANTE NUNCA AGREGAR REGISTROS POR AQUI SIEMPER USAR => InsertaProductosAcumulados();

            // The company check runs only when a voucher amount is set; with `ValorVale` 0 any
            // company's product is accepted.
            if (Vales.ValorVale != 0)
            {
                if (grid1.Rows > 1)
                {
                    // With more than one grid row, the product's company is compared to the stored
                    // `_Empresa`. Otherwise this product's company becomes the reference for later
                    // items.
                    if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != _Empresa)
                        _SwEmpresas = true;
                }
                else
                    _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);

                // On a company mismatch the flag is cleared so the next call starts fresh. The
                // early return skips both the grid and the trailing `HabilitacionFacturacion` and
                // `InsertaProductosAcumulados` calls.
                if (_SwEmpresas)
                {
                    MessageBox.Show(
                        "El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise",
                        "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _SwEmpresas = false;
                    return;
                }
            }

            // Only the first returned row is read. An empty result leaves the grid and totals
            // untouched, but the two trailing calls still run.
            DataTable dt = _MenuVentasControlador.ConsultaProductos(CodigoProducto);

            if (dt.Rows.Count > 0)
            {
                var nit = dt.Rows[0]["NIT"].ToString();
                string articulo;
                // `_UsarNombreBoton` decides whether the caller's button label or the catalogue
                // `ARTICULO` text is shown.
                articulo = _UsarNombreBoton ? nombreProducto : dt.Rows[0]["ARTICULO"].ToString();

                string variable2 = articulo;
                var precio = dt.Rows[0]["PRECIO"].ToString();
                string local = "";

                // "L" or "P" mirrors `LocalLLevar` and is the mode key passed to the duplicate
                // search, so the same product in the other mode gets its own row.
                if (LocalLLevar) { local = "L"; }
                else { local = "P"; }

                string fila2 = padreCombo;
                // Returns 0 when no row matches code, mode, parent combo and
                // `_ComboEspecialnivel1`; otherwise it returns the row index to increment.
                int filaEncontrada = BuscaRepetidos(CodigoProducto, local, fila2, _ComboEspecialnivel1, "");

                bool wl_recetasaborcombo = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));

                // New row at index `Rows - 1` after growing the grid. Column 2 is quantity, 4 unit
                // price, 5 line total (equal to price for quantity 1), 13 NIT, 14 the parent combo
                // key, 15 the first-level combo value and 1 the product code.
                if (filaEncontrada == 0)
                {
                    //Maneja Precios y Validacion de grilla
                    grid1.Rows = grid1.Rows + 1;
                    grid1.Cell(grid1.Rows - 1, 10).Text = variable2;
                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                    grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                    grid1.Cell(grid1.Rows - 1, 3).Text = articulo;
                    grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                    grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                    grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                    grid1.Cell(grid1.Rows - 1, 14).Text = fila2;
                    grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel1;
                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                    // Selecting columns 1–2 of the new row makes it the current row before
                    // `ActualizaBotonExtras` runs.
                    grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    grid1.Row(grid1.Rows - 1).AutoFit();

                    ActualizaBotonExtras();

                    // Black on DodgerBlue marks "L" rows and white on Red marks "P" rows. Column
                    // 11 stores the same letter, and the duplicate search uses it as the mode key.
                    if (LocalLLevar)
                    {
                        grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Black;
                        grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Black;
                        grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Black;
                        grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Black;
                        grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Black;

                        grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.DodgerBlue;

                        grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                    }
                    else
                    {
                        grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.White;
                        grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.White;
                        grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.White;
                        grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.White;
                        grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.White;

                        grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.Red;
                        grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.Red;
                        grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.Red;
                        grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.Red;
                        grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.Red;

                        grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                    }
                }
                else
                {
                    //Maneja Precios y Validacion de grilla
                    double Cantidad = TipoDouble(grid1.Cell(filaEncontrada, 2).Text) + 1;
                    Cantidad = Convert.ToDouble(Cantidad);
                    grid1.Cell(filaEncontrada, 2).Text = Cantidad.ToString("##,##0.00");
                    // Only quantity and line total change; column 4 keeps the unit price. Example:
                    // existing quantity "2.00" becomes 3, and with price "15" column 5 becomes
                    // "45.00" (separators follow the current culture).
                    var totalRow = (TipoDouble(precio) * Cantidad);
                    grid1.Cell(filaEncontrada, 5).Text = totalRow.ToString("##,##0.00");

                    grid1.Cell(filaEncontrada, 13).Text = nit; //si es Aumentado el Valor de la grid


                    // The name is rewritten, so a later call with a different button label
                    // replaces the shown text.
                    grid1.Cell(filaEncontrada, 3).Text = articulo;
                    grid1.Range(filaEncontrada, 1, filaEncontrada, 2).SelectCells();
                    ActualizaBotonExtras();
                    grid1.Cell(filaEncontrada, 3).WrapText = true;
                    grid1.Row(filaEncontrada).AutoFit();

                    // Colours and the column 11 letter are reapplied using the current
                    // `LocalLLevar`, matching the mode the row was found under.
                    if (LocalLLevar)
                    {
                        grid1.Cell(filaEncontrada, 1).ForeColor = Color.Black;
                        grid1.Cell(filaEncontrada, 2).ForeColor = Color.Black;
                        grid1.Cell(filaEncontrada, 3).ForeColor = Color.Black;
                        grid1.Cell(filaEncontrada, 4).ForeColor = Color.Black;
                        grid1.Cell(filaEncontrada, 5).ForeColor = Color.Black;

                        grid1.Cell(filaEncontrada, 1).BackColor = Color.DodgerBlue;
                        grid1.Cell(filaEncontrada, 2).BackColor = Color.DodgerBlue;
                        grid1.Cell(filaEncontrada, 3).BackColor = Color.DodgerBlue;
                        grid1.Cell(filaEncontrada, 4).BackColor = Color.DodgerBlue;
                        grid1.Cell(filaEncontrada, 5).BackColor = Color.DodgerBlue;
                        grid1.Cell(filaEncontrada, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(filaEncontrada, 11).Text = "L";
                    }
                    else
                    {
                        grid1.Cell(filaEncontrada, 1).ForeColor = Color.White;
                        grid1.Cell(filaEncontrada, 2).ForeColor = Color.White;
                        grid1.Cell(filaEncontrada, 3).ForeColor = Color.White;
                        grid1.Cell(filaEncontrada, 4).ForeColor = Color.White;
                        grid1.Cell(filaEncontrada, 5).ForeColor = Color.White;

                        grid1.Cell(filaEncontrada, 1).BackColor = Color.Red;
                        grid1.Cell(filaEncontrada, 2).BackColor = Color.Red;
                        grid1.Cell(filaEncontrada, 3).BackColor = Color.Red;
                        grid1.Cell(filaEncontrada, 4).BackColor = Color.Red;
                        grid1.Cell(filaEncontrada, 5).BackColor = Color.Red;

                        grid1.Cell(filaEncontrada, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(filaEncontrada, 11).Text = "P";
                    }
                }



                // Totals are summed from the whole grid, not adjusted incrementally. `Bs` sums
                // column 5 line totals and `Ice` sums column 19.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                // Separators are stripped before `Numalet.ToCardinal` turns the amount into words,
                // shown upper-cased in `Literal`.
                _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = _Literalbs.ToUpper();

                // The total and its labels turn red only when a voucher amount is set and
                // exceeded. Example: `ValorVale` 100 with `Bs` 120.00 is red, and `Bs` 100.00
                // stays WhiteSmoke.
                if ((TipoDouble(Bs.Text) > Vales.ValorVale) & (Vales.ValorVale != 0))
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

            // Runs whether or not the product lookup returned rows, but not after a company
            // rejection.
            HabilitacionFacturacion();

            InsertaProductosAcumulados();
        }
        /// <summary>
        /// Adds a flavour item to a combo. Unlike `ArmaGrillaVentaComboEspecial`, it always appends
        /// a new row and never merges with an existing one.
        /// </summary>
        public void ArmaGrillaVentaComboSabores(string CodigoProducto, string padreCombo, string nombreProducto)
        {   //IMPORTANTE NUNCA AGREGAR REGISTROS POR AQUI SIEMPER USAR => InsertaProductosAcumulados();
            // Products rejected by `ValidaProductoSin` stop here, before the company check or any
            // grid change.
            if (!ValidaProductoSin(CodigoProducto)) return;


            // Same voucher company rule as in `ArmaGrillaVentaComboEspecial`; a mismatch resets
            // `_SwEmpresas` and aborts without the trailing calls.
            if (Vales.ValorVale != 0)
            {
                if (grid1.Rows > 1)
                {
                    if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != _Empresa)
                        _SwEmpresas = true;
                }
                else
                    _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);

                if (_SwEmpresas)
                {
                    MessageBox.Show(
                        "El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise",
                        "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _SwEmpresas = false;
                    return;
                }
            }

            DataTable dt = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
            // With no product rows, nothing is added, but `HabilitacionFacturacion` and
            // `InsertaProductosAcumulados` still run.
            if (dt.Rows.Count > 0)
            {
                var nit = dt.Rows[0]["NIT"].ToString();
                string articulo;


                articulo = _UsarNombreBoton ? nombreProducto : dt.Rows[0]["ARTICULO"].ToString();

                string variable2 = articulo;
                var precio = dt.Rows[0]["PRECIO"].ToString();
                string local = "";

                if (LocalLLevar) { local = "L"; }
                else { local = "P"; }

                // The key is built before the grid grows, so it uses the index of the current last
                // row. Example: `padreCombo` "7" with `grid1.Rows` 5 gives "7-4", and the new row
                // is then written at index 5.
                var fila2 = padreCombo + "-" + (grid1.Rows - 1);
                // The built key is shown in `lblCodPadre2` as well as stored in column 14 of the
                // new row.
                lblCodPadre2.Text = fila2;

                bool wl_recetasaborcombo = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));


                // No duplicate search here, so picking the same flavour twice yields two rows with
                // quantity "1.00" each.
                grid1.Rows = grid1.Rows + 1;
                grid1.Cell(grid1.Rows - 1, 10).Text = variable2;
                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                grid1.Cell(grid1.Rows - 1, 3).Text = articulo;
                grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                grid1.Cell(grid1.Rows - 1, 14).Text = fila2;
                // Column 15 takes `_ComboEspecialnivel1` as it stands at call time, tying the
                // flavour to the current first-level combo value.
                grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel1;
                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                grid1.Row(grid1.Rows - 1).AutoFit();

                ActualizaBotonExtras();
                // Same mode colouring as special combos: "L" is black on DodgerBlue and "P" is
                // white on Red, with the letter kept in column 11.
                if (LocalLLevar)
                {
                    grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Black;
                    grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Black;
                    grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Black;
                    grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Black;
                    grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Black;

                    grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.DodgerBlue;
                    grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.DodgerBlue;
                    grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.DodgerBlue;
                    grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.DodgerBlue;
                    grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.DodgerBlue;
                    grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                    grid1.Cell(grid1.Rows - 1, 11).Text = "L";

                }
                else
                {
                    grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.White;
                    grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.White;
                    grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.White;
                    grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.White;
                    grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.White;

                    grid1.Cell(grid1.Rows - 1, 1).BackColor = Color.Red;
                    grid1.Cell(grid1.Rows - 1, 2).BackColor = Color.Red;
                    grid1.Cell(grid1.Rows - 1, 3).BackColor = Color.Red;
                    grid1.Cell(grid1.Rows - 1, 4).BackColor = Color.Red;
                    grid1.Cell(grid1.Rows - 1, 5).BackColor = Color.Red;
                    grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                    grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                }

                // Totals are recomputed from all rows so the new flavour's price in column 5 is
                // included.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = _Literalbs.ToUpper();

                // Voucher overrun colouring is identical to `ArmaGrillaVentaComboEspecial`; a zero
                // `ValorVale` always leaves the labels WhiteSmoke.
                if ((TipoDouble(Bs.Text) > Vales.ValorVale) & (Vales.ValorVale != 0))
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

            // Billing controls are refreshed after the grid changes, and
            // `InsertaProductosAcumulados` runs last.
            HabilitacionFacturacion();

            InsertaProductosAcumulados();
        }


    }
}
