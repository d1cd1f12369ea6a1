/*
 * Carries one product line with CodProducto, decimal Cantidad and Cobrado, an int NroNotaVenta,
 * and string CodSucursal and CodDeposito codes.
 */
namespace DataAccessLayer.Pocos
{
    public partial class PDatosNotaVentaDto
    {
        public string CodProducto { get; set; }
        public decimal Cantidad { get; set; }
        public decimal Cobrado { get; set; }
        public int NroNotaVenta { get; set; }
        public string CodSucursal { get; set; }
        public string CodDeposito { get; set; }
    }
}
