/*
 * Queries economic activities by option, active flag and optional search text. Inserts and updates
 * take a whole list plus a catalog value and return one result.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface IActividadRepository
    {
        List<ListaActividadesDto> Sfe_ActividadesConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(List<ListaActividadesDto> pEntidad, int valorCatalogo);
        ResultadoDto Update(List<ListaActividadesDto> pEntidad, int valorCatalogo);
    }
}
