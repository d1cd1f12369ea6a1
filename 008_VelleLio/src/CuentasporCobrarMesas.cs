using System;
using System.Drawing;
using System.Windows.Forms;

namespace VelleLio
{
    /// <summary>
    /// Cobro de una mesa a la cuenta de un cliente o de un empleado: el código de la cuenta
    /// (Cod_Usuario_Venta) y si es cliente (ClienteoPersonal) los lee FacturarMesas.
    /// </summary>
    public class CuentasporCobrarMesas : Form
    {
        public static string Cod_Usuario_Venta = "";
        public static bool ClienteoPersonal;
        public double Monto;
        public string Nombre = "";
        public RadioButton rbtCliente = new RadioButton();
        public RadioButton rbtPersonal = new RadioButton();
        public TextBox txtCodigo = new TextBox();
        public TextBox txtNombre = new TextBox();
        public Button btnaceptarCxC = new Button();

        public CuentasporCobrarMesas()
        {
            Text = "CUENTAS POR COBRAR";
            ClientSize = new Size(300, 150);
            StartPosition = FormStartPosition.CenterScreen;
            rbtCliente.Text = "Cliente";
            rbtCliente.Location = new Point(10, 10);
            rbtCliente.Checked = true;
            rbtPersonal.Text = "Personal";
            rbtPersonal.Location = new Point(150, 10);
            Controls.Add(new Label { Text = "Codigo", Location = new Point(10, 44), Width = 70 });
            txtCodigo.Location = new Point(90, 40);
            Controls.Add(new Label { Text = "Nombre", Location = new Point(10, 74), Width = 70 });
            txtNombre.Location = new Point(90, 70);
            txtNombre.Width = 190;
            btnaceptarCxC.Text = "&Aceptar";
            btnaceptarCxC.Location = new Point(90, 105);
            btnaceptarCxC.Click += btnaceptarCxC_Click;
            Controls.AddRange(new Control[] { rbtCliente, rbtPersonal, txtCodigo, txtNombre, btnaceptarCxC });
            AcceptButton = btnaceptarCxC;
        }

        private void btnaceptarCxC_Click(object sender, EventArgs e)
        {
            if (txtCodigo.Text.Trim() == "")
            {
                MessageBox.Show("Introduzca el codigo de la cuenta");
                return;
            }
            Cod_Usuario_Venta = txtCodigo.Text.Trim();
            ClienteoPersonal = rbtCliente.Checked;
            Nombre = txtNombre.Text.Trim();
            DialogResult = DialogResult.OK;
        }
    }
}
