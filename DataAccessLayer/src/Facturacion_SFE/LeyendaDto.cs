namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Leyenda de factura por actividad economica.
    /// </summary>
    public class LeyendaDto
    {
        public byte LeyendaId { get; set; }
        public string CodigoActividad { get; set; }
        public string DescripcionLeyenda { get; set; }
        public bool activo { get; set; }
    }
}
