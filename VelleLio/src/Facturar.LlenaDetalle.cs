/*
 * Turns the rows of a sale grid into the data saved with an invoice: insumo use per product,
 * combo-to-component links and invoice detail lines, plus per-company totals. Grid columns are
 * read by number: 1 product code, 2 quantity, 4 unit price, 5 line amount, 13 company NIT, 14
 * casillero code, 15 combo marker (empty for a plain product, "1" for a combo parent, "2" for a
 * component), 17 sale unit, 18 unit factor, 19 ICE. A hyphen in the casillero code marks a flavour
 * combo, whose parent row sets the quantity and flavour count that the component rows after it
 * share. llenarDatosProductosporEmpresa accumulates company totals in form fields that
 * llenaFacturDetalle later reads to give its last line the remainder. When Principal.ActivaSFE is
 * set, DTO lists are filled alongside the DataTables.
 */
using BusinessLogic;
using CommonClass;
using DataAccessLayer.Pocos.Facturacion_SFE;
using FlexCell;
using System;
using System.Data;
using System.Windows.Forms;
using DataTable = System.Data.DataTable;

namespace VelleLio
{
    public partial class Facturar : Form
    {
        /// <summary>
        /// Appends to dtMATERIAL_USO_PRODUCCION_TEMPORAL one row per insumo that
        /// ObtieneInsumosNecesariosSinCondicion returns. Plain rows use their own sale quantity.
        /// Flavour components use the combo quantity divided by the flavour count. Components of a
        /// combo without flavours use the parent's quantity and are booked under the parent's code.
        /// The DataTable is never cleared here, so rows already in it stay.
        /// </summary>
        private void llenarMaterialUsoProduccion(DataTable dtMATERIAL_USO_PRODUCCION_TEMPORAL, Grid datagrid)
        {
            // Only cell [0][0] of this result is used, parsed as an int and written into every row
            // added below.
            DataTable dtCAJERO = _MenuVentasControlador.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal, _CodSuc);
            // The DTO list is emptied first so it mirrors only this call, unlike the DataTable.
            if (Principal.ActivaSFE)
                _MaterialUsoProduccionDtos.Clear();

