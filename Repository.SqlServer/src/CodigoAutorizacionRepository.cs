/*
 * Looks up and stores authorization codes through SQL Server stored procedures. Each lookup
 * returns at most one ResultadoDto. The three query methods share one shape: each passes
 * @pBusqueda and @pOpciones to its own procedure, maps every row with the inherited
 * MapToResultadoDto, and returns the first row or null. The write methods serialize a single
 * CodigoAutorizacionDto to JSON through a private helper, and each helper names its own procedure.
 * The helper forwards the string and an option value to InsertUpdateRepository, and the write
 * method keeps only the first result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Repository.Interfaces;
using System.Data.SqlClient;
using DataAccessLayer.Pocos;
using CommonClass.Json;
using Newtonsoft.Json;

namespace Repository.SqlServer
{
    public class CodigoAutorizacionRepository : Repository, ICodigoAutorizacionRepository
    {
        public ResultadoDto Consultas(int pOpciones, string pBusqueda)
        {
            // This lookup targets a dbo-schema procedure while the other two use COI. None of the
            // three sends an active flag, only the search text and the option.
            using (var cmd = CreateCommand("[dbo].[paSSIS_CodigoAutorizaWebApiConsultas]"))
            {
                cmd.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                cmd.Parameters.AddWithValue("@pOpciones", pOpciones);

                var lista = new List<ResultadoDto>();
                try
                {
                    using (var res = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (res.Read())
                        {
                            lista.Add(MapToResultadoDto(res));
                        }
                    }
                    // Every row is read and mapped before the first is taken, so a multi-row
                    // result is still read in full. No rows yields null rather than an exception.
                    return lista.FirstOrDefault();
                }
                catch (Exception ex)
                {
                    // This runs when ExecuteReader or a row mapping throws. Closing here covers
                    // the case where ExecuteReader failed and no reader was created to close the
                    // connection. The error is rethrown as a plain Exception wrapping the
                    // original.
                    cmd.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }
        public ResultadoDto ConsultasRepCentral(int pOpciones, string pBusqueda)
        {
            // Same flow as Consultas, but against [COI].[CodigoAutorizacionReporteConsultas].
            using (var cmd = CreateCommand("[COI].[CodigoAutorizacionReporteConsultas]"))
            {
                cmd.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                cmd.Parameters.AddWithValue("@pOpciones", pOpciones);

                var lista = new List<ResultadoDto>();
                try
                {
                    using (var res = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (res.Read())
                        {
                            lista.Add(MapToResultadoDto(res));
                        }
                    }
                    // Returns null when the report procedure yields no row.
                    return lista.FirstOrDefault();
                }
                catch (Exception ex)
                {
                    cmd.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        public ResultadoDto VerificaCodigoSucursal(int pOpciones, string pBusqueda)
        {
            // Same flow again, against [COI].[VerificaCodigoConsultas]. Callers must handle a null
            // result when no row comes back.
            using (var cmd = CreateCommand("[COI].[VerificaCodigoConsultas]"))
            {
                cmd.Parameters.AddWithValue("@pBusqueda", pBusqueda);
                cmd.Parameters.AddWithValue("@pOpciones", pOpciones);

                var lista = new List<ResultadoDto>();
                try
                {
                    using (var res = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (res.Read())
                        {
                            lista.Add(MapToResultadoDto(res));
                        }
                    }
                    return lista.FirstOrDefault();
                }
                catch (Exception ex)
                {
                    cmd.Connection.Close();
                    throw new Exception(ex.Message, ex);
                }
            }
        }


        public ResultadoDto InsertaCodigoAutorizacion(CodigoAutorizacionDto pEntidad)
        {
            try
            {
                // This goes through InsertCodigo, not InsertUpdate, so the record reaches
                // [COI].[CODIGO_AUTORIZACION_ADD]. First throws on an empty result, and the catch
                // rewraps it.
                var result = InsertCodigo(pEntidad, OpcionesUpdate.Insert);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Passes OpcionesUpdate.Update to the insert/update procedure, so the
        /// procedure receives the update option value for this call.
        /// </summary>
        public ResultadoDto UpdateCodigoAutorizacion(CodigoAutorizacionDto pEntidad)
        {
            // This method goes through InsertUpdate and so reaches the dbo insert/update
            // procedure. The two insert methods use their own COI add procedures instead.
            try
            {
                var result = InsertUpdate(pEntidad, OpcionesUpdate.Update);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }


        public ResultadoDto InsertaCodigoAutorizacionSuc(CodigoAutorizacionDto pEntidad)
        {
            try
            {
                // The insert option is sent to the branch-level add procedure through
                // InsertCodigoSuc. Only the first result row is kept.
                var result = InsertCodigoSuc(pEntidad, OpcionesUpdate.Insert);
                return result.First();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }


        //CODIGO 
        private IEnumerable<ResultadoDto> InsertCodigo(CodigoAutorizacionDto pEntidad, int pOpciones)
        {
            // A null entity is sent as an empty string instead of being serialized, so the call
            // still reaches the procedure rather than failing here.
            var holderAsString = (pEntidad == null) ? "" : SerializarJson.Serializar<CodigoAutorizacionDto>(pEntidad);

            return InsertUpdateRepository(holderAsString, "[COI].[CODIGO_AUTORIZACION_ADD]", pOpciones);
        }

        //CODIGO SUCURSAL
        private IEnumerable<ResultadoDto> InsertCodigoSuc(CodigoAutorizacionDto pEntidad, int pOpciones)
        {
            // Same null handling as InsertCodigo; only the procedure name differs.
            var holderAsString = (pEntidad == null) ? "" : SerializarJson.Serializar<CodigoAutorizacionDto>(pEntidad);

            return InsertUpdateRepository(holderAsString, "[COI].[CODIGO_AUTORIZACION_SUC_ADD]", pOpciones);
        }

        //CODIGO_AUTORIZACION
        private IEnumerable<ResultadoDto> InsertUpdate(CodigoAutorizacionDto pEntidad, int pOpciones)
        {
            // Same null handling as the other helpers. pOpciones is passed through unchanged, and
            // its only caller supplies OpcionesUpdate.Update.
            var holderAsString = (pEntidad == null) ? "" : SerializarJson.Serializar<CodigoAutorizacionDto>(pEntidad);

            return InsertUpdateRepository(holderAsString, "[dbo].[paSSIS_CodigoAutorizaWebApiInsertUpdate]", pOpciones);
        }
    }
}
