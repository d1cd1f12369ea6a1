/*
 * Passes invoice cancellations straight to a SQL Server repository that is created once for each
 * manager instance.
 */
using BusinessLogic.Interfaces.Facturacion_SFE;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;
using Repository.SqlServer;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    public class GestorAnulaFactura : IGestorAnulaFactura
    {
        private readonly IAnulaFacturasRepository _AnulaFacturasRepository = new AnulaFacturasRepository();

        public ResultadoDto Insert(AnulaFacturaDto pEntidad)
        {
            // The repository's ResultadoDto is returned unchanged.
            return _AnulaFacturasRepository.Insert(pEntidad);
        }
    }
}
