/*
 * Wraps the stored procedures for delivery customers and the products of a delivery order. Each
 * public method passes its arguments as name/value pairs to one of two private helpers, which
 * build a DAL call with the connection string from the shared conexion field. Reads return the
 * DataTable from RealizarConsulta, and the address update returns the bool from
 * EjecutarStoreProcedure.
 */
using System;
using System.Data;
using CommonClass;
using CommonClass.Json;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Clientes de delivery y productos de sus pedidos.
    /// </summary>
    public class ClientesDeliveryControlador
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
        /// Pairs the parameters the same way as Consulta, but runs the procedure without reading a
        /// result set and returns the bool from EjecutarStoreProcedure.
        /// </summary>
        private bool Ejecuta(string procedimiento, params object[] parametros)
        {
            DAL dal = new DAL(procedimiento);
            for (int i = 0; i < parametros.Length; i += 2)
                dal.AgregarParametro((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return dal.EjecutarStoreProcedure(conexion.Cadena());
        }

        /// <summary>Productos del pedido: [1] código, [2] cantidad, [3] descripción, [4] precio, [5] importe, [6]..[10] extras.</summary>
        public DataTable ObtieneProductosDelivery(string numAutorizacion, double numFactura)
        {
            // A null authorization is sent as an empty string, not as DBNull, so the procedure
            // always receives a string for it.
            return Consulta("[COI].[OBTIENE_PRODUCTOS_DELIVERY]", "@NumAutorizacion", numAutorizacion ?? "", "@NumFactura", numFactura);
        }

        /// <summary>Clientes cuyo nombre o teléfono contiene el texto.</summary>
        public DataTable ObtieneClientesDelivery(string busqueda)
        {
            return Consulta("[COI].[OBTIENE_CLIENTES_DELIVERY]", "@Busqueda", busqueda);
        }

        public bool ModificaDireccionClienteDelivery(string codCliente, int nDireccion, string direccion)
        {
            return Ejecuta("[COI].[MODIFICA_DIRECCION_CLIENTE_DELIVERY]", "@CodCliente", codCliente, "@NDireccion", nDireccion, "@Direccion", direccion);
        }
    }
}
