#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using CommonClass.Json;
using DataAccessLayer;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using iTextSharp.text;
using iTextSharp.text.pdf;

using Funciones = CommonClass.Funciones;
using Rectangle = iTextSharp.text.Rectangle;
using Image = iTextSharp.text.Image;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ControlesUsuarioWindows;
using FlexCell;
using Microsoft.PointOfService;
using System.Runtime.InteropServices;
using System.Management;
using System.Security.Cryptography.Xml;
using System.Xml.Serialization;

#endregion

namespace VelleLio.Alratia
{
    public partial class CamFrmFacturarMesa : Form
    {
        /// <summary>
        /// porcentaje is passed unchanged to llenaFacturDetalle and
        /// llenaFacturDetalleComboEspecial. The result is not returned; callers read
        /// VentaConcluida, which stays untouched when the dosage table has no rows or the grid has
        /// one row or fewer.
        /// </summary>
        private void grabarFactura(double porcentaje)
        {
            // Discount as total minus net to pay: with txtTotal 120.50 and txtNetoPagar 100.50
            // this gives 20.
            double descuento = TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text);
            // The discount code is sent only when the discount box has text; an empty box gives an
            // empty code to llenarFactur.
            string codigoDescuento = txtDescuento.Text != "" ? CodigoDescuento : "";
            double giftCard = 0;

            montoTarjeta = Convert.ToDouble(txtTarjetaBs.Text);
            // Cash is what was handed over minus the card part: delivered 150 and card 50 give 100
            // in cash.
            montoEfectivo = Convert.ToDouble(txtEntregadoBs.Text) - Convert.ToDouble(txtTarjetaBs.Text);
            montoDescuento = Convert.ToDouble(txtDescuento.Text);

            // With electronic invoicing on, the dosage table is reloaded for the branch before
            // use; otherwise dtDosificacionNueva keeps whatever rows it already held.
            if (ActivaSFE)
                dtDosificacionNueva = _InicioFacturacionControlador.ObtieneDosificacion(_CodSuc, true);

            // Each dosage row runs the whole fill, save, send and print cycle, so two rows mean
            // two separate save attempts with the same grid.
            foreach (DataRow dr in dtDosificacionNueva.Rows)
            {
                // nit feeds the standard request, numAutorizacion is passed to every filler and
                // save call, and nameEmpresa goes onto the printed invoice and the email.
                var nit = dr["NIT"].ToString();
                var numAutorizacion = dr["NUM_AUTORIZACION"].ToString();
                var nameEmpresa = dr["EMPRESA"].ToString();
                var actividadEconomica = dr["ACTECONOM"].ToString();
                var wc_titulo1 = Convert.ToString(Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));
                dgwDatos.Cols = 25;
                dgwDatos.Rows = 1;
                // The FACTUR table is built empty by the controller and filled from the discount,
                // cash, authorization and table number gathered above.
                DataTable factur = _TransferenciaControlador.FACTURDataTable();
                llenarFactur(montoDescuento, codigoDescuento, montoEfectivo, numAutorizacion, factur, nroMesa);

                DataTable facturdetalle = _TransferenciaControlador.FACTUR_DETALLEDataTable();
                // Detail rows come from Grilla and use porcentaje; the combo table below is filled
                // from the same grid and percentage.
                llenaFacturDetalle(numAutorizacion, facturdetalle, Grilla, porcentaje);

                DataTable facturdetalleComboEspecial = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                llenaFacturDetalleComboEspecial(numAutorizacion, facturdetalleComboEspecial, Grilla, porcentaje);

                DataTable usoProduccionTemporal = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                // Production-use rows are filled from the same grid and passed to the non-SFE
                // insert.
                llenarMaterialUsoProduccion(usoProduccionTemporal, Grilla);

