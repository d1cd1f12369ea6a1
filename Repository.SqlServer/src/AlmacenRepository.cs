/*
 * Reads warehouse rows from the [COI].[AlmacenConsultas] procedure into AlmacenDto objects, and
 * writes lists of them to [COI].[AlmacenInsertUpdate] as one JSON string. The query builds a
 * command through the base class, maps every row with MapToAlmacenDto and returns the full list.
 * Insert and Update differ only in the option value they pass to InsertUpdate, which serializes
 * the list and hands it to the inherited InsertUpdateRepository.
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
    public class AlmacenRepository : Repository, IAlmacenRepository
    {
        public List<AlmacenDto> AlmacenConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var cmd = CreateCommand("[COI].[AlmacenConsultas]"))
            {
                cmd.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                cmd.Parameters.AddWithValue("@pOpciones", pOpciones);
                cmd.Parameters.AddWithValue("@pActivo", pActivo);

                var lista = new List<AlmacenDto>();
                try
                {
                    // CloseConnection ties the connection to the reader, so disposing the reader
                    // at the end of this using also closes the connection and the success path
                    // needs no explicit Close.
                    using (var res = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (res.Read())
                        {
                            lista.Add(MapToAlmacenDto(res));
                        }
                    }
                    return lista;
                }
                catch (Exception ex)
                {
                    // If ExecuteReader itself throws, no reader exists to close the connection, so
                    // it is closed here. The error is then rethrown as a plain Exception that
                    // keeps the original message and holds the original as InnerException.
                    cmd.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public ResultadoDto Insert(List<AlmacenDto> pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, OpcionesUpdate.Insert);
                // Only the first result row is returned. An empty result makes First throw, and
                // the catch below rewraps that error.
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        public ResultadoDto Update(List<AlmacenDto> pEntidad)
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

        private IEnumerable<ResultadoDto> InsertUpdate(List<AlmacenDto> pEntidad, int pOpciones)
        {
            var holderAsString = SerializarJson.Serializar<AlmacenDto>(pEntidad);

            return InsertUpdateRepository(holderAsString, "[COI].[AlmacenInsertUpdate]", pOpciones);
        }

        private static AlmacenDto MapToAlmacenDto(SqlDataReader reader)
        {
            // Columns are read by position, so column 0 must be the code and column 1 the
            // description. Both must be non-NULL strings or GetString throws.
            return new AlmacenDto
            {
                CodAlmacen = reader.GetString(0),
                DescripcionAlmacen = reader.GetString(1)

            };
        }
    }
}
