/*
 * Places products and services into the sale grid grid1 and keeps the on-screen totals in step
 * with it. ArmaGrillaVenta first rejects products that fail ValidaProductoSin or the third-party
 * check, or that break the one-company rule while a QR voucher amount is set. It then looks the
 * product up, checks recipe ingredients when Principal.WL_RECETA is on, and either appends a row
 * or adds one promotion pack to the row that BuscaRepetidos finds. ArmaGrillaVentaServicios runs
 * the same checks but always appends a row built from the price, quantity and name it is given.
 * Both re-sum columns 5 and 19 into Bs and Ice, write the total in words, colour it against
 * ValesQR.ValorValeQR, and then call HabilitacionFacturacion and InsertaProductosAcumulados in
 * that order. The remaining methods scan column 1 of the grid for codes by first letter, by one
 * exact code, or against a DataTable.
 */
using BusinessLogic;
using CommonClass;
using FlexCell;
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using SysProcess = System.Diagnostics.Process;
using System.Net.NetworkInformation;
using ControlesUsuarioWindows;

namespace VelleLio
{
    public partial class Facturacion : Form
    {
        /// <summary>
        /// Adds one promotion pack of the product to the grid. It either appends a new row or
        /// raises the quantity of a matching row. Grid columns used: 1 code, 2 quantity, 3 name, 4
        /// unit price, 5 line total, 10 name copy, 11 L/P flag, 13 NIT, 14 and 15 discount and
        /// combo values, 18 equivalence, 19 a value summed into Ice. Any early return leaves the
        /// grid and totals untouched and skips HabilitacionFacturacion and
        /// InsertaProductosAcumulados.
        /// </summary>
        public void ArmaGrillaVenta(string CodigoProducto)
        {

            // No message is shown here when this check fails; the method just stops.
            if (this.ValidaProductoSin(CodigoProducto) == false)
            {

                return;

            }

            // Blocks products that belong to another company from any sale, voucher or not.
            if (this._InicioFacturacionControlador.validaProductoTerceros(CodigoProducto) == false)
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (ValesQR.ValorValeQR > 0)
            {
                if (this._InicioFacturacionControlador.validaProductoTerceros(CodigoProducto) == false)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta en el Vale, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // With a nonzero voucher amount, every line must come from the same company. The first
            // product sets _Empresa, and later products are compared with it. Example: _Empresa is
            // "A" and the new product's company is "B", so _SwEmpresas becomes true and the
            // product is refused.
            if (ValesQR.ValorValeQR != 0)
            {
                // A row count above 1 is taken to mean the grid already holds product lines, so
                // the company comparison applies. Otherwise this product becomes the reference
                // company.
                if (this.grid1.Rows > 1)
                {
                    if (this._InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != this._Empresa) this._SwEmpresas = true;

                }
                else
                    this._Empresa = this._InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);


                if (this._SwEmpresas == true)
                {

                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    // The flag is cleared before returning so that the next product is judged on
                    // its own and is not refused because of this one.
                    this._SwEmpresas = false;



                    return;



                }

            }



            System.Data.DataTable dtTemp;



            dtTemp = this._MenuVentasControlador.ConsultaProductos(CodigoProducto);



            // If the lookup returns no rows, nothing is added, but the method still falls through
            // to HabilitacionFacturacion and InsertaProductosAcumulados at its end.
            if (dtTemp.Rows.Count > 0)
            {


                // Only the first returned row is used. These values stay as text and are parsed
                // again wherever arithmetic is needed.
                string nit = dtTemp.Rows[0]["NIT"].ToString();
                string articulo = dtTemp.Rows[0]["ARTICULO"].ToString();
                string art1 = articulo;
                string precio = dtTemp.Rows[0]["PRECIO"].ToString();
                string cantpromocion = dtTemp.Rows[0]["CANT_PROMOCION"].ToString();
                string cantequivalente = dtTemp.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();

                if (System.Convert.ToDouble(cantequivalente) == 0) cantequivalente = "1";

                string llevar = "";

                // The L/P flag follows LocalLLevar. It is passed to BuscaRepetidos and is also
                // written to column 11, with matching colours, in every branch below.
                if (LocalLLevar)
                {

                    llevar = "L";

                }

                else
                {

                    llevar = "P";

                }







                string sDescuentoEsp = "";


                // The code treats a result of 0 as no matching row, which means append. Any other
                // value is used as the index of the row to update.
                int Actual = this.BuscaRepetidos(CodigoProducto, llevar, sDescuentoEsp, this._ComboEspecialnivel0, "");

                // Recipe mode: before the product is added, the ingredients needed for one unit at
                // branch _CodSucursal are checked.
                if (Principal.WL_RECETA)
                {


                    DataTable dt = this._MenuVentasControlador.ObtieneInsumosNecesarios(Convert.ToDouble(1), CodigoProducto, this._CodSucursal);
                    // Rows here mean the needed ingredients were found, so the product is added or
                    // merged without any stock message.
                    if (dt.Rows.Count > 0)
                    {
                        if (Actual == 0)
                        {

                            // Growing Rows by one creates the new line at index Rows - 1, which
                            // every cell write below addresses.
                            this.grid1.Rows = this.grid1.Rows + 1;


                            grid1.Cell(grid1.Rows - 1, 10).Text = art1;
                            grid1.Cell(this.grid1.Rows - 1, 3).WrapText = true;

                            // Quantity starts at one promotion pack. Example: CANT_PROMOCION 2
                            // gives "2.00". The line total in column 5 starts as the pack price,
                            // taken as text from PRECIO.
                            this.grid1.Cell(this.grid1.Rows - 1, 2).Text = (1 * System.Convert.ToDouble(cantpromocion)).ToString("##,##0.00");

                            this.grid1.Cell(this.grid1.Rows - 1, 3).Text = articulo;

                            this.grid1.Cell(this.grid1.Rows - 1, 4).Text = precio;

                            this.grid1.Cell(this.grid1.Rows - 1, 5).Text = precio;//value

                            this.grid1.Cell(this.grid1.Rows - 1, 13).Text = nit;

                            this.grid1.Cell(this.grid1.Rows - 1, 14).Text = sDescuentoEsp;

                            this.grid1.Cell(this.grid1.Rows - 1, 15).Text = this._ComboEspecialnivel0;

                            this.grid1.Cell(this.grid1.Rows - 1, 18).Text = cantequivalente;

                            // Column 19 is filled with "0.00" only when it is blank, so
                            // SumaColumna on that column always sees numeric text.
                            if (this.grid1.Cell(this.grid1.Rows - 1, 19).Text.Trim() == "") this.grid1.Cell(this.grid1.Rows - 1, 19).Text = "0.00";



                            this.grid1.Cell(this.grid1.Rows - 1, 1).Text = CodigoProducto;



                            // Columns 1 and 2 of the new row are selected after all values are
                            // written. Then the row height is fitted to the wrapped name, and
                            // ActualizaBotonExtras runs against the updated grid.
                            this.grid1.Range(this.grid1.Rows - 1, 1, this.grid1.Rows - 1, 2).SelectCells();

                            this.grid1.Row(this.grid1.Rows - 1).AutoFit();

                            this.ActualizaBotonExtras();

                            // Colours and the column 11 flag repeat the L/P choice made above:
                            // DodgerBlue with "L" when LocalLLevar is set, red with "P" otherwise.
                            if (LocalLLevar)
                            {

                                this.grid1.Cell(this.grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(this.grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(this.grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(this.grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(this.grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(this.grid1.Rows - 1, 11).Text = "L";
                            }
                            else
                            {

                                this.grid1.Cell(this.grid1.Rows - 1, 1).ForeColor = Color.Red;
                                this.grid1.Cell(this.grid1.Rows - 1, 2).ForeColor = Color.Red;
                                this.grid1.Cell(this.grid1.Rows - 1, 3).ForeColor = Color.Red;
                                this.grid1.Cell(this.grid1.Rows - 1, 4).ForeColor = Color.Red;
                                this.grid1.Cell(this.grid1.Rows - 1, 5).ForeColor = Color.Red;
                                this.grid1.Cell(this.grid1.Rows - 1, 11).Text = "P";


                            }







                        }
                        else
                        {




                            // Turns the current quantity back into a pack count and adds one pack.
                            // Example: quantity "4.00" with CANT_PROMOCION 2 gives 4 / 2 + 1 = 3,
                            // so quantity becomes "6.00" and the line total becomes price × 3.
                            var dato = (TipoDouble(grid1.Cell(Actual, 2).Text) / System.Convert.ToDouble(cantpromocion)) + 1;

                            dato = System.Convert.ToDouble(dato);





                            this.grid1.Cell(Actual, 2).Text = (dato * System.Convert.ToDouble(cantpromocion)).ToString("##,##0.00");

                            var res = TipoDouble(precio) * dato;

                            this.grid1.Cell(Actual, 5).Text = res.ToString("##,##0.00");

                            // When merging, columns 4, 10, 14, 15 and 18 keep what the row already
                            // had; only quantity, total, NIT, name and the column 19 default are
                            // rewritten.
                            this.grid1.Cell(Actual, 13).Text = nit;

                            if (this.grid1.Cell(Actual, 19).Text.Trim() == "") this.grid1.Cell(Actual, 19).Text = "0.00";

                            this.grid1.Cell(Actual, 3).Text = articulo;

                            this.grid1.Range(Actual, 1, Actual, 2).SelectCells();

                            this.ActualizaBotonExtras();

                            this.grid1.Cell(Actual, 3).WrapText = true;

                            this.grid1.Row(Actual).AutoFit();

                            if (LocalLLevar)
                            {

                                this.grid1.Cell(Actual, 1).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(Actual, 2).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(Actual, 3).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(Actual, 4).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(Actual, 5).ForeColor = Color.DodgerBlue;
                                this.grid1.Cell(Actual, 11).Text = "L";
                            }
                            else
                            {

                                this.grid1.Cell(Actual, 1).ForeColor = Color.Red;
                                this.grid1.Cell(Actual, 2).ForeColor = Color.Red;
                                this.grid1.Cell(Actual, 3).ForeColor = Color.Red;
                                this.grid1.Cell(Actual, 4).ForeColor = Color.Red;
                                this.grid1.Cell(Actual, 5).ForeColor = Color.Red;
                                this.grid1.Cell(Actual, 11).Text = "P";


                            }




                        }

                    }
                    else
                    {
                        // No needed ingredients came back, so the ingredients that are short for
                        // one unit at this branch are listed instead.
                        DataTable dt2 = this._MenuVentasControlador.ObtieneInsumosFaltantes(1, CodigoProducto, this._CodSucursal);

                        string impProd = "";

                        // InsumosFaltantes is filled from index 1, and ContadorInsumosFaltantes
                        // ends equal to the row count. Example: two short ingredients fill slots 1
                        // and 2 and leave the counter at 2. If the table is empty, neither value
                        // is touched.
                        for (int i = 1; i <= dt2.Rows.Count; i++)
                        {

                            decimal saldoActual = System.Convert.ToDecimal(dt2.Rows[i - 1]["CANTSALDO"].ToString());
                            // Column index 2 gives the ingredient text shown to the user, followed
                            // by its CANTSALDO balance.
                            impProd = impProd + dt2.Rows[i - 1][2].ToString() + "  \n  SaldoActual: " + saldoActual.ToString("##,##0.00") + "\n";

                            InsumosFaltantes[i] = dt2.Rows[i - 1][2].ToString();
                            ContadorInsumosFaltantes = i;
                        }

                        if (dt2.Rows.Count > 0)
                        {

                            // When Principal.WL_SALDOINSUMO is on, short stock blocks the sale.
                            // When it is off, the product is added anyway through the block below.
                            if (Principal.WL_SALDOINSUMO == true)
                            {
                                MessageBox.Show("Los siguientes PRODUCTOS no tienen la cantidad suficientes para completar el pedido. Verifique su Saldo.\n\n" + impProd + "\n", "Mensaje Control de Saldos", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }

                        }
                        else
                        {

                            // An empty shortage list here is taken to mean the product has no
                            // recipe at all, so nothing is added.
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }

                        DialogResult res;
                        res = DialogResult.Yes;
                        if (res == DialogResult.Yes)
                        {
                            // Records in shared form state that a product was added even though
                            // some of its ingredients are short.
                            ExisteInsumosFaltantes = true;

                            DataTable dt1 = this._MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(Convert.ToDouble(1), CodigoProducto);

                            if (Actual == 0)
                            {

                                // Same append steps as the stocked case, so the row layout and L/P
                                // colouring match.
                                this.grid1.Rows = this.grid1.Rows + 1;
                                grid1.Cell(grid1.Rows - 1, 10).Text = art1;
                                grid1.Cell(this.grid1.Rows - 1, 3).WrapText = true;

                                this.grid1.Cell(this.grid1.Rows - 1, 2).Text = (1 * System.Convert.ToDouble(cantpromocion)).ToString("##,##0.00");

                                this.grid1.Cell(this.grid1.Rows - 1, 3).Text = articulo;

                                this.grid1.Cell(this.grid1.Rows - 1, 4).Text = precio;

                                this.grid1.Cell(this.grid1.Rows - 1, 5).Text =  precio;//value

                                this.grid1.Cell(this.grid1.Rows - 1, 13).Text = nit;

                                this.grid1.Cell(this.grid1.Rows - 1, 18).Text = cantequivalente;
                                if (this.grid1.Cell(this.grid1.Rows - 1, 19).Text.Trim() == "") this.grid1.Cell(this.grid1.Rows - 1, 19).Text = "0.00";



                                this.grid1.Cell(this.grid1.Rows - 1, 1).Text = CodigoProducto;

                                this.grid1.Range(this.grid1.Rows - 1, 1, this.grid1.Rows - 1, 2).SelectCells();
                                
                                this.grid1.Row(this.grid1.Rows - 1).AutoFit();
                                
                                this.ActualizaBotonExtras();

                                if (LocalLLevar)
                                {

                                    this.grid1.Cell(this.grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                                    this.grid1.Cell(this.grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                                    this.grid1.Cell(this.grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                                    this.grid1.Cell(this.grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                                    this.grid1.Cell(this.grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                                    this.grid1.Cell(this.grid1.Rows - 1, 11).Text = "L";
                                }
                                else
                                {

                                    this.grid1.Cell(this.grid1.Rows - 1, 1).ForeColor = Color.Red;
                                    this.grid1.Cell(this.grid1.Rows - 1, 2).ForeColor = Color.Red;
                                    this.grid1.Cell(this.grid1.Rows - 1, 3).ForeColor = Color.Red;
                                    this.grid1.Cell(this.grid1.Rows - 1, 4).ForeColor = Color.Red;
                                    this.grid1.Cell(this.grid1.Rows - 1, 5).ForeColor = Color.Red;
                                    this.grid1.Cell(this.grid1.Rows - 1, 11).Text = "P";


                                }

                            }
                            else
                            {

                                // Same pack arithmetic as the stocked merge: the quantity divided
                                // by CANT_PROMOCION, plus one, then times the pack price for the
                                // total.
                                var dato = (TipoDouble(grid1.Cell(Actual, 2).Text) / System.Convert.ToDouble(cantpromocion)) + 1;

                                dato = System.Convert.ToDouble(dato);

                                this.grid1.Cell(Actual, 2).Text = (dato * System.Convert.ToDouble(cantpromocion)).ToString("##,##0.00");

                                var res2 = TipoDouble(precio)  * dato;

                                this.grid1.Cell(Actual, 5).Text = res2.ToString("##,##0.00");

                                this.grid1.Cell(Actual, 13).Text = nit;

                                if (this.grid1.Cell(Actual, 19).Text.Trim() == "") this.grid1.Cell(Actual, 19).Text = "0.00";

                                this.grid1.Cell(Actual, 3).Text = articulo;

                                this.grid1.Range(Actual, 1, Actual, 2).SelectCells();

                                this.ActualizaBotonExtras();

                                this.grid1.Cell(Actual, 3).WrapText = true;

                                this.grid1.Row(Actual).AutoFit();

                                if (LocalLLevar)
                                {

                                    this.grid1.Cell(Actual, 1).ForeColor = Color.DodgerBlue;
                                    this.grid1.Cell(Actual, 2).ForeColor = Color.DodgerBlue;
                                    this.grid1.Cell(Actual, 3).ForeColor = Color.DodgerBlue;
                                    this.grid1.Cell(Actual, 4).ForeColor = Color.DodgerBlue;
                                    this.grid1.Cell(Actual, 5).ForeColor = Color.DodgerBlue;
                                    this.grid1.Cell(Actual, 11).Text = "L";
                                }
                                else
                                {

                                    this.grid1.Cell(Actual, 1).ForeColor = Color.Red;
                                    this.grid1.Cell(Actual, 2).ForeColor = Color.Red;
                                    this.grid1.Cell(Actual, 3).ForeColor = Color.Red;
                                    this.grid1.Cell(Actual, 4).ForeColor = Color.Red;
                                    this.grid1.Cell(Actual, 5).ForeColor = Color.Red;
                                    this.grid1.Cell(Actual, 11).Text = "P";


                                }





                            }

                        }
                    }
                }
                else
                {





                    // Without recipe mode there is no stock check, and the product is appended or
                    // merged directly.
                    if (Actual == 0)
                    {

                        this.grid1.Rows = this.grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 10).Text = art1;
                        grid1.Cell(this.grid1.Rows - 1, 3).WrapText = true;

                        this.grid1.Cell(this.grid1.Rows - 1, 2).Text = (1 * System.Convert.ToDouble(cantpromocion)).ToString("##,##0.00");

                        this.grid1.Cell(this.grid1.Rows - 1, 3).Text = articulo;

                        this.grid1.Cell(this.grid1.Rows - 1, 4).Text = precio;

                        this.grid1.Cell(this.grid1.Rows - 1, 5).Text = precio;//value

                        this.grid1.Cell(this.grid1.Rows - 1, 13).Text = nit;

                        this.grid1.Cell(this.grid1.Rows - 1, 14).Text = sDescuentoEsp;

                        this.grid1.Cell(this.grid1.Rows - 1, 15).Text = this._ComboEspecialnivel0;

                        this.grid1.Cell(this.grid1.Rows - 1, 18).Text = cantequivalente;
                        if (this.grid1.Cell(this.grid1.Rows - 1, 19).Text.Trim() == "") this.grid1.Cell(this.grid1.Rows - 1, 19).Text = "0.00";



                        this.grid1.Cell(this.grid1.Rows - 1, 1).Text = CodigoProducto;




                        this.grid1.Range(this.grid1.Rows - 1, 1, this.grid1.Rows - 1, 2).SelectCells();

                        this.grid1.Row(this.grid1.Rows - 1).AutoFit();

                        this.ActualizaBotonExtras();

                        if (LocalLLevar)
                        {

                            this.grid1.Cell(this.grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(this.grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(this.grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(this.grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(this.grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(this.grid1.Rows - 1, 11).Text = "L";
                        }
                        else
                        {

                            this.grid1.Cell(this.grid1.Rows - 1, 1).ForeColor = Color.Red;
                            this.grid1.Cell(this.grid1.Rows - 1, 2).ForeColor = Color.Red;
                            this.grid1.Cell(this.grid1.Rows - 1, 3).ForeColor = Color.Red;
                            this.grid1.Cell(this.grid1.Rows - 1, 4).ForeColor = Color.Red;
                            this.grid1.Cell(this.grid1.Rows - 1, 5).ForeColor = Color.Red;
                            this.grid1.Cell(this.grid1.Rows - 1, 11).Text = "P";


                        }





                    }
                    else
                    {

                        // Pack count plus one, as in the recipe branches. Example: quantity "1.00"
                        // with CANT_PROMOCION 1 becomes "2.00", with total price × 2.
                        var dato = (TipoDouble(grid1.Cell(Actual, 2).Text) / System.Convert.ToDouble(cantpromocion)) + 1;

                        dato = System.Convert.ToDouble(dato);

                        this.grid1.Cell(Actual, 2).Text = (dato * System.Convert.ToDouble(cantpromocion)).ToString("##,##0.00");

                        var res = TipoDouble(precio) * dato;

                        this.grid1.Cell(Actual, 5).Text = res.ToString("##,##0.00");

                        this.grid1.Cell(Actual, 13).Text = nit;
                        if (this.grid1.Cell(Actual, 19).Text.Trim() == "") this.grid1.Cell(Actual, 19).Text = "0.00";
                        this.grid1.Cell(Actual, 3).Text = articulo;

                        this.grid1.Range(Actual, 1, Actual, 2).SelectCells();

                        this.ActualizaBotonExtras();

                        this.grid1.Cell(Actual, 3).WrapText = true;

                        this.grid1.Row(Actual).AutoFit();

                        if (LocalLLevar)
                        {

                            this.grid1.Cell(Actual, 1).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(Actual, 2).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(Actual, 3).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(Actual, 4).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(Actual, 5).ForeColor = Color.DodgerBlue;
                            this.grid1.Cell(Actual, 11).Text = "L";
                        }
                        else
                        {

                            this.grid1.Cell(Actual, 1).ForeColor = Color.Red;
                            this.grid1.Cell(Actual, 2).ForeColor = Color.Red;
                            this.grid1.Cell(Actual, 3).ForeColor = Color.Red;
                            this.grid1.Cell(Actual, 4).ForeColor = Color.Red;
                            this.grid1.Cell(Actual, 5).ForeColor = Color.Red;
                            this.grid1.Cell(Actual, 11).Text = "P";


                        }



                    }
                }



                // Totals are recomputed from every grid row, not adjusted by the change, so they
                // stay right after appends and merges alike. The amount in words comes from the Bs
                // text after QuitarComas, and is uppercased into Literal.
                Bs.Text = this.SumaColumna(this.grid1, 5).ToString("##,##0.00");
                this.Ice.Text = this.SumaColumna(this.grid1, 19).ToString("##,##0.00");
                this._Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                this.Literal.Text = this._Literalbs.ToUpper();

                // Turns the totals red when they exceed the voucher amount. Example: voucher 100
                // and total 120.00 give red. A voucher of 0 always gives WhiteSmoke.
                if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR && ValesQR.ValorValeQR != 0)
                {
                    this.Bs.ForeColor = Color.Red;
                    this.Literal.ForeColor = Color.Red;
                    this.label1.ForeColor = Color.Red;
                    this.label2.ForeColor = Color.Red;
                }
                else
                {
                    this.Bs.ForeColor = Color.WhiteSmoke;
                    this.Literal.ForeColor = Color.WhiteSmoke;
                    this.label1.ForeColor = Color.WhiteSmoke;
                    this.label2.ForeColor = Color.WhiteSmoke;
                }

            }

            // Runs after every path that reaches this point, including a product lookup that found
            // nothing.
            this.HabilitacionFacturacion();
            this.InsertaProductosAcumulados();



        }
        /// <summary>
        /// Adds a service line using the quantity, price and name passed in; only NIT and
        /// EQUIVALENCIA_DETALLE come from the lookup. It never merges with an existing row, so
        /// adding the same service twice gives two rows. It runs the same early checks as
        /// ArmaGrillaVenta.
        /// </summary>
        public void ArmaGrillaVentaServicios(string CodigoProducto, int CantidadServ, decimal PrecioServ, string Articulo)
        {

            if (this.ValidaProductoSin(CodigoProducto) == false)
            {

                return;

            }

            if (this._InicioFacturacionControlador.validaProductoTerceros(CodigoProducto) == false)
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (ValesQR.ValorValeQR > 0)
            {
                if (this._InicioFacturacionControlador.validaProductoTerceros(CodigoProducto) == false)
                {
                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta en el Vale, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            if (ValesQR.ValorValeQR != 0)
            {
                if (this.grid1.Rows > 1)
                {
                    if (this._InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != this._Empresa) this._SwEmpresas = true;

                }
                else
                    this._Empresa = this._InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);


                if (this._SwEmpresas == true)
                {

                    MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    this._SwEmpresas = false;



                    return;



                }

            }



            System.Data.DataTable dtTemp;

            //verificar si el producto es un servicio antes de pasarlo a la facturacion





            dtTemp = this._MenuVentasControlador.ConsultaProductoServicios(CodigoProducto, Principal.WL_FACTSERVS);



            // Unlike ArmaGrillaVenta, the totals and the closing calls below run outside this
            // check. They still run when the service lookup returns no rows.
            if (dtTemp.Rows.Count > 0)
            {
                string nit = dtTemp.Rows[0]["NIT"].ToString();
                string articulo = Articulo.ToString();
                string art1 = articulo;
                string precio = PrecioServ.ToString();
                // The given quantity takes the place of the promotion pack count, so column 2
                // shows CantidadServ with two decimals.
                string cantpromocion = CantidadServ.ToString();
                string cantequivalente = dtTemp.Rows[0]["EQUIVALENCIA_DETALLE"].ToString();

                if (System.Convert.ToDouble(cantequivalente) == 0) cantequivalente = "1";

                string llevar = "";

                if (LocalLLevar)
                {

                    llevar = "L";

                }

                else
                {

                    llevar = "P";

                }







                string sDescuentoEsp = "";

                var cantpro = Convert.ToDouble(cantpromocion);
                cantpro = System.Convert.ToDouble(cantpro);

                // The line total is price times quantity. Example: PrecioServ 12.50 and
                // CantidadServ 3 give column 5 "37.50", while column 4 holds the decimal's plain
                // ToString text.
                var res = TipoDouble(precio) * cantpro;


                this.grid1.Rows = this.grid1.Rows + 1;

                grid1.Cell(grid1.Rows - 1, 10).Text = art1;

                grid1.Cell(this.grid1.Rows - 1, 3).WrapText = true;

                this.grid1.Cell(this.grid1.Rows - 1, 2).Text = (1 * System.Convert.ToDouble(cantpromocion)).ToString("##,##0.00");

                this.grid1.Cell(this.grid1.Rows - 1, 3).Text = articulo;

                this.grid1.Cell(this.grid1.Rows - 1, 4).Text = precio;

                this.grid1.Cell(this.grid1.Rows - 1, 5).Text = res.ToString("##,##0.00");

                this.grid1.Cell(this.grid1.Rows - 1, 13).Text = nit;

                this.grid1.Cell(this.grid1.Rows - 1, 14).Text = sDescuentoEsp;

                this.grid1.Cell(this.grid1.Rows - 1, 15).Text = this._ComboEspecialnivel0;

                this.grid1.Cell(this.grid1.Rows - 1, 18).Text = cantequivalente;
                if (this.grid1.Cell(this.grid1.Rows - 1, 19).Text.Trim() == "") this.grid1.Cell(this.grid1.Rows - 1, 19).Text = "0.00";



                this.grid1.Cell(this.grid1.Rows - 1, 1).Text = CodigoProducto;

                this.grid1.Range(this.grid1.Rows - 1, 1, this.grid1.Rows - 1, 2).SelectCells();

                this.grid1.Row(this.grid1.Rows - 1).AutoFit();

                this.ActualizaBotonExtras();

                if (LocalLLevar)
                {

                    this.grid1.Cell(this.grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                    this.grid1.Cell(this.grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                    this.grid1.Cell(this.grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                    this.grid1.Cell(this.grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                    this.grid1.Cell(this.grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                    this.grid1.Cell(this.grid1.Rows - 1, 11).Text = "L";
                }
                else
                {

                    this.grid1.Cell(this.grid1.Rows - 1, 1).ForeColor = Color.Red;
                    this.grid1.Cell(this.grid1.Rows - 1, 2).ForeColor = Color.Red;
                    this.grid1.Cell(this.grid1.Rows - 1, 3).ForeColor = Color.Red;
                    this.grid1.Cell(this.grid1.Rows - 1, 4).ForeColor = Color.Red;
                    this.grid1.Cell(this.grid1.Rows - 1, 5).ForeColor = Color.Red;
                    this.grid1.Cell(this.grid1.Rows - 1, 11).Text = "P";


                }










            }


            // Recomputes Bs, Ice, the amount in words and the voucher colouring from all rows, as
            // ArmaGrillaVenta does.
            Bs.Text = this.SumaColumna(this.grid1, 5).ToString("##,##0.00");
            this.Ice.Text = this.SumaColumna(this.grid1, 19).ToString("##,##0.00");
            this._Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
            this.Literal.Text = this._Literalbs.ToUpper();

            if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR && ValesQR.ValorValeQR != 0)
            {
                this.Bs.ForeColor = Color.Red;
                this.Literal.ForeColor = Color.Red;
                this.label1.ForeColor = Color.Red;
                this.label2.ForeColor = Color.Red;
            }
            else
            {
                this.Bs.ForeColor = Color.WhiteSmoke;
                this.Literal.ForeColor = Color.WhiteSmoke;
                this.label1.ForeColor = Color.WhiteSmoke;
                this.label2.ForeColor = Color.WhiteSmoke;
            }

            this.HabilitacionFacturacion();
            this.InsertaProductosAcumulados();


        }
        /// <summary>
        /// Returns true as soon as any row's column 1 text starts with "S" in either case. It scans
        /// from row 0, and empty cells never match. The counter only decides the early return.
        /// </summary>
        public bool ContarLineasConS()
        {
            int filasConS = 0;
            int TotalRows = grid1.Rows;
            for (int Fil = 0; Fil < TotalRows; Fil++)
            {
                string cellText = grid1.Cell(Fil, 1).Text;
                string firstChar = cellText.Length > 0 ? cellText.Substring(0, 1) : string.Empty;

                if (firstChar.Equals("S", StringComparison.OrdinalIgnoreCase))
                {
                    filasConS++;
                }

                if (filasConS > 0)
                {
                    return true; // Salir del bucle al encontrar la primera condición cumplida
                }
            }
            return false;
        }
        /// <summary>
        /// Unlike the other scans, this compares the whole column 1 text, not its first letter,
        /// against the code "S01001", ignoring case. It returns true at the first equal row.
        /// </summary>
        public bool ContarSQR()
        {
            int filasConS = 0;
            int TotalRows = grid1.Rows;
            for (int Fil = 0; Fil < TotalRows; Fil++)
            {
                string cellText = grid1.Cell(Fil, 1).Text;
                string firstChar = cellText.Length > 0 ? cellText : string.Empty;

                if (firstChar.Equals("S01001", StringComparison.OrdinalIgnoreCase))
                {
                    filasConS++;
                }

                if (filasConS > 0)
                {
                    return true; // Salir del bucle al encontrar la primera condición cumplida
                }
            }
            return false;
        }
        /// <summary>
        /// Same scan as ContarLineasConS, but for codes starting with "P" in either case.
        /// </summary>
        public bool ContarLineasConP()
        {
            int filasCons = 0;
            int TotalRows = grid1.Rows;
            for (int Fil = 0; Fil < TotalRows; Fil++)
            {
                string cellText = grid1.Cell(Fil, 1).Text;
                string firstChar = cellText.Length > 0 ? cellText.Substring(0, 1) : string.Empty;

                if (firstChar.Equals("P", StringComparison.OrdinalIgnoreCase))
                {
                    filasCons++;
                }

                if (filasCons > 0)
                {
                    return true; // Salir del bucle al encontrar la primera condición cumplida
                }
            }
            return false;
        }


        /// <summary>
        /// Returns true when any "CodigoProd" value in the table equals some column 1 code in the
        /// grid, ignoring case. Every grid row, row 0 included, is checked for each table row. An
        /// empty table returns false.
        /// </summary>
        public bool CompararCodigoEnDataTable(DataTable dtServicio)
        {
            foreach (DataRow row in dtServicio.Rows)
            {
                string codigoEnDataTable = row["CodigoProd"].ToString();

                for (int i = 0; i < grid1.Rows; i++)
                {
                    string codigoEnGrid = grid1.Cell(i, 1).Text;

                    if (codigoEnDataTable.Equals(codigoEnGrid, StringComparison.OrdinalIgnoreCase))
                    {
                        // Se encontró que el código de la DataTable está en la Grid
                        return true;
                    }
                }
            }
            // Ninguno de los códigos en la DataTable está en la Grid
            return false;
        }
    }
}
