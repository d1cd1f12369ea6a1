/*
 * Reads the economic-activity catalog through a query stored procedure and writes lists of
 * activities through a shared catalog insert/update procedure. Each result row is mapped by
 * MapToActividadDto. Insert and Update both go through InsertUpdate, which serializes the whole
 * list to JSON and passes it to the base class's InsertUpdateRepository.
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
    public class ActividadRepository : Repository,IActividadRepository
    {
        /// <summary>
        /// pBusqueda defaults to an empty string. All three arguments reach the procedure
        /// unchanged, so filtering and the meaning of pOpciones are decided there.
        /// </summary>
        public List<ListaActividadesDto> Sfe_ActividadesConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[Sfe_CatalogoActividadesConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var list = new List<ListaActividadesDto>();

                try
                {
                    // CloseConnection ties the connection to the reader, so disposing the reader
                    // at the end of this block also closes the connection.
                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            list.Add(MapToActividadDto(reader));
                        }
                    }

                    return list;
                }
                catch (Exception ex)
                {
                    // The reader may never have been created, so the connection is closed here.
                    // The original error is then rethrown as the inner exception of a plain
                    // Exception with the same message.
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        

        /// <summary>
        /// First throws if the procedure yields no result row, and that error also arrives wrapped
        /// in a plain Exception.
        /// </summary>
        public ResultadoDto Insert(List<ListaActividadesDto> pEntidad, int valorCatalogo)
        {
            try
            {
                var result = InsertUpdate(pEntidad, valorCatalogo);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

        }

        /// <summary>
        /// This follows the same path as Insert. The operation is chosen only by valorCatalogo,
        /// which is passed on as pOpciones.
        /// </summary>
        public ResultadoDto Update(List<ListaActividadesDto> pEntidad, int valorCatalogo)
        {
            try
            {
                var result = InsertUpdate(pEntidad, valorCatalogo);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
         
        }

        private IEnumerable<ResultadoDto> InsertUpdate(List<ListaActividadesDto> pEntidad, int pOpciones)
        {
            var json = CommonClass.Json.SerializarJson.Serializar<ListaActividadesDto>(pEntidad);
            return this.InsertUpdateRepository(json, "[COI].[Sfe_CatalogosInsertUpdate]", pOpciones);
        }

        /// <summary>
        /// Reads ordinals 0 to 3 as three strings and a bit. A NULL or differently typed column
        /// throws instead of mapping.
        /// </summary>
        private static ListaActividadesDto MapToActividadDto(SqlDataReader reader)
        {
            return new ListaActividadesDto
            {
                codigoCaeb = reader.GetString(0),
                descripcion = reader.GetString(1),
                tipoActividad = reader.GetString(2),
                activo = reader.GetBoolean(3)
            };
        }
    }
}
