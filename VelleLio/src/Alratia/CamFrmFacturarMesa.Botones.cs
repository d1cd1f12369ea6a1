/*
 * Handles payment and billing for a restaurant table's accounts. The payment buttons set
 * _TipoMetodoPagoId, _ButtonVariable, _Cod_Cliente and the button highlight. btnAceptar_Click
 * reads that state, checks the input and the executable version, and records the sale through the
 * grabar* methods. If VentaConcluida is then true, it registers the occasional client, prints a
 * missing-supplies ticket when needed, resets the table state and reloads the table. buscarmesa
 * loads a table's accounts into gridMesas and the selected account's items into gridDetalle, then
 * copies the amount into the payment boxes. These methods share nroMesa, dtMesa, cuenta and
 * filaSeleccionada, so rebuilding a grid also clears the boxes and the selection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

using CommonClass;
using DataAccessLayer;
using BusinessLogic;

using iTextSharp.text;
using iTextSharp.text.pdf;

using VelleLio;
using System.Management;
using System.Data.SqlClient;

namespace VelleLio.Alratia
{
    public partial class CamFrmFacturarMesa : Form
    {
        #region Botones

        /// <summary>
        /// Runs its steps in a fixed order: credit amount, email, card digits, disabling the
        /// button, server time, version check, SFE document type and discount, validarDatos, and
        /// last the recording. Every early failure before the button is disabled returns without
        /// recording. Failures found later re-enable the button so the user can try again.
        /// </summary>
        private void btnAceptar_Click(object sender, EventArgs e)
        {
            txtCreditoBs.Text = txtCreditoBs.Text.Trim() == "" ? "0" : txtCreditoBs.Text.Trim();
            // _ButtonVariable 3 comes from btnCliente_Click and 4 from btnPersonal_Click. Both are
            // credit sales and need a positive credit amount. For example, pressing the staff
            // button and leaving the credit box as "0" shows this warning and puts focus back on
            // the credit box.
            if ((_ButtonVariable == 3 || _ButtonVariable == 4)  && Convert.ToDecimal(txtCreditoBs.Text) == 0)
            {
                VentaConcluida = false;
                btnAceptar.Enabled = true;
                MessageBox.Show("El monto Credito Debe ser mayor a 0 (cero), por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtCreditoBs.Focus();
            }
            else
            {
                // Email is optional and is checked only when something is typed. An invalid
                // address returns before the button is disabled, so no reset is needed.
                if (txtEmail.Text.Trim() != "")
                {
                    if (!Funciones.isMail(txtEmail.Text.Trim()))
                    {
                        MessageBox.Show("El dato EMAIL no es correcto, digite un correo valido");
                        return;
                    }
                }
                // With SFE active and the card method (2) chosen, both card-number boxes must be
                // filled and, once trimmed, hold at least four characters each. For example, "123"
                // in either box fails the second check.
                if (ActivaSFE)
                {
                    if (_TipoMetodoPagoId == 2 && (string.IsNullOrEmpty(txtNroTarjetaFinal.Text) || string.IsNullOrEmpty(txtNroTarjetaInicial.Text)))
                    {
                        MessageBox.Show("Debe digitar el numero de tarjeta Inicial y Final, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    if (_TipoMetodoPagoId == 2 && (txtNroTarjetaInicial.Text.Trim().Length < 4 || txtNroTarjetaFinal.Text.Trim().Length < 4))
                    {
                        MessageBox.Show("Llene los 4 digitos del numero de la Tarjeta", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // The button stays disabled while the sale is recorded. It is re-enabled only on
                // the failure paths below.
                btnAceptar.Enabled = false;
                // The server time is kept in _FechaHoraServidor and printed later on the
                // missing-supplies ticket.
                _FechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();
                // ValidaVersionProceso returns true only when the executable is older than the
                // database version. The form then closes without recording anything.
                if (ValidaVersionProceso())
                {
                    this.Close();
                }
                else
                {
                    if (ActivaSFE)
                    {
                        // Document type comes from the radio buttons: NIT gives 5, CI gives 1, and
                        // anything else gives 4.
                        _TipoDocumentoId = rbtTDNit.Checked ? 5 : rbtTDCi.Checked ? 1 : 4;
                        // The additional discount is added back onto the net amount before
                        // validation and recording. For example, a net of 90 with a discount of 10
                        // becomes 100. If the sale does not conclude, the check after recording
                        // subtracts it again, so a retry does not add it twice.
                        _DescuentoAdicional = !string.IsNullOrEmpty(txtDescuentoAdicional.Text) ? Convert.ToDecimal(txtDescuentoAdicional.Text) : 0;
                        if (_DescuentoAdicional > 0)
                            txtNetoPagar.Text = (Convert.ToDecimal(txtNetoPagar.Text) + _DescuentoAdicional).ToString();
                    }

                    bool validacion = validarDatos();
                    if (validacion == false)
                    {
                        VentaConcluida = false;
                        btnAceptar.Enabled = true;
                        MessageBox.Show("Los datos no fueron llenados correctamente, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if ((txtNit.Text != string.Empty && txtRazonSocial.Text != string.Empty && gridDetalle.Rows > 1) & validacion == true)
                    {
                        // Reached only when NIT and business name are filled and the detail grid
                        // has at least one row below its header. The table number is read from
                        // hidden column 14 of the first detail row.
                        nroMesa = Convert.ToInt32(gridDetalle.Cell(1, 14).Text);

                        // In manual-invoice mode the sale is recorded under the number typed in
                        // the FacturaManualMesas form.
                        if (pagoFacturaManual == true)
                        {
                            grabarFacturaManual();
                        }
                        else
                        {
                            // Credit sales (_ButtonVariable 3 or 4) go through the receivable path
                            // below. Every other method is recorded with grabarFactura(1).
                            if (_ButtonVariable == 3 || _ButtonVariable == 4)
                            {
                                // The whole credit amount is recorded as a receivable, and cash
                                // and card are zeroed for that record.
                                montoCuentasxCobrar = Convert.ToDouble(txtCreditoBs.Text);
                                montoEfectivo = 0;
                                montoTarjeta = 0;

                                if (Convert.ToDouble(txtCreditoBs.Text) > 0)
                                {
                                    // Config key WL_FACTCXC chooses between an invoiced receivable
                                    // and one without an invoice. In restaurant mode,
                                    // CuentasporCobrarMesas.HabilitadoFacturacion replaces that
                                    // setting.
                                    bool cuentasPorCobrarFacturados = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FACTCXC", Principal.ListaConfig));

                                    if (WL_RESTAURANTE == true)
                                        cuentasPorCobrarFacturados = CuentasporCobrarMesas.HabilitadoFacturacion;

                                    // "0001" is the same client code that btnCliente_Click sets.
                                    // Staff credit (method 4) keeps the "0002" code that
                                    // btnPersonal_Click sets.
                                    _Cod_Cliente = _TipoMetodoPagoId == 4 ? "0002" : "0001";

                                    // grabarFacturaCxc records the receivable with an invoice, and
                                    // grabarCxCSinFac records it without one.
                                    if (cuentasPorCobrarFacturados == true)
                                    {
                                        grabarFacturaCxc(1);
                                    }
                                    else
                                    {
                                        grabarCxCSinFac(1);
                                    }

                                }
                                //verificamos si eligio pago en efectivo y pago en credito 
                                if ((Convert.ToDouble(txtEfectivoBs.Text) + Convert.ToDouble(txtTarjetaBs.Text)) > 0 && Convert.ToDouble(txtCreditoBs.Text) < Convert.ToDouble(txtTotal.Text))
                                {
                                    // A mixed payment adds a second record. The rest of the bill
                                    // is recorded as method 1 under client "1999". Cash is the
                                    // amount handed over minus credit minus card. For example, 100
                                    // handed over, 60 on credit and 0 on card gives 40 in cash.
                                    _TipoMetodoPagoId = 1;
                                    montoCuentasxCobrar = 0;
                                    montoTarjeta = Convert.ToDouble(txtTarjetaBs.Text);
                                    montoEfectivo = Convert.ToDouble(txtEntregadoBs.Text) - Convert.ToDouble(txtCreditoBs.Text) - montoTarjeta;

                                    _Cod_Cliente = "1999";
                                    grabarCxCSinFac(1);

                                }
                            }
                            else
                                grabarFactura(1);
                        }
                    }
                    else
                    {
                        // validacion is forced to false here so the reload block at the end is
                        // skipped and the typed data stays in the boxes.
                        validacion = false;
                        VentaConcluida = false;
                        btnAceptar.Enabled = true;
                        MessageBox.Show("Los datos no fueron llenados correctamente, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // Undoes the discount added back earlier when the sale did not conclude. For
                    // example, 100 goes back to 90, so pressing Accept again does not add the
                    // discount twice.
                    if (ActivaSFE && _DescuentoAdicional > 0 && VentaConcluida == false)
                        txtNetoPagar.Text = (Convert.ToDecimal(txtNetoPagar.Text) - _DescuentoAdicional).ToString();

                    // All follow-up work below runs only when VentaConcluida is true.
                    if (VentaConcluida == true)
                    {
                        //limpiamos la tabla de productos acumulados para que no se generen errores cuando se inicien ventas por comandas
                        bool limpiarTabla = _InicioFacturacionControlador.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);
                        // _Duplicado is cleared before the occasional-client lookup so an earlier
                        // match does not carry over.
                        _Duplicado = false;
                        txtNit.Visible = true;

                        //limpiar la tabla de productos acumulados
                        bool limpiaTablaAcumula = _FacturarControlador.LimpiaTablaProductosAcumulados(Principal.idUsuarioPrincipal);

                        // Column 1 of each returned client row is compared with the NIT to find an
                        // existing client. With fewer than 3 rows, InsertaClientesEventual adds
                        // new clients. With 3 or more rows, InsertaClientesEventual2 is used and
                        // also receives the NIT. Either way, a match updates the business name and
                        // email instead of inserting.
                        DataTable clientes = _FacturarControlador.ObtieneClientesEventual(txtNit.Text);
                        DataTable dtClientes = _TransferenciaControlador.CLIENTES_EVENTUALESDataTable();

                        if (clientes.Rows.Count < 3)
                        {
                            // k runs from 1 and reads row k-1, so every returned row is checked.
                            // The loop stops at the first match.
                            for (int k = 1; k <= clientes.Rows.Count; k++)
                            {
                                if (clientes.Rows[k - 1][1].ToString() == txtNit.Text)
                                {
                                    _Duplicado = true;
                                    break;
                                }
                            }
                            if (_Duplicado == false)
                            {
                                // The new row stores the NIT as both CI and NIT, the business name
                                // as both NOMBRE and RAZON_SOCIAL, and an empty client code.
                                DataRow drClientes = dtClientes.NewRow();
                                drClientes["CI"] = txtNit.Text;
                                drClientes["COD_CLIENTE"] = "";
                                drClientes["NOMBRE"] = txtRazonSocial.Text;
                                drClientes["NIT"] = txtNit.Text;
                                drClientes["RAZON_SOCIAL"] = txtRazonSocial.Text;
                                drClientes["EMAIL"] = txtEmail.Text;
                                dtClientes.Rows.Add(drClientes);
                                _CuentasporCobrarControlador.InsertaClientesEventual(dtClientes);
                            }
                            else
                            {
                                // ActualizaClientesEventual receives the NIT twice, in the same
                                // places where the insert row uses it as CI and NIT.
                                _CuentasporCobrarControlador.ActualizaClientesEventual(txtRazonSocial.Text, txtNit.Text, txtNit.Text, txtEmail.Text);
                            }
                        }
                        else
                        {
                            // This is the same first-match search as above, for the larger result
                            // set.
                            for (int k = 1; k <= clientes.Rows.Count; k++)
                            {
                                if (clientes.Rows[k - 1][1].ToString() == txtNit.Text)
                                {
                                    _Duplicado = true;
                                    break;
                                }
                            }
                            if (_Duplicado == false)
                            {
                                DataRow drClientes = dtClientes.NewRow();

                                drClientes["CI"] = txtNit.Text;
                                drClientes["COD_CLIENTE"] = "";
                                drClientes["NOMBRE"] = txtRazonSocial.Text;
                                drClientes["NIT"] = txtNit.Text;
                                drClientes["RAZON_SOCIAL"] = txtRazonSocial.Text;
                                drClientes["EMAIL"] = txtEmail.Text;
                                dtClientes.Rows.Add(drClientes);
                                _CuentasporCobrarControlador.InsertaClientesEventual2(dtClientes, txtNit.Text);
                            }
                            else
                            {
                                _CuentasporCobrarControlador.ActualizaClientesEventual(txtRazonSocial.Text, txtNit.Text, txtNit.Text, txtEmail.Text);

                            }
                        }

                        // Row 0, column 0 of dtCajero gives the cashier name printed on the
                        // ticket. Column 2 of dtIdCajero gives idcajero, which stays empty when no
                        // cashier row is found.
                        DataTable dtCajero = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                        DataTable dtIdCajero = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);

                        String idcajero = "";
                        if (dtIdCajero.Rows.Count > 0)
                        {
                            idcajero = dtIdCajero.Rows[0][2].ToString();
                        }

                        #region facturacion
                        // The missing-supplies ticket is printed only for computerized invoices,
                        // and only when FacturacionMesas reports missing supplies.
                        if (EsFacturaManual == false)
                        {
                            if (FacturacionMesas.ExisteInsumosFaltantes == true)
                            {
                                Funciones.CreaTicket vimprimir = new Funciones.CreaTicket(true, "");
                                vimprimir.TextoCentro("Insumos Faltantes");
                                vimprimir.TextoIzquierda("Cajero: " + dtCajero.Rows[0][0].ToString());
                                vimprimir.TextoIzquierda("Fecha: " + _FechaHoraServidor.ToString());
                                vimprimir.TextoIzquierda("Punto de Venta: " + _PuntoV);
                                vimprimir.TextoIzquierda("");
                                vimprimir.TextoIzquierda("INSUMOS");
                                // Entries are read from index 1 up to 99 and printing stops at the
                                // first null. Index 0 is never printed.
                                for (int i = 1; i <= 99; i++)
                                {
                                    if (FacturacionMesas.InsumosFaltantes[i] != null)
                                        vimprimir.TextoIzquierda(FacturacionMesas.InsumosFaltantes[i]);
                                    else break; // si ya no hay insumos salimos del bucle
                                }
                                // The ticket is printed first and then cut.
                                vimprimir.ImprimirTodo();
                                vimprimir.CortaTicket();
                            }

                        }
                        #endregion

                        // Clears the finished table here and in the two table forms when they are
                        // open. It then restores the default cash layout and the first-row
                        // selection. buscarmesa then reloads whatever table number txtMesaBuscar
                        // still holds.
                        if (nroMesa != 0)
                        {
                            nroMesa = 0;
                            dtMesa = null;
                            if (FacturacionMesas.frmFacturacionMesas != null)
                            {
                                FacturacionMesas.frmFacturacionMesas.nroMesa = 0;
                                FacturacionMesas.frmFacturacionMesas.dtMesa = null;
                            }

                            if (FacturarMesas.frmFacturarMesas != null)
                            {
                                FacturarMesas.frmFacturarMesas.nroMesa = 0;
                                FacturarMesas.frmFacturarMesas.dtMesa = null;
                            }

                            habilitaTipoPago(true);
                            LimpiaColorBotones();
                            limpiarCajasdeTexto();

                            ConstruyendoGrillaMesas();
                            ConstruyendoGrillaDetalle();
                            _TipoMetodoPagoId = 1;//refrescar los botones a 1 que es pago en efectivo
                            HabilitarObjetos("Efectivo");//colocar por defecto la accion de que se haga el pago por efectivo
                            filaSeleccionada = 1;//la siguiente mesa al terminar el primero sea la primera
                            buscarmesa();
                            btnEfectivo.BackColor = Color.Yellow;
                            txtEfectivoBs.Focus();

                            // When several invoices were requested and not all remaining accounts
                            // are billed yet, Exit and the table search stay locked so the user
                            // finishes the remaining accounts.
                            if (variasfacturas == true && NumerodeFacturas > dtMesa.Rows.Count && dtMesa.Rows.Count > 0)
                            {
                                btnSalir.Enabled = false;
                                txtMesaBuscar.Enabled = false;
                            }

                            // With no accounts left, the form returns to its starting state: empty
                            // and enabled search box, method 0, and a single invoice.
                            if (dtMesa.Rows.Count == 0)
                            {
                                nroMesa = 0;
                                txtMesaBuscar.Text = "";
                                _TipoMetodoPagoId = 0;
                                variasfacturas = false;
                                NumerodeFacturas = 1;
                                txtMesaBuscar.Enabled = true;
                                btnSalir.Enabled = true;
                            }

                            // VentaConcluida is cleared for the next account. Because it is still
                            // true during the buscarmesa call above, that reload shows no "no
                            // account" warning.
                            VentaConcluida = false;
                        }
                    }

                    // When the invoice is not a separate one, the table is reloaded. The form
                    // closes once only the header row is left, meaning no account remains to bill.
                    // Data refused by the checks stays in the boxes for the user to correct.
                    if (facturaSeparada == false && validacion)
                    {
                        buscarmesa();
                        if (gridMesas.Rows <= 1)
                            this.Close();
                    }

                }
            }
        }

        /// <summary>
        /// Returns true when the executable is older than the WC_VERSION value in the
        /// configuration, which is loaded with an empty filter. The text before the first dot of
        /// each version is compared as a number first. If the executable's leading part is greater,
        /// nothing else is checked and false is returned. For example, "2.1.0" against "2.1.3" has
        /// equal leading parts, so the full comparison finds 0 below 3 and reports the executable
        /// as older.
        /// </summary>
        private bool ValidaVersionProceso()
        {
            // Verifica que la version del ejecutable (archivo) sea el mismo del parametro de la bd
            var idSucursal = Convert.ToString(Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig));
            List<ParametrosConfig> Listconfig = new List<ParametrosConfig>();

            Listconfig = confControlador.OtieneConfig("");
            bool validarVersion = false;
            string ScbVersion = "";
            string Norigen = Assembly.GetExecutingAssembly().Location;
            // The file version of the running assembly is used, not the assembly version.
            string StrTime = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            StrTime = StrTime.Substring(0, StrTime.Trim().Length - 2);
            string _FechaModificacionOrigen = File.GetCreationTime(Norigen).ToShortDateString();
            _FechaModificacionOrigen = _FechaModificacionOrigen.Substring(6) + _FechaModificacionOrigen.Substring(3, 2) + _FechaModificacionOrigen.Substring(0, 2);
            string sBase = Funciones.ObtieneValorConfig("WC_VERSION", Listconfig).ToString();
            ScbVersion = Funciones.ObtieneValorConfig("WC_VERSION", Listconfig).ToString();
            var sNameMachine = Environment.MachineName;
            int coint = StrTime.IndexOf(".");
            int sBasecoint = sBase.IndexOf(".");
            string arr1 = StrTime.Substring(0, coint);
            string arrBase1 = sBase.Substring(0, sBasecoint);
            // Only the leading parts are compared here. The full dotted comparison runs only when
            // the executable's leading part is equal or lower.
            if (ConvertirCadenaNumerico(arr1) > ConvertirCadenaNumerico(arrBase1))
            {

            }
            else
            {
                // Otherwise the full versions are compared part by part, each dot-separated part
                // as a number. For example, "1.2.3" against "1.2.4" counts the executable as older.
                if (CompararVersiones(StrTime, sBase) < 0)
                {
                    // The message tells the user to restart. Returning true makes btnAceptar_Click
                    // close the form without recording.
                    MessageBox.Show("La version del ejecutable " + StrTime + " es menor a la version de la base de datos " + sBase + ", por favor verifique que la version del ejecutable sea la correcta.\n\n Cierre el programa y vuelva a ingresar.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    validarVersion = true;
                }
            }
            return validarVersion;
        }

        /// <summary>
        /// Compares part by part and returns the sign of the first differing part, or 0 when all
        /// parts match. A missing part counts as 0, so "1.2" equals "1.2.0". A part that is not a
        /// number also counts as 0 through ConvertirCadenaNumerico.
        /// </summary>
        private int CompararVersiones(string pVersion1, string pVersion2)
        {
            string[] partes1 = pVersion1.Split('.');
            string[] partes2 = pVersion2.Split('.');
            for (int i = 0; i < Math.Max(partes1.Length, partes2.Length); i++)
            {
                int p1 = i < partes1.Length ? ConvertirCadenaNumerico(partes1[i]) : 0;
                int p2 = i < partes2.Length ? ConvertirCadenaNumerico(partes2[i]) : 0;
                if (p1 != p2) return p1.CompareTo(p2);
            }
            return 0;
        }

        /// <summary>
        /// Removes every dot by joining the split pieces and then parses the result. For example,
        /// "1.2" becomes "12", which gives 12. Any parse failure, such as letters, a value beyond
        /// the int range, or a null argument, is caught and gives 0.
        /// </summary>
        private int ConvertirCadenaNumerico(string pCadena)
        {
            int cCadena = 0;
            try
            {
                string[] split = pCadena.Split(new Char[] { '.' });
                string nCadena = string.Empty;
                if (split.Count() > 0)
                {
                    foreach (string i in split)
                    {
                        nCadena += i;
                    }
                }
                cCadena = Convert.ToInt32(nCadena);
            }
            catch
            {
                cCadena = 0;
            }
            return cCadena;
        }

        /// <summary>
        /// Cash is method 1 and button 1. It turns off gift cards and the card-number group,
        /// highlights the cash button and selects the cash box for typing. It is public and is also
        /// called by btnFacturaManual_Click when leaving manual mode.
        /// </summary>
        public void btnEfectivo_Click(object sender, EventArgs e)
        {
            _Giftcard = false;
            _TipoMetodoPagoId = 1;
            _ButtonVariable = 1;
            activarEfectivoTarjeta(1);
            gbxNroTarjeta.Enabled = false;

            btnEfectivo.BackColor = Color.Yellow;
            btnCashTarjeta.BackColor = Color.Transparent;
            btnCliente.BackColor = Color.Transparent;
            btnPersonal.BackColor = Color.Transparent;
            txtEfectivoBs.Focus();
            txtEfectivoBs.SelectAll();
            butElimDescuento.Enabled = true;
            butDescuento.Enabled = true;
        }

        /// <summary>
        /// Card is method 2 and button 2. It enables the card-number group, whose boxes
        /// btnAceptar_Click checks when SFE is active, and selects the card amount box.
        /// </summary>
        private void btnCashTarjeta_Click(object sender, EventArgs e)
        {
            _Giftcard = false;
            _TipoMetodoPagoId = 2;
            _ButtonVariable = 2;
            activarEfectivoTarjeta(2);
            gbxNroTarjeta.Enabled = true;

            btnCashTarjeta.BackColor = Color.Yellow;
            btnEfectivo.BackColor = Color.Transparent;
            btnCliente.BackColor = Color.Transparent;
            btnPersonal.BackColor = Color.Transparent;
            txtTarjetaBs.Focus();
            txtTarjetaBs.SelectAll();
            butElimDescuento.Enabled = true;
            butDescuento.Enabled = true;
        }

        /// <summary>
        /// Staff credit uses client "0002", method 4 and button 4. It clears the card numbers and
        /// takes the gift-card setting from Principal.WL_GIFCARD.
        /// </summary>
        private void btnPersonal_Click(object sender, EventArgs e)
        {
            _Cod_Cliente = "0002";
            _Giftcard = Principal.WL_GIFCARD;
            gbxNroTarjeta.Enabled = false;
            _TipoMetodoPagoId = 4;
            _ButtonVariable = 4;
            txtNroTarjetaFinal.Text = "";
            txtNroTarjetaInicial.Text = "";

            btnPersonal.BackColor = Color.Yellow;
            btnCashTarjeta.BackColor = Color.Transparent;
            btnEfectivo.BackColor = Color.Transparent;
            btnCliente.BackColor = Color.Transparent;
            butElimDescuento.Enabled = true;
            butDescuento.Enabled = true;
            // With UsaPassCxc_cliente, the receivable layout opens at once. Otherwise config key
            // WL_FAC_PASS_CXC decides whether this form is disabled and CamAutorizaFacCxc is
            // opened in place of abrirFormularioCxc.
            if (UsaPassCxc_cliente)
            {
                abrirFormularioCxc();
            }
            else
            {
                bool autorizarContrasenaFacCxC = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FAC_PASS_CXC", Principal.ListaConfig));
                if (autorizarContrasenaFacCxC == true)
                {
                    this.Enabled = false;
                    CamAutorizaFacCxc frmContraFacCxc = new CamAutorizaFacCxc();
                    Funciones.EjecutarForm(MdiParent, frmContraFacCxc);
                }
                else
                {
                    abrirFormularioCxc();
                }
            }
        }

        /// <summary>
        /// Client credit uses client "0001", method 6 and button 3. btnAceptar_Click detects credit
        /// sales by _ButtonVariable 3, not by the method. The authorization flow below is the same
        /// as for staff credit.
        /// </summary>
        private void btnCliente_Click(object sender, EventArgs e)
        {
            _Cod_Cliente = "0001";
            _Giftcard = Principal.WL_GIFCARD;
            gbxNroTarjeta.Enabled = false;
            _TipoMetodoPagoId = 6;
            _ButtonVariable = 3;
            txtNroTarjetaFinal.Text = "";
            txtNroTarjetaInicial.Text = "";

            btnCliente.BackColor = Color.Yellow;
            btnPersonal.BackColor = Color.Transparent;
            btnCashTarjeta.BackColor = Color.Transparent;
            btnEfectivo.BackColor = Color.Transparent;
            butElimDescuento.Enabled = true;
            butDescuento.Enabled = true;
            if (UsaPassCxc_cliente)
            {
                abrirFormularioCxc();
            }
            else
            {
                bool autorizarContrasenaFacCxC = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FAC_PASS_CXC", Principal.ListaConfig));
                if (autorizarContrasenaFacCxC == true)
                {
                    this.Enabled = false;
                    CamAutorizaFacCxc frmContraFacCxc = new CamAutorizaFacCxc();
                    Funciones.EjecutarForm(MdiParent, frmContraFacCxc);
                }
                else
                {
                    abrirFormularioCxc();
                }
            }
        }

        /// <summary>
        /// Clears the text boxes and switches to the receivable layout. It then calls
        /// activarEfectivoTarjeta with the current _ButtonVariable, so a credit button must have
        /// set it first.
        /// </summary>
        public void abrirFormularioCxc()
        {

            limpiarCajasdeTexto();
            HabilitarObjetos("Cuentas por Cobrar");
            activarCuentaPorCobrar();
            activarEfectivoTarjeta(_ButtonVariable);
        }

        /// <summary>
        /// The button caption tells the mode. "&amp;Factura Manual" means the form is in
        /// computerized mode and a click enters manual mode. Any other caption means a click
        /// returns to computerized mode.
        /// </summary>
        private void btnFacturaManual_Click(object sender, EventArgs e)// abrir
        {
            LimpiaColorBotones();
            btnFacturaManual.BackColor = Color.Yellow;
            reinicioBotonesPago();

            if (btnFacturaManual.Text == "&Factura Manual")
            {
                btnFacturaManual.Text = "Factura Computarizada";
                // In manual mode, cash is the only payment button left enabled.
                btnEfectivo.Enabled = false;
                btnCashTarjeta.Enabled = false;
                btnPersonal.Enabled = false;
                // While pagoFacturaManual is true, btnAceptar_Click records a manual invoice,
                // paid in cash (kind 1, which the amount check accepts).
                pagoFacturaManual = true;
                _TipoMetodoPagoId = 1;
                lblModalidadPago.Text = "Modalidad de Pago Factura Manual";
                lblEfectivo.Text = "EFECTIVO";
                btnEfectivo.BackColor = Color.Yellow;
                lblEfectivo.Enabled = true;
                // Both cash boxes start at 0. Only the Bs box can be edited, and the
                // currency-change button stays available.
                txtEfectivoBs.Text = "0";
                txtEfectivoSus.Text = "0";
                txtEfectivoBs.Enabled = true;
                txtEfectivoSus.Enabled = false;
                btnCambioMoneda.Enabled = true;
                txtNit.Visible = true;
                txtNit.Enabled = true;
                txtFactura.Enabled = false;

                // When verificaMesa succeeds, the table form is disabled and a manual-invoice form
                // is opened on it. Otherwise a manual-invoice form is opened on its own.
                if (verificaMesa() == true)
                {
                    frmFacturarMesas.Enabled = false;
                    frmFacturaManualMesas = new FacturaManualMesas();
                    Funciones.EjecutarForm(this.MdiParent, frmFacturaManualMesas);
                }

                else
                {
                    FacturaManualMesas frmFacturaManualMesas2 = new FacturaManualMesas();
                    Funciones.EjecutarForm(this.MdiParent, frmFacturaManualMesas2);
                }
                // This form stays disabled while the manual-invoice form is open, in both
                // branches.
                this.Enabled = false;
            }
            else
            {
                // Leaving manual mode clears the flag, re-enables the payment buttons and restores
                // the cash layout through btnEfectivo_Click.
                btnFacturaManual.Text = "&Factura Manual";
                pagoFacturaManual = false;
                btnEfectivo.Enabled = true;
                btnCashTarjeta.Enabled = true;
                btnPersonal.Enabled = true;
                btnEfectivo_Click(sender, e);
            }
        }

        /// <summary>
        /// Reprints the cashier's last invoice. The password dialog is modal, and its result is
        /// read from the static frmPassReimpresionFactura.passFacturaCorrecto after it closes. A
        /// wrong password does nothing more.
        /// </summary>
        private void btnUltimaFactura_Click(object sender, EventArgs e)
        {
            LimpiaColorBotones();
            btnUltimaFactura.BackColor = Color.Yellow;

            bool passCorrecto = false;
            PassReimpresionFactura pPassReimpresionFactura = new PassReimpresionFactura();
            pPassReimpresionFactura.ShowDialog();
            passCorrecto = PassReimpresionFactura.frmPassReimpresionFactura.passFacturaCorrecto;

            if (passCorrecto == true)
            {
                DataTable dtUltimaFacturaCajero;
                // The last invoice is looked up by _NumHabilitacionCajero. When none exists, a
                // warning is shown and no reprint form opens.
                dtUltimaFacturaCajero = _FacturarControlador.ObtieneUltimaFacturaCajeroSFE(Convert.ToInt32(_NumHabilitacionCajero));

                if (dtUltimaFacturaCajero.Rows.Count > 0)
                {
                    frmFacturarMesas.Enabled = false;

                    // Principal.ActivaSFE chooses between the SFE reprint form and the classic
                    // one. The table form is disabled before either opens.
                    if (Principal.ActivaSFE == true)
                    {
                        ReimpresionUltimaFacturaSFE frmReimprimirUltimaFacturaSFE = new ReimpresionUltimaFacturaSFE();
                        Funciones.EjecutarForm(MdiParent, frmReimprimirUltimaFacturaSFE);
                    }
                    else
                    {
                        ReimpresionUltimaFactura frmReimprimirUltimaFactura = new ReimpresionUltimaFactura();
                        Funciones.EjecutarForm(this.MdiParent, frmReimprimirUltimaFactura);
                    }
                }
                else
                {
                    MessageBox.Show("No existe ninguna factura emitida, revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
            }
        }

        private void btnSalir_Click(object sender, EventArgs e)
        {
            // Calls ObtieneListadoMesasFacturar for the current table with false before closing.
            // buscarmesa makes the same call with true to load the accounts.
            var lResult = _CamVentasLocalControlador.ObtieneListadoMesasFacturar(nroMesa, false);
            this.Close();
        }
        #endregion


        #region Eventos

        private void txtRazonSocial_KeyUp(object sender, KeyEventArgs e)
        {
         
        }

       /// <summary>
       /// With cancelar and MenuBarras both true, the main menu is enabled and shown again. A
       /// non-separate invoice then returns to the command-section form with focus on its command
       /// box. A separate invoice shows the sales submenu. MenuBarras is always cleared.
       /// </summary>
       private void CamFrmFacturarMesa_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (cancelar == true)
            {
                if (Principal.MenuBarras == true)
                {
                    Principal.menuPrin.Enabled = true;
                    MenuPrincipal.MPrincipal.Visible = true;
                }
            }

            if (facturaSeparada == false)
            {
                CamFrmVentasComandasSeccion.camFrmVentasComandasSeccion.Visible = true;
                CamFrmVentasComandasSeccion.camFrmVentasComandasSeccion.txtComanda.Focus();
            }
            else
                SubMenuVentas.SMVentas.Visible = true;
            Principal.MenuBarras = false;
           
        }

        #endregion


        #region Funciones
        /// <summary>
        /// Reads the table number from the search box and clears both grids and the boxes first. An
        /// empty search box leaves nroMesa at 0 and loads nothing. It depends on the state of
        /// filaSeleccionada and _TipoMetodoPagoId.
        /// </summary>
        public void buscarmesa()
        {
            nroMesa = Funciones.convertirEntero(txtMesaBuscar.Text);
            limpiarGridDetalle();
            limpiarGridMesas();
            limpiarCajasdeTexto();

            if (txtMesaBuscar.Text != "")
            {
                //Si no existe la mesa no devuelve nada y da error segun el gerente ya no chequea eso , dijo que siempre debe existir la mesa.
                dtMesa = _CamVentasLocalControlador.ObtieneListadoMesasFacturar(nroMesa, true);

                if (dtMesa.Rows.Count > 0)
                {
                    llenarGridMesas();

                    // Rows counts the header, so 2 means exactly one account. Its account number
                    // is read from column 5 of row 1.
                    if (gridMesas.Rows < 3 && gridMesas.Rows > 1)
                    {
                        cuenta = Convert.ToInt32(gridMesas.Cell(1, 5).Text);
                        filaSeleccionada = 1;
                    }
                    else
                    {
                        if (gridMesas.Rows > 1)
                        {
                            String pedidoCuentaFacturar = gridMesas.Cell(1, 1).Text;

                            if (pedidoCuentaFacturar != "")
                            {
                                // With several accounts, the account is taken from the selected
                                // row, but only when row 1 shows a table number. llenarGridMesas
                                // has just set filaSeleccionada to 1, so this reads row 1.
                                cuenta = Funciones.convertirEntero(gridMesas.Cell(filaSeleccionada, 5).Text);
                            }
                        }
                    }

                    // The detail grid is filled with the products of this table and account.
                    dtMesaDetalle = _CamVentasLocalControlador.GridProductosPedidoCuenta(nroMesa, cuenta);
                    llenarGridDetalle();

                    // The selected row's amount goes into the box for the current method. For
                    // example, method 2 with amount 150 puts 150 in the card box. Total, net and
                    // amount handed over get the same 150.
                    if (_TipoMetodoPagoId == 1)
                        txtEfectivoBs.Text = gridMesas.Cell(filaSeleccionada, 3).Text;
                    else if (_TipoMetodoPagoId == 2)
                        txtTarjetaBs.Text = gridMesas.Cell(filaSeleccionada, 3).Text;
                    else if (_TipoMetodoPagoId == 3 || _TipoMetodoPagoId == 4)
                        txtCreditoBs.Text = gridMesas.Cell(filaSeleccionada, 3).Text;
                    txtTotal.Text = gridMesas.Cell(filaSeleccionada, 3).Text;
                    txtNetoPagar.Text = gridMesas.Cell(filaSeleccionada, 3).Text;
                    txtEntregadoBs.Text = gridMesas.Cell(filaSeleccionada, 3).Text;
                }
                else
                {
                    // The "no account" warning is skipped while VentaConcluida is true, which is
                    // the case during the reload after a sale.
                    if (VentaConcluida == false)
                        MessageBox.Show("La mesa seleccionada no tiene cuenta, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                nroMesa = 0;
            }
        }

        /// <summary>
        /// Sets headers, widths and alignment with redrawing off, then cuts the grid back to its
        /// header row. Column 0 is hidden by a width of 0. It also hides detail columns 2 and 5,
        /// which ConstruyendoGrillaDetalle makes visible again.
        /// </summary>
        private void ConstruyendoGrillaMesas()
        {
            gridMesas.AutoRedraw = false;
            gridMesas.Column(0).Width = 0;
            gridMesas.Cell(0, 1).Text = "Mesa";
            gridMesas.Cell(0, 2).Text = "Comanda";
            gridMesas.Cell(0, 3).Text = "Monto";
            gridMesas.Cell(0, 4).Text = "Fecha/Hora";
            gridMesas.Cell(0, 5).Text = "Cuenta";

            gridMesas.Column(1).Width = 40;
            gridMesas.Column(2).Width = 65;
            gridMesas.Column(3).Width = 75;
            gridMesas.Column(4).Width = 130;

            gridDetalle.Column(2).Visible = false;
            gridDetalle.Column(5).Visible = false;
            gridMesas.Column(1).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            gridMesas.Column(2).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            gridMesas.Column(3).Alignment = FlexCell.AlignmentEnum.RightBottom;
            gridMesas.Column(4).Alignment = FlexCell.AlignmentEnum.RightBottom;
            gridMesas.Column(5).Alignment = FlexCell.AlignmentEnum.RightBottom;
            gridMesas.AutoRedraw = true;
            gridMesas.Refresh();
            gridMesas.Rows = 1;
        }

        /// <summary>
        /// Grilla is set to 25 columns and only a header row. gridDetalle gets 17 labelled columns,
        /// but only 2 to 5 are visible: quantity, description, unit price and "Debe". The hidden
        /// columns still hold values that other code reads, such as the table number in column 14
        /// that btnAceptar_Click uses.
        /// </summary>
        private void ConstruyendoGrillaDetalle()
        {
            Grilla.Cols = 25;
            Grilla.Rows = 1;

            gridDetalle.AutoRedraw = false;
            gridDetalle.Column(0).Width = 0;
            gridDetalle.Cell(0, 1).Text = "Codigo";
            gridDetalle.Cell(0, 2).Text = "Cant.";
            gridDetalle.Cell(0, 3).Text = "Descripción";
            gridDetalle.Cell(0, 4).Text = "Precio Unit.";
            gridDetalle.Cell(0, 5).Text = "Debe";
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

            gridDetalle.Column(2).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            gridDetalle.Column(4).Alignment = FlexCell.AlignmentEnum.RightBottom; //alineando a la derecha
            gridDetalle.Column(5).Alignment = FlexCell.AlignmentEnum.RightBottom; //alineando a la derecha
            gridDetalle.Column(6).Alignment = FlexCell.AlignmentEnum.CenterCenter; //centrando columna de la grilla
            gridDetalle.Cell(0, 4).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            gridDetalle.Cell(0, 5).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            gridDetalle.AutoRedraw = true;
            gridDetalle.Refresh();
            gridDetalle.Rows = 1;


        }

        /// <summary>
        /// Rebuilding the grid clears it, because ConstruyendoGrillaMesas leaves only the header
        /// row. The text boxes are cleared as well.
        /// </summary>
        private void limpiarGridMesas()
        {
            ConstruyendoGrillaMesas();
            gridMesas.Refresh();
            limpiarCajasdeTexto();//no hay mesas no hay cuenta 
        }

        /// <summary>
        /// Clears the detail grid by rebuilding it down to the header row, and clears the text
        /// boxes.
        /// </summary>
        private void limpiarGridDetalle()
        {
            ConstruyendoGrillaDetalle();
            gridDetalle.Refresh();
            limpiarCajasdeTexto();
        }

        /// <summary>
        /// dtMesa must already be loaded. The grid is rebuilt, then one row is added for each
        /// dtMesa row with table, command, amount, date and account in columns 1 to 5. The first
        /// data row is then selected and coloured.
        /// </summary>
        public void llenarGridMesas()
        {
            limpiarGridMesas();

            gridMesas.AutoRedraw = false;

            for (int i = 0; i < dtMesa.Rows.Count; i++)
            {
                // Each pass grows the grid by one row and writes into the new last row, Rows - 1.
                gridMesas.Rows = gridMesas.Rows + 1;
                gridMesas.Cell(gridMesas.Rows - 1, 1).Text = Convert.ToString(dtMesa.Rows[i]["MESA"]);
                gridMesas.Cell(gridMesas.Rows - 1, 2).Text = Convert.ToString(dtMesa.Rows[i]["COMANDA"]);
                gridMesas.Cell(gridMesas.Rows - 1, 3).Text = Convert.ToString(dtMesa.Rows[i]["MONTO"]);
                gridMesas.Cell(gridMesas.Rows - 1, 4).Text = Convert.ToString(dtMesa.Rows[i]["FECHA_HORA_REGISTRO"]);
                gridMesas.Cell(gridMesas.Rows - 1, 5).Text = Convert.ToString(dtMesa.Rows[i]["CUENTA"]);
            }

            // Resets the selection to row 1 every time, so callers that use filaSeleccionada after
            // filling the grid always work on the first account.
            filaSeleccionada = 1;
            gridMesas.Range(filaSeleccionada, 1, filaSeleccionada, 2).SelectCells();
            gridMesas.Row(filaSeleccionada).AutoFit();
            gridMesas.Cell(filaSeleccionada, 1).ForeColor = Color.DodgerBlue;
            gridMesas.Cell(filaSeleccionada, 2).ForeColor = Color.DodgerBlue;
            gridMesas.Cell(filaSeleccionada, 3).ForeColor = Color.DodgerBlue;
            gridMesas.Cell(filaSeleccionada, 4).ForeColor = Color.DodgerBlue;
            gridMesas.Cell(filaSeleccionada, 5).ForeColor = Color.DodgerBlue;
            gridMesas.AutoRedraw = true;
            gridMesas.Refresh();
        }
        #endregion

    }
}
