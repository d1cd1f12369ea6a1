/*
 * Asks about one invoice by cuf, carrying the same environment, sector, emission, modality,
 * point-of-sale, branch, system, cufd, cuis, nit and document-type fields as the send requests,
 * but no file.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class VerificaFacturaRequestDto
    {
        public int codigoAmbiente { get; set; }
        public int codigoDocumentoSector { get; set; }
        public int codigoEmision { get; set; }
        public int codigoModalidad { get; set; }
        public int codigoPuntoVenta { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public string cufd { get; set; }
        public string cuis { get; set; }
        public long nit { get; set; }
        public int tipoFacturaDocumento { get; set; }
        public string cuf { get; set; }
    }
}
