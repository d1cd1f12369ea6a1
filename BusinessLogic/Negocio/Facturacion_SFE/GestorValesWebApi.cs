/*
 * Marks a voucher as redeemed by QR through a ValesRepository created with each manager instance.
 */
using BusinessLogic.Interfaces.Facturacion_SFE;
using DataAccessLayer.Pocos;
using Repository.Interfaces;
using Repository.SqlServer;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    public class GestorValesWebApi : IGestorValesWebApi
    {
        private readonly IValesRepository _ValesRepository = new ValesRepository();

        public ResultadoDto UpdateValeCanjeadoQR(ValesLiberadosDto pEntidad)
        {
            // The repository's result is returned without checks.
            return _ValesRepository.UpdateValeCanjeadoQR(pEntidad);
        }
    }
}
