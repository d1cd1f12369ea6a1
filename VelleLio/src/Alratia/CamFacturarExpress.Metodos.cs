/*
 * Prints kitchen order tickets from the order grid and builds the detail tables used for invoices
 * and receivables. It also totals the payment grid by method, toggles the payment inputs, writes a
 * PDF copy of an invoice, runs an external program, prints a text file and writes to the customer
 * line display. Every grid loop here skips row 0 and reads the same columns: 1 is the product
 * code, 2 the quantity, 3 the order text, 4 the unit price, 5 the amount, 10 the invoice
 * description and 11 an "L" or "P" marker. The payment grid grid1 keeps the method name in column
 * 1 and its amount in column 4. Ticket printing reads form state set elsewhere (_FacturaPantalla,
 * _HoraFactura, _NumHabilitacionCajero) and goes through _FacturarControlador for lookups, so
 * those must be filled before a print call.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Drawing.Printing;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using CommonClass;
using BusinessLogic;

using Microsoft.PointOfService;

using FlexCell;

namespace VelleLio.Alratia
{
    public partial class CamFacturarExpress : Form
    {
        #region Metodos

        /// <summary>
        /// Prints order tickets for the rows in gridflex, sending each printer only the products
        /// that ObtieneProductoValido assigns to it and keeping "L" and "P" rows on separate
        /// tickets.
        /// </summary>
        private void ModuloImpresion(FlexCell.Grid gridflex, string NoPedido, string Cajero, string PuntoVenta, bool EsVale, string NombreClienteVale, bool EsCxC, string NombreClienteCxC, bool EsDelivery, string NombreCliente)
        {
            // Nothing is printed unless the WL_COMANDA setting converts to true.
            bool WL_Comanda = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_COMANDA", Principal.ListaConfig));

            string selectedPrinter;
            string selectedAlias;
            string printerToUse;

            int contImpresora;

            if (WL_Comanda)
            {
                string cajero = "";
                int Linea = 2;

                bool ImprimioDetalle;

                // The sale point code of the logged-in user selects which kitchen printers apply.
                // When the lookup returns no rows, the code falls back to "01".
                DataTable Puntos = _FacturarControlador.ObtieneCodPuntodeVenta(Principal.idUsuarioPrincipal);
                    
                string _CodPuntoVenta;

                if (Puntos.Rows.Count > 0)
                    _CodPuntoVenta = Puntos.Rows[0][0].ToString();
                else
                    _CodPuntoVenta = "01";

                bool PrimeraVez = true;
                bool PrimeraVez2 = true;

                DateTime fechaHAbCaj = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();
                    
                // When WL_IMP_COMANDAP is true, one set of tickets goes to the main ticket printer
                // (CreaTicket with true and an empty path) and the printer table is not read. When
                // it is false, one set goes to each row returned for the sale point, so zero rows
                // print nothing.
                bool impresionPrincipal = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_IMP_COMANDAP", Principal.ListaConfig));

                DataTable Dt_Impresoras = new DataTable();

                if (impresionPrincipal)
                    contImpresora = 1;
                else
                {
                    // Columns of this table as used below: 0 is the printer name, which
                    // RutaImpresoraporAlias resolves to a path. Column 1 is a numeric id passed to
                    // ObtieneProductoValido. Column 2 is the alias printed under the header.
                    Dt_Impresoras = _FacturarControlador.ObtieneImpresorasaUtilizar(_CodPuntoVenta);
                    contImpresora = Dt_Impresoras.Rows.Count;
                }

                // i is 1-based, so each printer row is read as Rows[i - 1].
                for (int i = 1; i <= contImpresora; i++)
                {
                    Linea = 2;

                    ImprimioDetalle = false;

                    bool check1 = false;
                    bool check2 = false;

                    // Each printer gets up to two tickets, one for "L" rows and one for "P" rows.
                    // Pass 1 looks for "L" rows; if there are none, it bumps rueda to 2 so the "P"
                    // check runs in the same iteration. A failed "P" check bumps rueda to 3, which
                    // ends the loop. With both markers: pass 1 prints the LOCAL ticket, then rueda
                    // 2 finds "P" and prints the LLEVAR ticket. With only "P": pass 1 moves
                    // straight to 2, prints LLEVAR, and rueda 3 stops. With neither marker,
                    // nothing is printed.
                    for (int rueda = 1; rueda <= 2; rueda++)
                    {
                        if (rueda == 1)
                        {
                            check1 = false;
                            check2 = false;

                            for (int fil = 1; fil <= gridflex.Rows - 1; fil++)
                            {
                                if (gridflex.Cell(fil, 11).Text.Trim() == "L")
                                {
                                    check1 = true;
                                    // Setting fil to the last row ends the for loop after this
                                    // iteration, so the scan stops at the first match.
                                    fil = gridflex.Rows - 1;
                                }
                            }
                            rueda = check1 ? rueda : rueda + 1;
                        }

                        if (rueda == 2)
                        {
                            check1 = false;
                            check2 = false;

                            for (int fil = 1; fil <= gridflex.Rows - 1; fil++)
                            {
                                if (gridflex.Cell(fil, 11).Text.Trim() == "P")
                                {
                                    check2 = true;
                                    fil = gridflex.Rows - 1;
                                }
                            }
                            // With no "P" row, rueda becomes 3 and both checks are false, so the
                            // block below is skipped and the loop ends for this printer.
                            rueda = check2 ? rueda : rueda + 1;
                        }

                        // A new ticket object is built for each section that has rows, so LOCAL
                        // and LLEVAR items go to the same printer as separate tickets.
                        if (check1 || check2)
                        {
                            Funciones.CreaTicket _Ticket;

                            if (!impresionPrincipal)
                            {
                                selectedPrinter = Dt_Impresoras.Rows[i - 1][0].ToString();
                                selectedAlias = Dt_Impresoras.Rows[i - 1][2].ToString();
                                // RutaImpresoraporAlias turns the printer name from column 0 into
                                // the path handed to CreaTicket.
                                printerToUse = Funciones.RutaImpresoraporAlias(selectedPrinter);
                                _Ticket = new Funciones.CreaTicket(false, printerToUse);
                            }
                            else
                            {
                                printerToUse = "";
                                selectedAlias = "";
                                _Ticket = new Funciones.CreaTicket(true, printerToUse);
                            }

                            // int.Parse throws if _NumHabilitacionCajero is not a whole number.
                            // The printed date comes from this cashier session lookup, while the
                            // time comes from _HoraFactura.
                            DateTime FechaHabCaj = _FacturarControlador.FechaHAbCaj(int.Parse(_NumHabilitacionCajero));

                            _Ticket.TextoCentro(Principal.nombreEmpresa);

                            _Ticket.TextoCentro("Nro. Factura: " + _FacturaPantalla);

                            _Ticket.TextoCentro("Nro. Pedido: " + NoPedido);

                            _Ticket.TextoIzquierda("Cajero: " + Cajero);

                            _Ticket.TextoIzquierda("Fecha: " + FechaHabCaj.ToShortDateString() + "  " + _HoraFactura.ToLongTimeString());
                            _Ticket.LineasGuion();
                            _Ticket.TextoCentro("RAZON SOCIAL");
                            // The razón social is read from the text box of frmCamFacturarExpress,
                            // not from a parameter.
                            _Ticket.ImpresionInicio(frmCamFacturarExpress.txtRazonSocial.Text.Trim());
                            _Ticket.LineasGuion();
                            // selectedAlias is empty on the main-printer path.
                            _Ticket.TextoCentro(selectedAlias);

                            if (EsVale)
                                _Ticket.TextoCentro("_Vale");

                            if (EsCxC)
                                _Ticket.TextoCentro("CUENTAS POR COBRAR");

                            _Ticket.AgregaSaltoLinea();

                            // Each section heading is printed once per ticket. These flags are
                            // reset for every ticket and cleared when the first matching row
                            // writes its heading.
                            PrimeraVez = true;
                            PrimeraVez2 = true;

                            if (check1) // Local
                            {
                                string AliasProductoAnterior = "";

                                for (int fil = 1; fil <= gridflex.Rows - 1; fil++)
                                {
                                    if (gridflex.Cell(fil, 11).Text.Trim() == "L")
                                    {
                                        if (PrimeraVez) //Primera vez que detecta el -LOCAL-
                                        {
                                            _Ticket.TextoCentro("-------LOCAL-------");
                                            PrimeraVez = false;
                                        }
                                        DataTable Atributos = new DataTable();

                                        // ObtieneProductoValido decides whether the row's product
                                        // goes to this printer. It gets id 0 on the main-printer
                                        // path and otherwise the printer id from column 1 of the
                                        // printer row. A row whose lookup returns rows is printed.
                                        if (impresionPrincipal)
                                            Atributos = _FacturarControlador.ObtieneProductoValido(0, gridflex.Cell(fil, 1).Text);
                                        else
                                            Atributos = _FacturarControlador.ObtieneProductoValido(int.Parse(Dt_Impresoras.Rows[i - 1][1].ToString()), gridflex.Cell(fil, 1).Text);

                                        // AliasProductoAnterior remembers the last product code
                                        // that matched this printer, so that a following row with
                                        // no code but with text can be printed under it.
                                        if (!string.IsNullOrWhiteSpace(gridflex.Cell(fil, 1).Text))
                                        {
                                            if (Atributos.Rows.Count > 0)
                                            {
                                                AliasProductoAnterior = gridflex.Cell(fil, 1).Text.Trim();
                                            }
                                        }

                                        // A row prints when its product matches this printer. It
                                        // also prints when it has no code, has text in column 3
                                        // and a matched product code is still remembered.
                                        if (Atributos.Rows.Count > 0 || ((string.IsNullOrWhiteSpace(gridflex.Cell(fil, 1).Text) && !string.IsNullOrWhiteSpace(gridflex.Cell(fil, 3).Text) && AliasProductoAnterior != "")))
                                        {
                                            // Text after the first "-**" marker is printed as a
                                            // framed free-text block. Example: "Pollo-**sin sal"
                                            // has length 15 and IndexOf 5, so the first part is
                                            // "Pollo" and the second is Substring(8, 15 - 5 - 3 =
                                            // 7) = "sin sal". With no marker, the whole text is
                                            // the first part. A marker at the very end gives an
                                            // empty second part, so no block is printed.
                                            string TextoComanda = gridflex.Cell(fil, 3).Text.Trim();
                                            int Tamanho = TextoComanda.Length;
                                            int IgualIgual = TextoComanda.IndexOf("-**");
                                            string PrimeraPorcion = IgualIgual < 0 ? TextoComanda : TextoComanda.Substring(0, IgualIgual);
                                            string SegundaPorcion = IgualIgual < 0 ? "" : TextoComanda.Substring(IgualIgual + 3, Tamanho - IgualIgual - 3);

                                            // Quantity from column 2 and the first part share one
                                            // line.
                                            _Ticket.ImpresionInicio(gridflex.Cell(fil, 2).Text.Trim() + " " + PrimeraPorcion);
                                            if (SegundaPorcion != "")
                                            {
                                                _Ticket.ImpresionInicioAlgoMas("   ****** Texto libre ******* ");
                                                _Ticket.ImpresionInicioAlgoMas(SegundaPorcion);
                                                _Ticket.ImpresionInicioAlgoMas("   ************************** ");
                                            }
                                            ImprimioDetalle = true;
                                        }
                                        // Any blank-code row, or a code that did not match this
                                        // printer, clears the remembered code. So through the
                                        // alias branch only the first blank-code row after a
                                        // matched product is printed, and text following a product
                                        // for another printer is not.
                                        if (string.IsNullOrWhiteSpace(gridflex.Cell(fil, 1).Text) || (Atributos.Rows.Count == 0 && AliasProductoAnterior != gridflex.Cell(fil, 1).Text.Trim()))
                                        {
                                            AliasProductoAnterior = "";
                                        }
                                    }
                                }
                            }


                            // The same rules as the LOCAL block, applied to rows marked "P" under
                            // the LLEVAR heading.
                            if (check2) // Llevar
                            {
                                string AliasProductoAnterior = "";

                                for (int fil = 1; fil <= gridflex.Rows - 1; fil++)
                                {
                                    if (gridflex.Cell(fil, 11).Text.Trim() == "P")
                                    {
                                        if (PrimeraVez2) //Primera vez que detecta el -LLEVAR-
                                        {
                                            _Ticket.TextoCentro("-------LLEVAR-------");
                                            PrimeraVez2 = false;
                                        }
                                        DataTable Atributos = new DataTable();

                                        if (impresionPrincipal)
                                            Atributos = _FacturarControlador.ObtieneProductoValido(0, gridflex.Cell(fil, 1).Text);
                                        else
                                            Atributos = _FacturarControlador.ObtieneProductoValido(int.Parse(Dt_Impresoras.Rows[i - 1][1].ToString()), gridflex.Cell(fil, 1).Text);

                                        if (!string.IsNullOrWhiteSpace(gridflex.Cell(fil, 1).Text))
                                        {
                                            if (Atributos.Rows.Count > 0)
                                            {
                                                AliasProductoAnterior = gridflex.Cell(fil, 1).Text.Trim();
                                            }
                                        }

                                        if (Atributos.Rows.Count > 0 || ((string.IsNullOrWhiteSpace(gridflex.Cell(fil, 1).Text) && !string.IsNullOrWhiteSpace(gridflex.Cell(fil, 3).Text) && AliasProductoAnterior != "")))
                                        {
                                            string TextoComanda = gridflex.Cell(fil, 3).Text.Trim();
                                            int Tamanho = TextoComanda.Length;
                                            int IgualIgual = TextoComanda.IndexOf("-**");
                                            string PrimeraPorcion = IgualIgual < 0 ? TextoComanda : TextoComanda.Substring(0, IgualIgual);
                                            string SegundaPorcion = IgualIgual < 0 ? "" : TextoComanda.Substring(IgualIgual + 3, Tamanho - IgualIgual - 3);

                                            _Ticket.ImpresionInicio(gridflex.Cell(fil, 2).Text.Trim() + " " + PrimeraPorcion);

                                            if (SegundaPorcion != "")
                                            {
                                                _Ticket.ImpresionInicioAlgoMas("   ****** Texto libre ******* ");
                                                _Ticket.ImpresionInicioAlgoMas(SegundaPorcion);
                                                _Ticket.ImpresionInicioAlgoMas("   ************************** ");
                                            }

                                            ImprimioDetalle = true;
                                        }
                                        if (string.IsNullOrWhiteSpace(gridflex.Cell(fil, 1).Text) || (Atributos.Rows.Count == 0 && AliasProductoAnterior != gridflex.Cell(fil, 1).Text.Trim()))
                                        {
                                            AliasProductoAnterior = "";
                                        }
                                    }
                                }
                            }

                            // ImprimioDetalle is reset when a new printer starts, not per section,
                            // so it records whether any detail line has gone to this printer so
                            // far. A ticket is sent and cut only when it is true.
                            if (ImprimioDetalle)
                            {
                                _Ticket.LineasGuion();
                                // The three client blocks are independent, so a sale flagged as
                                // more than one kind prints a block for each.
                                if (EsVale)
                                {
                                    _Ticket.TextoCentro("DATOS CLIENTE");
                                    _Ticket.TextoCentro("Nombre: " + NombreClienteVale);
                                    _Ticket.LineasGuion();
                                }

                                if (EsCxC)
                                {
                                    _Ticket.TextoCentro("DATOS CLIENTE");
                                    _Ticket.TextoCentro("Nombre: " + NombreClienteCxC);
                                    _Ticket.LineasGuion();
                                }

                                if (EsDelivery)
                                {
                                    _Ticket.TextoCentro("DATOS CLIENTE");
                                    _Ticket.TextoCentro("Nombre: " + NombreCliente);
                                    _Ticket.LineasGuion();
                                }

                                // The ticket is sent and cut only here, after all its lines have
                                // been added.
                                _Ticket.ImprimirTodo();
                                _Ticket.CortaTicket();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A simpler variant of ModuloImpresion. It prints one ticket per printer holding both the
        /// LOCAL and LLEVAR sections, prints every marked row without ObtieneProductoValido
        /// filtering or the "-**" split, and adds a sale point line to the header.
        /// </summary>
        private void ModuloImpresion0(FlexCell.Grid gridflex, string NoPedido, string Cajero, string PuntoVenta, bool EsVale, string NombreClienteVale, bool EsCxC, string NombreClienteCxC, bool EsDelivery, string NombreCliente)
        {
            bool WL_Comanda = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_COMANDA", Principal.ListaConfig));

            string selectedPrinter;
            string selectedAlias;
            string printerToUse;

            int contImpresora;

            if (WL_Comanda)
            {
                string cajero = "";

                int Linea = 2;

                bool ImprimioDetalle;

                DataTable Puntos = _FacturarControlador.ObtieneCodPuntodeVenta(Principal.idUsuarioPrincipal);

                string _CodPuntoVenta;

                if (Puntos.Rows.Count > 0)
                    _CodPuntoVenta = Puntos.Rows[0][0].ToString();
                else
                    _CodPuntoVenta = "01";

                bool PrimeraVez = true;
                bool PrimeraVez2 = true;

                DateTime fechaHAbCaj = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();

                bool impresionPrincipal = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_IMP_COMANDAP", Principal.ListaConfig));

                DataTable Dt_Impresoras = new DataTable();

                if (impresionPrincipal)
                {
                    contImpresora = 1;
                }
                else
                {
                    Dt_Impresoras = _FacturarControlador.ObtieneImpresorasaUtilizar(_CodPuntoVenta);
                    contImpresora = Dt_Impresoras.Rows.Count;
                }

                // Each printer gets exactly one ticket object, and it is sent only if at least one
                // row carries "L" or "P".
                for (int i = 1; i <= contImpresora; i++)
                {
                    Linea = 2;

                    ImprimioDetalle = false;

                    Funciones.CreaTicket _Ticket;

                    if (!impresionPrincipal)
                    {
                        selectedPrinter = Dt_Impresoras.Rows[i - 1][0].ToString();
                        selectedAlias = Dt_Impresoras.Rows[i - 1][2].ToString();
                        printerToUse = Funciones.RutaImpresoraporAlias(selectedPrinter);
                        _Ticket = new Funciones.CreaTicket(false, printerToUse);
                    }
                    else
                    {
                        printerToUse = "";
                        selectedAlias = "";
                        _Ticket = new Funciones.CreaTicket(true, printerToUse);
                    }

                    DateTime FechaHabCaj = _FacturarControlador.FechaHAbCaj(int.Parse(_NumHabilitacionCajero));

                    _Ticket.TextoCentro(Principal.nombreEmpresa);

                    _Ticket.TextoCentro("Nro. Factura: " + _FacturaPantalla);

                    _Ticket.TextoCentro("Nro. Pedido: " + NoPedido);

                    _Ticket.TextoIzquierda("Cajero: " + Cajero);

                    _Ticket.TextoIzquierda("Fecha: " + FechaHabCaj.ToShortDateString() + "  " + _HoraFactura.ToLongTimeString());

                    _Ticket.TextoIzquierda("Punto de Venta: " + PuntoVenta);

                    _Ticket.LineasGuion();

                    _Ticket.TextoCentro("RAZON SOCIAL");

                    _Ticket.ImpresionInicio(frmCamFacturarExpress.txtRazonSocial.Text.Trim());

                    _Ticket.LineasGuion();

                    _Ticket.TextoCentro(selectedAlias);

                    if (EsVale)
                        _Ticket.TextoCentro("_Vale");

                    if (EsCxC)
                        _Ticket.TextoCentro("CUENTAS POR COBRAR");

                    _Ticket.AgregaSaltoLinea();

                    PrimeraVez = true;
                    PrimeraVez2 = true;

                    // All "L" rows are printed first, then all "P" rows, so lines are grouped by
                    // marker rather than kept in grid order.
                    for (int fil = 1; fil <= gridflex.Rows - 1; fil++)
                    {
                        if (gridflex.Cell(fil, 11).Text.Trim() == "L")
                        {
                            if (PrimeraVez) //Primera vez que detecta el -LOCAL-
                            {
                                _Ticket.TextoCentro("-------LOCAL-------");
                                PrimeraVez = false;
                            }

                            // Columns 2 and 3 are printed untrimmed, unlike in ModuloImpresion.
                            _Ticket.ImpresionInicio(gridflex.Cell(fil, 2).Text + " " + gridflex.Cell(fil, 3).Text);

                            ImprimioDetalle = true;
                        }
                    }

                    for (int fil = 1; fil <= gridflex.Rows - 1; fil++)
                    {
                        if (gridflex.Cell(fil, 11).Text.Trim() == "P")
                        {
                            if (PrimeraVez2) //Primera vez que detecta el -LLEVAR-
                            {
                                _Ticket.TextoCentro("-------LLEVAR-------");
                                PrimeraVez2 = false;
                            }

                            _Ticket.ImpresionInicio(gridflex.Cell(fil, 2).Text + " " + gridflex.Cell(fil, 3).Text);

                            ImprimioDetalle = true;
                        }
                    }

                    if (ImprimioDetalle)
                    {
                        _Ticket.LineasGuion();
                        if (EsVale)
                        {
                            _Ticket.TextoCentro("DATOS CLIENTE");
                            _Ticket.TextoCentro("Nombre: " + NombreClienteVale);
                            _Ticket.LineasGuion();
                        }

                        if (EsCxC)
                        {
                            _Ticket.TextoCentro("DATOS CLIENTE");
                            _Ticket.TextoCentro("Nombre: " + NombreClienteCxC);
                            _Ticket.LineasGuion();
                        }

                        if (EsDelivery)
                        {
                            _Ticket.TextoCentro("DATOS CLIENTE");
                            _Ticket.TextoCentro("Nombre: " + NombreCliente);
                            _Ticket.LineasGuion();
                        }

                        _Ticket.ImprimirTodo();
                        _Ticket.CortaTicket();
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when any grid row has text in column 9. The loop checks every row without
        /// stopping early, and a grid with only row 0 returns false.
        /// </summary>
        private bool HaySodas()
        {
            bool retorno = false;
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                if (Grilla.Cell(i, 9).Text != "") retorno = true;
            }
            return retorno;
        }
        /// <summary>
        /// The same scan as HaySodas, over column 6.
        /// </summary>
        private bool HayHamburguesas()
        {
            bool retorno = false;
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                if (Grilla.Cell(i, 6).Text != "") retorno = true;
            }
            return retorno;
        }

        private DataTable CrearDetalle(FlexCell.Grid flex, bool nuevoSistemaFacturacion)
        {
            DataTable dt = new DataTable();

            if (nuevoSistemaFacturacion)
            {
                dt.Columns.Add("DESCRIPCION");
                dt.Columns.Add("CANTIDAD");
                dt.Columns.Add("UNIT");
                dt.Columns.Add("IMPORTE");
                dt.Columns.Add("CODIGO");

                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    if (flex.Cell(i, 5).Text.Trim() != "")
                        if (Convert.ToDouble(flex.Cell(i, 5).Text) != 0)
                        {
                            DataRow r = dt.NewRow();

                            // The description comes from column 10, not from the order text in
                            // column 3.
                            r["DESCRIPCION"] = flex.Cell(i, 10).Text; ;
                            r["CANTIDAD"] = flex.Cell(i, 2).Text;
                            r["UNIT"] = flex.Cell(i, 4).Text;
                            r["IMPORTE"] = flex.Cell(i, 5).Text;
                            r["CODIGO"] = flex.Cell(i, 1).Text;

                            dt.Rows.Add(r);
                        }
                }
            }
            else
            {
                dt.Columns.Add("DESCRIPCION");
                dt.Columns.Add("CANTIDAD");
                dt.Columns.Add("UNIT");
                dt.Columns.Add("IMPORTE");

                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    if (flex.Cell(i, 5).Text.Trim() != "")
                        if (Convert.ToDouble(flex.Cell(i, 5).Text) != 0)
                        {
                            DataRow r = dt.NewRow();

                            r["DESCRIPCION"] = flex.Cell(i, 10).Text; ;
                            r["CANTIDAD"] = flex.Cell(i, 2).Text;
                            r["UNIT"] = flex.Cell(i, 4).Text;
                            r["IMPORTE"] = flex.Cell(i, 5).Text;

                            dt.Rows.Add(r);
                        }
                }
            }

            return dt;
        }

        /// <summary>
        /// Works like CrearDetalle, but quantity and amount come from the CANTIDAD and ANOTADO
        /// columns of dtFacturDetalle instead of from the grid.
        /// </summary>
        private DataTable CrearDetalleAlratia(FlexCell.Grid flex, DataTable dtFacturDetalle, bool nuevoSistemaFacturacion)
        {
            DataTable dt = new DataTable();

            if (nuevoSistemaFacturacion)
            {
                dt.Columns.Add("DESCRIPCION");
                dt.Columns.Add("CANTIDAD");
                dt.Columns.Add("UNIT");
                dt.Columns.Add("IMPORTE");
                dt.Columns.Add("CODIGO");

                // j advances only on rows that are kept, so dtFacturDetalle must list exactly the
                // kept rows in grid order. If grid rows 1, 3 and 4 pass the test, they take detail
                // rows 0, 1 and 2; a shorter table makes Rows[j] throw.
                int j = 0;

                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    // On this path a row also needs a product code in column 1.
                    if (flex.Cell(i, 5).Text != "" && flex.Cell(i, 1).Text != "")
                        if (Convert.ToDouble(flex.Cell(i, 5).Text) != 0)
                        {
                            DataRow r = dt.NewRow();

                            r["DESCRIPCION"] = flex.Cell(i, 10).Text;
                            r["CANTIDAD"] = dtFacturDetalle.Rows[j]["CANTIDAD"].ToString();
                            r["UNIT"] = flex.Cell(i, 4).Text;
                            r["IMPORTE"] = dtFacturDetalle.Rows[j]["ANOTADO"].ToString();
                            r["CODIGO"] = flex.Cell(i, 1).Text;

                            dt.Rows.Add(r);

                            j++;
                        }
                }
            }
            else
            {
                dt.Columns.Add("DESCRIPCION");
                dt.Columns.Add("CANTIDAD");
                dt.Columns.Add("UNIT");
                dt.Columns.Add("IMPORTE");

                // This path has no blank check, so every grid row needs a numeric amount. It pairs
                // grid row i with detail row i - 1, which needs one detail row per grid row,
                // zero-amount rows included.
                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    if (Convert.ToDouble(flex.Cell(i, 5).Text) != 0)
                    {
                        DataRow r = dt.NewRow();

                        r["DESCRIPCION"] = flex.Cell(i, 10).Text;
                        r["CANTIDAD"] = dtFacturDetalle.Rows[i - 1]["CANTIDAD"].ToString();
                        r["UNIT"] = flex.Cell(i, 4).Text;
                        r["IMPORTE"] = dtFacturDetalle.Rows[i - 1]["ANOTADO"].ToString();

                        dt.Rows.Add(r);
                    }
                }
            }

            return dt;
        }

        private DataTable CrearDetalleUnidad(FlexCell.Grid flex, bool nuevoSistemaFacturacion)
        {
            DataTable dt = new DataTable();
            if (nuevoSistemaFacturacion)
            {
                dt.Columns.Add("DESCRIPCION");
                dt.Columns.Add("CANTIDAD");
                dt.Columns.Add("UNIT");
                dt.Columns.Add("IMPORTE");
                dt.Columns.Add("CODIGO");

                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    if (Convert.ToDouble(flex.Cell(i, 5).Text) != 0)
                    {
                        DataRow r = dt.NewRow();

                        r["DESCRIPCION"] = flex.Cell(i, 3).Text;
                        r["CANTIDAD"] = flex.Cell(i, 2).Text;
                        r["UNIT"] = flex.Cell(i, 4).Text;
                        r["IMPORTE"] = flex.Cell(i, 5).Text;
                        r["CODIGO"] = flex.Cell(i, 1).Text;

                        dt.Rows.Add(r);
                    }
                }
            }
            else
            {
                dt.Columns.Add("DESCRIPCION");
                dt.Columns.Add("CANTIDAD");
                dt.Columns.Add("UNIT");
                dt.Columns.Add("IMPORTE");

                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    if (Convert.ToDouble(flex.Cell(i, 5).Text) != 0)
                    {
                        DataRow r = dt.NewRow();

                        r["DESCRIPCION"] = flex.Cell(i, 10).Text;
                        r["CANTIDAD"] = flex.Cell(i, 2).Text;
                        r["UNIT"] = flex.Cell(i, 4).Text;
                        r["IMPORTE"] = flex.Cell(i, 5).Text;

                        dt.Rows.Add(r);
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// Disables the payment and entry controls; HabilitaCajas re-enables the same set.
        /// </summary>
        private void DeshabilitaCajas()
        {
            ButtonEfectivo.Enabled = false;
            ButtonTarjeta.Enabled = false;
            txtMontoEntregadoBs.Enabled = false;
            txtMontoEntregadoUsd.Enabled = false;
            button2.Enabled = false;
            buttonAgregar.Enabled = false;
            numero_4.Enabled = false;
            txtRazonSocial.Enabled = false;
            button1.Enabled = false;
            button12.Enabled = false;
            buttonCuentasPorCobrar.Enabled = false;
        }

        /// <summary>
        /// Re-enables the controls that DeshabilitaCajas turns off and clears numero_4,
        /// txtRazonSocial and txtsaldo.
        /// </summary>
        private void HabilitaCajas()
        {
            ButtonEfectivo.Enabled = true;
            ButtonTarjeta.Enabled = true;
            buttonCuentasPorCobrar.Enabled = true;
            txtMontoEntregadoBs.Enabled = true;
            txtMontoEntregadoUsd.Enabled = true;
            button2.Enabled = true;
            buttonAgregar.Enabled = true;
            numero_4.Enabled = true;
            txtRazonSocial.Enabled = true;
            button1.Enabled = true;
            button12.Enabled = true;
            numero_4.Text = "";
            txtRazonSocial.Text = "";
            txtsaldo.Text = "";

            // The receivables button is then set again from a varDelivery flag and stays disabled
            // when that flag is true. The flag is read from FacturacionBarras when
            // _VentascodigoBarra and Principal.codigoBarraSinMostrador are both true, and from
            // CamFacturacionExpress otherwise.
            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                if (FacturacionBarras.varDelivery)
                    buttonCuentasPorCobrar.Enabled = false;
                else
                    buttonCuentasPorCobrar.Enabled = true;

            }
            else
            {
                if (CamFacturacionExpress.varDelivery)
                    buttonCuentasPorCobrar.Enabled = false;
                else
                    buttonCuentasPorCobrar.Enabled = true;
            }
        }

        /// <summary>
        /// Builds the receivables detail from every grid row after row 0, whatever its content,
        /// using the same column mapping as CrearDetalle.
        /// </summary>
        private DataTable CrearDetalleCxC(FlexCell.Grid flex)
        {
            DataTable dt = new DataTable();

            dt.Columns.Add("DESCRIPCION");
            dt.Columns.Add("CANTIDAD");
            dt.Columns.Add("UNIT");
            dt.Columns.Add("IMPORTE");

            for (int i = 1; i <= flex.Rows - 1; i++)
            {
                string des = flex.Cell(i, 10).Text;
                string cant = flex.Cell(i, 2).Text;
                string unit = flex.Cell(i, 4).Text;
                string imp = flex.Cell(i, 5).Text;

                if (des == "" && cant == "" && unit == "" && imp == "")
                {
                }

                DataRow r = dt.NewRow();

                r["DESCRIPCION"] = flex.Cell(i, 10).Text;
                r["CANTIDAD"] = flex.Cell(i, 2).Text;
                r["UNIT"] = flex.Cell(i, 4).Text;
                r["IMPORTE"] = flex.Cell(i, 5).Text;

                dt.Rows.Add(r);
            }
            return dt;
        }

        /// <summary>
        /// Keeps the rows that have a product code and pairs them in order with dtFacturDetalle
        /// rows through j, taking quantity and ANOTADO from the detail table. The detail table
        /// needs at least as many rows as there are coded grid rows.
        /// </summary>
        private DataTable CrearDetalleCxCalratia(FlexCell.Grid flex, DataTable dtFacturDetalle)
        {
            DataTable dt = new DataTable();

            dt.Columns.Add("DESCRIPCION");
            dt.Columns.Add("CANTIDAD");
            dt.Columns.Add("UNIT");
            dt.Columns.Add("IMPORTE");

            int j = 0;

            for (int i = 1; i <= flex.Rows - 1; i++)
            {
                if (flex.Cell(i, 1).Text != "")
                {
                    DataRow r = dt.NewRow();

                    r["DESCRIPCION"] = flex.Cell(i, 10).Text;
                    r["CANTIDAD"] = dtFacturDetalle.Rows[j]["CANTIDAD"].ToString();
                    r["UNIT"] = flex.Cell(i, 4).Text;
                    r["IMPORTE"] = dtFacturDetalle.Rows[j]["ANOTADO"].ToString();

                    dt.Rows.Add(r);
                    j++;
                }
            }
            return dt;
        }

        /// <summary>
        /// Returns 0 unless tipoventa is "CUENTAS POR COBRAR"; otherwise it sums column 4 of every
        /// payment row labelled that way.
        /// </summary>
        private double sumaMontoCuentasxCobrar()
        {
            double monto = 0;

            if (tipoventa == "CUENTAS POR COBRAR")
            {
                for (int i = 1; i <= grid1.Rows - 1; i++)
                {
                    if (grid1.Cell(i, 1).Text == "CUENTAS POR COBRAR")
                    {
                        monto = monto + grid1.Cell(i, 4).SingleValue;
                    }
                }
            }
            return monto;
        }
        /// <summary>
        /// Sums the column-4 amounts of payment rows labelled exactly "EFECTIVO", and returns 0
        /// when there are none.
        /// </summary>
        private double sumaMontoEfectivo()
        {
            double monto = 0;

            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "EFECTIVO")
                {
                    monto = monto + grid1.Cell(i, 4).SingleValue;
                }
            }
            return monto;
        }

        /// <summary>
        /// The same sum, for rows labelled exactly "TARJETA".
        /// </summary>
        private double sumaMontoTarjeta()
        {
            double monto = 0;

            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "TARJETA")
                {
                    monto = monto + grid1.Cell(i, 4).SingleValue;
                }
            }
            return monto;
        }
        /// <summary>
        /// Matches by prefix, so any method name starting with "VALE" is counted. For example, rows
        /// "VALE A" with 10 and "VALE B" with 5 give 15.
        /// </summary>
        private double SumaMontoVales()
        {
            double monto = 0;
            string formaPago = "";
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                formaPago = grid1.Cell(i, 1).Text;
                if (formaPago.StartsWith("VALE"))
                {
                    monto = monto + grid1.Cell(i, 4).SingleValue;
                }
            }
            return monto;
        }

        /// <summary>
        /// Writes a PDF copy of an invoice into a per-day folder under the WC_DIR_COPIA directory
        /// and returns true; any exception shows a message box and returns false. Row 0 of dt
        /// supplies the invoice number (column 2) and the date (column 3). Row 0 of dtimp supplies
        /// the printed text (columns 0, 2 and 3).
        /// </summary>
        public static bool generaCopiaDigital(DataTable dt, string num_autoriz, DataTable dtimp)
        {
            try
            {
                string nroFactura = dt.Rows[0][2].ToString();
                string num_control = num_autoriz.ToString();
                string directorio = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_DIR_COPIA", Principal.ListaConfig));

                // c:\xmlpos is the folder the QR image is read from below.
                if (!Directory.Exists(@"c:\xmlpos"))
                {
                    Directory.CreateDirectory(@"c:\xmlpos");
                }

                if (!Directory.Exists(directorio))
                {
                    Directory.CreateDirectory(directorio);
                }

                // The folder name is the year followed by a two-digit month and day from the
                // invoice date, so month 3 and day 9 become "03" and "09". DateTime.Parse uses the
                // current culture, so the stored date text must parse in it.
                string carpeta = DateTime.Parse(dt.Rows[0][3].ToString()).Year.ToString()
                                + (DateTime.Parse(dt.Rows[0][3].ToString()).Month < 10 ? "0" + DateTime.Parse(dt.Rows[0][3].ToString()).Month.ToString() : DateTime.Parse(dt.Rows[0][3].ToString()).Month.ToString())
                                + (DateTime.Parse(dt.Rows[0][3].ToString()).Day < 10 ? "0" + DateTime.Parse(dt.Rows[0][3].ToString()).Day.ToString() : DateTime.Parse(dt.Rows[0][3].ToString()).Day.ToString());

                if (!Directory.Exists(directorio + "\\\\" + carpeta))
                {
                    Directory.CreateDirectory(directorio + "\\\\" + carpeta);
                }

                float tamano_letra = 8;
                

                // The font file is loaded by a relative path, so it must sit in the process's
                // current directory. IDENTITY_H with EMBEDDED embeds the font with Unicode
                // encoding.
                iTextSharp.text.pdf.BaseFont _BaseFont = iTextSharp.text.pdf.BaseFont.CreateFont("./lucon.ttf", iTextSharp.text.pdf.BaseFont.IDENTITY_H, iTextSharp.text.pdf.BaseFont.EMBEDDED);
               

                iTextSharp.text.Document document = new iTextSharp.text.Document();

                // FileMode.Create overwrites an existing copy with the same name, which is built
                // as num_control_nroFactura.PDF inside the day folder.
                iTextSharp.text.pdf.PdfWriter.GetInstance(document, new FileStream(directorio + "\\\\" + carpeta + "\\\\" + num_control.Trim() + "_" + nroFactura.Trim() + ".PDF", FileMode.Create));

                document.Open();

                
                // Content order is a first text block, then the QR image, then two more text
                // blocks, all at size 8.
                document.Add(new iTextSharp.text.Paragraph(dtimp.Rows[0][0].ToString(), new iTextSharp.text.Font(_BaseFont, tamano_letra)));
                iTextSharp.text.Image imagenqr = iTextSharp.text.Image.GetInstance(@"C:\xmlpos\codigoqr.jpg");
                document.Add(imagenqr);
                document.Add(new iTextSharp.text.Paragraph(dtimp.Rows[0][2].ToString(), new iTextSharp.text.Font(_BaseFont, tamano_letra)));
                document.Add(new iTextSharp.text.Paragraph(dtimp.Rows[0][3].ToString(), new iTextSharp.text.Font(_BaseFont, tamano_letra)));

                document.Close();
                document.Dispose();

                return true;

            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, "Mensaje al Usuario");
                return false;
            }
        }

        /// <summary>
        /// Runs a program with its arguments and no window, reads its standard output to the end,
        /// and throws with the captured output when the exit code is not 0.
        /// </summary>
        private static void RunExecutable(string executable, string arguments)
        {
            var startInfo = new System.Diagnostics.ProcessStartInfo(executable, arguments);
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.Verb = "print";
            // UseShellExecute has to be false for RedirectStandardOutput to be allowed.
            startInfo.UseShellExecute = false;
            var p = new System.Diagnostics.Process();
            p.StartInfo = startInfo;
            p.Start();

            StringBuilder stringBuilder = new StringBuilder();
            // Reading until ReadLine returns null waits for the process to close its output. Each
            // line adds a 100 ms pause, so 50 lines add about 5 seconds.
            using (StreamReader reader = p.StandardOutput)
            {
                string line = reader.ReadLine();
                while (line != null)
                {
                    stringBuilder.Append(line);
                    stringBuilder.Append(Environment.NewLine);
                    line = reader.ReadLine();

                    Thread.Sleep(100);
                }
            }

            if (p.ExitCode != 0)
            {
                throw new Exception(string.Format("\"{0}\" exited with ExitCode {1}. Output: {2}", executable, p.ExitCode, stringBuilder.ToString()));
            }

            p.Close();
            p.Dispose();
        }
        /// <summary>
        /// Prints the contents of a text file to the printer named by CreaTicket.NombreImpresora,
        /// in the system default font, splitting the text across pages.
        /// </summary>
        private void ImprimirDocumentoSinAbrirlo(string archivo)
        {
            using (StreamReader sr = new StreamReader(archivo))
            {
                PrintDocument pd = new PrintDocument();
                pd.PrinterSettings.PrinterName = Funciones.CreaTicket.NombreImpresora();
                string contenido = sr.ReadToEnd();
                // Each page call measures how many characters fit inside the margins, draws them
                // and drops them from contenido. For example, 5000 characters at 2000 per page
                // print as 2000, 2000 and 1000 over three pages. The caracteres > 0 test ends the
                // job when nothing fits, which would otherwise request pages forever.
                pd.PrintPage += (s, ev) =>
                {
                    int caracteres, lineas;
                    ev.Graphics.MeasureString(contenido, System.Drawing.SystemFonts.DefaultFont, ev.MarginBounds.Size, System.Drawing.StringFormat.GenericTypographic, out caracteres, out lineas);
                    ev.Graphics.DrawString(contenido.Substring(0, caracteres), System.Drawing.SystemFonts.DefaultFont, System.Drawing.Brushes.Black, ev.MarginBounds, System.Drawing.StringFormat.GenericTypographic);
                    contenido = contenido.Substring(caracteres);
                    ev.HasMorePages = caracteres > 0 && contenido.Length > 0;
                };
                pd.Print();
                sr.Close();
            }
        }

        /// <summary>
        /// Returns a new, empty table named "dtComandas" with eleven typed columns; no rows are
        /// added here.
        /// </summary>
        private DataTable TablaCOmandasEnPantalla()
        {
            DataTable dtPantallasComandas;

            dtPantallasComandas = new DataTable("dtComandas");
            dtPantallasComandas.Columns.Add("COMANDA", typeof(Int32));
            dtPantallasComandas.Columns.Add("CANTIDAD", typeof(Int32));
            dtPantallasComandas.Columns.Add("COD_PRODUCTO", typeof(String));
            dtPantallasComandas.Columns.Add("FECHA_HORA", typeof(DateTime));
            dtPantallasComandas.Columns.Add("TEXTO", typeof(String));
            dtPantallasComandas.Columns.Add("ENTREGADO", typeof(Boolean));
            dtPantallasComandas.Columns.Add("COD_PUNTO_DE_VENTA", typeof(String));
            dtPantallasComandas.Columns.Add("DELIVERY", typeof(Boolean));
            dtPantallasComandas.Columns.Add("FACTURA_ANULADA", typeof(Boolean));
            dtPantallasComandas.Columns.Add("PANTALLA", typeof(String));
            dtPantallasComandas.Columns.Add("FACTURA", typeof(Int32));

            return dtPantallasComandas;
        }

        /// <summary>
        /// Passes the product code and sale point straight to the controller lookup and returns its
        /// table.
        /// </summary>
        private DataTable PantallasParaProductos(string codigo, string _CodPuntoVenta)
        {
            return _FacturarControlador.oobtienePantallasdeProducto(codigo, _CodPuntoVenta);
        }

        /// <summary>
        /// Writes to the line display: the numero_4 text on the first line, then either the razón
        /// social or the numero_4 text again. Any exception is swallowed, so display errors never
        /// reach the user.
        /// </summary>
        private void FindMostrarDatos()
        {
            try
            {
                bool isCustomGlyphSupported = display.CapCustomGlyph;

                isCustomGlyphSupported = true;

                // When the device supports custom glyphs, glyph 77 is defined from a byte array
                // sized for the device. Each glyph row needs GlyphWidth / 8 bytes rounded up,
                // multiplied by GlyphHeight. Example: width 5 and height 7 give 0 + 1 = 1 byte per
                // row and 7 bytes in all.
                if (display.CapCustomGlyph)
                {
                    int bytes = (display.GlyphWidth / 8);

                    if ((display.GlyphWidth % 8) > 0)
                    {
                        bytes++;
                    }

                    bytes *= display.GlyphHeight;

                    byte[] glyphData = new byte[bytes];

                    for (int index = 0; index < bytes; ++index)
                    {
                        // Fills the array with a repeating pattern: every third byte (index 0, 3,
                        // 6, ...) gets one value and the rest get another.
                        glyphData[index] = (byte)((index % 3 == 0) ? 0x2A : 0x20);
                    }

                    display.DefineGlyph(77, glyphData);
                }

                // For every text, it is possible to select its attribute
                DisplayTextMode normalText = (DisplayTextMode)Enum.Parse(typeof(DisplayTextMode), "Normal");

                // The literal tokens ESC, CRLF and CR become control characters 27, 10 and 13.
                // CRLF must be replaced before CR, or "CRLF" would turn into character 13 followed
                // by "LF".
                string textoUno = numero_4.Text.Replace("ESC", ((char)27).ToString())
                                            .Replace("CRLF", ((char)10).ToString())
                                            .Replace("CR", ((char)13).ToString());

                textoUno += "\n\r";

                // A text box showing a bound DataRowView displays its type name,
                // "System.Data.DataRowView"; in that case only the first line is shown.
                if (txtRazonSocial.Text != "System.Data.DataRowView")
                {
                    string cliente = txtRazonSocial.Text;
                    string monto = numero_4.Text;
                    // If either field is empty, the amount text is used, even if it is empty
                    // itself; otherwise the client name is used.
                    if (cliente == "" || monto == "")
                    {
                        textoUno += monto.Replace("ESC", ((char)27).ToString())
                                            .Replace("CRLF", ((char)10).ToString())
                                            .Replace("CR", ((char)13).ToString());
                    }
                    else
                    {
                        textoUno += cliente.Replace("ESC", ((char)27).ToString())
                                            .Replace("CRLF", ((char)10).ToString())
                                            .Replace("CR", ((char)13).ToString());
                    }
                }
                
                // The display is cleared first so the new text replaces what was shown.
                display.ClearText();

                display.DisplayText(textoUno, normalText);
            } catch (Exception)
            {
            }
        }

        #endregion
    }
}
