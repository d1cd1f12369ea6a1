using System;
using System.Data;
using System.Windows.Forms;
using BusinessLogic;

namespace VelleLio
{
    /// <summary>
    /// Cargo de la venta a la cuenta de un cliente o de un empleado (personal). Busca la cuenta
    /// por su código, muestra el saldo y solo deja pasar (pasa) cuando el saldo cubre el monto.
    /// Los datos estáticos quedan para el cobro: Cod_Usuario_Venta (cuenta a la que se descuenta
    /// el saldo), ClienteoPersonal (true: cliente) y HabilitadoFacturacion. Quien abre el cuadro
    /// enlaza su manejador a btnaceptarCxC.
    /// </summary>
    public class CuentasporCobrar : Form
    {
        public static string Cod_Usuario_Venta = "";
        public static bool ClienteoPersonal;
        public static bool HabilitadoFacturacion;

        public double PrecioProductos;
        public bool pasa;
        public string NIT = "";
        public string RazonSocial = "";
        public string SaldoActual = "";
        public TextBox Monto;
        public RadioButton personal;
        public Button btnaceptarCxC;
        private RadioButton cliente;
        private TextBox txtCodigo;
        private Label lblNombre, lblSaldo;
        private DataTable _Cuenta;
        private CuentasporCobrarControlador _CuentasporCobrarControlador = new CuentasporCobrarControlador();

        public CuentasporCobrar()
        {
            OpcionesVenta.Dialogo(this, "Cuentas por Cobrar", 420, 230);
            cliente = new RadioButton { Text = "CLIENTE", Location = new System.Drawing.Point(15, 12), Checked = true };
            personal = new RadioButton { Text = "PERSONAL", Location = new System.Drawing.Point(150, 12) };
            Controls.Add(cliente);
            Controls.Add(personal);
            OpcionesVenta.Etiqueta(this, "Código", 15, 45, 100);
            txtCodigo = OpcionesVenta.Caja(this, "txtCodigo", 120, 45, 150);
            Button btnBuscar = OpcionesVenta.Boton(this, "btnBuscar", "BUSCAR", 285, 40);
            btnBuscar.Click += btnBuscar_Click;
            lblNombre = OpcionesVenta.Etiqueta(this, "", 15, 80, 390);
            lblSaldo = OpcionesVenta.Etiqueta(this, "", 15, 108, 390);
            OpcionesVenta.Etiqueta(this, "Monto Bs.", 15, 140, 100);
            Monto = OpcionesVenta.Caja(this, "Monto", 120, 140, 150);
            Monto.ReadOnly = true;
            btnaceptarCxC = OpcionesVenta.Boton(this, "btnaceptarCxC", "ACEPTAR", 170, 180);
            btnaceptarCxC.Click += btnaceptarCxC_Click;
            Button btnCancelar = OpcionesVenta.Boton(this, "btnCancelar", "CANCELAR", 290, 180);
            btnCancelar.Click += (s, e) => Close();
            Form llamador = OpcionesVenta.Llamador();
            FormClosed += (s, e) => OpcionesVenta.Rehabilita(llamador);
        }

        private void btnBuscar_Click(object sender, EventArgs e)
        {
            _Cuenta = _CuentasporCobrarControlador.ObtieneCuentaCredito(txtCodigo.Text.Trim(), personal.Checked);
            if (_Cuenta.Rows.Count == 0)
            {
                lblNombre.Text = "";
                lblSaldo.Text = "";
                OpcionesVenta.Aviso("No existe la cuenta " + txtCodigo.Text.Trim() + ".");
                return;
            }
            lblNombre.Text = _Cuenta.Rows[0]["NOMBRE"].ToString() + "  NIT: " + _Cuenta.Rows[0]["NIT"].ToString();
            lblSaldo.Text = "Saldo: " + Convert.ToDouble(_Cuenta.Rows[0]["SALDO"]).ToString("##,##0.00");
        }

        private void btnaceptarCxC_Click(object sender, EventArgs e)
        {
            pasa = false;
            if (_Cuenta == null || _Cuenta.Rows.Count == 0)
            {
                OpcionesVenta.Aviso("Busque primero la cuenta.");
                return;
            }
            double saldo = Convert.ToDouble(_Cuenta.Rows[0]["SALDO"]);
            if (saldo < PrecioProductos)
            {
                OpcionesVenta.Aviso("El saldo de la cuenta (" + saldo.ToString("##,##0.00") + ") no cubre el monto de la venta.");
                return;
            }
            pasa = true;
            NIT = _Cuenta.Rows[0]["NIT"].ToString();
            RazonSocial = _Cuenta.Rows[0]["RAZON_SOCIAL"].ToString();
            SaldoActual = saldo.ToString("##,##0.00");
            Cod_Usuario_Venta = _Cuenta.Rows[0]["CODIGO"].ToString();
            ClienteoPersonal = !personal.Checked;
            HabilitadoFacturacion = Convert.ToBoolean(_Cuenta.Rows[0]["HABILITADO_FACTURACION"]);
            // El nombre y el documento que la nota de cuenta por cobrar imprime.
            Facturacion.NombreClienteCxC = FacturacionBarras.NombreClienteCxC = _Cuenta.Rows[0]["NOMBRE"].ToString();
            Facturacion.DocumentoNombreClienteCxC = FacturacionBarras.DocumentoNombreClienteCxC = NIT;
            Close();
        }
    }

    /// <summary>
    /// Cuenta por cobrar del pedido de delivery: el cobro solo lee si es de cliente, si está
    /// habilitado para factura y si se paga en efectivo al entregar.
    /// </summary>
    public class CuenPorCobrarDelivery : Form
    {
        public static bool ClienteoPersonal;
        public static bool HabilitadoFacturacion;
        public bool TipoPagoEfectivo;
    }

    /// <summary>
    /// Pedidos de post pago en espera: listBox1 muestra "Espera n → hora de entrega" y la venta
    /// toma el número de las posiciones 7 y 8 del elemento elegido (cadenaNombreListBox). Por
    /// cada lugar n: flag[n] y las horas de alarma, entrega y antes de la entrega; btn[n - 1] es
    /// su botón, que elige el pedido en la lista. Grilla es la grilla de la venta que lo abrió.
    /// </summary>
    public class PostPago : Form
    {
        public const int Lugares = 30;
        public string cadenaNombreListBox;
        public ListBox listBox1;
        public FlexCell.Grid Grilla;
        public bool[] flag = new bool[Lugares + 1];
        public string[] Hora_Alarma = new string[Lugares + 1];
        public string[] Hora_Entrega = new string[Lugares + 1];
        public string[] Hora_Antes_Entrega = new string[Lugares + 1];
        public Button[] btn = new Button[Lugares];

        public PostPago()
        {
            OpcionesVenta.Dialogo(this, "Pedidos Post Pago", 640, 270);
            listBox1 = new ListBox { Location = new System.Drawing.Point(10, 10), Size = new System.Drawing.Size(250, 250) };
            Controls.Add(listBox1);
            for (int i = 0; i < Lugares; i++)
            {
                int lugar = i + 1;
                btn[i] = OpcionesVenta.Boton(this, "btn_" + lugar, lugar.ToString("00"), 270 + (i % 6) * 60, 10 + (i / 6) * 50, 55);
                btn[i].Enabled = false;
                btn[i].Click += (s, e) =>
                {
                    for (int k = 0; k < listBox1.Items.Count; k++)
                        if (listBox1.Items[k].ToString().StartsWith("Espera " + lugar + " "))
                            listBox1.SelectedIndex = k;
                };
            }
        }
    }
}
