using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using CommonClass;

namespace VelleLio.Alratia
{
    /// <summary>
    /// Ayudas de la venta express del garzón que el resto de CamFacturacionExpress llama y que
    /// solo tenía su hermana Facturacion: van copiadas de ella, con los campos de esta pantalla.
    /// </summary>
    public partial class CamFacturacionExpress : Form
    {
        private double TipoDouble(string num)
        {
            return Funciones.TipoDouble(num);
        }

        /// <summary>Suma los valores de la columna en las filas de la grilla (copiado de FacturarMesas).</summary>
        public double SumaColumna(Grid grid, int columna)
        {
            double total = 0;
            for (int i = 1; i <= grid.Rows - 1; i++)
            {
                total = total + grid.Cell(i, columna).DoubleValue;
            }
            total = TipoDouble(Convert.ToString(total));
            return total;
        }

        /// <summary>Quita las comas de miles de un monto con formato (copiado de Facturar).</summary>
        private string QuitarComas(string num)
        {
            string rpta = "";
            for (int i = 1; i <= num.Length; i++)
            {
                if (num.Substring(i - 1, 1) != ",")
                {
                    rpta += num.Substring(i - 1, 1);
                }
            }
            return rpta;
        }

        /// <summary>
        /// Cantidad de páginas de la barra de un menú: las entradas divididas entre los botones de
        /// cada página, redondeando hacia arriba (26 entradas de 25 en 25 dan 2 páginas).
        /// </summary>
        private int Redondea(int cantidad, int porPagina)
        {
            return (cantidad + porPagina - 1) / porPagina;
        }

        /// <summary>Los agregados solo se eligen cuando hay una línea en la venta.</summary>
        private void ActualizaBotonExtras()
        {
            ButtonExtras.Enabled = grid1.Rows > 1;
        }

        /// <summary>Facturar y cortesía solo con líneas en la venta (copiado de FacturacionMesas).</summary>
        private void HabilitacionFacturacion()
        {
            if (grid1.Rows > 1)
            {
                b1.Enabled = true;
                bCortesia.Enabled = true;
            }
            else
            {
                b1.Enabled = false;
                bCortesia.Enabled = false;
            }
        }

        /// <summary>
        /// Vuelve a calcular el saldo del vale frente al total y colorea el total en rojo cuando
        /// lo pasa, como al agregar un producto.
        /// </summary>
        private void FuncionRecalculo()
        {
            Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
            Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
            _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
            Literal.Text = _Literalbs.ToUpper();
            Color color = TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0 ? Color.Red : Color.WhiteSmoke;
            Bs.ForeColor = color;
            Literal.ForeColor = color;
            label1.ForeColor = color;
            label2.ForeColor = color;
            if (Vales.ValorVale != 0)
                Saldo.Text = (Vales.ValorVale - TipoDouble(Bs.Text)).ToString("##,##0.00");
            HabilitacionFacturacion();
            ActualizaBotonExtras();
        }

        /// <summary>
        /// Guarda las líneas de la venta en curso del cajero (productos acumulados), borrando
        /// antes las que tenía; con la grilla vacía solo borra.
        /// </summary>
        private void InsertaProductosAcumulados()
        {
            DataTable productos = new DataTable();
            productos.Columns.Add("COD_PRODUCTO");
            productos.Columns.Add("CANTIDAD", typeof(double));
            productos.Columns.Add("DESCRIPCION");
            productos.Columns.Add("PRECIO", typeof(double));
            productos.Columns.Add("SUBTOTAL", typeof(double));
            for (int i = 1; i <= grid1.Rows - 1; i++)
                productos.Rows.Add(grid1.Cell(i, 1).Text, TipoDouble(grid1.Cell(i, 2).Text), grid1.Cell(i, 3).Text,
                    TipoDouble(grid1.Cell(i, 4).Text), TipoDouble(grid1.Cell(i, 5).Text));
            _InicioFacturacionControlador.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);
            if (productos.Rows.Count > 0)
                _FacturarControlador.InsertaProductosAcumulados(Principal.idUsuarioPrincipal, productos);
        }

        /// <summary>Vacía la venta y rehace el total en letras (copiado de FacturacionMesas).</summary>
        public void LimpiaGrilla()
        {
            this.grid1.Rows = 1;
            this.ButtonExtras.Enabled = false;
            this.b1.Enabled = false;
            this.bCortesia.Enabled = false;
            this.Bs.Text = this.SumaColumna(this.grid1, 5).ToString("##,##0.00");
            this._Literalbs = this.QuitarComas(this.Bs.Text);
            this._Literalbs = Numalet.ToCardinal(this._Literalbs);
            Literal.Text = this._Literalbs.ToUpper();
        }

