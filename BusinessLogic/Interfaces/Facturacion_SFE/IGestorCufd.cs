/*
 * Returns CufdDto lists keyed either by pSucursalId, pPuntoVentaId and pActivo, or by pSucursalId
 * and a pFecha string.
 */
using System.Collections.Generic;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace BusinessLogic.Interfaces.Facturacion_SFE
{
    public interface IGestorCufd
    {
        List<CufdDto> ObtenerCufdPorPuntoVenta(int pSucursalId, int pPuntoVentaId, bool pActivo);
        List<CufdDto> ObtenerCufdParacontingencias(int pSucursalId, string pFecha);
    }
}
