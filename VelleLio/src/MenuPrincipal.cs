/*
 * Shows a full-screen, borderless menu form with three large buttons built by BotonMenu. Ventas
 * and configuración hide this menu and open the matching submenu inside the same MDI parent. Salir
 * closes the parent window itself. The constructor publishes the instance in the static
 * MPrincipal. A single LineDisplay is created with the type and stays available to other code
 * through the static display field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommonClass;
using Microsoft.PointOfService;

namespace VelleLio
{
    /// <summary>
    /// Menú principal, hijo MDI de Principal: abre el submenú de ventas y el de configuración.
    /// Guarda el visor de cliente (display) que usan las pantallas de venta.
    /// </summary>
    public class MenuPrincipal : Form
    {
        public static MenuPrincipal MPrincipal;
        /// <summary>
        /// Created when the class is first used, not per menu instance, so all readers share one
        /// LineDisplay object.
        /// </summary>
        public static LineDisplay display = new LineDisplay();

        private FlowLayoutPanel panelMenu;
        private Button btnVentas;
        private Button btnConfiguracion;
        private Button btnSalir;

        public MenuPrincipal()
        {
            InitializeComponent();
            MPrincipal = this;
        }

        private void InitializeComponent()
        {
            panelMenu = new FlowLayoutPanel();
            btnVentas = BotonMenu("VENTAS", btnVentas_Click);
            btnConfiguracion = BotonMenu("CONFIGURACIÓN DEL SISTEMA", btnConfiguracion_Click);
            btnSalir = BotonMenu("SALIR", btnSalir_Click);
            panelMenu.Dock = DockStyle.Fill;
            panelMenu.Padding = new Padding(40);
            panelMenu.Controls.Add(btnVentas);
            panelMenu.Controls.Add(btnConfiguracion);
            panelMenu.Controls.Add(btnSalir);
            this.Controls.Add(panelMenu);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "MenuPrincipal";
            this.Text = "Menú Principal";
            this.WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// Botón grande de menú, del mismo tamaño en los submenús.
        /// </summary>
        public static Button BotonMenu(string texto, EventHandler click)
        {
            // Every button gets the same 220 by 110 size, bold 12-point font and 15-pixel margin;
            // only the text and the click handler vary.
            Button boton = new Button();
            boton.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            boton.Margin = new Padding(15);
            boton.Size = new Size(220, 110);
            boton.Text = texto;
            boton.Click += click;
            return boton;
        }

        private void btnVentas_Click(object sender, EventArgs e)
        {
            // The menu is hidden, not closed, so the same instance and its MPrincipal reference
            // stay alive behind the submenu.
            this.Visible = false;
            Funciones.EjecutarForm(this.MdiParent, new SubMenuVentas(), false);
        }

        private void btnConfiguracion_Click(object sender, EventArgs e)
        {
            this.Visible = false;
            Funciones.EjecutarForm(this.MdiParent, new SubMenuConfiguracionSistema(), false);
        }

        private void btnSalir_Click(object sender, EventArgs e)
        {
            // Closing the MDI parent also closes its child forms, this menu among them.
            this.MdiParent.Close();
        }
    }
}
