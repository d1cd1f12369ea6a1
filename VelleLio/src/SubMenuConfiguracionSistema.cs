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
        private Button btnMenuVentaVistaPrevia;
        private Button btnMenuVentasVistaPrevia;
        private Button btnMenuVentaVistaPreviaHeladeria;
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
            btnMenuVentaVistaPrevia = MenuPrincipal.BotonMenu("VISTA PREVIA DEL MENÚ", btnMenuVentaVistaPrevia_Click);
            btnMenuVentasVistaPrevia = MenuPrincipal.BotonMenu("VISTA PREVIA PRE Y POST PAGO", btnMenuVentasVistaPrevia_Click);
            btnMenuVentaVistaPreviaHeladeria = MenuPrincipal.BotonMenu("VISTA PREVIA HELADERÍA", btnMenuVentaVistaPreviaHeladeria_Click);
            btnVolver = MenuPrincipal.BotonMenu("VOLVER", btnVolver_Click);
            panelMenu.Dock = DockStyle.Fill;
            panelMenu.Padding = new Padding(40);
            panelMenu.Controls.Add(btnVariablesSistema);
            panelMenu.Controls.Add(btnMenuVentaVistaPrevia);
            panelMenu.Controls.Add(btnMenuVentasVistaPrevia);
            panelMenu.Controls.Add(btnMenuVentaVistaPreviaHeladeria);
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

        private void btnMenuVentaVistaPrevia_Click(object sender, EventArgs e)
        {
            AbreVistaPrevia(new MenuVentaVistaPrevia());
        }

        private void btnMenuVentasVistaPrevia_Click(object sender, EventArgs e)
        {
            AbreVistaPrevia(new MenuVentasVistaPrevia());
        }

        private void btnMenuVentaVistaPreviaHeladeria_Click(object sender, EventArgs e)
        {
            AbreVistaPrevia(new MenuVentaVistaPreviaHeladeria());
        }

        /// <summary>Las vistas previas del menú no vuelven a mostrar el submenú: se muestra al cerrarlas.</summary>
        private void AbreVistaPrevia(Form vista)
        {
            this.Visible = false;
            vista.FormClosed += (s, a) => this.Visible = true;
            Funciones.EjecutarForm(this.MdiParent, vista, false);
        }

        private void btnVolver_Click(object sender, EventArgs e)
        {
            this.Close();
            MenuPrincipal.MPrincipal.Visible = true;
        }
    }
}
