/*
 * Static state shared by all form instances: a discount code, a FlexCell grid and a line display.
 */
using System.Windows.Forms;
using Microsoft.PointOfService;
using FlexCell;

namespace VelleLio.Alratia
{
    public partial class CamFrmFacturarMesa : Form
    {
        public static string CodigoDescuento = "";
        public static Grid Grilla = new Grid();

        /// <summary>
        /// Read once when the class initializes, so later reassignments of MenuPrincipal.display
        /// don't reach this field.
        /// </summary>
        public static LineDisplay display = MenuPrincipal.display;
    }
}
