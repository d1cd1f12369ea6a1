/*
 * Queries CUIS records and writes them through [COI].[Sfe_CuisInsertUpdate]. Fixed operation codes
 * select the action: Insert 1, Update 2, Desactiva 3 and DesactivaActual 4. Every writer
 * serializes the entity to JSON, sends it with its code and returns the first result row. Any
 * failure arrives as a plain Exception with the original as its inner exception.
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
    public class CuisRepository : Repository, ICuisRepository
    {
        public List<CuisDto> Sfe_CuisConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            // The search text, option code and active flag go to the procedure unchanged;
            // pBusqueda defaults to an empty string.
            using (var command = CreateCommand("[COI].[Sfe_CuisConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<CuisDto>();

                try
                {
                    // Disposing a reader opened with CloseConnection also closes the connection.
                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToCuisDto(reader));
                        }
                    }

                    return list;
                }
                catch (Exception ex)
                {
                    // The connection is closed here because an error before the reader was created
                    // leaves nothing else to close it.
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public ResultadoDto Insert(CuisDto pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, 1);
                // First throws if the procedure returns no result row, and that error is then
                // wrapped in a plain Exception.
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

        }

        public ResultadoDto Update(CuisDto pEntidad)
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

        public ResultadoDto Desactiva(CuisDto pEntidad)
        {
            try
            {
                // Code 3 goes to the same insert/update procedure, so deactivation still sends the
                // whole serialized entity.
                var result = InsertUpdate(pEntidad, 3);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

        }

        public ResultadoDto DesactivaActual(CuisDto pEntidad)
        {
            try
            {
                // Code 4; the difference from Desactiva exists only in how the procedure handles
                // the code.
                var result = InsertUpdate(pEntidad, 4);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

        }

        private IEnumerable<ResultadoDto> InsertUpdate(CuisDto pEntidad, int pOpciones)
        {
            // The entity is passed straight to the serializer without a null check.
            var json = CommonClass.Json.SerializarJson.Serializar(pEntidad);
            return this.InsertUpdateRepository(json, "[COI].[Sfe_CuisInsertUpdate]", pOpciones);
        }

        /// <summary>
        /// SistemaId and CodigoModalidad are read with GetByte, so ordinals 4 and 5 must be
        /// tinyint. The other integer columns must be int, and no column may be NULL.
        /// </summary>
        private static CuisDto MapToCuisDto(SqlDataReader reader)
        {
            return new CuisDto
            {
                SucursalId = reader.GetInt32(0),
                CuisId = reader.GetInt32(1),
                CodigoSucursal = reader.GetInt32(2),
                PuntoVentaId = reader.GetInt32(3),
                SistemaId = reader.GetByte(4),
                CodigoModalidad = reader.GetByte(5),
                CodigoCuis = reader.GetString(6),
                FechaVigencia = reader.GetDateTime(7),
                Activo =  reader.GetBoolean(8)

            };
        }            

    }
}
