/*
 * Builds empty DataTables whose names and typed columns match database tables, for the sale
 * screens to fill. Each public method passes a table name and alternating column-name/type pairs
 * to one private builder, using the short type aliases held in static fields. CrearDataTable
 * returns a named table with no columns. Every call returns a new table, so no two callers share
 * one.
 */
using System;
using System.Data;

namespace BusinessLogic
{
    /// <summary>
    /// Tablas vacías, con las columnas de cada tabla de la base, que las pantallas de venta
    /// llenan y pasan a FacturarControlador para grabarlas.
    /// </summary>
    public class TransferenciaControlador
    {
        /// <summary>
        /// columnas alternates name and Type: ("X", "A", S, "B", I) gives table X with a string
        /// column A and an int column B. An odd count throws IndexOutOfRangeException on the
        /// missing type, an element of the wrong kind throws InvalidCastException, and a repeated
        /// column name throws DuplicateNameException.
        /// </summary>
        private static DataTable Tabla(string nombre, params object[] columnas)
        {
            DataTable tabla = new DataTable(nombre);
            for (int i = 0; i < columnas.Length; i += 2)
                tabla.Columns.Add((string)columnas[i], (Type)columnas[i + 1]);
            return tabla;
        }

        /// <summary>
        /// Short aliases for the column types string, int, decimal, DateTime and bool. Being
        /// static, they are set before any instance method can pass them to Tabla.
        /// </summary>
        private static readonly Type S = typeof(string), I = typeof(int), D = typeof(decimal), F = typeof(DateTime), B = typeof(bool);

        /// <summary>
        /// Invoice header. Amounts such as CAMBIO, EFECTIVO, TARJETA and ICE are decimal, flags
        /// such as VALE, JORNALIZADO and MONEDA are bool, and the date columns are DateTime.
        /// </summary>
        public DataTable FACTURDataTable()
        {
            return Tabla("FACTUR", "NUM_AUTORIZACION", S, "FACTURA", I, "COMANDA", I, "FECHA", F, "COD_SUCURSAL", S, "COD_CLIENTE", S,
                "COD_CONTROL", S, "CAMBIO", D, "EFECTIVO", D, "ANOTADO", D, "COBRADO", D, "CUENTAS_X_COBRAR", D, "VALES", D, "TARJETA", D,
                "DESCUENTO", D, "NOMBRE", S, "TIPO_CONSUMO", S, "VALE", B, "NUM_CANJE", I, "COD_DESCUENTO", S, "COD_USUARIO", S, "NIT", S,
                "JORNALIZACION", I, "FECHA_HORA_JORNALIZACION", F, "FECHA_HORA_REGISTRO", F, "ESTADO", S, "JORNALIZADO", B,
                "COD_REFERENCIA", S, "COD_VALE", S, "COD_PUNTO_DE_VENTA", S, "NRO_HABILITACION_CAJERO", I, "MONEDA", B, "COBRADO_USD", D,
                "COD_USUARIO_VENTA", S, "COD_DELIVERY", S, "N_DIRECCION", S, "ICE", D, "MESA", I);
        }

        /// <summary>
        /// Lines carry the same key as the header (NUM_AUTORIZACION, FACTURA, COMANDA,
        /// COD_SUCURSAL), plus ID_RECETA and COD_PRODUCTO for each line.
        /// </summary>
        public DataTable FACTUR_DETALLEDataTable()
        {
            return Tabla("FACTUR_DETALLE", "NUM_AUTORIZACION", S, "FACTURA", I, "COMANDA", I, "COD_SUCURSAL", S, "ID_RECETA", I,
                "COD_PRODUCTO", S, "CANTIDAD", D, "ANOTADO", D, "DESCUENTO", D, "COBRADO", D, "ICE", D, "FECHA", F);
        }

        /// <summary>
        /// Same invoice key, with COD_PRODUCTO_COMBO and CANTIDAD_COMBO beside COD_PRODUCTO and
        /// CANTIDAD.
        /// </summary>
        public DataTable FACTUR_DETALLE_COMBO_ESPECIALDataTable()
        {
            return Tabla("FACTUR_DETALLE_COMBO_ESPECIAL", "NUM_AUTORIZACION", S, "FACTURA", I, "COMANDA", I, "COD_SUCURSAL", S,
                "COD_PRODUCTO_COMBO", S, "ID_RECETA", I, "COD_PRODUCTO", S, "CANTIDAD_COMBO", D, "CANTIDAD", D);
        }

