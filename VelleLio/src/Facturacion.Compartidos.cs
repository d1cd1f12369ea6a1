/*
 * Holds static members of the Facturacion form, so every instance shares the same two FlexCell
 * grids and two DataTables.
 */
using CommonClass;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using System.Drawing.Printing;
using VelleLio.Clases;
using Point = System.Drawing.Point;
using System.Drawing.Drawing2D;
using System.Net.NetworkInformation;
using System.Security.Policy;
using DataAccessLayer;

namespace VelleLio
{
    public partial class Facturacion : Form
    {
        /// <summary>
        /// Built once when the class initializes, not per form instance.
        /// </summary>
        public static FlexCell.Grid gridQR = new FlexCell.Grid();
        public static FlexCell.Grid gridPagoQR = new FlexCell.Grid();

        /// <summary>
        /// Both tables start as null, so readers must handle null until one is assigned.
        /// </summary>
        public static DataTable dtDosificaciones = null;
        public static DataTable dtDosificacionesNueva = null;
    }
}
