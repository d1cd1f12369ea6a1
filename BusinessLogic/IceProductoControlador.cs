using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Tipos de ICE (impuesto a los consumos especificos) de los productos.
    /// </summary>
    public class IceProductoControlador
    {
        ConexionBDCOI conexion = new ConexionBDCOI();

        public DataTable obtieneDatosIce(bool activo)
        {
            DAL dal = new DAL("[COI].[OBTIENE_DATOS_ICE]");
            dal.AgregarParametro("@pActivo", activo);
            return dal.RealizarConsulta(conexion.Cadena());
        }
    }
}
