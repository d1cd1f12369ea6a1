/*
 * Asks about nitParaVerificacion, sent along with the issuer's nit, cuis, branch, system, modality
 * and environment codes.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class VerificaNitRequestDto
    {
        public int codigoAmbiente { get; set; }
        public int codigoModalidad { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public string cuis { get; set; }
        public long nit { get; set; }
        public long nitParaVerificacion { get; set; }
    }
}
