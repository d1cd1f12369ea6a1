/*
 * Keeps the sale lines of a table order in the FlexCell grid grid1, keeps the total and its
 * wording up to date, and turns buttons on or off by whether lines exist. Row 0 is a header and
 * data rows run from 1 to Rows-1. The columns are code 1, quantity 2, description 3, unit price 4,
 * line amount 5, extras 8 and 9, L/P flag 11 and note 12. ArmaGrillaVentaDelivery adds a line or
 * raises its quantity, and FuncionRecalculo and LimpiaGrilla redo the same total refresh after
 * edits and clears. ModuloImpresion prints one kitchen ticket per configured printer, splitting
 * extras through FuncionClave into the shared Numero/Texto arrays, which CuentaTextos then counts.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using CommonClass;
using BusinessLogic;

namespace VelleLio.Alratia
{
    /// <summary>
    /// Ayudas del pedido de mesa del garzón que el resto de CamFacturacionMesas llama y que solo
    /// tenían sus hermanas FacturacionMesas y CamFacturacionExpress: van copiadas de ellas.
    /// </summary>
    public partial class CamFacturacionMesas : Form
    {
        /// <summary>
        /// Every text-to-number conversion in this file goes through this wrapper, so changing it
        /// changes totals, quantities, prices and stock returns together.
        /// </summary>
        private double TipoDouble(string num)
        {
            return Funciones.TipoDouble(num);
        }

        /// <summary>Los agregados solo se eligen cuando hay una línea en la venta.</summary>
        private void ActualizaBotonExtras()
        {
            // Rows includes the header row, so a value above 1 means at least one real sale line.
            ButtonExtras.Enabled = grid1.Rows > 1;
        }

        /// <summary>Suma los valores de la columna en las filas de la grilla (copiado de FacturarMesas).</summary>
        public double SumaColumna(Grid grid, int columna)
        {
            double total = 0;
            // Starts at row 1 to skip the header. With only the header, the loop does not run and
            // the result is 0.
            for (int i = 1; i <= grid.Rows - 1; i++)
            {
                total = total + grid.Cell(i, columna).DoubleValue;
            }
            // The sum is turned into its default string and parsed back through TipoDouble, so
            // callers get whatever TipoDouble makes of that string.
            total = TipoDouble(Convert.ToString(total));
            return total;
        }

        /// <summary>Quita las comas de miles de un monto con formato (copiado de Facturar).</summary>
        private string QuitarComas(string num)
        {
            string rpta = "";
            // Keeps every character except ',' in order. For example, "1,234.50" becomes
            // "1234.50", and an empty string gives an empty string.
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
        /// Guarda las líneas de la venta en curso del cajero (productos acumulados), borrando
        /// antes las que tenía; con la grilla vacía solo borra.
        /// </summary>
        private void InsertaProductosAcumulados()
        {
            // Quantity, price and subtotal are typed as double, so each value is parsed through
            // TipoDouble before the row is added.
            DataTable productos = new DataTable();
            productos.Columns.Add("COD_PRODUCTO");
            productos.Columns.Add("CANTIDAD", typeof(double));
            productos.Columns.Add("DESCRIPCION");
            productos.Columns.Add("PRECIO", typeof(double));
            productos.Columns.Add("SUBTOTAL", typeof(double));
            // Builds one row per grid line, taking the code and description from the cell text as
            // they are.
            for (int i = 1; i <= grid1.Rows - 1; i++)
                productos.Rows.Add(grid1.Cell(i, 1).Text, TipoDouble(grid1.Cell(i, 2).Text), grid1.Cell(i, 3).Text,
                    TipoDouble(grid1.Cell(i, 4).Text), TipoDouble(grid1.Cell(i, 5).Text));
            // Stored lines for this user are cleared first, so the saved set always mirrors the
            // grid. When the grid has no lines, the insert is skipped and nothing remains stored.
            IFacturacion.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);
            if (productos.Rows.Count > 0)
                FacControlador.InsertaProductosAcumulados(Principal.idUsuarioPrincipal, productos);
        }

        /// <summary>
        /// Cantidad de páginas de la barra de un menú: las entradas divididas entre los botones de
        /// cada página, redondeando hacia arriba (26 entradas de 25 en 25 dan 2 páginas).
        /// </summary>
        private int Redondea(int cantidad, int porPagina)
        {
            // Integer ceiling division: (26 + 25 - 1) / 25 = 50 / 25 = 2, while 25 entries give 49
            // / 25 = 1 and 0 entries give 0. A porPagina of 0 throws DivideByZeroException.
            return (cantidad + porPagina - 1) / porPagina;
        }

        /// <summary>
        /// Vuelve a calcular el saldo del vale frente al total y colorea el total en rojo cuando
        /// lo pasa, como al agregar un producto.
        /// </summary>
        private void FuncionRecalculo()
        {
            // The total of column 5 is formatted with group separators and two decimals. For
            // example, 1234.5 shows as "1,234.50" where the culture groups with commas.
            Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
            // Commas are stripped before the amount goes to Numalet.ToCardinal, so the words are
            // built from the plain number.
            Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
            Literal.Text = Literalbs.ToUpper();
            // Red applies only when a voucher value is set (non-zero) and the total exceeds it.
            // For example, ValorVale 50 and a total of 60 give red, while ValorVale 0 always gives
            // WhiteSmoke.
            Color color = TipoDouble(Bs.Text) > Vales.ValorVale && Vales.ValorVale != 0 ? Color.Red : Color.WhiteSmoke;
            Bs.ForeColor = color;
            Literal.ForeColor = color;
            label1.ForeColor = color;
            label2.ForeColor = color;
            // Saldo is rewritten only when a voucher value exists, otherwise it keeps its previous
            // text. For example, 50 - 60 shows "-10.00".
            if (Vales.ValorVale != 0)
                Saldo.Text = (Vales.ValorVale - TipoDouble(Bs.Text)).ToString("##,##0.00");
            // Button states are refreshed after the total so they match the current number of
            // rows.
            HabilitacionFacturacion();
            ActualizaBotonExtras();
        }

        /// <summary>Suma los números de un texto de agregados ("2 pierna, 1 ala" da 3).</summary>
        private int SumaNumerosdeCadena(string cadena)
        {
            int suma = 0;
            string numero = "";
            // The trailing space forces the last run of digits to be added. Consecutive digits
            // form one number ("12 ala" counts 12), and any character that is not a digit ends a
            // run.
            foreach (char c in cadena + " ")
            {
                if (char.IsDigit(c))
                    numero += c;
                else if (numero != "")
                {
                    // A digit run too long for Int32 makes Convert.ToInt32 throw
                    // OverflowException.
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

        /// <summary>
        /// Los botones de nivel (la ruta del menú) por debajo del nivel dado quedan vacíos y todos
        /// vuelven a su color; 0 limpia la ruta entera.
        /// </summary>
        private void limpiarBotonNivel(int nivel)
        {
            // Index i in this array is Nivel(i+1). With nivel 2, Nivel1 and Nivel2 keep their
            // content while Nivel3 to Nivel6 are emptied and disabled. A nivel of 6 or more clears
            // none, but every button still gets its color reset.
            Button[] niveles = { Nivel1, Nivel2, Nivel3, Nivel4, Nivel5, Nivel6 };
            for (int i = 0; i < niveles.Length; i++)
            {
                niveles[i].BackColor = SystemColors.Control;
                if (i >= nivel)
                {
                    niveles[i].Text = "";
                    niveles[i].Image = null;
                    niveles[i].Tag = null;
                    niveles[i].Enabled = false;
                }
            }
        }

        /// <summary>
        /// b1 and bCortesia are enabled together, only while the grid holds at least one line
        /// beyond the header.
        /// </summary>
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
        /// Counts the non-null slots from index 1 to 99, ignoring index 0, so the array needs at
        /// least 100 elements. ModuloImpresion creates its arrays with exactly 100. The print loops
        /// use this count as the last index to visit.
        /// </summary>
        private int CuentaTextos(string[] cadena) 
        {
            int Conteo = 0;
            for (int i = 1; i <= 99; i++)
            {
                if(cadena[i] != null)
                    Conteo++;
            }
            return Conteo;
        }

        /// <summary>
        /// Fills the fields Numero and Texto from a dash-separated extras text, starting at the
        /// current ContadorNumero and ContadorTexto. The caller must set up the arrays and counters
        /// first. It returns false only for an empty string.
        /// </summary>
        private Boolean FuncionClave(string Cadena)
        {
            Boolean Puntero = true;
            char Valor;
            if (Cadena != "")
            {
                // Digits append to Numero at the current slot and each '-' moves to the next slot.
                // For example, starting at 2, "2 PIERNA-1 ALA" gives Numero[2] = "2" and Numero[3]
                // = "1". A null slot concatenates as an empty string.
                for (int i = 0; i <= Cadena.Length - 1; i++)
                {
                    Valor = Convert.ToChar(Cadena.Substring(i, 1));
                    if (char.IsDigit(Valor))
                    {
                        Numero[ContadorNumero] = Numero[ContadorNumero] + Valor.ToString();
                    }
                    else
                        if (Valor == '-')
                    {
                        ContadorNumero = ContadorNumero + 1;                        
                    }
                }
                // Letters and spaces append to Texto, and each '-' moves to the next slot and
                // skips the character right after it. The same example gives Texto[2] = " PIERNA"
                // and Texto[3] = " ALA"; the print loops trim these spaces. Other characters, such
                // as commas, are dropped.
                for (int a = 0; a <= Cadena.Length - 1; a++)
                {
                    Valor = Convert.ToChar(Cadena.Substring(a, 1));
                    if (char.IsLetter(Valor) || Valor == ' ')
                    { Texto[ContadorTexto] = Texto[ContadorTexto] + Valor.ToString(); }
                    else if (Valor == '-')
                    {
                        a = a + 1;                        
                        ContadorTexto = ContadorTexto + 1;
                    }
                }
            }
            else
                Puntero = false;

            return Puntero;
        }

        public void DevuelveProductosnoVendidos()
        {
            // For each line, quantity (column 2) and code (column 1) are sent to Menu3. Stock is
            // incremented only when supplies are found for the product.
            for (int x = 1; x <= grid1.Rows - 1; x++)
            {
                DataTable dt = this.Menu3.ObtieneInsumosNecesariosSinCondicion(this.TipoDouble(this.grid1.Cell(x, 2).Text), this.grid1.Cell(x, 1).Text);
                if (dt.Rows.Count > 0)
                {
                    bool cons = this.Menu3.IncrementainsumosdeStockInsumoSaldoActual(this.TipoDouble(this.grid1.Cell(x, 2).Text), this.grid1.Cell(x, 1).Text);
                    // A false result ends the whole loop, so later lines are left unprocessed.
                    if (!cons) return;
                }
            }
        }

        public void HabilitaBotones()
        {
            // Touches exactly indices 0 to 41 (main menu 0-11, sub-menu 12-41).
            for (int i = 0; i <= 41; i++)
            {
                btn[i].Enabled = true;
            }
        }

        /// <summary>
        /// Mirror of HabilitaBotones over the same 42 entries, so btn must hold at least indices 0
        /// to 41.
        /// </summary>
        public void DeshabilitaBotones()
        {
            for (int i = 0; i <= 41; i++)
            {
                btn[i].Enabled = false;
            }
        }

        public void LimpiaGrilla()
        {
            // Setting Rows to 1 keeps only the header. The buttons are then disabled directly
            // instead of through HabilitacionFacturacion.
            this.grid1.Rows = 1;
            this.ButtonExtras.Enabled = false;
            this.b1.Enabled = false;
            this.bCortesia.Enabled = false;
            // Summing an empty grid gives 0, so the total shows "0.00" and the wording is built
            // from that value. Colors are not reset here.
            this.Bs.Text = this.SumaColumna(this.grid1, 5).ToString("##,##0.00");
            this.Literalbs = this.QuitarComas(this.Bs.Text);
            this.Literalbs = Numalet.ToCardinal(this.Literalbs);
            Literal.Text = this.Literalbs.ToUpper();
        }

        public void DevuelveyLimpiaItemsdeGrilla()
        {
            // Stock must be returned before LimpiaGrilla, because DevuelveProductosnoVendidos
            // reads quantities and codes from the grid rows that the clear removes.
            this.DevuelveProductosnoVendidos();
            this.LimpiaGrilla();
            frmSiNo.Close();
            Bs.ForeColor = Color.Black;
            Literal.ForeColor = Color.Black;
            label1.ForeColor = Color.Black;
            label2.ForeColor = Color.Black;
            // With the grid empty the total is 0, so Saldo shows the full voucher value. For
            // example, ValorVale 50 gives "50.00", and no voucher gives "0.00".
            double sal = Vales.ValorVale - this.TipoDouble(Bs.Text);
            Saldo.Text = sal.ToString("##,##0.00");
            // Runs after the clear, so it only deletes this user's stored lines and inserts
            // nothing.
            this.InsertaProductosAcumulados();
        }

        /// <summary>
        /// Copies columns 4, 6 and 5 of the given grid, as text with no parsing, into NUMERO,
        /// DESCRIPCION and MONTO, one row per data row starting at row 1.
        /// </summary>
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
        /// Arma la grilla en el caso de CAJAS Delivery pero con configuraciones no usuales en caso de 
        /// que se decida tener las fichas con configuración de delivery
        /// </summary>
        /// <param name="CodigoProducto">Código interno del producto</param>
        /// <param name="nombreProducto"> Nombre del articulo del producto</param>
        public void ArmaGrillaVentaDelivery(string CodigoProducto, string nombreProducto)
        {
            #region Valida y concluye si corresponde
            // The delivery path has the same validation gate (only with SFE on) but no voucher company check.
            if (Principal.ActivaSFE && !Principal.FPrincipal.ValidaProductoSin(CodigoProducto))
                return;
            #endregion

            #region Revisión de RECETAS
            // Convert.ToBoolean accepts only "True" or "False" in any letter case and throws
            // FormatException on other text.
            bool swReceta = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
            if (swReceta)
            {
                /*VERIFICACION DE STOCK*/
                DataTable dt = MenuVentas.ObtieneInsumosNecesarios(1, CodigoProducto, CodSuc);
                // Here stock is checked before the product is read. An empty result stops with a
                // message and adds nothing.
                if (dt.Rows.Count == 0) //Retornamos el flujo de la aplicacion a la seleccion de platos.
                {
                    MessageBox.Show("NO EXISTEN INSUMOS SUFICIENTES CONSULTE CON EL RESPONSABLE", "ATENCION!!");
                    return;
                }
            }
            #endregion
            #region Funciona
            // With WL_RECETA off no stock check is made; either way the product is added or
            // incremented directly.
            DataTable temporal = MenuVentas.ConsultaProductos(CodigoProducto);
            // When the product is not found, no line is added and the total is left as it was, but
            // HabilitacionFacturacion at the end still runs.
            if (temporal.Rows.Count > 0)
            {
                // The NIT is written to column 13 on both the new-line and the repeat path.
                string nitEmisor = temporal.Rows[0]["NIT"].ToString();
                string Producto, Producto2;

                #region Nombre del Producto
                // UsarNombreBoton chooses between the caller's button text and column 0 of the
                // product record. Column 10 keeps the same chosen name.
                if (UsarNombreBoton)
                    Producto = nombreProducto;
                else
                    Producto = temporal.Rows[0][0].ToString();
                Producto2 = Producto;
                #endregion
                // The price is stored as the record's text, unformatted, in columns 4 and 5 of a
                // new row.
                string precio = temporal.Rows[0][1].ToString();

                #region LLEVAR
                // ModuloImpresion prints "L" rows under the LOCAL heading and "P" rows under the
                // LLEVAR heading. The same flag also decides the row color below.
                string llevar = "";
                if (LocalLLevar)
                {
                    llevar = "L";
                }
                else
                {
                    llevar = "P";
                }
                #endregion
                string fav = "";
                // The result is treated as 0 for no match and otherwise as the grid row to
                // increment.
                int repetidos = BuscaRepetidos(CodigoProducto, llevar, fav, "");

                #region funciona
                if (repetidos == 0)
                {
                    // The grid grows by one, so the new line's index is Rows - 1. The quantity
                    // starts at "1" and the line amount equals the unit price.
                    grid1.Rows = grid1.Rows + 1;
                    grid1.Cell(grid1.Rows - 1, 10).Text = Producto2;
                    #region MyRegion
                    grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                    grid1.Cell(grid1.Rows - 1, 2).Text = "1";
                    grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
                    grid1.Cell(grid1.Rows - 1, 4).Text = precio;
                    grid1.Cell(grid1.Rows - 1, 5).Text = precio;
                    grid1.Cell(grid1.Rows - 1, 13).Text = nitEmisor;
                    grid1.Cell(grid1.Rows - 1, 14).Text = fav;
                    grid1.Cell(grid1.Rows - 1, 15).Text = "";
                    grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;
                    #endregion
                    // Selecting columns 1 to 2 of the new line makes it the current selection
                    // after the add.
                    grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

                    grid1.Row(grid1.Rows - 1).AutoFit();

                    ActualizaBotonExtras();
                    #region MyRegion
                    #region llevar true
                    if (LocalLLevar)
                    {
                        grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                        grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                    }
                    #endregion
                    #region llevar false
                    else
                    {
                        grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                        grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                        grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                        grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                        grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;

                        grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                    }
                    #endregion
                    #endregion
                }
                else
                {
                    // Adds 1 to the existing quantity and recomputes the line amount from the
                    // current price. For example, quantity 2 at price 15 becomes "3.00" and
                    // "45.00".
                    double d1 = TipoDouble(grid1.Cell(repetidos, 2).Text) + 1;
                    grid1.Cell(repetidos, 2).Text = d1.ToString("##,##0.00");

                    double final = TipoDouble(precio) * d1;
                    grid1.Cell(repetidos, 5).Text = final.ToString("##,##0.00");

                    grid1.Cell(repetidos, 13).Text = nitEmisor;
                    // The description is overwritten with the name chosen in this call. Column 4
                    // is left as it was.
                    grid1.Cell(repetidos, 3).Text = Producto;

                    grid1.Range(repetidos, 1, repetidos, 2).SelectCells();
                    ActualizaBotonExtras();
                    #region MyRegion
                    grid1.Cell(repetidos, 3).WrapText = true;
                    grid1.Row(repetidos).AutoFit();

                    // The flag and color are rewritten from the current LocalLLevar value.
                    if (LocalLLevar)
                    {
                        grid1.Cell(repetidos, 1).ForeColor = Color.DodgerBlue;
                        grid1.Cell(repetidos, 2).ForeColor = Color.DodgerBlue;
                        grid1.Cell(repetidos, 3).ForeColor = Color.DodgerBlue;
                        grid1.Cell(repetidos, 4).ForeColor = Color.DodgerBlue;
                        grid1.Cell(repetidos, 5).ForeColor = Color.DodgerBlue;
                        grid1.Cell(repetidos, 11).Text = "L";
                    }
                    #endregion
                    else
                    {
                        grid1.Cell(repetidos, 1).ForeColor = Color.Red;
                        grid1.Cell(repetidos, 2).ForeColor = Color.Red;
                        grid1.Cell(repetidos, 3).ForeColor = Color.Red;
                        grid1.Cell(repetidos, 4).ForeColor = Color.Red;
                        grid1.Cell(repetidos, 5).ForeColor = Color.Red;

                        grid1.Cell(repetidos, 11).Text = "P";
                    }


                }
                #endregion
                #region Total
                // This is the same total refresh as FuncionRecalculo, but Saldo is not
                // recalculated on this path.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
                #endregion
                #region Control de Color
                #region Venta vales por importe
                // The non-short-circuit & evaluates both sides, with the same rule as
                // FuncionRecalculo: red only when a non-zero voucher value is exceeded.
                if ((TipoDouble(Bs.Text) > Vales.ValorVale) & (Vales.ValorVale != 0))
                {
                    Bs.ForeColor = Color.Red;
                    Literal.ForeColor = Color.Red;
                    label1.ForeColor = Color.Red;
                    label2.ForeColor = Color.Red;
                }
                #endregion
                #region Venta normal
                else
                {
                    Bs.ForeColor = Color.WhiteSmoke;
                    Literal.ForeColor = Color.WhiteSmoke;
                    label1.ForeColor = Color.WhiteSmoke;
                    label2.ForeColor = Color.WhiteSmoke;
                }
                #endregion
                #endregion
            }
            HabilitacionFacturacion();
            #endregion


        }

        /// <summary>
        /// Builds one ticket per printer configured for the user's point of sale. Each ticket lists
        /// the grid lines and extras that the printer accepts, with all local lines before all
        /// take-away lines.
        /// </summary>
        private void ModuloImpresion(FlexCell.Grid gridflex, string NoPedido, string Cajero, string PuntoVenta, bool EsVale, string NombreClienteVale, bool EsCxC, string NombreClienteCxC)
        {
            string PuertoImpresoraPredeterminada;
            string NombreImpresoraPredeterminada;
            int cont;
            string CodigoPuntodeVenta;
            string TextoProducto;
            string Texto1 = "";
            int ContadorLoop = 2;
            bool Vacio_validar;
            // Falls back to point of sale "01" when the user has none.
            DataTable TablaPuntoVent = FacControlador.ObtieneCodPuntodeVenta(Principal.idUsuarioPrincipal);
            if (TablaPuntoVent.Rows.Count > 0)
                CodigoPuntodeVenta = TablaPuntoVent.Rows[0][0].ToString();
            else
                CodigoPuntodeVenta = "01";

            bool ComandaLocal = true;
            bool ComandaLlevar = true;
            DataTable dt = FacControlador.ObtieneImpresorasaUtilizar(CodigoPuntodeVenta);
            cont = dt.Rows.Count;

            // Each printer row supplies its port or alias (column 0), a numeric id (column 1) used
            // to filter products, and a name (column 2) printed as a heading.
            for (int iContador = 1; iContador <= cont; iContador++)
            {
                ContadorLoop = 2;
                Vacio_validar = false;

                PuertoImpresoraPredeterminada = dt.Rows[iContador - 1][0].ToString();
                NombreImpresoraPredeterminada = dt.Rows[iContador - 1][2].ToString();

                PuertoImpresoraPredeterminada = CommonClass.Funciones.RutaImpresoraporAlias(PuertoImpresoraPredeterminada);
                CommonClass.Funciones.CreaTicket dk = new CommonClass.Funciones.CreaTicket(false, PuertoImpresoraPredeterminada);
                dk.TextoCentro(Principal.nombreEmpresa);
                dk.TextoCentro("Nro. Pedido: " + NoPedido);
                dk.TextoIzquierda("Cajero: " + Cajero);
                dk.TextoIzquierda("Fecha: " + ConfigControlador.ObtieneFechaHoraServidor().ToString());
                dk.TextoIzquierda("Punto de Venta: " + PuntoVenta);
                dk.TextoCentro(NombreImpresoraPredeterminada);

                if (EsVale)
                    dk.TextoCentro("VALE");

                if (EsCxC)
                    dk.TextoCentro("CUENTAS POR COBRAR");

                dk.AgregaSaltoLinea();

                // The heading flags are reset per printer, so each ticket prints LOCAL and LLEVAR
                // once, just before the first row of that kind.
                ComandaLocal = true;
                ComandaLlevar = true;

                for (int i2 = 1; i2 <= (gridflex.Rows - 1); i2++)
                {
                    if (gridflex.Cell(i2, 11).Text.Trim() == "L")
                    {
                        if (ComandaLocal)
                        {
                            dk.TextoCentro("-------LOCAL-------");
                            ComandaLocal = false;
                        }
                        // The arrays are rebuilt for each line so extras from the previous line do
                        // not carry over. Slot 1 holds the quantity and the code, and both
                        // counters then point at slot 2.
                        Numero = new string[100];
                        Texto = new string[100];
                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(i2, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(i2, 1).Text;
                        if (gridflex.Cell(i2, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(i2, 8).Text);
                            // After column 8, both counters step forward so column 9 starts in a
                            // new slot. For example, after "A-B" fills slots 2 and 3, column 9
                            // starts at slot 4.
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(i2, 9).Text != "")
                            FuncionClave(gridflex.Cell(i2, 9).Text);

                        // Each slot is trimmed, then replaced by a matching presa code and then by
                        // a sabor code. When both lookups match, the sabor code wins.
                        for (int i = 1; i <= CuentaTextos(Texto); i++)
                        {
                            Texto[i] = Texto[i].Trim();

                            DataTable dtPresa = FacControlador.ObtieneCodigoPresas(Texto[i]);
                            DataTable dtSabor = FacControlador.ObtieneCodigoSabores(Texto[i]);
                            if (dtPresa.Rows.Count > 0)
                                Texto[i] = dtPresa.Rows[0][0].ToString();
                            if (dtSabor.Rows.Count > 0)
                                Texto[i] = dtSabor.Rows[0][0].ToString();
                        }

                        for (int i2a = 1; i2a <= CuentaTextos(Texto); i2a++)
                        {
                            // Only slots this printer accepts produce output, and any accepted
                            // slot marks the ticket for printing.
                            DataTable dt1 = FacControlador.ObtieneProductoValido(int.Parse(dt.Rows[iContador - 1][1].ToString()), Texto[i2a]);

                            if (dt1.Rows.Count > 0)
                            {
                                Vacio_validar = true;
                                TextoProducto = dt1.Rows[0][0].ToString();
                                // When column 3 of the result is "1", the item prints immediately
                                // on its own line, prefixed by its number when one was parsed.
                                if (dt1.Rows[0][3].ToString() == "1")
                                {
                                    if (Numero[i2a] == null)
                                        dk.ImpresionInicio(TextoProducto);
                                    else
                                        dk.ImpresionInicio(Numero[i2a] + " " + TextoProducto);
                                }
                                else
                                {
                                    // Items sharing the same column-3 group value are joined into
                                    // one indented line with two-space gaps. ContadorLoop starts
                                    // at 2, so a first item of group 2 joins directly. For
                                    // example, groups 2, 2, 3 print "A  B" when C arrives, and C
                                    // then waits for the next flush.
                                    if (ContadorLoop == int.Parse(dt1.Rows[0][3].ToString()))
                                    {
                                        if (Numero[i2a] == null)
                                            Texto1 = Texto1 + TextoProducto + "  ";
                                        else
                                            Texto1 = Texto1 + Numero[i2a] + " " + TextoProducto + "  ";
                                    }
                                    else
                                    {
                                        if (Texto1 != "")
                                            dk.ImpresionInicio("  " + Texto1);
                                        Texto1 = "";
                                        if (Numero[i2a] == null)
                                            Texto1 = Texto1 + TextoProducto + "  ";
                                        else
                                            Texto1 = Texto1 + Numero[i2a] + " " + TextoProducto + "  ";
                                        ContadorLoop = int.Parse(dt1.Rows[0][3].ToString());
                                    }

                                    // On the last counted slot, the pending group line is flushed
                                    // and ContadorLoop is reset to 2.
                                    if (CuentaTextos(Texto) == i2a)
                                    {
                                        if (Texto1 != "")
                                            dk.ImpresionInicio("  " + Texto1);
                                        Texto1 = "";
                                        ContadorLoop = 2;
                                    }
                                }
                            }
                        }
                        // Flushes any group left pending when the last slot was not accepted, so
                        // nothing carries into the next line.
                        if (Texto1 != "")
                            dk.ImpresionInicio("  " + Texto1);
                        Texto1 = "";
                        ContadorLoop = 2;
                        // The column 12 note of the line is printed as it stands.
                        if (gridflex.Cell(i2, 12).Text != "")
                            dk.ImpresionInicio(gridflex.Cell(i2, 12).Text);
                    }
                }

                // This second pass repeats the same per-line logic for "P" rows, so the LLEVAR
                // block always follows the LOCAL block on the ticket.
                for (int i2 = 1; i2 <= (gridflex.Rows - 1); i2++)
                {
                    if (gridflex.Cell(i2, 11).Text.Trim() == "P")
                    {
                        if (ComandaLlevar)
                        {
                            dk.TextoCentro("-------LLEVAR-------");
                            ComandaLlevar = false;
                        }
                        Numero = new string[100];
                        Texto = new string[100];
                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(i2, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(i2, 1).Text;
                        if (gridflex.Cell(i2, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(i2, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(i2, 9).Text != "")
                            FuncionClave(gridflex.Cell(i2, 9).Text);


                        for (int i = 1; i <= CuentaTextos(Texto); i++)
                        {
                            Texto[i] = Texto[i].Trim();

                            DataTable dtPresa = FacControlador.ObtieneCodigoPresas(Texto[i]);
                            DataTable dtSabor = FacControlador.ObtieneCodigoSabores(Texto[i]);
                            if (dtPresa.Rows.Count > 0)
                                Texto[i] = dtPresa.Rows[0][0].ToString();
                            if (dtSabor.Rows.Count > 0)
                                Texto[i] = dtSabor.Rows[0][0].ToString();
                        }

                        for (int i2a = 1; i2a <= CuentaTextos(Texto); i2a++)
                        {
                            DataTable dt1 = FacControlador.ObtieneProductoValido(int.Parse(dt.Rows[iContador - 1][1].ToString()), Texto[i2a]);

                            if (dt1.Rows.Count > 0)
                            {
                                Vacio_validar = true;
                                TextoProducto = dt1.Rows[0][0].ToString();

                                if (dt1.Rows[0][3].ToString() == "1")
                                {
                                    if (Numero[i2a] == null)
                                        dk.ImpresionInicio(TextoProducto);
                                    else
                                        dk.ImpresionInicio(Numero[i2a] + " " + TextoProducto);
                                }
                                else
                                {
                                    if (ContadorLoop == int.Parse(dt1.Rows[0][3].ToString()))
                                    {
                                        if (Numero[i2a] == null)
                                            Texto1 = Texto1 + TextoProducto + "  ";
                                        else
                                            Texto1 = Texto1 + Numero[i2a] + " " + TextoProducto + "  ";
                                    }
                                    else
                                    {
                                        if (Texto1 != "")
                                            dk.ImpresionInicio("  " + Texto1);
                                        Texto1 = "";
                                        if (Numero[i2a] == null)
                                            Texto1 = Texto1 + TextoProducto + "  ";
                                        else
                                            Texto1 = Texto1 + Numero[i2a] + " " + TextoProducto + "  ";
                                        ContadorLoop = int.Parse(dt1.Rows[0][3].ToString());
                                    }

                                    if (CuentaTextos(Texto) == i2a)
                                    {
                                        if (Texto1 != "")
                                            dk.ImpresionInicio("  " + Texto1);
                                        Texto1 = "";
                                        ContadorLoop = 2;
                                    }
                                }
                            }
                        }
                        if (Texto1 != "")
                            dk.ImpresionInicio("  " + Texto1);
                        Texto1 = "";
                        ContadorLoop = 2;
                        if (gridflex.Cell(i2, 12).Text != "")
                            dk.ImpresionInicio(gridflex.Cell(i2, 12).Text);
                    }
                }

                // ImprimirTodo and CortaTicket are called only when at least one item was accepted
                // for this printer. The client block is added for vale or CxC sales, and both
                // blocks appear if both flags are set.
                if (Vacio_validar)
                {
                    dk.LineasGuion();
                    if (EsVale)
                    {
                        dk.TextoCentro("DATOS CLIENTE");
                        dk.TextoCentro("Nombre: " + NombreClienteVale);
                        dk.LineasGuion();
                    }

                    if (EsCxC)
                    {
                        dk.TextoCentro("DATOS CLIENTE");
                        dk.TextoCentro("Nombre: " + NombreClienteCxC);
                        dk.LineasGuion();
                    }

                    dk.ImprimirTodo();
                    dk.CortaTicket();
                }
            }
        }
    }
}
