using System;
using System.Windows.Forms;
using CommonClass;

namespace VelleLio
{
    /// <summary>
    /// Submenú de venta, hijo MDI de Principal. Cada pantalla que abre lo oculta y lo vuelve a
    /// mostrar al cerrarse (SubMenuVentas.SMVentas.Visible).
    /// </summary>
    public class SubMenuVentas : Form
    {
        public static SubMenuVentas SMVentas;

        private FlowLayoutPanel panelMenu;
        private Button btnVolver;

        public SubMenuVentas()
        {
            InitializeComponent();
            SMVentas = this;
        }

        private void InitializeComponent()
        {
            panelMenu = new FlowLayoutPanel();
            btnVolver = MenuPrincipal.BotonMenu("VOLVER", btnVolver_Click);
            panelMenu.Dock = DockStyle.Fill;
            panelMenu.Padding = new Padding(40);
            panelMenu.Controls.Add(btnVolver);
            this.Controls.Add(panelMenu);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SubMenuVentas";
            this.Text = "Ventas";
            this.WindowState = FormWindowState.Maximized;
        }

        private void btnVolver_Click(object sender, EventArgs e)
        {
            this.Close();
            MenuPrincipal.MPrincipal.Visible = true;
        }
    }
}
