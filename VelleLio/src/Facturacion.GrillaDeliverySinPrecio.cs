/*
 * Adds a product line to the order grid grid1 and then recalculates the totals shown on the form.
 * The first method adds one unit at a fixed price of 0.00. It first checks the product, the vendor
 * company and, when a QR voucher is active, that every line belongs to one company. It can also
 * check stock against a recipe, and it merges the unit into an existing matching row when
 * BuscaRepetidosSabores finds one. The second method always appends a new priced row under a combo
 * parent and skips the company, repeat and recipe checks. Both methods rely on form state such as
 * LocalLLevar, ValesQR.ValorValeQR and the _ComboEspecialnivel fields, and both refresh Bs, Ice
 * and Literal from the grid's columns 5 and 19.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using DataAccessLayer;
using FlexCell;
using Newtonsoft.Json;
using System.Data.OleDb;

namespace VelleLio
{
    #region clase Facturacion
    public partial class Facturacion : Form
    {
        /// <summary>
        /// Grid columns used here: 1 product code, 2 quantity, 3 and 10 article text, 4 unit price,
        /// 5 line total, 11 the L/P flag, 13 NIT, and 14 to 16 the two parent codes and
        /// _ComboEspecialnivel2. Each early return below skips both HabilitacionFacturacion and
        /// InsertaProductosAcumulados.
        /// </summary>
        public void ArmaGrillaVentaDeliverySinPrecio(string CodigoProducto, string codigoPadre, string codigoPadre2)
        {
            // A failed ValidaProductoSin returns silently; any message to the user has to come
            // from that method.
            var valida = ValidaProductoSin(CodigoProducto);
            if (!valida) return;
            bool verificaciprod = _InicioFacturacionControlador
                .validaProductoTerceros(CodigoProducto);
            if (!verificaciprod)
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise",
                    "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // This block runs only while a QR voucher amount is set, and it keeps all grid lines
            // from the same company. When grid1.Rows is 1 or less, no data row exists yet, so this
            // product's company becomes the reference in _Empresa. Later products are compared
            // against that reference.
            if (ValesQR.ValorValeQR != 0)
            {
                if (grid1.Rows > 1)
                {
                    if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != _Empresa)
                        _SwEmpresas = true;
                }
                else
                {
                    _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);
                }

                // _SwEmpresas is cleared after the warning so the next product starts unflagged.
                // The rejected product is not added.
                if (_SwEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise",
                        "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _SwEmpresas = false;
                    return;
                }
            }

            // When ConsultaProductos returns no rows, nothing is added. The method still falls
            // through to HabilitacionFacturacion and InsertaProductosAcumulados.
            DataTable dt = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
            if (dt.Rows.Count > 0)
            {
                String codigo, codigo2;
                String nit = dt.Rows[0]["NIT"].ToString();

                // The ARTICULO value is written both to the visible column 3 and to column 10.
                codigo = dt.Rows[0]["ARTICULO"].ToString();
                codigo2 = codigo;

                // The price is fixed at 0.00, so columns 4 and 5 of a new row read 0.00, and an
                // incremented row's total is 0 × quantity, which is also 0.
                string v_precio = "0.00";
                string tipoSalida = "";

                // The same letter goes to BuscaRepetidosSabores and into column 11. This lets a
                // later call match a row by its pickup or delivery letter.
                if (LocalLLevar)
                {
                    tipoSalida = "L";
                }
                else
                {
                    tipoSalida = "P";
                }
                string fondo = codigoPadre;
                string fondo2 = codigoPadre2;
                // k is the grid row to merge into. A value of 0 means no match and a new row is
                // appended, because data rows start at index 1.
                int k = BuscaRepetidosSabores(CodigoProducto, tipoSalida, fondo, _ComboEspecialnivel2, "", fondo2);
                
                double num, sumalbs;
                
                // With WL_RECETA on, the product is only added normally when
                // ObtieneInsumosNecesarios returns rows for this branch (_CodSucursal). Otherwise
                // the shortfall path below decides.
                if (Principal.WL_RECETA)
                {
                    DataTable dt2 = _MenuVentasControlador.ObtieneInsumosNecesarios(1, CodigoProducto, _CodSucursal);

                    if (dt2.Rows.Count > 0)
                    {
                        if (k == 0)
                        {
                            // Growing Rows by one makes grid1.Rows - 1 the new row's index, and
                            // every cell write below targets that index.
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = codigo2;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                            grid1.Cell(grid1.Rows - 1, 3).Text = codigo;
                            grid1.Cell(grid1.Rows - 1, 4).Text = v_precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = v_precio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                            grid1.Cell(grid1.Rows - 1, 14).Text = codigoPadre;
                            grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel2;
                            grid1.Cell(grid1.Rows - 1, 16).Text = codigoPadre2;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            // The first two cells of the new row are selected and the row height
                            // is fitted before ActualizaBotonExtras is called.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();
                            // The colour marks the output type: DodgerBlue with italics for "L",
                            // Red with italics for "P". Column 11 stores the matching letter.
                            if (LocalLLevar)
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                                grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                            }
                        }
                        else
                        {
                            // Merge path: the quantity text is parsed with TipoDouble and one is
                            // added. For example, "2.00" becomes 3, written back as "3.00". Totals
                            // over a thousand get a group separator ("1,234.00"), so column 2 must
                            // always be read back through TipoDouble. Columns 10 and 14 to 16 keep
                            // their existing values.
                            num = TipoDouble(grid1.Cell(k, 2).Text) + 1;
                            grid1.Cell(k, 2).Text = num.ToString("##,##0.00");
                            sumalbs = TipoDouble(v_precio) * num;
                            grid1.Cell(k, 5).Text = sumalbs.ToString("##,##0.00");
                            grid1.Cell(k, 13).Text = nit;
                            grid1.Cell(k, 3).Text = codigo;
                            grid1.Range(k, 1, k, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(k, 3).WrapText = true;
                            grid1.Row(k).AutoFit();
                            if (LocalLLevar)
                            {
                                grid1.Cell(k, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(k, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(k, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(k, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(k, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(k, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(k, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(k, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(k, 1).ForeColor = Color.Red;
                                grid1.Cell(k, 2).ForeColor = Color.Red;
                                grid1.Cell(k, 3).ForeColor = Color.Red;
                                grid1.Cell(k, 4).ForeColor = Color.Red;
                                grid1.Cell(k, 5).ForeColor = Color.Red;
                                grid1.Cell(k, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(k, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(k, 11).Text = "P";
                            }
                        }
                    }
                    else
                    {
                        // Shortfall path: ObtieneInsumosFaltantes lists the missing ingredients.
                        // The loop is 1-based, so InsumosFaltantes fills from index 1 and
                        // ContadorInsumosFaltantes ends at the row count; index 0 is never
                        // written. Each entry adds the name from column 2 and the CANTSALDO
                        // balance to the message text.
                        DataTable insumoscompletos = _MenuVentasControlador.ObtieneInsumosFaltantes(1, CodigoProducto, _CodSucursal);
                        string insumosfalt = "";
                        for (int i = 1; i <= insumoscompletos.Rows.Count; i++)
                        {
                            var saldoactual = Convert.ToDecimal(insumoscompletos.Rows[i - 1]["CANTSALDO"].ToString());
                            insumosfalt += insumoscompletos.Rows[i - 1][2].ToString() + "  \n  SaldoActual: " + saldoactual.ToString("##,##0.00") + "\n";
                            InsumosFaltantes[i] = insumoscompletos.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }
                        // An empty shortfall list, right after the necessary-ingredients query
                        // also came back empty, is treated as a missing recipe: the method warns
                        // and returns. The stock warning itself is shown only when WL_SALDOINSUMO
                        // is on.
                        if (insumoscompletos.Rows.Count > 0)
                        {
                            if (Principal.WL_SALDOINSUMO)
                            {
                                 MessageBox.Show("Los siguientes PRODUCTOS no tienen "
                                                    + "la cantidad suficientes para completar el pedido. Verifique su Saldo.\n\n"
                                                    + insumosfalt + "\n", "Mensaje Control de Saldos", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        else
                        {
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }
                        // No prompt is shown here. The choice is fixed: with WL_SALDOINSUMO on,
                        // the answer is No and the product is not added; with it off, the product
                        // is added despite the shortfall. Either way the code continues to the
                        // totals.
                        DialogResult eleccion = DialogResult.Yes;
                        if (Principal.WL_SALDOINSUMO)
                        {
                            eleccion = DialogResult.No;
                        }

                        if (eleccion == DialogResult.Yes)
                        {
                            // ExisteInsumosFaltantes is set only when a product is added with a
                            // shortfall. Nothing in this method clears it.
                            ExisteInsumosFaltantes = true;
                            DataTable dt3 = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                            if (k == 0)
                            {
                                // This add-or-merge block does the same as the one used when stock
                                // is sufficient.
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = codigo2;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                                grid1.Cell(grid1.Rows - 1, 3).Text = codigo;
                                grid1.Cell(grid1.Rows - 1, 4).Text = v_precio;
                                grid1.Cell(grid1.Rows - 1, 5).Text = v_precio;
                                grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                grid1.Cell(grid1.Rows - 1, 14).Text = codigoPadre;
                                grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel2;
                                grid1.Cell(grid1.Rows - 1, 16).Text = codigoPadre2;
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
                                    grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                                }
                            }
                            else
                            {
                                num = TipoDouble(grid1.Cell(k, 2).Text) + 1;
                                grid1.Cell(k, 2).Text = num.ToString("##,##0.00");
                                sumalbs = TipoDouble(v_precio) * num;
                                grid1.Cell(k, 5).Text = sumalbs.ToString("##,##0.00");
                                grid1.Cell(k, 13).Text = nit;
                                grid1.Cell(k, 3).Text = codigo;
                                grid1.Range(k, 1, k, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(k, 3).WrapText = true;
                                grid1.Row(k).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(k, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(k, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(k, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(k, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(k, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(k, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(k, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(k, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(k, 1).ForeColor = Color.Red;
                                    grid1.Cell(k, 2).ForeColor = Color.Red;
                                    grid1.Cell(k, 3).ForeColor = Color.Red;
                                    grid1.Cell(k, 4).ForeColor = Color.Red;
                                    grid1.Cell(k, 5).ForeColor = Color.Red;
                                    grid1.Cell(k, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(k, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(k, 11).Text = "P";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With WL_RECETA off, there is no ingredient check and the product is added or
                    // merged straight away.
                    if (k == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = codigo2;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                        grid1.Cell(grid1.Rows - 1, 3).Text = codigo;
                        grid1.Cell(grid1.Rows - 1, 4).Text = v_precio;
                        grid1.Cell(grid1.Rows - 1, 5).Text = v_precio;
                        grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                        grid1.Cell(grid1.Rows - 1, 14).Text = codigoPadre;
                        grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel2;
                        grid1.Cell(grid1.Rows - 1, 16).Text = codigoPadre2;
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
                            grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                        }
                    }
                    else
                    {
                        num = TipoDouble(grid1.Cell(k, 2).Text) + 1;
                        grid1.Cell(k, 2).Text = num.ToString("##,##0.00");
                        sumalbs = TipoDouble(v_precio) * num;
                        grid1.Cell(k, 5).Text = sumalbs.ToString("##,##0.00");
                        grid1.Cell(k, 13).Text = nit;
                        grid1.Cell(k, 3).Text = codigo;
                        grid1.Range(k, 1, k, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(k, 3).WrapText = true;
                        grid1.Row(k).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(k, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(k, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(k, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(k, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(k, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(k, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(k, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(k, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(k, 1).ForeColor = Color.Red;
                            grid1.Cell(k, 2).ForeColor = Color.Red;
                            grid1.Cell(k, 3).ForeColor = Color.Red;
                            grid1.Cell(k, 4).ForeColor = Color.Red;
                            grid1.Cell(k, 5).ForeColor = Color.Red;
                            grid1.Cell(k, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(k, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(k, 11).Text = "P";
                        }
                    }
                }

                // The totals are rebuilt from every grid row: Bs sums column 5 and Ice sums column
                // 19. The Bs text goes through QuitarComas before Numalet.ToCardinal, and Literal
                // shows the upper-cased result, which is kept in _Literalbs.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = _Literalbs.ToUpper();
                // The totals turn red only when a voucher is set and the total is larger than it.
                // For example, with a voucher of 50, a total of 60.00 is red and 50.00 is not. A
                // voucher of 0 always gives WhiteSmoke.
                if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR && ValesQR.ValorValeQR != 0)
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
            // Both calls run after a normal add and after a product-not-found lookup, but not
            // after any early return.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }

        /// <summary>
        /// Adds one combo-component row. Unlike the zero-price method, it has no voucher or company
        /// check, no merge into an existing row and no recipe or stock check, so calling it twice
        /// gives two rows. It does not call InsertaProductosAcumulados.
        /// </summary>
        public void ArmaGrillaVentaDeliveryComboSabores0(string CodigoProducto, string padreCombo)
        {
            var valida = ValidaProductoSin(CodigoProducto);
            if (!valida) return;
            bool verificaciprod = _InicioFacturacionControlador
                            .validaProductoTerceros(CodigoProducto);
            if (!verificaciprod)
            {
                MessageBox.Show(
                    "El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise",
                    "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DataTable dt = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
            if (dt.Rows.Count > 0)
            {
                String codigo, codigo2;
                String nit = dt.Rows[0]["NIT"].ToString();

                // Columns are read by position here: index 0 gives the article text and index 1
                // the price text. The first method reads the article by its ARTICULO name instead.
                codigo = dt.Rows[0][0].ToString();
                codigo2 = codigo;

                // The price text is copied as-is into columns 4 and 5. This is consistent because
                // the quantity is fixed at 1, so the line total equals the unit price.
                string v_precio = dt.Rows[0][1].ToString();
                string tipoSalida = "";

                if (LocalLLevar)
                {
                    tipoSalida = "L";
                }
                else
                {
                    tipoSalida = "P";
                }

                string fondo2 = padreCombo;

                // The quantity is written as "1", with no decimals, unlike the "1.00" of the
                // zero-price method. Column 14 takes padreCombo and column 15 takes
                // _ComboEspecialnivel1. Column 16 is not set.
                grid1.Rows = grid1.Rows + 1;
                grid1.Cell(grid1.Rows - 1, 10).Text = codigo2;
                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                grid1.Cell(grid1.Rows - 1, 3).Text = codigo;
                grid1.Cell(grid1.Rows - 1, 4).Text = v_precio;
                grid1.Cell(grid1.Rows - 1, 5).Text = v_precio;
                grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                grid1.Cell(grid1.Rows - 1, 14).Text = fondo2;
                grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel1;
                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                grid1.Row(grid1.Rows - 1).AutoFit();
                ActualizaBotonExtras();

                // Combo rows are filled with colour instead of tinted text: black on DodgerBlue
                // for "L" and white on Red for "P". Only column 3 is italic. Column 11 again
                // stores the letter.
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

                // The totals are recalculated with the same steps and voucher colour rule as the
                // zero-price method, so both sum the whole grid rather than adding only the new
                // row.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                _Literalbs =  Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = _Literalbs.ToUpper();
                if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR && ValesQR.ValorValeQR != 0)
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
            // HabilitacionFacturacion runs even when ConsultaProductos returned no rows, but not
            // after the two validation returns above.
            HabilitacionFacturacion();
        }
    }
    #endregion
}
