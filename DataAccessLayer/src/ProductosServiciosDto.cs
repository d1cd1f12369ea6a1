namespace DataAccessLayer.Pocos
{
    /// <summary>
    /// Producto o servicio del catalogo: la misma fila que CentralSfe_CatalogoProductosServiciosDto.
    /// </summary>
    public class ProductosServiciosDto : CentralSfe_CatalogoProductosServiciosDto
    {
    }
}
