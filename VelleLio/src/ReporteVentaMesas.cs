using System.Drawing;
using System.Windows.Forms;

namespace VelleLio.Reservas_y_FacturacionMesas.Reportes
{
    /// <summary>
    /// Resumen de la venta de una mesa al cobrarla: los totales por forma de pago que
    /// FacturarMesas escribe en sus casillas.
    /// </summary>
    public class ReporteVentaMesas : Form
    {
        public TextBox txtTotalaPagar = new TextBox();
        public TextBox txtDescuento = new TextBox();
        public TextBox TxtTotalFactura = new TextBox();
        public TextBox txtEfectivo = new TextBox();
        public TextBox txtTarjeta = new TextBox();
        public TextBox txtCortesia = new TextBox();
        public TextBox txtVales = new TextBox();
        public TextBox txtCxC = new TextBox();
        public TextBox txtRefrigerio = new TextBox();
        public TextBox txtCambio = new TextBox();

        public ReporteVentaMesas()
        {
            Name = "ReporteVentaMesas";
            Text = "VENTA MESA";
            ClientSize = new Size(300, 330);
            string[] titulos = { "TOTAL A PAGAR", "DESCUENTO", "TOTAL FACTURA", "EFECTIVO", "TARJETA", "CORTESIA", "VALES", "CxC", "REFRIGERIO", "CAMBIO" };
            TextBox[] casillas = { txtTotalaPagar, txtDescuento, TxtTotalFactura, txtEfectivo, txtTarjeta, txtCortesia, txtVales, txtCxC, txtRefrigerio, txtCambio };
            for (int i = 0; i < casillas.Length; i++)
            {
                Controls.Add(new Label { Text = titulos[i], Location = new Point(10, 12 + i * 30), Width = 130 });
                casillas[i].Location = new Point(150, 10 + i * 30);
                casillas[i].ReadOnly = true;
                Controls.Add(casillas[i]);
            }
        }
    }
}
