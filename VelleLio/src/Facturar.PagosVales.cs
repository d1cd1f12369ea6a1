/*
 * Manages the payment side of the sale form. grid1 holds one row per payment: type in column 1,
 * currency in 2, amount in that currency in 3, amount in bolivianos in 4, and for vales the
 * reference, vale and client codes in 5–7. Every loop starts at row 1, leaving row 0 as the
 * header. AgregaValor and AsignaVale write or overwrite rows, recompute numero_5 as the column-4
 * sum, and call CambioCajero and Descontar to refresh the change and net total; AsignaValeCxC only
 * recomputes the sum, and EliminaTipoPago removes a row and reverses its running totals.
 * TotalTarjeta and ValesQR.ValorValeQR are running sums kept in step with card, QR and vale rows,
 * while ImprimeValeMonto records a vale-paid sale, EnviaFacSIAT sends the prepared invoice request
 * to the tax service and validaSaldo checks supply stock for Grilla's products.
 */
using System;
using System.Data;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using BusinessLogic;
using BusinessLogic.Interfaces.Facturacion_SFE;
using CommonClass;
using DataAccessLayer.Pocos.Facturacion_SFE;
using FlexCell;

namespace VelleLio
{
    public partial class Facturar : Form
    {
        #region Variables
        #endregion
        
