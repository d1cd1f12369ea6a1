using System.Collections.Generic;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;
using Repository.SqlServer;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    /// <summary>
    /// CUIS of the branch that Login loads into Principal.CuisDto.
    /// </summary>
    public class GestorCuis
    {
        private readonly ICuisRepository _CuisRepository = new CuisRepository();

        /// <summary>
        /// The branch's CUIS, the newest first (Sfe_CuisConsultas by branch id).
        /// </summary>
        public List<CuisDto> ObtenerCuisPorSucursal(int pSucursalId, bool pActivo)
        {
            return _CuisRepository.Sfe_CuisConsultas(1, pActivo, pSucursalId.ToString());
        }
    }
}
