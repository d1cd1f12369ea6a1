/*
 * Combines order line fields with branch, warehouse and article names in one flat row.
 */
namespace DataAccessLayer.Pocos
{
    public class PedidoCentralSucursalDto
    {
        public string CodSucursal { get; set; }
        public string Sucursal { get; set; }
        public string Almacen { get; set; }
        public string CodAlmacen { get; set; }
        public string PedidoSap { get; set; }
        public int NumPedido { get; set; }
        public string CodInsumo { get; set; }
        public string CodSap { get; set; }
        public string Articulo { get; set; }
        public decimal SaldoActual { get; set; }
        public string Unidad { get; set; }
        /// <summary>
        /// Fecha is a string here, unlike the DateTime in PedidoCentralDto, so any date formatting
        /// happens before the value is assigned.
        /// </summary>
        public string Fecha { get; set; }
        /// <summary>
        /// CantidadRequerida is decimal and has no lower bound.
        /// </summary>
        public decimal CantidadRequerida { get; set; }
        public string CodUsuario { get; set; }
        public bool Entregado { get; set; }
    }
}
