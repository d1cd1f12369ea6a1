using System.Collections.Generic;
using BusinessLogic.Interfaces.Facturacion_SFE;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;
using Repository.SqlServer;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    /// <summary>
    /// The sales screens create it; Login reads through it the SIN catalogues that Principal holds
    /// (the invoice legends and the identity document types).
    /// </summary>
    public class GestorCatalogos : IGestorCatalogos
    {
        private readonly ILeyendaRepository _LeyendaRepository = new LeyendaRepository();
        private readonly IDatosRepository _DatosRepository = new DatosRepository();

        /// <summary>
        /// The legends of the economic activity pCodigoActividad.
        /// </summary>
        public List<LeyendaDto> ObtenerLeyendas(string pCodigoActividad, bool pActivo)
        {
            return _LeyendaRepository.Sfe_LeyendaConsultas(1, pActivo, pCodigoActividad);
        }

        /// <summary>
        /// The rows of SIN catalogue pCatalogo (Catalogos.Sfe_*).
        /// </summary>
        public List<DatosDto> ObtenerDatosCatalogo(int pCatalogo, bool pActivo)
        {
            return _DatosRepository.Sfe_DatosConsultas(pCatalogo, 1, pActivo);
        }
    }
}
