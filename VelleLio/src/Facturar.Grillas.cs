/*
 * Holds static state shared by every Facturar form: a promo flag and two FlexCell grids.
 */
using System.Windows.Forms;
using FlexCell;

namespace VelleLio
{
    public partial class Facturar : Form
    { 
        //Atributos propios
        public static bool ImprimeMensajePromo = false;
        public static Grid Grilla = new Grid();
        /// <summary>
        /// Created once with the class and shared by all instances, like Grilla.
        /// </summary>
        public static Grid GrillaVales = new Grid();
    }
}
