using System.Linq;
using BusinessLogic.Interfaces.Facturacion_SFE;
using DataAccessLayer.Pocos;
using Repository.Interfaces;
using Repository.SqlServer;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    public class GestorCajeros : IGestorCajeros
    {
        private readonly ICajerosRepository _CajerosRepository = new CajerosRepository();

        /// <summary>
        /// The user's open cashier session (option 2 of Sfe_CajerosConsultas), null when there is none.
        /// </summary>
        public CajeroHabilitadoDto ObtenerDatosCajeroHabilitadoUsuario(string pUsuario, bool pActivo)
        {
            return _CajerosRepository.Sfe_CajeroHabilitadoConsultas(2, pActivo, pUsuario).FirstOrDefault();
        }
    }
}
