using System.Threading.Tasks;
using Autenticacion;

namespace FacturacionGestor.Interfaces
{
    /// <summary>
    /// Contract for authenticating a user with the tax service and returning its security token.
    /// </summary>
    public interface IGestorAutenticacion
    {
        /// <summary>
        /// Permite obtener el token de seguridad configurando lo especificado en la clase DatosAutenticacionRecord.cs
        /// </summary>
        /// <param name="request">Datos del usuario</param>
        /// <returns>Token de seguridad</returns>
        Task<tokenResponse> Autenticar(DatosUsuarioRequest request);
    }
}
