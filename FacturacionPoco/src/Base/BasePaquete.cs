/*
 * Extends SolicitudRecepcionPaqueteDto with the same three integer codes that BaseAnulacion and
 * BaseValidacion add.
 */
namespace FacturacionPoco.Base
{
    public class BasePaquete : SolicitudRecepcionPaqueteDto
    {
        public int codigoDocumentoSector { get; set; }
        public int codigoModalidad { get; set; }
        public int tipoFacturaDocumento { get; set; }
    }
}
