/*
 * Handles StockProductoIceDto records with two read shapes and one write path. Both query methods
 * run the same consultas procedure with identical parameters and differ only in the row mapper.
 * The pOpciones value a caller supplies therefore decides which column layout comes back, and it
 * must match the method called. Insert and Update serialize a StockProductoIceDto to JSON and send
 * it, with an option number, through the inherited InsertUpdateRepository, returning the
 * procedure's first result.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CommonClass.Json;
using DataAccessLayer.Pocos;
using Repository.Interfaces;

namespace Repository.SqlServer
{
    public class StockProductoIceRepository : Repository, IStockProductoIceRepository
    {
        public List<StockProductoIceDto> Sfe_StockProductoIceConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[Sfe_StockProductoIceConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);

                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);

                var list = new List<StockProductoIceDto>();

                try
                {
                    // CloseConnection makes disposing the reader also close the command's
                    // connection once all rows are mapped.
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToStockProductoIceDto(reader));
                        }
                    }
                    return list;
                }
                catch (Exception ex)
                {
                    // The explicit close handles a throw from ExecuteReader, when no reader exists
                    // whose disposal would close the connection.
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public List<StockProductoIceDetalleDto> Sfe_StockProductoIceDetalleConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            // This is the same procedure as the plain query; only the mapper differs. A pOpciones
            // that returns the six-column stock layout would fail here at GetDecimal(1), because
            // that column holds the CodIce string.
            using (var command = CreateCommand("[COI].[Sfe_StockProductoIceConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);

                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);

                var list = new List<StockProductoIceDetalleDto>();

                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToStockProductoIceDetalleDto(reader));
                        }
                    }
                    return list;
                }
                catch (Exception ex)
                {
                    // Same cleanup as the plain query: the connection is closed even if the reader
                    // was never created.
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public ResultadoDto Insert(StockProductoIceDto pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, (int)OpcionesInsertUpdate.Insert);

                // First throws on an empty result, and the catch rewraps that exception with its
                // original message.
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        public ResultadoDto Update(StockProductoIceDto pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, (int)OpcionesInsertUpdate.Update);

                // Update differs from Insert only in the option number sent to the procedure.
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        private IEnumerable<ResultadoDto> InsertUpdate(StockProductoIceDto pEntidad, int pOpciones)
        {
            var jsonEntidad = SerializarJson.Serializar(pEntidad);

            const string storedProcedure = "[dbo].[Sfe_StockProductoIceInsertUpdate]";
            return InsertUpdateRepository(jsonEntidad, storedProcedure, pOpciones);
        }

        /// <summary>
        /// Positional layout: CodProducto string, CodIce string, decimal quantity, CodUnidad
        /// string, decimal equivalence, bit active. A NULL in any column makes the typed getter
        /// throw.
        /// </summary>
        private static StockProductoIceDto MapToStockProductoIceDto(SqlDataReader reader)
        {
            return new StockProductoIceDto
            {
                CodProducto = reader.GetString(0),
                CodIce = reader.GetString(1),
                CantidadIce = reader.GetDecimal(2),
                CodUnidad = reader.GetString(3),
                Equivalencia = reader.GetDecimal(4),
                Activo = reader.GetBoolean(5)
            };
        }

        /// <summary>
        /// The detail layout has five columns: a product code string followed by four decimals for
        /// quantity, equivalence, amount and percentage. These must be SQL decimal or money
        /// columns, because GetDecimal throws InvalidCastException on a float column.
        /// </summary>
        private static StockProductoIceDetalleDto MapToStockProductoIceDetalleDto(SqlDataReader reader)
        {
            return new StockProductoIceDetalleDto
            {
                CodProducto = reader.GetString(0),
                CantidadIce = reader.GetDecimal(1),
                Equivalencia = reader.GetDecimal(2),
                MontoIce = reader.GetDecimal(3),
                PorcentajeIce = reader.GetDecimal(4),
            };
        }
    }
}
