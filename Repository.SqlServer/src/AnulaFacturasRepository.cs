/*
 * Reads invoice and note cancellation data from SQL Server stored procedures in the COI schema,
 * and writes cancellation records through a JSON-based insert/update procedure. Each query method
 * follows the same path: build a command for a procedure, add named parameters, stream rows
 * through a SqlDataReader, and turn each row into a DTO with one of the static mappers at the
 * bottom. The option and active-flag arguments are passed straight to the procedure, which picks
 * the result shape, so each method must be paired with the mapper whose column positions match
 * that shape. Failures are rethrown as a plain Exception that keeps the original as its inner
 * exception.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

using Repository.Interfaces;
using DataAccessLayer;
using DataAccessLayer.Pocos;

using DataAccessLayer.Pocos.Facturacion_SFE;

using CommonClass.Json;
using System.Linq;

namespace Repository.SqlServer
{
	/// <summary>
	/// Command creation and the shared insert/update call come from the Repository base class; this
	/// class only adds parameters and maps rows.
	/// </summary>
	public class AnulaFacturasRepository : Repository, IAnulaFacturasRepository
	{
        #region Consultas Anulaciones

		/// <summary>
		/// Returns the cancellation header rows that the procedure yields for the given date,
		/// invoice number, document number, option and active flag; an empty list means no rows
		/// matched.
		/// </summary>
		public List<AnulaFacturaCVCabeceraDto> Sfe_VerificaFacturaAnularConsultas(
			int pOpciones,
			Boolean pActivo,
			DateTime pFecha,
			int pFactura,
			string pNumDoc = "",
			int pFacturaId = 0)
		{

			using (var command = CreateCommand("[COI].[Sfe_FacturaAnuladaConsultas]"))
			{
				// Parameters are bound by name, so the order in which they are added does not
				// matter to the procedure; AddWithValue infers each SQL type from the .NET value.
				command.Parameters.AddWithValue("@pFecha", pFecha);
				command.Parameters.AddWithValue("@pFactura", pFactura);
				command.Parameters.AddWithValue("@pNumDoc", pNumDoc);
				command.Parameters.AddWithValue("@pOpciones", pOpciones);
				command.Parameters.AddWithValue("@pActivo", pActivo);

				var collection = new List<AnulaFacturaCVCabeceraDto>();
				try
				{
					// CloseConnection makes disposing the reader also close the command's
					// connection, so the normal path needs no explicit Close.
					using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
					{
						while (reader.Read())
						{
							// Every row is read by fixed ordinal, so a change to the procedure's
							// column order for this option breaks the mapping or throws a cast
							// error.
							collection.Add(MapToAnulFacturasCVDto(reader));
						}
					}

					return collection;
				}
				catch (Exception ex)
				{
					// When ExecuteReader itself fails, no reader exists to close the connection,
					// so it is closed here before the exception is wrapped and rethrown.
					command.Connection.Close();
					throw new Exception(ex.Message, ex);
				}
			}
		}

		public List<AnulaFacturaCVCabeceraDto> Sfe_VerificaFacturaSINConsultas(
			int pOpciones,
			string pSuc,
			Boolean pActivo,
			DateTime pFecha,
			int pFactura,
			string pNumDoc = "",
			int pFacturaId = 0)
		{

			using (var command = CreateCommand("[COI].[Sfe_FacturaAnuladaConsultas]"))
			{
				command.Parameters.AddWithValue("@pFecha", pFecha);
				command.Parameters.AddWithValue("@pSuc", pSuc);
				command.Parameters.AddWithValue("@pFactura", pFactura);
				command.Parameters.AddWithValue("@pNumDoc", pNumDoc);
				command.Parameters.AddWithValue("@pOpciones", pOpciones);
				command.Parameters.AddWithValue("@pActivo", pActivo);

				var collection = new List<AnulaFacturaCVCabeceraDto>();
				try
				{
					using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
					{
						while (reader.Read())
						{
							collection.Add(MapToListaVerificaCVDto(reader));
						}
					}

					return collection;
				}
				catch (Exception ex)
				{
					command.Connection.Close();
					throw new Exception(ex.Message, ex);
				}
			}
		}

		public List<AnulaFacturaCVCabeceraDto> Sfe_VerificaNotaSINConsultas(
			int pOpciones,
			string pSuc,
			Boolean pActivo,
			DateTime pFecha,
			int pFactura,
			string pNumDoc = "",
			int pFacturaId = 0)
		{

			// Queries the note procedure instead of the invoice one; the number arrives in
			// pFactura but is sent as @pNota.
			using (var command = CreateCommand("[COI].[Sfe_NotaAnuladaConsultas]"))
			{
				command.Parameters.AddWithValue("@pFecha", pFecha);
				command.Parameters.AddWithValue("@pSuc", pSuc);
				command.Parameters.AddWithValue("@pNota", pFactura);
				command.Parameters.AddWithValue("@pNumDoc", pNumDoc);
				command.Parameters.AddWithValue("@pOpciones", pOpciones);
				command.Parameters.AddWithValue("@pActivo", pActivo);

				var collection = new List<AnulaFacturaCVCabeceraDto>();
				try
				{
					using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
					{
						while (reader.Read())
						{
							collection.Add(MapToListaVerificaCVDto(reader));
						}
					}

					return collection;
				}
				catch (Exception ex)
				{
					command.Connection.Close();
					throw new Exception(ex.Message, ex);
				}
			}
		}

		public List<AnulaFacturaCVCabeceraDto> Sfe_VerificaFacturaEliminaConsultas(
			int pOpciones,
			Boolean pActivo,
			DateTime pFecha,
			int pFactura,
			string pNumDoc = "",
			int pFacturaId = 0)
		{

			// Deleted-invoice query; only date, invoice, option and active flag reach the
			// procedure, and rows use the same 37-column layout as the cancellation query.
			using (var command = CreateCommand("[COI].[Sfe_FacturaEliminadaConsultas]"))
			{
				command.Parameters.AddWithValue("@pFecha", pFecha);
				command.Parameters.AddWithValue("@pFactura", pFactura);
				command.Parameters.AddWithValue("@pOpciones", pOpciones);
				command.Parameters.AddWithValue("@pActivo", pActivo);

				var collection = new List<AnulaFacturaCVCabeceraDto>();
				try
				{
					using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
					{
						while (reader.Read())
						{
							collection.Add(MapToAnulFacturasCVDto(reader));
						}
					}

					return collection;
				}
				catch (Exception ex)
				{
					command.Connection.Close();
					throw new Exception(ex.Message, ex);
				}
			}
		}

		public List<FacturaCompraVentaDetalleDto> Sfe_FacturaDetalleAnularConsultas(
			int pOpciones,
			Boolean pActivo,
			DateTime pFecha,
			int pFactura,
			string pNumDoc = "",
			int pFacturaId = 0)
		{

			using (var command = CreateCommand("[COI].[Sfe_FacturaAnuladaConsultas]"))
			{
				command.Parameters.AddWithValue("@pFecha", pFecha);
				command.Parameters.AddWithValue("@pFactura", pFactura);
				command.Parameters.AddWithValue("@pNumDoc", pNumDoc);
				// Sends the invoice id as @pNumFacId so the procedure can return the line items
				// for that invoice.
				command.Parameters.AddWithValue("@pNumFacId", pFacturaId);
				command.Parameters.AddWithValue("@pOpciones", pOpciones);
				command.Parameters.AddWithValue("@pActivo", pActivo);

				var collection = new List<FacturaCompraVentaDetalleDto>();
				try
				{
					using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
					{
						while (reader.Read())
						{
							collection.Add(MapToFacturaDetalleCVDto(reader));
						}
					}

					return collection;
				}
				catch (Exception ex)
				{
					command.Connection.Close();
					throw new Exception(ex.Message, ex);
				}
			}
		}

		public List<FacturaEmitidaDto> Sfe_ArchivoXMLConsultas(
			int pOpciones,
			Boolean pActivo,
			DateTime pFecha,
			int pFactura,
			string pNumDoc = "",
			int pFacturaId = 0)
		{

			// Same procedure and parameters as the detail query, but the rows are read as pairs of
			// invoice id and XML text.
			using (var command = CreateCommand("[COI].[Sfe_FacturaAnuladaConsultas]"))
			{
				command.Parameters.AddWithValue("@pFecha", pFecha);
				command.Parameters.AddWithValue("@pFactura", pFactura);
				command.Parameters.AddWithValue("@pNumDoc", pNumDoc);
				command.Parameters.AddWithValue("@pNumFacId", pFacturaId);
				command.Parameters.AddWithValue("@pOpciones", pOpciones);
				command.Parameters.AddWithValue("@pActivo", pActivo);

				var collection = new List<FacturaEmitidaDto>();
				try
				{
					using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
					{
						while (reader.Read())
						{
							collection.Add(MapToFacturaXMLDto(reader));
						}
					}

					return collection;
				}
				catch (Exception ex)
				{
					command.Connection.Close();
					throw new Exception(ex.Message, ex);
				}
			}
		}

		public List<EnviaMailFacturaCVCabeceraDto> Sfe_EnviaMailFactura(
			int pOpciones,
			Boolean pActivo,
			DateTime pFecha,
			int pFactura,
			string pNumDoc = "",
			int pFacturaId = 0)
		{

			// Here the procedure answers with a ResultadoDto envelope (status, data, error
			// message) rather than invoice rows.
			using (var command = CreateCommand("[COI].[Sfe_FacturaAnuladaConsultas]"))
			{
				command.Parameters.AddWithValue("@pOpciones", pOpciones);
				command.Parameters.AddWithValue("@pActivo", pActivo);
				command.Parameters.AddWithValue("@pFecha", pFecha);
				command.Parameters.AddWithValue("@pFactura", pFactura);

				var collection = new List<ResultadoDto>();
				try
				{
					using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
					{
						while (reader.Read())
						{
							collection.Add(MapToResultDto(reader));
						}
					}
					// Only the first envelope row is used; with no rows, First throws
					// InvalidOperationException, which the catch below wraps.
					var resul = collection.First();
					// The envelope's Data string is handed to SerializarJson.DesSerializarList2 to
					// build the returned list of mail header DTOs.
					return SerializarJson.DesSerializarList2<EnviaMailFacturaCVCabeceraDto>(resul.Data);
				}
				catch (Exception ex)
				{
					command.Connection.Close();
					throw new Exception(ex.Message, ex);
				}
			}
		}

        #endregion

        #region Insert Update Anulaciones

		/// <summary>
		/// Option 1 is passed to the shared insert/update path; the first result row is returned,
		/// and an empty result makes First throw.
		/// </summary>
		public ResultadoDto Insert(AnulaFacturaDto pEntidad)
		{
			try
			{
				var data = InsertUpdate(pEntidad, 1);
				return data.First();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message, ex);
			}
		}

		/// <summary>
		/// Same as Insert but with option 2, so the same procedure decides from the option whether
		/// to update.
		/// </summary>
		public ResultadoDto Update(AnulaFacturaDto pEntidad)
		{
			try
			{
				var data = InsertUpdate(pEntidad, 2);
				return data.First();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message, ex);
			}
		}

		/// <summary>
		/// Serializes the whole entity with SerializarJson and hands the text, the procedure name
		/// and the option to the base-class InsertUpdateRepository.
		/// </summary>
		IEnumerable<ResultadoDto> InsertUpdate(AnulaFacturaDto pEntidad, int pOpciones)
		{
			var jsonCli = SerializarJson.Serializar(pEntidad);
			return InsertUpdateRepository(jsonCli, "[COI].[Sfe_FacturaAnuladaInsertUpdate]", pOpciones);
		}
        #endregion

        #region Mapers

		/// <summary>
		/// Reads ordinals 0–2 as status code, data text and error message; GetString throws on a
		/// database NULL, so the procedure must return non-null text in both columns.
		/// </summary>
		private static ResultadoDto MapToResultDto(SqlDataReader reader)
		{
			return new ResultadoDto
			{
				Success = reader.GetInt32(0),
				Data = reader.GetString(1),
				MensajeError = reader.GetString(2)
			};
		}

		/// <summary>
		/// Maps the first four columns to the emitter's tax id (as a 64-bit integer), business
		/// name, municipality and phone.
		/// </summary>
		private static Sfe_NotaCredDebCabeceraDto MapToFacturasStandardDto(SqlDataReader reader)
		{
			return new Sfe_NotaCredDebCabeceraDto
			{
				nitEmisor = reader.GetInt64(0),
				razonSocialEmisor = reader.GetString(1),
				municipio = reader.GetString(2),
				telefono = reader.GetString(3)
			};
		}

		/// <summary>
		/// Takes selected ordinals from a wide row; columns 3–6, 10–12 and others in between are
		/// skipped, and ordinal 36 must be a bit column for GetBoolean.
		/// </summary>
		private static AnulaFacturaCVCabeceraDto MapToAnulFacturasCVDto(SqlDataReader reader)
		{
			return new AnulaFacturaCVCabeceraDto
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
				Anulado = reader.GetBoolean(36)
			};
		}

		/// <summary>
		/// Reads ordinals 0–10 in order; unlike the wide mapper it fills CodigoSucursal and leaves
		/// SucursalId, Cufd, Fecha and Anulado at their defaults.
		/// </summary>
		private static AnulaFacturaCVCabeceraDto MapToListaVerificaCVDto(SqlDataReader reader)
		{
			return new AnulaFacturaCVCabeceraDto
			{
				FacturaCabeceraId = reader.GetInt32(0),
				NumeroFactura = reader.GetInt32(1),
				FechaEmision = reader.GetDateTime(2),
				NumeroDocumento = reader.GetString(3),
				NombreRazonSocial = reader.GetString(4),
				Cuf = reader.GetString(5),
				CodigoDocumentoSector = reader.GetInt32(6),
				CodigoSucursal = reader.GetInt32(7),
				MontoTotal = reader.GetDecimal(8),
				DescuentoAdicional = reader.GetDecimal(9),
				MontoTotalSujetoIva = reader.GetDecimal(10)
			};
		}

		/// <summary>
		/// Only product code, description and quantity are copied, from ordinals 2, 7 and 8 of each
		/// detail row.
		/// </summary>
		private static FacturaCompraVentaDetalleDto MapToFacturaDetalleCVDto(SqlDataReader reader)
		{
			return new FacturaCompraVentaDetalleDto
			{
				codigoProducto = reader.GetString(2),
				descripcion = reader.GetString(7),
				cantidad = reader.GetDecimal(8),
			};
		}

		/// <summary>
		/// Same column positions as MapToAnulFacturasCVDto for ordinals 0–36, plus authorization
		/// number at 37 and XML text at 38.
		/// </summary>
		private static EnviaMailFacturaCVCabeceraDto MapToEnviaMailFacturasCVDto(SqlDataReader reader)
		{
			return new EnviaMailFacturaCVCabeceraDto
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
				xml = reader.GetString(38),
			};
		}

		/// <summary>
		/// Expects exactly the invoice id at ordinal 0 and non-null XML text at ordinal 1.
		/// </summary>
		private static FacturaEmitidaDto MapToFacturaXMLDto(SqlDataReader reader)
		{
			return new FacturaEmitidaDto
			{
				FacturaCabeceraId = reader.GetInt32(0),
				xml = reader.GetString(1),
			};
		}
        #endregion
	}
}
