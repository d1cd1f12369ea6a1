using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Nota de credito-debito: cabecera y lineas.
    /// </summary>
    public class NotaCreditoDebitoDto
    {
        public Sfe_NotaCredDebCabeceraDto cabecera { get; set; }
        public List<NotaCreditoDebitoDetalleDto> detalle { get; set; }
    }
}