                // llenarMesas runs outside the try below, so an exception from it or any filler
                // above is not handled by this method's catch.
                llenarMesas(dtMesa);
                // Catches anything from the save flow, shows its message and clears
                // VentaConcluida. Because the catch is inside the foreach, the next dosage row is
                // still processed after a failure.
                try
                {
                    // Nothing is saved or sent unless the grid has more than one row.
                    if (Grilla.Rows > 1)
                    {
                        FacturaConIceDto facturaConIceDto = new FacturaConIceDto();
                        ResultadoDto grabarFacturaResult = new ResultadoDto();
                        DataTable FacturaIdENT = new DataTable();
                        // grabacionDto starts as a non-null object and is replaced only when the
                        // SFE insert succeeds, so later code that reads its fields sees default
                        // values until then.
                        GrabacionFacturaDto grabacionDto = new GrabacionFacturaDto();
                        GrabacionFacturaDto facturaDto = new GrabacionFacturaDto();
                        string numFactura = "";
                        // exitoRegisFactura starts true; the non-SFE path never clears it, so for
                        // that path only the row count of FacturaIdENT decides whether the send
                        // runs.
                        var exitoRegisFactura = true;
                        // siEnvioSFE and _TipoEmision move together: any failure to get the server
                        // time sets them to false and 2 (offline); otherwise they stay true and 1.
                        var siEnvioSFE = true;
                        _TipoEmision = 1;

                        // Without electronic invoicing a single InsertaFacturMesas call saves the
                        // account, header, detail, production use, the EstadisticaPresas result
                        // and the tables, and returns the saved rows. Its last argument is false
                        // for payment methods 1 and 2 and true for any other.
                        if (!ActivaSFE)
                        {
                            FacturaIdENT = _FacturarControlador.InsertaFacturMesas(cuenta, factur, facturdetalle, numAutorizacion,
                                            _CodSuc, this.TipoDouble(txtNetoPagar.Text), txtNit.Text, false, usoProduccionTemporal,
                                            EstadisticaPresas(Grilla, "", 0), 0, dtMesa, (_TipoMetodoPagoId == 2 || _TipoMetodoPagoId == 1) ? false : true);




                        }//fin sin SFE
                        else
                        {
                            /*Inicia proceso online para obtener hora del servidor*/
                            try
                            {
                                // Runs ObtenerHORA behind a modal wait window limited to 10
                                // seconds; fechaSin is read as soon as the dialog closes.
                                using (WaitWindow waitImpuestos = new WaitWindow(ObtenerHORA))
                                {
                                    waitImpuestos.MaxSegundos = 10;
                                    waitImpuestos.tituloWaitWindows = "Obteniendo la Fecha/Hora de SIAT";
                                    waitImpuestos.ShowDialog(this);
                                }

                                // No time came back: a local HoraFechaDto is built from
                                // _FechaHoraServidor with transaccion true, and emission switches
                                // to offline.
                                if (fechaSin == null)
                                {
                                    //pasar a sin conexión
                                    fechaSin = new HoraFechaDto()
                                    {
                                        fechaHora = _FechaHoraServidor,
                                        mensajesList = null,
                                        transaccion = true,

                                    };
                                    siEnvioSFE = false;
                                    _TipoEmision = 2;
                                }
                                else
                                {
                                    // A response that reports transaccion false is also treated as
                                    // offline, and its time is replaced with the local server
                                    // time.
                                    if (!fechaSin.transaccion)
                                    {
                                        siEnvioSFE = false;
                                        _TipoEmision = 2;
                                        if (!fechaSin.transaccion)
                                            fechaSin.fechaHora = _FechaHoraServidor; //pasar a sin conexión
                                    }

                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception while fetching the time gives the same offline
                                // fallback as a null response, so the sale can still proceed.
                                siEnvioSFE = false;
                                _TipoEmision = 2;
                                fechaSin = new HoraFechaDto() { fechaHora = _FechaHoraServidor, mensajesList = null, transaccion = true }; //pasar a sin conexión
                            }

                            // Offline emission is refused when the local date is earlier than the
                            // control date in WD_CONTROLFAC. For example, a control date of the
                            // 10th and a PC date of the 9th show the error. The return leaves the
                            // whole method, so no further dosage rows are processed either.
                            if (_TipoEmision == 2 && _FechaHoraServidor.Date < Principal.WD_CONTROLFAC.Date)
                            {
                                MessageBox.Show("No se puede emitir la factura con una fecha anterior a " +
                                                Principal.WD_CONTROLFAC.Date + "\n\n Revise la Fecha de la PC ",
                                    "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                VentaConcluida = false;
                                return;
                            }

                            /*Inicio de facturación Offline*/
                            numFactura = _InicioFacturacionControlador.ObtieneNumFactura(_CodSuc, numAutorizacion, true);
                            // Number and emission time are written into the shared header before
                            // any CUF or XML request, because those requests format fechaEmision
                            // from this header.
                            _Sfe_FacturaIceCabeceraDto.numeroFactura = numFactura; //Numero de la factura
                            _Sfe_FacturaIceCabeceraDto.fechaEmision = fechaSin.fechaHora; //conexio desde el servidor
                            _CufRequestDto.FechaEnvio = fechaSin.fechaHora;//Para obtener cuf desde el servidor de SFE, no mas
                            // _FechaHoraServidor takes the same time as fechaEmision so later
                            // local uses match the emitted invoice.
                            _FechaHoraServidor = fechaSin.fechaHora;// Envio de fecha del servidor online


                            // The request's factura wraps the shared header and detail list, which
                            // the CUF, XML and print steps all read.
                            facturaConIceDto = new FacturaConIceDto()
                            {
                                cabecera = _Sfe_FacturaIceCabeceraDto,
                                detalle = _Sfe_FacturaIceDetalleDtos
                            };
                            // resXML is cleared so that branches that do not request an XML save
                            // an empty string in FacturaEmitidaDto.
                            resXML = "";
                            /*Obtención del codigo CUF*/
                            if (Principal.WN_TIPDOCSECTOR == (int)(tipoDocSector.ETAIL))
                            {
                                string cufPrueba = "";
                                // The CUF request formats fechaEmision with
                                // "yyyy-MM-ddTHH:mm:ss.fff", for example 14:05:09.123 in the time
                                // part. Convert.ToInt32(numFactura) throws if the number obtained
                                // above is not numeric, and the outer catch then reports it.
                                var _CufRequestDto2 = new GeneraCufRequestDto()
                                {
                                    nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                    fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    tipoFactura = (int)(tipoDocFiscal.CON_DERECHO_A_CREDITO_FISCAL_O_NOTA_FISCAL),//Factura con derecho a crédito fiscal
                                    numeroFactura = Convert.ToInt32(numFactura),
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoModalidad = Principal.WN_CODMODALIDAD,
                                    codigoEmision = _TipoEmision,
                                    codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,
                                };
                                // WL_WEBAPI_NEW selects the service call: the new one returns an
                                // object whose codigoCuf is read, the old one returns the CUF
                                // string directly.
                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    var cufObj = _FacturacionServices.GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(_CufRequestDto2);
                                    cufPrueba = cufObj.codigoCuf;
                                }
                                else
                                {
                                    cufPrueba = _FacturacionServices.GeneraCufElectronicaIce<GeneraCufRequestDto, string>(_CufRequestDto2);
                                }

                                // An empty CUF stops this invoice before anything is saved; the
                                // outer catch shows the message and clears VentaConcluida.
                                if (string.IsNullOrEmpty(cufPrueba)) throw new Exception("No se genero el codigo CUF correctamente, Registre nuevamente el pedido");
                                _Sfe_FacturaIceCabeceraDto.cuf = cufPrueba; //Obtener el cuf, solo una vez y se asigna aqui
                                // The ICE request carries the active CUFD, CUIS, branch and
                                // point-of-sale codes from Principal, together with the card range
                                // typed by the user and the CUF just obtained.
                                facturaIceRequestDto = new FacturaIceRequestDto()
                                {
                                    codigoAmbiente = Principal.WN_CODAMBIENTE,
                                    codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                    codigoEmision = _TipoEmision,
                                    codigoModalidad = Principal.WN_CODMODALIDAD,
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoPuntoVentaSpecified =
                                        true, //Representa la existencia de la propiedad codigoPuntoVenta, en la factura de compra venta
                                    codigoSistema = Principal.SistemasImpuestosInternosDto.CodigoSistema,
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    cufd = Principal.CufdActivoDto.CodigoCufd,
                                    cuis = Principal.CuisDto.CodigoCuis,
                                    nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                    fechaEnvio =
                                        _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    tipoFacturaDocumento = 1,
                                    tipoFactura =
                                        Principal.WN_CODMODALIDAD ==
                                        1 //si la modalidad es COMPUTARIZADA el tipoFactura es 6 sino sera 3 offline
                                            ? 6
                                            : 3,
                                    inicioTarjeta = txtNroTarjetaInicial.Text,
                                    finTarjeta = txtNroTarjetaFinal.Text,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,
                                    empresa = Principal.WN_EMPRESASIN,
                                    factura = facturaConIceDto,
                                    cuf = cufPrueba
                                };
                                // fechaEnvio is rebuilt from the request's own header date in the
                                // same format, so both fields agree.
                                facturaIceRequestDto.fechaEnvio =
                                    facturaIceRequestDto.factura.cabecera.fechaEmision.ToString(
                                        "yyyy-MM-ddTHH:mm:ss.fff"); //YYYY-MM-dd'T'HH:mm:ss.SSSZZ
                                // Round-tripping fechaEmision through the millisecond string drops
                                // anything finer than milliseconds: 12:00:00.1234567 becomes
                                // 12:00:00.123.
                                facturaIceRequestDto.factura.cabecera.fechaEmision =
                                    Convert.ToDateTime(facturaIceRequestDto.factura.cabecera.fechaEmision.ToString(
                                        "yyyy-MM-ddTHH:mm:ss.fff"));
                                // The header number is set again from numFactura. In the next
                                // statement codigoExcepcion is forced to "1" for offline emission;
                                // online emission uses _CodigoExcepcion.
                                facturaIceRequestDto.factura.cabecera.numeroFactura = numFactura;
                                /*************************************************************************************************************************/
                                facturaIceRequestDto.factura.cabecera.codigoExcepcion =
                                    (_TipoEmision != 1) ? 1.ToString() : _CodigoExcepcion.ToString();
                                // For card payments on the new API the card number is the first
                                // digits, eight zeros, then the last digits. For example, "4567"
                                // and "1234" give 4567000000001234. Convert.ToInt64 throws on
                                // empty or non-digit text.
                                if (Principal.WL_WEBAPI_NEW &&
                                    Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoMetodoPago) == (int)(metodopago.METODOPAGO_TARJETA))
                                {
                                    facturaIceRequestDto.factura.cabecera.numeroTarjeta =
                                        Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" +
                                                        txtNroTarjetaFinal.Text.Trim());
                                }

                                /*************************************************************************************************************************/
                                /*Obtencion del XMl Codificado en base 64*/
                                GeneraXMLIceRequestDto genXMLIceRequestDto = new GeneraXMLIceRequestDto();
                                // The XML request repeats the CUFD, CUIS, codes and formatted date
                                // and wraps the same facturaConIceDto. It is only sent on the old
                                // API.
                                genXMLIceRequestDto = new GeneraXMLIceRequestDto()
                                {
                                    codigoEmision = _TipoEmision,
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    cufd = Principal.CufdActivoDto.CodigoCufd,
                                    cuis = Principal.CuisDto.CodigoCuis,
                                    fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,
                                    factura = facturaConIceDto
                                };
                                /*Comprobar si el servicio SFE implico un cambio para el metodo ObtenerXML*/ //* AGOSTO 2021
                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    // With the new API the ICE branch asks for no XML, so an empty
                                    // resXML is saved and later written.
                                    resXML = "";
                                }
                                else
                                {
                                    /*Registro XML codificado en Base 64 */
                                    GeneraXMLResponseDto genXMLRespDto =
                                        _FacturacionServices.GeneraXMLElectronicaIce<GeneraXMLIceRequestDto, GeneraXMLResponseDto>(
                                            genXMLIceRequestDto);
                                    // The old API returns the XML encoded in base 64; an empty
                                    // result aborts the invoice with the message below.
                                    resXML = genXMLRespDto.xml;
                                    if (string.IsNullOrEmpty(resXML))
                                        throw new Exception(
                                            "No se genero el codigo XML correctamente, Registre nuevamente el pedido");
                                }

                                /*Fin XML*/
                            }
                            else
                            {
                                // Standard purchase-sale branch: the CUF request has the same
                                // fields as the ICE one, but the old API uses
                                // GeneraCufComputarizada instead of the ICE call.
                                string cufPrueba = "";
                                var _CufRequestDto2 = new GeneraCufRequestDto
                                {
                                    nit = Convert.ToInt64(_Sfe_FacturaIceCabeceraDto.nitEmisor),
                                    fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    tipoFactura = (int)(tipoDocFiscal.CON_DERECHO_A_CREDITO_FISCAL_O_NOTA_FISCAL), //Factura con derecho a crédito fiscal
                                    numeroFactura = Convert.ToInt32(numFactura),
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoModalidad = Principal.WN_CODMODALIDAD,
                                    codigoEmision = _TipoEmision,
                                    codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl
                                };
                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    var cufObj =
                                        _FacturacionServices.GeneraCufNewComputarizada<GeneraCufRequestDto,
                                            GeneraCufNewResponseDto>(_CufRequestDto2);
                                    cufPrueba = cufObj.codigoCuf;
                                }
                                else
                                {
                                    cufPrueba =
                                        _FacturacionServices.GeneraCufComputarizada<GeneraCufRequestDto, string>(
                                            _CufRequestDto2);
                                }

                                // As in the ICE branch, an empty CUF aborts before any save and
                                // the CUF is stored on the shared header.
                                if (string.IsNullOrEmpty(cufPrueba)) throw new Exception("No se genero el codigo CUF correctamente, Registre nuevamente el pedido");
                                _Sfe_FacturaIceCabeceraDto.cuf = cufPrueba; //Obtener el cuf, solo una vez y se asigna aqui
                                /*Llenado de compra venta*/
                                var compVentaCabecera = new FacturaCompraVentaCabeceraDto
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
                                    complemento = string.IsNullOrEmpty(_Sfe_FacturaIceCabeceraDto.complemento)
                                        ? ""
                                        : _Sfe_FacturaIceCabeceraDto.complemento,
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
                                // Each ICE detail line becomes a purchase-sale line in the same
                                // order. The product code and unit become ints, and IMEI and
                                // serial are left null.
                                var compVentaDetalle = new List<FacturaCompraVentaDetalleDto>();
                                foreach (var detalle in _Sfe_FacturaIceDetalleDtos)
                                {
                                    FacturaCompraVentaDetalleDto detalleAdd = new FacturaCompraVentaDetalleDto()
                                    {
                                        actividadEconomica = detalle.actividadEconomica,
                                        cantidad = detalle.cantidad,
                                        codigoProducto = detalle.codigoProducto,
                                        codigoProductoSin = Convert.ToInt32(detalle.codigoProductoSin),
                                        descripcion = detalle.descripcion,
                                        montoDescuento = detalle.montoDescuento,
                                        numeroImei = null,
                                        numeroSerie = null,
                                        precioUnitario = detalle.precioUnitario,
                                        subTotal = detalle.subTotal,
                                        unidadMedida = Convert.ToInt32(detalle.unidadMedida)
                                    };
                                    compVentaDetalle.Add(detalleAdd);
                                }

                                FacturaDto compVenta = new FacturaDto()
                                {
                                    cabecera = compVentaCabecera,
                                    detalle = compVentaDetalle
                                };
                                /*Fin de llenado compra venta*/
                                /*Inicio de llenado factura*/
                                facturaStandardRequestDto = new FacturaStandardRequestDto()
                                {
                                    codigoAmbiente = Principal.WN_CODAMBIENTE,
                                    codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                    codigoEmision = _TipoEmision,
                                    codigoModalidad = Principal.WN_CODMODALIDAD,
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoSistema = Principal.SistemasImpuestosInternosDto.CodigoSistema,
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    cufd = Principal.CufdActivoDto.CodigoCufd,
                                    cuis = Principal.CuisDto.CodigoCuis,
                                    nit = Convert.ToInt64(nit),
                                    //Retorna el nro de Identifiación Trubutaria del contribuyente
                                    fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    tipoFacturaDocumento = 1,
                                    tipoFactura =
                                        Principal.WN_TIPOFACTURA, //factura con derecho a credito fiscal O factura con derecho a credito fiscal para Educacion
                                    inicioTarjeta = txtNroTarjetaInicial.Text,
                                    finTarjeta = txtNroTarjetaFinal.Text,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,
                                    empresa = Principal.WN_EMPRESASIN, //Empresa que utiliza el Web Service
                                    factura = compVenta,
                                    codigoPuntoVentaSpecified =
                                        true, //Representa la existencia de la propiedad codigoPuntoVenta, en la factura de compra venta
                                    archivo = null,
                                    hashArchivo = null,
                                    cuf = cufPrueba
                                };
                                // Send date and header emission date are both set to the
                                // millisecond string of the shared header's fechaEmision.
                                facturaStandardRequestDto.fechaEnvio =
                                    _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString(
                                        "yyyy-MM-ddTHH:mm:ss.fff");
                                facturaStandardRequestDto.factura.cabecera.fechaEmision =
                                    _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString(
                                        "yyyy-MM-ddTHH:mm:ss.fff"); //YYYY-MM-dd'T'HH:mm:ss.SSSZZ
                                facturaStandardRequestDto.factura.cabecera.numeroFactura = Convert.ToInt32(numFactura);
                                // Offline emission forces exception code 1, matching the ICE
                                // branch.
                                facturaStandardRequestDto.factura.cabecera.codigoExcepcion = (_TipoEmision != 1) ? 1 : _CodigoExcepcion;
                                // Card number is built the same way as in the ICE branch (first
                                // digits, eight zeros, last digits) when the method-of-payment
                                // code is 2 on the new API.
                                if (Principal.WL_WEBAPI_NEW && Convert.ToInt32(_Sfe_FacturaIceCabeceraDto.codigoMetodoPago) == 2)
                                {
                                    facturaStandardRequestDto.factura.cabecera.numeroTarjeta = Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" + txtNroTarjetaFinal.Text.Trim());
                                }
                                /*Fin de llenado factura*/
                                /*Registro XML codificado en Base 64 */
                                GeneraXMLRequestDto genXMLRequestDto = new GeneraXMLRequestDto();
                                // The XML request wraps compVenta, the same object sent in
                                // facturaStandardRequestDto.
                                genXMLRequestDto = new GeneraXMLRequestDto()
                                {
                                    codigoEmision = _TipoEmision,
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    cufd = Principal.CufdActivoDto.CodigoCufd,
                                    cuis = Principal.CuisDto.CodigoCuis,
                                    fechaEnvio = _Sfe_FacturaIceCabeceraDto.fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,
                                    factura = compVenta
                                };
                                /*Comprobar si el servicio SFE implico un cambio para el metodo ObtenerXML*/ //* AGOSTO 2021
                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    // In this branch it is the new API that returns an XML, the
                                    // reverse of the ICE branch. An empty XML aborts the invoice.
                                    GeneraXMLResponseDto genXMLRespDto = _FacturacionServices.GeneraXMLComputarizada<GeneraXMLRequestDto, GeneraXMLResponseDto>(genXMLRequestDto);
                                    resXML = genXMLRespDto.xml;
                                    if (string.IsNullOrEmpty(resXML)) throw new Exception("No se genero el codigo XML correctamente, Registre nuevamente el pedido");
                                }
                                else
                                {
                                    // Old API: no XML is requested here and resXML stays empty.
                                    resXML = "";
                                }
                                /*Fin XML*/
                            }

