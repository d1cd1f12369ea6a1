/*
 * A shorter XML request than the ICE ones: emission, point-of-sale and branch codes, cufd, cuis,
 * fechaEnvio, codigoControl and a FacturaDto, with no nit or environment code.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class GeneraXMLRequestDto
    {
        public int codigoEmision { set; get; }
        public int codigoPuntoVenta { set; get; }
        public int codigoSucursal { set; get; }
        public String cufd { set; get; }
        public String cuis { set; get; }
        public String fechaEnvio { set; get; }
        public String codigoControl { set; get; }
        public FacturaDto factura { set; get; }
    }
}
