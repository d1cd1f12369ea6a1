using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;

namespace VelleLio
{
    /// <summary>
    /// Cobro de una mesa a la cuenta de un cliente o de un empleado: el código de la cuenta
    /// (Cod_Usuario_Venta), si es cliente (ClienteoPersonal) y si la cuenta se factura
    /// (HabilitadoFacturacion) los leen FacturarMesas y CamFrmFacturarMesa.
    /// </summary>
    public class CuentasporCobrarMesas : Form
    {
        /// <summary>
        /// These fields are static so the billing forms can read them without this instance. Each
        /// accepted entry overwrites the previous one.
        /// </summary>
        public static string Cod_Usuario_Venta = "";
        public static bool ClienteoPersonal;
        public static bool HabilitadoFacturacion;
        public double PrecioProductos;
        public TextBox Monto = new TextBox();
        public string Nombre = "";
        public RadioButton rbtCliente = new RadioButton();
        public RadioButton rbtPersonal = new RadioButton();
        public TextBox txtCodigo = new TextBox();
        public TextBox txtNombre = new TextBox();
        public Button btnaceptarCxC = new Button();

        public CuentasporCobrarMesas()
        {
            Text = "CUENTAS POR COBRAR";
            ClientSize = new Size(300, 175);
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
            Controls.Add(new Label { Text = "Monto", Location = new Point(10, 104), Width = 70 });
            Monto.Location = new Point(90, 100);
            Monto.ReadOnly = true;
            btnaceptarCxC.Text = "&Aceptar";
            btnaceptarCxC.Location = new Point(90, 130);
            btnaceptarCxC.Click += btnaceptarCxC_Click;
            Controls.AddRange(new Control[] { rbtCliente, rbtPersonal, txtCodigo, txtNombre, Monto, btnaceptarCxC });
            AcceptButton = btnaceptarCxC;
        }

        private void btnaceptarCxC_Click(object sender, EventArgs e)
        {
            // An empty code is rejected before any static value changes.
            if (txtCodigo.Text.Trim() == "")
            {
                MessageBox.Show("Introduzca el codigo de la cuenta");
                return;
            }
            Cod_Usuario_Venta = txtCodigo.Text.Trim();
            ClienteoPersonal = rbtCliente.Checked;
            Nombre = txtNombre.Text.Trim();
            // The second argument is true when Personal is selected, meaning an employee account.
            DataTable cuenta = new CuentasporCobrarControlador().ObtieneCuentaCredito(Cod_Usuario_Venta, !ClienteoPersonal);
            // When no account is found, the account is treated as not enabled for invoicing.
            HabilitadoFacturacion = cuenta.Rows.Count > 0 && Convert.ToBoolean(cuenta.Rows[0]["HABILITADO_FACTURACION"]);
            // Setting DialogResult closes the form only when it was shown modally. The modeless
            // case is handled below with Close.
            DialogResult = DialogResult.OK;
            // CamFrmFacturarMesa la abre sin esperarla y queda deshabilitada: la cuenta vuelve a su cobro.
            Alratia.CamFrmFacturarMesa cobro = Alratia.CamFrmFacturarMesa.frmFacturarMesas;
            if (!Modal && cobro != null && !cobro.IsDisposed)
            {
                // When no account is found, the entered code and name are used as the NIT and
                // business name.
                cobro.txtNit.Text = cuenta.Rows.Count > 0 ? cuenta.Rows[0]["NIT"].ToString() : Cod_Usuario_Venta;
                cobro.txtRazonSocial.Text = cuenta.Rows.Count > 0 ? cuenta.Rows[0]["RAZON_SOCIAL"].ToString() : Nombre;
                cobro.btnAceptar.Enabled = true;
                // The payment form is re-enabled before closing so it can continue the charge.
                cobro.Enabled = true;
                Close();
            }
        }
    }
}
