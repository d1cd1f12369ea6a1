/*
 * Queries CUFD records, optionally for one branch, and writes them through
 * [COI].[Sfe_CufdInsertUpdate]. The operation is chosen by a fixed code: 1 insert, 2 update, 3
 * DesactivaFechaVencidad, 4 DesactivaActual and 6 HabilitaAnteriorCUFD. Every public writer
 * returns the first result row, and its failures arrive as a plain Exception wrapping the
 * original.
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
    public class CufdRepository : Repository, ICufdRepository
    {
        /// <summary>
        /// pSucursalId defaults to 0 and pBusqueda to an empty string. Both are sent as given, so
        /// how 0 is treated is up to the procedure.
        /// </summary>
        public List<CufdDto> Sfe_CufdConsultas(int pOpciones, bool pActivo, int pSucursalId = 0, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[Sfe_CufdConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pSucursalId", pSucursalId);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<CufdDto>();

                try
                {
                    // CloseConnection means disposing the reader also closes the connection.
                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToCufdDto(reader));
                        }
                    }

                    return list;
                }
                catch (Exception ex)
                {
                    // Closes the connection on failure, since the reader that would close it may
                    // not exist yet.
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public ResultadoDto Insert(CufdDto pEntidad)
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

        public ResultadoDto Update(CufdDto pEntidad)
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

        public ResultadoDto HabilitaAnteriorCUFD(CufdDto pEntidad)
        {
            try
            {
                // Uses HabilitarAnteriorCUFD, which reaches the same procedure as InsertUpdate.
                // Only the operation code 6 sets this call apart.
                var result = HabilitarAnteriorCUFD(pEntidad, 6);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

        }

        public ResultadoDto DesactivaFechaVencidad(CufdDto pEntidad)
        {
            try
            {
                // Operation code 3 goes to the same procedure as insert and update. The entity is
                // still serialized in full.
                var result = InsertUpdate(pEntidad, 3);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

        }

        public ResultadoDto DesactivaActual(CufdDto pEntidad)
        {
            try
            {
                // Operation code 4; DesactivaFechaVencidad uses 3 with the same procedure.
                var result = InsertUpdate(pEntidad, 4);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

        }

        private IEnumerable<ResultadoDto> InsertUpdate(CufdDto pEntidad, int pOpciones)
        {
            string json = "";
            // A null entity is not serialized; the procedure receives an empty string as its JSON
            // argument instead.
            if (pEntidad != null) json = CommonClass.Json.SerializarJson.Serializar(pEntidad);

            return this.InsertUpdateRepository(json, "[COI].[Sfe_CufdInsertUpdate]", pOpciones);
        }
        private IEnumerable<ResultadoDto> HabilitarAnteriorCUFD(CufdDto pEntidad, int pOpciones)
        {
            string json = "";
            if (pEntidad != null) json = CommonClass.Json.SerializarJson.Serializar(pEntidad);

            return this.InsertUpdateRepository(json, "[COI].[Sfe_CufdInsertUpdate]", pOpciones);
        }

        /// <summary>
        /// Twelve columns with no NULL checks. FechaVigencia, Fecha and FechaRegistro are read as
        /// dates at ordinals 8, 10 and 11, so a NULL in any of them throws.
        /// </summary>
        private static CufdDto MapToCufdDto(SqlDataReader reader)
        {
            return new CufdDto
            {
                SucursalId = reader.GetInt32(0),
                CufdId = reader.GetInt32(1),
                CodigoSucursal = reader.GetInt32(2),
                PuntoVentaId = reader.GetInt32(3),
                CuisId = reader.GetInt32(4),
                CodigoCufd = reader.GetString(5),
                CodigoControl = reader.GetString(6),
                Direccion = reader.GetString(7),
                FechaVigencia = reader.GetDateTime(8),
                Activo = reader.GetBoolean(9),
                Fecha = reader.GetDateTime(10),
                FechaRegistro = reader.GetDateTime(11),
            };
        }
    }
}
