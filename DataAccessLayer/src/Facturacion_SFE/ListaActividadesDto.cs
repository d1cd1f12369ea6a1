namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Actividad economica del catalogo del servicio de impuestos.
    /// </summary>
    public class ListaActividadesDto
    {
        public string codigoCaeb { get; set; }
        public string descripcion { get; set; }
        public string tipoActividad { get; set; }
        public bool activo { get; set; }
    }
}
