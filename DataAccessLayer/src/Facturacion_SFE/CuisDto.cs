/*
 * Carries one CodigoCuis record keyed by branch and point of sale, with byte-sized SistemaId and
 * CodigoModalidad, a validity date and an Activo flag.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class CuisDto
    {
        public int SucursalId { get; set; }
        public int CuisId { get; set; }
        public int CodigoSucursal { get; set; }
        public int PuntoVentaId { get; set; }
        public byte SistemaId { get; set; }
        public byte CodigoModalidad { get; set; }
        public string CodigoCuis { get; set; }
        public DateTime FechaVigencia { get; set; }
        public bool Activo { get; set; }
    }
}
