/*
 * Converts the sale currently shown on the Facturar form into invoice data: one header row in
 * dtFACTUR, one price-detail row per qualifying grid line, and, when Principal.ActivaSFE is set,
 * matching DTOs for electronic invoicing. llenaFacturDetallePrecioDetalle and
 * llenaFacturPrecioPack read the item grid, the second also querying _MenuVentasControlador for
 * each product's pack components. llenarFactur reads per-company totals held in fields such as
 * _AnotadoEmpresa, _CobradoEmpresas, _CxCobrarEmpresa and _IceMontoEmpresa, so these must already
 * hold the current sale's values. The SFE results are kept in the form's fields, and both DTO
 * lists are cleared at the start and given one empty DTO if nothing qualifies, so readers never
 * see an empty list.
 */
using System;
using System.Data;
using System.Windows.Forms;

using FlexCell;
using DataAccessLayer;
using BusinessLogic;

using ControlesUsuarioWindows;



using System.Linq;
using DataAccessLayer.Pocos;

using DataAccessLayer.Pocos.Facturacion_SFE;

namespace VelleLio
{
    public partial class Facturar : Form
    {
        #region ATRIBUTOS

        #endregion

       

        #region Métodos


        /// <summary>
        /// Adds one row to dtFACTUR_DETALLE_PRECIO_DETALLE per qualifying grid line and, with SFE
        /// active, builds _FacturDetallePrecioDetalleDtos with lines merged by product code.
        /// </summary>
        private void llenaFacturDetallePrecioDetalle(string NUM_AUTORIZACION, DataTable dtFACTUR_DETALLE_PRECIO_DETALLE, Grid grilla)
        {
            // The DTO list is a form field reused between sales, so it is emptied first; otherwise
            // the previous sale's items would be merged into this one.
            if (Principal.ActivaSFE) _FacturDetallePrecioDetalleDtos.Clear();

            // Starts at row 1, so grid row 0 is never read as an item.
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                // Lines whose column 15 holds "2" get no price detail, neither in the table nor in
                // the DTO list.
                if (grilla.Cell(i, 15).Text.Trim() != "2")
                {
                    // Column 17 becomes TIPO_PRECIO; a line with an empty price type is skipped
                    // entirely.
                    if (grilla.Cell(i, 17).Text.Trim() != "")
                    {
                        // The recipe id is looked up through the controller from column 1 of
                        // Grilla at the same row index.
                        int idReceta = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(i, 1).Text);
                        DataRow dr = dtFACTUR_DETALLE_PRECIO_DETALLE.NewRow();
                        dr["ID_RECETA"] = idReceta;
                        dr["COD_PRODUCTO"] = grilla.Cell(i, 1).Text;
                        dr["CANTIDAD"] = (decimal)grilla.Cell(i, 2).SingleValue;
                        // Listed amount is quantity (column 2) times unit price (column 4); for
                        // example 2 × 10 gives 20.
                        dr["ANOTADO"] = (decimal)grilla.Cell(i, 2).SingleValue * (decimal)grilla.Cell(i, 4).SingleValue;
                        // Charged amount subtracts column 5 scaled by the Porcentaje percentage:
                        // with quantity 2, price 10, column 5 = 20 and Porcentaje 10, the result
                        // is 20 − 20·10/100 = 18.
                        dr["COBRADO"] = (decimal)grilla.Cell(i, 2).SingleValue * (decimal)grilla.Cell(i, 4).SingleValue - (decimal)(grilla.Cell(i, 5).SingleValue * TipoDouble(Porcentaje.Text) / 100f);
                        dr["NUM_AUTORIZACION"] = NUM_AUTORIZACION;
                        dr["FACTURA"] = 0;
                        dr["COMANDA"] = 0;
                        dr["TIPO_PRECIO"] = grilla.Cell(i, 17).Text;
                        dr["COD_SUCURSAL"] = _CodSuc;
                        // EQUIVALENCIA is stored as the raw cell text here, while the DTO converts
                        // it to decimal.
                        dr["EQUIVALENCIA"] = grilla.Cell(i, 18).Text;
                        // No merging happens in the table: two grid lines for the same product
                        // give two rows.
                        dtFACTUR_DETALLE_PRECIO_DETALLE.Rows.Add(dr);
                    }
                }

