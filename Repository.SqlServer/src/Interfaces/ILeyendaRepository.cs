/*
 * Legends: filtered query, and list insert and update with a catalog value.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface ILeyendaRepository
    {
        List<LeyendaDto> Sfe_LeyendaConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(List<LeyendaDto> pEntidad, int valorCatalogo);
        ResultadoDto Update(List<LeyendaDto> pEntidad, int valorCatalogo);
    }
}