            string productoPaquete = "";
            string codCasileroPadreCombo = "";
            // These keep their values from one grid row to the next: a flavour parent sets
            // cantidadCombo and cantidadSabores, and the component rows after it divide by them.
            decimal cantidadCombo = 0;
            decimal cantidadSabores = 0;
            // Row 0 is the header, so data rows run from 1 to Rows - 1.
            for (int i = 1; i <= datagrid.Rows - 1; i++)
            {
                // Cleared on every row so the component scan below runs only in the iteration of a
                // combo parent without flavours.
                productoPaquete = "";
                String CODIGO_KITCHEN = datagrid.Cell(i, 14).Text;//Cod Casillero
                // Column 15 picks the case, and the hyphen test separates flavour combos from
                // plain ones. Any other marker, and a component without a flavour code, adds
                // nothing in its own iteration.
                if (datagrid.Cell(i, 15).Text.Trim() == "")
                {
                    DataTable ObtieneInsumosNecesariostemp = null;

                    #region CALCULO DE UNIDAD DE VENTA

                    // An empty or "U" unit takes the quantity as is; any other unit multiplies it
                    // by the factor in column 18, e.g. 2 with factor 0.5 gives 1.
                    double cantidad = Funciones.TipoDouble(datagrid.Cell(i, 2).Text);
                    if (datagrid.Cell(i, 17).Text.Trim() == "")
                        cantidad = datagrid.Cell(i, 2).SingleValue;
                    else if (datagrid.Cell(i, 17).Text.Trim() == "U")
                        cantidad = datagrid.Cell(i, 2).SingleValue;
                    else
                        cantidad = datagrid.Cell(i, 2).SingleValue * datagrid.Cell(i, 18).SingleValue;

                    #endregion CALCULO DE UNIDAD DE VENTA

                    // Column 1 of each returned row is read as the insumo code and column 2 as its
                    // quantity.
                    ObtieneInsumosNecesariostemp = _MenuVentasControlador
                                                     .ObtieneInsumosNecesariosSinCondicion(cantidad,
                                                                                           datagrid.Cell(i, 1).Text);
                    // b counts from 1, so Rows[b - 1] visits each result row once; an empty result
                    // adds nothing.
                    for (var b = 1; b <= ObtieneInsumosNecesariostemp.Rows.Count; b++)
                    {
                        DataRow drMATERIAL_USO_PRODUCCION_TEMPORAL
                            = dtMATERIAL_USO_PRODUCCION_TEMPORAL.NewRow();
                        drMATERIAL_USO_PRODUCCION_TEMPORAL["NRO_HABILITACION_CAJERO"]
                            = int.Parse(dtCAJERO.Rows[0][0].ToString());
                        drMATERIAL_USO_PRODUCCION_TEMPORAL["FACTURA"] = 0;
                        drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_PRODUCTO"] = datagrid.Cell(i, 1).Text;
                        drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_INSUMO"]
                            = ObtieneInsumosNecesariostemp.Rows[b - 1][1].ToString();
                        drMATERIAL_USO_PRODUCCION_TEMPORAL["CANTIDAD"]
                            = (decimal)TipoDouble(ObtieneInsumosNecesariostemp.Rows[b - 1][2].ToString());
                        // The production type follows the payment: "P" when a credit amount was
                        // recorded by llenarDatosProductosporEmpresa, else "V" when _Vale is set,
                        // else "F".
                        if (_CxCobrarEmpresa > 0)
                            drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_TIPO_PRODUCCION"] = "P";
                        else if (_Vale)
                            drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_TIPO_PRODUCCION"] = "V";
                        else
                            drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_TIPO_PRODUCCION"] = "F";
                        dtMATERIAL_USO_PRODUCCION_TEMPORAL.Rows.Add(drMATERIAL_USO_PRODUCCION_TEMPORAL);

                        if (Principal.ActivaSFE)
                        {
                            // Carries the same values as the DataTable row just added, plus the
                            // branch code.
                            MaterialUsoProduccionDto materialUsoProduccionDto = new MaterialUsoProduccionDto
                            {
                                NroHabilitacionCajero = int.Parse(dtCAJERO.Rows[0][0].ToString()),
                                Factura = 0,
                                CodProducto = datagrid.Cell(i, 1).Text,
                                CodInsumo = ObtieneInsumosNecesariostemp.Rows[b - 1][1].ToString(),
                                Cantidad = (decimal)TipoDouble(ObtieneInsumosNecesariostemp.Rows[b - 1][2].ToString()),
                                CodTipoProduccion = _CxCobrarEmpresa > 0 ? "P" : _Vale ? "V" : "F",
                                CodSucursal = _CodSuc
                            };
                            _MaterialUsoProduccionDtos.Add(materialUsoProduccionDto);
                        }
                    }
                }
                else if (datagrid.Cell(i, 15).Text == "1" && VerificaCodigoSabor(CODIGO_KITCHEN))
                {
                    // Keeps the part of the casillero code before the first hyphen, e.g. "12-3"
                    // gives "12", to look up how many flavours the combo is split into.
                    string Codcasillero = "";
                    DataTable dtCantidadSabores;
                    for (int X = 0; X < CODIGO_KITCHEN.Length; X++)
                    {
                        if (CODIGO_KITCHEN.Substring(X, 1) == "-")
                        {
                            X = CODIGO_KITCHEN.Length;
                        }
                        else
                        {
                            Codcasillero += CODIGO_KITCHEN.Substring(X, 1);
                        }
                    }
                    dtCantidadSabores
                        = _MenuVentasControlador.ObtieneCantidadSaboresMenuVentas(Codcasillero);
                    // With no result cantidadSabores keeps its previous value, which is 0 before
                    // the first flavour combo.
                    if (dtCantidadSabores.Rows.Count > 0)
                    {
                        cantidadSabores = Convert.ToInt32(dtCantidadSabores.Rows[0][0]);
                    }
                    // The parent itself adds no insumos; its quantity is spread over the component
                    // rows that follow it.
                    cantidadCombo = (decimal)datagrid.Cell(i, 2).SingleValue;
                }
                else if (datagrid.Cell(i, 15).Text == "2" && VerificaCodigoSabor(datagrid.Cell(i, 16).Text))
                {
                    DataTable ObtieneInsumosNecesariostemp = null;
                    // Each flavour gets an equal share, e.g. a combo quantity of 2 with 4 flavours
                    // asks for the insumos of 0.5 units. This needs a flavour parent with a
                    // nonzero count earlier in the grid, since decimal division by zero throws.
                    ObtieneInsumosNecesariostemp
                        = _MenuVentasControlador
                            .ObtieneInsumosNecesariosSinCondicion(Convert.ToDouble(cantidadCombo / cantidadSabores),
                                                                  datagrid.Cell(i, 1).Text);
                    for (var b = 1; b <= ObtieneInsumosNecesariostemp.Rows.Count; b++)
                    {
                        DataRow drMATERIAL_USO_PRODUCCION_TEMPORAL
                            = dtMATERIAL_USO_PRODUCCION_TEMPORAL.NewRow();
                        drMATERIAL_USO_PRODUCCION_TEMPORAL["NRO_HABILITACION_CAJERO"]
                            = int.Parse(dtCAJERO.Rows[0][0].ToString());
                        drMATERIAL_USO_PRODUCCION_TEMPORAL["FACTURA"] = 0;
                        drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_PRODUCTO"] = datagrid.Cell(i, 1).Text;
                        drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_INSUMO"]
                            = ObtieneInsumosNecesariostemp.Rows[b - 1][1].ToString();
                        drMATERIAL_USO_PRODUCCION_TEMPORAL["CANTIDAD"]
                            = (decimal)TipoDouble(ObtieneInsumosNecesariostemp.Rows[b - 1][2].ToString());
                        if (_CxCobrarEmpresa > 0)
                            drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_TIPO_PRODUCCION"] = "P";
                        else if (_Vale)
                            drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_TIPO_PRODUCCION"] = "V";
                        else
                            drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_TIPO_PRODUCCION"] = "F";
                        dtMATERIAL_USO_PRODUCCION_TEMPORAL.Rows.Add(drMATERIAL_USO_PRODUCCION_TEMPORAL);

                        if (Principal.ActivaSFE)
                        {
                            MaterialUsoProduccionDto materialUsoProduccionDto = new MaterialUsoProduccionDto
                            {
                                NroHabilitacionCajero = int.Parse(dtCAJERO.Rows[0][0].ToString()),
                                Factura = 0,
                                CodProducto = datagrid.Cell(i, 1).Text,
                                CodInsumo = ObtieneInsumosNecesariostemp.Rows[b - 1][1].ToString(),
                                Cantidad = (decimal)TipoDouble(ObtieneInsumosNecesariostemp.Rows[b - 1][2].ToString()),
                                CodTipoProduccion = _CxCobrarEmpresa > 0 ? "P" : _Vale ? "V" : "F",
                                CodSucursal = _CodSuc
                            };
                            _MaterialUsoProduccionDtos.Add(materialUsoProduccionDto);
                        }
                    }
                }
                else if (datagrid.Cell(i, 15).Text.Trim() == "1")
                {
                    // A combo without flavours: its code and casillero are kept so its components,
                    // matched on column 14, are expanded right below.
                    productoPaquete = datagrid.Cell(i, 1).Text;
                    codCasileroPadreCombo = datagrid.Cell(i, 14).Text;
                }
                if (productoPaquete != "")
                {
                    // Scans the whole grid, so components are found wherever they sit, before or
                    // after the parent.
                    for (int f = 1; f <= datagrid.Rows - 1; f++)
                    {
                        // Only the component's column 14 is trimmed before it is compared with the
                        // parent's code.
                        if (datagrid.Cell(f, 15).Text.Trim() == "2" &&
                            datagrid.Cell(f, 14).Text.Trim() == codCasileroPadreCombo)
                        {
                            #region CALCULO DE UNIDAD DE VENTA

                            DataTable ObtieneInsumosNecesariostemp = null;

                            // The quantity comes from parent row i, not from component f, so every
                            // component is scaled by the number of combos sold.
                            double cantidad = Funciones.TipoDouble(datagrid.Cell(i, 2).Text);
                            if (datagrid.Cell(i, 17).Text.Trim() == "")
                                cantidad = datagrid.Cell(i, 2).SingleValue;
                            else if (datagrid.Cell(i, 17).Text.Trim() == "U")
                                cantidad = datagrid.Cell(i, 2).SingleValue;
                            else
                                cantidad = datagrid.Cell(i, 2).SingleValue * datagrid.Cell(i, 18).SingleValue;

                            #endregion CALCULO DE UNIDAD DE VENTA

                            // Insumos are looked up for the component product f, but the rows are
                            // booked under the combo's code.
                            ObtieneInsumosNecesariostemp = _MenuVentasControlador
                                                             .ObtieneInsumosNecesariosSinCondicion(cantidad,
                                                                                                   datagrid.Cell(f,
                                                                                                                 1)
                                                                                                           .Text);
                            for (int b = 1; b <= ObtieneInsumosNecesariostemp.Rows.Count; b++)
                            {
                                DataRow drMATERIAL_USO_PRODUCCION_TEMPORAL
                                    = dtMATERIAL_USO_PRODUCCION_TEMPORAL.NewRow();
                                drMATERIAL_USO_PRODUCCION_TEMPORAL["NRO_HABILITACION_CAJERO"]
                                    = int.Parse(dtCAJERO.Rows[0][0].ToString());
                                drMATERIAL_USO_PRODUCCION_TEMPORAL["FACTURA"] = 0;
                                // The combo's code, the same value the DTO below reads from row i.
                                drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_PRODUCTO"] = productoPaquete;
                                drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_INSUMO"]
                                    = ObtieneInsumosNecesariostemp.Rows[b - 1][1].ToString();
                                drMATERIAL_USO_PRODUCCION_TEMPORAL["CANTIDAD"]
                                    = (decimal)TipoDouble(ObtieneInsumosNecesariostemp.Rows[b - 1][2].ToString());
                                if (_CxCobrarEmpresa > 0)
                                    drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_TIPO_PRODUCCION"] = "P";
                                else if (_Vale)
                                    drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_TIPO_PRODUCCION"] = "V";
                                else
                                    drMATERIAL_USO_PRODUCCION_TEMPORAL["COD_TIPO_PRODUCCION"] = "F";
                                dtMATERIAL_USO_PRODUCCION_TEMPORAL.Rows.Add(drMATERIAL_USO_PRODUCCION_TEMPORAL);
                                if (Principal.ActivaSFE)
                                {
                                    MaterialUsoProduccionDto materialUsoProduccionDto
                                        = new MaterialUsoProduccionDto
                                        {
                                            NroHabilitacionCajero = int.Parse(dtCAJERO.Rows[0][0].ToString()),
                                            Factura = 0,
                                            CodProducto = datagrid.Cell(i, 1).Text,
                                            CodInsumo = ObtieneInsumosNecesariostemp.Rows[b - 1][1].ToString(),
                                            Cantidad
                                                = (decimal)TipoDouble(ObtieneInsumosNecesariostemp.Rows[b - 1][2]
                                                                                         .ToString()),
                                            CodTipoProduccion = _CxCobrarEmpresa > 0 ? "P" : _Vale ? "V" : "F",
                                            CodSucursal = _CodSuc
                                        };
                                    _MaterialUsoProduccionDtos.Add(materialUsoProduccionDto);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the grid rows of one company (NIT in column 13) into _DgwDatos and adds their
        /// ICE, discount, listed and collected amounts into the company fields. The net amount goes
        /// into the credit, card or voucher total chosen by which payment argument is positive.
        /// These fields are only added to here, so they also carry whatever they held before the
        /// call.
        /// </summary>
        private void llenarDatosProductosporEmpresa(string nit, double tarjeta, double cxcobrar, double vales,
                                                    double DESCUENTO)
        {
            // Target row in _DgwDatos; it moves on only for copied rows, while j walks the source
            // grid.
            int i = 1;
            // With a table number set, every row is first given this NIT, so the loop below copies
            // all of them.
            if (nroMesa != 0)
            {
                //ESTA PARTE ES PARA DESPUES DE PASAR LA MESA Q ME TOCO AL CONSUMIDOR FINAL
                for (int j = 1; j < Grilla.Rows; j++) Grilla.Cell(j, 13).Text = nit;
            }
            for (int j = 1; j < Grilla.Rows; j++)
            {
                if (Grilla.Cell(j, 13).Text == nit)
                {
                    // Grows the target by one row per match so row i exists before its cells are
                    // written.
                    _DgwDatos.Rows = _DgwDatos.Rows + 1;
                    _DgwDatos.Cell(i, 1).Text = Grilla.Cell(j, 1).Text;
                    _DgwDatos.Cell(i, 2).Text = Grilla.Cell(j, 2).Text;
                    _DgwDatos.Cell(i, 3).Text = Grilla.Cell(j, 3).Text;
                    _DgwDatos.Cell(i, 4).Text = Grilla.Cell(j, 4).Text;
                    _DgwDatos.Cell(i, 5).Text = Grilla.Cell(j, 5).Text;
                    _DgwDatos.Cell(i, 6).Text = Grilla.Cell(j, 6).Text;
                    _DgwDatos.Cell(i, 7).Text = Grilla.Cell(j, 7).Text;
                    _DgwDatos.Cell(i, 8).Text = Grilla.Cell(j, 8).Text;
                    _DgwDatos.Cell(i, 9).Text = Grilla.Cell(j, 9).Text;
                    _DgwDatos.Cell(i, 10).Text = Grilla.Cell(j, 10).Text;
                    _DgwDatos.Cell(i, 11).Text = Grilla.Cell(j, 11).Text;
                    _DgwDatos.Cell(i, 12).Text = Grilla.Cell(j, 12).Text;
                    _DgwDatos.Cell(i, 13).Text = Grilla.Cell(j, 13).Text;
                    _DgwDatos.Cell(i, 14).Text = Grilla.Cell(j, 14).Text;
                    _DgwDatos.Cell(i, 15).Text = Grilla.Cell(j, 15).Text;
                    _DgwDatos.Cell(i, 16).Text = Grilla.Cell(j, 16).Text;
                    _DgwDatos.Cell(i, 17).Text = Grilla.Cell(j, 17).Text;
                    _DgwDatos.Cell(i, 18).Text = Grilla.Cell(j, 18).Text;
                    _DgwDatos.Cell(i, 19).Text = Grilla.Cell(j, 19).Text;
                    _DgwDatos.Cell(i, 20).Text = Grilla.Cell(j, 20).Text;

                    // ICE is summed at 5 decimals and rounded to 2 only after the loop.
                    double iceAux = Math.Round(Grilla.Cell(j, 19).SingleValue, 5, MidpointRounding.AwayFromZero);
                    _IceMontoEmpresa = _IceMontoEmpresa + iceAux;
                    _IceMontoEmpresa = Math.Round(_IceMontoEmpresa, 5, MidpointRounding.AwayFromZero);

                    // The line discount is Porcentaje percent of the column 5 amount, rounded to 5
                    // then 2 decimals, e.g. 45.50 at 10 gives 4.55.
                    double descuentoAux = Math.Round(Grilla.Cell(j, 5).SingleValue * TipoDouble(Porcentaje.Text) / 100
                                                   , 5, MidpointRounding.AwayFromZero);
                    descuentoAux = Math.Round(descuentoAux, 2, MidpointRounding.AwayFromZero);
                    // On the grid's last row the discount takes the rounding gap so the company
                    // total equals DESCUENTO, e.g. 1.00 wanted with 0.67 so far and 0.34 computed
                    // gives 0.33. This happens only when that last row belongs to this NIT.
                    if (j == Grilla.Rows - 1)
                        if (DESCUENTO != _DescuentoEmpresa + descuentoAux)
                            descuentoAux = Math.Round(DESCUENTO - _DescuentoEmpresa, 2,
                                                      MidpointRounding.AwayFromZero);
                    _DescuentoEmpresa = _DescuentoEmpresa + Math.Round(descuentoAux, 2, MidpointRounding.AwayFromZero);
                    _AnotadoEmpresa = _AnotadoEmpresa
                                    + Math.Round(Grilla.Cell(j, 5).SingleValue, 2, MidpointRounding.AwayFromZero);
                    // The collected amount per row is the amount less its discount, kept at 2
                    // decimals.
                    double cobrarAux = Math.Round(Grilla.Cell(j, 5).SingleValue, 2, MidpointRounding.AwayFromZero);
                    _CobradoEmpresas = Math.Round(_CobradoEmpresas + cobrarAux - descuentoAux, 2,
                                                  MidpointRounding.AwayFromZero);

                    // For a company other than _NitEmpresa, _EfectivoTercero follows that
                    // company's running collected total.
                    if (nit != _NitEmpresa) _EfectivoTercero = Math.Round(_CobradoEmpresas, 2, MidpointRounding.AwayFromZero);

                    // Change from Cambio_Descuento counts only for _NitEmpresa and is parsed again
                    // on every matching row.
                    CambioEmpresa = nit == _NitEmpresa ? Convert.ToDouble(Cambio_Descuento.Text) : 0;

                    // Only one bucket takes each row, tried in the order credit, card, voucher;
                    // with no positive argument none of them changes.
                    if (cxcobrar > 0)
                    {
                        _CxCobrarEmpresa = _CxCobrarEmpresa
                                         + Math.Round(cobrarAux - descuentoAux, 2, MidpointRounding.AwayFromZero);
                        _CxCobrarEmpresa = Math.Round(_CxCobrarEmpresa, 2, MidpointRounding.AwayFromZero);
                    }
                    else if (tarjeta > 0)
                    {
                        _TarjetaEmpresa = _TarjetaEmpresa
                                        + Math.Round(cobrarAux - descuentoAux, 2, MidpointRounding.AwayFromZero);
                        _TarjetaEmpresa = Math.Round(_TarjetaEmpresa, 2, MidpointRounding.AwayFromZero);
                    }
                    else if (vales > 0)
                    {
                        // Vouchers add the amount before discount, unlike credit and card, which
                        // add the net.
                        _ValesEmpresas = _ValesEmpresas + cobrarAux;
                        _ValesEmpresas = Math.Round(_ValesEmpresas, 2, MidpointRounding.AwayFromZero);
                    }

                    i++;
                }
            }

            // If the ICE total at 3 decimals ends in 5, 0.001 is added so the 2-decimal rounding
            // goes up, e.g. 1.235 gives 1235, 1235 % 10 = 5, and 1.236 rounds to 1.24.
            double toma1 = _IceMontoEmpresa;
            double toma = _IceMontoEmpresa * 1000;
            double resultado = toma % 10;
            if (resultado == 5)
                _IceMontoEmpresa = toma1 + 0.001;

            // Every total leaves this method at 2 decimals.
            _IceMontoEmpresa = Math.Round(_IceMontoEmpresa, 2, MidpointRounding.AwayFromZero);
            _AnotadoEmpresa = Math.Round(_AnotadoEmpresa, 2, MidpointRounding.AwayFromZero);
            _CobradoEmpresas = Math.Round(_CobradoEmpresas, 2, MidpointRounding.AwayFromZero);
            _DescuentoEmpresa = Math.Round(_DescuentoEmpresa, 2, MidpointRounding.AwayFromZero);
            _CxCobrarEmpresa = Math.Round(_CxCobrarEmpresa, 2, MidpointRounding.AwayFromZero);
            _TarjetaEmpresa = Math.Round(_TarjetaEmpresa, 2, MidpointRounding.AwayFromZero);
            _ValesEmpresas = Math.Round(_ValesEmpresas, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Returns 1 when every data row carries row 1's NIT in column 13, and 2 at the first row
        /// that differs; it never counts past two. A grid with at most one data row gives 1.
        /// </summary>
        private int facturaNumerodeEmpresas()
        {
            int i = 1;
            string empresa = Grilla.Cell(1, 13).Text;
            for (int j = 2; j < Grilla.Rows; j++)
            {
                if (empresa != Grilla.Cell(j, 13).Text)
                {
                    empresa = Grilla.Cell(j, 13).Text;
                    i++;
                    break;
                }
            }
            return i;
        }

        /// <summary>
        /// The company of dtDosificacion whose sale takes the once-per-sale credit receipt and
        /// balance: the active one (WC_TITULO1) when the sale holds products of it, otherwise the
        /// first one that does.
        /// </summary>
        private string EmpresaDelRecibo() => EmpresaDelRecibo(dtDosificacion, Grilla, Principal.WC_TITULO1);

        /// <summary>
        /// The same for any sale screen: the company of <paramref name="dosificacion"/> named
        /// <paramref name="activa"/> when <paramref name="grilla"/> (company NIT in column 13) holds
        /// products of it, otherwise the first one that does.
        /// </summary>
        internal static string EmpresaDelRecibo(DataTable dosificacion, Grid grilla, string activa)
        {
            // The outer loop walks dosificacion in its own order, so "first" means its first row
            // whose NIT appears in the grid, not the first grid row.
            string empresa = null;
            foreach (DataRow fila in dosificacion.Rows)
                for (int j = 1; j < grilla.Rows; j++)
                    if (grilla.Cell(j, 13).Text == fila["NIT"].ToString())
                    {
                        // A match on the active company wins at once, whatever matched before it.
                        if (fila["EMPRESA"].ToString() == activa) return activa;
                        if (empresa == null) empresa = fila["EMPRESA"].ToString();
                    }
            // When no company of the sale is found in dosificacion, the active name is returned
            // unchanged.
            return empresa ?? activa;
        }


        /// <summary>
        /// Adds one row per combo component to dtFACTUR_DETALLE_COMBO_ESPECIAL, linking it to its
        /// parent with the parent's quantity, the component's own quantity and its recipe id. Every
        /// parent marked "1", with or without flavours, is expanded by matching column 14 against
        /// components marked "2" anywhere in the grid.
        /// </summary>
        private void llenaFacturDetalleComboEspecial(string NUM_AUTORIZACION, DataTable dtFACTUR_DETALLE_COMBO_ESPECIAL,
                                                     Grid grilla)
        {
            //------Almacena productos con opcion combo-------
            string productoPaquete = "";
            // cantidadCombo and codCasillero are read only in the iteration that set them, since
            // the scan also needs productoPaquete from that same row.
            decimal cantidadCombo = 0;
            string codCasillero = "";
            // The DTO list is emptied first; the DataTable keeps any rows it already had.
            if (Principal.ActivaSFE)
                _FacturDetalleComboEspecialDtos.Clear();
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                productoPaquete = ""; // ESTO VALORES LOS RESETEA PARA Q NO TOME EL DATO TOTAL Y ME SUME MAL.
                if (grilla.Cell(i, 15).Text.Trim() == "1")
                {
                    productoPaquete = grilla.Cell(i, 1).Text;
                    cantidadCombo = (decimal)grilla.Cell(i, 2).SingleValue;
                    codCasillero = grilla.Cell(i, 14).Text;
                }
                if (productoPaquete != "")
                {
                    for (int f = 1; f <= grilla.Rows - 1; f++)
                    {
                        // Only the component side of column 14 is trimmed before comparing.
                        if (grilla.Cell(f, 15).Text.Trim() == "2" && grilla.Cell(f, 14).Text.Trim() == codCasillero)
                        {
                            // Recipe id of the component product, stored in both the DataTable row
                            // and the DTO.
                            int idReceta = _MenuVentasControlador
                                             .ObtieneIdReceta(grilla.Cell(f, 1).Text);
                            DataRow drFACTUR_DETALLE_COMBO_ESPECIAL = dtFACTUR_DETALLE_COMBO_ESPECIAL.NewRow();
                            drFACTUR_DETALLE_COMBO_ESPECIAL["COD_PRODUCTO_COMBO"] = productoPaquete;
                            drFACTUR_DETALLE_COMBO_ESPECIAL["ID_RECETA"] = idReceta;
                            drFACTUR_DETALLE_COMBO_ESPECIAL["COD_PRODUCTO"] = grilla.Cell(f, 1).Text;
                            drFACTUR_DETALLE_COMBO_ESPECIAL["CANTIDAD_COMBO"] = cantidadCombo;
                            drFACTUR_DETALLE_COMBO_ESPECIAL["CANTIDAD"] = (decimal)grilla.Cell(f, 2).SingleValue;
                            drFACTUR_DETALLE_COMBO_ESPECIAL["NUM_AUTORIZACION"] = NUM_AUTORIZACION;
                            drFACTUR_DETALLE_COMBO_ESPECIAL["FACTURA"] = 0;
                            drFACTUR_DETALLE_COMBO_ESPECIAL["COMANDA"] = 0;
                            drFACTUR_DETALLE_COMBO_ESPECIAL["COD_SUCURSAL"] = _CodSuc;

                            dtFACTUR_DETALLE_COMBO_ESPECIAL.Rows.Add(drFACTUR_DETALLE_COMBO_ESPECIAL);
                            if (Principal.ActivaSFE)
                            {
                                FacturDetalleComboEspecialDto facturDetalleComboEspecialDto
                                    = new FacturDetalleComboEspecialDto
                                    {
                                        CodProductoCombo = productoPaquete,
                                        IdReceta = idReceta,
                                        CodProducto = grilla.Cell(f, 1).Text,
                                        CantidadCombo = cantidadCombo,
                                        Cantidad = (decimal)grilla.Cell(f, 2).SingleValue,
                                        NumAutorizacion = NUM_AUTORIZACION,
                                        Factura = 0,
                                        Comanda = 0,
                                        CodSucursal = _CodSuc,
                                        Fecha = _FechaHoraServidor
                                    };
                                _FacturDetalleComboEspecialDtos.Add(facturDetalleComboEspecialDto);
                            }
                        }
                    }
                }
            }

            //Para validar Facturación electrónica se agregar el FacturDetalleComboEspecial
            if (Principal.ActivaSFE)
            {
                // With SFE on and no combos in the sale, one placeholder DTO with empty codes and
                // zero amounts is added, so the list is never empty. It takes Principal.WC_SUC as
                // its branch, and no DataTable row is written for it.
                if (_FacturDetalleComboEspecialDtos.Count == 0)
                {
                    FacturDetalleComboEspecialDto facturDetalleComboEspecialDto
                        = new FacturDetalleComboEspecialDto
                        {
                            NumAutorizacion = "",
                            Cantidad = 0,
                            CantidadCombo = 0,
                            CodProducto = "",
                            CodSucursal = Principal.WC_SUC,
                            CodProductoCombo = "",
                            Comanda = 0,
                            Factura = 0,
                            Fecha = _FechaHoraServidor,
                            IdReceta = 0
                        };
                    _FacturDetalleComboEspecialDtos.Add(facturDetalleComboEspecialDto);
                }
            }
        }

        /// <summary>
        /// Returns true when the code contains a hyphen, which is how the other methods tell
        /// flavour combos apart.
        /// </summary>
        private bool VerificaCodigoSabor(string codigoPadre2)
        {
            bool resultado = false;
            string Codcasillero = "";
            for (int X = 0; X < codigoPadre2.Length; X++)
            {
                if (codigoPadre2.Substring(X, 1) == "-")
                {
                    // Moving X to the length ends the loop at the first hyphen.
                    X = codigoPadre2.Length;
                    resultado = true;
                }
                else
                {
                    Codcasillero += codigoPadre2.Substring(X, 1);
                }
            }
            return resultado;
        }

        /// <summary>
        /// Adds one invoice detail row per plain product, combo parent without flavours and flavour
        /// component; flavour parents and components without flavours add none. label12 picks the
        /// discount mode: "Porcentaje (%)" takes Porcentaje percent of column 5, and "Descuento"
        /// spreads the amount in Porcentaje by each line's share of txtTotal. The last grid row
        /// takes the remainders of the sale discount and of _CobradoEmpresas. A second pass then
        /// makes the ICE column match _IceMontoEmpresa.
        /// </summary>
        private void llenaFacturDetalle(string NUM_AUTORIZACION, DataTable dtFACTUR_DETALLE, Grid grilla)
        {
            decimal cantidadSabores = 0;
            decimal cantidadCombo = 0;
            decimal cantidadTotal = 0;
            decimal totalCobrado = 0;
            decimal anotadoCombo = 0;
            decimal descuentoAcum = 0;
            // Total discount of the sale as shown on screen, total less net; the last line takes
            // whatever the earlier lines left of it.
            double DescuentoGrilla = Math.Round(Convert.ToDouble(txtTotal.Text) - Convert.ToDouble(Total_Neto.Text), 2,
                                                MidpointRounding.AwayFromZero);
            DataTable dtCantidadSabores = new DataTable();
            // Reset here; the loop keeps the running ICE sum and the code and grid position of the
            // last row with ICE, for the adjustment pass.
            AjusteSumaIce = 0;
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                string CODIGO_KITCHEN = grilla.Cell(i, 14).Text;//Cod Casillero

                // A flavour parent writes no detail row; it only sets the quantity, flavour count,
                // net and listed amounts its components share.
                if (grilla.Cell(i, 15).Text == "1" && VerificaCodigoSabor(CODIGO_KITCHEN))
                {
                    string Codcasillero = "";
                    for (int X = 0; X < CODIGO_KITCHEN.Length; X++)
                    {
                        if (CODIGO_KITCHEN.Substring(X, 1) == "-")
                        {
                            X = CODIGO_KITCHEN.Length;
                        }
                        else
                        {
                            Codcasillero += CODIGO_KITCHEN.Substring(X, 1);
                        }
                    }
                    dtCantidadSabores
                        = _MenuVentasControlador.ObtieneCantidadSaboresMenuVentas(Codcasillero);
                    if (dtCantidadSabores.Rows.Count > 0)
                    {
                        cantidadSabores = Convert.ToInt32(dtCantidadSabores.Rows[0][0]);
                    }
                    cantidadCombo = (decimal)grilla.Cell(i, 2).SingleValue;
                    // Amount collected for the combo after its discount, later split
                    // per flavour. For example, 1 × 30.00 with 10 % gives 27.00, so 9.00 each
                    // across 3 flavours.
                    cantidadTotal = (decimal)grilla.Cell(i, 2).SingleValue
                                  * (decimal)grilla.Cell(i, 4).SingleValue
                                  - (label12.Text == "Descuento"
                                         ? Decimal.Round((decimal)grilla.Cell(i, 2).SingleValue
                                                         * (decimal)grilla.Cell(i, 4).SingleValue
                                                         / Convert.ToDecimal(txtTotal.Text)
                                                         * Convert.ToDecimal(Porcentaje.Text), 2,
                                                         MidpointRounding.AwayFromZero)
                                         : Decimal.Round((decimal)(grilla.Cell(i, 5).SingleValue
                                                                 * TipoDouble(Porcentaje.Text) / 100), 2,
                                                         MidpointRounding.AwayFromZero));

                    // Listed combo amount before discount, split evenly among the flavours below.
                    anotadoCombo = (decimal)grilla.Cell(i, 2).SingleValue * (decimal)grilla.Cell(i, 4).SingleValue;
                }
                else if (grilla.Cell(i, 15).Text == "2" && VerificaCodigoSabor(grilla.Cell(i, 16).Text))
                {
                    int idReceta = _MenuVentasControlador
                                     .ObtieneIdReceta(Grilla.Cell(i, 1).Text);

                    DataRow drFACTUR_DETALLE = dtFACTUR_DETALLE.NewRow();
                    #region [ General ]
                    drFACTUR_DETALLE["ID_RECETA"] = idReceta;
                    drFACTUR_DETALLE["COD_PRODUCTO"] = grilla.Cell(i, 1).Text;
                    #endregion
                    #region [ Calculo de cantidad ]
                    // Empty or "U" uses the split quantity as is. Any other unit multiplies it by
                    // the factor in column 18.
                    if (grilla.Cell(i, 17).Text.Trim() == "")
                        drFACTUR_DETALLE["CANTIDAD"] = cantidadCombo / cantidadSabores;
                    else if (grilla.Cell(i, 17).Text.Trim() == "U")
                        drFACTUR_DETALLE["CANTIDAD"] = cantidadCombo / cantidadSabores;
                    else
                        drFACTUR_DETALLE["CANTIDAD"] = cantidadCombo / cantidadSabores
                                                    * (decimal)grilla.Cell(i, 18).SingleValue;
                    #endregion
                    #region [ Calculo de Precio ]
                    // e.g. 30.00 listed over 3 flavours gives 10.00 each.
                    drFACTUR_DETALLE["ANOTADO"] = anotadoCombo / cantidadSabores;
                    // On the last grid row, discount and collected amount are the remainders of
                    // the sale totals, so the columns add up after rounding. This applies only
                    // when the last grid row itself writes a detail row.
                    if (i == grilla.Rows - 1)
                    {
                        drFACTUR_DETALLE["DESCUENTO"] = Math.Round((decimal)DescuentoGrilla - descuentoAcum, 2,
                                                                   MidpointRounding.AwayFromZero);
                        // _CobradoEmpresas is the collected total built by
                        // llenarDatosProductosporEmpresa, so that method has to have run for this
                        // sale.
                        drFACTUR_DETALLE["COBRADO"] = Math.Round((decimal)_CobradoEmpresas - totalCobrado, 2,
                                                                 MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        decimal descuento = 0;
                        // Each mode is checked on its own; with any other label text no discount
                        // is written.
                        if (label12.Text == "Porcentaje (%)")
                        {
                            descuento = Convert.ToDecimal(grilla.Cell(i, 5).SingleValue * TipoDouble(Porcentaje.Text) / 100);
                            descuento = Math.Round(descuento, 2, MidpointRounding.AwayFromZero);
                            drFACTUR_DETALLE["DESCUENTO"] = descuento;
                            descuentoAcum += descuento;
                        }

                        if (label12.Text == "Descuento")
                        {
                            // In this mode Porcentaje holds an amount, shared by the line's part
                            // of txtTotal, e.g. 10.00 listed of a 100.00 total with 5.00 off gives
                            // 0.50.
                            descuento = (Convert.ToDecimal(drFACTUR_DETALLE["ANOTADO"]) / Convert.ToDecimal(txtTotal.Text)) * Convert.ToDecimal(Porcentaje.Text);
                            descuento = Math.Round(descuento, 2, MidpointRounding.AwayFromZero);
                            drFACTUR_DETALLE["DESCUENTO"] = descuento;
                            descuentoAcum += descuento;
                        }
                        // The collected share comes from the parent's net amount, so the
                        // component's own discount is not taken off again, e.g. 27.00 over 3 gives
                        // 9.00.
                        decimal cobrar = cantidadTotal / cantidadSabores;
                        cobrar = Math.Round(cobrar, 2, MidpointRounding.AwayFromZero);
                        drFACTUR_DETALLE["COBRADO"] = cobrar;
                        totalCobrado += cobrar;
                    }
                    #endregion
                    #region [ Datos adicionales ]
                    drFACTUR_DETALLE["NUM_AUTORIZACION"] = NUM_AUTORIZACION;
                    drFACTUR_DETALLE["FACTURA"] = 0;
                    drFACTUR_DETALLE["COMANDA"] = 0;
                    drFACTUR_DETALLE["COD_SUCURSAL"] = _CodSuc;
                    drFACTUR_DETALLE["ICE"] = (decimal)grilla.Cell(i, 19).SingleValue;

                    // Each row with ICE overwrites the code and position, so the adjustment later
                    // lands on the last such row.
                    if ((decimal)grilla.Cell(i, 19).SingleValue > 0)
                    {
                        AjusteCodProdIce = grilla.Cell(i, 1).Text;
                        // Added unrounded here, while plain rows add it at 2 decimals.
                        AjusteSumaIce += (decimal)grilla.Cell(i, 19).SingleValue;
                        AjusteposicionIce = i;
                    }
                    #endregion
                    dtFACTUR_DETALLE.Rows.Add(drFACTUR_DETALLE);
                }
                else if (grilla.Cell(i, 15).Text.Trim() != "2")
                {
                    // Covers plain products and combo parents without flavours; a component
                    // without a flavour code reaches no branch and writes no row.
                    int idReceta = _MenuVentasControlador
                                     .ObtieneIdReceta(Grilla.Cell(i, 1).Text);
                    DataRow drFACTUR_DETALLE = dtFACTUR_DETALLE.NewRow();
                    #region [ General ]
                    drFACTUR_DETALLE["ID_RECETA"] = idReceta;
                    drFACTUR_DETALLE["COD_PRODUCTO"] = grilla.Cell(i, 1).Text;
                    #endregion
                    #region [ Calculo de cantidad ]
                    if (grilla.Cell(i, 17).Text.Trim() == "")
                        drFACTUR_DETALLE["CANTIDAD"] = (decimal)grilla.Cell(i, 2).SingleValue;
                    else if (grilla.Cell(i, 17).Text.Trim() == "U")
                        drFACTUR_DETALLE["CANTIDAD"] = (decimal)grilla.Cell(i, 2).SingleValue;
                    else
                        drFACTUR_DETALLE["CANTIDAD"] = (decimal)grilla.Cell(i, 2).SingleValue
                                                    * (decimal)grilla.Cell(i, 18).SingleValue;
                    #endregion
                    #region [ Calculo de Precio ]
                    // Listed amount is quantity times unit price, e.g. 3 × 12.50 = 37.50.
                    drFACTUR_DETALLE["ANOTADO"] = (decimal)grilla.Cell(i, 2).SingleValue
                                                * (decimal)grilla.Cell(i, 4).SingleValue;
                    // Same remainder rule as for flavour components.
                    if (i == grilla.Rows - 1)
                    {
                        drFACTUR_DETALLE["DESCUENTO"] = Math.Round((decimal)DescuentoGrilla - descuentoAcum, 2,
                                                                   MidpointRounding.AwayFromZero);
                        drFACTUR_DETALLE["COBRADO"] = Math.Round((decimal)_CobradoEmpresas - totalCobrado, 2,
                                                                 MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        decimal descuento = 0;

                        
                        if (label12.Text == "Porcentaje (%)")
                        {
                            descuento = (decimal)(grilla.Cell(i, 5).SingleValue * TipoDouble(Porcentaje.Text) / 100);
                            descuento = Math.Round(descuento, 2, MidpointRounding.AwayFromZero);
                            drFACTUR_DETALLE["DESCUENTO"] = descuento;
                            descuentoAcum += descuento;
                        }

                        if (label12.Text == "Descuento")
                        {
                            descuento = (Convert.ToDecimal(drFACTUR_DETALLE["ANOTADO"]) / Convert.ToDecimal(txtTotal.Text)) * Convert.ToDecimal(Porcentaje.Text);
                            descuento = Math.Round(descuento, 2, MidpointRounding.AwayFromZero);
                            drFACTUR_DETALLE["DESCUENTO"] = descuento;
                            descuentoAcum += descuento;
                        }

                        // Collected is listed less this line's discount, e.g. 37.50 less 3.75
                        // gives 33.75; with no discount mode matched it is the full listed amount.
                        decimal cobrar = (decimal)grilla.Cell(i, 2).SingleValue
                                       * (decimal)grilla.Cell(i, 4).SingleValue
                                       - descuento;

                        cobrar = Math.Round(cobrar, 2, MidpointRounding.AwayFromZero);
                        drFACTUR_DETALLE["COBRADO"] = cobrar;
                        totalCobrado += cobrar;
                    }
                    #endregion
                    #region [ Datos adicionales ]
                    drFACTUR_DETALLE["NUM_AUTORIZACION"] = NUM_AUTORIZACION;
                    drFACTUR_DETALLE["FACTURA"] = 0;
                    drFACTUR_DETALLE["COMANDA"] = 0;
                    drFACTUR_DETALLE["COD_SUCURSAL"] = _CodSuc;
                    drFACTUR_DETALLE["ICE"] = (decimal)grilla.Cell(i, 19).SingleValue;

                    if ((decimal)grilla.Cell(i, 19).SingleValue > 0)
                    {
                        AjusteCodProdIce = grilla.Cell(i, 1).Text;
                        AjusteSumaIce += Math.Round((decimal)grilla.Cell(i, 19).SingleValue, 2,
                                                    MidpointRounding.AwayFromZero);
                        AjusteposicionIce = i;
                    }
                    #endregion
                    dtFACTUR_DETALLE.Rows.Add(drFACTUR_DETALLE);
                }
            }

            #region Ajuste Del Ice

            // dtProductos is a copy in which non-"U" rows are reset to the raw grid quantity
            // instead of the unit-converted one, for the SFE DTOs. Matching follows only the grid
            // rows that produced a detail row.
            DataTable dtProductos = new DataTable();
            // Copied after every detail row is written, so both tables start with the same rows
            // and ICE values.
            dtProductos = dtFACTUR_DETALLE.Copy();
            AjusteSumaIce2 = 0;
            // Index of the detail row made from grid row i; it moves only when that grid row wrote
            // one.
            int fila = -1;
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                // Repeats the branch conditions of the loop above so fila stays in step with the
                // rows actually written.
                bool filaEscrita = !(grilla.Cell(i, 15).Text == "1" && VerificaCodigoSabor(grilla.Cell(i, 14).Text))
                                   && ((grilla.Cell(i, 15).Text == "2" && VerificaCodigoSabor(grilla.Cell(i, 16).Text))
                                       || grilla.Cell(i, 15).Text.Trim() != "2");
                if (filaEscrita)
                    fila++;
                if (filaEscrita && grilla.Cell(i, 15).Text.Trim() != "2")
                {
                    // The quantity is replaced only when the product code at that index matches
                    // the grid row.
                    if (grilla.Cell(i, 17).Text.Trim() != "U" && dtProductos.Rows[fila]["COD_PRODUCTO"].ToString() == grilla.Cell(i, 1).Text)
                        dtProductos.Rows[fila]["CANTIDAD"] = (decimal)grilla.Cell(i, 2).SingleValue;
                }
                // At the last grid row with ICE, if the 2-decimal ICE sum differs from
                // _IceMontoEmpresa, that row's ICE becomes _IceMontoEmpresa less the rounded ICE
                // of all earlier grid rows, e.g. 1.24 less 0.50 and 0.37 gives 0.37. Only
                // dtFACTUR_DETALLE gets the new value.
                if (filaEscrita && AjusteposicionIce == i && AjusteCodProdIce == dtFACTUR_DETALLE.Rows[fila]["COD_PRODUCTO"].ToString())
                {
                    double ajusteice = Math.Round((double)AjusteSumaIce, 2,
                                                  MidpointRounding.AwayFromZero);
                    if (_IceMontoEmpresa != ajusteice)
                    {
                        decimal ajusteice2 = (decimal)_IceMontoEmpresa - AjusteSumaIce2;
                        dtFACTUR_DETALLE.Rows[fila]["ICE"] = ajusteice2;
                    }
                }
                // Added after the check, so at row i it holds only the rows before i, including
                // rows that wrote no detail.
                AjusteSumaIce2 += Math.Round((decimal)grilla.Cell(i, 19).SingleValue, 2,
                                             MidpointRounding.AwayFromZero);
            }
            // The DTO builder gets both tables: the adjusted ICE from one, the raw grid quantities
            // from the other.
            if (Principal.ActivaSFE)
            {
                LlenafacturDetalleDto(dtFACTUR_DETALLE, dtProductos);
            }
            #endregion Ajuste del ice
        }
    }
}
