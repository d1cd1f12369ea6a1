/*
 * Points of sale: filtered query, insert and update of one point.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface IPuntoVentaRepository
    {
        List<PuntoVentaDto> Sfe_PuntoVentaConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(PuntoVentaDto pEntidad);
        ResultadoDto Update(PuntoVentaDto pEntidad);
    }
}
