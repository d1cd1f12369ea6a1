/*
 * Adds a product chosen inside a combo to the sales grid grid1, after IFacturacion confirms that
 * the product may be sold. The special-combo path asks BuscaRepetidos for a matching row and
 * either appends a new row or raises that row's quantity and line total. The flavours path first
 * enforces a single company while a voucher amount is active, then always appends a new row tagged
 * with a parent key built from padreCombo. Both paths fill the same grid columns, colour the row
 * by the LocalLLevar flag, recompute the totals in Bs and Ice, spell the total into Literal, and
 * turn the totals red when they exceed ValesQR.ValorValeQR.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Net.Sockets;
using System.Windows.Forms;

using System.Media;
using CommonClass;
using BusinessLogic;
using FlexCell;
using Microsoft.PointOfService;

namespace VelleLio
{
    public partial class FacturacionMesasEstandar : System.Windows.Forms.Form
    {
        /// <summary>
        /// Adds one unit of CodigoProducto under the combo padreCombo, merging into a row that
        /// matches on code, L/P flag, parent key and comboEspecialnivel1 if BuscaRepetidos finds
        /// one. If the third-party check fails, the method returns before touching the grid or
        /// calling HabilitacionFacturacion.
        /// </summary>
        public void ArmaGrillaVentaDeliveryComboEspecial(string CodigoProducto, string padreCombo)
        {
            // A product rejected here is never looked up or added, and nothing else on the form
            // changes.
            if (!IFacturacion.validaProductoTerceros(CodigoProducto))
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            bool manejaReceta = System.Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));

            DataTable DT = Menu3.ConsultaProductos(CodigoProducto);

            if (DT.Rows.Count > 0)
            {
                // Name and price are read by column position (0 and 1), while NIT is read by name.
                // Column 10 receives the product name as well, because CodArticulo is taken from
                // Nombre.
                string NIT_Empresa = DT.Rows[0]["NIT"].ToString();
                string CodArticulo, Nombre;
                Nombre = DT.Rows[0][0].ToString();
                CodArticulo = Nombre;
                string PrecioUnitario = DT.Rows[0][1].ToString();
                // The same letter is later written to column 11 and passed to BuscaRepetidos, so
                // eat-in and takeaway units of one product stay on separate rows.
                string Local_Llevar = "";
                if (LocalLLevar)
                {
                    Local_Llevar = "L";
                }
                else
                {
                    Local_Llevar = "P";
                }

                string aa = padreCombo;

                // A result of 0 is treated as no match and leads to a new row. Any other value is
                // used directly as the row index to update.
                int fila = this.BuscaRepetidos(CodigoProducto,
                                               Local_Llevar,
                                               aa,
                                               comboEspecialnivel1,
                                               "");

                if (fila == 0)
                {
                    // Growing Rows by one makes grid1.Rows - 1 the new last row, and every write
                    // below targets it. Columns 4 and 5 both get the unit price, because one
                    // unit's line total equals that price.
                    grid1.Rows += 1;
                    grid1.Cell(grid1.Rows - 1, 10).Text = CodArticulo;
                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                    grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                    grid1.Cell(grid1.Rows - 1, 3).Text = Nombre;
                    grid1.Cell(grid1.Rows - 1, 4).Text = PrecioUnitario;
                    grid1.Cell(grid1.Rows - 1, 5).Text = PrecioUnitario;
                    grid1.Cell(grid1.Rows - 1, 13).Text = NIT_Empresa;
                    grid1.Cell(grid1.Rows - 1, 14).Text = aa;
                    grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel1;
                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                    // Selects columns 1–2 of the new row. AutoFit runs after WrapText was set on
                    // the name cell, so a long name can expand the row height.
                    grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    grid1.Row(grid1.Rows - 1).AutoFit();
                    ActualizaBotonExtras();
                    // Eat-in rows are drawn as black on DodgerBlue and takeaway rows as white on
                    // red, in columns 1 to 5 only. The name cell is set to italic, and column 11
                    // records the L/P flag.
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
                        grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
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
                        grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                    }
                }
                else
                {
                    //como existe actualizo solo la cantidad
                    double cantidadNew = this.TipoDouble(grid1.Cell(fila, 2).Text) + 1;
                    // Worked example: column 2 holds "2.00" and the price is "15", so the quantity
                    // becomes 3 and the line total 45, written as "3.00" and "45.00". Column 4 is
                    // not rewritten, so column 5 uses the freshly looked-up price rather than the
                    // stored one.
                    cantidadNew = System.Convert.ToDouble(cantidadNew);
                    grid1.Cell(fila, 2).Text = cantidadNew.ToString("##,##0.00");
                    double valor = this.TipoDouble(PrecioUnitario) * cantidadNew;
                    grid1.Cell(fila, 5).Text = valor.ToString("##,##0.00");
                    // NIT and name are refreshed from the lookup. Columns 14 and 15 are left alone
                    // because the matched row already holds the same values.
                    grid1.Cell(fila, 13).Text = NIT_Empresa;
                    grid1.Cell(fila, 3).Text = Nombre;
                    grid1.Range(fila, 1, fila, 2).SelectCells();
                    ActualizaBotonExtras();
                    grid1.Cell(fila, 3).WrapText = true;
                    grid1.Row(fila).AutoFit();

                    // Recolouring the matched row keeps its colours and column 11 in line with the
                    // current LocalLLevar flag.
                    if (LocalLLevar)
                    {
                        grid1.Cell(fila, 1).ForeColor = Color.Black;
                        grid1.Cell(fila, 2).ForeColor = Color.Black;
                        grid1.Cell(fila, 3).ForeColor = Color.Black;
                        grid1.Cell(fila, 4).ForeColor = Color.Black;
                        grid1.Cell(fila, 5).ForeColor = Color.Black;

                        grid1.Cell(fila, 1).BackColor = Color.DodgerBlue;
                        grid1.Cell(fila, 2).BackColor = Color.DodgerBlue;
                        grid1.Cell(fila, 3).BackColor = Color.DodgerBlue;
                        grid1.Cell(fila, 4).BackColor = Color.DodgerBlue;
                        grid1.Cell(fila, 5).BackColor = Color.DodgerBlue;
                        grid1.Cell(fila, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(fila, 11).Text = "L";
                    }

                    else
                    {
                        grid1.Cell(fila, 1).ForeColor = Color.White;
                        grid1.Cell(fila, 2).ForeColor = Color.White;
                        grid1.Cell(fila, 3).ForeColor = Color.White;
                        grid1.Cell(fila, 4).ForeColor = Color.White;
                        grid1.Cell(fila, 5).ForeColor = Color.White;

                        grid1.Cell(fila, 1).BackColor = Color.Red;
                        grid1.Cell(fila, 2).BackColor = Color.Red;
                        grid1.Cell(fila, 3).BackColor = Color.Red;
                        grid1.Cell(fila, 4).BackColor = Color.Red;
                        grid1.Cell(fila, 5).BackColor = Color.Red;
                        grid1.Cell(fila, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                        grid1.Cell(fila, 11).Text = "P";
                    }
                }

                // Bs is the sum of column 5 across the grid, and Ice is the sum of column 19,
                // which this method never writes. QuitarComas removes the group separators before
                // Numalet.ToCardinal spells the amount, for example "1,234.50" becomes "1234.50".
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();

                // A ValorValeQR of 0 disables the check. Otherwise a total above it turns the
                // labels red: with a limit of 100, a total of 120 is red and a total of 100 stays
                // WhiteSmoke.
                if (this.TipoDouble(Bs.Text) > ValesQR.ValorValeQR && ValesQR.ValorValeQR != 0)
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
            // This still runs when ConsultaProductos returned no rows, even though nothing was
            // added to the grid.
            HabilitacionFacturacion();

        }

        /// <summary>
        /// Adds a flavour item as a new row every time, with no merging of duplicates. It can
        /// refuse the product under either the third-party check or the single-company voucher
        /// rule.
        /// </summary>
        public void ArmaGrillaVentaDeliveryComboSabores(string CodigoProducto, string padreCombo)
        {
            if (!IFacturacion.validaProductoTerceros(CodigoProducto))
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            
            // While a voucher amount is active, every product must come from one company. With at
            // most one grid row, the product's company is stored in empresa; on later calls a
            // product from another company sets swEmpresas.
            if (ValesQR.ValorValeQR != 0)
            {
                if (grid1.Rows > 1)
                {
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa) swEmpresas = true;

                }
                else
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);

                // swEmpresas is cleared before returning, so the next selection is judged afresh.
                // The rejected product never reaches the grid.
                if (swEmpresas) {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    swEmpresas = false;
                    return;
                }
            }
            


            DataTable DT = Menu3.ConsultaProductos(CodigoProducto);

            if (DT.Rows.Count > 0)
            {
                string NIT_Empresa = DT.Rows[0]["NIT"].ToString();
                string CodArticulo, Nombre;
                // Unlike the special path, name and price are read here by the column names
                // ARTICULO and PRECIO.
                Nombre = DT.Rows[0]["ARTICULO"].ToString();
                CodArticulo = Nombre;
                string PrecioUnitario = DT.Rows[0]["PRECIO"].ToString();
                string Local_Llevar = "";

                if (LocalLLevar)
                {
                    Local_Llevar = "L";
                }
                else
                {
                    Local_Llevar = "P";
                }
                // The suffix is the row count before this row is added. For padreCombo "C12" with
                // grid1.Rows = 4, the key is "C12-3", and the new row then becomes index 4. The
                // key is also shown in lblCodPadre2.
                string aa = padreCombo + "-" + (grid1.Rows - 1).ToString();
                lblCodPadre2.Text = aa;

                bool manejaReceta = System.Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));

                grid1.Rows += 1;
                grid1.Cell(grid1.Rows - 1, 10).Text = CodArticulo;
                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                // Quantity starts as "1.00", whereas the special path writes "1".
                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                grid1.Cell(grid1.Rows - 1, 3).Text = Nombre;
                grid1.Cell(grid1.Rows - 1, 4).Text = PrecioUnitario;
                grid1.Cell(grid1.Rows - 1, 5).Text = PrecioUnitario;
                grid1.Cell(grid1.Rows - 1, 13).Text = NIT_Empresa;
                grid1.Cell(grid1.Rows - 1, 14).Text = aa;
                grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel1;
                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                grid1.Row(grid1.Rows - 1).AutoFit();
                ActualizaBotonExtras();

                // The colour scheme and the L/P marker in column 11 match the special-combo path.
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
                    grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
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
                    grid1.Cell(grid1.Rows - 1, 3).Font = new System.Drawing.Font(grid1.Font, FontStyle.Italic);
                    grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                }

                // Totals, spelled amount and the voucher-limit colouring are recomputed the same
                // way as in the special path, over every row in the grid.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();

                if (this.TipoDouble(Bs.Text) > ValesQR.ValorValeQR && ValesQR.ValorValeQR != 0)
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
            HabilitacionFacturacion();
            // Runs only on this path, after HabilitacionFacturacion, and also runs when the
            // product lookup returned no rows.
            InsertaProductosAcumulados();
        }
    }
}
