using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Vendedores: los usuarios cargados en la tabla USUARIO.
    /// </summary>
    public class VendedorControlador
    {
        ConexionBDCOI conexion = new ConexionBDCOI();

        public DataTable VendedorList()
        {
            DAL dal = new DAL("[COI].[OBTIENE_VENDEDORES]");
            return dal.RealizarConsulta(conexion.Cadena());
        }
    }
}
