/*
 * Prints kitchen order tickets for the lines in a sales grid and holds the row helpers of the
 * table billing form. Both printing routines find the cashier's point of sale and walk the
 * printers configured for it. They read rows where column 1 is the product code, 2 the quantity, 3
 * the description and 11 is "L" for local or "P" for takeaway. Plain product rows, note rows ("*")
 * and separator rows ("-") are told apart by the parent and type columns, and the insert, delete
 * and combo-quantity checks keep those columns consistent. Facturacion_Load builds the menus and
 * grid first, then refills the grid from the current table's order.
 */
using BusinessLogic;
using CommonClass;
using ControlesUsuarioWindows;
using FlexCell;
using Microsoft.PointOfService;
using VelleLio.Clases;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionMesas : Form
    {
        #region "Metodos auxiliares para calculo para mover de una mesa a otra"
        /// <summary>
        /// Older ticket layout: for each printer row it prints a header, then the local rows and
        /// then the takeaway rows. Each row is expanded into its product and the entries produced
        /// from columns 8 and 9. Names that match a piece or flavor are mapped to codes, and only
        /// products valid for that printer are printed. Products whose destination is "1" get a
        /// line of their own; the others are joined on one indented line for as long as consecutive
        /// items share a destination.
        /// </summary>
        void ModuloImpresionComanda0(FlexCell.Grid gridflex, string mesa, string NoPedido, string Cajero, bool EsVale, string NombreClienteVale, bool EsCxC, string NombreClienteCxC)
        {
            string nombreImpresora;
            string rutaImpresora;
            string nombreSeccion;

            string linea = "";
            string textoProducto;
            // DestinoProducto holds the destination of the line being joined. It starts at 2 and
            // is set back to 2 after every flush, so each grid row starts a fresh line.
            int DestinoProducto = 2;
            bool si;
            System.Data.DataTable dt;
            //EMPIEZO
            dt = FacControlador.ObtieneCodPuntodeVenta(ControlMesas.usuarioCajero);
            string CodPuntoVenta;
            // With no point of sale found for the cashier, "01" is used so the printer lookup
            // still runs.
            if (dt.Rows.Count > 0)
                CodPuntoVenta = dt.Rows[0][0].ToString();
            else
                CodPuntoVenta = "01";

            bool ControlLocal = true;
            bool ControlLlevar = true;

            // In each printer row, column 0 is the alias, column 1 the id passed to
            // ObtieneProductoValido, and column 2 the section name printed on the ticket.
            System.Data.DataTable dtDatos = FacControlador.ObtieneImpresorasaUtilizar(CodPuntoVenta);
            int iMaximo = dtDatos.Rows.Count;
            for (int i = 1; i <= iMaximo; i++)
            {
                /////QUE IMPRESORAS TENGO QUE UTILIZAR?
                DestinoProducto = 2;
                si = false;
                nombreImpresora = dtDatos.Rows[i - 1][0].ToString();
                nombreSeccion = dtDatos.Rows[i - 1][2].ToString();
                rutaImpresora = CommonClass.Funciones.RutaImpresoraporAlias(nombreImpresora);
                // A new ticket is created for each printer, so each one receives its own copy of
                // the header and body.
                CommonClass.Funciones.CreaTicket ticket = new CommonClass.Funciones.CreaTicket(false, rutaImpresora);
                ticket.TextoCentro(Principal.nombreEmpresa);
                ticket.TextoCentro("Nro. Mesa: " + mesa);
                ticket.TextoCentro("Nro. Pedido: " + NoPedido);
                ticket.TextoCentro("Nro. Comanda: " + NoPedido);
                
                ticket.TextoIzquierda("Cajero: " + Cajero);
                ticket.TextoIzquierda("Fecha: " + ConfigControlador.ObtieneFechaHoraServidor().ToString());              
                ticket.TextoCentro(nombreSeccion);
                if (EsVale)
                    ticket.TextoCentro("VALE");
                if (EsCxC)
                    ticket.TextoCentro("CUENTAS POR COBRAR");
                ticket.AgregaSaltoLinea();

                // Reset for each printer so every ticket shows the LOCAL and LLEVAR headings once,
                // before the first row of each kind.
                ControlLocal = true;
                ControlLlevar = true;
                #region "Local"
                for (int j = 1; j <= gridflex.Rows - 1; j++)
                {
                    if (gridflex.Cell(j, 11).Text.Trim() == "L")//solo "local"
                    {
                        if (ControlLocal)
                        {
                            ticket.TextoCentro("-------LOCAL-------");
                            ControlLocal = false;
                        }

                        // Numero and Texto are rebuilt for every row so nothing carries over from
                        // the previous row. Slot 1 holds the row's quantity and product code, and
                        // slot 0 is never used.
                        Numero = new string[100];
                        Texto = new string[100];
                        ContadorNumero = 1; ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(j, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(j, 1).Text;
                        // After column 8 is handled, both counters skip one slot; column 9 is
                        // handled without skipping.
                        if (gridflex.Cell(j, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(j, 8).Text); //Guarda las funciones clave
                            ContadorNumero++; ContadorTexto++;
                        }
                        if (gridflex.Cell(j, 9).Text != "")
                        {
                            FuncionClave(gridflex.Cell(j, 9).Text); //Guarda las funciones clave
                        }

                        // Each entry is trimmed and replaced by the code of a matching piece or
                        // flavor. When both lookups match, the flavor code wins because it is
                        // assigned last.
                        for (int i1 = 1; i1 <= CuentaTextos(Texto); i1++)
                        {
                            Texto[i1] = Texto[i1].Trim();
                            System.Data.DataTable dtPresas = FacControlador.ObtieneCodigoPresas(Texto[i1]);
                            System.Data.DataTable dtSabores = FacControlador.ObtieneCodigoSabores(Texto[i1]);
                            if (dtPresas.Rows.Count > 0)
                                Texto[i1] = dtPresas.Rows[0][0].ToString();
                            if (dtSabores.Rows.Count > 0)
                                Texto[i1] = dtSabores.Rows[0][0].ToString();
                        }
                        for (int i1 = 1; i1 <= CuentaTextos(Texto); i1++)
                        {
                            // Only entries that ObtieneProductoValido finds for this printer's id
                            // are printed. Column 0 of the result is the printed text and column 3
                            // is its destination.
                            System.Data.DataTable dt2 = FacControlador.ObtieneProductoValido(int.Parse(dtDatos.Rows[i - 1][1].ToString()), Texto[i1]);
                            if (dt2.Rows.Count > 0)
                            {
                                si = true;
                                textoProducto = dt2.Rows[0][0].ToString();
                                if (dt2.Rows[0][3].ToString() == "1")
                                {
                                    if (Numero[i1] == null)
                                    {
                                        ticket.ImpresionInicio(textoProducto);
                                    }
                                    else
                                        ticket.ImpresionInicio(Numero[i1] + " " + textoProducto);
                                }
                                else
                                {
                                    // Example: Numero has "2" in slot 1 and nothing after it, and
                                    // the entries resolve to A, B, C with destinations 3, 3, 4.
                                    // The line becomes "2 A  B  " and is printed with a two-space
                                    // indent when C arrives. Then "C  " is printed at the last
                                    // entry. Entries with no quantity are printed without a
                                    // number.
                                    if (DestinoProducto == int.Parse(dt2.Rows[0][3].ToString()))
                                    {
                                        if (Numero[i1] == null)
                                        {
                                            linea = linea + textoProducto + "  ";
                                        }
                                        else
                                            linea = linea + Numero[i1] + " " + textoProducto + "  ";
                                    }
                                    else
                                    {
                                        if (linea != "")
                                            ticket.ImpresionInicio("  " + linea);
                                        linea = "";
                                        if (Numero[i1] == null)
                                        {
                                            linea = linea + textoProducto + "  ";
                                        }
                                        else
                                            linea = linea + Numero[i1] + " " + textoProducto + "  ";

                                        DestinoProducto = int.Parse(dt2.Rows[0][3].ToString());
                                    }
                                    // Flushes at the last counted entry, so a joined line never
                                    // runs into the next grid row.
                                    if (CuentaTextos(Texto) == i1)
                                    {
                                        if (linea != "")
                                            ticket.ImpresionInicio("  " + linea);
                                        linea = "";
                                        DestinoProducto = 2;
                                    }
                                }
                            }
                        }
                        // Flushes whatever is left after the row, for example when the last entry
                        // was not valid for this printer and the in-loop flush never ran.
                        if (linea != "")
                            ticket.ImpresionInicio("  " + linea);
                        linea = "";
                        DestinoProducto = 2;
                    }

                }
                #endregion
                #region "Llevar"
                // Same expansion and joining as the local block, but for rows marked "P".
                for (int j = 1; j <= gridflex.Rows - 1; j++)
                {
                    if (gridflex.Cell(j, 11).Text.Trim() == "P")//solo "Llevar menos local"
                    {
                        if (ControlLlevar)
                        {
                            ticket.TextoCentro("-------LLEVAR-------");
                            ControlLlevar = false;
                        }

                        Numero = new string[100];
                        Texto = new string[100];
                        ContadorNumero = 1; ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(j, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(j, 1).Text;
                        if (gridflex.Cell(j, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(j, 8).Text); //Guarda las funciones clave
                            ContadorNumero++; ContadorTexto++;
                        }
                        if (gridflex.Cell(j, 9).Text != "")
                        {
                            FuncionClave(gridflex.Cell(j, 9).Text); //Guarda las funciones clave
                        }

                        for (int i1 = 1; i1 <= CuentaTextos(Texto); i1++)
                        {
                            Texto[i1] = Texto[i1].Trim();
                            System.Data.DataTable dtPresas = FacControlador.ObtieneCodigoPresas(Texto[i1]);
                            System.Data.DataTable dtSabores = FacControlador.ObtieneCodigoSabores(Texto[i1]);
                            if (dtPresas.Rows.Count > 0)
                                Texto[i1] = dtPresas.Rows[0][0].ToString();
                            if (dtSabores.Rows.Count > 0)
                                Texto[i1] = dtSabores.Rows[0][0].ToString();
                        }
                        for (int i1 = 1; i1 <= CuentaTextos(Texto); i1++)
                        {
                            System.Data.DataTable dt2 = FacControlador.ObtieneProductoValido(int.Parse(dtDatos.Rows[i - 1][1].ToString()), Texto[i1]);
                            if (dt2.Rows.Count > 0)
                            {
                                si = true;
                                textoProducto = dt2.Rows[0][0].ToString();
                                if (dt2.Rows[0][3].ToString() == "1")
                                {
                                    if (Numero[i1] == null)
                                    {
                                        ticket.ImpresionInicio(textoProducto);
                                    }
                                    else
                                        ticket.ImpresionInicio(Numero[i1] + " " + textoProducto);
                                }
                                else
                                {
                                    if (DestinoProducto == int.Parse(dt2.Rows[0][3].ToString()))
                                    {
                                        if (Numero[i1] == null)
                                        {
                                            linea = linea + textoProducto + "  ";
                                        }
                                        else
                                            linea = linea + Numero[i1] + " " + textoProducto + "  ";
                                    }
                                    else
                                    {
                                        if (linea != "")
                                            ticket.ImpresionInicio("  " + linea);
                                        linea = "";
                                        if (Numero[i1] == null)
                                        {
                                            linea = linea + textoProducto + "  ";
                                        }
                                        else
                                            linea = linea + Numero[i1] + " " + textoProducto + "  ";

                                        DestinoProducto = int.Parse(dt2.Rows[0][3].ToString());
                                    }
                                    if (CuentaTextos(Texto) == i1)
                                    {
                                        if (linea != "")
                                            ticket.ImpresionInicio("  " + linea);
                                        linea = "";
                                        DestinoProducto = 2;
                                    }
                                }
                            }
                        }
                        if (linea != "")
                            ticket.ImpresionInicio("  " + linea);
                        linea = "";
                        DestinoProducto = 2;
                    }

                }
                #endregion

                // si is set to true just before the test, so the footer and the print run for
                // every printer row, whether or not any product matched it.
                si = true;
                if (si == true)
                {
                    // The per-order extras in column 12 are printed on every ticket except the one
                    // for the "REFRESCOS" section.
                    if (nombreSeccion != "REFRESCOS")
                    {
                        for (int indice_linea = 1; indice_linea <= gridflex.Rows - 1; indice_linea++)
                        {
                            if (gridflex.Cell(indice_linea, 12).Text != "")
                                ticket.ImpresionInicio(gridflex.Cell(indice_linea, 12).Text); //Guarda los adicionales por pedido
                        }
                    }
                    ticket.LineasGuion();
                    if (EsVale)
                    {
                        ticket.TextoCentro("DATOS CLIENTE");
                        ticket.TextoCentro("Nombre: " + NombreClienteVale);
                        ticket.LineasGuion();
                    }
                    if (EsCxC)
                    {
                        ticket.TextoCentro("DATOS CLIENTE");
                        ticket.TextoCentro("Nombre: " + NombreClienteCxC);
                        ticket.LineasGuion();
                    }

                    // The ticket is printed and cut only after the footer and the client data have
                    // been added.
                    ticket.ImprimirTodo();
                    ticket.CortaTicket();
                }
            }
        }
        /// <summary>
        /// Current ticket layout; it does nothing unless the WL_COMANDA config value is true. With
        /// WL_IMP_COMANDAP true, a single ticket is built with CreaTicket(true, "") and products
        /// are checked against id 0. Otherwise one ticket is built per printer row of the point of
        /// sale, and a printer is skipped when none of the grid's products is valid for it. Each
        /// row prints its quantity and description, followed by any free text after "-**" inside a
        /// starred frame.
        /// </summary>
        void ModuloImpresionComanda(FlexCell.Grid gridflex, string mesa, string NoPedido, string Cajero, bool EsVale, string NombreClienteVale, bool EsCxC, string NombreClienteCxC)
        {
            string conMsgMul = ((Object)CommonClass.Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig)).ToString().Trim();
            // Convert.ToBoolean throws if the config value is text other than true or false (in
            // any letter case), and gives false for null.
            bool ImprimeComanda = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_COMANDA", Principal.ListaConfig));
            
            string nombreImpresora;
            string rutaImpresora;
            string nombreSeccion;
            int maximoImpresoras;

            if (ImprimeComanda)
            {
                int DestinoProducto = 2;
                bool si;
                System.Data.DataTable dt;
                //EMPIEZO
                dt = FacControlador.ObtieneCodPuntodeVenta(ControlMesas.usuarioCajero);
                string CodPuntoVenta;
                if (dt.Rows.Count > 0)
                    CodPuntoVenta = dt.Rows[0][0].ToString();
                else
                    CodPuntoVenta = "01";

                bool ControlLocal = true;
                bool ControlLlevar = true;

                DateTime FechaPrimerPedido = ConfigControlador.ObtieneFechaHoraServidor();

                bool imprimeComandaPorId = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_IMP_COMANDAP", Principal.ListaConfig));

                DataTable dtDatos = new DataTable(); 
                // In per-id mode the loop runs exactly once and dtDatos stays an empty table that
                // is never read.
                if (imprimeComandaPorId)
                    maximoImpresoras = 1;
                else
                {
                    dtDatos = FacControlador.ObtieneImpresorasaUtilizar(CodPuntoVenta);
                    maximoImpresoras = dtDatos.Rows.Count;
                }
                for (int i = 1; i <= maximoImpresoras; i++)
                {
                    /////QUE IMPRESORAS TENGO QUE UTILIZAR?
                    DestinoProducto = 2;
                    si = false;
                    
                    // Setting j to the last row ends the scan at the first valid product. The scan
                    // only decides whether this printer gets a ticket.
                    for (int j = 1; j <= gridflex.Rows - 1; j++)
                    {
                        System.Data.DataTable dtProducto = new DataTable();
                        if (imprimeComandaPorId)
                            dtProducto = FacControlador.ObtieneProductoValido(0, gridflex.Cell(j, 1).Text.Trim());
                        else
                            dtProducto = FacControlador.ObtieneProductoValido(int.Parse(dtDatos.Rows[i - 1][1].ToString()), gridflex.Cell(j, 1).Text.Trim());
                        if (dtProducto.Rows.Count > 0)
                        {
                            si = true;
                            j = gridflex.Rows - 1;
                        }
                    }
                    if (si == true)
                    {
                        if (!imprimeComandaPorId)
                        {
                            nombreImpresora = dtDatos.Rows[i - 1][0].ToString();
                            nombreSeccion = dtDatos.Rows[i - 1][2].ToString();
                            rutaImpresora = CommonClass.Funciones.RutaImpresoraporAlias(nombreImpresora);
                        }
                        else
                        {
                            // In per-id mode no printer alias is resolved; the route passed to
                            // CreaTicket is empty.
                            rutaImpresora = ""; nombreSeccion = "";
                        }

                        CommonClass.Funciones.CreaTicket ticket;
                        if (!imprimeComandaPorId)
                            ticket = new CommonClass.Funciones.CreaTicket(false, rutaImpresora);
                        else
                            ticket = new CommonClass.Funciones.CreaTicket(true, rutaImpresora);

                        // The comanda number and waiter name come from
                        // CamFrmVentasComandasSeccion, and the salon from mesaComanda. The mesa
                        // argument is printed twice, above and between dash lines.
                        ticket.TextoCentro("MESA: " + mesa);
                        ticket.TextoIzquierda("Fecha/Hora: " + ConfigControlador.ObtieneFechaHoraServidor().ToString());
                        ticket.TextoIzquierda("Comanda: " + CamFrmVentasComandasSeccion.NumeroComanda);
                        ticket.TextoIzquierda("Salon: " + mesaComanda.nombreSalon);
                        ticket.TextoIzquierda("Garzon: " + CamFrmVentasComandasSeccion.NombreGarzon);                                
                        ticket.TextoIzquierda("Cajero: " + Principal.nombrePersonal);
                        
                        ticket.LineasGuion();
                        ticket.TextoCentro("MESA: " + mesa);
                        ticket.LineasGuion();

                        ControlLocal = true;
                        ControlLlevar = true;

                        #region "Local"
                        for (int j = 1; j <= gridflex.Rows - 1; j++)
                        {
                            if (gridflex.Cell(j, 11).Text.Trim() == "L")//solo "local"
                            {
                                if (ControlLocal)
                                {
                                    ticket.TextoIzquierda("Para Local");
                                    ticket.TextoIzquierda("Cant         Producto");
                                    ticket.TextoIzquierda("----------------------------------");
                                    ControlLocal = false;
                                }

                                // The description is split at "-**". Example: "Pollo frito-**sin
                                // sal" gives "Pollo frito" and "sin sal", because the length len -
                                // idx - 3 takes everything after the three-character marker.
                                // Without the marker the whole text is the product and no
                                // free-text block is printed.
                                string textosistema = gridflex.Cell(j, 3).Text.Trim();
                                int longitudtexto = textosistema.Length;
                                int ubicacionparentesis = textosistema.IndexOf("-**");
                                string primertexto = ubicacionparentesis < 0 ? textosistema : textosistema.Substring(0, ubicacionparentesis);
                                string segundotexto = ubicacionparentesis < 0 ? "" : textosistema.Substring(ubicacionparentesis + 3, longitudtexto - ubicacionparentesis - 3);

                                // The quantity from column 2 comes first, for example "2 Pollo
                                // frito".
                                ticket.ImpresionInicio(gridflex.Cell(j, 2).Text.Trim() + " " + primertexto);

                                if (segundotexto != "")
                                {
                                    ticket.ImpresionInicioAlgoMas("   ****** Texto libre ******* ");
                                    ticket.ImpresionInicioAlgoMas(segundotexto);
                                    ticket.ImpresionInicioAlgoMas("   ************************** ");
                                }
                            }
                        }
                        #endregion

                        #region "Llevar"
                        // Takeaway rows print the same way; only the heading differs, a centered
                        // LLEVAR banner instead of the three-line local header.
                        for (int j = 1; j <= gridflex.Rows - 1; j++)
                        {
                            if (gridflex.Cell(j, 11).Text.Trim() == "P")//solo "Llevar menos local"
                            {
                                if (ControlLlevar)
                                {
                                    ticket.TextoCentro("-------LLEVAR-------");
                                    ControlLlevar = false;
                                }

                                string textosistema = gridflex.Cell(j, 3).Text.Trim();
                                int longitudtexto = textosistema.Length;
                                int ubicacionparentesis = textosistema.IndexOf("-**");
                                string primertexto = ubicacionparentesis < 0 ? textosistema : textosistema.Substring(0, ubicacionparentesis);
                                string segundotexto = ubicacionparentesis < 0 ? "" : textosistema.Substring(ubicacionparentesis + 3, longitudtexto - ubicacionparentesis - 3);

                                ticket.ImpresionInicio(gridflex.Cell(j, 2).Text.Trim() + " " + primertexto);

                                if (segundotexto != "")
                                {
                                    ticket.ImpresionInicioAlgoMas("   ****** Texto libre ******* ");
                                    ticket.ImpresionInicioAlgoMas(segundotexto);
                                    ticket.ImpresionInicioAlgoMas("   ************************** ");
                                }
                            }
                        }
                        #endregion

                            // The footer separator and the optional client blocks close every
                            // ticket that is printed.
                            ticket.LineasGuion();
                            if (EsVale)
                            {
                                ticket.TextoCentro("DATOS CLIENTE");
                                ticket.TextoCentro("Nombre: " + NombreClienteVale);
                                ticket.LineasGuion();
                            }
                            if (EsCxC)
                            {
                                ticket.TextoCentro("DATOS CLIENTE");
                                ticket.TextoCentro("Nombre: " + NombreClienteCxC);
                                ticket.LineasGuion();
                            }

                        ticket.ImprimirTodo();
                        ticket.CortaTicket();
                    }
                }
            }
        }
        /// <summary>
        /// Builds rows for piece and flavor statistics, each tagged with the given authorization
        /// number, the Factura value and CodSuc. Every grid row is expanded as in the tickets. Each
        /// entry after the product becomes one row holding the row's quantity and product code,
        /// together with the entry's own quantity (or 1 if it has none) and its code. Example:
        /// quantities "2","3" and codes P, X, Y give (2,P,3,X) and (2,P,1,Y). A row with no extra
        /// entries adds nothing. The table is only returned, not saved.
        /// </summary>
        System.Data.DataTable EstadisticaPresas(FlexCell.Grid gridflex, string NumAutorizacion, int Factura)
        {
            System.Data.DataTable dtPresasSabores = tran.ESTADISTICA_PRESAS_SABORESDataTable();
            for (int j = 1; j <= gridflex.Rows - 1; j++)
            {
                Numero = new string[100];
                Texto = new string[100];
                ContadorNumero = 1; ContadorTexto = 1;
                Numero[ContadorNumero++] = gridflex.Cell(j, 2).Text;
                Texto[ContadorTexto++] = gridflex.Cell(j, 1).Text;
                if (gridflex.Cell(j, 8).Text != "")
                {
                    FuncionClave(gridflex.Cell(j, 8).Text); //Guarda las funciones clave
                    ContadorNumero++; ContadorTexto++;
                }
                if (gridflex.Cell(j, 9).Text != "")
                {
                    FuncionClave(gridflex.Cell(j, 9).Text); //Guarda las funciones clave
                }
                for (int i = 1; i <= CuentaTextos(Texto); i++)
                {
                    Texto[i] = Texto[i].Trim();
                    System.Data.DataTable dtPresas = FacControlador.ObtieneCodigoPresas(Texto[i]);
                    System.Data.DataTable dtSabores = FacControlador.ObtieneCodigoSabores(Texto[i]);
                    if (dtPresas.Rows.Count > 0)
                        Texto[i] = dtPresas.Rows[0][0].ToString();
                    if (dtSabores.Rows.Count > 0)
                        Texto[i] = dtSabores.Rows[0][0].ToString();
                }
            int i1;
            i1 = 2;
            // The scan stops at the first empty slot, so entries must be contiguous from slot 2.
            while (Texto[i1] != null)
            {

                System.Data.DataRow drPresasSabores = dtPresasSabores.NewRow();
                drPresasSabores["NUM_AUTORIZACION"] = NumAutorizacion;
                drPresasSabores["FACTURA"] = Factura;
                drPresasSabores["COD_SUCURSAL"] = CodSuc;
                // int.Parse throws a FormatException when the row quantity is empty or not a whole
                // number, such as "1.5".
                drPresasSabores["CANTIDAD"] = int.Parse(Numero[1]);
                drPresasSabores["COD_PRODUCTO"] = Texto[1];
                if (Numero[i1] != null)
                    drPresasSabores["CANTIDAD_PRESAS"] = int.Parse(Numero[i1]);
                else
                    drPresasSabores["CANTIDAD_PRESAS"] = 1;
                drPresasSabores["COD_PRESA_SABOR"] = Texto[i1];
                dtPresasSabores.Rows.Add(drPresasSabores);
                i1++;
            }
            }
            return dtPresasSabores;
        }
        /// <summary>
        /// Returns true if any row has text in column 6; it scans every row.
        /// </summary>
        bool HayHamburguesas()//saber si en el pedido hay hamburguesas
        {
            bool si = false;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 6).Text != "")
                    si = true;
            }

            return si;
        }

        /// <summary>
        /// Returns true at the first row with text in column 9, and false if there is none.
        /// </summary>
        bool HaySodas()//saber si en el pedido hay sodas
        {
            bool si = false;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 9).Text != "")
                    si = true;
                if (si)
                    return si;
            }
            return si;
        }
        #endregion

        /// <summary>
        /// Copies the grid into a CxC detail table: columns 3, 2, 4 and 5 become the description,
        /// quantity, unit price and amount. Row 0, the header, is skipped. The columns are untyped,
        /// so the values stay as the grid's formatted text.
        /// </summary>
        System.Data.DataTable CrearDetalleCxC(FlexCell.Grid flex)
        {
            System.Data.DataTable dtDetalle = new System.Data.DataTable();
            dtDetalle.Columns.Add("DESCRIPCION");
            dtDetalle.Columns.Add("CANTIDAD");
            dtDetalle.Columns.Add("UNIT");
            dtDetalle.Columns.Add("IMPORTE");
            for (int i = 1; i <= flex.Rows - 1; i++)
            {
                System.Data.DataRow drDetalle = dtDetalle.NewRow();
                drDetalle["DESCRIPCION"] = flex.Cell(i, 3).Text;
                drDetalle["CANTIDAD"] = flex.Cell(i, 2).Text;
                drDetalle["UNIT"] = flex.Cell(i, 4).Text;
                drDetalle["IMPORTE"] = flex.Cell(i, 5).Text;
                dtDetalle.Rows.Add(drDetalle);
            }
            return dtDetalle;
        }


        /// <summary>
        /// Returns 1 when every row has the same column-13 value as row 1, and otherwise 2, because
        /// it stops at the first change. Example: A, A, B, C gives 2.
        /// </summary>
        int facturaNumerodeEmpresas()
        {
            int cont = 1;
            string controlempresa = grid1.Cell(1, 13).Text;
            for (int i = 2; i < grid1.Rows; i++)
            {
                if (controlempresa != grid1.Cell(i, 13).Text)
                {
                    controlempresa = grid1.Cell(i, 13).Text;
                    cont++;
                    break;
                }
            }
            return cont;
        }
        /// <summary>
        /// Clears the customer display. Any exception is swallowed so the sale can continue without
        /// a display.
        /// </summary>
        void FindLimpiarLED()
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
        /// Click handler for menu buttons; the button's Tag holds the menu code. The button is a
        /// combo when ObtieneComboMenuVentas returns 1 in column 1 of its first row. When
        /// ArmaTablaconDatos returns an empty product code, a secondary menu is opened; otherwise
        /// the product is added to the sale grid.
        /// </summary>
        void llenarNiveles(object sender, EventArgs e)
        {
            Button boton = (Button)sender;
            if (boton.Tag != null)
            {
                string codigoMenu = boton.Tag.ToString();
                System.Data.DataTable dtCombo = Menu3.ObtieneComboMenuVentas(codigoMenu);
                bool esCombo = false;
                string codigoProducto;
                string textoBoton;
                if (dtCombo.Rows.Count > 0)
                {
                    int tipoCombo = Convert.ToInt32(dtCombo.Rows[0][1]);
                    if (tipoCombo == 1)
                        esCombo = true;
                }
                codigoProducto = ArmaTablaconDatos(boton.Tag.ToString());
                textoBoton = boton.Text;
                if (esCombo)
                {
                    int longitudCodigo = codigoMenu.Length;
                    // The combo path acts only for menu codes of length 3 or 4 that yield a
                    // product code; in any other case the click does nothing.
                    if (codigoProducto != "" && (longitudCodigo == 4 || longitudCodigo == 3))
                    {
                        Nivel1.Text = boton.Text;
                        Nivel1.TextAlign = ContentAlignment.MiddleCenter;
                        Nivel1.Image = boton.Image;
                        Nivel1.ImageAlign = ContentAlignment.TopCenter;
                        Nivel1.Tag = boton.Tag.ToString();
                        Nivel1.Enabled = true;
                        ArmaMenuSecundario(boton.Tag.ToString());
                        ApareceBotones();
                        // contador2 is set to 1 just before the test, so the more-than-42 branch
                        // (and the more-than-19 branch below) is not taken and trackBar2 stays
                        // hidden.
                        contador2 = 1;
                        if (contador2 > 42)
                        {
                            trackBar2.Maximum = Redondea(contador2, 42);
                            trackBar2.Value = 1;
                            trackBar2.Visible = true;
                        }
                        else
                        {
                            trackBar2.Visible = false;
                        }
                        ConstruccionMenuSecundario();
                        DesapareceBotones();
                    }
                }
                else
                {
                    if (codigoProducto == "")
                    {
                        ArmaMenuSecundario(boton.Tag.ToString());
                        ApareceBotones();
                        contador2 = 1;
                        if (contador2 > 19)
                        {
                            trackBar2.Maximum = Redondea(contador2, 19);
                            trackBar2.Value = 1;
                            trackBar2.Visible = true;
                        }
                        else
                        {
                            trackBar2.Visible = false;
                        }
                        ConstruccionMenuSecundario();
                        DesapareceBotones();
                    }
                    else
                    {
                        if (varDelivery)
                            ArmaGrillaVentaDelivery(codigoProducto, textoBoton);
                        else
                            ArmaGrillaVenta(codigoProducto, textoBoton);
                        // The balance is Vales.ValorVale minus the sale total. Example: 100 and
                        // "35.50" give "64.50"; the balance goes negative when the sale exceeds
                        // the vale value.
                        double saldoVale = Vales.ValorVale - TipoDouble(Bs.Text);
                        Saldo.Text = saldoVale.ToString("##,##0.00");
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether a combo has room for one more item. The combo quantity is taken from the
        /// parent row (column 14 equal to codigoPadre and column 15 "1"); if several rows match,
        /// the last one wins. It is also stored in cantidadItemComboEspecial. Child rows have
        /// column 15 "2" and column 16 equal to codigoPadre2. The result is true only when the
        /// children's total is below the combo quantity. Example: combo 3 with children 2 gives
        /// true; with children 3 it gives false. With no parent row the combo quantity is 0, so the
        /// result is false.
        /// </summary>
        bool validarCantidadItemComboEspecial(string codigoPadre, string codigoPadre2)
        {
            bool valido = false;
            double cantidadCombo = 0;
            double cantidadItems = 0;
            cantidadItemComboEspecial = 0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "1")
                {
                    cantidadCombo = Convert.ToDouble(grid1.Cell(i, 2).Text);
                    cantidadItemComboEspecial = cantidadCombo;
                }
            }
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "2" && grid1.Cell(i, 16).Text == codigoPadre2)
                    cantidadItems += Convert.ToDouble(grid1.Cell(i, 2).Text);
            }
            if (cantidadItems < cantidadCombo)
                valido = true;
            return valido;
        }

        /// <summary>
        /// Same sums as the room check, but compared with &lt;=, so it is true while the children
        /// do not exceed the combo quantity. Example: 3 and 3 gives true.
        /// </summary>
        bool validarCantidadTotalItemComboEspecial(string codigoPadre, string codigoPadre2)
        {
            bool valido = false;
            double cantidadCombo = 0;
            double cantidadItems = 0;
            cantidadItemComboEspecial = 0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "1")
                {
                    cantidadCombo = Convert.ToDouble(grid1.Cell(i, 2).Text);
                    cantidadItemComboEspecial = cantidadCombo;
                }
            }
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "2" && grid1.Cell(i, 16).Text == codigoPadre2)
                    cantidadItems += Convert.ToDouble(grid1.Cell(i, 2).Text);
            }
            if (cantidadItems <= cantidadCombo)
                valido = true;
            return valido;
        }

        /// <summary>
        /// Checks a new quantity for one product. The rows of codigoProducto are left out of the
        /// sum and cantidadProducto is added in their place. Example: combo 4, other children 1,
        /// new quantity 3 gives 4 &lt;= 4, so true; a new quantity of 4 gives false.
        /// </summary>
        bool validarCantidadComboEspecial(string codigoPadre, string codigoPadre2, double cantidadProducto, string codigoProducto)
        {
            bool valido = false;
            double cantidadCombo = 0;
            double cantidadItems = 0;
            cantidadItemComboEspecial = 0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "1")
                {
                    cantidadCombo = Convert.ToDouble(grid1.Cell(i, 2).Text);
                    cantidadItemComboEspecial = cantidadCombo;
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
        /// A plain product row has empty parent and type columns. Note rows ("*"), separators ("-")
        /// and combo children fail this test.
        /// </summary>
        bool verificarFilaProductoValido()
        {
            bool valido = false;
            int fila = grid1.ActiveCell.Row;
            if (grid1.Cell(fila, VENTAS_GRID_COL_ID_PADRE).Text.Trim() == "" && grid1.Cell(fila, VENTAS_GRID_COL_ID_TIPO).Text == "")
                valido = true;
            return valido;
        }

        /// <summary>
        /// Adds a note row under the active product row. It is appended when the product is the
        /// last row, or inserted only when the next row is also a plain product, so each product
        /// gets at most one note row. Returns true only when a row was added, and the grid is
        /// locked again only in that case.
        /// </summary>
        bool insertarFilaGrid()
        {
            int filas = grid1.Rows;
            int fila = grid1.ActiveCell.Row;
            bool insertado = false;
            // ActiveCell.Row is always below Rows, so after the increment fila equals Rows exactly
            // when the active row is the last one.
            if (fila < filas)
            {
                fila++;
                grid1.Locked = false;
                if (fila == filas)
                {
                    if (verificarFilaProductoValido())
                    {
                        grid1.Rows = grid1.Rows + 1;
                        insertado = true;
                    }
                }
                else
                {
                    if (verificarFilaProductoValido() && grid1.Cell(fila, VENTAS_GRID_COL_ID_PADRE).Text.Trim() == "" && grid1.Cell(fila, VENTAS_GRID_COL_ID_TIPO).Text == "")
                    {
                        grid1.InsertRow(fila, 1);
                        insertado = true;
                    }
                }
                if (insertado)
                {
                    // The note row takes the product code of the row above as its parent, is typed
                    // "*", and copies column 11 so it prints in the same local or takeaway
                    // section.
                    grid1.Cell(fila, VENTAS_GRID_COL_ID_PADRE).Text = grid1.Cell(fila - 1, 1).Text;
                    grid1.Cell(fila, VENTAS_GRID_COL_ID_TIPO).Text = "*";
                    grid1.Cell(fila, 11).Text = grid1.Cell(fila - 1, 11).Text;
                    grid1.Locked = true;
                }
            }
            return insertado;
        }

        /// <summary>
        /// Deletes the note row directly below the active product row, but only when its parent
        /// equals the product code and its type is "*". The product row is then selected again.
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
        /// Inserts a separator row of 25 dashes, typed "-", below the active row. If the next row
        /// is a "*" note, the separator goes after that note so the note stays attached to its
        /// product. Example: active row 3 and a note at row 4 put the separator at row 5.
        /// </summary>
        void insertarSeparador()
        {
            int filas = grid1.Rows;
            int fila = grid1.ActiveCell.Row;
            if (fila < filas)
            {
                fila++;
                grid1.Locked = false;
                if (fila == filas)
                {
                    grid1.Rows = grid1.Rows + 1;
                }
                else
                {
                    if (grid1.Cell(fila, VENTAS_GRID_COL_ID_TIPO).Text == "*")
                    {
                        fila++;
                        if (fila == filas)
                            grid1.Rows = grid1.Rows + 1;
                        else
                            grid1.InsertRow(fila, 1);
                    }
                    else
                    {
                        grid1.InsertRow(fila, 1);
                    }
                }
                grid1.Cell(fila, 3).Text = new string('-', 25);
                grid1.Cell(fila, VENTAS_GRID_COL_ID_TIPO).Text = "-";
                // Copies column 11 from the row above so the separator falls in the same local or
                // takeaway section.
                grid1.Cell(fila, 11).Text = grid1.Cell(fila - 1, 11).Text;
                grid1.Locked = true;
            }
        }

        #region "Eventos"
        /// <summary>
        /// Reads WL_RESTAURANTE and takes the current table from
        /// CamFrmVentasComandasSeccion.mesaComanda. It loads both dosification sets, the date
        /// labels, the menus and the grid, then calls btn_1_Click. In delivery mode the grid is
        /// refilled from the saved invoice detail. Finally the table's order lines for this comanda
        /// and section are loaded.
        /// </summary>
        private void Facturacion_Load(object sender, EventArgs e)
        {
            WL_RESTAURANTE = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RESTAURANTE", Principal.ListaConfig));

            mesaComanda = CamFrmVentasComandasSeccion.mesaComanda;
            cod_secccion = mesaComanda.numeroSecccion;
            int numeroAgregarGridVentas = 0;

            //CARGAMOS LAS DOSIFICACIONES ANTIGUAS

            dtDosificaciones = IFacturacion.ObtieneDosificacion(CodSuc,false);

            //CARGAMOS LAS DOSIFICACIONES NUEVAS 
            dtDosificacionesNueva = IFacturacion.ObtieneDosificacionNueva(CodSuc);

            pictureBox1.Image = (Image)new Bitmap(Principal.tapaCaraMenu, 455, 459);

            DateTime Fechahoy = ConfigControlador.ObtieneFechaHoraServidor();
            Fecha.Text = Fechahoy.ToLongDateString();
            Hora.Text = Fechahoy.ToLongTimeString();
            
            lblMesa.Text = "Mesa: " + mesaComanda.numeroMesa ?? "";            
            lblTarjeta.Text = "Tarjeta: " + mesaComanda.numeroTarjeta ?? "";
            lblNumComanda.Text = "Num Comanda: " + mesaComanda.numeroComanda ?? "";
            InsumosFaltantes = new string[100];
            // Salon 7 starts with LocalLLevar false; every other salon starts with it true.
            LocalLLevar = mesaComanda.numeroSalon == 7 ? false : true;
            MasOpciones = true;

            btn = new ArrayControles<Button>("btn", this); 
            
            sinProductos = false;
            ArmaMenuPrincipal("0");

            // trackBar1 is shown only when the main menu has more than 12 entries.
            if (contador > 12)
            {
                trackBar1.Maximum = Redondea(contador, 12);
                trackBar1.Value = 1;
                trackBar1.Visible = true;
            }
            else
            {
                trackBar1.Visible = false;
            }
            TrackBar = 1;
            ConstruccionMenuPrincipal();

            DesapareceBotones2();

            ConstruyendoGrilla();
            asignarEventos();

            // btn_1_Click is called as if the button were clicked, after the grid and its events
            // have been set up.
            btn_1_Click(sender, e);
            HabilitacionFacturacion();

            ExisteInsumosFaltantes = false;
            grid1.Locked = true;

            CambiarDestino.Enabled = true;
            if(varDelivery)
            {
                CambiarDestino.Enabled = false;
                CambiarDestino.Enabled = false;
                LLEVAR.Visible = true;
                LOCAL.Visible = false;
                LocalLLevar = false;                
                b7.Enabled = true; //Finalizar Venta
                //HABILITAMOS EL BOTON REPRINT VENTA DELIVERY
                SubMenuVentas.SMVentas.Visible = false;                
                RetornaDelivery.Visible = true; 
                DataTable dtDatos = FacControlador.ObtieneProductosdelaTablaFacturDetalle(varNumAutorizacion,varNumFactura);//Se tiene que obtener de Factur y FacturDetalle
                if(dtDatos.Rows.Count > 0)
                {
                    for (int i = 1; i <= dtDatos.Rows.Count; i++)
                    {
                        // Each saved product is added once per unit. A quantity of 3 calls
                        // ArmaGrillaVenta three times, and the int cast truncates 2.5 to 2.
                        for (int j = 1; j <= (int)TipoDouble(dtDatos.Rows[i-1][1].ToString()); j++)
                        {
                            ArmaGrillaVenta(dtDatos.Rows[i - 1][0].ToString(), "");
                        }
                    }
                }
                this.Text = "Delivery - " + varNombre + " - " + varDireccion;
            }

            // The grid is first sized to all entries plus the header. Only entries matching the
            // current comanda and section are written, from row 1 onward, and the grid is then
            // shrunk to the rows filled. Example: 5 entries with 3 matches leave Rows at 4.
            if (mesaComanda.dicDetalleMesa.Count() > 0)
            {
                numeroAgregarGridVentas = 1;
                grid1.Rows = mesaComanda.dicDetalleMesa.Count() + 1;

                for (int i = 1; i <= mesaComanda.dicDetalleMesa.Count(); i++)
                {
                    if (mesaComanda.dicDetalleMesa[i].comanda == mesaComanda.numeroComanda && mesaComanda.dicDetalleMesa[i].seccion == mesaComanda.numeroSecccion)
                    {
                        grid1.Cell(numeroAgregarGridVentas, 2).Text = mesaComanda.dicDetalleMesa[i].cant.ToString();
                        grid1.Cell(numeroAgregarGridVentas, 3).Text = mesaComanda.dicDetalleMesa[i].detalle;
                        grid1.Cell(numeroAgregarGridVentas, 4).Text = mesaComanda.dicDetalleMesa[i].precioUnit.ToString();
                        grid1.Cell(numeroAgregarGridVentas, 5).Text = mesaComanda.dicDetalleMesa[i].debe.ToString();
                        numeroAgregarGridVentas++;
                    }
                }
                grid1.Rows = numeroAgregarGridVentas;
                // Bs is the sum of column 5. Literal is the uppercased text that
                // Numalet.ToCardinal gives for that total with the commas removed.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = Literalbs.ToUpper();
            }
            desactivaNiveles();
        }
        #endregion
        /// <summary>
        /// Re-enables the whole form.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            this.Enabled = true;
        }
    }
}
