using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;

namespace VelleLio
{
    /// <summary>
    /// Cuadro de descuentos de la venta. Tipo indica si el descuento es un monto fijo (true) o
    /// un porcentaje (false); Facturar lo pone en false al empezar cada venta. Al aceptar quedan
    /// Valor (monto o porcentaje) y CodigoDescuento; quien lo abre enlaza su manejador a Aceptar.
    /// </summary>
    public class Descuentos : Form
    {
        public static bool Tipo;
        public static string Valor = "0";
        public static string CodigoDescuento = "";
        public Button Aceptar;
        private RadioButton rbPorcentaje, rbMonto;
        private TextBox txtValor;

        public Descuentos()
        {
            rbPorcentaje = new RadioButton { Text = "Porcentaje (%)", Location = new Point(15, 12), Width = 130, Checked = true };
            rbMonto = new RadioButton { Text = "Monto Bs.", Location = new Point(160, 12), Width = 120 };
            txtValor = new TextBox { Location = new Point(15, 45), Size = new Size(265, 24), Text = "0" };
            Aceptar = new Button { Text = "ACEPTAR", Location = new Point(90, 85), Size = new Size(110, 36) };
            Aceptar.Click += Aceptar_Click;
            Controls.AddRange(new Control[] { rbPorcentaje, rbMonto, txtValor, Aceptar });
            AcceptButton = Aceptar;
            ClientSize = new Size(295, 135);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Descuentos";
        }

        private void Aceptar_Click(object sender, EventArgs e)
        {
            Tipo = rbMonto.Checked;
            Valor = txtValor.Text.Trim();
            CodigoDescuento = "";
            if (!Tipo)
            {
                DataTable codigo = new FacturarControlador().ObtieneCodigoDescuento((int)CommonClass.Funciones.TipoDouble(Valor));
                if (codigo.Rows.Count > 0)
                    CodigoDescuento = codigo.Rows[0][0].ToString();
            }
        }
    }

    /// <summary>
    /// Pantalla de cortesías; la venta al mostrador solo la declara.
    /// </summary>
    public class Cortesias : Form
    {
    }

    /// <summary>
    /// Resumen del cobro que se muestra al terminar la venta: total, descuento, formas de pago y
    /// cambio a entregar.
    /// </summary>
    public class ReporteVenta : Form
    {
        public TextBox txtTotalaPagar, txtDescuento, TxtTotalFactura, txtEfectivo, txtTarjeta, txtVales, txtCxC, txtCambio;
        public bool FacturacionDelivery;

        public ReporteVenta()
        {
            string[] titulos = { "Total a pagar", "Descuento", "Total factura", "Efectivo", "Tarjeta / QR", "Vales", "Cuentas por cobrar", "Cambio" };
            TextBox[] cajas = new TextBox[titulos.Length];
            for (int i = 0; i < titulos.Length; i++)
            {
                Label titulo = new Label();
                titulo.Text = titulos[i];
                titulo.Location = new Point(15, 18 + i * 34);
                titulo.Size = new Size(150, 24);
                titulo.Font = new Font("Microsoft Sans Serif", 11F);
                cajas[i] = new TextBox();
                cajas[i].Location = new Point(170, 15 + i * 34);
                cajas[i].Size = new Size(140, 24);
                cajas[i].Font = new Font("Microsoft Sans Serif", 11F);
                cajas[i].ReadOnly = true;
                cajas[i].TextAlign = HorizontalAlignment.Right;
                Controls.Add(titulo);
                Controls.Add(cajas[i]);
            }
            txtTotalaPagar = cajas[0]; txtDescuento = cajas[1]; TxtTotalFactura = cajas[2]; txtEfectivo = cajas[3];
            txtTarjeta = cajas[4]; txtVales = cajas[5]; txtCxC = cajas[6]; txtCambio = cajas[7];
            txtCambio.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold);
            Button btnAceptar = new Button();
            btnAceptar.Text = "ACEPTAR";
            btnAceptar.Location = new Point(110, 15 + titulos.Length * 34);
            btnAceptar.Size = new Size(110, 36);
            btnAceptar.Click += (s, e) => Close();
            Controls.Add(btnAceptar);
            AcceptButton = btnAceptar;
            // La pantalla de venta queda deshabilitada durante el cobro; al cerrar el resumen se
            // vuelve a ella para la siguiente venta.
            FormClosed += (s, e) =>
            {
                foreach (Form venta in Application.OpenForms)
                    if (venta.IsMdiChild && venta.Visible && !venta.Enabled) venta.Enabled = true;
            };
            ClientSize = new Size(330, 65 + titulos.Length * 34);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Resumen de la venta";
        }
    }

    /// <summary>
    /// Aviso de promoción para el cliente, con el número de la factura que la ganó.
    /// </summary>
    public class ReporteMensajePromo : Form
    {
        public int numfacpromo;
        private Label lblMensaje;

        public ReporteMensajePromo()
        {
            lblMensaje = new Label();
            lblMensaje.Font = new Font("Microsoft Sans Serif", 12F);
            lblMensaje.Location = new Point(15, 15);
            lblMensaje.Size = new Size(330, 60);
            lblMensaje.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(lblMensaje);
            ClientSize = new Size(360, 90);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Promoción";
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lblMensaje.Text = "¡Factura Nº " + numfacpromo + " con promoción!";
        }
    }

    /// <summary>
    /// Aviso del descuento aplicado a la venta; el texto lo pone Facturar en lblMensaje.
    /// </summary>
    public class MensajeDescuentoAlrera : Form
    {
        public Label lblMensaje;

        public MensajeDescuentoAlrera()
        {
            Label titulo = new Label();
            titulo.Text = "Descuento aplicado:";
            titulo.Font = new Font("Microsoft Sans Serif", 11F);
            titulo.Location = new Point(15, 15);
            titulo.Size = new Size(270, 24);
            lblMensaje = new Label();
            lblMensaje.Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Bold);
            lblMensaje.Location = new Point(15, 45);
            lblMensaje.Size = new Size(270, 32);
            lblMensaje.TextAlign = ContentAlignment.MiddleCenter;
            Button btnAceptar = new Button();
            btnAceptar.Text = "ACEPTAR";
            btnAceptar.DialogResult = DialogResult.OK;
            btnAceptar.Location = new Point(95, 85);
            btnAceptar.Size = new Size(110, 34);
            Controls.Add(titulo);
            Controls.Add(lblMensaje);
            Controls.Add(btnAceptar);
            AcceptButton = btnAceptar;
            ClientSize = new Size(300, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Descuento";
        }
    }

    /// <summary>
    /// Aviso de la promoción vigente, que Facturar muestra cuando la venta pasa de 60 Bs y hay
    /// promociones.
    /// </summary>
    public class Promocion_Pollo : Form
    {
        public Promocion_Pollo()
        {
            Label lblMensaje = new Label();
            lblMensaje.Text = "¡Hay una promoción vigente para esta compra!";
            lblMensaje.Font = new Font("Microsoft Sans Serif", 12F);
            lblMensaje.Location = new Point(15, 15);
            lblMensaje.Size = new Size(330, 60);
            lblMensaje.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(lblMensaje);
            ClientSize = new Size(360, 90);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Promoción";
        }
    }
}
