/*
 * ICE product stock: header and detail queries, insert and update of one header.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;

namespace Repository.Interfaces
{
    public interface IStockProductoIceRepository
    {
        List<StockProductoIceDto> Sfe_StockProductoIceConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<StockProductoIceDetalleDto> Sfe_StockProductoIceDetalleConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(StockProductoIceDto pEntidad);
        ResultadoDto Update(StockProductoIceDto pEntidad);
    }
}
