/*
 * Button and form-event handlers for a sales screen whose products are listed in dgwProductos. The
 * shared buttons b1 to b8 are relabelled between a main set and a secondary set; MasOpciones
 * records which set is showing, and Estado carries b2's enabled state across the switch. Vouchers
 * take two steps. btnAceptarQR_Click copies the QR voucher grid into GridValesQR and either loads
 * its products or computes a balance. btnimprimir_Click then prints the voucher, saves invoice,
 * detail and material-use tables, marks the vouchers redeemed and sends kitchen-screen orders.
 * Other handlers open cancellation, manual invoice, table and delivery forms, and disable this
 * form while those forms run.
 */
using System;
using System.Data;
using System.Media;
using System.Threading;
using System.Windows.Forms;
using CommonClass;
using BusinessLogic;


namespace VelleLio
{
    public partial class FacturacionBarras : Form
    {
        /// <summary>
        /// Swaps the button set. When MasOpciones is true the main set is showing, so the secondary
        /// set (vouchers, quick count, manual invoicing, last-invoice reprint, return) is put on b1
        /// to b8. Otherwise the main set is restored.
        /// </summary>
        private void button27_Click(object sender, EventArgs e)
        {
            this.Enabled = true;
            if (MasOpciones)
            {
                // The voucher button stays disabled while a delivery sale is in progress.
                if (varDelivery)
                    b1.Enabled = false;
                else
                    b1.Enabled = true;
                b1.Text = "VALES";
                b2.Text = "ARQUEO RAPIDO";
                b3.Text = "ANTICIPOS DE CAJA";
                b4.Text = "FACTURACION MANUAL";
                b6.Text = "REIMPRESION ULTIMA FACTURA";
                btVentaInstitucional.Visible = false;

                b3.Visible = false;
                b5.Visible = false;
                b4.Enabled = true;
                b7.Visible = false;
                b8.Text = "RETORNAR";
                MasOpciones = false;
                // Saves b2's enabled state before forcing b2 on for the quick-count option, so the
                // other branch can put it back when the main set returns.
                Estado = b2.Enabled;
                b2.Enabled = true;
                bCortesia.Visible = false;
            }
            else
            {
                // A product voucher that is still open (EsVale set, EsValeValor not set) is
                // cancelled on leaving the secondary set. Its products go back through
                // DevuelveProductosnoVendidos and the grid is emptied before the user is told.
                if (EsVale & !EsValeValor)
                {
                    EsVale = false;
                    DevuelveProductosnoVendidos();
                    dgwProductos.Rows.Clear();
                    MessageBox.Show("EL VALE POR PRODUCTO FUE CANCELADO", "ATENCION");
                }
                // Invoicing and courtesies are enabled only while at least one product row is
                // listed.
                if (dgwProductos.Rows.Count > 0){
                    b1.Enabled = true;
                    bCortesia.Enabled = true;
                }
                else{
                    b1.Enabled = false;
                    bCortesia.Enabled = false;
                }
                b1.Text = "FACTURACION";
                b2.Text = "REIMPRIMIR";
                b3.Text = "CAMBIAR CANTIDAD";
                b4.Text = "ANULAR FACTURA";
                b6.Text = "LIMPIAR TODO";
                btVentaInstitucional.Visible = true;
                // Invoice cancellation depends on the Principal.WL_ANUL_FACACT permission rather
                // than on the state before the switch.
                b4.Enabled = Principal.WL_ANUL_FACACT;
                b1.Visible = true;
                b3.Visible = false;
                b5.Visible = true;
                b6.Visible = true;
                b7.Visible = true;
                b8.Text = "MAS OPCIONES";
                MasOpciones = true;
                // Restores b2 from the state saved when the secondary set was shown.
                b2.Enabled = Estado;
                bCortesia.Text = "CORTESIAS";
                bCortesia.Visible = false;
            }
            
        }
        

