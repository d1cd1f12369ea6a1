/*
 * Adds the parts of a combo to the sale grid grid1 and refreshes the sale total, the amount in
 * words and the voucher warning. ArmaGrillaVentaComboEspecial asks BuscaRepetidos for a matching
 * row and raises its quantity, or appends a new row when none matches. ArmaGrillaVentaComboSabores
 * always appends, giving each row a parent code that carries its own row index. Both methods share
 * the fields empresa and swEmpresas for the voucher company check, colour each row by the
 * LocalLLevar mode, and end with HabilitacionFacturacion and InsertaProductosAcumulados.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonClass;
using BusinessLogic;
using Newtonsoft.Json;

namespace VelleLio
{
    public partial class MenuVentaVistaPrevia : Form
    {
        /// <summary>
        /// Adds one unit of CodigoProducto under padreCombo. A row that matches on product, sector,
        /// parent and comboEspecialnivel1 has its quantity raised; otherwise a new row is appended.
        /// </summary>
        public void ArmaGrillaVentaComboEspecial(string CodigoProducto, string padreCombo)
        {
            // Runs only when a voucher value is set. If no product row exists yet, this product's
            // company becomes empresa; every later product is compared with it. On a mismatch the
            // user is warned and the method returns before the grid, totals or the closing calls
            // are touched.
            if (Vales.ValorVale != 0 )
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
                    // The flag is cleared before returning, so the next call starts with no
                    // mismatch recorded.
                    swEmpresas = false;
                    return;
                }
            }

            // If the lookup returns no rows, the grid and totals stay unchanged, but
            // HabilitacionFacturacion and InsertaProductosAcumulados still run at the end.
            DataTable dtaPrecio = Menu3.ConsultaProductos(CodigoProducto);
            if (dtaPrecio.Rows.Count > 0)
            {
                String CodigoNIt = dtaPrecio.Rows[0]["NIT"].ToString();
                String Detalle, DetalleO;
                Detalle = dtaPrecio.Rows[0]["ARTICULO"].ToString();
                DetalleO = Detalle;
                string Precio = dtaPrecio.Rows[0]["PRECIO"].ToString();
                // The sector letter, L when LocalLLevar is true and P otherwise, is part of the
                // key passed to BuscaRepetidos and is written to column 11. The same product can
                // therefore hold separate rows for each sector.
                string SECTOR = "";
                if (LocalLLevar)
                {
                    SECTOR = "L";
                }
                else
                {
                    SECTOR = "P";
                }
                string CodPadre = padreCombo;
                // A result of 0 means no row matched and a new row is added. Any other value is
                // the index of the row to update.
                int i = BuscaRepetidos(CodigoProducto, SECTOR, CodPadre, comboEspecialnivel1, "");
                double Cantidad;
                double Total;
                bool swControlReceta = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                if (i == 0)
                {
                    //Adicionando Producto de Venta.
                    grid1.Rows = grid1.Rows + 1;
                    // Column layout used by both methods: 1 code, 2 quantity, 3 description, 4
                    // unit price, 5 line total, 10 original description, 11 sector, 13 NIT, 14
                    // parent code, 15 comboEspecialnivel1. Price goes into both 4 and 5 because
                    // the quantity starts at 1.00.
                    grid1.Cell((grid1.Rows - 1), 10).Text = DetalleO;
                    grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                    grid1.Cell((grid1.Rows - 1), 2).Text = "1.00";
                    grid1.Cell((grid1.Rows - 1), 3).Text = Detalle;
                    grid1.Cell((grid1.Rows - 1), 4).Text = Precio;
                    grid1.Cell((grid1.Rows - 1), 5).Text = Precio;
                    grid1.Cell((grid1.Rows - 1), 13).Text = CodigoNIt;
                    grid1.Cell((grid1.Rows - 1), 14).Text = CodPadre;
                    grid1.Cell((grid1.Rows - 1), 15).Text = comboEspecialnivel1;
                    grid1.Cell((grid1.Rows - 1), 1).Text = CodigoProducto;

                    // The first two cells of the new row are selected and the row height is fitted
                    // to the wrapped description before ActualizaBotonExtras runs.
                    grid1.Range((grid1.Rows - 1), 1, (grid1.Rows - 1), 2).SelectCells();
                    grid1.Row((grid1.Rows - 1)).AutoFit();
                    ActualizaBotonExtras();

                    // Sector L rows are black on DodgerBlue and sector P rows are white on red,
                    // with an italic description in both cases. Column 11 stores the same letter
                    // used for the duplicate search.
                    if (LocalLLevar)
                    {
                        //Color de la grila
                        grid1.Cell((grid1.Rows - 1), 1).ForeColor = Color.Black;
                        grid1.Cell((grid1.Rows - 1), 2).ForeColor = Color.Black;
                        grid1.Cell((grid1.Rows - 1), 3).ForeColor = Color.Black;
                        grid1.Cell((grid1.Rows - 1), 4).ForeColor = Color.Black;
                        grid1.Cell((grid1.Rows - 1), 5).ForeColor = Color.Black;

                        grid1.Cell((grid1.Rows - 1), 1).BackColor = Color.DodgerBlue;
                        grid1.Cell((grid1.Rows - 1), 2).BackColor = Color.DodgerBlue;
                        grid1.Cell((grid1.Rows - 1), 3).BackColor = Color.DodgerBlue;
                        grid1.Cell((grid1.Rows - 1), 4).BackColor = Color.DodgerBlue;
                        grid1.Cell((grid1.Rows - 1), 5).BackColor = Color.DodgerBlue;
                        grid1.Cell((grid1.Rows - 1), 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell((grid1.Rows - 1), 11).Text = "L";
                    }
                    else
                    {
                        //Color de la grila
                        grid1.Cell((grid1.Rows - 1), 1).ForeColor = Color.White;
                        grid1.Cell((grid1.Rows - 1), 2).ForeColor = Color.White;
                        grid1.Cell((grid1.Rows - 1), 3).ForeColor = Color.White;
                        grid1.Cell((grid1.Rows - 1), 4).ForeColor = Color.White;
                        grid1.Cell((grid1.Rows - 1), 5).ForeColor = Color.White;

                        grid1.Cell((grid1.Rows - 1), 1).BackColor = Color.Red;
                        grid1.Cell((grid1.Rows - 1), 2).BackColor = Color.Red;
                        grid1.Cell((grid1.Rows - 1), 3).BackColor = Color.Red;
                        grid1.Cell((grid1.Rows - 1), 4).BackColor = Color.Red;
                        grid1.Cell((grid1.Rows - 1), 5).BackColor = Color.Red;
                        grid1.Cell((grid1.Rows - 1), 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell((grid1.Rows - 1), 11).Text = "P";
                    }
                }
                else
                {
                    // The quantity is read back from the cell text with TipoDouble and raised by
                    // one. Example: "2.00" becomes 3, shown as "3.00".
                    Cantidad = TipoDouble(grid1.Cell(i, 2).Text) + 1;
                    Cantidad = Convert.ToDouble(Cantidad);
                    grid1.Cell(i, 2).Text = Cantidad.ToString("##,##0.00");

                    // The line total is this lookup's price times the new quantity. Example: price
                    // 15 and quantity 3 give "45.00"; the "##,##0.00" format shows 1234.5 as
                    // "1,234.50". Column 4 is not rewritten here.
                    Total = TipoDouble(Precio) * Cantidad;
                    grid1.Cell(i, 5).Text = Total.ToString("##,##0.00");
                    grid1.Cell(i, 13).Text = CodigoNIt;
                    grid1.Cell(i, 3).Text = Detalle;
                    grid1.Range(i, 1, i, 2).SelectCells();
                    ActualizaBotonExtras();
                    grid1.Cell(i, 3).WrapText = true;
                    grid1.Row(i).AutoFit();

                    // Reapplies the current mode's colours and sector letter to the updated row,
                    // so it takes the current LocalLLevar setting.
                    if (LocalLLevar)
                    {
                        //Color de la grila
                        grid1.Cell(i, 1).ForeColor = Color.Black;
                        grid1.Cell(i, 2).ForeColor = Color.Black;
                        grid1.Cell(i, 3).ForeColor = Color.Black;
                        grid1.Cell(i, 4).ForeColor = Color.Black;
                        grid1.Cell(i, 5).ForeColor = Color.Black;

                        grid1.Cell(i, 1).BackColor = Color.DodgerBlue;
                        grid1.Cell(i, 2).BackColor = Color.DodgerBlue;
                        grid1.Cell(i, 3).BackColor = Color.DodgerBlue;
                        grid1.Cell(i, 4).BackColor = Color.DodgerBlue;
                        grid1.Cell(i, 5).BackColor = Color.DodgerBlue;
                        grid1.Cell(i, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(i, 11).Text = "L";
                    }
                    else
                    {
                        //Color de la grila
                        grid1.Cell(i, 1).ForeColor = Color.White;
                        grid1.Cell(i, 2).ForeColor = Color.White;
                        grid1.Cell(i, 3).ForeColor = Color.White;
                        grid1.Cell(i, 4).ForeColor = Color.White;
                        grid1.Cell(i, 5).ForeColor = Color.White;

                        grid1.Cell(i, 1).BackColor = Color.Red;
                        grid1.Cell(i, 2).BackColor = Color.Red;
                        grid1.Cell(i, 3).BackColor = Color.Red;
                        grid1.Cell(i, 4).BackColor = Color.Red;
                        grid1.Cell(i, 5).BackColor = Color.Red;
                        grid1.Cell(i, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(i, 11).Text = "P";
                    }
                }
                // The sale total is recomputed from column 5 of the whole grid, not adjusted by
                // this row's change, so it always matches the rows. Ice sums column 19, which
                // neither method writes. Bs.Text passes through QuitarComas before
                // Numalet.ToCardinal turns it into words, shown in upper case.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();

                // The total turns red only when a voucher value is set and the total exceeds it.
                // Example: with a voucher of 100, a total of 120 shows red and 80 shows
                // WhiteSmoke. The single & evaluates both sides, which gives the same result here.
                if ((TipoDouble(Bs.Text) > Vales.ValorVale) & Vales.ValorVale != 0)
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

            // Both calls run after any addition, and also when the product was not found. Only the
            // company-mismatch return skips them.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }

        /// <summary>
        /// Adds CodigoProducto as a new flavour row under padreCombo. It runs the same voucher
        /// company check as ArmaGrillaVentaComboEspecial but never merges with an existing row.
        /// </summary>
        public void ArmaGrillaVentaComboSabores(string CodigoProducto, string padreCombo)
        {
            // Same company rule as above: the first product sets empresa, later ones must match
            // it, and a mismatch warns and returns before any change.
            if (Vales.ValorVale != 0)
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

            // With no product found, nothing is added, but the closing calls still run.
            DataTable dtaPrecio = Menu3.ConsultaProductos(CodigoProducto);
            if (dtaPrecio.Rows.Count > 0)
            {
                String CodigoNIt = dtaPrecio.Rows[0]["NIT"].ToString();
                String Detalle, DetalleO;
                Detalle = dtaPrecio.Rows[0]["ARTICULO"].ToString();
                DetalleO = Detalle;
                string Precio = dtaPrecio.Rows[0]["PRECIO"].ToString();
                string SECTOR = "";
                if (LocalLLevar)
                {
                    SECTOR = "L";
                }
                else
                {
                    SECTOR = "P";
                }
                // The suffix is taken before the row is added, so it equals the index the new row
                // will get. Example: padreCombo "C10" with grid1.Rows at 4 gives "C10-3", and the
                // new row is row 3. Each flavour row thus gets its own parent code, which is also
                // shown in lblCodPadre2.
                string CodPadre = padreCombo + "-" + (grid1.Rows - 1).ToString();
                lblCodPadre2.Text = CodPadre;

                bool swControlReceta = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                //Adicionando Producto de Venta.
                grid1.Rows = grid1.Rows + 1;
                grid1.Cell((grid1.Rows - 1), 10).Text = DetalleO;
                grid1.Cell((grid1.Rows - 1), 3).WrapText = true;
                grid1.Cell((grid1.Rows - 1), 2).Text = "1.00";
                grid1.Cell((grid1.Rows - 1), 3).Text = Detalle;
                grid1.Cell((grid1.Rows - 1), 4).Text = Precio;
                grid1.Cell((grid1.Rows - 1), 5).Text = Precio;
                grid1.Cell((grid1.Rows - 1), 13).Text = CodigoNIt;
                grid1.Cell((grid1.Rows - 1), 14).Text = CodPadre;
                grid1.Cell((grid1.Rows - 1), 15).Text = comboEspecialnivel1;
                grid1.Cell((grid1.Rows - 1), 1).Text = CodigoProducto;

                grid1.Range((grid1.Rows - 1), 1, (grid1.Rows - 1), 2).SelectCells();
                grid1.Row((grid1.Rows - 1)).AutoFit();
                ActualizaBotonExtras();

                // Same colour scheme and column 11 sector letter as in
                // ArmaGrillaVentaComboEspecial.
                if (LocalLLevar)
                {
                    //Color de la grila
                    grid1.Cell((grid1.Rows - 1), 1).ForeColor = Color.Black;
                    grid1.Cell((grid1.Rows - 1), 2).ForeColor = Color.Black;
                    grid1.Cell((grid1.Rows - 1), 3).ForeColor = Color.Black;
                    grid1.Cell((grid1.Rows - 1), 4).ForeColor = Color.Black;
                    grid1.Cell((grid1.Rows - 1), 5).ForeColor = Color.Black;

                    grid1.Cell((grid1.Rows - 1), 1).BackColor = Color.DodgerBlue;
                    grid1.Cell((grid1.Rows - 1), 2).BackColor = Color.DodgerBlue;
                    grid1.Cell((grid1.Rows - 1), 3).BackColor = Color.DodgerBlue;
                    grid1.Cell((grid1.Rows - 1), 4).BackColor = Color.DodgerBlue;
                    grid1.Cell((grid1.Rows - 1), 5).BackColor = Color.DodgerBlue;
                    grid1.Cell((grid1.Rows - 1), 3).Font = new Font(grid1.Font, FontStyle.Italic);
                    grid1.Cell((grid1.Rows - 1), 11).Text = "L";
                }
                else
                {
                    //Color de la grila
                    grid1.Cell((grid1.Rows - 1), 1).ForeColor = Color.White;
                    grid1.Cell((grid1.Rows - 1), 2).ForeColor = Color.White;
                    grid1.Cell((grid1.Rows - 1), 3).ForeColor = Color.White;
                    grid1.Cell((grid1.Rows - 1), 4).ForeColor = Color.White;
                    grid1.Cell((grid1.Rows - 1), 5).ForeColor = Color.White;

                    grid1.Cell((grid1.Rows - 1), 1).BackColor = Color.Red;
                    grid1.Cell((grid1.Rows - 1), 2).BackColor = Color.Red;
                    grid1.Cell((grid1.Rows - 1), 3).BackColor = Color.Red;
                    grid1.Cell((grid1.Rows - 1), 4).BackColor = Color.Red;
                    grid1.Cell((grid1.Rows - 1), 5).BackColor = Color.Red;
                    grid1.Cell((grid1.Rows - 1), 3).Font = new Font(grid1.Font, FontStyle.Italic);
                    grid1.Cell((grid1.Rows - 1), 11).Text = "P";
                }
                // Totals, the amount in words and the voucher highlight are recomputed from the
                // whole grid, as in ArmaGrillaVentaComboEspecial.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();

                // The total is red only when a voucher value is set and the grid total exceeds it.
                if ((TipoDouble(Bs.Text) > Vales.ValorVale) & Vales.ValorVale != 0)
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

            // Runs after the row is added or when the product was not found; a company mismatch
            // skips it.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }
    }
}
