using System;
using System.Drawing;
using System.Windows.Forms;

namespace VelleLio
{
    /// <summary>
    /// Agregados de una línea de la venta: presas (txt1), sodas o sabores (txt2), extras (txt3) y
    /// una nota libre (algomas). Quien la abre enlaza su manejador a Aceptar y lee los textos.
    /// txt1global y txt2global guardan los mismos textos con los espacios cambiados por "_".
    /// </summary>
    public class Agregados : Form
    {
        public TextBox txt1, txt2, txt3, algomas, n2;
        public Button Aceptar;
        public Button btnextras_1, btnextras_2, btnextras_3, btnextras_4, btnextras_5, btnextras_6, btnextras_7, btnextras_8;
        public string txt1global = "", txt2global = "";
        public string CodigoProducto = "";
        public int CantidadProductoPresa, CantidadProductoSoda, auxCantidadProductoPresa, auxCantidadProductoSoda;

        public Agregados()
        {
            string[] titulos = { "Presas", "Sodas", "Extras", "Nota" };
            TextBox[] cajas = new TextBox[titulos.Length];
            for (int i = 0; i < titulos.Length; i++)
            {
                Label titulo = new Label();
                titulo.Text = titulos[i];
                titulo.Location = new Point(10, 15 + i * 32);
                titulo.Size = new Size(70, 22);
                cajas[i] = new TextBox();
                cajas[i].Location = new Point(85, 12 + i * 32);
                cajas[i].Size = new Size(330, 22);
                Controls.Add(titulo);
                Controls.Add(cajas[i]);
            }
            txt1 = cajas[0]; txt2 = cajas[1]; txt3 = cajas[2]; algomas = cajas[3];
            n2 = new TextBox();
            n2.Location = new Point(420, 44);
            n2.Size = new Size(40, 22);
            n2.ReadOnly = true;
            Controls.Add(n2);
            Button[] extras = new Button[8];
            for (int i = 0; i < extras.Length; i++)
            {
                extras[i] = new Button();
                extras[i].Name = "btnextras_" + (i + 1);
                extras[i].Text = "EXTRA " + (i + 1);
                extras[i].Location = new Point(10 + (i % 4) * 115, 145 + (i / 4) * 50);
                extras[i].Size = new Size(110, 45);
                extras[i].Click += Extra_Click;
                Controls.Add(extras[i]);
            }
            btnextras_1 = extras[0]; btnextras_2 = extras[1]; btnextras_3 = extras[2]; btnextras_4 = extras[3];
            btnextras_5 = extras[4]; btnextras_6 = extras[5]; btnextras_7 = extras[6]; btnextras_8 = extras[7];
            Aceptar = new Button();
            Aceptar.Name = "Aceptar";
            Aceptar.Text = "ACEPTAR";
            Aceptar.Location = new Point(175, 250);
            Aceptar.Size = new Size(120, 40);
            Controls.Add(Aceptar);
            ClientSize = new Size(470, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Agregados";
        }

        /// <summary>
        /// Cada botón de extras suma un extra con su nombre a txt3 ("1 nombre, 1 otro").
        /// </summary>
        private void Extra_Click(object sender, EventArgs e)
        {
            string extra = "1 " + ((Button)sender).Text;
            txt3.Text = txt3.Text == "" ? extra : txt3.Text + ", " + extra;
        }

        /// <summary>
        /// Devuelve el texto con cada "_" cambiado por un espacio (lo contrario de
        /// ConvierteEspacios de la pantalla de venta).
        /// </summary>
        public string ConvierteBarraBaja(string cadena)
        {
            return (cadena ?? "").Replace("_", " ");
        }
    }
}
