/*
 * Holds the order-grid helpers and ticket printing for the table billing form. Grid rows start at
 * 1: column 1 is the product, column 2 the quantity, columns 8 and 9 hold compound parts, column
 * 11 marks a row as L or P, column 12 holds extra text and column 13 a branch value. FuncionClave
 * splits compound parts into the shared Numero and Texto arrays, starting at the slots held in
 * ContadorNumero and ContadorTexto. CuentaTextos then bounds the loops in ModuloImpresion,
 * ModuloImpresionComanda0 and EstadisticaPresas that read those arrays, and each of those methods
 * refills them for every grid row. When clearing an order, DevuelveProductosnoVendidos must read
 * the rows before LimpiaGrilla removes them.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.PointOfService;
using FlexCell;
using BusinessLogic;
using CommonClass;


namespace VelleLio
{
    public partial class FacturacionMesas : Form
    {
        /// <summary>
        /// Copies every item row into a new three-column table, skipping row 0, which these loops
        /// treat as the header. NUMERO takes column 4, DESCRIPCION column 6 and MONTO column 5, so
        /// the table's column order does not follow the grid's. Columns are added without a type
        /// and hold the cell text as shown. A grid with only the header row yields an empty table.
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
        /// Empties the order. Setting Rows to 1 keeps only the header row, and the extras, billing
        /// and courtesy buttons are disabled; HabilitacionFacturacion is the method here that turns
        /// b1 and bCortesia back on. The total is recomputed over column 5 of the emptied grid and
        /// formatted with "##,##0.00", so 1234.5 shows as "1,234.50" under a comma-grouping
        /// culture. Any return of stock must run before this call, because it reads the rows
        /// removed here.
        /// </summary>
        public void LimpiaGrilla()
        {
            this.grid1.Rows = 1;
            this.ButtonExtras.Enabled = false;
            this.b1.Enabled = false;
            this.bCortesia.Enabled = false;
            this.Bs.Text = this.SumaColumna(this.grid1, 5).ToString("##,##0.00");
            // Literalbs is written twice: first with the text QuitarComas returns for the
            // formatted total, then with what Numalet.ToCardinal makes of it. The upper-cased
            // result goes to Literal.
            this.Literalbs = this.QuitarComas(this.Bs.Text);
            this.Literalbs = Numalet.ToCardinal(this.Literalbs);
            Literal.Text = this.Literalbs.ToUpper();
        }

        /// <summary>
        /// For each item row, the quantity from column 2 (converted by TipoDouble) and the item
        /// text from column 1 go to ObtieneInsumosNecesariosSinCondicion. Only when that returns
        /// rows is IncrementainsumosdeStockInsumoSaldoActual called with the same pair. The grid is
        /// read but not changed, so both clearing methods run this before LimpiaGrilla.
        /// </summary>
        public void DevuelveProductosnoVendidos()
        {
            for (int x = 1; x <= grid1.Rows - 1; x++)
            {
                DataTable dt = this.Menu3.ObtieneInsumosNecesariosSinCondicion(this.TipoDouble(this.grid1.Cell(x, 2).Text), this.grid1.Cell(x, 1).Text);
                if (dt.Rows.Count > 0)
                {
                    bool cons = this.Menu3.IncrementainsumosdeStockInsumoSaldoActual(this.TipoDouble(this.grid1.Cell(x, 2).Text), this.grid1.Cell(x, 1).Text);
                    // A false result ends the whole method at once. Rows before it have already
                    // been returned to stock, rows after it are not attempted, and the caller gets
                    // no signal.
                    if (!cons) return;
                }
            }
        }

        /// <summary>
        /// Returns unsold items and then clears the grid, in that order. It then resets the total
        /// labels to black, shows the voucher balance and calls InsertaProductosAcumulados. Unlike
        /// DevuelveyLimpiaItemsdeGrilla, it does not touch frmSiNo.
        /// </summary>
        public void DevuelveyLimpiaItemsdeGrillaDelivery()
        {
            this.DevuelveProductosnoVendidos();
            this.LimpiaGrilla();
            Bs.ForeColor = Color.Black;
            Literal.ForeColor = Color.Black;
            label1.ForeColor = Color.Black;
            label2.ForeColor = Color.Black;
            // Bs holds the total that LimpiaGrilla has just recomputed, so this line must follow
            // that call. For example, ValorVale 50 and Bs "20.00" give 30, shown as "30.00".
            double sal = Vales.ValorVale - this.TipoDouble(Bs.Text);
            Saldo.Text = sal.ToString("##,##0.00");
            this.InsertaProductosAcumulados();
        }

        /// <summary>
        /// Runs the same sequence as the delivery variant, with frmSiNo closed between clearing the
        /// grid and resetting the labels. frmSiNo must exist when this runs, because Close is
        /// called on it without any check.
        /// </summary>
        public void DevuelveyLimpiaItemsdeGrilla()
        {
            this.DevuelveProductosnoVendidos();
            this.LimpiaGrilla();
            frmSiNo.Close();
            Bs.ForeColor = Color.Black;
            Literal.ForeColor = Color.Black;
            label1.ForeColor = Color.Black;
            label2.ForeColor = Color.Black;
            // Same derivation as the delivery variant: ValorVale 100 with Bs "35.50" shows "64.50"
            // in Saldo.
            double sal = Vales.ValorVale - this.TipoDouble(Bs.Text);
            Saldo.Text = sal.ToString("##,##0.00");
            this.InsertaProductosAcumulados();
        }

        /// <summary>
        /// Rows counts the header, so billing and courtesy are enabled only when at least one item
        /// row exists; a Rows value of 1 means an empty order.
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
        /// Hands the order grid to frmPostPago and shows that form through EjecutarForm under this
        /// form's MDI parent. It then reloads the form's waiting slots from
        /// PostPagoC.Obtienetiempos. Each result row is one slot: column 0 is its number, column 1
        /// its flag, columns 2 to 4 its alarm, delivery and pre-delivery times, and column 5
        /// whether its button is enabled.
        /// </summary>
        private void cargandoPostPago()
        {
            frmPostPago.Grilla = grid1;
            frmPostPago.Grilla.Rows = grid1.Rows;
            frmPostPago.Grilla.Cols = grid1.Cols;
            CommonClass.Funciones.EjecutarForm(this.MdiParent, frmPostPago, false);
            int numero;
            DataTable tb = PostPagoC.Obtienetiempos();
            // The list is cleared before it is refilled, so entries from an earlier load do not
            // remain next to the new ones.
            frmPostPago.listBox1.Items.Clear();
            for (int i = 0; i <= tb.Rows.Count - 1; i++)
            {
                // The slot number indexes flag and the three time arrays directly, but btn at
                // numero - 1. Those arrays are therefore used one-based and btn zero-based, so
                // slot 1 maps to btn[0]. Column 0 must hold integer text, or Int32.Parse throws
                // partway through the load.
                numero = Int32.Parse(tb.Rows[i][0].ToString());
                // The comparison is against the exact text "True", which is how a Boolean value
                // prints. Any other text, including "true" or an empty value, leaves the flag
                // false.
                if (tb.Rows[i][1].ToString() == "True")
                    frmPostPago.flag[numero] = true;
                else frmPostPago.flag[numero] = false;
                frmPostPago.Hora_Alarma[numero] = tb.Rows[i][2].ToString();
                frmPostPago.Hora_Entrega[numero] = tb.Rows[i][3].ToString();
                frmPostPago.Hora_Antes_Entrega[numero] = tb.Rows[i][4].ToString();
                if (tb.Rows[i][5].ToString() == "True")
                    frmPostPago.btn[numero - 1].Enabled = true;
                else frmPostPago.btn[numero - 1].Enabled = false;
                // Each entry shows the slot number and its delivery time; slot 3 appears as
                // "Espera 3 → " followed by Hora_Entrega[3].
                frmPostPago.listBox1.Items.Add("Espera " + tb.Rows[i][0].ToString() + " → " + frmPostPago.Hora_Entrega[numero]);
            }
        }        

        /// <summary>
        /// Enables btn[0] through btn[29], thirty buttons in all, so btn must hold at least thirty
        /// entries.
        /// </summary>
        public void HabilitaBotones()
        {
            for (int i = 0; i <= 29; i++)
            {
                btn[i].Enabled = true;
            }
        }

        /// <summary>
        /// Mirrors HabilitaBotones over the same thirty buttons, disabling each one.
        /// </summary>
        public void DeshabilitaBotones()
        {
            for (int i = 0; i <= 29; i++)
            {
                btn[i].Enabled = false;
            }
        }

        /// <summary>
        /// Splits a compound description into quantities and names, writing into Numero and Texto
        /// from the slots the counters already point to. Each '-' starts a new slot; the first pass
        /// keeps only digits and the second only letters and spaces. It returns false and changes
        /// nothing for an empty string, otherwise true. For example, "2 PIERNA-1 ALA" starting at
        /// slot 2 gives Numero[2]="2", Numero[3]="1", Texto[2]=" PIERNA" and Texto[3]=" ALA", and
        /// both counters end at 3.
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
                        // An empty slot holds null, and concatenating null with a string yields
                        // just the string, so the first digit needs no setup. All digits of one
                        // segment join, so "1 2" gives "12".
                        Numero[ContadorNumero] = Numero[ContadorNumero] + Valor.ToString();
                    }
                    else
                        if (Valor == '-')
                    {
                        // This pass drops every other character, such as letters, spaces and '.'.
                        // A segment with no digits therefore leaves its Numero slot null, which
                        // the printing loops treat as having no quantity.
                        ContadorNumero = ContadorNumero + 1;                        
                    }
                }
                for (int a = 0; a <= Cadena.Length - 1; a++)
                {
                    Valor = Convert.ToChar(Cadena.Substring(a, 1));
                    if (char.IsLetter(Valor) || Valor == ' ')
                    { Texto[ContadorTexto] = Texto[ContadorTexto] + Valor.ToString(); }
                    else if (Valor == '-')
                    {
                        // One character after each '-' is always skipped in this pass, whether it
                        // is a digit or a letter. With "A-B", Texto gets "A" and "B" is never
                        // added. Digits never reach Texto, so names keep the leading space seen in
                        // " PIERNA", which callers trim.
                        a = a + 1;                        
                        ContadorTexto = ContadorTexto + 1;
                    }
                }
            }
            else
                Puntero = false;

            return Puntero;
        }

        /// <summary>
        /// Counts non-null entries in cadena[1] through cadena[99], ignoring slot 0, so the array
        /// needs at least 100 entries. It counts filled slots wherever they sit, while callers loop
        /// from 1 up to this count. The count only covers the filled range when the slots are
        /// contiguous from 1; slots 1 to 3 filled give 3.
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
        /// Prints one ticket per printer set up for the cashier's point of sale. Each ticket lists
        /// the parts of every L row and then every P row, but only the parts that
        /// ObtieneProductoValido accepts for that printer. A ticket is sent only when at least one
        /// part matched. The shared Numero, Texto and counter fields are refilled for every grid
        /// row, so this must not run interleaved with another method that fills them.
        /// </summary>
        private void ModuloImpresion(Grid gridflex, string NoPedido, string Cajero, string PuntoVenta, bool EsVale, string NombreClienteVale, bool EsCxC, string NombreClienteCxC)
        {
            string NombredelaImpresora, rutaImpresora, GlosaMult;
            int NroFilImpresoras;
            string Licuados = "";
            // Orden holds the group number of the line being collected in Licuados. Starting at 2
            // means the first part of group 2 joins an empty line without a flush.
            int Orden = 2;
            bool bandera;

            // The point of sale comes from the cashier's record; when none is found, the code uses
            // "02".
            DataTable dtPuntoVenta = FacControlador.ObtieneCodPuntodeVenta(ControlMesas.usuarioCajero);
            string PuntoVentaUsar;
            if (dtPuntoVenta.Rows.Count > 0)
                PuntoVentaUsar = dtPuntoVenta.Rows[0][0].ToString();
            else
                PuntoVentaUsar = "02";

            Boolean Local = true;
            Boolean Llevar = true;

            // Each printer row gives the alias in column 0, the key passed to
            // ObtieneProductoValido in column 1 and the ticket heading in column 2. An empty
            // result prints nothing at all.
            DataTable dt = FacControlador.ObtieneImpresorasaUtilizar(PuntoVentaUsar);
            NroFilImpresoras = dt.Rows.Count;
            for (int i = 1; i <= NroFilImpresoras; i++)
            {
                // Orden and bandera are reset for each printer, so one printer's grouping or match
                // never carries into the next ticket.
                Orden = 2;
                bandera = false;
                
                NombredelaImpresora = dt.Rows[i - 1][0].ToString();
                GlosaMult = dt.Rows[i - 1][2].ToString();
                // The alias is turned into a path by RutaImpresoraporAlias, and the ticket is
                // created with false as its first argument, unlike the screen mode in
                // ModuloImpresionComanda.
                rutaImpresora = CommonClass.Funciones.RutaImpresoraporAlias(NombredelaImpresora);
                CommonClass.Funciones.CreaTicket Ticket = new CommonClass.Funciones.CreaTicket(false, rutaImpresora);
                Ticket.TextoCentro(Principal.nombreEmpresa);
                Ticket.TextoCentro("Nro. Pedido: " + NoPedido);
                Ticket.TextoIzquierda("Cajero: " + Cajero);
                Ticket.TextoIzquierda("Fecha: " + BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor().ToString());
                Ticket.TextoIzquierda("Punto de Venta: " + PuntoVenta);
                Ticket.TextoCentro(GlosaMult);
                if (EsVale)
                    Ticket.TextoCentro("VALE");
                if (EsCxC)
                    Ticket.TextoCentro("CUENTAS POR COBRAR");
                Ticket.AgregaSaltoLinea();
                // The section flags are reset for each printer, so every ticket prints its own
                // LOCAL and LLEVAR heading once, before its first row of that kind.
                Local = true;
                Llevar = true;

                for (int x = 1; x <= gridflex.Rows - 1; x++)
                {
                    // Column 11 decides the section. Rows with any value other than L or P appear
                    // on no ticket, except for their column 12 text.
                    if (gridflex.Cell(x, 11).Text.Trim() == "L")
                    {
                        if (Local)
                        {
                            Ticket.TextoCentro("-------LOCAL-------");
                            Local = false;
                        }
                       
                        // Fresh arrays are made for each row. Slot 1 of each holds the row's own
                        // quantity (column 2) and product (column 1), and the post-increments
                        // leave both counters at slot 2.
                        Numero = new string[100];
                        Texto = new string[100];
                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(x, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(x, 1).Text;
                        // After column 8 is parsed, both counters move past its last slot, so
                        // column 9's parts start in the next free slot. For example, column 8 "2
                        // PIERNA-1 ALA" fills slots 2 and 3 and column 9 starts at slot 4; with
                        // column 8 empty, column 9 starts at slot 2.
                        if (gridflex.Cell(x, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(x, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(x, 9).Text != "")
                            FuncionClave(gridflex.Cell(x, 9).Text);

                        //reemplazar por codigo si existe 
                        for (int p = 1; p <= CuentaTextos(Texto); p++)
                        {
                            // Each part is trimmed and looked up first as a presa, then as a
                            // sabor. A sabor match is written last, so it wins when both return a
                            // code, and a part matching neither keeps its trimmed text.
                            Texto[p] = Texto[p].Trim();
                            DataTable dtPresas = FacControlador.ObtieneCodigoPresas(Texto[p]);
                            DataTable dtSabores = FacControlador.ObtieneCodigoSabores(Texto[p]);
                            if (dtPresas.Rows.Count > 0)
                                Texto[p] = dtPresas.Rows[0][0].ToString();
                            if (dtSabores.Rows.Count > 0)
                                Texto[p] = dtSabores.Rows[0][0].ToString();
                        }
                        //fin

                        for (int z = 1; z <= CuentaTextos(Texto); z++)
                        {
                            // Checks the part against this printer's key. A returned row means the
                            // part belongs on this ticket, with column 0 as the text to print and
                            // column 3 as its group.
                            DataTable dt1 = FacControlador.ObtieneProductoValido(Int32.Parse(dt.Rows[i - 1][1].ToString()), Texto[z]);
                            if (dt1.Rows.Count > 0)
                            {
                                bandera = true;
                                // NombredelaImpresora is reused here for the part's printed text,
                                // no longer the printer alias.
                                NombredelaImpresora = dt1.Rows[0][0].ToString();
                                // Parts of group "1" each go straight onto their own line,
                                // prefixed by their quantity when the part had digits.
                                if (dt1.Rows[0][3].ToString() == "1")
                                {
                                    if (Numero[z] == null)
                                        Ticket.ImpresionInicio(NombredelaImpresora);
                                    else
                                        Ticket.ImpresionInicio(Numero[z] + " " + NombredelaImpresora);
                                }
                                else
                                {
                                    // Parts of any other group are collected on one line. A part
                                    // of the same group as the current line is appended, followed
                                    // by two spaces.
                                    if (Orden == Int32.Parse(dt1.Rows[0][3].ToString()))
                                    {
                                        if (Numero[z] == null)
                                            Licuados = Licuados + NombredelaImpresora + "  ";
                                        else Licuados = Licuados + Numero[z] + " " + NombredelaImpresora + "  ";
                                    }
                                    else
                                    {
                                        // A change of group first prints the collected line, then
                                        // starts a new one with this part. Take "1 FRESA" and "1
                                        // MORA" of group 3 followed by "1 COCO" of group 4: FRESA
                                        // starts the empty line and MORA is appended. COCO then
                                        // prints "  1 FRESA  1 MORA  " and starts its own line.
                                        if (Licuados != "")
                                            Ticket.ImpresionInicio("  " + Licuados);
                                        Licuados = "";
                                        if (Numero[z] == null)
                                            Licuados = Licuados + NombredelaImpresora + "  ";
                                        else Licuados = Licuados + Numero[z] + " " + NombredelaImpresora + "  ";
                                        Orden = Int32.Parse(dt1.Rows[0][3].ToString());
                                    }
                                    // When this is the row's last part, the collected line is
                                    // printed at once and the group goes back to 2.
                                    if (CuentaTextos(Texto) == z)
                                    {
                                        if (Licuados != "")
                                            Ticket.ImpresionInicio("  " + Licuados);
                                        Licuados = "";
                                        Orden = 2;
                                    }
                                }
                            }
                        }
                        // This flush covers rows whose last part was group 1 or had no match for
                        // this printer. Resetting here also keeps groups from spanning grid rows.
                        if (Licuados != "")
                            Ticket.ImpresionInicio("  " + Licuados);
                        Licuados = "";
                        Orden = 2;
                    }
                }

                // P rows repeat the same parsing, lookup and grouping under the LLEVAR heading
                // after all L rows, so a ticket lists every LOCAL part before any LLEVAR part.
                for (int x = 1; x <= gridflex.Rows - 1; x++)
                {
                    if (gridflex.Cell(x, 11).Text.Trim() == "P")
                    {
                        if (Llevar)
                        {
                            Ticket.TextoCentro("-------LLEVAR-------");
                            Llevar = false;
                        }
                        Numero = new string[100];
                        Texto = new string[100];
                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(x, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(x, 1).Text;
                        if (gridflex.Cell(x, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(x, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(x, 9).Text != "")
                            FuncionClave(gridflex.Cell(x, 9).Text);

                        //reemplazar por codigo si existe 
                        for (int p = 1; p <= CuentaTextos(Texto); p++)
                        {
                            Texto[p] = Texto[p].Trim();
                            DataTable dtPresas = FacControlador.ObtieneCodigoPresas(Texto[p]);
                            DataTable dtSabores = FacControlador.ObtieneCodigoSabores(Texto[p]);
                            if (dtPresas.Rows.Count > 0)
                                Texto[p] = dtPresas.Rows[0][0].ToString();
                            if (dtSabores.Rows.Count > 0)
                                Texto[p] = dtSabores.Rows[0][0].ToString();
                        }
                        //fin

                        for (int z = 1; z <= CuentaTextos(Texto); z++)
                        {
                            DataTable dt1 = FacControlador.ObtieneProductoValido(Int32.Parse(dt.Rows[i - 1][1].ToString()), Texto[z]);
                            if (dt1.Rows.Count > 0)
                            {
                                bandera = true;
                                NombredelaImpresora = dt1.Rows[0][0].ToString();
                                if (dt1.Rows[0][3].ToString() == "1")
                                {
                                    if (Numero[z] == null)
                                        Ticket.ImpresionInicio(NombredelaImpresora);
                                    else
                                        Ticket.ImpresionInicio(Numero[z] + " " + NombredelaImpresora);
                                }
                                else
                                {
                                    if (Orden == Int32.Parse(dt1.Rows[0][3].ToString()))
                                    {
                                        if (Numero[z] == null)
                                            Licuados = Licuados + NombredelaImpresora + "  ";
                                        else Licuados = Licuados + Numero[z] + " " + NombredelaImpresora + "  ";
                                    }
                                    else
                                    {
                                        if (Licuados != "")
                                            Ticket.ImpresionInicio("  " + Licuados);
                                        Licuados = "";
                                        if (Numero[z] == null)
                                            Licuados = Licuados + NombredelaImpresora + "  ";
                                        else Licuados = Licuados + Numero[z] + " " + NombredelaImpresora + "  ";
                                        Orden = Int32.Parse(dt1.Rows[0][3].ToString());
                                    }
                                    if (CuentaTextos(Texto) == z)
                                    {
                                        if (Licuados != "")
                                            Ticket.ImpresionInicio("  " + Licuados);
                                        Licuados = "";
                                        Orden = 2;
                                    }
                                }
                            }
                        }
                        if (Licuados != "")
                            Ticket.ImpresionInicio("  " + Licuados);
                        Licuados = "";
                        Orden = 2;
                    }
                }
                // If not a single part matched, the ticket is never printed or cut, so a printer
                // with nothing from this order gets no paper.
                if (bandera)
                {
                    // Column 12 of every row with text there is printed on each ticket except the
                    // one headed "REFRESCOS", even for rows with no part on this printer.
                    if (GlosaMult != "REFRESCOS")
                    {
                        for (int x = 1; x <= gridflex.Rows - 1; x++)
                        {
                            if (gridflex.Cell(x, 12).Text != "")
                                Ticket.ImpresionInicio(gridflex.Cell(x, 12).Text);
                        }                       
                    }
                    Ticket.LineasGuion();
                    // When both EsVale and EsCxC are true, both client blocks print, each with its
                    // own name.
                    if (EsVale)
                    {
                        Ticket.TextoCentro("DATOS CLIENTE");
                        Ticket.TextoCentro("Nombre: " + NombreClienteVale);
                        Ticket.LineasGuion();
                    }
                    if (EsCxC)
                    {
                        Ticket.TextoCentro("DATOS CLIENTE");
                        Ticket.TextoCentro("Nombre: " + NombreClienteCxC);
                        Ticket.LineasGuion();
                    }                    
                    Ticket.ImprimirTodo();
                    Ticket.CortaTicket();
                }
            }
        }

        /// <summary>
        /// Builds the same per-printer ticket as ModuloImpresion, adding the table number and a
        /// comanda line to the header and leaving out the point-of-sale line. Parts are filtered
        /// per printer in the same way. However, bandera is forced true before the footer, so every
        /// printer set up for the point of sale gets a ticket, even one with no matching part.
        /// </summary>
        private void ModuloImpresionComanda0(Grid gridflex, string mesa, string NoPedido, string Cajero, bool EsVale, string NombreClienteVale, bool EsCxC, string NombreClienteCxC)
        {
            string NombredelaImpresora, rutaImpresora, GlosaMult;
            int NroFilImpresoras;
            string Licuados = "";
            int Orden = 2;
            bool bandera;

            DataTable dtPuntoVenta = FacControlador.ObtieneCodPuntodeVenta(ControlMesas.usuarioCajero);
            string PuntoVentaUsar;
            if (dtPuntoVenta.Rows.Count > 0)
                PuntoVentaUsar = dtPuntoVenta.Rows[0][0].ToString();
            else
                PuntoVentaUsar = "02";

            Boolean Local = true;
            Boolean Llevar = true;

            DataTable dt = FacControlador.ObtieneImpresorasaUtilizar(PuntoVentaUsar);
            NroFilImpresoras = dt.Rows.Count;
            for (int i = 1; i <= NroFilImpresoras; i++)
            {
                Orden = 2;
                bandera = false;
                
                NombredelaImpresora = dt.Rows[i - 1][0].ToString();
                GlosaMult = dt.Rows[i - 1][2].ToString();
                rutaImpresora = CommonClass.Funciones.RutaImpresoraporAlias(NombredelaImpresora);
                CommonClass.Funciones.CreaTicket Ticket = new CommonClass.Funciones.CreaTicket(false, rutaImpresora);
                Ticket.TextoCentro(Principal.nombreEmpresa);
                Ticket.TextoCentro("Nro. Mesa: " + mesa);
                Ticket.TextoCentro("Nro. Pedido: " + NoPedido);
                // The comanda line prints the same NoPedido value as the order line above it.
                Ticket.TextoCentro("Nro. Comanda: " + NoPedido);
                Ticket.TextoIzquierda("Cajero: " + Cajero);
                Ticket.TextoIzquierda("Fecha: " + BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor().ToString());
                Ticket.TextoCentro(GlosaMult);
                if (EsVale)
                    Ticket.TextoCentro("VALE");
                if (EsCxC)
                    Ticket.TextoCentro("CUENTAS POR COBRAR");
                Ticket.AgregaSaltoLinea();
                Local = true;
                Llevar = true;

                for (int x = 1; x <= gridflex.Rows - 1; x++)
                {
                    if (gridflex.Cell(x, 11).Text.Trim() == "L")
                    {
                        if (Local)
                        {
                            Ticket.TextoCentro("-------LOCAL-------");
                            Local = false;
                        }
                       
                        // The per-row parsing, code replacement and grouping below match
                        // ModuloImpresion step for step. A change to one of these copies has to be
                        // repeated in the others to keep the tickets alike.
                        Numero = new string[100];
                        Texto = new string[100];
                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(x, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(x, 1).Text;
                        if (gridflex.Cell(x, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(x, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(x, 9).Text != "")
                            FuncionClave(gridflex.Cell(x, 9).Text);

                        //reemplazar por codigo si existe 
                        for (int p = 1; p <= CuentaTextos(Texto); p++)
                        {
                            Texto[p] = Texto[p].Trim();
                            DataTable dtPresas = FacControlador.ObtieneCodigoPresas(Texto[p]);
                            DataTable dtSabores = FacControlador.ObtieneCodigoSabores(Texto[p]);
                            if (dtPresas.Rows.Count > 0)
                                Texto[p] = dtPresas.Rows[0][0].ToString();
                            if (dtSabores.Rows.Count > 0)
                                Texto[p] = dtSabores.Rows[0][0].ToString();
                        }
                        //fin

                        for (int z = 1; z <= CuentaTextos(Texto); z++)
                        {
                            DataTable dt1 = FacControlador.ObtieneProductoValido(Int32.Parse(dt.Rows[i - 1][1].ToString()), Texto[z]);
                            if (dt1.Rows.Count > 0)
                            {
                                bandera = true;
                                NombredelaImpresora = dt1.Rows[0][0].ToString();
                                if (dt1.Rows[0][3].ToString() == "1")
                                {
                                    if (Numero[z] == null)
                                        Ticket.ImpresionInicio(NombredelaImpresora);
                                    else
                                        Ticket.ImpresionInicio(Numero[z] + " " + NombredelaImpresora);
                                }
                                else
                                {
                                    if (Orden == Int32.Parse(dt1.Rows[0][3].ToString()))
                                    {
                                        if (Numero[z] == null)
                                            Licuados = Licuados + NombredelaImpresora + "  ";
                                        else Licuados = Licuados + Numero[z] + " " + NombredelaImpresora + "  ";
                                    }
                                    else
                                    {
                                        if (Licuados != "")
                                            Ticket.ImpresionInicio("  " + Licuados);
                                        Licuados = "";
                                        if (Numero[z] == null)
                                            Licuados = Licuados + NombredelaImpresora + "  ";
                                        else Licuados = Licuados + Numero[z] + " " + NombredelaImpresora + "  ";
                                        Orden = Int32.Parse(dt1.Rows[0][3].ToString());
                                    }
                                    if (CuentaTextos(Texto) == z)
                                    {
                                        if (Licuados != "")
                                            Ticket.ImpresionInicio("  " + Licuados);
                                        Licuados = "";
                                        Orden = 2;
                                    }
                                }
                            }
                        }
                        if (Licuados != "")
                            Ticket.ImpresionInicio("  " + Licuados);
                        Licuados = "";
                        Orden = 2;
                    }
                }

                for (int x = 1; x <= gridflex.Rows - 1; x++)
                {
                    if (gridflex.Cell(x, 11).Text.Trim() == "P")
                    {
                        if (Llevar)
                        {
                            Ticket.TextoCentro("-------LLEVAR-------");
                            Llevar = false;
                        }
                        Numero = new string[100];
                        Texto = new string[100];
                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(x, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(x, 1).Text;
                        if (gridflex.Cell(x, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(x, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(x, 9).Text != "")
                            FuncionClave(gridflex.Cell(x, 9).Text);

                        //reemplazar por codigo si existe 
                        for (int p = 1; p <= CuentaTextos(Texto); p++)
                        {
                            Texto[p] = Texto[p].Trim();
                            DataTable dtPresas = FacControlador.ObtieneCodigoPresas(Texto[p]);
                            DataTable dtSabores = FacControlador.ObtieneCodigoSabores(Texto[p]);
                            if (dtPresas.Rows.Count > 0)
                                Texto[p] = dtPresas.Rows[0][0].ToString();
                            if (dtSabores.Rows.Count > 0)
                                Texto[p] = dtSabores.Rows[0][0].ToString();
                        }
                        //fin

                        for (int z = 1; z <= CuentaTextos(Texto); z++)
                        {
                            DataTable dt1 = FacControlador.ObtieneProductoValido(Int32.Parse(dt.Rows[i - 1][1].ToString()), Texto[z]);
                            if (dt1.Rows.Count > 0)
                            {
                                bandera = true;
                                NombredelaImpresora = dt1.Rows[0][0].ToString();
                                if (dt1.Rows[0][3].ToString() == "1")
                                {
                                    if (Numero[z] == null)
                                        Ticket.ImpresionInicio(NombredelaImpresora);
                                    else
                                        Ticket.ImpresionInicio(Numero[z] + " " + NombredelaImpresora);
                                }
                                else
                                {
                                    if (Orden == Int32.Parse(dt1.Rows[0][3].ToString()))
                                    {
                                        if (Numero[z] == null)
                                            Licuados = Licuados + NombredelaImpresora + "  ";
                                        else Licuados = Licuados + Numero[z] + " " + NombredelaImpresora + "  ";
                                    }
                                    else
                                    {
                                        if (Licuados != "")
                                            Ticket.ImpresionInicio("  " + Licuados);
                                        Licuados = "";
                                        if (Numero[z] == null)
                                            Licuados = Licuados + NombredelaImpresora + "  ";
                                        else Licuados = Licuados + Numero[z] + " " + NombredelaImpresora + "  ";
                                        Orden = Int32.Parse(dt1.Rows[0][3].ToString());
                                    }
                                    if (CuentaTextos(Texto) == z)
                                    {
                                        if (Licuados != "")
                                            Ticket.ImpresionInicio("  " + Licuados);
                                        Licuados = "";
                                        Orden = 2;
                                    }
                                }
                            }
                        }
                        if (Licuados != "")
                            Ticket.ImpresionInicio("  " + Licuados);
                        Licuados = "";
                        Orden = 2;
                    }
                }
                // This overwrites whatever the loops set, so the block below always runs. The
                // per-part matches only decide which lines appear, not whether the ticket prints.
                bandera = true;
                if (bandera)
                {
                    if (GlosaMult != "REFRESCOS")
                    {
                        for (int x = 1; x <= gridflex.Rows - 1; x++)
                        {
                            if (gridflex.Cell(x, 12).Text != "")
                                Ticket.ImpresionInicio(gridflex.Cell(x, 12).Text);
                        }                       
                    }
                    Ticket.LineasGuion();
                    if (EsVale)
                    {
                        Ticket.TextoCentro("DATOS CLIENTE");
                        Ticket.TextoCentro("Nombre: " + NombreClienteVale);
                        Ticket.LineasGuion();
                    }
                    if (EsCxC)
                    {
                        Ticket.TextoCentro("DATOS CLIENTE");
                        Ticket.TextoCentro("Nombre: " + NombreClienteCxC);
                        Ticket.LineasGuion();
                    }                    
                    Ticket.ImprimirTodo();
                    Ticket.CortaTicket();
                }
            }
        }

        /// <summary>
        /// Prints a simpler ticket, and only when the WL_COMANDA setting is true. Every L row and
        /// then every P row prints as its column 2 and column 3 text, with no per-printer filtering
        /// of parts. With WL_IMP_COMANDAP true, a single ticket is built with CreaTicket's first
        /// argument true and no path or heading. Otherwise one identical ticket goes to each
        /// printer of the point of sale.
        /// </summary>
        private void ModuloImpresionComanda(Grid gridflex, string mesa, string NoPedido, string Cajero, bool EsVale, string NombreClienteVale,bool EsCxC, string NombreClienteCxC)
        {
            string MostrarGlosaMult = CommonClass.Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig).ToString().Trim();
            // Both settings go through Convert.ToBoolean, so they must hold text it accepts, such
            // as "True" or "False"; anything else throws before any ticket is built.
            bool ImprimirComanda =Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_COMANDA", Principal.ListaConfig));
            if (ImprimirComanda)
            {
                string NombredelaImpresora, rutaImpresora, GlosaMult;
                int NroFilImpresoras;
                string Licuados = "";
                int Orden = 2;
                bool bandera;

                DataTable dtPuntoVenta = FacControlador.ObtieneCodPuntodeVenta(ControlMesas.usuarioCajero);
                string PuntoVentaUsar;
                if (dtPuntoVenta.Rows.Count > 0)
                    PuntoVentaUsar = dtPuntoVenta.Rows[0][0].ToString();
                else
                    PuntoVentaUsar = "02";

                Boolean Local = true;
                Boolean Llevar = true;

                DateTime FechaTiempo = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();

                bool ImpComandaPantallas = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_IMP_COMANDAP", Principal.ListaConfig));
                DataTable dt = new DataTable();
                // In screen mode the loop runs once and dt stays empty, which is why printer rows
                // are read only in the other branch.
                if (ImpComandaPantallas)
                    NroFilImpresoras = 1;
                else
                {
                    dt = FacControlador.ObtieneImpresorasaUtilizar(PuntoVentaUsar);
                    NroFilImpresoras = dt.Rows.Count;
                }

                for (int i = 1; i <= NroFilImpresoras; i++)
                {
                    Orden = 2;
                    bandera = false;

                    CommonClass.Funciones.CreaTicket Ticket;
                    if (!ImpComandaPantallas)
                    {
                        NombredelaImpresora = dt.Rows[i - 1][0].ToString();
                        GlosaMult = dt.Rows[i - 1][2].ToString();
                        rutaImpresora = CommonClass.Funciones.RutaImpresoraporAlias(NombredelaImpresora);
                        Ticket = new CommonClass.Funciones.CreaTicket(false, rutaImpresora);
                    }
                    else
                    {
                        rutaImpresora = "";
                        GlosaMult = "";
                        // Screen mode passes true and an empty path, so no alias lookup is made
                        // and the heading line below prints empty.
                        Ticket = new CommonClass.Funciones.CreaTicket(true, rutaImpresora);
                    }

                    Ticket.TextoCentro(Principal.nombreEmpresa);
                    Ticket.TextoCentro("Nro. Mesa: " + mesa);
                    Ticket.TextoCentro("Nro. Pedido: " + NoPedido);
                    Ticket.TextoCentro("Nro. Comanda: " + NoPedido);
                    Ticket.TextoIzquierda("Cajero: " + Cajero);
                    Ticket.TextoIzquierda("Fecha: " + BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor().ToString());
                    // A dash line separates the header from the heading, unlike the other two
                    // printing methods.
                    Ticket.LineasGuion();
                    Ticket.TextoCentro(GlosaMult);
                    if (EsVale)
                        Ticket.TextoCentro("VALE");
                    if (EsCxC)
                        Ticket.TextoCentro("CUENTAS POR COBRAR");
                    Ticket.AgregaSaltoLinea();
                    Local = true;
                    Llevar = true;

                    for (int x = 1; x <= gridflex.Rows - 1; x++)
                    {
                        if (gridflex.Cell(x, 11).Text.Trim() == "L")
                        {
                            if (Local)
                            {
                                Ticket.TextoCentro("-------LOCAL-------");
                                Local = false;
                            }
                            
                            // Each row prints as column 2, a space and column 3, so quantity "2"
                            // with "POLLO" prints "2 POLLO". Any L or P row sets bandera, so only
                            // an order with neither kind of row gets no ticket.
                            Ticket.ImpresionInicio(gridflex.Cell(x, 2).Text + " " + gridflex.Cell(x, 3).Text);
                            bandera = true;
                        }
                    }

                    for (int x = 1; x <= gridflex.Rows - 1; x++)
                    {
                        if (gridflex.Cell(x, 11).Text.Trim() == "P")
                        {
                            if (Llevar)
                            {
                                Ticket.TextoCentro("-------LLEVAR-------");
                                Llevar = false;
                            }
                            
                            // P rows follow all L rows under the LLEVAR heading, in the same
                            // format.
                            Ticket.ImpresionInicio(gridflex.Cell(x, 2).Text + " " + gridflex.Cell(x, 3).Text);
                            bandera = true;
                        }
                    }

                    if (bandera)
                    {
                        // The client blocks follow the dash line; when both flags are true, both
                        // blocks print, each with its own name.
                        Ticket.LineasGuion();
                        if (EsVale)
                        {
                            Ticket.TextoCentro("DATOS CLIENTE");
                            Ticket.TextoCentro("Nombre: " + NombreClienteVale);
                            Ticket.LineasGuion();
                        }
                        if (EsCxC)
                        {
                            Ticket.TextoCentro("DATOS CLIENTE");
                            Ticket.TextoCentro("Nombre: " + NombreClienteCxC);
                            Ticket.LineasGuion();
                        }

                        Ticket.ImprimirTodo();
                        Ticket.CortaTicket();
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds ESTADISTICA_PRESAS_SABORES rows. Numero and Texto are parsed per grid row, and
        /// the table below gets each row's entries before the next row is parsed.
        /// </summary>
        private DataTable EstadisticaPresas(Grid gridflex, string NumAutorizacion, int Factura)
        {
            // Rows come from the typed table that tran returns, so the column names below must
            // match its schema.
            DataTable dt = tran.ESTADISTICA_PRESAS_SABORESDataTable();
            DataRow dr;            
            for (int x = 1; x <= gridflex.Rows - 1; x++)
            {
                Numero = new string[100];
                Texto = new string[100];
                // The slot layout is the same as in the printing methods: slot 1 holds the row's
                // quantity and product, and compound parts start at slot 2.
                ContadorNumero = 1;
                ContadorTexto = 1;
                Numero[ContadorNumero++] = gridflex.Cell(x, 2).Text;
                Texto[ContadorTexto++] = gridflex.Cell(x, 1).Text;
                if (gridflex.Cell(x, 8).Text != "")
                {
                    FuncionClave(gridflex.Cell(x, 8).Text);
                    ContadorNumero++;
                    ContadorTexto++;
                }
                if (gridflex.Cell(x, 9).Text != "")
                    FuncionClave(gridflex.Cell(x, 9).Text);

                //reemplazar por codigo si existe 
                for (int y = 1; y <= CuentaTextos(Texto); y++)
                {
                    Texto[y] = Texto[y].Trim();
                    DataTable dtPresas = FacControlador.ObtieneCodigoPresas(Texto[y]);
                    DataTable dtSabores = FacControlador.ObtieneCodigoSabores(Texto[y]);
                    if (dtPresas.Rows.Count > 0)
                        Texto[y] = dtPresas.Rows[0][0].ToString();
                    if (dtSabores.Rows.Count > 0)
                        Texto[y] = dtSabores.Rows[0][0].ToString();
                }                
                //fin

            int i = 2;
            // Only slots from 2 upward become rows, one per part, each repeating the item's
            // quantity and product code from slot 1. A row with nothing in columns 8 or 9 leaves
            // Texto[2] null and adds no rows. The loop stops at the first null, so parts after a
            // gap are not recorded.
            while (Texto[i] != null)
            {

                dr = dt.NewRow();
                dr["NUM_AUTORIZACION"] = NumAutorizacion;
                dr["FACTURA"] = Factura;
                dr["COD_SUCURSAL"] = CodSuc;
                // Numero[1] is column 2's text and must parse as an integer; otherwise Int32.Parse
                // throws and no table is returned.
                dr["CANTIDAD"] = Int32.Parse(Numero[1]);
                dr["COD_PRODUCTO"] = Texto[1];
                // A part with no digits counts as 1. For example, item quantity "2" with parts "2
                // PIERNA-1 ALA" gives two rows: quantity 2 with presa count 2 for the PIERNA code,
                // and quantity 2 with presa count 1 for the ALA code.
                if (Numero[i] != null)
                    dr["CANTIDAD_PRESAS"] = Int32.Parse(Numero[i]);
                else dr["CANTIDAD_PRESAS"] = 1;
                dr["COD_PRESA_SABOR"] = Texto[i];
                dt.Rows.Add(dr);
                i++;
            }
            }
            return dt;
        }


        /// <summary>
        /// Returns true when any item row has text in column 6, and false for an empty grid. The
        /// loop keeps scanning after a match, which does not change the result.
        /// </summary>
        private Boolean HayHamburguesas()
        {
            Boolean Hamburguesas = false;

            for (int x = 1; x <= grid1.Rows - 1; x++)
            {
               if(grid1.Cell(x, 6).Text != "")
                   Hamburguesas = true;
            }
            return Hamburguesas;
        }

        /// <summary>
        /// Returns true when any item row has text in column 9, and false on an empty grid.
        /// </summary>
        private Boolean HaySodas()
        {
            // This local shares its name with the one in HayHamburguesas, but here it tracks
            // column 9.
            Boolean Hamburguesas = false;
            int i = 1;
            while (i <= grid1.Rows - 1)
            {
                if(grid1.Cell(i,9).Text !="")
                    Hamburguesas = true;
                i++;
            }
            return Hamburguesas;
        }

        /// <summary>
        /// Builds the receivable's detail the same way as CrearDetalle. DESCRIPCION comes from
        /// column 3, CANTIDAD from column 2, UNIT from column 4 and IMPORTE from column 5, all kept
        /// as cell text.
        /// </summary>
        private DataTable CrearDetalleCxC(Grid flex)
        {
            DataTable dtb = new DataTable();
            dtb.Columns.Add("DESCRIPCION");
            dtb.Columns.Add("CANTIDAD");
            dtb.Columns.Add("UNIT");
            dtb.Columns.Add("IMPORTE");
            for (int r = 1; r <= flex.Rows - 1; r++)
            {
                DataRow dr = dtb.NewRow();
                dr["DESCRIPCION"] = flex.Cell(r, 3).Text;
                dr["CANTIDAD"] = flex.Cell(r, 2).Text;
                dr["UNIT"] = flex.Cell(r, 4).Text;
                dr["IMPORTE"] = flex.Cell(r, 5).Text;
                dtb.Rows.Add(dr);
            }
            return dtb;
        }

        /// <summary>
        /// Returns 1 when every item row has the same column 13 value as row 1, and 2 as soon as
        /// any row differs, because the loop stops at the first difference; it never counts past 2.
        /// For example, values A, A, B, C give 2. Row 1 is read before the loop, so the grid needs
        /// at least one item row.
        /// </summary>
        private int facturaNumerodeEmpresas()
        {
            int conteo = 1;
            string sucursal = grid1.Cell(1, 13).Text;
            for (int r = 2; r < grid1.Rows; r++)
            {
                if (sucursal != grid1.Cell(r, 13).Text)
                {
                    sucursal = grid1.Cell(r, 13).Text;
                    conteo = conteo + 1;
                    break;
                }
            }
            return conteo;
        }

        /// <summary>
        /// Clears the text on display and swallows any exception, so a missing or failing display
        /// never reaches the caller.
        /// </summary>
        private void FindLimpiarLED()
        {
            try
            {
                display.ClearText();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Calls limpiarBotonNivel with level 1, fills the levels from the clicked button, then
        /// colours that button yellow. The sender must be a Button, or the cast throws
        /// InvalidCastException.
        /// </summary>
        private void Nivel1_Click(object sender, EventArgs e)
        {
            this.limpiarBotonNivel(1);
            this.llenarNiveles(sender, e);
            ((Button)sender).BackColor = Color.Yellow;
        }

        /// <summary>
        /// Same steps as Nivel1_Click, for level 2.
        /// </summary>
        private void Nivel2_Click(object sender, EventArgs e)
        {
            this.limpiarBotonNivel(2);
            this.llenarNiveles(sender, e);
            ((Button)sender).BackColor = Color.Yellow;
        }

        /// <summary>
        /// Same steps as Nivel1_Click, for level 3.
        /// </summary>
        private void Nivel3_Click(object sender, EventArgs e)
        {
            this.limpiarBotonNivel(3);
            this.llenarNiveles(sender, e);
            ((Button)sender).BackColor = Color.Yellow;
        }

        /// <summary>
        /// Same steps as Nivel1_Click, for level 4.
        /// </summary>
        private void Nivel4_Click(object sender, EventArgs e)
        {
            this.limpiarBotonNivel(4);
            this.llenarNiveles(sender, e);
            ((Button)sender).BackColor = Color.Yellow;
        }

        /// <summary>
        /// Same steps as Nivel1_Click, for level 5.
        /// </summary>
        private void Nivel5_Click(object sender, EventArgs e)
        {
            this.limpiarBotonNivel(5);
            this.llenarNiveles(sender, e);
            ((Button)sender).BackColor = Color.Yellow;
        }

        /// <summary>
        /// Unlike levels 1 to 5, level 6 makes no limpiarBotonNivel call; it only fills the levels
        /// and colours the clicked button yellow.
        /// </summary>
        private void Nivel6_Click(object sender, EventArgs e)
        {
            this.llenarNiveles(sender, e);
            ((Button)sender).BackColor = Color.Yellow;
        }
    }
}
