/*
 * Looks up a CajeroHabilitadoDto from a user string and an active flag.
 */
using DataAccessLayer.Pocos;

namespace BusinessLogic.Interfaces.Facturacion_SFE
{
    public interface IGestorCajeros
    {
        CajeroHabilitadoDto ObtenerDatosCajeroHabilitadoUsuario(string pUsuario, bool pActivo);
    }
}
