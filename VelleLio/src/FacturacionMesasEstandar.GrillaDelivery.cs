/*
 * Adds a chosen product to the order grid grid1, either as a new row or by raising the quantity of
 * the row BuscaRepetidos finds, then refreshes the order totals. ArmaGrillaVentaExtras and
 * ArmaGrillaVentaDelivery follow the same steps: reject third-party products, read the product
 * from Menu3.ConsultaProductos, check recipe supplies when WL_RECETA is set, write or update the
 * row, colour it by LocalLLevar, and recompute Bs, Ice and the amount in words. The Extras variant
 * also makes sure that, under a QR voucher, every line comes from one company. Under recipe
 * control it can go on selling when supplies are short. The Delivery variant refuses a product
 * whose supplies are lacking. Both rely on form state set elsewhere (grid1, LocalLLevar, CodSuc,
 * the combo levels, ValesQR) and usually finish with HabilitacionFacturacion.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using FlexCell;
using Funciones = CommonClass.Funciones;

namespace VelleLio
{
    public partial class FacturacionMesasEstandar
    {
        /// <summary>
        /// Adds one unit of CodigoProducto to grid1. A rejection (third-party product, mixed
        /// companies under a QR voucher, missing recipe) returns before HabilitacionFacturacion and
        /// InsertaProductosAcumulados run. An unknown product code, where ConsultaProductos returns
        /// no rows, adds nothing but still reaches both calls.
        /// </summary>
        public void ArmaGrillaVentaExtras(string CodigoProducto)
        {
            // Products that validaProductoTerceros does not accept are stopped here, before any
            // grid cell or total changes.
            if (!IFacturacion.validaProductoTerceros(CodigoProducto)) {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A non-zero ValorValeQR means a QR voucher is in use, and every line on the order
            // must then come from one company, held in the form field empresa.
            if (ValesQR.ValorValeQR != 0)
            {
                // More than one grid row is treated as the order already having product lines, so
                // the new product's company is compared with empresa. With no such lines, this
                // product's company becomes the reference for later additions.
                if (grid1.Rows > 1)
                {
                    // The comparison is between the name strings returned by CheckNombreEmrpesa,
                    // so two products count as the same company only when those strings are equal.
                    if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa) swEmpresas = true;
                }
                else empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);

                // swEmpresas is cleared before returning, so the next product is judged afresh
                // against empresa rather than being rejected by a leftover flag.
                if (swEmpresas) {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    swEmpresas = false;
                    return;
                }
            }

            // The product record supplies NIT, ARTICULO and PRECIO by column name. If the query
            // returns no rows, nothing is added, but the closing calls at the end of the method
            // still run.
            DataTable dt = Menu3.ConsultaProductos(CodigoProducto);

            if (dt.Rows.Count > 0)
            {

                string NIT = dt.Rows[0]["NIT"].ToString();
                string NombreProducto = dt.Rows[0]["ARTICULO"].ToString(); ;
                string NombreProducto1 = NombreProducto;
                string PrecioUnitario = dt.Rows[0]["PRECIO"].ToString();

                // tipo mirrors the to-go flag: L when LocalLLevar is set, P otherwise. The same
                // letter is written to column 11 of the row. BuscaRepetidos receives it together
                // with the code, an empty comment and comboEspecialnivel0 to locate a repeated
                // line.
                string tipo = "";
                if (LocalLLevar) {
                    tipo = "L";
                }
                else
                {
                    tipo = "P";
                }

                string comentario = "";
                // fila is 0 when BuscaRepetidos finds no matching row, and every branch below
                // reads that as "append a new row". Any other value is the row whose quantity is
                // raised.
                int fila = BuscaRepetidos(CodigoProducto, tipo, comentario, comboEspecialnivel0, "");
                double canti, sub;


                // WL_RECETA switches on recipe control. When it is off, the final else branch adds
                // the product without looking at supplies.
                bool Receta = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                if (Receta)
                {
                    // ObtieneInsumosNecesarios is called with 1 and the branch code CodSuc. A
                    // non-empty result lets the product be added with no supply messages; an empty
                    // one leads to the shortage handling below.
                    DataTable Tabla1 = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                    if (Tabla1.Rows.Count > 0)
                    {
                        if (fila == 0)
                        {
                            // A new line grows the grid by one and fills its last row. Column 1
                            // gets the code, 2 the quantity 1, 3 the wrapped name, 4 the unit
                            // price and 5 the line subtotal, equal to the price. Column 10 gets a
                            // second copy of the name, 13 the NIT, 14 the empty comment and 15
                            // comboEspecialnivel1.
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = NombreProducto1;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                            grid1.Cell(grid1.Rows - 1, 3).Text = NombreProducto;
                            grid1.Cell(grid1.Rows - 1, 4).Text = PrecioUnitario;
                            grid1.Cell(grid1.Rows - 1, 5).Text = PrecioUnitario;
                            grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                            grid1.Cell(grid1.Rows - 1, 14).Text = comentario;
                            grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel1;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            // Selecting columns 1 to 2 of the row puts the grid selection on the
                            // line just touched. AutoFit then resizes the row to fit the wrapped
                            // name in column 3.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();

                            // ActualizaBotonExtras is called after the row's cells are written, so
                            // it runs with the new line already present in grid1.
                            ActualizaBotonExtras();


                            // To-go lines are painted DodgerBlue and dine-in lines Red across
                            // columns 1 to 5, and column 11 stores the matching L or P.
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
                        }
                        else
                        {
                            // For a repeated line the quantity goes up by one, and the subtotal is
                            // recomputed from the freshly read price rather than added to the old
                            // value. For example, quantity 2 and price 15 give canti 3 and
                            // subtotal 45, shown as 3.00 and 45.00. Column 4 keeps the unit price
                            // the row already had.
                            canti = TipoDouble(grid1.Cell(fila, 2).Text) + 1;
                            grid1.Cell(fila, 2).Text = canti.ToString("##,##0.00");
                            sub = TipoDouble(PrecioUnitario) * canti; grid1.Cell(fila, 5).Text = sub.ToString("##,##0.00");
                            grid1.Cell(fila, 13).Text = NIT;
                            // Name and NIT are rewritten from the current product record, so the
                            // existing line shows what the catalogue returns now.
                            grid1.Cell(fila, 3).Text = NombreProducto;
                            grid1.Range(fila, 1, fila, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(fila, 3).WrapText = true;
                            grid1.Row(fila).AutoFit();
                            if (LocalLLevar)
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
                        // With no usable supplies, ObtieneInsumosFaltantes lists the short ones.
                        // Column index 2 of each row is the text shown to the user and stored in
                        // InsumosFaltantes.
                        DataTable Tabla2 = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                        string NoExisteInsumosFaltantes = "";
                        // The loop is 1-based. Each short supply goes into InsumosFaltantes[i]
                        // from index 1 upward, and ContadorInsumosFaltantes ends equal to the row
                        // count; for example, 3 rows fill indexes 1 to 3 and leave the counter at
                        // 3. The message gains one "- name" line per row. With no rows the counter
                        // is left as it was.
                        for (int i = 1; i <= Tabla2.Rows.Count; i++)
                        {
                            NoExisteInsumosFaltantes = NoExisteInsumosFaltantes + "- " + Tabla2.Rows[i - 1][2] + "\n";
                            InsumosFaltantes[i] = Convert.ToString(Tabla2.Rows[i - 1][2]);
                            ContadorInsumosFaltantes = i;
                        }

                        if (Tabla2.Rows.Count > 0)
                        {
                            bool SaldoInsumo = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            // The shortage list is shown only when WL_SALDOINSUMO is true. When it
                            // is false, no message or prompt appears and the line is added as if
                            // the user had answered Yes.
                            if (SaldoInsumo) { MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + NoExisteInsumosFaltantes); }

                        }
                        else
                        {
                            // Neither needed nor short supplies came back, which is treated as a
                            // missing recipe. The method returns before the totals,
                            // HabilitacionFacturacion and InsertaProductosAcumulados.
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }

                        // o starts as Yes. The user is asked only when WL_SALDOINSUMO is true and
                        // CajeroVendeDelivery is false, using the Funciones.BotonesG buttons; in
                        // every other case the sale goes ahead.
                        DialogResult o = DialogResult.Yes;

                        bool SaldoInsumo2 = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));

                        if (SaldoInsumo2)
                        {
                            if (!CajeroVendeDelivery)
                                o = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", Funciones.BotonesG);
                        }

                        // Any answer other than Yes leaves the grid unchanged, but the totals,
                        // HabilitacionFacturacion and InsertaProductosAcumulados still run
                        // afterwards.
                        if (o == DialogResult.Yes)
                        {
                            // ExisteInsumosFaltantes is set on the form only when a product is
                            // added despite short supplies. The row is then built or raised the
                            // same way as when supplies suffice.
                            ExisteInsumosFaltantes = true;
                            DataTable Tabla3 = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                            if (fila == 0)
                            {
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = NombreProducto1;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                                grid1.Cell(grid1.Rows - 1, 3).Text = NombreProducto;
                                grid1.Cell(grid1.Rows - 1, 4).Text = PrecioUnitario;
                                grid1.Cell(grid1.Rows - 1, 5).Text = PrecioUnitario;
                                grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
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
                            }
                            else
                            {
                                canti = TipoDouble(grid1.Cell(fila, 2).Text) + 1;
                                grid1.Cell(fila, 2).Text = canti.ToString("##,##0.00");
                                sub = TipoDouble(PrecioUnitario) * canti; grid1.Cell(fila, 5).Text = sub.ToString("##,##0.00");
                                grid1.Cell(fila, 13).Text = NIT;
                                grid1.Cell(fila, 3).Text = NombreProducto;
                                grid1.Range(fila, 1, fila, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(fila, 3).WrapText = true;
                                grid1.Row(fila).AutoFit();

                                if (LocalLLevar)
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
                    // Without recipe control, every product found by ConsultaProductos is appended
                    // or raised directly, with the same column layout and colours as in the recipe
                    // branch.
                    if (fila == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = NombreProducto1;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                        grid1.Cell(grid1.Rows - 1, 3).Text = NombreProducto;
                        grid1.Cell(grid1.Rows - 1, 4).Text = PrecioUnitario;
                        grid1.Cell(grid1.Rows - 1, 5).Text = PrecioUnitario;
                        grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                        grid1.Cell(grid1.Rows - 1, 14).Text = comentario;
                        grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel1;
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
                    }
                    else
                    {
                        canti = TipoDouble(grid1.Cell(fila, 2).Text) + 1;
                        grid1.Cell(fila, 2).Text = canti.ToString("##,##0.00");
                        sub = TipoDouble(PrecioUnitario) * canti; grid1.Cell(fila, 5).Text = sub.ToString("##,##0.00");
                        grid1.Cell(fila, 13).Text = NIT;
                        grid1.Cell(fila, 3).Text = NombreProducto;
                        grid1.Range(fila, 1, fila, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(fila, 3).WrapText = true;
                        grid1.Row(fila).AutoFit();
                        if (LocalLLevar)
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

                // Totals are rebuilt from the whole grid each time instead of being adjusted by
                // the new line. Bs sums column 5 (line subtotals) and Ice sums column 19. With
                // line subtotals of 30 and 12.50, Bs shows 42.50.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                // Bs.Text carries the grouping separators added by the "##,##0.00" format, so it
                // goes through QuitarComas before Numalet.ToCardinal turns the amount into words.
                // Literal shows those words upper-cased.
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();

                // Valor de Vales QR Para saber si el monto de la venta sobrepasa el monto del vale QR

                if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR && ValesQR.ValorValeQR != 0)
                {
                    // The amount and its labels turn red when a QR voucher is active and the order
                    // total exceeds it, for example a voucher of 50 with a total of 62.00. With no
                    // voucher (ValorValeQR 0) they always stay WhiteSmoke.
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
            // These two calls run on every path that does not return early, including when the
            // product lookup found nothing or the user declined to continue.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }

        /// <summary>
        /// Delivery counterpart of ArmaGrillaVentaExtras. It has no QR company check. Under recipe
        /// control it refuses the product when ObtieneInsumosNecesarios returns nothing, instead of
        /// offering to continue. Name and price are read by column positions 0 and 1, column 15
        /// gets comboEspecialnivel0, and InsertaProductosAcumulados is not called.
        /// </summary>
        public void ArmaGrillaVentaDelivery(string CodigoProducto)
        {
            if (!IFacturacion.validaProductoTerceros(CodigoProducto)) {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            bool Receta = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));

            if (Receta)
            {
                // The supply check comes before the product lookup here, so a product with no
                // available supplies never reaches the grid or the totals.
                DataTable Tabla1 = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                if (Tabla1.Rows.Count > 0)
                {

                    DataTable dt = Menu3.ConsultaProductos(CodigoProducto);

                    if (dt.Rows.Count > 0)
                    {

                        string NIT = dt.Rows[0]["NIT"].ToString();
                        // The positional reads take the first column of ConsultaProductos as the
                        // name and the second as the price. NIT is still read by column name.
                        string NombreProducto = dt.Rows[0][0].ToString();
                        string NombreProducto1 = NombreProducto;
                        string PrecioUnitario = dt.Rows[0][1].ToString();

                        string tipo = "";
                        if (LocalLLevar)
                        {
                            tipo = "L";
                        }
                        else
                        {
                            tipo = "P";
                        }

                        string comentario = "";
                        // Same duplicate lookup as in ArmaGrillaVentaExtras: fila 0 means append a
                        // row, any other value means raise that row.
                        int fila = BuscaRepetidos(CodigoProducto, tipo, comentario, comboEspecialnivel0, "");

                        if (fila == 0)
                        {
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = NombreProducto1;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                            grid1.Cell(grid1.Rows - 1, 3).Text = NombreProducto;
                            grid1.Cell(grid1.Rows - 1, 4).Text = PrecioUnitario;
                            grid1.Cell(grid1.Rows - 1, 5).Text = PrecioUnitario;
                            grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                            grid1.Cell(grid1.Rows - 1, 14).Text = comentario;
                            // Column 15 receives comboEspecialnivel0, the same value passed to
                            // BuscaRepetidos when matching repeated lines.
                            grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;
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
                        }
                        else
                        {
                            // The quantity and subtotal rule matches the extras path: old quantity
                            // plus one, times the current unit price. For example, 1.00 at price
                            // 20 becomes 2.00 with subtotal 40.00.
                            double canti = TipoDouble(grid1.Cell(fila, 2).Text) + 1;
                            grid1.Cell(fila, 2).Text = canti.ToString("##,##0.00");
                            double sub = TipoDouble(PrecioUnitario) * canti; grid1.Cell(fila, 5).Text = sub.ToString("##,##0.00");
                            grid1.Cell(fila, 13).Text = NIT;
                            grid1.Cell(fila, 3).Text = NombreProducto;
                            grid1.Range(fila, 1, fila, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(fila, 3).WrapText = true;
                            grid1.Row(fila).AutoFit();
                            if (LocalLLevar)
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

                        // Totals, the amount in words and the QR colour rule are recalculated here
                        // exactly as in ArmaGrillaVentaExtras.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();

                        // Valor de Vales QR Para saber si el monto de la venta sobrepasa el monto del vale QR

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
                    // HabilitacionFacturacion runs once supplies exist, even when the product
                    // query returned no rows. It is not reached when supplies are lacking.
                    HabilitacionFacturacion();
                }
                else
                {
                    // In this case the grid and totals are left untouched, and the user has no
                    // option to continue with the sale.
                    MessageBox.Show("NO EXISTEN INSUMOS SUFICIENTES CONSULTE CON EL RESPONSABLE", "ATENCION!!");
                }
            }
            else
            {
                // Without recipe control the product is looked up and added directly, with the
                // same row, colour and total steps as the recipe branch.
                DataTable dt = Menu3.ConsultaProductos(CodigoProducto);

                if (dt.Rows.Count > 0)
                {

                    string NIT = dt.Rows[0]["NIT"].ToString();
                    string NombreProducto = dt.Rows[0][0].ToString();
                    string NombreProducto1 = NombreProducto;
                    string PrecioUnitario = dt.Rows[0][1].ToString();

                    string tipo = "";
                    if (LocalLLevar)
                    {
                        tipo = "L";
                    }
                    else
                    {
                        tipo = "P";
                    }

                    string comentario = "";
                    int fila = BuscaRepetidos(CodigoProducto, tipo, comentario, comboEspecialnivel0, "");

                    if (fila == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = NombreProducto1;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                        grid1.Cell(grid1.Rows - 1, 3).Text = NombreProducto;
                        grid1.Cell(grid1.Rows - 1, 4).Text = PrecioUnitario;
                        grid1.Cell(grid1.Rows - 1, 5).Text = PrecioUnitario;
                        grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                        grid1.Cell(grid1.Rows - 1, 14).Text = comentario;
                        grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel0;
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
                    }
                    else
                    {
                        // A repeated line is raised by one unit and its subtotal is recomputed
                        // from the current price, as in the other branches.
                        double canti = TipoDouble(grid1.Cell(fila, 2).Text) + 1;
                        grid1.Cell(fila, 2).Text = canti.ToString("##,##0.00");
                        double sub = TipoDouble(PrecioUnitario) * canti; grid1.Cell(fila, 5).Text = sub.ToString("##,##0.00");
                        grid1.Cell(fila, 13).Text = NIT;
                        grid1.Cell(fila, 3).Text = NombreProducto;
                        grid1.Range(fila, 1, fila, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(fila, 3).WrapText = true;
                        grid1.Row(fila).AutoFit();
                        if (LocalLLevar)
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

                    Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                    Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                    Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                    Literal.Text = Literalbs.ToUpper();

                    // Valor de Vales QR Para saber si el monto de la venta sobrepasa el monto del vale QR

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
                // Called whether or not ConsultaProductos found the product, so the billing
                // controls are refreshed after every attempt on this path.
                HabilitacionFacturacion();
            }
        }


    }
}