        /// <summary>
        /// Devuelve al stock los insumos de cada línea no vendida; se detiene en la primera que
        /// no se pudo devolver (copiado de FacturacionMesas).
        /// </summary>
        public void DevuelveProductosnoVendidos()
        {
            for (int x = 1; x <= grid1.Rows - 1; x++)
            {
                DataTable dt = this._MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(this.TipoDouble(this.grid1.Cell(x, 2).Text), this.grid1.Cell(x, 1).Text);
                if (dt.Rows.Count > 0)
                {
                    bool cons = this._MenuVentasControlador.IncrementainsumosdeStockInsumoSaldoActual(this.TipoDouble(this.grid1.Cell(x, 2).Text), this.grid1.Cell(x, 1).Text);
                    if (!cons) return;
                }
            }
        }

        /// <summary>Devuelve el stock, vacía la venta y cierra la pregunta (copiado de FacturacionMesas).</summary>
        public void DevuelveyLimpiaItemsdeGrilla()
        {
            this.DevuelveProductosnoVendidos();
            this.LimpiaGrilla();
            frmSiNo.Close();
            Bs.ForeColor = Color.Black;
            Literal.ForeColor = Color.Black;
            label1.ForeColor = Color.Black;
            label2.ForeColor = Color.Black;
            double sal = Vales.ValorVale - this.TipoDouble(Bs.Text);
            Saldo.Text = sal.ToString("##,##0.00");
            this.InsertaProductosAcumulados();
        }

        /// <summary>Tabla NUMERO/DESCRIPCION/MONTO de las filas de la grilla (copiado de FacturacionMesas).</summary>
        private DataTable CrearDetalle(Grid flex)
        {
            DataTable dtb = new DataTable();
            dtb.Columns.Add("NUMERO");
            dtb.Columns.Add("DESCRIPCION");
            dtb.Columns.Add("MONTO");
            for (int r = 1; r <= flex.Rows - 1; r++)
            {
                DataRow dr = dtb.NewRow();
                dr["NUMERO"] = flex.Cell(r, 4).Text;
                dr["DESCRIPCION"] = flex.Cell(r, 6).Text;
                dr["MONTO"] = flex.Cell(r, 5).Text;
                dtb.Rows.Add(dr);
            }
            return dtb;
        }

        /// <summary>
        /// Reparte "2 pierna-1 ala" en _ArrayNumero y _ArrayTexto desde los contadores actuales
        /// (copiado de FacturacionMesas).
        /// </summary>
        private Boolean FuncionClave(string Cadena)
        {
            Boolean Puntero = true;
            char Valor;
            if (Cadena != "")
            {
                for (int i = 0; i <= Cadena.Length - 1; i++)
                {
                    Valor = Convert.ToChar(Cadena.Substring(i, 1));
                    if (char.IsDigit(Valor))
                    {
                        _ArrayNumero[_ContadorNumero] = _ArrayNumero[_ContadorNumero] + Valor.ToString();
                    }
                    else
                        if (Valor == '-')
                    {
                        _ContadorNumero = _ContadorNumero + 1;
                    }
                }
                for (int a = 0; a <= Cadena.Length - 1; a++)
                {
                    Valor = Convert.ToChar(Cadena.Substring(a, 1));
                    if (char.IsLetter(Valor) || Valor == ' ')
                    { _ArrayTexto[_ContadorTexto] = _ArrayTexto[_ContadorTexto] + Valor.ToString(); }
                    else if (Valor == '-')
                    {
                        a = a + 1;
                        _ContadorTexto = _ContadorTexto + 1;
                    }
                }
            }
            else
                Puntero = false;

            return Puntero;
        }

        /// <summary>Cuenta las posiciones 1 a 99 ocupadas (copiado de FacturacionMesas).</summary>
        private int CuentaTextos(string[] cadena)
        {
            int Conteo = 0;
            for (int i = 1; i <= 99; i++)
            {
                if (cadena[i] != null)
                    Conteo++;
            }
            return Conteo;
        }

        /// <summary>Suma los números de un texto de agregados ("2 pierna, 1 ala" da 3).</summary>
        private int SumaNumerosdeCadena(string cadena)
        {
            int suma = 0;
            string numero = "";
            foreach (char c in cadena + " ")
            {
                if (char.IsDigit(c))
                    numero += c;
                else if (numero != "")
                {
                    suma += Convert.ToInt32(numero);
                    numero = "";
                }
            }
            return suma;
        }

        /// <summary>Cambia los espacios por "_" (Agregados.ConvierteBarraBaja los devuelve).</summary>
        private string ConvierteEspacios(string cadena)
        {
            return cadena.Replace(" ", "_");
        }

