/*
 * Wraps a single list of SaldoactualCentralDto items, and that list starts as null rather than
 * empty.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public partial class EnviaSaldoCentralApiDto
    {
        public List<SaldoactualCentralDto> SaldoActualCentralDtos { get; set; }
    }
}
