namespace FacturacionPoco
{
    /// <summary>
    /// Consulta de los eventos significativos de un día; fechaEvento es texto de fecha.
    /// </summary>
    public class ConsultaEventoRequestDto
    {
        public int codigoSucursal { get; set; }
        public int codigoPuntoVenta { get; set; }
        public string cuis { get; set; }
        public string cufd { get; set; }
        public string fechaEvento { get; set; }
    }
}
