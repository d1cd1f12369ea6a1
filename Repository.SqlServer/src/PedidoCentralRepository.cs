/*
 * Reads and writes central orders against SQL Server. Every query method runs the same
 * [COI].[PedidoCentralConsultas] procedure, and @pOpciones decides which result shape comes back.
 * Each method therefore pairs an option with the private mapper that reads those columns; a
 * mismatch makes the positional Get calls throw. Writes serialize a list of DTOs to one JSON
 * string and send it to [COI].[PedidoCentralInsertUpdate] or
 * [COI].[PedidoCentralSucursalInsertUpdate] through the inherited InsertUpdateRepository. Only the
 * first result row of a write is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Repository.Interfaces;
using System.Data.SqlClient;
using DataAccessLayer.Pocos;
using CommonClass.Json;
using Newtonsoft.Json;

namespace Repository.SqlServer
{
    public class PedidoCentralRepository : Repository, IPedidoCentralRepository
    {
        public List<PedidoCentralDto> PedidoCentralConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var cmd = CreateCommand("[COI].[PedidoCentralConsultas]"))
            {
                cmd.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                cmd.Parameters.AddWithValue("@pOpciones", pOpciones);
                cmd.Parameters.AddWithValue("@pActivo", pActivo);

                var lista = new List<PedidoCentralDto>();
                try
                {
                    // CloseConnection closes the connection when this reader is disposed, so the
                    // success path needs no explicit Close.
                    using (var res = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (res.Read())
                        {
                            lista.Add(MapToPedidoCentralDto(res));
                        }
                    }
                    return lista;
                }
                catch (Exception ex)
                {
                    // This covers the case where ExecuteReader threw before a reader existed, so
                    // the connection is closed by hand. The error is then rethrown as a plain
                    // Exception with the original as InnerException.
                    cmd.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// This runs the same procedure as PedidoCentralConsultas. The caller's pOpciones must
        /// select the thirteen-column shape that MapToPedidoCentralSucursalDto reads.
        /// </summary>
        public List<PedidoCentralSucursalDto> PedidoCentralSucursalConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var cmd = CreateCommand("[COI].[PedidoCentralConsultas]"))
            {
                cmd.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                cmd.Parameters.AddWithValue("@pOpciones", pOpciones);
                cmd.Parameters.AddWithValue("@pActivo", pActivo);

                var lista = new List<PedidoCentralSucursalDto>();
                try
                {
                    using (var res = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (res.Read())
                        {
                            lista.Add(MapToPedidoCentralSucursalDto(res));
                        }
                    }
                    return lista;
                }
                catch (Exception ex)
                {
                    cmd.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// This reuses PedidoCentralSucursalDto but fills only the date, branch, warehouse and
        /// order number. The other properties keep their default values.
        /// </summary>
        public List<PedidoCentralSucursalDto> PedidoCentralSucursalFechaConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var cmd = CreateCommand("[COI].[PedidoCentralConsultas]"))
            {
                cmd.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                cmd.Parameters.AddWithValue("@pOpciones", pOpciones);
                cmd.Parameters.AddWithValue("@pActivo", pActivo);

                var lista = new List<PedidoCentralSucursalDto>();
                try
                {
                    using (var res = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (res.Read())
                        {
                            lista.Add(MapToPedidoCentralSucursalFechaDto(res));
                        }
                    }
                    return lista;
                }
                catch (Exception ex)
                {
                    cmd.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// The rows are mapped with MapToPedidoSAPDto, which fills only the order number, branch,
        /// warehouse and PedidoSap.
        /// </summary>
        public List<PedidoCentralSucursalDto> PedidoSAPConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var cmd = CreateCommand("[COI].[PedidoCentralConsultas]"))
            {
                cmd.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                cmd.Parameters.AddWithValue("@pOpciones", pOpciones);
                cmd.Parameters.AddWithValue("@pActivo", pActivo);

                var lista = new List<PedidoCentralSucursalDto>();
                try
                {
                    using (var res = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (res.Read())
                        {
                            lista.Add(MapToPedidoSAPDto(res));
                        }
                    }
                    return lista;
                }
                catch (Exception ex)
                {
                    cmd.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// The search is fixed to the empty string and the active flag to true, so only the
        /// OpcionesBusqueda value selects what the procedure returns.
        /// </summary>
        public List<RecuperaPedidoCentralTempDto> ObtenerPedidoTemporal()
        {
            using (var cmd = CreateCommand("[COI].[PedidoCentralConsultas]"))
            {
                cmd.Parameters.AddWithValue("@pBusqueda", "");
                cmd.Parameters.AddWithValue("@pOpciones", (int)OpcionesBusqueda.RecuperaPedidoTemporal);
                cmd.Parameters.AddWithValue("@pActivo", true);

                var lista = new List<RecuperaPedidoCentralTempDto>();
                try
                {
                    using (var res = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (res.Read())
                        {
                            lista.Add(MapToRecuperaPedidoCentralTempDto(res));
                        }
                    }
                    return lista;
                }
                catch (Exception ex)
                {
                    cmd.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// This is identical to ObtenerPedidoTemporal except for the option value. Both methods
        /// share one mapper, so both options must return the same five columns.
        /// </summary>
        public List<RecuperaPedidoCentralTempDto> ObtenerPedidoTemporalHeladeria()
        {
            using (var cmd = CreateCommand("[COI].[PedidoCentralConsultas]"))
            {
                cmd.Parameters.AddWithValue("@pBusqueda", "");
                cmd.Parameters.AddWithValue("@pOpciones", (int)OpcionesBusqueda.RecuperaPedidoTemporalHeladeria);
                cmd.Parameters.AddWithValue("@pActivo", true);

                var lista = new List<RecuperaPedidoCentralTempDto>();
                try
                {
                    using (var res = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (res.Read())
                        {
                            lista.Add(MapToRecuperaPedidoCentralTempDto(res));
                        }
                    }
                    return lista;
                }
                catch (Exception ex)
                {
                    cmd.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public ResultadoDto Insert(List<PedidosCentralDto> pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, OpcionesUpdate.Insert);
                // Only the first ResultadoDto is returned. An empty result makes First throw, and
                // the catch rewraps that error.
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        public ResultadoDto InsertHeladeria(List<PedidosCentralDto> pEntidad)
        {
            try
            {
                // This uses the same order procedure as Insert, differing only in the
                // OpcionesUpdate.InsertHeladeria value passed through.
                var result = InsertUpdate(pEntidad, OpcionesUpdate.InsertHeladeria);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        public ResultadoDto Update(List<PedidosCentralDto> pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, OpcionesUpdate.Update);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        public ResultadoDto InsertRequerimiento(List<PedidoCentralSucursalDto> pEntidad)
        {
            try
            {
                // Requirement rows go through InsertUpdateRequerimiento to
                // [COI].[PedidoCentralSucursalInsertUpdate], not to the order procedure used by
                // Insert.
                var result = InsertUpdateRequerimiento(pEntidad, OpcionesUpdate.Insert);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        public ResultadoDto InsertRequerimientoHeladeria(List<PedidoCentralSucursalDto> pEntidad)
        {
            try
            {
                // This uses the requirement procedure with the InsertHeladeria option. It mirrors
                // how InsertHeladeria relates to Insert.
                var result = InsertUpdateRequerimiento(pEntidad, OpcionesUpdate.InsertHeladeria);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }
        private IEnumerable<ResultadoDto> InsertUpdate(List<PedidosCentralDto> pEntidad, int pOpciones)
        {
            // The list is serialized as PedidosCentralDto, the type received for writes, which is
            // distinct from the PedidoCentralDto produced by queries.
            var holderAsString = SerializarJson.Serializar<PedidosCentralDto>(pEntidad);

            return InsertUpdateRepository(holderAsString, "[COI].[PedidoCentralInsertUpdate]", pOpciones);
        }

        private IEnumerable<ResultadoDto> InsertUpdateRequerimiento(List<PedidoCentralSucursalDto> pEntidad, int pOpciones)
        {
            var holderAsString = SerializarJson.Serializar<PedidoCentralSucursalDto>(pEntidad);

            return InsertUpdateRepository(holderAsString, "[COI].[PedidoCentralSucursalInsertUpdate]", pOpciones);
        }

        /// <summary>
        /// The branch and input codes are read from positions 0 and 1, and both must be non-NULL
        /// strings.
        /// </summary>
        private static PedidoCentralDto MapToPedidoCentralDto(SqlDataReader reader)
        {
            return new PedidoCentralDto
            {
                CodSucursal = reader.GetString(0),
                CodInsumo = reader.GetString(1)
            };
        }
        /// <summary>
        /// Thirteen columns are read by position. Fecha must arrive as text, because GetString does
        /// not convert a date column. The quantity and balance at positions 6 and 11 must be SQL
        /// decimal, since GetDecimal does not convert other numeric types.
        /// </summary>
        private static PedidoCentralSucursalDto MapToPedidoCentralSucursalDto(SqlDataReader reader)
        {
            return new PedidoCentralSucursalDto
            {
                Fecha = reader.GetString(0),
                NumPedido = reader.GetInt32(1),
                CodInsumo = reader.GetString(2),
                CodSap = reader.GetString(3),
                Articulo = reader.GetString(4),
                Unidad = reader.GetString(5),
                CantidadRequerida = reader.GetDecimal(6),
                CodSucursal = reader.GetString(7),
                Sucursal = reader.GetString(8),
                CodAlmacen = reader.GetString(9),
                PedidoSap = reader.GetString(10),
                SaldoActual = reader.GetDecimal(11),
                Almacen = reader.GetString(12),
            };
        }

        /// <summary>
        /// The column order differs from the detail mapper. Here the date is at 0, the branch at 1
        /// and 2, the warehouse at 3 and 4, and the order number last at 5.
        /// </summary>
        private static PedidoCentralSucursalDto MapToPedidoCentralSucursalFechaDto(SqlDataReader reader)
        {
            return new PedidoCentralSucursalDto
            {
                Fecha = reader.GetString(0),
                CodSucursal = reader.GetString(1),
                Sucursal = reader.GetString(2),
                CodAlmacen = reader.GetString(3),
                Almacen = reader.GetString(4),
                NumPedido = reader.GetInt32(5)
            };
        }

        private static RecuperaPedidoCentralTempDto MapToRecuperaPedidoCentralTempDto(SqlDataReader reader)
        {
            // The assignments are not in column order: quantity is read from position 3 and branch
            // from position 2. The procedure's columns must therefore be order number, input,
            // branch, quantity, warehouse.
            return new RecuperaPedidoCentralTempDto
            {
                NumPedido = reader.GetInt32(0),
                CodInsumo = reader.GetString(1),
                CantidadRequerida = reader.GetDecimal(3),
                CodSucursal = reader.GetString(2),
                CodAlmacen = reader.GetString(4)
            };
        }

        private static PedidoCentralSucursalDto MapToPedidoSAPDto(SqlDataReader reader)
        {
            // The positions are 0 order number, 1 branch, 2 warehouse and 3 PedidoSap. Every other
            // property of the returned DTO keeps its default value.
            return new PedidoCentralSucursalDto
            {
                PedidoSap = reader.GetString(3),
                CodSucursal = reader.GetString(1),
                CodAlmacen = reader.GetString(2),
                NumPedido= reader.GetInt32(0),
            };
        }
    }
}
