/*
 * Queries and bulk-updates stock products through SQL Server stored procedures. Query methods
 * build a command through the inherited CreateCommand with the same three parameters, then map
 * every row by ordinal into a list. They close the connection and rewrap any failure. Write
 * methods serialize an entity list to JSON and pass it, with an option number, to an inherited
 * repository helper. Single-record writes go to [COI].[Sfe_StockProductoInsertUpdate]. All bulk
 * ("Masivo") writes share [COI].[StockProductoMasivoInsertUpdate], where the option number (1 to
 * 9) is what tells the operations apart. Every write returns the first ResultadoDto, so an empty
 * result throws.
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
    public class StockProductoRepository : Repository, IStockProductoRepository
    {
        #region Consultar
        /// <summary>
        /// Uses [COI].[StockProductoConsultas] with the short mapper that reads only ordinals 0 and
        /// 3. The selected result set must still have at least four columns.
        /// </summary>
        public List<StockProductoDto> Sfe_StockProductoConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command =
                CreateCommand("[COI].[StockProductoConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<StockProductoDto>();
                try
                {
                    // With CloseConnection, disposing the reader closes the connection on success;
                    // the catch closes it explicitly when execution or mapping throws first.
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToStockProductoDto(reader));
                        }
                    }

                    return list;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Same procedure as Sfe_StockProductoConsultas but a different mapper expecting four
        /// string columns at 0–3. The pOpciones value must pick a result set with that layout.
        /// </summary>
        public List<StockProductoDto> Sfe_StockProductoIngresosConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command =
                CreateCommand("[COI].[StockProductoConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<StockProductoDto>();
                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToStockProductoIngresosDto(reader));
                        }
                    }

                    return list;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Reads from [COI].[StockProductoMasivoConsultas] into the same DTO type that
        /// UpdateMasivoProductoPrecio and UpdateMasivoProductoActivo send back. Only ProductoCOI,
        /// CodigoSAP and Articulo are filled here.
        /// </summary>
        public List<StockProductoCargaMasivaDto> StockProductoConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command =
                CreateCommand("[COI].[StockProductoMasivoConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<StockProductoCargaMasivaDto>();
                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToStockProductoMasivoDto(reader));
                        }
                    }

                    return list;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Runs [COI].[ProductoVentaConsultas] and maps each row to a 12-column sales line. There
        /// is no outer try, so CreateCommand failures propagate unwrapped.
        /// </summary>
        public List<ReporteVentaTipoVentaDto> ReporteProductoVentaConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command =
                CreateCommand("[COI].[ProductoVentaConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<ReporteVentaTipoVentaDto>();
                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToReporteVentaTipoVentaDto(reader));
                        }
                    }

                    return list;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }
        
        /// <summary>
        /// Runs [COI].[ProductoHeladeriaConsultas], expecting five columns per row: three strings
        /// followed by two decimals.
        /// </summary>
        public List<ReporteVentaHeladeriaDto> ReporteProductoHeladeriaConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command =
                CreateCommand("[COI].[ProductoHeladeriaConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<ReporteVentaHeladeriaDto>();
                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToReporteVentaHeladeriaDto(reader));
                        }
                    }

                    return list;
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
        /// Option 1 on [COI].[Sfe_StockProductoInsertUpdate]; Update uses option 2. First() throws
        /// InvalidOperationException, rewrapped here, if the helper returns no result.
        /// </summary>
        public ResultadoDto Insert(List<StockProductoDto> pEntidad)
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

        public ResultadoDto Update(List<StockProductoDto> pEntidad)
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

        /// <summary>
        /// Options 1 (product) and 2 (insumo, in InsertMasivoInsumo) both serialize
        /// StockProductoCreacionMasivaDto lists. They differ only in the option number sent to the
        /// shared bulk procedure. pUsuario is passed through to the helper unchanged.
        /// </summary>
        public ResultadoDto InsertMasivoProducto(List<StockProductoCreacionMasivaDto> pEntidad, string pUsuario)
        {
            try
            {
                var resultado = InsertUpdateMasivoCreacion(pEntidad, 1, pUsuario);
                return resultado.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }        
        
        public ResultadoDto InsertMasivoInsumo(List<StockProductoCreacionMasivaDto> pEntidad, string pUsuario)
        {
            try
            {
                var resultado = InsertUpdateMasivoCreacion(pEntidad, 2, pUsuario);
                return resultado.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Options 6–9 (this method and the three after it) reuse the creation payload shape but
        /// ask the bulk procedure for validation results instead. The caller reads the outcome from
        /// the returned ResultadoDto.
        /// </summary>
        public ResultadoDto ValidaCodigoSapMasivoInsumo(List<StockProductoCreacionMasivaDto> pEntidad, string pUsuario)
        {
            try
            {
                var resultado = InsertUpdateMasivoCreacion(pEntidad, 6, pUsuario);
                return resultado.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        public ResultadoDto ValidaCodigoSapMasivoProducto(List<StockProductoCreacionMasivaDto> pEntidad, string pUsuario)
        {
            try
            {
                var resultado = InsertUpdateMasivoCreacion(pEntidad, 7, pUsuario);
                return resultado.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        public ResultadoDto ValidaPrecioComboMasivoProducto(List<StockProductoCreacionMasivaDto> pEntidad, string pUsuario)
        {
            try
            {
                var resultado = InsertUpdateMasivoCreacion(pEntidad, 8, pUsuario);
                return resultado.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        public ResultadoDto ValidaCodigoSapInsumoRecetaMasiva(List<StockProductoCreacionMasivaDto> pEntidad, string pUsuario)
        {
            try
            {
                var resultado = InsertUpdateMasivoCreacion(pEntidad, 9, pUsuario);
                return resultado.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Option 5 is the only bulk call that sends StockProductoPrecioPackMasivaDto, so the
        /// procedure must read that JSON shape for this option.
        /// </summary>
        public ResultadoDto UpdateMasivoProductoPrecioPack(List<StockProductoPrecioPackMasivaDto> pEntidad, string pUsuario)
        {
            try
            {
                var resultado = InsertUpdateMasivoPrecioPack(pEntidad, 5, pUsuario);
                return resultado.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Option 3 (price) and option 4 (active flag, in UpdateMasivoProductoActivo) both send
        /// StockProductoCargaMasivaDto lists, which StockProductoConsultas can supply.
        /// </summary>
        public ResultadoDto UpdateMasivoProductoPrecio(List<StockProductoCargaMasivaDto> pEntidad, string pUsuario)
        {
            try
            {
                var resultado = InsertUpdateMasivo(pEntidad, 3, pUsuario);
                return resultado.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }
        
        public ResultadoDto UpdateMasivoProductoActivo(List<StockProductoCargaMasivaDto> pEntidad, string pUsuario)
        {
            try
            {
                var resultado = InsertUpdateMasivo(pEntidad, 4, pUsuario);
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
        /// The whole list travels as one JSON string, so a single procedure call handles every
        /// item.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdate(List<StockProductoDto> pEntidad, int pOpciones)
        {
            var json = SerializarJson.Serializar(pEntidad);
            return InsertUpdateRepository(json, "[COI].[Sfe_StockProductoInsertUpdate]", pOpciones);
        }

        /// <summary>
        /// This helper and the two that follow differ only in the element type they serialize. All
        /// three target the same bulk procedure, so adding a new bulk operation means picking an
        /// option number not yet used (1 to 9 are taken) in these three paths.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdateMasivoPrecioPack(List<StockProductoPrecioPackMasivaDto> pEntidad,
            int pOpciones, string pUsuario)
        {
            var json = SerializarJson.Serializar(pEntidad);
            return InsertUpdateRepositoryMasivo(json, "[COI].[StockProductoMasivoInsertUpdate]", pOpciones, pUsuario);
        }
        
        private IEnumerable<ResultadoDto> InsertUpdateMasivo(List<StockProductoCargaMasivaDto> pEntidad, int pOpciones, string pUsuario)
        {
            var json = SerializarJson.Serializar(pEntidad);
            return InsertUpdateRepositoryMasivo(json, "[COI].[StockProductoMasivoInsertUpdate]", pOpciones, pUsuario);
        }      
        
        private IEnumerable<ResultadoDto> InsertUpdateMasivoCreacion(List<StockProductoCreacionMasivaDto> pEntidad, int pOpciones, string pUsuario)
        {
            var json = SerializarJson.Serializar(pEntidad);
            return InsertUpdateRepositoryMasivo(json, "[COI].[StockProductoMasivoInsertUpdate]", pOpciones, pUsuario);
        }
        #endregion

        #region Metodos Privados
        /// <summary>
        /// Ordinals 1 and 2 are skipped, and every other DTO property keeps its default.
        /// </summary>
        private static StockProductoDto MapToStockProductoDto(SqlDataReader reader)
        {
            StockProductoDto StockProductoDto = new StockProductoDto()
            {
                COD_PRODUCTO = reader.GetString(0),
                ARTICULO = reader.GetString(3)
            };
            return StockProductoDto;
        }

        /// <summary>
        /// Expects three non-NULL strings in the order ProductoCOI, CodigoSAP, Articulo; a NULL in
        /// any of them throws.
        /// </summary>
        private static StockProductoCargaMasivaDto MapToStockProductoMasivoDto(SqlDataReader reader)
        {
            StockProductoCargaMasivaDto StockProductoDto = new StockProductoCargaMasivaDto()
            {
                ProductoCOI = reader.GetString(0),
                CodigoSAP = reader.GetString(1),
                Articulo = reader.GetString(2)
            };
            return StockProductoDto;
        }        
        
        /// <summary>
        /// FECHA is read with GetString, so the procedure must return the date as character data; a
        /// date-typed column would throw InvalidCastException. The layout runs strings 0–3,
        /// decimals 4–7, string 8, decimal 9, string 10 and decimal 11.
        /// </summary>
        private static ReporteVentaTipoVentaDto MapToReporteVentaTipoVentaDto(SqlDataReader reader)
        {
            ReporteVentaTipoVentaDto StockProductoDto = new ReporteVentaTipoVentaDto()
            {
                SUCURSAL = reader.GetString(0),
                FECHA = reader.GetString(1),
                FACTURA = reader.GetString(2),
                PRODUCTO = reader.GetString(3),
                CANTIDAD = reader.GetDecimal(4),
                TOTAL = reader.GetDecimal(5),
                DESCUENTO = reader.GetDecimal(6),
                SUBTOTAL = reader.GetDecimal(7),
                TIPO_PRECIO = reader.GetString(8),
                EQUIVALENCIA = reader.GetDecimal(9),
                INTERPRETACION = reader.GetString(10),
                CANTIDAD_UNIDAD = reader.GetDecimal(11)
            };
            return StockProductoDto;
        }
        
        /// <summary>
        /// FECHA is again read as a string. CANTIDAD and COBRADO at ordinals 3 and 4 must be SQL
        /// decimal columns, because GetDecimal does not convert other numeric types.
        /// </summary>
        private static ReporteVentaHeladeriaDto MapToReporteVentaHeladeriaDto(SqlDataReader reader)
        {
            ReporteVentaHeladeriaDto StockProductoDto = new ReporteVentaHeladeriaDto()
            {
                FECHA = reader.GetString(0),
                COD_SAP = reader.GetString(1),
                NOMBRE = reader.GetString(2),
                CANTIDAD = reader.GetDecimal(3),
                COBRADO = reader.GetDecimal(4)
            };
            return StockProductoDto;
        }
        
        /// <summary>
        /// Unlike MapToStockProductoDto, this reads all four leading columns as strings, so it
        /// can't be swapped with that mapper on the same result set.
        /// </summary>
        private static StockProductoDto MapToStockProductoIngresosDto(SqlDataReader reader)
        {
            StockProductoDto StockProductoDto = new StockProductoDto()
            {
                COD_PRODUCTO = reader.GetString(0),
                ARTICULO = reader.GetString(1),
                COD_SAP = reader.GetString(2),
                COD_UNIDAD = reader.GetString(3)
            };
            return StockProductoDto;
        }
        #endregion
    }
}
