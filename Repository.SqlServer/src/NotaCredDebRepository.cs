/*
 * Queries and writes NotaCredDeb data through SQL Server commands and maps invoice rows, including
 * Ice invoices, into DTOs. The single query sends a search text, option and date to
 * [COI].[Sfe_NotasCredDebConsultas] and returns only the first result row. Every write path
 * serializes a DTO to JSON and passes it, a command name and an option value to the inherited
 * InsertUpdateRepository; the public methods then return the first ResultadoDto. The private
 * mappers read fixed column ordinals, and the two xml variants choose between two object shapes
 * depending on whether an Ice amount column is zero.
 */
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Repository.SqlServer
{
    /// <summary>
    /// Like the other repositories, command creation and the JSON write helper come from the
    /// Repository base class.
    /// </summary>
    public class NotaCredDebRepository : Repository, INotaCredDebRepository
    {
        #region Consultas Nota Credito Debito

        /// <summary>
        /// All rows are read and mapped, but only the first is returned. If the command returns no
        /// rows, First throws InvalidOperationException inside the try, so the caller receives it
        /// wrapped in a plain Exception.
        /// </summary>
        public ResultadoDto Sfe_NotasCredDebConsultas(int pOpciones, DateTime pFecha, string pBusqueda = "")
        {
            using (var comand = CreateCommand("[COI].[Sfe_NotasCredDebConsultas]"))
            {
                comand.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                comand.Parameters.AddWithValue("@pOpciones", pOpciones);
                // AddWithValue infers SqlDbType.DateTime from a DateTime value, so a value below
                // that SQL type's minimum, such as default(DateTime), fails when the command
                // executes.
                comand.Parameters.AddWithValue("@pFecha", pFecha);

                var listNotasCredDeb = new List<ResultadoDto>();
                try
                {
                    using (var reader = comand.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            listNotasCredDeb.Add(MapToResultadoDto(reader));
                        }
                    }
                    return listNotasCredDeb.First();
                }
                catch (Exception ex)
                {
                    // Covers a failure in ExecuteReader, where no reader exists to close the
                    // connection through CloseConnection.
                    comand.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        #endregion Consultas Nota Credito Debito

        #region Insert and Update

        /// <summary>
        /// InsertNotaStandard and UpdateNotaStandard differ only in the option value; both send the
        /// same DTO type to [COI].[Sfe_NotaCredDebInsertUpdate].
        /// </summary>
        public ResultadoDto InsertNotaStandard(NotaCredDebStandardDto pEntidad)
        {
            try
            {
                var result = InsertUpdateStandard(pEntidad, (int)InsertUpdateOpciones.Insert);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Sends a different DTO type, but to the same command and with the same Update option as
        /// UpdateNotaStandard, so only the JSON content distinguishes the two calls on the server
        /// side.
        /// </summary>
        public ResultadoDto ActualizaNotaEmitida(Sfe_NotaCredDebEmitidaDtos pEntidad)
        {
            try
            {
                var result = UpdateEmitidaStandard(pEntidad, (int)InsertUpdateOpciones.Update);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

        }

        public ResultadoDto UpdateNotaStandard(NotaCredDebStandardDto pEntidad)
        {
            try
            {
                var result = InsertUpdateStandard(pEntidad, (int)InsertUpdateOpciones.Update);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Goes to [COI].[Sfe_NotaCredDebInsertUpdate_temp] rather than the command used by the
        /// standard notes, with the Insert option.
        /// </summary>
        public ResultadoDto InsertNotaIce(NotaCredDebIceStandardDto pEntidad)
        {
            try
            {
                var result = InsertUpdateIce(pEntidad, (int)InsertUpdateOpciones.Insert);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Each helper here has the same two steps, serialize then call InsertUpdateRepository;
        /// they differ only in the DTO type and the command name.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertUpdateStandard(NotaCredDebStandardDto pEntidad, int pOpciones)
        {
            var jsonEntidad = CommonClass.Json.SerializarJson.Serializar(pEntidad);

            return InsertUpdateRepository(jsonEntidad, "[COI].[Sfe_NotaCredDebInsertUpdate]", pOpciones);
        }

        private IEnumerable<ResultadoDto> UpdateEmitidaStandard(Sfe_NotaCredDebEmitidaDtos pEntidad, int pOpciones)
        {
            var jsonEntidad = CommonClass.Json.SerializarJson.Serializar(pEntidad);

            return InsertUpdateRepository(jsonEntidad, "[COI].[Sfe_NotaCredDebInsertUpdate]", pOpciones);
        }

        private IEnumerable<ResultadoDto> InsertUpdateIce(NotaCredDebIceStandardDto pEntidad, int pOpciones)
        {
            var jsonEntidad = CommonClass.Json.SerializarJson.Serializar(pEntidad);

            return InsertUpdateRepository(jsonEntidad, "[COI].[Sfe_NotaCredDebInsertUpdate_temp]", pOpciones);
        }

        /// <summary>
        /// pOpciones is forwarded unchanged, so the caller decides which operation
        /// [COI].[Sfe_FacturaMensajeLog] performs.
        /// </summary>
        private IEnumerable<ResultadoDto> InsertMensaje(FacturaErradaLogDto pEntidad, int pOpciones)
        {
            var jsonEntidad = CommonClass.Json.SerializarJson.Serializar(pEntidad);

            return InsertUpdateRepository(jsonEntidad, "[COI].[Sfe_FacturaMensajeLog]", pOpciones);
        }

        /// <summary>
        /// Same pattern as InsertMensaje, targeting [COI].[Sfe_FacSeguimientoMensajeLog].
        /// </summary>
        private IEnumerable<ResultadoDto> InsertSeguimientoMensaje(FacSeguimientoLogDto pEntidad, int pOpciones)
        {
            var jsonEntidad = CommonClass.Json.SerializarJson.Serializar(pEntidad);

            return InsertUpdateRepository(jsonEntidad, "[COI].[Sfe_FacSeguimientoMensajeLog]", pOpciones);
        }

        //metodos para mandar Json para InsertUpdate en facturacion Ice
        private IEnumerable<ResultadoDto> InsertUpdateIceSFE(FacturacionIceDto pEntidad, int pOpciones)
        {
            // The explicit type argument makes Serializar work with FacturacionDto as its generic
            // type even though a FacturacionIceDto is passed; how members that exist only on the
            // Ice type are handled then depends on Serializar.
            var jsonEntidad = CommonClass.Json.SerializarJson.Serializar<FacturacionDto>(pEntidad);

            return InsertUpdateRepository(jsonEntidad, "[COI].[Sfe_FacturasInsertUpdateSFE]", pOpciones);
        }

        #endregion Insert and Update

        #region Mapeo de datos

        /// <summary>
        /// Reads 30 columns, 0 through 29, strictly in this order and type; nitEmisor and
        /// numeroTarjeta need bigint columns (GetInt64), and any NULL column throws.
        /// </summary>
        private static FacturaCompraVentaCabeceraDto MapToFacturasStandardDto(SqlDataReader reader)
        {
            return new FacturaCompraVentaCabeceraDto
            {
                nitEmisor = reader.GetInt64(0),
                razonSocialEmisor = reader.GetString(1),
                municipio = reader.GetString(2),
                telefono = reader.GetString(3),
                numeroFactura = reader.GetInt32(4),
                cuf = reader.GetString(5),
                cufd = reader.GetString(6),
                codigoSucursal = reader.GetInt32(7),
                direccion = reader.GetString(8),
                codigoPuntoVenta = reader.GetInt32(9),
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
        /// Integer columns 0 and 7 are converted to text because the Ice header DTO stores
        /// codigoMetodoPago and numeroFactura as strings; fechaEmision stays a DateTime.
        /// </summary>
        private static Sfe_FacturaIceCabeceraDto MapToFacturaIceCabeceraDto(SqlDataReader reader)
        {
            return new Sfe_FacturaIceCabeceraDto
            {
                codigoMetodoPago = Convert.ToString(reader.GetInt32(0)),
                nitEmisor = reader.GetString(1),
                numeroDocumento = reader.GetString(2),
                cuf = reader.GetString(3),
                fechaEmision = reader.GetDateTime(4),
                nombreRazonSocial = reader.GetString(5),
                codigoCliente = reader.GetString(6),
                numeroFactura = Convert.ToString(reader.GetInt32(7)),
                leyenda = reader.GetString(8),
                usuario = reader.GetString(9),
            };
        }

        /// <summary>
        /// Ten columns; unidadMedida comes back as an int in column 2 and is stored as its text
        /// form.
        /// </summary>
        private static Sfe_FacturaIceDetalleDto MapToFacturaIceDetalleDto(SqlDataReader reader)
        {
            return new Sfe_FacturaIceDetalleDto
            {
                descripcion = reader.GetString(0),
                montoIceEspecifico = reader.GetDecimal(1),
                unidadMedida = Convert.ToString(reader.GetInt32(2)),
                cantidad = reader.GetDecimal(3),
                codigoProducto = reader.GetString(4),
                precioUnitario = reader.GetDecimal(5),
                montoDescuento = reader.GetDecimal(6),
                subTotal = reader.GetDecimal(7),
                alicuotaEspecifica = reader.GetDecimal(8),
                montoIcePorcentual = reader.GetDecimal(9),              
            };
        }

        /// <summary>
        /// Column 19 selects the shape. When it is 0, montoIceEspecifico and montoIcePorcentual are
        /// not set and keep their default values. Otherwise both are read from columns 19 and 20.
        /// Columns 14, 17, 25 and 27 are never read. tipoCambio goes through
        /// Convert.ToString(decimal), which uses the current culture, so its decimal separator
        /// depends on the thread culture. The result set needs at least 31 columns because column
        /// 30 is read in both branches.
        /// </summary>
        private static Sfe_FacturaIceCabeceraDto MapToFacturaIceCabeceraDtoxml(SqlDataReader reader)
        {
            // Column 19 is read before either branch, so a NULL there throws regardless of the
            // path that would be taken.
            if (reader.GetDecimal(19) == 0)
            {
                // Zero branch: column 20 is skipped as well, so a non-zero percentage amount in
                // column 20 is dropped whenever column 19 is 0.
                return new Sfe_FacturaIceCabeceraDto
                {
                    nitEmisor = Convert.ToString(reader.GetInt64(0)),
                    razonSocialEmisor = reader.GetString(1),
                    municipio = reader.GetString(2),
                    telefono = reader.GetString(3),
                    numeroFactura = Convert.ToString(reader.GetInt32(4)),
                    cuf = reader.GetString(5),
                    cufd = reader.GetString(6),
                    codigoSucursal = Convert.ToString(reader.GetInt32(7)),
                    direccion = reader.GetString(8),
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
                };
            }
            else
            {
                // Non-zero branch: example, column 19 = 12.50 and column 20 = 3.00 give
                // montoIceEspecifico 12.50 and montoIcePorcentual 3.00; every other field is read
                // as in the zero branch.
                return new Sfe_FacturaIceCabeceraDto
                {
                    nitEmisor = Convert.ToString(reader.GetInt64(0)),
                    razonSocialEmisor = reader.GetString(1),
                    municipio = reader.GetString(2),
                    telefono = reader.GetString(3),
                    numeroFactura = Convert.ToString(reader.GetInt32(4)),
                    cuf = reader.GetString(5),
                    cufd = reader.GetString(6),
                    codigoSucursal = Convert.ToString(reader.GetInt32(7)),
                    direccion = reader.GetString(8),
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
        /// Column 16 selects the shape. When it is 0, cantidadIce is left at its default; otherwise
        /// it takes column 16's value. For example, a row with 5.00 in column 16 yields cantidadIce
        /// 5.00. Column 13 is never read in either branch.
        /// </summary>
        private static Sfe_FacturaIceDetalleDto MapToFacturaIceDetalleDtoxml(SqlDataReader reader)
        {
            // This GetDecimal runs before any field is mapped, so a NULL in column 16 throws even
            // though the zero branch never stores it.
            if (reader.GetDecimal(16) == 0)
            {
                return new Sfe_FacturaIceDetalleDto
                {
                    actividadEconomica = reader.GetString(0),
                    codigoProductoSin = Convert.ToString(reader.GetInt32(1)),
                    codigoProducto = reader.GetString(2),
                    descripcion = reader.GetString(3),
                    cantidad = reader.GetDecimal(4),
                    unidadMedida = Convert.ToString(reader.GetInt32(5)),
                    precioUnitario = reader.GetDecimal(6),
                    montoDescuento = reader.GetDecimal(7),
                    subTotal = reader.GetDecimal(8),
                    marcaIce = reader.GetString(9),
                    alicuotaIva = reader.GetDecimal(10),
                    precioNetoVentaIce = reader.GetDecimal(11),
                    alicuotaEspecifica = reader.GetDecimal(12),
                    montoIceEspecifico = reader.GetDecimal(14),
                    montoIcePorcentual = reader.GetDecimal(15),
                };
            }
            else
            {
                return new Sfe_FacturaIceDetalleDto
                {
                    actividadEconomica = reader.GetString(0),
                    codigoProductoSin = Convert.ToString(reader.GetInt32(1)),
                    codigoProducto = reader.GetString(2),
                    descripcion = reader.GetString(3),
                    cantidad = reader.GetDecimal(4),
                    unidadMedida = Convert.ToString(reader.GetInt32(5)),
                    precioUnitario = reader.GetDecimal(6),
                    montoDescuento = reader.GetDecimal(7),
                    subTotal = reader.GetDecimal(8),
                    marcaIce = reader.GetString(9),
                    alicuotaIva = reader.GetDecimal(10),
                    precioNetoVentaIce = reader.GetDecimal(11),
                    alicuotaEspecifica = reader.GetDecimal(12),
                    montoIceEspecifico = reader.GetDecimal(14),
                    montoIcePorcentual = reader.GetDecimal(15),
                    cantidadIce = reader.GetDecimal(16)
                };
            }
        }

        #endregion Mapeo de datos
    }
}
