using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using FlexCell;

namespace VelleLio
{
    /// <summary>
    /// Las mesas del local: cada botón abre la toma del pedido de esa mesa (FacturacionMesas).
    /// Una mesa con cuenta por cobrar se ve en amarillo. usuarioCajero es quien atiende; GridLista
    /// guarda el último pedido enviado a cocina.
    /// </summary>
    public class ControlMesas : Form
    {
        public static string usuarioCajero;
        public static ControlMesas frmControlMesas;
        public static Grid GridLista;
        public Button[] btnMesa = new Button[20];
        public int mesa;
        CamVentasLocalControlador Mesas = new CamVentasLocalControlador();

        public ControlMesas()
        {
            frmControlMesas = this;
            usuarioCajero = Principal.idUsuarioPrincipal;
            Name = "ControlMesas";
            Text = "MESAS";
            ClientSize = new Size(560, 330);
            for (int i = 0; i < btnMesa.Length; i++)
            {
                btnMesa[i] = new Button();
                btnMesa[i].Text = "MESA " + (i + 1);
                btnMesa[i].Tag = i + 1;
                btnMesa[i].Size = new Size(100, 70);
                btnMesa[i].Location = new Point(10 + (i % 5) * 110, 10 + (i / 5) * 80);
                btnMesa[i].Click += btnMesa_Click;
                Controls.Add(btnMesa[i]);
            }
            Load += (s, e) => vermesa(0);
            // Al cerrar la lista de mesas se vuelve al menú de ventas, como al salir de la venta.
            FormClosed += (s, e) => SubMenuVentas.SMVentas.Visible = true;
        }

        /// <summary>Pinta las mesas con cuentas abiertas; la mesa dada queda seleccionada.</summary>
        public void vermesa(int nroMesa)
        {
            foreach (Button b in btnMesa)
                b.BackColor = SystemColors.Control;
            DataTable dt = Mesas.ObtieneListadoMesasFacturar(0, true);
            foreach (DataRow r in dt.Rows)
            {
                int m = Convert.ToInt32(r["MESA"]);
                if (m >= 1 && m <= btnMesa.Length)
                    btnMesa[m - 1].BackColor = Color.Yellow;
            }
            if (nroMesa >= 1 && nroMesa <= btnMesa.Length)
                mesa = nroMesa;
        }

        private void btnMesa_Click(object sender, EventArgs e)
        {
            mesa = (int)((Button)sender).Tag;
            FacturacionMesas.mesa = mesa;
            FacturacionMesas frmFacturacionMesas = new FacturacionMesas();
            Funciones.EjecutarForm(MdiParent, frmFacturacionMesas, false);
            Visible = false;
        }
    }
}
