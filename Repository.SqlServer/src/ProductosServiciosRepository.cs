/*
 * Reads and saves ProductosServiciosDto records through COI stored procedures, building the query
 * with the inherited CreateCommand and mapping rows with MapToActividadDto. Insert and Update both
 * forward the caller's option value to one InsertUpdate helper. That helper sends the whole list
 * as a single serialized string to Sfe_CatalogosInsertUpdate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;
using CommonClass.Json;

namespace Repository.SqlServer
{
    public class ProductosServiciosRepository : Repository, IProductosServiciosRepository
    {
        /// <summary>
        /// pBusqueda and pActividad default to empty strings, which are still bound as parameters
        /// rather than omitted.
        /// </summary>
        public List<ProductosServiciosDto> Sfe_ProductosServiciosConsultas(int pOpciones, bool pActivo,
            string pBusqueda = "", string pActividad = "")
        {
            var consulta = "[COI].[Sfe_CatalogoProductosServiciosConsultas]";

            using (var command = CreateCommand(consulta))
            {
                command.Parameters.AddWithValue("@pActividad", pActividad);
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var productosServicios = new List<ProductosServiciosDto>();

                try
                {
                    // Disposing the reader closes the connection because of CloseConnection; the
                    // catch closes it when execution fails before a reader exists.
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                        while (reader.Read())
                        {
                            productosServicios.Add(MapToActividadDto(reader));
                        }

                    return productosServicios;
                }
                catch (Exception ex)
                {
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public ResultadoDto Insert(List<ProductosServiciosDto> pEntidad, int valorCatalogo)

        {
            try
            {
                var resultado = InsertUpdate(pEntidad, valorCatalogo);

                return resultado.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        public ResultadoDto Update(List<ProductosServiciosDto> pEntidad, int valorCatalogo)
        {
            try
            {
                var resultado = InsertUpdate(pEntidad,valorCatalogo);

                return resultado.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// The full list is serialized into one string, so all items travel in a single procedure
        /// call, and the callers keep only the first status row returned.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdate(List<ProductosServiciosDto> pEntidad, int pOpciones)
        {
            var vCatalogo = SerializarJson.Serializar<ProductosServiciosDto>(pEntidad);

            return InsertUpdateRepository(vCatalogo, "[COI].[Sfe_CatalogosInsertUpdate]", pOpciones);
        }

        /// <summary>
        /// Column 0 is a string code and column 1 the Int32 id; a NULL in any of the five columns
        /// makes its typed Get call throw.
        /// </summary>
        private static ProductosServiciosDto MapToActividadDto(SqlDataReader reader)
        {
            return new ProductosServiciosDto
            {
                CodigoActividad = reader.GetString(0),
                ProductoServicioId = reader.GetInt32(1),
                DescripcionProducto = reader.GetString(2),
                Nandina = reader.GetString(3),
                Activo =reader.GetBoolean(4)
            };
        }
    }
}
