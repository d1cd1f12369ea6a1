/*
 * Reads invoice legends through a query stored procedure and writes lists of legends to
 * [COI].[Sfe_CatalogosInsertUpdate], the same shared procedure the activity catalog uses. Which
 * catalog and which operation apply is carried only by valorCatalogo, passed as pOpciones. Insert
 * and Update follow one identical path and return the first result row.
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
    public class LeyendaRepository : Repository,ILeyendaRepository
    {
        public List<LeyendaDto> Sfe_LeyendaConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[Sfe_CatalogoLeyendaConsultas]"))
            {
                // All three values are sent unchanged; pBusqueda defaults to an empty string.
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<LeyendaDto>();

                try
                {
                    // CloseConnection makes disposing the reader close the connection too.
                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            // MapToActividadDto here is this class's own private mapper, and it
                            // produces LeyendaDto.
                            list.Add(MapToActividadDto(reader));
                        }
                    }

                    return list;
                }
                catch (Exception ex)
                {
                    // Explicit close for failures that happen before the reader exists.
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

 

        public ResultadoDto Insert(List<LeyendaDto> pEntidad,int valorCatalogo)
        {
            try
            {
                var result = InsertUpdate(pEntidad, valorCatalogo);
                // First throws if the procedure returns no result row.
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

        }

        public ResultadoDto Update(List<LeyendaDto> pEntidad,int valorCatalogo)
        {
            try
            {
                var result = InsertUpdate(pEntidad,valorCatalogo);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

        }

        private IEnumerable<ResultadoDto> InsertUpdate(List<LeyendaDto> pEntidad, int pOpciones)
        {
            // The whole list is serialized into one JSON value, so all legends go to the procedure
            // in a single call.
            var json = CommonClass.Json.SerializarJson.Serializar<LeyendaDto>(pEntidad);
            return this.InsertUpdateRepository(json, "[COI].[Sfe_CatalogosInsertUpdate]", pOpciones);
        }

        /// <summary>
        /// LeyendaId is read with GetByte, so ordinal 0 must be tinyint. A NULL in any of the four
        /// columns throws.
        /// </summary>
        private static LeyendaDto MapToActividadDto(SqlDataReader reader)
        {
            return new LeyendaDto
            {
                LeyendaId = reader.GetByte(0),
                CodigoActividad = reader.GetString(1),
                DescripcionLeyenda = reader.GetString(2),
                activo = reader.GetBoolean(3)
            };
        }
    }
}
