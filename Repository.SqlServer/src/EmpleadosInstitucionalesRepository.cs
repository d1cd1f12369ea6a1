/*
 * Looks up institutional employee data through the
 * [dbo].[paEmpleadosInstitucionalesWebApiConsultas] procedure and returns a single ResultadoDto
 * built by the inherited MapToResultadoDto.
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
    public class EmpleadosInstitucionalesRepository : Repository, IEmpleadosInstitucionalesRepository
    {
        public ResultadoDto Consultas(int pOpciones, string pBusqueda)
        {
            using (var cmd = CreateCommand("[dbo].[paEmpleadosInstitucionalesWebApiConsultas]"))
            {
                cmd.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                cmd.Parameters.AddWithValue("@pOpciones", pOpciones);

                var lista = new List<ResultadoDto>();
                try
                {
                    // The reader closes the connection when disposed. Every row is mapped, but
                    // only the first is returned, or null if the procedure returned none.
                    using (var res = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (res.Read())
                        {
                            lista.Add(MapToResultadoDto(res));
                        }
                    }
                    return lista.FirstOrDefault();
                }
                catch (Exception ex)
                {
                    // This closes the connection for the case where ExecuteReader failed before a
                    // reader existed. The error is then rethrown as a plain Exception wrapping the
                    // original.
                    cmd.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }
    }
}
