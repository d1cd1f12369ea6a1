/*
 * Carries a reduced order line with NumPedido, the item, branch and warehouse codes, and a decimal
 * CantidadRequerida.
 */
namespace DataAccessLayer.Pocos
{
    public class RecuperaPedidoCentralTempDto
    {
        public int NumPedido { get; set; }
        public string CodInsumo { get; set; }
        public string CodSucursal { get; set; }
        public decimal CantidadRequerida { get; set; }
        public string CodAlmacen { get; set; }
    }
}
