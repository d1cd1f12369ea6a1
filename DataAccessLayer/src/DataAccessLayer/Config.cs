/*
 * Runs one stored procedure that returns name/value rows and turns each row into a
 * ParametrosConfig pair. The caller sets the procedure name through the constructor or nombreSP,
 * queues inputs with AgregarParametro, then calls EjecutaConfig with a connection string. The
 * queued inputs use ParametrosSP, which is shared with DAL. ParametrosConfig itself is only a
 * mutable name and an object value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DataAccessLayer
{
    public class Config
    {
        /// <summary>
        /// EjecutaConfig neither reads nor fills this list. Its result is returned as a new list,
        /// so Items holds only what a caller assigns.
        /// </summary>
        List<ParametrosConfig> ListaConfig = new List<ParametrosConfig>();
     
        private List<ParametrosSP> Lista = new List<ParametrosSP>();
        private String NombreSP = String.Empty;

        public Config(String NombreStoreProcedure) { NombreSP = NombreStoreProcedure; }
        public Config() { }
        public List<ParametrosConfig> Items
        {
            get { return ListaConfig; }
            set { ListaConfig = value; }
        }
       
        /// <summary>
        /// Parameters accumulate across calls and are never cleared, so every later EjecutaConfig
        /// sends all of them again.
        /// </summary>
        public void AgregarParametro(String NombreParametro, Object ValorParametro)
        {
            Lista.Add(new ParametrosSP(NombreParametro, ValorParametro));
        }

        public List<ParametrosSP> Itemes
        {
            get { return Lista; }
            set { Lista = value; }
        }

        public String nombreSP
        {
            get { return NombreSP; }
            set { NombreSP = value; }
        }


        /// <summary>
        /// Opens its own connection, sends the queued parameters, and reads every result row into a
        /// new list in row order. If the procedure returns no rows, the list is empty.
        /// </summary>
        public List<ParametrosConfig> EjecutaConfig(String CadenaConexion)
        {
            List<ParametrosConfig> retorno = new List<ParametrosConfig>();
            using (SqlConnection Conexion = new SqlConnection(CadenaConexion))
            {
                SqlDataReader dr = null;
                SqlCommand cmd = new SqlCommand(NombreSP, Conexion);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = 200;
                for (int i = 0; i < Lista.Count; i++)
                {
                    // A null value is sent as DBNull. Without this, a parameter with a null value
                    // is treated as not supplied.
                    cmd.Parameters.AddWithValue(Lista[i].NombreParametro, (object)Lista[i].ValorParametro ?? DBNull.Value);
                }
                try
                {
                    Conexion.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // Each row must have VARIABLE and VALOR columns. A NULL in VARIABLE fails
                        // the string cast, while VALOR is stored as is, so it may be DBNull.
                        retorno.Add(new ParametrosConfig((String)dr["VARIABLE"], dr["VALOR"]));
                    }
                }
                catch (SqlException ex) { throw new Exception(ex.Message, ex); }
                finally
                {
                    // Closes the reader even when reading throws. The connection itself is
                    // released by the enclosing using.
                    if (!(dr == null))
                        dr.Close();
                }

            }
            return retorno;
        }
    }

    /// <summary>
    /// Clase que almacena los valores de los parámetros a ser enviadas al procedimiento almacenado
    /// </summary>
    public class ParametrosConfig
    {
        private String NombreVariable = String.Empty;
        private Object ValorVariable = null;

        public ParametrosConfig(String NombreParametro, Object ValorParametro)
        {
            this.NombreVariable = NombreParametro;
            this.ValorVariable = ValorParametro;
        }

        public String NombreParametro
        {
            get { return NombreVariable; }
            set { NombreVariable = value; }
        }

        public Object ValorParametro
        {
            get { return ValorVariable; }
            set { ValorVariable = value; }
        }
    }
}
