/*
 * Records a table's (mesa) sale as an invoice, once for each row of dtDosificacionNueva. When
 * ActivaSFE is off, it makes one local insert. When it is on, the electronic path runs: get the
 * SIAT time, an invoice number and a CUF; build the request and XML; store the invoice; send it to
 * SIAT; then update the invoice or void it. The method reads form fields that it never fills, such
 * as _Sfe_FacturaIceCabeceraDto, _Sfe_FacturaIceDetalleDtos, _FacturDto and _MesasDtos. It also
 * reads fechaSin and res after ObtenerHORA and EnviaFacSIAT run inside a WaitWindow. _TipoEmision
 * and EnvioSFC switch the flow between online (1) and offline (2) emission, and VentaConcluida
 * reports the outcome.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using DataAccessLayer;
using DataAccessLayer.Pocos;
using CommonClass;
using BusinessLogic;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Newtonsoft.Json;
using System.Security.Cryptography.X509Certificates;
using CommonClass.Json;
namespace VelleLio.Alratia
{
    public partial class CamFrmFacturarMesa: Form
    {

        /// <summary>
        /// porcentaje is only passed on to llenaFacturDetalle and llenaFacturDetalleComboEspecial.
        /// Each exit either sets VentaConcluida or leaves it unchanged when Grilla has one row or
        /// fewer. An early return on the date check ends the whole method, including any remaining
        /// dosification rows, while other exceptions end only the current row's attempt.
        /// </summary>
        private void grabarFacturaCxc(double porcentaje )
        {
            double difer = TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text);
            string CO = "";
            double KDTO = 0;

            montoTarjeta = Convert.ToDouble(txtTarjetaBs.Text);
            // Cash is the amount handed over minus the card part. For example, 150 delivered with
            // 50 on card gives montoEfectivo = 100.
            montoEfectivo = Convert.ToDouble(txtEntregadoBs.Text) - Convert.ToDouble(txtTarjetaBs.Text);
            montoDescuento = Convert.ToDouble(txtDescuento.Text);
            // With SFE active, the dosification table is reloaded for the branch before each sale.
            // Otherwise the loop uses whatever dtDosificacionNueva already holds.
            if (ActivaSFE)
                dtDosificacionNueva = _InicioFacturacionControlador.ObtieneDosificacion(_CodSuc, true);

            // The whole recording sequence runs once per dosification row. With several rows, the
            // same grid is recorded several times, each time with that row's NIT, authorization
            // and company name.
            foreach (DataRow fila in dtDosificacionNueva.Rows)
            {
                string nit = fila["NIT"].ToString();
                // The authorization number is used for _ButtonVariable 1 or 2 in all cases, and
                // for 3, 4 or 6 only when CuentasporCobrarMesas.HabilitadoFacturacion is true.
                // Every other value leaves nroAuto empty, and the empty string flows into the
                // header, the detail tables and the later insert and dosification lookups.
                string nroAuto = _ButtonVariable == 1 || _ButtonVariable == 2 ||
                    ((_ButtonVariable == 3 || _ButtonVariable == 4 || _ButtonVariable == 6) && CuentasporCobrarMesas.HabilitadoFacturacion) ?
                    fila["NUM_AUTORIZACION"].ToString() : "";
                string razon = fila["EMPRESA"].ToString();
                string activEcono = fila["ACTECONOM"].ToString();
                string glosa = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));
                // The dgwDatos grid is reset to one row of 25 columns on every pass of the loop.
                dgwDatos.Cols = 25;
                dgwDatos.Rows = 1;

                // Each table starts from the controller's empty schema and is filled by its
                // helper. llenarFactur receives the discount, the empty CO code, the cash amount,
                // the authorization and nroMesa, so the amounts read above must be set before this
                // call.
                DataTable DTFactur = _TransferenciaControlador.FACTURDataTable();
                llenarFactur(montoDescuento, CO, montoEfectivo, nroAuto, DTFactur, nroMesa);

                DataTable DTFactur_deta = _TransferenciaControlador.FACTUR_DETALLEDataTable();

                // Both detail builders read the same Grilla and porcentaje, so regular lines and
                // special-combo lines are derived from one grid snapshot.
                llenaFacturDetalle(nroAuto, DTFactur_deta, Grilla, porcentaje);

                DataTable DTFactur_comb_espe = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();

                llenaFacturDetalleComboEspecial(nroAuto, DTFactur_comb_espe, Grilla, porcentaje);

                // The material-usage table and the table list (dtMesa) are prepared before any
                // insert, because both the local insert and the SFE dto carry them.
                DataTable DTMaterial = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                llenarMaterialUsoProduccion(DTMaterial, Grilla);
                llenarMesas(dtMesa);
                try
                {
                    // A grid with one row or fewer records nothing, shows no message and leaves
                    // VentaConcluida as it was.
                    if (Grilla.Rows > 1)
                    {
                        FacturaConIceDto facturaConIce = new FacturaConIceDto();
                        ResultadoDto resultado = new ResultadoDto();
                        DataTable resInserta = new DataTable();
                        GrabacionFacturaDto jsonGrabacion = new GrabacionFacturaDto();
                        GrabacionFacturaDto jsonGrabacion2 = new GrabacionFacturaDto();
                        string nroFacturaString = "";
                        // InsertEmitida tracks whether the invoice row was stored, and EnvioSFC
                        // tracks whether the SIAT time came back online. The later gate and the
                        // FacturaEmitidaDto values depend on both.
                        bool InsertEmitida = true;
                        bool EnvioSFC = true;
                        // Emission starts as online (1). Only the time-lookup failures below
                        // switch it to offline (2), and the value is then copied into the CUF, XML
                        // and request dtos.
                        _TipoEmision = 1;
                        if (!ActivaSFE)
                        {
                            // This is the local path without SFE. The final flag is false for
                            // _TipoMetodoPagoId 1 or 2 and true for any other method. The returned
                            // table's row count later decides whether the send-and-print stage
                            // runs.
                            resInserta = _FacturarControlador.InsertaFacturMesas(cuenta, DTFactur, DTFactur_deta, nroAuto, _CodSuc, TipoDouble(txtNetoPagar.Text),
                  txtNit.Text, false, DTMaterial, EstadisticaPresas(Grilla), 0, dtMesa, _TipoMetodoPagoId == 2 || _TipoMetodoPagoId == 1 ? false : true); //0 comanda
                        }
                        else
                        {
                            try
                            {
                                // ObtenerHORA runs behind a modal wait window capped at 10
                                // seconds. fechaSin is inspected right after the dialog closes.
                                using (var waitWindow = new WaitWindow(ObtenerHORA))
                                {
                                    waitWindow.MaxSegundos = 10;
                                    waitWindow.tituloWaitWindows = "Obteniendo la Fecha/Hora de SIAT";
                                    waitWindow.ShowDialog(this);
                                }

                                // If no time came back, the server time is used, marked as a
                                // successful transaction, and the sale switches to offline
                                // emission (EnvioSFC false, _TipoEmision 2).
                                if (fechaSin == null)
                                {
                                    fechaSin = new HoraFechaDto { fechaHora = _FechaHoraServidor, mensajesList = null, transaccion = true };
                                    EnvioSFC = false;
                                    _TipoEmision = 2;
                                }
                                else
                                {
                                    // A reply that reports a failed transaction also switches to
                                    // offline emission and replaces the SIAT time with the server
                                    // time, so fechaHora is always usable afterwards.
                                    if (!fechaSin.transaccion)
                                    {
                                        EnvioSFC = false;
                                        _TipoEmision = 2;
                                        if (!fechaSin.transaccion)
                                            fechaSin.fechaHora = _FechaHoraServidor;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception during the time lookup is treated like a missing
                                // reply: the sale goes offline and uses the server time, so the
                                // sale proceeds instead of failing.
                                EnvioSFC = false;
                                _TipoEmision = 2;
                                fechaSin = new HoraFechaDto() { fechaHora = _FechaHoraServidor, mensajesList = null, transaccion = true };
                            }
                            // Offline emission is refused when the server's date is earlier than
                            // WD_CONTROLFAC's date. For example, a control date of day 10 with a
                            // PC date of day 9 shows the error, sets VentaConcluida false and
                            // returns from the whole method. The same date is allowed.
                            if (_TipoEmision == 2 && _FechaHoraServidor.Date < Principal.WD_CONTROLFAC.Date)
                            {
                                MessageBox.Show("No se puede emitir la factura con una fecha anterior a " + Principal.WD_CONTROLFAC.Date + "\n\n Revise la Fecha de la PC ", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                VentaConcluida = false;
                                return;
                            }
                            else
                            {
                                // The invoice number and emission time are written into the shared
                                // header object before the CUF is requested, because both CUF
                                // requests read numeroFactura and fechaEmision from it.
                                nroFacturaString = _InicioFacturacionControlador.ObtieneNumFactura(_CodSuc, nroAuto, true);
                                ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).numeroFactura = nroFacturaString;
                                ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).fechaEmision = fechaSin.fechaHora;
                                // Copying the chosen time into _CufRequestDto and
                                // _FechaHoraServidor keeps every later timestamp of this sale
                                // equal to the emission time.
                                _CufRequestDto.FechaEnvio = fechaSin.fechaHora;
                                _FechaHoraServidor = fechaSin.fechaHora;
                            }
                            // The wrapper holds the same header and detail objects, so later edits
                            // made through facturaIceRequestDto.factura.cabecera also change
                            // _Sfe_FacturaIceCabeceraDto, which is stored and printed afterwards.
                            facturaConIce = new FacturaConIceDto
                            {
                                cabecera = _Sfe_FacturaIceCabeceraDto,
                                detalle = _Sfe_FacturaIceDetalleDtos
                            };
                            // resXML is cleared so a value from a previous sale cannot reach
                            // FacturaEmitidaDto. Each branch below either fills it or leaves it
                            // empty on purpose.
                            resXML = "";
                            // The ETAIL document sector uses the ICE request types. Every other
                            // sector converts the header and details into the compra-venta dtos.
                            // Both branches need a CUF and produce the XML differently.
                            if (Principal.WN_TIPDOCSECTOR == (int)(tipoDocSector.ETAIL))
                            {
                                string cuf = "";
                                GeneraCufRequestDto cufRequestDto = new GeneraCufRequestDto();

                                // The CUF request uses a fechaEnvio formatted with
                                // "yyyy-MM-ddTHH:mm:ss.fff", so a time of 14:05:09.1234567 is sent
                                // as "T14:05:09.123". Convert.ToInt32 on the invoice number throws
                                // if ObtieneNumFactura returned a non-numeric string.
                                cufRequestDto = new GeneraCufRequestDto
                                {
                                    nit = Convert.ToInt64(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).nitEmisor),
                                    fechaEnvio = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    tipoFactura = (int)(tipoDocFiscal.CON_DERECHO_A_CREDITO_FISCAL_O_NOTA_FISCAL),
                                    numeroFactura = Convert.ToInt32(nroFacturaString),
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoModalidad = Principal.WN_CODMODALIDAD,//Computarizada o En linea(Esta de acuerdo al momento de implementacion en el SIAT)
                                    codigoEmision = _TipoEmision,
                                    codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,//Del CUFD Activo
                                };

                                // The newer web API returns a response object whose codigoCuf is
                                // used. Otherwise the ICE endpoint returns the CUF as a plain
                                // string.
                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    GeneraCufNewResponseDto resultadocufnew = _FacturacionServices.GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(cufRequestDto);
                                    cuf = resultadocufnew.codigoCuf;
                                }
                                else
                                    cuf = _FacturacionServices.GeneraCufElectronicaIce<GeneraCufRequestDto, string>(cufRequestDto);

                                // An empty CUF throws here. This is outside the inner try blocks,
                                // so it is caught only by the outer catch: the message is shown,
                                // VentaConcluida becomes false and the loop moves to the next
                                // dosification row.
                                if (string.IsNullOrEmpty(cuf))
                                    throw new Exception("No se genero el codigo CUF correctamente, Registre nuevamente el pedido");

                                ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).cuf = cuf;

                                // The request repeats the active CUFD's branch, point of sale and
                                // control code. tipoFactura is Compra_Venta under computerized
                                // modality and Servicios otherwise.
                                facturaIceRequestDto = new FacturaIceRequestDto
                                {
                                    codigoAmbiente = Principal.WN_CODAMBIENTE,
                                    codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                    codigoEmision = _TipoEmision,
                                    codigoModalidad = Principal.WN_CODMODALIDAD,
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoPuntoVentaSpecified = true,
                                    codigoSistema = Principal.SistemasImpuestosInternosDto.CodigoSistema,
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    cufd = Principal.CufdActivoDto.CodigoCufd,
                                    cuis = Principal.CuisDto.CodigoCuis,//CUIS por sucursal por cajero en la sucursal de su creación (Obtenido de la tableta de autenticación )
                                    nit = Convert.ToInt64(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).nitEmisor),
                                    tipoFacturaDocumento = (int)(tipoDocFiscal.CON_DERECHO_A_CREDITO_FISCAL_O_NOTA_FISCAL),
                                    fechaEnvio = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    tipoFactura = Principal.WN_CODMODALIDAD == (int)(tipomodalidad.TIPOMODALIDAD_COMPUTARIZADA) ? (int)(tipoTransaccion.Compra_Venta) : (int)(tipoTransaccion.Servicios), //Venta = 1, CompraVenta = 6, CarteleraHablada = 7; Server = 2, Hoteleria = 3, Telecomunicaciones = 4, Educativo = 5, Alquileres = 6 en modalidad computarizada
                                    inicioTarjeta = txtNroTarjetaInicial.Text,
                                    finTarjeta = txtNroTarjetaFinal.Text,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,//Del CUFD
                                    empresa = Principal.WN_EMPRESASIN,
                                    factura = facturaConIce,
                                    cuf = cuf,
                                };
                                facturaIceRequestDto.fechaEnvio = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");

                                ((FacturaIceCabeceraDto)facturaIceRequestDto.factura.cabecera).fechaEmision = Convert.ToDateTime(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"));
                                ((FacturaIceCabeceraDto)facturaIceRequestDto.factura.cabecera).numeroFactura = nroFacturaString;
                                ((FacturaIceCabeceraDto)facturaIceRequestDto.factura.cabecera).codigoExcepcion = _TipoEmision == 1 ? _CodigoExcepcion.ToString() : ((int)(tipoExcepcion.TRANSACCION_NORMAL)).ToString();

                                // Only with the newer API and card payment is the card number
                                // built, by joining the first digits, eight zeros and the last
                                // digits. For example, "4551" and "1234" give 4551000000001234.
                                // Non-digit input or more than 19 digits makes Convert.ToInt64
                                // throw.
                                if (Principal.WL_WEBAPI_NEW)
                                    if (Convert.ToInt32(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).codigoMetodoPago) == (int)(metodopago.METODOPAGO_TARJETA))
                                        ((FacturaIceCabeceraDto)facturaIceRequestDto.factura.cabecera).numeroTarjeta =
                                            Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" + txtNroTarjetaFinal.Text.Trim());

                                // The XML request reuses the same facturaConIce and timestamps as
                                // the CUF request, so the XML describes exactly the invoice whose
                                // CUF was just generated.
                                GeneraXMLIceRequestDto generaXMLIceRequestDto = new GeneraXMLIceRequestDto();
                                generaXMLIceRequestDto = new GeneraXMLIceRequestDto
                                {
                                    codigoEmision = _TipoEmision,
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    cufd = Principal.CufdActivoDto.CodigoCufd,
                                    cuis = Principal.CuisDto.CodigoCuis,
                                    fechaEnvio = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,
                                    factura = facturaConIce
                                };
                                // With the newer API, this branch generates no XML, and resXML
                                // stays empty for FacturaEmitidaDto. With the older API, the ICE
                                // XML service must return non-empty XML or the sale is aborted
                                // through the outer catch.
                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    resXML = "";
                                }
                                else
                                {
                                    GeneraXMLResponseDto generaXMLResponseDto = _FacturacionServices.GeneraXMLElectronicaIce<GeneraXMLIceRequestDto, GeneraXMLResponseDto>(generaXMLIceRequestDto);
                                    resXML = generaXMLResponseDto.xml;
                                    if (string.IsNullOrEmpty(resXML))
                                        throw new Exception("No se genero el codigo XML correctamente, Registre nuevamente el pedido");
                                }
                            }
                            else
                            {
                                // This CUF request is built the same way as in the ETAIL branch.
                                // Only the older-API endpoint differs: GeneraCufComputarizada
                                // instead of GeneraCufElectronicaIce.
                                string cuf = "";
                                GeneraCufRequestDto cufRequestDto = new GeneraCufRequestDto();

                                cufRequestDto = new GeneraCufRequestDto
                                {
                                    nit = Convert.ToInt64(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).nitEmisor),
                                    fechaEnvio = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    tipoFactura = (int)(tipoDocFiscal.CON_DERECHO_A_CREDITO_FISCAL_O_NOTA_FISCAL),
                                    numeroFactura = Convert.ToInt32(nroFacturaString),
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoModalidad = Principal.WN_CODMODALIDAD,//Computarizada o En linea(Esta de acuerdo al momento de implementacion en el SIAT)
                                    codigoEmision = _TipoEmision,
                                    codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,//Del CUFD Activo
                                };
                                // With the newer API, both branches call GeneraCufNewComputarizada
                                // and read codigoCuf from its response.
                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    GeneraCufNewResponseDto resultadocufnew = _FacturacionServices.GeneraCufNewComputarizada<GeneraCufRequestDto, GeneraCufNewResponseDto>(cufRequestDto);
                                    cuf = resultadocufnew.codigoCuf;
                                }
                                else
                                    cuf = _FacturacionServices.GeneraCufComputarizada<GeneraCufRequestDto, string>(cufRequestDto);

                                if (string.IsNullOrEmpty(cuf))
                                    throw new Exception("No se genero el codigo CUF correctamente, Registre nuevamente el pedido");

                                ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).cuf = cuf;
                                // The ICE header is copied field by field into the compra-venta
                                // header, with Convert.ToInt32, ToInt64 and ToDecimal on the coded
                                // fields. A header value that cannot be converted throws and
                                // aborts this row. A null complemento becomes "".
                                FacturaCompraVentaCabeceraDto factura = new FacturaCompraVentaCabeceraDto
                                {
                                    cafc = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).cafc,
                                    codigoCliente = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).codigoCliente,
                                    codigoDocumentoSector = Convert.ToInt32(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).codigoDocumentoSector),
                                    codigoExcepcion = Convert.ToInt32(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).codigoExcepcion),
                                    codigoMetodoPago = Convert.ToInt32(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).codigoMetodoPago),
                                    codigoMoneda = Convert.ToInt32(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).codigoMoneda),
                                    codigoPuntoVenta = Convert.ToInt32(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).codigoPuntoVenta),
                                    codigoSucursal = Convert.ToInt32(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).codigoSucursal),
                                    codigoTipoDocumentoIdentidad = Convert.ToInt32(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).codigoTipoDocumentoIdentidad),
                                    complemento = string.IsNullOrEmpty(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).complemento) ? "" : ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).complemento,
                                    cuf = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).cuf,
                                    cufd = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).cufd,
                                    descuentoAdicional = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).descuentoAdicional,
                                    direccion = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).direccion,
                                    fechaEmision = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    leyenda = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).leyenda,
                                    montoGiftCard = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).montoGiftCard,
                                    montoTotal = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).montoTotal,
                                    montoTotalMoneda = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).montoTotalMoneda,
                                    montoTotalSujetoIva = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).montoTotalSujetoIva,
                                    municipio = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).municipio,
                                    nitEmisor = Convert.ToInt64(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).nitEmisor),
                                    nombreRazonSocial = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).nombreRazonSocial,
                                    numeroDocumento = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).numeroDocumento,
                                    numeroFactura = Convert.ToInt32(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).numeroFactura),
                                    numeroTarjeta = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).numeroTarjeta,
                                    razonSocialEmisor = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).razonSocialEmisor,
                                    telefono = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).telefono,
                                    tipoCambio = Convert.ToDecimal(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).tipoCambio),
                                    usuario = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).usuario,
                                };
                                // Each ICE detail maps to one compra-venta detail in the same
                                // order. IMEI and serial numbers are always null, and
                                // codigoProductoSin and unidadMedida are converted to int.
                                List<FacturaCompraVentaDetalleDto> detalles = new List<FacturaCompraVentaDetalleDto>();
                                foreach (Sfe_FacturaIceDetalleDto detalle in _Sfe_FacturaIceDetalleDtos)
                                {
                                    FacturaCompraVentaDetalleDto facturaDetalle1 = new FacturaCompraVentaDetalleDto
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
                                        unidadMedida = Convert.ToInt32(detalle.unidadMedida),
                                    };
                                    detalles.Add(facturaDetalle1);
                                }

                                // Unlike the ETAIL branch, this request carries a separate
                                // FacturaDto. Edits to its cabecera below do not reach
                                // _Sfe_FacturaIceCabeceraDto, which already holds the same number
                                // and CUF.
                                FacturaDto facturaDto = new FacturaDto
                                {
                                    cabecera = factura,
                                    detalle = detalles,
                                };

                                // nit here comes from the dosification row read at the top of the
                                // loop, not from the header's nitEmisor. tipoFactura comes from
                                // the WN_TIPOFACTURA setting instead of being derived from the
                                // modality.
                                facturaStandardRequestDto = new FacturaStandardRequestDto
                                {
                                    codigoAmbiente = Principal.WN_CODAMBIENTE,
                                    codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                                    codigoEmision = _TipoEmision,
                                    codigoModalidad = Principal.WN_CODMODALIDAD,
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoSistema = Principal.SistemasImpuestosInternosDto.CodigoSistema,
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    cufd = Principal.CufdActivoDto.CodigoCufd,
                                    cuis = Principal.CuisDto.CodigoCuis,//CUIS por sucursal por cajero en la sucursal de su creación (Obtenido de la tableta de autenticación )
                                    nit = Convert.ToInt64(nit),
                                    tipoFacturaDocumento = (int)(tipoDocFiscal.CON_DERECHO_A_CREDITO_FISCAL_O_NOTA_FISCAL),
                                    fechaEnvio = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    tipoFactura = Principal.WN_TIPOFACTURA,
                                    inicioTarjeta = txtNroTarjetaInicial.Text,
                                    finTarjeta = txtNroTarjetaFinal.Text,
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,//Del CUFD
                                    empresa = Principal.WN_EMPRESASIN,
                                    factura = facturaDto,
                                    codigoPuntoVentaSpecified = true,
                                    archivo = null,
                                    hashArchivo = null,
                                    cuf = cuf,
                                };
                                facturaStandardRequestDto.fechaEnvio = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                                // The copied header's emission date is re-set to the same
                                // millisecond-formatted string, so fechaEnvio and fechaEmision are
                                // identical text.
                                facturaStandardRequestDto.factura.cabecera.fechaEmision = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff");


                                facturaStandardRequestDto.factura.cabecera.numeroFactura = Convert.ToInt32(nroFacturaString);
                                // The exception code follows the same online and offline rule as
                                // the ETAIL branch, but here it is assigned as an int.
                                facturaStandardRequestDto.factura.cabecera.codigoExcepcion = _TipoEmision == 1 ? _CodigoExcepcion : (int)(tipoExcepcion.TRANSACCION_NORMAL);
                                if (Principal.WL_WEBAPI_NEW)
                                    if (Convert.ToInt32(((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).codigoMetodoPago) == (int)(metodopago.METODOPAGO_TARJETA))
                                        facturaStandardRequestDto.factura.cabecera.numeroTarjeta = Convert.ToInt64(txtNroTarjetaInicial.Text.Trim() + "00000000" + txtNroTarjetaFinal.Text.Trim());

                                //El metodo de pago tarjeta debera concatenar  "0000 00 00" entre el primer numero y segundo de tarjeta

                                GeneraXMLRequestDto generaXMLRequestDto = new GeneraXMLRequestDto();
                                // The XML request is assembled in both API modes, but only the
                                // newer-API path sends it.
                                generaXMLRequestDto = new GeneraXMLRequestDto
                                {
                                    codigoEmision = _TipoEmision,
                                    codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                                    codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                                    cufd = Principal.CufdActivoDto.CodigoCufd,
                                    cuis = Principal.CuisDto.CodigoCuis,
                                    fechaEnvio = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).fechaEmision.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                    codigoControl = Principal.CufdActivoDto.CodigoControl,
                                    factura = facturaDto
                                };

                                // With the newer API, the computerized XML service must return
                                // non-empty XML or the sale aborts through the outer catch. With
                                // the older API, resXML stays empty.
                                if (Principal.WL_WEBAPI_NEW)
                                {
                                    GeneraXMLResponseDto generaXMLResponseDto = _FacturacionServices.GeneraXMLComputarizada<GeneraXMLRequestDto, GeneraXMLResponseDto>(generaXMLRequestDto);
                                    resXML = generaXMLResponseDto.xml;
                                    if (string.IsNullOrEmpty(resXML))
                                        throw new Exception("No se genero el codigo XML correctamente, Registre nuevamente el pedido");
                                }
                                else
                                    resXML = "";
                            }

                            try
                            {
                                // res and SinRespuestaSIAT are cleared before sending, so the null
                                // check after EnviaFacSIAT reflects this sale and not a previous
                                // one.
                                res = null;
                                SinRespuestaSIAT = false;
                                // The return value of EstadisticaPresas is not kept here. The dto
                                // below passes the _EstadisticaPresasSaboresDtos field instead.
                                EstadisticaPresas(Grilla);
                                // The first FacturaEmitidaDto has no header id or reception code
                                // yet. TipoEmision is 1 and EnviadoSin is true only when the SIAT
                                // time came back online. After sending, it is replaced with the
                                // stored header id.
                                _FacturaEmitidaDto = new FacturaEmitidaDto
                                {
                                    FacturaCabeceraId = 0,
                                    Cuf = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).cuf,
                                    xml = resXML,
                                    CodigoRecepcion = "",
                                    TipoEmision = EnvioSFC ? (byte)(1) : (byte)(2),
                                    EnviadoSin = EnvioSFC ? true : false,
                                    CodigoExcepcion = _TipoEmision == 1 ? _CodigoExcepcion : (int)(tipoExcepcion.TRANSACCION_NORMAL)
                                };

                                // One dto carries the header, details, materials, statistics,
                                // table list, emitted-invoice data and CUF request, so
                                // InsertIceSecInvMesa can store the whole sale in a single call.
                                // The delivery numbers are 0 for table sales.
                                FacturacionIceSecInvMesaDto dto = new FacturacionIceSecInvMesaDto()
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
                                    // If this insert throws, the catch logs a follow-up row, shows
                                    // the error and throws again. That exception reaches the catch
                                    // of the enclosing try, which voids the invoice and logs again
                                    // before rethrowing to the outer catch.
                                    resultado = _GestorFacturas.InsertIceSecInvMesa(dto);
                                }
                                catch (Exception ex)
                                {
                                    // Clearing InsertEmitida here keeps the send stage from
                                    // running even if a later path were to reach the gate.
                                    InsertEmitida = false;
                                    FacturaResponseDto facturares = new FacturaResponseDto();
                                    facturares.correcto = false;
                                    facturares.notificacion = "ERROR  No se registro la venta";
                                    string mensaje = ex.Message;
                                    // The follow-up log keeps at most 90 characters of a long
                                    // message. For example, a 120-character message is cut to its
                                    // first 90, while messages up to 91 characters pass unchanged.
                                    mensaje = mensaje.Length > 91 ? mensaje.Substring(0, 90) : mensaje;
                                    FacSeguimientoLogDto facSeguimientoLogDto = new FacSeguimientoLogDto
                                    {
                                        SucursalId = Convert.ToInt32(_CodSuc),
                                        NumeroFactura = Convert.ToInt32(nroFacturaString),
                                        Proceso = (int)(proceso.FasePostEnvio_SIN),
                                        Cuf = mensaje,
                                        mensaje = facturares
                                    };
                                    // The truncated error text is stored in the log's Cuf field,
                                    // and the notification goes into mensaje as a
                                    // FacturaResponseDto with correcto false.
                                    ResultadoDto resultadosegumiento = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto);
                                    MessageBox.Show("No se registro la factura, por favor revise.  \n" + ex.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    // The rethrow carries a generic message, so the user sees the
                                    // detailed text only in the message box just shown.
                                    throw new Exception("No se registro la factura, por favor revise. Registre nuevamente ");
                                }

                                // Success == 0 marks a stored sale. A null result or any other
                                // Success value leaves InsertEmitida false, and the gate below
                                // then shows the control-code error instead of sending.
                                if (resultado != null)
                                {
                                    if (resultado.Success == 0)
                                    {
                                        InsertEmitida = true;
                                        // Data is a JSON list of GrabacionFacturaDto, and only its
                                        // first element is used. FirstOrDefault gives null when
                                        // the list is empty, and jsonGrabacion is read again when
                                        // printing, updating and voiding.
                                        jsonGrabacion = CommonClass.Json.SerializarJson.DesSerializar<List<GrabacionFacturaDto>>(resultado.Data).FirstOrDefault();

                                        // An offline sale is still stored and sent, but the
                                        // cashier is warned that it was recorded with offline
                                        // emission.
                                        if (!EnvioSFC)
                                        {
                                            MessageBox.Show("Se registro la factura como tipo de emision OFFLINE, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        // The pre-send digital copy is produced only for cash,
                                        // card and between-accounts payments, and only with a
                                        // thermal printer and SFE active.
                                        if (_TipoMetodoPagoId == (int)(metodopago.METODOPAGO_EFECTIVO)
                                            || _TipoMetodoPagoId == (int)(metodopago.METODOPAGO_TARJETA)
                                            || _TipoMetodoPagoId == (int)(metodopago.METODOPAGO_ENTRE_CUENTAS))
                                        {
                                            if (_ImpTermica)
                                            {
                                                if (Principal.ActivaSFE)
                                                {

                                                    // ObtieneSucII must return at least one row, because
                                                    // column 1 of the first row is read below. An empty
                                                    // table throws, and the catch of the enclosing try
                                                    // voids the invoice.
                                                    DataTable dtdatos = _FacturarControlador.ObtieneSucII(_CodSuc);
                                                    FacturaImpresionDto respIMp = new FacturaImpresionDto();
                                                    DatosComplementoImpresionDto dto2 = new DatosComplementoImpresionDto()
                                                    {
                                                        Anulado = false,
                                                        Comanda = jsonGrabacion.Comanda,
                                                        Copia = false,
                                                        Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                        ImprimeHora = true,
                                                        NombreEmpresa = razon,
                                                        PuntoVenta = _PuntoV,
                                                        ReimprimirFactura = false,
                                                        UrlParaQr = Principal.WN_CODAMBIENTE == 1 ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                        DescuentoAdicional = _DescuentoAdicional
                                                    };
                                                    // The print model is built from the shared
                                                    // facturaConIce, the company and branch data, and
                                                    // the unit lists, with true as the final argument.
                                                    // The post-send print below passes false.
                                                    respIMp = CommonClass.Funciones.ImpresionFacturaSfe(facturaConIce, Principal.DatosEmpresaDto, Principal.DatosSucursalDto,
                                                          dto2, Principal.HomologacionUnidadDescripcionDtos, Principal._ObtenerUnidadesConProductoDtos, _FuenteFactura, _TipoEmision, true);
                                                    string fecha = jsonGrabacion.Fecha.ToString("yyyyMMdd");
                                                    string numfac = jsonGrabacion.NumeroFactura.ToString();
                                                    string autori = jsonGrabacion.NroAutorizacion;
                                                    string nombra = jsonGrabacion.NombreRazonSocial.ToString();
                                                    // These values are read from the stored sale, whose
                                                    // date, number and authorization come from the
                                                    // database reply rather than from the form.
                                                    string emprezas = dtdatos.Rows[0][1].ToString();

                                                    string dFecha = jsonGrabacion.Fecha.ToString();

                                                    // The font is created from the embedded
                                                    // RecursoNew.lucon bytes with Cp1252 encoding and
                                                    // embedding on, so the PDF does not depend on a font
                                                    // installed on the PC.
                                                    iTextSharp.text.pdf.BaseFont fuente = iTextSharp.text.pdf.BaseFont.CreateFont("lucon.ttf", "Cp1252", true, true, RecursoNew.lucon, null);
                                                    // The digital copy is written under WC_DIR_COPIA. It
                                                    // is named from the stored date and number, the CUF
                                                    // and the authorization, and the e-mail step later
                                                    // attaches a PDF from that directory.
                                                    CommonClass.Funciones.generaCopiaDigitalSfe(jsonGrabacion.Fecha, jsonGrabacion.NumeroFactura, _FacturaEmitidaDto.Cuf, respIMp, Principal.WC_DIR_COPIA, nroAuto, fuente);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A reply with a non-zero Success means nothing was
                                        // stored. The gate below then fails, shows the
                                        // control-code message and leaves VentaConcluida false.
                                        InsertEmitida = false;
                                        MessageBox.Show("No se registro la factura, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }

                                }
                                else
                                {
                                    // A null result is handled the same way as a failed insert: no
                                    // send, no print, and VentaConcluida false.
                                    InsertEmitida = false;
                                    MessageBox.Show("No se registro la factura, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            catch (Exception ex)
                            {
                                InsertEmitida = false;
                                // When the sale was already stored, a void record is created with
                                // its branch, header id and CUF, and the reason that SIAT did not
                                // receive it. The void date comes from the server, not from the
                                // PC.
                                if (jsonGrabacion != null)
                                {
                                    AnulaFacturaDto anulaFacturaDto = new AnulaFacturaDto
                                    {
                                        SucursalId = jsonGrabacion.SucursalId,
                                        FacturaCabeceraId = jsonGrabacion.FacturaCabeceraId,
                                        FechaAnulacion = ConfigControlador.ObtieneFechaHoraServidor(),
                                        cuf = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).cuf,
                                        Motivo = "SIAT no recepciono la factura",
                                        CodUsuario = Principal.idUsuarioPrincipal,
                                    };
                                    ResultadoDto resultadoanula = _GestorAnulaFactura.Insert(anulaFacturaDto);
                                }

                                // The log entry has the same layout as the one written when the
                                // insert fails: the truncated message goes into Cuf, and the phase
                                // is FasePostEnvio_SIN.
                                FacturaResponseDto facturares = new FacturaResponseDto();
                                facturares.correcto = false;
                                facturares.notificacion = "ERROR  No se registro la venta";
                                string mensaje = ex.Message;
                                mensaje = mensaje.Length > 91 ? mensaje.Substring(0, 90) : mensaje;
                                FacSeguimientoLogDto facSeguimientoLogDto = new FacSeguimientoLogDto
                                {
                                    SucursalId = Convert.ToInt32(_CodSuc),
                                    NumeroFactura = Convert.ToInt32(nroFacturaString),
                                    Proceso = (int)(proceso.FasePostEnvio_SIN),
                                    Cuf = mensaje,
                                    mensaje = facturares
                                };
                                ResultadoDto resultadosegumiento = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto);
                                MessageBox.Show("No se registro la factura, por favor revise.  \n" + ex.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                // The rethrow reaches the outer catch, which shows this message
                                // and sets VentaConcluida false before the next dosification row.
                                throw new Exception("No se registro la factura, por favor revise. Registre nuevamente "); ;
                            }

                        }

                        // Sending and printing start only if the invoice was stored: a Success of
                        // 0 under SFE, or at least one returned row from the local insert.
                        // Otherwise the control-code error is shown.
                        if (InsertEmitida && (ActivaSFE ? resultado.Success == 0 : resInserta.Rows.Count > 0))
                        {
                            // EnviaFacSIAT runs in a modal wait window limited to WN_TIMEOUTHILO
                            // seconds, on both the SFE and the local path. res is read once the
                            // dialog closes.
                            using (var waitWindow = new WaitWindow(EnviaFacSIAT))
                            {
                                waitWindow.MaxSegundos = Principal.WN_TIMEOUTHILO;
                                waitWindow.tituloWaitWindows = "Enviando Factura a SIAT";
                                waitWindow.ShowDialog(this);
                                // For an online invoice with no reply within the timeout, a
                                // successful reply with code 908 is synthesized. SinRespuestaSIAT
                                // is set, and the sale completes instead of being voided. An
                                // offline invoice with no reply is kept as offline, with no
                                // additional data.
                                if (res == null && _TipoEmision == 1)
                                {
                                    SinRespuestaSIAT = true;
                                    res = new FacturaResponseDto();
                                    res.correcto = true;
                                    res.codigoResultado = 908;
                                }
                                else if (res == null)
                                {
                                    res = new FacturaResponseDto();
                                    res.correcto = true;
                                }
                            }
                            // A correct reply, including the synthesized replies above, updates
                            // the emitted invoice and the table. A reply that is not correct voids
                            // the stored invoice in the else branch.
                            if (res.correcto)
                            {

                                if (resultado != null)
                                {
                                    // With no extra data, the invoice is updated with an empty
                                    // reception code, the locally built XML and EnviadoSin false.
                                    // This also covers the synthesized no-reply cases.
                                    if (res.datoAdicional == null)
                                    {
                                        _FacturaEmitidaDto = new FacturaEmitidaDto
                                        {
                                            FacturaCabeceraId = jsonGrabacion.FacturaCabeceraId,
                                            CodigoRecepcion = "",
                                            xml = resXML,
                                            SucursalId = jsonGrabacion.SucursalId,
                                            EnviadoSin = false
                                        };
                                    }
                                    else
                                    {
                                        // The extra data is JSON holding the reception code and
                                        // the XML as returned. A null code becomes "", and
                                        // EnviadoSin again follows EnvioSFC.
                                        string datoRespuesta = res.datoAdicional.ToString();
                                        DatoAdicionalCorrectoDto datoAdicional = CommonClass.Json.SerializarJson.DesSerializar<DatoAdicionalCorrectoDto>(datoRespuesta);
                                        _FacturaEmitidaDto = new FacturaEmitidaDto
                                        {
                                            FacturaCabeceraId = jsonGrabacion.FacturaCabeceraId,
                                            CodigoRecepcion = string.IsNullOrEmpty(datoAdicional.codigoRecepcion) ? "" : datoAdicional.codigoRecepcion,
                                            xml = datoAdicional.xml,
                                            SucursalId = jsonGrabacion.SucursalId,
                                            EnviadoSin = EnvioSFC ? true : false
                                        };
                                    }
                                }

                                // resultado is overwritten here and again after the table update,
                                // so the Success check further down reflects the table update, not
                                // the first insert.
                                resultado = _GestorFacturas.UpdateFacEmitida(_FacturaEmitidaDto);

                                // The table-update dto carries only the account, header, invoice
                                // and table list, because the details and materials were stored
                                // with the first insert.
                                FacturacionIceSecInvMesaDto facturacion = new FacturacionIceSecInvMesaDto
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
                                    // A throw from the table update is logged and shown, then
                                    // rethrown to the outer catch, because this code is outside
                                    // the inner try. The invoice is not voided on this path.
                                    resultado = _GestorFacturas.UpdateRegMesaSecInvMesa(facturacion);
                                }
                                catch (Exception ex)
                                {
                                    // This log entry uses the same 90-character truncation and
                                    // phase as the insert failure, with its own notification text
                                    // for a failed update.
                                    FacturaResponseDto facturares = new FacturaResponseDto();
                                    facturares.correcto = false;
                                    facturares.notificacion = "ERROR  No se realizo update";
                                    string mensaje = ex.Message;
                                    mensaje = mensaje.Length > 91 ? mensaje.Substring(0, 90) : mensaje;
                                    FacSeguimientoLogDto facSeguimientoLogDto = new FacSeguimientoLogDto
                                    {
                                        SucursalId = Convert.ToInt32(_CodSuc),
                                        NumeroFactura = Convert.ToInt32(nroFacturaString),
                                        Proceso = (int)(proceso.FasePostEnvio_SIN),
                                        Cuf = mensaje,
                                        mensaje = facturares
                                    };
                                    ResultadoDto resultadosegumiento = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto);
                                    MessageBox.Show("No se registro la factura, por favor revise.  \n" + ex.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    // Execution stops before printing, so the invoice stays stored
                                    // and sent while VentaConcluida is set false by the outer
                                    // catch.
                                    throw new Exception("No se registro la factura, por favor revise. Registre nuevamente ");
                                }

                                int nrcomanda = 0;
                                if (InsertEmitida)
                                {
                                    // Either a non-empty local insert result or a successful table
                                    // update lets printing data be prepared. VentaConcluida
                                    // becomes true whenever InsertEmitida holds, even if this
                                    // check fails.
                                    if ((resInserta.Rows.Count > 0 || resultado.Success == 0) )
                                    {
                                        DataTable dtdatos = null;

                                        // Under SFE, the order (comanda) number and invoice time
                                        // come from the stored sale. The local path reads the
                                        // comanda from gridDetalle cell (1, 15) and the time from
                                        // column 8 of the insert result.
                                        if (ActivaSFE)
                                        {
                                            NumComanda = jsonGrabacion.Comanda;
                                            HoraFactura = jsonGrabacion.FechaEmision;
                                        }
                                        else
                                        {
                                            // int.Parse throws if that grid cell is empty or not a
                                            // number. The outer catch then reports it after the
                                            // invoice was already stored.
                                            NumComanda = int.Parse(gridDetalle.Cell(1, 15).Text);
                                            HoraFactura = Convert.ToDateTime(resInserta.Rows[0][8].ToString());
                                        }

                                        // Branch data, dosification by authorization, and cashier
                                        // name are loaded here. Only dtdatos is read again below,
                                        // for the e-mail footer.
                                        dtdatos = _FacturarControlador.ObtieneSucII(_CodSuc);
                                        DataTable DataRucDir = _FacturarControlador.ObtieneDosificacion(_CodSuc, Convert.ToString(nroAuto));
                                        DataTable NombreCajero = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                                        DataTable dtDetalle;
                                        // The detail layout flag is true once the server date has
                                        // reached _FechaImplementacionSFV, and false before that
                                        // date.
                                        if (_FechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor())
                                            dtDetalle = CrearDetalle(Grilla, DTFactur_deta, true);
                                        else
                                            dtDetalle = CrearDetalle(Grilla, DTFactur_deta, false);

                                        DataTable dtdatos1 = new DataTable();
                                        string direccion = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
                                        string telefono = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));



                                        // The invoice number shown to the user is the stored
                                        // number under SFE. On the local path it is column 2 of
                                        // the insert result plus one, so a value of 41 displays as
                                        // "42".
                                        txtFactura.Text = ActivaSFE ? jsonGrabacion.NumeroFactura.ToString() : (int.Parse(resInserta.Rows[0][2].ToString()) + 1).ToString();
                                        FacturaImpresionDto respIM = new FacturaImpresionDto();
                                        // The post-send print model and the e-mail are produced
                                        // only with a thermal printer and SFE active.
                                        if (_ImpTermica)
                                        {

                                            if (Principal.ActivaSFE)
                                            {
                                                DatosComplementoImpresionDto datosComplementoImpresion = new DatosComplementoImpresionDto()
                                                {
                                                    Anulado = false,
                                                    Comanda = jsonGrabacion.Comanda,
                                                    Copia = false,
                                                    Glosamultiple = Convert.ToBoolean(_GlosaMultiple),
                                                    ImprimeHora = true,
                                                    NombreEmpresa = razon,
                                                    PuntoVenta = _PuntoV,
                                                    ReimprimirFactura = false,
                                                    UrlParaQr = Principal.WN_CODAMBIENTE == 1 ? Principal.WC_URL_QR : Principal.WC_URL_QR_PRUE,
                                                    DescuentoAdicional = _DescuentoAdicional,
                                                    ComplementoCI = txtComplementoCi.Text.Trim()
                                                };
                                                // This second print model also carries the CI
                                                // complement typed on the form, and it passes false
                                                // as the final flag.
                                                respIM = CommonClass.Funciones.ImpresionFacturaSfe(facturaConIce, Principal.DatosEmpresaDto, Principal.DatosSucursalDto,
                                                      datosComplementoImpresion, Principal.HomologacionUnidadDescripcionDtos, Principal._ObtenerUnidadesConProductoDtos, _FuenteFactura, _TipoEmision, false);
                                                string fecha = jsonGrabacion.Fecha.ToString("yyyyMMdd");
                                                string numfac = jsonGrabacion.NumeroFactura.ToString();
                                                string autori = jsonGrabacion.NroAutorizacion;
                                                string nombra = jsonGrabacion.NombreRazonSocial.ToString();
                                                string emprezas = dtdatos.Rows[0][1].ToString();
                                                string dFecha = jsonGrabacion.Fecha.ToString();

                                                // An XML file and an e-mail are produced only when
                                                // an e-mail address was typed.
                                                if (!string.IsNullOrEmpty(txtEmail.Text))
                                                {
                                                    // The XML path is WC_DIR_COPIA, then the stored date
                                                    // as yyyyMMdd, then authorization_number.xml. For
                                                    // example, authorization 123 and number 45 give
                                                    // "...\\<yyyyMMdd>\\123_45.xml". File.CreateText
                                                    // replaces an existing file and throws if the date
                                                    // folder is missing.
                                                    String rutaXml = Principal.WC_DIR_COPIA + "\\" + fecha + "\\" + autori + "_" + numfac + ".xml";
                                                    StreamWriter writer = File.CreateText(rutaXml);
                                                    writer.Write(resXML);
                                                    writer.Close();
                                                    String rutaPdf = Principal.WC_DIR_COPIA + "\\" + fecha + "\\" + autori + "_" + numfac + ".pdf";
                                                    // The mail body names the customer, company, invoice
                                                    // number and emission date. The footer adds the
                                                    // branch text from dtdatos. The PDF and XML paths
                                                    // are attached, and the server time and the
                                                    // configured sender, password, host and port are
                                                    // passed along.
                                                    CommonClass.Funciones.EnviaMailSfe(
                                                        "\n          " + nombra + " " +
                                                                           "\n\nLa empresa " + razon + " ha generado su factura. " +
                                                                           "\n     Razón Social: " + nombra +
                                                                            "\n     Nro.: " + numfac + " " +
                                                                            "\n     Fecha Emisión:  " + dFecha, razon + "\n" + emprezas + "\n\n",
                                                                            BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor(), Principal.WC_MAIL_DE,
                                                                           txtEmail.Text.Trim(),
                                                                               "Factura Electronica Emitida",
                                                                               Principal.WC_PASS_MAIL, Principal.WC_HOST_SMPT, Principal.WC_MAIL_PUERTO, rutaPdf, rutaXml);

                                                }
                                            }
                                        }
                                    }

                                    // The sale counts as concluded once the invoice was stored and
                                    // the reply was correct, whether or not the print and e-mail
                                    // steps ran.
                                    VentaConcluida = true;
                                }
                            }
                            else
                            {
                                // A reply that is not correct voids the stored invoice with the
                                // same reason text used after a failed insert. On the local path,
                                // the ids come from the empty GrabacionFacturaDto created at the
                                // start.
                                InsertEmitida = false;
                                AnulaFacturaDto anulaFacturaDto = new AnulaFacturaDto
                                {
                                    SucursalId = jsonGrabacion.SucursalId,
                                    FacturaCabeceraId = jsonGrabacion.FacturaCabeceraId,
                                    FechaAnulacion = ConfigControlador.ObtieneFechaHoraServidor(),
                                    cuf = ((FacturaIceCabeceraDto)_Sfe_FacturaIceCabeceraDto).cuf,
                                    Motivo = "SIAT no recepciono la factura",
                                    CodUsuario = Principal.idUsuarioPrincipal,
                                };
                                ResultadoDto resultadoanula = _GestorAnulaFactura.Insert(anulaFacturaDto);
                                // When SIAT sent extra data, its errors are shown and the whole
                                // reply is logged in the result phase. Without extra data, a
                                // generic code -1 message is shown instead.
                                if (res.datoAdicional != null)
                                {
                                    string strResultado = res.datoAdicional.ToString();

                                    // Only text with a "[" after its first character is parsed as
                                    // an error list. For example, "{...\"mensajesList\":[...]}" is
                                    // parsed, while text starting with "[" or containing none
                                    // falls to the generic message.
                                    int corchete = strResultado.IndexOf("[");
                                    if (corchete > 0)
                                    {
                                        DatosAdicionalError2Dto dto2 =
                                                CommonClass.Json.SerializarJson.DesSerializar<DatosAdicionalError2Dto>(strResultado);
                                        string errorr = "";
                                        // Each SIAT message opens its own box. The concatenated
                                        // errorr text is not shown or logged afterwards.
                                        foreach (var errores in dto2.mensajesList)
                                        {
                                            errorr += errores.descripcion;
                                            MessageBox.Show(errores.descripcion + ".\nLa factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("La factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    // The log for this phase stores the whole FacturaResponseDto
                                    // as mensaje and a fixed note in the Cuf field.
                                    FacSeguimientoLogDto facSeguimientoLogDto = new FacSeguimientoLogDto
                                    {
                                        SucursalId = Convert.ToInt32(_CodSuc),
                                        NumeroFactura = Convert.ToInt32(nroFacturaString),
                                        Proceso = (int)(proceso.FaseResultadoEnvio),
                                        Cuf = "res: la factura no se imprimio  error:correcto false",
                                        mensaje = res
                                    };
                                    ResultadoDto resultadosegumiento = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto);

                                }
                                else
                                {
                                    // This case has no extra data from SIAT, so the log keeps only
                                    // the bare reply with a fixed note.
                                    InsertEmitida = false;
                                    FacSeguimientoLogDto facSeguimientoLogDto = new FacSeguimientoLogDto
                                    {
                                        SucursalId = Convert.ToInt32(_CodSuc),
                                        NumeroFactura = Convert.ToInt32(nroFacturaString),
                                        Proceso = (int)(proceso.FaseResultadoEnvio),
                                        Cuf = "res: SIAT no damensaje de error",
                                        mensaje = res
                                    };
                                    ResultadoDto resultadosegumiento = _GestorFacturas.InsertSeguimientoMensaje(facSeguimientoLogDto);
                                    // The invoice has already been voided above, so the user is
                                    // told it will not be printed.
                                    MessageBox.Show("Impuestos Internos no proporciono datos sobre el error. Codigo de Error -1" + ".\nLa factura no se imprimira porque no es valida", "mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                // An invoice that was voided after sending always leaves the sale
                                // unconcluded, so the form can let the user retry.
                                VentaConcluida = false;
                            }
                        }
                        else
                        {
                            // This message appears whenever the invoice was not stored or the
                            // local insert returned no rows, whatever the actual cause.
                            MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                            VentaConcluida = false;
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Any exception that reaches here shows its message and marks the sale
                    // unconcluded. The foreach then continues with the next dosification row, if
                    // there is one.
                    MessageBox.Show(ex.Message);
                    VentaConcluida = false;
                }
            }
        }
    }
}