        /// <summary>
        /// Runs only once ValesQR reports that vouchers were read. Product vouchers add their
        /// products to the sale. Value vouchers keep a copy of the grid and compute the remaining
        /// balance. In both cases the grid is copied into GridValesQR, which btnimprimir_Click
        /// depends on.
        /// </summary>
        private void btnAceptarQR_Click(object sender, EventArgs e)
        {
            if (ValesQR.ValesLeidos)
            {
                if (!ValesQR.TipoValeValor)
                {

                    // Row 0 of the FlexCell grid is the header, so data rows run from 1 to Rows -
                    // 1.
                    for (int i = 1; i <= frmValesQR.grdDatos.Rows - 1; i++)
                    {
                        // Column 11 holds the quantity. A value of 3 calls
                        // ArmaGrillaVentaPreciosDetalle three times for the same product; a value
                        // of 0 adds nothing for that row.
                        for (int j = 1;j <= frmValesQR.grdDatos.Cell(i, 11).SingleValue ;j++)
                        {
                            // The labels receive the product code from column 12 and its bar code
                            // from Menu3.ObtieneCodigoBarra, and are then passed to
                            // ArmaGrillaVentaPreciosDetalle.
                            lblCodigoProductoDetalle.Text = frmValesQR.grdDatos.Cell(i, 12).Text;
                            lblCodigoProductoDetalleBarra.Text = Menu3.ObtieneCodigoBarra(frmValesQR.grdDatos.Cell(i, 12).Text);
                            ArmaGrillaVentaPreciosDetalle(lblCodigoProductoDetalle.Text, lblCodigoProductoDetalleBarra.Text.Trim());
                        }
                        // Runs once for each voucher row: the quantity inputs are reset and rows
                        // left with zero quantity are removed by EliminarfilaCantCero.
                        txtCantUnitaria.Text = "0";
                        txtCantMayorista.Text = "0";
                        txtCantMayorista.Enabled = true;
                        txtCantUnitaria.Enabled = true;

                        gbxCantidadMayorista.Visible = false;
                        dgwProductos.Refresh();
                        EliminarfilaCantCero();
                        dgwProductos.Select();
                    }
                }
                else
                {

                    // Copies the cells into a new GrillaValesQR. Only row 0 and column 0 are left
                    // out, since both loops start at 1.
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

                    double ValorPorcentajeValeQR = 0;
                    double DescuentoValeQR = 0;
                    double TotalValeQR = 0;
                    // The balance is computed only when EsValeValor is set. Otherwise the three
                    // values stay 0 and the labels show 0.00.
                    if (EsValeValor)
                    {
                        // Worked example: a rate of 0.10, a sale total Bs of 200 and a voucher
                        // value of 150 give a discount of 20 and a balance of 150 + 20 - 200 =
                        // -30.
                        ValorPorcentajeValeQR = ValesQR.DescuentoValeQR / 100;
                        DescuentoValeQR = TipoDouble(Bs.Text) * ValorPorcentajeValeQR;
                        TotalValeQR = (ValesQR.ValorValeQR + DescuentoValeQR) - TipoDouble(Bs.Text);
                    }
                    // The "##,##0.00" format gives two decimals with group separators, so 1234.5
                    // is shown as 1,234.50 with the current culture's separators.
                    Saldo.Text = TotalValeQR.ToString("##,##0.00");
                    // lbldescuento shows the fraction itself, for example 0.10, not a percentage
                    // such as 10.
                    lbldescuento.Text = ValorPorcentajeValeQR.ToString("##,##0.00");
                    lblMontoDesc.Text = DescuentoValeQR.ToString("##,##0.00");
                    Saldo.Visible = true;
                    label3.Visible = true;
                    Facturar.NombreDescuento = "VALE";
                }
                // The copy is made for both voucher types because btnimprimir_Click builds the
                // voucher detail from GridValesQR through CrearDetalle.
                GridValesQR.Rows = frmValesQR.grdDatos.Rows;
                GridValesQR.Cols = frmValesQR.grdDatos.Cols;
                for (int i = 1; i <= frmValesQR.grdDatos.Rows - 1; i++)
                {
                    for (int j = 1; j <= frmValesQR.grdDatos.Cols - 1; j++)
                    {
                        GridValesQR.Cell(i, j).Text = frmValesQR.grdDatos.Cell(i, j).Text;
                    }
                }

                // The QR form is closed only after its grid has been read.
                frmValesQR.Close();
            }

        }

        /// <summary>
        /// Registers a sale paid by a product voucher. The voucher is printed first. Header, detail
        /// and material-use tables are built from dgwProductos and saved in one call, then each
        /// voucher is marked redeemed. If the save returns a row, screen orders are sent and the
        /// order is printed. The screen is reset whether or not the save succeeded.
        /// </summary>
        private void btnimprimir_Click(object sender, EventArgs e)
        {
            DataTable detalle = CrearDetalle(GridValesQR);
            // The first cell of the first row is used as the cashier name for both printouts, so
            // the lookup must return at least one row.
            DataTable dtNombre = Menu2.ObtieneNombre(Principal.idUsuarioPrincipal);
            bool valesactualizados = false;
            // The voucher type is taken from the Debe cell of the first grid row. This needs at
            // least one product row.
            if (dgwProductos.Rows[0].Cells["Debe"].EditedFormattedValue.ToString() != "")
                TipoVale = true;
            else
                TipoVale = false;

            CommonClass.Funciones.Impresionvales(detalle, dtNombre.Rows[0][0].ToString(), BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor(),
            TipoVale, CodigoClienteVale, Principal.WC_TITULO2);

            string referencia, codVale, exped;
            DataTable cajero = null;
            // Two cashier lookups are used. The FacturarC row supplies the point-of-sale value in
            // column 2, which goes to ModuloImpresion. The Menu2 row supplies the point-of-sale
            // code in column 0 and the habilitation number in column 1. NroHabilitacion starts as
            // "0" so that int.Parse still succeeds when no row is found.
            DataTable cajero2 = FacturarC.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, CodSuc);
            string CodPuntoVentaCajero = "";
            if (cajero2.Rows.Count > 0)
            {
                CodPuntoVentaCajero = cajero2.Rows[0][2].ToString();
            }
            String CodPuntoVenta = "";
            String NroHabilitacion = "0";
            cajero = Menu2.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, CodSuc);
            if (cajero.Rows.Count > 0)
            {
                CodPuntoVenta = cajero.Rows[0][0].ToString();
                NroHabilitacion = cajero.Rows[0][1].ToString();
            }

            // The cajero variable is reused for the latest dollar rate. Column 2 of the first row
            // is the rate used for COBRADO_USD, so the lookup must return a row.
            cajero = IFacturacion.ObtieneUltimaCotizacionDolar();
            double cotizacionA = TipoDouble(cajero.Rows[0][2].ToString());

