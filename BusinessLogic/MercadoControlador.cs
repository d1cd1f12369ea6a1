/*
 * Reads the customer markets by running one parameterless stored procedure on the COI database.
 */
using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Mercados de los clientes.
    /// </summary>
    public class MercadoControlador
    {
        ConexionBDCOI conexion = new ConexionBDCOI();

        public DataTable obtieneDatosMercado()
        {
            DAL dal = new DAL("[COI].[OBTIENE_DATOS_MERCADO]");
            // The procedure's rows are returned as they come, with no filtering here.
            return dal.RealizarConsulta(conexion.Cadena());
        }
    }
}
