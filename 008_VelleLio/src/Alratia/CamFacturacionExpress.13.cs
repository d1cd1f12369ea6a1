using System.Data;
using System.Windows.Forms;
using FlexCell;
using iTextSharp.text;
using CommonClass;
using CommonClass.Controladores;
using DataAccessLayer;
using System.Xml.Serialization;
using BusinessLogic;
using Google.Apis.Drive.v3;
using Google.Apis.Drive.v3.Data;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using Newtonsoft.Json;
using ControlesUsuarioWindows;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionExpress: Form
    {
        #region Variables comunes y funciones
        /// <summary>
        /// Static, so all open forms share these grids, created once on first use of the type.
        /// </summary>
        public static Grid gridQR = new Grid();
        public static Grid gridPagoQR = new Grid();

        /// <summary>
        /// Both tables start null until assigned, so check before reading them.
        /// </summary>
        public static DataTable dtDosificaciones = null;
        public static DataTable dtDosificacionesNueva = null;


        #endregion
    }
}
