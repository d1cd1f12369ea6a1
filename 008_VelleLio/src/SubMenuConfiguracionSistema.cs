using System;
using System.Windows.Forms;
using CommonClass;

namespace VelleLio
{
    /// <summary>
    /// Submenú de configuración, hijo MDI de Principal. Cada pantalla que abre lo oculta y lo vuelve a
    /// mostrar al cerrarse (SubMenuConfiguracionSistema.SMConfiguracionSistema.Visible).
    /// </summary>
    public class SubMenuConfiguracionSistema : Form
    {
        public static SubMenuConfiguracionSistema SMConfiguracionSistema;

        private FlowLayoutPanel panelMenu;
        private Button btnVariablesSistema;
        private Button btnVolver;

        public SubMenuConfiguracionSistema()
        {
            InitializeComponent();
            SMConfiguracionSistema = this;
        }

        private void InitializeComponent()
        {
            panelMenu = new FlowLayoutPanel();
            btnVariablesSistema = MenuPrincipal.BotonMenu("VARIABLES DEL SISTEMA", btnVariablesSistema_Click);
            btnVolver = MenuPrincipal.BotonMenu("VOLVER", btnVolver_Click);
            panelMenu.Dock = DockStyle.Fill;
            panelMenu.Padding = new Padding(40);
            panelMenu.Controls.Add(btnVariablesSistema);
            panelMenu.Controls.Add(btnVolver);
            this.Controls.Add(panelMenu);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SubMenuConfiguracionSistema";
            this.Text = "Configuración del Sistema";
            this.WindowState = FormWindowState.Maximized;
        }

        private void btnVariablesSistema_Click(object sender, EventArgs e)
        {
            this.Visible = false;
            Funciones.EjecutarForm(this.MdiParent, new ConfiguracionVariablesSistema(), false);
        }

        private void btnVolver_Click(object sender, EventArgs e)
        {
            this.Close();
            MenuPrincipal.MPrincipal.Visible = true;
        }
    }
}
