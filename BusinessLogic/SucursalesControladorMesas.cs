using System;
using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Datos de una sucursal que el cobro de mesas lee ([3] su base de datos, para los paquetes de
    /// vales y cuentas por cobrar). SucursalesControlador no es partial: va como extensión.
    /// </summary>
    public static class SucursalesControladorMesas
    {
        public static DataTable FiltrardatosSucursales(this SucursalesControlador c, string codSucursal, bool activo)
        {
            DAL dal = new DAL("[COI].[FILTRAR_DATOS_SUCURSALES]");
            dal.AgregarParametro("@CodSucursal", codSucursal);
            dal.AgregarParametro("@Activo", activo);
            return dal.RealizarConsulta(new ConexionBDCOI().Cadena());
        }
    }
}
