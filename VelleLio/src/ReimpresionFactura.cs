using System;
using System.Data;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;

namespace VelleLio
{
    /// <summary>
    /// Contraseña de reimpresión de la última factura: se compara con WC_PAS_REFAC (guardada
    /// cifrada). Quien la abre con ShowDialog lee
    /// PassReimpresionFactura.frmPassReimpresionFactura.passFacturaCorrecto.
    /// </summary>
    public class PassReimpresionFactura : Form
    {
        public static PassReimpresionFactura frmPassReimpresionFactura;
        public bool passFacturaCorrecto;
        private TextBox txtPass;

        public PassReimpresionFactura()
        {
            frmPassReimpresionFactura = this;
            OpcionesVenta.Dialogo(this, "Reimpresión de Factura", 330, 110);
            OpcionesVenta.Etiqueta(this, "Contraseña", 15, 15, 100);
            txtPass = OpcionesVenta.Caja(this, "txtPass", 120, 15, 190);
            txtPass.PasswordChar = '*';
            Button btnAceptar = OpcionesVenta.Boton(this, "btnAceptar", "ACEPTAR", 80, 55);
            btnAceptar.Click += btnAceptar_Click;
            Button btnCancelar = OpcionesVenta.Boton(this, "btnCancelar", "CANCELAR", 200, 55);
            btnCancelar.Click += (s, e) => Close();
            AcceptButton = btnAceptar;
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            string clave = new Seguridad().Decrypt(Funciones.ObtieneValorConfig("WC_PAS_REFAC", Principal.ListaConfig).ToString().Trim());
            passFacturaCorrecto = txtPass.Text != "" && txtPass.Text == clave;
            if (!passFacturaCorrecto)
            {
                OpcionesVenta.Aviso("Contraseña incorrecta.");
                txtPass.Clear();
                return;
            }
            Close();
        }
    }

    /// <summary>
    /// Reimpresión de la última factura del cajero: muestra sus datos y detalle y la imprime
    /// como COPIA en la impresora predeterminada.
    /// </summary>
    public class ReimpresionUltimaFactura : Form
    {
        private readonly bool _Sfe;
        private DataGridView dgvDetalle;
        private Label lblDatos;
        private DataTable _Factura, _Detalle;
        private FacturasEmitidasControlador _FacturasEmitidasControlador = new FacturasEmitidasControlador();

        public ReimpresionUltimaFactura() : this(false) { }

        protected ReimpresionUltimaFactura(bool sfe)
        {
            _Sfe = sfe;
            OpcionesVenta.Dialogo(this, sfe ? "Reimpresión de la Última Factura Electrónica" : "Reimpresión de la Última Factura", 480, 300);
            lblDatos = OpcionesVenta.Etiqueta(this, "", 15, 10, 450);
            lblDatos.Height = 44;
            dgvDetalle = OpcionesVenta.Grilla(this, 15, 60, 450, 180);
            Button btnImprimir = OpcionesVenta.Boton(this, "btnImprimir", "IMPRIMIR", 240, 250);
            btnImprimir.Click += btnImprimir_Click;
            Button btnSalir = OpcionesVenta.Boton(this, "btnSalir", "SALIR", 355, 250);
            btnSalir.Click += (s, e) => Close();
            Load += ReimpresionUltimaFactura_Load;
            Form llamador = OpcionesVenta.Llamador();
            FormClosed += (s, e) => OpcionesVenta.Rehabilita(llamador);
        }

        private void ReimpresionUltimaFactura_Load(object sender, EventArgs e)
        {
            _Factura = _FacturasEmitidasControlador.ObtieneUltimaFacturaCajero(Principal.idUsuarioPrincipal, _Sfe);
            if (_Factura.Rows.Count == 0)
            {
                lblDatos.Text = "No tiene facturas emitidas.";
                return;
            }
            DataRow f = _Factura.Rows[0];
            lblDatos.Text = "Factura Nº " + f["FACTURA"] + "  " + Convert.ToDateTime(f["FECHA"]).ToString("dd/MM/yyyy HH:mm") +
                "\n" + f["NOMBRE"] + "  NIT/CI: " + f["NIT"] + "  Total Bs. " + Convert.ToDouble(f["TOTAL"]).ToString("##,##0.00");
            _Detalle = _FacturasEmitidasControlador.ObtieneDetalleUltimaFactura(Convert.ToInt32(f["ID"]), _Sfe);
            dgvDetalle.DataSource = _Detalle;
        }

        /// <summary>
        /// Imprime la copia, sin tildes ni "º": RawPrinterHelper envía tantos bytes como letras
        /// tiene el ticket, y bajo Mono esas letras ocupan dos bytes (se perdería el final). El CUF va
        /// entero, en líneas de 40 letras, como en la factura.
        /// </summary>
        private void btnImprimir_Click(object sender, EventArgs e)
        {
            if (_Factura == null || _Factura.Rows.Count == 0)
            {
                OpcionesVenta.Aviso("No hay factura para reimprimir.");
                return;
            }
            DataRow f = _Factura.Rows[0];
            Funciones.CreaTicket ticket = new Funciones.CreaTicket(true, "");
            ticket.TextoCentro(Principal.nombreEmpresa);
            ticket.TextoCentro("COPIA");
            ticket.TextoCentro("FACTURA No. " + f["FACTURA"]);
            ticket.ImpresionInicio((_Sfe ? "CUF: " : "Autorizacion: ") + f["AUTORIZACION"]);
            ticket.TextoIzquierda("Fecha: " + Convert.ToDateTime(f["FECHA"]).ToString("dd/MM/yyyy HH:mm"));
            ticket.TextoIzquierda("Nombre: " + f["NOMBRE"]);
            ticket.TextoIzquierda("NIT/CI: " + f["NIT"]);
            foreach (DataRow d in _Detalle.Rows)
                ticket.TextoExtremos(Convert.ToDouble(d["CANTIDAD"]).ToString("0.##") + " " + d["DESCRIPCION"], Convert.ToDouble(d["IMPORTE"]).ToString("##,##0.00"));
            ticket.TextoExtremos("TOTAL Bs.", Convert.ToDouble(f["TOTAL"]).ToString("##,##0.00"));
            ticket.ImprimirTodo();
            ticket.CortaTicket();
            Close();
        }
    }

    /// <summary>Reimpresión de la última factura electrónica del cajero.</summary>
    public class ReimpresionUltimaFacturaSFE : ReimpresionUltimaFactura
    {
        public ReimpresionUltimaFacturaSFE() : base(true) { }
    }
}
