namespace BusinessLogic.Interfaces.Facturacion_SFE
{
    /// <summary>
    /// Servicios de facturación (CUF, XML, recepción y anulación en SIAT) que las pantallas de venta
    /// llaman con sus propios DTO de solicitud y de respuesta.
    /// </summary>
    public interface IFacturacionServices
    {
        TResponse GeneraCufNewComputarizada<TRequest, TResponse>(TRequest request);
        TResponse GeneraCufNewComputarizadaVale<TRequest, TResponse>(TRequest request);
        TResponse GeneraCufComputarizada<TRequest, TResponse>(TRequest request);
        TResponse GeneraCufElectronicaIce<TRequest, TResponse>(TRequest request);
        TResponse GeneraXMLComputarizada<TRequest, TResponse>(TRequest request);
        TResponse GeneraXMLComputarizadaVale<TRequest, TResponse>(TRequest request);
        TResponse GeneraXMLElectronicaIce<TRequest, TResponse>(TRequest request);
        TResponse RecepcionComputarizada<TRequest, TResponse>(TRequest request);
        TResponse RecepcionComputarizadaVale<TRequest, TResponse>(TRequest request);
        TResponse RecepcionComputarizadaIce<TRequest, TResponse>(TRequest request);
        TResponse RecepcionElectronicaIce<TRequest, TResponse>(TRequest request);
        TResponse AnulacionComputarizada<TRequest, TResponse>(TRequest request);
    }
}
