/*
 * Holds the header fields shared by request DTOs: emission, point-of-sale and branch codes, cufd,
 * cuis, send date and control code. HotelesRequestDto and ServiciosTuristicosDto inherit these
 * fields.
 */
namespace FacturacionPoco.Base
{
    public class BaseRequest
    {
        public int codigoEmision { get; set; }
        public int codigoPuntoVenta { get; set; }
        public int codigoSucursal { get; set; }
        public string cufd { get; set; }
        public string cuis { get; set; }
        /// <summary>
        /// Kept as a string, so no date format is checked here.
        /// </summary>
        public string fechaEnvio { get; set; }
        public string codigoControl { get; set; }
        public int tipoFacturaDocumento { get; set; }
    }
}
