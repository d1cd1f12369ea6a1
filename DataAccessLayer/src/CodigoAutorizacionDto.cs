/*
 * Authorization code record with region, branch, code type, activity flag, and who registered it
 * and used it, and when.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class CodigoAutorizacionDto
    {
        public string CodigoAutoriza { get; set; }
        public int IdRegion { get; set; }
        public int CoiRegion { get; set; }
        public  string CodSucursal { get; set; }
        public int TipoCodigo { get; set; }
        public bool Activo { get; set; }
        public DateTime FechaRegistro { get; set; }
        public string UsuarioRegistro { get; set; }
        /// <summary>
        /// A new code starts as not used until a caller sets Utilizado.
        /// </summary>
        public bool Utilizado { get; set; } = false;
        public DateTime FechaUso { get; set; }
        public string UsuarioUso { get; set; }
 

        public CodigoAutorizacionDto()
        {
            
        }
    }
}
