/*
 * Keeps a single live waiter screen in a static field and passes the chosen table to the order
 * screen through static fields instead of constructor arguments. The constructor disposes any
 * earlier instance, stores the waiter's name and the cashier id, and shows the name. Leaving the
 * table box or pressing ATENDER looks up the table's salon and section. ATENDER checks three
 * things in turn: a number was typed, the table exists, and the table could be reserved for this
 * user. Only then does it fill mesaComanda, hide itself and open CamFacturacionMesas, so those
 * statics are set before that screen is built.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using VelleLio.Clases;

namespace VelleLio.Alratia
{
    /// <summary>
    /// Pantalla de la sección del garzón: escribe la comanda de su talonario, la tarjeta y la mesa
    /// que atiende; la mesa dice su salón y la sección de consumo. ATENDER llena mesaComanda y abre
    /// CamFacturacionMesas, que la toma al cargarse; al enviar el pedido a cocina (PREPARAR) vuelve
    /// aquí con la mesa mostrada y el foco en la comanda.
    /// </summary>
    public class CamFrmVentasComandasSeccion : Form
    {
        /// <summary>
        /// The current instance that other screens reach. Each new screen disposes whatever
        /// instance was here before replacing it.
        /// </summary>
        public static CamFrmVentasComandasSeccion camFrmVentasComandasSeccion;
        /// <summary>La mesa que el garzón atiende, leída por CamFacturacionMesas.</summary>
        public static MesaComanda mesaComanda = new MesaComanda();
        /// <summary>Comanda y garzón que van en la impresión del pedido.</summary>
        public static string NumeroComanda = "";
        public static string NombreGarzon = "";

        private CamVentasComandasSeccionControlador camVentasComandasSeccionCntrl = new CamVentasComandasSeccionControlador();
        private CamRegistroMesaControlador camRegistroMesaCtrl = new CamRegistroMesaControlador();
        /// <summary>
        /// Holds the result of the most recent table lookup. btnAtender_Click reads its first row
        /// right after mostrarNumeroSalonPorMesa refreshes it, so those two steps must stay in that
        /// order.
        /// </summary>
        private DataTable dtMesa = null;

        public TextBox txtComanda;
        private TextBox txtTarjeta;
        private TextBox txtMesa;
        private Label lblComanda;
        private Label lblTarjeta;
        private Label lblMesa;
        private Label lblSalon;
        private Label lblGarzon;
        private Button btnAtender;
        private Button btnSalir;
        private Button btnCobrar;

        public CamFrmVentasComandasSeccion()
        {
            InitializeComponent();
            // La pantalla anterior (oculta mientras se tomaba el pedido o tras su SALIR) deja su lugar a esta.
            if (camFrmVentasComandasSeccion != null && !camFrmVentasComandasSeccion.IsDisposed)
                camFrmVentasComandasSeccion.Dispose();
            camFrmVentasComandasSeccion = this;
            NombreGarzon = Principal.nombrePersonal;
            // El pedido se registra y se imprime a nombre de quien lo toma (como al abrir ControlMesas).
            ControlMesas.usuarioCajero = Principal.idUsuarioPrincipal;
            lblGarzon.Text = "Garzón: " + NombreGarzon;
        }

        /// <summary>Escribe la mesa y muestra su salón y sección (vacío si la mesa no existe).</summary>
        public void mostrarNumeroSalonPorMesa(int mesa)
        {
            txtMesa.Text = mesa.ToString();
            // Every call replaces dtMesa, so the row read afterwards in btnAtender_Click belongs
            // to this same table number.
            dtMesa = camVentasComandasSeccionCntrl.ObtieneSalonMesa(mesa);
            if (dtMesa.Rows.Count > 0)
                lblSalon.Text = "Salón " + dtMesa.Rows[0]["COD_SALON"] + ": " + dtMesa.Rows[0]["NOMBRE_SALON"]
                    + "  -  Sección: " + dtMesa.Rows[0]["NOMBRE_SECCION"];
            else
                lblSalon.Text = "";
        }

        private void txtMesa_Leave(object sender, EventArgs e)
        {
            int mesa;
            // Empty or non-numeric text clears the salon label without querying. For example, ""
            // or "A3" fails TryParse.
            if (int.TryParse(txtMesa.Text.Trim(), out mesa))
                mostrarNumeroSalonPorMesa(mesa);
            else
                lblSalon.Text = "";
        }

        /// <summary>
        /// Shared by the three text boxes. Enter moves from comanda to tarjeta to mesa, and from
        /// mesa it presses ATENDER. Any other key that is neither a digit nor a control key is
        /// dropped, so Backspace still works but letters and signs do not.
        /// </summary>
        private void txt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                // Marking Enter as handled keeps the text box from processing the key itself.
                e.Handled = true;
                if (sender == txtComanda) txtTarjeta.Focus();
                else if (sender == txtTarjeta) txtMesa.Focus();
                else btnAtender.PerformClick();
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        private void btnAtender_Click(object sender, EventArgs e)
        {
            int mesa, comanda, tarjeta;
            // Comanda and tarjeta are optional. A blank or unparsable box leaves 0, so an empty
            // comanda ends up as NumeroComanda "0" and numeroComanda 0.
            int.TryParse(txtComanda.Text.Trim(), out comanda);
            int.TryParse(txtTarjeta.Text.Trim(), out tarjeta);
            if (!int.TryParse(txtMesa.Text.Trim(), out mesa))
            {
                MessageBox.Show("Escriba el número de mesa.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtMesa.Focus();
                return;
            }
            // Reloads dtMesa for exactly this number, even if txtMesa_Leave already did. The empty
            // check and the COD_SALON/COD_SECCION reads below therefore use rows for the table
            // being attended.
            mostrarNumeroSalonPorMesa(mesa);
            if (dtMesa.Rows.Count == 0)
            {
                MessageBox.Show("La mesa " + mesa + " no está registrada en ningún salón.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtMesa.Focus();
                return;
            }
            // Reserves the table for the logged-in user. A false result is reported as another
            // waiter holding the table, and mesaComanda is left untouched.
            if (!camRegistroMesaCtrl.atenderMesa(mesa, Principal.idUsuarioPrincipal))
            {
                MessageBox.Show("La mesa " + mesa + " la está atendiendo otro garzón.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtMesa.Focus();
                return;
            }
            // A fresh object each time, so nothing from a previously attended table carries into
            // the one CamFacturacionMesas reads.
            mesaComanda = new MesaComanda();
            mesaComanda.numeroMesa = mesa;
            mesaComanda.numeroComanda = comanda;
            mesaComanda.numeroTarjeta = tarjeta;
            mesaComanda.numeroSalon = Convert.ToInt32(dtMesa.Rows[0]["COD_SALON"]);
            mesaComanda.nombreSalon = dtMesa.Rows[0]["NOMBRE_SALON"].ToString();
            mesaComanda.numeroSecccion = Convert.ToInt32(dtMesa.Rows[0]["COD_SECCION"]);
            mesaComanda.nombreSeccion = dtMesa.Rows[0]["NOMBRE_SECCION"].ToString();
            mesaComanda.codUsuarioGarzon = Principal.idUsuarioPrincipal;
            NumeroComanda = comanda.ToString();

            // The form is hidden, not closed, so this same instance stays in
            // camFrmVentasComandasSeccion and can be shown again later.
            this.Visible = false;
            Funciones.EjecutarForm(MdiParent, new CamFacturacionMesas(), false);
        }

        /// <summary>Sin facturación separada (FacMesaSeparada 0) las mesas se cobran desde aquí; al salir del cobro se vuelve aquí.</summary>
        private void btnCobrar_Click(object sender, EventArgs e)
        {
            // Hides this screen and opens the billing screen through the two-argument EjecutarForm
            // overload.
            this.Visible = false;
            Funciones.EjecutarForm(MdiParent, new CamFrmFacturarMesa());
        }

        /// <summary>
        /// Queda oculta, como al tomar el pedido: la pantalla del pedido que PREPARAR dejó oculta la
        /// vuelve a mostrar al cerrarse (al salir del programa); al volver a COMANDAS GARZON la nueva la desecha.
        /// </summary>
        private void btnSalir_Click(object sender, EventArgs e)
        {
            this.Visible = false;
            // Only visibility changes; the form stays alive and referenced by the static field
            // until the next instance disposes it.
            SubMenuVentas.SMVentas.Visible = true;
        }

        /// <summary>
        /// Builds the layout by hand. The three buttons come from MenuPrincipal.BotonMenu with
        /// their click handlers already attached, and btnCobrar is visible only when the registry
        /// value FacMesaSeparada reads "0".
        /// </summary>
        private void InitializeComponent()
        {
            this.lblComanda = new Label();
            this.txtComanda = new TextBox();
            this.lblTarjeta = new Label();
            this.txtTarjeta = new TextBox();
            this.lblMesa = new Label();
            this.txtMesa = new TextBox();
            this.lblSalon = new Label();
            this.lblGarzon = new Label();
            this.btnAtender = new Button();
            this.btnSalir = new Button();
            this.SuspendLayout();
            Font fuente = new Font("Microsoft Sans Serif", 16F, FontStyle.Bold);
            this.lblGarzon.Font = fuente;
            this.lblGarzon.Location = new Point(40, 30);
            this.lblGarzon.Name = "lblGarzon";
            this.lblGarzon.Size = new Size(600, 30);
            this.lblComanda.Font = fuente;
            this.lblComanda.Location = new Point(40, 90);
            this.lblComanda.Name = "lblComanda";
            this.lblComanda.Size = new Size(200, 30);
            this.lblComanda.Text = "Comanda";
            this.txtComanda.Font = fuente;
            this.txtComanda.Location = new Point(250, 87);
            this.txtComanda.Name = "txtComanda";
            this.txtComanda.Size = new Size(200, 32);
            this.txtComanda.TabIndex = 0;
            this.txtComanda.KeyPress += new KeyPressEventHandler(this.txt_KeyPress);
            this.lblTarjeta.Font = fuente;
            this.lblTarjeta.Location = new Point(40, 140);
            this.lblTarjeta.Name = "lblTarjeta";
            this.lblTarjeta.Size = new Size(200, 30);
            this.lblTarjeta.Text = "Tarjeta";
            this.txtTarjeta.Font = fuente;
            this.txtTarjeta.Location = new Point(250, 137);
            this.txtTarjeta.Name = "txtTarjeta";
            this.txtTarjeta.Size = new Size(200, 32);
            this.txtTarjeta.TabIndex = 1;
            this.txtTarjeta.KeyPress += new KeyPressEventHandler(this.txt_KeyPress);
            this.lblMesa.Font = fuente;
            this.lblMesa.Location = new Point(40, 190);
            this.lblMesa.Name = "lblMesa";
            this.lblMesa.Size = new Size(200, 30);
            this.lblMesa.Text = "Mesa";
            this.txtMesa.Font = fuente;
            this.txtMesa.Location = new Point(250, 187);
            this.txtMesa.Name = "txtMesa";
            this.txtMesa.Size = new Size(200, 32);
            this.txtMesa.TabIndex = 2;
            this.txtMesa.KeyPress += new KeyPressEventHandler(this.txt_KeyPress);
            this.txtMesa.Leave += new EventHandler(this.txtMesa_Leave);
            this.lblSalon.Font = new Font("Microsoft Sans Serif", 12F);
            this.lblSalon.Location = new Point(40, 240);
            this.lblSalon.Name = "lblSalon";
            this.lblSalon.Size = new Size(600, 30);
            this.btnAtender = MenuPrincipal.BotonMenu("ATENDER", this.btnAtender_Click);
            this.btnAtender.Location = new Point(40, 300);
            this.btnAtender.Name = "btnAtender";
            this.btnAtender.TabIndex = 3;
            this.btnSalir = MenuPrincipal.BotonMenu("SALIR", this.btnSalir_Click);
            this.btnSalir.Location = new Point(290, 300);
            this.btnSalir.Name = "btnSalir";
            this.btnSalir.TabIndex = 4;
            this.btnCobrar = MenuPrincipal.BotonMenu("COBRAR MESAS", this.btnCobrar_Click);
            this.btnCobrar.Location = new Point(540, 300);
            this.btnCobrar.Name = "btnCobrar";
            this.btnCobrar.TabIndex = 5;
            this.btnCobrar.Visible = Funciones.leerRegedit("FacMesaSeparada") == "0";
            this.Controls.AddRange(new Control[] { lblGarzon, lblComanda, txtComanda, lblTarjeta, txtTarjeta, lblMesa, txtMesa, lblSalon, btnAtender, btnSalir, btnCobrar });
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "CamFrmVentasComandasSeccion";
            this.Text = "Mesas del garzón";
            this.WindowState = FormWindowState.Maximized;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
