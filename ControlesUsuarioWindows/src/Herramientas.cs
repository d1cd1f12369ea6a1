using System.Drawing;

namespace ControlesUsuarioWindows
{
    /// <summary>
    /// Herramientas comunes de los controles de usuario.
    /// </summary>
    public static class Herramientas
    {
        /// <summary>
        /// Fuente con la que se muestran los controles.
        /// </summary>
        public static Font ConfigurarFont()
        {
            return new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
        }
    }
}
