/*
 * CUFD records. The query adds a branch id, defaulting to zero, before the search text. Besides
 * insert and update, three operations change which record is in force.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface ICufdRepository
    {
        List<CufdDto> Sfe_CufdConsultas(int pOpciones, bool pActivo, int pSucursalId = 0, string pBusqueda = "");
        ResultadoDto Insert(CufdDto pEntidad);
        ResultadoDto Update(CufdDto pEntidad);
        ResultadoDto HabilitaAnteriorCUFD(CufdDto pEntidad);
        ResultadoDto DesactivaFechaVencidad(CufdDto pEntidad);
        ResultadoDto DesactivaActual(CufdDto pEntidad);
    }
}
