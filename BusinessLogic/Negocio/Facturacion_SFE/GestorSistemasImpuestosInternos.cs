using System.Collections.Generic;
using DataAccessLayer.Pocos;
using Repository.Interfaces;
using Repository.SqlServer;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    /// <summary>
    /// The system registered with Impuestos Internos (its code and the company's NIT) that Login
    /// loads into Principal.SistemasImpuestosInternosDto.
    /// </summary>
    public class GestorSistemasImpuestosInternos
    {
        private readonly ISistemasImpuestosInternosRepository _SistemasImpuestosInternosRepository = new SistemasImpuestosInternosRepository();

        public List<SistemasImpuestosInternosDto> ObtenerSistema(byte pSistemaId, bool pActivo)
        {
            return _SistemasImpuestosInternosRepository.Sfe_SistemasImpuestosInternosConsultas(1, pActivo, pSistemaId.ToString());
        }
    }
}
