/*
 * Three delivery dialogs pass data to the sales screen through Facturacion's static fields.
 * ClientesDelivery searches customers as the user types and copies the chosen row into
 * Facturacion.var*. It then opens a new Facturacion in the same MDI parent. ClientesDeliveryModif
 * saves an edited address for the customer given by CodDelivery and NDireccion, which the caller
 * sets. It then updates varDireccion and the open sale's title, and shows the sale again when it
 * closes. ReservasyDelivery loads a saved order's customer data and products into the already open
 * Facturacion.frmFacturacion and marks that order as in use.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;

namespace VelleLio
{
    /// <summary>
    /// Clientes de delivery: se busca al cliente por nombre o teléfono y, al elegirlo, la venta
    /// se abre como delivery con sus datos (Facturacion.var*).
    /// </summary>
    public class ClientesDelivery : Form
    {
        private TextBox txtBuscar;
        private DataGridView dgvClientes;
        private ClientesDeliveryControlador _ClientesDeliveryControlador = new ClientesDeliveryControlador();

        public ClientesDelivery()
        {
            OpcionesVenta.Dialogo(this, "Clientes Delivery", 620, 330);
            OpcionesVenta.Etiqueta(this, "Nombre o teléfono", 15, 15, 140);
            txtBuscar = OpcionesVenta.Caja(this, "txtBuscar", 160, 15, 250);
            // Every keystroke queries the controller again. The Load handler at 32 runs the same
            // search with an empty filter, so the list is filled before anything is typed.
            txtBuscar.TextChanged += (s, e) => Buscar();
            dgvClientes = OpcionesVenta.Grilla(this, 15, 50, 590, 220);
            Button btnAceptar = OpcionesVenta.Boton(this, "btnAceptar", "VENDER", 380, 280);
            btnAceptar.Click += btnAceptar_Click;
            Button btnCancelar = OpcionesVenta.Boton(this, "btnCancelar", "CANCELAR", 495, 280);
            // Leaving the customer list ends the delivery sales and goes back to the sales menu.
            btnCancelar.Click += (s, e) => { Close(); Facturacion.varDelivery = false; SubMenuVentas.SMVentas.Visible = true; };
            Load += (s, e) => Buscar();
        }

        private void Buscar()
        {
            // The text is trimmed, so " 7" and "7" search alike. Assigning a new table replaces
            // the grid's rows and its current row.
            dgvClientes.DataSource = _ClientesDeliveryControlador.ObtieneClientesDelivery(txtBuscar.Text.Trim());
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // CurrentRow is null when the grid is empty, for example when no customer matches the
            // search.
            if (dgvClientes.CurrentRow == null)
            {
                OpcionesVenta.Aviso("Elija un cliente.");
                return;
            }
            // The cast expects the controller's result to bind as a DataTable or DataView, whose
            // rows surface as DataRowView.
            DataRowView c = (DataRowView)dgvClientes.CurrentRow.DataBoundItem;
            Facturacion.varCodigo = c["COD_CLIENTE"].ToString();
            Facturacion.varNombre = c["NOMBRE"].ToString();
            Facturacion.varTelefono = c["TELEFONO"].ToString();
            Facturacion.varDireccion = c["DIRECCION"].ToString();
            // N_DIRECCION and COSTO_ENVIO must hold numbers here, because Convert throws on
            // DBNull. The ToString copies around them turn DBNull into an empty string instead.
            Facturacion.varNDireccion = Convert.ToInt32(c["N_DIRECCION"]);
            Facturacion.varNIT = c["NIT"].ToString();
            Facturacion.varRazonSocial = c["RAZON_SOCIAL"].ToString();
            Facturacion.varCI = c["CI"].ToString();
            Facturacion.varCostoEnvio = c["COSTO_ENVIO"].ToString();
            // varConCosto is true only for a positive shipping cost: "0" gives false and "12.50"
            // gives true. The value is parsed with the current culture.
            Facturacion.varConCosto = Convert.ToDouble(c["COSTO_ENVIO"]) > 0;
            Facturacion.varZona = c["ZONA"].ToString();
            Facturacion.varCalle = c["CALLE"].ToString();
            // Clears transport, authorization and invoice number so that values from a previous
            // sale don't carry over into this delivery.
            Facturacion.varTransporte = "";
            Facturacion.varNumAutorizacion = "";
            Facturacion.varNumFactura = 0;
            Facturacion.varDelivery = true;
            // The sale came from the customer list: closing it, also after the invoice (which
            // clears varDelivery), goes back to the list (Facturacion_FormClosing).
            Facturacion.BanderitaDelivery = true;
            // The MDI parent is read before Close so that the new sale opens in the same container
            // once this dialog is gone.
            Form padre = MdiParent;
            Close();
            Funciones.EjecutarForm(padre, new Facturacion(), false);
        }
    }

    /// <summary>
    /// Cambio de la dirección de entrega del cliente del pedido en curso (CodDelivery: código del
    /// cliente, NDireccion: número de la dirección). Al cerrar vuelve a mostrar la venta.
    /// </summary>
    public class ClientesDeliveryModif : Form
    {
        public string CodDelivery;
        public int NDireccion;
        private TextBox txtDireccion;
        private ClientesDeliveryControlador _ClientesDeliveryControlador = new ClientesDeliveryControlador();

        public ClientesDeliveryModif()
        {
            OpcionesVenta.Dialogo(this, "Dirección de entrega", 460, 110);
            OpcionesVenta.Etiqueta(this, "Dirección", 15, 15, 80);
            txtDireccion = OpcionesVenta.Caja(this, "txtDireccion", 100, 15, 340);
            Button btnAceptar = OpcionesVenta.Boton(this, "btnAceptar", "ACEPTAR", 215, 55);
            btnAceptar.Click += btnAceptar_Click;
            Button btnCancelar = OpcionesVenta.Boton(this, "btnCancelar", "VOLVER", 330, 55);
            btnCancelar.Click += (s, e) => Close();
            // The box starts with the address the sale currently holds, so the user edits that
            // address rather than typing a new one.
            Load += (s, e) => txtDireccion.Text = Facturacion.varDireccion;
            // Runs on every close, whether after ACEPTAR or VOLVER. It shows the sale again unless
            // that form was already disposed.
            FormClosed += (s, e) =>
            {
                if (Facturacion.frmFacturacion != null && !Facturacion.frmFacturacion.IsDisposed)
                    Facturacion.frmFacturacion.Show();
            };
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // An empty or whitespace-only address is rejected before anything is saved.
            if (txtDireccion.Text.Trim() == "")
            {
                OpcionesVenta.Aviso("Escriba la dirección.");
                return;
            }
            // The address is saved first, then copied into varDireccion, and only then into the
            // title. The title reads "Delivery - <nombre> - <dirección>".
            _ClientesDeliveryControlador.ModificaDireccionClienteDelivery(CodDelivery, NDireccion, txtDireccion.Text.Trim());
            Facturacion.varDireccion = txtDireccion.Text.Trim();
            if (Facturacion.frmFacturacion != null && !Facturacion.frmFacturacion.IsDisposed)
                Facturacion.frmFacturacion.Text = "Delivery - " + Facturacion.varNombre + " - " + Facturacion.varDireccion;
            Close();
        }
    }

    /// <summary>
    /// Pedidos de delivery guardados para después: el elegido se carga en la venta abierta con
    /// sus productos (b9 lo devuelve) y queda en uso hasta que se factura o se libera.
    /// </summary>
    public class ReservasyDelivery : Form
    {
        private DataGridView dgvPedidos;
        private ReservasyDeliveryControlador _ReservasyDeliveryControlador = new ReservasyDeliveryControlador();
        private ClientesDeliveryControlador _ClientesDeliveryControlador = new ClientesDeliveryControlador();

        public ReservasyDelivery()
        {
            OpcionesVenta.Dialogo(this, "Reservas y Delivery", 520, 300);
            dgvPedidos = OpcionesVenta.Grilla(this, 15, 15, 490, 225);
            Button btnAceptar = OpcionesVenta.Boton(this, "btnAceptar", "ABRIR", 280, 250);
            btnAceptar.Click += btnAceptar_Click;
            Button btnCancelar = OpcionesVenta.Boton(this, "btnCancelar", "CANCELAR", 395, 250);
            btnCancelar.Click += (s, e) => Close();
            // The grid is filled once on Load. Each row must carry a DELIVERY column, which the
            // accept handler reads as the order number.
            Load += (s, e) => dgvPedidos.DataSource = _ReservasyDeliveryControlador.ObtieneReservasDelivery();
            // Both ABRIR and CANCELAR end here, so the sale is enabled again however the dialog
            // closes.
            FormClosed += (s, e) => OpcionesVenta.HabilitaVenta();
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            if (dgvPedidos.CurrentRow == null)
            {
                OpcionesVenta.Aviso("No hay pedidos pendientes.");
                return;
            }
            int pedido = Convert.ToInt32(((DataRowView)dgvPedidos.CurrentRow.DataBoundItem)["DELIVERY"]);
            DataTable dt = _ReservasyDeliveryControlador.ObtieneVariablesDelivery(pedido);
            // Only the first row is read. An empty table for this order throws before any
            // Facturacion field changes.
            DataRow c = dt.Rows[0];
            Facturacion.varCodigo = c["varCodigo"].ToString();
            Facturacion.varNombre = c["varNombre"].ToString();
            Facturacion.varTelefono = c["varTelefono"].ToString();
            Facturacion.varDireccion = c["varDireccion"].ToString();
            // An empty value, which includes DBNull since its ToString is "", becomes address
            // number 0.
            Facturacion.varNDireccion = c["varNDireccion"].ToString() == "" ? 0 : Convert.ToInt32(c["varNDireccion"]);
            Facturacion.varNIT = c["varNIT"].ToString();
            Facturacion.varRazonSocial = c["varRazonSocial"].ToString();
            Facturacion.varCI = c["varCI"].ToString();
            Facturacion.varTransporte = c["varTransporte"].ToString();
            Facturacion.varCostoEnvio = c["varCostoEnvio"].ToString();
            Facturacion.NumeroPedidoDelivery = pedido;
            // The order number (pedido) and the command text taken from the "Delivery" column are
            // stored separately. The command text is trimmed and kept as a string.
            Facturacion.NumComandaDelivery = c["Delivery"].ToString().Trim();
            Facturacion.CajeroVendeDelivery = true;
            // The order is marked as in use before its products are loaded into the grid.
            _ReservasyDeliveryControlador.ModificaUsoDeliveryTrue(pedido);

            // Los productos del pedido se agregan a la grilla como al abrir un delivery: cada uno
            // tantas veces como su cantidad, con los textos y precios guardados.
            Facturacion venta = Facturacion.frmFacturacion;
            // Columns are read by position. Column 1 is the product code passed to ArmaGrillaVenta
            // and column 2 is the quantity. Columns 3 to 10 hold saved texts, which go to grid
            // columns 3, 4, 5, 8, 9, 10, 11 and 12.
            DataTable productos = _ClientesDeliveryControlador.ObtieneProductosDelivery("", pedido);
            // The loop index is also the grid row: the n-th product's texts are written to grid
            // row n, and row 0 is the header.
            for (int fila = 1; fila <= productos.Rows.Count; fila++)
            {
                DataRow p = productos.Rows[fila - 1];
                // A quantity of 3 calls ArmaGrillaVenta three times with the same code. A quantity
                // of 0 adds nothing, but row fila still receives that product's texts.
                for (int i = 1; i <= Convert.ToInt32(p[2]); i++)
                    venta.ArmaGrillaVenta(p[1].ToString());
                venta.grid1.Cell(fila, 3).Text = p[3].ToString().Trim();
                venta.grid1.Cell(fila, 4).Text = p[4].ToString().Trim();
                venta.grid1.Cell(fila, 5).Text = p[5].ToString().Trim();
                venta.grid1.Cell(fila, 8).Text = p[6].ToString().Trim();
                venta.grid1.Cell(fila, 9).Text = p[7].ToString().Trim();
                venta.grid1.Cell(fila, 10).Text = p[8].ToString().Trim();
                venta.grid1.Cell(fila, 11).Text = p[9].ToString().Trim();
                venta.grid1.Cell(fila, 12).Text = p[10].ToString().Trim();
            }
            // b9 is made visible here, when a saved order has been loaded. b1 is enabled only when
            // the grid has at least one line below the header, that is, Rows > 1.
            venta.b9.Visible = true;
            venta.b1.Enabled = venta.grid1.Rows > 1;
            Close();
        }
    }
}