            // The first voucher code is split: characters 0 to 3 become the reference, and
            // everything from index 7 on becomes the voucher code. Characters 4 to 6 are dropped.
            // For an 11-character value, codVale is characters 7 to 10. Values shorter than 7
            // characters make Substring throw.
            exped = detalle.Rows[0][0].ToString();
            referencia = exped.Substring(0, 4);
            codVale = exped.Substring(7, exped.Length - 7);
            DataTable ta = tran.FACTURDataTable();
            DataRow drw_factur = ta.NewRow();
            // The whole total is booked as ANOTADO, DESCUENTO and VALES, while COBRADO, EFECTIVO
            // and TARJETA stay 0. FACTURA and COMANDA start at 0; the order number used afterwards
            // is read from the result of the insert.
            drw_factur["NUM_AUTORIZACION"] = "0";
            drw_factur["FACTURA"] = 0;
            drw_factur["COMANDA"] = 0;
            drw_factur["FECHA"] = FechaHoraServidor;
            drw_factur["COD_SUCURSAL"] = CodSuc;
            drw_factur["COD_CLIENTE"] = Cod_ClienteValeProducto;
            drw_factur["COD_CONTROL"] = "";
            drw_factur["ANOTADO"] = (decimal)TipoDouble(Bs.Text);
            drw_factur["DESCUENTO"] = (decimal)TipoDouble(Bs.Text);
            drw_factur["COBRADO"] = 0;
            drw_factur["NOMBRE"] = frmDatosValeProd.txtnombre.Text;
            // LocalLLevar true is stored as "L" and false as "P". btnCambiarDestino_Click toggles
            // this flag.
            if (LocalLLevar)
                drw_factur["TIPO_CONSUMO"] = "L";
            else
                drw_factur["TIPO_CONSUMO"] = "P";
            drw_factur["VALE"] = true;
            drw_factur["NUM_CANJE"] = 0;
            drw_factur["COD_DESCUENTO"] = "";
            drw_factur["COD_USUARIO"] = Principal.idUsuarioPrincipal;
            drw_factur["NIT"] = "";
            drw_factur["JORNALIZACION"] = 0;
            drw_factur["FECHA_HORA_JORNALIZACION"] = FechaHoraServidor;
            drw_factur["FECHA_HORA_REGISTRO"] = FechaHoraServidor;
            drw_factur["ESTADO"] = "";
            drw_factur["JORNALIZADO"] = false;
            drw_factur["COD_REFERENCIA"] = referencia;
            drw_factur["COD_VALE"] = codVale;
            drw_factur["COD_PUNTO_DE_VENTA"] = CodPuntoVenta;
            drw_factur["NRO_HABILITACION_CAJERO"] = int.Parse(NroHabilitacion);
            drw_factur["MONEDA"] = false;
            drw_factur["CUENTAS_X_COBRAR"] = 0;
            drw_factur["VALES"] = (decimal)TipoDouble(Bs.Text);
            drw_factur["TARJETA"] = 0;
            // The dollar amount is the total divided by the rate, so 70 at a rate of 7 gives 10. A
            // rate of 0 makes the division infinite, and the decimal conversion then throws an
            // OverflowException.
            drw_factur["COBRADO_USD"] = (decimal)(TipoDouble(Bs.Text) / cotizacionA);
            drw_factur["COD_USUARIO_VENTA"] = "";
            drw_factur["CAMBIO"] = 0;
            drw_factur["EFECTIVO"] = 0;

            // Delivery code and address number are taken from varCodigo and varNDireccion only for
            // delivery sales; otherwise they are empty and 0.
            if (varDelivery)
            {
                drw_factur["COD_DELIVERY"] = varCodigo;
                drw_factur["N_DIRECCION"] = varNDireccion;
            }
            else
            {
                drw_factur["COD_DELIVERY"] = "";
                drw_factur["N_DIRECCION"] = 0;
            }

            ta.Rows.Add(drw_factur);

            DataTable ta2 = tran.FACTUR_DETALLEDataTable();
            // One detail row is added per grid row. Cant must hold integer text for int.Parse.
            // ID_RECETA is looked up from the row's bar code.
            for (int i = 0; i < dgwProductos.Rows.Count; i++)
            {
                int idreceta = this.MenuVentas.ObtieneIdReceta(dgwProductos.Rows[i].Cells["CodigoBarra"].EditedFormattedValue.ToString());
                DataRow drw_detalle = ta2.NewRow();
                drw_detalle["COD_PRODUCTO"] = dgwProductos.Rows[i].Cells["Codigo"].EditedFormattedValue.ToString();
                drw_detalle["CANTIDAD"] = int.Parse(dgwProductos.Rows[i].Cells["Cant"].EditedFormattedValue.ToString());
                // ANOTADO and DESCUENTO both take the row's Debe amount, matching the header,
                // where the full total is discounted.
                drw_detalle["ANOTADO"] = (decimal)TipoDouble(dgwProductos.Rows[i].Cells["Debe"].EditedFormattedValue.ToString());
                drw_detalle["DESCUENTO"] = (decimal)TipoDouble(dgwProductos.Rows[i].Cells["Debe"].EditedFormattedValue.ToString());
                drw_detalle["COBRADO"] = 0;
                drw_detalle["NUM_AUTORIZACION"] = "0";
                drw_detalle["FACTURA"] = 0;
                drw_detalle["COMANDA"] = 0;
                drw_detalle["ID_RECETA"] = idreceta;
                ta2.Rows.Add(drw_detalle);
            }

            // For each product, ObtieneInsumosNecesariosSinCondicion returns the inputs needed for
            // the row quantity. Column 1 of each returned row is the input code and column 2 is
            // its amount. The loop counts j from 1, so rows are read at j - 1.
            DataTable taMatUsProduccion = tran.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();

