namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Un mensaje devuelto por el servicio de impuestos (codigo y descripcion), igual que
    /// VerificaNitMensajeListDto.
    /// </summary>
    public class MensajesListDto : VerificaNitMensajeListDto
    {
    }
}
