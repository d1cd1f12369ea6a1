/*
 * Records and prints a manual invoice, and prints kitchen order tickets for the items on the
 * order. ImprimeFacturaManual reads the form fields and the Grilla rows into five tables: a
 * header, the line detail, the lines sold by price type, the combo children and the ingredient
 * usage. It passes them to InsertaFacturManual and, if a row comes back, prints a manual invoice
 * ticket. ModuloImpresion prints one order ticket per configured printer. In its per-printer mode
 * it fills the shared arrays Numero and Texto through FuncionClave, then counts the filled name
 * slots with CuentaTextos. Each grid row must reset those arrays and set both counters to 1 before
 * FuncionClave runs.
 */
using CommonClass;
using DataAccessLayer;
using DataAccessLayer.Pocos;
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using FlexCell;
using BusinessLogic;

namespace VelleLio
{
    public partial class Facturar : Form
    {

        private void ImprimeFacturaManual()
        {
            // The first cashier row gives Punto from column 2; with no row Punto stays empty.
            DataTable Cajeros = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
            string Punto = "";
            if (Cajeros.Rows.Count > 0)
            {
                Punto = Cajeros.Rows[0][2].ToString();
            }

            // The dosage row is read without a row check, so an empty result throws here, before
            // anything is built or saved.
            DataTable Dosificacion = _InicioFacturacionControlador.ObtieneDosificacion(_CodSuc, false);

            // This code becomes NUM_AUTORIZACION on the price-type rows and is used again to look
            // up the dosage after the insert.
            string codigodosificacion = Dosificacion.Rows[0][0].ToString();

            // The discount is the gross total minus the net total, rounded to two decimals away
            // from zero. For example, 120 and 102.5 give 17.50.
            double Descuento = Math.Round((Convert.ToDouble(txtTotal.Text) - Convert.ToDouble(Total_Neto.Text)), 2,
                MidpointRounding.AwayFromZero);

            string CodigoDecuento = "";

            // A discount code is stored only when a positive percentage was entered; otherwise
            // COD_DESCUENTO is empty.
            if (TipoDouble(Porcentaje.Text) > 0.0)
            {
                CodigoDecuento = _CodDescuentoVenta;
            }

            if (ButtonEfectivo.Enabled)
            {
                // Runs before the header is filled, so anything it sets is already in place when
                // the header reads the voucher fields.
                datosVales(_CodUsuarioEventual);
            }
            _CodCliente = Cod_Cliente;
           

            string codigo_punto_venta = "";
            // Defaults to "0" so the int.Parse for NRO_HABILITACION_CAJERO still succeeds when the
            // user has no cashier row.
            string nro_habilitacion_cajero = "0";
            // Here column 0 of the cashier row is the point of sale and column 1 is the enablement
            // number, while Punto above came from column 2.
            DataTable cajeros = _FacturarControlador.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, _CodSuc);
            if (cajeros.Rows.Count > 0)
            {
                codigo_punto_venta = cajeros.Rows[0][0].ToString();
                nro_habilitacion_cajero = cajeros.Rows[0][1].ToString();
            }

            // The amounts per payment method go into their own header columns: VALES, TARJETA,
            // EFECTIVO and CUENTAS_X_COBRAR.
            double montovales = SumaMontoVales();
            double tarjeta = sumaMontoTarjeta();
            double efectivo = sumaMontoEfectivo();
            double cuentas_por_cobrar = sumaMontoCuentasxCobrar();

            // The controller supplies an empty header table with the expected columns, and exactly
            // one row is added to it.
            DataTable encabezadoTable = _TransferenciaControlador.FACTURDataTable();
            DataRow filaEncabezado = encabezadoTable.NewRow();

            filaEncabezado["NUM_AUTORIZACION"] = NumerodeAutorizacion;
            filaEncabezado["FACTURA"] = NumerodeFactura;
            filaEncabezado["COMANDA"] = 0;
            filaEncabezado["FECHA"] = _FechaHoraServidor;
            filaEncabezado["COD_SUCURSAL"] = _CodSuc;
            filaEncabezado["COD_CLIENTE"] = Cod_Cliente;
            filaEncabezado["COD_CONTROL"] = "";
            // ANOTADO is the gross total. COBRADO subtracts the rounded discount in decimal, so
            // 120 minus 17.5 stores 102.5.
            filaEncabezado["ANOTADO"] = (decimal)TipoDouble(txtTotal.Text);
            filaEncabezado["DESCUENTO"] = Descuento;
            filaEncabezado["COBRADO"] = (decimal)TipoDouble(txtTotal.Text) - (decimal)Descuento;
            filaEncabezado["NOMBRE"] = txtRazonSocial.Text;

            // In barcode mode without a counter, dine-in or takeaway comes from FacturacionBarras,
            // otherwise from Facturacion. LocalLLevar true stores "L" and false stores "P". The
            // same switch picks the delivery source and the receivable customer name further down.
            if (_VentascodigoBarra == true && Principal.codigoBarraSinMostrador)
            {
                if (FacturacionBarras.LocalLLevar) filaEncabezado["TIPO_CONSUMO"] = "L";
                else filaEncabezado["TIPO_CONSUMO"] = "P";
            }
            else
            {
                if (Facturacion.LocalLLevar) filaEncabezado["TIPO_CONSUMO"] = "L";
                else filaEncabezado["TIPO_CONSUMO"] = "P";
            }

