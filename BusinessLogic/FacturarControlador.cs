using System;
using System.Data;
using CommonClass;
using CommonClass.Json;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Cobro de la venta: datos del cajero y de la dosificación, grabación de la factura con sus
    /// detalles (las tablas de TransferenciaControlador van como JSON en un solo llamado, que el
    /// procedimiento graba en una transacción), impresoras y promociones.
    /// </summary>
    public class FacturarControlador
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

        private static object Json(DataTable tabla)
        {
            return tabla == null ? (object)DBNull.Value : SerializarJson.Serializar(tabla);
        }

        /// <summary>
        /// Graba la factura: FACTUR, sus detalles, el uso de insumos y la estadística de presas.
        /// Devuelve [0] código de control, [1] comanda, [2] número de factura, [3] fecha,
        /// [8] hora, [9] si imprime el mensaje de promoción y NUMCANJE.
        /// </summary>
        public DataTable InsertaFactur(DataTable factur, DataTable facturDetalle, string numAutorizacion, string codSucursal, double total,
            string nit, bool vale, DataTable materialUsoProduccion, DataTable estadisticaPresas, int numComanda, int numPedidoDelivery,
            DataTable comboEspecial, DataTable precioDetalle, bool pagoQR, bool pagoDelivery, string codEmpleadoInstitucional, DataTable mesa = null)
        {
            return Consulta("[COI].[INSERTA_FACTUR]", "@Factur", Json(factur), "@Detalle", Json(facturDetalle), "@NumAutorizacion", numAutorizacion,
                "@CodSucursal", codSucursal, "@Total", total, "@Nit", nit, "@Vale", vale, "@MaterialUso", Json(materialUsoProduccion),
                "@Estadistica", Json(estadisticaPresas), "@NumComanda", numComanda, "@NumPedidoDelivery", numPedidoDelivery,
                "@ComboEspecial", Json(comboEspecial), "@PrecioDetalle", Json(precioDetalle), "@PagoQR", pagoQR, "@PagoDelivery", pagoDelivery,
                "@CodEmpleadoInstitucional", codEmpleadoInstitucional, "@Mesa", Json(mesa), "@SinFactura", false, "@NumFacturaManual", 0);
        }

        /// <summary>Venta a crédito sin factura: se graba igual, sin número de factura.</summary>
        public DataTable InsertaFacturSinFactura(DataTable factur, DataTable facturDetalle, string numAutorizacion, string codSucursal, double total,
            string nit, bool vale, DataTable materialUsoProduccion, DataTable estadisticaPresas, int numComanda, int numPedidoDelivery,
            DataTable comboEspecial, DataTable precioDetalle, bool pagoQR, bool pagoDelivery, string codEmpleadoInstitucional, DataTable mesa, bool sinFactura)
        {
            return Consulta("[COI].[INSERTA_FACTUR]", "@Factur", Json(factur), "@Detalle", Json(facturDetalle), "@NumAutorizacion", numAutorizacion,
                "@CodSucursal", codSucursal, "@Total", total, "@Nit", nit, "@Vale", vale, "@MaterialUso", Json(materialUsoProduccion),
                "@Estadistica", Json(estadisticaPresas), "@NumComanda", numComanda, "@NumPedidoDelivery", numPedidoDelivery,
                "@ComboEspecial", Json(comboEspecial), "@PrecioDetalle", Json(precioDetalle), "@PagoQR", pagoQR, "@PagoDelivery", pagoDelivery,
                "@CodEmpleadoInstitucional", codEmpleadoInstitucional, "@Mesa", Json(mesa), "@SinFactura", sinFactura, "@NumFacturaManual", 0);
        }

        /// <summary>Factura manual: lleva el número del talonario.</summary>
        public DataTable InsertaFacturManual(DataTable factur, DataTable facturDetalle, string numAutorizacion, string codSucursal, double total,
            string nit, bool vale, int numeroFactura, DataTable materialUsoProduccion, DataTable estadisticaPresas, DataTable comboEspecial,
            DataTable precioDetalle, DataTable mesa)
        {
            return Consulta("[COI].[INSERTA_FACTUR]", "@Factur", Json(factur), "@Detalle", Json(facturDetalle), "@NumAutorizacion", numAutorizacion,
                "@CodSucursal", codSucursal, "@Total", total, "@Nit", nit, "@Vale", vale, "@MaterialUso", Json(materialUsoProduccion),
                "@Estadistica", Json(estadisticaPresas), "@NumComanda", 0, "@NumPedidoDelivery", 0,
                "@ComboEspecial", Json(comboEspecial), "@PrecioDetalle", Json(precioDetalle), "@PagoQR", false, "@PagoDelivery", false,
                "@CodEmpleadoInstitucional", "", "@Mesa", Json(mesa), "@SinFactura", false, "@NumFacturaManual", numeroFactura);
        }

        /// <summary>Canje de un vale por producto: se graba la venta sin factura ni cobro.</summary>
        public DataTable InsertaFacturValeProducto(DataTable factur, DataTable facturDetalle, DataTable materialUsoProduccion, DataTable estadisticaPresas, DataTable mesa)
        {
            return Consulta("[COI].[INSERTA_FACTUR]", "@Factur", Json(factur), "@Detalle", Json(facturDetalle), "@NumAutorizacion", "",
                "@CodSucursal", "", "@Total", 0.0, "@Nit", "", "@Vale", true, "@MaterialUso", Json(materialUsoProduccion),
                "@Estadistica", Json(estadisticaPresas), "@NumComanda", 0, "@NumPedidoDelivery", 0,
                "@ComboEspecial", DBNull.Value, "@PrecioDetalle", DBNull.Value, "@PagoQR", false, "@PagoDelivery", false,
                "@CodEmpleadoInstitucional", "", "@Mesa", Json(mesa), "@SinFactura", true, "@NumFacturaManual", 0);
        }

        public DataTable InsertaTablasDelivery(DataTable clienteDelivery, DataTable tipoPagoDelivery, DataTable productosDelivery, string calle, string zona)
        {
            return Consulta("[COI].[INSERTA_TABLAS_DELIVERY]", "@Cliente", Json(clienteDelivery), "@TipoPago", Json(tipoPagoDelivery),
                "@Productos", Json(productosDelivery), "@Calle", calle, "@Zona", zona);
        }

        /// <summary>Envía la comanda a la pantalla de cocina del punto de venta.</summary>
        public bool InsertaComandasenPantalla(DataTable comandas, string codPuntoVenta, bool llevar)
        {
            return Ejecuta("[COI].[INSERTA_COMANDAS_EN_PANTALLA]", "@Comandas", Json(comandas), "@CodPuntoVenta", codPuntoVenta, "@Llevar", llevar);
        }

        /// <summary>Las líneas de la venta en curso del cajero (la pantalla del cliente las muestra).</summary>
        public bool InsertaProductosAcumulados(string codUsuario, DataTable productos)
        {
            return Ejecuta("[COI].[INSERTA_PRODUCTOS_ACUMULADOS]", "@CodUsuario", codUsuario, "@Productos", Json(productos));
        }

        public bool LimpiaTablaProductosAcumulados(string codUsuario)
        {
            return Ejecuta("[COI].[LIMPIA_PRODUCTOS_ACUMULADOS]", "@CodUsuario", codUsuario);
        }

        public bool ModificaValesSinFactura(string codReferencia, string codVale, string codCliente, string codSucursal)
        {
            return Ejecuta("[COI].[MODIFICA_VALES_SIN_FACTURA]", "@CodReferencia", codReferencia, "@CodVale", codVale, "@CodCliente", codCliente, "@CodSucursal", codSucursal);
        }

        public DataTable ModificaValesConFacturaSucursal(DataTable vales, DataTable valesQR)
        {
            return Consulta("[COI].[MODIFICA_VALES_CON_FACTURA_SUCURSAL]", "@Vales", Json(vales), "@ValesQR", Json(valesQR));
        }

        /// <summary>Cajero habilitado: [0] punto de venta, [1] número de habilitación, [2] descripción del punto, [3] turno, [4] fecha y hora del servidor.</summary>
        public DataTable ObtieneDatosCajeros(string codUsuario, string codSucursal)
        {
            return Consulta("[COI].[OBTIENE_DATOS_CAJEROS]", "@CodUsuario", codUsuario, "@CodSucursal", codSucursal);
        }

        /// <summary>[0] nombre del usuario.</summary>
        public DataTable ObtieneNombre(string codUsuario)
        {
            return Consulta("[COI].[OBTIENE_NOMBRE]", "@CodUsuario", codUsuario);
        }

        public DataTable ObtieneCodPuntodeVenta(string codUsuario)
        {
            return Consulta("[COI].[OBTIENE_COD_PUNTO_DE_VENTA]", "@CodUsuario", codUsuario);
        }

        /// <summary>Sucursal: [0] número y nombre, [1] dirección, [2] teléfonos; con NIT, la de esa empresa.</summary>
        public DataTable ObtieneSucII(string codSucursal)
        {
            return ObtieneSucII(codSucursal, "");
        }

        public DataTable ObtieneSucII(string codSucursal, string nit)
        {
            return Consulta("[COI].[OBTIENE_SUC_II]", "@CodSucursal", codSucursal, "@Nit", nit);
        }

        /// <summary>Dosificación: [0] SFC, [1] fecha límite de emisión, [3] leyenda.</summary>
        public DataTable ObtieneDosificacion(string codSucursal, string numAutorizacion)
        {
            return Consulta("[COI].[OBTIENE_DOSIFICACION_AUTORIZACION]", "@CodSucursal", codSucursal, "@NumAutorizacion", numAutorizacion);
        }

        /// <summary>Impresoras del punto de venta: [0] número, [1] alias, [2] nombre.</summary>
        public DataTable ObtieneImpresorasaUtilizar(string codPuntoVenta)
        {
            return Consulta("[COI].[OBTIENE_IMPRESORAS_A_UTILIZAR]", "@CodPuntoVenta", codPuntoVenta);
        }

        /// <summary>[0] producto si se imprime en esa impresora.</summary>
        public DataTable ObtieneProductoValido(int impresora, string codProducto)
        {
            return Consulta("[COI].[OBTIENE_PRODUCTO_VALIDO]", "@Impresora", impresora, "@CodProducto", codProducto);
        }

        public DataTable ObtieneCodigoPresas(string descripcion)
        {
            return Consulta("[COI].[OBTIENE_CODIGO_PRESAS]", "@Descripcion", descripcion);
        }

        public DataTable ObtieneCodigoSabores(string descripcion)
        {
            return Consulta("[COI].[OBTIENE_CODIGO_SABORES]", "@Descripcion", descripcion);
        }

        public DataTable ObtieneCodigoDelivery()
        {
            return Consulta("[COI].[OBTIENE_CODIGO_DELIVERY]");
        }

        public DataTable ObtienePromociones()
        {
            return Consulta("[COI].[OBTIENE_PROMOCIONES]");
        }

        /// <summary>Cliente eventual del NIT: NOMBRE, RAZON_SOCIAL, EMAIL.</summary>
        public DataTable ObtieneClienteEventual(string nit)
        {
            return Consulta("[COI].[OBTIENE_CLIENTE_EVENTUAL]", "@Nit", nit);
        }

        /// <summary>Arqueo rápido del turno: [0] efectivo, [1] tarjeta, [2] total.</summary>
        public DataTable ArqueoRapido(string codUsuario, string codSucursal)
        {
            return Consulta("[COI].[ARQUEO_RAPIDO]", "@CodUsuario", codUsuario, "@CodSucursal", codSucursal);
        }

        /// <summary>Fecha y hora de la habilitación del cajero.</summary>
        public DateTime FechaHAbCaj(int nroHabilitacion)
        {
            ScalarFunctions fecha = new ScalarFunctions("SELECT [COI].[CheckNroHabilitacionCajero](@nHabCaj)");
            fecha.AgregarParametro("@nHabCaj", nroHabilitacion);
            return Convert.ToDateTime(fecha.EjecutaFuncion(conexion.Cadena()));
        }

        /// <summary>Fecha desde la que la sucursal factura en línea (SFV).</summary>
        public DateTime fechaNuevoSFV()
        {
            ScalarFunctions fecha = new ScalarFunctions("SELECT [COI].[CheckObtieneFechaSFV]()");
            return Convert.ToDateTime(fecha.EjecutaFuncion(conexion.Cadena()));
        }

        /// <summary>Registra la ejecución del paquete de vales canjeados y devuelve su registro.</summary>
        public object ejecutaSSISValesCanjeados(string paquete, string ruta)
        {
            return Consulta("[COI].[EJECUTA_PAQUETE]", "@Paquete", paquete, "@Ruta", ruta);
        }

        public DataTable oobtienePantallasdeProducto(string codProducto, string codPuntoVenta)
        {
            return Consulta("[COI].[OBTIENE_PANTALLAS_DE_PRODUCTO]", "@CodProducto", codProducto, "@CodPuntoVenta", codPuntoVenta);
        }

        /// <summary>Productos con sodas: COD_PRODUCTO, NRO_SODAS.</summary>
        public DataTable productosNroSodas(bool activos)
        {
            return Consulta("[COI].[PRODUCTOS_NRO_SODAS]", "@Activos", activos);
        }
    }
}
