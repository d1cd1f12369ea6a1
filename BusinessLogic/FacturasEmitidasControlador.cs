using System;
using System.Data;
using CommonClass;
using CommonClass.Json;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Facturas ya emitidas: anulación, eliminación del registro, reimpresión de la última y vales QR.
    /// </summary>
    public class FacturasEmitidasControlador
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

        /// <summary>La factura no anulada del turno actual (o de uno pasado): ID_FACTUR, FACTURA, FECHA, NOMBRE, NIT, TOTAL.</summary>
        public DataTable ObtieneFacturaAnular(string codUsuario, int factura, bool turnoActual)
        {
            return Consulta("[COI].[OBTIENE_FACTURA_ANULAR]", "@CodUsuario", codUsuario, "@Factura", factura, "@TurnoActual", turnoActual);
        }

        /// <summary>Anula la factura o, con elimina, borra su registro.</summary>
        public bool AnulaFactura(int idFactur, string codUsuario, string motivo, bool elimina)
        {
            return Ejecuta("[COI].[ANULA_FACTURA]", "@IdFactur", idFactur, "@CodUsuario", codUsuario, "@Motivo", motivo, "@Elimina", elimina);
        }

        /// <summary>La factura electrónica del día: FACTURACABECERAID, SUCURSALID, CUF, NOMBRERAZONSOCIAL, MONTOTOTAL.</summary>
        public DataTable ObtieneFacturaSfeAnular(int factura, DateTime fecha)
        {
            return Consulta("[COI].[OBTIENE_FACTURA_SFE_ANULAR]", "@Factura", factura, "@Fecha", fecha);
        }

        /// <summary>Última factura del cajero: [0] id, [1] número, [2] fecha, [3] nombre, [4] NIT, [5] total, [6] autorización o CUF.</summary>
        public DataTable ObtieneUltimaFacturaCajero(string codUsuario, bool sfe)
        {
            return Consulta("[COI].[OBTIENE_ULTIMA_FACTURA_CAJERO]", "@CodUsuario", codUsuario, "@Sfe", sfe);
        }

        /// <summary>[0] descripción, [1] cantidad, [2] importe.</summary>
        public DataTable ObtieneDetalleUltimaFactura(int id, bool sfe)
        {
            return Consulta("[COI].[OBTIENE_DETALLE_ULTIMA_FACTURA]", "@Id", id, "@Sfe", sfe);
        }

        /// <summary>El vale QR si aún se puede canjear, con las columnas de GridValeVigente.</summary>
        public DataTable ObtieneValeQR(string codValeQr)
        {
            return Consulta("[COI].[OBTIENE_VALE_QR]", "@CodValeQr", codValeQr);
        }
    }
}
