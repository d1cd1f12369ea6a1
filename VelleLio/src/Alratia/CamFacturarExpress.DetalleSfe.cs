/*
 * Turns the sale grid into invoice detail rows in the caller's DataTables and, when ActivaSFE is
 * set, into DTO lists for the SFE. llenaFacturDetalle walks the grid rows and adds one detail row
 * per ordinary product or flavour row; a flavour-menu header row adds nothing and only sets the
 * quantity, amounts and flavour count that its flavour rows split among themselves. Discount and
 * charged amounts are rounded per row, and the last grid row takes the remainder so the row sums
 * reach the form totals. llenaFacturDetalle then calls LlenafacturDetalleDto, which rebuilds
 * _FacturDetalleDtos and _Sfe_FacturaIceDetalleDtos from the whole table.
 * llenaFacturDetallePrecioDetalle fills a separate price-detail table, and in SFE mode a DTO list,
 * from rows with a price type.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using DataAccessLayer;
using DataAccessLayer.Pocos.Facturacion_SFE;
using FlexCell;
namespace VelleLio.Alratia
{
    public partial class CamFacturarExpress : Form
    {
        #region | Metodos para SFE |
        /// <summary>
        /// Fills dtFACTUR_DETALLE from grid rows 1 to Rows-1, reading column 1 code, 2 quantity, 4
        /// price, 5 the tax amount used in percentage discounts, 14 recipe code, 15 row kind, 17
        /// price type, 18 equivalence and 19 ICE.
        /// </summary>
        private void llenaFacturDetalle(string NUM_AUTORIZACION, DataTable dtFACTUR_DETALLE, Grid grilla)
        {
            decimal cantidad = 0;
            // canMenu, cantidad, valorCobrado and valorAnotado keep their values across
            // iterations, so each flavour row uses the values of the latest header row above it.
            decimal canMenu = 0;
            decimal valorCobrado = 0;
            decimal valorAnotado = 0;
            // Running sums of the rounded discount and charged amounts of the rows already added,
            // used to give the last row the remainder.
            decimal dsctoTotal = 0;
            decimal cobradoTotal = 0;


            // Difference between the txtTotal and Total_Neto totals, rounded to 2 decimals; the
            // row discounts must add up to this.
            double tsCobradoSfe = Math.Round(Convert.ToDouble(txtTotal.Text) - Convert.ToDouble(Total_Neto.Text), 2,
                MidpointRounding.AwayFromZero);

            // Row 0 is skipped, so only grid rows 1 to Rows-1 are read.
            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                decimal cantidadFila = (decimal)grilla.Cell(i, 2).SingleValue;
                decimal precio = (decimal)grilla.Cell(i, 4).SingleValue;
                decimal iva = (decimal)grilla.Cell(i, 5).SingleValue;
                string codigoReceta = grilla.Cell(i, 14).Text;

                // Kind "1" with a code that passes VerificaCodigoSabor is a flavour-menu header;
                // it adds no detail row, and a kind "1" row that fails the check is handled as an
                // ordinary row below.
                if (grilla.Cell(i, 15).Text == "1" && VerificaCodigoSabor(codigoReceta))
                {
                    string codRecetaAux = "";
                    // Keeps the characters before the first "-", e.g. "M12-3" gives "M12"; setting
                    // sab to the length ends the loop, and a code with no "-" is kept whole.
                    for (int sab = 0; sab < codigoReceta.Length; sab++)
                    {
                        if (codigoReceta.Substring(sab, 1) == "-")
                        {
                            sab = codigoReceta.Length;
                        }
                        else
                        {
                            codRecetaAux = codRecetaAux + codigoReceta.Substring(sab, 1);
                        }
                    }

                    // Looks up how many flavours the menu has; with no result row canMenu keeps
                    // its earlier value, which starts at 0.
                    var dt = _MenuVentasControlador.ObtieneCantidadSaboresMenuVentas(codRecetaAux);
                    if (dt.Rows.Count > 0)
                    {
                        canMenu = (decimal)Convert.ToInt32(dt.Rows[0][0]);
                    }

                    cantidad = cantidadFila;

                    // Header total minus its tax amount times the Porcentaje value over 100; each
                    // flavour row later gets an equal share of it.
                    valorCobrado = (cantidadFila * precio) - ((iva * Convert.ToDecimal(Porcentaje.Text)) / 100);

                    valorAnotado = cantidadFila * precio;

                }
                else if ((grilla.Cell(i, 15).Text == "2") && VerificaCodigoSabor(grilla.Cell(i, 16).Text))
                {
                    // Kind "2" rows whose column 16 code passes VerificaCodigoSabor are flavours
                    // of the preceding header; kind "2" rows that fail the check are not added at
                    // all.
                    int idReceta = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(i, 1).Text);
                    DataRow Fila = dtFACTUR_DETALLE.NewRow();
                    Fila["ID_RECETA"] = idReceta;
                    Fila["COD_PRODUCTO"] = grilla.Cell(i, 1).Text;

                    // Flavour rows share the header quantity. A price type other than blank or "U"
                    // multiplies by the equivalence in column 18.
                    if (grilla.Cell(i, 17).Text.Trim() == "") Fila["CANTIDAD"] = cantidad / canMenu;
                    else if (grilla.Cell(i, 17).Text.Trim() == "U") Fila["CANTIDAD"] = cantidad / canMenu;
                    else Fila["CANTIDAD"] = cantidad / canMenu * (decimal)grilla.Cell(i, 18).SingleValue;

                    // Header gross split evenly, e.g. quantity 2 at price 30 over 3 flavours gives
                    // ANOTADO 20 per flavour.
                    Fila["ANOTADO"] = valorAnotado / canMenu;

                    // The last grid row takes the remainder, e.g. a discount total of 10.00 after
                    // rows of 3.33 and 3.33 leaves 3.34, so rounding never leaves the sums short.
                    if (i == (grilla.Rows - 1))
                    {
                        Fila["DESCUENTO"] = Math.Round((decimal)tsCobradoSfe - dsctoTotal, 2, MidpointRounding.AwayFromZero);
                        Fila["COBRADO"] = Math.Round((decimal)_CobradoEmpresas - cobradoTotal, 2, MidpointRounding.AwayFromZero);

                    }
                    else
                    {
                        decimal descuento = 0;
                        // label12's text chooses the discount mode; if it is neither string the
                        // row discount stays 0.
                        if (label12.Text == "Porcentaje (%)")
                        {
                            descuento = (decimal)(grilla.Cell(i, 5).SingleValue * porcentajeVenta * TipoDouble(Porcentaje.Text) / 100);
                            descuento = Math.Round(descuento, 2, MidpointRounding.AwayFromZero);
                        }
                        if (label12.Text == "Descuento")
                        {
                            // Shares the amount in Porcentaje in proportion to the row's gross,
                            // e.g. gross 20 out of a 100 total (after montoCxcMixta) with a
                            // discount of 10 gives 2.00.
                            descuento = (Convert.ToDecimal(Fila["ANOTADO"]) /
                                         (Convert.ToDecimal(txtTotal.Text) - (decimal)montoCxcMixta)) * Convert.ToDecimal(Porcentaje.Text);
                            descuento = Math.Round(descuento, 2, MidpointRounding.AwayFromZero);
                        }
                        Fila["DESCUENTO"] = descuento;
                        dsctoTotal = dsctoTotal + descuento;

                        // The flavour's charged amount is its even share of the header's
                        // valorCobrado, not gross minus this row's discount.
                        decimal cobrado = valorCobrado / canMenu;
                        cobrado = Math.Round(cobrado, 2, MidpointRounding.AwayFromZero);
                        Fila["COBRADO"] = cobrado;
                        cobradoTotal = cobradoTotal + cobrado;
                    }

                    Fila["NUM_AUTORIZACION"] = NUM_AUTORIZACION;
                    Fila["FACTURA"] = 0;
                    Fila["COMANDA"] = 0;
                    Fila["COD_SUCURSAL"] = _CodSuc;
                    Fila["ICE"] = (decimal)grilla.Cell(i, 19).SingleValue;
                    dtFACTUR_DETALLE.Rows.Add(Fila);

                }
                else if (grilla.Cell(i, 15).Text.Trim() != "2")
                {
                    // Ordinary rows, including kind "1" rows not recognised as menus; a row with a
                    // blank product code is skipped.
                    if (grilla.Cell(i, 1).Text != "")
                    {
                        int idReceta = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(i, 1).Text);
                        DataRow Fila = dtFACTUR_DETALLE.NewRow();
                        Fila["ID_RECETA"] = idReceta;
                        Fila["COD_PRODUCTO"] = grilla.Cell(i, 1).Text;

                        // Quantity is scaled by porcentajeVenta, and for price types other than
                        // blank or "U" also by the column 18 equivalence.
                        if (grilla.Cell(i, 17).Text.Trim() == "") Fila["CANTIDAD"] = cantidadFila * (decimal)porcentajeVenta;
                        else if (grilla.Cell(i, 17).Text.Trim() == "U") Fila["CANTIDAD"] = cantidadFila * (decimal)porcentajeVenta;
                        else Fila["CANTIDAD"] = cantidadFila * (decimal)grilla.Cell(i, 18).SingleValue * (decimal)porcentajeVenta;

                        // Gross stays quantity times price, without porcentajeVenta.
                        Fila["ANOTADO"] = (decimal)grilla.Cell(i, 2).SingleValue * (decimal)grilla.Cell(i, 4).SingleValue;

                        // Same remainder rule as for flavour rows: the last grid row closes the
                        // discount and charged totals.
                        if (i == (grilla.Rows - 1))
                        {
                            Fila["DESCUENTO"] = Math.Round((decimal)tsCobradoSfe - dsctoTotal, 2, MidpointRounding.AwayFromZero);
                            Fila["COBRADO"] = Math.Round((decimal)_CobradoEmpresas - cobradoTotal, 2, MidpointRounding.AwayFromZero);

                        }
                        else
                        {
                            decimal descuento = 0;
                            if (label12.Text == "Porcentaje (%)")
                            {
                                descuento = (decimal)(grilla.Cell(i, 5).SingleValue * porcentajeVenta * TipoDouble(Porcentaje.Text) / 100);
                                descuento = Math.Round(descuento, 2, MidpointRounding.AwayFromZero);
                            }
                            if (label12.Text == "Descuento")
                            {
                                descuento = (Convert.ToDecimal(Fila["ANOTADO"]) /
                                             (Convert.ToDecimal(txtTotal.Text) - (decimal)montoCxcMixta)) * Convert.ToDecimal(Porcentaje.Text);
                                descuento = Math.Round(descuento, 2, MidpointRounding.AwayFromZero);
                            }
                            Fila["DESCUENTO"] = descuento;
                            dsctoTotal = dsctoTotal + descuento;


                            // Charged amount is gross minus this row's rounded discount, rounded
                            // again to 2 decimals.
                            decimal cobrado = (decimal)grilla.Cell(i, 2).SingleValue * (decimal)grilla.Cell(i, 4).SingleValue - descuento;
                            cobrado = Math.Round(cobrado, 2, MidpointRounding.AwayFromZero);
                            Fila["COBRADO"] = cobrado;
                            cobradoTotal = cobradoTotal + cobrado;
                        }
                        Fila["NUM_AUTORIZACION"] = NUM_AUTORIZACION;
                        Fila["FACTURA"] = 0;
                        Fila["COMANDA"] = 0;
                        Fila["COD_SUCURSAL"] = _CodSuc;
                        Fila["ICE"] = (decimal)grilla.Cell(i, 19).SingleValue;
                        dtFACTUR_DETALLE.Rows.Add(Fila);
                    }
                }
            }

            // DTOs are built only in SFE mode, from every row now in the table.
            if (ActivaSFE)
            {
                LlenafacturDetalleDto(dtFACTUR_DETALLE);
            }
        }
        /// <summary>
        /// Rebuilds the SFE DTO lists from every row of pDtFacturDetalle, one FacturDetalleDto and
        /// one ICE detail DTO per row, in table order.
        /// </summary>
        private void LlenafacturDetalleDto(DataTable pDtFacturDetalle)
        {
            if (ActivaSFE)
            {
                // Clearing first keeps repeated calls from adding the same rows twice.
                _FacturDetalleDtos.Clear();
                _Sfe_FacturaIceDetalleDtos.Clear();
            }


            foreach (DataRow item in pDtFacturDetalle.Rows)
            {
                var item2 = new FacturDetalleDto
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
                    Fecha = _FechaHoraServidor.Date,

                };

                _FacturDetalleDtos.Add(item2);

                // Codigos Actividad Economica

                var ActividadEconomica = Principal.HomologacionProductosDtos
                    .Where(x => x.ProductoId == item2.CodProducto).First();

                // Unit price is back-derived from gross over quantity to 5 decimals, e.g. 50 / 3
                // gives 16.66667; a row with quantity 0 throws DivideByZeroException.
                decimal tmpPu = decimal.Round(item2.Anotado / item2.Cantidad,5, MidpointRounding.AwayFromZero);



                // Gross minus discount plus ICE rounded to 2 decimals, e.g. 50 - 5 + 1.23 (from
                // 1.234) gives 46.23.
                decimal subTotal = decimal.Round(Convert.ToDecimal(item["ANOTADO"]) - Convert.ToDecimal(item["DESCUENTO"])+ Math.Round(Convert.ToDecimal(item["ICE"]), 2, MidpointRounding.AwayFromZero), 2, MidpointRounding.AwayFromZero);

                // With no ICE (Ice is already rounded to 2 decimals), the ICE quantity is null and
                // the ICE amounts are 0; otherwise the specific rate is the ICE amount per unit,
                // e.g. ICE 3 over quantity 2 gives 1.5.
                var cantidadIce= item2.Ice == 0 ? (decimal?)null : item2.Cantidad;
                var montoIceEspecifico= item2.Ice == 0 ? (decimal?)0 : Math.Round(Convert.ToDecimal(item["ICE"]), 5, MidpointRounding.AwayFromZero);
                var alicuotaEspecifica = item2.Ice == 0 ? (decimal?)0 : decimal.Round(Math.Round(Convert.ToDecimal(item["ICE"]), 5, MidpointRounding.AwayFromZero) 
                                                                         / item2.Cantidad, 5, MidpointRounding.AwayFromZero);


                // Each product code must have entries in HomologacionProductosDtos and
                // _ObtenerUnidadesConProductoDtos; First throws on a missing entry, and
                // FirstOrDefault returns null so the member access throws.
                int unidadMedida =Principal._ObtenerUnidadesConProductoDtos.Where(x => x.ProductoId == item2.CodProducto).FirstOrDefault().UnidadIdSin;


                string descripcion =Principal._ObtenerUnidadesConProductoDtos.Where(x => x.ProductoId == item2.CodProducto).FirstOrDefault().Articulo;
                

                // marcaIce is "1" when the row has ICE and "2" otherwise, and the ICE net price is
                // the subtotal only for rows with ICE.
                Sfe_FacturaIceDetalleDto iceDetalleDtodos = new Sfe_FacturaIceDetalleDto
                {
                    actividadEconomica = ActividadEconomica.CodigoActividadId,
                    codigoProductoSin = ActividadEconomica.ProductoIdSin,
                    codigoProducto = item2.CodProducto,
                    descripcion = descripcion.Trim(),
                    cantidad = item2.Cantidad,
                    unidadMedida = unidadMedida.ToString(),
                    precioUnitario = tmpPu,
                    montoDescuento = Math.Round(item2.Descuento, 2, MidpointRounding.AwayFromZero),
                    subTotal = subTotal,
                    marcaIce = item2.Ice > 0 ? "1" : "2",
                    alicuotaIva = 0,
                    precioNetoVentaIce = item2.Ice == 0? 0 : subTotal,
                    alicuotaEspecifica = alicuotaEspecifica,
                    alicuotaPorcentual = null,
                    montoIceEspecifico = montoIceEspecifico,
                    montoIcePorcentual = 0,
                    cantidadIce = cantidadIce,           
                     
                };





                _Sfe_FacturaIceDetalleDtos.Add(iceDetalleDtodos);
            }



        }

        /// <summary>
        /// Fills dtFACTUR_DETALLE_PRECIO_DETALLE with one row per non-flavour grid row that has a
        /// price type in column 17, blank codes included, and in SFE mode a matching DTO list.
        /// </summary>
        private void llenaFacturDetallePrecioDetalle(string NUM_AUTORIZACION, DataTable dtFACTUR_DETALLE_PRECIO_DETALLE, Grid grilla)
        {
            if (ActivaSFE)
                _FacturDetallePrecioDetalleDtos.Clear();

            for (int i = 1; i <= grilla.Rows - 1; i++)
            {
                // Unlike llenaFacturDetalle, price type "U" is not blank, so "U" rows are added
                // here too.
                if (grilla.Cell(i, 15).Text.Trim() != "2")
                {
                    if (grilla.Cell(i, 17).Text.Trim() != "")
                    {
                        int idReceta = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(i, 1).Text);
                        DataRow Fila = dtFACTUR_DETALLE_PRECIO_DETALLE.NewRow();
                        Fila["ID_RECETA"] = idReceta;
                        Fila["COD_PRODUCTO"] = grilla.Cell(i, 1).Text;
                        // Table quantity and gross are scaled by porcentajeVenta, and the charged
                        // amount subtracts the column 5 amount times porcentajeVenta times
                        // Porcentaje over 100, without rounding.
                        Fila["CANTIDAD"] = (decimal)grilla.Cell(i, 2).SingleValue * (decimal)porcentajeVenta;
                        Fila["ANOTADO"] = (decimal)grilla.Cell(i, 2).SingleValue * (decimal)porcentajeVenta * (decimal)grilla.Cell(i, 4).SingleValue;
                        Fila["COBRADO"] = ((decimal)grilla.Cell(i, 2).SingleValue * (decimal)porcentajeVenta * (decimal)grilla.Cell(i, 4).SingleValue) - (decimal)(grilla.Cell(i, 5).SingleValue * porcentajeVenta * TipoDouble(Porcentaje.Text) / 100);
                        Fila["NUM_AUTORIZACION"] = NUM_AUTORIZACION;
                        Fila["FACTURA"] = 0;
                        Fila["COMANDA"] = 0;
                        Fila["TIPO_PRECIO"] = grilla.Cell(i, 17).Text;
                        Fila["COD_SUCURSAL"] = _CodSuc;
                        Fila["EQUIVALENCIA"] = grilla.Cell(i, 18).Text;
                        dtFACTUR_DETALLE_PRECIO_DETALLE.Rows.Add(Fila);

                        //Agregado para el SDK
                        if (ActivaSFE)
                        {
                            // The DTO uses the unscaled quantity, gross and charged amount,
                            // without porcentajeVenta, so it can differ from the table row when
                            // porcentajeVenta is not 1.
                            var cantidad = (decimal)grilla.Cell(i, 2).SingleValue;
                            var anotado = (decimal)grilla.Cell(i, 2).SingleValue * (decimal)grilla.Cell(i, 4).SingleValue;
                            var cobrado = ((decimal)grilla.Cell(i, 2).SingleValue * (decimal)grilla.Cell(i, 4).SingleValue) - (decimal)(grilla.Cell(i, 5).SingleValue * TipoDouble(Porcentaje.Text) / 100);


                            int idReceta2 = _MenuVentasControlador.ObtieneIdReceta(Grilla.Cell(i, 1).Text);

                            // Equivalencia parses the column 18 text, which must be numeric here,
                            // and Fecha keeps the full server timestamp.
                            var item = new FacturDetallePrecioDetalleDto
                            {
                                IdReceta = idReceta2,
                                CodProducto = grilla.Cell(i, 1).Text,
                                Cantidad = cantidad,
                                Anotado = anotado,
                                Cobrado = cobrado,
                                NumAutorizacion = NUM_AUTORIZACION,
                                Factura = 0,
                                Comanda = 0,
                                TipoPrecio = grilla.Cell(i, 17).Text,
                                CodSucursal = _CodSuc,
                                Equivalencia = Convert.ToDecimal(grilla.Cell(i, 18).Text),
                                Fecha = _FechaHoraServidor,
                            };
                            _FacturDetallePrecioDetalleDtos.Add(item);
                        }

                    }
                }
            }

            if (ActivaSFE)
            {
                // With no qualifying rows a single default DTO is added, so in SFE mode the list
                // never ends up empty.
                if (_FacturDetallePrecioDetalleDtos.Count == 0)
                {
                    var item3 = new FacturDetallePrecioDetalleDto();
                    _FacturDetallePrecioDetalleDtos.Add(item3);
                }
            }

        }
        #endregion

    }
}
