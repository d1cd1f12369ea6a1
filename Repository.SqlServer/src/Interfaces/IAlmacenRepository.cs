/*
 * Queries warehouses by option, active flag and optional search text, and inserts or updates a
 * list of them.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;

namespace Repository.Interfaces
{
    public interface IAlmacenRepository
    {
        List<AlmacenDto> AlmacenConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(List<AlmacenDto> pEntidad);
        ResultadoDto Update(List<AlmacenDto> pEntidad);
    }
}
