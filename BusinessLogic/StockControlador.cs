namespace BusinessLogic
{
    /// <summary>
    /// Controlador de stock de la venta por código de barras. La pantalla lo crea y no le pide nada.
    /// </summary>
    public class StockControlador
    {
    }
}