                // The SFE path repeats the same column 15 and column 17 filters, so both outputs
                // cover the same lines.
                if (Principal.ActivaSFE)
                {
                    if (grilla.Cell(i, 15).Text.Trim() != "2")
                    {
                        if (grilla.Cell(i, 17).Text.Trim() != "")
                        {
                            int idReceta = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(i, 1).Text);
                            // Finds DTOs already created for this product code in the current
                            // call.
                            var encontrados = _FacturDetallePrecioDetalleDtos.Where(x => x.CodProducto == grilla.Cell(i, 1).Text).ToList();
                            if (encontrados != null && encontrados.Count > 0)
                            {
                                // Merges into the existing DTO. Single() needs exactly one match,
                                // which holds because a new DTO is added only when no match
                                // exists. Lines of 2 and 1 units of one product at price 10 end as
                                // Cantidad 3, Anotado 30.
                                _FacturDetallePrecioDetalleDtos.Where(x => x.CodProducto == grilla.Cell(i, 1).Text).Single().Cantidad = encontrados.FirstOrDefault().Cantidad + (decimal)grilla.Cell(i, 2).SingleValue;
                                var anotado = ((decimal)grilla.Cell(i, 2).SingleValue * (decimal)grilla.Cell(i, 4).SingleValue);
                                var cobrado = ((decimal)grilla.Cell(i, 2).SingleValue * (decimal)grilla.Cell(i, 4).SingleValue - (decimal)(grilla.Cell(i, 5).SingleValue * TipoDouble(Porcentaje.Text) / 100f));
                                // Anotado and Cobrado are accumulated on the same object that
                                // Cantidad was just updated on.
                                _FacturDetallePrecioDetalleDtos.Where(x => x.CodProducto == grilla.Cell(i, 1).Text).Single().Anotado = encontrados.FirstOrDefault().Anotado + anotado;
                                _FacturDetallePrecioDetalleDtos.Where(x => x.CodProducto == grilla.Cell(i, 1).Text).Single().Cobrado = encontrados.FirstOrDefault().Cobrado + cobrado;
                            }
                            else
                            {
                                // First occurrence of a product creates a DTO with the same
                                // amounts as the table row, plus Fecha from the server time and
                                // Equivalencia parsed from column 18 with Convert.ToDecimal.
                                FacturDetallePrecioDetalleDto item = new FacturDetallePrecioDetalleDto
                                {
                                    IdReceta = (int)idReceta,
                                    CodProducto = grilla.Cell(i, 1).Text,
                                    Cantidad = (decimal)grilla.Cell(i, 2).SingleValue,
                                    Anotado = (decimal)grilla.Cell(i, 2).SingleValue * (decimal)grilla.Cell(i, 4).SingleValue,
                                    Cobrado = (decimal)grilla.Cell(i, 2).SingleValue * (decimal)grilla.Cell(i, 4).SingleValue - (decimal)(grilla.Cell(i, 5).SingleValue * TipoDouble(Porcentaje.Text) / 100f),
                                    NumAutorizacion = NUM_AUTORIZACION,
                                    Factura = 0,
                                    Comanda = 0,
                                    TipoPrecio = grilla.Cell(i, 17).Text,
                                    CodSucursal = _CodSuc,
                                    Equivalencia = Convert.ToDecimal(grilla.Cell(i, 18).Text),
                                    Fecha = _FechaHoraServidor
                                };
                                _FacturDetallePrecioDetalleDtos.Add(item);
                            }
                        }
                    }
                }
            }

            if (Principal.ActivaSFE)
            {
                // A single default DTO stands in when no line qualified, so the list handed on is
                // never empty under SFE.
                if (_FacturDetallePrecioDetalleDtos.Count == 0)
                {
                    FacturDetallePrecioDetalleDto item = new FacturDetallePrecioDetalleDto();
                    _FacturDetallePrecioDetalleDtos.Add(item);
                }
            }
        }

        /// <summary>
        /// Collects the components of pack products for each grid line; only the SFE list
        /// _FacturDetalleProdPackDtos is filled here, dtFACTUR_DETALLE_PRODPACK gets no rows in
        /// this method.
        /// </summary>
        private void llenaFacturPrecioPack(string NUM_AUTORIZACION, DataTable dtFACTUR_DETALLE_PRODPACK, Grid grilla)
        {
            // Clears the reused field so components from an earlier sale are not carried over.
            if (Principal.ActivaSFE) _FacturDetalleProdPackDtos.Clear();

            // With WL_PROD_PACK off, no components are gathered and, under SFE, only the
            // placeholder below is added.
            if (Principal.WL_PROD_PACK == true)
            {
                // Every grid line from row 1 is queried, including lines column 15 marks as "2",
                // unlike the price detail.
                for (int i = 1; i <= grilla.Rows - 1; i++)
                {
                    DataTable dt = null;
                    // The controller gets the line's quantity and product code and returns the
                    // components as a DataTable.
                    dt = _MenuVentasControlador.ObtieneInsumosNecesariosPrecioPackSinCondicion((double)grilla.Cell(i, 2).SingleValue, grilla.Cell(i, 1).Text);
                    // j counts from 1, so rows are read at index j − 1; an empty result adds
                    // nothing for that line.
                    for (int j = 1; j <= dt.Rows.Count; j++)
                    {
                        if (Principal.ActivaSFE)
                        {
                            // Column mapping of the component table: 1 component code, 6 CodSap, 2
                            // quantity, 4 price, 5 charged amount.
                            FacturDetalleProdPackDto item = new FacturDetalleProdPackDto
                            {
                                CodSucursal = _CodSuc,
                                Fecha = _FechaHoraServidor,
                                NumAutorizacion = NUM_AUTORIZACION,
                                Factura = 0,
                                Comanda = 0,
                                CodProducto = grilla.Cell(i, 1).Text,
                                CodInsumo = dt.Rows[j - 1][1].ToString(),
                                CodSap = dt.Rows[j - 1][6].ToString(),
                                Cantidad = Convert.ToDecimal(dt.Rows[j - 1][2].ToString()),
                                Precio = Convert.ToDecimal(dt.Rows[j - 1][4].ToString()),
                                Cobrado = Convert.ToDecimal(dt.Rows[j - 1][5].ToString()),
                            };
                            _FacturDetalleProdPackDtos.Add(item);
                        }
                    }
                }
            }

            if (Principal.ActivaSFE)
            {
                // Same placeholder rule as the price detail: one default DTO when no component was
                // found.
                if (_FacturDetalleProdPackDtos.Count == 0)
                {
                    FacturDetalleProdPackDto item = new FacturDetalleProdPackDto();
                    _FacturDetalleProdPackDtos.Add(item);
                }
            }
        }

        /// <summary>
        /// Builds the invoice header row in dtFACTUR and, with SFE active, also _FacturDto,
        /// _CufRequestDto and the electronic invoice header _Sfe_FacturaIceCabeceraDto.
        /// </summary>
        private void llenarFactur(double DESCUENTO, string COD_DESCUENTO, double EFECTIVO, string num_autorizacion, DataTable dtFACTUR)
        {
            DataRow dr = dtFACTUR.NewRow();
            dr["NUM_AUTORIZACION"] = num_autorizacion;
            // FACTURA and COMANDA stay 0 in the table row; the SFE DTO instead takes the
            // contingency invoice number from the sales form.
            dr["FACTURA"] = 0;
            dr["COMANDA"] = 0;
            dr["FECHA"] = _FechaHoraServidor;
            dr["COD_SUCURSAL"] = _CodSuc;
            dr["COD_CLIENTE"] = Cod_Cliente;
            dr["COD_CONTROL"] = "";
            // With more than one company, change is 0, and cash is 0 when part is on credit or
            // card, otherwise the company's full listed amount.
            if (contadorEmpresas > 1)
            {
                dr["CAMBIO"] = 0;
                if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0)
                    dr["EFECTIVO"] = 0;
                else
                    dr["EFECTIVO"] = (decimal)_AnotadoEmpresa;
            }
            else
            {
                // With one company, change comes from the Cambio_Descuento text, except that a
                // credit sale with no cash received gets 0.
                dr["CAMBIO"] = (_CxCobrarEmpresa > 0 && EFECTIVO == 0) ? 0 : (decimal)TipoDouble(Cambio_Descuento.Text);
                dr["EFECTIVO"] = (decimal)EFECTIVO;
            }
            dr["ANOTADO"] = (decimal)_AnotadoEmpresa;
            dr["COBRADO"] = (decimal)_CobradoEmpresas;
            // Credit balance is reduced by the discount rounded to 2 decimals, away from zero: 100
            // credit with 2.345 discount stores 97.65.
            if(_CxCobrarEmpresa > 0)
                dr["CUENTAS_X_COBRAR"] = (decimal)_CxCobrarEmpresa - decimal.Round((decimal)DESCUENTO, 2, MidpointRounding.AwayFromZero);
            else
                dr["CUENTAS_X_COBRAR"] = (decimal)_CxCobrarEmpresa;
            dr["VALES"] = (decimal)_ValesEmpresas;
            dr["TARJETA"] = (decimal)_TarjetaEmpresa;
            dr["DESCUENTO"] = (decimal)DESCUENTO;
            dr["NOMBRE"] = txtRazonSocial.Text;
            // The barcode sales form supplies consumption type and delivery data only when barcode
            // sales run without a counter; otherwise the Facturacion form does.
            if(_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                if (FacturacionBarras.LocalLLevar)
                    dr["TIPO_CONSUMO"] = "L";
                else
                    dr["TIPO_CONSUMO"] = "P";
            }
            else
            {
                if (Facturacion.LocalLLevar)
                    dr["TIPO_CONSUMO"] = "L";
                else
                    dr["TIPO_CONSUMO"] = "P";
            }
            
            dr["VALE"] = _Vale;
            dr["NUM_CANJE"] = 0;
            dr["COD_DESCUENTO"] = COD_DESCUENTO;
            dr["COD_USUARIO"] = Principal.idUsuarioPrincipal;
            dr["NIT"] = numero_1.Text;
            dr["JORNALIZACION"] = 0;
            dr["FECHA_HORA_JORNALIZACION"] = _FechaHoraServidor;
            dr["FECHA_HORA_REGISTRO"] = _FechaHoraServidor;
            dr["ESTADO"] = "";
            dr["JORNALIZADO"] = false;
            dr["COD_REFERENCIA"] = _Cod_Referencia;
            // An empty voucher code is stored as 0; any other text must parse as a decimal.
            dr["COD_VALE"] = _Cod_Vale == "" ? 0 : Convert.ToDecimal(_Cod_Vale);
            dr["COD_PUNTO_DE_VENTA"] = _CodPuntoVenta;
            // Int32.Parse throws if the cashier enablement number is not an integer.
            dr["NRO_HABILITACION_CAJERO"] = Int32.Parse(_NumHabilitacionCajero);
            dr["MONEDA"] = _Moneda;
            // USD amount is the total minus the rounded discount, divided by the dollar rate: 70
            // total, no discount, rate 7 gives 10.
            dr["COBRADO_USD"] = (decimal)((TipoDouble(txtTotal.Text) - Math.Round(DESCUENTO, 2, MidpointRounding.AwayFromZero)) / CotizacionDolar);
            // The sale user code stays empty unless the sale is on credit, institutional or a
            // credit delivery; institutional sales take the employee's client code, the rest
            // CodCxC.
            if (_CxCobrarEmpresa == 0 && !EsVentaInstitucional && !EsCxcDelivery)
                dr["COD_USUARIO_VENTA"] = "";
            else
                dr["COD_USUARIO_VENTA"] = EsVentaInstitucional ? EmpleadoInstiEncontrado.CodClienteEmp : CodCxC;
            
            // Without delivery, the delivery code is empty and the address number 0.
            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                if (FacturacionBarras.varDelivery)
                {
                    dr["COD_DELIVERY"] = FacturacionBarras.varCodigo;
                    dr["N_DIRECCION"] = FacturacionBarras.varNDireccion;
                }
                else
                {
                    dr["COD_DELIVERY"] = "";
                    dr["N_DIRECCION"] = 0;
                }
            }
            else
            {
                if (Facturacion.varDelivery)
                {
                    dr["COD_DELIVERY"] = Facturacion.varCodigo;
                    dr["N_DIRECCION"] = Facturacion.varNDireccion;
                }
                else
                {
                    dr["COD_DELIVERY"] = "";
                    dr["N_DIRECCION"] = 0;
                }
            }

            // ICE is rounded to 2 decimals away from zero, matching the rounding used in the SFE
            // amounts below.
            dr["ICE"] = Math.Round(_IceMontoEmpresa, 2, MidpointRounding.AwayFromZero);
            dtFACTUR.Rows.Add(dr);


            // The SFE block recomputes each value as a local instead of reading back the DataRow
            // just added.
            if (Principal.ActivaSFE)
            {
                decimal CAMBIO = 0;

                decimal EFECTIVO2 = 0;

                decimal CUENTAS_X_COBRAR = 0;

                if (contadorEmpresas > 1)
                {
                    CAMBIO = 0;
                    if (_CxCobrarEmpresa > 0 || _TarjetaEmpresa > 0)
                       EFECTIVO2 = 0;
                    else
                       EFECTIVO2 = (decimal)_AnotadoEmpresa;
                }
                else
                {
                    CAMBIO = (_CxCobrarEmpresa > 0 && EFECTIVO == 0) ? 0 : (decimal)TipoDouble(Cambio_Descuento.Text);
                    EFECTIVO2 = (decimal)EFECTIVO;
                }

                // Unlike the table row, the DTO subtracts the unrounded discount: 100 credit with
                // 2.345 discount gives 97.655.
                if (_CxCobrarEmpresa > 0)
                    CUENTAS_X_COBRAR = (decimal)_CxCobrarEmpresa - (decimal)DESCUENTO;
                else
                    CUENTAS_X_COBRAR = (decimal)_CxCobrarEmpresa;

                string TIPO_CONSUMO;

                if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                {
                    TIPO_CONSUMO = FacturacionBarras.LocalLLevar ? "L" : "P";
                }
                else
                {
                    TIPO_CONSUMO = Facturacion.LocalLLevar ? "L" : "P";
                    
                }

                string COD_USUARIO_VENTA;

                if (_CxCobrarEmpresa == 0 && !EsVentaInstitucional && !EsCxcDelivery)
                    COD_USUARIO_VENTA = "";
                else
                    COD_USUARIO_VENTA = EsVentaInstitucional ? EmpleadoInstiEncontrado.CodClienteEmp : CodCxC;
                
                string codDelivery;
                int nDireccion;


                if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                {
                    if (FacturacionBarras.varDelivery)
                    {
                        codDelivery = FacturacionBarras.varCodigo;
                        nDireccion = FacturacionBarras.varNDireccion;
                    }
                    else
                    {
                        codDelivery = "";
                        nDireccion = 0;
                    }
                }
                else
                {
                    if (Facturacion.varDelivery)
                    {
                        codDelivery = Facturacion.varCodigo;
                        nDireccion = Facturacion.varNDireccion;
                    }
                    else
                    {
                        codDelivery = "";
                        nDireccion = 0;
                    }
                }
                //fiscalizacion
                long nitNumerico;
                // Blank text or a number ≤ 0 becomes "99002"; positive numbers and non-numeric
                // text are kept trimmed. For example "0" gives "99002", "123" stays "123" and
                // "ABC" stays "ABC".
                string nitFiscal = !String.IsNullOrWhiteSpace(numero_1.Text.Trim()) ? !long.TryParse(numero_1.Text.Trim(), out nitNumerico) || nitNumerico > 0 ? numero_1.Text.Trim() : "99002" : "99002";
                // The name falls back to "SIN NOMBRE" whenever the identity fell back to "99002"
                // or the business name is blank.
                string nombreFiscal = nitFiscal == "99002" ? "SIN NOMBRE" : !String.IsNullOrWhiteSpace(txtRazonSocial.Text) ? txtRazonSocial.Text.Trim() : "SIN NOMBRE";
                // The invoice number comes from the contingency counter of whichever sales form is
                // active, and Convert.ToInt32 then needs it to be numeric.
                string numeroFactura= (_VentascodigoBarra && Principal.codigoBarraSinMostrador) ? FacturacionBarras.frmFacturacionBarras.NrofacturaContigencia.ToString() : Facturacion.frmFacturacion.NrofacturaContigencia.ToString();

                _FacturDto = new FacturDto
                {
                    NumAutorizacion = num_autorizacion,
                    Factura = Convert.ToInt32(numeroFactura),
                    Comanda = 0,
                    Fecha = _FechaHoraServidor,
                    CodSucursal = _CodSuc,
                    CodCliente = Cod_Cliente,
                    CodControl = "",
                    Efectivo = EFECTIVO2,
                    Cambio = CAMBIO,
                    Anotado = (decimal)_AnotadoEmpresa,
                    Cobrado = (decimal)_CobradoEmpresas,
                    CuentasXCobrar = CUENTAS_X_COBRAR,
                    Vales = (decimal)_ValesEmpresas,
                    Tarjeta = (decimal)_TarjetaEmpresa,
                    Descuento = (decimal)DESCUENTO,
                    Nombre = nombreFiscal,
                    TipoConsumo = TIPO_CONSUMO,
                    Vale = _Vale,
                    NumCanje = 0,
                    CodDescuento = COD_DESCUENTO,
                    CodUsuario = Principal.idUsuarioPrincipal,
                    Nit = nitFiscal,
                    Jornalizacion = 0,
                    FechaHoraJornalizacion = _FechaHoraServidor,
                    FechaHoraRegistro = _FechaHoraServidor,
                    Estado = "",
                    Jornalizado = false,
                    CodReferencia = _Cod_Referencia,
                    CodVale = _Cod_Vale == "" ? 0 : Convert.ToInt32(_Cod_Vale),
                    CodPuntoDeVenta = _CodPuntoVenta,
                    NroHabilitacionCajero = Int32.Parse(_NumHabilitacionCajero),
                    Moneda = _Moneda,
                    CobradoUsd = (decimal)((TipoDouble(txtTotal.Text) - DESCUENTO) / CotizacionDolar),
                    CodUsuarioVenta = COD_USUARIO_VENTA,
                    CodDelivery = codDelivery,
                    NDireccion = nDireccion,                    
                    Ice = (decimal)Math.Round(_IceMontoEmpresa, 2, MidpointRounding.AwayFromZero)
                };

                // The CUF request carries NumeroFactura 0 and takes branch, point of sale and
                // control code from the active CUFD.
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
                    CodigoEmision = _TipoEmision,
                };

                decimal? monto = null;

                decimal _MontoTotal = 0;

                // Without ICE, the specific ICE amount stays null and the total equals the charged
                // amount; with cobrado 100 and ICE 3.456, monto is 3.46 and the total 103.46.
                if (_IceMontoEmpresa == 0)
                {
                    monto = null;
                    _MontoTotal = (decimal)_CobradoEmpresas;
                }
                else
                {
                    monto = (decimal)Math.Round(_IceMontoEmpresa, 2, MidpointRounding.AwayFromZero);
                    _MontoTotal = (decimal)_CobradoEmpresas + (decimal)Math.Round(_IceMontoEmpresa, 2, MidpointRounding.AwayFromZero);
                }

                // Random.Next excludes its upper bound, so the legend id drawn lies from 1 to
                // Count − 1; First() throws if no legend has that id.
                byte leyendaId = Convert.ToByte(_Random.Next(1, Principal.LeyendaDtos.Count));
                var leyendaFactura = Principal.LeyendaDtos.Where(x => x.LeyendaId == leyendaId).ToList().First();

                // Any emission type other than 1 forces exception code 1; type 1 keeps
                // _CodigoExcepcion.
                int _tipoCodigoExcepcion = _TipoEmision != 1 ? 1 : _CodigoExcepcion;
                string CodigoCafc = (_VentascodigoBarra && Principal.codigoBarraSinMostrador) ? FacturacionBarras.frmFacturacionBarras.CodigoCafc : Facturacion.frmFacturacion.CodigoCafc;
                string FechaEmisionC = (_VentascodigoBarra && Principal.codigoBarraSinMostrador) ? FacturacionBarras.frmFacturacionBarras.FechaEmision : Facturacion.frmFacturacion.FechaEmision;

                // Only for payment method 2 are the first and last card digit fields joined and
                // parsed as a long; Convert.ToInt64 throws on empty or non-numeric text.
                long TipoTarjeta = 0;
                if (_TipoMetodoPagoId == 2)
                {
                    var numTarjetaFacturacion = txtNroTarjetaInicial.Text + txtNroTarjetaFinal.Text;
                    TipoTarjeta = Convert.ToInt64(numTarjetaFacturacion);
                }

                // The header is filled through a FacturaIceCabeceraDto-typed reference to
                // cabeceraIce, which is then stored in _Sfe_FacturaIceCabeceraDto.
                Sfe_FacturaIceCabeceraDto cabeceraIce = new Sfe_FacturaIceCabeceraDto();
                FacturaIceCabeceraDto cabecera = cabeceraIce;
                cabecera.nitEmisor = Principal.SistemasImpuestosInternosDto.NitEmpresa.ToString();
                cabecera.razonSocialEmisor = Principal.WC_RAZONEMP;
                cabecera.municipio = Principal.WC_MUNICIPIO;
                cabecera.telefono = "0";
                // Without a CAFC code the invoice number is sent as "0"; with one, the contingency
                // number is used.
                cabecera.numeroFactura = string.IsNullOrEmpty(CodigoCafc)?"0": numeroFactura;
                cabecera.cuf = "";
                cabecera.cufd = Principal.CufdActivoDto.CodigoCufd;
                cabecera.codigoSucursal = Principal.CufdActivoDto.CodigoSucursal.ToString();
                cabecera.direccion = Principal.WC_DIR_SUCURSAL;
                cabecera.codigoPuntoVenta = _PuntoVentaId.ToString();
                // Emission date is server time normally, but the sales form's FechaEmision text
                // when a CAFC code is present.
                cabecera.fechaEmision = string.IsNullOrEmpty(CodigoCafc) ? _FechaHoraServidor : Convert.ToDateTime(FechaEmisionC);
                cabecera.nombreRazonSocial = nombreFiscal;
                cabecera.codigoTipoDocumentoIdentidad = _TipoDocumentoId.ToString();
                cabecera.numeroDocumento = nitFiscal;
                // A complement is sent only for document type 1 with non-empty text; otherwise
                // null.
                cabecera.complemento = _TipoDocumentoId == 1 ? (!string.IsNullOrEmpty(txtComplementoCi.Text)) ? txtComplementoCi.Text : null : null;
                cabecera.codigoCliente = numero_1.Text;
                cabecera.codigoMetodoPago = _TipoMetodoPagoId.ToString();
                cabecera.numeroTarjeta = TipoTarjeta;
                // Total and total in currency are both the ICE-inclusive total minus
                // _DescuentoAdicional.
                cabecera.montoTotal = _MontoTotal - _DescuentoAdicional;
                cabecera.montoIceEspecifico = monto;
                cabecera.montoIcePorcentual = null;
                // Taxable base: with a gift card, 0 if vouchers cover the charge, else charged
                // minus extra discount minus vouchers (100 − 5 − 30 = 65); otherwise 0 for payment
                // method 27 outside sector 14, else charged minus extra discount.
                cabecera.montoTotalSujetoIva = _Giftcard ? (Convert.ToDecimal(_ValesEmpresas) >= Convert.ToDecimal(_CobradoEmpresas) ? 0 : Convert.ToDecimal(_CobradoEmpresas) - _DescuentoAdicional - Convert.ToDecimal(_ValesEmpresas)) : (_TipoMetodoPagoId==27 && Principal.WN_TIPDOCSECTOR != 14 ? 0 : (decimal)_CobradoEmpresas - _DescuentoAdicional);
                cabecera.codigoMoneda = 1.ToString();
                cabecera.tipoCambio = 1.ToString();
                cabecera.montoTotalMoneda = _MontoTotal - _DescuentoAdicional;
                // The gift card amount is the voucher total only when _Giftcard is set.
                cabecera.montoGiftCard = _Giftcard ? Convert.ToDecimal(_ValesEmpresas) : 0;
                cabecera.descuentoAdicional = _DescuentoAdicional;
                cabecera.codigoExcepcion = _tipoCodigoExcepcion.ToString();
                cabecera.cafc = CodigoCafc;
                cabecera.leyenda = leyendaFactura.DescripcionLeyenda;
                cabecera.usuario = Principal.CajeroHabilitadoDto.Nombre;
                // Gift card sales use document sector "1" regardless of the configured sector.
                cabecera.codigoDocumentoSector = _Giftcard == true ? "1": Principal.WN_TIPDOCSECTOR.ToString();
                _Sfe_FacturaIceCabeceraDto = cabeceraIce;
            }

        }

        #endregion

    }
}
