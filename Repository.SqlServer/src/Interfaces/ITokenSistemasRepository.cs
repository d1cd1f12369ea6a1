/*
 * System tokens: filtered query, insert, update and a separate deactivation of one token.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface ITokenSistemasRepository
    {
        List<TokenSistemasDto> Sfe_TokenSistemasConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(TokenSistemasDto pEntidad);
        ResultadoDto Update(TokenSistemasDto pEntidad);
        ResultadoDto DesactivaToken(TokenSistemasDto pEntidad);
    }
}
