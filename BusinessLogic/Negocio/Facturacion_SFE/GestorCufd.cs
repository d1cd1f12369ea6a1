using System.Collections.Generic;
using BusinessLogic.Interfaces.Facturacion_SFE;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;
using Repository.SqlServer;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    public class GestorCufd : IGestorCufd
    {
        private readonly ICufdRepository _CufdRepository = new CufdRepository();

        /// <summary>
        /// The CUFD of the branch's point of sale (option 1 of Sfe_CufdConsultas).
        /// </summary>
        public List<CufdDto> ObtenerCufdPorPuntoVenta(int pSucursalId, int pPuntoVentaId, bool pActivo)
        {
            return _CufdRepository.Sfe_CufdConsultas(1, pActivo, pSucursalId, pPuntoVentaId.ToString());
        }

        /// <summary>
        /// The branch's CUFD that was valid on the contingency date (option 2 of Sfe_CufdConsultas).
        /// </summary>
        public List<CufdDto> ObtenerCufdParacontingencias(int pSucursalId, string pFecha)
        {
            return _CufdRepository.Sfe_CufdConsultas(2, false, pSucursalId, pFecha);
        }
    }
}
