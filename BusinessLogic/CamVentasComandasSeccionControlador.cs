using System;
using System.Data;
using CommonClass;
using CommonClass.Json;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Pantalla de la sección del garzón (CamFrmVentasComandasSeccion) y envío del pedido de la mesa
    /// a cocina desde CamFacturacionMesas.
    /// </summary>
    public class CamVentasComandasSeccionControlador
    {
        ConexionBDCOI conexion = new ConexionBDCOI();

        private DataTable Consulta(string procedimiento, params object[] parametros)
        {
            DAL dal = new DAL(procedimiento);
            for (int i = 0; i < parametros.Length; i += 2)
                dal.AgregarParametro((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return dal.RealizarConsulta(conexion.Cadena());
        }

        /// <summary>
        /// Guarda el pedido de la mesa (filas de REGISTRO_MESA_TEMP) en la cuenta abierta de la mesa
        /// o en una nueva. Devuelve [0] cuenta, [1] mesa, [2] comanda.
        /// </summary>
        public DataTable InsertaRegistroMesa(DataTable registro, string numAutorizacion, int mesa)
        {
            return Consulta("[COI].[INSERTA_REGISTRO_MESA]", "@Registro", SerializarJson.Serializar(registro),
                "@NumAutorizacion", numAutorizacion, "@Mesa", mesa);
        }

        /// <summary>Salón y sección de consumo de la mesa: MESA, COD_SALON, NOMBRE_SALON, COD_SECCION, NOMBRE_SECCION.</summary>
        public DataTable ObtieneSalonMesa(int mesa)
        {
            return Consulta("[COI].[OBTIENE_SALON_MESA]", "@Mesa", mesa);
        }
    }
}
