/*
 * Handles the payment side of billing a restaurant table on this form. It loads the table's
 * pending lines into a FlexCell grid and resets or enables the payment inputs for the method held
 * in _TipoMetodoPagoId. It then checks the typed amounts against total minus discount and, when
 * they pass, fills in the delivered, change and net boxes. It also assigns the next invoice number
 * from the current dosage row, warns about dosages that are close to expiring, looks up the
 * customer by NIT and sends the built invoice request to the SIAT reception service. The text
 * boxes, moneda, cotizacionDolar and _TipoMetodoPagoId are shared state, so _TipoMetodoPagoId must
 * be set before HabilitarObjetos or validarDatos runs.
 */
using System;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using FlexCell;
using System.Xml.Serialization;
using Newtonsoft.Json;
using BusinessLogic.Interfaces;
using BusinessLogic.Interfaces.Facturacion_SFE;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace VelleLio.Alratia
{
    public partial class CamFrmFacturarMesa : Form
    {

        /// <summary>
        /// Rebuilds the grid from dtMesaDetalle, appending one row per data row after the clear;
        /// row 0 stays the header, which is why sumaColumna and existeDuplicado start at row 1.
        /// </summary>
        private void llenarGridDetalle()
        {
            limpiarGridDetalle();

            // Painting stays off during the bulk fill so the grid does not redraw after every cell
            // change; it is turned back on, and the grid refreshed, after the loop.
            gridDetalle.AutoRedraw = false;

            for (int i = 0; i < dtMesaDetalle.Rows.Count; i++)
            {
                // Growing Rows by one makes Rows - 1 the index of the new blank row, which every
                // Cell call below writes to.
                gridDetalle.Rows = gridDetalle.Rows + 1; // Adiciona 1 fila en blanco

                gridDetalle.Cell(gridDetalle.Rows - 1, 1).Text = Convert.ToString(dtMesaDetalle.Rows[i]["CODIGO"]);  //codigo
                gridDetalle.Cell(gridDetalle.Rows - 1, 3).WrapText = true;
                gridDetalle.Cell(gridDetalle.Rows - 1, 2).Text = Convert.ToString(dtMesaDetalle.Rows[i]["CANTIDAD"]); //cantidad
                gridDetalle.Cell(gridDetalle.Rows - 1, 3).Text = Convert.ToString(dtMesaDetalle.Rows[i]["ARTICULO"]);   //articuo
                // ARTICULO is written to both column 3 and column 10.
                gridDetalle.Cell(gridDetalle.Rows - 1, 10).Text = Convert.ToString(dtMesaDetalle.Rows[i]["ARTICULO"]);  //descripcion
                gridDetalle.Cell(gridDetalle.Rows - 1, 4).Text = Convert.ToDouble(dtMesaDetalle.Rows[i]["PRECIOUNIT"]).ToString("##,##0.00"); //precio unitario
                gridDetalle.Cell(gridDetalle.Rows - 1, 5).Text = Convert.ToString(dtMesaDetalle.Rows[i]["PRECIO"]);      //precio
                gridDetalle.Cell(gridDetalle.Rows - 1, 13).Text = _NitEmpresa;    //nit empresa
                gridDetalle.Cell(gridDetalle.Rows - 1, 14).Text = Convert.ToString(dtMesaDetalle.Rows[i]["MESA"]);   //nro mesa
                gridDetalle.Cell(gridDetalle.Rows - 1, 15).Text = Convert.ToString(dtMesaDetalle.Rows[i]["COMANDA"]);   //nro comanda
                gridDetalle.Cell(gridDetalle.Rows - 1, 16).Text = Convert.ToString(dtMesaDetalle.Rows[i]["FACTURA"]);   //nro factura
                gridDetalle.Cell(gridDetalle.Rows - 1, 17).Text = Convert.ToString(dtMesaDetalle.Rows[i]["CUENTA"]);   //codigo cuenta

                // Column 3 wraps its text, so the row height is auto-fitted after filling, letting
                // long article names show on several lines.
                gridDetalle.Range(gridDetalle.Rows - 1, 1, gridDetalle.Rows - 1, 2).SelectCells();
                gridDetalle.Row(gridDetalle.Rows - 1).AutoFit();

                // All 17 columns of the new row get the same DodgerBlue text colour.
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
            gridDetalle.AutoRedraw = true;
            gridDetalle.Refresh();
            // Grilla is pointed at the filled grid, so code reading Grilla sees these rows.
            Grilla = gridDetalle;
        }

        /// <summary>
        /// Zeroes every amount box and the four amount fields, and clears NIT and business name;
        /// txtTotal alone is set to "0.0".
        /// </summary>
        public void limpiarCajasdeTexto()
        {
            txtEfectivoBs.Text = "0";
            txtTarjetaBs.Text = "0";
            txtEfectivoSus.Text = "0";
            txtEntregadoBs.Text = "0";
            txtCreditoBs.Text = "0";
            txtTotal.Text = "0.0";
            txtDescuento.Text = "0";
            txtCambio.Text = "0";
            txtNetoPagar.Text = "0";
            txtNit.Text = "";
            txtRazonSocial.Text = "";
            montoEfectivo = 0;
            montoTarjeta = 0;
            montoCuentasxCobrar = 0;
            montoDescuento = 0;

        }

        /// <summary>
        /// Puts six buttons back to the default system background.
        /// </summary>
        private void LimpiaColorBotones()
        {
            btnEfectivo.BackColor = SystemColors.Control;
            btnCashTarjeta.BackColor = SystemColors.Control;
            btnPersonal.BackColor = SystemColors.Control;
            btnFacturaManual.BackColor = SystemColors.Control;
            btnUltimaFactura.BackColor = SystemColors.Control;
            btnCliente.BackColor = SystemColors.Control;
        }

        /// <summary>
        /// groupBox2 is enabled whatever the argument, while only the four payment buttons follow
        /// the flag; btnUltimaFactura and btnCliente are not touched.
        /// </summary>
        private void habilitaTipoPago(bool habilitado)
        {
            groupBox2.Enabled = true;
            btnEfectivo.Enabled = habilitado;
            btnCashTarjeta.Enabled = habilitado;
            btnPersonal.Enabled = habilitado;
            btnFacturaManual.Enabled = habilitado;
        }

        /// <summary>
        /// Resetting the method id to 0 matches no case in HabilitarObjetos, so a later call would
        /// leave the enabled states of the amount boxes as they already are, apart from the USD
        /// box.
        /// </summary>
        public void reinicioBotonesPago()
        {
            moneda = false;
            _TipoMetodoPagoId = 0;
            txtRazonSocial.Text = "";
            asignaNumeroFactura();
        }

        /// <summary>
        /// Sets the label, zeroes the four amount boxes and then enables boxes according to
        /// _TipoMetodoPagoId, not the label text; ids other than 1, 2, 3, 4 and 6 fall through the
        /// switch unchanged.
        /// </summary>
        private void HabilitarObjetos(string stipoPago)
        {
            lblModalidadPago.Text = "Modalidad de Pago " + stipoPago;
            txtEfectivoSus.Enabled = false;
            txtEfectivoBs.Text = "0";
            txtEfectivoSus.Text = "0";
            txtTarjetaBs.Text = "0";
            txtCreditoBs.Text = "0";
            btnCambioMoneda.Enabled = true;

            // For 1, cash Bs, USD and card are editable but credit is not; 2 opens all four; 3
            // opens all but USD; 4 and 6 open only credit.
            switch (_TipoMetodoPagoId)
            {
                //<case codigo='1' name='EFECTIVO'/>
                case 1:
                    txtEfectivoBs.Enabled = true;
                    txtEfectivoSus.Enabled = true;
                    txtTarjetaBs.Enabled = true;
                    txtCreditoBs.Enabled = false;
                    break;

                //<case codigo='2' name='TARJETA'/>
                case 2:
                    txtEfectivoBs.Enabled = true;
                    txtEfectivoSus.Enabled = true;
                    txtTarjetaBs.Enabled = true;
                    txtCreditoBs.Enabled = true;
                    break;

                //<case codigo='3' name='CASH/CREDITO'/>
                case 3:
                    // The USD box is not set in this case, so it stays disabled from the start of
                    // the method.
                    txtEfectivoBs.Enabled = true;
                    txtTarjetaBs.Enabled = true;
                    txtCreditoBs.Enabled = true;
                    break;

                //<case codigo='4' name='CREDITO'/>
                case 4:
                    txtEfectivoBs.Enabled = false;
                    txtEfectivoSus.Enabled = false;
                    txtTarjetaBs.Enabled = false;
                    txtCreditoBs.Enabled = true;
                    break;

                //<case codigo='6' name='CREDITO FACTURA'/>
                case 6:
                    txtEfectivoBs.Enabled = false;
                    txtEfectivoSus.Enabled = false;
                    txtTarjetaBs.Enabled = false;
                    txtCreditoBs.Enabled = true;
                    break;
            }

            // The NIT box is shown and editable for every payment method.
            txtNit.Visible = true;
            txtNit.Enabled = true;
        }

        /// <summary>
        /// Leaves credit as the only editable amount among cash Bs, card and credit; the USD box
        /// keeps whatever state it had.
        /// </summary>
        public void HabilitarCxcFactura()
        {
            txtEfectivoBs.Enabled = false;
            txtTarjetaBs.Enabled = false;
            txtCreditoBs.Enabled = true;
        }

        /// <summary>
        /// Adds DoubleValue over the data rows 1..Rows-1, skipping the header, e.g. 10.5 and 4.25
        /// give 14.75, which then goes through TipoDouble; a grid with only the header returns 0
        /// without that step.
        /// </summary>
        public double sumaColumna(Grid grid, int columna)
        {
            double sumTotal = 0;

            if (grid.Rows > 1)
            {
                for (int i = 1; i <= grid.Rows - 1; i++)
                { sumTotal += grid.Cell(i, columna).DoubleValue; }
                sumTotal = TipoDouble(Convert.ToString(sumTotal));
            }
            return sumTotal;
        }

        /// <summary>
        /// Starts from a rate of 1 so USD amounts still convert if no quotation exists; the rate is
        /// read from the third column of the first row, and the warning does not stop the default
        /// from being returned.
        /// </summary>
        private double obtenerUltimaCotizacionDolar()
        {
            double cotizacionDolar = 1;
            DataTable dt_CotizacionDolar = _InicioFacturacionControlador.ObtieneUltimaCotizacionDolar();
            if (dt_CotizacionDolar.Rows.Count > 0)
            {
                cotizacionDolar = Convert.ToDouble(dt_CotizacionDolar.Rows[0][2].ToString());
            }
            else
                MessageBox.Show("No hay cotizaciones de dolar existentes");
            return cotizacionDolar;
        }

        /// <summary>
        /// The table counts as payable only when the grid has at least one data row below the
        /// header; the registry value FacMesaSeparada is read as an integer, where any non-zero
        /// value selects the "select a table" message.
        /// </summary>
        private bool verificaMesa()
        {
            bool valido = false;

            if (gridDetalle.Rows > 1)
            {
                gbxEfectivo.Enabled = true;
                btnAceptar.Enabled = true;
                valido = true;
            }
            else
            {
                gbxEfectivo.Enabled = false;
                bool SeparaCuentasMesa = Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("FacMesaSeparada"))); // parametro que indica facturacion de cuenta x mesa
                if (SeparaCuentasMesa)
                    MessageBox.Show("Seleccione un numero de mesa a facturar.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                else
                    MessageBox.Show("No existen Cuentas Pendientes de Facturar para la mesa", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                valido = false;
            }
            // Manual invoicing re-enables the cash group even when there are no rows, but the
            // return value stays false.
            if (EsFacturaManual) gbxEfectivo.Enabled = true;

            return valido;
        }

        /// <summary>
        /// Checks the typed amounts against the net total (total minus discount) for the current
        /// method and, if they pass, computes delivered, change and net; only ids 1, 2, 4 and 6
        /// have a check, so any other id returns false.
        /// </summary>
        private bool verificaMontodePago()
        {
            bool valido = false;
            // An empty discount becomes "0" so the Convert calls below get a number, since
            // converting an empty string throws.
            txtDescuento.Text = txtDescuento.Text == "" ? "0" : txtDescuento.Text;
            //Calcular el descuento de la tj y ef
            decimal dTotal, dTotalEsus, dTotalEntregadoBs, dTotalCredito, dTotalMixtas;

            // When card and cash are both used with a discount, the user chooses: No keeps the
            // discount by clicking the cash button and putting the whole net into cash with card
            // set to 0, and Yes drops the discount.
            if (Convert.ToDouble(txtTarjetaBs.Text) > 0 && Convert.ToDouble(txtEfectivoBs.Text) > 0
                && Convert.ToDouble(txtDescuento.Text) > 0)
            {
                DialogResult dr = MessageBox.Show("se ELIMINARA el descuento por ser venta mixta ", "Mensaje al usuario", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.No)
                {
                    btnEfectivo.PerformClick();
                    txtEfectivoBs.Text = (Convert.ToDecimal(txtTotal.Text) - Convert.ToDecimal(txtDescuento.Text)).ToString();
                    txtTarjetaBs.Text = "0";
                }
                else
                {
                    txtDescuento.Text = "0";
                }
            }

            

            // Net to pay, e.g. total 150 with discount 10 gives 140.
            dTotal = Convert.ToDecimal(txtTotal.Text) - Convert.ToDecimal(txtDescuento.Text);

            // With a discount, a single-method cash or card sale has its box overwritten with the
            // net, and credit above the net is capped to it, e.g. credit 150, discount 10 gives
            // "140.00".
            txtEfectivoBs.Text = _TipoMetodoPagoId == 1 && Convert.ToDouble(txtDescuento.Text) > 0 && Convert.ToDouble(txtTarjetaBs.Text) == 0 ? dTotal.ToString() : txtEfectivoBs.Text;
            txtTarjetaBs.Text = _TipoMetodoPagoId == 2 && Convert.ToDouble(txtDescuento.Text) > 0 && Convert.ToDouble(txtEfectivoBs.Text) == 0 ? dTotal.ToString() : txtTarjetaBs.Text;
            txtCreditoBs.Text = (Convert.ToDecimal(txtCreditoBs.Text) > 0 && Convert.ToDecimal(txtDescuento.Text) > 0 && Convert.ToDecimal(txtCreditoBs.Text) > dTotal) ? dTotal.ToString("##,##0.00") : txtCreditoBs.Text;

            // USD cash converted at the current rate and rounded to two decimals, e.g. 20 USD at a
            // rate of 7 gives 140.00.
            dTotalEsus = decimal.Round(Convert.ToDecimal(txtEfectivoSus.Text) * Convert.ToDecimal(cotizacionDolar), 2); //Suma con dolares
            dTotalEntregadoBs = Convert.ToDecimal(txtEfectivoBs.Text); // suma de efectivo
            // Sums card, cash Bs and converted USD, which is what the card check compares with the
            // net.
            dTotalCredito = Convert.ToDecimal(txtTarjetaBs.Text) + Convert.ToDecimal(txtEfectivoBs.Text) + decimal.Round(Convert.ToDecimal(txtEfectivoSus.Text) * Convert.ToDecimal(cotizacionDolar), 2); //Suma todas las formas de pago
            // dTotalMixtas adds credit and cash; dTotalMixties adds card as well, for the credit
            // checks.
            dTotalMixtas = Convert.ToDecimal(txtCreditoBs.Text) + Convert.ToDecimal(txtEfectivoBs.Text);
            decimal dTotalMixties = Convert.ToDecimal(txtCreditoBs.Text) + Convert.ToDecimal(txtEfectivoBs.Text) + Convert.ToDecimal(txtTarjetaBs.Text);

            // Any USD text other than blank or exactly "0" counts as a USD payment, so "0.00" also
            // sets moneda.
            moneda = txtEfectivoSus.Text.Trim() != string.Empty && txtEfectivoSus.Text != "0"; // verifica si se hizo cambio de moneda

            //verificacion del monto a pagar segun el tipo de pago seleccionado
            if (_TipoMetodoPagoId == 1) // TIPO EFECTIVO
            {
                if (moneda) // moneda en sus?
                {
                    // With USD, converted USD plus Bs must reach the net, e.g. net 140 with 20 USD
                    // at 7 and 0 Bs passes.
                    if ((dTotalEsus + dTotalEntregadoBs) < dTotal)
                    {
                        MessageBox.Show("El monto " + Convert.ToString(dTotalEsus) + " no puede ser menor " + dTotal.ToString() + " monto total de la factura.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                        valido = true;
                }
                else
                {
                    // Without USD only the Bs cash is compared with the net.
                    if (dTotalEntregadoBs < dTotal)
                    {
                        MessageBox.Show("El monto " + dTotalEntregadoBs.ToString() + " no puede ser menor " + dTotal.ToString() + " monto total de la factura.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                        valido = true;
                }
            }
            if (_TipoMetodoPagoId == 2) // TIPO TARJETA
            {
                // A card amount above the net is rejected and the box reset to the gross total
                // from txtTotal.
                if (Convert.ToDecimal(txtTarjetaBs.Text) > dTotal)
                {
                    MessageBox.Show("El monto " + txtTarjetaBs.Text + " no puede ser mayor " + dTotal.ToString() + " monto total de la factura.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    txtTarjetaBs.Text = txtTotal.Text;
                }
                else if (dTotalCredito < dTotal && Convert.ToDecimal(txtTarjetaBs.Text) > 0 && (dTotalEsus + dTotalEntregadoBs) > 0)
                {
                    MessageBox.Show("El monto " + dTotalCredito.ToString() + " no puede ser menor " + dTotal.ToString() + " monto total de la factura.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                    valido = true;
            }
            if (_TipoMetodoPagoId == 4 || _TipoMetodoPagoId == 6) // TIPO CREDITO
            {
                // For credit methods, credit plus card may not exceed the net; on failure credit
                // is reset to the gross total.
                decimal dTotTj_Cred = Convert.ToDecimal(txtCreditoBs.Text) + Convert.ToDecimal(txtTarjetaBs.Text);
                if (dTotTj_Cred > dTotal)
                {
                    MessageBox.Show("El monto " + (dTotTj_Cred).ToString() + " no puede ser mayor " + dTotal.ToString() + " monto total de la factura.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    txtCreditoBs.Text = txtTotal.Text;
                }
                else if (dTotalMixtas < dTotal && Convert.ToDouble(txtEfectivoBs.Text) > 0 && Convert.ToDouble(txtCreditoBs.Text) > 0)
                {
                    MessageBox.Show("El monto " + dTotalMixties.ToString() + " no puede ser menor " + dTotal.ToString() + " monto total de la factura.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if (dTotalMixties < dTotal && Convert.ToDouble(txtEfectivoBs.Text) == 0 && Convert.ToDouble(txtCreditoBs.Text) > 0 && Convert.ToDouble(txtTarjetaBs.Text) > 0)
                {
                    MessageBox.Show("El monto " + dTotalMixties.ToString() + " no puede ser menor " + dTotal.ToString() + " monto total de la factura.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                    valido = true;
            }

            //Calcular totales
            if (valido)
            {
                // Delivered, change and net are only recomputed after a passing check, so those
                // boxes never show results for rejected amounts.
                calculoMontos();
            }

            return valido;
        }

        /// <summary>
        /// Delivered is cash Bs + converted USD + card + credit, rounded to two decimals in the USD
        /// branch; change is delivered minus net, e.g. total 150, discount 10 and cash 200 give
        /// delivered 200, change 60 and net 140.
        /// </summary>
        private void calculoMontos()
        {
            decimal endolares = decimal.Round(Convert.ToDecimal(txtEfectivoSus.Text) * Convert.ToDecimal(cotizacionDolar), 2);

            if (!moneda)
                txtEntregadoBs.Text = (Convert.ToDecimal(txtEfectivoBs.Text) + endolares + Convert.ToDecimal(txtTarjetaBs.Text) + Convert.ToDecimal(txtCreditoBs.Text)).ToString();
            else
            {
                txtEntregadoBs.Text = decimal.Round(endolares + Convert.ToDecimal(txtEfectivoBs.Text) + Convert.ToDecimal(txtTarjetaBs.Text) + Convert.ToDecimal(txtCreditoBs.Text), 2).ToString();
            }

            txtCambio.Text = (Convert.ToDecimal(txtEntregadoBs.Text) - Convert.ToDecimal(txtTotal.Text) + Convert.ToDecimal(txtDescuento.Text)).ToString();
            txtNetoPagar.Text = (Convert.ToDecimal(txtTotal.Text) - Convert.ToDecimal(txtDescuento.Text)).ToString();
        }

        /// <summary>
        /// Uses NUM_AUTORIZACION from the first dosage row and the branch code to fetch the next
        /// invoice number; with no dosage row or no result, txtFactura keeps its value.
        /// </summary>
        private void asignaNumeroFactura()
        {
            if (dtDosificacionNueva.Rows.Count > 0)
            {
                string cd_Dosificacion = Convert.ToString(dtDosificacionNueva.Rows[0]["NUM_AUTORIZACION"]);
                DataTable dt = _FacturarControlador.ObtieneNumFactura(cd_Dosificacion, _CodSuc);
                if (dt.Rows.Count > 0)
                {
                    txtFactura.Text = Convert.ToString(dt.Rows[0][0]);
                }
            }
        }

        /// <summary>
        /// Runs only when SFE is off and the invoice is not manual; it announces the first dosage
        /// row and then warns for each row whose expiry is 0 to 3 days after the current date.
        /// </summary>
        private void verificacionDosificacion()
        {
            if (!ActivaSFE)
            {
                if (!EsFacturaManual)
                    if (dtDosificacionNueva.Rows.Count > 0)
                    {
                        MessageBox.Show("Se tiene registrada la dosificacion  " + dtDosificacionNueva.Rows[0][1].ToString() + " para su posterior uso", "Revisar la Dosificación");
                    }
                if (!EsFacturaManual)
                    {
                        foreach (DataRow fila in dtDosificacionNueva.Rows)
                        {
                            string fech_actual = fila["FECHA_ACTUAL"].ToString();
                            string fech_expiracion = fila["EXPIRACION"].ToString();
                            // Both dates are read as yyyyMMdd text, year from the first four
                            // characters, month and day from the next two each; shorter or
                            // non-numeric text throws.
                            DateTime fechaActualL = new DateTime(int.Parse(fech_actual.Substring(0, 4)), int.Parse(fech_actual.Substring(4, 2)), int.Parse(fech_actual.Substring(6, 2)));
                            DateTime fechaExpiracionL = new DateTime(int.Parse(fech_expiracion.Substring(0, 4)), int.Parse(fech_expiracion.Substring(4, 2)), int.Parse(fech_expiracion.Substring(6, 2)));

                            TimeSpan diferenciaL = fechaExpiracionL - fechaActualL;

                            if (diferenciaL.Days <= 3 & diferenciaL.Days >= 0)
                                MessageBox.Show("La Dosificación Actual expirará en " + diferenciaL.Days.ToString() + " dias", "Revisar la Dosificación");
                        }
                    }
            }
        }

        /// <summary>
        /// Returns the first data row whose two columns match both strings exactly; 0 means no
        /// match, since the header row 0 is never checked.
        /// </summary>
        private int existeDuplicado(Grid grilla, int columna1, int columna2, string cadena1, string cadena2)
        {
            int fila = 0;
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                if (grilla.Cell(i, columna1).Text == cadena1 & grilla.Cell(i, columna2).Text == cadena2)
                {
                    fila = i;
                    break;
                }
            }
            return fila;
        }

        /// <summary>
        /// A blank or "0" NIT falls back to the generic customer "SIN NOMBRE" with NIT 0; otherwise
        /// the eventual-customer table is queried.
        /// </summary>
        private void consultaClientesEventual()
        {
            if (txtNit.Text != "" && txtNit.Text != "0")
            {
                DataTable dtCliente = _FacturarControlador.ObtieneClientesEventual(txtNit.Text);
                if (dtCliente.Rows.Count > 0)
                {
                    noEncontrado = false;
                    // The business-name box ends up holding column 2 of the result, the NIT column
                    // 1 and the email column 3.
                    txtRazonSocial.Text = dtCliente.Rows[0][0].ToString();
                    txtNit.Text = dtCliente.Rows[0][1].ToString();
                    txtRazonSocial.Text = dtCliente.Rows[0][2].ToString();
                    txtEmail.Text = dtCliente.Rows[0][3].ToString();
                }
                else
                {
                    // When the NIT is not found, noEncontrado is raised and the customer fields
                    // are opened for manual entry, with focus on the business name.
                    noEncontrado = true;
                    txtEmail.Enabled = true;
                    txtNit.Enabled = true;
                    txtRazonSocial.Enabled = true;
                    txtRazonSocial.Focus();
                }
            }
            else
            {
                noEncontrado = false;
                txtRazonSocial.Text = "SIN NOMBRE";
                txtNit.Text = "0";
            }
        }

        /// <summary>
        /// Entry point for the payment check: the amounts must pass first, then a non-blank NIT is
        /// required, and btnAceptar is enabled only when both hold.
        /// </summary>
        public bool validarDatos()
        {
            bool valido = verificaMontodePago();
            if (valido)
            {
                if (txtNit.Text.Trim() != string.Empty)
                    btnAceptar.Enabled = true;
                else
                {
                    MessageBox.Show("El Nit o Razon Social no pueden estar vacios, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    btnAceptar.Enabled = false;
                    valido = false;
                }
            }
            else
            {
                btnAceptar.Enabled = false;
            }
            return valido;
        }

        /// <summary>
        /// Opens the receivable form with the net to pay, disabling this billing form meanwhile.
        /// </summary>
        private void activarCuentaPorCobrar()
        {
            buscarmesa();
            txtNit.Enabled = false;
            txtRazonSocial.Enabled = false;
            btnAceptar.Focus();

            frmFacturarMesas.Enabled = false;

            frmCxCMesas = new CuentasporCobrarMesas();
            // The net is read here before activarEfectivoTarjeta clears the boxes, so this order
            // must be kept.
            frmCxCMesas.PrecioProductos = Funciones.TipoDouble(txtNetoPagar.Text);
            // The numeric value is appended to the existing Monto text as a string.
            frmCxCMesas.Monto.Text = frmCxCMesas.Monto.Text + Funciones.TipoDouble(txtNetoPagar.Text);

            Funciones.EjecutarForm(MdiParent, frmCxCMesas, false);
            // This call re-enables the NIT and business-name boxes disabled above and zeroes every
            // amount box.
            activarEfectivoTarjeta(3);
            txtCreditoBs.Focus();
            txtCreditoBs.SelectAll();
        }

        /// <summary>
        /// Stores the button code and picks the label, but the boxes enabled still depend on
        /// _TipoMetodoPagoId; codes 3, 4 and 6 keep the current _Cod_Cliente, while any other code
        /// switches it to the eventual user.
        /// </summary>
        private void activarEfectivoTarjeta(int ptipoPago)
        {
            _ButtonVariable = ptipoPago;
            if (ptipoPago == 3 || ptipoPago == 4)
                HabilitarObjetos("Cash/Credito");
            else if (ptipoPago == 6)
                HabilitarObjetos("CreditoFac");
            else if (ptipoPago == 2)
            {
                HabilitarObjetos("Cash/Tarjeta");
                _Cod_Cliente = _CodUsuarioEventual;
            }
            else
            {
                HabilitarObjetos("Efectivo");
                _Cod_Cliente = _CodUsuarioEventual;
            }

            // Clearing runs after HabilitarObjetos, so the boxes end zeroed with txtTotal at "0.0"
            // before buscarmesa runs.
            limpiarCajasdeTexto();
            buscarmesa();
            txtNit.Enabled = true;
            txtRazonSocial.Enabled = true;
        }

        /// <summary>
        /// Any failure of the date/time request leaves fechaSin null, so callers have to test for
        /// null.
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

        /// <summary>
        /// Clears res before sending, so a null res afterwards means the send failed.
        /// </summary>
        private void EnviaFacSIAT()
        {
            res = null;
            // Takes the invoice number from the ICE request when it has a control code, otherwise
            // from the standard request when it has one, otherwise 0.
            int identficadorEmisionFacturaIce = facturaIceRequestDto.codigoControl == null ? facturaStandardRequestDto.codigoControl == null ? 0 : Convert.ToInt32(facturaStandardRequestDto.factura.cabecera.numeroFactura) : Convert.ToInt32(((FacturaIceCabeceraDto)facturaIceRequestDto.factura.cabecera).numeroFactura);
            SinRespuestaSIAT = false;

            try
            {
                // Sector value 14 goes to the ICE endpoints, electronic when the modality is 1 and
                // computerized otherwise; every other sector uses the standard computerized
                // reception.
                if (Principal.WN_TIPDOCSECTOR == 14)
                    if (Principal.WN_CODMODALIDAD == 1)
                        res = _FacturacionServices.RecepcionElectronicaIce<FacturaIceRequestDto, FacturaResponseDto>(facturaIceRequestDto);
                    else
                        res = _FacturacionServices.RecepcionComputarizadaIce<FacturaIceRequestDto, FacturaResponseDto>(facturaIceRequestDto);
                else
                    res = _FacturacionServices.RecepcionComputarizada<FacturaStandardRequestDto, FacturaResponseDto>(facturaStandardRequestDto);
            }
            catch (Exception ex)
            {
                // On any exception only a message is shown and res stays null.
                MessageBox.Show(" Verifique que la factura este en Impuestos Nacionales - SIAT \n\n" + ex.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
