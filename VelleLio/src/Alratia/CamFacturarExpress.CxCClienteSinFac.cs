/*
 * Stores a sale on account under the customer code _CodUsuarioEventual through
 * InsertaFacturSinFactura, then prints its receipt. CxCClienteSinFac reads the sale totals once,
 * then walks dtDosificacion one company at a time. On each pass it reloads _DgwDatos with that
 * company's products, fills the header and detail tables and inserts them. For one company only,
 * it also prints the receipt and may lower the customer's receivable balance. With a single
 * company the whole grid Grilla and the sale totals are used; with several, _DgwDatos and
 * per-company fields that are reset on every pass.
 */
using System;
using System.Data;
using System.Windows.Forms;
using FlexCell;
using BusinessLogic;
using CommonClass;

namespace VelleLio.Alratia
{
    public partial class CamFacturarExpress : Form
    {
        /// <summary>
        /// Totals are read before the loop, so every company pass sees the same sale-wide amounts.
        /// Its effects are database inserts, a printed receipt, a possible balance decrement and a
        /// possible background thread, and it ends with VentaConcluida true after a printed receipt
        /// or false after a failed insert.
        /// </summary>
        private void CxCClienteSinFac()
        {
            // The invoice discount is gross minus net. For example, txtTotal 120 and Total_Neto
            // 100 give adesc 20, which is also printed on the receipt.
            var adesc = TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text);//Descuento por Factura
            var wdid = "";
            // The discount code is sent only when a percentage above zero was entered; otherwise
            // wdid stays empty.
            if (TipoDouble(Porcentaje.Text) > 0)
            {
                wdid = CodigoDescuento;
            }
            datosVales(Convert.ToString(Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig)));
            // Both customer fields get the same code before any invoice table is filled.
            Cod_Cliente = _CodUsuarioEventual;
            _CodCliente = Cod_Cliente;
            // These sums are taken once for the whole sale. With one company they go to the
            // invoice unchanged; with several they are handed to llenarDatosProductosporEmpresa on
            // each pass.
            var totalVales = SumaMontoVales();
            var totalTarjeta = sumaMontoTarjeta();
            var totalEfectivo = sumaMontoEfectivo();
            var cxc = sumaMontoCuentasxCobrar();
            var empresaRecibo = EmpresaDelRecibo();
            foreach (DataRow dr in dtDosificacion.Rows)
            {
                // The per-company amounts start at zero on every pass, so one company's figures
                // never carry into the next company's invoice.
                _DescuentoEmpresa = 0;
                _AnotadoEmpresa = 0;
                _CobradoEmpresas = 0;
                _CxCobrarEmpresa = 0;
                _TarjetaEmpresa = 0;
                _ValesEmpresas = 0;

                var nitEmpresa = dr["NIT"].ToString();
                var autorizacion = dr["NUM_AUTORIZACION"].ToString();
                var empresa = dr["EMPRESA"].ToString();
                var codTituloAuxiliar = Convert.ToString(Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));
                // _DgwDatos is reset to 14 columns and a single row before it is filled, so the
                // row-count test further down sees only this company's products.
                _DgwDatos.Cols = 14;
                _DgwDatos.Rows = 1;
                llenarDatosProductosporEmpresa(nitEmpresa, totalTarjeta, cxc, totalVales, adesc);
                // With one company, the receivable, card and voucher amounts are simply the sale
                // totals.
                if (contadorEmpresas == 1)
                {
                    _CxCobrarEmpresa = cxc;
                    _TarjetaEmpresa = totalTarjeta;
                    _ValesEmpresas = totalVales;
                }
                var druFactur = _TransferenciaControlador.FACTURDataTable();
                // One company gets the sale discount adesc; with several, each invoice takes
                // _DescuentoEmpresa instead.
                if (contadorEmpresas == 1) llenarFactur(adesc, wdid, totalEfectivo, autorizacion, druFactur);
                else llenarFactur(_DescuentoEmpresa, wdid, totalEfectivo, autorizacion, druFactur);
                var druFacturDetalle = _TransferenciaControlador.FACTUR_DETALLEDataTable();
                // The detail, price, combo and material tables are built from Grilla when only one
                // company is involved and from this company's _DgwDatos otherwise. All are tied to
                // the company's authorization number.
                if (contadorEmpresas > 1) llenaFacturDetalle(autorizacion, druFacturDetalle, _DgwDatos);
                else llenaFacturDetalle(autorizacion, druFacturDetalle, Grilla);
                var druFacturDetallePrecioDetalle = _TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable();
                if (contadorEmpresas > 1) llenaFacturDetallePrecioDetalle(autorizacion, druFacturDetallePrecioDetalle, _DgwDatos);
                else llenaFacturDetallePrecioDetalle(autorizacion, druFacturDetallePrecioDetalle, Grilla);
                var druFacturDetalleComboEspecial = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                if (contadorEmpresas > 1) llenaFacturDetalleComboEspecial(autorizacion, druFacturDetalleComboEspecial, _DgwDatos);
                else llenaFacturDetalleComboEspecial(autorizacion, druFacturDetalleComboEspecial, Grilla);
                var druUsoProduccion = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                if (contadorEmpresas > 1) llenarMaterialUsoProduccion(druUsoProduccion, _DgwDatos);
                else llenarMaterialUsoProduccion(druUsoProduccion, Grilla);
                // Nothing is stored for a company when _DgwDatos still holds only the single row
                // left by the reset above.
                if (_DgwDatos.Rows > 1)
                {
                    DataTable dt = null;
                    // The four calls differ only in amount and source grid. One company passes
                    // Total_Neto and statistics from Grilla; several pass _CobradoEmpresas and
                    // _DgwDatos. dtMesa is passed only when nroMesa is not zero, otherwise null.
                    if (contadorEmpresas == 1)
                        if (nroMesa == 0)
                            dt = _FacturarControlador.InsertaFacturSinFactura(druFactur, druFacturDetalle, autorizacion, _CodSuc,
                                TipoDouble(Total_Neto.Text), numero_4.Text, _Vale, druUsoProduccion, EstadisticaPresas(Grilla, "", 0), 0, 0,
                                druFacturDetalleComboEspecial, druFacturDetallePrecioDetalle, false, false, "", null, true);
                        else
                            dt = _FacturarControlador.InsertaFacturSinFactura(druFactur, druFacturDetalle, autorizacion, _CodSuc,
                                TipoDouble(Total_Neto.Text), numero_4.Text, _Vale, druUsoProduccion, EstadisticaPresas(Grilla, "", 0), 0, 0,
                                druFacturDetalleComboEspecial, druFacturDetallePrecioDetalle, false, false, "", dtMesa, true);
                    else if (nroMesa == 0)
                        dt = _FacturarControlador.InsertaFacturSinFactura(druFactur, druFacturDetalle, autorizacion, _CodSuc, _CobradoEmpresas,
                            numero_4.Text, _Vale, druUsoProduccion, EstadisticaPresas(_DgwDatos, "", 0), 0, 0, druFacturDetalleComboEspecial,
                            druFacturDetallePrecioDetalle, false, false, "", null, true);
                    else
                        dt = _FacturarControlador.InsertaFacturSinFactura(druFactur, druFacturDetalle, autorizacion, _CodSuc, _CobradoEmpresas,
                            numero_4.Text, _Vale, druUsoProduccion, EstadisticaPresas(_DgwDatos, "", 0), 0, 0, druFacturDetalleComboEspecial,
                            druFacturDetallePrecioDetalle, false, false, "", dtMesa, true);
                    // An empty result counts as a failed insert and is handled by the else branch.
                    if (dt.Rows.Count > 0)
                    {
                        // Column 2 of the first result row goes to _FacturaPantalla and column 1
                        // to NumComanda; the print call reads the same two columns again.
                        _FacturaPantalla = int.Parse(dt.Rows[0][2].ToString());
                        NumComanda = int.Parse(dt.Rows[0][1].ToString());
                        //inicio de impresion
                        var dtSucursal = _FacturarControlador.ObtieneSucII(_CodSuc);
                        var dtDosifi = _FacturarControlador.ObtieneDosificacion(_CodSuc, autorizacion);
                        var dtNomCaj = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                        // The detail builder is chosen by WL_RESTAURANTE, and its flag is true
                        // once the server date has reached _FechaImplementacionSFV.
                        var dtdetalle = WL_RESTAURANTE ? _FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor() ? CrearDetalleAlratia(_DgwDatos, druFacturDetalle, true) : CrearDetalleAlratia(_DgwDatos, druFacturDetalle, false) : _FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor() ? CrearDetalle(_DgwDatos, true) : CrearDetalle(_DgwDatos, false);
                        var dtDEscuentosRecargos = new DataTable();

                        var utelef = Convert.ToString(Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
                        var ufono = Convert.ToString(Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));
                        var wnventa = Funciones.ObtieneValorConfig("WL_NOTAVENTA", Principal.ListaConfig).ToString().Trim();
                        // The on-account receipt is printed only once: for the single company, or
                        // for the company of EmpresaDelRecibo (the one whose name matches the
                        // WC_TITULO1 setting when the sale holds products of it).
                        if (contadorEmpresas == 1 || empresa == empresaRecibo)
                        {
                            // The receipt detail is built from Grilla, the whole sale, not from
                            // this company's _DgwDatos.
                            var dtDetalleAuxiliar = WL_RESTAURANTE ? CrearDetalleCxCalratia(Grilla, druFacturDetalle) : CrearDetalleCxC(Grilla);
                            var comaidCxC = _PostPagoControlador.ObtieneComandaCxC();
                            string ctipoCom;
                            // The LOCAL or LLEVAR label comes from FacturacionBarras in barcode
                            // sales without a counter, otherwise from CamFacturacionExpress. The
                            // same test picks the client name source below.
                            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                            {
                                ctipoCom = FacturacionBarras.LocalLLevar ? "LOCAL" : "LLEVAR";
                            }
                            else
                            {
                                ctipoCom = CamFacturacionExpress.LocalLLevar ? "LOCAL" : "LLEVAR";
                            }
                            var modificarSaldoCuentasxCobrar = false;
                            // WL_SALDCXC must hold text that Convert.ToBoolean accepts, such as
                            // True or False, or this line throws a FormatException.
                            var restaSaldo = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_SALDCXC", Principal.ListaConfig).ToString().Trim());
                            if (restaSaldo == true)
                            {
                                // The balance of CuentasporCobrar.Cod_Usuario_Venta is lowered by
                                // the net total. The returned flag later decides whether the
                                // background work starts.
                                modificarSaldoCuentasxCobrar = _PostPagoControlador.DecrementaSaldoCliente(CuentasporCobrar.Cod_Usuario_Venta,
                                    Funciones.TipoDouble(Total_Neto.Text));
                            }
                            var fecha = ConfigControlador.ObtieneFechaHoraServidor();
                            var dtTelSuc = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
                            var habilitacion = _FacturarControlador.FechaHAbCaj(int.Parse(_NumHabilitacionCajero));
                            // The two print calls differ only in where the client name and its
                            // document come from.
                            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                            { 
                                CommonClass.Funciones.ImpresionCuentasPorCobrar(habilitacion, dtDetalleAuxiliar, txtRazonSocial.Text,
                                                                                int.Parse(dt.Rows[0][1].ToString()), ctipoCom, Convert.ToString(dtNomCaj.Rows[0][0]),
                                                                                fecha, int.Parse(dt.Rows[0][2].ToString()),
                                                                                FacturacionBarras.NombreClienteCxC,
                                                                                Funciones.ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig).ToString(),
                                                                                adesc, Convert.ToBoolean(dtTelSuc.Rows[0][3]), CodCxC, _WCoi, FacturacionBarras.DocumentoNombreClienteCxC,
                                                                                _UsarICE, 0, WL_RESTAURANTE, false);
                            }
                            else { 
                                CommonClass.Funciones.ImpresionCuentasPorCobrar(habilitacion, dtDetalleAuxiliar, txtRazonSocial.Text,
                                                                                int.Parse(dt.Rows[0][1].ToString()), ctipoCom, Convert.ToString(dtNomCaj.Rows[0][0]),
                                                                                fecha, int.Parse(dt.Rows[0][2].ToString()),
                                                                                CamFacturacionExpress.NombreClienteCxC,
                                                                                Funciones.ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig).ToString(),
                                                                                adesc, Convert.ToBoolean(dtTelSuc.Rows[0][3]), CodCxC, _WCoi, CamFacturacionExpress.DocumentoNombreClienteCxC,
                                                                                _UsarICE, 0, WL_RESTAURANTE, false);
                            }
                            //Gestion Datos
                            if (modificarSaldoCuentasxCobrar)
                            {
                                // WL_PAQUETE and WL_FTP are compared with the exact text "True",
                                // so any other spelling counts as off.
                                var paquete = Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim();
                                if (paquete == "True")
                                {
                                    var wlftp = Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim();

                                    if (wlftp == "True")
                                    {
                                        // The thread is started and not waited for, so the method
                                        // carries on, and sets VentaConcluida, before the thread
                                        // finishes.
                                        var tareaGestion = new System.Threading.Thread(cuentasxCobrarSSISFTP);
                                        tareaGestion.Start();
                                    }
                                    else
                                    {
                                        var tarea3 = new System.Threading.Thread(cuentasxCobrarSSIS);
                                        tarea3.Start();
                                    }
                                }
                            }
                            // This is set only inside the receipt branch, so passes for other
                            // companies leave it unchanged.
                            VentaConcluida = true;
                        }
                    }
                    else
                    {
                        // On a failed insert the message is shown and VentaConcluida becomes
                        // false, but the loop still goes on to the next company.
                        MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                        VentaConcluida = false;
                    }
                }
            }
        }
    }
}
