/*
 * Calls invoicing stored procedures, mostly in the COI schema, through typed methods that either
 * read result rows into DTOs or send one entity as JSON text and return a ResultadoDto. Read paths
 * take a command from the inherited CreateCommand, add named parameters, and open the reader with
 * CommandBehavior.CloseConnection. Each row is then mapped by column position through the static
 * Map methods at the end. Most writes serialize with CommonClass.Json.SerializarJson and hand the
 * text, a procedure name and an option code to the inherited InsertUpdateRepository. Public write
 * wrappers keep only the first ResultadoDto, and failures are rethrown wrapped in a new Exception
 * with the same message.
 */
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Repository.SqlServer
{
    public class FacturasRepository : Repository, IFacturasRepository
    {        
        public List<FacturaCompraVentaCabeceraDto> Sfe_FacturasConsultas(int pOpciones, bool pActivo, string pBusqueda = "")
        {
            using (SqlCommand command = CreateCommand("[COI].[Sfe_FacturasConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var listFacturas = new List<FacturaCompraVentaCabeceraDto>();

                try
                {
                    // With CloseConnection, disposing the reader at the end of this using block
                    // also closes the connection. The success path therefore needs no explicit
                    // Close.
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listFacturas.Add(MapToFacturasStandardDto(reader));
                        }
                    }

                    return listFacturas;
                }
                catch (Exception e)
                {
                    // The reader may never have been opened when the failure happens, so the
                    // connection is closed directly here. The new Exception keeps the original as
                    // InnerException. Callers see the same message and can still reach the
                    // original error and its stack.
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }

        public ResultadoDto Sfe_FacturasConsultas(int pOpciones, DateTime pFecha, string pBusqueda = "")
        {
            using (SqlCommand command = CreateCommand("[COI].[Sfe_FacturasConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pFecha", pFecha);
                var listResult = new List<ResultadoDto>();

                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listResult.Add(MapToResultadoDto(reader));
                        }
                    }

                    // First throws InvalidOperationException when the procedure returns no rows.
                    // That exception falls into the catch below and reaches the caller wrapped.
                    // Rows after the first are still read and mapped, then ignored.
                    return listResult.First();
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Reads header rows from [COI].[Sfe_FacturasReimprimeConsultas]. The header and detail
        /// methods send the same two parameters to the same procedure, so pOpciones must select a
        /// result set whose columns fit MapToFacturaIceCabeceraDto. That mapper expects int at 0
        /// and 7, DateTime at 4 and decimal at 10; otherwise the typed getters throw.
        /// </summary>
        public List<Sfe_FacturaIceCabeceraDto> Sfe_FacturasIceCabeceraReimprime(int pOpciones, int pBusqueda)
        {
            using (SqlCommand command = CreateCommand("[COI].[Sfe_FacturasReimprimeConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                var listFacturas = new List<Sfe_FacturaIceCabeceraDto>();

                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listFacturas.Add(MapToFacturaIceCabeceraDto(reader));
                        }
                    }

                    return listFacturas;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Detail counterpart of the reprint header query on the same procedure. The caller's
        /// pOpciones must select rows shaped for MapToFacturaIceDetalleDto: a string at 0 and 4, an
        /// int at 2, and decimals at every other index from 1 to 9.
        /// </summary>
        public List<Sfe_FacturaIceDetalleDto> Sfe_FacturasIceDetalleReimprime(int pOpciones, int pBusqueda)
        {
            using (SqlCommand command = CreateCommand("[COI].[Sfe_FacturasReimprimeConsultas]"))
            {
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                var listFacturas = new List<Sfe_FacturaIceDetalleDto>();

                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listFacturas.Add(MapToFacturaIceDetalleDto(reader));
                        }
                    }

                    return listFacturas;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }

        public List<Sfe_FacturaIceCabeceraDto> Sfe_FacturasIceCabeceraObtieneXML(string cuf, int sucuralID ,int FacturaID)
        {
            using (SqlCommand command = CreateCommand("[COI].[SFE_COI_XML_DATOS]"))
            {
                command.Parameters.AddWithValue("@CUF", cuf);
                command.Parameters.AddWithValue("@SUCURSALID", sucuralID);
                command.Parameters.AddWithValue("@FACTURACABECERAID", FacturaID);
                command.Parameters.AddWithValue("@OPCION", 1);
                var listFacturas = new List<Sfe_FacturaIceCabeceraDto>();

                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            // MapToFacturaIceCabeceraDtoxml decides per row between two header
                            // shapes, so one call can return a mix of ICE and non-ICE headers.
                            listFacturas.Add(MapToFacturaIceCabeceraDtoxml(reader));
                        }
                    }

                    return listFacturas;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }


        public List<Sfe_FacturaIceDetalleDto> Sfe_FacturasIceDetalleObtieneXML(string cuf, int sucuralID , int FacturaID)
        {
            using (SqlCommand command = CreateCommand("[COI].[SFE_COI_XML_DATOS]"))
            {
                command.Parameters.AddWithValue("@CUF", "");
                command.Parameters.AddWithValue("@SUCURSALID", sucuralID);
                command.Parameters.AddWithValue("@FACTURACABECERAID", FacturaID);
                command.Parameters.AddWithValue("@OPCION", 2);
                var listFacturas = new List<Sfe_FacturaIceDetalleDto>();

                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listFacturas.Add(MapToFacturaIceDetalleDtoxml(reader));
                        }
                    }

                    return listFacturas;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }

        #region Insert Update

        /// <summary>
        /// Passes option code 1 to InsertUpdateStandard, while UpdateStandard passes 2 to the same
        /// helper and procedure. Whether a row is inserted or updated is therefore decided inside
        /// [COI].[Sfe_FacturasInsertUpdate].
        /// </summary>
        public ResultadoDto InsertStandard(FacturacionStandardDto pEntidad)
        {
            try
            {
                var result = InsertUpdateStandard(pEntidad, 1);

                // Only the first ResultadoDto is returned. An empty sequence makes First throw,
                // and the catch turns that into a wrapped Exception.
                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Same path as InsertStandard with option code 2 instead of 1.
        /// </summary>
        public ResultadoDto UpdateStandard(FacturacionStandardDto pEntidad)
        {
            try
            {
                var result = InsertUpdateStandard(pEntidad, 2);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// InsertIce and UpdateIce reach [COI].[Sfe_FacturasInsertUpdate_temp] with codes 1 and 2.
        /// InsertIceSFE below sends the same DTO type to a different procedure,
        /// [COI].[Sfe_FacturasInsertUpdateSFE].
        /// </summary>
        public ResultadoDto InsertIce(FacturacionIceDto pEntidad)
        {
            try
            {
                var result = InsertUpdateIce(pEntidad, 1);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Same DTO and option code as InsertIce, but routed through InsertUpdateIceSFE to the SFE
        /// procedure.
        /// </summary>
        public ResultadoDto InsertIceSFE(FacturacionIceDto pEntidad)
        {
            try
            {
                var result = InsertUpdateIceSFE(pEntidad, 1);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Inserts with option code 1 through [COI].[Sfe_FacturasSecInvInsertUpdate_TEMP].
        /// InsertIceSecInvSFE sends the same DTO type to the SFE variant.
        /// </summary>
        public ResultadoDto InsertIceSecInv(FacturacionIceSecInvDto pEntidad)
        {
            try
            {
                var result = InsertUpdateIceSecInv(pEntidad, 1);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        public ResultadoDto InsertIceSecInvSFE(FacturacionIceSecInvDto pEntidad)
        {
            try
            {
                var result = InsertUpdateIceSecInvSFE(pEntidad, 1);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Table ("Mesa") invoice insert with option code 1. InsertIceSecInvMesaSFE and
        /// UpdateRegMesaSecInvMesa take the same DTO type to two other procedures.
        /// </summary>
        public ResultadoDto InsertIceSecInvMesa(FacturacionIceSecInvMesaDto pEntidad)
        {
            try
            {
                var result = InsertUpdateIceSecInvMesa(pEntidad, 1);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Actualiza estado de facura en mesa
        /// </summary>
        public ResultadoDto UpdateRegMesaSecInvMesa(FacturacionIceSecInvMesaDto pEntidad)
        {
            try
            {
                // The extra int argument makes overload resolution pick the private two-parameter
                // UpdateRegMesaSecInvMesa. The call therefore reaches
                // [COI].[Sfe_FacturasMesaUpdateRegMesa_TEMP] instead of calling this method again.
                var result = UpdateRegMesaSecInvMesa(pEntidad, 1);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }


        public ResultadoDto InsertIceSecInvMesaSFE(FacturacionIceSecInvMesaDto pEntidad)
        {
            try
            {
                var result = InsertUpdateIceSecInvMesaSFE(pEntidad, 1);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// The whole list is serialized as one JSON array and sent in a single procedure call, and
        /// the caller chooses the option code. UpdateXMLModif and UpdatecufdXMLModif use the same
        /// procedure with fixed codes 2 and 4.
        /// </summary>
        public ResultadoDto  InsertaFactOnlineModif(List<FacturaModificaOnlineOffline>  pEntidad, int pOpciones)
        {
            try
            {
                var result = InsertUpdateFacturasOnlineModif(pEntidad, pOpciones);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Sends a single FacturaModificaOnlineOffline, not a list, with option code fixed at 2
        /// inside UpdatexmlFacturasOnlineModif.
        /// </summary>
        public ResultadoDto UpdateXMLModif(FacturaModificaOnlineOffline pEntidad)
        {
            try
            {
                var result = UpdatexmlFacturasOnlineModif(pEntidad);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }


        /// <summary>
        /// Same as UpdateXMLModif but the helper fixes the option code at 4.
        /// </summary>
        public ResultadoDto UpdatecufdXMLModif(FacturaModificaOnlineOffline pEntidad)
        {
            try
            {
                var result = UpdatexmlFacturascufdModif(pEntidad);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }


        public ResultadoDto InsertMensaje(FacturaErradaLogDto pEntidad)
        {
            try
            {
                // As with UpdateRegMesaSecInvMesa, the int argument selects the private overload,
                // which logs through [COI].[Sfe_FacturaMensajeLog].
                var result = InsertMensaje(pEntidad, 1);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        public ResultadoDto InsertSeguimientoMensaje(FacSeguimientoLogDto pEntidad)
        {
            try
            {
                // The int argument selects the private overload that writes to
                // [COI].[Sfe_FacSeguimientoMensajeLog].
                var result = InsertSeguimientoMensaje(pEntidad, 1);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        public ResultadoDto UpdateIce(FacturacionIceDto pEntidad)
        {
            try
            {
                var result = InsertUpdateIce(pEntidad, 2);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// The caller's option code is passed unchanged to UpdateCuf, which runs
        /// [COI].[Sfe_ActualizaCuf] with its own command instead of InsertUpdateRepository.
        /// </summary>
        public ResultadoDto ActualizaFacEmitida(FacturaEmitidaDto pEntidad, int pOpciones)
        {
            try
            {
                var result = UpdateCuf(pEntidad, pOpciones);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// A batch of emitted invoices goes to [COI].[Sfe_FacturasEmitidasInsertUpdate] as one JSON
        /// array under the caller's option code. The next two methods use the same procedure with
        /// codes 3 and 4.
        /// </summary>
        public ResultadoDto FacturasEmitidasInsertUpdate(List<FacturaEmitidaDto> pEntidad, int pOpciones)
        {
            try
            {
                var result = InsertUpdateFacturasEmitidas(pEntidad, pOpciones);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// The default option code 3 matches the private helper's default. A caller can override
        /// it, and that value is what reaches the procedure.
        /// </summary>
        public ResultadoDto FacturasEmitidasActualizaEnviadoSin(EntidadEnvioPaqueteDto pEntidad, int pOpciones = 3)
        {
            try
            {
                var result = UpdateFacturasEmitidasActualizaEnviadoSin(pEntidad, pOpciones);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }


        /// <summary>
        /// Runs the emitted-invoices procedure with option code 4, fixed inside
        /// DeleteFacturasEmitidasNoEnviadoSin.
        /// </summary>
        public ResultadoDto DeleteFacturaNoEmitida(FacturaEmitidaDto pEntidad)
        {
            try
            {
                var result = DeleteFacturasEmitidasNoEnviadoSin(pEntidad);

                return result.First();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Unlike every other wrapper, this one does not rethrow. Any failure, including First on
        /// an empty result, comes back as a ResultadoDto with Success = -2, Data = "" and the
        /// exception text in MensajeError. For example, a timeout yields Success -2 and the timeout
        /// message, so callers must check Success rather than rely on a catch.
        /// </summary>
        public ResultadoDto ActualizaSaldoEmpInstitucionaltUpdate(EmpInstitucionalSaldoRequestDto pEntidad, int pOpciones)
        {
            try
            {               
                // The type argument is inferred here from EmpInstitucionalSaldoRequestDto. The
                // JSON goes to a procedure in the dbo schema rather than COI.
                var entidadResult = CommonClass.Json.SerializarJson.Serializar(pEntidad);

                var result = InsertUpdateRepository(entidadResult, "[dbo].[paEmpleadosInstitucionalesWebApiInsertUpdate]", pOpciones);

                return result.First();
            }
            catch (Exception e)
            {
                ResultadoDto objresult = new ResultadoDto()
                {
                    Data = "",
                    Success = -2,
                    MensajeError = e.Message
                };
                return objresult;
            }
        }

        #endregion Insert Update

        #region Inserts Update

        /// <summary>
        /// Serializes with FacturacionDto as the type argument, the same as InsertUpdateIce and
        /// InsertUpdateIceSFE. All three procedures therefore receive JSON produced under one
        /// declared type, even though their callers pass FacturacionStandardDto or
        /// FacturacionIceDto.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdateStandard(FacturacionStandardDto pEntidad, int pOpciones)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<FacturacionDto>(pEntidad);

            return InsertUpdateRepository(entidadResult, "[COI].[Sfe_FacturasInsertUpdate]", pOpciones);
        }

        /// <summary>
        /// Shares the serialization of InsertUpdateStandard but targets the _temp procedure. The
        /// option code decides between insert (1) and update (2).
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdateIce(FacturacionIceDto pEntidad, int pOpciones)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<FacturacionDto>(pEntidad);

            return InsertUpdateRepository(entidadResult, "[COI].[Sfe_FacturasInsertUpdate_temp]", pOpciones);
        }

        /// <summary>
        /// Serializes the sequence-and-inventory DTO under its own type and sends it to the _TEMP
        /// procedure. InsertUpdateIceSecInvSFE is the same call against the SFE procedure.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdateIceSecInv(FacturacionIceSecInvDto pEntidad, int pOpciones)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<FacturacionIceSecInvDto>(pEntidad);

            return InsertUpdateRepository(entidadResult, "[COI].[Sfe_FacturasSecInvInsertUpdate_TEMP]", pOpciones);
        }

        /// <summary>
        /// Table invoice insert through [COI].[Sfe_FacturasMesaInsertUpdate_TEMP], with the JSON
        /// built under FacturacionIceSecInvMesaDto.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdateIceSecInvMesa(FacturacionIceSecInvMesaDto pEntidad, int pOpciones)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<FacturacionIceSecInvMesaDto>(pEntidad);

            return InsertUpdateRepository(entidadResult, "[COI].[Sfe_FacturasMesaInsertUpdate_TEMP]", pOpciones);
        }

        /// <summary>
        /// Uses the same DTO and serialization as the table insert but a separate procedure that
        /// updates the table registration.
        /// </summary>
        private IEnumerable<ResultadoDto> UpdateRegMesaSecInvMesa(FacturacionIceSecInvMesaDto pEntidad, int pOpciones)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<FacturacionIceSecInvMesaDto>(pEntidad);

            return InsertUpdateRepository(entidadResult, "[COI].[Sfe_FacturasMesaUpdateRegMesa_TEMP]", pOpciones);
        }

        /// <summary>
        /// Sends an error-log entry as JSON to [COI].[Sfe_FacturaMensajeLog] with the option code
        /// from the public wrapper.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertMensaje(FacturaErradaLogDto pEntidad, int pOpciones)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<FacturaErradaLogDto>(pEntidad);

            return InsertUpdateRepository(entidadResult, "[COI].[Sfe_FacturaMensajeLog]", pOpciones);
        }

        /// <summary>
        /// Sends a tracking-log entry as JSON to [COI].[Sfe_FacSeguimientoMensajeLog].
        /// </summary>
        private IEnumerable<ResultadoDto> InsertSeguimientoMensaje(FacSeguimientoLogDto pEntidad, int pOpciones)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<FacSeguimientoLogDto>(pEntidad);

            return InsertUpdateRepository(entidadResult, "[COI].[Sfe_FacSeguimientoMensajeLog]", pOpciones);
        }

        /// <summary>
        /// SFE counterpart of InsertUpdateIce: same declared serialization type, different
        /// procedure.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdateIceSFE(FacturacionIceDto pEntidad, int pOpciones)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<FacturacionDto>(pEntidad);

            return InsertUpdateRepository(entidadResult, "[COI].[Sfe_FacturasInsertUpdateSFE]", pOpciones);
        }

        /// <summary>
        /// SFE counterpart of InsertUpdateIceSecInv.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdateIceSecInvSFE(FacturacionIceSecInvDto pEntidad, int pOpciones)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<FacturacionIceSecInvDto>(pEntidad);

            return InsertUpdateRepository(entidadResult, "[COI].[Sfe_FacturasSecInvInsertUpdateSFE]", pOpciones);
        }

        /// <summary>
        /// SFE counterpart of InsertUpdateIceSecInvMesa.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdateIceSecInvMesaSFE(FacturacionIceSecInvMesaDto pEntidad, int pOpciones)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<FacturacionIceSecInvMesaDto>(pEntidad);

            return InsertUpdateRepository(entidadResult, "[COI].[Sfe_FacturasMesaInsertUpdateSFE]", pOpciones);
        }

        private IEnumerable<ResultadoDto> UpdateCuf(FacturaEmitidaDto pEntidad, int pOpciones)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<FacturaEmitidaDto>(pEntidad);
               
                using (SqlCommand command = CreateCommand("[COI].[Sfe_ActualizaCuf]"))
                {
                command.Parameters.AddWithValue("@pEntidad", entidadResult);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                var listResult = new List<ResultadoDto>();

                try
                {
                    // Each returned row becomes a ResultadoDto. A procedure that returns no rows
                    // yields an empty list here, and First in the caller then throws.
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listResult.Add(MapToResultadoDto(reader));
                        }
                    }

                    return listResult;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Same read-and-map pattern as UpdateCuf, but the JSON is a serialized list. Its shape is
        /// an array, while the two single-entity helpers below send one object to the same
        /// procedure.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdateFacturasOnlineModif(List<FacturaModificaOnlineOffline>  pEntidad, int pOpciones)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<List<FacturaModificaOnlineOffline>>(pEntidad);

            using (SqlCommand command = CreateCommand("[COI].[Sfe_FacturasOnlineOfflineModifInsertUpdate]"))
            {
                command.Parameters.AddWithValue("@pEntidad", entidadResult);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                var listResult = new List<ResultadoDto>();

                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listResult.Add(MapToResultadoDto(reader));
                        }
                    }

                    return listResult;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }

        private IEnumerable<ResultadoDto> UpdatexmlFacturasOnlineModif(FacturaModificaOnlineOffline pEntidad)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<FacturaModificaOnlineOffline>(pEntidad);

            using (SqlCommand command = CreateCommand("[COI].[Sfe_FacturasOnlineOfflineModifInsertUpdate]"))
            {
                command.Parameters.AddWithValue("@pEntidad", entidadResult);
                command.Parameters.AddWithValue("@pOpciones", 2);
                var listResult = new List<ResultadoDto>();

                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listResult.Add(MapToResultadoDto(reader));
                        }
                    }

                    return listResult;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }

        private IEnumerable<ResultadoDto> UpdatexmlFacturascufdModif(FacturaModificaOnlineOffline pEntidad)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<FacturaModificaOnlineOffline>(pEntidad);

            using (SqlCommand command = CreateCommand("[COI].[Sfe_FacturasOnlineOfflineModifInsertUpdate]"))
            {
                command.Parameters.AddWithValue("@pEntidad", entidadResult);
                command.Parameters.AddWithValue("@pOpciones", 4);
                var listResult = new List<ResultadoDto>();

                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listResult.Add(MapToResultadoDto(reader));
                        }
                    }

                    return listResult;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }


        /// <summary>
        /// Sends a list of emitted invoices as a JSON array with the caller's option code. Codes 3
        /// and 4 are also used by the next two helpers on the same procedure with different
        /// payloads, so a caller passing those codes here reaches those branches with list-shaped
        /// JSON.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdateFacturasEmitidas(List<FacturaEmitidaDto> pEntidad, int pOpciones)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<List<FacturaEmitidaDto>>(pEntidad);

            using (SqlCommand command = CreateCommand("[COI].[Sfe_FacturasEmitidasInsertUpdate]"))
            {
                command.Parameters.AddWithValue("@pEntidad", entidadResult);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                var listResult = new List<ResultadoDto>();

                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listResult.Add(MapToResultadoDto(reader));
                        }
                    }

                    return listResult;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Sends a package-delivery entity instead of invoice rows. The default code 3 is what
        /// separates this call from the insert/update path in the procedure.
        /// </summary>
        private  IEnumerable<ResultadoDto> UpdateFacturasEmitidasActualizaEnviadoSin(EntidadEnvioPaqueteDto pEntidad, int pOpciones = 3)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<EntidadEnvioPaqueteDto>(pEntidad);
            using (SqlCommand command = CreateCommand("[COI].[Sfe_FacturasEmitidasInsertUpdate]"))
            {
                command.Parameters.AddWithValue("@pEntidad", entidadResult);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                var listResult = new List<ResultadoDto>();

                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listResult.Add(MapToResultadoDto(reader));
                        }
                    }

                    return listResult;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }


        private  IEnumerable<ResultadoDto> DeleteFacturasEmitidasNoEnviadoSin(FacturaEmitidaDto pEntidad)
        {
            var entidadResult = CommonClass.Json.SerializarJson.Serializar<FacturaEmitidaDto>(pEntidad);
            using (SqlCommand command = CreateCommand("[COI].[Sfe_FacturasEmitidasInsertUpdate]"))
            {
                command.Parameters.AddWithValue("@pEntidad", "");
                command.Parameters.AddWithValue("@pOpciones", 4);
                var listResult = new List<ResultadoDto>();

                try
                {
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listResult.Add(MapToResultadoDto(reader));
                        }
                    }

                    return listResult;
                }
                catch (Exception e)
                {
                    command.Connection.Close();
                    throw new Exception(e.Message, e);
                }
            }
        }
        #endregion Inserts Update

        #region Map

        /// <summary>
        /// Maps a row purely by ordinal from 0 to 29, so the procedure's column order and types
        /// must stay exactly in step. A NULL in any column makes the typed getter throw
        /// SqlNullValueException, and a type mismatch such as a bigint read with GetInt32 throws
        /// InvalidCastException. Either way the whole query fails.
        /// </summary>
        private static FacturaCompraVentaCabeceraDto MapToFacturasStandardDto(SqlDataReader reader)
        {
            return new FacturaCompraVentaCabeceraDto
            {
                nitEmisor = reader.GetInt64(00),
                razonSocialEmisor = reader.GetString(01),
                municipio = reader.GetString(02),
                telefono = reader.GetString(03),

                numeroFactura = reader.GetInt32(04),
                cuf = reader.GetString(05),
                cufd = reader.GetString(06),
                codigoSucursal = reader.GetInt32(07),
                direccion = reader.GetString(08),
                codigoPuntoVenta = reader.GetInt32(09),
                fechaEmision = reader.GetString(10),

                nombreRazonSocial = reader.GetString(11),
                codigoTipoDocumentoIdentidad = reader.GetInt32(12),
                numeroDocumento = reader.GetString(13),
                complemento = reader.GetString(14),
                codigoCliente = reader.GetString(15),

                codigoMetodoPago = reader.GetInt32(16),
                numeroTarjeta = reader.GetInt64(17),
                montoTotal = reader.GetDecimal(18),
                montoTotalSujetoIva = reader.GetDecimal(19),
                montoGiftCard = reader.GetDecimal(20),
                descuentoAdicional = reader.GetDecimal(21),
                codigoExcepcion = reader.GetInt32(22),
                cafc = reader.GetString(23),
                codigoMoneda = reader.GetInt32(24),
                tipoCambio = reader.GetInt32(25),
                montoTotalMoneda = reader.GetDecimal(26),
                leyenda = reader.GetString(27),
                usuario = reader.GetString(28),

                codigoDocumentoSector = reader.GetInt32(29)
            };
        }

        /// <summary>
        /// Maps the reprint header. The int columns 0 and 7 become strings through
        /// Convert.ToString, so 12 becomes "12". Any NULL in the eleven columns makes the typed
        /// getter throw.
        /// </summary>
        private static Sfe_FacturaIceCabeceraDto MapToFacturaIceCabeceraDto(SqlDataReader reader)
        {
            return new Sfe_FacturaIceCabeceraDto
            {                
                codigoMetodoPago = Convert.ToString(reader.GetInt32(00)),
                nitEmisor = reader.GetString(01),
                numeroDocumento = reader.GetString(02),
                cuf = reader.GetString(03),
                fechaEmision = reader.GetDateTime(04),
                nombreRazonSocial = reader.GetString(05),
                codigoCliente = reader.GetString(06),
                numeroFactura = Convert.ToString(reader.GetInt32(07)),
                leyenda = reader.GetString(08),
                usuario = reader.GetString(09),

                montoGiftCard = reader.GetDecimal(10)
            };
        }

        /// <summary>
        /// Fills ten detail fields by ordinal 0 to 9 through a reference typed as
        /// FacturaIceDetalleDto, then returns the Sfe_FacturaIceDetalleDto object that was created.
        /// Column 2 is read as int and stored as text, so 58 becomes "58".
        /// </summary>
        private static Sfe_FacturaIceDetalleDto MapToFacturaIceDetalleDto(SqlDataReader reader)
        {
            var facturaDetalle = new Sfe_FacturaIceDetalleDto();
            FacturaIceDetalleDto detalle = facturaDetalle;

            detalle.descripcion = reader.GetString(0);
            detalle.montoIceEspecifico = reader.GetDecimal(1);
            detalle.unidadMedida = Convert.ToString(reader.GetInt32(2));
            detalle.cantidad = reader.GetDecimal(3);
            detalle.codigoProducto = reader.GetString(4);
            detalle.precioUnitario = reader.GetDecimal(5);
            detalle.montoDescuento = reader.GetDecimal(6);
            detalle.subTotal = reader.GetDecimal(7);
            detalle.alicuotaEspecifica = reader.GetDecimal(8);
            detalle.montoIcePorcentual = reader.GetDecimal(9);

            return facturaDetalle;
        }

        /// <summary>
        /// Builds an XML header in one of two shapes, chosen by the decimal in column 19. In both
        /// shapes, indexes 14, 17, 25 and 27 are never read, but later ordinals still count them.
        /// Removing a column from the procedure therefore shifts every mapping after it.
        /// </summary>
        private static Sfe_FacturaIceCabeceraDto MapToFacturaIceCabeceraDtoxml(SqlDataReader reader)
        {
            // Column 19 is the specific ICE amount; the else branch stores it in
            // montoIceEspecifico. The comparison ignores decimal scale, so 0, 0.0 and 0.00 all
            // take this branch. That branch fills montoGiftCard from column 31 and leaves both ICE
            // amounts at their defaults. A value such as 12.50 takes the else branch, which sets
            // montoIceEspecifico to 12.50 and montoIcePorcentual from column 20 but leaves
            // montoGiftCard unset.
            if (reader.GetDecimal(19) == 0.00m)
            {
                return new Sfe_FacturaIceCabeceraDto
                {
                    nitEmisor = Convert.ToString(reader.GetInt64(0)),
                    razonSocialEmisor = reader.GetString(01),
                    municipio = reader.GetString(02),
                    telefono = reader.GetString(03),
                    numeroFactura = Convert.ToString(reader.GetInt32(04)),
                    cuf = reader.GetString(05),
                    cufd = reader.GetString(06),
                    codigoSucursal = Convert.ToString(reader.GetInt32(7)),
                    direccion = reader.GetString(08),
                    codigoPuntoVenta = Convert.ToString(reader.GetInt32(9)),
                    fechaEmision = reader.GetDateTime(10),
                    nombreRazonSocial = reader.GetString(11),
                    codigoTipoDocumentoIdentidad = Convert.ToString(reader.GetInt32(12)),
                    numeroDocumento = reader.GetString(13),
                    codigoCliente = reader.GetString(15),
                    codigoMetodoPago = Convert.ToString(reader.GetInt32(16)),

                    montoTotal = reader.GetDecimal(18),

                    montoTotalSujetoIva = reader.GetDecimal(21),
                    codigoMoneda = Convert.ToString(reader.GetInt32(22)),
                    tipoCambio = Convert.ToString(reader.GetDecimal(23)),
                    montoTotalMoneda = reader.GetDecimal(24),
                    codigoExcepcion = Convert.ToString(reader.GetInt32(26)),
                    leyenda = reader.GetString(28),
                    usuario = reader.GetString(29),
                    codigoDocumentoSector = Convert.ToString(reader.GetInt32(30)),
                    montoGiftCard = reader.GetDecimal(31)
                };
            }
            else
            {
                // Column 23 is read as decimal and turned into text with Convert.ToString, which
                // follows the current culture. A rate of 6.96 becomes "6.96" under an
                // invariant-style culture and "6,96" under a culture with a comma separator.
                return new Sfe_FacturaIceCabeceraDto
                {
                    nitEmisor = Convert.ToString(reader.GetInt64(0)),
                    razonSocialEmisor = reader.GetString(01),
                    municipio = reader.GetString(02),
                    telefono = reader.GetString(03),
                    numeroFactura = Convert.ToString(reader.GetInt32(04)),
                    cuf = reader.GetString(05),
                    cufd = reader.GetString(06),
                    codigoSucursal = Convert.ToString(reader.GetInt32(7)),
                    direccion = reader.GetString(08),
                    codigoPuntoVenta = Convert.ToString(reader.GetInt32(9)),
                    fechaEmision = reader.GetDateTime(10),
                    nombreRazonSocial = reader.GetString(11),
                    codigoTipoDocumentoIdentidad = Convert.ToString(reader.GetInt32(12)),
                    numeroDocumento = reader.GetString(13),
                    codigoCliente = reader.GetString(15),
                    codigoMetodoPago = Convert.ToString(reader.GetInt32(16)),
                    montoTotal = reader.GetDecimal(18),
                    montoIceEspecifico = reader.GetDecimal(19),
                    montoIcePorcentual = reader.GetDecimal(20),
                    montoTotalSujetoIva = reader.GetDecimal(21),
                    codigoMoneda = Convert.ToString(reader.GetInt32(22)),
                    tipoCambio = Convert.ToString(reader.GetDecimal(23)),
                    montoTotalMoneda = reader.GetDecimal(24),                    
                    codigoExcepcion = Convert.ToString(reader.GetInt32(26)),
                    leyenda = reader.GetString(28),
                    usuario = reader.GetString(29),
                    codigoDocumentoSector = Convert.ToString(reader.GetInt32(30))
                };
            }
        }

        /// <summary>
        /// Maps the XML detail row by ordinal. Index 13 is never read, so montoIceEspecifico and
        /// montoIcePorcentual come from 14 and 15. Columns 1 and 5 are ints stored as strings, and
        /// any NULL in a read column makes the getter throw.
        /// </summary>
        private static Sfe_FacturaIceDetalleDto MapToFacturaIceDetalleDtoxml(SqlDataReader reader)
        {
            var facturaDetalle = new Sfe_FacturaIceDetalleDto();
            FacturaIceDetalleDto detalle = facturaDetalle;

            detalle.actividadEconomica = reader.GetString(0);
            detalle.codigoProductoSin = Convert.ToString(reader.GetInt32(1));
            detalle.codigoProducto = (reader.GetString(2));
            detalle.descripcion = reader.GetString(3);
            detalle.cantidad = reader.GetDecimal(4);
            detalle.unidadMedida = Convert.ToString(reader.GetInt32(5));

            detalle.precioUnitario = reader.GetDecimal(6);
            detalle.montoDescuento = reader.GetDecimal(7);
            detalle.subTotal = reader.GetDecimal(8);
            detalle.marcaIce = (reader.GetString(9));
            detalle.alicuotaIva = reader.GetDecimal(10);
            detalle.precioNetoVentaIce = reader.GetDecimal(11);
            detalle.alicuotaEspecifica = reader.GetDecimal(12);
            detalle.montoIceEspecifico = reader.GetDecimal(14);
            detalle.montoIcePorcentual = reader.GetDecimal(15);

            // cantidadIce is assigned only when column 16 is non-zero. A row with 0.00 there
            // leaves the property at whatever value the new Sfe_FacturaIceDetalleDto starts with,
            // while 3.5 sets it to 3.5.
            if (reader.GetDecimal(16) != 0.00m)
            {
                detalle.cantidadIce = reader.GetDecimal(16);
            }

            return facturaDetalle;
        }
        #endregion Map
    }
}
