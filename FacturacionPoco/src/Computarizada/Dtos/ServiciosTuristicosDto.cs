/*
 * Attaches a ServicioTuristicoHospedajeFactura to the shared BaseRequest header fields.
 */
using FacturacionPoco.Base;
using FacturacionPoco.TipoFacturas;

namespace FacturacionPoco.Computarizada.Dtos
{
    public class ServiciosTuristicosDto : BaseRequest
    {
        public ServicioTuristicoHospedajeFactura factura { get; set; }
    }
}
