/*
 * Event handlers for a sales form built around the product grid dgwProductos. They remove rows
 * (including the child rows of a special combo), open helper forms for quantity, extras, advances,
 * vales, reprints and deliveries, and load a post-pay order into the grid. The main path is
 * button34_Click: it runs a chain of checks (vale balance, executable version against the database
 * version, institutional credit, pending cash closings, invoice dosage), copies the grid into
 * grid2 and hands grid2, totals, vales and customer data to a Facturar form. While a child form is
 * open, this form or frmFacturacionBarras is disabled, and the child's close or confirm handler
 * re-enables it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace VelleLio
{
    public partial class FacturacionBarras: System.Windows.Forms.Form
    {
        /// <summary>
        /// Deletes the current row after a Yes answer and then recalculates the totals with
        /// FuncionRecalculo. In delivery mode only that row goes. Otherwise, if the row is a
        /// first-level special combo, every second-level row carrying the same Nrocomboespecial
        /// value is also removed.
        /// </summary>
        void button30_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("¿Esta Seguro de eliminar el producto?", "Eliminar Registro", CommonClass.Funciones.BotonesG);

            // The deletion needs a Yes answer and at least one grid row.
            if (result == DialogResult.Yes & dgwProductos.Rows.Count > 0)
            {
                if (varDelivery == true)
                {
                    dgwProductos.Rows.Remove(this.dgwProductos.CurrentRow);
                    dgwProductos.Select();
                    FuncionRecalculo();
                }
                else
                {
                    // The row index is captured before any removal so that the cells below are
                    // still read from the selected row.
                    int fila = dgwProductos.CurrentRow.Index;

                    if (Principal.WL_RECETA == true)
                    {
                        // With recipes enabled, the product's required supplies are queried and
                        // the row is removed whether or not it has any.
                        System.Data.DataTable vdt_Insumosarecetear = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(dgwProductos.Rows[fila].Cells["Cant"].EditedFormattedValue.ToString()), dgwProductos.Rows[fila].Cells["Codigo"].EditedFormattedValue.ToString());

                        if (vdt_Insumosarecetear.Rows.Count >= 0)
                        {
                            string vS_CodComboid = "";
                            decimal vD_CantidadComboid = 0;
                            string vS_NroCombo = "";
                            // A row whose Nivelcombo equals comboEspecialnivel1 is the head of a
                            // combo. Its Nrocomboespecial value links it to the rows at
                            // comboEspecialnivel2 level.
                            if (dgwProductos.Rows[fila].Cells["Nivelcombo"].EditedFormattedValue.ToString() == comboEspecialnivel1)
                            {
                                vS_CodComboid = dgwProductos.Rows[fila].Cells["Codigo"].EditedFormattedValue.ToString();
                                // Convert.ToDecimal throws a FormatException if the Cant text is
                                // not a valid number.
                                vD_CantidadComboid = Convert.ToDecimal(dgwProductos.Rows[fila].Cells["Cant"].EditedFormattedValue.ToString());
                                vS_NroCombo = dgwProductos.Rows[fila].Cells["Nrocomboespecial"].EditedFormattedValue.ToString();
                                // The head row is removed first, so the loop below scans only the
                                // rows that remain.
                                dgwProductos.Rows.Remove(this.dgwProductos.CurrentRow);

                                for (int count = 0; count < dgwProductos.Rows.Count; count++)
                                {
                                    if (dgwProductos.Rows[count].Cells["Nivelcombo"].EditedFormattedValue.ToString() == comboEspecialnivel2 && dgwProductos.Rows[count].Cells["Nrocomboespecial"].EditedFormattedValue.ToString() == vS_NroCombo)
                                    {
                                        // RemoveAt shifts every later row up by one, so count is
                                        // stepped back to re-check the same index. With matching
                                        // rows at 2 and 3, removing 2 moves the old 3 to 2, and
                                        // count goes 2 to 1 and back to 2, so that row is still
                                        // checked.
                                        dgwProductos.Rows.RemoveAt(count);
                                        count--;
                                    }
                                }
                            }
                            else
                            {
                                dgwProductos.Rows.Remove(this.dgwProductos.CurrentRow);
                            }
                            // Totals are recomputed only after all linked rows are gone.
                            FuncionRecalculo();
                        }
                    }
                    else
                    {
                        // Same combo removal as the recipe branch, but no supply lookup is made.
                        string vS_CodComboid = "";
                        decimal vD_CantidadComboid = 0;
                        string vS_NroCombo = "";
                        if (dgwProductos.Rows[fila].Cells["Nivelcombo"].EditedFormattedValue.ToString() == comboEspecialnivel1)
                        {
                            vS_CodComboid = dgwProductos.Rows[fila].Cells["Codigo"].EditedFormattedValue.ToString();
                            vD_CantidadComboid = Convert.ToDecimal(dgwProductos.Rows[fila].Cells["Cant"].EditedFormattedValue.ToString());
                            vS_NroCombo = dgwProductos.Rows[fila].Cells["Nrocomboespecial"].EditedFormattedValue.ToString();
                            dgwProductos.Rows.Remove(this.dgwProductos.CurrentRow);

                            for (int count = 0; count < dgwProductos.Rows.Count; count++)
                            {
                                // Stepping back after RemoveAt keeps adjacent child rows of the
                                // same combo from being skipped.
                                if (dgwProductos.Rows[count].Cells["Nivelcombo"].EditedFormattedValue.ToString() == comboEspecialnivel2 && dgwProductos.Rows[count].Cells["Nrocomboespecial"].EditedFormattedValue.ToString() == vS_NroCombo)
                                {
                                    dgwProductos.Rows.RemoveAt(count);
                                    count--;
                                }
                            }
                        }
                        else
                        {
                            dgwProductos.Rows.Remove(this.dgwProductos.CurrentRow);
                        }
                        FuncionRecalculo();
                    }
                }
            }
        }

        /// <summary>
        /// b3 has two roles, chosen by its caption. As "CAMBIAR CANTIDAD" it opens a calculator to
        /// change the current row's quantity. With any other caption it opens the advances form.
        /// </summary>
        void button3_Click(object sender, EventArgs e)
        {
            if(b3.Text== "CAMBIAR CANTIDAD")
            {
                frmCalculadora = new Calculadora();
                // The calculator's button2 is wired to this form's button2_Click before the row is
                // checked, so a calculator is created even when it is not shown.
                frmCalculadora.button2.Click += new EventHandler(button2_Click);

                int fila = this.dgwProductos.CurrentRow.Index;
                if (fila >= 0)
                {
                    // The calculator opens only for a row with a non-empty barcode. This form
                    // stays disabled until something re-enables it.
                    if (dgwProductos.Rows[fila].Cells["CodigoBarra"].EditedFormattedValue.ToString() != "")
                    {
                        frmFacturacionBarras.Enabled = false;
                        CommonClass.Funciones.EjecutarForm(this.MdiParent, frmCalculadora, false);
                    }
                }
            }
            else
            {
                Anticipos frmAnticipos = new Anticipos();
                CommonClass.Funciones.EjecutarForm(this.MdiParent, frmAnticipos, false);
            }
        }

        private void grid1_Click(object Sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Opens the Agregados form for the current row. It first works out how many pieces and
        /// sodas are still free for the row, then passes both those remaining counts and the full
        /// counts.
        /// </summary>
        private void ButtonExtras_Click(object sender, EventArgs e)
        {
            frmAgregados = new Agregados();
            frmAgregados.Aceptar.Click += new System.EventHandler(btnAceptar_Click);
            int fila = this.dgwProductos.CurrentRow.Index;
            frmAgregados.CodigoProducto = this.dgwProductos.Rows[fila].Cells["Codigo"].EditedFormattedValue.ToString();
            int SodasProducto = 0;
            // encontrado keeps the first matching row of dtProdSodas. A product with no match
            // there counts as one soda per unit.
            bool encontrado = false;
            foreach(System.Data.DataRow dr in dtProdSodas.Rows)
            {
                if(this.dgwProductos.Rows[fila].Cells["Codigo"].EditedFormattedValue.ToString() == dr["COD_PRODUCTO"].ToString() && !encontrado)
                {
                    SodasProducto = Convert.ToInt16(dr["NRO_SODAS"]);
                    encontrado = true;
                }
            }

            if (!encontrado)
                SodasProducto = 1;

            // The pieces still free are scaled by 1000: Cant minus the sum of the numbers listed
            // in Presa. With Cant 3 and Presa listing numbers that sum to 1, this gives 1000 * 2 =
            // 2000. Convert.ToInt32 on a double rounds to the nearest integer, with halves going
            // to the even value.
            frmAgregados.CantidadProductoPresa = 1000
                                                 * Convert.ToInt32((Convert.ToDouble(
                                                                       this.dgwProductos.Rows[fila].Cells["Cant"].
                                                                           EditedFormattedValue.ToString()) -
                                                                   SumaNumerosdeCadena(
                                                                       this.dgwProductos.Rows[fila].Cells["Presa"].
                                                                           EditedFormattedValue.ToString())));

            // Sodas still free on this row: sodas per product times Cant, minus sodas listed in
            // Soda. With 2 sodas per product, Cant 3 and one listed: 2 * 3 - 1 = 5.
            frmAgregados.CantidadProductoSoda = Convert.ToInt32(SodasProducto * Convert.ToInt32(Convert.ToDouble(this.dgwProductos.Rows[fila].Cells["Cant"].EditedFormattedValue.ToString())) -
                                                                    SumaNumerosdeCadena(this.dgwProductos.Rows[fila].Cells["Soda"].EditedFormattedValue.ToString()));
            // The full totals before anything is assigned: with Cant 3, 1000 * 3 = 3000 for pieces
            // and sodas per product times 3 for sodas.
            frmAgregados.auxCantidadProductoPresa = 1000
                                                 * Convert.ToInt32((Convert.ToDouble(
                                                                       this.dgwProductos.Rows[fila].Cells["Cant"].
                                                                           EditedFormattedValue.ToString())));

            frmAgregados.auxCantidadProductoSoda = SodasProducto * Convert.ToInt32((Convert.ToDouble(this.dgwProductos.Rows[fila].Cells["Cant"].EditedFormattedValue.ToString())));

            // All eight extras buttons start enabled on every opening.
            frmAgregados.btnextras_1.Enabled = true;
            frmAgregados.btnextras_2.Enabled = true;
            frmAgregados.btnextras_3.Enabled = true;
            frmAgregados.btnextras_4.Enabled = true;
            frmAgregados.btnextras_5.Enabled = true;
            frmAgregados.btnextras_6.Enabled = true;
            frmAgregados.btnextras_7.Enabled = true;
            frmAgregados.btnextras_8.Enabled = true;
            CommonClass.Funciones.EjecutarForm(this.MdiParent, frmAgregados, false);
            // The text fields are filled after EjecutarForm returns. The "global" copies hold the
            // Presa and Soda text passed through ConvierteEspacios, while txt1 and txt2 show the
            // raw cell text.
            frmAgregados.txt1global = ConvierteEspacios(this.dgwProductos.Rows[fila].Cells["Presa"].EditedFormattedValue.ToString());
            frmAgregados.txt2global = ConvierteEspacios(this.dgwProductos.Rows[fila].Cells["Soda"].EditedFormattedValue.ToString());
            frmAgregados.txt1.Text = this.dgwProductos.Rows[fila].Cells["Presa"].EditedFormattedValue.ToString();
            frmAgregados.txt2.Text = this.dgwProductos.Rows[fila].Cells["Soda"].EditedFormattedValue.ToString();
            // n2 shows the same remaining soda count as CantidadProductoSoda.
            frmAgregados.n2.Text = (SodasProducto *
                Convert.ToInt32(Convert.ToDouble(
                                      this.dgwProductos.Rows[fila].Cells["Cant"].EditedFormattedValue.ToString())) -
                                 SumaNumerosdeCadena(
                                     this.dgwProductos.Rows[fila].Cells["Soda"].EditedFormattedValue.ToString())).

                    ToString();
            frmAgregados.txt3.Text = this.dgwProductos.Rows[fila].Cells["Extras"].EditedFormattedValue.ToString();
        }

        void button2_Click_1(object sender, EventArgs e)
        {
            int Fila = this.dgwProductos.CurrentRow.Index;
        }

        /// <summary>
        /// Empties the whole product grid and then closes the accounts-receivable form held in
        /// frmCxC.
        /// </summary>
        void BTNCONCLUIR_Click(object sender, System.EventArgs e)
        {
            this.dgwProductos.Rows.Clear();
            frmCxC.Close();
        }

        /// <summary>
        /// Attached to the Facturar form's FormClosing in button34_Click. It re-enables this form,
        /// which was disabled before Facturar was shown, unless a sale is being finished.
        /// </summary>
        void Facturar_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (FinalizandoVenta == false)
            {
                FinalizandoVenta = false;
                this.Enabled = true;
            }
        }
        /// <summary>
        /// Starts invoicing for the current grid. Any failed check returns before grid2 is handed
        /// on. The caption of b1 picks the flow: "FACTURACION" opens Facturar, "VALES" opens the QR
        /// vale form, and anything else opens the product-vale data form.
        /// </summary>
        public void button34_Click(object sender, EventArgs e)
        {
            // CodigoCafc and FechaEmision are cleared at the start of each attempt.
            CodigoCafc = null;
            FechaEmision = null;
            //Parte de Valida si el pedido supera el monto del VALE Digital
            if (EsVale && Convert.ToDecimal(Saldo.Text) > 0)
            {
                MessageBox.Show("El monto del pedido NO debe ser MENOR al monto del VALE, revise");
                return;
            }
            // ValidaVersionProceso returns true when the executable is older than the version
            // recorded in the database, which blocks the sale.
            if (ValidaVersionProceso())
            {
                return;
            }
            // verificamos si es venta institucional.
            if (esVentaInstitucional && !empleadoInsEncontrado.Contado)
            {
                if (Convert.ToDouble(lblSaldoDisponible.Text) < 0 && !frmFacturacionBarras.empleadoInsEncontrado.Contado)
                {
                    MessageBox.Show("Disminuya productos supero el monto del Credito Asignado!!!");
                    b1.Enabled = false;
                    return;
                }
            }

            // ADICIONADO PARA BORRAR EL PRODUCTO QUE SE COMPRA Y VIENE CON CANTIDAD 0 
            // QUE MUETRA EL SCANNER.
            EliminarfilaCantCero();
            // grid2 mirrors dgwProductos with row 0 left unwritten: grid row i goes to grid2 row i
            // + 1 in 20 fixed columns. The last grid row, the new-entry row, is not copied. With
            // three products Count is 4, grid2 gets 4 rows and rows 1 to 3 are filled.
            grid2.Rows = this.dgwProductos.Rows.Count;
            for (int i = 0; i < dgwProductos.Rows.Count - 1; i++)
            {
                grid2.Cell(i + 1, 1).Text = this.dgwProductos.Rows[i].Cells["Codigo"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 2).Text = this.dgwProductos.Rows[i].Cells["Cant"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 3).Text = this.dgwProductos.Rows[i].Cells["Descripcion"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 4).Text = this.dgwProductos.Rows[i].Cells["PrecioUnit"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 5).Text = this.dgwProductos.Rows[i].Cells["Debe"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 6).Text = this.dgwProductos.Rows[i].Cells["CodReferencia"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 7).Text = this.dgwProductos.Rows[i].Cells["CodVales"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 8).Text = this.dgwProductos.Rows[i].Cells["Presa"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 9).Text = this.dgwProductos.Rows[i].Cells["Soda"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 10).Text = this.dgwProductos.Rows[i].Cells["Producto"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 11).Text = this.dgwProductos.Rows[i].Cells["Locallevar"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 12).Text = this.dgwProductos.Rows[i].Cells["Extras"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 13).Text = this.dgwProductos.Rows[i].Cells["Nit"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 14).Text = this.dgwProductos.Rows[i].Cells["Nrocomboespecial"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 15).Text = this.dgwProductos.Rows[i].Cells["Nivelcombo"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 16).Text = this.dgwProductos.Rows[i].Cells["Nrocomboespecial2"].EditedFormattedValue.ToString();

                grid2.Cell(i + 1, 17).Text = this.dgwProductos.Rows[i].Cells["Mayorunitario"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 18).Text = this.dgwProductos.Rows[i].Cells["Equivalenciadetalle"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 19).Text = this.dgwProductos.Rows[i].Cells["Montoice"].EditedFormattedValue.ToString();
                grid2.Cell(i + 1, 20).Text = this.dgwProductos.Rows[i].Cells["Iceproductoequival"].EditedFormattedValue.ToString();
            }
            EsFacturaManual = false;
            if (b1.Text == "FACTURACION")
            {
                // The "Mostrador" registry value is read as an integer, turned into a bool and
                // negated, so "1" sends false and "0" sends true.
                System.Data.DataTable dt = HabCajero.verificaUltimaFacturaEmitida(Principal.idUsuarioPrincipal, !Convert.ToBoolean(Convert.ToInt32(CommonClass.Funciones.leerRegedit("Mostrador"))));

                if (dt.Rows.Count > 0)
                {
                    // A non-empty first cell means there are pending cash closings. Each row's
                    // columns 3, 2 and 1 (name, shift, date) are listed and the sale is refused.
                    if (Convert.ToString(dt.Rows[0][0]) != "")
                    {
                        string mensaje = "Usted Tiene Cierre(s) de Caja Pendiente de fecha(s): \n ";
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            mensaje += Convert.ToString(dt.Rows[i][3]) + " Turno: " + Convert.ToString(dt.Rows[i][2]) + " de Fecha: " + Convert.ToDateTime(dt.Rows[i][1]) + " \n ";
                        }

                        MessageBox.Show(mensaje + " Realice el cierre de Caja, Luego habilite al Cajero para iniciar las Ventas", "Mensaje al Usuario");
                        return;
                    }
                    else
                    {
                        System.Data.DataTable dtCierreCaja = HabControlador.obtieneCajerosSinCierreCaja(Sucursal, idUsuario);
                        if (dtCierreCaja.Rows.Count > 0)
                        {
                            // A TURNO of false marks the operator shift. While the morning shift
                            // still exists, a result of "1" with a zero count means the morning
                            // inventory has not been counted, so the sale is blocked.
                            if (!Convert.ToBoolean(dtCierreCaja.Rows[0]["TURNO"]))
                            { // VERIFICA SI ES Operador Turno = 0 Y SI AUN ES EL TURNO MAÑANA SINO LO PASA.
                                if (existenciaTurnoManana)
                                { // VERIFICA SI SE AUTORIZO INVENTARIO TURNO MAÑANA.
                                    System.Data.DataTable dtVerifica = HabCajero.VerificaExistenciaManana();
                                    if (dtVerifica.Rows[0][0].ToString() == "1" && Convert.ToInt32(dtVerifica.Rows[0][1].ToString()) == 0)
                                    {
                                        MessageBox.Show("Realice el Conteo de Inventario del turno Mañana, y luego Continuara con su Venta");
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {

                    // When no closings are pending but invoicing has started, the sale is refused
                    // if the first cashier without a closing has a FECHA_HORA from a day before
                    // the server's date. All such cashiers are listed.
                    System.Data.DataTable dtInicio = IFacturacion.ObtieneInicioFacturacion(idUsuario, false);
                    if (dtInicio.Rows.Count > 0)
                    {
                        System.Data.DataTable dtCierreCaja = HabControlador.obtieneCajerosSinCierreCaja(Sucursal, idUsuario);
                        if (dtCierreCaja.Rows.Count > 0)
                        {
                            if (Convert.ToDateTime(dtCierreCaja.Rows[0]["FECHA_HORA"]).Date < FechaHoraServidor.Date)
                            {
                                string usuarios = "";
                                for (int i = 0; i < dtCierreCaja.Rows.Count; i++)
                                {
                                    usuarios += dtCierreCaja.Rows[i]["USUARIO"].ToString() + " - ";
                                }
                                MessageBox.Show("El cajero(s) " + usuarios + "\nNo realizaron cierre de Caja de fecha " + Convert.ToDateTime(dtCierreCaja.Rows[0]["FECHA_HORA"]) + "\n Realice el cierre de Caja para Continuar");
                                return;
                            }
                        }
                    }
                }
                // A branch dosage is required. A null or empty table stops the sale.
                dtDosificaciones = IFacturacion.ObtieneDosificacion(CodSuc, false);
                if (dtDosificaciones == null || dtDosificaciones.Rows.Count == 0)
                {
                    MessageBox.Show("No existe dosificacion para la sucursal", "Mensaje al Usuario");
                    return;
                }
                if (dtDosificaciones != null)
                {
                    if (dtDosificaciones.Rows.Count > 1)
                    {
                    }
                }
                // More than one grid2 row means at least one product was copied, since row 0 holds
                // none.
                if (grid2.Rows > 1)
                {
                    // This form stays disabled until Facturar_FormClosing re-enables it.
                    this.Enabled = false;
                    // A new Facturar is created only when Facturar.VentaConcluida is true.
                    // Otherwise the existing frmFacturar instance is reused as it is.
                    if (Facturar.VentaConcluida)
                    {
                        string sw = "";
                        frmFacturar = new Facturar();
                        sw = dtDosificaciones.Rows[0]["NUM_AUTORIZACION"].ToString();
                        // The invoice label is taken from the first dosage row.
                        frmFacturar.lblFacComputarizada.Text = dtDosificaciones.Rows[0]["FACTURA"].ToString();
                    }
                    frmFacturar.Delivery();

                    frmFacturar.button8.Click += new System.EventHandler(button8_Click);
                    frmFacturar.button5.Click += new System.EventHandler(button5_Click);
                    frmFacturar.buttonCuentasPorCobrar.Enabled = true;
                    frmFacturar.FormClosing += new FormClosingEventHandler(Facturar_FormClosing);
                    frmFacturar.contadorEmpresas = facturaNumerodeEmpresas();
                    // A table order (nroMesa non-zero) passes its number and table data on to
                    // Facturar.
                    if (frmFacturacionBarras.nroMesa != 0)
                    {
                        frmFacturar.nroMesa = frmFacturacionBarras.nroMesa;
                        frmFacturar.dtMesa = frmFacturacionBarras.dtMesa;
                    }

                    string maquina = System.Environment.MachineName;
                    string usuario = Principal.idUsuarioPrincipal;
                    System.Data.DataTable dtInicioFacturacion = IFacturacion.ObtieneInicioFacturacion(usuario, false);
                    // Binds the cashier to a terminal. If the stored terminal is empty, this
                    // machine is recorded and the table is read again. Only a cashier whose stored
                    // terminal equals this machine gets the setup below; otherwise a warning is
                    // shown and groupBox5 is hidden.
                    System.Data.DataTable vDT_TerminalCajeros = IFacturacion.VerificaTerminalCajeros(Principal.idUsuarioPrincipal, CodSuc);

                    if (dtInicioFacturacion.Rows.Count > 0 & vDT_TerminalCajeros.Rows.Count > 0)
                    {
                        if (vDT_TerminalCajeros.Rows[0][0].ToString() == "")
                            IFacturacion.InsertaTerminalCajeros(Principal.idUsuarioPrincipal, CodSuc, maquina);

                        vDT_TerminalCajeros = IFacturacion.VerificaTerminalCajeros(Principal.idUsuarioPrincipal, CodSuc);

                        if (vDT_TerminalCajeros.Rows[0][0].ToString() == maquina)
                        {
                            frmFacturar.radioButton2.Checked = true;
                            frmFacturar.registrar.Visible = false;
                            frmFacturar.button8.Visible = true;
                            frmFacturar.groupBox3.Visible = false;
                        }
                        else
                        {
                            MessageBox.Show("Este Cajero ya Inicio Sesión en la Terminal " + vDT_TerminalCajeros.Rows[0][0].ToString());
                            frmFacturar.groupBox5.Visible = false;
                        }

                    }
                    else
                        frmFacturar.groupBox5.Visible = false;

                    // Facturar is launched before its totals are set. The fields below are
                    // assigned on the already-launched instance.
                    CommonClass.Funciones.EjecutarForm(this.MdiParent, frmFacturar, false);
                    // total is Bs plus ICE, while SinIcetotal is Bs alone. lbldescuento holds a
                    // fraction, so 0.10 becomes a porcentajeDesc of 10.
                    frmFacturar.total = TipoDouble(Bs.Text) + TipoDouble(this.Ice.Text);
                    frmFacturar.Ice = TipoDouble(this.Ice.Text);
                    frmFacturar.SinIcetotal = TipoDouble(Bs.Text);
                    frmFacturar.porcentajeDesc = (TipoDouble(lbldescuento.Text) * 100);
                    frmFacturar.porcentajeDesc = (TipoDouble(lbldescuento.Text) * 100);
                    frmFacturar.dtDosificacion = dtDosificaciones;
                    frmFacturar.dtProductosEmpresas = dtProductosEmpresas;
                    frmFacturar.EsVentaInstitucional = esVentaInstitucional;

                    frmFacturar.txtTotal.Text = frmFacturar.total.ToString("##,##0.00");
                    frmFacturar.txtIce.Text = frmFacturar.Ice.ToString("##,##0.00");
                    frmFacturar.txtSinIceTotal.Text = frmFacturar.SinIcetotal.ToString("##,##0.00");
                    frmFacturar.Porcentaje.Text = frmFacturar.porcentajeDesc.ToString("##,##0.00");

                    // The discount applies only to the amount without ICE. Porcentaje is read back
                    // from its formatted text. With Bs 100, ICE 5 and 10 percent: 100 - 100 * 10 /
                    // 100 = 90, plus 5 gives 95.
                    double NetoADescontar = frmFacturar.SinIcetotal - frmFacturar.SinIcetotal * TipoDouble(frmFacturar.Porcentaje.Text) / 100;
                    NetoADescontar += frmFacturar.Ice;

                    frmFacturar.Total_Neto.Text = NetoADescontar.ToString("##,##0.00");

                    double vdD_TotalVales = 0;
                    frmFacturar.PosicionInicial();
                    // Facturar's grid1 is reset to a single row before the vales are added.
                    frmFacturar.grid1.Rows = 1;
                    frmFacturar.grid1.Refresh();

                    //GRID DE VALES
                    Facturar.frmFacturar.butValesAdd.Visible = false;
                    // Each current vale row (VALOR, COD_REFERENCIA, COD_VALE, COD_CLIENTE) is
                    // passed to Facturar, and the add-vale button is shown only once at least one
                    // row has been added.
                    if (ValorValeCopia != 0)
                    {
                        for (int i = 0; i < GridValeVigente.Rows.Count; i++)
                        {
                            frmFacturar.AsignaVale(Convert.ToDouble(GridValeVigente.Rows[i]["VALOR"]), Convert.ToString(GridValeVigente.Rows[i]["COD_REFERENCIA"]), Convert.ToString(GridValeVigente.Rows[i]["COD_VALE"]), Convert.ToString(GridValeVigente.Rows[i]["COD_CLIENTE"]));
                            vdD_TotalVales += Convert.ToDouble(GridValeVigente.Rows[i]["VALOR"]);
                            Facturar.frmFacturar.butValesAdd.Visible = true;
                        }
                        // This code runs only when grid2.Rows is greater than 1, so accounts
                        // receivable is always disabled when vales exist.
                        frmFacturar.buttonCuentasPorCobrar.Enabled = (grid2.Rows > 0 ) ? false : true;
                        Facturar.frmFacturar.GridFValeVigente = GridValeVigente;
                        Facturar.frmFacturar.GridFValeVigenteCodQR = GridValeVigenteCodQR;
                    }

                    frmFacturar.button9.Visible = true;
                    frmFacturar.button12.Visible = true;
                    frmFacturar.Cambio_Descuento.Visible = true;
                    frmFacturar.buttonCuentasPorCobrar.Visible = true;



                    //-------------Proceso para llenar los datos del usuario Institucional-----------//

                    if (esVentaInstitucional && lblSaldoDisponible.Visible)
                    {
                        //----Verifica si su saldo ya es cero y no puede llevar productos
                        if (TipoDouble(Bs.Text) + TipoDouble(this.Ice.Text) > empleadoInsEncontrado.SaldoActual && !empleadoInsEncontrado.Contado)
                        {
                            MessageBox.Show("Su saldo es Menor a su Compra");
                            return;
                        }

                        // On credit, the whole total (Bs plus ICE) is booked as an
                        // accounts-receivable vale.
                        if (!empleadoInsEncontrado.Contado)
                            frmFacturar.AsignaValeCxC(TipoDouble(Bs.Text) + TipoDouble(this.Ice.Text));

                        frmFacturar.numero_1.Text = empleadoInsEncontrado.Ci;
                        frmFacturar.txtNombre.Text = empleadoInsEncontrado.RazonSocial;
                        frmFacturar.numero_4.Text = empleadoInsEncontrado.Nit;
                        frmFacturar.txtRazonSocial.Text = empleadoInsEncontrado.RazonSocial;
                        // The employee's discount replaces the one set above, and Descontar
                        // recomputes with it.
                        frmFacturar.Porcentaje.Text = Convert.ToString(empleadoInsEncontrado.Descuento);
                        frmFacturar.Cambio_Descuento.Visible = empleadoInsEncontrado.Contado ? true : false;
                        Facturar.frmFacturar.Descontar();
                        frmFacturar.buttonCuentasPorCobrar.Enabled = false;
                        frmFacturar.buttonCuentasPorCobrar.Visible = false;
                        frmFacturar.button9.Visible = false;
                        frmFacturar.button12.Visible = false;

                        //si no es credito renpueve opciones
                        frmFacturar.button3.Enabled = empleadoInsEncontrado.Contado ? true : false;

                        frmFacturar.ButtonEfectivo.Enabled = empleadoInsEncontrado.Contado ? true : false;;
                        frmFacturar.ButtonTarjeta.Enabled = empleadoInsEncontrado.Contado ? true : false;

                        frmFacturar.button4.Enabled = false;
                        frmFacturar.numero_2.Enabled = empleadoInsEncontrado.Contado ? true : false;
                        frmFacturar.button2.Enabled = empleadoInsEncontrado.Contado ? true : false;

                        //enviamos datos al frmFacturar para verificar si es credito u otro
                        frmFacturar.EmpleadoInstiEncontrado = empleadoInsEncontrado;
                        frmFacturar.EsVentaInstitucional = esVentaInstitucional;

                    }

                    //-------------Fin Proceso para llenar los datos del usuario Institucional-----------// 
                    // verificamos si es institucional o no
                    if (esVentaInstitucional)
                    {
                        Facturar.frmFacturar.VerificaNitSin();
                        Facturar.frmFacturar.ConsultaClientesEventual();
                    }
                    // Facturar reads the products through its static Grilla, which is assigned
                    // last from grid2.
                    Facturar.Grilla = grid2;
                    Facturar.Grilla.Rows = grid2.Rows;
                    Facturar.Grilla.Cols = grid2.Cols;
                }
            }
            else if (b1.Text == "VALES")
            {
                // The vale flow first returns the unsold products, clears the grid and resets the
                // label colours.
                DevuelveProductosnoVendidos();
                LimpiaGrilla();
                Bs.ForeColor = System.Drawing.Color.Black;
                Literal.ForeColor = System.Drawing.Color.Black;
                label1.ForeColor = System.Drawing.Color.Black;
                label2.ForeColor = System.Drawing.Color.Black;
                double descuentoDigitalVales = 0;
                double montoDescuentoDigitalVales = 0;
                double valorDespuesDescuento = 0;
                //VERIFICO SIEL TIPO DE VALE DIGITAL ES DIFERENCIA 
                if (EsValeValor && ValesQR.ValorValeQR > 0)
                {
                    descuentoDigitalVales = ValesQR.DescuentoValeQR / 100;
                    montoDescuentoDigitalVales = TipoDouble(Bs.Text) * descuentoDigitalVales;
                    valorDespuesDescuento = (ValesQR.ValorValeQR + montoDescuentoDigitalVales) - TipoDouble(Bs.Text);
                    Saldo.Text = valorDespuesDescuento.ToString("##,##0.00");
                }
                //SINO SI YA ESTA COMPLETO EL VALOR
                Saldo.Text = valorDespuesDescuento.ToString("##,##0.00");
                // lbldescuento keeps the discount as a fraction, in the same form that
                // button34_Click multiplies by 100.
                lbldescuento.Text = descuentoDigitalVales.ToString("##,##0.00");
                lblMontoDesc.Text = montoDescuentoDigitalVales.ToString("##,##0.00");
                frmValesQR = new ValesQR();
                // The cashier's enabling number is taken from column 1 of the first dtDatosCajero
                // row.
                frmValesQR.nroHabiliatcionCajero = Convert.ToInt32(dtDatosCajero.Rows[0][1]);
                frmValesQR.btnAceptar.Click += new System.EventHandler(btnAceptarQR_Click);
                // This form stays disabled while the QR vale form is open.
                frmFacturacionBarras.Enabled = false;
                CommonClass.Funciones.EjecutarForm(this.MdiParent, frmValesQR, false);
            }
            else
            {
                frmDatosValeProd = new DatosValeProducto();
                frmDatosValeProd.btnimprimir.Click += new System.EventHandler(btnimprimir_Click);

                CommonClass.Funciones.EjecutarForm(this.MdiParent, frmDatosValeProd, false);
            }
        }
        /// <summary>
        /// Returns true, after an error message, when the executable's file version is lower than
        /// Principal.WC_VERSION.
        /// </summary>
        private bool ValidaVersionProceso()
        {
            List<DataAccessLayer.ParametrosConfig> confList = new List<DataAccessLayer.ParametrosConfig>();
            confList = confControlador.OtieneConfig("");

            bool bValida = false;
            string sEstado = "";

            // capturo datos del ejecutable
            string direccion = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string version = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
            version = version.Substring(0, version.Trim().Length - 2);
            string dateModified = System.IO.File.GetCreationTime(direccion).ToShortDateString();
            // The short date is rearranged by fixed positions, assuming two-digit day and month at
            // positions 0 and 3, so dd/MM/yyyy becomes yyyyMMdd.
            dateModified = dateModified.Substring(6) + dateModified.Substring(3, 2) + dateModified.Substring(0, 2);
            string  dateBD = Principal.WC_VERSION;
            string auxDatos = Principal.WC_VERSION;
            string maquina = System.Environment.MachineName;
            // SE ACABA DE CAPTURAR DATOS DEL EJECUTABLE.
            int pos = version.IndexOf(".");
            int posBD = dateBD.IndexOf(".");
            // Both strings are cut at the dot position found in the executable version. For
            // "2.5.10" and "2.6.1" the position is 1, which gives "2" and "2".
            string datoVersion = version.Substring(0, pos);
            string datoVersionBD = dateBD.Substring(0, pos);
            // SE COMPARA CON LOS DATOS DE LA BASE DE DATOS
            if (ConvertirCadenaNumerico(datoVersion) <= ConvertirCadenaNumerico(datoVersionBD))
            {
                // SE VERIFICA SI LA VERSION DE EJECUTABLE ES MENOR A LA VERSION DE LA BD.
                if (CompararPartesVersion(version, dateBD) < 0)
                { // SE BLOQUEA EL SISTEMA.
                    MessageBox.Show("La version del ejecutable " + version + " es menor a la version de la base de datos " + dateBD + ", por favor verifique que la version del ejecutable sea la correcta.\n\n Cierre el programa y vuelva a ingresar al Sistema.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    bValida = true;
                }
            }
            return bValida;
        }
        /// <summary>
        /// Removes the dots and parses what remains as one integer, so "1.2.3" becomes 123. Empty,
        /// non-numeric or overflowing text returns 0 through the catch.
        /// </summary>
        private int ConvertirCadenaNumerico(string pCadena)
        {   
            //Descompone los miles, centenas y decimales de la cadena
            //masndo el separador "."
            int nRetorno = 0;
            try
            {
                string[] arregloCadena = pCadena.Split(new char[] { '.' });
                string dato = string.Empty; ;
                if (arregloCadena.Count() > 0)
                {
                    foreach (string s in arregloCadena)
                    {
                        dato = dato + s;
                    }
                }
                nRetorno = Convert.ToInt32(dato);
            }
            catch
            {
                nRetorno = 0;
            }
            return nRetorno;
        }
        /// <summary>
        /// Compares two dotted versions part by part as numbers and returns at the first
        /// difference. A missing part counts as 0, so "2.5" equals "2.5.0", and "2.10" is greater
        /// than "2.9". The result is negative, zero or positive.
        /// </summary>
        private int CompararPartesVersion(string pVersion, string pVersionBD)
        {
            string[] partes = pVersion.Split(new char[] { '.' });
            string[] partesBD = pVersionBD.Split(new char[] { '.' });
            for (int i = 0; i < Math.Max(partes.Length, partesBD.Length); i++)
            {
                int parte = i < partes.Length ? ConvertirCadenaNumerico(partes[i]) : 0;
                int parteBD = i < partesBD.Length ? ConvertirCadenaNumerico(partesBD[i]) : 0;
                if (parte != parteBD)
                    return parte.CompareTo(parteBD);
            }
            return 0;
        }
        /// <summary>
        /// Closes the sales form. For a table order it first clears the grid, resets nroMesa and
        /// re-enables the table-service form.
        /// </summary>
        void button26_Click(object sender, EventArgs e)
        {
            FindLimpiarLED();
            if (nroMesa != 0)
            {
                dgwProductos.Rows.Clear();
                nroMesa = 0;
                AtencionMesas.AteMesa.Enabled = true;
            }
            this.Close();
        }

        void button29_Click(object sender, EventArgs e)
        {
            if (b6.Text == "LIMPIAR TODO")
            {
                frmFacturacionBarras.Enabled = false;
                frmSiNo = new SiNo();
                frmSiNo.btnsi.Click += new EventHandler(btnsi);
                CommonClass.Funciones.EjecutarForm(this.MdiParent, frmSiNo, false);
            }
            else
            {
                bool vOK = false;
                PassReimpresionFactura passReimpresionFactura = new PassReimpresionFactura();
                // ShowDialog is modal, so passFacturaCorrecto is read only after the password form
                // has closed.
                passReimpresionFactura.ShowDialog();
                vOK = PassReimpresionFactura.frmPassReimpresionFactura.passFacturaCorrecto;
                if (vOK)
                {
                    frmFacturacionBarras.Enabled = false;
                    ReimpresionUltimaFacturaSFE frmReimpFactSFE = new ReimpresionUltimaFacturaSFE();
                    // The grid is cleared before the reprint form opens.
                    LimpiaGrilla();
                    CommonClass.Funciones.EjecutarForm(this.MdiParent, frmReimpFactSFE, false);
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Loads the post-pay order selected in the list into an empty grid and sends it straight
        /// to invoicing.
        /// </summary>
        void botonfacturar_Click(object sender, EventArgs e)
        {
            //FACTURACION
            frmPostPago.cadenaNombreListBox = null;

            if (frmPostPago.listBox1.SelectedItem != null)
            {
                int nroPedidos;
                int select = frmPostPago.listBox1.Items.IndexOf(frmPostPago.listBox1.SelectedItem);
                frmPostPago.cadenaNombreListBox = frmPostPago.listBox1.Items[select].ToString();
                // The order number is read from the two characters at index 7 of the selected
                // item's text and formatted back with "0#", so 5 becomes "05".
                nroPedidos = int.Parse(frmPostPago.cadenaNombreListBox.Substring(7, 2));

                System.Data.DataTable dtProductos = PostPagoC.ObtienePedidosPostPago(nroPedidos.ToString("0#"));

                // Loading only happens when the grid has nothing but its new-entry row. Each added
                // row is placed before that row, so item i lands at index i - 1.
                if (dgwProductos.Rows.Count == 1)
                {
                    for (int i = 1; i <= dtProductos.Rows.Count; i++)
                    {
                        dgwProductos.Rows.Add();
                        // Columns 1 to 7 of each order row fill the code, quantity, description,
                        // price, amount, reference and vale cells.
                        this.dgwProductos.Rows[i - 1].Cells["Codigo"].Value = dtProductos.Rows[i - 1][1].ToString();
                        this.dgwProductos.Rows[i - 1].Cells["Cant"].Value = dtProductos.Rows[i - 1][2].ToString();
                        this.dgwProductos.Rows[i - 1].Cells["Descripcion"].Value = dtProductos.Rows[i - 1][3].ToString();
                        this.dgwProductos.Rows[i - 1].Cells["PrecioUnit"].Value = dtProductos.Rows[i - 1][4].ToString();
                        this.dgwProductos.Rows[i - 1].Cells["Debe"].Value = dtProductos.Rows[i - 1][5].ToString();
                        this.dgwProductos.Rows[i - 1].Cells["CodReferencia"].Value = dtProductos.Rows[i - 1][6].ToString();
                        this.dgwProductos.Rows[i - 1].Cells["CodVales"].Value = dtProductos.Rows[i - 1][7].ToString();

                        // Loaded order rows are shown in red.
                        this.dgwProductos.Rows[i - 1].Cells["Codigo"].Style.ForeColor = Color.Red;
                        this.dgwProductos.Rows[i - 1].Cells["Cant"].Style.ForeColor = Color.Red;
                        this.dgwProductos.Rows[i - 1].Cells["Descripcion"].Style.ForeColor = Color.Red;
                        this.dgwProductos.Rows[i - 1].Cells["PrecioUnit"].Style.ForeColor = Color.Red;
                        this.dgwProductos.Rows[i - 1].Cells["Debe"].Style.ForeColor = Color.Red;

                        // Totals and the literal are recomputed after every row, so the final
                        // values reflect the whole order. Literal shows the upper-cased ToCardinal
                        // result of Bs with its commas removed.
                        Bs.Text = SumaColumna(this.dgwProductos, "Debe").ToString("##,##0.00");
                        Ice.Text = SumaColumna(this.dgwProductos, "Montoice").ToString("##,##0.00");
                        this.Literalbs = global::Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                    }
                    b1.Enabled = true;
                    bCortesia.Enabled = true;
                    // b1 and bCortesia are enabled before button34_Click is called directly, which
                    // starts invoicing with the loaded rows.
                    button34_Click(sender, e);
                    b5.Enabled = false;
                    b6.Enabled = false;
                    b9.Visible = true;

                }
                else
                {
                    MessageBox.Show("Primero Debe Limpiar la Tabla de Pedidos");
                }
            }

        }
        /// <summary>
        /// Yes handler of the SiNo dialog opened by button29_Click. In delivery mode the rows are
        /// simply cleared. Otherwise the items are returned before the grid is emptied. Either way
        /// the totals are recalculated and frmFacturacionBarras is re-enabled.
        /// </summary>
        void btnsi(object sender, EventArgs e)
        {
            if (varDelivery == true)
            {
                dgwProductos.Rows.Clear();
                FuncionRecalculo();
                dgwProductos.Select();

                frmSiNo.Close();
            }
            else
            {
                DevuelveyLimpiaItemsdeGrilla();
                FuncionRecalculo();
            }

            frmFacturacionBarras.Enabled = true;
        }

        /// <summary>
        /// Opens reservations and delivery, then marks the sale as concluded and creates a new
        /// Facturar, so that the button8_Click call below works on a fresh instance.
        /// </summary>
        void button28_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            ReservasyDelivery a = new ReservasyDelivery();
            CommonClass.Funciones.EjecutarForm(this.MdiParent, a, false);
            Facturar.VentaConcluida = true;
            frmFacturar = new Facturar();
            button8_Click(sender, e);
        }
    }
}
