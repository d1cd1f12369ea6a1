/*
 * Turns the order on the form's grid into a manual invoice and prints receipts for it.
 * ImprimeFacturaManual reads totals, payment splits and grid rows, and builds a header table plus
 * detail, price-detail, combo and input-usage tables. It hands all of them to a single
 * InsertaFacturManual call and prints a customer ticket only when that call returns a row.
 * ModuloImpresionEEEEE prints one order ticket per printer configured for the user's point of
 * sale. It uses FuncionClave and CuentaTextos to split each line's option text into quantity and
 * name slots, held in the Numero, Texto, ContadorNumero and ContadorTexto fields, which the caller
 * resets before each grid row.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CommonClass;
using BusinessLogic;

namespace VelleLio.Alratia
{
    public partial class CamFacturarExpress : Form
    {
        /// <summary>
        /// VentaConcluida becomes true only after the insert returns at least one row and the
        /// ticket is printed; otherwise a message is shown and it becomes false. Every grid loop
        /// here runs from 1 to Rows - 1, so grid row 0 never reaches any table or the ticket.
        /// </summary>
        private void ImprimeFacturaManual()
        {
            // Column 2 of the first cashier row is taken only when a row exists; with no row the
            // string stays empty.
            DataTable _DatosCajeros = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
            string _datosSucursal="";
            if (_DatosCajeros.Rows.Count > 0)
            {
                _datosSucursal = _DatosCajeros.Rows[0][2].ToString();
            }

            // The first dosage row is read without a row check, so at least one dosage must exist
            // for the branch. Its authorization number goes on the price-detail rows and into the
            // legend lookup after the insert.
            DataTable _DosificacionAltaReciente = _InicioFacturacionControlador.ObtieneDosificacion(_CodSuc, false);
            string _NumAutorizacionUltimo = _DosificacionAltaReciente.Rows[0][0].ToString();

            // The discount is the gap between the gross and net totals: txtTotal 100 and
            // Total_Neto 90 give 10.
            double _Descuento = (TipoDouble(txtTotal.Text) - TipoDouble(Total_Neto.Text));
            string CodDescuento = "";
            // A discount code is looked up only for a positive percentage, cast to int, so 12.5 is
            // looked up as 12. With no match, CodDescuento stays empty.
            if (TipoDouble(Porcentaje.Text) > 0)
            {
                DataTable _Descu = _FacturarControlador.ObtieneCodigoDescuento((int)TipoDouble(Porcentaje.Text));
                if (_Descu.Rows.Count > 0)
                    CodDescuento = _Descu.Rows[0][0].ToString();
            }

            // datosVales runs only while the cash button is enabled, and before the header below
            // reads _Vale, _Cod_Vale and _Cod_Referencia.
            if (ButtonEfectivo.Enabled)
            {
                datosVales(_CodUsuarioEventual);
            }
            _CodCliente = Cod_Cliente;


            // With no cashier row, the point of sale stays empty and the enablement number stays
            // "0", so the int.Parse for the header yields 0.
            string _PuntoDeVenta = "";
            string _NroHabilitacionCajero = "0";
            DataTable _DatosPuntoVenta1 = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
            if (_DatosPuntoVenta1.Rows.Count > 0)
            {
                _PuntoDeVenta = _DatosPuntoVenta1.Rows[0][0].ToString();
                _NroHabilitacionCajero = _DatosPuntoVenta1.Rows[0][1].ToString();
            }
            // The four payment totals are stored separately in the header as VALES, TARJETA,
            // EFECTIVO and CUENTAS_X_COBRAR.
            double _Vales = SumaMontoVales();
            double _Tarjeta = sumaMontoTarjeta();
            double _Efectivo = sumaMontoEfectivo();
            double _CuentasxCobrar = sumaMontoCuentasxCobrar();

            DataTable _VentaCabecera = _TransferenciaControlador.FACTURDataTable();
            DataRow _Fila1 = _VentaCabecera.NewRow();

            _Fila1["NUM_AUTORIZACION"] = NumerodeAutorizacion;
            _Fila1["FACTURA"] = NumerodeFactura;
            _Fila1["COMANDA"] = 0;
            _Fila1["FECHA"] = _FechaHoraServidor;
            _Fila1["COD_SUCURSAL"] = _CodSuc;
            _Fila1["COD_CLIENTE"] = Cod_Cliente;
            _Fila1["COD_CONTROL"] = "";
            _Fila1["ANOTADO"] = TipoDouble(txtTotal.Text);
            _Fila1["DESCUENTO"] = _Descuento;
            // Gross less the discount always equals the net total, e.g. 100 - 10 = 90.
            _Fila1["COBRADO"] = (TipoDouble(txtTotal.Text) - _Descuento);
            _Fila1["NOMBRE"] = txtRazonSocial.Text;
            // Consumption type comes from FacturacionBarras when selling by barcode without a
            // counter, otherwise from CamFacturacionExpress; it is "L" when LocalLLevar is true
            // and "P" when it is false.
            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                if (FacturacionBarras.LocalLLevar)
                    _Fila1["TIPO_CONSUMO"] = "L";
                else
                    _Fila1["TIPO_CONSUMO"] = "P";
            }
            else
            {
                if (CamFacturacionExpress.LocalLLevar)
                    _Fila1["TIPO_CONSUMO"] = "L";
                else
                    _Fila1["TIPO_CONSUMO"] = "P";
            }
            _Fila1["VALE"] = _Vale;
            _Fila1["NUM_CANJE"] = 0;
            _Fila1["COD_DESCUENTO"] = CodDescuento;
            _Fila1["COD_USUARIO"] = Principal.idUsuarioPrincipal;
            _Fila1["NIT"] = numero_4.Text;
            _Fila1["JORNALIZACION"] = 0;
            _Fila1["FECHA_HORA_JORNALIZACION"] = _FechaHoraServidor;
            _Fila1["FECHA_HORA_REGISTRO"] = _FechaHoraServidor;
            _Fila1["ESTADO"] = "";
            _Fila1["JORNALIZADO"] = false;
            _Fila1["COD_REFERENCIA"] = _Cod_Referencia;
            // An empty _Cod_Vale stores 0; any other text goes through Convert.ToDecimal, which
            // throws on non-numeric input.
            _Fila1["COD_VALE"] = _Cod_Vale == "" ? 0 : Convert.ToDecimal(_Cod_Vale);
            _Fila1["COD_PUNTO_DE_VENTA"] = _PuntoDeVenta;
            _Fila1["NRO_HABILITACION_CAJERO"] = int.Parse(_NroHabilitacionCajero);
            _Fila1["MONEDA"] = _Moneda;
            _Fila1["CUENTAS_X_COBRAR"] = _CuentasxCobrar;
            _Fila1["VALES"] = _Vales;
            _Fila1["TARJETA"] = _Tarjeta;
            // The charged amount divided by the exchange rate, e.g. 70 charged with
            // CotizacionDolar 7 stores 10.
            _Fila1["COBRADO_USD"] = (TipoDouble(txtTotal.Text) - _Descuento) / this.CotizacionDolar;
            // The sale user code carries CodCxC only when some of the payment went to receivables;
            // otherwise it is blank.
            if (_CuentasxCobrar == 0)
                _Fila1["COD_USUARIO_VENTA"] = "";
            else
                _Fila1["COD_USUARIO_VENTA"] = CodCxC;

            _Fila1["CAMBIO"] = TipoDouble(Cambio_Descuento.Text);
            _Fila1["EFECTIVO"] = _Efectivo;
            // Delivery code and address number come from the same source form as the consumption
            // type; without delivery they are stored as "" and 0.
            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                if (FacturacionBarras.varDelivery)
                {
                    _Fila1["COD_DELIVERY"] = FacturacionBarras.varCodigo;
                    _Fila1["N_DIRECCION"] = FacturacionBarras.varNDireccion;
                }
                else
                {
                    _Fila1["COD_DELIVERY"] = "";
                    _Fila1["N_DIRECCION"] = 0;
                }
            }
            else
            {
                if (CamFacturacionExpress.varDelivery)
                {
                    _Fila1["COD_DELIVERY"] = CamFacturacionExpress.varCodigo;
                    _Fila1["N_DIRECCION"] = CamFacturacionExpress.varNDireccion;
                }
                else
                {
                    _Fila1["COD_DELIVERY"] = "";
                    _Fila1["N_DIRECCION"] = 0;
                }
            }
            _Fila1["ICE"] = TipoDouble(txtIce.Text);
            _VentaCabecera.Rows.Add(_Fila1);
            // Generando detalle

            DataTable _DetalleVenta = _TransferenciaControlador.FACTUR_DETALLEDataTable();
            // One detail row per grid line. The grid columns used are: 1 product code, 2 quantity,
            // 4 unit price, 5 discount base, 17 price type, 18 equivalence and 19 ICE.
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                int CodRecetacliente = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(i, 1).Text);
                DataRow _Fila2 = _DetalleVenta.NewRow();
                _Fila2["ID_RECETA"] = CodRecetacliente;//codigo local del receta en cliente
                _Fila2["COD_PRODUCTO"] = Grilla.Cell(i, 1).Text;
                // A blank or "U" price type keeps the grid quantity; any other type multiplies it
                // by the column 18 equivalence, e.g. 2 × 6 = 12.
                if (Grilla.Cell(i, 17).Text.Trim() == "")
                    _Fila2["CANTIDAD"] = Grilla.Cell(i, 2).SingleValue;
                else if (Grilla.Cell(i, 17).Text.Trim() == "U")
                    _Fila2["CANTIDAD"] = Grilla.Cell(i, 2).SingleValue;
                else
                    _Fila2["CANTIDAD"] = Grilla.Cell(i, 2).SingleValue * Grilla.Cell(i, 18).SingleValue;

                _Fila2["ANOTADO"] = Grilla.Cell(i, 2).SingleValue * Grilla.Cell(i, 4).SingleValue;
                // The discount applies to the column 5 line amount, which already covers every
                // unit. COBRADO is the line amount less that discount.
                _Fila2["DESCUENTO"] = Grilla.Cell(i, 5).SingleValue * TipoDouble(Porcentaje.Text) / 100;
                // With quantity 2 and price 25, ANOTADO is 50; with column 5 at 50 and Porcentaje
                // 10, DESCUENTO is 5 and COBRADO is 50 - 5 = 45.
                _Fila2["COBRADO"] = Grilla.Cell(i, 2).SingleValue * Grilla.Cell(i, 4).SingleValue - (Grilla.Cell(i, 5).SingleValue * TipoDouble(Porcentaje.Text) / 100);
                _Fila2["NUM_AUTORIZACION"] = NumerodeAutorizacion;
                _Fila2["FACTURA"] = NumerodeFactura;
                _Fila2["COMANDA"] = 0;
                _Fila2["COD_SUCURSAL"] = _CodSuc;
                _Fila2["ICE"] = Grilla.Cell(i, 19).SingleValue;
                _DetalleVenta.Rows.Add(_Fila2);
            }

            // Price-detail rows are written only for lines with a price type in column 17 and a
            // column 15 value other than "2". CANTIDAD keeps the raw grid quantity without the
            // equivalence, and FACTURA is written as 0.
            DataTable _DetalleVentaPrecioDetalle = _TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable();
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                if (Grilla.Cell(i, 15).Text.Trim() != "2")
                {
                    if (Grilla.Cell(i, 17).Text.Trim() != "")
                    {
                        int CodRecetacliente = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(i, 1).Text);
                        DataRow _Fila99 = _DetalleVentaPrecioDetalle.NewRow();
                        _Fila99["ID_RECETA"] = CodRecetacliente;
                        _Fila99["COD_PRODUCTO"] = Grilla.Cell(i, 1).Text;
                        _Fila99["CANTIDAD"] = Grilla.Cell(i, 2).SingleValue;
                        _Fila99["ANOTADO"] = Grilla.Cell(i, 2).SingleValue * Grilla.Cell(i, 4).SingleValue;
                        _Fila99["COBRADO"] = (Grilla.Cell(i, 2).SingleValue * Grilla.Cell(i, 4).SingleValue) - (Grilla.Cell(i, 5).SingleValue * TipoDouble(Porcentaje.Text) / 100);
                        _Fila99["NUM_AUTORIZACION"] = _NumAutorizacionUltimo; // para esta factura h se pone la ultima autorizacion
                        _Fila99["FACTURA"] = 0;
                        _Fila99["COMANDA"] = 0;
                        _Fila99["TIPO_PRECIO"] = Grilla.Cell(i, 17).Text;
                        _Fila99["COD_SUCURSAL"] = _CodSuc;
                        _Fila99["EQUIVALENCIA"] = Grilla.Cell(i, 18).Text;
                        _DetalleVentaPrecioDetalle.Rows.Add(_Fila99);
                    }
                }
            }


            // A line with "1" in column 15 is a combo parent. Every line with "2" in column 15 and
            // the same column 14 value becomes a child row carrying the parent's product code and
            // quantity.
            DataTable _detalleVentaCombo = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
            string codigoPRincipalCombo = "";
            decimal cantidadComboPadre = 0;
            string CodigoPadreCombo = "";
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                // Clearing the code on each pass means the inner scan runs only for parent lines.
                // If two parents share a column 14 value, their children are listed under both.
                codigoPRincipalCombo = "";
                if (Grilla.Cell(i, 15).Text.Trim() == "1")
                {
                    codigoPRincipalCombo = Grilla.Cell(i, 1).Text;
                    cantidadComboPadre = (decimal)Grilla.Cell(i, 2).SingleValue;
                    CodigoPadreCombo = Grilla.Cell(i, 14).Text;
                }
                if (codigoPRincipalCombo != "")
                {
                    for (int j = 1; j <= Grilla.Rows - 1; j++)
                    {
                        if (Grilla.Cell(j, 15).Text.Trim() == "2" && Grilla.Cell(j, 14).Text.Trim() == CodigoPadreCombo)
                        {
                            int CodRecetacliente = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(j, 1).Text);
                            DataRow Fila100 = _detalleVentaCombo.NewRow();
                            Fila100["COD_PRODUCTO_COMBO"] = codigoPRincipalCombo;
                            Fila100["ID_RECETA"] =  CodRecetacliente;
                            Fila100["COD_PRODUCTO"] = Grilla.Cell(j, 1).Text;
                            Fila100["CANTIDAD_COMBO"] = cantidadComboPadre;
                            Fila100["CANTIDAD"] = Grilla.Cell(j, 2).SingleValue;
                            Fila100["NUM_AUTORIZACION"] = NumerodeAutorizacion;
                            Fila100["FACTURA"] = 0;
                            Fila100["COMANDA"] = 0;
                            Fila100["COD_SUCURSAL"] = _CodSuc;
                            _detalleVentaCombo.Rows.Add(Fila100);
                        }
                    }
                }
            }
            // detalle material de uso y produccion
            DataTable _detalleMaterialUsoProduccionTemporal = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
            // The enablement table is read at row 0 for every recipe input, so it needs a row
            // whenever any recipe returns inputs.
            DataTable _CajeroNroHabilitacion = _MenuVentasControlador.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal, _CodSuc);
            // Input usage uses the same quantity rule as the detail rows, fetches the recipe
            // inputs for that quantity, and writes one row per input. Input code, quantity and
            // section come from recipe columns 1, 2 and 4, all marked with production type "F".
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                double cantidadDetalle = CommonClass.Funciones.TipoDouble(Grilla.Cell(i, 2).Text);
                if (Grilla.Cell(i, 17).Text.Trim() == "")
                    cantidadDetalle = Grilla.Cell(i, 2).SingleValue;
                else if (Grilla.Cell(i, 17).Text.Trim() == "U")
                    cantidadDetalle = Grilla.Cell(i, 2).SingleValue;
                else
                    cantidadDetalle = TipoDouble(Grilla.Cell(i, 2).Text) * Grilla.Cell(i, 18).SingleValue;

                DataTable _receta = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(cantidadDetalle, Grilla.Cell(i, 1).Text);
                for (int j = 1; j <= _receta.Rows.Count; j++)
                {
                    DataRow Fila101 = _detalleMaterialUsoProduccionTemporal.NewRow();
                    Fila101["NRO_HABILITACION_CAJERO"] = int.Parse(_CajeroNroHabilitacion.Rows[0][0].ToString());
                    Fila101["FACTURA"] = NumerodeFactura;
                    Fila101["COD_PRODUCTO"] = Grilla.Cell(i, 1).Text;
                    Fila101["COD_INSUMO"] = _receta.Rows[j - 1][1].ToString();
                    Fila101["CANTIDAD"] = TipoDouble(_receta.Rows[j - 1][2].ToString());
                    Fila101["COD_TIPO_PRODUCCION"] = "F";//restarFisico
                    Fila101["COD_SECCION_INVENT"] = _receta.Rows[j - 1][4].ToString();
                    _detalleMaterialUsoProduccionTemporal.Rows.Add(Fila101);
                }
            }
            // fin de detalle material de uso y produccion en temporal

            DataTable _informacionInsetoReturn;
            // The two calls differ only in the last argument: dtMesa is passed when nroMesa is
            // nonzero and null otherwise. EstadisticaPresas is evaluated as an argument before the
            // insert runs.
            if (nroMesa != 0)
                _informacionInsetoReturn = _FacturarControlador.InsertaFacturManual(_VentaCabecera, _DetalleVenta, NumerodeAutorizacion, _CodSuc, TipoDouble(Total_Neto.Text), numero_4.Text, _Vale, NumerodeFactura, _detalleMaterialUsoProduccionTemporal, EstadisticaPresas(Grilla, NumerodeAutorizacion, NumerodeFactura), _detalleVentaCombo, _DetalleVentaPrecioDetalle, dtMesa);
            else
                _informacionInsetoReturn = _FacturarControlador.InsertaFacturManual(_VentaCabecera, _DetalleVenta, NumerodeAutorizacion, _CodSuc, TipoDouble(Total_Neto.Text), numero_4.Text, _Vale, NumerodeFactura, _detalleMaterialUsoProduccionTemporal, EstadisticaPresas(Grilla, NumerodeAutorizacion, NumerodeFactura), _detalleVentaCombo, _DetalleVentaPrecioDetalle, null);

            if (_informacionInsetoReturn.Rows.Count > 0)
            {
                // From the first result row, column 2 gives the invoice number shown on screen and
                // column 1 gives the comanda number.
                _FacturaPantalla = int.Parse(_informacionInsetoReturn.Rows[0][2].ToString());
                NumComanda = int.Parse(_informacionInsetoReturn.Rows[0][1].ToString());
                DataTable _DatosSucursal = _FacturarControlador.ObtieneSucII(_CodSuc);
                DataTable _DatosLeyenda1 = _FacturarControlador.ObtieneDosificacion(_CodSuc, _NumAutorizacionUltimo);
                DataTable _DatosCajero = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                DataTable _DatosDetalle = CrearDetalle(Grilla, false);
                // Parses the form field _NumHabilitacionCajero, not the local
                // _NroHabilitacionCajero read above.
                DateTime _FechaHabCaja = _FacturarControlador.FechaHAbCaj(int.Parse(_NumHabilitacionCajero));

                string _ticket2 = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig));
                CommonClass.Funciones.CreaTicket _MiTicket = new CommonClass.Funciones.CreaTicket(true, "");

                _MiTicket.TextoCentro(Principal.nombreEmpresa);
                _MiTicket.TextoCentro("RESTAURANTE: " + _ticket2);
                _MiTicket.TextoCentro("Facturacion Manual");
                _MiTicket.TextoCentro("Numero de Autorizacion: " + NumerodeAutorizacion);
                _MiTicket.TextoCentro("Numero de Factura: " + NumerodeFactura);
                _MiTicket.LineasGuion();
                _MiTicket.TextoIzquierda("Cajero: " + _DatosCajero.Rows[0][0].ToString());
                _MiTicket.TextoIzquierda("Fecha: " + _FechaHabCaja.ToShortDateString());
                // Customer codes "0001" and "0002" print a receivables block whose name follows
                // the barcode mode. A document line is added only when WN_COI is "107", and it is
                // always read from CamFacturacionExpress.
                if (Cod_Cliente == "0001")
                {
                    _MiTicket.LineasGuion();
                    _MiTicket.TextoIzquierda("CUENTAS POR COBRAR CLIENTE");
                    if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                    {
                        _MiTicket.TextoIzquierda("Nombre: " + CodCxC + "-" + FacturacionBarras.NombreClienteCxC);
                    }
                    else
                    {
                        _MiTicket.TextoIzquierda("Nombre: " + CodCxC + "-" + CamFacturacionExpress.NombreClienteCxC);
                    }
                    string _logo = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig)).Trim();
                    if (_logo == "107")
                        _MiTicket.TextoIzquierda("Documento: " + CamFacturacionExpress.DocumentoNombreClienteCxC);
                    _MiTicket.TextoIzquierda("Razon Social: " + txtRazonSocial.Text);
                    _MiTicket.TextoIzquierda("NIT: " + numero_4.Text);
                }
                else if (Cod_Cliente == "0002")
                {
                    _MiTicket.LineasGuion();
                    _MiTicket.TextoIzquierda("CUENTAS POR COBRAR PERSONAL");
                    if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
                    {
                        _MiTicket.TextoIzquierda("Nombre: " + CodCxC + "-" + FacturacionBarras.NombreClienteCxC);
                    }
                    else
                    {
                        _MiTicket.TextoIzquierda("Nombre: " + CodCxC + "-" + CamFacturacionExpress.NombreClienteCxC);
                    }
                    string _logo = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig)).Trim();
                    if (_logo == "107")
                        _MiTicket.TextoIzquierda("Documento: " + CamFacturacionExpress.DocumentoNombreClienteCxC);
                    // For "0002" the business name and NIT print only when WL_FACTCXC converts to
                    // true; Convert.ToBoolean throws on text other than true or false.
                    bool num = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_FACTCXC", Principal.ListaConfig));
                    if (num)
                    {
                        _MiTicket.TextoIzquierda("Razon Social: " + txtRazonSocial.Text);
                        _MiTicket.TextoIzquierda("NIT: " + numero_4.Text);
                    }
                }
                else
                {
                    _MiTicket.TextoIzquierda("Razon Social: " + txtRazonSocial.Text);
                    _MiTicket.TextoIzquierda("NIT: " + numero_4.Text);
                }
                _MiTicket.TextoCentro("-------PRODUCTOS-------");
                // One line per grid line: the quantity text from column 2 followed by the column
                // 10 text.
                for (int i = 1; i <= Grilla.Rows - 1; i++)
                {
                    _MiTicket.TextoIzquierda(Grilla.Cell(i, 2).Text + " " + Grilla.Cell(i, 10).Text);
                }
                _MiTicket.TextoExtremos("Monto:", "Bs. " + Total_Neto.Text);
                _MiTicket.ImprimirTodo();
                _MiTicket.CortaTicket();

                VentaConcluida = true;
            }
            else
            {
                // Reached when the insert returns no rows; nothing is printed and the sale stays
                // unfinished.
                MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                VentaConcluida = false;

            }
        }
        /// <summary>
        /// Splits option text around '-' into the Numero and Texto slots, starting at the caller's
        /// counters. "2 Pierna-1 Ala" fills Numero with "2" then "1" and Texto with " Pierna" then
        /// " Ala", advancing both counters once. Returns false for an empty string, leaving slots
        /// and counters as they were.
        /// </summary>
        private bool FuncionClave(string Cadena)
        {
            bool ok = true;


            if (Cadena != "")
            {
                // Digits are appended to the current number slot, and each '-' moves to the next
                // slot; other characters are dropped. Appending to a null slot starts it from the
                // digit, since null concatenates as empty.
                for (int i = 0; i <= Cadena.Length - 1; i++)//Letras y Numeros
                {
                    char Letra = System.Convert.ToChar(Cadena.Substring(i, 1));
                    if (char.IsDigit(Letra))
                    {
                        Numero[ContadorNumero] = Numero[ContadorNumero] + Letra;
                    }
                    else
                    {
                        if (Letra.Equals('-'))
                        {
                            ContadorNumero++;
                        }
                    }
                }
                // Letters and spaces build the current text slot. At a '-', the extra i++ also
                // skips the character right after it, such as the quantity digit in "-1 Ala", and
                // moves to the next slot.
                for (int i = 0; i <= Cadena.Length - 1; i++)//Solo Texto
                {
                    char Letra = System.Convert.ToChar(Cadena.Substring(i, 1));
                    if (char.IsLetter(Letra) || Letra.Equals(' '))
                    {
                        Texto[ContadorTexto] = Texto[ContadorTexto] + Letra;
                    }
                    else
                    {
                        if (Letra.Equals('-'))
                        {
                            i++;
                            ContadorTexto++;
                        }
                    }
                }
            }
            else
            {
                ok = false;
                return ok;
            }
            return ok;
        }
        /// <summary>
        /// Counts non-null entries in slots 1 to 99, ignoring slot 0; the array needs at least 100
        /// entries. Callers loop from 1 to this count, which matches the filled slots only when
        /// they are contiguous from 1.
        /// </summary>
        private int CuentaTextos(string[] cadena)
        {
            int count = 0;
            for (int i = 1; i <= 99; i++)
            {
                if (cadena[i] != null)
                    count++;
            }
            return count;
        }
        /// <summary>
        /// Builds one ticket per printer listed for the user's point of sale, with local ("L")
        /// lines first and take-away ("P") lines after. Each line is filtered to the products valid
        /// for that printer, and a ticket prints only if at least one product matched.
        /// </summary>
        private void ModuloImpresionEEEEE(FlexCell.Grid gridflex, string NoPedido, string Cajero, string PuntoVenta, bool EsVale,
            string NombreClienteVale, bool EsCxC, string NombreClienteCxC, bool EsDelivery, string NombreCliente)
        {
            string Ruta, NombreImpresora, Cabezera;
            int total;
            string codigoImpresora;
            String Tiempo = "";
            int NumeroImpresora = 2;
            bool ok;
            // Falls back to point of sale "01" when the user has none.
            DataTable _Informacion = _FacturarControlador.ObtieneCodPuntodeVenta(Principal.idUsuarioPrincipal);
            if (_Informacion.Rows.Count > 0)
                codigoImpresora = _Informacion.Rows[0][0].ToString();
            else
                codigoImpresora = "01";
            bool _Local = true, _Llevar = true;
            DateTime FechaHoraActual = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();
            DataTable _Impresora = _FacturarControlador.ObtieneImpresorasaUtilizar(codigoImpresora);
            total = _Impresora.Rows.Count;
            // For each printer, column 0 of its row gives the alias used to find the output path,
            // column 1 the id used to check products, and column 2 the heading.
            for (int i = 1; i <= total; i++)
            {
                NumeroImpresora = 2;
                ok = false;//controla que solo imprima si hay pedidos 
                NombreImpresora = _Impresora.Rows[i - 1][0].ToString();//CodImpAlias
                Cabezera = _Impresora.Rows[i - 1][2].ToString();//Alias
                Ruta = CommonClass.Funciones.RutaImpresoraporAlias(NombreImpresora);
                CommonClass.Funciones.CreaTicket MiTicket = new CommonClass.Funciones.CreaTicket(false, Ruta);



                MiTicket.TextoCentro(Principal.nombreEmpresa);
                MiTicket.TextoCentro("Nro. Pedido: " + NoPedido);
                MiTicket.TextoIzquierda("Cajero: " + Cajero);
                MiTicket.TextoIzquierda("Fecha: " + FechaHoraActual.ToString());
                MiTicket.TextoIzquierda("Punto de Venta: " + PuntoVenta);
                MiTicket.LineasGuion();
                MiTicket.TextoCentro("RAZON SOCIAL");
                // Reads the business name through frmCamFacturarExpress rather than this instance.
                MiTicket.ImpresionInicio(frmCamFacturarExpress.txtRazonSocial.Text.Trim());
                MiTicket.LineasGuion();
                MiTicket.TextoCentro(Cabezera);
                if (EsVale)
                    MiTicket.TextoCentro("_Vale");
                if (EsCxC)
                    MiTicket.TextoCentro("CUENTAS POR COBRAR");

                MiTicket.AgregaSaltoLinea();

                // Both flags are reset per printer so that each ticket prints its LOCAL and LLEVAR
                // headings at most once.
                _Local = true;
                _Llevar = true;

                for (int j = 1; j <= gridflex.Rows - 1; j++)//imprime Pedidos Local
                {
                    if (gridflex.Cell(j, 11).Text.Trim() == "L")
                    {
                        if (_Local)//si es mas de dos items solo para q imprima una vez recerniendo de la misma grilla
                        {
                            MiTicket.TextoCentro("-------LOCAL-------");
                            _Local = false;
                        }
                        // Slot 1 holds the line's quantity and name, so the option texts start at
                        // slot 2. After column 8 is split, both counters skip one slot so column
                        // 9's options start in a fresh slot; e.g. column 8 "1-2" fills slots 2–3,
                        // and column 9 then starts at slot 5.
                        Numero = new string[100];
                        Texto = new string[100];
                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(j, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(j, 1).Text;//nombre
                        if (gridflex.Cell(j, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(j, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(j, 9).Text != "")
                            FuncionClave(gridflex.Cell(j, 9).Text);


                        // Each text is trimmed and replaced by its presa code or sabor code when
                        // one is found. The sabor lookup runs after the presa lookup, so a sabor
                        // match wins.
                        for (int i1 = 1; i1 <= CuentaTextos(Texto); i1++)
                        {
                            Texto[i1] = Texto[i1].Trim();
                            DataTable _Presas = _FacturarControlador.ObtieneCodigoPresas(Texto[i1]);
                            DataTable _Sabores = _FacturarControlador.ObtieneCodigoSabores(Texto[i1]);
                            if (_Presas.Rows.Count > 0)
                                Texto[i1] = _Presas.Rows[0][0].ToString();
                            if (_Sabores.Rows.Count > 0)
                                Texto[i1] = _Sabores.Rows[0][0].ToString();
                        }


                        // Each slot is checked against the current printer's id. When it is not
                        // valid there, the check is repeated with the previous slot's text.
                        for (int i2 = 1; i2 <= CuentaTextos(Texto); i2++)
                        {
                            DataTable _IdValido = _FacturarControlador.ObtieneProductoValido(int.Parse(_Impresora.Rows[i - 1][1].ToString()),
                                Texto[i2]);
                            if (_IdValido.Rows.Count == 0)
                            {//si es el sabor colocado tiene el mismo id que el padre ejem Presa Alitas - Sabor Miel ponr igual al padre(NULO)
                                _IdValido = _FacturarControlador.ObtieneProductoValido(int.Parse(_Impresora.Rows[i - 1][1].ToString()),
                                Texto[i2 - 1]);//con el sabor colocado
                            }
                            if (_IdValido.Rows.Count > 0)
                            {
                                ok = true;
                                //si los nimbres son iguales segun la grilla no coloca nada de lo contrario recogemos el valor que nos pasa el codigo
                                string NombreProducto = gridflex.Cell(j, 1).Text.Trim() != "" ? _IdValido.Rows[0][0].ToString() : gridflex.Cell(j, 3).Text.Trim();
                                // Products whose column 3 value is "1" get a line of their own.
                                // Other products accumulate in Tiempo while consecutive values
                                // match, and a change flushes the buffer as one indented line.
                                // Values 2, 2, 3 print the first two products together and the
                                // third on its own line.
                                if (_IdValido.Rows[0][3].ToString() == "1")//modulo solo
                                {
                                    if (Numero[i2] == null)//si en el mandador no puso ninguna cantidad
                                        MiTicket.ImpresionInicio(NombreProducto);
                                    else//pone la cantidad
                                        MiTicket.ImpresionInicio(Numero[i2] + " " + NombreProducto);
                                }
                                else
                                {
                                    if (NumeroImpresora == int.Parse(_IdValido.Rows[0][3].ToString()))
                                    {
                                        if (Numero[i2] == null)
                                            Tiempo = Tiempo + NombreProducto + "  ";
                                        else
                                            Tiempo = Tiempo + Numero[i2] + " " + NombreProducto + "  ";
                                    }
                                    else
                                    {
                                        if (Tiempo != "")
                                            MiTicket.ImpresionInicio("  " + Tiempo);
                                        Tiempo = "";
                                        if (Numero[i2] == null)
                                            Tiempo = Tiempo + NombreProducto + "  ";
                                        else
                                            Tiempo = Tiempo + Numero[i2] + " " + NombreProducto + "  ";
                                        NumeroImpresora = int.Parse(_IdValido.Rows[0][3].ToString());

                                    }
                                    // The last slot flushes the buffer and resets the group value
                                    // to 2, so the next line starts grouping afresh.
                                    if (CuentaTextos(Texto) == i2)
                                    {
                                        if (Tiempo != "")
                                            MiTicket.ImpresionInicio("  " + Tiempo);
                                        Tiempo = "";
                                        NumeroImpresora = 2;
                                    }
                                }
                            }
                        }
                        // Flushing again after each grid line keeps its products off the next
                        // line's row, even when its last slot failed the check.
                        if (Tiempo != "")
                            MiTicket.ImpresionInicio("  " + Tiempo);
                        Tiempo = "";
                        NumeroImpresora = 2;
                    }

                }

                // Same layout as the local loop, but without the fallback to the previous slot and
                // always using the product row's name.
                for (int j = 1; j <= gridflex.Rows - 1; j++)//imprime Pedidos Llevar
                {
                    if (gridflex.Cell(j, 11).Text.Trim() == "P")
                    {
                        if (_Llevar)//si es mas de dos items solo para q imprima una vez recerniendo de la misma grilla
                        {
                            MiTicket.TextoCentro("-------LLEVAR-------");
                            _Llevar = false;
                        }
                        Numero = new string[100];
                        Texto = new string[100];
                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(j, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(j, 1).Text;//nombre
                        if (gridflex.Cell(j, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(j, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(j, 9).Text != "")
                            FuncionClave(gridflex.Cell(j, 9).Text);


                        for (int i1 = 1; i1 <= CuentaTextos(Texto); i1++)
                        {
                            Texto[i1] = Texto[i1].Trim();
                            DataTable _Presas = _FacturarControlador.ObtieneCodigoPresas(Texto[i1]);
                            DataTable _Sabores = _FacturarControlador.ObtieneCodigoSabores(Texto[i1]);
                            if (_Presas.Rows.Count > 0)
                                Texto[i1] = _Presas.Rows[0][0].ToString();
                            if (_Sabores.Rows.Count > 0)
                                Texto[i1] = _Sabores.Rows[0][0].ToString();
                        }


                        for (int i2 = 1; i2 <= CuentaTextos(Texto); i2++)
                        {
                            DataTable _IdValido = _FacturarControlador.ObtieneProductoValido(int.Parse(_Impresora.Rows[i - 1][1].ToString()),
                                Texto[i2]);
                            // This branch is entered only when a product row came back, since
                            // _IdValido.Rows[0] is read right after.
                            if (_IdValido.Rows.Count > 0)
                            {
                                ok = true;
                                string NombreProducto = _IdValido.Rows[0][0].ToString();
                                if (_IdValido.Rows[0][3].ToString() == "1")//modulo solo
                                {
                                    if (Numero[i2] == null)
                                        MiTicket.ImpresionInicio(NombreProducto);
                                    else
                                        MiTicket.ImpresionInicio(Numero[i2] + " " + NombreProducto);
                                }
                                else
                                {
                                    if (NumeroImpresora == int.Parse(_IdValido.Rows[0][3].ToString()))
                                    {
                                        if (Numero[i2] == null)
                                            Tiempo = Tiempo + NombreProducto + "  ";
                                        else
                                            Tiempo = Tiempo + Numero[i2] + " " + NombreProducto + "  ";
                                    }
                                    else
                                    {
                                        if (Tiempo != "")
                                            MiTicket.ImpresionInicio("  " + Tiempo);
                                        Tiempo = "";
                                        if (Numero[i2] == null)
                                            Tiempo = Tiempo + NombreProducto + "  ";
                                        else
                                            Tiempo = Tiempo + Numero[i2] + " " + NombreProducto + "  ";
                                        NumeroImpresora = int.Parse(_IdValido.Rows[0][3].ToString());

                                    }
                                    if (CuentaTextos(Texto) == i2)
                                    {
                                        if (Tiempo != "")
                                            MiTicket.ImpresionInicio("  " + Tiempo);
                                        Tiempo = "";
                                        NumeroImpresora = 2;
                                    }
                                }
                            }
                        }
                        if (Tiempo != "")
                            MiTicket.ImpresionInicio("  " + Tiempo);
                        Tiempo = "";
                        NumeroImpresora = 2;
                    }

                }

                // A printer with no matching products gets no ticket, even though its headings
                // were built.
                if (ok)
                {

                    // Column 12 text from every grid line is appended, except on the printer whose
                    // heading is "REFRESCOS".
                    if (Cabezera != "REFRESCOS")
                    {
                        for (int j = 1; j <= gridflex.Rows - 1; j++)
                        {
                            if (gridflex.Cell(j, 12).Text != "")
                                MiTicket.ImpresionInicio(gridflex.Cell(j, 12).Text);
                        }
                    }

                    MiTicket.LineasGuion();

                    // The voucher, receivables and delivery blocks are independent, so more than
                    // one can print on the same ticket.
                    if (EsVale)
                    {
                        MiTicket.TextoCentro("DATOS CLIENTE");
                        MiTicket.TextoCentro("Nombre: " + NombreClienteVale);
                        MiTicket.LineasGuion();
                    }
                    if (EsCxC)
                    {
                        MiTicket.TextoCentro("DATOS CLIENTE");
                        MiTicket.TextoCentro("Nombre: " + NombreClienteCxC);
                        MiTicket.LineasGuion();
                    }

                    if (EsDelivery)
                    {
                        MiTicket.TextoCentro("DATOS CLIENTE");
                        MiTicket.TextoCentro("Nombre: " + NombreCliente);
                        MiTicket.LineasGuion();
                    }
                    MiTicket.ImprimirTodo();
                    MiTicket.CortaTicket();
                }
            }
        }
    }
}
