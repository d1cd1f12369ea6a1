/*
 * Holds the header fields of a reception request: environment, sector, emission, point-of-sale and
 * modality codes, system and branch codes, cufd, cuis, the issuer nit, document type, send date,
 * cafc, invoice count and event code. EnvioPaqueteRequestDto pairs it with the invoice list.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class SolicitudRecepcionDto
    {
        public int codigoAmbiente { get; set; }
        public int codigoDocumentoSector { get; set; }
        public int codigoEmision { get; set; }
        public int codigoPuntoVenta { get; set; }
        public int codigoModalidad { get; set; }
        public bool codigoPuntoVentaSpecified { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public string cufd { get; set; }
        public string cuis { get; set; }
        public long nit { get; set; }
        public int tipoFacturaDocumento { get; set; }
        public string fechaEnvio { get; set; }
        public string cafc { get; set; }
        /// <summary>
        /// An int set by the caller; nothing in this type ties it to the length of the paired
        /// invoice list.
        /// </summary>
        public int cantidadFacturas { get; set; }
        public int codigoEvento { get; set; }
    }
}
