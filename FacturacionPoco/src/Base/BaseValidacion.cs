/*
 * Extends ValidacionPaqueteMasivaRequestDto with integer document sector, modality and invoice
 * type codes.
 */
namespace FacturacionPoco.Base
{
    public class BaseValidacion : ValidacionPaqueteMasivaRequestDto
    {
        public int codigoDocumentoSector { get; set; }
        public int codigoModalidad { get; set; }
        public int tipoFacturaDocumento { get; set; }
    }
}
