namespace FacturacionPoco
{
    /// <summary>
    /// Datos de la factura a anular y los codigos vigentes de la sucursal.
    /// </summary>
    public class AnulacionRequestDto
    {
        public int codigoPuntoVenta { get; set; }
        public int codigoSucursal { get; set; }
        public string cuf { get; set; }
        public string cufd { get; set; }
        public string cuis { get; set; }
    }
}
