using System;
using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Mesas del local con cuentas por cobrar (pedidos enviados a cocina y aún no facturados).
    /// </summary>
    public class CamVentasLocalControlador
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
        /// Cuentas abiertas de la mesa (0: de todas): MESA, COMANDA, MONTO, FECHA_HORA_REGISTRO,
        /// CUENTA. enCobro marca la mesa como tomada por el cajero (false la suelta al salir).
        /// </summary>
        public DataTable ObtieneListadoMesasFacturar(int mesa, bool enCobro)
        {
            return Consulta("[COI].[OBTIENE_LISTADO_MESAS_FACTURAR]", "@Mesa", mesa, "@EnCobro", enCobro);
        }

        /// <summary>
        /// Productos de una cuenta de la mesa: CODIGO, CANTIDAD, ARTICULO, PRECIOUNIT, PRECIO, MESA,
        /// COMANDA, FACTURA, CUENTA.
        /// </summary>
        public DataTable GridProductosPedidoCuenta(int mesa, int cuenta)
        {
            return Consulta("[COI].[GRID_PRODUCTOS_PEDIDO_CUENTA]", "@Mesa", mesa, "@Cuenta", cuenta);
        }
    }
}
