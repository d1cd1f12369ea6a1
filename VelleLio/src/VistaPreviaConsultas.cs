using System;
using System.Data;
using CommonClass;
using BusinessLogic;
using DataAccessLayer;

namespace VelleLio
{
    /// <summary>
    /// Consultas que solo las vistas previas del menú de ventas piden a los controladores de
    /// inicio de facturación y del menú (MenuVentaVistaPrevia, MenuVentasVistaPrevia,
    /// MenuVentaVistaPreviaHeladeria).
    /// </summary>
    public static class VistaPreviaConsultas
    {
        private static DataTable Consulta(string procedimiento, params object[] parametros)
        {
            DAL dal = new DAL(procedimiento);
            for (int i = 0; i < parametros.Length; i += 2)
                dal.AgregarParametro((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return dal.RealizarConsulta(new ConexionBDCOI().Cadena());
        }

        /// <summary>Dosificaciones de la sucursal para la factura de prueba: NUM_AUTORIZACION, EMPRESA, NIT.</summary>
        public static DataTable ObtieneDosificacionMEnuVentas(this InicioFacturacionControlador controlador, string codSucursal)
        {
            return Consulta("[COI].[OBTIENE_DOSIFICACION_MENU_VENTAS]", "@CodSucursal", codSucursal);
        }

        /// <summary>Productos que factura otra empresa: COD_PRODUCTO, EMPRESA, NIT.</summary>
        public static DataTable ObtieneProductosEmpresas(this InicioFacturacionControlador controlador)
        {
            return Consulta("[COI].[OBTIENE_PRODUCTOS_EMPRESAS]");
        }

        /// <summary>El producto del menú de la heladería con su precio (mismas columnas que ConsultaProductos).</summary>
        public static DataTable ConsultaProductosHeladeria(this MenuVentasControlador controlador, string codProducto)
        {
            return Consulta("[COI].[CONSULTA_PRODUCTOS_HELADERIA]", "@CodProducto", codProducto);
        }

        /// <summary>[0] si el botón del menú de la heladería abre un combo.</summary>
        public static DataTable ObtieneComboMenuVentasHeladeria(this MenuVentasControlador controlador, string codHijo)
        {
            return Consulta("[COI].[OBTIENE_COMBO_MENU_VENTAS]", "@CodHijo", codHijo, "@Heladeria", true);
        }
    }
}
