/*
 * Transfers: two report queries, a generic list, and list insert and update.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;

namespace Repository.Interfaces
{
    public interface ITransferenciaRepository
    {
        List<TransferenciaReporteDto> TransferenciaReporteConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<ReporteTransferenciaDto> TransferenciaReporteConsultas2(int pOpciones, bool pActivo, string pBusqueda = "");
        /// <summary>
        /// The caller picks the row type through the type argument, and the filters are the same as
        /// in the other queries.
        /// </summary>
        List<TResultado> ObtieneListaParaTransferencia<TResultado>(int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(List<TransferenciaDto> pEntidad);
        ResultadoDto Update(List<TransferenciaDto> pEntidad);
    }
}
