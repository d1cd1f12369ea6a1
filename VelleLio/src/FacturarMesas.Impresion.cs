/*
 * Records a manual invoice for a table or counter sale from the form's grids and text boxes,
 * prints its receipt, and prints per-printer order tickets. ImprimeFacturaManual builds a header
 * row, one detail row per Grilla line, ingredient-usage rows and the EstadisticaPresas table, then
 * hands them all to FacturarC.InsertaFacturManualMesas in one call. It prints the receipt only
 * when that call returns rows. EstadisticaPresas and ModuloImpresion share the form-level Numero
 * and Texto arrays and their counters with FuncionClave, so each of them resets that state before
 * parsing a grid line. Payment amounts and voucher data come from gridFactura, whose rows are
 * matched on the text in column 1.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CommonClass;
using BusinessLogic;
using FlexCell;

namespace VelleLio
{
    public partial class FacturarMesas : Form
    {
        /// <summary>
        /// Steps run in a fixed order: cashier and discount lookups, then datosVales (which sets
        /// COD_CLIENTE, VALE and the voucher codes), then the header, detail, usage and statistics
        /// tables, then the insert, and the receipt only after the insert returns rows.
        /// VentaConcluida records whether the receipt path was reached.
        /// </summary>
        private void ImprimeFacturaManual()
        {
           
            // The first row of the cashier data for the current user and branch gives the cash box
            // number from its third column; with no rows nroCaja stays empty.
            DataTable dt = FacturarC.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, CodSuc);
            string nroCaja = "";
            if (dt.Rows.Count > 0)
            {
                nroCaja = dt.Rows[0][2].ToString();
            }
            // DesRecargo is the gap between gross total and net to pay. For example, total 100 and
            // net 90 give 10, so COBRADO below becomes 100 - 10 = 90, the net.
            double DesRecargo = TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text);
            string CodDes = "";
            // A discount code is only looked up for a positive percentage, and the percentage is
            // truncated to an int for the lookup, so 12.5 searches for 12. With no matching row
            // CodDes stays empty.
            if (TipoDouble(txtPorcentaje.Text) > 0)
            {
                DataTable dtDes = FacturarC.ObtieneCodigoDescuento((int)TipoDouble(txtPorcentaje.Text));
                if (dtDes.Rows.Count > 0) CodDes = dtDes.Rows[0][0].ToString();
            }
            // datosVales must run before COD_CLIENTE is read on the next line and in the header
            // row, because it resets COD_CLIENTE to CodUsuarioEventual or replaces it with the
            // client of the first voucher payment row.
            datosVales(CodUsuarioEventual);
            CodCliente = COD_CLIENTE;
            string puntoVenta = "";
            // The default "0" keeps the int.Parse for NRO_HABILITACION_CAJERO parseable when the
            // cashier lookup returns no rows.
            string nroHabilitacion = "0";
            DataTable nro = FacturarC.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, CodSuc);
            if (nro.Rows.Count > 0)
            {
                puntoVenta = nro.Rows[0][0].ToString();
                nroHabilitacion = nro.Rows[0][1].ToString();
            }

            // These totals sum column 4 of gridFactura rows whose column 1 is exactly the payment
            // label.
            double montoTarjeta = sumaMontoTarjeta();
            double montoEfectivo = sumaMontoEfectivo();
            double montoCxC = sumaMontoCuentasxCobrar();

            // The header row stores the gross total in ANOTADO, the difference in DESCUENTO and
            // the net in COBRADO. That keeps ANOTADO - DESCUENTO = COBRADO on the row.
            DataTable dtfactur = tran.FACTURDataTable();
            DataRow rowfactur = dtfactur.NewRow();
            rowfactur["NUM_AUTORIZACION"] = NumerodeAutorizacion;
            rowfactur["FACTURA"] = NumerodeFactura;
            rowfactur["COMANDA"] = 0;
            rowfactur["FECHA"] = FechaHoraServidor;
            rowfactur["COD_SUCURSAL"] = CodSuc;
            rowfactur["COD_CLIENTE"] = COD_CLIENTE;
            rowfactur["COD_CONTROL"] = "";
            rowfactur["ANOTADO"] = (decimal)TipoDouble(txtTotal.Text);
            rowfactur["DESCUENTO"] = (decimal)DesRecargo;
            rowfactur["COBRADO"] = (decimal)TipoDouble(txtTotal.Text) - (decimal)DesRecargo;
            rowfactur["NOMBRE"] = txtRazonSocial.Text;
            // Facturacion.LocalLLevar selects "L" and otherwise "P". ModuloImpresion groups grid
            // lines by these same two letters in column 11.
            if (Facturacion.LocalLLevar)
                rowfactur["TIPO_CONSUMO"] = "L"; 
            else
                rowfactur["TIPO_CONSUMO"] = "P";
            rowfactur["VALE"] = VALE;
            rowfactur["NUM_CANJE"] = 0;
            rowfactur["COD_DESCUENTO"] = CodDes;
            rowfactur["COD_USUARIO"] = Principal.idUsuarioPrincipal;
            rowfactur["NIT"] = txtNit.Text;
            rowfactur["JORNALIZACION"] = 0;
            rowfactur["FECHA_HORA_JORNALIZACION"] = FechaHoraServidor;
            rowfactur["FECHA_HORA_REGISTRO"] = FechaHoraServidor;
            rowfactur["ESTADO"] = "";
            rowfactur["JORNALIZADO"] = false;
            rowfactur["COD_REFERENCIA"] = COD_REFERENCIA;
            rowfactur["COD_VALE"] = COD_VALE;
            rowfactur["COD_PUNTO_DE_VENTA"] = puntoVenta;
            rowfactur["NRO_HABILITACION_CAJERO"] = int.Parse(nroHabilitacion);
            rowfactur["MONEDA"] = Moneda;
            rowfactur["CUENTAS_X_COBRAR"] = (decimal)montoCxC;
            rowfactur["VALES"] = decimal.Zero;
            rowfactur["TARJETA"] = (decimal)montoTarjeta;
            // The dollar amount is the net divided by CotizacionDolar. For example, a net of 90 at
            // 6.96 gives about 12.93.
            rowfactur["COBRADO_USD"] = (decimal)((TipoDouble(txtTotal.Text) - DesRecargo) / CotizacionDolar);
            // The credit client code is stored only when some amount was paid as CUENTAS POR
            // COBRAR; otherwise the field is empty.
            if (montoCxC == 0.0)
                rowfactur["COD_USUARIO_VENTA"] = "";
            else
                rowfactur["COD_USUARIO_VENTA"] = CodCxC;
            rowfactur["CAMBIO"] = (decimal)TipoDouble(txtCambio.Text);
            rowfactur["EFECTIVO"] = (decimal)montoEfectivo;
            // Delivery data comes from the static Facturacion fields. Without delivery the code is
            // empty and the address number is 0.
            if (Facturacion.varDelivery)
            {
                rowfactur["COD_DELIVERY"] = Facturacion.varCodigo;
                rowfactur["N_DIRECCION"] = Facturacion.varNDireccion;
            }
            else
            {
                rowfactur["COD_DELIVERY"] = "";
                rowfactur["N_DIRECCION"] = 0;
            }
            rowfactur["ICE"] = 0;
            rowfactur["MESA"] = nroMesa;
            dtfactur.Rows.Add(rowfactur);

            DataTable dtfactur_detalle = tran.FACTUR_DETALLEDataTable();
            // One detail row per Grilla data row, from row 1 to Rows-1. Column 1 is the product
            // code, column 2 the quantity, column 4 the unit price and column 5 the line amount
            // the discount percentage is applied to.
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                int idreceta = MenuVentas.ObtieneIdReceta(Grilla.Cell(i, 1).Text);
                DataRow row = dtfactur_detalle.NewRow();
                row["ID_RECETA"] = idreceta;
                row["COD_PRODUCTO"] = Grilla.Cell(i, 1).Text;
                row["CANTIDAD"] = (decimal)Grilla.Cell(i, 2).SingleValue;
                row["ANOTADO"] = (decimal)Grilla.Cell(i, 2).SingleValue * (decimal)Grilla.Cell(i, 4).SingleValue;
                // The line discount is the percentage of column 5, the line amount that already
                // covers every unit. COBRADO is quantity times price less that discount. For
                // example, quantity 2, price 10, column 5 at 20 and 10% give COBRADO 18.
                row["DESCUENTO"] = (decimal)(Grilla.Cell(i, 5).SingleValue * TipoDouble(txtPorcentaje.Text) / 100);
                row["COBRADO"] = (decimal)Grilla.Cell(i, 2).SingleValue * (decimal)Grilla.Cell(i, 4).SingleValue - (decimal)(Grilla.Cell(i, 5).SingleValue * TipoDouble(txtPorcentaje.Text) / 100);
                row["NUM_AUTORIZACION"] = NumerodeAutorizacion;
                row["FACTURA"] = NumerodeFactura;
                row["COMANDA"] = 0;
                row["COD_SUCURSAL"] = CodSuc;
                row["ICE"] = 0;
                dtfactur_detalle.Rows.Add(row);
            }

            // Ingredient usage rows: for each grid line, the ingredients for its quantity and
            // product are fetched, and each returned row becomes one usage row tagged with
            // production type "F".
            DataTable dt_material_uso = tran.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
            DataTable cajero = MenuVentas.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal, CodSuc);
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                // The quantity is read here from the cell text through TipoDouble, not from
                // SingleValue as in the detail loop.
                DataTable insumos = MenuVentas.ObtieneInsumosNecesariosSinCondicion(TipoDouble(Grilla.Cell(i, 2).Text), Grilla.Cell(i, 1).Text);
                for (int z = 1; z <= insumos.Rows.Count; z++)
                {
                    DataRow row = dt_material_uso.NewRow();
                    // This uses the first row of the cashier lookup made above, so that lookup
                    // must return at least one row whenever some product has ingredients.
                    row["NRO_HABILITACION_CAJERO"] = int.Parse(cajero.Rows[0][0].ToString());
                    row["FACTURA"] = NumerodeFactura;
                    row["COD_PRODUCTO"] = Grilla.Cell(i, 1).Text;
                    row["COD_INSUMO"] = insumos.Rows[z - 1][1].ToString();
                    row["CANTIDAD"] = (decimal)TipoDouble(insumos.Rows[z - 1][2].ToString());
                    row["COD_TIPO_PRODUCCION"] = "F";
                    dt_material_uso.Rows.Add(row);
                }
            }
            DataTable dtdatosfact = null;
            int tipoFactura = 0;
            // The invoice type is taken from column 17 of the first grid row only. An empty cell
            // leaves 0, and Convert.ToInt32 throws on non-numeric text.
            if (Grilla.Cell(1, 17).Text != "")
            {
                tipoFactura = Convert.ToInt32(Grilla.Cell(1, 17).Text);
            }
            // A nonzero nroMesa passes dtMesa to the insert, and a zero table passes null.
            // EstadisticaPresas is evaluated as an argument, so the statistics rows are built just
            // before the call.
            if (nroMesa != 0)
                dtdatosfact = FacturarC.InsertaFacturManualMesas(tipoFactura, dtfactur, dtfactur_detalle, NumerodeAutorizacion, CodSuc, TipoDouble(txtNetoPagar.Text), txtNit.Text, VALE, NumerodeFactura, dt_material_uso, EstadisticaPresas(Grilla, NumerodeAutorizacion, NumerodeFactura), dtMesa);
            else
                dtdatosfact = FacturarC.InsertaFacturManualMesas(tipoFactura, dtfactur, dtfactur_detalle, NumerodeAutorizacion, CodSuc, TipoDouble(txtNetoPagar.Text), txtNit.Text, VALE, NumerodeFactura, dt_material_uso, EstadisticaPresas(Grilla, NumerodeAutorizacion, NumerodeFactura), null);

            // Success is judged only by the insert returning rows. Column 1 of the first returned
            // row becomes NumComanda.
            if (dtdatosfact.Rows.Count > 0)
            {
                NumComanda = Int32.Parse(dtdatosfact.Rows[0][1].ToString());
                DataTable dtSucursal = FacturarC.ObtieneSucII(CodSuc);
                DataTable dtNombre = FacturarC.ObtieneNombre(Principal.idUsuarioPrincipal);
                DataTable dtdetalle = CrearDetalle(Grilla, false);
                // The printed date comes from the cashier's enablement record, looked up by
                // parsing numHabilitacionCajero, not from the server time stored on the invoice.
                DateTime fechaLocal = FacControlador.FechaHAbCaj(int.Parse(numHabilitacionCajero));
                
                string textoSegundaLinea = Convert.ToString(Funciones.ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig));
                CommonClass.Funciones.CreaTicket ticket = new Funciones.CreaTicket(true, "");

                ticket.TextoCentro(Principal.nombreEmpresa);
                ticket.TextoCentro("RESTAURANTE: " + textoSegundaLinea);
                ticket.TextoCentro("Facturacion Manual");
                ticket.TextoCentro("Numero de Autorizacion: " + NumerodeAutorizacion);
                ticket.TextoCentro("Numero de Factura: " + NumerodeFactura);
                ticket.LineasGuion();
                ticket.TextoIzquierda("Cajero: " + dtNombre.Rows[0][0].ToString());
                ticket.TextoIzquierda("Fecha: " + fechaLocal.ToShortDateString());
                // Client code "0001" prints a client credit block and "0002" a staff credit block.
                // Any other code prints only the business name and NIT.
                if (COD_CLIENTE == "0001")
                {
                    ticket.LineasGuion();
                    ticket.TextoIzquierda("CUENTAS POR COBRAR CLIENTE");
                    ticket.TextoIzquierda("Nombre: " + CodCxC + "-" + Facturacion.NombreClienteCxC);
                    // The identity document line is printed only when config WN_COI, trimmed,
                    // equals "107".
                    string vPVarDocumentoIdent = Convert.ToString(Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig)).Trim();
                    if (vPVarDocumentoIdent == "107") ticket.TextoIzquierda("Documento: " + Facturacion.DocumentoNombreClienteCxC);
                    ticket.TextoIzquierda("Razon Social: " + txtRazonSocial.Text);
                    ticket.TextoIzquierda("NIT: " + txtNit.Text);
                }
                else if (COD_CLIENTE == "0002")
                {
                    ticket.LineasGuion();
                    ticket.TextoIzquierda("CUENTAS POR COBRAR PERSONAL");
                    ticket.TextoIzquierda("Nombre: " + CodCxC + "-" + Facturacion.NombreClienteCxC);
                    string vPVarDocumentoIdent = Convert.ToString(Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig)).Trim();
                    if (vPVarDocumentoIdent == "107") ticket.TextoIzquierda("Documento: " + Facturacion.DocumentoNombreClienteCxC);
                    // For staff credit, the business name and NIT appear only when config
                    // WL_FACTCXC converts to true.
                    Boolean vPVarFacturarPersonal = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FACTCXC", Principal.ListaConfig));
                    if (vPVarFacturarPersonal)
                    {
                        ticket.TextoIzquierda("Razon Social: " + txtRazonSocial.Text);
                        ticket.TextoIzquierda("NIT: " + txtNit.Text);
                    }
                }
                else
                {
                    ticket.TextoIzquierda("Razon Social: " + txtRazonSocial.Text);
                    ticket.TextoIzquierda("NIT: " + txtNit.Text);
                }
                ticket.TextoCentro("-------PRODUCTOS-------");
                // Each product line prints the quantity from column 2 followed by the text of
                // column 10.
                for (int i = 1; i <= Grilla.Rows - 1; i++)
                {
                    ticket.TextoIzquierda(Grilla.Cell(i, 2).Text + " " + Grilla.Cell(i, 10).Text);
                }

                ticket.TextoExtremos("Monto:", "Bs. " + txtNetoPagar.Text);
                // The buffered ticket is printed first and cut afterwards; VentaConcluida is set
                // only after both.
                ticket.ImprimirTodo();
                ticket.CortaTicket();
                VentaConcluida = true;
            }
            else
            {
                MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                VentaConcluida = false;
            }
        }

        /// <summary>
        /// Fills the shared Numero and Texto slots from a string in two passes, starting at the
        /// current ContadorNumero and ContadorTexto. Digits go to Numero and letters or spaces go
        /// to Texto, and each '-' moves to the next slot. Other characters are dropped. In the text
        /// pass the character right after each '-' is skipped. For example, "2 ALA-3 PIERNA" from
        /// slot 2 gives Numero[2]="2", Numero[3]="3", Texto[2]=" ALA" and Texto[3]=" PIERNA".
        /// Returns false only for an empty string. The counters stay on the last slot written.
        /// </summary>
        private bool FuncionClave(string Cadena)
        {
            Boolean existe = true;
            if (Cadena != "")
            {
                for (int i = 0; i <= Cadena.Length - 1; i++)
                {
                    Char d = Convert.ToChar(Cadena.Substring(i, 1));
                    if (Char.IsDigit(d))
                    {
                        // Concatenating onto a null slot yields just the digit, so each slot
                        // starts cleanly from null.
                        Numero[ContadorNumero] = Numero[ContadorNumero] + d.ToString();
                    }
                    else
                    {
                        if (Object.Equals(d, '-'))
                        {
                            ContadorNumero++;
                        }
                    }
                }

                for (int i = 0; i <= Cadena.Length - 1; i++)
                {
                    Char d = Convert.ToChar(Cadena.Substring(i, 1));
                    if (Char.IsLetter(d) || Object.Equals(d, ' '))
                    {
                        Texto[ContadorTexto] = Texto[ContadorTexto] + d.ToString();
                    }
                    else
                    {
                        if (Object.Equals(d, '-'))
                        {
                            i++;
                            ContadorTexto++;
                        }
                    }
                }
            }
            else
                existe = false;
            return existe;
        }

        /// <summary>
        /// Counts non-null entries in indexes 1 to 99, ignoring index 0. It therefore needs an
        /// array of at least 100 elements, which is the size callers allocate. Callers loop slots 1
        /// to this count, relying on the filled slots being contiguous from 1.
        /// </summary>
        private int CuentaTextos(String[] cadena)
        {
            int contador = 0;
            for (int i = 1; i <= 99; i++)
            {
                if (cadena[i] != null)
                    contador++;
            }
            return contador;
        }       

        /// <summary>
        /// Builds one statistics row per parsed slot from 2 upward for every grid line. Slot 1
        /// holds the line quantity (column 2) and the product code (column 1); columns 8 and 9
        /// supply further counts and names through FuncionClave. For example, quantity "2", product
        /// P01 and column 8 "2 ALA-3 PIERNA" give two rows: (2, P01, 2, code for ALA) and (2, P01,
        /// 3, code for PIERNA).
        /// </summary>
        private DataTable EstadisticaPresas(FlexCell.Grid gridflex, string NumAutorizacion, int Factura)
        {
            DataTable dt = tran.ESTADISTICA_PRESAS_SABORESDataTable();
            for (int i = 1; i <= gridflex.Rows - 1; i++)
            {
                // The shared arrays and counters are recreated for every line so that slots from
                // the previous line cannot leak into this one.
                Numero = new string[100];
                Texto = new string[100];

                ContadorNumero = 1;
                ContadorTexto = 1;
                Numero[ContadorNumero++] = gridflex.Cell(i, 2).Text;//++// se suma 1 para que el ingreso de presas y sabores sea desde 2 y la cantidad de productos el 1
                Texto[ContadorTexto++] = gridflex.Cell(i, 1).Text;//++// se suma 1 para que el ingreso de presas y sabores sea desde 2 y el producto el 1
               
                if (gridflex.Cell(i, 8).Text != "")
                {
                    FuncionClave(gridflex.Cell(i, 8).Text);
                    // FuncionClave leaves the counters on its last slot, so this step moves column
                    // 9's data to fresh slots instead of appending to column 8's last entry.
                    ContadorNumero++;// se suma 1 para que el ingreso de presas y sabores sea desde 2 y la cantidad de productos el 1
                    ContadorTexto++;// se suma 1 para que el ingreso de presas y sabores sea desde 2 y el producto el 1
                }
                if (gridflex.Cell(i, 9).Text != "")
                    FuncionClave(gridflex.Cell(i, 9).Text);

                // Every slot, including slot 1's product code, is trimmed and replaced by a
                // matching code. When both lookups match, the code from the second lookup wins.
                for (int z = 1; z <= CuentaTextos(Texto); z++)
                {
                    Texto[z] = Texto[z].Trim();
                    DataTable presa = FacControlador.ObtieneCodigoPresas(Texto[z]);
                    DataTable sabores = FacControlador.ObtieneCodigoSabores(Texto[z]);
                    if (presa.Rows.Count > 0) Texto[z] = presa.Rows[0][0].ToString();
                    if (sabores.Rows.Count > 0) Texto[z] = sabores.Rows[0][0].ToString();
                }

                int r = 2;//++//cant productos(1),cod_producto(1),cant presas(2)...
                while (Texto[r] != null)
                {
                    DataRow row = dt.NewRow();
                    row["NUM_AUTORIZACION"] = NumAutorizacion;
                    row["FACTURA"] = Factura;
                    row["COD_SUCURSAL"] = CodSuc;
                    // Numero[1] is the grid quantity text, so it must be integer text: "2" works
                    // and "2.5" makes int.Parse throw.
                    row["CANTIDAD"] = int.Parse(Numero[1]);
                    row["COD_PRODUCTO"] = Texto[1];
                    // A slot whose segment had no digits keeps a null Numero and counts as 1.
                    if (Numero[r] != null)
                        row["CANTIDAD_PRESAS"] = int.Parse(Numero[r]);
                    else
                        row["CANTIDAD_PRESAS"] = 1;
                    row["COD_PRESA_SABOR"] = Texto[r];
                    dt.Rows.Add(row);
                    r++;
                }
            }

            return dt;
        }

        /// <summary>
        /// Copies grid columns 3, 2, 4 and 5 as description, quantity, unit and amount into untyped
        /// (string) columns using the cell text. When nuevoSistemaFacturacion is true, it also adds
        /// column 1 as CODIGO.
        /// </summary>
        private DataTable CrearDetalle(FlexCell.Grid flex, bool nuevoSistemaFacturacion)
        {
            DataTable tabla = new DataTable();
            if (nuevoSistemaFacturacion)
            {
                tabla.Columns.Add("DESCRIPCION");
                tabla.Columns.Add("CANTIDAD");
                tabla.Columns.Add("UNIT");
                tabla.Columns.Add("IMPORTE");
                tabla.Columns.Add("CODIGO");

                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    DataRow rowth = tabla.NewRow();
                    rowth["DESCRIPCION"] = flex.Cell(i, 3).Text;
                    rowth["CANTIDAD"] = flex.Cell(i, 2).Text;
                    rowth["UNIT"] = flex.Cell(i, 4).Text;
                    rowth["IMPORTE"] = flex.Cell(i, 5).Text;
                    rowth["CODIGO"] = flex.Cell(i, 1).Text;
                    tabla.Rows.Add(rowth);
                }
            }
            else
            {
                tabla.Columns.Add("DESCRIPCION");
                tabla.Columns.Add("CANTIDAD");
                tabla.Columns.Add("UNIT");
                tabla.Columns.Add("IMPORTE");

                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    DataRow rowth = tabla.NewRow();
                    rowth["DESCRIPCION"] = flex.Cell(i, 3).Text;
                    rowth["CANTIDAD"] = flex.Cell(i, 2).Text;
                    rowth["UNIT"] = flex.Cell(i, 4).Text;
                    rowth["IMPORTE"] = flex.Cell(i, 5).Text;
                    tabla.Rows.Add(rowth);
                }
            }
            return tabla;
        }

        /// <summary>
        /// Prints one order ticket per printer configured for the user's point-of-sale code. For
        /// each printer it lists the grid lines marked "L" under LOCAL and then those marked "P"
        /// under LLEVAR. It keeps only the slots that ObtieneProductoValido accepts for that
        /// printer. A ticket is printed and cut only when at least one slot was valid for it.
        /// </summary>
        private void ModuloImpresion(FlexCell.Grid gridflex, string NoPedido, string Cajero, string PuntoVenta, Boolean EsVale, string NombreClienteVale, Boolean EsCxC, string NombreClienteCxC, Boolean EsDelivery, string NombreCliente)
        {
            string impresora, RutaImpresora; string Titulo; int CantidadImpresoras; string Producto; int band = 2; string cadena = ""; Boolean EstaEnLocal;
            string puntoventacod;
            // With no point-of-sale row for the user, the fixed code "02" chooses the printers.
            DataTable dt = FacControlador.ObtieneCodPuntodeVenta(Principal.idUsuarioPrincipal);
            if (dt.Rows.Count > 0)
                puntoventacod = dt.Rows[0][0].ToString();
            else
                puntoventacod = "02";
            Boolean llevarLocal = true;
            Boolean lleva = true;
            // This local FechaHoraServidor is fetched once per call and is the time shown on every
            // printer's ticket.
            DateTime FechaHoraServidor = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();
            DataTable dt2 = FacControlador.ObtieneImpresorasaUtilizar(puntoventacod);
            CantidadImpresoras = dt2.Rows.Count;
            // Each printer row gives the alias in column 0, the id passed to ObtieneProductoValido
            // in column 1 and the ticket title in column 2. A new ticket is built for each
            // printer's resolved path.
            for (int i = 1; i <= CantidadImpresoras; i++)
            {
                band = 2;
                EstaEnLocal = false;
                impresora = dt2.Rows[i - 1][0].ToString();
                Titulo = dt2.Rows[i - 1][2].ToString();
                RutaImpresora = CommonClass.Funciones.RutaImpresoraporAlias(impresora);
                CommonClass.Funciones.CreaTicket ticket = new CommonClass.Funciones.CreaTicket(false, RutaImpresora);
                ticket.TextoCentro(Principal.nombreEmpresa);
                ticket.TextoCentro("Nro. Pedido: " + NoPedido);
                ticket.TextoIzquierda("Cajero: " + Cajero);
                ticket.TextoIzquierda("Fecha: " + FechaHoraServidor.ToString());
                ticket.TextoIzquierda("Punto de Venta: " + PuntoVenta);
                ticket.LineasGuion();
                ticket.TextoCentro("RAZON SOCIAL");
                // The business name is read through frmFacturarMesas rather than through this
                // instance's own text box.
                ticket.ImpresionInicio(frmFacturarMesas.txtRazonSocial.Text.Trim());
                ticket.LineasGuion();
                ticket.TextoCentro(Titulo);
                if (EsVale)
                    ticket.TextoCentro("VALE");
                if (EsCxC)
                    ticket.TextoCentro("CUENTAS POR COBRAR");
                ticket.AgregaSaltoLinea();
                llevarLocal = true;
                lleva = true;
                // The section header is printed once, on the first "L" line, even if none of that
                // line's slots turn out valid for this printer.
                for (int r = 1; r <= gridflex.Rows - 1; r++)
                {
                    if (gridflex.Cell(r, 11).Text.Trim() == "L")
                    {
                        if (llevarLocal)
                        {
                            ticket.TextoCentro("-------LOCAL-------");
                            llevarLocal = false;
                        }
                        Numero = new string[100];
                        Texto = new string[100];

                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(r, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(r, 1).Text;
                        if (gridflex.Cell(r, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(r, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(r, 9).Text != "")
                            FuncionClave(gridflex.Cell(r, 9).Text);

                        for (int z = 1; z <= CuentaTextos(Texto); z++)
                        {
                            Texto[z] = Texto[z].Trim();
                            DataTable presa = FacControlador.ObtieneCodigoPresas(Texto[z]);
                            DataTable sabores = FacControlador.ObtieneCodigoSabores(Texto[z]);
                            if (presa.Rows.Count > 0) Texto[z] = presa.Rows[0][0].ToString();
                            if (sabores.Rows.Count > 0) Texto[z] = sabores.Rows[0][0].ToString();
                        }

                        // A valid slot's result gives the printed name in column 0 and a group
                        // value in column 3. Value "1" prints the slot on its own line. Other
                        // values build up in cadena while consecutive valid slots share the same
                        // value, and a change of value prints the pending group. For example,
                        // slots A, B and C with values 2, 2 and 3 print "  A  B  " and then "  C
                        // ".
                        for (int z = 1; z <= CuentaTextos(Texto); z++)
                        {
                            DataTable dt3 = FacControlador.ObtieneProductoValido(int.Parse(dt2.Rows[i - 1][1].ToString()), Texto[z]);
                            if (dt3.Rows.Count > 0)
                            {
                                EstaEnLocal = true;
                                Producto = dt3.Rows[0][0].ToString();
                                if (dt3.Rows[0][3].ToString() == "1")
                                {
                                    // A slot without digits prints only the name. Slot 1 carries
                                    // the line quantity, so the product itself prints with its
                                    // count.
                                    if (Numero[z] == null)
                                        ticket.ImpresionInicio(Producto);
                                    else
                                        ticket.ImpresionInicio(Numero[z] + " " + Producto);
                                }
                                else
                                {
                                    if (band == int.Parse(dt3.Rows[0][3].ToString()))
                                    {
                                        if (Numero[z] == null)
                                            cadena = cadena + Producto + "  ";
                                        else
                                            cadena = cadena + Numero[z] + " " + Producto + "  ";
                                    }
                                    else
                                    {
                                        if (cadena != "")
                                            ticket.ImpresionInicio("  " + cadena);
                                        cadena = "";
                                        if (Numero[z] == null)
                                            cadena = cadena + Producto + "  ";
                                        else
                                            cadena = cadena + Numero[z] + " " + Producto + "  ";
                                        band = int.Parse(dt3.Rows[0][3].ToString());
                                    }
                                    // After the last slot of the grid line, the pending group is
                                    // printed and band goes back to 2. This keeps groups from
                                    // joining across grid lines. When the last slot is not valid
                                    // for this printer, the same is done after the slot loop.
                                    if (CuentaTextos(Texto) == z)
                                    {
                                        if (cadena != "")
                                            ticket.ImpresionInicio("  " + cadena);
                                        cadena = "";
                                        band = 2;
                                    }
                                }
                            }
                        }
                        // Any group still pending after the slots is printed, and band returns to
                        // 2. The same per-line flush applies in both passes.
                        if (cadena != "")
                            ticket.ImpresionInicio("  " + cadena);
                        cadena = "";
                        band = 2;
                    }
                }
                // Second pass over the same grid for "P" lines under LLEVAR. It uses the same slot
                // parsing, code lookup and grouping as the first pass, and band and cadena are
                // reset after each line.
                for (int r = 1; r <= gridflex.Rows - 1; r++)
                {
                    if (gridflex.Cell(r, 11).Text.Trim() == "P")
                    {
                        if (lleva)
                        {
                            ticket.TextoCentro("-------LLEVAR-------");
                            lleva = false;
                        }
                        Numero = new string[100];
                        Texto = new string[100];

                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(r, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(r, 1).Text;
                        if (gridflex.Cell(r, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(r, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(r, 9).Text != "")
                            FuncionClave(gridflex.Cell(r, 9).Text);

                        for (int z = 1; z <= CuentaTextos(Texto); z++)
                        {
                            Texto[z] = Texto[z].Trim();
                            DataTable presa = FacControlador.ObtieneCodigoPresas(Texto[z]);
                            DataTable sabores = FacControlador.ObtieneCodigoSabores(Texto[z]);
                            if (presa.Rows.Count > 0) Texto[z] = presa.Rows[0][0].ToString();
                            if (sabores.Rows.Count > 0) Texto[z] = sabores.Rows[0][0].ToString();
                        }

                        for (int z = 1; z <= CuentaTextos(Texto); z++)
                        {
                            DataTable dt3 = FacControlador.ObtieneProductoValido(int.Parse(dt2.Rows[i - 1][1].ToString()), Texto[z]);
                            if (dt3.Rows.Count > 0)
                            {
                                EstaEnLocal = true;
                                Producto = dt3.Rows[0][0].ToString();
                                if (dt3.Rows[0][3].ToString() == "1")
                                {
                                    if (Numero[z] == null)
                                        ticket.ImpresionInicio(Producto);
                                    else
                                        ticket.ImpresionInicio(Numero[z] + " " + Producto);
                                }
                                else
                                {
                                    if (band == int.Parse(dt3.Rows[0][3].ToString()))
                                    {
                                        if (Numero[z] == null)
                                            cadena = cadena + Producto + "  ";
                                        else
                                            cadena = cadena + Numero[z] + " " + Producto + "  ";
                                    }
                                    else
                                    {
                                        if (cadena != "")
                                            ticket.ImpresionInicio("  " + cadena);
                                        cadena = "";
                                        if (Numero[z] == null)
                                            cadena = cadena + Producto + "  ";
                                        else
                                            cadena = cadena + Numero[z] + " " + Producto + "  ";
                                        band = int.Parse(dt3.Rows[0][3].ToString());
                                    }
                                    if (CuentaTextos(Texto) == z)
                                    {
                                        if (cadena != "")
                                            ticket.ImpresionInicio("  " + cadena);
                                        cadena = "";
                                        band = 2;
                                    }
                                }
                            }
                        }
                        if (cadena != "")
                            ticket.ImpresionInicio("  " + cadena);
                        cadena = "";
                        band = 2;
                    }
                }
                // EstaEnLocal is set by a valid slot in either pass, so a printer with nothing to
                // make gets no ticket.
                if (EstaEnLocal)
                {
                    // Column 12 notes of every grid line are added unless the printer's title is
                    // exactly "REFRESCOS".
                    if (Titulo != "REFRESCOS")
                    {
                        for (int r = 1; r <= gridflex.Rows - 1; r++)
                        {
                            if (gridflex.Cell(r, 12).Text != "")
                                ticket.ImpresionInicio(gridflex.Cell(r, 12).Text);
                        }
                    }
                    ticket.LineasGuion();
                    if (EsVale)
                    {
                        ticket.TextoCentro("DATOS CLIENTE");
                        ticket.TextoCentro("Nombre: " + NombreClienteVale);
                        ticket.LineasGuion();
                    }
                    if (EsCxC)
                    {
                        ticket.TextoCentro("DATOS CLIENTE");
                        ticket.TextoCentro("Nombre: " + NombreClienteCxC);
                        ticket.LineasGuion();
                    }
                    if (EsDelivery)
                    {
                        ticket.TextoCentro("DATOS CLIENTE");
                        ticket.TextoCentro("Nombre: " + NombreCliente);
                        ticket.LineasGuion();
                    }
                    ticket.ImprimirTodo();
                    ticket.CortaTicket();
                }
            }
        }

        /// <summary>
        /// Resets the voucher fields and sets COD_CLIENTE to the given code. The first gridFactura
        /// row whose column 1 starts with "VALE" then supplies the reference (column 5), the
        /// voucher code (column 6) and the client (column 7). Later voucher rows are ignored
        /// because of the early return.
        /// </summary>
        private void datosVales(string COD_CLI)
        {
            COD_REFERENCIA = "";
            COD_VALE = "";
            COD_CLIENTE = COD_CLI;
            VALE = false;
            string cod = "";
            for (int i = 1; i <= gridFactura.Rows - 1; i++)
            {
                cod = gridFactura.Cell(i, 1).Text;
                if (cod.Substring(0, 4) == "VALE")
                {
                    COD_REFERENCIA = gridFactura.Cell(i, 5).Text;
                    COD_VALE = gridFactura.Cell(i, 6).Text;
                    VALE = true;
                    COD_CLIENTE = gridFactura.Cell(i, 7).Text;
                    return;
                }
            }
        }

        /// <summary>
        /// Reads the branch database name from column 3 of the first branch row and runs one
        /// package only when config WL_PAQUETE, trimmed, is the text "True". WL_FTP picks the FTP
        /// or non-FTP variant, and tareaVales picks the voucher package over the account package.
        /// </summary>
        private void cuentasxCobrarSSIS()
        {
            DataTable sucursal = null;
            string sucursalDB;
            succontrol = new SucursalesControlador();
            object valor = null;
            sucursal = succontrol.FiltrardatosSucursales(CodSuc, true);
            sucursalDB = sucursal.Rows[0][3].ToString();
            string paquete = Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim();
            if (paquete == "True")
            {
                string FTP = Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim();
                if (FTP == "True")
                {
                    if (tareaVales)
                        valor = FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", sucursalDB);
                    else
                        valor = FacControlador.ejecutaSSISValesCanjeados("ActCuentaSSISFTP", sucursalDB);
                }
                else
                {
                    if (tareaVales)
                        valor = FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", sucursalDB);
                    else
                        valor = FacControlador.ejecutaSSISValesCanjeados("ActCuentaSSIS", sucursalDB);
                }
            }  
            // tareaVales is cleared on every call, including when no package ran, so the next call
            // defaults to the account package unless it is set again.
            tareaVales = false;
        }

        /// <summary>
        /// Makes the same four-way package choice as cuentasxCobrarSSIS. Without braces, the else
        /// branch still nests the tareaVales test inside the non-FTP case.
        /// </summary>
        private void cuentasxCobrarSSISFTP()
        {
            DataTable sucursal = null;
            string sucursalDB;
            succontrol = new SucursalesControlador();
            object valor = null;
            sucursal = succontrol.FiltrardatosSucursales(CodSuc, true);
            sucursalDB = sucursal.Rows[0][3].ToString();
            string paquete = Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim();
            if (paquete == "True")
            {
                string FTP = Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim();
                if (FTP == "True")
                {
                    if (tareaVales)
                        valor = FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", sucursalDB);
                    else
                        valor = FacControlador.ejecutaSSISValesCanjeados("ActCuentaSSISFTP", sucursalDB);
                }
                else
                    if (tareaVales)
                    valor = FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", sucursalDB);
                else
                    valor = FacControlador.ejecutaSSISValesCanjeados("ActCuentaSSIS", sucursalDB);
            }
            tareaVales = false;
        }

        /// <summary>
        /// Sums column 4 of gridFactura rows whose column 1 is exactly "EFECTIVO". The comparison
        /// is case-sensitive, and the float cell values are accumulated as double. The sums below
        /// follow the same pattern with their own labels.
        /// </summary>
        private double sumaMontoEfectivo()
        {
            double monto = 0;
            for (int i = 1; i <= gridFactura.Rows - 1; i++)
            {
                if (gridFactura.Cell(i, 1).Text == "EFECTIVO")
                {
                    monto = monto + gridFactura.Cell(i, 4).SingleValue;
                }
            }
            return monto;
        }
        private double sumaMontoTarjeta()
        {
            double monto = 0;
            for (int i = 1; i <= gridFactura.Rows - 1; i++)
            {
                if (gridFactura.Cell(i, 1).Text == "TARJETA")
                {
                    monto = monto + gridFactura.Cell(i, 4).SingleValue;
                }
            }
            return monto;
        }
        private double sumaMontoCortesia()
        {
            double monto = 0;
            for (int i = 1; i <= gridFactura.Rows - 1; i++)
            {
                if (gridFactura.Cell(i, 1).Text == "CORTESIA")
                {
                    monto = monto + gridFactura.Cell(i, 4).SingleValue;
                }
            }
            return monto;
        }
        /// <summary>
        /// Voucher rows are matched by the "VALE" prefix rather than exact text, so every voucher
        /// row is summed, unlike datosVales, which stops at the first.
        /// </summary>
        private double sumaMontoVales()
        {
            double monto = 0;
            string cod = "";
            for (int i = 1; i <= gridFactura.Rows - 1; i++)
            {
                cod = gridFactura.Cell(i, 1).Text;
                if (cod.Substring(0, 4) == "VALE")
                {
                    monto = monto + gridFactura.Cell(i, 4).SingleValue;
                }
            }
            return monto;
        }
        private double sumaMontoCuentasxCobrar()
        {
            double monto = 0;
            for (int i = 1; i <= gridFactura.Rows - 1; i++)
            {
                if (gridFactura.Cell(i, 1).Text == "CUENTAS POR COBRAR")
                {
                    monto = monto + gridFactura.Cell(i, 4).SingleValue;
                }
            }
            return monto;
        }
        private double SumaMontoRefrigerio()
        {
            double monto = 0;
            for (int i = 1; i <= gridFactura.Rows - 1; i++)
            {
                if (gridFactura.Cell(i, 1).Text == "REFRIGERIO")
                {
                    monto = monto + gridFactura.Cell(i, 4).SingleValue;
                }
            }
            return monto;
        }
        /// <summary>
        /// Clears the NIT and business name boxes.
        /// </summary>
        public void AsignarNombrePersonal()
        {
            txtNit.Text = "";
            txtRazonSocial.Text = "";
        }

        /// <summary>
        /// Adding a payment entry is handled entirely by AgregarCobrado.
        /// </summary>
        private void btnAgregar_Click(object sender, EventArgs e)
        {
            AgregarCobrado();
        }   
    }
}
