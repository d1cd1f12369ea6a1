/*
 * Unit homologation. It has four read shapes: rows, display data, descriptions and units with
 * products. List inserts and updates complete it.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface IHomologacionUnidadRepository
    {
        List<HomologacionUnidadDto> Sfe_HomologacionUnidadConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        List<HomologacionMostrarDatosDto> Sfe_HomologacionUnidadConsult(int pOpciones, bool pActivo, string pBusqueda = "");
        /// <summary>
        /// The description lookup is the only one without an option code.
        /// </summary>
        List<HomologacionUnidadDescripcionDto> Sfe_HomologacionUnidadDescripcion(bool pActivo, string pBusqueda = "");
        List<ObtenerUnidadesConProductoDto> ObtenerUnidadesConProductoConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        ResultadoDto Insert(List<HomologacionUnidadDto> pEntidad);
        ResultadoDto Update(List<HomologacionUnidadDto> pEntidad);
    }
}
