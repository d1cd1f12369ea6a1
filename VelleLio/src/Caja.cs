using System;
using System.Data;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;

namespace VelleLio
{
    /// <summary>
    /// Anticipo de caja: monto que el cajero saca de la caja con su concepto; queda en su
    /// habilitación y se imprime el comprobante.
    /// </summary>
    public class Anticipos : Form
    {
        private TextBox txtMonto, txtConcepto;
        private HabilitacionCajerosControlador _HabilitacionCajerosControlador = new HabilitacionCajerosControlador();

        public Anticipos()
        {
            OpcionesVenta.Dialogo(this, "Anticipos de Caja", 380, 140);
            OpcionesVenta.Etiqueta(this, "Monto Bs.", 15, 15, 100);
            txtMonto = OpcionesVenta.Caja(this, "txtMonto", 120, 15, 120);
            OpcionesVenta.Etiqueta(this, "Concepto", 15, 50, 100);
            txtConcepto = OpcionesVenta.Caja(this, "txtConcepto", 120, 50, 240);
            Button btnAceptar = OpcionesVenta.Boton(this, "btnAceptar", "ACEPTAR", 130, 90);
            btnAceptar.Click += btnAceptar_Click;
            Button btnCancelar = OpcionesVenta.Boton(this, "btnCancelar", "CANCELAR", 250, 90);
            btnCancelar.Click += (s, e) => Close();
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            double monto;
            // Rejects text that does not parse as a number in the current culture, an amount of
            // zero or less, and a blank concept. Nothing is recorded in any of these cases.
            if (!double.TryParse(txtMonto.Text.Trim(), out monto) || monto <= 0 || txtConcepto.Text.Trim() == "")
            {
                OpcionesVenta.Aviso("Escriba un monto mayor a cero y el concepto.");
                return;
            }
            // The trimmed concept is stored here, and the same trimmed text goes on the receipt.
            DataTable dt = _HabilitacionCajerosControlador.InsertaAnticipo(Principal.idUsuarioPrincipal, monto, txtConcepto.Text.Trim());
            // An empty result means the cashier has no open cash habilitación. The advance is not
            // recorded and no receipt is printed.
            if (dt.Rows.Count == 0)
            {
                OpcionesVenta.Aviso("No tiene una habilitación de caja abierta.");
                return;
            }
            Funciones.CreaTicket ticket = new Funciones.CreaTicket(true, "");
            ticket.TextoCentro(Principal.nombreEmpresa);
            // The first cell of the first returned row is the advance number printed on the
            // receipt.
            ticket.TextoCentro("ANTICIPO DE CAJA No. " + dt.Rows[0][0]);
            ticket.TextoCentro("Fecha: " + ConfigControlador.ObtieneFechaHoraServidor().ToString());
            ticket.TextoCentro("Cajero: " + Principal.idUsuarioPrincipal);
            ticket.TextoIzquierda("Concepto: " + txtConcepto.Text.Trim());
            ticket.TextoExtremos("MONTO Bs.", monto.ToString("##,##0.00"));
            // Everything is printed first and then the paper is cut.
            ticket.ImprimirTodo();
            ticket.CortaTicket();
            Close();
        }
    }

    /// <summary>
    /// Contraseña del jefe de turno para dar en cortesía los productos de la venta
    /// (dgvProdCortesia: COD_PRODUCTO_PADRE, COD_PRODUCTO, ARTICULO, COD_SAP, CANTIDAD, PRESA,
    /// SODA, EXTRA). Con registroventa la cortesía se registra y se imprime su comprobante.
    /// </summary>
    public class PasswordJefeTurnoCortesias : Form
    {
        public DataTable dgvProdCortesia;
        public bool registroventa;
        private TextBox txtPass;
        private DataGridView dgvProductos;
        private PersonalControlador _PersonalControlador = new PersonalControlador();

        public PasswordJefeTurnoCortesias()
        {
            OpcionesVenta.Dialogo(this, "Cortesía - Jefe de Turno", 460, 290);
            dgvProductos = OpcionesVenta.Grilla(this, 15, 15, 430, 170);
            OpcionesVenta.Etiqueta(this, "Contraseña", 15, 200, 100);
            txtPass = OpcionesVenta.Caja(this, "txtPass", 120, 200, 200);
            // Masks the password as it is typed.
            txtPass.PasswordChar = '*';
            Button btnAceptar = OpcionesVenta.Boton(this, "btnAceptar", "ACEPTAR", 215, 240);
            btnAceptar.Click += btnAceptar_Click;
            Button btnCancelar = OpcionesVenta.Boton(this, "btnCancelar", "CANCELAR", 335, 240);
            btnCancelar.Click += (s, e) => Close();
            // Pressing Enter submits the password.
            AcceptButton = btnAceptar;
            // The grid is bound on Load rather than in the constructor, because the caller assigns
            // dgvProdCortesia after creating the form.
            Load += (s, e) => dgvProductos.DataSource = dgvProdCortesia;
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // An empty password is sent as an empty string without encrypting. Any other password
            // is encrypted before it is checked.
            DataTable jefe = _PersonalControlador.VerificaPassJefeTurno(txtPass.Text == "" ? "" : new Seguridad().Encrypt(txtPass.Text));
            if (jefe.Rows.Count == 0)
            {
                OpcionesVenta.Aviso("Contraseña del jefe de turno incorrecta.");
                // A wrong password clears the box and keeps the dialog open for another try.
                txtPass.Clear();
                return;
            }
            // The password is checked before the products, so a missing product list is only
            // reported to a valid shift manager.
            if (dgvProdCortesia == null || dgvProdCortesia.Rows.Count == 0)
            {
                OpcionesVenta.Aviso("No hay productos para la cortesía.");
                return;
            }
            // Without registroventa, the dialog only validates the password and closes, and
            // nothing is recorded or printed.
            if (registroventa)
            {
                // The authorizer is the shift manager's COD_USUARIO taken from the verification
                // result, and the cashier is the logged-in user.
                DataTable dt = _PersonalControlador.InsertaCortesia(jefe.Rows[0]["COD_USUARIO"].ToString(), Principal.idUsuarioPrincipal, dgvProdCortesia);
                Funciones.CreaTicket ticket = new Funciones.CreaTicket(true, "");
                ticket.TextoCentro(Principal.nombreEmpresa);
                ticket.TextoCentro("CORTESIA No. " + dt.Rows[0][0]);
                ticket.TextoCentro("Autoriza: " + jefe.Rows[0]["NOMBRE"]);
                ticket.TextoCentro("Cajero: " + Principal.idUsuarioPrincipal);
                // The receipt prints one line per product, with ARTICULO on the left and CANTIDAD
                // on the right.
                foreach (DataRow r in dgvProdCortesia.Rows)
                    ticket.TextoExtremos(r["ARTICULO"].ToString(), r["CANTIDAD"].ToString());
                ticket.ImprimirTodo();
                ticket.CortaTicket();
            }
            Close();
        }
    }
}
