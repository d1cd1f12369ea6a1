/*
 * Handles the button clicks of the sales form. The current order lives in grid1, where column 1 is
 * the product code, 2 the quantity, 3 the description text, 4 the unit price, 5 the line amount
 * and 19 the line cost. Row 0 is a header, so Rows == 1 means an empty order. The quantity, extras
 * and vale handlers edit grid rows and then recompute the Bs and Ice totals and the Literal words
 * from columns 5 and 19. Vales read by QR are copied into GridValesQR by btnAceptarQR_Click, and
 * btnimprimir_Click later turns that grid and grid1 into a vale sale written through
 * _FacturarControlador. button27_Click swaps the b1–b8 buttons between two layouts tracked by
 * _MasOpciones, and b2_Click only acts in the alternate one.
 */
using System;
using System.Data;
using System.Windows.Forms;
using FlexCell;
using DataAccessLayer;
using BusinessLogic;
using System.Drawing.Printing;
using Microsoft.PointOfService;
using CommonClass;
using System.Data.SqlClient;

namespace VelleLio
{
    public partial class Facturacion : Form
    {
        #region FORMULARIO DE FACTURACION

        /// <summary>
        /// Swaps the captions and states of b1–b8 between the main sale layout and the alternate
        /// layout. _MasOpciones true means the main layout is on screen, so a click moves to the
        /// alternate one; false moves back to the main layout.
        /// </summary>
        private void button27_Click(object sender, EventArgs e)
        {
            HabilitaBotones();
            this.Enabled = true;

            if (_MasOpciones == true)
            {
                // In the alternate layout b1 (VALES) is disabled during a delivery sale. The
                // visibility set at the end of this branch hides it entirely unless
                // Principal.WL_EMP_ALRERA is on.
                if (varDelivery == true)
                    b1.Enabled = false;
                else
                    b1.Enabled = true;

                b1.Text = "VALES";
                b2.Text = "ARQUEO RAPIDO";
                b3.Text = "ANTICIPOS DE CAJA";
                b4.Text = "FACTURACION MANUAL";
                b6.Text = "REIMPRESION ULTIMA FACTURA";
                b4.Enabled = true;
                b6.Visible = true;
                b5.Visible = false;
                btVentaInstitucional.Visible = false;
                b7.Visible = false;
                b8.Text = "RETORNAR";
                _MasOpciones = false;
                // _Estado keeps b2's enabled state from the main layout before b2 is forced on for
                // ARQUEO RAPIDO. The other branch restores b2 from _Estado, so saving it must come
                // before the forced enable.
                _Estado = b2.Enabled;
                b2.Enabled = true;
                bCortesia.Visible = false;

                if (Principal.WL_EMP_ALRERA)
                    b1.Visible = true;
                else
                    b1.Visible = false;
            }
            else
            {

                // A per-product vale still in progress (EsVale set without EsValeValor) is
                // cancelled on the way back. DevuelveProductosnoVendidos runs, the grid is cut to
                // its header row and InsertaProductosAcumulados refills it.
                if (EsVale == true && EsValeValor == false)
                {
                    EsVale = false;
                    DevuelveProductosnoVendidos();
                    grid1.Rows = 1;
                    InsertaProductosAcumulados();
                    MessageBox.Show("EL VALE POR PRODUCTO FUE CANCELADO", "ATENCION");
                }

                // Invoicing and courtesies need at least one order row. Row 0 is the header, so
                // Rows > 1 means one or more products are listed.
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

                b1.Text = "FACTURACION";
                b2.Text = "REIMPRIMIR";
                b3.Text = "CAMBIAR CANTIDAD";
                b4.Text = "ANULAR FACTURA";
                b6.Text = "LIMPIAR TODO";
                // ANULAR FACTURA follows Principal.WL_ANUL_FACACT, and the institutional sale
                // button shows only when WL_EMP_ALRERA is set.
                b4.Enabled = Principal.WL_ANUL_FACACT;
                btVentaInstitucional.Visible = Principal.WL_EMP_ALRERA;
                b1.Visible = true;
                b5.Visible = true;
                b6.Visible = true;
                b7.Visible = true;
                b8.Text = "MAS OPCIONES";
                _MasOpciones = true;
                // Restores the b2 state that was saved in _Estado when the alternate layout was
                // opened.
                b2.Enabled = _Estado;
                bCortesia.Text = "CORTESIAS";
                bCortesia.Visible = true;
            }
        }

