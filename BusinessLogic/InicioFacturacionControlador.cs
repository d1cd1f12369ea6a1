using System;
using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Inicio de la facturación: dosificaciones vigentes, habilitación y terminal del cajero,
    /// cotización del dólar, número de factura y empresa que factura cada producto.
    /// </summary>
    public class InicioFacturacionControlador
    {
        ConexionBDCOI conexion = new ConexionBDCOI();

        private DataTable Consulta(string procedimiento, params object[] parametros)
        {
            DAL dal = new DAL(procedimiento);
            for (int i = 0; i < parametros.Length; i += 2)
                dal.AgregarParametro((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return dal.RealizarConsulta(conexion.Cadena());
        }

        /// <summary>Dosificaciones vigentes de la sucursal (EMPRESA, NIT, NUM_AUTORIZACION, FACTURA, ACTECONOM); con cafc, las de contingencia.</summary>
        public DataTable ObtieneDosificacion(string codSucursal, bool cafc)
        {
            return Consulta("[COI].[OBTIENE_DOSIFICACION]", "@CodSucursal", codSucursal, "@Cafc", cafc);
        }

        /// <summary>Las mismas dosificaciones con el siguiente número de factura de cada una.</summary>
        public DataTable ObtieneDosificacionNueva(string codSucursal)
        {
            return Consulta("[COI].[OBTIENE_DOSIFICACION]", "@CodSucursal", codSucursal, "@Cafc", false);
        }

        /// <summary>La habilitación abierta del cajero; sin filas, el cajero no está habilitado.</summary>
        public DataTable ObtieneInicioFacturacion(string codUsuario, bool atencionMesa)
        {
            return Consulta("[COI].[OBTIENE_INICIO_FACTURACION]", "@CodUsuario", codUsuario, "@AtencionMesa", atencionMesa);
        }

        /// <summary>[0] terminal en la que el cajero abrió la venta ("" si todavía en ninguna).</summary>
        public DataTable VerificaTerminalCajeros(string codUsuario, string codSucursal)
        {
            return Consulta("[COI].[VERIFICA_TERMINAL_CAJEROS]", "@CodUsuario", codUsuario, "@CodSucursal", codSucursal);
        }

        public bool InsertaTerminalCajeros(string codUsuario, string codSucursal, string terminal)
        {
            DAL dal = new DAL("[COI].[INSERTA_TERMINAL_CAJEROS]");
            dal.AgregarParametro("@CodUsuario", codUsuario);
            dal.AgregarParametro("@CodSucursal", codSucursal);
            dal.AgregarParametro("@Terminal", terminal);
            return dal.EjecutarStoreProcedure(conexion.Cadena());
        }

        public bool LimpiaProductosAcumulados(string codUsuario)
        {
            DAL dal = new DAL("[COI].[LIMPIA_PRODUCTOS_ACUMULADOS]");
            dal.AgregarParametro("@CodUsuario", codUsuario);
            return dal.EjecutarStoreProcedure(conexion.Cadena());
        }

        /// <summary>Última cotización del dólar: [0] fecha, [1] compra, [2] venta.</summary>
        public DataTable ObtieneUltimaCotizacionDolar()
        {
            return Consulta("[COI].[OBTIENE_ULTIMA_COTIZACION_DOLAR]");
        }

        /// <summary>Siguiente número de factura de la dosificación (sin avanzarlo cuando consulta es true).</summary>
        public string ObtieneNumFactura(string codSucursal, string numAutorizacion, bool consulta)
        {
            DataTable dt = Consulta("[COI].[OBTIENE_NUM_FACTURA]", "@CodSucursal", codSucursal, "@NumAutorizacion", numAutorizacion, "@Consulta", consulta);
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
        }

        /// <summary>Empresa que factura el producto.</summary>
        public string CheckNombreEmrpesa(string codProducto)
        {
            DataTable dt = Consulta("[COI].[OBTIENE_EMPRESA_PRODUCTO]", "@CodProducto", codProducto);
            return dt.Rows.Count > 0 ? dt.Rows[0]["EMPRESA"].ToString() : "";
        }

        /// <summary>
        /// El producto se puede vender: es de la empresa de la sucursal, o de otra empresa con la
        /// facturación a terceros activa.
        /// </summary>
        public bool validaProductoTerceros(string codProducto)
        {
            DataTable dt = Consulta("[COI].[VALIDA_PRODUCTO_TERCEROS]", "@CodProducto", codProducto);
            return dt.Rows.Count > 0 && Convert.ToBoolean(dt.Rows[0][0]);
        }
    }
}
