/*
 * Attaches a HotelesFactura to the shared BaseRequest header fields.
 */
using FacturacionPoco.Base;
using FacturacionPoco.TipoFacturas;

namespace FacturacionPoco.Computarizada.Dtos
{
    public class HotelesRequestDto : BaseRequest
    {
        public HotelesFactura factura { get; set; }

    }
}
