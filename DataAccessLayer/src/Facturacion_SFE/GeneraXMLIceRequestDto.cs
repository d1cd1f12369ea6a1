/*
 * Invoice XML request with the same fourteen leading fields as GeneraXMLIceNotaCredDebRequestDto.
 * Its payload is a FacturaConIceDto, and it adds inicioTarjeta, finTarjeta and empresa.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class GeneraXMLIceRequestDto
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
        /// <summary>
        /// nit is a long in every request type in this folder that carries it, matching NitEmisor
        /// on the header records.
        /// </summary>
        public long nit { set; get; }
        public int tipoFacturaDocumento { set; get; }
        public String fechaEnvio { set; get; }
        public int tipoFactura { set; get; }
        public String codigoControl { set; get; }
        public string inicioTarjeta { set; get; }
        public string finTarjeta { set; get; }
        public int empresa { set; get; }
        public FacturaConIceDto factura { set; get; }
    }
}
