/*
 * Builds and prints kitchen tickets and order slips from the order grid, records per-item piece
 * and flavour statistics, and manages the paged combo buttons and the quantity checks for special
 * combos. Both print routines read the same grid columns: column 11 splits rows into the LOCAL
 * ("L") and LLEVAR ("P") sections, and column 2 holds the quantity. The statistics and
 * kitchen-ticket code share the form-level Numero, Texto and counter fields, which are rebuilt for
 * every grid row before FuncionClave and CuentaTextos are used. The combo pages are built in two
 * steps: the ArmaSubMenu methods fill 1-based name, image and child arrays, and the matching
 * Construccion methods copy one page of them onto btn[30..39] or btn[40..44], paged by TrackBar.
 * The validation methods scan grid1 for the level-1 row of a combo and the level-2 rows under it,
 * and compare their summed quantities with the combo's limit.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using Microsoft.PointOfService;

namespace VelleLio
{
    public partial class FacturacionMesasEstandar : Form
    {
        /// <summary>
        /// Produces one kitchen ticket per printer configured for the sales point. For each printer
        /// it lists only the grid items that the product lookup accepts for that printer. Items
        /// marked with priority "1" get their own line. Other items are grouped onto shared
        /// indented lines by priority value. A ticket is printed and cut only if at least one item
        /// matched.
        /// </summary>
        private void ModuloImpresion(FlexCell.Grid gridflex, String NoPedido, String Cajero, String PuntoVenta, bool EsVale, String NombreClienteVale, bool EsCxC, string NombreClienteCxC)
        {
            string Impresora, glosa, CodPDV;
            int Cantidad;
            string Codpresasabor = "";
            int Prioridad = 2;
            
            // The sales point code is fixed here, whereas ModuloImpresionComanda looks it up for
            // the cashier and falls back to this same value.
            CodPDV = "02";

            bool hayqueimprimir;

            bool primera = true;
            bool primera1 = true;
            string ImprimirTexto;
            CommonClass.Funciones.CreaTicket ct;

            // One row per printer. Column 0 is the printer alias, column 1 is an integer passed to
            // ObtieneProductoValido to filter products for that printer, and column 2 is a header
            // text printed on that printer's ticket.
            DataTable table1 = FacControlador.ObtieneImpresorasaUtilizar(CodPDV);
            Cantidad = table1.Rows.Count;
            for (int i = 1; i <= Cantidad; i++)
            {
                // The grouping priority and the print flag are reset for each printer, so a group
                // left open on one ticket cannot spill onto the next.
                Prioridad = 2;
                hayqueimprimir = false;
                Impresora = table1.Rows[i - 1][0].ToString();
                ImprimirTexto = table1.Rows[i - 1][2].ToString();
                // The alias is resolved through RutaImpresoraporAlias before the ticket object is
                // created for it.
                Impresora = CommonClass.Funciones.RutaImpresoraporAlias(Impresora);

                ct = new CommonClass.Funciones.CreaTicket(false, Impresora);
                ct.TextoCentro(Principal.nombreEmpresa);
                ct.TextoCentro("Nro. Pedido: " + NoPedido);
                ct.TextoIzquierda("Cajero: " + Cajero);
                ct.TextoIzquierda("Fecha: " + ConfigControlador.ObtieneFechaHoraServidor());
                ct.TextoIzquierda("Punto de Venta: " + PuntoVenta);
                ct.TextoCentro(ImprimirTexto);

                // The VALE and CUENTAS POR COBRAR marks are independent, so both print if both
                // flags are true.
                if (EsVale)
                    ct.TextoCentro("VALE");


                if (EsCxC)
                    ct.TextoCentro("CUENTAS POR COBRAR");

                ct.AgregaSaltoLinea();

                // These flags make each section header print once per ticket, right before the
                // first row of that section, and never for a section with no rows.
                primera = true;
                primera1 = true;

                
                // Row 0 of the grid is skipped; data rows run from 1 to Rows - 1.
                for (int i1 = 1; i1 <= gridflex.Rows - 1; i1++)
                {
                    if (gridflex.Cell(i1, 11).Text.Trim() == "L")
                    {
                        if (primera)
                        {
                            ct.TextoCentro("-------LOCAL-------");
                            primera = false;
                        }
                        // The shared arrays are rebuilt for every row. Slot 0 is never used: slot
                        // 1 holds the row's quantity (column 2) and code (column 1), and later
                        // slots are filled by FuncionClave from columns 8 and 9.
                        Numero = new string[100];
                        Texto = new string[100];
                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(i1, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(i1, 1).Text;
                        if (gridflex.Cell(i1, 8).Text != "")
                        {
                            // After the column 8 text is handed to FuncionClave, both counters
                            // move one slot further before column 9 is processed.
                            FuncionClave(gridflex.Cell(i1, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(i1, 9).Text != "")
                            FuncionClave(gridflex.Cell(i1, 9).Text);

                        // Each collected text is trimmed and replaced by the first code found in
                        // the pieces table, then by the first code found in the flavours table. If
                        // both lookups return rows, the flavour code wins because it is assigned
                        // last.
                        for (int i2 = 1; i2 <= CuentaTextos(Texto); i2++)
                        {
                            Texto[i2] = Texto[i2].Trim();
                            DataTable tablapresas, tablasabores;
                            tablapresas = FacControlador.ObtieneCodigoPresas(Texto[i2]);
                            tablasabores = FacControlador.ObtieneCodigoSabores(Texto[i2]);
                            if (tablapresas.Rows.Count > 0)Texto[i2] = tablapresas.Rows[0][0].ToString();
                            if (tablasabores.Rows.Count > 0)Texto[i2] = tablasabores.Rows[0][0].ToString();
                        }

                        // Only texts for which ObtieneProductoValido returns a row for this
                        // printer's column 1 value are printed. In the result row, column 0 is the
                        // printed description and column 3 is its priority.
                        for (int i2 = 1; i2 <= CuentaTextos(Texto); i2++)
                        {
                            DataTable t2;
                            t2 = FacControlador.ObtieneProductoValido(int.Parse(table1.Rows[i - 1][1].ToString()), Texto[i2]);

                                if (t2.Rows.Count > 0)
                                {
                                    hayqueimprimir = true;
                                    glosa = t2.Rows[0][0].ToString();
                                    // Priority "1" items print alone, prefixed with their quantity
                                    // when the matching Numero slot is filled.
                                    if (t2.Rows[0][3].ToString() == "1")
                                    {
                                        if (Numero[i2] == null)
                                            ct.ImpresionInicio(glosa);
                                        else
                                            ct.ImpresionInicio(Numero[i2] + " " + glosa);
                                    }
                                    else
                                    {
                                        // Items with the same priority as the current group are
                                        // appended to Codpresasabor, separated by two spaces. For
                                        // example, with priorities 2, 2 and 3, the first two share
                                        // one line, that line is flushed when the 3 appears, and
                                        // the 3 starts a new group.
                                        if (Prioridad == int.Parse(t2.Rows[0][3].ToString()))
                                        {
                                            if (Numero[i2] == null)
                                                Codpresasabor = Codpresasabor + glosa + "  ";
                                            else
                                                Codpresasabor = Codpresasabor + Numero[i2] + " " + glosa + "  ";
                                        }
                                        else
                                        {
                                            if (Codpresasabor != "")
                                                ct.ImpresionInicio("  " + Codpresasabor);
                                            Codpresasabor = "";
                                            if (Numero[i2] == null)
                                                Codpresasabor = Codpresasabor + glosa + "  ";
                                            else
                                                Codpresasabor = Codpresasabor + Numero[i2] + " " + glosa + "  ";
                                            // The group takes the priority of the item that opened
                                            // it, so later items are compared against this value.
                                            Prioridad = int.Parse(t2.Rows[0][3].ToString());
                                        }

                                        // On the last collected text, the open group is flushed
                                        // and the priority goes back to 2, so groups from one
                                        // combo never join the next row.
                                        if (CuentaTextos(Texto) == i2) // ultimo de un combo
                                        {
                                            if (Codpresasabor != "")
                                                ct.ImpresionInicio("  " + Codpresasabor);
                                            Codpresasabor = "";
                                            Prioridad = 2;
                                        }
                                    }
                                }
                        }

                        // This flush catches a group left open when the last text did not match
                        // this printer and so never reached the in-loop flush.
                        if (Codpresasabor != "")
                            ct.ImpresionInicio("  " + Codpresasabor);
                        Codpresasabor = "";
                        Prioridad = 2;
                        // Column 12, when filled, prints as its own line after the row's items.
                        if (gridflex.Cell(i1, 12).Text != "")
                            ct.ImpresionInicio(gridflex.Cell(i1, 12).Text);
                    }
                }

                // The LLEVAR pass repeats the LOCAL logic exactly for rows marked "P", so that
                // section always follows the LOCAL section on the ticket.
                for (int i1 = 1; i1 <= gridflex.Rows - 1; i1++)
                {
                    if (gridflex.Cell(i1, 11).Text.Trim() == "P") 
                    {
                        if (primera1)
                        {
                            ct.TextoCentro("-------LLEVAR-------");
                            primera1 = false;
                        }
                        Numero = new string[100];
                        Texto = new string[100];
                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(i1, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(i1, 1).Text;
                        if (gridflex.Cell(i1, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(i1, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(i1, 9).Text != "")
                            FuncionClave(gridflex.Cell(i1, 9).Text);

                        for (int i2 = 1; i2 <= CuentaTextos(Texto); i2++)
                        {
                            Texto[i2] = Texto[i2].Trim();
                            DataTable tablapresas, tablasabores;
                            tablapresas = FacControlador.ObtieneCodigoPresas(Texto[i2]);
                            tablasabores = FacControlador.ObtieneCodigoSabores(Texto[i2]);
                            if (tablapresas.Rows.Count > 0) Texto[i2] = tablapresas.Rows[0][0].ToString();
                            if (tablasabores.Rows.Count > 0) Texto[i2] = tablasabores.Rows[0][0].ToString();
                        }

                        for (int i2 = 1; i2 <= CuentaTextos(Texto); i2++)
                        {
                            DataTable t2;
                            t2 = FacControlador.ObtieneProductoValido(int.Parse(table1.Rows[i - 1][1].ToString()), Texto[i2]);
                            if (t2.Rows.Count > 0)
                            {
                                hayqueimprimir = true;
                                glosa = t2.Rows[0][0].ToString();
                                if (t2.Rows[0][3].ToString() == "1")
                                {
                                    if (Numero[i2] == null)
                                        ct.ImpresionInicio(glosa);
                                    else
                                        ct.ImpresionInicio(Numero[i2] + " " + glosa);
                                }
                                else
                                {
                                    if (Prioridad == int.Parse(t2.Rows[0][3].ToString()))
                                    {                                        
                                        if (Numero[i2] == null)
                                            Codpresasabor = Codpresasabor + glosa + "  ";
                                        else
                                            Codpresasabor = Codpresasabor + Numero[i2] + " " + glosa + "  ";
                                    }
                                    else
                                    {
                                        if (Codpresasabor != "")
                                            ct.ImpresionInicio("  " + Codpresasabor);
                                        Codpresasabor = "";
                                        if (Numero[i2] == null)
                                            Codpresasabor = Codpresasabor + glosa + "  ";
                                        else
                                            Codpresasabor = Codpresasabor + Numero[i2] + " " + glosa + "  ";
                                        Prioridad = int.Parse(t2.Rows[0][3].ToString());
                                    }

                                    if (CuentaTextos(Texto) == i2) // ultimo de un combo
                                    {
                                        if (Codpresasabor != "")
                                            ct.ImpresionInicio("  " + Codpresasabor);                                        
                                        Codpresasabor = "";
                                        Prioridad = 2;
                                    }
                                }
                            }
                        }
                        if (Codpresasabor != "")
                            ct.ImpresionInicio("  " + Codpresasabor);
                        Codpresasabor = "";
                        Prioridad = 2;
                        if (gridflex.Cell(i1, 12).Text != "")
                            ct.ImpresionInicio(gridflex.Cell(i1, 12).Text);                       
                    }
                }
                // If no item matched this printer, the ticket that was built is never printed or
                // cut, and nothing reaches that printer.
                if (hayqueimprimir)
                {
                    ct.LineasGuion();
                    if (EsVale)
                    {
                        ct.TextoCentro("DATOS CLIENTE");
                        ct.TextoCentro("Nombre: " + NombreClienteVale);
                        ct.LineasGuion();
                    }
                    if (EsCxC)
                    {
                        ct.TextoCentro("DATOS CLIENTE");
                        ct.TextoCentro("Nombre: " + NombreClienteCxC);
                        ct.LineasGuion();
                    }
                    // The buffered lines are sent with ImprimirTodo before the paper is cut.
                    ct.ImprimirTodo();
                    ct.CortaTicket();
                }
            }
        }

        /// <summary>
        /// Prints the order slip listing every LOCAL and LLEVAR row as quantity plus description,
        /// with no per-printer product filter. It does nothing unless the WL_COMANDA setting is
        /// true.
        /// </summary>
        private void ModuloImpresionComanda(FlexCell.Grid gridflex, String mesa, String NoPedido, String Cajero, bool EsVale, String NombreClienteVale, bool EsCxC, string NombreClienteCxC)
        {
            string glosaMultiplicar = CommonClass.Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig).ToString().Trim();
            bool ImprimirComanda = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_COMANDA", Principal.ListaConfig));
            string Impresora, glosa, CodPDV;
            int Cantidad;

            if (ImprimirComanda)
            {
                string Codpresasabor = "";
                int Prioridad = 2;

                // The sales point code is taken from the cashier's lookup. If the lookup returns
                // no rows, it falls back to "02".
                DataTable t1 = FacControlador.ObtieneCodPuntodeVenta(ControlMesas.usuarioCajero);
                if (t1.Rows.Count > 0) CodPDV = t1.Rows[0][0].ToString();
                else CodPDV = "02";

                bool primera = true;
                bool primera1 = true;
                String Cabecera;
                CommonClass.Funciones.CreaTicket ct;
                Cabecera = ConfigControlador.ObtieneFechaHoraServidor().ToString();
                bool hayqueimprimir;
                // When WL_IMP_COMANDAP is true, exactly one slip is produced through
                // CreaTicket(true, "") with an empty header, and the printer table is never
                // queried. Otherwise one slip goes to each configured printer.
                bool imprimirUnaVez = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_IMP_COMANDAP", Principal.ListaConfig));
                DataTable t2 = new DataTable();


                if (imprimirUnaVez) Cantidad = 1;
                else
                {
                    t2 = FacControlador.ObtieneImpresorasaUtilizar(CodPDV);
                    Cantidad = t2.Rows.Count;
                }
                for (int i = 1; i <= Cantidad; i++)
                {
                    Prioridad = 2;
                    hayqueimprimir = false;

                    // In per-printer mode, the header text comes from column 2 of the printer row.
                    // This replaces the server date/time assigned to Cabecera earlier, so that
                    // earlier value is never printed.
                    if (!imprimirUnaVez)
                    {
                        Impresora = t2.Rows[i - 1][0].ToString();
                        Cabecera = t2.Rows[i - 1][2].ToString();
                        Impresora = CommonClass.Funciones.RutaImpresoraporAlias(Impresora);
                        ct = new CommonClass.Funciones.CreaTicket(false, Impresora);

                    }
                    else
                    {
                        Impresora = "";
                        Cabecera = "";
                        ct = new CommonClass.Funciones.CreaTicket(true, Impresora);
                    }
                    ct.TextoCentro(Principal.nombreEmpresa);
                    ct.TextoCentro("Nro. Mesa: " + mesa);
                    ct.TextoCentro("Nro. Pedido: " + NoPedido);
                    // The order number also appears as the slip number.
                    ct.TextoCentro("Nro. Comanda: " + NoPedido);
                    ct.TextoIzquierda("Cajero: " + Cajero);
                    ct.TextoIzquierda("Fecha: " + ConfigControlador.ObtieneFechaHoraServidor());
                    ct.LineasGuion();

                    ct.TextoCentro(Cabecera);
                    if (EsVale)
                        ct.TextoCentro("VALE");
                    if (EsCxC)
                        ct.TextoCentro("CUENTAS POR COBRAR");
                    ct.AgregaSaltoLinea();


                    primera = true;
                    primera1 = true;

                    // Every row of the section is printed on every slip. Each line is column 2
                    // followed by column 3.
                    for (int i1 = 1; i1 <= gridflex.Rows - 1; i1++)
                    {
                        if (gridflex.Cell(i1, 11).Text.Trim() == "L")
                        {
                            if (primera)
                            {
                                ct.TextoCentro("-------LOCAL-------");
                                primera = false;
                            }
                            ct.ImpresionInicio(gridflex.Cell(i1, 2).Text + " " + gridflex.Cell(i1,3).Text);
                            hayqueimprimir = true;
                            
                        }
                    }

                    for (int i1 = 1; i1 <= gridflex.Rows - 1; i1++)
                    {
                        if (gridflex.Cell(i1, 11).Text.Trim() == "P")
                        {
                            if (primera1)
                            {
                                ct.TextoCentro("-------LLEVAR-------");
                                primera1 = false;
                            }
                            ct.ImpresionInicio(gridflex.Cell(i1,2).Text + " " + gridflex.Cell(i1,3).Text);
                            hayqueimprimir = true;
                            
                        }
                    }

                    // hayqueimprimir is true whenever the grid has at least one L or P row, so an
                    // empty order prints nothing.
                    if (hayqueimprimir)
                    {
                        ct.LineasGuion();
                        if (EsVale)
                        {
                            ct.TextoCentro("DATOS CLIENTE");
                            ct.TextoCentro("Nombre: " + NombreClienteVale);
                            ct.LineasGuion();
                        }
                        if (EsCxC)
                        {
                            ct.TextoCentro("DATOS CLIENTE");
                            ct.TextoCentro("Nombre: " + NombreClienteCxC);
                            ct.LineasGuion();
                        }
                        ct.ImprimirTodo();
                        ct.CortaTicket();

                    }
                }
            }
        }

        /// <summary>
        /// Builds one statistics row per extra piece or flavour of every grid row. It uses the same
        /// Numero/Texto collection and code normalisation as the kitchen ticket. The result
        /// contains the rows produced by the last grid row processed.
        /// </summary>
        private DataTable EstadisticaPresas(FlexCell.Grid gridflex, string NumAutorizacion, int Factura)
        {
            int j;
            DataTable estadisticap = tran.ESTADISTICA_PRESAS_SABORESDataTable();

            for (int i = 1; i <= gridflex.Rows - 1; i++)
            {
                Numero = new string[100];
                Texto = new string[100];
                ContadorNumero = 1;
                ContadorTexto = 1;
                Numero[ContadorNumero++] = gridflex.Cell(i, 2).Text;
                Texto[ContadorTexto++] = gridflex.Cell(i,1).Text;
                if (gridflex.Cell(i, 8).Text != "")
                {
                    FuncionClave(gridflex.Cell(i, 8).Text);
                    ContadorNumero++;
                    ContadorTexto++;
                }
                if (gridflex.Cell(i, 9).Text != "")
                    FuncionClave(gridflex.Cell(i, 9).Text);
                for (int i1 = 1; i1 <= CuentaTextos(Texto); i1++)
                {
                    Texto[i1] = Texto[i1].Trim();
                    DataTable tablapresas, tablasabores;
                    tablapresas = FacControlador.ObtieneCodigoPresas(Texto[i1]);
                    tablasabores = FacControlador.ObtieneCodigoSabores(Texto[i1]);
                    if (tablapresas.Rows.Count > 0) Texto[i1] = tablapresas.Rows[0][0].ToString();
                    if (tablasabores.Rows.Count > 0) Texto[i1] = tablasabores.Rows[0][0].ToString();
                }
            // Slot 1 is the main product, so the extras start at slot 2 and stop at the first
            // empty Texto slot. Example: quantity 2 of product X with extras A (quantity 3) and B
            // (no quantity) gives the rows (2, X, 3, A) and (2, X, 1, B).
            j = 2;
            while (Texto[j] != null)
            {
                DataRow r = estadisticap.NewRow();
                r["NUM_AUTORIZACION"] = NumAutorizacion;
                r["FACTURA"] = Factura;
                r["COD_SUCURSAL"] = CodSuc;
                // int.Parse throws if the row's quantity text is not a whole number.
                r["CANTIDAD"] = int.Parse(Numero[1]);
                r["COD_PRODUCTO"] = Texto[1];
                // An extra with no quantity of its own counts as one piece.
                if (Numero[j] != null)
                    r["CANTIDAD_PRESAS"] = int.Parse(Numero[j]);
                else
                    r["CANTIDAD_PRESAS"] = 1;
                r["COD_PRESA_SABOR"] = Texto[j];
                estadisticap.Rows.Add(r);
                j++;
            }
            }
            return estadisticap;
        }

        /// <summary>
        /// Returns true if any data row has text in column 6. The scan always runs to the last row.
        /// </summary>
        private bool HayHamburguesas()
        {
            bool cocina = false;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 6).Text != "")
                    cocina = true;
            }
            return cocina;
        }

        /// <summary>
        /// Returns true on the first data row that has text in column 9, and stops scanning there.
        /// </summary>
        private bool HaySodas()
        {
            bool cocina = false;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 9).Text != "")
                {
                    cocina = true;
                    break;
                }
            }
            return cocina;
        }

        /// <summary>
        /// Copies description (column 3), quantity (column 2), unit price (column 4) and amount
        /// (column 5) of every data row into string columns, without parsing or checking them.
        /// </summary>
        private DataTable CrearDetalleCxC(FlexCell.Grid flex)
        {
            DataTable t = new DataTable();
            t.Columns.Add("DESCRIPCION");
            t.Columns.Add("CANTIDAD");
            t.Columns.Add("UNIT");
            t.Columns.Add("IMPORTE");
            for (int i = 1; i <= flex.Rows - 1; i++)
            {
                var r = t.NewRow();
                r["DESCRIPCION"] = flex.Cell(i, 3).Text;
                r["CANTIDAD"] = flex.Cell(i, 2).Text;
                r["UNIT"] = flex.Cell(i, 4).Text;
                r["IMPORTE"] = flex.Cell(i, 5).Text;
                t.Rows.Add(r);
            }
            return t;
        }

        /// <summary>
        /// Compares column 13 of each row with row 1 and stops at the first difference. So the
        /// result is 1 when all rows share that value and 2 otherwise, never more.
        /// </summary>
        private int facturaNumerodeEmpresas()
        {
            int c = 1;//en ningun caso menos de uno
            String re = grid1.Cell(1, 13).Text;
            for (int i = 2; i < grid1.Rows; i++)
            {
                if (re != grid1.Cell(i, 13).Text)
                {
                    re = grid1.Cell(i, 13).Text;
                    c++;
                    break;
                }
            }
            return c;
        }

        /// <summary>
        /// Clears the display text; any exception raised while doing so is caught and ignored.
        /// </summary>
        private void FindLimpiarLED()
        {
            try { display.ClearText(); }
            catch (Exception Ex) { }
        }
        /// <summary>
        /// Shows all ten combo buttons, btn[30] through btn[39].
        /// </summary>
        private void ApareceBotonesCombo()
        {
            for (int i = 30; i <= 39; i++)
            {
                btn[i].Visible = true;
            }
        }
        /// <summary>
        /// Hides only the combo buttons left without text, so filled buttons stay visible.
        /// </summary>
        private void DesapareceBotonesCombo()
        {
            for (int i = 30; i <= 39; i++)
            {
                if (btn[i].Text == "")
                    btn[i].Visible = false;
            }
        }

        /// <summary>
        /// Shows the five special-combo buttons, btn[40] through btn[44].
        /// </summary>
        private void ApareceBotonesComboEspecial()
        {
            for (int i = 40; i <= 44; i++)
            {
                btn[i].Visible = true;
            }
        }
        /// <summary>
        /// Hides only the special-combo buttons whose text is empty.
        /// </summary>
        private void DesapareceBotonesComboEspecial()
        {
            for (int i = 40; i <= 44; i++)
            {
                if (btn[i].Text == "")
                    btn[i].Visible = false;
            }
        }

        /******** inicia kombo**********/
        private void ArmaSubMenuKombos(String padre)//muestra kombos, panela, etc.
        {
            // Collects the active menu children of padre into the 1-based arrays nombre3, imagen3
            // and hijo3. Column 0 gives the name, column 2 the child code, column 4 the active
            // flag and column 10 the image file.
            DataTable t = Menu3.ObtieneTablaMenuVentas();//se carga la consulta en un dataTable para luego trabajarlo
            DataTable servidor = Menu3.ObtieneServidor();
            // Resetting the counter and arrays means a previous parent's items are discarded.
            // Slots 1 to 199 are available.
            contador3 = 0;
            imagen3 = new Bitmap[200];
            nombre3 = new string[200];
            hijo3 = new string[200];
            String direccion;

            for (int i = 1; i <= t.Rows.Count; i++)
            {
                if (t.Rows[i - 1][1].ToString() == padre & t.Rows[i - 1][4].ToString() == "1")//verifica que este activo en la base de datos el producto
                {
                    if (t.Rows[i - 1][10].ToString() != "")//verifica si tiene imagen
                   
                    {
                        nombre3[contador3 + 1] = t.Rows[i - 1][0].ToString();//se almacenen los datos para ser agregados en la botonera
                        // Images are loaded from the Imagenes share of the server named in the
                        // first row of ObtieneServidor. Image.FromFile throws if the file is
                        // missing.
                        direccion = @"\\" + servidor.Rows[0][0].ToString() + @"\Imagenes\" + t.Rows[i - 1][10].ToString();
                        // Names shorter than 12 characters get a 63-pixel-high image; longer names
                        // get 53 pixels.
                        if (nombre3[contador3 + 1].Length < 12)
                            imagen3[contador3 + 1] = new Bitmap(Image.FromFile(direccion), 75, 63);
                        else
                            imagen3[contador3 + 1] = new Bitmap(Image.FromFile(direccion), 75, 53);
                        hijo3[contador3 + 1] = t.Rows[i - 1][2].ToString();
                    }
                    else
                    {
                        nombre3[contador3 + 1] = t.Rows[i - 1][0].ToString();
                        hijo3[contador3 + 1] = t.Rows[i - 1][2].ToString();
                    }
                    // The counter advances for every matching item, with or without an image, so
                    // the slots stay contiguous.
                    contador3++;
                }
            }
        }
        /// <summary>
        /// Fills btn[30..39] with one ten-item page: slot = 10 * TrackBar - 9 + (i - 30). For
        /// example, TrackBar 2 maps btn[30] to slot 11 and btn[39] to slot 20.
        /// </summary>
        private void ConstruccionSubMenuKombos()
        {
            for (int i=30; i<=39; i++)
            {
                // The image check always uses the unshifted page slot, even when the special-combo
                // panel is visible.
                if(imagen3[10 * TrackBar - 9 + i -30] != null)//verifica que exista imagenen el directorio
                {
                    if (gbxComboEspecial.Visible)
                    {                        
                        // While the special-combo panel is shown, 10 * (TrackBar - 1) is
                        // subtracted, so the text, image and tag always come from slots 1 to 10
                        // whatever the page.
                        btn[i].Text = nombre3[10 * TrackBar - 9 + i - 30 -10*(TrackBar-1)];
                        btn[i].TextAlign = ContentAlignment.BottomCenter;
                        btn[i].Image = imagen3[10 * TrackBar - 9 + i - 30 - 10*(TrackBar-1)];
                        btn[i].ImageAlign = ContentAlignment.TopCenter;
                        btn[i].Tag = hijo3[10 * TrackBar - 9 + i - 30 - 10*(TrackBar-1)];
                    }
                    else
                    {
                        btn[i].Text = nombre3[10 * TrackBar - 9 + i - 30];
                        btn[i].TextAlign = ContentAlignment.BottomCenter;
                        btn[i].Image = imagen3[10 * TrackBar - 9 + i - 30];
                        btn[i].ImageAlign = ContentAlignment.TopCenter;
                        btn[i].Tag = hijo3[10 * TrackBar - 9 + i - 30];
                    }
                }
                else
                {
                    if (gbxComboEspecial.Visible)
                    {
                        btn[i].Text = nombre3[10 * TrackBar - 9 + i - 30 - 10 * (TrackBar-1)];
                        btn[i].TextAlign = ContentAlignment.BottomCenter;
                        btn[i].Image = null;
                        btn[i].ImageAlign = ContentAlignment.TopCenter;
                        btn[i].Tag = hijo3[10 * TrackBar - 9 + i - 30 - 10 * (TrackBar - 1)];
                    }
                    else
                    {
                        btn[i].Text = nombre3[10 * TrackBar - 9 + i - 30];
                        btn[i].TextAlign = ContentAlignment.BottomCenter;
                        btn[i].Image = null;
                        btn[i].ImageAlign = ContentAlignment.TopCenter;
                        btn[i].Tag = hijo3[10 * TrackBar - 9 + i - 30];
                    }
                }
            }
        }
        /// <summary>
        /// Same collection as ArmaSubMenuKombos, but into nombre4, imagen4, hijo4 and contador4 for
        /// the special-combo buttons, so the two menus do not overwrite each other.
        /// </summary>
        private void ArmaSubMenuKombosEspecial(String padre)//muestra kombos, panela, etc.
        {
            DataTable t = Menu3.ObtieneTablaMenuVentas();//se carga la consulta en un dataTable para luego trabajarlo
            DataTable servidor = Menu3.ObtieneServidor();
            contador4 = 0;
            imagen4 = new Bitmap[200];
            nombre4 = new string[200];
            hijo4 = new string[200];
            String direccion;

            for (int i = 1; i <= t.Rows.Count; i++)
            {
                if (t.Rows[i - 1][1].ToString() == padre & t.Rows[i - 1][4].ToString() == "1")//verifica que este activo en la base de datos el producto
                {
                    if (t.Rows[i - 1][10].ToString() != "")//verifica si tiene imagen
                    {
                        nombre4[contador4 + 1] = t.Rows[i - 1][0].ToString();//se almacenen los datos para ser agregados en la botonera
                        direccion = @"\\" + servidor.Rows[0][0].ToString() + @"\Imagenes\" + t.Rows[i - 1][10].ToString();
                        if (nombre4[contador4 + 1].Length < 12)
                            imagen4[contador4 + 1] = new Bitmap(Image.FromFile(direccion), 75, 63);
                        else
                            imagen4[contador4 + 1] = new Bitmap(Image.FromFile(direccion), 75, 53);
                        hijo4[contador4 + 1] = t.Rows[i - 1][2].ToString();
                    }
                    else
                    {
                        nombre4[contador4 + 1] = t.Rows[i - 1][0].ToString();
                        hijo4[contador4 + 1] = t.Rows[i - 1][2].ToString();
                    }
                    contador4++;
                }
            }
        }
        /// <summary>
        /// Fills btn[40..44] with five items per page: the slot simplifies to 5 * TrackBar - 4 + (i
        /// - 40). TrackBar 1 gives slots 1 to 5, and TrackBar 2 gives slots 6 to 10.
        /// </summary>
        private void ConstruccionSubMenuKombosEspecial()
        {
            for (int i = 40; i <= 44; i++)
            {
                if (imagen4[10 * TrackBar - 9 + i - 40 - (TrackBar-1)*5] != null)//verifica que exista imagenen el directorio
                {
                    btn[i].Text = nombre4[10 * TrackBar - 9 + i - 40 - (TrackBar-1)*5];
                    btn[i].TextAlign = ContentAlignment.BottomCenter;
                    btn[i].Image = imagen4[10 * TrackBar - 9 + i - 40 - (TrackBar - 1) * 5];
                    btn[i].ImageAlign = ContentAlignment.TopCenter;
                    btn[i].Tag = hijo4[10 * TrackBar - 9 + i - 40 - (TrackBar - 1) * 5];
                }
                else
                {
                    btn[i].Text = nombre4[10 * TrackBar - 9 + i - 40 - (TrackBar - 1) * 5];
                    // Buttons without an image centre their text vertically instead of placing it
                    // at the bottom.
                    btn[i].TextAlign = ContentAlignment.MiddleCenter;
                    btn[i].Image = null;
                    btn[i].ImageAlign = ContentAlignment.TopCenter;
                    btn[i].Tag = hijo4[10 * TrackBar - 9 + i - 40 - (TrackBar - 1) * 5];
                }
            }
        }

        #region Validaciones combo especial
        /// <summary>
        /// Tells whether one more item fits in the special combo. It finds the combo's level-1 row
        /// for codigoPadre (the last match wins) and sums the quantities of the level-2 rows under
        /// codigoPadre2. It also stores the combo size in cantidadItemComboEspecial.
        /// </summary>
        private bool validarCantidadItemComboEspecial(string codigoPadre, string codigoPadre2)
        {
            bool cantidadPermitida=false; double cantidadCE=0, cantidadItems=0;
            cantidadItemComboEspecial = 0;

            //cantidad total combo especial
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == comboEspecialnivel1)
                {
                    cantidadCE = Convert.ToDouble(grid1.Cell(i, 2).Text);
                    cantidadItemComboEspecial = cantidadCE;
                }
            }
            //cantidad items del combo especial
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == comboEspecialnivel2 && grid1.Cell(i, 16).Text == codigoPadre2)
                {
                    cantidadItems += Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }
            //se realiza la validacion
            if (cantidadItems < cantidadCE)
            cantidadPermitida = true;
            // The check is strict: with a combo size of 3, the result is true at 2 items and false
            // at 3. If no level-1 row exists, the size stays 0 and the result is false.
            return cantidadPermitida;
        }
        /// <summary>
        /// Tells whether another flavour fits under the intermediate item codigoPadre2. The flavour
        /// limit is read from the menu, using the part of codigoPadre2 before its first "-".
        /// </summary>
        private bool validarCantidadItemComboSabores(string codigoPadre, string codigoPadre2)
        {
            bool cantidadPermitida = false; double cantidadCE = 0, cantidadItems = 0;
            cantidadItemComboSabores = 0;
           
            //cantidad total combo sabores (nivel intermedio)
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre2 && grid1.Cell(i, 15).Text == comboEspecialnivel1)
                {
                    string codigo = "";
                    // Setting z to the length ends the loop at the first "-". For example, "15-2"
                    // gives "15", and a code without "-" is used whole.
                    for(int z = 0; z< codigoPadre2.Length;z++)
                    {
                        if(codigoPadre2.Substring(z,1) == "-")
                        {
                            z = codigoPadre2.Length;
                        }
                        else
                        {
                            codigo += codigoPadre2.Substring(z, 1);
                        }
                    }

                    System.Data.DataTable tCantidadSabores = Menu3.ObtieneCantidadSaboresMenuVentas(codigo);

                    // If the menu returns no rows, the limit stays 0, so no flavour is allowed.
                    if (tCantidadSabores.Rows.Count > 0)
                    {
                        cantidadCE = Convert.ToInt32(tCantidadSabores.Rows[0][0]);
                    }
                    cantidadItemComboSabores = cantidadCE;
                }
            }
            //cantidad items combo sabor
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == comboEspecialnivel2 && grid1.Cell(i, 16).Text == codigoPadre2)
                {
                    cantidadItems += Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }
            //se realiza la validacion
            if (cantidadItems < cantidadCE)
            {
                cantidadPermitida = true;
            }
            // When the current count is one below the limit, the item being checked is the last
            // one allowed. The level-1 and level-3 buttons and the exit button are enabled in
            // advance. Example: limit 3 with 2 flavours already entered.
            if (cantidadItems == cantidadCE - 1)
            {
                HabilitaBotonesNivel1();
                HabilitaBotonesNivel3();
                bsalircombo.Enabled = true;
            }
            return cantidadPermitida;
        }
        /// <summary>
        /// Same limit lookup as validarCantidadItemComboSabores. It returns true only when the
        /// flavours entered exactly reach the limit, and enables the level-1 and level-3 buttons
        /// and the exit button in that case.
        /// </summary>
        private bool validarCantidadItemComboSaboresCompleto(string codigoPadre, string codigoPadre2)
        {
            bool cantidadPermitida = false; double cantidadCE = 0, cantidadItems = 0;
            cantidadItemComboSabores = 0;

            //cantidad total combo sabores (nivel intermedio)
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre2 && grid1.Cell(i, 15).Text == comboEspecialnivel1)
                {
                    string codigo = "";
                    for (int z = 0; z < codigoPadre2.Length; z++)
                    {
                        if (codigoPadre2.Substring(z, 1) == "-")
                        {
                            z = codigoPadre2.Length;
                        }
                        else
                        {
                            codigo += codigoPadre2.Substring(z, 1);
                        }
                    }

                    System.Data.DataTable tCantidadSabores = Menu3.ObtieneCantidadSaboresMenuVentas(codigo);

                    if (tCantidadSabores.Rows.Count > 0)
                    {
                        cantidadCE = Convert.ToInt32(tCantidadSabores.Rows[0][0]);
                    }
                    cantidadItemComboSabores = cantidadCE;
                }
            }
            //cantidad items combo sabor
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == comboEspecialnivel2 && grid1.Cell(i, 16).Text == codigoPadre2)
                {
                    cantidadItems += Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }
            //se realiza la validacion
            if (cantidadItems == cantidadCE)
                cantidadPermitida = true;
            if (cantidadItems == cantidadCE)
            {
                HabilitaBotonesNivel1();
                HabilitaBotonesNivel3();
                bsalircombo.Enabled = true;
            }
            return cantidadPermitida;
        }
        /// <summary>
        /// Same scan as validarCantidadItemComboEspecial, but returns true also when the items
        /// equal the combo size. It confirms the combo is not over its size, rather than checking
        /// for room for one more.
        /// </summary>
        private bool validarCantidadTotalItemComboEspecial(string codigoPadre, string codigoPadre2)
        {
            bool cantidadPermitida = false; double cantidadCE = 0, cantidadItems = 0;
            cantidadItemComboEspecial = 0;

            //cantidad total combo especial
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == comboEspecialnivel1)
                {
                    cantidadCE = Convert.ToDouble(grid1.Cell(i, 2).Text);
                    cantidadItemComboEspecial = cantidadCE;
                }
            }
            //cantidad items del combo especial
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == comboEspecialnivel2 && grid1.Cell(i, 16).Text == codigoPadre2)
                {
                    cantidadItems += Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }
            //se realiza la validacion
            if (cantidadItems <= cantidadCE)
                cantidadPermitida = true;
            return cantidadPermitida;
        }
        /// <summary>
        /// Checks a new quantity for codigoProducto against the combo size. Rows already holding
        /// that product are left out of the sum, so their quantity is replaced rather than added
        /// to.
        /// </summary>
        private bool validarCantidadComboEspecial(string codigoPadre, string codigoPadre2, double cantidadProducto, string codigoProducto)
        {
            bool cantidadPermitida = false; double cantidadCE = 0, cantidadItems = 0;
            cantidadItemComboEspecial = 0;

            //cantidad total combo especial
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == comboEspecialnivel1)
                {
                    cantidadCE = Convert.ToDouble(grid1.Cell(i, 2).Text);
                    cantidadItemComboEspecial = cantidadCE;
                }
            }
            //cantidad items del combo especial
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == comboEspecialnivel2 && grid1.Cell(i, 16).Text == codigoPadre2 && grid1.Cell(i, 1).Text != codigoProducto)
                {
                    cantidadItems += Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }
            //se realiza la validacion
            if (cantidadItems + cantidadProducto <= cantidadCE)
                cantidadPermitida = true;
            // Example: size 4, other products 2, new quantity 2 gives true; new quantity 3 gives
            // false.
            return cantidadPermitida;
        }
        #endregion
    }
}
