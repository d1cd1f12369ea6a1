/*
 * One note line keyed by sucursalId and notaId, the same pair NotasCredDebCabeceraDto uses, with
 * the stock product, quantity, amounts and a transaction detail code.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class NotasCredDebDetalleDto
    {
        public int sucursalId { get; set; }
        public int notaId { get; set; }
        public string stockProductoId { get; set; }
        public decimal cantidad { get; set; }
        public decimal anotado { get; set; }
        public decimal descuento { get; set; }
        public decimal cobrado { get; set; }
        public int codigoDetalleTransaccion { get; set; }
    }
}