                            /*Final de facturación Offline*/
                            try
                            {
                                // res and SinRespuestaSIAT are reset before the save so the check
                                // after the send wait window only sees this attempt's response.
                                res = null;
                                SinRespuestaSIAT = false;
                                EstadisticaPresas(Grilla, "", 0);
                                // The first emission record has no header id and an empty
                                // reception code. Its TipoEmision is 1 or 2 from siEnvioSFE, and
                                // its exception code follows the same offline rule as the request.
                                FacturaEmitidaDto facturaEmitidaDto = new FacturaEmitidaDto()
                                {
                                    FacturaCabeceraId = 0,
                                    Cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                    xml = resXML,
                                    CodigoRecepcion = "",
                                    TipoEmision = siEnvioSFE ? (byte)1 : (byte)2,
                                    EnviadoSin = siEnvioSFE,
                                    CodigoExcepcion = (_TipoEmision != 1) ? 1 : _CodigoExcepcion
                                };
                                _FacturaEmitidaDto = facturaEmitidaDto;

                                // Bundles the prepared class fields into one object so
                                // InsertIceSecInvMesa can save header, details, production use,
                                // the EstadisticaPresas data, tables and the emission record in
                                // one call. Delivery numbers are 0, and SinFactura and Vale are
                                // false.
                                FacturacionIceSecInvMesaDto secInvDto = new FacturacionIceSecInvMesaDto()
                                {
                                    Cuenta = cuenta,
                                    EstadisticaPresasSaboresDtos = _EstadisticaPresasSaboresDtos,
                                    FacturDetalleDtos = _FacturDetalleDtos,
                                    FacturDto = _FacturDto,
                                    MaterialUsoProduccionSecInvDtos = _MaterialUsoProduccionSecInvDtos,
                                    NroComandaDelivery = 0,
                                    NroPedidoDelivery = 0,
                                    Sfe_FacturaIceCabeceraDto = _Sfe_FacturaIceCabeceraDto,
                                    Sfe_FacturaIceDetalleDtos = _Sfe_FacturaIceDetalleDtos,
                                    FacturaEmitidaDto = _FacturaEmitidaDto,
                                    CufRequestDto = _CufRequestDto,
                                    MesasDtos = _MesasDtos,
                                    SinFactura = false,
                                    Vale = false
                                };
                                try
                                {

                                    // If this insert throws, nothing has been sent yet. The
                                    // handler below logs the error and rethrows.
                                    grabarFacturaResult = _GestorFacturas.InsertIceSecInvMesa(secInvDto);

                                }
                                catch (Exception ex)
                                {
                                    exitoRegisFactura = false;
                                    FacturaResponseDto resp1 = new FacturaResponseDto();
                                    resp1.correcto = false;
                                    resp1.notificacion = "ERROR  No se registro la venta";
                                    var cuf2 = ex.Message;
                                    // The log field keeps messages of up to 91 characters; longer
                                    // ones are cut to their first 90. A 120-character message
                                    // keeps 90 characters, and a 91-character message stays whole.
                                    cuf2 = cuf2.Length > 91 ? cuf2.Substring(0, 90) : cuf2;
                                    FacSeguimientoLogDto seg1 = new FacSeguimientoLogDto()
                                    {
                                        SucursalId = Convert.ToInt32(_CodSuc),
                                        NumeroFactura = Convert.ToInt32(numFactura),
                                        Proceso = 1,
                                        Cuf = cuf2,
                                        mensaje = resp1
                                    };

                                    // After logging and showing the error, the new exception is
                                    // caught by the handler at the end of this try, which logs and
                                    // shows again and then rethrows to the method's outer catch.
                                    var resultseg1 = _GestorFacturas.InsertSeguimientoMensaje(seg1);
                                    System.Windows.Forms.MessageBox.Show("No se registro la factura, por favor revise.  \n" + ex.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    throw new Exception("No se registro la factura, por favor revise. Registre nuevamente ");

                                }

                                // A null result counts as a failed save: the flag is cleared and
                                // the send below is skipped.
                                if (grabarFacturaResult != null)
                                {
                                    // Success 0 means saved; Data is a JSON list whose first
                                    // element carries the header id, number, comanda, dates and
                                    // client name used from here on.
                                    if (grabarFacturaResult.Success == 0)
                                    {
                                        grabacionDto = CommonClass.Json.SerializarJson.DesSerializar<List<GrabacionFacturaDto>>(grabarFacturaResult.Data).FirstOrDefault();
                                        /*llenado de tablas idenidficador*/
                                        exitoRegisFactura = true;
                                        // Offline emissions are saved and the user is told so; the
                                        // send below still runs.
                                        if (!siEnvioSFE)
                                        {
                                            System.Windows.Forms.MessageBox.Show("Se registro la factura como tipo de emision OFFLINE, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }
                                        /*impresion de factura previa SFE*/
                                        if (_TipoMetodoPagoId == 1 || _TipoMetodoPagoId == 2)
                                        {
                                            if (_ImpTermica)
                                            {
                                                if (Principal.ActivaSFE)
                                                {

                                                    // dtSucursalII.Rows[0] throws if the branch query
                                                    // returns no rows, which sends control to the
                                                    // handler below.
                                                    DataTable dtSucursalII = _FacturarControlador.ObtieneSucII(_CodSuc);
                                                    FacturaImpresionDto impresionFactura = new FacturaImpresionDto();
                                                    DatosComplementoImpresionDto datosComplementoDto = new DatosComplementoImpresionDto()
                                                    {
                                                        Anulado = false,
                                                        Comanda = grabacionDto.Comanda,
                                                        Copia = false,
                                                        Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                        ImprimeHora = true,
                                                        NombreEmpresa = nameEmpresa,
                                                        PuntoVenta = _PuntoV,
                                                        ReimprimirFactura = false,
                                                        UrlParaQr = Principal.WN_CODAMBIENTE == 1 ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                        DescuentoAdicional = _DescuentoAdicional
                                                    };
                                                    impresionFactura = Funciones.ImpresionFacturaSfe(facturaConIceDto, Principal.DatosEmpresaDto, Principal.DatosSucursalDto,
                                                                              datosComplementoDto, Principal.HomologacionUnidadDescripcionDtos, Principal._ObtenerUnidadesConProductoDtos, _FuenteFactura, _TipoEmision, true);
                                                    var datefile = grabacionDto.Fecha.ToString("yyyyMMdd");
                                                    var factura1 = grabacionDto.NumeroFactura.ToString();
                                                    var nroAutor1 = grabacionDto.NroAutorizacion;
                                                    var name1 = grabacionDto.NombreRazonSocial.ToString();
                                                    var nitEmp = dtSucursalII.Rows[0][1].ToString();
                                                    var datetext = grabacionDto.Fecha.ToString(); ;
                                                    // The Lucida Console font is loaded from the
                                                    // embedded resource with CP1252 encoding and
                                                    // embedded in the generated PDF.
                                                    BaseFont bf = BaseFont.CreateFont("lucon.ttf", BaseFont.CP1252, true, true,
                                                            RecursoNew.lucon, null);
                                                    // The copy goes under WC_DIR_COPIA and is keyed by
                                                    // date, number, CUF and authorization. The email
                                                    // step later attaches
                                                    // WC_DIR_COPIA\<yyyyMMdd>\<authorization>_<number>.pdf,
                                                    // built from the same directory and grabacionDto
                                                    // values.
                                                    Funciones.generaCopiaDigitalSfe(grabacionDto.Fecha, grabacionDto.NumeroFactura, _FacturaEmitidaDto.Cuf, impresionFactura, Principal.WC_DIR_COPIA, numAutorizacion, bf);
                                                }
                                            }
                                        }
                                        /*************************************/
                                    }
                                    else
                                    {
                                        // A non-zero Success is reported here. The send condition
                                        // then fails, so the user also sees the control-code
                                        // message further down.
                                        exitoRegisFactura = false;
                                        System.Windows.Forms.MessageBox.Show("No se registro la factura, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                }
                                else
                                {
                                    exitoRegisFactura = false;
                                    System.Windows.Forms.MessageBox.Show("No se registro la factura, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }

                            }
                            catch (Exception e)
                            {
                                // Any exception in the save block lands here, including the one
                                // rethrown by the insert handler above.
                                exitoRegisFactura = false;
                                // grabacionDto is null only if the JSON list had no first element,
                                // so a void record is usually written. Its ids are default values
                                // unless the insert succeeded.
                                if (grabacionDto != null)
                                {
                                    AnulaFacturaDto anular = new AnulaFacturaDto()
                                    {
                                        SucursalId = grabacionDto.SucursalId,
                                        FacturaCabeceraId = grabacionDto.FacturaCabeceraId,
                                        FechaAnulacion = ConfigControlador.ObtieneFechaHoraServidor(),
                                        cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                        Motivo = $"SIAT no recepciono la factura",
                                        CodUsuario = Principal.idUsuarioPrincipal
                                    };
                                    var anularesult = _GestorAnulaFactura.Insert(anular);
                                }

                                FacturaResponseDto resp1 = new FacturaResponseDto();
                                resp1.correcto = false;
                                resp1.notificacion = "ERROR  No se registro la venta";
                                var cuf2 = e.Message;
                                cuf2 = cuf2.Length > 91 ? cuf2.Substring(0, 90) : cuf2;
                                FacSeguimientoLogDto seg1 = new FacSeguimientoLogDto()
                                {
                                    SucursalId = Convert.ToInt32(_CodSuc),
                                    NumeroFactura = Convert.ToInt32(numFactura),
                                    Proceso = 1,
                                    Cuf = cuf2,
                                    mensaje = resp1
                                };

                                var resultseg1 = _GestorFacturas.InsertSeguimientoMensaje(seg1);
                                System.Windows.Forms.MessageBox.Show("No se registro la factura, por favor revise.  \n" + e.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                // This rethrow reaches the method's outer catch, which shows the
                                // message once more and clears VentaConcluida.
                                throw new Exception("No se registro la factura, por favor revise. Registre nuevamente ");
                            }
                        }//fin de SFE
                        // In the SFE path FacturaIdENT stays the empty table created above, so
                        // only the saved result's Success of 0 lets the send go ahead. Without SFE
                        // the insert must have returned a row. When exitoRegisFactura is false,
                        // neither side is checked.
                        if (exitoRegisFactura && (ActivaSFE ? grabarFacturaResult.Success == 0 : FacturaIdENT.Rows.Count > 0)) //Si existen datos
                        {
                            // The send runs for both paths once the condition above holds, with
                            // WN_TIMEOUTHILO seconds as the wait limit.
                            using (WaitWindow wait = new WaitWindow(EnviaFacSIAT))
                            {
                                wait.MaxSegundos = Principal.WN_TIMEOUTHILO;
                                wait.tituloWaitWindows = "Enviando Factura a SIAT";
                                wait.ShowDialog(this);
                                // If the send produced no response within WN_TIMEOUTHILO seconds
                                // and emission was online, the sale is treated as accepted with
                                // result code 908. SinRespuestaSIAT marks that case. An offline
                                // emission with no response is kept as an offline invoice, with
                                // no additional data.
                                if (res == null && _TipoEmision == 1)
                                {
                                    SinRespuestaSIAT = true;
                                    res = new FacturaResponseDto
                                    {
                                        correcto = true,
                                        codigoResultado = 908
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

                            // Only a correct response stores reception data, updates the table and
                            // prints; otherwise the invoice is voided below.
                            if (res.correcto)
                            {
                                if (grabarFacturaResult != null)
                                {
                                    // A response without datoAdicional is recorded as not sent,
                                    // with an empty reception code and the pre-send XML. This
                                    // covers the 908 response built after a timeout, so a
                                    // timed-out online send is also stored with EnviadoSin false.
                                    if (res.datoAdicional == null)
                                    {
                                        /*Modalidad Offline*/
                                        FacturaEmitidaDto facturaEmitidaDto = new FacturaEmitidaDto()
                                        {
                                            FacturaCabeceraId = grabacionDto.FacturaCabeceraId,
                                            CodigoRecepcion = "",
                                            xml = resXML,
                                            SucursalId = grabacionDto.SucursalId,
                                            EnviadoSin = false
                                        };
                                        _FacturaEmitidaDto = facturaEmitidaDto;
                                    }
                                    else
                                    {
                                        //Modalidad Online
                                        string resString = res.datoAdicional.ToString();
                                        // datoAdicional is serialized to text and read back as the
                                        // reception code and the returned XML. A null reception
                                        // code is stored as "".
                                        var datoAdicionalCorrecto = CommonClass.Json.SerializarJson.DesSerializar<DatoAdicionalCorrectoDto>(resString);
                                        FacturaEmitidaDto facturaEmitidaDto = new FacturaEmitidaDto()
                                        {
                                            FacturaCabeceraId = grabacionDto.FacturaCabeceraId,
                                            CodigoRecepcion = string.IsNullOrEmpty(datoAdicionalCorrecto.codigoRecepcion) ? "" : datoAdicionalCorrecto.codigoRecepcion,
                                            xml = datoAdicionalCorrecto.xml,
                                            SucursalId = grabacionDto.SucursalId,
                                            EnviadoSin = (siEnvioSFE) ? true : false //Si el SIAT esta Onlin o Offline
                                        };
                                        _FacturaEmitidaDto = facturaEmitidaDto;
                                    }
                                }
                                // grabarFacturaResult is overwritten here and again by
                                // UpdateRegMesaSecInvMesa, so the Success test further down
                                // reflects the table update, not the original insert.
                                grabarFacturaResult = _GestorFacturas.UpdateFacEmitida(_FacturaEmitidaDto);

                                // The table update needs only the account, FACTUR data, the shared
                                // header and the tables; SinFactura and Vale are false.
                                FacturacionIceSecInvMesaDto secInvMesaAntes = new FacturacionIceSecInvMesaDto()
                                {
                                    Cuenta = cuenta,
                                    FacturDto = _FacturDto,
                                    Sfe_FacturaIceCabeceraDto = _Sfe_FacturaIceCabeceraDto,
                                    MesasDtos = _MesasDtos,
                                    SinFactura = false,
                                    Vale = false
                                };
                                try
                                {
                                    // If this update throws, the invoice is already saved and
                                    // sent. The handler logs it and rethrows straight to the outer
                                    // catch, leaving VentaConcluida false.
                                    grabarFacturaResult = _GestorFacturas.UpdateRegMesaSecInvMesa(secInvMesaAntes);

                                }
                                catch (Exception ex)
                                {
                                    FacturaResponseDto resp1 = new FacturaResponseDto();
                                    resp1.correcto = false;
                                    resp1.notificacion = "ERROR  No se realizo update";
                                    var cuf2 = ex.Message;
                                    cuf2 = cuf2.Length > 91 ? cuf2.Substring(0, 90) : cuf2;
                                    FacSeguimientoLogDto seg1 = new FacSeguimientoLogDto()
                                    {
                                        SucursalId = Convert.ToInt32(_CodSuc),
                                        NumeroFactura = Convert.ToInt32(numFactura),
                                        Proceso = 1,
                                        Cuf = cuf2,
                                        mensaje = resp1
                                    };

                                    var resultseg1 = _GestorFacturas.InsertSeguimientoMensaje(seg1);
                                    System.Windows.Forms.MessageBox.Show("No se registro la factura, por favor revise.  \n" + ex.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    throw new Exception("No se registro la factura, por favor revise. Registre nuevamente ");

                                }
                                int nroTipoPago = 0;
                                // Payment methods 1 and 2 go through invoice printing; any other
                                // method prints a voucher from FacturaIdENT instead.
                                if (_TipoMetodoPagoId == 1 || _TipoMetodoPagoId == 2)
                                {
                                    // With SFE, FacturaIdENT is empty, so the Success of the table
                                    // update decides; without SFE, the inserted rows do.
                                    if (exitoRegisFactura && (FacturaIdENT.Rows.Count > 0 || grabarFacturaResult.Success == 0)) //Si existen datos
                                    {
                                        DataTable dtSucursalII = null;




                                        // SFE reads comanda and time from the saved result.
                                        // Without SFE, comanda is parsed from cell (1,15) of
                                        // gridDetalle and time from column 8 of the first inserted
                                        // row, and int.Parse throws on non-numeric text.
                                        if (ActivaSFE)
                                        {
                                            NumComanda = grabacionDto.Comanda;

                                            HoraFactura = grabacionDto.FechaEmision;
                                        }
                                        else
                                        {
                                            NumComanda = int.Parse(gridDetalle.Cell(1, 15).Text);
                                            HoraFactura = Convert.ToDateTime(FacturaIdENT.Rows[0][8].ToString());
                                        }


                                        dtSucursalII = _FacturarControlador.ObtieneSucII(_CodSuc);
                                        DataTable dtInfoDos = _FacturarControlador.ObtieneDosificacion(_CodSuc, numAutorizacion);
                                        DataTable dtNombre = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                                        DataTable detalle;
                                        // The newer detail calculation is used once the server
                                        // date reaches _FechaImplementacionSFV. With the
                                        // implementation date set to the 1st, a sale on the 1st or
                                        // later passes true.
                                        if (_FechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor()) //Nuevo cálculo
                                        {
                                            detalle = CrearDetalle(Grilla, facturdetalle, true);
                                        }
                                        else
                                        {
                                            detalle = CrearDetalle(Grilla, facturdetalle, false);
                                        }
                                        DataTable dataTableAux = new DataTable();
                                        var dirEmpresa = Convert.ToString(Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
                                        var telEmpresa = Convert.ToString(Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));
                                        // With SFE the box shows the saved number; without it,
                                        // column 2 of the first inserted row plus one, so 1520
                                        // shows "1521".
                                        txtFactura.Text = ActivaSFE ? grabacionDto.NumeroFactura.ToString() : (int.Parse(FacturaIdENT.Rows[0][2].ToString()) + 1).ToString();
                                        /*impresion de factura*/
                                        FacturaImpresionDto impresionFactura = new FacturaImpresionDto();

                                        // Printing requires a thermal printer and
                                        // Principal.ActivaSFE, a different member from the
                                        // ActivaSFE used for the save path.
                                        if (_ImpTermica)
                                        {
                                            if (Principal.ActivaSFE)
                                            {
                                                /*SFE*/
                                                DatosComplementoImpresionDto datosComplementoDto = new DatosComplementoImpresionDto()
                                                {
                                                    Anulado = false,
                                                    Comanda = grabacionDto.Comanda,
                                                    Copia = false,
                                                    Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                    ImprimeHora = true,
                                                    NombreEmpresa = nameEmpresa,
                                                    PuntoVenta = _PuntoV,
                                                    ReimprimirFactura = false,
                                                    UrlParaQr = Principal.WN_CODAMBIENTE == 1 ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                    DescuentoAdicional = _DescuentoAdicional,
                                                    ComplementoCI = txtComplementoCi.Text.Trim()
                                                };
                                                // Final print model with the complement ID from the
                                                // form and false as the last argument, unlike the
                                                // pre-send copy.
                                                impresionFactura = Funciones.ImpresionFacturaSfe(facturaConIceDto, Principal.DatosEmpresaDto, Principal.DatosSucursalDto,
                                                                        datosComplementoDto, Principal.HomologacionUnidadDescripcionDtos, Principal._ObtenerUnidadesConProductoDtos, _FuenteFactura, _TipoEmision, false);

                                                var datefile = grabacionDto.Fecha.ToString("yyyyMMdd");
                                                var factura1 = grabacionDto.NumeroFactura.ToString();
                                                var nroAutor1 = grabacionDto.NroAutorizacion;
                                                var name1 = grabacionDto.NombreRazonSocial.ToString();
                                                var nitEmp = dtSucursalII.Rows[0][1].ToString();
                                                var datetext = grabacionDto.Fecha.ToString(); ;
                                                /*Email Envio*/
                                                if (!string.IsNullOrEmpty(txtEmail.Text))
                                                {
                                                    var pathXML = Principal.WC_DIR_COPIA + "\\" + datefile + "\\" + nroAutor1 + "_" + factura1 + ".xml";
                                                    // File.CreateText overwrites an existing file and
                                                    // throws if the date folder does not exist. It
                                                    // writes resXML, the pre-send XML (empty when none
                                                    // was requested), not the xml returned in
                                                    // datoAdicional.
                                                    StreamWriter streamWriterXml = File.CreateText(pathXML);
                                                    streamWriterXml.Write(resXML);
                                                    streamWriterXml.Close();
                                                    var pathPDF = Principal.WC_DIR_COPIA + "\\" + datefile + "\\" + nroAutor1 + "_" + factura1 + ".pdf";
                                                    // The body names the client and lists company,
                                                    // client name, invoice number and
                                                    // grabacionDto.Fecha. The second text is the company
                                                    // name and the branch NIT from dtSucursalII. Mail
                                                    // server, sender and password come from Principal
                                                    // settings.
                                                    Funciones.EnviaMailSfe("\n          " + name1 + " \n\n"
                                                                + "La empresa " + nameEmpresa + " ha generado su factura. \n     Razón Social: " + name1
                                                                + "\n     Nro.: " + factura1 + " \n     Fecha Emisión:  " + datetext
                                                                , nameEmpresa + "\n"
                                                                    + nitEmp
                                                                    + "\n\n",
                                                                ConfigControlador.ObtieneFechaHoraServidor(), Principal.WC_MAIL_DE,
                                                            txtEmail.Text.Trim(), "Factura Electronica Emitida",
                                                            Principal.WC_PASS_MAIL, Principal.WC_HOST_SMPT, Principal.WC_MAIL_PUERTO,
                                                            pathPDF, pathXML);
                                                }
                                            }
                                        } //fin de imprimir
                                    }



                                }
                                else
                                {
                                    // Voucher path for other payment methods; the detail always
                                    // uses the older calculation (false).
                                    impresionBoucher(FacturaIdENT, CrearDetalle(Grilla, facturdetalle, false));
                                }
                                // Set whenever the response was correct and the table update did
                                // not throw, whether or not anything was printed or emailed.
                                VentaConcluida = true;

                            }
                            else
                            {
                                exitoRegisFactura = false;
                                // A response with correcto false voids the saved invoice with the
                                // same motive used when the save failed, then explains why to the
                                // user.
                                AnulaFacturaDto anular = new AnulaFacturaDto()
                                {
                                    SucursalId = grabacionDto.SucursalId,
                                    FacturaCabeceraId = grabacionDto.FacturaCabeceraId,
                                    FechaAnulacion = ConfigControlador.ObtieneFechaHoraServidor(),
                                    cuf = _Sfe_FacturaIceCabeceraDto.cuf,
                                    Motivo = $"SIAT no recepciono la factura",
                                    CodUsuario = Principal.idUsuarioPrincipal
                                };
                                var anularesult = _GestorAnulaFactura.Insert(anular);
                                if (res.datoAdicional != null)
                                {
                                    /*imrpimir mensaje de error*/
                                    var resdatoAdicional = res.datoAdicional.ToString();
                                    // Only text with "[" after its first character is parsed as a
                                    // message list; for example, {"mensajesList":[...]} is parsed.
                                    // Text starting with "[" or without one gets the generic
                                    // message.
                                    int indx = resdatoAdicional.IndexOf("[");
                                    if (indx > 0)
                                    {
                                        DatosAdicionalError2Dto respXml = SerializarJson.DesSerializar<DatosAdicionalError2Dto>(resdatoAdicional);
                                        string msg = "";
                                        // Each returned message is shown in its own box, and the
                                        // invoice is not printed.
                                        foreach (MensajesListDto message in respXml.mensajesList)
                                        {
                                            msg += message.descripcion;
                                            MessageBox.Show(message.descripcion + ".\nLa factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("La factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }

                                    // The whole response object is logged under the post-send
                                    // phase, with a fixed note in the Cuf field.
                                    FacSeguimientoLogDto seg1 = new FacSeguimientoLogDto()
                                    {
                                        SucursalId = Convert.ToInt32(_CodSuc),
                                        NumeroFactura = Convert.ToInt32(numFactura),
                                        Proceso = (int)(proceso.FasePostEnvio_SIN),
                                        Cuf = "res: la factura no se imprimio  error:correcto false",
                                        mensaje = res
                                    };

                                    var resultseg1 = _GestorFacturas.InsertSeguimientoMensaje(seg1);
                                }
                                else
                                {
                                    // No datoAdicional at all: the response is logged and the user
                                    // sees error code -1.
                                    exitoRegisFactura = false;
                                    FacSeguimientoLogDto seg1 = new FacSeguimientoLogDto()
                                    {
                                        SucursalId = Convert.ToInt32(_CodSuc),
                                        NumeroFactura = Convert.ToInt32(numFactura),
                                        Proceso = (int)(proceso.FasePostEnvio_SIN),
                                        Cuf = "res: SIAT no damensaje de error",
                                        mensaje = res
                                    };

                                    var resultseg1 = _GestorFacturas.InsertSeguimientoMensaje(seg1);
                                    System.Windows.Forms.MessageBox.Show("Impuestos Internos no proporciono datos sobre el error. Codigo de Error -1.\nLa factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }

                                // Cleared on every rejected response, after the void and the log.
                                VentaConcluida = false;
                            }//Esto debe ir siempre

                        }
                        else
                        {
                            // Reached when the save did not succeed, or without SFE when the
                            // insert returned no rows; it follows any earlier failure message.
                            System.Windows.Forms.MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                            VentaConcluida = false;
                        }

                    }
                }
                catch (Exception e)
                {
                    // Shows the exception text, including the "Registre nuevamente" text rethrown
                    // by the inner handlers, and marks the sale as not concluded.
                    System.Windows.Forms.MessageBox.Show(e.Message);
                    VentaConcluida = false;
                }
            }
        }
    }
}
