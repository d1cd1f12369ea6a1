namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Solicitud de recepcion de una factura con ICE: la de GeneraXMLIceRequestDto con el CUF ya
    /// generado.
    /// </summary>
    public class FacturaIceRequestDto : GeneraXMLIceRequestDto
    {
        public bool codigoPuntoVentaSpecified { get; set; }
        public string cuf { get; set; }
    }
}
