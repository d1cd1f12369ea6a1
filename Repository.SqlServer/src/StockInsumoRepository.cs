/*
 * Reads stock-item data from SQL Server and writes item changes back. Nearly every query method
 * sends the same three parameters to [COI].[StockInsumoConsultas]. It reads every row with a
 * forward-only reader and turns each row into a DTO through a private static mapper that reads
 * columns by position. The pOpciones value decides which result set comes back, so it must match
 * the column layout that method's mapper expects. One query goes to
 * [COI].[StockInsumoSaldoActualConsultas] instead. Insert and Update serialize the whole list to
 * JSON and pass it to the shared InsertUpdateRepository with option 1 or 2, returning the first
 * result it yields.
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

#endregion

namespace Repository.SqlServer
{
    /// <summary>
    /// CreateCommand and InsertUpdateRepository come from the Repository base class. This class
    /// declares no fields, and each method builds and disposes its own command.
    /// </summary>
    public class StockInsumoRepository : Repository, IStockInsumoRepository
    {
        /// <summary>
        /// Returns one StockInsumoDto per row, and an empty result gives an empty list rather than
        /// null. MapToStockInsumoDto reads ordinal 7, so pOpciones must select a result set with at
        /// least eight columns in the layout that mapper expects.
        /// </summary>
        public List<StockInsumoDto> Sfe_StockInsumoConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            // The command is disposed when this block ends, including when the catch rethrows.
            using (var command = CreateCommand("[COI].[StockInsumoConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);

                List<StockInsumoDto> query = new List<StockInsumoDto>();

                try
                {
                    // CloseConnection makes disposing the reader also close the command's
                    // connection, so leaving this block ends the connection both after a full read
                    // and after a failure mid-read.
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            query.Add(MapToStockInsumoDto(reader));
                        }
                    }
                    // The list is returned only after the reader is disposed, so every row is
                    // already in memory and the connection is closed.
                    return query;
                }
                catch (Exception ex)
                {
                    // Rethrows as a plain Exception with the same message, keeping the original as
                    // InnerException. Callers that catch SqlException by type will not match and
                    // must look at InnerException instead; every method in this file that has a
                    // catch does the same.
                    throw new Exception(ex.Message, ex);
                }
            }
        }
        /// <summary>
        /// Runs the same procedure with the same parameters as Sfe_StockInsumoConsultas, but rows
        /// go through MapToStockInsumoFamiliasDto. Only CODIGO and ARTICULO are filled, and the
        /// other StockInsumoDto members keep their defaults.
        /// </summary>
        public List<StockInsumoDto> Sfe_StockInsumoFamiliasConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[StockInsumoConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);

                List<StockInsumoDto> query = new List<StockInsumoDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            query.Add(MapToStockInsumoFamiliasDto(reader));
                        }
                    }
                    return query;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
            }
        }
        /// <summary>
        /// Fills StockInsumoDto through MapToStockInsumoProductoDto, which also sets SALDOACTUAL
        /// from column 4. pOpciones must return at least five columns with a decimal in that
        /// position.
        /// </summary>
        public List<StockInsumoDto> Sfe_StockInsumoIngresosConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[StockInsumoConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);

                List<StockInsumoDto> query = new List<StockInsumoDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            query.Add(MapToStockInsumoProductoDto(reader));
                        }
                    }
                    return query;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
            }
        }
        
        /// <summary>
        /// Uses the stock procedure but maps each row to an AlmacenDto from its first two string
        /// columns, so pOpciones has to pick a result set that starts with those two values.
        /// </summary>
        public List<AlmacenDto> AlmacenConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[StockInsumoConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);

                List<AlmacenDto> query = new List<AlmacenDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            query.Add(MapToAlmacenDto(reader));
                        }
                    }
                    return query;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Maps code, article, SAP code and unit for each row through MapToStockInsumoCodSapDto,
        /// and ignores any columns past the fourth.
        /// </summary>
        public List<StockInsumoCodSapDto> StockInsumoCodSapConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[StockInsumoConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);

                List<StockInsumoCodSapDto> query = new List<StockInsumoCodSapDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            query.Add(MapToStockInsumoCodSapDto(reader));
                        }
                    }
                    return query;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Expects the same four leading columns as StockInsumoCodSapConsultas plus a decimal
        /// balance in column 4.
        /// </summary>
        public List<StockInsumoCodSapSaldoActualDto> StockInsumoCodSapSaldoActualConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[StockInsumoConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);

                List<StockInsumoCodSapSaldoActualDto> query = new List<StockInsumoCodSapSaldoActualDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            query.Add(MapToStockInsumoCodSapSaldoActualDto(reader));
                        }
                    }
                    return query;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
            }
        }


        public List<StockInsumoSaldosDto> Sfe_StockInsumoSaldosConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            // Unlike the other queries, this one targets [COI].[StockInsumoSaldoActualConsultas],
            // still with the same three parameters. Its rows need nine columns for
            // MapToStockInsumoSaldosDto.
            using (var command = CreateCommand("[COI].[StockInsumoSaldoActualConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);

                List<StockInsumoSaldosDto> query = new List<StockInsumoSaldosDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            query.Add(MapToStockInsumoSaldosDto(reader));
                        }
                    }
                    return query;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Each row carries two item descriptions side by side plus one balance, read by
        /// MapToStockInsumoFechaCortaDto from nine columns.
        /// </summary>
        public List<StockInsumoFechaCortaDto> Sfe_StockInsumoFechaCortaConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[StockInsumoConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                
                List<StockInsumoFechaCortaDto> query = new List<StockInsumoFechaCortaDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            query.Add(MapToStockInsumoFechaCortaDto(reader));
                        }
                    }
                    return query;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
            }
        }
        
        /// <summary>
        /// Rows have an extra EQUIVALENCIA string between ARTICULO and COD_SAP, so the SAP code,
        /// unit and balance each sit one position later than in the product layout.
        /// </summary>
        public List<StockInsumoEquivalenciaDto> Sfe_StockInsumoEquivalenciaConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[StockInsumoConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);

                List<StockInsumoEquivalenciaDto> query = new List<StockInsumoEquivalenciaDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            query.Add(MapToStockInsumoEquivalenciaProductoDto(reader));
                        }
                    }
                    return query;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Reads by ordinal, not by column name, so reordering the result set's columns either
        /// shifts values into the wrong members or throws on a type mismatch. Columns 4 and 6 are
        /// not read, and ACTIVO comes from column 3 while ARTICULO comes from column 2. GetString
        /// and GetBoolean throw on a database NULL, so each column read here must be non-null.
        /// </summary>
        private static StockInsumoDto MapToStockInsumoDto(SqlDataReader reader)
        {
            return new StockInsumoDto
            {
                CODIGO = reader.GetString(0),
                COD_INSUMO_PADRE = reader.GetString(1),
                ACTIVO = reader.GetBoolean(3),
                ARTICULO = reader.GetString(2),
                UNIDAD = reader.GetString(5),
                COD_SAP = reader.GetString(7)
            };
        }

        /// <summary>
        /// Uses a five-column layout: code, article, SAP code, unit, then a decimal balance.
        /// Members such as COD_INSUMO_PADRE and ACTIVO stay at their defaults.
        /// </summary>
        private static StockInsumoDto MapToStockInsumoProductoDto(SqlDataReader reader)
        {
            return new StockInsumoDto
            {
                CODIGO = reader.GetString(0),
                ARTICULO = reader.GetString(1),
                COD_SAP = reader.GetString(2),
                UNIDAD = reader.GetString(3),
                SALDOACTUAL = reader.GetDecimal(4)
            };
        }

        /// <summary>
        /// Reads six columns, with EQUIVALENCIA as a string at position 2. GetDecimal does no
        /// conversion, so column 5 must be a decimal-typed column and not an int or float.
        /// </summary>
        private static StockInsumoEquivalenciaDto MapToStockInsumoEquivalenciaProductoDto(SqlDataReader reader)
        {
            return new StockInsumoEquivalenciaDto
            {
                CODIGO = reader.GetString(0),
                ARTICULO = reader.GetString(1),
                EQUIVALENCIA = reader.GetString(2),
                COD_SAP = reader.GetString(3),
                UNIDAD = reader.GetString(4),
                SALDOACTUAL = reader.GetDecimal(5)
            };
        }

        /// <summary>
        /// Reads only the first two columns, both as strings.
        /// </summary>
        private static AlmacenDto MapToAlmacenDto(SqlDataReader reader)
        {
            return new AlmacenDto
            {
                CodAlmacen = reader.GetString(0),
                DescripcionAlmacen = reader.GetString(1),
            };
        }

        /// <summary>
        /// Reads the same first four positions as MapToStockInsumoProductoDto, but into
        /// StockInsumoCodSapDto and without a balance.
        /// </summary>
        private static StockInsumoCodSapDto MapToStockInsumoCodSapDto(SqlDataReader reader)
        {
            return new StockInsumoCodSapDto
            {
                CODIGO = reader.GetString(0),
                ARTICULO = reader.GetString(1),
                COD_SAP = reader.GetString(2),
                UNIDAD = reader.GetString(3)

            };
        }
        
        /// <summary>
        /// Adds the decimal balance at position 4 to the four-column SAP layout.
        /// </summary>
        private static StockInsumoCodSapSaldoActualDto MapToStockInsumoCodSapSaldoActualDto(SqlDataReader reader)
        {
            return new StockInsumoCodSapSaldoActualDto
            {
                CODIGO = reader.GetString(0),
                ARTICULO = reader.GetString(1),
                COD_SAP = reader.GetString(2),
                UNIDAD = reader.GetString(3),
                SALDOACTUAL = reader.GetDecimal(4)

            };
        }


        /// <summary>
        /// Reads just the first two columns, so a result set with more columns still maps without
        /// error.
        /// </summary>
        private static StockInsumoDto MapToStockInsumoFamiliasDto(SqlDataReader reader)
        {
            return new StockInsumoDto
            {
                CODIGO = reader.GetString(0),
                ARTICULO = reader.GetString(1)
                
            };
        }

        /// <summary>
        /// Expects nine columns in a fixed order: family, item code, article, unit, quantity, SAP
        /// code, maximum stock, minimum stock and branch code. Positions 4, 6 and 7 must be
        /// decimal, the rest must be strings, and none may be NULL.
        /// </summary>
        private static StockInsumoSaldosDto MapToStockInsumoSaldosDto(SqlDataReader reader)
        {
            StockInsumoSaldosDto stockInsumoSaldosDto;

            stockInsumoSaldosDto = new StockInsumoSaldosDto();

            stockInsumoSaldosDto.FAMILIA = reader.GetString(0);
            stockInsumoSaldosDto.COD_INSUMO = reader.GetString(1);
            stockInsumoSaldosDto.ARTICULO = reader.GetString(2);
            stockInsumoSaldosDto.UNIDAD = reader.GetString(3);
            stockInsumoSaldosDto.CANTIDAD = reader.GetDecimal(4);
            stockInsumoSaldosDto.COD_SAP = reader.GetString(5);
            stockInsumoSaldosDto.STOCK_MAXIMO = reader.GetDecimal(6);
            stockInsumoSaldosDto.STOCK_MINIMO = reader.GetDecimal(7);
            stockInsumoSaldosDto.COD_SUCURSAL = reader.GetString(8);

            return stockInsumoSaldosDto;
        }

        /// <summary>
        /// The first four columns describe one item and the next four a second item in the same
        /// order (code, article, unit, SAP code). A single decimal balance follows at position 8.
        /// This order differs from the product layout, where the SAP code comes before the unit.
        /// </summary>
        private static StockInsumoFechaCortaDto MapToStockInsumoFechaCortaDto(SqlDataReader reader)
        {
            StockInsumoFechaCortaDto stockInsumoFechaCortaDto;

            stockInsumoFechaCortaDto = new StockInsumoFechaCortaDto();

            stockInsumoFechaCortaDto.CODIGO = reader.GetString(0);
            stockInsumoFechaCortaDto.ARTICULO = reader.GetString(1);
            stockInsumoFechaCortaDto.UNIDAD = reader.GetString(2);
            stockInsumoFechaCortaDto.COD_SAP = reader.GetString(3);

            stockInsumoFechaCortaDto.CODIGO2 = reader.GetString(4);
            stockInsumoFechaCortaDto.ARTICULO2 = reader.GetString(5);
            stockInsumoFechaCortaDto.UNIDAD2 = reader.GetString(6);
            stockInsumoFechaCortaDto.COD_SAP2 = reader.GetString(7);

            stockInsumoFechaCortaDto.SALDOACTUAL = reader.GetDecimal(8);

            return stockInsumoFechaCortaDto;
        }

        /// <summary>
        /// Serializes the whole list and runs it with option 1, returning only the first
        /// ResultadoDto. An empty result makes First throw, and the catch turns that into a plain
        /// Exception.
        /// </summary>
        public ResultadoDto Insert(List<StockInsumoDto> pEntidad)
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

        /// <summary>
        /// Same as Insert, except that it passes option 2.
        /// </summary>
        public ResultadoDto Update(List<StockInsumoDto> pEntidad)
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
        /// The entire list travels as one JSON string, so a batch is sent in a single call rather
        /// than one call per item. The pOpciones value is what separates Insert (1) from Update (2)
        /// for [COI].[Sfe_StockInsumoInsertUpdate].
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdate(List<StockInsumoDto> pEntidad, int pOpciones)
        {
            var jSon = SerializarJson.Serializar(pEntidad);
            return InsertUpdateRepository(jSon, "[COI].[Sfe_StockInsumoInsertUpdate]", pOpciones);
        }
    }
}
