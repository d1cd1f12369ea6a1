using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Vigencia de la firma digital de una empresa en una sucursal.
    /// </summary>
    public class FirmaDigitalDto
    {
        public int FirmaId { get; set; }
        public string Empresa { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaExpiracion { get; set; }
        public bool Activo { get; set; }
        public int SucursalId { get; set; }
        public DateTime FechaEjecucion { get; set; }
    }
}
