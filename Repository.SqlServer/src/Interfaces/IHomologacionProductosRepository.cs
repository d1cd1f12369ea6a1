/*
 * Read-only product homologation lookup by option, active flag and optional search.
 */
using System.Collections.Generic;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface IHomologacionProductosRepository
    {
        List<HomologacionProductosDto> Sfe_HomologacionProductosConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
    }
}
