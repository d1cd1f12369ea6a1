using System.Collections.Generic;
using BusinessLogic.Interfaces.Facturacion_SFE;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;
using Repository.SqlServer;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    public class GestorHomologacionProductos : IGestorHomologacionProductos
    {
        private readonly IHomologacionProductosRepository _HomologacionProductosRepository = new HomologacionProductosRepository();

        /// <summary>
        /// The SIN codes of the products on sale (option 1 of Sfe_HomologacionProductosConsultas).
        /// </summary>
        public List<HomologacionProductosDto> ObtenerTodosProdVenta(bool pActivo)
        {
            return _HomologacionProductosRepository.Sfe_HomologacionProductosConsultas(1, pActivo);
        }

        /// <summary>
        /// The SIN codes of products and services (option 2).
        /// </summary>
        public List<HomologacionProductosDto> ObtenerTodosProdVentaServicios(bool pActivo)
        {
            return _HomologacionProductosRepository.Sfe_HomologacionProductosConsultas(2, pActivo);
        }
    }
}
