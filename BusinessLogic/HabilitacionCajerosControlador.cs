using System;
using System.Data;
using CommonClass;
using CommonClass.Json;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Habilitación de los cajeros: cierres de caja pendientes, conteo de la mañana, atención de mesas y anticipos de caja.
    /// </summary>
    public class HabilitacionCajerosControlador
    {
        ConexionBDCOI conexion = new ConexionBDCOI();

        private DataTable Consulta(string procedimiento, params object[] parametros)
        {
            DAL dal = new DAL(procedimiento);
            for (int i = 0; i < parametros.Length; i += 2)
                dal.AgregarParametro((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return dal.RealizarConsulta(conexion.Cadena());
        }

        private bool Ejecuta(string procedimiento, params object[] parametros)
        {
            DAL dal = new DAL(procedimiento);
            for (int i = 0; i < parametros.Length; i += 2)
                dal.AgregarParametro((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return dal.EjecutarStoreProcedure(conexion.Cadena());
        }

        /// <summary>Habilitaciones del usuario de días anteriores sin cierre: [0] número, [1] fecha, [2] turno, [3] usuario.</summary>
        public DataTable verificaUltimaFacturaEmitida(string codUsuario, bool mostrador)
        {
            return Consulta("[COI].[VERIFICA_ULTIMA_FACTURA_EMITIDA]", "@CodUsuario", codUsuario, "@Mostrador", mostrador);
        }

        /// <summary>Cajeros con la caja abierta: FECHA_HORA, TURNO, USUARIO.</summary>
        public DataTable obtieneCajerosSinCierreCaja(string codSucursal, string codUsuario)
        {
            return Consulta("[COI].[OBTIENE_CAJEROS_SIN_CIERRE_CAJA]", "@CodSucursal", codSucursal, "@CodUsuario", codUsuario);
        }

        /// <summary>[0] "1" si el conteo de la mañana es obligatorio, [1] filas del conteo de hoy.</summary>
        public DataTable VerificaExistenciaManana()
        {
            return Consulta("[COI].[VERIFICA_EXISTENCIA_MANANA]");
        }

        /// <summary>Si la habilitación abierta del cajero atiende mesas.</summary>
        public bool verificaCajeroEnMesa(string codUsuario)
        {
            DataTable dt = Consulta("[COI].[VERIFICA_CAJERO_EN_MESA]", "@CodUsuario", codUsuario);
            return dt.Rows.Count > 0 && Convert.ToBoolean(dt.Rows[0][0]);
        }

        /// <summary>Registra un anticipo de caja; devuelve [0] su número (sin filas si el cajero no está habilitado).</summary>
        public DataTable InsertaAnticipo(string codUsuario, double monto, string concepto)
        {
            return Consulta("[COI].[INSERTA_ANTICIPO]", "@CodUsuario", codUsuario, "@Monto", monto, "@Concepto", concepto);
        }
    }
}
