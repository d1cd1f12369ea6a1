using System;
using System.Data;
using CommonClass;
using CommonClass.Json;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Pedidos de delivery guardados para después (reservas): uso en caja, facturado, prioridad y datos del cliente.
    /// </summary>
    public class ReservasyDeliveryControlador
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

        /// <summary>Pedidos pendientes: DELIVERY, NOMBRE, DIRECCION, FECHA.</summary>
        public DataTable ObtieneReservasDelivery()
        {
            return Consulta("[COI].[OBTIENE_RESERVAS_DELIVERY]");
        }

        /// <summary>Marca el pedido como abierto en una caja.</summary>
        public bool ModificaUsoDeliveryTrue(int delivery)
        {
            return Ejecuta("[COI].[MODIFICA_USO_DELIVERY]", "@Delivery", delivery, "@EnUso", true);
        }

        /// <summary>Libera el pedido.</summary>
        public bool ModificaUsoDeliveryFalse(int delivery)
        {
            return Ejecuta("[COI].[MODIFICA_USO_DELIVERY]", "@Delivery", delivery, "@EnUso", false);
        }

        public bool ModificaFacturadoDelivery(int delivery)
        {
            return Ejecuta("[COI].[MODIFICA_FACTURADO_DELIVERY]", "@Delivery", delivery);
        }

        /// <summary>[0] si el pedido sale primero.</summary>
        public DataTable ObtienePrioridadDelivery(int delivery)
        {
            return Consulta("[COI].[OBTIENE_PRIORIDAD_DELIVERY]", "@Delivery", delivery);
        }

        /// <summary>Cliente del pedido con las columnas de CLIENTE_DELIVERY; [11] número del pedido.</summary>
        public DataTable ObtieneVariablesDelivery(int delivery)
        {
            return Consulta("[COI].[OBTIENE_VARIABLES_DELIVERY]", "@Delivery", delivery);
        }
    }
}
