/*
 * Lets the cashier find an institutional employee by CI and attach that employee to the open sale.
 * BUSCAR fills empleadoEncontrado from the first returned row and shows name, company and balance.
 * ACEPTAR requires a prior successful search, writes the employee and the institutional flag to
 * Facturacion.frmFacturacion, shows the balance left after the sale total, and closes. Closing by
 * any path re-enables the sale.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using DataAccessLayer.Pocos;

namespace VelleLio.ClienteInstitucional
{
    /// <summary>
    /// Búsqueda del empleado de una institución por su CI para la venta institucional: al
    /// elegirlo la venta queda como institucional (empleadoInsEncontrado, esVentaInstitucional)
    /// y muestra el saldo que le queda después del total.
    /// </summary>
    public class BusquedaClienteInstitucional : Form
    {
        /// <summary>
        /// Null until a search succeeds. Each search resets it first, so a failed search after a
        /// good one blocks ACEPTAR until a new search succeeds.
        /// </summary>
        public BusquedaEmpleado empleadoEncontrado;
        private TextBox txtCi;
        private Label lblDatos;
        private CuentasporCobrarControlador _CuentasporCobrarControlador = new CuentasporCobrarControlador();

        public BusquedaClienteInstitucional()
        {
            OpcionesVenta.Dialogo(this, "Venta Institucional", 440, 160);
            OpcionesVenta.Etiqueta(this, "CI del empleado", 15, 15, 120);
            txtCi = OpcionesVenta.Caja(this, "txtCi", 140, 15, 150);
            Button btnBuscar = OpcionesVenta.Boton(this, "btnBuscar", "BUSCAR", 305, 10);
            btnBuscar.Click += btnBuscar_Click;
            lblDatos = OpcionesVenta.Etiqueta(this, "", 15, 50, 410);
            lblDatos.Height = 44;
            Button btnAceptar = OpcionesVenta.Boton(this, "btnAceptar", "ACEPTAR", 190, 110);
            btnAceptar.Click += btnAceptar_Click;
            Button btnCancelar = OpcionesVenta.Boton(this, "btnCancelar", "CANCELAR", 310, 110);
            btnCancelar.Click += (s, e) => Close();
            // Runs on accept and on cancel alike, so the sale is re-enabled either way.
            FormClosed += (s, e) => OpcionesVenta.HabilitaVenta();
        }

        private void btnBuscar_Click(object sender, EventArgs e)
        {
            empleadoEncontrado = null;
            lblDatos.Text = "";
            // The CI is trimmed and passed as text; only the first returned row is used.
            DataTable dt = _CuentasporCobrarControlador.BuscaEmpleadoInstitucional(txtCi.Text.Trim());
            if (dt.Rows.Count == 0)
            {
                OpcionesVenta.Aviso("No existe un empleado institucional activo y vigente con CI " + txtCi.Text.Trim() + ".");
                return;
            }
            DataRow r = dt.Rows[0];
            empleadoEncontrado = new BusquedaEmpleado
            {
                Empresa = r["EMPRESA"].ToString(),
                Ci = r["CI"].ToString(),
                Nombres = r["NOMBRES"].ToString(),
                Apellidos = r["APELLIDOS"].ToString(),
                Nit = r["NIT"].ToString(),
                RazonSocial = r["RAZON_SOCIAL"].ToString(),
                Credito = Convert.ToDouble(r["CREDITO"]),
                Descuento = Convert.ToDouble(r["DESCUENTO"]),
                FechaInicio = Convert.ToDateTime(r["FECHA_INICIO"]),
                FechaCaducidad = Convert.ToDateTime(r["FECHA_CADUCIDAD"]),
                SaldoActual = Convert.ToDouble(r["SALDO_ACTUAL"]),
                CodClienteEmp = r["COD_CLIENTE_EMP"].ToString(),
                CodClienteIns = r["COD_CLIENTE_INS"].ToString(),
                Contado = Convert.ToBoolean(r["CONTADO"])
            };
            lblDatos.Text = empleadoEncontrado.Nombres + " " + empleadoEncontrado.Apellidos + " - " + empleadoEncontrado.Empresa +
                "\nSaldo Bs. " + empleadoEncontrado.SaldoActual.ToString("##,##0.00");
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            if (empleadoEncontrado == null)
            {
                OpcionesVenta.Aviso("Busque primero al empleado.");
                return;
            }
            Facturacion venta = Facturacion.frmFacturacion;
            venta.empleadoInsEncontrado = empleadoEncontrado;
            venta.esVentaInstitucional = true;
            // Remaining balance is the employee's balance minus the sale total in venta.Bs. For
            // example, 500 − 620.50 = −120.50, which shows in red; zero or more shows in
            // ButtonFace. Convert.ToString applies no fixed decimals.
            double saldo = empleadoEncontrado.SaldoActual - CommonClass.Funciones.TipoDouble(venta.Bs.Text);
            venta.lblSaldoDisponible.Text = Convert.ToString(saldo);
            venta.lblSaldoDisponible.ForeColor = saldo < 0 ? Color.Red : SystemColors.ButtonFace;
            venta.lblSaldoDisponible.Visible = true;
            Close();
        }
    }
}
