/*
 * Runs the stored procedures of several DAL instances as one all-or-nothing SqlTransaction.
 * Callers add configured DAL objects through Items, and EjecutarTransaccion executes them in list
 * order on a single connection. It uses only each DAL's NombreSP and Items, not DAL's own
 * execution methods. All commands commit together, and a SqlException rolls back every one of them
 * and is rethrown wrapped.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace DataAccessLayer
{
    public class Transaccion
    {
        private String MensajeError = String.Empty;
        private List<DAL> Lote = new List<DAL>();

        public Transaccion() { }

        /// <summary>
        /// Get-only, but the returned list can be changed, which is how callers queue DAL objects.
        /// The list is never cleared after a run.
        /// </summary>
        public List<DAL> Items
        {
            get { return Lote; }
        }

        /// <summary>
        /// Propiedad que devuelve el error en caso de que se presente en la ejecución del StoreProcedure
        /// </summary>
        public String Error
        {
            get { return MensajeError; }
        }

        /// <summary>
        /// Método para ejecutar un grupo de Store Procedures.
        /// Es una forma de ejecutar una transacción en la base de datos
        /// </summary>
        public bool EjecutarTransaccion(String CadenaConexion)
        {
            if (Lote.Count > 0)
            {
                using (SqlConnection Conexion = new SqlConnection(CadenaConexion))
                {
                    Conexion.Open();
                    SqlTransaction Transaccion = Conexion.BeginTransaction();
                    try
                    {
                        for (int Item = 0; Item < Lote.Count; Item++)
                        {
                            // The adapter is used only for its SelectCommand. Each procedure runs
                            // with ExecuteNonQuery, so any rows it selects are discarded.
                            using (SqlDataAdapter Consulta = new SqlDataAdapter(Lote[Item].NombreSP, Conexion))
                            {
                                Consulta.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                                Consulta.SelectCommand.CommandTimeout = 200;

                                for (int i = 0; i < Lote[Item].Items.Count; i++)
                                    Consulta.SelectCommand.Parameters.AddWithValue(Lote[Item].Items[i].NombreParametro, (object)Lote[Item].Items[i].ValorParametro ?? DBNull.Value);

                                // SqlClient requires every command on a connection with a pending
                                // local transaction to be enlisted in it; otherwise
                                // ExecuteNonQuery throws InvalidOperationException.
                                Consulta.SelectCommand.Transaction = Transaccion;
                                Consulta.SelectCommand.ExecuteNonQuery();
                            }
                        }
                        Transaccion.Commit();
                        MensajeError = string.Empty;
                        return true;
                    }
                    catch (SqlException ex)
                    {
                        Transaccion.Rollback();
                        throw new Exception(ex.Message, ex);
                    }
                }
            }
            return true;
        }
    }
}
