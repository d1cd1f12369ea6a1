/*
 * XML request for a note: environment, sector, emission, modality, point-of-sale and branch codes,
 * plus the system code, cufd, cuis, nit, type fields and the NotaCreditoDebitoDto itself.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class GeneraXMLIceNotaCredDebRequestDto
    {
        public int codigoAmbiente { set; get; }
        public int codigoDocumentoSector { set; get; }
        public int codigoEmision { set; get; }
        public int codigoModalidad { set; get; }
        public int codigoPuntoVenta { set; get; }
        public String codigoSistema { set; get; }
        public int codigoSucursal { set; get; }
        public String cufd { set; get; }
        public String cuis { set; get; }
        public long nit { set; get; }
        public int tipoFacturaDocumento { set; get; }
        /// <summary>
        /// fechaEnvio is a string, so the caller decides its format.
        /// </summary>
        public String fechaEnvio { set; get; }
        public int tipoFactura { set; get; }
        public String codigoControl { set; get; }
        public NotaCreditoDebitoDto notaCreditoDebito { set; get; }
    }
}
