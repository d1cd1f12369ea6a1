/*
 * Daily stock. Every operation comes in a general and an ice-cream-shop variant with the same
 * filters: templates, verification and physical inventory rebuild.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;

namespace Repository.Interfaces
{
    public interface IExistenciaDiariaRepository
    {
        List<PlantillaExistenciaDiariaDto> PlantillaExistenciaDiariaConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<PlantillaExistenciaDiariaDto> PlantillaExistenciaDiariaHeladeriaConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        /// <summary>
        /// Verification returns a list of ResultadoDto, one per result row.
        /// </summary>
        List<ResultadoDto> VerificaExistenciaDiariaConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<ResultadoDto> VerificaExistenciaDiariaHeladeriaConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<ExistenciaDiariaDto> ReconstruccionInventarioFisico(int pOpciones, bool pActivo, string pBusqueda = "");
        List<ExistenciaDiariaDto> ReconstruccionInventarioFisicoHeladeria(int pOpciones, bool pActivo, string pBusqueda = "");
    }
}
