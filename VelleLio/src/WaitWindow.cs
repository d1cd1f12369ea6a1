using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VelleLio
{
    /// <summary>
    /// Ventana de espera: ejecuta la tarea dada en segundo plano mientras se muestra y se cierra
    /// cuando la tarea termina o cuando pasan MaxSegundos, lo que ocurra primero. La tarea no se
    /// cancela al vencer el plazo: quien la usa lee lo que la tarea haya dejado hasta ese momento.
    /// </summary>
    public class WaitWindow : Form
    {
        public int MaxSegundos = 30;
        public string tituloWaitWindows = "Espere por favor...";
        private readonly Action _Tarea;
        private Label lblTitulo;

        public WaitWindow(Action tarea)
        {
            _Tarea = tarea;
            lblTitulo = new Label();
            lblTitulo.Font = new Font("Microsoft Sans Serif", 11F);
            lblTitulo.Location = new Point(15, 20);
            lblTitulo.Size = new Size(330, 40);
            lblTitulo.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(lblTitulo);
            ClientSize = new Size(360, 80);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            lblTitulo.Text = tituloWaitWindows;
            Text = tituloWaitWindows;
            Task tarea = Task.Run(_Tarea);
            DateTime limite = DateTime.Now.AddSeconds(MaxSegundos);
            // Un reloj del hilo de la ventana la cierra, sea cual sea el contexto de sincronización
            // del hilo que la mostró, y reintenta hasta que se cierra: mientras la tarea muestra un
            // mensaje (MessageBox desde su hilo) la ventana queda deshabilitada y no se deja cerrar.
            Timer reloj = new Timer { Interval = 100 };
            reloj.Tick += (s, a) => { if (tarea.IsCompleted || DateTime.Now >= limite) Close(); };
            FormClosed += (s, a) => reloj.Dispose();
            reloj.Start();
        }
    }
}
