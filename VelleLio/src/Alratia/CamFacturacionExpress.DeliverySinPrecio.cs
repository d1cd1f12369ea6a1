/*
 * Adds delivery order lines to the sale grid grid1 of the express billing form. A line is either a
 * product at a forced price of zero, with a vale company check, merging into an existing row and
 * optional recipe supply checks, or a priced combo flavour line that is always appended. Both
 * methods look the product up through _MenuVentasControlador and write code, quantity, name,
 * price, amount and bookkeeping columns into the row. They colour the row by the LocalLLevar flag,
 * then recompute the Bs and Ice totals, the amount in words and the over-vale warning colours.
 * Shared form state touched includes _Empresa, _SwEmpresas, the static missing-supply list and
 * ExisteInsumosFaltantes, and both methods end by calling HabilitacionFacturacion.
 */
using CommonClass;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using Newtonsoft.Json;
using DataAccessLayer;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionExpress : Form
    {
        /// <summary>
        /// Adds one unit of a product to grid1 with price and amount fixed at 0.00. It returns
        /// early and adds nothing if ValidaProductoSin rejects the code, if a nonzero vale is
        /// active and the product's company differs from the one recorded for the order, or if
        /// recipe checking is on and no recipe exists. Otherwise a matching row found by
        /// BuscaRepetidosSabores has its quantity raised, or a new row is appended, and the totals
        /// are recomputed.
        /// </summary>
        public void ArmaGrillaVentaDeliverySinPrecio(string CodigoProducto, string codigoPadre, string codigoPadre2, string nombreProducto)
        {
            // A rejected code leaves the grid and totals untouched, and the closing
            // HabilitacionFacturacion and InsertaProductosAcumulados calls are skipped too.
            if (!ValidaProductoSin(CodigoProducto)) return;

            // The company check applies only while Vales.ValorVale is nonzero. With no vale
            // active, products of any company can be mixed in one order.
            if (!(Vales.ValorVale == 0))
            {
                // The code treats a Rows value of 1 as a grid with no product rows. The first
                // product added sets _Empresa, and every later product is compared against it.
                if (grid1.Rows > 1)
                {
                    if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != _Empresa)
                        _SwEmpresas = true;
                }
                else
                {
                    _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);
                }


                // _SwEmpresas is only ever set true in the comparison above, so it is cleared here
                // before returning; otherwise every later product would be refused as well.
                if (_SwEmpresas)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _SwEmpresas = false;
                    return;
                }
            }
            // If the query returns no rows, nothing is added, but HabilitacionFacturacion and
            // InsertaProductosAcumulados still run at the end.
            var venta = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
            if (venta.Rows.Count > 0)
            {
                // The NIT is written to column 13 of new rows and also refreshed on merged rows.
                string NitEmpresa = venta.Rows[0]["NIT"].ToString();
                string Producto;
                // _UsarNombreBoton picks the caller's button text over the catalogue ARTICULO
                // name. The chosen text goes to both column 3 and column 10.
                Producto = _UsarNombreBoton ? nombreProducto : venta.Rows[0]["ARTICULO"].ToString();

                string Producto1 = Producto;
                // The price is fixed at zero whatever the catalogue says, so every row this method
                // writes carries a 0.00 unit price and amount.
                string Precio = "0.00";
                string pedido = "";
                // The letter is passed to BuscaRepetidosSabores as part of the duplicate search,
                // and the branches below write the same letter into column 11.
                if (LocalLLevar)
                {
                    pedido = "L";
                }
                else
                {
                    pedido = "P";
                }

                string CodPadre = codigoPadre;
                string CodPadre2 = codigoPadre2;
                // resultado is the grid row to merge into, or 0 to append. Because 0 means append,
                // row 0 can never be a merge target.
                int resultado = BuscaRepetidosSabores(CodigoProducto, pedido, CodPadre, _ComboEspecialnivel2, "", CodPadre2);
                double Cantidad;
                double Importe;
                // The WL_RECETA value from Principal.ListaConfig must be text that
                // Convert.ToBoolean accepts, such as True or False, or this line throws.
                bool WL_RECETA = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
                if (WL_RECETA == true)
                {
                    // A nonempty result for this product and _CodSucursal lets the sale go ahead
                    // without any prompt. An empty result leads to the missing-supply handling
                    // further down.
                    DataTable carne = _MenuVentasControlador.ObtieneInsumosNecesarios(1, CodigoProducto, _CodSucursal);
                    if (carne.Rows.Count > 0)
                    {
                        if (resultado == 0)
                        {
                            // Column layout of a new row: 1 code, 2 quantity, 3 shown name, 4 unit
                            // price, 5 amount, 10 name copy, 11 L/P letter, 13 NIT, 14 and 16
                            // parent codes, 15 _ComboEspecialnivel2. The other append branches
                            // below repeat this layout.
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 10).Text = Producto1;
                            grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                            grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
                            grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
                            grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                            grid1.Cell(grid1.Rows - 1, 13).Text = NitEmpresa;

                            grid1.Cell(grid1.Rows - 1, 14).Text = CodPadre;
                            grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel2;
                            grid1.Cell(grid1.Rows - 1, 16).Text = CodPadre2;

                            grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                            // Selecting the code and quantity cells makes the new row the grid's
                            // current row before ActualizaBotonExtras runs.
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                            grid1.Row(grid1.Rows - 1).AutoFit();
                            ActualizaBotonExtras();
                            // Colouring marks the mode: DodgerBlue text with "L" in column 11, red
                            // text with "P". Quantity and name are italic in both cases.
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
                            // Merge: the quantity in column 2 is parsed and raised by one, so
                            // "2.00" becomes 3 and is written back as "3.00". The amount is price
                            // times quantity, 0 × 3 = 0, so column 5 stays "0.00". Columns 10, 14,
                            // 15 and 16 keep the values from when the row was first added.
                            Cantidad = TipoDouble(grid1.Cell(resultado, 2).Text) + 1;
                            Cantidad = Convert.ToDouble(Cantidad);
                            grid1.Cell(resultado, 2).Text = Cantidad.ToString("##,##0.00");
                            Importe = (TipoDouble(Precio) * Cantidad);
                            grid1.Cell(resultado, 5).Text = Importe.ToString("##,##0.00");

                            grid1.Cell(resultado, 13).Text = NitEmpresa;
                            grid1.Cell(resultado, 3).Text = Producto;
                            grid1.Range(resultado, 1, resultado, 2).SelectCells();
                            ActualizaBotonExtras();
                            grid1.Cell(resultado, 3).WrapText = true;
                            grid1.Row(resultado).AutoFit();
                            // Merging rewrites column 11 and the colours, so the row takes the
                            // mode of the latest addition.
                            if (LocalLLevar)
                            {
                                grid1.Cell(resultado, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(resultado, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(resultado, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(resultado, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(resultado, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(resultado, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(resultado, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(resultado, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(resultado, 1).ForeColor = Color.Red;
                                grid1.Cell(resultado, 2).ForeColor = Color.Red;
                                grid1.Cell(resultado, 3).ForeColor = Color.Red;
                                grid1.Cell(resultado, 4).ForeColor = Color.Red;
                                grid1.Cell(resultado, 5).ForeColor = Color.Red;
                                grid1.Cell(resultado, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(resultado, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(resultado, 11).Text = "P";
                            }
                        }
                    }
                    else
                    {
                        // No needed-supply rows, so the missing supplies are fetched to tell a
                        // stock shortage apart from a missing recipe.
                        DataTable dtTable = _MenuVentasControlador.ObtieneInsumosFaltantes(1, CodigoProducto, _CodSucursal);

                        string InsumosFaltantes = "";
                        // The loop is 1-based: entry i of the static InsumosFaltantes array takes
                        // the name from column 2 of data row i-1. Index 0 is never written, and
                        // ContadorInsumosFaltantes ends equal to the row count, so the array needs
                        // room for that index. These statics are set before the user is asked to
                        // continue, so they stay set even if the sale is declined.
                        for (int i = 1; i <= dtTable.Rows.Count; i++)
                        {
                            InsumosFaltantes = InsumosFaltantes + "- " + dtTable.Rows[i - 1][2] + "\n";
                            Alratia.CamFacturacionExpress.InsumosFaltantes[i] = dtTable.Rows[i - 1][2].ToString();
                            Alratia.CamFacturacionExpress.ContadorInsumosFaltantes = i;
                        }
                        // An empty missing list together with an empty needed list is read as "no
                        // recipe": the user is told and nothing is added. Otherwise the
                        // dash-prefixed list is shown only when WL_SALDOINSUMO is on.
                        if (dtTable.Rows.Count > 0)
                        {
                            bool WL_SALDOINSUMO = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (WL_SALDOINSUMO)
                            {
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + InsumosFaltantes);
                            }
                        }
                        else
                        {
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }
                        //pregunta si desea continuar la venta con insumos insuficientes
                        DialogResult resultNoCarne = System.Windows.Forms.DialogResult.Yes;
                        // resultNoCarne defaults to Yes. When WL_SALDOINSUMO is off, or
                        // CajeroVendeDelivery is true, the product is added with no question
                        // asked, and only an answer other than Yes skips the add.
                        bool WL_SALDOINSUMO1 = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (WL_SALDOINSUMO1)
                        {
                            if (CajeroVendeDelivery == false)
                                resultNoCarne = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", Funciones.BotonesG);
                        }
                        if (resultNoCarne == DialogResult.Yes)
                        {
                            // Nothing in this method clears ExisteInsumosFaltantes, so once a
                            // product is sold short of supplies the form keeps the flag set.
                            ExisteInsumosFaltantes = true;
                            // ingreso de productos de combo sin carne precio cero
                            var venta2 = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
                            // Same append or merge as in the stocked case above, with the same
                            // columns, colours and L/P letter.
                            if (resultado == 0)
                            {
                                grid1.Rows = grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = Producto1;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                                grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
                                grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
                                grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                                grid1.Cell(grid1.Rows - 1, 13).Text = NitEmpresa;
                                grid1.Cell(grid1.Rows - 1, 14).Text = CodPadre;
                                grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel2;
                                grid1.Cell(grid1.Rows - 1, 16).Text = CodPadre2;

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
                                Cantidad = TipoDouble(grid1.Cell(resultado, 2).Text) + 1;
                                Cantidad = Convert.ToDouble(Cantidad);
                                grid1.Cell(resultado, 2).Text = Cantidad.ToString("##,##0.00");
                                Importe = (TipoDouble(Precio) * Cantidad);
                                grid1.Cell(resultado, 5).Text = Importe.ToString("##,##0.00");

                                grid1.Cell(resultado, 13).Text = NitEmpresa;
                                grid1.Cell(resultado, 3).Text = Producto;
                                grid1.Range(resultado, 1, resultado, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(resultado, 3).WrapText = true;
                                grid1.Row(resultado).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(resultado, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(resultado, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(resultado, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(resultado, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(resultado, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(resultado, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(resultado, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(resultado, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(resultado, 1).ForeColor = Color.Red;
                                    grid1.Cell(resultado, 2).ForeColor = Color.Red;
                                    grid1.Cell(resultado, 3).ForeColor = Color.Red;
                                    grid1.Cell(resultado, 4).ForeColor = Color.Red;
                                    grid1.Cell(resultado, 5).ForeColor = Color.Red;
                                    grid1.Cell(resultado, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(resultado, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(resultado, 11).Text = "P";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With recipe checking off, the product is appended or merged with no supply
                    // lookup and no prompt.
                    if (resultado == 0)
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = Producto1;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                        grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
                        grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
                        grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                        grid1.Cell(grid1.Rows - 1, 13).Text = NitEmpresa;
                        grid1.Cell(grid1.Rows - 1, 14).Text = CodPadre;
                        grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel2;
                        grid1.Cell(grid1.Rows - 1, 16).Text = CodPadre2;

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
                        // Same merge arithmetic as above: quantity plus one, amount stays 0
                        // because the price is zero.
                        Cantidad = TipoDouble(grid1.Cell(resultado, 2).Text) + 1;
                        Cantidad = Convert.ToDouble(Cantidad);
                        grid1.Cell(resultado, 2).Text = Cantidad.ToString("##,##0.00");
                        Importe = (TipoDouble(Precio) * Cantidad);
                        grid1.Cell(resultado, 5).Text = Importe.ToString("##,##0.00");

                        grid1.Cell(resultado, 13).Text = NitEmpresa;
                        grid1.Cell(resultado, 3).Text = Producto;
                        grid1.Range(resultado, 1, resultado, 2).SelectCells();
                        ActualizaBotonExtras();
                        grid1.Cell(resultado, 3).WrapText = true;
                        grid1.Row(resultado).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(resultado, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(resultado, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(resultado, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(resultado, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(resultado, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(resultado, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(resultado, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(resultado, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(resultado, 1).ForeColor = Color.Red;
                            grid1.Cell(resultado, 2).ForeColor = Color.Red;
                            grid1.Cell(resultado, 3).ForeColor = Color.Red;
                            grid1.Cell(resultado, 4).ForeColor = Color.Red;
                            grid1.Cell(resultado, 5).ForeColor = Color.Red;
                            grid1.Cell(resultado, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(resultado, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(resultado, 11).Text = "P";
                        }
                    }
                }
                // Totals are rebuilt from the whole grid after every add: Bs sums amount column 5
                // and Ice sums column 19. The "##,##0.00" format gives, for example, "1,234.50"
                // for 1234.5 where the culture groups with commas. QuitarComas strips the
                // separators so Numalet.ToCardinal gets a plain number; its text is kept in
                // _Literalbs and shown upper-cased in Literal.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                _Literalbs = global::Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = _Literalbs.ToUpper();
                // With a nonzero vale, a total strictly above Vales.ValorVale turns Bs, Literal
                // and both labels red. For a vale of 100, a total of 120.00 is red and 100.00 is
                // not. With no vale the colours are always WhiteSmoke.
                if (TipoDouble(Bs.Text) > Vales.ValorVale & !(Vales.ValorVale == 0))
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
            // These run on every path that reaches the end, including a code not found in the
            // catalogue or a declined continue prompt, but not after the early returns above.
            HabilitacionFacturacion();
            InsertaProductosAcumulados();
        }

        /// <summary>
        /// Appends one combo flavour line under padreCombo at the catalogue price, with no
        /// duplicate merging and no vale company check. Query column 0 supplies the name, unless
        /// _UsarNombreBoton, and column 1 the price, which fills both the unit price and the
        /// amount. Column 15 gets _ComboEspecialnivel1, and InsertaProductosAcumulados is not
        /// called.
        /// </summary>
        public void ArmaGrillaVentaDeliveryComboSabores0(string CodigoProducto, string padreCombo, string nombreProducto)
        {
            if (!ValidaProductoSin(CodigoProducto)) return;

            bool WL_RECETA = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));

            var venta = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
            if (venta.Rows.Count > 0)
            {
                string NitEmpresa = venta.Rows[0]["NIT"].ToString();
                string Producto = "";
                Producto = _UsarNombreBoton ? nombreProducto : venta.Rows[0][0].ToString();

                string Producto1 = Producto;
                // The price text is copied as returned, so both price columns show the catalogue's
                // own formatting rather than "##,##0.00".
                string Precio = venta.Rows[0][1].ToString();
                string pedido = "";
                if (LocalLLevar)
                {
                    pedido = "L";
                }
                else
                {
                    pedido = "P";
                }

                string CodPadre = padreCombo;
                // Every call appends a row, so picking the same flavour twice gives two rows, each
                // with quantity "1".
                grid1.Rows = grid1.Rows + 1;
                grid1.Cell(grid1.Rows - 1, 10).Text = Producto1;

                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
                grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
                grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                grid1.Cell(grid1.Rows - 1, 13).Text = NitEmpresa;
                // Only column 14 records the parent. Column 16 is left as the grid holds it for a
                // new row.
                grid1.Cell(grid1.Rows - 1, 14).Text = CodPadre;
                grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel1;
                grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                grid1.Row(grid1.Rows - 1).AutoFit();
                ActualizaBotonExtras();
                // Combo lines are marked by cell background instead of text colour: DodgerBlue
                // background with black text for "L", red background with white text for "P". Only
                // the name cell is italic.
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
                // Totals and over-vale colours are recomputed as in
                // ArmaGrillaVentaDeliverySinPrecio, so this line's price counts toward Bs at once.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                _Literalbs = global::Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = _Literalbs.ToUpper();
                if (TipoDouble(Bs.Text) > Vales.ValorVale & !(Vales.ValorVale == 0))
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
            // Runs even when the product query returns no rows, in which case nothing else has
            // changed; it is skipped only when ValidaProductoSin rejects the code.
            HabilitacionFacturacion();
        }
    }
}
