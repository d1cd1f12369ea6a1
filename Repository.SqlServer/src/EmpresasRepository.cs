/*
 * Reads company records through the stored procedure [COI].[Sfe_EmpresasConsultas] and writes them
 * through an insert/update procedure, using the command factory and helpers inherited from the
 * base Repository class. The read methods bind search, option and active-flag parameters, stream
 * the result set and turn each row into a DTO by column position. Insert and Update differ only in
 * the option code they pass to a shared private helper, which serializes the entity and hands it
 * to the inherited InsertUpdateRepository.
 */
namespace Repository.SqlServer
{
    using CommonClass.Json;
    using DataAccessLayer.Pocos;
    using global::Repository.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;

    public class EmpresasRepository : Repository, IEmpresasRepository
    {
        /// <summary>
        /// Returns one EmpresaDto per row; pOpciones selects the procedure's branch, and pBusqueda
        /// defaults to an empty filter when the caller omits it. A result set with no rows yields
        /// an empty list, not null.
        /// </summary>
        public List<EmpresaDto> EmpresasConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[Sfe_EmpresasConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);


                var listaSucursales = new List<EmpresaDto>();
                try
                {
                    // CloseConnection makes disposing the reader close the connection too, so the
                    // successful path needs no explicit Close.
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listaSucursales.Add(MapToEmpresaDto(reader));
                        }
                    }
                    return listaSucursales;
                }
                catch (Exception ex)
                {
                    // This covers failures in ExecuteReader itself, before any reader exists to
                    // close the connection; the rethrow keeps the original exception as
                    // InnerException but callers see the base Exception type.
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }

            }
        }

        /// <summary>
        /// Same procedure as EmpresasConsultas but fixed to option 3 with no filter and pActivo
        /// false, and mapped to the wider DatosEmpresaDto column layout.
        /// </summary>
        public List<DatosEmpresaDto> DatosEmpresa()
        {
            using (var command = CreateCommand("[COI].[Sfe_EmpresasConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", "");
                command.Parameters.AddWithValue("@pOpciones", 3);
                command.Parameters.AddWithValue("@pActivo", false);


                var listaSucursales = new List<DatosEmpresaDto>();
                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listaSucursales.Add(MapToDatosEmpresaDto(reader));
                        }
                    }
                    return listaSucursales;
                }
                catch (Exception ex)
                {
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }

            }
        }


        public ResultadoDto Insert(EmpresaDto pEntidad)
        {
            try
            {
                var lista = InsertUpdate(pEntidad, 1);

                // First() throws InvalidOperationException if the procedure returns no result row;
                // the catch below rewraps it like any other failure.
                return lista.First();

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }
        public ResultadoDto Update(EmpresaDto pEntidad)
        {
            try
            {
                // Option 2 is the only difference from Insert; both calls share the same procedure
                // and result shape.
                var lista = InsertUpdate(pEntidad, 2);
                return lista.First();

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        private IEnumerable<ResultadoDto> InsertUpdate(EmpresaDto pEntidad, int pOpciones)
        {
            // The whole entity goes to the procedure as one serialized string rather than as
            // separate parameters.
            var jsonEntidad = SerializarJson.Serializar(pEntidad);

            return InsertUpdateRepository(jsonEntidad, "[dbo].[Sfe_EmpresasInsertUpdate]", pOpciones);
        }


        /// <summary>
        /// Reads columns by position 0 to 5, so the procedure's SELECT order must stay as listed;
        /// GetString throws on a NULL column, because no column here is checked with IsDBNull.
        /// </summary>
        private static EmpresaDto MapToEmpresaDto(SqlDataReader reader)
        {
            return new EmpresaDto
            {
                Nit = reader.GetString(0),
                Nombre = reader.GetString(1),
                Direccion = reader.GetString(2),
                Telefono = reader.GetString(3),
                Activo = reader.GetBoolean(4),
                ActividadEconomica = reader.GetString(5)
            };
        }

        /// <summary>
        /// Expects the option-3 result layout: an int id at 0 followed by six string columns, none
        /// of them allowed to be NULL.
        /// </summary>
        private static DatosEmpresaDto MapToDatosEmpresaDto(SqlDataReader reader)
        {
            return new DatosEmpresaDto
            {
                EmpresaId = reader.GetInt32(0),
                Nombre = reader.GetString(1),
                Nit = reader.GetString(2),
                Direccion = reader.GetString(3),
                Ciudad = reader.GetString(4),
                Pais = reader.GetString(5),
                Telefono = reader.GetString(6)
            };
        }
    }
}
