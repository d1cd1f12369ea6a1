/*
 * Queries transfer data from SQL Server and submits transfer changes. Two report methods run
 * [COI].[TransferenciasConsultas] with search, option and active parameters and map each row by
 * position into report DTOs. A third path runs [dbo].[paSSIS_TransferenciasWebApiConsultas] and
 * takes its first row as a status, payload and error-message record. When that status is 0, it
 * deserializes the JSON payload into a list type the caller chooses. Insert and Update serialize
 * transfers to JSON and send them with option 1 or 2 through InsertUpdateRepository.
 */
#region

using System;
using System.Collections.Generic;
using CommonClass.Json;
using DataAccessLayer.Pocos;
using Repository.Interfaces;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Newtonsoft.Json;

#endregion

namespace Repository.SqlServer
{
    public class TransferenciaRepository : Repository, ITransferenciaRepository
    {
        /// <summary>
        /// Returns one TransferenciaReporteDto per row, or an empty list when no rows come back.
        /// </summary>
        public List<TransferenciaReporteDto> TransferenciaReporteConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[TransferenciasConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);

                List<TransferenciaReporteDto> query = new List<TransferenciaReporteDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            query.Add(MapToTransferenciaReporteDto(reader));
                        }
                    }
                    return query;
                }
                catch (Exception ex)
                {
                    // Closes the connection here because a failure before ExecuteReader returns
                    // leaves no reader whose disposal would close it.
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }
        /// <summary>
        /// Uses the same procedure and parameters as TransferenciaReporteConsultas. pOpciones must
        /// select the three-column layout read by MapToTransferenciaListaDto.
        /// </summary>
        public List<ReporteTransferenciaDto> TransferenciaReporteConsultas2(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[TransferenciasConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);

                List<ReporteTransferenciaDto> query = new List<ReporteTransferenciaDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            query.Add(MapToTransferenciaListaDto(reader));
                        }
                    }
                    return query;
                }
                catch (Exception ex)
                {
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when the status is non-zero, so callers must check for
        /// null. TResultado must match the shape of the JSON in Data, or Json.NET fails while
        /// deserializing.
        /// </summary>
        public List<TResultado> ObtieneListaParaTransferencia<TResultado>(int pOpciones, bool pActivo, string pBusqueda = "")
        {

            var resultado = GeneraListaParaTransferenciaConsulta(pOpciones, pActivo, pBusqueda);

            // A Success value of 0 is the only status that uses Data. Any other value discards
            // both Data and MensajeError.
            if (resultado.Success == 0)
            {
                return JsonConvert.DeserializeObject<List<TResultado>>(resultado.Data);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Sends the list with option 1 and returns the first result. An empty result throws and is
        /// rethrown as a plain Exception.
        /// </summary>
        public ResultadoDto Insert(List<TransferenciaDto> pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, 1);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        public ResultadoDto Update(List<TransferenciaDto> pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, 2);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Only the first row is used. With no rows, First throws InvalidOperationException, which
        /// reaches the caller wrapped in a plain Exception.
        /// </summary>
        private ResultadoDto GeneraListaParaTransferenciaConsulta(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[dbo].[paSSIS_TransferenciasWebApiConsultas]"))
            {
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                
                List<ResultadoDto> query = new List<ResultadoDto>();
                
                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            query.Add(MapToResultDto(reader));
                        }
                    }
                    return query.First();
                }
                catch (Exception ex)
                {
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Sends the whole list as one JSON string to [COI].[TransferenciaInsertUpdate], with 1 for
        /// Insert and 2 for Update.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdate(List<TransferenciaDto> pEntidad, int pOpciones)
        {
            var jSon = SerializarJson.Serializar(pEntidad);
            return InsertUpdateRepository(jSon, "[COI].[TransferenciaInsertUpdate]", pOpciones);
        }

        /// <summary>
        /// Expects an int status, a JSON string and an error-message string, in that order. A NULL
        /// in either string column makes GetString throw, so both must hold text, even if empty.
        /// </summary>
        private static ResultadoDto MapToResultDto(SqlDataReader reader)
        {
            return new ResultadoDto
            {
                Success = reader.GetInt32(0),
                Data = reader.GetString(1),
                MensajeError = reader.GetString(2)
            };
        }

        /// <summary>
        /// Reads fifteen columns by position. Both dates arrive as strings, so they must come back
        /// already formatted as text, since GetString throws InvalidCastException on a date-typed
        /// column.
        /// </summary>
        private static TransferenciaReporteDto MapToTransferenciaReporteDto(SqlDataReader reader)
        {
            return new TransferenciaReporteDto
            {
                FechaEnviada = reader.GetString(0),
                NroTransf = reader.GetInt32(1),
                Estado = reader.GetString(2),
                Codigo = reader.GetString(3),
                CodigoSap = reader.GetString(4),
                NombreArticulo = reader.GetString(5),
                Unidad = reader.GetString(6),
                SaldoActual = reader.GetDecimal(7),
                CantidadEnviada = reader.GetDecimal(8),
                CantidadRecepcionada = reader.GetDecimal(9),
                Motivo = reader.GetString(10),
                FechaRecepcionada = reader.GetString(11),
                SucOrigen = reader.GetString(12),
                SucDestino = reader.GetString(13),
                Confirmado = reader.GetBoolean(14)
            };
        }

        /// <summary>
        /// Reads three columns: an int id, a branch string and a date already formatted as text.
        /// </summary>
        private static ReporteTransferenciaDto MapToTransferenciaListaDto(SqlDataReader reader)
        {
            return new ReporteTransferenciaDto
            {
                TransferenciaId = reader.GetInt32(0),
                Sucursal = reader.GetString(1),
                Fecha = reader.GetString(2)
            };
        }
    }
}
