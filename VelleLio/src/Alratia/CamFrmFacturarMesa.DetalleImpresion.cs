/*
 * Builds the detail data for a table's bill from the order grid, and prints the order tickets for
 * each configured printer. llenaFacturDetalleCxC prorates each grid line into FACTUR_DETALLE rows
 * and, when ActivaSFE is set, passes that table to LlenafacturDetalleDto, which rebuilds the SFE
 * DTO lists from it. llenarMaterialUsoProduccion, llenarMesas and llenaFacturDetalleComboEspecial
 * fill their own tables or lists from the grid or from a given table. Every grid loop skips row 0,
 * and CrearDetalle pairs grid row i with detail row i - 1, so the detail table must keep grid
 * order. EstadisticaPresas and ModuloImpresion share the Numero and Texto arrays and their
 * counters with FuncionClave, so each resets them before parsing a row's columns 8 and 9 into
 * numbered slots.
 */
using BusinessLogic;
using System;
using System.Linq;
using System.Windows.Forms;
using FlexCell;
using DataAccessLayer.Pocos.Facturacion_SFE;
using System.Data;
namespace VelleLio.Alratia
{
    public partial class CamFrmFacturarMesa : Form
    {        

        /// <summary>
        /// Maps each FACTUR_DETALLE row to a FacturDetalleDto and to an Sfe_FacturaIceDetalleDto,
        /// keeping both lists in row order. Every product code must have an entry in
        /// Principal.HomologacionProductosDtos and in Principal._ObtenerUnidadesConProductoDtos.
        /// Without one, First throws or FirstOrDefault yields null, and the loop stops partway
        /// through the table. CANTIDAD must be nonzero for the unit price division.
        /// </summary>
        private void LlenafacturDetalleDto(DataTable pDtFacturDetalle)
        {
            // llenaFacturDetalleCxC calls this only when ActivaSFE is set, so each such call
            // starts from empty lists.
            if (ActivaSFE)
            {
                _FacturDetalleDtos.Clear();
                _Sfe_FacturaIceDetalleDtos.Clear();
            }

            foreach (DataRow item in pDtFacturDetalle.Rows)
            {
                // Ice is kept at two decimals here, while subTotal below adds ICE at five
                // decimals. An ICE of 0.004 therefore gives Ice 0 and marcaIce "2", but a subTotal
                // that still includes the 0.004.
                var facturDetalleDto = new FacturDetalleDto
                {
                    IdReceta = Convert.ToInt32(item["ID_RECETA"]),
                    CodProducto = item["COD_PRODUCTO"].ToString(),
                    Cantidad = Convert.ToDecimal(item["CANTIDAD"]),
                    Anotado = Convert.ToDecimal(item["ANOTADO"]),
                    Descuento = Convert.ToDecimal(item["DESCUENTO"]),
                    Cobrado = Convert.ToDecimal(item["COBRADO"]),
                    NumAutorizacion = item["NUM_AUTORIZACION"].ToString(),
                    Factura = Convert.ToInt32(item["FACTURA"]),
                    Comanda = Convert.ToInt32(item["COMANDA"]),
                    CodSucursal = item["COD_SUCURSAL"].ToString(),
                    Ice = Math.Round(Convert.ToDecimal(item["ICE"]), 2, MidpointRounding.AwayFromZero),
                    Fecha = _FechaHoraServidor.Date
                };

                // The plain DTO is added before the SFE lookups, so a failed lookup leaves one
                // more FacturDetalleDto than there are SFE lines.
                _FacturDetalleDtos.Add(facturDetalleDto);

                #region Envio de Facturas a Api SFE

                // The first homologation entry for the product supplies the activity code and the
                // SIN product code of the SFE line.
                var productoHomologacion = Principal.HomologacionProductosDtos
                            .Where(x => x.ProductoId == facturDetalleDto.CodProducto)
                            .First();

                // Example: ANOTADO 25.00 over CANTIDAD 3 gives 8.33333.
                decimal precioUnitario = decimal.Round(facturDetalleDto.Anotado / facturDetalleDto.Cantidad, 5, MidpointRounding.AwayFromZero);
                // These stay fixed for every line: no specific ICE quantity, and zero specific
                // rate and zero specific amount.
                decimal? cantidadIce = null;
                decimal? montoIceEspecifico = 0;
                decimal? alicuotaEspecifica = 0;

                // Reads the row's raw ANOTADO, DESCUENTO and ICE again rather than the rounded DTO
                // Ice. Example: 30 - 3 + 0.5 gives 27.5.
                decimal subTotal = decimal.Round(Convert.ToDecimal(item["ANOTADO"])
                                    - Convert.ToDecimal(item["DESCUENTO"])
                                    + Math.Round(Convert.ToDecimal(item["ICE"]), 5, MidpointRounding.AwayFromZero), 5, MidpointRounding.AwayFromZero);

                // The unit and the description come from the same product entry, which is looked
                // up twice.
                int unidadMedida = Principal._ObtenerUnidadesConProductoDtos
                                    .Where(x => x.ProductoId == facturDetalleDto.CodProducto)
                                    .FirstOrDefault().UnidadIdSin;
                string articulo = Principal._ObtenerUnidadesConProductoDtos
                                    .Where(x => x.ProductoId == facturDetalleDto.CodProducto)
                                    .FirstOrDefault().Articulo;

                string idproducto = facturDetalleDto.CodProducto;
                // When the code's first letter is S, in either case, the SFE line is sent as one
                // unit priced at the full ANOTADO instead of CANTIDAD at the unit price. Example:
                // code s12 with CANTIDAD 4 and ANOTADO 40 is sent as 1 x 40. An empty code makes
                // Substring throw.
                string tipoespecial = idproducto.Substring(0, 1).ToUpper();

                // marcaIce is "1" when the rounded Ice is positive and "2" otherwise.
                // precioNetoVentaIce repeats subTotal only when Ice is nonzero, and alicuotaIva is
                // fixed at 0.
                var sfeFacIceDetalle = new Sfe_FacturaIceDetalleDto
                {
                    actividadEconomica = productoHomologacion.CodigoActividadId,
                    codigoProductoSin = productoHomologacion.ProductoIdSin,
                    codigoProducto = facturDetalleDto.CodProducto.ToString(),
                    descripcion = articulo.Trim(),
                    cantidad = tipoespecial == "S" ? 1 : facturDetalleDto.Cantidad,
                    unidadMedida = unidadMedida.ToString(),
                    precioUnitario = tipoespecial == "S" ? facturDetalleDto.Anotado : precioUnitario,
                    montoDescuento = Math.Round(facturDetalleDto.Descuento, 2, MidpointRounding.AwayFromZero),
                    subTotal = subTotal,
                    marcaIce = facturDetalleDto.Ice > 0 ? "1" : "2",
                    alicuotaIva = 0,
                    precioNetoVentaIce = facturDetalleDto.Ice == 0 ? 0 : subTotal,
                    alicuotaEspecifica = alicuotaEspecifica,
                    alicuotaPorcentual = null,
                    montoIceEspecifico = montoIceEspecifico,
                    montoIcePorcentual = 0,
                    cantidadIce = cantidadIce
                };

                _Sfe_FacturaIceDetalleDtos.Add(sfeFacIceDetalle);

                #endregion
            }
        }

