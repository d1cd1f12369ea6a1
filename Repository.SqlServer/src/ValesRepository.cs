/*
 * Runs a lookup and an update for ValesLiberadosDto data against two dbo procedures. Consultas
 * maps each returned row with the inherited MapToResultadoDto and keeps only the first.
 * UpdateValeCanjeadoQR serializes the entity and sends it to the insert/update procedure through
 * InsertUpdateRepository.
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
    public class ValesRepository : Repository, IValesRepository
    {
        public ResultadoDto Consultas(int pOpciones, string pBusqueda)
        {
            using (var command = CreateCommand("[dbo].[paSSIS_ValesLiberadosWebApiConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);

                command.Parameters.AddWithValue("@pOpciones", pOpciones);

                var list = new List<ResultadoDto>();

                try
                {
                    // CloseConnection makes disposing the reader also close the connection.
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToResultadoDto(reader));
                        }
                    }

                    // Returns null when the procedure yields no rows, and discards any rows after
                    // the first.
                    return list.FirstOrDefault();
                }
                catch (Exception ex)
                {
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public ResultadoDto UpdateValeCanjeadoQR(ValesLiberadosDto pEntidad)
        {
            try
            {
                // The update is sent with the Insert option value, so the procedure receives the
                // number that Insert carries in the other repositories.
                var result = InsertUpdate(pEntidad, (int)OpcionesInsertUpdate.Insert); //1

                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        private IEnumerable<ResultadoDto> InsertUpdate(ValesLiberadosDto pEntidad, int pOpciones)
        {
            // A null entity is sent as an empty string instead of being serialized, so the
            // procedure still runs.
            var jsonEntidad = pEntidad != null ? SerializarJson.Serializar(pEntidad) : "";

            const string storedProcedure = "[dbo].[paSSIS_ValesLiberadosWebApiInsertUpdate]";
            return InsertUpdateRepository(jsonEntidad, storedProcedure, pOpciones);
        }
    }
}
