using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace VelleLio
{
    /// <summary>
    /// Piezas comunes de los cuadros de opciones de la venta al mostrador (vales, cuentas por
    /// cobrar, delivery, anulación, reimpresión, anticipos, cortesías).
    /// </summary>
    internal static partial class OpcionesVenta
    {
        public static Label Etiqueta(Form f, string texto, int x, int y, int ancho = 150)
        {
            Label l = new Label();
            l.Text = texto;
            l.Location = new Point(x, y + 3);
            l.Size = new Size(ancho, 22);
            l.Font = new Font("Microsoft Sans Serif", 10F);
            f.Controls.Add(l);
            return l;
        }

        public static TextBox Caja(Form f, string nombre, int x, int y, int ancho = 180)
        {
            TextBox t = new TextBox();
            t.Name = nombre;
            t.Location = new Point(x, y);
            t.Size = new Size(ancho, 24);
            t.Font = new Font("Microsoft Sans Serif", 10F);
            f.Controls.Add(t);
            return t;
        }

        public static Button Boton(Form f, string nombre, string texto, int x, int y, int ancho = 110)
        {
            Button b = new Button();
            b.Name = nombre;
            b.Text = texto;
            b.Location = new Point(x, y);
            b.Size = new Size(ancho, 36);
            f.Controls.Add(b);
            return b;
        }

        public static DataGridView Grilla(Form f, int x, int y, int ancho, int alto)
        {
            DataGridView g = new DataGridView();
            g.Location = new Point(x, y);
            g.Size = new Size(ancho, alto);
            g.ReadOnly = true;
            g.AllowUserToAddRows = false;
            g.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            g.MultiSelect = false;
            f.Controls.Add(g);
            return g;
        }

        public static void Dialogo(Form f, string titulo, int ancho, int alto)
        {
            f.Text = titulo;
            f.ClientSize = new Size(ancho, alto);
            f.FormBorderStyle = FormBorderStyle.FixedDialog;
            f.MaximizeBox = false;
            f.MinimizeBox = false;
            f.StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// La pantalla que abre el cuadro (se pide al construirlo): la hija activa de la ventana
        /// principal, que quien abre el cuadro suele deshabilitar mientras está abierto.
        /// </summary>
        public static Form Llamador()
        {
            foreach (Form abierta in Application.OpenForms)
                if (abierta.IsMdiContainer && abierta.ActiveMdiChild != null)
                    return abierta.ActiveMdiChild;
            return Form.ActiveForm;
        }

        /// <summary>Vuelve a habilitar la pantalla que abrió el cuadro.</summary>
        public static void Rehabilita(Form llamador)
        {
            if (llamador != null && !llamador.IsDisposed)
                llamador.Enabled = true;
        }

        public static void Aviso(string texto)
        {
            MessageBox.Show(texto, "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
