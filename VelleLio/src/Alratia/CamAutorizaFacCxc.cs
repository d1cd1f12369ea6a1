/*
 * Checks a typed password against a decrypted configuration value. On a match it re-enables the
 * shared CamFrmFacturarMesa instance and opens its credit billing, then closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommonClass;

namespace VelleLio.Alratia
{
    /// <summary>
    /// Autorización del cobro a cuenta por cobrar de una mesa (WL_FAC_PASS_CXC): la contraseña se
    /// compara con WC_PASS_FAC_CXC (guardada cifrada). Con la contraseña correcta CamFrmFacturarMesa,
    /// que quedó deshabilitada, abre el cobro a crédito; al cancelar vuelve sin abrirlo.
    /// </summary>
    public class CamAutorizaFacCxc : Form
    {
        private Label lblContrasena;
        private TextBox txtPass;
        private Button btnAceptar;
        private Button btnCancelar;

        public CamAutorizaFacCxc()
        {
            InitializeComponent();
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // The stored value is trimmed before decryption, but the typed text is compared as
            // entered, exactly and case-sensitively.
            string clave = new Seguridad().Decrypt(Funciones.ObtieneValorConfig("WC_PASS_FAC_CXC", Principal.ListaConfig).ToString().Trim());
            if (txtPass.Text == "" || txtPass.Text != clave)
            {
                MessageBox.Show("Contraseña incorrecta.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Clearing and refocusing leaves the dialog open for another try.
                txtPass.Clear();
                txtPass.Focus();
                return;
            }
            // The billing form is enabled again before abrirFormularioCxc is called on it.
            CamFrmFacturarMesa.frmFacturarMesas.Enabled = true;
            CamFrmFacturarMesa.frmFacturarMesas.abrirFormularioCxc();
            Close();
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            CamFrmFacturarMesa.frmFacturarMesas.Enabled = true;
            Close();
        }

        /// <summary>
        /// AcceptButton makes Enter run the same password check as ACEPTAR. No CancelButton is set,
        /// so Escape does not run btnCancelar_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblContrasena = new Label();
            this.txtPass = new TextBox();
            this.btnAceptar = new Button();
            this.btnCancelar = new Button();
            this.SuspendLayout();
            this.lblContrasena.Location = new Point(15, 18);
            this.lblContrasena.Name = "lblContrasena";
            this.lblContrasena.Size = new Size(100, 20);
            this.lblContrasena.Text = "Contraseña";
            this.txtPass.Location = new Point(120, 15);
            this.txtPass.Name = "txtPass";
            this.txtPass.PasswordChar = '*';
            this.txtPass.Size = new Size(190, 20);
            this.txtPass.TabIndex = 0;
            this.btnAceptar.Location = new Point(80, 55);
            this.btnAceptar.Name = "btnAceptar";
            this.btnAceptar.Size = new Size(100, 35);
            this.btnAceptar.TabIndex = 1;
            this.btnAceptar.Text = "ACEPTAR";
            this.btnAceptar.Click += new EventHandler(this.btnAceptar_Click);
            this.btnCancelar.Location = new Point(200, 55);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new Size(100, 35);
            this.btnCancelar.TabIndex = 2;
            this.btnCancelar.Text = "CANCELAR";
            this.btnCancelar.Click += new EventHandler(this.btnCancelar_Click);
            this.AcceptButton = this.btnAceptar;
            this.ClientSize = new Size(330, 110);
            this.Controls.AddRange(new Control[] { lblContrasena, txtPass, btnAceptar, btnCancelar });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CamAutorizaFacCxc";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Autorización Cuentas por Cobrar";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
