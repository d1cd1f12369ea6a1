/*
 * Part of the Facturacion form that turns the order grid into printed tickets, statistics rows and
 * a detail table, and drives the combo submenus and the combo quantity checks. The printing and
 * statistics methods share the form-level _ArrayNumero/_ArrayTexto buffers and their counters.
 * Each grid row resets these buffers, puts the row's quantity and code at index 1, lets
 * FuncionClave add entries from columns 8 and 9, then maps each text to a code through the presas
 * and sabores lookups. ArmaSubMenuKombos and ArmaSubMenuKombosEspecial load menu entries into
 * 1-based arrays. ConstruccionSubMenuKombos and ConstruccionSubMenuKombosEspecial read those
 * arrays and page them onto buttons 30–39 and 40–44 by _TrackBar, so the matching Arma call has to
 * run first. The validar methods add up grid quantities of second-level rows, compare them with a
 * first-level limit and store that limit in form fields.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using BusinessLogic;
using CommonClass;
using System.Xml.Serialization;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using Microsoft.PointOfService;

namespace VelleLio
{
    public partial class Facturacion : Form
    {
        #region Botones
        /// <summary>
        /// Prints one ticket per printer set up for this user's point of sale. A printer's ticket
        /// is sent and cut only when at least one grid item is valid for it. Grid row 0 is never
        /// read. Column 11 holds the L/P marker, columns 1 and 2 the code and quantity, columns 8
        /// and 9 extra parts, and column 12 a line printed as-is after the item.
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
            // Category of the items being gathered into Texto. Every flush resets it to 2, and
            // category 1 items never go through the grouping.
            int categoria = 2;
            #endregion
            // Only the first cell of the first row is used; when the user has no point of sale
            // row, "02" is used instead.
            DTPuntoVenta = _FacturarControlador.ObtieneCodPuntodeVenta(Principal.idUsuarioPrincipal);
            if (DTPuntoVenta.Rows.Count > 0)
                PuntoVentaServidor = DTPuntoVenta.Rows[0][0].ToString();
            else
                PuntoVentaServidor = "02";

            // Each printer row gives the alias in column 0, a numeric printer id in column 1 that
            // filters products, and a heading label in column 2 that is printed on the ticket.
            DataTable DT = _FacturarControlador.ObtieneImpresorasaUtilizar(PuntoVentaServidor);
            contadorImpresoras = DT.Rows.Count;
            string tipoImpresion;
            for (int i = 1; i <= contadorImpresoras; i++)
            {
                // Per-printer state is reset here. Texto is not reset, but every grid row ends
                // with Texto emptied, so it is already empty when a new printer starts.
                categoria = 2;
                ImprimioAlgo = false;
                alias = DT.Rows[i - 1][0].ToString();
                tipoImpresion = DT.Rows[i - 1][2].ToString();
                impresora = CommonClass.Funciones.RutaImpresoraporAlias(alias);

                Funciones.CreaTicket t = new Funciones.CreaTicket(false, impresora);

                t.TextoCentro(Principal.nombreEmpresa);
                t.TextoCentro("Nro. Pedido: " + NoPedido);
                t.TextoIzquierda("Cajero: " + Cajero);
                // The timestamp comes from the server through ConfigControlador, not from the
                // local clock.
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
                // Each section heading prints once per ticket, just before the first row of its
                // kind, and only if such a row exists.
                lineaLocal = true;
                lineaLlevar = true;
                // First pass handles only rows marked "L" in column 11. The second loop repeats
                // the same logic for "P", so "L" items always print before "P" items, whatever
                // their order in the grid.
                for (int j = 1; j <= gridflex.Rows - 1; j++)
                {
                    if (gridflex.Cell(j, 11).Text.Trim() == "L")
                    {
                        if (lineaLocal)
                        {
                            t.TextoCentro("-------LOCAL-------");
                            lineaLocal = false;
                        }
                        // The buffers are rebuilt for every grid row and are 1-based. Index 1 gets
                        // the row's quantity and product code, and FuncionClave adds the parts
                        // from columns 8 and 9 through the same counters.
                        _ArrayNumero = new string[100];
                        _ArrayTexto = new string[100];
                        _ContadorNumero = 1;
                        _ContadorTexto = 1;
                        _ArrayNumero[_ContadorNumero++] = gridflex.Cell(j, 2).Text;
                        _ArrayTexto[_ContadorTexto++] = gridflex.Cell(j, 1).Text;
                        if (gridflex.Cell(j, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(j, 8).Text);
                            // Both counters move forward one extra slot after the column 8 parts,
                            // before column 9 is parsed.
                            _ContadorNumero++;
                            _ContadorTexto++;
                        }
                        if (gridflex.Cell(j, 9).Text != "")
                            FuncionClave(gridflex.Cell(j, 9).Text);

                        // Each entry is trimmed, then replaced by its code from the presas lookup
                        // and then from the sabores lookup. When both return rows, the sabores
                        // code wins because it is assigned last. An entry with no match keeps its
                        // trimmed text.
                        for (int l = 1; l <= CuentaTextos(_ArrayTexto); l++)
                        {
                            _ArrayTexto[l] = _ArrayTexto[l].Trim();

                            DataTable DTCodigoPresas = _FacturarControlador.ObtieneCodigoPresas(_ArrayTexto[l]);
                            DataTable DTCodigoSabores = _FacturarControlador.ObtieneCodigoSabores(_ArrayTexto[l]);

                            if (DTCodigoPresas.Rows.Count > 0)
                                _ArrayTexto[l] = DTCodigoPresas.Rows[0][0].ToString();
                            if (DTCodigoSabores.Rows.Count > 0)
                                    _ArrayTexto[l] = DTCodigoSabores.Rows[0][0].ToString();
                        }

                        // An entry prints only if ObtieneProductoValido returns a row for this
                        // printer's id. Column 0 of that row gives the printed name and column 3
                        // gives a category.
                        for (int k = 1; k <= CuentaTextos(_ArrayTexto); k++)
                        {
                            DataTable DT2 = _FacturarControlador.ObtieneProductoValido(int.Parse(DT.Rows[i - 1][1].ToString()), _ArrayTexto[k]);
                            if (DT2.Rows.Count > 0)
                            {
                                ImprimioAlgo = true;
                                ObtieneNombreProducto = DT2.Rows[0][0].ToString();
                                
                                // Category 1 items print at once on their own line, with their
                                // quantity in front when one is stored at the same index.
                                if (DT2.Rows[0][3].ToString() == "1")
                                {
                                    if (_ArrayNumero[k] == null)
                                        t.ImpresionInicio(ObtieneNombreProducto);
                                    else
                                        t.ImpresionInicio(_ArrayNumero[k] + " " + ObtieneNombreProducto);
                                }
                                else
                                {
                                    // Items of other categories are added to Texto, each followed
                                    // by two spaces. Texto is printed as one indented line
                                    // whenever the category changes. Example: "2 A" and "1 B" of
                                    // category 3, then an item of category 4, print "  2 A  1 B  "
                                    // when the category-4 item arrives. That item then starts a
                                    // new Texto, and categoria becomes 4.
                                    if (categoria == int.Parse(DT2.Rows[0][3].ToString()))
                                    {
                                        if (_ArrayNumero[k] == null)
                                            Texto = Texto + ObtieneNombreProducto + "  ";
                                        else
                                            Texto = Texto + _ArrayNumero[k] + " " + ObtieneNombreProducto + "  ";
                                    }
                                    else
                                    {
                                        if (Texto != "")
                                            t.ImpresionInicio("  " + Texto);
                                        Texto = "";

                                        if (_ArrayNumero[k] == null)
                                            Texto = Texto + ObtieneNombreProducto + "  ";
                                        else
                                            Texto = Texto + _ArrayNumero[k] + " " + ObtieneNombreProducto + "  ";

                                        categoria = int.Parse(DT2.Rows[0][3].ToString());
                                    }

                                    // At the last entry the pending group is printed and categoria
                                    // goes back to 2, so the next row starts with no open group.
                                    if (CuentaTextos(_ArrayTexto) == k)
                                    {
                                        if (Texto != "")
                                            t.ImpresionInicio("  " + Texto);
                                        Texto = "";
                                        categoria = 2;
                                    }
                                }
                            }
                        }
                        // Prints again for the case where the last entry was not valid for this
                        // printer and a group is still pending.
                        if (Texto != "")
                            t.ImpresionInicio("  " + Texto);
                        Texto = "";
                        categoria = 2;
                        // When column 12 has text, it prints as its own line after the row's
                        // items.
                        if (gridflex.Cell(j, 12).Text != "")
                            t.ImpresionInicio(gridflex.Cell(j, 12).Text);
                    }
                }

                // Second pass, the same as the first but for rows marked "P", under the LLEVAR
                // heading.
                for (int j = 1; j <= gridflex.Rows - 1; j++)
                {
                    if (gridflex.Cell(j, 11).Text.Trim() == "P")
                    {
                        if (lineaLlevar)
                        {
                            t.TextoCentro("-------LLEVAR-------");
                            lineaLlevar = false;
                        }
                        // Same per-row buffer reset and parsing as in the "L" pass.
                        _ArrayNumero = new string[100];
                        _ArrayTexto = new string[100];
                        _ContadorNumero = 1;
                        _ContadorTexto = 1;
                        _ArrayNumero[_ContadorNumero++] = gridflex.Cell(j, 2).Text;
                        _ArrayTexto[_ContadorTexto++] = gridflex.Cell(j, 1).Text;
                        if (gridflex.Cell(j, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(j, 8).Text);
                            _ContadorNumero++;
                            _ContadorTexto++;
                        }
                        if (gridflex.Cell(j, 9).Text != "")
                            FuncionClave(gridflex.Cell(j, 9).Text);

                        for (int l = 1; l <= CuentaTextos(_ArrayTexto); l++)
                        {
                            _ArrayTexto[l] = _ArrayTexto[l].Trim();

                            DataTable DTCodigoPresas = _FacturarControlador.ObtieneCodigoPresas(_ArrayTexto[l]);
                            DataTable DTCodigoSabores = _FacturarControlador.ObtieneCodigoSabores(_ArrayTexto[l]);

                            if (DTCodigoPresas.Rows.Count > 0)
                                _ArrayTexto[l] = DTCodigoPresas.Rows[0][0].ToString();
                            if (DTCodigoSabores.Rows.Count > 0)
                                _ArrayTexto[l] = DTCodigoSabores.Rows[0][0].ToString();
                        }

                        for (int k = 1; k <= CuentaTextos(_ArrayTexto); k++)
                        {
                            DataTable DT2 = _FacturarControlador.ObtieneProductoValido(int.Parse(DT.Rows[i - 1][1].ToString()), _ArrayTexto[k]);
                            if (DT2.Rows.Count > 0)
                            {
                                ImprimioAlgo = true;
                                ObtieneNombreProducto = DT2.Rows[0][0].ToString();
                                
                                if (DT2.Rows[0][3].ToString() == "1")
                                {
                                    if (_ArrayNumero[k] == null)
                                        t.ImpresionInicio(ObtieneNombreProducto);
                                    else
                                        t.ImpresionInicio(_ArrayNumero[k] + " " + ObtieneNombreProducto);
                                }
                                else
                                {
                                    if (categoria == int.Parse(DT2.Rows[0][3].ToString()))
                                    {
                                        if (_ArrayNumero[k] == null)
                                            Texto = Texto + ObtieneNombreProducto + "  ";
                                        else
                                            Texto = Texto + _ArrayNumero[k] + " " + ObtieneNombreProducto + "  ";
                                    }
                                    else
                                    {
                                        if (Texto != "")
                                            t.ImpresionInicio("  " + Texto);

                                        Texto = "";

                                        if (_ArrayNumero[k] == null)
                                            Texto = Texto + ObtieneNombreProducto + "  ";
                                        else
                                            Texto = Texto + _ArrayNumero[k] + " " + ObtieneNombreProducto + "  ";

                                        categoria = int.Parse(DT2.Rows[0][3].ToString());
                                    }
                                    if (CuentaTextos(_ArrayTexto) == k)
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

                // ImprimioAlgo becomes true only when an entry passed ObtieneProductoValido. A
                // printer that matched nothing gets no ticket at all, even though its header lines
                // were already added to t. The vale and CxC customer blocks are independent, so
                // both can appear on one ticket.
                if (ImprimioAlgo)
                {
                    t.LineasGuion();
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
                    // The buffered ticket is printed before it is cut.
                    t.ImprimirTodo();
                    t.CortaTicket();
                }
            }
        }

        /// <summary>
        /// Returns one statistics row for each extra part of each grid row, that is, each entry
        /// from index 2 on. The rows use the table shape given by _TransferenciaControlador. A grid
        /// row with no extra parts adds no rows.
        /// </summary>
        private DataTable EstadisticaPresas(Grid gridflex, string NumAutorizacion, int Factura)
        {
            DataTable DT = _TransferenciaControlador.ESTADISTICA_PRESAS_SABORESDataTable();
            for (int j = 1; j <= gridflex.Rows - 1; j++)
            {
                _ArrayNumero = new string[100];
                _ArrayTexto = new string[100];
                _ContadorNumero = 1;
                _ContadorTexto = 1;
                _ArrayNumero[_ContadorNumero++] = gridflex.Cell(j, 2).Text;
                _ArrayTexto[_ContadorTexto++] = gridflex.Cell(j, 1).Text;
                if (gridflex.Cell(j, 8).Text != "")
                {
                    FuncionClave(gridflex.Cell(j, 8).Text);
                    _ContadorNumero++;
                    _ContadorTexto++;
                }
                if (gridflex.Cell(j, 9).Text != "")
                    FuncionClave(gridflex.Cell(j, 9).Text);

                for (int l = 1; l <= CuentaTextos(_ArrayTexto); l++)
                {
                    _ArrayTexto[l] = _ArrayTexto[l].Trim();

                    DataTable DTCodigoPresas = _FacturarControlador.ObtieneCodigoPresas(_ArrayTexto[l]);
                    DataTable DTCodigoSabores = _FacturarControlador.ObtieneCodigoSabores(_ArrayTexto[l]);

                    if (DTCodigoPresas.Rows.Count > 0)
                        _ArrayTexto[l] = DTCodigoPresas.Rows[0][0].ToString();
                    if (DTCodigoSabores.Rows.Count > 0)
                        _ArrayTexto[l] = DTCodigoSabores.Rows[0][0].ToString();
                }

                // Index 1 holds the row's own product, so parts start at index 2. The loop stops
                // at the first null text slot.
                int k = 2;
                while (_ArrayTexto[k] != null)
                {
                    DataRow r = DT.NewRow();
                    r["NUM_AUTORIZACION"] = NumAutorizacion;
                    r["FACTURA"] = Factura;
                    r["COD_SUCURSAL"] = _CodSucursal;
                    // CANTIDAD is the row's quantity parsed as an int. Quantity text that is not
                    // an integer, such as "1.5", makes int.Parse throw.
                    r["CANTIDAD"] = int.Parse(_ArrayNumero[1]);
                    r["COD_PRODUCTO"] = _ArrayTexto[1];
                    // A part with no stored quantity counts as 1.
                    if (_ArrayNumero[k] != null)
                        r["CANTIDAD_PRESAS"] = int.Parse(_ArrayNumero[k]);
                    else
                        r["CANTIDAD_PRESAS"] = 1;
                    r["COD_PRESA_SABOR"] = _ArrayTexto[k];
                    DT.Rows.Add(r);
                    k++;
                }
            }
            return DT;
        }

        /// <summary>
        /// True when any grid1 row other than row 0 has text in column 6. Every row is checked,
        /// even after a hit.
        /// </summary>
        private Boolean HayHamburguesas()
        {
            Boolean hay = false;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 6).Text != "")
                    hay = true;
            }
            return hay;
        }
        /// <summary>
        /// Same test on column 9, but it stops at the first hit.
        /// </summary>
        private Boolean HaySodas()
        {
            Boolean hay = false;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 9).Text != "")
                {
                    hay = true;
                    break;
                }
            }
            return hay;
        }
        #endregion

        #region Funciones
        /// <summary>
        /// Copies columns 3, 2, 4 and 5 of every grid row except row 0 into a new table with four
        /// string columns. The values stay as text and are not converted.
        /// </summary>
        private DataTable CrearDetalleCxC(Grid flex)
        {
            DataTable dt = new DataTable();

            dt.Columns.Add("DESCRIPCION");
            dt.Columns.Add("CANTIDAD");
            dt.Columns.Add("UNIT");
            dt.Columns.Add("IMPORTE");

            for (int i = 1; i <= flex.Rows - 1; i++)
            {
                DataRow dr = dt.NewRow();
                dr["DESCRIPCION"] = flex.Cell(i, 3).Text;
                dr["CANTIDAD"] = flex.Cell(i, 2).Text;
                dr["UNIT"] = flex.Cell(i, 4).Text;
                dr["IMPORTE"] = flex.Cell(i, 5).Text;
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// Returns 1 when every row's column 13 matches row 1, otherwise 2. The loop stops at the
        /// first different value, so values A, A, B, C give 2, not 3.
        /// </summary>
        private int facturaNumerodeEmpresas()
        {
            int count = 1;
            string facturaBase = grid1.Cell(1, 13).Text;
            for (int i = 2; i < grid1.Rows; i++)
            {
                if (facturaBase != grid1.Cell(i, 13).Text)
                {
                    facturaBase = grid1.Cell(i, 13).Text;
                    count++;
                    break;
                }
            }
            return count;
        }
        /// <summary>
        /// Clears the display only when the display object exists. Any exception is thrown again
        /// inside a new Exception that has the same message and the original as its inner
        /// exception.
        /// </summary>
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
        /// <summary>
        /// Shows all of buttons 30 to 39.
        /// </summary>
        private void ApareceBotonesCombo()
        {
            for (int i = 30; i <= 39; i++)
            {
                _ArrayBtn[i].Visible = true;
            }
        }
        /// <summary>
        /// Hides only the buttons among 30 to 39 whose text is empty; buttons with text stay
        /// visible.
        /// </summary>
        private void DesapareceBotonesCombo()
        {
            for (int i = 30; i <= 39; i++)
            {
                if (_ArrayBtn[i].Text == "")
                    _ArrayBtn[i].Visible = false;
            }
        }
        /// <summary>
        /// Shows all of buttons 40 to 44.
        /// </summary>
        private void ApareceBotonesComboEspecial()
        {
            for (int i = 40; i <= 44; i++)
            {
                _ArrayBtn[i].Visible = true;
            }
        }
        /// <summary>
        /// Hides only the buttons among 40 to 44 whose text is empty.
        /// </summary>
        private void DesapareceBotonesComboEspecial()
        {
            for (int i = 40; i <= 44; i++)
            {
                if (_ArrayBtn[i].Text == "")
                    _ArrayBtn[i].Visible = false;
            }
        }
        /// <summary>
        /// Fills _ArrayNombre3, _ArrayImagen3 and _ArrayHijo3 from index 1 with the matching
        /// children of padre; _Contador3 ends as their count. When Principal.WL_HELADERIA is set,
        /// the menu comes from the Heladeria agency query, otherwise from the general menu table.
        /// </summary>
        private void ArmaSubMenuKombos(string padre)
        {
            DataTable menuventas = null;
            if (Principal.WL_HELADERIA)
            {
                menuventas = _MenuVentasControlador.ObtieneTablaMenuVentasHeladeriaAgencia();
            }
            else
            {
                menuventas = _MenuVentasControlador.ObtieneTablaMenuVentas();
            }
            DataTable servidor = _MenuVentasControlador.ObtieneServidor();
            _Contador3 = 0;
            _ArrayImagen3 = new Bitmap[200];
            _ArrayNombre3 = new string[200];
            _ArrayHijo3 = new string[200];

            string ruta;
            // Each array has 200 slots and slot 0 is never used, so at most 199 matching rows fit.
            // A 200th match would write past the end.
            for (int j = 1; j <= menuventas.Rows.Count; j++)
            {
                // A row matches when column 1 equals padre and column 4 is "1"; the & operator
                // checks both sides. Column 0 is the name, column 2 the child code later used as
                // the button Tag, and column 10 an image path.
                if (menuventas.Rows[j - 1][1].ToString() == padre & menuventas.Rows[j - 1][4].ToString() == "1")
                {
                    if (menuventas.Rows[j - 1][10].ToString() != "")
                    {
                        _ArrayNombre3[_Contador3 + 1] = menuventas.Rows[j - 1][0].ToString();
                        ruta = menuventas.Rows[j - 1][10].ToString();

                        // Names shorter than 12 characters get a 75×63 image; longer names get
                        // 75×53.
                        if (_ArrayNombre3[_Contador3 + 1].Length < 12)
                            _ArrayImagen3[_Contador3 + 1] = new Bitmap(Image.FromFile(ruta), 75, 63);
                        else
                            _ArrayImagen3[_Contador3 + 1] = new Bitmap(Image.FromFile(ruta), 75, 53);

                        _ArrayHijo3[_Contador3 + 1] = menuventas.Rows[j - 1][2].ToString();

                    }
                    else
                    {
                        _ArrayNombre3[_Contador3 + 1] = menuventas.Rows[j - 1][0].ToString();
                        _ArrayHijo3[_Contador3 + 1] = menuventas.Rows[j - 1][2].ToString();
                    }
                    // The counter goes up for every match, with or without an image, so the three
                    // arrays stay aligned by index.
                    _Contador3++;
                }
            }
            
        }
        /// <summary>
        /// Pages the loaded entries onto buttons 30–39 by _TrackBar. Button i uses slot
        /// 10*_TrackBar - 9 + (i - 30), so page 1 shows entries 1–10 and page 2 shows entries
        /// 11–20. Slots past the loaded count give a null name, image and tag.
        /// </summary>
        private void ConstruccionSubMenuKombos()
        {
            for (int i = 30; i <= 39; i++)
            {
                if (_ArrayImagen3[10 * _TrackBar - 9 + i - 30] != null)
                {
                    // While gbxComboEspecial is visible, the text, image and tag use the slot
                    // minus 10*(_TrackBar - 1), which always falls in entries 1–10. The image test
                    // above still uses the paged slot. Example: with _TrackBar 2, button 33 tests
                    // slot 14 but shows slot 4.
                    if (gbxComboEspecial.Visible)
                    {
                        _ArrayBtn[i].Text = _ArrayNombre3[10 * _TrackBar - 9 + i - 30 - 10 * (_TrackBar - 1)];
                        _ArrayBtn[i].TextAlign = ContentAlignment.BottomCenter;
                        _ArrayBtn[i].Image = _ArrayImagen3[10 * _TrackBar - 9 + i - 30 - 10 * (_TrackBar - 1)];
                        _ArrayBtn[i].ImageAlign = ContentAlignment.TopCenter;
                        _ArrayBtn[i].Tag = _ArrayHijo3[10 * _TrackBar - 9 + i - 30 - 10 * (_TrackBar - 1)];
                    }
                    else
                    {
                        _ArrayBtn[i].Text = _ArrayNombre3[10 * _TrackBar - 9 + i - 30];
                        _ArrayBtn[i].TextAlign = ContentAlignment.BottomCenter;
                        _ArrayBtn[i].Image = _ArrayImagen3[10 * _TrackBar - 9 + i - 30];
                        _ArrayBtn[i].ImageAlign = ContentAlignment.TopCenter;
                        _ArrayBtn[i].Tag = _ArrayHijo3[10 * _TrackBar - 9 + i - 30];
                    }
                }
                else
                {
                    // Entries without an image keep their name and tag but get a null Image.
                    if (gbxComboEspecial.Visible)
                    {
                        _ArrayBtn[i].Text = _ArrayNombre3[10 * _TrackBar - 9 + i - 30 - 10 * (_TrackBar - 1)];
                        _ArrayBtn[i].TextAlign = ContentAlignment.BottomCenter;
                        _ArrayBtn[i].Image = null;
                        _ArrayBtn[i].ImageAlign = ContentAlignment.TopCenter;
                        _ArrayBtn[i].Tag = _ArrayHijo3[10 * _TrackBar - 9 + i - 30 - 10 * (_TrackBar - 1)];
                    }
                    else
                    {
                        _ArrayBtn[i].Text = _ArrayNombre3[10 * _TrackBar - 9 + i - 30];
                        _ArrayBtn[i].TextAlign = ContentAlignment.BottomCenter;
                        _ArrayBtn[i].Image = null;
                        _ArrayBtn[i].ImageAlign = ContentAlignment.TopCenter;
                        _ArrayBtn[i].Tag = _ArrayHijo3[10 * _TrackBar - 9 + i - 30];
                    }
                }
            }
        }
        /// <summary>
        /// Same loading as ArmaSubMenuKombos, but into the separate _ArrayNombre4, _ArrayImagen4
        /// and _ArrayHijo4 arrays and _Contador4, so both sets are held at the same time.
        /// </summary>
        private void ArmaSubMenuKombosEspecial(string padre)
        {
            DataTable menuventas = null;
            if (Principal.WL_HELADERIA)
            {
                menuventas = _MenuVentasControlador.ObtieneTablaMenuVentasHeladeriaAgencia();
            }
            else
            {
                menuventas = _MenuVentasControlador.ObtieneTablaMenuVentas();
            }
            DataTable servidor = _MenuVentasControlador.ObtieneServidor();
            _Contador4 = 0;
            _ArrayImagen4 = new Bitmap[200];
            _ArrayNombre4 = new string[200];
            _ArrayHijo4 = new string[200];

            string ruta;
            for (int j = 1; j <= menuventas.Rows.Count; j++)
            {
                if (menuventas.Rows[j - 1][1].ToString() == padre & menuventas.Rows[j - 1][4].ToString() == "1")
                {
                    if (menuventas.Rows[j - 1][10].ToString() != "")
                    {
                        _ArrayNombre4[_Contador4 + 1] = menuventas.Rows[j - 1][0].ToString();
                        ruta = menuventas.Rows[j - 1][10].ToString();

                        if (_ArrayNombre4[_Contador4 + 1].Length < 12)
                            _ArrayImagen4[_Contador4 + 1] = new Bitmap(Image.FromFile(ruta), 75, 63);
                        else
                            _ArrayImagen4[_Contador4 + 1] = new Bitmap(Image.FromFile(ruta), 75, 53);

                        _ArrayHijo4[_Contador4 + 1] = menuventas.Rows[j - 1][2].ToString();

                    }
                    else
                    {
                        _ArrayNombre4[_Contador4 + 1] = menuventas.Rows[j - 1][0].ToString();
                        _ArrayHijo4[_Contador4 + 1] = menuventas.Rows[j - 1][2].ToString();
                    }
                    _Contador4++;
                }
            }

        }
        /// <summary>
        /// Pages of five entries. The slot is 10*_TrackBar - 9 + (i - 40) - 5*(_TrackBar - 1),
        /// which reduces to 5*_TrackBar - 4 + (i - 40). Page 1 gives slots 1–5, page 2 slots 6–10,
        /// page 3 slots 11–15.
        /// </summary>
        private void ConstruccionSubMenuKombosEspecial()
        {
            for (int i = 40; i <= 44; i++)
            {
                if (_ArrayImagen4[10 * _TrackBar - 9 + i - 40 - (_TrackBar - 1) * 5] != null)
                {
                    _ArrayBtn[i].Text = _ArrayNombre4[10 * _TrackBar - 9 + i - 40 - (_TrackBar - 1) * 5];
                    _ArrayBtn[i].TextAlign = ContentAlignment.BottomCenter;
                    _ArrayBtn[i].Image = _ArrayImagen4[10 * _TrackBar - 9 + i - 40 - (_TrackBar - 1) * 5];
                    _ArrayBtn[i].ImageAlign = ContentAlignment.TopCenter;
                    _ArrayBtn[i].Tag = _ArrayHijo4[10 * _TrackBar - 9 + i - 40 - (_TrackBar - 1) * 5];
                }
                else
                {
                    _ArrayBtn[i].Text = _ArrayNombre4[10 * _TrackBar - 9 + i - 40 - (_TrackBar - 1) * 5];
                    // Without an image, the text is centred in the middle of the button instead of
                    // at the bottom.
                    _ArrayBtn[i].TextAlign = ContentAlignment.MiddleCenter;
                    _ArrayBtn[i].Image = null;
                    _ArrayBtn[i].ImageAlign = ContentAlignment.TopCenter;
                    _ArrayBtn[i].Tag = _ArrayHijo4[10 * _TrackBar - 9 + i - 40 - (_TrackBar - 1) * 5];
                }
            }
        }
        /// <summary>
        /// Returns true while the combo still has room, meaning the quantity already chosen at
        /// second level under codigoPadre2 is below the first-level quantity. Grid columns: 14 is
        /// the parent code, 15 the level marker, 16 the second parent, 2 the quantity.
        /// </summary>
        private bool validarCantidadItemComboEspecial(String codigoPadre, String codigoPadre2)
        {
            Boolean valido = false;
            double CantidadPrimerNivel = 0;
            double acumuladoSabor = 0;
            // Set to zero first, so it stays 0 when no first-level row matches.
            _CantidadItemComboEspecial = 0;

            for (int i = 1; i <= grid1.Rows - 1; ++i)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == _ComboEspecialnivel1)
                {
                    CantidadPrimerNivel = Convert.ToDouble(grid1.Cell(i, 2).Text);
                    _CantidadItemComboEspecial = CantidadPrimerNivel;
                }
            }

            for (int i = 1; i <= grid1.Rows - 1; ++i)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == _ComboEspecialnivel2 && grid1.Cell(i, 16).Text == codigoPadre2)
                {
                    acumuladoSabor += Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }

            // Strictly less than: with a limit of 3, two chosen gives true and three gives false.
            // With no first-level row the limit stays 0, so the result is false.
            if (acumuladoSabor < CantidadPrimerNivel)
                valido = true;

            return valido;
        }
        /// <summary>
        /// Like validarCantidadItemComboEspecial, but the first-level row is found by codigoPadre2
        /// in column 14, and the limit is the count returned by ObtieneCantidadSaboresMenuVentas,
        /// not the grid quantity.
        /// </summary>
        private bool validarCantidadItemComboSabores(String codigoPadre, String codigoPadre2)
        {
            Boolean valido = false;
            double CantidadPrimerNivel = 0;
            double acumuladoSabor = 0;
            _CantidadItemComboSabores = 0;

            for (int i = 1; i <= grid1.Rows - 1; ++i)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre2 && grid1.Cell(i, 15).Text == _ComboEspecialnivel1)
                {
                    String nuevoCodigoProducto = "";
                    // Keeps the characters before the first '-', so "105-2" becomes "105" and a
                    // code without '-' stays whole. Setting j to the length ends the loop.
                    for (int j = 0; j < codigoPadre2.Length; j++)
                    {
                        if (codigoPadre2.Substring(j, 1) == "-")
                        { j = codigoPadre2.Length; }
                        else
                        {
                            nuevoCodigoProducto += codigoPadre2.Substring(j, 1);
                        }
                    }
                    // When the lookup returns no row, the limit keeps its earlier value: 0 unless
                    // a previous matching row set it.
                    DataTable dt = _MenuVentasControlador.ObtieneCantidadSaboresMenuVentas(nuevoCodigoProducto);
                    if (dt.Rows.Count > 0)
                    {
                        CantidadPrimerNivel = Convert.ToInt32(dt.Rows[0][0]);
                    }
                    _CantidadItemComboSabores = CantidadPrimerNivel;
                }
            }
            for (int i = 1; i <= grid1.Rows - 1; ++i)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == _ComboEspecialnivel2 && grid1.Cell(i, 16).Text == codigoPadre2)
                {
                    acumuladoSabor += Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }

            if (acumuladoSabor < CantidadPrimerNivel)
                valido = true;

            // When the chosen total is exactly one below the limit, the level-1 and level-3
            // buttons and bsalircombo are enabled, and the result is still true. Example: limit 4
            // with 3 chosen.
            if (acumuladoSabor == CantidadPrimerNivel - 1)
            {
                HabilitaBotonesNivel1();
                HabilitaBotonesNivel3();
                bsalircombo.Enabled = true;
            }

            return valido;
        }
        /// <summary>
        /// Completion check: true only when the chosen second-level total equals the limit exactly.
        /// Only in that case are the level-1 and level-3 buttons and bsalircombo enabled again.
        /// Limit 4 with 4 chosen gives true; 3 or 5 chosen gives false.
        /// </summary>
        private Boolean validarCantidadItemComboSaboresCompleto(String codigoPadre, String codigoPadre2)
        {
            Boolean valido = false;
            double CantidadPrimerNivel = 0;
            double acumuladoSabor = 0;
            _CantidadItemComboSabores = 0;

            for (int i = 1; i <= grid1.Rows - 1; ++i)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre2 && grid1.Cell(i, 15).Text == _ComboEspecialnivel1)
                {
                    String nuevoCodigoProducto = "";
                    for (int j = 0; j < codigoPadre2.Length; j++)
                    {
                        if (codigoPadre2.Substring(j, 1) == "-")
                        { j = codigoPadre2.Length; }
                        else
                        {
                            nuevoCodigoProducto += codigoPadre2.Substring(j, 1);
                        }
                    }
                    DataTable dt = _MenuVentasControlador.ObtieneCantidadSaboresMenuVentas(nuevoCodigoProducto);
                    if (dt.Rows.Count > 0)
                    {
                        CantidadPrimerNivel = Convert.ToInt32(dt.Rows[0][0]);
                    }
                    _CantidadItemComboSabores = CantidadPrimerNivel;
                }
            }
            for (int i = 1; i <= grid1.Rows - 1; ++i)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == _ComboEspecialnivel2 && grid1.Cell(i, 16).Text == codigoPadre2)
                {
                    acumuladoSabor += Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }

            if (acumuladoSabor == CantidadPrimerNivel)
                valido = true;

            if (acumuladoSabor == CantidadPrimerNivel)
            {
                HabilitaBotonesNivel1();
                HabilitaBotonesNivel3();
                bsalircombo.Enabled = true;
            }

            return valido;
        }
        /// <summary>
        /// Same as validarCantidadItemComboEspecial but uses &lt;=, so reaching the limit exactly
        /// still counts as valid: limit 3 with 3 chosen gives true.
        /// </summary>
        private bool validarCantidadTotalItemComboEspecial(String codigoPadre, String codigoPadre2)
        {
            Boolean valido = false;
            double CantidadPrimerNivel = 0;
            double acumuladoSabor = 0;
            _CantidadItemComboEspecial = 0;

            for (int i = 1; i <= grid1.Rows - 1; ++i)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == _ComboEspecialnivel1)
                {
                    CantidadPrimerNivel = Convert.ToDouble(grid1.Cell(i, 2).Text);
                    _CantidadItemComboEspecial = CantidadPrimerNivel;
                }
            }

            for (int i = 1; i <= grid1.Rows - 1; ++i)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == _ComboEspecialnivel2 && grid1.Cell(i, 16).Text == codigoPadre2)
                {
                    acumuladoSabor += Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }

            if (acumuladoSabor <= CantidadPrimerNivel)
                valido = true;

            return valido;
        }
        /// <summary>
        /// Checks whether setting codigoProducto to cantidadProducto keeps the second-level total
        /// within the first-level quantity. Rows with codigoProducto in column 1 are left out of
        /// the sum, so its current quantity is replaced rather than added to.
        /// </summary>
        private bool validarCantidadComboEspecial(String codigoPadre, String codigoPadre2, Double cantidadProducto, String codigoProducto)
        {
            Boolean valido = false;
            double CantidadPrimerNivel = 0;
            double acumuladoSabor = 0;
            _CantidadItemComboEspecial = 0;

            for (int i = 1; i <= grid1.Rows - 1; ++i)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == _ComboEspecialnivel1)
                {
                    CantidadPrimerNivel = Convert.ToDouble(grid1.Cell(i, 2).Text);
                    _CantidadItemComboEspecial = CantidadPrimerNivel;
                }
            }

            for (int i = 1; i <= grid1.Rows - 1; ++i)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == _ComboEspecialnivel2 && grid1.Cell(i, 16).Text == codigoPadre2 && grid1.Cell(i, 1).Text != codigoProducto)
                {
                    acumuladoSabor += Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }

            // Example: limit 5 and other products totalling 2; cantidadProducto 3 gives 5 <= 5,
            // which is true, and 4 gives 6, which is false.
            if (acumuladoSabor + cantidadProducto <= CantidadPrimerNivel)
                valido = true;

            return valido;
        }

        #endregion
    }
}