        /// <summary>
        /// Loads the vales read in frmValesQR when ValesQR.ValesLeidos is set. Product vales
        /// (TipoValeValor false) add their products to grid1. Value vales instead compute the
        /// remaining balance against the current total. Both kinds then copy the vale grid into
        /// GridValesQR, which btnimprimir_Click reads when the vale sale is saved.
        /// </summary>
        private void btnAceptarQR_Click(object sender, EventArgs e)
        {
            //FORMULARIO DE LOS VALES                             
            if (ValesQR.ValesLeidos)
            {
                if (ValesQR.TipoValeValor == false)
                {
                    // Each vale row j holds a product code in column 12 and a count in column 11.
                    // The inner loop adds that product once per unit, so a count of 3 calls
                    // ArmaGrillaVenta three times and a count of 0 adds nothing.
                    for (int j = 1; j <= frmValesQR.grdDatos.Rows - 1; j++)
                    {
                        for (int i = 1; i <= frmValesQR.grdDatos.Cell(j, 11).SingleValue; i++)
                        {
                            ArmaGrillaVenta(frmValesQR.grdDatos.Cell(j, 12).Text);
                        }

                        // Totals are refreshed after each vale row. The buttons are then reduced
                        // to b1 labelled IMPRIMIR VALE, so printing the vale is the next action
                        // available.
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = _Literalbs.ToUpper();
                        DeshabilitaBotones();
                        b1.Enabled = true;
                        b1.Text = "IMPRIMIR VALE";
                    }
                    // Wrapping and AutoFit run after all products are in, so long descriptions in
                    // column 3 show on several lines.
                    for (int i = 1; i <= grid1.Rows - 1; i++)
                    {
                        grid1.Cell(i, 3).WrapText = true;
                        grid1.Row(i).AutoFit();
                    }
                }
                else
                {
                    // A new grid is sized like the vale grid and filled from index 1 on, so row 0
                    // and column 0 are not copied.
                    GrillaValesQR = new FlexCell.Grid();
                    GrillaValesQR.Rows = frmValesQR.grdDatos.Rows;
                    GrillaValesQR.Cols = frmValesQR.grdDatos.Cols;

                    for (int i = 1; i <= frmValesQR.grdDatos.Rows - 1; i++)
                    {
                        for (int j = 1; j <= frmValesQR.grdDatos.Cols - 1; j++)
                        {
                            GrillaValesQR.Cell(i, j).Text = frmValesQR.grdDatos.Cell(i, j).Text;
                        }
                    }

                    double PorcDescuento = 0;
                    double MontoDescuento = 0;
                    double MontoFINALVale = 0;

                    // A balance is computed only when EsValeValor is set. Otherwise all three
                    // values stay 0 and the labels show 0.00.
                    if (EsValeValor)
                    {
                        // DescuentoValeQR is a percentage turned into a fraction. Example: a vale
                        // of 100 with discount 10 on an order total of 80 gives a fraction of
                        // 0.10. The discount is 80 × 0.10 = 8, and the balance is 100 + 8 − 80 =
                        // 28.
                        PorcDescuento = ValesQR.DescuentoValeQR / 100;
                        MontoDescuento = TipoDouble(Bs.Text) * PorcDescuento;
                        MontoFINALVale = (ValesQR.ValorValeQR + MontoDescuento) - TipoDouble(Bs.Text);
                    }

                    // Values are rounded to five places, halves away from zero, before being
                    // formatted to two decimals. lbldescuento shows the fraction itself, so 10 %
                    // appears as 0.10.
                    MontoFINALVale = Math.Round(MontoFINALVale, 5, MidpointRounding.AwayFromZero);
                    PorcDescuento = Math.Round(PorcDescuento, 5, MidpointRounding.AwayFromZero);
                    MontoDescuento = Math.Round(MontoDescuento, 5, MidpointRounding.AwayFromZero);

                    Saldo.Text = MontoFINALVale.ToString("##,##0.00");
                    lbldescuento.Text = PorcDescuento.ToString("##,##0.00");
                    lblMontoDesc.Text = MontoDescuento.ToString("##,##0.00");
                    Saldo.Visible = true;
                    lblSaldoDisponible.Visible = false;
                    lblSaldoInstitucional.Visible = false;
                    label3.Visible = true;
                    Facturar.NombreDescuento = "VALE";
                }

                // GridValesQR receives the same cells, from row and column 1 on, for both vale
                // types. btnimprimir_Click builds its list of vale codes from it through
                // CrearDetalle.
                GridValesQR.Rows = frmValesQR.grdDatos.Rows;
                GridValesQR.Cols = frmValesQR.grdDatos.Cols;

                for (int i = 1; i <= frmValesQR.grdDatos.Rows - 1; i++)
                {
                    for (int j = 1; j <= frmValesQR.grdDatos.Cols - 1; j++)
                    {
                        GridValesQR.Cell(i, j).Text = frmValesQR.grdDatos.Cell(i, j).Text;
                    }
                }

                frmValesQR.Close();
            }

        }

        //      FORMULARIO DE LA FACTURACION
        private void btnimprimir_Click(object sender, EventArgs e)
        {
            // Saves a per-product vale sale. It prints the vale ticket, then writes one FACTUR
            // header with FACTURA and COMANDA set to 0, one detail row per grid1 line and the
            // insumo usage of each line. It marks each read vale, sends the order to kitchen
            // screens, prints the sale ticket and resets the form. _CodigosValeQR comes from
            // GridValesQR, which btnAceptarQR_Click fills.
            DataTable _CodigosValeQR = CrearDetalle(GridValesQR);
            DataTable _Nombre = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
            Boolean _Pasa = false;

            // _TipoVale is true when the first order row has text in column 6. It is passed to the
            // vale ticket print.
            if (grid1.Cell(1, 6).Text != "")
                _TipoVale = true;
            else
                _TipoVale = false;


            string referenciaVales, codigoVales, codigoproddisponible;
            String terminoVale = Principal.WC_TITULO2;
            // The vale ticket is printed before any of the database writes below.
            CommonClass.Funciones.Impresionvales(_CodigosValeQR, _Nombre.Rows[0][0].ToString(), ConfigControlador.ObtieneFechaHoraServidor(), _TipoVale, CodigoClienteVale, terminoVale);
            DataTable _PuntodeVenta = null;
            DataTable dtCajero = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSucursal);
            string _TituloCajero = "";

            // Column 2 of the cashier row is the title printed on the sale ticket. With no row, it
            // stays empty.
            if (dtCajero.Rows.Count > 0)
            {
                _TituloCajero = dtCajero.Rows[0][2].ToString();
            }

            string varpuntoVenta = "";
            string _Host = "0";
            // The same cashier query supplies the point of sale (column 0) and the cashier
            // enablement number (column 1). _Host starts as "0", so the int.Parse for
            // NRO_HABILITACION_CAJERO still gets a number when no row comes back.
            _PuntodeVenta = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSucursal);
            if (_PuntodeVenta.Rows.Count > 0)
            {
                varpuntoVenta = _PuntodeVenta.Rows[0][0].ToString();
                _Host = _PuntodeVenta.Rows[0][1].ToString();
            }

            // Column 2 of the latest dollar quote is the exchange rate for COBRADO_USD. Its first
            // row is read directly, so the quote table must have a row.
            _PuntodeVenta = _InicioFacturacionControlador.ObtieneUltimaCotizacionDolar();
            double _Cambio = TipoDouble(_PuntodeVenta.Rows[0][2].ToString());

