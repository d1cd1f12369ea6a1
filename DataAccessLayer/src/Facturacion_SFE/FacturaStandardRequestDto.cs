/*
 * Carries an invoice send request: environment, sector, emission, modality, point-of-sale and
 * branch codes, the system code, cufd and cuis, the issuer nit, the file bytes with their hash and
 * send date, inicioTarjeta and finTarjeta, a control code, a company id, the cuf and the
 * FacturaDto being sent.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturaStandardRequestDto
    {
        public int codigoAmbiente { get; set; }
        public int codigoDocumentoSector { get; set; }
        public int codigoEmision { get; set; }
        public int codigoModalidad { get; set; }
        public int codigoPuntoVenta { get; set; }
        public bool codigoPuntoVentaSpecified { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public string cufd { get; set; }
        public string cuis { get; set; }
        public long nit { get; set; }
        public int tipoFacturaDocumento { get; set; }
        /// <summary>
        /// Null until assigned; hashArchivo is a separate member, so nothing here keeps the two in
        /// step.
        /// </summary>
        public byte[] archivo { get; set; }
        public string fechaEnvio { get; set; }
        public string hashArchivo { get; set; }
        public int tipoFactura { get; set; }
        public string inicioTarjeta { get; set; }
        public string finTarjeta { get; set; }
        public string codigoControl { get; set; }
        public int empresa { get; set; }
        public string cuf { get; set; }
        public FacturaDto factura { get; set; }
    }
}
