/*
 * Records a sale charged to a staff receivable. The customer code is fixed to "0002", and after
 * invoicing a cuentas-por-cobrar voucher is printed and the client balance may be decremented. For
 * each dosification row, which is one issuing company, the method refills a per-company grid and
 * builds the invoice and child tables. With SFE active it then gets the date, number, CUF and XML,
 * stores the invoice, sends it to SIAT and prints or emails it; otherwise it stores and prints
 * through the legacy controller. Data moves through form fields filled by helpers, so each
 * company's fill must come before its tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using System.IO;
using System.Data.SqlClient;
using System.Linq;
using FlexCell;
using System.Threading;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Media;
using CommonClass.Json;
using DataAccessLayer.Pocos.Facturacion_SFE;
using DataAccessLayer.Pocos;
using Microsoft.PointOfService;
using System.Data.SqlTypes;
using System.Xml.Serialization;
using iTextSharp.text.pdf;
using Newtonsoft.Json;
using ControlesUsuarioWindows;

namespace VelleLio
{
    public partial class Facturar : Form
    {
        //Metodo para hacer la venta para el personal
        void CxCPersonal()
        {
            double _Sobra = Math.Round(Convert.ToDouble(txtTotal.Text) - Convert.ToDouble(Total_Neto.Text), 2, MidpointRounding.AwayFromZero);
            string numero = "0";
            string codigoDescuentoFactura = "";
            // The sale discount code reaches FACTUR only when the percentage box reads above zero;
            // otherwise an empty code is passed to every llenarFactur call below.
            if (TipoDouble(Porcentaje.Text) > 0)
            {
                codigoDescuentoFactura = _CodDescuentoVenta;
            }
            datosVales(Principal.WC_CONTA);
            // The customer code is forced to "0002" for this kind of sale and copied into
            // _CodCliente. The same copy is repeated a few lines below, so both fields hold "0002"
            // from here on.
            Cod_Cliente = "0002";
            _CodCliente = Cod_Cliente;
            // For an institutional sale, the found employee's institutional client code is passed
            // to every insert below, SFE and legacy alike; otherwise an empty string is sent.
            string codigoClienteInsti = EsVentaInstitucional ? EmpleadoInstiEncontrado.CodClienteIns : "";
            _VentaPagoQR = false;
            _VentaPagoDelivery = false;
            // The four payment totals are taken once for the whole sale, before the company loop.
            // With a single company they become that company's card, receivable and voucher
            // amounts, and the legacy single-company print uses them directly.
            var sumaVales = SumaMontoVales();
            var sumaTarjetas = sumaMontoTarjeta();
            var sumaEfectivos = sumaMontoEfectivo();
            var sumaCxc = sumaMontoCuentasxCobrar();
            _EfectivoTercero = 0;
            _CodCliente = Cod_Cliente;

            // With SFE on and a CAFC code present on the form that started the sale,
            // dtDosificacion is reloaded with the true flag. That form is the barcode form when
            // selling by barcode without a counter, otherwise the regular invoicing form. Without
            // that code, the dosification table the form already holds is used unchanged.
            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                if (Principal.ActivaSFE && !String.IsNullOrEmpty(FacturacionBarras.frmFacturacionBarras.CodigoCafc))
                    dtDosificacion = _InicioFacturacionControlador.ObtieneDosificacion(_CodSuc, true);
            }
            else
            {
                if (Principal.ActivaSFE && !String.IsNullOrEmpty(Facturacion.frmFacturacion.CodigoCafc))
                    dtDosificacion = _InicioFacturacionControlador.ObtieneDosificacion(_CodSuc, true);
            }

            // The receipt company is chosen once, before any company is processed. At the end of
            // each iteration it is compared with the company name to decide which company prints
            // the receivable voucher and touches the balance.
            var empresaRecibo = EmpresaDelRecibo();
            //insertamos las empresas
            foreach (DataRow dr in dtDosificacion.Rows)
            {
                // The per-company accumulators are zeroed for each dosification row so amounts
                // from the previous company do not carry over. The per-company fill below runs
                // after this reset and is the only call in between that can set them.
                _IceMontoEmpresa = 0;
                _DescuentoEmpresa = 0; _AnotadoEmpresa = 0;
                _CobradoEmpresas = 0;
                _CxCobrarEmpresa = 0;
                _TarjetaEmpresa = 0; _ValesEmpresas = 0;

                // Each dosification row supplies the issuing company's NIT, authorization number
                // and name. The NIT selects this company's products, and the authorization number
                // is passed to every table fill and insert below.
                string _NitEmpresa = dr["NIT"].ToString();
                string _Dosificacion = dr["NUM_AUTORIZACION"].ToString();
                string _NombreempresaDosi = dr["EMPRESA"].ToString();
                string tituloFactura = Principal.WC_TITULO1;
                //limpiamos la grilla de las empresasGrilla
                _DgwDatos.Cols = 21;
                // Resetting the grid to 21 columns and a single row empties it for this company.
                // The check _DgwDatos.Rows > 1 further down relies on this: a company that
                // receives no product rows has nothing to invoice.
                _DgwDatos.Rows = 1;

                // The company grid is filled with the products of this NIT. The call receives the
                // whole-sale card, receivable and voucher sums and _Sobra.
                llenarDatosProductosporEmpresa(_NitEmpresa, sumaTarjetas, sumaCxc, sumaVales, _Sobra);
                // With a single company, its card, receivable and voucher amounts are set to the
                // whole-sale sums, overriding whatever the fill above left in them.
                if(contadorEmpresas == 1)
                {
                    _CxCobrarEmpresa = sumaCxc;
                    _TarjetaEmpresa = sumaTarjetas;
                    _ValesEmpresas = sumaVales;
                }
                //llenamos la factura
                DataTable _dtFactur = _TransferenciaControlador.FACTURDataTable();
                // For one company FACTUR receives _Sobra as its first amount. With several
                // companies it receives _DescuentoEmpresa, which holds whatever the per-company
                // fill left after the reset to zero.
                if(contadorEmpresas == 1)
                llenarFactur(_Sobra, codigoDescuentoFactura, sumaEfectivos, _Dosificacion, _dtFactur);
                else
                llenarFactur(_DescuentoEmpresa, codigoDescuentoFactura, sumaEfectivos, _Dosificacion, _dtFactur);



                //llenamos  la factura detalle
                DataTable _dtFacturDetalle = _TransferenciaControlador.FACTUR_DETALLEDataTable();
                // Every child table is filled from the per-company grid when there are several
                // companies, and from the main Grilla when there is only one. So a single company
                // invoices the full sale grid. The same choice repeats for price detail, special
                // combos, production material and packs.
                if (contadorEmpresas > 1)
                    llenaFacturDetalle(_Dosificacion, _dtFacturDetalle, _DgwDatos);
                else
                    llenaFacturDetalle(_Dosificacion, _dtFacturDetalle, Grilla);
                ////llenamos  la factura detallePrecio detalle
                DataTable _dtFacturDetallePrecioDetalle = _TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable();
                if (contadorEmpresas > 1)
                    llenaFacturDetallePrecioDetalle(_Dosificacion, _dtFacturDetallePrecioDetalle, _DgwDatos);
                else
                    llenaFacturDetallePrecioDetalle(_Dosificacion, _dtFacturDetallePrecioDetalle, Grilla);

                ////llenamos  la factura item especial
                DataTable _dtFacturItemEspecial = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                if (contadorEmpresas > 1)
                    llenaFacturDetalleComboEspecial(_Dosificacion, _dtFacturItemEspecial, _DgwDatos);
                else
                    llenaFacturDetalleComboEspecial(_Dosificacion, _dtFacturItemEspecial, Grilla);

                ////llenamos  materia uso produccion                   
                DataTable _dtMaterialUsoProduccion = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                if (contadorEmpresas > 1)
                    llenarMaterialUsoProduccion(_dtMaterialUsoProduccion, _DgwDatos);
                else
                    llenarMaterialUsoProduccion(_dtMaterialUsoProduccion, Grilla);

                DataTable _dtFacturPrecioPackDetalle = _TransferenciaControlador.FACTUR_DETALLE_PRODPACKDataTable();
                // Pack rows are filled only when pack products are enabled. Otherwise the pack
                // table stays empty, and on the SFE path null is sent instead of the pack DTO
                // list.
                if (Principal.WL_PROD_PACK)
                {
                    if (contadorEmpresas > 1)
                        llenaFacturPrecioPack(_Dosificacion, _dtFacturPrecioPackDetalle, _DgwDatos);
                    else
                        llenaFacturPrecioPack(_Dosificacion, _dtFacturPrecioPackDetalle, Grilla);
                }

                // A company that received no product rows skips storing, sending, printing and the
                // receivable voucher; the loop moves straight to the next dosification row.
                if (_DgwDatos.Rows > 1)
                {

                    FacturaConIceDto _FacturaConIceDto = new FacturaConIceDto();
                    ResultadoDto _resultAgregar = new ResultadoDto();
                    DataTable _DtResult = new DataTable();
                    GrabacionFacturaDto grabacionFacturaDto = new GrabacionFacturaDto();
                    GrabacionFacturaDto _GrabacionFacturaDto2 = new GrabacionFacturaDto();
                    var _FacturacionCerrada = true;
                    var flagTipoEmision = true;

                    // Emission type starts at 1 with flagTipoEmision true. Every fallback below
                    // sets type 2 and false together. Both values go into the CUF and XML
                    // requests, into the stored FacturaEmitida row and into the OFFLINE warning
                    // after the insert.
                    _TipoEmision = 1;
                    if (Principal.ActivaSFE)
                    {

                        try
                        {
                            // With a CAFC code, the contingency date held by the originating form
                            // becomes the invoice date and no SIN time is requested.
                            // Convert.ToDateTime throws if that stored date cannot be read, which
                            // lands in the catch below.
                            var _CodigoCafc = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.CodigoCafc : Facturacion.frmFacturacion.CodigoCafc;
                            if (!String.IsNullOrEmpty(_CodigoCafc))
                            {
                                DateTime _FechaCafc = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? Convert.ToDateTime(FacturacionBarras.fechaFacturaContingencia) : Convert.ToDateTime(Facturacion.fechaFacturaContingencia);
                                fechaSin = new HoraFechaDto() { fechaHora = _FechaCafc, mensajesList = null, transaccion = true };
                            }
                            else
                            {

                                // Without CAFC, ObtenerHORA runs inside a modal wait window capped
                                // at 10 seconds. The checks that follow read fechaSin once the
                                // window closes.
                                using (var form = new WaitWindow(ObtenerHORA))
                                {
                                    form.MaxSegundos = 10;
                                    form.tituloWaitWindows = "Obteniendo la Fecha/Hora de SIAT";
                                    form.ShowDialog(this);
                                }
                            }
                            // No SIN time at all: the server time is used and the invoice moves to
                            // emission type 2, which later makes the stored invoice show the
                            // OFFLINE warning.
                            if (fechaSin == null)
                            {
                                fechaSin = new HoraFechaDto();
                                fechaSin.fechaHora = _FechaHoraServidor;
                                fechaSin.transaccion = true;
                                flagTipoEmision = false;
                                _TipoEmision = 2;
                            }
                            else
                            {
                                // A SIN answer with transaccion false, or any sale under a CAFC
                                // code, also moves to type 2. Only the failed-answer case replaces
                                // the date with the server time, so a CAFC sale keeps its
                                // contingency date.
                                if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                                {
                                    if (!fechaSin.transaccion || !String.IsNullOrEmpty(FacturacionBarras.frmFacturacionBarras.CodigoCafc))
                                    {
                                        flagTipoEmision = false;
                                        _TipoEmision = 2;
                                        if (!fechaSin.transaccion)
                                            fechaSin.fechaHora = _FechaHoraServidor;
                                    }
                                }
                                else
                                {
                                    if (!fechaSin.transaccion || !String.IsNullOrEmpty(Facturacion.frmFacturacion.CodigoCafc))
                                    {
                                        flagTipoEmision = false;
                                        _TipoEmision = 2;
                                        if (!fechaSin.transaccion)
                                            fechaSin.fechaHora = _FechaHoraServidor;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception while obtaining the date falls back to type 2 with the
                            // server time, so the sale continues instead of stopping at this step.
                            flagTipoEmision = false;
                            _TipoEmision = 2;
                            fechaSin.fechaHora = _FechaHoraServidor;
                        }
                        var _CodigoCafc2 = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.CodigoCafc : Facturacion.frmFacturacion.CodigoCafc;

                        // An offline invoice without CAFC may not carry a date before the
                        // configured control date. If the server date is two days before
                        // WD_CONTROLFAC, the error is shown, the sale is marked not concluded and
                        // CxCPersonal returns, so later companies are not processed either.
                        if (_TipoEmision == 2 && _FechaHoraServidor.Date < Principal.WD_CONTROLFAC.Date && string.IsNullOrEmpty(_CodigoCafc2))
                        {
                            MessageBox.Show("No se puede emitir la factura con una fecha anterior a " + Principal.WD_CONTROLFAC.Date.ToString() + "\n\n Revise la Fecha de la PC ", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            VentaConcluida = false;
                            return;
                        }
                        //Obtenemos el numero de Factura
                        if (!String.IsNullOrEmpty(_CodigoCafc2))
                        {
                            // Under CAFC the number is the contingency counter of the originating
                            // form converted to text.
                            numero = _VentascodigoBarra && Principal.codigoBarraSinMostrador ? FacturacionBarras.frmFacturacionBarras.NrofacturaContigencia.ToString() : Facturacion.frmFacturacion.NrofacturaContigencia.ToString();
                        }
                        else
                        {
                            // Without CAFC, ObtieneNumFactura supplies the number for this branch
                            // and authorization. Each company gets its own number in its own
                            // iteration.
                            numero = _InicioFacturacionControlador.ObtieneNumFactura(_CodSuc, _Dosificacion, true);
                        }
                        // The chosen number and date are written into the shared header DTO and
                        // the CUF request. _FechaHoraServidor is overwritten with the same date,
                        // so later reads of it in this sale see the SIN or contingency time.
                        _Sfe_FacturaIceCabeceraDto.numeroFactura = numero;
                        _Sfe_FacturaIceCabeceraDto.fechaEmision = fechaSin.fechaHora;
                        _CufRequestDto.FechaEnvio = fechaSin.fechaHora;
                        _FechaHoraServidor = fechaSin.fechaHora;
                        _FacturaConIceDto = new FacturaConIceDto
                        {
                            cabecera = _Sfe_FacturaIceCabeceraDto,
                            detalle = _Sfe_FacturaIceDetalleDtos
                        };
                        //generamop el Cuf
                        if (Principal.WN_TIPDOCSECTOR == (int)EnumTipoDocumentoSectorSfe.Otros)
                        {

                            // Sector Otros: the CUF comes from GeneraCufNewComputarizada when the
                            // new web API is enabled, otherwise from GeneraCufElectronicaIce. The
                            // request carries the header NIT, the send date to milliseconds, the
                            // number converted with Convert.ToInt32, the emission type and
                            // CON_CREDITO_FISCAL as invoice type.
                            var codigoCuf = "";
                            GeneraCufRequestDto generaCufRequestDto = new GeneraCufRequestDto();
                            generaCufRequestDto = new GeneraCufRequestDto
                            {
                                nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                tipoFactura = (int)EnumTipoFacturaSfe.CON_CREDITO_FISCAL,
                                numeroFactura = Convert.ToInt32(numero),
                                codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                codigoModalidad = Principal.WN_CODMODALIDAD,
                                codigoEmision = _TipoEmision,
                                codigoDocumentoSector = Convert.ToInt32(Principal.WN_TIPDOCSECTOR),
                                codigoControl = Principal.CufdActivoDto.CodigoControl
                            };
                            //impuetos internos
                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    //CREACION POR COMPUTARIZADA
                                    var _response = _FacturacionServices.GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(generaCufRequestDto);
                                    codigoCuf = _response.codigoCuf;
                                }
                                else
                                    codigoCuf = _FacturacionServices.GeneraCufElectronicaIce<GeneraCufRequestDto, string>(generaCufRequestDto);

                            // An empty CUF throws before anything for this company has been
                            // stored. No catch encloses this part, so the exception leaves
                            // CxCPersonal and the remaining companies are not processed.
                            if (string.IsNullOrEmpty(codigoCuf))
                                throw new Exception("No se genero el codigo CUF correctamente, Registre nuevamente el pedido");

                            _Sfe_FacturaIceCabeceraDto.cuf = codigoCuf;

                            // In the ICE request, modality 1 sends TASA_CERO as tipoFactura and
                            // any other modality sends NO_CON_CREDITO_FISCAL. The CUF obtained
                            // above is attached both to the request and to the header.
                            facturaIceRequestDto = new FacturaIceRequestDto
                            {
                                codigoAmbiente = Principal.WN_CODAMBIENTE,
                                codigoDocumentoSector = Convert.ToInt32(Principal.WN_TIPDOCSECTOR),
                                codigoEmision = _TipoEmision,
                                codigoModalidad = Principal.WN_CODMODALIDAD,
                                codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                codigoPuntoVentaSpecified = true,
                                codigoSistema = Principal.SistemasImpuestosInternosDto.CodigoSistema,
                                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                cufd = Principal.CufdActivoDto.CodigoCufd,
                                cuis = Principal.CuisDto.CodigoCuis,
                                nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                tipoFacturaDocumento = (int)EnumTipoFacturaDocumentoSfe.VENTA,
                                tipoFactura = (int)(Principal.WN_CODMODALIDAD == 1 ? EnumTipoFacturaSfe.TASA_CERO : EnumTipoFacturaSfe.NO_CON_CREDITO_FISCAL),
                                inicioTarjeta = txtNroTarjetaInicial.Text,
                                finTarjeta = txtNroTarjetaFinal.Text,
                                codigoControl = Principal.CufdActivoDto.CodigoControl,
                                empresa = Principal.WN_EMPRESASIN,
                                factura = _FacturaConIceDto,
                                cuf = codigoCuf
                            };
                            // The date is formatted as yyyy-MM-ddTHH:mm:ss.fff and parsed back,
                            // which drops anything below milliseconds. For example,
                            // 10:15:30.1234567 becomes 10:15:30.123, so the header date matches
                            // the fechaEnvio string.
                            facturaIceRequestDto.fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                            facturaIceRequestDto.factura.cabecera.fechaEmision = Convert.ToDateTime(_Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"));
                            facturaIceRequestDto.factura.cabecera.numeroFactura = numero;


                            // codigoExcepcion is the numeric 'value does not exist' constant
                            // unless the emission type equals COMPUTARIZADA; in that case the
                            // form's _CodigoExcepcion is sent as text.
                            facturaIceRequestDto.factura.cabecera.codigoExcepcion = _TipoEmision != (int)EnumTipoEmisionSfe.COMPUTARIZADA ? ((int)EnumConstantesNumericasSfe.ValorEnumNoExiste).ToString() : _CodigoExcepcion.ToString();

                            // With the new API and emission type 2, the card number joins the
                            // first and last card digits with eight zeros and parses the result as
                            // Int64. For example, 4567 and 1234 give 4567000000001234, and two
                            // empty boxes give 0. Non-digits or an overflow make Convert.ToInt64
                            // throw. In every other case the field is null.
                            if (Principal.WL_WEBAPI_NEW && _TipoEmision == 2)
                                facturaIceRequestDto.factura.cabecera.numeroTarjeta = Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" + txtNroTarjetaFinal.Text.Trim());
                            else
                                facturaIceRequestDto.factura.cabecera.numeroTarjeta = null;

                            // The XML request repeats the ICE request's codes and dates but
                            // carries no CUF; it is used only by the old API below.
                            GeneraXMLIceRequestDto generaXMLRequestDto1 = new GeneraXMLIceRequestDto();
                            generaXMLRequestDto1 = new GeneraXMLIceRequestDto
                            {
                                codigoAmbiente = Principal.WN_CODAMBIENTE,
                                codigoDocumentoSector = Convert.ToInt32(Principal.WN_TIPDOCSECTOR),
                                codigoEmision = _TipoEmision,
                                codigoModalidad = Principal.WN_CODMODALIDAD,
                                codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                codigoSistema = Principal.SistemasImpuestosInternosDto.CodigoSistema,
                                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                cufd = Principal.CufdActivoDto.CodigoCufd,
                                cuis = Principal.CuisDto.CodigoCuis,
                                nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                tipoFacturaDocumento = (int)EnumTipoFacturaDocumentoSfe.VENTA,
                                tipoFactura = (int)(Principal.WN_CODMODALIDAD == 1 ? EnumTipoFacturaSfe.TASA_CERO : EnumTipoFacturaSfe.NO_CON_CREDITO_FISCAL),
                                inicioTarjeta = txtNroTarjetaInicial.Text,
                                finTarjeta = txtNroTarjetaFinal.Text,
                                codigoControl = Principal.CufdActivoDto.CodigoControl,
                                empresa = Principal.WN_EMPRESASIN,
                                factura = _FacturaConIceDto
                            };
                            // In this branch the new API leaves resXML empty, and only the old API
                            // builds XML through GeneraXMLElectronicaIce. An empty answer from the
                            // old API throws before the insert.
                            if (Principal.WL_WEBAPI_NEW)
                            {
                                resXML = "";
                            }
                            else
                            {
                                var _response = _FacturacionServices.GeneraXMLElectronicaIce<GeneraXMLIceRequestDto, GeneraXMLResponseDto>(generaXMLRequestDto1);
                                resXML = _response.xml;
                                if (string.IsNullOrEmpty(resXML))
                                    throw new Exception("No se genero el codigo XML correctamente, Registre nuevamente el pedido");
                            }
                        }
                        else
                        {
                            // FACTURA COMPUTARIZADA O PLANITA
                            var codigoCuf = "";
                            //DTO generación de Cuf
                            GeneraCufRequestDto generaCufRequestDto = new GeneraCufRequestDto();
                            generaCufRequestDto = new GeneraCufRequestDto
                            {
                                nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                tipoFactura = (int)EnumTipoFacturaSfe.CON_CREDITO_FISCAL,
                                numeroFactura = Convert.ToInt32(numero),
                                codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                codigoModalidad = Principal.WN_CODMODALIDAD,
                                codigoEmision = _TipoEmision,
                                codigoDocumentoSector = Convert.ToInt32(Principal.WN_TIPDOCSECTOR),
                                codigoControl = Principal.CufdActivoDto.CodigoControl
                            };
                            // Other sectors: the CUF comes from GeneraCufNewComputarizada with the
                            // new API, otherwise from GeneraCufComputarizada.
                            if (Principal.WL_WEBAPI_NEW)
                            {
                                var _response = _FacturacionServices.GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(generaCufRequestDto);
                                codigoCuf = _response.codigoCuf;
                            }
                            else
                                codigoCuf = _FacturacionServices.GeneraCufComputarizada<GeneraCufRequestDto, string>(generaCufRequestDto);

                            // The same empty-CUF check applies: nothing is stored yet, and the
                            // exception leaves CxCPersonal.
                            if (string.IsNullOrEmpty(codigoCuf))
                                throw new Exception("No se genero el codigo CUF correctamente, Registre nuevamente el pedido");

                            _Sfe_FacturaIceCabeceraDto.cuf = codigoCuf;

                            // The compraventa header copies the ICE header, converting its code
                            // fields with Convert.ToInt32, Convert.ToInt64 and Convert.ToDecimal.
                            // A value that does not convert throws here, before the insert. A null
                            // or empty complemento is sent as an empty string.
                            var _facturaCompraVentaCabeceraDto = new FacturaCompraVentaCabeceraDto
                            {
                                cafc = _Sfe_FacturaIceCabeceraDto.cafc,
                                codigoCliente = _Sfe_FacturaIceCabeceraDto.codigoCliente,
                                codigoDocumentoSector = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoDocumentoSector),
                                codigoExcepcion = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoExcepcion),
                                codigoMetodoPago = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoMetodoPago),
                                codigoMoneda = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoMoneda),
                                codigoPuntoVenta = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoPuntoVenta),
                                codigoSucursal = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoSucursal),
                                codigoTipoDocumentoIdentidad = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoTipoDocumentoIdentidad),
                                complemento = string.IsNullOrEmpty(_Sfe_FacturaIceCabeceraDto.complemento) ? "" : _Sfe_FacturaIceCabeceraDto.complemento,
                                cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                cufd = _Sfe_FacturaIceCabeceraDto.cufd,
                                descuentoAdicional = _Sfe_FacturaIceCabeceraDto.descuentoAdicional,
                                direccion = _Sfe_FacturaIceCabeceraDto.direccion,
                                fechaEmision = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                leyenda = _Sfe_FacturaIceCabeceraDto.leyenda,
                                montoGiftCard = _Sfe_FacturaIceCabeceraDto.montoGiftCard,
                                montoTotal = _Sfe_FacturaIceCabeceraDto.montoTotal,
                                montoTotalMoneda = _Sfe_FacturaIceCabeceraDto.montoTotalMoneda,
                                montoTotalSujetoIva = _Sfe_FacturaIceCabeceraDto.montoTotalSujetoIva,
                                municipio = _Sfe_FacturaIceCabeceraDto.municipio,
                                nitEmisor = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                nombreRazonSocial = _Sfe_FacturaIceCabeceraDto.nombreRazonSocial,
                                numeroDocumento = _Sfe_FacturaIceCabeceraDto.numeroDocumento,
                                numeroFactura = Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.numeroFactura),
                                numeroTarjeta = _Sfe_FacturaIceCabeceraDto.numeroTarjeta,
                                razonSocialEmisor = _Sfe_FacturaIceCabeceraDto.razonSocialEmisor,
                                telefono = _Sfe_FacturaIceCabeceraDto.telefono,
                                tipoCambio = Convert.ToDecimal(_Sfe_FacturaIceCabeceraDto.tipoCambio),
                                usuario = _Sfe_FacturaIceCabeceraDto.usuario
                            };

                            // Each ICE detail becomes one compraventa detail in the same order.
                            // IMEI and serial number stay null, and the product SIN code and unit
                            // are converted to int.
                            var _facturaCompraVentaDetalleDtos = new List<FacturaCompraVentaDetalleDto>();
                            foreach (var _detalle in _Sfe_FacturaIceDetalleDtos)
                            {

                                var _detalleVenta = new FacturaCompraVentaDetalleDto
                                {
                                    actividadEconomica = _detalle.actividadEconomica,
                                    cantidad = _detalle.cantidad,
                                    codigoProducto = _detalle.codigoProducto,
                                    codigoProductoSin = Convert.ToInt32(_detalle.codigoProductoSin),
                                    descripcion = _detalle.descripcion,
                                    montoDescuento = _detalle.montoDescuento,
                                    numeroImei = null,
                                    numeroSerie = null,
                                    precioUnitario = _detalle.precioUnitario,
                                    subTotal = _detalle.subTotal,
                                    unidadMedida = Convert.ToInt32(_detalle.unidadMedida)
                                };
                                _facturaCompraVentaDetalleDtos.Add(_detalleVenta);
                            }


                            var _facturaDto = new FacturaDto
                            {
                                cabecera = _facturaCompraVentaCabeceraDto,
                                detalle = _facturaCompraVentaDetalleDtos
                            };

                            // Unlike the Otros branch, tipoFactura here comes straight from the
                            // configured WN_TIPOFACTURA, and no archive or hash is attached to the
                            // request.
                            facturaStandardRequestDto = new FacturaStandardRequestDto
                            {                                
                                codigoAmbiente = Principal.WN_CODAMBIENTE,
                                codigoDocumentoSector = Convert.ToInt32(Principal.WN_TIPDOCSECTOR),
                                codigoEmision = _TipoEmision,
                                codigoModalidad = Principal.WN_CODMODALIDAD,
                                codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                codigoSistema = Principal.SistemasImpuestosInternosDto.CodigoSistema,
                                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                cufd = Principal.CufdActivoDto.CodigoCufd,
                                cuis = Principal.CuisDto.CodigoCuis,
                                nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                tipoFacturaDocumento = (int)EnumTipoFacturaDocumentoSfe.VENTA,
                                tipoFactura = Principal.WN_TIPOFACTURA,
                                inicioTarjeta = txtNroTarjetaInicial.Text,
                                finTarjeta = txtNroTarjetaFinal.Text,
                                codigoControl = Principal.CufdActivoDto.CodigoControl,
                                empresa = Principal.WN_EMPRESASIN,
                                factura = _facturaDto,
                                codigoPuntoVentaSpecified = true,
                                archivo = null,
                                hashArchivo = null,
                                cuf = codigoCuf
                            };
                            // Date, number and exception code are set again on the request and its
                            // header after construction. The same rules as the Otros branch apply,
                            // but the date stays a millisecond string and the exception code an
                            // int.
                            facturaStandardRequestDto.fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                            facturaStandardRequestDto.factura.cabecera.fechaEmision = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                            facturaStandardRequestDto.factura.cabecera.numeroFactura = Convert.ToInt32(numero);
                            facturaStandardRequestDto.factura.cabecera.codigoExcepcion = _TipoEmision != (int)EnumTipoEmisionSfe.COMPUTARIZADA ? (int)EnumConstantesNumericasSfe.ValorEnumNoExiste : _CodigoExcepcion;

                            // The card number is set only with the new API and a card amount above
                            // zero for this company, using the first-digits, eight-zeros,
                            // last-digits rule. Otherwise the header keeps the numeroTarjeta
                            // copied from the ICE header.
                            if (Principal.WL_WEBAPI_NEW && _TarjetaEmpresa > 0)
                                facturaStandardRequestDto.factura.cabecera.numeroTarjeta = Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" + txtNroTarjetaFinal.Text.Trim());


                            //INICIO XMLLLLLLLLLLLLLLLLLLLLLLLLLLLLL
                            GeneraXMLRequestDto generaXMLRequestDto = new GeneraXMLRequestDto();
                            // The XML request reuses the compraventa invoice together with the
                            // CUFD, CUIS, control code and send date.
                            generaXMLRequestDto = new GeneraXMLRequestDto
                            {
                                codigoEmision = _TipoEmision,
                                codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                cufd = Principal.CufdActivoDto.CodigoCufd,
                                cuis = Principal.CuisDto.CodigoCuis,
                                fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                codigoControl = Principal.CufdActivoDto.CodigoControl,
                                factura = _facturaDto
                            };
                            // The roles are reversed from the Otros branch: here the new API
                            // builds the XML through GeneraXMLComputarizada and throws on an empty
                            // result, while the old API leaves resXML empty.
                            if (Principal.WL_WEBAPI_NEW)
                            {
                                //CREACION POR COMPUTARIZADA
                                var _response = _FacturacionServices.GeneraXMLComputarizada<GeneraXMLRequestDto, GeneraXMLResponseDto>(generaXMLRequestDto);
                                resXML = _response.xml;
                                if (string.IsNullOrEmpty(resXML))
                                    throw new Exception("No se genero el codigo XML correctamente, Registre nuevamente el pedido");
                            }
                            else
                            {
                                resXML = "";
                            }

                            //FIN XMLLLLLLLLLLLLLLLLLLLLLLLLLLLLL
                        }

                        try
                        {
                            // res and SinRespuestaSIAT are cleared before storing, so the test
                            // after EnviaFacSIAT sees null when no answer came for this company
                            // instead of an answer left from an earlier one.
                            res = null;
                            SinRespuestaSIAT = false;
                            var _estadisticoDto = EstadisticaPresasSfe(_DgwDatos, "", 0);
                            // The first FacturaEmitida record stores the CUF and XML with
                            // TipoEmision 1 and EnviadoSin true when online, or 2 and false when
                            // offline. Its FacturaCabeceraId is 0 here; the real id comes back in
                            // the insert result and is used by the updates after sending.
                            _FacturaEmitidaDto = new FacturaEmitidaDto { FacturaCabeceraId = 0, Cuf = _Sfe_FacturaIceCabeceraDto.cuf, xml = resXML, CodigoRecepcion = "", TipoEmision = (byte)(flagTipoEmision ? 1 : 2), EnviadoSin = flagTipoEmision ? true : false, CodigoExcepcion = _TipoEmision != (int)EnumTipoEmisionSfe.COMPUTARIZADA ? ((int)EnumConstantesNumericasSfe.ValorEnumNoExiste) : _CodigoExcepcion };
                            // Everything needed to store the invoice is bundled into one
                            // FacturacionIceDto for a single InsertIce call. The delivery numbers
                            // are 0, SinFactura is false, and the pack list is null when packs are
                            // disabled.
                            facturacionIceDto = new FacturacionIceDto
                            {
                                CodEmpleadoInstitucional = codigoClienteInsti,
                                EstadisticaPresasSaboresDtos = _EstadisticaPresasSaboresDtos,
                                FacturDetalleComboEspecialDtos = _FacturDetalleComboEspecialDtos,
                                FacturDetalleDtos = _FacturDetalleDtos,
                                FacturDetallePrecioDetalleDtos = _FacturDetallePrecioDetalleDtos,
                                FacturDetallePrecioPackDtos = Principal.WL_PROD_PACK ? _FacturDetalleProdPackDtos : null,
                                FacturDto = _FacturDto,
                                MaterialUsoProduccionDtos = _MaterialUsoProduccionDtos,
                                NroComandaDelivery = 0,
                                NroPedidoDelivery = 0,
                                Sfe_FacturaIceCabeceraDto = _Sfe_FacturaIceCabeceraDto,
                                Sfe_FacturaIceDetalleDtos = _Sfe_FacturaIceDetalleDtos,
                                FacturaEmitidaDto = _FacturaEmitidaDto,
                                VentaPagoQR = _VentaPagoQR,
                                VentaPagoDelivery = _VentaPagoDelivery,
                                SinFactura = false,
                                Vale = _Vale,
                                CufRequestDto = _CufRequestDto,
                            };
                            try
                            {
                                // InsertIce is the only point where the invoice is stored on the
                                // SFE path. A failure here leaves nothing to annul and no number
                                // to print.
                                _resultAgregar = _GestorFacturas.InsertIce(facturacionIceDto);
                            }
                            catch (Exception exc)
                            {
                                _FacturacionCerrada = false;
                                FacturaResponseDto _mensajesListRespons = new FacturaResponseDto();
                                _mensajesListRespons.correcto = false;
                                _mensajesListRespons.notificacion = "ERROR  No se registro la venta";
                                var _Cufcod = exc.Message;
                                // The log's Cuf field keeps the error message only when it is at
                                // most 91 characters; a longer one is cut to its first 90. For
                                // example, 95 characters keep 90, while 91 are kept whole. The
                                // exception thrown after the warning is caught by the enclosing
                                // catch, which logs and warns once more and throws again out of
                                // CxCPersonal.
                                _Cufcod = _Cufcod.Length > 91 ? _Cufcod.Substring(0, 90) : _Cufcod;
                                FacSeguimientoLogDto facSeguimientoLog = new FacSeguimientoLogDto { SucursalId = Convert.ToInt32(_CodSuc), NumeroFactura = Convert.ToInt32(numero), Proceso = (int)EnumSfeEstadoProcesoLogSfe.DATOS_FACTURA_FALLIDOS, Cuf = _Cufcod, mensaje = _mensajesListRespons };
                                var insertLogRespsuesta = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLog);
                                MessageBox.Show("No se registro la factura, por favor revise.  \n" + exc.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                throw new Exception("No se registro la factura, por favor revise. Registre nuevamente ");
                            }
                            if (_resultAgregar != null)
                            {

                                // Success 0 means the invoice was stored. Data is a JSON list of
                                // GrabacionFacturaDto, and only its first entry is kept for the
                                // header id, branch, number, comanda, dates and names used later.
                                // Any other Success value, or a null result, leaves the invoice
                                // open so it is neither sent nor printed.
                                if (_resultAgregar.Success == 0)
                                {
                                    var grabacion = CommonClass.Json.SerializarJson.DesSerializar<List<GrabacionFacturaDto>>(_resultAgregar.Data);
                                    grabacionFacturaDto = grabacion.FirstOrDefault();
                                    _FacturacionCerrada = true;
                                    // An offline invoice is still stored; the cashier only gets a
                                    // warning.
                                    if (!flagTipoEmision)
                                    {
                                        MessageBox.Show("Se registro la factura como tipo de emision OFFLINE, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                }
                                else
                                {
                                    _FacturacionCerrada = false;
                                    MessageBox.Show("No se registro la factura, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            else
                            {
                                _FacturacionCerrada = false;
                                MessageBox.Show("No se registro la factura, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }

                        }
                        catch (Exception exc)
                        {
                            _FacturacionCerrada = false;
                            FacturaResponseDto _mensajesListRespons = new FacturaResponseDto();
                            _mensajesListRespons.correcto = false;
                            _mensajesListRespons.notificacion = "ERROR  No se registro la venta";
                            var _Cufcod = exc.Message;
                            _Cufcod = _Cufcod.Length > 91 ? _Cufcod.Substring(0, 90) : _Cufcod;
                            FacSeguimientoLogDto facSeguimientoLog = new FacSeguimientoLogDto { SucursalId = Convert.ToInt32(_CodSuc), NumeroFactura = Convert.ToInt32(numero), Proceso = (int)EnumSfeEstadoProcesoLogSfe.DATOS_FACTURA_FALLIDOS, Cuf = _Cufcod, mensaje = _mensajesListRespons };
                            var insertLogRespsuesta = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLog);
                            MessageBox.Show("No se registro la factura, por favor revise.  \n" + exc.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            throw new Exception("No se registro la factura, por favor revise. Registre nuevamente ");
                        }
                        // _DtResult is still the empty table created above on this path, so this
                        // test passes only when _resultAgregar.Success is 0.
                        if (_FacturacionCerrada && (_DtResult.Rows.Count > 0 || _resultAgregar.Success == 0))
                        {
                            //proceso de envio de factura
                            using (var form2 = new WaitWindow(EnviaFacSIAT))
                            {
                                // The send window is limited by the configured thread timeout. If
                                // nothing came back and the emission type is computarizada, res is
                                // replaced by a correct but unvalidated response and
                                // SinRespuestaSIAT is set, so the sale continues and prints. An
                                // offline emission with no response is kept as an offline invoice,
                                // with no additional data.
                                form2.MaxSegundos = Principal.WN_TIMEOUTHILO;
                                form2.tituloWaitWindows = "Enviando Factura a SIAT";
                                form2.ShowDialog(this);
                                if (res == null && _TipoEmision == (int)(EnumTipoEmisionSfe.COMPUTARIZADA))
                                {
                                    SinRespuestaSIAT = true;
                                    res = new FacturaResponseDto
                                    {
                                        correcto = true,
                                        codigoResultado = (long)EnumSfeServicioCodigoRespuestaSfe.SIN_VALIDAR
                                    };
                                }
                                else if (res == null)
                                {
                                    res = new FacturaResponseDto
                                    {
                                        correcto = true
                                    };
                                }
                            }
                            // A correct answer, including one filled in after a timeout, completes
                            // the record. Without datoAdicional, the locally built XML is kept
                            // with an empty reception code and EnviadoSin false. With it, the JSON
                            // is read as DatoAdicionalCorrectoDto, its XML and reception code are
                            // used (an empty string when missing), and EnviadoSin follows the
                            // online flag.
                            if (res.correcto)
                            {
                                //Si se registro la factura
                                if (_resultAgregar != null)
                                {
                                    if (res.datoAdicional == null)
                                    {
                                        _FacturaEmitidaDto = new FacturaEmitidaDto
                                        {
                                            FacturaCabeceraId = grabacionFacturaDto.FacturaCabeceraId,
                                            CodigoRecepcion = "",
                                            xml = resXML,
                                            SucursalId = grabacionFacturaDto.SucursalId,
                                            EnviadoSin = false
                                        };
                                    }
                                    else
                                    {
                                        var json = res.datoAdicional.ToString();
                                        var objRes = CommonClass.Json.SerializarJson.DesSerializar<DatoAdicionalCorrectoDto>(json);
                                        _FacturaEmitidaDto = new FacturaEmitidaDto
                                        {
                                            FacturaCabeceraId = grabacionFacturaDto.FacturaCabeceraId,
                                            CodigoRecepcion = string.IsNullOrEmpty(objRes.codigoRecepcion) ? "" : objRes.codigoRecepcion,
                                            xml = objRes.xml,
                                            SucursalId = grabacionFacturaDto.SucursalId,
                                            EnviadoSin = flagTipoEmision ? true : false
                                        };
                                    }
                                }

                                // UpdateFacEmitida replaces _resultAgregar, so every Success check
                                // after this point tests the update's result, not the insert's.
                                _resultAgregar = _GestorFacturas.UpdateFacEmitida(_FacturaEmitidaDto);

                                // With a thermal printer and SFE, ImpresionFacturaSfe is first
                                // called with its last argument true. Its result goes to
                                // generaCopiaDigitalSfe, which writes the backup copy under
                                // WC_DIR_COPIA. The call with false comes later, in the printing
                                // block.
                                if (_ImpTermica)
                                {
                                    if (Principal.ActivaSFE)
                                    {
                                        var dtdatosSucursal = _FacturarControlador.ObtieneSucII(_CodSuc);
                                        FacturaImpresionDto result = new FacturaImpresionDto();

                                        var datosComplemnetoimpresion = new DatosComplementoImpresionDto
                                        {
                                            Anulado = false,
                                            Comanda = grabacionFacturaDto.Comanda,
                                            Copia = false,
                                            Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                            ImprimeHora = true,
                                            NombreEmpresa = _NombreempresaDosi,
                                            PuntoVenta = _PuntoV,
                                            ReimprimirFactura = false,
                                            UrlParaQr = Principal.WN_CODAMBIENTE == (int)EnumTipoAmbienteSfe.PRODUCCION ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                            DescuentoAdicional = _DescuentoAdicional,
                                            ComplementoCI = txtComplementoCi.Text.Trim()
                                        };
                                        result = CommonClass.Funciones.ImpresionFacturaSfe(
                    _FacturaConIceDto,
                    Principal.DatosEmpresaDto,
                    Principal.DatosSucursalDto,
                    datosComplemnetoimpresion,
                    Principal.HomologacionUnidadDescripcionDtos,
                    Principal._ObtenerUnidadesConProductoDtos,
                    _FuenteFactura,
                    _TipoEmision,
                    true);
                                        //Generar archivo de respaldo
                                        var _p_fecha = grabacionFacturaDto.Fecha.ToString("yyyyMMdd");
                                        string _p_numero = grabacionFacturaDto.NumeroFactura.ToString();
                                        string _p_numeroAutoriz = grabacionFacturaDto.NroAutorizacion;
                                        string _p_clinombre = grabacionFacturaDto.NombreRazonSocial.ToString();
                                        string _p_nomSuc = dtdatosSucursal.Rows[0][1].ToString();
                                        string _p_fechaFactura = grabacionFacturaDto.Fecha.ToString();
                                        // The font is built from the embedded RecursoNew.lucon
                                        // bytes with CP1252 encoding and embedding on, so the copy
                                        // uses those bytes rather than an installed font.
                                        iTextSharp.text.pdf.BaseFont cargarFuenteBase = iTextSharp.text.pdf.BaseFont.CreateFont("lucon.ttf", iTextSharp.text.pdf.BaseFont.CP1252, true, true, RecursoNew.lucon, null);
                                        CommonClass.Funciones.generaCopiaDigitalSfe(grabacionFacturaDto.Fecha, grabacionFacturaDto.NumeroFactura, _Sfe_FacturaIceCabeceraDto.cuf, result,
                                                                              Principal.WC_DIR_COPIA, _Dosificacion, cargarFuenteBase);
                                    }
                                }

                                // If UpdateFacEmitida did not return Success 0, nothing is printed
                                // or emailed, and the final check further down fails too, ending
                                // this company with the control-code message.
                                if (_FacturacionCerrada && (_DtResult.Rows.Count > 0 || _resultAgregar.Success == 0))
                                {
                                    DataTable dtDatosSucursal = null;
                                    //Valores que sirven para la Impresion
                                    if (Principal.ActivaSFE)
                                    {
                                        // On SFE the on-screen number, comanda and time come from
                                        // the stored result, and the promotional message is
                                        // switched off.
                                        _FacturaPantalla = grabacionFacturaDto.NumeroFactura;
                                        NumComanda = grabacionFacturaDto.Comanda;
                                        _HoraFactura = grabacionFacturaDto.FechaEmision;
                                        ImprimeMensajePromo = false;
                                    }
                                    dtDatosSucursal = _FacturarControlador.ObtieneSucII(_CodSuc);

                                    DataTable _dtDosificacion = _FacturarControlador.ObtieneDosificacion(_CodSuc, _Dosificacion);
                                    DataTable _dtCajero = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);

                                    DataTable _dtDetalle;
                                    // For the listed _WCoi values the print detail comes from
                                    // CrearDetalleUnidad, otherwise from CrearDetalle. In both
                                    // cases the flag is true once the server date has reached
                                    // _FechaImplementacionSFV.
                                    if (_WCoi == "221" || _WCoi == "232" || _WCoi == "249" || _WCoi == "250" || _WCoi == "251" || _WCoi == "252" || _WCoi == "253" || _WCoi == "254" || _WCoi == "255" || _WCoi == "256")
                                    {
                                        if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor())
                                            _dtDetalle = CrearDetalleUnidad(_DgwDatos, true);
                                        else
                                            _dtDetalle = CrearDetalleUnidad(_DgwDatos, false);
                                    }
                                    else
                                    {
                                        if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor())
                                            _dtDetalle = CrearDetalle(_DgwDatos, true);
                                        else
                                            _dtDetalle = CrearDetalle(_DgwDatos, false);
                                    }
                                    DataTable dt_facturaPromocion = new DataTable();

                                    //***  IMPRESIÓN TOTAL DE LAS FACTURAS ****/////
                                    FacturaImpresionDto result = new FacturaImpresionDto();
                                    // Printing and email happen only with a thermal printer;
                                    // without one, the SFE invoice is stored and sent but not
                                    // printed here.
                                    if (_ImpTermica)
                                    {
                                        if (contadorEmpresas == 1)
                                        {
                                            // With vouchers of 20, an entered total of 100 and a
                                            // net of 95, cambio is 25 when the voucher-receipt
                                            // option is on (soloVale 0) and 5 when it is off
                                            // (soloVale 20). _CambiotarDes takes Cambio_Descuento
                                            // only when cash or card was used.
                                            double cambio = _ImprimirBoucherParaVale ? sumaVales + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text)) : (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text));
                                            double soloVale = _ImprimirBoucherParaVale ? 0 : sumaVales;
                                            double _CambiotarDes = ((sumaEfectivos > 0 || sumaTarjetas > 0) ? TipoDouble(Cambio_Descuento.Text) : 0);
                                            if (Principal.ActivaSFE)
                                            {
                                                var datosComplemnetoimpresion = new DatosComplementoImpresionDto
                                                {
                                                    Anulado = false,
                                                    Comanda = grabacionFacturaDto.Comanda,
                                                    Copia = false,
                                                    Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                    ImprimeHora = true,
                                                    NombreEmpresa = _NombreempresaDosi,

                                                    PuntoVenta = _PuntoV,
                                                    ReimprimirFactura = false,
                                                    UrlParaQr = Principal.WN_CODAMBIENTE == (int)EnumTipoAmbienteSfe.PRODUCCION ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                    DescuentoAdicional = _DescuentoAdicional,
                                                    ComplementoCI = txtComplementoCi.Text.Trim()
                                                };
                                                // The printing call passes false as its last
                                                // argument. Afterwards the invoice is marked as
                                                // printed through UpdateFacEmitidaImpresion, which
                                                // again replaces _resultAgregar.
                                                result = CommonClass.Funciones.ImpresionFacturaSfe(
                                   _FacturaConIceDto,
                                   Principal.DatosEmpresaDto,
                                   Principal.DatosSucursalDto,
                                   datosComplemnetoimpresion,
                                   Principal.HomologacionUnidadDescripcionDtos,
                                   Principal._ObtenerUnidadesConProductoDtos,
                                   _FuenteFactura,
                                   _TipoEmision,
                                   false);
                                                //modificamos que se realizo la impresion
                                                _FacturaEmitidaDto = new FacturaEmitidaDto
                                                {
                                                    FacturaCabeceraId = grabacionFacturaDto.FacturaCabeceraId,
                                                    SucursalId = grabacionFacturaDto.SucursalId,
                                                    Impresion = true
                                                };
                                                // Recording the print replaces _resultAgregar, and
                                                // the final gate below reads this result.
                                                _resultAgregar = _GestorFacturas.UpdateFacEmitidaImpresion(_FacturaEmitidaDto);
                                                //Generar archivo de respaldo
                                                var _Pfecha = grabacionFacturaDto.Fecha.ToString("yyyyMMdd");
                                                string _Pnumero = grabacionFacturaDto.NumeroFactura.ToString();
                                                string _PnumeroAutoriz = grabacionFacturaDto.NroAutorizacion;
                                                string _Pclinombre = grabacionFacturaDto.NombreRazonSocial.ToString();
                                                string _PnomSuc = dtDatosSucursal.Rows[0][1].ToString();
                                                string _PfechaFactura = grabacionFacturaDto.Fecha.ToString();
                                                if (!string.IsNullOrEmpty(txtEmail.Text))
                                                {
                                                    var _PrutaFileXML = Principal.WC_DIR_COPIA + "\\" + _Pfecha + "\\" + _PnumeroAutoriz + "_" + _Pnumero + ".xml";
                                                    // write a line of text to the file
                                                    System.IO.StreamWriter xmlaux = System.IO.File.CreateText(_PrutaFileXML);
                                                    xmlaux.Write(resXML);
                                                    xmlaux.Close();
                                                    var _PrutaFile = Principal.WC_DIR_COPIA + "\\" + _Pfecha + "\\" + _PnumeroAutoriz + "_" + _Pnumero + ".pdf";
                                                    CommonClass.Funciones.EnviaMailSfe(
                                                             "\n          " + _Pclinombre + " \n\nLa empresa " + _NombreempresaDosi + " ha generado su factura. \n     Razón Social: " + _Pclinombre + "\n     Nro.: " + _Pnumero + " \n     Fecha Emisión:  " + _PfechaFactura,
                                                             _NombreempresaDosi + "\n" + _PnomSuc + "\n\n",
                                                                  BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor(),
                                                                  Principal.WC_MAIL_DE, txtEmail.Text.Trim(), "Factura Electronica Emitida", Principal.WC_PASS_MAIL,
                                                                  Principal.WC_HOST_SMPT, Principal.WC_MAIL_PUERTO, _PrutaFile, _PrutaFileXML);
                                                }

                                            }
                                        }
                                        else
                                        {
                                            // With several companies the amounts come from this
                                            // company's accumulators. soloVale adds the company
                                            // vouchers to its discount when the voucher-receipt
                                            // option is on, and _CambiotarDes uses CambioEmpresa
                                            // only when the company collected cash or card.
                                            double soloVale = _ImprimirBoucherParaVale ? _ValesEmpresas + _DescuentoEmpresa : _DescuentoEmpresa;
                                            double _ValesTot = _ImprimirBoucherParaVale ? 0 : _ValesEmpresas;
                                            double _CambiotarDes = ((_CobradoEmpresas > 0 || _TarjetaEmpresa > 0) ? CambioEmpresa : 0);
                                            //SI YA SE REGISTRO PROCEDO AHCER LA IMPRESION
                                            if (Principal.ActivaSFE)
                                            {
                                                var datosComplemnetoimpresion = new DatosComplementoImpresionDto
                                                {
                                                    Anulado = false,
                                                    Comanda = grabacionFacturaDto.Comanda,
                                                    Copia = false,
                                                    Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                    ImprimeHora = true,
                                                    NombreEmpresa = _NombreempresaDosi,

                                                    PuntoVenta = _PuntoV,
                                                    ReimprimirFactura = false,
                                                    UrlParaQr = Principal.WN_CODAMBIENTE == (int)EnumTipoAmbienteSfe.PRODUCCION ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                    DescuentoAdicional = _DescuentoAdicional,
                                                    ComplementoCI = txtComplementoCi.Text.Trim()
                                                };
                                                // The printing, the printed flag and the email
                                                // follow the same steps as the single-company
                                                // branch, using this company's name and stored
                                                // result.
                                                result = CommonClass.Funciones.ImpresionFacturaSfe(
                                     _FacturaConIceDto,
                                     Principal.DatosEmpresaDto,
                                     Principal.DatosSucursalDto,
                                     datosComplemnetoimpresion,
                                     Principal.HomologacionUnidadDescripcionDtos,
                                     Principal._ObtenerUnidadesConProductoDtos,
                                     _FuenteFactura,
                                     _TipoEmision,
                                     false);
                                                //modificamos que se realizo la impresion
                                                _FacturaEmitidaDto = new FacturaEmitidaDto
                                                {
                                                    FacturaCabeceraId = grabacionFacturaDto.FacturaCabeceraId,
                                                    SucursalId = grabacionFacturaDto.SucursalId,
                                                    Impresion = true
                                                };
                                                _resultAgregar = _GestorFacturas.UpdateFacEmitidaImpresion(_FacturaEmitidaDto);
                                                //Generar archivo de respaldo
                                                var _Pfecha = grabacionFacturaDto.Fecha.ToString("yyyyMMdd");
                                                string _Pnumero = grabacionFacturaDto.NumeroFactura.ToString();
                                                string _PnumeroAutoriz = grabacionFacturaDto.NroAutorizacion;
                                                string _Pclinombre = grabacionFacturaDto.NombreRazonSocial.ToString();
                                                string _PnomSuc = dtDatosSucursal.Rows[0][1].ToString();
                                                string _PfechaFactura = grabacionFacturaDto.Fecha.ToString();
                                                if (!string.IsNullOrEmpty(txtEmail.Text))
                                                {
                                                    var _PrutaFileXML = Principal.WC_DIR_COPIA + "\\" + _Pfecha + "\\" + _PnumeroAutoriz + "_" + _Pnumero + ".xml";
                                                    // write a line of text to the file
                                                    System.IO.StreamWriter xmlaux = System.IO.File.CreateText(_PrutaFileXML);
                                                    xmlaux.Write(resXML);
                                                    xmlaux.Close();
                                                    var _PrutaFile = Principal.WC_DIR_COPIA + "\\" + _Pfecha + "\\" + _PnumeroAutoriz + "_" + _Pnumero + ".pdf";
                                                    CommonClass.Funciones.EnviaMailSfe(
                                                             "\n          " + _Pclinombre + " \n\nLa empresa " + _NombreempresaDosi + " ha generado su factura. \n     Razón Social: " + _Pclinombre + "\n     Nro.: " + _Pnumero + " \n     Fecha Emisión:  " + _PfechaFactura,
                                                             _NombreempresaDosi + "\n" + _PnomSuc + "\n\n",
                                                                  BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor(),
                                                                  Principal.WC_MAIL_DE, txtEmail.Text.Trim(), "Factura Electronica Emitida", Principal.WC_PASS_MAIL,
                                                                  Principal.WC_HOST_SMPT, Principal.WC_MAIL_PUERTO, _PrutaFile, _PrutaFileXML);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {

                                // A rejected invoice is annulled at once, with the reason that
                                // SIAT did not receive it and the header id returned by the
                                // insert, and it is not printed.
                                _FacturacionCerrada = false;
                                var delete = _GestorAnulaFactura.Insert(new AnulaFacturaDto
                                {
                                    SucursalId = grabacionFacturaDto.SucursalId,
                                    FacturaCabeceraId = grabacionFacturaDto.FacturaCabeceraId,
                                    FechaAnulacion = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor(),
                                    cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                    Motivo = "SIAT no recepciono la factura",
                                    CodUsuario = Principal.idUsuarioPrincipal
                                });

                                if (res.datoAdicional != null)
                                {
                                    var json = res.datoAdicional.ToString();

                                    // The detail is parsed as a message list only when '[' appears
                                    // after the first character, so IndexOf returns more than 0.
                                    // Each description is then shown in its own warning; otherwise
                                    // one generic warning is shown.
                                    int indiceJson = json.IndexOf("[");
                                    if (indiceJson > 0)
                                    {
                                        var objRes = CommonClass.Json.SerializarJson.DesSerializar<DatosAdicionalError2Dto>(json);
                                        string mensajeErrorSIAT = "";
                                        foreach (var _dato in objRes.mensajesList)
                                        {
                                            mensajeErrorSIAT += _dato.descripcion;
                                            MessageBox.Show(_dato.descripcion + ".\nLa factura no se imprimira porque no es valida" + "\n\nDesactive el Actual CUFD y \nSolicite un nuevo codigo CUFD", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("La factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    // The whole response is logged under SIAT_SIN_RESPUESTA with
                                    // the invoice number. Convert.ToInt32 expects numero to hold
                                    // digits.
                                    FacSeguimientoLogDto facSeguimientoLog = new FacSeguimientoLogDto { SucursalId = Convert.ToInt32(_CodSuc), NumeroFactura = Convert.ToInt32(numero), Proceso = (int)EnumSfeEstadoProcesoLogSfe.SIAT_SIN_RESPUESTA, Cuf = "res: la factura no se imprimio  error:correcto false", mensaje = res };
                                    var insertLogRespsuesta = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLog);
                                }
                                else
                                {
                                    _FacturacionCerrada = false;
                                    // When there is no datoAdicional, the failure is logged as
                                    // LOG_SIN_MENSAJE_SIAT and the cashier is told that no error
                                    // detail was given.
                                    FacSeguimientoLogDto facSeguimientoLog = new FacSeguimientoLogDto { SucursalId = Convert.ToInt32(_CodSuc), NumeroFactura = Convert.ToInt32(numero), Proceso = (int)EnumSfeEstadoProcesoLogSfe.LOG_SIN_MENSAJE_SIAT, Cuf = "res: SIAT no damensaje de error", mensaje = res };
                                    var insertLogRespsuesta = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLog);
                                    MessageBox.Show("Impuestos Internos no proporciono datos sobre el error. Codigo de Error -1." + "\nLa factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Legacy path: the invoice set is stored in one InsertaFactur call. A
                        // single company passes the net total and statistics from the main grid;
                        // several companies pass _CobradoEmpresas and the company grid. dtMesa is
                        // sent only when a table number is set.
                        if (contadorEmpresas == 1)
                        {
                            if (nroMesa == 0)
                                _DtResult = _FacturarControlador.InsertaFactur(_dtFactur, _dtFacturDetalle, _Dosificacion, _CodSuc, TipoDouble(Total_Neto.Text), numero_1.Text, _Vale, _dtMaterialUsoProduccion, EstadisticaPresas(Grilla, "", 0), 0, 0, _dtFacturItemEspecial, _dtFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, codigoClienteInsti, null);
                            else
                                _DtResult = _FacturarControlador.InsertaFactur(_dtFactur, _dtFacturDetalle, _Dosificacion, _CodSuc, TipoDouble(Total_Neto.Text), numero_1.Text, _Vale, _dtMaterialUsoProduccion, EstadisticaPresas(Grilla, "", 0), 0, 0, _dtFacturItemEspecial, _dtFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, codigoClienteInsti, dtMesa);
                        }
                        else
                        {
                            if (nroMesa == 0)
                                _DtResult = _FacturarControlador.InsertaFactur(_dtFactur, _dtFacturDetalle, _Dosificacion, _CodSuc, _CobradoEmpresas, numero_1.Text, _Vale, _dtMaterialUsoProduccion, EstadisticaPresas(_DgwDatos, "", 0), 0, 0, _dtFacturItemEspecial, _dtFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, codigoClienteInsti, null);
                            else
                                _DtResult = _FacturarControlador.InsertaFactur(_dtFactur, _dtFacturDetalle, _Dosificacion, _CodSuc, _CobradoEmpresas, numero_1.Text, _Vale, _dtMaterialUsoProduccion, EstadisticaPresas(_DgwDatos, "", 0), 0, 0, _dtFacturItemEspecial, _dtFacturDetallePrecioDetalle, _VentaPagoQR, _VentaPagoDelivery, codigoClienteInsti, dtMesa);
                        }
                    }

                    // The final gate reads the latest SFE result when SFE is on, and the returned
                    // rows otherwise. A failure marks the sale not concluded for this company, but
                    // a later company that reaches the voucher step can still set VentaConcluida
                    // to true.
                    if (_FacturacionCerrada && (Principal.ActivaSFE ? _resultAgregar.Success == 0 : _DtResult.Rows.Count > 0))
                    {
                        // Without SFE, the screen values are read by position from the first row
                        // of _DtResult: column 2 is the number, 1 the comanda, 8 the time and 9
                        // the promo flag. int.Parse and the converters throw if those columns hold
                        // other text.
                        if (!Principal.ActivaSFE)
                        {
                            //SI YA SE REGISTRO PROCEDO AHCER LA IMPRESION
                            _FacturaPantalla = int.Parse(_DtResult.Rows[0][2].ToString());
                            NumComanda = int.Parse(_DtResult.Rows[0][1].ToString());
                            _HoraFactura = Convert.ToDateTime(_DtResult.Rows[0][8].ToString());
                            ImprimeMensajePromo = Convert.ToBoolean(_DtResult.Rows[0][9].ToString());
                        }

                        // Branch, dosification and cashier data are loaded for the legacy print.
                        // The detail uses the company grid with the same implementation-date flag
                        // as above.
                        DataTable dtDatosSucursal = _FacturarControlador.ObtieneSucII(_CodSuc);
                        DataTable _dtDosificacion = _FacturarControlador.ObtieneDosificacion(_CodSuc, _Dosificacion);
                        DataTable dtCajero = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                        DataTable dtDetalle;
                        if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor())
                            dtDetalle = CrearDetalle(_DgwDatos, true);
                        else
                            dtDetalle = CrearDetalle(_DgwDatos, false);

                        DataTable dt_FacturaPromocion = new DataTable();

                        var direcEmpresa = Principal.WC_DIR_EMPRESA;
                        var telEmpresa = Principal.WC_TEL_EMPRESA;
                        int fusionarfactura = Principal.WN_FACFUEN;
                        var _WL_GLOSA_MULT = Principal.WL_GLOSA_MULT;
                        var notaVentaGuardado = Principal.WL_NOTAVENTA;
                        // This setting is stored as the text "True". When it is set, or SFE is on,
                        // no invoice is printed in the legacy flow.
                        if (notaVentaGuardado == "True" || Principal.ActivaSFE)
                        {

                        }
                        else
                        {
                            // In the legacy print, _CambiotarDes is Cambio_Descuento only when
                            // cash or card was used, otherwise 0. The single-company call adds the
                            // vouchers to the difference between the entered and net totals.
                            if (_ImpTermica)
                            {
                                //SI YA SE REGISTRO PROCEDO AHCER LA IMPRESION
                                double _CambiotarDes = ((sumaEfectivos > 0 || sumaTarjetas > 0) ? TipoDouble(Cambio_Descuento.Text) : 0);
                                if (contadorEmpresas == 1)
                                {
                                    if (!Principal.ActivaSFE)
                                    {
                                        dt_FacturaPromocion = CommonClass.Funciones.ImprimirFactura(dtDatosSucursal.Rows[0][0].ToString(), dtDatosSucursal.Rows[0][1].ToString(),
                                      dtDatosSucursal.Rows[0][2].ToString(), _dtDosificacion.Rows[0][0].ToString(), _NitEmpresa, int.Parse(_DtResult.Rows[0][2].ToString()),
                                      _Dosificacion, DateTime.Parse(_DtResult.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor,
                                      _DtResult.Rows[0][0].ToString(), DateTime.Parse(_dtDosificacion.Rows[0][1].ToString()), dtCajero.Rows[0][0].ToString(),
                                      int.Parse(_DtResult.Rows[0][1].ToString()), dtDetalle, sumaEfectivos, sumaVales + TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text),
                                      sumaTarjetas, _CambiotarDes, sumaCxc, _PuntoV, NombreDescuento, _NombreempresaDosi, tituloFactura, _ActvidadEconomica, direcEmpresa, telEmpresa,
                                      _dtDosificacion.Rows[0][3].ToString(),//FECHA LIMITE DE EMISION
                                      int.Parse(_NumHabilitacionCajero), fusionarfactura, _WL_GLOSA_MULT, false, _UsarICE, _IceMontoEmpresa, _HoraFactura,
                                      _ImprimeHoraFactura, 0, false
                                      );

                                        if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor())
                                            generaCopiaDigital(_DtResult, _Dosificacion, dt_FacturaPromocion);
                                    }
                                }
                                else
                                {
                                    // With several companies, a company with a receivable or card
                                    // amount prints 0 in the cash position, while one without them
                                    // prints _AnotadoEmpresa there. Both print company vouchers
                                    // plus the company discount.
                                    if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0)
                                        dt_FacturaPromocion = CommonClass.Funciones.ImprimirFactura(dtDatosSucursal.Rows[0][0].ToString(), dtDatosSucursal.Rows[0][1].ToString(),
                                     dtDatosSucursal.Rows[0][2].ToString(), _dtDosificacion.Rows[0][0].ToString(), _NitEmpresa, int.Parse(_DtResult.Rows[0][2].ToString()),
                                     _Dosificacion, DateTime.Parse(_DtResult.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor,
                                     _DtResult.Rows[0][0].ToString(), DateTime.Parse(_dtDosificacion.Rows[0][1].ToString()), dtCajero.Rows[0][0].ToString(),
                                     int.Parse(_DtResult.Rows[0][1].ToString()), dtDetalle, 0, _ValesEmpresas + _DescuentoEmpresa,
                                    _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, _NombreempresaDosi, tituloFactura, _ActvidadEconomica, direcEmpresa, telEmpresa,
                                    _dtDosificacion.Rows[0][3].ToString(),//FECHA LIMITE DE EMISION
                                    int.Parse(_NumHabilitacionCajero), fusionarfactura, _WL_GLOSA_MULT, false, _UsarICE, _IceMontoEmpresa, _HoraFactura,
                                    _ImprimeHoraFactura, 0, false
                                    );
                                    else
                                        dt_FacturaPromocion = CommonClass.Funciones.ImprimirFactura(dtDatosSucursal.Rows[0][0].ToString(), dtDatosSucursal.Rows[0][1].ToString(),
                                     dtDatosSucursal.Rows[0][2].ToString(), _dtDosificacion.Rows[0][0].ToString(), _NitEmpresa, int.Parse(_DtResult.Rows[0][2].ToString()),
                                     _Dosificacion, DateTime.Parse(_DtResult.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor,
                                     _DtResult.Rows[0][0].ToString(), DateTime.Parse(_dtDosificacion.Rows[0][1].ToString()), dtCajero.Rows[0][0].ToString(),
                                     int.Parse(_DtResult.Rows[0][1].ToString()), dtDetalle, _AnotadoEmpresa, _ValesEmpresas + _DescuentoEmpresa,
                                    _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, _NombreempresaDosi, tituloFactura, _ActvidadEconomica, direcEmpresa, telEmpresa,
                                    _dtDosificacion.Rows[0][3].ToString(),//FECHA LIMITE DE EMISION
                                    int.Parse(_NumHabilitacionCajero), fusionarfactura, _WL_GLOSA_MULT, false, _UsarICE, _IceMontoEmpresa, _HoraFactura,
                                    _ImprimeHoraFactura, 0, false
                                    );

                                    // The digital copy is written after printing because it needs
                                    // the print result, and only once the server date has reached
                                    // the implementation date.
                                    if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor())
                                        generaCopiaDigital(_DtResult, _Dosificacion, dt_FacturaPromocion);

                                }
                            }
                            else
                            {

                                //SI YA SE REGISTRO PROCEDO AHCER LA IMPRESION
                                if (contadorEmpresas == 1)
                                {
                                    // Without a thermal printer, the ImprimirFactura36 variant
                                    // receives the same data. Its single-company call passes
                                    // Cambio_Descuento directly, without checking whether cash or
                                    // card was used.
                                    dt_FacturaPromocion = CommonClass.Funciones.ImprimirFactura36(dtDatosSucursal.Rows[0][0].ToString(), dtDatosSucursal.Rows[0][1].ToString(),
                     dtDatosSucursal.Rows[0][2].ToString(), _dtDosificacion.Rows[0][0].ToString(), _NitEmpresa,
                                        int.Parse(_DtResult.Rows[0][2].ToString()),
                                      _Dosificacion, DateTime.Parse(_DtResult.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor,
                                      _DtResult.Rows[0][0].ToString(), DateTime.Parse(_dtDosificacion.Rows[0][1].ToString()), dtCajero.Rows[0][0].ToString(),
                                      int.Parse(_DtResult.Rows[0][1].ToString()), dtDetalle, sumaEfectivos, sumaVales + (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text)), sumaTarjetas, TipoDouble(Cambio_Descuento.Text), sumaCxc, _PuntoV, NombreDescuento, _NombreempresaDosi, tituloFactura, _ActvidadEconomica, direcEmpresa, telEmpresa,
                                        _dtDosificacion.Rows[0][3].ToString(),//FECHA LIMITE DE EMISION
                                        int.Parse(_NumHabilitacionCajero), fusionarfactura, _WL_GLOSA_MULT, false, _UsarICE, _IceMontoEmpresa,
                                        _HoraFactura, _ImprimeHoraFactura, 0, false
                                        );

                                    if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor())
                                        generaCopiaDigital(_DtResult, _Dosificacion, dt_FacturaPromocion);
                                }
                                else
                                {
                                    // Here the same cash-position rule applies as in the thermal
                                    // multi-company print.
                                    if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0)
                                        dt_FacturaPromocion = CommonClass.Funciones.ImprimirFactura36(dtDatosSucursal.Rows[0][0].ToString(), dtDatosSucursal.Rows[0][1].ToString(),
                                  dtDatosSucursal.Rows[0][2].ToString(), _dtDosificacion.Rows[0][0].ToString(), _NitEmpresa, int.Parse(_DtResult.Rows[0][2].ToString()), _Dosificacion,
                                  DateTime.Parse(_DtResult.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor,
                                  _DtResult.Rows[0][0].ToString(), DateTime.Parse(_dtDosificacion.Rows[0][1].ToString()), dtCajero.Rows[0][0].ToString(),
                                  int.Parse(_DtResult.Rows[0][1].ToString()), dtDetalle, 0, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, _NombreempresaDosi, tituloFactura, _ActvidadEconomica, direcEmpresa, telEmpresa,
                                  _dtDosificacion.Rows[0][3].ToString(),//FECHA LIMITE DE EMISION
                                  int.Parse(_NumHabilitacionCajero), fusionarfactura, _WL_GLOSA_MULT, false, _UsarICE, _IceMontoEmpresa, _HoraFactura,
                                  _ImprimeHoraFactura, 0, false
                                  );
                                    else
                                        dt_FacturaPromocion = CommonClass.Funciones.ImprimirFactura36(dtDatosSucursal.Rows[0][0].ToString(), dtDatosSucursal.Rows[0][1].ToString(),
                                  dtDatosSucursal.Rows[0][2].ToString(), _dtDosificacion.Rows[0][0].ToString(), _NitEmpresa, int.Parse(_DtResult.Rows[0][2].ToString()), _Dosificacion,
                                  DateTime.Parse(_DtResult.Rows[0][3].ToString()), txtRazonSocial.Text, numero_1.Text, false, _FechaHoraServidor,
                                  _DtResult.Rows[0][0].ToString(), DateTime.Parse(_dtDosificacion.Rows[0][1].ToString()), dtCajero.Rows[0][0].ToString(),
                                  int.Parse(_DtResult.Rows[0][1].ToString()), dtDetalle, _AnotadoEmpresa, _ValesEmpresas + _DescuentoEmpresa, _TarjetaEmpresa, 0, _CxCobrarEmpresa, _PuntoV, NombreDescuento, _NombreempresaDosi, tituloFactura, _ActvidadEconomica, direcEmpresa, telEmpresa,
                                  _dtDosificacion.Rows[0][3].ToString(),//FECHA LIMITE DE EMISION
                                  int.Parse(_NumHabilitacionCajero), fusionarfactura, _WL_GLOSA_MULT, false, _UsarICE, _IceMontoEmpresa, _HoraFactura, _ImprimeHoraFactura, 0, false
                                  );

                                    if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor())
                                        generaCopiaDigital(_DtResult, _Dosificacion, dt_FacturaPromocion);
                                }
                            }
                        }

                        // The receivable voucher, the balance decrement and VentaConcluida = true
                        // run only once per sale: either when there is a single company, or for
                        // the company of EmpresaDelRecibo: the one whose dosification name equals
                        // the configured invoice title when the sale holds products of it, else
                        // the first one that does.
                        if (contadorEmpresas == 1 || _NombreempresaDosi == empresaRecibo)
                        {

                            // The voucher lists the whole main grid, not the company grid, because
                            // this block runs only once per sale.
                            DataTable _dtCuentaP = CrearDetalleCxC(Grilla);
                            DataTable _dtComandaConsumo = _PostPagoControlador.ObtieneComandaCxC();

                            string _LocalLlevar;
                            // LOCAL or LLEVAR is taken from the flag on the form that started the
                            // sale.
                            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                            {
                                if (FacturacionBarras.LocalLLevar) _LocalLlevar = "LOCAL"; else _LocalLlevar = "LLEVAR";
                            }
                            else
                            {
                                if (Facturacion.LocalLLevar) _LocalLlevar = "LOCAL"; else _LocalLlevar = "LLEVAR";
                            }

                            //modificamos el saldo si es que si
                            bool flagVerificador = false;
                            // With WL_SALDCXC on, the client balance is reduced by the full net
                            // total, and the result decides below whether the background job
                            // starts. With it off, flagVerificador stays false and no job starts.
                            if (Principal.WL_SALDCXC)
                            {
                                //restamos del saldo
                                flagVerificador = _PostPagoControlador.DecrementaSaldoCliente(CuentasporCobrar.Cod_Usuario_Venta, Funciones.TipoDouble(Total_Neto.Text));
                            }

                            DateTime fecha_Actual = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();
                            // Column 3 of the cashier row is read as a boolean for the voucher,
                            // and the enabling date comes from the cashier's enabling number.
                            DataTable _dtCajero = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
                            DateTime _fechaHab = _FacturarControlador.FechaHAbCaj(int.Parse(_NumHabilitacionCajero));
                            // The voucher's client code is the employee client code for
                            // institutional sales, otherwise CodCxC.
                            String codCliCxC = EsVentaInstitucional ? EmpleadoInstiEncontrado.CodClienteEmp : CodCxC;

                            //verificamos si es sfe o sfv
                            var _ComandaCxc = 0;
                            var _NroFacturaCxc = 0;
                            // The comanda and number on the voucher come from the SFE stored
                            // result, or from columns 1 and 2 of _DtResult on the legacy path.
                            if (Principal.ActivaSFE)
                            {
                                _ComandaCxc = grabacionFacturaDto.Comanda;
                                _NroFacturaCxc = grabacionFacturaDto.NumeroFactura;
                            }
                            else
                            {
                                _ComandaCxc = int.Parse(_DtResult.Rows[0][1].ToString());
                                _NroFacturaCxc = int.Parse(_DtResult.Rows[0][2].ToString());
                            }

                            //realizamos la impresion
                            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                            {
                                // Both voucher calls pass the same values. Only the client name
                                // and document come from the barcode form or the regular form, and
                                // _Sobra appears as the difference for the whole sale.
                                Funciones.ImpresionCuentasPorCobrar(
                                    _fechaHab, _dtCuentaP, txtNombre.Text,
                                    _ComandaCxc, _LocalLlevar, dtCajero.Rows[0][0].ToString(),
                                    fecha_Actual, _NroFacturaCxc, FacturacionBarras.NombreClienteCxC, Principal.WC_SUC, _Sobra, Convert.ToBoolean(_dtCajero.Rows[0][3]),
                                    codCliCxC, _WCoi, FacturacionBarras.DocumentoNombreClienteCxC, _UsarICE, _IceMontoEmpresa,
                                    WL_RESTAURANTE, false);
                            }
                            else
                            {
                                Funciones.ImpresionCuentasPorCobrar(
                                   _fechaHab, _dtCuentaP, txtNombre.Text,
                                   _ComandaCxc, _LocalLlevar, dtCajero.Rows[0][0].ToString(),
                                   fecha_Actual, _NroFacturaCxc, Facturacion.NombreClienteCxC, Principal.WC_SUC, _Sobra, Convert.ToBoolean(_dtCajero.Rows[0][3]),
                                   codCliCxC, _WCoi, Facturacion.DocumentoNombreClienteCxC, _UsarICE, _IceMontoEmpresa, WL_RESTAURANTE, false);
                            }

                            // Only after a successful balance decrement, and with WL_PAQUETE on, a
                            // new thread runs the FTP job or the direct receivable job.
                            // CxCPersonal does not wait for that thread to finish.
                            if (flagVerificador)
                            {
                                if (Principal.WL_PAQUETE)
                                {
                                    if (Principal.WL_FTP)
                                    {
                                        Thread objThread = new Thread(new System.Threading.ThreadStart(cuentasxCobrarSSISFTP));
                                        objThread.Start();
                                    }
                                    else
                                    {
                                        Thread objThread = new Thread(new System.Threading.ThreadStart(cuentasxCobrarSSIS));
                                        objThread.Start();
                                    }
                                }
                            }

                            // VentaConcluida is set to true only here, by the company that prints
                            // the voucher.
                            VentaConcluida = true;
                        }
                    }
                    else
                    {
                        // This message is reached when the invoice was not stored, its update
                        // failed, or SIAT rejected it. The sale is marked not concluded, but the
                        // loop still moves on to the next company.
                        MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                        VentaConcluida = false;
                    }

                }
            }
        }

    }
}
