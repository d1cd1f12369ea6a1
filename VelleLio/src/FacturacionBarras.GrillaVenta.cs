/*
 * Adds a product, given by its code and barcode, to the sale grid dgwProductos and then refreshes
 * the sale totals. ArmaGrillaVenta runs the entry checks and reads the product from
 * Menu3.ConsultaProductos. It then calls validaProductoGrilla, which sets the form's shared
 * Existe* flags, and stops on a wholesale/unit clash. Next it calls BuscaRepetidos to choose
 * between filling the row above the grid's last row and adding to a matching line. When
 * Principal.WL_RECETA is on, ingredient stock is checked first, and shortages are listed in
 * InsumosFaltantes and ContadorInsumosFaltantes. Afterwards the total, its words, the ICE sum, the
 * ValesQR balance and the institutional credit balance are recomputed from the grid, and the
 * cursor moves to the last row.
 */
using BusinessLogic;
using CommonClass;
using ControlesUsuarioWindows;
using DataAccessLayer;
using DataAccessLayer.Pocos;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace VelleLio
{
    public partial class FacturacionBarras : Form
    {
        #region Menu_Form
        /// <summary>
        /// Sets the form flags Existeninguno, ExisteProdMay, ExisteProdUni and ExisteProdNoInsertar
        /// for one product code by scanning the grid rows. Callers read the flags afterwards, so
        /// this must run before any check of them. When several rows share the code, the May/Uni
        /// flags describe the last matching row scanned, unless the clash check ends the loop
        /// earlier.
        /// </summary>
        private void validaProductoGrilla(string Producto)
        {
            // Reset on each call so flags from an earlier product never carry over. With no
            // matching row, Existeninguno stays true and the other three stay false.
            Existeninguno = true;
            ExisteProdMay = false;
            ExisteProdUni = false;
            ExisteProdNoInsertar = false;

            for (int a = 0; a < dgwProductos.Rows.Count; a++)
            {
                // Compares the displayed, formatted text, so the code must match exactly what the
                // Codigo column shows.
                if (dgwProductos.Rows[a].Cells["Codigo"].FormattedValue.ToString() == Producto)
                {

                    Existeninguno = false;
                    // Each matching row overwrites both flags. "M" gives ExisteProdMay true, "U"
                    // gives ExisteProdUni true, and any other mark, such as the empty string this
                    // file writes for ordinary lines, leaves both false.
                    if ((dgwProductos.Rows[a].Cells["Mayorunitario"].FormattedValue.ToString() == "M") == true)
                    {
                        ExisteProdMay = true;
                    }
                    else
                    {
                        ExisteProdMay = false;
                    }

                    if ((dgwProductos.Rows[a].Cells["Mayorunitario"].FormattedValue.ToString() == "U") == true)
                    {
                        ExisteProdUni = true;
                    }
                    else
                    {
                        ExisteProdUni = false;
                    }

                    // Both quantity boxes are parsed on every matching row. A value above zero
                    // means that kind of quantity is being requested for the current entry.
                    bool existeMay = (Convert.ToDouble(txtCantMayorista.Text)) > 0;
                    bool existeUni = (Convert.ToDouble(txtCantUnitaria.Text)) > 0;

                    // A clash is an existing line of one kind while the other kind of quantity is
                    // being entered. For example, a row marked "M" while txtCantUnitaria holds 3
                    // sets ExisteProdNoInsertar, and ArmaGrillaVenta then returns without
                    // inserting.
                    if ((ExisteProdMay && existeUni) || (ExisteProdUni && existeMay))
                    {
                        ExisteProdNoInsertar = true;
                        // Setting the index to the row count ends the loop, so the flags keep the
                        // values of the clashing row.
                        a = dgwProductos.Rows.Count;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the index of a grid row whose code, Locallevar mark, combo number, combo level
        /// and Mayorunitario mark all equal the arguments, or -1 when none does. Matching uses
        /// formatted text, so an empty argument only matches an empty cell.
        /// </summary>
        private int BuscaRepetidos(string Producto, string llevar, string nroComboEspecial, string nivelcombo, string tipoPrecioDetalle)
        {
            int encontrado = -1;
            // The loop does not stop at the first hit, so with several matching rows the index of
            // the last one is returned.
            for (int a = 0; a < dgwProductos.Rows.Count; a++)
            {
                if (dgwProductos.Rows[a].Cells["Codigo"].FormattedValue.ToString() == Producto &&
                    dgwProductos.Rows[a].Cells["Locallevar"].FormattedValue.ToString() == llevar &&
                    dgwProductos.Rows[a].Cells["Nrocomboespecial"].FormattedValue.ToString() == nroComboEspecial &&
                    dgwProductos.Rows[a].Cells["Nivelcombo"].FormattedValue.ToString() == nivelcombo &&
                    dgwProductos.Rows[a].Cells["Mayorunitario"].FormattedValue.ToString() == tipoPrecioDetalle)

                {
                    encontrado = a;

                }
            }
            return encontrado;
        }
        #endregion

        /// <summary>
        /// Puts product CodigoProducto with barcode CodigoBarras on the grid, as a new line or by
        /// adding to a matching line, then recomputes the totals. It returns without touching the
        /// grid when an entry check fails, a clash is found or no recipe exists. When the product
        /// lookup is empty, the grid is left alone, but the balance labels, HabilitacionFacturacion
        /// and the cursor move still run.
        /// </summary>
        public void ArmaGrillaVenta(string CodigoProducto, string CodigoBarras)
        {
            // A false result from ValidaProductoSin simply stops the insert; no message is shown
            // here for it.
            if (ValidaProductoSin(CodigoProducto) == false)
                return;
            // Products rejected by IFacturacion.validaProductoTerceros are refused with a message,
            // and nothing else runs.
            if (IFacturacion.validaProductoTerceros(CodigoProducto) == false)
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // A non-zero ValesQR.ValorValeQR turns on the same-company rule for every product
            // added to the sale.
            if (ValesQR.ValorValeQR != 0)
            {
                // With rows already on the grid, the product's company is compared against
                // empresaPrin. On an empty grid the product's company is stored in empresa
                // instead, and no comparison is made.
                if (dgwProductos.Rows.Count > 0)
                {
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresaPrin)
                        swEmpresas = true;

                }
                else
                {
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);
                }

                // swEmpresas is cleared right after its message, so the next product is checked
                // afresh.
                if (swEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    swEmpresas = false;
                    return;
                }

            }

            DataTable tblProducto = new DataTable();
            // The lookup result replaces the empty table; only its first row is read below.
            tblProducto = Menu3.ConsultaProductos(CodigoProducto);
            // With no product row, the grid update and the total refresh are skipped, and
            // execution goes straight to the balance section.
            if (tblProducto.Rows.Count > 0)
            {
                string Article;
                string Unit;
                string NombreProductoEquivalen;
                string PrioPae;
                string PrioPaeDetalle;
                string PrecioUnitDetalle;
                string EquivalenciaDetalle;
                string ice;
                string CantResetearUnitario;
                string CantPromoRow = "";

                string NitProducto = tblProducto.Rows[0]["NIT"].ToString();

                Article = tblProducto.Rows[0]["ARTICULO"].ToString();
                Unit = tblProducto.Rows[0]["UNIDAD"].ToString();
                NombreProductoEquivalen = tblProducto.Rows[0]["UNIDAD_DETALLE"].ToString();

                // Prices are turned into strings with thousands separators and two decimals here,
                // and parsed back from these strings in the arithmetic below.
                PrioPae = Convert.ToDouble(tblProducto.Rows[0]["PRECIO"]).ToString("##,##0.00");
                PrioPaeDetalle = Convert.ToDouble(tblProducto.Rows[0]["PRECIO_DETALLE"]).ToString("##,##0.00");
                ice = tblProducto.Rows[0]["ICE"].ToString();
                PrecioUnitDetalle = Convert.ToDouble(tblProducto.Rows[0]["PRECIO_UNIT_DETALLE"]).ToString("##,##0.00");
                EquivalenciaDetalle = tblProducto.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();
                CantResetearUnitario = tblProducto.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();
                // CantPromoRow scales the quantity column. A line's Cant holds cantidad ×
                // CantPromoRow, while its Debe is price × cantidad.
                CantPromoRow = tblProducto.Rows[0]["CANT_PROMOCION"].ToString();


                string llevarLocal;
                // "L" when LocalLLevar is set, otherwise "P". The mark is part of the
                // BuscaRepetidos key, so the same product with different marks gets separate
                // lines.
                if (LocalLLevar)
                {
                    llevarLocal = "L";
                }
                else
                {
                    llevarLocal = "P";
                }
                // The combo number is always empty here, so merging only happens with lines that
                // have an empty combo number and level comboEspecialnivel0.
                string nroComboEspecial = "";

                // Must run before BuscaRepetidos. It parses txtCantMayorista and txtCantUnitaria,
                // so both boxes must hold numbers whenever the product is already on the grid.
                validaProductoGrilla(CodigoProducto);

                if (ExisteProdNoInsertar)
                {
                    return;
                }

                // The last argument "" limits merging to lines with an empty Mayorunitario mark. A
                // line marked "M" by the shortage path never matches, so the product is written to
                // a new row instead.
                int BuscaProd = BuscaRepetidos(CodigoProducto, llevarLocal, nroComboEspecial, comboEspecialnivel0, "");

                double totalUnitarias;
                double TotalUnitarias;
                double Tr;

                // The quantity typed in txtCantComboEspecial drives every amount computed below.
                string cantidad = txtCantComboEspecial.Text.Trim();

                // Three paths follow, and each either fills a new row or adds to row BuscaProd:
                // recipe control with the ingredient check passed, recipe control with shortages,
                // and no recipe control.
                if (Principal.WL_RECETA)
                {
                    // Rows in dt mean the ingredient check for branch CodSuc passed. An empty
                    // result sends the product to the shortage path.
                    DataTable dt = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);

                    if (dt.Rows.Count > 0)
                    {
                        // The new line is written into the row just above the grid's last row.
                        int järjestaiNro = dgwProductos.Rows.Count - 2;

                        if (BuscaProd == -1)
                        {
                            dgwProductos.Rows[järjestaiNro].Cells["Producto"].Value = Article;
                            // For a new line, Cant = cantidad × CantPromoRow and Debe = price ×
                            // cantidad. For example, cantidad 2, CantPromoRow 3 and price 10.00
                            // give Cant 6.00 and Debe 20.00.
                            dgwProductos.Rows[järjestaiNro].Cells["Cant"].Value = (Convert.ToDouble(cantidad) * Convert.ToDouble(CantPromoRow)).ToString("##,##0.00");
                            dgwProductos.Rows[järjestaiNro].Cells["Descripcion"].Value = Article;
                            dgwProductos.Rows[järjestaiNro].Cells["Preciounit"].Value = PrioPae;
                            dgwProductos.Rows[järjestaiNro].Cells["Debe"].Value = (Convert.ToDouble(PrioPae) * Convert.ToDouble(cantidad)).ToString("##,##0.00");
                            dgwProductos.Rows[järjestaiNro].Cells["Nit"].Value = NitProducto;
                            dgwProductos.Rows[järjestaiNro].Cells["Nrocomboespecial"].Value = nroComboEspecial;
                            dgwProductos.Rows[järjestaiNro].Cells["Nivelcombo"].Value = comboEspecialnivel0;
                            // With UsarICE off, both ICE cells hold zero, so the Ice total below
                            // ignores this line.
                            if (!UsarICE)
                            {
                                dgwProductos.Rows[järjestaiNro].Cells["Montoice"].Value = "0.00";
                                dgwProductos.Rows[järjestaiNro].Cells["Iceproductoequival"].Value = "0.00";
                            }
                            else
                            {
                                // The ICE amount follows the unit count with five decimals; 2 × 3
                                // × 0.5 gives 3.00000.
                                dgwProductos.Rows[järjestaiNro].Cells["Montoice"].Value =
                                    (Convert.ToDouble(cantidad) * Convert.ToDouble(CantPromoRow) * Convert.ToDouble(ice)).ToString("##,##0.00000");
                                dgwProductos.Rows[järjestaiNro].Cells["Iceproductoequival"].Value = ice;

                            }
                            dgwProductos.Rows[järjestaiNro].Cells["Codigobarra"].Value = CodigoBarras;
                            dgwProductos.Rows[järjestaiNro].Cells["Codigo"].Value = CodigoProducto;

                            // Runs once the code cells of the row are set.
                            ActualizaBotonExtras();


                            // Colour marks the line, DodgerBlue for "L" and Red for "P". The same
                            // letter is stored in Locallevar, where the next BuscaRepetidos call
                            // compares it.
                            if (LocalLLevar)
                            {
                                dgwProductos.Rows[järjestaiNro].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[järjestaiNro].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[järjestaiNro].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[järjestaiNro].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[järjestaiNro].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[järjestaiNro].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[järjestaiNro].Cells["Locallevar"].Value = "L";
                            }
                            else
                            {
                                dgwProductos.Rows[järjestaiNro].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[järjestaiNro].Cells["Codigo"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[järjestaiNro].Cells["Cant"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[järjestaiNro].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[järjestaiNro].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[järjestaiNro].Cells["Debe"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[järjestaiNro].Cells["Locallevar"].Value = "P";

                            }
                            // An empty mark keeps this line mergeable by later calls.
                            dgwProductos.Rows[järjestaiNro].Cells["Mayorunitario"].Value = "";
                            dgwProductos.Rows[järjestaiNro].Cells["Equivalenciadetalle"].Value = EquivalenciaDetalle;
                        }
                        else
                        {
                            // The existing line's Cant is read as edited on screen, so a quantity
                            // the user has typed into the cell is included.
                            string Cant = dgwProductos.Rows[BuscaProd].Cells["Cant"].EditedFormattedValue.ToString();
                            // TotaImp converts the line back to items and adds the new ones. With
                            // Cant 6, CantPromoRow 3 and cantidad 2, it is 6/3 + 2 = 4.
                            double TotaImp = (TipoDouble(Cant) / Convert.ToDouble(CantPromoRow)) + Convert.ToDouble(cantidad);
                            TotalUnitarias = Convert.ToDouble(TotaImp);
                            // totalUnitarias becomes the new Cant, 6 + 2 × 3 = 12. Debe is then
                            // price × 4, so a price of 10.00 gives 40.00, consistent with the
                            // new-line formula.
                            totalUnitarias = (TipoDouble(Cant) + (Convert.ToDouble(cantidad)) * (Convert.ToDouble(CantPromoRow)));
                            dgwProductos.Rows[BuscaProd].Cells["Cant"].Value = totalUnitarias.ToString("##,##0.00");
                            Tr = TipoDouble(PrioPae) * TotalUnitarias;
                            dgwProductos.Rows[BuscaProd].Cells["Debe"].Value = (Tr).ToString("##,##0.00");
                            dgwProductos.Rows[BuscaProd].Cells["Nit"].Value = NitProducto;
                            if (!UsarICE)
                            {
                                dgwProductos.Rows[BuscaProd].Cells["Montoice"].Value = "0.00";
                                dgwProductos.Rows[BuscaProd].Cells["Iceproductoequival"].Value = "0.00";
                            }
                            else
                            {
                                // On a merge the ICE amount is recomputed from the whole unit
                                // count, not added to the old amount.
                                dgwProductos.Rows[BuscaProd].Cells["Montoice"].Value =
                                    (Convert.ToDouble(totalUnitarias) * Convert.ToDouble(ice)).ToString("##,##0.00000"); dgwProductos.Rows[BuscaProd].Cells["Iceproductoequival"].Value = ice;
                            }
                            // Merged lines show Unit-Article, while new lines show the article
                            // alone.
                            dgwProductos.Rows[BuscaProd].Cells["Descripcion"].Value = Unit + "-" + Article;

                            if (LocalLLevar)
                            {
                                dgwProductos.Rows[BuscaProd].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[BuscaProd].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[BuscaProd].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[BuscaProd].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[BuscaProd].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[BuscaProd].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                dgwProductos.Rows[BuscaProd].Cells["Locallevar"].Value = "L";
                            }
                            else
                            {
                                dgwProductos.Rows[BuscaProd].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[BuscaProd].Cells["Codigo"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[BuscaProd].Cells["Cant"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[BuscaProd].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[BuscaProd].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[BuscaProd].Cells["Debe"].Style.ForeColor = Color.Red;
                                dgwProductos.Rows[BuscaProd].Cells["Locallevar"].Value = "P";
                            }
                            dgwProductos.Rows[BuscaProd].Cells["Mayorunitario"].Value = "";
                            dgwProductos.Rows[BuscaProd].Cells["Equivalenciadetalle"].Value = EquivalenciaDetalle;
                        }
                    }
                    else
                    {
                        // Called only when the ingredient check returned nothing; its rows list
                        // the short ingredients with their balances.
                        DataTable dt2 = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                        string CodigoIN = "";

                        // The loop is 1-based: InsumosFaltantes is filled from index 1, and
                        // ContadorInsumosFaltantes ends equal to the row count. Readers must
                        // therefore scan indexes 1 through ContadorInsumosFaltantes.
                        for (int i = 1; i <= dt2.Rows.Count; i++)
                        {
                            decimal CantSaldo = Convert.ToDecimal(dt2.Rows[i - 1]["CANTSALDO"].ToString());
                            // Column 2 of each row is shown and stored, followed by its CANTSALDO
                            // balance with two decimals.
                            CodigoIN = CodigoIN + dt2.Rows[i - 1][2].ToString() + "  \n  SaldoActual: " + CantSaldo.ToString("##,##0.00") + "\n";
                            InsumosFaltantes[i] = dt2.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }
                        // An empty shortage list means no recipe was found, which aborts the
                        // insert with a message.
                        if (dt2.Rows.Count > 0)
                        {
                            if (Principal.WL_SALDOINSUMO)
                            {
                                MessageBox.Show("Los siguientes PRODUCTOS no tienen la cantidad suficientes para completar el pedido. Verifique su Saldo.\n\n" + CodigoIN + "\n", "Mensaje Control de Saldos", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }

                        }
                        else
                        {
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }
                        // With WL_SALDOINSUMO on, the shortage message is shown and msg becomes
                        // No, so nothing is added. With it off, the line is added silently.
                        DialogResult msg = DialogResult.Yes;
                        if (Principal.WL_SALDOINSUMO)
                        {
                            msg = DialogResult.No;
                        }
                        if (msg == DialogResult.Yes)
                        {
                            // Records on the form that the sale holds a product with short
                            // ingredients.
                            ExisteInsumosFaltantes = true;

                            DataTable dtSinCondicion = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                            // The row choice and amounts follow the same rules as the recipe path
                            // above.
                            int järjestaiNro = dgwProductos.Rows.Count - 2;

                            if (BuscaProd == -1)
                            {
                                dgwProductos.Rows[järjestaiNro].Cells["Producto"].Value = Article;
                                // Same new-line arithmetic: Cant is cantidad × CantPromoRow, and
                                // Debe is price × cantidad.
                                dgwProductos.Rows[järjestaiNro].Cells["Cant"].Value = (Convert.ToDouble(cantidad) * Convert.ToDouble(CantPromoRow)).ToString("##,##0.00");
                                dgwProductos.Rows[järjestaiNro].Cells["Descripcion"].Value = Article;
                                dgwProductos.Rows[järjestaiNro].Cells["Preciounit"].Value = PrioPae;
                                dgwProductos.Rows[järjestaiNro].Cells["Debe"].Value = (Convert.ToDouble(PrioPae) * Convert.ToDouble(cantidad)).ToString("##,##0.00");
                                dgwProductos.Rows[järjestaiNro].Cells["Nit"].Value = NitProducto;
                                if (!UsarICE)
                                {
                                    dgwProductos.Rows[järjestaiNro].Cells["Montoice"].Value = "0.00";
                                    dgwProductos.Rows[järjestaiNro].Cells["Iceproductoequival"].Value = "0.00";
                                }
                                else
                                {
                                    dgwProductos.Rows[järjestaiNro].Cells["Montoice"].Value =
                                        (Convert.ToDouble(cantidad) * Convert.ToDouble(CantPromoRow) * Convert.ToDouble(ice)).ToString("##,##0.00000");
                                    dgwProductos.Rows[järjestaiNro].Cells["Iceproductoequival"].Value = ice;
                                }
                                dgwProductos.Rows[järjestaiNro].Cells["Codigobarra"].Value = CodigoBarras;
                                dgwProductos.Rows[järjestaiNro].Cells["Codigo"].Value = CodigoProducto;
                                ActualizaBotonExtras();

                                if (LocalLLevar)
                                {
                                    dgwProductos.Rows[järjestaiNro].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                    dgwProductos.Rows[järjestaiNro].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                    dgwProductos.Rows[järjestaiNro].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                    dgwProductos.Rows[järjestaiNro].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                    dgwProductos.Rows[järjestaiNro].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                    dgwProductos.Rows[järjestaiNro].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                    dgwProductos.Rows[järjestaiNro].Cells["Locallevar"].Value = "L";
                                }
                                else
                                {
                                    dgwProductos.Rows[järjestaiNro].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                    dgwProductos.Rows[järjestaiNro].Cells["Codigo"].Style.ForeColor = Color.Red;
                                    dgwProductos.Rows[järjestaiNro].Cells["Cant"].Style.ForeColor = Color.Red;
                                    dgwProductos.Rows[järjestaiNro].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                    dgwProductos.Rows[järjestaiNro].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                    dgwProductos.Rows[järjestaiNro].Cells["Debe"].Style.ForeColor = Color.Red;
                                    dgwProductos.Rows[järjestaiNro].Cells["Locallevar"].Value = "P";

                                }
                                // Lines added despite shortages are marked "M". BuscaRepetidos
                                // searches for "", so later calls never merge into them.
                                dgwProductos.Rows[järjestaiNro].Cells["Mayorunitario"].Value = "M";
                                dgwProductos.Rows[järjestaiNro].Cells["Equivalenciadetalle"].Value = EquivalenciaDetalle;
                            }
                            else
                            {
                                string Cant = dgwProductos.Rows[BuscaProd].Cells["Cant"].EditedFormattedValue.ToString();
                                // Same merge arithmetic: the existing Cant divided by
                                // CantPromoRow, plus cantidad, gives the item count that Debe is
                                // priced on.
                                double TotaImp = (TipoDouble(Cant) / Convert.ToDouble(CantPromoRow)) + Convert.ToDouble(cantidad);
                                TotalUnitarias = Convert.ToDouble(TotaImp);
                                totalUnitarias = (TipoDouble(Cant) + (Convert.ToDouble(cantidad)) * (Convert.ToDouble(CantPromoRow)));
                                dgwProductos.Rows[BuscaProd].Cells["Cant"].Value = totalUnitarias.ToString("##,##0.00");
                                Tr = TipoDouble(PrioPae) * TotalUnitarias;
                                dgwProductos.Rows[BuscaProd].Cells["Debe"].Value = (Tr).ToString("##,##0.00");
                                dgwProductos.Rows[BuscaProd].Cells["Nit"].Value = NitProducto;
                                if (!UsarICE)
                                {
                                    dgwProductos.Rows[BuscaProd].Cells["Montoice"].Value = "0.00";
                                    dgwProductos.Rows[BuscaProd].Cells["Iceproductoequival"].Value = "0.00";
                                }
                                else
                                {
                                    // Recomputed from the full unit count, as in the recipe path.
                                    dgwProductos.Rows[BuscaProd].Cells["Montoice"].Value = (Convert.ToDouble(totalUnitarias) * Convert.ToDouble(ice)).ToString("##,##0.00000");
                                    dgwProductos.Rows[BuscaProd].Cells["Iceproductoequival"].Value = ice;
                                }
                                dgwProductos.Rows[BuscaProd].Cells["Descripcion"].Value = Unit + "-" + Article;
                                ActualizaBotonExtras();

                                if (LocalLLevar)
                                {
                                    dgwProductos.Rows[BuscaProd].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                                    dgwProductos.Rows[BuscaProd].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                                    dgwProductos.Rows[BuscaProd].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                                    dgwProductos.Rows[BuscaProd].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                                    dgwProductos.Rows[BuscaProd].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                                    dgwProductos.Rows[BuscaProd].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                                    dgwProductos.Rows[BuscaProd].Cells["Locallevar"].Value = "L";
                                }
                                else
                                {
                                    dgwProductos.Rows[BuscaProd].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                                    dgwProductos.Rows[BuscaProd].Cells["Codigo"].Style.ForeColor = Color.Red;
                                    dgwProductos.Rows[BuscaProd].Cells["Cant"].Style.ForeColor = Color.Red;
                                    dgwProductos.Rows[BuscaProd].Cells["Descripcion"].Style.ForeColor = Color.Red;
                                    dgwProductos.Rows[BuscaProd].Cells["Preciounit"].Style.ForeColor = Color.Red;
                                    dgwProductos.Rows[BuscaProd].Cells["Debe"].Style.ForeColor = Color.Red;
                                    dgwProductos.Rows[BuscaProd].Cells["Locallevar"].Value = "P";
                                }
                                // A merged line is relabelled "M" here, so later calls stop
                                // merging into it.
                                dgwProductos.Rows[BuscaProd].Cells["Mayorunitario"].Value = "M";
                                dgwProductos.Rows[BuscaProd].Cells["Equivalenciadetalle"].Value = EquivalenciaDetalle;
                            }
                        }
                    }
                }
                else
                {
                    // Without recipe control the product goes straight to the grid, with the same
                    // new-line and merge formulas.
                    int järjestaiNro = dgwProductos.Rows.Count - 2;

                    if (BuscaProd == -1)
                    {
                        dgwProductos.Rows[järjestaiNro].Cells["Producto"].Value = Article;
                        // Example: cantidad 1, CantPromoRow 6 and price 5.00 give Cant 6.00 and
                        // Debe 5.00.
                        dgwProductos.Rows[järjestaiNro].Cells["Cant"].Value = (Convert.ToDouble(cantidad) * Convert.ToDouble(CantPromoRow)).ToString("##,##0.00");
                        dgwProductos.Rows[järjestaiNro].Cells["Descripcion"].Value = Article;
                        dgwProductos.Rows[järjestaiNro].Cells["Preciounit"].Value = PrioPae;
                        dgwProductos.Rows[järjestaiNro].Cells["Debe"].Value = (Convert.ToDouble(PrioPae) * Convert.ToDouble(cantidad)).ToString("##,##0.00");
                        dgwProductos.Rows[järjestaiNro].Cells["Nit"].Value = NitProducto;
                        dgwProductos.Rows[järjestaiNro].Cells["Nrocomboespecial"].Value = nroComboEspecial;
                        dgwProductos.Rows[järjestaiNro].Cells["Nivelcombo"].Value = comboEspecialnivel0;
                        if (!UsarICE)
                        {
                            dgwProductos.Rows[järjestaiNro].Cells["Montoice"].Value = "0.00";
                            dgwProductos.Rows[järjestaiNro].Cells["Iceproductoequival"].Value = "0.00";
                        }
                        else
                        {
                            dgwProductos.Rows[järjestaiNro].Cells["Montoice"].Value =
                                (Convert.ToDouble(cantidad) * Convert.ToDouble(CantPromoRow) * Convert.ToDouble(ice)).ToString("##,##0.00000");
                            dgwProductos.Rows[järjestaiNro].Cells["Iceproductoequival"].Value = ice;
                        }
                        dgwProductos.Rows[järjestaiNro].Cells["Codigobarra"].Value = CodigoBarras;
                        dgwProductos.Rows[järjestaiNro].Cells["Codigo"].Value = CodigoProducto;

                        ActualizaBotonExtras();


                        if (LocalLLevar)
                        {
                            dgwProductos.Rows[järjestaiNro].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                            dgwProductos.Rows[järjestaiNro].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                            dgwProductos.Rows[järjestaiNro].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                            dgwProductos.Rows[järjestaiNro].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                            dgwProductos.Rows[järjestaiNro].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                            dgwProductos.Rows[järjestaiNro].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                            dgwProductos.Rows[järjestaiNro].Cells["Locallevar"].Value = "L";
                        }
                        else
                        {
                            dgwProductos.Rows[järjestaiNro].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                            dgwProductos.Rows[järjestaiNro].Cells["Codigo"].Style.ForeColor = Color.Red;
                            dgwProductos.Rows[järjestaiNro].Cells["Cant"].Style.ForeColor = Color.Red;
                            dgwProductos.Rows[järjestaiNro].Cells["Descripcion"].Style.ForeColor = Color.Red;
                            dgwProductos.Rows[järjestaiNro].Cells["Preciounit"].Style.ForeColor = Color.Red;
                            dgwProductos.Rows[järjestaiNro].Cells["Debe"].Style.ForeColor = Color.Red;
                            dgwProductos.Rows[järjestaiNro].Cells["Locallevar"].Value = "P";

                        }
                        // Left empty so repeated entries of the product keep merging into this
                        // line.
                        dgwProductos.Rows[järjestaiNro].Cells["Mayorunitario"].Value = "";
                        dgwProductos.Rows[järjestaiNro].Cells["Equivalenciadetalle"].Value = EquivalenciaDetalle;

                    }
                    else
                    {
                        string Cant = dgwProductos.Rows[BuscaProd].Cells["Cant"].EditedFormattedValue.ToString();
                        // Example: Cant 6, CantPromoRow 6 and cantidad 1 give TotaImp 2, a new
                        // Cant of 12 and, at 5.00, a Debe of 10.00.
                        double TotaImp = (TipoDouble(Cant) / Convert.ToDouble(CantPromoRow)) + Convert.ToDouble(cantidad);
                        TotalUnitarias = Convert.ToDouble(TotaImp);
                        totalUnitarias = (TipoDouble(Cant) + (Convert.ToDouble(cantidad)) * (Convert.ToDouble(CantPromoRow)));
                        dgwProductos.Rows[BuscaProd].Cells["Cant"].Value = totalUnitarias.ToString("##,##0.00");
                        Tr = TipoDouble(PrioPae) * TotalUnitarias;
                        dgwProductos.Rows[BuscaProd].Cells["Debe"].Value = (Tr).ToString("##,##0.00");
                        dgwProductos.Rows[BuscaProd].Cells["Nit"].Value = NitProducto;
                        if (!UsarICE)
                        {
                            dgwProductos.Rows[BuscaProd].Cells["Montoice"].Value = "0.00";
                            dgwProductos.Rows[BuscaProd].Cells["Iceproductoequival"].Value = "0.00";
                        }
                        else
                        {
                            dgwProductos.Rows[BuscaProd].Cells["Montoice"].Value =
                                (Convert.ToDouble(totalUnitarias) * Convert.ToDouble(ice)).ToString("##,##0.00000"); dgwProductos.Rows[BuscaProd].Cells["Iceproductoequival"].Value = ice;
                        }
                        dgwProductos.Rows[BuscaProd].Cells["Descripcion"].Value = Unit + "-" + Article;
                        ActualizaBotonExtras();

                        if (LocalLLevar)
                        {
                            dgwProductos.Rows[BuscaProd].Cells["CodigoBarra"].Style.ForeColor = Color.DodgerBlue;
                            dgwProductos.Rows[BuscaProd].Cells["Codigo"].Style.ForeColor = Color.DodgerBlue;
                            dgwProductos.Rows[BuscaProd].Cells["Cant"].Style.ForeColor = Color.DodgerBlue;
                            dgwProductos.Rows[BuscaProd].Cells["Descripcion"].Style.ForeColor = Color.DodgerBlue;
                            dgwProductos.Rows[BuscaProd].Cells["Preciounit"].Style.ForeColor = Color.DodgerBlue;
                            dgwProductos.Rows[BuscaProd].Cells["Debe"].Style.ForeColor = Color.DodgerBlue;
                            dgwProductos.Rows[BuscaProd].Cells["Locallevar"].Value = "L";
                        }
                        else
                        {
                            dgwProductos.Rows[BuscaProd].Cells["CodigoBarra"].Style.ForeColor = Color.Red;
                            dgwProductos.Rows[BuscaProd].Cells["Codigo"].Style.ForeColor = Color.Red;
                            dgwProductos.Rows[BuscaProd].Cells["Cant"].Style.ForeColor = Color.Red;
                            dgwProductos.Rows[BuscaProd].Cells["Descripcion"].Style.ForeColor = Color.Red;
                            dgwProductos.Rows[BuscaProd].Cells["Preciounit"].Style.ForeColor = Color.Red;
                            dgwProductos.Rows[BuscaProd].Cells["Debe"].Style.ForeColor = Color.Red;
                            dgwProductos.Rows[BuscaProd].Cells["Locallevar"].Value = "P";
                        }
                        dgwProductos.Rows[BuscaProd].Cells["Mayorunitario"].Value = "";
                        dgwProductos.Rows[BuscaProd].Cells["Equivalenciadetalle"].Value = EquivalenciaDetalle;
                    }
                }


                // Both totals are summed over the whole grid, so edits to earlier lines are
                // included. Ice is shown with two decimals, although each Montoice cell has five.
                Bs.Text = SumaColumna(dgwProductos, "Debe").ToString("##,##0.00");
                Ice.Text = SumaColumna(dgwProductos, "Montoice").ToString("##,##0.00");


                // Bs.Text passes through QuitarComas before Numalet.ToCardinal puts it into words.
                // The upper-case result is shown in Literal.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
                //*********************LOS SWITCH PARA PONER ROJO
                if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR && ValesQR.ValorValeQR != 0)
                {
                    // The total and its labels turn red when a ValesQR value is set and the total
                    // exceeds it, and return to WhiteSmoke otherwise.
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

            // This section runs even when the product lookup was empty, so the labels always show
            // current values. Without an active ValesQR value, the discount labels show 0.00.
            double Descuento = 0;
            double MontoDescuento = 0;
            double SaldoDescuento = 0;
            if (EsValeValor && ValesQR.ValorValeQR > 0)
            {
                // Example: ValorValeQR 100, DescuentoValeQR 10 and a total of 80 give Descuento
                // 0.10, MontoDescuento 8.00 and Saldo 100 + 8 - 80 = 28.00.
                Descuento = ValesQR.DescuentoValeQR / 100;
                MontoDescuento = TipoDouble(Bs.Text) * Descuento;
                SaldoDescuento = ValesQR.ValorValeQR + MontoDescuento - TipoDouble(Bs.Text);
                Saldo.Text = SaldoDescuento.ToString("##,##0.00");
            }
            if (esVentaInstitucional && lblSaldoInstitucional.Visible)
            {
                // Applies only while the institutional balance label is visible. The remaining
                // credit is the employee's SaldoActual minus the grid total; a negative value
                // warns unless Contado is set, but the line stays on the grid.
                double saldoActual = empleadoInsEncontrado.SaldoActual - TipoDouble(Bs.Text);
                lblSaldoDisponible.Text = saldoActual.ToString("##,##0.00");
                if (saldoActual < 0 && !frmFacturacionBarras.empleadoInsEncontrado.Contado)
                    MessageBox.Show("Disminuya productos supero el monto del Credito !!!");
            }
            // lbldescuento shows the fraction, for example 0.10, not a percentage.
            lbldescuento.Text = Descuento.ToString("##,##0.00");
            lblMontoDesc.Text = MontoDescuento.ToString("##,##0.00");
            // Runs after every call that passed the entry checks, whether or not the grid changed.
            HabilitacionFacturacion();
            // Places the cursor on the first cell of the grid's last row, ready for the next
            // entry.
            dgwProductos.CurrentCell = dgwProductos.Rows[dgwProductos.Rows.Count - 1].Cells[0];
        }
    }

}
