/*
 * Extends FacturaCompraVentaCabeceraDto with the Fecha, SucursalId and NroHabilitacionCajero
 * fields that GrabacionFacturaDto also carries.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class Sfe_FacturaStandardCabeceraDto : FacturaCompraVentaCabeceraDto
    {
        public DateTime Fecha { get; set; }
        public int SucursalId { get; set; }
        public int NroHabilitacionCajero { get; set; }
    }
}
