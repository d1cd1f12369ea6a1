/*
 * Runs SQL Server stored procedures and text commands, plus ODBC queries, from one reusable
 * object. The caller sets a procedure name or passes command text, queues name/value pairs with
 * AgregarParametro, then calls one execution method with a connection string. Each SqlClient
 * method opens and disposes its own connection, copies every queued ParametrosSP into the command
 * with null sent as DBNull, and sets a 200-second timeout, except where noted. SqlClient errors
 * are rethrown wrapped in Exception, while the ODBC method stores its error in Error instead of
 * throwing. Transaccion reuses NombreSP and Items to batch several instances.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;

namespace DataAccessLayer
{ 
    /// <summary>
    /// One instance holds one command name and one parameter list. The execution methods never
    /// clear the list, so reusing an instance resends earlier parameters.
    /// </summary>
    public class DAL
    {        
        private String _nombreSP = String.Empty;
        private List<ParametrosSP> Lista = new List<ParametrosSP>();
        /// <summary>
        /// Every successful call resets this to empty. Only RealizarConsultaODBC stores a message
        /// here; the other methods throw instead.
        /// </summary>
        private String MensajeError = String.Empty;

        public DAL(String NombreStoreProcedure)
        {
            this._nombreSP = NombreStoreProcedure;
        }
        public DAL() { }

        public String NombreSP
        {
            get { return _nombreSP; }
            set { _nombreSP = value; }
        }

        /// <summary>
        /// Método que agrega parámetros de entrada al StoreProcedure
        /// </summary>
        public void AgregarParametro(String NombreParametro, Object ValorParametro)
        {
            Lista.Add(new ParametrosSP(NombreParametro, ValorParametro));
        }

        /// <summary>
        /// Transaccion reads this list directly, so it must hold the full parameter set before a
        /// batch runs.
        /// </summary>
        public List<ParametrosSP> Items
        {
            get { return Lista; }
            set { Lista = value; }
        }

        /// <summary>
        /// Propiedad que devuelve el error en caso de que se presente en la ejecución del StoreProcedure
        /// </summary>
        public String Error
        {
            get { return MensajeError; }
        }

        /// <summary>
        /// Método para ejecutar StoredProcedures
        /// </summary>
        public bool EjecutarStoreProcedure(String CadenaConexion)
        {
            try
            {
                using (SqlConnection Conexion = new SqlConnection(CadenaConexion))
                {
                    using (SqlCommand Comando = new SqlCommand(NombreSP, Conexion))
                    {
                        Comando.CommandType = CommandType.StoredProcedure;
                        Comando.CommandTimeout = 200;

                        for (int i = 0; i < Lista.Count; i++)
                            Comando.Parameters.AddWithValue(Lista[i].NombreParametro, (object)Lista[i].ValorParametro ?? DBNull.Value);

                        Conexion.Open();
                        Comando.ExecuteNonQuery();
                    }
                }
                MensajeError = string.Empty;
                return true;
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.Message, ex);
            }

        }

        /// <summary>
        /// Método para ejecutar StoredProcedures que devuelven un SELECT asociado
        /// </summary>
        public DataTable RealizarConsulta(String CadenaConexion)
        {
            DataTable dt = new DataTable();
            try
            {
                using (SqlConnection Conexion = new SqlConnection(CadenaConexion))
                {
                    using (SqlDataAdapter Consulta = new SqlDataAdapter(NombreSP, Conexion))
                    {
                        Consulta.SelectCommand.CommandType = CommandType.StoredProcedure;
                        Consulta.SelectCommand.CommandTimeout = 200;

                        for (int i = 0; i < Lista.Count; i++)
                        {
                            Consulta.SelectCommand.Parameters.AddWithValue(Lista[i].NombreParametro, (object)Lista[i].ValorParametro ?? DBNull.Value);

                        }
                        // The connection is opened before Fill, so Fill leaves it open, and the
                        // using blocks close it afterwards.
                        Conexion.Open();
                        Consulta.Fill(dt);
                    }
                }
                MensajeError = string.Empty;
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.Message, ex);
            }

            return dt;
        }

        /// <summary>
        /// Método para el Select  de Conexión ODBC
        /// </summary>
        public DataTable RealizarConsultaODBC(string CadenaConexion)
        {
            DataTable dt = new DataTable();
            OdbcConnection Conexion = new OdbcConnection(CadenaConexion);
            OdbcDataAdapter Consulta = new OdbcDataAdapter(NombreSP, Conexion);
            Consulta.SelectCommand.CommandTimeout = 200;
            for (int i = 0; i < Lista.Count; i++)
            {
                Consulta.SelectCommand.Parameters.AddWithValue(Lista[i].NombreParametro, Lista[i].ValorParametro);
            }
            try
            {
                Conexion.Open();
                Consulta.Fill(dt);
                Conexion.Close();
                MensajeError = string.Empty;
            }
            catch (OdbcException ex)
            {
                if (Conexion.State == ConnectionState.Open)
                    Conexion.Close();
                MensajeError = ex.Message;
            }
            return dt;
        }

        /// <summary>
        /// Método para la ejecución de Consultas SELECT a Tablas sin StoreProcedure asociado
        /// </summary>
        public int EjecutarConsulta(String CadenaConexion, String select)
        {
            int retorno = 0;
            try
            {
                using (SqlConnection Conexion = new SqlConnection(CadenaConexion))
                {
                    using (SqlCommand Comando = new SqlCommand(select, Conexion))
                    {
                        Comando.CommandTimeout = 200;

                        for (int i = 0; i < Lista.Count; i++)
                            Comando.Parameters.AddWithValue(Lista[i].NombreParametro, (object)Lista[i].ValorParametro ?? DBNull.Value);

                        Conexion.Open();
                        retorno = Comando.ExecuteNonQuery();
                        MensajeError = string.Empty;
                    }
                }
            }
            catch (SqlException ex)
            {
                retorno = 0;                
                throw new Exception("Error al ejecutar la consulta SQL", ex);
            }
            catch (Exception ex)
            {
                retorno = 0;
                throw new Exception("Error general al ejecutar la consulta", ex);
            }
            return retorno;
        }

        /// <summary>
        /// A two-argument call binds to the int overload above, because C# prefers the candidate
        /// that needs no default filled in. This DataTable overload runs only when esQuery is
        /// passed explicitly; false treats select as a procedure name.
        /// </summary>
        public DataTable EjecutarConsulta(String CadenaConexion, String select, bool esQuery = true)
        {
            DataTable retorno = new DataTable();

            using (SqlConnection Conexion = new SqlConnection(CadenaConexion))
            {
                try
                {
                    Conexion.Open();
                    // The adapter gets the connection string rather than Conexion, so Fill uses a
                    // separate connection of its own. Queued parameters are not sent here, and the
                    // timeout stays at the default.
                    using (SqlDataAdapter Consulta = new SqlDataAdapter(select, CadenaConexion))
                    {
                        Consulta.SelectCommand.CommandType = esQuery ? CommandType.Text : CommandType.StoredProcedure;
                        Consulta.Fill(retorno);
                    }
                    MensajeError = string.Empty;
                }
                catch (SqlException ex)
                {
                    throw new Exception("Error al ejecutar la consulta SQL", ex);
                }
                catch (Exception ex)
                {
                    throw new Exception("Error general al ejecutar la consulta", ex);
                }
                finally
                {
                    if (Conexion.State == ConnectionState.Open)
                    {
                        Conexion.Close();
                    }
                }
            }
            return retorno;
        }

        /// <summary>
        /// Returns the first column of the first row converted with Convert.ToInt32. A COUNT of 5
        /// gives 5, and no rows gives a null result, which converts to 0. A decimal 2.5 rounds to
        /// even and gives 2. DBNull or non-numeric text throws and is rethrown as the general
        /// error.
        /// </summary>
        public int EjecutarConsultaEscalar(String CadenaConexion, String select)
        {
            int retorno = 0;
            using (SqlConnection Conexion = new SqlConnection(CadenaConexion))
            {
                SqlCommand Comando = new SqlCommand(select, Conexion);
                Comando.CommandTimeout = 200;

                for (int i = 0; i < Lista.Count; i++)
                {
                    Comando.Parameters.AddWithValue(Lista[i].NombreParametro, (object)Lista[i].ValorParametro ?? DBNull.Value);
                }

                try
                {
                    Conexion.Open();
                    var result = Convert.ToInt32(Comando.ExecuteScalar());
                    retorno = result;
                    MensajeError = string.Empty;
                }
                catch (SqlException ex)
                {
                    // Closes the connection before rethrowing; the using block would also close it
                    // on exit.
                    if (Conexion.State == ConnectionState.Open)
                    {
                        Conexion.Close();
                    }
                    retorno = 0;                    
                    throw new Exception("Error al ejecutar la consulta SQL", ex);
                }
                catch (Exception ex)
                {
                    if (Conexion.State == ConnectionState.Open)
                    {
                        Conexion.Close();
                    }
                    retorno = 0;
                    throw new Exception("Error general al ejecutar la consulta", ex);
                }
            }
            return retorno;
        }
    }

    /// <summary>
    /// Clase que almacena los valores de los parámetros a ser enviadas al procedimiento almacenado
    /// </summary>
    public class ParametrosSP
    {
        /// <summary>
        /// Name and value of one parameter, shared by DAL, Config and Transaccion. The value stays
        /// null until execution, where the SqlClient paths convert it to DBNull.
        /// </summary>
        private String Nombre = String.Empty;
        private Object Valor = null;

        public ParametrosSP(String NombreParametro, Object ValorParametro)
        {
            this.Nombre = NombreParametro;
            this.Valor = ValorParametro;
        }

        public String NombreParametro
        {
            get { return Nombre; }
            set { Nombre = value; }
        }

        public Object ValorParametro
        {
            get { return Valor; }
            set { Valor = value; }
        }
    }
}
