/*
 * Builds the rows that record a sale from the FlexCell sale grid: ingredient consumption per
 * product, per-company copies of products with running company totals, combo component rows, and
 * invoice detail rows that split amount, discount and charged value. Column 15 classifies each
 * grid row: blank for a plain product, "1" for a parent and "2" for a child. A child is tied to
 * its parent through column 14, and a parent whose code contains '-' is a flavor group rather than
 * a combo. Quantities are scaled by porcentajeVenta. When ActivaSFE is set, the methods also
 * rebuild matching DTO lists next to the DataTable rows. The methods read grid cells and form
 * controls directly, so the grid and the total, discount and label controls must hold the current
 * sale when they are called.
 */
#pragma warning disable SORBN // Remove useless .ToString()
#pragma warning disable SORBN_1 // Remove useless .ToString()
#pragma warning disable SORBN_2 // Remove useless .ToString()
#pragma warning disable SORBN_3 // Remove useless .ToString()
#pragma warning disable SORBN_4 // Remove useless .ToString()
#pragma warning disable SORBN_5 // Remove useless .ToString()
#pragma warning disable SORBN_6 // Remove useless .ToString()

using System;
using CommonClass;
using DataAccessLayer.Pocos.Facturacion_SFE;
using System.Windows.Forms;
using VelleLio.Alratia;
using System.Data;


#pragma warning disable 108

namespace VelleLio.Alratia
{
    public partial class CamFacturarExpress : Form
    {
        /// <summary>
        /// For each grid row, asks the controller for the ingredients its quantity consumes and
        /// appends one row per ingredient, plus one DTO when ActivaSFE is set. Plain rows use their
        /// own quantity. A flavor parent only records its flavor count and quantity, and each
        /// flavor child then uses an equal share of that quantity. Any other parent row is a combo:
        /// every child row with the same column-14 code is expanded, using the parent's quantity,
        /// and the result is booked under the parent's product code.
        /// </summary>
        private void llenarMaterialUsoProduccion(DataTable dtMATERIAL_USO_PRODUCCION_TEMPORAL, FlexCell.Grid datagrid)
        {
            // The first cell of this result is parsed as an int for every row added below, so the
            // query must return at least one row whose first column holds an integer.
            DataTable cajeroNroHabilitacion = _MenuVentasControlador.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal, _CodSuc);

            // The DTO list is cleared so that calling this method again for the same sale does not
            // duplicate entries.
            if (ActivaSFE)
                _MaterialUsoProduccionSecInvDtos.Clear();

            string codigoPadre = "";
            string codigoPadre2 = "";
            // padreCantidad and padresCantidad are not reset per row. A flavor parent sets them
            // and the later child rows read them, so children must come after their parent in grid
            // order.
            decimal padreCantidad = 0;
            decimal padresCantidad = 0;

