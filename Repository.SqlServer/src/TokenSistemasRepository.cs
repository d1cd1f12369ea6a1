/*
 * Manages TokenSistemasDto records. One query procedure reads rows into a list, and a single
 * insert/update procedure handles create, update and deactivation. The three write methods differ
 * only in the option number they pass. Each one serializes the whole DTO to JSON, hands it to the
 * inherited InsertUpdateRepository and returns the first result.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CommonClass.Json;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;

namespace Repository.SqlServer
{
    public class TokenSistemasRepository : Repository, ITokenSistemasRepository
    {
        public List<TokenSistemasDto> Sfe_TokenSistemasConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[Sfe_TokenSistemasConsultas]"))
            {
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);

                var list = new List<TokenSistemasDto>();

                try
                {
                    // With CloseConnection, disposing the reader at the end of this block also
                    // closes the connection.
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToTokenSistemasDto(reader));
                        }
                    }

                    return list;
                }
                catch (Exception ex)
                {
                    // Closes the connection here because a failure in ExecuteReader leaves no
                    // reader whose disposal would close it.
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public ResultadoDto Insert(TokenSistemasDto pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, (int)OpcionesInsertUpdate.Insert); //1

                // An empty result makes First throw, and the catch rewraps that exception as a
                // plain Exception.
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        public ResultadoDto Update(TokenSistemasDto pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, (int)OpcionesInsertUpdate.Update); //2

                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Deactivation sends the Delete option to the same insert/update procedure rather than a
        /// separate delete procedure. The full entity is serialized, so the procedure receives
        /// every field, not just the token id.
        /// </summary>
        public ResultadoDto DesactivaToken(TokenSistemasDto pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, (int)OpcionesInsertUpdate.Delete); //3

                // As with Insert and Update, a procedure that returns no result surfaces as a
                // wrapped InvalidOperationException.
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        private IEnumerable<ResultadoDto> InsertUpdate(TokenSistemasDto pEntidad, int pOpciones)
        {
            var jsonEntidad = SerializarJson.Serializar(pEntidad);

            const string storedProcedure = "[COI].[Sfe_TokenSistemasInsertUpdate]";
            return InsertUpdateRepository(jsonEntidad, storedProcedure, pOpciones);
        }

        /// <summary>
        /// Columns are positional: int id, tinyint system id, token string, start and expiry
        /// datetimes, bit active. GetByte gives SistemaId the same width
        /// SistemasImpuestosInternosRepository uses for its SistemaId.
        /// </summary>
        private static TokenSistemasDto MapToTokenSistemasDto(SqlDataReader reader)
        {
            return new TokenSistemasDto
            {
                TokenId = reader.GetInt32(0),
                SistemaId = reader.GetByte(1),
                Token = reader.GetString(2),
                FechaInicio = reader.GetDateTime(3),
                FechaExpiracion = reader.GetDateTime(4),
                Activo = reader.GetBoolean(5)
            };
        }
    }
}
