using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Un catalogo del servicio de impuestos y la fecha de su ultima actualizacion.
    /// </summary>
    public class Sfe_CatalogosDto
    {
        public byte CatalogoId { get; set; }
        public string Descripcion { get; set; }
        public bool Activo { get; set; }
        public DateTime FechaActualizacion { get; set; }
    }
}
