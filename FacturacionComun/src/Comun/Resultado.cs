namespace FacturacionComun.Comun
{
    /// <summary>
    /// Resultado de una operacion de facturacion: si fue correcta, su codigo, el mensaje para el
    /// usuario y los datos adicionales de la respuesta.
    /// </summary>
    public class Resultado
    {
        public int CodigoResultado { get; set; }
        public bool Correcto { get; set; }
        public object DatoAdicional { get; set; }
        public string Notificacion { get; set; }
        public string TipoNotificacion { get; set; }
    }
}
