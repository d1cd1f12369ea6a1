/*
 * Prints kitchen order tickets for the order held in a FlexCell grid, builds a table of piece and
 * flavour statistics from the same rows, fills the combo submenu buttons page by page, and checks
 * how many combo items have been chosen. Grid rows are read by column: column 11 holds "L" or "P"
 * and decides whether a row goes under the LOCAL or the LLEVAR heading, columns 2 and 3 carry
 * quantity and text, and columns 14 to 16 link combo parts to their parent. The printing and
 * statistics code rebuilds the shared _ArrayNumero and _ArrayTexto fields for every grid row and
 * reads them back before the next row overwrites them. ArmaSubMenuKombos and
 * ArmaSubMenuKombosEspecial must run before their Construccion counterparts, which only read the
 * name, image, colour and child arrays those methods fill. The validation methods compare a
 * configured or parent quantity with the sum of quantities already in grid1, and some of them
 * re-enable buttons when a combo is complete.
 */
using DataAccessLayer;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using BusinessLogic;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionExpress : Form
    {
        //INICIO MODULO impresion comanda
        private void ModuloImpresionComanda(FlexCell.Grid gridflex, string NoPedido, string Cajero, string PuntoVenta, bool EsVale, string NombreClienteVale, bool EsCxC, string NombreClienteCxC, bool EsDelivery, string NombreCliente)
        {
            // Nothing is printed unless the WL_COMANDA setting converts to true; a value that
            // Convert.ToBoolean cannot parse throws here.
            if (Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_COMANDA", Principal.ListaConfig)) == true)
            {
                string PuertoImpresoraPredeterminada;
                string NombreImpresoraPredeterminada;
                string CodigoPuntodeVenta = "";
                int ContadorLoop = 2;
                int ContadorVacio;
                // The point of sale code comes from the first row returned for the logged-in user,
                // and falls back to "01" when there are no rows.
                DataTable TablaPuntoVent = _FacturarControlador.ObtieneCodPuntodeVenta(Principal.idUsuarioPrincipal);
                if (TablaPuntoVent.Rows.Count > 0)
                    CodigoPuntodeVenta = TablaPuntoVent.Rows[0][0].ToString();
                else
                    CodigoPuntodeVenta = "01";
                bool Imprimir = true;
                bool Imprimir2 = true;

                System.DateTime FechaServidor;
                FechaServidor = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();

                // When WL_IMP_COMANDAP is true, one pass prints to the default printer
                // (CreaTicket(true, "")). Otherwise there is one pass for each printer row
                // configured for this point of sale, and with no printer rows nothing is printed.
                bool ComandaUnica = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_IMP_COMANDAP", Principal.ListaConfig));

                DataTable dt = new DataTable();
                int cont;

                if (ComandaUnica == true)
                    cont = 1;
                else
                {
                    dt = _FacturarControlador.ObtieneImpresorasaUtilizar(CodigoPuntodeVenta);
                    cont = dt.Rows.Count;
                }

                // i is 1-based, so the printer row for pass i is dt.Rows[i - 1]; dt is left empty
                // when ComandaUnica is true and is not read in that case.
                for (int i = 1; i <= cont; i++)
                {
                    // Both values are reset for each printer, so a printed item mark from one
                    // printer does not carry over to the next.
                    ContadorLoop = 2;
                    ContadorVacio = 0;
                    Boolean TieneValor = false, TieneValorLlevar = false;

                    // Pass j = 1 handles "L" rows and pass j = 2 handles "P" rows, giving separate
                    // tickets. Trace: with both kinds present, j = 1 prints a LOCAL ticket and the
                    // next iteration prints a LLEVAR ticket. With no "L" rows, j is bumped to 2 at
                    // once and the "P" check runs in the same iteration. With neither kind, j ends
                    // at 3 and nothing prints.
                    for (int j = 1; j <= 2; j++)
                    {
                        if (j == 1)
                        {
                            TieneValor = false;
                            TieneValorLlevar = false;
                            for (int i2 = 1; i2 <= (gridflex.Rows - 1); i2++)
                            {
                                // On a match, moving i2 to the last index ends the scan once the
                                // loop increments, because only the presence of one row matters.
                                if (gridflex.Cell(i2, 11).Text.Trim() == "L")
                                {
                                    TieneValor = true;
                                    i2 = gridflex.Rows - 1;
                                }
                            }
                            if (TieneValor)
                            {
                                j = j;
                            }
                            else
                            {
                                // Skipping straight to 2 lets the "P" scan run in this same
                                // iteration instead of wasting one with nothing to print.
                                j++;
                            }
                        }
                        if (j == 2)
                        {
                            // Resetting both flags keeps the second ticket from also printing the
                            // "L" rows found in the first pass.
                            TieneValor = false;
                            TieneValorLlevar = false;
                            for (int i2 = 1; i2 <= (gridflex.Rows - 1); i2++)
                            {
                                if (gridflex.Cell(i2, 11).Text.Trim() == "P")
                                {
                                    TieneValorLlevar = true;
                                    i2 = gridflex.Rows - 1;
                                }
                            }
                            if (TieneValorLlevar)
                            {
                                j = j;
                            }
                            else
                            {
                                // Pushing j past 2 makes both flags false for this iteration and
                                // ends the loop without a ticket.
                                j++;
                            }
                        }
                        // Because each scan resets both flags, at most one of them is true here,
                        // and each ticket carries only one section.
                        if (TieneValor || TieneValorLlevar)
                        {
                            CommonClass.Funciones.CreaTicket dk;
                            if (ComandaUnica != true)
                            {
                                // Column 0 of the printer row is an alias that is resolved to a
                                // port, and column 2 is the name printed under the header.
                                PuertoImpresoraPredeterminada = dt.Rows[i - 1][0].ToString();
                                NombreImpresoraPredeterminada = dt.Rows[i - 1][2].ToString();

                                PuertoImpresoraPredeterminada = CommonClass.Funciones.RutaImpresoraporAlias(PuertoImpresoraPredeterminada);
                                dk = new CommonClass.Funciones.CreaTicket(false, PuertoImpresoraPredeterminada);
                            }
                            else
                            {
                                PuertoImpresoraPredeterminada = "";
                                NombreImpresoraPredeterminada = "";
                                dk = new CommonClass.Funciones.CreaTicket(true, PuertoImpresoraPredeterminada);
                            }

                            System.DateTime FechaApertura;
                            // The date on the ticket comes from FechaHAbCaj(0) and is printed in
                            // short date format.
                            FechaApertura = _FacturarControlador.FechaHAbCaj(0);

                            dk.TextoCentro(Principal.nombreEmpresa);
                            dk.TextoCentro("Nro. Pedido: " + NoPedido);
                            dk.TextoIzquierda("Cajero: " + Cajero);
                            dk.TextoIzquierda("Fecha: " + FechaApertura.ToShortDateString());
                            dk.LineasGuion();
                            dk.TextoCentro("RAZON SOCIAL");
                            // The company name text is read from the textbox of the shared
                            // CamFacturarExpress.frmCamFacturarExpress form instance, not from
                            // this form.
                            dk.ImpresionInicio(CamFacturarExpress.frmCamFacturarExpress.txtRazonSocial.Text.Trim());
                            dk.LineasGuion();
                            dk.TextoCentro(NombreImpresoraPredeterminada);

                            if (EsVale)
                                dk.TextoCentro("VALE");

                            if (EsCxC)
                                dk.TextoCentro("CUENTAS POR COBRAR");

                            dk.AgregaSaltoLinea();

                            // The heading flags are reset for each ticket, so a LOCAL or LLEVAR
                            // heading is printed once, above the first matching row only.
                            Imprimir = true;
                            Imprimir2 = true;

                            if (TieneValor)
                            {

                                for (int i2 = 1; i2 <= (gridflex.Rows - 1); i2++)
                                {
                                    if (gridflex.Cell(i2, 11).Text.Trim() == "L")
                                    {
                                        if (Imprimir)
                                        {
                                            dk.TextoCentro("-------LOCAL-------");
                                            Imprimir = false;
                                        }
                                        // Each item line is the quantity from column 2 followed by
                                        // the text from column 3.
                                        dk.ImpresionInicio(gridflex.Cell(i2, 2).Text + " " + gridflex.Cell(i2, 3).Text);
                                        // Marks that at least one item line was written. Without
                                        // this mark the customer block, the print call and the cut
                                        // below are skipped.
                                        ContadorVacio = 1;
                                    }
                                }
                            }

                            if (TieneValorLlevar)
                            {
                                for (int i2 = 1; i2 <= (gridflex.Rows - 1); i2++)
                                {
                                    if (gridflex.Cell(i2, 11).Text.Trim() == "P")
                                    {
                                        if (Imprimir2)
                                        {
                                            dk.TextoCentro("-------LLEVAR-------");
                                            Imprimir2 = false;
                                        }
                                        dk.ImpresionInicio(gridflex.Cell(i2, 2).Text + " " + gridflex.Cell(i2, 3).Text);
                                        ContadorVacio = 1;
                                    }
                                }
                            }
                            // The customer blocks for vale, accounts receivable and delivery are
                            // independent, so more than one can print if more than one flag is
                            // set.
                            if (ContadorVacio == 1)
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

                                if (EsDelivery)
                                {
                                    dk.TextoCentro("DATOS CLIENTE");
                                    dk.TextoCentro("Nombre: " + NombreCliente);
                                    dk.LineasGuion();
                                }

                                // ImprimirTodo sends the built ticket and CortaTicket then cuts
                                // it; both run once per ticket.
                                dk.ImprimirTodo();
                                dk.CortaTicket();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prints one ticket for every printer configured for the point of sale, without checking
        /// WL_COMANDA. Each ticket has a LOCAL section and a LLEVAR section, and each shows only
        /// the component codes that ObtieneProductoValido accepts for that printer. A printer
        /// ticket is sent only when at least one component passed that check.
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
            // Same lookup as in ModuloImpresionComanda: first row for the current user, "01" when
            // there are none.
            DataTable TablaPuntoVent = _FacturarControlador.ObtieneCodPuntodeVenta(Principal.idUsuarioPrincipal);
            if (TablaPuntoVent.Rows.Count > 0)
                CodigoPuntodeVenta = TablaPuntoVent.Rows[0][0].ToString();
            else
                CodigoPuntodeVenta = "01";

            bool ComandaLocal = true;
            bool ComandaLlevar = true;
            DataTable dt = _FacturarControlador.ObtieneImpresorasaUtilizar(CodigoPuntodeVenta);
            cont = dt.Rows.Count;

            for (int iContador = 1; iContador <= cont; iContador++)
            {
                ContadorLoop = 2;
                // Reset for each printer, so a printer with no valid product on this order gets no
                // ticket at all.
                Vacio_validar = false;

                PuertoImpresoraPredeterminada = dt.Rows[iContador - 1][0].ToString();
                NombreImpresoraPredeterminada = dt.Rows[iContador - 1][2].ToString();

                // Column 0 is resolved from an alias to a port, and column 1 is parsed as an int
                // and used below to filter products for this printer.
                PuertoImpresoraPredeterminada = CommonClass.Funciones.RutaImpresoraporAlias(PuertoImpresoraPredeterminada);
                CommonClass.Funciones.CreaTicket dk = new CommonClass.Funciones.CreaTicket(false, PuertoImpresoraPredeterminada);
                dk.TextoCentro(Principal.nombreEmpresa);
                dk.TextoCentro("Nro. Pedido: " + NoPedido);
                dk.TextoIzquierda("Cajero: " + Cajero);
                // Unlike the comanda ticket, this one prints the full server date and time plus
                // the point of sale name.
                dk.TextoIzquierda("Fecha: " + ConfigControlador.ObtieneFechaHoraServidor().ToString());
                dk.TextoIzquierda("Punto de Venta: " + PuntoVenta);
                dk.TextoCentro(NombreImpresoraPredeterminada);

                if (EsVale)
                    dk.TextoCentro("VALE");

                if (EsCxC)
                    dk.TextoCentro("CUENTAS POR COBRAR");

                dk.AgregaSaltoLinea();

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
                        // The 100-slot arrays are recreated for every grid row, so nothing from
                        // the previous row survives. EstadisticaPresas fills the same fields in
                        // the same way.
                        _ArrayNumero = new string[100];
                        _ArrayTexto = new string[100];
                        _ContadorNumero = 1;
                        _ContadorTexto = 1;
                        // The row's quantity (column 2) and product code (column 1) are the first
                        // entries; the texts in columns 8 and 9, when present, are handed to
                        // FuncionClave.
                        _ArrayNumero[ContadorNumero++] = gridflex.Cell(i2, 2).Text;
                        _ArrayTexto[ContadorTexto++] = gridflex.Cell(i2, 1).Text;
                        if (gridflex.Cell(i2, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(i2, 8).Text);
                            _ContadorNumero++;
                            _ContadorTexto++;
                        }
                        if (gridflex.Cell(i2, 9).Text != "")
                            FuncionClave(gridflex.Cell(i2, 9).Text);

                        // Each code is trimmed and then replaced by the presa code when
                        // ObtieneCodigoPresas returns a row, and by the flavour code when
                        // ObtieneCodigoSabores returns one. When both return rows, the flavour
                        // code is kept because it is assigned last.
                        for (int i = 1; i <= CuentaTextos(Texto); i++)
                        {
                            _ArrayTexto[i] = _ArrayTexto[i].Trim();

                            DataTable dtPresa = _FacturarControlador.ObtieneCodigoPresas(Texto[i]);
                            DataTable dtSabor = _FacturarControlador.ObtieneCodigoSabores(Texto[i]);
                            if (dtPresa.Rows.Count > 0)
                                _ArrayTexto[i] = dtPresa.Rows[0][0].ToString();
                            if (dtSabor.Rows.Count > 0)
                                _ArrayTexto[i] = dtSabor.Rows[0][0].ToString();
                        }

                        for (int i2a = 1; i2a <= CuentaTextos(Texto); i2a++)
                        {
                            // A code that returns no row for this printer's id is skipped on this
                            // ticket. Otherwise column 0 of the result is the text to print and
                            // column 3 is a group number.
                            DataTable dt1 = _FacturarControlador.ObtieneProductoValido(int.Parse(dt.Rows[iContador - 1][1].ToString()), Texto[i2a]);

                            if (dt1.Rows.Count > 0)
                            {
                                Vacio_validar = true;
                                TextoProducto = dt1.Rows[0][0].ToString();
                                // Group "1" prints each item on its own line. Any other group
                                // collects consecutive items with the same group into Texto1,
                                // separated by two spaces. Example: groups 2, 2, 3 give the line "
                                // 1 A  1 B  ", then the group change flushes it and starts a new
                                // line with the group-3 item.
                                if (dt1.Rows[0][3].ToString() == "1")
                                {
                                    if (_ArrayNumero[i2a] == null)
                                        dk.ImpresionInicio(TextoProducto);
                                    else
                                        dk.ImpresionInicio(_ArrayNumero[i2a] + " " + TextoProducto);
                                }
                                else
                                {
                                    // ContadorLoop starts at 2, so the first group-2 item joins
                                    // the still empty Texto1 without a flush.
                                    if (ContadorLoop == int.Parse(dt1.Rows[0][3].ToString()))
                                    {
                                        if (_ArrayNumero[i2a] == null)
                                            Texto1 = Texto1 + TextoProducto + "  ";
                                        else
                                            Texto1 = Texto1 + _ArrayNumero[i2a] + " " + TextoProducto + "  ";
                                    }
                                    else
                                    {
                                        if (Texto1 != "")
                                            dk.ImpresionInicio("  " + Texto1);
                                        Texto1 = "";
                                        if (_ArrayNumero[i2a] == null)
                                            Texto1 = Texto1 + TextoProducto + "  ";
                                        else
                                            Texto1 = Texto1 + _ArrayNumero[i2a] + " " + TextoProducto + "  ";
                                        // The new group is remembered so that following items with
                                        // the same group join this line.
                                        ContadorLoop = int.Parse(dt1.Rows[0][3].ToString());
                                    }

                                    // On the last slot of the arrays the pending line is flushed
                                    // and the group reset, so nothing is left waiting for the next
                                    // grid row.
                                    if (CuentaTextos(_ArrayTexto) == i2a)
                                    {
                                        if (Texto1 != "")
                                            dk.ImpresionInicio("  " + Texto1);
                                        Texto1 = "";
                                        ContadorLoop = 2;
                                    }
                                }
                            }
                        }
                        // This final flush covers a last component that was rejected for this
                        // printer, which would otherwise leave its group's line unprinted.
                        if (Texto1 != "")
                            dk.ImpresionInicio("  " + Texto1);
                        Texto1 = "";
                        ContadorLoop = 2;
                        // Column 12 text, when present, is printed on its own line after the row's
                        // components.
                        if (gridflex.Cell(i2, 12).Text != "")
                            dk.ImpresionInicio(gridflex.Cell(i2, 12).Text);
                    }
                }

                // Same processing as the LOCAL loop, applied to "P" rows under the LLEVAR heading;
                // ContadorLoop and Texto1 were reset after the last LOCAL row.
                for (int i2 = 1; i2 <= (gridflex.Rows - 1); i2++)
                {
                    if (gridflex.Cell(i2, 11).Text.Trim() == "P")
                    {
                        if (ComandaLlevar)
                        {
                            dk.TextoCentro("-------LLEVAR-------");
                            ComandaLlevar = false;
                        }
                        _ArrayNumero = new string[100];
                        _ArrayTexto = new string[100];
                        _ContadorNumero = 1;
                        _ContadorTexto = 1;
                        _ArrayNumero[ContadorNumero++] = gridflex.Cell(i2, 2).Text;
                        _ArrayTexto[ContadorTexto++] = gridflex.Cell(i2, 1).Text;
                        if (gridflex.Cell(i2, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(i2, 8).Text);
                            _ContadorNumero++;
                            _ContadorTexto++;
                        }
                        if (gridflex.Cell(i2, 9).Text != "")
                            FuncionClave(gridflex.Cell(i2, 9).Text);


                        for (int i = 1; i <= CuentaTextos(_ArrayTexto); i++)
                        {
                            _ArrayTexto[i] = _ArrayTexto[i].Trim();

                            DataTable dtPresa = _FacturarControlador.ObtieneCodigoPresas(_ArrayTexto[i]);
                            DataTable dtSabor = _FacturarControlador.ObtieneCodigoSabores(_ArrayTexto[i]);
                            if (dtPresa.Rows.Count > 0)
                                _ArrayTexto[i] = dtPresa.Rows[0][0].ToString();
                            if (dtSabor.Rows.Count > 0)
                                _ArrayTexto[i] = dtSabor.Rows[0][0].ToString();
                        }

                        for (int i2a = 1; i2a <= CuentaTextos(_ArrayTexto); i2a++)
                        {
                            DataTable dt1 = _FacturarControlador.ObtieneProductoValido(int.Parse(dt.Rows[iContador - 1][1].ToString()), Texto[i2a]);

                            if (dt1.Rows.Count > 0)
                            {
                                Vacio_validar = true;
                                TextoProducto = dt1.Rows[0][0].ToString();

                                if (dt1.Rows[0][3].ToString() == "1")
                                {
                                    if (_ArrayNumero[i2a] == null)
                                        dk.ImpresionInicio(TextoProducto);
                                    else
                                        dk.ImpresionInicio(Numero[i2a] + " " + TextoProducto);
                                }
                                else
                                {
                                    if (ContadorLoop == int.Parse(dt1.Rows[0][3].ToString()))
                                    {
                                        if (_ArrayNumero[i2a] == null)
                                            Texto1 = Texto1 + TextoProducto + "  ";
                                        else
                                            Texto1 = Texto1 + _ArrayNumero[i2a] + " " + TextoProducto + "  ";
                                    }
                                    else
                                    {
                                        if (Texto1 != "")
                                            dk.ImpresionInicio("  " + Texto1);
                                        Texto1 = "";
                                        if (_ArrayNumero[i2a] == null)
                                            Texto1 = Texto1 + TextoProducto + "  ";
                                        else
                                            Texto1 = Texto1 + _ArrayNumero[i2a] + " " + TextoProducto + "  ";
                                        ContadorLoop = int.Parse(dt1.Rows[0][3].ToString());
                                    }

                                    if (CuentaTextos(_ArrayTexto) == i2a)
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

                // Only a ticket with at least one valid product gets the customer block, is sent
                // and is cut; otherwise the built ticket is discarded.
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
        //stadistica de presas estadisticapresas
        private DataTable EstadisticaPresas(FlexCell.Grid gridflex, string NumAutorizacion, int Factura)
        {
            // Each grid row rebuilds the shared arrays and replaces their codes with presa or
            // flavour codes. The table gets that row's pieces from the arrays before the next
            // row rebuilds them.
            DataTable check = _TransferenciaControlador.ESTADISTICA_PRESAS_SABORESDataTable();
            for (int i = 1; i <= (gridflex.Rows - 1); i++)
            {
                _ArrayNumero = new string[100];
                _ArrayTexto = new string[100];
                _ContadorNumero = 1;
                _ContadorTexto = 1;
                _ArrayNumero[ContadorNumero++] = gridflex.Cell(i, 2).Text;
                _ArrayTexto[ContadorTexto++] = gridflex.Cell(i, 1).Text;
                if (gridflex.Cell(i, 8).Text != "")
                {
                    FuncionClave(gridflex.Cell(i, 8).Text);
                    _ContadorNumero++;
                    _ContadorTexto++;
                }
                if (gridflex.Cell(i, 9).Text != "")
                    FuncionClave(gridflex.Cell(i, 9).Text);

                for (int i2 = 1; i2 <= CuentaTextos(Texto); i2++)
                {
                    _ArrayTexto[i2] = _ArrayTexto[i2].Trim();

                    DataTable dtPresa = _FacturarControlador.ObtieneCodigoPresas(_ArrayTexto[i2]);
                    DataTable dtSabor = _FacturarControlador.ObtieneCodigoSabores(_ArrayTexto[i2]);
                    if (dtPresa.Rows.Count > 0)
                        _ArrayTexto[i2] = dtPresa.Rows[0][0].ToString();
                    if (dtSabor.Rows.Count > 0)
                        _ArrayTexto[i2] = dtSabor.Rows[0][0].ToString();
                }
            // Check restarts at 2 for each grid row, because slot 1 holds the row's own quantity
            // and product code.
            int Check = 2;
            // Builds one row per filled slot, from 2 up to the first null slot. Slot 1 supplies
            // CANTIDAD and COD_PRODUCTO for every row. If slot 2 is empty, that grid row adds
            // no rows.
            while (_ArrayTexto[Check] != null)
            {

                DataRow check1 = check.NewRow();
                check1["NUM_AUTORIZACION"] = NumAutorizacion;
                check1["FACTURA"] = Factura;
                check1["COD_SUCURSAL"] = _CodSucursal;
                // int.Parse throws if the column 2 quantity is not a whole number, for example
                // "1.5" or an empty cell.
                check1["CANTIDAD"] = int.Parse(_ArrayNumero[1]); //cantidad de compra
                check1["COD_PRODUCTO"] = _ArrayTexto[1];
                // A component without its own quantity counts as 1. Example: slots 2 = ("2", X)
                // and 3 = (null, Y) give rows with CANTIDAD_PRESAS 2 for X and 1 for Y.
                if (_ArrayNumero[Check] != null)
                    check1["CANTIDAD_PRESAS"] = int.Parse(_ArrayNumero[Check]); //cantidad de cada presa
                else
                    check1["CANTIDAD_PRESAS"] = 1; //cantidad de cada presa
                check1["COD_PRESA_SABOR"] = _ArrayTexto[Check];
                check.Rows.Add(check1);
                Check++;
            }
            }
            // The table is returned unsaved, with one row per component of every grid row.
            return check;
        }

        /// <summary>
        /// Returns true when any row after the header has text in column 6. The scan goes through
        /// all rows, and an empty grid gives false.
        /// </summary>
        private bool HayHamburguesas()
        {
            bool HayHambu = false;
            for (int i = 1; i <= (grid1.Rows - 1); i++)
            {

                if (grid1.Cell(i, 6).Text != "")
                    HayHambu = true;

            }
            return HayHambu;
        }
        /// <summary>
        /// Same test on column 9, but the scan stops at the first non-empty cell.
        /// </summary>
        private bool HaySodas()
        {
            bool HaySodas = false;
            for (int i = 1; i <= (grid1.Rows - 1); i++)
            {

                if (grid1.Cell(i, 9).Text != "")
                {
                    HaySodas = true;
                    break;
                }
            }
            return HaySodas;
        }
        /// <summary>
        /// Copies every grid row after the header into an untyped table, so quantity, unit price
        /// and amount are kept as the grid's display text.
        /// </summary>
        private DataTable CrearDetalleCxC(FlexCell.Grid flex)
        {
            DataTable Detalle = new DataTable();
            Detalle.Columns.Add("DESCRIPCION");
            Detalle.Columns.Add("CANTIDAD");
            Detalle.Columns.Add("UNIT");
            Detalle.Columns.Add("IMPORTE");
            for (int i = 1; i <= (flex.Rows - 1); i++)
            {
                DataRow Linea1 = Detalle.NewRow();
                Linea1["DESCRIPCION"] = flex.Cell(i, 3).Text;
                Linea1["CANTIDAD"] = flex.Cell(i, 2).Text;
                Linea1["UNIT"] = flex.Cell(i, 4).Text;
                Linea1["IMPORTE"] = flex.Cell(i, 5).Text;
                Detalle.Rows.Add(Linea1);
            }
            return Detalle;
        }

        /// <summary>
        /// Returns 1 when every row's column 13 matches row 1, and 2 as soon as a different value
        /// is found, because the loop breaks at the first change. Example: values A, A, B, C give
        /// 2.
        /// </summary>
        private int facturaNumerodeEmpresas()
        {
            int Numerodeempresas = 1;
            string idempresa = grid1.Cell(1, 13).Text;
            for (int j = 2; j < grid1.Rows; j++)
            {
                if (idempresa != grid1.Cell(j, 13).Text)
                {
                    idempresa = grid1.Cell(j, 13).Text;
                    Numerodeempresas++;
                    break;
                }
            }
            return Numerodeempresas;
        }

        /// <summary>
        /// Any exception raised while clearing the display is swallowed, so a failure here does not
        /// stop the caller.
        /// </summary>
        private void FindLimpiarLED()
        {
            try
            {
                display.ClearText();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Buttons 35 to 44 are the ten combo submenu buttons, and all of them are shown.
        /// </summary>
        private void ApareceBotonesCombo()
        {
            for (int i = 35; i <= 44; i++)
            {
                _ArrayBtn[i].Visible = true;
            }
        }
        /// <summary>
        /// Only buttons with empty text are hidden, so slots that ConstruccionSubMenuKombos filled
        /// stay visible.
        /// </summary>
        private void DesapareceBotonesCombo()
        {
            for (int i = 35; i <= 44; i++)
            {
                if (_ArrayBtn[i].Text == "")
                    _ArrayBtn[i].Visible = false;
            }
        }

        /// <summary>
        /// Buttons 45 to 49 are the five special combo buttons.
        /// </summary>
        private void ApareceBotonesComboEspecial()
        {
            for (int i = 45; i <= 49; i++)
            {
                _ArrayBtn[i].Visible = true;
            }
        }
        private void DesapareceBotonesComboEspecial()
        {
            for (int i = 45; i <= 49; i++)
            {
                if (_ArrayBtn[i].Text == "")
                    _ArrayBtn[i].Visible = false;
            }
        }

        /// <summary>
        /// Fills the level-3 arrays with the active (column 4 = "1") children of padre, in table
        /// order, at 1-based positions _Contador3 + 1. For each entry, a file name in column 10
        /// takes precedence over a colour in column 17; otherwise only the name and the child code
        /// are stored.
        /// </summary>
        private void ArmaSubMenuKombos(string padre)
        {
            DataTable dtMenu = _MenuVentasControlador.ObtieneTablaMenuVentas();
            DataTable s = _MenuVentasControlador.ObtieneServidor();
            _Contador3 = 0;
            // Fresh 200-slot arrays drop the previous parent's entries. Slot 0 stays unused
            // because entries start at 1.
            _ArrayImagen3 = new Bitmap[200];
            _ArrayColor3 = new string[200];
            _ArrayNombre3 = new string[200];
            _ArrayHijo3 = new string[200];
            string Server;
            for (int i = 1; i <= dtMenu.Rows.Count; i++)
            {
                if (dtMenu.Rows[i - 1][1].ToString() == padre && dtMenu.Rows[i - 1][4].ToString() == "1")
                {
                    if (dtMenu.Rows[i - 1][10].ToString() != "")
                    {
                        _ArrayNombre3[_Contador3 + 1] = dtMenu.Rows[i - 1][0].ToString();
                        // The image is loaded from the Imagenes share of the server returned in
                        // the first row of ObtieneServidor; Image.FromFile throws if the file
                        // cannot be read.
                        Server = @"\\" + s.Rows[0][0].ToString() + @"\Imagenes\" + dtMenu.Rows[i - 1][10].ToString();
                        // Names shorter than 12 characters get a 63-pixel-high image, and longer
                        // names get 53 pixels, which leaves more room for the text at the bottom
                        // of the button.
                        if (_ArrayNombre3[_Contador3 + 1].Length < 12)
                            _ArrayImagen3[_Contador3 + 1] = new Bitmap(Image.FromFile(Server), 75, 63);
                        else
                            _ArrayImagen3[_Contador3 + 1] = new Bitmap(Image.FromFile(Server), 75, 53);
                        _ArrayHijo3[_Contador3 + 1] = dtMenu.Rows[i - 1][2].ToString();
                    }
                    else if (dtMenu.Rows[i - 1][17].ToString() != "")
                    {
                        _ArrayNombre3[_Contador3 + 1] = dtMenu.Rows[i - 1][0].ToString();
                        _ArrayHijo3[_Contador3 + 1] = dtMenu.Rows[i - 1][2].ToString();
                        _ArrayColor3[_Contador3 + 1] = dtMenu.Rows[i - 1][17].ToString();
                    }
                    else
                    {
                        _ArrayNombre3[_Contador3 + 1] = dtMenu.Rows[i - 1][0].ToString();
                        _ArrayHijo3[_Contador3 + 1] = dtMenu.Rows[i - 1][2].ToString();
                    }
                    _Contador3++;
                }
            }
        }

        /// <summary>
        /// Shows page _TrackBar3 of the level-3 entries: button i2 shows entry 10 * _TrackBar3 - 9
        /// + (i2 - 35). Example: page 1 maps buttons 35..44 to entries 1..10, and page 2 to entries
        /// 11..20.
        /// </summary>
        private void ConstruccionSubMenuKombos()
        {
            for (int i2 = 35; i2 <= 44; i2++)
            {
                if (_ArrayColor3[(10 * _TrackBar3) - 9 + i2 - 35] != null)
                {
                    _ArrayBtn[i2].Text = _ArrayNombre3[(10 * _TrackBar3) - 9 + i2 - 35];
                    _ArrayBtn[i2].TextAlign = ContentAlignment.BottomCenter;
                    _ArrayBtn[i2].BackColor = ColorTranslator.FromHtml(_ArrayColor3[(10 * _TrackBar3) - 9 + i2 - 35]);
                    _ArrayBtn[i2].Tag = _ArrayHijo3[(10 * _TrackBar3) - 9 + i2 - 35];
                }
                else if (_ArrayImagen3[(10 * _TrackBar3) - 9 + i2 - 35] != null)
                {
                    _ArrayBtn[i2].Text = _ArrayNombre3[(10 * _TrackBar3) - 9 + i2 - 35];
                    _ArrayBtn[i2].TextAlign = ContentAlignment.BottomCenter;
                    _ArrayBtn[i2].Image = _ArrayImagen3[(10 * _TrackBar3) - 9 + i2 - 35];
                    _ArrayBtn[i2].ImageAlign = ContentAlignment.TopCenter;
                    _ArrayBtn[i2].Tag = _ArrayHijo3[(10 * _TrackBar3) - 9 + i2 - 35];
                }
                else
                {
                    // An empty slot falls here with a null name, which leaves the button text
                    // empty so that DesapareceBotonesCombo hides it.
                    _ArrayBtn[i2].Text = _ArrayNombre3[(10 * _TrackBar3) - 9 + i2 - 35];
                    _ArrayBtn[i2].TextAlign = ContentAlignment.MiddleCenter;
                    _ArrayBtn[i2].Image = null;
                    _ArrayBtn[i2].ImageAlign = ContentAlignment.TopCenter;
                    _ArrayBtn[i2].Tag = _ArrayHijo3[(10 * _TrackBar3) - 9 + i2 - 35];
                }
            }
        }

        /// <summary>
        /// Works like ArmaSubMenuKombos on the level-4 arrays, except that a colour in column 17
        /// takes precedence over an image in column 10.
        /// </summary>
        private void ArmaSubMenuKombosEspecial(string padre)
        {
            DataTable dtMenu = _MenuVentasControlador.ObtieneTablaMenuVentas();
            DataTable s = _MenuVentasControlador.ObtieneServidor();
            _Contador4 = 0;
            _ArrayImagen4 = new Bitmap[200];
            _ArrayColor4 = new string[200];
            _ArrayNombre4 = new string[200];
            _ArrayHijo4 = new string[200];
            string Server;
            for (int i = 1; i <= dtMenu.Rows.Count; i++)
            {
                if (dtMenu.Rows[i - 1][1].ToString() == padre && dtMenu.Rows[i - 1][4].ToString() == "1")
                {
                    if (dtMenu.Rows[i - 1][17].ToString() != "")
                    {
                        _ArrayNombre4[_Contador4 + 1] = dtMenu.Rows[i - 1][0].ToString();
                        _ArrayHijo4[_Contador4 + 1] = dtMenu.Rows[i - 1][2].ToString();
                        _ArrayColor4[_Contador4 + 1] = dtMenu.Rows[i - 1][17].ToString();
                    }
                    else if (dtMenu.Rows[i - 1][10].ToString() != "")
                    {
                        _ArrayNombre4[_Contador4 + 1] = dtMenu.Rows[i - 1][0].ToString();
                        Server = @"\\" + s.Rows[0][0].ToString() + @"\Imagenes\" + dtMenu.Rows[i - 1][10].ToString();
                        if (_ArrayNombre4[_Contador4 + 1].Length < 12)
                            _ArrayImagen4[_Contador4 + 1] = new Bitmap(Image.FromFile(Server), 75, 63);
                        else
                            _ArrayImagen4[_Contador4 + 1] = new Bitmap(Image.FromFile(Server), 75, 53);
                        _ArrayHijo4[_Contador4 + 1] = dtMenu.Rows[i - 1][2].ToString();
                    }
                    else
                    {
                        _ArrayNombre4[_Contador4 + 1] = dtMenu.Rows[i - 1][0].ToString();
                        _ArrayHijo4[_Contador4 + 1] = dtMenu.Rows[i - 1][2].ToString();
                    }
                    _Contador4++;
                }
            }
        }

        /// <summary>
        /// Shows five level-4 entries per page of _TrackBar. The index simplifies to 5 * _TrackBar
        /// - 4 + (i2 - 45): page 1 maps buttons 45..49 to entries 1..5, and page 2 to 6..10.
        /// </summary>
        private void ConstruccionSubMenuKombosEspecial()
        {
            for (int i2 = 45; i2 <= 49; i2++)
            {
                if (_ArrayColor4[(10 * _TrackBar) - 9 + i2 - 45 - ((_TrackBar - 1) * 5)] != null)
                {
                    _ArrayBtn[i2].Text = _ArrayNombre4[(10 * _TrackBar) - 9 + i2 - 45 - ((_TrackBar - 1) * 5)];
                    _ArrayBtn[i2].TextAlign = ContentAlignment.BottomCenter;
                    _ArrayBtn[i2].BackColor = ColorTranslator.FromHtml(_ArrayColor4[(10 * _TrackBar) - 9 + i2 - 45 - ((_TrackBar - 1) * 5)]);
                    _ArrayBtn[i2].Tag = _ArrayHijo4[(10 * _TrackBar) - 9 + i2 - 45 - ((_TrackBar - 1) * 5)];
                }
                else if (_ArrayImagen4[(10 * _TrackBar) - 9 + i2 - 45 - ((_TrackBar - 1) * 5)] != null)
                {
                    _ArrayBtn[i2].Text = _ArrayNombre4[(10 * _TrackBar) - 9 + i2 - 45 - ((_TrackBar - 1) * 5)];
                    _ArrayBtn[i2].TextAlign = ContentAlignment.BottomCenter;
                    _ArrayBtn[i2].Image = _ArrayImagen4[(10 * _TrackBar) - 9 + i2 - 45 - ((_TrackBar - 1) * 5)];
                    _ArrayBtn[i2].ImageAlign = ContentAlignment.TopCenter;
                    _ArrayBtn[i2].Tag = _ArrayHijo4[(10 * _TrackBar) - 9 + i2 - 45 - ((_TrackBar - 1) * 5)];
                }
                else
                {
                    _ArrayBtn[i2].Text = _ArrayNombre4[(10 * _TrackBar) - 9 + i2 - 45 - ((_TrackBar - 1) * 5)];
                    _ArrayBtn[i2].TextAlign = ContentAlignment.MiddleCenter;
                    _ArrayBtn[i2].Image = null;
                    _ArrayBtn[i2].ImageAlign = ContentAlignment.TopCenter;
                    _ArrayBtn[i2].Tag = _ArrayHijo4[(10 * _TrackBar) - 9 + i2 - 45 - ((_TrackBar - 1) * 5)];
                }
            }
        }

        /// <summary>
        /// Returns true while fewer items have been chosen than the parent combo allows. The
        /// allowed count is the column 2 quantity of the codigoPadre row at level
        /// _ComboEspecialnivel1, and the last matching row wins. It is also stored in
        /// _CantidadItemComboEspecial.
        /// </summary>
        private bool validarCantidadItemComboEspecial(string codigoPadre, string codigoPadre2)
        {
            bool HismoASelecionar = false;

            double TotItemCombo = 0;
            double TotItemComboSeleccionado = 0;
            _CantidadItemComboEspecial = 0;

            for (int i = 1; i <= (grid1.Rows - 1); i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == _ComboEspecialnivel1)
                {
                    TotItemCombo = Convert.ToDouble(grid1.Cell(i, 2).Text);
                    _CantidadItemComboEspecial = TotItemCombo;
                }
            }

            // Adds up the quantities of level-2 rows under codigoPadre whose column 16 is
            // codigoPadre2. Example: allowed 4, chosen 3 returns true; chosen 4 returns false.
            for (int i = 1; i <= (grid1.Rows - 1); i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == _ComboEspecialnivel2 && grid1.Cell(i, 16).Text == codigoPadre2)
                {
                    TotItemComboSeleccionado = TotItemComboSeleccionado + Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }

            if (TotItemComboSeleccionado < TotItemCombo)
                HismoASelecionar = true;

            return HismoASelecionar;
        }

        /// <summary>
        /// Same comparison, but the allowed count comes from ObtieneCantidadSaboresMenuVentas using
        /// the part of codigoPadre2 before its first "-". When no level-1 row matches codigoPadre2,
        /// or the lookup returns no rows, the allowed count is 0 and the method returns false.
        /// </summary>
        private bool validarCantidadItemComboSabores(string codigoPadre, string codigoPadre2)
        {
            bool HismoASelecionar = false;

            double TotItemCombo = 0;
            double TotItemComboSeleccionado = 0;
            _CantidadItemComboSabores = 0;

            for (int i = 1; i <= (grid1.Rows - 1); i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre2 && grid1.Cell(i, 15).Text == _ComboEspecialnivel1)
                {
                    //aqui valido si se seleciona un combo de 3 o 4 presas
                    string sizereal = "";
                    // Copies characters up to the first "-". Example: "12-3" gives "12", and a
                    // code without "-" is used whole.
                    for (int code = 0; code < codigoPadre2.Length; code++)
                    {
                        if (codigoPadre2.Substring(code, 1) == "-")
                        {
                            // Setting code to the length ends the loop at the first "-".
                            code = codigoPadre2.Length;
                        }
                        else
                        {
                            sizereal = sizereal + codigoPadre2.Substring(code, 1);
                        }
                    }
                    DataTable dtCantidad = _MenuVentasControlador.ObtieneCantidadSaboresMenuVentas(sizereal);
                    if (dtCantidad.Rows.Count > 0)
                    {
                        TotItemCombo = Convert.ToInt32(dtCantidad.Rows[0][0]);
                    }
                    _CantidadItemComboSabores = TotItemCombo;
                }
            }

            for (int i = 1; i <= (grid1.Rows - 1); i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == _ComboEspecialnivel2 && grid1.Cell(i, 16).Text == codigoPadre2)
                {
                    TotItemComboSeleccionado = TotItemComboSeleccionado + Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }

            if (TotItemComboSeleccionado < TotItemCombo)
                HismoASelecionar = true;

            // When exactly one choice is still missing (example: allowed 3, chosen 2), the level 1
            // and level 3 buttons and bsalircombo are enabled, and true is still returned.
            if (TotItemComboSeleccionado == TotItemCombo - 1)
            {
                HabilitaBotonesNivel1();
                HabilitaBotonesNivel3();
                bsalircombo.Enabled = true;
            }

            return HismoASelecionar;
        }

        /// <summary>
        /// The allowed count is found the same way as in validarCantidadItemComboSabores, but this
        /// returns true only when the chosen total exactly equals it. At that point the level 1 and
        /// level 3 buttons and bsalircombo are also enabled.
        /// </summary>
        private bool validarCantidadItemComboSaboresCompleto(string codigoPadre, string codigoPadre2)
        {
            bool HismoASelecionar = false;

            double TotItemCombo = 0;
            double TotItemComboSeleccionado = 0;
            _CantidadItemComboSabores = 0;

            for (int i = 1; i <= (grid1.Rows - 1); i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre2 && grid1.Cell(i, 15).Text == _ComboEspecialnivel1)
                {
                    //aqui valido si se seleciona un combo de 3 o 4 presas
                    string sizereal = "";
                    for (int code = 0; code < codigoPadre2.Length; code++)
                    {
                        if (codigoPadre2.Substring(code, 1) == "-")
                        {
                            code = codigoPadre2.Length;
                        }
                        else
                        {
                            sizereal = sizereal + codigoPadre2.Substring(code, 1);
                        }
                    }
                    DataTable dtCantidad = _MenuVentasControlador.ObtieneCantidadSaboresMenuVentas(sizereal);
                    if (dtCantidad.Rows.Count > 0)
                    {
                        TotItemCombo = Convert.ToInt32(dtCantidad.Rows[0][0]);
                    }
                    _CantidadItemComboSabores = TotItemCombo;
                }
            }

            for (int i = 1; i <= (grid1.Rows - 1); i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == _ComboEspecialnivel2 && grid1.Cell(i, 16).Text == codigoPadre2)
                {
                    TotItemComboSeleccionado = TotItemComboSeleccionado + Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }

            // The test is exact equality on doubles built from whole-number lookups, so a chosen
            // total above the allowed count also returns false.
            if (TotItemComboSeleccionado == TotItemCombo)
                HismoASelecionar = true;

            if (TotItemComboSeleccionado == TotItemCombo)
            {
                HabilitaBotonesNivel1();
                HabilitaBotonesNivel3();
                bsalircombo.Enabled = true;
            }

            return HismoASelecionar;
        }
        //FIN MODULO ARMAR IMPRESION DE TICKET
    }
}
