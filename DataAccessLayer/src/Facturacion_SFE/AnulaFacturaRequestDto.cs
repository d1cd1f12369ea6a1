/*
 * Gathers the values an annulment request is built from: environment, sector, emission and
 * modality codes, branch and point-of-sale numbers, the cufd and cuis strings, the nit, a reason
 * code and the target cuf.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class AnulaFacturaRequestDto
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
        public int codigoMotivo { get; set; }
        public string cuf { get; set; }// Código único de la Factura. campo: cuf facturación
    }
}
