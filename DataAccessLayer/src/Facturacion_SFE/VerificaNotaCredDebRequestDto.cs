/*
 * Request that names one note by cuf, together with the environment, sector, emission, modality,
 * point-of-sale, system, branch, cufd, cuis, nit and document-type fields of the XML requests. It
 * has no fechaEnvio, tipoFactura or codigoControl.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class VerificaNotaCredDebRequestDto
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
        public String cuf { set; get; }
    }
}