        # region Funciones
        /// <summary>
        /// Moves the caret of the TextBox held in senderaux to the end of its text, and does
        /// nothing when no box has been recorded.
        /// </summary>
        private void indicefinal()
        {
            if (senderaux != null)
            {
                string text = ((TextBox)senderaux).Text;
                ((TextBox)senderaux).SelectionStart = (text.Length);
            }
        }
        /// <summary>
        /// Totals column 4 (bolivianos) over every row whose type text starts with "VALE", so
        /// AgregaValor can cap card and QR payments at what the vales leave to pay.
        /// </summary>
        private double SumaValesGrid()
        {
            double vale = 0;
            string cadena = "";
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                cadena = grid1.Cell(i, 1).Text;
                // AsignaVale labels vale rows "VALE ref - vale", so a four-character prefix test
                // is enough to pick them out.
                if (cadena.Substring(0, 4) == "VALE")
                {
                    vale = vale + grid1.Cell(i, 4).SingleValue;
                }
            }
            return vale;
        }
        /// <summary>
        /// Turns button9 and button12 back on, then turns both off if any vale row is present. The
        /// loop keeps going after a match, but the result is the same.
        /// </summary>
        private void HabilitaDeshabilitaDescuentos()
        {
            button9.Enabled = true;
            button12.Enabled = true;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text.Substring(0, 4) == "VALE")
                {
                    button9.Enabled = false;
                    button12.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Selects columns 1–2 of the first row, top to bottom, whose type is cash, card, QR or
        /// accounts receivable. Row order decides the match, not the order of the checks, and the
        /// selection is left unchanged when no row matches.
        /// </summary>
        private void SeleccionaFila()
        {
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "EFECTIVO")
                {
                    grid1.Range(i, 1, i, 2).SelectCells();
                    return;
                }

                if (grid1.Cell(i, 1).Text == "TARJETA")
                {
                    grid1.Range(i, 1, i, 2).SelectCells();
                    return;
                }

                if (grid1.Cell(i, 1).Text == "PAGO-QR")
                {
                    grid1.Range(i, 1, i, 2).SelectCells();
                    return;
                }

                if (grid1.Cell(i, 1).Text == "CUENTAS POR COBRAR")
                {
                    grid1.Range(i, 1, i, 2).SelectCells();
                    return;
                }
            }
        }
        /// <summary>
        /// Appends a vale payment row. Vales are recorded in bolivianos, so the same amount goes
        /// into columns 3 and 4. Each call adds a new row, even for a vale already listed.
        /// </summary>
        public void AsignaVale(double bolivianos, string CodRef, string CodVale, string _CodCliente)
        {
            // Growing Rows by one makes the old Rows value the new last index: with a header and
            // two payments, Rows goes from 3 to 4 and the vale lands in row 3.
            int i = grid1.Rows + 1;
            grid1.Rows = i;
            grid1.Cell(i - 1, 1).Text = "VALE " + CodRef + " - " + CodVale;
            grid1.Cell(i - 1, 2).Text = "BOLIVIANOS";
            grid1.Cell(i - 1, 3).Text = bolivianos.ToString("##,##0.00");
            grid1.Cell(i - 1, 4).Text = bolivianos.ToString("##,##0.00");
            grid1.Cell(i - 1, 5).Text = CodRef;
            grid1.Cell(i - 1, 6).Text = CodVale;
            grid1.Cell(i - 1, 7).Text = _CodCliente;
            grid1.Range(i - 1, 1, i - 1, 2).SelectCells();
            // _DescuentoVale holds only the latest vale amount, not a sum of all vales.
            _DescuentoVale = bolivianos;
            // Recomputing from column 4 of all rows keeps numero_5 equal to the grid total however
            // rows were added or replaced.
            numero_5.Text = SumaTabla(grid1, 4).ToString("##,##0.00");
            CambioCajero();
            Descontar();
        }
        /// <summary>
        /// Writes the accounts-receivable amount in bolivianos, overwriting the existing receivable
        /// row if one exists and appending one otherwise. Unlike AsignaVale, it refreshes numero_5
        /// but does not call CambioCajero or Descontar.
        /// </summary>
        public void AsignaValeCxC(double bolivianos)
        {
            int duplicado = ExisteDuplicado(grid1, 1, 2, "CUENTAS POR COBRAR", "BOLIVIANOS");
            if (duplicado != 0)
            {
                // Setting Rows to the found index plus one keeps that row as the last one, which
                // removes any payment rows below it.
                grid1.Rows = duplicado + 1;
                grid1.Cell(duplicado, 1).Text = "CUENTAS POR COBRAR";
                grid1.Cell(duplicado, 2).Text = "BOLIVIANOS";
                grid1.Cell(duplicado, 3).Text = bolivianos.ToString("##,##0.00");
                grid1.Cell(duplicado, 4).Text = bolivianos.ToString("##,##0.00");
                grid1.Range(duplicado, 1, duplicado, 2).SelectCells();
            }
            else
            {
                int i = grid1.Rows + 1;
                grid1.Rows = i;
                grid1.Cell(i - 1, 1).Text = "CUENTAS POR COBRAR";
                grid1.Cell(i - 1, 2).Text = "BOLIVIANOS";
                grid1.Cell(i - 1, 3).Text = bolivianos.ToString("##,##0.00");
                grid1.Cell(i - 1, 4).Text = bolivianos.ToString("##,##0.00");
                grid1.Range(i - 1, 1, i - 1, 2).SelectCells();
            }
            _DescuentoVale = bolivianos;
            numero_5.Text = SumaTabla(grid1, 4).ToString("##,##0.00");
        }
        //Metodo que añade en la grilla los valores introducidos
        public void AgregaValor()
        {
            double Primervalor;
            double Segundovalor;
            int FilaDuplicada;
            double ade1 = SinIcetotal - SinIcetotal * TipoDouble(Porcentaje.Text) / 100;
            // This is the amount still to cover after vales. Only card and QR entries are checked
            // against it, so cash may exceed the total and produce change. Example: a net of
            // 120.00 with a 50.00 vale leaves 70.00, so a card entry of 80.00 is refused.
            double faltaacancelar = TipoDouble(Total_Neto.Text) - SumaValesGrid();
            // In dollar mode only cash (_ButtonVariable 1) is accepted. Other buttons fall through
            // to the totals refresh without adding a row.
            if (_Moneda)
            {
                if (_ButtonVariable == 1)
                {
                    // The lookup matches the literal "EFECTIVO", but the row is written with
                    // ButtonEfectivo.Text, so a later entry overwrites this row only when the two
                    // texts agree.
                    FilaDuplicada = ExisteDuplicado(grid1, 1, 2, "EFECTIVO", "DOLARES");
                    // A mix refused by this check writes no row.
                    if (!validarVentaMixtaTerceros("EFECTIVO")) return;
                    // A repeated cash entry replaces the existing amount rather than adding to it.
                    if (FilaDuplicada != 0)
                    {
                        grid1.Cell(FilaDuplicada, 1).Text = ButtonEfectivo.Text;
                        grid1.Cell(FilaDuplicada, 2).Text = "DOLARES";
                        Segundovalor = TipoDouble(numero_3.Text);
                        grid1.Cell(FilaDuplicada, 3).Text = Segundovalor.ToString("##,##0.00");
                        // Column 3 keeps dollars and column 4 the bolivianos equivalent at
                        // CotizacionDolar. For example, 10.00 dollars at a rate of 7.00 gives
                        // 70.00 in column 4, which is the value numero_5 sums.
                        Primervalor = TipoDouble(numero_3.Text) * CotizacionDolar;
                        grid1.Cell(FilaDuplicada, 4).Text = Primervalor.ToString("##,##0.00");
                        grid1.Range(FilaDuplicada, 1, FilaDuplicada, 2).SelectCells();
                    }
                    else
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 1).Text = ButtonEfectivo.Text;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "DOLARES";
                        Segundovalor = TipoDouble(numero_3.Text);
                        grid1.Cell(grid1.Rows - 1, 3).Text = Segundovalor.ToString("##,##0.00");
                        Primervalor = TipoDouble(numero_3.Text) * this.CotizacionDolar;

                        grid1.Cell(grid1.Rows - 1, 4).Text = Primervalor.ToString("##,##0.00");
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    }
                }
            }
            else
            {
                if (_ButtonVariable == 1)
                {
                    // Bolivianos cash uses its own row, separate from the dollar cash row, with
                    // the same amount in columns 3 and 4.
                    FilaDuplicada = ExisteDuplicado(grid1, 1, 2, "EFECTIVO", "BOLIVIANOS");
                    if (!validarVentaMixtaTerceros("EFECTIVO")) return;
                    if (FilaDuplicada != 0)
                    {
                        grid1.Cell(FilaDuplicada, 1).Text = ButtonEfectivo.Text;
                        grid1.Cell(FilaDuplicada, 2).Text = "BOLIVIANOS";
                        Segundovalor = TipoDouble(numero_2.Text);
                        grid1.Cell(FilaDuplicada, 3).Text = Segundovalor.ToString("##,##0.00");
                        grid1.Cell(FilaDuplicada, 4).Text = Segundovalor.ToString("##,##0.00");
                        grid1.Range(FilaDuplicada, 1, FilaDuplicada, 2).SelectCells();
                    }
                    else
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 1).Text = ButtonEfectivo.Text;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "BOLIVIANOS";
                        Segundovalor = TipoDouble(numero_2.Text);
                        grid1.Cell(grid1.Rows - 1, 3).Text = Segundovalor.ToString("##,##0.00");
                        grid1.Cell(grid1.Rows - 1, 4).Text = Segundovalor.ToString("##,##0.00");
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    }
                }
                else
                {
                    // Card (2) and QR (3) are accepted only when the amount does not exceed
                    // faltaacancelar. Any other button, or a larger amount, shows the warning
                    // below and adds nothing.
                    if ((_ButtonVariable == 2) & (TipoDouble(numero_2.Text) <= faltaacancelar))
                    {
                        if (!validarVentaMixtaTerceros("TARJETA")) return;
                        // The new amount is added to TotalTarjeta, replacing a duplicate row's old
                        // amount. Card and QR share this one total.
                        TotalTarjeta += TipoDouble(numero_2.Text);
                        FilaDuplicada = ExisteDuplicado(grid1, 1, 2, "TARJETA", "BOLIVIANOS");
                        if (FilaDuplicada != 0)
                        {
                            // Example: replacing an existing card row of 50.00 with 80.00 changes
                            // TotalTarjeta by +80 and then −50, a net +30.
                            TotalTarjeta -= TipoDouble(grid1.Cell(FilaDuplicada, 3).Text);
                            grid1.Cell(FilaDuplicada, 1).Text = ButtonTarjeta.Text;
                            grid1.Cell(FilaDuplicada, 2).Text = "BOLIVIANOS";
                            Segundovalor = TipoDouble(numero_2.Text);
                            grid1.Cell(FilaDuplicada, 3).Text = Segundovalor.ToString("##,##0.00");
                            grid1.Cell(FilaDuplicada, 4).Text = Segundovalor.ToString("##,##0.00");
                            grid1.Range(FilaDuplicada, 1, FilaDuplicada, 2).SelectCells();
                        }
                        else
                        {
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 1).Text = ButtonTarjeta.Text;
                            grid1.Cell(grid1.Rows - 1, 2).Text = "BOLIVIANOS";
                            Segundovalor = TipoDouble(numero_2.Text);
                            grid1.Cell(grid1.Rows - 1, 3).Text = Segundovalor.ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 4).Text = Segundovalor.ToString("##,##0.00");
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                        }
                    }
                    else if ((_ButtonVariable == 3) & (TipoDouble(numero_2.Text) <= faltaacancelar))
                    {
                        // QR follows the card path but always writes the literal "PAGO-QR" as its
                        // type.
                        if (!validarVentaMixtaTerceros("PAGO-QR")) return;
                        TotalTarjeta += TipoDouble(numero_2.Text);
                        FilaDuplicada = ExisteDuplicado(grid1, 1, 2, "PAGO-QR", "BOLIVIANOS");
                        if (FilaDuplicada != 0)
                        {
                            TotalTarjeta -= TipoDouble(grid1.Cell(FilaDuplicada, 3).Text);
                            grid1.Cell(FilaDuplicada, 1).Text = "PAGO-QR";
                            grid1.Cell(FilaDuplicada, 2).Text = "BOLIVIANOS";
                            Segundovalor = TipoDouble(numero_2.Text);
                            grid1.Cell(FilaDuplicada, 3).Text = Segundovalor.ToString("##,##0.00");
                            grid1.Cell(FilaDuplicada, 4).Text = Segundovalor.ToString("##,##0.00");
                            grid1.Range(FilaDuplicada, 1, FilaDuplicada, 2).SelectCells();
                        }
                        else
                        {
                            grid1.Rows = grid1.Rows + 1;
                            grid1.Cell(grid1.Rows - 1, 1).Text = "PAGO-QR";
                            grid1.Cell(grid1.Rows - 1, 2).Text = "BOLIVIANOS";
                            Segundovalor = TipoDouble(numero_2.Text);
                            grid1.Cell(grid1.Rows - 1, 3).Text = Segundovalor.ToString("##,##0.00");
                            grid1.Cell(grid1.Rows - 1, 4).Text = Segundovalor.ToString("##,##0.00");
                            grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                        }
                    }
                    else
                    {
                        MessageBox.Show("EL VALOR INTRODUCIDO EXCEDE EL TOTAL DEL PRECIO DEL PRODUCTO \n O EL CLIENTE NO TIENE SALDO SUFICIENTE", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            // Every branch reaches this point except the early returns from
            // validarVentaMixtaTerceros. A refused mix therefore leaves the totals, the entry box
            // and buttonCuentasPorCobrar untouched.
            numero_5.Text = SumaTabla(grid1, 4).ToString("##,##0.00");
            CambioCajero();
            Descontar();
            // Clears the entry box so the next amount starts empty.
            if (senderaux != null) ((TextBox)senderaux).Text = "";
            buttonCuentasPorCobrar.Enabled = true;
        }
        private bool validarVentaMixtaTerceros(string tipocobro)
        {
            // Only third-party invoicing that covers more than one company forbids mixing payment
            // types. False means the payment of this type is refused.
            if (_FactTercero && facturaNumerodeEmpresas() > 1)
            {
                // VerificaCobroDuplicado returns the first row whose type differs from tipocobro,
                // so any other row, including a vale row, blocks the new type. For example, a grid
                // holding only EFECTIVO allows more cash but refuses TARJETA.
                if (VerificaCobroDuplicado(grid1, 1, 2, tipocobro) > 0)
                {
                    MessageBox.Show("NO PUEDE REALIZAR COBROS MIXTOS, EN FACTURACION PARA TERCEROS", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Rebuilds the string one character at a time, skipping commas, so "1,234.50" becomes
        /// "1234.50" and an empty string yields "".
        /// </summary>
        private string QuitarComas(string num)
        {
            string rpta = "";
            for (int i = 1; i <= num.Length; i++)
            {
                if (num.Substring(i - 1, 1) != ",")
                {
                    rpta += num.Substring(i - 1, 1);
                }
            }
            return rpta;
        }
        /// <summary>
        /// Change is the paid total in numero_5 minus the field total. A shortfall shows an empty
        /// box while _Cambio keeps the negative value.
        /// </summary>
        public void CambioCajero()
        {
            _Cambio = TipoDouble(numero_5.Text) - total;
            if (_Cambio >= 0)
            {
                txtCambio.Text = _Cambio.ToString("##,##0.00");
            }
            else
            {
                txtCambio.Text = "";
            }
        }
        /// <summary>
        /// Adds the parsed text of one column over rows 1 to Rows−1, so the header row is never
        /// counted and a grid with no payment rows returns 0.
        /// </summary>
        public double SumaTabla(Grid grilla, int columna)
        {
            double totalcelda = 0;
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                totalcelda += TipoDouble(grilla.Cell(i, columna).Text);
            }
            return totalcelda;
        }
        /// <summary>
        /// Returns the first row whose two columns equal both strings, or 0 when none does. 0 can
        /// mean "not found" because row 0 is never checked.
        /// </summary>
        private int ExisteDuplicado(Grid grilla, int columna1, int columna2, string cadena1, string cadena2)
        {
            int resultado = 0;
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                if (grilla.Cell(i, columna1).Text == cadena1 & grilla.Cell(i, columna2).Text == cadena2)
                {
                    resultado = i;
                    break;
                }
            }
            return resultado;
        }
        /// <summary>
        /// Returns the index of the first row whose column differs from cadena1, or 0 when every
        /// row matches or there are no payment rows.
        /// </summary>
        private int VerificaCobroDuplicado(Grid grilla, int columna1, int columna2, string cadena1)
        {
            int resultado = 0;
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                if (grilla.Cell(i, columna1).Text != cadena1)
                {
                    resultado = i;
                    break;
                }
            }
            return resultado;
        }
        /// <summary>
        /// Returns true when any row is accounts receivable or QR.
        /// </summary>
        private bool VerificaCobroMixtoEfectivo()
        {
            bool resp = false;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "CUENTAS POR COBRAR" || grid1.Cell(i, 1).Text=="PAGO-QR")
                {
                    resp = true;
                }
            }
            return resp;
        }
        /// <summary>
        /// Removes payment row i and undoes its effect on the running totals before the grid is
        /// summed again.
        /// </summary>
        private void EliminaTipoPago(int i)
        {
            if (grid1.Cell(i, 1).Text == "TARJETA" || grid1.Cell(i, 1).Text=="PAGO-QR")
            {
                // Subtracts column 3 because that is the amount AgregaValor added to TotalTarjeta.
                TotalTarjeta -= TipoDouble(grid1.Cell(i, 3).Text);
            }
            if (grid1.Cell(i, 1).Text.Substring(0, 4) == "VALE")
            {
                // Vale rows lower ValesQR.ValorValeQR by their amount.
                ValesQR.ValorValeQR -= grid1.Cell(i, 3).SingleValue;
            }
            for (int j = 1; j <= grid1.Rows - 1; j++)
            {
                // This scan runs before the deletion, so the row being removed also counts as an
                // accounts-receivable row.
                if (grid1.Cell(j, 1).Text == "CUENTAS POR COBRAR")
                {
                    HabilitaCajas();
                    cmbNIT.Visible = true;
                    break;
                }
            }
            // DeleteByRow removes the current selection rather than row i, so the caller must have
            // row i selected. Vale rows are not deleted here.
            if (grid1.Cell(i, 1).Text.Substring(0,4)!="VALE")
            {
                grid1.Selection.DeleteByRow();
            }
            // After the deletion, the active row becomes the selected row for the next action.
            i = int.Parse(grid1.ActiveCell.Row.ToString());
            grid1.Range(i, 1, i, 2).SelectCells();
            numero_5.Text = SumaTabla(grid1, 4).ToString("##,##0.00");
            CambioCajero();
            Descontar();
            buttonCuentasPorCobrar.Enabled = true;
            // The button state is worked out again from the rows left after the deletion.
            HabilitaDeshabilitaDescuentos();
            DeshabilitaPagoVale();
        }
        /// <summary>
        /// Clears the discount and sets the percentage to 0.00, so the following Descontar
        /// recomputes Total_Neto as SinIcetotal plus Ice.
        /// </summary>
        private void EliminarDescuento()
        {
            NombreDescuento = "";
            label12.Text = "Porcentaje (%)";
            Porcentaje.Text = "0.00";
            Descuentos.Tipo = false;
            Descontar();
        }
        /// <summary>
        /// Works in two modes. When Descuentos.Tipo is set, Total_Neto is left as it is and only
        /// the change is computed; otherwise the percentage discount is applied to the pre-ICE
        /// total and Ice is added back afterwards.
        /// </summary>
        public void Descontar()
        {
            if (Descuentos.Tipo)
            {
                _Cambio = TipoDouble(numero_5.Text) - Funciones.TipoDouble(Total_Neto.Text);
                if (_Cambio >= 0)
                {
                    Cambio_Descuento.Text = _Cambio.ToString("##,##0.00");
                }
                else
                {
                    Cambio_Descuento.Text = "0.00";
                }
            }
            else
            {
                // Example: SinIcetotal 100.00 at 12.5 % gives d = 12.50; with Ice 3.00 the net is
                // 100.00 − 12.50 + 3.00 = 90.50. Both roundings use two decimals, with halves
                // rounded away from zero.
                double d = Math.Round(SinIcetotal * TipoDouble(Porcentaje.Text) / 100, 2, MidpointRounding.AwayFromZero);
                double neto = SinIcetotal - d;
                neto = Math.Round(neto + Ice, 2, MidpointRounding.AwayFromZero);
                Total_Neto.Text = neto.ToString("##,##0.00");
                // Total_Netooo keeps the numeric net alongside the formatted text.
                Total_Netooo = neto;
                // Change is taken from the reformatted Total_Neto text, and a shortfall shows 0.00
                // rather than a negative amount.
                neto = TipoDouble(numero_5.Text) - TipoDouble(Total_Neto.Text);
                if (neto >= 0)
                    Cambio_Descuento.Text = neto.ToString("##,##0.00");
                else
                    Cambio_Descuento.Text = "0.00";
            }
        }
        /// <summary>
        /// Builds one table row per vale row in grid1, holding the vale code from column 6, the
        /// label "VALE" and the bolivianos text from column 4. With no vale rows, it returns an
        /// empty table with the columns defined.
        /// </summary>
        private DataTable CrearDetalleVale(Grid flex)
        {
            string COD;
            DataTable table = new DataTable();
            table.Columns.Add("NUMERO");
            table.Columns.Add("DESCRIPCION");
            table.Columns.Add("MONTO");

            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                COD = grid1.Cell(i, 1).Text;
                if (COD.Substring(0, 4) == "VALE")
                {
                    DataRow _row = table.NewRow();
                    _row["NUMERO"] = grid1.Cell(i, 6).Text;
                    _row["DESCRIPCION"] = "VALE";
                    _row["MONTO"] = grid1.Cell(i, 4).Text;
                    table.Rows.Add(_row);
                }

            }
            return table;
        }
        /// <summary>
        /// Records a sale paid by vales. It builds the invoice header, product detail and
        /// supply-usage tables, inserts them, marks each vale as used, prints the vale slip and may
        /// start a background task.
        /// </summary>
        private void ImprimeValeMonto()
        {
            bool resp = false;
            // The table is built before the insert, so the slip reflects the vale rows as they are
            // now.
            DataTable dtvalesmonto = CrearDetalleVale(grid1);
            DataTable dtNombre = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
            PaqueteVales = resp;
            string puntodeventa = "";
            string nrocajero = "0";
            DataTable dtdatoscajero = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
            // Without a cashier row, the point of sale stays "" and the cashier number stays "0".
            if (dtdatoscajero.Rows.Count > 0)
            {
                puntodeventa = dtdatoscajero.Rows[0][0].ToString();
                nrocajero = dtdatoscajero.Rows[0][1].ToString();
            }
            DataTable dtCotizacion = _InicioFacturacionControlador.ObtieneUltimaCotizacionDolar();
            // Column 2 of the first row holds the dollar rate used below to express the vale total
            // in dollars.
            double cotizaciondolar = TipoDouble(dtCotizacion.Rows[0][2].ToString());

            DataTable dtfactura = _TransferenciaControlador.FACTURDataTable();
            DataRow dr = dtfactura.NewRow();
            dr["NUM_AUTORIZACION"] = "0";
            dr["FACTURA"] = 0;
            dr["COMANDA"] = 0;
            dr["FECHA"] = _FechaHoraServidor;
            dr["COD_SUCURSAL"] = _CodSuc;
            // Client, reference and vale code come from grid1 row 1, so the first payment row is
            // expected to be a vale.
            dr["COD_CLIENTE"] = grid1.Cell(1, 7).Text;
            dr["COD_CONTROL"] = "";
            dr["ANOTADO"] = (decimal)TipoDouble(txtTotal.Text);
            dr["DESCUENTO"] = 0;
            dr["COBRADO"] = (decimal)TipoDouble(txtTotal.Text);
            dr["NOMBRE"] = txtRazonSocial.Text;
            if (Facturacion.LocalLLevar) dr["TIPO_CONSUMO"] = "L"; else dr["TIPO_CONSUMO"] = "P";
            dr["VALE"] = true;
            dr["NUM_CANJE"] = 0;
            dr["COD_DESCUENTO"] = "";
            dr["COD_USUARIO"] = Principal.idUsuarioPrincipal;
            dr["NIT"] = "";
            dr["JORNALIZACION"] = 0;
            dr["FECHA_HORA_JORNALIZACION"] = _FechaHoraServidor;
            dr["FECHA_HORA_REGISTRO"] = _FechaHoraServidor;
            dr["ESTADO"] = "";
            dr["JORNALIZADO"] = false;
            dr["COD_REFERENCIA"] = grid1.Cell(1, 5).Text;
            // A blank vale code is stored as 0 rather than parsed.
            dr["COD_VALE"] = grid1.Cell(1, 6).Text == "" ? 0 : Convert.ToDecimal(grid1.Cell(1, 6).Text);
            dr["COD_PUNTO_DE_VENTA"] = puntodeventa;
            dr["NRO_HABILITACION_CAJERO"] = int.Parse(nrocajero);
            dr["MONEDA"] = false;
            dr["CUENTAS_X_COBRAR"] = 0;
            dr["VALES"] = (decimal)ValesQR.ValorValeQR;
            dr["TARJETA"] = 0;
            // Example: vales of 140.00 at a rate of 7.00 give COBRADO_USD 20.00.
            dr["COBRADO_USD"] = (decimal)(ValesQR.ValorValeQR / cotizaciondolar);
            dr["COD_USUARIO_VENTA"] = grid1.Cell(1, 7).Text;
            dr["CAMBIO"] = 0;
            dr["EFECTIVO"] = 0;
            if (Facturacion.varDelivery)
            {
                dr["COD_DELIVERY"] = Facturacion.varCodigo;
                dr["N_DIRECCION"] = Facturacion.varNDireccion;
            }
            else
            {
                dr["COD_DELIVERY"] = "";
                dr["N_DIRECCION"] = 0;
            }
            dtfactura.Rows.Add(dr);
            _CodCliente = grid1.Cell(1, 7).Text;
            DataTable dtfacturdet = _TransferenciaControlador.FACTUR_DETALLEDataTable();
            // ANOTADO and DESCUENTO both take column 5 and COBRADO is 0, so each product line is
            // recorded as fully discounted.
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                int _IDRECETA = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(i, 1).Text);
                DataRow drdet = dtfacturdet.NewRow();
                drdet["ID_RECETA"] = _IDRECETA;
                drdet["COD_PRODUCTO"] = Grilla.Cell(i, 1).Text;
                drdet["CANTIDAD"] = (decimal)TipoDouble(Grilla.Cell(i, 2).Text);
                drdet["ANOTADO"] = (decimal)TipoDouble(Grilla.Cell(i, 5).Text);
                drdet["DESCUENTO"] = (decimal)TipoDouble(Grilla.Cell(i, 5).Text);
                drdet["COBRADO"] = 0;
                drdet["NUM_AUTORIZACION"] = "0";
                drdet["FACTURA"] = 0;
                drdet["COMANDA"] = 0;
                dtfacturdet.Rows.Add(drdet);
            }
            DataTable dtMaterialUSoProduccion = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
            DataTable dtcajero = _MenuVentasControlador.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal,_CodSuc);
            // Adds one usage row per supply needed for each product's quantity, each tagged with
            // production type "V" and the cashier number from dtcajero.
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                DataTable dtnecesario = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(TipoDouble(Grilla.Cell(i, 2).Text), Grilla.Cell(i, 1).Text);
                // j runs from 1, so rows are read at j − 1.
                for (int j = 1; j <= dtnecesario.Rows.Count; j++)
                {
                    DataRow dr1 = dtMaterialUSoProduccion.NewRow();
                    dr1["NRO_HABILITACION_CAJERO"] = int.Parse(dtcajero.Rows[0][0].ToString());
                    dr1["FACTURA"] = 0;
                    dr1["COD_PRODUCTO"] = Grilla.Cell(i, 1).Text;
                    dr1["COD_INSUMO"] = dtnecesario.Rows[j - 1][1].ToString();
                    dr1["CANTIDAD"] = (decimal)TipoDouble(dtnecesario.Rows[j - 1][2].ToString());
                    dr1["COD_TIPO_PRODUCCION"] = "V";
                    dtMaterialUSoProduccion.Rows.Add(dr1);
                }
            }
            DataTable dtdevolucion = null;
            // dtMesa is passed only when nroMesa is not 0; otherwise null is passed.
            if (nroMesa != 0) dtdevolucion = _FacturarControlador.InsertaFacturValeProducto(dtfactura, dtfacturdet, dtMaterialUSoProduccion, EstadisticaPresas(Grilla, "", 0), dtMesa);
            else dtdevolucion = _FacturarControlador.InsertaFacturValeProducto(dtfactura, dtfacturdet, dtMaterialUSoProduccion, EstadisticaPresas(Grilla, "", 0), null);
            // Rows[0] is read only after the Count check below confirms a result row.
            if (dtdevolucion.Rows.Count > 0)
            {
                // Columns 1 and 2 of the returned row hold the order number and the invoice number
                // shown on screen.
                NumComanda = int.Parse(dtdevolucion.Rows[0][1].ToString());
                _FacturaPantalla = int.Parse(dtdevolucion.Rows[0][2].ToString());
                string COD;
                for (int i = 1; i <= grid1.Rows - 1; i++)
                {
                    COD = grid1.Cell(i, 1).Text;
                    if (COD.Substring(0, 4) == "VALE")
                    {
                        // resp keeps only the result of the last vale updated, and that value
                        // alone decides below whether the background task starts.
                        resp = _FacturarControlador.ModificaValesSinFactura(grid1.Cell(i, 5).Text, grid1.Cell(i, 6).Text, grid1.Cell(i, 7).Text, _CodSuc);
                    }
                }
                // The slip is printed whether or not the vale updates succeeded.
                Funciones.Impresionvales(dtvalesmonto, dtNombre.Rows[0][0].ToString(), _FechaHoraServidor,false,txtNombre.Text,Principal.WC_TITULO2);
                if (resp)
                {
                    if (Principal.WL_PAQUETE)
                    {
                        if (Principal.WL_FTP)
                        {
                            // _TareaVales is set before the thread starts, so it is already true
                            // when the worker runs. WL_FTP picks which routine the worker runs.
                            _TareaVales = true;
                            Thread oThread = new Thread(new ThreadStart(cuentasxCobrarSSISFTP));
                            oThread.Start();
                        }
                        else
                        {
                            _TareaVales = true;
                            Thread oThread = new Thread(new ThreadStart(cuentasxCobrarSSIS));
                            oThread.Start();
                        }

                    }
                }
                // Reached only when the insert returned a row; otherwise the method ends without a
                // message and with VentaConcluida unchanged.
                VentaConcluida = true;
                MessageBox.Show("Transacción realizada exitosamente");
            }
        }
        /// <summary>
        /// Any exception leaves fechaSin null, so callers must check for null before using it.
        /// </summary>
        private void ObtenerHORA()
        {
            try
            {
                fechaSin = _ApiSincronizacionServices.ObtenerFechaHoraSin(Principal.ListaRequestDto,Principal.WL_WEBAPI_NEW);
            }
            catch (Exception)
            {
                fechaSin = null;
            }
        }
        /// <summary>
        /// Chooses the tax-service reception call. Gift-card sales always use the vale call.
        /// Otherwise, document sector 14 uses the ICE request (electronic when the modality is 1,
        /// computerized otherwise), and every other sector uses the standard computerized call.
        /// </summary>
        private void EnviaFacSIAT()
        {
            // res is reset first so a failed call leaves null rather than an earlier response.
            res = null;
            int facturabuscar = facturaIceRequestDto.codigoControl != null ? Convert.ToInt32(facturaIceRequestDto.factura.cabecera.numeroFactura) : facturaStandardRequestDto.codigoControl != null ? Convert.ToInt32(facturaStandardRequestDto.factura.cabecera.numeroFactura) : 0;
            SinRespuestaSIAT = false;
            try
            {
                if (!_Giftcard && Principal.WN_TIPDOCSECTOR == 14)
                    if (Principal.WN_CODMODALIDAD == 1)
                        res = _FacturacionServices.RecepcionElectronicaIce<FacturaIceRequestDto, FacturaResponseDto>(facturaIceRequestDto);
                    else
                        res = _FacturacionServices.RecepcionComputarizadaIce<FacturaIceRequestDto, FacturaResponseDto>(facturaIceRequestDto);
                else
                {
                    if (_Giftcard)
                    {
                        res = _FacturacionServices.RecepcionComputarizadaVale
                          <FacturaStandardRequestDto, FacturaResponseDto>(facturaStandardRequestDto);
                    }
                    else
                        res = _FacturacionServices.RecepcionComputarizada<FacturaStandardRequestDto, FacturaResponseDto>(facturaStandardRequestDto);
                }
            }
            catch (Exception ex)
            {
                // The error is only shown, not rethrown, so the caller finds res still null.
                MessageBox.Show(" Error de conexion  Impuestos Nacionales - SIAT \n\n" + ex.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Returns true, after showing the list, when some supply is short. Returns false when the
        /// check is turned off or all supplies suffice.
        /// </summary>
        private bool validaSaldo()
        {
            bool resp = false;
            CadenaInsumosFaltantes = "";
            if (Principal.WL_SALDOINSUMO)
            {
                for (int j = 1; j < Grilla.Rows; j++)
                {
                    // Only rows with an empty column 15 are checked.
                    if (Grilla.Cell(j, 15).Text.Trim() == "")
                    {
                        double cantidadproducto = Funciones.TipoDouble(Grilla.Cell(j, 2).Text);
                        // The quantity sent is the row quantity when column 17 is empty or "U",
                        // and the quantity times column 18 otherwise; for example, 2 with 6 in
                        // column 18 checks 12.
                        if (Grilla.Cell(j, 17).Text.Trim() == "")
                            cantidadproducto = Grilla.Cell(j, 2).SingleValue;
                        else if (Grilla.Cell(j, 17).Text.Trim() == "U")
                            cantidadproducto = Grilla.Cell(j, 2).SingleValue;
                        else
                            cantidadproducto = Grilla.Cell(j, 2).SingleValue * Grilla.Cell(j, 18).SingleValue;
                        string codigoproducto = Grilla.Cell(j, 1).Text;
                        DataTable dt1 = _MenuVentasControlador.ObtieneInsumosNecesarios(cantidadproducto, codigoproducto, Principal.WC_SUC);
                        // An empty result from ObtieneInsumosNecesarios marks the product as
                        // short, and the shortfall details are then fetched.
                        if (dt1.Rows.Count <= 0)
                        {
                            DataTable dtsaldos = _MenuVentasControlador.ObtieneInsumosFaltantes(cantidadproducto, codigoproducto, Principal.WC_SUC);
                            // The string is reset for each short product, so the message lists
                            // only the supplies of the last short product found.
                            CadenaInsumosFaltantes = "";
                            for (int i = 1; i <= dtsaldos.Rows.Count; i++)
                            {
                                decimal saldoactual = Convert.ToDecimal(dtsaldos.Rows[i - 1]["CANTSALDO"].ToString());
                                decimal cantidadbasica = Convert.ToDecimal(dtsaldos.Rows[i - 1]["CANTIDAD"].ToString());
                                CadenaInsumosFaltantes = CadenaInsumosFaltantes + dtsaldos.Rows[i - 1][2].ToString() + "\n Cantidad-Venta: " + cantidadbasica.ToString("##,##0.00") + " -  SaldoActual: " + saldoactual.ToString("##,##0.00") + "\n";
                            }
                        }
                    }
                }
            }
            if (CadenaInsumosFaltantes != "")
            {
                resp = true;
                // WL_EMP_ALRERA only chooses whether the message speaks of products or of
                // supplies.
                if (Principal.WL_EMP_ALRERA) MessageBox.Show("Los siguientes PRODUCTOS no tienen SALDO suficientes para completar el pedido. \n" + "Se desconto los productos en otra terminal\u00A0o\u00A0Sesión." + "\n\n" + CadenaInsumosFaltantes + "\n\n Corriga su cantidad del PRODUCTO, para emitir la Factura.", "Mensaje Control de Saldos", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else MessageBox.Show("Los siguientes INSUMOS no tienen SALDO suficientes para completar el pedido. \n" + "Se desconto los insumos en otra terminal\u00A0o\u00A0Sesión." + "\n\n" + CadenaInsumosFaltantes + "\n\n Corriga su cantidad del INSUMO, para emitir la Factura.", "Mensaje Control de Saldos", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return resp;
        }
        #endregion
    }
}
