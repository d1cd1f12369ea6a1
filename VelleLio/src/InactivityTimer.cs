/*
 * Closes the application after 15 minutes without key presses or mouse movement: a timer counts
 * down, and a message filter added to the application restarts it on each such input, so the
 * countdown only finishes once input stops.
 */
using System.Windows.Forms;

namespace VelleLio
{
    public class InactivityTimer : ApplicationContext
    {
        private Timer _timer;
        private const int InactivityMinutes = 15;

        public InactivityTimer(Form mainForm) : base(mainForm)
        {
            _timer = new Timer();
            // 15 * 60 * 1000 = 900000 milliseconds.
            _timer.Interval = InactivityMinutes * 60 * 1000;
            _timer.Tick += OnTimerElapsed;
            _timer.Start();
            Application.AddMessageFilter(new InactivityMessageFilter(this));
        }

        private void OnTimerElapsed(object sender, System.EventArgs e)
        {
            // Stopping first keeps the timer from firing again while the message box is open.
            _timer.Stop();
            MessageBox.Show("Cerrando la aplicación por inactividad.", "Sesión Expirada", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            Application.Exit();
        }

        public void ResetTimer()
        {
            // Stop followed by Start restarts the full interval from zero.
            _timer.Stop();
            _timer.Start();
        }

        private class InactivityMessageFilter : IMessageFilter
        {
            private InactivityTimer _inactivityTimer;

            public InactivityMessageFilter(InactivityTimer inactivityTimer)
            {
                _inactivityTimer = inactivityTimer;
            }

            public bool PreFilterMessage(ref Message m)
            {
                const int WM_KEYDOWN = 0x0100;
                const int WM_MOUSEMOVE = 0x0200;
                if (m.Msg == WM_KEYDOWN || m.Msg == WM_MOUSEMOVE)
                {
                    _inactivityTimer.ResetTimer();
                }
                // Returning false passes every message on to its control, so the filter only
                // watches input.
                return false;
            }
        }
    }
}
