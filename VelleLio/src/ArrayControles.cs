using System.Collections.Generic;
using System.Windows.Forms;

namespace VelleLio
{
    /// <summary>
    /// Reúne en un arreglo los controles de un formulario cuyo nombre es prefijo_N (btn_1,
    /// btn_2 ... o numero_1 ...), buscando también dentro de los contenedores. El índice 0 es el
    /// control _1, el índice 1 el control _2, y así sucesivamente.
    /// </summary>
    public class ArrayControles<T> where T : Control
    {
        private readonly Dictionary<int, T> _Controles = new Dictionary<int, T>();

        public ArrayControles(string prefijo, Form formulario)
        {
            Buscar(prefijo + "_", formulario);
        }

        public T this[int indice]
        {
            get { return _Controles[indice + 1]; }
        }

        private void Buscar(string prefijo, Control contenedor)
        {
            foreach (Control control in contenedor.Controls)
            {
                int numero;
                if (control is T && control.Name.StartsWith(prefijo) && int.TryParse(control.Name.Substring(prefijo.Length), out numero))
                    _Controles[numero] = (T)control;
                if (control.HasChildren)
                    Buscar(prefijo, control);
            }
        }
    }
}
