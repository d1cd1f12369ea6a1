namespace FacturacionPoco
{
    /// <summary>
    /// Verificación del NIT de un cliente; el NIT llega como texto.
    /// </summary>
    public class VerificaNitClienteRequestDto
    {
        public int codigoSucursal { get; set; }
        public string cuis { get; set; }
        public string nitParaVerificacion { get; set; }
    }
}
