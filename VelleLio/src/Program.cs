using System;
using System.Windows.Forms;

namespace VelleLio
{
    static class Program
    {
        /// <summary>
        /// Punto de entrada: el login corre dentro del InactivityTimer, que cierra la aplicación
        /// tras 15 minutos sin teclado ni ratón; el login abre la ventana principal.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Login.FLogin = new Login();
            Application.Run(new InactivityTimer(Login.FLogin));
        }
    }
}
