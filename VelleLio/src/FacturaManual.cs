using System;
using System.Windows.Forms;

namespace VelleLio
{
    /// <summary>
    /// Factura manual (talonario): se escriben la autorización y el número de la factura del
    /// talonario; el cobro se abre con esos números y sin factura computarizada, y graba la venta
    /// como factura manual. Costo es el total de la venta, que la pantalla de venta pone al abrir.
    /// </summary>
    public class FacturaManual : Form
    {
        public static double Costo;
        /// <summary>La pantalla de venta que abrió el cuadro; sin ella, la venta de mostrador.</summary>
        public Form Venta;
        private TextBox txtAutorizacion, txtNumero;
        private Label lblCosto;

        public FacturaManual()
        {
            OpcionesVenta.Dialogo(this, "Factura Manual", 360, 170);
            OpcionesVenta.Etiqueta(this, "Nº Autorización", 15, 15, 130);
            txtAutorizacion = OpcionesVenta.Caja(this, "txtAutorizacion", 150, 15, 190);
            OpcionesVenta.Etiqueta(this, "Nº Factura", 15, 50, 130);
            txtNumero = OpcionesVenta.Caja(this, "txtNumero", 150, 50, 190);
            lblCosto = OpcionesVenta.Etiqueta(this, "", 15, 85, 330);
            Button btnAceptar = OpcionesVenta.Boton(this, "btnAceptar", "ACEPTAR", 110, 120);
            btnAceptar.Click += btnAceptar_Click;
            Button btnCancelar = OpcionesVenta.Boton(this, "btnCancelar", "CANCELAR", 230, 120);
            btnCancelar.Click += (s, e) => { Close(); if (Venta != null) Venta.Enabled = true; else OpcionesVenta.HabilitaVenta(); };
            // The sales screens set Costo after opening the form: it is read once they are done.
            Shown += (s, e) => BeginInvoke((Action)(() => lblCosto.Text = "Total Bs. " + Costo.ToString("##,##0.00")));
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            int numero;
            if (txtAutorizacion.Text.Trim() == "" || !int.TryParse(txtNumero.Text.Trim(), out numero) || numero <= 0)
            {
                OpcionesVenta.Aviso("Escriba la autorización y el número de la factura manual.");
                return;
            }
            Facturar.NumerodeAutorizacion = txtAutorizacion.Text.Trim();
            Facturar.NumerodeFactura = numero;
            Close();
            // The barcode sale and the express sale continue through their own charge.
            if (Venta is FacturacionBarras barras)
            {
                barras.Enabled = true;
                if (barras.b8.Text == "RETORNAR") barras.b8.PerformClick();
                barras.b1.Text = "FACTURACION";
                barras.button34_Click(sender, e);
                if (FacturacionBarras.frmFacturar != null && !FacturacionBarras.frmFacturar.IsDisposed)
                    FacturacionBarras.frmFacturar.lblFacComputarizada.Enabled = false;
                return;
            }
            if (Venta is Alratia.CamFacturacionExpress express)
            {
                Alratia.CamFacturarExpress.NumerodeAutorizacion = Facturar.NumerodeAutorizacion;
                Alratia.CamFacturarExpress.NumerodeFactura = numero;
                express.Enabled = true;
                if (express.b8.Text == "RETORNAR") express.b8.PerformClick();
                express.b1.Text = "FACTURACION";
                express.button34_Click(sender, e);
                // Sin factura computarizada el cobro graba la factura manual (CamFacturarExpress.buttonAceptar_Click).
                if (Alratia.CamFacturacionExpress.frmCamFacturarExpress != null && !Alratia.CamFacturacionExpress.frmCamFacturarExpress.IsDisposed)
                    Alratia.CamFacturacionExpress.frmCamFacturarExpress.fac.Enabled = false;
                return;
            }
            // The waiter's tables screen has no charge of its own: a Facturar charges its lines
            // (Facturar.Grilla, set by the screen) and gives the screen back (Facturar.Mesas).
            if (Venta is Alratia.CamFacturacionMesas mesas)
            {
                Facturar cobro = new Facturar();
                cobro.Mesas = mesas;
                cobro.lblFacComputarizada.Enabled = false;
                CommonClass.Funciones.EjecutarForm(mesas.MdiParent, cobro, false);
                cobro.total = cobro.SinIcetotal = Costo;
                cobro.txtTotal.Text = cobro.txtSinIceTotal.Text = cobro.Total_Neto.Text = Costo.ToString("##,##0.00");
                cobro.PosicionInicial();
                return;
            }
            Facturacion venta = Facturacion.frmFacturacion;
            venta.Enabled = true;
            // La factura manual se pide desde "MAS OPCIONES": se vuelve al menú de venta, cuyo
            // botón FACTURACION abre el cobro.
            if (venta.b8.Text == "RETORNAR") venta.b8.PerformClick();
            venta.b1.Text = "FACTURACION";
            venta.AceptarFacturacion();
            // Sin factura computarizada el cobro graba la factura manual (Facturar.button8_Click).
            if (Facturacion.frmFacturar != null && !Facturacion.frmFacturar.IsDisposed)
                Facturacion.frmFacturar.lblFacComputarizada.Enabled = false;
        }
    }
}

