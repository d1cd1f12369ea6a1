using System;
using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Mesa en atención por un garzón: la toma al elegirla en su sección y la deja libre al enviar
    /// el pedido a cocina.
    /// </summary>
    public class CamRegistroMesaControlador
    {
        ConexionBDCOI conexion = new ConexionBDCOI();

        private DataTable Consulta(string procedimiento, params object[] parametros)
        {
            DAL dal = new DAL(procedimiento);
            for (int i = 0; i < parametros.Length; i += 2)
                dal.AgregarParametro((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return dal.RealizarConsulta(conexion.Cadena());
        }

        /// <summary>El garzón toma la mesa; false si otro garzón la está atendiendo.</summary>
        public bool atenderMesa(int mesa, string usuarioGarzon)
        {
            DataTable dt = Consulta("[COI].[ATENDER_MESA]", "@Mesa", mesa, "@UsuarioGarzon", usuarioGarzon);
            return dt.Rows.Count > 0 && Convert.ToBoolean(dt.Rows[0][0]);
        }

        /// <summary>La mesa deja de estar en atención.</summary>
        public void restaurarMesa(int mesa)
        {
            Consulta("[COI].[RESTAURAR_MESA]", "@Mesa", mesa);
        }
    }
}