        public DataTable FACTUR_DETALLE_PRECIO_DETALLEDataTable()
        {
            return Tabla("FACTUR_DETALLE_PRECIO_DETALLE", "NUM_AUTORIZACION", S, "FACTURA", I, "COMANDA", I, "COD_SUCURSAL", S,
                "ID_RECETA", I, "COD_PRODUCTO", S, "CANTIDAD", D, "ANOTADO", D, "COBRADO", D, "TIPO_PRECIO", S, "EQUIVALENCIA", D);
        }

        public DataTable FACTUR_DETALLE_PRODPACKDataTable()
        {
            return Tabla("FACTUR_DETALLE_PRODPACK", "NUM_AUTORIZACION", S, "FACTURA", I, "COMANDA", I, "COD_SUCURSAL", S,
                "COD_PRODUCTO", S, "COD_INSUMO", S, "CANTIDAD", D, "PRECIO", D, "COBRADO", D, "COD_SAP", S);
        }

        /// <summary>
        /// Keyed by NRO_HABILITACION_CAJERO and FACTURA rather than by authorization and branch.
        /// </summary>
        public DataTable MATERIAL_USO_PRODUCCION_TEMPORALDataTable()
        {
            return Tabla("MATERIAL_USO_PRODUCCION_TEMPORAL", "NRO_HABILITACION_CAJERO", I, "FACTURA", I, "COD_PRODUCTO", S,
                "COD_INSUMO", S, "CANTIDAD", D, "COD_TIPO_PRODUCCION", S);
        }

        public DataTable ESTADISTICA_PRESAS_SABORESDataTable()
        {
            return Tabla("ESTADISTICA_PRESAS_SABORES", "NUM_AUTORIZACION", S, "FACTURA", I, "COD_SUCURSAL", S, "CANTIDAD", I,
                "COD_PRODUCTO", S, "CANTIDAD_PRESAS", I, "COD_PRESA_SABOR", S);
        }

        public DataTable CLIENTES_EVENTUALESDataTable()
        {
            return Tabla("CLIENTES_EVENTUALES", "CI", S, "COD_CLIENTE", S, "NOMBRE", S, "NIT", S, "RAZON_SOCIAL", S, "EMAIL", S);
        }

        /// <summary>
        /// Columns keep the var prefix and mixed case. Total, Porcentaje, Bs, Sus, Entregado and
        /// both Cambio columns are strings, while varCostoEnvio and Total_Neto are decimal.
        /// </summary>
        public DataTable CLIENTE_DELIVERYDataTable()
        {
            return Tabla("CLIENTE_DELIVERY", "varCodigo", S, "varNombre", S, "varTelefono", S, "varDireccion", S, "varNDireccion", S,
                "varNIT", S, "varRazonSocial", S, "varCI", S, "varTransporte", S, "varCostoEnvio", D, "varDelivery", S, "Delivery", I,
                "Cod_Telefonista", S, "Costo_de_Envio", S, "En_Uso", B, "Facturado", B, "Prioridad", B, "Total", S, "Porcentaje", S,
                "Total_Neto", D, "Bs", S, "Sus", S, "Entregado", S, "Cambio", S, "Cambio2", S);
        }

        public DataTable TIPO_PAGO_DELIVERYDataTable()
        {
            return Tabla("TIPO_PAGO_DELIVERY", "varCodigo", S, "Delivery", I, "Pago", S, "Moneda", S, "Monto", D, "MontoBs", D);
        }

        public DataTable PRODUCTOS_CLIENTES_DELIVERYDataTable()
        {
            return Tabla("PRODUCTOS_CLIENTES_DELIVERY", "varCodigo", S, "Delivery", I, "Cod_Producto", S, "Cantidad", D, "Producto", S,
                "Precio", D, "Debe", D, "Descripcion", S, "LocalLlevar", S, "Presa", S, "Soda", S, "Texto_Extra", S);
        }

        /// <summary>Tabla vacía con el nombre dado; la pantalla agrega sus columnas.</summary>
        public DataTable CrearDataTable(string nombre)
        {
            // No columns are defined here; the caller must add them before rows can hold values.
            return new DataTable(nombre);
        }
    }
}
