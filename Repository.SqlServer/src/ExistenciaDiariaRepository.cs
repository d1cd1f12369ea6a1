/*
 * Reads daily stock ("existencia diaria") rows from SQL Server stored procedures and maps each row
 * into one of three DTO shapes. There are two procedures: [COI].[ExistenciaDiariaConsultas] and a
 * Heladeria counterpart. Each procedure serves three public methods, which differ only in the
 * mapper they apply to the reader. Every query builds a command through the inherited
 * CreateCommand and passes the same three parameters. It then reads all rows into a list, and on
 * failure closes the command's connection and rethrows a wrapped Exception. The mappers read
 * columns by ordinal position, so the result set that pOpciones selects must match the mapper's
 * column layout exactly.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using DataAccessLayer.Pocos;
using Repository.Interfaces;

namespace Repository.SqlServer
{
    /// <summary>
    /// Holds no fields of its own, so each call is independent apart from whatever state the
    /// inherited Repository base keeps behind CreateCommand.
    /// </summary>
    public class ExistenciaDiariaRepository : Repository, IExistenciaDiariaRepository
    {
        #region Transacciones
        #region Consultar
        /// <summary>
        /// Runs [COI].[ExistenciaDiariaConsultas] and maps every row with
        /// MapPlantillaExistenciaDiariaDto, so the chosen pOpciones must return that mapper's
        /// 13-column layout. It returns an empty list when the procedure yields no rows.
        /// </summary>
        public List<PlantillaExistenciaDiariaDto> PlantillaExistenciaDiariaConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            // The outer try also covers CreateCommand and parameter setup, so a failure there
            // still surfaces as a wrapped Exception. Failures from the reader path are wrapped
            // twice: once in the inner catch and again here.
            try
            {
                using (var command =
                    CreateCommand("[COI].[ExistenciaDiariaConsultas]"))
                {
                    // AddWithValue infers the SQL type from the CLR value. The optional pBusqueda
                    // therefore reaches the procedure as an empty string rather than NULL when the
                    // caller omits it.
                    command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                    command.Parameters.AddWithValue("@pOpciones", pOpciones);
                    command.Parameters.AddWithValue("@pActivo", pActivo);
                    var list = new List<PlantillaExistenciaDiariaDto>();
                    try
                    {
                        // CloseConnection makes disposing the reader at the end of this using
                        // block also close the command's connection, so the success path needs no
                        // explicit Close.
                        using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                        {
                            while (reader.Read())
                            {
                                list.Add(MapPlantillaExistenciaDiariaDto(reader));
                            }
                        }

                        return list;
                    }
                    catch (Exception e)
                    {
                        // Closing here covers the case where ExecuteReader or a mapper throws
                        // before or while the reader is open, so the connection is not left open.
                        command.Connection.Close();
                        // The new Exception keeps only the message and the original as
                        // InnerException. A caller that wants to catch SqlException or
                        // InvalidCastException must inspect InnerException.
                        throw new Exception(e.Message, e);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Heladeria counterpart of PlantillaExistenciaDiariaConsultas. It calls
        /// [COI].[ExistenciaDiariaHeladeriaConsultas] but uses the same mapper, so that procedure
        /// must return the same 13-column ordinal layout.
        /// </summary>
        public List<PlantillaExistenciaDiariaDto> PlantillaExistenciaDiariaHeladeriaConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            try
            {
                using (var command =
                       CreateCommand("[COI].[ExistenciaDiariaHeladeriaConsultas]"))
                {
                    command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                    command.Parameters.AddWithValue("@pOpciones", pOpciones);
                    command.Parameters.AddWithValue("@pActivo", pActivo);
                    var list = new List<PlantillaExistenciaDiariaDto>();
                    try
                    {
                        using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                        {
                            while (reader.Read())
                            {
                                list.Add(MapPlantillaExistenciaDiariaDto(reader));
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
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }
        
        /// <summary>
        /// Same procedure as PlantillaExistenciaDiariaConsultas, but rows go through the inherited
        /// MapToResultadoDto. There is no outer try, so an exception from CreateCommand or
        /// AddWithValue reaches the caller unwrapped.
        /// </summary>
        public List<ResultadoDto> VerificaExistenciaDiariaConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command =
                CreateCommand("[COI].[ExistenciaDiariaConsultas]"))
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
                            list.Add(MapToResultadoDto(reader));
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
        /// Heladeria procedure with the MapToResultadoDto mapping. Like
        /// VerificaExistenciaDiariaConsultas, only failures during execution and reading are
        /// wrapped.
        /// </summary>
        public List<ResultadoDto> VerificaExistenciaDiariaHeladeriaConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command =
                   CreateCommand("[COI].[ExistenciaDiariaHeladeriaConsultas]"))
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
                            list.Add(MapToResultadoDto(reader));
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
        /// Third use of [COI].[ExistenciaDiariaConsultas], this time mapped to the 22-column
        /// ExistenciaDiariaDto. The pOpciones passed must select a result set with columns 0 to 21
        /// in MapExistenciaDiariaDto's order.
        /// </summary>
        public List<ExistenciaDiariaDto> ReconstruccionInventarioFisico(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command =
                CreateCommand("[COI].[ExistenciaDiariaConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<ExistenciaDiariaDto>();
                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapExistenciaDiariaDto(reader));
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
        /// Heladeria counterpart of ReconstruccionInventarioFisico, with the same 22-column ordinal
        /// layout required.
        /// </summary>
        public List<ExistenciaDiariaDto> ReconstruccionInventarioFisicoHeladeria(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command =
                   CreateCommand("[COI].[ExistenciaDiariaHeladeriaConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<ExistenciaDiariaDto>();
                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapExistenciaDiariaDto(reader));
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
        #endregion

        #region Metodos Privados
        /// <summary>
        /// Reads strings at ordinals 0–4, decimals at 5–11 and the count date at 12. A NULL in any
        /// string or decimal column makes the typed getter throw. A NULL at column 12 fails the
        /// DateTime unboxing cast with InvalidCastException. Either failure is then wrapped by the
        /// calling method.
        /// </summary>
        private static PlantillaExistenciaDiariaDto MapPlantillaExistenciaDiariaDto(SqlDataReader reader)
        {
            PlantillaExistenciaDiariaDto PlantillaExistenciaDiariaDto = new PlantillaExistenciaDiariaDto()
            {
                FAMILIA = reader.GetString(0),
                COD_INSUMO = reader.GetString(1),                
                ARTICULO = reader.GetString(2),
                UNIDAD = reader.GetString(3),
                COD_SAP = reader.GetString(4),
                INV_INICIAL = reader.GetDecimal(5),
                INGRESOS = reader.GetDecimal(6),
                PEDIDOS = reader.GetDecimal(7),
                TRASPASOS = reader.GetDecimal(8),
                SALIDAS = reader.GetDecimal(9),
                VENTAS = reader.GetDecimal(10),
                INV_FINAL = reader.GetDecimal(11),
                FECHA_CONTEO = (DateTime)reader.GetValue(12)
            };
            return PlantillaExistenciaDiariaDto;
        }

        private static ExistenciaDiariaDto MapExistenciaDiariaDto(SqlDataReader reader)
        {
            // Column 20 is the only column here that tolerates NULL. A NULL becomes false rather
            // than null, so PENDIENTE is never null despite its bool? type. For example, a DB NULL
            // yields false and a stored 1 yields true.
            bool? pendiente = !reader.IsDBNull(20) ? reader.GetBoolean(20) : false;
            // All other columns, including the GetDateTime at ordinal 21, are read without a null
            // check, so a NULL in any of them throws while mapping the row.
            ExistenciaDiariaDto PlantillaExistenciaDiariaDto = new ExistenciaDiariaDto()
            {
                FAMILIA = reader.GetString(0),
                FECHA = (DateTime)reader.GetValue(1),
                COD_SUCURSAL = reader.GetString(2),
                COD_INSUMO = reader.GetString(3),
                UNIDAD = reader.GetString(4),
                ARTICULO = reader.GetString(5),
                COD_PLANTILLA = reader.GetString(6),
                INICIAL = reader.GetDecimal(7),
                CANT_INGRESO = reader.GetDecimal(8),
                CANT_TRASPASO = reader.GetDecimal(9),
                CANT_DESPERDICIADA = reader.GetDecimal(10),
                CANT_REFRIGERIO = reader.GetDecimal(11),
                CANT_CONTROL_CALIDAD = reader.GetDecimal(12),
                INVENTARIO_FINAL = reader.GetDecimal(13),
                USO = reader.GetDecimal(14),
                VENTAS = reader.GetDecimal(15),
                DIFERENCIA = reader.GetDecimal(16),
                CANT_VERIFICADA = reader.GetDecimal(17),
                OBSERVACIONES = reader.GetString(18),
                PROCESADO = reader.GetBoolean(19),
                PENDIENTE = pendiente,
                FECHA_CONFIRMACION = reader.GetDateTime(21)
            };
            return PlantillaExistenciaDiariaDto;
        }
        #endregion
    }
}
