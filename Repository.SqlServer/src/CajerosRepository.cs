/*
 * Reads cashier-shift records from one stored procedure, Sfe_CajerosConsultas, in three row
 * shapes, and writes a single cashier record as JSON through [dbo].[Sfe_CajerosInsertUpdate]. The
 * three query methods send identical parameters and differ only in the mapper they apply. The
 * pOpciones value passed in must therefore make the procedure return the columns that mapper
 * expects, or the Get calls throw. Insert and Update fix the operation code at 1 and 2 and return
 * the first result row.
 */
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Repository.Interfaces;

namespace Repository.SqlServer
{
    public class CajerosRepository : Repository, ICajerosRepository
    {
        /// <summary>
        /// Returns full shift rows, including opening amount, declared totals and closing data.
        /// pBusqueda defaults to an empty string and is passed to the procedure unchanged.
        /// </summary>
        public List<CajeroDto> Sfe_CajeroConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[Sfe_CajerosConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<CajeroDto>();

                try
                {
                    // CloseConnection makes disposing the reader close the connection, so the
                    // connection is released once the rows are read.
                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            // Expects seventeen columns in fixed order; only the close time at
                            // ordinal 8 may be NULL, for a shift that is still open.
                            list.Add(MapToCajeroDto(reader));
                        }
                    }

                    return list;
                }
                catch (Exception ex)
                {                    
                    // The original exception becomes the inner exception of a plain Exception with
                    // the same message, so callers can only catch Exception here.
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Same procedure and parameters as Sfe_CajeroConsultas, but the rows are mapped to the
        /// shorter enabled-cashier shape: name, point of sale and exchange rate instead of amounts
        /// and closing data.
        /// </summary>
        public List<CajeroHabilitadoDto> Sfe_CajeroHabilitadoConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[Sfe_CajerosConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<CajeroHabilitadoDto>();

                try
                {
                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToCajeroHabilitadoDto(reader));
                        }
                    }

                    return list;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
            }
        }

         /// <summary>
         /// Devuelve si existe registros de Apertura
         /// </summary>
        public ResultadoDto VerificaCajeroConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            // The rows are mapped with MapToResultadoDto, which this class does not declare, so
            // the column layout is whatever that mapper reads.
            using (var command = CreateCommand("[COI].[Sfe_CajerosConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<ResultadoDto>();

                try
                {
                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToResultadoDto(reader));
                        }
                    }

                    // Only the first mapped row is returned. When the procedure returns no rows
                    // the result is null, so callers must check for null rather than expect an
                    // empty object.
                    return list.FirstOrDefault();
                }
                catch (Exception ex)
                {
                    // Closes the connection explicitly because the reader, which would otherwise
                    // close it, may never have been opened.
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public ResultadoDto Insert(CajeroDto pEntidad)
        {
            try
            {
                // Passes operation code 1 to the procedure; Update passes 2. First throws if no
                // result row comes back.
                var result = InsertUpdate(pEntidad, 1);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

        }

        public ResultadoDto Update(CajeroDto pEntidad)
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

        private IEnumerable<ResultadoDto> InsertUpdate(CajeroDto pEntidad, int pOpciones)
        {
            // Serializes one DTO rather than a list. The target procedure is in the dbo schema,
            // not COI like the query procedure.
            var json = CommonClass.Json.SerializarJson.Serializar(pEntidad);
            return this.InsertUpdateRepository(json, "[dbo].[Sfe_CajerosInsertUpdate]", pOpciones);
        }

        /// <summary>
        /// Example: a row whose ordinal 8 is NULL yields FechaHoraCerrado = default(DateTime), that
        /// is 0001-01-01 00:00:00. That date therefore stands in for "not closed" and should be
        /// read together with Cerrado.
        /// </summary>
        private static CajeroDto MapToCajeroDto(SqlDataReader reader)
        {
            return new CajeroDto
            {
                NroHablitacionCajero = reader.GetInt32(0),
                CodUsuarioCajero = reader.GetString(1),
                Activo = reader.GetBoolean(2),
                Terminal = reader.GetString(3),
                FechaHora = reader.GetDateTime(4),
                MontoInicio = reader.GetDecimal(5),
                CodUsuario = reader.GetString(6),
                Cerrado = reader.GetBoolean(7),
                FechaHoraCerrado = reader.IsDBNull(8) ? default(DateTime) : reader.GetDateTime(8),
                DeclaradoBs = reader.GetDecimal(9),
                DeclaradoUs = reader.GetDecimal(10), 
                Turno = reader.GetBoolean(11),
                CotizCompra = reader.GetDecimal(12),
                Diferencia = reader.GetDecimal(13),
                AtencionMesa = reader.GetBoolean(14),
                GastoBs = reader.GetDecimal(15),
                Tarjeta = reader.GetDecimal(16),
            };         
        }
        /// <summary>
        /// Nine columns in a different order from MapToCajeroDto, for example Turno at ordinal 5
        /// and PuntoVentaId at 7. None are checked for NULL, so any NULL throws.
        /// </summary>
        private static CajeroHabilitadoDto MapToCajeroHabilitadoDto(SqlDataReader reader)
        {
            return new CajeroHabilitadoDto
            {
                NroHablitacionCajero = reader.GetInt32(0),
                CodUsuarioCajero = reader.GetString(1),
                Nombre = reader.GetString(2),
                Terminal = reader.GetString(3),
                FechaHora = reader.GetDateTime(4),
                Turno = reader.GetBoolean(5),
                PuntoVenta = reader.GetString(6),
                PuntoVentaId  = reader.GetInt32(7),
                CotizCompra = reader.GetDecimal(8),
            };
        }
    }
}
