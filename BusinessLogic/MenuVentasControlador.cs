using System;
using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Menú de ventas de la sucursal: botones del menú, productos con sus precios, combos,
    /// sabores e insumos de las recetas.
    /// </summary>
    public class MenuVentasControlador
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
        /// Las verificaciones devuelven una sola columna cuando el producto pasa, y el código y el
        /// nombre del producto cuando no pasa (así las lee la pantalla de venta).
        /// </summary>
        private DataTable Verificacion(string procedimiento, string codProducto)
        {
            DataTable dt = Consulta(procedimiento, "@CodProducto", codProducto);
            if (dt.Rows.Count > 0 && Convert.ToBoolean(dt.Rows[0]["VALIDO"]))
            {
                DataTable ok = new DataTable();
                ok.Columns.Add("VALIDO", typeof(bool));
                ok.Rows.Add(true);
                return ok;
            }
            DataTable error = new DataTable();
            error.Columns.Add("COD_PRODUCTO");
            error.Columns.Add("ARTICULO");
            error.Rows.Add(codProducto, dt.Rows.Count > 0 ? dt.Rows[0]["ARTICULO"] : "");
            return error;
        }

        /// <summary>Botones del menú: [0] texto, [1] padre, [2] hijo, [4] activo, [8]/[11] producto local/para llevar, [10] imagen.</summary>
        public DataTable ObtieneTablaMenuVentas()
        {
            return Consulta("[COI].[OBTIENE_TABLA_MENU_VENTAS]", "@Heladeria", false);
        }

        public DataTable ObtieneTablaMenuVentasHeladeriaAgencia()
        {
            return Consulta("[COI].[OBTIENE_TABLA_MENU_VENTAS]", "@Heladeria", true);
        }

        /// <summary>Servidor de las imágenes del menú.</summary>
        public DataTable ObtieneServidor()
        {
            return Consulta("[COI].[OBTIENE_SERVIDOR]");
        }

        public DataTable ConsultaProductos(string codProducto)
        {
            return Consulta("[COI].[CONSULTA_PRODUCTOS]", "@CodProducto", codProducto, "@CodCliente", "");
        }

        /// <summary>Producto con el tercer precio del cliente del vale o del empleado.</summary>
        public DataTable ConsultaProductos3erPrecio(string codProducto, string codCliente)
        {
            return Consulta("[COI].[CONSULTA_PRODUCTOS]", "@CodProducto", codProducto, "@CodCliente", codCliente);
        }

        public DataTable ConsultaProductoServicios(string codProducto, bool servicios)
        {
            return Consulta("[COI].[CONSULTA_PRODUCTO_SERVICIOS]", "@CodProducto", codProducto, "@Servicios", servicios);
        }

        /// <summary>Presentaciones mayorista y unitaria del producto (CANT1 UNI1 CANT2 UNI2 PRECIO PRECIO_DETALLE ICE).</summary>
        public DataTable ObtenerDetalle(string codProducto)
        {
            return Consulta("[COI].[OBTIENE_DETALLE_PRODUCTO]", "@CodProducto", codProducto);
        }

        public DataTable ObtieneCajeroNroHabilitacion(string codUsuario, string codSucursal)
        {
            return Consulta("[COI].[OBTIENE_CAJERO_NRO_HABILITACION]", "@CodUsuario", codUsuario, "@CodSucursal", codSucursal);
        }

        public DataTable ObtieneCantidadSaboresMenuVentas(string codProducto)
        {
            return Consulta("[COI].[OBTIENE_CANTIDAD_SABORES_MENU_VENTAS]", "@CodProducto", codProducto);
        }

        public DataTable ObtieneCodigoBarra(string codigoBarra, string codSucursal)
        {
            return Consulta("[COI].[OBTIENE_CODIGO_BARRA]", "@CodigoBarra", codigoBarra, "@CodSucursal", codSucursal);
        }

        public DataTable ObtieneCodigodeProducto(string articulo)
        {
            return Consulta("[COI].[OBTIENE_CODIGO_DE_PRODUCTO]", "@Articulo", articulo);
        }

        /// <summary>[0] si el botón abre un combo ("True"/"False").</summary>
        public DataTable ObtieneComboMenuVentas(string codHijo)
        {
            return Consulta("[COI].[OBTIENE_COMBO_MENU_VENTAS]", "@CodHijo", codHijo, "@Heladeria", false);
        }

        public DataTable ObtieneComboMenuVentasHeladeriaAgencia(string codHijo)
        {
            return Consulta("[COI].[OBTIENE_COMBO_MENU_VENTAS]", "@CodHijo", codHijo, "@Heladeria", true);
        }

        /// <summary>[0] 1 si el botón abre un combo especial.</summary>
        public DataTable ObtieneComboEspecialMenuVentas(string codHijo)
        {
            return Consulta("[COI].[OBTIENE_COMBO_ESPECIAL_MENU_VENTAS]", "@CodHijo", codHijo);
        }

        public DataTable ObtieneComboNivelMenuVentas(string codHijo)
        {
            return Consulta("[COI].[OBTIENE_COMBO_NIVEL_MENU_VENTAS]", "@CodHijo", codHijo);
        }

        public DataTable ObtieneComboSaboresMenuVentas(string codHijo)
        {
            return Consulta("[COI].[OBTIENE_COMBO_SABORES_MENU_VENTAS]", "@CodHijo", codHijo);
        }

        /// <summary>Receta del producto; 0 si no tiene.</summary>
        public int ObtieneIdReceta(string codProducto)
        {
            DataTable dt = Consulta("[COI].[OBTIENE_ID_RECETA]", "@CodProducto", codProducto);
            return dt.Rows.Count > 0 ? Convert.ToInt32(dt.Rows[0][0]) : 0;
        }

        /// <summary>Insumos de la receta para la cantidad, solo si todos alcanzan en la sucursal.</summary>
        public DataTable ObtieneInsumosNecesarios(double cantidad, string codProducto, string codSucursal)
        {
            return Consulta("[COI].[OBTIENE_INSUMOS_NECESARIOS]", "@Cantidad", cantidad, "@CodProducto", codProducto, "@CodSucursal", codSucursal);
        }

        /// <summary>La misma consulta para varios productos a la vez (JSON de COD_PRODUCTO/CANTIDAD).</summary>
        public DataTable ObtieneInsumosNecesarios2(string json, string codSucursal)
        {
            return Consulta("[COI].[OBTIENE_INSUMOS_NECESARIOS2]", "@Json", json, "@CodSucursal", codSucursal);
        }

        /// <summary>Insumos que no alcanzan: [2] insumo, CANTIDAD necesaria, CANTSALDO en stock.</summary>
        public DataTable ObtieneInsumosFaltantes(double cantidad, string codProducto, string codSucursal)
        {
            return Consulta("[COI].[OBTIENE_INSUMOS_FALTANTES]", "@Cantidad", cantidad, "@CodProducto", codProducto, "@CodSucursal", codSucursal);
        }

        public DataTable ObtieneInsumosFaltantes2(string json, string codSucursal)
        {
            return Consulta("[COI].[OBTIENE_INSUMOS_FALTANTES2]", "@Json", json, "@CodSucursal", codSucursal);
        }

        /// <summary>Insumos de la receta para la cantidad, alcancen o no: [1] insumo, [2] cantidad.</summary>
        public DataTable ObtieneInsumosNecesariosSinCondicion(double cantidad, string codProducto)
        {
            return Consulta("[COI].[OBTIENE_INSUMOS_NECESARIOS_SIN_CONDICION]", "@Cantidad", cantidad, "@CodProducto", codProducto);
        }

        /// <summary>Componentes del pack con su precio: [1] insumo, [2] cantidad, [4] precio, [5] cobrado, [6] código SAP.</summary>
        public DataTable ObtieneInsumosNecesariosPrecioPackSinCondicion(double cantidad, string codProducto)
        {
            return Consulta("[COI].[OBTIENE_INSUMOS_PRECIO_PACK]", "@Cantidad", cantidad, "@CodProducto", codProducto);
        }

        /// <summary>Devuelve al saldo de insumos lo que la receta usó para la cantidad.</summary>
        public bool IncrementainsumosdeStockInsumoSaldoActual(double cantidad, string codProducto)
        {
            DAL dal = new DAL("[COI].[INCREMENTA_INSUMOS_SALDO_ACTUAL]");
            dal.AgregarParametro("@Cantidad", cantidad);
            dal.AgregarParametro("@CodProducto", codProducto);
            return dal.EjecutarStoreProcedure(conexion.Cadena());
        }

        public DataTable VerificaProductoExiste(string codProducto)
        {
            return Consulta("[COI].[VERIFICA_PRODUCTO_EXISTE]", "@CodProducto", codProducto);
        }

        public DataTable VerificaProductoActivo(string codProducto)
        {
            return Verificacion("[COI].[VERIFICA_PRODUCTO_ACTIVO]", codProducto);
        }

        public DataTable VerificaProductoSinPrecio(string codProducto)
        {
            return Verificacion("[COI].[VERIFICA_PRODUCTO_SIN_PRECIO]", codProducto);
        }

        public DataTable VerificaActivoPrecioDetalle(string codProducto)
        {
            return Verificacion("[COI].[VERIFICA_ACTIVO_PRECIO_DETALLE]", codProducto);
        }

        /// <summary>[0] si la empresa que factura el producto tiene dosificación activa, [1] la empresa.</summary>
        public DataTable VerificaDosifiProducto(string codProducto)
        {
            return Consulta("[COI].[VERIFICA_DOSIFI_PRODUCTO]", "@CodProducto", codProducto);
        }

        /// <summary>[0] si la empresa del producto está activa, [1] la empresa.</summary>
        public DataTable VerificaEmpresaActivaProducto(string codProducto)
        {
            return Consulta("[COI].[VERIFICA_EMPRESA_ACTIVA_PRODUCTO]", "@CodProducto", codProducto);
        }

        public DataTable VerificaServiciosExiste(string codProducto, bool servicios)
        {
            return Consulta("[COI].[VERIFICA_PRODUCTO_EXISTE]", "@CodProducto", codProducto);
        }

        /// <summary>
        /// Al revés que los productos: dos columnas (código y descripción) si el servicio está
        /// activo; si no, una tercera columna con el estado.
        /// </summary>
        public DataTable VerificaServicioActivo(string codProducto, bool servicios)
        {
            DataTable dt = Consulta("[COI].[VERIFICA_PRODUCTO_ACTIVO]", "@CodProducto", codProducto);
            DataTable resultado = new DataTable();
            resultado.Columns.Add("COD_PRODUCTO");
            resultado.Columns.Add("ARTICULO");
            bool activo = dt.Rows.Count > 0 && Convert.ToBoolean(dt.Rows[0]["VALIDO"]);
            if (!activo)
                resultado.Columns.Add("ACTIVO", typeof(bool));
            DataRow fila = resultado.NewRow();
            fila[0] = codProducto;
            fila[1] = dt.Rows.Count > 0 ? dt.Rows[0]["ARTICULO"] : "";
            if (!activo)
                fila[2] = false;
            resultado.Rows.Add(fila);
            return resultado;
        }
    }
}
