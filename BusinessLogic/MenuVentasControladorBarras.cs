using System;
using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Lo que la venta por código de barras (FacturacionBarras) llama de MenuVentasControlador y
    /// que el controlador no tiene. MenuVentasControlador no es partial, por eso van como métodos
    /// de extensión con el mismo llamado. El producto de un código leído lo da
    /// MenuVentasControlador.ObtieneCodigoBarra(codigoBarra, codSucursal).
    /// </summary>
    public static class MenuVentasControladorBarras
    {
        /// <summary>Código de barras del producto ("" si no tiene).</summary>
        public static string ObtieneCodigoBarra(this MenuVentasControlador menu, string codProducto)
        {
            DAL dal = new DAL("[COI].[OBTIENE_CODIGO_BARRA_PRODUCTO]");
            dal.AgregarParametro("@CodProducto", codProducto);
            DataTable dt = dal.RealizarConsulta(new ConexionBDCOI().Cadena());
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
        }
    }
}
