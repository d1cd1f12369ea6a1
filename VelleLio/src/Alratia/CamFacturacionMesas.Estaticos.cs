/*
 * Declares static fields on the form class, so every instance shares the same two tables, sales
 * form and table order.
 */
using Newtonsoft.Json.Linq;
using VelleLio.Clases;
using System.Data;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Security.Cryptography;
using Microsoft.PointOfService;
using Newtonsoft.Json;
using System.IO.Compression;

namespace VelleLio.Alratia
{
    public partial class CamFacturacionMesas : Form
    {
        /// <summary>
        /// Both tables start null, so any reader must handle the case where neither has been
        /// assigned yet.
        /// </summary>
        public static System.Data.DataTable dtDosificaciones = null;
        public static System.Data.DataTable dtDosificacionesNueva = null;
        /// <summary>
        /// Each of these objects is created once, when the class's static fields are initialised,
        /// not per form instance.
        /// </summary>
        public static CamVentas frmCamVentas = new CamVentas();
        public static VelleLio.Clases.MesaComanda mesaComanda = new VelleLio.Clases.MesaComanda();
    }
}
