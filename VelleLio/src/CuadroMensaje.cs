using System;
using System.Drawing;
using System.Windows.Forms;

namespace VelleLio
{
    /// <summary>
    /// Cuadro que informa al usuario el resultado de una operación de grabación.
    /// </summary>
    public class CuadroMensaje : Form
    {
        private Label lblMensaje;
        private Button btnAceptar;

        /// <param name="exito">true si la operación se realizó.</param>
        /// <param name="eliminacion">true si la operación fue una eliminación.</param>
        public CuadroMensaje(bool exito, bool eliminacion)
        {
            lblMensaje = new Label();
            btnAceptar = new Button();
            lblMensaje.Font = new Font("Microsoft Sans Serif", 11F);
            // The color depends only on success: green when it succeeded, red when it failed.
            lblMensaje.ForeColor = exito ? Color.DarkGreen : Color.Red;
            lblMensaje.Location = new Point(20, 20);
            lblMensaje.Size = new Size(320, 50);
            lblMensaje.TextAlign = ContentAlignment.MiddleCenter;
            // Failure takes precedence, so (false, true) shows the failure message and not the
            // deletion message.
            if (!exito)
                lblMensaje.Text = "No se pudo realizar la operación.";
            else if (eliminacion)
                lblMensaje.Text = "Los datos se eliminaron correctamente.";
            else
                lblMensaje.Text = "Los datos se guardaron correctamente.";
            btnAceptar.Location = new Point(135, 85);
            btnAceptar.Size = new Size(90, 30);
            btnAceptar.Text = "Aceptar";
            // Closes the dialog with OK when it is shown modally. AcceptButton lets Enter do the
            // same.
            btnAceptar.DialogResult = DialogResult.OK;
            this.AcceptButton = btnAceptar;
            this.ClientSize = new Size(360, 130);
            this.Controls.Add(lblMensaje);
            this.Controls.Add(btnAceptar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Mensaje al Usuario";
        }
    }
}
