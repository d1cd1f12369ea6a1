using System;
using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Lo que la pantalla del garzón (CamFacturacionMesas) llama de MenuVentasControlador con la
    /// sección de consumo de la mesa: el menú y los productos de esa sección. MenuVentasControlador
    /// no es partial, por eso van como métodos de extensión con el mismo llamado.
    /// </summary>
    public static class CamMenuVentasControlador
    {
        private static DataTable Consulta(string procedimiento, params object[] parametros)
        {
            DAL dal = new DAL(procedimiento);
            for (int i = 0; i < parametros.Length; i += 2)
                dal.AgregarParametro((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return dal.RealizarConsulta(new ConexionBDCOI().Cadena());
        }

        /// <summary>Los botones del menú (como ObtieneTablaMenuVentas) con los productos de la sección.</summary>
        public static DataTable ObtieneTablaMenuVentas(this MenuVentasControlador c, int seccion)
        {
            return Consulta("[COI].[OBTIENE_TABLA_MENU_VENTAS_SECCION]", "@Seccion", seccion);
        }

        /// <summary>
        /// Una sola columna si el producto se vende en la sección; si no, [0] código y [1] artículo
        /// para el mensaje.
        /// </summary>
        public static DataTable VerificaProductoSeccion(this MenuVentasControlador c, string codProducto, int seccion)
        {
            DataTable dt = Consulta("[COI].[VERIFICA_PRODUCTO_SECCION]", "@CodProducto", codProducto, "@Seccion", seccion);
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
    }
}
