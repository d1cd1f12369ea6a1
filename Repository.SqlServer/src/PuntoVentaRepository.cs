/*
 * Lists and saves PuntoVentaDto records through stored procedures. The query runs
 * COI.Sfe_PuntoVentaConsultas and maps four columns per row. Insert and Update serialize one
 * entity and send it with option 1 or 2 to dbo.spPuntoVentaInsertUpdate through the base class.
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
    public class PuntoVentaRepository : Repository, IPuntoVentaRepository
    {
        /// <summary>
        /// Returns an empty list when no rows come back; pBusqueda defaults to an empty string that
        /// is still bound.
        /// </summary>
        public List<PuntoVentaDto> Sfe_PuntoVentaConsultas(int pOpciones, bool pActivo,
            string pBusqueda = "")
        {
            var consulta = "[COI].[Sfe_PuntoVentaConsultas]";

            using (var command = CreateCommand(consulta))
            {
            command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
            command.Parameters.AddWithValue("@pOpciones", pOpciones);
            command.Parameters.AddWithValue("@pActivo", pActivo);
            var catFactura = new List<PuntoVentaDto>();

            try
            {
                using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    while (reader.Read())
                    {
                        catFactura.Add(MapToPuntoVentaDto(reader));
                    }

                return catFactura;
            }
            catch (Exception ex)
            {
                // Needed because a failure in ExecuteReader leaves the connection open with no
                // reader to close it.
                command.Connection.Close();
                throw new Exception(ex.Message, ex);
            }
        }
        }

        public ResultadoDto Insert(PuntoVentaDto pEntidad)

        {
            try
            {
                var resultado = InsertUpdate(pEntidad, 1);

                return resultado.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Same path as Insert, with option 2.
        /// </summary>
        public ResultadoDto Update(PuntoVentaDto pEntidad)
        {
            try
            {
                var resultado = InsertUpdate(pEntidad, 2);

                return resultado.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        private IEnumerable<ResultadoDto> InsertUpdate(PuntoVentaDto pEntidad, int pOpciones)
        {
            var vSuc = SerializarJson.Serializar(pEntidad);

            // Unlike the query, which uses the COI schema, this procedure is called in the dbo
            // schema.
            return InsertUpdateRepository(vSuc, "[dbo].[spPuntoVentaInsertUpdate]", pOpciones);
        }

        /// <summary>
        /// Ordinals 0 and 2 are Int32 ids, 1 is the description string and 3 is the active flag.
        /// </summary>
        private static PuntoVentaDto MapToPuntoVentaDto(SqlDataReader reader)
        {
            return new PuntoVentaDto()
            {
                PuntoVentaId = reader.GetInt32(0),
                Descripcion = reader.GetString(1),
                TipoPuntoVentaId = reader.GetInt32(2),
                Activo = reader.GetBoolean(3)            
            };
        }
    }
}
