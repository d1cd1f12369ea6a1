/*
 * Abstract base for the invoice-side lists that both section-inventory ICE invoice types share. It
 * cannot be instantiated, and every list starts null.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public abstract class FacturacionSecInvDto
    {
        public FacturDto FacturDto { get; set; }
        public List<FacturDetalleDto> FacturDetalleDtos { get; set; }
        /// <summary>
        /// Its elements are MaterialUsoProduccionSecInvDto, which adds CodSeccionInvent to
        /// MaterialUsoProduccionDto.
        /// </summary>
        public List<MaterialUsoProduccionSecInvDto> MaterialUsoProduccionSecInvDtos { get; set; }
        public List<EstadisticaPresasSaboresDto> EstadisticaPresasSaboresDtos { get; set; }
        public List<FacturDetalleComboEspecialDto> FacturDetalleComboEspecialDtos { get; set; }
        public List<FacturDetallePrecioDetalleDto> FacturDetallePrecioDetalleDtos { get; set; }
    }
}
