/*
 * Adds delivery combo items to the sale grid grid1 and keeps the form's totals in step with it.
 * ArmaGrillaVentaDeliveryComboEspecial looks up the product and either appends a row or, when
 * BuscaRepetidos finds a matching row, raises that row's quantity and subtotal.
 * ArmaGrillaVentaDeliveryComboSabores first runs a company check while an amount voucher is
 * active, then always appends a new row whose parent code carries a row-count suffix. When the
 * product is found, both colour the row by LocalLLevar, recompute Bs, Ice and the amount in words
 * from the grid, and flag the total against Vales.ValorVale. The form fields _Empresa, _SwEmpresas
 * and _ComboEspecialnivel1 carry state from one call to the next.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using BusinessLogic;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionExpress : System.Windows.Forms.Form
    {
        #region "funciones y procedimientos"
        /// <summary>
        /// Adds one unit of a special-combo item. Repeated picks of the same item under the same
        /// parent and level stack on one row instead of adding rows. Row layout used here: column 1
        /// code, 2 quantity, 3 description, 4 unit price, 5 subtotal, 10 display name, 11 L/P flag,
        /// 13 NIT, 14 parent code, 15 combo level.
        /// </summary>
        public void ArmaGrillaVentaDeliveryComboEspecial(string CodigoProducto, string padreCombo, string nombreProducto)
        {
            //Antes de todo validamos que el codigo no sea el de un menu sin configuracion minima
            if (!ValidaProductoSin(CodigoProducto))
                return;

            bool tWlreceta = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
            // declaracion de variables
            System.Data.DataTable selec;
            // cuerpo  de la función
            //busqueda en la base de datos
            selec = _MenuVentasControlador.ConsultaProductos(CodigoProducto);

            // An unknown code leaves the grid and totals untouched, but HabilitacionFacturacion at
            // the end still runs.
            if (selec.Rows.Count > 0)
            {
                string tDesc, tCampo1;
                string tnit = selec.Rows[0]["NIT"].ToString();
                // With _UsarNombreBoton set, the caller's button text replaces the description
                // from the query's first column.
                if (_UsarNombreBoton)
                    tDesc = nombreProducto;
                else
                    tDesc = selec.Rows[0][0].ToString();
                tCampo1 = tDesc;
                string tPrecio = selec.Rows[0][1].ToString();

                //bien ahora seleccionamos la codislocal  
                string tcodlocal = "";
                // The L/P code is part of the duplicate key, so the same product ordered once as L
                // and once as P gets two rows.
                if (LocalLLevar)
                {
                    tcodlocal = "L";
                }
                else
                {
                    tcodlocal = "P";
                }

                // The parent code is used as passed in, with no suffix, which is what lets
                // BuscaRepetidos match earlier rows of the same combo.
                string tcodpadre = padreCombo;
                //buscamos la duplicidad de los productos antes de insertarlos en la grilla

                int ifila = BuscaRepetidos(CodigoProducto, tcodlocal, tcodpadre, _ComboEspecialnivel1, "");

                // BuscaRepetidos returns 0 when no row matches, so a match can only be reported at
                // row 1 or later.
                if (ifila == 0)
                {
                    // The new row is always the last row, so every write below addresses
                    // grid1.Rows - 1.
                    grid1.Rows = grid1.Rows + 1;
                    //columna nueva que muestra el nombre original por que el codigo es muy grande
                    grid1.Cell(grid1.Rows - 1, 10).Text = tCampo1;
                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                    grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                    grid1.Cell(grid1.Rows - 1, 3).Text = tDesc;
                    grid1.Cell(grid1.Rows - 1, 4).Text = tPrecio;
                    grid1.Cell(grid1.Rows - 1, 5).Text = tPrecio;
                    grid1.Cell(grid1.Rows - 1, 13).Text = tnit;
                    grid1.Cell(grid1.Rows - 1, 14).Text = tcodpadre;
                    grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel1; // v5.8.7 aumento para reemplazar el codigoExterno

                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                    //seleccionando rango de celdas
                    grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    grid1.Row(grid1.Rows - 1).AutoFit();
                    // Runs after the new row is selected, so it sees the row just added.
                    ActualizaBotonExtras();
                    //  verificación de los colores
                    if (LocalLLevar)
                    {
                        // L rows get black text on DodgerBlue, P rows white text on red. The same
                        // letter is written to column 11 so the choice travels with the row.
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
                    // Only the quantity and subtotal change here. Example: quantity "2.00" and
                    // price "15.50" give tc = 3, so column 2 shows "3.00" and column 5 shows
                    // "46.50".
                    double tc = TipoDouble(grid1.Cell(ifila, 2).Text) + 1;
                    tc = Convert.ToDouble(tc);
                    grid1.Cell(ifila, 2).Text = tc.ToString("##,##0.00");
                    // The subtotal is recomputed from the freshly queried price times the whole
                    // quantity, not added to the old subtotal. Column 4 and the parent in column
                    // 14 stay as first written.
                    double tsubtotal = TipoDouble(tPrecio) * tc;
                    grid1.Cell(ifila, 5).Text = tsubtotal.ToString("##,##0.00");
                    grid1.Cell(ifila, 13).Text = tnit;
                    grid1.Cell(ifila, 3).Text = tDesc;
                    // The matched row is reselected before ActualizaBotonExtras, so that call
                    // works on the stacked row rather than on whatever row was selected before.
                    grid1.Range(ifila, 1, ifila, 2).SelectCells();
                    ActualizaBotonExtras();
                    //  verificación de las celdas
                    grid1.Cell(ifila, 3).WrapText = true;
                    grid1.Row(ifila).AutoFit();
                    if (LocalLLevar)
                    {
                        grid1.Cell(ifila, 1).ForeColor = Color.Black;
                        grid1.Cell(ifila, 2).ForeColor = Color.Black;
                        grid1.Cell(ifila, 3).ForeColor = Color.Black;
                        grid1.Cell(ifila, 4).ForeColor = Color.Black;
                        grid1.Cell(ifila, 5).ForeColor = Color.Black;
                        grid1.Cell(ifila, 1).BackColor = Color.DodgerBlue;
                        grid1.Cell(ifila, 2).BackColor = Color.DodgerBlue;
                        grid1.Cell(ifila, 3).BackColor = Color.DodgerBlue;
                        grid1.Cell(ifila, 4).BackColor = Color.DodgerBlue;
                        grid1.Cell(ifila, 5).BackColor = Color.DodgerBlue;
                        grid1.Cell(ifila, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(ifila, 11).Text = "L";
                    }
                    else
                    {
                        grid1.Cell(ifila, 1).ForeColor = Color.White;
                        grid1.Cell(ifila, 2).ForeColor = Color.White;
                        grid1.Cell(ifila, 3).ForeColor = Color.White;
                        grid1.Cell(ifila, 4).ForeColor = Color.White;
                        grid1.Cell(ifila, 5).ForeColor = Color.White;
                        grid1.Cell(ifila, 1).BackColor = Color.Red;
                        grid1.Cell(ifila, 2).BackColor = Color.Red;
                        grid1.Cell(ifila, 3).BackColor = Color.Red;
                        grid1.Cell(ifila, 4).BackColor = Color.Red;
                        grid1.Cell(ifila, 5).BackColor = Color.Red;
                        grid1.Cell(ifila, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(ifila, 11).Text = "P";
                    }
                }
                // Totals are rebuilt by summing whole columns rather than adjusted by the row's
                // change. The "##,##0.00" format adds thousands separators, for example 1234.5
                // becomes "1,234.50", so QuitarComas is applied before the amount is handed to
                // Numalet.ToCardinal.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = _Literalbs.ToUpper();
                // A ValorVale of 0 skips the limit. Otherwise a total above it turns the total,
                // the words and both labels red, and any total at or below it restores WhiteSmoke.
                if (TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0.0)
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

            // Called on every path past the initial validation, including when the product query
            // returns no rows.
            HabilitacionFacturacion();


        }
        /// <summary>
        /// Adds one unit of a flavour item to a combo. It never merges with existing rows, and it
        /// ends by calling InsertaProductosAcumulados.
        /// </summary>
        public void ArmaGrillaVentaDeliveryComboSabores(string CodigoProducto, string padreCombo, string nombreProducto)
        {
            //Antes de todo validamos que el codigo no sea el de un menu sin configuracion minima
            if (!ValidaProductoSin(CodigoProducto))
                return;

            // This check runs only while an amount voucher is active, meaning ValorVale is not 0.
            // Every product on the sale must then belong to the same company.
            if (Vales.ValorVale != 0.0)
            {
                if (grid1.Rows > 1)
                {
                    // With more than one row, the product's company is compared with _Empresa.
                    // With one row or fewer, the product's company becomes _Empresa instead.
                    if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != _Empresa)
                        _SwEmpresas = true;
                }
                else
                    _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);

                // _SwEmpresas is cleared before returning, so the next pick is judged on its own,
                // and nothing is added to the grid.
                if (_SwEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _SwEmpresas = false;
                    return;
                }
            }


            // declaracion de variables
            System.Data.DataTable selec;
            // cuerpo  de la función
            //busqueda en la base de datos
            selec = _MenuVentasControlador.ConsultaProductos(CodigoProducto);

            // The same lookup as the special combo, but the description and price are read by the
            // names ARTICULO and PRECIO instead of by column position.
            if (selec.Rows.Count > 0)
            {
                string tnit = selec.Rows[0]["NIT"].ToString();
                string tDesc;
                //columna nueva que muestra el nombre original por que el codigo es muy grande
                string tCampo1;

                if (_UsarNombreBoton)
                    tDesc = nombreProducto;
                else
                    tDesc = selec.Rows[0]["ARTICULO"].ToString();

                tCampo1 = tDesc;

                string tPrecio = selec.Rows[0]["PRECIO"].ToString();

                //bien ahora seleccionamos la codislocal  
                string tcodlocal = "";
                if (LocalLLevar)
                {
                    tcodlocal = "L";
                }
                else
                {
                    tcodlocal = "P";
                }

                // The suffix is taken before the row is added. Example: with grid1.Rows at 3 and
                // padreCombo "C", the code is "C-2" while the new row lands at index 3.
                // lblCodPadre2 shows the same value.
                string tcodpadre = padreCombo + "-" + (grid1.Rows - 1);
                lblCodPadre2.Text = tcodpadre;

                bool tWlreceta = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                // There is no BuscaRepetidos call here, so each call appends a row even for a code
                // already in the grid.
                grid1.Rows = grid1.Rows + 1;
                grid1.Cell(grid1.Rows - 1, 10).Text = tCampo1;
                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                // The quantity starts as "1.00", in the same format the stacking branch of the
                // special combo writes.
                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";

                grid1.Cell(grid1.Rows - 1, 3).Text = tDesc;
                grid1.Cell(grid1.Rows - 1, 4).Text = tPrecio;
                grid1.Cell(grid1.Rows - 1, 5).Text = tPrecio;
                grid1.Cell(grid1.Rows - 1, 13).Text = tnit;
                grid1.Cell(grid1.Rows - 1, 14).Text = tcodpadre;
                grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel1; // v5.8.7 aumento para reemplazar el codigoExterno

                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                //seleccionando rango de celdas
                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                grid1.Row(grid1.Rows - 1).AutoFit();
                ActualizaBotonExtras();
                //  verificación de los colores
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

                // Same total refresh as the special combo: Bs sums column 5, Ice sums column 19,
                // and the words are taken from Bs without its thousands separators.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = _Literalbs.ToUpper();
                // The voucher limit is applied to the new total here as well. A ValorVale of 0
                // leaves the labels WhiteSmoke.
                if (TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0.0)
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
            // Runs even when the product query returned nothing, after the company check has
            // passed.
            HabilitacionFacturacion();
            // Called only from the flavour path, after HabilitacionFacturacion.
            InsertaProductosAcumulados();
        }

        #endregion
    }
}
