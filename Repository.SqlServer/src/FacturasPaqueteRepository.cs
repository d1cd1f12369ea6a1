/*
 * Queries invoice-package and invoice-verification data through three stored procedures and maps
 * each result row into list DTOs by column position. Each public method follows one pattern: build
 * a command with the inherited CreateCommand, bind date, option and search parameters, read with
 * CloseConnection, and close the connection explicitly if execution fails. Most methods share a
 * procedure and differ only in the hard-coded @pOpciones value, so that number picks which query
 * branch and column layout come back. Several private mappers exist because the branches return
 * different column sets; pairing a method with the wrong mapper fails at the first row with a cast
 * or index error.
 */
namespace Repository.SqlServer
{
    using System;
    using DataAccessLayer.Pocos.Facturacion_SFE;
    using global::Repository.Interfaces;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Data;

    public class FacturasPaqueteRepository : Repository, IFacturasPaqueteRepository
    {

       
        public List<ListaFacturaOfflineDto> Sfe_FacturasPaqueteContingenciaConsultas(DateTime pFecha, int SucII)
        {
            using (var command = CreateCommand("[COI].[Sfe_FacturaPaqueteConsultas]"))
            {
                command.Parameters.AddWithValue("@pFecha", pFecha);
                command.Parameters.AddWithValue("@pOpciones", 2);
                // The branch name suggests a search text, but this call passes the numeric branch
                // identifier through it unchanged.
                command.Parameters.AddWithValue("@pBusqueda", SucII);

                var listaSucursales = new List<ListaFacturaOfflineDto>();
                try
                {
                    // With CloseConnection, disposing the reader at the end of the using block
                    // also closes the connection.
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listaSucursales.Add(MapToListaFacturaOfflineDto(reader));
                        }
                    }
                    return listaSucursales;
                }
                catch (Exception ex)
                {
                    // Reached when ExecuteReader or a mapper throws; closing here releases the
                    // connection even though no reader took ownership of it, and the wrap keeps
                    // the original exception as InnerException.
                    command.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Option 1 of the same package procedure, with an optional text filter that defaults to
        /// empty; rows are mapped with the 13-column layout.
        /// </summary>
        public List<ListaFacturaOfflineDto> Sfe_ListaFacturaOfflineConsultas(DateTime pFecha, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[Sfe_FacturaPaqueteConsultas]"))
            {
                command.Parameters.AddWithValue("@pFecha", pFecha);
                command.Parameters.AddWithValue("@pOpciones", 1);
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);

                var listaSucursales = new List<ListaFacturaOfflineDto>();
                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listaSucursales.Add(MapToListaFacturaOfflineDto(reader));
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

        /// <summary>
        /// Option 5 returns one column fewer than options 1 and 2 (no gift-card amount), so it
        /// needs MapToListaFacturaOnlineNoProcesadaDto rather than the 13-column mapper.
        /// </summary>
        public List<ListaFacturaOfflineDto> Sfe_ListaFacturaOnlineNoProcesadaConsultas(DateTime pFecha, string pBusqueda = "")
        {
            using (var command = CreateCommand("[COI].[Sfe_FacturaPaqueteConsultas]"))
            {
                command.Parameters.AddWithValue("@pFecha", pFecha);
                command.Parameters.AddWithValue("@pOpciones", 5);
                command.Parameters.AddWithValue("@pBusqueda", pBusqueda);

                var listaSucursales = new List<ListaFacturaOfflineDto>();
                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listaSucursales.Add(MapToListaFacturaOnlineNoProcesadaDto(reader));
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

        public List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaOfflineReporte(DateTime pFecha, DateTime pFecha2, string pSucursal, int pTipo)
        {
            using (var command = CreateCommand("[COI].[Sfe_FacturaPaqueteConsultasReporte]"))
            {
                command.Parameters.AddWithValue("@pFecha", pFecha);
                command.Parameters.AddWithValue("@pFecha2", pFecha2);
                command.Parameters.AddWithValue("@pTipo", pTipo);
                command.Parameters.AddWithValue("@pSucursal", pSucursal);

                var listaSucursales = new List<ListaReporteFacturaOfflineDto>();
                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listaSucursales.Add(MapToListaReporteFacturaOfflineDto(reader));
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

        public List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaOfflineVerifica(DateTime pFecha, DateTime pFecha2, string pSucursal)
        {
            using (var command = CreateCommand("[COI].[Sfe_VerificaFacturaSIATConsultas]"))
            {
                // The verification procedure is called with options 1 through 8 across this class;
                // option 1 returns the 11-column layout read by
                // MapToListaReporteFacturaOfflineDto.
                command.Parameters.AddWithValue("@pOpciones", 1);
                command.Parameters.AddWithValue("@pFecha1", pFecha);
                command.Parameters.AddWithValue("@pFecha2", pFecha2);
                command.Parameters.AddWithValue("@pBusqueda", pSucursal);

                var listaSucursales = new List<ListaReporteFacturaOfflineDto>();
                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listaSucursales.Add(MapToListaReporteFacturaOfflineDto(reader));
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


        /// <summary>
        /// Option 7 of the verification procedure, same parameters and 11-column mapping as option
        /// 1.
        /// </summary>
        public List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaOfflineVerificaEnviadaSIAT(DateTime pFecha, DateTime pFecha2, string pSucursal)
        {
            using (var command = CreateCommand("[COI].[Sfe_VerificaFacturaSIATConsultas]"))
            {
                command.Parameters.AddWithValue("@pOpciones", 7);
                command.Parameters.AddWithValue("@pFecha1", pFecha);
                command.Parameters.AddWithValue("@pFecha2", pFecha2);
                command.Parameters.AddWithValue("@pBusqueda", pSucursal);

                var listaSucursales = new List<ListaReporteFacturaOfflineDto>();
                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listaSucursales.Add(MapToListaReporteFacturaOfflineDto(reader));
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


        /// <summary>
        /// Option 8, again with the 11-column mapping; only the option value distinguishes it from
        /// options 1 and 7.
        /// </summary>
        public List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaAnuladaVerificaEnviadaSIAT(DateTime pFecha, DateTime pFecha2, string pSucursal)
        {
            using (var command = CreateCommand("[COI].[Sfe_VerificaFacturaSIATConsultas]"))
            {
                command.Parameters.AddWithValue("@pOpciones", 8);
                command.Parameters.AddWithValue("@pFecha1", pFecha);
                command.Parameters.AddWithValue("@pFecha2", pFecha2);
                command.Parameters.AddWithValue("@pBusqueda", pSucursal);

                var listaSucursales = new List<ListaReporteFacturaOfflineDto>();
                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listaSucursales.Add(MapToListaReporteFacturaOfflineDto(reader));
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

        /// <summary>
        /// Option 2 returns only eight columns, so it uses the IMPRESA mapper; the 11-column mapper
        /// would fail reading ordinal 8.
        /// </summary>
        public List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaNoImpresaVerifica(DateTime pFecha, DateTime pFecha2, string pSucursal)
        {
            using (var command = CreateCommand("[COI].[Sfe_VerificaFacturaSIATConsultas]"))
            {
                command.Parameters.AddWithValue("@pOpciones", 2);
                command.Parameters.AddWithValue("@pFecha1", pFecha);
                command.Parameters.AddWithValue("@pFecha2", pFecha2);
                command.Parameters.AddWithValue("@pBusqueda", pSucursal);

                var listaSucursales = new List<ListaReporteFacturaOfflineDto>();
                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listaSucursales.Add(MapToListaReporteFacturaIMPRESADto(reader));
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
        /// <summary>
        /// Option 5 shares the 8-column layout of option 2, hence the same IMPRESA mapper.
        /// </summary>
        public List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaAnuladaVerifica(DateTime pFecha, DateTime pFecha2, string pSucursal)
        {
            using (var command = CreateCommand("[COI].[Sfe_VerificaFacturaSIATConsultas]"))
            {
                command.Parameters.AddWithValue("@pOpciones", 5);
                command.Parameters.AddWithValue("@pFecha1", pFecha);
                command.Parameters.AddWithValue("@pFecha2", pFecha2);
                command.Parameters.AddWithValue("@pBusqueda", pSucursal);

                var listaSucursales = new List<ListaReporteFacturaOfflineDto>();
                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listaSucursales.Add(MapToListaReporteFacturaIMPRESADto(reader));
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

        /// <summary>
        /// Option 3 of the verification procedure, read with the 11-column layout.
        /// </summary>
        public List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaOnlineNoEnviada(DateTime pFecha, DateTime pFecha2, string pSucursal)
        {
            using (var command = CreateCommand("[COI].[Sfe_VerificaFacturaSIATConsultas]"))
            {
                command.Parameters.AddWithValue("@pOpciones", 3);
                command.Parameters.AddWithValue("@pFecha1", pFecha);
                command.Parameters.AddWithValue("@pFecha2", pFecha2);
                command.Parameters.AddWithValue("@pBusqueda", pSucursal);

                var listaSucursales = new List<ListaReporteFacturaOfflineDto>();
                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listaSucursales.Add(MapToListaReporteFacturaOfflineDto(reader));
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

        /// <summary>
        /// Option 6, also read with the 11-column layout.
        /// </summary>
        public List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaofflineGeneraXML(DateTime pFecha, DateTime pFecha2, string pSucursal)
        {
            using (var command = CreateCommand("[COI].[Sfe_VerificaFacturaSIATConsultas]"))
            {
                command.Parameters.AddWithValue("@pOpciones", 6);
                command.Parameters.AddWithValue("@pFecha1", pFecha);
                command.Parameters.AddWithValue("@pFecha2", pFecha2);
                command.Parameters.AddWithValue("@pBusqueda", pSucursal);

                var listaSucursales = new List<ListaReporteFacturaOfflineDto>();
                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listaSucursales.Add(MapToListaReporteFacturaOfflineDto(reader));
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


        public List<ListaFacturaOfflineDto> Sfe_ListaFechaOfflinePendiente(string pSucursal, int pTipo)
        {
            using (var command = CreateCommand("[COI].[Sfe_FacturaPaqueteConsultas]"))
            {
                command.Parameters.AddWithValue("@pFecha", "");
                command.Parameters.AddWithValue("@pOpciones", pTipo);
                command.Parameters.AddWithValue("@pBusqueda", pSucursal);

                var listaSucursales = new List<ListaFacturaOfflineDto>();
                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            // Only the date column is read, so the other fields of each DTO keep
                            // their default values.
                            listaSucursales.Add(MapToListaFacturaOfflineFechaDto(reader));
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

        /// <summary>
        /// Option 4 is the one branch that returns modification records, so the list type and
        /// mapper differ from the other verification calls.
        /// </summary>
        public List<FacturaModificaOnlineOffline> Sfe_ListaFacturaGenerarXML(DateTime pFecha, DateTime pFecha2, string pSucursal)
        {
            using (var command = CreateCommand("[COI].[Sfe_VerificaFacturaSIATConsultas]"))
            {
                command.Parameters.AddWithValue("@pOpciones", 4);
                command.Parameters.AddWithValue("@pFecha1", pFecha);
                command.Parameters.AddWithValue("@pFecha2", pFecha2);
                command.Parameters.AddWithValue("@pBusqueda", pSucursal);

                var listaSucursales = new List<FacturaModificaOnlineOffline>();
                try
                {
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listaSucursales.Add(MapTofacModifOnlineOfflineDto(reader));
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


        /// <summary>
        /// Reads non-contiguous ordinals 0, 4, 7, 10, 11 and 13, so it expects a result set with at
        /// least 14 columns in that order.
        /// </summary>
        private static FacturaIceCabeceraDto MapToFacturasPaqueteDto(SqlDataReader reader)
        {
            return new FacturaIceCabeceraDto()
            {
                nitEmisor = reader.GetString(0),
                numeroFactura = reader.GetString(4),
                codigoSucursal = reader.GetString(7),
                fechaEmision = reader.GetDateTime(10),
                nombreRazonSocial = reader.GetString(11),
                numeroDocumento = reader.GetString(13),
                
            };
        }

        private static ListaFacturaOfflineDto MapToListaFacturaOfflineDto(SqlDataReader reader)
        {
            // Expects 13 columns in a fixed order; only Cafc at ordinal 9 tolerates NULL and
            // becomes an empty string, any other NULL throws. The date text uses a fixed pattern
            // with millisecond precision; its ':' separators are culture-sensitive because
            // ToString is called without a format provider.
            return new ListaFacturaOfflineDto()
            {
                FechaEmision = reader.GetDateTime(0).ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                NumeroFactura = reader.GetInt32(1),
                NumeroDocumento = reader.GetString(2),
                NombreRazonSocial = reader.GetString(3),
                MontoTotal = reader.GetDecimal(4),
                SucursalId = reader.GetInt32(5),
                FacturaCabeceraId = reader.GetInt32(6),
                xml = reader.GetString(7),
                Cufd = reader.GetString(8),
                Cafc = reader.IsDBNull(9)?"":reader.GetString(9),
                CodigoDocumentoSector = reader.GetInt32(10),
                MontoGiftCard = reader.GetDecimal(11),
                Cuf = reader.GetString(12)
                
            };
        }
        /// <summary>
        /// Same as MapToListaFacturaOfflineDto up to ordinal 9, but Cuf sits at ordinal 10 and no
        /// gift-card column is read, so MontoGiftCard and CodigoDocumentoSector keep their
        /// defaults.
        /// </summary>
        private static ListaFacturaOfflineDto MapToListaFacturaOnlineNoProcesadaDto(SqlDataReader reader)
        {
            return new ListaFacturaOfflineDto()
            {
                FechaEmision = reader.GetDateTime(0).ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                NumeroFactura = reader.GetInt32(1),
                NumeroDocumento = reader.GetString(2),
                NombreRazonSocial = reader.GetString(3),
                MontoTotal = reader.GetDecimal(4),
                SucursalId = reader.GetInt32(5),
                FacturaCabeceraId = reader.GetInt32(6),
                xml = reader.GetString(7),
                Cufd = reader.GetString(8),
                Cafc = reader.IsDBNull(9) ? "" : reader.GetString(9),
                Cuf = reader.GetString(10)
            };
        }
        /// <summary>
        /// Only ordinal 0 is read; in "dd/MM/yyyy" the '/' is the current culture's date separator,
        /// so the resulting text can differ between machines.
        /// </summary>
        private static ListaFacturaOfflineDto MapToListaFacturaOfflineFechaDto(SqlDataReader reader)
        {
            return new ListaFacturaOfflineDto()
            {
                FechaEmision = reader.GetDateTime(0).ToString("dd/MM/yyyy"),
            };
        }
        /// <summary>
        /// Reads eight columns ending with the branch name at ordinal 7; the id and sent-flag
        /// fields of the DTO are left at their defaults.
        /// </summary>
        private static ListaReporteFacturaOfflineDto MapToListaReporteFacturaIMPRESADto(SqlDataReader reader)
        {
            return new ListaReporteFacturaOfflineDto
            {
                FechaEmision = reader.GetDateTime(0).ToString("yyyy-MM-dd"),
                NumeroFactura = reader.GetInt32(1),
                NumeroDocumento = reader.GetString(2),
                NombreRazonSocial = reader.GetString(3),
                MontoTotal = reader.GetDecimal(4),
                Estado = reader.GetString(5),
                Cuf = reader.GetString(6),
                Sucursal = reader.GetString(7)
            };
        }

        /// <summary>
        /// Extends the 8-column layout with FacturaCabeceraId, SucursalId and an EnviadoSin bit at
        /// ordinals 8 to 10; a NULL in any column throws.
        /// </summary>
        private static ListaReporteFacturaOfflineDto MapToListaReporteFacturaOfflineDto(SqlDataReader reader)
        {
            return new ListaReporteFacturaOfflineDto
            {
                FechaEmision = reader.GetDateTime(0).ToString("yyyy-MM-dd"),
                NumeroFactura = reader.GetInt32(1),
                NumeroDocumento = reader.GetString(2),
                NombreRazonSocial = reader.GetString(3),
                MontoTotal = reader.GetDecimal(4),
                Estado = reader.GetString(5),
                Cuf = reader.GetString(6),
                Sucursal = reader.GetString(7),
                FacturaCabeceraId = reader.GetInt32(8),
                SucursalId = reader.GetInt32(9),
                EnviadoSin = reader.GetBoolean(10)
                
            };
        }

        /// <summary>
        /// Maps the option-4 layout: a modification id, the previous code, a date formatted as
        /// year-month-day, then three integer ids.
        /// </summary>
        private static FacturaModificaOnlineOffline MapTofacModifOnlineOfflineDto(SqlDataReader reader)
        {
            return new FacturaModificaOnlineOffline()
            {
                FactModifId = reader.GetInt32(0),
                CufAnterior = reader.GetString(1),
                Fecha = reader.GetDateTime(2).ToString("yyyy-MM-dd"),
                NumeroFactura = reader.GetInt32(3),
                SucursalId = reader.GetInt32(4),
                FacturaCabeceraId = reader.GetInt32(5)
            };
        }
    }
}
