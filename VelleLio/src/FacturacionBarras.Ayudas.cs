/*
 * Runs a barcode sale on the dgwProductos grid. A scanned code is looked up with
 * Menu3.ObtieneCodigoBarra and written into a new row that ArmaGrillaVenta fills, and then rows
 * left at zero quantity are removed. Totals, the amount in words, the voucher balance and the
 * button states are rebuilt from grid columns read by name. For printing and statistics the rows
 * are copied into a FlexCell Grid read by column number, and FuncionClave splits each row's cut
 * and flavour text into the shared Numero and Texto arrays, which callers reset with both counters
 * before every row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using CommonClass;

namespace VelleLio
{
    /// <summary>
    /// Ayudas de la venta por código de barras que el resto de FacturacionBarras llama. Son las
    /// de Facturacion (Facturacion.Ayudas.cs, Facturacion.ImpresionCombos.cs, Facturacion.AceptarFacturacion.cs) con la grilla
    /// dgwProductos y sus columnas por nombre en lugar de grid1.
    /// </summary>
    public partial class FacturacionBarras : Form
    {
        /// <summary>Dosificación de la sucursal; quien abre la pantalla la llena (como en Facturacion).</summary>
        public static DataTable dtDosificaciones = null;

        /// <summary>
        /// El lector de códigos escribe el código en txtBuscaProductos y termina con Enter: el
        /// producto del código entra a la venta en la fila que el lector llena (la anterior a la
        /// fila de ingreso de dgwProductos), o se suma a su línea si ya estaba. Un código que no
        /// es de ningún producto no agrega nada y se avisa.
        /// </summary>
        private void txtBuscaProductos_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only Enter ends a scan; every other key goes into the box as typed.
            if (e.KeyChar != (char)Keys.Enter) return;
            // Marking Enter handled keeps the control from processing it, and the box is cleared
            // before the lookup so the next scan starts empty even when this one fails.
            e.Handled = true;
            string codigoBarra = txtBuscaProductos.Text.Trim();
            txtBuscaProductos.Text = "";
            // Enter on an empty or all-blank box does nothing.
            if (codigoBarra == "") return;

            // CodSuc is passed along with the code; an empty result stops here with a warning and
            // focus back in the box, leaving the grid untouched.
            DataTable dtProducto = Menu3.ObtieneCodigoBarra(codigoBarra, CodSuc);
            if (dtProducto.Rows.Count == 0)
            {
                MessageBox.Show("El código de barras " + codigoBarra + " no pertenece a ningún producto", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtBuscaProductos.Focus();
                return;
            }
            // When more than one row comes back, only the first one's COD_PRODUCTO is used.
            string codigoProducto = dtProducto.Rows[0]["COD_PRODUCTO"].ToString();

            // With the entry row kept last, Rows.Add inserts before it, so the new row sits at
            // Count - 2; e.g. one sale line plus the entry row (Count 2) puts the new row at index
            // 1 and Count becomes 3.
            dgwProductos.Rows.Add();
            dgwProductos.Rows[dgwProductos.Rows.Count - 2].Cells["CodigoBarra"].Value = codigoBarra;
            // The barcode is already in the new row when ArmaGrillaVenta runs.
            ArmaGrillaVenta(codigoProducto, codigoBarra);
            // La fila del lector queda sin cantidad cuando el producto se sumó a otra línea o no entró.
            EliminarfilaCantCero();
            // Buttons are re-evaluated after the cleanup, since removing the scan row can leave
            // only the entry row.
            HabilitacionFacturacion();
            txtBuscaProductos.Focus();
        }

        /// <summary>
        /// Every numeric read of cells and labels goes through Funciones.TipoDouble, so its
        /// handling of blank or non-numeric text decides what such cells count as.
        /// </summary>
        private double TipoDouble(string num)
        {
            return Funciones.TipoDouble(num);
        }

        /// <summary>Suma la columna en las filas de la venta (la última fila es la de ingreso).</summary>
        public double SumaColumna(DataGridView grilla, string columna)
        {
            double total = 0;
            foreach (DataGridViewRow fila in grilla.Rows)
            {
                // The entry row is skipped; each other row's cell text is converted and added,
                // e.g. Debe cells 10.5 and 4 give 14.5.
                if (fila.IsNewRow) continue;
                total = total + TipoDouble(Convert.ToString(fila.Cells[columna].Value));
            }
            // The sum is turned to text and parsed back, so the result gets the same conversion as
            // the cell values.
            total = TipoDouble(Convert.ToString(total));
            return total;
        }

        /// <summary>
        /// Strips the commas that the "##,##0.00" format puts in, so "1,234.50" becomes "1234.50"
        /// before Numalet turns it into words.
        /// </summary>
        private string QuitarComas(string num)
        {
            return num.Replace(",", "");
        }

        /// <summary>Los agregados solo se eligen cuando hay una línea en la venta.</summary>
        private void ActualizaBotonExtras()
        {
            // Rows.Count includes the entry row, so more than 1 means at least one sale line.
            ButtonExtras.Enabled = dgwProductos.Rows.Count > 1;
        }

        /// <summary>Facturar y cortesía solo con líneas en la venta.</summary>
        private void HabilitacionFacturacion()
        {
            // Same test as ActualizaBotonExtras; b1 and bCortesia always switch together.
            if (dgwProductos.Rows.Count > 1)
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

        /// <summary>Rehace el total, el ICE, el literal y el saldo del vale, como al agregar un producto.</summary>
        private void FuncionRecalculo()
        {
            // Debe and Montoice are summed over the sale lines and shown with two decimals; the
            // words are built from the label text, so Bs.Text must be set first.
            Bs.Text = SumaColumna(dgwProductos, "Debe").ToString("##,##0.00");
            Ice.Text = SumaColumna(dgwProductos, "Montoice").ToString("##,##0.00");
            Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
            Literal.Text = Literalbs.ToUpper();
            // A nonzero voucher value below the total turns the total, the words and both labels
            // red; e.g. voucher 50.00 and total 60.00 give red and a balance of -10.00. With no
            // voucher (0) the colour stays WhiteSmoke.
            Color color = TipoDouble(Bs.Text) > ValesQR.ValorValeQR && ValesQR.ValorValeQR != 0 ? Color.Red : Color.WhiteSmoke;
            Bs.ForeColor = color;
            Literal.ForeColor = color;
            label1.ForeColor = color;
            label2.ForeColor = color;
            // Saldo is only rewritten when a voucher is loaded; otherwise it keeps its previous
            // text.
            if (ValesQR.ValorValeQR != 0)
                Saldo.Text = (ValesQR.ValorValeQR - TipoDouble(Bs.Text)).ToString("##,##0.00");
            HabilitacionFacturacion();
            ActualizaBotonExtras();
        }

        /// <summary>
        /// Quita las filas que quedaron sin cantidad: la fila que el lector llenó con un código
        /// cuando el producto se sumó a una línea que ya estaba, o una cantidad puesta en cero.
        /// </summary>
        private void EliminarfilaCantCero()
        {
            // Walking from the last index down means RemoveAt never shifts a row not yet checked;
            // the entry row stays.
            for (int i = dgwProductos.Rows.Count - 1; i >= 0; i--)
            {
                if (dgwProductos.Rows[i].IsNewRow) continue;
                // A row is dropped when its Cant cell reads as 0 through TipoDouble.
                if (TipoDouble(Convert.ToString(dgwProductos.Rows[i].Cells["Cant"].Value)) == 0)
                    dgwProductos.Rows.RemoveAt(i);
            }
        }

        /// <summary>Vacía la venta y rehace el total en letras.</summary>
        public void LimpiaGrilla()
        {
            // Clear leaves only the entry row, so both sums run over no lines; colours and Saldo
            // are not touched here.
            dgwProductos.Rows.Clear();
            ButtonExtras.Enabled = false;
            b1.Enabled = false;
            bCortesia.Enabled = false;
            Bs.Text = SumaColumna(dgwProductos, "Debe").ToString("##,##0.00");
            Ice.Text = SumaColumna(dgwProductos, "Montoice").ToString("##,##0.00");
            Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
            Literal.Text = Literalbs.ToUpper();
        }

        /// <summary>Devuelve al stock los insumos de cada línea no vendida; se detiene en la primera que no se pudo devolver.</summary>
        public void DevuelveProductosnoVendidos()
        {
            foreach (DataGridViewRow fila in dgwProductos.Rows)
            {
                if (fila.IsNewRow) continue;
                // Each line's Cant and Codigo are read, and stock is only given back for products
                // that have ingredients listed for that quantity.
                double cantidad = TipoDouble(Convert.ToString(fila.Cells["Cant"].Value));
                string codigo = Convert.ToString(fila.Cells["Codigo"].Value);
                DataTable dt = Menu3.ObtieneInsumosNecesariosSinCondicion(cantidad, codigo);
                if (dt.Rows.Count > 0)
                {
                    // A false result ends the whole loop, so lines after it get no increment;
                    // being void, the method reports nothing to its caller.
                    if (!Menu3.IncrementainsumosdeStockInsumoSaldoActual(cantidad, codigo)) return;
                }
            }
        }

        /// <summary>Devuelve el stock, vacía la venta y cierra la pregunta.</summary>
        public void DevuelveyLimpiaItemsdeGrilla()
        {
            // Stock must be returned before LimpiaGrilla, because it reads the lines that the
            // clear removes.
            DevuelveProductosnoVendidos();
            LimpiaGrilla();
            // The question form is closed before the colours go back to black.
            frmSiNo.Close();
            Bs.ForeColor = Color.Black;
            Literal.ForeColor = Color.Black;
            label1.ForeColor = Color.Black;
            label2.ForeColor = Color.Black;
            // With the grid empty, Saldo shows the full voucher value, or 0.00 when none is
            // loaded.
            Saldo.Text = (ValesQR.ValorValeQR - TipoDouble(Bs.Text)).ToString("##,##0.00");
        }

        /// <summary>
        /// La venta en una grilla FlexCell con las columnas de grid2 (1 código ... 20 ICE del
        /// producto), como la leen la impresión de la comanda y las estadísticas.
        /// </summary>
        private Grid CargarGrillaFridFlexcell()
        {
            // Order here fixes the FlexCell column numbers, one more than the array index: 1
            // Codigo, 2 Cant, 8 Presa, 9 Soda, 11 Locallevar, 12 Extras, 19 Montoice.
            // ModuloImpresion and EstadisticaPresas read these numbers, so reordering breaks them.
            string[] columnas = { "Codigo", "Cant", "Descripcion", "PrecioUnit", "Debe", "CodReferencia", "CodVales", "Presa", "Soda", "Producto",
                "Locallevar", "Extras", "Nit", "Nrocomboespecial", "Nivelcombo", "Nrocomboespecial2", "Mayorunitario", "Equivalenciadetalle", "Montoice", "Iceproductoequival" };
            Grid grilla = new Grid();
            // Column 0 and row 0 get no data; each sale line becomes a new row from 1 on, so
            // readers loop from 1 to Rows - 1.
            grilla.Cols = columnas.Length + 1;
            grilla.Rows = 1;
            foreach (DataGridViewRow fila in dgwProductos.Rows)
            {
                if (fila.IsNewRow) continue;
                grilla.Rows = grilla.Rows + 1;
                for (int c = 0; c < columnas.Length; c++)
                    grilla.Cell(grilla.Rows - 1, c + 1).Text = fila.Cells[columnas[c]].EditedFormattedValue.ToString();
            }
            return grilla;
        }

        /// <summary>Tabla NUMERO/DESCRIPCION/MONTO de las filas de la grilla de vales.</summary>
        private DataTable CrearDetalle(Grid flex)
        {
            DataTable dtb = new DataTable();
            dtb.Columns.Add("NUMERO");
            dtb.Columns.Add("DESCRIPCION");
            dtb.Columns.Add("MONTO");
            // Data rows start at 1; MONTO comes from column 5 and DESCRIPCION from column 6, all
            // stored as text since the columns are untyped.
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

        /// <summary>Una factura por cada NIT distinto de las líneas; solo 1 o 2 (como en Facturacion).</summary>
        private int facturaNumerodeEmpresas()
        {
            // Starts at one invoice with the first line's Nit as base; with only the entry row the
            // base is empty and the loop does not run.
            int count = 1;
            string facturaBase = dgwProductos.Rows.Count > 1 ? Convert.ToString(dgwProductos.Rows[0].Cells["Nit"].Value) : "";
            for (int i = 1; i < dgwProductos.Rows.Count - 1; i++)
            {
                if (facturaBase != Convert.ToString(dgwProductos.Rows[i].Cells["Nit"].Value))
                {
                    count++;
                    break;
                }
            }
            return count;
        }

        private void FindLimpiarLED()
        {
            // Only clears when a display object exists.
            if (display != null) { display.ClearText(); }
        }

        /// <summary>
        /// With Principal.ActivaSFE on, the answer comes from the main form's ValidaProductoSin for
        /// the same code.
        /// </summary>
        private bool ValidaProductoSin(string pCodigoProducto)
        {
            // Sin SFE todo producto pasa.
            if (Principal.ActivaSFE)
                return Principal.FPrincipal.ValidaProductoSin(pCodigoProducto);
            return true;
        }

        /// <summary>
        /// La cantidad de un sabor del combo especial, sumada a los otros sabores del mismo combo,
        /// no pasa la cantidad del combo (nivel 1); la deja en cantidadItemComboEspecial.
        /// </summary>
        private bool validarCantidadComboEspecial(String codigoPadre, String codigoPadre2, Double cantidadProducto, String codigoProducto)
        {
            double CantidadPrimerNivel = 0;
            double acumuladoSabor = 0;
            // Reset first, so when no level-1 line exists it stays 0 and only a total of 0 passes.
            cantidadItemComboEspecial = 0;
            foreach (DataGridViewRow fila in dgwProductos.Rows)
            {
                if (fila.IsNewRow) continue;
                // Finds the level-1 line of combo codigoPadre; if several match, the last one's
                // Cant is used.
                if (Convert.ToString(fila.Cells["Nrocomboespecial"].Value) == codigoPadre && Convert.ToString(fila.Cells["Nivelcombo"].Value) == comboEspecialnivel1)
                {
                    CantidadPrimerNivel = TipoDouble(Convert.ToString(fila.Cells["Cant"].Value));
                    cantidadItemComboEspecial = CantidadPrimerNivel;
                }
            }
            foreach (DataGridViewRow fila in dgwProductos.Rows)
            {
                if (fila.IsNewRow) continue;
                // Sums the other flavours of the same combo and sub-combo, leaving out the product
                // being checked so its new quantity replaces its current one.
                if (Convert.ToString(fila.Cells["Nrocomboespecial"].Value) == codigoPadre && Convert.ToString(fila.Cells["Nivelcombo"].Value) == comboEspecialnivel2
                    && Convert.ToString(fila.Cells["Nrocomboespecial2"].Value) == codigoPadre2 && Convert.ToString(fila.Cells["Codigo"].Value) != codigoProducto)
                    acumuladoSabor += TipoDouble(Convert.ToString(fila.Cells["Cant"].Value));
            }
            // Example: combo quantity 3 and two other flavours at 1 each; a new quantity 1 gives 3
            // and passes, 2 gives 4 and fails.
            return acumuladoSabor + cantidadProducto <= CantidadPrimerNivel;
        }

        /// <summary>Suma los números de un texto de agregados ("2 pierna, 1 ala" da 3).</summary>
        private int SumaNumerosdeCadena(string cadena)
        {
            int suma = 0;
            string numero = "";
            // The extra space ends the text with a non-digit, so a trailing number is still added;
            // consecutive digits form one number, e.g. "12 ala 3" gives 15. A run past
            // int.MaxValue makes Convert.ToInt32 throw.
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

        /// <summary>Reparte "2 pierna-1 ala" en Numero y Texto desde los contadores actuales.</summary>
        private Boolean FuncionClave(string Cadena)
        {
            // Empty text returns false without touching arrays or counters; otherwise the result
            // is always true.
            if (Cadena == "") return false;
            // First pass: digits go into Numero at the current counter and each '-' moves to the
            // next slot. Callers take slot 1 first, so with counters at 2, "2 pierna-1 ala" gives
            // Numero[2] "2" and Numero[3] "1".
            foreach (char Valor in Cadena)
            {
                if (char.IsDigit(Valor)) Numero[ContadorNumero] = Numero[ContadorNumero] + Valor.ToString();
                else if (Valor == '-') ContadorNumero = ContadorNumero + 1;
            }
            // Second pass: letters and spaces go into Texto, and on '-' the character after it is
            // skipped and the slot advances, so the same text gives Texto[2] " pierna" and
            // Texto[3] " ala", trimmed later by callers. A piece with no digits leaves its Numero
            // slot null, read as no quantity.
            for (int a = 0; a <= Cadena.Length - 1; a++)
            {
                char Valor = Cadena[a];
                if (char.IsLetter(Valor) || Valor == ' ') Texto[ContadorTexto] = Texto[ContadorTexto] + Valor.ToString();
                else if (Valor == '-')
                {
                    a = a + 1;
                    ContadorTexto = ContadorTexto + 1;
                }
            }
            // Both counters stay on the last slot written, which is why callers add one before
            // parsing another column.
            return true;
        }

        /// <summary>Cuenta las posiciones 1 a 99 ocupadas.</summary>
        private int CuentaTextos(string[] cadena)
        {
            // The array needs at least 100 elements, as every caller allocates; slot 0 is ignored.
            // Callers use the count as the highest slot to visit.
            int Conteo = 0;
            for (int i = 1; i <= 99; i++)
                if (cadena[i] != null) Conteo++;
            return Conteo;
        }

        /// <summary>
        /// Prints a ticket for each printer set up for the user's point of sale, listing only the
        /// items that printer accepts.
        /// </summary>
        private void ModuloImpresion(Grid gridflex, string NoPedido, string Cajero, string PuntoVenta, bool EsVale, string NombreClienteVale, bool EsCxC, string NombreClienteCxC)
        {
            #region Variables
            string impresora = "", alias;
            string ObtieneNombreProducto;
            string Texto = "";
            int contadorImpresoras;
            string PuntoVentaServidor;
            bool ImprimioAlgo;
            DataTable DTPuntoVenta;
            Boolean lineaLocal = true;
            Boolean lineaLlevar = true;
            int categoria = 2;
            #endregion
            // A user with no point of sale falls back to "02".
            DTPuntoVenta = FacturarC.ObtieneCodPuntodeVenta(Principal.idUsuarioPrincipal);
            if (DTPuntoVenta.Rows.Count > 0)
                PuntoVentaServidor = DTPuntoVenta.Rows[0][0].ToString();
            else
                PuntoVentaServidor = "02";

            // Each printer row gives its alias (column 0), an area code (column 1, parsed as int
            // for ObtieneProductoValido) and the heading for its ticket (column 2).
            DataTable DT = FacturarC.ObtieneImpresorasaUtilizar(PuntoVentaServidor);
            contadorImpresoras = DT.Rows.Count;
            string tipoImpresion;
            for (int i = 1; i <= contadorImpresoras; i++)
            {
                categoria = 2;
                ImprimioAlgo = false;
                alias = DT.Rows[i - 1][0].ToString();
                tipoImpresion = DT.Rows[i - 1][2].ToString();
                impresora = CommonClass.Funciones.RutaImpresoraporAlias(alias);

                // A new ticket per printer; ImprimirTodo and CortaTicket are only called on it
                // when ImprimioAlgo is set.
                Funciones.CreaTicket t = new Funciones.CreaTicket(false, impresora);

                t.TextoCentro(Principal.nombreEmpresa);
                t.TextoCentro("Nro. Pedido: " + NoPedido);
                t.TextoIzquierda("Cajero: " + Cajero);
                t.TextoIzquierda("Fecha: " + BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor().ToString());
                t.TextoIzquierda("Punto de Venta: " + PuntoVenta);
                t.TextoCentro(tipoImpresion);

                if (EsVale)
                    t.TextoCentro("VALE");
                if (EsCxC)
                {
                    t.TextoCentro("CUENTAS POR COBRAR");
                }
                t.AgregaSaltoLinea();
                // Section headings print once per ticket: local lines first, then take-away lines
                // in the second loop.
                lineaLocal = true;
                lineaLlevar = true;
                for (int j = 1; j <= gridflex.Rows - 1; j++)
                {
                    // Column 11 (Locallevar) "L" marks an eat-in line.
                    if (gridflex.Cell(j, 11).Text.Trim() == "L")
                    {
                        if (lineaLocal)
                        {
                            t.TextoCentro("-------LOCAL-------");
                            lineaLocal = false;
                        }
                        // Arrays and counters are rebuilt for each line: slot 1 gets quantity and
                        // product code, the Presa text (column 8) fills from slot 2, and the
                        // counters are bumped so the Soda text (column 9) starts in a fresh slot.
                        Numero = new string[100];
                        this.Texto = new string[100];
                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(j, 2).Text;
                        this.Texto[ContadorTexto++] = gridflex.Cell(j, 1).Text;
                        if (gridflex.Cell(j, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(j, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(j, 9).Text != "")
                            FuncionClave(gridflex.Cell(j, 9).Text);

                        // Each text slot is swapped for a cut or flavour code when a lookup finds
                        // one; if both match, the flavour code wins because it is assigned second.
                        for (int l = 1; l <= CuentaTextos(this.Texto); l++)
                        {
                            this.Texto[l] = this.Texto[l].Trim();

                            DataTable DTCodigoPresas = FacturarC.ObtieneCodigoPresas(this.Texto[l]);
                            DataTable DTCodigoSabores = FacturarC.ObtieneCodigoSabores(this.Texto[l]);

                            if (DTCodigoPresas.Rows.Count > 0)
                                this.Texto[l] = DTCodigoPresas.Rows[0][0].ToString();
                            if (DTCodigoSabores.Rows.Count > 0)
                                    this.Texto[l] = DTCodigoSabores.Rows[0][0].ToString();
                        }

                        for (int k = 1; k <= CuentaTextos(this.Texto); k++)
                        {
                            // ObtieneProductoValido decides per printer whether an item belongs on
                            // its ticket; items it does not return are left out.
                            DataTable DT2 = FacturarC.ObtieneProductoValido(int.Parse(DT.Rows[i - 1][1].ToString()), this.Texto[k]);
                            if (DT2.Rows.Count > 0)
                            {
                                ImprimioAlgo = true;
                                ObtieneNombreProducto = DT2.Rows[0][0].ToString();
                                
                                // Column 3 of the result is a category: "1" items print at once on
                                // their own line with their quantity; others collect into an
                                // indented line.
                                if (DT2.Rows[0][3].ToString() == "1")
                                {
                                    if (Numero[k] == null)
                                        t.ImpresionInicio(ObtieneNombreProducto);
                                    else
                                        t.ImpresionInicio(Numero[k] + " " + ObtieneNombreProducto);
                                }
                                else
                                {
                                    // Same-category items join the local Texto string, which
                                    // shadows the this.Texto array; categoria starts at 2, so a
                                    // first category-2 item joins directly. A change flushes the
                                    // pending line, e.g. categories 2, 2, 3 print "  1 A  1 B  "
                                    // then "  1 C  ".
                                    if (categoria == int.Parse(DT2.Rows[0][3].ToString()))
                                    {
                                        if (Numero[k] == null)
                                            Texto = Texto + ObtieneNombreProducto + "  ";
                                        else
                                            Texto = Texto + Numero[k] + " " + ObtieneNombreProducto + "  ";
                                    }
                                    else
                                    {
                                        if (Texto != "")
                                            t.ImpresionInicio("  " + Texto);
                                        Texto = "";

                                        if (Numero[k] == null)
                                            Texto = Texto + ObtieneNombreProducto + "  ";
                                        else
                                            Texto = Texto + Numero[k] + " " + ObtieneNombreProducto + "  ";

                                        categoria = int.Parse(DT2.Rows[0][3].ToString());
                                    }

                                    // At the last counted slot the pending line is flushed and
                                    // categoria reset.
                                    if (CuentaTextos(this.Texto) == k)
                                    {
                                        if (Texto != "")
                                            t.ImpresionInicio("  " + Texto);
                                        Texto = "";
                                        categoria = 2;
                                    }
                                }
                            }
                        }
                        // Anything pending is flushed after each line so groups never span sale
                        // lines; the Extras text (column 12) follows as it is.
                        if (Texto != "")
                            t.ImpresionInicio("  " + Texto);
                        Texto = "";
                        categoria = 2;
                        if (gridflex.Cell(j, 12).Text != "")
                            t.ImpresionInicio(gridflex.Cell(j, 12).Text);
                    }
                }

                // Same steps as the local pass, for take-away lines marked "P".
                for (int j = 1; j <= gridflex.Rows - 1; j++)
                {
                    if (gridflex.Cell(j, 11).Text.Trim() == "P")
                    {
                        if (lineaLlevar)
                        {
                            t.TextoCentro("-------LLEVAR-------");
                            lineaLlevar = false;
                        }
                        Numero = new string[100];
                        this.Texto = new string[100];
                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(j, 2).Text;
                        this.Texto[ContadorTexto++] = gridflex.Cell(j, 1).Text;
                        if (gridflex.Cell(j, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(j, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(j, 9).Text != "")
                            FuncionClave(gridflex.Cell(j, 9).Text);

                        for (int l = 1; l <= CuentaTextos(this.Texto); l++)
                        {
                            this.Texto[l] = this.Texto[l].Trim();

                            DataTable DTCodigoPresas = FacturarC.ObtieneCodigoPresas(this.Texto[l]);
                            DataTable DTCodigoSabores = FacturarC.ObtieneCodigoSabores(this.Texto[l]);

                            if (DTCodigoPresas.Rows.Count > 0)
                                this.Texto[l] = DTCodigoPresas.Rows[0][0].ToString();
                            if (DTCodigoSabores.Rows.Count > 0)
                                this.Texto[l] = DTCodigoSabores.Rows[0][0].ToString();
                        }

                        for (int k = 1; k <= CuentaTextos(this.Texto); k++)
                        {
                            DataTable DT2 = FacturarC.ObtieneProductoValido(int.Parse(DT.Rows[i - 1][1].ToString()), this.Texto[k]);
                            if (DT2.Rows.Count > 0)
                            {
                                ImprimioAlgo = true;
                                ObtieneNombreProducto = DT2.Rows[0][0].ToString();
                                
                                if (DT2.Rows[0][3].ToString() == "1")
                                {
                                    if (Numero[k] == null)
                                        t.ImpresionInicio(ObtieneNombreProducto);
                                    else
                                        t.ImpresionInicio(Numero[k] + " " + ObtieneNombreProducto);
                                }
                                else
                                {
                                    if (categoria == int.Parse(DT2.Rows[0][3].ToString()))
                                    {
                                        if (Numero[k] == null)
                                            Texto = Texto + ObtieneNombreProducto + "  ";
                                        else
                                            Texto = Texto + Numero[k] + " " + ObtieneNombreProducto + "  ";
                                    }
                                    else
                                    {
                                        if (Texto != "")
                                            t.ImpresionInicio("  " + Texto);

                                        Texto = "";

                                        if (Numero[k] == null)
                                            Texto = Texto + ObtieneNombreProducto + "  ";
                                        else
                                            Texto = Texto + Numero[k] + " " + ObtieneNombreProducto + "  ";

                                        categoria = int.Parse(DT2.Rows[0][3].ToString());
                                    }
                                    if (CuentaTextos(this.Texto) == k)
                                    {
                                        if (Texto != "")
                                            t.ImpresionInicio("  " + Texto);
                                        Texto = "";
                                        categoria = 2;
                                    }
                                }
                            }
                        }
                        if (Texto != "")
                            t.ImpresionInicio("  " + Texto);
                        Texto = "";
                        categoria = 2;
                        if (gridflex.Cell(j, 12).Text != "")
                            t.ImpresionInicio(gridflex.Cell(j, 12).Text);
                        
                    }
                }

                // A printer that matched no item is not sent its ticket.
                if (ImprimioAlgo)
                {
                    t.LineasGuion();
                    // Voucher and receivable customer blocks both appear when both flags are set.
                    if (EsVale)
                    {
                        t.TextoCentro("DATOS CLIENTE");
                        t.TextoCentro("Nombre: " + NombreClienteVale);
                        t.LineasGuion();
                    }
                    if (EsCxC)
                    {
                        t.TextoCentro("DATOS CLIENTE");
                        t.TextoCentro("Nombre: " + NombreClienteCxC);
                        t.LineasGuion();
                    }
                    t.ImprimirTodo();
                    t.CortaTicket();
                }
            }
        }

        /// <summary>
        /// Builds one statistics row per cut or flavour on every sale line, local or take-away,
        /// with no printer filter.
        /// </summary>
        private DataTable EstadisticaPresas(Grid gridflex, string NumAutorizacion, int Factura)
        {
            DataTable DT = tran.ESTADISTICA_PRESAS_SABORESDataTable();
            for (int j = 1; j <= gridflex.Rows - 1; j++)
            {
                // Parsing per line is the same as in ModuloImpresion.
                Numero = new string[100];
                this.Texto = new string[100];
                ContadorNumero = 1;
                ContadorTexto = 1;
                Numero[ContadorNumero++] = gridflex.Cell(j, 2).Text;
                this.Texto[ContadorTexto++] = gridflex.Cell(j, 1).Text;
                if (gridflex.Cell(j, 8).Text != "")
                {
                    FuncionClave(gridflex.Cell(j, 8).Text);
                    ContadorNumero++;
                    ContadorTexto++;
                }
                if (gridflex.Cell(j, 9).Text != "")
                    FuncionClave(gridflex.Cell(j, 9).Text);

                for (int l = 1; l <= CuentaTextos(this.Texto); l++)
                {
                    this.Texto[l] = this.Texto[l].Trim();

                    DataTable DTCodigoPresas = FacturarC.ObtieneCodigoPresas(this.Texto[l]);
                    DataTable DTCodigoSabores = FacturarC.ObtieneCodigoSabores(this.Texto[l]);

                    if (DTCodigoPresas.Rows.Count > 0)
                        this.Texto[l] = DTCodigoPresas.Rows[0][0].ToString();
                    if (DTCodigoSabores.Rows.Count > 0)
                        this.Texto[l] = DTCodigoSabores.Rows[0][0].ToString();
                }

                // Slots are read from 2 until the first null one, so a line with no cut or flavour
                // text adds nothing.
                int k = 2;
                while (this.Texto[k] != null)
                {
                    DataRow r = DT.NewRow();
                    r["NUM_AUTORIZACION"] = NumAutorizacion;
                    r["FACTURA"] = Factura;
                    r["COD_SUCURSAL"] = CodSuc;
                    // CANTIDAD is the line quantity and CANTIDAD_PRESAS the piece count, 1 when
                    // the piece had no number; int.Parse throws when the text is not a whole
                    // number.
                    r["CANTIDAD"] = int.Parse(Numero[1]);
                    r["COD_PRODUCTO"] = this.Texto[1];
                    if (Numero[k] != null)
                        r["CANTIDAD_PRESAS"] = int.Parse(Numero[k]);
                    else
                        r["CANTIDAD_PRESAS"] = 1;
                    r["COD_PRESA_SABOR"] = this.Texto[k];
                    DT.Rows.Add(r);
                    k++;
                }
            }
            return DT;
        }
    }
}
