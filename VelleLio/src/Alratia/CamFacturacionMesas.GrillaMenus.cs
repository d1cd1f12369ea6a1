/*
 * Builds the sale grid and the menu button pages of the table billing form. ArmaMenuPrincipal and
 * ArmaMenuSecundario read the sales menu table into parallel 100-slot arrays counted from index 1.
 * ConstruccionMenuPrincipal and ConstruccionMenuSecundario page those arrays onto buttons 0–11 and
 * 12–41, and the Desaparece methods hide buttons left without a child key, so the arrays must be
 * filled before a page is drawn. ArmaGrillaVenta adds a product to grid1, whose layout
 * ConstruyendoGrilla sets, merging it into the row BuscaRepetidos finds and optionally drawing
 * recipe stock. It then recomputes the total and its words, while SeparaExtras and ConvierteCadena
 * parse text item lists.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionMesas : Form
    {
        #region metodos
        /// <summary>
        /// Splits a dash-separated list into Completo, then splits each part into a leading
        /// quantity and a name in Cantidad and Nombre. All three are filled from index 1, index 0
        /// is unused, and contCompleto ends one past the last part. Example: "2 Papas - Soda" gives
        /// Completo[1] "2 Papas " and Completo[2] "Soda", then Cantidad "2" with Nombre "Papas ",
        /// and Cantidad "1" with Nombre "Soda".
        /// </summary>
        private void SeparaExtras(string cadena)
        {
            // i marks where the current part starts in cadena.
            int i = 0;
            string temporal = "";
            // The arrays are created anew on each call, so results of an earlier call are dropped.
            // Empty input leaves contCompleto at 1 and both loops do nothing.
            contCompleto = 1;
            Completo = new string[100];
            Cantidad = new string[100];
            Nombre = new string[100];

            for (int x = 0; x <= cadena.Length - 1; x++)
            {
                if (cadena.Substring(x, 1) == "-")
                {
                    // The part runs from i up to the dash, so a space before the dash stays at the
                    // end of the part, as in "2 Papas ".
                    temporal = cadena.Substring(i, x - i);
                    Completo[contCompleto++] = temporal;
                    // Skips the dash and the one character after it without checking what that
                    // character is, so in "a - b" the space after the dash is dropped.
                    i = x + 2;
                }
                // Flushes the last part. If the string ends in a dash, i has already moved past
                // the end and there is no last part left.
                if (x == cadena.Length - 1 && i <= x + 1)
                {
                    temporal = cadena.Substring(i, x - i + 1);
                    Completo[contCompleto++] = temporal;
                }
            }
            // sw is never changed, so the space test depends only on the character.
            bool sw = true;
            for (int j = 1; j <= contCompleto - 1; j++)
            {
                temporal = Completo[j];
                // The first character decides the case for the whole part. A non-digit makes
                // quantity 1 with the whole part as the name. A digit makes the text before the
                // first space the quantity and the rest the name. A part that starts with a digit
                // but has no space, or an empty part, leaves Cantidad[j] and Nombre[j] null.
                for (int h = 0; h <= temporal.Length - 1; h++)
                {
                    // chr is read from position 0 on every pass, not from position h.
                    char chr = Convert.ToChar(temporal.Substring(0, 1));
                    if (!Char.IsNumber(chr))
                    {
                        Cantidad[j] = "1";
                        Nombre[j] = Completo[j];
                        break;
                    }
                    else
                    {
                        if (temporal.Substring(h, 1) == " " & sw)
                        {
                            // With "12 Pollo" the first space is at h = 2, giving quantity "12"
                            // and name "Pollo".
                            Cantidad[j] = temporal.Substring(0, h);
                            Nombre[j] = temporal.Substring(h + 1, temporal.Length - (h + 1));
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Replaces each comma with a space and a dash so that a comma list takes the dash form
        /// SeparaExtras splits on. "2 Papas, Soda" becomes "2 Papas - Soda", and its space after
        /// the dash is the one SeparaExtras skips. Other characters are copied unchanged, and empty
        /// input returns an empty string.
        /// </summary>
        private string ConvierteCadena(string cadena)
        {
            string cadenaCompleta = "";
            for (int x = 0; x <= cadena.Length - 1; x++)
            {
                if (cadena.Substring(x, 1) == ",")
                    cadenaCompleta = cadenaCompleta + " -";
                else
                    cadenaCompleta = cadenaCompleta + cadena.Substring(x, 1);
            }
            return cadenaCompleta;
        }
        /// <summary>
        /// Adds one unit of a product to grid1 or raises the quantity of its matching row, then
        /// refreshes the total, its words and the billing controls. If ConsultaProductos finds no
        /// row, the grid is untouched and only HabilitacionFacturacion and
        /// InsertaProductosAcumulados run. The early returns (company mismatch, failed stock
        /// decrement, missing recipe, refused sale) skip those two calls as well.
        /// </summary>
        public void ArmaGrillaVenta(string CodigoProducto, string nombreProducto)
        {
            // With a non-zero voucher amount, every product in the grid must belong to one
            // company. The first item, while the grid holds only header row 0, sets empresa, and
            // each later item is compared with it.
            if (Vales.ValorVale != 0)
            {
                if (grid1.Rows > 1)
                {
                    // A different company sets swEmpresas, which blocks the product just below.
                    if (IFacturacionMesas.CheckNombreEmrpesa(CodigoProducto) != empresa)
                        swEmpresas = true;
                }
                else
                    empresa = IFacturacionMesas.CheckNombreEmrpesa(CodigoProducto);
                if (swEmpresas)
                {
                    System.Windows.Forms.MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario"
                        , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // The flag is cleared before returning so the next product is checked afresh.
                    swEmpresas = false;
                    return;
                }
            }
            System.Data.DataTable Dt2 = Menu3.ConsultaProductos(CodigoProducto);
            if (Dt2.Rows.Count > 0)
            {
                String servicio;
                String nit = Dt2.Rows[0]["NIT"].ToString();
                // UsarNombreBoton picks the button's text over the ARTICULO column as the row
                // description.
                if (UsarNombreBoton)
                    servicio = nombreProducto.Trim();
                else
                    servicio = Dt2.Rows[0]["ARTICULO"].ToString().Trim();
                String descripcion2 = servicio;
                String precio2 = Dt2.Rows[0]["PRECIO"].ToString();
                String llevar;
                double cantidad2;
                double subtotal2;
                // The letter L or P is stored in column 11 and is part of the match key, so the
                // same product sold both ways takes two rows.
                if (LocalLLevar)
                {
                    llevar = "L";
                }
                else
                {
                    llevar = "P";
                }
                // Empty combo values make BuscaRepetidos match only rows whose columns 14 and 15
                // are empty, so products added here never merge into combo rows.
                string nroComboEspecial = "";
                string nivelCombo = "";
                // bandera is the row to increase, or 0 when none matches. 0 can mean "none"
                // because row 0 is the header.
                int bandera = BuscaRepetidos(CodigoProducto, llevar, nroComboEspecial, nivelCombo);
                // WL_RECETA switches on recipe mode, where adding a product draws its ingredients
                // from stock.
                bool WL_RECETA = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));

                if (WL_RECETA)
                {
                    // When the necessary-ingredients query returns rows, the stock is decremented
                    // and the row added at once. Otherwise the missing-ingredients path below
                    // runs.
                    DataTable Dt = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                    if (Dt.Rows.Count > 0)
                    {
                        // Stock is decremented before the grid changes. If the decrement returns
                        // false, the method returns and the product is not added.
                        bool ss = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(1, CodigoProducto);
                        if (!ss)
                            return;
                        if (bandera == 0)
                        {
                            // A new row gets quantity 1.00 and a subtotal equal to the unit price.
                            // Column 10 keeps the description, 13 the NIT and 1 the trimmed code.
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = descripcion2.Trim();
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                            grid1.Cell(grid1.Rows - 1, 3).Text = servicio.Trim();
                            grid1.Cell(grid1.Rows - 1, 4).Text = precio2;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precio2;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto.Trim();
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();
                            // Colour mirrors the mode: DodgerBlue for L and Red for P. Column 11
                            // gets the same letter that BuscaRepetidos matches on.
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
                            // An existing row gets its quantity plus one and its subtotal
                            // recomputed from the current database price, not from column 4. With
                            // quantity 2.00 and price 15.00 the row becomes 3.00 and 45.00, while
                            // column 4 keeps its old text.
                            cantidad2 = TipoDouble(grid1.Cell(bandera, 2).Text) + 1;
                            grid1.Cell(bandera, 2).Text = cantidad2.ToString("##,##0.00");
                            subtotal2 = TipoDouble(precio2) * cantidad2;
                            grid1.Cell(bandera, 5).Text = subtotal2.ToString("##,##0.00");
                            grid1.Cell(bandera, 3).Text = servicio.Trim();
                            grid1.Range(bandera, 1, bandera, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(bandera, 3).WrapText = true;
                            grid1.Row(bandera).AutoFit();
                            if (LocalLLevar)
                            {
                                grid1.Cell(bandera, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(bandera, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(bandera, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(bandera, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(bandera, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(bandera, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(bandera, 1).ForeColor = Color.Red;
                                grid1.Cell(bandera, 2).ForeColor = Color.Red;
                                grid1.Cell(bandera, 3).ForeColor = Color.Red;
                                grid1.Cell(bandera, 4).ForeColor = Color.Red;
                                grid1.Cell(bandera, 5).ForeColor = Color.Red;
                                grid1.Cell(bandera, 11).Text = "P";
                            }
                        }
                    }
                    else
                    {
                        // No necessary-ingredient rows: the missing ingredients are listed
                        // instead. An empty list here means the product has no recipe, and the
                        // method stops.
                        DataTable Dt1 = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                        string textoMostrar = "";
                        // InsumosFaltantes is filled from index 1, and ContadorInsumosFaltantes
                        // ends at the number of missing rows. With no rows the counter keeps its
                        // earlier value.
                        for (int i = 1; i <= Dt1.Rows.Count; i++)
                        {
                            textoMostrar += "- " + Dt1.Rows[i - 1][2].ToString().Trim() + "\n";
                            InsumosFaltantes[i] = Dt1.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }
                        if (Dt1.Rows.Count > 0)
                        {
                            // The list of short ingredients is shown only when WL_SALDOINSUMO is
                            // true.
                            bool wl2 = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (wl2)
                            {
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + textoMostrar);
                            }
                        }
                        else
                        {
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }
                        // Defaults to Yes, so when WL_SALDOINSUMO is false, or when
                        // CajeroVendeDelivery is set, the sale goes on without asking.
                        DialogResult pregunta = DialogResult.Yes;
                        bool wl3 = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (wl3)
                        {
                            if (!CajeroVendeDelivery)
                                pregunta = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", CommonClass.Funciones.BotonesG);
                        }
                        if (pregunta == DialogResult.Yes)
                        {
                            // Records that this sale went ahead with missing ingredients; it is
                            // set before the stock change.
                            ExisteInsumosFaltantes = true;
                            DataTable Dt3 = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                            // Same rule as the first branch: a false result leaves the grid
                            // unchanged.
                            bool ss = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(1, CodigoProducto);
                            if (!ss)
                                return;
                            if (bandera == 0)
                            {
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = descripcion2.Trim();
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                                grid1.Cell(grid1.Rows - 1, 3).Text = servicio.Trim();
                                grid1.Cell(grid1.Rows - 1, 4).Text = precio2;
                                grid1.Cell(grid1.Rows - 1, 5).Text = precio2;
                                grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto.Trim();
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
                                cantidad2 = TipoDouble(grid1.Cell(bandera, 2).Text) + 1;
                                grid1.Cell(bandera, 2).Text = cantidad2.ToString("##,##0.00");
                                subtotal2 = TipoDouble(precio2) * cantidad2;
                                grid1.Cell(bandera, 5).Text = subtotal2.ToString("##,##0.00");
                                grid1.Cell(bandera, 3).Text = servicio.Trim();
                                grid1.Range(bandera, 1, bandera, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(bandera, 3).WrapText = true;
                                grid1.Row(bandera).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(bandera, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(bandera, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(bandera, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(bandera, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(bandera, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(bandera, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(bandera, 1).ForeColor = Color.Red;
                                    grid1.Cell(bandera, 2).ForeColor = Color.Red;
                                    grid1.Cell(bandera, 3).ForeColor = Color.Red;
                                    grid1.Cell(bandera, 4).ForeColor = Color.Red;
                                    grid1.Cell(bandera, 5).ForeColor = Color.Red;
                                    grid1.Cell(bandera, 11).Text = "P";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without recipe mode the product is added or merged with no stock check.
                    // Column 1 gets CodigoProducto as passed, without trimming.
                    if (bandera == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = descripcion2.Trim();
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                        grid1.Cell(grid1.Rows - 1, 3).Text = servicio.Trim();
                        grid1.Cell(grid1.Rows - 1, 4).Text = precio2;
                        grid1.Cell(grid1.Rows - 1, 5).Text = precio2;
                        grid1.Cell(grid1.Rows - 1, 13).Text = nit;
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
                        // Same merge as the recipe branches, and column 1 is rewritten with the
                        // code as well.
                        cantidad2 = TipoDouble(grid1.Cell(bandera, 2).Text) + 1;
                        grid1.Cell(bandera, 2).Text = cantidad2.ToString("##,##0.00");
                        subtotal2 = TipoDouble(precio2) * cantidad2;
                        grid1.Cell(bandera, 5).Text = subtotal2.ToString("##,##0.00");
                        grid1.Cell(bandera, 1).Text = CodigoProducto;
                        grid1.Cell(bandera, 3).Text = servicio.Trim();
                        grid1.Range(bandera, 1, bandera, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(bandera, 3).WrapText = true;
                        grid1.Row(bandera).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(bandera, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(bandera, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(bandera, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(bandera, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(bandera, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(bandera, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(bandera, 1).ForeColor = Color.Red;
                            grid1.Cell(bandera, 2).ForeColor = Color.Red;
                            grid1.Cell(bandera, 3).ForeColor = Color.Red;
                            grid1.Cell(bandera, 4).ForeColor = Color.Red;
                            grid1.Cell(bandera, 5).ForeColor = Color.Red;
                            grid1.Cell(bandera, 11).Text = "P";
                        }
                    }
                }
                //--Final recetas
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                // The total is SumaColumna's result for column 5, formatted with grouping and two
                // decimals; 1234.5 shows as 1,234.50 under a comma-grouping culture. QuitarComas
                // takes that text before Numalet.ToCardinal turns it into words, shown in upper
                // case.
                this.Literalbs = global::Numalet.ToCardinal(QuitarComas(Bs.Text));
                this.Literal.Text = Literalbs.ToUpper();

                // The amount labels turn red when the total passes a non-zero voucher amount. With
                // a zero voucher value they always stay black.
                if (TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0)
                {
                    Bs.ForeColor = Color.Red;
                    Literal.ForeColor = Color.Red;
                    label1.ForeColor = Color.Red;
                    label2.ForeColor = Color.Red;
                }
                else
                {
                    Bs.ForeColor = Color.Black;
                    Literal.ForeColor = Color.Black;
                    label1.ForeColor = Color.Black;
                    label2.ForeColor = Color.Black;
                }
            }
            // Runs whether or not the product was found in ConsultaProductos.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }
        /// <summary>
        /// Sets header row 0 and the column layout. Data rows start at 1, which is why
        /// BuscaRepetidos scans from 1 and ArmaGrillaVenta reads Rows &gt; 1 as a sale with items.
        /// Column 0 gets zero width and columns 1 and 6–13 are hidden, so among columns 0–13 only
        /// quantity, description, unit price and amount owed show.
        /// </summary>
        private void ConstruyendoGrilla()
        {
            grid1.Column(0).Width = 0;
            grid1.Cell(0, 1).Text = "Codigo";
            grid1.Cell(0, 2).Text = "Cant.";
            grid1.Cell(0, 3).Text = "Descripción";
            grid1.Cell(0, 4).Text = "Precio Unit.";
            grid1.Cell(0, 5).Text = "Debe";
            grid1.Cell(0, 6).Text = "Cod Referencia";
            grid1.Cell(0, 7).Text = "Cod Vale";
            grid1.Cell(0, 8).Text = "Presa";
            grid1.Cell(0, 9).Text = "Soda";
            grid1.Cell(0, 10).Text = "Producto";
            grid1.Cell(0, 11).Text = "Local/LLevar";
            grid1.Cell(0, 12).Text = "Extras";
            grid1.Cell(0, 13).Text = "nit";
            grid1.Cell(0, 14).Text = "nroComboEspecial";
            grid1.Cell(0, 15).Text = "nivelCombo";
            grid1.Cell(0, 16).Text = "nroComboEspecial2";
            grid1.Column(2).Width = 40;
            grid1.Column(3).Width = 245;
            grid1.Column(4).Width = 75;
            grid1.Column(5).Width = 75;
            grid1.Column(1).Visible = false;
            grid1.Column(6).Visible = false;
            grid1.Column(7).Visible = false;
            grid1.Column(8).Visible = false;
            grid1.Column(9).Visible = false;
            grid1.Column(10).Visible = false;
            grid1.Column(11).Visible = false;
            grid1.Column(12).Visible = false;
            grid1.Column(13).Visible = false;
            grid1.Column(2).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Column(4).Alignment = FlexCell.AlignmentEnum.RightCenter;
            grid1.Column(5).Alignment = FlexCell.AlignmentEnum.RightCenter;
            // Header cells 4 and 5 are centred over columns that are otherwise right-aligned for
            // numbers.
            grid1.Cell(0, 4).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Cell(0, 5).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Refresh();
        }
        //Metodo Alterno para Mostrar Imagenes en los Productos
        private void ArmaMenuPrincipal(string padre)
        {
            // Collects the entries whose parent (column 1) equals padre and whose column 4 is "1"
            // into nombre, colorboton, imagen and hijo from index 1. contador ends at the number
            // collected. In restaurant mode the menu is read for the table's section.
            System.Data.DataTable Td9;
            if (WL_RESTAURANTE)
            {
                Td9 = Menu3.ObtieneTablaMenuVentas(mesaComanda.numeroSecccion);
            }
            else
            {
                Td9 = Menu3.ObtieneTablaMenuVentas();
            }
            System.Data.DataTable Rta = Menu3.ObtieneServidor();
            // Arrays are recreated on each call, so entries from an earlier parent are dropped and
            // slots past contador stay null.
            contador = 0;
            imagen = new System.Drawing.Bitmap[100];
            colorboton = new string[100];
            nombre = new string[100];
            hijo = new string[100];
            string Url;
            // sw gates which rows are taken. A top-level row (column 1 "0") sets sw true only if
            // the next row's parent is this row's key (column 2). The last row sets it false.
            // Other rows inherit sw from the latest top-level row above, so a group is skipped
            // when its top-level row has no child straight after it.
            bool sw = true;
            for (int i = 1; i <= Td9.Rows.Count; i++)
            {
                if (Td9.Rows[i - 1][1].ToString() == "0")
                {
                    if (i == Td9.Rows.Count)
                    {
                        sw = false;
                    }
                    else
                    {
                        if (Td9.Rows[i - 1][2].ToString() == Td9.Rows[i][1].ToString())
                        {
                            sw = true;
                        }
                        else
                        {
                            sw = false;
                        }
                    }
                }
                if (sw)
                {
                    if (Td9.Rows[i - 1][1].ToString() == padre & Td9.Rows[i - 1][4].ToString() == "1")
                    {
                        // A colour in column 14 takes precedence over an image in column 10. With
                        // neither, the button is text only. hijo keeps column 2, the key other
                        // rows name as their parent in column 1.
                        if (Td9.Rows[i - 1][14].ToString() != "")
                        {
                            nombre[contador + 1] = Td9.Rows[i - 1][0].ToString();
                            colorboton[contador + 1] = Td9.Rows[i - 1][14].ToString();
                            hijo[contador + 1] = Td9.Rows[i - 1][2].ToString();
                        }
                        else if (Td9.Rows[i - 1][10].ToString() != "")
                        {
                            nombre[contador + 1] = Td9.Rows[i - 1][0].ToString();
                            // Images load from an Imagenes share on the server named in the first
                            // cell of ObtieneServidor and are scaled to 83×58 pixels. A missing
                            // file makes Image.FromFile throw.
                            Url = @"\\" + Rta.Rows[0][0].ToString() + @"\Imagenes\" + Td9.Rows[i - 1][10].ToString();
                            if (nombre[contador + 1].Length < 12)
                                imagen[contador + 1] = new System.Drawing.Bitmap(Image.FromFile(Url), 83, 58);
                            else
                                imagen[contador + 1] = new System.Drawing.Bitmap(Image.FromFile(Url), 83, 58);
                            hijo[contador + 1] = Td9.Rows[i - 1][2].ToString();
                        }
                        else
                        {
                            nombre[contador + 1] = Td9.Rows[i - 1][0].ToString();
                            hijo[contador + 1] = Td9.Rows[i - 1][2].ToString();
                        }
                        // contador counts only collected entries, so slots stay dense even when
                        // table rows are skipped.
                        contador++;
                    }
                }
            }
        }
        private void ArmaMenuSecundario(string padre)
        {
            // Does the same collection as ArmaMenuPrincipal into the arrays ending in 2. It always
            // reads the full menu table, has no child check, and takes the button colour from
            // column 17 instead of 14.
            System.Data.DataTable Td9 = Menu3.ObtieneTablaMenuVentas();
            System.Data.DataTable Rta = Menu3.ObtieneServidor();
            // Reset on each call; slots past contador2 stay null.
            contador2 = 0;
            imagen2 = new System.Drawing.Bitmap[100];
            colorboton2 = new string[100];
            nombre2 = new string[100];
            hijo2 = new string[100];
            string Url;
            for (int i = 1; i <= Td9.Rows.Count; i++)
            {
                if (Td9.Rows[i - 1][1].ToString() == padre & Td9.Rows[i - 1][4].ToString() == "1")
                {
                    if (Td9.Rows[i - 1][17].ToString() != "")
                    {
                        nombre2[contador2 + 1] = Td9.Rows[i - 1][0].ToString();
                        colorboton2[contador2 + 1] = Td9.Rows[i - 1][17].ToString();
                        hijo2[contador2 + 1] = Td9.Rows[i - 1][2].ToString();
                    }
                    else if (Td9.Rows[i - 1][10].ToString() != "")
                    {
                        nombre2[contador2 + 1] = Td9.Rows[i - 1][0].ToString();
                        // Same image path and 83×58 scaling as the main menu.
                        Url = @"\\" + Rta.Rows[0][0].ToString() + @"\Imagenes\" + Td9.Rows[i - 1][10].ToString();
                        if (nombre2[contador2 + 1].Length < 12)
                            imagen2[contador2 + 1] = new System.Drawing.Bitmap(Image.FromFile(Url), 83, 58);
                        else
                            imagen2[contador2 + 1] = new System.Drawing.Bitmap(Image.FromFile(Url), 83, 58);
                        hijo2[contador2 + 1] = Td9.Rows[i - 1][2].ToString();
                    }
                    else
                    {
                        nombre2[contador2 + 1] = Td9.Rows[i - 1][0].ToString();
                        hijo2[contador2 + 1] = Td9.Rows[i - 1][2].ToString();
                    }
                    contador2++;
                }
            }
        }
        /// <summary>
        /// Returns column 8 in LocalLLevar mode, or column 11 otherwise, trimmed, from the first
        /// menu row whose key (column 2) equals padre. When no row matches it returns an empty
        /// string. It reads the full menu table, not the section menu.
        /// </summary>
        private string ArmaTablaconDatos(string padre)
        {
            int i;
            int x = 0;

            if (LocalLLevar)
                x = 8;
            else
                x = 11;

            System.Data.DataTable Td9 = Menu3.ObtieneTablaMenuVentas();
            string GestionaExtras2 = "";

            for (i = 1; i <= Td9.Rows.Count; i++)
            {
                if (Td9.Rows[i - 1][2].ToString() == padre)
                {
                    GestionaExtras2 = Td9.Rows[i - 1][x].ToString().Trim();
                    break;
                }
            }
            return GestionaExtras2;
        }
        /// <summary>
        /// Shows page trackBar1.Value of the main entries on btn[0] to btn[11]. The slot index is
        /// 12 × Value − 11 + i, so Value 1 shows entries 1–12 and Value 2 shows 13–24. Value must
        /// be from 1 to 8 to stay within the 100-slot arrays; 0 gives a negative index.
        /// </summary>
        private void ConstruccionMenuPrincipal()
        {
            for (int i = 0; i <= 11; i++)
            {
                // A colour entry takes precedence over an image, and an image over text only. The
                // text-only branch clears any image left from an earlier page. Slots past contador
                // are null, giving empty text and a null Tag.
                if (colorboton[(12 * (trackBar1.Value)) - 11 + i] != null)
                {
                    btn[i].Text = nombre[(12 * (trackBar1.Value)) - 11 + i];
                    btn[i].BackColor = ColorTranslator.FromHtml(colorboton[(12 * (trackBar1.Value)) - 11 + i]);
                    btn[i].Tag = hijo[(12 * (trackBar1.Value)) - 11 + i];
                }
                else if (imagen[(12 * (trackBar1.Value)) - 11 + i] != null)
                {
                    btn[i].Text = nombre[(12 * (trackBar1.Value)) - 11 + i];
                    btn[i].Image = imagen[(12 * (trackBar1.Value)) - 11 + i];
                    btn[i].ImageAlign = ContentAlignment.TopCenter;
                    btn[i].Tag = hijo[(12 * (trackBar1.Value)) - 11 + i];
                }
                else
                {
                    btn[i].Text = nombre[(12 * (trackBar1.Value)) - 11 + i];
                    btn[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    btn[i].Image = null;
                    btn[i].ImageAlign = ContentAlignment.TopCenter;
                    btn[i].Tag = hijo[(12 * (trackBar1.Value)) - 11 + i];
                }
            }
        }
        /// <summary>
        /// Buttons 12–41 are the 30 product slots. The index is 30 × TrackBar − 29 + (i − 12), so
        /// TrackBar 1 shows entries 1–30. TrackBar must be from 1 to 3 for the index to stay within
        /// the 100-slot arrays.
        /// </summary>
        private void ConstruccionMenuSecundario()
        {
            // Same precedence as the main page. With TrackBar 2, button 12 reads entry 31 and
            // button 41 reads entry 60.
            for (int i = 12; i <= 41; i++)
            {
                if (colorboton2[(30 * TrackBar) - 29 + i - 12] != null)
                {
                    btn[i].Text = nombre2[(30 * TrackBar) - 29 + i - 12];
                    btn[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    btn[i].BackColor = ColorTranslator.FromHtml(colorboton2[(30 * TrackBar) - 29 + i - 12]);
                    btn[i].Tag = hijo2[(30 * TrackBar) - 29 + i - 12];
                }
                else if (imagen2[(30 * TrackBar) - 29 + i - 12] != null)
                {
                    btn[i].Text = nombre2[(30 * TrackBar) - 29 + i - 12];
                    btn[i].Image = imagen2[(30 * TrackBar) - 29 + i - 12];
                    btn[i].ImageAlign = ContentAlignment.TopCenter;
                    btn[i].Tag = hijo2[(30 * TrackBar) - 29 + i - 12];
                }
                else
                {
                    btn[i].Text = nombre2[(30 * TrackBar) - 29 + i - 12];
                    btn[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    btn[i].Image = null;
                    btn[i].ImageAlign = ContentAlignment.TopCenter;
                    btn[i].Tag = hijo2[(30 * TrackBar) - 29 + i - 12];
                }
            }
        }
        /// <summary>
        /// Shows all twelve main buttons. DesapareceBotones2 then hides the empty ones, so it runs
        /// after the page is built.
        /// </summary>
        private void ApareceBotones2()
        {
            for (int i = 0; i <= 11; i++)
            {
                btn[i].Visible = true;
            }
        }
        /// <summary>
        /// Hides main buttons without a child key. After ConstruccionMenuPrincipal, slots beyond
        /// the collected entries carry a null Tag and disappear. Buttons are only hidden here, so
        /// ApareceBotones2 must run before a fuller page is shown.
        /// </summary>
        private void DesapareceBotones2()
        {
            for (int i = 0; i <= 11; i++)
            {
                if (btn[i].Tag == "" || btn[i].Tag == null)
                    btn[i].Visible = false;
            }
        }
        /// <summary>
        /// Wires the main buttons to Button_Click1 and the product buttons to Button_Click2. Each
        /// call adds another subscription, so a second call makes every click run its handler
        /// twice.
        /// </summary>
        private void asignarEventos()
        {
            for (int i = 0; i <= 11; i++)
                btn[i].Click += new EventHandler(this.Button_Click1);

            for (int i = 12; i <= 41; i++)
                btn[i].Click += new EventHandler(this.Button_Click2);
        }
        /// <summary>
        /// Only rebuilds the main page from the current arrays and trackBar1.Value.
        /// </summary>
        private void LimpiaColorBotones()
        {
            ConstruccionMenuPrincipal();
        }
        /// <summary>
        /// Only rebuilds the product page from the current arrays and TrackBar.
        /// </summary>
        private void LimpiaColorBotones2()
        {
            ConstruccionMenuSecundario();
        }
        /// <summary>
        /// Shows all thirty product buttons before DesapareceBotones hides the empty ones.
        /// </summary>
        private void ApareceBotones()
        {
            for (int i = 12; i <= 41; i++)
            {
                btn[i].Visible = true;
            }
        }
        /// <summary>
        /// Hides product buttons whose Tag is empty or null, such as slots past contador2.
        /// </summary>
        private void DesapareceBotones()
        {
            for (int i = 12; i <= 41; i++)
            {
                if (btn[i].Tag == "" || btn[i].Tag == null)
                    btn[i].Visible = false;
            }
        }
        /// <summary>
        /// Scans data rows 1 to Rows − 1 for a row whose code, L/P mark and columns 14 and 15 all
        /// equal the arguments as exact text. It returns the last such row, or 0 when none match or
        /// the grid holds only the header.
        /// </summary>
        private int BuscaRepetidos(string Producto, string llevar, string nroComboEspecial, string nivelcombo)
        {
            int retorno = 0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == Producto && grid1.Cell(i, 11).Text == llevar && grid1.Cell(i, 14).Text == nroComboEspecial && grid1.Cell(i, 15).Text == nivelcombo)
                {
                    retorno = i;
                }
            }
            return retorno;
        }
        #endregion
    }
}
