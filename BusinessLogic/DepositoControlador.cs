/*
 * Lists the branch's depots through a single stored procedure, sending the activo flag as @pActivo
 * and returning the result table unchanged.
 */
using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Depositos (almacenes) de la sucursal.
    /// </summary>
    public class DepositoControlador
    {
        ConexionBDCOI conexion = new ConexionBDCOI();

        public DataTable obtieneDatosDeposito(bool activo)
        {
            DAL dal = new DAL("[COI].[OBTIENE_DATOS_DEPOSITO]");
            dal.AgregarParametro("@pActivo", activo);
            return dal.RealizarConsulta(conexion.Cadena());
        }
    }
}
