using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;

namespace VelleLio
{
    /// <summary>
    /// Lectura de vales QR. Cada código leído se busca entre los vales liberados vigentes y se
    /// agrega a grdDatos: [1] referencia, [2] vale, [3] cliente, [4] código leído, [5] valor,
    /// [6] observación (la descripción del vale impreso), [7] descuento, [8] tipo, [11] cantidad
    /// y [12] producto (vales de producto, tipo "P": el producto es la observación y la cantidad
    /// el número liberado).
    /// Al aceptar quedan los datos estáticos que la venta lee (ValorValeQR, DescuentoValeQR,
    /// TipoValeValor, ValesLeidos); quien abre el cuadro enlaza su manejador a btnAceptar.
    /// </summary>
    public class ValesQR : Form
    {
        public static double ValorValeQR;
        public static double DescuentoValeQR;
        public static bool TipoValeValor;
        public static bool ValesLeidos;

        public bool AddFactura;
        public int nroHabiliatcionCajero;
        public FlexCell.Grid grdDatos;
        public Button btnAceptar;
        private TextBox txtCodigo;
        private DataTable _Vales;
        private FacturasEmitidasControlador _FacturasEmitidasControlador = new FacturasEmitidasControlador();

        public ValesQR()
        {
            OpcionesVenta.Dialogo(this, "Vales QR", 620, 330);
            OpcionesVenta.Etiqueta(this, "Código del vale", 15, 15, 120);
            txtCodigo = OpcionesVenta.Caja(this, "txtCodigo", 140, 15, 250);
            txtCodigo.KeyDown += txtCodigo_KeyDown;
            grdDatos = new FlexCell.Grid();
            grdDatos.Location = new Point(15, 50);
            grdDatos.Size = new Size(590, 220);
            grdDatos.Rows = 1;
            grdDatos.Cols = 13;
            string[] titulos = { "", "REFERENCIA", "VALE", "CLIENTE", "CODIGO", "VALOR", "OBSERVACION", "DESC.", "TIPO", "", "", "CANT.", "PRODUCTO" };
            for (int j = 1; j < titulos.Length; j++)
                grdDatos.Cell(0, j).Text = titulos[j];
            Controls.Add(grdDatos);
            btnAceptar = OpcionesVenta.Boton(this, "btnAceptar", "ACEPTAR", 380, 280);
            btnAceptar.Click += btnAceptar_Click;
            Button btnCancelar = OpcionesVenta.Boton(this, "btnCancelar", "CANCELAR", 495, 280);
            btnCancelar.Click += (s, e) => Close();
            ValesLeidos = false;
            FormClosed += (s, e) => OpcionesVenta.HabilitaVenta();
        }

        private void txtCodigo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter || txtCodigo.Text.Trim() == "") return;
            string codigo = txtCodigo.Text.Trim();
            txtCodigo.Clear();
            for (int i = 1; i < grdDatos.Rows; i++)
            {
                if (grdDatos.Cell(i, 4).Text == codigo)
                {
                    OpcionesVenta.Aviso("El vale " + codigo + " ya fue leído.");
                    return;
                }
            }
            DataTable dt = _FacturasEmitidasControlador.ObtieneValeQR(codigo);
            if (dt.Rows.Count == 0)
            {
                OpcionesVenta.Aviso("El vale " + codigo + " no existe, no está vigente o ya fue canjeado.");
                return;
            }
            DataRow v = dt.Rows[0];
            bool deValor = v["COD_TIPO_VALE"].ToString() != "P";
            if (grdDatos.Rows > 1 && deValor != (grdDatos.Cell(1, 8).Text != "P"))
            {
                OpcionesVenta.Aviso("No se pueden mezclar vales de valor y vales de producto.");
                return;
            }
            if (_Vales == null) _Vales = dt.Clone();
            _Vales.ImportRow(v);
            int fila = grdDatos.Rows;
            grdDatos.Rows = fila + 1;
            grdDatos.Cell(fila, 1).Text = v["COD_REFERENCIA"].ToString();
            grdDatos.Cell(fila, 2).Text = v["COD_VALE"].ToString();
            grdDatos.Cell(fila, 3).Text = v["COD_CLIENTE"].ToString();
            grdDatos.Cell(fila, 4).Text = codigo;
            grdDatos.Cell(fila, 5).Text = Convert.ToDouble(v["VALOR"]).ToString("##,##0.00");
            grdDatos.Cell(fila, 6).Text = v["OBSERVACION"].ToString();
            grdDatos.Cell(fila, 7).Text = v["DESCUENTO"].ToString();
            grdDatos.Cell(fila, 8).Text = v["COD_TIPO_VALE"].ToString();
            grdDatos.Cell(fila, 11).Text = deValor ? "0" : v["NUM_LIBERADO"].ToString();
            grdDatos.Cell(fila, 12).Text = deValor ? "" : v["OBSERVACION"].ToString();
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            ValesLeidos = grdDatos.Rows > 1;
            if (!ValesLeidos)
            {
                OpcionesVenta.Aviso("Lea al menos un vale.");
                return;
            }
            TipoValeValor = grdDatos.Cell(1, 8).Text != "P";
            ValorValeQR = 0;
            for (int i = 1; i < grdDatos.Rows; i++)
                ValorValeQR += Convert.ToDouble(grdDatos.Cell(i, 5).Text);
            DescuentoValeQR = Convert.ToDouble(grdDatos.Cell(1, 7).Text);

