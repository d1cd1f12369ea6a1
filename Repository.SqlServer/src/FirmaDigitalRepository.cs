/*
 * Reads and writes FirmaDigitalDto records through SQL Server stored procedures. The query sends
 * an option, an active flag and search text, then maps each returned row by column position into a
 * list. Insert and Update both serialize the entity to JSON and send it, with an option number, to
 * one insert/update procedure through the inherited InsertUpdateRepository. Each returns the first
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
    public class FirmaDigitalRepository : Repository, IFirmaDigitalRepository
    {
        public List<FirmaDigitalDto> Sfe_FirmaDigitalConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[Sfe_FirmaDigitalConsultas]"))
            {
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);

                var list = new List<FirmaDigitalDto>();

                try
                {
                    // CloseConnection ties the connection's lifetime to the reader, so leaving
                    // this using block after the loop closes the command's connection before the
                    // list is returned.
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
                    // If ExecuteReader itself threw, no reader exists to close the connection, so
                    // it is closed here explicitly; closing an already closed SqlConnection has no
                    // effect.
                    command.Connection.Close();
                    // Rethrows as a plain Exception with the same message and the original as
                    // InnerException, so a caller looking for SqlException must inspect the inner
                    // exception.
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public ResultadoDto Insert(FirmaDigitalDto pEntidad)
        {
            try
            {
                var result = InsertUpdate(pEntidad, (int)OpcionesInsertUpdate.Insert); //1

                // First throws InvalidOperationException when the procedure yields no result; the
                // catch below wraps that as well.
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        public ResultadoDto Update(FirmaDigitalDto pEntidad)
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

        private IEnumerable<ResultadoDto> InsertUpdate(FirmaDigitalDto pEntidad, int pOpciones)
        {
            var jsonEntidad = SerializarJson.Serializar(pEntidad);

            const string storedProcedure = "[COI].[Sfe_FirmaDigitalInsertUpdate]";
            return InsertUpdateRepository(jsonEntidad, storedProcedure, pOpciones);
        }

        /// <summary>
        /// Columns are read by position, so the result set must keep this order: int id, company
        /// string, two datetimes, bit, int branch id, datetime. A NULL in any of them makes the
        /// typed getter throw.
        /// </summary>
        private static FirmaDigitalDto MapToTokenSistemasDto(SqlDataReader reader)
        {
            return new FirmaDigitalDto
            {
                FirmaId = reader.GetInt32(0),
                Empresa = reader.GetString(1),
                FechaInicio = reader.GetDateTime(2),
                FechaExpiracion = reader.GetDateTime(3),
                Activo = reader.GetBoolean(4),
                SucursalId = reader.GetInt32(5),
                FechaEjecucion = reader.GetDateTime(6)
            };
        }
    }
}
