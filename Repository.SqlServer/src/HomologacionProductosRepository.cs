/*
 * Loads product homologation rows from the [COI].[Sfe_HomologacionProductosConsultas] stored
 * procedure. The search text, the option code and the active flag are passed as parameters, and
 * each result row is mapped into a HomologacionProductosDto.
 */
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Repository.SqlServer
{
    /// <summary>
    /// Product homologation (local product to SIN product code under an economic activity) read by
    /// GestorHomologacionProductos.
    /// </summary>
    public class HomologacionProductosRepository : Repository, IHomologacionProductosRepository
    {
        /// <summary>
        /// The search text defaults to an empty string, and that empty string is still sent as a
        /// parameter. A query with no rows returns an empty list, not null.
        /// </summary>
        public List<HomologacionProductosDto> Sfe_HomologacionProductosConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var comand = CreateCommand("[COI].[Sfe_HomologacionProductosConsultas]"))
            {
                comand.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                comand.Parameters.AddWithValue("@pOpciones", pOpciones);
                comand.Parameters.AddWithValue("@pActivo", pActivo);

                var listHomologacionProductosDto = new List<HomologacionProductosDto>();
                try
                {
                    // With CloseConnection, disposing the reader also closes the connection, so a
                    // successful read leaves the connection closed.
                    using (var reader = comand.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listHomologacionProductosDto.Add(MapToHomologacionProductosDto(reader));
                        }
                    }
                    return listHomologacionProductosDto;
                }
                catch (Exception ex)
                {
                    // If the failure happens before a reader exists, the reader cannot close the
                    // connection, so it is closed here. The error is then rethrown as a plain
                    // Exception that keeps the original message and sets the original as the inner
                    // exception.
                    comand.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Columns are read by position: 0 activity code, 1 SIN product id, 2 local product id, 3
        /// active flag. The procedure's column order must match this, and a NULL in any column
        /// makes the Get call throw.
        /// </summary>
        private static HomologacionProductosDto MapToHomologacionProductosDto(SqlDataReader reader)
        {
            return new HomologacionProductosDto
            {
                CodigoActividadId = reader.GetString(0),
                ProductoIdSin = reader.GetString(1),
                ProductoId = reader.GetString(2),
                Activo = reader.GetBoolean(3)
            };
        }
    }
}
