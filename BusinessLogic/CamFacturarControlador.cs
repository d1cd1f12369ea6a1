using System;
using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Lo que las pantallas del garzón (CamFacturarExpress, CamFrmFacturarMesa) llaman de
    /// FacturarControlador y este no tiene. FacturarControlador no es partial, por eso van como
    /// métodos de extensión con el mismo llamado.
    /// </summary>
    public static class CamFacturarControlador
    {
        private static DataTable Consulta(string procedimiento, params object[] parametros)
        {
            DAL dal = new DAL(procedimiento);
            for (int i = 0; i < parametros.Length; i += 2)
                dal.AgregarParametro((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return dal.RealizarConsulta(new ConexionBDCOI().Cadena());
        }

        /// <summary>
        /// La venta express sin pago QR ni delivery ni empleado institucional y sin mesa: la misma
        /// grabación que InsertaFactur.
        /// </summary>
        public static DataTable InsertaFactur(this FacturarControlador c, DataTable factur, DataTable facturDetalle, string numAutorizacion,
            string codSucursal, double total, string nit, bool vale, DataTable materialUsoProduccion, DataTable estadisticaPresas,
            int numComanda, int numPedidoDelivery, DataTable comboEspecial, DataTable precioDetalle)
        {
            return c.InsertaFactur(factur, facturDetalle, numAutorizacion, codSucursal, total, nit, vale, materialUsoProduccion,
                estadisticaPresas, numComanda, numPedidoDelivery, comboEspecial, precioDetalle, false, false, "", null);
        }

        /// <summary>[0] siguiente número de factura de la dosificación.</summary>
        public static DataTable ObtieneNumFactura(this FacturarControlador c, string numAutorizacion, string codSucursal)
        {
            return Consulta("[COI].[OBTIENE_NUM_FACTURA]", "@CodSucursal", codSucursal, "@NumAutorizacion", numAutorizacion, "@Consulta", true);
        }

        /// <summary>Última factura emitida en la habilitación del cajero (ninguna fila: ninguna emitida).</summary>
        public static DataTable ObtieneUltimaFacturaCajeroSFE(this FacturarControlador c, int nroHabilitacionCajero)
        {
            return Consulta("[COI].[OBTIENE_ULTIMA_FACTURA_CAJERO_SFE]", "@NroHabilitacionCajero", nroHabilitacionCajero);
        }

        private static object Json(DataTable tabla)
        {
            return tabla == null ? (object)DBNull.Value : CommonClass.Json.SerializarJson.Serializar(tabla);
        }

        /// <summary>
        /// Los vales canjeados con factura quedan anotados también en la central (con el COI de la
        /// empresa y el servidor de la sucursal). [0] cantidad de vales.
        /// </summary>
        public static DataTable ModificaValesConFacturaCentral(this FacturarControlador c, DataTable vales, DataTable valesQR, string coi, string servidor)
        {
            return Consulta("[COI].[MODIFICA_VALES_CON_FACTURA_CENTRAL]", "@Vales", Json(vales), "@ValesQR", Json(valesQR), "@Coi", coi, "@Servidor", servidor);
        }

        /// <summary>Servidor de base de datos de la sucursal.</summary>
        public static string ObtieneServidorSucursal(this SucursalesControlador c)
        {
            DataTable dt = Consulta("[COI].[OBTIENE_SERVIDOR_SUCURSAL]");
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
        }
    }
}