            // Vale codes are split by position. Characters 0–3 become the reference, and
            // everything from index 7 on becomes the vale code, so characters 4–6 are skipped. For
            // example, a 12-character code yields a 4-character reference and a 5-character vale
            // code. A code shorter than 7 characters makes Substring throw
            // ArgumentOutOfRangeException. The header row takes the first vale's parts.
            codigoproddisponible = _CodigosValeQR.Rows[0][0].ToString();
            referenciaVales = codigoproddisponible.Substring(0, 4);
            codigoVales = codigoproddisponible.Substring(7, codigoproddisponible.Length - 7);

            DataTable _FACTUR = _TransferenciaControlador.FACTURDataTable();
            DataRow _LINEAFACTUR = _FACTUR.NewRow();
            _LINEAFACTUR["NUM_AUTORIZACION"] = "0";
            _LINEAFACTUR["FACTURA"] = 0;
            _LINEAFACTUR["COMANDA"] = 0;
            _LINEAFACTUR["FECHA"] = FechaHoraServidor;
            _LINEAFACTUR["COD_SUCURSAL"] = _CodSucursal;

            _LINEAFACTUR["COD_CLIENTE"] = Cod_ClienteValeProducto;
            _LINEAFACTUR["COD_CONTROL"] = "";
            // The whole order total from Bs goes into ANOTADO, DESCUENTO and VALES, while COBRADO,
            // EFECTIVO and TARJETA stay 0. None of the amount is recorded as collected in cash or
            // card.
            _LINEAFACTUR["ANOTADO"] = (decimal)TipoDouble(Bs.Text);
            _LINEAFACTUR["DESCUENTO"] = (decimal)TipoDouble(Bs.Text);
            _LINEAFACTUR["COBRADO"] = 0;
            _LINEAFACTUR["NOMBRE"] = frmDatosValeProd.txtnombre.Text;

            if (LocalLLevar)
                _LINEAFACTUR["TIPO_CONSUMO"] = "L";
            else
                _LINEAFACTUR["TIPO_CONSUMO"] = "P";

            _LINEAFACTUR["VALE"] = true;
            _LINEAFACTUR["NUM_CANJE"] = 0;
            _LINEAFACTUR["COD_DESCUENTO"] = "";
            _LINEAFACTUR["COD_USUARIO"] = Principal.idUsuarioPrincipal;
            _LINEAFACTUR["NIT"] = "";
            _LINEAFACTUR["JORNALIZACION"] = 0;
            _LINEAFACTUR["FECHA_HORA_JORNALIZACION"] = FechaHoraServidor;
            _LINEAFACTUR["FECHA_HORA_REGISTRO"] = FechaHoraServidor;
            _LINEAFACTUR["ESTADO"] = "";
            _LINEAFACTUR["JORNALIZADO"] = false;
            _LINEAFACTUR["COD_REFERENCIA"] = referenciaVales;
            _LINEAFACTUR["COD_VALE"] = codigoVales;
            _LINEAFACTUR["COD_PUNTO_DE_VENTA"] = varpuntoVenta;
            _LINEAFACTUR["NRO_HABILITACION_CAJERO"] = int.Parse(_Host);
            _LINEAFACTUR["MONEDA"] = false;
            _LINEAFACTUR["CUENTAS_X_COBRAR"] = 0;
            _LINEAFACTUR["VALES"] = (decimal)TipoDouble(Bs.Text);
            _LINEAFACTUR["TARJETA"] = 0;
            // The USD amount is the Bs total divided by the rate, so 69.60 at 6.96 gives 10. A
            // rate of 0 gives infinity, and the decimal cast then throws OverflowException.
            _LINEAFACTUR["COBRADO_USD"] = (decimal)(TipoDouble(Bs.Text) / _Cambio);

            _LINEAFACTUR["COD_USUARIO_VENTA"] = "";
            _LINEAFACTUR["CAMBIO"] = 0;
            _LINEAFACTUR["EFECTIVO"] = 0;
            // Delivery sales carry the current delivery code and address number. Other sales store
            // an empty code and address 0.
            if (varDelivery == true)
            {
                _LINEAFACTUR["COD_DELIVERY"] = varCodigo;
                _LINEAFACTUR["N_DIRECCION"] = varNDireccion;
            }
            else
            {
                _LINEAFACTUR["COD_DELIVERY"] = "";
                _LINEAFACTUR["N_DIRECCION"] = 0;
            }
            _FACTUR.Rows.Add(_LINEAFACTUR);

            DataTable _FACTUR_DETALLE = _TransferenciaControlador.FACTUR_DETALLEDataTable();
            // Adds one detail row per order line, starting at row 1 to skip the header. The
            // quantity is cast to int, which truncates, so 2.50 is stored as 2. ANOTADO and
            // DESCUENTO both take the line amount from column 5.
            for (int j = 1; j <= grid1.Rows - 1; j++)
            {
                int IdReceta = _MenuVentasControlador.ObtieneIdReceta(grid1.Cell(j, 1).Text);
                DataRow _DETALLE = _FACTUR_DETALLE.NewRow();
                _DETALLE["COD_PRODUCTO"] = grid1.Cell(j, 1).Text;
                _DETALLE["CANTIDAD"] = (int)TipoDouble(grid1.Cell(j, 2).Text);
                _DETALLE["ANOTADO"] = (decimal)TipoDouble(grid1.Cell(j, 5).Text);
                _DETALLE["DESCUENTO"] = (decimal)TipoDouble(grid1.Cell(j, 5).Text);
                _DETALLE["COBRADO"] = 0;
                _DETALLE["NUM_AUTORIZACION"] = "0";
                _DETALLE["FACTURA"] = 0;
                _DETALLE["COMANDA"] = 0;
                _DETALLE["ID_RECETA"] = IdReceta;

                _FACTUR_DETALLE.Rows.Add(_DETALLE);
            }

