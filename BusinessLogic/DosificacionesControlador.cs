using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Dosificaciones vigentes (las vistas previas del menú toman la sucursal de la primera).
    /// </summary>
    public class DosificacionesControlador
    {
        ConexionBDCOI conexion = new ConexionBDCOI();

        /// <summary>[0] sucursal, [1] autorización, [2] empresa, [3] NIT de cada dosificación vigente.</summary>
        public DataTable ObtieneDatos()
        {
            DAL dal = new DAL("[COI].[OBTIENE_DATOS_DOSIFICACIONES]");
            return dal.RealizarConsulta(conexion.Cadena());
        }
    }
}
