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
            panelMenu.Controls.Add(MenuPrincipal.BotonMenu("VENTA MOSTRADOR", (s, e) => { Visible = false; Principal.codigoBarraSinMostrador = false; Facturacion.dtDosificaciones = new BusinessLogic.InicioFacturacionControlador().ObtieneDosificacion(Principal.WC_SUC, false); Funciones.EjecutarForm(MdiParent, new Facturacion()); }));
            if (Principal.WL_CODBARRA)
                panelMenu.Controls.Add(MenuPrincipal.BotonMenu("VENTA CODIGO BARRAS", (s, e) => { Visible = false; Principal.codigoBarraSinMostrador = true; FacturacionBarras.dtDosificaciones = new BusinessLogic.InicioFacturacionControlador().ObtieneDosificacion(Principal.WC_SUC, false); Funciones.EjecutarForm(MdiParent, new FacturacionBarras()); }));
            panelMenu.Controls.Add(MenuPrincipal.BotonMenu("VENTA DELIVERY", (s, e) => { Visible = false; Principal.codigoBarraSinMostrador = false; Facturacion.dtDosificaciones = new BusinessLogic.InicioFacturacionControlador().ObtieneDosificacion(Principal.WC_SUC, false); Funciones.EjecutarForm(MdiParent, new ClientesDelivery()); }));
            panelMenu.Controls.Add(MenuPrincipal.BotonMenu("MESAS", (s, e) => { Visible = false; Funciones.EjecutarForm(MdiParent, new ControlMesas()); }));
            panelMenu.Controls.Add(MenuPrincipal.BotonMenu("COBRAR MESAS", (s, e) => { Visible = false; FacturarMesas cobro = new FacturarMesas(); cobro.FormClosed += (o, a) => Visible = true; Funciones.EjecutarForm(MdiParent, cobro); }));
            panelMenu.Controls.Add(MenuPrincipal.BotonMenu("VENTA MESAS", (s, e) => { Visible = false; FacturacionMesasEstandar.dtDosificaciones = new BusinessLogic.InicioFacturacionControlador().ObtieneDosificacion(Principal.WC_SUC, false); new ControlMesas().MdiParent = MdiParent; Funciones.EjecutarForm(MdiParent, new FacturacionMesasEstandar()); }));
            panelMenu.Controls.Add(MenuPrincipal.BotonMenu("VENTA EXPRESS", (s, e) => { Visible = false; Alratia.CamFacturacionExpress.dtDosificaciones = new BusinessLogic.InicioFacturacionControlador().ObtieneDosificacion(Principal.WC_SUC, false); Funciones.EjecutarForm(MdiParent, new Alratia.CamFacturacionExpress()); }));
            panelMenu.Controls.Add(MenuPrincipal.BotonMenu("COMANDAS GARZON", (s, e) => { Visible = false; Funciones.EjecutarForm(MdiParent, new Alratia.CamFrmVentasComandasSeccion()); }));
            // Con facturación separada (FacMesaSeparada 1) las mesas del garzón se cobran desde este menú; con 0, desde la sección del garzón.
            if (Funciones.leerRegedit("FacMesaSeparada") == "1")
                panelMenu.Controls.Add(MenuPrincipal.BotonMenu("COBRAR MESAS GARZON", (s, e) => { Visible = false; Funciones.EjecutarForm(MdiParent, new Alratia.CamFrmFacturarMesa()); }));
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
