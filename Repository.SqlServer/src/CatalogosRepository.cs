/*
 * Lists catalog headers through a query stored procedure and writes a single catalog entry as JSON
 * through [COI].[Sfe_CatalogosInsertUpdate]. Rows are mapped by MapToCatalogoDto. Insert and
 * Update both call InsertUpdate with the caller's pOpciones, which alone tells the procedure what
 * to do, and return its first result row.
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
    public class CatalogosRepository : Repository,ICatalogosRepository
    {
        public List<Sfe_CatalogosDto> Sfe_CatalogoConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[Sfe_CatalagosConsultas]"))
            {
                // The search text, option code and active flag are passed unchanged. AddWithValue
                // infers each SQL type from the C# value.
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<Sfe_CatalogosDto>();

                try
                {
                    // With CloseConnection, disposing the reader closes the connection, so no
                    // separate close is needed on success.
                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToCatalogoDto(reader));
                        }
                    }

                    return list;
                }
                catch (Exception ex)
                {
                    // Closes the connection explicitly because the failure may have happened
                    // before the reader existed.
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public ResultadoDto Insert(Sfe_CatalogosDto pEntidad, int pOpciones)
        {
            try
            {
                var result = InsertUpdate(pEntidad, pOpciones);
                // First throws when the procedure yields no result row. That error is then wrapped
                // in a plain Exception like any other failure.
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

        }

        public ResultadoDto Update(Sfe_CatalogosDto pEntidad, int pOpciones)
        {
            try
            {
                // Identical to Insert: the same procedure and the same caller-supplied option
                // code, so the two methods differ only in name.
                var result = InsertUpdate(pEntidad, pOpciones);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

        }

        private IEnumerable<ResultadoDto> InsertUpdate(Sfe_CatalogosDto pEntidad, int pOpciones)
        {
            var json = CommonClass.Json.SerializarJson.Serializar(pEntidad);
            return this.InsertUpdateRepository(json, "[COI].[Sfe_CatalogosInsertUpdate]", pOpciones);
        }

        /// <summary>
        /// CatalogoId is read with GetByte, so ordinal 0 must be a tinyint; a wider integer column
        /// throws InvalidCastException.
        /// </summary>
        private static Sfe_CatalogosDto MapToCatalogoDto(SqlDataReader reader)
        {
            return new Sfe_CatalogosDto
            {
               CatalogoId = reader.GetByte(0),
              Descripcion = reader.GetString(1),
              Activo = reader.GetBoolean(2),
              FechaActualizacion = reader.GetDateTime(3),                
                                 
            };
        }
    }
}
