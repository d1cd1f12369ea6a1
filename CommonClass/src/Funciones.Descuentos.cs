namespace CommonClass
{
    public partial class Funciones
    {
        /// <summary>
        /// Descuento de la venta en curso: Tipo indica si es un monto fijo (true) o un porcentaje
        /// (false); la venta lo vuelve a false al quitar el descuento.
        /// </summary>
        public class Descuentos
        {
            public static bool Tipo;
        }
    }
}
