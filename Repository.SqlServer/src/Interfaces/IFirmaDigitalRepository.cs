/*
 * Digital signature records: filtered query, insert and update of one record.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface IFirmaDigitalRepository
    {
        List<FirmaDigitalDto> Sfe_FirmaDigitalConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(FirmaDigitalDto pEntidad);
        ResultadoDto Update(FirmaDigitalDto pEntidad);
    }
}
