using System;
using System.Data;
using System.Windows.Forms;
using BusinessLogic;

namespace VelleLio
{
    /// <summary>
    /// Atención de mesas desde la caja: lista las cuentas abiertas de las mesas y pasa la elegida
    /// a la venta (nroMesa, dtMesa y sus productos en la grilla) para cobrarla. AteMesa es la
    /// pantalla abierta; el cobro la cierra al terminar la venta de la mesa.
    /// </summary>
    public class AtencionMesas : Form
    {
        public static AtencionMesas AteMesa;
        public bool modificar;
        private DataGridView dgvMesas;
        private CamVentasLocalControlador _CamVentasLocalControlador = new CamVentasLocalControlador();

        public AtencionMesas()
        {
            AteMesa = this;
            OpcionesVenta.Dialogo(this, "Atención de Mesas", 480, 300);
            dgvMesas = OpcionesVenta.Grilla(this, 15, 15, 450, 225);
            Button btnCobrar = OpcionesVenta.Boton(this, "btnCobrar", "COBRAR", 240, 250);
            btnCobrar.Click += (s, e) => asignaProductosMesa();
            Button btnSalir = OpcionesVenta.Boton(this, "btnSalir", "SALIR", 355, 250);
            btnSalir.Click += (s, e) => Close();
            Load += (s, e) => llenaGridProdutos();
            FormClosed += (s, e) =>
            {
                if (AteMesa == this) AteMesa = null;
                OpcionesVenta.HabilitaVenta();
            };
        }

        /// <summary>Vuelve a leer las cuentas abiertas de las mesas.</summary>
        public void llenaGridProdutos()
        {
            dgvMesas.DataSource = _CamVentasLocalControlador.ObtieneListadoMesasFacturar(0, true);
        }

        /// <summary>Pasa la cuenta elegida a la pantalla de venta.</summary>
        public void asignaProductosMesa()
        {
            if (dgvMesas.CurrentRow == null)
            {
                OpcionesVenta.Aviso("No hay mesas con cuentas abiertas.");
                return;
            }
            DataRowView cuenta = (DataRowView)dgvMesas.CurrentRow.DataBoundItem;
            int mesa = Convert.ToInt32(cuenta["MESA"]);
            DataTable lineas = _CamVentasLocalControlador.GridProductosPedidoCuenta(mesa, Convert.ToInt32(cuenta["CUENTA"]));
            Facturacion venta = Facturacion.frmFacturacion;
            if (venta.grid1.Rows > 1)
            {
                OpcionesVenta.Aviso("Primero debe limpiar la venta en curso.");
                return;
            }
            foreach (DataRow r in lineas.Rows)
                for (int i = 0; i < Convert.ToInt32(Math.Round(Convert.ToDouble(r["CANTIDAD"]))); i++)
                    venta.ArmaGrillaVenta(r["CODIGO"].ToString());
            venta.nroMesa = mesa;
            venta.dtMesa = lineas;
            venta.Enabled = true;
            Visible = false;
        }
    }
}
