/*
 * Reads the active branches by running [COI].[OBTIENE_SUCURSALES_ACTIVOS] through DAL on the COI
 * connection string and returns the result as a DataTable.
 */
using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Sucursales de la empresa.
    /// </summary>
    public class SucursalesControlador
    {
        ConexionBDCOI conexion = new ConexionBDCOI();

        public DataTable ObtieneSucursalesActivos()
        {
            DAL dal = new DAL("[COI].[OBTIENE_SUCURSALES_ACTIVOS]");
            return dal.RealizarConsulta(conexion.Cadena());
        }
    }
}
