using DataAccessLayer.Pocos.Facturacion_SFE;

namespace BusinessLogic.Interfaces.Facturacion_SFE
{
    /// <summary>
    /// Sincronización con SIAT: el token del sistema y la fecha y hora oficial.
    /// </summary>
    public interface IApiSincronizacionServices
    {
        string Token { get; set; }
        HoraFechaDto ObtenerFechaHoraSin(ListaRequestDto pListaRequestDto, bool pWebApiNueva);
    }
}
