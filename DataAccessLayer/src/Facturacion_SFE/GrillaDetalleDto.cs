namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Una fila de la grilla de venta.
    /// </summary>
    public class GrillaDetalleDto
    {
        public string Codigo { get; set; }
        public string Descripcion { get; set; }
        public decimal Cantidad { get; set; }
        public decimal PrecioUnitario { get; set; }
        public decimal ImporteTotal { get; set; }
    }
}
