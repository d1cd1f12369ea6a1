using System;
using System.Data;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Lo que la venta express del garzón llama de HabilitacionCajerosControlador y este no tiene
    /// (como método de extensión, la clase no es partial).
    /// </summary>
    public static class CamHabilitacionCajerosControlador
    {
        /// <summary>
        /// Conteo de inventario de la mañana de la plantilla ("Todo": todas): [0] "1" si es
        /// obligatorio, [1] filas del conteo de hoy.
        /// </summary>
        public static DataTable CamVerificaExistenciaManana(this HabilitacionCajerosControlador c, string plantilla)
        {
            DAL dal = new DAL("[COI].[CAM_VERIFICA_EXISTENCIA_MANANA]");
            dal.AgregarParametro("@Plantilla", plantilla);
            return dal.RealizarConsulta(new ConexionBDCOI().Cadena());
        }
    }
}
