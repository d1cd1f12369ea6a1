using System;
using System.Data;
using System.Windows.Forms;

namespace VelleLio
{
    /// <summary>
    /// Submenú de facturación que la venta express abre al terminar un delivery, con las
    /// dosificaciones de la sucursal en dtDosificaciones.
    /// </summary>
    public class SubMenuFacturacion : Form
    {
        public static DataTable dtDosificaciones;

        private FlowLayoutPanel panelMenu;
        private Button btnVolver;

        public SubMenuFacturacion()
        {
            InitializeComponent();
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
            this.Name = "SubMenuFacturacion";
            this.Text = "Facturación";
            this.WindowState = FormWindowState.Maximized;
        }

        private void btnVolver_Click(object sender, EventArgs e)
        {
            this.Close();
            SubMenuVentas.SMVentas.Visible = true;
        }
    }
}
