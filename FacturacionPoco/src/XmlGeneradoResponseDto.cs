namespace FacturacionPoco
{
    /// <summary>
    /// XML generado (y firmado cuando corresponde) de un documento fiscal.
    /// </summary>
    public class XmlGeneradoResponseDto
    {
        public bool transaction { get; set; }
        public string xml { get; set; }
        public string MensajeError { get; set; }
    }
}