            // Row 0 is the grid header, so data rows run from 1 to Rows - 1.
            for (int i = 1; i <= datagrid.Rows - 1; i++)
            {
                codigoPadre = "";
                string codigoPadree = datagrid.Cell(i, 14).Text;
                if (datagrid.Cell(i, 15).Text.Trim() == "")
                {
                    DataTable dtInsumos = null;
                    double cantidad = CommonClass.Funciones.TipoDouble(datagrid.Cell(i, 2).Text) * porcentajeVenta;
                    // Column 17 sets the unit. Blank or "U" means quantity × porcentajeVenta. Any
                    // other value also multiplies by the column-18 factor, e.g. 2 × 1.0 × 12 = 24.
                    if (datagrid.Cell(i, 17).Text.Trim() == "")
                        cantidad = datagrid.Cell(i, 2).SingleValue * porcentajeVenta;
                    else
                    {
                        if (datagrid.Cell(i, 17).Text.Trim() == "U")
                            cantidad = datagrid.Cell(i, 2).SingleValue * porcentajeVenta;
                        else
                            cantidad = datagrid.Cell(i, 2).SingleValue * porcentajeVenta * datagrid.Cell(i, 18).SingleValue;
                    }

                    // Column 1 holds the product code. In each returned row, column 1 is the
                    // ingredient code, column 2 the quantity and column 4 the inventory section.
                    dtInsumos = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(cantidad, datagrid.Cell(i, 1).Text);
                    // k is 1-based, so each ingredient is read from row k - 1.
                    for (int k = 1; k <= dtInsumos.Rows.Count; k++)
                    {
                        DataRow myDataRow = dtMATERIAL_USO_PRODUCCION_TEMPORAL.NewRow();
                        myDataRow["NRO_HABILITACION_CAJERO"] = int.Parse(cajeroNroHabilitacion.Rows[0][0].ToString());
                        myDataRow["FACTURA"] = 0;
                        myDataRow["COD_PRODUCTO"] = datagrid.Cell(i, 1).Text;
                        myDataRow["COD_INSUMO"] = dtInsumos.Rows[k - 1][1].ToString();
                        myDataRow["CANTIDAD"] = (decimal)TipoDouble(dtInsumos.Rows[k - 1][2].ToString());
                        // The production type is "P" when the company receivable total is
                        // positive, otherwise "V" for a voucher sale, otherwise "F". The DTO below
                        // applies the same rule.
                        if (_CxCobrarEmpresa > 0)
                            myDataRow["COD_TIPO_PRODUCCION"] = "P";
                        else
                            if (_Vale)
                            myDataRow["COD_TIPO_PRODUCCION"] = "V";
                        else
                            myDataRow["COD_TIPO_PRODUCCION"] = "F";
                        myDataRow["COD_SECCION_INVENT"] = dtInsumos.Rows[k - 1][4].ToString();
                        dtMATERIAL_USO_PRODUCCION_TEMPORAL.Rows.Add(myDataRow);
                        if (ActivaSFE)
                        {
                            // The DTO carries the same values as the DataRow, plus the branch
                            // code.
                            MaterialUsoProduccionSecInvDto ff = new MaterialUsoProduccionSecInvDto
                            {
                                NroHabilitacionCajero = int.Parse(cajeroNroHabilitacion.Rows[0][0].ToString()),
                                Factura = 0,
                                CodProducto = datagrid.Cell(i, 1).Text,
                                CodInsumo = dtInsumos.Rows[k - 1][1].ToString(),
                                Cantidad = (decimal)TipoDouble(dtInsumos.Rows[k - 1][2].ToString()),
                                CodTipoProduccion = _CxCobrarEmpresa > 0 ? "P" : (_Vale ? "V" : "F"),
                                CodSucursal = _CodSuc,
                                CodSeccionInvent = dtInsumos.Rows[k - 1][4].ToString()
                            };
                            _MaterialUsoProduccionSecInvDtos.Add(ff);
                        }
                    }

                }
                else
                if (datagrid.Cell(i, 15).Text == "1" && VerificaCodigoSabor(codigoPadree))
                {
                    // Collects the characters before the first '-' in the group code, e.g. "12-3"
                    // gives "12". Setting j to Length ends the loop.
                    string codSabor = "";
                    for (int j = 0; j < codigoPadree.Length; j++)
                    {
                        if (codigoPadree.Substring(j, 1) == "-")
                        {
                            j = codigoPadree.Length;
                        }
                        else
                        {
                            codSabor = codSabor + codigoPadree.Substring(j, 1);
                        }
                    }
                    DataTable cant = _MenuVentasControlador.ObtieneCantidadSaboresMenuVentas(codSabor);
                    // If the query returns no row, padresCantidad keeps its previous value, which
                    // is 0 before any flavor parent has been seen.
                    if (cant.Rows.Count > 0)
                    {
                        padresCantidad = Convert.ToInt32(cant.Rows[0][0]);
                    }

                    // The parent's quantity is kept so that each of its flavor children can take a
                    // share of it.
                    padreCantidad = (decimal)datagrid.Cell(i, 2).SingleValue;
                }
                else
                if (datagrid.Cell(i, 15).Text == "2" && VerificaCodigoSabor(datagrid.Cell(i, 16).Text))
                {

                    DataTable dtInsumos = null;
                    // Each flavor child consumes the parent quantity divided by the flavor count.
                    // For example, 2 parents with 4 flavors at porcentajeVenta 1 gives 0.5 per
                    // child. If padresCantidad is still 0 here, the decimal division throws
                    // DivideByZeroException.
                    dtInsumos = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(Convert.ToDouble(padreCantidad / padresCantidad) * porcentajeVenta, datagrid.Cell(i, 1).Text);
                    for (int k = 1; k <= dtInsumos.Rows.Count; k++)
                    {
                        DataRow myDataRow = dtMATERIAL_USO_PRODUCCION_TEMPORAL.NewRow();
                        myDataRow["NRO_HABILITACION_CAJERO"] = int.Parse(cajeroNroHabilitacion.Rows[0][0].ToString());
                        myDataRow["FACTURA"] = 0;
                        // Flavor children are booked under their own product code, unlike combo
                        // components below.
                        myDataRow["COD_PRODUCTO"] = datagrid.Cell(i, 1).Text;
                        myDataRow["COD_INSUMO"] = dtInsumos.Rows[k - 1][1].ToString();
                        myDataRow["CANTIDAD"] = (decimal)TipoDouble(dtInsumos.Rows[k - 1][2].ToString());
                        if (_CxCobrarEmpresa > 0)
                            myDataRow["COD_TIPO_PRODUCCION"] = "P";
                        else
                            if (_Vale)
                            myDataRow["COD_TIPO_PRODUCCION"] = "V";
                        else
                            myDataRow["COD_TIPO_PRODUCCION"] = "F";
                        myDataRow["COD_SECCION_INVENT"] = dtInsumos.Rows[k - 1][4].ToString();
                        dtMATERIAL_USO_PRODUCCION_TEMPORAL.Rows.Add(myDataRow);
                        if (ActivaSFE)
                        {
                            MaterialUsoProduccionSecInvDto ff = new MaterialUsoProduccionSecInvDto
                            {
                                NroHabilitacionCajero = int.Parse(cajeroNroHabilitacion.Rows[0][0].ToString()),
                                Factura = 0,
                                CodProducto = datagrid.Cell(i, 1).Text,
                                CodInsumo = dtInsumos.Rows[k - 1][1].ToString(),
                                Cantidad = (decimal)TipoDouble(dtInsumos.Rows[k - 1][2].ToString()),
                                CodTipoProduccion = _CxCobrarEmpresa > 0 ? "P" : (_Vale ? "V" : "F"),
                                CodSucursal = _CodSuc,
                                CodSeccionInvent = dtInsumos.Rows[k - 1][4].ToString()
                            };
                            _MaterialUsoProduccionSecInvDtos.Add(ff);
                        }
                    }

                } else
                if (datagrid.Cell(i, 15).Text.Trim() == "1") {
                    // This is a combo parent: a "1" row whose column-14 code has no '-'.
                    // codigoPadre2 is the key used to find its children.
                    codigoPadre = datagrid.Cell(i, 1).Text;
                    codigoPadre2 = codigoPadree;
                }

                if (codigoPadre != "")
                {
                    // The whole grid is scanned, so children are found wherever they sit relative
                    // to the parent.
                    for (int j = 1; j <= datagrid.Rows - 1; j++)
                    {
                        if (datagrid.Cell(j, 15).Text.Trim() == "2" && datagrid.Cell(j, 14).Text.Trim() == codigoPadre2)
                        {
                            DataTable dtInsumos = null;
                            // The quantity comes from the parent row i, including its unit
                            // columns, so each component consumes as many units as the combo was
                            // sold.
                            double cantidad = CommonClass.Funciones.TipoDouble(datagrid.Cell(i, 2).Text) * porcentajeVenta;
                            if (datagrid.Cell(i, 17).Text.Trim() == "")
                                cantidad = datagrid.Cell(i, 2).SingleValue * porcentajeVenta;
                            else
                            {
                                if (datagrid.Cell(i, 17).Text.Trim() == "U")
                                    cantidad = datagrid.Cell(i, 2).SingleValue * porcentajeVenta;
                                else
                                    cantidad = datagrid.Cell(i, 2).SingleValue * porcentajeVenta * datagrid.Cell(i, 18).SingleValue;

                            }
                            // Ingredients are looked up for the child product j, but the rows
                            // below record the combo parent's code.
                            dtInsumos = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(cantidad, datagrid.Cell(j, 1).Text);
                            for (int k = 1; k <= dtInsumos.Rows.Count; k++)
                            {
                                DataRow myDataRow = dtMATERIAL_USO_PRODUCCION_TEMPORAL.NewRow();
                                myDataRow["NRO_HABILITACION_CAJERO"] = int.Parse(cajeroNroHabilitacion.Rows[0][0].ToString());
                                myDataRow["FACTURA"] = 0;
                                myDataRow["COD_PRODUCTO"] = codigoPadre;
                                myDataRow["COD_INSUMO"] = dtInsumos.Rows[k - 1][1].ToString();
                                myDataRow["CANTIDAD"] = (decimal)TipoDouble(dtInsumos.Rows[k - 1][2].ToString());
                                if (_CxCobrarEmpresa > 0)
                                    myDataRow["COD_TIPO_PRODUCCION"] = "P";
                                else
                                    if (_Vale)
                                    myDataRow["COD_TIPO_PRODUCCION"] = "V";
                                else
                                    myDataRow["COD_TIPO_PRODUCCION"] = "F";
                                myDataRow["COD_SECCION_INVENT"] = dtInsumos.Rows[k - 1][4].ToString();
                                dtMATERIAL_USO_PRODUCCION_TEMPORAL.Rows.Add(myDataRow);
                                if (ActivaSFE)
                                {
                                    MaterialUsoProduccionSecInvDto ff = new MaterialUsoProduccionSecInvDto
                                    {
                                        NroHabilitacionCajero = int.Parse(cajeroNroHabilitacion.Rows[0][0].ToString()),
                                        Factura = 0,
                                        CodProducto = codigoPadre,
                                        CodInsumo = dtInsumos.Rows[k - 1][1].ToString(),
                                        Cantidad = (decimal)TipoDouble(dtInsumos.Rows[k - 1][2].ToString()),
                                        CodTipoProduccion = _CxCobrarEmpresa > 0 ? "P" : (_Vale ? "V" : "F"),
                                        CodSucursal = _CodSuc,
                                        CodSeccionInvent = dtInsumos.Rows[k - 1][4].ToString()
                                    };
                                    _MaterialUsoProduccionSecInvDtos.Add(ff);
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Copies every grid row whose column 13 equals nit into _DgwDatos and adds that row into
        /// the company totals: anotado, discount, charged, and one of receivable, card or voucher.
        /// The payment arguments are checked in the order cxcobrar, tarjeta, vales, and only the
        /// first positive one receives the row.
        /// </summary>
        private void llenarDatosProductosporEmpresa(string nit, double tarjeta, double cxcobrar, double vales, double DESCUENTO)
        {
            // fila is the next target row in _DgwDatos. It starts at 1, below the header, and
            // advances once per copied row while _DgwDatos.Rows grows by one.
            int fila = 1;
            // For a table sale, every product is first assigned to the given nit, so all of them
            // are copied.
            if (nroMesa != 0)
            {
                for (int f = 1; f < Grilla.Rows; f++)
                    Grilla.Cell(f, 13).Text = nit;
            }
            for (int f = 1; f < Grilla.Rows; f++)
            {
                if (Grilla.Cell(f, 13).Text == nit)
                {
                    _DgwDatos.Rows = _DgwDatos.Rows + 1;
                    _DgwDatos.Cell(fila, 1).Text = Grilla.Cell(f, 1).Text;
                    _DgwDatos.Cell(fila, 2).Text = Grilla.Cell(f, 2).Text;
                    _DgwDatos.Cell(fila, 3).Text = Grilla.Cell(f, 3).Text;
                    _DgwDatos.Cell(fila, 4).Text = Grilla.Cell(f, 4).Text;
                    _DgwDatos.Cell(fila, 5).Text = Grilla.Cell(f, 5).Text;
                    _DgwDatos.Cell(fila, 6).Text = Grilla.Cell(f, 6).Text;
                    _DgwDatos.Cell(fila, 7).Text = Grilla.Cell(f, 7).Text;
                    _DgwDatos.Cell(fila, 8).Text = Grilla.Cell(f, 8).Text;
                    _DgwDatos.Cell(fila, 9).Text = Grilla.Cell(f, 9).Text;
                    _DgwDatos.Cell(fila, 10).Text = Grilla.Cell(f, 10).Text;
                    _DgwDatos.Cell(fila, 11).Text = Grilla.Cell(f, 11).Text;
                    _DgwDatos.Cell(fila, 12).Text = Grilla.Cell(f, 12).Text;
                    _DgwDatos.Cell(fila, 13).Text = Grilla.Cell(f, 13).Text;
                    double descuento = 0;
                    // A discount applies only when Porcentaje is positive.
                    if (TipoDouble(Porcentaje.Text) > 0)
                    {
                        if (TipoDescuentoValor)
                        {
                            // In fixed-amount mode the row takes whatever part of DESCUENTO the
                            // company total has not yet absorbed. With DESCUENTO 10 and
                            // _DescuentoEmpresa 0, the first row gets 10 and every later row gets
                            // 10 - 10 = 0.
                            descuento = Math.Round(DESCUENTO - _DescuentoEmpresa, 2, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            // In percentage mode the discount is taken on column 5, e.g. 50 at 10%
                            // gives 5.00.
                            descuento = Math.Round(Grilla.Cell(f, 5).SingleValue * TipoDouble(Porcentaje.Text) / 100, 2, MidpointRounding.AwayFromZero);
                        }
                    }
                    // Column 5 is used as the row amount. Charged value is the amount minus the
                    // discount, and every total is rounded to 2 decimals, away from zero.
                    _DescuentoEmpresa = _DescuentoEmpresa + Math.Round(descuento, 2, MidpointRounding.AwayFromZero);
                    _AnotadoEmpresa = _AnotadoEmpresa + Math.Round(Grilla.Cell(f, 5).SingleValue, 2, MidpointRounding.AwayFromZero);
                    double cobr = Math.Round(Grilla.Cell(f, 5).SingleValue, 2, MidpointRounding.AwayFromZero);
                    _CobradoEmpresas = Math.Round(_CobradoEmpresas + cobr - descuento, 2, MidpointRounding.AwayFromZero);
                    // For a company other than the main one, the cash amount is set to that
                    // company's running charged total.
                    if (nit != _NitEmpresa)
                        _EfectivoTercero = Math.Round(_CobradoEmpresas, 2, MidpointRounding.AwayFromZero);
                    CambioEmpresa = nit == _NitEmpresa ? Convert.ToDouble(Cambio_Descuento.Text) : 0;
                    if (cxcobrar > 0)
                    {
                        _CxCobrarEmpresa = _CxCobrarEmpresa + Math.Round(cobr - descuento, 2, MidpointRounding.AwayFromZero);
                        _CxCobrarEmpresa = Math.Round(_CxCobrarEmpresa, 2, MidpointRounding.AwayFromZero);
                    }
                    else if (tarjeta > 0)
                    {
                        _TarjetaEmpresa = _TarjetaEmpresa + Math.Round(cobr - descuento, 2, MidpointRounding.AwayFromZero);
                        _TarjetaEmpresa = Math.Round(_TarjetaEmpresa, 2, MidpointRounding.AwayFromZero);
                    }
                    else if (vales > 0)
                    {
                        // Voucher totals add the gross row amount without subtracting the
                        // discount, unlike the receivable and card totals.
                        _ValesEmpresas = _ValesEmpresas + cobr;
                        _ValesEmpresas = Math.Round(_ValesEmpresas, 2, MidpointRounding.AwayFromZero);
                    }

                    // All totals are rounded again after each row, including _IceMontoEmpresa,
                    // which this method does not otherwise change.
                    _IceMontoEmpresa = Math.Round(_IceMontoEmpresa, 2, MidpointRounding.AwayFromZero);
                    _AnotadoEmpresa = Math.Round(_AnotadoEmpresa, 2, MidpointRounding.AwayFromZero);
                    _CobradoEmpresas = Math.Round(_CobradoEmpresas, 2, MidpointRounding.AwayFromZero);
                    _DescuentoEmpresa = Math.Round(_DescuentoEmpresa, 2, MidpointRounding.AwayFromZero);
                    _CxCobrarEmpresa = Math.Round(_CxCobrarEmpresa, 2, MidpointRounding.AwayFromZero);
                    _TarjetaEmpresa = Math.Round(_TarjetaEmpresa, 2, MidpointRounding.AwayFromZero);
                    _ValesEmpresas = Math.Round(_ValesEmpresas, 2, MidpointRounding.AwayFromZero);
                    fila++;

                }
            }
        }


        /// <summary>
        /// Returns 1 when every grid row has the same column-13 nit as row 1, and 2 as soon as one
        /// differs, because the loop breaks at the first change. The result therefore tells one
        /// company from several and is not a count.
        /// </summary>
        private int facturaNumerodeEmpresas()
        {
            int nroEmpresas = 1;
            string nit = Grilla.Cell(1, 13).Text;
            for (int f = 2; f < Grilla.Rows; f++)
            {
                if (nit != Grilla.Cell(f, 13).Text)
                {
                    nit = Grilla.Cell(f, 13).Text;
                    nroEmpresas++;
                    break;
                }
            }
            return nroEmpresas;
        }

        /// <summary>
        /// The company of dtDosificacion whose sale takes the once-per-sale credit receipt and
        /// balance: the active one (WC_TITULO1) when the sale holds products of it, otherwise the
        /// first one that does.
        /// </summary>
        private string EmpresaDelRecibo() =>
            Facturar.EmpresaDelRecibo(dtDosificacion, Grilla, Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig)));

        /// <summary>
        /// Adds one row for each combo component. For every parent ("1") row, it adds a row for
        /// each child ("2") row with the same trimmed column-14 code. The row carries the child's
        /// recipe id and quantity together with the parent's code and quantity. Every "1" row takes
        /// this path, flavor parents included. When ActivaSFE is set, a DTO with the same values
        /// plus the server timestamp is also added.
        /// </summary>
        private void llenaFacturDetalleComboEspecial(string NUM_AUTORIZACION, DataTable dtFACTUR_DETALLE_COMBO_ESPECIAL, FlexCell.Grid grilla)
        {
            string codigoPadre = "";
            decimal padreCantidad = 0;
            string codigoPadre2 = "";
            if (ActivaSFE)
                _FacturDetalleComboEspecialDtos.Clear();
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                codigoPadre = "";
                if (grilla.Cell(i, 15).Text.Trim() == "1")
                {
                    codigoPadre = grilla.Cell(i, 1).Text;
                    padreCantidad = (decimal)grilla.Cell(i, 2).SingleValue;
                    codigoPadre2 = grilla.Cell(i, 14).Text;
                }

                if (codigoPadre != "")
                {
                    for (int j = 1; j <= grilla.Rows - 1; j++)
                    {
                        // Only the child side is trimmed before it is compared with the parent's
                        // column-14 code.
                        if (grilla.Cell(j, 15).Text.Trim() == "2" && grilla.Cell(j, 14).Text.Trim() == codigoPadre2)
                        {
                            // The recipe id is looked up by the component's product code.
                            int IdReceta = _MenuVentasControlador.ObtieneIdReceta(grilla.Cell(j, 1).Text);
                            DataRow myDataRow = dtFACTUR_DETALLE_COMBO_ESPECIAL.NewRow();
                            myDataRow["COD_PRODUCTO_COMBO"] = codigoPadre; myDataRow["ID_RECETA"] = IdReceta;
                            myDataRow["COD_PRODUCTO"] = grilla.Cell(j, 1).Text; myDataRow["CANTIDAD_COMBO"] = padreCantidad;
                            myDataRow["CANTIDAD"] = (decimal)grilla.Cell(j, 2).SingleValue;
                            myDataRow["NUM_AUTORIZACION"] = NUM_AUTORIZACION; myDataRow["FACTURA"] = 0; myDataRow["COMANDA"] = 0;
                            myDataRow["COD_SUCURSAL"] = _CodSuc;
                            dtFACTUR_DETALLE_COMBO_ESPECIAL.Rows.Add(myDataRow);
                            if (ActivaSFE)
                            {
                                FacturDetalleComboEspecialDto ff = new FacturDetalleComboEspecialDto
                                {
                                    CodProductoCombo = codigoPadre,
                                    IdReceta = IdReceta,
                                    CodProducto = grilla.Cell(j, 1).Text,
                                    CantidadCombo = padreCantidad,
                                    Cantidad = (decimal)grilla.Cell(j, 2).SingleValue,
                                    NumAutorizacion = NUM_AUTORIZACION,
                                    Factura = 0,
                                    Comanda = 0,
                                    CodSucursal = _CodSuc,
                                    Fecha = _FechaHoraServidor
                                };
                                this._FacturDetalleComboEspecialDtos.Add(ff);
                            }
                        }
                    }
                }
            }
            // If no combo rows were produced, one DTO with empty codes and zero amounts is added,
            // so the list is never empty after this call. That DTO takes its branch from
            // Principal.WC_SUC rather than _CodSuc.
            if (ActivaSFE)
            {
                if (_FacturDetalleComboEspecialDtos.Count == 0)
                {
                    FacturDetalleComboEspecialDto ff = new FacturDetalleComboEspecialDto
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
                    this._FacturDetalleComboEspecialDtos.Add(ff);
                }
            }
        }
        /// <summary>
        /// Returns true exactly when the code contains a '-' character, e.g. "12-3" gives true and
        /// "123" gives false. An empty string gives false.
        /// </summary>
        private bool VerificaCodigoSabor(string codigoPadre2)
        {
            bool resp = false;
            string codSabor1 = "";
            for (int j = 0; j < codigoPadre2.Length; j++)
            {
                if (codigoPadre2.Substring(j, 1) == "-")
                {
                    j = codigoPadre2.Length;
                    resp = true;
                }
                else
                {
                    codSabor1 = codSabor1 + codigoPadre2.Substring(j, 1);
                }
            }
            return resp;
        }
        /// <summary>
        /// Fills the invoice detail rows. A flavor parent emits no row; it stores its totals, and
        /// each following flavor child gets an equal share of them. Plain and combo-parent rows get
        /// their own quantity, amount, discount and charged value. Combo children whose column-16
        /// code has no '-' emit nothing. Outside receivable sales, the last grid row takes whatever
        /// remains of the total, so the rows add up to txtTotal minus montoCxcMixta.
        /// </summary>
        private void llenaFacturDetalle000(string NUM_AUTORIZACION, DataTable dtFACTUR_DETALLE, FlexCell.Grid grilla)
        {
            decimal padreCantidad = 0;
            decimal hijoCantidad = 0;
            decimal hijoAnotado = 0;
            decimal hijoDescuento = 0;
            decimal hijoCobrado = 0;
            decimal cantidad, anotado, descuento;
            // cantidad accumulates the ANOTADO amounts already emitted, and the last row's
            // remainder is computed from it. anotado accumulates charged values. descuento
            // accumulates flavor discounts.
            cantidad = anotado = descuento = 0;
            double totalxpagar = Math.Round((Convert.ToDouble(txtTotal.Text) - Convert.ToDouble(Total_Neto.Text)), 2, MidpointRounding.AwayFromZero);
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                // Column 2 is quantity, column 4 unit price and column 5 the discount base.
                decimal cantidadd = (decimal)grilla.Cell(i, 2).SingleValue;
                decimal precioo = (decimal)grilla.Cell(i, 4).SingleValue;
                decimal descuentoo = (decimal)grilla.Cell(i, 5).SingleValue;
                string codigoPadre2 = grilla.Cell(i, 14).Text;
                if (grilla.Cell(i, 15).Text == "1" && VerificaCodigoSabor(codigoPadre2))
                {
                    string codSabor1 = "";
                    for (int j = 0; j < codigoPadre2.Length; j++)
                    {
                        if (codigoPadre2.Substring(j, 1) == "-")
                        {
                            j = codigoPadre2.Length;
                        }
                        else
                        {
                            codSabor1 = codSabor1 + codigoPadre2.Substring(j, 1);
                        }
                    }
                    DataTable cant = _MenuVentasControlador.ObtieneCantidadSaboresMenuVentas(codSabor1);
                    if (cant.Rows.Count > 0)
                    {
                        padreCantidad = Convert.ToInt32(cant.Rows[0][0]);
                    }

                    // hijoDescuento keeps the gross quantity × price, which children use as
                    // ANOTADO. hijoAnotado keeps the gross amount minus the percentage of column
                    // 5, which children use as COBRADO.
                    hijoCantidad = cantidadd;
                    hijoAnotado = Convert.ToDecimal((cantidadd * precioo)) - ((descuentoo * Convert.ToDecimal(Porcentaje.Text)) / 100);
                    hijoDescuento = (cantidadd * precioo);

                }
                else if (grilla.Cell(i, 15).Text == "2" && VerificaCodigoSabor(grilla.Cell(i, 16).Text))
                {
                    int IdReceta = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(i, 1).Text);
                    DataRow myDataRow = dtFACTUR_DETALLE.NewRow();
                    myDataRow["ID_RECETA"] = IdReceta;
                    myDataRow["COD_PRODUCTO"] = grilla.Cell(i, 1).Text;
                    // CANTIDAD is assigned only when column 17 is blank.
                    if (grilla.Cell(i, 17).Text.Trim() == "")
                        myDataRow["CANTIDAD"] = (hijoCantidad * (decimal)porcentajeVenta) / padreCantidad;


                    // The parent's gross amount is split by flavor count. For example, 2 × 50 =
                    // 100 across 4 flavors at porcentajeVenta 1 gives 25 per child.
                    myDataRow["ANOTADO"] = (hijoDescuento * (decimal)porcentajeVenta) / padreCantidad;
                    decimal descuentoSabor = 0;
                    // label12's caption selects the discount mode. In percentage mode the child's
                    // column 5 is discounted directly. In fixed-amount mode the child takes its
                    // share of the discount in proportion to its ANOTADO over txtTotal -
                    // montoCxcMixta, e.g. 25 / 100 × 10 = 2.5.
                    if (label12.Text == "Porcentaje (%)")
                        descuentoSabor = (decimal)(grilla.Cell(i, 5).SingleValue * porcentajeVenta * TipoDouble(Porcentaje.Text) / 100);
                    if (label12.Text == "Descuento")
                        descuentoSabor = Convert.ToDecimal(myDataRow["ANOTADO"]) / (Convert.ToDecimal(txtTotal.Text) - (decimal)montoCxcMixta) * Convert.ToDecimal(Porcentaje.Text);
                    // Flavor discounts are added to the running discount total, and flavor amounts
                    // are added to cantidad.
                    myDataRow["DESCUENTO"] = descuentoSabor; descuento += descuentoSabor;
                    cantidad += Convert.ToDecimal(myDataRow["ANOTADO"]);
                    // The charged value is the parent's net amount divided by the flavor count.
                    myDataRow["COBRADO"] = (hijoAnotado * (decimal)porcentajeVenta) / padreCantidad;
                    myDataRow["NUM_AUTORIZACION"] = NUM_AUTORIZACION;
                    myDataRow["FACTURA"] = 0; myDataRow["COMANDA"] = 0;
                    myDataRow["COD_SUCURSAL"] = _CodSuc;
                    // Column 19 supplies the ICE amount.
                    myDataRow["ICE"] = (decimal)grilla.Cell(i, 19).SingleValue;
                    dtFACTUR_DETALLE.Rows.Add(myDataRow);
                }
                else
                    if (grilla.Cell(i, 15).Text.Trim() != "2" && grilla.Cell(i, 1).Text != "")
                {
                    // Reached by rows that are not children and have a product code, which means
                    // plain products and "1" rows not treated as flavor parents.
                    int IdReceta = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(i, 1).Text);
                    DataRow myDataRow = dtFACTUR_DETALLE.NewRow();
                    myDataRow["ID_RECETA"] = IdReceta;
                    myDataRow["COD_PRODUCTO"] = grilla.Cell(i, 1).Text;
                    // Quantity follows the same column 17/18 unit rule as in the ingredient
                    // calculation.
                    if (grilla.Cell(i, 17).Text.Trim() == "")
                        myDataRow["CANTIDAD"] = cantidadd * (decimal)porcentajeVenta;
                    else
                    {
                        if (grilla.Cell(i, 17).Text.Trim() == "U")
                            myDataRow["CANTIDAD"] = cantidadd * (decimal)porcentajeVenta;
                        else
                            myDataRow["CANTIDAD"] = cantidadd * (decimal)grilla.Cell(i, 18).SingleValue * (decimal)porcentajeVenta;
                    }

                    // Only the final grid row is treated differently.
                    if (i == grilla.Rows - 1)
                    {
                        // In a receivable sale the last row is computed like every other row, with
                        // no remainder adjustment.
                        if (tipoventa == "CUENTAS POR COBRAR")
                        {
                            cantidad = cantidad + cantidadd * (decimal)porcentajeVenta * precioo;
                            myDataRow["ANOTADO"] = cantidadd * (decimal)porcentajeVenta * precioo;
                            if (label12.Text == "Porcentaje (%)")
                            {
                                myDataRow["DESCUENTO"] = descuentoo * (decimal)porcentajeVenta * Convert.ToDecimal(Porcentaje.Text) / 100;
                                anotado = anotado + ((cantidadd * (decimal)porcentajeVenta * precioo) - (descuentoo * (decimal)porcentajeVenta)
                                    * Convert.ToDecimal(Porcentaje.Text) / 100);
                                myDataRow["COBRADO"] = (cantidadd * (decimal)porcentajeVenta * precioo) - ((descuentoo * (decimal)porcentajeVenta)
                                    * Convert.ToDecimal(Porcentaje.Text) / 100);
                            }
                            if (label12.Text == "Descuento")
                            {
                                // When the whole total is mixed receivable, txtTotal -
                                // montoCxcMixta would be zero, so the share is taken over txtTotal
                                // instead.
                                if (Convert.ToDecimal(txtTotal.Text) == (decimal)montoCxcMixta)
                                {
                                    myDataRow["DESCUENTO"] = (Convert.ToDecimal(myDataRow["ANOTADO"]) / Convert.ToDecimal(txtTotal.Text) * Convert.ToDecimal(Porcentaje.Text));
                                    anotado = anotado + ((cantidadd * (decimal)porcentajeVenta * precioo) - ((Convert.ToDecimal(myDataRow["ANOTADO"]) / Convert.ToDecimal(txtTotal.Text) * Convert.ToDecimal(Porcentaje.Text))));
                                    myDataRow["COBRADO"] = (cantidadd * (decimal)porcentajeVenta * precioo) - ((Convert.ToDecimal(myDataRow["ANOTADO"]) / Convert.ToDecimal(txtTotal.Text) * Convert.ToDecimal(Porcentaje.Text)));
                                }
                                else
                                {
                                    myDataRow["DESCUENTO"] = (Convert.ToDecimal(myDataRow["ANOTADO"]) / (Convert.ToDecimal(txtTotal.Text) - (decimal)montoCxcMixta) * Convert.ToDecimal(Porcentaje.Text));
                                    anotado = anotado + ((cantidadd * (decimal)porcentajeVenta * precioo) - ((Convert.ToDecimal(myDataRow["ANOTADO"]) / (Convert.ToDecimal(txtTotal.Text) -
                                        (decimal)montoCxcMixta) * Convert.ToDecimal(Porcentaje.Text))));
                                    myDataRow["COBRADO"] = (cantidadd * (decimal)porcentajeVenta * precioo) - ((Convert.ToDecimal(myDataRow["ANOTADO"]) /
                                        (Convert.ToDecimal(txtTotal.Text) - (decimal)montoCxcMixta) * Convert.ToDecimal(Porcentaje.Text)));
                                }
                            }
                        }
                        else
                        {
                            // The last row takes the remainder. For example, a total of 100 with
                            // no mixed receivable and 70 already emitted gives ANOTADO 30. Its
                            // discount is either a percentage of that 30 or its proportional
                            // share, and COBRADO is 30 minus that discount.
                            myDataRow["ANOTADO"] = Convert.ToDecimal(txtTotal.Text) - (decimal)montoCxcMixta - cantidad;
                            decimal descu2 = 0;
                            if (label12.Text == "Porcentaje (%)")
                                descu2 = (Convert.ToDecimal(txtTotal.Text) - (decimal)montoCxcMixta - cantidad) * (Convert.ToDecimal(Porcentaje.Text) / 100);
                            if (label12.Text == "Descuento")
                                descu2 = (Convert.ToDecimal(myDataRow["ANOTADO"]) / (Convert.ToDecimal(txtTotal.Text) - (decimal)montoCxcMixta) * Convert.ToDecimal(Porcentaje.Text));
                            myDataRow["DESCUENTO"] = descu2;
                            decimal totalc = Convert.ToDecimal(txtTotal.Text) - (decimal)montoCxcMixta - cantidad - descu2;
                            myDataRow["COBRADO"] = totalc;
                        }
                    }
                    else
                    {
                        // Rows before the last add their gross amount to cantidad so the last row
                        // can compute the remainder.
                        cantidad = cantidad + cantidadd * (decimal)porcentajeVenta * precioo;
                        myDataRow["ANOTADO"] = cantidadd * (decimal)porcentajeVenta * precioo;
                        if (label12.Text == "Porcentaje (%)")
                        {
                            myDataRow["DESCUENTO"] = descuentoo * (decimal)porcentajeVenta * Convert.ToDecimal(Porcentaje.Text) / 100;
                            anotado = anotado + ((cantidadd * (decimal)porcentajeVenta * precioo) - (descuentoo * (decimal)porcentajeVenta)
                                        * Convert.ToDecimal(Porcentaje.Text) / 100);
                            myDataRow["COBRADO"] = (cantidadd * (decimal)porcentajeVenta * precioo) - (descuentoo * (decimal)porcentajeVenta)
                                * Convert.ToDecimal(Porcentaje.Text) / 100;
                        }
                        if (label12.Text == "Descuento")
                        {
                            // This is the same zero-denominator guard as in the last-row branch.
                            if (Convert.ToDecimal(txtTotal.Text) == (decimal)montoCxcMixta)
                            {
                                myDataRow["DESCUENTO"] = (Convert.ToDecimal(myDataRow["ANOTADO"]) / Convert.ToDecimal(txtTotal.Text) * Convert.ToDecimal(Porcentaje.Text));
                                anotado = anotado + ((cantidadd * (decimal)porcentajeVenta * precioo) - ((Convert.ToDecimal(myDataRow["ANOTADO"]) / Convert.ToDecimal(txtTotal.Text) * Convert.ToDecimal(Porcentaje.Text))));
                                myDataRow["COBRADO"] = (cantidadd * (decimal)porcentajeVenta * precioo) - ((Convert.ToDecimal(myDataRow["ANOTADO"]) / Convert.ToDecimal(txtTotal.Text) * Convert.ToDecimal(Porcentaje.Text)));
                            }
                            else
                            {
                                myDataRow["DESCUENTO"] = (Convert.ToDecimal(myDataRow["ANOTADO"]) / (Convert.ToDecimal(txtTotal.Text) - (decimal)montoCxcMixta) * Convert.ToDecimal(Porcentaje.Text));
                                anotado = anotado + ((cantidadd * (decimal)porcentajeVenta * precioo) - ((Convert.ToDecimal(myDataRow["ANOTADO"]) / (Convert.ToDecimal(txtTotal.Text) -
                                    (decimal)montoCxcMixta) * Convert.ToDecimal(Porcentaje.Text))));
                                myDataRow["COBRADO"] = (cantidadd * (decimal)porcentajeVenta * precioo) - ((Convert.ToDecimal(myDataRow["ANOTADO"]) /
                                    (Convert.ToDecimal(txtTotal.Text) - (decimal)montoCxcMixta) * Convert.ToDecimal(Porcentaje.Text)));
                            }
                        }
                    }
                    // FACTURA and COMANDA are written as 0 here.
                    myDataRow["NUM_AUTORIZACION"] = NUM_AUTORIZACION; myDataRow["FACTURA"] = 0; myDataRow["COMANDA"] = 0;
                    myDataRow["COD_SUCURSAL"] = _CodSuc;
                    myDataRow["ICE"] = (decimal)grilla.Cell(i, 19).SingleValue;
                    dtFACTUR_DETALLE.Rows.Add(myDataRow);
                }
            }
            if (ActivaSFE)
            {
                // With SFE active, the DTOs are built from the completed table, so they reflect
                // every row added above.
                LlenafacturDetalleDto(dtFACTUR_DETALLE);
            }
        }

    }
}
