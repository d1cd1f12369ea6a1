/*
 * Two lookups, each returning a HomologacionProductosDto list for an active flag; the second is
 * the Servicios variant.
 */
using System.Collections.Generic;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace BusinessLogic.Interfaces.Facturacion_SFE
{
    public interface IGestorHomologacionProductos
    {
        List<HomologacionProductosDto> ObtenerTodosProdVenta(bool pActivo);
        List<HomologacionProductosDto> ObtenerTodosProdVentaServicios(bool pActivo);
    }
}
