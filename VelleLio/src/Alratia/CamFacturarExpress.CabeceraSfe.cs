/*
 * Builds the invoice header for an express sale. It first adds one row to the caller's DataTable.
 * When ActivaSFE is set, it also fills three form fields: _FacturDto, _CufRequestDto and
 * _Sfe_FacturaIceCabeceraDto. Amounts come from per-company fields of the partial form, and a sale
 * type of "CUENTAS POR COBRAR" (credit sale) changes how cash, change and receivable are split.
 * Consumption type, delivery data, invoice number, CAFC and emission date are read from
 * FacturacionBarras when both _VentascodigoBarra and Principal.codigoBarraSinMostrador are true,
 * and from CamFacturacionExpress otherwise. The row is added before the DTOs are built, so an
 * exception in the later part leaves the row in the table.
 */
namespace VelleLio.Alratia
{
    using BusinessLogic;
    using CommonClass;
    using DataAccessLayer;
    using DataAccessLayer.Pocos;
    using DataAccessLayer.Pocos.Facturacion_SFE;
    using VelleLio;
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    public partial class CamFacturarExpress : Form
    {
        #region Eventos SFE
        /// <summary>
        /// DESCUENTO and EFECTIVO are the discount and the cash received, and dtFACTUR must already
        /// contain every column named below, because the DataRow indexer throws ArgumentException
        /// for an unknown column. The row and the DTOs draw on the same form state, but their
        /// amount rules differ, so a change to one side does not carry over to the other.
        /// </summary>
        void llenarFactur(double DESCUENTO, String COD_DESCUENTO, double EFECTIVO, string num_autorizacion, DataTable dtFACTUR)
        {
            DataRow newRow = dtFACTUR.NewRow();
            newRow["NUM_AUTORIZACION"] = num_autorizacion;
            newRow["FACTURA"] = 0;
            newRow["COMANDA"] = NumComanda;
            newRow["FECHA"] = _FechaHoraServidor;
            newRow["COD_SUCURSAL"] = _CodSuc;
            newRow["COD_CLIENTE"] = Cod_Cliente;
            newRow["COD_CONTROL"] = "";
            // With more than one company, cash is the company's noted amount minus the mixed
            // receivable part; for example, _AnotadoEmpresa 100 and montoCxcMixta 30 give EFECTIVO
            // 70.
            if (contadorEmpresas > 1)
            {
                if (tipoventa == "CUENTAS POR COBRAR")
                {
                    newRow["EFECTIVO"] = 0;
                    newRow["CAMBIO"] = 0;
                }
                else
                {
                    newRow["EFECTIVO"] = (object)((decimal)_AnotadoEmpresa - (decimal)montoCxcMixta);
                    newRow["CAMBIO"] = (object)(decimal)TipoDouble(txtCambio.Text);
                }
            }
            else
            {
                if (tipoventa == "CUENTAS POR COBRAR")
                {
                    newRow["CAMBIO"] = 0;
                    newRow["EFECTIVO"] = 0;
                }
                else
                {
                    newRow["CAMBIO"] = (object)(decimal)TipoDouble(txtCambio.Text);
                    newRow["EFECTIVO"] = (object)(decimal)EFECTIVO;
                }
            }

            // For a credit sale, ANOTADO holds the mixed receivable amount, and COBRADO and
            // CUENTAS_X_COBRAR both hold the receivable net of the company discount; for example,
            // 80 − 5 gives 75. For other sales the receivable column is 0 and the mixed receivable
            // amount is subtracted from the noted and collected amounts.
            if (tipoventa == "CUENTAS POR COBRAR")
            {
                newRow["ANOTADO"] = (object)(decimal)this.montoCxcMixta;
                newRow["COBRADO"] = (object)((decimal)_CxCobrarEmpresa - (decimal)_DescuentoEmpresa);
                newRow["CUENTAS_X_COBRAR"] = (object)((decimal)_CxCobrarEmpresa - (decimal)_DescuentoEmpresa);
            }
            else
            {
                newRow["ANOTADO"] = (object)((decimal)_AnotadoEmpresa - (decimal)this.montoCxcMixta);
                newRow["COBRADO"] = (object)((decimal)_CobradoEmpresas - (decimal)montoCxcMixta);
                newRow["CUENTAS_X_COBRAR"] = 0.0;
            }
            newRow["VALES"] = (object)(decimal)this._ValesEmpresas;
            // Card payments are recorded as zero on credit sales.
            newRow["TARJETA"] = tipoventa == "CUENTAS POR COBRAR" ? (object)0.0M : (object)(decimal)_TarjetaEmpresa;
            newRow["DESCUENTO"] = (object)(decimal)DESCUENTO;
            newRow["NOMBRE"] = txtRazonSocial.Text;


            // The local/takeaway flag ("L" or "P") comes from whichever sales form is active,
            // using the same test that later picks the invoice number and CAFC.
            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                if (FacturacionBarras.LocalLLevar)
                    newRow["TIPO_CONSUMO"] = "L";
                else
                    newRow["TIPO_CONSUMO"] = "P";
            }
            else
            {
                if (CamFacturacionExpress.LocalLLevar)
                    newRow["TIPO_CONSUMO"] = "L";
                else
                    newRow["TIPO_CONSUMO"] = "P";
            }
            newRow["VALE"] = _Vale;
            newRow["NUM_CANJE"] = 0;
            newRow["COD_DESCUENTO"] = COD_DESCUENTO;
            newRow["COD_USUARIO"] = Principal.idUsuarioPrincipal;
            newRow["NIT"] = numero_4.Text;
            newRow["JORNALIZACION"] = 0;
            newRow["FECHA_HORA_JORNALIZACION"] = this._FechaHoraServidor;
            newRow["FECHA_HORA_REGISTRO"] = this._FechaHoraServidor;
            newRow["ESTADO"] = "";
            newRow["JORNALIZADO"] = false;
            newRow["COD_REFERENCIA"] = _Cod_Referencia;
            // An empty _Cod_Vale is stored as 0; any other text that is not numeric makes
            // Convert.ToDecimal throw FormatException.
            newRow["COD_VALE"] = _Cod_Vale == "" ? 0 : Convert.ToDecimal(_Cod_Vale);
            newRow["COD_PUNTO_DE_VENTA"] = _CodPuntoVenta;
            // int.Parse throws if _NumHabilitacionCajero is not integer text, and the row is then
            // never added.
            newRow["NRO_HABILITACION_CAJERO"] = (object)int.Parse(_NumHabilitacionCajero);
            newRow["MONEDA"] = _Moneda;
            newRow["COBRADO_USD"] = (object)(decimal)((TipoDouble(txtTotal.Text) - DESCUENTO) / CotizacionDolar);
            // USD collected is the amount divided by CotizacionDolar. On a credit sale it uses the
            // mixed receivable minus the discount. Otherwise it uses total − mixed receivable −
            // discount; for example, (140 − 40 − 10) / 7 ≈ 12.857. A zero rate gives an infinite
            // double, and the decimal cast then throws OverflowException.
            if (tipoventa == "CUENTAS POR COBRAR")
            {
                newRow["COBRADO_USD"] = (object)(decimal)((montoCxcMixta - DESCUENTO) / CotizacionDolar);
                newRow["COD_USUARIO_VENTA"] = (object)(CodCxC);
            }
            else
            {
                newRow["COBRADO_USD"] = (object)(decimal)((TipoDouble(txtTotal.Text) - montoCxcMixta - DESCUENTO) / CotizacionDolar);
                newRow["COD_USUARIO_VENTA"] = (object)("");
            }
            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                if (FacturacionBarras.varDelivery)
                {
                    newRow["COD_DELIVERY"] = FacturacionBarras.varCodigo;
                    newRow["N_DIRECCION"] = FacturacionBarras.varNDireccion;
                }
                else
                {
                    newRow["COD_DELIVERY"] = "";
                    newRow["N_DIRECCION"] = 0;
                }
            }
            else
            {
                if (CamFacturacionExpress.varDelivery)
                {
                    newRow["COD_DELIVERY"] = CamFacturacionExpress.varCodigo;
                    newRow["N_DIRECCION"] = CamFacturacionExpress.varNDireccion;
                }
                else
                {
                    newRow["COD_DELIVERY"] = "";
                    newRow["N_DIRECCION"] = 0;
                }
            }
            newRow["ICE"] = (object)(decimal)TipoDouble(txtIce.Text);
            dtFACTUR.Rows.Add(newRow);
            // When the electronic invoicing flag is off, only the DataTable row is produced, and
            // the three DTO fields are not assigned by this call.
            if (!ActivaSFE) return;
            decimal efectivo = 0, cambios, montoTotal;
            string tipoConsumo = "";
            string codigoDelivery = "";
            int nDireccion = 0;
            // In this block, `cambios` ends up in FacturDto.Efectivo and `efectivo` ends up in
            // FacturDto.Cambio. With several companies the change stays 0, and the cash is 0
            // whenever there is a receivable or a card payment, otherwise the full noted amount.
            if (contadorEmpresas > 1)
            {
                if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0)
                    cambios = 0;
                else
                    cambios = (decimal)_AnotadoEmpresa;
            }
            else
            {
                // With a single company, change is 0 when there is a receivable and no cash was
                // given; otherwise it is parsed from Cambio_Descuento.
                efectivo = _CxCobrarEmpresa > 0 && EFECTIVO == 0 ? 0 : (decimal)TipoDouble(Cambio_Descuento.Text);
                cambios = (decimal)EFECTIVO;
            }

            // The discount is subtracted only when a receivable exists; for example, 50 − 5 gives
            // 45. Otherwise montoTotal is simply the receivable value.
            if (_CxCobrarEmpresa > 0)
                montoTotal = (decimal)_CxCobrarEmpresa - (decimal)DESCUENTO;
            else
                montoTotal = (decimal)_CxCobrarEmpresa;

            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                tipoConsumo = FacturacionBarras.LocalLLevar ? "L" : "P";
            }
            else
            {
                tipoConsumo = CamFacturacionExpress.LocalLLevar ? "L" : "P";
            }
            string clienteEmpresa;
            // Non-institutional sales with no receivable get an empty client code. Institutional
            // sales use the found employee's client code, and the remaining receivable sales use
            // CodCxC.
            if (_CxCobrarEmpresa == 0 && !EsVentaInstitucional)
                clienteEmpresa = "";
            else
                clienteEmpresa = EsVentaInstitucional ? EmpleadoInstiEncontrado.CodClienteEmp : CodCxC;

            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                if (FacturacionBarras.varDelivery)
                {
                    codigoDelivery = FacturacionBarras.varCodigo;
                    nDireccion = FacturacionBarras.varNDireccion;
                }
                else
                {
                    codigoDelivery = "";
                    nDireccion = 0;
                }
            }
            else
            {
                if (CamFacturacionExpress.varDelivery)
                {
                    codigoDelivery = CamFacturacionExpress.varCodigo;
                    nDireccion = CamFacturacionExpress.varNDireccion;
                }
                else
                {
                    codigoDelivery = "";
                    nDireccion = 0;
                }
            }
            // The invoice number is the contingency counter of the active sales form.
            // Convert.ToInt32 below throws if this text is not an integer.
            var nrofactura = !_VentascodigoBarra || !Principal.codigoBarraSinMostrador
                                ? CamFacturacionExpress.frmCamFacturacionExpress.NrofacturaContigencia.ToString()
                                : FacturacionBarras.frmFacturacionBarras.NrofacturaContigencia.ToString();


            // This DTO differs from the DataTable row: Comanda is 0, Anotado and Cobrado are the
            // full company amounts without subtracting the mixed receivable, CobradoUsd always
            // uses total − discount, and Ice is the company ICE rounded to two decimals rather
            // than txtIce.
            _FacturDto = new FacturDto
            {
                NumAutorizacion = num_autorizacion,
                Factura = Convert.ToInt32(nrofactura),
                Comanda = 0,
                Fecha = this._FechaHoraServidor,
                CodSucursal = _CodSuc,
                CodCliente = Cod_Cliente,
                CodControl = ""
                   ,
                Efectivo = cambios
                   ,
                Cambio = efectivo
                   ,
                Anotado = (decimal)this._AnotadoEmpresa
                   ,
                Cobrado = (decimal)this._CobradoEmpresas
                   ,
                CuentasXCobrar = montoTotal
                   ,
                Vales = (decimal)this._ValesEmpresas
                   ,
                Tarjeta = (decimal)this._TarjetaEmpresa
                   ,
                Descuento = (decimal)DESCUENTO
                   ,
                Nombre = (txtRazonSocial.Text.Trim())
                   ,
                TipoConsumo = tipoConsumo
                   ,
                Vale = _Vale
                   ,
                NumCanje = 0,
                CodDescuento = COD_DESCUENTO
                   ,
                CodUsuario = Principal.idUsuarioPrincipal
                   ,
                Nit = numero_4.Text.Trim()
                   ,
                Jornalizacion = 0
                   ,
                FechaHoraJornalizacion = this._FechaHoraServidor
                   ,
                FechaHoraRegistro = this._FechaHoraServidor
                   ,
                Estado = ""
                   ,
                Jornalizado = false
                   ,
                CodReferencia = _Cod_Referencia
                   ,
                CodVale = _Cod_Vale == "" ? 0 : Convert.ToInt32(_Cod_Vale)
                   ,
                CodPuntoDeVenta = _CodPuntoVenta
                   ,
                NroHabilitacionCajero = int.Parse(_NumHabilitacionCajero)
                   ,
                Moneda = _Moneda
                   ,
                CobradoUsd = (decimal)((TipoDouble(txtTotal.Text) - DESCUENTO) / CotizacionDolar)
                   ,
                CodUsuarioVenta = clienteEmpresa
                   ,
                CodDelivery = codigoDelivery
                   ,
                NDireccion = nDireccion
                   ,
                Ice = (decimal)Math.Round(_IceMontoEmpresa, 2, MidpointRounding.AwayFromZero)
                ,
            };

            // The CUF request is built with NumeroFactura 0 and takes branch, point of sale and
            // control code from the active CUFD in Principal.
            _CufRequestDto = new CufRequestDto
            {
                Nit = Principal.SistemasImpuestosInternosDto.NitEmpresa,
                FechaEnvio = _FechaHoraServidor,
                CodigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                CodigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                TipoFactura = Principal.WN_TIPOFACTURA,
                CodigoModalidad = Principal.WN_CODMODALIDAD,
                CodigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                NumeroFactura = 0,
                CodigoControl = Principal.CufdActivoDto.CodigoControl,
                CodigoEmision = _TipoEmision
            };
            decimal? montoIceEspecifico;
            decimal montoPago;
            // A zero ICE sends no specific ICE amount. Otherwise the ICE is rounded to two
            // decimals away from zero and added to the payment; for example, collected 100 and ICE
            // 2.125 give montoPago 102.13.
            if (_IceMontoEmpresa == 0)
            {
                montoIceEspecifico = null;
                montoPago = (decimal)_CobradoEmpresas;
            }
            else
            {
                montoIceEspecifico = (decimal)Math.Round(_IceMontoEmpresa, 2, MidpointRounding.AwayFromZero);
                montoPago = (decimal)_CobradoEmpresas + (decimal)Math.Round(_IceMontoEmpresa, 2, MidpointRounding.AwayFromZero);
            }
            // Random.Next excludes its upper bound, so the drawn legend id lies between 1 and
            // Count − 1, or is 1 when Count is 1. First throws InvalidOperationException when no
            // legend has the drawn id.
            var leyenda = Convert.ToByte(_Random.Next(1, Principal.LeyendaDtos.Count));
            var Leyenda = Principal.LeyendaDtos.Where(x => x.LeyendaId == leyenda).ToList().First();
            // An empty or non-positive NIT falls back to the fixed document number "99002".
            // A non-numeric document number is sent as entered.
            long nitNumerico;
            var numeroDcoumento = string.IsNullOrWhiteSpace(numero_4.Text.Trim()) ? "99002" : !long.TryParse(numero_4.Text.Trim(), out nitNumerico) || nitNumerico > 0 ? numero_4.Text.Trim() : "99002";
            // The fallback document number always carries the name "SIN NOMBRE", and so does a
            // blank business name; for example, NIT "0" gives "99002" and "SIN NOMBRE".
            var razonSocial = numeroDcoumento == "99002" ? "SIN NOMBRE" : string.IsNullOrWhiteSpace(txtRazonSocial.Text) ? "SIN NOMBRE" : txtRazonSocial.Text.Trim();
            // Any emission type other than 1 forces exception code 1; type 1 sends
            // _CodigoExcepcion.
            int excepcion = (_TipoEmision != 1 ? 1 : _CodigoExcepcion);
            // When a CAFC is present, the header uses the contingency invoice number and the
            // form's emission date parsed with Convert.ToDateTime. Without a CAFC, it sends
            // invoice number "0" and the server time.
            var cafc = !_VentascodigoBarra || !Principal.codigoBarraSinMostrador ? CamFacturacionExpress.frmCamFacturacionExpress.CodigoCafc : FacturacionBarras.frmFacturacionBarras.CodigoCafc;
            var fechaEmision = !_VentascodigoBarra || !Principal.codigoBarraSinMostrador ? CamFacturacionExpress.frmCamFacturacionExpress.FechaEmision : FacturacionBarras.frmFacturacionBarras.FechaEmision;
            // Both total fields equal montoPago minus _DescuentoAdicional. The amount subject to
            // IVA is 0 only for payment method 27 outside document sector 14, and the gift card
            // amount is filled only when _Giftcard is set. The complement is sent only for
            // document type 1 with non-empty text. A blank client code falls back to
            // _CodUsuarioEventual, and currency and exchange rate are fixed at 1.
            _Sfe_FacturaIceCabeceraDto = new Sfe_FacturaIceCabeceraDto
            {
                nitEmisor = Principal.SistemasImpuestosInternosDto.NitEmpresa.ToString(),
                razonSocialEmisor = Principal.WC_RAZONEMP,
                municipio = Principal.WC_MUNICIPIO,
                telefono = "0",
                numeroFactura = string.IsNullOrEmpty(cafc) ? "0" : nrofactura,
                cuf = "",
                cufd = Principal.CufdActivoDto.CodigoCufd,
                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal.ToString(),
                direccion = Principal.WC_DIR_SUCURSAL,
                codigoPuntoVenta = _PuntoVentaId.ToString(),
                fechaEmision = string.IsNullOrEmpty(cafc) ? _FechaHoraServidor : Convert.ToDateTime(fechaEmision),
                nombreRazonSocial = razonSocial,
                codigoTipoDocumentoIdentidad = _TipoDocumentoId.ToString(),
                numeroDocumento = numeroDcoumento,
                complemento = _TipoDocumentoId == 1 ? (!string.IsNullOrEmpty(txtComplementoCi.Text) ? txtComplementoCi.Text : null) : null,
                codigoCliente = string.IsNullOrWhiteSpace(clienteEmpresa) ? _CodUsuarioEventual : clienteEmpresa,
                codigoMetodoPago = _TipoMetodoPagoId.ToString(),
                numeroTarjeta = null,
                montoTotal = montoPago - this._DescuentoAdicional,
                montoIceEspecifico = montoIceEspecifico,
                montoIcePorcentual = null,
                montoTotalSujetoIva = !(_TipoMetodoPagoId == 27 && Principal.WN_TIPDOCSECTOR != 14) ? (decimal)_CobradoEmpresas - _DescuentoAdicional : 0M,
                codigoMoneda = 1.ToString(),
                tipoCambio = 1.ToString(),
                montoTotalMoneda = montoPago - this._DescuentoAdicional,
                montoGiftCard = _Giftcard ? (decimal)_CobradoEmpresas - _DescuentoAdicional : 0M,
                descuentoAdicional = this._DescuentoAdicional,
                codigoExcepcion = excepcion.ToString(),
                cafc = cafc,
                leyenda = Leyenda.DescripcionLeyenda,
                usuario = Principal.CajeroHabilitadoDto.Nombre,
                codigoDocumentoSector = Principal.WN_TIPDOCSECTOR.ToString()
            };
        }
        #endregion
    }
}
