/*
 * Declares two FlexCell grids on this part of the form class; being static, they are created once
 * and shared by every instance of the form.
 */
using System.Data;
using System.Windows.Forms;
using FlexCell;
using iTextSharp.text;
using CommonClass;
using DataAccessLayer;
using System.Xml.Serialization;
using BusinessLogic;
using Newtonsoft.Json;
using ControlesUsuarioWindows;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionExpress: Form
    {
        #region Variables comunes y funciones
        /// <summary>
        /// Static, so any state set on this grid carries over to later instances of the form.
        /// </summary>
        public static Grid gridQR = new Grid();
        public static Grid gridPagoQR = new Grid();



        #endregion
    }
}
