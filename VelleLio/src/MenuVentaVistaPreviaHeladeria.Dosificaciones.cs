namespace VelleLio
{
    public partial class MenuVentaVistaPreviaHeladeria : System.Windows.Forms.Form
    {
        public static System.Data.DataTable dtDosificaciones = null;
    }
}
