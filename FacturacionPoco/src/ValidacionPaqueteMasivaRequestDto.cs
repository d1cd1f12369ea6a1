namespace FacturacionPoco
{
    /// <summary>
    /// Consulta del estado de un paquete o envio masivo por su codigo de recepcion.
    /// </summary>
    public class ValidacionPaqueteMasivaRequestDto
    {
        public int codigoPuntoVenta { get; set; }
        public int codigoSucursal { get; set; }
        public string cufd { get; set; }
        public string cuis { get; set; }
        public string codigoRecepcion { get; set; }
    }
}
