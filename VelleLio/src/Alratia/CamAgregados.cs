namespace VelleLio.Alratia
{
    /// <summary>
    /// Agregados (presas, sodas y algo más) de una línea de la venta del garzón: el mismo diálogo
    /// que Agregados de la venta al mostrador.
    /// </summary>
    public class CamAgregados : Agregados
    {
    }
}
