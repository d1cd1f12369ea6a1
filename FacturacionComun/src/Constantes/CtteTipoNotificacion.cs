namespace FacturacionComun.Constantes
{
    /// <summary>
    /// Tipos de notificacion de un Resultado.
    /// </summary>
    public static class CtteTipoNotificacion
    {
        public const string ERROR = "Error";
    }
}
