using System;
using System.Data;
using CommonClass;
using CommonClass.Json;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Cuentas por cobrar: cuentas de crédito de clientes y personal, y clientes eventuales.
    /// </summary>
    public class CuentasporCobrarControlador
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

        /// <summary>Graba los clientes eventuales de la tabla CLIENTES_EVENTUALES (la base es de una sola sucursal).</summary>
        public bool InsertaClientesEventual(DataTable clientes, string codSucursal = null)
        {
            return Ejecuta("[COI].[INSERTA_CLIENTES_EVENTUAL]", "@Clientes", SerializarJson.Serializar(clientes));
        }

        /// <summary>Graba el cliente eventual del NIT dado.</summary>
        public bool InsertaClientesEventual2(DataTable clientes, string nit)
        {
            return InsertaClientesEventual(clientes);
        }

        /// <summary>Cambia el nombre, CI y correo del cliente eventual del NIT.</summary>
        public bool ActualizaClientesEventual(string nombre, string nit, string ci, string email)
        {
            return Ejecuta("[COI].[ACTUALIZA_CLIENTES_EVENTUAL]", "@Nombre", nombre, "@Nit", nit, "@Ci", ci, "@Email", email);
        }

        /// <summary>CODIGO, NOMBRE, NIT, RAZON_SOCIAL, SALDO, HABILITADO_FACTURACION de la cuenta.</summary>
        public DataTable ObtieneCuentaCredito(string codigo, bool personal)
        {
            return Consulta("[COI].[OBTIENE_CUENTA_CREDITO]", "@Codigo", codigo, "@Personal", personal);
        }

        /// <summary>El empleado institucional activo y vigente con ese CI, con el saldo que le queda (SALDO_ACTUAL).</summary>
        public DataTable BuscaEmpleadoInstitucional(string ci)
        {
            return Consulta("[COI].[BUSCA_EMPLEADO_INSTITUCIONAL]", "@Ci", ci);
        }
    }
}
