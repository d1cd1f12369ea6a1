using System.Windows.Forms;
using FlexCell;

namespace VelleLio
{
    /// <summary>
    /// Cuadro de canje de vales que las pantallas de venta consultan: el valor del vale en
    /// curso (ValorVale, 0 sin vale), si se registró un canje (CanjeRegistrado), la opción de canjear por
    /// productos (op1) y las grillas de los vales leídos (Grilla: [1] producto; grid1: [5]
    /// unidades). Las vistas previas del menú solo leen estos datos; la venta express enlaza su
    /// manejador a buttonRegistrar.
    /// </summary>
    public class Vales : Form
    {
        public static double ValorVale;
        public static bool CanjeRegistrado;
        public static Vales frmVales;

        public RadioButton op1 = new RadioButton();
        public Grid Grilla = new Grid();
        public Grid grid1 = new Grid();
        public Button buttonRegistrar = new Button();

        public Vales()
        {
            Text = "VALES";
            buttonRegistrar.Text = "&Registrar";
            Controls.AddRange(new Control[] { Grilla, op1, buttonRegistrar });
            op1.Dock = DockStyle.Top;
            buttonRegistrar.Dock = DockStyle.Bottom;
            Grilla.Dock = DockStyle.Fill;
        }
    }
}
