using System;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;

namespace VelleLio
{
    /// <summary>
    /// Vales con que se paga una mesa: el valor del vale (ValorVale) lo lee FacturarMesas; la
    /// lista de productos del vale (Grilla, op1 = vale por producto) la lee FacturacionMesas al
    /// pulsar buttonRegistrar.
    /// </summary>
    public class ValesMesas : Form
    {
        public static double ValorVale;
        public static ValesMesas frmVales;
        public Grid grid1 = new Grid();
        public Grid Grilla = new Grid();
        public RadioButton op1 = new RadioButton();
        public RadioButton op2 = new RadioButton();
        public Button buttonRegistrar = new Button();

        public ValesMesas()
        {
            frmVales = this;
            Text = "VALES";
            ClientSize = new Size(420, 300);
            op1.Text = "Vale por producto";
            op1.Location = new Point(10, 10);
            op1.Width = 150;
            op1.Checked = true;
            op2.Text = "Vale por monto";
            op2.Location = new Point(200, 10);
            op2.Width = 150;
            Grilla.Location = new Point(10, 40);
            Grilla.Size = new Size(400, 210);
            Grilla.Cols = 3;
            Grilla.Rows = 1;
            Grilla.Cell(0, 1).Text = "Codigo";
            Grilla.Cell(0, 2).Text = "Cantidad";
            grid1 = Grilla;
            buttonRegistrar.Text = "&Registrar";
            buttonRegistrar.Location = new Point(10, 260);
            Controls.AddRange(new Control[] { op1, op2, Grilla, buttonRegistrar });
        }
    }
}
