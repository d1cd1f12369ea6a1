/*
 * Adds products picked inside combos to the sale grid grid1 on the billing form, then recomputes
 * the totals shown under it. Both methods first pass the product code through ValidaProductoSin
 * and the third-party check, then read the product through ConsultaProductos. They write one grid
 * row holding code, quantity, description, unit price, line total, NIT, parent code and combo
 * category, and colour it according to LocalLLevar. Afterwards they rebuild Bs, Ice and the amount
 * in words from column sums. The special-combo path merges a repeated product into its existing
 * row, while the flavours path always appends a row and also limits vale sales to one company.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using DataAccessLayer;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using Microsoft.Win32.SafeHandles;
using CommonClass;
using BusinessLogic;
using FlexCell;

namespace VelleLio
{
    public partial class Facturacion : Form
    {
        /// <summary>
        /// Adds one unit of a special-combo item under padreCombo. If BuscaRepetidos finds a
        /// matching row, that row is incremented; otherwise a new row is appended.
        /// </summary>
        public void ArmaGrillaVentaDeliveryComboEspecial(string CodigoProducto, string padreCombo)
        {
            // Returns with no message of its own when ValidaProductoSin rejects the code, so the
            // grid and totals stay unchanged.
            if (!ValidaProductoSin(CodigoProducto))
                return;

            // Products that fail the third-party check are refused with a warning before any grid
            // change.
            if (!_InicioFacturacionControlador.validaProductoTerceros(CodigoProducto))
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The category is read from _ComboEspecialnivel1 at call time. It is used both in the
            // duplicate lookup and in column 15, so a later change to that field does not alter
            // rows already added.
            string nomcategoriaCombo = _ComboEspecialnivel1;
            bool swReceta = Principal.WL_RECETA;
            DataTable producs = null;
            producs = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
            // With no product row the grid is left alone, but HabilitacionFacturacion at the end
            // still runs.
            if (producs.Rows.Count > 0)
            {
                string sigla;
                var nitProds = producs.Rows[0]["NIT"].ToString();
                string articulo;
                // Description and price are read by column position (0 and 1) here, so they depend
                // on the column order ConsultaProductos returns. NIT is read by name.
                articulo = producs.Rows[0][0].ToString();
                sigla = articulo;
                var precios = producs.Rows[0][1].ToString();
                var local = "";
                // The same "L"/"P" letter is passed to BuscaRepetidos and written to column 11.
                // The same product therefore gets separate rows for each of the two modes.
                if (LocalLLevar)
                {
                    local = "L";
                }
                else
                {
                    local = "P";
                }
                var Codpadre = padreCombo;
                // Rows are matched on code, mode letter, parent code and category, with an empty
                // final argument. A result of 0 is taken as "no match".
                var indice = BuscaRepetidos(CodigoProducto, local, Codpadre, nomcategoriaCombo, "");
                if (indice == 0)
                {
                    // Growing Rows by one makes the new row index Rows - 1. For example, with 4
                    // rows before the call the new item lands at index 4.
                    grid1.Rows = grid1.Rows + 1;
                    grid1.Cell(grid1.Rows - 1, 10).Text = sigla;
                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                    // A new row starts at quantity 1, so the unit price goes into both the price
                    // (4) and line total (5) columns.
                    grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                    grid1.Cell(grid1.Rows - 1, 3).Text = articulo;
                    grid1.Cell(grid1.Rows - 1, 4).Text = precios;
                    grid1.Cell(grid1.Rows - 1, 5).Text = precios;
                    grid1.Cell(grid1.Rows - 1, 13).Text = nitProds;
                    grid1.Cell(grid1.Rows - 1, 14).Text = Codpadre;
                    grid1.Cell(grid1.Rows - 1, 15).Text = nomcategoriaCombo;
                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                    grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    grid1.Row(grid1.Rows - 1).AutoFit();
                    // Called only after the row is filled, so the extras button reflects the new
                    // item.
                    ActualizaBotonExtras();
                    // The LocalLLevar mode gets black text on DodgerBlue and "L" in column 11. The
                    // other mode gets white on red and "P". The description is italic in both.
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
                    // The quantity is parsed with TipoDouble and increased by one: "2.00" becomes
                    // 3 and is shown as "3.00".
                    var cantidad = TipoDouble(grid1.Cell(indice, 2).Text) + 1;
                    grid1.Cell(indice, 2).Text = cantidad.ToString("##,##0.00");

                    // The line total is the price just read from the product query times the new
                    // quantity, for example 12.50 × 3 = 37.50. Column 4 is not rewritten here.
                    var Y0 = TipoDouble( precios) * cantidad;
                    grid1.Cell(indice, 5).Text = Y0.ToString("##,##0.00");
                    // NIT and description are refreshed from the latest query on every repeat.
                    grid1.Cell(indice, 13).Text = nitProds;
                    grid1.Cell(indice, 3).Text = articulo;

                    grid1.Range(indice, 1, indice, 2).SelectCells();

                    ActualizaBotonExtras();
                    grid1.Cell(indice, 3).WrapText = true;
                    grid1.Row(indice).AutoFit();
                    if (LocalLLevar)
                    {
                        grid1.Cell(indice, 1).ForeColor = Color.Black;
                        grid1.Cell(indice, 2).ForeColor = Color.Black;
                        grid1.Cell(indice, 3).ForeColor = Color.Black;
                        grid1.Cell(indice, 4).ForeColor = Color.Black;
                        grid1.Cell(indice, 5).ForeColor = Color.Black;
                        grid1.Cell(indice, 1).BackColor = Color.DodgerBlue;
                        grid1.Cell(indice, 2).BackColor = Color.DodgerBlue;
                        grid1.Cell(indice, 3).BackColor = Color.DodgerBlue;
                        grid1.Cell(indice, 4).BackColor = Color.DodgerBlue;
                        grid1.Cell(indice, 5).BackColor = Color.DodgerBlue;
                        grid1.Cell(indice, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(indice, 11).Text = "L";
                    }
                    else
                    {
                        grid1.Cell(indice, 1).ForeColor = Color.White;
                        grid1.Cell(indice, 2).ForeColor = Color.White;
                        grid1.Cell(indice, 3).ForeColor = Color.White;
                        grid1.Cell(indice, 4).ForeColor = Color.White;
                        grid1.Cell(indice, 5).ForeColor = Color.White;
                        grid1.Cell(indice, 1).BackColor = Color.Red;
                        grid1.Cell(indice, 2).BackColor = Color.Red;
                        grid1.Cell(indice, 3).BackColor = Color.Red;
                        grid1.Cell(indice, 4).BackColor = Color.Red;
                        grid1.Cell(indice, 5).BackColor = Color.Red;
                        grid1.Cell(indice, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(indice, 11).Text = "P";
                    }
                }

                // Bs is the sum of line totals (column 5) and Ice the sum of column 19, which
                // neither method writes. The "##,##0.00" format gives values like 1,234.50.
                // QuitarComas strips the grouping commas before Numalet turns the amount into
                // words.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                _Literalbs = Numalet.ToCardinal(QuitarComas(this.Bs.Text));
                Literal.Text = _Literalbs.ToUpper();


                // The total turns red only when a vale amount is set and exceeded. A vale of 100
                // with a total of 120 shows red, while a vale of 0 always leaves WhiteSmoke.
                if ((TipoDouble(Bs.Text) > ValesQR.ValorValeQR) && (ValesQR.ValorValeQR != 0))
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
            // Runs whether or not a product row was found.
            HabilitacionFacturacion();
        }



        /// <summary>
        /// Adds a flavour item of a combo as its own row every time, with no duplicate merge. It
        /// then triggers InsertaProductosAcumulados.
        /// </summary>
        public void ArmaGrillaVentaDeliveryComboSabores(string CodigoProducto, string padreCombo)
        {
            if (!ValidaProductoSin(CodigoProducto))
                return;

            if (!_InicioFacturacionControlador.validaProductoTerceros(CodigoProducto))
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Applies only while a vale amount is set. When the grid has only one row, the
            // product's company becomes the reference in _Empresa. With more rows, a different
            // company sets _SwEmpresas.
            if (!(ValesQR.ValorValeQR == 0))
            {
                if (grid1.Rows > 1)
                {
                    if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != _Empresa)
                        _SwEmpresas = true;
                }
                else
                    _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);

                // The flag is cleared before returning, so the next call starts without the
                // mismatch and the refused product is not added.
                if (_SwEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _SwEmpresas = false;
                    return;
                }
            }

            string nomcategoriaCombo = _ComboEspecialnivel1;
            DataTable producs = null;
            producs = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
            if (producs.Rows.Count > 0)
            {
                var nitProdsz = producs.Rows[0]["NIT"].ToString();
                string art;
                // Unlike the special-combo path, description and price are read by column name.
                art = producs.Rows[0]["ARTICULO"].ToString();
                string articulos = art;
                string preciosz = producs.Rows[0]["PRECIO"].ToString();
                var localz = "";
                if (LocalLLevar)
                {
                    localz = "L";
                }
                else
                {
                    localz = "P";
                }
                // The suffix is the row count minus one taken before the append. With padreCombo
                // "C7" and 4 rows this gives "C7-3", while the new row itself lands at index 4.
                // The value is also shown in lblCodPadre2.
                var codpadrehijo = padreCombo + "-" + (grid1.Rows - 1).ToString();
                lblCodPadre2.Text = codpadrehijo;
                grid1.Rows = grid1.Rows + 1;
                grid1.Cell(grid1.Rows - 1, 10).Text = articulos;
                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                // The quantity starts as the formatted "1.00", and unit price and line total are
                // equal for a single unit.
                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                grid1.Cell(grid1.Rows - 1, 3).Text = art;
                grid1.Cell(grid1.Rows - 1, 4).Text = preciosz;
                grid1.Cell(grid1.Rows - 1, 5).Text = preciosz;
                grid1.Cell(grid1.Rows - 1, 13).Text = nitProdsz;
                grid1.Cell(grid1.Rows - 1, 14).Text = codpadrehijo;
                grid1.Cell(grid1.Rows - 1, 15).Text = nomcategoriaCombo;
                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                grid1.Row(grid1.Rows - 1).AutoFit();
                ActualizaBotonExtras();
                // Same colour and mode-letter scheme as the special-combo rows.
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

                


                // Totals are recomputed from the whole grid, not just the added row, so they stay
                // consistent with any earlier edits.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                _Literalbs = Numalet.ToCardinal(QuitarComas(this.Bs.Text));
                Literal.Text = _Literalbs.ToUpper();



                // Same vale-limit colouring: red only when a nonzero vale amount is exceeded.
                if ((TipoDouble(Bs.Text) > ValesQR.ValorValeQR) && (ValesQR.ValorValeQR != 0))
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
            // Both calls run after the grid and totals are updated, even when the product lookup
            // returned no rows.
            HabilitacionFacturacion();

            InsertaProductosAcumulados();


        }

    
    }
}
