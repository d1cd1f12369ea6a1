using System;
using System.Windows.Forms;
using CommonClass;

namespace VelleLio
{
    public partial class ConfiguracionVariablesSistema : Form
    {
        /// <summary>
        /// Las pestañas deshabilitadas en CambiaPassword_Load (según sucursal o administrador)
        /// no se pueden elegir.
        /// </summary>
        private void panelVariablesSistema_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Canceling the selection keeps the current tab, so a disabled tab can never become
            // active.
            if (!e.TabPage.Enabled)
                e.Cancel = true;
        }

        private void btncerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btncerrar_MouseEnter(object sender, EventArgs e)
        {
            btncerrar.ForeColor = System.Drawing.Color.FromArgb(0, 70, 100);
        }

        private void btncerrar_MouseLeave(object sender, EventArgs e)
        {
            btncerrar.ForeColor = System.Drawing.Color.White;
        }

        private void txtInterFacGanadora_KeyPress(object sender, KeyPressEventArgs e)
        {
            Funciones.solonumeros(e);
        }

        /// <summary>
        /// El mensaje de promoción solo se edita cuando hay número de factura ganadora.
        /// </summary>
        private void txtInterFacGanadora_KeyUp(object sender, KeyEventArgs e)
        {
            // Blank text and any all-zero value such as "0" or "000" both count as no winning
            // invoice.
            if ((txtInterFacGanadora.Text.Trim() == "") || (Convert.ToDouble(txtInterFacGanadora.Text.Trim()) == 0))
                txtMensajePromocion.Enabled = false;
            else
                txtMensajePromocion.Enabled = true;
        }

        // CONTEO DE INVENTARIO: sin conteo no hay existencia de mañana ni hora de inventario
        private void rbtConteoS_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtConteoS.Checked)
            {
                dtpHoraInventario.Enabled = true;
                gbxConfExistenciaM.Enabled = true;
                // When counting is turned back on, the two existencia de mañana groups follow the
                // current confirmation choice, in the same way the rbtConfExisSuc handlers set
                // them.
                gbxExistenciaManana.Enabled = !rbtConfExisSucS.Checked;
                gbxExistenciaMananaSucursal.Enabled = rbtConfExisSucS.Checked;
            }
        }

        private void rbtConteoN_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtConteoN.Checked)
            {
                // Turning counting off disables every option that depends on it, whatever was
                // selected.
                gbxExistenciaManana.Enabled = false;
                gbxExistenciaMananaSucursal.Enabled = false;
                gbxConfExistenciaM.Enabled = false;
                dtpHoraInventario.Enabled = false;
            }
        }

        // CONFIRMA EXISTENCIA EN SUCURSAL: decide qué grupo de existencia de mañana se edita
        private void rbtConfExisSucS_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtConfExisSucS.Checked)
            {
                gbxExistenciaManana.Enabled = false;
                gbxExistenciaMananaSucursal.Enabled = true;
            }
        }

        private void rbtConfExisSucN_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtConfExisSucN.Checked)
            {
                gbxExistenciaMananaSucursal.Enabled = false;
                gbxExistenciaManana.Enabled = true;
            }
        }

        // EXISTENCIA DE MAÑANA (central y sucursal): habilita pedido de mañana y copia de conteo
        private void rbtExisMananaS_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtExisMananaS.Checked)
            {
                gbxPedidoManana.Enabled = true;
                gbxCopiarConteo.Enabled = true;
            }
        }

        private void rbtExisMananaN_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtExisMananaN.Checked)
            {
                gbxPedidoManana.Enabled = false;
                // Turning off existencia de mañana also forces pedido de mañana to No. Otherwise a
                // Yes would stay selected inside a disabled group.
                rbtPedidoMananaN.Checked = true;
                gbxCopiarConteo.Enabled = false;
            }
        }

        private void rbtSucExistMananaS_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtSucExistMananaS.Checked)
            {
                // The sucursal existencia de mañana has the same effect as the central one on
                // pedido de mañana and on copying the count.
                gbxPedidoManana.Enabled = true;
                gbxCopiarConteo.Enabled = true;
            }
        }

        private void rbtSucExistMananaN_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtSucExistMananaN.Checked)
            {
                gbxPedidoManana.Enabled = false;
                // The same reset as the central No: pedido de mañana goes back to No before its
                // group is disabled.
                rbtPedidoMananaN.Checked = true;
                gbxCopiarConteo.Enabled = false;
            }
        }

        // EXISTENCIA AUTOMATICA y su contraseña
        private void rbtExistenciaAutomaticaS_CheckedChanged(object sender, EventArgs e)
        {
            // Two radio pairs drive txtPassConteoAutomatica. Whichever pair changed last decides
            // whether the box is enabled.
            if (rbtExistenciaAutomaticaS.Checked)
                txtPassConteoAutomatica.Enabled = true;
        }

        private void rbtExistenciaAutomaticaN_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtExistenciaAutomaticaN.Checked)
                txtPassConteoAutomatica.Enabled = false;
        }

        private void rbtHabilitaPassExisAutomaticaS_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtHabilitaPassExisAutomaticaS.Checked)
                txtPassConteoAutomatica.Enabled = true;
        }

        private void rbtHabilitaPassExisAutomaticaN_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtHabilitaPassExisAutomaticaN.Checked)
                txtPassConteoAutomatica.Enabled = false;
        }

        // CIERRE DE TURNO: con cierre de turno no se elige unir caja y turno
        private void rbtCierreTurnoS_CheckedChanged(object sender, EventArgs e)
        {
            // With turn closing on, the option to join the cash and turn closings is disabled and
            // keeps its selection.
            if (rbtCierreTurnoS.Checked)
                gbxUnirCierreCajaTurno.Enabled = false;
        }

        private void rbtCierreTurnoN_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtCierreTurnoN.Checked)
                gbxUnirCierreCajaTurno.Enabled = true;
        }

        // TURNO POR HORA: la hora de turno solo se edita con turno por hora
        private void rbtTurnoHoraS_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtTurnoHoraS.Checked)
                dtpHora1.Enabled = true;
        }

        private void rbtTurnoHoraN_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtTurnoHoraN.Checked)
                dtpHora1.Enabled = false;
        }

        // SEPARA MESAS: el usuario por comanda solo con mesas separadas
        private void rbSeparaMesasS_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSeparaMesasS.Checked)
            {
                gbxUserComanda.Enabled = true;
                rbUserComandaS.Enabled = true;
            }
        }

        private void rbSeparaMesasN_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSeparaMesasN.Checked)
            {
                gbxUserComanda.Enabled = false;
                // Without separate tables, only the Yes of user per comanda is blocked. No stays
                // enabled, and the current selection is not changed.
                rbUserComandaS.Enabled = false;
                rbUserComandaN.Enabled = true;
            }
        }

        // IMPRIME COMANDA: la impresora predeterminada solo se elige con comanda
        private void rbImpComanS_CheckedChanged(object sender, EventArgs e)
        {
            if (rbImpComanS.Checked)
            {
                rbImpPredeterN.Enabled = true;
                rbImpPredeterS.Enabled = true;
            }
        }

        private void rbImpComanN_CheckedChanged(object sender, EventArgs e)
        {
            if (rbImpComanN.Checked)
            {
                // Both default-printer options are disabled together and keep their selection.
                rbImpPredeterN.Enabled = false;
                rbImpPredeterS.Enabled = false;
            }
        }
    }
}
