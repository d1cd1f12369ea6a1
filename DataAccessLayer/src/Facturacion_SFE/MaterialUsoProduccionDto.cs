/*
 * Records the quantity of one CodInsumo used for a CodProducto on an invoice, tagged with
 * CodTipoProduccion and NroHabilitacionCajero.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class MaterialUsoProduccionDto
    {
        public int NroHabilitacionCajero { get; set; }
        public string CodSucursal { get; set; }
        public int Factura { get; set; }
        public string CodProducto { get; set; }
        public string CodInsumo { get; set; }
        public string CodTipoProduccion { get; set; }
        public decimal Cantidad { get; set; }
    }
}
