/*
 * Catalog entries: a filtered query, and insert and update of a single entry, with the option code
 * also passed through on writes.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface ICatalogosRepository
    {
        List<Sfe_CatalogosDto> Sfe_CatalogoConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(Sfe_CatalogosDto pEntidad, int pOpciones);
        ResultadoDto Update(Sfe_CatalogosDto pEntidad, int pOpciones);
    }
}
