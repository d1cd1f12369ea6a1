/*
 * Cashier data: listings of cashiers and enabled cashiers, a check, and insert or update of one
 * cashier at a time.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface ICajerosRepository
    {
        List<CajeroDto> Sfe_CajeroConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<CajeroHabilitadoDto> Sfe_CajeroHabilitadoConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        /// <summary>
        /// The check returns a single ResultadoDto instead of rows.
        /// </summary>
        ResultadoDto VerificaCajeroConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(CajeroDto pEntidad);
        ResultadoDto Update(CajeroDto pEntidad);
    }
}
