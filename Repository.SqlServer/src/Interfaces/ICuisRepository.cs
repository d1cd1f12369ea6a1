/*
 * CUIS records: a filtered query, insert and update, and two deactivation operations that each
 * take one record.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface ICuisRepository
    {
        List<CuisDto> Sfe_CuisConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(CuisDto pEntidad);
        ResultadoDto Update(CuisDto pEntidad);
        ResultadoDto Desactiva(CuisDto pEntidad);
        ResultadoDto DesactivaActual(CuisDto pEntidad);
    }
}
