/*
 * Finishes two kinds of sale on the Facturar form. One is a sale charged to a user's balance,
 * stored through InsertaFacturSinFactura, for which an accounts-receivable receipt prints instead
 * of an invoice. The other is a delivery order, saved first if it has no order number, then
 * invoiced through InsertaFactur with an envío ticket. Both read totals from the form's boxes and
 * payment grid, then walk dtDosificacion one company row at a time. Each pass rebuilds the shared
 * _DgwDatos grid and resets the per-company amount fields before filling the header, detail,
 * price-detail, combo and material tables. When contadorEmpresas is 1, the main Grilla and the
 * sale-wide totals stand in for the per-company grid and shares. The balance path may start a
 * worker thread that runs a package chosen by WL_FTP and _TareaVales, then clears _TareaVales.
 */
using System;
using System.Net.Mail;
using System.Windows.Forms;
using FlexCell;
using System.Data.SqlClient;
using System.Data;
using BusinessLogic;
using CommonClass;
using System.Threading;
using ControlesUsuarioWindows;

namespace VelleLio
{
    public partial class Facturar : Form
    {
        //grillas

        private void CxCPersonalSinFac()
        {
            double Descuento = Math.Round(System.Convert.ToDouble(txtTotal.Text) - System.Convert.ToDouble(Total_Neto.Text), 2, MidpointRounding.AwayFromZero);
            string codDescuento = "";

            // A discount code is attached only when the percentage box is above zero; otherwise
            // codDescuento stays empty and llenarFactur receives an empty string.
            if (TipoDouble(Porcentaje.Text) > 0)
            {
                    codDescuento = _CodDescuentoVenta; 
            }

            // Scans the payment grid for the first voucher row, setting _Vale and the voucher
            // codes; with no voucher row, Cod_Cliente falls back to the WC_VENTAPERS value passed
            // here.
            datosVales(Principal.WC_VENTAPERS);//ok

            // The client code is then fixed to this literal whatever datosVales chose, so on this
            // path a voucher row's client column never reaches _CodCliente.
            Cod_Cliente = "0002";
            _CodCliente = Cod_Cliente;

            // Sale-wide payment totals are computed once, before the company loop, and every
            // iteration shares them.
            double totalVales = SumaMontoVales();//ok
            double totalTarjeta = sumaMontoTarjeta();//ok
            double totalEfectivo = sumaMontoEfectivo();//ok
            double totalCxC = sumaMontoCuentasxCobrar();//ok
            // Resolved once, so the receipt check inside the loop compares every company row
            // against the same name.
            string empresaRecibo = EmpresaDelRecibo();
            //recorrido empresas

            foreach (DataRow drEmpresas in dtDosificacion.Rows)
            {
                // Per-company amount fields are zeroed at the top of each pass so values from the
                // previous company cannot leak into this one's header or printed totals.
                _IceMontoEmpresa = 0;
                _DescuentoEmpresa = 0;
                _AnotadoEmpresa = 0;
                _CobradoEmpresas = 0;
                _CxCobrarEmpresa = 0;
                _TarjetaEmpresa = 0;
                _ValesEmpresas = 0;



                // The NIT selects which products go into _DgwDatos, and the authorization number
                // is passed to every table filled in this pass.
                string nitEmpresa = drEmpresas["NIT"].ToString();
                string numero_autorizacion = drEmpresas["NUM_AUTORIZACION"].ToString();
                string nombreEmpresa = drEmpresas["EMPRESA"].ToString();
                string razonSocialEmpresaPrincipal = Principal.WC_TITULO1;

                // _DgwDatos is cut back to its header row before being refilled for this NIT; the
                // Rows > 1 test further down relies on this, so a company with no products in the
                // sale gets no insert.
                _DgwDatos.Cols = 21;
                _DgwDatos.Rows = 1;
                llenarDatosProductosporEmpresa(nitEmpresa, totalTarjeta, totalCxC, totalVales, Descuento);
                // With a single company, the receivable, card and voucher fields take the
                // whole-sale totals rather than a per-company split.
                if (contadorEmpresas == 1)
                {
                    _CxCobrarEmpresa = totalCxC;
                    _TarjetaEmpresa = totalTarjeta;
                    _ValesEmpresas = totalVales;
                }
                

                // The header carries the full Descuento when one company issues, or only this
                // company's _DescuentoEmpresa share when several do.
                DataTable dtFactur = _TransferenciaControlador.FACTURDataTable();
                if (contadorEmpresas == 1) llenarFactur(Descuento, codDescuento, totalEfectivo, numero_autorizacion, dtFactur);
                else llenarFactur(_DescuentoEmpresa, codDescuento, totalEfectivo, numero_autorizacion, dtFactur);

                // Detail rows come from the main Grilla when one company issues and from the
                // filtered _DgwDatos when several do; the same choice repeats for price detail,
                // combos and materials.
                DataTable dtFactur_detalle = _TransferenciaControlador.FACTUR_DETALLEDataTable();
                if (contadorEmpresas > 1) llenaFacturDetalle(numero_autorizacion, dtFactur_detalle, _DgwDatos);
                else llenaFacturDetalle(numero_autorizacion, dtFactur_detalle, Grilla);

                DataTable dtFacturDetallePrecioDetalle = _TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable();
                if (contadorEmpresas > 1) llenaFacturDetallePrecioDetalle(numero_autorizacion, dtFacturDetallePrecioDetalle, _DgwDatos);
                else llenaFacturDetallePrecioDetalle(numero_autorizacion, dtFacturDetallePrecioDetalle, Grilla);

                DataTable dtFacturDetalleComboEspecial = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                if (contadorEmpresas > 1) llenaFacturDetalleComboEspecial(numero_autorizacion, dtFacturDetalleComboEspecial, _DgwDatos);
                else llenaFacturDetalleComboEspecial(numero_autorizacion, dtFacturDetalleComboEspecial, Grilla);

                DataTable dtMaterialesUsoProduccion = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                if (contadorEmpresas > 1) llenarMaterialUsoProduccion(dtMaterialesUsoProduccion, _DgwDatos);
                else llenarMaterialUsoProduccion(dtMaterialesUsoProduccion, Grilla);

                // Only a company with at least one product row below the header reaches the
                // insert.
                if (_DgwDatos.Rows > 1)
                {

                    DataTable dtDatosFactura = null;
                    // One company records the net from Total_Neto and statistics from Grilla;
                    // several record _CobradoEmpresas and statistics from _DgwDatos.
                    if (contadorEmpresas == 1)
                    {
                        // A table number of zero passes null for the table data; any other value
                        // passes dtMesa.
                        if (nroMesa == 0)

                            dtDatosFactura = _FacturarControlador.InsertaFacturSinFactura(dtFactur, dtFactur_detalle, numero_autorizacion, _CodSuc,
                                TipoDouble(Total_Neto.Text),
                                numero_1.Text,
                                _Vale,
                                dtMaterialesUsoProduccion,
                                EstadisticaPresas(Grilla, "", 0), 0, 0, dtFacturDetalleComboEspecial, dtFacturDetallePrecioDetalle,_VentaPagoQR,_VentaPagoDelivery,"",null,true);
                        else
                            dtDatosFactura = _FacturarControlador.InsertaFacturSinFactura(dtFactur, dtFactur_detalle, numero_autorizacion, _CodSuc,
                                TipoDouble(Total_Neto.Text),
                                numero_1.Text,
                                _Vale,
                                dtMaterialesUsoProduccion,
                                EstadisticaPresas(Grilla, "", 0), 0, 0, dtFacturDetalleComboEspecial, dtFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, "", dtMesa,true);
                    }


                else
                {
                    // Several companies: the recorded amount is this company's _CobradoEmpresas,
                    // with the same table-number rule.
                    if (nroMesa == 0)
                        dtDatosFactura = _FacturarControlador.InsertaFacturSinFactura(dtFactur, dtFactur_detalle, numero_autorizacion, _CodSuc,
                            _CobradoEmpresas,
                    numero_1.Text,
                    _Vale,
                    dtMaterialesUsoProduccion,
                    EstadisticaPresas(_DgwDatos, "", 0), 0, 0, dtFacturDetalleComboEspecial, dtFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, "", null, true);
                    else
                        dtDatosFactura = _FacturarControlador.InsertaFacturSinFactura(dtFactur, dtFactur_detalle, numero_autorizacion, _CodSuc,
                                _CobradoEmpresas,
                                numero_1.Text,
                                _Vale,
                                dtMaterialesUsoProduccion,
                                EstadisticaPresas(_DgwDatos, "", 0), 0, 0, dtFacturDetalleComboEspecial, dtFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, "", dtMesa, true);
                }

                    // An empty result leads to the retry message and marks the sale not concluded.
                    // Column 2 holds the invoice number and column 1 the comanda number, as the
                    // delivery ticket in this file also prints them; int.Parse throws if either is
                    // not a whole number.
                    if (dtDatosFactura.Rows.Count > 0)
                    {
                        _FacturaPantalla = int.Parse(dtDatosFactura.Rows[0][2].ToString());
                        NumComanda = int.Parse(dtDatosFactura.Rows[0][1].ToString());


                        DataTable dtDatosSucursalII = _FacturarControlador.ObtieneSucII(_CodSuc);


                        DataTable dtDatosDosificacion = _FacturarControlador.ObtieneDosificacion(_CodSuc, numero_autorizacion);

                        // The first cell of the name lookup for Principal.idUsuarioPrincipal is
                        // passed to the receipt print.
                        DataTable dtDatosNombre = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);

                        DataTable dtDetalle;
                        if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor()) dtDetalle = CrearDetalle(_DgwDatos,true);
                        else dtDetalle = CrearDetalle(_DgwDatos, false);



                        System.Data.DataTable dtModelo = new System.Data.DataTable();

                        string direccionEmpresa = Principal.WC_DIR_EMPRESA;
                        string telEmpresa = Principal.WC_TEL_EMPRESA;

        // The receipt, balance decrement and sync run only for the company of EmpresaDelRecibo
        // (the main one when the sale holds products of it), or for the only company. That way
        // they happen once per sale, not once per issuing company.
        if (contadorEmpresas == 1 || nombreEmpresa == empresaRecibo) 

                        {
                            DataTable CXC_DETALLE;

                            // The receipt is built from Grilla, the whole sale, rather than this
                            // company's _DgwDatos, because it prints once per sale.
                            CXC_DETALLE = CrearDetalleCxC(Grilla);

                            DataTable dtComandaCxC = _PostPagoControlador.ObtieneComandaCxC();
                            string Venta;
                            // Barcode sales without counter read the local or takeaway flag from
                            // FacturacionBarras; all others read it from Facturacion. A true flag
                            // gives LOCAL and false gives LLEVAR.
                            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                            {
                                if (FacturacionBarras.LocalLLevar) Venta = "LOCAL"; else Venta = "LLEVAR";
                            }
                            else
                            {
                                if (Facturacion.LocalLLevar) Venta = "LOCAL"; else Venta = "LLEVAR";
                            }


                            bool Insertado = false;
                            // Insertado stays false unless WL_SALDCXC is on, and in that case the
                            // sync thread below never starts. The decrement uses the whole sale's
                            // net, not a company share.
                            if (Principal.WL_SALDCXC)
                            {
                                Insertado = _PostPagoControlador.DecrementaSaldoPersonal(CuentasporCobrar.Cod_Usuario_Venta, TipoDouble(Total_Neto.Text));//decrementa el saldo del cliente
                            }
                            DateTime _FechaServidorSis;
                            // Server time, not the local clock, is passed to the receipt.
                            _FechaServidorSis = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();

                            //Se imprime automáticamente el recibo de
                            DataTable DatosFunc = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
                            // _NumHabilitacionCajero is held as text and parsed here; int.Parse
                            // throws if it is not a whole number.
                            DateTime FechaSQL = _FacturarControlador.FechaHAbCaj(int.Parse(_NumHabilitacionCajero));
                        // Both calls match except for where the client name and document come
                        // from: FacturacionBarras for barcode sales without counter, Facturacion
                        // otherwise. Descuento is the sale-wide figure, and DatosFunc column 3 is
                        // read as a boolean.
                        if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                            CommonClass.Funciones.ImpresionCuentasPorCobrar(FechaSQL, CXC_DETALLE, txtNombre.Text, int.Parse(dtDatosFactura.Rows[0][1].ToString()), Venta,
                            dtDatosNombre.Rows[0][0].ToString(), _FechaServidorSis, int.Parse(dtDatosFactura.Rows[0][2].ToString()), FacturacionBarras.NombreClienteCxC, Principal.WC_SUC, Descuento, Convert.ToBoolean(DatosFunc.Rows[0][3]),
                            CodCxC,
                            _WSoltenix, FacturacionBarras.DocumentoNombreClienteCxC, _UsarICE, _IceMontoEmpresa,
                            true, false);
                        else
                            CommonClass.Funciones.ImpresionCuentasPorCobrar(FechaSQL, CXC_DETALLE, txtNombre.Text, int.Parse(dtDatosFactura.Rows[0][1].ToString()), Venta,
                                dtDatosNombre.Rows[0][0].ToString(), _FechaServidorSis, int.Parse(dtDatosFactura.Rows[0][2].ToString()), Facturacion.NombreClienteCxC, Principal.WC_SUC, Descuento, Convert.ToBoolean(DatosFunc.Rows[0][3]),
                                CodCxC,
                                _WSoltenix, Facturacion.DocumentoNombreClienteCxC, _UsarICE, _IceMontoEmpresa,
                                true, false);

                            // The package runs only after a successful balance decrement and when
                            // WL_PAQUETE is set; WL_FTP picks the FTP worker method.
                            if (Insertado)
                            {
                                if (Principal.WL_PAQUETE)
                                {
                                    if (Principal.WL_FTP)
                                    {
                                        // The package run goes on its own thread, off the UI
                                        // thread. A new Thread is a foreground thread by default,
                                        // so the process stays alive until the run returns.
                                        Thread oThreadPersonal = new Thread(new ThreadStart(cuentasxCobrarSSISFTP));
                                        oThreadPersonal.Start();
                                    }
                                    else
                                    {
                                        Thread oThreadPersonal = new Thread(new ThreadStart(cuentasxCobrarSSIS));
                                        oThreadPersonal.Start();
                                    }

                                }  
                                
                            }

                        }

                        // VentaConcluida is overwritten on every company pass that reaches an
                        // insert, so after the loop it reflects the last such company.
                        VentaConcluida = true;
                    }
                    else
                    {
                    MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                        VentaConcluida = false;
                    }

                }
            }
        }


        /// <summary>
        /// Looks up the branch row for _CodSuc and takes column 3 as the package destination. It
        /// then runs one of four packages through ejecutaSSISValesCanjeados: WL_FTP picks the FTP
        /// or non-FTP variant, and _TareaVales picks the vale or account package. It reads both
        /// flags itself, so its body matches cuentasxCobrarSSISFTP, and which of the two a thread
        /// starts does not change the package that runs.
        /// </summary>
        private void cuentasxCobrarSSIS()
        {
          
                DataTable _dtSucursal = null;
                string destinoSSIS;

                _dtSucursal = _SucursalesControlador.FiltrardatosSucursales(_CodSuc, true);
                // Rows[0] throws if the branch filter returns no row.
                destinoSSIS = _dtSucursal.Rows[0][3].ToString();
            object resp = null;
                if (Principal.WL_PAQUETE)
                {
                    if (Principal.WL_FTP)
                    {
                      // _TareaVales true selects the redeemed-voucher package and false the
                      // account package, in both the FTP and non-FTP branches.
                      if (_TareaVales)
                       resp= _FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", destinoSSIS);
                       else resp = _FacturarControlador.ejecutaSSISValesCanjeados("ActCuentaSSISFTP", destinoSSIS);
                }
                    else
                    {
                        if (_TareaVales) resp = _FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", destinoSSIS);
                        else resp = _FacturarControlador.ejecutaSSISValesCanjeados("ActCuentaSSIS", destinoSSIS);
                    }
                
                }

            // The flag is cleared on this worker thread after the run, so the next run uses the
            // account package unless _TareaVales is set again first.
            _TareaVales = false;
        }

        /// <summary>
        /// Performs the same lookup and package choice as cuentasxCobrarSSIS; the WL_FTP test
        /// inside still decides between the FTP and non-FTP package names at run time.
        /// </summary>
        private void cuentasxCobrarSSISFTP()
        {

            DataTable _dtSucursal = null;
            string destinoSSIS;

            _dtSucursal = _SucursalesControlador.FiltrardatosSucursales(_CodSuc, true);
            destinoSSIS = _dtSucursal.Rows[0][3].ToString();
            object resp = null;
            if (Principal.WL_PAQUETE)
            {
                if (Principal.WL_FTP)
                {
                    if (_TareaVales)
                        resp = _FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", destinoSSIS);
                    else resp = _FacturarControlador.ejecutaSSISValesCanjeados("ActCuentaSSISFTP", destinoSSIS);
                }
                else
                {
                    if (_TareaVales) resp = _FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", destinoSSIS);
                    else resp = _FacturarControlador.ejecutaSSISValesCanjeados("ActCuentaSSIS", destinoSSIS);
                }

            }

            // Cleared after the run, as in cuentasxCobrarSSIS.
            _TareaVales = false;


        }

        /// <summary>
        /// Resets the voucher fields, then walks grid1 from row 1, skipping row 0. It stops at the
        /// first row whose payment text starts with VALE and copies that row's reference, voucher
        /// code and client code from columns 5, 6 and 7.
        /// </summary>
        private void datosVales(string COD_CLI)
        {
            // These defaults stand when no voucher row is found: an empty reference, voucher code
            // 0, _Vale false, and Cod_Cliente equal to the argument.
            _Cod_Referencia = "";
            _Cod_Vale = "0";
            Cod_Cliente = COD_CLI;
            _Vale = false;
            string Nombre_Vale = "";
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                Nombre_Vale = grid1.Cell(i, 1).Text;
                // The length test keeps Substring from throwing on short text; for example VALE 50
                // matches while VAL is skipped. The comparison is case-sensitive, so vale in lower
                // case does not match.
                if (Nombre_Vale.Length >= 4 && Nombre_Vale.Substring(0, 4) == "VALE")
                {
                    _Cod_Referencia = grid1.Cell(i, 5).Text;
                    _Cod_Vale = grid1.Cell(i, 6).Text;
                    _Vale = true;
                    Cod_Cliente = grid1.Cell(i, 7).Text;
                    // Only the first voucher row counts; any later voucher rows are ignored.
                    break;
                }
            }
        }

        /// <summary>
        /// Builds one client row, one row per payment line of grid1 and one row per product in the
        /// Facturacion form's grid. Each row is keyed by Facturacion.varCodigo, and the three
        /// tables go with the street and zone to InsertaTablasDelivery.
        /// </summary>
        private void SaveClienteDelivery()
        {
            DataTable dt = _TransferenciaControlador.CLIENTE_DELIVERYDataTable();

            DataRow dr = dt.NewRow();
            dr["varCodigo"] = Facturacion.varCodigo;
            dr["varNombre"] = Facturacion.varNombre;
            dr["varCI"] = Facturacion.varCI;
            dr["varNIT"] = Facturacion.varNIT;
            dr["varRazonSocial"] = Facturacion.varRazonSocial;
            dr["varCostoEnvio"] = Facturacion.varCostoEnvio;
            dr["varTelefono"] = Facturacion.varTelefono;
            dr["varDireccion"] = Facturacion.varDireccion;
            dr["varTransporte"] = Facturacion.varTransporte;
            dr["varNDireccion"] = Facturacion.varNDireccion;
            dr["varDelivery"] = Facturacion.varDelivery;
            dr["Cod_Telefonista"] = Principal.idUsuarioPrincipal;
            // The order is stored already flagged as in use and invoiced, with Delivery 0 on it
            // and on every payment and product row.
            dr["En_Uso"] = true;
            dr["Facturado"] = true;
            // Amounts are stored as the raw text of their boxes, except Total_Neto, which goes
            // through TipoDouble.
            dr["Bs"] = numero_2.Text;
            dr["Sus"] = numero_3.Text;
            dr["Entregado"] = numero_5.Text;
            dr["Total"] = txtTotal.Text;
            dr["Cambio"] = txtCambio.Text;
            dr["Costo_de_Envio"] = txtCostodeEnvio.Text;
            dr["Porcentaje"] = Porcentaje.Text;
            dr["Total_Neto"] = TipoDouble(Total_Neto.Text);
            dr["Cambio2"] = Cambio_Descuento.Text;
            dr["Delivery"] = 0;
            // Priority mirrors the p1 checkbox.
            if (p1.Checked) dr["Prioridad"] = true; else dr["Prioridad"] = false;

            dt.Rows.Add(dr);

            DataTable dt_tipo_pago_delivery = _TransferenciaControlador.TIPO_PAGO_DELIVERYDataTable();
            // Payment rows skip row 0 of grid1 and copy columns 1 to 4 as text.
            for (int k = 1; k <= grid1.Rows - 1; k++)
            {
                DataRow drt = dt_tipo_pago_delivery.NewRow();
                drt["varCodigo"] = Facturacion.varCodigo;
                drt["Pago"] = grid1.Cell(k, 1).Text;
                drt["Moneda"] = grid1.Cell(k, 2).Text;
                drt["Monto"] = grid1.Cell(k, 3).Text;
                drt["MontoBs"] = grid1.Cell(k, 4).Text;
                drt["Delivery"] = 0;

                dt_tipo_pago_delivery.Rows.Add(drt);
            }

            DataTable dt_productos = _TransferenciaControlador.PRODUCTOS_CLIENTES_DELIVERYDataTable();
            // Products are read from the grid on Facturacion.frmFacturacion, not from this form's
            // grids, skipping row 0.
            for (int i = 1; i <= Facturacion.frmFacturacion.grid1.Rows - 1; i++)
            {
                DataRow drp = dt_productos.NewRow();

                drp["varCodigo"] = Facturacion.varCodigo;
                drp["Cod_Producto"] = Facturacion.frmFacturacion.grid1.Cell(i, 1).Text;
                // Quantity goes through int.Parse, so a cell that is not a whole number throws
                // before InsertaTablasDelivery is reached and nothing is sent.
                drp["Cantidad"] = int.Parse(Facturacion.frmFacturacion.grid1.Cell(i, 2).Text);
                drp["Descripcion"] = Facturacion.frmFacturacion.grid1.Cell(i, 3).Text;
                drp["Precio"] = Facturacion.frmFacturacion.grid1.Cell(i, 4).Text;
                drp["Debe"] = Facturacion.frmFacturacion.grid1.Cell(i, 5).Text;
                drp["Presa"] = Facturacion.frmFacturacion.grid1.Cell(i, 8).Text;
                drp["Soda"] = Facturacion.frmFacturacion.grid1.Cell(i, 9).Text;
                drp["Producto"] = Facturacion.frmFacturacion.grid1.Cell(i, 10).Text;
                drp["LocalLlevar"] = Facturacion.frmFacturacion.grid1.Cell(i, 11).Text;
                drp["Texto_Extra"] = Facturacion.frmFacturacion.grid1.Cell(i, 12).Text;
                drp["Delivery"] = 0;

                dt_productos.Rows.Add(drp);
            }

        DataTable dt2 = _FacturarControlador.InsertaTablasDelivery(dt, dt_tipo_pago_delivery, dt_productos, Facturacion.varCalle, Facturacion.varZona);
        
        }

        /// <summary>
        /// Makes sure the delivery order exists, then invoices it per company much as
        /// CxCPersonalSinFac does. Unless WL_NOTAVENTA is set, it then prints the invoice and two
        /// envío tickets.
        /// </summary>
        private void ImprimeFacturaDelivery()
        {
            // A zero order number means the order has not been saved yet; once the new number is
            // stored, a later call skips the save. Both the order and comanda numbers are passed
            // to InsertaFactur below.
            if (Facturacion.NumeroPedidoDelivery == 0)//si el pedido no fue registrado en la base de datos
            {
                SaveClienteDelivery();

                //Verificar si el pedido a sido guardado correctamente
                DataTable dtPedido = _FacturarControlador.ObtieneCodigoDelivery();
                // The new order number is the first cell of ObtieneCodigoDelivery's first row;
                // Convert.ToInt32 throws on empty or non-numeric text.
                Facturacion.NumeroPedidoDelivery = Convert.ToInt32(dtPedido.Rows[0][0].ToString());

                DataTable dtDatosDelivery = _ReservasyDeliveryControlador.ObtieneVariablesDelivery(Facturacion.NumeroPedidoDelivery);
                // Column 11 of the order's variables is kept as trimmed text; the inserts below
                // parse it with int.Parse, which throws if it is not a whole number.
                Facturacion.NumComandaDelivery = dtDatosDelivery.Rows[0][11].ToString().Trim();

            }

            double Descuento = Math.Round(System.Convert.ToDouble(txtTotal.Text) - System.Convert.ToDouble(Total_Neto.Text), 2, MidpointRounding.AwayFromZero);
            string codDescuento = "";

            if (TipoDouble(Porcentaje.Text) > 0)
            {
                // Institutional sales use the fixed code 00 in place of _CodDescuentoVenta.
                if (EsVentaInstitucional) codDescuento = "00"; else
                    codDescuento = _CodDescuentoVenta;
            }

            // Here the fallback client is _CodUsuarioEventual, and unlike the balance path, a
            // voucher row's client code is kept in _CodCliente.
            datosVales(System.Convert.ToString(_CodUsuarioEventual));//ok
            _CodCliente = Cod_Cliente;

            double totalVales = SumaMontoVales();//ok
            double totalTarjeta = sumaMontoTarjeta();//ok
            double totalEfectivo = sumaMontoEfectivo();//ok
            double totalCxC = sumaMontoCuentasxCobrar();//ok
            //recorrido empresas

            foreach (DataRow drEmpresas in dtDosificacion.Rows)
            {
                // Per-company fields are reset at the start of each pass, as on the balance path.
                _IceMontoEmpresa = 0;
                _DescuentoEmpresa = 0;
                _AnotadoEmpresa = 0;
                _CobradoEmpresas = 0;
                _CxCobrarEmpresa = 0;
                _TarjetaEmpresa = 0;
                _ValesEmpresas = 0;



                string nitEmpresa = drEmpresas["NIT"].ToString();
                string numero_autorizacion = drEmpresas["NUM_AUTORIZACION"].ToString();
                string nombreEmpresa = drEmpresas["EMPRESA"].ToString();
                string razonSocialEmpresaPrincipal = Principal.WC_TITULO1;

                // The header-only reset again gates the insert through the Rows > 1 test below.
                _DgwDatos.Cols = 21;
                _DgwDatos.Rows = 1;
                llenarDatosProductosporEmpresa(nitEmpresa, totalTarjeta, totalCxC, totalVales, Descuento);
                if (contadorEmpresas == 1)
                {
                    _CxCobrarEmpresa = totalCxC;
                    _TarjetaEmpresa = totalTarjeta;
                    _ValesEmpresas = totalVales;
                }


                DataTable dtFactur = _TransferenciaControlador.FACTURDataTable();
                if (contadorEmpresas == 1) llenarFactur(Descuento, codDescuento, totalEfectivo, numero_autorizacion, dtFactur);
                else llenarFactur(_DescuentoEmpresa, codDescuento, totalEfectivo, numero_autorizacion, dtFactur);

                DataTable dtFactur_detalle = _TransferenciaControlador.FACTUR_DETALLEDataTable();
                if (contadorEmpresas > 1) llenaFacturDetalle(numero_autorizacion, dtFactur_detalle, _DgwDatos);
                else llenaFacturDetalle(numero_autorizacion, dtFactur_detalle, Grilla);

                DataTable dtFacturDetallePrecioDetalle = _TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable();
                if (contadorEmpresas > 1) llenaFacturDetallePrecioDetalle(numero_autorizacion, dtFacturDetallePrecioDetalle, _DgwDatos);
                else llenaFacturDetallePrecioDetalle(numero_autorizacion, dtFacturDetallePrecioDetalle, Grilla);

                DataTable dtFacturDetalleComboEspecial = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                if (contadorEmpresas > 1) llenaFacturDetalleComboEspecial(numero_autorizacion, dtFacturDetalleComboEspecial, _DgwDatos);
                else llenaFacturDetalleComboEspecial(numero_autorizacion, dtFacturDetalleComboEspecial, Grilla);

                DataTable dtMaterialesUsoProduccion = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                if (contadorEmpresas > 1) llenarMaterialUsoProduccion(dtMaterialesUsoProduccion, _DgwDatos);
                else llenarMaterialUsoProduccion(dtMaterialesUsoProduccion, Grilla);

                if (_DgwDatos.Rows > 1)
                {

                    DataTable dtDatosFactura = null;
                    // InsertaFactur also receives the comanda number parsed from
                    // NumComandaDelivery and the order number. One company records Total_Neto and
                    // several record _CobradoEmpresas.
                    if (contadorEmpresas == 1)
                        dtDatosFactura = _FacturarControlador.InsertaFactur(dtFactur, dtFactur_detalle, numero_autorizacion, _CodSuc,
                            TipoDouble(Total_Neto.Text),
                            numero_1.Text,
                            _Vale,
                            dtMaterialesUsoProduccion,
                            EstadisticaPresas(Grilla, "", 0), int.Parse(Facturacion.NumComandaDelivery),
                            Facturacion.NumeroPedidoDelivery,
                            dtFacturDetalleComboEspecial, dtFacturDetallePrecioDetalle, false, false, "",null);
                    else
                        dtDatosFactura = _FacturarControlador.InsertaFactur(dtFactur, dtFactur_detalle, numero_autorizacion, _CodSuc,
                            _CobradoEmpresas,
                    numero_1.Text,
                    _Vale,
                    dtMaterialesUsoProduccion,
                    EstadisticaPresas(_DgwDatos, "", 0), int.Parse(Facturacion.NumComandaDelivery),
                            Facturacion.NumeroPedidoDelivery,
                            dtFacturDetalleComboEspecial, dtFacturDetallePrecioDetalle, false, false, "",null);
                
                    if (dtDatosFactura.Rows.Count > 0)
                    {

                         DataTable dtDatosSucursal=null;

                        _FacturaPantalla = int.Parse(dtDatosFactura.Rows[0][2].ToString());
                        NumComanda = int.Parse(dtDatosFactura.Rows[0][1].ToString());
                        // Column 8 gives the invoice time and column 9 the promo-message flag;
                        // both conversions throw on text that does not parse.
                        _HoraFactura = Convert.ToDateTime(dtDatosFactura.Rows[0][8].ToString());
                        ImprimeMensajePromo = Convert.ToBoolean(dtDatosFactura.Rows[0][9].ToString());
                        // The company whose name equals WC_TITULO1 uses the lookup by branch only;
                        // any other company adds its NIT to the lookup.
                        if (nombreEmpresa == razonSocialEmpresaPrincipal) dtDatosSucursal = _FacturarControlador.ObtieneSucII(_CodSuc);
                        else dtDatosSucursal = _FacturarControlador.ObtieneSucII(_CodSuc, nitEmpresa);
                       

                        DataTable dtDatosDosificacion = _FacturarControlador.ObtieneDosificacion(_CodSuc, numero_autorizacion);

                        DataTable dtDatosNombre = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);

                        string direccionEmpresa = Principal.WC_DIR_EMPRESA;
                        string telEmpresa = Principal.WC_TEL_EMPRESA;

                        DataTable dtDetalle;

                        // CrearDetalle gets true once the server date has reached
                        // _FechaImplementacionSFV, and false before it.
                        if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor()) dtDetalle = CrearDetalle(_DgwDatos, true);
                        else dtDetalle = CrearDetalle(_DgwDatos, false);



                        //imprimir
                        System.Data.DataTable dtModelo = new System.Data.DataTable();
                        int imprimeLeyenda = Principal.WN_FACFUEN;
                        string glosa = Principal.WL_GLOSA_MULT;

                        // With WL_NOTAVENTA set, neither the invoice nor the envío ticket prints
                        // here, yet the sale is still marked concluded below.
                        if (Convert.ToBoolean(Principal.WL_NOTAVENTA))
                        {
                        }
                        else
                        {
                            // _ImpTermica selects ImprimirFactura; otherwise ImprimirFactura36 is
                            // called with the same argument layout.
                            if (_ImpTermica)
                            {

                                double cambioEfectivo = 0;
                                // Change is passed only when cash or card was paid, so a sale
                                // settled by vouchers or receivables alone prints 0.
                                if (totalEfectivo > 0 || totalTarjeta > 0) cambioEfectivo = TipoDouble(Cambio_Descuento.Text);
                                // For a single company, the discount is folded into the voucher
                                // argument. For example, vouchers of 10.00 and a total of 120.00
                                // against a net of 102.50 print 27.50. Several companies pass
                                // their own amounts instead, and no change.
                                if (contadorEmpresas == 1) dtModelo = CommonClass.Funciones.ImprimirFactura(dtDatosSucursal.Rows[0][0].ToString(),
                                    dtDatosSucursal.Rows[0][1].ToString(), dtDatosSucursal.Rows[0][2].ToString(), dtDatosDosificacion.Rows[0][0].ToString(), nitEmpresa,
                                    int.Parse(dtDatosFactura.Rows[0][2].ToString()),
                                numero_autorizacion, DateTime.Parse(dtDatosFactura.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text,
                                false, _FechaHoraServidor, dtDatosFactura.Rows[0][0].ToString(),  DateTime.Parse(dtDatosDosificacion.Rows[0][1].ToString()),
                                dtDatosNombre.Rows[0][0].ToString(), int.Parse(dtDatosFactura.Rows[0][1].ToString()), dtDetalle, totalEfectivo, totalVales + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text)), totalTarjeta, 
                                cambioEfectivo, totalCxC, _PuntoV, NombreDescuento, nombreEmpresa, razonSocialEmpresaPrincipal, _ActvidadEconomica, direccionEmpresa, telEmpresa, dtDatosDosificacion.Rows[0][3].ToString(),
                                int.Parse(_NumHabilitacionCajero),imprimeLeyenda,glosa,false,_UsarICE,_IceMontoEmpresa,_HoraFactura,_ImprimeHoraFactura,0,false);
                                else dtModelo = CommonClass.Funciones.ImprimirFactura(dtDatosSucursal.Rows[0][0].ToString(),
                                    dtDatosSucursal.Rows[0][1].ToString(), dtDatosSucursal.Rows[0][2].ToString(), dtDatosDosificacion.Rows[0][0].ToString(), nitEmpresa,
                                    int.Parse(dtDatosFactura.Rows[0][2].ToString()),
                                numero_autorizacion, DateTime.Parse(dtDatosFactura.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text,
                                false, _FechaHoraServidor, dtDatosFactura.Rows[0][0].ToString(), DateTime.Parse(dtDatosDosificacion.Rows[0][1].ToString()),
                                dtDatosNombre.Rows[0][0].ToString(), int.Parse(dtDatosFactura.Rows[0][1].ToString()), dtDetalle, _AnotadoEmpresa, _ValesEmpresas+ _DescuentoEmpresa, _TarjetaEmpresa,
                                0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, nombreEmpresa, razonSocialEmpresaPrincipal, _ActvidadEconomica, direccionEmpresa, telEmpresa, dtDatosDosificacion.Rows[0][3].ToString(),
                                int.Parse(_NumHabilitacionCajero), imprimeLeyenda, glosa, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura,0,false);


                                // A digital copy of the printed model is generated only from the
                                // SFV date on.
                                if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor()) generaCopiaDigital(dtDatosFactura, numero_autorizacion, dtModelo);


                            }
                            else
                            {
                                // Unlike the thermal branch, the single-company call passes
                                // Cambio_Descuento without checking whether cash or card was paid.
                                if (contadorEmpresas == 1)  dtModelo = 
                                           CommonClass.Funciones.ImprimirFactura36(dtDatosSucursal.Rows[0][0].ToString(),
                                                       dtDatosSucursal.Rows[0][1].ToString(), dtDatosSucursal.Rows[0][2].ToString(), dtDatosDosificacion.Rows[0][0].ToString(), nitEmpresa,
                                                       int.Parse(dtDatosFactura.Rows[0][2].ToString()),
                                           numero_autorizacion, DateTime.Parse(dtDatosFactura.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text,
                                          false, _FechaHoraServidor, dtDatosFactura.Rows[0][0].ToString(), DateTime.Parse(dtDatosDosificacion.Rows[0][1].ToString()),
                                          dtDatosNombre.Rows[0][0].ToString(), int.Parse(dtDatosFactura.Rows[0][1].ToString()), dtDetalle, totalEfectivo, (totalVales + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text))), totalTarjeta,
                                          TipoDouble(Cambio_Descuento.Text), totalCxC, _PuntoV, NombreDescuento, nombreEmpresa, razonSocialEmpresaPrincipal, _ActvidadEconomica, direccionEmpresa, telEmpresa, dtDatosDosificacion.Rows[0][3].ToString(),
                                          int.Parse(_NumHabilitacionCajero),
                                          imprimeLeyenda, glosa,false,_UsarICE,_IceMontoEmpresa,_HoraFactura, _ImprimeHoraFactura, 0,false);
                                else dtModelo =
                                           CommonClass.Funciones.ImprimirFactura36(dtDatosSucursal.Rows[0][0].ToString(),
                                                       dtDatosSucursal.Rows[0][1].ToString(), dtDatosSucursal.Rows[0][2].ToString(), dtDatosDosificacion.Rows[0][0].ToString(), nitEmpresa,
                                                       int.Parse(dtDatosFactura.Rows[0][2].ToString()),
                                           numero_autorizacion, DateTime.Parse(dtDatosFactura.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text,
                                          false, _FechaHoraServidor, dtDatosFactura.Rows[0][0].ToString(), DateTime.Parse(dtDatosDosificacion.Rows[0][1].ToString()),
                                          dtDatosNombre.Rows[0][0].ToString(), int.Parse(dtDatosFactura.Rows[0][1].ToString()), dtDetalle, _AnotadoEmpresa, (_ValesEmpresas + _DescuentoEmpresa), _TarjetaEmpresa,
                                          0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, nombreEmpresa, razonSocialEmpresaPrincipal, _ActvidadEconomica, direccionEmpresa, telEmpresa, dtDatosDosificacion.Rows[0][3].ToString(),
                                          int.Parse(_NumHabilitacionCajero),
                                          imprimeLeyenda, glosa,false,_UsarICE,_IceMontoEmpresa,_HoraFactura, _ImprimeHoraFactura, 0,false);

                                if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor()) generaCopiaDigital(dtDatosFactura, numero_autorizacion, dtModelo);
                            }
                       

                        // The envío ticket prints once per sale, either for the only company or
                        // for the company named like WC_TITULO1 when several issue. If several
                        // issue and none bears that name, no ticket prints. Here the main company
                        // is matched by title, not by EmpresaDelRecibo as on the balance path.
                        if (contadorEmpresas == 1 || nombreEmpresa == razonSocialEmpresaPrincipal)
                        {
                            DateTime _FechaServidor;
                            _FechaServidor = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();
                            // Two identical copies are printed, each from a fresh CreaTicket and
                            // cut separately.
                            for (int j = 1; j <= 2; j++)
                            {
                                CommonClass.Funciones.CreaTicket ticket = new CommonClass.Funciones.CreaTicket(true, "");
                                ticket.TextoCentro(razonSocialEmpresaPrincipal);
                                ticket.TextoIzquierda("");
                                ticket.TextoCentro("ENVIO");
                                ticket.TextoIzquierda("Fecha Hora: " + _FechaServidor.ToShortDateString() + " - " + _FechaServidor.ToShortTimeString());
                                ticket.TextoIzquierda("Nombre: " + Facturacion.varNombre);
                                ticket.ImpresionInicio("Zona: " + Facturacion.varZona);
                                ticket.ImpresionInicio("Calle: " + Facturacion.varCalle);
                                ticket.ImpresionInicio("Referencia: " + Facturacion.varDireccion);
                                ticket.TextoIzquierda("Telefono: " + Facturacion.varTelefono);
                                ticket.LineasGuion();
                                ticket.TextoCentro("Numero de Factura: " + int.Parse(dtDatosFactura.Rows[0][2].ToString()));
                                ticket.LineasGuion();
                                ticket.TextoCentro("Numero de Comanda: " + int.Parse(dtDatosFactura.Rows[0][1].ToString()));
                                ticket.LineasGuion();
                                // Amounts use the ##,##0.00 pattern, so 1234.5 prints as 1,234.50
                                // with the current culture's separators.
                                ticket.TextoExtremos("Total Factura:      ", TipoDouble(Total_Neto.Text).ToString("##,##0.00"));
                                double total = TipoDouble(Total_Neto.Text) + TipoDouble(Facturacion.varCostoEnvio);
                                ticket.TextoExtremos("Efectivo Bs.:         ", totalEfectivo.ToString("##,##0.00"));
                                // Change comes straight from Cambio_Descuento, with no cash or
                                // card check as on the thermal invoice.
                                double calculoCambio = TipoDouble(Cambio_Descuento.Text);
                                ticket.TextoExtremos("Cambio: ", calculoCambio.ToString("##,##0.00"));
                                ticket.LineasGuion();
                                // varConCosto decides whether the ticket reads CON COSTO or SIN
                                // COSTO.
                                if (Facturacion.varConCosto) ticket.TextoIzquierda("CON COSTO"); else ticket.TextoIzquierda("SIN COSTO");
                                ticket.LineasGuion();
                                ticket.TextoCentro("EL COSTO DEL SERVICIO DE ENVIO ");
                                ticket.TextoCentro("NO ES DE RESPONSABILIDAD DE");
                                ticket.TextoCentro(Principal.nombreEmpresa);
                                ticket.LineasGuion();
                                ticket.ImprimirTodo();
                                ticket.CortaTicket();
                            }
                        }

                        }


                        // Set after every company that got an insert, so the last such company
                        // decides the final value.
                        VentaConcluida = true;
                    }
                    else
                    {
                        // Reached when the insert returned no rows; this company's sale is marked
                        // not concluded, but the loop goes on to the next company.
                        MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                        VentaConcluida = false;
                    }
                }
            }
        }

    }
}
