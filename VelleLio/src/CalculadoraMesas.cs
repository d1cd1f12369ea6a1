namespace VelleLio
{
    /// <summary>
    /// Teclado numérico de la venta en mesas (cantidad de una línea): la misma Calculadora del
    /// mostrador (txtnumeros, button2, quitarEventos).
    /// </summary>
    public class CalculadoraMesas : Calculadora
    {
    }
}