            DataTable Cajero;
            // The habilitation number in column 0 of the first row is written on every material
            // row, so this lookup needs a row whenever any inputs are returned.
            Cajero = this.MenuVentas.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal, CodSuc);

            for (int i = 0; i < dgwProductos.Rows.Count; i++)
            {
                DataTable dt = this.MenuVentas.ObtieneInsumosNecesariosSinCondicion(TipoDouble(dgwProductos.Rows[i].Cells["Cant"].EditedFormattedValue.ToString()), dgwProductos.Rows[i].Cells["Codigo"].EditedFormattedValue.ToString());
                for (int j = 1; j <= dt.Rows.Count; j++)
                {
                    DataRow drwMatUsProduccion = taMatUsProduccion.NewRow();
                    drwMatUsProduccion["NRO_HABILITACION_CAJERO"] = int.Parse(Cajero.Rows[0][0].ToString());
                    drwMatUsProduccion["FACTURA"] = 0;
                    drwMatUsProduccion["COD_PRODUCTO"] = dgwProductos.Rows[i].Cells["Codigo"].EditedFormattedValue.ToString();
                    drwMatUsProduccion["COD_INSUMO"] = dt.Rows[j - 1][1].ToString();
                    drwMatUsProduccion["CANTIDAD"] = (decimal)TipoDouble(dt.Rows[j - 1][2].ToString());
                    drwMatUsProduccion["COD_TIPO_PRODUCCION"] = "V";
                    taMatUsProduccion.Rows.Add(drwMatUsProduccion);
                }
            }

            FlexCell.Grid grilla = new FlexCell.Grid();
            grilla = CargarGrillaFridFlexcell();
            // Saves header, detail and material tables together with the EstadisticaPresas result
            // for the grid loaded from CargarGrillaFridFlexcell. Column 1 of the first returned
            // row is read below as the order number.
            DataTable dtResult = Menu2.InsertaFacturValeProducto(ta, ta2, taMatUsProduccion, EstadisticaPresas(grilla, "", 0), null);

            // Every voucher in the detail is marked redeemed, using the same 4-character and
            // from-index-7 split. valesactualizados keeps only the result of the last call.
            for (int i = 1; i <= detalle.Rows.Count; i++)
            {
                exped = detalle.Rows[i - 1][0].ToString();
                referencia = exped.Substring(0, 4);
                codVale = exped.Substring(7, exped.Length - 7);
                valesactualizados = FacControlador.ModificaValesSinFactura(referencia, codVale, Cod_ClienteValeProducto, CodSuc);
            }

            // When Principal.WL_PAQUETE is set, the export runs on a separate thread so the screen
            // does not wait for it. WL_FTP chooses which method starts, but both methods check the
            // same flags again themselves.
            if (valesactualizados)
            {
                if (Principal.WL_PAQUETE)
                {
                    if (Principal.WL_FTP)
                    {
                        System.Threading.Thread t1 = new Thread(valesSSISFTP);
                        t1.Start();
                    }
                    else
                    {
                        System.Threading.Thread t1 = new Thread(valesSSIS);
                        t1.Start();
                    }
                }
            }
            // Kitchen-screen orders and printing run only when the insert returned a row; the
            // reset below runs in either case.
            if (dtResult.Rows.Count > 0)
            {
                NumComanda = System.Convert.ToInt32(dtResult.Rows[0][1].ToString());
                // Screen orders are sent only for sales not tied to a table (nroMesa is 0).
                if (nroMesa == 0)
                {
                    DataTable dtPantallasParaComandas = TablaCOmandasEnPantalla();

                    // Each product row gets one order row per screen returned for it. A product
                    // shown on two screens therefore produces two rows with the same order number.
                    // COD_PUNTO_DE_VENTA is passed separately to InsertaComandasenPantalla.
                    for (int i = 0; i < dgwProductos.Rows.Count; i++)
                    {
                        DataTable dtPantallasDeProductoTemp = PantallasParaProductos(dgwProductos.Rows[i].Cells["Codigo"].EditedFormattedValue.ToString(), CodPuntoVenta);

                        if (dtPantallasDeProductoTemp.Rows.Count > 0)
                        {
                            foreach (DataRow R in dtPantallasDeProductoTemp.Rows)
                            {

                                DataRow R2 = dtPantallasParaComandas.NewRow();

                                R2["COMANDA"] = int.Parse(NumComanda.ToString());
                                R2["CANTIDAD"] = int.Parse(dgwProductos.Rows[i].Cells["Cant"].EditedFormattedValue.ToString());
                                R2["COD_PRODUCTO"] = dgwProductos.Rows[i].Cells["Codigo"].EditedFormattedValue.ToString();
                                R2["TEXTO"] = dgwProductos.Rows[i].Cells["Descripcion"].EditedFormattedValue.ToString();
                                R2["ENTREGADO"] = false;
                                R2["PANTALLA"] = R["PANTALLA"].ToString();
                                R2["FACTURA"] = 0;

                                dtPantallasParaComandas.Rows.Add(R2);
                            }
                        }
                    }

                    FacControlador.InsertaComandasenPantalla(dtPantallasParaComandas, CodPuntoVenta, false);
                }
                bool borrarProductosAcumulados = IFacturacion.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);

                // Prints the order with the order number returned by the insert and the
                // point-of-sale value from the first cashier lookup.
                ModuloImpresion(grilla, NumComanda.ToString(), dtNombre.Rows[0][0].ToString(), CodPuntoVentaCajero, EsVale, frmDatosValeProd.txtnombre.Text, false, "");
                MessageBox.Show("Transacción realizada exitosamente");
            }
            // Puts back the main button set, as the second branch of button27_Click does, then
            // closes the client-data form and clears EsVale so the next sale starts fresh.
            dgwProductos.Rows.Clear();
            b1.Text = "FACTURACION";
            b2.Text = "REIMPRIMIR";
            b3.Text = "CAMBIAR CANTIDAD";
            b4.Text = "ANULAR FACTURA";
            b6.Text = "LIMPIAR TODO";
            b4.Enabled = Principal.WL_ANUL_FACACT;
            b2.Enabled = Estado;
            b3.Visible = false;
            b4.Visible = true;
            b5.Visible = true;
            b6.Visible = true;
            b7.Visible = true;
            b8.Text = "MAS OPCIONES";
            bCortesia.Text = "CORTESIAS";
            MasOpciones = true;
            frmDatosValeProd.Close();
            EsVale = false;
        }

        /// <summary>
        /// Builds an empty table whose columns match the names filled in btnimprimir_Click.
        /// FECHA_HORA, COD_PUNTO_DE_VENTA, DELIVERY and FACTURA_ANULADA are not set there.
        /// </summary>
        private DataTable TablaCOmandasEnPantalla()
        {
            DataTable dtComandas = new DataTable("dtComandas");
            dtComandas.Columns.Add("COMANDA", typeof(int));
            dtComandas.Columns.Add("CANTIDAD", typeof(int));
            dtComandas.Columns.Add("COD_PRODUCTO", typeof(string));
            dtComandas.Columns.Add("FECHA_HORA", typeof(DateTime));
            dtComandas.Columns.Add("TEXTO", typeof(string));
            dtComandas.Columns.Add("ENTREGADO", typeof(bool));
            dtComandas.Columns.Add("COD_PUNTO_DE_VENTA", typeof(string));
            dtComandas.Columns.Add("DELIVERY", typeof(bool));
            dtComandas.Columns.Add("FACTURA_ANULADA", typeof(bool));
            dtComandas.Columns.Add("PANTALLA", typeof(string));
            dtComandas.Columns.Add("FACTURA", typeof(int));
            return dtComandas;
        }

        /// <summary>
        /// Returns the screens that FacControlador lists for one product at one point of sale.
        /// </summary>
        private DataTable PantallasParaProductos(string codigo, string codPuntoVenta)
        {
            DataTable dt;
            dt = FacControlador.oobtienePantallasdeProducto(codigo, codPuntoVenta);
            return dt;
        }

        /// <summary>
        /// Runs on the background thread started by btnimprimir_Click. It reads the point of sale
        /// from column 3 of the first branch row and runs the redeemed-voucher package named after
        /// the WL_FTP flag. The output object is kept only locally.
        /// </summary>
        private void valesSSIS()
        {
            DataTable dt_sucursal = null;
            string puntodeventa;

            Object outputparameters = null;


            // succontrol is assigned here on the worker thread.
            succontrol = new SucursalesControlador();
            dt_sucursal = succontrol.FiltrardatosSucursales(CodSuc, true);
            puntodeventa = dt_sucursal.Rows[0][3].ToString();

            if(Principal.WL_PAQUETE)
            {                       
                if (Principal.WL_FTP)
                {
                    outputparameters = FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", puntodeventa);
                }
                else
                {
                    outputparameters = FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", puntodeventa);
                }
            }
            

        }

        /// <summary>
        /// Has the same body as valesSSIS, so the package that runs depends on WL_FTP and not on
        /// which of the two methods the thread started.
        /// </summary>
        private void valesSSISFTP()
        {
            DataTable dt_sucursal = null;
            string puntodeventa;
            Object outputparameters = null;
            succontrol = new SucursalesControlador();
            dt_sucursal = succontrol.FiltrardatosSucursales(CodSuc, true);
            puntodeventa = dt_sucursal.Rows[0][3].ToString();


            if (Principal.WL_PAQUETE)
            {
                if (Principal.WL_FTP)
                {
                    outputparameters = FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", puntodeventa);
                }
                else
                {
                    outputparameters = FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", puntodeventa);
                }
            }
        }

        /// <summary>
        /// Toggles LocalLLevar and shows the matching label. When LocalLLevar becomes false the
        /// LLEVAR label shows and b7 is enabled; when it becomes true the LOCAL label shows and b7
        /// is disabled.
        /// </summary>
        private void btnCambiarDestino_Click(object sender, EventArgs e)
        {
            if (LocalLLevar)
            {
                LLEVAR.Visible = true;
                LOCAL.Visible = false;
                LocalLLevar = false;
                b7.Enabled = true;
            }
            else
            {
                LLEVAR.Visible = false;
                LOCAL.Visible = true;
                LocalLLevar = true;
                b7.Enabled = false;
            }  



        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The action depends on b4's current label. "ANULAR FACTURA" starts the cancellation flow;
        /// any other label, which is the manual-invoicing label of the secondary set, opens manual
        /// invoicing.
        /// </summary>
        private void b4_Click(object sender, EventArgs e)
        {
            if (b4.Text == "ANULAR FACTURA")
            {
				EligeOpcionAnulacion frmEligeOpcion = new EligeOpcionAnulacion();
                frmEligeOpcion.btnAceptar.Click += (snd, ea) => { frmEligeOpcion.validarTipoDeEliminacion(); };
                frmEligeOpcion.FormClosing += (send, evarg) => { frmEligeOpcion.salirActivarForm(); };
                // ShowDialog blocks, so CancelaEliminacion, EliminaRegistro, doscasos and
                // anulaFacturaSFE are read only after the choice form has closed.
                frmEligeOpcion.ShowDialog();
				if (!CancelaEliminacion)
				{
					if (!EliminaRegistro)
					{
						if (!doscasos)
						{
                            // anulaFacturaSFE picks which of the two invoice-cancellation forms to
                            // open. Both forms run inside the MDI parent while this form is
                            // disabled.
                            if(anulaFacturaSFE)
                            {
                                AnulacionFacturaSFE frmAFacturaSFE = new AnulacionFacturaSFE();
                                frmAFacturaSFE.FormClosing += (send, evArg) =>
                                {
                                    frmAFacturaSFE.cerrarFormulario();
                                };
                                CommonClass.Funciones.EjecutarForm(this.MdiParent, frmAFacturaSFE, false);
                                this.Enabled = false;
                            }
                            else
                            {
                                AnulacionFactura frmAFactura = new AnulacionFactura();
                                frmAFactura.FormClosing += (send, evArg) =>
                                {
                                    frmAFactura.cerrarFormulario();
                                };
                                CommonClass.Funciones.EjecutarForm(this.MdiParent, frmAFactura, false);
                                this.Enabled = false;
                            }

						}
						else
						{
							// When the past-shift cancellation form closes, it resets
							// ValorValeCopia and re-enables the form through frmFacturacionBarras.
							// doscasos is cleared so the next cancellation does not take this path
							// by default.
							AnulacionFacturaTurnoPasado frmAFacturaPasada = new AnulacionFacturaTurnoPasado();
                            frmAFacturaPasada.FormClosing += (send, avArg) =>
                            {
                                ValorValeCopia = 0;                              
                                frmFacturacionBarras.Enabled = true;
                            };
                            CommonClass.Funciones.EjecutarForm(this.MdiParent, frmAFacturaPasada, false);
							this.Enabled = false;
                            doscasos = false;
						}
					}
					else
					{
						// This form is disabled before the deletion form opens and is re-enabled
						// through frmFacturacionBarras when that form closes.
						this.Enabled = false;
						EliminacionRegistroFactura frmEliminacion = new EliminacionRegistroFactura();
						frmEliminacion.FormClosing += (send, avArg) =>
						{
							frmFacturacionBarras.Enabled = true;
						};
						CommonClass.Funciones.EjecutarForm(this.MdiParent, frmEliminacion, false);
					}
				}
            }
            else
            {
                FlexCell.Grid grilla = new FlexCell.Grid();
                grilla = CargarGrillaFridFlexcell();
                // The grid needs more than one row, meaning the header plus at least one product,
                // before manual invoicing opens.
                if (grilla.Rows > 1)
                {
                    FacturaManual frmFacturaManual = new FacturaManual();
                    frmFacturaManual.Venta = this;
                    CommonClass.Funciones.EjecutarForm(this.MdiParent, frmFacturaManual, false);
                    // The cost and a copy of the grid are given to FacturaManual and Facturar
                    // after the form has been started.
                    FacturaManual.Costo = TipoDouble(Bs.Text);
                    Facturar.Grilla = grilla;
                    Facturar.Grilla.Rows = grilla.Rows;
                    Facturar.Grilla.Cols = grilla.Cols;
                    this.Enabled = false;
                }
                else
                {
                    MessageBox.Show("Primero debe selecionar al menos un producto", "Mensaje al Usuario",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }  
            }            
        }

        /// <summary>
        /// Each tick asks the server for the time, so the clock shown follows the server rather
        /// than the local machine.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            System.DateTime FHActual = ConfigControlador.ObtieneFechaHoraServidor();
            Fecha.Text = FHActual.ToLongDateString();
            Hora.Text = FHActual.ToLongTimeString();
        }




        /// <summary>
        /// Abandons a delivery order. The order is released through ModificaUsoDeliveryFalse,
        /// unsold products are returned, the grid is emptied and button8_Click runs. The delivery
        /// flags are then cleared and the buttons are re-enabled, except invoicing and courtesies,
        /// which stay off while the grid is empty.
        /// </summary>
        private void b9_Click(object sender, EventArgs e)
        {
            Boolean modficado = RyDControlador.ModificaUsoDeliveryFalse(NumeroPedidoDelivery);
            Facturar.VentaConcluida = true;
            frmFacturar = new Facturar();
            DevuelveProductosnoVendidos();
            dgwProductos.Rows.Clear();
            this.button8_Click(sender, e);
            CajeroVendeDelivery = false;
            varDelivery = false;
            frmFacturacionBarras.b9.Visible = true;
            BanderitaDelivery = false;
            b9.Visible = false;
            frmFacturacionBarras.b1.Enabled = false;
            frmFacturacionBarras.bCortesia.Enabled = false;
            frmFacturacionBarras.b3.Enabled = true;
            frmFacturacionBarras.b4.Enabled = true;
            frmFacturacionBarras.b5.Enabled = true;
            frmFacturacionBarras.b6.Enabled = true;
            frmFacturacionBarras.b8.Enabled = true;
            frmFacturacionBarras.b7.Enabled = true;
        }

        /// <summary>
        /// Opens the delivery-client edit form with the current address number and client code,
        /// hides the sales submenu and this form, and leaves BanderitaDelivery set to true.
        /// </summary>
        private void button3_Click_1(object sender, EventArgs e)
        {
            ClientesDeliveryModif clientsdeliveryModif = new ClientesDeliveryModif();
            clientsdeliveryModif.ControlBox = false;
            clientsdeliveryModif.NDireccion = varNDireccion;
            clientsdeliveryModif.CodDelivery = varCodigo;
            CommonClass.Funciones.EjecutarForm(this.MdiParent, clientsdeliveryModif, false);
            SubMenuVentas.SMVentas.Visible = false;
            BanderitaDelivery = false;
            BanderitaDelivery = true;
            this.Hide();

            
        }

        private void btn_21_Click(object sender, EventArgs e)
        {

        }

        private void b2_Click(object sender, EventArgs e)
        {
            // The reprint label does nothing here. Only the quick-count label prints a ticket.
            if (b2.Text == "REIMPRIMIR")
            { }
            else
            {
                // The ticket shows the first row of ArqueoRapido: total sold in column 0,
                // transaction count in column 1 and average in column 2.
                DataTable arqueoR = FacControlador.ArqueoRapido(Principal.idUsuarioPrincipal, CodSuc);
                CommonClass.Funciones.CreaTicket frmArqueoRapido = new CommonClass.Funciones.CreaTicket(true, "");
                frmArqueoRapido.TextoCentro(Principal.nombreEmpresa);
                frmArqueoRapido.TextoCentro("Sucursal #: " + CodSuc.ToString());
                frmArqueoRapido.TextoCentro("Fecha: " + FechaHoraServidor.ToString());
                frmArqueoRapido.TextoCentro("Cajero: " + Principal.idUsuarioPrincipal);
                frmArqueoRapido.TextoIzquierda("Venta Bs.       " + arqueoR.Rows[0][0]);
                frmArqueoRapido.TextoIzquierda("Transacciones   " + arqueoR.Rows[0][1]);
                frmArqueoRapido.TextoIzquierda("Promedio        " + arqueoR.Rows[0][2]);
                frmArqueoRapido.ImprimirTodo();
                frmArqueoRapido.CortaTicket();
            }
        }


        /// <summary>
        /// Table service needs the cashier to be enabled for tables and the main button set to be
        /// showing. AtencionMesas.AteMesa holds an existing instance. When its modificar flag is
        /// set, that instance is refilled and shown again and the flag is cleared; otherwise a new
        /// form is opened.
        /// </summary>
        private void OpcionAtencionMesas_Click(object sender, EventArgs e)
        {
            if (HabCajeroCOntrolador.verificaCajeroEnMesa(Principal.idUsuarioPrincipal.ToString()))
            {
                if (b1.Text == "FACTURACION")
                {
                    if (AtencionMesas.AteMesa == null)
                    {
                        AtencionMesas frmatencionMesa = new AtencionMesas();
                        CommonClass.Funciones.EjecutarForm(this.MdiParent, frmatencionMesa, false);
                        this.Enabled = false;
                    }
                    else
                    {
                        if (AtencionMesas.AteMesa.modificar)
                        {
                            AtencionMesas.AteMesa.Enabled = true;
                            AtencionMesas.AteMesa.llenaGridProdutos();
                            AtencionMesas.AteMesa.asignaProductosMesa();
                            this.Enabled = false;
                            AtencionMesas.AteMesa.Visible = true;
                            AtencionMesas.AteMesa.modificar = false;
                        }
                        else
                        {
                            AtencionMesas.AteMesa.Enabled = true;
                            this.Enabled = false;
                            AtencionMesas frmatencionMesa = new AtencionMesas();
                            CommonClass.Funciones.EjecutarForm(this.MdiParent, frmatencionMesa, false);
                        }

                    }
                }
                else
                {
                    MessageBox.Show("Esta realizando un proceso extra por favor cierre el mismo y vuelva intentar", "mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show("Usted no esta habilitado para esta opción.", "mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            
        }

        /// <summary>
        /// If b9 is showing, an open delivery order is released in the same way as in b9_Click. A
        /// delivery sale then opens the delivery-client form and lets this form close. Any other
        /// sale asks for confirmation first.
        /// </summary>
        private void Facturacion_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (b9.Visible)
            {
                Boolean modficado = RyDControlador.ModificaUsoDeliveryFalse(NumeroPedidoDelivery);
                Facturar.VentaConcluida = true;
                frmFacturar = new Facturar();
                DevuelveProductosnoVendidos();
                dgwProductos.Rows.Clear();
                this.button8_Click(sender, e);
                CajeroVendeDelivery = false;
                frmFacturacionBarras.b9.Visible = true;
                b9.Visible = false;
            }
            

            if (BanderitaDelivery || varDelivery)
            {
                dgwProductos.Rows.Clear();
                ClientesDelivery frmdelivery = new ClientesDelivery();
                CommonClass.Funciones.EjecutarForm(this.MdiParent, frmdelivery, false);
                e.Cancel = false;
                BanderitaDelivery = false;
                
            }
            else
            {
                // Close is cancelled first. Only a Yes answer with no table (nroMesa 0) returns
                // the unsold products, shows the submenu and lets the form close; No, or a sale
                // tied to a table, keeps the form open.
                e.Cancel = true;
                DialogResult resultado = MessageBox.Show("¿Esta seguro que desea salir?", "Salir", CommonClass.Funciones.BotonesG);

                if (resultado == System.Windows.Forms.DialogResult.Yes)
                {
                    if (nroMesa == 0){
                        DevuelveProductosnoVendidos();
                        dgwProductos.Rows.Clear();
                        SubMenuVentas.SMVentas.Visible = true;
                        e.Cancel = false;
                    }
                }
            }

        }

        /// <summary>
        /// Splits a dash-separated extras string into Completo, Cantidad and Nombre, starting at
        /// index 1; contCompleto ends one past the last entry. Each piece starts two characters
        /// after a dash. For example, "2 PAPAS - SODA" gives Completo[1] "2 PAPAS " with quantity
        /// "2" and name "PAPAS ", and Completo[2] "SODA" with quantity "1". An empty string leaves
        /// contCompleto at 1. More than 99 pieces would run past the 100-slot arrays.
        /// </summary>
        private void SeparaExtras(string cadena)
        {
            int i = 0;
            String Extra = "";
            contCompleto = 1;
            Completo = new String[100];
            Cantidad = new String[100];
            Nombre = new String[100];
            bool flag;
            for (int j = 0; j <= cadena.Length - 1; j++)
            {
                if (cadena.Substring(j, 1) == "-")
                {
                    Extra = cadena.Substring(i, j - i);
                    Completo[contCompleto++] = Extra;
                    i = j + 2;
                }
                if (j == cadena.Length - 1 && i <= j + 1)
                {
                    Extra = cadena.Substring(i, j - i + 1);
                    Completo[contCompleto++] = Extra;
                }
            }
            flag = true;
            for (int m = 1; m <= contCompleto - 1; m++)
            {
                Extra = Completo[m];
                for (int k = 0; k <= Extra.Length - 1; k++)
                {
                    // A piece that does not start with a digit counts as quantity 1 with the whole
                    // piece as its name. A piece that starts with digits is split at its first
                    // space. If it has no space, Cantidad and Nombre stay null.
                    char carac = Convert.ToChar(Extra.Substring(0, 1));
                    if (!Char.IsNumber(carac))
                    {
                        Cantidad[m] = "1";
                        Nombre[m] = Completo[m];
                        break;
                    }
                    else if (Extra.Substring(k, 1) == " " && flag)
                    {
                        Cantidad[m] = Extra.Substring(0, k);
                        Nombre[m] = Extra.Substring(k + 1, Extra.Length - (k + 1));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each comma with " -" and keeps every other character, so "A,B" becomes "A -B".
        /// </summary>
        private String ConvierteCadena(String cadena)
        {
            String resultado = "";
            for (int i = 0; i <= cadena.Length - 1; i++)
            {
                if (cadena.Substring(i, 1) == ",") resultado = resultado + " -";
                else resultado = resultado + cadena.Substring(i, 1);
            }
            return resultado;
        }


        /// <summary>
        /// Sets header texts for columns 1 to 20 of grid2 and gives column 0 no width. Quantity,
        /// description, unit price and amount owed are sized and aligned for display. Columns 1, 6
        /// to 12 and 14 to 18 are hidden, while columns 13, 19 and 20 are left visible by this
        /// method.
        /// </summary>
        private void ConstruyendoGrilla()
        {
            grid2.Column(0).Width = 0;
            grid2.Cell(0, 1).Text = "Codigo";
            grid2.Cell(0, 2).Text = "Cant.";
            grid2.Cell(0, 3).Text = "Descripción";
            grid2.Cell(0, 4).Text = "Precio Unit.";
            grid2.Cell(0, 5).Text = "Debe";
            grid2.Cell(0, 6).Text = "Cod Referencia";
            grid2.Cell(0, 7).Text = "Cod Vale";
            grid2.Cell(0, 8).Text = "Presa";
            grid2.Cell(0, 9).Text = "Soda";
            grid2.Cell(0, 10).Text = "Producto";
            grid2.Cell(0, 11).Text = "Local/LLevar";
            grid2.Cell(0, 12).Text = "Extras";
            grid2.Cell(0, 13).Text = "nit";
            grid2.Cell(0, 14).Text = "nroComboEspecial";
            grid2.Cell(0, 15).Text = "nivelCombo";
            grid2.Cell(0, 16).Text = "nroComboEspecial2";
            grid2.Cell(0, 17).Text = "Mayor/Unitario";
            grid2.Cell(0, 18).Text = "EquivalenciaDetalle";
            grid2.Cell(0, 19).Text = "MontoIce";
            grid2.Cell(0, 20).Text = "IceProductoEquival";

            grid2.Column(2).Width = 40;
            grid2.Column(3).Width = 245;
            grid2.Column(4).Width = 75;
            grid2.Column(5).Width = 75;
            grid2.Column(1).Visible = false;
            grid2.Column(6).Visible = false;
            grid2.Column(7).Visible = false;
            grid2.Column(8).Visible = false;
            grid2.Column(9).Visible = false;
            grid2.Column(10).Visible = false;
            grid2.Column(11).Visible = false;
            grid2.Column(12).Visible = false;
            grid2.Column(14).Visible = false;
            grid2.Column(15).Visible = false;
            grid2.Column(16).Visible = false;
            grid2.Column(17).Visible = false;
            grid2.Column(18).Visible = false;

            grid2.Column(2).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid2.Column(4).Alignment = FlexCell.AlignmentEnum.RightCenter;
            grid2.Column(5).Alignment = FlexCell.AlignmentEnum.RightCenter;

            grid2.Cell(0, 4).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid2.Cell(0, 5).Alignment = FlexCell.AlignmentEnum.CenterCenter;

            grid2.Refresh();
        }








    }
}
