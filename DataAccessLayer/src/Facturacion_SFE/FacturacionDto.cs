/*
 * Abstract base that groups one FacturDto header with its detail collections: detail lines,
 * material use, CodPresaSabor statistics, combo components, TipoPrecio breakdowns and
 * FacturDetalleProdPackDto rows. Only subclasses can be created, and every list is null until a
 * caller assigns it.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public abstract class FacturacionDto
    {
        public FacturDto FacturDto { get; set; }
        public System.Collections.Generic.List<FacturDetalleDto> FacturDetalleDtos { get; set; }
        public System.Collections.Generic.List<MaterialUsoProduccionDto> MaterialUsoProduccionDtos { get; set; }
        public System.Collections.Generic.List<EstadisticaPresasSaboresDto> EstadisticaPresasSaboresDtos { get; set; }
        public System.Collections.Generic.List<FacturDetalleComboEspecialDto> FacturDetalleComboEspecialDtos { get; set; }
        public System.Collections.Generic.List<FacturDetallePrecioDetalleDto> FacturDetallePrecioDetalleDtos { get; set; }
        public System.Collections.Generic.List<FacturDetalleProdPackDto> FacturDetallePrecioPackDtos { get; set; }
    }
}
