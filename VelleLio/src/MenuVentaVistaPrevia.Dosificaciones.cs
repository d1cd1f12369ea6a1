/*
 * Adds one static DataTable field to the MenuVentaVistaPrevia form class.
 */
using BusinessLogic;
using CommonClass;
using System.Windows.Forms;
using DataAccessLayer;
using InventarioFactura = CommonClass.Inventario;
using System.Data;
using SistemaLogic;
using VelleLio.Utility;

namespace VelleLio
{
    public partial class MenuVentaVistaPrevia : Form
    {
        /// <summary>
        /// Being static, one table is shared by all form instances; it is null until assigned, so
        /// readers must check.
        /// </summary>
        public static DataTable dtDosificaciones = null;
    }
}