            // For each order line, the insumos needed for its quantity are listed. Each insumo row
            // gives the insumo code in column 1 and its quantity in column 2, and every usage row
            // is tagged V with FACTURA 0. The enablement number comes from row 0 of
            // dtCajeroNroHabilitacion, which is read only when an insumo row exists.
            DataTable _USO_MATERIAL_PRODUCCION = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
            DataTable dtCajeroNroHabilitacion = _MenuVentasControlador.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal, _CodSucursal);
            for (int t = 1; t <= grid1.Rows - 1; t++)
            {
                DataTable _Insumos = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(t, 2).Text), grid1.Cell(t, 1).Text);
                for (int y = 1; y <= _Insumos.Rows.Count; y++)
                {
                    DataRow _USO = _USO_MATERIAL_PRODUCCION.NewRow();
                    _USO["NRO_HABILITACION_CAJERO"] = int.Parse(dtCajeroNroHabilitacion.Rows[0][0].ToString());
                    _USO["FACTURA"] = 0;
                    _USO["COD_PRODUCTO"] = grid1.Cell(t, 1).Text;
                    _USO["COD_INSUMO"] = _Insumos.Rows[y - 1][1].ToString();
                    _USO["CANTIDAD"] = (decimal)TipoDouble(_Insumos.Rows[y - 1][2].ToString());
                    _USO["COD_TIPO_PRODUCCION"] = "V";
                    _USO_MATERIAL_PRODUCCION.Rows.Add(_USO);
                }
            }

            // The header, details, insumo usage and EstadisticaPresas of grid1 go to the data
            // layer in one call. The returned table carries the comanda number in column 1 of its
            // first row.
            DataTable _Retorno = _FacturarControlador.InsertaFacturValeProducto(_FACTUR, _FACTUR_DETALLE, _USO_MATERIAL_PRODUCCION, EstadisticaPresas(grid1, "", 0), null);
            
            // Every vale read is marked through ModificaValesSinFactura with the vale client and
            // the branch. _Pasa is overwritten on each pass, so the value tested below comes from
            // the last vale.
            for (int i = 1; i <= _CodigosValeQR.Rows.Count; i++)
            {
                codigoproddisponible = _CodigosValeQR.Rows[i - 1][0].ToString();
                referenciaVales = codigoproddisponible.Substring(0, 4);
                codigoVales = codigoproddisponible.Substring(7, codigoproddisponible.Length - 7);
                _Pasa = _FacturarControlador.ModificaValesSinFactura(referenciaVales, codigoVales, Cod_ClienteValeProducto, _CodSucursal);

            }

            if (_Pasa)
            {
                // When the SSIS package is in use, the transfer runs on a separate thread, using
                // the FTP variant when WL_FTP is set. The thread is started but not joined, so the
                // form carries on without waiting for it.
                if (Principal.WL_PAQUETE)            //SI TENGO SERVICIO SSIS Y LO USO
                {                 
                    if (Principal.WL_FTP)
                    {
                        System.Threading.Thread ThreadSSIS = new System.Threading.Thread(valesSSISFTP);
                        ThreadSSIS.Start();
                    }
                    else
                    {
                        System.Threading.Thread ThreadSSIS = new System.Threading.Thread(valesSSIS);
                        ThreadSSIS.Start();
                    }
                }
            }

            // With no returned row, nothing is sent to the screens and no sale ticket prints, but
            // the form is still reset below.
            if (_Retorno.Rows.Count > 0)
            {
                NumComanda = Convert.ToInt32(_Retorno.Rows[0][1].ToString());
                // Kitchen screen rows are built only when nroMesa is 0. Each order line gets one
                // row for every screen that PantallasParaProductos returns for its product at this
                // point of sale. A product shown on two screens therefore adds two rows.
                if (nroMesa == 0)
                {
                    DataTable _ComandasenPantalla = TablaCOmandasEnPantalla();
                    for (int i = 1; i <= grid1.Rows - 1; i++)
                    {
                        DataTable _PantallasParaProductos = PantallasParaProductos(grid1.Cell(i, 1).Text, varpuntoVenta);
                        if (_PantallasParaProductos.Rows.Count > 0)
                        {
                            foreach (DataRow _PantallaProducto in _PantallasParaProductos.Rows)
                            {
                                DataRow _LINEA_COMANDA = _ComandasenPantalla.NewRow();
                                _LINEA_COMANDA["COMANDA"] = int.Parse(NumComanda.ToString());
                                _LINEA_COMANDA["CANTIDAD"] = (int)TipoDouble(grid1.Cell(i, 2).Text);
                                _LINEA_COMANDA["COD_PRODUCTO"] = grid1.Cell(i, 1).Text;
                                _LINEA_COMANDA["TEXTO"] = grid1.Cell(i, 3).Text;
                                _LINEA_COMANDA["ENTREGADO"] = false;
                                _LINEA_COMANDA["PANTALLA"] = _PantallaProducto["PANTALLA"].ToString();
                                _LINEA_COMANDA["FACTURA"] = 0;
                                _ComandasenPantalla.Rows.Add(_LINEA_COMANDA);
                            }
                        }
                    }
                    _FacturarControlador.InsertaComandasenPantalla(_ComandasenPantalla, varpuntoVenta, false);
                }
                // The user's accumulated products are cleared before the sale ticket is printed
                // with the comanda number, the user name and the cashier title.
                Boolean ValidaLimpieza = _InicioFacturacionControlador.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);
                ModuloImpresion(grid1, NumComanda.ToString(), _Nombre.Rows[0][0].ToString(), _TituloCajero, EsVale, frmDatosValeProd.txtnombre.Text, false, "");
                MessageBox.Show("Transacción realizada exitosamente");
            }

            // The form returns to the main layout with _MasOpciones true whether or not a comanda
            // came back. EsVale is cleared last.
            grid1.Rows = 1;
            b1.Text = "FACTURACION";
            b2.Text = "REIMPRIMIR";
            b3.Visible = true;
            b4.Visible = true;
            b5.Visible = true;
            b6.Visible = true;
            b7.Visible = true;
            b8.Text = "MAS OPCIONES";
            bCortesia.Text = "CORTESIAS";
            _MasOpciones = true;

            HabilitaBotones();
            frmDatosValeProd.Close();
            EsVale = false;
        }

        /// <summary>
        /// Only re-enables the form, for example after a dialog has disabled it.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            this.Enabled = true;
        }

        /// <summary>
        /// Resets the screen for a new sale, but only when Facturar.VentaConcluida is true. sender
        /// is replaced by btn_1, so the secondary menu is always built from btn_1's Tag, whichever
        /// button was clicked. b9_Click sets VentaConcluida before calling here, so this body runs.
        /// </summary>
        public void button8_Click(object sender, EventArgs e)
        {
            if (Facturar.VentaConcluida == true)
            {
                sender = btn_1;
                grid1.Rows = 1;
                ApareceBotones();
                ArmaMenuSecundario(((Button)sender).Tag.ToString());
                // With more than 25 items in the secondary menu, trackBar2 is shown. Its maximum
                // comes from Redondea on _Contador2 and 25, and its value is set to that maximum.
                if (_Contador2 > 25)
                {
                    trackBar2.Maximum = Redondea(_Contador2, 25);
                    trackBar2.Value = trackBar2.Maximum;
                    trackBar2.Visible = true;

                }
                else trackBar2.Visible = false;
                ConstruccionMenuSecundario();
                DesapareceBotones();
                FinalizandoVenta = true;

                // frmFacturar is closed unless the sale is a manual invoice.
                if (Facturar.EsFacturaManual == false)
                    frmFacturar.Close();

                Facturar.VentaConcluida = true;
                ExisteInsumosFaltantes = false;
                // The list of missing insumos is replaced by a new array of 100 empty slots, and
                // its flag is cleared.
                InsumosFaltantes = new string[100];
                // Totals and Literal are recomputed from grid1, which was cut to its header row at
                // the start of this method.
                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                Literal.Text = _Literalbs.ToUpper();
                b2.Enabled = true;
            }
        }

        // Boton que le permite salir sin cancelar el vale
        private void button88_Click(object sender, EventArgs e)
        {
            //Condicion que solo se sale de vales por producto
            if ((Facturar.rows) > 1 & (Facturar.num5 >= Facturar.Total_Netooo))
            {
                // This point is reached when Facturar.rows is above 1 and num5 has reached
                // Total_Netooo. The single & evaluates both comparisons before the order grid is
                // cut to its header row.
                grid1.Rows = 1;

                if (TipoDouble(Bs.Text) <= ValesQR.ValorValeQR)
                    grid1.Rows = 1;
            }

        }

        //ESTE ES EL FORM DE AGREGADOS
        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // Applies the agregados dialog to the active order row. Column 3 is rebuilt from the
            // product's stored name, so reopening the dialog replaces earlier suffixes instead of
            // stacking them. Each filled box appends " - " and its text. Columns 8 and 9 are
            // cleared when their box is empty, while column 12 keeps its previous value when
            // algomas is empty.
            int _Fila = int.Parse(grid1.ActiveCell.Row.ToString());
            grid1.Cell(_Fila, 3).WrapText = true;
            string _CodigodelProducto = grid1.Cell(_Fila, 1).Text;
            DataTable _DatosProducto = _MenuVentasControlador.ConsultaProductos(_CodigodelProducto);
            grid1.Cell(_Fila, 3).Text = _DatosProducto.Rows[0][0].ToString();
            if (frmAgregados.txt1.Text != "")
            {
                grid1.Cell(_Fila, 3).Text = grid1.Cell(_Fila, 3).Text + " - " + ConvierteCadena(frmAgregados.txt1.Text);
                // Columns 8 and 9 hold the txt1global and txt2global values passed through
                // ConvierteBarraBaja, kept apart from the display text in column 3.
                grid1.Cell(_Fila, 8).Text = frmAgregados.ConvierteBarraBaja(frmAgregados.txt1global);
            }
            else
            {
                grid1.Cell(_Fila, 8).Text = "";
            }
            if (frmAgregados.txt2.Text != "")
            {
                grid1.Cell(_Fila, 3).Text = grid1.Cell(_Fila, 3).Text + " - " + ConvierteCadena(frmAgregados.txt2.Text);
                grid1.Cell(_Fila, 9).Text = frmAgregados.ConvierteBarraBaja(frmAgregados.txt2global);
            }
            else
            {
                grid1.Cell(_Fila, 9).Text = "";
            }
            if (frmAgregados.algomas.Text != "")
            {
                grid1.Cell(_Fila, 3).Text = grid1.Cell(_Fila, 3).Text + " - " + frmAgregados.algomas.Text;
                grid1.Cell(_Fila, 12).Text = frmAgregados.algomas.Text;
            }
            if (frmAgregados.txt3.Text != "")
            {
                // After SeparaExtras, entries 1 to _ContCompleto − 1 of _ArrayCantidad and
                // _ArrayNombreExtras are read. Each entry adds its quantity of copies through
                // ArmaGrillaVentaExtras, so a quantity of 2 adds the extra twice. Names with no
                // product code are skipped, and a non-numeric quantity makes int.Parse throw.
                SeparaExtras(frmAgregados.txt3.Text);
                for (int q = 1; q <= _ContCompleto - 1; q++)
                {
                    for (int i = 1; i <= int.Parse(_ArrayCantidad[q]); i++)
                    {
                        DataTable _CodigodelProd = _MenuVentasControlador.ObtieneCodigodeProducto(_ArrayNombreExtras[q]);
                        if (_CodigodelProd.Rows.Count > 0)
                        {
                            ArmaGrillaVentaExtras(_CodigodelProd.Rows[0][0].ToString());
                        }
                    }
                }

            }
            // AutoFit runs after all the text is set, so the row height fits the longer
            // description.
            grid1.Row(_Fila).AutoFit();
            grid1.Refresh();
            frmAgregados.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            //FORMULARIO DE CALCULADORA
            if (varDelivery)
            {

                if (frmCalculadora.txtnumeros.Text != "" && Convert.ToDouble(frmCalculadora.txtnumeros.Text) != 0 && (Convert.ToDouble(frmCalculadora.txtnumeros.Text) > (0.01)))
                {

                    if (Funciones.TipoDouble(frmCalculadora.txtnumeros.Text) <= 9999)
                    {

                        int _Fila = int.Parse(grid1.ActiveCell.Row.ToString());

                        //se agregó para controlar la cantidad de los productos del combo especial.
                        //VALIDACIÓN PARA COMBOS ESPECIAL
                        if (grid1.Cell(_Fila, 15).Text == _ComboEspecialnivel2)
                        {
                            // A row whose column 15 marks a level-2 special combo is checked
                            // against the combo limit. On failure the method returns with the row
                            // unchanged and the calculator still open.
                            if (!validarCantidadComboEspecial(grid1.Cell(_Fila, 14).Text, grid1.Cell(_Fila, 16).Text, Convert.ToDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(_Fila, 1).Text))
                            {
                                MessageBox.Show("La cantidad no debe ser superior a: " + _CantidadItemComboEspecial);
                                return;
                            }
                        }

                        //Determinando el costo unitario del producto
                        Double _Costo2 = (Convert.ToDouble((grid1.Cell(_Fila, 19).Text))) / (Convert.ToDouble((grid1.Cell(_Fila, 2).Text)));

                        //actualiza
                        grid1.Cell(_Fila, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");
                        // The unit cost is taken from the old quantity in column 2, so it must be
                        // read before that column is overwritten. Example: a cost of 15.00000 for
                        // 3 units gives 5 per unit. A new quantity of 4 then sets column 19 to
                        // 20.00000, and with a price of 12.50 column 5 becomes 50.00.
                        string _Precio = grid1.Cell(_Fila, 4).Text;
                        double _Precio2 = Convert.ToDouble(frmCalculadora.txtnumeros.Text);
                        double _Precio3 = (Convert.ToDouble(_Precio)) * _Precio2;
                        double _Costo = (Convert.ToDouble(frmCalculadora.txtnumeros.Text) * _Costo2);
                        grid1.Cell(_Fila, 5).Text = _Precio3.ToString("##,##0.00");
                        grid1.Cell(_Fila, 19).Text = _Costo.ToString("##,##0.00000");
                        //actualiza
                        Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                        Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                        // The Bs text loses its group commas through QuitarComas before
                        // Numalet.ToCardinal turns it into the words shown in Literal.
                        _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = _Literalbs.ToUpper();
                        FuncionRecalculo();
                        // The form is re-enabled and the calculator closed only on success. The
                        // error messages leave both as they are.
                        frmFacturacion.Enabled = true;
                        frmCalculadora.Close();

                    }
                    else
                    {
                        MessageBox.Show("CANTIDAD NO VALIDA PARA EL SISTEMA");
                    }
                }
                else
                {
                    MessageBox.Show("LA CANTIDAD NO PUEDE SER NULA");
                }

            }
            else
            {
                if (frmCalculadora.txtnumeros.Text != "" && Convert.ToDouble(frmCalculadora.txtnumeros.Text) != 0 && (Convert.ToDouble(frmCalculadora.txtnumeros.Text) > (0.01)))
                {

                    if (Funciones.TipoDouble(frmCalculadora.txtnumeros.Text) <= 9999)
                    {

                        int _Fila = int.Parse(grid1.ActiveCell.Row.ToString());
                        string _CantAnterior = grid1.Cell(_Fila, 2).Text;
                        string _CodTipProducto = grid1.Cell(_Fila, 1).Text;
                        // _Categoria is the first character of the product code, or empty for an
                        // empty code. It is compared with S further down.
                        string _Categoria = _CodTipProducto.Length > 0 ? _CodTipProducto.Substring(0, 1) : string.Empty;

                        double _CantidadSolicitada = Convert.ToDouble(frmCalculadora.txtnumeros.Text);
                        // With WL_EMP_ALRERA, a row whose unit in column 17 is M is checked in
                        // base units: the quantity times the equivalence from column 18. For
                        // example, 2 with an equivalence of 12 asks stock for 24.
                        if (Principal.WL_EMP_ALRERA)
                        {
                            string _Unidad = grid1.Cell(_Fila, 17).Text;
                            Double _Equivalencia = Convert.ToDouble(grid1.Cell(_Fila, 18).Text);
                            _CantidadSolicitada = _Unidad == "M" ? _CantidadSolicitada * _Equivalencia : _CantidadSolicitada;
                        }
                        DataTable _Insumos = _MenuVentasControlador.ObtieneInsumosNecesarios(_CantidadSolicitada, grid1.Cell(_Fila, 1).Text, _CodSucursal);
                        // A non-empty insumo table means stock covers the quantity, so the row is
                        // updated at once. An empty table goes to the search for the largest
                        // sellable amount below.
                        if (_Insumos.Rows.Count > 0)
                        {

                            //se agregó para controlar la cantidad de los productos del combo especial.
                            //VALIDACIÓN PARA COMBOS ESPECIAL
                            if (grid1.Cell(_Fila, 15).Text == _ComboEspecialnivel2)
                            {
                                if (!validarCantidadComboEspecial(grid1.Cell(_Fila, 14).Text, grid1.Cell(_Fila, 16).Text, Convert.ToDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(_Fila, 1).Text))
                                {
                                    MessageBox.Show("La cantidad no debe ser superior a: " + _CantidadItemComboEspecial);
                                    return;
                                }
                            }

                            //Determinando el costo unitario del producto
                            Double _Costo2 = ((Convert.ToDouble(grid1.Cell(_Fila, 19).Text == "" ? "0" : grid1.Cell(_Fila, 19).Text))) / (Convert.ToDouble((grid1.Cell(_Fila, 2).Text)));

                            //actualiza
                            grid1.Cell(_Fila, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");
                            frmCalculadora.quitarEventos();
                            // Unlike the delivery path, this path treats an empty cost cell in
                            // column 19 as 0 and reads prices through TipoDouble.
                            string _Precio = grid1.Cell(_Fila, 4).Text;
                            double _Precio2 = TipoDouble(frmCalculadora.txtnumeros.Text);
                            double _Precio3 = TipoDouble(_Precio) * _Precio2;
                            double _Costo = (Convert.ToDouble(frmCalculadora.txtnumeros.Text) * _Costo2);
                            grid1.Cell(_Fila, 5).Text = _Precio3.ToString("##,##0.00");
                            grid1.Cell(_Fila, 19).Text = _Costo.ToString("##,##0.00000");

                            //actualiza
                            Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                            Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                            _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                            Literal.Text = _Literalbs.ToUpper();
                            FuncionRecalculo();
                            DataTable _ProdInsumosSCond = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(_Fila, 1).Text);
                            frmCalculadora.Close();
                        }
                        else
                        {
                            //PARA REDUCIR CANTIDADES ANTES DEL ERROR DE STOCK
                            double _VentaEfectiva = 0;
                            // Searches for the largest quantity that stock allows. It tests 1, 2,
                            // and so on up to the rounded-up input, using the exact input on the
                            // last step. It stops at the first shortfall and keeps the last
                            // passing amount in _VentaEfectiva. Example: an input of 3.5 gives
                            // _ContMen 4 and tests 1, 2, 3 and 3.5; if 3 fails, _VentaEfectiva
                            // stays 2. If 1 already fails, it stays 0.
                            double _CantidadIngresada = Convert.ToDouble(frmCalculadora.txtnumeros.Text);
                            int _ContMen = Convert.ToInt32(Decimal.Ceiling(Convert.ToDecimal(frmCalculadora.txtnumeros.Text)).ToString());
                            string _Unid = grid1.Cell(_Fila, 17).Text;
                            Double _Equiv = Convert.ToDouble(grid1.Cell(_Fila, 18).Text);
                            for (int pp = 1; pp <= _ContMen; pp++)
                            {
                                double _CantidadFor = Convert.ToDouble(pp);
                                if (Principal.WL_EMP_ALRERA)
                                {
                                    // Each tested amount gets the same M-unit conversion as the
                                    // first check, so _VentaEfectiva is in base units.
                                    _CantidadFor = _Unid == "M" ? _CantidadFor * _Equiv : _CantidadFor;
                                }
                                if (pp == _ContMen)
                                {
                                    // On the final step the tested quantity is the full input,
                                    // with the same unit conversion as the earlier steps.
                                    _CantidadFor = _CantidadIngresada;
                                    if (Principal.WL_EMP_ALRERA)
                                    {
                                        _CantidadFor = _Unid == "M" ? _CantidadFor * _Equiv : _CantidadFor;
                                    }

                                    _Insumos = _MenuVentasControlador.ObtieneInsumosNecesarios(_CantidadFor, grid1.Cell(_Fila, 1).Text, _CodSucursal);
                                    if (_Insumos.Rows.Count > 0)
                                    {
                                        _VentaEfectiva = _CantidadFor;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    _Insumos = _MenuVentasControlador.ObtieneInsumosNecesarios(_CantidadFor, grid1.Cell(_Fila, 1).Text, _CodSucursal);
                                    if (_Insumos.Rows.Count > 0)
                                    {
                                        _VentaEfectiva = _CantidadFor;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                            }
                            // resp starts as Yes, so with WL_SALDOINSUMO off the row is updated to
                            // the typed quantity without asking.
                            DialogResult resp = DialogResult.Yes;
                            if (Principal.WL_SALDOINSUMO)
                            {
                                if (Principal.WL_EMP_ALRERA)
                                {
                                    // With WL_EMP_ALRERA the sale is refused. The maximum is
                                    // converted back to sale units and shown; for example, 24 base
                                    // units with an equivalence of 12 shows 2.
                                    resp = DialogResult.No;
                                    _VentaEfectiva = _Unid == "M" ? _VentaEfectiva / _Equiv : _VentaEfectiva;
                                    MessageBox.Show("La cantidad maxima para registrar su venta es de " + _VentaEfectiva.ToString() + "\n");
                                }
                                else
                                {
                                    // Service products, whose code starts with S, skip the
                                    // question when WL_FACTSERVS is set, which keeps resp at Yes.
                                    if (_Categoria == ("S") && Principal.WL_FACTSERVS) //esto es para que no pregunte en servicios por insumos
                                    {

                                    }
                                    else
                                    {
                                        // Any other product asks whether to sell the full quantity
                                        // anyway. Only a Yes answer applies it.
                                        resp = MessageBox.Show("La cantidad maxima disponible en stock es de " + _VentaEfectiva.ToString() + "\n¿Desea Continuar con la venta de todas formas?", "Insumos Insuficientes", CommonClass.Funciones.BotonesG);
                                    }
                                }
                            }
                            // A Yes answer updates the row exactly as the in-stock path does,
                            // using the typed quantity rather than _VentaEfectiva.
                            if (resp == DialogResult.Yes)
                            {
                                //se agregó para controlar la cantidad de los productos del combo especial.
                                //VALIDACIÓN PARA COMBOS ESPECIAL
                                if (grid1.Cell(_Fila, 15).Text == _ComboEspecialnivel2)
                                {
                                    if (!validarCantidadComboEspecial(grid1.Cell(_Fila, 14).Text, grid1.Cell(_Fila, 16).Text, Convert.ToDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(_Fila, 1).Text))
                                    {
                                        MessageBox.Show("La cantidad no debe ser superior a: " + _CantidadItemComboEspecial);
                                        return;
                                    }
                                }

                                //Determinando el costo unitario del producto
                                Double _Costo2 = ((Convert.ToDouble(grid1.Cell(_Fila, 19).Text == "" ? "0" : grid1.Cell(_Fila, 19).Text))) / (Convert.ToDouble((grid1.Cell(_Fila, 2).Text)));

                                //actualiza
                                grid1.Cell(_Fila, 2).Text = Convert.ToDouble(frmCalculadora.txtnumeros.Text).ToString("##,##0.00");
                                frmCalculadora.quitarEventos();
                                string _Precio = grid1.Cell(_Fila, 4).Text;
                                double _Precio2 = TipoDouble(frmCalculadora.txtnumeros.Text);
                                double _Precio3 = TipoDouble(_Precio) * _Precio2;
                                double _Costo = (Convert.ToDouble(frmCalculadora.txtnumeros.Text) * _Costo2);
                                grid1.Cell(_Fila, 5).Text = _Precio3.ToString("##,##0.00");
                                grid1.Cell(_Fila, 19).Text = _Costo.ToString("##,##0.00000");

                                //actualiza
                                Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
                                Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                                _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                                Literal.Text = _Literalbs.ToUpper();
                                FuncionRecalculo();
                                DataTable _ProdInsumosSCond = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadora.txtnumeros.Text), grid1.Cell(_Fila, 1).Text);
                                frmCalculadora.Close();
                            }
                            else
                            {
                                int _rows = grid1.FixedRows;
                                DataTable _ProdInsumosSCond = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(_rows, 2).Text), grid1.Cell(_rows, 1).Text);
                            }
                        }
                        // Both the in-stock path and the shortfall path, whatever the answer, end
                        // here with InsertaProductosAcumulados and a re-enabled form. The
                        // combo-limit returns skip this step, and so does the delivery branch.
                        InsertaProductosAcumulados();
                        frmFacturacion.Enabled = true;
                    }
                    else
                    {
                        MessageBox.Show("CANTIDAD NO VALIDA PARA EL SISTEMA");
                    }
                }
                else
                {
                    MessageBox.Show("LA CANTIDAD NO PUEDE SER NULA");
                }
            }
        }

        /// <summary>
        /// Cancels the delivery being taken. The pedido's delivery use is switched off, products go
        /// back through DevuelveProductosnoVendidos and the grid is emptied. VentaConcluida is set
        /// and a new Facturar is assigned before button8_Click, so that call runs its reset and,
        /// unless the sale is a manual invoice, closes the new instance. Delivery flags are then
        /// cleared and the buttons re-enabled. b1 and bCortesia stay off because the order is
        /// empty.
        /// </summary>
        private void b9_Click(object sender, EventArgs e)
        {
            bool _Modifiado = _ReservasyDeliveryControlador.ModificaUsoDeliveryFalse(NumeroPedidoDelivery);

            Facturar.VentaConcluida = true;
            frmFacturar = new Facturar();
            DevuelveProductosnoVendidos();
            grid1.Rows = 1;
            InsertaProductosAcumulados();
            button8_Click(sender, e);
            CajeroVendeDelivery = false;
            varDelivery = false;
            frmFacturacion.b9.Visible = true;
            BanderitaDelivery = false;
            b9.Visible = false;
            HabilitaBotones();
            frmFacturacion.b1.Enabled = false;
            frmFacturacion.bCortesia.Enabled = false;
            frmFacturacion.b3.Enabled = true;
            frmFacturacion.b4.Enabled = true;
            frmFacturacion.b5.Enabled = true;
            frmFacturacion.b6.Enabled = true;
            frmFacturacion.b8.Enabled = true;
            frmFacturacion.b7.Enabled = true;
        }

        /// <summary>
        /// Opens the delivery client edit form for the current delivery code and address number,
        /// without a control box, through Funciones.EjecutarForm under this form's MDI parent. It
        /// then hides the sales submenu and this form.
        /// </summary>
        private void button3_Click_1(object sender, EventArgs e)
        {
            ClientesDeliveryModif _frmClientesDeliveryModif = new ClientesDeliveryModif();
            _frmClientesDeliveryModif.ControlBox = false;
            _frmClientesDeliveryModif.NDireccion = varNDireccion;
            _frmClientesDeliveryModif.CodDelivery = varCodigo;
            Funciones.EjecutarForm(this.MdiParent, _frmClientesDeliveryModif, false);
            SubMenuVentas.SMVentas.Visible = false;
            BanderitaDelivery = false;
            BanderitaDelivery = true;
            this.Hide();
        }

        private void btn_21_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// b2 reads REIMPRIMIR in the main layout, where this handler does nothing. In the
        /// alternate layout, b2 reads ARQUEO RAPIDO and this handler prints the quick cash count.
        /// </summary>
        private void b2_Click(object sender, EventArgs e)
        {
            if (b2.Text == "REIMPRIMIR")
            {
                return;
            }
            #region ARQUEO RÁPIDO
            // Row 0 of the quick cash count supplies the sales in Bs, the number of transactions
            // and the average in columns 0 to 2. An empty result makes Rows[0] throw before
            // anything prints.
            DataTable _ArqueoRapido = _FacturarControlador.ArqueoRapido(Principal.idUsuarioPrincipal, _CodSucursal);
            Funciones.CreaTicket ticket = new Funciones.CreaTicket(true, "");
            ticket.TextoCentro(Principal.nombreEmpresa);
            ticket.TextoCentro("Sucursal #: " + _CodSucursal.ToString());
            ticket.TextoCentro("Fecha: " + FechaHoraServidor.ToString());
            ticket.TextoCentro("Cajero: " + Principal.idUsuarioPrincipal);
            ticket.TextoIzquierda("Venta Bs.       " + _ArqueoRapido.Rows[0][0]);
            ticket.TextoIzquierda("Transacciones   " + _ArqueoRapido.Rows[0][1]);
            ticket.TextoIzquierda("Promedio        " + _ArqueoRapido.Rows[0][2]);
            ticket.ImprimirTodo();
            ticket.CortaTicket();
            #endregion
        }
        #endregion
    }
}
