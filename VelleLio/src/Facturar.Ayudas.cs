using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using FlexCell;
using CommonClass;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace VelleLio
{
    /// <summary>
    /// Ayudas del cobro que el resto de Facturar llama. Las que una pantalla hermana
    /// (FacturarMesas, CamFacturarExpress) ya tenía van copiadas de ella, con los nombres de los
    /// controles de esta pantalla (button8 es su botón FACTURAR).
    /// </summary>
    public partial class Facturar : Form
    {
        /// <summary>Código COI de la empresa, que elige el formato de algunas impresiones.</summary>
        private string _WSoltenix = Principal.WN_COI.ToString();

        private double TipoDouble(string num)
        {
            return Funciones.TipoDouble(num);
        }

        /// <summary>Parte el texto en renglones de 18 caracteres (copiado de CamFacturarExpress).</summary>
        private string CortaTexto(string Texto)
        {
            string saltoLinea = char.ConvertFromUtf32(10);
            string staux = Texto;
            string cadena = "";
            while (staux.Length > 18)
            {
                cadena = cadena + staux.Substring(0, 18) + saltoLinea + "  ";
                staux = staux.Substring(18);
            }
            cadena = cadena + staux;

            return cadena;
        }

        /// <summary>
        /// Filas de estadística de presas y sabores de cada línea de la venta (copiado de
        /// FacturarMesas).
        /// </summary>
        private DataTable EstadisticaPresas(Grid gridflex, string NumAutorizacion, int Factura)
        {
            DataTable dt = _TransferenciaControlador.ESTADISTICA_PRESAS_SABORESDataTable();
            for (int i = 1; i <= gridflex.Rows - 1; i++)
            {
                LeePresasSabores(gridflex, i);
                int r = 2;
                while (Texto[r] != null)
                {
                    DataRow row = dt.NewRow();
                    row["NUM_AUTORIZACION"] = NumAutorizacion;
                    row["FACTURA"] = Factura;
                    row["COD_SUCURSAL"] = _CodSuc;
                    row["CANTIDAD"] = Convert.ToInt32(Convert.ToDouble(Numero[1]));
                    row["COD_PRODUCTO"] = Texto[1];
                    if (Numero[r] != null)
                        row["CANTIDAD_PRESAS"] = int.Parse(Numero[r]);
                    else
                        row["CANTIDAD_PRESAS"] = 1;
                    row["COD_PRESA_SABOR"] = Texto[r];
                    dt.Rows.Add(row);
                    r++;
                }
            }
            return dt;
        }

        /// <summary>
        /// Deja en Numero y Texto la cantidad y el producto de la fila i y sus presas o sabores
        /// (columnas 8 y 9), con los nombres cambiados por sus códigos.
        /// </summary>
        private void LeePresasSabores(Grid gridflex, int i)
        {
            Numero = new string[100];
            Texto = new string[100];
            ContadorNumero = 1;
            ContadorTexto = 1;
            Numero[ContadorNumero++] = gridflex.Cell(i, 2).Text;
            Texto[ContadorTexto++] = gridflex.Cell(i, 1).Text;
            if (gridflex.Cell(i, 8).Text != "")
            {
                FuncionClave(gridflex.Cell(i, 8).Text);
                ContadorNumero++;
                ContadorTexto++;
            }
            if (gridflex.Cell(i, 9).Text != "")
                FuncionClave(gridflex.Cell(i, 9).Text);
            for (int z = 1; z <= CuentaTextos(Texto); z++)
            {
                Texto[z] = Texto[z].Trim();
                DataTable presa = _FacturarControlador.ObtieneCodigoPresas(Texto[z]);
                DataTable sabores = _FacturarControlador.ObtieneCodigoSabores(Texto[z]);
                if (presa.Rows.Count > 0) Texto[z] = presa.Rows[0][0].ToString();
                if (sabores.Rows.Count > 0) Texto[z] = sabores.Rows[0][0].ToString();
            }
        }

        private DataTable EstadisticaPresas(Grid gridflex)
        {
            return EstadisticaPresas(gridflex, "", 0);
        }

        /// <summary>Detalle para imprimir; con facturación electrónica lleva también el código.</summary>
        private DataTable CrearDetalle(Grid flex)
        {
            return CrearDetalle(flex, Principal.ActivaSFE);
        }

        private DataTable CrearDetalleUnidad(Grid flex)
        {
            return CrearDetalleUnidad(flex, Principal.ActivaSFE);
        }

        private List<EstadisticaPresasSaboresDto> EstadisticaPresasSfe(Grid gridflex)
        {
            return EstadisticaPresasSfe(gridflex, "", 0);
        }

        /// <summary>
        /// La misma estadística como DTOs para la factura electrónica, en
        /// _EstadisticaPresasSaboresDtos (copiado de CamFacturarExpress).
        /// </summary>
        private List<EstadisticaPresasSaboresDto> EstadisticaPresasSfe(Grid gridflex, string NumAutorizacion, int Factura)
        {
            _EstadisticaPresasSaboresDtos.Clear();
            for (int i = 1; i <= gridflex.Rows - 1; i++)
            {
                LeePresasSabores(gridflex, i);
                int VariableI = 2;
                while (Texto[VariableI] != null)
                {
                    var eESTA = new EstadisticaPresasSaboresDto
                    {
                        NumAutorizacion = NumAutorizacion,
                        Factura = Convert.ToInt32(Factura),
                        CodSucursal = _CodSuc,
                        Cantidad = Convert.ToInt32(Convert.ToDouble(Numero[1])),
                        CodProducto = Texto[1],
                        CantidadPresas = Numero[VariableI] != null ? Convert.ToInt32(Convert.ToDouble(Numero[VariableI])) : 1,
                        CodPresaSabor = Texto[VariableI]
                    };
                    _EstadisticaPresasSaboresDtos.Add(eESTA);
                    VariableI++;
                }
                if (Principal.ActivaSFE)
                {
                    if (_EstadisticaPresasSaboresDtos.Count == 0)
                    {
                        _EstadisticaPresasSaboresDtos.Add(new EstadisticaPresasSaboresDto());
                    }
                }
            }
            return _EstadisticaPresasSaboresDtos;
        }

        /// <summary>Cuadrícula de pagos: forma, moneda, monto, monto en Bs y códigos ocultos (copiado de FacturarMesas).</summary>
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

        /// <summary>Teclado: cada tecla escribe en la última caja numero_N tocada.</summary>
        private void asignarEventos()
        {
            for (int i = 0; i <= 11; i++)
                _Arraybtn[i].Click += Button_Click;
            for (int i = 0; i <= 5; i++)
                _ArrayNumero[i].Click += Button_Click2;
        }

        /// <summary>Borrar, limpiar y el NIT que, al escribirse, busca al cliente.</summary>
        private void asignarEventos2()
        {
            button6.Click += button6_Click;
            button7.Click += button7_Click;
            numero_1.TextChanged += numero_1_TextChanged;
        }

        /// <summary>FACTURAR solo con NIT (numero_1) y nombre.</summary>
        private void validaDatos()
        {
            if (numero_1.Text != "" && txtRazonSocial.Text != "")
            {
                button8.Enabled = true;
            }
            else
                button8.Enabled = false;
        }

        /// <summary>
        /// Desde el monto máximo WN_MONTOMAXFAC se exige un NIT (numero_1) numérico distinto de cero
        /// y un nombre que no sea "SIN NOMBRE" ni "SN".
        /// </summary>
        private void validaMonto300()
        {
            double monto300 = Convert.ToDouble(Funciones.ObtieneValorConfig("WN_MONTOMAXFAC", Principal.ListaConfig));
            if (Convert.ToDouble(txtTotal.Text) >= monto300)
            {
                double nitValor;
                if (double.TryParse(numero_1.Text, out nitValor) && nitValor != 0)
                    button8.Enabled = true;
                else
                {
                    MessageBox.Show("Digite un numero de NIT valido, porque el monto a facturar es mayor a " + Convert.ToString(monto300) + " Bs.");
                    button8.Enabled = false;
                    txtRazonSocial.Text = "";
                }
                string nit = txtRazonSocial.Text.Replace(" ", "");
                if (nit.Trim().ToUpper() == "SINNOMBRE" || nit.Trim().ToUpper() == "SN")
                {
                    MessageBox.Show("Digite un Nombre/Razon Social valido, porque el monto a facturar es mayor a " + Convert.ToString(monto300) + " Bs.");
                    button8.Enabled = false;
                    txtRazonSocial.Text = "";
                }
            }
            else
            {
                button8.Enabled = true;
            }
        }

        /// <summary>Busca al cliente del NIT y pasa al monto si lo encontró (copiado de CamFacturarExpress).</summary>
        private void validaBuscar()
        {
            ConsultaClientesEventual();
            if (_NoEncontrado == false)
                numero_4.Focus();
        }

        /// <summary>
        /// Busca el nombre del cliente eventual por el NIT escrito; si no está, _NoEncontrado
        /// queda en true y el cajero escribe el nombre.
        /// </summary>
        public void ConsultaClientesEventual()
        {
            DataTable cliente = _FacturarControlador.ObtieneClienteEventual(numero_1.Text.Trim());
            _NoEncontrado = cliente.Rows.Count == 0;
            if (!_NoEncontrado)
            {
                txtNombre.Text = cliente.Rows[0]["NOMBRE"].ToString();
                txtRazonSocial.Text = txtNombre.Text;
            }
        }

        /// <summary>
        /// Verifica el NIT con SIAT mediante la ventana principal: un NIT que SIAT rechaza (4) se
        /// usa igual con código de excepción 1; válido o sin comunicación deja el código en 0.
        /// </summary>
        public void VerificaNitSin()
        {
            int respuesta = Principal.FPrincipal.VerificaNitSin(numero_1.Text, true);
            _CodigoExcepcion = respuesta == 4 ? 1 : 0;
        }

        /// <summary>Con vales en la cuadrícula no se agrega otro pago con vale.</summary>
        private void DeshabilitaPagoVale()
        {
            bool hayVale = false;
            for (int i = 1; i <= grid1.Rows - 1; i++)
                if (grid1.Cell(i, 1).Text.StartsWith("VALE"))
                    hayVale = true;
            butValesAdd.Enabled = !hayVale;
        }

        /// <summary>El tipo de documento elegido por el cajero es el que lleva la factura.</summary>
        private void cmbTipoDocumento_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbTipoDocumento.SelectedValue != null)
                _TipoDocumentoId = Convert.ToInt32(cmbTipoDocumento.SelectedValue);
            txtComplementoCi.Enabled = _TipoDocumentoId == 1;
        }

        /// <summary>El cobro empieza en efectivo y en bolivianos, con el foco en el NIT.</summary>
        public void PosicionInicial()
        {
            _Moneda = false;
            lblMoneda.Text = "BOLIVIANOS";
            ButtonEfectivo.BackColor = System.Drawing.Color.DodgerBlue;
            numero_1.Focus();
        }

        /// <summary>El botón y el costo de envío solo en ventas con pedido de delivery.</summary>
        public void Delivery()
        {
            bool delivery = (_VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.NumeroPedidoDelivery : Facturacion.NumeroPedidoDelivery) != 0;
            buttonDelivery.Enabled = delivery;
            txtCostodeEnvio.Enabled = delivery;
        }

        /// <summary>Al terminar una venta institucional, la siguiente vuelve a ser normal.</summary>
        private void limpiarVentaInstitucional()
        {
            EsVentaInstitucional = false;
            EmpleadoInstiEncontrado = null;
        }
    }
}
