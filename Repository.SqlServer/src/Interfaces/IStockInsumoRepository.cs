/*
 * Supply stock. Reads cover stock, families, receipts, warehouses, SAP codes, current SAP
 * balances, balances, short dates and equivalences. Each read uses option, active flag and
 * optional search.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;

namespace Repository.Interfaces
{
    public interface IStockInsumoRepository
    {
        List<StockInsumoDto> Sfe_StockInsumoConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<StockInsumoDto> Sfe_StockInsumoFamiliasConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<StockInsumoDto> Sfe_StockInsumoIngresosConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        /// <summary>
        /// Has the same signature as the warehouse repository's query, so both return AlmacenDto
        /// rows.
        /// </summary>
        List<AlmacenDto> AlmacenConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<StockInsumoCodSapDto> StockInsumoCodSapConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<StockInsumoCodSapSaldoActualDto> StockInsumoCodSapSaldoActualConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<StockInsumoSaldosDto> Sfe_StockInsumoSaldosConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<StockInsumoFechaCortaDto> Sfe_StockInsumoFechaCortaConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<StockInsumoEquivalenciaDto> Sfe_StockInsumoEquivalenciaConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        /// <summary>
        /// Writes take a list of supply rows.
        /// </summary>
        ResultadoDto Insert(List<StockInsumoDto> pEntidad);
        ResultadoDto Update(List<StockInsumoDto> pEntidad);
    }
}
