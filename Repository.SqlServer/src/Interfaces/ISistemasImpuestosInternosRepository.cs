/*
 * Internal tax system records: filtered query, insert and update of a single record.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface ISistemasImpuestosInternosRepository
    {
        List<SistemasImpuestosInternosDto> Sfe_SistemasImpuestosInternosConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(SistemasImpuestosInternosDto pEntidad);
        ResultadoDto Update(SistemasImpuestosInternosDto pEntidad);
    }
}
