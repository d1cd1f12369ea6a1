using System.Collections.Generic;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;
using Repository.SqlServer;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    /// <summary>
    /// Unit homologation (local unit to SIN unit) that Principal loads for the invoices.
    /// </summary>
    public class GestorHomologacionUnidad
    {
        private readonly IHomologacionUnidadRepository _HomologacionUnidadRepository = new HomologacionUnidadRepository();

        public List<HomologacionUnidadDto> ObtenerHomologacionUnidad(bool pActivo)
        {
            return _HomologacionUnidadRepository.Sfe_HomologacionUnidadConsultas(1, pActivo);
        }

        public List<HomologacionUnidadDescripcionDto> ObtenerHomologacionUnidadDescripcion(bool pActivo)
        {
            return _HomologacionUnidadRepository.Sfe_HomologacionUnidadDescripcion(pActivo);
        }

        /// <summary>
        /// The products with their unit (option 4 of Sfe_HomologacionUnidadesConsultas).
        /// </summary>
        public List<ObtenerUnidadesConProductoDto> ObtenerUnidadesConProducto(bool pActivo)
        {
            return _HomologacionUnidadRepository.ObtenerUnidadesConProductoConsultas(4, pActivo);
        }
    }
}
