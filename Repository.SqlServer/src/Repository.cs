/*
 * Supplies the shared plumbing for the SQL Server repositories. CreateCommand opens a new
 * connection from ConexionBDCOI on every call and returns a stored-procedure command bound to it.
 * The helper methods bind parameters, read rows through the ResultadoDto or AyudaBusquedaDto
 * mappers, and rely on CommandBehavior.CloseConnection to close that connection when the reader is
 * disposed. The most recently opened connection is also kept in _context, which Dispose closes,
 * and on failure each helper closes the command's connection and rethrows a plain Exception that
 * wraps the original.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CommonClass;
using DataAccessLayer.Pocos;

namespace Repository.SqlServer
{
    /// <summary>
    /// Derived repositories call CreateCommand once per operation, so every query or save runs on
    /// its own connection.
    /// </summary>
    public abstract class Repository
    {
        /// <summary>
        /// Overwritten by every CreateCommand call, so it refers to the most recently opened
        /// connection; earlier ones are closed by their readers or catch blocks.
        /// </summary>
        protected SqlConnection _context;
        /// <summary>
        /// Created once per repository instance, while Cadena() is called again on every
        /// CreateCommand.
        /// </summary>
        readonly ConexionBDCOI CadenaConexion = new ConexionBDCOI();

        /// <summary>
        /// The connection is opened before the command exists, so a caller that fails before a
        /// reader is created must close command.Connection itself.
        /// </summary>
        protected SqlCommand CreateCommand(string query)
        {
            _context = new SqlConnection(CadenaConexion.Cadena());
            _context.Open();
            var command = new SqlCommand(query, _context)
            {
                CommandType = CommandType.StoredProcedure,
                CommandTimeout = 60000
            };
            return command;
        }


        /// <summary>
        /// Shared status layout: column 0 as Int32, columns 1 and 2 as strings. It is used by both
        /// insert/update helpers and by Consultas.
        /// </summary>
        protected static ResultadoDto MapToResultadoDto(SqlDataReader reader)
        {
            return new ResultadoDto
            {
                Success = reader.GetInt32(0),
                Data = reader.GetString(1),
                MensajeError = reader.GetString(2)
            };
        }

        /// <summary>
        /// Two string columns, read at ordinals 0 and 1, as used by ConsultasAyudaBusqueda.
        /// </summary>
        protected static AyudaBusquedaDto MapToAyudabusquedaDto(SqlDataReader reader)
        {
            return new AyudaBusquedaDto
            {
                Codigo = reader.GetString(0),
                Nombre = reader.GetString(1)
            };

        }

        protected IEnumerable<ResultadoDto> InsertUpdateRepository(string pJson, string pProcedimientoAlmacenado,
            int pOpciones)
        {
            using (var command = CreateCommand(pProcedimientoAlmacenado))
            {
                command.Parameters.AddWithValue("@pEntidad", pJson);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                var repItemDto = new List<ResultadoDto>();

                try
                {

                    // CloseConnection makes the reader's disposal close the connection opened by
                    // CreateCommand.
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                        while (reader.Read())
                        {
                            if (pJson != "")
                                repItemDto.Add(MapToResultadoDto(reader));
                        }

                    return repItemDto;
                }
                catch (Exception ex)
                {
                    // Closed here because, if ExecuteReader fails, no reader exists to close it.
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        protected IEnumerable<ResultadoDto> InsertUpdateRepositoryMasivo(string pJson,
            string pProcedimientoAlmacenado,
            int pOpciones, string pUsuario)
        {
            using (var command = CreateCommand(pProcedimientoAlmacenado))
            {
                command.Parameters.AddWithValue("@pEntidad", pJson);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pUsuario", pUsuario);
                var repItemDto = new List<ResultadoDto>();

                try
                {

                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                        while (reader.Read())
                        {
                            if (pJson != "")
                                repItemDto.Add(MapToResultadoDto(reader));
                        }

                    return repItemDto;
                }
                catch (Exception ex)
                {
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Binds search text, option and active flag, and returns each row as a status record.
        /// </summary>
        protected IEnumerable<ResultadoDto> Consultas(int pOpciones, bool pActivo, string pBusqueda,
            string pProcedimientoAlmacenado)
        {
            using (var command = CreateCommand(pProcedimientoAlmacenado))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var repItemDto = new List<ResultadoDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                        while (reader.Read())
                        {
                            repItemDto.Add(MapToResultadoDto(reader));
                        }

                    return repItemDto;
                }
                catch (Exception ex)
                {
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// The parameter order differs from Consultas: pBusqueda comes before pActivo here.
        /// </summary>
        protected IEnumerable<AyudaBusquedaDto> ConsultasAyudaBusqueda(int pOpciones, string pBusqueda, bool pActivo,
            string pProcedimientoAlmacenado)
        {
            using (var command = CreateCommand(pProcedimientoAlmacenado))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var repItemDto = new List<AyudaBusquedaDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                        while (reader.Read())
                        {
                            repItemDto.Add(MapToAyudabusquedaDto(reader));
                        }

                    return repItemDto;
                }
                catch (Exception ex)
                {
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Closes and disposes only the connection from the latest CreateCommand call, and does
        /// nothing if no command was ever created.
        /// </summary>
        public void Dispose()
        {
            if (_context != null)
            {
                _context.Close();
                _context.Dispose();
            }
        }
    }
}