        /// <summary>
        /// Rebuilds dtFACTUR_DETALLE with one row per grid line, scaling each line's quantity to
        /// the share being billed and then by porcentaje. ANOTADO and COBRADO are rounded per row,
        /// and the last grid row takes the remainder so each column adds up to an exact total.
        /// txtTotal, txtCreditoBs, txtDescuento and txtNetoPagar must hold decimals in the current
        /// culture, and txtTotal must be nonzero.
        /// </summary>
        private void llenaFacturDetalleCxC(string NUM_AUTORIZACION, DataTable dtFACTUR_DETALLE, FlexCell.Grid grilla, double porcentaje)
        {
            dtFACTUR_DETALLE.Rows.Clear();

            decimal totalAcumulado = 0;
            decimal totalAcumuladoCobrado = 0;
            decimal totalAcumuladoDescuento = 0;
            // Buttons 1 and 2 bill the table total minus the credit; the other buttons bill the
            // receivable amount plus the discount. Example: a total of 100 with 20 credit gives 80
            // for buttons 1 and 2.
            decimal totalMostrar = _ButtonVariable == 1 || _ButtonVariable == 2 ? (Convert.ToDecimal(txtTotal.Text) - Convert.ToDecimal(txtCreditoBs.Text)) : ((decimal)montoCuentasxCobrar + Convert.ToDecimal(txtDescuento.Text));
            decimal totalCobrado = _ButtonVariable == 1 || _ButtonVariable == 2 ? (Convert.ToDecimal(txtNetoPagar.Text) - Convert.ToDecimal(txtCreditoBs.Text)) : ((decimal)montoCuentasxCobrar);

            // The discount as a share of the table total, applied to each row's gross amount
            // below. Example: 5 discount on a total of 100 gives 0.05.
            decimal porcentajeTotal = Convert.ToDecimal(Convert.ToDecimal(txtDescuento.Text) / Convert.ToDecimal(txtTotal.Text));

            // Row 0 is the grid header.
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                int idReceta = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(i, 1).Text);

                DataRow r = dtFACTUR_DETALLE.NewRow();
                r["ID_RECETA"] = idReceta;
                r["COD_PRODUCTO"] = grilla.Cell(i, 1).Text;               

                decimal valorCantidad = (decimal)grilla.Cell(i, 2).SingleValue;
                // This is the share of the table total covered by credit plus discount. Buttons 1
                // and 2 bill the share not covered by credit, and the other buttons bill the share
                // itself. For example, 20 credit + 5 discount on a total of 100 gives 0.25, so a
                // quantity of 4 becomes 3.20 for buttons 1 and 2, or 1.00 otherwise.
                decimal valorResultado = (Convert.ToDecimal(txtCreditoBs.Text) + Convert.ToDecimal(txtDescuento.Text)) / Convert.ToDecimal(txtTotal.Text);

                if (_ButtonVariable == 1 || _ButtonVariable == 2)
                    valorCantidad *= (1 - Convert.ToDecimal(txtCreditoBs.Text) / Convert.ToDecimal(txtTotal.Text));
                else
                    valorCantidad *= valorResultado;

                // Math.Round with no mode rounds a midpoint to even, so 1.125 becomes 1.12.
                // CANTIDAD is this rounded value times porcentaje, and that product is left
                // unrounded.
                valorCantidad = Math.Round(valorCantidad, 2);

