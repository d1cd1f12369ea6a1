/*
 * Runs the table-billing screen. It lists tables that have open accounts, loads the products of
 * the chosen account and records payments as rows in a payment grid. A table is chosen either by
 * typing its number and pressing Enter (buscarmesa) or by clicking gridMesas (llenarpedido). Both
 * paths rebuild the grids, load the account detail and copy its amount into the total, net and
 * cash boxes. Payments go into gridFactura, one row per payment label and currency pair, and an
 * existing row is overwritten rather than added again. After each payment change, column 4 of that
 * grid is summed into txtEntregadoBs before CambioCajero and Descontar run.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using BusinessLogic;
using CommonClass;
using ControlesUsuarioWindows;
using System.Data.SqlClient;
using System.Management;


namespace VelleLio
{
    public partial class FacturarMesas : Form
    {
        /// <summary>
        /// Writes the card payment row for the current currency, then recomputes the delivered
        /// amount. ExisteDuplicado matches the text of columns 1 and 2, and a result of 0 means no
        /// match, which cannot clash with a real row because row 0 is the header. In dollars with
        /// PagoTarjeta false nothing is written, but the totals at the end are still recomputed.
        /// </summary>
        private void AgregaValorTarjeta()
        {
            double s, b;
            int NroVale;
            double dbdescuento = 0;
            double neto = 0;
            dbdescuento = total - ((total * TipoDouble(txtPorcentaje.Text)) / 100);
            neto = TipoDouble(txtNetoPagar.Text) - SumaValesGrid();

            if (Moneda == true)//DOLARES
            {
                if (PagoTarjeta == true)
                {
                    NroVale = ExisteDuplicado(gridFactura, 1, 2, "TARJETA", "DOLARES");

                    if (NroVale != 0)
                    {
                        gridFactura.Cell(NroVale, 1).Text = lblEfectivo.Text;
                        gridFactura.Cell(NroVale, 2).Text = "DOLARES";

                        // Column 3 keeps the amount in dollars and column 4 keeps its Bs
                        // equivalent. For example, 10.00 dollars at a CotizacionDolar of 6.96
                        // gives 69.60 in column 4, and the format "##,##0.00" renders 1234.5 as
                        // "1,234.50".
                        b = TipoDouble(txtEfectivoSus.Text);
                        gridFactura.Cell(NroVale, 3).Text = b.ToString("##,##0.00");

                        s = TipoDouble(txtEfectivoSus.Text) * CotizacionDolar;
                        gridFactura.Cell(NroVale, 4).Text = s.ToString("##,##0.00");
                        gridFactura.Range(NroVale, 1, NroVale, 2).SelectCells();
                    }
                    else
                    {
                        // Adds one row and writes into index Rows - 1 because row 0 holds the
                        // headers. For example, Rows goes from 1 to 2 and the payment lands in row
                        // 1.
                        gridFactura.Rows = gridFactura.Rows + 1;
                        gridFactura.Cell(gridFactura.Rows - 1, 1).Text = lblEfectivo.Text;
                        gridFactura.Cell(gridFactura.Rows - 1, 2).Text = "DOLARES";

                        b = TipoDouble(txtEfectivoSus.Text);
                        gridFactura.Cell(gridFactura.Rows - 1, 3).Text = b.ToString("##,##0.00");

                        s = TipoDouble(txtEfectivoSus.Text) * CotizacionDolar;
                        gridFactura.Cell(gridFactura.Rows - 1, 4).Text = s.ToString("##,##0.00");
                        gridFactura.Range(gridFactura.Rows - 1, 1, gridFactura.Rows - 1, 2).SelectCells();
                    }
                }
            }
            else//BOLIVIANOS
            {
                if (PagoTarjeta == true)
                {
                    NroVale = ExisteDuplicado(gridFactura, 1, 2, "TARJETA", "BOLIVIANOS");

                    if (NroVale != 0)
                    {
                        gridFactura.Cell(NroVale, 1).Text = lblEfectivo.Text;
                        gridFactura.Cell(NroVale, 2).Text = "BOLIVIANOS";

                        // Bolivianos need no conversion, so the same value goes into columns 3 and
                        // 4, which keeps column 4 summable across currencies.
                        b = TipoDouble(txtEfectivoBs.Text);
                        gridFactura.Cell(NroVale, 3).Text = b.ToString("##,##0.00");
                        gridFactura.Cell(NroVale, 4).Text = b.ToString("##,##0.00");
                        gridFactura.Range(NroVale, 1, NroVale, 2).SelectCells();
                    }
                    else
                    {
                        gridFactura.Rows = gridFactura.Rows + 1;
                        gridFactura.Cell(gridFactura.Rows - 1, 1).Text = lblEfectivo.Text;
                        gridFactura.Cell(gridFactura.Rows - 1, 2).Text = "BOLIVIANOS";

                        b = TipoDouble(txtEfectivoBs.Text);
                        gridFactura.Cell(gridFactura.Rows - 1, 3).Text = b.ToString("##,##0.00");
                        gridFactura.Cell(gridFactura.Rows - 1, 4).Text = b.ToString("##,##0.00");
                        gridFactura.Range(gridFactura.Rows - 1, 1, gridFactura.Rows - 1, 2).SelectCells();
                    }
                }
                else
                    MessageBox.Show("EL VALOR INTRODUCIDO EXEDE EL TOTAL DEL PRECIO DEL PRODUCTO \n O EL CLIENTE NO TIENE SALDO SUFICIENTE");
            }

            // txtEntregadoBs is rebuilt from column 4 of every payment row, so it reflects all
            // payments in Bs, not just this one. It is refreshed before CambioCajero and Descontar
            // are called.
            txtEntregadoBs.Text = SumaTabla(gridFactura, 4).ToString("##,##0.00");
            CambioCajero();
            Descontar();
            // senderaux, when set, is cast to TextBox and emptied, so it must hold a TextBox or
            // the cast throws.
            if (senderaux != null) ((TextBox)senderaux).Text = "";
        }

        /// <summary>
        /// Records an amount in Bs as an accounts-receivable payment row. If that row already
        /// exists its amounts are overwritten, so calling this twice leaves only the last amount.
        /// The existing-row branch does not reselect the row, unlike the new-row branch.
        /// </summary>
        public void AsignaValeCxC(double bolivianos)
        {
            int NroVale = ExisteDuplicado(gridFactura, 1, 2, "CUENTAS POR COBRAR", "BOLIVIANOS");

            if (NroVale != 0)
            {
                gridFactura.Cell(NroVale, 1).Text = "CUENTAS POR COBRAR";
                gridFactura.Cell(NroVale, 2).Text = "BOLIVIANOS";
                gridFactura.Cell(NroVale, 3).Text = bolivianos.ToString("##,##0.00");
                gridFactura.Cell(NroVale, 4).Text = bolivianos.ToString("##,##0.00");
            }
            else
            {
                // fila is the new row count, and the data goes into fila - 1 because row 0 is the
                // header.
                int fila = gridFactura.Rows + 1;
                gridFactura.Rows = fila;
                gridFactura.Cell(fila - 1, 1).Text = "CUENTAS POR COBRAR";
                gridFactura.Cell(fila - 1, 2).Text = "BOLIVIANOS";
                gridFactura.Cell(fila - 1, 3).Text = bolivianos.ToString("##,##0.00");
                gridFactura.Cell(fila - 1, 4).Text = bolivianos.ToString("##,##0.00");
                gridFactura.Range(fila - 1, 1, fila - 1, 2).SelectCells();
            }

            txtEntregadoBs.Text = SumaTabla(gridFactura, 4).ToString("##,##0.00");
            CambioCajero();
            Descontar();
            if (senderaux != null) ((TextBox)senderaux).Text = "";
        }

        /// <summary>
        /// Filters the percentage box. Digits pass, control keys such as Backspace pass, Enter also
        /// recalculates through sumarTotal, and any other key is dropped by setting Handled to
        /// true.
        /// </summary>
        private void txtPorcentaje_KeyPress(object sender, KeyPressEventArgs e)
        {

            if (Char.IsDigit(e.KeyChar))
            {
                e.Handled = false;
                
                // The range check reads Text before the pressed digit is inserted, because
                // KeyPress fires ahead of the change. With "10" shown and 5 typed, it tests 10.
                if (txtPorcentaje.Text != "")
                {
                    if (Convert.ToDouble(txtPorcentaje.Text) < 0 ||
                        Convert.ToDouble(txtPorcentaje.Text) > 100)
                    {
                        MessageBox.Show("Porcentaje fuera de rango");
                    }
                }

            }
            else if (Char.IsControl(e.KeyChar))
            {
                if (e.KeyChar == (char)Keys.Enter)
                {
                    sumarTotal();
                }
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Lets only digits and control keys through when typing, so a typed NIT holds no letters
        /// or separators.
        /// </summary>
        private void txtNit_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Char.IsDigit(e.KeyChar))
            {
                e.Handled = false;
            }
            else if (Char.IsControl(e.KeyChar))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void txtMonto_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Key filtering for the amount box is left entirely to Funciones.NumeroDecimal, which
            // receives the event arguments.
            Funciones.NumeroDecimal(e);
        }
        //limpiaCajas
        public void limpiarCajasdeTextoBsTar()
        {
            // Clears both cash entry boxes, Bolivianos and dollars.
            txtEfectivoBs.Text = "";
            txtEfectivoSus.Text = "";
        }

        public void limpiarCajasdeTexto()
        {
            // Resets the amount boxes to zero and empties NIT and business name. txtTotal gets
            // "0.0" while the other amounts get "0".
            txtEntregadoBs.Text = "0";
            txtTotal.Text = "0.0";
            txtDescuento.Text = "0";
            txtCambio.Text = "0";
            txtNetoPagar.Text = "0";
            txtPorcentaje.Text = "0";
            txtMonto.Text = "0";
            txtNit.Text = "";
            txtRazonSocial.Text = "";
        }

        //---MESAS---
        private void txtMesaBuscar_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Char.IsDigit(e.KeyChar))
            {
                e.Handled = false;
            }
            else if (Char.IsControl(e.KeyChar))
            {
                // Enter starts the search by the typed table number, and digits and control keys
                // are the only other keys accepted.
                if (e.KeyChar == (char)Keys.Enter)
                {
                    buscarmesa();
                }
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clears both grids and the text boxes, then lists tables. With a number typed, only that
        /// number is requested. If exactly one row comes back, its account detail loads without a
        /// click and its amount is copied into the total, net and cash boxes. An empty box calls
        /// llenarGridMesas(0).
        /// </summary>
        public  void buscarmesa()
        {
            limpiarGridDetalle();
            limpiarGridMesas();
            if (txtMesaBuscar.Text != "")
            {
                llenarGridMesas(Convert.ToInt32(txtMesaBuscar.Text));
                // A row count above 1 and below 3 means exactly one data row beside the header.
                // With none or several rows, the user must pick a table by clicking.
                if (gridMesas.Rows < 3 && gridMesas.Rows > 1)
                {
                    // Column 1 of gridMesas supplies the table number and column 5 the account
                    // number, both parsed as integers.
                    llenarGridDetalle(Convert.ToInt32(txtMesaBuscar.Text), Convert.ToInt32(gridMesas.Cell(1, 5).Text));
                    txtTotal.Text = gridMesas.Cell(1, 3).Text;
                    txtNetoPagar.Text = gridMesas.Cell(1, 3).Text;
                    txtEfectivoBs.Text = gridMesas.Cell(1, 3).Text;
                    txtEntregadoBs.Text = "";
                }
            }
            else
            {
                llenarGridMesas(0);
            }
        }

        private void ConstruyendoGrillaMesas()
        {
            // Width 0 hides the row-header column 0.
            gridMesas.Column(0).Width = 0;
            gridMesas.Cell(0, 1).Text = "Mesa";
            gridMesas.Cell(0, 2).Text = "Silla";
            gridMesas.Cell(0, 3).Text = "Monto";
            gridMesas.Cell(0, 4).Text = "Fecha/Hora";
            gridMesas.Cell(0, 5).Text = "Cuenta";
            gridMesas.Column(1).Width = 40;
            gridMesas.Column(2).Width = 65;
            gridMesas.Column(3).Width = 75;
            gridMesas.Column(4).Width = 75;
            // These two lines change gridDetalle, not gridMesas. ConstruyendoGrillaDetalle makes
            // detail columns 2 and 5 visible again, so their state depends on which builder ran
            // last.
            gridDetalle.Column(2).Visible = false;
            gridDetalle.Column(5).Visible = false;
            //configura alieniacion de las celdas
            gridMesas.Column(1).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            gridMesas.Column(2).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            gridMesas.Column(3).Alignment = FlexCell.AlignmentEnum.RightCenter;
            gridMesas.Column(4).Alignment = FlexCell.AlignmentEnum.RightCenter;
            gridMesas.Column(5).Alignment = FlexCell.AlignmentEnum.RightCenter;
            //refresca las celdas de la grilla
            gridMesas.Refresh();
            // Setting Rows to 1 drops every data row and keeps only the header row.
            gridMesas.Rows = 1;

        }

        private void ConstruyendoGrillaDetalle()
        {
            // Grilla is sized before gridDetalle is built. llenarGridDetalle later assigns
            // gridDetalle to Grilla, so after the first load these two lines act on the same grid
            // object.
            Grilla.Cols = 25;
            Grilla.Rows = 1;
            gridDetalle.Column(0).Width = 0;
            gridDetalle.Cell(0, 1).Text = "Codigo";
            gridDetalle.Cell(0, 2).Text = "Cant.";
            gridDetalle.Cell(0, 3).Text = "Descripción";
            gridDetalle.Cell(0, 4).Text = "Precio Unit.";
            gridDetalle.Cell(0, 5).Text = "Debe";

            // Columns 6 to 17 carry per-line reference data, such as NIT, table, order, invoice
            // and account, and are hidden below.
            gridDetalle.Cell(0, 6).Text = "Cod Referencia";
            gridDetalle.Cell(0, 7).Text = "Cod Vale";
            gridDetalle.Cell(0, 8).Text = "Presa";
            gridDetalle.Cell(0, 9).Text = "Soda";
            gridDetalle.Cell(0, 10).Text = "Producto";
            gridDetalle.Cell(0, 11).Text = "Local/LLevar";
            gridDetalle.Cell(0, 12).Text = "Extras";
            gridDetalle.Cell(0, 13).Text = "nit";
            gridDetalle.Cell(0, 14).Text = "Mesa";
            gridDetalle.Cell(0, 15).Text = "Comanda";
            gridDetalle.Cell(0, 16).Text = "Factura";
            gridDetalle.Cell(0, 17).Text = "Cuenta";
            gridDetalle.Column(2).Width = 45;
            gridDetalle.Column(3).Width = 200;
            gridDetalle.Column(4).Width = 75;
            gridDetalle.Column(5).Width = 75;
            gridDetalle.Column(1).Visible = false;
            gridDetalle.Column(2).Visible = true;
            gridDetalle.Column(3).Visible = true;
            gridDetalle.Column(4).Visible = true;
            gridDetalle.Column(5).Visible = true;
            gridDetalle.Column(6).Visible = false;
            gridDetalle.Column(7).Visible = false;
            gridDetalle.Column(8).Visible = false;
            gridDetalle.Column(9).Visible = false;
            gridDetalle.Column(10).Visible = false;
            gridDetalle.Column(11).Visible = false;
            gridDetalle.Column(12).Visible = false;
            gridDetalle.Column(13).Visible = false;
            gridDetalle.Column(14).Visible = false;
            gridDetalle.Column(15).Visible = false;
            gridDetalle.Column(16).Visible = false;
            gridDetalle.Column(17).Visible = false;
            //configura alieniacion de las celdas
            gridDetalle.Column(2).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            gridDetalle.Column(4).Alignment = FlexCell.AlignmentEnum.RightCenter;
            gridDetalle.Column(5).Alignment = FlexCell.AlignmentEnum.RightCenter;
            gridDetalle.Column(6).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            // The price headers are centred while their data cells stay right-aligned.
            gridDetalle.Cell(0, 4).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            gridDetalle.Cell(0, 5).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            //refresca las celdas de la grilla
            gridDetalle.Refresh();
            gridDetalle.Rows = 1;
        }
        public void construyegridFactura()
        {
            // Column 1 holds the payment label, column 2 the currency, column 3 the amount in that
            // currency and column 4 the amount in Bs, which is what gets summed. Columns 5 to 7
            // hold hidden codes.
            gridFactura.Column(0).Width = 25;
            gridFactura.Column(1).Width = 125;
            gridFactura.Column(2).Width = 70;
            gridFactura.Column(3).Width = 55;
            gridFactura.Column(4).Width = 80;
            gridFactura.Column(3).Alignment = FlexCell.AlignmentEnum.RightCenter;
            gridFactura.Column(4).Alignment = FlexCell.AlignmentEnum.RightCenter;
            gridFactura.Cell(0, 3).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            gridFactura.Cell(0, 4).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            gridFactura.ExtendLastCol = true;
            gridFactura.Cell(0, 1).Text = "Pago";
            gridFactura.Cell(0, 2).Text = "Moneda";
            gridFactura.Cell(0, 3).Text = "Monto";
            gridFactura.Cell(0, 4).Text = "Monto (Bs)";
            gridFactura.Cell(0, 5).Text = "Cod_Referencia";
            gridFactura.Cell(0, 6).Text = "Cod_Vale";
            gridFactura.Cell(0, 7).Text = "Cod_Cliente";
            gridFactura.Column(5).Visible = false;
            gridFactura.Column(6).Visible = false;
            gridFactura.Column(7).Visible = false;
            gridFactura.Refresh();
            // Setting Rows to 1 removes all payment rows, so rebuilding this grid discards every
            // recorded payment.
            gridFactura.Rows = 1;
        }

        private void limpiarGridMesas()
        {
            // Rebuilding leaves only the header row, and this helper also resets the text boxes.
            // Callers that load data afterwards therefore have to refill the totals themselves.
            ConstruyendoGrillaMesas();
            gridMesas.Refresh();
            limpiarCajasdeTexto();
        }

        private void limpiarGridDetalle()
        {
            ConstruyendoGrillaDetalle();
            gridDetalle.Refresh();
            limpiarCajasdeTexto();
        }

        public void limpiarGridFactura()
        {
            // Unlike the table and detail clear helpers, this one leaves the text boxes untouched.
            construyegridFactura();
            gridFactura.Refresh();
        }

        public void llenarGridMesas(int mesa)
        {
            // The list is fetched before the grid is cleared. Each DataTable row becomes one grid
            // row holding table, amount and account, and columns 2 and 4 are left blank. Because
            // limpiarGridMesas resets the text boxes, filling the list also zeroes the totals.
            System.Data.DataTable dt = Menu4.ObtieneListadoMesasFacturar(mesa, true);

            limpiarGridMesas();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                gridMesas.Rows = gridMesas.Rows + 1;
                gridMesas.Cell(gridMesas.Rows - 1, 1).Text = Convert.ToString(dt.Rows[i]["MESA"]);
                gridMesas.Cell(gridMesas.Rows - 1, 2).Text = "";
                gridMesas.Cell(gridMesas.Rows - 1, 3).Text = Convert.ToString(dt.Rows[i]["MONTO"]);
                gridMesas.Cell(gridMesas.Rows - 1, 4).Text = "";
                gridMesas.Cell(gridMesas.Rows - 1, 5).Text = Convert.ToString(dt.Rows[i]["CUENTA"]);
                gridMesas.Range(gridMesas.Rows - 1, 1, gridMesas.Rows - 1, 2).SelectCells();
                gridMesas.Row(gridMesas.Rows - 1).AutoFit();
                gridMesas.Cell(gridMesas.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                gridMesas.Cell(gridMesas.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                gridMesas.Cell(gridMesas.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                gridMesas.Cell(gridMesas.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                gridMesas.Cell(gridMesas.Rows - 1, 5).ForeColor = Color.DodgerBlue;
            }
        }

        private void llenarGridDetalle(int mesa,int cuenta)
        {
            // Loads the product lines of one table's account into gridDetalle, after clearing the
            // grid and the text boxes.
            System.Data.DataTable dt = Menu4.GridProductosPedidoCuenta(mesa,cuenta);
            limpiarGridDetalle();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                gridDetalle.Rows = gridDetalle.Rows + 1;
                gridDetalle.Cell(gridDetalle.Rows - 1, 1).Text = Convert.ToString(dt.Rows[i]["CODIGO"]);
                gridDetalle.Cell(gridDetalle.Rows - 1, 3).WrapText = true;
                gridDetalle.Cell(gridDetalle.Rows - 1, 2).Text = Convert.ToString(dt.Rows[i]["CANTIDAD"]);
                gridDetalle.Cell(gridDetalle.Rows - 1, 3).Text = Convert.ToString(dt.Rows[i]["ARTICULO"]);
                gridDetalle.Cell(gridDetalle.Rows - 1, 10).Text = Convert.ToString(dt.Rows[i]["ARTICULO"]);
                // The unit price is parsed and reformatted with two decimals, while PRECIO in
                // column 5 is copied as the text it came in.
                gridDetalle.Cell(gridDetalle.Rows - 1, 4).Text = Convert.ToDouble(dt.Rows[i]["PRECIOUNIT"]).ToString("##,##0.00");
                gridDetalle.Cell(gridDetalle.Rows - 1, 5).Text = Convert.ToString(dt.Rows[i]["PRECIO"]);
                // ConsultaProductos is queried once per product line to fill the NIT in column 13.
                // When it returns no rows, column 13 stays empty.
                DataTable data = Menu3.ConsultaProductos(Convert.ToString(dt.Rows[i]["CODIGO"]));
                if (data.Rows.Count > 0)
                {
                    gridDetalle.Cell(gridDetalle.Rows - 1, 13).Text = Convert.ToString(data.Rows[0]["NIT"]);
                }
                gridDetalle.Cell(gridDetalle.Rows - 1, 14).Text = Convert.ToString(dt.Rows[i]["MESA"]);
                gridDetalle.Cell(gridDetalle.Rows - 1, 15).Text = Convert.ToString(dt.Rows[i]["COMANDA"]);
                gridDetalle.Cell(gridDetalle.Rows - 1, 16).Text = Convert.ToString(dt.Rows[i]["FACTURA"]);
                gridDetalle.Cell(gridDetalle.Rows - 1, 17).Text = Convert.ToString(dt.Rows[i]["CUENTA"]);
                gridDetalle.Range(gridDetalle.Rows - 1, 1, gridDetalle.Rows - 1, 2).SelectCells();
                gridDetalle.Row(gridDetalle.Rows - 1).AutoFit();
                gridDetalle.Cell(gridDetalle.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 6).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 7).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 8).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 9).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 10).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 11).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 12).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 13).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 14).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 15).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 16).ForeColor = Color.DodgerBlue;
                gridDetalle.Cell(gridDetalle.Rows - 1, 17).ForeColor = Color.DodgerBlue;
            }

            // Grilla now refers to the same grid object, so code that works through Grilla sees
            // these rows.
            Grilla = gridDetalle;
           
        }

        private void gridMesas_MouseClick(object sender, MouseEventArgs e)
        {

            // A click anywhere in gridMesas loads whichever row holds the active cell.
            llenarpedido();
        }

        public void llenarpedido()
        {
            // Clears the text boxes, the detail grid, the account state and the payment grid
            // before the selection is read. A blank selection therefore leaves an empty form with
            // no payments.
            limpiarCajasdeTexto();
            limpiarGridDetalle(); 
            reinicioNuevaCuenta();
            limpiarGridFactura();
            txtEfectivoBs.Focus();
            if (gridMesas.Rows > 1)
            {
                // The table number is read from column 1 and the account from column 5 of the
                // active cell's row.
                int fila = int.Parse(gridMesas.ActiveCell.Row.ToString());
                string id = gridMesas.Cell(fila, 1).Text;
                // An empty table number skips loading and leaves the totals at the zeros set
                // above.
                if (id != "")
                {
                    llenarGridDetalle(Convert.ToInt32(gridMesas.Cell(fila, 1).Text), Convert.ToInt32(gridMesas.Cell(fila, 5).Text));
                    txtTotal.Text = gridMesas.Cell(fila, 3).Text;
                    txtNetoPagar.Text = gridMesas.Cell(fila, 3).Text;
                    txtEfectivoBs.Text = gridMesas.Cell(fila, 3).Text;
                    txtEntregadoBs.Text = "";
                }
            }
            // Selecting the cash text lets the cashier overwrite the preloaded amount just by
            // typing.
            txtEfectivoBs.SelectAll();
            verificaMesa();
            // contadorEmpresas is refreshed from facturaNumerodeEmpresas every time a table is
            // loaded, whether or not a row was selected.
            contadorEmpresas = facturaNumerodeEmpresas();
        }
    }
}
