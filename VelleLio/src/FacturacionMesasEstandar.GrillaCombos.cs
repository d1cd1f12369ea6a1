/*
 * Adds products chosen inside combos to the sale grid `grid1` and keeps the form's totals in step
 * with it. `ArmaGrillaVentaComboEspecial` and `ArmaGrillaVentaComboSabores` share the same flow:
 * check the product, look it up with `Menu3.ConsultaProductos`, write or update a grid row, then
 * call `RecalculoTotalesFacturacion`. After that they colour the totals according to the QR
 * voucher limit and call `HabilitacionFacturacion` and `InsertaProductosAcumulados`. Both read and
 * write the shared fields `empresa` and `swEmpresas`, and read `LocalLLevar` and
 * `comboEspecialnivel1`. The special-combo path merges repeated products into one row, while the
 * flavours path always adds a new row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using CommonClass;
using FlexCell;


namespace VelleLio
{
    public partial class FacturacionMesasEstandar : Form
    {
        /// <summary>
        /// Rebuilds the footer from the grid alone: Bs gets the sum of column 5 (line totals) and
        /// Ice the sum of column 19, both formatted with "##,##0.00", so 1234.5 shows as 1,234.50
        /// under a comma-grouping culture. Callers must run it after every grid change so that Bs
        /// holds the current total before they compare it.
        /// </summary>
        public void RecalculoTotalesFacturacion()
        {
                this.Bs.Text = this.SumaColumna(this.grid1, 5).ToString("##,##0.00");
                this.Ice.Text = this.SumaColumna(this.grid1, 19).ToString("##,##0.00");
                // The amount in words is built from Bs.Text after QuitarComas, not from the raw
                // sum, so it always matches the figure the user sees. It is stored in `Literalbs`
                // and shown in upper case.
                this.Literalbs = Numalet.ToCardinal(this.QuitarComas(this.Bs.Text));
                this.Literal.Text = this.Literalbs.ToUpper();
        }

        private bool validaProductoTerceros(string CodigoProducto)
        {
            return false;
        }


        /// <summary>
        /// Adds one unit of a combo component under the parent `padreCombo`. When `BuscaRepetidos`
        /// finds a matching row, that row's quantity grows by one instead of a new row being added.
        /// </summary>
        public void ArmaGrillaVentaComboEspecial(string CodigoProducto, string padreCombo)
        {


            // A rejected product ends the method before the grid, totals or
            // `HabilitacionFacturacion` are touched.
            if (IFacturacion.validaProductoTerceros(CodigoProducto) == false)
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }


            // The single-company rule applies only while a QR voucher amount is active (nonzero).
            // The first product fixes `empresa`, and any later product from another company sets
            // `swEmpresas`.
            if (ValesQR.ValorValeQR != 0)
            {
                // With no row past row 0 the grid holds no products yet, so this product's company
                // becomes the reference in `empresa` instead of being compared against it.
                if (grid1.Rows > 1)
                {
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa)
                        swEmpresas = true;
                }
                else
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);

                // `swEmpresas` is cleared right after the warning so that the next product is
                // judged on its own. Otherwise one mismatch would block every later addition.
                if (swEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    swEmpresas = false;
                    return;
                }
            }

            // When the lookup returns no rows, nothing is added to the grid, but
            // `HabilitacionFacturacion` and `InsertaProductosAcumulados` still run at the end.
            DataTable productosConsulta = Menu3.ConsultaProductos(CodigoProducto);
            if (productosConsulta.Rows.Count > 0)
            {

                // Only the first result row is read. The NIT, article name and price are kept as
                // text and copied straight into grid cells.
                string a = productosConsulta.Rows[0]["NIT"].ToString();
                string producto = productosConsulta.Rows[0]["ARTICULO"].ToString();
                string producto2 = producto;
                string precio = productosConsulta.Rows[0]["PRECIO"].ToString();
                string str2 = "";
                // "L" or "P" follows `LocalLLevar`. It is passed to `BuscaRepetidos` as part of
                // the match and is also written to column 11 further down.
                if (LocalLLevar)
                {
                    str2 = "L";
                }
                else
                {
                    str2 = "P";
                }
                string b = padreCombo;
                // Returns the grid row to merge into, or 0 when there is none. The product code,
                // L/P flag, parent combo and `comboEspecialnivel1` are the values it matches on.
                int rowsi = this.BuscaRepetidos(CodigoProducto, str2, b, this.comboEspecialnivel1, "");
               

                double num2, num3;
                bool wlreceta = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));

                // New row layout: 1 code, 2 quantity "1.00", 3 name, 4 unit price, 5 line total
                // (equal to the price for one unit), 10 a copy of the name, 11 L/P, 13 NIT, 14
                // parent combo, 15 `comboEspecialnivel1`.
                if (rowsi == 0)
                {
                    // Growing `Rows` by one makes `grid1.Rows - 1` the index of the new row, and
                    // every cell write below relies on that index.
                    grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = producto2;
                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                    grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                    grid1.Cell(grid1.Rows - 1, 3).Text = producto;
                    grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                    grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                    grid1.Cell(grid1.Rows - 1, 13).Text = a;
                    grid1.Cell(grid1.Rows - 1, 14).Text = b;
                    grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel1;
                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;

                    // The new row becomes the selection before `ActualizaBotonExtras` runs.
                    grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    grid1.Row(grid1.Rows - 1).AutoFit();
                    ActualizaBotonExtras();
                    // Rows for the "L" case are drawn black on DodgerBlue, and others white on
                    // red, over columns 1 to 5 with an italic name. The same flag letter goes into
                    // column 11.
                    if (LocalLLevar)
                    {
                        grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.Black;

                        grid1.Cell(grid1.Rows - 1, 1).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 2).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 3).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 4).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 5).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, System.Drawing.FontStyle.Italic);
                        grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                    }
                    else
                    {
                        grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.White;

                        grid1.Cell(grid1.Rows - 1, 1).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 2).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 3).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 4).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 5).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, System.Drawing.FontStyle.Italic);
                        grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                    }

                }
                else
                {


                    // Merging adds one unit to the existing quantity. For example, a cell showing
                    // "2.00" becomes 3 and is written back as "3.00".
                    num2 = this.TipoDouble(this.grid1.Cell(rowsi, 2).Text) + 1.0;
                    num2 = System.Convert.ToDouble(num2);
                    this.grid1.Cell(rowsi, 2).Text = num2.ToString("##,##0.00");
                    // The line total is rebuilt from the price just queried, not from column 4.
                    // With a price of 15.50 and a quantity of 3, column 5 becomes "46.50". Column
                    // 4 itself is left unchanged.
                    num3 = this.TipoDouble(precio) * num2;
                    this.grid1.Cell(rowsi, 5).Text = num3.ToString("##,##0.00");
                    this.grid1.Cell(rowsi, 13).Text = a;
                        this.grid1.Cell(rowsi, 3).Text = producto;
                    this.grid1.Range(rowsi, 1, rowsi, 2).SelectCells();
                    this.ActualizaBotonExtras();
                    this.grid1.Cell(rowsi, 3).WrapText = true;
                    this.grid1.Row(rowsi).AutoFit();

                    // The merged row's colours and column 11 are set again from the current
                    // `LocalLLevar`.
                    if (LocalLLevar)
                    {
                        grid1.Cell(rowsi, 1).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(rowsi, 2).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(rowsi, 3).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(rowsi, 4).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(rowsi, 5).ForeColor = System.Drawing.Color.Black;

                        grid1.Cell(rowsi, 1).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(rowsi, 2).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(rowsi, 3).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(rowsi, 4).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(rowsi, 5).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(rowsi, 3).Font = new System.Drawing.Font(grid1.Font, System.Drawing.FontStyle.Italic);
                        grid1.Cell(rowsi, 11).Text = "L";
                    }
                    else
                    {
                        grid1.Cell(rowsi, 1).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(rowsi, 2).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(rowsi, 3).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(rowsi, 4).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(rowsi, 5).ForeColor = System.Drawing.Color.White;

                        grid1.Cell(rowsi, 1).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(rowsi, 2).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(rowsi, 3).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(rowsi, 4).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(rowsi, 5).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(rowsi, 3).Font = new System.Drawing.Font(grid1.Font, System.Drawing.FontStyle.Italic);
                        grid1.Cell(rowsi, 11).Text = "P";
                    }
                }

                // Totals are recalculated first so that the comparison below reads the new Bs
                // value.
                this.RecalculoTotalesFacturacion();
                // Bs and its labels turn red when a voucher amount is set and the total exceeds
                // it. For example, with a voucher of 100 and a total of 120.00 the labels go red,
                // and with no voucher (0) they always stay WhiteSmoke. The single `&` evaluates
                // both sides, which is harmless here.
                if (this.TipoDouble(this.Bs.Text) > ValesQR.ValorValeQR & (ValesQR.ValorValeQR != 0d))
                {
                    this.Bs.ForeColor = Color.Red;
                    this.Literal.ForeColor = Color.Red;
                    this.label1.ForeColor = Color.Red;
                    this.label2.ForeColor = Color.Red;
                }
                else
                {
                    this.Bs.ForeColor = Color.WhiteSmoke;
                    this.Literal.ForeColor = Color.WhiteSmoke;
                    this.label1.ForeColor = Color.WhiteSmoke;
                    this.label2.ForeColor = Color.WhiteSmoke;
                }
            }
            // These two calls run whether or not a product was found, but not when a validation
            // check returned early.
            this.HabilitacionFacturacion();

            this.InsertaProductosAcumulados();

        }


        /// <summary>
        /// Adds a flavour of a combo as its own row on every call. Unlike the special-combo path,
        /// it never looks for repeats, so choosing the same flavour twice gives two rows.
        /// </summary>
        public void ArmaGrillaVentaComboSabores(string CodigoProducto, string padreCombo)
        {
            if (IFacturacion.validaProductoTerceros(CodigoProducto) == false)
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Uses the same voucher company check as the special combo, sharing `empresa` and
            // `swEmpresas` with it.
            if (ValesQR.ValorValeQR != 0)
            {
                if (grid1.Rows > 1)
                {
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa)
                        swEmpresas = true;
                }
                else
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);

                if (swEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    swEmpresas = false;
                    return;
                }
            }
            // An empty lookup adds nothing, but `HabilitacionFacturacion` and
            // `InsertaProductosAcumulados` still run afterwards.
            DataTable productosConsulta = Menu3.ConsultaProductos(CodigoProducto);
            if (productosConsulta.Rows.Count > 0)
            {
                string a = productosConsulta.Rows[0]["NIT"].ToString();
                string producto = productosConsulta.Rows[0]["ARTICULO"].ToString();
                string producto2 = producto;
                string precio = productosConsulta.Rows[0]["PRECIO"].ToString();
                string str3 = "";
                if (LocalLLevar)
                {
                    str3 = "L";
                }
                else
                {
                    str3 = "P";
                }
                // The key is built before the grid grows, so it joins the parent with the index of
                // the row that is last at that moment. For example, "C12" with 4 rows gives
                // "C12-3", while the new flavour itself lands at row 4. The key is shown in
                // `lblCodPadre2` and stored in column 14.
                string b = padreCombo + "-" + (grid1.Rows - 1).ToString();
                lblCodPadre2.Text = b;
                bool wlreceta = System.Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));

                    // Writes the same column layout and L/P colouring as a new special-combo row,
                    // except that column 14 holds the composite key instead of the bare parent
                    // code.
                    grid1.Rows = grid1.Rows + 1;
                    grid1.Cell(grid1.Rows - 1, 10).Text = producto2;
                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                    grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                    grid1.Cell(grid1.Rows - 1, 3).Text = producto;
                    grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                    grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                    grid1.Cell(grid1.Rows - 1, 13).Text = a;
                    grid1.Cell(grid1.Rows - 1, 14).Text = b;
                    grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel1;
                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;

                    grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    grid1.Row(grid1.Rows - 1).AutoFit();
                    ActualizaBotonExtras();
                    if (LocalLLevar)
                    {
                        grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.Black;
                        grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.Black;

                        grid1.Cell(grid1.Rows - 1, 1).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 2).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 3).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 4).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 5).BackColor = System.Drawing.Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, System.Drawing.FontStyle.Italic);
                        grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                    }
                    else
                    {
                        grid1.Cell(grid1.Rows - 1, 1).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(grid1.Rows - 1, 2).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(grid1.Rows - 1, 3).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(grid1.Rows - 1, 4).ForeColor = System.Drawing.Color.White;
                        grid1.Cell(grid1.Rows - 1, 5).ForeColor = System.Drawing.Color.White;

                        grid1.Cell(grid1.Rows - 1, 1).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 2).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 3).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 4).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 5).BackColor = System.Drawing.Color.Red;
                        grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, System.Drawing.FontStyle.Italic);
                        grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                    }


                    // Recalculates before checking the voucher so that the red-or-WhiteSmoke
                    // decision sees the total that includes this flavour.
                    this.RecalculoTotalesFacturacion();
                    if (this.TipoDouble(this.Bs.Text) > ValesQR.ValorValeQR & (ValesQR.ValorValeQR != 0d))
                {
                    this.Bs.ForeColor = Color.Red;
                    this.Literal.ForeColor = Color.Red;
                    this.label1.ForeColor = Color.Red;
                    this.label2.ForeColor = Color.Red;
                }
                else
                {
                    this.Bs.ForeColor = Color.WhiteSmoke;
                    this.Literal.ForeColor = Color.WhiteSmoke;
                    this.label1.ForeColor = Color.WhiteSmoke;
                    this.label2.ForeColor = Color.WhiteSmoke;
                }

            }
            // These calls follow every path through the method except the two early returns from
            // the validation checks.
            this.HabilitacionFacturacion();

            this.InsertaProductosAcumulados();
        }


    }
}
