/*
 * String-only form of an authorization code for reports. Flags and dates are already text, and
 * names are carried next to the region, branch and type codes.
 */
namespace DataAccessLayer.Pocos
{
    public class CodigoAutorizacionReporteDto
    {
        public string CodigoAutoriza { get; set; }
        public int IdRegion { get; set; }
        public string Region { get; set; }
        public  string CodSucursal { get; set; }
        public string NombreSucursal { get; set; }
        public string TipoCodigo { get; set; }
        public string NombreTipoCodigo { get; set; } 
        /// <summary>
        /// Activo, Utilizado and both dates are strings here, so any formatting happens before the
        /// values are assigned.
        /// </summary>
        public string Activo { get; set; }
        public string FechaRegistro { get; set; }
        public string UsuarioRegistro { get; set; }
        public string Utilizado { get; set; }
        public string FechaUso { get; set; }
        public string UsuarioUso { get; set; }
         
         


        public CodigoAutorizacionReporteDto()
        {

        }
    }
}
