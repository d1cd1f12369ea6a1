/*
 * Opens application forms by full type name inside an MDI parent. It creates each form through
 * reflection from the entry assembly and caches it in Ins, so a form that is still open is reused
 * instead of duplicated. It also starts external executables from a folder with no visible window,
 * optionally waiting for them to end. The cache belongs to the instance, so reuse only happens
 * when callers keep the same FuncionesComercial object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace CommonClass
{
    public class FuncionesComercial
    {
        #region Funciones para el manejo de abrir formularios en MDI

        /// <summary>
        /// Keyed by the exact name passed to AbrirFormulario. A form that was closed is disposed,
        /// and AbrirFormulario checks for that so it can build a new one.
        /// </summary>
        Dictionary<string, Form> Ins = new Dictionary<string, Form>();//Performance al abrir nuestros formularios

        public static Assembly ass;

        /// <summary>
        /// Metodo que ejecuta los formularios de la aplicacin en vez de utilizar el MDI
        /// </summary>
        /// <param name="NombreForm">Es el nombre o tipo del FormularioEj "Comercial.ControlCalidad.Form1"</param>
        /// <param name="Mdiparent">Este es el parametro del formulario MDI que le pasaremos,solesita el form por que le pasaremos el MDI master de la aplicidad "frmPcPos"</param>
        public void AbrirFormulario(string NombreForm, Form Mdiparent)
        {
            try
            {
                Form f;
                switch (NombreForm)
                {

                    // Passing this exact name ends the call without opening anything.
                    case "FrmAutorizacionConfirmacionOrdenesCompra Parm":
                        return;
                    default:
                        {
                            if (!Ins.TryGetValue(NombreForm, out f) || f.IsDisposed == true)
                            {
                                Assembly entryAssembly = Assembly.GetEntryAssembly();
                                // The name must be namespace-qualified. If no such type exists,
                                // GetType returns null, CreateInstance throws, and the exception
                                // reaches the caller. The type also needs a public parameterless
                                // constructor.
                                Type type1 = entryAssembly.GetType(NombreForm);
                                f = (Form)Activator.CreateInstance(type1);
                                Ins[NombreForm] = f;

                            }
                            break;
                        }
                }

                    f.MdiParent = Mdiparent;
                    f.Activate();
                    f.Show();                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Ejecutar Programas

        public static void ejecutarPrograma(string pRuta, string pEjecutable, bool pEsperarProceso)
        {
            // A backslash is appended only when the path contains none at all. The separator
            // before the executable name is inserted below in every case.
            string path = pRuta.Contains("\\") ? pRuta : pRuta + "\\";

            if (File.Exists(path + "\\" + pEjecutable))
            {
                Process proceso = new Process();
                ProcessStartInfo infoproceso = new ProcessStartInfo(path + "\\" + pEjecutable);
                // Without the shell the file is started directly, so it must be an executable, and
                // no console window appears.
                infoproceso.UseShellExecute = false;
                infoproceso.CreateNoWindow = true;
                infoproceso.WorkingDirectory = pRuta;
                infoproceso.WindowStyle = ProcessWindowStyle.Hidden;
                proceso.StartInfo = infoproceso;
                proceso.Start();

                // Waiting blocks the calling thread until the program exits, which is the UI
                // thread when this is called from a form.
                if (pEsperarProceso)
                    proceso.WaitForExit();
            }
            else
            {
                MessageBox.Show("La ruta destino no existe, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }
        }

        #endregion
    }
}
