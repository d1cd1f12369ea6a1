/*
 * Adds a chosen product to the order grid of the billing form and then refreshes the displayed
 * totals. Both methods first reject products that IFacturacion.validaProductoTerceros does not
 * accept. They then read the product row from Menu3.ConsultaProductos and fill one grid1 row,
 * coloured by the LocalLLevar flag. The first method enforces a single company while a QR voucher
 * amount is active, merges repeated products, applies the recipe and ingredient checks, and always
 * enters a price of zero. The second always appends a new combo row at the product's own price.
 * Both finish by recomputing Bs, Ice and Literal from the grid columns and calling
 * HabilitacionFacturacion.
 */
using System;
using System.Windows.Forms;
using CommonClass;
using BusinessLogic;
using System.Drawing;
using System.Data;
namespace VelleLio
{
    public partial class FacturacionMesasEstandar : Form
    {
        /// <summary>
        /// Adds one unit of CodigoProducto at price 0.00. If BuscaRepetidosSabores finds a matching
        /// row, that row's quantity goes up instead. codigoPadre and codigoPadre2 are stored in
        /// columns 14 and 16 so the row stays linked to its parent items. Every path that reaches
        /// the end also calls InsertaProductosAcumulados, which the combo method below does not
        /// call.
        /// </summary>
        public void ArmaGrillaVentaDeliverySinPrecio(string CodigoProducto, string codigoPadre, string codigoPadre2)
        {
            // A rejected product stops here with only a warning, so neither
            // HabilitacionFacturacion nor InsertaProductosAcumulados runs for it.
            if (!IFacturacion.validaProductoTerceros(CodigoProducto))
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // The single-company rule only applies while a QR voucher amount is set; with
                // ValorValeQR at zero, products from any company can be mixed.
                if (ValesQR.ValorValeQR !=0)
                {
                    // When the grid holds more than one row, the product's company is compared
                    // against the one already stored in empresa. Otherwise this product's company
                    // becomes the reference for later additions.
                    if (grid1.Rows > 1)
                    {
                        if (IFacturacion.CheckNombreEmrpesa(CodigoProducto) != empresa)
                            swEmpresas = true;                     
                    }
                    else
                        empresa = IFacturacion.CheckNombreEmrpesa(CodigoProducto);
                    // swEmpresas is reset before returning so the next product is checked afresh.
                    // The early return skips the grid, the totals and HabilitacionFacturacion
                    // entirely.
                    if (swEmpresas)
                    {
                        MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        swEmpresas = false;
                        return;
                    }
                }
                // If the product lookup returns no rows, nothing is added to the grid and the
                // totals are not recomputed. HabilitacionFacturacion and
                // InsertaProductosAcumulados still run.
                DataTable prod1 = Menu3.ConsultaProductos(CodigoProducto);
                if (prod1.Rows.Count > 0)
                {
                    string nit;
                    string CodigoProd;
                    string CodEte;
                    nit = prod1.Rows[0]["NIT"].ToString();
                    // The ARTICULO field is written both to column 3 and, through CodEte, to
                    // column 10.
                    CodigoProd = prod1.Rows[0]["ARTICULO"].ToString();
                    CodEte = CodigoProd;
                    // The price is fixed at zero for every line this method creates or updates, so
                    // columns 4 and 5 never add to the Bs total.
                    string precioGeneral = "0.00"; string tipo = "";

                    // tipo takes the same L/P value that is later written to column 11. It is
                    // passed to BuscaRepetidosSabores so that only a row with the same code, mode
                    // and parents is treated as a repeat.
                    if (LocalLLevar == true)
                    {
                        tipo = "L";
                    }
                    else
                    {
                        tipo = "P";
                    }



                    string padreVinculado = codigoPadre;
                    string padreVinculado2 = codigoPadre2;
                    // A result of 0 means no matching row was found and a new row is appended. Any
                    // other value is used directly as the grid row index to increment.
                    int swFila = BuscaRepetidosSabores(CodigoProducto, tipo, padreVinculado, comboEspecialnivel2, "", padreVinculado2);
                    // Convert.ToBoolean accepts only "True" or "False" text, in any case, and
                    // throws FormatException on anything else. When WL_RECETA is false, the
                    // product is added without any ingredient check.
                    bool iRecetas = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                    if (iRecetas)
                    {
                        // Any rows returned here count as enough ingredients available at branch
                        // CodSuc, and the product is added straight away. An empty result sends
                        // control to the missing-ingredient handling below.
                        DataTable ss = Menu3.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                        if (ss.Rows.Count > 0)
                        {
                            // The append path grows the grid by one row and fills the new last
                            // row, Rows - 1. For example, with Rows at 3 it becomes 4 and index 3
                            // is filled.
                            if (swFila == 0)
                            {
                                //Logica de Delivery codigo
                                grid1.Rows = grid1.Rows + 1;
                                // Column layout used throughout: 1 product code, 2 quantity, 3
                                // ARTICULO text, 4 unit price, 5 line total, 10 ARTICULO again, 11
                                // L/P mode, 13 NIT, 14 and 16 parent codes, 15
                                // comboEspecialnivel2.
                                grid1.Cell(grid1.Rows - 1, 10).Text = CodEte;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                                grid1.Cell(grid1.Rows - 1, 3).Text = CodigoProd;
                                grid1.Cell(grid1.Rows - 1, 4).Text = precioGeneral;
                                grid1.Cell(grid1.Rows - 1, 5).Text = precioGeneral;
                                grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                                grid1.Cell(grid1.Rows - 1, 14).Text = padreVinculado;
                                grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel2;
                                grid1.Cell(grid1.Rows - 1, 16).Text = padreVinculado2;
                                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;

                                // Columns 1–2 of the affected row are selected before
                                // ActualizaBotonExtras is called. The same order is repeated in
                                // each branch.
                                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

                                grid1.Row(grid1.Rows - 1).AutoFit();
                                ActualizaBotonExtras();
                                // Each cell gets a new italic Font built from the grid font.
                                // Columns 1–5 are blue with L in column 11 when LocalLLevar is
                                // set, and red with P otherwise.
                                if (LocalLLevar == true)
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

                                // Merging a repeat adds exactly one to the existing quantity; for
                                // example, "2.00" becomes 3 and is written back as "3.00". The
                                // "##,##0.00" format uses the current culture's separators.
                                double cantidad = TipoDouble(grid1.Cell(swFila, 2).Text) + 1;
                                grid1.Cell(swFila, 2).Text = cantidad.ToString("##,##0.00");

                                // With precioGeneral at "0.00", the line total is 0 times the
                                // quantity, so column 5 is always rewritten as "0.00". Column 4 of
                                // the existing row is left untouched.
                                double subtotal = TipoDouble(precioGeneral) * cantidad;
                                grid1.Cell(swFila, 5).Text = subtotal.ToString("##,##0.00");
                                grid1.Cell(swFila, 13).Text = nit;

                                grid1.Cell(swFila, 3).Text = CodigoProd;
                                grid1.Range(swFila, 1, swFila, 2).SelectCells();

                                ActualizaBotonExtras();

                                grid1.Cell(swFila, 3).WrapText = true;

                                grid1.Row(swFila).AutoFit();

                                if (LocalLLevar == true)
                                {
                                    grid1.Cell(swFila, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(swFila, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(swFila, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(swFila, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(swFila, 5).ForeColor = Color.DodgerBlue;

                                    grid1.Cell(swFila, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(swFila, 3).Font = new Font(grid1.Font, FontStyle.Italic);

                                    grid1.Cell(swFila, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(swFila, 1).ForeColor = Color.Red;
                                    grid1.Cell(swFila, 2).ForeColor = Color.Red;
                                    grid1.Cell(swFila, 3).ForeColor = Color.Red;
                                    grid1.Cell(swFila, 4).ForeColor = Color.Red;
                                    grid1.Cell(swFila, 5).ForeColor = Color.Red;

                                    grid1.Cell(swFila, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(swFila, 3).Font = new Font(grid1.Font, FontStyle.Italic);

                                    grid1.Cell(swFila, 11).Text = "P";
                                }
                            }
                        }
                        else
                        {
                            // This is reached only when recipe checking is on and no sufficient
                            // ingredients were found. It asks which ingredients are short for this
                            // product at branch CodSuc.
                            DataTable insufi = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
                            string cadena = "";
                            // Each shortage adds a "- name" line to cadena, built from column
                            // index 2 of the result. The same name is stored in InsumosFaltantes
                            // using 1-based indices.
                            for (int i = 1; i <= insufi.Rows.Count; i++)
                            {
                                cadena = cadena + "- " + insufi.Rows[i - 1][2].ToString() + "\n";
                                InsumosFaltantes[i] = insufi.Rows[i - 1][2].ToString();
                                // After the loop, ContadorInsumosFaltantes holds the number of
                                // shortages. If there are none, the loop never runs and the
                                // counter is left at its previous value.
                                ContadorInsumosFaltantes = i;
                            }
                            // The shortage list is only shown when WL_SALDOINSUMO is true. With
                            // the flag false, the sale continues silently.
                            if (insufi.Rows.Count > 0)
                            {
                                var WL_SALDOINSUMO = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                                if (WL_SALDOINSUMO)
                                {
                                    MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + cadena);
                                }
                            }
                            else
                            {
                                // No necessary ingredients and no missing ones are taken to mean
                                // the product has no recipe. Returning here adds nothing and skips
                                // totals, HabilitacionFacturacion and InsertaProductosAcumulados.
                                MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                                return;
                            }
                            // The answer defaults to Yes, so the product is added without a prompt
                            // when WL_SALDOINSUMO is false or when CajeroVendeDelivery is true.
                            DialogResult ii = DialogResult.Yes;
                            var WL_SALDOINSUMO1 = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (WL_SALDOINSUMO1)
                            {
                                // The confirmation appears only when shortage reporting is on and
                                // the seller is not marked as CajeroVendeDelivery. The buttons
                                // come from Funciones.BotonesG.
                                if (CajeroVendeDelivery != true)
                                    ii = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", Funciones.BotonesG);
                            }
                            // Any answer other than Yes skips the grid update. The totals,
                            // HabilitacionFacturacion and InsertaProductosAcumulados below still
                            // run.
                            if (ii == DialogResult.Yes)
                            {
                                // ExisteInsumosFaltantes is set to true before the row is added
                                // and is not cleared anywhere in this method.
                                ExisteInsumosFaltantes = true;
                                DataTable insumosSinCondicion = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                                // The append and merge paths here match the ones used when
                                // ingredients were sufficient.
                                if (swFila == 0)
                                {
                                    //Logica de Delivery codigo
                                    grid1.Rows = grid1.Rows + 1;
                                    grid1.Cell(grid1.Rows - 1, 10).Text = CodEte;
                                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                    grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                                    grid1.Cell(grid1.Rows - 1, 3).Text = CodigoProd;
                                    grid1.Cell(grid1.Rows - 1, 4).Text = precioGeneral;
                                    grid1.Cell(grid1.Rows - 1, 5).Text = precioGeneral;
                                    grid1.Cell(grid1.Rows - 1, 13).Text = nit;

                                    grid1.Cell(grid1.Rows - 1, 14).Text = padreVinculado;
                                    grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel2;
                                    grid1.Cell(grid1.Rows - 1, 16).Text = padreVinculado2;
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

                                    double cantidad = TipoDouble(grid1.Cell(swFila, 2).Text) + 1;
                                    grid1.Cell(swFila, 2).Text = cantidad.ToString("##,##0.00");

                                    double subtotal = TipoDouble(precioGeneral) * cantidad;
                                    grid1.Cell(swFila, 5).Text = subtotal.ToString("##,##0.00");
                                    grid1.Cell(swFila, 13).Text = nit;

                                    grid1.Cell(swFila, 3).Text = CodigoProd;
                                    grid1.Range(swFila, 1, swFila, 2).SelectCells();

                                    ActualizaBotonExtras();

                                    grid1.Cell(swFila, 3).WrapText = true;

                                    grid1.Row(swFila).AutoFit();
                                    if (LocalLLevar == true)
                                    {
                                        grid1.Cell(swFila, 1).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(swFila, 2).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(swFila, 3).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(swFila, 4).ForeColor = Color.DodgerBlue;
                                        grid1.Cell(swFila, 5).ForeColor = Color.DodgerBlue;

                                        grid1.Cell(swFila, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                        grid1.Cell(swFila, 3).Font = new Font(grid1.Font, FontStyle.Italic);

                                        grid1.Cell(swFila, 11).Text = "L";
                                    }
                                    else
                                    {
                                        grid1.Cell(swFila, 1).ForeColor = Color.Red;
                                        grid1.Cell(swFila, 2).ForeColor = Color.Red;
                                        grid1.Cell(swFila, 3).ForeColor = Color.Red;
                                        grid1.Cell(swFila, 4).ForeColor = Color.Red;
                                        grid1.Cell(swFila, 5).ForeColor = Color.Red;

                                        grid1.Cell(swFila, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                        grid1.Cell(swFila, 3).Font = new Font(grid1.Font, FontStyle.Italic);

                                        grid1.Cell(swFila, 11).Text = "P";
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // With WL_RECETA off, the product goes straight to the same
                        // append-or-merge logic, with no ingredient lookup.
                        if (swFila == 0)
                        {
                            //Logica de Delivery codigo
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = CodEte;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                            grid1.Cell(grid1.Rows - 1, 3).Text = CodigoProd;
                            grid1.Cell(grid1.Rows - 1, 4).Text = precioGeneral;
                            grid1.Cell(grid1.Rows - 1, 5).Text = precioGeneral;
                            grid1.Cell(grid1.Rows - 1, 13).Text = nit;

                            grid1.Cell(grid1.Rows - 1, 14).Text = padreVinculado;
                            grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel2;
                            grid1.Cell(grid1.Rows - 1, 16).Text = padreVinculado2;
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

                            // The same one-unit increment applies here; since the price is zero,
                            // the line total stays "0.00".
                            double cantidad = TipoDouble(grid1.Cell(swFila, 2).Text) + 1;
                            grid1.Cell(swFila, 2).Text = cantidad.ToString("##,##0.00");

                            double subtotal = TipoDouble(precioGeneral) * cantidad;
                            grid1.Cell(swFila, 5).Text = subtotal.ToString("##,##0.00");
                            grid1.Cell(swFila, 13).Text = nit;

                            grid1.Cell(swFila, 3).Text = CodigoProd;
                            grid1.Range(swFila, 1, swFila, 2).SelectCells();

                            ActualizaBotonExtras();

                            grid1.Cell(swFila, 3).WrapText = true;

                            grid1.Row(swFila).AutoFit();
                            if (LocalLLevar == true)
                            {
                                grid1.Cell(swFila, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(swFila, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(swFila, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(swFila, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(swFila, 5).ForeColor = Color.DodgerBlue;

                                grid1.Cell(swFila, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(swFila, 3).Font = new Font(grid1.Font, FontStyle.Italic);

                                grid1.Cell(swFila, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(swFila, 1).ForeColor = Color.Red;
                                grid1.Cell(swFila, 2).ForeColor = Color.Red;
                                grid1.Cell(swFila, 3).ForeColor = Color.Red;
                                grid1.Cell(swFila, 4).ForeColor = Color.Red;
                                grid1.Cell(swFila, 5).ForeColor = Color.Red;

                                grid1.Cell(swFila, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(swFila, 3).Font = new Font(grid1.Font, FontStyle.Italic);

                                grid1.Cell(swFila, 11).Text = "P";
                            }
                        }
                    }
                    // Bs is rebuilt from the sum of column 5 over the whole grid, so it reflects
                    // every row rather than just the one changed.
                    Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                    //Mostrar valor de Ice
                    Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                    // The formatted total is passed through QuitarComas before Numalet.ToCardinal.
                    // The result is kept in Literalbs and shown uppercased in Literal.
                    Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                    Literal.Text = Literalbs.ToUpper();

                    // The totals turn red only when a voucher amount is set and the total exceeds
                    // it. For example, a voucher of 50 with Bs at 60.00 shows red, while any total
                    // with a voucher of 0 stays WhiteSmoke.
                    if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR && ValesQR.ValorValeQR != 0d)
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
                // This runs whether or not a row was added, as long as the product passed
                // validation and no early return was taken.
                HabilitacionFacturacion();

                InsertaProductosAcumulados();
            }
        }
        /// <summary>
        /// Appends a combo row for CodigoProducto under padreCombo at the price stored on the
        /// product. There is no voucher company check, no duplicate merge and no ingredient check.
        /// Column 15 takes comboEspecialnivel1 and column 16 is not set.
        /// </summary>
        public void ArmaGrillaVentaDeliveryComboSabores0(string CodigoProducto, string padreCombo)
        {
            // As in the method above, a rejected product only shows the warning and leaves the
            // grid and totals unchanged.
            if (!IFacturacion.validaProductoTerceros(CodigoProducto))
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                bool iRecetas = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                // If the lookup returns no rows, no row is appended and the totals keep their
                // previous values. HabilitacionFacturacion is still called.
                DataTable prod1 = Menu3.ConsultaProductos(CodigoProducto);
                if (prod1.Rows.Count > 0)
                {
                    string nit;
                    string CodigoProd, CodEte;
                    nit = prod1.Rows[0]["NIT"].ToString();
                    // The product row is read by position here: column 0 supplies both the text in
                    // column 3 and CodEte, and column 1 supplies the price.
                    CodigoProd = prod1.Rows[0][0].ToString();
                    CodEte = CodigoProd;
                    // The price text from the query is copied unchanged into both columns 4 and 5,
                    // since the quantity is always one.
                    string precioGeneral = prod1.Rows[0][1].ToString(); string tipo = "";

                    if (LocalLLevar == true)
                    {
                        tipo = "L";
                    }
                    else
                    {
                        tipo = "P";
                    }

                    // padreCombo goes to column 14 so the combo item can be tied back to its
                    // parent line.
                    string padreVinculado = padreCombo;

                    // A new row is always appended, even when an identical combo line already
                    // exists.
                    grid1.Rows = grid1.Rows + 1;
                    grid1.Cell(grid1.Rows - 1, 10).Text = CodEte;
                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                    // The quantity is written as "1" rather than "1.00", unlike the method above.
                    grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                    grid1.Cell(grid1.Rows - 1, 3).Text = CodigoProd;
                    grid1.Cell(grid1.Rows - 1, 4).Text = precioGeneral;
                    grid1.Cell(grid1.Rows - 1, 5).Text = precioGeneral;
                    grid1.Cell(grid1.Rows - 1, 13).Text = nit;
                    grid1.Cell(grid1.Rows - 1, 14).Text = padreVinculado;
                    grid1.Cell(grid1.Rows - 1, 15).Text = comboEspecialnivel1;
                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;

                    grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

                    grid1.Row(grid1.Rows - 1).AutoFit();
                    ActualizaBotonExtras();
                    // Combo rows are marked by background colour: blue with black text and L in
                    // column 11 when LocalLLevar is set, and red with white text and P otherwise.
                    // Only column 3 is italic.
                    if (LocalLLevar == true)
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
                    // The totals are recomputed from columns 5 and 19 over every grid row. The
                    // combo price therefore adds to Bs, unlike the zero-priced lines from the
                    // method above.
                    Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                    //Mostrar valor de Ice
                    Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                    Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                    Literal.Text = Literalbs.ToUpper();

                    // The same voucher comparison applies: red only when ValorValeQR is non-zero
                    // and smaller than the new total.
                    if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR && ValesQR.ValorValeQR != 0d)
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
                // Unlike the method above, this one does not call InsertaProductosAcumulados after
                // adding the row.
                HabilitacionFacturacion();
            }
        }
    }
}