            filaEncabezado["VALE"] = _Vale;
            filaEncabezado["NUM_CANJE"] = 0;
            filaEncabezado["COD_DESCUENTO"] = CodigoDecuento;
            filaEncabezado["COD_USUARIO"] = Principal.idUsuarioPrincipal;
            filaEncabezado["NIT"] = numero_1.Text;
            filaEncabezado["JORNALIZACION"] = 0;
            filaEncabezado["FECHA_HORA_JORNALIZACION"] = _FechaHoraServidor;
            filaEncabezado["FECHA_HORA_REGISTRO"] = _FechaHoraServidor;
            filaEncabezado["ESTADO"] = "";
            filaEncabezado["JORNALIZADO"] = false;
            filaEncabezado["COD_REFERENCIA"] = _Cod_Referencia;
            // An empty voucher code is stored as 0; any other value must parse as a decimal or
            // Convert throws.
            filaEncabezado["COD_VALE"] = (_Cod_Vale == "") ? 0 : Convert.ToDecimal(_Cod_Vale);
            filaEncabezado["COD_PUNTO_DE_VENTA"] = codigo_punto_venta;
            filaEncabezado["NRO_HABILITACION_CAJERO"] = int.Parse(nro_habilitacion_cajero);
            filaEncabezado["MONEDA"] = _Moneda;
            filaEncabezado["CUENTAS_X_COBRAR"] = cuentas_por_cobrar;
            filaEncabezado["VALES"] = montovales;
            filaEncabezado["TARJETA"] = tarjeta;
            // The net amount is divided by the dollar rate: 102.5 at a rate of 5 gives 20.5.
            // Because this is double division, a rate of 0 yields infinity rather than an
            // exception.
            filaEncabezado["COBRADO_USD"] = ((TipoDouble(txtTotal.Text) - Descuento) / CotizacionDolar);
            // The sale user code is filled only when part of the sale goes to receivables. It is
            // the found employee's client code for institutional sales and CodCxC otherwise.
            if (cuentas_por_cobrar == 0)
                filaEncabezado["COD_USUARIO_VENTA"] = "";
            else
                filaEncabezado["COD_USUARIO_VENTA"] = (EsVentaInstitucional) ? EmpleadoInstiEncontrado.CodClienteEmp : CodCxC;
            
            // CAMBIO is parsed from Cambio_Descuento, while EFECTIVO is the cash sum computed
            // above.
            filaEncabezado["CAMBIO"] = TipoDouble(Cambio_Descuento.Text);
            filaEncabezado["EFECTIVO"] = efectivo;

            // COD_DELIVERY
            if (_VentascodigoBarra == true && Principal.codigoBarraSinMostrador)
            {
                // A delivery order stores its delivery code and address number; any other order
                // stores an empty code and address 0.
                if (FacturacionBarras.varDelivery)
                {
                    filaEncabezado["COD_DELIVERY"] = FacturacionBarras.varCodigo;
                    filaEncabezado["N_DIRECCION"] = FacturacionBarras.varNDireccion;
                }
                else
                {
                    filaEncabezado["COD_DELIVERY"] = "";
                    filaEncabezado["N_DIRECCION"] = 0;
                }
            }
            else
            {
                if (Facturacion.varDelivery)
                {
                    filaEncabezado["COD_DELIVERY"] = Facturacion.varCodigo;
                    filaEncabezado["N_DIRECCION"] = Facturacion.varNDireccion;
                }
                else
                {
                    filaEncabezado["COD_DELIVERY"] = "";
                    filaEncabezado["N_DIRECCION"] = 0;
                }
            }
            // ICE
            filaEncabezado["ICE"] = Math.Round(_IceMontoEmpresa, 2, MidpointRounding.AwayFromZero);

            // AGREGAMOS A TABLA ENCABEZADO
            encabezadoTable.Rows.Add(filaEncabezado);

            // AGREGAMOS DETALLE DE PRODUCTO
            DataTable detalleTable = _TransferenciaControlador.FACTUR_DETALLEDataTable();

            // Grid loops start at row 1 and end at Rows - 1, skipping row 0. Each remaining row
            // yields one detail row.
            for (int y1 = 1; y1 <= Grilla.Rows - 1; y1++)
            {
                int id_receta = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(y1, 1).Text);
                DataRow filaDetalle = detalleTable.NewRow();
                filaDetalle["ID_RECETA"] = id_receta;
                filaDetalle["COD_PRODUCTO"] = Grilla.Cell(y1, 1).Text;
                // An empty or "U" price type in column 17 keeps the quantity from column 2. Any
                // other type multiplies it by the equivalence in column 18, so 2 units with
                // equivalence 0.5 store 1.
                if (Grilla.Cell(y1, 17).Text.Trim() == "")
                    filaDetalle["CANTIDAD"] = (double)Grilla.Cell(y1, 2).SingleValue;
                else if (Grilla.Cell(y1, 17).Text.Trim() == "U")
                    filaDetalle["CANTIDAD"] = (double)Grilla.Cell(y1, 2).SingleValue;
                else
                    filaDetalle["CANTIDAD"] = (double)Grilla.Cell(y1, 2).SingleValue * Grilla.Cell(y1, 18).SingleValue;
                // ANOTADO uses the raw column 2 quantity times column 4, not the converted
                // CANTIDAD, computed in decimal.
                filaDetalle["ANOTADO"] = (decimal)Grilla.Cell(y1, 2).SingleValue * (decimal)Grilla.Cell(y1, 4).SingleValue;
                // The line discount applies the header percentage to column 5: a value of 50 at 10
                // percent gives 5.
                filaDetalle["DESCUENTO"] = Grilla.Cell(y1, 5).SingleValue * TipoDouble(Porcentaje.Text) / 100;
                // COBRADO is read back from the two fields just set, so it always equals ANOTADO
                // minus DESCUENTO for the row.
                filaDetalle["COBRADO"] = Convert.ToDecimal(filaDetalle["ANOTADO"]) - Convert.ToDecimal(filaDetalle["DESCUENTO"]);
                filaDetalle["NUM_AUTORIZACION"] = NumerodeAutorizacion;
                // In this table FACTURA and COMANDA are strings, while the header row stores the
                // number and 0.
                filaDetalle["FACTURA"] = NumerodeFactura.ToString();
                filaDetalle["COMANDA"] = "0";
                filaDetalle["COD_SUCURSAL"] = _CodSuc;
                filaDetalle["ICE"] = Grilla.Cell(y1, 19).SingleValue;
                detalleTable.Rows.Add(filaDetalle);
            }

