/*
 * Runs the table-billing payment screen, from loading the form to recording and printing each
 * invoice. Load reads configuration, cashier and authorization data, builds the grids, makes cash
 * the default method and lists the tables. Typed amounts pass through AgregarCobrado into
 * gridFactura, and column 4 of that grid (always bolivianos) is summed into the delivered total.
 * Descontar and CambioCajero keep the discount, the net to pay and the change in step.
 * ImprimeFacturaVale walks dtDosificacion, copies each company's lines into dgwDatos, records them
 * with InsertaFacturMesas and prints them; ImprimeValeMonto records the account with no invoice.
 * Both share the per-company totals and venta_mixta, which reinicioNuevaCuenta clears.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using CommonClass;
using BusinessLogic;
using Microsoft.PointOfService;

namespace VelleLio
{
    /// <summary>
    /// Eventos del cobro de mesas que el diseñador enlaza y ayudas que el resto de FacturarMesas
    /// llama. Las que la pantalla sucesora (Alratia/CamFrmFacturarMesa) o el cobro del mostrador
    /// (Facturar) tenían van copiadas de ellas, con los controles de esta pantalla.
    /// </summary>
    public partial class FacturarMesas : Form
    {
        /// <summary>
        /// Copies the reference held by MenuPrincipal once, when the class is initialized, so every
        /// instance of this form writes to that same customer display.
        /// </summary>
        public static LineDisplay display = MenuPrincipal.display;

        /// <summary>
        /// Every text-to-number conversion in this file goes through here, so the way
        /// Funciones.TipoDouble treats blank or formatted text decides every total read from boxes
        /// and grid cells.
        /// </summary>
        private double TipoDouble(string num)
        {
            return Funciones.TipoDouble(num);
        }

        #region Eventos

        /// <summary>
        /// Sucursal, cajero y dosificaciones; las grillas vacías y la lista de mesas por cobrar.
        /// </summary>
        private void FacturarMesas_Load(object sender, EventArgs e)
        {
            CodSuc = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
            actvidadEconomica = Convert.ToString(Funciones.ObtieneValorConfig("WC_ACT_ECO", Principal.ListaConfig));
            UsarICE = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_ICE", Principal.ListaConfig));
            ImprimeHoraFactura = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_IMP_HORAFACT", Principal.ListaConfig));
            // The registry value is read as an integer and turned into a bool: 0 means false and
            // any other number means true. Later, impTermica picks ImprimirFactura over
            // ImprimirFactura36.
            impTermica = Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("TipoImpresora")));
            // Read only once, at load, and passed to every print call, so each invoice printed
            // from this form carries this time for that argument.
            FechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();
            // Compared against the server date in ImprimeFacturaVale to choose the detail format
            // and whether to generate the digital copy.
            fechaImplementacionSFV = FacturarC.fechaNuevoSFV();

            // Column 2 of the first row becomes the dollar rate; with no rows, CotizacionDolar
            // keeps whatever value it already had, and AgregarCobrado multiplies dollar amounts by
            // it.
            DataTable dtCotizacion = IFacturacion.ObtieneUltimaCotizacionDolar();
            if (dtCotizacion.Rows.Count > 0)
                CotizacionDolar = TipoDouble(dtCotizacion.Rows[0][2].ToString());

            // Columns 0, 1 and 2 of the first row give the point of sale, the enablement number
            // and PuntoV. With no row, the form only warns and goes on loading with these fields
            // unset, even though printing later parses numHabilitacionCajero.
            DataTable dtDatosCajero = FacturarC.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, CodSuc);
            if (dtDatosCajero.Rows.Count > 0)
            {
                codPuntoVenta = dtDatosCajero.Rows[0][0].ToString();
                numHabilitacionCajero = dtDatosCajero.Rows[0][1].ToString();
                PuntoV = dtDatosCajero.Rows[0][2].ToString();
            }
            else
                MessageBox.Show("Este Usuario no está habilitado como cajero, por favor revise.", "Mensaje al Usuario.", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            // Kept for the per-company loop in ImprimeFacturaVale; the first row's authorization
            // number is the one btnUltimaFactura queries.
            dtDosificacion = IFacturacion.ObtieneDosificacion(CodSuc, false);
            if (dtDosificacion.Rows.Count > 0)
                NumerodeAutorizacion = dtDosificacion.Rows[0]["NUM_AUTORIZACION"].ToString();

            txtTotal.Text = "0";
            ConstruyendoGrillaMesas();
            ConstruyendoGrillaDetalle();
            construyegridFactura();
            gridMesas.Locked = true;
            gridDetalle.Locked = true;
            // A fresh scratch grid; ImprimeFacturaVale resizes it and fills it with one company's
            // lines at a time.
            dgwDatos = new Grid();
            // Calling the cash handler makes cash the starting method and highlights its button
            // before any table is chosen.
            btnEfectivo_Click(sender, e);
            if (EsFacturaManual)
                lblModalidadPago.Text = "Modalidad de Pago Efectivo";
            llenarGridMesas(0);
        }

        private void FacturarMesas_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Refreshes the list of tables to bill on Menu4 for the current nroMesa before the
            // form goes away.
            Menu4.ObtieneListadoMesasFacturar(nroMesa, false);
            frmFacturarMesas = null;
        }

        /// <summary>Paso de la fila escrita al pago: cada botón elige la forma de pago.</summary>
        private void ElegirPago(Button boton, string tipoPago)
        {
            // For the three known texts exactly one flag ends up true; any other text clears all
            // three, while the label still shows the raw text.
            PagoEfectivo = tipoPago == "EFECTIVO";
            PagoTarjeta = tipoPago == "TARJETA";
            PagoPersonalCliente = tipoPago == "CUENTAS POR COBRAR";
            lblEfectivo.Text = tipoPago;
            // All three buttons are reset before the chosen one turns yellow, so only one stays
            // highlighted.
            btnEfectivo.BackColor = Color.Transparent;
            btnCashTarjeta.BackColor = Color.Transparent;
            btnPersonal.BackColor = Color.Transparent;
            boton.BackColor = Color.Yellow;
            txtEfectivoBs.Focus();
            txtEfectivoBs.SelectAll();
        }

        private void btnEfectivo_Click(object sender, EventArgs e)
        {
            ElegirPago(btnEfectivo, "EFECTIVO");
        }

        private void btnCashTarjeta_Click(object sender, EventArgs e)
        {
            ElegirPago(btnCashTarjeta, "TARJETA");
        }

        /// <summary>Crédito al personal o a un cliente: abre la lista de cuentas por cobrar.</summary>
        private void btnPersonal_Click(object sender, EventArgs e)
        {
            // The method is set before the dialog opens, so PagoPersonalCliente stays true even
            // when the dialog is cancelled; AgregarCobrado then ignores typed amounts.
            ElegirPago(btnPersonal, "CUENTAS POR COBRAR");
            CuentasporCobrarMesas frmCxCMesas = new CuentasporCobrarMesas();
            // The net is parsed and reprinted, so the dialog receives a plain number without the
            // thousands separators used in txtNetoPagar.
            frmCxCMesas.Monto.Text = TipoDouble(txtNetoPagar.Text).ToString();
            if (frmCxCMesas.ShowDialog() == DialogResult.OK)
            {
                // The code comes from a static field of the dialog class and the name from the
                // dialog instance; the code also fills the NIT box.
                CodCxC = CuentasporCobrarMesas.Cod_Usuario_Venta;
                txtNit.Text = CodCxC;
                txtRazonSocial.Text = frmCxCMesas.Nombre;
                AsignaValeCxC(TipoDouble(txtNetoPagar.Text));
            }
        }

        /// <summary>Alterna entre factura manual (talonario) y computarizada.</summary>
        private void btnFacturaManual_Click(object sender, EventArgs e)
        {
            // The current mode is read from the button text itself, so this literal must match the
            // text set in the else branch. The ampersand makes F the access key.
            if (btnFacturaManual.Text == "&Factura Manual")
            {
                FacturaManualMesas frmFacturaManualMesas = new FacturaManualMesas();
                // Cancelling the dialog leaves the form in computerized mode with nothing changed.
                if (frmFacturaManualMesas.ShowDialog() != DialogResult.OK)
                    return;
                NumerodeFactura = frmFacturaManualMesas.NumeroFactura;
                btnFacturaManual.Text = "Factura Computarizada";
                PagoFacturaManual = true;
                EsFacturaManual = true;
                lblModalidadPago.Text = "Modalidad de Pago Factura Manual";
                // Manual invoices accept only cash: card and credit are disabled and cash is
                // forced.
                btnCashTarjeta.Enabled = false;
                btnPersonal.Enabled = false;
                ElegirPago(btnEfectivo, "EFECTIVO");
            }
            else
            {
                btnFacturaManual.Text = "&Factura Manual";
                PagoFacturaManual = false;
                EsFacturaManual = false;
                lblModalidadPago.Text = "Modalidad de Pago";
                btnCashTarjeta.Enabled = true;
                btnPersonal.Enabled = true;
                btnEfectivo_Click(sender, e);
            }
        }

        /// <summary>Última factura del cajero: sin ninguna emitida en la dosificación, avisa.</summary>
        private void btnUltimaFactura_Click(object sender, EventArgs e)
        {
            // Queries the authorization number loaded at startup. A result of 1 or less is taken
            // to mean none issued; any higher number shows nothing.
            string ultima = IFacturacion.ObtieneNumFactura(CodSuc, NumerodeAutorizacion, true);
            if (TipoDouble(ultima) <= 1)
                MessageBox.Show("No existe ninguna factura emitida, revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>El monto escrito pasa de bolivianos a dólares y viceversa.</summary>
        private void btnCambioMoneda_Click(object sender, EventArgs e)
        {
            // Moneda true means dollars, matching AgregarCobrado. Only the box for the active
            // currency stays enabled.
            Moneda = !Moneda;
            txtEfectivoSus.Enabled = Moneda;
            txtEfectivoBs.Enabled = !Moneda;
            if (Moneda)
                txtEfectivoSus.Focus();
            else
                txtEfectivoBs.Focus();
        }

        /// <summary>Quita la forma de pago seleccionada en la grilla de pagos.</summary>
        private void button4_Click(object sender, EventArgs e)
        {
            // Row 0 is the title, so this needs at least one payment row and an active cell below
            // the title before deleting.
            if (gridFactura.Rows > 1 && gridFactura.ActiveCell.Row > 0)
            {
                gridFactura.Selection.DeleteByRow();
                // Recomputes the delivered total from column 4 and then the change; the net to pay
                // is not touched because removing a payment does not change it.
                txtEntregadoBs.Text = SumaTabla(gridFactura, 4).ToString("##,##0.00");
                CambioCajero();
            }
        }

        private void cbxDescuento_Click(object sender, EventArgs e)
        {
            // Unchecking writes 0 to both boxes; the percentage change fires
            // txtPorcentaje_TextChanged, so Descontar recomputes the net with no discount.
            gbxDescuento.Enabled = cbxDescuento.Checked;
            if (!cbxDescuento.Checked)
            {
                txtPorcentaje.Text = "0";
                txtMonto.Text = "0";
            }
        }

        private void txtPorcentaje_TextChanged(object sender, EventArgs e)
        {
            Descontar();
        }

        private void txtMonto_TextChanged(object sender, EventArgs e)
        {
            // Only reacts while the user types here, so the reset to 0 from cbxDescuento_Click
            // does not recompute the percentage.
            if (!txtMonto.Focused)
                return;
            double totalMesa = TipoDouble(txtTotal.Text);
            // A zero total leaves the percentage unchanged and avoids dividing by zero. Example:
            // an amount of 25 on a total of 300 gives 8.333…, shown as "8.33", and Descontar then
            // takes round(300 × 8.33 / 100) = 24.99, a cent off what was typed.
            if (totalMesa > 0)
                txtPorcentaje.Text = (TipoDouble(txtMonto.Text) * 100 / totalMesa).ToString("0.##");
        }

        private void txtEfectivoBs_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The key first goes through Funciones.NumeroDecimal; Enter then adds the amount as a
            // payment row.
            Funciones.NumeroDecimal(e);
            if (e.KeyChar == (char)Keys.Enter)
                AgregarCobrado();
        }

        private void txtEfectivoBs_KeyUp(object sender, KeyEventArgs e)
        {
            // Remembers the last box typed in, so AgregarCobrado can clear it once its amount is
            // added.
            senderaux = sender;
        }

        private void txtEfectivoSus_KeyPress(object sender, KeyPressEventArgs e)
        {
            Funciones.NumeroDecimal(e);
            if (e.KeyChar == (char)Keys.Enter)
                AgregarCobrado();
        }

        private void txtEfectivoSus_KeyUp(object sender, KeyEventArgs e)
        {
            senderaux = sender;
        }

        private void txtRazonSocial_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Upper-cases each character as it is typed, before it reaches the box.
            e.KeyChar = Char.ToUpper(e.KeyChar);
        }

        private void txtRazonSocial_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void txtNit_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter runs the same lookup as leaving the box.
            if (e.KeyCode == Keys.Enter)
                txtNit_Leave(sender, e);
        }

        /// <summary>El nombre del cliente eventual de ese NIT, si ya compró.</summary>
        private void txtNit_Leave(object sender, EventArgs e)
        {
            // A blank NIT skips the lookup. When the NIT is not found, the company name already
            // typed is kept.
            if (txtNit.Text.Trim() == "")
                return;
            DataTable cliente = FacturarC.ObtieneClienteEventual(txtNit.Text.Trim());
            if (cliente.Rows.Count > 0)
                txtRazonSocial.Text = cliente.Rows[0]["NOMBRE"].ToString();
        }

        #endregion

        #region Ayudas

        /// <summary>Suma una columna de la grilla leyendo su texto.</summary>
        public double SumaTabla(Grid grilla, int columna)
        {
            // Starts at row 1 because row 0 is the title; every other row is read from its text.
            double totalcelda = 0;
            for (int i = 1; i <= grilla.Rows - 1; i++)
                totalcelda += TipoDouble(grilla.Cell(i, columna).Text);
            return totalcelda;
        }

        /// <summary>Primera fila con esos dos textos, 0 si no hay (la fila 0 es el título).</summary>
        private int ExisteDuplicado(Grid grilla, int columna1, int columna2, string cadena1, string cadena2)
        {
            // Returning 0 works as "not found" because row 0 is the title and is never compared.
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

        private double SumaValesGrid()
        {
            double vale = 0;
            for (int i = 1; i <= gridFactura.Rows - 1; i++)
            {
                string cadena = gridFactura.Cell(i, 1).Text;
                // The length check keeps Substring from failing on texts shorter than four
                // characters; matching rows add the single value of column 4.
                if (cadena.Length >= 4 && cadena.Substring(0, 4) == "VALE")
                    vale = vale + gridFactura.Cell(i, 4).SingleValue;
            }
            return vale;
        }

        /// <summary>Cambio: lo entregado menos el neto; negativo deja la casilla en cero.</summary>
        public void CambioCajero()
        {
            // Example: delivered 200 and net 170.00 give 30.00; delivered 150 shows "0", not a
            // negative amount. entregado stores the delivered amount either way.
            double cambio = TipoDouble(txtEntregadoBs.Text) - TipoDouble(txtNetoPagar.Text);
            txtCambio.Text = cambio >= 0 ? cambio.ToString("##,##0.00") : "0";
            entregado = TipoDouble(txtEntregadoBs.Text);
        }

        /// <summary>Neto a pagar con el porcentaje de descuento, y el cambio.</summary>
        public void Descontar()
        {
            total = TipoDouble(txtTotal.Text);
            // Example: total 250 with 10% gives a discount of 25.00 and a net of 225.00; the
            // discount is rounded to cents before it is subtracted.
            double d = Math.Round(total * TipoDouble(txtPorcentaje.Text) / 100, 2, MidpointRounding.AwayFromZero);
            txtDescuento.Text = d.ToString("##,##0.00");
            txtNetoPagar.Text = (total - d).ToString("##,##0.00");
            Total_Netooo = total - d;
            CambioCajero();
        }

        /// <summary>
        /// Agrega el monto escrito como una fila de la grilla de pagos con la forma de pago
        /// elegida (una fila por forma y moneda).
        /// </summary>
        private void AgregarCobrado()
        {
            // Card payments are handled entirely by AgregaValorTarjeta, and account credit adds no
            // row here; only cash goes on below.
            if (PagoTarjeta)
            {
                AgregaValorTarjeta();
                return;
            }
            if (PagoPersonalCliente)
                return;
            string monedaTexto = Moneda ? "DOLARES" : "BOLIVIANOS";
            double monto = Moneda ? TipoDouble(txtEfectivoSus.Text) : TipoDouble(txtEfectivoBs.Text);
            // Zero or negative amounts add nothing.
            if (monto <= 0)
                return;
            // A cash row in the same currency is reused, so its amount is replaced, not added:
            // typing 50 and then 30 in bolivianos leaves one row showing 30.
            int fila = ExisteDuplicado(gridFactura, 1, 2, "EFECTIVO", monedaTexto);
            if (fila == 0)
            {
                gridFactura.Rows = gridFactura.Rows + 1;
                fila = gridFactura.Rows - 1;
            }
            gridFactura.Cell(fila, 1).Text = "EFECTIVO";
            gridFactura.Cell(fila, 2).Text = monedaTexto;
            gridFactura.Cell(fila, 3).Text = monto.ToString("##,##0.00");
            // Column 4 is always in bolivianos: 20 dollars at a rate of 7 is stored as 140.00, and
            // that column is what SumaTabla adds up.
            gridFactura.Cell(fila, 4).Text = (Moneda ? monto * CotizacionDolar : monto).ToString("##,##0.00");
            txtEntregadoBs.Text = SumaTabla(gridFactura, 4).ToString("##,##0.00");
            CambioCajero();
            // Descontar recomputes the net and calls CambioCajero again, so the change shown
            // matches the current discount.
            Descontar();
            // Clears only the box last typed in, as recorded by the KeyUp handlers.
            if (senderaux != null) ((TextBox)senderaux).Text = "";
        }

        /// <summary>Al elegir otra cuenta se borran los montos de la anterior.</summary>
        private void reinicioNuevaCuenta()
        {
            // Clears every per-company total, the mixed-sale flag, the credit code and the static
            // ValesMesas.ValorVale, so nothing from the previous account reaches the next invoice.
            descuentoEmpresa = 0;
            anotadoEmpresa = 0;
            tarjetaEmpresa = 0;
            cxCobrarEmpresa = 0;
            valesEmpresas = 0;
            cobradoEmpresas = 0;
            venta_mixta = false;
            CodCxC = "";
            ValesMesas.ValorVale = 0;
        }

        /// <summary>1 si todas las líneas son de la misma empresa (columna 13), si no 2 (copiado de FacturacionMesas).</summary>
        private int facturaNumerodeEmpresas()
        {
            // Stops at the first row whose column 13 differs from row 1, so the result is 1 or 2
            // and never more: companies A, A, B, C give 2.
            int conteo = 1;
            string sucursal = gridDetalle.Cell(1, 13).Text;
            for (int r = 2; r < gridDetalle.Rows; r++)
            {
                if (sucursal != gridDetalle.Cell(r, 13).Text)
                {
                    conteo = conteo + 1;
                    break;
                }
            }
            return conteo;
        }

        /// <summary>
        /// Como llenarDatosProductosporEmpresa, para la venta mixta (factura y cuenta por cobrar):
        /// cada línea de la empresa entra por la parte porcentaje de su monto.
        /// </summary>
        private void llenarDatosProductosporEmpresaMixta(string nit, double tarjeta, double cxcobrar, double vales, double porcentaje)
        {
            // Next free row of dgwDatos, starting under the title row.
            int index = 1;
            // With a table, every line is first stamped with this NIT, so all of them match the
            // filter below and go to this company.
            if (nroMesa != 0)
            {
                for (int x = 1; x < Grilla.Rows; x++)
                    Grilla.Cell(x, 13).Text = nit;
            }
            for (int i = 1; i < Grilla.Rows; i++)
            {
                if (Grilla.Cell(i, 13).Text == nit)
                {
                    // The row is added before columns 1 to 17 are copied into it.
                    dgwDatos.Rows += 1;
                    for (int c = 1; c <= 17; c++)
                        dgwDatos.Cell(index, c).Text = Grilla.Cell(i, c).Text;
                    // Example: 40.00 with porcentaje 0.5 is stored as "20.00"; the discount is
                    // then built from the scaled amount, so 20 at 10% adds 2 to descuentoEmpresa.
                    dgwDatos.Cell(index, 5).Text = (Grilla.Cell(i, 5).SingleValue * porcentaje).ToString("0.00");
                    double monto = dgwDatos.Cell(index, 5).SingleValue;
                    descuentoEmpresa += monto * TipoDouble(txtPorcentaje.Text) / 100;
                    index++;
                }
            }
        }

        /// <summary>
        /// Graba y emite la factura de la cuenta de la mesa pagada en efectivo o tarjeta: una por
        /// empresa de dtDosificacion, con la parte porcentaje del total (1 en una venta normal).
        /// La cuenta queda facturada y la mesa libre (INSERTA_FACTUR_MESAS).
        /// </summary>
        private void ImprimeFacturaVale(double porcentaje)
        {
            // The sale discount is taken as total minus net, so it matches what Descontar showed.
            double descuentoVenta = TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text);
            string codigo = "";
            // The discount code is looked up by the whole part of the percentage: 12.5 looks up
            // 12.
            if (TipoDouble(txtPorcentaje.Text) > 0)
            {
                DataTable CodigoDes = FacturarC.ObtieneCodigoDescuento((int)TipoDouble(txtPorcentaje.Text));
                if (CodigoDes.Rows.Count > 0)
                    codigo = CodigoDes.Rows[0][0].ToString();
            }
            datosVales(CodUsuarioEventual);
            CodCliente = COD_CLIENTE;
            // Card, voucher and cash totals are computed once, before the loop, and shared by
            // every company.
            double TarjetaCredito = sumaMontoTarjeta();
            double vales = sumaMontoVales();
            double efectivo = sumaMontoEfectivo();
            foreach (DataRow Fila in dtDosificacion.Rows)
            {
                // A normal sale starts each company from zero; a mixed sale keeps adding to the
                // totals across companies.
                if (!venta_mixta)
                {
                    descuentoEmpresa = 0;
                    anotadoEmpresa = 0;
                    cobradoEmpresas = 0;
                    cxCobrarEmpresa = 0;
                    tarjetaEmpresa = 0;
                    valesEmpresas = 0;
                }
                string NIT = Fila["NIT"].ToString();
                string nroAutorizacion = Fila["NUM_AUTORIZACION"].ToString();
                string empresa = Fila["EMPRESA"].ToString();
                string nombreEmpresa = Convert.ToString(Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));
                // dgwDatos is cut back to its title row so each company's invoice contains only
                // that company's lines.
                dgwDatos.Cols = 25;
                dgwDatos.Rows = 1;
                if (!venta_mixta)
                {
                    llenarDatosProductosporEmpresa(NIT, TarjetaCredito, 0, vales);
                    // With a single company, the whole card and voucher amounts belong to it.
                    if (contadorEmpresas == 1)
                    {
                        tarjetaEmpresa = TarjetaCredito;
                        valesEmpresas = vales;
                    }
                }
                else
                    llenarDatosProductosporEmpresaMixta(NIT, TarjetaCredito, 0, vales, porcentaje);
                // A company with no lines gets no invoice and the loop moves on.
                if (dgwDatos.Rows <= 1)
                    continue;

                DataTable dtfactur = tran.FACTURDataTable();
                // A single company takes the whole-sale discount; otherwise the discount
                // accumulated for this company is used.
                if (contadorEmpresas == 1)
                    llenarFactur(descuentoVenta, codigo, efectivo, nroAutorizacion, dtfactur, nroMesa);
                else
                    llenarFactur(descuentoEmpresa, codigo, efectivo, nroAutorizacion, dtfactur, nroMesa);
                DataTable dt = tran.FACTUR_DETALLEDataTable();
                llenaFacturDetalle(nroAutorizacion, dt, dgwDatos, porcentaje);
                DataTable dtMP = tran.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                llenarMaterialUsoProduccion(dtMP, dgwDatos);

                int idFactura = 0;
                // The record id comes from row 1, column 17 of gridDetalle; a blank cell sends 0.
                if (gridDetalle.Cell(1, 17).Text != "")
                    idFactura = Convert.ToInt32(gridDetalle.Cell(1, 17).Text);
                // Example: with one company, a net of 170 and porcentaje 1 record 170; with
                // several companies, cobradoEmpresas is used.
                double totalFactura = contadorEmpresas == 1 ? TipoDouble(txtNetoPagar.Text) * porcentaje : cobradoEmpresas;
                DataTable codControl = FacturarC.InsertaFacturMesas(idFactura, dtfactur, dt, nroAutorizacion, CodSuc, totalFactura, txtNit.Text,
                    VALE, dtMP, EstadisticaPresas(dgwDatos, "", 0), 0, nroMesa == 0 ? null : dtMesa, false);
                // An empty result stops the loop with VentaConcluida false; invoices already
                // recorded for earlier companies stay recorded.
                if (codControl.Rows.Count == 0)
                {
                    MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                    VentaConcluida = false;
                    return;
                }
                // Column 1 of the result is the order number; columns 2 and 3 give the number and
                // date that are printed.
                NumComanda = Int32.Parse(codControl.Rows[0][1].ToString());
                DataTable sucursalInfo = FacturarC.ObtieneSucII(CodSuc);
                DataTable DosificacionInfo = FacturarC.ObtieneDosificacion(CodSuc, nroAutorizacion);
                DataTable NombreInfo = FacturarC.ObtieneNombre(Principal.idUsuarioPrincipal);
                // The detail layout depends on whether the server date has reached
                // fechaImplementacionSFV.
                DataTable dtDetalle = CrearDetalle(dgwDatos, fechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor());
                int facturaConFuentePersonalizada = Convert.ToInt32(Funciones.ObtieneValorConfig("WN_FACFUEN", Principal.ListaConfig).ToString().Trim());
                string lineaCUF = Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig).ToString().Trim();
                string DireccionGrafica = Convert.ToString(Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
                string TelefonoGrafica = Convert.ToString(Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));
                DataTable dtSucII;
                // Both print routines take the same arguments; impTermica alone decides between
                // them, and the returned table feeds the digital copy.
                if (impTermica)
                    dtSucII = Funciones.ImprimirFactura(sucursalInfo.Rows[0][0].ToString(), sucursalInfo.Rows[0][1].ToString(), sucursalInfo.Rows[0][2].ToString(),
                        DosificacionInfo.Rows[0][0].ToString(), NIT, Int32.Parse(codControl.Rows[0][2].ToString()), nroAutorizacion, Convert.ToDateTime(codControl.Rows[0][3].ToString()), txtRazonSocial.Text, txtNit.Text,
                        false, FechaHoraServidor, codControl.Rows[0][0].ToString(), Convert.ToDateTime(DosificacionInfo.Rows[0][1].ToString()), NombreInfo.Rows[0][0].ToString(),
                        NumComanda, dtDetalle, TipoDouble(txtEntregadoBs.Text), valesEmpresas + descuentoEmpresa, tarjetaEmpresa, 0, 0, PuntoV, NombreDescuento,
                        empresa, nombreEmpresa, actvidadEconomica, DireccionGrafica, TelefonoGrafica, DosificacionInfo.Rows[0][3].ToString(),
                        Int32.Parse(numHabilitacionCajero), facturaConFuentePersonalizada, lineaCUF, false, UsarICE, 0, HoraFactura, ImprimeHoraFactura, 0, false);
                else
                    dtSucII = Funciones.ImprimirFactura36(sucursalInfo.Rows[0][0].ToString(), sucursalInfo.Rows[0][1].ToString(), sucursalInfo.Rows[0][2].ToString(),
                        DosificacionInfo.Rows[0][0].ToString(), NIT, Int32.Parse(codControl.Rows[0][2].ToString()), nroAutorizacion, Convert.ToDateTime(codControl.Rows[0][3].ToString()), txtRazonSocial.Text, txtNit.Text,
                        false, FechaHoraServidor, codControl.Rows[0][0].ToString(), Convert.ToDateTime(DosificacionInfo.Rows[0][1].ToString()), NombreInfo.Rows[0][0].ToString(),
                        NumComanda, dtDetalle, TipoDouble(txtEntregadoBs.Text), valesEmpresas + descuentoEmpresa, tarjetaEmpresa, 0, 0, PuntoV, NombreDescuento,
                        empresa, nombreEmpresa, actvidadEconomica, DireccionGrafica, TelefonoGrafica, DosificacionInfo.Rows[0][3].ToString(),
                        Int32.Parse(numHabilitacionCajero), facturaConFuentePersonalizada, lineaCUF, false, UsarICE, 0, HoraFactura, ImprimeHoraFactura, 0, false);
                // The digital copy is made only from fechaImplementacionSFV on, using the table
                // returned by the print call.
                if (fechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                    generaCopiaDigital(codControl, nroAutorizacion, dtSucII);
                VentaConcluida = true;
                // Con mesa, llenarDatosProductosporEmpresa pasa todas las líneas a la empresa de
                // esta dosificación: la cuenta ya quedó facturada entera.
                if (nroMesa != 0)
                    break;
            }
        }

        /// <summary>
        /// Un vale que cubre todo el total: la cuenta se graba sin factura, pagada con el vale.
        /// </summary>
        private void ImprimeValeMonto()
        {
            datosVales(CodUsuarioEventual);
            valesEmpresas = sumaMontoVales();
            // The whole total counts as both noted and collected, since the voucher pays it all.
            anotadoEmpresa = TipoDouble(txtTotal.Text);
            cobradoEmpresas = TipoDouble(txtTotal.Text);
            DataTable dtfactur = tran.FACTURDataTable();
            // Authorization "0", no discount code and no cash: the account is recorded with no
            // invoice.
            llenarFactur(0, "", 0, "0", dtfactur, nroMesa);
            DataTable dt = tran.FACTUR_DETALLEDataTable();
            // Uses all lines of Grilla at full value (porcentaje 1), with no split by company.
            llenaFacturDetalle("0", dt, Grilla, 1);
            DataTable dtMP = tran.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
            llenarMaterialUsoProduccion(dtMP, Grilla);
            int idFactura = gridDetalle.Cell(1, 17).Text != "" ? Convert.ToInt32(gridDetalle.Cell(1, 17).Text) : 0;
            DataTable dtGenera = FacturarC.InsertaFacturSinFacturaMesas(idFactura, dtfactur, dt, "", CodSuc, TipoDouble(txtTotal.Text), txtNit.Text,
                true, dtMP, EstadisticaPresas(Grilla, "", 0), 0, 0, nroMesa == 0 ? null : dtMesa, false);
            // The sale counts as finished only when the insert returns at least one row.
            VentaConcluida = dtGenera.Rows.Count > 0;
        }

        /// <summary>Agradece la compra en el visor del cliente; un visor ausente no detiene el cobro.</summary>
        private void FindMostrarMensajeCompra()
        {
            try
            {
                // The line feed and carriage return between the two parts split the message over
                // two lines on the display.
                String s = "GRACIAS POR SU " + '\n' + '\r' + "PREFERENCIA!!!";
                display.ClearText();
                display.DisplayText(s, DisplayTextMode.Normal);
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
