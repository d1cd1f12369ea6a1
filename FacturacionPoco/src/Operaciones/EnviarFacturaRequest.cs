namespace FacturacionPoco.Operaciones
{
    /// <summary>
    /// Datos del correo con el que se envía una factura al cliente (GestorOperaciones.EnviarFacturaCliente).
    /// </summary>
    public class EnviarFacturaRequest
    {
        public string CorreoDestino { get; set; }
        public string Asunto { get; set; }
        public string Mensaje { get; set; }
        public string NombreArchivo { get; set; }
        public byte[] Archivo { get; set; }
    }
}
