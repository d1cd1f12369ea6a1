/*
 * Shows a modal message box with a WinForms timer set to timeout milliseconds. The timer is
 * started before the blocking MessageBox.Show call, and its Tick runs on the UI message loop. A
 * timeout below 1 makes the Interval setter throw.
 */
using System.Windows.Forms;

namespace CommonClass
{
    /// <summary>
    /// MessageBox que se cierra solo pasado el tiempo de espera (milisegundos).
    /// </summary>
    public class AutoClosingMessageBox
    {
        public static void Show(string text, string caption, int timeout)
        {
            using (Timer timer = new Timer { Interval = timeout })
            {
                timer.Tick += (s, e) =>
                {
                    // The timer is stopped first so the handler runs once. It then closes the
                    // first open form whose Text equals the caption.
                    timer.Stop();
                    foreach (Form form in Application.OpenForms)
                        if (form.Text == caption)
                        {
                            form.Close();
                            break;
                        }
                };
                timer.Start();
                MessageBox.Show(text, caption);
            }
        }
    }
}
