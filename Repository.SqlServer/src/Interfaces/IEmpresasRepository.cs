/*
 * Companies: filtered query, a parameterless company data read, single insert and update.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;

namespace Repository.Interfaces
{
    public interface IEmpresasRepository
    {
        List<EmpresaDto> EmpresasConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<DatosEmpresaDto> DatosEmpresa();
        ResultadoDto Insert(EmpresaDto pEntidad);
        ResultadoDto Update(EmpresaDto pEntidad);
    }
}