namespace VelleLio.Facturacion_SFE
{
    /// <summary>
    /// Factura de contingencia (SFE): se escriben el CAFC, el número, la fecha y hora de emisión
    /// de la factura en papel; la venta se cobra con esos datos (CodigoCafc, NrofacturaContigencia,
    /// FechaEmision, fechaContingencia) y el CUFD de la contingencia.
    /// </summary>
    public class FacturaContingencias : Form
    {
        /// <summary>La pantalla de venta que abrió el cuadro; sin ella, la venta de mostrador.</summary>
        public Form Venta;
        private TextBox txtCafc, txtNumero;
        private DateTimePicker dtpFecha;

        public FacturaContingencias()
        {
            OpcionesVenta.Dialogo(this, "Factura de Contingencia", 380, 185);
            OpcionesVenta.Etiqueta(this, "CAFC", 15, 15, 120);
            txtCafc = OpcionesVenta.Caja(this, "txtCafc", 140, 15, 220);
            OpcionesVenta.Etiqueta(this, "Nº Factura", 15, 50, 120);
            txtNumero = OpcionesVenta.Caja(this, "txtNumero", 140, 50, 220);
            OpcionesVenta.Etiqueta(this, "Fecha de emisión", 15, 85, 120);
            dtpFecha = new DateTimePicker
            {
                Location = new System.Drawing.Point(140, 85),
                Width = 220,
                Format = DateTimePickerFormat.Custom,
                CustomFormat = "dd/MM/yyyy HH:mm"
            };
            Controls.Add(dtpFecha);
            Button btnAceptar = OpcionesVenta.Boton(this, "btnAceptar", "ACEPTAR", 130, 135);
            btnAceptar.Click += btnAceptar_Click;
            Button btnCancelar = OpcionesVenta.Boton(this, "btnCancelar", "CANCELAR", 250, 135);
            btnCancelar.Click += (s, e) => { Close(); if (Venta != null) Venta.Enabled = true; else OpcionesVenta.HabilitaVenta(); };
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            int numero;
            if (txtCafc.Text.Trim() == "" || !int.TryParse(txtNumero.Text.Trim(), out numero) || numero <= 0)
            {
                OpcionesVenta.Aviso("Escriba el código CAFC y el número de la factura.");
                return;
            }
            // The express sale keeps its own contingency data and continues through its own charge.
            if (Venta is Alratia.CamFacturacionExpress express)
            {
                express.CodigoCafc = txtCafc.Text.Trim();
                express.NrofacturaContigencia = numero;
                express.FechaEmision = dtpFecha.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                Alratia.CamFacturacionExpress.fechaContingencia = dtpFecha.Value.ToString("yyyy-MM-dd HH:mm:ss");
                Alratia.CamFacturacionExpress.fechaFacturaContingencia = dtpFecha.Value.ToString("yyyy-MM-dd HH:mm:ss");
                Close();
                express.Enabled = true;
                if (express.b8.Text == "RETORNAR") express.b8.PerformClick();
                express.b1.Text = "FACTURACION";
                express.button34_Click(sender, e);
                return;
            }
            Facturacion venta = Facturacion.frmFacturacion;
            venta.CodigoCafc = txtCafc.Text.Trim();
            venta.NrofacturaContigencia = numero;
            venta.FechaEmision = dtpFecha.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff");
            Facturacion.fechaContingencia = dtpFecha.Value.ToString("yyyy-MM-dd HH:mm:ss");
            Facturacion.fechaFacturaContingencia = dtpFecha.Value.ToString("yyyy-MM-dd HH:mm:ss");
            Close();
            venta.Enabled = true;
            if (venta.b8.Text == "RETORNAR") venta.b8.PerformClick();
            venta.AceptarFacturacion();
        }
    }
}
