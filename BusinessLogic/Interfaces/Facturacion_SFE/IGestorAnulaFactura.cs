/*
 * Inserts an AnulaFacturaDto entity and reports the outcome as a ResultadoDto.
 */
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace BusinessLogic.Interfaces.Facturacion_SFE
{
    public interface IGestorAnulaFactura
    {
        ResultadoDto Insert(AnulaFacturaDto pEntidad);
    }
}