                r["CANTIDAD"] = (valorCantidad) * (decimal)porcentaje;

                // The last row takes whatever is left of totalMostrar * porcentaje after the
                // rounded amounts of the rows above. Example: 100 over three rows, with 33.33 on
                // each of the first two, leaves 33.34 for the last row, whatever its own price
                // would give.
                if (i == grilla.Rows - 1)
                {
                    r["ANOTADO"] = totalMostrar * (decimal)porcentaje - totalAcumulado;
                }
                else
                {
                    // The gross amount is the rounded quantity times the unit price in column 4
                    // times porcentaje, rounded to two places with midpoint to even. The same
                    // value is added to the running total that the last row uses.
                    r["ANOTADO"] = decimal.Round((valorCantidad) * (decimal)grilla.Cell(i, 4).SingleValue * (decimal)porcentaje, 2);
                    totalAcumulado += decimal.Round((valorCantidad) * (decimal)grilla.Cell(i, 4).SingleValue * (decimal)porcentaje, 2);
                }

                // Every row, the last one included, gets its own rounded discount. That discount
                // is added to the total before COBRADO runs, so the last row's COBRADO already
                // nets out its own discount. Example: a gross of 40 with porcentajeTotal 0.05
                // gives 2.00.
                if (Convert.ToDecimal(txtDescuento.Text) > 0)
                {
                    r["DESCUENTO"] = decimal.Round((valorCantidad) * (decimal)grilla.Cell(i, 4).SingleValue * (decimal)porcentaje * porcentajeTotal, 2);
                    totalAcumuladoDescuento += decimal.Round((valorCantidad) * (decimal)grilla.Cell(i, 4).SingleValue * (decimal)porcentaje * porcentajeTotal, 2);
                }
                else
                {
                    r["DESCUENTO"] = 0;
                }


                // COBRADO uses the same remainder rule as ANOTADO. The last row absorbs rounding,
                // so COBRADO adds up to totalMostrar * porcentaje minus the accumulated discount.
                if (i == grilla.Rows - 1)
                {
                    r["COBRADO"] = (totalMostrar * (decimal)porcentaje) - totalAcumuladoDescuento - totalAcumuladoCobrado;
                }
                else
                {
                    // COBRADO is the gross amount less its two-place discount, rounded again.
                    // Example: a gross of 40 less 2.00 gives 38.00.
                    r["COBRADO"] = decimal.Round((valorCantidad) * (decimal)grilla.Cell(i, 4).SingleValue * (decimal)porcentaje - decimal.Round((valorCantidad) * (decimal)grilla.Cell(i, 4).SingleValue * (decimal)porcentaje * porcentajeTotal, 2), 2);
                    totalAcumuladoCobrado += decimal.Round((valorCantidad) * (decimal)grilla.Cell(i, 4).SingleValue * (decimal)porcentaje - decimal.Round((valorCantidad) * (decimal)grilla.Cell(i, 4).SingleValue * (decimal)porcentaje * porcentajeTotal, 2), 2);
                }

                // Buttons 1 and 2 always carry the authorization number. Buttons 3, 4 and 6 carry
                // it only when CuentasporCobrarMesas.HabilitadoFacturacion is set, and every other
                // button stores an empty string.
                if (_ButtonVariable == 1 || _ButtonVariable == 2 || ((_ButtonVariable == 3 || _ButtonVariable == 4 || _ButtonVariable == 6) && CuentasporCobrarMesas.HabilitadoFacturacion))
                    r["NUM_AUTORIZACION"] = NUM_AUTORIZACION;
                else
                    r["NUM_AUTORIZACION"] = "";

                r["FACTURA"] = 0;
                r["FECHA"] = _FechaHoraServidor;

                // Column 15 must hold an integer here.
                r["COMANDA"] = Convert.ToInt32(grilla.Cell(i, 15).Text);
                // ICE is always 0 for these rows, so LlenafacturDetalleDto sends them with
                // marcaIce "2".
                r["ICE"] = 0;

                dtFACTUR_DETALLE.Rows.Add(r);
            }

