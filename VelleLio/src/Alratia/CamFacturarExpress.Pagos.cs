/*
 * Handles the payment side of an express sale form through a payment grid, grid1. Each grid1 row
 * holds a payment type in column 1, a currency in column 2, the amount in that currency in column
 * 3 and its value in bolivianos in column 4, with later columns carrying voucher references.
 * AgregaValor and EliminaTipoPago edit that grid, then recompute the delivered total as the sum of
 * column 4, the cashier's change and the discounted net total, in that order, because each step
 * reads the text the previous one wrote. VerificaPagosMixto disables the third payment button once
 * two kinds of payment are combined. ImprimeValeMonto records and prints a sale paid with
 * vouchers, and the last two methods fetch the tax service clock and send an invoice to SIAT.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using DataAccessLayer;
using FlexCell;
using BusinessLogic.Interfaces.Facturacion_SFE;
using DataAccessLayer.Pocos.Facturacion_SFE;
using static CommonClass.Funciones;

namespace VelleLio.Alratia
{
    public partial class CamFacturarExpress : Form
    {
        /// <summary>
        /// Adds or replaces one payment row from the amount boxes, chosen by _Moneda (dollar mode)
        /// and _ButtonVariable (1 for cash, 2 for card, as the branches below use them). A second
        /// payment of the same type and currency overwrites the existing row instead of adding
        /// another, so entries made here leave at most one row per type and currency pair.
        /// </summary>
        private void AgregaValor()
        {

            // Stops before touching the grid when a non-cash amount is larger than the net total;
            // cash may exceed it because the excess becomes change.
            if (!MontoCobradoValido(grid1))
            {
                MessageBox.Show("El monto Supera al Total de la Factura");
                return;
            }

            double valorEnDolares, valorEnBs;
            int existe_duplicado;

            double totalBruto, totalNeto;
            totalBruto = total - (total * TipoDouble(Porcentaje.Text) / 100);
            // Net amount still payable by other means: the displayed net total minus what vouchers
            // already cover in the grid.
            totalNeto = TipoDouble(Total_Neto.Text) - SumaValesGrid();


            //VALIDACIONES ESPACIALES PARA PAGOS EN MONEDA EXTRANJERA Y VALES

            if (_Moneda)
            {
                // In dollar mode only the cash button records a row; column 3 keeps dollars and
                // column 4 their bolivianos value, e.g. 50.00 USD at a quote of 6.96 gives 348.00.
                if (_ButtonVariable == 1)
                {
                    // ExisteDuplicado returns the first matching row index or 0, and 0 can mean
                    // not found because data rows start at 1.
                    existe_duplicado = ExisteDuplicado(grid1, 1, 2, "EFECTIVO", "DOLARES");

                    if (existe_duplicado != 0)
                    {
                        grid1.Cell(existe_duplicado, 1).Text = ButtonEfectivo.Text;
                        grid1.Cell(existe_duplicado, 2).Text = "DOLARES";
                        valorEnDolares = TipoDouble(txtMontoEntregadoUsd.Text);
                        grid1.Cell(existe_duplicado, 3).Text = valorEnDolares.ToString("##,##0.00");
                        valorEnBs = TipoDouble(txtMontoEntregadoUsd.Text) * CotizacionDolar;
                        grid1.Cell(existe_duplicado, 4).Text = valorEnBs.ToString("##,##0.00");
                        grid1.Range(existe_duplicado, 1, existe_duplicado, 2).SelectCells();
                    }
                    else
                    {
                        // Appends a row by growing Rows; the new row's index is Rows - 1.
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 1).Text = ButtonEfectivo.Text;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "DOLARES";
                        valorEnDolares = TipoDouble(txtMontoEntregadoUsd.Text);
                        grid1.Cell(grid1.Rows - 1, 3).Text = valorEnDolares.ToString("##,##0.00");
                        valorEnBs = TipoDouble(txtMontoEntregadoUsd.Text) * CotizacionDolar;
                        grid1.Cell(grid1.Rows - 1, 4).Text = valorEnBs.ToString("##,##0.00");
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    }
                }
                // Runs after any dollar-mode entry so the payment buttons reflect the combination
                // now in the grid.
                VerificaPagosMixto(grid1);
            }
            else
            {
                // Cash in bolivianos: columns 3 and 4 get the same amount since no conversion
                // applies.
                if (_ButtonVariable == 1 /*(EFECTIVO BOLIVANOS)*/)
                {
                    existe_duplicado = ExisteDuplicado(grid1, 1, 2, "EFECTIVO", "BOLIVIANOS");

                    if (existe_duplicado != 0)
                    {
                        grid1.Cell(existe_duplicado, 1).Text = ButtonEfectivo.Text;
                        grid1.Cell(existe_duplicado, 2).Text = "BOLIVIANOS";
                        valorEnBs = TipoDouble(txtMontoEntregadoBs.Text);
                        grid1.Cell(existe_duplicado, 3).Text = valorEnBs.ToString("##,##0.00");
                        grid1.Cell(existe_duplicado, 4).Text = valorEnBs.ToString("##,##0.00");
                        grid1.Range(existe_duplicado, 1, existe_duplicado, 2).SelectCells();
                    }
                    else
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 1).Text = ButtonEfectivo.Text;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "BOLIVIANOS";
                        valorEnBs = TipoDouble(txtMontoEntregadoBs.Text);
                        grid1.Cell(grid1.Rows - 1, 3).Text = valorEnBs.ToString("##,##0.00");
                        grid1.Cell(grid1.Rows - 1, 4).Text = valorEnBs.ToString("##,##0.00");
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    }
                    VerificaPagosMixto(grid1);
                }
                else if (_ButtonVariable == 2 & TipoDouble(txtMontoEntregadoBs.Text) <= totalNeto)
                {
                    // TotalTarjeta takes the new card amount rather than adding to it, matching
                    // the row overwrite below.
                    TotalTarjeta = TipoDouble(txtMontoEntregadoBs.Text);
                    existe_duplicado = ExisteDuplicado(grid1, 1, 2, "TARJETA", "BOLIVIANOS");
                    if (existe_duplicado != 0)
                    {
                        grid1.Cell(existe_duplicado, 1).Text = ButtonTarjeta.Text;
                        grid1.Cell(existe_duplicado, 2).Text = "BOLIVIANOS";
                        valorEnBs = TipoDouble(txtMontoEntregadoBs.Text);
                        grid1.Cell(existe_duplicado, 3).Text = valorEnBs.ToString("##,##0.00");
                        grid1.Cell(existe_duplicado, 4).Text = valorEnBs.ToString("##,##0.00");
                        grid1.Range(existe_duplicado, 1, existe_duplicado, 2).SelectCells();
                    }
                    else
                    {
                        grid1.Rows = grid1.Rows + 1;
                        grid1.Cell(grid1.Rows - 1, 1).Text = ButtonTarjeta.Text;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "BOLIVIANOS";
                        valorEnBs = TipoDouble(txtMontoEntregadoBs.Text);
                        grid1.Cell(grid1.Rows - 1, 3).Text = valorEnBs.ToString("##,##0.00");
                        grid1.Cell(grid1.Rows - 1, 4).Text = valorEnBs.ToString("##,##0.00");
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();
                    }
                    VerificaPagosMixto(grid1);
                }
                else MessageBox.Show("EL VALOR INTRODUCIDO EXCEDE EL TOTAL DEL PRECIO DEL PRODUCTO \n O EL CLIENTE NO TIENE SALDO SUFICIENTE", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // The delivered amount is rebuilt from column 4 of every row, so it stays in
            // bolivianos whatever currency each payment used.
            txtEntregado.Text = SumaTabla(grid1, 4).ToString("##,##0.00");
            // Change must be computed after txtEntregado is updated, and Descontar then recomputes
            // the net total and the change against it.
            CambioCajero();
            Descontar();
            // Clears the amount box that triggered the entry, when one was recorded in senderaux.
            if (senderaux != null)
                ((TextBox)senderaux).Text = "";
        }

        /// <summary>
        /// Copies the string one character at a time, skipping every comma, so "1,234.50" becomes
        /// "1234.50"; an empty string returns empty.
        /// </summary>
        private string QuitarComas(string num)
        {
            string num_aux = "";
            for (int i = 1; i <= num.Length; i++)
            {
                if (num.Substring(i - 1, 1) != ",")
                {
                    num_aux = num_aux + num.Substring(i - 1, 1);
                }
            }
            return num_aux;
        }
        /// <summary>
        /// Change is measured against the gross total in the field total, not the discounted net; a
        /// negative result blanks the box instead of showing a shortfall, e.g. 100.00 delivered on
        /// 85.50 shows 14.50.
        /// </summary>
        public void CambioCajero()
        {   //Es una función para calcular el CAMBIO
            _Cambio = TipoDouble(txtEntregado.Text) - total;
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
        /// Sums the given column over data rows 1 to Rows - 1, skipping header row 0; each cell
        /// goes through TipoDouble, and a grid with no data rows returns 0.
        /// </summary>
        public Double SumaTabla(Grid grilla, int columna)
        {
            double total = 0;
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                total = total + TipoDouble(grilla.Cell(i, columna).Text);
            }
            return total;
        }
        /// <summary>
        /// Linear scan for the first row whose two given cells equal the two strings exactly;
        /// returns 0 when none match.
        /// </summary>
        private int ExisteDuplicado(Grid grilla, int columna1, int columna2, string cadena1, string cadena2)
        {
            int valor = 0;
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                if ((grilla.Cell(i, columna1).Text == cadena1 & grilla.Cell(i, columna2).Text == cadena2))
                {
                    valor = i;
                    break;
                }
            }
            return valor;
        }

        //MODALIDAD DE PAGO//
        private void VerificaPagosMixto(Grid grilla)
        {
            // Each counter tracks one pair of payment kinds in one currency; a row raises the two
            // counters of the pairs it belongs to.
            int efectivo_tarjeta_bolivianos = 0;
            int efectivo_cuentas_bolivianos = 0;
            int tarjeta_cuentas_bolivianos = 0;
            int efectivo_tarjeta_dolares = 0;
            int efectivo_cuentas_dolares = 0;
            int tarjeta_cuentas_dolares = 0;

            for (int i = 1; i <= grilla.Rows - 1; i++)
            {//recorro mi grilla
                if (grilla.Cell(i, 1).Text == "EFECTIVO")
                {//contador de efectivo
                    if (grilla.Cell(i, 2).Text == "BOLIVIANOS")
                    {
                        efectivo_tarjeta_bolivianos++;
                        efectivo_cuentas_bolivianos++;
                    }
                    else
                    {
                        // Any currency text other than BOLIVIANOS counts as dollars.
                        efectivo_tarjeta_dolares++;
                        efectivo_cuentas_dolares++;
                    }
                }
                else if (grilla.Cell(i, 1).Text == "TARJETA")
                {//contador de tarjeta
                    if (grilla.Cell(i, 2).Text == "BOLIVIANOS")
                    {
                        efectivo_tarjeta_bolivianos++;
                        tarjeta_cuentas_bolivianos++;
                    }
                    else
                    {
                        efectivo_tarjeta_dolares++;
                        tarjeta_cuentas_dolares++;
                    }
                }
                else if (grilla.Cell(i, 1).Text == "CUENTAS POR COBRAR")
                {//contador de cuentas por cobrar
                    if (grilla.Cell(i, 2).Text == "BOLIVIANOS")
                    {
                        efectivo_cuentas_bolivianos++;
                        tarjeta_cuentas_bolivianos++;
                    }
                    else
                    {
                        efectivo_cuentas_dolares++;
                        tarjeta_cuentas_dolares++;
                    }
                }
            }
            // Exactly two rows in a pair means both kinds of that pair are present, so the third
            // button is disabled, e.g. one cash row and one card row in bolivianos disable
            // accounts receivable. Only the first matching pair in this order disables a button,
            // and nothing here re-enables one.
            if (efectivo_tarjeta_bolivianos == 2 || efectivo_tarjeta_dolares == 2) buttonCuentasPorCobrar.Enabled = false;
            else if (tarjeta_cuentas_bolivianos == 2 || tarjeta_cuentas_dolares == 2) ButtonEfectivo.Enabled = false;
            else if (efectivo_cuentas_bolivianos == 2 || efectivo_cuentas_dolares == 2) ButtonTarjeta.Enabled = false;
        }

        private bool MontoCobradoValido(Grid grilla)
        {
            bool valido = true;
            double m_t;
            // The amount checked is the typed bolivianos amount, or the net total when the box is
            // blank or zero, so an empty entry counts as paying the full net.
            m_t = Convert.ToDouble((txtMontoEntregadoBs.Text.Trim() == "") ? Total_Neto.Text : (Convert.ToDouble(txtMontoEntregadoBs.Text.Trim()) == 0) ? Total_Neto.Text : txtMontoEntregadoBs.Text.Trim());
            // Only non-cash entries are held to the net total: with a net of 120.00, 150.00 by
            // card fails while 150.00 in cash passes.
            if (m_t > TipoDouble(Total_Neto.Text) && _ButtonVariable != 1) valido = false;
            return valido;
        }
        /// <summary>
        /// Removes a payment row and undoes its side effects before deleting it: a card row lowers
        /// TotalTarjeta, and a row whose type starts with VALE lowers Vales.ValorVale by its column
        /// 3 amount.
        /// </summary>
        private void EliminaTipoPago(int i)
        {
            if (grid1.Cell(i, 1).Text == "TARJETA")
            {
                TotalTarjeta = TotalTarjeta - TipoDouble(grid1.Cell(i, 3).Text);
            }
            if (grid1.Cell(i, 1).Text.StartsWith("VALE", StringComparison.Ordinal))
            {
                Vales.ValorVale -= grid1.Cell(i, 3).SingleValue;
            }
            //SI SE ELIMINA EL VALE DESAPARECE EL LBL DE SALDO//
            if (Vales.ValorVale == 0)
            {
                // Once no voucher value remains, the balance labels on the form held in
                // CamFacturacionExpress.frmCamFacturacionExpress are hidden; this check runs on
                // every removal, not only for voucher rows.
                CamFacturacionExpress.frmCamFacturacionExpress.Saldo.Visible = false;
                //PARA DIVISAS
                CamFacturacionExpress.frmCamFacturacionExpress.label3.Visible = false;
            }
            // If any accounts receivable row is still in the grid, HabilitaCajas is called once
            // and the scan stops.
            for (i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "CUENTAS POR COBRAR")
                {
                    HabilitaCajas();
                    break;
                }
            }
            // Deletes the rows in the current selection, then reselects columns 1 to 2 of the
            // active row and rebuilds the delivered total, change and net total in the same order
            // as AgregaValor.
            grid1.Selection.DeleteByRow();
            i = int.Parse(grid1.ActiveCell.Row.ToString());
            grid1.Range(i, 1, i, 2).SelectCells();
            txtEntregado.Text = SumaTabla(grid1, 4).ToString("##,##0.00");
            CambioCajero();
            Descontar();
            // The accounts receivable button is re-enabled after every removal, then the discount
            // controls are updated by HabilitaDeshabilitaDescuentos.
            buttonCuentasPorCobrar.Enabled = true;
            HabilitaDeshabilitaDescuentos();
        }

        /// <summary>
        /// Clears the applied discount by setting the percentage back to 0.00 and Descuentos.Tipo
        /// to false, so the Descontar call that follows takes its recompute branch and sets the net
        /// total back to total.
        /// </summary>
        private void EliminarDescuento()
        {
            NombreDescuento = "";
            label12.Text = "Porcentaje (%)";
            Porcentaje.Text = "0.00";
            Funciones.Descuentos.Tipo = false;
            Descontar();
        }
        //DESCUENTOS//
        public void Descontar()
        {
            // When Descuentos.Tipo is set, Total_Neto is left as it stands and only the change
            // against it is refreshed.
            if (Funciones.Descuentos.Tipo)
            {
                _Cambio = TipoDouble(txtEntregado.Text) - Funciones.TipoDouble(Total_Neto.Text);
                if (_Cambio >= 0)
                {
                    Cambio_Descuento.Text = _Cambio.ToString("##,##0.00");
                }
                else
                {
                    Cambio_Descuento.Text = "";
                }
            }
            else
            {
                // Otherwise the net total is derived from the percentage, e.g. total 200.00 with
                // 10 gives 180.00, stored both in the box and in Total_Netooo; the change is then
                // delivered minus that net, blank when negative.
                double valor_descuento = total - (total * TipoDouble(Porcentaje.Text) / 100);
                Total_Neto.Text = valor_descuento.ToString("##,##0.00");
                Total_Netooo = valor_descuento;
                valor_descuento = TipoDouble(txtEntregado.Text) - TipoDouble(Total_Neto.Text);
                if (valor_descuento >= 0) Cambio_Descuento.Text = valor_descuento.ToString("##,##0.00"); else Cambio_Descuento.Text = "";
            }
            return;
        }
        //VALES//
        private DataTable CrearDetalleVale(Grid flex)
        {
            // Builds a NUMERO, DESCRIPCION, MONTO table with one row per grid1 row whose type
            // starts with VALE, taking the voucher code from column 6 and the bolivianos amount
            // from column 4.
            string producto;
            //Definicion de la estructura del dt//
            DataTable dt = new DataTable();
            dt.Columns.Add("NUMERO");
            dt.Columns.Add("DESCRIPCION");
            dt.Columns.Add("MONTO");
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                producto = grid1.Cell(i, 1).Text;

                if (producto.StartsWith("VALE", StringComparison.Ordinal))
                {
                    //Definicion de la estructura//
                    DataRow row = dt.NewRow();
                    row["NUMERO"] = grid1.Cell(i, 6).Text;
                    row["DESCRIPCION"] = "VALE";
                    row["MONTO"] = grid1.Cell(i, 4).Text;
                    dt.Rows.Add(row);
                }
            }
            return dt;
        }

        /// <summary>
        /// Records a sale paid with vouchers and prints the voucher slip. It builds one FACTUR
        /// header, detail rows from the product grid Grilla and material usage rows, and sends them
        /// in one InsertaFacturValeProducto call. Only when that call returns rows does it update
        /// the vouchers, print, optionally start a background transfer and mark the sale done.
        /// </summary>
        private void ImprimeValeMonto()
        {
            bool Paquete_Vales = false;
            DataTable dt_vale_total = CrearDetalleVale(grid1);
            DataTable cajero = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
            // PaqueteVales takes the local flag's initial false value here.
            PaqueteVales = Paquete_Vales;
            string pCodPuntoDeVenta = "";
            string pNroHabilitacionCajero = "0";
            DataTable cajeros_ = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
            // Point of sale code and cashier enablement number come from the first row of the
            // cashier query; with no rows they stay empty and "0".
            if (cajeros_.Rows.Count > 0)
            {
                pCodPuntoDeVenta = cajeros_.Rows[0][0].ToString();
                pNroHabilitacionCajero = cajeros_.Rows[0][1].ToString();
            }
            DataTable cotizacion = _InicioFacturacionControlador.ObtieneUltimaCotizacionDolar();
            // This local quote shadows the form-level CotizacionDolar and reads column 2 of the
            // first row, so the quote query must return at least one row.
            double CotizacionDolar = TipoDouble(cotizacion.Rows[0][2].ToString());

            DataTable FACTURDataTable = _TransferenciaControlador.FACTURDataTable();

            DataRow FACTURRow = FACTURDataTable.NewRow();
            // Invoice, order and authorization numbers are written as zero here; the numbers
            // actually assigned come back in kitchs.
            FACTURRow["NUM_AUTORIZACION"] = "0";
            FACTURRow["FACTURA"] = 0;
            FACTURRow["COMANDA"] = 0;
            FACTURRow["FECHA"] = _FechaHoraServidor;
            FACTURRow["COD_SUCURSAL"] = _CodSuc;
            // Customer, reference and voucher code are all taken from the first payment row,
            // columns 7, 5 and 6.
            FACTURRow["COD_CLIENTE"] = grid1.Cell(1, 7).Text;
            FACTURRow["COD_CONTROL"] = "";
            FACTURRow["ANOTADO"] = (decimal)TipoDouble(txtTotal.Text);
            FACTURRow["DESCUENTO"] = 0;
            FACTURRow["COBRADO"] = (decimal)TipoDouble(txtTotal.Text);
            FACTURRow["NOMBRE"] = txtRazonSocial.Text;
            if (CamFacturacionExpress.LocalLLevar) FACTURRow["TIPO_CONSUMO"] = "L";
            else FACTURRow["TIPO_CONSUMO"] = "P";
            FACTURRow["VALE"] = true;
            FACTURRow["NUM_CANJE"] = 0;
            FACTURRow["COD_DESCUENTO"] = "";
            FACTURRow["COD_USUARIO"] = Principal.idUsuarioPrincipal;
            FACTURRow["NIT"] = "";
            FACTURRow["JORNALIZACION"] = 0;
            FACTURRow["FECHA_HORA_JORNALIZACION"] = _FechaHoraServidor;
            FACTURRow["FECHA_HORA_REGISTRO"] = _FechaHoraServidor;
            FACTURRow["ESTADO"] = "";
            FACTURRow["JORNALIZADO"] = false;
            FACTURRow["COD_REFERENCIA"] = grid1.Cell(1, 5).Text;
            FACTURRow["COD_VALE"] = grid1.Cell(1, 6).Text;
            FACTURRow["COD_PUNTO_DE_VENTA"] = pCodPuntoDeVenta;
            FACTURRow["NRO_HABILITACION_CAJERO"] = int.Parse(pNroHabilitacionCajero);
            FACTURRow["MONEDA"] = false;
            FACTURRow["CUENTAS_X_COBRAR"] = 0;
            FACTURRow["VALES"] = (decimal)Vales.ValorVale;
            FACTURRow["TARJETA"] = 0;
            // Dollar equivalent of the voucher value at the quote just read, e.g. 696.00 at 6.96
            // gives 100.00.
            FACTURRow["COBRADO_USD"] = (decimal)(Vales.ValorVale / CotizacionDolar);
            FACTURRow["COD_USUARIO_VENTA"] = grid1.Cell(1, 7).Text;
            FACTURRow["CAMBIO"] = 0;
            FACTURRow["EFECTIVO"] = 0;
            // Delivery code and address number are filled only for delivery orders; otherwise they
            // are empty and 0.
            if (CamFacturacionExpress.varDelivery)
            {
                FACTURRow["COD_DELIVERY"] = CamFacturacionExpress.varCodigo;
                FACTURRow["N_DIRECCION"] = CamFacturacionExpress.varNDireccion;
            }
            else
            {
                FACTURRow["COD_DELIVERY"] = "";
                FACTURRow["N_DIRECCION"] = 0;
            }
            FACTURDataTable.Rows.Add(FACTURRow);

            _CodCliente = grid1.Cell(1, 7).Text;

            //Detalle de producto -> FACTURA_DETALLE
            DataTable FAC_DET_dt = _TransferenciaControlador.FACTUR_DETALLEDataTable();
            DataTable MPTdt, kitchs;

            // One detail row per product row: code from column 1, quantity from column 2, and
            // column 5 written to both ANOTADO and DESCUENTO, with COBRADO 0.
            for (int fi = 1; fi <= Grilla.Rows - 1; fi++)
            {
                int recetaId = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(fi, 1).Text);
                DataRow FD_row = FAC_DET_dt.NewRow();
                FD_row["ID_RECETA"] = recetaId;
                FD_row["COD_PRODUCTO"] = Grilla.Cell(fi, 1).Text;
                FD_row["CANTIDAD"] = (decimal)TipoDouble(Grilla.Cell(fi, 2).Text);
                FD_row["ANOTADO"] = (decimal)TipoDouble(Grilla.Cell(fi, 5).Text);
                FD_row["DESCUENTO"] = (decimal)TipoDouble(Grilla.Cell(fi, 5).Text);
                FD_row["COBRADO"] = 0;
                FD_row["NUM_AUTORIZACION"] = "0";
                FD_row["FACTURA"] = 0;
                FD_row["COMANDA"] = 0;
                FAC_DET_dt.Rows.Add(FD_row);
            }
            MPTdt = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();//Consulta para materiales de uso
            // The cashier enablement number used for every material row comes from the first row
            // of this query.
            DataTable dtnroHab = _MenuVentasControlador.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal, _CodSuc);
            for (int f2 = 1; f2 <= Grilla.Rows - 1; f2++)
            {//EN FUNCION:D,COD PRODUCTO->DEVUELVE UNA TABLA DE INSUMOS_xRECETA
                // For each product, fetches the supply list needed for its quantity; columns 1, 2
                // and 4 of each returned row give supply code, amount and inventory section, and
                // every row is marked with production type V.
                DataTable dtP = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(TipoDouble(Grilla.Cell(f2, 2).Text), Grilla.Cell(f2, 1).Text);
                for (int f3 = 1; f3 <= dtP.Rows.Count; f3++)
                {
                    DataRow MPTrow = MPTdt.NewRow();
                    MPTrow["NRO_HABILITACION_CAJERO"] = int.Parse(dtnroHab.Rows[0][0].ToString());
                    MPTrow["FACTURA"] = 0;
                    MPTrow["COD_PRODUCTO"] = Grilla.Cell(f2, 1).Text;
                    MPTrow["COD_INSUMO"] = dtP.Rows[f3 - 1][1].ToString();
                    MPTrow["CANTIDAD"] = (decimal)TipoDouble(dtP.Rows[f3 - 1][2].ToString());
                    MPTrow["COD_TIPO_PRODUCCION"] = "V";
                    MPTrow["COD_SECCION_INVENT"] = dtP.Rows[f3 - 1][4].ToString();
                    MPTdt.Rows.Add(MPTrow);
                }
            }


            kitchs = null;
            // dtMesa is passed only when a table number is set; otherwise null.
            if (nroMesa != 0)
                kitchs = _FacturarControlador.InsertaFacturValeProducto(FACTURDataTable, FAC_DET_dt, MPTdt, EstadisticaPresas(Grilla, "", 0), dtMesa);
            else
                kitchs = _FacturarControlador.InsertaFacturValeProducto(FACTURDataTable, FAC_DET_dt, MPTdt, EstadisticaPresas(Grilla, "", 0), null);

            //parte añadida para jerarquia
            if (kitchs.Rows.Count > 0)
            { //Busca en con condicion que la comanda sea mayor a 0, que sea mayor a 0 ya que el valor retornado es el numero de comanda que se asigno, si es 0 no se asigno correctamente
                // Column 1 of the first returned row is the order number and column 2 the
                // on-screen invoice number, both parsed with int.Parse.
                NumComanda = int.Parse(kitchs.Rows[0][1].ToString());
                _FacturaPantalla = int.Parse(kitchs.Rows[0][2].ToString());

                string producto = "";
                // Each voucher row is updated with its columns 5, 6 and 7; Paquete_Vales ends up
                // holding the result of the last voucher row processed.
                for (int i = 1; i <= grid1.Rows - 1; i++)
                {
                    producto = grid1.Cell(i, 1).Text;
                    if (producto.StartsWith("VALE", StringComparison.Ordinal))
                    {
                        Paquete_Vales = _FacturarControlador.ModificaValesSinFactura(grid1.Cell(i, 5).Text, grid1.Cell(i, 6).Text, grid1.Cell(i, 7).Text, _CodSuc);
                    }
                }
                string TITULO2 = ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig).ToString().Trim();
                // Prints the voucher detail with the cashier name from the first row of the
                // earlier name query and the configured second title.
                Impresionvales(dt_vale_total, cajero.Rows[0][0].ToString(), _FechaHoraServidor, false, txtRazonSocial.Text, TITULO2);
                if (Paquete_Vales)
                {
                    string WLPAQUETE = ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim();
                    // Both settings must read exactly the text True; WL_FTP then picks the FTP or
                    // the plain transfer routine, each run on a new thread, with _TareaVales
                    // raised before the start.
                    if (WLPAQUETE == "True")
                    {
                        string WLFTP = ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim();
                        if (WLFTP == "True")
                        {
                            _TareaVales = true;
                            System.Threading.Thread hilo3 = new System.Threading.Thread(new System.Threading.ThreadStart(cuentasxCobrarSSISFTP));
                            hilo3.Start();
                        }
                        else
                        {
                            _TareaVales = true;
                            System.Threading.Thread hilo2 = new System.Threading.Thread(new System.Threading.ThreadStart(cuentasxCobrarSSIS));
                            hilo2.Start();
                        }
                    }
                }
                // VentaConcluida is set only on this successful path; when kitchs has no rows the
                // method ends without a message.
                VentaConcluida = true;
                MessageBox.Show("Transacción realizada exitosamente");
            }
        }

        /// <summary>
        /// Asks the sync service for the tax service date and time; any exception leaves fechaSin
        /// null, so callers must treat null as no server time.
        /// </summary>
        private void ObtenerHORA()
        {
            try
            {
                fechaSin = _ApiSincronizacionServices.ObtenerFechaHoraSin(Principal.ListaRequestDto, Principal.WL_WEBAPI_NEW);
            }
            catch (Exception)
            {
                fechaSin = null;
            }
        }

        private void EnviaFacSIAT()
        {
            res = null;
            // The invoice number comes from whichever request has a control code, the ICE one
            // first: the ICE header number, else the standard header number, else 0 when neither
            // has a code.
            int factura = (facturaIceRequestDto.codigoControl == null) ? ((facturaStandardRequestDto.codigoControl == null) ? 0 : Convert.ToInt32(facturaStandardRequestDto.factura.cabecera.numeroFactura)) : Convert.ToInt32(((FacturaIceCabeceraDto)facturaIceRequestDto.factura.cabecera).numeroFactura);
            // SinRespuestaSIAT is cleared before sending; nothing in this method sets it back to
            // true.
            SinRespuestaSIAT = false;
            // Sector document type 14 goes through the ICE endpoints, electronic for modality 1
            // and computerized otherwise; every other sector uses the standard computerized
            // reception.
            try
            {
                //--logicas para ICE, Factura computarizada - Documentos Ajuste
                if (Principal.WN_TIPDOCSECTOR == 14)
                    if (Principal.WN_CODMODALIDAD == 1)
                        res = _FacturacionServices.RecepcionElectronicaIce<FacturaIceRequestDto, FacturaResponseDto>(facturaIceRequestDto);
                    else // EN LINEa
                        res = _FacturacionServices.RecepcionComputarizadaIce<FacturaIceRequestDto, FacturaResponseDto>(facturaIceRequestDto);
                else
                    res = _FacturacionServices.RecepcionComputarizada<FacturaStandardRequestDto, FacturaResponseDto>(facturaStandardRequestDto);

            }
            catch (Exception ex)
            {
                // Any failure in the sending call shows the exception message and returns with res
                // still null, so callers can detect a failed submission by a null res.
                MessageBox.Show(" Verifique que la factura este en Impuestos Nacionales - SIAT \n\n" + ex.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }


    }
}
