namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Cabecera de la solicitud de recepcion de un paquete de facturas: la misma SolicitudRecepcionDto.
    /// </summary>
    public class FacturaSolicitudRecepcionDto : SolicitudRecepcionDto
    {
    }
}
