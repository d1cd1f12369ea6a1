/*
 * Products and services. The query adds an optional activity filter after the search text, and
 * writes take a list and a catalog value.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface IProductosServiciosRepository
    {
        List<ProductosServiciosDto> Sfe_ProductosServiciosConsultas(int pOpciones, bool pActivo, string pBusqueda = "", string pActividad = "");
        ResultadoDto Insert(List<ProductosServiciosDto> pEntidad, int valorCatalogo);
        ResultadoDto Update(List<ProductosServiciosDto> pEntidad, int valorCatalogo);
    }
}
