/*
 * Queries and saves SistemasImpuestosInternosDto records through SQL Server procedures. Query
 * parameters go to a consultas procedure, and its rows are mapped by position into a list. Insert
 * and Update serialize the DTO to JSON and pass it, with an option number, to a shared
 * insert/update procedure through the base class's InsertUpdateRepository, keeping only the first
 * result.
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
    public class SistemasImpuestosInternosRepository : Repository, ISistemasImpuestosInternosRepository
    {
        public List<SistemasImpuestosInternosDto> Sfe_SistemasImpuestosInternosConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[Sfe_SistemasImpuestosInternosConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);

                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);

                var list = new List<SistemasImpuestosInternosDto>();

                try
                {
                    // Because of CloseConnection, disposing the reader closes the connection, so
                    // the list is fully built before the method returns.
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToSistemasImpuestosInternosDto(reader));
                        }
                    }
                    return list;
                }
                catch (Exception ex)
                {
                    // Covers failures before or during reading, when disposing the reader may not
                    // have closed the connection; the original exception is kept as
                    // InnerException.
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public ResultadoDto Insert(SistemasImpuestosInternosDto pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, (int)OpcionesInsertUpdate.Insert);

                // If the procedure returns nothing, First throws, and the catch turns that into a
                // generic Exception that wraps the original.
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        public ResultadoDto Update(SistemasImpuestosInternosDto pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, (int)OpcionesInsertUpdate.Update);

                // Same single-result rule as Insert: an empty result becomes a wrapped
                // InvalidOperationException.
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        private IEnumerable<ResultadoDto> InsertUpdate(SistemasImpuestosInternosDto pEntidad, int pOpciones)
        {
            var jsonEntidad = SerializarJson.Serializar(pEntidad);

            const string storedProcedure = "[COI].[Sfe_SistemasImpuestosInternosInsertUpdate]";
            return InsertUpdateRepository(jsonEntidad, storedProcedure, pOpciones);
        }

        /// <summary>
        /// GetByte and GetInt64 do not convert, so SistemaId must come back as tinyint and
        /// NitEmpresa as bigint. For example, an int SistemaId column throws InvalidCastException.
        /// A NULL in any of the six columns also throws.
        /// </summary>
        private static SistemasImpuestosInternosDto MapToSistemasImpuestosInternosDto(SqlDataReader reader)
        {
            return new SistemasImpuestosInternosDto
            {
                SistemaId = reader.GetByte(0),
                NitEmpresa = reader.GetInt64(1),
                CodigoSistema = reader.GetString(2),
                Nombre = reader.GetString(3),
                Version = reader.GetString(4),
                Activo = reader.GetBoolean(5)
            };
        }
    }
}