        /// <summary>Botones del menú principal y del submenú (índices 0 a 34, copiado de FacturacionMesas).</summary>
        public void HabilitaBotones()
        {
            for (int i = 0; i <= 34; i++)
            {
                _ArrayBtn[i].Enabled = true;
            }
        }

        public void DeshabilitaBotones()
        {
            for (int i = 0; i <= 34; i++)
            {
                _ArrayBtn[i].Enabled = false;
            }
        }

        /// <summary>Botones de productos del submenú (índices 10 a 34).</summary>
        private void HabilitaBotonesSecundario()
        {
            for (int i = 10; i <= 34; i++) _ArrayBtn[i].Enabled = true;
        }

        private void DeshabilitaBotonesSecundario()
        {
            for (int i = 10; i <= 34; i++) _ArrayBtn[i].Enabled = false;
        }

        /// <summary>Botones de acción de la venta (b1 a b9), que no se usan con un combo abierto.</summary>
        private void HabilitaBotonesFactura()
        {
            foreach (Button b in new[] { b1, b2, b3, b4, b5, b6, b7, b8, b9 }) b.Enabled = true;
            HabilitacionFacturacion();
        }

        /// <summary>Opciones del combo (índices 35 a 44) y del combo especial (índices 45 a 49).</summary>
        private void HabilitaBotonesNivel1()
        {
            for (int i = 35; i <= 44; i++) _ArrayBtn[i].Enabled = true;
        }

        private void HabilitaBotonesNivel3()
        {
            for (int i = 45; i <= 49; i++) _ArrayBtn[i].Enabled = true;
        }

        /// <summary>Opción de un combo: se agrega a la venta bajo el combo abierto.</summary>
        private void Button_ClickKombo(object sender, EventArgs e)
        {
            string strProducto = ArmaTablaconDatos(((Button)sender).Tag.ToString());
            ArmaGrillaVentaComboEspecial(strProducto, lblCodigoPadre.Text, ((Button)sender).Text);
        }

        /// <summary>Sabor de un combo especial: se agrega bajo el combo abierto.</summary>
        private void Button_ClickKomboEspecial(object sender, EventArgs e)
        {
            string strProducto = ArmaTablaconDatos(((Button)sender).Tag.ToString());
            ArmaGrillaVentaComboSabores(strProducto, lblCodigoPadre.Text, ((Button)sender).Text);
        }

        /// <summary>
        /// Cantidad permitida de un combo especial: las filas del producto se dejan fuera y se
        /// cuenta la cantidad propuesta (copiado de CamFacturacionMesas).
        /// </summary>
        bool validarCantidadComboEspecial(string codigoPadre, string codigoPadre2, double cantidadProducto, string codigoProducto)
        {
            bool valido = false;
            double cantidadCombo = 0;
            double cantidadItems = 0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "1")
                {
                    cantidadCombo = Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "2" && grid1.Cell(i, 16).Text == codigoPadre2 && grid1.Cell(i, 1).Text != codigoProducto)
                    cantidadItems += Convert.ToDouble(grid1.Cell(i, 2).Text);
            }
            if (cantidadItems + cantidadProducto <= cantidadCombo)
                valido = true;
            return valido;
        }

        /// <summary>
        /// Quita la fila de agregado que está justo debajo del producto activo, si es suya
        /// (copiado de CamFacturacionMesas).
        /// </summary>
        void eliminarElementoAsociado()
        {
            int fila = grid1.ActiveCell.Row;
            int filas = grid1.Rows;
            if (verificarFilaProductoValido())
            {
                if (fila + 1 < filas)
                {
                    string codigoPadre = grid1.Cell(fila, 1).Text.Trim();
                    if (grid1.Cell(fila + 1, VENTAS_GRID_COL_ID_PADRE).Text.Trim() == codigoPadre && grid1.Cell(fila + 1, VENTAS_GRID_COL_ID_TIPO).Text == "*")
                    {
                        grid1.Locked = false;
                        grid1.Range(fila + 1, 1, fila + 1, 1).DeleteByRow();
                        grid1.Range(fila, 1, fila, 1).SelectCells();
                        grid1.Locked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Una fila de producto simple no tiene padre ni marca de tipo (copiado de
        /// CamFacturacionMesas).
        /// </summary>
        bool verificarFilaProductoValido()
        {
            bool valido = false;
            int fila = grid1.ActiveCell.Row;
            if (grid1.Cell(fila, VENTAS_GRID_COL_ID_PADRE).Text.Trim() == "" && grid1.Cell(fila, VENTAS_GRID_COL_ID_TIPO).Text == "")
                valido = true;
            return valido;
        }
    }
}
