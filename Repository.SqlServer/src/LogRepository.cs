/*
 * Reads and writes modification-log records through SQL Server stored procedures. Queries run
 * [COI].[ModificacionLogConsultas] and return only the first mapped row. Writes serialize the
 * whole entity list to JSON and hand it, with an option number, to the inherited
 * InsertUpdateRepository for [COI].[ModificacionLog_InsertUpdate]. Every public method returns a
 * single ResultadoDto taken with First().
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CommonClass.Json;
using DataAccessLayer.Pocos;
using Newtonsoft.Json;
using Repository.Interfaces;

namespace Repository.SqlServer
{
    public class LogRepository : Repository, ILogRepository
    {
        #region Transacciones
        #region Consultar
        /// <summary>
        /// Maps every returned row but hands back only the first, so any extra rows are read and
        /// discarded.
        /// </summary>
        public ResultadoDto LogConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command =
                CreateCommand("[COI].[ModificacionLogConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<ResultadoDto>();
                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToResultDto(reader));
                        }
                    }
                    // First() on an empty result throws InvalidOperationException, which the catch
                    // below closes the connection for and rewraps.
                    return list.First();
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }
        #endregion

        #region Actualizar e Insertar
        /// <summary>
        /// Option 1 selects the insert path of the shared procedure; Update passes 2 for the same
        /// list and procedure.
        /// </summary>
        public ResultadoDto Insert(List<ModificacionLogDto> pEntidad)
        {
            try
            {
                var resultado = InsertUpdate(pEntidad, 1);
                return resultado.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        public ResultadoDto Update(List<ModificacionLogDto> pEntidad)
        {
            try
            {
                var resultado = InsertUpdate(pEntidad, 2);
                return resultado.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }
        #endregion

        #region Json
        /// <summary>
        /// The list is sent as a single JSON payload, so one procedure call covers every entity in
        /// pEntidad.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdate(List<ModificacionLogDto> pEntidad, int pOpciones)
        {
            var json = SerializarJson.Serializar(pEntidad);
            return InsertUpdateRepository(json, "[COI].[ModificacionLog_InsertUpdate]", pOpciones);
        }


        #endregion

        /// <summary>
        /// Expects an int at ordinal 0 and non-NULL strings at 1 and 2. A NULL message column
        /// throws rather than mapping to null.
        /// </summary>
        private static ResultadoDto MapToResultDto(SqlDataReader reader)
        {
            ResultadoDto resultadoDto = new ResultadoDto()
            {
                Success = reader.GetInt32(0),
                Data = reader.GetString(1),
                MensajeError = reader.GetString(2)
            };
            return resultadoDto;
        }
        #endregion
    }
}
