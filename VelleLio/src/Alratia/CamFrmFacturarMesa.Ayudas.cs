using System;
using System.Data;
using System.Windows.Forms;
using FlexCell;
using CommonClass;
using BusinessLogic;
using System.Linq;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace VelleLio.Alratia
{
    /// <summary>
    /// Ayudas del cobro de mesas que el resto de CamFrmFacturarMesa llama: las que tenía su
    /// antecesora FacturarMesas van copiadas de ella; el cobro a cuenta sin factura y el voucher
    /// de los demás medios de pago van escritos desde sus llamadas.
    /// </summary>
    public partial class CamFrmFacturarMesa : Form
    {
        private double TipoDouble(string num)
        {
            return Funciones.TipoDouble(num);
        }

        /// <summary>
        /// This overload is for sales without an invoice: empty authorization and number 0.
        /// </summary>
        private DataTable EstadisticaPresas(Grid gridflex)
        {
            return EstadisticaPresas(gridflex, "", 0);
        }

        /// <summary>
        /// Cabecera de la factura de la cuenta de la mesa (copiado de FacturarMesas, con los montos
        /// de este cobro: efectivo, tarjeta, crédito y personal).
        /// </summary>
        private void llenarFactur(double DESCUENTO, string COD_DESCUENTO, double EFECTIVO, string num_autorizacion, DataTable dtFACTUR, int nromesa)
        {
            // Accounts receivable and personal amounts are stored together in CUENTAS_X_COBRAR,
            // and either one being non-zero sets COD_USUARIO_VENTA.
            double cxCobrar = montoCuentasxCobrar + montoPersonal;
            double anotado = TipoDouble(txtTotal.Text);
            DataRow row = dtFACTUR.NewRow();
            row["NUM_AUTORIZACION"] = num_autorizacion; //clave
            row["FACTURA"] = Convert.ToInt32(Grilla.Cell(1, 16).Text); //clave
            row["COMANDA"] = Convert.ToInt32(Grilla.Cell(1, 15).Text); //clave
            row["FECHA"] = _FechaHoraServidor;
            row["COD_SUCURSAL"] = _CodSuc;
            row["COD_CLIENTE"] = _Cod_Cliente;
            row["COD_CONTROL"] = "";
            // When the amount goes to receivable or personal accounts and no cash was handed over,
            // the change shown in txtCambio is not recorded.
            if (cxCobrar > 0 && EFECTIVO == 0)
                row["CAMBIO"] = 0;
            else
                row["CAMBIO"] = (decimal)TipoDouble(txtCambio.Text);
            row["EFECTIVO"] = (decimal)EFECTIVO;
            row["ANOTADO"] = (decimal)anotado;
            // For example, 120 noted with 20 of discount gives 100 charged.
            row["COBRADO"] = (decimal)anotado - (decimal)DESCUENTO;
            row["CUENTAS_X_COBRAR"] = (decimal)cxCobrar;
            row["VALES"] = (decimal)_DescuentoVale;
            row["TARJETA"] = (decimal)montoTarjeta;
            row["DESCUENTO"] = (decimal)DESCUENTO;
            row["NOMBRE"] = txtRazonSocial.Text;
            row["TIPO_CONSUMO"] = "L"; //local
            row["VALE"] = _DescuentoVale > 0;
            row["NUM_CANJE"] = 0;
            row["COD_DESCUENTO"] = COD_DESCUENTO;
            row["COD_USUARIO"] = Principal.idUsuarioPrincipal;
            row["NIT"] = txtNit.Text;
            row["JORNALIZACION"] = 0;
            row["FECHA_HORA_JORNALIZACION"] = _FechaHoraServidor;
            row["FECHA_HORA_REGISTRO"] = _FechaHoraServidor;
            row["ESTADO"] = "";
            row["JORNALIZADO"] = false;
            row["COD_REFERENCIA"] = _Cod_Referencia ?? "";
            row["COD_VALE"] = string.IsNullOrEmpty(_Cod_Vale) ? 0 : Convert.ToDecimal(_Cod_Vale);
            row["COD_PUNTO_DE_VENTA"] = _CodPuntoVenta;
            // An empty cashier session number is stored as 0; any other text must parse as an int
            // or this throws.
            row["NRO_HABILITACION_CAJERO"] = _NumHabilitacionCajero == "" ? 0 : int.Parse(_NumHabilitacionCajero);
            row["MONEDA"] = moneda;
            // For example, 140 charged at a rate of 7 gives 20 USD. A zero rate makes the double
            // division infinite, and the decimal cast then throws.
            row["COBRADO_USD"] = (decimal)((anotado - DESCUENTO) / cotizacionDolar);
            row["COD_USUARIO_VENTA"] = cxCobrar == 0 ? "" : _Cod_Cliente;
            row["COD_DELIVERY"] = "";
            row["N_DIRECCION"] = 0;
            row["ICE"] = 0;
            dtFACTUR.Rows.Add(row);
            // Without electronic invoicing, only the DataTable row is filled and the Dto fields
            // keep their previous values.
            if (!ActivaSFE)
                return;
            // Con facturación electrónica la misma cabecera va en los Dto del gestor (como en
            // CamFacturarExpress.llenarFactur); el número y la fecha los pone grabarFactura.
            _FacturDto = new FacturDto
            {
                NumAutorizacion = num_autorizacion, Factura = 0, Comanda = Convert.ToInt32(row["COMANDA"]), Fecha = _FechaHoraServidor,
                CodSucursal = _CodSuc, CodCliente = _Cod_Cliente, CodControl = "", Efectivo = Convert.ToDecimal(row["EFECTIVO"]),
                Cambio = Convert.ToDecimal(row["CAMBIO"]), Anotado = (decimal)anotado, Cobrado = Convert.ToDecimal(row["COBRADO"]),
                CuentasXCobrar = (decimal)cxCobrar, Vales = (decimal)_DescuentoVale, Tarjeta = (decimal)montoTarjeta, Descuento = (decimal)DESCUENTO,
                Nombre = txtRazonSocial.Text, TipoConsumo = "L", Vale = _DescuentoVale > 0, NumCanje = 0, CodDescuento = COD_DESCUENTO,
                CodUsuario = Principal.idUsuarioPrincipal, Nit = txtNit.Text, Jornalizacion = 0, FechaHoraJornalizacion = _FechaHoraServidor,
                FechaHoraRegistro = _FechaHoraServidor, Estado = "", Jornalizado = false, CodReferencia = row["COD_REFERENCIA"].ToString(),
                CodVale = Convert.ToInt32(row["COD_VALE"]), CodPuntoDeVenta = _CodPuntoVenta, NroHabilitacionCajero = Convert.ToInt32(row["NRO_HABILITACION_CAJERO"]),
                Moneda = moneda, CobradoUsd = Convert.ToDecimal(row["COBRADO_USD"]), CodUsuarioVenta = row["COD_USUARIO_VENTA"].ToString(),
                CodDelivery = "", NDireccion = 0, Ice = 0, Mesa = nromesa
            };
            _CufRequestDto = new CufRequestDto
            {
                Nit = Principal.SistemasImpuestosInternosDto.NitEmpresa, FechaEnvio = _FechaHoraServidor,
                CodigoSucursal = Principal.CufdActivoDto.CodigoSucursal, CodigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                TipoFactura = Principal.WN_TIPOFACTURA, CodigoModalidad = Principal.WN_CODMODALIDAD, CodigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                NumeroFactura = 0, CodigoControl = Principal.CufdActivoDto.CodigoControl, CodigoEmision = _TipoEmision
            };
            // Random.Next excludes its upper bound, so the drawn LeyendaId is between 1 and Count
            // - 1 (with Count of 1 it is always 1). First throws if no leyenda carries that id.
            var leyenda = Convert.ToByte(_Random.Next(1, Principal.LeyendaDtos.Count));
            // An empty or non-positive NIT is replaced by the fixed document 99002, and the buyer
            // name then becomes "SIN NOMBRE". A NIT that is not numeric makes Convert.ToInt64
            // throw.
            var numeroDocumento = string.IsNullOrWhiteSpace(txtNit.Text) || Convert.ToInt64(txtNit.Text.Trim()) <= 0 ? "99002" : txtNit.Text.Trim();
            // The electronic total also subtracts the additional discount. For example, 100
            // charged minus 10 gives 90, and that 90 is used as the taxable amount and the
            // currency amount.
            decimal montoTotal = Convert.ToDecimal(row["COBRADO"]) - _DescuentoAdicional;
            _Sfe_FacturaIceCabeceraDto = new Sfe_FacturaIceCabeceraDto
            {
                nitEmisor = Principal.SistemasImpuestosInternosDto.NitEmpresa.ToString(), razonSocialEmisor = _RazonSocialEmpresa,
                municipio = Principal.WC_MUNICIPIO, telefono = "0", numeroFactura = "0", cuf = "", cufd = Principal.CufdActivoDto.CodigoCufd,
                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal.ToString(), direccion = Principal.WC_DIR_SUCURSAL,
                codigoPuntoVenta = _PuntoVentaId.ToString(), fechaEmision = _FechaHoraServidor,
                nombreRazonSocial = numeroDocumento == "99002" || string.IsNullOrWhiteSpace(txtRazonSocial.Text) ? "SIN NOMBRE" : txtRazonSocial.Text.Trim(),
                codigoTipoDocumentoIdentidad = _TipoDocumentoId.ToString(), numeroDocumento = numeroDocumento,
                complemento = _TipoDocumentoId == 1 && !string.IsNullOrEmpty(txtComplementoCi.Text) ? txtComplementoCi.Text : null,
                codigoCliente = string.IsNullOrWhiteSpace(_Cod_Cliente) ? _CodUsuarioEventual : _Cod_Cliente, codigoMetodoPago = _TipoMetodoPagoId.ToString(),
                montoTotal = montoTotal, montoTotalSujetoIva = montoTotal, codigoMoneda = "1", tipoCambio = "1", montoTotalMoneda = montoTotal,
                montoGiftCard = _Giftcard ? montoTotal : 0M, descuentoAdicional = _DescuentoAdicional,
                codigoExcepcion = (_TipoEmision != 1 ? 1 : _CodigoExcepcion).ToString(), cafc = CodigoCafc,
                leyenda = Principal.LeyendaDtos.Where(x => x.LeyendaId == leyenda).First().DescripcionLeyenda,
                usuario = Principal.CajeroHabilitadoDto.Nombre, codigoDocumentoSector = Principal.WN_TIPDOCSECTOR.ToString()
            };
        }

        /// <summary>
        /// Líneas de la factura (copiado de FacturarMesas): cada línea del pedido, con su comanda
        /// (columna 15); el descuento se reparte en proporción al total.
        /// </summary>
        private void llenaFacturDetalle(string NUM_AUTORIZACION, DataTable dtFACTUR_DETALLE, Grid grilla, double porcentaje)
        {
            double total = TipoDouble(txtTotal.Text);
            // The header discount is spread as a fraction of the total. For example total 200 and
            // discount 20 give 0.1, so a line of 50 gets 5 off and 45 charged. A total of 0 gives
            // no discount on any line.
            double proporcionDescuento = total > 0 ? TipoDouble(txtDescuento.Text) / total : 0;
            // Row 0 of the grid is its header row, so order lines start at row 1.
            for (int i = 1; i <= (grilla.Rows - 1); i++)
            {
                int ID_RECETA = _MenuVentasControlador.ObtieneIdReceta(grilla.Cell(i, 1).Text);
                DataRow row = dtFACTUR_DETALLE.NewRow();
                row["ID_RECETA"] = ID_RECETA;
                row["COD_PRODUCTO"] = grilla.Cell(i, 1).Text;
                // The line total is quantity (column 2) times unit price (column 4) times the
                // share being billed. For example 3 × 15 × 0.5 = 22.5; the manual invoice passes
                // 1, so the full quantity is billed.
                decimal anotado = (decimal)grilla.Cell(i, 2).SingleValue * (decimal)grilla.Cell(i, 4).SingleValue * (decimal)porcentaje;
                row["CANTIDAD"] = (decimal)grilla.Cell(i, 2).SingleValue * (decimal)porcentaje;
                row["ANOTADO"] = anotado;
                // Each line's discount is rounded to 2 decimals on its own, so the line discounts
                // can add up to a few cents more or less than the header's DESCUENTO.
                row["DESCUENTO"] = Math.Round(anotado * (decimal)proporcionDescuento, 2);
                row["COBRADO"] = anotado - Math.Round(anotado * (decimal)proporcionDescuento, 2);
                row["NUM_AUTORIZACION"] = NUM_AUTORIZACION;
                row["FACTURA"] = 0;
                row["FECHA"] = _FechaHoraServidor;
                row["COMANDA"] = Convert.ToInt32(grilla.Cell(i, 15).Text);
                row["ICE"] = 0;
                dtFACTUR_DETALLE.Rows.Add(row);
            }
            // The electronic detail is built from the rows already added, so it carries the same
            // rounded discounts.
            if (ActivaSFE)
                LlenafacturDetalleDto(dtFACTUR_DETALLE);
        }

        /// <summary>
        /// Cobro a cuenta por cobrar sin factura: la cuenta de la mesa se graba sin autorización ni
        /// número (como grabarFacturaCxc con la autorización vacía) y la mesa queda libre.
        /// </summary>
        private void grabarCxCSinFac(double porcentaje)
        {
            montoDescuento = Convert.ToDouble(txtDescuento.Text);
            DataTable DTFactur = _TransferenciaControlador.FACTURDataTable();
            llenarFactur(montoDescuento, "", montoEfectivo, "", DTFactur, nroMesa);
            DataTable DTFactur_deta = _TransferenciaControlador.FACTUR_DETALLEDataTable();
            llenaFacturDetalle("", DTFactur_deta, Grilla, porcentaje);
            DataTable DTMaterial = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
            llenarMaterialUsoProduccion(DTMaterial, Grilla);
            // dtMesa is filled here because the insert uses it to free the table.
            llenarMesas(dtMesa);
            try
            {
                // With only the header row, nothing is inserted and VentaConcluida keeps whatever
                // value it already had.
                if (Grilla.Rows > 1)
                {
                    DataTable resInserta = _FacturarControlador.InsertaFacturSinFacturaMesas(cuenta, DTFactur, DTFactur_deta, "", _CodSuc,
                        TipoDouble(txtNetoPagar.Text), txtNit.Text, false, DTMaterial, EstadisticaPresas(Grilla), 0, 0, dtMesa, true);
                    // Success is judged only by the insert returning at least one row.
                    VentaConcluida = resInserta.Rows.Count > 0;
                    if (!VentaConcluida)
                        MessageBox.Show("No se registro la cuenta por cobrar, por favor revise.", "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                VentaConcluida = false;
                MessageBox.Show("No se registro la cuenta por cobrar, por favor revise.  \n" + ex.Message, "Mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Factura manual de la cuenta de la mesa (como FacturarMesas.ImprimeFacturaManual): se graba
        /// con la autorización de la dosificación y el número del talonario que FacturaManualMesas
        /// dejó en txtFactura, la mesa queda libre y se imprime como la factura manual del mostrador.
        /// </summary>
        private void grabarFacturaManual()
        {
            int numeroFactura = Convert.ToInt32(txtFactura.Text);
            // With no dosificación row, the invoice is saved with an empty authorization.
            string numAutorizacion = dtDosificacionNueva.Rows.Count > 0 ? dtDosificacionNueva.Rows[0]["NUM_AUTORIZACION"].ToString() : "";
            // Cash is the amount handed over minus the card part. For example, 150 handed over
            // with 50 on card leaves 100 in cash.
            montoEfectivo = Convert.ToDouble(txtEntregadoBs.Text) - Convert.ToDouble(txtTarjetaBs.Text);
            DataTable factur = _TransferenciaControlador.FACTURDataTable();
            llenarFactur(Convert.ToDouble(txtDescuento.Text), txtDescuento.Text != "" ? CodigoDescuento : "", montoEfectivo, numAutorizacion, factur, nroMesa);
            DataTable facturdetalle = _TransferenciaControlador.FACTUR_DETALLEDataTable();
            llenaFacturDetalle(numAutorizacion, facturdetalle, Grilla, 1);
            DataTable material = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
            llenarMaterialUsoProduccion(material, Grilla);
            DataTable resultado = _FacturarControlador.InsertaFacturManualMesas(cuenta, factur, facturdetalle, numAutorizacion, _CodSuc,
                TipoDouble(txtNetoPagar.Text), txtNit.Text, false, numeroFactura, material, EstadisticaPresas(Grilla, numAutorizacion, numeroFactura), dtMesa);
            // On failure it returns before printing, so pagoFacturaManual stays set and the same
            // number stays in txtFactura.
            VentaConcluida = resultado.Rows.Count > 0;
            if (!VentaConcluida)
            {
                MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                return;
            }
            Funciones.CreaTicket ticket = new Funciones.CreaTicket(true, "");
            ticket.TextoCentro(Principal.nombreEmpresa);
            ticket.TextoCentro("RESTAURANTE: " + Principal.WC_TITULO2);
            ticket.TextoCentro("Facturacion Manual");
            ticket.TextoCentro("Numero de Autorizacion: " + numAutorizacion);
            ticket.TextoCentro("Numero de Factura: " + numeroFactura);
            ticket.LineasGuion();
            ticket.TextoIzquierda("Cajero: " + _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal).Rows[0][0].ToString());
            // This parse throws on an empty cashier session number, whereas llenarFactur stores an
            // empty one as 0.
            ticket.TextoIzquierda("Fecha: " + _FacturarControlador.FechaHAbCaj(int.Parse(_NumHabilitacionCajero)).ToShortDateString());
            ticket.TextoIzquierda("Razon Social: " + txtRazonSocial.Text);
            ticket.TextoIzquierda("NIT: " + txtNit.Text);
            ticket.TextoCentro("-------PRODUCTOS-------");
            for (int i = 1; i <= Grilla.Rows - 1; i++)
                ticket.TextoIzquierda(Grilla.Cell(i, 2).Text + " " + Grilla.Cell(i, 10).Text);
            ticket.TextoExtremos("Monto:", "Bs. " + txtNetoPagar.Text);
            ticket.ImprimirTodo();
            ticket.CortaTicket();
            // Cada factura manual pide su número: la pantalla vuelve a la factura computarizada.
            pagoFacturaManual = false;
            btnFacturaManual.Text = "&Factura Manual";
            asignaNumeroFactura();
        }

        /// <summary>
        /// Voucher de la venta cobrada con un medio que no imprime factura: mesa, número y detalle
        /// (DESCRIPCION, CANTIDAD, UNIT, IMPORTE de CrearDetalle) con el total.
        /// </summary>
        private void impresionBoucher(DataTable factura, DataTable detalle)
        {
            Funciones.CreaTicket ticket = new Funciones.CreaTicket(true, "");
            ticket.TextoCentro(Convert.ToString(Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig)));
            ticket.TextoIzquierda("MESA: " + nroMesa);
            if (factura.Rows.Count > 0)
                ticket.TextoIzquierda("Nro.: " + factura.Rows[0][2] + "   Comanda: " + factura.Rows[0][1]);
            // The voucher shows a fresh server time, not the _FechaHoraServidor saved with the
            // sale.
            ticket.TextoIzquierda("Fecha/Hora: " + BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor());
            ticket.TextoIzquierda("Cajero: " + Principal.nombrePersonal);
            ticket.LineasGuion();
            foreach (DataRow fila in detalle.Rows)
                ticket.AgregaArticulo(fila["DESCRIPCION"].ToString(), TipoDouble(fila["CANTIDAD"].ToString()),
                    TipoDouble(fila["UNIT"].ToString()), TipoDouble(fila["IMPORTE"].ToString()));
            ticket.LineasTotales();
            // The total comes from txtNetoPagar, not from adding up the detail lines above.
            ticket.AgregaTotales("TOTAL Bs.", TipoDouble(txtNetoPagar.Text));
            ticket.ImprimirTodo();
            ticket.CortaTicket();
        }
    }
}
