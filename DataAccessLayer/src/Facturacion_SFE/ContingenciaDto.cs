/*
 * One contingency entry per branch: a CodigoCafc string with its validity date, a registration
 * date and an Activo flag.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    using System;
    
    public class ContingenciaDto
    {
        public int SucursalId { get; set; }
        public int ContingenciaId { get; set; }
        public string CodigoCafc { get; set; }
        public System.DateTime FechaVigencia { get; set; }
        public System.DateTime FechaRegistro { get; set; }
        public bool Activo { get; set; }
    }
}
