/*
 * Credit and debit notes. All five members return ResultadoDto. The query filters by option, date
 * and optional text, and writes cover standard and ICE notes and the emitted-note update.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface INotaCredDebRepository
    {
        ResultadoDto Sfe_NotasCredDebConsultas(int pOpciones, DateTime pFecha, string pBusqueda = "");
        ResultadoDto InsertNotaStandard(NotaCredDebStandardDto pEntidad);
        ResultadoDto ActualizaNotaEmitida(Sfe_NotaCredDebEmitidaDtos pEntidad);
        ResultadoDto UpdateNotaStandard(NotaCredDebStandardDto pEntidad);
        ResultadoDto InsertNotaIce(NotaCredDebIceStandardDto pEntidad);
    }
}
