using System;
using System.Data;
using System.Windows.Forms;
using FlexCell;
using CommonClass;
using Microsoft.PointOfService;

namespace VelleLio.Alratia
{
    /// <summary>
    /// Ayudas del cobro del garzón que el resto de CamFacturarExpress llama y que solo tenía su
    /// hermana Facturar: van copiadas de ella, con los controles de esta pantalla (numero_4 es el
    /// NIT, buttonAceptar el botón de facturar).
    /// </summary>
    public partial class CamFacturarExpress : Form
    {
        /// <summary>Detalle de la venta de CamFacturacionExpress (su grid1), que esta pantalla cobra.</summary>
        public static Grid Grilla = new Grid();
        /// <summary>Visor de cliente compartido con las pantallas de venta.</summary>
        private LineDisplay display = Facturar.display;
        /// <summary>La factura guardada pide imprimir el mensaje de promoción.</summary>
        private bool ImprimeMensajePromo = false;
        /// <summary>Código del descuento elegido en Descuentos.</summary>
        private string CodigoDescuento = "";
        /// <summary>El descuento elegido es un monto (true) y no un porcentaje.</summary>
        private bool TipoDescuentoValor = false;

        private double TipoDouble(string num)
        {
            return Funciones.TipoDouble(num);
        }

        private DataTable EstadisticaPresas(Grid gridflex)
        {
            return EstadisticaPresas(gridflex, "", 0);
        }

        private void EstadisticaPresasSfe(Grid gridflex)
        {
            EstadisticaPresasSfe(gridflex, "", 0);
        }

        /// <summary>El teclado numérico escribe en la caja elegida (montos o NIT).</summary>
        private void asignarEventos()
        {
            for (int i = 0; i <= 11; i++)
                _Arraybtn[i].Click += Button_Click;
            txtMontoEntregadoBs.Click += Button_Click2;
            txtMontoEntregadoUsd.Click += Button_Click2;
            numero_4.Click += Button_Click2;
        }

        /// <summary>El NIT, al dejarse, busca al cliente.</summary>
        private void asignarEventos2()
        {
            numero_4.Validated += numero_4_Validated;
        }

        /// <summary>Cuadrícula de pagos: forma, moneda, monto, monto en Bs y códigos ocultos (copiado de Facturar).</summary>
        private void construyegrid()
        {
            grid1.Cols = 8;
            grid1.Column(0).Width = 25;
            grid1.Column(1).Width = 125;
            grid1.Column(2).Width = 70;
            grid1.Column(3).Width = 55;
            grid1.Column(4).Width = 80;
            grid1.Column(3).Alignment = FlexCell.AlignmentEnum.RightCenter;
            grid1.Column(4).Alignment = FlexCell.AlignmentEnum.RightCenter;
            grid1.Cell(0, 3).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Cell(0, 4).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.ExtendLastCol = true;
            grid1.Cell(0, 1).Text = "Pago";
            grid1.Cell(0, 2).Text = "Moneda";
            grid1.Cell(0, 3).Text = "Monto";
            grid1.Cell(0, 4).Text = "Monto (Bs)";
            grid1.Cell(0, 5).Text = "Cod_Referencia";
            grid1.Cell(0, 6).Text = "Cod_Vale";
            grid1.Cell(0, 7).Text = "Cod_Cliente";
            grid1.Column(5).Visible = false;
            grid1.Column(6).Visible = false;
            grid1.Column(7).Visible = false;
            grid1.Refresh();
            grid1.Rows = 1;
        }

        /// <summary>
        /// Busca el nombre del cliente eventual por el NIT escrito; si no está, _NoEncontrado
        /// queda en true y el cajero escribe el nombre (copiado de Facturar).
        /// </summary>
        public void ConsultaClientesEventual()
        {
            DataTable cliente = _FacturarControlador.ObtieneClienteEventual(numero_4.Text.Trim());
            _NoEncontrado = cliente.Rows.Count == 0;
            if (!_NoEncontrado)
            {
                txtRazonSocial.Text = cliente.Rows[0]["NOMBRE"].ToString();
            }
        }

