/*
 * Runs COI stored procedures for shift-supervisor password checks and courtesy records, through
 * two private helpers that build a DAL call from name-value pairs.
 */
using System;
using System.Data;
using CommonClass;
using CommonClass.Json;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Personal: contraseña del jefe de turno y cortesías que autoriza.
    /// </summary>
    public class PersonalControlador
    {
        ConexionBDCOI conexion = new ConexionBDCOI();

        private DataTable Consulta(string procedimiento, params object[] parametros)
        {
            DAL dal = new DAL(procedimiento);
            for (int i = 0; i < parametros.Length; i += 2)
                dal.AgregarParametro((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return dal.RealizarConsulta(conexion.Cadena());
        }

        /// <summary>
        /// Uses the same pairing as Consulta, but returns the bool from EjecutarStoreProcedure
        /// rather than a table.
        /// </summary>
        private bool Ejecuta(string procedimiento, params object[] parametros)
        {
            DAL dal = new DAL(procedimiento);
            for (int i = 0; i < parametros.Length; i += 2)
                dal.AgregarParametro((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return dal.EjecutarStoreProcedure(conexion.Cadena());
        }

        /// <summary>El jefe de turno activo con esa contraseña (ya cifrada): COD_USUARIO, NOMBRE.</summary>
        public DataTable VerificaPassJefeTurno(string passCifrado)
        {
            return Consulta("[COI].[VERIFICA_PASS_JEFE_TURNO]", "@Pass", passCifrado);
        }

        /// <summary>Registra la cortesía; devuelve [0] su número.</summary>
        public DataTable InsertaCortesia(string codJefe, string codUsuario, DataTable productos)
        {
            // The whole products table is sent as one JSON string in @Productos rather than row by
            // row.
            return Consulta("[COI].[INSERTA_CORTESIA]", "@CodJefe", codJefe, "@CodUsuario", codUsuario, "@Productos", SerializarJson.Serializar(productos));
        }
    }
}