            // Anadimos el detalle de los productos que se descifran con presas o sabores
            DataTable detalleTable_PRESAS = _TransferenciaControlador.FACTUR_DETALLE_PRECIO_DETALLEDataTable();
            // Only rows whose column 15 is not "2" and whose column 17 price type is set are
            // copied here. Column 15 "2" marks combo children, which the combo loop handles.
            for (int y1 = 1; y1 <= Grilla.Rows - 1; y1++)
            {
                if (Grilla.Cell(y1, 15).Text.Trim() != "2")
                {
                    if (Grilla.Cell(y1, 17).Text.Trim() != "")
                    {
                        int id_receta = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(y1, 1).Text);
                        DataRow filaDetalle = detalleTable_PRESAS.NewRow();
                        filaDetalle["ID_RECETA"] = id_receta;
                        filaDetalle["COD_PRODUCTO"] = Grilla.Cell(y1, 1).Text;
                        // Unlike the main detail, CANTIDAD keeps the unconverted quantity, and the
                        // equivalence is stored on its own in EQUIVALENCIA.
                        filaDetalle["CANTIDAD"] = (double)Grilla.Cell(y1, 2).SingleValue;
                        filaDetalle["ANOTADO"] = (decimal)Grilla.Cell(y1, 2).SingleValue * (decimal)Grilla.Cell(y1, 4).SingleValue;
                        // COBRADO repeats the quantity-times-column-4 amount minus the percentage
                        // discount on column 5, with the discount converted from double to
                        // decimal.
                        filaDetalle["COBRADO"] = (decimal)Grilla.Cell(y1, 2).SingleValue * (decimal)Grilla.Cell(y1, 4).SingleValue - (decimal)(Grilla.Cell(y1, 5).SingleValue * TipoDouble(Porcentaje.Text) / 100);
                        // These rows carry the dosage code and invoice "0" instead of the
                        // authorization and invoice numbers used in the main detail.
                        filaDetalle["NUM_AUTORIZACION"] = codigodosificacion;
                        filaDetalle["FACTURA"] = "0";
                        filaDetalle["COMANDA"] = "0";
                        filaDetalle["TIPO_PRECIO"] = Grilla.Cell(y1, 17).Text; // Precio Presa,Gramaje,Libra,Unidad
                        filaDetalle["COD_SUCURSAL"] = _CodSuc;
                        filaDetalle["EQUIVALENCIA"] = Grilla.Cell(y1, 18).Text;
                        detalleTable_PRESAS.Rows.Add(filaDetalle);
                    }
                }
            }
            // informacion de combo especial
            DataTable detalleTable_COMBO_ESP = _TransferenciaControlador.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
            // These values carry the current combo parent into the inner scan: its product code,
            // its quantity and its column 14 id.
            string codigo = "";
            decimal cantidad_combo = 0;
            string idpadre = "";
            for (int y1 = 1; y1 <= Grilla.Rows - 1; y1++)
            {
                // Clearing codigo on every row means the inner scan runs only on parent rows, even
                // though the quantity and id keep the last parent's values.
                codigo = "";
                // Column 15 "1" marks a combo parent. Its children are the rows with column 15 "2"
                // and the same column 14 id.
                if (Grilla.Cell(y1, 15).Text.Trim() == "1")
                {
                    codigo = Grilla.Cell(y1, 1).Text;
                    cantidad_combo = (decimal)Grilla.Cell(y1, 2).SingleValue;
                    idpadre = Grilla.Cell(y1, 14).Text;
                }
                if (codigo != "")
                {
                    // Each parent scans the whole grid. For example, a parent with id A1 and
                    // quantity 2, with two "2" rows tagged A1, adds two rows with CANTIDAD_COMBO
                    // 2.
                    for (int y2 = 1; y2 <= Grilla.Rows - 1; y2++)
                    {
                        if (Grilla.Cell(y2, 15).Text.Trim() == "2" && Grilla.Cell(y2, 14).Text.Trim() == idpadre)
                        {
                            int id_receta = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(y2, 1).Text);
                            DataRow filaDetalle = detalleTable_COMBO_ESP.NewRow();
                            filaDetalle["COD_PRODUCTO_COMBO"] = codigo;
                            filaDetalle["ID_RECETA"] = id_receta;
                            filaDetalle["COD_PRODUCTO"] = Grilla.Cell(y2, 1).Text;
                            filaDetalle["CANTIDAD_COMBO"] = cantidad_combo;
                            filaDetalle["CANTIDAD"] = (double)Grilla.Cell(y2, 2).SingleValue;
                            filaDetalle["NUM_AUTORIZACION"] = NumerodeAutorizacion;
                            filaDetalle["FACTURA"] = "0";
                            filaDetalle["COMANDA"] = "0";
                            filaDetalle["COD_SUCURSAL"] = _CodSuc;
                            detalleTable_COMBO_ESP.Rows.Add(filaDetalle);
                        }
                    }
                }
            }

            DataTable materiales = _TransferenciaControlador.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();

            // Obtenemos numero de habilitacion de cajero
            DataTable NroHabilitacionCajero = _MenuVentasControlador.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal, _CodSuc);

            for (int y1 = 1; y1 <= Grilla.Rows - 1; y1++)
            {
                double cantidad_porcentaje = CommonClass.Funciones.TipoDouble(Grilla.Cell(y1, 2).Text);

                // The converted quantity follows the same rule as the detail CANTIDAD. The
                // non-unit branch parses the column 2 text instead of using the cell's
                // SingleValue.
                if (Grilla.Cell(y1, 17).Text.Trim() == "")
                    cantidad_porcentaje = (double)Grilla.Cell(y1, 2).SingleValue;
                else if (Grilla.Cell(y1, 17).Text.Trim() == "U")
                    cantidad_porcentaje = (double)Grilla.Cell(y1, 2).SingleValue;
                else
                    cantidad_porcentaje = TipoDouble(Grilla.Cell(y1, 2).Text) * Grilla.Cell(y1, 18).SingleValue;

                // The returned rows hold the ingredient code in column 1 and the needed amount in
                // column 2, already scaled for the converted quantity passed in.
                DataTable NecesidadInsumos = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(cantidad_porcentaje, Grilla.Cell(y1, 1).Text);

                // This counter is 1-based, so each row is read at index r - 1.
                for (int r = 1; r <= NecesidadInsumos.Rows.Count; r++)
                {
                    DataRow fila = materiales.NewRow();
                    fila["NRO_HABILITACION_CAJERO"] = int.Parse(NroHabilitacionCajero.Rows[0][0].ToString());
                    fila["FACTURA"] = NumerodeFactura;
                    fila["COD_PRODUCTO"] = Grilla.Cell(y1, 1).Text;
                    fila["COD_INSUMO"] = (NecesidadInsumos.Rows[r - 1][1].ToString());
                    fila["CANTIDAD"] = TipoDouble(NecesidadInsumos.Rows[r - 1][2].ToString());
                    // Every usage row generated by this sale is tagged with production type "F".
                    fila["COD_TIPO_PRODUCCION"] = "F";
                    materiales.Rows.Add(fila);
                }
            }

            DataTable resultado = null;
            // Both calls send the same data except the last argument: dtMesa when a table number
            // is set, null otherwise. EstadisticaPresas is evaluated inline in each call.
            if (nroMesa != 0)
                resultado = _FacturarControlador.InsertaFacturManual(encabezadoTable, detalleTable, NumerodeAutorizacion, _CodSuc,
                    TipoDouble(Total_Neto.Text), numero_1.Text, _Vale, NumerodeFactura, materiales, EstadisticaPresas(Grilla, NumerodeAutorizacion, NumerodeFactura), detalleTable_COMBO_ESP, detalleTable_PRESAS, dtMesa);
            else
                resultado = _FacturarControlador.InsertaFacturManual(encabezadoTable, detalleTable, NumerodeAutorizacion, _CodSuc,
                    TipoDouble(Total_Neto.Text), numero_1.Text, _Vale, NumerodeFactura, materiales, EstadisticaPresas(Grilla, NumerodeAutorizacion, NumerodeFactura), detalleTable_COMBO_ESP, detalleTable_PRESAS, null);

            // A row in the result means the insert succeeded. Column 2 becomes the invoice number
            // shown on screen and column 1 the order number.
            if (resultado.Rows.Count > 0)
            {
                // ModuloImpresion prints _FacturaPantalla as the invoice number, so it shows this
                // value once it is set here.
                _FacturaPantalla = int.Parse(resultado.Rows[0][2].ToString());
                NumComanda = int.Parse(resultado.Rows[0][1].ToString());

                DataTable TipoDocumentoFiscal = _FacturarControlador.ObtieneSucII(_CodSuc);
                DataTable Dosi = _FacturarControlador.ObtieneDosificacion(_CodSuc, codigodosificacion);
                DataTable Nombre = _FacturarControlador.ObtieneNombre(Principal.idUsuarioPrincipal);
                DataTable Detalle = CrearDetalle(Grilla, false);
                // The ticket date is the cashier's enablement date, not the server time stored in
                // the header.
                DateTime fechahabilitacion = _FacturarControlador.FechaHAbCaj(int.Parse(_NumHabilitacionCajero));
                string Titulo = Principal.WC_TITULO2;
                // The ticket is built with the flag true and an empty path, the same arguments
                // ModuloImpresion uses in its quick order mode.
                CommonClass.Funciones.CreaTicket RSE = new CommonClass.Funciones.CreaTicket(true, "");
                RSE.TextoCentro(Principal.nombreEmpresa);
                RSE.TextoCentro("RESTAURANTE: " + Titulo);
                RSE.TextoCentro("Facturacion Manual");
                RSE.TextoCentro("Numero de Autorizacion: " + NumerodeAutorizacion);
                RSE.TextoCentro("Numero de Factura: " + NumerodeFactura);
                RSE.LineasGuion();
                RSE.TextoIzquierda("Cajero: " + Nombre.Rows[0][0].ToString());
                RSE.TextoIzquierda("Fecha: " + fechahabilitacion.ToShortDateString());

                // Customer "0001" prints a receivables-customer block and always shows the
                // business name and NIT.
                if (Cod_Cliente == "0001")
                {
                    RSE.LineasGuion();
                    RSE.TextoIzquierda("CUENTAS POR COBRAR CLIENTE");
                    if (_VentascodigoBarra == true && Principal.codigoBarraSinMostrador)
                    {
                        RSE.TextoIzquierda("Nombre: " + CodCxC + "-" + FacturacionBarras.NombreClienteCxC);
                    }
                    else
                    {
                        RSE.TextoIzquierda("Nombre: " + CodCxC + "-" + Facturacion.NombreClienteCxC);
                    }
                    if (Principal.WN_COI == 107)
                        RSE.TextoIzquierda("Documento: " + Facturacion.DocumentoNombreClienteCxC);
                    RSE.TextoIzquierda("Razon Social: " + txtNombre.Text);
                    RSE.TextoIzquierda("NIT: " + numero_1.Text);
                }
                else if (Cod_Cliente == "0002")
                {
                    RSE.LineasGuion();
                    RSE.TextoIzquierda("CUENTAS POR COBRAR PERSONAL");
                    if (_VentascodigoBarra == true && Principal.codigoBarraSinMostrador)
                    {
                        RSE.TextoIzquierda("Nombre: " + CodCxC + "-" + FacturacionBarras.NombreClienteCxC);
                    }
                    else
                    {
                        RSE.TextoIzquierda("Nombre: " + CodCxC + "-" + Facturacion.NombreClienteCxC);
                    }
                    if (Principal.WN_COI == 107)
                        RSE.TextoIzquierda("Documento: " + Facturacion.DocumentoNombreClienteCxC);
                    Boolean ex = Principal.WL_FACTCXC;
                    if (ex == true)
                    {
                        if (Principal.WL_FACXCLI_CXC == true) ex = CuentasporCobrar.HabilitadoFacturacion;
                    }
                    if (ex == true)
                    {
                        RSE.TextoIzquierda("Razon Social: " + txtNombre.Text);
                        RSE.TextoIzquierda("NIT: " + numero_1.Text);
                    }
                }
                else
                {
                    // Any other customer prints the business name and NIT right away. Note that
                    // the ticket uses txtNombre, while the header NOMBRE was taken from
                    // txtRazonSocial.
                    RSE.TextoIzquierda("Razon Social: " + txtNombre.Text);
                    RSE.TextoIzquierda("NIT: " + numero_1.Text);
                }

                RSE.TextoCentro("-------PRODUCTOS-------");
                for (int y1 = 1; y1 <= Grilla.Rows - 1; y1++)
                {
                    // Each product line joins column 2 and column 10 of the grid row.
                    RSE.TextoIzquierda(Grilla.Cell(y1, 2).Text + " " + Grilla.Cell(y1, 10).Text);
                }

                // The amount printed is the net total, which equals the header COBRADO up to the
                // rounding of the discount.
                RSE.TextoExtremos("Monto:", "Bs. " + TipoDouble(Total_Neto.Text).ToString());

                // The ticket is printed and then cut, and only then is the sale marked as
                // concluded.
                RSE.ImprimirTodo();

                RSE.CortaTicket();
                VentaConcluida = true;
            }
            else
            {
                // A failed insert prints nothing and leaves VentaConcluida false so the sale can
                // be retried.
                MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                VentaConcluida = false;
            }
        }

        /// <summary>
        /// Splits one code string into the shared arrays. The first pass adds each digit to Numero
        /// at ContadorNumero, and each hyphen advances that counter. The second pass adds letters
        /// and spaces to Texto at ContadorTexto, and each hyphen advances that counter and skips
        /// the next character. For example, "2 POLLO-1 ARROZ" starting at slot 2 gives
        /// Numero[2]="2", Numero[3]="1", Texto[2]=" POLLO" and Texto[3]=" ARROZ", with both
        /// counters left at 3. Appending to a null slot starts a new string. An empty input returns
        /// false and changes nothing.
        /// </summary>
        private bool FuncionClave(string Cadena)
        {
            bool resp = true;
            if (Cadena != "")
            {
                for (int i = 0; i <= Cadena.Length - 1; i++)
                {
                    // Characters other than digits and hyphens, such as letters and spaces, are
                    // ignored in this pass.
                    char numero = Convert.ToChar(Cadena.Substring(i, 1));
                    if (Char.IsDigit(numero))
                    {
                        Numero[ContadorNumero] += numero;
                    }
                    else
                    {
                        if (Char.Equals(numero, '-'))
                        {
                            ContadorNumero++;
                        }
                    }
                }
                for (int i = 0; i <= Cadena.Length - 1; i++)
                {
                    char texto = Convert.ToChar(Cadena.Substring(i, 1));
                    if (Char.IsLetter(texto) || Char.Equals(texto, ' '))
                    {
                        Texto[ContadorTexto] += texto;
                    }
                    else
                    {
                        if (Char.Equals(texto, '-'))
                        {
                            // Skipping the character after a hyphen drops the quantity digit that
                            // follows it, so that digit never reaches Texto. Any letter in that
                            // position is dropped too.
                            i++;
                            ContadorTexto++;
                        }
                    }
                }
            }
            else
            {
                resp = false;
            }

            return resp;
        }

        /// <summary>
        /// Counts the non-null slots from index 1 to 99 and ignores index 0. The array must have at
        /// least 100 elements. The callers loop from 1 to this count, so they expect the filled
        /// slots to be contiguous from index 1.
        /// </summary>
        private int CuentaTextos(string[] cadena)
        {
            int resp = 0;
            for (int i = 1; i <= 99; i++)
            {
                if (cadena[i] != null)
                    resp++;
            }
            
            return resp;
        }

        /// <summary>
        /// Prints the order tickets only when WL_COMANDA is on. With WL_IMP_COMANDAP there is a
        /// single ticket listing the grid text as it is. Otherwise there is one ticket per printer
        /// of the point of sale, and each item is kept only if that printer accepts it. Rows marked
        /// "L" print under LOCAL and rows marked "P" under LLEVAR; rows with any other mark print
        /// in neither section.
        /// </summary>
        private void ModuloImpresion(Grid gridflex, string NoPedido, string Cajero, string PuntoVenta, bool EsVale, string NombreClienteVale, bool EsCxC, string NombreClienteCxC, bool EsDelivery, string NombreCliente)
        {
            if (Principal.WL_COMANDA)
            {
                string impresora, rutaimpresora, textoimpresion, referencia;
                int impresoras, auxcat;

                bool si_imprime = false;
                auxcat = 2;
                string auxt = "";
                // The user's point of sale selects the printers. Without a row, "01" is used.
                DataTable dt = _FacturarControlador.ObtieneCodPuntodeVenta(Principal.idUsuarioPrincipal);
                string codigopdv;
                if (dt.Rows.Count > 0)
                    codigopdv = dt.Rows[0][0].ToString();
                else
                {
                    codigopdv = "01";
                }

                bool a = true;
                bool b = true;
                DateTime fechaservidor = ConfigControlador.ObtieneFechaHoraServidor();

                DataTable TablaImpresoras = new DataTable();

                // Quick mode prints a single ticket without reading the printer table. Otherwise
                // each printer row yields a ticket: column 0 is its alias, column 1 its numeric id
                // and column 2 a reference line.
                if (Principal.WL_IMP_COMANDAP) impresoras = 1;
                else
                {
                    TablaImpresoras = _FacturarControlador.ObtieneImpresorasaUtilizar(codigopdv);
                    impresoras = TablaImpresoras.Rows.Count;
                }
                for (int y = 1; y <= impresoras; y++)
                {
                    // The group buffer, its category and the printed flag are reset for each
                    // printer, so nothing carries over between tickets.
                    auxcat = 2;
                    auxt = "";
                    si_imprime = false;
                    CommonClass.Funciones.CreaTicket RSE;
                    if (!Principal.WL_IMP_COMANDAP)
                    {
                        impresora = TablaImpresoras.Rows[y - 1][0].ToString();
                        referencia = TablaImpresoras.Rows[y - 1][2].ToString();
                        // The alias is turned into a printer path, and the ticket is built with
                        // the flag false to send it to that path.
                        rutaimpresora = CommonClass.Funciones.RutaImpresoraporAlias(impresora);
                        RSE = new CommonClass.Funciones.CreaTicket(false, rutaimpresora);
                    }
                    else
                    {
                        rutaimpresora = "";
                        referencia = "";
                        RSE = new CommonClass.Funciones.CreaTicket(true, rutaimpresora);
                    }
                    DateTime fechahabilitacion = _FacturarControlador.FechaHAbCaj(int.Parse(_NumHabilitacionCajero));

                    RSE.TextoCentro(Principal.nombreEmpresa);
                    RSE.TextoCentro("Nro. Factura: " + _FacturaPantalla);
                    RSE.TextoCentro("Nro. Pedido: " + NoPedido);

                    RSE.TextoIzquierda("Cajero: " + Cajero);
                    // The time is _HoraFactura, while the date comes from the cashier's enablement
                    // record.
                    RSE.TextoIzquierda("Fecha: " + fechahabilitacion.ToShortDateString()
                        + "  " + _HoraFactura.ToLongTimeString());
                    RSE.TextoIzquierda("Punto de Venta: " + PuntoVenta);
                    // datos cliente
                    RSE.LineasGuion();
                    RSE.TextoCentro("RAZON SOCIAL");
                    // The business name is read from the txtRazonSocial box of the frmFacturar
                    // form instance.
                    RSE.ImpresionInicio(frmFacturar.txtRazonSocial.Text.Trim());
                    RSE.LineasGuion();

                    RSE.TextoCentro(referencia);
                    if (EsVale)
                        RSE.TextoCentro("VALE");
                    if (EsCxC)
                        RSE.TextoCentro("CUENTAS POR COBRAR");

                    RSE.AgregaSaltoLinea();

                    // The flags a and b make each section header appear once per ticket, and only
                    // if that section has rows.
                    a = true;
                    b = true;
                    for (int y1 = 1; y1 <= gridflex.Rows - 1; y1++)
                    {
                        if (gridflex.Cell(y1, 11).Text.Trim() == "L")
                        {
                            if (a == true)
                            {
                                RSE.TextoCentro("-------LOCAL-------");
                                a = false;
                            }
                            if (Principal.WL_IMP_COMANDAP) //con pocket 5 el producto ya va limpio
                            {
                                //Comanda rápida
                                RSE.ImpresionInicio(gridflex.Cell(y1, 2).Text + " " + gridflex.Cell(y1, 3).Text);
                                si_imprime = true;
                            }
                            else
                            {
                                //con pocket siempre mandamos productos separados
                                Numero = new string[100];
                                Texto = new string[100];

                                ContadorNumero = 1;
                                ContadorTexto = 1;

                                Numero[ContadorNumero++] = gridflex.Cell(y1, 2).Text;
                                Texto[ContadorTexto++] = gridflex.Cell(y1, 1).Text;

                                if (gridflex.Cell(y1, 8).Text != "")
                                {
                                    string clave = gridflex.Cell(y1, 8).Text;
                                    if (clave != "")
                                        FuncionClave(gridflex.Cell(y1, 8).Text);
                                    // After the column 8 string, both counters move past its last
                                    // slot, so the column 9 fragments start in a new slot instead
                                    // of joining the last column 8 fragment.
                                    ContadorNumero++;
                                    ContadorTexto++;
                                }
                                if (gridflex.Cell(y1, 9).Text != "")
                                    FuncionClave(gridflex.Cell(y1, 9).Text);


                                //debido a que las presas tambien estan en el codigo de texto debemos reemplazarlo por su codigo interno en pocket
                                for (int y2 = 1; y2 <= CuentaTextos(Texto); y2++)
                                {
                                    // Trimming removes the spaces FuncionClave keeps in front of
                                    // names. A match in the pieces lookup replaces the name with
                                    // that code, and a flavors match, being checked second,
                                    // overrides it.
                                    Texto[y2] = Texto[y2].Trim();
                                    DataTable DataVal = _FacturarControlador.ObtieneCodigoPresas(Texto[y2]);
                                    DataTable DataVal2 = _FacturarControlador.ObtieneCodigoSabores(Texto[y2]);
                                    if (DataVal.Rows.Count > 0)
                                        Texto[y2] = DataVal.Rows[0][0].ToString();
                                    if (DataVal2.Rows.Count > 0)
                                        Texto[y2] = DataVal2.Rows[0][0].ToString();

                                }
                                for (int y2 = 1; y2 <= CuentaTextos(Texto); y2++)
                                {
                                    DataTable DataValido = new DataTable();
                                    // The printer's numeric id (0 in quick mode) limits the lookup
                                    // to items that printer handles. A result gives the print text
                                    // in column 0 and a category in column 3.
                                    if (Principal.WL_IMP_COMANDAP) DataValido = _FacturarControlador.ObtieneProductoValido(0, Texto[y2]);
                                    else DataValido = _FacturarControlador.ObtieneProductoValido(Int32.Parse(TablaImpresoras.Rows[y - 1][1].ToString()), Texto[y2]);
                                    if (DataValido.Rows.Count > 0)
                                    {
                                        si_imprime = true;
                                        textoimpresion = DataValido.Rows[0][0].ToString();
                                        // Category "1" items print on their own line with their
                                        // quantity.
                                        if (DataValido.Rows[0][3].ToString() == "1")
                                        {
                                            if (Numero[y2] == null) RSE.ImpresionInicio(textoimpresion);
                                            else RSE.ImpresionInicio(Numero[y2] + " " + textoimpresion);
                                        }
                                        else
                                        {
                                            // Other categories build one indented line. Items of
                                            // the same category join it, and a change of category
                                            // prints the pending line and starts a new one. Since
                                            // auxcat starts at 2, the first category-2 item starts
                                            // a line without printing an empty one. For categories
                                            // 2, 2, 3 this gives "  1 A  1 B  " and then "  1 C
                                            // ".
                                            if (auxcat == Int32.Parse(DataValido.Rows[0][3].ToString()))
                                            {
                                                if (Numero[y2] == null) auxt += textoimpresion + "  ";
                                                else auxt += Numero[y2] + " " + textoimpresion + "  ";
                                            }
                                            else
                                            {
                                                if (auxt != "")
                                                    RSE.ImpresionInicio("  " + auxt);
                                                auxt = "";
                                                if (Numero[y2] == null) auxt += textoimpresion + "  ";
                                                else auxt += Numero[y2] + " " + textoimpresion + "  ";
                                                auxcat = Int32.Parse(DataValido.Rows[0][3].ToString());
                                            }
                                            // The pending group is flushed here when the last name
                                            // is valid for this printer. Otherwise it is flushed
                                            // after the name loop.
                                            if (CuentaTextos(Texto) == y2)
                                            {
                                                if (auxt != "")
                                                    RSE.ImpresionInicio("  " + auxt);
                                                auxt = "";
                                                auxcat = 2;
                                            }
                                        }
                                    }
                                }
                                // Prints a group still pending when the last name was not valid
                                // for this printer, then resets the group for the next grid row.
                                if (auxt != "")
                                    RSE.ImpresionInicio("  " + auxt);
                                auxt = "";
                                auxcat = 2;
                                // Column 12, when filled, prints as an extra line under the row's
                                // items.
                                if (gridflex.Cell(y1, 12).Text != "")
                                    RSE.ImpresionInicio(gridflex.Cell(y1, 12).Text);
                            }
                        }
                    }

                    // The takeaway pass repeats the local logic for rows marked "P", under its own
                    // header.
                    for (int y1 = 1; y1 <= gridflex.Rows - 1; y1++)
                    {
                        if (gridflex.Cell(y1, 11).Text.Trim() == "P")
                        {
                            if (b == true)
                            {
                                RSE.TextoCentro("-------LLEVAR-------");
                                b = false;
                            }

                            if (Principal.WL_IMP_COMANDAP) //con pocket 5 el producto ya va limpio
                            {
                                //Comanda rápida
                                RSE.ImpresionInicio(gridflex.Cell(y1, 2).Text + " " + gridflex.Cell(y1, 3).Text);
                                si_imprime = true;
                            }
                            else
                            {
                                //con pocket siempre mandamos productos separados
                                Numero = new string[100];
                                Texto = new string[100];

                                ContadorNumero = 1;
                                ContadorTexto = 1;

                                Numero[ContadorNumero++] = gridflex.Cell(y1, 2).Text;
                                Texto[ContadorTexto++] = gridflex.Cell(y1, 1).Text;

                                // As in the local pass, the counters advance after column 8 so
                                // that column 9 fills new slots.
                                if (gridflex.Cell(y1, 8).Text != "")
                                {
                                    FuncionClave(gridflex.Cell(y1, 8).Text);
                                    ContadorNumero++;
                                    ContadorTexto++;
                                }
                                if (gridflex.Cell(y1, 9).Text != "")
                                    FuncionClave(gridflex.Cell(y1, 9).Text);


                                //debido a que las presas tambien estan en el codigo de texto debemos reemplazarlo por su codigo interno en pocket
                                for (int y2 = 1; y2 <= CuentaTextos(Texto); y2++)
                                {
                                    Texto[y2] = Texto[y2].Trim();
                                    DataTable DataVal = _FacturarControlador.ObtieneCodigoPresas(Texto[y2]);
                                    DataTable DataVal2 = _FacturarControlador.ObtieneCodigoSabores(Texto[y2]);
                                    if (DataVal.Rows.Count > 0)
                                        Texto[y2] = DataVal.Rows[0][0].ToString();
                                    if (DataVal2.Rows.Count > 0)
                                        Texto[y2] = DataVal2.Rows[0][0].ToString();

                                }
                                for (int y2 = 1; y2 <= CuentaTextos(Texto); y2++)
                                {
                                    DataTable DataValido = new DataTable();
                                    if (Principal.WL_IMP_COMANDAP) DataValido = _FacturarControlador.ObtieneProductoValido(0, Texto[y2]);
                                    else DataValido = _FacturarControlador.ObtieneProductoValido(Int32.Parse(TablaImpresoras.Rows[y - 1][1].ToString()), Texto[y2]);
                                    if (DataValido.Rows.Count > 0)
                                    {
                                        si_imprime = true;
                                        textoimpresion = DataValido.Rows[0][0].ToString();
                                        if (DataValido.Rows[0][3].ToString() == "1")
                                        {
                                            if (Numero[y2] == null) RSE.ImpresionInicio(textoimpresion);
                                            else RSE.ImpresionInicio(Numero[y2] + " " + textoimpresion);
                                        }
                                        else
                                        {
                                            if (auxcat == Int32.Parse(DataValido.Rows[0][3].ToString()))
                                            {
                                                if (Numero[y2] == null) auxt += textoimpresion + "  ";
                                                else auxt += Numero[y2] + " " + textoimpresion + "  ";
                                            }
                                            else
                                            {
                                                if (auxt != "")
                                                    RSE.ImpresionInicio("  " + auxt);
                                                auxt = "";
                                                if (Numero[y2] == null) auxt += textoimpresion + "  ";
                                                else auxt += Numero[y2] + " " + textoimpresion + "  ";
                                                auxcat = Int32.Parse(DataValido.Rows[0][3].ToString());
                                            }
                                            // The last valid name prints the pending group at
                                            // once, as in the local pass.
                                            if (CuentaTextos(Texto) == y2)
                                            {
                                                if (auxt != "")
                                                    RSE.ImpresionInicio("  " + auxt);
                                                auxt = "";
                                                auxcat = 2;
                                            }
                                        }
                                    }
                                }
                                if (auxt != "")
                                    RSE.ImpresionInicio("  " + auxt);
                                auxt = "";
                                auxcat = 2;
                                if (gridflex.Cell(y1, 12).Text != "")
                                    RSE.ImpresionInicio(gridflex.Cell(y1, 12).Text);
                            }
                        }
                    }

                    // A printer with no valid item for this order gets no print and no cut, so it
                    // produces no empty ticket.
                    if (si_imprime)
                    {
                        RSE.LineasGuion();

                        // Each of the voucher, receivables and delivery flags adds its own
                        // customer-name block, so more than one block can appear if more than one
                        // flag is set.
                        if (EsVale)
                        {
                            RSE.TextoCentro("DATOS CLIENTE");
                            RSE.TextoCentro("Nombre: " + NombreClienteVale);
                            RSE.LineasGuion();
                        }
                        if (EsCxC)
                        {
                            RSE.TextoCentro("DATOS CLIENTE");
                            RSE.TextoCentro("Nombre: " + NombreClienteCxC);
                            RSE.LineasGuion();
                        }
                        if (EsDelivery)
                        {
                            RSE.TextoCentro("DATOS CLIENTE");
                            RSE.TextoCentro("Nombre: " + NombreCliente);
                            RSE.LineasGuion();
                        }


                        RSE.ImprimirTodo();
                        RSE.CortaTicket();
                    }
                }
            }
        }







    }
}
