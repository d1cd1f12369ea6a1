/*
 * Modification log: the query returns one ResultadoDto, and writes take a list of log entries.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;

namespace Repository.Interfaces
{
    public interface ILogRepository
    {
        ResultadoDto LogConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(List<ModificacionLogDto> pEntidad);
        ResultadoDto Update(List<ModificacionLogDto> pEntidad);
    }
}
