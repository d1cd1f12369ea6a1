/*
 * A single update that takes a ValesLiberadosDto and returns a ResultadoDto.
 */
using DataAccessLayer.Pocos;

namespace BusinessLogic.Interfaces.Facturacion_SFE
{
    public interface IGestorValesWebApi
    {
        ResultadoDto UpdateValeCanjeadoQR(ValesLiberadosDto pEntidad);
    }
}
