/*
 * Runs one SQL command text, held in NombreFN, against a given connection string and returns its
 * single scalar result. Callers set the name, add name/value pairs with AgregarParametro, then
 * call EjecutaFuncion, which opens a new connection for each call. The parameter list persists
 * between calls, so later calls resend the same pairs unless ListaFN is replaced.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;

namespace DataAccessLayer
{
    public class ScalarFunctions : IDisposable
    {
        private SqlConnection conexion;
        public string NombreFN { get; set; } = string.Empty;
        public List<ParametrosFN> ListaFN { get; set; } = new List<ParametrosFN>();

        public string MensajeError { get; private set; } = string.Empty;

        public ScalarFunctions(string NombreFuncion)
        {
            NombreFN = NombreFuncion;
        }
        public ScalarFunctions() { }
        public void AgregarParametro(string NombreParametro, object ValorParametro)
        {
            ListaFN.Add(new ParametrosFN(NombreParametro, ValorParametro));
        }
        /// <summary>
        /// Items and nombreFN are aliases; writing them changes ListaFN and NombreFN.
        /// </summary>
        public List<ParametrosFN> Items { get { return ListaFN; } set { ListaFN = value; } }
        public string nombreFN { get { return NombreFN; } set { NombreFN = value; } }
        public object EjecutaFuncion(string CadenaConexion)
        {
            object respuesta = null;
            using (SqlConnection conn = new SqlConnection(CadenaConexion))
            {
                // CommandType stays Text, so NombreFN runs as SQL text, not as a procedure name.
                SqlCommand cmd = new SqlCommand(NombreFN, conn);
                cmd.CommandTimeout = 200;
                //En dado caso que SI tenga parametros los recorre y agrega al Comando
                if (ListaFN != null && ListaFN.Count > 0)
                {
                    foreach (var obj in ListaFN)
                    {
                        // Null becomes DBNull.Value so the parameter is sent as SQL NULL instead
                        // of left unset.
                        cmd.Parameters.AddWithValue(obj.NombreParametro, obj.ValorParametro ?? (object)DBNull.Value);
                    }
                }
                try
                {
                    conn.Open();
                    // Yields the first column of the first row, null when no rows return, or
                    // DBNull.Value for SQL NULL.
                    respuesta = cmd.ExecuteScalar();
                    MensajeError = string.Empty;
                    cmd.Connection.Close();
                }
                catch (SqlException ex)
                {
                    conn.Close();
                    // Only SqlException is caught and rewrapped; MensajeError is not updated on
                    // failure.
                    throw new Exception(ex.Message, ex);
                }
            }
            return respuesta;
        }
        #region IDisposable Support
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Connections opened by EjecutaFuncion are released by its using block, not here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (conexion != null)
                {
                    if (conexion.State == ConnectionState.Open)
                        conexion.Close();
                    conexion.Dispose();
                }
            }
        }
        #endregion
    }
}