            // The DTO lists are rebuilt from the finished table, so they follow the same rounding
            // and the same last-row remainder.
            if (ActivaSFE)
                LlenafacturDetalleDto(dtFACTUR_DETALLE);
        }

        /// <summary>
        /// Adds one row per component of each combo in the grid. A row whose column 15 is "1" is a
        /// combo head. Every row whose column 15 is "2" and whose trimmed column 14 equals the
        /// head's column 14 is one of its components. The table is not cleared, so new rows are
        /// added to what it already holds.
        /// </summary>
        private void llenaFacturDetalleComboEspecial(string NUM_AUTORIZACION, DataTable dtFACTUR_DETALLE_COMBO_ESPECIAL, FlexCell.Grid grilla, double porcentaje)
        {
            string cod_combo = "";
            decimal cantidad_combo = 0;
            string comancx_combo = "";
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                // Reset on each pass so that only head rows start the inner scan. cantidad_combo
                // and comancx_combo keep the last head's values, but they are read only after a
                // new head sets them.
                cod_combo = "";
                if (grilla.Cell(i, 15).Text.Trim() == "1")
                {
                    cod_combo = grilla.Cell(i, 1).Text;
                    cantidad_combo = (decimal)grilla.Cell(i, 2).SingleValue;
                    comancx_combo = grilla.Cell(i, 14).Text;
                }

                if (cod_combo != "")
                {
                    // The whole grid is scanned for each head, so components may sit anywhere
                    // above or below it. Example: a head with 7 in column 14 and two type 2 rows
                    // with 7 yields two rows, each carrying the head's code and quantity.
                    for (int j = 1; j <= grilla.Rows - 1; j++)
                    {
                        if (grilla.Cell(j, 15).Text.Trim() == "2" && grilla.Cell(j, 14).Text.Trim() == comancx_combo)
                        {
                            DataRow r = dtFACTUR_DETALLE_COMBO_ESPECIAL.NewRow();
                            r["COD_PRODUCTO_COMBO"] = cod_combo;
                            r["COD_PRODUCTO"] = grilla.Cell(j, 1).Text;
                            r["CANTIDAD_COMBO"] = cantidad_combo;
                            // The quantity is the component row j's own, times porcentaje.
                            r["CANTIDAD"] = (decimal)grilla.Cell(j, 2).SingleValue * (decimal)porcentaje;
                            r["NUM_AUTORIZACION"] = NUM_AUTORIZACION;
                            r["FACTURA"] = 0;
                            r["COMANDA"] = 0;
                            r["COD_SUCURSAL"] = _CodSuc;
                            r["ID_RECETA"] = _MenuVentasControlador.ObtieneIdReceta(grilla.Cell(j, 1).Text);
                            dtFACTUR_DETALLE_COMBO_ESPECIAL.Rows.Add(r);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// When recipes are used (UsaReceta), lists the supplies each grid line consumes and adds
        /// one row per supply to the given table, plus a matching DTO when ActivaSFE is set. With
        /// UsaReceta off, the method only clears the DTO list.
        /// </summary>
        private void llenarMaterialUsoProduccion(DataTable dtMATERIAL_USO_PRODUCCION_TEMPORAL, FlexCell.Grid datagrid)
        {            
            if (ActivaSFE)
                _MaterialUsoProduccionSecInvDtos.Clear();

            if (UsaReceta)
            {
                // The cashier's enable number is read from the first column of the first row, so
                // the query must return at least one row.
                DataTable dtCaja = _MenuVentasControlador.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal, _CodSuc);

                for (int i = 1; i <= gridDetalle.Rows - 1; i++)
                {
                    DataTable dtInsumos = null;

                    decimal cantidadTotal = (decimal)gridDetalle.Cell(i, 2).SingleValue;
                    // Here the share is the credit over the total, without the discount, and it is
                    // rounded to two places before use. Example: 20 credit on a total of 60 gives
                    // 0.33, so a quantity of 3 becomes 2.01 for buttons 1 and 2, or 0.99
                    // otherwise.
                    decimal valorResultado = decimal.Round(Convert.ToDecimal(txtCreditoBs.Text) / Convert.ToDecimal(txtTotal.Text), 2);

                    if (_ButtonVariable == 1 || _ButtonVariable == 2)
                        cantidadTotal *= (1 - valorResultado);
                    else
                        cantidadTotal *= valorResultado;

                    cantidadTotal = Math.Round(cantidadTotal, 2);
                    // Columns 1, 2 and 4 of the result supply the insumo code, its quantity for
                    // the scaled amount, and the inventory section.
                    dtInsumos = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion((double)cantidadTotal, gridDetalle.Cell(i, 1).Text);                    

                    // The loop is 1-based, so each result row is read at j - 1.
                    for (int j = 1; j <= dtInsumos.Rows.Count; j++)
                    {
                        DataRow r = dtMATERIAL_USO_PRODUCCION_TEMPORAL.NewRow();
                        r["NRO_HABILITACION_CAJERO"] = int.Parse(dtCaja.Rows[0][0].ToString());
                        // The table row takes FACTURA from grid column 16, while the DTO below
                        // stores 0.
                        r["FACTURA"] = Convert.ToInt32(Grilla.Cell(i, 16).Text);
                        r["COD_PRODUCTO"] = Grilla.Cell(i, 1).Text;
                        r["COD_INSUMO"] = dtInsumos.Rows[j - 1][1].ToString();
                        r["CANTIDAD"] = (decimal)TipoDouble(dtInsumos.Rows[j - 1][2].ToString());
                        r["COD_TIPO_PRODUCCION"] = "F";
                        r["COD_SECCION_INVENT"] = dtInsumos.Rows[j - 1][4].ToString();
                        dtMATERIAL_USO_PRODUCCION_TEMPORAL.Rows.Add(r);

                        if(ActivaSFE)
                        {
                            MaterialUsoProduccionSecInvDto materialUsoProduccionSecInvDto = new MaterialUsoProduccionSecInvDto
                            {
                                NroHabilitacionCajero = int.Parse(dtCaja.Rows[0][0].ToString()),
                                Factura = 0,
                                CodProducto = Grilla.Cell(i, 1).Text,
                                CodInsumo = dtInsumos.Rows[j - 1][1].ToString(),
                                Cantidad = (decimal)TipoDouble(dtInsumos.Rows[j - 1][2].ToString()),
                                CodTipoProduccion = "F",
                                CodSucursal = _CodSuc,
                                CodSeccionInvent = dtInsumos.Rows[j - 1][4].ToString()                                
                            };

                            _MaterialUsoProduccionSecInvDtos.Add(materialUsoProduccionSecInvDto);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Copies each row into a MesasDto when ActivaSFE is set; with it unset the loop runs but
        /// adds nothing, and dtMesa itself is never changed. Values go through ToString before
        /// conversion. MESA, CUENTA and COMANDA must therefore be integers, and FECHA_HORA_REGISTRO
        /// a date string that parses in the current culture.
        /// </summary>
        private void llenarMesas(DataTable dtMesa)
        {
            if (ActivaSFE)
                _MesasDtos.Clear();

            for (int i = 0; i < dtMesa.Rows.Count; i++)
            {
                if (ActivaSFE)
                {
                    MesasDto mesasDto = new MesasDto
                    {
                        Mesa = Convert.ToInt32(dtMesa.Rows[i]["MESA"].ToString()),
                        Monto = Convert.ToDecimal(dtMesa.Rows[i]["MONTO"].ToString()),
                        Cuenta = Convert.ToInt32(dtMesa.Rows[i]["CUENTA"].ToString()),
                        Comanda = Convert.ToInt32(dtMesa.Rows[i]["COMANDA"].ToString()),
                        FechaHoraRegistro = Convert.ToDateTime(dtMesa.Rows[i]["FECHA_HORA_REGISTRO"].ToString())
                    };
                    _MesasDtos.Add(mesasDto);
                }
            }            
        }

        /// <summary>
        /// Splits a dash-separated text into the shared Numero and Texto arrays. It starts at the
        /// current ContadorNumero and ContadorTexto slots and advances both at each dash. A
        /// segment's digits build its Numero slot and its letters and spaces build its Texto slot;
        /// any other character is dropped. Returns false only for an empty string, which changes
        /// nothing. Example: starting at slot 2, "1 AAA-2 BBB" sets Numero[2]="1", Numero[3]="2",
        /// Texto[2]=" AAA" and Texto[3]=" BBB", and leaves both counters at 3.
        /// </summary>
        private bool FuncionClave(string Cadena)
        {
            bool result = true;
            if (Cadena != "")
            {
                for (int i = 0; i <= Cadena.Length - 1; i++)
                {
                    char c = Convert.ToChar(Cadena.Substring(i, 1));
                    if (Char.IsDigit(c))
                    {
                        // Appending to a null slot starts it from the digit, since string
                        // concatenation treats null as empty.
                        Numero[ContadorNumero] = Numero[ContadorNumero] + c.ToString();
                    }
                    else
                    {
                        if (c.Equals('-'))
                        {
                            ContadorNumero++;
                        }
                    }
                }
                for (int i = 0; i <= Cadena.Length - 1; i++)
                {
                    char c = Convert.ToChar(Cadena.Substring(i, 1));
                    if (Char.IsLetter(c) || c.Equals(' '))
                    {
                        Texto[ContadorTexto] = Texto[ContadorTexto] + c.ToString();
                    }
                    else
                    {
                        if (c.Equals('-'))
                        {
                            // The character right after a dash is skipped in the text pass, so in
                            // "1 AAA-2 BBB" the 2 is passed over. A letter placed there would be
                            // lost.
                            i++;
                            ContadorTexto++;
                        }
                    }
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Counts the non-null entries in slots 1 through 99, ignoring slot 0, so the array needs
        /// at least 100 slots. Callers use the count as the last slot index, which holds only while
        /// the filled slots have no gaps.
        /// </summary>
        private int CuentaTextos(string[] cadena)
        {
            int Cuenta = 0;
            for (int i = 1; i <= 99; i++)
            {
                if (cadena[i] != null) Cuenta++;
            }
            return Cuenta;
        }

        /// <summary>
        /// Returns, for each grid line, one statistics row per parsed text beyond the product
        /// itself. Slot 1 holds the grid quantity and the product code, column 8 fills the
        /// following slots, and column 9 starts one slot past column 8's last. Example: quantity 2,
        /// code X1 and column 8 "1 AAA-2 BBB" give two rows, both with CANTIDAD 2 and COD_PRODUCTO
        /// X1. They get CANTIDAD_PRESAS 1 and 2 and the looked-up codes for AAA and BBB, or the
        /// trimmed texts when no code is found.
        /// </summary>
        private DataTable EstadisticaPresas(FlexCell.Grid gridflex, string NumAutorizacion, int Factura)
        {
            DataTable dt = _TransferenciaControlador.ESTADISTICA_PRESAS_SABORESDataTable();
            for (int i = 1; i <= gridflex.Rows - 1; i++)
            {
                // The arrays and counters are fields shared with FuncionClave, so they are reset
                // for every grid line.
                Numero = new string[100];
                Texto = new string[100];
                ContadorNumero = 1;
                ContadorTexto = 1;
                Numero[ContadorNumero++] = gridflex.Cell(i, 2).Text;
                Texto[ContadorTexto++] = gridflex.Cell(i, 1).Text;
                if (gridflex.Cell(i, 8).Text != "")
                {
                    FuncionClave(gridflex.Cell(i, 8).Text);
                    // Moves both counters past column 8's last segment so that column 9 does not
                    // append to it.
                    ContadorNumero++;
                    ContadorTexto++;
                }
                if (gridflex.Cell(i, 9).Text != "") FuncionClave(gridflex.Cell(i, 9).Text);
                for (int j = 1; j <= CuentaTextos(Texto); j++)
                {
                    Texto[j] = Texto[j].Trim();
                    // Each text is looked up both as a presa and as a sabor. When both match, the
                    // sabor code wins because it is written last. Slot 1, the product code, goes
                    // through the same lookup.
                    DataTable dtPresas = _FacturarControlador.ObtieneCodigoPresas(Texto[j]);
                    DataTable dtSabores = _FacturarControlador.ObtieneCodigoSabores(Texto[j]);
                    if (dtPresas.Rows.Count > 0) Texto[j] = dtPresas.Rows[0][0].ToString();
                    if (dtSabores.Rows.Count > 0) Texto[j] = dtSabores.Rows[0][0].ToString();
                }

                // Rows start at slot 2, so the product in slot 1 produces no row, and they stop at
                // the first null text slot.
                int k = 2;

                while (Texto[k] != null)
                {                    
                    DataRow r = dt.NewRow();
                    r["NUM_AUTORIZACION"] = NumAutorizacion;
                    r["FACTURA"] = Factura;
                    r["COD_SUCURSAL"] = _CodSuc;
                    // Numero[1] is the grid quantity text, so it must parse as an int. A segment
                    // without digits gets CANTIDAD_PRESAS 1.
                    r["CANTIDAD"] = int.Parse(Numero[1]);
                    r["COD_PRODUCTO"] = Texto[1];
                    if (Numero[k] != null) r["CANTIDAD_PRESAS"] = int.Parse(Numero[k]); else r["CANTIDAD_PRESAS"] = 1;
                    r["COD_PRESA_SABOR"] = Texto[k];
                    dt.Rows.Add(r);
                    k++;
                }
            }
            return dt;
        }

        /// <summary>
        /// Builds the printable detail with string columns, pairing grid row i with dtFacturDetalle
        /// row i - 1. The detail table must therefore have at least as many rows as the grid has
        /// data rows, in the same order. The new billing layout adds CODIGO and rounds CANTIDAD to
        /// two places with midpoint to even; the old layout prints CANTIDAD as stored.
        /// </summary>
        private DataTable CrearDetalle(FlexCell.Grid flex, DataTable dtFacturDetalle, bool nuevoSistemaFacturacion)
        {
            DataTable dt = new DataTable();

            if (nuevoSistemaFacturacion)
            {
                dt.Columns.Add("DESCRIPCION");
                dt.Columns.Add("CANTIDAD");
                dt.Columns.Add("UNIT");
                dt.Columns.Add("IMPORTE");
                dt.Columns.Add("CODIGO");

                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    DataRow r = dt.NewRow();
                    r["DESCRIPCION"] = flex.Cell(i, 3).Text;
                    r["CANTIDAD"] = Math.Round(Convert.ToDecimal(dtFacturDetalle.Rows[i - 1]["CANTIDAD"]), 2);
                    r["UNIT"] = flex.Cell(i, 4).Text;
                    r["IMPORTE"] = dtFacturDetalle.Rows[i - 1]["ANOTADO"].ToString();
                    r["CODIGO"] = flex.Cell(i, 1).Text;
                    dt.Rows.Add(r);
                }
            }
            else
            {

                dt.Columns.Add("DESCRIPCION");
                dt.Columns.Add("CANTIDAD");
                dt.Columns.Add("UNIT");
                dt.Columns.Add("IMPORTE");

                for (int i = 1; i <= flex.Rows - 1; i++)
                {
                    DataRow r = dt.NewRow();
                    r["DESCRIPCION"] = flex.Cell(i, 3).Text;
                    r["CANTIDAD"] = dtFacturDetalle.Rows[i - 1]["CANTIDAD"].ToString();
                    r["UNIT"] = flex.Cell(i, 4).Text;
                    r["IMPORTE"] = dtFacturDetalle.Rows[i - 1]["ANOTADO"].ToString();
                    dt.Rows.Add(r);
                }
            }
            return dt;
        }

        #region Impresion

        /// <summary>
        /// Prints one order ticket for each printer configured for the user's point of sale, each
        /// ticket showing only the items that printer accepts. Grid rows marked L in column 11
        /// print first under LOCAL, then rows marked P under LLEVAR; rows with any other mark are
        /// skipped. A ticket is printed and cut only when at least one text matched its printer;
        /// otherwise it is built and then dropped.
        /// </summary>
        private void ModuloImpresion(
            FlexCell.Grid gridflex,
            string NoPedido,
            string Cajero,
            string PuntoVenta,
            bool EsVale,
            string NombreClienteVale,
            bool EsCxC,
            string NombreClienteCxC,
            bool EsDelivery,
            string NombreCliente
            )
        {
            string Linea;
            string ruta;
            string encabezado;
            string split = "";
            string TEXTOS;
            int ImpresorasAUtilizar;
            int tipoProducto = 2;
            bool FLAG_HAY_PEDIDOS;
            // With no point-of-sale row for the user, type "01" is used to pick the printers.
            DataTable ptovta = _FacturarControlador.ObtieneCodPuntodeVenta(Principal.idUsuarioPrincipal);
            string tipoPuntoVenta = "";
            if (ptovta.Rows.Count > 0)
                tipoPuntoVenta = ptovta.Rows[0][0].ToString();
            else
                tipoPuntoVenta = "01";

            bool FlagPintarLocal = true;
            bool FlagPintarLlevar = true;
            // The server time is read once, so every ticket shows the same time.
            DateTime _fechaHoraServidor = ConfigControlador.ObtieneFechaHoraServidor();

            DataTable dtImpresoras = _FacturarControlador.ObtieneImpresorasaUtilizar(tipoPuntoVenta);
            ImpresorasAUtilizar = dtImpresoras.Rows.Count;
            // Each printer row gives its alias in column 0, its id for ObtieneProductoValido in
            // column 1, and its heading in column 2.
            for (int j = 1; j <= ImpresorasAUtilizar; j++)
            {
                // The grouping state and the pending-order flag restart for every printer.
                tipoProducto = 2;
                FLAG_HAY_PEDIDOS = false;
                Linea = dtImpresoras.Rows[j - 1][0].ToString();
                encabezado = dtImpresoras.Rows[j - 1][2].ToString();
                ruta = CommonClass.Funciones.RutaImpresoraporAlias(Linea);
                CommonClass.Funciones.CreaTicket prn = new CommonClass.Funciones.CreaTicket(false, ruta);
                prn.TextoCentro(Principal.nombreEmpresa);
                prn.TextoCentro("Nro. Pedido: " + NoPedido);
                prn.TextoIzquierda("Cajero: " + Cajero);
                prn.TextoIzquierda("Fecha: " + _fechaHoraServidor.ToString());
                prn.TextoIzquierda("Punto de Venta: " + PuntoVenta);
                prn.LineasGuion();
                prn.TextoCentro("RAZON SOCIAL");
                // The customer name comes from the form held in FacturarMesas.frmFacturarMesas,
                // not from this instance.
                prn.ImpresionInicio(FacturarMesas.frmFacturarMesas.txtRazonSocial.Text.Trim());
                prn.LineasGuion();
                prn.TextoCentro(encabezado);
                if (EsVale)
                    prn.TextoCentro("VALE");
                if (EsCxC)
                    prn.TextoCentro("CUENTAS POR COBRAR");
                prn.AgregaSaltoLinea();
                // Reset for each printer so every ticket prints its LOCAL and LLEVAR headings
                // once, before its first row of that kind, even when no item on that row matches
                // the printer.
                FlagPintarLocal = true; FlagPintarLlevar = true;
                for (int i = 1; i <= gridflex.Rows - 1; i++)
                {
                    if (gridflex.Cell(i, 11).Text.Trim() == "L")
                    {
                        if (FlagPintarLocal)
                        {
                            prn.TextoCentro("-------LOCAL-------");
                            FlagPintarLocal = false;
                        }
                        // Parsed exactly as in EstadisticaPresas, so slot 1 holds the product and
                        // its quantity.
                        Numero = new string[100];
                        Texto = new string[100];
                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(i, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(i, 1).Text;
                        if (gridflex.Cell(i, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(i, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(i, 9).Text != "") FuncionClave(gridflex.Cell(i, 9).Text);

                        // Each text is replaced by its presa or sabor code when one is found, with
                        // the sabor code winning when both match.
                        for (int k = 1; k <= CuentaTextos(Texto); k++)
                        {
                            Texto[k] = Texto[k].Trim();
                            DataTable dtPresas = _FacturarControlador.ObtieneCodigoPresas(Texto[k]);
                            DataTable dtSabores = _FacturarControlador.ObtieneCodigoSabores(Texto[k]);
                            if (dtPresas.Rows.Count > 0) Texto[k] = dtPresas.Rows[0][0].ToString();
                            if (dtSabores.Rows.Count > 0) Texto[k] = dtSabores.Rows[0][0].ToString();
                        }

                        // A text is kept only if the printer accepts it; column 0 of the result is
                        // the text to print and column 3 is its type. Type 1 prints on its own
                        // line, prefixed by its quantity when it has one. Other types gather into
                        // one indented line while the type stays the same, and a change of type
                        // flushes the line. Example: texts of types 2, 2 and 3 give "  1 A  2 B  "
                        // and then "  C  " when C has no quantity.
                        for (int k = 1; k <= CuentaTextos(Texto); k++)
                        {
                            DataTable dtTextos = _FacturarControlador.ObtieneProductoValido(int.Parse(dtImpresoras.Rows[j - 1][1].ToString()), Texto[k]);
                            if (dtTextos.Rows.Count > 0)
                            {
                                FLAG_HAY_PEDIDOS = true;
                                TEXTOS = dtTextos.Rows[0][0].ToString();
                                if (dtTextos.Rows[0][3].ToString() == "1")
                                {
                                    // A type 1 text prints at once, so it can appear before a
                                    // group still pending from earlier texts.
                                    if (Numero[k] == null) prn.ImpresionInicio(TEXTOS); else prn.ImpresionInicio(Numero[k] + " " + TEXTOS);
                                }
                                else
                                {
                                    if (tipoProducto == int.Parse(dtTextos.Rows[0][3].ToString()))
                                    {
                                        if (Numero[k] == null) split = split + TEXTOS + "  "; else split = split + Numero[k] + " " + TEXTOS + "  ";
                                    }
                                    else
                                    {
                                        if (split != "") prn.ImpresionInicio("  " + split);
                                        split = "";
                                        if (Numero[k] == null) split = split + TEXTOS + "  "; else split = split + Numero[k] + " " + TEXTOS + "  ";
                                        tipoProducto = int.Parse(dtTextos.Rows[0][3].ToString());
                                    }
                                    // The pending group is flushed here when the last counted text
                                    // is valid for this printer. Otherwise it is flushed once the
                                    // row's texts are done.
                                    if (CuentaTextos(Texto) == k)
                                    {
                                        if (split != "") prn.ImpresionInicio("  " + split);
                                        split = "";
                                        tipoProducto = 2;
                                    }
                                }
                            }
                        }
                        // Flushes any group left when the last counted text was not valid for this
                        // printer, then resets the type so the next row starts fresh.
                        if (split != "") prn.ImpresionInicio("  " + split);
                        split = "";
                        tipoProducto = 2;

                    }
                }
                // Applies the same steps as the LOCAL pass, for rows marked P.
                for (int i = 1; i <= gridflex.Rows - 1; i++)
                {
                    if (gridflex.Cell(i, 11).Text.Trim() == "P")
                    {
                        if (FlagPintarLlevar)
                        {
                            prn.TextoCentro("-------LLEVAR-------");
                            FlagPintarLlevar = false;
                        }
                        Numero = new string[100];
                        Texto = new string[100];
                        ContadorNumero = 1;
                        ContadorTexto = 1;
                        Numero[ContadorNumero++] = gridflex.Cell(i, 2).Text;
                        Texto[ContadorTexto++] = gridflex.Cell(i, 1).Text;
                        if (gridflex.Cell(i, 8).Text != "")
                        {
                            FuncionClave(gridflex.Cell(i, 8).Text);
                            ContadorNumero++;
                            ContadorTexto++;
                        }
                        if (gridflex.Cell(i, 9).Text != "") FuncionClave(gridflex.Cell(i, 9).Text);

                        for (int k = 1; k <= CuentaTextos(Texto); k++)
                        {
                            Texto[k] = Texto[k].Trim();
                            DataTable dtPresas = _FacturarControlador.ObtieneCodigoPresas(Texto[k]);
                            DataTable dtSabores = _FacturarControlador.ObtieneCodigoSabores(Texto[k]);
                            if (dtPresas.Rows.Count > 0) Texto[k] = dtPresas.Rows[0][0].ToString();
                            if (dtSabores.Rows.Count > 0) Texto[k] = dtSabores.Rows[0][0].ToString();
                        }

                        for (int k = 1; k <= CuentaTextos(Texto); k++)
                        {
                            DataTable dtTextos = _FacturarControlador.ObtieneProductoValido(int.Parse(dtImpresoras.Rows[j - 1][1].ToString()), Texto[k]);
                            if (dtTextos.Rows.Count > 0)
                            {
                                FLAG_HAY_PEDIDOS = true;
                                TEXTOS = dtTextos.Rows[0][0].ToString();
                                if (dtTextos.Rows[0][3].ToString() == "1")
                                {
                                    if (Numero[k] == null) prn.ImpresionInicio(TEXTOS); else prn.ImpresionInicio(Numero[k] + " " + TEXTOS);
                                }
                                else
                                {
                                    if (tipoProducto == int.Parse(dtTextos.Rows[0][3].ToString()))
                                    {
                                        if (Numero[k] == null) split = split + TEXTOS + "  "; else split = split + Numero[k] + " " + TEXTOS + "  ";
                                    }
                                    else
                                    {
                                        if (split != "") prn.ImpresionInicio("  " + split);
                                        split = "";
                                        if (Numero[k] == null) split = split + TEXTOS + "  "; else split = split + Numero[k] + " " + TEXTOS + "  ";
                                        tipoProducto = int.Parse(dtTextos.Rows[0][3].ToString());
                                    }
                                    if (CuentaTextos(Texto) == k)
                                    {
                                        if (split != "") prn.ImpresionInicio("  " + split);
                                        split = "";
                                        tipoProducto = 2;
                                    }
                                }
                            }
                        }
                        if (split != "") prn.ImpresionInicio("  " + split);
                        split = "";
                        tipoProducto = 2;
                    }
                }
                
                if (FLAG_HAY_PEDIDOS)
                {
                    // The column 12 notes of every grid row, whether local or take-away, print on
                    // each ticket except one headed REFRESCOS.
                    if (encabezado != "REFRESCOS")
                    {
                        for (int i = 1; i <= gridflex.Rows - 1; i++)
                        {
                            if (gridflex.Cell(i, 12).Text != "") prn.ImpresionInicio(gridflex.Cell(i, 12).Text);
                        }
                    }
                    prn.LineasGuion();
                    // The vale, CxC and delivery blocks are independent, so more than one of them
                    // can print.
                    if (EsVale)
                    {
                        prn.TextoCentro("DATOS CLIENTE");
                        prn.TextoCentro("Nombre: " + NombreClienteVale);
                        prn.LineasGuion();
                    }
                    if (EsCxC)
                    {
                        prn.TextoCentro("DATOS CLIENTE");
                        prn.TextoCentro("Nombre: " + NombreClienteCxC);
                        prn.LineasGuion();
                    }
                    
                    if (EsDelivery)
                    {
                        prn.TextoCentro("DATOS CLIENTE");
                        prn.TextoCentro("Nombre: " + NombreCliente);
                        prn.LineasGuion();
                    }

                    // Nothing reaches the printer until ImprimirTodo, and the cut follows it.
                    prn.ImprimirTodo();
                    prn.CortaTicket();
                }
            }
        }

        #endregion
    }

    
}
