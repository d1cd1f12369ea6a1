/*
 * Authorization codes: option-plus-text queries, each returning one ResultadoDto, including a
 * central and a branch variant. Writes include a separate branch insert.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;

namespace Repository.Interfaces
{
    public interface ICodigoAutorizacionRepository
    {
        ResultadoDto Consultas(int pOpciones, string pBusqueda);
        ResultadoDto ConsultasRepCentral(int pOpciones, string pBusqueda);
        ResultadoDto VerificaCodigoSucursal(int pOpciones, string pBusqueda);
        ResultadoDto InsertaCodigoAutorizacion(CodigoAutorizacionDto pEntidad);
        ResultadoDto UpdateCodigoAutorizacion(CodigoAutorizacionDto pEntidad);
        ResultadoDto InsertaCodigoAutorizacionSuc(CodigoAutorizacionDto pEntidad);
    }
}
