/*
 * Records, for an invoice keyed by CodSucursal, NumAutorizacion and Factura, one CodProducto and
 * CodPresaSabor with two counts.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class EstadisticaPresasSaboresDto
    {
        public string CodSucursal { get; set; }
        public string NumAutorizacion { get; set; }
        public int Factura { get; set; }
        public string CodProducto { get; set; }
        public string CodPresaSabor { get; set; }
        public int Cantidad { get; set; }
        public int CantidadPresas { get; set; }
    }
}
