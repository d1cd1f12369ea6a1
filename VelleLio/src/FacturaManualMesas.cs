using System;
using System.Drawing;
using System.Windows.Forms;

namespace VelleLio
{
    /// <summary>
    /// Número del talonario de la factura manual con que se cobra una mesa (FacturarMesas y
    /// COBRAR MESAS GARZON).
    /// </summary>
    public class FacturaManualMesas : Form
    {
        public TextBox txtNumeroFactura = new TextBox();
        public Button btnAceptar = new Button();
        public int NumeroFactura;

        public FacturaManualMesas()
        {
            Text = "FACTURA MANUAL";
            ClientSize = new Size(260, 90);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label { Text = "Nro. Factura", Location = new Point(10, 14), Width = 90 });
            txtNumeroFactura.Location = new Point(110, 10);
            txtNumeroFactura.KeyPress += (s, e) => CommonClass.Funciones.NumeroDecimal(e);
            btnAceptar.Text = "&Aceptar";
            btnAceptar.Location = new Point(110, 45);
            btnAceptar.Click += btnAceptar_Click;
            Controls.Add(txtNumeroFactura);
            Controls.Add(btnAceptar);
            AcceptButton = btnAceptar;
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            if (!int.TryParse(txtNumeroFactura.Text, out NumeroFactura) || NumeroFactura <= 0)
            {
                MessageBox.Show("Introduzca el numero de la factura manual");
                return;
            }
            DialogResult = DialogResult.OK;
            // COBRAR MESAS GARZON la abre sin ShowDialog y queda deshabilitada hasta que se acepta;
            // el número pasa a su "Número de Factura a Emitir", con el que graba la factura manual.
            if (!Modal)
            {
                Alratia.CamFrmFacturarMesa.frmFacturarMesas.txtFactura.Text = NumeroFactura.ToString();
                Close();
                Alratia.CamFrmFacturarMesa.frmFacturarMesas.Enabled = true;
            }
        }
    }
}
