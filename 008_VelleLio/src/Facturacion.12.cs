using System.Management;
using CommonClass;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using System.Drawing.Printing;
using static VelleLio.Clases.Usuario;
using DataAccessLayer.Repository;
using DataAccessLayer.Model;
using static VelleLio.Gestion;
using BusinessLogic.Services;
using DataAccessLayer.Services;
using VelleLio.Clases;
using ControlesUsuarioWindows.Clases;
using BusinessLogic.Services.ImprimirModuloFactura;
using DataAccessLayer.Model.Request.Fatura;
using Point = System.Drawing.Point;
using BusinessLogic.BussinessLogic.Services.ImprimirModuloFactura;
using System.Drawing.Drawing2D;
using BusinessLogic.Services.EnvioCorreoOutlook;
using System.Net.NetworkInformation;
using VelleLio.ControlesUsuario;
using VelleLio.ControlesUsuario.Formulario;
using System.Security.Policy;
using DataAccessLayer;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using System.IO.Ports;
using BusinessLogic.BussinessLogic.Services.DataOnline;

namespace VelleLio
{
    public partial class Facturacion : Form
    {
        /// <summary>
        /// Static, so every Facturacion form shares this one grid; it is created on first use of
        /// the class, before any form exists, and outlives closed forms.
        /// </summary>
        public static FlexCell.Grid gridQR = new FlexCell.Grid();
        public static FlexCell.Grid gridPagoQR = new FlexCell.Grid();

        /// <summary>
        /// Both tables stay null until assigned, so readers must check for null first; being
        /// static, a value set by one form is seen by all.
        /// </summary>
        public static DataTable dtDosificaciones = null;
        public static DataTable dtDosificacionesNueva = null;
    }
}
