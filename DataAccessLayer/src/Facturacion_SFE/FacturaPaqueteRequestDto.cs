/*
 * Request with an array of invoice strings and one FacturaSolicitudRecepcionDto; the array stays
 * null until set.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturaPaqueteRequestDto
    {
        public String[] listaFactura { set; get; }
        public FacturaSolicitudRecepcionDto solicitudRecepcion { set; get; }
    }
}
