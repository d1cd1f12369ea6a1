/*
 * Central orders. Reads cover central orders, branch requirements, branch requirements by date and
 * SAP orders. A general and an ice-cream-shop variant exist for the temporary order, the order
 * insert and the requirement insert.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;

namespace Repository.Interfaces
{
    public interface IPedidoCentralRepository
    {
        List<PedidoCentralDto> PedidoCentralConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<PedidoCentralSucursalDto> PedidoCentralSucursalConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<PedidoCentralSucursalDto> PedidoCentralSucursalFechaConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<PedidoCentralSucursalDto> PedidoSAPConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        /// <summary>
        /// Both temporary order reads take no filters at all.
        /// </summary>
        List<RecuperaPedidoCentralTempDto> ObtenerPedidoTemporal();
        List<RecuperaPedidoCentralTempDto> ObtenerPedidoTemporalHeladeria();
        ResultadoDto Insert(List<PedidosCentralDto> pEntidad);
        ResultadoDto InsertHeladeria(List<PedidosCentralDto> pEntidad);
        /// <summary>
        /// There is a single update, with no ice-cream-shop counterpart.
        /// </summary>
        ResultadoDto Update(List<PedidosCentralDto> pEntidad);
        ResultadoDto InsertRequerimiento(List<PedidoCentralSucursalDto> pEntidad);
        ResultadoDto InsertRequerimientoHeladeria(List<PedidoCentralSucursalDto> pEntidad);
    }
}
