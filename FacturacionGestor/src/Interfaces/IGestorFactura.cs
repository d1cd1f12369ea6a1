using ComputarizadaIce;
using FacturacionComun.Comun;
using FacturacionPoco.Base;
using FacturacionPoco.Computarizada.Dtos;
using System.Threading.Tasks;

namespace FacturacionGestor.Interfaces
{
    /// <summary>
    /// Voiding, package and bulk calls here return object, so callers must check the runtime type
    /// before using the result.
    /// </summary>
    public interface IGestorFactura
    {
        Task<Resultado> RecepcionFacturaHoteles(HotelesRequestDto request);

        Task<Resultado> RecepcionFacturaServiciosTuristicosHospedaje(ServiciosTuristicosDto request);

        Task<object> Anulacion(BaseAnulacion request);

        Task<object> RecepcionPaquete(RecepcionPaqueteDto request);

        Task<object> ValidacionPaquete(BaseValidacion request);

        /// <summary>
        /// Takes the same request type as RecepcionPaquete.
        /// </summary>
        Task<object> RecepcionMasiva(RecepcionPaqueteDto request);

        Task<object> ValidacionMasiva(BaseValidacion request);
    }
}