        private void validaDatosNombreFactura()
        {
            ConsultaClientesEventual();

            if (!_NoEncontrado)
            {
                numero_4.Focus();
            }
        }

        private void indicefinal()
        {
            if (senderaux != null)
            {
                string text = ((TextBox)senderaux).Text;
                ((TextBox)senderaux).SelectionStart = (text.Length);
            }
        }

        private double SumaValesGrid()
        {
            double vale = 0;
            string cadena = "";
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                cadena = grid1.Cell(i, 1).Text;
                if (cadena.Substring(0, 4) == "VALE")
                {
                    vale = vale + grid1.Cell(i, 4).SingleValue;
                }
            }
            return vale;
        }

        private void HabilitaDeshabilitaDescuentos()
        {
            button9.Enabled = true;
            button12.Enabled = true;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text.Substring(0, 4) == "VALE")
                {
                    button9.Enabled = false;
                    button12.Enabled = false;
                }
            }
        }

        private void FindLimpiarLED()
        {
            try
            {
                if (display != null) { display.ClearText(); }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex); ;
            }
        }

        private void FindMostrarMensajeCompra()
        {
            try
            {
                //Si el LED tiene la capacidad de mostrar glifos, crear un glifo de asterisco
                if (display.CapCustomGlyph == true)
                {
                    int glyph_size = display.GlyphWidth / 8;

                    if ((display.GlyphWidth % 8) > 0)
                        glyph_size++;

                    glyph_size = glyph_size * display.GlyphHeight;
                    byte[] Definition = new byte[glyph_size];
                    for (int i = 0; i < glyph_size; i++)
                        Definition[i] = (i % 3 == 0) ? (byte)42 : (byte)32;

                    display.DefineGlyph(77, Definition);
                }
                Microsoft.PointOfService.DisplayTextMode x = (DisplayTextMode)(Enum.Parse(typeof(Microsoft.PointOfService.DisplayTextMode), "Normal"));

                String s = "GRACIAS POR SU " + '\n' + '\r' + "PREFERENCIA!!!";
                String s1 = s.Replace("ESC", ((char)27).ToString()).Replace("CRLF", ((char)10).ToString()).Replace("CR", ((char)13).ToString());

                display.ClearText();
                display.DisplayText(s1, x);
            }
            catch (System.Exception)
            {
            }
        }

        public void AsignaVale(double bolivianos, string CodRef, string CodVale, string _CodCliente)
        {
            int i = grid1.Rows + 1;
            grid1.Rows = i;
            grid1.Cell(i - 1, 1).Text = "VALE " + CodRef + " - " + CodVale;
            grid1.Cell(i - 1, 2).Text = "BOLIVIANOS";
            grid1.Cell(i - 1, 3).Text = bolivianos.ToString("##,##0.00");
            grid1.Cell(i - 1, 4).Text = bolivianos.ToString("##,##0.00");
            grid1.Cell(i - 1, 5).Text = CodRef;
            grid1.Cell(i - 1, 6).Text = CodVale;
            grid1.Cell(i - 1, 7).Text = _CodCliente;
            grid1.Range(i - 1, 1, i - 1, 2).SelectCells();
            _DescuentoVale = bolivianos;
            txtEntregado.Text = SumaTabla(grid1, 4).ToString("##,##0.00");
            CambioCajero();
            Descontar();
        }

        /// <summary>El cobro empieza en efectivo y en bolivianos, con el foco en el NIT.</summary>
        public void PosicionInicial()
        {
            _Moneda = false;
            lblMoneda.Text = "BOLIVIANOS";
            ButtonEfectivo.BackColor = System.Drawing.Color.DodgerBlue;
            numero_4.Focus();
        }

        /// <summary>El costo de envío solo en ventas con pedido de delivery.</summary>
        public void Delivery()
        {
            bool delivery = CamFacturacionExpress.NumeroPedidoDelivery != 0;
            txtCostodeEnvio.Enabled = delivery;
        }
    }
}