            Facturacion.EsVale = true;
            Facturacion.EsValeValor = TipoValeValor;
            // Con un vale de valor la venta lo pasa a Facturar como pago.
            Facturacion.ValorValeCopia = TipoValeValor ? ValorValeQR : 0;
            Facturacion.CodigoClienteVale = grdDatos.Cell(1, 3).Text;
            Facturacion.Cod_ClienteValeProducto = grdDatos.Cell(1, 3).Text;

            // Tablas de los vales que Facturar marca como canjeados con la factura emitida.
            DataTable vigentes = _Vales.Copy();
            vigentes.Columns.Add("NUM_AUTORIZ_FACT_EMITIDA", typeof(string));
            vigentes.Columns.Add("COD_SUCURSAL_CANJEADO", typeof(string));
            vigentes.Columns.Add("NUM_CANJE", typeof(int));
            vigentes.Columns.Add("COD_USUARIO", typeof(string));
            DataTable codigosQR = new DataTable("VALES_QR");
            codigosQR.Columns.Add("COD_VALE_QR", typeof(string));
            foreach (DataRow r in _Vales.Rows)
                codigosQR.Rows.Add(r["COD_VALE_QR"]);
            vigentes.Columns.Remove("COD_VALE_QR");
            Facturacion.frmFacturacion.GridValeVigente = vigentes;
            Facturacion.frmFacturacion.GridValeVigenteCodQR = codigosQR;
        }
    }

    /// <summary>
    /// Datos del vale de producto: el nombre que se imprime en el vale. Quien abre el cuadro
    /// enlaza su manejador a btnimprimir, que lee txtnombre y cierra el cuadro.
    /// </summary>
    public class DatosValeProducto : Form
    {
        public TextBox txtnombre;
        public Button btnimprimir;

        public DatosValeProducto()
        {
            OpcionesVenta.Dialogo(this, "Vale de producto", 360, 110);
            OpcionesVenta.Etiqueta(this, "Nombre", 15, 15, 80);
            txtnombre = OpcionesVenta.Caja(this, "txtnombre", 100, 15, 240);
            btnimprimir = OpcionesVenta.Boton(this, "btnimprimir", "IMPRIMIR", 115, 55, 130);
            AcceptButton = btnimprimir;
            FormClosed += (s, e) => OpcionesVenta.HabilitaVenta();
        }
    }

    internal static partial class OpcionesVenta
    {
        /// <summary>Vuelve a habilitar la pantalla de venta, que se deshabilitó al abrir el cuadro.</summary>
        public static void HabilitaVenta()
        {
            if (Facturacion.frmFacturacion != null && !Facturacion.frmFacturacion.IsDisposed)
                Facturacion.frmFacturacion.Enabled = true;
        }
    }
}
