/*
 * Adds a product line to the sale grid grid1, or raises the quantity of a line the product already
 * has, and then refreshes the sale total in Bs and its text form in Literal. ArmaGrillaVentaExtras
 * and ArmaGrillaVentaDelivery follow the same flow. Each looks the product up with
 * Menu3.ConsultaProductos, gets a row from BuscaRepetidos, writes or updates the cells, then sums
 * column 5. When the WL_RECETA setting is on, both first ask Menu3 whether ingredient stock covers
 * the product, but they react differently when it does not. Only the Extras path keeps voucher
 * sales to one company and calls InsertaProductosAcumulados at the end.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonClass;
using FlexCell;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DataAccessLayer;
using System.Management;
using BusinessLogic;
using System.Security.Policy;
namespace VelleLio
{
    public partial class  MenuVentasVistaPrevia : Form
    {
        /// <summary>
        /// Adds one unit of CodigoProducto to grid1. Two cases return early, without refreshing
        /// totals or calling HabilitacionFacturacion and InsertaProductosAcumulados. The first is a
        /// voucher sale where the product's company differs from the stored one. The second is a
        /// recipe product for which no short ingredients are listed. If the product lookup returns
        /// no rows, nothing is written, but the two closing calls still run.
        /// </summary>
        public void ArmaGrillaVentaExtras(string CodigoProducto)
        {
            // A non-zero Vales.ValorVale marks a sale paid by a voucher amount. Products from
            // different companies are only kept apart in that mode.
            if (Vales.ValorVale != 0)
            {
                // More than one grid row means a line beyond row 0 already exists, so the
                // product's company is compared with the stored empresa. Otherwise this product's
                // company becomes the reference in empresa for later products.
                if (grid1.Rows > 1)
                {
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa)
                        swEmpresas = true;
                }
                else
                    empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);

                // swEmpresas is a shared field, so it is cleared before returning. This line only
                // ever sets it to true. If it were left set, every later voucher product would be
                // rejected, even one from the matching company.
                if (swEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    swEmpresas = false;
                    return;
                }
            }
            /*PROCEDIMIENTO DE RECETAS*/
            DataTable Dt = Menu3.ConsultaProductos(CodigoProducto);
            // Both checks test the same count. Only the first returned row is read, so a code
            // matching several rows uses the first one.
            if (Dt.Rows.Count > 0)
            {
                if (Dt.Rows.Count > 0)
                {
                    // NIT, ARTICULO and PRECIO are read by column name here. The Delivery method
                    // reads the article and price by position instead.
                    string nit = Dt.Rows[0]["NIT"].ToString();
                    // artLocalOculto fills the hidden column 10, which is written only when the
                    // row is created. Column 3 gets the same text but is rewritten with artLocal
                    // on every increment.
                    string artLocal = Dt.Rows[0]["ARTICULO"].ToString(), artLocalOculto = artLocal;
                    string precioLocal = Dt.Rows[0]["PRECIO"].ToString();
                    string Local_LLevar = "";
                    // The L or P flag is passed to BuscaRepetidos and stored in column 11 of the
                    // row. Adding the same product in the other mode therefore searches with a
                    // different flag.
                    if (LocalLLevar == true)
                    {
                        Local_LLevar = "L";
                    }
                    else
                    {
                        Local_LLevar = "P";
                    }
                    string material = "";
                    string sku = "";
                    // A return value of 0 selects the new-row branch. Any other value is used
                    // directly as the index of the row to increment. material and sku are passed
                    // as empty strings.
                    int fila = BuscaRepetidos(CodigoProducto, Local_LLevar, material, sku);

                    // WL_RECETA is looked up in Principal.ListaConfig and converted with
                    // Convert.ToBoolean on every call. A change to the list therefore applies from
                    // the next product added.
                    bool SwRMP = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                    if (SwRMP)
                    {
                        // Any returned row sends the product straight to the grid. An empty result
                        // is split by the else branch into short stock or no recipe, using
                        // ObtieneInsumosFaltantes.
                        DataTable DT = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc); // COMPARA QUE EXISTA UNA RECETA PARA EL PRODUCTO
                        if (DT.Rows.Count > 0)
                        {
                            // In the new-row branch the grid grows by one row, and every cell is
                            // addressed as grid1.Rows - 1, the row just created.
                            if (fila == 0)
                            {
                                grid1.Rows = grid1.Rows + 1;

                                // Column layout used by both methods: 1 code, 2 quantity, 3
                                // wrapped article text, 4 unit price, 5 line total, 10 hidden
                                // article copy, 11 L/P flag, 13 NIT. The Delivery method also
                                // fills 14 and 15.
                                grid1.Cell(grid1.Rows - 1, 10).Text = artLocalOculto;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                // A new line starts at quantity "1" with a total equal to the unit
                                // price, both as raw text. The "##,##0.00" format only appears
                                // after the first increment.
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                                grid1.Cell(grid1.Rows - 1, 3).Text = artLocal;
                                grid1.Cell(grid1.Rows - 1, 4).Text = precioLocal;
                                grid1.Cell(grid1.Rows - 1, 5).Text = precioLocal;
                                grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                                grid1.Row(grid1.Rows - 1).AutoFit();
                                ActualizaBotonExtras();
                                // Columns 1 to 5 are coloured DodgerBlue for L and Red for P so
                                // the two modes differ on screen. Column 11 keeps the same flag as
                                // text.
                                if (LocalLLevar == true)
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
                            }
                            else
                            {
                                // In the increment branch the current quantity text is parsed with
                                // TipoDouble and one is added. For example, "1" becomes 2.
                                double cantidad = TipoDouble(grid1.Cell(fila, 2).Text) + 1;
                                cantidad = Convert.ToDouble(cantidad);
                                // The quantity is rewritten with "##,##0.00", so 2 shows as 2.00,
                                // using the current culture's separators.
                                grid1.Cell(fila, 2).Text = cantidad.ToString("##,##0.00");
                                // The line total is recomputed from the freshly read precioLocal,
                                // not from column 4, which this branch leaves untouched. For
                                // example, a price of 15 and a quantity of 2 put 30.00 in column
                                // 5.
                                double total = TipoDouble(precioLocal) * cantidad;
                                grid1.Cell(fila, 5).Text = total.ToString("##,##0.00");
                                // NIT and article text are refreshed from the product lookup each
                                // time the line is incremented.
                                grid1.Cell(fila, 13).Text = nit;
                                grid1.Cell(fila, 3).Text = artLocal;
                                grid1.Range(fila, 1, fila, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(fila, 3).WrapText = true;
                                grid1.Row(fila).AutoFit();
                                if (LocalLLevar == true)
                                {
                                    grid1.Cell(fila, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(fila, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(fila, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(fila, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(fila, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(fila, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(fila, 1).ForeColor = Color.Red;
                                    grid1.Cell(fila, 2).ForeColor = Color.Red;
                                    grid1.Cell(fila, 3).ForeColor = Color.Red;
                                    grid1.Cell(fila, 4).ForeColor = Color.Red;
                                    grid1.Cell(fila, 5).ForeColor = Color.Red;
                                    grid1.Cell(fila, 11).Text = "P";
                                }
                            }
                        }
                        else
                        {
                            // The stock check returned no row. ObtieneInsumosFaltantes lists what
                            // is short, and an empty list is treated as the product having no
                            // recipe at all.
                            DataTable DT2 = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                            string Faltantes = "";
                            // i runs from 1, so InsumosFaltantes is filled from index 1 and
                            // ContadorInsumosFaltantes ends equal to the row count. Column 2 of
                            // each row supplies the listed text. For example, two short items fill
                            // entries 1 and 2, leave the counter at 2, and build a two-line
                            // message with each line starting with a dash.
                            for (int i = 1; i <= DT2.Rows.Count; i++)
                            {
                                Faltantes = Faltantes + "- " + DT2.Rows[i - 1][2].ToString() + "\n";
                                InsumosFaltantes[i] = DT2.Rows[i - 1][2].ToString();
                                ContadorInsumosFaltantes = i;
                            }
                            if (DT2.Rows.Count > 0)
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + Faltantes);
                            else
                            {
                                // This return skips the total refresh, HabilitacionFacturacion and
                                // InsertaProductosAcumulados, and leaves the grid unchanged.
                                MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                                return;
                            }
                            // A cashier selling delivery is not asked, and the sale continues with
                            // Yes. Any other cashier chooses using the buttons from
                            // Funciones.BotonesG.
                            DialogResult respuesta = DialogResult.Yes;
                            if (!CajeroVendeDelivery)
                                respuesta = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", Funciones.BotonesG);
                            // Only Yes adds the line. Any other answer leaves the grid as it was,
                            // but the total refresh and the closing calls below still run.
                            if (respuesta == DialogResult.Yes)
                            {
                                // This method only ever sets ExisteInsumosFaltantes to true and
                                // never clears it.
                                ExisteInsumosFaltantes = true;
                                DataTable DT3 = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                                // From here the row is added or incremented exactly as in the
                                // stock-available branch above.
                                if (fila == 0)
                                {
                                    grid1.Rows = grid1.Rows + 1;

                                    grid1.Cell(grid1.Rows - 1, 10).Text = artLocalOculto;
                                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                    grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                                    grid1.Cell(grid1.Rows - 1, 3).Text = artLocal;
                                    grid1.Cell(grid1.Rows - 1, 4).Text = precioLocal;
                                    grid1.Cell(grid1.Rows - 1, 5).Text = precioLocal;
                                    grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                                    grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                                    grid1.Row(grid1.Rows - 1).AutoFit();
                                    ActualizaBotonExtras();
                                    if (LocalLLevar == true)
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
                                }
                                else
                                {
                                    double cantidad = TipoDouble(grid1.Cell(fila, 2).Text) + 1;
                                    cantidad = Convert.ToDouble(cantidad);
                                    grid1.Cell(fila, 2).Text = cantidad.ToString("##,##0.00");
                                    double total = TipoDouble(precioLocal) * cantidad;
                                    grid1.Cell(fila, 5).Text = total.ToString("##,##0.00");
                                    grid1.Cell(fila, 13).Text = nit;
                                    grid1.Cell(fila, 3).Text = artLocal;
                                    grid1.Range(fila, 1, fila, 2).SelectCells();
                                    ActualizaBotonExtras();
                                    grid1.Cell(fila, 3).WrapText = true;
                                    grid1.Row(fila).AutoFit();
                                    if (LocalLLevar == true)
                                    {
                                        grid1.Cell(fila, 1).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(fila, 2).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(fila, 3).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(fila, 4).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(fila, 5).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(fila, 11).Text = "L";
                                    }
                                    else
                                    {
                                        grid1.Cell(fila, 1).ForeColor = Color.Red;
                                        grid1.Cell(fila, 2).ForeColor = Color.Red;
                                        grid1.Cell(fila, 3).ForeColor = Color.Red;
                                        grid1.Cell(fila, 4).ForeColor = Color.Red;
                                        grid1.Cell(fila, 5).ForeColor = Color.Red;
                                        grid1.Cell(fila, 11).Text = "P";
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // With WL_RECETA off, no stock is checked and the product is added or
                        // incremented directly.
                        if (fila == 0)
                        {
                            grid1.Rows = grid1.Rows + 1;

                            grid1.Cell(grid1.Rows - 1, 10).Text = artLocalOculto;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                            grid1.Cell(grid1.Rows - 1, 3).Text = artLocal;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precioLocal;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precioLocal;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();
                            if (LocalLLevar == true)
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
                        }
                        else
                        {
                            double cantidad = TipoDouble(grid1.Cell(fila, 2).Text) + 1;
                            cantidad = Convert.ToDouble(cantidad);
                            grid1.Cell(fila, 2).Text = cantidad.ToString("##,##0.00");
                            double total = TipoDouble(precioLocal) * cantidad;
                            grid1.Cell(fila, 5).Text = total.ToString("##,##0.00");
                            grid1.Cell(fila, 13).Text = nit;
                            grid1.Cell(fila, 3).Text = artLocal;
                            grid1.Range(fila, 1, fila, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(fila, 3).WrapText = true;
                            grid1.Row(fila).AutoFit();
                            if (LocalLLevar == true)
                            {
                                grid1.Cell(fila, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(fila, 1).ForeColor = Color.Red;
                                grid1.Cell(fila, 2).ForeColor = Color.Red;
                                grid1.Cell(fila, 3).ForeColor = Color.Red;
                                grid1.Cell(fila, 4).ForeColor = Color.Red;
                                grid1.Cell(fila, 5).ForeColor = Color.Red;
                                grid1.Cell(fila, 11).Text = "P";
                            }
                        }
                    }

                    // The sale total is the sum of column 5 over the grid, formatted the same way
                    // as incremented line totals.
                    Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                    // The formatted total goes through QuitarComas and then Numalet.ToCardinal.
                    // The result is kept in Literalbs and shown upper-case in Literal.
                    Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                    Literal.Text = Literalbs.ToUpper();

                    // In voucher mode, a total strictly above Vales.ValorVale turns the total and
                    // its labels red. For example, with a voucher of 100, a total of 120.00 is red
                    // while exactly 100.00 stays WhiteSmoke. With ValorVale at 0 they are always
                    // WhiteSmoke.
                    if (TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0)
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
            }

            // These run even when the product lookup found nothing or the user declined the
            // short-stock prompt. Only the two early returns skip them.
            HabilitacionFacturacion();
            // Only the Extras path calls InsertaProductosAcumulados. The Delivery method ends at
            // HabilitacionFacturacion.
            InsertaProductosAcumulados();
        }
        /// <summary>
        /// Delivery variant that adds one unit of CodigoProducto, with no voucher company check and
        /// no prompt for short ingredients. With WL_RECETA on and ObtieneInsumosNecesarios
        /// returning nothing, it only shows a warning. In that case it adds nothing and skips
        /// HabilitacionFacturacion. New rows here also get columns 14 and 15.
        /// </summary>
        public void ArmaGrillaVentaDelivery(string CodigoProducto)
        {
            // WL_RECETA is read the same way as in ArmaGrillaVentaExtras, on every call.
            bool SwRMP = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
            if (SwRMP)
            {
                DataTable DT = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                // Here stock is checked before the product is looked up, the reverse of the order
                // in ArmaGrillaVentaExtras.
                if (DT.Rows.Count > 0)
                {
                    //**inserta a la grilla
                    DataTable Dt = Menu3.ConsultaProductos(CodigoProducto);
                    // If the lookup returns no rows nothing is added. HabilitacionFacturacion
                    // below still runs, because it sits outside this check.
                    if (Dt.Rows.Count > 0)
                    {
                        string nit = Dt.Rows[0]["NIT"].ToString();
                        // Article and price are taken from column positions 0 and 1, so they
                        // depend on the column order ConsultaProductos returns. NIT is taken by
                        // name.
                        string artLocal = Dt.Rows[0][0].ToString(), artLocalOculto = artLocal;
                        string precioLocal = Dt.Rows[0][1].ToString();
                        string Local_LLevar = "";
                        if (LocalLLevar == true)
                        {
                            Local_LLevar = "L";
                        }
                        else
                        {
                            Local_LLevar = "P";
                        }
                        string material = "";
                        string sku = "";
                        int fila = BuscaRepetidos(CodigoProducto, Local_LLevar, material, sku);
                        if (fila == 0)
                        {
                            grid1.Rows = grid1.Rows + 1;

                            grid1.Cell(grid1.Rows - 1, 10).Text = artLocalOculto;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                            grid1.Cell(grid1.Rows - 1, 3).Text = artLocal;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precioLocal;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precioLocal;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                            // material and sku are empty strings at this point, so new delivery
                            // rows get blank columns 14 and 15. The increment branch does not
                            // touch them.
                            grid1.Cell(grid1.Rows - 1, 14).Text = material;
                            grid1.Cell(grid1.Rows - 1, 15).Text = sku;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();
                            if (LocalLLevar == true)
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
                        }
                        else
                        {
                            // Same increment as in ArmaGrillaVentaExtras: the quantity goes up by
                            // one and is formatted, and the line total is recomputed from the
                            // current price.
                            double cantidad = TipoDouble(grid1.Cell(fila, 2).Text) + 1;
                            cantidad = Convert.ToDouble(cantidad);
                            grid1.Cell(fila, 2).Text = cantidad.ToString("##,##0.00");
                            double total = TipoDouble(precioLocal) * cantidad;
                            grid1.Cell(fila, 5).Text = total.ToString("##,##0.00");
                            grid1.Cell(fila, 13).Text = nit;
                            grid1.Cell(fila, 3).Text = artLocal;
                            grid1.Range(fila, 1, fila, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(fila, 3).WrapText = true;
                            grid1.Row(fila).AutoFit();
                            if (LocalLLevar == true)
                            {
                                grid1.Cell(fila, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(fila, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(fila, 1).ForeColor = Color.Red;
                                grid1.Cell(fila, 2).ForeColor = Color.Red;
                                grid1.Cell(fila, 3).ForeColor = Color.Red;
                                grid1.Cell(fila, 4).ForeColor = Color.Red;
                                grid1.Cell(fila, 5).ForeColor = Color.Red;
                                grid1.Cell(fila, 11).Text = "P";
                            }
                        }
                        // The total, its text form and the voucher colouring are refreshed as in
                        // ArmaGrillaVentaExtras. They are compared against Vales.ValorVale even
                        // though this path makes no company check.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                        if (TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0)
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
                    // Reached only when stock was found. The short-stock warning in the else
                    // branch skips it.
                    HabilitacionFacturacion();
                }
                else
                    MessageBox.Show("NO EXISTEN INSUMOS SUFICIENTES CONSULTE CON EL RESPONSABLE", "ATENCION!!");
            }
            else
            {
                /*NO TIENE NADA DE RECETA SIMPLEMENTE INCREMENTA LA FILA*/
                DataTable Dt = Menu3.ConsultaProductos(CodigoProducto);
                // Without WL_RECETA the product is added or incremented with no stock check,
                // writing the same cells as the recipe branch above.
                if (Dt.Rows.Count > 0)
                {
                    string nit = Dt.Rows[0]["NIT"].ToString();
                    string artLocal = Dt.Rows[0][0].ToString(), artLocalOculto = artLocal;
                    string precioLocal = Dt.Rows[0][1].ToString();
                    string Local_LLevar = "";
                    if (LocalLLevar == true)
                    {
                        Local_LLevar = "L";
                    }
                    else
                    {
                        Local_LLevar = "P";
                    }
                    string material = "";
                    string sku = "";
                    int fila = BuscaRepetidos(CodigoProducto, Local_LLevar, material, sku);
                    if (fila == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;

                        grid1.Cell(grid1.Rows - 1, 10).Text = artLocalOculto;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                        grid1.Cell(grid1.Rows - 1, 3).Text = artLocal;
                        grid1.Cell(grid1.Rows - 1, 4).Text = precioLocal;
                        grid1.Cell(grid1.Rows - 1, 5).Text = precioLocal;
                        grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                        grid1.Cell(grid1.Rows - 1, 14).Text = material;
                        grid1.Cell(grid1.Rows - 1, 15).Text = sku;
                        grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                        grid1.Row(grid1.Rows - 1).AutoFit();
                        ActualizaBotonExtras();
                        if (LocalLLevar == true)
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
                    }
                    else
                    {
                        // The quantity goes up by one and column 5 becomes price times the new
                        // quantity. For example, 2.00 at a price of 10 gives 3.00 and 30.00.
                        double cantidad = TipoDouble(grid1.Cell(fila, 2).Text) + 1;
                        cantidad = Convert.ToDouble(cantidad);
                        grid1.Cell(fila, 2).Text = cantidad.ToString("##,##0.00");
                        double total = TipoDouble(precioLocal) * cantidad;
                        grid1.Cell(fila, 5).Text = total.ToString("##,##0.00");
                        grid1.Cell(fila, 13).Text = nit;
                        grid1.Cell(fila, 3).Text = artLocal;
                        grid1.Range(fila, 1, fila, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(fila, 3).WrapText = true;
                        grid1.Row(fila).AutoFit();
                        if (LocalLLevar == true)
                        {
                            grid1.Cell(fila, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(fila, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(fila, 1).ForeColor = Color.Red;
                            grid1.Cell(fila, 2).ForeColor = Color.Red;
                            grid1.Cell(fila, 3).ForeColor = Color.Red;
                            grid1.Cell(fila, 4).ForeColor = Color.Red;
                            grid1.Cell(fila, 5).ForeColor = Color.Red;
                            grid1.Cell(fila, 11).Text = "P";
                        }
                    }
                    // The total is recomputed over the whole grid, not just the row touched, so it
                    // also reflects any earlier changes.
                    Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                    Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                    Literal.Text = Literalbs.ToUpper();
                    if (TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0)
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
                // Runs whether or not a row was added, including when ConsultaProductos returned
                // nothing.
                HabilitacionFacturacion();
            }
        }
    }
}
