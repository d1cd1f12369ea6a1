/*
 * Product stock. Queries cover stock, receipts, bulk loading, and sales reports by sale type and
 * for the ice-cream shop. Bulk operations take a list plus the user name.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;

namespace Repository.Interfaces
{
    public interface IStockProductoRepository
    {
        List<StockProductoDto> Sfe_StockProductoConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<StockProductoDto> Sfe_StockProductoIngresosConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<StockProductoCargaMasivaDto> StockProductoConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<ReporteVentaTipoVentaDto> ReporteProductoVentaConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<ReporteVentaHeladeriaDto> ReporteProductoHeladeriaConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        /// <summary>
        /// Plain insert and update take only the list, with no user.
        /// </summary>
        ResultadoDto Insert(List<StockProductoDto> pEntidad);
        ResultadoDto Update(List<StockProductoDto> pEntidad);
        ResultadoDto InsertMasivoProducto(List<StockProductoCreacionMasivaDto> pEntidad, string pUsuario);
        ResultadoDto InsertMasivoInsumo(List<StockProductoCreacionMasivaDto> pEntidad, string pUsuario);
        /// <summary>
        /// The Valida operations check a bulk list, by SAP code, combo price or recipe supply code,
        /// before the matching bulk insert.
        /// </summary>
        ResultadoDto ValidaCodigoSapMasivoInsumo(List<StockProductoCreacionMasivaDto> pEntidad, string pUsuario);
        ResultadoDto ValidaCodigoSapMasivoProducto(List<StockProductoCreacionMasivaDto> pEntidad, string pUsuario);
        ResultadoDto ValidaPrecioComboMasivoProducto(List<StockProductoCreacionMasivaDto> pEntidad, string pUsuario);
        ResultadoDto ValidaCodigoSapInsumoRecetaMasiva(List<StockProductoCreacionMasivaDto> pEntidad, string pUsuario);
        /// <summary>
        /// Bulk updates change pack prices, prices or the active flag, each for a list of rows.
        /// </summary>
        ResultadoDto UpdateMasivoProductoPrecioPack(List<StockProductoPrecioPackMasivaDto> pEntidad, string pUsuario);
        ResultadoDto UpdateMasivoProductoPrecio(List<StockProductoCargaMasivaDto> pEntidad, string pUsuario);
        ResultadoDto UpdateMasivoProductoActivo(List<StockProductoCargaMasivaDto> pEntidad, string pUsuario);
    }
}
