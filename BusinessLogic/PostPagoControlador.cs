using System;
using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Pedidos de post pago (mesas y cuentas por cobrar): comandas pendientes y saldo de
    /// crédito del personal y de los clientes.
    /// </summary>
    public class PostPagoControlador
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

        /// <summary>Líneas del pedido de post pago de ese número (dos dígitos): [1] código ... [7].</summary>
        public DataTable ObtienePedidosPostPago(string nroPedido)
        {
            return Consulta("[COI].[OBTIENE_PEDIDOS_POST_PAGO]", "@NroPedido", nroPedido);
        }

        /// <summary>[0] siguiente número de la nota de cuenta por cobrar.</summary>
        public DataTable ObtieneComandaCxC()
        {
            return Consulta("[COI].[OBTIENE_COMANDA_CXC]");
        }

        /// <summary>Descuenta el monto del saldo de crédito del cliente.</summary>
        public bool DecrementaSaldoCliente(string codCliente, double monto)
        {
            return Ejecuta("[COI].[DECREMENTA_SALDO_CLIENTE]", "@CodCliente", codCliente, "@Monto", monto);
        }

        /// <summary>Descuenta el monto del saldo de crédito del empleado.</summary>
        public bool DecrementaSaldoPersonal(string codPersonal, double monto)
        {
            return Ejecuta("[COI].[DECREMENTA_SALDO_PERSONAL]", "@CodPersonal", codPersonal, "@Monto", monto);
        }

        /// <summary>Tiempos de preparación configurados.</summary>
        public DataTable Obtienetiempos()
        {
            return Consulta("[COI].[OBTIENE_TIEMPOS]");
        }
    }
}
