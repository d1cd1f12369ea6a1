/*
 * Generic catalog data. The catalog value comes first in the query and follows the list on writes.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface IDatosRepository
    {
        List<DatosDto> Sfe_DatosConsultas(int valorCatalogo, int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(List<DatosDto> pEntidad, int valorCatalogo);
        ResultadoDto Update(List<DatosDto> pEntidad, int valorCatalogo);
    }
}
