/*
 * Reads unit-homologation rows from SQL Server and writes them back as JSON. The four query
 * methods all run the same [COI].[Sfe_HomologacionUnidadesConsultas] command with @pBusqueda,
 * @pOpciones and @pActivo. Each then turns every row into a DTO through a private static mapper
 * that reads columns by ordinal, so the option value decides which column layout comes back and it
 * has to match the mapper that method uses. Insert and Update serialize the whole list into one
 * JSON string and pass it, with an option value, to the inherited InsertUpdateRepository,
 * returning only the first result row.
 */
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Repository.SqlServer
{
    /// <summary>
    /// CreateCommand and InsertUpdateRepository come from the Repository base class; this class
    /// only adds parameters, reads rows and maps them.
    /// </summary>
    public class HomologacionUnidadRepository : Repository, IHomologacionUnidadRepository
    {
        #region Consultas Homologacion de Unidades

        /// <summary>
        /// Maps each row as int, string, bool in columns 0–2, so pOpciones must select a result set
        /// with exactly that layout at those positions; a different layout fails in the mapper with
        /// a cast error.
        /// </summary>
        public List<HomologacionUnidadDto> Sfe_HomologacionUnidadConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var comand = CreateCommand("[COI].[Sfe_HomologacionUnidadesConsultas]"))
            {
                // The empty-string default matters: with SqlClient, a parameter whose value is
                // null rather than DBNull.Value is sent as not supplied.
                comand.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                comand.Parameters.AddWithValue("@pOpciones", pOpciones);
                comand.Parameters.AddWithValue("@pActivo", pActivo);

                var listHomologacionUnidadDto = new List<HomologacionUnidadDto>();
                try
                {
                    // CloseConnection ties the connection's lifetime to the reader, so disposing
                    // the reader at the end of this using block also closes the connection the
                    // command was created with.
                    using (var reader = comand.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listHomologacionUnidadDto.Add(MapToHomologacionUnidadDto(reader));
                        }
                    }
                    return listHomologacionUnidadDto;
                }
                catch (Exception ex)
                {
                    // Needed when ExecuteReader itself throws: no reader exists yet, so nothing
                    // else closes the connection. If a mapper throws instead, the reader has
                    // already been disposed and this Close is a no-op on a closed connection.
                    comand.Connection.Close();
                    // Callers get a plain Exception with the same message; the original, for
                    // example a SqlException, is kept only as InnerException, so catching a
                    // specific type must look there.
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Same command and parameters as Sfe_HomologacionUnidadConsultas, but the rows are read as
        /// four string columns, so pOpciones must pick a result set shaped that way.
        /// </summary>
        public List<HomologacionMostrarDatosDto> Sfe_HomologacionUnidadConsult(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var comand = CreateCommand("[COI].[Sfe_HomologacionUnidadesConsultas]"))
            {
                comand.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                comand.Parameters.AddWithValue("@pOpciones", pOpciones);
                comand.Parameters.AddWithValue("@pActivo", pActivo);

                var listHomologacionMostrarDatosDto = new List<HomologacionMostrarDatosDto>();
                try
                {
                    using (var reader = comand.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listHomologacionMostrarDatosDto.Add(MapToHomologacionMostrarDatosDto(reader));
                        }
                    }
                    return listHomologacionMostrarDatosDto;
                }
                catch (Exception ex)
                {
                    comand.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// No option argument here: the option is fixed so the result always carries the fourth
        /// Descripcion column this method's mapper expects.
        /// </summary>
        public List<HomologacionUnidadDescripcionDto> Sfe_HomologacionUnidadDescripcion(bool pActivo, string pBusqueda = "")
        {
            using (var comand = CreateCommand("[COI].[Sfe_HomologacionUnidadesConsultas]"))
            {
                comand.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                // The enum is cast to int because @pOpciones is sent as an integer, as in the
                // other query methods.
                comand.Parameters.AddWithValue("@pOpciones", (int)HomologaUnidadOpcion.DescripcionSinConsulta);
                comand.Parameters.AddWithValue("@pActivo", pActivo);

                var listHomologacionUnidadDescripcion = new List<HomologacionUnidadDescripcionDto>();
                try
                {
                    using (var reader = comand.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listHomologacionUnidadDescripcion.Add(MapToHomologacionUnidadDescripcionDto(reader));
                        }
                    }
                    return listHomologacionUnidadDescripcion;
                }
                catch (Exception ex)
                {
                    comand.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Expects string, string, string, int in columns 0–3; note the int comes last here, unlike
        /// the other unit mappers where it is column 0.
        /// </summary>
        public List<ObtenerUnidadesConProductoDto> ObtenerUnidadesConProductoConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var comand = CreateCommand("[COI].[Sfe_HomologacionUnidadesConsultas]"))
            {
                comand.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                comand.Parameters.AddWithValue("@pOpciones", pOpciones);
                comand.Parameters.AddWithValue("@pActivo", pActivo);
                var listHomologarUnidad = new List<ObtenerUnidadesConProductoDto>();
                try
                {
                    using (var reader = comand.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listHomologarUnidad.Add(MapToObtenerUnidadesConProductoDto(reader));
                        }
                    }
                    return listHomologarUnidad;
                }
                catch (Exception ex)
                {
                    comand.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        #endregion Consultas Homologacion de Unidades

        #region Insert and Update

        /// <summary>
        /// The whole list goes to the server in one JSON payload. Only the first ResultadoDto is
        /// returned; if none comes back, First throws InvalidOperationException, which is rewrapped
        /// like any other failure.
        /// </summary>
        public ResultadoDto Insert(List<HomologacionUnidadDto> pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, (int)InsertUpdateOpciones.Insert);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Identical to Insert except for the InsertUpdateOpciones.Update value.
        /// </summary>
        public ResultadoDto Update(List<HomologacionUnidadDto> pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, (int)InsertUpdateOpciones.Update);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Shared write path for Insert and Update: both hit
        /// [COI].[sfe_HomologacionUnidadesInsertUpdate], and only pOpciones tells the server which
        /// operation to perform.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdate(List<HomologacionUnidadDto> pEntidad, int pOpciones)
        {
            var jsonEntidad = CommonClass.Json.SerializarJson.Serializar(pEntidad);

            return InsertUpdateRepository(jsonEntidad, "[COI].[sfe_HomologacionUnidadesInsertUpdate]", pOpciones);
        }

        #endregion Insert and Update

        #region Mapeo de datos

        /// <summary>
        /// Ordinal-based: column 0 must be int, 1 string, 2 bit. A NULL in any of them throws,
        /// since the typed getters do not accept DBNull.
        /// </summary>
        private static HomologacionUnidadDto MapToHomologacionUnidadDto(SqlDataReader reader)
        {
            return new HomologacionUnidadDto
            {
                UnidadIdSin = reader.GetInt32(0),
                UnidadId = reader.GetString(1),
                Activo = reader.GetBoolean(2),             
            };
        }

        private static HomologacionUnidadDescripcionDto MapToHomologacionUnidadDescripcionDto(SqlDataReader reader)
        {
            return new HomologacionUnidadDescripcionDto
            {
                UnidadIdSin = reader.GetInt32(0),
                UnidadId = reader.GetString(1),
                Activo = reader.GetBoolean(2),
                Descripcion = reader.GetString(3),
            };

        }
        /// <summary>
        /// All four columns are read as strings, so integer codes must arrive already converted to
        /// text.
        /// </summary>
        private static HomologacionMostrarDatosDto MapToHomologacionMostrarDatosDto(SqlDataReader reader)
        {
            return new HomologacionMostrarDatosDto
            {
                CodigoIdSin = reader.GetString(0),
                DescripcionIdSin = reader.GetString(1),
                CodigoId = reader.GetString(2),
                DescripcionId = reader.GetString(3),

            };

        }

        /// <summary>
        /// UnidadIdSin is read from column 3 as int; a NULL there throws rather than mapping to a
        /// default.
        /// </summary>
        private static ObtenerUnidadesConProductoDto MapToObtenerUnidadesConProductoDto(SqlDataReader reader)
        {
            return new ObtenerUnidadesConProductoDto
            {
                ProductoId = reader.GetString(0),
                Articulo = reader.GetString(1),
                UnidadId = reader.GetString(2),
                UnidadIdSin = reader.GetInt32(3)
            };

        }
        #endregion Mapeo de datos
    }
}
