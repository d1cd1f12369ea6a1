/*
 * Lists the points of sale by running a stored procedure through DAL. The public method passes
 * only the procedure name to Consulta, which turns alternating name/value arguments into
 * parameters and returns the result table.
 */
using System;
using System.Data;
using CommonClass;
using CommonClass.Json;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Impresoras y puntos de venta.
    /// </summary>
    public class ImpresorasControlador
    {
        ConexionBDCOI conexion = new ConexionBDCOI();

        /// <summary>
        /// Arguments alternate name, value, so an odd count reads past the end of the array. Null
        /// values are sent as DBNull.Value.
        /// </summary>
        private DataTable Consulta(string procedimiento, params object[] parametros)
        {
            DAL dal = new DAL(procedimiento);
            for (int i = 0; i < parametros.Length; i += 2)
                dal.AgregarParametro((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return dal.RealizarConsulta(conexion.Cadena());
        }

        private bool Ejecuta(string procedimiento, params object[] parametros)
        {
            DAL dal = new DAL(procedimiento);
            for (int i = 0; i < parametros.Length; i += 2)
                dal.AgregarParametro((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return dal.EjecutarStoreProcedure(conexion.Cadena());
        }

        /// <summary>COD_PUNTO_DE_VENTA, DESCRIPCION.</summary>
        public DataTable ObtienePuntosdeVenta()
        {
            // No parameters, so the pairing loop in Consulta never runs.
            return Consulta("[COI].[OBTIENE_PUNTOS_DE_VENTA]");
        }
    }
}
