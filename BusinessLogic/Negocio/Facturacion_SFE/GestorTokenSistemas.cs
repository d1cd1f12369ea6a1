using System.Collections.Generic;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;
using Repository.SqlServer;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    /// <summary>
    /// The system's token for the SIAT services that Login loads into Principal.TokenSistemasDto.
    /// </summary>
    public class GestorTokenSistemas
    {
        private readonly ITokenSistemasRepository _TokenSistemasRepository = new TokenSistemasRepository();

        /// <summary>
        /// The system's tokens, the newest first.
        /// </summary>
        public List<TokenSistemasDto> ObtenerTokenSistema(byte pSistemaId, bool pActivo)
        {
            return _TokenSistemasRepository.Sfe_TokenSistemasConsultas(1, pActivo, pSistemaId.ToString());
        }
    }
}
