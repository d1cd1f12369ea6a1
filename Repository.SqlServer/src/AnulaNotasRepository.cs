/*
 * Queries and saves note records through stored procedures in the COI schema. Each public query
 * opens a connection with the inherited CreateCommand and binds its arguments as named parameters.
 * It then reads the rows through a private mapper chosen to fit the result's column layout, and
 * disposing the reader closes the connection. Insert and Update differ only in the option number
 * they pass to the shared InsertUpdate helper, which hands a serialized entity to the base class.
 * Any failure is rethrown as a plain Exception that carries the original message and wraps the
 * original exception as its inner exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using CommonClass.Json;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;

namespace Repository.SqlServer
{
    /// <summary>
    /// Holds no state of its own; the open connection lives in the base-class field that each
    /// CreateCommand call sets.
    /// </summary>
    public class AnulaNotasRepository : Repository, IAnulaNotasRepository
    {
        /// <summary>
        /// Runs Sfe_NotaAnuladaConsultas with date, note number, document number, option and active
        /// flag, and maps every returned row with MapToAnulNotasCVDto.
        /// </summary>
        public List<AnulaNotaCVCabeceraDto> Sfe_VerificaNotaAnularConsultas(int pOpciones, bool pActivo,
            DateTime pFecha, int pNota, string pNumDoc = "", int pNotaId = 0)
        {
            // CreateCommand has already opened the connection when it returns, so the connection
            // is open if binding or execution later fails, which is why the catch block closes it.
            using (var command = CreateCommand("[COI].[Sfe_NotaAnuladaConsultas]"))
            {
                command.Parameters.AddWithValue("@pFecha", pFecha);
                command.Parameters.AddWithValue("@pNota", pNota);
                command.Parameters.AddWithValue("@pNumDoc", pNumDoc);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                // With zero rows the loop never runs and this empty list, not null, is returned;
                // with three rows the list holds three DTOs in reader order.
                var nc = new List<AnulaNotaCVCabeceraDto>();

                try
                {
                    // CloseConnection ties the connection's lifetime to the reader: disposing the
                    // reader at the end of this using also closes the connection CreateCommand
                    // opened.
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                        while (reader.Read())
                        {
                            nc.Add(MapToAnulNotasCVDto(reader));
                        }

                    return nc;
                }
                catch (Exception ex)
                {
                    // If ExecuteReader itself throws, no reader exists to close the connection, so
                    // it is closed here before rethrowing.
                    command.Connection.Close();
                    // The new Exception keeps the message and wraps the original as
                    // InnerException, so callers that catch a specific type such as SqlException
                    // no longer see it at the top level.
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public List<AnulaNotaCVCabeceraDto> Sfe_VerificaNotaSINConsultas(int pOpciones, string pSuc,
            bool pActivo, DateTime pFecha, int pNota, string pNumDoc = "", int pNotaId = 0)
        {
            using (var command = CreateCommand("[COI].[Sfe_NotaAnuladaConsultas]"))
            {
                command.Parameters.AddWithValue("@pFecha", pFecha);
                command.Parameters.AddWithValue("@pSuc", pSuc);
                command.Parameters.AddWithValue("@pNota", pNota);
                command.Parameters.AddWithValue("@pNumDoc", pNumDoc);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var nc = new List<AnulaNotaCVCabeceraDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                        while (reader.Read())
                        {
                            nc.Add(MapToListaVerificaCVDto(reader));
                        }

                    return nc;
                }
                catch (Exception ex)
                {
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }
        
        public List<AnulaNotaCVCabeceraDto> Sfe_VerificaNotaNotaEliminaConsultas(int pOpciones, bool pActivo,
            DateTime pFecha, int pNota, string pNumDoc = "", int pNotaId = 0)
        {
            using (var command = CreateCommand("[COI].[Sfe_NotaEliminadaConsultas]"))
            {
                command.Parameters.AddWithValue("@pFecha", pFecha);
                command.Parameters.AddWithValue("@pNota", pNota);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var nc = new List<AnulaNotaCVCabeceraDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                        while (reader.Read())
                        {
                            nc.Add(MapToAnulNotasCVDto(reader));
                        }

                    return nc;
                }
                catch (Exception ex)
                {
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public List<NotaCreditoDebitoDetalleDto> Sfe_NotaDetalleAnularConsultas(int pOpciones, bool pActivo,
            DateTime pFecha, int pNota, string pNumDoc = "", int pNotaId = 0)
        {
            using (var command = CreateCommand("[COI].[Sfe_NotaAnuladaConsultas]"))
            {
                command.Parameters.AddWithValue("@pFecha", pFecha);
                command.Parameters.AddWithValue("@pNota", pNota);
                command.Parameters.AddWithValue("@pNumDoc", pNumDoc);
                command.Parameters.AddWithValue("@pNumFacId", pNotaId);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var nc = new List<NotaCreditoDebitoDetalleDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                        while (reader.Read())
                        {
                            nc.Add(MapToNotaDetalleCVDto(reader));
                        }

                    return nc;
                }
                catch (Exception ex)
                {
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Binds the same six parameters as the detail query and returns pairs of note id and XML
        /// text built by MapToNotaXMLDto.
        /// </summary>
        public List<Sfe_NotaCredDebEmitidaAnulacionDto> Sfe_ArchivoXMLConsultas(int pOpciones, bool pActivo,
            DateTime pFecha, int pNota, string pNumDoc = "", int pNotaId = 0)
        {
            using (var command = CreateCommand("[COI].[Sfe_NotaAnuladaConsultas]"))
            {
                command.Parameters.AddWithValue("@pFecha", pFecha);
                command.Parameters.AddWithValue("@pNota", pNota);
                command.Parameters.AddWithValue("@pNumDoc", pNumDoc);
                command.Parameters.AddWithValue("@pNumFacId", pNotaId);
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                var nc = new List<Sfe_NotaCredDebEmitidaAnulacionDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                        while (reader.Read())
                        {
                            nc.Add(MapToNotaXMLDto(reader));
                        }

                    return nc;
                }
                catch (Exception ex)
                {
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }


        /// <summary>
        /// Unlike the other queries, this one reads status rows whose second column holds text that
        /// is deserialized into the returned notes, rather than reading note columns directly.
        /// </summary>
        public List<EnviaMailNotaCVCabeceraDto> Sfe_EnviaMailNota(int pOpciones, bool pActivo, DateTime pFecha,
            int pNota,
            string pNumDoc = "", int pNotaId = 0)
        {
            using (var command = CreateCommand("[COI].[Sfe_NotaAnuladaConsultas]"))
            {
                command.Parameters.AddWithValue("@pOpciones", pOpciones);
                command.Parameters.AddWithValue("@pActivo", pActivo);
                command.Parameters.AddWithValue("@pFecha", pFecha);
                command.Parameters.AddWithValue("@pNota", pNota);
                // Rows are read in the three-column ResultadoDto layout (Int32 success, data
                // string, message string), not as note rows.
                var nc = new List<ResultadoDto>();

                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                        while (reader.Read())
                        {
                            nc.Add(MapToResultDto(reader));
                        }

                    // Only the first status row is used; if the procedure returns no rows, First
                    // throws InvalidOperationException, which the catch below rewraps.
                    var resultado = nc.First();

                    // The Data text of that first row is handed to
                    // SerializarJson.DesSerializarList2, and its result is returned as is.
                    var listaNotas = SerializarJson.DesSerializarList2<EnviaMailNotaCVCabeceraDto>(resultado.Data);

                    return listaNotas;
                }
                catch (Exception ex)
                {
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Sends option 1 through InsertUpdate and returns the first status row the procedure
        /// produces; an empty result makes First throw, which is rewrapped like any other failure.
        /// </summary>
        public ResultadoDto Insert(AnulaNotaDto pEntidad)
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
        /// Identical to Insert except that option 2 is sent, so the stored procedure alone decides
        /// which action the entity receives.
        /// </summary>
        public ResultadoDto Update(AnulaNotaDto pEntidad)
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

        private IEnumerable<ResultadoDto> InsertUpdate(AnulaNotaDto pEntidad, int pOpciones)
        {
            var vCatalogo = SerializarJson.Serializar(pEntidad);
            return InsertUpdateRepository(vCatalogo, "[COI].[Sfe_NotaAnuladaInsertUpdate]", pOpciones);
        }

        /// <summary>
        /// Reads the status layout used by Sfe_EnviaMailNota: column 0 as Int32, columns 1 and 2 as
        /// strings. A NULL in any of them makes its Get call throw.
        /// </summary>
        private static ResultadoDto MapToResultDto(SqlDataReader reader)
        {

            return new ResultadoDto
            {
                Success = reader.GetInt32(0),
                Data =  reader.GetString(1),
                MensajeError = reader.GetString(2)
         
            };
        }

        /// <summary>
        /// Reads column 0 as Int64 and columns 1 and 2 as strings into a
        /// Sfe_NotaCredDebCabeceraDto.
        /// </summary>
        private static Sfe_NotaCredDebCabeceraDto MapToNotasStandardDto(SqlDataReader reader)
        {

            return new Sfe_NotaCredDebCabeceraDto
            {
                nitEmisor = reader.GetInt64(0),
                razonSocialEmisor =  reader.GetString(1),
                municipio = reader.GetString(2)

            };
        }
        
        /// <summary>
        /// Reads by fixed ordinal and skips columns 3 to 6, 10 to 12, 15, 17, 18, 20 and 21, so the
        /// procedure's column order must stay as is. A column inserted before ordinal 25 shifts
        /// every later field onto the wrong value or type.
        /// </summary>
        private static AnulaNotaCVCabeceraDto MapToAnulNotasCVDto(SqlDataReader reader)
        {
            return new AnulaNotaCVCabeceraDto()
            {
                SucursalId = reader.GetInt32(0),
                NotaCabeceraId = reader.GetInt32(1),
                Fecha = reader.GetDateTime(2),
                NumeroNotaCreditoDebito = reader.GetInt32(7),
                Cuf = reader.GetString(8),
                Cufd = reader.GetString(9),                     
                FechaEmision = reader.GetDateTime(13),
                NombreRazonSocial = reader.GetString(14),
                NumeroDocumento = reader.GetString(16),
                NumeroFactura = reader.GetInt32(19),
                MontoTotalOriginal = reader.GetDecimal(22),
                MontoTotalDevuelto = reader.GetDecimal(23),
                MontoDescuentoCreditoDebito = reader.GetDecimal(24),
                MontoEfectivoCreditoDebito = reader.GetDecimal(25),
                        
            };
        }

        /// <summary>
        /// Reads a compact layout in which ordinals 0 to 7 are consumed in order, unlike the wider
        /// layout read by MapToAnulNotasCVDto.
        /// </summary>
        private static AnulaNotaCVCabeceraDto MapToListaVerificaCVDto(SqlDataReader reader)
        {
            return new AnulaNotaCVCabeceraDto()
            {
                NotaCabeceraId = reader.GetInt32(0),
                NumeroFactura = reader.GetInt32(1),
                FechaEmision = reader.GetDateTime(2),
                NumeroDocumento = reader.GetString(3),
                NombreRazonSocial = reader.GetString(4),
                Cuf = reader.GetString(5),
                CodigoDocumentoSector = reader.GetInt32(6),
                CodigoSucursal = reader.GetInt32(7)

            };
        }
        
        /// <summary>
        /// Uses only ordinals 4 to 6 of each detail row: two strings, then a decimal quantity.
        /// </summary>
        private static NotaCreditoDebitoDetalleDto MapToNotaDetalleCVDto(SqlDataReader reader)
        {
            return new NotaCreditoDebitoDetalleDto()
            {
                codigoProducto = reader.GetString(4),
                descripcion = reader.GetString(5),
                cantidad = reader.GetDecimal(6)
            };
        }

        /// <summary>
        /// Reads ordinals 0 to 16 at the same positions as MapToAnulNotasCVDto, storing ordinals 1
        /// and 7 under FacturaCabeceraId and NumeroFactura. It then reads amounts, sector code, the
        /// Anulado flag, authorization number and XML text from ordinals 21 through 38.
        /// </summary>
        private static EnviaMailNotaCVCabeceraDto MapToEnviaMailNotasCVDto(SqlDataReader reader)
        {
            return new EnviaMailNotaCVCabeceraDto()
            {
                SucursalId = reader.GetInt32(0),
                FacturaCabeceraId = reader.GetInt32(1),
                Fecha = reader.GetDateTime(2),
                NumeroFactura = reader.GetInt32(7),
                Cuf = reader.GetString(8),
                Cufd = reader.GetString(9),                     
                FechaEmision = reader.GetDateTime(13),
                NombreRazonSocial = reader.GetString(14),
                NumeroDocumento = reader.GetString(16),
                MontoTotal = reader.GetDecimal(21),
                MontoTotalSujetoIva = reader.GetDecimal(24),
                DescuentoAdicional = reader.GetDecimal(29),
                CodigoDocumentoSector = reader.GetInt32(34),
                Anulado = reader.GetBoolean(36),
                NumAutorizacion = reader.GetString(37),
                xml = reader.GetString(38)
            };
        }

        /// <summary>
        /// Two-column layout: the note header id as Int32 at ordinal 0 and the XML text as a string
        /// at ordinal 1.
        /// </summary>
        private static Sfe_NotaCredDebEmitidaAnulacionDto MapToNotaXMLDto(SqlDataReader reader)
        {
            return new Sfe_NotaCredDebEmitidaAnulacionDto
            {
                NotaCabeceraId = reader.GetInt32(0),
                Xml = reader.GetString(1)
            };
        }

    }
}
