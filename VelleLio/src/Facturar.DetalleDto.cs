/*
 * Converts two detail tables into two lists of per-product DTOs held in this form's fields:
 * _FacturDetalleDtos from the first table and _Sfe_FacturaIceDetalleDtos from the second. In both
 * lists, rows that share a product code are merged into a single entry by adding their amounts.
 * The second pass also reads lookup lists on Principal and the Grilla text to fill product, unit,
 * description and ICE fields. Every entry is stamped with the date part of _FechaHoraServidor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using BusinessLogic;
using CommonClass;
using DataAccessLayer;
using Control = System.Windows.Forms.Control;
using System.Drawing.Printing;
using System.Data.SqlClient;
using ControlesUsuarioWindows;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Microsoft.PointOfService;

namespace VelleLio
{
    public partial class Facturar : Form
    {
        
        /// <summary>
        /// Both tables must supply every column read below. A DBNull in a numeric column makes
        /// Convert throw.
        /// </summary>
        private void LlenafacturDetalleDto(DataTable pDtFacturDetalle, DataTable pDtFacturDetalleForSFE)
        {            
            // Both lists are emptied only when ActivaSFE is set. Otherwise, rows from this call
            // are merged into entries left by earlier calls.
            if (Principal.ActivaSFE)
            {
                _FacturDetalleDtos.Clear();
                _Sfe_FacturaIceDetalleDtos.Clear();
            }
            

            foreach (DataRow fila in pDtFacturDetalle.Rows)
            {
                // Matching uses the trimmed code, the same value stored at creation. This keeps at
                // most one entry per code, which the Single calls below depend on.
                List<FacturDetalleDto> PosibleProductoRepetido =
                    _FacturDetalleDtos.Where(x => x.CodProducto == fila["COD_PRODUCTO"].ToString().Trim()).ToList();
                if (PosibleProductoRepetido != null && PosibleProductoRepetido.Count > 0)
                {
                    // Only Cantidad, Anotado, Descuento, Cobrado and Ice are summed. IdReceta,
                    // Factura, Comanda and the other fields keep the values from the first row
                    // with this code.
                    _FacturDetalleDtos.Single(x => x.CodProducto == fila["COD_PRODUCTO"].ToString().Trim()).Cantidad
                        = PosibleProductoRepetido.FirstOrDefault().Cantidad + Convert.ToDecimal(fila["CANTIDAD"]);
                    _FacturDetalleDtos.Single(x => x.CodProducto == fila["COD_PRODUCTO"].ToString().Trim()).Anotado
                        = PosibleProductoRepetido.FirstOrDefault().Anotado + Convert.ToDecimal(fila["ANOTADO"]);
                    _FacturDetalleDtos.Single(x => x.CodProducto == fila["COD_PRODUCTO"].ToString().Trim()).Descuento
                        = PosibleProductoRepetido.FirstOrDefault().Descuento + Convert.ToDecimal(fila["DESCUENTO"]);
                    _FacturDetalleDtos.Single(x => x.CodProducto == fila["COD_PRODUCTO"].ToString().Trim()).Cobrado
                        = PosibleProductoRepetido.FirstOrDefault().Cobrado + Convert.ToDecimal(fila["COBRADO"]);
                    // Each row's ICE is rounded to 2 places before it is added. For example, 0.125
                    // + 0.125 gives 0.13 + 0.13 = 0.26, not 0.25.
                    _FacturDetalleDtos.Single(x => x.CodProducto == fila["COD_PRODUCTO"].ToString().Trim()).Ice
                        = PosibleProductoRepetido.FirstOrDefault().Ice + Math.Round(Convert.ToDecimal(fila["ICE"]),2, MidpointRounding.AwayFromZero);

                    continue;
                }
                else
                {
                    FacturDetalleDto obj = new FacturDetalleDto
                    {
                        IdReceta = Convert.ToInt32(fila["ID_RECETA"]),
                        CodProducto = fila["COD_PRODUCTO"].ToString().Trim(),
                        Cantidad = Convert.ToDecimal(fila["CANTIDAD"]),
                        Anotado = Convert.ToDecimal(fila["ANOTADO"]),
                        Descuento = Convert.ToDecimal(fila["DESCUENTO"]),
                        Cobrado = Convert.ToDecimal(fila["COBRADO"]),
                        NumAutorizacion = fila["NUM_AUTORIZACION"].ToString(),
                        Factura = Convert.ToInt32(fila["FACTURA"]),
                        Comanda = Convert.ToInt32(fila["COMANDA"]),
                        CodSucursal = fila["COD_SUCURSAL"].ToString(),
                        Ice = Math.Round(Convert.ToDecimal(fila["ICE"]), 2, MidpointRounding.AwayFromZero),
                        Fecha = _FechaHoraServidor.Date
                    };
                    _FacturDetalleDtos.Add(obj);
                }
            }

            foreach (DataRow fila in pDtFacturDetalleForSFE.Rows)
            {

                // Unlike the first loop, CodProducto is stored untrimmed here. All lookups and
                // merging in this loop use it as-is.
                FacturDetalleDto facturDetalle = new FacturDetalleDto
                {
                    IdReceta = Convert.ToInt32(fila["ID_RECETA"]),
                    CodProducto = fila["COD_PRODUCTO"].ToString(),
                    Cantidad = Convert.ToDecimal(fila["CANTIDAD"]),
                    Anotado = Convert.ToDecimal(fila["ANOTADO"]),
                    Descuento = Convert.ToDecimal(fila["DESCUENTO"]),
                    Cobrado = Convert.ToDecimal(fila["COBRADO"]),
                    NumAutorizacion = fila["NUM_AUTORIZACION"].ToString(),
                    Factura = Convert.ToInt32(fila["FACTURA"]),
                    Comanda = Convert.ToInt32(fila["COMANDA"]),
                    CodSucursal = fila["COD_SUCURSAL"].ToString(),
                    Ice = Math.Round(Convert.ToDecimal(fila["ICE"]), 2, MidpointRounding.AwayFromZero),
                    Fecha = _FechaHoraServidor.Date
                };

                // First throws InvalidOperationException when no homologation entry has this
                // product code.
                HomologacionProductosDto resultado =
                    Principal.HomologacionProductosDtos.Where(x =>
                        x.ProductoId == facturDetalle.CodProducto).First();

                // The price is taken from this row alone. For example, Anotado 10 and Cantidad 3
                // give 3.33333. A zero Cantidad throws DivideByZeroException.
                decimal precioUnitario =
                    decimal.Round(
                        facturDetalle.Anotado / facturDetalle.Cantidad,
                        5, MidpointRounding.AwayFromZero);

                // ICE is rounded to 5 places here, not 2. For example, Anotado 100, Descuento 10
                // and ICE 5.123456 give 95.12346.
                decimal SubTotal =
                    decimal.Round(
                        Convert.ToDecimal(fila["ANOTADO"]) - Convert.ToDecimal(fila["DESCUENTO"]) +
                        Math.Round(Convert.ToDecimal(fila["ICE"]), 5, MidpointRounding.AwayFromZero),
                        5, MidpointRounding.AwayFromZero);

                decimal? montoIceEspecifico; decimal? alicuotaEspecifica; decimal? cantidadIce;
                // The test uses the 2-place rounded Ice, so a raw ICE of 0.004 follows the no-ICE
                // branch.
                if (facturDetalle.Ice == 0)
                {
                    // A null cantidadIce stays null after any later nullable addition in the merge
                    // path.
                    cantidadIce = null;
                    montoIceEspecifico = 0;
                    alicuotaEspecifica = 0;
                }
                else
                {
                    cantidadIce = facturDetalle.Cantidad;
                    decimal ice = Math.Round(Convert.ToDecimal(fila["ICE"]), 5, MidpointRounding.AwayFromZero);
                    // The amount is rebuilt as quantity times the rounded per-unit rate, so it can
                    // differ from the raw ICE. For example, ICE 10 and Cantidad 3 give a rate of
                    // 3.33333 and an amount of 9.99999. With ICE 6 and Cantidad 4, both equal 6.
                    decimal alicuota = Math.Round(ice / facturDetalle.Cantidad, 5, MidpointRounding.AwayFromZero);
                    alicuotaEspecifica = alicuota;
                    montoIceEspecifico = cantidadIce * alicuotaEspecifica;

                }

                // Requires a unit entry for the code. FirstOrDefault returns null otherwise, and
                // reading UnidadIdSin then throws.
                int unidadMedida = Principal._ObtenerUnidadesConProductoDtos
                    .Where(x => x.ProductoId == facturDetalle.CodProducto).FirstOrDefault().UnidadIdSin;
                string descrip = "";
                // Scans grid rows from 1 up, skipping row 0. Column 1 is compared with the code
                // and column 3 is taken as the text. The last matching row wins, and descrip stays
                // empty if none match.
                for (int i = 1; i <= Grilla.Rows - 1; i++)
                {
                    if (Grilla.Cell(i, 1).Text == facturDetalle.CodProducto)
                        descrip = Grilla.Cell(i, 3).Text;
                }

                // Codes whose first letter is S, in either case, use the grid text. Any other code
                // uses the Articulo field of the unit entry. An empty code makes Substring throw.
                string descripcionMostrar =
                    facturDetalle.CodProducto.Substring(0, 1).ToUpper() == "S"
                        ? descrip
                        : Principal._ObtenerUnidadesConProductoDtos
                            .Where(x => x.ProductoId == facturDetalle.CodProducto).FirstOrDefault().Articulo;


                List<Sfe_FacturaIceDetalleDto> PosibleProductoRepetido =
                    _Sfe_FacturaIceDetalleDtos.Where(x => x.codigoProducto == facturDetalle.CodProducto).ToList();

                if (PosibleProductoRepetido != null && PosibleProductoRepetido.Count > 0)
                {
                    // On a repeat, only the quantity and amount fields are accumulated. The
                    // descripcion, precioUnitario, marcaIce and SIN fields stay as set by the
                    // first row, so the stored unit price is not recomputed for the summed
                    // quantity.
                    _Sfe_FacturaIceDetalleDtos.Single(x => x.codigoProducto == facturDetalle.CodProducto).cantidad
                        = PosibleProductoRepetido.FirstOrDefault().cantidad + facturDetalle.Cantidad;

                    _Sfe_FacturaIceDetalleDtos.Single(x => x.codigoProducto == facturDetalle.CodProducto).montoDescuento = PosibleProductoRepetido.FirstOrDefault().montoDescuento + Math.Round(facturDetalle.Descuento, 2, MidpointRounding.AwayFromZero);
                    _Sfe_FacturaIceDetalleDtos.Single(x => x.codigoProducto == facturDetalle.CodProducto).subTotal = PosibleProductoRepetido.FirstOrDefault().subTotal + SubTotal;
                    // The net ICE sale price grows only by the subtotals of rows that carry ICE. A
                    // repeat row without ICE adds 0.
                    _Sfe_FacturaIceDetalleDtos.Single(x => x.codigoProducto == facturDetalle.CodProducto).precioNetoVentaIce
                        =
                        _Sfe_FacturaIceDetalleDtos.Single(x => x.codigoProducto == facturDetalle.CodProducto).precioNetoVentaIce +
                        (facturDetalle.Ice == 0 ? 0 : SubTotal );
                    _Sfe_FacturaIceDetalleDtos.Single(x => x.codigoProducto == facturDetalle.CodProducto).montoIceEspecifico
                        =
                        _Sfe_FacturaIceDetalleDtos.Single(x => x.codigoProducto == facturDetalle.CodProducto).montoIceEspecifico +
                        montoIceEspecifico;
                    _Sfe_FacturaIceDetalleDtos.Single(x => x.codigoProducto == facturDetalle.CodProducto).cantidadIce
                        =
                        _Sfe_FacturaIceDetalleDtos.Single(x => x.codigoProducto == facturDetalle.CodProducto).cantidadIce +
                        cantidadIce;

                    continue;
                }
                else
{
                    
                    // The economic activity and SIN product code come from the homologation
                    // lookup. The IVA rate and percentage ICE amount are zero, and the percentage
                    // rate is null.
                    Sfe_FacturaIceDetalleDto facturaIceDetalleDto =
                        new Sfe_FacturaIceDetalleDto
                        {
                            actividadEconomica =
                                resultado.CodigoActividadId,
                            codigoProductoSin = resultado.ProductoIdSin,
                            codigoProducto = facturDetalle.CodProducto,
                            descripcion = descripcionMostrar,
                            cantidad =
                                facturDetalle
                                    .Cantidad,
                            unidadMedida = unidadMedida.ToString(),
                            precioUnitario = precioUnitario,
                            montoDescuento =
                                Math.Round(facturDetalle.Descuento,
                                    2, MidpointRounding.AwayFromZero), 
                            subTotal = SubTotal,
                            marcaIce = facturDetalle.Ice > 0 ? "1" : "2",
                            alicuotaIva = new decimal(),
                            precioNetoVentaIce =
                                facturDetalle.Ice == 0
                                    ? 0
                                    : SubTotal,
                            alicuotaEspecifica =
                                alicuotaEspecifica,
                            alicuotaPorcentual = null,
                            montoIceEspecifico = montoIceEspecifico,
                            montoIcePorcentual =
                                new decimal(),
                            cantidadIce =
                                cantidadIce
                        };
                    _Sfe_FacturaIceDetalleDtos.Add(facturaIceDetalleDto);
                }
            }
        }
    }
}
