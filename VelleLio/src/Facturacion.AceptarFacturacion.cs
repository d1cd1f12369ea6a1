/*
 * Runs the button handlers of the Facturacion form. The b4 button either sends an invoice
 * cancellation to one of several cancellation forms or opens a manual or contingency invoice form.
 * AceptarFacturacion checks credit, pending cash-close, inventory-count and dosage conditions
 * before it hands the sale grid and totals to a Facturar form. The other handlers reset the combo
 * and wholesale quantity panels, recompute totals and open the courtesy, table-service and
 * institutional-sale forms. Most paths open a child form through Funciones.EjecutarForm and
 * disable this form, and they share grid1 (row 0 is the header, data starts at row 1), the Bs and
 * Ice totals, and flags such as esVentaInstitucional and EsValeValor.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using BusinessLogic;
using FlexCell;
using System.Drawing.Imaging;
using System.Net.NetworkInformation;
using System.Drawing;
using Microsoft.PointOfService;
using CommonClass;

namespace VelleLio
{
    public partial class Facturacion : Form
    {
        /// <summary>
        /// The b4 caption picks the mode. "ANULAR FACTURA" starts a cancellation. Any other caption
        /// opens a manual invoice form, or a contingency invoice form when Principal.ActivaSFE is
        /// set, and only when the grid holds at least one product row.
        /// </summary>
        private void b4_Click(object sender, EventArgs e)
        {
            if (b4.Text == "ANULAR FACTURA")
            {
                VelleLio.EligeOpcionAnulacion frmEligeOpcion = new VelleLio.EligeOpcionAnulacion();
                // The dialog's accept and closing events call its own validarTipoDeEliminacion and
                // salirActivarForm. ShowDialog blocks, so CancelaEliminacion, EliminaRegistro,
                // doscasos and anulaFacturaSFE below are read only after the dialog has closed.
                frmEligeOpcion.btnAceptar.Click += (snd, ea) =>
                {
                    frmEligeOpcion.validarTipoDeEliminacion();
                };

                frmEligeOpcion.FormClosing += (send, evarg) =>
                {
                    frmEligeOpcion.salirActivarForm();
                };
                frmEligeOpcion.ShowDialog();

                //Si el usuario no cancelo el formulario seleccionado por si mismo
                if (!CancelaEliminacion)
                {
                    // EliminaRegistro true opens the record-deletion form. False falls through to
                    // doscasos, which chooses between the current-turn cancellation forms and the
                    // past-turn one.
                    switch (EliminaRegistro)
                    {
                        case false:
                            switch (doscasos)
                            {
                                case false:
                                    // anulaFacturaSFE picks the SFE cancellation form over the
                                    // plain one. Both forms run their cerrarFormulario when they
                                    // close.
                                    if (anulaFacturaSFE)
                                    {
                                        VelleLio.AnulacionFacturaSFE frmAFacturaSFE =
                                        new VelleLio.AnulacionFacturaSFE();
                                        frmAFacturaSFE.FormClosing += (send, evArg) =>
                                        {
                                            frmAFacturaSFE.cerrarFormulario();
                                        };
                                        Funciones.EjecutarForm(MdiParent, (Form)frmAFacturaSFE, false);
                                        // This form stays disabled after the child opens. Nothing
                                        // in this handler re-enables it for the cancellation
                                        // forms.
                                        this.Enabled = false;
                                    }
                                    else
                                    {
                                        VelleLio.AnulacionFactura frmAFactura = new VelleLio.AnulacionFactura();
                                        frmAFactura.FormClosing += (send, evArg) =>
                                        {
                                            frmAFactura.cerrarFormulario();
                                        };
                                        Funciones.EjecutarForm(MdiParent, (Form)frmAFactura, false);
                                        this.Enabled = false;
                                    }
                                    break;
                                case true:
                                    {
                                        VelleLio.AnulacionFacturaTurnoPasado frmAFactura = new VelleLio.AnulacionFacturaTurnoPasado();
                                        frmAFactura.FormClosing += (send, evArgs) =>
                                        {
                                            frmAFactura.cerrarFormulario();
                                        };
                                        Funciones.EjecutarForm(MdiParent, (Form)frmAFactura, false);
                                        this.Enabled = false;
                                        // doscasos is cleared so a later cancellation takes the
                                        // current-turn path unless the flag is set again.
                                        doscasos = false;
                                        break;
                                    }
                            }
                            break;
                        case true:
                            // For the deletion form, the FormClosing handler below is what sets
                            // frmFacturacion.Enabled back to true.
                            this.Enabled = false;
                            VelleLio.EliminacionRegistroFactura r = new EliminacionRegistroFactura();
                            r.FormClosing += (send, evArgs) =>
                            {
                                frmFacturacion.Enabled = true;
                            };
                            Funciones.EjecutarForm(MdiParent, (Form)r, false);
                            break;
                    }
                }
            }
            else
            {
                // Both branches need grid1.Rows > 1, that is, the header plus at least one
                // product. With only the header they show a message and open nothing.
                if (Principal.ActivaSFE)
                {
                    if (grid1.Rows > 1)
                    {
                        VelleLio.Facturacion_SFE.FacturaContingencias
                            x =
                            new VelleLio.Facturacion_SFE.FacturaContingencias();
                        Funciones.EjecutarForm(MdiParent, (Form)x, false);
                        // Facturar.Grilla is pointed at this form's grid1 after the contingency
                        // form is opened, so the invoice code works on the same grid.
                        Facturar.Grilla = grid1;
                        Facturar.Grilla.Rows = grid1.Rows;
                        Facturar.Grilla.Cols = grid1.Cols;
                        this.Enabled = false;
                    }
                    else
                    {
                        MessageBox.Show("Primero debe selecionar al menos un producto", "Mensaje al Usuario",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    if (grid1.Rows > 1)
                    {
                        FacturaManual aa = new FacturaManual();
                        // The static FacturaManual.Costo is set from the Bs total before the
                        // manual invoice form is shown.
                        FacturaManual.Costo = TipoDouble(Bs.Text);
                        Funciones.EjecutarForm(MdiParent, (Form)aa, false);
                        Facturar.Grilla = grid1;
                        Facturar.Grilla.Rows = grid1.Rows;
                        Facturar.Grilla.Cols = grid1.Cols;
                        this.Enabled = false;
                    }
                    else
                    {
                        MessageBox.Show("Primero debe selecionar al menos un producto", "Mensaje al Usuario",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Only a cashier that verificaCajeroEnMesa accepts, and only while b1 reads "FACTURACION",
        /// can reach table service. Otherwise a warning is shown.
        /// </summary>
        private void OpcionAtencionMesas_Click(object sender, EventArgs e)
        {
            // The static AtencionMesas.AteMesa instance decides the path. When it is null a new
            // AtencionMesas form is opened.
            if (_HabilitacionCajerosControlador.verificaCajeroEnMesa(Principal.idUsuarioPrincipal.ToString()))
            {
                if (b1.Text == "FACTURACION")
                {
                    if (AtencionMesas.AteMesa == null)
                    {
                        VelleLio.AtencionMesas f = new VelleLio.AtencionMesas();
                        Funciones.EjecutarForm(MdiParent, (Form)f, false);
                        this.Enabled = false;
                    }
                    else
                    {
                        // With modificar set, the existing table form is reused: its product grid
                        // and table products are reloaded, it is made visible, and modificar is
                        // cleared so the next click takes the other branch.
                        if (AtencionMesas.AteMesa.modificar)
                        {
                            AtencionMesas.AteMesa.Enabled = true;
                            AtencionMesas.AteMesa.llenaGridProdutos();
                            AtencionMesas.AteMesa.asignaProductosMesa();
                            this.Enabled = false;
                            AtencionMesas.AteMesa.Visible = true;
                            AtencionMesas.AteMesa.modificar = false;
                        }
                        else
                        {
                            // Without modificar, the existing instance is only re-enabled, and a
                            // second AtencionMesas form is opened as well.
                            AtencionMesas.AteMesa.Enabled = true;
                            this.Enabled = false;

                            VelleLio.AtencionMesas aa = new VelleLio.AtencionMesas();
                            Funciones.EjecutarForm(MdiParent, (Form)aa, false);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Esta realizando un proceso extra por favor cierre el mismo y vuelva intentar", "mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show("Usted no esta haibiltado para esta opción.", "mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Handles a main menu button. It highlights the button, shows its caption in lblProducto1,
        /// closes the combo panels and builds the secondary menu from the button's Tag. Every
        /// button routed here needs a non-null Tag, because Tag.ToString() is called on it.
        /// </summary>
        public void Button_Click1(object sender, EventArgs e)
        {
            // When service invoicing is active and ContarLineasConS returns true, the click is
            // refused with a warning unless Principal.WN_COI equals 258.
            if (Principal.WL_FACTSERVS)
            {
                if (ContarLineasConS())
                {
                    if (Principal.WN_COI != 258)
                    {
                        MessageBox.Show("No se puede facturar Servicios con Productos por favor verifique.",
                            "Advertencia", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            LimpiaColorBotones();
            lblProducto1.Text = ((Button)sender).Text;
            ((Button)sender).BackColor = System.Drawing.Color.Yellow;
            // When both combo panels are open, they are closed through bsalircombo_Click so its
            // quantity validation and field reset run. Otherwise only gbxCombo is hidden.
            if (gbxComboEspecial.Visible && gbxCombo.Visible) bsalircombo.PerformClick();
            else gbxCombo.Visible = false;
            HabilitaBotonesFactura();
            // Tag "02" marks the hamburger group through EsHamburguesa. Any other Tag clears the
            // flag.
            if (((Button)sender).Tag.ToString() == "02")
                EsHamburguesa = true;
            else
                EsHamburguesa = false;
            // The trackbar is reset to its maximum, so _TrackBar = (Max - Max) + 1 = 1, the first
            // page, before the menu is rebuilt.
            trackBar2.Value = trackBar2.Maximum;
            _TrackBar = (trackBar2.Maximum - trackBar2.Value) + 1;
            ApareceBotones();
            ArmaMenuSecundario(((Button)sender).Tag.ToString());
            // _Contador2 is read after ArmaMenuSecundario. Above 25 items, the trackbar maximum
            // becomes Redondea(_Contador2, 25) and the bar is shown. At 25 or fewer the bar is
            // hidden.
            if (_Contador2 > 25)
            {
                trackBar2.Maximum = Redondea((_Contador2), 25);
                trackBar2.Value = trackBar2.Maximum;
                trackBar2.Visible = true;
            }
            else trackBar2.Visible = false;
            // The menu is built, the buttons are hidden, and then the secondary buttons are
            // re-enabled, in that order.
            ConstruccionMenuSecundario();
            DesapareceBotones();
            HabilitaBotonesSecundario();
        }

        /// <summary>
        /// Closes the combo panels and resets the quantity fields to "0" and "0.00". _ComboSabor is
        /// tested first, so a flavor combo closes without the special-combo quantity check even if
        /// _ComboEspecial is also set.
        /// </summary>
        private void bsalircombo_Click(object sender, EventArgs e)
        {
            if (_ComboSabor)
            {
                btnCambiarDestino.Enabled = true;
                gbxComboEspecial.Visible = false;
                gbxCantidadComboEspecial.Visible = false;
                gbxCantidadMayorista.Visible = false;
                txtCantMayorista.Text = "0";
                txtCantUnitaria.Text = "0";
                txtCantMayorista.Enabled = true;
                txtCantUnitaria.Enabled = true;
                txtCantComboEspecial.Text = "0.00";
                gbxCombo.Visible = false;
                _ComboEspecial = false;
                lblCodigoPadre.Text = "";
                HabilitaBotonesSecundario();
                HabilitaBotonesFactura();
            }
            else if (_ComboEspecial)
            {
                // A special combo closes only when validarCantidadTotalItemComboEspecial accepts
                // the quantities of the two parent codes. Otherwise a message names lblProducto2
                // and the panels stay open.
                if (validarCantidadTotalItemComboEspecial(lblCodigoPadre.Text, lblCodPadre2.Text))
                {
                    btnCambiarDestino.Enabled = true;
                    gbxCantidadComboEspecial.Visible = false;
                    gbxCantidadMayorista.Visible = false;
                    txtCantMayorista.Text = "0";
                    txtCantUnitaria.Text = "0";
                    txtCantMayorista.Enabled = true;
                    txtCantUnitaria.Enabled = true;
                    txtCantComboEspecial.Text = "0.00";
                    gbxComboEspecial.Visible = false;
                    gbxCombo.Visible = false;
                    _ComboEspecial = false;
                    lblCodigoPadre.Text = "";
                    HabilitaBotonesSecundario();
                    HabilitaBotonesFactura();
                }
                else
                {
                    MessageBox.Show("El Producto " + lblProducto2.Text + " no Tiene la cantidad Suficiente.");
                }
            }
            else
            {
                // The default branch performs the same reset as the flavor-combo branch.
                btnCambiarDestino.Enabled = true;
                gbxComboEspecial.Visible = false;
                gbxCantidadComboEspecial.Visible = false;
                gbxCantidadMayorista.Visible = false;
                txtCantMayorista.Text = "0";
                txtCantUnitaria.Text = "0";
                txtCantMayorista.Enabled = true;
                txtCantUnitaria.Enabled = true;
                txtCantComboEspecial.Text = "0.00";
                gbxCombo.Visible = false;
                _ComboEspecial = false;
                lblCodigoPadre.Text = "";
                HabilitaBotonesSecundario();
                HabilitaBotonesFactura();
            }
        }

        /// <summary>
        /// Copies every grid product row into a DataTable and hands it to the shift-manager
        /// courtesy form with registroventa set. The grid is cleared before the form opens.
        /// </summary>
        private void bCortesia_Click(object sender, EventArgs e)
        {

            // Column map used below: grid column 1 is the product code, 2 the quantity, 3 the
            // description, and 8, 9 and 12 feed PRESA, SODA and EXTRA.
            DataTable _Mesas = new DataTable();
            _Mesas.Columns.Add("COD_PRODUCTO_PADRE");
            _Mesas.Columns.Add("COD_PRODUCTO");
            _Mesas.Columns.Add("ARTICULO");
            _Mesas.Columns.Add("COD_SAP");
            _Mesas.Columns.Add("CANTIDAD");
            _Mesas.Columns.Add("PRESA");
            _Mesas.Columns.Add("SODA");
            _Mesas.Columns.Add("EXTRA");
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {


                DataRow row = _Mesas.NewRow();

                // COD_PRODUCTO_PADRE is the first character of the code, so "12345" gives "1".
                // Each row needs a non-empty code, or Substring throws.
                row["COD_PRODUCTO_PADRE"] = grid1.Cell(i, 1).Text.Substring(0, 1);
                row["COD_PRODUCTO"] = grid1.Cell(i, 1).Text;
                row["ARTICULO"] = grid1.Cell(i, 1).Text + " - " + grid1.Cell(i, 3).Text;
                row["COD_SAP"] = grid1.Cell(i, 1).Text; ;
                row["CANTIDAD"] = grid1.Cell(i, 2).Text;
                row["PRESA"] = grid1.Cell(i, 8).Text;
                row["SODA"] = grid1.Cell(i, 9).Text;
                row["EXTRA"] = grid1.Cell(i, 12).Text;

                _Mesas.Rows.Add(row);
            }
            // The table is built before LimpiaGrilla because clearing the grid first would leave
            // nothing to copy.
            PasswordJefeTurnoCortesias _Passjefeturno = new PasswordJefeTurnoCortesias();

            _Passjefeturno.dgvProdCortesia = _Mesas;

            _Passjefeturno.registroventa = true;
            LimpiaGrilla();
            Funciones.EjecutarForm(MdiParent, (Form)_Passjefeturno, false);

        }

        private void btncerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Restores the white caption of the close button when the mouse leaves. The handler below
        /// darkens it on hover.
        /// </summary>
        private void btncerrar_MouseLeave(object sender, EventArgs e)
        {
            bottoncerrar.ForeColor = System.Drawing.Color.White;
        }

        private void btncerrar_MouseEnter(object sender, EventArgs e)
        {
            bottoncerrar.ForeColor = System.Drawing.Color.FromArgb(0, 70, 100);
        }

        /// <summary>
        /// Starts an institutional sale. esVentaInstitucional is reset to false first, and the
        /// search form opens before the balance labels are updated.
        /// </summary>
        private void btVentaInstitucional_Click(object sender, EventArgs e)
        {
            try
            {
                esVentaInstitucional = false;
                var frmBusquedaInstitucional = new VelleLio.ClienteInstitucional.BusquedaClienteInstitucional();
                Funciones.EjecutarForm(MdiParent, (Form)frmBusquedaInstitucional, false);
                lblSaldoDisponible.Visible = true;
                // When the search form already holds empleadoEncontrado, the available balance is
                // SaldoActual minus the Bs total, unformatted: 500 - 120.5 gives 379.5. Otherwise
                // the label is set to "".
                lblSaldoDisponible.Text = frmBusquedaInstitucional.empleadoEncontrado != null
                   ? Convert.ToString(frmBusquedaInstitucional.empleadoEncontrado.SaldoActual - Convert.ToDouble(Bs.Text)) : "";
                lblSaldoInstitucional.Visible = true;
                validaSaldoInstitucional();
                this.Enabled = false;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Applies the quantity typed for a special combo to the active grid row and recomputes the
        /// line and document totals. An empty entry counts as 1.00.
        /// </summary>
        private void AceptarCantCombo_Click(object sender, EventArgs e)
        {
            gbxCantidadComboEspecial.Visible = false;

            if (txtCantComboEspecial.Text.Trim() == "") txtCantComboEspecial.Text = "1.00";
            gbxCombo.Enabled = true;
            gbxComboEspecial.Enabled = true;
            // Row 0 is the header, so an active cell there skips the update and only the reset
            // below runs.
            int fila = int.Parse(grid1.ActiveCell.Row.ToString());
            if (fila != 0)
            {
                // The line total in column 5 is the unit price in column 4 times the quantity:
                // 12.50 × 2 gives 25.00.
                grid1.Cell(fila, 2).Text = Convert.ToDouble(txtCantComboEspecial.Text.Trim()).ToString("##,##0.00");
                var importeproducto = grid1.Cell(fila, 4).Text;
                var cantidad = TipoDouble(txtCantComboEspecial.Text.Trim());
                var importeTotalProducto = TipoDouble(importeproducto) * cantidad;
                grid1.Cell(fila, 5).Text = importeTotalProducto.ToString("##,##0.00");

                // Bs is the sum of column 5 and Ice the sum of column 19. The spelled-out amount
                // is built from Bs with its thousands separators removed.
                var total = SumaColumna(grid1, 5);
                Bs.Text = total.ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = _Literalbs.ToUpper();

            }
            // The field is reset to "1.00" for the next combo. If button 40 of _ArrayBtn is
            // visible, it is clicked programmatically.
            txtCantComboEspecial.Text = "1.00";
            grid1.Refresh();
            if (_ArrayBtn[40].Visible) _ArrayBtn[40].PerformClick();
        }

        /// <summary>
        /// Applies the wholesale and unit quantities for the product in lblCodigoProductoDetalle.
        /// Empty fields count as "0".
        /// </summary>
        private void AceptarCantMayoris_Click(object sender, EventArgs e)
        {
            if (txtCantUnitaria.Text.Trim() == "") txtCantUnitaria.Text = "0";
            if (txtCantMayorista.Text.Trim() == "") txtCantMayorista.Text = "0";
            var codigoRecibido = lblCodigoProductoDetalle.Text.Trim();

            // ArmaGrillaVentaPreciosDetalle adds the rows and sets ExisteProdNoInsertar. When that
            // flag is set, the item is refused because wholesale and unit quantities can't share
            // one transaction.
            ArmaGrillaVentaPreciosDetalle(codigoRecibido);

            if (ExisteProdNoInsertar)
            {
                txtCantUnitaria.Text = "0";
                txtCantMayorista.Text = "0";
                txtCantMayorista.Enabled = true;
                txtCantUnitaria.Enabled = true;
                gbxCantidadMayorista.Visible = false;
                MessageBox.Show("Registre en Otra Factura el Item!! \n\n No se puede insertar cantidad Mayorista y cantidad por unidad en una sola Transaccion", "Mensaje al Usuario");
            }
            else
            {
                txtCantUnitaria.Text = "0";
                txtCantMayorista.Text = "0";

                txtCantMayorista.Enabled = true;
                txtCantUnitaria.Enabled = true;
                gbxCantidadMayorista.Visible = false;


                #region MIO // Esto es por si escocen cambie las CantidadMayorista a Cero
                // Rows whose quantity reads 0 are deleted. i is stepped back because the next row
                // moves into the deleted index, and grid1.Rows is re-read on each pass as the grid
                // shrinks. With rows 1 to 3 and row 2 at zero, the old row 3 is checked as the new
                // row 2.
                for (int i = 1; i <= grid1.Rows - 1; i++)
                {
                    if (Convert.ToDouble(grid1.Cell(i, 2).Text.Trim()) == 0.00)
                    {
                        grid1.Row(i).Delete();
                        i -= 1;
                        grid1.Refresh();
                    }
                }
                #endregion

                double descuento;
                double porcdescuento;
                double total;

                porcdescuento = 0;
                descuento = 0;
                total = 0;

                // For a value voucher, the discount fraction is DescuentoValeQR / 100 and the
                // remaining balance is ValorValeQR + discount - Bs. A voucher of 100 at 10% with
                // Bs 80 gives 0.1, 8 and 28. Without a voucher all three stay 0.
                if (EsValeValor)
                {
                    porcdescuento = ValesQR.DescuentoValeQR / 100;
                    descuento = TipoDouble(Bs.Text) * porcdescuento;
                    total = ValesQR.ValorValeQR + descuento - TipoDouble(Bs.Text);
                }

                //VERIFICAMOS EL SALDO INSTITUCIONAL
                if (esVentaInstitucional && lblSaldoInstitucional.Visible)
                {
                    // For an institutional sale with the balance shown, the label gets SaldoActual
                    // - Bs. A negative result calls validaSaldoInstitucional.
                    var restaSaldo = empleadoInsEncontrado.SaldoActual - TipoDouble(Bs.Text);
                    lblSaldoDisponible.Text = restaSaldo.ToString("##,##0.00");
                    if (restaSaldo < 0)
                    {
                        validaSaldoInstitucional();
                    }
                }

                // The values are rounded to 5 decimals away from zero and displayed with 2.
                // lbldescuento holds the fraction, 0.10 and not 10, which AceptarFacturacion
                // multiplies by 100.
                total = Math.Round(total, 5, MidpointRounding.AwayFromZero);
                porcdescuento = Math.Round(porcdescuento, 5, MidpointRounding.AwayFromZero);
                descuento = Math.Round(descuento, 5, MidpointRounding.AwayFromZero);

                Saldo.Text = total.ToString("##,##0.00");
                lbldescuento.Text = porcdescuento.ToString("##,##0.00");
                lblMontoDesc.Text = descuento.ToString("##,##0.00");
            }

        }

        /// <summary>
        /// Accepts the current sale. b1.Text "FACTURACION", or a non-empty CodigoCafc, runs the
        /// invoice path. "VALES" runs the QR voucher path. Any other caption opens the product
        /// voucher form. On the invoice path each failed check shows a message and returns before
        /// any Facturar form is opened.
        /// </summary>
        public void AceptarFacturacion()
        {
            EsFacturaManual = false;
            if (b1.Text == "FACTURACION" || !string.IsNullOrEmpty(CodigoCafc))
            {
                // A credit institutional customer (Contado false) whose available balance label is
                // negative has b1 disabled and the sale stopped.
                if (esVentaInstitucional && !frmFacturacion.empleadoInsEncontrado.Contado)
                {
                    if (Convert.ToDouble(lblSaldoDisponible.Text) < 0 && !frmFacturacion.empleadoInsEncontrado.Contado)
                    {
                        MessageBox.Show("Disminuya productos supero el monto del Credito Asignado!!!");
                        b1.Enabled = false;
                        return;
                    }
                }
                // The registry value "Mostrador" is parsed as an integer, then a boolean, and
                // negated: "0" passes true and "1" passes false.
                DataTable _FechaFacturacionNoCerrados = _HabilitacionCajerosControlador.verificaUltimaFacturaEmitida(Principal.idUsuarioPrincipal, !Convert.ToBoolean(Convert.ToInt32(Funciones.leerRegedit("Mostrador"))));
                if (_FechaFacturacionNoCerrados.Rows.Count > 0)
                {
                    // A non-empty first cell means earlier cash closes are still pending. Each row
                    // is listed with its columns 3, 2 (turn) and 1 (date), and the sale stops.
                    if (Convert.ToString(_FechaFacturacionNoCerrados.Rows[0][0]) != "")
                    {
                        string _fechasNoCerrados = "Usted Tiene Cierre(s) de Caja Pendiente de fecha(s): \n ";
                        for (int i = 0; i < _FechaFacturacionNoCerrados.Rows.Count; i++)
                        {
                            _fechasNoCerrados += (Convert.ToString(_FechaFacturacionNoCerrados.Rows[i][3])) + " Turno: " + Convert.ToString(_FechaFacturacionNoCerrados.Rows[i][2]) + " de Fecha: " + Convert.ToDateTime(_FechaFacturacionNoCerrados.Rows[i][1]) + " \n ";
                        }
                        MessageBox.Show(_fechasNoCerrados + " Realice el cierre de Caja, Luego habilite al Cajero para iniciar las Ventas", "Mensaje al Usuario");
                        return;
                    }
                    else
                    {
                        // When the first cell is empty, the rows of cashiers without a cash close
                        // are checked for the morning inventory count.
                        DataTable _CajerosSinCerreCaja;
                        _CajerosSinCerreCaja = _HabilitacionCajerosControlador.obtieneCajerosSinCierreCaja(_Sucursal, _IdUsuario);

                        if (_CajerosSinCerreCaja.Rows.Count > 0)
                        {
                            // The inner if is the whole body of this unbraced if. The count check
                            // only runs when the first row's TURNO is false, WL_CONTEO_INV is on
                            // and _ExistenciaTurnoManana is set.
                            if (!Convert.ToBoolean(_CajerosSinCerreCaja.Rows[0]["TURNO"]))
                                if (Principal.WL_CONTEO_INV && _ExistenciaTurnoManana)
                                {
                                    // The sale stops when the first column reads "1" and the
                                    // second parses to 0.
                                    DataTable _DtExistenciaManana = _HabilitacionCajerosControlador.VerificaExistenciaManana();
                                    if ((_DtExistenciaManana.Rows[0][0].ToString() == "1") && (Int32.Parse(_DtExistenciaManana.Rows[0][1].ToString()) == 0))
                                    {
                                        MessageBox.Show("Realice el Conteo de Inventario del turno Mañana, y luego Continuara con su Venta");
                                        return;
                                    }
                                }
                        }
                    }
                }
                else
                {
                    // With no rows from the last-invoice check and an invoicing start record for
                    // this user, any cashier whose unclosed record is dated before the server date
                    // blocks the sale. A record from yesterday against today's server date blocks
                    // it.
                    DataTable _Tabla = _InicioFacturacionControlador.ObtieneInicioFacturacion(_IdUsuario, false);
                    if (_Tabla.Rows.Count > 0)
                    {
                        //Verifica que la fecha del Servidor sea igual a la fecha del ultimo cierre de caja realizado
                        DataTable _CajerosSinCerreCaja;
                        _CajerosSinCerreCaja = _HabilitacionCajerosControlador.obtieneCajerosSinCierreCaja(_Sucursal, _IdUsuario);
                        if (_CajerosSinCerreCaja.Rows.Count > 0)
                        {
                            // Only the first row's date is compared, but every listed USUARIO is
                            // named, joined with " - ".
                            if (Convert.ToDateTime(_CajerosSinCerreCaja.Rows[0]["FECHA_HORA"]).Date < FechaHoraServidor.Date)
                            {
                                string _cajeros = "";
                                for (int i = 0; i < _CajerosSinCerreCaja.Rows.Count; i++)
                                {
                                    _cajeros += _CajerosSinCerreCaja.Rows[i]["USUARIO"].ToString() + " - ";
                                }
                                MessageBox.Show("El cajero(s) " + _cajeros + "\nNo realizaron cierre de Caja de fecha " + Convert.ToDateTime(_CajerosSinCerreCaja.Rows[0]["FECHA_HORA"]) + "\n Realice el cierre de Caja para Continuar");
                                return;
                            }
                        }
                    }
                }

                // An institutional credit sale stops when Bs + Ice exceeds SaldoActual: 90 + 15
                // against a balance of 100 gives 105 > 100, so the sale is blocked.
                if (esVentaInstitucional && lblSaldoDisponible.Visible)
                {
                    if (TipoDouble(Bs.Text) + TipoDouble(Ice.Text) > empleadoInsEncontrado.SaldoActual && !frmFacturacion.empleadoInsEncontrado.Contado)
                    {
                        MessageBox.Show("Su saldo es Menor a su Compra, Disminuya Productos");
                        return;
                    }
                }

                // The branch's dosage table must have at least one row. Its first row supplies the
                // authorization number and the FACTURA label for a new Facturar form.
                dtDosificaciones = _InicioFacturacionControlador.ObtieneDosificacion(_CodSucursal, false);
                if (dtDosificaciones == null || dtDosificaciones.Rows.Count == 0)
                {
                    MessageBox.Show("No existe dosificacion para la sucursal", "Mensaje al Usuario");
                    return;
                }

                // With only the header row nothing is opened, this form stays enabled, and the
                // method reaches the return below.
                if (grid1.Rows > 1)
                {
                    //Deshabilitar pantalla de facturacion;
                    this.Enabled = false;
                    // A new Facturar is created only when Facturar.VentaConcluida is set.
                    // Otherwise the existing frmFacturar instance is configured again.
                    if (Facturar.VentaConcluida)
                    {
                        string dosificacion = "";
                        frmFacturar = new Facturar();

                        dosificacion = dtDosificaciones.Rows[0]["NUM_AUTORIZACION"].ToString();

                        frmFacturar.lblFacComputarizada.Text = dtDosificaciones.Rows[0]["FACTURA"].ToString();
                    }
                    frmFacturar.Delivery();
                    // button8, button5 and closing of the invoice form are wired to this form's
                    // handlers. contadorEmpresas comes from facturaNumerodeEmpresas.
                    frmFacturar.button8.Click += new System.EventHandler(button8_Click);
                    frmFacturar.button5.Click += new System.EventHandler(button5_Click);
                    frmFacturar.buttonCuentasPorCobrar.Enabled = true;
                    frmFacturar.FormClosing += Facturar_FormClosing;
                    frmFacturar.contadorEmpresas = facturaNumerodeEmpresas();

                    // Table data is passed only for a table sale, where nroMesa is non-zero.
                    if (frmFacturacion.nroMesa != 0)
                    {
                        frmFacturar.nroMesa = frmFacturacion.nroMesa;
                        frmFacturar.dtMesa = frmFacturacion.dtMesa;
                    }

                    // Binds the cashier to this machine. Both the invoicing start record and the
                    // terminal record must exist, otherwise groupBox5 is hidden.
                    string _NombreMaquina = System.Environment.MachineName;
                    string usuario = Principal.idUsuarioPrincipal;
                    DataTable dt1, dt2;
                    dt1 = _InicioFacturacionControlador.ObtieneInicioFacturacion(usuario, false);
                    dt2 = _InicioFacturacionControlador.VerificaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSucursal);
                    if (dt1.Rows.Count > 0 & dt2.Rows.Count > 0)
                    {
                        // An empty terminal name registers this machine, then the record is read
                        // again so the comparison below sees the stored name.
                        if (dt2.Rows[0][0].ToString() == "")
                            _InicioFacturacionControlador.InsertaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSucursal, _NombreMaquina);

                        // A matching machine name switches the form to the layout with
                        // radioButton2 checked and button8 shown. A different name warns that the
                        // cashier is logged in elsewhere and hides groupBox5.
                        dt2 = _InicioFacturacionControlador.VerificaTerminalCajeros(Principal.idUsuarioPrincipal, _CodSucursal);
                        if (dt2.Rows[0][0].ToString() == _NombreMaquina)
                        {
                            frmFacturar.radioButton2.Checked = true;
                            frmFacturar.registrar.Visible = false;
                            frmFacturar.button8.Visible = true;
                            frmFacturar.groupBox3.Visible = false;
                        }
                        else
                        {
                            MessageBox.Show("Este Cajero ya Inicio Sesión en la Terminal " + dt2.Rows[0][0].ToString());
                            frmFacturar.groupBox5.Visible = false;
                        }
                    }
                    else
                        frmFacturar.groupBox5.Visible = false;

                    // The invoice form is opened first, and its totals and tables are filled in
                    // afterwards.
                    Funciones.EjecutarForm(MdiParent, (Form)frmFacturar, false);

                    // total is Bs + Ice, SinIcetotal is Bs alone, and porcentajeDesc converts the
                    // stored fraction to a percentage: 0.10 gives 10.
                    frmFacturar.total = (TipoDouble(Bs.Text) + TipoDouble(Ice.Text));
                    frmFacturar.Ice = TipoDouble(Ice.Text);
                    frmFacturar.SinIcetotal = (TipoDouble(Bs.Text));
                    frmFacturar.porcentajeDesc = TipoDouble(lbldescuento.Text) * 100;

                    //Seteando tabla tipo dosificacion
                    frmFacturar.dtDosificacion = dtDosificaciones;
                    frmFacturar.dtProductosEmpresas = dtProductosEmpresas;
                    frmFacturar.EsVentaInstitucional = esVentaInstitucional;

                    frmFacturar.txtTotal.Text = frmFacturar.total.ToString("##,##0.00");
                    frmFacturar.txtIce.Text = frmFacturar.Ice.ToString("##,##0.00");
                    frmFacturar.txtSinIceTotal.Text = frmFacturar.SinIcetotal.ToString("##,##0.00");
                    frmFacturar.Porcentaje.Text = frmFacturar.porcentajeDesc.ToString("##,##0.00");

                    // The net total is Bs minus the discount rounded to 5 decimals, plus Ice, then
                    // rounded to 2 decimals. Bs 80 at 10% with Ice 5 gives 80 - 8 + 5 = 77.00.
                    double TotalNeto = (frmFacturar.SinIcetotal -
                    Math.Round((frmFacturar.SinIcetotal * TipoDouble(frmFacturar.Porcentaje.Text)) / 100
                        , 5, MidpointRounding.AwayFromZero));
                    TotalNeto = Math.Round(TotalNeto + frmFacturar.Ice, 2, MidpointRounding.AwayFromZero);

                    frmFacturar.Total_Neto.Text = TotalNeto.ToString("##,##0.00");

                    double TotalImporteVale = 0;
                    // PosicionInicial runs, then the invoice form's own grid is cut back to its
                    // header row before any vouchers are added.
                    frmFacturar.PosicionInicial(); // Para que me asigne en el frmfacturar DR 
                    frmFacturar.grid1.Rows = 1;
                    frmFacturar.grid1.Refresh();
                    frmFacturar.butValesAdd.Visible = false;
                    // When ValorValeCopia is non-zero, each row of GridValeVigente is added
                    // through AsignaVale with its VALOR, COD_REFERENCIA, COD_VALE and COD_CLIENTE,
                    // and the voucher-add button is shown.
                    if (ValorValeCopia != 0)
                    {
                        for (int i = 0; i < GridValeVigente.Rows.Count; i++)
                        {
                            frmFacturar.AsignaVale(
                                Convert.ToDouble(GridValeVigente.Rows[i]["VALOR"]), Convert.ToString(GridValeVigente.Rows[i]["COD_REFERENCIA"]),
                                Convert.ToString(GridValeVigente.Rows[i]["COD_VALE"]), Convert.ToString(GridValeVigente.Rows[i]["COD_CLIENTE"]));
                            TotalImporteVale += Convert.ToDouble(GridValeVigente.Rows[i]["VALOR"]);
                            Facturar.frmFacturar.butValesAdd.Visible = true;
                        }
                        frmFacturar.buttonCuentasPorCobrar.Enabled = grid1.Rows > 0 ? false : true;
                    }

                    // These payment buttons are shown by default. The institutional branch below
                    // hides or disables several of them.
                    frmFacturar.Cambio_Descuento.Visible = true;
                    frmFacturar.buttonCuentasPorCobrar.Visible = true;
                    frmFacturar.button9.Visible = true;
                    frmFacturar.button12.Visible = true; //Habilita Boton Facturacion extra

                    // The balance is checked again here, after the invoice form has already been
                    // opened and filled.
                    if (esVentaInstitucional && lblSaldoDisponible.Visible)
                    {
                        if (TipoDouble(Bs.Text) + TipoDouble(Ice.Text) > empleadoInsEncontrado.SaldoActual && !frmFacturacion.empleadoInsEncontrado.Contado)
                        {
                            MessageBox.Show("Su saldo es Menor a su Compra");
                            return;
                        }

                        // For a credit customer the whole amount, Bs + Ice, is charged to accounts
                        // receivable. Cash, card and the related inputs are then disabled further
                        // down.
                        if (!empleadoInsEncontrado.Contado)
                            frmFacturar.AsignaValeCxC(TipoDouble(Bs.Text) + TipoDouble(Ice.Text));

                        frmFacturar.numero_1.Text = empleadoInsEncontrado.Ci;
                        frmFacturar.txtNombre.Text = empleadoInsEncontrado.RazonSocial;
                        frmFacturar.numero_4.Text = empleadoInsEncontrado.Nit;
                        frmFacturar.txtRazonSocial.Text = empleadoInsEncontrado.RazonSocial;
                        frmFacturar.Porcentaje.Text = Convert.ToString(empleadoInsEncontrado.Descuento);
                        frmFacturar.Cambio_Descuento.Visible = empleadoInsEncontrado.Contado ? true : false;
                        Facturar.frmFacturar.Descontar();

                        frmFacturar.buttonCuentasPorCobrar.Enabled = false;
                        frmFacturar.button3.Enabled = false;
                        frmFacturar.buttonCuentasPorCobrar.Visible = false;
                        frmFacturar.button9.Visible = false;
                        frmFacturar.button12.Visible = false;

                        // Credit customers lose the cash and card buttons. Cash customers keep
                        // them and get button3 enabled.
                        if (!empleadoInsEncontrado.Contado)
                        {
                            frmFacturar.ButtonEfectivo.Enabled = false;
                            frmFacturar.ButtonTarjeta.Enabled = false;
                            frmFacturar.numero_2.Enabled = false;
                            frmFacturar.button2.Enabled = false;
                        }
                        else
                        {
                            frmFacturar.button3.Enabled = true;
                        }

                        frmFacturar.button4.Enabled = false;
                        frmFacturar.EmpleadoInstiEncontrado = empleadoInsEncontrado;
                        frmFacturar.EsVentaInstitucional = esVentaInstitucional;
                    }

                    // The voucher tables are passed on every invoice path, not only for voucher
                    // sales.
                    Facturar.frmFacturar.GridFValeVigente = GridValeVigente;
                    Facturar.frmFacturar.GridFValeVigenteCodQR = GridValeVigenteCodQR;

                    // For institutional sales, the NIT check and the occasional-customer lookup
                    // run after the customer's CI, name and NIT have been copied into the invoice
                    // form.
                    if (esVentaInstitucional)
                    {
                        Facturar.frmFacturar.VerificaNitSin();
                        Facturar.frmFacturar.ConsultaClientesEventual();
                    }

                    // The invoice form works on this form's grid1 through Facturar.Grilla.
                    Facturar.Grilla = grid1;
                    Facturar.Grilla.Rows = grid1.Rows;
                    Facturar.Grilla.Cols = grid1.Cols;
                }
                return;
            }
            else if (b1.Text == "VALES")
            {
                //Para que vuelva a cero ya que en el evento Btnvales no lo habia puesto
                frmFacturacion.dtEmpresaProductoFactura.Rows.Clear();
                // The company-product tables and IdProductoQR are cleared before the voucher flow
                // starts.
                frmFacturacion.IdProductoQR = 0;
                frmFacturacion.dtEmpresaproducto.Rows.Clear();


                // Unsold products are returned before the grid is cleared, and the total labels
                // are set back to black.
                DevuelveProductosnoVendidos();
                LimpiaGrilla();

                Bs.ForeColor = Color.Black;
                Literal.ForeColor = Color.Black;
                label1.ForeColor = Color.Black;
                label2.ForeColor = Color.Black;

                double porcdescuento;
                double descuento;
                double total;

                porcdescuento = 0;
                descuento = 0;
                total = 0;

                // Same voucher balance calculation as in AceptarCantMayoris_Click, rounded to 5
                // decimals and displayed with 2.
                if (EsValeValor)
                {
                    porcdescuento = ValesQR.DescuentoValeQR / 100;
                    descuento = TipoDouble(Bs.Text) * porcdescuento;
                    total = ValesQR.ValorValeQR + descuento - TipoDouble(Bs.Text);
                }

                total = Math.Round(total, 5, MidpointRounding.AwayFromZero);
                porcdescuento = Math.Round(porcdescuento, 5, MidpointRounding.AwayFromZero);
                descuento = Math.Round(descuento, 5, MidpointRounding.AwayFromZero);

                Saldo.Text = total.ToString("##,##0.00");

                // The institutional balance labels are hidden and the accumulated products are
                // inserted before the voucher form opens.
                lblSaldoInstitucional.Visible = false;
                lblSaldoDisponible.Visible = false;
                lbldescuento.Text = porcdescuento.ToString("##,##0.00");
                lblMontoDesc.Text = descuento.ToString("##,##0.00");
                InsertaProductosAcumulados();



                // The QR voucher form gets AddFactura false and the cashier enablement number from
                // row 0, column 1 of _DtDatosCajero. Its accept button is wired to
                // btnAceptarQR_Click.
                frmValesQR = new ValesQR();
                frmValesQR.AddFactura = false;
                // _DtDatosCajero must hold at least one row here, or the index throws.
                frmValesQR.nroHabiliatcionCajero = Convert.ToInt32(_DtDatosCajero.Rows[0][1]);
                frmValesQR.btnAceptar.Click += new EventHandler(btnAceptarQR_Click);
                frmFacturacion.Enabled = false;
                Funciones.EjecutarForm(MdiParent, (Form)frmValesQR, false);
            }
            else
            {
                //Para que vuelva a cero ya que en el evento Btnvales no lo habia puesto
                frmFacturacion.dtEmpresaProductoFactura.Rows.Clear();
                // The remaining caption clears the same tables and opens the product voucher form,
                // with printing wired to btnimprimir_Click.
                frmFacturacion.IdProductoQR = 0;
                frmFacturacion.dtEmpresaproducto.Rows.Clear();

                // This path does not disable the invoicing form.
                frmDatosValeProd = new DatosValeProducto();
                frmDatosValeProd.btnimprimir.Click += new EventHandler(btnimprimir_Click);
                Funciones.EjecutarForm(MdiParent, (Form)frmDatosValeProd, false);
                return;
            }

        }

        /// <summary>
        /// With SFE active, validation is delegated to Principal.FPrincipal.ValidaProductoSin.
        /// Without SFE every product code is accepted.
        /// </summary>
        private bool ValidaProductoSin(string pCodigoProducto)
        {
            bool retorno = true;
            if (Principal.ActivaSFE)
            {
                retorno = Principal.FPrincipal.ValidaProductoSin(pCodigoProducto);
                return retorno;
            }
            else
                return true;

        }

        /// <summary>
        /// Returns a new, empty, typed table of 11 columns for the kitchen orders shown on screen.
        /// Values of the wrong type are rejected when set on its rows.
        /// </summary>
        private DataTable TablaCOmandasEnPantalla()
        {
            DataTable Dtcomanda = new DataTable("dtComandas");
            Dtcomanda.Columns.Add("COMANDA", typeof(Int32));
            Dtcomanda.Columns.Add("CANTIDAD", typeof(Int32));
            Dtcomanda.Columns.Add("COD_PRODUCTO", typeof(string));
            Dtcomanda.Columns.Add("FECHA_HORA", typeof(DateTime));
            Dtcomanda.Columns.Add("TEXTO", typeof(string));
            Dtcomanda.Columns.Add("ENTREGADO", typeof(bool));
            Dtcomanda.Columns.Add("COD_PUNTO_DE_VENTA", typeof(string));
            Dtcomanda.Columns.Add("DELIVERY", typeof(bool));
            Dtcomanda.Columns.Add("FACTURA_ANULADA", typeof(bool));
            Dtcomanda.Columns.Add("PANTALLA", typeof(string));
            Dtcomanda.Columns.Add("FACTURA", typeof(Int32));
            return Dtcomanda;
        }
    }
}
