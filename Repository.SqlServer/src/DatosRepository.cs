/*
 * Serves several Sfe catalogs through one interface by mapping a catalog constant to the stored
 * procedure that lists it. Sfe_DatosConsultas picks the procedure name in a switch, then runs it
 * with the search text, option and active flag. Each row is mapped into a DatosDto holding an id,
 * a description and an active state. Insert and Update serialize a list of DatosDto to JSON and
 * send it through the inherited InsertUpdateRepository to the single
 * [COI].[Sfe_CatalogosInsertUpdate] procedure, returning the first result.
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
    public class DatosRepository : Repository, IDatosRepository
    {
        public List<DatosDto> Sfe_DatosConsultas(int valorCatalogo, int pOpciones, bool pActivo, string pBusqueda = "")
        {
            var sp = "";

            // The case labels are Catalogos constants, and each maps to exactly one procedure.
            // Every procedure chosen here is run with the same three parameters and read by the
            // same MapToDatosDto, so each must return the id, description and active columns in
            // that order.
            switch (valorCatalogo)
            {
                case Catalogos.Sfe_Evento:
                    sp = "[COI].[Sfe_CatalogoEventoConsultas]";
                    break;

                case Catalogos.Sfe_Habitacion:
                    sp = "[COI].[Sfe_CatalogoHabitacionConsultas]";
                    break;

                case Catalogos.Sfe_Mensaje:
                    sp = "[COI].[Sfe_CatalogoMensajeConsultas]";
                    break;

                case Catalogos.Sfe_MotivosAnulacion:
                    sp = "[COI].[Sfe_CatalogoMotivosAnulacionConsultas]";
                    break;

                case Catalogos.Sfe_Pais:
                    sp = "[COI].[Sfe_CatalogoPaisConsultas]";
                    break;

                case Catalogos.Sfe_TipoPuntoVenta:
                    sp = "[COI].[Sfe_CatalogoTipoPuntoVentaConsultas]";
                    break;

                case Catalogos.Sfe_DocumentoIdentidad:
                    sp = "[COI].[Sfe_CatalogoDocumentoIdentidadConsultas]";
                    break;

                case Catalogos.Sfe_DocumentoSector:
                    sp = "[COI].[Sfe_CatalogoDocumentoSectorConsultas]";
                    break;

                case Catalogos.Sfe_TipoEmission:
                    sp = "[COI].[Sfe_CatalogoTipoEmisionConsultas]";
                    break;

                case Catalogos.Sfe_TipoMoneda:
                    sp = "[COI].[Sfe_CatalogoTipoMonedaConsultas]";
                    break;

                case Catalogos.Sfe_UnidadMedida:
                    sp = "[COI].[Sfe_CatalogoUnidadMedidaConsultas]";
                    break;

                // The constant and the procedure names do not match word for word. For example,
                // Sfe_MetodoPago maps to a procedure named TipoMetodoPago, and Sfe_TipoEmission
                // maps to TipoEmision.
                case Catalogos.Sfe_MetodoPago:
                    sp = "[COI].[Sfe_CatalogoTipoMetodoPagoConsultas]";
                    break;

                case Catalogos.Sfe_TipoFactura:
                    sp = "[COI].[Sfe_CatalogoTipoFacturaConsultas]";
                    break;

               
            }
            

            using (var cmd = CreateCommand(sp))
            {
                cmd.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                cmd.Parameters.AddWithValue("@pOpciones", pOpciones);
                cmd.Parameters.AddWithValue("@pActivo", pActivo);

                var lista = new List<DatosDto>();
                try
                {
                    // CloseConnection closes the connection when the reader is disposed at the end
                    // of this block, before the list is returned.
                    using (var res = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (res.Read())
                        {
                            lista.Add(MapToDatosDto(res));
                        }
                    }
                    return lista;
                }
                catch (Exception ex)
                {
                    // This closes the connection when ExecuteReader failed before a reader
                    // existed. The original error is then rethrown wrapped in a plain Exception.
                    cmd.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public ResultadoDto Insert(List<DatosDto> pEntidad, int valorCatalogo)
        {
            try
            {
                // Both the rows and the catalog value are forwarded. Only the first ResultadoDto
                // is returned, and an empty result makes First throw into the catch below.
                var result = InsertUpdate(pEntidad,valorCatalogo, OpcionesUpdate.Insert);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        public ResultadoDto Update(List<DatosDto> pEntidad, int valorCatalogo)
        {
            try
            {
                // Same path as Insert, except for the OpcionesUpdate.Update argument.
                var result = InsertUpdate(pEntidad,valorCatalogo, OpcionesUpdate.Update);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        private IEnumerable<ResultadoDto> InsertUpdate(List<DatosDto> pEntidad, int valorCatalogo, int opciones)
        {
            // The whole list goes out as one JSON string, so all rows of a call reach
            // InsertUpdateRepository together in a single call.
            var holderAsString = SerializarJson.Serializar<DatosDto>(pEntidad);

            return InsertUpdateRepository(holderAsString, "[COI].[Sfe_CatalogosInsertUpdate]", valorCatalogo);
        }

        private static DatosDto MapToDatosDto(SqlDataReader reader)
        {
            // Positions 0 to 2 must be int, string and bit columns, because GetInt32, GetString
            // and GetBoolean do not convert other SQL types. A NULL in any of them throws.
            return new DatosDto
            {
                DatoId = reader.GetInt32(0),
                Descripcion = reader.GetString(1),
                Activo = reader.GetBoolean(2)
            };
        }
    }
}
