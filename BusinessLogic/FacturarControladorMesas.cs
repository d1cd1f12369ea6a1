using System;
using System.Data;
using CommonClass;
using CommonClass.Json;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Lo que las pantallas de mesas (FacturacionMesas, FacturarMesas) llaman de
    /// FacturarControlador: el pedido de una mesa se guarda en REGISTRO_MESA y al cobrarla se
    /// graba la factura de su cuenta y la mesa queda libre. FacturarControlador no es partial, por
    /// eso van como métodos de extensión con el mismo llamado.
    /// </summary>
    public static class FacturarControladorMesas
    {
        private static DataTable Consulta(string procedimiento, params object[] parametros)
        {
            DAL dal = new DAL(procedimiento);
            for (int i = 0; i < parametros.Length; i += 2)
                dal.AgregarParametro((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return dal.RealizarConsulta(new ConexionBDCOI().Cadena());
        }

        private static object Json(DataTable tabla)
        {
            return tabla == null ? (object)DBNull.Value : SerializarJson.Serializar(tabla);
        }

        /// <summary>
        /// Guarda el pedido de la mesa (filas de REGISTRO_MESA_TEMP) en la cuenta abierta de la mesa
        /// o en una nueva. Devuelve [0] cuenta, [1] mesa, [2] comanda.
        /// </summary>
        public static DataTable InsertaRegistroMesa(this FacturarControlador c, DataTable registro, string numAutorizacion, int mesa)
        {
            return Consulta("[COI].[INSERTA_REGISTRO_MESA]", "@Registro", Json(registro), "@NumAutorizacion", numAutorizacion, "@Mesa", mesa);
        }

        /// <summary>
        /// Factura la cuenta idFactura de una mesa (como InsertaFactur) y la marca facturada; la
        /// mesa queda libre cuando no le quedan cuentas abiertas. cxc: cobro a cuenta por cobrar.
        /// </summary>
        public static DataTable InsertaFacturMesas(this FacturarControlador c, int idFactura, DataTable factur, DataTable facturDetalle,
            string numAutorizacion, string codSucursal, double total, string nit, bool vale, DataTable materialUsoProduccion,
            DataTable estadisticaPresas, int numPedidoDelivery, DataTable mesa, bool cxc)
        {
            return Consulta("[COI].[INSERTA_FACTUR_MESAS]", "@IdFactura", idFactura, "@Factur", Json(factur), "@Detalle", Json(facturDetalle),
                "@NumAutorizacion", numAutorizacion, "@CodSucursal", codSucursal, "@Total", total, "@Nit", nit, "@Vale", vale,
                "@MaterialUso", Json(materialUsoProduccion), "@Estadistica", Json(estadisticaPresas), "@NumPedidoDelivery", numPedidoDelivery,
                "@Mesa", Json(mesa), "@Cxc", cxc, "@SinFactura", false, "@NumFacturaManual", 0);
        }

        /// <summary>Cobro a crédito de la cuenta de una mesa sin factura.</summary>
        public static DataTable InsertaFacturSinFacturaMesas(this FacturarControlador c, int idFactura, DataTable factur, DataTable facturDetalle,
            string numAutorizacion, string codSucursal, double total, string nit, bool vale, DataTable materialUsoProduccion,
            DataTable estadisticaPresas, int numComanda, int numPedidoDelivery, DataTable mesa, bool cxc)
        {
            return Consulta("[COI].[INSERTA_FACTUR_MESAS]", "@IdFactura", idFactura, "@Factur", Json(factur), "@Detalle", Json(facturDetalle),
                "@NumAutorizacion", numAutorizacion, "@CodSucursal", codSucursal, "@Total", total, "@Nit", nit, "@Vale", vale,
                "@MaterialUso", Json(materialUsoProduccion), "@Estadistica", Json(estadisticaPresas), "@NumPedidoDelivery", numPedidoDelivery,
                "@Mesa", Json(mesa), "@Cxc", cxc, "@SinFactura", true, "@NumFacturaManual", 0);
        }

        /// <summary>Factura manual de la cuenta de una mesa: lleva el número del talonario.</summary>
        public static DataTable InsertaFacturManualMesas(this FacturarControlador c, int idFactura, DataTable factur, DataTable facturDetalle,
            string numAutorizacion, string codSucursal, double total, string nit, bool vale, int numeroFactura, DataTable materialUsoProduccion,
            DataTable estadisticaPresas, DataTable mesa)
        {
            return Consulta("[COI].[INSERTA_FACTUR_MESAS]", "@IdFactura", idFactura, "@Factur", Json(factur), "@Detalle", Json(facturDetalle),
                "@NumAutorizacion", numAutorizacion, "@CodSucursal", codSucursal, "@Total", total, "@Nit", nit, "@Vale", vale,
                "@MaterialUso", Json(materialUsoProduccion), "@Estadistica", Json(estadisticaPresas), "@NumPedidoDelivery", 0,
                "@Mesa", Json(mesa), "@Cxc", false, "@SinFactura", false, "@NumFacturaManual", numeroFactura);
        }

        /// <summary>[0] código del descuento de ese porcentaje.</summary>
        public static DataTable ObtieneCodigoDescuento(this FacturarControlador c, int porcentaje)
        {
            return Consulta("[COI].[OBTIENE_CODIGO_DESCUENTO]", "@Porcentaje", porcentaje);
        }

        /// <summary>Los clientes eventuales de ese NIT: [0] nombre, [1] NIT.</summary>
        public static DataTable ObtieneClientesEventual(this FacturarControlador c, string nit)
        {
            return Consulta("[COI].[OBTIENE_CLIENTES_EVENTUAL]", "@Nit", nit);
        }

        /// <summary>Productos de una factura ya grabada (un pedido de delivery que vuelve a la mesa): [0] código, [1] cantidad.</summary>
        public static DataTable ObtieneProductosdelaTablaFacturDetalle(this FacturarControlador c, string numAutorizacion, double numFactura)
        {
            return Consulta("[COI].[OBTIENE_PRODUCTOS_DE_LA_TABLA_FACTUR_DETALLE]", "@NumAutorizacion", numAutorizacion, "@NumFactura", numFactura);
        }

        /// <summary>Descuenta del saldo de insumos lo que la receta usa para la cantidad (inverso de IncrementainsumosdeStockInsumoSaldoActual).</summary>
        public static bool DisminuyeinsumosdeStockInsumoSaldoActual(this MenuVentasControlador c, double cantidad, string codProducto)
        {
            DAL dal = new DAL("[COI].[DISMINUYE_INSUMOS_SALDO_ACTUAL]");
            dal.AgregarParametro("@Cantidad", cantidad);
            dal.AgregarParametro("@CodProducto", codProducto);
            return dal.EjecutarStoreProcedure(new ConexionBDCOI().Cadena());
        }

        /// <summary>Tabla vacía con las columnas de REGISTRO_MESA_TEMP: las líneas del pedido de una mesa.</summary>
        public static DataTable REGISTRO_MESA_TEMPDataTable(this TransferenciaControlador c)
        {
            DataTable tabla = new DataTable("REGISTRO_MESA_TEMP");
            tabla.Columns.Add("COD_PRODUCTO", typeof(string));
            tabla.Columns.Add("DESCRIPCION", typeof(string));
            tabla.Columns.Add("CANTIDAD", typeof(decimal));
            tabla.Columns.Add("COBRADO", typeof(decimal));
            tabla.Columns.Add("NUM_AUTORIZACION", typeof(string));
            tabla.Columns.Add("FACTURA", typeof(int));
            tabla.Columns.Add("COMANDA", typeof(int));
            tabla.Columns.Add("MESA", typeof(int));
            tabla.Columns.Add("ID_CUENTA", typeof(int));
            tabla.Columns.Add("COCINA", typeof(int));
            tabla.Columns.Add("FACTURADO", typeof(int));
            tabla.Columns.Add("CUENTA", typeof(bool));
            tabla.Columns.Add("USER_COMANDA", typeof(string));
            tabla.Columns.Add("USER_GARZON", typeof(string));
            tabla.Columns.Add("PRECIO", typeof(decimal));
            tabla.Columns.Add("COD_SECCION", typeof(int));
            tabla.Columns.Add("COD_SALON", typeof(int));
            tabla.Columns.Add("TARJETA_NUMERO", typeof(int));
            return tabla;
        }
    }
}
